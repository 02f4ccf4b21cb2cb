/*
 * Drives the client through its reward screens by tapping named controls and reading the rendered
 * screen text, then checks the coin, gold and exp totals and the server's answer to a repeated or
 * early claim. Totals such as 501000 coins are the account's starting 500000 coins or 5000 gold
 * plus the one reward just claimed. Refusal goes past the screens with a raw request to test the
 * server's own rule, then waits for the localized error popup and closes it so the next tap
 * reaches the screen beneath.
 */
using System.Linq;
using Xunit;

// Gifts, daily and level-up rewards, online gifts, missions and achievements, typed into
// the Player as the existing account (level 20, seven login days, mission 1 done, map 10101 cleared).
public class RewardTests
{
    /// <summary>
    /// Passes the same third argument, 10, to PveTests.Tap for every tap in this class.
    /// </summary>
    static void Tap(GamePlayer player, string name) => PveTests.Tap(player, name, 10);

    /// <summary>
    /// Logs in through PveTests.Login, so every test here starts where that helper leaves the
    /// player.
    /// </summary>
    static GamePlayer Open() => PveTests.Login();

    /// <summary>Sends a request as the screens do and returns the popup's text, closing it.</summary>
    static string Refusal(GamePlayer player, Packet request, int expected)
    {
        // Sent through the communication module rather than a button, so the server is asked even
        // when the screen offers no enabled control for the action.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(request);
        // The expected popup text is the localized string for the error code, so the check follows
        // whatever wording the game's table gives that code.
        string text = EServerErrorTypeLoc.GetLocalizedString(new EServerErrorType(expected));
        // On a timeout the current screen dump becomes the failure message.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Content: " + text)), player.Screen());
        // Closes the popup so later Screen reads and taps are not answered by it.
        Tap(player, "m_OkButton");
        return text;
    }

    [Fact]
    public void TodaysRewardAndTheLevelTenPackAreClaimedOnce()
    {
        GamePlayer player = Open();
        Tap(player, "m_GiftBtn");
        Assert.Contains("m_Tabs0 [x]", player.Screen());
        // Seven days, each with its count (day 6: five fragments).
        Assert.Contains("m_Num: ×5\n", player.Screen());
        // No eighth button: the list stops at the seven login days.
        Assert.DoesNotContain("m_Btn#8", player.Screen());
        Tap(player, "m_Btn#1");
        Tap(player, "m_ReceiveBtn");
        // 501000 is the starting 500000 coins plus this day's 1000.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Coin: 501000")));
        Tap(player, "m_OkButton");
        // Tomorrow's day is not open today, and today's is not given twice.
        Tap(player, "m_Btn#2");
        Assert.Contains("m_ReceiveBtn (off)", player.Screen());
        Tap(player, "DailyRewardReceive_Dlg/m_CloseBtn");
        // The raw request is still refused with AlreadyGet, so the server's rule holds without the
        // disabled button.
        Refusal(player, ProtocolGame_SendRequest.GetDayeReward(2), EServerErrorType.eDayRewardError_AlreadyGet);

        Tap(player, "m_Tabs1");
        Assert.Contains("m_Tabs0 [ ]", player.Screen());
        Assert.Contains("m_Level: Lv.10", player.Screen());
        Tap(player, "m_GetBtn#1");
        // 5050 is the starting 5000 gold plus the level-ten pack's 50.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Gold: 5050")));
        Refusal(player, ProtocolGame_SendRequest.GetLevelupReward(10), EServerErrorType.eDayRewardError_AlreadyGet);
        // Gold still at 5050 shows the refused claim paid nothing.
        Assert.Contains("m_Gold: 5050", player.Screen());
    }

