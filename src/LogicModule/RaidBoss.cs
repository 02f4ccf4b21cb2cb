using System.Collections.Generic;

namespace LogicModule
{
    /// <summary>
    /// World boss whose health is shared between players and comes from the server. It carries
    /// weak points placed around it in the wave.
    /// </summary>
    public class RaidBoss : Agent
    {
        public List<RaidBossWeakness> weakness = new List<RaidBossWeakness>();
        public int weaknessCount;
        /// <summary>
        /// Elements a weak point may take, one picked at random for each.
        /// </summary>
        public List<int> weaknessElement = new List<int>();

        public RaidBoss()
        {
            type = AgentType.Boss;
        }
    }
}
