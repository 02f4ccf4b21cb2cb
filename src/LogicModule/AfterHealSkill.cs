/*
 * A passive skill that reacts to the OnSkill hook: for subtype Recover it heals its owner by the
 * owner's action value for param1 and records one skill entry in the shared hpdict.
 */
using System;
using System.Collections.Generic;

namespace LogicModule
{
    public class AfterHealSkill: PassiveSkill
    {
        public enum Type
        {
            Recover
        }

        public AfterHealSkill(int _id, Agent _ag): base(_id, _ag){}

        public override void OnSkill(ref List<HpDeltaInfo> hpdict)
        {
            base.OnSkill(ref hpdict);
            switch ((Type)subType)
            {
                case Type.Recover:
                    // The owner is both target and source of the entry, which starts at zero
                    // before DoHeal receives it by ref.
                    HpDeltaInfo tmp = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, 0, owner.id, owner.id);
                    tmp.paramId = skillId;
                    // The heal is applied and its entry is added to hpdict here.
                    owner.DoHeal(owner, owner.GetActionValue(param1), ref tmp);
                    hpdict.Add(tmp);
                    break;
            }
        }
    }
}
