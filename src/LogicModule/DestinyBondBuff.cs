namespace LogicModule
{
    /// <summary>
    /// Shared fate: whoever kills the owner dies with it.
    /// </summary>
    public class DestinyBondBuff : GameBuff
    {
        public override void OnAgentDead(Agent killer)
        {
            base.OnAgentDead(killer);
            if (killer != null && killer != owner)
                killer.HPChange(-killer.health, owner);
        }
    }
}
