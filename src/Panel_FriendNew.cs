/*
 * Confirmation dialog for adding the player held in PlayerInfomation.Instance.NewFriend. The add
 * button sends a friend application by nickname and shows a wait indicator, and any
 * onFriendOperate event closes the dialog.
 */
using UnityEngine;

public class Panel_FriendNew : MonoBehaviour
{
	[SerializeField]
	private FriendApplyItem m_FriendApplyItem;

	[SerializeField]
	private XUIButton m_AddBtn;
	[SerializeField]
	private XUIButton m_Canel;

	PlayerInfo m_PlayerInfo;

	void Start ()
	{
		m_Canel.AddClickDelegate(CanelDelegate);
		m_AddBtn.AddClickDelegate(AddDelegate);

		MenuObject.Instance.onFriendOperate += onFriendOperate;
		Set(PlayerInfomation.Instance.NewFriend);
	}

	void AddDelegate(GameObject gObj){
		PanelManagerCtrl.ShowWait();
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.ApplyFriend(m_PlayerInfo.Nickname));
	}

	void CanelDelegate(GameObject gObj){
		PanelManagerCtrl.DestroyDialog(gameObject.name);
	}

	void OnDestroy()
	{
		MenuObject.Instance.onFriendOperate -= onFriendOperate;
		// Clears the pending player so it is not shown again after this dialog is gone.
		PlayerInfomation.Instance.NewFriend = null;
	}

	void onFriendOperate(){
	        PanelManagerCtrl.DestroyDialog(gameObject.name);
	}

	void Set(PlayerInfo pPlayerInfo){
		m_PlayerInfo = pPlayerInfo;

		m_FriendApplyItem.Set(m_PlayerInfo);
	}
}
