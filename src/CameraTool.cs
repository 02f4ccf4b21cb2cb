using UnityEngine;

/// <summary>
/// The UI camera of the current scene and the input locks on it: while a lock is on, the camera is
/// disabled and takes no touches. Lock calls are not counted; the last call wins.
/// </summary>
public class CameraTool
{
    private static NGUICamera m_UICamera;
    private static bool m_TutorialLock;

    /// <summary>
    /// Looked up again after a scene change destroyed the previous one.
    /// </summary>
    public static NGUICamera uiCamera
    {
        get
        {
            if (m_UICamera == null)
            {
                m_UICamera = Object.FindObjectOfType(typeof(NGUICamera)) as NGUICamera;
            }
            return m_UICamera;
        }
    }

    public static void Lock(bool locked)
    {
        if (uiCamera != null)
        {
            uiCamera.enabled = !(locked || m_TutorialLock);
        }
    }

    /// <summary>
    /// The tutorial's own lock, kept on while screen transitions lock and unlock.
    /// </summary>
    public static void SetTutorialLock(bool locked)
    {
        m_TutorialLock = locked;
        if (uiCamera != null)
        {
            uiCamera.enabled = !locked;
        }
    }
}
