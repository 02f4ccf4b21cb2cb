/// <summary>
/// Two integer columns per row, parsed by int.Parse; a short or non-numeric row throws.
/// </summary>
public class VIPLevelData
{
    public VIPLevelData(string[] itemInfoList)
    {
        VipLevel = int.Parse(itemInfoList[0]);
        SpendMoney = int.Parse(itemInfoList[1]);
    }

    public int VipLevel { get; private set; }
    public int SpendMoney { get; private set; }
}
