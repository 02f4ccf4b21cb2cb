// Stand-in of the game server: the requests of the home screens (rewards, mail, teams), each changing
// the account's stored state and answering with the callbacks the client waits for.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        const int Coin = 99999, Gold = 100000;

        // ---- items ----
        static int ItemType(int id)
        {
            string[] r = Tables.Rows("Props.General").FirstOrDefault(x => Tables.Int(x, 0) == id);
            return r == null ? 0 : Tables.Int(r, 3);
        }

        /// <summary>Whether count more cards would pass the card bag's capacity.</summary>
        bool CardBagFull(int count) { return me.cards.Count + count > me.cardCapacity; }

        /// <summary>Whether the cards among these grants (item id, count) would pass the card bag's capacity.</summary>
        bool CardBagFull(IEnumerable<KeyValuePair<int, int>> grants) { return CardBagFull(grants.Where(g => ItemType(g.Key) == 1).Sum(g => g.Value)); }

        /// <summary>Adds count of item id where it belongs (coins and gold to the money; cards and equipment one
        /// a slot; fragments and other items stacked) and tells the client; returns whether it was kept.</summary>
        bool Grant(int id, int count)
        {
            if (id == Coin || id == Gold)
            {
                if (id == Coin) me.coin += count; else me.gold += count;
                SendMoney();
                return true;
            }
            if (GameEnum.isCurrency(id) || count <= 0) return false;
            int type = ItemType(id);
            byte bagId = type == 1 || type == 16 ? BagCard : type == 12 || type == 13 ? BagEquipment : BagBank;
            List<Item> bag = bagId == BagCard ? me.cards : bagId == BagEquipment ? me.equipment : me.bank;
            if (type == 1 && CardBagFull(count)) return false;
            if (type == 1 || type == 12)
            {
                for (int n = 0; n < count; n++)
                {
                    Item i = new Item { id = id, slot = Account.NextSlot(bag) };
                    if (type == 1)
                    {
                        string[] card = Tables.Rows("card.General").FirstOrDefault(x => Tables.Int(x, 0) == id);
                        if (card != null) i.skills.AddRange(new[] { Tables.Int(card, 11), Tables.Int(card, 12) }.Where(s => s > 0));
                    }
                    bag.Add(i);
                    Send("On_NotifyItemUpdate", bagId, ItemInfo(i));
                }
                if (type == 1) CheckAchievements();
                return true;
            }
            Item stack = bag.FirstOrDefault(x => x.id == id);
            if (stack == null) bag.Add(stack = new Item { id = id, count = 0, slot = Account.NextSlot(bag) });
            stack.count += count;
            Send("On_NotifyItemUpdate", bagId, ItemInfo(stack));
            return true;
        }

        vectorInt GrantAll(IEnumerable<KeyValuePair<int, int>> items)
        {
            vectorInt ids = new vectorInt();
            foreach (KeyValuePair<int, int> i in items) if (Grant(i.Key, i.Value)) ids.Add(i.Key);
            return ids;
        }

        static IEnumerable<KeyValuePair<int, int>> RowItems(string table, int key, int idCol, int countCol)
        {
            return Tables.Rows(table).Where(r => Tables.Int(r, 0) == key).Select(r => new KeyValuePair<int, int>(Tables.Int(r, idCol), Tables.Int(r, countCol))).ToList();
        }

        // ---- rewards ----
        void GetLevelupReward(int level)
        {
            List<KeyValuePair<int, int>> items = RowItems("levelupReward.reward", level, 1, 2).ToList();
            int error = items.Count == 0 ? EServerErrorType.eNoLevelUpreward : me.levelRewardsTaken.Contains(level) ? EServerErrorType.eDayRewardError_AlreadyGet
                : me.level < level ? EServerErrorType.eDayRewardError_NotComplete
                : CardBagFull(items) ? EServerErrorType.eItemError_CardBagFull : EServerError.OPERATE_SUCCESS;
            vectorInt ids = new vectorInt();
            if (error == EServerError.OPERATE_SUCCESS) { me.levelRewardsTaken.Add(level); ids = GrantAll(items); }
            Send("On_GetLevelupRewardAck", level, ids, E(error));
        }

        void GetDayeReward(int dayID)
        {
            List<KeyValuePair<int, int>> items = RowItems("DayReward.Serial", dayID, 1, 2).ToList();
            // One day of the calendar a login day, in order.
            int error = items.Count == 0 ? EServerErrorType.eDayRewardError_NotComplete : me.dayRewardsTaken.Contains(dayID) || me.dayRewardDate == RewardDay() ? EServerErrorType.eDayRewardError_AlreadyGet
                : me.loginDays < dayID || dayID != me.dayRewardsTaken.Count + 1 ? EServerErrorType.eDayRewardError_NotComplete : EServerError.OPERATE_SUCCESS;
            vectorInt ids = new vectorInt();
            if (error == EServerError.OPERATE_SUCCESS)
            {
                me.dayRewardsTaken.Add(dayID);
                me.dayRewardDate = RewardDay();
                // A VIP level at or above the row's VipDouble (when set) doubles the count.
                ids = GrantAll(Tables.Rows("DayReward.Serial").Where(r => Tables.Int(r, 0) == dayID).Select(r =>
                    new KeyValuePair<int, int>(Tables.Int(r, 1), Tables.Int(r, 2) * (Tables.Int(r, 3) > 0 && me.vipLevel >= Tables.Int(r, 3) ? 2 : 1))));
            }
            Send("On_GetDayeRewardAck", dayID, E(error), ids);
        }

        void GetDayOnlineReward(int ID)
        {
            string[] row = Tables.Rows("OnlineReward.reward").FirstOrDefault(r => Tables.Int(r, 0) == ID);
            int error = row == null ? EServerErrorType.eDayOnlineRewardError_NoExist : me.onlineRewardsTaken.Contains(ID) ? EServerErrorType.eDayOnlineRewardError_AlreadyGet
                : (System.DateTime.UtcNow - me.loginTime).TotalMinutes < Tables.Int(row, 1) ? EServerErrorType.eDayOnlineRewardError_NotFinish : EServerError.OPERATE_SUCCESS;
            vectorInt ids = new vectorInt();
            if (error == EServerError.OPERATE_SUCCESS) { me.onlineRewardsTaken.Add(ID); ids = GrantAll(RowItems("OnlineReward.reward", ID, 2, 3)); }
            Send("On_GetDayOnlineRewardResult", E(error), ID, ids);
        }

        // ---- mail ----
        void OpenMail(long mailID)
        {
            Mail m = me.mails.FirstOrDefault(x => x.id == mailID);
            if (m != null) m.read = true;
        }

        void GetMailAll(long mailID)
        {
            Mail m = me.mails.FirstOrDefault(x => x.id == mailID);
            if (m == null || m.items.Count == 0) { Send("On_GetMailAllResult", mailID, E(m == null ? EServerErrorType.eMailError_MailNotExist : EServerErrorType.eMailError_MailStateError)); return; }
            if (CardBagFull(m.items.Select(i => new KeyValuePair<int, int>(i.id, i.count)))) { Send("On_GetMailAllResult", mailID, E(EServerErrorType.eItemError_CardBagFull)); return; }
            foreach (Item i in m.items) Grant(i.id, i.count);
            m.items.Clear();
            m.read = true;
            Send("On_GetMailAllResult", mailID, Ok);
        }

        void DeleteMail(long mailID)
        {
            vectorUint64 ids = new vectorUint64();
            int removed = me.mails.RemoveAll(x => x.id == mailID);
            if (removed > 0) ids.Add((ulong)mailID);
            Send("On_DeleteMailResult", E(removed > 0 ? EServerError.OPERATE_SUCCESS : EServerErrorType.eMailError_MailNotExist), ids);
        }

        // ---- teams: attack teams 1-4 and the defence team (GameEnum.DefTeamID), four places each ----
        const int TeamPlaces = 4;

        Deck Team(int teamID)
        {
            if (teamID < 1 || (teamID > 4 && teamID != GameEnum.DefTeamID)) return null;
            Deck d;
            if (!me.decks.TryGetValue(teamID, out d)) me.decks[teamID] = d = new Deck();
            while (d.slots.Count < TeamPlaces) d.slots.Add(0);
            return d;
        }

        bool IsTeamCard(int slot)
        {
            Item c = me.cards.FirstOrDefault(x => x.slot == slot);
            return c != null && ItemType(c.id) == 1;
        }

        void TeamChanged(int teamID, Deck d)
        {
            if (!d.slots.Contains(d.captain) || d.captain == 0) d.captain = d.slots.FirstOrDefault(s => s > 0);
            Send("On_UpdateCardArrayInfo", teamID, CardArray(d));
        }

        void linktoCardArray(uint srcBagID, vectorInt srcSlots, byte dstBagID, vectorInt dstSlots, long mineID)
        {
            if (MineTeam(srcSlots, dstBagID, mineID)) return;
            Deck d = Team(dstBagID);
            List<int> cards = srcSlots.Cast<int>().ToList(), places = dstSlots.Cast<int>().ToList();
            List<int> used = cards.Where(s => s > 0).ToList();
            bool valid = d != null && srcBagID == BagCard && cards.Count == places.Count && places.All(p => p >= 0 && p < TeamPlaces)
                && used.All(IsTeamCard) && used.Count > 0;
            if (!valid || used.Distinct().Count() != used.Count) { Send("On_linktoCardArrayResult", E(valid ? EServerErrorType.eItemError_AlreadyAdded : EServerErrorType.eItemError_CardSlot_NoExist)); return; }
            for (int i = 0; i < places.Count; i++) d.slots[places[i]] = cards[i] > 0 ? cards[i] : 0;
            if (d.slots.All(s => s == 0)) d.slots[places[0]] = used[0];
            TeamChanged(dstBagID, d);
            Send("On_linktoCardArrayResult", Ok);
        }

        void selectCaptainCard(int bagID, int slot)
        {
            Deck d = Team(bagID);
            if (d == null || slot < 0 || slot >= TeamPlaces || d.slots[slot] == 0) { Send("On_selectCaptainCardResult", E(EServerErrorType.eItemError_CardSlot_NoExist)); return; }
            d.captain = d.slots[slot];
            TeamChanged(bagID, d);
            Send("On_selectCaptainCardResult", Ok);
        }

        void UnEquipCardArray(byte bagID, uint slot)
        {
            Deck d = Team(bagID);
            // A team keeps one card at least.
            if (d == null || slot >= TeamPlaces || d.slots[(int)slot] == 0 || d.slots.Count(s => s > 0) < 2)
            {
                Send("On_UnEquipCardArrayResult", E(EServerErrorType.eItemError_UnEquipCardArray_valid_slot));
                return;
            }
            d.slots[(int)slot] = 0;
            TeamChanged(bagID, d);
            Send("On_UnEquipCardArrayResult", Ok);
        }

        /// <summary>The default team is team 1 (the one PvE and the home screen use): the chosen team swaps places with it.</summary>
        void selectDefCardArray(int teamID)
        {
            Deck d = teamID == GameEnum.DefTeamID ? null : Team(teamID);
            if (d == null || d.slots.All(s => s == 0)) { Send("On_selectDefCardArrayResult", E(EServerErrorType.eItemError_Cardset_NoExist)); return; }
            me.decks[teamID] = Team(1);
            me.decks[1] = d;
            TeamChanged(teamID, me.decks[teamID]);
            TeamChanged(1, d);
            Send("On_selectDefCardArrayResult", Ok);
        }
    }
}
