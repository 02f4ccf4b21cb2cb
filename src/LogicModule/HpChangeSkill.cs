/*
 * Trades the owner's health for a heal on the first target. CanUse refuses while HpPercent is at
 * or below param2. SkillUse takes Ceiling(maxHealth * param2) from the owner as an unaffected self
 * entry, then heals target[0] by that cost times param1, rounded up.
 */
using System;
using System.Collections.Generic;

namespace LogicModule
{
    public class HpChangeSkill: GameSkill
    {
        public HpChangeSkill(int _id, Agent _ag): base(_id, _ag){}

        public override bool CanUse()
        {
            if (owner.HpPercent <= param2)
            {
                return false;
            }
            return base.CanUse();
        }

        protected override void SkillUse(Agent[] target, ref List<HpDeltaInfo> hpdict)
        {
            base.SkillUse(target, ref hpdict);
            // For example, maxHealth 1000 and param2 0.2 cost 200 HP, and param1 1.5 turns that
            // into a heal of 300.
            long hpLost = (long) Math.Ceiling(owner.maxHealth * param2);

            // The cost is paid before the target check, so it is taken even when no target is
            // left.
            HpDeltaInfo self = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, 0, owner.id, owner.id);
            self.paramId = skillId;
            self.flag |= (int) HpDeltaInfo.HP_DELTA_FLAG.DF_UNAFFECTED;
            self.value = -hpLost;
            owner.HPChange(self.value, null);
            hpdict.Add(self);

            hpLost = (long) Math.Ceiling(hpLost * param1);
            // Only target[0] is healed. An empty target array, for example after every target
            // missed, heals nobody.
            if (target == null || target.Length == 0)
            {
                return;
            }
            HpDeltaInfo target0 = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, 0, target[0].id, owner.id);
            target0.paramId = skillId;
            target[0].DoHeal(owner, (int) hpLost, ref target0);
            hpdict.Add(target0);
        }

    }
}
