/*
 * A base friend row. Set hands the PlayerInfo to PlayerInfoItem, then fills the name and level,
 * the lead card's attack, and the last login time. It then calls InitOtherInfo, which subclasses
 * override to add their own fields.
 */
using System;
using UnityEngine;
using XUI;


public class FriendHomeInfoItem : PlayerInfoItem
{
    [SerializeField]
    private NGUILabel m_NameLevel = null;
    [SerializeField]
    private NGUILabel m_Atk = null;
    [SerializeField]
    private NGUILabel m_LastLogin = null;

    void Start()
    { }

    public virtual void Set(PlayerInfo info)
    {
        base.Set(info);
        InitInfo();
    }

    void InitInfo()
    {
        if (m_NameLevel != null)
        {
            m_NameLevel.text = string.Format(StringLoc.Loc("tFriendHNameAndLevel"), Info.Nickname, Info.Level);
        }
        // Stays empty when the friend has no lead card, so the attack label shows the format with
        // an empty value.
        string tAtk = string.Empty;
        if (Info.LeadCard != null)
        {
            tAtk = Info.LeadCard.Atk.ToString();
        }
        if (m_Atk != null)
        {
            m_Atk.text = string.Format(StringLoc.Loc("tFriendHAtk"),tAtk);
        }

        if (m_LastLogin != null)
        {
            // LastLogin is taken as seconds from the Unix epoch and formatted with a localized
            // format string.
            m_LastLogin.text = string.Format(StringLoc.Loc("tFriendHLastLogin"), new System.DateTime(1970, 1, 1).AddSeconds(Info.LastLogin).ToString(StringLoc.Loc("fLastLoginTime")));
        }

        InitOtherInfo();
    }

    protected virtual void InitOtherInfo()
    {
    }
}
