using UnityEngine;
using LogicModule;

/// <summary>
/// Builds the view object of a battle agent; its model is loaded by AgentUnity.Set and attached
/// later through SetModel.
/// </summary>
public class PlayerCreatorUnity
{
    public static AgentUnity CreateAgent(Agent agent)
    {
        GameObject obj = new GameObject("Agent" + agent.id);
        AgentUnity agentUnity = obj.AddComponent<AgentUnity>();
        agentUnity.m_ModelHolder = new GameObject("ModelHolder").transform;
        agentUnity.m_ModelHolder.parent = obj.transform;
        agentUnity.Set(agent);
        return agentUnity;
    }
}
