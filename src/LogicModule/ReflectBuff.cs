/*
 * Absorbs and reflects hits. For its first m_Count hits that have a source (m_Count comes from
 * _Param1), the owner takes 0 and the attacker receives the damage through HPChange with a null
 * source. The buff removes itself once the count runs out. Damage with a null fromAg passes
 * through unchanged.
 */
namespace LogicModule
{

    /// <summary>
    /// 受到任何伤害后反击BUFF
    /// </summary>
    public class ReflectBuff : GameBuff
    {

        private int m_Count;
        protected long m_MaxValue;

        public ReflectBuff( )
        {
        }

        protected override void BuffStart( float _Param1, float _Param2, int _TimeParam )
        {
            base.BuffStart( _Param1, _Param2, _TimeParam );
            m_Count = (int)_Param1;
            m_MaxValue = (long)( System.Math.Ceiling(owner.maxHealth * -2f ) );
        }

        public override void DoDefend( Agent fromAg , ref HpDeltaInfo result )
        {
            base.DoDefend( fromAg , ref result );
            if( fromAg == null )
                return;
            if( m_Count > 0
                && result.value < 0
            )
            {
                // The cap is fixed at start from twice the owner's maxHealth. With maxHealth 1000
                // the cap is -2000, so a -3500 hit is reflected as -2000.
                if( result.value < m_MaxValue )
                {
                    result.value = m_MaxValue;
                }
                fromAg.HPChange( result.value, null );
                result.value = 0;
                m_Count--;
                if( m_Count == 0 )
                {
                    RemoveBuffFromAgent( owner , type );
                }
            }

        }
    }

}
