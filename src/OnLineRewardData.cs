/// <summary>
/// Online reward table row: its ID from column 0 and the minutes from column 1.
/// </summary>
public class OnLineRewardData
{
    public OnLineRewardData(string[] itemInfoList)
    {
        Id = int.Parse(itemInfoList[0]);
        Minutes = int.Parse(itemInfoList[1]);
    }

    public int Id { get; private set; }
    public int Minutes { get; private set; }
}
