/*
 * Shows the daily online-time gift slots and refreshes a slot when the menu reports that a reward
 * was claimed. Init gives slot i the reward entry whose ID is i+1, then lays out the grid. On a
 * claim, the slot holding that ID is set again from the player's reward info, and the GiftHome
 * dialog is told to update its state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Panel_TimeGift : MonoBehaviour 
{
	/*
	 * 序列化
	 */
	//礼品
	[SerializeField]
	NGUIGrid m_Grid;

	/***
	 * 普通字段
	 */
	/// <summary>
	/// 礼物列表数量.
	/// </summary>
	[SerializeField] private List<GiftItem> m_ListGift = new List<GiftItem>();
	/// <summary>
	/// 每日奖励目标时间
	/// </summary>
	public static DateTime GiftTime;
	
	/*
	 * 方法
	 */
	void Start ()
	{
        MenuObject.Instance.onGetDayOnlineReward += onGetDayOnlineReward;
		Init ();
	}
	void OnDestroy ()
	{
        // Removes the handler added in Start so the menu stops calling into this destroyed panel.
        MenuObject.Instance.onGetDayOnlineReward -= onGetDayOnlineReward;
	}
	/***
	 * 初始化
	 */
	void Init ()
	{
        for (int i = 0; i < m_ListGift.Count;i++)
        {
            foreach (var item in PlayerInfomation.Instance.OnlineRewardInfo.rewardinfo)
            {
                SOnlineOneRewardInfo info = item.Value;
                // Slots are zero-based and IDs start at 1: the entry with ID 3 goes to
                // m_ListGift[2]; a slot with no matching ID keeps its current state.
                if (i == info.OnlineOneRewardInfoSimple.ID - 1)
                {
                    m_ListGift[i].Set(info);
                    break;
                }
            }
        }
        m_Grid.Reposition();
	}

    void onGetDayOnlineReward(int id)
    {
        for (int i = 0; i < m_ListGift.Count;i++)
        {
            if (m_ListGift[i].GetSOnlineOneRewardInfo().OnlineOneRewardInfoSimple.ID == id)
            {
                // Indexes rewardinfo with id directly, so id must be a key of that map.
                m_ListGift[i].Set(PlayerInfomation.Instance.OnlineRewardInfo.rewardinfo[id]);
            }
        }
		
		PanelManagerCtrl.GetDialogComponent<Panel_GiftHome>("GiftHome_Dlg").OnUpdateState();
    }
}
