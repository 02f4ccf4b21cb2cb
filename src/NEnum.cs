/// <summary>
/// Two int-backed enum wrappers. Each lists its values as constants, stores one int that defaults
/// to zero, and serializes it as a single int through Packet.
/// </summary>
public class EExpeditionStarRewardType
{
	/// <summary>
	/// A default wrapper equals the Invalid value, and _Max (3) lies one past Week.
	/// </summary>
	public const int eExpeditionStarRewardType_Invalid = 0;
	public const int eExpeditionStarRewardType_Day = 1;
	public const int eExpeditionStarRewardType_Week = 2;
	public const int eExpeditionStarRewardType_Max = 3;
	/// <summary>
	/// Short aliases for the day and week types, with the same values as the long names.
	/// </summary>
	public const int DAY = eExpeditionStarRewardType_Day;
	public const int WEEK = eExpeditionStarRewardType_Week;
	/// <summary>
	/// default = '0'
	/// </summary>
	private int _value;
	public EExpeditionStarRewardType()
	{
		_value = 0;
	}
	public EExpeditionStarRewardType(int v)
	{
		// Any int is accepted, because the value is never checked against the constants.
		_value = v;
	}
	static public void Write(Packet ins, EExpeditionStarRewardType v)
	{
		ins.WriteInt(v._value);
	}
	static public void Read(Packet os, out EExpeditionStarRewardType v)
	{
		// Read always creates a new wrapper rather than reusing one.
		v = new EExpeditionStarRewardType();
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
		return _value.ToString();
	}
}
public class ENotificationType
{
	/// <summary>
	/// Numbering starts at zero, so a default-constructed wrapper equals eGetHopeOnline.
	/// </summary>
	public const int eGetHopeOnline = 0;
	public const int eLongTimeLose = 1;
	public const int eHopeRecover = 2;
	public const int eArenaBeDefeated = 3;
	public const int eGoldDrawReady = 4;
	public const int eFriendApply = 5;
	public const int eRaidBossAppear = 6;
	public const int eRaidBossRank = 7;
	public const int eExpeditionMissionComplete = 8;
	/// <summary>
	/// default = '0'
	/// </summary>
	private int _value;
	public ENotificationType()
	{
		_value = 0;
	}
	public ENotificationType(int v)
	{
		_value = v;
	}
	static public void Write(Packet ins, ENotificationType v)
	{
		ins.WriteInt(v._value);
	}
	static public void Read(Packet os, out ENotificationType v)
	{
		v = new ENotificationType();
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
		return _value.ToString();
	}
}
