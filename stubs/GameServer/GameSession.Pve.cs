// Stand-in of the game server: the PvE map (maplist.basic rows): starting a stage, sweeps, daily
// attempts and the chapters' star chests.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Account
    {
        public Dictionary<int, List<int>> starChests = new Dictionary<int, List<int>>();
        public Dictionary<int, int> mapResets = new Dictionary<int, int>();
    }

    public partial class GameSession
    {
        const int SweepTicket = 9999;

        // maplist.basic columns
        const int MapBase = 2, MapType = 3, MapHope = 7, MapAttackNum = 8, MapCoin = 9, MapSoul = 10, MapDrops = 11;

        static string[] MapRow(int mapID) { return Tables.Rows("maplist.basic").FirstOrDefault(r => Tables.Int(r, 0) == mapID); }

        /// <summary>A chapter's chests open at a third, two thirds and all of its stars (three a stage).</summary>
        static VectorStarRewardData StarTiers(int chapter)
        {
            int max = 3 * Tables.Rows("maplist.basic").Count(r => Tables.Int(r, MapBase) == chapter);
            VectorStarRewardData v = new VectorStarRewardData();
            for (int t = 1; t <= 3; t++) v.Add(new SMapStarRewardData { starNum = max * t / 3, rewardID = 8001, rewardNum = 5 * t });
            return v;
        }

        /// <summary>The chests, sent with the stars (RequestMapStarInfo in GameSession.cs sends empty ones first).</summary>
        void SendStarChests()
        {
            StarRewardDataMap data = new StarRewardDataMap();
            foreach (string[] r in Tables.Rows("maplist.basic").Where(r => Tables.Int(r, MapBase) == 0 && Tables.Int(r, MapType) > 0))
                data[Tables.Int(r, 0)] = StarTiers(Tables.Int(r, 0));
            Send("On_UpdateMapStarRewardData", data);
            StarRewardMap taken = new StarRewardMap();
            foreach (KeyValuePair<int, List<int>> c in me.starChests) { vectorInt v = new vectorInt(); foreach (int t in c.Value) v.Add(t); taken[c.Key] = v; }
            Send("On_SendMapStarRewardInfo", taken);
        }

        void SendMapCounts()
        {
            SPveMapCount c = B<SPveMapCount>();
            foreach (int m in me.mapCounts.Keys.Union(me.mapResets.Keys))
                c.dayPveMap[m] = new SPveMapCountInfo { attackCount = me.mapCounts.TryGetValue(m, out int a) ? a : 0, buyCount = me.mapResets.TryGetValue(m, out int b) ? b : 0 };
            Send("On_GetPveMapCountInfoResult", c);
        }

        /// <summary>Why a stage can't be played now (energy for count runs, daily attempts), or success.</summary>
        int PlayError(string[] row, int count)
        {
            Regenerate();
            int map = Tables.Int(row, 0), limit = Tables.Int(row, MapAttackNum);
            if (limit > 0 && (me.mapCounts.TryGetValue(map, out int used) ? used : 0) + count > limit) return EServerError.MISSION_REACH_MAXNUM;
            if (me.energy < Tables.Int(row, MapHope) * count) return EServerError.NOT_START_MISSION;
            return EServerError.OPERATE_SUCCESS;
        }

        /// <summary>Takes the energy and counts the attempts of count runs.</summary>
        void Play(string[] row, int count)
        {
            int map = Tables.Int(row, 0);
            if (me.energy >= Tables.MaxEnergy(me.level)) me.energyTime = Tables.Now() + EnergySeconds;
            me.energy -= Tables.Int(row, MapHope) * count;
            me.mapCounts[map] = (me.mapCounts.TryGetValue(map, out int used) ? used : 0) + count;
            SendEnergy();
            SendMapCounts();
        }

        /// <summary>A run's rewards: the map's coins and one of each item of its drop list.</summary>
        static List<KeyValuePair<int, int>> MapRewards(string[] row)
        {
            var l = new List<KeyValuePair<int, int>> { new KeyValuePair<int, int>(Coin, Tables.Int(row, MapCoin)) };
            foreach (string id in (row.Length > MapDrops ? row[MapDrops] : "").Split(','))
                if (int.TryParse(id, out int i) && i > 0) l.Add(new KeyValuePair<int, int>(i, 1));
            return l;
        }

        static vectorRewardItems RewardItems(IEnumerable<KeyValuePair<int, int>> items)
        {
            vectorRewardItems v = new vectorRewardItems();
            foreach (KeyValuePair<int, int> i in items) v.Add(new SRewardItem { itemID = i.Key, count = i.Value });
            return v;
        }

        /// <summary>Player exp of a won run: ten for each energy point the stage costs.</summary>
        static int MapExp(string[] row) { return 10 * Tables.Int(row, MapHope); }

        void AddExp(int exp)
        {
            me.exp += exp;
            while (Tables.NextExp(me.level) > 0 && me.exp >= Tables.NextExp(me.level)) { me.exp -= Tables.NextExp(me.level); me.level++; }
            SendExp();
        }

        void CreateMissionGame(int mapID, string friendAccount)
        {
            string[] row = MapRow(mapID);
            int error = row == null || Tables.Int(row, MapBase) == 0 && Tables.Int(row, MapType) > 0 ? EServerErrorType.eUnknownError : PlayError(row, 1);
            if (error != EServerError.OPERATE_SUCCESS) { Send("On_CreateMissionGameFailed", E(error)); return; }
            Play(row, 1);
            Account friend = store.Find(friendAccount);
            Item helper = friend != null && friend != me ? Leader(friend) : null;
            BeginBattle(EngGameType.PVEMapGame, "On_StartPvE",
                new object[] { Agents(me, 1), helper != null ? Agent(helper) : B<SAgentInfo>(), mapID, RewardItems(MapRewards(row)), B<SAllBattleData>() },
                (won, replay) => won ? MapWon(row) : new BattleResult());
            Send("On_CreateMissionGameOK", mapID);
        }

        /// <summary>The chapter's stages a new player picks, sent as the tutorial missions (Panel_PveLevel.startGame).</summary>
        static readonly Dictionary<int, int> TutorialStages = new Dictionary<int, int> { { 10001, 10101 }, { 10002, 10102 }, { 10003, 10103 } };

        /// <summary>A won stage: three stars, the next stage opens, exp, soul and the map's rewards. The tutorial missions
        /// (no chapter, no type) count on the normal line; their stars also go to the chapter's stage the player picked.</summary>
        BattleResult MapWon(string[] row)
        {
            int map = Tables.Int(row, 0);
            BattleResult r = new BattleResult { exp = MapExp(row), stars = 3 };
            me.stars[map] = System.Math.Max(r.stars, me.stars.TryGetValue(map, out int s) ? s : 0);
            Send("On_UpdateMapStar", map, me.stars[map]);
            if (TutorialStages.TryGetValue(map, out int picked)) { me.stars[picked] = me.stars[map]; Send("On_UpdateMapStar", picked, me.stars[picked]); }
            if (Tables.Int(row, MapType) <= 1 && map > me.mission) { me.mission = map; Send("On_UpdateUserMission", map, new EMapType(EMapType.Normal)); }
            else if (Tables.Int(row, MapType) == 2 && map > me.hardMission) { me.hardMission = map; Send("On_UpdateUserMission", map, new EMapType(EMapType.Difficult)); }
            r.rewards = RewardItems(GrantMap(row));
            TrackMission(Tables.Int(row, MapType) == 2 ? GameEnum.MissionTrackType_PVE_Hard : GameEnum.MissionTrackType_PVE_Normal, map);
            CheckAchievements();
            return r;
        }

        /// <summary>Sweeps need three stars, a ticket and the energy of each run.</summary>
        int SweepError(string[] row, int count)
        {
            if (row == null || !me.stars.TryGetValue(Tables.Int(row, 0), out int stars) || stars < 3) return EServerError.NOT_MISSION_FAILED;
            Item tickets = me.bank.FirstOrDefault(i => i.id == SweepTicket);
            if (tickets == null || tickets.count < count) return EServerError.MISSION_SWEEP_TICKET_NOT_ENOUGH;
            return PlayError(row, count);
        }

        vectorRewardItems Sweep(string[] row)
        {
            Item tickets = me.bank.First(i => i.id == SweepTicket);
            tickets.count--;
            Send("On_NotifyItemUpdate", BagBank, ItemInfo(tickets));
            return RewardItems(GrantMap(row));
        }

        /// <summary>A won run's rewards, soul (the row's skillmaterialmin) and exp, granted; returns the rewards.</summary>
        List<KeyValuePair<int, int>> GrantMap(string[] row)
        {
            List<KeyValuePair<int, int>> items = MapRewards(row);
            GrantAll(items);
            me.soul += Tables.Int(row, MapSoul); Send("On_updateSoul", me.soul);
            AddExp(MapExp(row));
            return items;
        }

        void SweepMapReq(int mapID)
        {
            string[] row = MapRow(mapID);
            int error = SweepError(row, 1);
            if (error != EServerError.OPERATE_SUCCESS) { Send("On_SweepMapResult", mapID, E(error), new vectorRewardItems(), new vectorRewardItems()); return; }
            Play(row, 1);
            Send("On_SweepMapResult", mapID, Ok, Sweep(row), new vectorRewardItems());
        }

        /// <summary>Ten sweeps, or as many as the energy, tickets and attempts allow (one at least).</summary>
        void SupperSweepMapReq(int mapID)
        {
            string[] row = MapRow(mapID);
            int count = 10;
            while (count > 1 && SweepError(row, count) != EServerError.OPERATE_SUCCESS) count--;
            int error = SweepError(row, count);
            vectorSweepReward rewards = new vectorSweepReward(), special = new vectorSweepReward();
            if (error == EServerError.OPERATE_SUCCESS)
            {
                Play(row, count);
                for (int i = 0; i < count; i++) { rewards.Add(Sweep(row)); special.Add(new vectorRewardItems()); }
            }
            Send("On_SupperSweepMapResult", mapID, E(error), rewards, special);
        }

        /// <summary>A new day's attempts for a limited stage: the nth reset of the day costs the conversionnum.change
        /// row of type 1 with Num n, within the VIP level's HardNum (VIP.NewVip column 4).</summary>
        void ResetPveMapCount(int mapID)
        {
            string[] row = MapRow(mapID);
            int done = me.mapResets.TryGetValue(mapID, out int n) ? n : 0, price = ConversionGold(1, done + 1);
            int error = row == null || Tables.Int(row, MapAttackNum) == 0 ? EServerErrorType.eUnknownError
                : done >= VipAllows(4) ? EServerError.MISSION_REACH_MAXNUM
                : me.gold < price ? EServerError.BAG_MONEY_GOLD_NOT_ENOUGH : EServerError.OPERATE_SUCCESS;
            if (error == EServerError.OPERATE_SUCCESS)
            {
                me.gold -= price;
                me.mapCounts.Remove(mapID);
                me.mapResets[mapID] = done + 1;
                SendMoney();
                SendMapCounts();
            }
            Send("On_ResetPveMapCountResult", mapID, E(error));
        }

        /// <summary>rewardTimeID is the chest's tier (1-3) of the chapter mapID; it needs the chapter's stars.</summary>
        void GetMapStarReward(int mapID, int rewardTimeID)
        {
            VectorStarRewardData tiers = StarTiers(mapID);
            int stars = Tables.Rows("maplist.basic").Where(r => Tables.Int(r, MapBase) == mapID).Sum(r => me.stars.TryGetValue(Tables.Int(r, 0), out int s) ? s : 0);
            List<int> taken = me.starChests.TryGetValue(mapID, out List<int> t) ? t : new List<int>();
            SMapStarRewardData tier = rewardTimeID >= 1 && rewardTimeID <= 3 && tiers.Count == 3 && tiers.Cast<SMapStarRewardData>().First().starNum > 0 ? (SMapStarRewardData)tiers[rewardTimeID - 1] : null;
            int error = tier == null ? EServerErrorType.eUnknownError : taken.Contains(rewardTimeID) ? EServerErrorType.eDayRewardError_AlreadyGet
                : stars < tier.starNum ? EServerErrorType.eDayRewardError_NotComplete : EServerError.OPERATE_SUCCESS;
            if (error == EServerError.OPERATE_SUCCESS)
            {
                taken.Add(rewardTimeID);
                me.starChests[mapID] = taken;
                Grant(tier.rewardID, tier.rewardNum);
                SendStarChests();
            }
            Send("On_GetMapStarRewardResult", E(error), mapID, tier != null ? tier.rewardID : 0);
        }
    }
}
