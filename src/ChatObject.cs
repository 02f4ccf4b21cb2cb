/*
 * Shows a short-lived preview of incoming chat messages whose type is in m_TypeList, and opens the
 * chat dialog when its button is clicked. It subscribes to MenuObject's chat event in Start and
 * unsubscribes in OnDestroy. A message is shown only if ShowTime seconds have passed since the
 * last shown one, and CleanText hides it again once that time is over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ChatObject : MonoBehaviour
{
    [SerializeField]
    private XUIButton m_ShowBtn;
    [SerializeField]
    private NGUILabel m_ContText;
    [SerializeField]
    private GameObject m_ContentObj;
    [SerializeField]
    private List<int> m_TypeList;

    [SerializeField]
    private int ShowDetailType = 5;

    /// <summary>
    /// Seconds a message stays visible, and also the minimum gap between shown messages.
    /// </summary>
    [SerializeField]
    private float ShowTime;

   
    /// <summary>
    /// realtimeSinceStartup of the last message shown; CleanText measures its timeout from this
    /// value.
    /// </summary>
    private float oldIime = 0;

    // Use this for initialization
	void Start ()
	{
        m_ShowBtn.AddClickDelegate(showDelegate);
        if (m_ContText != null)
        {
            m_ContText.text = string.Empty;
        }
        if (m_ContentObj != null)
        {
            NGUITools.SetActive(m_ContentObj, false);
        }
        MenuObject.Instance.onChatResponse += onChat;
	}

    void OnDestroy()
    {
        MenuObject.Instance.onChatResponse -= onChat;
    }

    /// <summary>
    /// Opens the chat dialog, registers each configured type plus ShowDetailType as receivable, and
    /// switches the dialog to ShowDetailType.
    /// </summary>
    void showDelegate(GameObject obj)
    {
        PanelManagerCtrl.ShowDialog("Chat_Dlg");
        Panel_Chat tpc = PanelManagerCtrl.GetDialogComponent<Panel_Chat>("Chat_Dlg");
        for (int i = 0, max = m_TypeList.Count; i < max; ++i)
        {
            tpc.RecvType.Add(m_TypeList[i], 0);
        }
        if (!tpc.RecvType.ContainsKey(ShowDetailType))
        {
            PanelManagerCtrl.GetDialogComponent<Panel_Chat>("Chat_Dlg").RecvType.Add(ShowDetailType, 0);
        }
        
        PanelManagerCtrl.GetDialogComponent<Panel_Chat>("Chat_Dlg").ChatType = (EChatType)ShowDetailType;
        
    }

    void onChat(ChatMessage msg)
    {
        if (!m_TypeList.Contains(msg.type))
        {
            return;
        }
        // Messages arriving within ShowTime of the last shown one are dropped. With ShowTime 3 and
        // a message shown at 10 s, one at 12 s fails (10 < 9 is false) and one at 13.5 s passes
        // (10 < 10.5).
        if (oldIime < ( Time.realtimeSinceStartup - ShowTime))
        {
            oldIime =  Time.realtimeSinceStartup;
            if (m_ContText != null)
            {
                m_ContText.text = msg.ShowText;
                
                if (m_ContentObj != null)
                {
                    NGUITools.SetActive(m_ContentObj, true);
                }

                // The clearing timer runs only for ShowTime above 0.1 s; with a smaller value the
                // last message stays visible.
                if (ShowTime > 0.1f)
                {
                    StopCoroutine("CleanText");
                    StartCoroutine("CleanText");
                }
            }
        }
    }

    /// <summary>
    /// Waits one frame, then polls every 0.1 s until ShowTime has passed since oldIime, then clears
    /// the text and hides the content object.
    /// </summary>
    IEnumerator CleanText()
    {
        yield return null;
        while ((Time.realtimeSinceStartup - oldIime) < ShowTime)
        {
            yield return new WaitForSeconds(0.1f);
        }
        if (m_ContText != null)
        {
            m_ContText.text = string.Empty;
        }
        if (m_ContentObj != null)
        {
            NGUITools.SetActive(m_ContentObj, false);
        }
       
    }
}
