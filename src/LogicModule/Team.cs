/*
 * One side of a battle: its agents keyed by int, a leader id that starts at -1, and an assistant
 * agent.
 */
using System.Collections.Generic;

namespace LogicModule
{
	public class Team
	{
		public int teamID;
		public TeamType type;
		public Dictionary<int, Agent> agents;
		public int leaderId;
		public Agent assistantAgent;

        public Team(int _id, TeamType _type)
		{
			this.teamID = _id;
			this.type = _type;
			agents = new Dictionary<int, Agent>();
			leaderId = -1;
		}

		public bool IsDefeated
		{
			get
			{
				foreach (var kvp in agents)
				{
					// An empty team, or one with only dead or BossWeakness agents, counts as
					// defeated.
					if (!kvp.Value.IsAlive || kvp.Value.type == AgentType.BossWeakness)
					{
						continue;
					}
					return false;
				}
				return true;
			}
		}
	}
}
