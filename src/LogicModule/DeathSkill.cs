/*
 * Fires from OnDeath. Subtype Attack damages the auto-selected targets in the owner's element;
 * subtype Heal heals every living, non-BossWeakness agent of the owner's team. Both use the
 * owner's action value for param1 and add one skill entry per affected agent to the shared hpdict.
 */
using System;
using System.Collections.Generic;

namespace LogicModule
{
    public class DeathSkill: PassiveSkill
    {
        public enum Type
        {
            Attack,
            Heal
        }

        public DeathSkill(int _id, Agent _ag): base(_id, _ag){}

        public override void OnDeath(ref List<HpDeltaInfo> hpdict)
        {
            base.OnDeath(ref hpdict);
            switch ((Type)subType)
            {
                case Type.Attack:
                {
                    Agent[] targets = GetAutoTarget();
                    // GetAutoTarget returns null when it finds no candidate, and then nothing is
                    // damaged.
                    if (targets == null)
                    {
                        return;
                    }
                    foreach (var ag in targets)
                    {
                        if (ag.IsAlive && ag.type != AgentType.BossWeakness)
                        {
                            HpDeltaInfo tmp = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, 0, ag.id, owner.id);
                            tmp.paramId = skillId;
                            ag.DoDamage(owner, owner.GetActionValue(param1), owner.element, ref tmp);
                            hpdict.Add(tmp);
                        }
                    }
                    break;
                }
                case Type.Heal:
                {
                    foreach (var kvp in MainGame.instance.teams[owner.teamId].agents)
                    {
                        // The owner is healed too if it is still alive.
                        if (kvp.Value.IsAlive && kvp.Value.type != AgentType.BossWeakness)
                        {
                            // The entry's target id is the dictionary key, not the agent's id, so
                            // it matches the agent only when agents are keyed by their id.
                            HpDeltaInfo tmp = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, 0, kvp.Key, owner.id);
                            tmp.paramId = skillId;
                            kvp.Value.DoHeal(owner, owner.GetActionValue(param1), ref tmp);
                            hpdict.Add(tmp);
                        }
                    }
                    break;
                }
            }
        }
    }
}
