/*
 * Shows a card's five equipment slots. Each holder is tied to a fixed part value. Set stores the
 * card, registers the click handlers and fills the holders. At Start the component subscribes to
 * MenuObject events for auto-equip, equip and unequip results, and it unsubscribes in OnDestroy.
 * Results refill the holders, and the success events also open the power dialog. Clicking a filled
 * holder shows that equipment's info. Clicking an empty one passes the card, part and element
 * through static fields and opens the equipment bag.
 */
using UnityEngine;

public class CardEquipmentItem : MonoBehaviour
{
    [SerializeField]
    private EquipmentHolder m_HolderToukui;
    [SerializeField]
    private EquipmentHolder m_Holderxiongji;
    [SerializeField]
    private EquipmentHolder m_Holderwuqi;
    [SerializeField]
    private EquipmentHolder m_Holderjiezhi;

    [SerializeField]
    private EquipmentHolder m_Holderxianglian;
    [SerializeField]
    private XUIButton m_Auto;
    /// <summary>
    /// Set and UpdateCardEquipment write it. Every handler reads it and assumes it is not null.
    /// </summary>
    private CardInfo m_CardInfo;

    // Use this for initialization
    void Start()
    {
        MenuObject.Instance.onRequestAutoEquipResult += OnResponseAutoEquipSuccess;
        MenuObject.Instance.onUninstallEquipOk += InitCardEquipmentInfo;
        MenuObject.Instance.onPutOnEquipmentResult += OnResponseAutoEquipSuccess;
    }

	private void OnDestroy()
	{
        // Removes exactly the three handlers added in Start, so a destroyed item no longer
        // receives MenuObject events.
        MenuObject.Instance.onRequestAutoEquipResult -= OnResponseAutoEquipSuccess;
        MenuObject.Instance.onUninstallEquipOk -= InitCardEquipmentInfo;
        MenuObject.Instance.onPutOnEquipmentResult -= OnResponseAutoEquipSuccess;
	}

	private void Init()
	{
        // Click handlers are registered on every Set call, not at Start.
        m_Auto.AddClickDelegate(AutoDelegate);
        m_HolderToukui.GetComponent<XUIButton>().AddClickDelegate(LookEquipmentInfo1);
        m_Holderxiongji.GetComponent<XUIButton>().AddClickDelegate(LookEquipmentInfo2);
        m_Holderwuqi.GetComponent<XUIButton>().AddClickDelegate(LookEquipmentInfo3);
        m_Holderjiezhi.GetComponent<XUIButton>().AddClickDelegate(LookEquipmentInfo4);
        m_Holderxianglian.GetComponent<XUIButton>().AddClickDelegate(LookEquipmentInfo5);
        InitCardEquipmentInfo();
	}

    private void InitCardEquipmentInfo()
    {
        // These part values must match the ones passed by LookEquipmentInfo1 to 5 for the same
        // holders.
        SetEquipment(m_HolderToukui, new EEquipmentPart(7));
        SetEquipment(m_Holderxiongji, new EEquipmentPart(5));
        SetEquipment(m_Holderwuqi, new EEquipmentPart(9));
        SetEquipment(m_Holderjiezhi, new EEquipmentPart(6));
        SetEquipment(m_Holderxianglian, new EEquipmentPart(8));
    }
    /// <summary>
    /// 服务器返回替换成功
    /// </summary>
    void OnResponseAutoEquipSuccess()
    {
        InitCardEquipmentInfo();
        // OldPower is the value AutoDelegate stored before its request.
        PlayerInfoDataTool.ShowCardPowerDlg(m_CardInfo);
    }

    private void SetEquipment(EquipmentHolder tTran,EEquipmentPart ePart)
    {
        // A holder left unassigned is skipped.
        if (tTran==null)
        {
            return;
        }
        // Equipment is keyed by the part's Get value. A missing key empties the holder, so removed
        // equipment disappears on refresh.
        if (m_CardInfo.Equipments.ContainsKey(ePart.Get()))
        {
            tTran.Set(m_CardInfo.Equipments[ePart.Get()]);
        }
        else
        {
            tTran.MakeEmpty();
        }
    }

    /// <summary>
    /// 更换装备
    /// </summary>
    /// <param name="gObj"></param>
    void AutoDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowWait();
        // Records the power before the request, so the value from before the change is available
        // when the result arrives.
        PlayerInfoDataTool.OldPower = m_CardInfo.Power;
        // Identifies the card by its bag slot.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestAutoEquip(m_CardInfo.bagSlot));
    }

    void LookEquipmentInfo1(GameObject gObj)
    {
        LookEquipmentInfo(gObj,7);
    }

    void LookEquipmentInfo2(GameObject gObj)
    {
        LookEquipmentInfo(gObj,5);
    }
    void LookEquipmentInfo3(GameObject gObj)
    {
        LookEquipmentInfo(gObj,9);
    }
    void LookEquipmentInfo4(GameObject gObj)
    {
        LookEquipmentInfo(gObj,6);
    }
    void LookEquipmentInfo5(GameObject gObj)
    {
        LookEquipmentInfo(gObj,8);
    }

    /// <summary>
    /// 查看装备信息，如果有的话，如没有，则直接去装备
    /// </summary>
    /// <param name="gObj"></param>
    void LookEquipmentInfo(GameObject gObj,int part)
    {
        
        // The clicked object is one of the holders, since the delegates were registered on them.
        EquipmentItem tEquipmentItem = gObj.GetComponent<EquipmentHolder>().Equipment;
        if (tEquipmentItem!=null)
        {
            PanelManagerCtrl.ShowDialog("EquipmentInfo_Dlg");
            PanelManagerCtrl.GetDialogComponent<Panel_EquipmentInfo>("EquipmentInfo_Dlg").Set(tEquipmentItem.Info);    
        }
        else
        {
            // The card, part and element are handed to the equipment bag flow through static
            // fields on Panel_EquipmentInfo, set before that dialog opens.
            Panel_EquipmentInfo.m_EquipmentCard = m_CardInfo;
            Panel_EquipmentInfo.m_SwapEquipmentInfo = part;
            Panel_EquipmentInfo.m_SwapEquipmentInfo_Element = m_CardInfo.Data.Element;
            // The card info panel is hidden while the bag dialog is open.
            PanelManagerCtrl.GetPanelComponent<Panel_HomeCardInfo>("CardInfoHome_Panel").ShowPanel(false);
            PanelManagerCtrl.ShowDialog("EquipmentBag_Dlg");
        }
    }

    public void Set(CardInfo cCardInfo)
    {
        m_CardInfo = cCardInfo;
        Init();
    }
    /// <summary>
    /// 更换了卡牌
    /// </summary>
    /// <param name="cCardInfo"></param>
    public void UpdateCardEquipment(CardInfo cCardInfo)
    {
        // Refills the holders for the new card without registering the click handlers again,
        // unlike Set.
        m_CardInfo = cCardInfo;
        InitCardEquipmentInfo();
    }

}
