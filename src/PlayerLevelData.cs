/// <summary>
/// Player level table row: level ID from column 0, energy from column 2; column 1 is not read.
/// </summary>
public class PlayerLevelData
{
    public PlayerLevelData(string[] itemInfoList)
    {
        Id = int.Parse(itemInfoList[0]);
        Energy = int.Parse(itemInfoList[2]);
    }

    public int Id { get; private set; }
    public int Energy { get; private set; }
}
