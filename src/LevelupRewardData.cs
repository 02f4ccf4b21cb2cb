/// <summary>
/// Keeps only the level, read from a row's first column.
/// </summary>
public class LevelupRewardData
{
    public LevelupRewardData(string[] itemInfoList)
    {
        Level = int.Parse(itemInfoList[0]);
    }

    public int Level { get; private set; }
}
