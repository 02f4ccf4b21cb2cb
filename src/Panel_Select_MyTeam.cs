/*
 * Holds inspector references to a team power label and a leader button, and runs no logic of its
 * own.
 */
using UnityEngine;

public class Panel_Select_MyTeam : MonoBehaviour
{
    #region memmber
    [SerializeField]
    private NGUILabel m_TeamPower;
    [SerializeField]
    private XUIButton m_LeaderBtn;

    private void Start()
    {
    }

    private void OnDestroy()
    {
    }
    #endregion
}
