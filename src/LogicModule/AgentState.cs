/*
 * The three life stages an agent can be in; Normal is the default.
 */
namespace LogicModule
{
    public enum AgentState
    {
        Normal,
        Dead,
        AfterDead
    }
}
