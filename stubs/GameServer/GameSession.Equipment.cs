// Stand-in of the game server: the equipment requests (put on, take off, level up, evolve, auto-equip)
// and the sale of cards or equipment, computed from the account's stored bags and cards.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>What each card wears: card slot -> part (EEquipmentPart 5-9) -> piece.</summary>
        public Dictionary<int, Dictionary<int, Item>> equipped = new Dictionary<int, Dictionary<int, Item>>();
    }

    public partial class GameSession
    {
        const int EquipmentMaxLevel = 60;
        static readonly int[] Parts = { 5, 6, 7, 8, 9 };

        // Equipment.basic columns: 3 Element, 4 Rarity, 7-10 rises, 13-20 evolve materials, 22 NeedMoney,
        // 23 NextevolveID, 24 NextevolveMoney, 25 EquipType (the part).
        static string[] EquipRow(int id) { return Tables.Rows("Equipment.basic").FirstOrDefault(r => Tables.Int(r, 0) == id); }
        static int UnitPrice(int id) { string[] r = Tables.Rows("Props.General").FirstOrDefault(x => Tables.Int(x, 0) == id); return r == null ? 0 : Tables.Int(r, 5); }
        static int CardElement(int cardId) { string[] r = Tables.Rows("card.General").FirstOrDefault(x => Tables.Int(x, 0) == cardId); return r == null ? -1 : Tables.Int(r, 4); }
        static double RowFloat(string[] row, int col) { double v; return double.TryParse(row[col], NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; }

        /// <summary>As the client ranks equipment: rarity first, then the sum of the rises.</summary>
        static double EquipPower(Item piece)
        {
            string[] r = EquipRow(piece.id);
            return r == null ? 0 : Tables.Int(r, 4) * 1000 + (RowFloat(r, 7) + RowFloat(r, 8) + RowFloat(r, 9) + RowFloat(r, 10)) * 100;
        }

        Item Card(int slot) { return me.cards.FirstOrDefault(c => c.slot == slot && ItemType(c.id) == 1); }
        Item BagPiece(int slot) { return me.equipment.FirstOrDefault(e => e.slot == slot && ItemType(e.id) == 12); }

        Dictionary<int, Item> Worn(int cardSlot)
        {
            Dictionary<int, Item> w;
            if (!me.equipped.TryGetValue(cardSlot, out w)) me.equipped[cardSlot] = w = new Dictionary<int, Item>();
            return w;
        }

        /// <summary>A card with the equipment it wears.</summary>
        SItemInfo CardWithEquipment(Item card)
        {
            SItemInfo s = ItemInfo(card);
            if (s.equipmentMap == null) s.equipmentMap = new CardEquipMap();
            foreach (KeyValuePair<int, Item> e in Worn(card.slot)) s.equipmentMap[e.Key] = new SCardEquipInfo { equipID = e.Value.id, equipLevel = e.Value.level };
            return s;
        }

        /// <summary>A piece in the equipment bag (its bag and slot) or worn by a card (the card's bag and slot, and the part).</summary>
        Item Piece(int bagID, int slot, int part, out Item card)
        {
            card = null;
            if (bagID == BagEquipment) return BagPiece(slot);
            Item p;
            return bagID == BagCard && (card = Card(slot)) != null && Worn(slot).TryGetValue(part, out p) ? p : null;
        }

        void SendPiece(Item piece, Item card)
        {
            if (card != null) SendCard(card);
            else Send("On_NotifyItemUpdate", BagEquipment, ItemInfo(piece));
        }

        /// <summary>The piece leaves the bag for the card; what the card wore in that part takes its bag slot.</summary>
        void Wear(Item card, int part, Item piece)
        {
            Dictionary<int, Item> w = Worn(card.slot);
            Item old;
            me.equipment.Remove(piece);
            if (w.TryGetValue(part, out old))
            {
                old.slot = piece.slot;
                me.equipment.Add(old);
                Send("On_NotifyItemUpdate", BagEquipment, ItemInfo(old));
            }
            else Send("On_NotifyItemDestroy", BagEquipment, (uint)piece.slot);
            w[part] = piece;
            SendPiece(piece, card);
        }

        void PutOnEquip(byte cardBagID, uint cardSlot, EEquipmentPart part, int equipSlot)
        {
            Item card = cardBagID == BagCard ? Card((int)cardSlot) : null, piece = BagPiece(equipSlot);
            string[] row = piece == null ? null : EquipRow(piece.id);
            int error = card == null ? EServerErrorType.eEquip_CardNotExist : row == null ? EServerErrorType.eEquip_EquipNotExist
                : Tables.Int(row, 25) != part.Get() ? EServerErrorType.eEquip_EquipTypeNotMatch
                : Tables.Int(row, 3) != CardElement(card.id) ? EServerErrorType.eEquip_CardTypeNotMatch
                : piece.level > card.level ? EServerErrorType.eEquip_EquipLevelNotMatch : EServerError.OPERATE_SUCCESS;
            if (error == EServerError.OPERATE_SUCCESS) Wear(card, part.Get(), piece);
            Send("On_PutOnEquipResult", E(error), cardBagID, cardSlot, part, equipSlot);
        }

        void UninstallEquip(int cardBagSlot, EEquipmentPart part)
        {
            Item card = Card(cardBagSlot), piece = null;
            int error = card == null ? EServerErrorType.eEquip_CardNotExist : !Worn(cardBagSlot).TryGetValue(part.Get(), out piece) ? EServerErrorType.eEquip_EquipNotExist
                : me.equipment.Count >= me.equipmentCapacity ? EServerErrorType.eItemError_EquipBagFull : EServerError.OPERATE_SUCCESS;
            if (error == EServerError.OPERATE_SUCCESS)
            {
                Worn(cardBagSlot).Remove(part.Get());
                piece.slot = Account.NextSlot(me.equipment);
                me.equipment.Add(piece);
                Send("On_NotifyItemUpdate", BagEquipment, ItemInfo(piece));
                SendCard(card);
            }
            Send("On_UninstallEquipResult", E(error));
        }

        /// <summary>For each part, the strongest piece in the bag that fits the card (element, level) if it beats what the card wears.</summary>
        void RequestAutoEquip(int cardBagSlot)
        {
            Item card = Card(cardBagSlot);
            bool changed = false;
            foreach (int part in card == null ? new int[0] : Parts)
            {
                Item best = me.equipment.Where(e => ItemType(e.id) == 12 && e.level <= card.level && EquipRow(e.id) != null
                    && Tables.Int(EquipRow(e.id), 3) == CardElement(card.id) && Tables.Int(EquipRow(e.id), 25) == part).OrderByDescending(EquipPower).FirstOrDefault(), worn;
                if (best == null || (Worn(card.slot).TryGetValue(part, out worn) && EquipPower(worn) >= EquipPower(best))) continue;
                Wear(card, part, best);
                changed = true;
            }
            Send("On_RequestAutoEquipResult", E(card == null ? EServerErrorType.eEquip_CardNotExist : changed ? EServerError.OPERATE_SUCCESS : EServerErrorType.eEquip_HaveNoEquipMatch));
        }

        /// <summary>An equipped piece is named by its part, equipSlot.</summary>
        void LevelupEquip(byte bagID, uint slot, int equipSlot, int equipBagSlot)
        {
            Send("On_LevelupEquipResult", E(EquipLevels(bagID, (int)slot, equipSlot, 1)), bagID, slot, equipSlot);
        }

        void AutoLevelUpEquip(byte bagID, uint slot, int equipBagSlot)
        {
            Send("On_AutoLevelUpEquipResult", E(EquipLevels(bagID, (int)slot, equipBagSlot, EquipmentMaxLevel)), bagID, slot, equipBagSlot);
        }

        /// <summary>Up to times levels, each costing NeedMoney times the level it starts from; refused when not even one
        /// can be paid. A piece stays within its card's level (the level a card may wear), a loose one within the player's.</summary>
        int EquipLevels(int bagID, int slot, int part, int times)
        {
            Item card, piece = Piece(bagID, slot, part, out card);
            string[] row = piece == null ? null : EquipRow(piece.id);
            if (row == null) return EServerErrorType.eEquip_EquipNotExist;
            int max = System.Math.Min(EquipmentMaxLevel, card != null ? card.level : me.level);
            if (piece.level >= max) return EServerErrorType.eItemError_Equip_Maxlevel;
            int n = 0;
            for (; n < times && piece.level < max && me.coin >= Tables.Int(row, 22) * piece.level; n++)
                me.coin -= Tables.Int(row, 22) * piece.level++;
            if (n == 0) return EServerError.BAG_MONEY_WOLD_NOT_ENOUGH;
            SendMoney();
            SendPiece(piece, card);
            return EServerError.OPERATE_SUCCESS;
        }

        /// <summary>Becomes the row's NextevolveID at the same level, paying NextevolveMoney and the row's materials.</summary>
        void EvolveEquip(byte bagID, uint slot, vectorInt materials, int equipSlot)
        {
            Item card, piece = Piece(bagID, (int)slot, equipSlot, out card);
            string[] row = piece == null ? null : EquipRow(piece.id);
            List<KeyValuePair<int, int>> needs = row == null ? null : Enumerable.Range(0, 4)
                .Select(i => new KeyValuePair<int, int>(Tables.Int(row, 13 + 2 * i), Tables.Int(row, 14 + 2 * i))).Where(m => m.Key > 0).ToList();
            int error = row == null ? EServerErrorType.eEquip_EquipNotExist : EquipRow(Tables.Int(row, 23)) == null ? EServerErrorType.eEviveError_Max
                : needs.Any(m => BagOfItem(m.Key).Where(x => x.id == m.Key && x != piece).Sum(x => x.count) < m.Value) ? EServerErrorType.eItemError_LevelupEquip_LessMaterial
                : me.coin < Tables.Int(row, 24) ? EServerError.BAG_MONEY_WOLD_NOT_ENOUGH : EServerError.OPERATE_SUCCESS;
            if (error == EServerError.OPERATE_SUCCESS)
            {
                foreach (KeyValuePair<int, int> m in needs) TakeMaterial(m.Key, m.Value, piece);
                me.coin -= Tables.Int(row, 24);
                piece.id = Tables.Int(row, 23);
                SendMoney();
                SendPiece(piece, card);
            }
            Send("On_EvolveEquipResult", E(error), bagID, slot, equipSlot);
        }

        List<Item> BagOfItem(int id)
        {
            int type = ItemType(id);
            return type == 1 || type == 16 ? me.cards : type == 12 || type == 13 ? me.equipment : me.bank;
        }

        /// <summary>Takes count of item id from its bag (other than the piece kept) and tells the client.</summary>
        void TakeMaterial(int id, int count, Item keep)
        {
            List<Item> bag = BagOfItem(id);
            byte bagID = bag == me.cards ? BagCard : bag == me.equipment ? BagEquipment : BagBank;
            foreach (Item i in bag.Where(x => x.id == id && x != keep).ToList())
            {
                int n = System.Math.Min(count, i.count);
                if (n <= 0) break;
                count -= n;
                Spend(bagID, i, n);
            }
        }

        /// <summary>Cards or equipment for coins; a card in a team or wearing equipment can't be sold.</summary>
        void SaleItem(byte bagID, vectorInt slots)
        {
            List<Item> bag = bagID == BagCard ? me.cards : bagID == BagEquipment ? me.equipment : null;
            List<Item> sold = bag == null ? new List<Item>() : slots.Cast<int>().Distinct().Select(s => bag.FirstOrDefault(i => i.slot == s)).ToList();
            int error = sold.Count == 0 || sold.Contains(null) ? EServerErrorType.eItemError_NoExist
                : bagID == BagCard && sold.Any(c => me.decks.Values.Any(d => d.slots.Contains(c.slot)) || Worn(c.slot).Count > 0) ? EServerErrorType.eItemError_CantSellItem
                : EServerError.OPERATE_SUCCESS;
            if (error != EServerError.OPERATE_SUCCESS) { Send("On_SaleItemFailed", E(error), slots); return; }
            foreach (Item i in sold)
            {
                me.coin += SalePrice(bagID, i);
                Spend(bagID, i, i.count);
            }
            SendMoney();
            Send("On_SaleItemSucceed");
        }

        /// <summary>As the client prices them: a stack its price times the count; a card its price and 5 a level
        /// above 1; a piece its price and NeedMoney for each level paid (1+2+...+(level-1)).</summary>
        static int SalePrice(byte bagID, Item i)
        {
            int type = ItemType(i.id);
            if (type == 13 || type == 16) return UnitPrice(i.id) * i.count;
            if (bagID == BagCard) return UnitPrice(i.id) + 5 * (i.level - 1);
            string[] row = EquipRow(i.id);
            return UnitPrice(i.id) + (row == null ? 0 : Tables.Int(row, 22)) * i.level * (i.level - 1) / 2;
        }
    }
}
