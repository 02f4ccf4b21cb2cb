/*
 * Login reward calendar panel. Start disables the VIP button, builds one row per day-and-item pair
 * from the reward map, counts the claimed days and subscribes to the claim event and the scroll
 * bar. When a day is claimed, the rows at that day's and the next day's list positions are
 * refreshed and the claimed count is recalculated. Scrolling asks every row to test its position
 * against the reference transform and the limits.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_DayReward : MonoBehaviour
{
	[SerializeField]
	private NGUILabel m_Checked;

	[SerializeField]
	private XUIButton m_VipPrivelegeBtn;

	[SerializeField]
	private GameObject m_Prefab;
	
	[SerializeField]
	private NGUIGrid m_Grid;

	[SerializeField]
	private Transform m_TransPosition;

	[SerializeField]
	private float m_TranUpY;
	
	[SerializeField]
	private float m_TranDownY;

	[SerializeField]
	private NGUIScrollBar m_ScrollBar;

	private int checkednum;
	private SDayReward tSDayReward;

	[SerializeField]
	private List<DayRewardContinueItem> m_DayRewardItem = new List<DayRewardContinueItem>();



	void Start()
	{
		m_VipPrivelegeBtn.isEnabled = false;

		Init();

		MenuObject.Instance.onGetDayReward += onGetDayReward;

		m_ScrollBar.onChange += onChange;
	}

	void OnDestroy()
	{
		MenuObject.Instance.onGetDayReward -= onGetDayReward;
	}

	void Init()
	{
		m_DayRewardItem.Clear();
		foreach(KeyValuePair<int, mapIntInt> ptemp in PlayerInfomation.Instance.DayRewrad.itemInfoSimpleMap)
		{
			int sDay = ptemp.Key;
			mapIntInt data = ptemp.Value;

			foreach(KeyValuePair<int, int> ptemp1 in data)
			{
				int sID = ptemp1.Key;
				int sNm = ptemp1.Value;

				// A day with several items gets several rows, which shifts the list positions of
				// all later days.
				CreateDayRewardItem(sDay, sID, sNm);
			}
		}

		InitInfoma();

		//排序
		m_Grid.Reposition();
	}

	void InitInfoma()
	{	
		checkednum = 0;

		// Counts status 2 entries, so [2,2,1,0] shows Checked: 2.
		for(int i = 0, iMax = PlayerInfomation.Instance.DayRewrad.DayRewardSimple.dayRewardStatusVec.Count; i< iMax; i++)
		{
			if(PlayerInfomation.Instance.DayRewrad.DayRewardSimple.dayRewardStatusVec[i] == 2)
			{
				checkednum = checkednum+1;
			}
		}

		m_Checked.text = string.Format("Checked: [ffffff]{0}[-]", checkednum);
	}

	void onGetDayReward(int DayId)
	{
		foreach(KeyValuePair<int, int> ptemp in PlayerInfomation.Instance.DayRewrad.itemInfoSimpleMap[DayId])
		{
			int sID = ptemp.Key;
			int sNm = ptemp.Value;
			// If a day maps several items, each Set overwrites the one before, leaving the last
			// item on the row.
			m_DayRewardItem[DayId-1].Set(DayId, sID, sNm);
		}

		// The following day's row, at list index DayId, is refreshed only when the map has that
		// day.
		if(PlayerInfomation.Instance.DayRewrad.itemInfoSimpleMap.ContainsKey(DayId+1))
		{
			foreach(KeyValuePair<int, int> ptemp in PlayerInfomation.Instance.DayRewrad.itemInfoSimpleMap[DayId+1])
			{
				int sID = ptemp.Key;
				int sNm = ptemp.Value;
				m_DayRewardItem[DayId].Set(DayId+1, sID, sNm);
			}
		}

		InitInfoma();
	}

	void CreateDayRewardItem(int sDay, int sID, int sNm)
	{
		GameObject mItemPrefab = Instantiate(m_Prefab) as GameObject;
		mItemPrefab.transform.parent = m_Grid.transform;
		// Rows are named by day number, so several items from one day share a name.
		mItemPrefab.name = string.Format("{0}", sDay);
		mItemPrefab.transform.localPosition = new Vector3(0, 0, 0);
		mItemPrefab.transform.localScale = new Vector3(1, 1, 1);
		mItemPrefab.transform.localRotation = Quaternion.identity;
		
		DayRewardContinueItem tMissionItem = mItemPrefab.GetComponent<DayRewardContinueItem>();

		tMissionItem.Set(sDay, sID, sNm);
		
		m_DayRewardItem.Add(tMissionItem);

		NGUIPanel tNGUIPanel = mItemPrefab.GetComponent<NGUIPanel>();	
		if(tNGUIPanel != null)
		{
			Destroy(tNGUIPanel);
		}
	}

	void onChange(NGUIScrollBar sb)
	{
		for(int i=0; i<m_DayRewardItem.Count; i++)
		{
			m_DayRewardItem[i].TestPosition(m_TransPosition, m_TranUpY, m_TranDownY);
		}
	}
}
