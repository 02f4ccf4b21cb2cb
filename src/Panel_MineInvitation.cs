/*
 * Invitation dialog that lists players as selectable items, with the most recent login first. Set
 * builds the rows. The select-all button sets every item, and the invitation button collects the
 * accounts of the selected items, closes the dialog and passes the names to onOkDelegate
 * subscribers. Each Set call adds rows to m_MineInvitationList and the grid without clearing
 * earlier ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_MineInvitation : MonoBehaviour 
{
	/// <summary>
	/// Receives the Account of every selected player when the invitation button is pressed; the
	/// list is empty if nothing was selected.
	/// </summary>
	public delegate void OnOkDelegate(List<string> tSelectName);
	public event OnOkDelegate onOkDelegate;

	[SerializeField]
	private XUIButton m_CancelBtn;
	[SerializeField]
	private XUIButton m_InvitationBtn;
	[SerializeField]
	private XUIButton m_FriendBtn;
	[SerializeField]
	private XUIButton m_SelectAllBtn;
	[SerializeField]
	private NGUIGrid m_Grid;
	[SerializeField]
	private MineInvitationItem m_PrefabInvitationItem;

	List<MineInvitationItem> m_MineInvitationList = new List<MineInvitationItem>();

	void Start()
	{
		Init();
	}

	void OnDestroy()
	{

	}

	void Init()
	{
		m_SelectAllBtn.AddClickDelegate(SelectAllDelegate);

		m_CancelBtn.AddClickDelegate(CancelDelegate);

		m_InvitationBtn.AddClickDelegate(InvitationDelegate);

		m_FriendBtn.AddClickDelegate(FriendDelegate);
	}

	void SelectAllDelegate(GameObject gObj)
	{
		NGUICheckbox mCheckBox = m_SelectAllBtn.GetComponent<NGUICheckbox>();

		for (int i = 0, imax = m_MineInvitationList.Count; i < imax; i++)
		{
			// Every item gets the negation of the select-all checkbox's isChecked value as read at
			// the moment of the click.
			m_MineInvitationList[i].UpdateSelectFlag(!mCheckBox.isChecked);
		}
	}

	void CancelDelegate(GameObject gObj)
	{
		ClosePanel();
	}

	void ClosePanel()
	{
		PanelManagerCtrl.DestroyDialog(gameObject.name);
	}

	void InvitationDelegate(GameObject gObj)
	{
		List<string> tNameList = new List<string>();

		for (int i = 0, imax = m_MineInvitationList.Count; i < imax; i++)
		{
			MineInvitationItem mItem = m_MineInvitationList[i];
			if (mItem.OnSelectFalg())
			{
				tNameList.Add(mItem.Info.Account);
			}
		}
		// The close request is made before subscribers are notified.
		ClosePanel();
		if (onOkDelegate != null)
		{
			onOkDelegate(tNameList);
		}
	}

	void FriendDelegate(GameObject gObj)
	{

	}

	void InitItem(List<PlayerInfo> tPlayerList)
	{
		// Sorts the caller's list in place, so the caller also sees the new order.
		tPlayerList.Sort(InvitationSort);
		
		for (int i = 0, imax = tPlayerList.Count; i < imax; i++)
		{
			PlayerInfo tPlayerInfo = tPlayerList[i];
			GameObject tGameObj = NGUITools.AddChild(m_Grid.gameObject, m_PrefabInvitationItem.gameObject);
			tGameObj.name = string.Format("{0:00}", i);
			MineInvitationItem mMineInvitationItem = tGameObj.GetComponent<MineInvitationItem>();
			mMineInvitationItem.Set(tPlayerInfo);
			m_MineInvitationList.Add(mMineInvitationItem);
			// Only the last row (index imax - 1) gets HideObj; with a single player that is the
			// only row.
			if (i == imax - 1)
			{
				mMineInvitationItem.HideObj();
			}
		}
	}

	void InitInfo(List<PlayerInfo> tPlayerList)
	{
		InitItem(tPlayerList);
	}

	/// <summary>
	/// Comparison for List.Sort that returns -1 when pA logged in later, so later LastLogin values
	/// come first; e.g. 200 against 100 gives -1, which puts 200 ahead.
	/// </summary>
	int InvitationSort(PlayerInfo pA, PlayerInfo pB)
	{
		if (pA.LastLogin > pB.LastLogin)
		{
			return -1;
		}
		else if (pA.LastLogin < pB.LastLogin)
		{
			return 1;
		}
		return 0;
	}

	public void Set(List<PlayerInfo> tPlayerList)
	{
		InitInfo(tPlayerList);
	}



}
