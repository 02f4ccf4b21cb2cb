using System.Collections.Generic;

public class SearchMaterialData
{
    /// <summary>
    /// Columns: Id (the item searched for), MapList (map ids split by ',', 0 for none), then the
    /// source flags RAIDBOSS, RAIDshop, PVPshop, Lsshop, Gshop, Daily, Summon (1 = found there).
    /// </summary>
    public SearchMaterialData(string[] itemInfoList)
    {
        Id = int.Parse(itemInfoList[0]);
        MapList = new Dictionary<int, int>();
        foreach (string s in itemInfoList[1].Split(','))
        {
            int mapId = int.Parse(s);
            if (mapId > 0)
                MapList[MapList.Count] = mapId;
        }
        RAIDBOSS = int.Parse(itemInfoList[2]);
        RAIDshop = int.Parse(itemInfoList[3]);
        PVPshop = int.Parse(itemInfoList[4]);
        Lsshop = int.Parse(itemInfoList[5]);
        Gshop = int.Parse(itemInfoList[6]);
        Daily = int.Parse(itemInfoList[7]);
        Summon = int.Parse(itemInfoList[8]);
    }

    public int Id { get; private set; }
    public Dictionary<int, int> MapList { get; private set; }
    public int RAIDBOSS { get; private set; }
    public int RAIDshop { get; private set; }
    public int PVPshop { get; private set; }
    public int Lsshop { get; private set; }
    public int Gshop { get; private set; }
    public int Daily { get; private set; }
    public int Summon { get; private set; }
}
