// Protocol enum wrappers in the generated code's conventions (one int on the wire), and the constant holders the replies test.

public class EChatType
{
	/// <summary>
	/// The whole wire form is this one int; a default-constructed instance holds 0, which is also
	/// what the codec sends when a null of this type is passed as a top-level argument.
	/// </summary>
	private int _value;
	public EChatType() { _value = 0; }
	public EChatType(int v) { _value = v; }
	/// <summary>
	/// This is the shape ProtocolCodec looks up by reflection, a public static Write(Packet, T),
	/// and it is how these classes, which are not enums, get encoded; v must not be null because
	/// its field is read directly.
	/// </summary>
	public static void Write(Packet ins, EChatType v) { ins.WriteInt(v._value); }
	/// <summary>
	/// This is also the shape the codec's Read looks up (Packet, then out T). It always yields a
	/// new instance and consumes exactly 4 bytes.
	/// </summary>
	public static void Read(Packet os, out EChatType v) { v = new EChatType(); v._value = os.ReadInt(); }
	public int Get() { return _value; }
	public void Set(int v) { _value = v; }
	public string GetString() { return _value.ToString(); }
	/// <summary>
	/// Wraps the number unchanged: (EChatType)2 is written as the bytes 02 00 00 00.
	/// </summary>
	public static explicit operator EChatType(int v) { return new EChatType(v); }
}

public class ELeaderboardType
{
	/// <summary>
	/// The only named value of this table is 0, which equals the default that a new instance holds.
	/// </summary>
	public const int eLeaderboardType_Kill = 0;
	private int _value;
	public ELeaderboardType() { _value = 0; }
	public ELeaderboardType(int v) { _value = v; }
	public static void Write(Packet ins, ELeaderboardType v) { ins.WriteInt(v._value); }
	public static void Read(Packet os, out ELeaderboardType v) { v = new ELeaderboardType(); v._value = os.ReadInt(); }
	public int Get() { return _value; }
	public void Set(int v) { _value = v; }
	public string GetString() { return _value.ToString(); }
}

/// <summary>Numbered as EEquipmentPart (PlayerInfoDataTool converts one into the other by number).</summary>

public class EEquipmentType
{
	/// <summary>
	/// Each constant is a compile-time copy of the EEquipmentPart number, so Get() of a received
	/// value can be compared with these names directly.
	/// </summary>
	public const int Chest = EEquipmentPart.EEquipCuirass;
	public const int Ring = EEquipmentPart.EEquipRing;
	public const int Head = EEquipmentPart.EEquipArmor;
	public const int Necklace = EEquipmentPart.EEquipNecklace;
	public const int Weapon = EEquipmentPart.EEquipWeapon;
	/// <summary>
	/// _value is not checked against the constants above; any int read from the wire is kept as it
	/// is.
	/// </summary>
	private int _value;
	public EEquipmentType() { _value = 0; }
	public EEquipmentType(int v) { _value = v; }
	public static void Write(Packet ins, EEquipmentType v) { ins.WriteInt(v._value); }
	public static void Read(Packet os, out EEquipmentType v) { v = new EEquipmentType(); v._value = os.ReadInt(); }
	public int Get() { return _value; }
	public void Set(int v) { _value = v; }
	public string GetString() { return _value.ToString(); }
}

/// <summary>Numbered as PlayerInfomation.eUserType, from which the login casts it.</summary>

public class EThirdPartyUserType
{
	private int _value;
	public EThirdPartyUserType() { _value = 0; }
	public EThirdPartyUserType(int v) { _value = v; }
	public static void Write(Packet ins, EThirdPartyUserType v) { ins.WriteInt(v._value); }
	public static void Read(Packet os, out EThirdPartyUserType v) { v = new EThirdPartyUserType(); v._value = os.ReadInt(); }
	public int Get() { return _value; }
	public void Set(int v) { _value = v; }
	public string GetString() { return _value.ToString(); }
	/// <summary>
	/// Casts the enum to its underlying number, so the wire value is whatever number eUserType
	/// gives that member.
	/// </summary>
	public static explicit operator EThirdPartyUserType(PlayerInfomation.eUserType v) { return new EThirdPartyUserType((int)v); }
}

public class EMailReason
{
	private int _value;
	public EMailReason() { _value = 0; }
	public EMailReason(int v) { _value = v; }
	public static void Write(Packet ins, EMailReason v) { ins.WriteInt(v._value); }
	public static void Read(Packet os, out EMailReason v) { v = new EMailReason(); v._value = os.ReadInt(); }
	public int Get() { return _value; }
	public void Set(int v) { _value = v; }
	public string GetString() { return _value.ToString(); }
}

