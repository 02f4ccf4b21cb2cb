/*
 * Exercises the card-team screens of an existing account through the Player, reading each team's
 * contents back from PlayerInfomation after the server replies. Slots turns a team into its four
 * bag slots, with 0 for an empty position, and Idle is how each test knows a request has finished,
 * because the wait dialog is gone. Each test gets its Player from CardTests.Cards, and every Click
 * is asserted to return null.
 */
using System.Linq;
using Xunit;

// Teams, typed into the Player as the existing account: team 1 holds bag slots 1-4 (the
// level-20 Tide Knight leads), team 2 slots 6, 2, 3 (the level-1 Tide Knight leads).
public class TeamTests
{
    static DeckInfo Team(int id) { return PlayerInfomation.Instance.DeckData[id]; }

    /// <summary>
    /// Asks for the team again for each position so the array reflects the latest server data,
    /// which lets it sit inside a WaitUntil condition.
    /// </summary>
    static int[] Slots(int id) { return Enumerable.Range(0, 4).Select(i => Team(id).GetCard(i) == null ? 0 : Team(id).GetCard(i).bagSlot).ToArray(); }

    static bool Idle(GamePlayer p) { return !p.Screen().Contains("[Wait_Dlg]"); }

    [Fact]
    public void FourPickedCardsReplaceTeam2AndALeaderIsChosen()
    {
        GamePlayer player = CardTests.Cards();
        Assert.Null(player.Click("m_ReplaceBtn#2"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[TeamCardSet_Dlg]") && player.Find("CardItem005") != null));
        foreach (string slot in new[] { "m_CardList0#5", "m_CardList1#5", "m_CardList2#5" }) Assert.Null(player.Click(slot));
        // The bag slots are read before the clicks, in the same 5, 4, 3, 2 order, so the assertion
        // below also checks that pick order becomes team position order.
        int[] picked = new[] { 5, 4, 3, 2 }.Select(i => player.Find("CardItem00" + i).GetComponent<DeckItem_Select>().Card.Info.bagSlot).ToArray();
        foreach (int i in new[] { 5, 4, 3, 2 }) Assert.Null(player.Click("CardItem00" + i));
        Assert.Null(player.Click("m_OkBtn"));
        // Waits until all four positions are filled, so a partial update does not pass.
        Assert.True(player.WaitUntil(() => Idle(player) && Slots(2).All(s => s > 0)));
        Assert.Equal(picked, Slots(2));

        // Picks a position that differs from the current leader, so the change can be seen; if the
        // leader is already position 2, position 3 is chosen.
        int leader = Team(2).LeaderTeamSlot == 2 ? 3 : 2;
        Assert.Null(player.Click("m_LeaderBtn#2"));
        Assert.Null(player.Click("m_CardList" + leader + "#2"));
        Assert.True(player.WaitUntil(() => Idle(player) && Team(2).LeaderTeamSlot == leader));
        Assert.Equal(picked, Slots(2));
        // Team 1 must keep leader position 0, so the change stays within team 2.
        Assert.Equal(0, Team(1).LeaderTeamSlot);
    }

    [Fact]
    public void DefaultMakesTeam2TheFirstAndTheStrongestButtonFillsIt()
    {
        GamePlayer player = CardTests.Cards();
        Assert.Null(player.Click("m_DefaultBtn#2"));
        // The default button swaps the two teams: team 1 gets team 2's 6, 2, 3 with an empty
        // fourth position, and team 2 gets slots 1 to 4.
        Assert.True(player.WaitUntil(() => Idle(player) && Slots(1)[0] == 6));
        Assert.Equal(new[] { 6, 2, 3, 0 }, Slots(1));
        Assert.Equal(new[] { 1, 2, 3, 4 }, Slots(2));
        Assert.Contains("Success", player.Screen());
        Assert.Null(player.Click("m_OkButton"));

        Assert.Null(player.Click("m_AutoBtn#1"));
        Assert.True(player.WaitUntil(() => Idle(player) && Slots(1)[0] == 1));
        // Compared after sorting because only the lead card, slot 1, is waited for; the other
        // positions may come back in any order.
        Assert.Equal(new[] { 1, 2, 3, 4 }, Slots(1).OrderBy(s => s).ToArray());
        Assert.Contains("m_DeckAtk: Team ATK 13031", player.Screen());
    }

    [Fact]
    public void ACardTwiceInOneTeamIsRefused()
    {
        GamePlayer player = CardTests.Cards();
        vectorInt cards = new vectorInt(), places = new vectorInt();
        foreach (int i in new[] { 0, 1 }) { cards.Add(5); places.Add(i); }
        TempData.GlobalDatas.AddData("linktoCardArray_DstbagID", 2);
        // The request goes to the server directly, bypassing the team screen, with card 5 at
        // positions 0 and 1 of team 2; the destination is stored in TempData first.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.linktoCardArray((uint)GameEnum.BAG_CARD, cards, 2, places, 0));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("It has already been added.")));
        // The refusal leaves team 2 as it was.
        Assert.Equal(new[] { 6, 2, 3, 0 }, Slots(2));
    }

    [Fact]
    public void RemovingTheLastCardOfTeam1IsRefused()
    {
        GamePlayer player = CardTests.Cards();
        // Removes from position 3 down to 0; after each removal except the last it goes back to
        // the team panel for the next card.
        for (int n = 3; n >= 0; n--)
        {
            Assert.Null(player.Click("m_CardList" + n + "#1"));
            Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardInfoHome_Panel]")));
            Assert.Null(player.Click("m_RemoveBtn"));
            Assert.True(player.WaitUntil(() => Idle(player)));
            if (n > 0)
            {
                Assert.Null(player.Click("m_BackBtn"));
                Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardAllTeam_Panel]")));
            }
        }
        Assert.Contains("Invalid team slot.", player.Screen());
        // Only the last removal fails, so slot 1 stays at position 0.
        Assert.Equal(new[] { 1, 0, 0, 0 }, Slots(1));
    }
}
