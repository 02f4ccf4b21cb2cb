/*
 * The owner gives up all its health in PreUse, which Use runs before SkillUse. SkillUse then gives
 * each target an ATK boost built from param1 and param2, with duration -1, marked so it cannot be
 * removed.
 */
using System.Collections.Generic;

namespace LogicModule
{
    public class SacrificeSkill: GameSkill
    {
        public SacrificeSkill(int _id, Agent _ag): base(_id, _ag){}

        protected override void SkillUse(Agent[] target, ref List<HpDeltaInfo> hpdict)
        {
            base.SkillUse(target, ref hpdict);
            foreach (var ag in target)
            {
                GameBuff b = GameBuff.AddBuffToAgent(ag, GameBuff.BF_TYPE.BF_TYPE_ATK_BOOST, owner, param1, param2, -1);
                if (b != null) b.canNotRemove = true;
            }
        }

        protected override void PreUse(Agent[] target, ref List<HpDeltaInfo> hpdict)
        {
            base.PreUse(target, ref hpdict);

            HpDeltaInfo self = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, 0, owner.id, owner.id);
            self.paramId = skillId;
            self.flag |= (int) HpDeltaInfo.HP_DELTA_FLAG.DF_UNAFFECTED;
            // Subtracting the full current health brings the owner to zero; the entry is flagged
            // DF_UNAFFECTED.
            self.value = -owner.health;
            owner.HPChange(self.value, null);
            hpdict.Add(self);
        }

    }
}
