/*
 * Shows a sequence of view objects one at a time, advancing on each click and reporting the event
 * to Tutorial as ended after the last one.
 */
using UnityEngine;

public class TutorialWorldView : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_viewObjs;

    private int m_nIndex;

    private int m_nStepID;
    private int m_nEventID;

	//============================================================
	// Built-In Functions.
	//============================================================
	void Start() 
    {
	
	}

    //============================================================
    // Operation Functions.
    //============================================================
    public void ShowWorldView(int stepID, int eventID)
    {
        m_nStepID = stepID;
        m_nEventID = eventID;

        SetActiveByIndex();
    }

    private void SetActiveByIndex()
    {
        for (int i = 0; i < m_viewObjs.Length; i++)
        {
            m_viewObjs[i].SetActive(false);
        }

        // The index is never reset. With three views, ShowWorldView shows view 0, the next two
        // clicks show views 1 and 2, and the third click ends the event.
        m_viewObjs[m_nIndex++].SetActive(true);
    }

    void OnClick()
    {
        if (m_nIndex < m_viewObjs.Length)
        {
            SetActiveByIndex();
        }
        else
        {
            Tutorial.Instance.EndOfEvent(m_nStepID, m_nEventID);
        }
    }
}
