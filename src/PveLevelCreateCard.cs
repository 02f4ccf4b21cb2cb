/*
 * Shows the monsters of one level as a paged carousel of 3D models, together with the card stats
 * of the monster on the current page. Set hides the arrows, copies the level's MonsterList into
 * tWave, destroys earlier models and starts a coroutine that builds one ModelUI per entry, boss
 * first. Pages change either when NGUICenterOnChild finishes centering after a drag or through the
 * arrow buttons, which clamp the index and spring the panel. m_InfoPageIndex, the CardPageInfo IDs
 * and positions in m_LevelMonsterModel all share one numbering, starting at 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PveLevelCreateCard : MonoBehaviour
{
	private int						m_MapID;
	
	//-----------------卡牌信息--------------
	[SerializeField]
	private NGUITable 				m_CardInfotable;
	[SerializeField]
	private CardBaseInfo 			m_CardBaseInfo;
	
	
	//-----------------模特UI展示--------------
	
	[SerializeField]
	private NGUIGrid 				m_Grid;		
	[SerializeField]
	private ModelUI 				m_PrefabModelUI;
	[SerializeField]
	private NGUIDraggablePanel 		m_Panel;

	[SerializeField]
	private NGUIPanel 				m_NPanel;	
	
    [SerializeField]
    private NGUILabel               m_EnemyAtk;

	[SerializeField]
	private NGUICenterOnChild 		m_CenterOnChild;
	
	//-----------------翻页按钮--------------
	[SerializeField]
	private XUIButton 			m_ArrowPrev;
	[SerializeField]
	private XUIButton 			m_ArrowNext;		
		
	
	private int 					m_InfoPageIndex;
	private bool 					m_IsMove;
	
	[SerializeField]
	private float 					strength = 13f;	
	
	private List<GameObject> 		m_LevelMonsterModel = new List<GameObject>();
	/// <summary>
	/// Maps each monster card ID to the second value passed to CardInfo. Its count sets the last
	/// page index.
	/// </summary>
	private Dictionary<int, int>    tWave = new Dictionary<int, int>();
	
    void Start()
    {
		m_CenterOnChild.onFinished += CenterOnChild;
		
		m_ArrowNext.AddClickDelegate(NextPageDelegate); 
		m_ArrowPrev.AddClickDelegate(PrePageDelegate); 	
    }
	
	void OnDestroy()
	{
		m_CenterOnChild.onFinished -= CenterOnChild;
	}
	
	public void Set(int iMapID)
	{
		InitModelDirection();
		
		m_MapID = iMapID;
        Init();
	}
	
    private void Init()
    {		
		tWave.Clear();
		
		// LevelData is indexed directly, so the map ID must exist.
		foreach(KeyValuePair<int, int> data in DataManager.Instance.LevelData[m_MapID].MonsterList)
		{
            tWave.Add(data.Key, data.Value);
		}
		
		m_Panel.ResetPosition();
		
		StopCoroutine("CreateModel");
		
		// No increment is needed, because RemoveAt shifts the list and index 0 is taken again
		// until the list is empty.
		for(int i = 0; i < m_LevelMonsterModel.Count; )
		{
			Destroy(m_LevelMonsterModel[i].gameObject);
			m_LevelMonsterModel.RemoveAt(i);
		}
		
		StartCoroutine(CreateModel(tWave));
    }	
	
	private IEnumerator CreateModel(Dictionary<int, int> tWave)
	{			
		yield return null;
		
		int tmpNum = 0;
		
		//处理boss的排序
		int tFirstID = -1;
		if (DataManager.Instance.LevelData.ContainsKey(m_MapID))
		{
			//首先把BossID找到显示在最前面
			int tBossID = DataManager.Instance.LevelData[m_MapID].BossID;
			if(tBossID != 0)
			{
				foreach(KeyValuePair<int, int> data in tWave)
				{
					int tCardID = data.Key;
					
					if(tCardID == DataManager.Instance.MonsterData[tBossID].CardID)
					{						
						ModelUI tModelUI = NGUITools.AddChild(m_Grid.gameObject, m_PrefabModelUI.gameObject).GetComponent<ModelUI>();					
						tModelUI.SetUIModel(tCardID);
												
						CardPageInfo tCardPageInfo = tModelUI.gameObject.AddComponent<CardPageInfo>();
						tCardPageInfo.m_CardPageID = tmpNum;
						
						m_LevelMonsterModel.Add(tModelUI.gameObject);
						
						// Only the model on page 0 fills the info panel during building.
						if(tmpNum == 0)
						{		
							UpdateModelInfo(tCardID);
						}
						
						tmpNum++;
						
						tFirstID = tCardID;
												
						break;
					}
				}
			}
        }
		
		foreach(KeyValuePair<int, int> data in tWave)
		{
			int tmpID = data.Key;
			
			if(tFirstID == tmpID)
			{
				continue;
			}
			
			ModelUI tModelUI = NGUITools.AddChild(m_Grid.gameObject, m_PrefabModelUI.gameObject).GetComponent<ModelUI>();					
			tModelUI.SetUIModel(tmpID);
			
			
			CardPageInfo tCardPageInfo = tModelUI.gameObject.AddComponent<CardPageInfo>();
			tCardPageInfo.m_CardPageID = tmpNum;
			
			m_LevelMonsterModel.Add(tModelUI.gameObject);
			
			if(tmpNum == 0)
			{		
				UpdateModelInfo(tmpID);
			}
			
			tmpNum++;
		}
		
		// After all children exist, the grid is laid out and the panel is kept in bounds. One
		// frame later CenterOnChild reads whichever child ended up centered.
		m_Grid.Reposition();	
		
		m_Panel.RestrictWithinBounds(true);
		
		yield return null;
		
		CenterOnChild();
    }
	
	private void CenterOnChild()
	{
		// Before any child is centered, only the arrows are refreshed from the current index.
		if (m_CenterOnChild.centeredObject == null)
		{
			UpdateModelDirection();
			return;
		}
		
		CardPageInfo tCardPageInfo = m_CenterOnChild.centeredObject.GetComponent<CardPageInfo>();
		m_InfoPageIndex = tCardPageInfo.GetPageID();
		UpdateModelDirection();
		
		ModelUI tModelUI = m_CenterOnChild.centeredObject.GetComponent<ModelUI>();
		UpdateModelInfo(tModelUI.GetModelID());
	}
	
	//--------展示卡牌模特相关详细数据---------
	private void InitModelDirection()
	{
		m_InfoPageIndex = 0;
		
		NGUITools.SetActive(m_ArrowPrev.gameObject, false);
		NGUITools.SetActive(m_ArrowNext.gameObject, false);
	}
	
	private void UpdateModelDirection()
	{
		if(m_InfoPageIndex == 0)
		{
			NGUITools.SetActive(m_ArrowPrev.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(m_ArrowPrev.gameObject, true);
		}
		
		// With a single monster, index 0 is also the last page, so both arrows stay hidden.
		if(m_InfoPageIndex == tWave.Count - 1)
		{
			NGUITools.SetActive(m_ArrowNext.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(m_ArrowNext.gameObject, true);
		}		
	}
	
	private void UpdateModelInfo(int tWaveID)
	{
        if (m_EnemyAtk != null)
        {
            m_EnemyAtk.text = string.Format(StringLoc.Loc("tEnemyAtk"), DataManager.Instance.CardData[tWaveID].ATK);
        }
		// The ID must be a key in both CardData and tWave.
		m_CardBaseInfo.Set(new CardInfo(tWaveID, tWave[tWaveID]));
		m_CardInfotable.Reposition();
	}
	
	private void ShowModelDelegate(GameObject gObj)
	{
		
	}
	
	public void DoDestroy()
	{
	}
	
	private void UpdateInfo(int page)
	{
		UpdateModelDirection();
		ModelUI tModelUI = m_LevelMonsterModel[page].GetComponent<ModelUI>();

		UpdateModelInfo(tModelUI.GetModelID());
	}
	
	//-------------翻页信息详细数据--------------
	
	private void PrePageDelegate(GameObject tObj)
	{
		// Move calls ShowDestroy in the same call, which clears m_IsMove and re-enables the
		// colliders. The guard therefore lasts only for the duration of this handler.
		if(m_IsMove)
		{
			return;
		}			
		
		m_IsMove = true; 
		ShowPageBtnBox(false);
		
		m_InfoPageIndex--;	
		
		//超出范围则停留在第一页
		m_InfoPageIndex = endIndex(m_InfoPageIndex, 0, tWave.Count - 1);
		
		Move(m_InfoPageIndex);
	
		UpdateInfo(m_InfoPageIndex);
	}	
	
	private void NextPageDelegate(GameObject tObj)
	{
		if(m_IsMove)
		{
			return;
		}			
		
		m_IsMove = true; 
		ShowPageBtnBox(false);
		
		m_InfoPageIndex++;	
		
		//超出范围则停留在最后一页
		m_InfoPageIndex = endIndex(m_InfoPageIndex, 0, tWave.Count - 1);
		
		Move(m_InfoPageIndex);
		
		UpdateInfo(m_InfoPageIndex);
	}
	
	private void Move(int page)
	{
		// The target x is -cellWidth times the page, so a cellWidth of 300 on page 2 gives -600. y
		// and z are fixed at -350 and 3600.
		Vector3 tempVector = new Vector3(-m_Grid.cellWidth * page, -350.0f, 3600.0f);
		
    	SpringPanel sp = SpringPanel.Begin(m_NPanel.gameObject, tempVector, strength);
		
		ShowDestroy();
	}
	
	private void ShowDestroy()
	{				
		m_IsMove = false; 
		
		ShowPageBtnBox(true);	
	}
	
	//判断索引的值是否在范围内
	private int endIndex(int page, int min, int max)
	{
		// Clamps page into the range min to max, testing the lower bound first.
		if(page < min)
		{
			page = min;
		}
		else if(page > max)
		{
			page = max;
		}
		return page;
	}
	
	//翻页后可供点击
	private void ShowPageBtnBox(bool tShow)
	{
		//翻页按钮可点击
		BoxCollider ArrowPrev = m_ArrowPrev.GetComponent<BoxCollider>();
		// Only the BoxColliders are toggled, so the arrows stay visible while they cannot be
		// clicked. Both arrows need a BoxCollider.
		ArrowPrev.enabled = tShow;
		
		BoxCollider ArrowNet = m_ArrowNext.GetComponent<BoxCollider>();
		ArrowNet.enabled = tShow;
	}			
}
