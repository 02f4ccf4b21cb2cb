/*
 * Wraps a Cardholder with a leader marker. Set fills the holder and MakeEmpty clears it, and both
 * leave the marker hidden because UpdateLeaderIcon only deactivates it.
 */
using UnityEngine;

public class PVPTeamCardHolder : MonoBehaviour {
    [SerializeField]
    private GameObject m_LeaderObj = null;
    [SerializeField]
    private Cardholder m_Holder = null;

    public CardItem Card {
        get {
            return m_Holder.Card;
        }
    }

    public Cardholder Holder {
        get {
            return m_Holder;
        }
    }

    void Start () {
    }

    public void Set(CardInfo cCardInfo)
    {
        m_Holder.Set(cCardInfo);
        UpdateLeaderIcon();
    }

    public void MakeEmpty()
    {
        m_Holder.MakeEmpty();
        NGUITools.SetActive(m_LeaderObj, false);
    }

    public void UpdateLeaderIcon()
    {
        NGUITools.SetActive(m_LeaderObj, false);
    }
}
