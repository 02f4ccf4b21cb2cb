/*
 * Damage-over-time buff. Each OnTurnStart changes the owner's HP by ceiling(m_CurrentParam ×
 * owner.maxHealth), clamped to no lower than twice the source agent's maxHealth negated. It
 * records that change through MainGame.AddAgentHpInfo, tagged with the buff type, and then adds
 * m_Delta to the rate.
 */
namespace LogicModule
{
    public class ToxicBuff : GameBuff
    {

        //每一轮会增加或减少的毒

        float m_Delta;
        float m_CurrentParam;
        protected long m_MaxValue;

        public ToxicBuff()
        {
        }

        protected override void BuffStart( float _Param1, float _Param2, int _TimeParam )
        {
            base.BuffStart( _Param1, _Param2, _TimeParam );
            m_CurrentParam = _Param1;
            // A zero _Param2 makes the step equal to the starting rate. For example, -0.05 with
            // maxHealth 1000 gives -50, -100 and -150 over three turns.
            m_Delta = _Param2 == 0 ? _Param1 : _Param2;

            m_MaxValue =(long)( System.Math.Ceiling( fromAgent.maxHealth * -2f ) );
        }

        public override void OnTurnStart()
        {
            base.OnTurnStart();

            HpDeltaInfo result = new HpDeltaInfo( AG_HURT_TYPE.AG_HURT_BUFFER,0,owner.id,fromAgent.id );
            result.value = (int)( System.Math.Ceiling( m_CurrentParam * owner.maxHealth ) );
            if( result.value < m_MaxValue )
            {
                result.value = m_MaxValue;
            }
            result.paramId = (int)type;
            owner.HPChange( result.value, null );
            MainGame.instance.AddAgentHpInfo( result );

            m_CurrentParam += m_Delta;
        }

        public override void OnTurnEnd()
        {
            base.OnTurnEnd();
        }
    }
}
