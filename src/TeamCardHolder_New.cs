/*
 * Wraps a Cardholder for one team slot and toggles a leader marker. Set stores the team ID and
 * fills the holder but does not refresh the marker, so callers set it through SetLeader. MakeEmpty
 * clears both the card and the marker.
 */
using UnityEngine;

public class TeamCardHolder_New : MonoBehaviour {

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

	void Start ()
	{
	}

	public void Set (int pTeamID,CardInfo cCardInfo)
	{
		m_TeamID = pTeamID;

		m_Holder.Set (cCardInfo);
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
	private void UpdateLeaderIcon ()
	{
		NGUITools.SetActive (m_LeaderObj, false);


		DeckInfo cDeckInfo = PlayerInfomation.Instance.DeckData [m_TeamID];

		NGUITools.SetActive (m_LeaderObj, cDeckInfo.IsLeaderCard (this.TeamSlot));

	}

}
