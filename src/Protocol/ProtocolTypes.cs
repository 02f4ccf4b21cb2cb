// Protocol records and collections in the generated code's conventions (fields are written in declaration order).
public class SRewardItem
{
	/// <summary>
	/// itemID 5 with count 2 is the bytes 05 00 00 00 02 00 00 00.
	/// </summary>
	public int itemID;
	public int count;
	/// <summary>
	/// Fields are written and read in the same order, with no tags or lengths, so Write and Read
	/// must change together; the record is always 8 bytes, itemID then count.
	/// </summary>
	public static void Write(Packet os, SRewardItem v) { os.WriteInt(v.itemID); os.WriteInt(v.count); }
	/// <summary>
	/// Always creates a new record; nothing passed in is reused.
	/// </summary>
	public static void Read(Packet ins, out SRewardItem v) { v = new SRewardItem(); v.itemID = ins.ReadInt(); v.count = ins.ReadInt(); }
}
public class itemInfoSimple
{
	public int itemID;
	public int Count;
	public static void Write(Packet os, itemInfoSimple v) { os.WriteInt(v.itemID); os.WriteInt(v.Count); }
	/// <summary>
	/// Has the same 8-byte layout as SRewardItem, so bytes written as one read back as the other;
	/// only the member names differ.
	/// </summary>
	public static void Read(Packet ins, out itemInfoSimple v) { v = new itemInfoSimple(); v.itemID = ins.ReadInt(); v.Count = ins.ReadInt(); }
}
public class SBuyItemInfo
{
	public int itemID;
	public sbyte currencyType;
	public int count;
	/// <summary>
	/// currencyType is a signed byte, so the record is 4 + 1 + 4 = 9 bytes, and a value of -1 goes
	/// out as the byte 0xFF.
	/// </summary>
	public static void Write(Packet os, SBuyItemInfo v) { os.WriteInt(v.itemID); os.WriteSbyte(v.currencyType); os.WriteInt(v.count); }
	public static void Read(Packet ins, out SBuyItemInfo v) { v = new SBuyItemInfo(); v.itemID = ins.ReadInt(); v.currencyType = ins.ReadSbyte(); v.count = ins.ReadInt(); }
}
public class SBuyCoinData
{
	public int coin;
	public int gold;
	public bool isCrit;
	/// <summary>
	/// isCrit is one byte, 1 or 0, and any nonzero byte reads back as true; the record is 9 bytes.
	/// </summary>
	public static void Write(Packet os, SBuyCoinData v) { os.WriteInt(v.coin); os.WriteInt(v.gold); os.WriteBool(v.isCrit); }
	public static void Read(Packet ins, out SBuyCoinData v) { v = new SBuyCoinData(); v.coin = ins.ReadInt(); v.gold = ins.ReadInt(); v.isCrit = ins.ReadBool(); }
}
public class SMailInfo
{
	/// <summary>
	/// id and time are the record's two longs, first and tenth on the wire.
	/// </summary>
	public long id;
	public EMailType type;
	public EMailState state;
	public EMailReason reason;
	public int senderID;
	/// <summary>
	/// The strings start empty, so a new record never holds null text, and an empty string costs
	/// only its 4-byte zero length.
	/// </summary>
	public string senderName = string.Empty;
	public string recvName = string.Empty;
	public string title = string.Empty;
	public string content = string.Empty;
	public long time;
	public vectorItemInfos itemVec;
	/// <summary>
	/// reason is written through EMailReason.Write, which reads the wrapper's number, so it must be
	/// set before writing. new SMailInfo() leaves every wrapper field and itemVec null.
	/// </summary>
	public static void Write(Packet os, SMailInfo v) { os.WriteLong(v.id); EMailType.Write(os, v.type); EMailState.Write(os, v.state); EMailReason.Write(os, v.reason); os.WriteInt(v.senderID); os.WriteString(v.senderName); os.WriteString(v.recvName); os.WriteString(v.title); os.WriteString(v.content); os.WriteLong(v.time); vectorItemInfos.Write(os, v.itemVec); }
	/// <summary>
	/// Fills every field, including new wrappers and itemVec, in the order Write produced them. A
	/// message with one field more or fewer shifts every later field.
	/// </summary>
	public static void Read(Packet ins, out SMailInfo v) { v = new SMailInfo(); v.id = ins.ReadLong(); EMailType.Read(ins, out v.type); EMailState.Read(ins, out v.state); EMailReason.Read(ins, out v.reason); v.senderID = ins.ReadInt(); v.senderName = ins.ReadString(); v.recvName = ins.ReadString(); v.title = ins.ReadString(); v.content = ins.ReadString(); v.time = ins.ReadLong(); vectorItemInfos.Read(ins, out v.itemVec); }
}
public class SBattlefieldReport
{
	public long id;
	public int flag;
	public long fighttime;
	public bool win;
	public string attackNickname = string.Empty;
	public string defNickname = string.Empty;
	public int attackrank;
	public int defrank;
	public vectorItemInfos attackCards;
	public vectorItemInfos defCards;
	/// <summary>
	/// The fixed part is id 8, flag 4, fighttime 8, win 1, two strings and two 4-byte ranks; the
	/// two card lists follow it.
	/// </summary>
	public static void Write(Packet os, SBattlefieldReport v) { os.WriteLong(v.id); os.WriteInt(v.flag); os.WriteLong(v.fighttime); os.WriteBool(v.win); os.WriteString(v.attackNickname); os.WriteString(v.defNickname); os.WriteInt(v.attackrank); os.WriteInt(v.defrank); vectorItemInfos.Write(os, v.attackCards); vectorItemInfos.Write(os, v.defCards); }
	public static void Read(Packet ins, out SBattlefieldReport v) { v = new SBattlefieldReport(); v.id = ins.ReadLong(); v.flag = ins.ReadInt(); v.fighttime = ins.ReadLong(); v.win = ins.ReadBool(); v.attackNickname = ins.ReadString(); v.defNickname = ins.ReadString(); v.attackrank = ins.ReadInt(); v.defrank = ins.ReadInt(); vectorItemInfos.Read(ins, out v.attackCards); vectorItemInfos.Read(ins, out v.defCards); }
}
public class SBattlefieldReplyInfo
{
	public string replayFile = string.Empty;
	public SBattlefieldReport report;
	/// <summary>
	/// The report is written inline with no length of its own, unlike a Packet argument, so a
	/// reader must parse it completely to reach anything that follows.
	/// </summary>
	public static void Write(Packet os, SBattlefieldReplyInfo v) { os.WriteString(v.replayFile); SBattlefieldReport.Write(os, v.report); }
	public static void Read(Packet ins, out SBattlefieldReplyInfo v) { v = new SBattlefieldReplyInfo(); v.replayFile = ins.ReadString(); SBattlefieldReport.Read(ins, out v.report); }
}
public class SPvPLeaderBoardInfo
{
	public int rank;
	public string nickname = string.Empty;
	public int score;
	/// <summary>
	/// An entry with a 5-character ASCII nickname is 4 + (4 + 5) + 4 = 17 bytes.
	/// </summary>
	public static void Write(Packet os, SPvPLeaderBoardInfo v) { os.WriteInt(v.rank); os.WriteString(v.nickname); os.WriteInt(v.score); }
	public static void Read(Packet ins, out SPvPLeaderBoardInfo v) { v = new SPvPLeaderBoardInfo(); v.rank = ins.ReadInt(); v.nickname = ins.ReadString(); v.score = ins.ReadInt(); }
}
public class SPvPOpponentInfo
{
	public string account = string.Empty;
	public string nickname = string.Empty;
	public int level;
	public int rank;
	public int winRate;
	public string clan = string.Empty;
	public SDefCardArrayInfo defBag;
	/// <summary>
	/// defBag follows the six scalar and string fields and is written by SDefCardArrayInfo's own
	/// Write, so its size depends on that type.
	/// </summary>
	public static void Write(Packet os, SPvPOpponentInfo v) { os.WriteString(v.account); os.WriteString(v.nickname); os.WriteInt(v.level); os.WriteInt(v.rank); os.WriteInt(v.winRate); os.WriteString(v.clan); SDefCardArrayInfo.Write(os, v.defBag); }
	public static void Read(Packet ins, out SPvPOpponentInfo v) { v = new SPvPOpponentInfo(); v.account = ins.ReadString(); v.nickname = ins.ReadString(); v.level = ins.ReadInt(); v.rank = ins.ReadInt(); v.winRate = ins.ReadInt(); v.clan = ins.ReadString(); SDefCardArrayInfo.Read(ins, out v.defBag); }
}
public class SPvPAttackCard
{
	public byte bagID;
	public uint slot;
	/// <summary>
	/// Takes 5 bytes: one for the bag number and four for the slot.
	/// </summary>
	public static void Write(Packet os, SPvPAttackCard v) { os.WriteByte(v.bagID); os.WriteUint(v.slot); }
	public static void Read(Packet ins, out SPvPAttackCard v) { v = new SPvPAttackCard(); v.bagID = ins.ReadByte(); v.slot = ins.ReadUint(); }
}
public class SPvPFriendCard
{
	public string account = string.Empty;
	/// <summary>
	/// Only the account string travels, so a card with a 6-character ASCII account takes 10 bytes.
	/// </summary>
	public static void Write(Packet os, SPvPFriendCard v) { os.WriteString(v.account); }
	public static void Read(Packet ins, out SPvPFriendCard v) { v = new SPvPFriendCard(); v.account = ins.ReadString(); }
}
public class SDailyMissionTrackInfo
{
	public int missionId;
	public int trackType;
	public int state;
	public int Count;
	public int nowCount;
	public int append;
	public int objectID;
	public int coin;
	public int gold;
	public int exp;
	public int hope;
	/// <summary>
	/// itemMap is null in a new record; Read replaces it with whatever mapIntInt.Read returns.
	/// </summary>
	public mapIntInt itemMap;
	/// <summary>
	/// Eleven ints (44 bytes) come before itemMap, whose layout mapIntInt.Write decides.
	/// </summary>
	public static void Write(Packet os, SDailyMissionTrackInfo v) { os.WriteInt(v.missionId); os.WriteInt(v.trackType); os.WriteInt(v.state); os.WriteInt(v.Count); os.WriteInt(v.nowCount); os.WriteInt(v.append); os.WriteInt(v.objectID); os.WriteInt(v.coin); os.WriteInt(v.gold); os.WriteInt(v.exp); os.WriteInt(v.hope); mapIntInt.Write(os, v.itemMap); }
	public static void Read(Packet ins, out SDailyMissionTrackInfo v) { v = new SDailyMissionTrackInfo(); v.missionId = ins.ReadInt(); v.trackType = ins.ReadInt(); v.state = ins.ReadInt(); v.Count = ins.ReadInt(); v.nowCount = ins.ReadInt(); v.append = ins.ReadInt(); v.objectID = ins.ReadInt(); v.coin = ins.ReadInt(); v.gold = ins.ReadInt(); v.exp = ins.ReadInt(); v.hope = ins.ReadInt(); mapIntInt.Read(ins, out v.itemMap); }
}
public class SAcceptMissionRelate
{
	public SDailyMissionTrackInfo missionTrack;
	/// <summary>
	/// A one-field wrapper adds no bytes, so its wire form is exactly that of
	/// SDailyMissionTrackInfo.
	/// </summary>
	public static void Write(Packet os, SAcceptMissionRelate v) { SDailyMissionTrackInfo.Write(os, v.missionTrack); }
	public static void Read(Packet ins, out SAcceptMissionRelate v) { v = new SAcceptMissionRelate(); SDailyMissionTrackInfo.Read(ins, out v.missionTrack); }
}
public class SLevelupRewardInfo
{
	public int levelID;
	public int flag;
	public static void Write(Packet os, SLevelupRewardInfo v) { os.WriteInt(v.levelID); os.WriteInt(v.flag); }
	public static void Read(Packet ins, out SLevelupRewardInfo v) { v = new SLevelupRewardInfo(); v.levelID = ins.ReadInt(); v.flag = ins.ReadInt(); }
}
public class SLevelupReward
{
	public SLevelupRewardInfo LevelupRewardInfo;
	public mapIntInt itemMap;
	public static void Write(Packet os, SLevelupReward v) { SLevelupRewardInfo.Write(os, v.LevelupRewardInfo); mapIntInt.Write(os, v.itemMap); }
	/// <summary>
	/// levelID and flag (8 bytes) come first, then itemMap.
	/// </summary>
	public static void Read(Packet ins, out SLevelupReward v) { v = new SLevelupReward(); SLevelupRewardInfo.Read(ins, out v.LevelupRewardInfo); mapIntInt.Read(ins, out v.itemMap); }
}
public class SOnlineOneRewardInfoSimple
{
	public int ID;
	public bool finishflag;
	public bool getflag;
	/// <summary>
	/// ID is followed by two one-byte flags, 6 bytes per entry.
	/// </summary>
	public static void Write(Packet os, SOnlineOneRewardInfoSimple v) { os.WriteInt(v.ID); os.WriteBool(v.finishflag); os.WriteBool(v.getflag); }
	public static void Read(Packet ins, out SOnlineOneRewardInfoSimple v) { v = new SOnlineOneRewardInfoSimple(); v.ID = ins.ReadInt(); v.finishflag = ins.ReadBool(); v.getflag = ins.ReadBool(); }
}
public class SOnlineOneRewardInfo
{
	public SOnlineOneRewardInfoSimple OnlineOneRewardInfoSimple;
	/// <summary>
	/// Like the other single-field wrappers, it is byte for byte its inner record.
	/// </summary>
	public static void Write(Packet os, SOnlineOneRewardInfo v) { SOnlineOneRewardInfoSimple.Write(os, v.OnlineOneRewardInfoSimple); }
	public static void Read(Packet ins, out SOnlineOneRewardInfo v) { v = new SOnlineOneRewardInfo(); SOnlineOneRewardInfoSimple.Read(ins, out v.OnlineOneRewardInfoSimple); }
}
public class SDayOnlineRewardInfo
{
	public OnlineOneRewardInfoMap rewardinfo;
	public static void Write(Packet os, SDayOnlineRewardInfo v) { OnlineOneRewardInfoMap.Write(os, v.rewardinfo); }
	public static void Read(Packet ins, out SDayOnlineRewardInfo v) { v = new SDayOnlineRewardInfo(); OnlineOneRewardInfoMap.Read(ins, out v.rewardinfo); }
}
public class SDayRewardSimple
{
	public vectorInt dayRewardStatusVec;
	public static void Write(Packet os, SDayRewardSimple v) { vectorInt.Write(os, v.dayRewardStatusVec); }
	/// <summary>
	/// The status list is the whole record, so its form is vectorInt's.
	/// </summary>
	public static void Read(Packet ins, out SDayRewardSimple v) { v = new SDayRewardSimple(); vectorInt.Read(ins, out v.dayRewardStatusVec); }
}
public class SDayReward
{
	public SDayRewardSimple DayRewardSimple;
	public DayItemInfoSimpleMap itemInfoSimpleMap;
	public static void Write(Packet os, SDayReward v) { SDayRewardSimple.Write(os, v.DayRewardSimple); DayItemInfoSimpleMap.Write(os, v.itemInfoSimpleMap); }
	/// <summary>
	/// The inner simple record goes first, then the per-day map whose values are themselves item
	/// maps.
	/// </summary>
	public static void Read(Packet ins, out SDayReward v) { v = new SDayReward(); SDayRewardSimple.Read(ins, out v.DayRewardSimple); DayItemInfoSimpleMap.Read(ins, out v.itemInfoSimpleMap); }
}
public class SPveMapCountInfo
{
	public int attackCount;
	public int buyCount;
	public static void Write(Packet os, SPveMapCountInfo v) { os.WriteInt(v.attackCount); os.WriteInt(v.buyCount); }
	/// <summary>
	/// Two ints make 8 bytes; as a value in DayPveMapCountMap each entry is 12 bytes with its key.
	/// </summary>
	public static void Read(Packet ins, out SPveMapCountInfo v) { v = new SPveMapCountInfo(); v.attackCount = ins.ReadInt(); v.buyCount = ins.ReadInt(); }
}
public class SPveMapCount
{
	public DayPveMapCountMap dayPveMap;
	public static void Write(Packet os, SPveMapCount v) { DayPveMapCountMap.Write(os, v.dayPveMap); }
	public static void Read(Packet ins, out SPveMapCount v) { v = new SPveMapCount(); DayPveMapCountMap.Read(ins, out v.dayPveMap); }
}
public class SMapStarRewardData
{
	public int rewardID;
	public int rewardNum;
	public int starNum;
	public static void Write(Packet os, SMapStarRewardData v) { os.WriteInt(v.rewardID); os.WriteInt(v.rewardNum); os.WriteInt(v.starNum); }
	/// <summary>
	/// Each reward is 12 bytes, so a VectorStarRewardData of 3 rewards is 4 + 36 = 40 bytes.
	/// </summary>
	public static void Read(Packet ins, out SMapStarRewardData v) { v = new SMapStarRewardData(); v.rewardID = ins.ReadInt(); v.rewardNum = ins.ReadInt(); v.starNum = ins.ReadInt(); }
}
public class SCompletedAchievementInfo
{
	public long completedtime;
	public bool rewardflag;
	public static void Write(Packet os, SCompletedAchievementInfo v) { os.WriteLong(v.completedtime); os.WriteBool(v.rewardflag); }
	/// <summary>
	/// completedtime is 8 bytes and rewardflag 1, so each mapCompletedAchievement entry with its
	/// int key is 13 bytes.
	/// </summary>
	public static void Read(Packet ins, out SCompletedAchievementInfo v) { v = new SCompletedAchievementInfo(); v.completedtime = ins.ReadLong(); v.rewardflag = ins.ReadBool(); }
}
public class CriteriaProgress
{
	public int ID;
	public int counter;
	public static void Write(Packet os, CriteriaProgress v) { os.WriteInt(v.ID); os.WriteInt(v.counter); }
	/// <summary>
	/// ID is written inside the value and also serves as the key in mapCriteriaProgress; each is
	/// written as given, so the two can differ on the wire.
	/// </summary>
	public static void Read(Packet ins, out CriteriaProgress v) { v = new CriteriaProgress(); v.ID = ins.ReadInt(); v.counter = ins.ReadInt(); }
}
public class SDevilFruitInfo
{
	public byte srcbagID;
	public uint srcslot;
	public uint count;
	public static void Write(Packet os, SDevilFruitInfo v) { os.WriteByte(v.srcbagID); os.WriteUint(v.srcslot); os.WriteUint(v.count); }
	/// <summary>
	/// srcbagID is 1 byte, followed by two uints: 9 bytes per fruit.
	/// </summary>
	public static void Read(Packet ins, out SDevilFruitInfo v) { v = new SDevilFruitInfo(); v.srcbagID = ins.ReadByte(); v.srcslot = ins.ReadUint(); v.count = ins.ReadUint(); }
}
public class SEquipmentPrototype
{
	public int ID;
	public string Bundlename = string.Empty;
	public string EquipName = string.Empty;
	public int Element;
	public float HP;
	public float ATK;
	public float DEF;
	public float Lucky;
	public float HPBuff;
	public float ATKBuff;
	public float DEFBuff;
	public ECardStarType StarType;
	/// <summary>
	/// The fixed part is ID 4, two strings, Element 4 and seven floats (28 bytes), then StarType
	/// through ECardStarType's Write. Floats are stored as their raw IEEE single-precision bits,
	/// little-endian, so they round-trip bit for bit.
	/// </summary>
	public static void Write(Packet os, SEquipmentPrototype v) { os.WriteInt(v.ID); os.WriteString(v.Bundlename); os.WriteString(v.EquipName); os.WriteInt(v.Element); os.WriteFloat(v.HP); os.WriteFloat(v.ATK); os.WriteFloat(v.DEF); os.WriteFloat(v.Lucky); os.WriteFloat(v.HPBuff); os.WriteFloat(v.ATKBuff); os.WriteFloat(v.DEFBuff); ECardStarType.Write(os, v.StarType); }
	public static void Read(Packet ins, out SEquipmentPrototype v) { v = new SEquipmentPrototype(); v.ID = ins.ReadInt(); v.Bundlename = ins.ReadString(); v.EquipName = ins.ReadString(); v.Element = ins.ReadInt(); v.HP = ins.ReadFloat(); v.ATK = ins.ReadFloat(); v.DEF = ins.ReadFloat(); v.Lucky = ins.ReadFloat(); v.HPBuff = ins.ReadFloat(); v.ATKBuff = ins.ReadFloat(); v.DEFBuff = ins.ReadFloat(); ECardStarType.Read(ins, out v.StarType); }
}
public class SAllBattleData
{
	public CardDataMap cardDataMap;
	public BattleDataMap battleDataMap;
	public EquipDataMap equipDataMap;
	public MonsterDataMap monsterDataMap;
	public SkillDataMap skillDataMap;
	/// <summary>
	/// The five maps go out back to back, each with its own count, in this order. Reading any of
	/// them wrongly misaligns every map after it.
	/// </summary>
	public static void Write(Packet os, SAllBattleData v) { CardDataMap.Write(os, v.cardDataMap); BattleDataMap.Write(os, v.battleDataMap); EquipDataMap.Write(os, v.equipDataMap); MonsterDataMap.Write(os, v.monsterDataMap); SkillDataMap.Write(os, v.skillDataMap); }
	public static void Read(Packet ins, out SAllBattleData v) { v = new SAllBattleData(); CardDataMap.Read(ins, out v.cardDataMap); BattleDataMap.Read(ins, out v.battleDataMap); EquipDataMap.Read(ins, out v.equipDataMap); MonsterDataMap.Read(ins, out v.monsterDataMap); SkillDataMap.Read(ins, out v.skillDataMap); }
}
// Records that only travel in callbacks the client leaves empty, and the server-list parts of SServerInfo: nothing of them is read.
public class SEventData
{
	/// <summary>
	/// Moves zero bytes each way; Read still returns a new instance, so callers never get null.
	/// </summary>
	public static void Write(Packet os, SEventData v) { }
	public static void Read(Packet ins, out SEventData v) { v = new SEventData(); }
}
public class STournamentData
{
	public static void Write(Packet os, STournamentData v) { }
	public static void Read(Packet ins, out STournamentData v) { v = new STournamentData(); }
}
public class SPlaynomics
{
	/// <summary>
	/// Even empty records need both methods, because enclosing types call them by name and the
	/// codec's reflection lookup fails with MissingMethodException without them.
	/// </summary>
	public static void Write(Packet os, SPlaynomics v) { }
	public static void Read(Packet ins, out SPlaynomics v) { v = new SPlaynomics(); }
}
public class SPlayerPlaynomics
{
	public static void Write(Packet os, SPlayerPlaynomics v) { }
	public static void Read(Packet ins, out SPlayerPlaynomics v) { v = new SPlayerPlaynomics(); }
}
public class SLeaderBoardDetailInfo
{
	public static void Write(Packet os, SLeaderBoardDetailInfo v) { }
	public static void Read(Packet ins, out SLeaderBoardDetailInfo v) { v = new SLeaderBoardDetailInfo(); }
}
public class SMissionControlInfo
{
	/// <summary>
	/// Since nothing is written, a map of these is only its count and keys: two entries in
	/// mapMissionControl make 4 + 2 × 4 = 12 bytes.
	/// </summary>
	public static void Write(Packet os, SMissionControlInfo v) { }
	public static void Read(Packet ins, out SMissionControlInfo v) { v = new SMissionControlInfo(); }
}
public class SMissionTrackInfo
{
	public static void Write(Packet os, SMissionTrackInfo v) { }
	public static void Read(Packet ins, out SMissionTrackInfo v) { v = new SMissionTrackInfo(); }
}
public class SServerListenInfo
{
	/// <summary>
	/// As values of mapServerListenInfos these cost nothing beyond their int keys.
	/// </summary>
	public static void Write(Packet os, SServerListenInfo v) { }
	public static void Read(Packet ins, out SServerListenInfo v) { v = new SServerListenInfo(); }
}
public class SServerStatus
{
	public static void Write(Packet os, SServerStatus v) { }
	public static void Read(Packet ins, out SServerStatus v) { v = new SServerStatus(); }
}
public class vectorRewardItems : System.Collections.ArrayList
{
	/// <summary>
	/// The ArrayList is untyped, so foreach casts each element to SRewardItem, and an element of
	/// another type throws InvalidCastException while writing; the count comes first, from v.Count.
	/// </summary>
	public static void Write(Packet os, vectorRewardItems v) { os.WriteInt(v.Count); foreach (SRewardItem it in v) SRewardItem.Write(os, it); }
	/// <summary>
	/// A count of 0 or less leaves the list empty; a count larger than the data fails in
	/// Packet.Take once the bytes run out.
	/// </summary>
	public static void Read(Packet ins, out vectorRewardItems v) { v = new vectorRewardItems(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { SRewardItem cl; SRewardItem.Read(ins, out cl); v.Add(cl); } }
}
public class vectorSweepReward : System.Collections.ArrayList
{
	public static void Write(Packet os, vectorSweepReward v) { os.WriteInt(v.Count); foreach (vectorRewardItems it in v) vectorRewardItems.Write(os, it); }
	/// <summary>
	/// This is a list of lists: two sweeps with one and zero rewards take 4 + (4 + 8) + 4 = 20
	/// bytes.
	/// </summary>
	public static void Read(Packet ins, out vectorSweepReward v) { v = new vectorSweepReward(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { vectorRewardItems cl; vectorRewardItems.Read(ins, out cl); v.Add(cl); } }
}
public class VecItemInfoSimple : System.Collections.ArrayList
{
	/// <summary>
	/// Same layout as vectorRewardItems, with itemInfoSimple as the element type.
	/// </summary>
	public static void Write(Packet os, VecItemInfoSimple v) { os.WriteInt(v.Count); foreach (itemInfoSimple it in v) itemInfoSimple.Write(os, it); }
	public static void Read(Packet ins, out VecItemInfoSimple v) { v = new VecItemInfoSimple(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { itemInfoSimple cl; itemInfoSimple.Read(ins, out cl); v.Add(cl); } }
}
public class vectorBuyCoinData : System.Collections.ArrayList
{
	/// <summary>
	/// Each SBuyCoinData is 9 bytes, so n entries take 4 + 9n bytes.
	/// </summary>
	public static void Write(Packet os, vectorBuyCoinData v) { os.WriteInt(v.Count); foreach (SBuyCoinData it in v) SBuyCoinData.Write(os, it); }
	public static void Read(Packet ins, out vectorBuyCoinData v) { v = new vectorBuyCoinData(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { SBuyCoinData cl; SBuyCoinData.Read(ins, out cl); v.Add(cl); } }
}
public class vectorMailInfos : System.Collections.ArrayList
{
	public static void Write(Packet os, vectorMailInfos v) { os.WriteInt(v.Count); foreach (SMailInfo it in v) SMailInfo.Write(os, it); }
	/// <summary>
	/// Each mail is read in full before the next one, so the count must match the number of entries
	/// written.
	/// </summary>
	public static void Read(Packet ins, out vectorMailInfos v) { v = new vectorMailInfos(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { SMailInfo cl; SMailInfo.Read(ins, out cl); v.Add(cl); } }
}
public class vectorBattlefieldReports : System.Collections.ArrayList
{
	/// <summary>
	/// Reports vary in size through their strings and card lists, so an entry can only be found by
	/// reading every entry before it.
	/// </summary>
	public static void Write(Packet os, vectorBattlefieldReports v) { os.WriteInt(v.Count); foreach (SBattlefieldReport it in v) SBattlefieldReport.Write(os, it); }
	public static void Read(Packet ins, out vectorBattlefieldReports v) { v = new vectorBattlefieldReports(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { SBattlefieldReport cl; SBattlefieldReport.Read(ins, out cl); v.Add(cl); } }
}
public class vectorPvPLeaderBoardInfos : System.Collections.ArrayList
{
	/// <summary>
	/// Entries keep the order they were written in; nothing here sorts them by rank.
	/// </summary>
	public static void Write(Packet os, vectorPvPLeaderBoardInfos v) { os.WriteInt(v.Count); foreach (SPvPLeaderBoardInfo it in v) SPvPLeaderBoardInfo.Write(os, it); }
	public static void Read(Packet ins, out vectorPvPLeaderBoardInfos v) { v = new vectorPvPLeaderBoardInfos(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { SPvPLeaderBoardInfo cl; SPvPLeaderBoardInfo.Read(ins, out cl); v.Add(cl); } }
}
public class vectoPvPOpponentInfos : System.Collections.ArrayList
{
	public static void Write(Packet os, vectoPvPOpponentInfos v) { os.WriteInt(v.Count); foreach (SPvPOpponentInfo it in v) SPvPOpponentInfo.Write(os, it); }
	public static void Read(Packet ins, out vectoPvPOpponentInfos v) { v = new vectoPvPOpponentInfos(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { SPvPOpponentInfo cl; SPvPOpponentInfo.Read(ins, out cl); v.Add(cl); } }
}
public class vectorPvPAttackCard : System.Collections.ArrayList
{
	public static void Write(Packet os, vectorPvPAttackCard v) { os.WriteInt(v.Count); foreach (SPvPAttackCard it in v) SPvPAttackCard.Write(os, it); }
	/// <summary>
	/// Each element is 5 bytes, so n cards take 4 + 5n bytes; three cards take 19.
	/// </summary>
	public static void Read(Packet ins, out vectorPvPAttackCard v) { v = new vectorPvPAttackCard(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { SPvPAttackCard cl; SPvPAttackCard.Read(ins, out cl); v.Add(cl); } }
}
public class vectorSPvPFriendCard : System.Collections.ArrayList
{
	public static void Write(Packet os, vectorSPvPFriendCard v) { os.WriteInt(v.Count); foreach (SPvPFriendCard it in v) SPvPFriendCard.Write(os, it); }
	/// <summary>
	/// Each friend card is one string, so each entry costs 4 bytes plus the string's UTF-8 length.
	/// </summary>
	public static void Read(Packet ins, out vectorSPvPFriendCard v) { v = new vectorSPvPFriendCard(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { SPvPFriendCard cl; SPvPFriendCard.Read(ins, out cl); v.Add(cl); } }
}
public class vectorSAcceptMissionRelate : System.Collections.ArrayList
{
	public static void Write(Packet os, vectorSAcceptMissionRelate v) { os.WriteInt(v.Count); foreach (SAcceptMissionRelate it in v) SAcceptMissionRelate.Write(os, it); }
	/// <summary>
	/// Each element is the wrapper, not SDailyMissionTrackInfo itself, though the bytes are the
	/// same.
	/// </summary>
	public static void Read(Packet ins, out vectorSAcceptMissionRelate v) { v = new vectorSAcceptMissionRelate(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { SAcceptMissionRelate cl; SAcceptMissionRelate.Read(ins, out cl); v.Add(cl); } }
}
public class vectorSLevelupReward : System.Collections.ArrayList
{
	public static void Write(Packet os, vectorSLevelupReward v) { os.WriteInt(v.Count); foreach (SLevelupReward it in v) SLevelupReward.Write(os, it); }
	public static void Read(Packet ins, out vectorSLevelupReward v) { v = new vectorSLevelupReward(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { SLevelupReward cl; SLevelupReward.Read(ins, out cl); v.Add(cl); } }
}
public class vectorSDevilFruitInfos : System.Collections.ArrayList
{
	public static void Write(Packet os, vectorSDevilFruitInfos v) { os.WriteInt(v.Count); foreach (SDevilFruitInfo it in v) SDevilFruitInfo.Write(os, it); }
	/// <summary>
	/// Three fruits take 4 + 3 × 9 = 31 bytes.
	/// </summary>
	public static void Read(Packet ins, out vectorSDevilFruitInfos v) { v = new vectorSDevilFruitInfos(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { SDevilFruitInfo cl; SDevilFruitInfo.Read(ins, out cl); v.Add(cl); } }
}
public class vectorEventPointReward : System.Collections.ArrayList
{
	public static void Write(Packet os, vectorEventPointReward v) { os.WriteInt(v.Count); foreach (SRewardItem it in v) SRewardItem.Write(os, it); }
	/// <summary>
	/// Same element type and layout as vectorRewardItems, so the two lists are interchangeable on
	/// the wire.
	/// </summary>
	public static void Read(Packet ins, out vectorEventPointReward v) { v = new vectorEventPointReward(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { SRewardItem cl; SRewardItem.Read(ins, out cl); v.Add(cl); } }
}
public class VectorStarRewardData : System.Collections.ArrayList
{
	public static void Write(Packet os, VectorStarRewardData v) { os.WriteInt(v.Count); foreach (SMapStarRewardData it in v) SMapStarRewardData.Write(os, it); }
	public static void Read(Packet ins, out VectorStarRewardData v) { v = new VectorStarRewardData(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { SMapStarRewardData cl; SMapStarRewardData.Read(ins, out cl); v.Add(cl); } }
}
public class StarRewardDataMap : System.Collections.Generic.Dictionary<int, VectorStarRewardData>
{
	/// <summary>
	/// Entries go out in the Dictionary's enumeration order, each as an int key followed by that
	/// key's list.
	/// </summary>
	public static void Write(Packet os, StarRewardDataMap v) { os.WriteInt(v.Count); foreach (System.Collections.Generic.KeyValuePair<int, VectorStarRewardData> it in v) { os.WriteInt(it.Key); VectorStarRewardData.Write(os, it.Value); } }
	/// <summary>
	/// Add throws ArgumentException when a key repeats in the data, so a duplicate key fails the
	/// whole read.
	/// </summary>
	public static void Read(Packet ins, out StarRewardDataMap v) { v = new StarRewardDataMap(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { int key; key = ins.ReadInt(); VectorStarRewardData val; VectorStarRewardData.Read(ins, out val); v.Add(key, val); } }
}
public class mapBossInfo : System.Collections.Generic.Dictionary<long, SBossInfo>
{
	public static void Write(Packet os, mapBossInfo v) { os.WriteInt(v.Count); foreach (System.Collections.Generic.KeyValuePair<long, SBossInfo> it in v) { os.WriteLong(it.Key); SBossInfo.Write(os, it.Value); } }
	/// <summary>
	/// Keys are longs, 8 bytes each, unlike the int keys of the other maps here.
	/// </summary>
	public static void Read(Packet ins, out mapBossInfo v) { v = new mapBossInfo(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { long key; key = ins.ReadLong(); SBossInfo val; SBossInfo.Read(ins, out val); v.Add(key, val); } }
}
public class mapCompletedAchievement : System.Collections.Generic.Dictionary<int, SCompletedAchievementInfo>
{
	public static void Write(Packet os, mapCompletedAchievement v) { os.WriteInt(v.Count); foreach (System.Collections.Generic.KeyValuePair<int, SCompletedAchievementInfo> it in v) { os.WriteInt(it.Key); SCompletedAchievementInfo.Write(os, it.Value); } }
	/// <summary>
	/// Keys are written as ints and values are 9 bytes each.
	/// </summary>
	public static void Read(Packet ins, out mapCompletedAchievement v) { v = new mapCompletedAchievement(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { int key; key = ins.ReadInt(); SCompletedAchievementInfo val; SCompletedAchievementInfo.Read(ins, out val); v.Add(key, val); } }
}
public class mapCriteriaProgress : System.Collections.Generic.Dictionary<int, CriteriaProgress>
{
	public static void Write(Packet os, mapCriteriaProgress v) { os.WriteInt(v.Count); foreach (System.Collections.Generic.KeyValuePair<int, CriteriaProgress> it in v) { os.WriteInt(it.Key); CriteriaProgress.Write(os, it.Value); } }
	/// <summary>
	/// One entry with key 7, ID 7 and counter 3 takes 4 (count) + 4 (key) + 8 = 16 bytes.
	/// </summary>
	public static void Read(Packet ins, out mapCriteriaProgress v) { v = new mapCriteriaProgress(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { int key; key = ins.ReadInt(); CriteriaProgress val; CriteriaProgress.Read(ins, out val); v.Add(key, val); } }
}
public class mapMissionControl : System.Collections.Generic.Dictionary<int, SMissionControlInfo>
{
	public static void Write(Packet os, mapMissionControl v) { os.WriteInt(v.Count); foreach (System.Collections.Generic.KeyValuePair<int, SMissionControlInfo> it in v) { os.WriteInt(it.Key); SMissionControlInfo.Write(os, it.Value); } }
	public static void Read(Packet ins, out mapMissionControl v) { v = new mapMissionControl(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { int key; key = ins.ReadInt(); SMissionControlInfo val; SMissionControlInfo.Read(ins, out val); v.Add(key, val); } }
}
public class mapMissionTrack : System.Collections.Generic.Dictionary<int, SMissionTrackInfo>
{
	public static void Write(Packet os, mapMissionTrack v) { os.WriteInt(v.Count); foreach (System.Collections.Generic.KeyValuePair<int, SMissionTrackInfo> it in v) { os.WriteInt(it.Key); SMissionTrackInfo.Write(os, it.Value); } }
	/// <summary>
	/// The values write nothing, so only the count and keys travel, and Read creates an empty
	/// record for each key.
	/// </summary>
	public static void Read(Packet ins, out mapMissionTrack v) { v = new mapMissionTrack(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { int key; key = ins.ReadInt(); SMissionTrackInfo val; SMissionTrackInfo.Read(ins, out val); v.Add(key, val); } }
}
public class mapServerListenInfos : System.Collections.Generic.Dictionary<int, SServerListenInfo>
{
	public static void Write(Packet os, mapServerListenInfos v) { os.WriteInt(v.Count); foreach (System.Collections.Generic.KeyValuePair<int, SServerListenInfo> it in v) { os.WriteInt(it.Key); SServerListenInfo.Write(os, it.Value); } }
	public static void Read(Packet ins, out mapServerListenInfos v) { v = new mapServerListenInfos(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { int key; key = ins.ReadInt(); SServerListenInfo val; SServerListenInfo.Read(ins, out val); v.Add(key, val); } }
}
public class OnlineOneRewardInfoMap : System.Collections.Generic.Dictionary<int, SOnlineOneRewardInfo>
{
	public static void Write(Packet os, OnlineOneRewardInfoMap v) { os.WriteInt(v.Count); foreach (System.Collections.Generic.KeyValuePair<int, SOnlineOneRewardInfo> it in v) { os.WriteInt(it.Key); SOnlineOneRewardInfo.Write(os, it.Value); } }
	public static void Read(Packet ins, out OnlineOneRewardInfoMap v) { v = new OnlineOneRewardInfoMap(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { int key; key = ins.ReadInt(); SOnlineOneRewardInfo val; SOnlineOneRewardInfo.Read(ins, out val); v.Add(key, val); } }
}
public class DayItemInfoSimpleMap : System.Collections.Generic.Dictionary<int, mapIntInt>
{
	/// <summary>
	/// The values are themselves maps, so each entry is a key followed by a complete mapIntInt with
	/// its own count.
	/// </summary>
	public static void Write(Packet os, DayItemInfoSimpleMap v) { os.WriteInt(v.Count); foreach (System.Collections.Generic.KeyValuePair<int, mapIntInt> it in v) { os.WriteInt(it.Key); mapIntInt.Write(os, it.Value); } }
	public static void Read(Packet ins, out DayItemInfoSimpleMap v) { v = new DayItemInfoSimpleMap(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { int key; key = ins.ReadInt(); mapIntInt val; mapIntInt.Read(ins, out val); v.Add(key, val); } }
}
public class DayPveMapCountMap : System.Collections.Generic.Dictionary<int, SPveMapCountInfo>
{
	public static void Write(Packet os, DayPveMapCountMap v) { os.WriteInt(v.Count); foreach (System.Collections.Generic.KeyValuePair<int, SPveMapCountInfo> it in v) { os.WriteInt(it.Key); SPveMapCountInfo.Write(os, it.Value); } }
	/// <summary>
	/// With one entry per key, a map of 2 days is 4 + 2 × (4 + 8) = 28 bytes.
	/// </summary>
	public static void Read(Packet ins, out DayPveMapCountMap v) { v = new DayPveMapCountMap(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { int key; key = ins.ReadInt(); SPveMapCountInfo val; SPveMapCountInfo.Read(ins, out val); v.Add(key, val); } }
}
public class EquipDataMap : System.Collections.Generic.Dictionary<int, SEquipmentPrototype>
{
	public static void Write(Packet os, EquipDataMap v) { os.WriteInt(v.Count); foreach (System.Collections.Generic.KeyValuePair<int, SEquipmentPrototype> it in v) { os.WriteInt(it.Key); SEquipmentPrototype.Write(os, it.Value); } }
	/// <summary>
	/// Each entry is an int key followed by a full SEquipmentPrototype, whose two strings make
	/// entries vary in size, so the end of an entry is known only by parsing it.
	/// </summary>
	public static void Read(Packet ins, out EquipDataMap v) { v = new EquipDataMap(); int len = ins.ReadInt(); for (int i = 0; i < len; i++) { int key; key = ins.ReadInt(); SEquipmentPrototype val; SEquipmentPrototype.Read(ins, out val); v.Add(key, val); } }
}
