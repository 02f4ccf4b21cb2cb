/// <summary>
/// One row of per-VIP-level limits: the constructor reads twelve integer columns in order into
/// read-only properties, and a row shorter than twelve columns or a non-numeric cell throws.
/// </summary>
public class VIPnewVIPData
{
    /// <summary>
    /// Each property takes the column at its position, so a column inserted into the table shifts
    /// every later value without error as long as the cells stay numeric.
    /// </summary>
    public VIPnewVIPData(string[] itemInfoList)
    {
        VipLevel = int.Parse(itemInfoList[0]);
        ArenaAttackNum = int.Parse(itemInfoList[1]);
        BuyHopeNum = int.Parse(itemInfoList[2]);
        GoldShortTime = int.Parse(itemInfoList[3]);
        HardNum = int.Parse(itemInfoList[4]);
        LsReset = int.Parse(itemInfoList[5]);
        LsReWard = int.Parse(itemInfoList[6]);
        RaidbossNum = int.Parse(itemInfoList[7]);
        Sweeping = int.Parse(itemInfoList[8]);
        SweepingTicket = int.Parse(itemInfoList[9]);
        TouchStone = int.Parse(itemInfoList[10]);
        VipShop = int.Parse(itemInfoList[11]);
    }

    public int VipLevel { get; private set; }
    public int ArenaAttackNum { get; private set; }
    public int BuyHopeNum { get; private set; }
    public int GoldShortTime { get; private set; }
    public int HardNum { get; private set; }
    public int LsReset { get; private set; }
    public int LsReWard { get; private set; }
    public int RaidbossNum { get; private set; }
    public int Sweeping { get; private set; }
    public int SweepingTicket { get; private set; }
    public int TouchStone { get; private set; }
    public int VipShop { get; private set; }
}
