/*
 * Fades a UI object in when it is enabled and out when it is disabled, using NGUI's TweenAlpha
 * over m_TimeAlpha seconds. Each hook first removes any existing TweenAlpha so tweens do not
 * stack. It then sets the starting alpha through SetAlpha and begins a new tween toward the
 * target.
 */
using UnityEngine;

/// <summary>
/// 改变透明度
/// </summary>
public class ObjAlphaItem : MonoBehaviour
{
    [SerializeField]
    private float m_TimeAlpha = 0.3f;
    void Start()
    {

    }

    void OnEnable()
    {
        var tTweenAlpha = gameObject.GetComponent<TweenAlpha>();
        if(tTweenAlpha != null)
        {
            Destroy(tTweenAlpha);
        }
        SetAlpha(gameObject,0.0f);

        TweenAlpha tween = TweenAlpha.Begin(gameObject, m_TimeAlpha,1.0f);
        // The tween's current alpha is set to 0 so the fade starts from transparent rather than
        // from a leftover value.
        tween.alpha = 0.0f;
    }

    void OnDisable()
    {

        var tTweenAlpha = gameObject.GetComponent<TweenAlpha>();
        if(tTweenAlpha != null)
        {
            Destroy(tTweenAlpha);
        }

        SetAlpha(gameObject,1.0f);
        TweenAlpha tween = TweenAlpha.Begin(gameObject, m_TimeAlpha,0.0f);
    }

    /// <summary>
    /// A panel on the object itself takes priority. Only when there is none is the first widget
    /// found on the object or its children used. If neither exists, nothing changes.
    /// </summary>
    public void SetAlpha(GameObject gObj,float fAlpha)
    {
        var tPanel = gObj.GetComponent<NGUIPanel>();
        NGUIWidget tWidget = null;
        if(tPanel == null)
        {
            tWidget = gObj.GetComponentInChildren<NGUIWidget>();
        }

        if(tWidget != null)
        {
            tWidget.alpha = fAlpha;
        }
        else if(tPanel != null)
        {
            tPanel.alpha = fAlpha;
        }
    }
}
