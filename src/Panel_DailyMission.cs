/*
 * Daily mission dialog. Start registers the back key, the back button and the mission events, then
 * builds one row per mission in state 4 or 3 from the player's daily mission data, and hooks the
 * scroll bar. Mission updates and commits refresh the matching rows, then scroll the panel toward
 * the first row that was complete when built and still is. Each scroll change asks every row to
 * test its position against the reference transform and the up and down limits.
 */
using UnityEngine;
using System.Collections.Generic;


public class Panel_DailyMission : MonoBehaviour
{
    [SerializeField]
    private XUIButton m_BackBtn;
    [SerializeField]
    private GameObject m_Prefab;

    [SerializeField]
	private NGUIGrid m_Grid;

	[SerializeField]
	private NGUIPanel m_Panel;

	[SerializeField]
	private Transform m_TransPosition;

	[SerializeField]
	private float m_TranUpY;

	[SerializeField]
	private float m_TranDownY;

	[SerializeField]
	private NGUIScrollBar m_ScrollBar;

	/// <summary>
	/// Every built row, searched by mission id when updates arrive.
	/// </summary>
	private List<MissionItem> m_MissionItrm = new List<MissionItem>();
	/// <summary>
	/// Only rows built in state 4, in build order; SetPanelPosition uses an entry's index here to
	/// compute the scroll target.
	/// </summary>
	private List<MissionItem> m_MissionCompleteItem = new List<MissionItem>();

    void Start()
    {
        InputManager.Instance.Register(BackDelegate);

        MenuObject.Instance.onMissionUpdate += OnMissionUpdate;
        MenuObject.Instance.onCommitMission += OnCommitMission;
        MenuObject.Instance.onLevelUp += OnLevelUp;
        m_BackBtn.AddClickDelegate(BackDelegate);


		Init();

		m_ScrollBar.onChange += onChange;
    }

    void OnDestroy()
    {
        InputManager.Instance.UnRegister(BackDelegate);

		MenuObject.Instance.onMissionUpdate -= OnMissionUpdate;
		MenuObject.Instance.onCommitMission -= OnCommitMission;
		MenuObject.Instance.onLevelUp -= OnLevelUp;
    }

	void Init()
	{
		m_MissionItrm.Clear();

		int num = 0;

		Debug.LogError("PlayerInfomation.Instance.DailyMissionInfo:"+PlayerInfomation.Instance.DailyMissionInfo.Count);
		
		foreach (KeyValuePair<int, SDailyMissionTrackInfo> pair1 in PlayerInfomation.Instance.DailyMissionInfo)
		{
			SDailyMissionTrackInfo pSDailyMissionTrackInfo = pair1.Value;

			// State 4 rows are named by a running counter (0, 1, 2...) and state 3 rows by mission
			// id; missions in any other state get no row.
			if(pSDailyMissionTrackInfo.state == 4)
			{
				CreateMissionItem(pSDailyMissionTrackInfo, num);
				num++;
			}
			else if(pSDailyMissionTrackInfo.state == 3)
			{
				CreateMissionItem(pSDailyMissionTrackInfo, pSDailyMissionTrackInfo.missionId);
			}
		}

		SetPanelPosition();
	}

    void BackDelegate(GameObject tObj)
	{
        BackDelegate();
	}

    void BackDelegate()
    {
		PanelManagerCtrl.DestroyDialog("DayMission_Dlg");
		// After the dialog closes, the home panel refreshes its mission red dot.
		PanelManagerCtrl.GetPanelComponent<Panel_Home>("Home_Panel").MissionRedPotstate();
    }

	void CreateMissionItem(SDailyMissionTrackInfo tSDailyMissionTrackInfo, int name)
	{
		GameObject mItemPrefab = Instantiate(m_Prefab) as GameObject;
		mItemPrefab.transform.parent = m_Grid.transform;
		mItemPrefab.name = string.Format("{0}", name.ToString());
		mItemPrefab.transform.localPosition = new Vector3(0, 0, 0);
		mItemPrefab.transform.localScale = new Vector3(1, 1, 1);
		mItemPrefab.transform.localRotation = Quaternion.identity;
	
		MissionItem tMissionItem = mItemPrefab.GetComponent<MissionItem>();
		tMissionItem.Set(tSDailyMissionTrackInfo);

		m_MissionItrm.Add(tMissionItem);

		// Membership is fixed at creation; later state changes neither add nor remove rows from
		// this list.
		if(tSDailyMissionTrackInfo.state == 4)
		{
			m_MissionCompleteItem.Add(tMissionItem);
		}

		NGUIPanel tNGUIPanel = mItemPrefab.GetComponent<NGUIPanel>();	
		if(tNGUIPanel != null)
		{
			Destroy(tNGUIPanel);
		}
		
		m_Grid.Reposition();
	}

	void OnCommitMission(int MissionId)
	{
		for(int i = 0; i < m_MissionItrm.Count; i++)
		{
			if(m_MissionItrm[i].GetSDailyMissionTrackInfo().missionId == MissionId)
			{
				// On commit, rows take the player's stored record for the id rather than an event
				// payload.
				m_MissionItrm[i].Set(PlayerInfomation.Instance.DailyMissionInfo[MissionId]);
			}
		}

		SetPanelPosition();
	}
	
	void OnLevelUp()
	{
		//等级开放页面
		PanelManagerCtrl.ShowDialog("LevelUp_Dlg");
	}
	
	void OnMissionUpdate(SDailyMissionTrackInfo missionTrackInfo)
	{
		for(int i = 0; i < m_MissionItrm.Count; i++)
		{
			if(m_MissionItrm[i].GetSDailyMissionTrackInfo().missionId == missionTrackInfo.missionId)
			{
				m_MissionItrm[i].Set(missionTrackInfo);
			}
		}

		SetPanelPosition();
	}

	void SetPanelPosition()
	{
		for(int i = 0; i < m_MissionCompleteItem.Count; i++)
		{
			// The first listed row still in state 4 decides the scroll; if there is none, the
			// panel does not move.
			if(m_MissionCompleteItem[i].GetSDailyMissionTrackInfo().state == 4)
			{
				// i indexes the complete-row list, so with a cellHeight of 100 and i of 2 the
				// target y is 200 - 115.9015 = 84.0985; SpringPanel then eases the panel there at
				// strength 12.
				Vector3 tPosition = new Vector3(0, m_Grid.cellHeight * i - 115.9015f, 0);
				SpringPanel.Begin(m_Panel.gameObject, tPosition, 12f);
				break;
			}
		}
	}

	void onChange(NGUIScrollBar sb)
	{
		for(int i=0; i<m_MissionItrm.Count; i++)
		{
			// Runs on every scroll bar change, so the cost grows with the number of rows.
			m_MissionItrm[i].TestPosition(m_TransPosition, m_TranUpY, m_TranDownY);
		}
	}
}
