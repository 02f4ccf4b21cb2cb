/*
 * Applies a buff to every target, using the skill's subType as the buff type, passing param1 and
 * param2, and a duration read once from the skill data when the skill is constructed.
 */
using System.Collections.Generic;

namespace LogicModule
{
    public class BuffSkill : GameSkill
    {
        protected int timeParam = -1;
        public BuffSkill(int _id, Agent _ag)
            : base(_id, _ag)
        {
            timeParam = DataManager.Instance.SkillData[_id].Time;
        }

        protected override void SkillUse(Agent[] target, ref List<HpDeltaInfo> hpdict)
        {
            base.SkillUse(target, ref hpdict);
            foreach (var tar in target)
            {
                GameBuff.AddBuffToAgent(tar, (GameBuff.BF_TYPE)subType, owner, param1, param2, timeParam);
            }
        }
    }
}
