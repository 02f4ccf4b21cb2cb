/*
 * Drives the arena home screen. It shows the player's rank, reward rate, remaining attempts and
 * cooldown from PlayerInfomation, and it turns button clicks into server requests. Server replies
 * come back as MenuObject events: Start subscribes to them, OnDestroy removes them, and their
 * handlers refresh the labels or open the next panel. A challenge runs in steps: the challenge
 * button asks for a game, onCreatePVPRoom asks for an opponent, and onFindOpponent brings in the
 * opponent-choice panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CS.Protocal;
using CS;

public class Panel_PVPHome : MonoBehaviour {

    [SerializeField]
    XUIButton m_Auto;

    [SerializeField]
    NumItem m_NumItem;

    [SerializeField]
    NGUILabel m_PVPHourNum;

    [SerializeField]
    NGUILabel m_PVPRewardNum;

    [SerializeField]
    NGUILabel m_RemainingLabel;

    [SerializeField]
    NGUILabel m_CooldownLabel;

    [SerializeField]
    XUIButton m_ReceiveBtn;

    [SerializeField]
    XUIButton m_ArenaShopBtn;

    [SerializeField]
    XUIButton m_HistoryBtn;

    [SerializeField]
    XUIButton m_RankingBtn;

    [SerializeField]
    XUIButton m_AddBattleBtn;

    [SerializeField]
    XUIButton m_ResetBtn;

    [SerializeField]
    XUIButton m_ChallengeBtn;

    [SerializeField]
    GameObject m_CoolDownObj;

    [SerializeField]
    PVPTeamItem m_PVPTeamItem;

    [SerializeField]
    XUIButton m_BackBtn;

    /// <summary>
    /// Records whether the reset button is currently disabled. With it, ReSetBtn changes isEnabled
    /// only when the cooldown state flips, not on every frame.
    /// </summary>
    bool m_HideCoolBtn = false;

    /// <summary>
    /// Static, so the value outlives this panel. When it is true at OnDestroy, a QuitPvPGame
    /// request is sent and the flag is cleared.
    /// </summary>
    public static bool m_SendIntoRommFlag = false;

    void Start()
    {
        // These handlers run on server replies for as long as the subscription exists. Each must
        // be removed in OnDestroy, or the singleton keeps a reference to this destroyed panel and
        // goes on invoking it. A new delegate removes the old one because delegate equality
        // compares target and method.
        MenuObject.Instance.onRequestPvPRankResult += new MenuObject.voidDelegate(InitPvPInfo);

        #region PVP
        MenuObject.Instance.onCreatePVPRoom += new MenuObject.voidDelegate(OnCreatePVPRoom);
        MenuObject.Instance.onFindOpponent += new MenuObject.on_FindOpponent(OnFindOpponent);
        #endregion PVP
        MenuObject.Instance.OnUpdatePvpLeftNum += new MenuObject.voidDelegate(InitPvPLeftNum);
        MenuObject.Instance.onSkipPvPCooldown += new MenuObject.voidDelegate(InitReset);
        MenuObject.Instance.onPVPShowPopUp += new MenuObject.voidDelegate(ShowPopUps);
        MenuObject.Instance.OnNoEnoughGold += new MenuObject.voidDelegate(OnNoEnoughGold);

        m_BackBtn.AddClickDelegate(BackBtnDelegate);
        Init();
    }

    void OnDestroy()
    {

        MenuObject.Instance.onRequestPvPRankResult -= new MenuObject.voidDelegate(InitPvPInfo);

        #region PVP
        MenuObject.Instance.onCreatePVPRoom -= new MenuObject.voidDelegate(OnCreatePVPRoom);
        MenuObject.Instance.onFindOpponent -= new MenuObject.on_FindOpponent(OnFindOpponent);
        #endregion PVP
        MenuObject.Instance.OnUpdatePvpLeftNum -= new MenuObject.voidDelegate(InitPvPLeftNum);
        MenuObject.Instance.onSkipPvPCooldown -= new MenuObject.voidDelegate(InitReset);
        MenuObject.Instance.onPVPShowPopUp -= new MenuObject.voidDelegate(ShowPopUps);
        MenuObject.Instance.OnNoEnoughGold -= new MenuObject.voidDelegate(OnNoEnoughGold);

        if (m_SendIntoRommFlag)
        {
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.QuitPvPGame());
            m_SendIntoRommFlag = false;
        }
    }

    void Init()
    {
        Panel_Top.Instance.ShowBottom(true);

        // 一鍵裝備
        m_Auto.AddClickDelegate(AutoDelegate);

        // 戰鬥記錄按鈕
        m_HistoryBtn.AddClickDelegate(HistoryBtnDelegate);

        // PVP排行榜按鈕
        m_RankingBtn.AddClickDelegate(RankingBtnDelegate);

        // 競技場商店按鈕
        m_ArenaShopBtn.AddClickDelegate(ArenaShopBtnDelegate);

        // 領取獎勵按鍵
        m_ReceiveBtn.AddClickDelegate(ReceiveBtnDelegate);

        // 增加次數按鈕
        m_AddBattleBtn.AddClickDelegate(AddBattleBtnDelegate);

        // 重設次數按鈕
        m_ResetBtn.AddClickDelegate(ResetBtnDelegate);

        // 挑戰按鈕
        m_ChallengeBtn.AddClickDelegate(ChallengeBtnDelegate);

        // The labels are first filled from values already held in PlayerInfomation. RequestPvPRank
        // then asks for fresh data, and its reply runs InitPvPInfo again through
        // onRequestPvPRankResult.
        InitPvPInfo();
        InitReset();
        InitPvPLeftNum();
        RequestPvPRank();
        ResetBtn1();
    }

    void BackBtnDelegate(GameObject tObj)
    {
        PanelManagerCtrl.BringIn("PVPStart_Panel", SwitchType.None);
    }

    void RequestPvPRank()
    {
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestPvPRank());
    }

    void Update()
    {
        UpdateCoolDown();
    }

    void OnCreatePVPRoom()
    {
        // Second step of a challenge: once the room exists, the opponent list is requested, and
        // that reply raises onFindOpponent.
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestPvPOpponent());
    }

    void OnFindOpponent()
    {
        // 找對手
        PanelManagerCtrl.BringIn("PVPChooseOpponent_Panel", SwitchType.None);
    }

    void onlinktoCardArray()
    {
        InitPvPInfo();
    }

    #region Init
    void InitPvPInfo()
    {
        m_NumItem.Set(PlayerInfomation.Instance.PVPRank);
        m_PVPRewardNum.text = string.Format(StringLoc.Loc("tPVPRewardNumr"), PlayerInfomation.Instance.PVPRewardNum);
        m_PVPHourNum.text = string.Format(StringLoc.Loc("tPVPRewardHour"), PlayerInfomation.Instance.PVPrewardHour);
    }

    void InitPvPLeftNum()
    {
        // The positive and zero cases use different localized formats; both receive the remaining
        // count and the maximum GameEnum.PVPAttackNum.
        if (PlayerInfomation.Instance.pvpLeftNum > 0)
        {
            m_RemainingLabel.text = string.Format(StringLoc.Loc("tPvPLeftNum01"), PlayerInfomation.Instance.pvpLeftNum, GameEnum.PVPAttackNum);
        }
        else
        {
            m_RemainingLabel.text = string.Format(StringLoc.Loc("tPvPLeftNum02"), PlayerInfomation.Instance.pvpLeftNum, GameEnum.PVPAttackNum);
        }

        UpdateAddBtnDelegate();
    }

    void InitReset()
    {
    }

    void UpdateAddBtnDelegate()
    {
        // 次數大於 0 則不顯示加號按鈕
        if (PlayerInfomation.Instance.pvpLeftNum > 0)
        {
            NGUITools.SetActive(m_AddBattleBtn.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(m_AddBattleBtn.gameObject, true);
        }
    }

    void UpdateCoolDown()
    {
        if (m_CooldownLabel != null)
        {
            // Runs every frame through Update, so the remaining time is rebuilt from PvpNextTime
            // each frame; the null check lets the panel work without a cooldown label.
            m_CooldownLabel.text = PlayerInfoDataTool.LeftTime02(PlayerInfomation.Instance.PvpNextTime);
        }

        ReSetBtn();

    }

    void ReSetBtn()
    {
        // A next-allowed time earlier than now means no cooldown is pending, so the reset button
        // is disabled. For example, PvpNextTime 1000 against a clock of 1200 disables it, and 1500
        // enables it.
        if (PlayerInfomation.Instance.PvpNextTime < SyncTime.GetSystemTimeLong())
        {
            if (!m_HideCoolBtn)
            {
                m_ResetBtn.isEnabled = false;
                m_HideCoolBtn = true;
            }
        }
        else
        {
            if (m_HideCoolBtn)
            {
                m_ResetBtn.isEnabled = true;
                m_HideCoolBtn = false;
            }
        }

    }

    void ResetBtn1()
    {
        // Same test as ReSetBtn but applied unconditionally, so the button and m_HideCoolBtn start
        // out in agreement.
        if (PlayerInfomation.Instance.PvpNextTime < SyncTime.GetSystemTimeLong())
        {
            m_ResetBtn.isEnabled = false;
            m_HideCoolBtn = true;
        }
        else
        {
            m_ResetBtn.isEnabled = true;
            m_HideCoolBtn = false;
        }
    }
    #endregion Init

    #region Btn Delegate
    // 戰鬥記錄
    void HistoryBtnDelegate(GameObject tObj)
    {
        PanelManagerCtrl.BringIn("BattleHistory_Panel", SwitchType.None);
    }

    // 一鍵裝備
    void AutoDelegate(GameObject tObj)
    {
        int sbagID = GameEnum.BAG_CARD;
        int dbagID = 5;
        vectorInt sslotVec = new vectorInt();
        vectorInt dslotVec = new vectorInt();

        // Cards are sorted by Power, highest first, and the top four go to destination slots 0 to
        // 3, with -1 for each missing card. For two cards of power 500 and 300, sslotVec gets
        // their bagSlot values then -1, -1, and dslotVec gets 0, 1, 2, 3.
        List<CardInfo> cardList = new List<CardInfo>(PlayerInfomation.Instance.CardData.Values);
        cardList.Sort(delegate(CardInfo a, CardInfo b) {
            return b.Power.CompareTo(a.Power);
        });


        for (int i = 0; i < 4; i++)
        {
            int iTemp = i;
            dslotVec.Add(iTemp);
            if (i < cardList.Count)
            {
                var m_CCI = cardList[i];
                sslotVec.Add(m_CCI.bagSlot);
            }
            else 
            {
                sslotVec.Add(-1);
            }
        }

        LogManager.Log_Debug("srcbagID:" + sbagID + "srcslotVec:" + sslotVec.Count + "DstbagID:" + dbagID + "dstslotVec:" + dslotVec.Count);

        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(
            ProtocolGame_SendRequest.linktoCardArray((uint)sbagID, (vectorInt)sslotVec, (byte)dbagID, (vectorInt)dslotVec, 0L));
    }

    // 領取獎勵
    void ReceiveBtnDelegate(GameObject tObj)
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetPvpRankRward());
    }

    // 排行榜按鈕事件
    void RankingBtnDelegate(GameObject tObj)
    {
        PanelManagerCtrl.BringIn("PVPRank_Panel", SwitchType.None);
    }

    // 競技場商店按鈕事件
    void ArenaShopBtnDelegate(GameObject tObj)
    {
        PanelManagerCtrl.ShowDialog("ShopArena_Dlg");
        PanelManagerCtrl.GetDialogComponent<Panel_ShopArena>("ShopArena_Dlg").Set(ShopType.PVP);
        ShowPanel(false);
    }

    // 計算展開與關閉
    public void ShowPanel(bool flag)
    {
        // Hiding moves the panel to y = -6000 instead of deactivating it, so Update and the event
        // handlers keep running while the shop dialog is open.
        if (flag)
        {
            transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        else
        {
            transform.localPosition = new Vector3(0f, -6000f, 0f);
        }
    }

    // 增加次數按鈕事件
    void AddBattleBtnDelegate(GameObject tObj)
    {
        ShowPopUps();
    }

    private void ShowPopUps()
    {
        // Buying extra attempts needs this VIP benefit; without it a tip is shown and no confirm
        // appears. The add button and the onPVPShowPopUp event both reach this method.
        if (!PlayerInfoDataTool.FindVip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_ArenaAttackNum))
        {
            PlayerInfoDataTool.ShowTip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_ArenaAttackNum);
            return;
        }

        string popupString = PlayerInfoDataTool.PoupUpVipBuyItemNeedMoney(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_ArenaAttackNum);

        // The confirm text carries the price, and the purchase is sent only when AddArenaBattleNum
        // receives OK.
        PanelManagerCtrl.ShowConfirm(popupString, AddArenaBattleNum);
    }

    void AddArenaBattleNum(PopupEndResult Result)
    {
        if (Result == PopupEndResult.OK)
        {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BuyPvpNum(0));
        }
    }

    // 重設按鈕事件
    void ResetBtnDelegate(GameObject tObj)
    {
        // The message shows the fixed gold cost GameEnum.PVPResetCoolDownGold. On OK, ResetCD
        // sends the skip request, and the reply arrives as onSkipPvPCooldown, which runs
        // InitReset.
        string str = string.Format(StringLoc.Loc("tResetCD"), GameEnum.PVPResetCoolDownGold);
        PanelManagerCtrl.ShowConfirm(str, ResetCD);
    }

    void ResetCD(PopupEndResult Result)
    {
        if (Result == PopupEndResult.OK)
        {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SkipPvPCooldownRequest());
        }
    }

    // 挑戰按鈕事件
    void ChallengeBtnDelegate(GameObject tObj)
    {
        // First step of a challenge; the reply raises onCreatePVPRoom, which continues in
        // OnCreatePVPRoom.
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.CreatePvPGame());
    }

    void OnNoEnoughGold()
    {
        PlayerInfoDataTool.OnNoEnoughGold();
    }

    #endregion Btn Delegate
}
