/*
 * Shows a twenty-row world boss leaderboard for the boss passed to Set, and switches between the
 * top ranks and a window around the player's rank. Start subscribes to the close and leaderboard
 * events, wires the buttons and sends the first request. Each request shows the wait indicator,
 * and On_RequestOK hides it when rows arrive, then fills the rows and re-lays out the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_BossRank : MonoBehaviour 
{	
	#region UI
	[SerializeField] XUIButton m_TopBtn;
	[SerializeField] XUIButton m_MyRankBtn;
	[SerializeField] XUIButton m_BackBtn;
	[SerializeField] NGUIGrid m_Grid;
	[SerializeField] NGUIDraggablePanel m_DragPanel;
	[SerializeField] List<PVPRankItem> m_Items;
	[SerializeField] GameObject m_BG;
	/// <summary>
	/// Must be assigned through Set before Start runs, because the first request reads its dbID.
	/// </summary>
	private SBossInfo m_BossInfo;
	#endregion
	
	#region DATA
	ELeaderboardType m_ELeaderboardType= new ELeaderboardType(0);
	#endregion
	// Use this for initialization
	void Start () 
	{
		MenuObject.Instance.onCloseDlg += OnClose;
		MenuObject.Instance.onGetBossLeaderboard += On_RequestOK;
		Init();
		// Runs the result handler with an empty list so every row starts hidden until the server
		// reply fills them.
		On_RequestOK(m_ELeaderboardType,new vectorPvPLeaderBoardInfos(),0,0);
	}
	void OnDestroy()
	{
		MenuObject.Instance.onCloseDlg -= OnClose;
		MenuObject.Instance.onGetBossLeaderboard -= On_RequestOK;
	}
	void Init()
	{
		m_TopBtn.AddClickDelegate(TopBtnDelegate);
		m_MyRankBtn.AddClickDelegate(MyRankDelegate);
		m_BackBtn.AddClickDelegate(BackDelegate);
		GetRankData();		
	}
	void GetRankData()
	{
		int rankStart =1;
		// Inclusive range of 20 ranks, 1 to 20.
		int rankEnd = rankStart + 19;
		// The button for the current view is disabled and the other enabled, so each press
		// switches views.
		m_MyRankBtn.isEnabled = true;
		m_TopBtn.isEnabled = false;
		m_ELeaderboardType.Set(0);
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestWorldBossLeaderboard(m_ELeaderboardType,m_BossInfo.dbID,rankStart,rankEnd));
		PanelManagerCtrl.ShowWait();
	}
	void On_RequestOK(ELeaderboardType leaderboardType ,vectorPvPLeaderBoardInfos leadboard, int rank, int bossAttackHP)
	{
		PanelManagerCtrl.HideWait();
		// Shows one row per entry, up to the number of rows. With 20 rows and 7 entries, rows 0 to
		// 6 are filled and the other 13 are hidden.
		for(int i =0,imax =m_Items.Count ;i<imax;i++)
		{
			if(i < leadboard.Count)
			{
				NGUITools.SetActive(m_Items[i].gameObject,true);
				SPvPLeaderBoardInfo tInfo = ((SPvPLeaderBoardInfo)leadboard[i]);
				m_Items[i].Set(tInfo.nickname ,tInfo.rank ,tInfo.score );
			}
			else
			{
				NGUITools.SetActive(m_Items[i].gameObject,false);
			}
		}
		// Repositions after toggling rows so hidden ones leave no gaps, then resets the drag
		// panel's scroll position.
		m_Grid.Reposition();
		m_DragPanel.ResetPosition();
	}
	void TopBtnDelegate(GameObject gObj)
	{
		GetRankData();
	}
	void MyRankDelegate(GameObject gObj)
	{
		int rankStart = PlayerInfomation.Instance.PVPRank-10;
		// Centres the window on the player's rank, clamped to start at 1. Rank 35 requests 25 to
		// 44, and rank 4 gives -6, clamped to 1 to 20.
		rankStart = rankStart < 1?1:rankStart;
		int rankEnd = rankStart + 19;
		m_MyRankBtn.isEnabled = false;
		m_TopBtn.isEnabled = true;
		m_ELeaderboardType.Set(1);
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestWorldBossLeaderboard(m_ELeaderboardType,m_BossInfo.dbID,rankStart,rankEnd));
		PanelManagerCtrl.ShowWait();
	}
	void BackDelegate(GameObject tObj)
	{
		IBackDelegate();
	}
	void IBackDelegate()
	{
		OnClose();
	}
	void OnClose()
	{
		PanelManagerCtrl.DestroyDialog(gameObject.name);
	}
	public void Set(SBossInfo Info )
	{
		m_BossInfo = Info;
	}
}
