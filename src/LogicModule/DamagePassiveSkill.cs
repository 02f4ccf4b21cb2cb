/*
 * A passive skill for the OnDamage hook that only calls the base hook, which is empty, so it has
 * no effect.
 */
using System.Collections.Generic;

namespace LogicModule
{
    public class DamagePassiveSkill: PassiveSkill
    {
        public DamagePassiveSkill(int _id, Agent _ag): base(_id, _ag){}

        public override void OnDamage(ref List<HpDeltaInfo> hpdict)
        {
            base.OnDamage(ref hpdict);
        }
    }
}
