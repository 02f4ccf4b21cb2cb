/*
 * Dialog listing mine-hole invitations: Set creates one MineInvitationItem01 per
 * MineHoleInviteInfo, in the order received, and the cancel button destroys the dialog. Each Set
 * call appends more rows. The invitation and friend buttons do nothing when clicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_MineLookInfo : MonoBehaviour 
{
	[SerializeField]
	private XUIButton m_CancelBtn;
	[SerializeField]
	private XUIButton m_InvitationBtn;
	[SerializeField]
	private XUIButton m_FriendBtn;
	[SerializeField]
	private NGUIGrid m_Grid;
	[SerializeField]
	private MineInvitationItem01 m_PrefabInvitationItem;

	List<MineInvitationItem01> m_MineInvitationList = new List<MineInvitationItem01>();

	void Start()
	{
		Init();
	}

	void OnDestroy()
	{

	}

	void Init()
	{
		m_CancelBtn.AddClickDelegate(CancelDelegate);

		m_InvitationBtn.AddClickDelegate(InvitationDelegate);

		m_FriendBtn.AddClickDelegate(FriendDelegate);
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
		
	}

	void FriendDelegate(GameObject gObj)
	{
		
	}

	void InitItem(List<MineHoleInviteInfo> tMineHoleInviteInfoList)
	{
		for (int i = 0, imax = tMineHoleInviteInfoList.Count; i < imax; i++)
		{
			MineHoleInviteInfo tMineHoleInviteInfo = tMineHoleInviteInfoList[i];
			GameObject tGameObj = NGUITools.AddChild(m_Grid.gameObject, m_PrefabInvitationItem.gameObject);
			tGameObj.name = string.Format("{0:00}", i);
			MineInvitationItem01 mMineInvitationItem = tGameObj.GetComponent<MineInvitationItem01>();
			mMineInvitationItem.Set(tMineHoleInviteInfo);
			m_MineInvitationList.Add(mMineInvitationItem);
			// The final row gets HideObj; an empty list creates no rows at all.
			if (i == imax - 1)
			{
				mMineInvitationItem.HideObj();
			}
		}
	}

	void InitInfo(List<MineHoleInviteInfo> tMineHoleInviteInfo)
	{
		InitItem(tMineHoleInviteInfo);
	}

	/// <summary>
	/// Orders PlayerInfo by LastLogin descending and returns -1 when pA is later. The invitation
	/// rows are not passed through it; they keep the order Set receives.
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

	public void Set(List<MineHoleInviteInfo> pInvitationList)
	{
		InitInfo(pInvitationList);
	}



}
