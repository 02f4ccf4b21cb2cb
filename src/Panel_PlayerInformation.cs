/*
 * Shows the player's profile dialog: nickname, level and experience, VIP level, energy with two
 * recovery timers, coin and diamond balances, soul count, daily boss and arena attempts,
 * collection progress, month-card days and the synced clock. Start wires every button and
 * subscribes six handlers to MenuObject events, and OnDestroy removes the same six. Init fills
 * every label once from PlayerInfomation.Instance, and later events redraw only energy, money,
 * boss and arena rows. Each frame Update redraws the clock and both energy timers; the full-refill
 * timer reads NextTime, which CalEnergy stores whenever energy is redrawn. Purchase buttons pass a
 * VIP check, a confirm popup and a server request, and navigation buttons close this dialog before
 * opening another.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//玩家信息
public class Panel_PlayerInformation : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_PlayerID;//玩家ID
    [SerializeField]
    private NGUILabel m_Level;//等级
    [SerializeField]
    private NGUILabel m_VipLv;//VIP等级
    [SerializeField]
    private XUIButton m_VipAddBtn;//VIP新增按钮
    [SerializeField]
    private XUIButton m_PermissionViewBtn;//权限查看按钮
    [SerializeField]
    private NGUILabel m_Energy;//体力
    [SerializeField]
    private XUIButton m_EnergyAddBtn;//体力新增按钮
    [SerializeField]
    private NGUILabel m_OnePointTime;//回复一点所需时间
    [SerializeField]
    private NGUILabel m_AllTime;//体力全部回满所需时间
    [SerializeField]
    private NGUILabel m_Coin;//金币
    [SerializeField]
    private XUIButton m_AddCoinBtn;//金币新增按钮
    [SerializeField]
    private NGUILabel m_Gold;//钻石
    [SerializeField]
    private XUIButton m_AddGoldBtn;//钻石新增按钮
    [SerializeField]
    private NGUILabel m_SkillPoint;//技能点
    [SerializeField]
    private XUIButton m_SkillHelpBtn; //技能点帮助按钮
    [SerializeField]
    private NGUILabel m_Boss;//Boss次数
    [SerializeField]
    private XUIButton m_BossAddBtn; //Boss新增按钮
    [SerializeField]
    private NGUILabel m_ArenaCD;//竞技场CD时间
    [SerializeField]
    private XUIButton m_ArenaCDADDBtn; //竞技场CD时间新增按钮
    [SerializeField]
    private NGUILabel m_Demon;//恶魔图鉴
    [SerializeField]
    private XUIButton m_DemonLookBtn;//恶魔图鉴查询按钮
    [SerializeField]
    private NGUILabel m_MonthlyCard;//月卡时间
    [SerializeField]
    private XUIButton m_MonthlyCardAddBtn;//月卡添加时间
    [SerializeField]
    private NGUILabel m_UTC;//UTC时间
    [SerializeField]
    private XUIButton m_CloseBtn;//关闭按钮

    [SerializeField]
    private NGUILabel m_ArenaMoney;//竞技场战勋
    [SerializeField]
    private NGUILabel m_LIslandMoney;//荒岛小船
    [SerializeField]
    private NGUILabel m_RaidBossMoney;//世界Boss战勋

    [SerializeField]
    private NGUISlider m_Exp;//经验
    [SerializeField]
    private NGUILabel m_ExpText;//经验数值


    /// <summary>
    /// Moment the energy bar will be full, on the same scale as EnergyUpdateTime; zero means energy
    /// is already at or above the cap. CalEnergy writes it and onEnergyTimeUpdate1 turns it into
    /// the refill countdown.
    /// </summary>
    private int NextTime;//体力下次恢复时间

    private void Start()
    {
        m_VipAddBtn.AddClickDelegate(VipBtnDelegate);
        m_PermissionViewBtn.AddClickDelegate(PermissionViewBtnDelegate);
        m_EnergyAddBtn.AddClickDelegate(EnergyAddBtnDelegate);
        m_AddCoinBtn.AddClickDelegate(AddCoinBtnDelegate);
        m_AddGoldBtn.AddClickDelegate(AddGoldBtnDelegate);
        m_SkillHelpBtn.AddClickDelegate(SkillHelpBtnDelegate);
        m_BossAddBtn.AddClickDelegate(BossAddBtnDelegate);
        m_ArenaCDADDBtn.AddClickDelegate(ArenaCDADDBtnDelegate);
        m_DemonLookBtn.AddClickDelegate(DemonLookBtnDelegate);
        m_MonthlyCardAddBtn.AddClickDelegate(MonthlyCardAddBtnDelegate);
        m_CloseBtn.AddClickDelegate(CloseBtnDelegate);

        // These subscriptions last as long as the panel; OnDestroy has to remove each one, or
        // MenuObject would keep invoking handlers that touch this destroyed panel's labels.
        MenuObject.Instance.onEnergyUpdate += onEnergyUpdate;
        MenuObject.Instance.onMoneyUpdate += onMoneyUpdate;
        MenuObject.Instance.onUpdateBossLeftNum += onUpdateBossLeftNum;
        MenuObject.Instance.OnUpdatePvpLeftNum += InitPvPLeftNum;
        MenuObject.Instance.OnNoEnoughGold += OnNoEnoughGold;
        MenuObject.Instance.onCloseDlg += OnCloseDlg;

        // Init fills every label, and its energy update sets NextTime, which Update reads from the
        // first frame on.
        Init();
    }

    private void OnDestroy()
    {
        MenuObject.Instance.onEnergyUpdate -= onEnergyUpdate;
        MenuObject.Instance.onMoneyUpdate -= onMoneyUpdate;
        MenuObject.Instance.onUpdateBossLeftNum -= onUpdateBossLeftNum;
        MenuObject.Instance.OnUpdatePvpLeftNum -= InitPvPLeftNum;
        MenuObject.Instance.OnNoEnoughGold -= OnNoEnoughGold;
        MenuObject.Instance.onCloseDlg -= OnCloseDlg;
    }

    private void Update()
    {
        // The synced time is padded to two digits per field, e.g. 9:05:03 becomes "09:05:03", and
        // is rebuilt every frame.
        DateTime dt = SyncTime.GetSystemTime();
        m_UTC.text = string.Format("{0:00}:{1:00}:{2:00}", dt.Hour, dt.Minute, dt.Second);
        // The single-point timer runs first, then the full-refill timer, which only reads NextTime
        // and does not recalculate it.
        onEnergyTimeUpdate();
        onEnergyTimeUpdate1();
    }

    /// <summary>
    /// 请求关闭个人信息弹框
    /// </summary>
    private void OnCloseDlg()
    {
        // Destroys the dialog by this GameObject's name, while the close button and navigation
        // handlers use the fixed name "PlayerInformation_Dlg".
        PanelManagerCtrl.DestroyDialog(this.gameObject.name);
    }

    /// <summary>
    /// 体力回满时间计时器
    /// </summary>
    private void onEnergyTimeUpdate1()
    {
        if (m_AllTime != null)
        {
            // NextTime of zero means full energy, so the tLeftTime03 format gets 0, 0, 0 instead
            // of a computed span.
            if (NextTime == 0)
            {
                m_AllTime.text = string.Format(StringLoc.Loc("tLeftTime03"), 0, 0, 0);
            }
            else
            {
                // Formatting of the remaining time until NextTime is handed to
                // PlayerInfoDataTool.LeftTime03.
                m_AllTime.text = PlayerInfoDataTool.LeftTime03(NextTime);
            }
        }
    }

    /// <summary>
    /// 计算体力剩余全部回复时间
    /// </summary>
    private void CalEnergy()
    {
        // Energy at or above the cap, over-cap values included, clears NextTime so the refill
        // timer shows zeros.
        if(PlayerInfomation.Instance.EnergyMax<=PlayerInfomation.Instance.Energy)
        {
            NextTime = 0;
            return;
        }
        // Number of missing points; at least 1 here, because the full case has already returned.
        int Energy = PlayerInfomation.Instance.EnergyMax - PlayerInfomation.Instance.Energy;

        // NextTime is the moment the bar becomes full. EnergyUpdateTime is when the next single
        // point arrives, and each further missing point adds 300 more. Example: 3 missing points
        // gives EnergyUpdateTime + 600. This is computed whenever energy is shown.
        Energy = (Energy-1) * 300;
        NextTime = Energy + (int)PlayerInfomation.Instance.EnergyUpdateTime;
    }

    private void Init()
    {
        // fPlayerID is a localized format string that receives the nickname.
        m_PlayerID.text = string.Format(StringLoc.Loc("fPlayerID"), PlayerInfomation.Instance.NickName);
        m_PlayerID.FitLabel();

        // Each refresher runs once here; only energy, money, boss and arena rows are re-run later
        // by events, so level, VIP, soul, currencies, collection and month card keep their opening
        // values while the dialog stays open.
        OnUpdateLV();
        onVipUpdate();
        onEnergyUpdate();
        onMoneyUpdate();
        OnArenaMoney();
        OnLostIsland();
        OnRaidBoss();
        onSoulUpdate();
        onUpdateBossLeftNum();
        InitPvPLeftNum();
        onDemon();
        onMonthlyCard();
    }

    /// <summary>
    /// 刷新经验
    /// </summary>
    private void OnUpdateLV()
    {
        m_Level.text = string.Format(StringLoc.Loc("fLV"), PlayerInfomation.Instance.Level);
        // Fraction of the level filled, computed in floats, e.g. EXP 30 of NeedExp 120 gives 0.25;
        // integer division would give 0 for anything below the threshold.
        m_Exp.sliderValue = ((float)PlayerInfomation.Instance.EXP / (float)PlayerInfomation.Instance.NeedExp);
        m_ExpText.text = string.Format(StringLoc.Loc("fExpText"), PlayerInfomation.Instance.EXP, PlayerInfomation.Instance.NeedExp);
    }

    /// <summary>
    /// 更新Boss剩余次数
    /// </summary>
    private void onUpdateBossLeftNum()
    {
        // Remaining boss attempts are shown against GameEnum.BossLeftNumMax through the fBoss
        // format.
        m_Boss.text = string.Format(StringLoc.Loc("fBoss"), PlayerInfomation.Instance.BossLeftNum, GameEnum.BossLeftNumMax);

        // The buy button appears only once attempts are used up, at zero or below, and is hidden
        // otherwise, so a purchase is never offered while attempts remain.
        if (PlayerInfomation.Instance.BossLeftNum <= 0)
        {
            NGUITools.SetActive(m_BossAddBtn.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(m_BossAddBtn.gameObject, false);
        }
    }

    /// <summary>
    /// 竞技场战勋
    /// </summary>
    private void OnArenaMoney()
    {
        m_ArenaMoney.text = PlayerInfomation.Instance.pvpMoney.ToString();
    }

    /// <summary>
    /// 荒岛小船
    /// </summary>
    private void OnLostIsland()
    {
        m_LIslandMoney.text = PlayerInfomation.Instance.LostIslandMoney.ToString();
    }

    /// <summary>
    /// 世界Boss战勋
    /// </summary>
    private void OnRaidBoss()
    {
        m_RaidBossMoney.text = PlayerInfomation.Instance.BossMoney.ToString();
    }

    /// <summary>
    /// 刷新VIP等级
    /// </summary>
    private void onVipUpdate()
    {
        m_VipLv.text = string.Format("{0}", PlayerInfomation.Instance.VIPLevel);
    }

    /// <summary>
    /// 刷新灵魂
    /// </summary>
    private void onSoulUpdate()
    {
        m_SkillPoint.text = PlayerInfomation.Instance.Soul.ToString();
    }

    /// <summary>
    /// 刷新月卡时间
    /// </summary>
    private void onMonthlyCard()
    {
        // A negative day count is shown as 0 days.
        if (PlayerInfomation.Instance.MonthCardLeftDay < 0)
        {
            m_MonthlyCard.text = string.Format(StringLoc.Loc("tMonthlycard"), 0);
        }
        else
        {
            m_MonthlyCard.text = string.Format(StringLoc.Loc("tMonthlycard"), PlayerInfomation.Instance.MonthCardLeftDay);
        }
    }

    /// <summary>
    /// 生物数量
    /// </summary>
    private void onDemon()
    {
        // Counts distinct card groups the player owns, skipping cards below rarity 2 and
        // fragments; the dictionary serves as a set whose values equal their keys.
        Dictionary<int, int> tem1 = new Dictionary<int, int>();
        foreach (KeyValuePair<int, CardInfo> kVP in PlayerInfomation.Instance.CardData)
        {
            int key = kVP.Key;
            CardInfo cardInfo = kVP.Value;
            if (cardInfo.Data.Rarity < 2 || cardInfo.IsFragment)
            {
                continue;
            }
            // The group number is the thousands field of the ID, e.g. ID 1234567 gives 1234 and
            // then 234, so IDs differing only in their last three digits share a group.
            int k = cardInfo.ID / 1000;
            k %= 1000;
            if (!tem1.ContainsKey(k))
            {
                tem1.Add(k, k);
            }
        }
        Dictionary<int, int> tem = new Dictionary<int, int>();
        // The same grouping over the whole card catalog, with rarity 1 and below skipped, gives
        // the total number of groups.
        foreach (KeyValuePair<int, CardData> kVP in DataManager.Instance.CardData)
        {
            int key = kVP.Key;
            CardData Data = kVP.Value;

            int k = key / 1000;
            k %= 1000;
            if (Data.Rarity <= 1)
            {
                continue;
            }
            // Only the first key seen for each group is stored and checked; a first key not ending
            // in 0 is logged with Debug.LogError but is still counted.
            if (!tem.ContainsKey(k))
            {
                if (key % 10 != 0)
                {
                    Debug.LogError("ID:" + key);
                }
                tem.Add(k, key);
            }
        }

        // tDomon receives the owned group count, then the catalog group count, e.g. 12 and 40.
        m_Demon.text = string.Format(StringLoc.Loc("tDomon"), tem1.Count, tem.Count);
    }

    /// <summary>
    /// 刷新竞技场次数
    /// </summary>
    private void InitPvPLeftNum()
    {
        // Remaining arena attempts are shown against GameEnum.PVPAttackNum; the buy button follows
        // the boss row's rule and is visible only at zero or below.
        m_ArenaCD.text = string.Format(StringLoc.Loc("fArenaCD"), PlayerInfomation.Instance.pvpLeftNum, GameEnum.PVPAttackNum);

        if (PlayerInfomation.Instance.pvpLeftNum <= 0)
        {
            NGUITools.SetActive(m_ArenaCDADDBtn.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(m_ArenaCDADDBtn.gameObject, false);
        }
    }

    /// <summary>
    /// 刷新金币信息
    /// </summary>
    private void onMoneyUpdate()
    {
        m_Gold.text = PlayerInfomation.Instance.Gold.ToString();
        m_Coin.text = PlayerInfomation.Instance.Coin.ToString();
    }

    /// <summary>
    /// 刷新回复时间
    /// </summary>
    private void onEnergyTimeUpdate()
    {
        // With full energy the per-point timer shows a fixed 00:05:00 instead of a countdown.
        if (PlayerInfomation.Instance.Energy >= PlayerInfomation.Instance.EnergyMax)
        {
            m_OnePointTime.text = "00:05:00";
            return;
        }
         
        string strTime = SyncTime.Now.ToString("HH:mm");
        int value = PlayerInfomation.Instance.EnergyMax - PlayerInfomation.Instance.Energy;

        // Time left until EnergyUpdateTime, when the next single point arrives; a moment already
        // past gives a negative span, which is shown as 00:00:00.
        TimeSpan t5 = SyncTime.GetLeftTime(PlayerInfomation.Instance.EnergyUpdateTime);
        if (t5.TotalSeconds < 0)
        {
            strTime = "00:00:00";
        }
        else
        {
            // Only the Hours, Minutes and Seconds fields are used, e.g. 4 minutes 7 seconds left
            // gives 00:04:07.
            strTime = string.Format("{0:00}:{1:00}:{2:00}", t5.Hours, t5.Minutes, t5.Seconds);
        }

        m_OnePointTime.text = strTime;
    }

    /// <summary>
    /// 更新体力
    /// </summary>
    private void onEnergyUpdate()
    {
        // Redraws "current/max", e.g. "37/120", then recomputes NextTime; because this handler is
        // attached to onEnergyUpdate, the refill target moves with each energy change event.
        m_Energy.text = PlayerInfomation.Instance.Energy.ToString() + "/" + PlayerInfomation.Instance.EnergyMax.ToString();
        CalEnergy();
    }

    /// <summary>
    /// Vip加成按钮
    /// </summary>
    private void VipBtnDelegate(GameObject tObj)
    {
    }

    /// <summary>
    /// 权限查看按钮
    /// </summary>
    private void PermissionViewBtnDelegate(GameObject tObj)
    {
        // Closes this dialog before opening VIPInfo_Dlg, then passes the VIP panel the name of the
        // dialog it came from through Set.
        PanelManagerCtrl.DestroyDialog("PlayerInformation_Dlg");
        PanelManagerCtrl.ShowDialog("VIPInfo_Dlg");
        //向弹框传递变量
        Panel_VIPInfo PlayerInfoCtrl = PanelManagerCtrl.GetDialogComponent<Panel_VIPInfo>("VIPInfo_Dlg");
        PlayerInfoCtrl.Set("PlayerInformation_Dlg");
    }

    /// <summary>
    /// 体力添加按钮
    /// </summary>
    private void EnergyAddBtnDelegate(GameObject tObj)
    {
        OnPopUpEnergy();
    }

    private void OnPopUpEnergy()
    {
        //体力购买检测
        if (PlayerInfoDataTool.FindVip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_BuyHopeNum) == false)
        {
            PlayerInfoDataTool.ShowTip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_BuyHopeNum);
            return;
        }
        // The confirm text with the price comes from PlayerInfoDataTool, and AddHopeNum receives
        // the result when the popup closes.
        string tContent = PlayerInfoDataTool.PoupUpVipBuyItemNeedMoney(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_BuyHopeNum);
        PanelManagerCtrl.ShowConfirm(tContent, AddHopeNum);
    }

    private void AddHopeNum(PopupEndResult Result)
    {
        // Only OK sends the request; ShowWait puts up the wait indicator before the message goes
        // out.
        if (Result == PopupEndResult.OK)
        {
            //显示等待圈
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BuyHopeReq());
        }
    }

    /// <summary>
    /// 金币新增
    /// </summary>
    private void AddCoinBtnDelegate(GameObject tObj)
    {
        // Coin top-up closes this dialog and opens TouchStone_Dlg.
        PanelManagerCtrl.DestroyDialog("PlayerInformation_Dlg");
        PanelManagerCtrl.ShowDialog("TouchStone_Dlg");
    }

    /// <summary>
    /// 钻石新增
    /// </summary>
    private void AddGoldBtnDelegate(GameObject tObj)
    {
        PanelManagerCtrl.DestroyDialog("PlayerInformation_Dlg");
        PanelManagerCtrl.ShowDialog("Recharge_Dlg");
    }

    /// <summary>
    /// 技能点
    /// </summary>
    private void SkillHelpBtnDelegate(GameObject tObj)
    {
        PanelManagerCtrl.DestroyDialog("PlayerInformation_Dlg");
        // Opens the PVE home panel, then sets the static DefaultMapType to eWashStone for
        // Panel_HomePve to read.
        PanelManagerCtrl.BringIn("PVEHome_Panel", SwitchType.None);
        Panel_HomePve.DefaultMapType = HomeMapType.eWashStone;
    }

    /// <summary>
    /// Boss新增
    /// </summary>
    private void BossAddBtnDelegate(GameObject tObj)
    {
        OnPopUp();
    }

    private void OnPopUp()
    {
        // Same gate as energy buying, checked against eVIPTYPE_BossBuyNum; without the VIP right
        // only the tip is shown.
        if (PlayerInfoDataTool.FindVip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_BossBuyNum) == false)
        {
            PlayerInfoDataTool.ShowTip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_BossBuyNum);
            return;
        }

        string tContent = PlayerInfoDataTool.PoupUpVipBuyItemNeedMoney(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_BossBuyNum);

        PanelManagerCtrl.ShowConfirm(tContent, AddBossNum);
    }

    private void AddBossNum(PopupEndResult Result)
    {
        if (Result == PopupEndResult.OK)
        {
            //显示等待圈
            PanelManagerCtrl.ShowWait();
            // On OK the boss purchase is sent as BuyBossNum with argument 0.
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BuyBossNum(0));
        }
    }

    /// <summary>
    /// 竞技场新增
    /// </summary>
    private void ArenaCDADDBtnDelegate(GameObject tObj)
    {
        ShowPopUps();
    }

    private void ShowPopUps()
    {
        // Same gate again, using eVIPTYPE_ArenaAttackNum for extra arena attempts.
        if (PlayerInfoDataTool.FindVip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_ArenaAttackNum) == false)
        {
            PlayerInfoDataTool.ShowTip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_ArenaAttackNum);
            return;
        }

        string tContent = PlayerInfoDataTool.PoupUpVipBuyItemNeedMoney(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_ArenaAttackNum);

        PanelManagerCtrl.ShowConfirm(tContent, AddArenaBattleNum);
    }

    private void AddArenaBattleNum(PopupEndResult Result)
    {
        if (Result == PopupEndResult.OK)
        {
            //显示等待圈
            PanelManagerCtrl.ShowWait();
            // On OK the arena purchase is sent as BuyPvpNum with argument 0.
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BuyPvpNum(0));
        }
    }

    /// <summary>
    /// 恶魔图鉴
    /// </summary>
    private void DemonLookBtnDelegate(GameObject tObj)
    {
        PanelManagerCtrl.DestroyDialog("PlayerInformation_Dlg");
        PanelManagerCtrl.BringIn("CardBagColleciton_Panel", SwitchType.None);
    }

    /// <summary>
    /// 月卡新增
    /// </summary>
    private void MonthlyCardAddBtnDelegate(GameObject tObj)
    {
        // The month card top-up opens the same Recharge_Dlg as the diamond button.
        PanelManagerCtrl.DestroyDialog("PlayerInformation_Dlg");
        PanelManagerCtrl.ShowDialog("Recharge_Dlg");
    }

    private void CloseBtnDelegate(GameObject tObj)
    {
        PanelManagerCtrl.DestroyDialog("PlayerInformation_Dlg");
    }

    private void OnNoEnoughGold()
    {
        // Raised through MenuObject.OnNoEnoughGold; handling is left entirely to
        // PlayerInfoDataTool.
        PlayerInfoDataTool.OnNoEnoughGold();
    }
}
