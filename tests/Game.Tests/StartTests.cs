/*
 * Drives the client from its start scene to the home panel by clicking and typing, once as a new
 * guest and once as the existing account. Open starts the player, presses the start-up button and
 * waits until the guest login button is active, which both tests need before they log in.
 * ChooseServer waits for the server list and confirms it with its select button; both tests pass
 * through it after logging in.
 */
using Xunit;

// The start, typed into the Player as a person would: login scene -> Menu_Main.
public class StartTests
{
    static GamePlayer Open()
    {
        var player = new GamePlayer();
        player.Start();
        Assert.Null(player.Click("m_StartUpBtn"));
        // The button must be active in the hierarchy, not just present.
        Assert.True(player.WaitUntil(() => player.Find("m_GuestLoginBtn") != null && player.Find("m_GuestLoginBtn").activeInHierarchy));
        return player;
    }

    static void ChooseServer(GamePlayer player)
    {
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[ServerList_Dlg]")));
        Assert.Null(player.Click("m_SelectBtn"));
    }

    [Fact]
    public void AGuestChoosesANicknameAndReachesTheHomeScreen()
    {
        GamePlayer player = Open();
        Assert.Null(player.Click("m_GuestLoginBtn"));
        ChooseServer(player);
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[FirstLogin_Panel]")));

        Assert.Null(player.Type("m_Input", "Abc"));
        Assert.Null(player.Click("m_SendBtn"));
        // The refusal shows at once, without a wait, and no scene change follows.
        Assert.Contains("That nickname is not allowed.", player.Screen());
        Assert.DoesNotContain("scene Menu_Main", player.Screen());

        // Closes the refusal popup so the name can be typed again.
        Assert.Null(player.Click("m_OkButton"));
        Assert.Null(player.Type("m_Input", "NewHero"));
        Assert.Null(player.Click("m_SendBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[Home_Panel]")));
        string screen = player.Screen();
        Assert.Contains("m_Username: NewHero", screen);
        Assert.Contains("m_Level: Lv.1", screen);
        // A new account starts at level 1 with 10000 coins.
        Assert.Contains("m_Coin: 10000", screen);
    }

    [Fact]
    public void TheExistingAccountLogsInAndAWrongPasswordIsRefused()
    {
        GamePlayer player = Open();
        Assert.Null(player.Type("m_UserNameInput", "veteran@example.com"));
        Assert.Null(player.Type("m_PasswordInput", "wrong"));
        Assert.Null(player.Click("m_StartBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("Login failed.")));
        // A failed login leaves the player on the login screen.
        Assert.Contains("m_GuestLoginBtn", player.Screen());

        Assert.Null(player.Type("m_PasswordInput", "veteran1"));
        Assert.Null(player.Click("m_StartBtn"));
        ChooseServer(player);
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[Home_Panel]")));
        Assert.Contains("m_Username: Veteran", player.Screen());
        Assert.Contains("m_Level: Lv.20", player.Screen());
        // The save-settings box is left unticked: the name is kept, the password is not.
        Assert.Equal("veteran@example.com", UnityEngine.PlayerPrefs.GetString("m_UserNameInput"));
        Assert.False(UnityEngine.PlayerPrefs.HasKey("m_PasswordInput"));
    }
}
