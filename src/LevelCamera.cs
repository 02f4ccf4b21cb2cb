using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Camera of the stage map scene (object "LevelCameraMain"): zooms from the start view to the big
/// map, and moves between the big map and a stage marker. The moves are tweens the callers finish.
/// </summary>
public class LevelCamera : MonoBehaviour
{
    [SerializeField]
    private Transform m_StartPos;
    [SerializeField]
    private Transform m_BigMapPos;
    [SerializeField]
    private Vector3 m_SmallOffset = new Vector3(0f, 0f, -5f);
    [SerializeField]
    private float m_Duration = 1f;

    private List<PveSmallArea> m_Areas = new List<PveSmallArea>();
    private Transform m_SmallMapPos;

    public void InitCamera(List<PveSmallArea> areas)
    {
        m_Areas = areas;
        if (m_SmallMapPos == null)
        {
            m_SmallMapPos = new GameObject("LevelCameraSmall").transform;
        }
        transform.position = m_StartPos.position;
        transform.rotation = m_StartPos.rotation;
    }

    /// <summary>
    /// Animated: a tween from the start view to the big map. Otherwise the camera is put on the big
    /// map at once and null is returned.
    /// </summary>
    public TweenTransform StartZoom(bool animate)
    {
        if (animate)
        {
            return TweenTransform.Begin(gameObject, m_Duration, m_StartPos, m_BigMapPos);
        }
        transform.position = m_BigMapPos.position;
        transform.rotation = m_BigMapPos.rotation;
        return null;
    }

    public TweenTransform IntoBigMap()
    {
        return TweenTransform.Begin(gameObject, m_Duration, m_BigMapPos);
    }

    public TweenTransform IntoSmallMap(int positionIndex)
    {
        m_SmallMapPos.position = m_Areas[positionIndex].transform.position + m_SmallOffset;
        m_SmallMapPos.rotation = m_BigMapPos.rotation;
        return TweenTransform.Begin(gameObject, m_Duration, m_SmallMapPos);
    }

    /// <summary>
    /// Once the camera rests on the big map, each marker takes its place (new stages bounce).
    /// </summary>
    public void SetPosition(List<PveSmallArea> areas)
    {
        foreach (PveSmallArea area in areas)
        {
            area.SurePosition();
        }
    }
}
