/*
 * Loading overlay that fades its content in and out. Show(true) activates the object, drops the
 * content alpha to 0.1, fades it to 1 over 0.3s, and turns on the effect after 0.1s. Show(false)
 * starts from alpha 1, fades to 0, turns off the effect after 0.2s, and deactivates the whole
 * object 0.3s later. ShowText picks a random loading tip for a given type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Panel_LoadUI : MonoBehaviour
{
    [SerializeField]
    GameObject m_LoadConent;

    [SerializeField]
    GameObject m_FX;

    [SerializeField]
    NGUILabel m_RandomText;

    void Start()
    {
        Init();
    }

    void Init()
    {
    }

    public void Show(bool flag)
    {
        if (flag)
        {
            // The object is activated before StartCoroutine, because Unity cannot start a
            // coroutine on an inactive GameObject.
            NGUITools.SetActive(this.gameObject, true);
            SetAlpha(m_LoadConent, 0.1f);
            StartCoroutine(loadCoroutine(true));
        }
        else
        {
            SetAlpha(m_LoadConent, 1.0f);
            // The hide path does not activate the object, so it must still be active for this
            // coroutine to start.
            StartCoroutine(loadCoroutine(false));
        }
    }

    IEnumerator loadCoroutine(bool flag)
    {
        // Waits one frame so the alpha set in Show is in place before the tween starts from it.
        yield return null;
        if (flag)
        {

            TweenAlpha.Begin(m_LoadConent, 0.3f, 1);
            yield return new WaitForSeconds(0.1f);
            NGUITools.SetActive(m_FX, true);
        }
        else
        {
            TweenAlpha.Begin(m_LoadConent, 0.3f, 0);
            yield return new WaitForSeconds(0.2f);
            NGUITools.SetActive(m_FX, false);
            yield return new WaitForSeconds(0.3f);
            NGUITools.SetActive(this.gameObject, false);
        }
        yield return null;
    }


    /// <summary>
    /// Prefers a panel on the object itself. Only when there is none does it use the first widget
    /// found in its children. If neither exists, nothing changes.
    /// </summary>
    public void SetAlpha(GameObject gObj, float iAlpha)
    {
        NGUIPanel panel = gObj.GetComponent<NGUIPanel>();
        NGUIWidget tWidget = null;
        if (panel == null)
        {
            tWidget = gObj.GetComponentInChildren<NGUIWidget>();
        }

        if (tWidget != null)
        {
            tWidget.alpha = iAlpha;
        }
        else if (panel != null)
        {
            panel.alpha = iAlpha;
        }
    }

    /// <summary>
    /// A type of 0 or less hides the label. Otherwise the pool is entry 0 plus the entry for this
    /// type. Random.Range on ints excludes the upper bound, so 3 + 2 tips gives an index from 0 to
    /// 4.
    /// </summary>
    public void ShowText(int type)
    {
        if (type <= 0)
        {
            m_RandomText.enabled = false;
            return;
        }

        List<string> tRandomTipList = new List<string>();
        tRandomTipList.AddRange(DataManager.Instance.LoadingTips[0]);
        tRandomTipList.AddRange(DataManager.Instance.LoadingTips[type]);
        int index = Random.Range(0, tRandomTipList.Count);
        m_RandomText.text = tRandomTipList[index];
    }
}
