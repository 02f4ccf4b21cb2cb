/*
 * Shows the arena leaderboard twenty ranks at a time, either the top twenty or a window around the
 * player's own rank. Each view button sends a leaderboard request and shows the wait overlay. The
 * reply arrives through onGetLeaderboardList, and On_RequestOK fills the fixed pool of PVPRankItem
 * rows. The button for the current view is disabled, so the two buttons toggle.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Panel_PVPRank : MonoBehaviour {

    [SerializeField]
    XUIButton m_TopBtn;

    [SerializeField]
    XUIButton m_MyRankBtn;

    [SerializeField]
    XUIButton m_BackBtn;

    [SerializeField]
    NGUIGrid m_Grid;

    [SerializeField]
    NGUIDraggablePanel m_DragPanel;

    [SerializeField]
    List<PVPRankItem> m_Items;

    [SerializeField]
    GameObject m_BG;

    ELeaderboardType m_ELeaderboardType = new ELeaderboardType(eLeaderboardType.eLeaderboardType_PVP);
    
    // Use this for initialization
    void Start()
    {
        MenuObject.Instance.onGetLeaderboardList += new MenuObject.on_GetLeaderboardPlayerList(On_RequestOK);
        Init();
        // Called with an empty list so every row is hidden until the first reply arrives.
        On_RequestOK(m_ELeaderboardType, new List<PlayerInfo>());
    }

    void OnDestroy()
    {
        MenuObject.Instance.onGetLeaderboardList -= new MenuObject.on_GetLeaderboardPlayerList(On_RequestOK);
    }

    void Init()
    {
        m_TopBtn.AddClickDelegate(TopBtnDelegate);
        m_MyRankBtn.AddClickDelegate(MyRankDelegate);
        m_BackBtn.AddClickDelegate(BackDelegate);
        GetRankData();
	}

    void GetRankData()
    {
        int beginIndex = 1;
        // With 1 and 20 as bounds, the request covers the top twenty ranks.
        int endIndex = beginIndex + 19;
        m_MyRankBtn.isEnabled = true;
        m_TopBtn.isEnabled = false;
        m_ELeaderboardType.Set(eLeaderboardType.eLeaderboardType_PVP);
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestPvPLeaderboard(m_ELeaderboardType, beginIndex, endIndex));
        PanelManagerCtrl.ShowWait(); 
    }

    void On_RequestOK(ELeaderboardType leaderboardType, List<PlayerInfo> playerlist)
    {
        // 隱藏所有欄位
        for (int i = 0; i < m_Items.Count; ++i)
        {
            NGUITools.SetActive(m_Items[i].gameObject, false);
        }
            
        // 顯示所有欄位
        for (int i = 0; i < playerlist.Count; i++)
        {
            // Players beyond the pool size are dropped, so at most m_Items.Count rows are shown.
            if (i >= m_Items.Count)
            {
                break;
            }
            m_Items[i].Set(playerlist[i]);
            NGUITools.SetActive(m_Items[i].gameObject, true);
        }

        // After the visibility changes, the grid is laid out again and the scroll view returns to
        // its start.
        m_Grid.Reposition();
        m_DragPanel.ResetPosition();
    }

    // 前20名按鈕事件
    void TopBtnDelegate(GameObject gObj)
    {
        GetRankData();
    }

    // 我的排名按鈕事件
    void MyRankDelegate(GameObject gObj)
    {
        int rank = PlayerInfomation.Instance.PVPRank;
        // The window starts ten ranks above the player and is clamped at 1. Rank 35 asks for 25 to
        // 44; rank 5 gives -5, which is clamped, so it asks for 1 to 20.
        int beginIndex = rank - 10;
        beginIndex = beginIndex < 1 ? 1 : beginIndex;
        int endIndex = beginIndex + 19;
        m_MyRankBtn.isEnabled = false;
        m_TopBtn.isEnabled = true;
        m_ELeaderboardType.Set(eLeaderboardType.E_LEADERBOARD_PVP_AROUND_SELF);
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestPvPLeaderboard(m_ELeaderboardType, beginIndex, endIndex));
        PanelManagerCtrl.ShowWait(); 
    }

    // 返回按鈕事件
    void BackDelegate(GameObject tObj)
    {
        PanelManagerCtrl.BringIn("PVPHome_Panel", SwitchType.None);
    }
}
