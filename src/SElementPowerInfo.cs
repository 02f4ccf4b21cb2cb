/*
 * Game data records and integer-coded enumerations are serialized to and from a Packet. Record
 * classes expose public fields, a static Write that appends them in a fixed order, and a static
 * Read that creates a new instance and consumes the same fields in the same order. Enumeration
 * classes wrap a single int with named constants, and their Write and Read move only that int, so
 * any value, named or not, survives a round trip. The three map classes subclass Dictionary, frame
 * their entries with a leading count, and hand each value to its record type's Write or Read.
 */
using System; 
using System.Collections.Generic; 


/// <summary>
/// Holds one integer strength per element, all four defaulting to 0.
/// </summary>
public class SElementPowerInfo { 

	public int elementFire;	//int elementFire 

	public int elementWater;	//int elementWater 

	public int elementWind;	//int elementWind 

	public int elementEarth;	//int elementEarth 


	public SElementPowerInfo() {
		elementFire = 0;
		elementWater = 0;
		elementWind = 0;
		elementEarth = 0;
	}


	/// <summary>
	/// Writes fire, water, wind and earth in that order, which differs from EElementType's
	/// numbering where water is 1 and fire is 2. Position in the stream, not the enum value,
	/// identifies each field.
	/// </summary>
	public static void Write(Packet os, SElementPowerInfo v) { 
		os.WriteInt(v.elementFire);
		os.WriteInt(v.elementWater);
		os.WriteInt(v.elementWind);
		os.WriteInt(v.elementEarth);
	}


	/// <summary>
	/// Allocates a new object, so v never refers to an instance the caller already holds.
	/// </summary>
	public static void Read(Packet ins, out SElementPowerInfo v) {
		v = new SElementPowerInfo();
		v.elementFire = ins.ReadInt();
		v.elementWater = ins.ReadInt();
		v.elementWind = ins.ReadInt();
		v.elementEarth = ins.ReadInt();
	}


} //end of class SElementPowerInfo 




/// <summary>
/// Wraps an element code; the constructor without arguments yields 0, which equals
/// eElementType_Invalid.
/// </summary>
public class EElementType { 
	private int _value; 

	public EElementType() { _value = 0;} 
	public EElementType(int v) { _value = v;} 

	public const int eElementType_Invalid = 0;	//无效值 
	public const int eElementType_Water = 1;	//水 
	public const int eElementType_Fire = 2;	//火 
	public const int eElementType_Wind = 3;	//风 
	public const int eElementType_Earth = 4;	//土 
	/// <summary>
	/// One past the last real element, so a loop from Water up to but excluding Max visits 1
	/// through 4.
	/// </summary>
	public const int eElementType_Max = 5;

	/// <summary>
	/// Only the wrapped int goes on the stream, so on the wire an enumeration field looks the same
	/// as a plain integer field.
	/// </summary>
	public static void Write(Packet ins , EElementType v) { ins.WriteInt(v._value); } 
	public static void Read(Packet os , out EElementType v) { v = new EElementType(); v._value = os.ReadInt(); } 
	public int Get() {return _value;} 
	/// <summary>
	/// Stores any int without a range check, so a value such as 9 is kept and later written as is.
	/// </summary>
	public void Set(int v) { _value = v;} 
	/// <summary>
	/// Returns the number in decimal, for example "3" for Wind, not the constant's name.
	/// </summary>
	public string GetString() { return _value.ToString() ;} 
} 

/// <summary>
/// Keys for per-player counters; named values run from 0 to 12, and eKeyType_End (13) is one past
/// the last.
/// </summary>
public class EKeyType { 
	private int _value; 

	public EKeyType() { _value = 0;} 
	public EKeyType(int v) { _value = v;} 

