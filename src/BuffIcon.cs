/*
 * Shows an agent's active buffs as a row of sprite slots and opens the agent info dialog when
 * clicked. Set stores the agent and fills the slots at once, and UpdateInfo can be called again
 * later to refresh them.
 */
using UnityEngine;
using System.Collections.Generic;
using LogicModule;

public class BuffIcon : MonoBehaviour {
	[SerializeField]
	private List<NGUISprite> m_Icons;

	// Use this for initialization
	void Start () {
	
	}
	
	public void Set(Agent ag)
	{
		m_Agent = ag;
		UpdateInfo();
	}
	
	/// <summary>
	/// Buffs with no BuffData entry or no icon name take no slot. Once every slot is used the
	/// remaining buffs are dropped, and any slots left over are hidden.
	/// </summary>
	public void UpdateInfo()
	{
		int index = 0;

		foreach( KeyValuePair<GameBuff.BF_TYPE, GameBuff> item in m_Agent.buff)
		{
			string iconName = string.Empty;

			if(DataManager.Instance.BuffData.ContainsKey((int)item.Key))
			{
				iconName = DataManager.Instance.BuffData[(int)item.Key].IconName;
			}
			if(iconName != string.Empty)
			{
				if(index >= m_Icons.Count)
				{
					break;
				}

				m_Icons[index].enabled = true;
				m_Icons[index].spriteName = iconName;
				m_Icons[index].MakePixelPerfect();
				index++;
			}
		}
		
		for(; index < m_Icons.Count; index++)
		{
			m_Icons[index].enabled = false;
		}
	}
	
	private Agent m_Agent;
	
	void OnClick()
	{
		PanelManagerCtrl.ShowDialog("AgentInfo_Dlg");
		PanelManagerCtrl.GetDialogComponent<Panel_AgentInfo>("AgentInfo_Dlg").Set(m_Agent);
	}
}
