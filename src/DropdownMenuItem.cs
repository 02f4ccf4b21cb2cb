/*
 * Shows one dropdown entry: Set writes the caption, while SetNum and SetText drive an optional
 * badge group and its label.
 */
using UnityEngine;

public class DropdownMenuItem : MonoBehaviour
{
    [SerializeField]
    private GameObject m_NewGroup;

    [SerializeField]
    private NGUILabel m_NumText;

    [SerializeField]
    private NGUILabel m_ButtonText;

    public void Set(string name)
    {
        m_ButtonText.text = name;
    }

    public void SetNum(int num)
    {
        // Does nothing unless both badge references are assigned. A count of zero or less hides
        // the badge, but its text is still updated.
        if (m_NewGroup != null && m_NumText != null)
        {
            m_NewGroup.SetActive(num > 0);
            m_NumText.text = num.ToString();
        }
    }

    public void SetText(string text)
    {
        if (m_NewGroup != null && m_NumText != null)
        {
            m_NewGroup.SetActive(true);
            m_NumText.text = text;
        }
    }
}
