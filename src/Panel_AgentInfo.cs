/*
 * Shows a read-only profile of one Agent in a dialog while gameplay is paused. Start pauses
 * MainGameUnity, and OnDestroy resumes it, so the pause lasts as long as this object exists. Set
 * fills the name, level, element sprite, health and AP, adds one BuffDescItem row per known buff,
 * and fills skill text when the agent has a skill. The close button destroys the AgentInfo_Dlg
 * dialog.
 */
using LogicModule;

public class Panel_AgentInfo : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private NGUILabel m_NameText;

    [UnityEngine.SerializeField]
    private NGUILabel m_LevelText;

    [UnityEngine.SerializeField]
    private NGUISprite m_ElementSprite;

    [UnityEngine.SerializeField]
    private NGUILabel m_HpText;

    [UnityEngine.SerializeField]
    private NGUILabel m_ApText;

    [UnityEngine.SerializeField]
    private NGUILabel m_SkillText;

    [UnityEngine.SerializeField]
    private NGUILabel m_SkillDescText;

    [UnityEngine.SerializeField]
    private NGUITable m_BuffTable;

    [UnityEngine.SerializeField]
    private UnityEngine.Transform m_ItemPrefab;

    [UnityEngine.SerializeField]
    private XUIButton m_CloseBtn;

    // Use this for initialization
    void Start()
    {
        // Pause is paired with Resume in OnDestroy.
        MainGameUnity.instance.Pause();

        m_CloseBtn.AddClickDelegate(closeDelegate);
    }

    void OnDestroy()
    {
        MainGameUnity.instance.Resume();
    }

    public void Set(Agent ag)
    {
        // Profile
        m_NameText.text = DataManager.Instance.CardData[ag.cardId].Name;
        m_LevelText.text = string.Format(StringLoc.Loc("UI_CardItem_Level"), ag.level);
        // The sprite name is built from the element's integer value.
        m_ElementSprite.spriteName = string.Format("E{0}b", (int)ag.element);
        // Shown as current over maximum, for example 30/50.
        m_HpText.text = string.Format("{0}/{1}", ag.health, ag.maxHealth);
        m_ApText.text = string.Format("{0}/{1}", ag.ap, ag.maxAP);

        // Buff
        foreach (System.Collections.Generic.KeyValuePair<GameBuff.BF_TYPE, GameBuff> pair in ag.buff)
        {
            // Buff types with no BuffData entry get no row.
            if (DataManager.Instance.BuffData.ContainsKey((int)pair.Key))
            {
                // The prefab is instantiated as a Transform and parented under the table at zero
                // position and unit scale, so the table can lay it out.
                UnityEngine.Transform item = (UnityEngine.Transform)UnityEngine.GameObject.Instantiate(m_ItemPrefab);
                item.parent = m_BuffTable.transform;
                item.localPosition = UnityEngine.Vector3.zero;
                item.localScale = UnityEngine.Vector3.one;

                item.GetComponent<BuffDescItem>().Set(pair.Value);
            }
        }

        // Skill
        if (ag.skill != null)
        {
            SkillData skillData = DataManager.Instance.SkillData[ag.skill.skillId];
            m_SkillText.text = skillData.Name;
            m_SkillDescText.text = skillData.Des;
        }

        // Runs after all buff rows are added, so the table positions every row.
        m_BuffTable.Reposition();
    }

    private void closeDelegate(UnityEngine.GameObject obj)
    {
        // Closing goes through PanelManagerCtrl by dialog name.
        PanelManagerCtrl.DestroyDialog("AgentInfo_Dlg");
    }
}