	public const int eKeyType_None = 0;
	public const int eKeyType_SendHope = 1;	//已转交希望 
	public const int eKeyType_DrawFreeCard = 2;	//抽卡免费次数 
	public const int eKeyType_PvpBuyNum = 3;	//PVP已购次数 
	public const int eKeyType_BossBuyNum = 4;	//BOSS已购次数 
	public const int eKeyType_CoinBuyNum = 5;	//购买金币次数 
	public const int eKeyType_HopeBuyNum = 6;	//购买希望次数 
	public const int eKeyType_IslandResetNum = 7;	//本日已重置的次数 
	public const int eKeyType_GoldDrawFreeCardCount = 8;	//本日已免费抽卡的次数 
	public const int eKeyType_MissionRereshNum = 9;	//本日剩余任务刷新次数 
	public const int eKeyType_VipRewardSweetNum = 10;	// vip领取奖励剩余次数 
	public const int eKeyType_TodayCompletedMission = 11;	//今天完成的任务 
	public const int eKeyType_send100Hope = 12;
	public const int eKeyType_End = 13;

	public static void Write(Packet ins , EKeyType v) { ins.WriteInt(v._value); } 
	public static void Read(Packet os , out EKeyType v) { v = new EKeyType(); v._value = os.ReadInt(); } 
	public int Get() {return _value;} 
	public void Set(int v) { _value = v;} 
	public string GetString() { return _value.ToString() ;} 
} 


/// <summary>
/// Unlike the other enumerations here, its first named value is 0, so the default constructor
/// yields eGoldCostType_BuyHope rather than an invalid marker.
/// </summary>
public class EGoldCostType { 
	private int _value; 

	public EGoldCostType() { _value = 0;} 
	public EGoldCostType(int v) { _value = v;} 

	public const int eGoldCostType_BuyHope = 0;	//购买希望 
	public const int eGoldCostType_ResetMap = 1;	//重置副本次数 
	public const int eGoldCostType_BuyPvp = 2;	//购买PVP 
	public const int eGoldCostType_BuyBoss = 3;	//BOSS次数购买 
	public const int eGoldCostType_ResetIsland = 4;	//金币购买岛屿重置次数 

	public static void Write(Packet ins , EGoldCostType v) { ins.WriteInt(v._value); } 
	public static void Read(Packet os , out EGoldCostType v) { v = new EGoldCostType(); v._value = os.ReadInt(); } 
	public int Get() {return _value;} 
	public void Set(int v) { _value = v;} 
	public string GetString() { return _value.ToString() ;} 
} 

public class SCompletedMissionInfo { 

	public vectorInt 	CompletedMissionVec;		//已完成的任务ID 


	/// <summary>
	/// Leaves CompletedMissionVec null; only Read assigns it.
	/// </summary>
	public SCompletedMissionInfo() {

	}


	public static void Write(Packet os, SCompletedMissionInfo v) { 
		vectorInt.Write(os, v.CompletedMissionVec);
	}


	public static void Read(Packet ins, out SCompletedMissionInfo v) {
		v = new SCompletedMissionInfo();
		// The field is passed as an out argument, so vectorInt.Read assigns the list straight into
		// it.
		vectorInt.Read(ins, out v.CompletedMissionVec);
	}


} //end of class SCompletedMissionInfo 

public class EOpreateType { 
	private int _value; 

	public EOpreateType() { _value = 0;} 
	public EOpreateType(int v) { _value = v;} 

	public const int eOpreateType_Invalid = 0;	//无效 
	public const int eOpreateType_Insert = 1;	//插入 
	public const int eOpreateType_Update = 2;	//更新 
	public const int eOpreateType_Delete = 3;	//删除 
	public const int eOpreateType_Max = 4;	//最大值 
	/// <summary>
	/// ACCEPT, COMMIT and CANCEL alias Insert, Update and Delete, so a read value of 2 matches both
	/// eOpreateType_Update and COMMIT.
	/// </summary>
	public const int ACCEPT = eOpreateType_Insert;
	public const int COMMIT = eOpreateType_Update;
	public const int CANCEL = eOpreateType_Delete;

	public static void Write(Packet ins , EOpreateType v) { ins.WriteInt(v._value); } 
	public static void Read(Packet os , out EOpreateType v) { v = new EOpreateType(); v._value = os.ReadInt(); } 
	public int Get() {return _value;} 
	public void Set(int v) { _value = v;} 
	public string GetString() { return _value.ToString() ;} 
} 

