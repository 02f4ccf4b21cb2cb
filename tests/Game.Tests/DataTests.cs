using System.IO;
using System.Reflection;
using Xunit;

public class DataTests
{
    // Re-runs DataManager.Init, as PatchManager does after a patch.
    static void Reparse()
    {
        typeof(DataManager).GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(DataManager.Instance, null);
    }

    static void WithPatch(string table, string text, System.Action check)
    {
        Directory.CreateDirectory(PatchManager.patchPath);
        string path = PatchManager.patchPath + table + ".txt";
        File.WriteAllText(path, text);
        try
        {
            Reparse();
            check();
        }
        finally
        {
            File.Delete(path);
            Reparse();
        }
    }

    [Fact]
    public void InitCompletesAndTheFirstMissionsRowsAreFound()
    {
        DataManager data = DataManager.Instance;
        foreach (int match in new[] { 10001, 10002, 10003, 10101 })
        {
            BattleWaveData wave = data.BattleWaveData[data.BattleData[match].Waves[0]];
            foreach (int monster in wave.Monsters.Values)
            {
                CardData card = data.CardData[data.MonsterData[monster].CardID];
                Assert.True(data.ModelData.ContainsKey(card.ModelID));
                Assert.Equal(1, data.ItemData[card.Id].ItemType);
            }
            Assert.True(data.LevelData.ContainsKey(match));
        }
        Assert.Equal(100004, data.LevelData[10103].BossID);
        Assert.Equal(3, data.LevelData[10103].MonsterList[2004100]);
        Assert.True(data.SkillData.ContainsKey(data.CardData[1001100].Skill[0]));
        Assert.Equal(4, data.StoryData[101040].Content[0].Split(':').Length);
        Assert.NotEqual(0, data.GameDataHash);
        Assert.Equal("Wave 1/2", string.Format(StringLoc.Loc("fWave"), 1, 2));
    }

    [Fact]
    public void APatchedTableReplacesTheBuiltInOne()
    {
        Assert.Equal(10, DataManager.Instance.TouchstoneData[1].NeedGold);
        WithPatch("conversionnum.Touchstone", "ID\nint\n-\n1\t77\t500\n", () =>
        {
            Assert.Equal(77, DataManager.Instance.TouchstoneData[1].NeedGold);
            Assert.Single(DataManager.Instance.TouchstoneData);
        });
        Assert.Equal(10, DataManager.Instance.TouchstoneData[1].NeedGold);
    }

    [Fact]
    public void ARowFailingItsColumnCheckIsSkipped()
    {
        WithPatch("bufftype.Sheet1", "Id\tName\tDesc\tIconName\nint\tstring\tstring\tstring\n-\t-\t-\t-\n7\tGuard\tTakes less damage.\tbuff_def\n8\tShort\n", () =>
        {
            Assert.Equal("buff_def", DataManager.Instance.BuffData[7].IconName);
            Assert.False(DataManager.Instance.BuffData.ContainsKey(8));
        });
    }
}
