/*
 * Shows the cards of the team whose ID is TeamID, once, at Start. Slot index i shows the deck's
 * card at position i. Filled slots are shown and set, while empty slots are cleared and hidden.
 * Then the grid is repositioned so hidden slots leave no gap. If no deck has that ID, the list is
 * left untouched.
 */
using System.Collections.Generic;
using UnityEngine;


public class TeamCardListItem : MonoBehaviour {

	[SerializeField]
	private NGUIGrid m_Grid;

	public int TeamID;

    [SerializeField]
	private List<TeamCardholder> m_CardList = new List<TeamCardholder> ();

	void Start ()
	{
		InitTeamCardList ();
	}

	/// <summary>
	/// 初始化可选卡牌列表
	/// </summary>
	private void InitTeamCardList ()
	{

		if (!PlayerInfomation.Instance.DeckData.ContainsKey (TeamID)) {
			return;
		}

		//获得队伍
		DeckInfo cDeckInfo = PlayerInfomation.Instance.DeckData [TeamID];
        
		for (int i = 0; i < m_CardList.Count; i++) {
			if (cDeckInfo.GetCard (i) != null) {
				NGUITools.SetActive (m_CardList [i].gameObject, true);
				m_CardList [i].Set (TeamID, cDeckInfo.GetCard (i));
			} else {
				m_CardList [i].MakeEmpty ();
				NGUITools.SetActive (m_CardList [i].gameObject, false);
			}
		}

		m_Grid.Reposition ();
	}

}
