/*
 * Drives the shop, recharge, VIP and touchstone screens by clicking named controls, and checks
 * each outcome both on screen and on the server's GameServer.Account record of the logged-in
 * account. Veteran reads that record through PveTests, so a test can set gold or card capacity
 * directly under the store's lock before acting. A null from Click is treated as a successful
 * click. Purchases go through ChargeManager.StorePurchase, which answers unpaid unless a test
 * swaps it; the paying test restores it in a finally block so the other tests keep the unpaid
 * answer.
 */
using System.Linq;
using Xunit;

// Shop draws, recharge, VIP and the touchstone, typed into the Player as the existing account.
public class ShopTests
{
    static GameServer.Account Veteran => PveTests.Veteran;

    static GamePlayer OpenShop()
    {
        GamePlayer player = PveTests.Login();
        Assert.Null(player.Click("m_ShopBtn"));
        // The one-draw price at 30 gold marks the shop as loaded.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_OnePriceLabel: 30[gold]")));
        return player;
    }

    [Fact]
    public void AFreeDrawShowsTheDrawnCardAndPutsItInTheBag()
    {
        GamePlayer player = OpenShop();
        // VIP 1 saves two hours on the gold pack only.
        Assert.Single(player.Screen().Split('\n'), l => l.Contains("m_Vip: -120 minutes (VIP 1)"));
        Assert.Null(player.Click("m_GoldLook/m_Lookbtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[DrawCardDescriptiop_Dlg]")));
        Assert.Null(player.Click("m_OkBtn"));

