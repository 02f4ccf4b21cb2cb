using UnityEngine;

/// <summary>
/// One day of the consecutive login reward: the day, its reward, and a mark for a taken reward or an
/// effect for a waiting one (dayRewardStatusVec: 0 not reached, 1 waiting, 2 taken). A click opens
/// the claim dialog for the day.
/// </summary>
public class DayRewardContinueItem : MonoBehaviour
{
    [SerializeField]
    NGUILabel m_Day;
    [SerializeField]
    BagShowItem m_BagShowItem;
    [SerializeField]
    GameObject m_Received;
    [SerializeField]
    GameObject m_VfxObj;
    [SerializeField]
    XUIButton m_Btn;

    int m_DayID;
    bool m_IsReward;

    void Start()
    {
        m_Btn.AddClickDelegate(ClickDelegate);
    }

    public void Set(int day, int itemID, int num)
    {
        m_DayID = day;
        m_Day.text = day.ToString();
        m_BagShowItem.Set(itemID, num);
        int state = PlayerInfomation.Instance.DayRewrad.DayRewardSimple.dayRewardStatusVec[day - 1];
        m_IsReward = state == 1;
        NGUITools.SetActive(m_Received, state == 2);
        NGUITools.SetActive(m_VfxObj, m_IsReward);
    }

    /// <summary>
    /// The waiting effect shows only while the row is inside the visible band.
    /// </summary>
    public void TestPosition(Transform pTran, float pUp, float pDown)
    {
        if (!m_IsReward)
        {
            return;
        }
        Vector3 tPos = pTran.InverseTransformPoint(m_VfxObj.transform.position);
        NGUITools.SetActive(m_VfxObj, tPos.y > pDown && tPos.y < pUp);
    }

    void ClickDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowDialog("DailyRewardReceive_Dlg");
        PanelManagerCtrl.GetDialogComponent<Panel_DailyRewardReceive>("DailyRewardReceive_Dlg").Set(m_DayID);
    }
}
