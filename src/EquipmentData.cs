/*
 * Holds one piece of equipment's static data, built from a text row or from an
 * SEquipmentPrototype. The row constructor fills most numeric fields through EParse, which maps an
 * empty cell to 0; the four stat rises use invariant-culture float parsing instead. The prototype
 * constructor copies Id, Name and BundleName and then calls Set, which maps the prototype's HP,
 * ATK, DEF and Lucky onto the rise fields along with the element and event bonuses.
 */
using System.Collections.Generic;
using System.Globalization;

public class EquipmentData
{
	public EquipmentData(string[] itemInfoList)
	{
		Id = int.Parse( itemInfoList[0] );

        Name = itemInfoList[1];

        BundleName = itemInfoList[2];

        Element = EParse(itemInfoList[3]);
        Rarity = EParse(itemInfoList[4]);
        Evolve = EParse(itemInfoList[5]);
        Level = EParse(itemInfoList[6]);

        // Invariant culture makes the dot the decimal separator whatever the device locale, so 1.5
        // reads as 1.5 everywhere.
        HPRise = float.Parse(itemInfoList[7], CultureInfo.InvariantCulture);
        ATKRise = float.Parse(itemInfoList[8], CultureInfo.InvariantCulture);
        DEFRise = float.Parse(itemInfoList[9], CultureInfo.InvariantCulture);
        CritRise = float.Parse(itemInfoList[10], CultureInfo.InvariantCulture);

        // Evolve materials sit in four (id, count) pairs starting at column 13: 13/14, 15/16,
        // 17/18 and 19/20. Columns 11 and 12 are not read.
        int firstCol = 13;
        int MaterialCount = 4;
        EvolveMaterial = new Dictionary<int, int>();
        for (int i = 0; i < MaterialCount; i++)
        {
            // Pairs whose id is 0 or less are skipped, and a repeated id makes Dictionary.Add
            // throw ArgumentException. Unlike EParse, int.Parse here throws on an empty cell.
            if (int.Parse(itemInfoList[i * 2 + firstCol]) > 0)
                EvolveMaterial.Add(int.Parse(itemInfoList[i * 2 + firstCol]), int.Parse(itemInfoList[i * 2 + firstCol + 1]));
        }

        NextLevel = EParse(itemInfoList[21]);

        NeedMoney = EParse(itemInfoList[22]);
        NextevolveID = EParse(itemInfoList[23]);
        NextevolveMoney = EParse(itemInfoList[24]);
        EquipType = EParse(itemInfoList[25]);

        StarsFlag = EParse(itemInfoList[26]);
        // The event rises are parsed as integers and then widened to float.
        EventHPRise = EParse(itemInfoList[27]);
        EventATKRise = EParse(itemInfoList[28]);
        EventDEFRise = EParse(itemInfoList[29]);
    }

    public EquipmentData(SEquipmentPrototype data)
    {
        Id = data.ID;
        BundleName = data.Bundlename;
        Name = data.EquipName;

        Set(data);
    }

    //装备ID
    public int Id { get; private set; }

    public string Name { get; private set; }

    public string BundleName { get; private set; }

    public int Element { get; private set; }

    public int Evolve { get; private set; }

    //品质
    public int Rarity { get; private set; }

    //等级
    public int Level { get; private set; }

    //建议佩戴职业类型(1=SPEED，2=BOMBER，3=DEF，4=ATTACK)
    public int JobType { get; private set; }

    //属性提升：
    public float HPRise { get; private set; }

    public float ATKRise { get; private set; }

    public float DEFRise { get; private set; }

    public float CritRise { get; private set; }


    //下一等级装备ID
    public int Levelmaterial { get; private set; }

    //下一等级装备个数
    public int LevelmaterialNum { get; private set; }


    //进化需要材料
    public Dictionary<int, int> EvolveMaterial { get; private set; }

    public int NextLevel { get; private set; }
    public int NeedMoney { get; private set; }

    public int NextevolveID { get; private set; }
    public int NextevolveMoney { get; private set; }

    //Equip Type
    public int EquipType { get; private set; }

    //1星以上专属属性加成:
    public int StarsFlag { get; private set; }

    public float EventHPRise { get; private set; }

    public float EventATKRise { get; private set; }

    public float EventDEFRise { get; private set; }


    public void Set(SEquipmentPrototype data)
    {
        Element = data.Element;

        HPRise = data.HP;

        ATKRise = data.ATK;

        DEFRise = data.DEF;

        // The prototype's Lucky value feeds CritRise.
        CritRise = data.Lucky;

        StarsFlag = data.StarType.Get();

        EventHPRise = data.HPBuff;

        EventATKRise = data.ATKBuff;

        EventDEFRise = data.DEFBuff;
    }

    private int EParse(string eStr)
    {
        // Example: "" gives 0 and "12" gives 12. A cell holding only a space is not empty, so
        // int.Parse still throws on it.
        return eStr.Length > 0 ? int.Parse(eStr) : 0;
    }

    public override string ToString()
    {
        return "Id: " + Id.ToString() + " Name " + Name;
    }
}
