/// <summary>
/// Two account records travel as packet payloads: a full server-side form with credentials,
/// timestamps and login counters, and a short form with only the account name, ID, type flags and
/// first-login marker. Each class pairs a static Write, which appends its fields to a Packet, with
/// a static Read, which builds a fresh instance and fills it from the Packet. Read must consume
/// fields in exactly the order Write emits them, because the stream carries no field names or tags.
/// </summary>
public class SAccountInfoForServer { 

	public string account = string.Empty;	//string account 

	public string password = string.Empty;	//string password 

	public string realName = string.Empty;	//string realName 

	public long ID;	//long ID 

	public int gender;	//int gender 

	public int type;	//int type

	public int usertype;	//int usertype

	public string createTime = string.Empty;	//string createTime 

	public int status;	//int status 

	public long statusChangeTime;	//long statusChangeTime 

	public int totalOnlineTime;	//int totalOnlineTime 

	public int todayOnlineTime;	//int todayOnlineTime 

	public string lastLoginIP = string.Empty;	//string lastLoginIP 

	public int lastLoginTime;	//int lastLoginTime 

	public int collectLoginDays;	//int collectLoginDays 

	public string currentIP = string.Empty;	//string currentIP 

	public int firstlogin;	//int firstlogin 


	public SAccountInfoForServer() {
		account = "account";
		password = "123456";
		realName = "realName";
		ID = 0;
		gender = 0;
		type = 0;
		usertype = 0;
		status = 0;
		lastLoginTime = 0;
		collectLoginDays = 0;
	}


	/// <summary>
	/// Emits the seventeen fields in declaration order. A new field must go at the same position in
	/// Read, or every later value is read shifted.
	/// </summary>
	public static void Write(Packet os, SAccountInfoForServer v) { 
		os.WriteString(v.account);
		os.WriteString(v.password);
		os.WriteString(v.realName);
		os.WriteLong(v.ID);
		os.WriteInt(v.gender);
		os.WriteInt(v.type);
		os.WriteInt(v.usertype);
		os.WriteString(v.createTime);
		os.WriteInt(v.status);
		os.WriteLong(v.statusChangeTime);
		os.WriteInt(v.totalOnlineTime);
		os.WriteInt(v.todayOnlineTime);
		os.WriteString(v.lastLoginIP);
		os.WriteInt(v.lastLoginTime);
		os.WriteInt(v.collectLoginDays);
		os.WriteString(v.currentIP);
		os.WriteInt(v.firstlogin);
	}


	public static void Read(Packet ins, out SAccountInfoForServer v) {
		// The constructor's placeholder values are then replaced by the reads that follow.
		v = new SAccountInfoForServer();
		v.account = ins.ReadString();
		v.password = ins.ReadString();
		v.realName = ins.ReadString();
		v.ID = ins.ReadLong();
		v.gender = ins.ReadInt();
		v.type = ins.ReadInt();
		v.usertype = ins.ReadInt();
		v.createTime = ins.ReadString();
		v.status = ins.ReadInt();
		v.statusChangeTime = ins.ReadLong();
		v.totalOnlineTime = ins.ReadInt();
		v.todayOnlineTime = ins.ReadInt();
		v.lastLoginIP = ins.ReadString();
		v.lastLoginTime = ins.ReadInt();
		v.collectLoginDays = ins.ReadInt();
		v.currentIP = ins.ReadString();
		v.firstlogin = ins.ReadInt();
	}


} //end of class SAccountInfoForServer 

/// <summary>
/// Holds a subset of SAccountInfoForServer's fields, but the two wire layouts differ, so one form
/// cannot be read as the other.
/// </summary>
public class SAccountInfo { 

	public string account = string.Empty;	//string account 

	public long ID;	//long ID 

	public int type;	//int type

	public int usertype;	//int usertype

	public int firstlogin;	//int firstlogin 


	public SAccountInfo() {
		account = "account";
		ID = 0;
		type = 0;
		usertype = 0;
		firstlogin = 0;
	}


	public static void Write(Packet os, SAccountInfo v) { 
		os.WriteString(v.account);
		os.WriteLong(v.ID);
		os.WriteInt(v.type);
		os.WriteInt(v.usertype);
		os.WriteInt(v.firstlogin);
	}


	public static void Read(Packet ins, out SAccountInfo v) {
		v = new SAccountInfo();
		v.account = ins.ReadString();
		v.ID = ins.ReadLong();
		v.type = ins.ReadInt();
		v.usertype = ins.ReadInt();
		v.firstlogin = ins.ReadInt();
	}


} //end of class SAccountInfo 
