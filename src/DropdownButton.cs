/*
 * Forwards dropdown interaction to a proxy XUIButton through SendMessage: a click puts it in
 * hover, and FinishSelect either force-clicks it or clears the hover.
 */
using UnityEngine;

public class DropdownButton : MonoBehaviour
{
    [SerializeField]
    private XUIButton m_FakeButton;

    public virtual void FinishSelect(bool isValid)
    {
        if (isValid)
        {
            m_FakeButton.SendMessage("ForceClick");
        }
        else
        {
            m_FakeButton.SendMessage("OnHover", false);
        }
    }

    public virtual void OnClick()
    {
        m_FakeButton.SendMessage("OnHover", true);
    }
}
