/*
 * Owns at most one spawned card display, parented under m_Holder or under this object when no
 * holder is set. Set replaces the current card, and MakeEmpty removes it.
 */
using UnityEngine;

public class Cardholder : MonoBehaviour {
    [SerializeField]
    private Transform m_Holder;

    private CardItem m_Card;
    public CardItem Card { get { return m_Card; } }

	// Use this for initialization
    void Start()
    {

    }

    public void Set(int id)
    {
        Set(new CardInfo(id));
    }

    /// <summary>
    /// Destroys any previous card first, then instantiates the shared card prefab. Its local
    /// position, scale and rotation are reset so it sits exactly at the parent.
    /// </summary>
    public void Set(CardInfo info)
    {
        if (m_Card != null)
        {
            Destroy(m_Card.gameObject);
        }
        GameObject obj = Instantiate(PrefabManager.Instance.CardPrefab) as GameObject;
        if (m_Holder == null)
        {
            obj.transform.parent = this.gameObject.transform;
        }
        else
        {
            obj.transform.parent = m_Holder;
        }
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.transform.localRotation = Quaternion.identity;
        

        m_Card = obj.GetComponent<CardItem>();
        m_Card.Set(info);
    }

    public void Show()
    {
    }

    /// <summary>
    /// Destroys the card object but leaves the m_Card reference in place.
    /// </summary>
    public void MakeEmpty()
    {
       
        if (m_Card != null)
        {
            Destroy(m_Card.gameObject);
        }
    }
    public void OnClick()
    {
    }

    public void HideLevel()
    {
        if (m_Card != null)
        {
            m_Card.HideLevel();
        }
    }
}
