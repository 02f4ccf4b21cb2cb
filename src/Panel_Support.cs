/*
 * Shows the support dialog, with links for bug reports, email, forums and the Facebook page. Each
 * label joins a localized caption and a localized address. The bug report, forum and Facebook
 * buttons open the same localized address in the browser. Closing shrinks the content with a tween
 * and destroys the dialog when the tween finishes.
 */
using UnityEngine;

public class Panel_Support : MonoBehaviour
{
    [SerializeField]
    XUIButton           m_CloseBtn;
    [SerializeField]
    XUIButton m_BugReporting;// 问题反馈
    [SerializeField]
    XUIButton m_EmailBtn;//电子邮件
    [SerializeField]
    XUIButton m_ForumsBtn;// 社区论坛
    [SerializeField]
    XUIButton m_FacebookPageBtn;// Facebook
    
    [SerializeField]
    NGUILabel m_BugReportingText;
    [SerializeField]
    NGUILabel m_EmailUsText;
    [SerializeField]
    NGUILabel m_ForumsText;
    [SerializeField]
    NGUILabel m_FacebookPageText;

    [SerializeField]
    GameObject m_Composite;



    void Start()
    {
        m_CloseBtn.AddClickDelegate(CloseDelegate);

        Init();
    }

    void Init() 
    {
        m_BugReporting.AddClickDelegate(ClickDelegateBugReporting);
        m_EmailBtn.AddClickDelegate(EmailDelegate);
        m_ForumsBtn.AddClickDelegate(ForumsDelegate);
        m_FacebookPageBtn.AddClickDelegate(FacebookPageUsDelegate);
        // The NGUI [-] tag restores the previous color after the caption, and each address comes
        // from the same localized key its button opens.
        m_BugReportingText.text = StringLoc.Loc("tBugReporting") + ": " + "[-]" + StringLoc.Loc("tBugReportingWeb");
        m_EmailUsText.text = StringLoc.Loc("tEmailUs") + ": " + "[-]" + StringLoc.Loc("tEmailUsAddress");
        m_ForumsText.text = StringLoc.Loc("tForumsUs") + ": " + "[-]" + StringLoc.Loc("tForumsUsAddress");
        m_FacebookPageText.text = StringLoc.Loc("tFacebookPageUs") + ": " + "[-]" + StringLoc.Loc("tFacebookPageUsAddress");
    }

    void ClickDelegateBugReporting(GameObject _Obj)
    {
        Browser.Open(StringLoc.Loc("tBugReportingWeb"));
    }

    void EmailDelegate(GameObject _Obj)
    {
    }

    void ForumsDelegate(GameObject _Obj)
    {
        Browser.Open(StringLoc.Loc("tForumsUsAddress"));
    }

    void FacebookPageUsDelegate(GameObject _Obj)
    {
        Browser.Open(StringLoc.Loc("tFacebookPageUsAddress"));
    }

    /// <summary>
    /// The content shrinks to 0.01 scale over 0.2 s, and the dialog is destroyed only when the
    /// tween's finished callback runs.
    /// </summary>
    void CloseDelegate(GameObject _Obj) 
    {
        TweenScale tTween = TweenScale.Begin(m_Composite, 0.2f, new Vector3(0.01f,0.01f,0.01f));
        tTween.method = NGUITweener.Method.EaseOut;
        tTween.onFinished += ClosePanel;
    }

    /// <summary>
    /// The dialog is destroyed by its fixed name, so it must be opened under the name Support_Dlg.
    /// </summary>
    void ClosePanel(NGUITweener tTween)
    {
        PanelManagerCtrl.DestroyDialog("Support_Dlg");
    }
}
