namespace LogicModule
{
    /// <summary>
    /// View side of ControlType: Active means the player gives this agent's moves.
    /// </summary>
    public enum AgentControlType
    {
        None,
        Active
    }
}
