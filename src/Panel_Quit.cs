/*
 * Asks the player to confirm quitting. OK ends the application at once, while Cancel shrinks the
 * dialog and destroys it when that animation ends.
 */
using UnityEngine;

public class Panel_Quit : MonoBehaviour
{
    #region public methods
    [SerializeField]
    private XUIButton m_CancelBtn;
    [SerializeField]
    private XUIButton m_OKBtn;
    [SerializeField]
    private NGUILabel m_Content;
	[SerializeField]
	private GameObject m_Obj;
    #endregion

    #region private methods
    private void Start()
    {
		m_CancelBtn.AddClickDelegate(CancelDelegate);
        m_OKBtn.AddClickDelegate(OKDelegate);
        Init();
    }
    private void Init()
    {
        m_Content.text = string.Format(StringLoc.Loc("tQuit"));
    }
	#endregion

	#region private delegates
	private void CancelDelegate(GameObject tObj)
	{
		// Shrinks the dialog root to a hundredth of its size over 0.2 seconds. The dialog is
		// destroyed only from the tween's finish callback, so it stays on screen until the shrink
		// completes.
		TweenScale tTween = TweenScale.Begin(	m_Obj,
												0.2f,
												new Vector3(0.01f, 0.01f, 0.01f));
		tTween.method = NGUITweener.Method.EaseOut;
		tTween.onFinished += ClosePanel;
	}
	private void OKDelegate(GameObject tObj)
	{
		Application.Quit();
	}
	private void ClosePanel(NGUITweener tTween)
	{
        PanelManagerCtrl.DestroyDialog("Quit_Dlg");
	}
	#endregion
}
