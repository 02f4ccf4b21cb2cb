/// <summary>
/// Holds one card's static stats, built either from a text row or from an SCardPrototype. The row
/// constructor reads fixed column positions. The prototype constructor copies the identity fields
/// and then calls Set. Set copies the combat stats, skills, growth values and Fury, and can be
/// called again later to refresh them without touching Id, Name, BundleName, ModelID, Rarity or
/// Type.
/// </summary>
public class CardData
{
	public CardData(string[] itemInfoList)
	{
		Id = int.Parse( itemInfoList[0] );

        Name = itemInfoList[1];

        BundleName = itemInfoList[2];

        ModelID = int.Parse(itemInfoList[3]);

        Element = int.Parse(itemInfoList[4]);

        Rarity = int.Parse(itemInfoList[5]);

        Type = int.Parse(itemInfoList[6]);

        HP = int.Parse(itemInfoList[7]);

        ATK = int.Parse(itemInfoList[8]);

        DEF = int.Parse(itemInfoList[9]);

        Lucky = int.Parse(itemInfoList[10]);

        LeaderSkill = int.Parse(itemInfoList[11]);

        // Skills come from seven consecutive columns, 12 through 18, so the array always has
        // length 7.
        Skill = new int[7];
        for (int i = 0; i < 7; i++)
        {
            Skill[ i] = int.Parse(itemInfoList[12 + i]);
        }

        EvolveID = int.Parse(itemInfoList[20]);

        EvolveNum = int.Parse(itemInfoList[21]);

        MonsterType = int.Parse(itemInfoList[23]);

		// Columns 19 and 22 are not read.
		Area = int.Parse( itemInfoList[ 24] );

		EventFlag = int.Parse( itemInfoList[ 25 ] );

		// The growth columns are parsed as integers before being stored in float properties, so a
		// row value such as 1.5 makes int.Parse throw FormatException.
		HPRise = int.Parse( itemInfoList[ 26 ] );

		ATKRise = int.Parse( itemInfoList[ 27 ] );

		DEFRise = int.Parse( itemInfoList[ 28 ] );

        // Fury sits at column 36, so a row needs at least 37 columns; columns 29 to 35 are not
        // read.
        Fury = int.Parse(itemInfoList[36]);
	}

    public CardData(SCardPrototype data)
    {
        Id = data.ID;
        Name = data.CardName;
        BundleName = data.BundleName;
        ModelID = data.ModelID;
        Rarity = data.Rarity;
        Type = data.Type.Get();

        Set(data);
    }

    public int Id { get; private set; }

    public string Name { get; private set; }

    public string BundleName { get; private set; }

    public int ModelID { get; private set; }

    //元素属性（0=无、1=火、2=风、3=水、4=冥、5=土、6=光、7=暗）（字典表type=1）
    public int Element { get; private set; }

    //品质（0=N、1=R、2=SR、3=SSR、4=EX、5=UL）（字典表type=2
    public int Rarity { get; private set; }

    //职业类型(SPEED=速度、BOMBER=轰炸、DEF=防御、ATTACK=攻击)（字典表type=3）
    public int Type { get; private set; }

    public int HP { get; private set; }

    public int ATK { get; private set; }

    public int DEF { get; private set; }

    public int Lucky { get; private set; }

    //战斗初始技能//队长技能
    public int LeaderSkill { get; private set; }

    public int[] Skill { get; private set; }

    //进化
    public int evolve { get; private set; }

    //进化素材等级
    public int EvolveID { get; private set; }

    //进化素材数量
    public int EvolveNum { get; private set; }

    //怪物种类
    public int MonsterType { get; private set; }

    public int Area { get; private set; }

    public int EventFlag { get; private set; }

    public float HPRise { get; private set; }

    public float ATKRise { get; private set; }

    public float DEFRise { get; private set; }

    public bool IsEvent { get; private set; }


    //最大激活进度
    public int Fury { get; private set; }

    public void Set(SCardPrototype data)
    {
        Element = data.Element;

        HP = data.HP;

        ATK = data.ATK;

        DEF = data.DEF;

        Lucky = data.Lucky;

        LeaderSkill = data.teamSkillID;

        // Each call makes a fresh array of seven. Entries past SkillIDVec.Count stay 0, and more
        // than seven ids would index past the array and throw.
        Skill = new int[7];

        for (int i = 0; i < data.SkillIDVec.Count; i++)
        {
            Skill[i] = (int)data.SkillIDVec[i];
        }

        EventFlag = data.starType.Get();

        HPRise = data.HpBuff;

        DEFRise = data.Defbuff;

        ATKRise = data.AtkBuff;

        Fury = data.Fury;
    }

    public override string ToString()
    {
        return "Id: " + Id.ToString() + " Name " + Name;
    }
}
