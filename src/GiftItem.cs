using UnityEngine;

/// <summary>
/// One timed online gift: claimable once finished and not yet taken; taken gifts show a mark.
/// </summary>
public class GiftItem : MonoBehaviour
{
    [SerializeField]
    XUIButton m_GetBtn;
    [SerializeField]
    GameObject m_Received;

    SOnlineOneRewardInfo m_Info;

    void Start()
    {
        m_GetBtn.AddClickDelegate(GetDelegate);
    }

    public SOnlineOneRewardInfo GetSOnlineOneRewardInfo()
    {
        return m_Info;
    }

    public void Set(SOnlineOneRewardInfo info)
    {
        m_Info = info;
        m_GetBtn.isEnabled = info.OnlineOneRewardInfoSimple.finishflag && !info.OnlineOneRewardInfoSimple.getflag;
        NGUITools.SetActive(m_Received, info.OnlineOneRewardInfoSimple.getflag);
    }

    void GetDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetDayOnlineReward(m_Info.OnlineOneRewardInfoSimple.ID));
    }
}
