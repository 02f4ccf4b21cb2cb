/*
 * Animates a pointing finger and a pulsing circle for a tutorial tip. StartFingerTip turns the
 * whole object toward one of four directions, snaps both parts back to their start state with
 * HideFingerTip, and then starts the looping tweens. The finger moves between a near and a far
 * offset while the circle grows and fades.
 */
using UnityEngine;

public class TutorialFingerTip : MonoBehaviour
{
    [SerializeField]
    private GameObject m_fingerObj;
    [SerializeField]
    private GameObject m_circleObj;

    private NGUITweener m_uiTweener;
    /// <summary>
    /// The circle's scale runs from the minimum to the maximum on each loop.
    /// </summary>
    private Vector3 m_v3ScaleMin    = new Vector3(192.0f, 192.0f, 1.0f);
    private Vector3 m_v3ScaleMax    = new Vector3(384.0f, 384.0f, 1.0f);
    private Vector3 m_v3PositionNear = new Vector3(100.0f, -120.0f, 0.0f);
    private Vector3 m_v3PositionFar  = new Vector3(160.0f, -200.0f, 0.0f);

    private float m_fDuration = 0.5f;

	//============================================================
	// Built-In Functions.
	//============================================================
	void Start() 
    {
	
	}

    /// <summary>
    /// Tells Tutorial to drop its finger tip when this object is destroyed, skipping this when
    /// Tutorial is already gone.
    /// </summary>
    void OnDestroy()
    {
        if (Tutorial.Instance != null)
        {
            Tutorial.Instance.RemoveFingerTip();
        }
    }

    //============================================================
    // Operation Functions.
    //============================================================
    public void StartFingerTip(int nType)
    {
        // Values outside 0 to 3 keep the current rotation.
        switch (nType)
        {
            case 0: // Bottom
                SetEulerAngles(new Vector3(0.0f, 0.0f, 0.0f));
                break;
            case 1: // Left
                SetEulerAngles(new Vector3(0.0f, 180.0f, 0.0f));
                break;
            case 2: // Up
                SetEulerAngles(new Vector3(0.0f, 180.0f, 180.0f));
                break;
            case 3: // Right
                SetEulerAngles(new Vector3(0.0f, 0.0f, 180.0f));
                break;
        }

        // Zero-length tweens reset position, scale and alpha first, so the looping tweens begin
        // from the near, small and opaque state.
        HideFingerTip();
        StartTweener();
    }

    private void SetEulerAngles(Vector3 v3Angle)
    {
        this.gameObject.transform.localEulerAngles = v3Angle;
    }

    private void StartTweener()
    {
        // Finger: 0.5 s out with EaseIn, then back again, repeating by ping-pong.
        m_uiTweener = TweenPosition.Begin(m_fingerObj, m_fDuration, m_v3PositionFar);
        m_uiTweener.method = NGUITweener.Method.EaseIn;
        m_uiTweener.style  = NGUITweener.Style.PingPong;

        // The circle's scale and alpha tweens take twice as long, 1 s, and restart from the
        // beginning on each loop rather than reversing.
        m_uiTweener    = TweenScale.Begin(m_circleObj,    m_fDuration*2, m_v3ScaleMax);
        m_uiTweener.method = NGUITweener.Method.Linear;
        m_uiTweener.style  = NGUITweener.Style.Loop;

        // The alpha target is below zero, so starting from 1 the circle is fully transparent after
        // about 0.83 s of each 1 s loop.
        m_uiTweener = TweenAlpha.Begin(m_circleObj, m_fDuration * 2, -0.2f);
        m_uiTweener.method = NGUITweener.Method.Linear;
        m_uiTweener.style = NGUITweener.Style.Loop;
    }

    public void HideFingerTip()
    {
        m_uiTweener    = TweenPosition.Begin(m_fingerObj, 0.0f, m_v3PositionNear);
        m_uiTweener.style = NGUITweener.Style.Once;

        m_uiTweener    = TweenScale.Begin(m_circleObj, 0.0f, m_v3ScaleMin);
        m_uiTweener.style = NGUITweener.Style.Once;

        // m_uiTweener ends up holding only the last tween started in each method.
        m_uiTweener = TweenAlpha.Begin(m_circleObj, 0.0f, 1.0f);
        m_uiTweener.style = NGUITweener.Style.Once;
    }
}
