/*
 * Shows one card's details and lets the player make it leader of deck 1 or remove it from that
 * deck. Set must run first: it stores the card, loads the big card texture, and fills the button,
 * equipment, property, bottom and base-info views. Server events then refresh parts of that state.
 * Equipment changes redraw the properties, team changes redraw the buttons, and evolution re-reads
 * the card from PlayerInfomation. The back key and the back button share IBackDelegate.
 */
using UnityEngine;


public class Panel_HomeCardInfo : MonoBehaviour {
    [SerializeField]
    private XUIButton m_LeaderBtn;

    [SerializeField]
    private XUIButton m_RemoveBtn;

    [SerializeField]
    private XUIButton m_BackBtn;

    [SerializeField]
    private CardBaseInfo m_CardBaseInfo;

    [SerializeField]
    private CardInfoHomeBottom m_CardInfoHomeBottom;

    [SerializeField]
    private XUIButton m_DetailedInfoBtn;

    [SerializeField]
    private CardPropertiesItem m_CardPropertiesItem;

    [SerializeField]
    private CardEquipmentItem m_CadEquipmentItem;

    /// <summary>
    /// The card being shown. Several event handlers read it, so it must be assigned through Set
    /// before those events arrive.
    /// </summary>
    CardInfo m_CardInfo;
    
    public string BackPanel = string.Empty;


	void Start () {
        // Registering with InputManager lets the device back key run IBackDelegate. OnDestroy
        // unregisters it.
        InputManager.Instance.Register(IBackDelegate);
        Panel_Top.Instance.ShowBottom(false);
        MenuObject.Instance.onselectCaptainCardResult += OnselectCaptainCardResult;
        MenuObject.Instance.onlinktoCardArray += OnlinktoCardArray;
        MenuObject.Instance.onUnEquipCardArrayResult += OnUnEquipCardArrayResult;
        MenuObject.Instance.onNotifyItemUpdate += OnNotifyItemUpdate;
        MenuObject.Instance.onRequestAutoEquipResult += InitCardPropertiesItemInfo;
        MenuObject.Instance.onUninstallEquipOk += InitCardPropertiesItemInfo;
        MenuObject.Instance.onPutOnEquipmentResult += InitCardPropertiesItemInfo;
        MenuObject.Instance.onCardEvolveOK += OnCardEvolveOK;
        Init();
	}

    void OnDestroy() {
        InputManager.Instance.UnRegister(IBackDelegate);
        MenuObject.Instance.onselectCaptainCardResult -= OnselectCaptainCardResult;
        MenuObject.Instance.onlinktoCardArray -= OnlinktoCardArray;
        // Unsubscribes the same eight handlers added in Start.
        MenuObject.Instance.onNotifyItemUpdate -= OnNotifyItemUpdate;
        MenuObject.Instance.onUnEquipCardArrayResult -= OnUnEquipCardArrayResult;
        MenuObject.Instance.onRequestAutoEquipResult -= InitCardPropertiesItemInfo;
        MenuObject.Instance.onUninstallEquipOk -= InitCardPropertiesItemInfo;
        MenuObject.Instance.onPutOnEquipmentResult -= InitCardPropertiesItemInfo;
        MenuObject.Instance.onCardEvolveOK -= OnCardEvolveOK;
    }


    private void Init() {
        m_BackBtn.AddClickDelegate(BackDelegate);
        m_DetailedInfoBtn.AddClickDelegate(DetailedInfoDelegate);
        m_LeaderBtn.AddClickDelegate(SetLeaderDelegate);
        m_RemoveBtn.AddClickDelegate(RemoveDelegate);
    }

    private void InitInfo() {
        InitBtn();
        InitEquipment();
        InitCardPropertiesItemInfo();
        InitCardInfoHomeBottom();
        InitBaseInfo();
    }


    private void InitCardInfoHomeBottom() {
        m_CardInfoHomeBottom.Set(m_CardInfo);
    }


    private void InitBaseInfo() {
        m_CardBaseInfo.Set(m_CardInfo);
    }

    private void InitEquipment() {
        if (m_CadEquipmentItem != null) {
            m_CadEquipmentItem.Set(m_CardInfo);
        }
    }

    private void InitCardPropertiesItemInfo() {
        m_CardPropertiesItem.Set(m_CardInfo);
    }

    private void OnCardEvolveOK() {
        // The evolved card is looked up again by bagSlot, so the views show the new data. CardData
        // must still contain that slot or the indexer throws. Buttons and texture are not redrawn
        // here.
        m_CardInfo = PlayerInfomation.Instance.CardData[m_CardInfo.bagSlot];
        InitEquipment();
        InitCardPropertiesItemInfo();
        InitCardInfoHomeBottom();
        InitBaseInfo();
    }