public class SMoneyInfo { 

	public uint 	coin;		//金币 

	public uint 	gold;		//元宝 


	public SMoneyInfo() {
		coin = 0;
		gold = 0;
	}


	/// <summary>
	/// Both amounts travel as unsigned ints, so they cannot hold negative balances, and Read must
	/// use ReadUint to match.
	/// </summary>
	public static void Write(Packet os, SMoneyInfo v) { 
		os.WriteUint(v.coin);
		os.WriteUint(v.gold);
	}


	public static void Read(Packet ins, out SMoneyInfo v) {
		v = new SMoneyInfo();
		v.coin = ins.ReadUint();
		v.gold = ins.ReadUint();
	}


} //end of class SMoneyInfo 

public class SAccountCreationData { 

	public string 	account = string.Empty;		//账户名 

	public string 	nickName = string.Empty;		//昵称 


	public SAccountCreationData() {
		account = "account";
		nickName = "nickName";
	}


	public static void Write(Packet os, SAccountCreationData v) { 
		os.WriteString(v.account);
		os.WriteString(v.nickName);
	}


	public static void Read(Packet ins, out SAccountCreationData v) {
		v = new SAccountCreationData();
		v.account = ins.ReadString();
		v.nickName = ins.ReadString();
	}


} //end of class SAccountCreationData 




/// <summary>
/// Named slots start at 5, codes 1 through 4 have no name here, and EEquipEnd (10) is one past
/// Weapon.
/// </summary>
public class EEquipmentPart { 
	private int _value; 

	public EEquipmentPart() { _value = 0;} 
	public EEquipmentPart(int v) { _value = v;} 

	public const int EEquipNull = 0;
	public const int EEquipCuirass = 5;	//护甲 
	public const int EEquipRing = 6;	//戒指 
	public const int EEquipArmor = 7;	//护手 
	public const int EEquipNecklace = 8;	//项链 
	public const int EEquipWeapon = 9;	//武器 
	public const int EEquipEnd = 10;	//结束 

	public static void Write(Packet ins , EEquipmentPart v) { ins.WriteInt(v._value); } 
	public static void Read(Packet os , out EEquipmentPart v) { v = new EEquipmentPart(); v._value = os.ReadInt(); } 
	public int Get() {return _value;} 
	public void Set(int v) { _value = v;} 
	public string GetString() { return _value.ToString() ;} 
} 


public class EBossAttackType { 
	private int _value; 

	public EBossAttackType() { _value = 0;} 
	public EBossAttackType(int v) { _value = v;} 

	public const int eBossAttackType_Invalid = 0;	//无效值 
	public const int eBossAttackType_One = 1;	//每人每日只有一个机会 
	public const int eBossAttackType_Two = 2;	//每日拥有两次打boss机会 
	public const int eBossAttackType_Three = 3;	//每日拥有三次打boss机会 
	public const int eBossAttackType_Max = 4;	//最大值 
	/// <summary>
	/// The eAttackType names alias One, Two and Three, so Normal equals 1 and Double equals 2.
	/// </summary>
	public const int eAttackType_Normal = eBossAttackType_One;
	public const int eAttackType_Double = eBossAttackType_Two;
	public const int eAttackType_Three = eBossAttackType_Three;

	public static void Write(Packet ins , EBossAttackType v) { ins.WriteInt(v._value); } 
	public static void Read(Packet os , out EBossAttackType v) { v = new EBossAttackType(); v._value = os.ReadInt(); } 
	public int Get() {return _value;} 
	public void Set(int v) { _value = v;} 
	public string GetString() { return _value.ToString() ;} 
} 

public class SVipInfo { 

	public int 	vipLevel;		//当前vip等级 

	public int 	vipExp;		//当前vip积分 

	public int 	vipGold;		//剩余vip可领取元宝次数 

	public int 	vipMaxLevel;		//当前vip奖励最大领取的等级 

	public int 	vipTimeout;		//vip过期时间 

	public int 	weekTime;		//领取上次vip奖励时间 

	public int 	lastCheckTime;

	public int 	summonCount;		//召唤灵兽次数 


