/*
 * Wraps each int-coded enumeration (mine hole visibility, produced fruit kind, squad level, squad
 * status, system mail kind, system message kind and card array slot) in its own class that pairs
 * named int constants with one private _value. Every class moves that value through Packet the
 * same way: Write emits it with WriteInt, and Read builds a new instance and fills it with
 * ReadInt, so sender and receiver must handle fields in the same order. Nothing checks _value
 * against the listed constants, so any int set or read is kept as is. The parameterless
 * constructor stores 0, which is the first constant listed in every class.
 */
using UnityEngine;

/// <summary>
/// Visibility flag for a mine hole, 0 for private and 1 for public, with Get and Set giving direct
/// access to the raw int.
/// </summary>
public class EMineHoleType
{
	public const int eMineHole_private								= 0;// 非公开	
	public const int eMineHole_public								= 1;// 公开

	private int _value;
	/// <summary>
	/// A default instance holds 0, which matches eMineHole_private, so an unset value counts as
	/// non-public.
	/// </summary>
	public	EMineHoleType()					{ _value = 0; }
	public	EMineHoleType(int v)          	{ _value = v; }

	/// <summary>
	/// Reads v._value directly, so passing a null v throws a NullReferenceException before anything
	/// is written.
	/// </summary>
	public static void	Write(Packet ins, EMineHoleType v)  { ins.WriteInt(v._value);	}
	/// <summary>
	/// Replaces the out argument with a fresh object instead of filling an existing one, so other
	/// references to the caller's old instance keep their old value.
	/// </summary>
	public static void	Read(Packet os, out	EMineHoleType v) {	v = new EMineHoleType(); v._value = os.ReadInt();	}
	public int					Get()									{	return _value;	}
	public void					Set(int v)								{	_value = v;		}
	/// <summary>
	/// Returns the number as decimal text, so a public hole gives "1" rather than the constant's
	/// name.
	/// </summary>
	public string				GetString()								{	return _value.ToString();	}
};

//当小队产生道具的类型
public class EMineHoleProduceType
{
	public const int eMineHole_Produce_attack_DevilFruit			= 0;// 产生的魔道果实为攻击果实
	public const int eMineHole_Produce_defend_DevilFruit			= 1;// 产生的魔道果实为防御魔道果实
	public const int eMineHole_Produce_hp_DevilFruit				= 2;// 产生的魔道果实为生命魔道果实

	private int _value;
	/// <summary>
	/// A default instance holds 0, which is the attack fruit kind.
	/// </summary>
	public	EMineHoleProduceType()					{ _value = 0; }
	public	EMineHoleProduceType(int v)          	{ _value = v; }

	public static void	Write(Packet ins, EMineHoleProduceType v)  { ins.WriteInt(v._value);	}
	/// <summary>
	/// Stores whatever int arrives, so a value such as 3 is kept even though only 0 to 2 are named.
	/// </summary>
	public static void	Read(Packet os, out	EMineHoleProduceType v) {	v = new EMineHoleProduceType(); v._value = os.ReadInt();	}
	public int					Get()									{	return _value;	}
	public void					Set(int v)								{	_value = v;		}
	public string				GetString()								{	return _value.ToString();	}
};

//小队的级别
public class EMineHoleLevel
{
	public const int eMineHoleLow									= 0;// 低级小队	
	public const int eMidiumHole									= 1;// 中级小队	
	public const int eMaxHole										= 2;// 高级小队	

	private int _value;
	/// <summary>
	/// A default instance holds 0, which is the low squad level.
	/// </summary>
	public	EMineHoleLevel()					{ _value = 0; }
	public	EMineHoleLevel(int v)          	{ _value = v; }

	public static void	Write(Packet ins, EMineHoleLevel v)  { ins.WriteInt(v._value);	}
	public static void	Read(Packet os, out	EMineHoleLevel v) {	v = new EMineHoleLevel(); v._value = os.ReadInt();	}
	public int					Get()									{	return _value;	}
	public void					Set(int v)								{	_value = v;		}
	public string				GetString()								{	return _value.ToString();	}
};

//小队的状态
public class EMineHoleStatus
{
	public const int eMineHoleStatus_begin							= 0;// 初始
	public const int eMineHoleStatus_robot							= 1;// 机器人
	public const int eMineHoleStatus_Player							= 2;// 玩家

	private int _value;
	/// <summary>
	/// A default instance holds 0, the initial status, which is neither robot nor player.
	/// </summary>
	public	EMineHoleStatus()					{ _value = 0; }
	public	EMineHoleStatus(int v)          	{ _value = v; }

