using UnityEngine;

/// <summary>
/// One card of a CardSelectPanel list: the card, its picked state and an in-team mark. In the sell
/// view (Panel_CardBag_All) a card can be picked only in sell mode.
/// </summary>
public class DeckItem_Select : MonoBehaviour
{
    [SerializeField]
    protected Cardholder m_CardHolder;
    [SerializeField]
    private GameObject m_InTeam;

    public bool isSelected { get; private set; }

    public CardItem Card { get { return m_CardHolder.Card; } }

    public virtual void Set(CardInfo info)
    {
        m_CardHolder.Set(info);
        UpdateSelect();
    }

    public void Select(bool flag)
    {
        isSelected = flag;
        NGUICheckbox tCheck = GetComponent<NGUICheckbox>();
        if (tCheck != null)
        {
            tCheck.isChecked = flag;
        }
    }

    public bool CanSelect()
    {
        return Panel_CardBag_All.CanSell || NGUITools.FindInParents<Panel_CardBag_All>(gameObject) == null;
    }

    /// <summary>
    /// Shows whether the card now sits in a team.
    /// </summary>
    public void UpdateSelect()
    {
        if (m_InTeam != null)
        {
            NGUITools.SetActive(m_InTeam, PlayerInfoDataTool.DeckValid(Card.Info));
        }
    }
}
