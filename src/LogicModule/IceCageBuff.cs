/*
 * Locks the owner's actions by incrementing actionLock on start and decrementing it on end, so
 * every BuffStart must be matched by one BuffEnd. Negative incoming values are rewritten from
 * their magnitude scaled by m_Param1 and rounded up, and flag bit 2 is set.
 */
namespace LogicModule
{
    /// <summary>
    /// Buff被作用对象阻止进行任何行动的。
    /// </summary>
    public class IceCageBuff  : GameBuff
    {

        public IceCageBuff()
        {
            
        }

        protected override void BuffStart( float _Param1, float _Param2, int _TimeParam )
        {
            base.BuffStart( _Param1, _Param2, _TimeParam );
            owner.actionLock++;
        }

        protected override void BuffEnd()
        {
            base.BuffEnd();
            owner.actionLock--;
        }

        public override void DoDefend(Agent fromAg, ref HpDeltaInfo result)
        {
            base.DoDefend( fromAg , ref result );
            if( result.value < 0 )
            {
                result.value = (int)(System.Math.Ceiling( -result.value * m_Param1 ));
                result.flag |= 2;
            }

        }
    }

}
