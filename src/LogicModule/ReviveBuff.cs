/*
 * When the owner dies, after the base handling, it resets health to 1 and state to Normal.
 */
namespace LogicModule
{
    /// <summary>
    /// 复活Buff
    /// </summary>
    public class ReviveBuff : GameBuff
    {

        public ReviveBuff()
        {
        }

        public override void OnAgentDead( Agent killer )
        {
            base.OnAgentDead( killer );
            owner.health = 1;
            owner.state = AgentState.Normal;
        }
    }

}
