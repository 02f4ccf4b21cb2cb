/*
 * Shows a short text popup that plays a timed animation and then destroys itself. Set assigns the
 * text and starts the PlayAnimation coroutine. The popup grows in vertically, then an "up" object
 * slides and fades in, the whole popup holds, fades out and is destroyed. The public time fields
 * control each phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panel_ShowPower : MonoBehaviour
{
    public bool ShowFlag = false;

    [SerializeField]
    private NGUILabel m_Label;
    [SerializeField]
    private GameObject m_UpObj;
    [SerializeField]
    private Transform m_UpStartTrans;
    [SerializeField]
    private Transform m_UpEndTrans;

    [SerializeField]
    private Transform m_AllUpOBj;

    public float RemainTime = 0.7f;
    public float ScaleTime = 0.2f;
    public float PositionTime = 0.5f;
    public float AlphaTime = 0.5f;
    public float AlphaUpObjTime = 0.5f;

    void Start()
    {
    }

    public void Set(string pText)
    {
        m_Label.text = pText;
        StartAnimation();
    }

    public void StartAnimation()
    {
        StartCoroutine(PlayAnimation());
    }

    /// <summary>
    /// With the default times, the up object appears about 0.15 s after Reset and the fade-out
    /// starts at 0.15 + 0.5 + 0.7 = 1.35 s. The popup is destroyed after that 0.5 s fade, at about
    /// 1.85 s plus one frame.
    /// </summary>
    IEnumerator PlayAnimation()
    {
        yield return null;
        Reset();
        TweenScale.Begin(gameObject, ScaleTime, new Vector3(1, 1, 1));
        yield return new WaitForSeconds(ScaleTime - 0.05f);
        PlayerInfoDataTool.SetActive(m_UpObj, true);
        m_UpObj.transform.localPosition = m_UpStartTrans.localPosition;
        TweenPosition.Begin(m_UpObj, PositionTime, m_UpEndTrans.localPosition);
        // The alpha is dropped to nearly zero so the fade to 1 starts from invisible.
        m_UpObj.GetComponentInChildren<NGUIWidget>().alpha = 0.01f;
        TweenAlpha.Begin(m_UpObj, AlphaUpObjTime, 1);
        yield return new WaitForSeconds(PositionTime + RemainTime);
        TweenAlpha.Begin(gameObject, AlphaTime, 0.01f);
        yield return new WaitForSeconds(AlphaTime);
        PanelManagerCtrl.DestroyDialog(this.gameObject.name);
    }

    /// <summary>
    /// Places the up-object group right of the label, at LineWidthBase × font size + 10. It also
    /// flattens the popup to a y-scale of 0.01 so the scale tween grows it, and restores the panel
    /// alpha to 1 so a replay is visible after an earlier fade.
    /// </summary>
    void Reset()
    {
        m_AllUpOBj.transform.localPosition = new Vector3(m_Label.LineWidthBase * m_Label.font.size + 10, 0, 0);
        PlayerInfoDataTool.SetActive(this.gameObject, true);
        PlayerInfoDataTool.SetActive(m_UpObj, false);
        this.transform.localScale = new Vector3(1, 0.01f, 1);
        this.gameObject.GetComponent<NGUIPanel>().alpha = 1;
        Bounds outB = NGUIMath.CalculateAbsoluteWidgetBounds(m_Label.transform);
    }
}
