using System;
using System.Collections.Generic;
using System.Linq;
using LogicModule;
using UnityEngine;
using Xunit;

// The special-attack gesture recogniser and the skill target picker of the battle screen.
[Collection("Data")]
public class ScreenTests
{
    static List<Vector2> Zigzag(float x0, float y0, float size)
    {
        // A "Z": top bar, diagonal, bottom bar (screen y grows upwards).
        return new List<Vector2> {
            new Vector2(x0, y0 + size), new Vector2(x0 + size, y0 + size),
            new Vector2(x0, y0), new Vector2(x0 + size, y0) };
    }

    static List<Vector2> Circle(int n)
    {
        return Enumerable.Range(0, n + 1).Select(i => new Vector2(100f * (float)Math.Cos(i * 2 * Math.PI / n), 100f * (float)Math.Sin(i * 2 * Math.PI / n))).ToList();
    }

    static HyperGlyphResult Draw(IEnumerable<Vector2> stroke)
    {
        foreach (Vector2 p in stroke) HyperGlyph.AddPoint(new Vector3(p.x, p.y, 0f));
        return HyperGlyph.Recognize();
    }

    [Fact]
    public void HyperGlyphRecognisesATemplateAndRefusesAScribble()
    {
        GestureSet set = new GestureSet();
        set.Templates = new List<Gesture>();
        set.AddTemplate("1").Points = Zigzag(0f, 0f, 10f);
        set.AddTemplate("2").Points = Circle(32);
        HyperGlyph.Init(set);

        // Drawn larger, elsewhere on the screen and a little shaky, point by point.
        System.Random rnd = new System.Random(7);
        List<Vector2> corners = Zigzag(300f, 200f, 180f);
        List<Vector2> stroke = new List<Vector2>();
        for (int s = 0; s < corners.Count - 1; s++)
            for (int i = 0; i < 20; i++)
                stroke.Add(Vector2.Lerp(corners[s], corners[s + 1], i / 20f) + new Vector2((float)rnd.NextDouble() * 6f, (float)rnd.NextDouble() * 6f));
        Assert.Equal("1", Draw(stroke).glyphname);

        List<Vector2> scribble = Enumerable.Range(0, 40).Select(i => new Vector2((float)rnd.NextDouble() * 300f, (float)rnd.NextDouble() * 300f)).ToList();
        Assert.Null(Draw(scribble).glyphname);
        // Each Recognize starts a fresh stroke.
        Assert.Equal("2", Draw(Circle(40)).glyphname);
    }

    [Fact]
    public void SkillControlPicksAtMostMaxCountTargets()
    {
        // Skill row: use type ENEMY|MULTI with attribute 2, so up to two targets.
        string[] row = Enumerable.Repeat("0", 21).ToArray();
        row[0] = "990951"; row[1] = "s"; row[3] = "1"; row[5] = "18"; row[8] = "2"; row[20] = "100";
        DataManager.Instance.SkillData[990951] = new SkillData(row);

        MainGame game = new MainGame();
        game.teams[0] = new Team(0, TeamType.TT_PLAYER);
        game.teams[1] = new Team(1, TeamType.TT_ENEMY);
        Agent caster = new Agent { id = 1, teamId = 0, health = 10 };
        caster.skill = new GameSkill(990951, caster);
        game.teams[0].agents[1] = caster;
        Agent[] enemies = new Agent[4];
        for (int i = 0; i < 4; i++)
        {
            enemies[i] = new Agent { id = 10 + i, teamId = 1, health = i == 3 ? 0 : 10 };
            game.teams[1].agents[enemies[i].id] = enemies[i];
        }

        SkillControl control = new GameObject("SkillControl_Dlg").AddComponent<SkillControl>();
        control.SetSkill(caster, 990951);
        Assert.True(control.Select(enemies[0]));
        Assert.True(control.Select(enemies[1]));
        Assert.False(control.Select(enemies[2]));   // a third pick is refused
        Assert.False(control.Select(enemies[3]));   // the dead one is no candidate
        Assert.False(control.Select(enemies[0]));   // a second click drops the pick
        Assert.True(control.Select(enemies[2]));
    }
}
