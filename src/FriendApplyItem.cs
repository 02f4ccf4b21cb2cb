/*
 * A row for a pending friend request. Add accepts and Remove refuses; each sends its request by
 * Info.Account and then shows the wait indicator.
 */
using XUI;
using UnityEngine;

public class FriendApplyItem : FriendHomeInfoItem
{
    [SerializeField] XUIButton m_AddBtn = null;
    [SerializeField] XUIButton m_RemoveBtn = null;

    void Start()
    {
        // Both buttons are optional; only the assigned ones get a handler.
        if (m_AddBtn != null)
        {
            m_AddBtn.AddClickDelegate(AddDelegate);
        }
        if (m_RemoveBtn != null)
        {
            m_RemoveBtn.AddClickDelegate(RemoveDelegate);
        }
    }

    public override void Set(PlayerInfo info)
    {
        // Only forwards to FriendHomeInfoItem, which fills the row and calls InitOtherInfo.
        base.Set(info);
    }

    void RemoveDelegate(GameObject obj)
    {
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RefuseFriend(Info.Account));

        PanelManagerCtrl.ShowWait();
    }

    void AddDelegate(GameObject obj)
    {
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.AcceptFriend(Info.Account));

        PanelManagerCtrl.ShowWait();
    }
}
