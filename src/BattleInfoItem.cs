/*
 * Renders one battlefield report row. Set stores the report and checks whether the local player
 * was the attacker by comparing nicknames. It then fills the time, the win or lose text, the
 * opponent's name and cards, and the rank change, all from the local player's side. The Replay
 * button sends a replay request with the stored report id and shows the wait indicator until a
 * response comes back.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleInfoItem : MonoBehaviour
{
    [SerializeField]
    private XUIButton m_Replay;
    [SerializeField]
    private NGUILabel m_Vs;
    [SerializeField]
    private NGUILabel m_Time;
    [SerializeField]
    private NGUILabel m_Result;
    [SerializeField]
    private GameObject m_ResultObj;

    [SerializeField]
    private GameObject UpArrow;

    [SerializeField]
    private GameObject DownArrow;

    [SerializeField]
    private TeamItem m_TeamItem;
    [SerializeField]
    private NumItem m_NumItem;

    [SerializeField]
    private List<NGUISprite> m_num = new List<NGUISprite>();
    /// <summary>
    /// True when the local player's nickname equals the report's attacker nickname. Every Init
    /// method branches on this flag to pick which side of the report to read.
    /// </summary>
    private bool m_Attack;
    public SBattlefieldReport m_SBattlefieldReport;
    private char[] m_CharList;

    // Use this for initialization
    void Start()
    {
        m_Replay.AddClickDelegate(OnReplayClick);
    }

    void OnReplayClick(GameObject tObject)
    {
        // Reads the id of the report stored by Set, so the button only has something to request
        // once Set has run.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestBattlefieldReplyInfo(m_SBattlefieldReport.id));
        PanelManagerCtrl.ShowWait();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="sBattlefieldReport"></param>
    public void Set(SBattlefieldReport sBattlefieldReport)
    {
        m_SBattlefieldReport = sBattlefieldReport;
        // Must be computed before the Init calls below, because each of them reads m_Attack. A
        // local defender gives false here.
        m_Attack = m_SBattlefieldReport.attackNickname.Equals(PlayerInfomation.Instance.NickName);
        InitTime();
        InitResult();
        InitDuishou();
        InitRank();
    }

    void InitRank()
    {
        
        // All three indicators start hidden, so a rank change of zero shows nothing. A reused row
        // also drops arrows left over from an earlier report.
        NGUITools.SetActive(UpArrow.gameObject, false);
        NGUITools.SetActive(DownArrow.gameObject, false);
        NGUITools.SetActive(m_NumItem.gameObject, false);
        if (m_Attack)
        {
            if (m_SBattlefieldReport.attackrank > 0)
            {
                NGUITools.SetActive(m_NumItem.gameObject, true);
                NGUITools.SetActive(UpArrow.gameObject, true);
                // A positive change shows the up arrow with the value as it is.
                m_NumItem.Set(m_SBattlefieldReport.attackrank);
            }
            else if (m_SBattlefieldReport.attackrank < 0)
            {
                NGUITools.SetActive(m_NumItem.gameObject, true);
                NGUITools.SetActive(DownArrow.gameObject, true);
                // A negative change is negated so the number item always gets a positive count.
                // For example, attackrank -5 shows the down arrow with 5.
                m_NumItem.Set(-m_SBattlefieldReport.attackrank);
            }
     
        }
        else
        {
            // The defender side applies the same up, down or hidden rule to defrank.
            if (m_SBattlefieldReport.defrank > 0)
            {
                NGUITools.SetActive(m_NumItem.gameObject, true);
                NGUITools.SetActive(UpArrow.gameObject, true);
                m_NumItem.Set(m_SBattlefieldReport.defrank);
            }
            else if (m_SBattlefieldReport.defrank < 0)
            {
                NGUITools.SetActive(m_NumItem.gameObject, true);
                NGUITools.SetActive(DownArrow.gameObject, true);
                m_NumItem.Set(-m_SBattlefieldReport.defrank);
            }
        }
    }
    /// <summary>
    /// 初始化时间
    /// </summary>
    void InitTime()
    {
        m_Time.text = PlayerInfoDataTool.DetailTimeToString(m_SBattlefieldReport.fighttime);
    }

    /// <summary>
    /// 初始化结果
    /// </summary>
    void InitResult()
    {
        bool tIsWin = false;
        if (m_Attack)
        {
            // The report's win flag is from the attacker's view, so an attacking player takes it
            // directly.
            tIsWin = m_SBattlefieldReport.win;
        }
        else
        {
            // A defending player takes the inverse: win = true with a local defender shows the
            // lose text.
            tIsWin = !m_SBattlefieldReport.win;
        }
        if (tIsWin)
        {
            m_Result.text = StringLoc.Loc("tReportWin");
        }
        else
        {
            m_Result.text = StringLoc.Loc("tReportLose");
        }
    }

    /// <summary>
    /// 初始化对手
    /// </summary>
    void InitDuishou()
    {
        // Builds a new deck holding only the opponent's cards. Slot keys run 0..Count-1 in list
        // order, and each card id is wrapped in a new CardInfo.
        DeckInfo tTeamInfo = new DeckInfo();

        if (m_Attack)
        {
            m_Vs.text = m_SBattlefieldReport.defNickname;
            for (int i = 0; i < m_SBattlefieldReport.defCards.Count; i++)
            {
                CardInfo tCardInfo = new CardInfo(m_SBattlefieldReport.defCards[i], 0);
                tTeamInfo.CardSlot.Add(i, tCardInfo);
            }
        }
        else
        {
            m_Vs.text = m_SBattlefieldReport.attackNickname;
            for (int i = 0; i < m_SBattlefieldReport.attackCards.Count; i++)
            {
                CardInfo tCardInfo = new CardInfo(m_SBattlefieldReport.attackCards[i], 0);
                tTeamInfo.CardSlot.Add(i, tCardInfo);
            }
        }

        // The team item gets the opponent's deck, never the local player's.
        m_TeamItem.Set(tTeamInfo);
        
    }

}
