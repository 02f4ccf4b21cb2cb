/// <summary>
/// One table row of twelve integer columns, each parsed with int.Parse, so a missing or non-numeric
/// column throws in the constructor. Column 0 is CardID, and columns 1 and 2 are NeedShard and
/// NeedShardNum. Columns 3 to 10 are four pairs, each an Evolvematerial value followed by its Num.
/// Column 11 is COST. Every property is set only here.
/// </summary>
public class EvoloveStoneData
{
    public EvoloveStoneData(string[] itemInfoList)
    {
        CardID = int.Parse(itemInfoList[0]);
        NeedShard = int.Parse(itemInfoList[1]);
        NeedShardNum = int.Parse(itemInfoList[2]);
        Evolvematerial1 = int.Parse(itemInfoList[3]);
        Num1 = int.Parse(itemInfoList[4]);
        Evolvematerial2 = int.Parse(itemInfoList[5]);
        Num2 = int.Parse(itemInfoList[6]);
        Evolvematerial3 = int.Parse(itemInfoList[7]);
        Num3 = int.Parse(itemInfoList[8]);
        Evolvematerial4 = int.Parse(itemInfoList[9]);
        Num4 = int.Parse(itemInfoList[10]);
        COST = int.Parse(itemInfoList[11]);
    }

    public int CardID { get; private set; }
    public int NeedShard { get; private set; }
    public int NeedShardNum { get; private set; }
    public int Evolvematerial1 { get; private set; }
    public int Num1 { get; private set; }
    public int Evolvematerial2 { get; private set; }
    public int Num2 { get; private set; }
    public int Evolvematerial3 { get; private set; }
    public int Num3 { get; private set; }
    public int Evolvematerial4 { get; private set; }
    public int Num4 { get; private set; }
    public int COST { get; private set; }
}
