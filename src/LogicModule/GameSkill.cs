/*
 * Base class of active skills. The constructor reads the skill's row from DataManager by id and
 * derives maxCount from the useType flags, which GetAutoTarget uses to pick targets. Use checks
 * the target count and rolls a hit for each target. It records the misses, then runs PreUse,
 * SkillUse and AfterUse in that order on the remaining targets; subclasses override these three.
 * CreateNewSkill maps the row's SkillType to a subclass.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace LogicModule
{
    public class GameSkill
    {

        /// <summary>
        /// Bit flags OR-ed together in useType; GetAutoTarget reads ENEMY, ALLIE and SELF, and the
        /// constructor reads ALL and MULTI.
        /// </summary>
        public enum SkillUseTypeFlag
        {
            PASSIVE = 0x01,
            ENEMY = 0x02,
            ALLIE = 0x04,
            SELF = 0x08,
            MULTI = 0x10,
            ALL = 0x20,
            RANDOM = 0x40
        }

        /// <summary>
        /// Chooses whether the configured buff is applied in PreUse or in AfterUse, and whether it
        /// goes to the owner or to each hit target; NONE applies nothing.
        /// </summary>
        public enum BuffActiveType
        {
            NONE,
            BEFORE_SELF,
            BEFORE_TARGET,
            AFTER_SELF,
            AFTER_TARGET
        }

        /// <summary>
        /// Numbers stored in SkillData.SkillType; CreateNewSkill creates one subclass for each
        /// value except NONE.
        /// </summary>
        public enum SkillType
        {
            NONE,
            ATTACK,
            HEAL,
            BUFF,
            AP,
            SELFEXPLOSION,//5
            SACRIFICE,
            TIMELIMIT,
            COUNTING,
            RETURN,
            HPCHANGE
        }

        public int skillId;
        public Agent owner;
        public int useType;
        /// <summary>
        /// subType, attribute, param1 and param2 have no fixed meaning here; each subclass reads
        /// them its own way.
        /// </summary>
        protected int subType;
        public int maxCount;
        protected int attribute;
        protected float param1;
        protected float param2;
        protected int skillLevel;

        protected BuffActiveType buffActiveType;
        protected GameBuff.BF_TYPE buffType;
        protected int buffTurn;
        protected float buffParam;

        protected int hitrate = 50;

        public GameSkill(int _id, Agent _ag)
        {
            skillId = _id;
            owner = _ag;
            SkillData data = DataManager.Instance.SkillData[_id];
            useType = data.UseType;
            attribute = data.SkillAttribute;
            subType = data.SubType;
            param1 = data.Param1;
            param2 = data.Param2;
            buffActiveType = (BuffActiveType)data.EffectActiveType;
            buffType = (GameBuff.BF_TYPE)data.EffectType;
            buffParam = data.EffectParam;
            buffTurn = data.EffectTime;
            hitrate = data.HitRate;
            skillLevel = data.Level;
            // ALL is checked first, so it wins over MULTI: useType 0x30 gives 99, and 0x10 with
            // attribute 3 gives 3. With neither flag the skill has one target.
            if ((useType & (int)SkillUseTypeFlag.ALL) > 0)
            {
                maxCount = 99;
            }
            else if ((useType & (int)SkillUseTypeFlag.MULTI) > 0)
            {
                maxCount = attribute;
            }
            else
            {
                maxCount = 1;
            }
        }

        //技能是否可被触发的条件
        public virtual bool CanUse()
        {
            return true;
        }

        //自动选择目标 （技能描述无关，不选为空）
        public Agent[] GetAutoTarget()
        {
            // Candidates are gathered in this order: living non-BossWeakness enemies, then such
            // allies other than the owner, then the owner itself if SELF is set. The owner is
            // added without an alive check.
            List<Agent> tmpAgents = new List<Agent>();
            int maximum = maxCount;
			if ((useType & (int) SkillUseTypeFlag.ENEMY) > 0)
            {
                foreach (var kvp in MainGame.instance.teams[1 - owner.teamId].agents)
                {
                    if (kvp.Value.IsAlive && kvp.Value.type != AgentType.BossWeakness)
                    {
                        tmpAgents.Add(kvp.Value);
                    }
                }
            }
            if ((useType & (int) SkillUseTypeFlag.ALLIE) > 0)
            {
                foreach (var kvp in MainGame.instance.teams[owner.teamId].agents)
                {
                    if (kvp.Value.IsAlive && kvp.Value.type != AgentType.BossWeakness && kvp.Value != owner)
                    {
                        tmpAgents.Add(kvp.Value);
                    }

                }
            }
            if ((useType & (int)SkillUseTypeFlag.SELF) > 0)
            {
                tmpAgents.Add(owner);
            }
            // Callers must handle the null that comes back when there is no candidate.
            if (tmpAgents.Count == 0)
            {
                return null;
            }

            // Random candidates are dropped until maxCount are left, e.g. 5 candidates with
            // maxCount 2 drop 3; with maxCount 99 nothing is dropped.
            while (maximum < tmpAgents.Count)
            {
                tmpAgents.RemoveAt(MainGame.instance.rand.Range(0, tmpAgents.Count));
            }
            return tmpAgents.ToArray();
        }

        public void Use(Agent[] target, ref List<HpDeltaInfo> hpdict)
        {
            if (checkValidate(target))
            {
                // A copy, so misses can be removed while the loop walks the original array.
                List<Agent> tmpTarget = new List<Agent>(target);

                //计算命中
                foreach (var agent in target)
                {
                    // Only a skill whose level is below the target's can miss. With d = skillLevel
                    // - level, it misses when the roll exceeds hitrate - d*d/5 in integer math.
                    // Hitrate 80 with d = -5 misses on rolls above 75; with d = -2 the term is 4/5
                    // = 0.
                    if (skillLevel < agent.level && MainGame.instance.rand.Range(0, 100) > hitrate - (skillLevel - agent.level) * (skillLevel - agent.level) / 5)
                    {
                        tmpTarget.Remove(agent);
                        HpDeltaInfo hp = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, 0, agent.id, owner.id);
                        hp.paramId = skillId;
                        // A miss is recorded as a zero-value entry flagged DF_FAULT, and that
                        // target is left out of the three phases.
                        hp.flag |= (int) HpDeltaInfo.HP_DELTA_FLAG.DF_FAULT;
                        hpdict.Add(hp);

                    }
                }
                // This array is empty when every target missed, and the phases still run with it.
                Agent[] realTarget = tmpTarget.ToArray();

                // 技能failed会有flag，不会实际实行技能
                PreUse(realTarget, ref hpdict);
                SkillUse(realTarget, ref hpdict);
                AfterUse(realTarget, ref hpdict);

            }
            else
            {
                Log.WriteLine(string.Format("target error!! id={0} {1}", skillId, owner), ConsoleColor.Red);
            }
        }

        /// <summary>
        /// Applies the configured buff before SkillUse: to each hit target for BEFORE_TARGET, or to
        /// the owner for BEFORE_SELF, and not at all when buffType is BF_TYPE_EMPTY. The second
        /// buff value is 0 and the duration is buffTurn.
        /// </summary>
        protected virtual void PreUse(Agent[] target, ref List<HpDeltaInfo> hpdict)
        {
            if (buffActiveType == BuffActiveType.BEFORE_TARGET && buffType != GameBuff.BF_TYPE.BF_TYPE_EMPTY)
            {
                foreach (var ag in target)
                {
                    GameBuff.AddBuffToAgent(ag, buffType, this.owner, buffParam, 0, buffTurn);
                }
            }else if (buffActiveType == BuffActiveType.BEFORE_SELF && buffType != GameBuff.BF_TYPE.BF_TYPE_EMPTY)
            {
                GameBuff.AddBuffToAgent(owner, buffType, this.owner, buffParam, 0, buffTurn);
            }

        }
        /// <summary>
        /// Subclasses call this first, so every active skill sets the owner's AP to 0.
        /// </summary>
        protected virtual void SkillUse(Agent[] target, ref List<HpDeltaInfo> hpdict)
        {
            owner.ap = 0;
        }

        protected virtual void AfterUse(Agent[] target, ref List<HpDeltaInfo> hpdict)
        {
            if (buffActiveType == BuffActiveType.AFTER_TARGET && buffType != GameBuff.BF_TYPE.BF_TYPE_EMPTY)
            {
                foreach (var ag in target)
                {
                    GameBuff.AddBuffToAgent(ag, buffType, this.owner, buffParam, 0, buffTurn);
                }
            }else if (buffActiveType == BuffActiveType.AFTER_SELF && buffType != GameBuff.BF_TYPE.BF_TYPE_EMPTY)
            {
                GameBuff.AddBuffToAgent(owner, buffType, this.owner, buffParam, 0, buffTurn);
            }
        }

        private bool checkValidate(Agent[] target)
        {
            // 112 is MULTI | ALL | RANDOM (0x10 | 0x20 | 0x40). Without any of these flags, more
            // than one target is rejected, while zero or one target passes.
            if ((useType & 112) == 0 && target.Length > 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null for NONE or for any value without a case, so callers need a null check.
        /// </summary>
        public static GameSkill CreateNewSkill(int _id, Agent _ag)
        {
            SkillData data = DataManager.Instance.SkillData[_id];

            GameSkill skill = null;

        Log.WriteLine(string.Format("{0} create Skill: {1} {2}", _ag, _id, (SkillType)data.SkillType));

            switch((SkillType)data.SkillType)
            {
            case SkillType.ATTACK:
                skill = new AttackSkill(_id, _ag);
                break;
            case SkillType.HEAL:
                skill = new HealSkill(_id, _ag);
                break;
            case SkillType.BUFF:
                skill = new BuffSkill(_id, _ag);
                break;
            case SkillType.AP:
                skill = new APSkill(_id, _ag);
                break;
            case SkillType.SACRIFICE:
                skill = new SacrificeSkill(_id, _ag);
                break;
            case SkillType.SELFEXPLOSION:
                skill = new SelfExplosionSkill(_id, _ag);
                break;
            case SkillType.TIMELIMIT:
                skill = new TimeLimitSkill(_id, _ag);
                break;
            case SkillType.COUNTING:
                skill = new CountingSkill(_id, _ag);
                break;
            case SkillType.RETURN:
                skill = new ReturnSkill(_id, _ag);
                break;
            case SkillType.HPCHANGE:
                skill = new HpChangeSkill(_id, _ag);
                break;
            default:
                break;
            }

            return skill;
        }

    }

}
