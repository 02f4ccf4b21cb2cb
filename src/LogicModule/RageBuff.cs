/*
 * Adds m_Param1 to the owner's ATT_ALL_DAMAGE and ATT_CIRT bounds and m_Param2 to ATT_CRIT_DAMAGE
 * on start, then subtracts the same amounts on end. The totals only return to their earlier values
 * if both params stay unchanged between BuffStart and BuffEnd.
 */
namespace LogicModule
{
    /// <summary>
    /// 狂乱Buffer
    /// </summary>
    public class RageBuff : GameBuff
    {

        public RageBuff()
        {
        }

        protected override void BuffStart( float _Param1, float _Param2, int _TimeParam )
        {
            base.BuffStart( _Param1, _Param2, _TimeParam );
            owner.attributeBound[AttributeType.ATT_ALL_DAMAGE] += m_Param1;
            owner.attributeBound[AttributeType.ATT_CIRT] += m_Param1;
            owner.attributeBound[AttributeType.ATT_CRIT_DAMAGE] += m_Param2;
        }

        protected override void BuffEnd()
        {
            base.BuffEnd();
            owner.attributeBound[AttributeType.ATT_ALL_DAMAGE] -= m_Param1;
            owner.attributeBound[AttributeType.ATT_CIRT] -= m_Param1;
            owner.attributeBound[AttributeType.ATT_CRIT_DAMAGE] -= m_Param2;
        }

    }
}
