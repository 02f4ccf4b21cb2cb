using UnityEngine;

/// <summary>
/// Shows active and leader skill text for a card. A null card gets "none" placeholders in both
/// labels. Otherwise the active skill is resolved through the card's upgraded skills, then through
/// the base skill ID, and finally falls back to plain "tNothing". The leader skill is looked up in
/// SkillData, and IsTeam chooses which localized format is used.
/// </summary>
public class CardSKillItem : MonoBehaviour
{
#region Inspector
	[SerializeField]
	private NGUILabel m_ActiverSkillLab; //主动技能说明
	[SerializeField]
	private NGUILabel m_LeaderSkilLab; 	//队长技能说明
#endregion

	private CardInfo m_CardInfo; 		//传入卡牌数据信息

#region unity methord
	void Start()
	{

	}
#endregion
	
#region interface
	public void Set(CardInfo pCardInfo,bool IsTeam)
	{
		m_CardInfo= pCardInfo;
		Init(IsTeam);
	}
#endregion
	
#region private methord
	private void Init(bool IsTeam)
	{
		if(m_CardInfo == null)
		{
			if(m_ActiverSkillLab != null)
			{
				m_ActiverSkillLab.text = string.Format(StringLoc.Loc("tActiverSkillNo"),StringLoc.Loc("tNothing"));
			}
			if(m_LeaderSkilLab != null)
			{
				m_LeaderSkilLab.text = string.Format(StringLoc.Loc("tCardLaderSkillNo"),StringLoc.Loc("tNothing"));
			}
			return;
		}
		SetActiverText();
		SetLeaderSkillText(IsTeam);
	}
	
	/// <summary>
	/// 设置主动技
	/// </summary>
	private void SetActiverText()
	{
		// Integer division drops the last two digits of the base skill ID, for example 120301 →
		// 1203. The result is the key into the card's own Skill dictionary, which holds the
		// current skill ID.
		int _spkillId = m_CardInfo.Data.Skill[0] / 100;

		if (m_CardInfo.Skill.ContainsKey(_spkillId)) 
		{
			int skillID = m_CardInfo.Skill[_spkillId].ID;
			// The upgraded ID is used only when SkillData has it; otherwise the code falls through
			// to the base ID.
			if (DataManager.Instance.SkillData.ContainsKey(skillID)) 
			{
				string NameStr = DataManager.Instance.SkillData[skillID].Name;
				int skillLvl = DataManager.Instance.SkillData[skillID].Level;
				string desStr = DataManager.Instance.SkillData[skillID].Des;
				if (m_ActiverSkillLab != null) 
				{
					// All three formats fill name {0}, level {1} and description {2}.
					m_ActiverSkillLab.text = string.Format(StringLoc.Loc( "tActiverSkill2"), NameStr, skillLvl, desStr );
				}
				return;
			}
		} 
		
		// 如果已升级的技能ID配表中没有,则读取技能id
		if (DataManager.Instance.SkillData.ContainsKey(m_CardInfo.Data.Skill[0])) 
		{
			int skillID = m_CardInfo.Data.Skill[0];
			string NameStr = DataManager.Instance.SkillData[skillID].Name;
			int skillLvl = DataManager.Instance.SkillData[skillID].Level;
			string desStr = DataManager.Instance.SkillData[skillID].Des;
			if (m_ActiverSkillLab != null) 
			{
				m_ActiverSkillLab.text = string.Format(StringLoc.Loc("tActiverSkill2"), NameStr, skillLvl, desStr);
			}
			return;
		}
		
		// 如果都没有,则显示无
		if (m_ActiverSkillLab != null) 
		{
			m_ActiverSkillLab.text = string.Format(StringLoc.Loc("tNothing"));
		}

	}

	private void SetLeaderSkillText(bool IsTeam)
	{
		// Logs the leader skill ID on every call.
		LogManager.Log_Debug("LeaderSkill ID:"+m_CardInfo.Data.LeaderSkill);
		if (DataManager.Instance.SkillData.ContainsKey(m_CardInfo.Data.LeaderSkill))
		{
			string leaderSkillNameStr = DataManager.Instance.SkillData[m_CardInfo.Data.LeaderSkill].Name;
			string desStr = DataManager.Instance.SkillData[m_CardInfo.Data.LeaderSkill].Des;
			int skillLvl = DataManager.Instance.SkillData[m_CardInfo.Data.LeaderSkill].Level;
			if (m_LeaderSkilLab != null) 
			{
				// The team view uses "tCardLaderSkill3" and other views use "tCardLaderSkill2",
				// both with the same arguments.
				if(IsTeam)
				{
					m_LeaderSkilLab.text = string.Format(StringLoc.Loc("tCardLaderSkill3"),leaderSkillNameStr,skillLvl,desStr);
				}
				else
				{
					m_LeaderSkilLab.text = string.Format(StringLoc.Loc("tCardLaderSkill2"),leaderSkillNameStr, skillLvl,desStr);
				}
			}
		} 
		else 
		{
			if(m_LeaderSkilLab != null)
			{
				// With no leader skill, the team view wraps "tNothing2" in the no-skill format,
				// and other views show "tNothing3" alone.
				if(IsTeam)
				{
					m_LeaderSkilLab.text = string.Format(StringLoc.Loc("tCardLaderSkillNo"),StringLoc.Loc("tNothing2"));
				}
				else
				{
					m_LeaderSkilLab.text = string.Format(StringLoc.Loc("tNothing3"));
				}
			}
		}
	}

#endregion
}
