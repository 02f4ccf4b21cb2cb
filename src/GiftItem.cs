/*
 * Each frame, Update counts down this gift's time. Once the time runs out, it marks the shared
 * info finished and enables the button unless the gift was already taken. Set stores the info and
 * sets the button and the received mark. A click shows the wait indicator and sends the claim
 * request for the gift's ID.
 */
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
    [SerializeField]
    NGUILabel m_TimeLabel;

    SOnlineOneRewardInfo m_Info;

    void Start()
    {
        m_GetBtn.AddClickDelegate(GetDelegate);
    }

    /// <summary>Counts down from the time the gift list arrived (Panel_TimeGift.GiftTime) to the gift's minutes.</summary>
    void Update()
    {
        // Nothing runs until Set has been called, and only while the gift's ID has a row in
        // OnLineRewardData.
        if (m_Info == null || !DataManager.Instance.OnLineRewardData.ContainsKey(m_Info.OnlineOneRewardInfoSimple.ID))
        {
            return;
        }
        // Seconds left. For example, 5 minutes with 100 s elapsed gives 300 - 100 = 200, shown as
        // 03:20.
        double left = DataManager.Instance.OnLineRewardData[m_Info.OnlineOneRewardInfoSimple.ID].Minutes * 60 - (System.DateTime.UtcNow - Panel_TimeGift.GiftTime).TotalSeconds;
        if (left > 0)
        {
            m_TimeLabel.text = string.Format("{0:00}:{1:00}", (int)left / 60, (int)left % 60);
        }
        else
        {
            m_TimeLabel.text = string.Empty;
            // The flag is written on the shared info, so a later Set on the same info enables the
            // button.
            m_Info.OnlineOneRewardInfoSimple.finishflag = true;
            m_GetBtn.isEnabled = !m_Info.OnlineOneRewardInfoSimple.getflag;
        }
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