public class EServerType
{
	/// <summary>
	/// Same four-byte form as every other wrapper here; the type name is not written, so two
	/// wrappers holding the same number produce identical bytes.
	/// </summary>
	private int _value;
	public EServerType() { _value = 0; }
	public EServerType(int v) { _value = v; }
	public static void Write(Packet ins, EServerType v) { ins.WriteInt(v._value); }
	public static void Read(Packet os, out EServerType v) { v = new EServerType(); v._value = os.ReadInt(); }
	public int Get() { return _value; }
	public void Set(int v) { _value = v; }
	public string GetString() { return _value.ToString(); }
}

public class ESkillSpeedUpType
{
	private int _value;
	public ESkillSpeedUpType() { _value = 0; }
	public ESkillSpeedUpType(int v) { _value = v; }
	public static void Write(Packet ins, ESkillSpeedUpType v) { ins.WriteInt(v._value); }
	public static void Read(Packet os, out ESkillSpeedUpType v) { v = new ESkillSpeedUpType(); v._value = os.ReadInt(); }
	public int Get() { return _value; }
	public void Set(int v) { _value = v; }
	/// <summary>
	/// Gives the decimal number, for example "3", not a member name.
	/// </summary>
	public string GetString() { return _value.ToString(); }
}

public class ESmallGameType
{
	private int _value;
	public ESmallGameType() { _value = 0; }
	public ESmallGameType(int v) { _value = v; }
	public static void Write(Packet ins, ESmallGameType v) { ins.WriteInt(v._value); }
	public static void Read(Packet os, out ESmallGameType v) { v = new ESmallGameType(); v._value = os.ReadInt(); }
	public int Get() { return _value; }
	public void Set(int v) { _value = v; }
	public string GetString() { return _value.ToString(); }
}

public class EFlipCardResult
{
	private int _value;
	public EFlipCardResult() { _value = 0; }
	public EFlipCardResult(int v) { _value = v; }
	public static void Write(Packet ins, EFlipCardResult v) { ins.WriteInt(v._value); }
	public static void Read(Packet os, out EFlipCardResult v) { v = new EFlipCardResult(); v._value = os.ReadInt(); }
	public int Get() { return _value; }
	public void Set(int v) { _value = v; }
	public string GetString() { return _value.ToString(); }
}

/// <summary>The result codes the replies test, as numbers of the EServerErrorType table.</summary>
public static class EServerError
{
	/// <summary>
	/// These are const copies, so a switch over a reply's result code can use them as case labels;
	/// each one keeps exactly the number of the EServerErrorType member it names.
	/// </summary>
	public const int OPERATE_SUCCESS = EServerErrorType.eSuccess;
	public const int ACCOUNT_IS_NOT_CREATED = EServerErrorType.eNeedNickname;
	public const int DEFAULT_NAME_DISABLED = EServerErrorType.eNicknameInvalid;
	public const int NAME_INAVAILABLE = EServerErrorType.eCreateAccount_NicknameExist;
	public const int BAG_MONEY_WOLD_NOT_ENOUGH = EServerErrorType.eGS_LessMoney_Coin;
	public const int BAG_MONEY_GOLD_NOT_ENOUGH = EServerErrorType.eGS_LessMoney_Gold;
	public const int NOT_START_MISSION = EServerErrorType.eGS_LessEnergy;
	public const int NOT_MISSION_FAILED = EServerErrorType.eGS_NoEnergy;
	public const int BATTLE_TICKET_NOT_ENOUGH = EServerErrorType.eGS_LessPvPLeftNum;
	public const int MISSION_SWEEP_TICKET_NOT_ENOUGH = EServerErrorType.eItemError_NoSmallGameTicket;
	public const int MISSION_REACH_MAXNUM = EServerErrorType.eGS_HaveReachPveMapMaxCount;
	public const int TOUCHSTONE_NOT_ENOUGH = EServerErrorType.eCannotBuyMore;
}

/// <summary>The kind of game the battle scene plays (PlayerInfomation.GameType).</summary>
public enum EngGameType
{
	/// <summary>
	/// There are no explicit numbers, so the members count up from 0 in this order: PVEMapGame 0,
	/// PVPGame 1, through WorldBossGame 4. Inserting a member renumbers every member after it and
	/// changes the int Convert.ToInt32 gives for them.
	/// </summary>
	PVEMapGame,
	PVPGame,
	LostIslandGame,
	MineHolePVPGame,
	WorldBossGame,
}
