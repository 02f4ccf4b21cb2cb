/*
 * Social menu panel whose friend button brings in "HomeFriend_Panel" with SwitchType.None.
 */
using UnityEngine;

public class Panel_Social : MonoBehaviour
{
    [SerializeField]
    private XUIButton m_FriendBtn;

    void Start()
    {
        Init();
    }

    void Init()
    {
        m_FriendBtn.AddClickDelegate(FriendDelegate);
    }

    void FriendDelegate(GameObject gObj)
    {
        PanelManagerCtrl.BringIn("HomeFriend_Panel", SwitchType.None);
    }

}
