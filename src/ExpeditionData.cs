public class ExpeditionData
{
    /// <summary>
    /// Columns: ID, EName, Star, LastTime (seconds), RewardID, RewardNum, Des (%player% is the
    /// player's name). AddExp comes from Expedition.mission through UdpateExp.
    /// </summary>
    public ExpeditionData(string[] itemInfoList)
    {
        ID = int.Parse(itemInfoList[0]);
        EName = itemInfoList[1];
        Star = int.Parse(itemInfoList[2]);
        LastTime = int.Parse(itemInfoList[3]);
        RewardID = int.Parse(itemInfoList[4]);
        RewardNum = int.Parse(itemInfoList[5]);
        Des = itemInfoList[6];
    }

    public int ID { get; private set; }
    public string EName { get; private set; }
    public int Star { get; private set; }
    public int LastTime { get; private set; }
    public int RewardID { get; private set; }
    public int RewardNum { get; private set; }
    public string Des { get; private set; }
    public int AddExp { get; private set; }

    public void UdpateExp(int exp)
    {
        AddExp = exp;
    }
}
