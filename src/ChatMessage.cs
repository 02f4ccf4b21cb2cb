using UnityEngine;

/// <summary>
/// One received chat line, kept in PlayerInfomation.SavedChatInfo and shown by the chat views.
/// The text and the per-type colour follow ChatContentItem.Set(int, string, string); white means
/// "no colour of its own".
/// </summary>
public class ChatMessage
{
    public int type;
    public string senderName;
    public string chatMsg;

    public ChatMessage(EChatType chatType, string senderName, string chatMsg)
    {
        type = chatType.Get();
        this.senderName = senderName;
        this.chatMsg = chatMsg;
    }

    public string ShowText
    {
        get { return string.Format("[ {0} ]: {1}", senderName, chatMsg); }
    }

    public Color ShowColor
    {
        get
        {
            switch (type)
            {
                case 2:
                    return Color.blue;
                case 3:
                    return Color.magenta;
                case 4:
                    return Color.green;
                default:
                    return Color.white;
            }
        }
    }
}
