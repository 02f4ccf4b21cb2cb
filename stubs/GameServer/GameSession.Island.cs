// Stand-in of the game server: the Lost Island chain (maplist.basic rows of base map GameEnum.LostIsLandMapID,
// each island's enemies from its battles.Basic waves), its battles, the reward a won island owes, the VIP
// reset and the island shop (shop.LS, paid in honor), from the stored account.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Account
    {
        public int islandReward, islandResets, honor, lostShopState;
        public string islandDay = "";
    }

    public partial class GameSession
    {
        List<int> islandAttack = new List<int>();

        static void IslandDay(Account a)
        {
            string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
            if (a.islandDay == today) return;
            if (a.islandDay.Length > 0) { a.islandResets = 0; a.lostShopState = 0; }
            a.islandDay = today;
        }

        static int FirstIsland()
        {
            return Tables.Rows("maplist.basic").Where(r => Tables.Int(r, 2) == GameEnum.LostIsLandMapID).Select(r => Tables.Int(r, 0)).DefaultIfEmpty(0).Min();
        }

        /// <summary>The monsters of an island's waves as the cards they are (monster.Basic CardID and Level); none past the chain's end.</summary>
        static List<Item> Enemies(int island)
        {
            List<Item> cards = new List<Item>();
            foreach (string[] wave in Tables.Rows("battles.Basic").Where(r => Tables.Int(r, 1) == island))
                for (int col = 2; col < 8; col++)
                {
                    string[] m = Tables.Rows("monster.Basic").FirstOrDefault(r => Tables.Int(r, 0) == Tables.Int(wave, col));
                    if (m != null) cards.Add(new Item { id = Tables.Int(m, 1), level = Tables.Int(m, 3), slot = cards.Count + 1 });
                }
            return cards;
        }

        void SendKeyNum(int key, int num)
        {
            keyValueInfoMap m = new keyValueInfoMap();
            m[key] = new keyValueInfo { getnum = num };
            Send("On_SendLeftTimeMap", m);
        }

        void SendIsland() { Send("On_UpdateLostIslandLevel", me.lostIsland, me.islandReward); }

        void CreateIslandGame()
        {
            vectorItemInfos v = new vectorItemInfos();
            List<Item> enemies = Enemies(me.lostIsland);
            foreach (Item c in enemies) v.Add(ItemInfo(c));
            int error = me.level < GameEnum.OPEN_LostIsland_LEVEL ? EServerErrorType.eGS_LevelNotMatch : enemies.Count == 0 ? EServerErrorType.eGS_MapError : EServerError.OPERATE_SUCCESS;
            Send("On_CreateIslandGameResult", v, E(error));
        }

        void SetIslandAttackCard(vectorPvPAttackCard attackCards)
        {
            if (!AttackCards(attackCards, islandAttack)) { Send("On_SetIslandAttackCardFailed", E(EServerErrorType.eItemError_CardSlot_NoExist)); return; }
            Send("On_SetIslandAttackCardOK", attackCards);
        }

        /// <summary>A won island owes its reward and opens the next one.</summary>
        void StartIslandGame()
        {
            int island = me.lostIsland;
            List<Item> enemies = Enemies(island);
            int error = enemies.Count == 0 ? EServerErrorType.eGS_MapError : me.islandReward != 0 ? EServerErrorType.eGS_MapError
                : islandAttack.Count == 0 ? EServerErrorType.eItemError_CardSlot_NoExist : EServerError.OPERATE_SUCCESS;
            if (error != EServerError.OPERATE_SUCCESS) { Send("On_StartIslandGameResult", E(error)); return; }
            vectorAgentInfos mine = new vectorAgentInfos(), theirs = new vectorAgentInfos();
            foreach (int s in islandAttack) mine.Add(Agent(me.cards.First(c => c.slot == s)));
            foreach (Item c in enemies) theirs.Add(Agent(c));
            BeginBattle(EngGameType.LostIslandGame, "On_StartLostIsland", new object[] { mine, theirs, B<SAllBattleData>() }, (won, replay) =>
            {
                if (won && me.lostIsland == island)
                {
                    me.islandReward = island;
                    me.lostIsland = Tables.Int(MapRow(island), 4);
                    SendIsland();
                }
                return null;
            });
            Send("On_StartIslandGameResult", Ok);
        }

        void QuitIslandGame() { Send("On_QuitIslandGameResult", Ok); }

        /// <summary>The owed island's CoinMin coins (raised by the VIP level's LsReWard percent), one of each DropItemList item,
        /// and a tenth of the coins as honor.</summary>
        void GetIslandRewardReq()
        {
            vectorRewardItems v = new vectorRewardItems();
            string[] row = me.islandReward == 0 ? null : MapRow(me.islandReward);
            if (row == null) { Send("On_GetIslandRewardResult", E(EServerErrorType.eIsland_RewardHaveGot), v); return; }
            me.islandReward = 0;
            int coins = Tables.Int(row, 9) * (100 + VipColumn(me, 6)) / 100;
            List<KeyValuePair<int, int>> items = new List<KeyValuePair<int, int>> { new KeyValuePair<int, int>(Coin, coins) };
            foreach (string id in (row.Length > 11 ? row[11] : "").Split(','))
                if (int.TryParse(id, out int i) && i > 0) items.Add(new KeyValuePair<int, int>(i, 1));
            foreach (KeyValuePair<int, int> i in items) if (Grant(i.Key, i.Value)) v.Add(new SRewardItem { itemID = i.Key, count = i.Value });
            me.honor += Tables.Int(row, 9) / 10;
            Send("On_updateHonor", me.honor);
            Send("On_GetIslandRewardResult", Ok, v);
        }

        /// <summary>The VIP level's LsReset resets a day, at the lost-island price of conversionnum.change: the chain starts again.</summary>
        void ResetLostIsland()
        {
            IslandDay(me);
            int price = ConversionGold(5, me.islandResets + 1);
            int error = me.islandResets >= VipColumn(me, 5) || price == 0 ? EServerErrorType.eLostIsland_CannotReset
                : me.gold < price ? EServerError.BAG_MONEY_GOLD_NOT_ENOUGH : EServerError.OPERATE_SUCCESS;
            if (error == EServerError.OPERATE_SUCCESS)
            {
                me.gold -= price;
                me.islandResets++;
                me.lostIsland = FirstIsland();
                SendMoney();
                SendKeyNum(EKeyType.eKeyType_IslandResetNum, me.islandResets);
                SendIsland();
            }
            Send("On_ResetLostIslandResult", E(error));
        }

        // ---- the island shop: every row of shop.LS, each bought once until the next refresh ----
        void RequestLostShop()
        {
            IslandDay(me);
            Send("On_RequestLostShopResult", ShopList("shop.LS"), me.honor, (ulong)me.lostShopState, ShopRefreshGold, 0, (ulong)ArenaDayEnd());
        }

        void RefreshLostShop()
        {
            if (me.gold < ShopRefreshGold) { Send("On_RefreshLostShopResult", E(EServerError.BAG_MONEY_GOLD_NOT_ENOUGH), new vectorInt(), me.honor, 0UL, ShopRefreshGold, 0, 0UL); return; }
            me.gold -= ShopRefreshGold;
            me.lostShopState = 0;
            SendMoney();
            Send("On_RefreshLostShopResult", Ok, ShopList("shop.LS"), me.honor, 0UL, ShopRefreshGold, 0, (ulong)ArenaDayEnd());
        }

        void BuyLostShopItem(int shopItemID)
        {
            IslandDay(me);
            int error = BuyShopRow("shop.LS", shopItemID, ref me.honor, ref me.lostShopState,
                EServerErrorType.eLostShop_IDError, EServerErrorType.eLostShop_ItemBeSoldOut, EServerErrorType.eLostShop_NotEnoughHonor);
            if (error == EServerError.OPERATE_SUCCESS) Send("On_updateHonor", me.honor);
            Send("On_BuyLostShopItemResult", E(error));
        }
    }
}
