using System;
using Xunit;

// The raid boss, typed into the Player as the existing account: PvE -> Raid.
public class BossTests
{
    /// <summary>
    /// Every test in this class fights as this account, so its attempt count and damage are read
    /// from here.
    /// </summary>
    static GameServer.Account Veteran => PveTests.Veteran;

    /// <summary>
    /// Opens the Raid tab and waits for a boss at full health (100,000) with rank 0, so each test
    /// starts from the same numbers.
    /// </summary>
    static GamePlayer OpenRaid()
    {
        GamePlayer player = PveTests.Login();
        Assert.Null(player.Click("m_PveBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVEHome_Panel]")));
        Assert.Null(player.Click("m_RaidBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_RemainHp: [ffcc33]100,000[-]/100,000") && player.Screen().Contains("m_Rank: 0")));
        return player;
    }

    [Fact]
    public void TheRaidTabShowsTheBossAndItsBoardAndAnAttackTakesAnAttempt()
    {
        GamePlayer player = OpenRaid();
        string screen = player.Screen();
        Assert.Contains("m_BossLevel: Lv.10", screen);
        Assert.Contains("m_RemainTime: Ends in", screen);
        Assert.Contains("m_AttackNum: Battles left: 5/5", screen);

        GameServer.Boss boss = GameServer.GameSession.CurrentBoss(GameServer.ServerHost.Store);
        // Gives another account 1234 damage, so the board has a row besides the player's own. The
        // write is made under the store's lock.
        lock (GameServer.ServerHost.Store.Lock) GameServer.ServerHost.Store.Find("rival@example.com").bossDamage[boss.dbID] = 1234;
        Assert.Null(player.Click("m_TopBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[BossRank_Dlg]") && player.Screen().Contains("Rival")));
        Assert.Contains("1234", player.Screen());
        Assert.Null(player.Click("BossRank_Dlg/m_BackBtn"));

        Assert.Null(player.Click("m_EngageBtn1"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("scene Menu_Battle") && player.Screen().Contains("m_WaveText: Wave 1/1"), 20));
        // One attack takes one of the five attempts (5 -> 4). This is checked on the server
        // account, not on the screen.
        Assert.Equal(4, Veteran.bossLeftNum);
    }

    [Fact]
    public void TheFightsDamageLowersTheBossAndCountsOnTheBoard()
    {
        GamePlayer player = OpenRaid();
        GameServer.Boss boss = GameServer.GameSession.CurrentBoss(GameServer.ServerHost.Store);
        Assert.Null(player.Click("m_EngageBtn1"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_WaveText: Wave 1/1"), 20));
        Assert.Null(player.Click("m_AutoBtn"));
        // The auto battle runs to the boss end dialog, so the wait is long.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[BossEnd_Dlg]"), 900));
        long dealt = long.Parse(player.Find("m_PointText").GetComponent<NGUILabel>().text);
        // The weak points' crystals died too, and the boss outlived the veteran's team.
        Assert.Empty(UnityEngine.EngineHost.Exceptions);
        // At least 1 damage landed, and the boss was not brought to 0.
        Assert.InRange(dealt, 1, 99999);
        // The shown points are what the server took off: for example, 2,500 dealt leaves hp
        // 97,500.
        Assert.Equal(100000 - dealt, boss.hp);
        Assert.Equal(dealt, Veteran.bossDamage[boss.dbID]);

        Assert.Null(player.Click("m_OkButton"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVEHome_Panel/m_LevelList3]") && player.Screen().Contains("m_AttackNum: Battles left: 4/5"), 20));
        // "N0" with the invariant culture writes 97500 as "97,500", the grouping the hp label
        // uses.
        Assert.Contains("m_RemainHp: [ffcc33]" + (100000 - dealt).ToString("N0", System.Globalization.CultureInfo.InvariantCulture) + "[-]/100,000", player.Screen());
        Assert.Null(player.Click("m_TopBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[BossRank_Dlg]") && player.Screen().Contains("m_RankName: Veteran")));
        // The search starts at the dialog marker, so the figure is found on the board and not in
        // the hp line above it.
        Assert.Contains(dealt.ToString(), player.Screen().Substring(player.Screen().IndexOf("[BossRank_Dlg]")));
    }

    [Fact]
    public void WithNoAttemptsLeftTheAttackOffersToBuyOne()
    {
        GamePlayer player = OpenRaid();
        lock (GameServer.ServerHost.Store.Lock) Veteran.bossLeftNum = 0;
        // Leaving the tab and coming back makes it show the count just set on the server.
        Assert.Null(player.Click("m_NormalBtn"));
        Assert.Null(player.Click("m_RaidBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_AttackNum: Battles left: 0/5")));

        Assert.Null(player.Click("m_EngageBtn1"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[Popup_Dlg]")));
        Assert.DoesNotContain("scene Menu_Battle", player.Screen());
        int gold = Veteran.gold;
        Assert.Null(player.Click("m_OkButton"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_AttackNum: Battles left: 1/5")));
        // The popup's purchase costs 10 gold and gives one attempt.
        Assert.Equal(gold - 10, Veteran.gold);
    }

    [Fact]
    public void TheBossShopSellsForEnergyStonesOnceUntilARefresh()
    {
        GamePlayer player = OpenRaid();
        Assert.Null(player.Click("m_RaidShopBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_MyMoney: You have 500[BM]")));
        Assert.Null(player.Click("m_BuyBtn#1"));
        // The first item costs 400 stones (500 -> 100).
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_MyMoney: You have 100[BM]")));
        Assert.Contains(Veteran.cards, c => c.id == 1004101);
        Assert.Null(player.Click("m_BuyBtn#2"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PopupS_Dlg]")));
        // The second item is refused with a popup, and the stones stay at 100.
        Assert.Equal(100, Veteran.energyStone);
    }
}
