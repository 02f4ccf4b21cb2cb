using UnityEngine;
using System.Collections.Generic;
using LogicModule;

/// <summary>
/// SkillControl_Dlg: opened when a skill has more candidate targets than its maxCount. The player
/// picks up to maxCount of them (one button and name label per candidate; a second click drops a
/// pick; picked names turn yellow). OK records the move for the replay and makes it, as the direct
/// path of IngameCardItem does.
/// </summary>
public class SkillControl : MonoBehaviour
{
    [SerializeField]
    private List<XUIButton> m_TargetBtns = new List<XUIButton>();
    [SerializeField]
    private List<NGUILabel> m_TargetNames = new List<NGUILabel>();
    [SerializeField]
    private XUIButton m_OkBtn;
    [SerializeField]
    private XUIButton m_CancelBtn;

    private Agent m_Agent;
    private int m_SkillId;
    private List<Agent> m_Targets = new List<Agent>();
    private List<Agent> m_Selected = new List<Agent>();

    void Start()
    {
        m_OkBtn.AddClickDelegate(OkDelegate);
        m_CancelBtn.AddClickDelegate(CancelDelegate);
        foreach (XUIButton btn in m_TargetBtns)
        {
            btn.AddClickDelegate(TargetDelegate);
        }
    }

    /// <summary>
    /// Candidates by useType as in IngameCardItem: 2 living enemies, 4 living allies but the caster,
    /// 8 the caster.
    /// </summary>
    public void SetSkill(Agent agent, int skillId)
    {
        m_Agent = agent;
        m_SkillId = skillId;
        m_Targets.Clear();
        m_Selected.Clear();
        MainGame game = MainGame.instance;
        if ((agent.skill.useType & 2) > 0)
        {
            foreach (KeyValuePair<int, Agent> enemy in game.teams[1].agents)
            {
                if (enemy.Value.IsAlive)
                {
                    m_Targets.Add(enemy.Value);
                }
            }
        }
        if ((agent.skill.useType & 4) > 0)
        {
            foreach (KeyValuePair<int, Agent> ally in game.teams[0].agents)
            {
                if (ally.Value.IsAlive && ally.Value != agent)
                {
                    m_Targets.Add(ally.Value);
                }
            }
        }
        if ((agent.skill.useType & 8) > 0)
        {
            m_Targets.Add(agent);
        }
        for (int i = 0; i < m_TargetBtns.Count; i++)
        {
            NGUITools.SetActive(m_TargetBtns[i].gameObject, i < m_Targets.Count);
            NGUITools.SetActive(m_TargetNames[i].gameObject, i < m_Targets.Count);
            if (i < m_Targets.Count)
            {
                ShowTarget(i);
            }
        }
    }

    /// <summary>
    /// Toggles a candidate. Returns whether it is picked now; a pick beyond maxCount is refused.
    /// </summary>
    public bool Select(Agent target)
    {
        if (m_Selected.Remove(target))
        {
            return false;
        }
        if (!m_Targets.Contains(target) || m_Selected.Count >= m_Agent.skill.maxCount)
        {
            return false;
        }
        m_Selected.Add(target);
        return true;
    }

    private void ShowTarget(int index)
    {
        Agent target = m_Targets[index];
        NGUILabel label = m_TargetNames[index];
        label.text = DataManager.Instance.CardData.ContainsKey(target.cardId) ? DataManager.Instance.CardData[target.cardId].Name : target.id.ToString();
        label.color = m_Selected.Contains(target) ? Color.yellow : Color.white;
    }

    private void TargetDelegate(GameObject gObj)
    {
        int index = m_TargetBtns.IndexOf(gObj.GetComponent<XUIButton>());
        if (index >= 0 && index < m_Targets.Count)
        {
            Select(m_Targets[index]);
            ShowTarget(index);
        }
    }

    private void OkDelegate(GameObject gObj)
    {
        if (m_Selected.Count == 0)
        {
            return;
        }
        int[] ids = new int[m_Selected.Count];
        for (int i = 0; i < ids.Length; i++)
        {
            ids[i] = m_Selected[i].id;
        }
        MainGame.instance.replay.recordUseSkill(m_Agent.id, m_SkillId, ids);
        MainGame.instance.AgentMakeMove(m_Agent, m_Selected.ToArray(), m_SkillId, 0, 0);
        PanelManagerCtrl.DestroyDialog("SkillControl_Dlg");
    }

    private void CancelDelegate(GameObject gObj)
    {
        PanelManagerCtrl.DestroyDialog("SkillControl_Dlg");
    }
}
