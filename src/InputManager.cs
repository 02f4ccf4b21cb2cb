using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The back key. Screens register a handler when they open and remove it when they close; the key
/// goes only to the handler registered last, i.e. the screen on top. Created on first use and kept
/// across scenes.
/// </summary>
public class InputManager : MonoBehaviour
{
    public delegate void voidDelegate();

    private static InputManager m_Instance;
    public static InputManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject obj = new GameObject("InputManager");
                DontDestroyOnLoad(obj);
                m_Instance = obj.AddComponent<InputManager>();
            }
            return m_Instance;
        }
    }

    private List<voidDelegate> m_Handlers = new List<voidDelegate>();

    public void Register(voidDelegate handler)
    {
        m_Handlers.Add(handler);
    }

    public void UnRegister(voidDelegate handler)
    {
        m_Handlers.Remove(handler);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && m_Handlers.Count > 0)
        {
            m_Handlers[m_Handlers.Count - 1]();
        }
    }
}
