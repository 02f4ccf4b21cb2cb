/*
 * Dialog that shows the diamond cost of buying one skill point or refilling to the maximum, and
 * sends the matching purchase request. The cost labels are recalculated whenever onBuySkillPoint
 * fires.
 */
using UnityEngine;

public class Panel_CardSkillPointAdd : MonoBehaviour
{
    [SerializeField]
    private XUIButton m_BackBtn;

    [SerializeField]
    private XUIButton m_AddOneSkillPointBtn;
    [SerializeField]
    private XUIButton m_AddAllSkillPointBtn;

    [SerializeField]
    private NGUILabel m_AddOnePointCostText;  //兼容一倍
    [SerializeField]
    private NGUILabel m_AddAllPointCostText;  //兼容全额

    void Start()
    {
        MenuObject.Instance.onBuySkillPoint += OnSkillPointUpdate;
        Init();
    }

    void OnDestroy()
    {
        MenuObject.Instance.onBuySkillPoint -= OnSkillPointUpdate;
    }

    void Init()
    {
        m_BackBtn.AddClickDelegate(BackBtnDelegate);
        m_AddAllSkillPointBtn.AddClickDelegate(AddAllSkillPointBtnDelegate);
        m_AddOneSkillPointBtn.AddClickDelegate(AddOneSkillPointBtnDelegate);
        SetNeedMoney();
    }

    void Update()
    {
    }

    void SetNeedMoney()
    {
        // The price is 5 per point: with a maximum of 10 and 7 current points, the full refill
        // costs 5 * 3 = 15.
        int needOneSkillDiamond = 5;
        int needAllSkillDiamond = 5 * (PlayerInfomation.Instance.SkillPointMax - PlayerInfomation.Instance.SkillPoint);
        m_AddOnePointCostText.text = string.Format("{0}", needOneSkillDiamond);
        m_AddAllPointCostText.text = string.Format("{0}", needAllSkillDiamond);
    }

    void OnSkillPointUpdate()
    {
        Debug.LogError("skillPoint:" + PlayerInfomation.Instance.SkillPoint);
        SetNeedMoney();
    }

    void BackBtnDelegate(GameObject gObj)
    {
        // Closes the dialog by its registered name; the purchase subscription is removed in
        // OnDestroy.
        PanelManagerCtrl.DestroyDialog("CardSkillPointAddResult_Dlg");
    }

    void AddAllSkillPointBtnDelegate(GameObject gObj)
    {
        Debug.LogError("skillPoint:" + PlayerInfomation.Instance.SkillPoint);
        // Requests exactly the missing points, which is 0 when the player is already at the
        // maximum.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BuySkillPointReq(PlayerInfomation.Instance.SkillPointMax - PlayerInfomation.Instance.SkillPoint));
    }

    void AddOneSkillPointBtnDelegate(GameObject gObj)
    {
        Debug.LogError("skillPoint:" + PlayerInfomation.Instance.SkillPoint);
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BuySkillPointReq(1));
    }
}
