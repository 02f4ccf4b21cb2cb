/*
 * Shows the player's friends as a scrolling grid of FriendInfoItem rows and keeps that grid in
 * step with friend and energy events from MenuObject. Start subscribes to those events and wires
 * the two bulk-energy buttons, hiding both when FriendDict is empty. Init then builds one row per
 * friend in sorted order. m_Items is the shared list of live rows: UpdateItems refreshes rows
 * after a bulk give or get result, onRemoveFriend and NewFriend remove or append rows, and
 * UpdateBtnState enables each bulk button only while some row still needs it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Panel_FriendList : MonoBehaviour
{
	[SerializeField]
	private GameObject m_PrefabFriend;

	[SerializeField]
	private NGUIGrid m_Grid;
	[SerializeField]
	private NGUIDraggablePanel m_Panel;

	[SerializeField]
	private XUIButton m_SendAllBtn;
	[SerializeField]
	private XUIButton m_GetAllBtn;

	/// <summary>
	/// Rows currently parented under m_Grid, in creation order; the other methods look rows up here
	/// rather than walking the grid's children.
	/// </summary>
	List<FriendInfoItem> m_Items = new List<FriendInfoItem>();

	void Start()
	{
		MenuObject.Instance.onRemoveFriend += onRemoveFriend;
		MenuObject.Instance.onAddFriend += onAddFriend;

		MenuObject.Instance.onGiveAllEnergyResult += UpdateItems;
		MenuObject.Instance.onGetAllEnergyResult += UpdateItems;

		m_GetAllBtn.AddClickDelegate(GetAllDelegate);
		m_SendAllBtn.AddClickDelegate(SendAllDelegate);

		if(PlayerInfomation.Instance.FriendDict.Count == 0){
			NGUITools.SetActive(m_GetAllBtn.gameObject, false);
			NGUITools.SetActive(m_SendAllBtn.gameObject, false);
		}else{
			NGUITools.SetActive(m_GetAllBtn.gameObject, true);
			NGUITools.SetActive(m_SendAllBtn.gameObject, true);
		}

		Init();
	}

	void OnDestroy()
	{
		// Each removal mirrors a subscription made in Start, so these events stop calling into the
		// panel once it is destroyed.
		MenuObject.Instance.onRemoveFriend -= onRemoveFriend;		
		MenuObject.Instance.onAddFriend -= onAddFriend;

		MenuObject.Instance.onGiveAllEnergyResult -= UpdateItems;
		MenuObject.Instance.onGetAllEnergyResult -= UpdateItems;
	}

	void Init()
	{
		// The dictionary values are copied into a new list because Init sorts its argument in
		// place.
		Init(new List<PlayerInfo>(PlayerInfomation.Instance.FriendDict.Values));
	}

	public void Init(List<PlayerInfo> friendList){
		friendList.Sort(SortFriend);
		for(int i =0; i <friendList.Count; i++){
			CreateItem(friendList[i], i);
		}
		m_Grid.Reposition();
		m_Panel.ResetPosition();

		UpdateBtnState();
	}

	void UpdateBtnState(){
		int enegyNotGet =0;
		int enegyNotSend =0;
		for(int i =0; i <m_Items.Count; i++){
			// Gift state 1 counts toward the get-all button and 2 toward the send-all button; any
			// other value counts toward neither.
			if(m_Items[i].GetGiftState() == 1){
				enegyNotGet ++;
			}
			else if(m_Items[i].GetGiftState() == 2){
				enegyNotSend ++;
			}
		}
		m_GetAllBtn.isEnabled = enegyNotGet != 0;
		m_SendAllBtn.isEnabled = enegyNotSend != 0;
	}

	void UpdateItems(){
		for(int i =0; i <m_Items.Count; i++){
			// A row whose account is no longer in FriendDict keeps its old data; the button state
			// is still recomputed afterwards.
			string charaID = m_Items[i].GetPlayInfo().Account;
			if(PlayerInfomation.Instance.FriendDict.ContainsKey(charaID)){
				m_Items[i].Set(PlayerInfomation.Instance.FriendDict[charaID]);
			}
		}
		UpdateBtnState();
	}

	void GetAllDelegate(GameObject tObj){
		PanelManagerCtrl.ShowWait();
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetAllEnergy());
	}

	void SendAllDelegate(GameObject tObj){
		PanelManagerCtrl.ShowWait();
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GiveAllEnergy());
	}
	
	int SortFriend(PlayerInfo pA, PlayerInfo pB){
		// Friends for whom HaveFriendReve is true sort first, and ties fall back to ascending
		// LastLogin; for example A true and B false returns -1, so A comes first.
		if(PlayerInfoDataTool.HaveFriendReve(pA) == PlayerInfoDataTool.HaveFriendReve(pB)){
			return pA.LastLogin.CompareTo(pB.LastLogin);
		}
		if(PlayerInfoDataTool.HaveFriendReve(pA)){
			return -1;
		}
		if(PlayerInfoDataTool.HaveFriendReve(pB)){
			return 1;
		}
		return pA.LastLogin.CompareTo(pB.LastLogin);
	}

	void CreateItem(PlayerInfo pPlayerInfo, int idx){
		GameObject obj = NGUITools.AddChild(m_Grid.gameObject, m_PrefabFriend);
		FriendInfoItem cmp = obj.GetComponent<FriendInfoItem>();
		cmp.Set(pPlayerInfo);
		obj.name = string.Format("Item{0:000}", idx);
		m_Items.Add(cmp);
	}

	void onRemoveFriend(string charaID){
		for(int i = 0; i< m_Items.Count; i++){
			if(m_Items[i].Info.Account == charaID){
				GameObject.Destroy(m_Items[i].gameObject);
				// Destroy only takes effect at the end of the frame, so the row is detached now to
				// keep the following Reposition from laying it out.
				m_Items[i].gameObject.transform.parent = null;
				m_Items.RemoveAt(i);
			}
		}
		m_Grid.Reposition();
		m_Panel.ResetPosition();
	}

	void onAddFriend(string account){
		if(PlayerInfomation.Instance.FriendDict.ContainsKey(account)){
			StartCoroutine(NewFriend(account));
		}
	}

	IEnumerator NewFriend(string account){
		// One frame passes before the row is built and another before the grid is repositioned, so
		// the layout runs after the new child exists.
		yield return null;
		CreateItem(PlayerInfomation.Instance.FriendDict[account], PlayerInfomation.Instance.FriendDict.Count);

		yield return null;
		m_Grid.Reposition();
		m_Panel.ResetPosition();
	}
}
