using System.Linq;
using Xunit;

// Cards, typed into the Player as the existing account. Its team 2 starts with the second
// Tide Knight (level 1, bag slot 6); the bag holds three Training Dolls (100 exp each), 25 Tide Knight
// fragments and 50 evolution crystals.
public class CardTests
{
    /// <summary>
    /// Waits until the panel is idle, so the next click is not made while a wait dialog or input
    /// lock is up.
    /// </summary>
    internal static GamePlayer Cards()
    {
        GamePlayer player = PveTests.Login();
        Assert.Null(player.Click("m_CardBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardAllTeam_Panel]") && Idle(player)));
        return player;
    }

    /// <summary>The card screen (CardInfoHome_Panel) of a team card.</summary>
    internal static GamePlayer CardScreen(string card)
    {
        GamePlayer player = Cards();
        Assert.Null(player.Click(card));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardInfoHome_Panel]")));
        return player;
    }

    /// <summary>
    /// Team slot 2 holds the second Tide Knight, bag slot 6.
    /// </summary>
    static GamePlayer Knight() => CardScreen("m_CardList0#2");

    /// <summary>The leader's DevilBlood_Panel (fruits).</summary>
    static GamePlayer Bloodline()
    {
        GamePlayer player = CardScreen("m_CardList0#1");
        Assert.Null(player.Click("m_DevilBloodBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[DevilBlood_Panel]")));
        return player;
    }

    /// <summary>
    /// Tests wait for this before a click whose result they check.
    /// </summary>
    internal static bool Idle(GamePlayer p) { return !p.Screen().Contains("[Wait_Dlg]") && !p.Screen().Contains("(input locked)"); }

    /// <summary>
    /// Counts the Training Dolls in the client's card data. The bag starts with three.
    /// </summary>
    static int Dolls() { return PlayerInfomation.Instance.CardData.Values.Count(c => c.ID == 4001100); }

    [Fact]
    public void FeedingTwoDollsLevelsTheKnightThenItEvolvesAndLevelsItsSkill()
    {
        GamePlayer player = Knight();
        Assert.Null(player.Click("m_UpgradeBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardUpgrade_Panel]")));
        Assert.Null(player.Click("m_CardHolderList0"));
        Assert.True(player.WaitUntil(() => player.Find("CardItem001") != null));
        // The first two listed cards are used as food.
        Assert.Null(player.Click("CardItem000"));
        Assert.Null(player.Click("CardItem001"));
        Assert.Null(player.Click("m_LeftBtn"));
        // Two dolls at 100 exp each give +200.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_AddExp: +200 EXP")));
        Assert.Null(player.Click("m_UpgradeBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardUpgradeLevelUpResult_Dlg]"), 20));
        Assert.Contains("Tide Knight[-]   Lv.2", player.Screen());
        // The 200 exp carry the Knight past Lv.2 with 150 toward the next 200.
        Assert.Contains("m_CurrentExp: 150/200", player.Screen());
        // Feeding cost 200 coins from 500,000.
        Assert.Contains("m_Coin: 499800", player.Screen());
        // Both dolls fed are gone: 3 -> 1.
        Assert.Equal(1, Dolls());

        Assert.Null(player.Click("m_CloseBtn"));
        Assert.Null(player.Click("m_BackBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardInfoHome_Panel]")));
        Assert.Null(player.Click("m_AdvancedBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardAdvanced_Dlg]")));
        // 25 fragments are owned and 5 are needed. Below, 50 crystals are owned and 3 are needed.
        Assert.Contains("m_MaterialNum: Owned 25/5", player.Screen());
        Assert.Contains("m_MaterialNum: Owned 50/3", player.Screen());
        Assert.Null(player.Click("m_AdvanceBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardAdvancedResult_Dlg]"), 20));
        Assert.Contains("m_CardName: [00a0ff]Tide Knight+[-]", player.Screen());
        // The evolved card keeps bag slot 6 but has a new ID.
        Assert.Equal(1001200, PlayerInfomation.Instance.CardData[6].ID);
        // The fragment entry drops by the 5 used: 25 -> 20.
        Assert.Equal(20, PlayerInfomation.Instance.CardData.Values.First(c => c.ID == 1001101).FragmentCount);
        // Evolving cost 5,000 coins: 499,800 -> 494,800.
        Assert.Contains("m_Coin: 494800", player.Screen());

        Assert.Null(player.Click("m_CloseBtn"));
        Assert.Null(player.Click("m_BackBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardInfoHome_Panel]") && Idle(player)));
        Assert.Null(player.Click("m_SkillsBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("Tidal Slash Lv.1")));
        Assert.Null(player.Click("m_UpgradeBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_ActiveSkillNameText: Tidal Slash Lv.2"), 10));
        Assert.Equal(45, PlayerInfomation.Instance.Soul);
        // Lv.2 is the skill's top level: its buttons stay off after the animation.
        player.Wait(3);
        Assert.Contains("button m_UpgradeBtn (off)", player.Screen());
    }

    [Fact]
    public void ACardAtThePlayersLevelTakesExperienceShortOfTheNextLevel()
    {
        GamePlayer player = CardScreen("m_CardList0#1");
        PveTests.Tap(player, "m_UpgradeBtn");
        PveTests.Tap(player, "m_AutoChooseBtn");
        PveTests.Tap(player, "m_UpgradeBtn");
        // The leader is at the player's level (20), so the feed adds experience but the level
        // stays 20.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_CurrentExp: 350/20000")), player.Screen());
        Assert.Contains("m_Level: Lv.20", player.Screen());
    }

    [Fact]
    public void AfterTheAutoPickATapOnAFilledSlotPicksAgainAndTheUpgradeLevelsTheCard()
    {
        GamePlayer player = Knight();
        Assert.Null(player.Click("m_UpgradeBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardUpgrade_Panel]")));
        Assert.Null(player.Click("m_AutoChooseBtn"));
        // After the auto pick fills the slots, a tap on a filled slot opens the list again.
        Assert.Null(player.Click("m_CardHolderList0"));
        Assert.True(player.WaitUntil(() => player.Find("CardItem000") != null));
        Assert.Null(player.Click("CardItem000"));
        Assert.Null(player.Click("m_LeftBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardUpgrade_Panel]") && Idle(player)));
        Assert.Null(player.Click("m_UpgradeBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardUpgradeLevelUpResult_Dlg]"), 20));
        Assert.Contains("Tide Knight[-]   Lv.2", player.Screen());
    }

    [Fact]
    public void UpgradingWithNoCardPickedShowsTheMessage()
    {
        GamePlayer player = Knight();
        Assert.Null(player.Click("m_UpgradeBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardUpgrade_Panel]")));
        Assert.Null(player.Click("m_UpgradeBtn"));
        // The message is a one-button popup, and no card is used.
        Assert.Contains("Select at least one card.", player.Screen());
        Assert.DoesNotContain("m_CancelButton", player.Screen());
        Assert.Equal(3, Dolls());

        // Three dolls are too few to exchange.
        Assert.Null(player.Click("m_OkButton"));
        // An exchange takes five dolls of one grade; with three, the server refuses and the dolls
        // are kept.
        PveTests.Tap(player, "m_Exchangebtn");
        PveTests.Tap(player, "m_OkButton");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("Exchanging needs five experience cards")), player.Screen());
        Assert.Equal(3, Dolls());
    }

    [Fact]
    public void EvolvingWithoutTheFragmentsIsRefused()
    {
        GamePlayer player = Knight();
        // The request is sent without the UI. unchecked turns -1 into uint.MaxValue, which names
        // no material, and the material vector is empty.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.EvolveCard(6, unchecked((uint)-1), new vectorInt()));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("The material does not exist.")));
        // A refused evolution leaves the ID and the coins unchanged.
        Assert.Equal(1001100, PlayerInfomation.Instance.CardData[6].ID);
        Assert.Contains("m_Coin: 500000", player.Screen());
    }

    [Fact]
    public void FruitsRaiseTheLeadersStatsUpTo45PercentAndAreUsedUp()
    {
        GamePlayer player = Bloodline();
        Assert.Null(player.Click("m_AutoChooseBtn"));
        Assert.Null(player.Click("m_UseBtn"));
        CardInfo knight = null;
        // Keeps the entry that met the condition, so the asserts below read that same object.
        Assert.True(player.WaitUntil(() => (knight = PlayerInfomation.Instance.CardData[1]).HpEnhance > 0 && Idle(player), 20));
        // The bonus is capped at 45% of each stat without equipment, truncated by the int cast:
        // for example, 1,001 HP gives 450.
        Assert.Equal((int)(knight.HpNoEquipment * 0.45f), knight.HpEnhance);
        Assert.Equal((int)(knight.AtkNoEquipment * 0.45f), knight.AtkEnhance);
        Assert.Equal((int)(knight.DefNoEquipment * 0.45f), knight.DefEnhance);
        Assert.True(PlayerInfomation.Instance.BankBagData.GetNum(20007) < 10);
    }

    [Fact]
    public void TheFruitCountsPlusAndMinusSetHowManyAreUsed()
    {
        GamePlayer player = Bloodline();
        Assert.Null(player.Click("m_BagItemList0"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[DevilBloodBagSelect_Panel]")));
        Assert.Null(player.Click("m_Btn#1"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[DevilBloodConfirm_Dlg]")));
        Assert.Null(player.Click("m_AddButton"));
        Assert.Null(player.Click("m_AddButton"));
        Assert.Null(player.Click("m_AddButton"));
        Assert.Null(player.Click("m_MinusButton"));
        // Three pluses and one minus show 3, so the count starts at 1.
        Assert.Contains("m_CurrentNumText: 3", player.Screen());
        Assert.Null(player.Click("m_OkButton"));
        Assert.Null(player.Click("m_UseBtn"));
        // Using 3 fruits of 20001 gives +150 HP, 50 each, and leaves 7 of them.
        Assert.True(player.WaitUntil(() => PlayerInfomation.Instance.CardData[1].HpEnhance == 150 && Idle(player), 20));
        Assert.Equal(7, PlayerInfomation.Instance.BankBagData.GetNum(20001));
    }

    [Fact]
    public void ACardNotOwnedInTheCollectionShowsWhereItsFragmentsAre()
    {
        GamePlayer player = Cards();
        Assert.Null(player.Click("m_AllCardBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardBagColleciton_Panel]")));
        PveTests.Tap(player, "100_02#1");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_NotifyName: Where to find the fragments (20 make one)")), player.Screen());
        lock (UnityEngine.EngineHost.Exceptions) Assert.Empty(UnityEngine.EngineHost.Exceptions);
    }

    [Fact]
    public void TwentyFragmentsSummonATideKnight()
    {
        GamePlayer player = Cards();
        Assert.Null(player.Click("m_AllCardBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardBagColleciton_Panel]")));
        Assert.Null(player.Click("m_FragmentBtn"));
        Assert.Contains("m_label: ×[00ff00]25[-]", player.Screen());
        Assert.Null(player.Click("1001101"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[MergeFragmentCard_Dlg]")));
        Assert.Null(player.Click("m_SummonBtn"));
        // Summoning uses 20 of the 25 fragments, leaving 5. It adds a third Tide Knight to the two
        // owned.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_label: ×[00ff00]5[-]")));
        Assert.Equal(3, PlayerInfomation.Instance.CardData.Values.Count(c => c.ID == 1001100));
    }

    [Fact]
    public void SellingTwoCardsRemovesThemAndAddsTheirCoins()
    {
        GamePlayer player = Cards();
        Assert.Null(player.Click("m_AllCardBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_LeftLabel: Sell") && player.Find("CardItem005") != null));
        // Reads the bag slots of the second and third listed cards before selling, while the list
        // still shows them.
        int[] sold = new[] { 1, 2 }.Select(i => player.Find("CardItem00" + i).GetComponent<DeckItem_Select>().Card.Info.bagSlot).ToArray();
        int price = sold.Sum(s => PlayerInfomation.Instance.CardData[s].SellPrice);
        Assert.Null(player.Click("m_LeftBtn#2"));
        // The first press enters sell mode; the second, with nothing picked, only warns.
        Assert.Null(player.Click("m_LeftBtn#2"));
        Assert.Contains("Select the cards to sell first.", player.Screen());
        Assert.Null(player.Click("m_OkButton"));
        Assert.Null(player.Click("m_LeftBtn#2"));
        Assert.Null(player.Click("CardItem001"));
        Assert.Null(player.Click("CardItem002"));
        Assert.Null(player.Click("m_LeftBtn#2"));
        Assert.Contains("Sell the selected cards?", player.Screen());
        Assert.Null(player.Click("m_OkButton"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_AllCardbagNumber: 4/100")));
        // The coins rise by the sum of the two cards' SellPrice.
        Assert.Contains("m_Coin: " + (500000 + price), player.Screen());
        Assert.DoesNotContain(sold, s => PlayerInfomation.Instance.CardData.ContainsKey(s));
    }
}
