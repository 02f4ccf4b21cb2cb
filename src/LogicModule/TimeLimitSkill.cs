/*
 * A skill usable once: m_MaxTime starts at 1 and SkillUse lowers it, so CanUse is false
 * afterwards. Each target loses HP equal to its maxHealth, recorded in an unaffected entry.
 */
using System.Collections.Generic;

namespace LogicModule
{
    public class TimeLimitSkill: GameSkill
    {
        private int m_MaxTime = 1;

        public TimeLimitSkill(int _id, Agent _ag): base(_id, _ag){}

        public override bool CanUse()
        {
            if (m_MaxTime <= 0)
            {
                return false;
            }
            return true;
        }

        protected override void SkillUse(Agent[] target, ref List<HpDeltaInfo> hpdict)
        {
            base.SkillUse(target, ref hpdict);
            m_MaxTime--;
            // On reaching zero the owner gets an AP_STOP buff with duration -1 that cannot be
            // removed.
            if (m_MaxTime == 0)
            {
                GameBuff b = GameBuff.AddBuffToAgent(owner, GameBuff.BF_TYPE.BF_TYPE_AP_STOP, owner, 1, 0, -1);
                if (b != null) b.canNotRemove = true;
            }

            foreach (var ag in target)
            {
                HpDeltaInfo tmp = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL,0, ag.id, owner.id);
                tmp.paramId = skillId;
                tmp.flag |= (int) HpDeltaInfo.HP_DELTA_FLAG.DF_UNAFFECTED;
                tmp.value = -ag.maxHealth;
                hpdict.Add(tmp); 
                ag.HPChange(tmp.value, null);
            }
        }
    }
}
