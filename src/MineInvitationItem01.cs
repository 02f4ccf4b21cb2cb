/*
 * A row for a received mine invitation. Set stores the invite and shows the inviter's account in a
 * localized tip. Start wires the look button. Clicking it closes the mine look dialog and sends an
 * accept request with the invite id, the inviter's account and the value 1. HideObj deactivates
 * the listed objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class MineInvitationItem01 : MonoBehaviour
{
    [SerializeField]
    private NGUILabel               m_FriendNamelabel;
    [SerializeField]
    private XUIButton               m_LookMineBtn;
    [SerializeField]
    private List<GameObject>        m_HideObjList;

    private MineHoleInviteInfo      m_MineInviteInfo;
    /// <summary>
    /// Read-only access so a list owner can find which invite a row holds.
    /// </summary>
    public MineHoleInviteInfo       Info {  get { return m_MineInviteInfo; } }

    // Use this for initialization
    void Start()
    {
        // The button is wired in Start, so a click before Start does nothing.
        Init();
    }

    void OnDestroy()
    {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        m_LookMineBtn.AddClickDelegate(LookMineDelegate);
    }
    private void LookMineDelegate(GameObject gObj)
    {
        // The old look dialog is closed before the request is sent.
        PanelManagerCtrl.DestroyDialog("MineLookInfo_Dlg");
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.acceptInviteForMineHole(m_MineInviteInfo.ID, m_MineInviteInfo.inviteAccount, 1));
    }
    private void InitInfo()
    {
        if (m_FriendNamelabel != null)
        {
            // Set must run first, since the tip reads the inviter's account from the stored
            // invite.
            m_FriendNamelabel.text = string.Format(StringLoc.Loc("tInvitationFrinedTip"),m_MineInviteInfo.inviteAccount);
        }
    }

    #region 外部接口
    public void Set(MineHoleInviteInfo pMineInviteInfo)
    {
        m_MineInviteInfo = pMineInviteInfo;
        InitInfo();
    }

    public void HideObj()
    {
        for (int i = 0, max = m_HideObjList.Count; i < max; i++)
        {
            NGUITools.SetActive(m_HideObjList[i],false);
        }
    }
    #endregion
}
