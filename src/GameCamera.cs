using UnityEngine;

/// <summary>
/// Battle camera: moves to a preset view (immediately or smoothly), or follows a target at a world
/// offset while one is set, and shakes at two strengths.
/// </summary>
public class GameCamera : MonoBehaviour
{
    public enum CameraPos
    {
        Standby,
        OnAttack,
        MyTeam,
    }

    [SerializeField]
    private Transform[] m_Positions;
    [SerializeField]
    private float m_Speed = 5f;
    [SerializeField]
    private float[] m_ShakeAmount = { 0.3f, 1f };
    [SerializeField]
    private float m_ShakeTime = 0.3f;

    private Transform m_View;
    private Transform m_Follow;
    private Vector3 m_Offset;
    private float m_ShakeEnd;
    private float m_ShakePower;

    public void Set(CameraPos pos, bool immediate = false)
    {
        m_View = m_Positions[(int)pos];
        if (immediate)
        {
            transform.position = m_View.position;
            transform.rotation = m_View.rotation;
        }
    }

    /// <summary>
    /// A null target ends following; the camera then returns to its preset view.
    /// </summary>
    public void Follow(Transform target, Vector3 offset)
    {
        m_Follow = target;
        m_Offset = offset;
    }

    public void Shake(int strength)
    {
        m_ShakePower = m_ShakeAmount[strength];
        m_ShakeEnd = Time.time + m_ShakeTime;
    }

    void LateUpdate()
    {
        float t = Mathf.Clamp01(m_Speed * Time.deltaTime);
        if (m_Follow != null)
        {
            transform.position = Vector3.Lerp(transform.position, m_Follow.position + m_Offset, t);
            transform.LookAt(m_Follow);
        }
        else if (m_View != null)
        {
            transform.position = Vector3.Lerp(transform.position, m_View.position, t);
            transform.rotation = Quaternion.Slerp(transform.rotation, m_View.rotation, t);
        }
        if (Time.time < m_ShakeEnd)
        {
            transform.position += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * m_ShakePower;
        }
    }
}
