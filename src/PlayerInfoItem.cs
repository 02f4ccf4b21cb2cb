/*
 * Shows a player's name, level and lead card. The labels are skipped when unassigned, but
 * m_CardHolder must be assigned whenever LeadCard is not null.
 */
using UnityEngine;

public class PlayerInfoItem : MonoBehaviour {
    public PlayerInfo Info { get; set;}

    [SerializeField]
    private NGUILabel m_NameText = null;
    [SerializeField]
    private NGUILabel m_LevelText = null;
    [SerializeField]
    protected Cardholder m_CardHolder;

    public virtual void Set(PlayerInfo info) {
        Info = info;
        if (m_NameText != null) m_NameText.text = info.Nickname;
        if (m_LevelText != null) m_LevelText.text = string.Format(StringLoc.Loc("fLv"), info.Level);

        if (info.LeadCard != null) {
            m_CardHolder.Set(info.LeadCard);
            Destroy(m_CardHolder.Card.GetComponent<NGUIPanel>());
        }
    }
}
