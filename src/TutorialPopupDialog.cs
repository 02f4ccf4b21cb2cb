/*
 * Shows a tutorial popup message: SetDialogContent fills the label and the OK button asks Tutorial
 * to hide the dialog. Destroying the object tells Tutorial to drop its reference while Tutorial
 * still exists.
 */
using UnityEngine;

public class TutorialPopupDialog : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_label;

	//============================================================
	// Built-In Functions.
	//============================================================
	void Start() 
    {
	
	}

    void OnDestroy()
    {
        if (Tutorial.Instance != null)
        {
            Tutorial.Instance.RemoveDialog();
        }
    }

    //============================================================
    // Operation Functions.
    //============================================================
    public void SetDialogContent(string textContent)
    {
        m_label.text = textContent;
    }

    public void OnClickButton_OK()
    {
        Tutorial.Instance.HideDialog();
    }
}