    [Fact]
    public void ACompletedMissionGivesItsRewardAndExpAndAnOpenOneGoesToItsScreen()
    {
        GamePlayer player = Open();
        Tap(player, "m_MissionBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[DayMission_Dlg]")));
        Assert.Contains("m_MissionName: Win 3 battles", player.Screen());
        Assert.Contains("m_MissionName: VIP daily gift (your VIP level: 0)", player.Screen());
        Assert.Contains("m_MissionName: Upgrade any skill 2 times", player.Screen());
        // The first row is the completed mission: coins rise by 2000 to 502000 and exp reaches
        // 600.
        Tap(player, "m_Receive#1");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Coin: 502000")));
        Assert.Equal(600, PlayerInfomation.Instance.EXP);
        // Mission 1 again is HaveCommit, while mission 2, not yet done, is NotFinish, two distinct
        // codes.
        Refusal(player, ProtocolGame_SendRequest.CommitMissionReq(1), EServerErrorType.eMission_HaveCommit);
        Refusal(player, ProtocolGame_SendRequest.CommitMissionReq(2), EServerErrorType.eMission_NotFinish);

        // Go on an open mission replaces the mission dialog with the screen where it is played,
        // here the PVE home panel.
        Tap(player, "m_Go#1");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVEHome_Panel]")));
        Assert.DoesNotContain("[DayMission_Dlg]", player.Screen());
    }

    [Fact]
    public void AnAchievementIsClaimedOnceAndAnOnlineGiftCountsDownToItsClaim()
    {
        GamePlayer player = Open();
        Tap(player, "m_GiftBtn");
        Tap(player, "m_Tabs2");
        // 9 of 10 means the second achievement is unfinished, hence its disabled button.
        Assert.Contains("m_AchievementStateLabel: 9/10", player.Screen());
        Assert.Contains("m_GetGift#2 (off)", player.Screen());
        Tap(player, "m_GetGift#1");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Coin: 500100")));
        // Once the only finished achievement is claimed, no Get button is left.
        Assert.DoesNotContain("m_GetGift#", player.Screen());
        Tap(player, "m_OkButton");
        Refusal(player, ProtocolGame_SendRequest.GetCompleteAchievement(1), EServerErrorType.eDayRewardError_AlreadyGet);
        Refusal(player, ProtocolGame_SendRequest.GetCompleteAchievement(2), EServerErrorType.eDayRewardError_NotComplete);

        Tap(player, "m_TimeGiftBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[TimeGift_Panel]")));
        // The countdown shows minutes and seconds under an hour before the first gift.
        Assert.Matches(@"m_TimeLabel: 00:[0-5]\d", player.Screen());
        Assert.Contains("m_GetBtn#1 (off)", player.Screen());
        Refusal(player, ProtocolGame_SendRequest.GetDayOnlineReward(1), EServerErrorType.eDayOnlineRewardError_NotFinish);
        // The first gift is due after one minute online.
        Assert.True(player.WaitUntil(() => !player.Screen().Contains("m_GetBtn#1 (off)"), 20000));
        Tap(player, "m_GetBtn#1");
        // 500600 adds this gift's 500 to the 500100 left by the achievement claimed above.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Coin: 500600")), player.Screen());
        Tap(player, "m_OkButton");
        Refusal(player, ProtocolGame_SendRequest.GetDayOnlineReward(1), EServerErrorType.eDayOnlineRewardError_AlreadyGet);
    }

    [Fact]
    public void ASweepListsItsCoinsAsAKnownItem()
    {
        GamePlayer player = PveTests.OpenChapter();
        PveTests.Stage(player, 1);
        Tap(player, "m_PurgeBtn");
        // DataTests.Log captures the client's log while the sweep runs; the extra Wait lets the
        // dialog finish filling before capture ends.
        string log = DataTests.Log(() =>
        {
            Tap(player, "m_PurgeSD01");
            Assert.True(player.WaitUntil(() => player.Screen().Contains("[SweepReward_Dlg]")));
            player.Wait(1);
        });
        Assert.Contains("m_NumText: ×100", player.Screen());
        // That message would show the sweep reward held an item class the client could not
        // resolve.
        Assert.DoesNotContain("Class ID is Error", log);
    }

    [Fact]
    public void TheMapsShortcutColumnOpensTheGiftsEvolutionAndAutoEquipDialogs()
    {
        GamePlayer player = PveTests.OpenChapter();
        // The shortcut column shows 5 on its gifts entry before anything is opened.
        Assert.Contains("m_Giftlabel: 5", player.Screen());
        string log = DataTests.Log(() =>
        {
            // Each pair is a shortcut button and the dialog it should open.
            foreach (string[] d in new[] { new[] { "m_CompleteBtn", "PveGift_Dlg" }, new[] { "m_EvolveBtn", "SelectBagEvolve_Dlg" }, new[] { "m_CardEquiptmentBtn", "PveAutoEquipment_Dlg" } })
            {
                Tap(player, "GetAllRewardItem/" + d[0]);
                Assert.True(player.WaitUntil(() => player.Screen().Contains("[" + d[1] + "]")));
                player.Wait(1);
                // Destroyed directly so the next shortcut is tapped on the map again, with a frame
                // on each side to settle.
                PanelManagerCtrl.DestroyDialog(d[1]);
                player.Wait(1);
            }
        });
        Assert.DoesNotContain("Class ID is Error", log);
    }

    [Fact]
    public void TheAutoEquipDialogPutsThePieceOnThePickedCard()
    {
        GamePlayer player = PveTests.OpenChapter();
        Assert.Contains("m_CardEquipmentLabel: 4", player.Screen());
        string log = DataTests.Log(() => Tap(player, "GetAllRewardItem/m_CardEquiptmentBtn"));
        Assert.DoesNotContain("Parse Equipment Error", log);
        // Buttons run to #4 and stop, matching the count of 4 on the shortcut label.
        Assert.Contains("m_AutoEquipmentBtn#4", player.Screen());
        Assert.DoesNotContain("m_AutoEquipmentBtn#5", player.Screen());
        Tap(player, "m_AutoEquipmentBtn#4");
        Tap(player, "m_CardHolderList0");
        // A team power gain on the label shows the piece went onto the picked card.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Label: Team power +")), player.Screen());
    }
}
