/*
 * Plays the Lost Island with the existing account, which begins at island 70001. The tests check
 * both the screen text and the server-side account that Veteran exposes. OpenIsland logs in with a
 * chosen VIP level and opens the island map. StartFirstIsland then enters the first island, checks
 * its enemy line-up, picks one card and waits until team 0 has agents. The tests cover winning and
 * claiming a reward, quitting, resetting with and without the VIP level, and spending honor.
 */
using System.Linq;
using Xunit;

// The Lost Island, typed into the Player as the existing account (at the first island, VIP 0).
public class IslandTests
{
    static GameServer.Account Veteran => PveTests.Veteran;

    /// <summary>
    /// Defaults to 10; calls made during a battle pass a longer limit.
    /// </summary>
    static void Tap(GamePlayer player, string name, float maxSeconds = 10) => PveTests.Tap(player, name, maxSeconds);

    /// <summary>
    /// Gives the card id in enemy holder i, or 0 when the holder has no card, so waits can poll
    /// before the cards are placed.
    /// </summary>
    static int Enemy(GamePlayer player, int i)
    {
        Cardholder h = player.Find("m_CardHolderList" + i).GetComponent<Cardholder>();
        return h.Card ? h.Card.Info.ID : 0;
    }

    static GamePlayer OpenIsland(int vipLevel)
    {
        GamePlayer player = PveTests.Login(a => a.vipLevel = vipLevel);
        Tap(player, "m_PvpBtn");
        Tap(player, "m_LostIsland");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_BigMapLevelName: Lost Island")));
        // Imp Atoll is the second island; its absence shows the account is still at the first.
        Assert.DoesNotContain("Imp Atoll", player.Screen());
        return player;
    }

    /// <summary>PvP → Lost Island → the first island's enemies → Start → one card → the battle starts.</summary>
    static GamePlayer StartFirstIsland(int vipLevel)
    {
        GamePlayer player = OpenIsland(vipLevel);
        Tap(player, "LostIslandSmallArea");
        Assert.True(player.WaitUntil(() => Enemy(player, 2) == 2002100));
        Assert.Equal(2001100, Enemy(player, 0));
        Tap(player, "m_StartBtn");
        Tap(player, "CardItem000");
        Tap(player, "m_OkBtn");
        // The battle counts as started once team 0 has at least one agent; the limit here is 20.
        Assert.True(player.WaitUntil(() => MainGameUnity.instance != null && MainGameUnity.instance.game.teams.ContainsKey(0) && MainGameUnity.instance.game.teams[0].agents.Count > 0, 20));
        return player;
    }

    [Fact]
    public void AWonIslandOpensTheNextItsRewardIsClaimedOnceAndTheVipResetRestarts()
    {
        GamePlayer player = StartFirstIsland(2);
        Tap(player, "m_AutoBtn");
        // Auto plays the battle. The map naming Imp Atoll means the first island was won, so
        // lostIsland moves to 70002 while islandReward holds 70001, the reward still to claim.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_MapName: Imp Atoll"), 300));
        Assert.Contains("[LostIsLand_Panel]", player.Screen());
        Assert.Equal(70002, Veteran.lostIsland);
        Assert.Equal(70001, Veteran.islandReward);

        int coin = Veteran.coin;
        Tap(player, "LostIslandSmallArea#2");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[RewardShow_Dlg]")));
        // The claim pays 240 coins and raises honor to 320, which is 20 more than the 300 the shop
        // test shows.
        Assert.Contains("m_NumText: ×240", player.Screen());
        Assert.Equal(coin + 240, Veteran.coin);
        Assert.Equal(320, Veteran.honor);
        Tap(player, "m_CloseBtn");

        // Claimed: the next tap enters the island, and a repeated claim is refused.
        Tap(player, "LostIslandSmallArea#2");
        // With the reward claimed, the tap opens island 2's enemies (2003100 at slot 2) instead of
        // the reward dialog.
        Assert.True(player.WaitUntil(() => Enemy(player, 2) == 2003100));
        Assert.DoesNotContain("[RewardShow_Dlg]", player.Screen());
        // Sent directly to reach the server's check; coins stay at coin + 240.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetIslandRewardReq());
        Assert.True(player.WaitUntil(() => player.Screen().Contains("You have already received this reward.")));
        Assert.Equal(coin + 240, Veteran.coin);

        Tap(player, "m_OkButton");
        Tap(player, "m_Reset");
        // VIP 2 gives one reset a day for 10 gold. Afterwards both the account and
        // PlayerInfomation are back at 70001, and gold is 4990.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("Spend 10 gold to reset the Lost Island? (1 left today)")));
        Tap(player, "m_OkButton");
        Assert.True(player.WaitUntil(() => Veteran.lostIsland == 70001 && PlayerInfomation.Instance.LostIslandID == 70001));
        Assert.Equal(4990, Veteran.gold);
    }

    [Fact]
    public void ALostIslandStaysAndResetNeedsTheVipLevel()
    {
        GamePlayer player = StartFirstIsland(0);
        Tap(player, "m_PauseBtn");
        Tap(player, "m_QuitBtn");
        Tap(player, "m_OkButton");
        // Quitting ends the match without a win, so the island stays 70001 and islandReward stays
        // 0.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[MatchEnd_Dlg]")));
        Tap(player, "m_OkButton");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[LostIsLand_Panel]"), 30));
        Assert.Equal(70001, Veteran.lostIsland);
        Assert.Equal(0, Veteran.islandReward);

        // VIP 0 has no resets, so the prompt offers reaching VIP 2 for 50 gold instead.
        Tap(player, "m_Reset", 30);
        Assert.True(player.WaitUntil(() => player.Screen().Contains("No resets left. Spend 50 gold to reach VIP 2 for 1 resets a day?")));
    }

    [Fact]
    public void TheIslandShopTakesHonorAndRefusesWithoutIt()
    {
        GamePlayer player = OpenIsland(0);
        Tap(player, "m_ShopBtn");
        // The account holds 300 honor. Item 1 is refused, and item 2 leaves 50, so item 2 costs
        // 250.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("You have 300[LM]")));
        Tap(player, "m_BuyBtn#1");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("Not enough honor.")));
        Tap(player, "m_OkButton");
        Tap(player, "m_BuyBtn#2");
        Assert.True(player.WaitUntil(() => PlayerInfomation.Instance.LostIslandMoney == 50));
        // After the purchase, equipment 300201 stands at 3 and no card 1003101 was added.
        Assert.Equal(3, Veteran.equipment.Single(e => e.id == 300201).count);
        Assert.Null(Veteran.cards.FirstOrDefault(c => c.id == 1003101));
    }

    [Fact]
    public void TheChainsLastIslandHasItsArea()
    {
        // Starting the account at 70004 shows that island's area, Golem Keep, on the map.
        GamePlayer player = PveTests.Login(a => a.lostIsland = 70004);
        Tap(player, "m_PvpBtn");
        Tap(player, "m_LostIsland");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_BigMapLevelName: Lost Island")));
        Assert.Contains("m_MapName: Golem Keep", player.Screen());
    }
}
