/*
 * Drives the client through the PvE screens as the veteran account and checks both the screen and
 * the server's stored Account. Login, OpenChapter, Stage, Tap and AutoWinThroughItsStory are the
 * shared steps; the options and arena tests call Login and Tap too. Login can change the stored
 * account under the store lock before the client logs in, so a test starts from a chosen state.
 * Tests that change the store later take the same lock. The asserted numbers follow from the
 * starting values, such as 70 energy, 5000 gold and 20 sweep tickets.
 */
using System.Linq;
using Xunit;

// The PvE map, typed into the Player as the existing account: stages, energy, sweeps, star chests.
public class PveTests
{
    /// <summary>
    /// Looks the account up on each read, so assertions see the server's current record.
    /// </summary>
    internal static GameServer.Account Veteran => GameServer.ServerHost.Store.Find("veteran@example.com");

    /// <summary>Clicks name once the screen takes input (dialogs lock it while they open); a failure tells why and shows the screen.</summary>
    internal static void Tap(GamePlayer player, string name, float maxSeconds = 5)
    {
        string why = null;
        // why keeps the text of the last failed Click, so a timeout reports the button, that
        // reason and the whole screen.
        Assert.True(player.WaitUntil(() => (why = player.Click(name)) == null, maxSeconds), name + ": " + why + "\n" + player.Screen());
    }

