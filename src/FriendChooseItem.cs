/*
 * A friend row inside Panel_FriendChoose. Start finds the nearest parent panel, and the select
 * button passes this row's PlayerInfo to that panel's Select. InitOtherInfo, called by the base
 * Set, adds the nickname, lead-card skill and level.
 */
using XUI;
using UnityEngine;

public class FriendChooseItem : FriendHomeInfoItem
{
    [SerializeField] NGUILabel m_Levelrlabel;
    [SerializeField] CardSKillItem m_CardSKillItem;
    [SerializeField] XUIButton m_SelectBtn;
    [SerializeField] NGUILabel m_PlayerInfoName;

    Panel_FriendChoose m_ChoosePanel;

    void Start()
    {
        m_SelectBtn.AddClickDelegate(SelectDelegate);
        // Looked up once in Start; SelectDelegate relies on an ancestor panel existing.
        m_ChoosePanel = NGUITools.FindInParents<Panel_FriendChoose>(this.gameObject);
    }

    void SelectDelegate(GameObject obj)
    {
        m_ChoosePanel.Select(Info);
    }

    protected override void InitOtherInfo()
    {
        // Only the name label is null-checked; the skill item and level label are used whenever it
        // is present.
        if (m_PlayerInfoName != null)
        {
            m_PlayerInfoName.text = Info.Nickname;
            m_CardSKillItem.Set(Info.LeadCard, false);
            m_Levelrlabel.text =string.Format( StringLoc.Loc("UI_CardItem_Level"), Info.Level);
        }
        // The holder's level display is hidden on every refresh.
        m_CardHolder.HideLevel();
    }
}
