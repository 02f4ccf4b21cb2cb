/*
 * Types tutorial speech into a label one character at a time. A first click while typing shows the
 * full text at once, and a click after that asks Tutorial to hide the talk.
 */
using UnityEngine;
using System.Collections;

public class TutorialSpeaker : MonoBehaviour
{
    public NGUILabel m_uiLabel;

    private string m_strContent;
    private bool m_bIsRunning = false;

	//============================================================
	// Built-In Functions.
	//============================================================
	void Start() 
    {
	
	}

    void OnDestroy()
    {
        // Stopping by name matches the string form of StartCoroutine used in SetLabelContent.
        StopCoroutine("ShowContent");

        if (Tutorial.Instance != null)
        {
            Tutorial.Instance.HideTalk();
            Tutorial.Instance.RemoveSpeaker();
        }
    }

    //============================================================
    // Operation Functions.
    //============================================================
    public void SetLabelContent(string strContent)
    {
        m_strContent = strContent;
        // While typing, only m_strContent changes: the running coroutine keeps typing the old
        // characters, and the new text appears only after a click or Stop.
        if (!m_bIsRunning)
            StartCoroutine("ShowContent");
    }

    private IEnumerator ShowContent()
    {
        m_uiLabel.text = string.Empty;
        char[] charContents = m_strContent.ToCharArray();

        m_bIsRunning = true;

        for (int i = 0; i < charContents.Length; i++)
        {
            m_uiLabel.text += charContents[i];
            
            // Each character waits 0.03 s, so 50 characters take 1.5 s.
            yield return new WaitForSeconds(0.03f);
        }

        m_bIsRunning = false;
    }

    void OnClick()
    {
        if (m_bIsRunning)
        {
            StopCoroutine("ShowContent");
            m_uiLabel.text = m_strContent;
            m_bIsRunning = false;
        }
        else
        {
            Tutorial.Instance.HideTalk();
        }
    }

    public void Stop()
    {
        StopCoroutine("ShowContent");
        m_uiLabel.text = m_strContent;
        m_bIsRunning = false;
    }
}
