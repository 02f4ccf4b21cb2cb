/*
 * Defines data records that are sent through a Packet. Each record has a static Write that appends
 * its fields in a fixed order, and a static Read that builds a new instance by reading the same
 * fields back in that same order. Collection types extend ArrayList or Dictionary. They frame
 * their contents with a leading Int32 count, then hand each element, with an Int32 key first for
 * maps, to the element type's Write or Read. Small int-backed wrapper classes act like enums: each
 * holds a raw Int32 plus named constants, and some keep a name table for GetString. Records nest,
 * so reading an outer type recurses depth-first through the nested Reads, and every Write must
 * stay in lockstep with its Read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Record with an Int32 ID, a time type, a list of ints and a refresh count. The constructor sets
/// only ID. timeType and timeVec stay null until Read or a caller assigns them, and refreshNum
/// starts at 0 by language default.
/// </summary>
public class SMapSwithData {
        public Int32 ID;
        public EMapTimeType timeType;
        public vectorInt timeVec;
        public Int32 refreshNum;
        public SMapSwithData() {
            this.ID = 0;
        }

        /// <summary>
        /// Writes ID, passes the time type and int list to their own Write methods, then writes
        /// refreshNum. Read below must consume exactly this sequence, so any reordering or added
        /// field has to be mirrored there.
        /// </summary>
        public static void Write(Packet os, SMapSwithData v) {
            os.WriteInt(v.ID);
            EMapTimeType.Write(os, v.timeType);
            vectorInt.Write(os, v.timeVec);
            os.WriteInt(v.refreshNum);
        }

        public static void Read(Packet ins, out SMapSwithData v) {
            // Read always allocates a fresh object through the out parameter rather than filling
            // an existing one, so each call yields a new instance.
            v = new SMapSwithData();
            v.ID = ins.ReadInt();
            // Nested Reads write straight into these members via out, which only compiles because
            // they are fields; turning them into properties would break these calls.
            EMapTimeType.Read(ins, out v.timeType);
            vectorInt.Read(ins, out v.timeVec);
            v.refreshNum = ins.ReadInt();
        }
    }
/// <summary>
/// Int32-keyed map whose wire form is a count followed by key/value pairs. The key is written
/// separately from the value, so nothing here requires it to equal the value's ID field.
/// </summary>
public class IDSMapSwithDataMap : Dictionary<Int32, SMapSwithData> {
        public IDSMapSwithDataMap() {
        }

        public static void Write(Packet os, IDSMapSwithDataMap v) {
            // The count goes first so Read knows how many pairs follow. Dictionary enumeration
            // order is not guaranteed, so pair order in the stream may vary, but Read does not
            // depend on it.
            os.WriteInt(v.Count);
            foreach (KeyValuePair<Int32, SMapSwithData> pair in v)
            {
                os.WriteInt(pair.Key);
                SMapSwithData.Write(os, pair.Value);
            }
        }

        public static void Read(Packet ins, out IDSMapSwithDataMap v) {
            v = new IDSMapSwithDataMap();
            // Counts the header down to zero. A zero or negative header yields an empty map and
            // reads nothing more. Example: header 2 reads key, value, key, value, then stops.
            for (int n = ins.ReadInt(); n > 0; n--){
                Int32 tmpKey;
                tmpKey = ins.ReadInt();
                SMapSwithData tmpVal;
                SMapSwithData.Read(ins, out tmpVal);
                // Dictionary.Add throws ArgumentException when a key is already present, so a
                // stream that repeats a key ends the read with an exception partway through.
                v.Add(tmpKey, tmpVal);
            }
        }
    }
/// <summary>
/// Pairs a rank with a time value. The constructor's rank of -1 survives only on instances built
/// directly; Read overwrites both fields from the stream.
/// </summary>
public class SPvpRankTime {
        public Int32 rank;
        public Int32 curTime;
        public SPvpRankTime() {
            this.rank = -1;
            this.curTime = 0;
        }

        public static void Write(Packet os, SPvpRankTime v) {
            os.WriteInt(v.rank);
            os.WriteInt(v.curTime);
        }

        public static void Read(Packet ins, out SPvpRankTime v) {
            v = new SPvpRankTime();
            v.rank = ins.ReadInt();
            v.curTime = ins.ReadInt();
        }
    }
/// <summary>
/// ArrayList whose elements are expected to be SPvpRankTime. Add accepts any object, but Write's
/// foreach casts each element to SPvpRankTime and throws InvalidCastException on anything else.
/// </summary>
public class VectorPvpRankTime : ArrayList {
        public VectorPvpRankTime() {
        }

        public static void Write(Packet os, VectorPvpRankTime v) {
            os.WriteInt(v.Count);
            foreach (SPvpRankTime item in v) 
            {
                SPvpRankTime.Write(os, item);
            }
        }

        public static void Read(Packet ins, out VectorPvpRankTime v) {
            v = new VectorPvpRankTime();
            // Same count-down framing as the maps, but with no key. Example: header 3 reads three
            // records and appends them in stream order, so list order round-trips, unlike map
            // order.
            for (int n = ins.ReadInt(); n > 0; n--){
                SPvpRankTime tmpVal;
                SPvpRankTime.Read(ins, out tmpVal);
                v.Add(tmpVal);
            }
        }
    }
/// <summary>
/// Two Int32 values, slot then count, both defaulting to 0. Its wire form is exactly those two ints
/// in that order.
/// </summary>
public class SItemSlotCount {
        public Int32 slot;
        public Int32 count;
        public SItemSlotCount() {
            this.slot = 0;
            this.count = 0;
        }

        public static void Write(Packet os, SItemSlotCount v) {
            os.WriteInt(v.slot);
            os.WriteInt(v.count);
        }

        public static void Read(Packet ins, out SItemSlotCount v) {
            v = new SItemSlotCount();
            v.slot = ins.ReadInt();
            v.count = ins.ReadInt();
        }
    }
/// <summary>
/// Same ArrayList framing as VectorPvpRankTime, applied to SItemSlotCount. After the Int32 count,
/// each element is a fixed pair of ints.
/// </summary>
public class VectorItemSlotCount : ArrayList {
        public VectorItemSlotCount() {
        }

        public static void Write(Packet os, VectorItemSlotCount v) {
            os.WriteInt(v.Count);
            foreach (SItemSlotCount item in v) 
            {
                SItemSlotCount.Write(os, item);
            }
        }

        public static void Read(Packet ins, out VectorItemSlotCount v) {
            v = new VectorItemSlotCount();
            // A header of 0 reads back as an empty, non-null list, which matches what Write
            // produces for an empty list.
            for (int n = ins.ReadInt(); n > 0; n--){
                SItemSlotCount tmpVal;
                SItemSlotCount.Read(ins, out tmpVal);
                v.Add(tmpVal);
            }
        }
    }
/// <summary>
/// Int-backed wrapper with three named values. Only the raw Int32 crosses the wire, so any integer
/// is read and kept as is, including ones with no constant.
/// </summary>
public class BossShopType {
        public const Int32 eBossShopType_Request = 0;
        public const Int32 eBossShopType_BuyItem = 1;
        public const Int32 eBossShopType_Refresh = 2;
        /// <summary>
        /// Shared static instance holding eBossShopType_BuyItem (1). readonly fixes only the
        /// reference, so calling Set on it changes the value every user of BOSSSHOP_COMMON sees.
        /// </summary>
        public static readonly BossShopType BOSSSHOP_COMMON = new BossShopType(eBossShopType_BuyItem);
        private Int32 _value;

        /// <summary>
        /// Default 0 equals eBossShopType_Request. Read uses this constructor and then overwrites
        /// _value.
        /// </summary>
        public BossShopType() {
            _value = 0;
        }
        public BossShopType(Int32 v) {
            _value = v;
        }
        /// <summary>
        /// Here the packet being written to is the parameter named ins, and in Read the packet read
        /// from is os. The names do not affect behaviour.
        /// </summary>
        public static void Write(Packet ins, BossShopType v) {
            ins.WriteInt(v._value);
        }
        public static void Read(Packet os, out BossShopType v) {
            v = new BossShopType();
            v._value = os.ReadInt();
        }
        public Int32 Get() {
            return _value;
        }
        /// <summary>
        /// Accepts any integer with no range check, including values outside the three constants.
        /// </summary>
        public void Set(Int32 v) {
            _value = v;
        }
        /// <summary>
        /// This type has no name table, so GetString returns the decimal text of the value. For
        /// example, 2 gives "2", not a constant name.
        /// </summary>
        public String GetString() {
            return _value.ToString();
        }
    }
/// <summary>
/// Tier record holding a sum, a rank, a card limit and two reward lists. rank is not set in the
/// constructor and starts at 0. cardLimitCount is 1 on directly built instances, while Read takes
/// whatever the stream holds.
/// </summary>
public class SAccumulateGold {
        public Int32 sum;
        public Int32 rank;
        public Int32 cardLimitCount;
        public vectorRewardItems itemsVec;
        public vectorRewardItems cardsVec;
        public SAccumulateGold() {
            this.sum = 0;
            this.cardLimitCount = 1;
        }

        /// <summary>
        /// Three ints come before the two reward lists. Both lists use the same vectorRewardItems
        /// framing, so swapping the two writes would still parse but would exchange items and
        /// cards.
        /// </summary>
        public static void Write(Packet os, SAccumulateGold v) {
            os.WriteInt(v.sum);
            os.WriteInt(v.rank);
            os.WriteInt(v.cardLimitCount);
            vectorRewardItems.Write(os, v.itemsVec);
            vectorRewardItems.Write(os, v.cardsVec);
        }

        public static void Read(Packet ins, out SAccumulateGold v) {
            v = new SAccumulateGold();
            v.sum = ins.ReadInt();
            v.rank = ins.ReadInt();
            v.cardLimitCount = ins.ReadInt();
            vectorRewardItems.Read(ins, out v.itemsVec);
            vectorRewardItems.Read(ins, out v.cardsVec);
        }
    }
/// <summary>
/// Int32-keyed map of SAccumulateGold, nested inside SChargeReward. Each value's size varies with
/// its two lists, so pairs can only be located by reading in sequence.
/// </summary>
public class AccumulateGoldMap : Dictionary<Int32, SAccumulateGold> {
        public AccumulateGoldMap() {
        }

        public static void Write(Packet os, AccumulateGoldMap v) {
            os.WriteInt(v.Count);
            foreach (KeyValuePair<Int32, SAccumulateGold> pair in v)
            {
                os.WriteInt(pair.Key);
                SAccumulateGold.Write(os, pair.Value);
            }
        }

        public static void Read(Packet ins, out AccumulateGoldMap v) {
            v = new AccumulateGoldMap();
            for (int n = ins.ReadInt(); n > 0; n--){
                Int32 tmpKey;
                tmpKey = ins.ReadInt();
                SAccumulateGold tmpVal;
                SAccumulateGold.Read(ins, out tmpVal);
                v.Add(tmpKey, tmpVal);
            }
        }
    }
/// <summary>
/// Charge-reward entry with an ID, a name, Int64 start and end times, and its tier map. name starts
/// as an empty string rather than null. accumulateGoldMap stays null until Read or a caller assigns
/// it.
/// </summary>
public class SChargeReward {
        public Int32 ID;
        public String name = string.Empty;
        public Int64 startTime;
        public Int64 endTime;
        public AccumulateGoldMap accumulateGoldMap;
        public SChargeReward() {
            this.ID = 0;
            this.startTime = (Int64)0;
            this.endTime = (Int64)0;
        }

        public static void Write(Packet os, SChargeReward v) {
            os.WriteInt(v.ID);
            // The name goes through WriteString and the two times through WriteLong. Read must use
            // ReadString and ReadLong at the same positions, or every later field shifts.
            os.WriteString(v.name);
            os.WriteLong(v.startTime);
            os.WriteLong(v.endTime);
            AccumulateGoldMap.Write(os, v.accumulateGoldMap);
        }

        public static void Read(Packet ins, out SChargeReward v) {
            v = new SChargeReward();
            v.ID = ins.ReadInt();
            v.name = ins.ReadString();
            v.startTime = ins.ReadLong();
            v.endTime = ins.ReadLong();
            // The tier map is read last, so the whole nested map and its lists are consumed before
            // control returns to the caller's next field.
            AccumulateGoldMap.Read(ins, out v.accumulateGoldMap);
        }
    }
/// <summary>
/// Top-level Int32-keyed map of SChargeReward. A single Read recurses map, record, tier map, tier
/// record and reward lists in one pass over the packet.
/// </summary>
public class ChargeRewardMap : Dictionary<Int32, SChargeReward> {
        public ChargeRewardMap() {
        }

        public static void Write(Packet os, ChargeRewardMap v) {
            os.WriteInt(v.Count);
            foreach (KeyValuePair<Int32, SChargeReward> pair in v)
            {
                os.WriteInt(pair.Key);
                SChargeReward.Write(os, pair.Value);
            }
        }

        public static void Read(Packet ins, out ChargeRewardMap v) {
            v = new ChargeRewardMap();
            for (int n = ins.ReadInt(); n > 0; n--){
                Int32 tmpKey;
                tmpKey = ins.ReadInt();
                SChargeReward tmpVal;
                SChargeReward.Read(ins, out tmpVal);
                v.Add(tmpKey, tmpVal);
            }
        }
    }
/// <summary>
/// Int wrapper for four guild job values numbered 0 to 3. GetString indexes enumstrings by value,
/// so each constant's position in the array must equal its number.
/// </summary>
public class EGuildJobType {
        public const Int32 eGuildJobType_Ghost = 0;
        public const Int32 eGuildJobType_Demon = 1;
        public const Int32 eGuildJobType_Guarder = 2;
        public const Int32 eGuildJobType_Leader = 3;
        public static readonly string[] enumstrings = new string[]{
			"eGuildJobType_Ghost", 
			"eGuildJobType_Demon", 
			"eGuildJobType_Guarder", 
			"eGuildJobType_Leader"};
        private Int32 _value;

        public EGuildJobType() {
            _value = 0;
        }
        public EGuildJobType(Int32 v) {
            _value = v;
        }
        /// <summary>
        /// Writes just the single raw int. GuildMemberInfo places it between member level and
        /// dedicate.
        /// </summary>
        public static void Write(Packet ins, EGuildJobType v) {
            ins.WriteInt(v._value);
        }
        public static void Read(Packet os, out EGuildJobType v) {
            v = new EGuildJobType();
            v._value = os.ReadInt();
        }
        public Int32 Get() {
            return _value;
        }
        public void Set(Int32 v) {
            _value = v;
        }
        /// <summary>
        /// Indexes enumstrings only for 0 to 3. Example: 3 gives "eGuildJobType_Leader", while 4 or
        /// -1 falls through to "Unknown Error". Read stores any integer, so out-of-range values can
        /// appear after a read.
        /// </summary>
        public String GetString() {
            if (_value >= 0 && _value < enumstrings.Length) {
                return enumstrings[_value];
            }
            return "Unknown Error";
        }
    }
/// <summary>
/// Int wrapper for 14 guild event kinds numbered 0 to 13 without gaps. The unbroken numbering is
/// what lets the name array be indexed directly by value.
/// </summary>
public class EGuildDynamicType {
        public const Int32 eGuildDynamic_Join = 0;
        public const Int32 eGuildDynamic_Exit = 1;
        public const Int32 eGuildDynamic_Fire = 2;
        public const Int32 eGuildDynamic_JobChange = 3;
        public const Int32 eGuildDynamic_ResetPve = 4;
        public const Int32 eGuildDynamic_CompletePve = 5;
        public const Int32 eGuildDynamic_OpenBoss = 6;
        public const Int32 eGuildDynamic_KillBoss = 7;
        public const Int32 eGuildDynamic_AuctionGetItem = 8;
        public const Int32 eGuildDynamic_DonationItem = 9;
        public const Int32 eGuildDynamic_DonationMoney = 10;
        public const Int32 eGuildDynamic_DonationGold = 11;
        public const Int32 eGuildDynamic_GuildLevelUp = 12;
        public const Int32 eGuildDynamic_LeaderTransfe = 13;
        /// <summary>
        /// Names must track the constants one to one. Adding a kind means appending a constant and
        /// a name at the same index; otherwise GetString reports the wrong name.
        /// </summary>
        public static readonly string[] enumstrings = new string[]{
			"eGuildDynamic_Join", 
			"eGuildDynamic_Exit", 
			"eGuildDynamic_Fire", 
			"eGuildDynamic_JobChange", 
			"eGuildDynamic_ResetPve", 
			"eGuildDynamic_CompletePve", 
			"eGuildDynamic_OpenBoss", 
			"eGuildDynamic_KillBoss", 
			"eGuildDynamic_AuctionGetItem", 
			"eGuildDynamic_DonationItem", 
			"eGuildDynamic_DonationMoney", 
			"eGuildDynamic_DonationGold", 
			"eGuildDynamic_GuildLevelUp", 
			"eGuildDynamic_LeaderTransfe"};
        private Int32 _value;

        public EGuildDynamicType() {
            _value = 0;
        }
        public EGuildDynamicType(Int32 v) {
            _value = v;
        }
        public static void Write(Packet ins, EGuildDynamicType v) {
            ins.WriteInt(v._value);
        }
        public static void Read(Packet os, out EGuildDynamicType v) {
            v = new EGuildDynamicType();
            v._value = os.ReadInt();
        }
        public Int32 Get() {
            return _value;
        }
        public void Set(Int32 v) {
            _value = v;
        }
        /// <summary>
        /// Bounds check against the array length of 14. Value 13 gives
        /// "eGuildDynamic_LeaderTransfe", while negatives or 14 and above give "Unknown Error".
        /// </summary>
        public String GetString() {
            if (_value >= 0 && _value < enumstrings.Length) {
                return enumstrings[_value];
            }
            return "Unknown Error";
        }
    }
/// <summary>
/// Guild summary record. Its wire order is id, name, description, badge, member count, level, join
/// level. Write and Read set that order; the order of the field declarations does not.
/// </summary>
public class GuildInfo {
        public string GuildName = string.Empty;
        public string GuildDescription = string.Empty;
        public Int64 GuildId;
        public Int32 GuildBadge;
        public UInt32 GuildMumberCount;
        public Int32 GuildLevel;
        public UInt32 GuildJoinMinLevel;
        public GuildInfo() {
            this.GuildId = (Int64)0;
            this.GuildBadge = 0;
            this.GuildMumberCount = (UInt32)0;
            this.GuildLevel = 0;
            this.GuildJoinMinLevel = (UInt32)0;
        }

        public static void Write(Packet os, GuildInfo v) {
            os.WriteLong(v.GuildId);
            os.WriteString(v.GuildName);
            os.WriteString(v.GuildDescription);
            os.WriteInt(v.GuildBadge);
            // Member count and join level are unsigned and use WriteUint, while badge and level
            // use signed WriteInt. The reader must match signedness at each position.
            os.WriteUint(v.GuildMumberCount);
            os.WriteInt(v.GuildLevel);
            os.WriteUint(v.GuildJoinMinLevel);
        }

        public static void Read(Packet ins, out GuildInfo v) {
            v = new GuildInfo();
            v.GuildId = ins.ReadLong();
            v.GuildName = ins.ReadString();
            v.GuildDescription = ins.ReadString();
            v.GuildBadge = ins.ReadInt();
            v.GuildMumberCount = ins.ReadUint();
            v.GuildLevel = ins.ReadInt();
            v.GuildJoinMinLevel = ins.ReadUint();
        }
    }
/// <summary>
/// Fuller guild record. It shares GuildInfo's first four wire fields (id, name, description,
/// badge), then carries level, liveness, join level, creation time and last PVE map id instead of a
/// member count. The two layouts differ after the badge.
/// </summary>
public class GuildProperty {
        public string GuildName = string.Empty;
        public string GuildDescription = string.Empty;
        public Int64 GuildId;
        public Int32 GuildBadge;
        public Int32 GuildLevel;
        public UInt32 GuildLiveness;
        public UInt32 GuildJoinMinLevel;
        public Int64 GuildCreateTime;
        public Int32 GuildLastPveMapId;
        public GuildProperty() {
            this.GuildId = (Int64)0;
            this.GuildBadge = 0;
            this.GuildLevel = 0;
            this.GuildLiveness = (UInt32)0;
            this.GuildJoinMinLevel = (UInt32)0;
            this.GuildCreateTime = (Int64)0;
            this.GuildLastPveMapId = 0;
        }

        public static void Write(Packet os, GuildProperty v) {
            os.WriteLong(v.GuildId);
            os.WriteString(v.GuildName);
            os.WriteString(v.GuildDescription);
            os.WriteInt(v.GuildBadge);
            os.WriteInt(v.GuildLevel);
            os.WriteUint(v.GuildLiveness);
            os.WriteUint(v.GuildJoinMinLevel);
            // Creation time is an Int64 placed between the two uint fields and the final int.
            // Inserting a field anywhere after the badge shifts everything below it.
            os.WriteLong(v.GuildCreateTime);
            os.WriteInt(v.GuildLastPveMapId);
        }

        public static void Read(Packet ins, out GuildProperty v) {
            v = new GuildProperty();
            v.GuildId = ins.ReadLong();
            v.GuildName = ins.ReadString();
            v.GuildDescription = ins.ReadString();
            v.GuildBadge = ins.ReadInt();
            v.GuildLevel = ins.ReadInt();
            v.GuildLiveness = ins.ReadUint();
            v.GuildJoinMinLevel = ins.ReadUint();
            v.GuildCreateTime = ins.ReadLong();
            v.GuildLastPveMapId = ins.ReadInt();
        }
    }
/// <summary>
/// Member entry. MemberJob is an EGuildJobType object, written through its own Write as one int.
/// The constructor leaves MemberJob null, but EGuildJobType.Read always allocates one during Read.
/// </summary>
public class GuildMemberInfo {
        public string MemberName = string.Empty;
        public Int64 MemberId;
        public UInt32 MemberLevel;
        public EGuildJobType MemberJob;
        public UInt32 MemberDedicate;
        public GuildMemberInfo() {
            this.MemberId = (Int64)0;
            this.MemberLevel = (UInt32)0;
            this.MemberDedicate = (UInt32)0;
        }

        public static void Write(Packet os, GuildMemberInfo v) {
            os.WriteLong(v.MemberId);
            os.WriteString(v.MemberName);
            os.WriteUint(v.MemberLevel);
            EGuildJobType.Write(os, v.MemberJob);
            os.WriteUint(v.MemberDedicate);
        }

        public static void Read(Packet ins, out GuildMemberInfo v) {
            v = new GuildMemberInfo();
            v.MemberId = ins.ReadLong();
            v.MemberName = ins.ReadString();
            v.MemberLevel = ins.ReadUint();
            EGuildJobType.Read(ins, out v.MemberJob);
            v.MemberDedicate = ins.ReadUint();
        }
    }
/// <summary>
/// Join-request record. On the wire both Int64 ids come first, PlayerId then GuildId, and the name
/// follows them. In the declarations the name sits between the ids.
/// </summary>
public class GuildApplicantInfo {
        public Int64 PlayerId;
        public string PlayerName = string.Empty;
        public Int64 GuildId;
        public Int32 PlayerLv;
        public GuildApplicantInfo() {
            this.PlayerId = (Int64)0;
            this.GuildId = (Int64)0;
            this.PlayerLv = 0;
        }

        public static void Write(Packet os, GuildApplicantInfo v) {
            os.WriteLong(v.PlayerId);
            os.WriteLong(v.GuildId);
            os.WriteString(v.PlayerName);
            os.WriteInt(v.PlayerLv);
        }

        public static void Read(Packet ins, out GuildApplicantInfo v) {
            v = new GuildApplicantInfo();
            v.PlayerId = ins.ReadLong();
            v.GuildId = ins.ReadLong();
            v.PlayerName = ins.ReadString();
            v.PlayerLv = ins.ReadInt();
        }
    }
/// <summary>
/// Guild event log entry. Its Id is a string, not a number, and its payload is the JsonData string,
/// which this code writes and reads verbatim without parsing.
/// </summary>
public class GuildDynamicInfo {
        public string Id = string.Empty;
        public Int64 GuildId;
        public string JsonData = string.Empty;
        public Int64 Time;
        public GuildDynamicInfo() {
            this.GuildId = (Int64)0;
            this.Time = (Int64)0;
        }

        public static void Write(Packet os, GuildDynamicInfo v) {
            os.WriteString(v.Id);
            os.WriteLong(v.GuildId);
            os.WriteString(v.JsonData);
            os.WriteLong(v.Time);
        }

        public static void Read(Packet ins, out GuildDynamicInfo v) {
            v = new GuildDynamicInfo();
            v.Id = ins.ReadString();
            v.GuildId = ins.ReadLong();
            v.JsonData = ins.ReadString();
            v.Time = ins.ReadLong();
        }
    }
/// <summary>
/// Donation request naming a bag and slot, written as two ints in that order.
/// </summary>
public class GuildDonationInfo {
        public Int32 BagId;
        public Int32 SlotPostion;
        public GuildDonationInfo() {
            this.BagId = 0;
            this.SlotPostion = 0;
        }

        public static void Write(Packet os, GuildDonationInfo v) {
            os.WriteInt(v.BagId);
            os.WriteInt(v.SlotPostion);
        }

        public static void Read(Packet ins, out GuildDonationInfo v) {
            v = new GuildDonationInfo();
            v.BagId = ins.ReadInt();
            v.SlotPostion = ins.ReadInt();
        }
    }
/// <summary>
/// Extended donation record. Its first two ints match GuildDonationInfo, followed by ItemProtoId
/// and CanGetDonation. It is a separate class with its own vector type, not a subclass.
/// </summary>
public class GuildDonationInfo_Server {
        public Int32 BagId;
        public Int32 SlotPostion;
        public Int32 ItemProtoId;
        public Int32 CanGetDonation;
        public GuildDonationInfo_Server() {
            this.BagId = 0;
            this.SlotPostion = 0;
            this.ItemProtoId = 0;
            this.CanGetDonation = 0;
        }

        public static void Write(Packet os, GuildDonationInfo_Server v) {
            os.WriteInt(v.BagId);
            os.WriteInt(v.SlotPostion);
            os.WriteInt(v.ItemProtoId);
            os.WriteInt(v.CanGetDonation);
        }

        public static void Read(Packet ins, out GuildDonationInfo_Server v) {
            v = new GuildDonationInfo_Server();
            v.BagId = ins.ReadInt();
            v.SlotPostion = ins.ReadInt();
            v.ItemProtoId = ins.ReadInt();
            v.CanGetDonation = ins.ReadInt();
        }
    }
/// <summary>
/// Reward line made of an Int32 item id and an Int32 count.
/// </summary>
public class GuildPveWinReward {
        public Int32 ItemId;
        public Int32 ItemCount;
        public GuildPveWinReward() {
            this.ItemId = 0;
            this.ItemCount = 0;
        }

        public static void Write(Packet os, GuildPveWinReward v) {
            os.WriteInt(v.ItemId);
            os.WriteInt(v.ItemCount);
        }

        public static void Read(Packet ins, out GuildPveWinReward v) {
            v = new GuildPveWinReward();
            v.ItemId = ins.ReadInt();
            v.ItemCount = ins.ReadInt();
        }
    }
/// <summary>
/// Auction entry. ItemId here is Int64, unlike the Int32 item ids in the reward records above.
/// </summary>
public class GuildAuctionItem {
        public Int64 ItemId;
        public Int64 StartTime;
        public Boolean HasPrice;
        public Int32 Price;
        public GuildAuctionItem() {
            this.ItemId = (Int64)0;
            this.StartTime = (Int64)0;
            this.HasPrice = false;
            this.Price = 0;
        }

        public static void Write(Packet os, GuildAuctionItem v) {
            os.WriteLong(v.ItemId);
            os.WriteLong(v.StartTime);
            // Price is written whether or not HasPrice is true, so the record always has the shape
            // long, long, bool, int. Every reader must still consume Price.
            os.WriteBool(v.HasPrice);
            os.WriteInt(v.Price);
        }

        public static void Read(Packet ins, out GuildAuctionItem v) {
            v = new GuildAuctionItem();
            v.ItemId = ins.ReadLong();
            v.StartTime = ins.ReadLong();
            v.HasPrice = ins.ReadBool();
            v.Price = ins.ReadInt();
        }
    }
/// <summary>
/// ArrayList of GuildInfo using the shared count-then-elements framing. This and the following
/// eight vector classes differ only in element type.
/// </summary>
public class vectorGuildInfos : ArrayList {
        public vectorGuildInfos() {
        }

        public static void Write(Packet os, vectorGuildInfos v) {
            os.WriteInt(v.Count);
            foreach (GuildInfo item in v) 
            {
                GuildInfo.Write(os, item);
            }
        }

        public static void Read(Packet ins, out vectorGuildInfos v) {
            v = new vectorGuildInfos();
            // An empty list is written as a bare count of 0 and reads back as an empty, non-null
            // list.
            for (int n = ins.ReadInt(); n > 0; n--){
                GuildInfo tmpVal;
                GuildInfo.Read(ins, out tmpVal);
                v.Add(tmpVal);
            }
        }
    }
public class vectorGuildPropertyInfos : ArrayList {
        public vectorGuildPropertyInfos() {
        }

        public static void Write(Packet os, vectorGuildPropertyInfos v) {
            os.WriteInt(v.Count);
            foreach (GuildProperty item in v) 
            {
                GuildProperty.Write(os, item);
            }
        }

        public static void Read(Packet ins, out vectorGuildPropertyInfos v) {
            v = new vectorGuildPropertyInfos();
            for (int n = ins.ReadInt(); n > 0; n--){
                GuildProperty tmpVal;
                GuildProperty.Read(ins, out tmpVal);
                v.Add(tmpVal);
            }
        }
    }
public class vectorGuildMemberInfos : ArrayList {
        public vectorGuildMemberInfos() {
        }

        public static void Write(Packet os, vectorGuildMemberInfos v) {
            os.WriteInt(v.Count);
            foreach (GuildMemberInfo item in v) 
            {
                GuildMemberInfo.Write(os, item);
            }
        }

        public static void Read(Packet ins, out vectorGuildMemberInfos v) {
            v = new vectorGuildMemberInfos();
            for (int n = ins.ReadInt(); n > 0; n--){
                GuildMemberInfo tmpVal;
                GuildMemberInfo.Read(ins, out tmpVal);
                v.Add(tmpVal);
            }
        }
    }
public class vectorGuildApplicantInfos : ArrayList {
        public vectorGuildApplicantInfos() {
        }

        public static void Write(Packet os, vectorGuildApplicantInfos v) {
            os.WriteInt(v.Count);
            foreach (GuildApplicantInfo item in v) 
            {
                GuildApplicantInfo.Write(os, item);
            }
        }

        public static void Read(Packet ins, out vectorGuildApplicantInfos v) {
            v = new vectorGuildApplicantInfos();
            for (int n = ins.ReadInt(); n > 0; n--){
                GuildApplicantInfo tmpVal;
                GuildApplicantInfo.Read(ins, out tmpVal);
                v.Add(tmpVal);
            }
        }
    }
public class vectorGuildDynamicInfos : ArrayList {
        public vectorGuildDynamicInfos() {
        }

        public static void Write(Packet os, vectorGuildDynamicInfos v) {
            os.WriteInt(v.Count);
            foreach (GuildDynamicInfo item in v) 
            {
                GuildDynamicInfo.Write(os, item);
            }
        }

        public static void Read(Packet ins, out vectorGuildDynamicInfos v) {
            v = new vectorGuildDynamicInfos();
            for (int n = ins.ReadInt(); n > 0; n--){
                GuildDynamicInfo tmpVal;
                GuildDynamicInfo.Read(ins, out tmpVal);
                v.Add(tmpVal);
            }
        }
    }
public class vectorGuildDonationInfos : ArrayList {
        public vectorGuildDonationInfos() {
        }

        public static void Write(Packet os, vectorGuildDonationInfos v) {
            os.WriteInt(v.Count);
            foreach (GuildDonationInfo item in v) 
            {
                GuildDonationInfo.Write(os, item);
            }
        }

        public static void Read(Packet ins, out vectorGuildDonationInfos v) {
            v = new vectorGuildDonationInfos();
            for (int n = ins.ReadInt(); n > 0; n--){
                GuildDonationInfo tmpVal;
                GuildDonationInfo.Read(ins, out tmpVal);
                v.Add(tmpVal);
            }
        }
    }
/// <summary>
/// Elements must be GuildDonationInfo_Server, not GuildDonationInfo. foreach casts each element, so
/// mixing the two in one list throws InvalidCastException during Write.
/// </summary>
public class vectorGuildDonationInfos_Server : ArrayList {
        public vectorGuildDonationInfos_Server() {
        }

        public static void Write(Packet os, vectorGuildDonationInfos_Server v) {
            os.WriteInt(v.Count);
            foreach (GuildDonationInfo_Server item in v) 
            {
                GuildDonationInfo_Server.Write(os, item);
            }
        }

        public static void Read(Packet ins, out vectorGuildDonationInfos_Server v) {
            v = new vectorGuildDonationInfos_Server();
            for (int n = ins.ReadInt(); n > 0; n--){
                GuildDonationInfo_Server tmpVal;
                GuildDonationInfo_Server.Read(ins, out tmpVal);
                v.Add(tmpVal);
            }
        }
    }
public class vectorGuildPveWinRewards : ArrayList {
        public vectorGuildPveWinRewards() {
        }

        public static void Write(Packet os, vectorGuildPveWinRewards v) {
            os.WriteInt(v.Count);
            foreach (GuildPveWinReward item in v) 
            {
                GuildPveWinReward.Write(os, item);
            }
        }

        public static void Read(Packet ins, out vectorGuildPveWinRewards v) {
            v = new vectorGuildPveWinRewards();
            for (int n = ins.ReadInt(); n > 0; n--){
                GuildPveWinReward tmpVal;
                GuildPveWinReward.Read(ins, out tmpVal);
                v.Add(tmpVal);
            }
        }
    }
/// <summary>
/// The element cast is GuildAuctionItem, so each element adds a fixed long, long, bool, int block
/// after the count.
/// </summary>
public class vectorGuildAuctionItems : ArrayList {
        public vectorGuildAuctionItems() {
        }

        public static void Write(Packet os, vectorGuildAuctionItems v) {
            os.WriteInt(v.Count);
            foreach (GuildAuctionItem item in v) 
            {
                GuildAuctionItem.Write(os, item);
            }
        }

        public static void Read(Packet ins, out vectorGuildAuctionItems v) {
            v = new vectorGuildAuctionItems();
            for (int n = ins.ReadInt(); n > 0; n--){
                GuildAuctionItem tmpVal;
                GuildAuctionItem.Read(ins, out tmpVal);
                v.Add(tmpVal);
            }
        }
    }
/// <summary>
/// Per-key reset state made of a star count, an Int64 reset time, a task id and an int list. The
/// constructor leaves elementVec null.
/// </summary>
public class SExpeditionReset {
        public Int32 star;
        public Int64 resetTime;
        public Int32 taskID;
        public vectorInt elementVec;
        public SExpeditionReset() {
            this.star = 0;
            this.resetTime = (Int64)0;
            this.taskID = 0;
        }
        public static void Write(Packet os, SExpeditionReset v) {
            os.WriteInt(v.star);
            os.WriteLong(v.resetTime);
            os.WriteInt(v.taskID);
            vectorInt.Write(os, v.elementVec);
        }
        public static void Read(Packet ins, out SExpeditionReset v) {
            v = new SExpeditionReset();
            v.star = ins.ReadInt();
            v.resetTime = ins.ReadLong();
            v.taskID = ins.ReadInt();
            vectorInt.Read(ins, out v.elementVec);
        }
    }
/// <summary>
/// Int32-keyed map of SExpeditionReset with the usual count, key, value framing. A repeated key in
/// the stream makes Add throw.
/// </summary>
public class MapExpeditionReset : Dictionary<Int32, SExpeditionReset> {
        public MapExpeditionReset() {
        }
        public static void Write(Packet os, MapExpeditionReset v) {
            os.WriteInt(v.Count);
            foreach (KeyValuePair<Int32, SExpeditionReset> pair in v)
            {
                os.WriteInt(pair.Key);
                SExpeditionReset.Write(os, pair.Value);
            }
        }
        public static void Read(Packet ins, out MapExpeditionReset v) {
            v = new MapExpeditionReset();
            for (int n = ins.ReadInt(); n > 0; n--){
                Int32 tmpKey;
                tmpKey = ins.ReadInt();
                SExpeditionReset tmpVal;
                SExpeditionReset.Read(ins, out tmpVal);
                v.Add(tmpKey, tmpVal);
            }
        }
    }
/// <summary>
/// Task record holding taskUUID and taskID as separate ints, an Int64 timeout, a slot list, a
/// friend account string and a nested SItemInfo. The map that holds these writes its own Int32 key
/// before each record.
/// </summary>
public class SExpeditionTask {
        public Int32 taskUUID;
        public Int32 taskID;
        public Int64 timeout;
        public vectorInt slotVec;
        public String friendAccount = string.Empty;
        public SItemInfo friendCard;
        public SExpeditionTask() {
            this.taskUUID = 0;
            this.taskID = 0;
            this.timeout = (Int64)0;
        }
        public static void Write(Packet os, SExpeditionTask v) {
            os.WriteInt(v.taskUUID);
            os.WriteInt(v.taskID);
            os.WriteLong(v.timeout);
            vectorInt.Write(os, v.slotVec);
            os.WriteString(v.friendAccount);
            // friendCard is written last, so nothing in this record follows the nested SItemInfo,
            // whatever its size.
            SItemInfo.Write(os, v.friendCard);
        }
        public static void Read(Packet ins, out SExpeditionTask v) {
            v = new SExpeditionTask();
            v.taskUUID = ins.ReadInt();
            v.taskID = ins.ReadInt();
            v.timeout = ins.ReadLong();
            vectorInt.Read(ins, out v.slotVec);
            v.friendAccount = ins.ReadString();
            SItemInfo.Read(ins, out v.friendCard);
        }
    }
/// <summary>
/// Int32-keyed map of SExpeditionTask. It is the final field of SExpeditionTaskDB, so it is the
/// last thing that record's Read consumes.
/// </summary>
public class MapExpeditionTask : Dictionary<Int32, SExpeditionTask> {
        public MapExpeditionTask() {
        }
        public static void Write(Packet os, MapExpeditionTask v) {
            os.WriteInt(v.Count);
            foreach (KeyValuePair<Int32, SExpeditionTask> pair in v)
            {
                os.WriteInt(pair.Key);
                SExpeditionTask.Write(os, pair.Value);
            }
        }
        public static void Read(Packet ins, out MapExpeditionTask v) {
            v = new MapExpeditionTask();
            for (int n = ins.ReadInt(); n > 0; n--){
                Int32 tmpKey;
                tmpKey = ins.ReadInt();
                SExpeditionTask tmpVal;
                SExpeditionTask.Read(ins, out tmpVal);
                v.Add(tmpKey, tmpVal);
            }
        }
    }
/// <summary>
/// Aggregate expedition state: counters, a weekly reset time and reward, two mapIntInt star records
/// and the task map. Its Write and Read run the nested writers in one fixed chain, so the whole
/// state round-trips in a single call.
/// </summary>
public class SExpeditionTaskDB {
        public Int32 taskUUID;
        public Int64 weekResetTime;
        public itemInfoSimple weekReward;
        public Int32 dayStarNum;
        public Int32 weekStarNum;
        public mapIntInt dayStarRec;
        public mapIntInt weekStarRec;
        public MapExpeditionTask taskMap;
        public SExpeditionTaskDB() {
            this.taskUUID = 0;
            this.weekResetTime = (Int64)0;
            this.dayStarNum = 0;
            this.weekStarNum = 0;
        }
        public static void Write(Packet os, SExpeditionTaskDB v) {
            os.WriteInt(v.taskUUID);
            os.WriteLong(v.weekResetTime);
            itemInfoSimple.Write(os, v.weekReward);
            os.WriteInt(v.dayStarNum);
            os.WriteInt(v.weekStarNum);
            // dayStarRec and weekStarRec share a type, so the stream cannot tell them apart. Only
            // their position assigns them: day first, week second.
            mapIntInt.Write(os, v.dayStarRec);
            mapIntInt.Write(os, v.weekStarRec);
            MapExpeditionTask.Write(os, v.taskMap);
        }
        public static void Read(Packet ins, out SExpeditionTaskDB v) {
            v = new SExpeditionTaskDB();
            v.taskUUID = ins.ReadInt();
            v.weekResetTime = ins.ReadLong();
            itemInfoSimple.Read(ins, out v.weekReward);
            v.dayStarNum = ins.ReadInt();
            v.weekStarNum = ins.ReadInt();
            mapIntInt.Read(ins, out v.dayStarRec);
            mapIntInt.Read(ins, out v.weekStarRec);
            MapExpeditionTask.Read(ins, out v.taskMap);
        }
    }
/// <summary>
/// Three Int32 counters, all defaulting to 0 and written in declaration order.
/// </summary>
public class PlayerManageMineHoleInfo {
        public Int32 firstexploreTime;
        public Int32 exploreNums;
        public Int32 attackMoney;
        public PlayerManageMineHoleInfo() {
            this.firstexploreTime = 0;
            this.exploreNums = 0;
            this.attackMoney = 0;
        }

        public static void Write(Packet os, PlayerManageMineHoleInfo v) {
            os.WriteInt(v.firstexploreTime);
            os.WriteInt(v.exploreNums);
            os.WriteInt(v.attackMoney);
        }

        public static void Read(Packet ins, out PlayerManageMineHoleInfo v) {
            v = new PlayerManageMineHoleInfo();
            v.firstexploreTime = ins.ReadInt();
            v.exploreNums = ins.ReadInt();
            v.attackMoney = ins.ReadInt();
        }
    }
/// <summary>
/// Mine hole summary: an Int64 id, a number, three enum wrappers, an owner string and an Int32
/// birth time. Two card arrays follow, separated by the Int64 assistant id.
/// </summary>
public class MineHoleSimpleInfo {
        public Int64 mineID;
        public Int32 mineNumber;
        public EMineHoleLevel mineLevel;
        public EMineHoleType mineType;
        public EMineHoleProduceType mineProduceType;
        public String mineOwner = string.Empty;
        public Int32 minebirthTime;
        public SDefCardArrayInfo cardinfo;
        public Int64 assistant;
        public SDefCardArrayInfo assistantCardInfo;
        public MineHoleSimpleInfo() {
            this.mineID = (Int64)0;
            this.mineNumber = 0;
            this.minebirthTime = 0;
            this.assistant = (Int64)0;
        }

        public static void Write(Packet os, MineHoleSimpleInfo v) {
            os.WriteLong(v.mineID);
            os.WriteInt(v.mineNumber);
            EMineHoleLevel.Write(os, v.mineLevel);
            EMineHoleType.Write(os, v.mineType);
            EMineHoleProduceType.Write(os, v.mineProduceType);
            os.WriteString(v.mineOwner);
            os.WriteInt(v.minebirthTime);
            // The two SDefCardArrayInfo blocks share a type and are distinguished only by the
            // assistant long between them. Reading cardinfo must consume exactly what Write
            // produced, or assistant is read from the wrong position.
            SDefCardArrayInfo.Write(os, v.cardinfo);
            os.WriteLong(v.assistant);
            SDefCardArrayInfo.Write(os, v.assistantCardInfo);
        }

        public static void Read(Packet ins, out MineHoleSimpleInfo v) {
            v = new MineHoleSimpleInfo();
            v.mineID = ins.ReadLong();
            v.mineNumber = ins.ReadInt();
            // Order must match Write exactly: level, then type, then produce type. Each wrapper is
            // assigned straight into its field through out.
            EMineHoleLevel.Read(ins, out v.mineLevel);
            EMineHoleType.Read(ins, out v.mineType);
            EMineHoleProduceType.Read(ins, out v.mineProduceType);
            v.mineOwner = ins.ReadString();
            v.minebirthTime = ins.ReadInt();
            SDefCardArrayInfo.Read(ins, out v.cardinfo);
            v.assistant = ins.ReadLong();
            SDefCardArrayInfo.Read(ins, out v.assistantCardInfo);
        }
    }
