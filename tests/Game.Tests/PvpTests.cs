/*
 * Drives the arena screens as the veteran account, who starts at rank 2 with 10 battles left,
 * against the rival at rank 1. Each test checks the client's screen and PlayerInfomation against
 * the server's stored accounts. OpenArena logs in and waits for those starting values.
 * ChallengeRival carries a challenge to the point where the battle has its first team, and the PvE
 * tests share it. A test then either lets the fight run to its end, which is won, or quits through
 * the pause menu, which is recorded as a loss.
 */
using System.Linq;
using Xunit;

// The PvP arena, typed into the Player as the existing account (rank 2; Rival holds rank 1).
public class PvpTests
{
    /// <summary>
    /// Each read looks the account up in the server's store again, so values reflect the server's
    /// latest changes.
    /// </summary>
    static GameServer.Account Account(string name) => GameServer.ServerHost.Store.Find(name);
    static GameServer.Account Veteran => PveTests.Veteran;
    static GameServer.Account Rival => Account("rival@example.com");

    internal static GamePlayer OpenArena()
    {
        GamePlayer player = PveTests.Login();
        Tap(player, "m_PvpBtn");
        Tap(player, "m_Arena");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("Battles left: 10/10") && PlayerInfomation.Instance.PVPRank == 2));
        return player;
    }

    /// <summary>
    /// Arena taps get 10 s instead of the default 5.
    /// </summary>
    static void Tap(GamePlayer player, string name) => PveTests.Tap(player, name, 10);

    /// <summary>Challenge → the opponents → Challenge Rival → the attack team → the battle starts.</summary>
    internal static void ChallengeRival(GamePlayer player)
    {
        Tap(player, "m_ChallengeBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVPChooseOpponent_Panel]")));
        Assert.Contains("m_TeamName: Rival", player.Screen());
        Assert.Contains("m_TeamName: Pal", player.Screen());
        // Rival is listed first, so the first challenge button picks it.
        Tap(player, "m_ChallengeBtn#1");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[TeamCardSet_Dlg]")));
        Tap(player, "m_OkBtn");
        // The battle counts as started once team 0 exists and holds at least one agent, within 20
        // s.
        Assert.True(player.WaitUntil(() => MainGameUnity.instance != null && MainGameUnity.instance.game.teams.ContainsKey(0) && MainGameUnity.instance.game.teams[0].agents.Count > 0, 20));
    }

    [Fact]
    public void AWonChallengeSwapsTheRanksAndReportsItToBothPlayers()
    {
        GamePlayer player = OpenArena();
        Tap(player, "m_ChallengeBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVPChooseOpponent_Panel]")));
        Tap(player, "m_DetailsBtn#1");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVPOpponentDetails_Dlg]")));
        Assert.Contains("Team power: 7585", player.Screen());
        Tap(player, "m_CloseBtn");
        Tap(player, "m_BackBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVPHome_Panel]")));

        ChallengeRival(player);
        // The fight runs unaided for up to 300 s, until the arena home returns.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVPHome_Panel]"), 300));
        // The win leaves one report, marked won, and sets mission progress index 3 to 1. The
        // veteran moves to rank 1, the rival to 2, and one of 10 battles is used.
        Assert.True(Veteran.pvpReports.Single().win);
        Assert.Equal(1, Veteran.missionProgress[3]);
        Assert.True(player.WaitUntil(() => PlayerInfomation.Instance.PVPRank == 1));
        Assert.Contains("Battles left: 9/10", player.Screen());
        Assert.Equal(2, Rival.pvpRank);
        // Both accounts hold the same report; the rival's copy is the one not marked as an attack.
        Assert.Equal(Veteran.pvpReports[0].id, Rival.pvpReports.Single(r => !r.attack).id);

        Tap(player, "m_RankingBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_RankName: Rival")));
        string ranks = player.Screen();
        // On the ranking screen the veteran's name lies between the No. 1 and No. 2 labels.
        Assert.True(ranks.IndexOf("No. 1") < ranks.IndexOf("m_RankName: Veteran") && ranks.IndexOf("m_RankName: Veteran") < ranks.IndexOf("No. 2"));
        Tap(player, "m_BackBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVPHome_Panel]")));

        Tap(player, "m_HistoryBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Result: Victory")));
        // The history shows today's UTC date in M/d/yyyy invariant form. Opening it marks the
        // veteran's report read, while the rival's stays unread.
        Assert.Contains("m_Time: " + System.DateTime.UtcNow.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture), player.Screen());
        Assert.True(player.WaitUntil(() => Veteran.pvpReports[0].read && Rival.pvpReports[0].read == false));
    }

    [Fact]
    public void AfterABattleTheChallengeWaitsForTheCooldownWhoseResetTakesItsGold()
    {
        GamePlayer player = OpenArena();
        Tap(player, "m_ChallengeBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVPChooseOpponent_Panel]")));
        Assert.Contains("button m_Reset (off)", player.Screen());
        Tap(player, "m_BackBtn");

        ChallengeRival(player);
        // Quitting through the pause menu ends the battle. Once back home, PvpNextTime lies ahead
        // of the synchronised clock.
        Tap(player, "m_PauseBtn");
        Tap(player, "m_QuitBtn");
        Tap(player, "m_OkButton");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[MatchEnd_Dlg]")));
        Tap(player, "m_OkButton");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVPHome_Panel]") && PlayerInfomation.Instance.PvpNextTime > SyncTime.GetSystemTimeLong(), 30));
        Tap(player, "m_ChallengeBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVPChooseOpponent_Panel]")));
        // The reset button is now on, and a new challenge is refused with the cooling-down
        // message. The count stays at 9, spent by the quit battle.
        Assert.DoesNotContain("m_Reset (off)", player.Screen());
        Tap(player, "m_ChallengeBtn#1");
        Tap(player, "m_OkBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Content: The arena is cooling down.")), player.Screen());
        Assert.Equal(9, Veteran.pvpLeftNum);
        Tap(player, "m_OkButton");
        Tap(player, "m_BackBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVPHome_Panel]")));
        // The reset costs 5 gold (5000 to 4995) and clears the stored cooldown to 0.
        Tap(player, "m_ResetBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("Spend 5 gold to reset the cooldown?")));
        Tap(player, "m_OkButton");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Gold: 4995")));
        Assert.Equal(0, Veteran.pvpNextTime);
    }

    [Fact]
    public void TheArenaShopTakesMedalsAndRefusesWithoutThem()
    {
        GamePlayer player = OpenArena();
        Tap(player, "m_ArenaShopBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("You have 500[AC]")));
        // Five fragments say how many; the top bar's arrows go with its hidden buttons.
        Assert.Contains("m_Num: ×5", player.Screen());
        Assert.DoesNotContain("m_LeftBtn", player.Screen());
        // Item 2 costs 300 points (500 to 200) and adds five fragments to card 1002101, now 13;
        // its buy button then turns off.
        Tap(player, "m_BuyBtn#2");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("You have 200[AC]")));
        Assert.Equal(13, Veteran.cards.Single(c => c.id == 1002101).count);
        Assert.Contains("button m_BuyBtn#2 (off)", player.Screen());

        Tap(player, "m_OkButton");
        // Item 1 costs 100, leaving 100. Item 3 is refused, and the stored points stay 100.
        Tap(player, "m_BuyBtn#1");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("You have 100[AC]")));
        Tap(player, "m_OkButton");
        Tap(player, "m_BuyBtn#3");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("Not enough arena points.")));
        Assert.Equal(100, Veteran.pvpMoney);
    }

    [Fact]
    public void ALostChallengeKeepsTheRanksAndNoAttemptLeftOffersToBuyOne()
    {
        GamePlayer player = OpenArena();
        ChallengeRival(player);
        // Quitting through the pause menu ends the fight as lost: one report not won, ranks
        // unchanged at 2 and 1, and one of 10 battles used.
        Tap(player, "m_PauseBtn");
        Tap(player, "m_QuitBtn");
        Tap(player, "m_OkButton");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[MatchEnd_Dlg]")));
        Assert.False(Veteran.pvpReports.Single().win);
        Assert.Equal(2, Veteran.pvpRank);
        Assert.Equal(1, Rival.pvpRank);
        Assert.Equal(9, Veteran.pvpLeftNum);

        // With no battles left on the server, the challenge button offers more for 10 gold instead
        // of opening the opponent list.
        lock (GameServer.ServerHost.Store.Lock) Veteran.pvpLeftNum = 0;
        Tap(player, "m_OkButton");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVPHome_Panel]"), 30));
        Tap(player, "m_ChallengeBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("Spend 10 gold for more arena battles? (1 left today)")));
        Assert.DoesNotContain("[PVPChooseOpponent_Panel]", player.Screen());
    }
}