	public SVipInfo() {
		vipLevel = 0;
		vipExp = 0;
		vipGold = 0;
		vipMaxLevel = 0;
		vipTimeout = 0;
		weekTime = 0;
		lastCheckTime = 0;
		summonCount = 0;
	}


	/// <summary>
	/// All eight fields are written as ints in declaration order, including time values such as
	/// vipTimeout, so those values must fit in 32 bits.
	/// </summary>
	public static void Write(Packet os, SVipInfo v) { 
		os.WriteInt(v.vipLevel);
		os.WriteInt(v.vipExp);
		os.WriteInt(v.vipGold);
		os.WriteInt(v.vipMaxLevel);
		os.WriteInt(v.vipTimeout);
		os.WriteInt(v.weekTime);
		os.WriteInt(v.lastCheckTime);
		os.WriteInt(v.summonCount);
	}


	public static void Read(Packet ins, out SVipInfo v) {
		v = new SVipInfo();
		v.vipLevel = ins.ReadInt();
		v.vipExp = ins.ReadInt();
		v.vipGold = ins.ReadInt();
		v.vipMaxLevel = ins.ReadInt();
		v.vipTimeout = ins.ReadInt();
		v.weekTime = ins.ReadInt();
		v.lastCheckTime = ins.ReadInt();
		v.summonCount = ins.ReadInt();
	}


} //end of class SVipInfo 

public class MonsterDataMap : Dictionary< int, SMonsterPrototype> { 

	public MonsterDataMap() {
	}


	/// <summary>
	/// Frames the map as a count followed by key/value pairs; two entries produce count 2, key,
	/// record, key, record. Dictionary enumeration order is not guaranteed, but Read does not
	/// depend on it.
	/// </summary>
	public static void Write(Packet os, MonsterDataMap v) { 
		os.WriteInt(v.Count);
		foreach (KeyValuePair<int, SMonsterPrototype> kvp in v) { 
			os.WriteInt(kvp.Key);
			SMonsterPrototype.Write(os, kvp.Value);
		} 
	}


	public static void Read(Packet ins, out MonsterDataMap v) {
		v = new MonsterDataMap();
		// A count of 0 or less skips the loop and yields an empty map.
		int length0 =ins.ReadInt();
		for (int i0 =0; i0 < length0; ++i0) {
			int key =ins.ReadInt();
			SMonsterPrototype value;
			SMonsterPrototype.Read( ins, out value);
			// Add throws ArgumentException if the stream repeats a key, whereas the indexer would
			// overwrite the earlier entry.
			v.Add(key, value);
		}
	}


} //end of class MonsterDataMap 

public class SBattlesData { 

	public int 	ID;		//战斗ID 

	public int 	CombatID;		//战斗类型ID 

	public vectorInt 	MonsterIDVec;		//怪物ID 

	public int 	nextWave;		//下一波怪物ID 

	public int 	type;		//战斗(type)类型 

	public int 	bossID;		//bossID 

	public int 	bossMID;		//bossMID 


	/// <summary>
	/// Only ID is set explicitly, and MonsterIDVec stays null until Read assigns it.
	/// </summary>
	public SBattlesData() {
		ID = 0;
	}


	public static void Write(Packet os, SBattlesData v) { 
		os.WriteInt(v.ID);
		os.WriteInt(v.CombatID);
		// The vector sits between CombatID and nextWave, so vectorInt's own framing decides where
		// nextWave begins in the stream.
		vectorInt.Write(os, v.MonsterIDVec);
		os.WriteInt(v.nextWave);
		os.WriteInt(v.type);
		os.WriteInt(v.bossID);
		os.WriteInt(v.bossMID);
	}


	public static void Read(Packet ins, out SBattlesData v) {
		v = new SBattlesData();
		v.ID = ins.ReadInt();
		v.CombatID = ins.ReadInt();
		vectorInt.Read(ins, out v.MonsterIDVec);
		v.nextWave = ins.ReadInt();
		v.type = ins.ReadInt();
		v.bossID = ins.ReadInt();
		v.bossMID = ins.ReadInt();
	}


} //end of class SBattlesData 

