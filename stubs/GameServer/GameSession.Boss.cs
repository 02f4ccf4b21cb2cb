// Stand-in of the game server: the raid boss. One world-wide current and next boss per store (a
// monster.Basic row that is also a battles.Basic battle, a day each), its health lowered by the damage
// of each fight (the client's replay played again through the battle logic), the players' damage
// ranking, the daily attempts and the boss shop (shop.Raidboss, paid in energy stones).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LogicModule;

namespace GameServer
{
    public partial class Account
    {
        public int energyStone, bossShopState;           // boss shop money; bought rows (bit Type-1)
        public string bossDay = "";                      // the day bossLeftNum was last reset to its maximum
        public Dictionary<long, long> bossDamage = new Dictionary<long, long>();   // boss dbID -> damage dealt
    }

    public class Boss
    {
        public long dbID, hp, start, end;
        public int monster;
    }

    public partial class GameSession
    {
        public const int BossShopRefreshGold = 20;
        class Raid { public Boss cur, next; public long lastID; }
        static readonly Dictionary<Store, Raid> raids = new Dictionary<Store, Raid>();

        /// <summary>The boss monsters: rows of monster.Basic that are a battle of their own in battles.Basic.</summary>
        static List<string[]> BossRows()
        {
            HashSet<int> battles = new HashSet<int>(Tables.Rows("battles.Basic").Select(r => Tables.Int(r, 1)));
            return Tables.Rows("monster.Basic").Where(r => battles.Contains(Tables.Int(r, 0))).ToList();
        }

        static Boss NewBoss(Raid raid, long start)
        {
            List<string[]> rows = BossRows();
            string[] row = rows[(int)(raid.lastID % rows.Count)];
            return new Boss { dbID = ++raid.lastID, monster = Tables.Int(row, 0), hp = long.Parse(row[5]), start = start, end = start + 86400 };
        }

        /// <summary>The store's bosses, moved on once the current one's day is over.</summary>
        Raid Bosses()
        {
            Raid raid;
            if (!raids.TryGetValue(store, out raid))
            {
                raids[store] = raid = new Raid();
                raid.cur = NewBoss(raid, new DateTimeOffset(DateTime.UtcNow.Date).ToUnixTimeSeconds());
                raid.next = NewBoss(raid, raid.cur.end);
            }
            while (Tables.Now() >= raid.cur.end) { raid.cur = raid.next; raid.next = NewBoss(raid, raid.cur.end); }
            return raid;
        }

        public static Boss CurrentBoss(Store s) { lock (s.Lock) { Raid r; return raids.TryGetValue(s, out r) ? r.cur : null; } }

        static SBossInfo BossInfo(Boss b)
        {
            string[] row = Tables.Rows("monster.Basic").First(r => Tables.Int(r, 0) == b.monster);
            return new SBossInfo { dbID = b.dbID, bossID = b.monster, leftHP = b.hp, bossType = new EBossType(EBossType.eBossType_World), maxLevel = Tables.Int(row, 3), startTime = b.start, endTime = b.end };
        }

        /// <summary>Attempts come back to their maximum on a new day (bought ones are added to what is left).</summary>
        void BossDay()
        {
            string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
            if (me.bossDay == today) return;
            me.bossDay = today;
            me.bossLeftNum = Math.Max(me.bossLeftNum, GameEnum.BossLeftNumMax);
            me.bossShopState = 0;
        }

        void GetBossList()
        {
            BossDay();
            Raid raid = Bosses();
            Send("On_UpdateBossLeftNum", me.bossLeftNum);
            Send("On_UpdateEnergyStone", me.energyStone);
            Send("On_GetBossListResult", BossInfo(raid.cur), BossInfo(raid.next));
        }

        /// <summary>Takes an attempt (and for the double and triple attacks DoubelEngageCost gold a step) and starts
        /// the fight against the boss's stored health; the fight's damage lowers it and counts for the ranking.</summary>
        void KillBoss(long bossDBID, string helperAccount, EBossAttackType attackType)
        {
            BossDay();
            Raid raid = Bosses();
            Boss b = raid.cur.dbID == bossDBID ? raid.cur : null;
            int type = attackType.Get();
            int gold = (type - 1) * GameEnum.DoubelEngageCost;
            int error = b == null || b.hp <= 0 || Tables.Now() < b.start || type < EBossAttackType.eAttackType_Normal || type > EBossAttackType.eAttackType_Three ? EServerErrorType.eBoss_NotExist
                : me.bossLeftNum <= 0 ? EServerErrorType.eGS_LessBossEnergy
                : me.gold < gold ? EServerError.BAG_MONEY_GOLD_NOT_ENOUGH : EServerError.OPERATE_SUCCESS;
            if (error == EServerError.OPERATE_SUCCESS)
            {
                me.bossLeftNum--;
                if (gold > 0) { me.gold -= gold; SendMoney(); }
                Send("On_UpdateBossLeftNum", me.bossLeftNum);
                vectorAgentInfos cards = Agents(me, 1);
                long startHp = b.hp;
                Account player = me;
                BeginBattle(EngGameType.WorldBossGame, "On_StartBoss", new object[] { cards, B<SAgentInfo>(), b.dbID, b.monster, startHp, attackType, B<SAllBattleData>() },
                    (won, replay) =>
                    {
                        BossHit(player, b, BossDamage(cards, b.monster, startHp, type, replay));
                        if (won) TrackMission(GameEnum.MissionTrackType_RaidBoss, b.monster);
                        return null;
                    });
            }
            Send("On_KillBossResult", bossDBID, E(error), attackType);
        }

