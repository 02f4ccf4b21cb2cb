/*
 * Holds a battle's Id and a Waves list of integer ids that starts empty; ToString shows only the
 * Id.
 */
using System.Collections.Generic;

public class BattleData
{

    public BattleData(int _id)
    {
        Id = _id;
        Waves = new List<int>();
    }

    public int Id { get; private set; }

    public List<int> Waves { get; private set; }

    public override string ToString()
    {
        return "Id: " + Id.ToString();
    }
}
