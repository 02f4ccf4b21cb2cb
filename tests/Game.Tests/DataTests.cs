/*
 * Checks the game's data tables as DataManager loads them, plus two screen flows that read those
 * tables. Table checks go through WithPatch, which writes a text table into PatchManager's patch
 * folder, reparses through the private Init, runs the assertions, then deletes the file and
 * reparses again. DataManager.Instance is shared by every test, so each patch is undone before the
 * next test reads it. Log captures what the game writes to the error stream, and the prize-table
 * test checks that output.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

public class DataTests
{
    // Re-runs DataManager.Init, as PatchManager does after a patch.
    static void Reparse()
    {
        // Init is private, so it is found by reflection with instance and non-public flags and
        // invoked on the singleton with no arguments; GetMethod with these flags alone would not
        // find a public Init.
        typeof(DataManager).GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(DataManager.Instance, null);
    }

    static void WithPatch(string table, string text, System.Action check)
    {
        // CreateDirectory does nothing when the folder already exists. The file name is the table
        // name plus .txt, e.g. conversionnum.Touchstone.txt.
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
            // Deleting and reparsing in finally restores the built-in table even when check
            // throws, so a failed assertion leaves no patched data for later tests.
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
            // Each match's first wave is followed through the monster, card, model and item rows,
            // so a missing key anywhere in that chain throws from a dictionary indexer and fails
            // the test.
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
        // Story content is colon-separated; the first line of this story must split into four
        // fields.
        Assert.Equal(4, data.StoryData[101040].Content[0].Split(':').Length);
        Assert.NotEqual(0, data.GameDataHash);
        Assert.Equal("Wave 1/2", string.Format(StringLoc.Loc("fWave"), 1, 2));
    }

    [Fact]
    public void APatchedTableReplacesTheBuiltInOne()
    {
        Assert.Equal(10, DataManager.Instance.TouchstoneData[1].NeedGold);
        // The patch has header, type and check rows, then one data row with id 1. The assertions
        // show its next field lands in NeedGold as 77 and no built-in rows remain, so a patched
        // table replaces the built-in one rather than merging with it.
        WithPatch("conversionnum.Touchstone", "ID\nint\n-\n1\t77\t500\n", () =>
        {
            Assert.Equal(77, DataManager.Instance.TouchstoneData[1].NeedGold);
            Assert.Single(DataManager.Instance.TouchstoneData);
        });
        // Back to 10 once WithPatch has deleted the file and reparsed.
        Assert.Equal(10, DataManager.Instance.TouchstoneData[1].NeedGold);
    }

    [Fact]
    public void ARowFailingItsColumnCheckIsSkipped()
    {
        // Row 7 has all four columns and loads. Row 8 has only two of the header's four and is
        // dropped.
        WithPatch("bufftype.Sheet1", "Id\tName\tDesc\tIconName\nint\tstring\tstring\tstring\n-\t-\t-\t-\n7\tGuard\tTakes less damage.\tbuff_def\n8\tShort\n", () =>
        {
            Assert.Equal("buff_def", DataManager.Instance.BuffData[7].IconName);
            Assert.False(DataManager.Instance.BuffData.ContainsKey(8));
        });
    }

    /// <summary>Runs act and returns what the game logged to the error stream meanwhile.</summary>
    internal static string Log(System.Action act)
    {
        // The current writer is kept so the finally block can restore it even if act throws; while
        // act runs, error output goes only to the StringWriter.
        TextWriter err = System.Console.Error;
        var log = new StringWriter();
        System.Console.SetError(log);
        try { act(); }
        finally { System.Console.SetError(err); }
        return log.ToString();
    }

    [Fact]
    public void FiveTrainingDollsAreExchangedForOneOfTheNextGrade()
    {
        GamePlayer player = PveTests.Login(a =>
        {
            // Two extra first-grade experience cards are added before login, each in the account's
            // next free card slot.
            for (int i = 0; i < 2; i++) a.cards.Add(new GameServer.Item { id = GameEnum.CARD_EXPID01, slot = GameServer.Account.NextSlot(a.cards) });
        });
        PveTests.Tap(player, "m_CardBtn");
        // The team's leader skill is the one in effect.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_LeaderSkilLab: Team leader skill: Guardian's Will Lv.1")));
        PveTests.Tap(player, "m_CardList0#2");
        PveTests.Tap(player, "m_UpgradeBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[CardUpgrade_Panel]")));
        PveTests.Tap(player, "m_Exchangebtn");
        Assert.Contains("Trade every 5 experience cards of one grade for 1 of the next grade?", player.Screen());
        PveTests.Tap(player, "m_OkButton");
        // Waits for a next-grade card to appear in the local card data; the screen text is passed
        // as the failure message.
        Assert.True(player.WaitUntil(() => PlayerInfomation.Instance.CardData.Values.Any(c => c.ID == GameEnum.CARD_EXPID02)), player.Screen());
        Assert.DoesNotContain(PlayerInfomation.Instance.CardData.Values, c => c.ID == GameEnum.CARD_EXPID01);
        Assert.Equal("Yellow Training Doll", PlayerInfomation.Instance.CardData.Values.Single(c => c.ID == GameEnum.CARD_EXPID02).Data.Name);
    }

    [Fact]
    public void BothPrizeTablesOpenWithEveryIdInTheTables()
    {
        GamePlayer player = PveTests.Login();
        PveTests.Tap(player, "m_ShopBtn");
        string log = Log(() =>
        {
            foreach (string look in new[] { "m_GoldLook/m_Lookbtn", "m_CoinLook/m_Lookbtn" })
            {
                PveTests.Tap(player, look);
                Assert.True(player.WaitUntil(() => player.Screen().Contains("[DrawCardDescriptiop_Dlg]")));
                // Keeps the dialog open a moment before OK closes it. Closing is then awaited, so
                // the second table opens from the shop screen.
                player.Wait(1);
                PveTests.Tap(player, "m_OkBtn");
                Assert.True(player.WaitUntil(() => !player.Screen().Contains("[DrawCardDescriptiop_Dlg]")));
            }
        });
        // Any logging of that message while either table was open fails the test.
        Assert.DoesNotContain("Class ID is Error", log);
    }
}
