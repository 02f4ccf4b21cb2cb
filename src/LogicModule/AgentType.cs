namespace LogicModule
{
    /// <summary>
    /// Cards and monsters keep the default Normal.
    /// </summary>
    public enum AgentType
    {
        Normal,
        Boss,
        BossWeakness
    }
}
