// Stand-in for the battle art the Player has no files of (a part of the Menu_Battle scene): the models'
// animation groups (GamePrefab's list, and on each loaded model a child named after its group carrying
// the clips) and the animation events the attack clips raise halfway (AgentAnimation's receivers); it wakes
// the battle (MainGameUnity) in its first frame, once the interface has started.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class BattleArt : MonoBehaviour
{
    const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
    static readonly FieldInfo model = typeof(AgentUnity).GetField("m_Model", Private), group = typeof(AgentUnity).GetField("m_GroupName", Private),
        anim = typeof(AgentUnity).GetField("m_Anim", Private);
    static readonly string[] attacks = { "Clip_Attack1", "Clip_Attack2", "Clip_Attack_Summon" };
    readonly HashSet<AnimationState> fired = new HashSet<AnimationState>();
    public GameObject game;

    /// <summary>One group a model bundle: its name after the prefix (CH_TideKnight: TideKnight); the weak points' crystals
    /// (CH_BossCrystal_N, AgentUnity.Set) share one.</summary>
    void Awake()
    {
        GamePrefab.instance.AnimGroups = DataManager.Instance.CardData.Values.Select(c => c.BundleName).Append("CH_BossCrystal").Where(b => b != null && b.Contains("_"))
            .Distinct().Select(b => new GamePrefab.AnimGroup { GroupName = b.Substring(b.IndexOf('_') + 1) }).ToArray();
    }

    void Update()
    {
        if (game != null && !game.activeSelf) game.SetActive(true);
        if (MainGameUnity.instance == null) return;
        foreach (AgentUnity a in MainGameUnity.instance.agentDict.Values.ToList())
        {
            if (a == null) continue;
            Transform m = (Transform)model.GetValue(a);
            string g = (string)group.GetValue(a);
            if (m != null && a.AnimGroup == null && !string.IsNullOrEmpty(g))
            {
                GameObject go = new GameObject(g);
                go.transform.parent = m;
                AnimationGroup ag = go.AddComponent<AnimationGroup>();
                ag.clips = Enum.GetNames(typeof(AnimationGroup.ClipType)).Select(n => new AnimationClip { name = n }).ToArray();
                Animation an = m.animation ?? m.gameObject.AddComponent<Animation>();
                foreach (AnimationClip c in ag.clips) an.AddClip(c, c.name);
                a.SetModel(m);
            }
            Animation played = (Animation)anim.GetValue(a);
            if (played == null || a.agentAnimation == null) continue;
            foreach (string clip in attacks)
            {
                AnimationState s = played[clip];
                if (s == null) continue;
                if (!s.enabled || s.time < s.length / 2) { fired.Remove(s); continue; }
                if (!fired.Add(s)) continue;
                foreach (string e in new[] { "normalAttack", "skillOneHit", "AttackNotify" }) a.agentAnimation.SendMessage(e, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
