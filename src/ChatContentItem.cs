/*
 * Writes one chat line into a label and picks its colour, either from a numeric chat type or from
 * a ChatMessage's own text and colour.
 */
using UnityEngine;

public class ChatContentItem : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_ContText;

    // Use this for initialization
	void Start ()
	{
	
	}

    /// <summary>
    /// 设置
    /// </summary>
    /// <param name="chatType">类型</param>
    /// <param name="chatMsg">内容</param>
    public void Set(int chatType,string senderName,string chatMsg)
    {
        Debug.LogError("chatType:" + chatType);
        m_ContText.text = string.Format("[ {0} ]: {1}", senderName, chatMsg);

        // Types 1 to 4 each set a colour. Any other type keeps whatever colour the label already
        // had.
        switch (chatType)
        {
	        case 1:
                m_ContText.color = Color.white;
	            break;
	        case 2:
                m_ContText.color = Color.blue;
	            break;
	        case 3:
                m_ContText.color = Color.magenta;
	            break;
	        case 4:
                m_ContText.color = Color.green;
	            break;
	        default:
	            break;
        }
    }

    public void Set(ChatMessage msg)
    {
        m_ContText.text = msg.ShowText;
        // White is treated as "no colour given", so a white message keeps the label's previous
        // colour.
        if (msg.ShowColor != Color.white)
        {
            m_ContText.color = msg.ShowColor;
        }
    }

   
}
