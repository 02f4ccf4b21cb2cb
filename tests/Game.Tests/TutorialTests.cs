/*
 * Drives the tutorial through the client UI and checks its progress on the server side by reading
 * the account from ServerHost.Store. LoginAsGuest makes a new guest with a nickname, or logs in
 * again as a stored guest account. Talks and CloseTalk handle the speaker dialog that starts each
 * step. The tests cover the first walk-through up to the second mission, resuming after a new
 * login, an Arena tutorial started by an unlock, and an existing account that sees no tutorial.
 */
using System.Linq;
using Xunit;

// The tutorial, typed into the Player: a new guest is walked through Home -> Cards -> PvE by the
// speaker and the finger tip; the step reached is kept by the server and continued at the next login.
public class TutorialTests
{
    static bool Talks(GamePlayer player, string text) => player.Screen().Contains("[Speaker_Dlg]  (click Speaker(Clone))") && player.Screen().Contains(text);

    /// <summary>Closes the speaker (a click while it types shows the whole text, the next one closes it).</summary>
    static void CloseTalk(GamePlayer player)
    {
        // Stops after three taps, so a speaker that never closes fails the assertion below instead
        // of looping.
        for (int i = 0; i < 3 && player.Screen().Contains("[Speaker_Dlg]"); i++) PveTests.Tap(player, "Speaker(Clone)");
        Assert.DoesNotContain("[Speaker_Dlg]", player.Screen());
    }

    /// <summary>
    /// First throws if no account has this nickname, so call it only after the nickname was sent.
    /// </summary>
    static GameServer.Account Account(string nickname) => GameServer.ServerHost.Store.Accounts.Values.First(a => a.nickname == nickname);

