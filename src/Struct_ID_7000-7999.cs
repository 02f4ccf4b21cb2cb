/// <summary>
/// Packet structures for mine holes: server-wide counts, invitations, detailed hole state and
/// production tables, plus list and map wrappers. Each type's static Write and Read handle fields
/// in the same fixed order, and nested fields delegate to their own type's Write and Read, so both
/// methods must change together. Read always builds a new object and hands it back through an out
/// parameter.
/// </summary>
public class MineHoleServerManage
{
	public int leftNotOccupiedSmallNum;
	public int leftNotOccupiedMediumNum;
	public int leftNotOccupiedBigNum;
	public int MineNumberInServer;
	public MineHoleServerManage()
	{
		leftNotOccupiedSmallNum = 0;
		leftNotOccupiedMediumNum = 0;
		leftNotOccupiedBigNum = 0;
		MineNumberInServer = 0;
	}
	static public void Write(Packet os, MineHoleServerManage v)
	{
		// Four ints in declaration order, which Read consumes in the same order.
		os.WriteInt(v.leftNotOccupiedSmallNum);
		os.WriteInt(v.leftNotOccupiedMediumNum);
		os.WriteInt(v.leftNotOccupiedBigNum);
		os.WriteInt(v.MineNumberInServer);
	}
	static public void Read(Packet ins, out MineHoleServerManage v)
	{
		v = new MineHoleServerManage();
		v.leftNotOccupiedSmallNum = ins.ReadInt();
		v.leftNotOccupiedMediumNum = ins.ReadInt();
		v.leftNotOccupiedBigNum = ins.ReadInt();
		v.MineNumberInServer = ins.ReadInt();
	}
}
public class vectorMineHoleSimpleInfo : System.Collections.ArrayList
{
	public vectorMineHoleSimpleInfo()
	{
	}
	static public new void Write(Packet os, vectorMineHoleSimpleInfo v)
	{
		// Count prefix, then each hole written through MineHoleSimpleInfo.Write.
		os.WriteInt(v.Count);
		foreach (MineHoleSimpleInfo it in v)
		{
			MineHoleSimpleInfo cl = it as MineHoleSimpleInfo;
			MineHoleSimpleInfo.Write(os, cl);
		}
	}
	static public void Read(Packet ins, out vectorMineHoleSimpleInfo v)
	{
		v = new vectorMineHoleSimpleInfo();
		int len = ins.ReadInt();
		for (int i = 0; i < len; i++)
		{
			MineHoleSimpleInfo cl;
			MineHoleSimpleInfo.Read(ins, out cl);
			v.Add(cl);
		}
	}
}
public class mapMineHoleSimpleInfo : System.Collections.Generic.Dictionary<int, MineHoleSimpleInfo>
{
	public mapMineHoleSimpleInfo()
	{
	}
	static public void Write(Packet os, mapMineHoleSimpleInfo v)
	{
		os.WriteInt(v.Count);
		foreach (System.Collections.Generic.KeyValuePair<int, MineHoleSimpleInfo> it in v)
		{
			int key = it.Key;
			MineHoleSimpleInfo val = it.Value;
			// The int key goes before each hole. Read adds by key, so a packet that repeats a key
			// throws ArgumentException.
			os.WriteInt(key);
			MineHoleSimpleInfo.Write(os, val);
		}
	}
	static public void Read(Packet ins, out mapMineHoleSimpleInfo v)
	{
		v = new mapMineHoleSimpleInfo();
		int len = ins.ReadInt();
		for (int i = 0; i < len; i++)
		{
			int key = ins.ReadInt();
			MineHoleSimpleInfo val;
			MineHoleSimpleInfo.Read(ins, out val);
			v.Add(key, val);
		}
	}
}
public class MineHoleInviteInfo
{
	public long ID;
	public long mineID;
	public EMineHoleLevel mineLevel;
	public EMineHoleType mineType;
	public EMineHoleProduceType mineProduceType;
	/// <summary>
	/// Starts empty rather than null, so a fresh invite passes empty strings to WriteString.
	/// </summary>
	public string inviteAccount=string.Empty;
	public string beInviterAccount=string.Empty;
	public MineHoleInviteInfo()
	{
		ID = 0;
		mineID = 0;
	}
	static public void Write(Packet os, MineHoleInviteInfo v)
	{
		// Ids first, then level, type and produce type, then the inviter and invitee accounts.
		os.WriteLong(v.ID);
		os.WriteLong(v.mineID);
		EMineHoleLevel.Write(os, v.mineLevel);
		EMineHoleType.Write(os, v.mineType);
		EMineHoleProduceType.Write(os, v.mineProduceType);
		os.WriteString(v.inviteAccount);
		os.WriteString(v.beInviterAccount);
	}
	static public void Read(Packet ins, out MineHoleInviteInfo v)
	{
		v = new MineHoleInviteInfo();
		v.ID = ins.ReadLong();
		v.mineID = ins.ReadLong();
		EMineHoleLevel.Read(ins, out v.mineLevel);
		EMineHoleType.Read(ins, out v.mineType);
		EMineHoleProduceType.Read(ins, out v.mineProduceType);
		v.inviteAccount = ins.ReadString();
		v.beInviterAccount = ins.ReadString();
	}
}
public class vectorMineHoleInviteInfo : System.Collections.ArrayList
{
	public vectorMineHoleInviteInfo()
	{
	}
	static public new void Write(Packet os, vectorMineHoleInviteInfo v)
	{
		os.WriteInt(v.Count);
		foreach (MineHoleInviteInfo it in v)
		{
			MineHoleInviteInfo cl = it as MineHoleInviteInfo;
			MineHoleInviteInfo.Write(os, cl);
		}
	}
	static public void Read(Packet ins, out vectorMineHoleInviteInfo v)
	{
		v = new vectorMineHoleInviteInfo();
		int len = ins.ReadInt();
		for (int i = 0; i < len; i++)
		{
			MineHoleInviteInfo cl;
			MineHoleInviteInfo.Read(ins, out cl);
			v.Add(cl);
		}
	}
}
public class MineHoleDetailInfo
{
	public MineHoleSimpleInfo simpleMineHoleInfo;
	/// <summary>
	/// The constructor does not create this map. It must be assigned before Write, because
	/// mapIntInt.Write reads its Count.
	/// </summary>
	public mapIntInt CollectResouces;
	public EMineHoleStatus mineholeStatus;
	public int lastCalcTime;
	public MineHoleDetailInfo()
	{
		lastCalcTime = 0;
	}
	static public void Write(Packet os, MineHoleDetailInfo v)
	{
		// The nested simple info goes first, then collected resources, status and time; Read
		// mirrors this.
		MineHoleSimpleInfo.Write(os, v.simpleMineHoleInfo);
		mapIntInt.Write(os, v.CollectResouces);
		EMineHoleStatus.Write(os, v.mineholeStatus);
		os.WriteInt(v.lastCalcTime);
	}
	static public void Read(Packet ins, out MineHoleDetailInfo v)
	{
		v = new MineHoleDetailInfo();
		// The out arguments write straight into the new object's fields.
		MineHoleSimpleInfo.Read(ins, out v.simpleMineHoleInfo);
		mapIntInt.Read(ins, out v.CollectResouces);
		EMineHoleStatus.Read(ins, out v.mineholeStatus);
		v.lastCalcTime = ins.ReadInt();
	}
}
public class vectorMineHoleDetailInfo : System.Collections.ArrayList
{
	public vectorMineHoleDetailInfo()
	{
	}
	static public new void Write(Packet os, vectorMineHoleDetailInfo v)
	{
		os.WriteInt(v.Count);
		foreach (MineHoleDetailInfo it in v)
		{
			MineHoleDetailInfo cl = it as MineHoleDetailInfo;
			MineHoleDetailInfo.Write(os, cl);
		}
	}
	static public void Read(Packet ins, out vectorMineHoleDetailInfo v)
	{
		v = new vectorMineHoleDetailInfo();
		int len = ins.ReadInt();
		for (int i = 0; i < len; i++)
		{
			MineHoleDetailInfo cl;
			MineHoleDetailInfo.Read(ins, out cl);
			v.Add(cl);
		}
	}
}
public class MineHoleProduceDevilData
{
	public int cardLevelSumID;
	public int speed;
	/// <summary>
	/// All three vectors start null, and each must be set before Write because vectorInt.Write
	/// reads its Count.
	/// </summary>
	public vectorInt smallMineProduceDevilVec;
	public vectorInt MidiumMineProduceDevilVec;
	public vectorInt BigMineProduceDevilVec;
	public MineHoleProduceDevilData()
	{
	}
	static public void Write(Packet os, MineHoleProduceDevilData v)
	{
		os.WriteInt(v.cardLevelSumID);
		os.WriteInt(v.speed);
		// The small, medium and big vectors each carry their own count, so their lengths may
		// differ.
		vectorInt.Write(os, v.smallMineProduceDevilVec);
		vectorInt.Write(os, v.MidiumMineProduceDevilVec);
		vectorInt.Write(os, v.BigMineProduceDevilVec);
	}
	static public void Read(Packet ins, out MineHoleProduceDevilData v)
	{
		v = new MineHoleProduceDevilData();
		v.cardLevelSumID = ins.ReadInt();
		v.speed = ins.ReadInt();
		vectorInt.Read(ins, out v.smallMineProduceDevilVec);
		vectorInt.Read(ins, out v.MidiumMineProduceDevilVec);
		vectorInt.Read(ins, out v.BigMineProduceDevilVec);
	}
}
