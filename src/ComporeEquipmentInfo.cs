/*
 * Shows an equipment item's bonus percentages before and after either a level-up or an evolution,
 * chosen by IsLevel. Set stores the item and runs InitInfo, then Show; InitInfo branches to the
 * level or evolve variant. Show hides the comparison when the item is at max level or max
 * evolution. Each stat is a per-level rate multiplied by the level and shown as a percentage with
 * two decimals.
 */
using UnityEngine;

public class ComporeEquipmentInfo : MonoBehaviour
{
    //当前等级
    [SerializeField]
    private NGUILabel m_OldLevel;
    [SerializeField]
    private NGUILabel m_NewLevel;

    //攻击力
    [SerializeField]
    private NGUILabel m_OldAtk;
    [SerializeField]
    private NGUILabel m_NewAtk;

    //防御
    [SerializeField]
    private NGUILabel m_OldDef;
    [SerializeField]
    private NGUILabel m_NewDef;

    //暴击率
    [SerializeField]
    private NGUILabel m_OldCri;
    [SerializeField]
    private NGUILabel m_NewCri;

    //体力
    [SerializeField]
    private NGUILabel m_OldHp;
    [SerializeField]
    private NGUILabel m_NewHp;


    //已满级
    [SerializeField]
    private GameObject m_MaxLevelTipObj;

    [SerializeField]
    private GameObject m_EquipmentInfoObj;

    private EquipmentInfo m_EquipmentInfo;

    /// <summary>
    /// Read during Set, so it must be assigned before Set to select the evolve comparison.
    /// </summary>
    public bool IsLevel = true;

    public void Set(EquipmentInfo eOldEquipment)
    {
        m_EquipmentInfo = eOldEquipment;
        Init(eOldEquipment);

    }

    private void Init(EquipmentInfo eOldEquipment)
    {
        InitInfo();
        Show();
    }

    private void InitInfo()
    {
        if (IsLevel)
        {
            InitInfoLevel();
        }
        else
        {
            InitInfoEvolove();
        }
    }

    private void InitInfoLevel()
    {
        int nowLevel = m_EquipmentInfo.Level;
        // The next level comes from the item's NextLevel, and both columns use the same per-level
        // rates.
        int NextLevel = m_EquipmentInfo.NextLevel;

        //当前等级
        if (m_OldLevel != null)
        {
            m_OldLevel.text = string.Format(StringLoc.Loc("UI_Lv"), m_EquipmentInfo.Level);
        }

        //攻击力
        if (m_OldAtk != null)
        {
            // The rate times level is scaled by 10000, truncated to an integer, then divided by
            // 100, leaving two decimals. For example, Atk 0.0123 at level 5 gives 615, shown as
            // "6.15%".
            m_OldAtk.text = ((int)(m_EquipmentInfo.Atk * 10000 * nowLevel )) / 100f + "%";
        }

        //防御
        if (m_OldDef != null)
        {
            m_OldDef.text = ((int)(m_EquipmentInfo.Def * 10000 * nowLevel )) / 100f + "%";
        }

        //暴击
        if (m_OldCri != null)
        {
            m_OldCri.text = ((int)(m_EquipmentInfo.Crit * 10000 * nowLevel )) / 100f + "%";
        }

        //血
        if (m_OldHp != null)
        {
            m_OldHp.text = ((int)(m_EquipmentInfo.Hp * 10000 * nowLevel)) / 100f + "%";
        }

        //下一级
        if (m_NewLevel != null)
        {
            m_NewLevel.text = string.Format(StringLoc.Loc("UI_Lv"),NextLevel);
        }

        //攻击
        if (m_NewAtk != null)
        {
            m_NewAtk.text = ((int)(m_EquipmentInfo.Atk * 10000 * NextLevel )) / 100f + "%";
        }

        //防御
        if (m_NewDef != null)
        {
            m_NewDef.text = ((int)(m_EquipmentInfo.Def * 10000 * NextLevel)) / 100f + "%";
        }

        //暴击
        if (m_NewCri != null)
        {
            m_NewCri.text = ((int)(m_EquipmentInfo.Crit * 10000 * NextLevel)) / 100f + "%";
        }

        //血
        if (m_NewHp != null)
        {
            m_NewHp.text = ((int)(m_EquipmentInfo.Hp * 10000 * NextLevel)) / 100f + "%";
        }
    }

