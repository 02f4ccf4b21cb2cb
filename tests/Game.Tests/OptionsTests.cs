/*
 * Drives the client through the player sheet and the More panel's dialogs, logged in as the
 * veteran account. Each test checks both the screen text and the server's stored account. Every
 * test starts with a fresh PveTests.Login, and OpenMore is the shared path from the home screen
 * into one More dialog. The music test writes to PlayerPrefs and resets that key in finally. The
 * push test logs in again against the running server, so its saved switches are read back from the
 * same store.
 */
using System;
using System.IO;
using Xunit;

// Player information, options, push settings, support and quit, typed into the Player as the existing account.
public class OptionsTests
{
    /// <summary>
    /// Opens the More panel and then the given button. Click returns null on success, so each
    /// Assert.Null stops the test with the reason when a button is missing.
    /// </summary>
    static void OpenMore(GamePlayer player, string button)
    {
        Assert.Null(player.Click("m_MoreBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[More_Panel]")));
        Assert.Null(player.Click(button));
    }

    [Fact]
    public void ThePlayerSheetShowsTheStoredStateAndItsEnergyPurchaseUpdatesIt()
    {
        GamePlayer player = PveTests.Login();
        Assert.Null(player.Click("m_InfoBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PlayerInformation_Dlg]")));
        // The sheet is captured once, so the starting balances are all checked against one
        // snapshot.
        string sheet = player.Screen();
        Assert.Contains("m_Energy: 70/70", sheet);
        Assert.Contains("m_Gold: 5000", sheet);
        Assert.Contains("m_Coin: 500000", sheet);
        Assert.Contains("m_VipLv: 0", sheet);
        Assert.Contains("m_RaidBossMoney: 500", sheet);
        Assert.Contains("m_Demon: Cards collected: 5/", sheet);

        // VIP 0 allows two energy purchases a day, at the first two conversionnum.change rows of type 4.
        foreach (string after in new[] { "m_Energy: 140/70", "m_Energy: 210/70" })
        {
            // Each pass confirms the purchase popup and waits for energy to rise by 70 over the 70
            // cap: 70 to 140, then 140 to 210.
            Assert.Null(player.Click("m_EnergyAddBtn"));
            Assert.True(player.WaitUntil(() => player.Screen().Contains("[Popup_Dlg]")));
            Assert.Null(player.Click("m_OkButton"));
            Assert.True(player.WaitUntil(() => player.Screen().Contains(after)));
            Assert.Null(player.Click("m_OkButton"));
        }
        // The two purchases cost 20 and 40 gold, so 5000 - 20 - 40 = 4940, both on the server and
        // on the sheet.
        Assert.Equal(5000 - 20 - 40, PveTests.Veteran.gold);
        Assert.Contains("m_Gold: 4940", player.Screen());

        // A third purchase is past the VIP 0 allowance: the VIP 1 offer is shown and the stored
        // gold stays 4940.
        Assert.Null(player.Click("m_EnergyAddBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("Spend 10 gold to reach VIP 1")));
        Assert.Equal(4940, PveTests.Veteran.gold);
    }

    [Fact]
    public void MusicOffSurvivesARestart()
    {
        GamePlayer player = PveTests.Login();
        OpenMore(player, "m_OptionsBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("checkbox m_MusicCheckBox [x]")));
        Assert.Null(player.Click("m_MusicCheckBox"));
        // Unticking music sets the music volume to 0 at once, before OK is pressed.
        Assert.Equal(0f, SoundManager.Instance.MainMusicVolume);
        Assert.Null(player.Click("m_OKBtn"));
        Assert.True(player.WaitUntil(() => !player.Screen().Contains("[Options_Dlg]")));

        try
        {
            // A second login must still find music at 0 and sound at 1, in the sound manager and
            // in the checkboxes, so the switch was stored and not only held by the dialog.
            player = PveTests.Login();
            Assert.Equal(0f, SoundManager.Instance.MainMusicVolume);
            Assert.Equal(1f, SoundManager.Instance.MainSoundVolume);
            OpenMore(player, "m_OptionsBtn");
            Assert.True(player.WaitUntil(() => player.Screen().Contains("checkbox m_MusicCheckBox [ ]")));
            Assert.Contains("checkbox m_SoundCheckBox [x]", player.Screen());
        }
        finally
        {
            // Runs whether or not the assertions pass, writing 0 under the music key and saving
            // it, so the value stored by this test does not reach later logins.
            UnityEngine.PlayerPrefs.SetInt(GameConfig.KEY_MusicOnOff, 0);
            UnityEngine.PlayerPrefs.Save();
        }
    }

    [Fact]
    public void APushSwitchIsStoredAndSentBackAtTheNextLogin()
    {
        GamePlayer player = PveTests.Login();
        OpenMore(player, "m_PushBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("checkbox m_PVPCheck [x]")));
        Assert.Null(player.Click("m_PVPCheck"));
        Assert.Null(player.Click("m_SaveBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Content: Success")));
        // After unticking PVP and saving, the server replies Success and the stored account holds
        // these nine switches in this order.
        Assert.Equal(new[] { 0, 0, 0, 0, 1, 1, 0, 1, 1 }, PveTests.Veteran.pushSettings);

        // Logs in by hand against the ports of the server already running, so the account changed
        // above is the one read back.
        GameServer.Ports ports = GameServer.ServerHost.Ports;
        player = new GamePlayer();
        player.Start(ports.GamePort, ports.HttpPort);
        Assert.Null(player.Click("m_StartUpBtn"));
        Assert.True(player.WaitUntil(() => player.Find("m_StartBtn") != null && player.Find("m_StartBtn").activeInHierarchy));
        Assert.Null(player.Type("m_UserNameInput", "veteran@example.com"));
        Assert.Null(player.Type("m_PasswordInput", "veteran1"));
        Assert.Null(player.Click("m_StartBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[ServerList_Dlg]")));
        Assert.Null(player.Click("m_SelectBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[Home_Panel]") && !player.Screen().Contains("(input locked)")));
        OpenMore(player, "m_PushBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("checkbox m_PVPCheck [ ]")));
        Assert.Contains("checkbox m_SummonCheck [x]", player.Screen());
    }

    [Fact]
    public void SupportOpensItsAddressInTheBrowserAndQuitEndsTheGame()
    {
        GamePlayer player = PveTests.Login();
        OpenMore(player, "m_SupportBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[Support_Dlg]")));
        // Standard error is swapped for a StringWriter only around the click and restored in
        // finally, so the browser call's log line is captured and later output goes back to the
        // console.
        TextWriter err = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try { Assert.Null(player.Click("m_ForumsBtn")); }
        finally { Console.SetError(err); }
        Assert.Contains("Browser.Open " + StringLoc.Loc("tForumsUsAddress"), log.ToString());
        Assert.Null(player.Click("m_CloseBtn"));

        OpenMore(player, "m_QuitBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[Quit_Dlg]")));
        // Quit stays false while the dialog is open; only its OK sets it.
        Assert.False(player.Quit);
        Assert.Null(player.Click("m_OKBtn"));
        Assert.True(player.Quit);
    }
}
