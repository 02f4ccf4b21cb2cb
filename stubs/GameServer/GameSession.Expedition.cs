// Stand-in of the game server: expeditions. One offered task per star (Expedition.Reward rows) with
// the elements its slots ask for; accepted tasks keep their cards busy until their end time; a
// submitted task gives its reward, the cards' exp (Expedition.mission) and its stars for the day and
// the week, whose tiers (Expedition.Stardaliyreward / starweekreward) are claimed once each.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class ExpeditionTask
    {
        public int uuid, taskID, star;
        public long timeout;
        public List<int> slots = new List<int>();
        public string friend = "";
    }

    public class ExpeditionOffer
    {
        public int star, taskID;
        public long resetTime;
        public List<int> elements = new List<int>();
    }

    public partial class Account
    {
        public List<ExpeditionTask> expeditions = new List<ExpeditionTask>();
        public List<ExpeditionOffer> expeditionOffers = new List<ExpeditionOffer>();
        public int expeditionUUID, expeditionDayStars, expeditionWeekStars;
        public string expeditionDay = "", expeditionWeek = "";
        public List<int> expeditionDayClaimed = new List<int>(), expeditionWeekClaimed = new List<int>();
        public Dictionary<string, long> expeditionFriendUsed = new Dictionary<string, long>();
    }

    public partial class GameSession
    {
        static readonly Random ExpeditionRandom = new Random();

        static long ExpDayEnd() { return new DateTimeOffset(DateTime.UtcNow.Date.AddDays(1)).ToUnixTimeSeconds(); }
        static DateTime ExpWeekStart() { DateTime d = DateTime.UtcNow.Date; return d.AddDays(-(((int)d.DayOfWeek + 6) % 7)); }

        /// <summary>A new day (week) starts the day's (week's) stars and claimed tiers afresh; expired offers are drawn again.</summary>
        void ExpeditionPeriod()
        {
            string day = DateTime.UtcNow.ToString("yyyy-MM-dd"), week = ExpWeekStart().ToString("yyyy-MM-dd");
            if (me.expeditionDay != day) { me.expeditionDay = day; me.expeditionDayStars = 0; me.expeditionDayClaimed.Clear(); }
            if (me.expeditionWeek != week) { me.expeditionWeek = week; me.expeditionWeekStars = 0; me.expeditionWeekClaimed.Clear(); }
            foreach (int star in Tables.Rows("Expedition.Reward").Select(r => Tables.Int(r, 2)).Distinct())
            {
                ExpeditionOffer o = me.expeditionOffers.FirstOrDefault(x => x.star == star);
                if (o == null || o.resetTime <= Tables.Now()) DrawOffer(star);
            }
        }

        /// <summary>One of the star's tasks, with star + 1 element slots (four at most), until the end of the day.</summary>
        ExpeditionOffer DrawOffer(int star)
        {
            List<string[]> rows = Tables.Rows("Expedition.Reward").Where(r => Tables.Int(r, 2) == star).ToList();
            me.expeditionOffers.RemoveAll(x => x.star == star);
            ExpeditionOffer o = new ExpeditionOffer { star = star, taskID = Tables.Int(rows[ExpeditionRandom.Next(rows.Count)], 0), resetTime = ExpDayEnd() };
            for (int i = 0; i < Math.Min(star + 1, 4); i++) o.elements.Add(ExpeditionRandom.Next(1, 5));
            me.expeditionOffers.Add(o);
            return o;
        }

        static SExpeditionReset OfferInfo(ExpeditionOffer o)
        {
            SExpeditionReset r = B<SExpeditionReset>();
            r.star = o.star;
            r.taskID = o.taskID;
            r.resetTime = o.resetTime;
            foreach (int e in o.elements) r.elementVec.Add(e);
            return r;
        }

        SExpeditionTask TaskInfo(ExpeditionTask t)
        {
            SExpeditionTask s = B<SExpeditionTask>();
            s.taskUUID = t.uuid;
            s.taskID = t.taskID;
            s.timeout = t.timeout;
            foreach (int slot in t.slots) s.slotVec.Add(slot);
            s.friendAccount = t.friend;
            Account f = store.Find(t.friend);
            Item leader = f == null ? null : Leader(f);
            if (leader != null) s.friendCard = ItemInfo(leader);
            return s;
        }

        static mapIntInt Tiers(List<int> claimed) { mapIntInt m = new mapIntInt(); foreach (int t in claimed) m[t] = t; return m; }

        /// <summary>A card on an expedition carries flag bit 0 (CardInfo.CanExpedition).</summary>
        void SendCardBusy(Item card, bool busy)
        {
            SItemInfo s = ItemInfo(card);
            s.flag = busy ? 1u : 0u;
            Send("On_NotifyItemUpdate", BagCard, s);
        }

        /// <summary>The login push: offers, tasks, stars and claimed tiers, then the busy cards.</summary>
        void SendExpeditionData()
        {
            ExpeditionPeriod();
            MapExpeditionReset offers = new MapExpeditionReset();
            foreach (ExpeditionOffer o in me.expeditionOffers) offers[o.star] = OfferInfo(o);
            SExpeditionTaskDB db = B<SExpeditionTaskDB>();
            db.taskUUID = me.expeditionUUID;
            db.weekResetTime = new DateTimeOffset(ExpWeekStart().AddDays(7)).ToUnixTimeSeconds();
            string[] week = Tables.Rows("Expedition.starweekreward").OrderBy(r => Tables.Int(r, 1)).FirstOrDefault(r => !me.expeditionWeekClaimed.Contains(Tables.Int(r, 1)))
                ?? Tables.Rows("Expedition.starweekreward").LastOrDefault();
            if (week != null) db.weekReward = new itemInfoSimple { itemID = Tables.Int(week, 2), Count = Tables.Int(week, 3) };
            db.dayStarNum = me.expeditionDayStars;
            db.weekStarNum = me.expeditionWeekStars;
            db.dayStarRec = Tiers(me.expeditionDayClaimed);
            db.weekStarRec = Tiers(me.expeditionWeekClaimed);
            foreach (ExpeditionTask t in me.expeditions) db.taskMap[t.uuid] = TaskInfo(t);
            Send("On_SendExpeditionData", offers, db);
            foreach (ExpeditionTask t in me.expeditions)
                foreach (Item c in me.cards.Where(c => t.slots.Contains(c.slot))) SendCardBusy(c, true);
        }

        static string[] ExpCardRow(int id) { return Tables.Rows("card.General").FirstOrDefault(x => Tables.Int(x, 0) == id); }

        void AcceptExpeditionReq(int star, vectorInt slots, string friendAccount)
        {
            ExpeditionPeriod();
            ExpeditionOffer o = me.expeditionOffers.FirstOrDefault(x => x.star == star);
            string[] task = o == null ? null : Tables.Rows("Expedition.Reward").FirstOrDefault(r => Tables.Int(r, 0) == o.taskID);
            List<int> wanted = slots.Cast<int>().ToList();
            List<Item> cards = me.cards.Where(c => wanted.Contains(c.slot)).ToList();
            Account friend = string.IsNullOrEmpty(friendAccount) ? null : store.Find(friendAccount);
            Item friendCard = friend == null ? null : Leader(friend);
            if (friendCard != null) cards.Add(friendCard);
            List<int> elements = o == null ? new List<int>() : new List<int>(o.elements);
            bool elementsMatch = cards.All(c => elements.Remove(ExpCardRow(c.id) == null ? -1 : Tables.Int(ExpCardRow(c.id), 4)));
            long used;
            int error = task == null ? EServerErrorType.eExpedition_StarError
                : !string.IsNullOrEmpty(friendAccount) && (star == 1 || friendCard == null || !me.friends.Contains(friendAccount, StringComparer.OrdinalIgnoreCase)) ? EServerErrorType.eGS_FriendCardError
                : friendCard != null && me.expeditionFriendUsed.TryGetValue(friend.account, out used) && used > Tables.Now() ? EServerErrorType.eGS_FriendCardError
                : cards.Count == 0 || wanted.Distinct().Count() != wanted.Count || cards.Count - (friendCard == null ? 0 : 1) != wanted.Count || !elementsMatch
                    || wanted.Any(s => me.expeditions.Any(t => t.slots.Contains(s))) || cards.Any(c => ItemType(c.id) != 1) ? EServerErrorType.eExpedition_CardError
                : EServerError.OPERATE_SUCCESS;
            if (error != EServerError.OPERATE_SUCCESS) { Send("On_AcceptExpeditionResult", E(error)); return; }
            // Each card shortens the time as the detail screen estimates it: by level / ExpeditionTimeXishuLevel + rarity * ExpeditionTimeXishuBaifeibi.
            float total = Tables.Int(task, 3);
            foreach (Item c in cards) total -= total * ((float)c.level / GameEnum.ExpeditionTimeXishuLevel + Tables.Int(ExpCardRow(c.id), 5) * GameEnum.ExpeditionTimeXishuBaifeibi);
            ExpeditionTask t = new ExpeditionTask { uuid = ++me.expeditionUUID, taskID = o.taskID, star = star, timeout = Tables.Now() + (int)total + 1, slots = wanted, friend = friend == null ? "" : friend.account };
            me.expeditions.Add(t);
            foreach (Item c in cards.Where(c => c != friendCard)) SendCardBusy(c, true);
            if (friend != null)
            {
                me.expeditionFriendUsed[friend.account] = t.timeout;
                Send("On_UpdateFriendCardExpeditiondTime", friend.account, t.timeout);
            }
            Send("On_UpdateExpeditionData", OfferInfo(DrawOffer(star)));
            Send("On_UpdateExpeditionTask", new EOpreateType(EOpreateType.ACCEPT), TaskInfo(t));
            Send("On_AcceptExpeditionResult", Ok);
        }

        /// <summary>A running task ends early: its cards (and the friend's card) are free again, nothing is gained.</summary>
        void CancelExpeditionReq(int taskUUID)
        {
            ExpeditionTask t = me.expeditions.FirstOrDefault(x => x.uuid == taskUUID);
            int error = t == null ? EServerErrorType.eExpedition_NotExist : t.timeout <= Tables.Now() ? EServerErrorType.eExpedition_TimeError : EServerError.OPERATE_SUCCESS;
            if (error == EServerError.OPERATE_SUCCESS)
            {
                EndTask(t);
                if (t.friend.Length > 0)
                {
                    me.expeditionFriendUsed.Remove(t.friend);
                    Send("On_UpdateFriendCardExpeditiondTime", t.friend, 0L);
                }
            }
            Send("On_CancelExpeditionResult", E(error));
        }

        void EndTask(ExpeditionTask t)
        {
            me.expeditions.Remove(t);
            foreach (Item c in me.cards.Where(c => t.slots.Contains(c.slot))) SendCardBusy(c, false);
            Send("On_UpdateExpeditionTask", new EOpreateType(EOpreateType.CANCEL), TaskInfo(t));
        }

        void SubmitExpeditionReq(int taskUUID)
        {
            ExpeditionPeriod();
            ExpeditionTask t = me.expeditions.FirstOrDefault(x => x.uuid == taskUUID);
            // The client's clock is synced to whole seconds: a second early still counts as the end.
            int error = t == null ? EServerErrorType.eExpedition_NotExist : t.timeout > Tables.Now() + 1 ? EServerErrorType.eExpedition_TimeError : EServerError.OPERATE_SUCCESS;
            if (error != EServerError.OPERATE_SUCCESS) { Send("On_SubmitExpeditionResult", E(error)); return; }
            string[] task = Tables.Rows("Expedition.Reward").First(r => Tables.Int(r, 0) == t.taskID);
            string[] exp = Tables.Rows("Expedition.mission").FirstOrDefault(r => Tables.Int(r, 0) == t.star);
            foreach (Item c in me.cards.Where(c => t.slots.Contains(c.slot))) c.exp += exp == null ? 0 : Tables.Int(exp, 1);
            EndTask(t);
            Grant(Tables.Int(task, 4), Tables.Int(task, 5));
            me.expeditionDayStars += t.star;
            me.expeditionWeekStars += t.star;
            Send("On_UpdateExpeditionStarNum", me.expeditionDayStars, me.expeditionWeekStars);
            Send("On_SubmitExpeditionResult", Ok);
        }

        /// <summary>Draws the star's task again for ExpeditionResetCost[star - 1] gold.</summary>
        void ResetExpeditionReq(int star)
        {
            ExpeditionPeriod();
            int cost = star >= 1 && star <= GameEnum.ExpeditionResetCost.Length ? GameEnum.ExpeditionResetCost[star - 1] : 0;
            int error = cost == 0 || !me.expeditionOffers.Any(x => x.star == star) ? EServerErrorType.eExpedition_StarError
                : me.gold < cost ? EServerErrorType.eGS_LessMoney_Gold : EServerError.OPERATE_SUCCESS;
            if (error == EServerError.OPERATE_SUCCESS)
            {
                me.gold -= cost;
                SendMoney();
                Send("On_UpdateExpeditionData", OfferInfo(DrawOffer(star)));
            }
            Send("On_ResetExpeditionResult", E(error));
        }

        /// <summary>A day (type 1) or week (type 2) star tier, once, when the stars reach it.</summary>
        void GetExpeditionRewardReq(EExpeditionStarRewardType type, int starTier)
        {
            ExpeditionPeriod();
            bool day = type.Get() == EExpeditionStarRewardType.DAY;
            string[] row = Tables.Rows(day ? "Expedition.Stardaliyreward" : "Expedition.starweekreward").FirstOrDefault(r => Tables.Int(r, 1) == starTier);
            List<int> claimed = day ? me.expeditionDayClaimed : me.expeditionWeekClaimed;
            int error = row == null || (!day && type.Get() != EExpeditionStarRewardType.WEEK) ? EServerErrorType.eStarReward_NotFound
                : claimed.Contains(starTier) ? EServerErrorType.eStarReward_AlreadyGot
                : (day ? me.expeditionDayStars : me.expeditionWeekStars) < starTier ? EServerErrorType.eStarReward_LessStar : EServerError.OPERATE_SUCCESS;
            itemInfoSimple reward = new itemInfoSimple();
            if (error == EServerError.OPERATE_SUCCESS)
            {
                claimed.Add(starTier);
                reward.itemID = Tables.Int(row, 2);
                reward.Count = Tables.Int(row, 3);
                Grant(reward.itemID, reward.Count);
                Send("On_UpdateExpeditionRewardRecord", Tiers(me.expeditionDayClaimed), Tiers(me.expeditionWeekClaimed));
            }
            Send("On_GetExpeditionRewardResult", E(error), reward);
        }
    }
}
