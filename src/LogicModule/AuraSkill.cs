/*
 * Applies a buff once, at OnBorn. The buff type is subType and its values are param1 and param2.
 * It goes to the owner alone unless useType has the ALL bit, in which case it goes to every agent
 * of the owner's team.
 */
namespace LogicModule
{
    public class AuraSkill: PassiveSkill
    {
        public bool isSelf;
        private int time = -1;

        public AuraSkill(int _id, Agent _ag): base(_id, _ag)
        {
            if ((useType & (int)SkillUseTypeFlag.ALL) > 0)
            {
                isSelf = false;
            }
            else
            {
                isSelf = true;
            }
            if (attribute == 1)
            {
                time = 1;
            }
        }

        public override void OnBorn()
        {
            base.OnBorn();
            if (isSelf)
            {
                GameBuff.AddBuffToAgent(owner, (GameBuff.BF_TYPE)subType, owner, param1, param2, time);
            }
            else
            {
                // There is no IsAlive or BossWeakness check here, so the owner and every listed
                // agent get the buff.
                foreach (var kvp in MainGame.instance.teams[owner.teamId].agents)
                {
                    GameBuff.AddBuffToAgent(kvp.Value, (GameBuff.BF_TYPE)subType, owner, param1, param2, time);
                }
            }
        }
    }
}
