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
        // A null card clears the name and hides the skill and property items.
        NGUITools.SetActive(m_CardSKillItem.gameObject, m_CardInfo != null);
        NGUITools.SetActive(m_CardPropertiesItem.gameObject, m_CardInfo != null);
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
        // Set shows the no-card tip only when the card is null.
        NGUITools.SetActive(m_NoCardTips.gameObject, m_CardInfo == null);
    }

    public CardInfo GetCardInfo()
    {
        return m_CardInfo;
    }

}
