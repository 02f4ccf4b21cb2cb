/*
 * Drives the panel for one team: lock state, card slots, total power, leader skill and the buttons
 * that change the team. Start calls Init, which locks the team when the player's level is below
 * its unlock level. Otherwise Init wires the buttons and fills slots and details from
 * PlayerInfomation.Instance.DeckData. Slot clicks go to LookAtCardDetailInfo, whose action depends
 * on m_CardTeamType. Requests go out through CS_Main's comm module after showing a wait indicator,
 * and the public Update methods redraw from DeckData.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamDetailsItem : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_TeamLabel;

    [SerializeField]
    private NGUILabel m_TeamDetails;

    [SerializeField]
    private List<NGUISprite> m_LockSpite;

    [SerializeField]
    private XUIButton m_DefaultBtn;

    [SerializeField]
    private XUIButton m_AutoBtn;

    [SerializeField]
    private NGUILabel m_ReplaceLabel;

    [SerializeField]
    private XUIButton m_ReplaceBtn;

    [SerializeField]
    private XUIButton m_LeaderBtn;

    [SerializeField]
    private CardSKillItem m_CardSKillItem;

    [SerializeField]
    private NGUILabel m_DeckAtk;

    [SerializeField]
    private GameObject m_LeaderBoxObj;

    [SerializeField]
    private GameObject TeamLockObj;

    [SerializeField]
    private NGUILabel m_LockLab;

    /// <summary>
    /// Selects what a slot click does. NONE views or fills a slot, LEADER picks the captain and
    /// REPLACE unequips a card. Nothing in this class assigns LOCK.
    /// </summary>
    public CARDTEAM_TYPE m_CardTeamType = CARDTEAM_TYPE.CARDTEAM_NONE;

    [SerializeField]
    private List<TeamCardholder> m_CardList = new List<TeamCardholder>();

    public int TeamID;
    //解锁队伍等级。
    private int UnLockLevel = 0;

    public enum CARDTEAM_TYPE
    {
        CARDTEAM_NONE,
        CARDTEAM_LEADER,
        CARDTEAM_LOCK,
        CARDTEAM_REPLACE,
    }

    // Use this for initialization
    void Start()
    {

        Init();
    }

    private void OnDestroy()
    {
    }

    private void Init()
    {
        // The bounds check guards the array read. An out-of-range ID also leaves the lock and name
        // labels unchanged.
        if (TeamID < GameEnum.TeamLockLevel.Length) {
            UnLockLevel = GameEnum.TeamLockLevel[TeamID];
            m_LockLab.text = string.Format(StringLoc.Loc("tLockTeam"), UnLockLevel);
            m_TeamLabel.text = string.Format(StringLoc.Loc("tCardTeamName"), TeamID);
        }
        // A locked team gets its buttons disabled and no click delegates. Init runs only from
        // Start, so the team is not rewired here if it unlocks later.
        if (PlayerInfomation.Instance.Level < UnLockLevel)
        {
            m_DefaultBtn.isEnabled = false;
            m_AutoBtn.isEnabled = false;
            m_ReplaceBtn.isEnabled = false;
            m_LeaderBtn.isEnabled = false;
            LockTeam(true);
        }
        else
        {
            LockTeam(false);
            // The leader selection box starts hidden, and LeaderDelegate shows it.
            NGUITools.SetActive(m_LeaderBoxObj, false);

            m_DefaultBtn.AddClickDelegate(DefaultDelegate);
            m_AutoBtn.AddClickDelegate(AutoDelegate);
            m_ReplaceBtn.AddClickDelegate(ReplaceDelegate);
            m_LeaderBtn.AddClickDelegate(LeaderDelegate);

            SetAutoAndDefaultState();

            InitAddTeamCardDelegate();

            InitTeamCardList();

            InitTeamDetails();
        }
    }

    private void LockTeam(bool flag)
    {
        NGUITools.SetActive(TeamLockObj, flag);
    }

    private void InitAddTeamCardDelegate()
    {
        for (int i = 0; i < m_CardList.Count; i++)
        {
            // Assumes every slot object carries an XUIButton. The clicked object is passed back to
            // LookAtCardDetailInfo, which looks up its TeamCardholder.
            m_CardList[i].GetComponent<XUIButton>().AddClickDelegate(LookAtCardDetailInfo);
        }

    }

    private void InitTeamCardList()
    {
        if (!PlayerInfomation.Instance.DeckData.ContainsKey(TeamID))
        {
            return;
        }

        //获得队伍
        DeckInfo cDeckInfo = PlayerInfomation.Instance.DeckData[TeamID];

        // Slot i shows deck position i. An empty position clears the holder but, unlike
        // TeamCardListItem, does not hide it.
        for (int i = 0; i < m_CardList.Count; i++)
        {
            if (cDeckInfo.GetCard(i) != null)
            {
                m_CardList[i].Set(TeamID, cDeckInfo.GetCard(i));
            }
            else
            {
                m_CardList[i].MakeEmpty();
            }
        }
    }

    private void InitTeamDetails()
    {
        // Power is written before the key check, so a missing deck still shows 0.
        m_DeckAtk.text = string.Format(StringLoc.Loc("tCardDeckAtk"), GetDeckAtk());

        if (!PlayerInfomation.Instance.DeckData.ContainsKey(this.TeamID))
        {
            return;
        }

        //获得队伍
        DeckInfo cDeckInfo = PlayerInfomation.Instance.DeckData[this.TeamID];

        // The leader card's skill is shown in m_CardSKillItem.
        CardInfo cCardInfo = cDeckInfo.GetLeaderCard();

        m_CardSKillItem.Set(cCardInfo, true);

    }

    private void LookAtCardDetailInfo(GameObject gObj)
    {
        TeamCardholder cTeamCardholder = gObj.GetComponent<TeamCardholder>();

        if (cTeamCardholder == null)
        {
            return;
        }

        if (m_CardTeamType == CARDTEAM_TYPE.CARDTEAM_LEADER)
        {
            // In leader mode only an occupied slot can become captain. Clicking an empty slot does
            // nothing.
            if (cTeamCardholder.Card != null)
            {

                PanelManagerCtrl.ShowWait();

                int DstbagID = TeamID;
                int Dstslot = cTeamCardholder.TeamSlot;

                // The chosen team and slot are kept in TempData under fixed keys, next to the
                // request sent below.
                TempData.GlobalDatas.AddData("selectCaptainCard_DstbagID", DstbagID);
                TempData.GlobalDatas.AddData("selectCaptainCard_Dstslot", Dstslot);

                CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.selectCaptainCard(DstbagID, Dstslot));
            }

        }
        else if (m_CardTeamType == CARDTEAM_TYPE.CARDTEAM_REPLACE)
        {
            if (cTeamCardholder.Card != null)
            {
                UnEquipTeamCard(gObj.GetComponent<TeamCardholder>());
            }

        }
        else if (m_CardTeamType == CARDTEAM_TYPE.CARDTEAM_NONE)
        {
            // In view mode an occupied slot opens the card info panel for that card. An empty slot
            // opens the team card picker and subscribes SwapTeamCard to its result.
            if (cTeamCardholder.Card != null)
            {

                PanelManagerCtrl.BringIn("CardInfoHome_Panel", SwitchType.None);

                PanelManagerCtrl.GetPanelComponent<Panel_HomeCardInfo>("CardInfoHome_Panel").Set(cTeamCardholder.Card.Info);




            }
            else
            {
                PanelManagerCtrl.ShowDialog("TeamCardSet_Dlg");

                Panel_TeamCardSet cPanel = PanelManagerCtrl.GetDialogComponent<Panel_TeamCardSet>("TeamCardSet_Dlg");

                cPanel.Set(PlayerInfomation.Instance.DeckData[TeamID]);

                cPanel.onButtondelegate += SwapTeamCard;
            }

        }

    }

    private void UnEquipTeamCard(TeamCardholder pTeamCardholder)
    {
        int DstbagID = TeamID;
        TempData.GlobalDatas.AddData("onUnEquipCardArray_DstbagID", DstbagID);
        int Dstslot = pTeamCardholder.TeamSlot;
        // A negative slot is only logged, and no request is sent.
        if (Dstslot >= 0)
        {
            PanelManagerCtrl.ShowWait();
            // The team ID and slot are narrowed to byte and uint to match the protocol call.
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.UnEquipCardArray((byte)DstbagID, (uint)Dstslot));

        }
        else
        {
            Debug.LogError("TeamDetailsItem Error. Info DstbagID:" + DstbagID + "Dstslot:" + Dstslot);
        }

    }

    private void DefaultDelegate(GameObject gObj)
    {
        // Default applies to every team except team 1, and Auto only to team 1, matching the
        // button states from SetAutoAndDefaultState.
        if (TeamID != 1)
        {
            PanelManagerCtrl.ShowWait();
            TempData.GlobalDatas.AddData("selectDefCardArray_DstbagID", TeamID);

            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.selectDefCardArray(TeamID));
        }
    }

    private void AutoDelegate(GameObject gObj)
    {
        if (TeamID == 1)
        {
            PanelManagerCtrl.ShowWait();

            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.selectMaxPowerCardArray());
        }
    }

    private void ReplaceDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowDialog("TeamCardSet_Dlg");

        Panel_TeamCardSet cPanel = PanelManagerCtrl.GetDialogComponent<Panel_TeamCardSet>("TeamCardSet_Dlg");

        cPanel.Set(PlayerInfomation.Instance.DeckData[TeamID]);

        cPanel.onButtondelegate += SwapTeamCard;

    }

    /// <summary>
    /// 发送交换卡牌请求。
    /// </summary>
    /// <param name="pDeckInfo"></param>
    private void SwapTeamCard(DeckInfo pDeckInfo)
    {
        int srcbag = GameEnum.BAG_CARD;
        int dstbag = TeamID;
        vectorInt srcslot = new vectorInt();
        vectorInt dstslot = new vectorInt();

        // Builds two lists of four entries. dstslot is always 0 to 3, and srcslot holds the picked
        // card's bag slot or -1 for an empty position. For example, cards at bag slots 12 and 7 in
        // positions 0 and 2 give srcslot [12, -1, 7, -1].
        for (int i = 0; i < 4; i++)
        {
            dstslot.Add(i);
            if (pDeckInfo.GetCard(i) != null)
            {
                srcslot.Add(pDeckInfo.GetCard(i).bagSlot);
            }
            else
            {
                srcslot.Add(-1);
            }
        }
        TempData.GlobalDatas.AddData("linktoCardArray_DstbagID", TeamID);

        PanelManagerCtrl.ShowWait();

        // The source is the card bag and the destination is this team's ID, sent as a byte.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.linktoCardArray((uint)srcbag, srcslot, (byte)dstbag, dstslot,0));

    }

    private void LeaderDelegate(GameObject gObj)
    {
        SetLeaderState(true);
    }

    /// <summary>
    /// Also switches the click mode, so leaving leader selection returns slot clicks to
    /// view-or-fill mode.
    /// </summary>
    private void SetLeaderState(bool bFlag)
    {
        if (m_LeaderBoxObj != null)
        {
            NGUITools.SetActive(m_LeaderBoxObj, bFlag);
        }


        if (bFlag)
        {
            m_CardTeamType = CARDTEAM_TYPE.CARDTEAM_LEADER;
        }
        else
        {
            m_CardTeamType = CARDTEAM_TYPE.CARDTEAM_NONE;
        }
    }


    //获得队伍的作战能力
    private int GetDeckAtk()
    {
        int Atk = 0;
        // Sums Power over deck positions 0 to m_CardList.Count - 1. For example, powers 1200 and
        // 800 plus an empty slot give 2000. A missing deck gives 0.
        if (!PlayerInfomation.Instance.DeckData.ContainsKey(this.TeamID))
        {
            return Atk;
        }
        DeckInfo cDeckInfo = PlayerInfomation.Instance.DeckData[TeamID];

        for (int i = 0; i < m_CardList.Count; i++)
        {
            if (cDeckInfo.GetCard(i) != null)
            {
                Atk += cDeckInfo.GetCard(i).Power;
            }
        }

        return Atk;

    }

    public void UpdateTeamLeader()
    {
        if (!PlayerInfomation.Instance.DeckData.ContainsKey(this.TeamID)) {
            return;
        }

        // Leaves leader mode before refreshing each slot's marker and the leader skill details.
        SetLeaderState(false);

        DeckInfo cDeckInfo = PlayerInfomation.Instance.DeckData[TeamID];

        for (int i = 0; i < m_CardList.Count; i++)
        {
            m_CardList[i].UpdateLeaderIcon();
        }

        InitTeamDetails();
    }

    public void UpdateTeamCardList()
    {
        //Init Team CardList .
        InitTeamCardList();

        InitTeamDetails();
    }

    /// <summary>
    /// 动画播放完成时更新卡牌显示。
    /// </summary>
    public void AnimationUpdateTeamCardList()
    {
        if (!PlayerInfomation.Instance.DeckData.ContainsKey(TeamID))
        {
            return;
        }

        //获得队伍
        DeckInfo cDeckInfo = PlayerInfomation.Instance.DeckData[TeamID];

        for (int i = 0; i < m_CardList.Count; i++)
        {
            if (cDeckInfo.GetCard(i) != null)
            {
                m_CardList[i].Set(TeamID, cDeckInfo.GetCard(i));
            }
            else
            {
                m_CardList[i].MakeEmpty();
            }
        }

        InitTeamDetails();

    }

    /// <summary>
    /// 设置自动与默认按钮是否可用
    /// </summary>
    public void SetAutoAndDefaultState()
    {
        // Team 1 gets only Auto, and every other team gets only Default.
        m_AutoBtn.isEnabled = TeamID == 1;
        m_DefaultBtn.isEnabled = TeamID == 1 ? false : true;
    }

    public void ShowCardTeamDetails(bool pShow)
    {
        NGUITools.SetActive(m_CardSKillItem.gameObject, pShow);
        NGUITools.SetActive(m_AutoBtn.gameObject, pShow);
        NGUITools.SetActive(m_LeaderBtn.gameObject, pShow);
        NGUITools.SetActive(m_ReplaceBtn.gameObject, pShow);
        NGUITools.SetActive(m_CardSKillItem.gameObject, pShow);

        //when to card tema details's widget activity , CardTeamType is CARDTEAM_NONE;
        if (pShow)
        {
            this.m_CardTeamType = CARDTEAM_TYPE.CARDTEAM_NONE;
        }
        else
        {
            this.m_CardTeamType = CARDTEAM_TYPE.CARDTEAM_REPLACE;
        }

    }

}
