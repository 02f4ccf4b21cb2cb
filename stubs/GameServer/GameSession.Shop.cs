// Stand-in of the game server: the summon shop (shop.Card packs drawing from shop.CardPool), recharge and
// VIP (VIP.Level), the first-charge bonus (charge.FirstReward), the touchstone (conversionnum.Touchstone)
// and the energy / raid boss / arena attempt purchases (conversionnum.change, allowances of VIP.NewVip),
// each priced from the stored money.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Account
    {
        public int vipGold;                             // gold bought at the store (VIP.Level SpendMoney)
        public long monthCardEnd;
        public bool firstChargeTaken;
        public Dictionary<int, int> charges = new Dictionary<int, int>();       // store value -> times bought
        public Dictionary<int, long> freeDrawTime = new Dictionary<int, long>(); // free pack -> its last draw
        public Dictionary<int, int> dayCounts = new Dictionary<int, int>();      // EKeyType -> count today
        public string countDay = "";
        public int bossLeftNum, pvpLeftNum;             // raid boss and arena attempts left (bought ones added)
    }

    public partial class GameSession
    {
        static readonly Random random = new Random();

        /// <summary>The shop's part of the login pushes: VIP, first charges, month card, today's counts, ready free draws.</summary>
        void ShopLogin()
        {
            Send("On_UpdateVIPInfo", Vip());
            Send("On_UpdateFirstCharge", FirstCharges());
            Send("On_UpdateMonthCardLeftDay", MonthCardDays(me));
            keyValueInfoMap m = new keyValueInfoMap();
            foreach (int key in new[] { EKeyType.eKeyType_DrawFreeCard, EKeyType.eKeyType_PvpBuyNum, EKeyType.eKeyType_BossBuyNum, EKeyType.eKeyType_CoinBuyNum, EKeyType.eKeyType_HopeBuyNum, EKeyType.eKeyType_GoldDrawFreeCardCount })
                m[key] = Count(key);
            Send("On_SendLeftTimeMap", m);
            Send("On_UpdateFreeDrawCount", FreeDrawsReady());
        }

        // ---- today's counts (EKeyType) ----
        int Today(int key)
        {
            string day = DateTime.UtcNow.ToString("yyyy-MM-dd");
            if (me.countDay != day) { me.countDay = day; me.dayCounts.Clear(); }
            int n;
            return me.dayCounts.TryGetValue(key, out n) ? n : 0;
        }

        keyValueInfo Count(int key)
        {
            int total = 0;
            string[] free = Packs().FirstOrDefault(p => FreeKey(p) == key);
            if (free != null) total = Tables.Int(free, 5);
            return new keyValueInfo { getnum = Today(key), totalnum = total, lastGetTime = Tables.Now() };
        }

        void Counted(int key)
        {
            me.dayCounts[key] = Today(key) + 1;
            Send("On_UpdateLeftTimes", new EKeyType(key), Count(key));
        }

        // ---- money and VIP ----
        /// <summary>Takes price of a money type (1 coin, 2 gold) if the stored money covers it; 0 when it does, else the error.</summary>
        int Pay(int moneyType, int price)
        {
            if (moneyType == GameEnum.MoneyType_Coin ? me.coin < price : me.gold < price)
                return moneyType == GameEnum.MoneyType_Coin ? EServerError.BAG_MONEY_WOLD_NOT_ENOUGH : EServerError.BAG_MONEY_GOLD_NOT_ENOUGH;
            if (moneyType == GameEnum.MoneyType_Coin) me.coin -= price; else me.gold -= price;
            SendMoney();
            return EServerError.OPERATE_SUCCESS;
        }

        SVipInfo Vip()
        {
            SVipInfo v = B<SVipInfo>();
            v.vipLevel = me.vipLevel;
            v.vipGold = me.vipGold;
            return v;
        }

        /// <summary>VIP.NewVip column of the account's VIP level (1 arena, 2 energy, 3 gold free-draw minutes saved, 7 raid boss, 10 touchstone).</summary>
        int VipAllows(int column)
        {
            string[] r = Tables.Rows("VIP.NewVip").FirstOrDefault(x => Tables.Int(x, 0) == me.vipLevel);
            return r == null ? 0 : Tables.Int(r, column);
        }

        static int MonthCardDays(Account a) { return (int)Math.Max(0, (a.monthCardEnd - Tables.Now() + 86399) / 86400); }

        mapIntInt FirstCharges()
        {
            mapIntInt m = new mapIntInt();
            foreach (KeyValuePair<int, int> c in me.charges) m[c.Key] = c.Value;
            return m;
        }

        // ---- summon shop ----
        static List<string[]> Packs() { return Tables.Rows("shop.Card"); }
        static bool IsFree(string[] pack) { return Tables.Int(pack, 4) > 0; }
        static int FreeKey(string[] pack) { return !IsFree(pack) ? 0 : Tables.Int(pack, 1) == GameEnum.MoneyType_Coin ? EKeyType.eKeyType_DrawFreeCard : EKeyType.eKeyType_GoldDrawFreeCardCount; }

        /// <summary>Seconds between two free draws of the pack; VIP.NewVip GoldShortTime shortens the gold pack's.</summary>
        int FreeWait(string[] pack) { return (Tables.Int(pack, 4) - (Tables.Int(pack, 1) == GameEnum.MoneyType_Gold ? VipAllows(3) : 0)) * 60; }

        long FreeDrawTime(string[] pack) { long t; return me.freeDrawTime.TryGetValue(Tables.Int(pack, 0), out t) ? t : 0; }

        /// <summary>0 when the free pack may be drawn now: its wait since the last draw is over and today's draws are left.</summary>
        int FreeDrawError(string[] pack)
        {
            if (Today(FreeKey(pack)) >= Tables.Int(pack, 5)) return EServerErrorType.eExceedFreeDrawCount;
            return FreeDrawTime(pack) + FreeWait(pack) > Tables.Now() ? EServerErrorType.eCardbag_TimeNotEnough : EServerError.OPERATE_SUCCESS;
        }

        int FreeDrawsReady() { return Packs().Count(p => IsFree(p) && FreeDrawError(p) == EServerError.OPERATE_SUCCESS); }

        void RequestPlayerShopInfo(int shopType)
        {
            vectorShopItemInfos v = new vectorShopItemInfos();
            foreach (string[] p in Packs())
            {
                SShopItemInfo s = B<SShopItemInfo>();
                s.ID = Tables.Int(p, 0);
                s.moneyType = Tables.Int(p, 1);
                s.price = Tables.Int(p, 2);
                s.isVisible = true;
                s.shopType = shopType;
                s.totalTime = FreeWait(p);
                s.lastRanomCardTime = (int)FreeDrawTime(p);
                v.Add(s);
            }
            Send("On_SendShopRareitemTrackInfo", false, v);
            Send("On_UpdateFreeDrawCount", FreeDrawsReady());
        }

        /// <summary>Draws cards of the pack's shop group at random by the pool's weights and puts them in the bag.</summary>
        VecItemInfoSimple Draw(string[] pack)
        {
            List<string[]> pool = Tables.Rows("shop.CardPool").Where(r => Tables.Int(r, 0) == Tables.Int(pack, 0) / 1000).ToList();
            VecItemInfoSimple cards = new VecItemInfoSimple();
            int total = pool.Sum(r => Tables.Int(r, 2));
            for (int n = 0; n < Tables.Int(pack, 3) && total > 0; n++)
            {
                int pick = random.Next(total);
                string[] row = pool.First(r => (pick -= Tables.Int(r, 2)) < 0);
                Grant(Tables.Int(row, 1), 1);
                cards.Add(new itemInfoSimple { itemID = Tables.Int(row, 1), Count = 1 });
            }
            return cards;
        }

        void BuyCardBag(SBuyItemInfo item, int unused)
        {
            string[] pack = Packs().FirstOrDefault(p => Tables.Int(p, 0) == item.itemID && !IsFree(p));
            int error = pack == null ? EServerErrorType.eItemError_BuyCantFindItem
                : CardBagFull(Tables.Int(pack, 3)) ? EServerErrorType.eItemError_CardBagFull : Pay(Tables.Int(pack, 1), Tables.Int(pack, 2));
            if (error != EServerError.OPERATE_SUCCESS) { Send("On_BuyItemResult", E(error)); return; }
            Send("On_BuyItemSuccAck", 0, item, Draw(pack));
        }

        void BuyCardBagForFree(SBuyItemInfo item)
        {
            string[] pack = Packs().FirstOrDefault(p => Tables.Int(p, 0) == item.itemID && IsFree(p));
            int error = pack == null ? EServerErrorType.eItemError_BuyCantFindItem
                : CardBagFull(Tables.Int(pack, 3)) ? EServerErrorType.eItemError_CardBagFull : FreeDrawError(pack);
            if (error != EServerError.OPERATE_SUCCESS) { Send("On_BuyItemResult", E(error)); return; }
            long now = Tables.Now();
            me.freeDrawTime[item.itemID] = now;
            Counted(FreeKey(pack));
            Send("On_UpdateFreeShopCardBagBegin", item.itemID, 0, (int)now);
            Send("On_UpdateFreeDrawCount", FreeDrawsReady());
            Send("On_BuyShopCardBagForFreeAck", 1, item, Draw(pack));
        }

        // ---- recharge (the store's paid purchases) and the first-charge bonus ----
        /// <summary>A purchase the store reports paid for this account: value gold (1024: the month card), the VIP
        /// level by VIP.Level and the first-charge record follow; the account's client is told if it is online.</summary>
        public static bool Recharge(Store store, string account, int value)
        {
            lock (store.Lock)
            {
                Account a = store.Find(account);
                if (a == null || value <= 0 || !Tables.Rows("charge.android").Any(r => Tables.Int(r, 1) == value)) return false;
                int n;
                a.charges[value] = a.charges.TryGetValue(value, out n) ? n + 1 : 1;
                if (value == 1024) a.monthCardEnd = Math.Max(a.monthCardEnd, Tables.Now()) + 30 * 86400L;
                else { a.gold += value; a.vipGold += value; }
                a.vipLevel = Tables.Rows("VIP.Level").Where(r => Tables.Int(r, 1) <= a.vipGold).Select(r => Tables.Int(r, 0)).DefaultIfEmpty(0).Max();
                List<GameSession> to;
                lock (liveSessions) to = liveSessions.Where(x => x.store == store && x.loggedIn && x.me == a).ToList();
                foreach (GameSession s in to)
                {
                    s.SendMoney();
                    s.Send("On_UpdateVIPInfo", s.Vip());
                    s.Send("On_UpdateFirstCharge", s.FirstCharges());
                    s.Send("On_UpdateMonthCardLeftDay", MonthCardDays(a));
                    s.Send("On_RechargeGold", value);
                }
                return true;
            }
        }

        void RequestFirstChargeRewardBag()
        {
            vectorRewardItems v = new vectorRewardItems();
            foreach (string[] r in Tables.Rows("charge.FirstReward")) v.Add(new SRewardItem { itemID = Tables.Int(r, 0), count = Tables.Int(r, 1) });
            Send("On_RequestFirstChargeRewardBagResult", Ok, me.charges.Count > 0, v, me.firstChargeTaken);
        }

        void GetFirstChargeRewardBag()
        {
            List<KeyValuePair<int, int>> items = Tables.Rows("charge.FirstReward").Select(r => new KeyValuePair<int, int>(Tables.Int(r, 0), Tables.Int(r, 1))).ToList();
            int error = me.charges.Count == 0 ? EServerErrorType.eChargeReward_NotChargeGold
                : me.firstChargeTaken ? EServerErrorType.eChargeReward_HaveGottenRewards
                : CardBagFull(items) ? EServerErrorType.eItemError_CardBagFull : EServerError.OPERATE_SUCCESS;
            if (error == EServerError.OPERATE_SUCCESS)
            {
                me.firstChargeTaken = true;
                GrantAll(items);
            }
            Send("On_GetFirstChargeRewardBagResult", E(error));
        }

        // ---- touchstone: gold for coins, the nth exchange of the day at row n (the last row past the end) ----
        int Exchange(out SBuyCoinData data)
        {
            data = B<SBuyCoinData>();
            int done = Today(EKeyType.eKeyType_CoinBuyNum);
            if (done >= VipAllows(10)) return EServerError.TOUCHSTONE_NOT_ENOUGH;
            List<string[]> rows = Tables.Rows("conversionnum.Touchstone");
            string[] row = rows.FirstOrDefault(r => Tables.Int(r, 0) == done + 1) ?? rows.LastOrDefault();
            if (row == null) return EServerErrorType.eItemError_BuyCantFindItem;
            int error = Pay(GameEnum.MoneyType_Gold, Tables.Int(row, 1));
            if (error != EServerError.OPERATE_SUCCESS) return error;
            me.coin += Tables.Int(row, 2);
            SendMoney();
            Counted(EKeyType.eKeyType_CoinBuyNum);
            data.gold = Tables.Int(row, 1);
            data.coin = Tables.Int(row, 2);
            return EServerError.OPERATE_SUCCESS;
        }

        void BuyCoinReq()
        {
            SBuyCoinData data;
            Send("On_BuyCoinResult", E(Exchange(out data)), data);
        }

        /// <summary>Ten exchanges, or as many as the day's allowance and the gold give (refused if none).</summary>
        void BuyCoinSupperReq()
        {
            vectorBuyCoinData v = new vectorBuyCoinData();
            int error = EServerError.OPERATE_SUCCESS;
            SBuyCoinData data;
            for (int i = 0; i < 10 && (error = Exchange(out data)) == EServerError.OPERATE_SUCCESS; i++) v.Add(data);
            Send("On_BuyCoinSupperResult", E(v.Count > 0 ? EServerError.OPERATE_SUCCESS : error), v);
        }

        // ---- attempts: the nth purchase of the day costs the conversionnum.change row of its type with Num n ----
        /// <summary>Takes the price of today's next purchase of this type within the VIP allowance; 0 when bought.</summary>
        int BuyAttempt(int key, ConversionNumType type, int vipColumn)
        {
            int done = Today(key);
            if (done >= VipAllows(vipColumn)) return EServerErrorType.eCannotBuyMore;
            List<string[]> rows = Tables.Rows("conversionnum.change").Where(r => Tables.Int(r, 1) == (int)type).ToList();
            string[] row = rows.FirstOrDefault(r => Tables.Int(r, 2) == done + 1) ?? rows.LastOrDefault();
            int error = row == null ? EServerErrorType.eItemError_BuyCantFindItem : Pay(GameEnum.MoneyType_Gold, Tables.Int(row, 3));
            if (error == EServerError.OPERATE_SUCCESS) Counted(key);
            return error;
        }

        /// <summary>Energy: a purchase refills the level's maximum on top of what is left.</summary>
        void BuyHopeReq()
        {
            int error = BuyAttempt(EKeyType.eKeyType_HopeBuyNum, ConversionNumType.XinXing, 2);
            if (error == EServerError.OPERATE_SUCCESS)
            {
                Regenerate();
                me.energy += Tables.MaxEnergy(me.level);
                SendEnergy();
            }
            Send("On_BuyHopeResult", E(error));
        }

        void BuyBossNum(int unused)
        {
            int error = BuyAttempt(EKeyType.eKeyType_BossBuyNum, ConversionNumType.Boss, 7);
            BossDay();
            if (error == EServerError.OPERATE_SUCCESS) me.bossLeftNum++;
            Send("On_BuyBossNumResult", me.bossLeftNum, E(error));
        }

        void BuyPvpNum(int unused)
        {
            int error = BuyAttempt(EKeyType.eKeyType_PvpBuyNum, ConversionNumType.JingJi, 1);
            PvpDay(me);
            if (error == EServerError.OPERATE_SUCCESS) me.pvpLeftNum++;
            Send("On_BuyPvpNumResult", me.pvpLeftNum, E(error));
        }
    }
}
