/*
 * Shows the outcome of a card evolution. Set receives the evolved and previous card and fills the
 * property comparison, the coloured name and the card holder, then lists every skill whose ID
 * changed.
 */
using UnityEngine;

// 进阶 返回信息

public class Panel_CardAdvancedResult : MonoBehaviour
{

    #region UI

    [SerializeField]
    private XUIButton m_CloseBtn;
	
	[SerializeField] CardLevelUpPropertiesItem m_CardLevelUpPropertiesItem;
	
	[SerializeField] NGUILabel m_CardName;

    [SerializeField]
    private Cardholder m_SelectHolder;

    [SerializeField]
    private NGUILabel m_NewSkill;

    #endregion

    #region Data

    private CardInfo m_CardInfo;

    private CardInfo m_OldCardInfo;

    #endregion

    private void Start()
    {
        m_CloseBtn.AddClickDelegate(CloseDelegate);
    }

    void Init()
    {
		// The colour value is a format string whose {0} takes the card name.
		string CardColor = PlayerInfoDataTool.GetCardNameColor(m_CardInfo);
		m_CardName.text = string.Format(CardColor,m_CardInfo.CardName);
        m_SelectHolder.Set(m_CardInfo);
        GetNewSkill();
    }

    string LeaderSkill = string.Empty;

    private string NewSkillText = string.Empty;

    // 获取新增的技能
    void GetNewSkill()
    {
        // Compares the leader skill and skill entries 1 to 6 of the new and old data, appending
        // one formatted line per changed ID. Both Skill arrays therefore need at least seven
        // entries.
        if (m_CardInfo.Data.LeaderSkill != m_OldCardInfo.Data.LeaderSkill)
        {
            LeaderSkill = GetNameString(m_CardInfo.Data.LeaderSkill);
            NewSkillText += LeaderSkill;
        }
        // Entry 0 is not compared in this loop.
        for (int i = 1; i < 7; i++)
        {
            if (m_CardInfo.Data.Skill[i] != m_OldCardInfo.Data.Skill[i])
            {
                string tSkillName = GetNameString(m_CardInfo.Data.Skill[i]);
                NewSkillText += tSkillName;
            }
        }
        // With no changed skills, the label shows the localized "nothing" text.
        if (NewSkillText != string.Empty)
        {
            m_NewSkill.text = string.Format("{0}", NewSkillText);
        }
        else
        {
            if (m_NewSkill != null)
            {
                m_NewSkill.text = string.Format(StringLoc.Loc("tNothing"));
            }
        }
    }

    string GetNameString(int Id)
    {
        string tSkillName = DataManager.Instance.SkillData[Id].Name;
        int tLevel = DataManager.Instance.SkillData[Id].Level;
        string tInfo = DataManager.Instance.SkillData[Id].Des;
        // The localized template receives name, level and description as {0}, {1} and {2}. A
        // trailing newline is added so appended entries stack one per line.
        string tNameInfo = string.Format(StringLoc.Loc("tPassiveSkill2") + "\n", tSkillName, tLevel, tInfo);
        return tNameInfo;
    }

    public void Set(CardInfo pCardInfo, CardInfo oldCardInfo)
    {
        m_CardInfo = pCardInfo;
        m_OldCardInfo = oldCardInfo;
		m_CardLevelUpPropertiesItem.Set(pCardInfo,oldCardInfo);
        Init();
    }

    void CloseDelegate(GameObject gObj)
    {
        PanelManagerCtrl.DestroyDialog(gameObject.name);
    }
}
