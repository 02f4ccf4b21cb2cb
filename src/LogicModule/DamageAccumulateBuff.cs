namespace LogicModule
{
    /// <summary>
    /// Scales the skill damage the owner deals by param1.
    /// </summary>
    public class DamageAccumulateBuff : GameBuff
    {
        public override void DoAttack(Agent target, ref HpDeltaInfo result)
        {
            base.DoAttack(target, ref result);
            if (result.type == AG_HURT_TYPE.AG_HURT_SKILL && result.value < 0)
                result.value = (long)System.Math.Ceiling(result.value * m_Param1);
        }
    }
}
