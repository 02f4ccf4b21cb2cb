/// <summary>
/// Holds a server's type, region, instance name, listen endpoints and status, and copies them to
/// and from a Packet; Write and Read handle the fields in the same fixed order, so changing one
/// without the other misaligns the stream.
/// </summary>
public class SServerInfo  {
	public EServerType eType;
	
	public int regionID;

	public string instanceName=string.Empty;

	public mapServerListenInfos listenInfos;
	
	public SServerListenInfo serverListenInfo;

	public SServerStatus status;

	public SServerInfo()
	{
		instanceName = "instanceName";
	}
	
	public static void Write(Packet os,SServerInfo v)
	{
		EServerType.Write(os,v.eType);
		os.WriteInt(v.regionID);
		os.WriteString(v.instanceName);
		mapServerListenInfos.Write(os,v.listenInfos);
		SServerListenInfo.Write(os,v.serverListenInfo);
		SServerStatus.Write(os,v.status);
	}

	public static void Read(Packet ins,out SServerInfo v)
	{
		v = new SServerInfo();
		EServerType.Read(ins,out v.eType);
		v.regionID  = ins.ReadInt();
		v.instanceName=ins.ReadString();
		mapServerListenInfos.Read(ins,out v.listenInfos);
		SServerListenInfo.Read(ins,out v.serverListenInfo);
		SServerStatus.Read(ins,out v.status);
	}
}
