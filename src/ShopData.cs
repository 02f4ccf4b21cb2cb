/// <summary>
/// One shop table row: the constructor parses columns 0 to 4 with int.Parse into read-only
/// properties, so a short row or a non-numeric cell throws.
/// </summary>
public class ShopData
{
    public ShopData(string[] itemInfoList)
    {
        ID = int.Parse(itemInfoList[0]);
        ItemID = int.Parse(itemInfoList[1]);
        Count = int.Parse(itemInfoList[2]);
        Money = int.Parse(itemInfoList[3]);
        Type = int.Parse(itemInfoList[4]);
    }

    public int ID { get; private set; }
    public int ItemID { get; private set; }
    public int Count { get; private set; }
    public int Money { get; private set; }
    public int Type { get; private set; }
}
