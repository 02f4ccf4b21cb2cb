/*
 * Runs a modal dialog with a title, body text and up to three buttons (OK, Cancel, Alt), and
 * reports which button ended it through one PopUpEndEvent callback. Start registers the
 * back-button handler and hooks up each assigned button, and Show stores the callback. A button
 * press sets m_Closing, calls the callback with the matching PopupEndResult, then shrinks obj with
 * a scale tween. When the tween finishes, the dialog is destroyed by its GameObject name.
 * OnDestroy unregisters the back handler, so InputManager stops calling into a destroyed popup.
 */
using UnityEngine;

public class GUI_PopUp : MonoBehaviour
{
    [SerializeField]
    protected NGUILabel m_Title;
    [SerializeField]
    protected NGUILabel m_Content;
    [SerializeField]
    protected XUIButton m_OkButton;
    [SerializeField]
    protected NGUILabel m_OkButtonText;
    [SerializeField]
    protected XUIButton m_CancelButton;
    [SerializeField]
    protected NGUILabel m_CancelButtonText;
    [SerializeField]
    protected XUIButton m_AltButton;
    [SerializeField]
    protected NGUILabel m_AltButtonText;
    [SerializeField]
    protected GameObject obj;
    private PopUpEndEvent funCallback;
    /// <summary>
    /// Set by the first button or back press, so clicks made during the close tween are ignored. It
    /// is never reset, so a popup can end only once.
    /// </summary>
    private bool m_Closing;
    protected virtual void Start()
    {
        InputManager.Instance.Register(On_BackButton);
        // Each button is optional, and an unassigned one simply gets no handler.
        if (m_OkButton != null)
        {
            m_OkButton.AddClickDelegate(OkButtonChangedDelegate);
        }
        if (m_CancelButton != null)
        {
            m_CancelButton.AddClickDelegate(CancelButtonChangedDelegate);
        }
        if (m_AltButton != null)
        {
            m_AltButton.AddClickDelegate(AltButtonChangedDelegate);
        }
    }
    protected virtual void OnDestroy()
    {
        InputManager.Instance.UnRegister(On_BackButton);
        if (funCallback != null)
        {
            funCallback = null;
        }
    }
    public void SetTitle(string title)
    {
        m_Title.text = title;
    }
    public void SetContentText(string text)
    {
        m_Content.text = text;
    }
    public void SetCancelText(string text)
    {
        m_CancelButtonText.text = text;
    }
    public void SetOkText(string text)
    {
        m_OkButtonText.text = text;
    }
    public void SetAltText(string text)
    {
        m_AltButtonText.text = text;
    }
    public void Show(PopUpEndEvent function)
    {
        // A null argument keeps any callback stored earlier instead of clearing it.
        if (function != null)
        {
            funCallback = function;
        }
    }
    protected void OkButtonChangedDelegate(GameObject obj)
    {
        if (m_Closing)
        {
            return;
        }
        m_Closing = true;
        if (funCallback != null)
        {
            // Any exception from the callback is swallowed, so ClosePopup still runs and the
            // dialog still closes.
            try
            {
                funCallback.Invoke(PopupEndResult.OK);
            }
            catch
            { }
        }
        ClosePopup();
    }
    protected void CancelButtonChangedDelegate(GameObject obj)
    {
        if (m_Closing)
        {
            return;
        }
        m_Closing = true;
        if (funCallback != null)
        {
            try
            {
                funCallback.Invoke(PopupEndResult.CANCEL);
            }
            catch
            { }
        }
        ClosePopup();
    }
    protected void AltButtonChangedDelegate(GameObject obj)
    {
        if (m_Closing)
        {
            return;
        }
        m_Closing = true;
        if (funCallback != null)
        {
            try
            {
                funCallback.Invoke(PopupEndResult.ALT);
            }
            catch
            { }
        }
        ClosePopup();
    }
    private void ClosePopup()
    {
        // Shrinks obj to 1% of its x and y size over 0.2 seconds. The z scale stays 1.
        TweenScale tween = TweenScale.Begin(obj, 0.2f, new Vector3(0.01f, 0.01f, 1));
        tween.onFinished += closePanel;
    }
    private void closePanel(NGUITweener tween)
    {
        // Asks PanelManagerCtrl to destroy the dialog, looked up by this GameObject's name. The
        // callback is then dropped.
        PanelManagerCtrl.DestroyDialog(gameObject.name);
        funCallback = null;
    }
    /// <summary>
    /// Back counts as Cancel when a cancel button is assigned, and as OK otherwise. Both paths go
    /// through the same m_Closing guard.
    /// </summary>
    protected virtual void On_BackButton()
    {
        if (m_CancelButton != null)
        {
            CancelButtonChangedDelegate(null);
        }
        else
        {
            OkButtonChangedDelegate(null);
        }
    }
}
