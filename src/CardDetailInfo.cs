using UnityEngine;

public class CardDetailInfo : MonoBehaviour {

    [SerializeField]
    private NGUITable m_tabel;

    [SerializeField]
    private NGUILabel m_CardName;
    [SerializeField]
    private CardSKillItem m_CardSKillItem;
    [SerializeField]
    private CardPropertiesItem m_CardPropertiesItem;

    [SerializeField]
    private NGUILabel m_NoCardTips;

    private CardInfo m_CardInfo;
    private int m_TeamID = 0;

	// Use this for initialization
	void Start () {
	
	}

    private void Init()
    {
        // A null card clears only the name; the skill and property items keep what they showed.
        if (m_CardInfo==null)
        {
            m_CardName.text = string.Empty;
            return;
        }
        m_CardName.text = m_CardInfo.CardName;
        m_CardSKillItem.Set(m_CardInfo,false);
        m_CardPropertiesItem.Set(m_CardInfo);
        m_tabel.Reposition();
    }

    public void Set(CardInfo cCardInfo,int TeamID)
    {
        m_CardInfo = cCardInfo;
        m_TeamID = TeamID;

        Init();
        // Set always hides the no-card tip, even when the card is null.
        NGUITools.SetActive(m_NoCardTips.gameObject,false);
    }

    public CardInfo GetCardInfo()
    {
        return m_CardInfo;
    }

}
