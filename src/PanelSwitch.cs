/// <summary>
/// Runs a two-stage transition. Start plays m_Tween forward. When it finishes, the onHalfFinish
/// subscribers run once and are cleared, PanelManagerCtrl.switchReady is set, and m_TweenEnd plays,
/// reversed when m_Inverse is set. When that tween finishes, the dialog named after this GameObject
/// is destroyed.
/// </summary>
public class PanelSwitch : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private NGUITweener m_Tween;

    [UnityEngine.SerializeField]
    private NGUITweener m_TweenEnd;

    [UnityEngine.SerializeField]
    private bool m_Inverse;

    public delegate void on_Finish();
    public event on_Finish onHalfFinish;

    // Use this for initialization
    void Start()
    {
        m_Tween.Play(true);
        m_Tween.onFinished += FadeInDelegate;
    }

    private void FadeInDelegate(NGUITweener tween)
    {
        if (onHalfFinish != null)
        {
            onHalfFinish();
            onHalfFinish = null;
        }

        m_Tween.onFinished -= FadeInDelegate;
        m_TweenEnd.onFinished += FadeOutDelegate;

        PanelManagerCtrl.switchReady = true;

        m_TweenEnd.Play(!m_Inverse);
    }

    private void FadeOutDelegate(NGUITweener tween)
    {
        PanelManagerCtrl.DestroyDialog(this.gameObject.name);
    }
}
