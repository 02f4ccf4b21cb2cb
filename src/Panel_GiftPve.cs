/*
 * Dialog listing rewards that are ready to claim from three sources: daily missions, level-up
 * rewards and achievements. Init scans PlayerInfomation once and adds one GiftCompleteItem per
 * claimable entry to the grid. Each claim event removes the matching row. Once
 * m_GiftCompleteItemList is empty, the dialog destroys itself. OnDestroy unsubscribes and calls
 * MenuObject.Instance.AutoCard.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_GiftPve : MonoBehaviour
{
	[SerializeField]
	private XUIButton m_CloseBtn;

	[SerializeField]
	private NGUIGrid m_Grid;

	[SerializeField]
	private GiftCompleteItem m_Prefab;

	[SerializeField]
	private List<GiftCompleteItem> m_GiftCompleteItemList = new List<GiftCompleteItem>();

	void Start ()
	{
		MenuObject.Instance.onGetLevelupReward += onGetLevelupReward;
		MenuObject.Instance.onCommitMission += onCommitMission;
		MenuObject.Instance.onCompleteAchievement += onCompleteAchievement;
		Init();
	}

	void OnDestroy()
	{
		MenuObject.Instance.onGetLevelupReward -= onGetLevelupReward;
		MenuObject.Instance.onCommitMission -= onCommitMission;
		MenuObject.Instance.onCompleteAchievement -= onCompleteAchievement;
		MenuObject.Instance.AutoCard();
	}

	void Init(){
		m_CloseBtn.AddClickDelegate(CloseDelegate);

		FindComplete();
	}

	void FindComplete()
	{
		FindCompleteMission();
		FindCompleteLevelUp();
		FindCompleteachievement();
		m_Grid.Reposition();
	}

	void FindCompleteMission(){
		// Missions are skipped entirely below the mission unlock level, and a daily mission is
		// listed only when its state is 4.
		if (PlayerInfomation.Instance.Level < GameEnum.OPEN_Mission_LEVEL)
		{
			return;
		}
		foreach (KeyValuePair<int, SDailyMissionTrackInfo> kv in PlayerInfomation.Instance.DailyMissionInfo)
		{
			int iID = kv.Key;
			SDailyMissionTrackInfo info = kv.Value;
			if (info.state == 4)
			{
				CreateCompleteItem(iID, Gift_Type.GIFT_Mission);
			}
		}
	}

	void FindCompleteLevelUp()
	{
		foreach (KeyValuePair<int, SLevelupReward> kp in PlayerInfomation.Instance.LevelupReward)
		{
			int iID = kp.Key;
			if (kp.Value.LevelupRewardInfo.flag == 1)
			{
				CreateCompleteItem(iID, Gift_Type.GIFT_LevelUp);
			}
		}
	}

	void FindCompleteachievement()
	{
		foreach (KeyValuePair<int, bool> kv in PlayerInfomation.Instance.AchievementRewardFlag) {
			int iID = kv.Key;
			bool isFinish = kv.Value;
			// Achievements with a false flag are listed, matching the red-dot test in
			// Panel_GiftHome.
			if(isFinish == false){
				CreateCompleteItem(iID, Gift_Type.GIFT_Achievement);
			}
		}
	}

	void CreateCompleteItem(int iID, Gift_Type gType)
	{
		// Rows become children of the grid and are tracked in the list, so the claim handlers can
		// find them by ID and type.
		GameObject obj = NGUITools.AddChild(m_Grid.gameObject, m_Prefab.gameObject);
		GiftCompleteItem tmpPlayer = obj.GetComponent<GiftCompleteItem>();
		tmpPlayer.Set(iID, gType);
		m_GiftCompleteItemList.Add(tmpPlayer);
	}

	void CloseDelegate(GameObject gObj){
		PanelManagerCtrl.DestroyDialog(gameObject.name);
	}

	void onGetLevelupReward(int iLevel){
		for(int i = 0, count = m_GiftCompleteItemList.Count; i < count; i ++){
			GiftCompleteItem item = m_GiftCompleteItemList[i];
			// IsThis matches on both ID and type, so a level-up and a mission with the same number
			// stay separate. Only the first match is removed, and the loop breaks at once, so the
			// cached count is not read past the shortened list.
			if(item.IsThis(iLevel, Gift_Type.GIFT_LevelUp)){
				m_GiftCompleteItemList.RemoveAt(i);
				// Destroy is deferred to the end of the frame, so unparenting first keeps the
				// following Reposition from laying out this row.
				item.gameObject.transform.parent = null;
				GameObject.Destroy(item.gameObject);
				break;
			}
		}
		m_Grid.Reposition();
		IsItemNull();
	}

	void onCommitMission(int iMissionID){
		for(int i = 0, count = m_GiftCompleteItemList.Count; i < count; i ++){
			GiftCompleteItem item = m_GiftCompleteItemList[i];
			if(item.IsThis(iMissionID, Gift_Type.GIFT_Mission)){
				m_GiftCompleteItemList.RemoveAt(i);
				item.gameObject.transform.parent = null;
				GameObject.Destroy(item.gameObject);
				break;
			}
		}
		m_Grid.Reposition();
		IsItemNull();
	}

    void onCompleteAchievement(int iAchievement, int RewardID)
    {
        for (int i = 0, count = m_GiftCompleteItemList.Count; i < count; i++)
        {
            GiftCompleteItem item = m_GiftCompleteItemList[i];
            if (item.IsThis(iAchievement, Gift_Type.GIFT_Achievement))
            {
                m_GiftCompleteItemList.RemoveAt(i);
                item.gameObject.transform.parent = null;
                GameObject.Destroy(item.gameObject);
                break;
            }
        }
        m_Grid.Reposition();
        IsItemNull();
    }

    void IsItemNull()
    {
        // Only the claim handlers call this check, so claiming the last listed reward closes the
        // dialog, but a list that is empty when the dialog opens does not.
        if (m_GiftCompleteItemList.Count == 0)
        {
            PanelManagerCtrl.DestroyDialog(gameObject.name);
        }
    }

}
