using System.Linq;
using Xunit;

// The tutorial (issue 24), typed into the Player: a new guest is walked through Home -> Cards -> PvE by the
// speaker and the finger tip; the step reached is kept by the server and continued at the next login.
public class TutorialTests
{
    static void Tap(GamePlayer player, string name) => Assert.True(player.WaitUntil(() => player.Click(name) == null, 5), name);

    static bool Talks(GamePlayer player, string text) => player.Screen().Contains("[Speaker_Dlg]") && player.Screen().Contains(text);

    /// <summary>Closes the speaker (a click while it types shows the whole text, the next one closes it).</summary>
    static void CloseTalk(GamePlayer player)
    {
        for (int i = 0; i < 3 && player.Screen().Contains("[Speaker_Dlg]"); i++) Tap(player, "Speaker(Clone)");
        Assert.DoesNotContain("[Speaker_Dlg]", player.Screen());
    }

    static GameServer.Account Account(string nickname) => GameServer.ServerHost.Store.Accounts.Values.First(a => a.nickname == nickname);

    /// <summary>A guest's first login (with a nickname), or the game started again on the same server by the guest
    /// this device keeps (account).</summary>
    static GamePlayer LoginAsGuest(string nickname, string account = null)
    {
        var player = new GamePlayer();
        if (account == null) player.Start();
        else
        {
            player.Start(GameServer.ServerHost.Ports.GamePort, GameServer.ServerHost.Ports.HttpPort);
            UnityEngine.PlayerPrefs.SetString("KEY_GuestAccount", account);
        }
        Tap(player, "m_StartUpBtn");
        Assert.True(player.WaitUntil(() => player.Find("m_GuestLoginBtn") != null && player.Find("m_GuestLoginBtn").activeInHierarchy));
        Tap(player, "m_GuestLoginBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[ServerList_Dlg]")));
        Tap(player, "m_SelectBtn");
        if (account == null)
        {
            Assert.True(player.WaitUntil(() => player.Screen().Contains("[FirstLogin_Panel]")));
            player.Wait(1);
            Assert.Null(player.Type("m_Input", nickname));
            Tap(player, "m_SendBtn");
        }
        Assert.True(player.WaitUntil(() => player.Screen().Contains("scene Menu_Main")), player.Screen());
        return player;
    }

    [Fact]
    public void ANewGuestIsWalkedThroughHomeCardsAndPveToTheFirstMission()
    {
        GamePlayer player = LoginAsGuest("Rookie");
        Assert.True(player.WaitUntil(() => Talks(player, "Welcome, commander!")));
        Assert.Contains("[Home_Panel]", player.Screen());
        CloseTalk(player);
        Assert.Contains("[FingerTip_Dlg]", player.Screen());

        Tap(player, "m_CardBtn");
        Assert.True(player.WaitUntil(() => Talks(player, "These are your cards.")));
        Assert.Contains("[CardAllTeam_Panel]", player.Screen());
        CloseTalk(player);
        Assert.Contains("[FingerTip_Dlg]", player.Screen());

        Tap(player, "m_PveBtn");
        Assert.True(player.WaitUntil(() => Talks(player, "This is the world map.")));
        CloseTalk(player);
        Assert.True(player.WaitUntil(() => PlayerInfomation.Instance.TutorialState == TutorialManager.Done));
        Assert.DoesNotContain("[FingerTip_Dlg]", player.Screen());
        Assert.Equal(0, TutorialManager.Instance.StateFlag);

        Tap(player, "989899");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("PveSmallArea"), 5));
        player.Wait(1);
        Tap(player, "PveSmallArea");
        player.Wait(1);
        Tap(player, "m_StartBtn");
        for (int i = 0; i < 5 && player.WaitUntil(() => player.Screen().Contains("[Plot_Dlg]"), 2); i++) Tap(player, "Plot_Dlg");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("scene Menu_Battle"), 10), player.Screen());
        Assert.Equal(10001, PlayerInfomation.Instance.MapID);
    }

    [Fact]
    public void AFinishedStepIsNotShownAgainAfterANewLogin()
    {
        GamePlayer player = LoginAsGuest("Returner");
        Assert.True(player.WaitUntil(() => Talks(player, "Welcome, commander!")));
        CloseTalk(player);
        Tap(player, "m_CardBtn");
        Assert.True(player.WaitUntil(() => Talks(player, "These are your cards.")));
        Assert.Equal(102, Account("Returner").tutorial);

        player = LoginAsGuest(null, Account("Returner").account);
        Assert.True(player.WaitUntil(() => Talks(player, "These are your cards.")));
        Assert.DoesNotContain("Welcome, commander!", player.Screen());
        CloseTalk(player);
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardAllTeam_Panel]")));
        Assert.Contains("[FingerTip_Dlg]", player.Screen());
    }

    [Fact]
    public void TheExistingAccountSeesNoTutorial()
    {
        GamePlayer player = PveTests.Login();
        player.Wait(2);
        Assert.DoesNotContain("[Speaker_Dlg]", player.Screen());
        Assert.DoesNotContain("[FingerTip_Dlg]", player.Screen());
        Assert.Equal(0, TutorialManager.Instance.StateFlag);
    }
}
