/*
 * Lets the player search for others by nickname and lists the results in a scrolling grid. The
 * search button rejects an empty name with a popup. Otherwise it sends a nickname lookup and shows
 * a wait indicator. Results arrive through onGetRandomFriendList and go to Init(List), which
 * rebuilds the rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_FriendSearch : MonoBehaviour
{
	[SerializeField]
	private XUIButton m_SearchBtn;

	[SerializeField]
	private NGUIInput m_InputName;

	[SerializeField]
	private GameObject m_FriendItemPrefab;
	
	[SerializeField]
	private NGUIGrid m_Grid;
	[SerializeField]
	private NGUIDraggablePanel m_Panel;


	List<FriendSearchItem> m_Items = new List<FriendSearchItem>();
	
	void Start ()
	{
		MenuObject.Instance.onGetRandomFriendList += On_SearchResult;

		Init();
	}
	
	void OnDestroy()
	{
		MenuObject.Instance.onGetRandomFriendList -= On_SearchResult;
	}
	
	void Init ()
	{
		m_SearchBtn.AddClickDelegate(SearchDelegate);
	}

	void SearchDelegate(GameObject gObj){
		string name = m_InputName.text;
		if(name.Length <= 0){
			
			PanelManagerCtrl.ShowPopup( StringLoc.Loc("tApplyNameNotNull"), null);
			return;
		}
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetCharInfoByNickname(name));
		
		PanelManagerCtrl.ShowWait();
	}
	
	public void Init(List<PlayerInfo> friendList){
		int i = 0;
		foreach(PlayerInfo pPlayerInfo in friendList){
			FriendSearchItem cmp;
			// Existing rows are reused by position and only the shortfall is instantiated; for
			// example, 5 rows and 3 results reuse rows 0 to 2.
			if(i < m_Items.Count){
				cmp = m_Items[i];
			}else{
				GameObject tmpObj = (GameObject)GameObject.Instantiate(m_FriendItemPrefab);
				cmp = tmpObj.GetComponent<FriendSearchItem>();
				tmpObj.transform.parent = m_Grid.transform;
				tmpObj.transform.localScale = Vector3.one;
				tmpObj.transform.localPosition = Vector3.zero;
				tmpObj.name = string.Format("Item{0:000}", i);

				m_Items.Add(cmp);
			}


			cmp.Set(pPlayerInfo);
			i ++;
		}

		// Each pass removes the row at index i, so the loop ends when the list has shrunk to the
		// result count; with 5 rows and 3 results it removes two.
		while(i < m_Items.Count){
			GameObject.Destroy(m_Items[i].gameObject);
			m_Items.RemoveAt(i);
		}

		m_Grid.Reposition();
		m_Panel.ResetPosition();
	}

	void On_SearchResult(List<PlayerInfo> playerlist){
		Init(playerlist);
	}

	void onApplyFriendResult(EServerErrorType result){
	}
}
