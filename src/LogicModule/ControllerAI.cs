/*
 * Default AI controller. MakeMove uses the owner's skill on its auto-chosen targets when the skill
 * is usable and a target array comes back; otherwise it reports a normal attack with skill id 0.
 * Both paths pass 100 and 0 as the last two delegate arguments and invoke the delegate exactly
 * once.
 */
using System.Collections.Generic;

namespace LogicModule
{

    /// <summary>
    /// 游戏用来控制默认AI
    /// </summary>
    public class ControllerAI : ControllerBase
    {
        public ControllerAI(Agent _ag)
            : base(_ag)
        {
        }

        public override void MakeMove(controlEndDelegate del)
        {
            if( m_Owner.CanUseSkill( ))
            {
                Agent[] tar = getSkillTarget();
                if( tar != null )
                {
                    del.Invoke( m_Owner.skill.skillId , tar,100,0);
                    return;
                }
            }
            del.Invoke( 0, getAttackTarget(),100,0 );
        }

        Agent[] getSkillTarget()
        {
            return m_Owner.skill.GetAutoTarget();
        }

        Agent[] getAttackTarget()
        {
            Agent[] result = new Agent[1];
            // A taunt from a source that is still alive overrides the random choice; a dead
            // taunter falls through to the random pick.
            if( m_Owner.buff.ContainsKey( GameBuff.BF_TYPE.BF_TYPE_TAUNT )
                && m_Owner.buff[ GameBuff.BF_TYPE.BF_TYPE_TAUNT ].fromAgent.IsAlive
            )
            {
                result[ 0 ] = m_Owner.buff[ GameBuff.BF_TYPE.BF_TYPE_TAUNT ].fromAgent;
                return result;
            }

            List<Agent> tmpAgentList = new List<Agent>();
            // The enemy team is the one at index 1 - teamId, so team ids are expected to be 0 or
            // 1.
            foreach( var tmpAg in MainGame.instance.teams[ 1- m_Owner.teamId ].agents )
            {
                if( tmpAg.Value.IsAlive == false )
                    continue;
                tmpAgentList.Add( tmpAg.Value );
            }
            if( tmpAgentList.Count > 0 )
            {
                int index = MainGame.instance.rand.Range(0, tmpAgentList.Count );
                // An index at or past the end falls back to 0. With no living enemies, result[0]
                // stays null.
                if( index >= tmpAgentList.Count )
                    index = 0;
                result[ 0 ] = tmpAgentList[ index ];
            }

            return result;
        }
    }

}
