using UnityEngine;
using System;
using LogicModule;

/// <summary>
/// The battle effect prefabs and Play, which spawns one for an agent and returns it (an empty object
/// for an entry without prefab). PO_SCREEN effects stand at the screen point of the agent's team.
/// </summary>
public class VFXManager : MonoBehaviour
{
    public enum VFXPosition
    {
        PO_CENTER,
        PO_SCREEN,
    }

    [Serializable]
    public class sVFX
    {
        public Transform vfxPrefab;
        public VFXPosition position;
    }

    [Serializable]
    public class SkillVFX
    {
        public enum SkillType
        {
            Bullet,
            DirectAttack,
            RushAll,
            MagicAll,
        }

        public int skillID;
        public SkillType type;
        public sVFX[] prepareVFX = new sVFX[0];
        public sVFX[] attackSelfVFX = new sVFX[0];
        public sVFX[] attackVFX = new sVFX[0];
        public sVFX bulletVFX = new sVFX();
    }

    [Serializable]
    public class BuffVFX
    {
        public GameBuff.BF_TYPE[] buffType;
        public sVFX VFX;
    }

    [Serializable]
    public class DeathVFX
    {
        public int[] ModelID;
        public sVFX VFX;
    }

    public static VFXManager Instance { get; private set; }

    // Entry 0 is the default for skills without their own; commonVFX is skill flash, death, model
    // fix; the special attack effects are indexed by element.
    public SkillVFX[] skillVFX = { new SkillVFX() };
    public sVFX[] commonVFX = { new sVFX(), new sVFX(), new sVFX() };
    public DeathVFX[] deathVFX = new DeathVFX[0];
    public sVFX[] specialAttackBuffVFX = { new sVFX(), new sVFX(), new sVFX(), new sVFX(), new sVFX() };
    public sVFX[] specialAttackVFX = { new sVFX(), new sVFX(), new sVFX(), new sVFX(), new sVFX() };
    public BuffVFX[] buffVFX = new BuffVFX[0];
    public Transform[] ballPrefab;
    public Transform linePrefab;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public Transform Play(sVFX vfx, AgentUnity agent)
    {
        Transform t = vfx.vfxPrefab != null ? Instantiate(vfx.vfxPrefab) as Transform : new GameObject("VFX").transform;
        if (vfx.position == VFXPosition.PO_SCREEN)
        {
            t.position = MainGameUnity.instance.screenVFXPosition[agent.Agent.teamId].position;
        }
        else
        {
            t.position = agent.ModelCenter;
            t.parent = agent.transform;
        }
        return t;
    }
}
