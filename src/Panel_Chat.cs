/*
 * Chat panel that shows saved and incoming messages filtered by type, and sends typed text on its
 * own channel. Start subscribes to chat responses and then fills the table from the saved message
 * list; each later response adds one row. Only messages whose type is a key in RecvType are shown,
 * and the values in RecvType are never read. The submit button and OnSubmit both send a request
 * and clear the input without adding a local row, so a sent line appears only when it comes back
 * through onChat.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_Chat : MonoBehaviour
{
    public EChatType ChatType;

    [SerializeField]
    private NGUITable m_ContTable;

    [SerializeField]
    private GameObject m_ItemPrefab;

	[SerializeField]
	private NGUIInput m_Input;

	[SerializeField]
	private XUIButton m_SubmitBtn;

	[SerializeField]
	private XUIButton m_CloseBtn;

    /// <summary>
    /// Used as a set of accepted message types; while it is empty, every message is hidden.
    /// </summary>
    public Dictionary<int, int> RecvType = new Dictionary<int, int>();

    void Start()
    {
		// The close button is optional here, but the submit button is not checked.
		if(m_CloseBtn != null)
			m_CloseBtn.AddClickDelegate(closeDelegate);
		m_SubmitBtn.AddClickDelegate(submitDelegate);
        MenuObject.Instance.onChatResponse += onChat;

        foreach (ChatMessage msg in PlayerInfomation.Instance.SavedChatInfo.messageList)
		{
			if(!RecvType.ContainsKey(msg.type))
                continue;

			GameObject gObj = Instantiate(m_ItemPrefab) as GameObject;
			ChatContentItem item = gObj.GetComponent<ChatContentItem>();
			gObj.transform.parent = m_ContTable.transform;
			gObj.transform.localScale = Vector3.one;
			gObj.transform.localPosition = Vector3.zero;
			// Uses the child count after parenting, zero-padded, so the fifth row is Item005; the
			// padding keeps text order matching insertion order up to 999 rows.
			gObj.name = string.Format("Item{0:000}", m_ContTable.transform.childCount);
            item.Set(msg);
		}

		// Repositions once after all saved rows are added rather than once per row.
		m_ContTable.Reposition();
    }

	void OnDestroy()
	{
        MenuObject.Instance.onChatResponse -= onChat;
	}

    void closeDelegate(GameObject obj)
    {
        PanelManagerCtrl.DestroyDialog(gameObject.name);
    }

    void submitDelegate(GameObject obj)
    {
        // The other request arguments are an empty string and zero; empty input is sent as it is.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.ChatRequest(ChatType, string.Empty, 0, m_Input.text));
        m_Input.text = string.Empty;
    }

    void OnSubmit(string inputString)
    {
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.ChatRequest(ChatType, string.Empty, 0, inputString));
        m_Input.text = string.Empty;
    }

    void onChat(ChatMessage msg)
    {
        if (!RecvType.ContainsKey(msg.type))
        {
            return;
        }

        GameObject gObj = Instantiate(m_ItemPrefab) as GameObject;
        ChatContentItem item = gObj.GetComponent<ChatContentItem>();
        gObj.transform.parent = m_ContTable.transform;
        gObj.transform.localScale = Vector3.one;
        gObj.transform.localPosition = Vector3.zero;
        gObj.name = string.Format("Item{0:000}", m_ContTable.transform.childCount);
        item.Set(msg);
        m_ContTable.Reposition();

    }
}
