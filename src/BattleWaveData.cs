/*
 * Builds one battle wave either from a text row of at least 11 columns or from an SBattlesData
 * record, exposing the results as read-only properties. Both constructors read six monster slots
 * and keep only positive ids, keyed by slot index 0 to 5, so Monsters can have gaps. The row
 * constructor reads the slots from columns 2 to 7, and the next wave, wave type and boss from
 * columns 8 to 10.
 */
using System.Collections.Generic;
public class BattleWaveData
{
    public BattleWaveData(string[] itemInfoList)
    {
        Id = int.Parse(itemInfoList[0]);
        MatchId = int.Parse(itemInfoList[1]);

        Monsters = new Dictionary<int, int>();
        for (int i = 0; i < 6; i++)
        {
            int monster = int.Parse(itemInfoList[2 + i]);
            // Example: slot values 0,1001,0,0,1002,0 give Monsters {1:1001, 4:1002}; zero or
            // negative slots add no key.
            if (monster > 0)
            {
                Monsters[i] = monster;
            }
        }

        NextWave = int.Parse(itemInfoList[8]);
        WaveType = int.Parse(itemInfoList[9]);
        BossId = int.Parse(itemInfoList[10]);
    }

    public BattleWaveData(SBattlesData data)
    {
        Id = data. ID;
        MatchId = data.CombatID;

        Monsters = new Dictionary<int, int>();
        for (int i = 0; i < 6; i++)
        {
            int monster = (int)data.MonsterIDVec[i];
            if (monster > 0)
            {
                Monsters[i] = monster;
            }
        }

        NextWave = data.nextWave;
        WaveType = data.type;
        BossId = data.bossID;
    }

    public int Id { get; private set; }

    public Dictionary<int,int> Monsters { get; private set; }

    public int NextWave { get; private set; }

    public int WaveType { get; private set; }

    public int BossId { get; private set; }

    public int MatchId { get; private set; }

    public override string ToString()
    {
        return "Id: " + Id.ToString();
    }

}
