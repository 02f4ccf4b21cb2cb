using System.Collections.Generic;

public class UseItemData
{
    /// <summary>
    /// Columns: Id, Name, BundleName, ItemType, MergeId, Price, Introduction; columns 7 to 19 are
    /// not read.
    /// </summary>
    public UseItemData(string[] itemInfoList)
    {
        Id = int.Parse(itemInfoList[0]);
        Name = itemInfoList[1];
        BundleName = itemInfoList[2];
        ItemType = int.Parse(itemInfoList[3]);
        MergeId = int.Parse(itemInfoList[4]);
        Price = int.Parse(itemInfoList[5]);
        Introduction = itemInfoList[6].Replace("\\n", "\n");
        Attributes = new Dictionary<int, int>();
    }

    public int Id { get; private set; }
    public string Name { get; private set; }
    public string BundleName { get; private set; }
    public int ItemType { get; private set; }
    public int MergeId { get; private set; }
    public int Price { get; private set; }
    public string Introduction { get; private set; }
    // Attribute (1 HP, 2 ATK, 3 DEF) -> amount, from DevilFruit.basic.
    public Dictionary<int, int> Attributes { get; private set; }

    /// <summary>
    /// Reads count (attribute, amount) pairs starting at column first; an attribute of 0 or less
    /// marks an unused pair.
    /// </summary>
    public void SetAttribute(string[] itemInfoList, int first, int count)
    {
        for (int i = 0; i < count; i++)
        {
            int attribute = int.Parse(itemInfoList[first + i * 2]);
            if (attribute > 0)
                Attributes[attribute] = int.Parse(itemInfoList[first + i * 2 + 1]);
        }
    }
}