    /// <summary>
    /// Compares the current item with its evolved form at the same level, so only the rates differ
    /// between the two columns.
    /// </summary>
    private void InitInfoEvolove()
    {
        int nowLevel = m_EquipmentInfo.Level;
        int NextLevel = nowLevel;

        // If the evolve target is missing from EquipmentData, no label is written. Show still runs
        // afterwards and decides visibility from IsMaxEvolove.
        if (!DataManager.Instance.EquipmentData.ContainsKey(m_EquipmentInfo.Data.NextevolveID))
            return;

        EquipmentInfo newEq = new EquipmentInfo(m_EquipmentInfo.Data.NextevolveID);
        //当前等级
        if (m_OldLevel != null)
        {
            m_OldLevel.text = string.Format(StringLoc.Loc("UI_Lv"), m_EquipmentInfo.Level);
        }

        //攻击力
        if (m_OldAtk != null)
        {
            m_OldAtk.text = ((int)(m_EquipmentInfo.Atk * 10000 * nowLevel)) / 100f + "%";
        }

        //防御
        if (m_OldDef != null)
        {
            m_OldDef.text = ((int)(m_EquipmentInfo.Def * 10000 * nowLevel)) / 100f + "%";
        }

        //暴击
        if (m_OldCri != null)
        {
            m_OldCri.text = ((int)(m_EquipmentInfo.Crit * 10000 * nowLevel)) / 100f + "%";
        }

        //血
        if (m_OldHp != null)
        {
            m_OldHp.text = ((int)(m_EquipmentInfo.Hp * 10000 * nowLevel)) / 100f + "%";
        }

        //下一级
        if (m_NewLevel != null)
        {
            m_NewLevel.text = string.Format(StringLoc.Loc("UI_Lv"), NextLevel);
        }

        //攻击
        if (m_NewAtk != null)
        {
            // The new column uses the evolved item's rates but the current level.
            m_NewAtk.text = ((int)(newEq.Atk * 10000 * NextLevel)) / 100f + "%";
        }

        //防御
        if (m_NewDef != null)
        {
            m_NewDef.text = ((int)(newEq.Def * 10000 * NextLevel)) / 100f + "%";
        }

        //暴击
        if (m_NewCri != null)
        {
            m_NewCri.text = ((int)(newEq.Crit * 10000 * NextLevel)) / 100f + "%";
        }

        //血
        if (m_NewHp != null)
        {
            m_NewHp.text = ((int)(newEq.Hp * 10000 * NextLevel)) / 100f + "%";
        }
    }

    /// <summary>
    /// In level mode, visibility follows IsMaxLevel; in evolve mode it follows IsMaxEvolove. In
    /// both modes the max tip and the comparison are never shown together.
    /// </summary>
    private void Show()
    {
        //升级
        if (IsLevel)
        {
            //满级
            if (m_EquipmentInfo.IsMaxLevel)
            {
                PlayerInfoDataTool.SetActive(m_EquipmentInfoObj, false);
                PlayerInfoDataTool.SetActive(m_MaxLevelTipObj, true);
            }
            else
            {
                PlayerInfoDataTool.SetActive(m_EquipmentInfoObj, true);
                PlayerInfoDataTool.SetActive(m_MaxLevelTipObj, false);
            }
        }
        //进阶
        else
        {
            if (m_EquipmentInfo.IsMaxEvolove)
            {
                PlayerInfoDataTool.SetActive(m_EquipmentInfoObj, false);
                PlayerInfoDataTool.SetActive(m_MaxLevelTipObj, true);
            }
            else
            {
                PlayerInfoDataTool.SetActive(m_EquipmentInfoObj, true);
                PlayerInfoDataTool.SetActive(m_MaxLevelTipObj, false);
            }
        }
    }
}
