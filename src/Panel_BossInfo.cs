/*
 * Shows one boss: health text and bar, weakness icons, coloured name, level, a countdown, and a
 * leaderboard of three rows plus the player's own row. Set fills the view from an SBossInfo.
 * Update then switches every frame between the not-started and running views, and once the end
 * time passes it requests the boss list again. onGetWorldBoss calls Set and then asks for the kill
 * leaderboard, which onLeaderBoard draws. The three engage buttons pick an attack type and send
 * KillBoss, or offer a VIP purchase when no boss attempts are left. Event subscriptions made in
 * Start are removed in OnDestroy.
 */
using LogicModule;
using SmallObjectPool;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Panel_BossInfo : MonoBehaviour
{
    [SerializeField]
    private NGUITexture m_Icon;

    [SerializeField]
    private ModelUI m_ModelHolder;

    [SerializeField]
    private NGUILabel m_BossLevel;

    [SerializeField]
    private NGUILabel m_BossName;

    [SerializeField]
    private NGUILabel m_RemainHp;

    [SerializeField]
    private NGUISlider m_RemainHpBar;

    [SerializeField]
    private NGUILabel m_RemainTime;

    [SerializeField]
    private List<NGUISprite> m_WeakIcon;

    [SerializeField]
    private List<LeaderboardItem> m_LeaderboardItems;

    [SerializeField]
    private XUIButton m_RankButton;

    [SerializeField]
    private XUIButton m_CloseButton;

    [SerializeField]
    private XUIButton m_EngageBtn1;

    [SerializeField]
    private XUIButton m_EngageBtn2;

    [SerializeField]
    private XUIButton m_EngageBtn3;

    [SerializeField]
    private NGUILabel m_EngageLabel2;

    [SerializeField]
    private XUIButton m_Rule;

    [SerializeField]
    private XUIButton m_TopBtn;

    [SerializeField]
    private UnityEngine.GameObject m_InfoObj;

    [SerializeField]
    private UnityEngine.GameObject m_UnstartInfoObj;

    [SerializeField]
    private NGUILabel m_StartTime;

    /// <summary>
    /// Null until Set runs, and set back to null after the end-time request. Update does nothing
    /// while it is null.
    /// </summary>
    private SBossInfo m_BossInfo;

    /// <summary>
    /// Starts as the normal attack type. Each engage button changes it before On_SelectFriend sends
    /// it with KillBoss.
    /// </summary>
    EBossAttackType m_eBossAttackType;
    // Use this for initialization
    void Start()
    {
        m_CloseButton.AddClickDelegate(ClickCloseDelegate);

        int tRandom = (int)(UnityEngine.Random.value * 5f);
        m_EngageBtn1.AddClickDelegate(EngageDelegate1);
        m_EngageBtn2.AddClickDelegate(EngageDelegate2);
        m_EngageBtn3.AddClickDelegate(EngageDelegate3);

        m_TopBtn.AddClickDelegate(TopDelegate);

        m_eBossAttackType = new EBossAttackType((int)EBossAttackType.eAttackType_Normal);
        foreach (var item in m_LeaderboardItems)
        {
            // Rows stay empty until onLeaderBoard fills them.
            item.MakeEmpty();
        }

        MenuObject.Instance.onGetWorldBoss += onGetWorldBoss;
        MenuObject.Instance.onGetBossLeaderboard += onLeaderBoard;
        MenuObject.Instance.OnNoEnoughGold += OnNoEnoughGold;

        Init();
    }

    void Init()
    { 
    }

    void OnDestroy()
    {
        MenuObject.Instance.onGetWorldBoss -= onGetWorldBoss;
        MenuObject.Instance.onGetBossLeaderboard -= onLeaderBoard;
        MenuObject.Instance.OnNoEnoughGold -= OnNoEnoughGold;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_BossInfo != null)
        {
            // The boss has started once the time left until startTime is zero or negative.
            if (SyncTime.GetLeftTime(m_BossInfo.startTime).TotalSeconds <= 0)
            {
                NGUITools.SetActive(m_InfoObj, true);
                NGUITools.SetActive(m_UnstartInfoObj, false);

                var leftTime = SyncTime.GetLeftTime(m_BossInfo.endTime);
                if (leftTime.TotalSeconds < 0)
                {
                    // ResetBossList
                    CS_Main.Instance.g_commModule.SendMessageByGameProtocol(
                        ProtocolGame_SendRequest.GetBossList());
                    PanelManagerCtrl.ShowWait();

                    // Clearing the boss stops Update from sending the boss-list request again on
                    // later frames.
                    m_BossInfo = null;
                }
                else
                {
                    m_RemainTime.text =
                        string.Format(StringLoc.Loc("fRemainTimeBoss"),
                            leftTime.Hours, leftTime.Minutes,leftTime.Seconds);
                }
            }
            else
            {
                NGUITools.SetActive(m_InfoObj, false);
                NGUITools.SetActive(m_UnstartInfoObj, true);

                // While the boss has not started, the countdown runs toward startTime instead of
                // endTime.
                var leftTime = SyncTime.GetLeftTime(m_BossInfo.startTime);
                m_StartTime.text = string.Format(StringLoc.Loc("fStartTimeBoss"),
                        leftTime.Hours, leftTime.Minutes,leftTime.Seconds);
            }
            
        }
    }

    public void Set(SBossInfo bossInfo)
    {
        m_BossInfo = bossInfo;

        MonsterData monsterData = DataManager.Instance.MonsterData[bossInfo.bossID];
        CardData cardData = DataManager.Instance.CardData[monsterData.CardID];

        {
            // Below 20% remaining the numbers use the ff0000 colour tag, otherwise ffcc33. For
            // example, 150 of 1000 gives 0.15, so the text is red. The #,# format groups digits,
            // e.g. 1234567 as 1,234,567 under a comma-grouping culture.
            float healthRate = (float)bossInfo.leftHP / (float)monsterData.HP;
            if (healthRate < 0.2f)
            {
                m_RemainHp.text = string.Format("[ff0000]{0:#,#}[-]/{1:#,#}", bossInfo.leftHP, monsterData.HP);
            }
            else
            {
                m_RemainHp.text = string.Format("[ffcc33]{0:#,#}[-]/{1:#,#}", bossInfo.leftHP, monsterData.HP);
            }
        }

        // Same fraction as healthRate, e.g. 250 / 1000 sets the slider to 0.25.
        m_RemainHpBar.sliderValue = (float)bossInfo.leftHP / (float)monsterData.HP;

        // i carries over from the first loop into the second. With 2 weaknesses and 4 icons, icons
        // 0 and 1 get sprites and icons 2 and 3 are disabled. m_WeakIcon needs at least
        // Param.Count entries.
        int i = 0;
        for (; i < monsterData.Param.Count; ++i)
        {
            m_WeakIcon[i].spriteName = string.Format("E{0}b", monsterData.Param[i]);
        }

        for (; i < m_WeakIcon.Count; ++i)
        {
            m_WeakIcon[i].enabled = false;
        }

        ResourceManager.LoadTexture(m_Icon, GameEnum.GetSmallIcon(monsterData.CardID));

        // Index into GameEnum.BossColorString: level 2 uses 0, and every other level uses 3.
        int cIndex = 3;
        switch (monsterData.Level)
        {
            case 2:
                cIndex = 0;
                break;
            default:
                break;
        }

        InitCost();

        m_BossName.text = string.Format("{1}{0}[-]", cardData.Name, GameEnum.BossColorString[cIndex]);

        // Boss type 1 overrides the level-based colour with worldBossColor.
        if (m_BossInfo.bossType.Get() == 1)
        {
            m_BossName.text = string.Format("{1}{0}[-]", cardData.Name, GameEnum.worldBossColor);
        }

        m_BossLevel.text = string.Format(StringLoc.Loc("tLv"), bossInfo.maxLevel.ToString());
    }

    private void ClickRankDelegate(GameObject obj)
    {
    }

    private void ClickStartDelegate(GameObject obj)
    {
        // No helper is chosen here, so KillBoss is sent with an empty helper account.
        On_SelectFriend(null);
    }

    /// <summary>
    /// Opens EnergyAdd_Dlg only when the popup ended with OK.
    /// </summary>
    private void GoToEnergyAdd_Dlg(PopupEndResult res)
    {
        if (res == PopupEndResult.OK)
        {
            PanelManagerCtrl.ShowDialog("EnergyAdd_Dlg");
        }
    }

    private void On_CombatStart(int mapID)
    {
        PanelManagerCtrl.DestroyDialog("BossInfo_Dlg");
    }

    private void On_KillBossResultIsFailed(EServerErrorType result)
    {
        // When the boss-HP error comes back, the panel is moved back to the origin and stays open.
        // Any other failure closes the dialog, reactivates the current panel and moves to
        // Quest_Panel.
        if (result.Get() == (int)EServerErrorType.ePlayerBossHPNotEnough)
        {
            this.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        else
        {
            PanelManagerCtrl.DestroyDialog("BossInfo_Dlg");
            PanelManagerCtrl.CurrentPanel.gameObject.SetActive(true);

            PanelManagerCtrl.BringIn("Quest_Panel", SwitchType.Move);
        }
    }

    private void ClickCloseDelegate(GameObject obj)
    {
        // Returns to PVEHome_Panel with no transition and shows the bottom bar again.
        PanelManagerCtrl.BringIn("PVEHome_Panel", SwitchType.None);
        Panel_Top.Instance.ShowBottom(true);
    }

    private void On_SelectFriend(PlayerInfo info)
    {
        string helper = string.Empty;
        if (info != null)
        {
            helper = info.Account;
        }

        // MapID 0 is what Panel_BossEnd checks after the fight to send the player back to
        // PVEHome_Panel.
        PlayerInfomation.Instance.MapID = 0;
        // Uses m_BossInfo.dbID, so Set must have run before any engage button is pressed.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(
            ProtocolGame_SendRequest.KillBoss(m_BossInfo.dbID, helper, m_eBossAttackType));
        PanelManagerCtrl.ShowWait();
    }

    private void GoToDisciples(PopupEndResult res)
    {
        PanelManagerCtrl.DestroyDialog("BossInfo_Dlg");
        PanelManagerCtrl.CurrentPanel.gameObject.SetActive(true);

        // OK goes to Mall_Panel, and any other result goes to CardHome_Panel. Both paths first
        // close this dialog and reactivate the current panel.
        if (res == PopupEndResult.OK)
        {
            PanelManagerCtrl.BringIn("Mall_Panel", SwitchType.Move);
        }
        else
        {
            PanelManagerCtrl.BringIn("CardHome_Panel", SwitchType.Move);
        }
    }

    /// <summary>
    /// The three engage handlers differ only in the attack type they set. With zero or fewer boss
    /// attempts left, they show the purchase popup and send nothing.
    /// </summary>
    private void EngageDelegate1(GameObject fObject)
    {
        if (PlayerInfomation.Instance.BossLeftNum <= 0)
        {
            OnPopUp();
            return;
        }
        else
        {
            m_eBossAttackType.Set((int)EBossAttackType.eAttackType_Normal);
            ClickStartDelegate(fObject);
        }
    }

    private void EngageDelegate2(GameObject fObject)
    {
        if (PlayerInfomation.Instance.BossLeftNum <= 0)
        {
            OnPopUp();
            return;
        }
        else
        {
            m_eBossAttackType.Set((int)EBossAttackType.eAttackType_Double);
            ClickStartDelegate(fObject);
        }
    }

    private void TopDelegate(GameObject tObj)
    {
        PanelManagerCtrl.ShowDialog("BossRank_Dlg");
        // The component is fetched by the same name right after the dialog is shown, and receives
        // the current boss.
        PanelManagerCtrl.GetDialogComponent<Panel_BossRank>("BossRank_Dlg").Set(m_BossInfo);
    }

    private void EngageDelegate3(GameObject fObject)
    {
        if (PlayerInfomation.Instance.BossLeftNum <= 0)
        {
            OnPopUp();
            return;
        }
        else
        {
            m_eBossAttackType.Set((int)EBossAttackType.eAttackType_Three);
            ClickStartDelegate(fObject);
        }
    }

    private void OnPopUp()
    {
        // Players without the boss-purchase VIP right get a tip and no price prompt.
        if (!PlayerInfoDataTool.FindVip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_BossBuyNum))
        {
            PlayerInfoDataTool.ShowTip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_BossBuyNum);
            return;
        }

        // Get price
        string s = PlayerInfoDataTool.PoupUpVipBuyItemNeedMoney(
            PlayerInfoDataTool.VIPTYPE.eVIPTYPE_BossBuyNum);
        // The confirm dialog shows the price string, and the answer is passed to AddBossNum.
        PanelManagerCtrl.ShowConfirm(s, AddBossNum);
    }

    private void AddBossNum(PopupEndResult Result)
    {
        // Only OK sends the purchase request and shows the wait indicator.
        if (Result == PopupEndResult.OK)
        {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(
                ProtocolGame_SendRequest.BuyBossNum(0));
        }
    }

    private void onGetWorldBoss(SBossInfo info)
    {
        // Set runs first because the leaderboard request reads m_BossInfo.dbID.
        Set(info);
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(
                    ProtocolGame_SendRequest.RequestWorldBossLeaderboard(new ELeaderboardType((int)ELeaderboardType.eLeaderboardType_Kill),
                    m_BossInfo.dbID, 1, 3));
    }

    private void onLeaderBoard(
        ELeaderboardType leaderboardType, vectorPvPLeaderBoardInfos leadboard, int rank, int bossAttackHP)
    {
        // Clears the wait indicator that an earlier request left showing.
        PanelManagerCtrl.HideWait();
        for (int i = 0; i < 3; ++i)
        {
            // Rows 0–2 take the first three leaderboard entries, and any row beyond
            // leadboard.Count is emptied. With 2 entries, rows 0 and 1 are filled and row 2 is
            // emptied.
            if (i < leadboard.Count)
            {
                SPvPLeaderBoardInfo info = (SPvPLeaderBoardInfo)leadboard[i];
                m_LeaderboardItems[i].Set(info.rank, info.nickname, info.score.ToString());
            }
            else
            {
                m_LeaderboardItems[i].MakeEmpty();
            }
        }

        // Row 3 always shows the player's own rank and damage, so m_LeaderboardItems needs at
        // least four entries.
        m_LeaderboardItems[3].Set(rank, PlayerInfomation.Instance.NickName, bossAttackHP.ToString());
    }

    private void OnNoEnoughGold()
    {
        PlayerInfoDataTool.OnNoEnoughGold();
    }

    private void InitCost()
    {
        // Writes GameEnum.DoubelEngageCost into the localized label of the second engage button.
        m_EngageLabel2.text = string.Format(StringLoc.Loc("UI_EngageDam2"), GameEnum.DoubelEngageCost);
    }
}
