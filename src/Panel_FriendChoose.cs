/*
 * Lets the player pick someone from a random list fetched from the server. Start wires the
 * buttons, subscribes to the list result and sends the first request, and refresh sends it again.
 * Each result replaces every row. A pick or a cancel reports through onSelectFinish and destroys
 * the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_FriendChoose : MonoBehaviour {
	[SerializeField]
	private GameObject		m_ItemPrefab;
	[SerializeField]
	private NGUIGrid		m_Grid;
	[SerializeField]
	private XUIButton		m_CancelBtn;
	[SerializeField]
	private XUIButton		m_RefreshBtn;
    [SerializeField]
    XUIButton m_CloseBtn;

	private List<FriendChooseItem>	m_Items = new List<FriendChooseItem>();

	/// <summary>
	/// Receives the picked player, or null when the player cancels.
	/// </summary>
	public delegate void OnSelectFinish(PlayerInfo player);
	public OnSelectFinish	onSelectFinish;

    
	void Start () {
		m_CancelBtn.AddClickDelegate (cancelDelegate);
		m_RefreshBtn.AddClickDelegate (refreshDelegate);
        m_CloseBtn.AddClickDelegate(CloseDelegate);

        MenuObject.Instance.onGetRandomFriendList += onGetResult;
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol (ProtocolGame_SendRequest.GetRandFriendList());
        
		PanelManagerCtrl.ShowWait ();
    }

    void OnDestroy()
    {
        MenuObject.Instance.onGetRandomFriendList -= onGetResult;
    }

	void cancelDelegate(GameObject obj)
	{
		finishSelect (null);
	}
	void refreshDelegate(GameObject obj)
	{
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol (ProtocolGame_SendRequest.GetRandFriendList ());
		PanelManagerCtrl.ShowWait ();
	}

	void onGetResult(List<PlayerInfo> playerlist)
	{
		PanelManagerCtrl.HideWait ();

		foreach(FriendChooseItem l in m_Items)
		{
			// Detached before Destroy, which only runs at the end of the frame, so the Reposition
			// below lays out only the new rows.
			l.transform.parent = null;
			Destroy(l.gameObject);
		}
		m_Items.Clear();

		int index = 0;
		foreach (PlayerInfo info in playerlist)
		{
			GameObject obj = Instantiate(m_ItemPrefab) as GameObject;
			FriendChooseItem item = obj.GetComponent<FriendChooseItem>();
			obj.transform.parent = m_Grid.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			obj.name = string.Format("Item{0:000}",index);

			item.Set(info);
			m_Items.Add(item);

			index++;

		}
		m_Grid.Reposition();
	}

	public void Select(PlayerInfo info)
	{
		finishSelect (info);
	}

	/// <summary>
	/// The callback runs at most once because it is cleared after use. A picked player who is not
	/// already in FriendDict is stored as NewFriend, and a null pick stores nothing. The dialog is
	/// destroyed by its fixed name.
	/// </summary>
	void finishSelect (PlayerInfo info) {
		if (onSelectFinish != null)
		{
			onSelectFinish(info);
			onSelectFinish = null;
		}

		if (info != null && !PlayerInfomation.Instance.FriendDict.ContainsKey(info.Account))
		{
			PlayerInfomation.Instance.NewFriend = info;
		}
		
		PanelManagerCtrl.DestroyDialog("FriendChoose_Dlg");
	}

    void CloseDelegate(GameObject tObj)
    {
        PanelManagerCtrl.DestroyDialog("FriendChoose_Dlg");
    }
}
