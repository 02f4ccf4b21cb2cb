/*
 * Dialog whose title shows the nickname of the player passed to Set, with a close button that
 * destroys the dialog by its GameObject name.
 */
using UnityEngine;
using System.Collections.Generic;


public class Panel_FriendTeam : MonoBehaviour
{
	[SerializeField]
	private NGUILabel m_Title;

	
	[SerializeField]
	private List<Cardholder> m_CardList;
	[SerializeField]
	private XUIButton m_Close;

	PlayerInfo m_PlayerInfo;

	void Start ()
	{
		Init();
	}

	void Init(){
		m_Close.AddClickDelegate(CloseDelegate);
	}

	void CloseDelegate(GameObject gObj){
		PanelManagerCtrl.DestroyDialog(gameObject.name);
	}

	public void Set(PlayerInfo pPlayerInfo){
		m_PlayerInfo = pPlayerInfo;
		m_Title.text = pPlayerInfo.Nickname;

		CreateAllCard();
	}

	void CreateAllCard(){
	}
}
