/*
 * Holds one monster's static stats, built from a text row or from an SMonsterPrototype. Both paths
 * default a zero Size to 1. Both also split a digit string into SubParam, which is its first
 * digit, and Param, which takes each remaining digit as its own entry.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class MonsterData
{
    public MonsterData(string[] itemInfoList)
    {
        Id = int.Parse(itemInfoList[0]);
        CardID = int.Parse(itemInfoList[1]);
        CardName = itemInfoList[2];
        Level = int.Parse(itemInfoList[3]);
        // Invariant culture reads the size with a dot as the decimal separator whatever the
        // locale.
        Size = float.Parse(itemInfoList[4], CultureInfo.InvariantCulture);
        if (Size == 0)
            Size = 1.0f;
        // HP is stored as a long, unlike the other stats.
        HP = long.Parse(itemInfoList[5]);
        ATK = int.Parse(itemInfoList[6]);
        DEF = int.Parse(itemInfoList[7]);
        LUK = int.Parse(itemInfoList[8]);
        AbilityID = int.Parse(itemInfoList[9]);
        StartTurn = int.Parse(itemInfoList[11]);
        MaxTurn = int.Parse(itemInfoList[12]);

        // DropId comes from column 10, which lies before the turn columns 11 and 12 read above.
        DropId = int.Parse(itemInfoList[10]);

        Param = new List<int>();
        // Example: a column 13 value of "3125" gives SubParam 3 and Param [1, 2, 5]. Every
        // character must be a digit, and an empty cell throws when [0] is indexed.
        for (int i = 1; i < itemInfoList[13].Length; i++)
        {
            Param.Add(int.Parse(itemInfoList[13][i].ToString()));
        }

        SubParam = int.Parse(itemInfoList[13][0].ToString());
    }

    public MonsterData(SMonsterPrototype data)
    {
        Id = data.ID;
        CardID = data.cardID;
        CardName = data.name;
        Level = data.Level;
        Size = data.proportion;
        if (Size == 0f)
            Size = 1f;
        HP = data.hp;
        ATK = data.atk;
        DEF = data.def;
        LUK = data.luck;
        AbilityID = data.skillID;
        StartTurn = data.firstRound;
        MaxTurn = data.everyRound;
        DropId = data.debris;

        Param = new List<int>();
        // The prototype path splits the text form of weaknesses digit by digit as above, so a
        // leading '-' in that text would make int.Parse throw.
        string str = data.weaknesses.ToString();
        for (int i = 1; i < str.Length; i++)
        {
            Param.Add(int.Parse(str[i].ToString()));
        }

        SubParam = int.Parse(str[0].ToString());
    }

    public int Id { get; private set; }
    public int CardID { get; private set; }
    public string CardName { get; private set; }
    public int Level { get; private set; }
    public float Size { get; private set; }

    public long HP { get; private set; }
    public int ATK { get; private set; }
    public int DEF { get; private set; }
    public int LUK { get; private set; }

    public int AbilityID { get; private set; }
    public int StartTurn { get; private set; }
    public int MaxTurn { get; private set; }

    public int DropId { get; private set; }

    public List<int> Param { get; private set; }
    public int SubParam { get; private set; }

    public override string ToString()
    {
        return "Id: " + Id.ToString() + " Name " + CardName;
    }
}
