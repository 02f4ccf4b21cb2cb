/*
 * Shows a card-acquire panel: the first click swaps the prompt label for a slider and fills it
 * over several frames. Once the slider is full, it reports the event stored by ShowNewCardPanel to
 * Tutorial as ended.
 */
using UnityEngine;
using System.Collections;

public class TutorialNewCard : MonoBehaviour
{
    [SerializeField]
    private GameObject m_newCardPanel;

    [SerializeField]
    private NGUISlider m_slider;

    [SerializeField]
    private NGUILabel m_label;

    private int m_nStepID;
    private int m_nEventID;

    private bool m_isClick;

	//============================================================
	// Built-In Functions.
	//============================================================
	void Start() 
    {
        m_label.text = "Click To Start";
        m_label.gameObject.SetActive(true);
        m_slider.gameObject.SetActive(false);
	}

    //============================================================
    // Operation Functions.
    //============================================================
    public void ShowNewCardPanel(int stepID, int eventID)
    {
        // The IDs are only kept here and passed back in EndOfEvent.
        m_nStepID = stepID;
        m_nEventID = eventID;
    }

    private IEnumerator GetCard()
    {
        m_slider.sliderValue = 0.0f;
        while (m_slider.sliderValue < 1.0f)
        {
            // Adds 0.005 per frame, so the bar fills in about 200 frames before EndOfEvent is
            // called.
            m_slider.sliderValue += 0.005f;

            yield return null;
        }

        Tutorial.Instance.EndOfEvent(m_nStepID, m_nEventID);
    }

    void OnClick()
    {
        // Later clicks are ignored, so the fill and EndOfEvent run once per component.
        if (m_isClick)
            return;
        
        m_label.gameObject.SetActive(false);
        m_slider.gameObject.SetActive(true);

        StartCoroutine(GetCard());

        m_isClick = true;
    }
}
