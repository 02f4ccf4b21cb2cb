/*
 * Fills one large map tile with its name, star progress, icon and lock state, and for event maps a
 * live countdown. Set stores the map ID and runs Init, which computes IsUnLock, so clicks rely on
 * Set having run. Star totals are summed over every LevelData entry that shares this BaseMapID,
 * and they are recomputed whenever MenuObject raises onUpdateMapStar. Clicking an unlocked tile
 * stores the ID in TempData and loads the level scene. Clicking a locked tile shows a popup whose
 * text is chosen by the level's Opentype.
 */
using UnityEngine;
using System.Collections.Generic;

///////////////////////////////////////////////////
//------展示所有大区块和区块信息---------------
///////////////////////////////////////////////////
public class PveBigArea : MonoBehaviour
{
	[SerializeField]
	private NGUILabel 			m_PveMapName;
	
	[SerializeField]
	private NGUILabel 			m_StartNumber;
	
    [SerializeField]
    private NGUITexture         m_MapIcon;
	
    [SerializeField]
	private GameObject			m_Obj1;
    [SerializeField]
    private GameObject          m_Obj2;
	
	[SerializeField]
	private GameObject			m_EventObj;
	[SerializeField]
	private NGUILabel 			m_EventText;
		
	/// <summary>
	/// Overwritten by Set; Init and every click handler read it.
	/// </summary>
	public int 					m_BaseMapID;
	
	
	private bool		IsUnLock;
	private bool 		m_IsEventMap;
	
	/// <summary>
	/// Stars obtainable per level, used to build the maximum shown after the slash.
	/// </summary>
	private int 		m_BaseStart = 3;
	
	void Start () 
	{
		MenuObject.Instance.onUpdateMapStar += onUpdateMapStar;
	}
	
	void OnDestroy()
	{
		MenuObject.Instance.onUpdateMapStar -= onUpdateMapStar;
	}
	
	void Update () 
	{
		// Only event maps refresh their countdown text, and they do it every frame.
		if (m_IsEventMap)
		{
			InitTime();
		}
	}
	
	private void Init()
	{
		if (m_EventObj != null)
		{
			NGUITools.SetActive(m_EventObj, false);			
		}
		
		m_PveMapName.text = string.Empty;
		
        if (DataManager.Instance.LevelData.ContainsKey(m_BaseMapID))
        {
            m_PveMapName.text = DataManager.Instance.LevelData[m_BaseMapID].Name;        
        }

		InitShow();
		onUpdateMapStar();
        LoadMapIcon();
	}
	
	private void onUpdateMapStar()
	{
		// For example, 5 levels in this area with 7 stars earned gives 7/15, with the earned part
		// coloured by NGUI markup.
		m_StartNumber.text = string.Format("[00ff00]{0}[-]/{1}", CalculateStart(), CalculateLevel() * m_BaseStart);
	}
	
	private void InitShow()
	{
		// For event maps this result is replaced: they count as unlocked only while openMapIDs
		// holds their ID.
		IsUnLock = PlayerInfoDataTool.IsUnlockMap(m_BaseMapID);
		m_IsEventMap = false;
		
		if (PlayerInfoDataTool.IsEventMap(m_BaseMapID))
		{
			m_IsEventMap = true;
			
			if (PlayerInfomation.Instance.openMapIDs.ContainsKey(m_BaseMapID))
			{
				IsUnLock = true;
			}
			else
			{
				IsUnLock = false;
			}
			
			InitEventInfo();
		}
		
		// Exactly one of the two objects is active, m_Obj1 when unlocked and m_Obj2 when locked.
		if (IsUnLock)
		{
			NGUITools.SetActive(m_Obj1, true);	
			NGUITools.SetActive(m_Obj2, false);
		}
		else
		{
			NGUITools.SetActive(m_Obj1, false);
			NGUITools.SetActive(m_Obj2, true);
		}
	}
	