	public static void	Write(Packet ins, EMineHoleStatus v)  { ins.WriteInt(v._value);	}
	public static void	Read(Packet os, out	EMineHoleStatus v) {	v = new EMineHoleStatus(); v._value = os.ReadInt();	}
	public int					Get()									{	return _value;	}
	public void					Set(int v)								{	_value = v;		}
	public string				GetString()								{	return _value.ToString();	}
};

public class ESystemMailType
{
	/// <summary>
	/// Mail kind codes are not contiguous; Read and Set accept any int, including codes that match
	/// no constant.
	/// </summary>
	public const int eSysMail_None = 0 ;	// 发送系统邮件的类型
	public const int eSysMail_AddFriend = 1 ;
	public const int eSysMail_RefuseFriend = 2 ;
	public const int eSysMail_DeleteFriend = 3 ;
	public const int eSysMail_UseFriendCard = 4 ;
	public const int eSysMail_FinalKillBoss = 5 ;
	public const int eSysMail_KillBossReward = 6 ;	//击杀boss的最后一刀奖励
	public const int eSysMail_KillBossReward_Top = 7 ;	// 只击杀boss有奖
	/// <summary>
	/// Codes 8 and 9 are skipped, so the numbering jumps from eSysMail_KillBossReward_Top at 7 to
	/// eSysMail_CreateRaidBoss at 10; an incoming 8 or 9 decodes without error but matches no
	/// listed kind.
	/// </summary>
	public const int eSysMail_CreateRaidBoss = 10;	// 创建raidBoss
	public const int eSysMail_Tournament = 11;	// 锦标赛奖励
	public const int eSysMail_Event = 12;	// Event奖励
	public const int eSysMail_EventPointReward = 13;	// EventPoint奖励
	public const int eSysMail_Redeem = 14;	// 兑换码

	public const int eSysMail_Achievement = 15;	// 成就达成后
	public const int eSysMail_FirstRecharge = 16;	// 玩家第一次充值
	public const int eSysMail_TotalRecharge = 17;	// 累计充值
	public const int eSysMail_Vip = 18;	// VIP
	public const int eSysMail_TournamentPointReward = 19;	// PointReward奖励
	public const int eSysMail_FriendCodeLvlReward = 20;	// 朋友邀请码等级奖励
	public const int eSysMail_FriendCodeCountlReward = 21;	// 朋友邀请码人数奖励
	public const int eSysMail_PlaynomicsReward = 22;	// Playnomics 奖励
	public const int eSysMail_MobageReward = 23;	// Mobage balance 奖励
	public const int eSysMail_FriendInviteReward = 24;	// 好友邀请受邀者
	public const int eSysMail_FriendInviteSuccess = 25;	// 好友邀请邀请者

	public const int eSysMail_MissionReward = 26;		// Mission福利奖
	public const int eSysMail_BossRevengeReward = 27;		// Boss复仇奖
	public const int eSysMail_ActivityReward = 28;		// 运营活动奖
	public const int eSysMail_WorldBossRankReward = 29;		// 世界boss击杀排行榜奖
	public const int eSysMail_dayreward_serial = 30;		// 每日签到奖
	/// <summary>
	/// Has its own code, 31, next to eSysMail_dayreward_serial at 30, even though both carry the
	/// same description.
	/// </summary>
	public const int eSysMail_dayreward_accumulate = 31;		// 每日签到奖
	public const int eSysMail_levelupReward = 32;		// 升级奖励
	public const int eSysMail_fastEndCard = 33;			// 通通卡片战斗 战斗中退出 返还卡牌经验

	public const int eSysMail_MineHoleInvite = 34;			// 团队邀请
	public const int eSysMail_AgreeMineHoleInvite = 35;			// 团队邀请回复

	public const int eSysMail_MonthCard_gold = 36;			// 新月卡仙石奖励

	public const int eSysMail_FriendExpeditionReward = 37;	// 好友远征奖励
				
	private int _value;
	public	ESystemMailType()					{ _value = 0; }
	public	ESystemMailType(int v)          	{ _value = v; }

	public static void	Write(Packet ins, ESystemMailType v)  { ins.WriteInt(v._value);	}
	public static void	Read(Packet os, out	ESystemMailType v) {	v = new ESystemMailType(); v._value = os.ReadInt();	}	
	public int					Get()									{	return _value;	}
	public void					Set(int v)								{	_value = v;		}
	public string				GetString()								{	return _value.ToString();	}
};

