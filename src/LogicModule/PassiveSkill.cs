/*
 * Base class of passive skills. It adds empty hooks for birth, attack, damage, skill and death
 * that subclasses override; each takes the shared hpdict by ref so effects can append entries.
 * Construction still goes through GameSkill, so the skill's data row is loaded the same way.
 * CreateNewPassiveSkill maps the row's SkillType to a subclass and returns null for any other
 * value.
 */
using System.Collections.Generic;

namespace LogicModule
{
    public class PassiveSkill: GameSkill
    {
        /// <summary>
        /// Read from the same SkillData.SkillType field as GameSkill.SkillType, so a number names a
        /// different kind depending on which factory reads it; AFTERSKILL maps to AfterHealSkill.
        /// </summary>
        public enum PassiveSkillType
        {
            AURA,
            ATTACK,
            DAMAGE,
            AFTERSKILL,
            DEATH,
            BORNAP,
            ATTRIBUTE
        }

        public PassiveSkill(int _id, Agent _ag): base(_id, _ag){}

        /// <summary>
        /// The hooks are empty, so a subclass calling base adds nothing.
        /// </summary>
        public virtual void OnBorn(){
        }

        public virtual void OnAttack(ref List<HpDeltaInfo> hpdict)
        {

        }

        public virtual void OnDamage(ref List<HpDeltaInfo> hpdict)
        {

        }

        public virtual void OnSkill(ref List<HpDeltaInfo> hpdict)
        {

        }

        public virtual void OnDeath(ref List<HpDeltaInfo> hpdict)
        {

        }

        public static PassiveSkill CreateNewPassiveSkill(int _id, Agent _ag)
        {
            SkillData data = DataManager.Instance.SkillData[_id];

            PassiveSkill skill = null;

        Log.WriteLine(string.Format("{0} create Passive Skill: {1} {2}", _ag, _id, (PassiveSkillType)data.SkillType));
            
            switch((PassiveSkillType)data.SkillType)
            {
                case PassiveSkillType.AURA:
                    skill = new AuraSkill(_id, _ag);
                    break;
                case PassiveSkillType.ATTACK:
                    skill = new AttackPassiveSkill(_id, _ag);
                    break;
                case PassiveSkillType.DAMAGE:
                    skill = new DamagePassiveSkill(_id, _ag);
                    break;
                case PassiveSkillType.AFTERSKILL:
                    skill = new AfterHealSkill(_id, _ag);
                    break;
                case PassiveSkillType.DEATH:
                    skill = new DeathSkill(_id, _ag);
                    break;
                case PassiveSkillType.BORNAP:
                    skill = new BornSkill(_id, _ag);
                    break;
                case PassiveSkillType.ATTRIBUTE:
                    skill = new AttributePassiveSkill(_id, _ag);
                    break;
                default:
                    break;
            }

            return skill;
        }
    }
}
