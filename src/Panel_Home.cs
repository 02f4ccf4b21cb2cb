/*
 * Drives the home screen: it wires the menu buttons, shows the leader model and poster, and keeps
 * two red-spot badges up to date. Start subscribes to MenuObject events and then calls Init to
 * draw the current state. Later server events re-run the matching refresh methods. Index 0 of
 * m_RedSpot and m_VfxObj belongs to the gift badge and index 1 to the mission badge. Each badge
 * refresh also asks the TopUI_Dlg Panel_Top to recompute its home-button red spot.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_Home : MonoBehaviour {

    [SerializeField]
    private XUIButton m_FirstRechargeBtn;

    [SerializeField]
    private XUIButton m_RechargeBtn;

    [SerializeField]
    private XUIButton m_MissionBtn;

    [SerializeField]
    private XUIButton m_GiftBtn;

    [SerializeField]
    private XUIButton m_MailBtn;

    [SerializeField]
    private XUIButton m_TouchStone;

    [SerializeField]
    private GameObject m_NewplayerInfo;

    [SerializeField]
    private NGUITexture m_Poster;

    [SerializeField]
    private List<NGUISprite> m_RedSpot = new List<NGUISprite>();

    [SerializeField]
    private List<GameObject> m_VfxObj = new List<GameObject>();

    [SerializeField]
    private Transform m_RoleHolder;

    [SerializeField]
    private ModelUI m_loadMonsterModel;


    /// <summary>
    /// Set once the leader model has been loaded. Later onSendCardArrayInfo events then leave the
    /// model alone, even if the deck's leader has changed.
    /// </summary>
    private bool InitRoleFlag = false;
	
	/// <summary>
	/// Handlers are attached before Init runs. Init draws the current values, and the subscriptions
	/// keep them current afterwards; OnDestroy detaches the same six handlers.
	/// </summary>
	void Start () {
        Panel_Top.Instance.SetBackPanel(gameObject.name);
        Panel_Top.Instance.ShowBottom(true);
        MenuObject.Instance.onSendCardArrayInfo += onSendCardArrayInfo;
        MenuObject.Instance.onSendLevelupReward += GiftRedpotState;
        MenuObject.Instance.onSendDailyReward += GiftRedpotState;
        MenuObject.Instance.onSendMissionList += MissionRedPotstate;
        MenuObject.Instance.onRequestFirstChargeRewardBag += onRequestFirstChargeRewardBag;
        MenuObject.Instance.onGetFirstChargeRewardBagResult += InitFirstRechargeBtn;
        Init();
	}

    void OnDestroy() {
        MenuObject.Instance.onSendCardArrayInfo -= onSendCardArrayInfo;
        MenuObject.Instance.onSendLevelupReward -= GiftRedpotState;
        MenuObject.Instance.onSendDailyReward -= GiftRedpotState;
        MenuObject.Instance.onSendMissionList -= MissionRedPotstate;
        MenuObject.Instance.onRequestFirstChargeRewardBag -= onRequestFirstChargeRewardBag;
        MenuObject.Instance.onGetFirstChargeRewardBagResult -= InitFirstRechargeBtn;
    }

    private void GiftDelegate(GameObject gObj) {
        PanelManagerCtrl.ShowDialog("GiftHome_Dlg");
    }

    private void MissionDelegate(GameObject gObj) {
        // Players below GameEnum.OPEN_Mission_LEVEL get a localized tip with that level put into
        // the string's {0} slot, and the dialog is not opened.
        if (PlayerInfomation.Instance.Level < GameEnum.OPEN_Mission_LEVEL) {
            string tStr = string.Format(StringLoc.Loc("tTip_LockMissionForLevel"), GameEnum.OPEN_Mission_LEVEL);
            PanelManagerCtrl.ShowPopup(tStr, null);
        }
        else {
            PanelManagerCtrl.ShowDialog("DayMission_Dlg");
        }
    }

    private void MailDelegate(GameObject gObj) {
        PanelManagerCtrl.ShowDialog("HomeMail_Dlg");
    }

    private void TouchStoneDelegate(GameObject gObj) {
        PanelManagerCtrl.ShowDialog("TouchStone_Dlg");
    }

    private void RechargeDelegate(GameObject gObj) {
        PanelManagerCtrl.ShowDialog("Recharge_Dlg");
        // Show(false) sets the home panel's local position back to the origin.
        PanelManagerCtrl.GetPanelComponent<Panel_Home>("Home_Panel").Show(false);
    }

    private void FirstRechargeDelegate(GameObject gObj) {
        // The wait overlay covers the round trip. The reply arrives through
        // onRequestFirstChargeRewardBag, which opens the reward dialog.
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestFirstChargeRewardBag());
    }

    private void Init() {
        m_MissionBtn.AddClickDelegate(MissionDelegate);
        m_GiftBtn.AddClickDelegate(GiftDelegate);
        m_MailBtn.AddClickDelegate(MailDelegate);
        m_TouchStone.AddClickDelegate(TouchStoneDelegate);
        m_RechargeBtn.AddClickDelegate(RechargeDelegate);
        m_FirstRechargeBtn.AddClickDelegate(FirstRechargeDelegate);

        // Order matters only for the badges: each badge call expects TopUI_Dlg to be loaded,
        // because it calls into that dialog.
        InitRoleModel();
        InitPoster();
        HideOtherInfo();
        GiftRedpotState();
        MissionRedPotstate();
        InitFirstRechargeBtn();
    }

    private void onSendCardArrayInfo() {
        InitRoleModel();
    }

    private void HideOtherInfo() {
        // New players get the info block moved to y = -10000, which takes it off screen; everyone
        // else gets it at the origin.
        if (PlayerInfoDataTool.isNewPlay()) {
            m_NewplayerInfo.transform.localPosition = new Vector3(0.0f, -10000f, 0.0f);
        }
        else {
            m_NewplayerInfo.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }

    private void InitFirstRechargeBtn() {
        // The button stays visible until PlayerInfomation reports the reward as gotten. It is
        // re-evaluated when onGetFirstChargeRewardBagResult fires.
        NGUITools.SetActive(m_FirstRechargeBtn.gameObject, !PlayerInfomation.Instance.isGotten);
    }

    private void InitRoleModel() {
        // The model loads only after TutorialState is above 1, deck 1 exists and that deck has a
        // leader card. The first success sets InitRoleFlag, so no later reload happens.
        if (PlayerInfomation.Instance.TutorialState > 1) {
            LogManager.Log_Warn("Init Model"+PlayerInfomation.Instance.DeckData.Count);
            if (PlayerInfomation.Instance.DeckData.ContainsKey(1)) {
                DeckInfo tDeckInfo = PlayerInfomation.Instance.DeckData[1];
                CardInfo tCardInfo = tDeckInfo.GetLeaderCard();
                if (tCardInfo != null && !InitRoleFlag) {
                    InitRoleFlag = true;
                    m_loadMonsterModel.SetUIModel(tCardInfo.ID);
                }
            }
        }
    }

	private void InitPoster() {
        ResourceManager.LoadTexture(m_Poster, GameEnum.HomePost);
    }
	
    public void MissionRedPotstate() {
        // The badge needs pending mission rewards and a player level of at least 10. This fixed 10
        // is separate from GameEnum.OPEN_Mission_LEVEL. Example: level 9 with rewards waiting
        // keeps the badge hidden.
        if (PlayerInfoDataTool.MissionRewardstate() && PlayerInfomation.Instance.Level >= 10) {
            NGUITools.SetActive(m_RedSpot[1].gameObject, true);
            NGUITools.SetActive(m_VfxObj[1].gameObject, true);
        }
        else {
            NGUITools.SetActive(m_RedSpot[1].gameObject, false);
            NGUITools.SetActive(m_VfxObj[1].gameObject, false);
        }

        PanelManagerCtrl.GetDialogComponent<Panel_Top>("TopUI_Dlg").ShowHomeBtnRedSpot();
    }

    private void onRequestFirstChargeRewardBag(vectorRewardItems vectorItem) {
        // The dialog is opened first so that GetDialogComponent can find it and receive the reward
        // items.
        PanelManagerCtrl.ShowDialog("FirstRecharge_Dlg");
        PanelManagerCtrl.GetDialogComponent<Panel_FirstRecharge>("FirstRecharge_Dlg").Set(vectorItem);
    }

    private void GiftRedpotState() {
        // Any one of the daily, level-up or achievement reward states is enough to light badge 0.
        if (PlayerInfoDataTool.GetDayReWardState() || PlayerInfoDataTool.GetLevelUpdState() || PlayerInfoDataTool.GetAchievementState()) {
            NGUITools.SetActive(m_RedSpot[0].gameObject, true);
            NGUITools.SetActive(m_VfxObj[0].gameObject, true);
        }
        else {
            NGUITools.SetActive(m_RedSpot[0].gameObject, false);
            NGUITools.SetActive(m_VfxObj[0].gameObject, false);
        }

        PanelManagerCtrl.GetDialogComponent<Panel_Top>("TopUI_Dlg").ShowHomeBtnRedSpot();
    }

	public void Show(bool flag) {
        // true moves the panel to x = -6000, out of view; false returns it to the origin.
        if (flag) {
            transform.localPosition = new Vector3(-6000f, 0.0f, 0.0f);
        }
        else {
            transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }
}
