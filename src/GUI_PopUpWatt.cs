/*
 * Provides two countdown displays. GUI_PopUpWait reuses the popup's buttons: once Set has supplied
 * the text and the seconds, it rewrites the cancel label each second and presses OK itself when
 * time runs out. GUI_Wait shows a single label with cycling dots. When it finishes, it hides the
 * wait panel through PanelManagerCtrl and reports CANCEL to its callback, and a timeout of -1
 * makes it wait indefinitely.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_PopUpWait : GUI_PopUp
{
    int m_Timeout;
    string m_ShowText;
    protected override void Start()
    {
        base.Start();
        // Set must run before Start, because the coroutine reads m_Timeout only once. A timeout of
        // 0 or less presses OK at once.
        StartCoroutine(WaitCoroutine());
    }
    public void Set(string text,int timeout)
    {
        m_ShowText = text;
        m_Timeout = timeout;
    }

    IEnumerator WaitCoroutine()
    {
        int countdown = m_Timeout;
        while (countdown > 0)
        {
            // With text "Wait" and a timeout of 3, this shows Wait..(3), then Wait..(2), then
            // Wait..(1), one second apart.
            m_CancelButtonText.text = string.Format("{0}..({1})", m_ShowText, countdown);
            countdown--;
            yield return new WaitForSeconds(1);
        }
        OkButtonChangedDelegate(null);
    }
}

public class GUI_Wait : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_WaitingText;
    int m_Timeout;
    string m_ShowText;
    private PopUpEndEvent funCallback;
    private void Start()
    {
        InputManager.Instance.Register(On_BackButton);

        StartCoroutine(WaitCoroutine());
    }
    private void OnDestroy()
    {
        funCallback = null;
        InputManager.Instance.UnRegister(On_BackButton);
    }

    public void Set(string text, int timeout,PopUpEndEvent fun)
    {
        m_ShowText = text;
        m_Timeout = timeout;
        funCallback = fun;
    }

    IEnumerator WaitCoroutine()
    {
        int countdown = m_Timeout;
        // A value of -1 means no limit: the loop condition stays true, and countdown keeps falling
        // past zero.
        if (m_Timeout == -1)
        {
            countdown = 9999;
        }
        while (countdown > 0 || m_Timeout == -1)
        {
            // Counting down 9, 8, 7 shows three dots, then two, then one. Once countdown goes
            // negative, C# % gives 0, -1 or -2, so only case 0 still changes the text.
            switch (countdown % 3)
            {
                case 0:
                    m_WaitingText.text = m_ShowText+"...";
                    break;
                case 1:
                    m_WaitingText.text = m_ShowText+"..";
                    break;
                case 2:
                    m_WaitingText.text = m_ShowText+".";
                    break;
            }
            countdown--;
            yield return new WaitForSeconds(1);
        }
        PanelManagerCtrl.HideWait();
        if (funCallback != null)
        {
            funCallback(PopupEndResult.CANCEL);
            funCallback = null;
        }
    }

    /// <summary>
    /// Registered in Start but left empty, so a back press does nothing on this panel.
    /// </summary>
    void On_BackButton()
    {
        
    }
}
