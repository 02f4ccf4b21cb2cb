public class OnLineRewardData
{
    public OnLineRewardData(string[] itemInfoList)
    {
        Id = int.Parse(itemInfoList[0]);
    }

    public int Id { get; private set; }
}
