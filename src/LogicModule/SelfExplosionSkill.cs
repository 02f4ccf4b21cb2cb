/*
 * Spends the owner's health above a floor and deals it out as damage. PreUse cuts the owner down
 * to remainHp and stores the amount lost in usedHp. SkillUse adds that to the owner's action value
 * for param1 and splits the sum evenly over the targets.
 */
using System;
using System.Collections.Generic;

namespace LogicModule
{
    public class SelfExplosionSkill: GameSkill
    {
        /// <summary>
        /// The floor is param2 as HP for subType 0, param2 times maxHealth at construction for
        /// subType 1, and 0 otherwise.
        /// </summary>
        private long remainHp;
        private long usedHp;

        public SelfExplosionSkill(int _id, Agent _ag): base(_id, _ag)
        {
            if (subType == 0)
            {
                remainHp = (long)param2;
            }
            else if (subType == 1)
            {
                remainHp = (long)(param2 * owner.maxHealth);
            }
        }

        public override bool CanUse()
        {
            return owner.health > remainHp;
        }

        protected override void SkillUse(Agent[] target, ref List<HpDeltaInfo> hpdict)
        {
            base.SkillUse(target, ref hpdict);
            if (target.Length == 0)
            {
                return;
            }
            // For example, an action value of 300 and usedHp 900 over 2 targets give 600 each,
            // rounded up below.
            float damage = (owner.GetActionValue(param1) + usedHp) / target.Length;
            foreach (var ag in target)
            {
                HpDeltaInfo tmp = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, 0, ag.id, owner.id);
                tmp.paramId = skillId;
                ag.DoDamage(owner, (long) Math.Ceiling(damage), owner.element, ref tmp);
                hpdict.Add(tmp);
            }
        }

        protected override void PreUse(Agent[] target, ref List<HpDeltaInfo> hpdict)
        {
            base.PreUse(target, ref hpdict);

            HpDeltaInfo self = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, 0, owner.id, owner.id);
            self.paramId = skillId;
            self.flag |= (int) HpDeltaInfo.HP_DELTA_FLAG.DF_UNAFFECTED;
            // For example, health 1000 and remainHp 100 give -900, so usedHp is 900.
            self.value = remainHp - owner.health;
            usedHp = -self.value;
            owner.HPChange(self.value, null);
            hpdict.Add(self);
        }
    }
}