public class BattleDataMap : Dictionary< int, SBattlesData> { 

	public BattleDataMap() {
	}


	/// <summary>
	/// Uses the same count-then-pairs framing as MonsterDataMap, with SBattlesData records as
	/// values.
	/// </summary>
	public static void Write(Packet os, BattleDataMap v) { 
		os.WriteInt(v.Count);
		foreach (KeyValuePair<int, SBattlesData> kvp in v) { 
			os.WriteInt(kvp.Key);
			SBattlesData.Write(os, kvp.Value);
		} 
	}


	public static void Read(Packet ins, out BattleDataMap v) {
		v = new BattleDataMap();
		int length0 =ins.ReadInt();
		for (int i0 =0; i0 < length0; ++i0) {
			int key =ins.ReadInt();
			SBattlesData value;
			SBattlesData.Read( ins, out value);
			v.Add(key, value);
		}
	}


} //end of class BattleDataMap 

public class SSkillPrototype { 

	public int 	ID;		//技能ID 

	public string 	Name = string.Empty;		//The name of skill. 

	public string 	BundleName = string.Empty;		//The resource name of skill. 

	public int 	Level;		//技能等级 

	public string 	Des = string.Empty;		//技能描述 

	public int 	UseType;		//技能使用类型 

	public int 	SkillType;		//技能类型 

	public int 	SubType;		//技能类型细分 

	public int 	SkillAttribute;		//技能加成类型 

	public float 	Para1;		//技能参数1 

	public float 	Para2;		//技能参数2 

	public float 	Time;		//持续时间 

	public int 	upgradeCost;		//升级消耗的技能点 

	public int 	activeType;		//buff激活条件 

	public float 	buffType;		//buff类型 

	public float 	effectCount;		//生效的次数 

	public float 	effectTime;		//生效时间 

	public int 	did;		//装备ID 

	public int 	materialNum;		//升级消耗材料数 

	public int 	nextLevel;		//下一级技能id 

	public int 	hintNum;		//下一级分段提示ID 


	public SSkillPrototype() {
		ID = 0;
	}


	/// <summary>
	/// Mixes ints, strings and floats. buffType, effectCount and effectTime are floats, so Read
	/// must call ReadFloat for them even though the neighbouring activeType is an int.
	/// </summary>
	public static void Write(Packet os, SSkillPrototype v) { 
		os.WriteInt(v.ID);
		os.WriteString(v.Name);
		os.WriteString(v.BundleName);
		os.WriteInt(v.Level);
		os.WriteString(v.Des);
		os.WriteInt(v.UseType);
		os.WriteInt(v.SkillType);
		os.WriteInt(v.SubType);
		os.WriteInt(v.SkillAttribute);
		os.WriteFloat(v.Para1);
		os.WriteFloat(v.Para2);
		os.WriteFloat(v.Time);
		os.WriteInt(v.upgradeCost);
		os.WriteInt(v.activeType);
		os.WriteFloat(v.buffType);
		os.WriteFloat(v.effectCount);
		os.WriteFloat(v.effectTime);
		os.WriteInt(v.did);
		os.WriteInt(v.materialNum);
		os.WriteInt(v.nextLevel);
		os.WriteInt(v.hintNum);
	}


	/// <summary>
	/// Fills every one of the twenty-one fields, replacing the constructor's ID of 0.
	/// </summary>
	public static void Read(Packet ins, out SSkillPrototype v) {
		v = new SSkillPrototype();
		v.ID = ins.ReadInt();
		v.Name = ins.ReadString();
		v.BundleName = ins.ReadString();
		v.Level = ins.ReadInt();
		v.Des = ins.ReadString();
		v.UseType = ins.ReadInt();
		v.SkillType = ins.ReadInt();
		v.SubType = ins.ReadInt();
		v.SkillAttribute = ins.ReadInt();
		v.Para1 = ins.ReadFloat();
		v.Para2 = ins.ReadFloat();
		v.Time = ins.ReadFloat();
		v.upgradeCost = ins.ReadInt();
		v.activeType = ins.ReadInt();
		v.buffType = ins.ReadFloat();
		v.effectCount = ins.ReadFloat();
		v.effectTime = ins.ReadFloat();
		v.did = ins.ReadInt();
		v.materialNum = ins.ReadInt();
		v.nextLevel = ins.ReadInt();
		v.hintNum = ins.ReadInt();
	}


} //end of class SSkillPrototype 

