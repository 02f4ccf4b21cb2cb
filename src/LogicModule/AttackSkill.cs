/*
 * Resolves damage-dealing skills. After the shared skill step, each target gets a fresh
 * HpDeltaInfo tagged with this skill's id. The subType chooses how the damage is computed and
 * flagged, and the record is then appended to hpdict for the caller. Most branches scale with
 * owner.GetActionValue(param1). param2 means something different in each branch: a heal ratio, a
 * hit count, a chain decay or an HP threshold.
 */
using System;
using System.Collections.Generic;

namespace LogicModule
{
    public class AttackSkill : GameSkill
    {
        public enum AttackSkillType
        {
            AS_Normal,
            AS_Percent ,
            AS_FinalDamage ,
            AS_DrainHp ,
            AS_Critical ,
            AS_MultiHit ,
            AS_BurnOut ,
            AS_Chain ,
            AS_OneHitKill,
        };

        public AttackSkill(int _id, Agent _ag)
            : base(_id, _ag)
        {

        }


        protected override void SkillUse(Agent[] target, ref List<HpDeltaInfo> hpdict)
        {
            base.SkillUse(target, ref hpdict);

            float chainRate = 1;
            foreach (var tar in target)
            {
                HpDeltaInfo hpInfo = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, 0, tar.id, owner.id);
                hpInfo.paramId = skillId;
                //基础属性值(攻击)*(系数+等级成长)
                switch (subType)
                {
                    case (int)AttackSkillType.AS_Normal:
                        {

                            tar.DoDamage(owner, owner.GetActionValue(param1), owner.element, ref hpInfo);
                        }
                        break;
                    case (int)AttackSkillType.AS_Percent:
						{
							hpInfo.flag |= (int)GameData.DAMAGE_MASK.DM_SECRECT_WEAPON;
                            // Damage is param1 of the target's max health, raised to at least
                            // twice the owner's max health. For example, a target with max 1000
                            // and param1 0.1 gives 100, and an owner with max 300 lifts that to
                            // 600.
                            hpInfo.value = (long)(tar.maxHealth * param1);
							if(hpInfo.value < owner.maxHealth * 2)
							{
								hpInfo.value = owner.maxHealth *2;
							}
                            tar.DoDamage(owner, hpInfo.value, owner.element, ref hpInfo);
						}
						break;
                    case (int)AttackSkillType.AS_FinalDamage:
                        {
							hpInfo.flag |= (int)GameData.DAMAGE_MASK.DM_SECRECT_WEAPON;
                            tar.DoDamage(owner, owner.GetActionValue(param1), owner.element, ref hpInfo);
                        }
                        break;
                    case (int)AttackSkillType.AS_DrainHp:
                        {
                            tar.DoDamage(owner, owner.GetActionValue(param1), owner.element, ref hpInfo);
                            HpDeltaInfo drainInfo = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, 0, owner.id, tar.id);
                            drainInfo.paramId = skillId;
                            // The heal is -hpInfo.value times param2, floored, so it depends on
                            // what DoDamage wrote back into hpInfo. If value is -200 and param2 is
                            // 0.3, the owner heals 60. The drain gets its own record with owner
                            // and target swapped.
                            owner.DoHeal(owner, (int)Math.Floor(-hpInfo.value * param2), ref drainInfo);
                            hpdict.Add(drainInfo);
                        }
                        break;

                    case (int)AttackSkillType.AS_Critical:
                        {
                            hpInfo.flag |= (int)GameData.DAMAGE_MASK.DM_CRITICAL;
							tar.DoDamage(owner, owner.GetActionValue(param1), owner.element, ref hpInfo);
                        }
                        break;

                    case (int)AttackSkillType.AS_MultiHit:
                        {
                            // Hits param2 times, truncated to an int, so a param2 below 1 means no
                            // hit at all. Only one record is added to hpdict for all the hits.
                            for (int i = (int)param2; i >0; --i)
                            {
                                tar.DoDamage(owner, owner.GetActionValue(param1), owner.element, ref hpInfo);
                            }
                        }
                        break;
                    case (int)AttackSkillType.AS_BurnOut:
                        {
                            // A target carrying the sacrifice buff takes double the action value.
                            if (tar.buff.ContainsKey(GameBuff.BF_TYPE.BF_TYPE_SACRIFICE))
                            {
                                tar.DoDamage(owner, owner.GetActionValue(param1) * 2, owner.element, ref hpInfo);
                            }
                            else
                            {
                                tar.DoDamage(owner, owner.GetActionValue(param1), owner.element, ref hpInfo);
                            }
                            break;
                        }
                    case (int)AttackSkillType.AS_Chain:
                        {
                            tar.DoDamage(owner, owner.GetActionValue(param1 * chainRate), owner.element, ref hpInfo);
                            // The rate is shared across the target loop, so the order of targets
                            // matters. With param2 0.5, three targets take 100%, 50% and 25% of
                            // param1.
                            chainRate *= param2;
                            break;
                        }
                    case (int)AttackSkillType.AS_OneHitKill:
                        {
                            // Only a target that is not a RaidBoss and whose HpPercent is below
                            // param2 takes damage equal to its max health. Every other target
                            // takes a normal hit.
                            if (tar.HpPercent < param2 && tar is RaidBoss == false)
                            {
                                hpInfo.flag |= (int)GameData.DAMAGE_MASK.DM_SECRECT_WEAPON;
                                tar.DoDamage(owner, tar.maxHealth, owner.element, ref hpInfo);
                            }
                            else
                            {
                                tar.DoDamage(owner, owner.GetActionValue(param1), owner.element, ref hpInfo);
                            }
                            break;
                        }
                        
                }


                hpdict.Add(hpInfo);
            }
        }
    }
}