	private void InitEventInfo()
	{		
		if (m_EventObj != null)
		{
			NGUITools.SetActive(m_EventObj, true);
		}
		
        InitTime();
	}
     
    private void LoadMapIcon()
    {
        // Map 12, for example, loads the texture named BigMap12.
        string strName = string.Format("BigMap{0}", m_BaseMapID);
        ResourceManager.LoadTexture(m_MapIcon, strName);
    }
	
	public void MakeDesaturate()
	{
	}
	
	public void OnClick()
	{
		if (IsUnLock)
		{
			TempData.GlobalDatas.AddData("PveBigArena", m_BaseMapID);
			
            Panel_PveLevel.FastIntoMap = true;
            
			UIManager.LoadScene("Menu_PveLevel");

			// MapTypeSub values 1, 2 and 3 map to DefaultMapType 0, 1 and 2; any other value gives
			// 0.
			if (DataManager.Instance.LevelData[m_BaseMapID].MapTypeSub == 1)
			{
				Panel_HomePve.DefaultMapType = 0;
			}
			else if (DataManager.Instance.LevelData[m_BaseMapID].MapTypeSub == 2)
			{
				Panel_HomePve.DefaultMapType = 1;
			}
			else if (DataManager.Instance.LevelData[m_BaseMapID].MapTypeSub == 3)
			{
				Panel_HomePve.DefaultMapType = 2;
			}
			else
			{
				Panel_HomePve.DefaultMapType = 0;
			}
		}
		else
		{
			// Opentype 0 scans every level for one whose NextMapId exists and belongs to this
			// area, and the last match in enumeration order wins. If nothing matches, itemId stays
			// 0 and that key is used for the name.
			if(DataManager.Instance.LevelData[m_BaseMapID].Opentype == 0)
			{
                int BaseId = m_BaseMapID;
                int itemId = 0;
				foreach (KeyValuePair<int,LevelData> item in DataManager.Instance.LevelData)
				{
					int key = item.Key;
					LevelData LevelInfo = item.Value;

					if (DataManager.Instance.LevelData.ContainsKey(LevelInfo.NextMapId))
					{
						if(DataManager.Instance.LevelData[LevelInfo.NextMapId].BaseMapID == m_BaseMapID)
						{
							itemId = LevelInfo.NextMapId;
						}
					}
				}

				PanelManagerCtrl.ShowPopup(string.Format(StringLoc.Loc("tTip_LockNormalMap"), DataManager.Instance.LevelData[itemId].Name));	
			}
			else if(DataManager.Instance.LevelData[m_BaseMapID].Opentype == 1)
			{
				// Opentype 1 formats Openparamete itself into the level-requirement tip.
				PanelManagerCtrl.ShowPopup(string.Format(StringLoc.Loc("tTip_LockNormalForLevel"), DataManager.Instance.LevelData[m_BaseMapID].Openparamete));		
			}
			else if(DataManager.Instance.LevelData[m_BaseMapID].Opentype == 2)
			{
                // Opentype 2 treats Openparamete as a level ID and shows that level's name. For
                // any Opentype other than 0 to 3, no popup appears.
                string mapname = DataManager.Instance.LevelData[DataManager.Instance.LevelData[m_BaseMapID].Openparamete].Name;
				PanelManagerCtrl.ShowPopup(string.Format(StringLoc.Loc("tTip_LockNormalMap"), mapname));		
			}
			else if(DataManager.Instance.LevelData[m_BaseMapID].Opentype == 3)
			{
				PanelManagerCtrl.ShowPopup(string.Format(StringLoc.Loc("tTip_LockEventForLevel")));	
			}
		}
	}
	
	private int CalculateLevel()
	{
		// Despite its name, this is a counter of the levels in this area.
		int minVal = 0;
		
		foreach (KeyValuePair<int,LevelData> item in DataManager.Instance.LevelData)
		{
			LevelData data = item.Value;
			
			if (data.BaseMapID == m_BaseMapID)
			{
				minVal++;
			}		
		}	

		return minVal;
	}
	
