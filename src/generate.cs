/// <summary>
/// Defines the records exchanged through a Packet: an int-backed wrapper for account first-time
/// flags, the account detail record, month card state and a monster prototype. Each class pairs a
/// static Write with a static Read that visit the same fields in the same order and at the same
/// widths. Read always builds a fresh instance, so constructor defaults last only until the stream
/// values overwrite them. Nested records such as SElementPowerInfo and SCompletedMissionInfo are
/// written and read through their own Write and Read at fixed points in the sequence.
/// </summary>
public class EAccountFirstFlagType
{
	/// <summary>
	/// Values start at 1, not 0. GetString subtracts eAccountFirstFlagType_Cardbag to index
	/// enumstrings, so new constants must stay consecutive and be appended to the array in the same
	/// order.
	/// </summary>
	public const int eAccountFirstFlagType_Cardbag = 1;
	 //卡包功能首次开启flag
	public const int eAccountFirstFlagType_Temp = 2;
	
	/// <summary>
	/// Holds any int, including one read from a packet that matches no constant; nothing here
	/// validates it.
	/// </summary>
	private int _value;
	
	public EAccountFirstFlagType()
	{
		_value = 0;
	}
	
	public EAccountFirstFlagType(int v)
	{
		this._value = v;
	}
	
	/// <summary>
	/// Indexed by value minus 1: value 1 maps to index 0 and value 2 maps to index 1.
	/// </summary>
	public static readonly string[] enumstrings =
	{
		"eAccountFirstFlagType_Cardbag",
		"eAccountFirstFlagType_Temp",
	};	
	
	/// <summary>
	/// Only the raw int goes on the wire, so the field takes the same four-byte slot as a plain
	/// WriteInt.
	/// </summary>
	public static void Write( Packet ins, EAccountFirstFlagType v )
	{
		ins.WriteInt(v._value);
	}	
	
	public static void Read( Packet os, out EAccountFirstFlagType v )
	{
		v = new EAccountFirstFlagType();
		// The value is stored as read, with no range check; out-of-range values surface only as
		// "Unknown Error" from GetString.
		v._value = os.ReadInt();
	}
	
	public int Get()
	{
		return _value;
	}
	
	public void Set(int v)
	{
		_value = v;
	}
	
	public string GetString()
	{
		// Both bounds are checked before indexing. For value 2, 2 - 1 = 1 is below the length of
		// 2, which gives "eAccountFirstFlagType_Temp". Values 0 and 3 fail the test and fall
		// through.
		if( _value >= eAccountFirstFlagType_Cardbag && _value - eAccountFirstFlagType_Cardbag < enumstrings.Length )
		{
			return enumstrings[_value - eAccountFirstFlagType_Cardbag];
		}
		return "Unknown Error";
	}
}

//服务器发送给的账户信息
public class SAccountDetailInfo
{
	 //账户信息
	public long ID;
	public string nickname = string.Empty;
	public uint exp;
	public uint nextexp;
	public uint level;
	public uint tutorial;
	public int mission;
	public int hardMission;
	public uint energy;
	public ulong lastupdateEnergy;
	public int skillPoint;
	public ulong lastUpdateSkillPoint;
	public int popularity;
	public int soul;
	public int crystal;
	public ulong createTime;
	public int pvenum;
	public int pveNumHard;
	public int pvpcontinuewin;
	public int pvpWinNum;
	public int dailyResetTime;
	public int pvpNextTime;
	public int pvpMoney;
	public int energyStone;
	public int eventPoint;
	public int eventMapID;
	public int bossScore;
	public long pvplastWintime;
	public uint firstflag;
	public SElementPowerInfo elementPower;
	public string friendcode = string.Empty;
	public string friendreferrer = string.Empty;
	public uint usedfriendcodecount;
	public uint coderewardlvl;
	public int bossEnergy;
	public uint bossEnergyTime;
	public int bossRandNum;
	public int honor;
	public SCompletedMissionInfo playerCompletedMissionData;
	public int pvpMoneyTime;
	public int pvpMoneyLeft;
	public int pvpRank;
	public long pvpRankID;
	public int pvpLeftNum;
	public int bossLeftNum;
	public bool isFirstCharged;
	public bool isGotten;
	
