/*
 * The add button of a search result sends an apply-friend request for Info.Nickname and then shows
 * the wait panel.
 */
using UnityEngine;

public class FriendSearchItem : FriendHomeInfoItem {

    [SerializeField]
    private XUIButton m_AddBtn;

	// Use this for initialization
	void Start () 
    {
        m_AddBtn.AddClickDelegate(AddDelegate);
	}

    private void AddDelegate(GameObject obj)
    {
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.ApplyFriend(Info.Nickname));
        PanelManagerCtrl.ShowWait();
    }
}