        /// <summary>Lowers the boss's health by the damage (not below 0) and adds what it took to the player's ranking.</summary>
        static void BossHit(Account a, Boss b, long damage)
        {
            damage = Math.Min(Math.Max(damage, 0), b.hp);
            b.hp -= damage;
            long had;
            a.bossDamage[b.dbID] = (a.bossDamage.TryGetValue(b.dbID, out had) ? had : 0) + damage;
        }

        /// <summary>The fight as the client recorded it, played again: the boss health it took (0 for a replay
        /// that does not play). The battle logic's current game is put back afterwards.</summary>
        static long BossDamage(vectorAgentInfos cards, int battle, long hp, int enhance, string replay)
        {
            if (string.IsNullOrEmpty(replay)) return 0;
            MainGame was = MainGame.instance, g = new MainGame();
            try
            {
                if (!g.replay.LoadReplayByBase64(replay)) return 0;
                g.CreateBossGame(new ArrayList(cards), null, battle, hp, enhance);
                g.StartGame();
                for (int i = 0; i < 20000 && !g.gameEnd; i++) g.Update();
                Team enemy = g.teams[(int)TeamType.TT_ENEMY];
                return hp - (g.gameEnd ? g.bossEndHealth : enemy.agents[enemy.leaderId].health);
            }
            catch (Exception e) { Console.Error.WriteLine("server: boss replay: " + e.Message); return 0; }
            finally { MainGame.instance = was; }
        }

        /// <summary>The damage board of a boss (type 0: ranks rankStart..rankEnd; 1: twenty around the player).</summary>
        void RequestWorldBossLeaderboard(ELeaderboardType type, long bossDBID, int rankStart, int rankEnd)
        {
            List<Account> board = store.Accounts.Values.Where(a => a.bossDamage.ContainsKey(bossDBID)).OrderByDescending(a => a.bossDamage[bossDBID]).ToList();
            if (board.Count == 0 && Bosses().cur.dbID != bossDBID && Bosses().next.dbID != bossDBID)
            {
                Send("On_RequestWorldBossLeaderboardFailed", type, bossDBID, E(EServerErrorType.eBoss_NotExist));
                return;
            }
            int myRank = board.IndexOf(me) + 1;
            if (type.Get() == 1 && myRank > 0) { rankStart = Math.Max(1, myRank - 10); rankEnd = rankStart + 19; }
            vectorPvPLeaderBoardInfos v = new vectorPvPLeaderBoardInfos();
            for (int r = Math.Max(1, rankStart); r <= Math.Min(rankEnd, board.Count); r++)
                v.Add(new SPvPLeaderBoardInfo { rank = r, nickname = board[r - 1].nickname, score = (int)board[r - 1].bossDamage[bossDBID] });
            long mine;
            Send("On_RequestWorldBossLeaderboardOK", type, bossDBID, v, myRank, (int)(me.bossDamage.TryGetValue(bossDBID, out mine) ? mine : 0));
        }

        // ---- boss shop: every shop.Raidboss row, each bought once until a refresh (gold) or the next day ----
        void BossShop(BossShopType op, int shopItemID)
        {
            BossDay();
            int error = EServerError.OPERATE_SUCCESS;
            if (op.Get() == BossShopType.eBossShopType_Refresh)
            {
                error = me.gold < BossShopRefreshGold ? EServerError.BAG_MONEY_GOLD_NOT_ENOUGH : EServerError.OPERATE_SUCCESS;
                if (error == EServerError.OPERATE_SUCCESS) { me.gold -= BossShopRefreshGold; me.bossShopState = 0; SendMoney(); }
            }
            else if (op.Get() == BossShopType.eBossShopType_BuyItem)
            {
                string[] row = Tables.Rows("shop.Raidboss").FirstOrDefault(r => Tables.Int(r, 0) == shopItemID);
                int bit = row == null ? 0 : 1 << (Tables.Int(row, 4) - 1);
                error = row == null ? EServerErrorType.eItemError_BuyCantFindItem : (me.bossShopState & bit) != 0 ? EServerErrorType.eItemError_SellOut
                    : me.energyStone < Tables.Int(row, 3) ? EServerErrorType.eExchange_LessEnergyStone : EServerError.OPERATE_SUCCESS;
                if (error == EServerError.OPERATE_SUCCESS)
                {
                    me.energyStone -= Tables.Int(row, 3);
                    me.bossShopState |= bit;
                    Grant(Tables.Int(row, 1), Tables.Int(row, 2));
                    Send("On_UpdateEnergyStone", me.energyStone);
                }
            }
            vectorInt list = new vectorInt();
            foreach (string[] r in Tables.Rows("shop.Raidboss")) list.Add(Tables.Int(r, 0));
            long nextDay = new DateTimeOffset(DateTime.UtcNow.Date.AddDays(1)).ToUnixTimeSeconds();
            Send("On_BossShopResult", E(error), list, me.bossShopState, BossShopRefreshGold, (ulong)nextDay);
        }
    }
}
