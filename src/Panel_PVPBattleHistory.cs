/*
 * PvP battle history screen. On start it merges the attack and defence reports from
 * PlayerInfomation into one list and sorts it with ReportSort, newest fight first. It creates one
 * BattleInfoItem per report and then sends a read request for each report. Back returns to the PvP
 * home panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Panel_PVPBattleHistory : MonoBehaviour 
{
	[SerializeField]
	private XUIButton m_BackBtn;
	[SerializeField]
	private NGUIGrid m_Grid;
	[SerializeField]
	private int m_MaxNum;
	[SerializeField]
	private GameObject m_BattleInfoPrefab;

	void Start()
	{
		Init();
	}

	void OnDestroy()
	{

	}

	void Init()
	{
		m_BackBtn.AddClickDelegate(BackBtnDelegate);

		// The list is built before the read requests are sent, and both read the same two
		// dictionaries.
		InitList();

		SendReadBattleReport();
	}

	void BackBtnDelegate(GameObject tobj)
	{
		PanelManagerCtrl.BringIn("PVPHome_Panel", SwitchType.None);
	}

	void SendReadBattleReport()
	{
		// Sends one request per report, passing true for attack reports and false for defence
		// reports.
		Dictionary<long, SBattlefieldReport> attackReport = PlayerInfomation.Instance.AttackReport;
		Dictionary<long, SBattlefieldReport> defenceReport = PlayerInfomation.Instance.DefenceReport;
		
		foreach (KeyValuePair<long, SBattlefieldReport> report in attackReport)
		{
			int tFlag = report.Value.flag & 2;
			CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.ReadBattlefieldReport(report.Value.id, true));
		}
		
		foreach (KeyValuePair<long, SBattlefieldReport> report in defenceReport)
		{
			int tFlag = report.Value.flag & 2;
			CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.ReadBattlefieldReport(report.Value.id, false));
		}


	}
	
	void InitList()
	{
		List<SBattlefieldReport> tBattlefieldReportList = new List<SBattlefieldReport>();
		Dictionary<long, SBattlefieldReport> attackReport = PlayerInfomation.Instance.AttackReport;
		Dictionary<long, SBattlefieldReport> defenceReport = PlayerInfomation.Instance.DefenceReport;

		foreach (KeyValuePair<long, SBattlefieldReport> report in attackReport)
		{
			tBattlefieldReportList.Add(report.Value);
		}
		foreach (KeyValuePair<long, SBattlefieldReport> report in defenceReport)
		{
			tBattlefieldReportList.Add(report.Value);
		}

		ReportSort _sort = new ReportSort();
		tBattlefieldReportList.Sort(_sort);

		// Items are named by their index in sorted order: 0, 1, 2 and so on.
		for(int i = 0,imax = tBattlefieldReportList.Count; i < imax; i++)
		{
			GameObject tInfoItem = NGUITools.AddChild(m_Grid.gameObject, m_BattleInfoPrefab);
			tInfoItem.name = i + string.Empty;
			BattleInfoItem tBattle = tInfoItem.GetComponent<BattleInfoItem>();
			tBattle.Set(tBattlefieldReportList[i]);
		}
		
		m_Grid.Reposition();
	}
}

/// <summary>
/// Orders reports by fighttime descending; e.g. (300, 100) returns -1, which puts 300 first. Equal
/// times return 0, and List.Sort is unstable, so such reports may come in either order.
/// </summary>
public class ReportSort:IComparer<SBattlefieldReport>
{
	int IComparer<SBattlefieldReport>.Compare(SBattlefieldReport pre, SBattlefieldReport b)
	{
		if (pre.fighttime < b.fighttime)
		{
			return 1;
		}
		else if(pre.fighttime == b.fighttime)
		{
			return 0;
		}
		else if(pre.fighttime > b.fighttime)
		{
			return -1;
		}
		
		return 0;
	}
}
