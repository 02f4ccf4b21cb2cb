/*
 * Plays a story dialogue one line at a time, typing each line word by word and advancing on clicks
 * or the back button. LoadPlot takes lines from DataManager story data and LoadText takes them
 * from the caller; both call Next, which splits the line at m_CurrentIdx into name, icon, position
 * and text and starts ShowTextCoroutine. OnClick either completes the typing in progress or
 * advances and reports onProgress. After the last line, OnClick raises onFinished and onProgress
 * once each and destroys the dialog, while the skip button raises only onFinished before closing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Panel_Plot : MonoBehaviour
{
    public delegate void OnFinished (int plotID);
    public delegate void OnProgress(int plotID, int CurrentIdx);

    public OnFinished onFinished;
    public OnProgress onProgress;
    public int PlotID { get; private set; }

    #region Element
    [SerializeField]
    private NGUITexture m_Icon;
    [SerializeField]
    private Transform[] m_IconPos;
    [SerializeField]
    private NGUILabel m_PlotText;
    [SerializeField]
    private NGUILabel m_NameText;
    [SerializeField]
    private GameObject m_NextObj;
    [SerializeField]
    private XUIButton m_SkipButton;
    [SerializeField]
    private GameObject m_BGObj;
    #endregion

    #region Member
    private string[] m_Content;
    private int m_CurrentIdx;
    /// <summary>
    /// True while the typing coroutine runs; a click then completes the line instead of advancing.
    /// </summary>
    private bool m_IsSpeaking;
    /// <summary>
    /// Set by OnClick and consumed by the coroutine on its next 0.05 s tick to reveal the whole
    /// line at once.
    /// </summary>
    private bool m_SkipSpeaking;
    private string m_ShowText = string.Empty;
    private string m_SpeakText = string.Empty;
    #endregion

    private void Start()
    {
        // The background is shown only when MainGameUnity.instance is null.
        m_BGObj.SetActive(MainGameUnity.instance == null);
        m_SkipButton.AddClickDelegate(skipDelegate);

        // The back button acts like a click, and OnDestroy unregisters it again.
        InputManager.Instance.Register(On_BackButton);
    }

    private void OnDestroy()
    {
        InputManager.Instance.UnRegister(On_BackButton);
    }

    public int GetContentLength()
    {
        return m_Content.Length;
    }

    public bool LoadPlot(int plotID)
    {
        PlotID = plotID;

        m_Content = DataManager.Instance.StoryData[plotID].Content.ToArray();
        if (m_Content == null)
        {
            PlotID = 0;
            return false;
        }

        Next();
        return true;
    }

    public void LoadText(string[] cont)
    {
        PlotID = 0;

        m_Content = cont;

        Next();
    }

    private void Next()
    {
        m_SpeakText = string.Empty;
        m_IsSpeaking = true;

        // A "[speak]" marker becomes ':' in the stored array before splitting, so it works as one
        // more field separator.
        if (m_Content[m_CurrentIdx].Contains("[speak]"))
            m_Content[m_CurrentIdx] = m_Content[m_CurrentIdx].Replace("[speak]", ":");

        string[] cont = m_Content[m_CurrentIdx].Split(':');
        // Lines with fewer than four fields change no text; m_IsSpeaking is cleared so the next
        // click advances.
        if (cont.Length >= 4)
        {
            m_NameText.text = cont[0];
            if (cont[0] == "Player")
            {
                m_NameText.text = PlayerInfomation.Instance.NickName;
            }

            // Field 2 selects the anchor in m_IconPos, and field 1 names the texture; an empty
            // field 1 hides the icon.
            int idx = int.Parse(cont[2]);
            if (cont[1].Length > 0)
            {
                m_Icon.enabled = true;
                ResourceManager.LoadTexture(m_Icon, cont[1]);
                m_Icon.transform.position = m_IconPos[idx].position;
            }
            else
            {
                m_Icon.enabled = false;
            }

			if (m_IsSpeaking)
			{
				// "$player$" in the text becomes the nickname, as does a speaker name of exactly
				// "Player".
				m_SpeakText = cont [3].Replace ("$player$", PlayerInfomation.Instance.NickName);

				m_PlotText.text = string.Empty;
				m_ShowText = string.Empty;

				StartCoroutine(ShowTextCoroutine());
			}
			else
			{
				m_PlotText.text = cont [3];
			}
        }
        else
        {
            m_IsSpeaking = false;
        }
    }

    public void OnClick()
    {
        if (m_IsSpeaking)
        {            
            m_SkipSpeaking = true;
            return;
        }

        // Past the last line the dialog closes, and each callback is set to null after its call so
        // that it fires at most once.
        m_CurrentIdx++;
        if (m_CurrentIdx < m_Content.Length)
        {
            if (onProgress != null)
                onProgress(PlotID, m_CurrentIdx);

            Next();
            SoundManager.Instance.uiSounds.Play("UI_TextClick", SoundManager.Instance.gameObject);


        }
        else
        {
            if (onFinished != null)
            {
                onFinished(PlotID);
                onFinished = null;
            }

            if (onProgress != null)
            {
                onProgress(PlotID, m_CurrentIdx);
                onProgress = null;
            }

            PanelManagerCtrl.DestroyDialog("Plot_Dlg");
        }
    }

    private void skipDelegate(GameObject obj)
    {
        if (onFinished != null)
        {
            onFinished(PlotID);
            onFinished = null;
        }

        PanelManagerCtrl.DestroyDialog("Plot_Dlg");
    }

    private IEnumerator ShowTextCoroutine()
    {
        // Words are split on single spaces and appended with a trailing space every 0.05 s, e.g.
        // "Hello there" shows "Hello " and then "Hello there ".
        string[] words = m_SpeakText.Split(' ');
        int idx = 0;

        while (m_IsSpeaking)
        {
            yield return new WaitForSeconds(0.05f);

            if (m_SkipSpeaking)
            {
                m_SkipSpeaking = false;
                m_ShowText = m_SpeakText;
            }
            else
            {
                m_ShowText += words[idx] + " ";
                idx++;
            }
            m_PlotText.text = m_ShowText;

            // Typing stops when the shown text reaches the full length, which a skip guarantees,
            // or when every word has been appended.
            if (m_ShowText.Length >= m_SpeakText.Length || idx >= words.Length)
            {
                m_IsSpeaking = false;
            }
        }
    }

    void On_BackButton()
    {
        OnClick();
    }
}
