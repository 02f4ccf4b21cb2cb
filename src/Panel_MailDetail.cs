/*
 * Shows one mail from player info with back, delete and take or reply actions. Set(ID) loads the
 * mail and copies its type, and the type decides the label and which buttons are enabled. For a
 * reward mail, taking requests all attachments; the item event then clears them and requests
 * deletion, and the delete-OK event closes back to the mail list. For a player mail, the take
 * button opens the send dialog addressed to the sender.
 */
using UnityEngine;

public class Panel_MailDetail : MonoBehaviour
{
    [SerializeField]
    XUIButton m_BackBtn;

    [SerializeField]
    XUIButton m_DeleteBtn;

    [SerializeField]
    XUIButton m_TakeBtn;

    [SerializeField]
    MailItem m_MailItem;

    [SerializeField]
    NGUILabel m_LeftLabel;//附件/回复

    /// <summary>
    /// Holds type 0 until Set copies the mail's own type.
    /// </summary>
    EMailType m_Type = new EMailType(0);

    void Start()
    {
        MenuObject.Instance.onCloseGiftHome += ClosePanel;
        MenuObject.Instance.onGetMailItem += onGetMailItem;
        MenuObject.Instance.onDeleteMailOK += onDeleteMailOK;
        Init();
        // Registered with InputManager so that input closes the panel the same way as the back
        // button.
        InputManager.Instance.Register(ClosePanel);
    }

    void OnDestroy()
    {
        InputManager.Instance.UnRegister(ClosePanel);
        MenuObject.Instance.onCloseGiftHome -= ClosePanel;
        MenuObject.Instance.onGetMailItem -= onGetMailItem;
        MenuObject.Instance.onDeleteMailOK -= onDeleteMailOK;
    }


    void Init()
    {
        m_BackBtn.AddClickDelegate(BackDelegate);
        if(m_DeleteBtn != null)
        {
            m_DeleteBtn.AddClickDelegate(DeleteDelegate);
        }

        if(m_TakeBtn != null)
        {
            m_TakeBtn.AddClickDelegate(TakeDelegate);
        }
    }

    #region BackClick

    void BackDelegate(GameObject gObj)
    {
        ClosePanel();
    }

    /// <summary>
    /// Closing always reopens the mail list dialog after destroying this one.
    /// </summary>
    void ClosePanel()
    {
        PanelManagerCtrl.DestroyDialog(this.gameObject.name);
        PanelManagerCtrl.ShowDialog("HomeMail_Dlg");
    }
    #endregion

    void TakeDelegate(GameObject gObj)
    {
        if (m_Type.Get() == EMailType.eType_RewardMail)
        {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetMailAll(m_MailItem.m_MailInfo.id));
        }
        else if (m_Type.Get() == EMailType.eType_PlayerMail)
        {
            // Reply replaces this panel with the mail list, opens the send dialog on top, and
            // fills in the sender's name.
            PanelManagerCtrl.DestroyDialog(this.gameObject.name);
            PanelManagerCtrl.ShowDialog("HomeMail_Dlg");
            PanelManagerCtrl.ShowDialog("MailSend_Dlg");
            PanelManagerCtrl.GetDialogComponent<Panel_SendMail>("MailSend_Dlg").Set(m_MailItem.m_MailInfo.senderName);
        }
    }

    void DeleteDelegate(GameObject gObj)
    {
        //delete
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.DeleteMail(m_MailItem.m_MailInfo.id));
    }

    public void Set(long ID)
    {
        // Looks up the mail by ID in the player's mail collection; Set must be called before any
        // button is used.
        SMailInfo tMailInfo = PlayerInfomation.Instance.Mails[ID];

        m_MailItem.Set(tMailInfo);
        m_Type.Set(tMailInfo.type.Get());

        InitBtnText();
        InitBtnInfo();
    }

    void InitBtnText()
    {
        if (m_LeftLabel == null)
        {
            return;
        }
        if (m_Type.Get() == EMailType.eType_RewardMail)
        {
            m_LeftLabel.text = StringLoc.Loc("UI_EmailTake");
        }
        else if (m_Type.Get() == EMailType.eType_PlayerMail)
        {
            m_LeftLabel.text = StringLoc.Loc("UI_EmailReply");
        }
    }
    
    void InitBtnInfo()
    {
        if (m_Type.Get() == EMailType.eType_RewardMail)
        {
            // A reward mail with items allows taking but not deleting. Once its items are gone,
            // only deleting is allowed.
            if (m_MailItem.m_MailInfo.itemVec.Count > 0)
            {
                m_TakeBtn.isEnabled = true;
                m_DeleteBtn.isEnabled = false;
            }
            else
            {
                m_TakeBtn.isEnabled = false;
                m_DeleteBtn.isEnabled = true;
            }
        }
        else if (m_Type.Get() == EMailType.eType_PlayerMail)
        {
            // A player mail allows both reply and delete.
            m_TakeBtn.isEnabled = true;
            m_DeleteBtn.isEnabled = true;
        }
    }

    void onGetMailItem(long mailID)
    {
        // Events for other mail IDs are ignored.
        if(mailID == m_MailItem.m_MailInfo.id)
        {
            m_MailItem.ClearRewardItem();
            InitBtnInfo();
            // After the attachments arrive, deletion is requested at once, and its OK event then
            // closes the panel.
            RequestDeleteMail();
        }
    }

    void RequestDeleteMail()
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.DeleteMail(m_MailItem.m_MailInfo.id));
    }

    void onDeleteMailOK(long mailID)
    {
        // Only a delete confirmation for this mail closes the panel.
        if(mailID == m_MailItem.m_MailInfo.id)
        {
            ClosePanel();
        }
    }
}
