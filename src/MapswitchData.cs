/// <summary>
/// Table row that keeps only its ID, parsed from column 0.
/// </summary>
public class MapswitchData
{
    public MapswitchData(string[] itemInfoList)
    {
        ID = int.Parse(itemInfoList[0]);
    }

    public int ID { get; private set; }
}
