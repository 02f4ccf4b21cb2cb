/*
 * Changes the AP of each target after the shared skill step, either by adding a fixed amount or by
 * moving part of each target's AP over to the casting agent.
 */
using System;
using System.Collections.Generic;

namespace LogicModule
{
    public class APSkill : GameSkill
    {
        public enum APSkillType
        {
            AP_Normal,
            AP_Steal,
        };
        public APSkill(int _id, Agent _ag)
            : base(_id, _ag)
        {

        }



        protected override void SkillUse(Agent[] target, ref List<HpDeltaInfo> hpdict)
        {
            base.SkillUse(target,ref hpdict);

            foreach (var tar in target)
            {
                switch (subType)
                {
                    case (int)APSkillType.AP_Normal:
                        {
                            tar.APChange((int)param1);	// tar.APChange -> recover
                        }
                        break;
                    case (int)APSkillType.AP_Steal:
                        {
                            // Steal takes the ceiling of the target's AP times param1. For
                            // example, ap 50 with param1 0.25 gives 12.5, which rounds up to 13.
                            // The target loses 13 and the owner gains the same 13, whatever the
                            // target actually had.
                            int apParam = (int)Math.Ceiling(tar.ap * param1);
                            tar.APChange(-apParam);
                            owner.APChange(apParam);
                        }
                        break;
                }
            }
        }
    }

    
}
