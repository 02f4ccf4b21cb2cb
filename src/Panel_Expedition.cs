/*
 * Runs an expedition screen with three pages: expeditions that can be started, ones in progress,
 * and finished ones. It also has two star-reward buttons, one for the day star count and one for
 * the week star count. Start subscribes handlers to MenuObject events and OnDestroy removes them,
 * so pushed updates change the lists in place while the panel exists. Init wires the buttons and
 * then InitInfo fills the reward labels and builds every list from PlayerInfomation data. Reward
 * claims are sent as requests, and the static reward type set before sending tells
 * onGetExpeditionRewardResult which reply it is handling. onSubmitExpeditionReq caches submission
 * details, which onSubmitExpeditionOk later shows in a result dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Panel_Expedition : MonoBehaviour
{

	#region Inspector

	[SerializeField] NGUILabel m_ExpeditionFinishedNumLab;
	[SerializeField] NGUILabel m_ExpeditionOnGoingNumLab;

	[SerializeField] XUIButton m_BackBtn;
	[SerializeField] XUIButton m_UnFinishBtn;
	[SerializeField] XUIButton m_OnGoingBtn;
	[SerializeField] XUIButton m_FinishedBtn;

	[SerializeField] NGUIGrid m_UnFinishGrid;
	[SerializeField] NGUIGrid m_OnGoingGrid;
	[SerializeField] NGUIGrid m_FinishedGrid;

	[SerializeField] ExpeditionUnFinishItem m_UnFinishPrefab;
	[SerializeField] ExpeditionOnGoingItem m_OnGoingPrefab;
	[SerializeField] ExpeditionFinishItem m_FinishPrefab;

	/// <summary>
	/// Roots of the tab pages, indexed by SwitchState: 0 is the startable page, 1 in progress, 2
	/// finished.
	/// </summary>
	[SerializeField] List<GameObject> m_ListObj;

	[SerializeField] NGUILabel m_SmallRewardNum;
	[SerializeField] NGUILabel m_BigRewardNum;

	[SerializeField] XUIButton m_SmallRewardBtn;
	[SerializeField] XUIButton m_BigRewardBtn;

	[SerializeField] NGUITexture m_SmallIcon;
	[SerializeField] NGUITexture m_BigIcon;

	#endregion

	#region Attribute

	/// <summary>
	/// Item components under each grid, kept in step with the grid children so the badge counts and
	/// the lookups by task UUID match what is shown.
	/// </summary>
	private List<ExpeditionUnFinishItem> m_ExpeditionUnFinishList = new List<ExpeditionUnFinishItem>();
	private List<ExpeditionOnGoingItem> m_ExpeditionOnGoingList = new List<ExpeditionOnGoingItem>();
	private List<ExpeditionFinishItem> m_ExpeditionFinishhList = new List<ExpeditionFinishItem>();

	/// <summary>
	/// Star thresholds chosen by InitDayReward; the claim handlers and the button effects compare
	/// the player's counts against these.
	/// </summary>
	public int MaxDayStar;
	public int MaxWeekStar;

	/// <summary>
	/// Static, so it keeps the last claim type across panel instances: set to 1 for a day claim and
	/// 2 for a week claim before sending, and read back when the result arrives.
	/// </summary>
	public static EExpeditionStarRewardType mExpeditionStarRewardType = new EExpeditionStarRewardType(1);
	public static int TaskID = 0;
	public static int TaskUUUID = 0;

	/// <summary>
	/// Filled by onSubmitExpeditionReq; while it is still null, onSubmitExpeditionOk shows an error
	/// popup instead of the result dialog.
	/// </summary>
	itemInfoSimple ExpeditionReward;
	List<CardInfo> mSlotVecList = new List<CardInfo>();
	string mFriendAccount = string.Empty;

	#endregion

	#region Events

	void Start()
	{
		// Each handler added here is removed in OnDestroy; C# delegate removal compares target and
		// method, so a new delegate on the same method matches the one added.
		MenuObject.Instance.onUpdateExpeditionData += new MenuObject.on_AddExpeditionData(onAddExpeditionData);
		MenuObject.Instance.onUpdateExpeditionTask += new MenuObject.on_UpdateExpeditionTask(onUpdateExpeditionTask);
		MenuObject.Instance.onLocUpdateExpeditionTask += new MenuObject.on_LocUpdateExpeditionTask(onLocUpdateExpeditionTask);

		MenuObject.Instance.onUpdateExpeditionStarNum += new MenuObject.voidDelegate(InitReward);
		MenuObject.Instance.onGetExpeditionRewardResult += new MenuObject.on_GetExpeditionRewardResult(onGetExpeditionRewardResult);

		MenuObject.Instance.onSubmitExpeditionOk += new MenuObject.voidDelegate(onSubmitExpeditionOk);
		MenuObject.Instance.onSubmitExpeditionReq += new MenuObject.on_SubmitExpeditionReq(onSubmitExpeditionReq);

		Panel_Top.Instance.ShowBottom(true);
		Init();
	}

	void OnDestroy()
	{
		MenuObject.Instance.onUpdateExpeditionData -= new MenuObject.on_AddExpeditionData(onAddExpeditionData);
		MenuObject.Instance.onUpdateExpeditionTask -= new MenuObject.on_UpdateExpeditionTask(onUpdateExpeditionTask);
		MenuObject.Instance.onLocUpdateExpeditionTask -= new MenuObject.on_LocUpdateExpeditionTask(onLocUpdateExpeditionTask);

		MenuObject.Instance.onUpdateExpeditionStarNum -= new MenuObject.voidDelegate(InitReward);
		MenuObject.Instance.onGetExpeditionRewardResult -= new MenuObject.on_GetExpeditionRewardResult(onGetExpeditionRewardResult);

		MenuObject.Instance.onSubmitExpeditionOk -= new MenuObject.voidDelegate(onSubmitExpeditionOk);
		MenuObject.Instance.onSubmitExpeditionReq -= new MenuObject.on_SubmitExpeditionReq(onSubmitExpeditionReq);

		Panel_Top.Instance.ShowBottom(true);
	}

	#endregion

	#region InitMethod

	private void Init()
	{
		// Opens on the startable page before the buttons are wired.
		SwitchState(0);

		m_UnFinishBtn.AddClickDelegate(UnFinishListDelegate);
		m_OnGoingBtn.AddClickDelegate(OngoingDelegate);
		m_FinishedBtn.AddClickDelegate(FinishedDelegate);
		m_BackBtn.AddClickDelegate(BackDelegate);
		m_SmallRewardBtn.AddClickDelegate(SmallRewardDelegate);
		m_BigRewardBtn.AddClickDelegate(BigRewardDelegate);

		ResourceManager.LoadTexture(m_SmallIcon, "xiang_2");
		ResourceManager.LoadTexture(m_BigIcon, "xiang_3");

		InitInfo();
	}

	#endregion

	#region Delegate

	private void BackDelegate(GameObject gObj)
	{
		MenuObject.Instance.On_CloseGiftHome();
		PanelManagerCtrl.BringIn("PVPStart_Panel", SwitchType.None);
	}

	/// <summary>
	/// Claims the day reward at MaxDayStar. The checks run in order: no task data returns silently,
	/// fewer stars than the threshold shows a popup, reaching it exactly with it already recorded
	/// shows an already-received popup, and a recorded top day tier from DataManager sends nothing.
	/// </summary>
	private void SmallRewardDelegate(GameObject gObj)
	{
		int tMaxDay = MaxDayStar;

		if (PlayerInfomation.Instance.ExpeditionTaskData == null)
		{
			return;
		}
		if (PlayerInfomation.Instance.ExpeditionTaskData.dayStarNum < tMaxDay)
		{
			PanelManagerCtrl.ShowPopup(StringLoc.Loc("tCannotExpeditionReceiveReward"), null);
			return;
		}

		// Only the equal case reports already received; a count above the threshold with it
		// recorded falls through to the top-tier check.
		if (PlayerInfomation.Instance.ExpeditionTaskData.dayStarNum == tMaxDay && PlayerInfomation.Instance.ExpeditionTaskData.dayStarRec.ContainsKey(tMaxDay))
		{
			PanelManagerCtrl.ShowPopup(StringLoc.Loc("tAlreadyReceiveReward"), null);
			return;
		}
		if (PlayerInfomation.Instance.ExpeditionTaskData.dayStarRec.ContainsKey(DataManager.Instance.GetExpeditionMaxStar(true)))
		{
			return;
		}
		// The type must be set before sending so the result handler opens the reward dialog rather
		// than the popup.
		mExpeditionStarRewardType.Set(1);
		PanelManagerCtrl.ShowWait();
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetExpeditionRewardReq(mExpeditionStarRewardType, tMaxDay));
	}

	/// <summary>
	/// Opens the week reward preview instead of claiming directly. tSmallRoundEnable is true only
	/// when weekStarNum reaches MaxWeekStar and that threshold is not yet recorded. If the top week
	/// tier is recorded, the dialog gets no OK callback and shows its received state; otherwise its
	/// OK runs WeekRewardDelegate.
	/// </summary>
	private void BigRewardDelegate(GameObject gObj)
	{
		if (PlayerInfomation.Instance.ExpeditionTaskData == null)
		{
			PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(new EServerErrorType(1)), null);

			return;
		}
		int tMaxWeek = MaxWeekStar;
		bool tSmallRoundEnable = false;

		if (PlayerInfomation.Instance.ExpeditionTaskData.weekStarNum >= tMaxWeek && !PlayerInfomation.Instance.ExpeditionTaskData.weekStarRec.ContainsKey(tMaxWeek))
		{
			tSmallRoundEnable = true;
		}

		if (PlayerInfomation.Instance.ExpeditionTaskData.weekStarRec.ContainsKey(DataManager.Instance.GetExpeditionMaxStar(false)))
		{
			tSmallRoundEnable = false;
			PanelManagerCtrl.ShowDialog("ExpeditionReward_Dlg");
			PanelManagerCtrl.GetDialogComponent<Panel_ShowItem>("ExpeditionReward_Dlg").Set(tSmallRoundEnable, StringLoc.Loc("tReward"), PlayerInfomation.Instance.ExpeditionTaskData.weekReward, null);
			PanelManagerCtrl.GetDialogComponent<Panel_ShowItem>("ExpeditionReward_Dlg").ShowReceive();
		}
		else
		{
			PanelManagerCtrl.ShowDialog("ExpeditionReward_Dlg");
			PanelManagerCtrl.GetDialogComponent<Panel_ShowItem>("ExpeditionReward_Dlg").Set(tSmallRoundEnable, StringLoc.Loc("tReward"), PlayerInfomation.Instance.ExpeditionTaskData.weekReward, new Panel_ShowItem.OnokDelegate(WeekRewardDelegate));
		}
	}

	/// <summary>
	/// Runs from the preview dialog's OK and repeats the day-claim checks on the week values. Each
	/// failing check pops up a message whose close destroys the preview through CloseRewardDlg.
	/// </summary>
	private void WeekRewardDelegate()
	{
		int tMaxWeek = MaxWeekStar;

		if (PlayerInfomation.Instance.ExpeditionTaskData == null)
		{
			PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(new EServerErrorType(1)), CloseRewardDlg);
			return;
		}

		if (PlayerInfomation.Instance.ExpeditionTaskData.weekStarNum < tMaxWeek)
		{
			PanelManagerCtrl.ShowPopup(StringLoc.Loc("tCannotExpeditionReceiveReward"), CloseRewardDlg);
			return;
		}

		if (PlayerInfomation.Instance.ExpeditionTaskData.weekStarNum == tMaxWeek && PlayerInfomation.Instance.ExpeditionTaskData.weekStarRec.ContainsKey(tMaxWeek))
		{
			PanelManagerCtrl.ShowPopup(StringLoc.Loc("tAlreadyReceiveReward"), CloseRewardDlg);
			return;
		}
		// Type 2 makes onGetExpeditionRewardResult answer with a popup, not the reward dialog.
		mExpeditionStarRewardType.Set(2);
		PanelManagerCtrl.ShowWait();
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetExpeditionRewardReq(mExpeditionStarRewardType, tMaxWeek));
	}

	void CloseRewardDlg(PopupEndResult result)
	{
		PanelManagerCtrl.DestroyDialog("ExpeditionReward_Dlg");
	}

	private void UnFinishListDelegate(GameObject gObj)
	{
		SwitchState(0);
	}

	private void OngoingDelegate(GameObject gObj)
	{
		SwitchState(1);
	}

	private void FinishedDelegate(GameObject gObj)
	{
		SwitchState(2);
	}

	/// <summary>
	/// Moves the chosen page to the origin and every other page to x = -6000, hiding them without
	/// deactivating them. For tFlag 1 with three pages, pages 0 and 2 go to -6000 and page 1 to 0;
	/// a flag outside the list hides all pages.
	/// </summary>
	private void SwitchState(int tFlag)
	{
		for (int i = 0, imax = m_ListObj.Count; i < imax; i++)
		{
			if (i == tFlag)
			{
				m_ListObj[i].transform.localPosition = new Vector3(0, 0, 0);
			}
			else
			{
				m_ListObj[i].transform.localPosition = new Vector3(-6000, 0, 0);
			}
		}
	}
		
	#endregion

	#region InitInfo

	private void InitInfo()
	{
		InitReward();

		InitCreateItem();

		InitFinishedNum();
	}

	/// <summary>
	/// Counts come from the list sizes, so this must run after every list change; each badge's
	/// parent object is hidden when its count is zero.
	/// </summary>
	private void InitFinishedNum()
	{
		int tFinishedOn = m_ExpeditionFinishhList.Count;
		m_ExpeditionFinishedNumLab.text = tFinishedOn.ToString();
		NGUITools.SetActive(m_ExpeditionFinishedNumLab.transform.parent.gameObject, !(tFinishedOn == 0));

		int tOnGoingOn = m_ExpeditionOnGoingList.Count;
		m_ExpeditionOnGoingNumLab.text = tOnGoingOn.ToString();
		NGUITools.SetActive(m_ExpeditionOnGoingNumLab.transform.parent.gameObject, !(tOnGoingOn == 0));
	}

	/// <summary>
	/// Also subscribed to onUpdateExpeditionStarNum, so it reruns whenever star counts change.
	/// Without task data, MaxDayStar and MaxWeekStar keep their previous values.
	/// </summary>
	private void InitReward()
	{
		if (PlayerInfomation.Instance.ExpeditionTaskData != null)
		{
			MaxDayStar = InitDayReward(m_SmallRewardNum, PlayerInfomation.Instance.ExpeditionTaskData.dayStarNum, DataManager.Instance.ExpeditionDayStar, PlayerInfomation.Instance.ExpeditionTaskData.dayStarRec);
		}
		if (PlayerInfomation.Instance.ExpeditionTaskData != null)
		{
			MaxWeekStar = InitDayReward(m_BigRewardNum, PlayerInfomation.Instance.ExpeditionTaskData.weekStarNum, DataManager.Instance.ExpeditionWeekStar, PlayerInfomation.Instance.ExpeditionTaskData.weekStarRec);
		}
		InitRewardState();
	}

	/// <summary>
	/// A button plays its effect when the count has reached its threshold and that threshold is not
	/// recorded as claimed; otherwise the effect is cleared.
	/// </summary>
	private void InitRewardState()
	{
		if (PlayerInfomation.Instance.ExpeditionTaskData != null)
		{
			if (MaxDayStar <= PlayerInfomation.Instance.ExpeditionTaskData.dayStarNum && !PlayerInfomation.Instance.ExpeditionTaskData.dayStarRec.ContainsKey(MaxDayStar))
			{
				m_SmallRewardBtn.GetComponent<PlayVfxItem>().StartVfxDestroy(999999);
			}
			else
			{
				m_SmallRewardBtn.GetComponent<PlayVfxItem>().MakeEmpty();
			}
		}
		if (PlayerInfomation.Instance.ExpeditionTaskData != null)
		{
			if (MaxWeekStar <= PlayerInfomation.Instance.ExpeditionTaskData.weekStarNum && !PlayerInfomation.Instance.ExpeditionTaskData.weekStarRec.ContainsKey(MaxWeekStar))
			{
				m_BigRewardBtn.GetComponent<PlayVfxItem>().StartVfxDestroy(999999);
			}
			else
			{
				m_BigRewardBtn.GetComponent<PlayVfxItem>().MakeEmpty();
			}
		}
	}

	/// <summary>
	/// Type 1 shows the returned reward in the dialog, and type 2 shows a popup with the text for
	/// server error type 0. Both paths then refresh the labels and button effects.
	/// </summary>
	private void onGetExpeditionRewardResult(itemInfoSimple reward)
	{
		if (mExpeditionStarRewardType.Get() == 1)
		{
			PanelManagerCtrl.ShowDialog("ExpeditionReward_Dlg");
			PanelManagerCtrl.GetDialogComponent<Panel_ShowItem>("ExpeditionReward_Dlg").Set(true, StringLoc.Loc("tReward"), reward, null);
		}
		else if (mExpeditionStarRewardType.Get() == 2)
		{
			PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(new EServerErrorType(0)), null);
		}
		InitReward();
	}

	private void onSubmitExpeditionOk()
	{
		if (ExpeditionReward == null)
		{
			PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(new EServerErrorType(0)), null);
			return;
		}
		PanelManagerCtrl.ShowDialog("ExpeditionSubResult_Dlg");
		PanelManagerCtrl.GetDialogComponent<Panel_ExpeditionSubResult>("ExpeditionSubResult_Dlg").Set(ExpeditionReward, mSlotVecList, mFriendAccount);
	}

	/// <summary>
	/// Resolves each slot number to its CardInfo from CardData, then pads with null up to four
	/// entries. For example, slots [3, 7] give [card 3, card 7, null, null]; four or more slots get
	/// no padding.
	/// </summary>
	private void onSubmitExpeditionReq(itemInfoSimple pReward, vectorInt slotVec, string friendAccount)
	{
		ExpeditionReward = pReward; 
		mSlotVecList.Clear();

		for (int tI = 0, imax = slotVec.Count; tI < imax; tI++)
		{
			CardInfo tCardInfo = PlayerInfomation.Instance.CardData[(int)slotVec[tI]];
			mSlotVecList.Add(tCardInfo);
		}
		for (int i = mSlotVecList.Count; i < 4; i++)
		{
			mSlotVecList.Add(null);
		}
		Debug.LogError("mSlotVecList:" + mSlotVecList.Count);
		mFriendAccount = friendAccount;
	}

	/// <summary>
	/// Returns the smallest threshold above the highest recorded claim and writes
	/// "current/threshold" to the label. With thresholds {5, 10, 15} and recorded {5}, tMaxRank is
	/// 5 and the candidates 10 and 15 give 10. pDictionary needs at least one key, because its last
	/// sorted key is read as the default.
	/// </summary>
	private int InitDayReward(NGUILabel pLable, int pCurrStart, Dictionary<int, int> pDictionary, mapIntInt pDicRewardRec)
	{
		List<int> tDayRank = new List<int>(pDictionary.Keys);
		tDayRank.Sort();

		int tMaxRank = 0;
		foreach (KeyValuePair<int, int> item in pDicRewardRec)
		{
			int tRank = item.Key;
			if (tRank > tMaxRank)
			{
				tMaxRank = tRank;
			}
		}
		// Starting from the largest threshold means that when every threshold is already recorded
		// (e.g. {5, 10, 15} all claimed), the top one, 15, is shown.
		int tMaxNum = tDayRank[tDayRank.Count - 1];
		for (int i = 0; i < tDayRank.Count; i++)
		{
			int tStart = tDayRank[i];
			if (tStart > tMaxRank)
			{
				if (tMaxNum >= tStart)
				{
					tMaxNum = tStart;
				}
			}
		}
		int tShowCurrStart = pCurrStart;
		int tShowMaxStart = tMaxNum;
		pLable.text = string.Format("{0}/{1} [Xing]", tShowCurrStart, tShowMaxStart);

		return tShowMaxStart;
	}

	private void CreateUnFinished(SExpeditionReset tSExpeditionReset)
	{
		GameObject tGameObj = NGUITools.AddChild(m_UnFinishGrid.gameObject, m_UnFinishPrefab.gameObject);
		ExpeditionUnFinishItem tGiftItem = tGameObj.GetComponent<ExpeditionUnFinishItem>();

		tGiftItem.Set(tSExpeditionReset);

		m_ExpeditionUnFinishList.Add(tGiftItem);
		// The object name carries the star count with two digits, e.g. star 3 gives "__star03".
		tGameObj.name = string.Format("__star{0:00}", tSExpeditionReset.star);
	}

	private void InitCreateItem()
	{
		if (PlayerInfomation.Instance.ExpeditionData != null)
		{
			m_ExpeditionUnFinishList.Clear();
			List<SExpeditionReset> tListObj = new List<SExpeditionReset>(PlayerInfomation.Instance.ExpeditionData.Values);
			// Startable items are created in ascending star order.
			tListObj.Sort((SExpeditionReset a, SExpeditionReset b) =>
			{
				return a.star.CompareTo(b.star);
			});

			foreach (SExpeditionReset tSExpeditionReset in tListObj)
			{
				CreateUnFinished(tSExpeditionReset);
			}
			m_UnFinishGrid.Reposition();
		}

		if (PlayerInfomation.Instance.ExpeditionTaskData != null)
		{
			m_ExpeditionOnGoingList.Clear();
			m_ExpeditionFinishhList.Clear();

			// Each task goes to the in-progress or the finished list depending on whether its
			// timeout is still ahead of the current time.
			foreach (KeyValuePair<int, SExpeditionTask> item in PlayerInfomation.Instance.ExpeditionTaskData.taskMap)
			{
				SExpeditionTask tSExpeditionTask = item.Value;
				AddFinishedOrOnGoing(tSExpeditionTask);
			}

			m_FinishedGrid.Reposition();
			m_OnGoingGrid.Reposition();
		}
	}

	/// <summary>
	/// Star is the match key: an existing item with the same star is updated in place, otherwise a
	/// new item is added, so each star value has at most one item.
	/// </summary>
	private void onAddExpeditionData(SExpeditionReset expeditionData)
	{
		bool tIsAdd = true;
		for (int j = 0, jmax = m_ExpeditionUnFinishList.Count; j < jmax; j++)
		{
			ExpeditionUnFinishItem tExpeditionUnFinishItem = m_ExpeditionUnFinishList[j];
			if (m_ExpeditionUnFinishList[j].m_ExpeditionData.Star == expeditionData.star)
			{
				tIsAdd = false;
				tExpeditionUnFinishItem.Set(expeditionData);
				break;
			}
		}
		if (tIsAdd)
		{
			CreateUnFinished(expeditionData);
		}
		m_UnFinishGrid.Reposition();
	}

	/// <summary>
	/// Moves a task locally from in progress to finished: it is removed by UUID and then added to
	/// the finished list.
	/// </summary>
	private void onLocUpdateExpeditionTask(SExpeditionTask taskData)
	{
		OnRemoveSingleOnGoing(taskData);
		OnAddSingleFinished(taskData);
		m_OnGoingGrid.Reposition();
		m_FinishedGrid.Reposition();
	}

	/// <summary>
	/// Operation 3 removes the task from both lists, 1 adds it, and 2 updates it in place; other
	/// values are ignored.
	/// </summary>
	private void onUpdateExpeditionTask(EOpreateType opType, SExpeditionTask taskData)
	{
		if (opType.Get() == 3)
		{
			OnRemoveSingleOnGoing(taskData);
			OnRemoveSingleFinished(taskData);
		}
		else if (opType.Get() == 1)
		{
			AddFinishedOrOnGoing(taskData);
		}
		else if (opType.Get() == 2)
		{
			UpdateSingleFinishedOrOnGoing(taskData);
		}
	}

	private void AddFinishedOrOnGoing(SExpeditionTask tSExpeditionTask)
	{
		// A timeout strictly later than now counts as in progress; an equal or earlier timeout
		// counts as finished.
		if (tSExpeditionTask.timeout > SyncTime.GetSystemTimeLong())
		{
			OnAddSingleOnGoing(tSExpeditionTask);
		}
		else
		{
			OnAddSingleFinished(tSExpeditionTask);
		}
	}

	private void OnAddSingleOnGoing(SExpeditionTask taskData)
	{
		GameObject tGameObj = NGUITools.AddChild(m_OnGoingGrid.gameObject, m_OnGoingPrefab.gameObject);
		ExpeditionOnGoingItem tItem = tGameObj.GetComponent<ExpeditionOnGoingItem>();
		tItem.Set(taskData);

		m_ExpeditionOnGoingList.Add(tItem);
		// The name is the end time padded to eleven digits, e.g. 1234 gives "00000001234".
		tGameObj.name = string.Format("{0:00000000000}", tItem.RealEndTime);

		InitFinishedNum();
	}

	private void OnAddSingleFinished(SExpeditionTask taskData)
	{
		GameObject tGameObj = NGUITools.AddChild(m_FinishedGrid.gameObject, m_FinishPrefab.gameObject);
		ExpeditionFinishItem item = tGameObj.GetComponent<ExpeditionFinishItem>();
		item.Set(taskData);

		m_ExpeditionFinishhList.Add(item);
		InitFinishedNum();
	}

	/// <summary>
	/// The item is detached before Reposition because Unity's Object.Destroy takes effect only at
	/// the end of the frame, and the grid would otherwise still lay it out. The loop breaks right
	/// after Remove, so the shifted list is not iterated further.
	/// </summary>
	private void OnRemoveSingleFinished(SExpeditionTask taskData)
	{
		for (int j = 0, jmax = m_ExpeditionFinishhList.Count; j < jmax; j++)
		{
			ExpeditionFinishItem tExpeditionOnGoingItem = m_ExpeditionFinishhList[j];
			if (tExpeditionOnGoingItem.EqualsID(taskData.taskUUID))
			{
				m_ExpeditionFinishhList.Remove(tExpeditionOnGoingItem);
				tExpeditionOnGoingItem.transform.parent = null;
				m_FinishedGrid.Reposition();
				UnityEngine.Object.Destroy(tExpeditionOnGoingItem.gameObject);
				break;
			}
		}
		InitFinishedNum();
	}

	/// <summary>
	/// Same removal steps as the finished list, applied to the in-progress list and grid.
	/// </summary>
	private void OnRemoveSingleOnGoing(SExpeditionTask taskData)
	{
		for (int j = 0, jmax = m_ExpeditionOnGoingList.Count; j < jmax; j++)
		{
			ExpeditionOnGoingItem tExpeditionOnGoingItem = m_ExpeditionOnGoingList[j];
			if (tExpeditionOnGoingItem.EqualsID(taskData.taskUUID))
			{
				m_ExpeditionOnGoingList.Remove(tExpeditionOnGoingItem);
				tExpeditionOnGoingItem.transform.parent = null;
				m_OnGoingGrid.Reposition();
				UnityEngine.Object.Destroy(tExpeditionOnGoingItem.gameObject);
				break;
			}
		}
		InitFinishedNum();
	}

	/// <summary>
	/// Searches the in-progress list first, then the finished list, and updates the first item with
	/// a matching UUID. The item stays in its current list even if its timeout has passed; an
	/// unknown UUID changes nothing.
	/// </summary>
	private void UpdateSingleFinishedOrOnGoing(SExpeditionTask taskData)
	{
		for (int j = 0, jmax = m_ExpeditionOnGoingList.Count; j < jmax; j++)
		{
			ExpeditionOnGoingItem tExpeditionOnGoingItem = m_ExpeditionOnGoingList[j];
			if (tExpeditionOnGoingItem.EqualsID(taskData.taskUUID))
			{
				tExpeditionOnGoingItem.Set(taskData);
				return;
			}
		}
		for (int j = 0, jmax = m_ExpeditionFinishhList.Count; j < jmax; j++)
		{
			ExpeditionFinishItem tExpeditionFinishItem = m_ExpeditionFinishhList[j];
			if (tExpeditionFinishItem.EqualsID(taskData.taskUUID))
			{
				tExpeditionFinishItem.Set(taskData);
				return;
			}
		}
	}

	#endregion
}
