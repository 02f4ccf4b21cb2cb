namespace LogicModule
{
    /// <summary>
    /// Death countdown: when the buff runs out, its owner dies.
    /// </summary>
    public class DeathBlessBuff : GameBuff
    {
        public override void OnTurnEnd()
        {
            if (m_DurationTurn == 0)
                owner.HPChange(-owner.health, fromAgent);
            base.OnTurnEnd();
        }
    }
}