    /// <summary>A guest's first login (with a nickname), or the game started again on the same server by the guest
    /// this device keeps (account).</summary>
    static GamePlayer LoginAsGuest(string nickname, string account = null)
    {
        var player = new GamePlayer();
        // With no account given, Start is called without ports, and the nickname screen of a first
        // login is expected below.
        if (account == null) player.Start();
        else
        {
            // Joins the already running server's game and HTTP ports, and stores the account under
            // the key the guest login reads, so the same guest is used.
            player.Start(GameServer.ServerHost.Ports.GamePort, GameServer.ServerHost.Ports.HttpPort);
            UnityEngine.PlayerPrefs.SetString("KEY_GuestAccount", account);
        }
        PveTests.Tap(player, "m_StartUpBtn");
        Assert.True(player.WaitUntil(() => player.Find("m_GuestLoginBtn") != null && player.Find("m_GuestLoginBtn").activeInHierarchy));
        PveTests.Tap(player, "m_GuestLoginBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[ServerList_Dlg]")));
        PveTests.Tap(player, "m_SelectBtn");
        if (account == null)
        {
            Assert.True(player.WaitUntil(() => player.Screen().Contains("[FirstLogin_Panel]")));
            // Pauses before typing; without it the input may not take the text.
            player.Wait(1);
            Assert.Null(player.Type("m_Input", nickname));
            PveTests.Tap(player, "m_SendBtn");
        }
        // The screen dump is passed as the failure message, so a failed login shows where it
        // stopped.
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

        PveTests.Tap(player, "m_CardBtn");
        Assert.True(player.WaitUntil(() => Talks(player, "These are your cards.")));
        Assert.Contains("[CardAllTeam_Panel]", player.Screen());
        CloseTalk(player);
        Assert.Contains("[FingerTip_Dlg]", player.Screen());

        PveTests.Tap(player, "m_PveBtn");
        Assert.True(player.WaitUntil(() => Talks(player, "This is the world map.")));
        CloseTalk(player);
        // The step counter must reach 104 on the server before the finger tip and the manager's
        // state are checked.
        Assert.True(player.WaitUntil(() => Account("Rookie").tutorial == 104)); // waits for the level-up of an unlock
        Assert.DoesNotContain("[FingerTip_Dlg]", player.Screen());
        Assert.Equal(0, TutorialManager.Instance.StateFlag);

        PveTests.Tap(player, "989899");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("PveSmallArea"), 5));
        player.Wait(1);
        PveTests.Tap(player, "PveSmallArea");
        player.Wait(1);
        PveTests.Tap(player, "m_StartBtn");
        // Taps through at most five story dialogs, each waited for up to 2 seconds, so the loop
        // ends once no further plot appears.
        for (int i = 0; i < 5 && player.WaitUntil(() => player.Screen().Contains("[Plot_Dlg]"), 2); i++) PveTests.Tap(player, "Plot_Dlg");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("scene Menu_Battle"), 10), player.Screen());
        Assert.Equal(10001, PlayerInfomation.Instance.MapID);

        // Won, its story plays before the result; the next stage of the chapter is sent as mission 10002.
        PveTests.Tap(player, "m_AutoBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("The training ground is free of slimes."), 200), player.Screen());
        for (int i = 0; i < 5 && player.Screen().Contains("[Plot_Dlg]"); i++) PveTests.Tap(player, "Plot_Dlg");
        Assert.True(player.WaitUntil(() => player.Find("m_OkButton") != null, 30));
        PveTests.Tap(player, "m_OkButton");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("PveSmallArea#2"), 10), player.Screen());
        // After the win, the account's mission still reads 10001, while the next stage opened
        // below starts map 10002.
        Assert.Equal(10001, Account("Rookie").mission);
        player.Wait(1);
        PveTests.Tap(player, "PveSmallArea#2");
        player.Wait(1);
        PveTests.Tap(player, "m_StartBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("scene Menu_Battle"), 10), player.Screen());
        Assert.Equal(10002, PlayerInfomation.Instance.MapID);
    }

    [Fact]
    public void AFinishedStepIsNotShownAgainAfterANewLogin()
    {
        GamePlayer player = LoginAsGuest("Returner");
        Assert.True(player.WaitUntil(() => Talks(player, "Welcome, commander!")));
        CloseTalk(player);
        PveTests.Tap(player, "m_CardBtn");
        Assert.True(player.WaitUntil(() => Talks(player, "These are your cards.")));
        // The server has recorded step 102 once the card step is shown; the second login must
        // resume from it.
        Assert.Equal(102, Account("Returner").tutorial);

        // Logs in again as the stored account, not with a new nickname, so the welcome step must
        // not come back.
        player = LoginAsGuest(null, Account("Returner").account);
        Assert.True(player.WaitUntil(() => Talks(player, "These are your cards.")));
        Assert.DoesNotContain("Welcome, commander!", player.Screen());
        CloseTalk(player);
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardAllTeam_Panel]")));
        Assert.Contains("[FingerTip_Dlg]", player.Screen());
    }

    [Fact]
    public void ALevelUpsUnlockPlaysItsStoryAndStartsTheTutorialOfItsFeature()
    {
        // The account starts one level below OPEN_PVP_LEVEL with 1195 experience, so that the won
        // stage can raise it to the level that opens the Arena.
        GamePlayer player = PveTests.OpenChapter(a => { a.level = GameEnum.OPEN_PVP_LEVEL - 1; a.exp = 1195; });
        PveTests.Stage(player, 1);
        PveTests.Tap(player, "m_StartBtn");
        Assert.True(player.WaitUntil(() => player.Find("m_AutoBtn") != null, 20));
        PveTests.Tap(player, "m_AutoBtn");
        Assert.True(player.WaitUntil(() => player.Find("m_OkButton") != null, 200));
        PveTests.Tap(player, "m_OkButton");
        PveTests.Tap(player, "m_OKButton");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("The Arena is now open!")), player.Screen());
        PveTests.Tap(player, "m_Button");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("You are strong enough for the Arena now")), player.Screen());
        for (int i = 0; i < 5 && player.Screen().Contains("[Plot_Dlg]"); i++) PveTests.Tap(player, "Plot_Dlg");
        Assert.True(player.WaitUntil(() => Talks(player, "The Arena is open.")), player.Screen());
        // The manager is in a tutorial state while the Arena speaker is shown, unlike after the
        // first walk-through.
        Assert.NotEqual(0, TutorialManager.Instance.StateFlag);
        CloseTalk(player);
        PveTests.Tap(player, "m_PvpBtn");
        // Entering the Arena marks the tutorial Done on the account, and the Arena start panel
        // must still open.
        Assert.True(player.WaitUntil(() => PveTests.Veteran.tutorial == TutorialManager.Done));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVPStart_Panel]")), player.Screen());
    }

    [Fact]
    public void TheExistingAccountSeesNoTutorial()
    {
        GamePlayer player = PveTests.Login();
        // Waits two seconds so that a tutorial dialog, if there were one, would have time to
        // appear.
        player.Wait(2);
        Assert.DoesNotContain("[Speaker_Dlg]", player.Screen());
        Assert.DoesNotContain("[FingerTip_Dlg]", player.Screen());
        Assert.Equal(0, TutorialManager.Instance.StateFlag);
    }
}