        int cards = Veteran.cards.Count;
        Assert.Null(player.Click("m_FreeBtn#1"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[BuyShopResult_Panel]")));
        // The result slot fills after the panel opens, so the test waits for a nonzero item ID
        // before reading it.
        Assert.True(player.WaitUntil(() => player.Find("m_bagItemList2").GetComponent<BagShowItem>().ItemID > 0));
        int drawn = player.Find("m_bagItemList2").GetComponent<BagShowItem>().ItemID;
        Assert.Equal(cards + 1, Veteran.cards.Count);
        // The new card is appended on the server, and the client holds a card in the same bag
        // slot, so both sides agree on the draw.
        Assert.Equal(drawn, Veteran.cards.Last().id);
        Assert.Contains(PlayerInfomation.Instance.CardData.Values, c => c.bagSlot == Veteran.cards.Last().slot);

        // The gold pack's free draw waits 48 hours now.
        Assert.True(player.WaitUntil(() => player.Click("m_CloseBtn") == null));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("button m_FreeBtn#1 (off)")));
    }

    [Fact]
    public void ATenDrawTakesTheDiamondsAndADrawWithoutThemOffersRecharge()
    {
        GamePlayer player = OpenShop();
        Assert.Null(player.Click("m_TenBtn#1"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[BuyShopResult_Panel]")));
        // The ten-draw costs 270 gold: 5000 - 270 = 4730, the figure the screen then shows.
        Assert.Equal(5000 - 270, Veteran.gold);
        // The close is retried with a wait limit of 20.
        Assert.True(player.WaitUntil(() => player.Click("m_CloseBtn") == null, 20));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_TenPriceLabel: 270[gold]")));
        Assert.Contains("m_Gold: 4730", player.Screen());

        // Set under the store's lock because the server reads the same account; 100 gold is under
        // the 270 a ten-draw costs.
        lock (GameServer.ServerHost.Store.Lock) Veteran.gold = 100;
        int cards = Veteran.cards.Count;
        Assert.Null(player.Click("m_TenBtn#1"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[Popup_Dlg]")));
        // Gold and card count unchanged: the refused draw took nothing.
        Assert.Equal(100, Veteran.gold);
        Assert.Equal(cards, Veteran.cards.Count);
        Assert.Null(player.Click("m_OkButton"));
        // Accepting the popup leads to the recharge dialog.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[Recharge_Dlg]")));
    }

    [Fact]
    public void ADrawThatDoesNotFitTheCardBagIsRefusedUnpaid()
    {
        GamePlayer player = OpenShop();
        // Room for nine more cards, one short of a ten-draw.
        lock (GameServer.ServerHost.Store.Lock) Veteran.cardCapacity = Veteran.cards.Count + 9;
        int cards = Veteran.cards.Count;
        Assert.Null(player.Click("m_TenBtn#1"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Content: Your card bag is full.")));
        // Still 5000 gold: the full bag is checked before payment.
        Assert.Equal(5000, Veteran.gold);
        Assert.Equal(cards, Veteran.cards.Count);
    }

    [Fact]
    public void TheStoreAnswersUnpaidAndARechargeAddsNothing()
    {
        GamePlayer player = PveTests.Login();
        Assert.Null(player.Click("m_RechargeBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_BuyGoldLabel: 60 gold")));
        Assert.Null(player.Click("m_BuyButton#2"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("The store did not complete the purchase.")));
        // The unpaid answer leaves both gold and VIP gold untouched.
        Assert.Equal(5000, Veteran.gold);
        Assert.Equal(0, Veteran.vipGold);
        Assert.Contains("m_Gold: 5000", player.Screen());

        Assert.Null(player.Click("m_OkButton"));
        Assert.Null(player.Click("m_DetailsBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[VIPInfo_Dlg]")));
        Assert.Contains("_VipLevelText: VIP 5", player.Screen());
    }

    [Fact]
    public void APaidChargeReachesTheServerTheVipLevelFollowsAndTheFirstChargeBonusOpens()
    {
        GamePlayer player = PveTests.Login();
        // Kept so the finally block can put back the unpaid store.
        System.Func<int, bool> unpaid = ChargeManager.StorePurchase;
        // This test's own store answers paid and tells the game server, as a store's payment notice does.
        ChargeManager.StorePurchase = value => GameServer.GameSession.Recharge(GameServer.ServerHost.Store, "veteran@example.com", value);
        try
        {
            Assert.Null(player.Click("m_RechargeBtn"));
            Assert.True(player.WaitUntil(() => player.Screen().Contains("m_BuyGoldLabel: 330 gold")));
            Assert.Null(player.Click("m_BuyButton#3"));
            Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Content: Success")));
        }
        finally { ChargeManager.StorePurchase = unpaid; }
        // 5000 + 330 = 5330 gold, and that charge lifts the account to VIP 4.
        Assert.Equal(5330, Veteran.gold);
        Assert.Equal(4, Veteran.vipLevel);
        Assert.Contains("m_VIPLevel: 4", player.Screen());
        Assert.Contains("m_Gold: 5330", player.Screen());

        Assert.Null(player.Click("m_OkButton"));
        Assert.Null(player.Click("m_BakcBtn"));
        Assert.Null(player.Click("m_FirstRechargeBtn"));
        // Waits until the collect button exists and is enabled, since the first charge opens it.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("button m_Collected") && !player.Screen().Contains("m_Collected (off)")));
        int cards = Veteran.cards.Count;
        Assert.Null(player.Click("m_Collected"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Content: Success")));
        // The bonus adds one card and brings coins to 520000, after which the button turns off.
        Assert.Equal(cards + 1, Veteran.cards.Count);
        Assert.Equal(520000, Veteran.coin);
        Assert.Contains("m_Collected (off)", player.Screen());
    }

    [Fact]
    public void TheTouchstoneTakesDiamondsForCoinsByItsRowsWithinTheVipAllowance()
    {
        GamePlayer player = PveTests.Login();
        Assert.Null(player.Click("m_TouchStone"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_TodayExchange: Exchanges left today: 3/3")));
        // Each exchange doubles the next price: 10, then 20, then 40 gold.
        foreach (string next in new[] { "[gold]20", "[gold]40" })
        {
            Assert.Null(player.Click("m_Exchange01"));
            Assert.True(player.WaitUntil(() => player.Screen().Contains("m_ExchangeGold: " + next)));
        }
        Assert.Null(player.Click("m_Exchange01"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("Exchanges left today: 0/3")));
        // Three exchanges cost 10 + 20 + 40 = 70 gold and gave 1000 + 1500 + 2000 coins.
        Assert.Equal(5000 - 10 - 20 - 40, Veteran.gold);
        Assert.Equal(500000 + 1000 + 1500 + 2000, Veteran.coin);

        // VIP 0 allows three exchanges a day: the fourth offers a VIP level instead.
        Assert.Null(player.Click("m_Exchange01"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[Popup_Dlg]")));
        // Gold stays at 4930: the refused fourth exchange takes nothing.
        Assert.Equal(5000 - 70, Veteran.gold);
    }
}
