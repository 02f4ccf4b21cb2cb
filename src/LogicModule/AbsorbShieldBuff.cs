/*
 * A pool set when the buff starts shrinks each incoming hit.
 */
namespace LogicModule
{
    /// <summary>
    /// Absorbs damage up to param1 times the owner's max health, then breaks.
    /// </summary>
    public class AbsorbShieldBuff : GameBuff
    {
        long m_Left;

        protected override void BuffStart(float _Param1, float _Param2, int _TimeParam)
        {
            base.BuffStart(_Param1, _Param2, _TimeParam);
            // For example, max health 1000 and param1 0.2 give a 200-point pool.
            m_Left = (long)(owner.maxHealth * m_Param1);
        }

        public override void DoDefend(Agent fromAg, ref HpDeltaInfo result)
        {
            base.DoDefend(fromAg, ref result);
            // Heals, which have positive values, pass unchanged.
            if (result.value < 0)
            {
                // A 250 hit against 200 left absorbs 200, lets 50 through and removes the buff.
                long absorbed = System.Math.Min(m_Left, -result.value);
                result.value += absorbed;
                m_Left -= absorbed;
                if (m_Left <= 0)
                    RemoveBuffFromAgent(owner, type);
            }
        }
    }
}
