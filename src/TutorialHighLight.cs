/*
 * Marks a UI element as a tutorial target: on Start it registers itself with Tutorial under
 * m_buttonName, and on destroy it unregisters under the same name. While a tip has assigned it a
 * step through SetSubStepID, its clicks are reported to Tutorial.ClickTip; StopHighLight clears
 * that step and the highlight flag.
 */
using UnityEngine;
using System;

public class TutorialHighLight : MonoBehaviour
{
    [SerializeField]
    protected string m_buttonName;

    [SerializeField]
    private bool m_bCanResetStep;

    private bool m_bIsClick;
    private bool m_bIsHighLigh;

    protected int m_nStepID = -1;

    private Vector3   m_originV3;

    public bool CanResetStep
    {
        get { return m_bCanResetStep; }
    }

    public bool IsHighLight
    {
        get { return m_bIsHighLigh; }
    }

    //============================================================
    // Built-In Functions.
    //============================================================
    void Start()
    {
        // A failed registration is only logged, so the component keeps running without being known
        // to Tutorial.
        try
        {
            m_originV3  = this.gameObject.transform.localScale;
            Tutorial.Instance.AddObj(m_buttonName, this);
        }
        catch (Exception e)
        {
            Debug.LogError("ex:" + e.Message);
        }
    }

    void OnDestroy()
    {
        if (Tutorial.Instance != null)
        {
            Tutorial.Instance.RemoveObj(m_buttonName);
        }
    }

    void OnClick()
    {
        m_bIsClick = true;
        // The button a tip points at reports its click to that tip's step.
        if (m_nStepID >= 0)
            Tutorial.Instance.ClickTip(m_nStepID, m_buttonName);
    }

    //============================================================
    // Operation Functions.
    //============================================================
    public void SetButtonName(string buttonName)
    {
        // Registration uses the name held at Start, while OnDestroy removes by the current name,
        // so renaming after Start changes which entry is removed.
        m_buttonName = buttonName;
    }

    public void SetSubStepID(int nID)
    {
        m_nStepID = nID;
    }

    public virtual void PlayHighLight()
    {
        m_bIsHighLigh = true;
    }

    public virtual void StopHighLight()
    {
        // Resetting the step to -1 stops OnClick from reporting further clicks.
        m_nStepID = -1;
        m_bIsHighLigh = false;
    }
}
