/*
 * A skill whose strength grows with each use. When subType is 0 it damages each target and records
 * the result; any other subType burns each target. Both paths use m_AtkParam, which then rises by
 * param2.
 */
using System.Collections.Generic;

namespace LogicModule
{
    public class CountingSkill : GameSkill
    {
        private float m_AtkParam;
        private int m_BuffTime;

        public CountingSkill(int _id, Agent _ag)
            : base(_id, _ag)
        {
            m_AtkParam = param1;
            m_BuffTime = DataManager.Instance.SkillData[_id].Time;
        }

        protected override void SkillUse(Agent[] target, ref List<HpDeltaInfo> hpdict)
        {
            base.SkillUse(target, ref hpdict);
            foreach (var tar in target)
            {
                if (subType == 0)
                {
                    HpDeltaInfo hpInfo = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, 0, tar.id, owner.id);
                    hpInfo.paramId = skillId;
                    // The damage and the burn strength both use the growing m_AtkParam.
                    tar.DoDamage(owner, owner.GetActionValue(m_AtkParam), owner.element, ref hpInfo);

                    hpdict.Add(hpInfo);
                }
                else
                {
                    GameBuff.AddBuffToAgent(tar, GameBuff.BF_TYPE.BF_TYPE_BURN, owner, m_AtkParam, 0, m_BuffTime);
                }
            }

            // Grows once per use, not once per target. With param1 1.0 and param2 0.2, successive
            // uses run at 1.0, 1.2 and 1.4.
            m_AtkParam += param2;
        }
    }
}
