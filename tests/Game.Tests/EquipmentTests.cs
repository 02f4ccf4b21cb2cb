/*
 * Drives the card screen of the existing account's first card through equipping, levelling,
 * strengthening, selling and auto-equip. Each test checks both the shown text and
 * PlayerInfomation's card and bag data. Every test starts from CardScreen. PutOn performs the
 * equip round trip and returns only after the bag and wait dialogs have closed, so the assertions
 * after it read the updated card. The account holds 500000 coins on these screens, and that is the
 * base for each coin check below.
 */
using System.Linq;
using Xunit;

// Equipment, typed into the Player as the existing account: its first card (Tide Knight,
// level 20, water) and its equipment bag (a water ring, a level-15 Abyss Blade, a sword, armour, a charm).
public class EquipmentTests
{
    /// <summary>
    /// Opens the card info screen on the first card of the first list; every test here begins
    /// there.
    /// </summary>
    static GamePlayer CardScreen() => CardTests.CardScreen("m_CardList0#1");

    /// <summary>Taps the card's slot, picks the item-th piece the bag dialog lists and confirms.</summary>
    static void PutOn(GamePlayer player, string slot, string item)
    {
        // Each tap is asserted to return null. The bag dialog's list items appear asynchronously,
        // hence the wait before clicking one.
        Assert.Null(player.Click(slot));
        Assert.True(player.WaitUntil(() => player.Find(item) != null));
        Assert.Null(player.Click(item));
        Assert.Null(player.Click("m_RighttBtn"));
        // The wait dialog must be gone as well as the bag dialog before the caller reads the
        // card's equipment.
        Assert.True(player.WaitUntil(() => !player.Screen().Contains("[EquipmentBag_Dlg]") && !player.Screen().Contains("[Wait_Dlg]")));
    }

    /// <summary>
    /// Card data keyed 1 is the Tide Knight these tests equip.
    /// </summary>
    static CardInfo Knight() { return PlayerInfomation.Instance.CardData[1]; }