    private void InitBtn() {
        // Button rules for deck 1: card not in the deck hides both buttons; card in the deck shows
        // Remove; Leader shows only when the card is in the deck but is not already its leader.
        bool tState = PlayerInfoDataTool.DeckValid(m_CardInfo, 1);
        if (tState) {
            NGUITools.SetActive(m_RemoveBtn.gameObject, true);
            if (!PlayerInfoDataTool.IsDeckLeader(m_CardInfo,1)) {
                NGUITools.SetActive(m_LeaderBtn.gameObject, true);
            }
            else {
                NGUITools.SetActive(m_LeaderBtn.gameObject, false);
            }
        }
        else {
            NGUITools.SetActive(m_LeaderBtn.gameObject, false);
            NGUITools.SetActive(m_RemoveBtn.gameObject, false);
        }
    }

    private void InitCardTexture() {
        NGUITexture tTex = m_DetailedInfoBtn.GetComponent<NGUITexture>();
        PlayerInfoDataTool.LoadBigCardIcon(m_CardInfo, tTex);
    }

    private void OnselectCaptainCardResult() {
        InitBtn();
    }

    private void OnlinktoCardArray(int pTeamID) {
        InitBtn();
    }

    private void OnUnEquipCardArrayResult() {
        InitBtn();
    }

    private void OnNotifyItemUpdate(int oBagSlot) {
        // Updates that belong to other cards are ignored. When the slot has left CardData, the old
        // card is kept and equipment is not redrawn.
        if (m_CardInfo.bagSlot == oBagSlot) {
            if (PlayerInfomation.Instance.CardData.ContainsKey(oBagSlot)) {
                m_CardInfo = PlayerInfomation.Instance.CardData[oBagSlot];
                m_CadEquipmentItem.UpdateCardEquipment(m_CardInfo);
            }
        }
    }

    private void SetLeaderDelegate(GameObject gObj) {
        // The leader button is only shown for cards in deck 1, so this check normally passes. The
        // error log covers the other case.
        if (PlayerInfoDataTool.DeckValid(m_CardInfo, 1)) {
            PanelManagerCtrl.ShowWait();
            int tDstbagID = 1;
            int tDstslot = PlayerInfoDataTool.DeckTeamIndex(m_CardInfo, 1);

            // The target bag and slot are stored in TempData.GlobalDatas under these keys before
            // the request is sent, so code outside this method can read them.
            TempData.GlobalDatas.AddData("selectCaptainCard_DstbagID", tDstbagID);
            TempData.GlobalDatas.AddData("selectCaptainCard_Dstslot", tDstslot);
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.selectCaptainCard(tDstbagID, tDstslot));
        }
        else {
            Debug.LogError(" Big Bug Error");
        }
    }

    private void UnEquipTeamCard(CardInfo tCardInfo, int TeamSlot) {
        int bagid = 1;
        PanelManagerCtrl.ShowWait();
        // The server request takes the bag as a byte and the team slot as a uint; the tCardInfo
        // argument is not read.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.UnEquipCardArray((byte)bagid, (uint)TeamSlot));
    }

    private void RemoveDelegate(GameObject gObj) {
        int tBagId = 1;
        int TeamSlot = PlayerInfoDataTool.DeckTeamIndex(m_CardInfo, tBagId);
        UnEquipTeamCard(m_CardInfo, TeamSlot);
    }

    private void BackDelegate(GameObject gObj) {
        IBackDelegate();
    }

    private void IBackDelegate() {
        // Only the length of BackPanel counts. Any non-empty value returns to the card collection
        // and restores the bottom bar; an empty value returns to the all-team panel.
        if (BackPanel.Length > 0) {
            PanelManagerCtrl.BringIn("CardBagColleciton_Panel", SwitchType.None);
            Panel_Top.Instance.ShowBottom(true);
        }
        else {
            PanelManagerCtrl.BringIn("CardAllTeam_Panel", SwitchType.None);
        }
    }

    private void DetailedInfoDelegate(GameObject gObj) {
        PanelManagerCtrl.BringIn("CardDetailedInfo_Panel", SwitchType.None);
        // The detail panel is brought in first so that its component exists when Set passes the
        // card along with two false flags.
        PanelManagerCtrl.GetPanelComponent<Panel_CardDetailedInfo>("CardDetailedInfo_Panel").Set(m_CardInfo, false, false);
        Panel_Top.Instance.Hide(0.1f);
    }

    public void Set(CardInfo pCardInfo) {
        m_CardInfo = pCardInfo;
        InitCardTexture();
        InitInfo();
    }

    public void ShowPanel(bool flag) {
        // true places the panel at the origin; false moves it to y = -6000, out of view.
        if (flag) {
            transform.localPosition = new Vector3(0f, 0.0f, 0.0f);
        }
        else {
            transform.localPosition = new Vector3(0f, -6000f, 0.0f);
        }
    }
}
