/*
 * Shifts part of one combat stat into the other when the buff starts and shifts the same recorded
 * amount back when it ends, so the sum of attack and defence is unchanged.
 */
namespace LogicModule
{
    /// <summary>
    /// DEF_TO_ATK moves param1 of the owner's defence into attack, ATK_TO_DEF the other way;
    /// the moved amount goes back at the end.
    /// </summary>
    public class AttributeValueBuff : GameBuff
    {
        /// <summary>
        /// Truncated amount moved at start, reused at end so exactly that number goes back; e.g.
        /// defence 95 with param1 0.5 moves 47.
        /// </summary>
        int m_Moved;

        protected override void BuffStart(float _Param1, float _Param2, int _TimeParam)
        {
            base.BuffStart(_Param1, _Param2, _TimeParam);
            if (type == BF_TYPE.BF_TYPE_DEF_TO_ATK)
            {
                m_Moved = (int)(owner.defendValue * m_Param1);
                owner.defendValue -= m_Moved;
                owner.attackValue += m_Moved;
            }
            else
            {
                // Any type other than DEF_TO_ATK takes this attack-to-defence path.
                m_Moved = (int)(owner.attackValue * m_Param1);
                owner.attackValue -= m_Moved;
                owner.defendValue += m_Moved;
            }
        }

        protected override void BuffEnd()
        {
            base.BuffEnd();
            if (type == BF_TYPE.BF_TYPE_DEF_TO_ATK)
            {
                owner.defendValue += m_Moved;
                owner.attackValue -= m_Moved;
            }
            else
            {
                owner.attackValue += m_Moved;
                owner.defendValue -= m_Moved;
            }
        }
    }
}
