/// <summary>
/// One table row: column 0 parsed as the integer ID, column 1 kept as the Description text.
/// </summary>
public class DayMissionData
{
    public DayMissionData(string[] itemInfoList)
    {
        ID = int.Parse(itemInfoList[0]);
        Description = itemInfoList[1];
    }

    public int ID { get; private set; }
    public string Description { get; private set; }
}
