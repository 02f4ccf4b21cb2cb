/*
 * Set fills the row from an SLevelupReward and keeps it for GetSLevelupReward. A click shows the
 * wait indicator and sends the claim request for that reward's level ID.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One player-level reward: the level, up to four reward items and a claim button, enabled once the
/// level is reached (flag 1).
/// </summary>
public class LevelUpRewardItem : MonoBehaviour
{
    [SerializeField]
    NGUILabel m_Level;
    [SerializeField]
    List<BagShowItem> m_Items;
    [SerializeField]
    XUIButton m_GetBtn;

    SLevelupReward m_SLevelupReward;

    void Start()
    {
        m_GetBtn.AddClickDelegate(GetDelegate);
    }

    public SLevelupReward GetSLevelupReward()
    {
        return m_SLevelupReward;
    }

    public void Set(SLevelupReward reward)
    {
        m_SLevelupReward = reward;
        m_Level.text = string.Format(StringLoc.Loc("tLv"), reward.LevelupRewardInfo.levelID);
        int i = 0;
        // Entries with item id 0 are skipped, and at most m_Items.Count items are shown, in
        // itemMap order.
        foreach (KeyValuePair<int, int> data in reward.itemMap)
        {
            if (data.Key != 0 && i < m_Items.Count)
            {
                NGUITools.SetActive(m_Items[i].gameObject, true);
                m_Items[i++].Set(data.Key, data.Value);
            }
        }
        // Leftover slots are hidden. For example, with 4 slots and 2 items, slots 2 and 3 are
        // hidden.
        for (; i < m_Items.Count; i++)
        {
            NGUITools.SetActive(m_Items[i].gameObject, false);
        }
        m_GetBtn.isEnabled = reward.LevelupRewardInfo.flag == (int)eLevelRewardFlag.eNoReceive;
    }

    void GetDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetLevelupReward(m_SLevelupReward.LevelupRewardInfo.levelID));
    }
}
