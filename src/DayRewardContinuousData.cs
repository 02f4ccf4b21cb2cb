/// <summary>
/// One table row: Day from column 0, VipDouble from column 3; columns 1 and 2 are not read.
/// </summary>
public class DayRewardContinuousData
{
    public DayRewardContinuousData(string[] itemInfoList)
    {
        Day = int.Parse(itemInfoList[0]);
        VipDouble = int.Parse(itemInfoList[3]);
    }

    public int Day { get; private set; }
    public int VipDouble { get; private set; }
}
