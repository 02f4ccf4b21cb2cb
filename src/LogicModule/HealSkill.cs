/*
 * Active heal. After the base SkillUse sets AP to 0, each target is healed by the owner's action
 * value for param1, with one entry in hpdict. SubType 1 also strips removable buffs that an agent
 * of another team applied.
 */
using System.Collections.Generic;

namespace LogicModule
{
    public class HealSkill: GameSkill
    {
        public HealSkill(int _id, Agent _ag): base(_id, _ag){}

        protected override void SkillUse(Agent[] target, ref List<HpDeltaInfo> hpdict)
        {
            base.SkillUse(target, ref hpdict);
            foreach (var ag in target)
            {
                HpDeltaInfo tmp = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, 0, ag.id, owner.id);
                tmp.paramId = skillId;
                ag.DoHeal(owner, (owner).GetActionValue(param1), ref tmp);
                hpdict.Add(tmp);
                if (subType == 1)
                {//fan xiu fu
                    // Copying the values lets RemoveBuffFromAgent change ag.buff without
                    // disturbing this loop.
                    List<GameBuff> tmpBuff = new List<GameBuff>(ag.buff.Values);
                    for (int i=0; i<tmpBuff.Count; i++)
                    {
                        if (tmpBuff[i].fromAgent != null && !tmpBuff[i].canNotRemove && ag.teamId != tmpBuff[i].fromAgent.teamId)
                        {
                            GameBuff.RemoveBuffFromAgent(ag, tmpBuff[i].type);
                        }
                    }
                }
            }
        }
    }
}
