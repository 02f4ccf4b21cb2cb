/*
 * Scales damage by m_Param1 for a limited number of hits. As BF_TYPE_MULTI_DMG it acts in DoAttack
 * on damage the owner deals; as BF_TYPE_MULTI_DEDMG it acts in DoDefend on damage the owner
 * receives. Each scaled hit decrements m_Count, which BuffStart takes from _Param2, and the buff
 * removes itself from the owner when the count reaches zero.
 */
namespace LogicModule
{
    public class MultiDamageBuff : GameBuff
    {

        int m_Count = 1;

        public MultiDamageBuff()
        {
        }

        /// <summary>
        /// 造成(受到)N倍伤害的Buff开始效果，是否减少伤害，N次伤害后Buff结束
        /// </summary>
        /// <param name="_Param1">造成(受到)的伤害倍数</param>
        /// <param name="_Param2">次数</param>
        /// <param name="_TimeParam">时间</param>
        protected override void BuffStart( float _Param1, float _Param2, int _TimeParam )
        {
            base.BuffStart( _Param1, _Param2, _TimeParam );
            m_Count = (int)_Param2;
        }

        public override void DoAttack( Agent target , ref HpDeltaInfo result )
        {
            base.DoAttack( target , ref result );
            if( type == GameBuff.BF_TYPE.BF_TYPE_MULTI_DMG && result.value < 0 )
            {
                // Ceiling on a negative value rounds toward zero: -7 × 1.5 = -10.5 becomes -10. A
                // count that starts at 0 or below is never brought to exactly zero here, so the
                // buff is not removed in that case.
                result.value = (long)( System.Math.Ceiling( result.value * m_Param1 ) );
                m_Count--;
                if( m_Count == 0 )
                {
                    RemoveBuffFromAgent( owner, type );
                }
            }
        }

        public override void DoDefend( Agent fromAg , ref HpDeltaInfo result )
        {
            base.DoDefend( fromAg, ref result );
            if( type == GameBuff.BF_TYPE.BF_TYPE_MULTI_DEDMG && result.value < 0 )
            {
                result.value = (long)( System.Math.Ceiling( result.value * m_Param1 ) );
                m_Count--;
                if( m_Count == 0 )
                {
                    RemoveBuffFromAgent( owner, type );
                }
            }
        }
    }
}
