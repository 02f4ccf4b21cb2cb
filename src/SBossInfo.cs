/// <summary>
/// A raid boss as the server lists it: its monster row, the health left and its open window.
/// </summary>
public class SBossInfo
{
    public long dbID;
    public int bossID;
    public long leftHP;
    public EBossType bossType;
    public int maxLevel;
    public long startTime;
    public long endTime;
    public SBossInfo() { dbID = 0; bossID = 0; leftHP = 0; maxLevel = 0; startTime = 0; endTime = 0; }

    public static void Write(Packet os, SBossInfo v)
    {
        os.WriteLong(v.dbID);
        os.WriteInt(v.bossID);
        os.WriteLong(v.leftHP);
        EBossType.Write(os, v.bossType);
        os.WriteInt(v.maxLevel);
        os.WriteLong(v.startTime);
        os.WriteLong(v.endTime);
    }
    public static void Read(Packet ins, out SBossInfo v)
    {
        v = new SBossInfo();
        v.dbID = ins.ReadLong();
        v.bossID = ins.ReadInt();
        v.leftHP = ins.ReadLong();
        EBossType.Read(ins, out v.bossType);
        v.maxLevel = ins.ReadInt();
        v.startTime = ins.ReadLong();
        v.endTime = ins.ReadLong();
    }
}

/// <summary>
/// Kind of raid boss; 1 is the world boss.
/// </summary>
public class EBossType
{
    public const int eBossType_World = 1;
    private int _value;
    public EBossType() { _value = 0; }
    public EBossType(int v) { _value = v; }
    public static void Write(Packet ins, EBossType v) { ins.WriteInt(v._value); }
    public static void Read(Packet os, out EBossType v) { v = new EBossType(); v._value = os.ReadInt(); }
    public int Get() { return _value; }
}
