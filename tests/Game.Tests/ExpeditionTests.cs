/*
 * Walks the existing account's expedition screen: starting a task with Auto, collecting it, and
 * claiming the daily star chest. It also checks the server's refusals for a repeated claim, an
 * early submit and a cancel. Open reaches the panel through PvP. Start acknowledges the success
 * popup and waits for the panel again. Popup reads the latest popup text and dismisses it. Some
 * requests are sent straight through CS_Main's comm module to reach server checks the buttons
 * would not allow.
 */
using System.Linq;
using Xunit;

// Expedition, typed into the Player as the existing account: PvP -> Expedition.
public class ExpeditionTests
{
    /// <summary>
    /// Every tap in this class allows 10 for its target to appear.
    /// </summary>
    static void Tap(GamePlayer player, string name) => PveTests.Tap(player, name, 10);

    static GamePlayer Open()
    {
        GamePlayer player = PveTests.Login();
        Tap(player, "m_PvpBtn");
        Assert.True(player.WaitUntil(() => player.Find("m_ExpeditionBtn") != null));
        Tap(player, "m_ExpeditionBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[Expedition_Panel]")));
        return player;
    }

    /// <summary>Starts the task of the given row (1: Beach Patrol, 20 s; 2: Cave Survey, 1 h) with Auto.</summary>
    static void Start(GamePlayer player, int row)
    {
        Tap(player, "m_StartBtn#" + row);
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[ExpeditionDetailInfo_Panel]")));
        Tap(player, "m_AutoBtn");
        Tap(player, "ExpeditionDetailInfo_Panel/m_StartBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Content: Success")));
        Tap(player, "m_OkButton");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[Expedition_Panel]")));
    }

    static string Popup(GamePlayer player)
    {
        // The wait's result is not asserted. The caller checks the returned line, which is null
        // when no popup text is on screen.
        player.WaitUntil(() => player.Screen().Contains("m_Content:"));
        // The last matching line is taken in case earlier m_Content labels are still on screen.
        string line = player.Screen().Split('\n').LastOrDefault(l => l.Contains("m_Content:"));
        player.Click("m_OkButton");
        return line;
    }

    [Fact]
    public void ATaskRunsIsCollectedAndTheDailyChestIsClaimedOnce()
    {
        GamePlayer player = Open();
        Assert.Contains("m_TimeLabel: Refreshes in", player.Screen());
        Start(player, 1);
        Tap(player, "m_OnGoingBtn");
        // One tab's list at a time.
        Assert.Contains("m_CancelBtn", player.Screen());
        Assert.DoesNotContain("m_StartBtn", player.Screen());
        Tap(player, "m_FinishedBtn");
        // The 20-second Beach Patrol must finish before the receive button becomes active, hence
        // the longer wait.
        Assert.True(player.WaitUntil(() => player.Find("m_ReceiveBtn") != null && player.Find("m_ReceiveBtn").activeInHierarchy, 3000));
        // Read before receiving, while the single task is still in the map.
        int sent = PlayerInfomation.Instance.ExpeditionTaskData.taskMap.Values.Single().slotVec.Count;
        Tap(player, "m_ReceiveBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[ExpeditionSubResult_Dlg]")), player.Screen());
        Assert.Contains("×1000", player.Screen());
        // The task pays 1000 coins (500000 + 1000 = 501000), and the small reward counter reads
        // 1/1.
        Assert.Contains("m_Coin: 501000", player.Screen());
        Assert.Contains("m_SmallRewardNum: 1/1", player.Screen());
        // The result shows an experience bar for each card sent and no more.
        Assert.Equal(sent, player.Screen().Split('\n').Count(l => l.Contains("slider m_ExpBar")));

        Tap(player, "ExpeditionSubResult_Dlg/m_CloseBtn");
        Tap(player, "m_SmallRewardBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[ExpeditionReward_Dlg]")));
        // The chest adds 2000 more coins: 501000 + 2000 = 503000.
        Assert.Contains("m_Coin: 503000", player.Screen());
        // The same tier asked again is refused by the server.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetExpeditionRewardReq(new EExpeditionStarRewardType(1), 1));
        Assert.Contains(EServerErrorTypeLoc.GetLocalizedString(new EServerErrorType(EServerErrorType.eStarReward_AlreadyGot)), Popup(player));
        Assert.Contains("m_Coin: 503000", player.Screen());
        // The next daily tier asks for six stars.
        PanelManagerCtrl.DestroyDialog("ExpeditionReward_Dlg");
        Tap(player, "m_SmallRewardBtn");
        Assert.Contains("Not enough stars for this reward yet.", Popup(player));
    }

    [Fact]
    public void ARunningTaskCannotBeSubmittedAndCancellingFreesItsCards()
    {
        GamePlayer player = Open();
        Start(player, 2);
        // The task object is kept so its card slots can still be checked after it leaves the map.
        SExpeditionTask task = PlayerInfomation.Instance.ExpeditionTaskData.taskMap.Values.Single();
        Assert.All(task.slotVec.Cast<int>(), s => Assert.False(PlayerInfomation.Instance.CardData[s].CanExpedition));

        // Submitting the one-hour Cave Survey right after starting it must fail with the time
        // error.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SubmitExpeditionReq(task.taskUUID));
        Assert.Contains(EServerErrorTypeLoc.GetLocalizedString(new EServerErrorType(EServerErrorType.eExpedition_TimeError)), Popup(player));

        Tap(player, "m_OnGoingBtn");
        Tap(player, "m_CancelBtn");
        // The cancel confirmation is awaited and accepted without asserting; the empty task map is
        // the real check.
        player.WaitUntil(() => player.Screen().Contains("[Popup"));
        player.Click("m_OkButton");
        Assert.True(player.WaitUntil(() => PlayerInfomation.Instance.ExpeditionTaskData.taskMap.Count == 0));
        Assert.All(task.slotVec.Cast<int>(), s => Assert.True(PlayerInfomation.Instance.CardData[s].CanExpedition));
    }
}