public class SkillDataMap : Dictionary< int, SSkillPrototype> { 

	public SkillDataMap() {
	}


	/// <summary>
	/// The key is written apart from the record, so nothing here forces a key to equal its value's
	/// ID field.
	/// </summary>
	public static void Write(Packet os, SkillDataMap v) { 
		os.WriteInt(v.Count);
		foreach (KeyValuePair<int, SSkillPrototype> kvp in v) { 
			os.WriteInt(kvp.Key);
			SSkillPrototype.Write(os, kvp.Value);
		} 
	}


	public static void Read(Packet ins, out SkillDataMap v) {
		v = new SkillDataMap();
		int length0 =ins.ReadInt();
		for (int i0 =0; i0 < length0; ++i0) {
			int key =ins.ReadInt();
			SSkillPrototype value;
			SSkillPrototype.Read( ins, out value);
			v.Add(key, value);
		}
	}


} //end of class SkillDataMap 

public class SModelPrototype { 

	public int 	ID;		//模型ID 

	public float 	ATkTime;

	public float 	MovementAnimSpeed;		//模型移动速度 

	public string 	Name = string.Empty;


	public SModelPrototype() {
		ID = 0;
	}


	/// <summary>
	/// Writes Name second, ahead of ATkTime and MovementAnimSpeed, although it is declared last;
	/// Read follows the stream order, not the declaration order.
	/// </summary>
	public static void Write(Packet os, SModelPrototype v) { 
		os.WriteInt(v.ID);
		os.WriteString(v.Name);
		os.WriteFloat(v.ATkTime);
		os.WriteFloat(v.MovementAnimSpeed);
	}


	public static void Read(Packet ins, out SModelPrototype v) {
		v = new SModelPrototype();
		v.ID = ins.ReadInt();
		v.Name = ins.ReadString();
		v.ATkTime = ins.ReadFloat();
		v.MovementAnimSpeed = ins.ReadFloat();
	}


} //end of class SModelPrototype 




/// <summary>
/// The nonzero values 1, 2 and 4 each occupy a separate bit of the int.
/// </summary>
public class ECardStarType { 
	private int _value; 

	public ECardStarType() { _value = 0;} 
	public ECardStarType(int v) { _value = v;} 

	public const int eCardStarType_none = 0;	//0 
	public const int eCardStarType_event = 1;	//1 
	public const int eCardStarType_boss = 2;	//2 
	public const int eCardStarType_pvp = 4;	//4 

	public static void Write(Packet ins , ECardStarType v) { ins.WriteInt(v._value); } 
	public static void Read(Packet os , out ECardStarType v) { v = new ECardStarType(); v._value = os.ReadInt(); } 
	public int Get() {return _value;} 
	public void Set(int v) { _value = v;} 
	public string GetString() { return _value.ToString() ;} 
} 

/// <summary>
/// Values start at 1, so the default constructor's 0 matches no named card type.
/// </summary>
public class ECardType { 
	private int _value; 

	public ECardType() { _value = 0;} 
	public ECardType(int v) { _value = v;} 

	public const int eCard_Exp = 1;	//1 
	public const int eCard_Coin = 2;	//2 
	public const int eCard_Gold = 3;	//3 
	public const int eCard_ATK = 4;	//4 
	public const int eCard_DEF = 5;	//5 
	public const int eCard_Con = 6;	//6 
	public const int eCard_Cure = 7;	//7 
	public const int eCard_Joker = 8;	//8 

	public static void Write(Packet ins , ECardType v) { ins.WriteInt(v._value); } 
	public static void Read(Packet os , out ECardType v) { v = new ECardType(); v._value = os.ReadInt(); } 
	public int Get() {return _value;} 
	public void Set(int v) { _value = v;} 
	public string GetString() { return _value.ToString() ;} 
} 
