/*
 * Reward hub dialog with three tabs (daily, level-up and achievement) and a button for timed
 * online gifts. It keeps badges current: a count of claimable daily rewards in m_NumObj and red
 * dots for online, level-up and achievement rewards. OnUpdateState recomputes all of these from
 * PlayerInfomation. Start subscribes to the reward events so each claim or online update refreshes
 * the badges, and OnDestroy removes those subscriptions. Each tab's checkbox shows or hides its
 * sub-panel, but the daily and level-up panels open only once their data exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_GiftHome : MonoBehaviour
{
	[SerializeField]
	private GameObject m_NumObj;

	[SerializeField]
	private NGUILabel m_Num;

	[SerializeField]
	private XUIButton m_CloseBtn;
	[SerializeField]
	private XUIButton m_TimeGiftBtn;

	[SerializeField]
	private NGUICheckbox[] m_Tabs;

	[SerializeField]
	private Panel_LevelUpReward m_LevelUpRewardPanel;
	[SerializeField]
	private Panel_Achievement m_AchievementPanel;
	[SerializeField]
	private Panel_DayReward m_DayRewardPanel;

	/// <summary>
	/// Indexed by position as OnUpdateState uses it: 0 is the online reward, 1 level-up and 2
	/// achievement, so the list needs at least three entries.
	/// </summary>
	[SerializeField]
	private List<NGUISprite> m_RedPot = new List<NGUISprite>();

	void Start ()
	{
		MenuObject.Instance.onGetDayReward += onGetDayReward;
		MenuObject.Instance.onCompleteAchievement += OnCompleteAchievement;
		MenuObject.Instance.onGetLevelupReward += onGetLevelupReward;
		MenuObject.Instance.onUpdateDayOnlineReward += OnUpdateDayOnlineReward;

		// Tab order is fixed by these indexes: 0 daily, 1 level-up, 2 achievement.
		m_Tabs[0].onStateChange += tabDayRewardDelegate;
		m_Tabs[1].onStateChange += tabLevelUpDelegate;
		m_Tabs[2].onStateChange += tabAchievementDelegate;
		m_CloseBtn.AddClickDelegate(CloseDelegate);
		m_TimeGiftBtn.AddClickDelegate(TimeGiftDelegate);
		OnUpdateState();
		InputManager.Instance.Register(BackDelegate);
	}

	void OnDestroy()
	{
		InputManager.Instance.UnRegister(BackDelegate);
		MenuObject.Instance.onGetDayReward -= onGetDayReward;
		MenuObject.Instance.onCompleteAchievement -= OnCompleteAchievement;
		MenuObject.Instance.onGetLevelupReward -= onGetLevelupReward;
		MenuObject.Instance.onUpdateDayOnlineReward -= OnUpdateDayOnlineReward;
	}

	void onGetDayReward(int DayId)
	{
		OnUpdateState();
	}


	void CloseDelegate(GameObject tObj){
		BackDelegate();
	}

	void BackDelegate(){
		PanelManagerCtrl.DestroyDialog("GiftHome_Dlg");
	}

	void OnCompleteAchievement (int AchievementID, int RewardID)
	{
			OnUpdateState();
	}

	void OnUpdateDayOnlineReward ()
	{
		OnUpdateState();
	}

	void onGetDayOnlineReward(int id)
	{
		OnUpdateState();
	}

	void onGetLevelupReward(int level)
	{
		OnUpdateState();
	}

	public void OnUpdateState ()
	{
		// The count is shown only when nonzero; for example, two days with status 1 display "2".
		if (GetDayReWardState() != 0) {
			int haveNum = GetDayReWardState();
			NGUITools.SetActive( m_NumObj, true );
			m_Num.text = string.Format ("{0}", haveNum);
		} else {
			NGUITools.SetActive( m_NumObj, false );
		}

		if (GetOnlineState()) {
			NGUITools.SetActive(m_RedPot[0].gameObject, true);
		} else {
			NGUITools.SetActive(m_RedPot[0].gameObject, false);
		}
		if (GetLevelUpdState()) {
				NGUITools.SetActive(m_RedPot[1].gameObject, true);
		} else {
			NGUITools.SetActive(m_RedPot[1].gameObject, false);
		}

		if (GetAchievementState()) {
			NGUITools.SetActive(m_RedPot[2].gameObject, true);
		} else {
			NGUITools.SetActive(m_RedPot[2].gameObject, false);
		}
	}

	void TimeGiftDelegate(GameObject gObj){
		// The timed gift panel opens only when online reward data exists and lists at least one
		// reward; otherwise a wait popup is shown.
		if(PlayerInfomation.Instance.OnlineRewardInfo != null && PlayerInfomation.Instance.OnlineRewardInfo.rewardinfo.Count > 0){
				PanelManagerCtrl.BringIn("TimeGift_Panel", SwitchType.None);
		}else{
			PanelManagerCtrl.ShowPopup(StringLoc.Loc("tPleaseWait"), null);
		}
	}

	void tabLevelUpDelegate(bool val){
		if(val){
			// Turning the tab on with no level-up data leaves the panel hidden, while turning it
			// off always hides it.
			if(PlayerInfomation.Instance.LevelupReward != null && PlayerInfomation.Instance.LevelupReward.Count > 0){
				m_LevelUpRewardPanel.gameObject.SetActive(true);
			}
		}else{
			m_LevelUpRewardPanel.gameObject.SetActive(false);
		}
	}

	void tabDayRewardDelegate(bool val){
		if(val){
			if(PlayerInfomation.Instance.DayRewrad != null){
				m_DayRewardPanel.gameObject.SetActive(true);
			}
		}else{
			m_DayRewardPanel.gameObject.SetActive(false);
		}
	}

	void tabAchievementDelegate(bool val){
		if(val){
			m_AchievementPanel.gameObject.SetActive(true);
		}else{
			m_AchievementPanel.gameObject.SetActive(false);
		}
	}

	private bool GetOnlineState ()
	{
		bool state = false;
		foreach (KeyValuePair<int, SOnlineOneRewardInfo> kv in PlayerInfomation.Instance.OnlineRewardInfo.rewardinfo) {
			// A reward counts as claimable when it is finished but not yet taken, and the first
			// such entry ends the search.
			if(kv.Value.OnlineOneRewardInfoSimple.finishflag && !kv.Value.OnlineOneRewardInfoSimple.getflag){
					state = true;
					return state;
			}
		}
		return state;
	}

	private bool GetLevelUpdState ()
	{
		bool state = false;
		foreach (KeyValuePair<int, SLevelupReward>kv in PlayerInfomation.Instance.LevelupReward) {
			// A flag of 1 marks a claimable level-up reward, the same test Panel_GiftPve uses when
			// listing items.
			if(kv.Value.LevelupRewardInfo.flag == 1){
				state = true;
				return state;
			}
		}
		return state;
	}

	private bool GetAchievementState ()
	{
		bool state = false;
		foreach (KeyValuePair<int, bool>kv in PlayerInfomation.Instance.AchievementRewardFlag) {
			// A false flag is treated as an achievement reward still waiting to be claimed.
			if(!kv.Value){
				state = true;
				return state;
			}
		}
		return state;
	}

	int GetDayReWardState(){
		int iReward = 0;
		// Counts days whose status is 1; the loop length comes from itemInfoSimpleMap, while the
		// status is read from dayRewardStatusVec at the same index.
		for (int i = 0, count = PlayerInfomation.Instance.DayRewrad.itemInfoSimpleMap.Count; i < count; i++) {
			if((int)PlayerInfomation.Instance.DayRewrad.DayRewardSimple.dayRewardStatusVec[i] == 1){
				iReward +=1;
			}
		}
		return iReward;
	}
}
