/*
 * One team slot that shows a card through a Cardholder, plus a leader marker. Set stores the team
 * ID, fills the holder and then calls UpdateLeaderIcon. That method hides the marker and shows it
 * again only if a deck for m_TeamID exists and reports TeamSlot as its leader.
 */
using UnityEngine;

public class TeamCardholder : MonoBehaviour {

	[SerializeField]
	private GameObject m_LeaderObj;

	[SerializeField]
	private Cardholder m_Holder;

	public int TeamSlot = 0;

	private int m_TeamID;

	public CardItem Card
	{
		get
		{
			return m_Holder.Card;
		}
	}

	public Cardholder Holder
	{
		get
		{
			return m_Holder;
		}
	}

	void Start () {
	}

	public void Set (int pTeamID,CardInfo cCardInfo)
	{
		m_TeamID = pTeamID;
		
		m_Holder.Set (cCardInfo);

		UpdateLeaderIcon ();
	}

	public void SetLeader (bool flag)
	{
		NGUITools.SetActive (m_LeaderObj, flag);
	}

	public void MakeEmpty()
	{
		m_Holder.MakeEmpty ();
		
		NGUITools.SetActive (m_LeaderObj, false);
	}

	/// <summary>
	/// 更新队长标示
	/// </summary>
	public void UpdateLeaderIcon ()
	{
		NGUITools.SetActive (m_LeaderObj, false);

		// Without this check a missing deck would throw on the dictionary read below, and the
		// marker simply stays hidden.
		if (!PlayerInfomation.Instance.DeckData.ContainsKey (this.m_TeamID)) {
			return;
		}


		DeckInfo cDeckInfo = PlayerInfomation.Instance.DeckData [m_TeamID];

		NGUITools.SetActive (m_LeaderObj, cDeckInfo.IsLeaderCard (this.TeamSlot));

	}

}
