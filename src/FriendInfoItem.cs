/*
 * A row in the friend list with profile, delete, mail and energy-gift buttons. Start subscribes to
 * MenuObject's energy results and wires the buttons. Each result re-runs InitOtherInfo, which
 * sorts the row into one of four gift states. The gift button's click then claims energy, gives
 * energy, shows the receive-limit popup or logs an error, depending on that state.
 */
using XUI;
using UnityEngine;

public class FriendInfoItem : FriendHomeInfoItem
{
    [SerializeField] NGUILabel m_Label = null;
    /// <summary>
    /// The inactive twin of m_Gift; ShowGiftBtn keeps exactly one of the two visible.
    /// </summary>
    [SerializeField] XUIButton m_Gift_hui = null;
    [SerializeField] XUIButton m_Gift = null;
    [SerializeField] XUIButton m_Chat = null;
    [SerializeField] XUIButton m_Mail = null;
    [SerializeField] XUIButton m_Delete = null;
    [SerializeField] XUIButton m_PlayerInfoBtn = null;
    [SerializeField] NGUILabel m_LastGiveTime = null;
    [SerializeField] NGUILabel m_GiveAll = null;
    /// <summary>
    /// 1 means energy can be claimed, 2 means energy can be given, 3 means energy is waiting but
    /// the receive limit is reached, and 4 means none of these; it is set only by InitOtherInfo.
    /// </summary>
    int m_GiftState;

    void Start()
    {
        MenuObject.Instance.onGiveEnergyResult += onGiveEnergyResult;
        MenuObject.Instance.onGetEnergyResult += onGetEnergyResult;

        Init();
    }

    void OnDestroy()
    {
        MenuObject.Instance.onGiveEnergyResult -= onGiveEnergyResult;
        MenuObject.Instance.onGetEnergyResult -= onGetEnergyResult;
    }

    public PlayerInfo GetPlayInfo()
    {
        return Info;
    }

    void Init()
    {
        m_PlayerInfoBtn.AddClickDelegate(PlayerInfoDelegate);
        m_Delete.AddClickDelegate(DeleteDelegate);
        m_Mail.AddClickDelegate(SendMailDelegate);
        m_Gift.AddClickDelegate(GetGiftDelegate);

        // Reads Info, so Set must have been called before Start runs.
        m_GiveAll.text = string.Format(StringLoc.Loc("tFriendHGiveEnergy"), Info.totalSendEnergy);

        if (Info.recvTime == 0)
        {
            NGUITools.SetActive(m_LastGiveTime.gameObject, false);
        }
        else
        {
            // A zero receive time hides the label. Otherwise the time is moved back 3600 seconds
            // before formatting.
            m_LastGiveTime.text = string.Format(StringLoc.Loc("tFriendHLastGive"), new System.DateTime(1970, 1, 1).AddSeconds(Info.recvTime - 3600).ToString(StringLoc.Loc("fLastLoginTime")));
        }
    }

    public int GetGiftState()
    {
        return m_GiftState;
    }

    /// <summary>
    /// A give result refreshes only the row whose account matches.
    /// </summary>
    void onGiveEnergyResult(string account)
    {
        if (Info.Account.Equals(account))
        {
            InitOtherInfo();
        }
    }

    /// <summary>
    /// Any claim result refreshes every row, because state 3 depends on the player-wide
    /// RecvHopeNum.
    /// </summary>
    void onGetEnergyResult(string account)
    {
        InitOtherInfo();
    }


    void ShowGiftBtn(bool falg)
    {
        NGUITools.SetActive(m_Gift_hui.gameObject, !falg);
        NGUITools.SetActive(m_Gift.gameObject, falg);

    }

    void PlayerInfoDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowDialog("FriendTeam_Dlg");
        PanelManagerCtrl.GetDialogComponent<Panel_FriendTeam>("FriendTeam_Dlg").Set(Info);
    }

    void DeleteDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.DeleteFriend(Info.Account));
    }

    void SendMailDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowDialog("MailSend_Dlg");
        PanelManagerCtrl.GetDialogComponent<Panel_SendMail>("MailSend_Dlg").Set(Info.Nickname);
    }

    void GetGiftDelegate(GameObject gObj)
    {
        // A click while in state 4, where the inactive button is shown, falls through to the error
        // log.
        if (m_GiftState == 1) //可以领取
        {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetEnergy(Info.Account));
        }
        else if (m_GiftState == 2) //可以赠送
        {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GiveEnergy(Info.Account, GameEnum.SendEnergyHopeNum));
        }
        else if (m_GiftState == 3)
        {
            PanelManagerCtrl.ShowPopup(string.Format(StringLoc.Loc("tCanRecvMaxCountHope"), GameEnum.GetEnergyMax), null);
        }
        else
        { 
            Debug.LogError("Gift State Is Error");
        }
    }

    /// <summary>
    /// Checks run in priority order: claimable energy wins; otherwise giving is allowed once the
    /// server time passes sendTime. Failing both, state 3 needs a pending amount, a server time
    /// before recvTime, and RecvHopeNum at or above GetEnergyMax. For example, a friend who cannot
    /// be claimed from, whose sendTime is still ahead, who has recvValue 5, and a player already at
    /// the maximum ends in state 3.
    /// </summary>
    protected override void InitOtherInfo()
    {
        bool canRecv = PlayerInfoDataTool.CanFriendRecv(Info);
        if (canRecv)
        {
            m_GiftState = 1;
            ShowGiftBtn(true);
            m_Label.text = StringLoc.Loc("tReceive");
            return;
        }
        bool canGive = SyncTime.GetLoginServerTime() > Info.sendTime;
        if (canGive)
        {
            m_GiftState = 2;
            ShowGiftBtn(true);
            m_Label.text = StringLoc.Loc("tGive");
            return;
        }
        //Recv
        bool canRecvZero = Info.recvValue > 0 && SyncTime.GetLoginServerTime() < Info.recvTime && PlayerInfomation.Instance.RecvHopeNum >= GameEnum.GetEnergyMax;
        if (canRecvZero)
        {
            m_GiftState = 3;
            ShowGiftBtn(true);
            m_Label.text = StringLoc.Loc("tReceive");
            return;
        }

        // In the fallback state, the inactive button is shown with the give label.
        m_GiftState = 4;
        ShowGiftBtn(false);
        m_Label.text = StringLoc.Loc("tGive");
    }
}