	/// <summary>
	/// These defaults (level 1, tutorial 1, energy 1, skillPoint 10, pvpRank -1) matter only for
	/// objects built locally, because Read replaces every field.
	/// </summary>
	public SAccountDetailInfo()
	{
		ID = 0;
		exp = 0;
		nextexp = 0;
		level = 1;
		tutorial = 1;
		mission = 0;
		hardMission = 0;
		energy = 1;
		lastupdateEnergy = 0;
		skillPoint = 10;
		lastUpdateSkillPoint = 0;
		popularity = 0;
		soul = 0;
		crystal = 0;
		createTime = 0;
		pvenum = 0;
		pveNumHard = 0;
		pvpcontinuewin = 0;
		pvpWinNum = 0;
		dailyResetTime = 0;
		pvpNextTime = 0;
		pvpMoney = 0;
		energyStone = 0;
		eventPoint = 0;
		eventMapID = 0;
		bossScore = 0;
		pvplastWintime = 0;
		firstflag = 0;
		usedfriendcodecount = 0;
		coderewardlvl = 0;
		bossEnergy = 0;
		bossEnergyTime = 0;
		bossRandNum = 0;
		honor = 0;
		pvpMoneyTime = 0;
		pvpMoneyLeft = 0;
		pvpRank = -1;
		pvpRankID = 0;
		pvpLeftNum = 0;
		bossLeftNum = 0;
		isFirstCharged = false;
		isGotten = false;
	}
	
	/// <summary>
	/// The order and widths here are the wire layout. ID and pvplastWintime take WriteLong, the
	/// three time fields take WriteUint64, and several counters take WriteUint rather than
	/// WriteInt. Read must mirror each choice.
	/// </summary>
	public static void Write( Packet os, SAccountDetailInfo v )
	{	
		os.WriteLong(v.ID);
		os.WriteString(v.nickname);
		os.WriteUint(v.exp);
		os.WriteUint(v.nextexp);
		os.WriteUint(v.level);
		os.WriteUint(v.tutorial);
		os.WriteInt(v.mission);
		os.WriteInt(v.hardMission);
		os.WriteUint(v.energy);
		os.WriteUint64(v.lastupdateEnergy);
		os.WriteInt(v.skillPoint);
		os.WriteUint64(v.lastUpdateSkillPoint);
		os.WriteInt(v.popularity);
		os.WriteInt(v.soul);
		os.WriteInt(v.crystal);
		os.WriteUint64(v.createTime);
		os.WriteInt(v.pvenum);
		os.WriteInt(v.pveNumHard);
		os.WriteInt(v.pvpcontinuewin);
		os.WriteInt(v.pvpWinNum);
		os.WriteInt(v.dailyResetTime);
		os.WriteInt(v.pvpNextTime);
		os.WriteInt(v.pvpMoney);
		os.WriteInt(v.energyStone);
		os.WriteInt(v.eventPoint);
		os.WriteInt(v.eventMapID);
		os.WriteInt(v.bossScore);
		os.WriteLong(v.pvplastWintime);
		os.WriteUint(v.firstflag);
		// The nested record sits mid-stream, so any change to the layout of SElementPowerInfo
		// shifts every field written after it.
		SElementPowerInfo.Write( os, v.elementPower );
		os.WriteString(v.friendcode);
		os.WriteString(v.friendreferrer);
		os.WriteUint(v.usedfriendcodecount);
		os.WriteUint(v.coderewardlvl);
		os.WriteInt(v.bossEnergy);
		os.WriteUint(v.bossEnergyTime);
		os.WriteInt(v.bossRandNum);
		os.WriteInt(v.honor);
		SCompletedMissionInfo.Write( os, v.playerCompletedMissionData );
		os.WriteInt(v.pvpMoneyTime);
		os.WriteInt(v.pvpMoneyLeft);
		os.WriteInt(v.pvpRank);
		os.WriteLong(v.pvpRankID);
		os.WriteInt(v.pvpLeftNum);
		os.WriteInt(v.bossLeftNum);
		os.WriteBool(v.isFirstCharged);
		os.WriteBool(v.isGotten);
	}	
	
