/*
 * Fills a read-only dialog with one opponent's rank, name, win rate, clan, deck cards and total
 * power. Nothing is drawn until Set is called with a PlayerInfo, and the close button destroys the
 * dialog by its registered name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_PVPOpponentDetails : MonoBehaviour {

    // 排名
    [SerializeField]
    NumItem m_RankNum;

    // 隊伍戰力
    [SerializeField]
    NGUILabel m_TeamePower;

    // 名稱
    [SerializeField]
    NGUILabel m_TeamName;

    // 連勝次數
    [SerializeField]
    NGUILabel m_TeamWin;

    // 軍團
    [SerializeField]
    NGUILabel m_TeamClan;

	// 卡牌欄位
    [SerializeField]
    private List<TeamCardholder> m_OppEquipSlots = new List<TeamCardholder>();

    // 關閉按鈕
    [SerializeField]
    XUIButton m_CloseBtn;

    // 儲存對手資訊
    PlayerInfo m_PvPOpponentInfo;

	// Use this for initialization
	void Start () {
        Init();
    }

    void Init()
    {
        m_CloseBtn.AddClickDelegate(CloseDelegate);
    }

    // 關閉按鈕事件
    void CloseDelegate(GameObject tObj)
    {
        PanelManagerCtrl.DestroyDialog("PVPOpponentDetails_Dlg");
    }

    public void Set(PlayerInfo OpponentInfo)
    {
        // The opponent is stored first because InitInfo and InitRankInfo read it from the field;
        // calling Set again redraws the whole dialog.
        m_PvPOpponentInfo = OpponentInfo;
        InitInfo();
        InitRankInfo();
    }

    // 初始化資訊
    void InitInfo()
    {
        m_TeamName.text = m_PvPOpponentInfo.Nickname;
        m_TeamWin.text = string.Format(StringLoc.Loc("tOpponentDetailWin"), m_PvPOpponentInfo.WinRate);
        m_TeamClan.text = string.Format(StringLoc.Loc("tOpponentClan"), m_PvPOpponentInfo.Clan);

        int totalPower = InitTeamInfo();

        m_TeamePower.text = string.Format(StringLoc.Loc("UI_PVPTeamPower"), totalPower);

    }

    // 初始化隊伍列表
    int InitTeamInfo()
    {
        int totalPower = 0;

        // 關閉所有裝備欄
        for (int i = 0; i < m_OppEquipSlots.Count; ++i)
        {
            // Every slot is cleared and hidden first, so slots filled for an earlier opponent
            // don't stay visible when the new deck is smaller.
            m_OppEquipSlots[i].MakeEmpty();
            NGUITools.SetActive(m_OppEquipSlots[i].gameObject, false);
        }

        // 設置開啟欄位資料
        int slotSet = 0;        
        // Deck entries take slots in enumeration order, one slot each, so the deck must not hold
        // more cards than m_OppEquipSlots. Each dictionary key is compared with LeaderSlot to mark
        // the leader. With cards of power 100, 200 and 300, slots 0 to 2 are shown and 600 is
        // returned.
        foreach (KeyValuePair<int, CardInfo> d in m_PvPOpponentInfo.Deck)
        {
            CardInfo ci = d.Value;
            totalPower += ci.Power;

            m_OppEquipSlots[slotSet].Set(6, ci);
            NGUITools.SetActive(m_OppEquipSlots[slotSet].gameObject, true);

            // 領導人設定
            if (m_PvPOpponentInfo.LeaderSlot == d.Key)
            {
                m_OppEquipSlots[slotSet].SetLeader(true);
            }

            ++slotSet;
        }

        return totalPower;
    }

    void InitRankInfo()
    {
        m_RankNum.Set(m_PvPOpponentInfo.PVPRank);
    }
}
