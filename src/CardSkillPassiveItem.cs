/*
 * Fills a fixed set of labels with a card's passive skills and hides the rest. Set scans skill
 * slots 1 to 6 of the card's data. For each non-zero entry it prefers the player's own skill for
 * that group and falls back to the table entry; the text comes from DataManager skill data.
 */
using UnityEngine;
using System.Collections.Generic;
public class CardSkillPassiveItem : MonoBehaviour
{  
    private CardInfo m_CardInfo;
    [SerializeField]
    private List<NGUILabel> m_PassiveSkill = new List<NGUILabel>();

	// Use this for initialization
	void Start () {
	
	}

    public void Set(CardInfo tCardInfo)
    {
        m_CardInfo = tCardInfo;

        int aaa = 0;
        // Slot 0 is skipped, so only entries 1 through 6 are read. m_PassiveSkill must hold at
        // least as many labels as skills that end up shown.
        for (int i = 1; i < 7;++i)
        {
            //该卡牌有此被动技能
            if (m_CardInfo.Data.Skill[i] != 0)
            {
                int tPicId = m_CardInfo.Data.Skill[i];
                // The group key is the table skill ID divided by 100 with integer division, so IDs
                // 12001 and 12099 both map to group 120.
                int tPDId = m_CardInfo.Data.Skill[i] / 100;
                //然后判断玩家是否有该技能 如果没有直接读表  如果有读玩家的数据
                bool tIsPlayer = m_CardInfo.Skill.ContainsKey(tPDId);

                // When the player has no skill in this group, the raw table ID is looked up.
                // Otherwise the player's own skill ID for the group is used, which can carry a
                // different level.
                if (!tIsPlayer)
                {
                    int tSkillId = tPicId;

                    // A skill missing from SkillData is skipped without using a label, so aaa
                    // counts only labels actually filled.
                    if (DataManager.Instance.SkillData.ContainsKey(tSkillId))
                    {
                        NGUITools.SetActive(m_PassiveSkill[aaa].gameObject, true);
                        string tSkillName = DataManager.Instance.SkillData[tSkillId].Name;
                        int tSkillLevel = DataManager.Instance.SkillData[tSkillId].Level;
                        string tSkillDetails = DataManager.Instance.SkillData[tSkillId].Des;
                        if (m_PassiveSkill[aaa] != null)
                        {
                            m_PassiveSkill[aaa].text = string.Format(StringLoc.Loc("tPassiveSkill2"), tSkillName, tSkillLevel, tSkillDetails);
                            aaa++;
                        }
                    }
                }
                else
                {
                    
                    int tSkillID = m_CardInfo.Skill[tPDId].ID;

                    if (DataManager.Instance.SkillData.ContainsKey(tSkillID))
                    {
                        NGUITools.SetActive(m_PassiveSkill[aaa].gameObject, true);
                        string tSkillName = DataManager.Instance.SkillData[tSkillID].Name;
                        int tSkillLevel = DataManager.Instance.SkillData[tSkillID].Level;
                        string tSkillDetails = DataManager.Instance.SkillData[tSkillID].Des;
                        if (m_PassiveSkill[aaa] != null)
                        {
                            m_PassiveSkill[aaa].text = string.Format(StringLoc.Loc("tPassiveSkill2"), tSkillName, tSkillLevel, tSkillDetails);
                            aaa++;
                        }
                    }
                }             
            }
        }
        // With no skill shown, labels 1 onward are hidden and label 0 shows the localized
        // "nothing" text; label 0's active state is not changed here.
        if (aaa == 0)
        {
            for (int i = 1; i < m_PassiveSkill.Count; ++i)
            {
                NGUITools.SetActive(m_PassiveSkill[i].gameObject, false);
            }
            if (m_PassiveSkill[0] != null)
            {
                m_PassiveSkill[0].text = string.Format(StringLoc.Loc("tPassiveSkillNo"), StringLoc.Loc("tNothing"));
            }
        }
        //隐藏多余部分
        else
        {
            // Hides every label past the last one filled.
            for (int i = aaa; i < m_PassiveSkill.Count; ++i)
            {
                NGUITools.SetActive(m_PassiveSkill[i].gameObject, false);
            }
        }
    }
}
