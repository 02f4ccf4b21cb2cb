// Stand-in of the game server: daily missions (missions.Sheet1: track type, target, count and
// rewards) and achievements (achievement.basic: criteria and reward), tracked on the account.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Account
    {
        public Dictionary<int, int> missionProgress = new Dictionary<int, int>();
        public List<int> missionsCommitted = new List<int>(), achievementsDone = new List<int>(), achievementsTaken = new List<int>();
        public string missionDay = "", dayRewardDate = "";
    }

    public partial class GameSession
    {
        static string RewardDay() { return DateTime.UtcNow.ToString("yyyy-MM-dd"); }

        /// <summary>A new day starts the missions afresh (a seeded account keeps its first day's progress).</summary>
        void MissionDay()
        {
            string today = RewardDay();
            if (me.missionDay == today) return;
            if (me.missionDay.Length > 0) { me.missionProgress.Clear(); me.missionsCommitted.Clear(); }
            me.missionDay = today;
        }

        SDailyMissionTrackInfo MissionInfo(string[] r)
        {
            SDailyMissionTrackInfo m = B<SDailyMissionTrackInfo>();
            m.missionId = Tables.Int(r, 0);
            m.trackType = Tables.Int(r, 2);
            m.objectID = Tables.Int(r, 3);
            m.Count = Tables.Int(r, 4);
            m.coin = Tables.Int(r, 5);
            m.gold = Tables.Int(r, 6);
            m.exp = Tables.Int(r, 7);
            m.hope = Tables.Int(r, 8);
            int now;
            m.nowCount = Math.Min(m.Count, m.trackType == GameEnum.MissionTrackType_vip ? me.vipLevel : me.missionProgress.TryGetValue(m.missionId, out now) ? now : 0);
            m.state = (int)(me.missionsCommitted.Contains(m.missionId) ? EMissionState.COMMITED : m.nowCount >= m.Count ? EMissionState.COMPLETE : EMissionState.UN_COMPLETE);
            return m;
        }

        void MissionListReq()
        {
            MissionDay();
            vectorSAcceptMissionRelate v = new vectorSAcceptMissionRelate();
            foreach (string[] r in Tables.Rows("missions.Sheet1")) v.Add(new SAcceptMissionRelate { missionTrack = MissionInfo(r) });
            Send("On_MissionListAck", v);
            mapCriteriaProgress progress = new mapCriteriaProgress();
            mapCompletedAchievement done = new mapCompletedAchievement();
            foreach (string[] a in Tables.Rows("achievement.basic"))
            {
                progress[Entry(a)] = new CriteriaProgress { ID = Entry(a), counter = Criteria(a) };
                if (me.achievementsDone.Contains(Tables.Int(a, 0))) done[Tables.Int(a, 0)] = new SCompletedAchievementInfo { rewardflag = me.achievementsTaken.Contains(Tables.Int(a, 0)) };
            }
            Send("On_SendmapCriteriaProgress", progress);
            Send("On_SendmapCompletedAchievement", done);
            CheckAchievements();
        }

        /// <summary>For the game's actions to call: one more step of the missions of this track type (and target, 0 any).</summary>
        public void TrackMission(int trackType, int objectID)
        {
            MissionDay();
            foreach (string[] r in Tables.Rows("missions.Sheet1").Where(r => Tables.Int(r, 2) == trackType && (Tables.Int(r, 3) == 0 || Tables.Int(r, 3) == objectID)))
            {
                int id = Tables.Int(r, 0), now;
                me.missionProgress.TryGetValue(id, out now);
                if (me.missionsCommitted.Contains(id) || now >= Tables.Int(r, 4)) continue;
                me.missionProgress[id] = now + 1;
                Send("On_UpdateDailyMissionInfo", MissionInfo(r));
            }
            CheckAchievements();
        }

        void CommitMissionReq(int missionID)
        {
            MissionDay();
            string[] r = Tables.Rows("missions.Sheet1").FirstOrDefault(x => Tables.Int(x, 0) == missionID);
            SDailyMissionTrackInfo m = r == null ? null : MissionInfo(r);
            int error = m == null ? EServerErrorType.eMission_NotFound : m.state == (int)EMissionState.COMMITED ? EServerErrorType.eMission_HaveCommit
                : m.state != (int)EMissionState.COMPLETE ? EServerErrorType.eMission_NotFinish : EServerError.OPERATE_SUCCESS;
            if (error == EServerError.OPERATE_SUCCESS)
            {
                me.missionsCommitted.Add(missionID);
                if (m.coin > 0) Grant(Coin, m.coin);
                if (m.gold > 0) Grant(Gold, m.gold);
                if (m.hope > 0) { me.energy += m.hope; SendEnergy(); }
                int level = me.level;
                if (m.exp > 0) AddExp(m.exp);
                if (me.level > level) requestLevelupRewardList();
                Send("On_UpdateDailyMissionInfo", MissionInfo(r));
            }
            Send("On_CommitMissionAck", missionID, E(error));
        }

        /// <summary>The progress key: CriteriaEntry, raised to 1 as the client reads it.</summary>
        static int Entry(string[] a) { return Math.Max(1, Tables.Int(a, 6)); }

        /// <summary>achievement.basic CriteriaType 1: map CriteriaEntry cleared; 2: cards owned.</summary>
        int Criteria(string[] a)
        {
            switch (Tables.Int(a, 5))
            {
                case 1: return me.stars.ContainsKey(Tables.Int(a, 6)) && me.stars[Tables.Int(a, 6)] > 0 ? 1 : 0;
                case 2: return me.cards.Count(c => ItemType(c.id) == 1);
                default: return 0;
            }
        }

        /// <summary>Pushes the progress of the achievements not done yet and marks those that reach their value.</summary>
        public void CheckAchievements()
        {
            foreach (string[] a in Tables.Rows("achievement.basic").Where(a => !me.achievementsDone.Contains(Tables.Int(a, 0))))
            {
                int counter = Criteria(a);
                Send("On_UpdateCriteriaProgress", new CriteriaProgress { ID = Entry(a), counter = counter });
                if (counter < Math.Max(1, Tables.Int(a, 9))) continue;
                me.achievementsDone.Add(Tables.Int(a, 0));
                Send("On_SendCompleteAchievement", Ok, Tables.Int(a, 0), false, Tables.Int(a, 13));
            }
        }

        void GetCompleteAchievement(int achievementID)
        {
            string[] a = Tables.Rows("achievement.basic").FirstOrDefault(x => Tables.Int(x, 0) == achievementID);
            int error = a == null ? EServerErrorType.eMission_NotFound : me.achievementsTaken.Contains(achievementID) ? EServerErrorType.eDayRewardError_AlreadyGet
                : !me.achievementsDone.Contains(achievementID) ? EServerErrorType.eDayRewardError_NotComplete : EServerError.OPERATE_SUCCESS;
            if (error == EServerError.OPERATE_SUCCESS)
            {
                me.achievementsTaken.Add(achievementID);
                Grant(Tables.Int(a, 13), Tables.Int(a, 10));
            }
            Send("On_SendCompleteAchievement", E(error), achievementID, error == EServerError.OPERATE_SUCCESS, a == null ? 0 : Tables.Int(a, 13));
        }
    }
}