public class ESystemMsgType
{
	/// <summary>
	/// Message kind codes run without gaps from 0 to 12.
	/// </summary>
	public const int eSysMsg_None = 0 ;					// 显示内容的类别

	public const int eSysMsg_SummonRareCard = 1 ;		// 玩家通过召唤得到稀有卡片 SSS SS S
	public const int eSysMsg_CardLevelUP = 2 ;			// 玩家通过召唤,化解,升级等将宠物等级提升到一定的值
	public const int eSysMsg_TenVictor_Arena = 3;		// 天梯军团连续胜利10场
	public const int eSysMsg_Championship_Arena = 4 ;	// 天梯军团排名冠军
	public const int eSysMsg_Championship_Activity = 5 ; // 玩家获得了剧情活动排行榜的第一名
	public const int eSysMsg_MissionBegin_Mission = 6 ;		// 福利任务开始
	public const int eSysMsg_MissionEndTime_Mission = 7 ;		// 福利任务结束前x小时
	public const int eSysMsg_MissionEndPercentage_Mission = 8 ;		// 福利任务结束时完成度达到x%（最高完成度达成者抽取x名）
	public const int eSysMsg_getCard_RaidBoss = 9;		// raid boss掉落卡片
	public const int eSysMsg_worldboss_begin = 10;	// 世界boss 开始(召唤或复活)
	public const int eSysMsg_worldboss_will_dead = 11; // 世界boss 即将消失 给予最后的机会把boss打死
	public const int eSysMsg_worldboss_end 		= 12;	// 世界boss结束

	private int _value;
	public	ESystemMsgType()					{ _value = 0; }
	public	ESystemMsgType(int v)          	{ _value = v; }

	public static void	Write(Packet ins, ESystemMsgType v)  { ins.WriteInt(v._value);	}
	public static void	Read(Packet os, out	ESystemMsgType v) {	v = new ESystemMsgType(); v._value = os.ReadInt();	}
	public int					Get()									{	return _value;	}
	public void					Set(int v)								{	_value = v;		}
	public string				GetString()								{	return _value.ToString();	}
};

public class ECardArrayType
{
	
		/// <summary>
		/// Slots 1 to 4 are the numbered card arrays and 5 is the defence array.
		/// </summary>
		public const int eCardArrayType_None 			= 0;
		public const int eCardArrayType_CardArray1 		= 1;
		public const int eCardArrayType_CardArray2 		= 2;
		public const int eCardArrayType_CardArray3 		= 3;
		public const int eCardArrayType_CardArray4		= 4;
		public const int eCardArrayType_CardArrayDef	= 5;

		/// <summary>
		/// Each mine defence array has the code 5 plus its mine number, for example Mine1Def is 6,
		/// Mine3Def is 8 and Mine10Def is 15.
		/// </summary>
		public const int eCardArrayType_CardArrayMine1Def	= 6;
		public const int eCardArrayType_CardArrayMine2Def	= 7;
		public const int eCardArrayType_CardArrayMine3Def	= 8;
		public const int eCardArrayType_CardArrayMine4Def	= 9;
		public const int eCardArrayType_CardArrayMine5Def	= 10;
		public const int eCardArrayType_CardArrayMine6Def	= 11;
		public const int eCardArrayType_CardArrayMine7Def	= 12;
		public const int eCardArrayType_CardArrayMine8Def	= 13;
		public const int eCardArrayType_CardArrayMine9Def	= 14;
		public const int eCardArrayType_CardArrayMine10Def	= 15;
		
		/// <summary>
		/// Equals 16, one past the last mine defence code (15), and also the count of the codes 0
		/// to 15 listed above it.
		/// </summary>
		public const int eCardArrayType_END						= 16;



	private int _value;
	public	ECardArrayType()					{ _value = 0; }
	/// <summary>
	/// Accepts any int, including 16 (eCardArrayType_END) or a negative number, without checking
	/// the range.
	/// </summary>
	public	ECardArrayType(int v)          	{ _value = v; }

	public static void	Write(Packet ins, ECardArrayType v)  { ins.WriteInt(v._value);	}
	public static void	Read(Packet os, out	ECardArrayType v) {	v = new ECardArrayType(); v._value = os.ReadInt();	}
	public int					Get()									{	return _value;	}
	public void					Set(int v)								{	_value = v;		}
	public string				GetString()								{	return _value.ToString();	}
};
