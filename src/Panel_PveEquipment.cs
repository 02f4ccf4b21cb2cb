/*
 * Shows, for the PVE deck, the best-power equipment found for its cards, and lets the player equip
 * a piece with one tap. InitInfo walks deck slots 0 to 3 and asks
 * PlayerInfoDataTool.FindMaxPowerEquipment to fill m_EquipDicionary for five equipment types.
 * CreateItem then binds one AutoEquipmentItem per dictionary entry. An item's OnShwoEquipment
 * event calls ShwoEquipment, which fills the card holders. Tapping a holder sends a PutOnEquip
 * request. The server result arrives through onPutOnEquipmentResult, which rebuilds the list,
 * closes the card list, and destroys the dialog when no entries remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class Panel_PveEquipment : MonoBehaviour
{
    [SerializeField]
    private List<AutoEquipmentItem> m_AutoEquipmentItemList = new List<AutoEquipmentItem>();
    [SerializeField]
    private GameObject          m_CardListObj;
    [SerializeField]
    private List<Cardholder>    m_CardHolderList;
    [SerializeField]
    private List<XUIButton>     m_BtnList;
    [SerializeField]
    private XUIButton           m_CloseBtn;
    [SerializeField]
    private XUIButton           m_CloseTeamBtn;

    [SerializeField]
    private NGUIGrid            m_Grid;
    [SerializeField]
    private AutoEquipmentItem   m_Prefab;

    /// <summary>
    /// Keyed by equipment bag slot, because CreateItem looks each key up in EquipmentBagData. Each
    /// value lists the cards bound to that equipment piece.
    /// </summary>
    private Dictionary<int, List<CardInfo>> m_EquipDicionary = new Dictionary<int, List<CardInfo>>();
    /// <summary>
    /// The bag slot of the card last sent in a PutOnEquip request. onPutOnEquipmentResult uses it
    /// as the CardData key for the power dialog.
    /// </summary>
    private int                 m_SelectCardSlot;
    /// <summary>
    /// Set by ShwoEquipment. SelectCardDelegate reads it, so a holder click needs ShwoEquipment to
    /// have run first.
    /// </summary>
    private EquipmentInfo       m_SelectEquipment;

    void Start()
    {
        // Paired with the removal in OnDestroy, so that a destroyed panel no longer receives equip
        // results.
        MenuObject.Instance.onPutOnEquipmentResult +=onPutOnEquipmentResult;
        Init();
    }

    void OnDestroy()
    {
        MenuObject.Instance.onPutOnEquipmentResult -= onPutOnEquipmentResult;
    }

    #region 初始化

    private void Init()
    {
        for (int i = 0, max = m_AutoEquipmentItemList.Count; i < max; i++)
        {
            m_AutoEquipmentItemList[i].OnShwoEquipment += ShwoEquipment;
        }
        for (int i = 0, max = m_BtnList.Count; i < max; i++)
        {
            m_BtnList[i].AddClickDelegate(SelectCardDelegate);
        }
        m_CloseBtn.AddClickDelegate(CloseDelegate);
        m_CloseTeamBtn.AddClickDelegate(CloseTeamDelegate);
        InitInfo();        
    }

    private void CloseDelegate(GameObject gObj)
    {
        PanelManagerCtrl.DestroyDialog(gameObject.name);
    }

    private void CloseTeamDelegate(GameObject gObj)
    {
        NGUITools.SetActive(m_CardListObj, false);
        for (int i = 0, max = m_CardHolderList.Count; i < max;i++)
        {
            m_CardHolderList[i].MakeEmpty();
        }
    }

    private void InitInfo()
    {
        // Cleared first, because every equip result calls InitInfo again and old entries would
        // otherwise remain.
        m_EquipDicionary.Clear();
        DeckInfo tDeckinfo = PlayerInfomation.Instance.DeckData[(int)DeckType.PVE_Type];

        // Only slots 0 to 3 are checked. Empty slots are skipped through ContainsKey.
        for (int i = 0; i < 4;i++)
        {
            if (tDeckinfo.CardSlot.ContainsKey(i))
            {
                CardInfo tCardInfo = tDeckinfo.CardSlot[i];
                
                PlayerInfoDataTool.FindMaxPowerEquipment((int)EquipType.WoodName, tCardInfo, m_EquipDicionary);
                PlayerInfoDataTool.FindMaxPowerEquipment((int)EquipType.FireName, tCardInfo, m_EquipDicionary);
                PlayerInfoDataTool.FindMaxPowerEquipment((int)EquipType.EarthName, tCardInfo, m_EquipDicionary);
                PlayerInfoDataTool.FindMaxPowerEquipment((int)EquipType.GoldName, tCardInfo, m_EquipDicionary);
                PlayerInfoDataTool.FindMaxPowerEquipment((int)EquipType.WaterName, tCardInfo, m_EquipDicionary);
            }
        }
        CreateItem(m_EquipDicionary);
    }

    private void onPutOnEquipmentResult()
    {
        InitInfo();
        NGUITools.SetActive(m_CardListObj, false);
        for (int i = 0, max = m_CardHolderList.Count; i < max; i++)
        {
            m_CardHolderList[i].MakeEmpty();
        }
        // When nothing is left to recommend, the dialog is destroyed. The power dialog below is
        // still requested in either case.
        if (m_EquipDicionary.Count == 0)
        {
            PanelManagerCtrl.DestroyDialog(gameObject.name);
        }
        PlayerInfoDataTool.ShowCardPowerDlg(PlayerInfomation.Instance.CardData[m_SelectCardSlot]);
    }
    #endregion
        
    public void ShwoEquipment(EquipmentInfo pEquipmentInfo, List<CardInfo> pCardList)
    {
        m_SelectEquipment = pEquipmentInfo;
        NGUITools.SetActive(m_CardListObj,true);
        for (int i = 0, max = m_CardHolderList.Count; i < max; i++)
        {
            // Holders up to the card count are shown and filled. The rest are emptied and hidden.
            // For example, 2 cards and 4 holders give holders 0 and 1 filled, and holders 2 and 3
            // hidden.
            if (i < pCardList.Count)
            {
                NGUITools.SetActive(m_CardHolderList[i].gameObject,true);
                m_CardHolderList[i].Set(pCardList[i]);
            } 
            else 
            {
                m_CardHolderList[i].MakeEmpty();
                NGUITools.SetActive(m_CardHolderList[i].gameObject,false);
            }
        }
   
    }

    private void SelectCardDelegate(GameObject gObj)
    {
        Cardholder tCardHolder = gObj.GetComponent<Cardholder>();
        // A tap on an empty holder sends nothing.
        if (tCardHolder.Card == null)
        {
            return;
        }
        // The wait indicator is shown before the request.
        PanelManagerCtrl.ShowWait();

        byte tBagType = (byte)tCardHolder.Card.Info.BagID;
        uint tBagSlot = (uint)tCardHolder.Card.Info.bagSlot;
        // Stored so the result handler can find this card in CardData.
        m_SelectCardSlot = (int)tBagSlot;

        // The equipment part comes from the selected piece's equipment type. The piece itself is
        // identified by its bag slot.
        EEquipmentPart       tPart = new EEquipmentPart(m_SelectEquipment.Data.EquipType);
        int         tEquipSlot = m_SelectEquipment.bagSlot;
        // Records the card's power on PlayerInfoDataTool before the request is sent.
        PlayerInfoDataTool.OldPower = tCardHolder.Card.Info.Power;
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(
            ProtocolGame_SendRequest.PutOnEquip(tBagType,tBagSlot,tPart, tEquipSlot));
    }

      
    private void CreateItem(Dictionary<int, List<CardInfo>> tEquipDicionary)
    {
        int index = 0;
        foreach (KeyValuePair<int, List<CardInfo>> key in tEquipDicionary)
        {
            int tEquipBagSlot = key.Key;
            List<CardInfo> tCards = key.Value;

            EquipmentInfo tEquipInfo = PlayerInfomation.Instance.EquipmentBagData[tEquipBagSlot];

            // Entries beyond the prefab item count are not shown, and an error is logged for each
            // one. With 5 items and 7 entries, items 0 to 4 are set and two errors are logged.
            if (index < m_AutoEquipmentItemList.Count)
            {
                m_AutoEquipmentItemList[index].Set(tEquipInfo, tCards);
                NGUITools.SetActive(m_AutoEquipmentItemList[index].gameObject, true);
            }
            else
            {
                Debug.LogError("Panel_PveEquipment Class Parse Equipment Error" + tEquipDicionary.Count+"<--");
            }
            index++;
        }
        // Continues from the count of entries placed and hides every unused item. With 5 items and
        // 3 entries, items 3 and 4 are hidden.
        for (int all = m_AutoEquipmentItemList.Count; index < all;index++ )
        {
            NGUITools.SetActive(m_AutoEquipmentItemList[index].gameObject, false);
        }
    }


}
