/*
 * Holds one skill's static data, built from a text row or from an SSkillPrototype. The row
 * constructor reads fixed columns and parses floats with invariant culture. The prototype
 * constructor builds the display Name, copies the description, upgrade cost and material count,
 * and then calls Set for the combat and effect fields; Set can be called again to refresh them. In
 * Des, the two-character sequence backslash-n becomes a real newline.
 */
using System.Globalization;
public class SkillData
{
	public SkillData(string[] itemInfoList)
	{
		Id = int.Parse( itemInfoList[0] );

        Name = itemInfoList[1];

        BundleName = itemInfoList[2];

        Level = int.Parse(itemInfoList[3]);

        Des = itemInfoList[4].Replace("\\n", "\n");

        UseType = int.Parse(itemInfoList[5]);

        SkillType = int.Parse(itemInfoList[6]);

        SubType = int.Parse(itemInfoList[7]);

        SkillAttribute = int.Parse(itemInfoList[8]);

        // Invariant culture always treats the dot as the decimal separator.
        Param1 = float.Parse(itemInfoList[9], CultureInfo.InvariantCulture);

        Param2 = float.Parse(itemInfoList[10], CultureInfo.InvariantCulture);

        Time = int.Parse(itemInfoList[11]);

        UpgradeCost = int.Parse(itemInfoList[12]);

        // UpgradeMaterial is read from column 18, out of column order, and column 17 is not read.
        UpgradeMaterial = int.Parse(itemInfoList[18]);

        EffectActiveType = int.Parse(itemInfoList[13]);

        EffectType = int.Parse(itemInfoList[14]);

        EffectParam = float.Parse(itemInfoList[15], CultureInfo.InvariantCulture);

        EffectTime = int.Parse(itemInfoList[16]);

        NextLevel = int.Parse(itemInfoList[19]);

        // HitRate at column 20 is the highest column read, so a row needs at least 21 columns.
        HitRate = int.Parse(itemInfoList[20]);
	}

    public SkillData(SSkillPrototype data)
    {
        Id = data.ID;
        // The level suffix is Id modulo 1000, not data.Level, so Id 12003 gives "Lv3".
        Name = string.Format("{0} Lv{1}", data.Name, Id %1000);
        BundleName = data.BundleName;
        Level = data.Level;

        Des = data.Des.Replace("\\n", "\n");

        UpgradeCost = data.upgradeCost;
        UpgradeMaterial = data.materialNum;

        Set(data);
    }


    public int Id { get; private set; }

    public string Name { get; private set; }

    public string BundleName { get; private set; }

    /// <summary>
    /// 技能等级
    /// </summary>
    public int Level { get; private set; }

    public string Des { get; private set; }

    public int UseType { get; private set; }

    /// <summary>
    /// 主动/被动/队长
    /// </summary>
    public int SkillType { get; private set; }


    public int SubType { get; private set; }

    public int SkillAttribute { get; private set; }

    public float Param1 { get; private set; }

    public float Param2 { get; private set; }

    /// <summary>
    /// 持续时间
    /// 0：一回合
    /// -1：永久
    /// </summary>
    public int Time { get; private set; }

    public int UpgradeCost { get; private set; }

    public int UpgradeMaterial { get; private set; }

    public int NextLevel { get; private set; }

    public int EffectActiveType { get; private set; }

    public int EffectType { get; private set; }

    public float EffectParam { get; private set; }

    public int EffectTime { get; private set; }

    public int HitRate { get; private set; }

    public void Set(SSkillPrototype data)
    {
        UseType = data.UseType;

        SkillType = data.SkillType;

        SubType = data.SubType;

        SkillAttribute = data.SkillAttribute;

        Param1 = data.Para1;

        Param2 = data.Para2;

        Time = (int)data.Time;

        EffectActiveType = data.activeType;

        EffectType = (int)data.buffType;

        EffectParam = data.effectCount;

        EffectTime = (int)data.effectTime;

        HitRate = data.hintNum;
    }

    public override string ToString()
    {
        return "Id: " + Id.ToString() + " Name " + Name;
    }
}