    /// <summary>Logs in as the veteran, or the account given (after changing the stored account), on a new server or the
    /// running one; then OpenChapter opens chapter 1 of the normal maps (Menu_PveLevel).</summary>
    internal static GamePlayer Login(System.Action<GameServer.Account> change = null, string account = "veteran@example.com", string password = "veteran1", bool sameServer = false)
    {
        var player = new GamePlayer();
        if (sameServer) player.Start(GameServer.ServerHost.Ports.GamePort, GameServer.ServerHost.Ports.HttpPort); else player.Start();
        // The change runs under the store lock before the start button is tapped, so the server
        // already holds the changed record when the client logs in.
        if (change != null) lock (GameServer.ServerHost.Store.Lock) change(GameServer.ServerHost.Store.Find(account));
        Tap(player, "m_StartUpBtn");
        Assert.True(player.WaitUntil(() => player.Find("m_UserNameInput") != null && player.Find("m_UserNameInput").activeInHierarchy));
        Assert.Null(player.Type("m_UserNameInput", account));
        Assert.Null(player.Type("m_PasswordInput", password));
        Tap(player, "m_StartBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[ServerList_Dlg]")));
        Tap(player, "m_SelectBtn");
        // Home must show with input unlocked; taps on a locked screen fail.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[Home_Panel]") && !player.Screen().Contains("(input locked)")));
        return player;
    }

    internal static GamePlayer OpenChapter(System.Action<GameServer.Account> change = null)
    {
        GamePlayer player = Login(change);
        Tap(player, "m_PveBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVEHome_Panel]")));
        Tap(player, "m_NormalBtn");
        Tap(player, "989899");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("PveSmallArea#1"), 5));
        player.Wait(1);
        return player;
    }

    /// <summary>Turns on auto in a stage's fight and plays through the story that follows the win.</summary>
    internal static void AutoWinThroughItsStory(GamePlayer player)
    {
        Tap(player, "m_AutoBtn");
        // Waits up to 200 s for the story dialog after the win, then taps through at most five
        // pages while it stays open.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[Plot_Dlg]"), 200), player.Screen());
        for (int i = 0; i < 5 && player.Screen().Contains("[Plot_Dlg]"); i++) Tap(player, "Plot_Dlg");
    }

    /// <summary>Opens a stage's details on the chapter map.</summary>
    internal static void Stage(GamePlayer player, int k)
    {
        Tap(player, "PveSmallArea#" + k);
        player.Wait(1);
    }

    [Fact]
    public void TheEventTabListsTheOpenEventUntilTheDaysEndAndItsStageStarts()
    {
        GamePlayer player = Login();
        Tap(player, "m_PveBtn");
        Tap(player, "m_EventBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_PveMapName: Harvest Festival")));
        Assert.Contains("until the end", player.Screen());
        // The event's button name ends with the Unix seconds of the next UTC midnight, matching
        // the "until the end" text: the event runs to the end of the day.
        Tap(player, "01End:" + new System.DateTimeOffset(System.DateTime.UtcNow.Date.AddDays(1)).ToUnixTimeSeconds());
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_MapName: Festival Grounds"), 5));
        player.Wait(1);
        Stage(player, 1);
        Tap(player, "m_StartBtn");
        Tap(player, "m_SelectBtn#1");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("scene Menu_Battle"), 10));
        Assert.Equal(30101, PlayerInfomation.Instance.MapID);
    }

    [Fact]
    public void AfterAWonArenaFightTheChapterMapOpensAndItsStageStarts()
    {
        GamePlayer player = PvpTests.OpenArena();
        PvpTests.ChallengeRival(player);
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVPHome_Panel]"), 300));
        Tap(player, "m_BackBtn");
        Tap(player, "m_PveBtn");
        Tap(player, "m_NormalBtn");
        Tap(player, "989899");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("PveSmallArea#1"), 5));
        player.Wait(1);
        // Reads the engine's recorded exceptions under their lock and requires that no
        // KeyNotFoundException was thrown while the chapter map opened after the arena fight.
        lock (UnityEngine.EngineHost.Exceptions) Assert.Empty(UnityEngine.EngineHost.Exceptions.OfType<System.Collections.Generic.KeyNotFoundException>());
        Stage(player, 1);
        Tap(player, "m_StartBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[GameUI]"), 10));
    }

    [Fact]
    public void AStageShowsItsCostAndStartingItTakesTheEnergyAndLoadsTheBattle()
    {
        GamePlayer player = OpenChapter();
        Stage(player, 1);
        string screen = player.Screen();
        // Stage 1 costs 5 energy, so starting it takes 70 down to 65.
        Assert.Contains("m_HopLab: 5", screen);
        Assert.Contains("Coins: 100", screen);
        Tap(player, "m_StartBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[GameUI]"), 10));
        Assert.Equal(65, Veteran.energy);
    }

    [Fact]
    public void StartingWithoutEnergyOffersToBuyEnergy()
    {
        GamePlayer player = OpenChapter();
        // With 2 energy, below the cost of 5, starting shows a popup instead of the battle scene,
        // and the stored energy stays 2.
        lock (GameServer.ServerHost.Store.Lock) Veteran.energy = 2;
        Stage(player, 1);
        Tap(player, "m_StartBtn");
        player.Wait(2);
        Assert.Contains("[Popup", player.Screen());
        Assert.DoesNotContain("scene Menu_Battle", player.Screen());
        Assert.Equal(2, Veteran.energy);
    }

    [Fact]
    public void ASweepOfAThreeStarStageGivesItsRewardsAndIsRefusedBelowThreeStars()
    {
        GamePlayer player = OpenChapter();
        // The stage's controls stand on its details, not on the chapter map.
        Assert.Equal("no button m_PurgeBtn", player.Click("m_PurgeBtn"));
        Stage(player, 1);
        Assert.DoesNotContain("m_AddBtn", player.Screen());
        Tap(player, "m_PurgeBtn");
        // Ten sweeps at once come with VIP 1.
        Assert.Contains("m_DropPureLabel: Sweep tickets: 20", player.Screen());
        Assert.DoesNotContain("m_PurgeSD10", player.Screen());
        // One sweep spends 5 energy (70 to 65) and one of the 20 tickets (item 9999, now 19), and
        // adds the stage's 10 soul for 60, in the client and on the server.
        Tap(player, "m_PurgeSD01");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[SweepReward_Dlg]")));
        Assert.Equal(65, Veteran.energy);
        Assert.Equal(19, Veteran.bank.First(i => i.id == 9999).count);
        Assert.Equal(60, PlayerInfomation.Instance.Soul); // "Soul: 10" of the stage
        Assert.Equal(60, Veteran.soul);

        // The map offers Sweep only for three stars; the server checks its own record again.
        lock (GameServer.ServerHost.Store.Lock) Veteran.stars[10101] = 2;
        // After the stored stars drop to 2, the server refuses the repeat: tickets stay 19 and
        // energy stays 65.
        Tap(player, "m_Again");
        player.Wait(1);
        Assert.Equal(19, Veteran.bank.First(i => i.id == 9999).count);
        Assert.Equal(65, Veteran.energy);
    }

    [Fact]
    public void TheRepeatOfATenTimesSweepSweepsTenTimesAgain()
    {
        // VIP 1 unlocks ten sweeps at once, and 100 energy pays for two rounds at 5 a sweep. The
        // first round takes the 20 tickets to 10; the repeat, given 20 s, takes them to 0.
        GamePlayer player = OpenChapter(a => { a.vipLevel = 1; a.energy = 100; });
        Stage(player, 1);
        Tap(player, "m_PurgeBtn");
        Tap(player, "m_PurgeSD10");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[SweepReward_Dlg]")));
        Assert.Equal(10, Veteran.bank.First(i => i.id == 9999).count);
        Tap(player, "m_Again", 20);
        Assert.True(player.WaitUntil(() => Veteran.bank.First(i => i.id == 9999).count == 0));
    }

    [Fact]
    public void TheStarChestIsClaimedOnce()
    {
        GamePlayer player = OpenChapter();
        Tap(player, "m_GiftBoxBtn");
        // The chapter starts with enough stars for the 4-star tier. After claiming, the next tier
        // shown is 8, item 8001 stands at 55, and tier 1 is recorded for chest 10100.
        Assert.Contains("4 Star Reward", player.Screen());
        Tap(player, "m_OK");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_RewardStarNum: 8")));
        Assert.Equal(55, Veteran.bank.First(i => i.id == 8001).count);
        Assert.Equal(new[] { 1 }, Veteran.starChests[10100]);
    }

    [Fact]
    public void ALockedTabIsRefusedAndTheShownTabStaysTicked()
    {
        // This account is below level 12, so the event tab is refused with that message and the
        // normal tab stays ticked.
        GamePlayer player = Login(account: "pal@example.com", password: "pal1");
        Tap(player, "m_PveBtn");
        Tap(player, "m_EventBtn");
        Assert.Contains("Events open at level 12.", player.Screen());
        Assert.Contains("m_NormalBtn [x]", player.Screen());
        Assert.Contains("m_EventBtn [ ]", player.Screen());
    }

    [Fact]
    public void TheLastStarChestTierTakesTheChestAway()
    {
        // Three stars on stage 10103, with tiers 1 and 2 already taken, leave only the 12-star
        // tier. Claiming it records a third tier and removes the chest button.
        GamePlayer player = OpenChapter(a => { a.stars[10103] = 3; a.starChests[10100] = new System.Collections.Generic.List<int> { 1, 2 }; });
        Tap(player, "m_GiftBoxBtn");
        Assert.Contains("12 Star Reward", player.Screen());
        Tap(player, "m_OK");
        Assert.True(player.WaitUntil(() => Veteran.starChests[10100].Count == 3 && !player.Screen().Contains("m_GiftBoxBtn")), player.Screen());
    }

    [Fact]
    public void AMapResetTakesThePriceThePopupNamesUpToTheVipAllowance()
    {
        // VIP 2 allows two resets of a map a day; with one taken, the next is the type 1 row of Num 2.
        GamePlayer player = Login(a => { a.vipLevel = 2; a.lastLoginDay = System.DateTime.UtcNow.ToString("yyyy-MM-dd"); a.mapCounts[20101] = 3; a.mapResets[20101] = 1; });
        Tap(player, "m_PveBtn");
        Tap(player, "m_HeroBtn");
        Tap(player, "979899");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("PveSmallArea"), 5));
        player.Wait(1);
        Stage(player, 1);
        // With lastLoginDay set to today and 3 tries used, the stage shows 0 of 3. The reset costs
        // 20 gold (5000 to 4980) and restores 3 of 3; the next reset is refused.
        Assert.Contains("Tries left today: 0/3", player.Screen());
        Tap(player, "m_AddBtn");
        Assert.Contains("Spend 20 gold to reset the tries of this map? (1 left today)", player.Screen());
        Tap(player, "m_OkButton");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("Tries left today: 3/3")));
        Assert.Equal(5000 - 20, Veteran.gold);
        Tap(player, "m_OkButton");
        Tap(player, "m_AddBtn");
        Assert.Contains("No resets left.", player.Screen());
    }

    [Fact]
    public void TheSheetsRefillTimeCountsThreeHundredSecondsAPoint()
    {
        // The point due a second ago comes at the login; the next in 300 s, the ninth missing one 8 x 300 s later.
        GamePlayer player = Login(a => { a.energy = 60; a.energyTime = GameServer.Tables.Now() - 1; });
        Tap(player, "m_InfoBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PlayerInformation_Dlg]")));
        Assert.Contains("m_Energy: 61/70", player.Screen());
        // Nine points are still missing after the one due at login: 300 s for the next plus 8 x
        // 300 s makes 2700 s, 45 minutes, shown as 00:44 once some seconds have passed.
        Assert.Contains("m_AllTime: 00:44:", player.Screen());
    }

    [Fact]
    public void AWonTutorialStageShowsItsStarsOnTheChapterAndGivesItsSoul()
    {
        // A new player's first stage (10101) is played as the tutorial mission 10001 (Soul: 5).
        GamePlayer player = Login(a => { a.mission = 0; a.stars.Remove(10101); });
        Tap(player, "m_PveBtn");
        Tap(player, "989899");
        // Without stage 10101 the chapter shows 8 of 12 stars; after the tutorial win it shows 11,
        // three more.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_StartNumber: [00ff00]8[-]/12"), 5));
        player.Wait(1);
        Tap(player, "PveSmallArea");
        player.Wait(1);
        Tap(player, "m_StartBtn");
        Tap(player, "m_SkipButton"); // its story
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[GameUI]") && player.Find("m_TurnNum") != null, 20), player.Screen());
        Assert.Equal(10001, PlayerInfomation.Instance.MapID);
        AutoWinThroughItsStory(player);
        Assert.True(player.WaitUntil(() => player.Find("m_OkButton") != null, 30), player.Screen());
        // The tutorial's 5 soul on top of 50 makes 55.
        Assert.Equal(55, PlayerInfomation.Instance.Soul);
        Tap(player, "m_OkButton");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_StartNumber: [00ff00]11[-]/12"), 10), player.Screen());
    }
}
