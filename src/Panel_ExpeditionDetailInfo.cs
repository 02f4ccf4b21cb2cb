/*
 * Runs the screen for starting one expedition: it shows the expedition, one choose slot per
 * required element, and an estimated finish time. Set is the entry point; it stores the
 * expedition, activates the slots and computes the time. Auto fills empty slots from the player's
 * cards, and Start sends the accept request with own card slots and at most one friend account.
 * The server result appears in a popup whose OK returns to Expedition_Panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Panel_ExpeditionDetailInfo : MonoBehaviour
{
	#region Inspector

	[SerializeField]
	XUIButton m_BackBtn;

	[SerializeField]
	ExpeditionUnFinishItem m_ExpeditionInfo;

	[SerializeField]
	XUIButton m_AutoBtn;
	[SerializeField]
	XUIButton m_StartBtn;

	[SerializeField]
	NGUILabel m_FinishedInLabe;

	[SerializeField]
	List<ExpeditionChooseItem> m_ChooseList;
	[SerializeField]
	NGUIGrid m_ChooseGrid;

	#endregion

	#region Attribute

	int m_ID;

	int TotalElemnetNum;

	/// <summary>
	/// Star value for which friend cards are disabled; with the default 1, one-star expeditions
	/// cannot take a friend card.
	/// </summary>
	int NoCanUseFriendCardNum = 1;
	#endregion

	#region Event

	void Start()
	{
		MenuObject.Instance.onAcceptExpeditionResult += new MenuObject.on_AcceptExpeditionResult(onAcceptExpeditionResult);
		MenuObject.Instance.onHide += new MenuObject.OnHide(onHide);
		MenuObject.Instance.onAutoCalExpeditionEndTime += new MenuObject.voidDelegate(CalExpeditionEndTime);
		Init();
	}

	void OnDestroy()
	{
		MenuObject.Instance.onAcceptExpeditionResult -= new MenuObject.on_AcceptExpeditionResult(onAcceptExpeditionResult);
		MenuObject.Instance.onHide -= new MenuObject.OnHide(onHide);
		MenuObject.Instance.onAutoCalExpeditionEndTime -= new MenuObject.voidDelegate(CalExpeditionEndTime);
	}

	void onAcceptExpeditionResult(EServerErrorType result)
	{
		PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result), new PopUpEndEvent(ResetPanel));
	}

	void onHide(bool flag)
	{		
		// True puts the panel at the origin; false moves it to (-6000, -6000), out of view.
		transform.localPosition = new Vector3(flag ? 0 : -6000, flag ? 0 : -6000, 0); 
	}

	void ResetPanel(PopupEndResult res)
	{
		if (res == PopupEndResult.OK)
		{
			PanelManagerCtrl.BringIn("Expedition_Panel", SwitchType.None);
		}
	}

	#endregion

	#region Init

	private void Init()
	{
		m_AutoBtn.AddClickDelegate(AutoDelegate);
		m_StartBtn.AddClickDelegate(StartDelegate);
		m_BackBtn.AddClickDelegate(BackDelegate);
	}

	#endregion

	#region Delegate

	private void BackDelegate(GameObject gObj)
	{
		PanelManagerCtrl.BringIn("Expedition_Panel", SwitchType.None);
	}

	/// <summary>
	/// The first pass counts filled slots, records own-card slots in chooseFlag so auto-selection
	/// skips them, and stops if a second friend card is found. If every active slot is filled, it
	/// reports the selection as full. The second pass lets each empty slot pick a card, counting
	/// picks found in CardData and adding them to chooseFlag so later slots avoid them. The time is
	/// recalculated even when nothing was picked.
	/// </summary>
	private void AutoDelegate(GameObject gObj)
	{
		int tTrueNum = 0;
		int tChooseNum = 0;

		List<CardInfo> tBagMozud = new List<CardInfo>(PlayerInfomation.Instance.CardData.Values);
		List<PlayerInfo> tFriendList = new List<PlayerInfo>(PlayerInfomation.Instance.FriendDict.Values);
		Dictionary<int, int> chooseFlag = new Dictionary<int, int>();

		string tLocFriendAccount = string.Empty;
		for (int i = 0, imax = m_ChooseList.Count; i < imax; i++)
		{
			if (m_ChooseList[i].IsHaveElement() && !m_ChooseList[i].IsEmpty())
			{
				tChooseNum++;
				if (!(m_ChooseList[i].IsOurOrFriend()))
				{
					chooseFlag.Add(m_ChooseList[i].CardSlot(), m_ChooseList[i].CardSlot());
				}
				else
				{
					if (tLocFriendAccount.Length > 0)
					{
						PanelManagerCtrl.ShowPopup(StringLoc.Loc("tHaveTwoFriendCardExpedition"), null);
						return;
					}
					tLocFriendAccount = m_ChooseList[i].mPlayInfo.Account;
				}
			}
		}
		if (tChooseNum == TotalElemnetNum)
		{
			PanelManagerCtrl.ShowPopup(StringLoc.Loc("tChooseCardIsFull"), null);
			return;
		}

		for (int i = 0, imax = m_ChooseList.Count; i < imax; i++)
		{
			if (m_ChooseList[i].IsHaveElement() && m_ChooseList[i].IsEmpty())
			{
				int tLocSlotChoose = m_ChooseList[i].AutoSelectSelfCard(tBagMozud, chooseFlag);

				if (PlayerInfomation.Instance.CardData.ContainsKey(tLocSlotChoose))
				{
					tTrueNum++;
					chooseFlag.Add(tLocSlotChoose, tLocSlotChoose);
				}
			}
		}
		if (tTrueNum == 0)
		{
			PanelManagerCtrl.ShowPopup(StringLoc.Loc("tNoExpeditionMatchCard"), null);
		}
		CalExpeditionEndTime();
	}

	/// <summary>
	/// Slots reporting -1 are skipped. A friend slot supplies the account, so the last friend slot
	/// found wins, and every other slot adds its card slot number.
	/// </summary>
	private void StartDelegate(GameObject gObj)
	{
		string account = string.Empty;
		vectorInt slotVec = new vectorInt();

		for (int i = 0, imax = m_ChooseList.Count; i < imax; i++)
		{
			if (m_ChooseList[i].CardSlot() != -1)
			{
				if (m_ChooseList[i].IsOurOrFriend())
				{
					account = m_ChooseList[i].mPlayInfo.Account;
				}
				else
				{
					slotVec.Add(m_ChooseList[i].CardSlot());
				}
			}
		}
		PanelManagerCtrl.ShowWait();
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.AcceptExpeditionReq(m_ExpeditionInfo.GetStart(), slotVec, account));
	}
	#endregion

	#region

	private void InitInfo(SExpeditionReset pSExpeditionReset)
	{
		// This label is rewritten by CalExpeditionEndTime below, which applies the chosen cards'
		// reductions to the base time.
		int tFinishedTime = m_ExpeditionInfo.m_ExpeditionData.LastTime + 1 + (int)SyncTime.GetSystemTimeLong();

		InitFinishIn(tFinishedTime);

		InitElement(pSExpeditionReset.elementVec);
		CalExpeditionEndTime();

		InitChooseBtnState(pSExpeditionReset.star);

		// Runs after the slots are activated, using the element count to center them.
		InitPosition(pSExpeditionReset.elementVec.Count);
	}

	private void InitChooseBtnState(int pStar)
	{
		for (int i = 0, imax = m_ChooseList.Count; i < imax; i++)
		{
			m_ChooseList[i].UseFriend = (pStar == NoCanUseFriendCardNum) ? false : true;
		}
	}

	private void InitElement(vectorInt elementVec)
	{
		TotalElemnetNum = elementVec.Count;
		for (int i = 0, imax = m_ChooseList.Count; i < imax; i++)
		{
			if (i < elementVec.Count)
			{
				NGUITools.SetActive(m_ChooseList[i].gameObject, true);
				m_ChooseList[i].Set((int)elementVec[i], null);
			}
			else
			{
				m_ChooseList[i].MakeEmpty();
				NGUITools.SetActive(m_ChooseList[i].gameObject, false);
			}
		}
	}

	private void InitFinishIn(int pFinishedTime)
	{
		if (m_FinishedInLabe != null)
		{
			m_FinishedInLabe.text = string.Format(StringLoc.Loc("tFinishIn01"), PlayerInfoDataTool.LeftTime03(pFinishedTime));
		}
	}

	public void Set(SExpeditionReset pSExpeditionReset)
	{
		m_ID = pSExpeditionReset.taskID;
		m_ExpeditionInfo.Set(pSExpeditionReset);
		InitInfo(pSExpeditionReset);
	}

	/// <summary>
	/// Shifts the grid right by half the width of the unused slots. With cellWidth 100, four slots
	/// and two elements, x becomes 100 × 2 / 2 = 100.
	/// </summary>
	private void InitPosition(int pElementNum)
	{
		if (m_ChooseGrid != null)
		{
			float tOffsetX = (m_ChooseGrid.cellWidth * (m_ChooseList.Count - pElementNum)) / 2;
			m_ChooseGrid.transform.localPosition = new Vector3(tOffsetX, m_ChooseGrid.transform.localPosition.y, m_ChooseGrid.transform.localPosition.z);
		}
	}

	/// <summary>
	/// Each filled slot shrinks the remaining time by level / ExpeditionTimeXishuLevel + rarity ×
	/// ExpeditionTimeXishuBaifeibi, applied to what is left. With a base of 1000 and two cards
	/// whose factor is 0.1 each, the time goes 1000 → 900 → 810. The end time is the truncated
	/// remainder plus 1 plus the current time.
	/// </summary>
	private void CalExpeditionEndTime()
	{
		int tTotalTimeNum = m_ExpeditionInfo.GetTotalTimeNum();

		float tTotalTime = tTotalTimeNum;

		for (int i = 0, imax = m_ChooseList.Count; i < imax; i++)
		{
			if (m_ChooseList[i].IsHaveElement() && !m_ChooseList[i].IsEmpty())
			{
				CardInfo pCardInfo = m_ChooseList[i].Info;
				float tLevel = pCardInfo.Level;
				float tStar = pCardInfo.Data.Rarity;

				float tCurCardTime = (tLevel / GameEnum.ExpeditionTimeXishuLevel) + tStar * (GameEnum.ExpeditionTimeXishuBaifeibi);
				tTotalTime -= tTotalTime * tCurCardTime;
			}
		}

		int tEndTime = (int)tTotalTime + 1 + (int)SyncTime.GetSystemTimeLong();
		InitFinishIn(tEndTime);
	}

	#endregion
}
