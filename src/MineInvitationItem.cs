/*
 * A selectable friend row in the mine invite dialog. Set stores the player and fills the level,
 * the nickname and, when present, the leader card. The checkbox holds the selection, which the
 * dialog reads through OnSelectFalg and sets through UpdateSelectFlag. HideObj deactivates the
 * listed objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class MineInvitationItem : MonoBehaviour {
    [SerializeField]
    private Cardholder              m_Cardholder;
    [SerializeField]
    private NGUILabel               m_FriendNamelabel;
    [SerializeField]
    private NGUILabel               m_LevelLabel;
    [SerializeField]
    private NGUICheckbox            m_CheckBtn;
    [SerializeField]
    private List<GameObject>        m_HideObjList;

    private PlayerInfo              m_PlayerInfo;
    public PlayerInfo               Info { get { return m_PlayerInfo; } }

	// Use this for initialization
	void Start () 
    {
        Init();
	}

    void OnDestroy()
    {
    
    }

	
    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
    }
    private void InitInfo()
    {
        if (m_LevelLabel != null)
        {
            // The level uses a localized format string with the player's level as its only
            // argument.
            m_LevelLabel.text = string.Format(StringLoc.Loc("UI_CardItem_Level"),m_PlayerInfo.Level);
        }
        if (m_FriendNamelabel != null)
        {
            m_FriendNamelabel.text = m_PlayerInfo.Nickname;
        }
        // The leader card is drawn only when one is set, so the holder keeps its earlier content
        // otherwise.
        if (m_PlayerInfo != null && m_PlayerInfo.LeadCard  != null)
        {
            m_Cardholder.Set(m_PlayerInfo.LeadCard);
        }
    }


    #region 外部接口
    public void Set(PlayerInfo pInfo)
    {
        m_PlayerInfo = pInfo;
        InitInfo();
    }

    public void UpdateSelectFlag(bool tFlag)
    {
        // Setting the checkbox directly lets the dialog select or clear rows from outside.
        m_CheckBtn.isChecked = tFlag;
    }

    public bool OnSelectFalg()
    {
        return m_CheckBtn.isChecked;
    }

    public void HideObj()
    {
        // Objects are only deactivated here; nothing in this class turns them back on.
        for (int i = 0, max = m_HideObjList.Count; i < max; i++)
        {
            NGUITools.SetActive(m_HideObjList[i], false);
        }
    }
    #endregion
}