    [Fact]
    public void ARingGoesOnTheCardLevelsUpEvolvesAndComesBackToTheBag()
    {
        GamePlayer player = CardScreen();
        Assert.Contains("m_Power: Power 3784", player.Screen());

        PutOn(player, "m_Holderjiezhi", "EquipmentItem000");
        // The ring adds 90 power: 3784 + 90 = 3874.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("Team power +90")));
        Assert.Contains("m_Power: Power 3874", player.Screen());
        Assert.Equal(300400, Knight().Equipments[EEquipmentPart.EEquipRing].ID);
        // Once the ring is equipped, id 300400 is no longer in the bag.
        Assert.DoesNotContain(PlayerInfomation.Instance.EquipmentBagData.Values, e => e.ID == 300400);

        Assert.Null(player.Click("m_Holderjiezhi"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[EquipmentInfo_Dlg]")));
        Assert.Contains("Tide Ring", player.Screen());
        // Two level-ups take the ring from Lv.1 to Lv.3 for 600 coins in total: 500000 - 600 =
        // 499400.
        Assert.Null(player.Click("m_UpgradeBtn#2"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_OldLevel: Lv.2")));
        Assert.Null(player.Click("m_UpgradeBtn#2"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_OldLevel: Lv.3")));
        Assert.Contains("m_Coin: 499400", player.Screen());

        Assert.Null(player.Click("m_StrengthenBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[StrengthenEquipment_Panel]")));
        // Strengthening needs 2 of material 8001, and 50 are owned.
        Assert.Contains("m_MaterialNum: Owned 50/2", player.Screen());
        Assert.Null(player.Click("m_StrengthenBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_NameEquipmentC: [ffffff]Tide Ring+[-]")));
        // The evolve costs 1000 coins (499400 - 1000 = 498400) and two materials (50 - 2 = 48).
        // The ring keeps level 3.
        Assert.Contains("m_Coin: 498400", player.Screen());
        Assert.Equal(48, PlayerInfomation.Instance.BankBagData.GetNum(8001));
        Assert.Equal(3, Knight().Equipments[EEquipmentPart.EEquipRing].Level);

        Assert.Null(player.Click("m_Back"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardInfoHome_Panel]")));
        Assert.Null(player.Click("m_Holderjiezhi"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[EquipmentInfo_Dlg]")));
        // Removing the ring drops power back to 3784. The ring returns to the bag as the evolved
        // id 300410 at level 3.
        Assert.Null(player.Click("m_RemoveBtn#2"));
        Assert.True(player.WaitUntil(() => !player.Screen().Contains("[EquipmentInfo_Dlg]")));
        Assert.Contains("m_Power: Power 3784", player.Screen());
        Assert.False(Knight().Equipments.ContainsKey(EEquipmentPart.EEquipRing));
        Assert.Contains(PlayerInfomation.Instance.EquipmentBagData.Values, e => e.ID == 300410 && e.Level == 3);
    }

    [Fact]
    public void APieceWithNoFurtherStageOpensItsStrengthenScreenAndIsRefused()
    {
        GamePlayer player = CardScreen();
        // Puts the bag's first listed piece in the weapon slot; per the test, this piece has no
        // further stage.
        PutOn(player, "m_Holderwuqi", "EquipmentItem000");
        PveTests.Tap(player, "m_Holderwuqi");
        PveTests.Tap(player, "m_StrengthenBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[StrengthenEquipment_Panel]")));
        // Opening the strengthen screen for such a piece must raise no engine exception; the
        // exception list is read under its own lock.
        lock (UnityEngine.EngineHost.Exceptions) Assert.Empty(UnityEngine.EngineHost.Exceptions);
        PveTests.Tap(player, "m_StrengthenBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("It cannot evolve further.")), player.Screen());
    }

    [Fact]
    public void SellingTwoPiecesFromTheBagRemovesThemAndAddsTheirPrice()
    {
        GamePlayer player = CardScreen();
        Assert.Null(player.Click("m_BackBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardAllTeam_Panel]")));
        Assert.Null(player.Click("m_EquipmentsBtn"));
        Assert.True(player.WaitUntil(() => player.Find("EquipmentItem004") != null));
        // The bag holds 6 of its 100 slots before the sale.
        Assert.Contains("m_bagNum: 6/100", player.Screen());

        // Whole pieces by rarity then level: the charm and the ring, the armour (level 3), the sword (level 5), the blade.
        Assert.Null(player.Click("m_RightBtn#2"));
        // m_RightBtn#2 is pressed before picking items 002 and 003 and again after them. The
        // second press shows the sale prompt with their combined price of 1700.
        Assert.Null(player.Click("EquipmentItem002"));
        Assert.Null(player.Click("EquipmentItem003"));
        Assert.Null(player.Click("m_RightBtn#2"));
        Assert.Contains("Sell the selected equipment for 1700 coins?", player.Screen());
        Assert.Null(player.Click("m_OkButton"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Content: Success")));
        // 500000 + 1700 = 501700 coins, and the bag drops from 6 to 4.
        Assert.Contains("m_Coin: 501700", player.Screen());
        Assert.Contains("m_bagNum: 4/100", player.Screen());
        // The two sold pieces are ids 300100 and 300200.
        Assert.DoesNotContain(PlayerInfomation.Instance.EquipmentBagData.Values, e => e.ID == 300100 || e.ID == 300200);
    }

    [Fact]
    public void TheBagsCentreButtonNamesTheOtherTab()
    {
        GamePlayer player = CardScreen();
        Assert.Null(player.Click("m_BackBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardAllTeam_Panel]")));
        Assert.Null(player.Click("m_EquipmentsBtn"));
        // The centre label names the tab the button switches to, so it starts at Fragment and
        // alternates on each press.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_CenterLabel: Fragment")));
        Assert.Null(player.Click("m_CenternBtn"));
        Assert.Contains("m_CenterLabel: Whole pieces", player.Screen());
        Assert.Null(player.Click("m_CenternBtn"));
        Assert.Contains("m_CenterLabel: Fragment", player.Screen());
    }

    [Fact]
    public void ALevelUpTheCoinsCannotPayIsRefused()
    {
        GamePlayer player = CardScreen();
        PutOn(player, "m_Holderwuqi", "EquipmentItem001");
        // The second listed piece is the level-15 blade, id 300500, now in the weapon slot.
        Assert.Equal(300500, Knight().Equipments[EEquipmentPart.EEquipWeapon].ID);
        Assert.Null(player.Click("m_Holderwuqi"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[EquipmentInfo_Dlg]")));
        Assert.Contains("Upgrade cost: 750000 coins", player.Screen());
        Assert.Null(player.Click("m_UpgradeBtn#2"));
        // 750000 is more than the 500000 owned, so the coins and the blade's level 15 stay
        // unchanged.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("Not enough coins.")));
        Assert.Contains("m_Coin: 500000", player.Screen());
        Assert.Equal(15, Knight().Equipments[EEquipmentPart.EEquipWeapon].Level);
    }

    [Fact]
    public void AutoLevelUpStopsAtTheCardsLevel()
    {
        GamePlayer player = CardScreen();
        PutOn(player, "m_Holderjiezhi", "EquipmentItem000");
        Assert.Null(player.Click("m_Holderjiezhi"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[EquipmentInfo_Dlg]")));
        Assert.Null(player.Click("m_AutoUpgradeBtn"));
        // Auto level-up stops at Lv.20, the card's level, for 500000 - 462000 = 38000 coins. A
        // second press is then refused.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_OldLevel: Lv.20")));
        Assert.Contains("m_Coin: 462000", player.Screen());
        Assert.Null(player.Click("m_AutoUpgradeBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("The equipment is already at its maximum level.")));
    }

    [Fact]
    public void AutoEquipPutsOnTheStrongestFittingPiecesThenFindsNothingBetter()
    {
        GamePlayer player = CardScreen();
        Assert.Null(player.Click("m_Auto"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[ShowPower_Dlg]")));
        // Ordered by part key, four slots get ids 300200, 300400, 300300 and 300500, which leaves
        // 6 - 4 = 2 pieces in the bag.
        Assert.Equal(new[] { 300200, 300400, 300300, 300500 }, Knight().Equipments.OrderBy(e => e.Key).Select(e => e.Value.ID));
        Assert.Equal(2, PlayerInfomation.Instance.EquipmentBagData.Count);

        Assert.Null(player.Click("m_Auto"));
        // A second Auto right after reports no matching equipment.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("No matching equipment.")));
    }
}
