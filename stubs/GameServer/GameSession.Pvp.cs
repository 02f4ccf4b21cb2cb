// Stand-in of the game server: the PvP arena (ranks, opponents, attack team, ranked battle, rank reward,
// leaderboard, battle reports with their replays, the arena shop), from the stored accounts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class PvpReport
    {
        public long id, time;
        public bool attack, read, win;
        public string attacker = "", defender = "";
        public int attackRank, defRank;
        public List<Item> attackCards = new List<Item>(), defCards = new List<Item>();
    }

    public partial class Account
    {
        public int pvpRank, pvpMoney, pvpShopState;
        public long pvpRewardTime, pvpNextTime;   // pvpNextTime: the end of the cooldown after an arena battle
        public string pvpDay = "";
        public List<PvpReport> pvpReports = new List<PvpReport>();
    }

    public partial class GameSession
    {
        const int ShopRefreshGold = 20, PvpCooldown = 600;
        static long lastReportId;
        List<int> pvpAttack = new List<int>();

        /// <summary>A new day gives the day's attempts again (bought ones kept) and restocks the arena shop.</summary>
        static void PvpDay(Account a)
        {
            string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
            if (a.pvpDay == today) return;
            a.pvpLeftNum = Math.Max(a.pvpLeftNum, GameEnum.PVPAttackNum);
            a.pvpShopState = 0;
            a.pvpDay = today;
        }

        /// <summary>An account without a rank takes the one after the last.</summary>
        int Rank(Account a)
        {
            if (a.pvpRank == 0) a.pvpRank = store.Accounts.Values.Select(x => x.pvpRank).DefaultIfEmpty(0).Max() + 1;
            return a.pvpRank;
        }

        /// <summary>Arena medals a rank earns an hour.</summary>
        static int RankRate(int rank) { return Math.Max(1, 21 - rank); }

        /// <summary>The accrued rank reward in hundredths of a medal (at most a day's worth).</summary>
        int RankReward()
        {
            long now = Tables.Now();
            if (me.pvpRewardTime == 0) me.pvpRewardTime = now;
            return (int)(RankRate(Rank(me)) * 100L * Math.Min(now - me.pvpRewardTime, 86400) / 3600);
        }

        static long ArenaDayEnd() { return new DateTimeOffset(DateTime.UtcNow.Date.AddDays(1)).ToUnixTimeSeconds(); }

        static int ConversionGold(int type, int num)
        {
            string[] r = Tables.Rows("conversionnum.change").FirstOrDefault(x => Tables.Int(x, 1) == type && Tables.Int(x, 2) == num);
            return r == null ? 0 : Tables.Int(r, 3);
        }

        /// <summary>VIP.NewVip column of the account's VIP level.</summary>
        static int VipColumn(Account a, int col)
        {
            string[] r = Tables.Rows("VIP.NewVip").FirstOrDefault(x => Tables.Int(x, 0) == a.vipLevel);
            return r == null ? 0 : Tables.Int(r, col);
        }

        void RequestPvPRank()
        {
            PvpDay(me);
            Send("On_UpdatePvpLeftNum", me.pvpLeftNum);
            Send("On_UpdatePvpMoney", (uint)me.pvpMoney);
            SendReports();
            Send("On_RequestPvPRankResult", Rank(me), RankReward(), RankRate(me.pvpRank));
        }

        void GetPvpRankRward()
        {
            int medals = RankReward() / 100;
            if (medals == 0) { Send("On_GetPvpRankRwardResult", E(EServerErrorType.eDayRewardError_NotComplete)); return; }
            me.pvpMoney += medals;
            me.pvpRewardTime = Tables.Now();
            Send("On_UpdatePvpMoney", (uint)me.pvpMoney);
            Send("On_GetPvpRankRwardResult", Ok);
            Send("On_RequestPvPRankResult", Rank(me), RankReward(), RankRate(me.pvpRank));
        }

        void CreatePvPGame()
        {
            PvpDay(me);
            int error = me.level < GameEnum.OPEN_PVP_LEVEL ? EServerErrorType.eGS_LevelNotMatch
                : me.pvpLeftNum <= 0 ? EServerError.BATTLE_TICKET_NOT_ENOUGH : EServerError.OPERATE_SUCCESS;
            Send("On_CreatePvPGameResult", E(error));
        }

        /// <summary>The other players with a defence team, best ranked first.</summary>
        List<Account> Opponents()
        {
            return store.Accounts.Values.Where(a => a != me && a.nickname.Length > 0 && DefenceCards(a).Count > 0).OrderBy(Rank).Take(5).ToList();
        }

        static List<Item> DefenceCards(Account a)
        {
            Deck d;
            if (!a.decks.TryGetValue(GameEnum.DefTeamID, out d)) return new List<Item>();
            return d.slots.Where(s => s > 0).Select(s => a.cards.FirstOrDefault(c => c.slot == s)).Where(c => c != null).ToList();
        }

        void RequestPvPOpponent()
        {
            List<Account> list = Opponents();
            if (list.Count == 0) { Send("On_RequestPvPOpponentFailed", E(EServerErrorType.eGS_NOOpponent)); return; }
            vectoPvPOpponentInfos v = new vectoPvPOpponentInfos();
            foreach (Account a in list)
            {
                SPvPOpponentInfo o = B<SPvPOpponentInfo>();
                o.account = a.account;
                o.nickname = a.nickname;
                o.level = a.level;
                o.rank = Rank(a);
                o.winRate = a.pvpReports.Count == 0 ? 0 : 100 * a.pvpReports.Count(r => r.attack == r.win) / a.pvpReports.Count;
                o.defBag.leaderSlot = a.decks[GameEnum.DefTeamID].captain;
                foreach (Item c in DefenceCards(a)) o.defBag.iteminfos.Add(ItemInfo(c));
                v.Add(o);
            }
            Send("On_RequestPvPOpponentOK", v);
        }

        void QuitPvPGame() { Send("On_QuitPvPGameResult", Ok); }

        /// <summary>The attack team: one to four different cards of the card bag.</summary>
        bool AttackCards(vectorPvPAttackCard cards, List<int> into)
        {
            List<int> slots = cards.Cast<SPvPAttackCard>().Select(c => c.bagID == BagCard ? (int)c.slot : -1).ToList();
            if (slots.Count == 0 || slots.Count > TeamPlaces || !slots.All(IsTeamCard) || slots.Distinct().Count() != slots.Count) return false;
            into.Clear();
            into.AddRange(slots);
            return true;
        }

        void SetPvPAttackCard(vectorPvPAttackCard attackCards, vectorSPvPFriendCard friendCards)
        {
            if (!AttackCards(attackCards, pvpAttack)) { Send("On_SetPvPAttackCardFailed", E(EServerErrorType.eItemError_CardSlot_NoExist)); return; }
            Send("On_SetPvPAttackCardOK", attackCards, friendCards);
        }

        void StartPvPGame(string opponentAccount)
        {
            PvpDay(me);
            Account opp = Opponents().FirstOrDefault(a => a.account == opponentAccount);
            int error = opp == null ? EServerErrorType.eGS_NOOpponent : me.pvpLeftNum <= 0 ? EServerError.BATTLE_TICKET_NOT_ENOUGH
                : me.pvpNextTime > Tables.Now() ? EServerErrorType.eItemError_PVPCOOLDOWNTIME
                : pvpAttack.Count == 0 ? EServerErrorType.eItemError_CardSlot_NoExist : EServerError.OPERATE_SUCCESS;
            if (error != EServerError.OPERATE_SUCCESS) { Send("On_StartPvPGameResult", E(error)); return; }
            me.pvpLeftNum--;
            Send("On_UpdatePvpLeftNum", me.pvpLeftNum);
            List<Item> mine = pvpAttack.Select(s => me.cards.First(c => c.slot == s)).ToList(), theirs = DefenceCards(opp);
            vectorAgentInfos myAgents = new vectorAgentInfos(), oppAgents = new vectorAgentInfos();
            foreach (Item c in mine) myAgents.Add(Agent(c));
            foreach (Item c in theirs) oppAgents.Add(Agent(c));
            BeginBattle(EngGameType.PVPGame, "On_StartPvP", new object[] { myAgents, oppAgents, B<SAllBattleData>() },
                (won, replay) => { PvpResult(opp, won, replay, mine, theirs); return null; });
            Send("On_StartPvPGameResult", Ok);
        }

        /// <summary>A win over a better-ranked player swaps the two ranks; both keep a report, the battle core its replay.</summary>
        void PvpResult(Account opp, bool won, string replay, List<Item> mine, List<Item> theirs)
        {
            int before = Rank(me), change = 0;
            if (won && Rank(opp) < before) { me.pvpRank = opp.pvpRank; opp.pvpRank = before; change = before - me.pvpRank; }
            PvpReport r = new PvpReport
            {
                id = ++lastReportId, time = Tables.Now(), attack = true, win = won, attacker = me.nickname, defender = opp.nickname,
                attackRank = change, defRank = -change, attackCards = mine, defCards = theirs,
            };
            me.pvpReports.Add(r);
            me.pvpNextTime = r.time + PvpCooldown;
            Send("On_UpdatePvpLeftTime", (int)me.pvpNextTime);
            opp.pvpReports.Add(new PvpReport
            {
                id = r.id, time = r.time, win = won, attacker = r.attacker, defender = r.defender,
                attackRank = change, defRank = -change, attackCards = mine, defCards = theirs,
            });
            KeepReplay(Report(r), replay);
            SendReports();
            if (won) TrackMission(GameEnum.MissionTrackType_PVP, 0);
        }

        SBattlefieldReport Report(PvpReport r)
        {
            SBattlefieldReport s = B<SBattlefieldReport>();
            s.id = r.id;
            s.flag = r.read ? (int)SBattleReportFlag.REPORT_READ : 0;
            s.fighttime = r.time;
            s.win = r.win;
            s.attackNickname = r.attacker;
            s.defNickname = r.defender;
            s.attackrank = r.attackRank;
            s.defrank = r.defRank;
            foreach (Item c in r.attackCards) s.attackCards.Add(ItemInfo(c));
            foreach (Item c in r.defCards) s.defCards.Add(ItemInfo(c));
            return s;
        }

        void SendReports()
        {
            foreach (bool attack in new[] { true, false })
            {
                vectorBattlefieldReports v = new vectorBattlefieldReports();
                foreach (PvpReport r in me.pvpReports.Where(x => x.attack == attack)) v.Add(Report(r));
                Send(attack ? "On_UpdateAttackBattlefieldReportList" : "On_UpdateDefenceBattlefieldReportList", v);
            }
        }

        void ReadBattlefieldReport(long reportID, bool isAttackReport)
        {
            PvpReport r = me.pvpReports.FirstOrDefault(x => x.id == reportID && x.attack == isAttackReport);
            if (r != null) r.read = true;
            Send("On_ReadBattlefieldReportResult", E(r == null ? EServerErrorType.eGS_Report_NoExist : EServerError.OPERATE_SUCCESS), reportID, isAttackReport);
        }

        void RequestPvPLeaderboard(ELeaderboardType type, int beginIndex, int endIndex)
        {
            vectorPvPLeaderBoardInfos v = new vectorPvPLeaderBoardInfos();
            foreach (Account a in store.Accounts.Values.Where(x => x.nickname.Length > 0).OrderBy(Rank).Where(x => x.pvpRank >= beginIndex && x.pvpRank <= endIndex))
                v.Add(new SPvPLeaderBoardInfo { rank = a.pvpRank, nickname = a.nickname, score = a.level });
            Send("On_RequestPvPLeaderboardOK", type, v);
        }

        /// <summary>Ends the cooldown of the last arena battle for its gold; refused when none runs.</summary>
        void SkipPvPCooldownRequest()
        {
            if (me.pvpNextTime <= Tables.Now()) { Send("On_SkipPvPCooldownResult", E(EServerErrorType.eItemError_NoPVPCOOLDOWN), 0); return; }
            if (me.gold < GameEnum.PVPResetCoolDownGold) { Send("On_SkipPvPCooldownResult", E(EServerError.BAG_MONEY_GOLD_NOT_ENOUGH), 0); return; }
            me.gold -= GameEnum.PVPResetCoolDownGold;
            me.pvpNextTime = 0;
            SendMoney();
            Send("On_SkipPvPCooldownResult", Ok, 0);
        }

        // ---- the arena shop: every row of shop.PVP, each bought once until the next refresh ----
        static vectorInt ShopList(string table)
        {
            vectorInt v = new vectorInt();
            foreach (string[] r in Tables.Rows(table)) v.Add(Tables.Int(r, 0));
            return v;
        }

        void RequestPvpShop()
        {
            PvpDay(me);
            Send("On_RequestPvpShopResult", Ok, ShopList("shop.PVP"), me.pvpMoney, (ulong)me.pvpShopState, ShopRefreshGold, (ulong)ArenaDayEnd());
        }

        void RefreshPvpShop()
        {
            if (me.gold < ShopRefreshGold) { Send("On_RefreshPvpShopResult", E(EServerError.BAG_MONEY_GOLD_NOT_ENOUGH), new vectorInt(), me.pvpMoney, 0UL, ShopRefreshGold, 0UL); return; }
            me.gold -= ShopRefreshGold;
            me.pvpShopState = 0;
            SendMoney();
            Send("On_RefreshPvpShopResult", Ok, ShopList("shop.PVP"), me.pvpMoney, 0UL, ShopRefreshGold, (ulong)ArenaDayEnd());
        }

        /// <summary>Buys a shop row with the given money; returns the error code (the row's bit marks it bought).</summary>
        int BuyShopRow(string table, int id, ref int money, ref int state, int idError, int soldOut, int lessMoney)
        {
            string[] r = Tables.Rows(table).FirstOrDefault(x => Tables.Int(x, 0) == id);
            if (r == null) return idError;
            int bit = 1 << (Tables.Int(r, 4) - 1);
            if ((state & bit) != 0) return soldOut;
            if (money < Tables.Int(r, 3)) return lessMoney;
            money -= Tables.Int(r, 3);
            state |= bit;
            Grant(Tables.Int(r, 1), Tables.Int(r, 2));
            return EServerError.OPERATE_SUCCESS;
        }

        void BuyPvpShopItem(int shopItemID)
        {
            PvpDay(me);
            int error = BuyShopRow("shop.PVP", shopItemID, ref me.pvpMoney, ref me.pvpShopState,
                EServerErrorType.ePvpShop_IDError, EServerErrorType.ePvpShop_ItemBeSoldOut, EServerErrorType.ePvpShop_LessPvpMoney);
            if (error == EServerError.OPERATE_SUCCESS) Send("On_UpdatePvpMoney", (uint)me.pvpMoney);
            Send("On_BuyPvpShopItemResult", E(error));
        }
    }
}
