using UnityEngine;

/// <summary>
/// A battle slot. The agent set here is parented under it, so Reset and GoBack return it to the
/// slot. flickIgnore slots are skipped by flick aiming while empty.
/// </summary>
public class SpawnPointUnity : MonoBehaviour
{
    public bool flickIgnore;

    private AgentUnity m_Agent;
    public AgentUnity Agent { get { return m_Agent; } }

    public void SetAgent(AgentUnity agent)
    {
        m_Agent = agent;
        agent.transform.parent = transform;
        agent.transform.localPosition = Vector3.zero;
        agent.transform.localRotation = Quaternion.identity;
    }
}
