// Stand-in of the game server: the card requests (level up by feeding, evolve, skills, bloodline fruits,
// fragments, skill points) and the strongest team, computed from the account's stored cards and bags.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Account
    {
        public int soul;
        /// <summary>Bloodline fruit gains of each card: card slot -> HP, ATK, DEF.</summary>
        public Dictionary<int, int[]> fruits = new Dictionary<int, int[]>();
    }

    public partial class GameSession
    {
        const int SkillPointPrice = 5;
        static readonly int[] ExpCards = { 4001100, 4002100, 4003100 };

        static string[] CardGeneral(int id) { return Tables.Rows("card.General").FirstOrDefault(r => Tables.Int(r, 0) == id); }

        /// <summary>A stat of a card as the client computes it without equipment: base * (1 + 0.08 (level-1)).</summary>
        static int Stat(Item card, int col) { string[] r = CardGeneral(card.id); return r == null ? 0 : (int)(Tables.Int(r, col) * (0.08f * (card.level - 1) + 1)); }

        /// <summary>The client's power: HP + fruit HP / 6, ATK * (1 + crit/100), DEF / 2.</summary>
        int CardPower(Item card)
        {
            int[] f = Fruits(card.slot);
            string[] r = CardGeneral(card.id);
            return (int)(Stat(card, 7) + f[0] / 6f + (Stat(card, 8) + f[1]) * (1 + (r == null ? 0 : Tables.Int(r, 10)) / 100f) + (Stat(card, 9) + f[2]) / 2f);
        }

        int[] Fruits(int slot) { int[] f; return me.fruits.TryGetValue(slot, out f) ? f : new int[3]; }

        /// <summary>A card as the client stores it: with its experience, skills, equipment and fruit gains.</summary>
        void SendCard(Item card) { Send("On_NotifyItemUpdate", BagCard, CardInfo(card)); }

        SItemInfo CardInfo(Item card)
        {
            SItemInfo s = CardWithEquipment(card);
            int[] f = Fruits(card.slot);
            for (int i = 0; i < 3; i++)
                if (f[i] > 0) s.property.Add(new SItemAttributeInfo { attrID = (byte)(SItemAttribTypeEnum.SITEMATTR_HP + i), attrVal = (uint)f[i] });
            return s;
        }

        List<Item> BagList(byte bagId) { return bagId == BagCard ? me.cards : bagId == BagEquipment ? me.equipment : me.bank; }

        /// <summary>Takes n of a stacked item (or the item itself) from its bag and tells the client.</summary>
        void Spend(byte bagId, Item i, int n)
        {
            i.count -= n;
            if (i.count > 0) { Send("On_NotifyItemUpdate", bagId, ItemInfo(i)); return; }
            BagList(bagId).Remove(i);
            if (bagId == BagCard) { me.fruits.Remove(i.slot); me.equipped.Remove(i.slot); }
            Send("On_NotifyItemDestroy", bagId, (uint)i.slot);
        }

        bool InTeam(int slot) { return me.decks.Values.Any(d => d.slots.Contains(slot)); }

        // ---- level up by feeding cards ----
        /// <summary>Each fed experience card (card.General Type 1) gives its HP as experience and costs as many coins;
        /// cardlevel.basic gives the experience of each level, and a card does not pass the player's level (at it, it takes
        /// experience short of the next level, as the client's upgrade screen allows).</summary>
        void LevelUpCard(byte bagID, uint slot, VectorItemSlotCount materials)
        {
            Item card = bagID == BagCard ? Card((int)slot) : null;
            List<KeyValuePair<Item, int>> fed = materials.Cast<SItemSlotCount>().Select(m => new KeyValuePair<Item, int>(me.cards.FirstOrDefault(c => c.slot == m.slot), m.count)).ToList();
            // The level and experience the fed experience reaches, checked against the player's level, then kept.
            int exp = fed.Sum(f => f.Key == null ? 0 : Stat(f.Key, 7) * f.Value), reach = card == null ? 0 : card.level, left = card == null ? 0 : card.exp + exp;
            for (int need; (need = CardExp(reach)) > 0 && left >= need; reach++) left -= need;
            int error = card == null ? EServerErrorType.eItemError_CardSlot_NoExist
                : fed.Count == 0 || fed.Any(f => f.Key == null || f.Key == card || f.Value <= 0 || f.Value > f.Key.count || Tables.Int(CardGeneral(f.Key.id) ?? new string[0], 6) != 1 || InTeam(f.Key.slot)) ? EServerErrorType.eItemError_Card_Levelup_param
                : reach > me.level ? EServerErrorType.eItemError_Card_Maxlevel
                : me.coin < exp ? EServerError.BAG_MONEY_WOLD_NOT_ENOUGH : EServerError.OPERATE_SUCCESS;
            if (error != EServerError.OPERATE_SUCCESS) { Send("On_LevelUpCardResult", E(error), 0); return; }
            foreach (KeyValuePair<Item, int> f in fed) Spend(BagCard, f.Key, f.Value);
            me.coin -= exp;
            card.level = reach;
            card.exp = left;
            SendCard(card);
            SendMoney();
            Send("On_LevelUpCardResult", Ok, exp);
        }

        static int CardExp(int level) { string[] r = Tables.Rows("cardlevel.basic").FirstOrDefault(x => Tables.Int(x, 0) == level); return r == null ? 0 : Tables.Int(r, 1); }

        /// <summary>Every five experience cards of one kind become one of the next kind (silver, yellow, blue).</summary>
        void ExchangeExpCardReq()
        {
            bool changed = false;
            for (int k = 0; k + 1 < ExpCards.Length; k++)
            {
                List<Item> kind = me.cards.Where(c => c.id == ExpCards[k] && !InTeam(c.slot)).ToList();
                if (CardGeneral(ExpCards[k + 1]) == null || kind.Count < 5) continue;
                for (int n = 0; n + 5 <= kind.Count; n += 5)
                {
                    foreach (Item c in kind.Skip(n).Take(5)) Spend(BagCard, c, 1);
                    Grant(ExpCards[k + 1], 1);
                    changed = true;
                }
            }
            Send("On_ExchangeExpCardResult", E(changed ? EServerError.OPERATE_SUCCESS : EServerErrorType.eExchange_CardError));
        }

        // ---- evolve ----
        /// <summary>Evolvestone.Sheet1: the card becomes its EvolveID for the shard, up to four materials and the coins.</summary>
        void EvolveCard(uint slot, uint slot2, vectorInt materialSlots)
        {
            Item card = Card((int)slot);
            string[] stone = card == null ? null : Tables.Rows("Evolvestone.Sheet1").FirstOrDefault(r => Tables.Int(r, 0) == card.id);
            int next = card == null ? 0 : Tables.Int(CardGeneral(card.id) ?? new string[0], 20);
            var given = new List<KeyValuePair<byte, Item>>();
            foreach (int s in new[] { (int)slot2 }.Concat(materialSlots.Cast<int>()))
                foreach (byte b in new[] { BagCard, BagBank, BagEquipment })
                {
                    Item i = BagList(b).FirstOrDefault(x => x.slot == s);
                    if (i != null && i != card) given.Add(new KeyValuePair<byte, Item>(b, i));
                }
            var needs = new List<(byte bag, Item item, int num)>();
            bool owned = true;
            for (int col = 1; stone != null && col <= 9; col += 2)
            {
                int id = Tables.Int(stone, col), num = Tables.Int(stone, col + 1);
                if (id == 0 || num <= 0) continue;
                KeyValuePair<byte, Item> m = given.FirstOrDefault(g => g.Value.id == id && g.Value.count >= num);
                if (m.Value == null) owned = false; else needs.Add((m.Key, m.Value, num));
            }
            int cost = stone == null ? 0 : Tables.Int(stone, 11);
            int error = card == null ? EServerErrorType.eItemError_CardSlot_NoExist
                : stone == null || next == 0 || CardGeneral(next) == null ? EServerErrorType.eItemError_EvolveCard_HighestLevel
                : !owned ? EServerErrorType.eItemError_MaterialNotExist
                : me.coin < cost ? EServerError.BAG_MONEY_WOLD_NOT_ENOUGH : EServerError.OPERATE_SUCCESS;
            if (error != EServerError.OPERATE_SUCCESS) { Send("On_EvolveCardResult", E(error)); return; }
            foreach (var n in needs) Spend(n.bag, n.item, n.num);
            me.coin -= cost;
            card.id = next;
            // The new card's skills, each kept at the level the card had reached in that skill family.
            string[] row = CardGeneral(next);
            card.skills = new[] { Tables.Int(row, 11), Tables.Int(row, 12) }.Where(s => s > 0)
                .Select(s => card.skills.FirstOrDefault(o => o / 100 == s / 100) is int old && old > 0 ? old : s).ToList();
            SendCard(card);
            SendMoney();
            Send("On_EvolveCardResult", Ok);
        }

        // ---- skills: skill.Basic UpgradeMaterial (soul) and NextLevel ----
        int SkillUp(Item card, int skillID, int times, out int done)
        {
            done = 0;
            if (card == null || !card.skills.Contains(skillID)) return EServerErrorType.eItemError_SkillNotExist;
            int error = EServerError.OPERATE_SUCCESS;
            for (int cur = skillID; done < times; done++)
            {
                string[] r = Tables.Rows("skill.Basic").FirstOrDefault(x => Tables.Int(x, 0) == cur);
                int next = r == null ? 0 : Tables.Int(r, 19), cost = r == null ? 0 : Tables.Int(r, 18);
                error = next == 0 ? EServerErrorType.eItemError_SkillReachMaxLevel : me.soul < cost ? EServerErrorType.eItemError_LessSoul : EServerError.OPERATE_SUCCESS;
                if (error != EServerError.OPERATE_SUCCESS) break;
                me.soul -= cost;
                card.skills[card.skills.IndexOf(cur)] = cur = next;
            }
            if (done == 0) return error;
            for (int n = 0; n < done; n++) TrackMission(GameEnum.MissionTrackType_SkillLevelUP, skillID);
            SendCard(card);
            Send("On_updateSoul", me.soul);
            return EServerError.OPERATE_SUCCESS;
        }

        void LevelUpSkill(byte bagID, uint slot, int skillID)
        {
            int done;
            Send("On_LevelUpSkillResult", E(SkillUp(bagID == BagCard ? Card((int)slot) : null, skillID, 1, out done)), bagID, slot, skillID);
        }

        void AutoLevelUpSkill(byte bagID, uint slot, int skillID)
        {
            int done;
            Send("On_AutoLevelUpSkillResult", E(SkillUp(bagID == BagCard ? Card((int)slot) : null, skillID, int.MaxValue, out done)), bagID, slot, skillID);
        }

        /// <summary>Skill points for 5 diamonds each, up to the maximum.</summary>
        void BuySkillPointReq(int count)
        {
            Regenerate();
            int error = count <= 0 || me.skillPoint + count > MaxSkillPoint ? EServerErrorType.eItemError_SkillPointInvalid
                : me.gold < count * SkillPointPrice ? EServerError.BAG_MONEY_GOLD_NOT_ENOUGH : EServerError.OPERATE_SUCCESS;
            if (error == EServerError.OPERATE_SUCCESS)
            {
                me.gold -= count * SkillPointPrice;
                me.skillPoint += count;
                SendSkillPoint();
                SendMoney();
            }
            Send("On_BuySkillPointResult", E(error), me.skillPoint);
        }

        // ---- bloodline ----
        /// <summary>DevilFruit.basic: each fruit adds its values (1 HP, 2 ATK, 3 DEF), up to 45% of the card's stat.</summary>
        void UseDevilFruit(vectorSDevilFruitInfos fruits, byte bagID, uint slot)
        {
            Item card = bagID == BagCard ? Card((int)slot) : null;
            List<SDevilFruitInfo> used = fruits.Cast<SDevilFruitInfo>().ToList();
            List<Item> items = used.Select(f => f.srcbagID == BagBank ? me.bank.FirstOrDefault(i => i.slot == f.srcslot) : null).ToList();
            int[] gain = new int[3], cap = new int[3], had = card == null ? new int[3] : Fruits(card.slot);
            for (int k = 0; k < used.Count; k++)
            {
                string[] r = items[k] == null ? null : Tables.Rows("DevilFruit.basic").FirstOrDefault(x => Tables.Int(x, 0) == items[k].id);
                if (r == null || used[k].count == 0 || used[k].count > items[k].count) { items[k] = null; continue; }
                for (int c = 2; c <= 6; c += 2)
                    if (Tables.Int(r, c) >= 1 && Tables.Int(r, c) <= 3) gain[Tables.Int(r, c) - 1] += Tables.Int(r, c + 1) * (int)used[k].count;
            }
            for (int i = 0; card != null && i < 3; i++) cap[i] = (int)(Stat(card, 7 + i) * 0.45f);
            int error = card == null ? EServerErrorType.eItemError_CardSlot_NoExist
                : used.Count == 0 || items.Contains(null) ? EServerErrorType.eItemError_MaterialNotExist
                : Enumerable.Range(0, 3).All(i => gain[i] == 0 || had[i] >= cap[i]) ? EServerErrorType.eItemError_Card_AttributeMax : EServerError.OPERATE_SUCCESS;
            if (error != EServerError.OPERATE_SUCCESS) { Send("On_UseDevilFruitResult", E(error)); return; }
            for (int k = 0; k < used.Count; k++) Spend(BagBank, items[k], (int)used[k].count);
            me.fruits[card.slot] = Enumerable.Range(0, 3).Select(i => System.Math.Min(cap[i], had[i] + gain[i])).ToArray();
            SendCard(card);
            Send("On_UseDevilFruitResult", Ok);
        }

        // ---- fragments: Merge.Cardmerge / Merge.Equitmentmerge (fragment, target, fragments needed) ----
        int Compose(byte bagID, uint slot, byte wantBag, string table, out Item made)
        {
            made = null;
            Item frag = bagID == wantBag ? BagList(bagID).FirstOrDefault(i => i.slot == slot) : null;
            string[] r = frag == null ? null : Tables.Rows(table).FirstOrDefault(x => Tables.Int(x, 0) == frag.id);
            int error = bagID != wantBag ? EServerErrorType.eCardSplit_bagNotRight : frag == null ? EServerErrorType.eCardSplit_splitNotExist
                : r == null ? EServerErrorType.eCardSplit_splitNotExist_In_Merge : frag.count < Tables.Int(r, 2) ? EServerErrorType.eCardSplit_splitItemNotEnough
                : EServerError.OPERATE_SUCCESS;
            if (error != EServerError.OPERATE_SUCCESS || !Grant(Tables.Int(r, 1), 1)) return error == EServerError.OPERATE_SUCCESS ? EServerErrorType.eItemError_CardBagFull : error;
            made = BagList(bagID).Last();
            Spend(bagID, frag, Tables.Int(r, 2));
            return error;
        }

        void splitComposeCardReq(byte bagID, uint slot)
        {
            Item made;
            int error = Compose(bagID, slot, BagCard, "Merge.Cardmerge", out made);
            Send("On_splitComposeCardAck", bagID, slot, (uint)(made == null ? 0 : made.slot), error);
        }

        void splitComposeReq(byte bagID, uint slot)
        {
            Item made;
            Send("On_splitComposeAck", bagID, slot, Compose(bagID, slot, BagEquipment, "Merge.Equitmentmerge", out made));
        }

        // ---- teams ----
        /// <summary>Team 1 becomes the four strongest battle cards (not experience cards), the strongest first.</summary>
        void selectMaxPowerCardArray()
        {
            Deck d = Team(1);
            List<int> best = me.cards.Where(c => ItemType(c.id) == 1 && Tables.Int(CardGeneral(c.id) ?? new string[0], 6) != 1)
                .OrderByDescending(CardPower).Take(TeamPlaces).Select(c => c.slot).ToList();
            vectorInt slots = new vectorInt();
            if (best.Count > 0)
            {
                for (int i = 0; i < TeamPlaces; i++) d.slots[i] = i < best.Count ? best[i] : 0;
                TeamChanged(1, d);
                foreach (int s in d.slots) slots.Add(s > 0 ? s : -1);
            }
            Send("On_selectMaxPowerCardArrayResult", slots, E(best.Count > 0 ? EServerError.OPERATE_SUCCESS : EServerErrorType.eItemError_Cardset_NoExist));
        }
    }
}
