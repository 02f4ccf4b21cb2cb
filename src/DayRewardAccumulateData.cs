/// <summary>
/// One table row; only column 0 is read, parsed as the integer Day.
/// </summary>
public class DayRewardAccumulateData
{
    public DayRewardAccumulateData(string[] itemInfoList)
    {
        Day = int.Parse(itemInfoList[0]);
    }

    public int Day { get; private set; }
}