	/// <summary>
	/// Mirrors Write step by step. One field out of place, or read at the wrong width, misaligns
	/// every later value.
	/// </summary>
	public static void Read( Packet ins, out SAccountDetailInfo v )
	{
		v = new SAccountDetailInfo();
		v.ID = ins.ReadLong();
		v.nickname = ins.ReadString();
		v.exp = ins.ReadUint();
		v.nextexp = ins.ReadUint();
		v.level = ins.ReadUint();
		v.tutorial = ins.ReadUint();
		v.mission = ins.ReadInt();
		v.hardMission = ins.ReadInt();
		v.energy = ins.ReadUint();
		v.lastupdateEnergy = ins.ReadUint64();
		v.skillPoint = ins.ReadInt();
		v.lastUpdateSkillPoint = ins.ReadUint64();
		v.popularity = ins.ReadInt();
		v.soul = ins.ReadInt();
		v.crystal = ins.ReadInt();
		v.createTime = ins.ReadUint64();
		v.pvenum = ins.ReadInt();
		v.pveNumHard = ins.ReadInt();
		v.pvpcontinuewin = ins.ReadInt();
		v.pvpWinNum = ins.ReadInt();
		v.dailyResetTime = ins.ReadInt();
		v.pvpNextTime = ins.ReadInt();
		v.pvpMoney = ins.ReadInt();
		v.energyStone = ins.ReadInt();
		v.eventPoint = ins.ReadInt();
		v.eventMapID = ins.ReadInt();
		v.bossScore = ins.ReadInt();
		v.pvplastWintime = ins.ReadLong();
		v.firstflag = ins.ReadUint();
		// The out argument replaces the elementPower field with whatever SElementPowerInfo.Read
		// produces.
		SElementPowerInfo.Read( ins, out v.elementPower );
		v.friendcode = ins.ReadString();
		v.friendreferrer = ins.ReadString();
		v.usedfriendcodecount = ins.ReadUint();
		v.coderewardlvl = ins.ReadUint();
		v.bossEnergy = ins.ReadInt();
		v.bossEnergyTime = ins.ReadUint();
		v.bossRandNum = ins.ReadInt();
		v.honor = ins.ReadInt();
		// This nested read must occur between honor and pvpMoneyTime, matching its position in
		// Write.
		SCompletedMissionInfo.Read( ins, out v.playerCompletedMissionData );
		v.pvpMoneyTime = ins.ReadInt();
		v.pvpMoneyLeft = ins.ReadInt();
		v.pvpRank = ins.ReadInt();
		v.pvpRankID = ins.ReadLong();
		v.pvpLeftNum = ins.ReadInt();
		v.bossLeftNum = ins.ReadInt();
		v.isFirstCharged = ins.ReadBool();
		v.isGotten = ins.ReadBool();
	}	
}
// 月卡信息
public class SMonthCardInfo
{
	 // 剩余时间（s）
	public int monthCardTimeout;
	 // 上次检查时间
	public int lastCheckTime;
	
	
	public SMonthCardInfo()
	{
		monthCardTimeout = 0;
		lastCheckTime = 0;
	}
	
	/// <summary>
	/// Two ints in a fixed order, timeout first, then last check time, and Read consumes them in
	/// that same order.
	/// </summary>
	public static void Write( Packet os, SMonthCardInfo v )
	{	
		os.WriteInt(v.monthCardTimeout);
		os.WriteInt(v.lastCheckTime);
	}	
	
	public static void Read( Packet ins, out SMonthCardInfo v )
	{
		v = new SMonthCardInfo();
		v.monthCardTimeout = ins.ReadInt();
		v.lastCheckTime = ins.ReadInt();
	}	
}
//怪物原型信息
public class SMonsterPrototype
{	
	public int ID;
	 // ID (对应目标卡的monster组)
	public int cardID;
	public string name = string.Empty;
	 // 名字
	public int Level;
	 // 等级
	public float proportion;
	 // 基础值比例（百分比整数）
	public long hp;
	 // 生命值（怪物1-5每个属性的克数）
	public int atk;
	 // 攻击
	public int def;
	 // 防御
	public int luck;
	 // 幸运值
	public int skillID;
	public int debris;
	 // 掉落的碎片数
	public int firstRound;
	 // 最大首回合属性爆击点数
	public int everyRound;
	 // 最大子回合属性爆击点数
	public int weaknesses;
	 // 弱点属性类型（eElementType）
	public int did;
	 // 掉落的物品ID（道具组）
	
	
	public SMonsterPrototype()
	{
		// Only ID is set here. The other numeric fields keep their zero defaults, and name keeps
		// its empty-string initializer.
		ID = 0;
	}
	
	/// <summary>
	/// The layout mixes widths: proportion goes out as a float and hp as a long, between int
	/// fields. Read must use the matching calls at the same positions.
	/// </summary>
	public static void Write( Packet os, SMonsterPrototype v )
	{	
		os.WriteInt(v.ID);
		os.WriteInt(v.cardID);
		os.WriteString(v.name);
		os.WriteInt(v.Level);
		os.WriteFloat(v.proportion);
		os.WriteLong(v.hp);
		os.WriteInt(v.atk);
		os.WriteInt(v.def);
		os.WriteInt(v.luck);
		os.WriteInt(v.skillID);
		os.WriteInt(v.debris);
		os.WriteInt(v.firstRound);
		os.WriteInt(v.everyRound);
		os.WriteInt(v.weaknesses);
		os.WriteInt(v.did);
	}	
	
	/// <summary>
	/// Consumes fields in exactly the order Write emits them, from ID through did.
	/// </summary>
	public static void Read( Packet ins, out SMonsterPrototype v )
	{
		v = new SMonsterPrototype();
		v.ID = ins.ReadInt();
		v.cardID = ins.ReadInt();
		v.name = ins.ReadString();
		v.Level = ins.ReadInt();
		v.proportion = ins.ReadFloat();
		v.hp = ins.ReadLong();
		v.atk = ins.ReadInt();
		v.def = ins.ReadInt();
		v.luck = ins.ReadInt();
		v.skillID = ins.ReadInt();
		v.debris = ins.ReadInt();
		v.firstRound = ins.ReadInt();
		v.everyRound = ins.ReadInt();
		v.weaknesses = ins.ReadInt();
		v.did = ins.ReadInt();
	}	
}
