/// <summary>
/// Table row with the merge ID from column 0 and the max count from column 2; column 1 is not read.
/// </summary>
public class MergeData
{
    public MergeData(string[] itemInfoList)
    {
        MergeID = int.Parse(itemInfoList[0]);
        MergeMaxNum = int.Parse(itemInfoList[2]);
    }

    public int MergeID { get; private set; }
    public int MergeMaxNum { get; private set; }
}