	private int CalculateStart()
	{
		int minVal = 0;
		
		foreach (KeyValuePair<int,LevelData> item in DataManager.Instance.LevelData)
		{
			LevelData data = item.Value;
			
			// Levels with no MapStarInfo entry add nothing to the sum.
			if (data.BaseMapID == m_BaseMapID && PlayerInfomation.Instance.MapStarInfo.ContainsKey(data.Id))
			{
				int starNum = PlayerInfomation.Instance.MapStarInfo[data.Id];
				
				minVal += starNum;
			}
		}	

		return minVal;
	}

    /// <summary>
    /// Set the specified sMap.
    /// </summary>
    /// <param name='sMap'>
    /// Map ID.
    /// </param>
    public void Set(int sMap)
    {
        // Init reads m_BaseMapID throughout, so the ID must be assigned first.
        m_BaseMapID = sMap;
		
        Init();

    }
	
	
	private void InitTime()
	{
		if(m_EventText == null)
		{
			return;
		}
		
		
		// An open event counts down to its end, while one listed in nextOpenMap counts down to its
		// start. If the ID is in neither, the text is left unchanged.
		if(PlayerInfomation.Instance.openMapIDs.ContainsKey(m_BaseMapID))
		{
			System.TimeSpan tmpTs = SyncTime.GetLeftTime(PlayerInfomation.Instance.openMapIDs[m_BaseMapID]);
			UpdateTime(tmpTs,false);	
		}
		else if(PlayerInfomation.Instance.nextOpenMap.ContainsKey(m_BaseMapID))
		{
			System.TimeSpan tmpTs = SyncTime.GetLeftTime(PlayerInfomation.Instance.nextOpenMap[m_BaseMapID]);
			UpdateTime(tmpTs,true);	
		}
	}
	
	private void UpdateTime(System.TimeSpan tmpTs,bool flag)
	{
		if(m_EventText == null)
		{
			return;
		}

		// When no time is left, the flag chooses the text: true shows the start text and false
		// shows the end text.
		if(tmpTs.TotalMilliseconds<=0)
		{
			if(flag)
			{
				m_EventText.text = StringLoc.Loc("tTimeStart");
			}
			else
			{
				m_EventText.text = StringLoc.Loc("tTimeEnd");
			}

		}
		else
		{
			if (flag)
			{
				// Above one day it shows whole days and the hours part, above one hour whole hours
				// and minutes, otherwise minutes and seconds. For example, 1 day 3 hours gives
				// TotalDays 1.125, shown as 1 and 3. Exactly 24 hours is not over one day, so it
				// falls through and shows 24 and 0.
				if(tmpTs.TotalDays>1)
				{
					m_EventText.text = string.Format (StringLoc.Loc("tStartDayLeftTime"), (int)tmpTs.TotalDays ,tmpTs.Hours);
				}
				else if(tmpTs.TotalHours>1)
				{		
					m_EventText.text = string.Format (StringLoc.Loc("tStartHourLeftTime"), (int)tmpTs.TotalHours ,tmpTs.Minutes);
				}
				else
				{
					m_EventText.text = string.Format (StringLoc.Loc("tStartMinutesLeftTime"), tmpTs.Minutes ,tmpTs.Seconds);
				}
			}
			else
			{
				if(tmpTs.TotalDays>1)
				{
					m_EventText.text = string.Format (StringLoc.Loc("tEndDayLeftTime"), (int)tmpTs.TotalDays ,tmpTs.Hours);
				}
				else if(tmpTs.TotalHours>1)
				{		
					m_EventText.text = string.Format (StringLoc.Loc("tEndHourLeftTime"), (int)tmpTs.TotalHours ,tmpTs.Minutes);
				}
				else
				{
					m_EventText.text = string.Format (StringLoc.Loc("tEndMinutesLeftTime"), tmpTs.Minutes ,tmpTs.Seconds);
				}
			}
		}
	}
}
