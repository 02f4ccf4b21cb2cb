using System.Linq;
using Xunit;

// The battle: a stage started from the map, fought in the Player, to its result.
public class BattleFlowTests
{
    static GameServer.Account Veteran => PveTests.Veteran;

    /// <summary>Starts stage 3 of chapter 1 (two stars stored) and waits for the fight to begin.</summary>
    static GamePlayer StartStage(System.Action<GameServer.Account> change = null)
    {
        GamePlayer player = PveTests.OpenChapter(change);
        PveTests.Stage(player, 3);
        PveTests.Tap(player, "m_StartBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[GameUI]") && player.Find("m_TurnNum") != null, 20));
        return player;
    }

    [Fact]
    public void AnAutoBattleRunsToTheResultAndTheServerStoresTheStars()
    {
        GamePlayer player = StartStage(a => a.exp = 1990);
        PveTests.Tap(player, "m_AutoBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[MatchEnd_Dlg]"), 200));
        Assert.True(player.WaitUntil(() => player.Find("m_OkButton") != null, 30));
        string screen = player.Screen();
        Assert.Contains("+60 XP", screen);
        Assert.DoesNotContain("m_Ok01", screen);
        Assert.Contains("99999 x 140", screen);
        // The wave and skill banners go away after their second.
        Assert.True(screen.Split('\n').Count(l => l.Contains("WaveText(Clone)")) <= 1, screen);
        Assert.Equal(3, Veteran.stars[10103]);
        Assert.Equal(21, Veteran.level);

        PveTests.Tap(player, "m_OkButton");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[LevelUp_Dlg]"), 5));
    }

    [Fact]
    public void AFlickAtAnEnemyShowsItsDamageAndATapShowsItsInfo()
    {
        GamePlayer player = StartStage();
        Assert.True(player.WaitUntil(() => player.Drag("m_BallHolder", "healthBar0") == null, 10));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Text: "), 5));
        PveTests.Tap(player, "healthBar3");
        Assert.Contains("[AgentInfo_Dlg]", player.Screen());
    }

    [Fact]
    public void AStrokeOfTheElementsSymbolAfterAMarkedHitPlaysTheSpecialAttack()
    {
        GamePlayer player = StartStage();
        LogicModule.MainGame game = MainGameUnity.instance.game;
        LogicModule.Agent marked = game.teams[1].agents.Values.First(), other = game.teams[1].agents.Values.Last();
        LogicModule.GameBuff.AddBuffToAgent(marked, LogicModule.GameBuff.BF_TYPE.BF_TYPE_SPECIAL_ATTACK, null, 0, 0, 2);
        long health = other.health;
        Assert.True(player.WaitUntil(() => player.Drag("m_BallHolder", "healthBar0") == null, 10));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[Gesture_Dlg]"), 10), player.Screen());
        // The symbols of the elements 1-4 (Symbols/GestureSet): a line, a V, a Z, a square.
        string[] symbols = { null, "640,550 640,250", "500,500 600,300 700,500", "500,500 700,500 500,300 700,300", "500,300 700,300 700,500 500,500 500,300" };
        Assert.Null(player.Stroke(symbols[game.waitingSpecialAttack]));
        Assert.True(player.WaitUntil(() => other.health < health, 10), player.Screen());
    }

    [Fact]
    public void AClickOnAFullCardUsesItsSkillOnThePickedEnemy()
    {
        GamePlayer player = StartStage();
        var flick = (FlickControl)UnityEngine.Object.FindObjectOfType(typeof(FlickControl));
        Assert.True(player.WaitUntil(() => flick.CanFlick, 10));
        LogicModule.Agent agent = MainGameUnity.instance.game.currentAgent, enemy = MainGameUnity.instance.game.teams[1].agents.Values.First();
        // Another full card outside its turn shows the not-ready hint.
        LogicModule.Agent other = MainGameUnity.instance.game.teams[0].agents.Values.First(a => a != agent && !a.assist && a.IsAlive);
        other.APChange(other.maxAP);
        NGUILabel hint = player.Find("m_SkillNotReadyHint").GetComponent<NGUILabel>();
        hint.enabled = false;
        PveTests.Tap(player, GameUI.instance.GetCardItem(other.id).name);
        Assert.True(hint.enabled);
        Assert.DoesNotContain("[SkillControl_Dlg]", player.Screen());
        agent.APChange(agent.maxAP);
        long health = enemy.health;
        PveTests.Tap(player, GameUI.instance.GetCardItem(agent.id).name);
        PveTests.Tap(player, "m_TargetBtns0");
        PveTests.Tap(player, "m_OkBtn");
        Assert.Equal(0, agent.ap);
        Assert.True(player.WaitUntil(() => enemy.health < health, 10), player.Screen());
        // The skill used up the turn's ball: a flick in the same turn finds nothing to press.
        Assert.Equal("no ball to flick at m_BallHolder", player.Drag("m_BallHolder", "healthBar0"));
    }

    [Fact]
    public void AStageStartsOnlyOnceItsDetailsShow()
    {
        GamePlayer player = PveTests.OpenChapter();
        // The stage's monster pager stands on its details too.
        Assert.Equal("no button m_ArrowNext", player.Click("m_ArrowNext"));
        PveTests.Tap(player, "PveSmallArea#3");
        // The camera still moves in: the start button sits on the stage's details, not on the chapter map.
        Assert.Equal("no button m_StartBtn", player.Click("m_StartBtn"));
        PveTests.Tap(player, "m_StartBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[GameUI]"), 10));
        Assert.Empty(UnityEngine.EngineHost.Exceptions);
    }

    [Fact]
    public void ThePausesOptionsCloseBackToThePauseAndTheFightResumes()
    {
        GamePlayer player = StartStage();
        PveTests.Tap(player, "m_PauseBtn");
        PveTests.Tap(player, "m_Option");
        Assert.Contains("[Options_Dlg]", player.Screen());
        PveTests.Tap(player, "m_OKBtn");
        Assert.True(player.WaitUntil(() => !player.Screen().Contains("[Options_Dlg]"), 2), player.Screen());
        Assert.Contains("[GamePause_Dlg]", player.Screen());
        PveTests.Tap(player, "m_ResumeBtn");
        Assert.DoesNotContain("[GamePause_Dlg]", player.Screen());
        Assert.Equal(1f, UnityEngine.Time.timeScale);
    }

    [Fact]
    public void ForwardDoublesTheFightsSpeedUntilClickedAgain()
    {
        GamePlayer player = StartStage();
        PveTests.Tap(player, "m_ForwardBtn");
        Assert.Equal(2f, UnityEngine.Time.timeScale);
        PveTests.Tap(player, "m_ForwardBtn");
        Assert.Equal(1f, UnityEngine.Time.timeScale);
    }

    [Fact]
    public void QuittingFromThePauseMenuEndsAsALoss()
    {
        GamePlayer player = StartStage();
        PveTests.Tap(player, "m_PauseBtn");
        PveTests.Tap(player, "m_QuitBtn");
        PveTests.Tap(player, "m_OkButton");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[MatchEnd_Dlg]"), 10));
        Assert.Contains("+0 XP", player.Screen());
        Assert.True(player.Find("m_LoseGroup").activeInHierarchy);
        Assert.Contains("m_Ok01", player.Screen());
        Assert.Equal(2, Veteran.stars[10103]);
        Assert.Equal(64, Veteran.energy);
    }

    [Fact]
    public void AReportsReplayPlaysToItsEndAndReturnsToTheHistory()
    {
        GamePlayer player = PveTests.Login();
        PveTests.Tap(player, "m_PvpBtn");
        PveTests.Tap(player, "m_Arena");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("Battles left: 10/10")));
        PveTests.Tap(player, "m_ChallengeBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVPChooseOpponent_Panel]")));
        PveTests.Tap(player, "m_ChallengeBtn#1");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[TeamCardSet_Dlg]")));
        PveTests.Tap(player, "m_OkBtn");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[PVPHome_Panel]"), 300));
        PveTests.Tap(player, "m_HistoryBtn");
        PveTests.Tap(player, "m_Replay");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("The replay has ended."), 400));
        player.Wait(1);
        PveTests.Tap(player, "m_OkButton");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[BattleHistory_Panel]"), 30), player.Screen());
    }
}
