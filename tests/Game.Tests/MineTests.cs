/*
 * Plays the mine screens as two seeded accounts, the veteran and the rival, and checks their
 * server-side Account records in ServerHost.Store alongside the screen. OpenMine logs in,
 * optionally changing the account first, and opens the mine panel through PvP. The tests cover
 * starting a mine and setting defenders, collecting after time is shifted, and leaving the rival's
 * seeded mine early. They also cover taking a mine by battle and inviting a friend as assistant.
 */
using System.Linq;
using GameServer;
using Xunit;

// The mines, typed into the Player: PvP -> Mine.
public class MineTests
{
    /// <summary>
    /// Looks up the server-side account by login name; tests read its lists while the client acts.
    /// </summary>
    static Account Find(string name) => ServerHost.Store.Find(name);

    /// <summary>
    /// change and sameServer are passed unchanged to PveTests.Login, which is called before the
    /// mine panel is opened.
    /// </summary>
    static GamePlayer OpenMine(string account = "veteran@example.com", string password = "veteran1", bool sameServer = false, System.Action<Account> change = null)
    {
        GamePlayer player = PveTests.Login(change, account, password, sameServer);
        Assert.Null(player.Click("m_PvpBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVPStart_Panel]")));
        Assert.Null(player.Click("m_MineBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[Mine_Panel]")));
        return player;
    }

    [Fact]
    public void AMinedMineGetsDefendersAndItsCollectGivesTheProduceOfTheHoursSinceItsStart()
    {
        GamePlayer player = OpenMine();
        Account me = Find("veteran@example.com");
        Assert.Null(player.Click("m_MiningBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_CenterLabel: Defend")));
        // Mining creates exactly one mine on the account.
        Mine mine = me.mines.Single();

        Assert.Null(player.Click("m_ReplaceBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[TeamCardSet_Dlg]")));
        Assert.Null(player.Click("m_OkBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_CenterLabel: Replace")));
        Assert.NotEmpty(mine.defenders);

        // The produce index picks the fruit item id: 0 gives 20002, 1 gives 20003, 2 gives 20001.
        int fruit = new[] { 20002, 20003, 20001 }[mine.produce];
        int had = me.bank.Where(i => i.id == fruit).Sum(i => i.count);
        // Moving birth back by two hours and 100 seconds, under the store's lock, ages the mine
        // past two full hours without waiting.
        lock (ServerHost.Store.Lock) mine.birth -= 2 * 3600 + 100;
        Assert.Null(player.Click("m_MiningBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PopupS_Dlg]")));
        // Mining again only shows a popup; the account still has one mine.
        Assert.Single(me.mines);
        Assert.Null(player.Click("m_OkButton"));

        Assert.Null(player.Click("m_QuitBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[MineReward_Dlg]")));
        Assert.Null(player.Click("m_OkBtn"));
        Assert.True(player.WaitUntil(() => me.mines.Count == 0 && player.Screen().Contains("[PopupS_Dlg]")));
        // Two hours of production come to 8 fruit, now added to the bank.
        Assert.Equal(had + 8, me.bank.Where(i => i.id == fruit).Sum(i => i.count));
    }

    [Fact]
    public void TheSeededMineShowsItsProduceAndTimeAndItsRewardDialogNamesWhatTheCollectGives()
    {
        GamePlayer player = OpenMine("rival@example.com", "rival1");
        Account rival = Find("rival@example.com");
        // The rival's seeded mine already shows 8 produced, with more than 21 hours remaining.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_CumulativeProductionLabel: Produced: 8 [mine02]")));
        Assert.Contains("m_RemainingLabel: Remaining: 21:", player.Screen());
        int had = rival.bank.Where(i => i.id == 20003).Sum(i => i.count);
        Assert.Null(player.Click("m_QuitBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Label: You leave the mine early. You keep 8[mine02].")));
        Assert.Null(player.Click("m_OkBtn"));
        Assert.True(player.WaitUntil(() => rival.mines.Count == 0 && player.Screen().Contains("[PopupS_Dlg]")));
        // Leaving early keeps the 8 produced so far: the bank gains 8 of item 20003 and the mine
        // is removed.
        Assert.Equal(had + 8, rival.bank.Where(i => i.id == 20003).Sum(i => i.count));
    }

    [Fact]
    public void AWonAttackOnASearchedPublicMineTakesIt()
    {
        GamePlayer player = OpenMine();
        Assert.Null(player.Click("m_SearchBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_MineName: rival@example.com")));
        Assert.Null(player.Click("m_AttackBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[MineOppoentInfo_Dlg]") && player.Screen().Contains("m_MineAttak: rival@example.com")));
        Assert.Null(player.Click("MineOppoentInfo_Dlg/m_AttackBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[TeamCardSet_Dlg]")));
        Assert.Null(player.Click("m_OkBtn"));
        // Both the battle scene and its Auto button must be up within 20; the auto battle then
        // gets 600 to return to the mine panel.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("scene Menu_Battle") && player.Screen().Contains("m_AutoBtn"), 20));
        Assert.Null(player.Click("m_AutoBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[Mine_Panel]") && player.Screen().Contains("m_InvitationBtn"), 600));

        // Winning moves mine 1 from the rival to the veteran with no defenders.
        Assert.Empty(Find("rival@example.com").mines);
        Mine taken = Find("veteran@example.com").mines.Single();
        Assert.Equal(1, taken.id);
        Assert.Empty(taken.defenders);
    }

    [Fact]
    public void AnInvitedFriendSeesTheInvitationAtLoginAndAcceptsIt()
    {
        // Before login, the rival's first mine is handed to the veteran, so the invitation button
        // shows at once.
        GamePlayer player = OpenMine(change: _ => GameSession.TakeMine(Find("veteran@example.com"), Find("rival@example.com"), Find("rival@example.com").mines[0]));
        Account me = Find("veteran@example.com"), rival = Find("rival@example.com");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_InvitationBtn")));
        Assert.Null(player.Click("m_InvitationBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[MineInvitation_Dlg]") && player.Screen().Contains("m_FriendNamelabel: Rival")));
        Assert.Null(player.Click("m_CheckBtn"));
        Assert.Null(player.Click("MineInvitation_Dlg/m_InvitationBtn"));
        // The invitation is stored on the rival's account.
        Assert.True(player.WaitUntil(() => rival.mineInvites.Count == 1));

        // A second player logs in as the rival on the same server.
        GamePlayer friend = OpenMine("rival@example.com", "rival1", true);
        Assert.Null(friend.Click("m_ApplyBtn"));
        Assert.True(friend.WaitUntil(() => friend.Screen().Contains("[MineLookInfo_Dlg]") && friend.Screen().Contains("veteran@example.com")));
        Assert.Null(friend.Click("m_LookMineBtn"));
        Assert.True(friend.WaitUntil(() => friend.Screen().Contains("[PopupS_Dlg]")));
        // Accepting makes the rival the mine's assistant and clears the rival's invitations.
        Assert.Equal("rival@example.com", me.mines.Single().assistant);
        Assert.Empty(rival.mineInvites);
    }
}
