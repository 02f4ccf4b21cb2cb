using UnityEngine;

/// <summary>
/// Card of the team editor's list; the flag marks the cards already in the edited team.
/// </summary>
public class DeckItem_SwapDeckLoc : DeckItem_Select
{
    [SerializeField]
    private GameObject m_Flag;

    public void ShowFlag(bool flag)
    {
        NGUITools.SetActive(m_Flag, flag);
    }
}
