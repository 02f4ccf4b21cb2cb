using System.Collections.Generic;

public class LevelData
{
    /// <summary>
    /// Columns: Id, Name, BaseMapID, MapTypeSub, NextMapId, Opentype, Openparamete, Hope, AttackNum,
    /// CoinMin, skillmaterialmin, DropItemList (item ids split by ','), and an optional DropList
    /// ("itemId" followed by a two-digit group, split by ','). A row shorter than 12 columns (the
    /// blank row UpdateLevelData builds) only gets its empty lists.
    /// </summary>
    public LevelData(string[] itemInfoList)
    {
        MonsterList = new Dictionary<int, int>();
        DropItemList = new List<int>();
        DropList = new List<string>();
        if (itemInfoList.Length < 12)
            return;
        Id = int.Parse(itemInfoList[0]);
        Name = itemInfoList[1];
        BaseMapID = int.Parse(itemInfoList[2]);
        MapTypeSub = int.Parse(itemInfoList[3]);
        NextMapId = int.Parse(itemInfoList[4]);
        Opentype = int.Parse(itemInfoList[5]);
        Openparamete = int.Parse(itemInfoList[6]);
        Hope = int.Parse(itemInfoList[7]);
        AttackNum = int.Parse(itemInfoList[8]);
        CoinMin = int.Parse(itemInfoList[9]);
        skillmaterialmin = int.Parse(itemInfoList[10]);
        foreach (string s in itemInfoList[11].Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            DropItemList.Add(int.Parse(s));
        if (itemInfoList.Length > 12)
            DropList.AddRange(itemInfoList[12].Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
    }

    public int Id { get; private set; }
    public string Name { get; private set; }
    public int BaseMapID { get; private set; }
    public int MapTypeSub { get; private set; }
    public int NextMapId { get; private set; }
    public int Opentype { get; private set; }
    public int Openparamete { get; private set; }
    public int Hope { get; private set; }
    public int AttackNum { get; private set; }
    public int CoinMin { get; private set; }
    public int skillmaterialmin { get; private set; }
    public List<int> DropItemList { get; private set; }
    public List<string> DropList { get; private set; }
    // cardId -> highest monster level, filled by DataManager from the battle of the same id.
    public Dictionary<int, int> MonsterList { get; private set; }
    public int BossID { get; set; }

    public void UpdateData(SMapInfoData data)
    {
        Id = data.ID;
        BaseMapID = data.baseMapID;
        NextMapId = data.nextMapID;
        Hope = data.energyPoint;
        AttackNum = data.attackNum;
        CoinMin = data.coinMin;
        BossID = data.bossID;
    }
}
