/*
 * Reacts to the owner's basic attack. OnAttack looks in the shared hpdict for the first basic,
 * non-positive entry the owner dealt, and does nothing if there is none. Otherwise subType picks
 * one follow-up: an extra hit on the same enemy, a self-heal, a heal of auto-selected targets or a
 * heal of the lowest-HP ally. Each follow-up is scaled by that entry's value times param1 and adds
 * its own skill entries to hpdict.
 */
using System;
using System.Collections.Generic;

namespace LogicModule
{
    public class AttackPassiveSkill: PassiveSkill
    {
        public enum Type
        {
            RecoverWhenKill,
            RecoverAllie,
            ExtraHit,
            RecoverWeakestAllie
        }

        public AttackPassiveSkill(int _id, Agent _ag): base(_id, _ag){}

        public override void OnAttack(ref List<HpDeltaInfo> hpdict)
        {
            base.OnAttack(ref hpdict);
            // Damage is stored as a negative value, so value <= 0 picks the hit; Find returns only
            // the first match, so one attack drives at most one set of follow-ups.
            HpDeltaInfo attackInfo = hpdict.Find(x => x.fromId == owner.id && x.value <= 0 && x.type == AG_HURT_TYPE.AG_HURT_BASIC);
            if (attackInfo == null)
            {
                return;
            }

            switch ((Type)subType)
            {
                case Type.ExtraHit:
                {
                    // The hit target is looked up in the other team, teams[1 - teamId], which
                    // expects team ids 0 and 1.
                    Agent enemy = MainGame.instance.teams[1 - owner.teamId].agents[attackInfo.agentId];
                    // param2 is a chance given as a fraction: with 0.3 the extra hit lands when
                    // the roll is at most 30, and only if the enemy is still alive.
                    if (MainGame.instance.rand.Range(0, 100) <= param2 * 100f && enemy.IsAlive)
                    {
                        HpDeltaInfo tmp = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, 0, enemy.id, owner.id);
                        tmp.paramId = skillId;
                        // The attack value is negative, so Ceiling rounds toward zero: -105 * 0.5
                        // = -52.5 becomes -52.
                        tmp.value = (long) Math.Ceiling(attackInfo.value * param1);
                        tmp.flag |= 512;
                        enemy.HPChange(tmp.value, owner);
                        hpdict.Add(tmp);
                    }
                    break;
                }
                case Type.RecoverWhenKill:
                {
                    if ((attackInfo.flag & 256) > 0)
                    {
                        HpDeltaInfo tmp = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, 0, owner.id, owner.id);
                        tmp.paramId = skillId;
                        // Negating turns the damage into a positive heal, e.g. value -200 and
                        // param1 0.1 give Floor(20) = 20.
                        owner.DoHeal(owner, (int) Math.Floor(-attackInfo.value * param1), ref tmp);
                        hpdict.Add(tmp);
                    }
                    break;
                }
                case Type.RecoverAllie:
                {
                    Agent[] targets = GetAutoTarget();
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
                            ag.DoHeal(owner, (int) Math.Floor(-attackInfo.value * param1), ref tmp);
                            hpdict.Add(tmp);
                        }
                    }
                    break;
                }
                case Type.RecoverWeakestAllie:
                {
                    Agent weakest = null;
                    // The owner is a candidate too; because the test is a strict <, a tie keeps
                    // the agent met first in the dictionary's order.
                    foreach (var kvp in MainGame.instance.teams[owner.teamId].agents)
                    {
                        if (kvp.Value.IsAlive && kvp.Value.type != AgentType.BossWeakness)
                        {
                            if (weakest == null)
                            {
                                weakest = kvp.Value;
                            }
                            else if (kvp.Value.HpPercent < weakest.HpPercent)
                            {
                                weakest = kvp.Value;
                            }
                        }
                    }
                    if (weakest != null)
                    {
                        HpDeltaInfo tmp = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, 0, weakest.id, owner.id);
                        tmp.paramId = skillId;
                        weakest.DoHeal(owner, (int) Math.Floor(-attackInfo.value * param1), ref tmp);
                        hpdict.Add(tmp);
                    }
                    break;
                }
            }
        }
    }
}
