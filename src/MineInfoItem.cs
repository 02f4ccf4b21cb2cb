/*
 * Extends the mine info row with quit, replace and invite buttons for a mine. Each button opens a
 * dialog and hooks its confirm event. Quit sends a request to collect the mine's resources.
 * Replace sends the chosen defence deck to the mine's defence slots. Invite sends the chosen
 * friend names. InitChildInfo also sets the center label and the invite button from the defence
 * and helper card lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class MineInfoItem : MineSimpleInfoItem {

    [SerializeField]
    private XUIButton m_QuitBtn;
    [SerializeField]
    private XUIButton m_ReplaceBtn;
    [SerializeField]
    private XUIButton m_InvitationBtn;
    [SerializeField]
    private NGUILabel m_CenterLabel;

    #region 初始化
    protected override void InitChild()
    {
        // The base hook is called first, so any setup it adds runs before these buttons are wired.
        base.InitChild();
        m_QuitBtn.AddClickDelegate(QuitDelegate);
        m_ReplaceBtn.AddClickDelegate(RepleaceDelegate);
        m_InvitationBtn.AddClickDelegate(InvitationDelegate);
    }
    #endregion

    #region 应答
    /// <summary>
    /// 放弃
    /// </summary>
    /// <param name="gObj"></param>
    private void QuitDelegate(GameObject gObj)
    {
        // 收益
        PanelManagerCtrl.ShowDialog("MineReward_Dlg");
        Panel_MineReward rewardPanel = PanelManagerCtrl.GetDialogComponent<Panel_MineReward>("MineReward_Dlg");
        // The reward dialog gets the mine info before the confirm handler is attached, and
        // confirming triggers GetMineResources.
        rewardPanel.Set(m_Info);
        //撤销矿井
        rewardPanel.onOkDelegate += GetMineResources;
    }

    private void GetMineResources()
    {
        // The wait indicator stays on until the server's response is handled elsewhere.
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.getMineResources(m_Info.mineID));
    }
    /// <summary>
    /// 替换
    /// </summary>
    /// <param name="gObj"></param>
    private void RepleaceDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowDialog("TeamCardSet_Dlg");
        Panel_TeamCardSet cardPanel = PanelManagerCtrl.GetDialogComponent<Panel_TeamCardSet>("TeamCardSet_Dlg");
        // The card dialog starts from the player's defence deck, and its button event passes the
        // chosen deck to OnAddTeamToMine.
        cardPanel.Set(PlayerInfomation.Instance.DefDeck);
        // 将选中的卡牌添加到挖矿的防守位置上.
        cardPanel.onButtondelegate += OnAddTeamToMine;
    }

    /// <summary>
    /// 将选中的卡牌添加到挖矿的防守位置上（主人）
    /// </summary>
    /// <param name="pDeckInfo"></param>
    private void OnAddTeamToMine(DeckInfo pDeckInfo)
    {
        if (m_Info == null)
        {
            LogManager.Log_Error("In MineInfoItem Class, this is Null");
            return;
        }

        int srcbagID = GameEnum.BAG_CARD;   // 主人是从牌位阵型上拉卡牌.可由服务端部份控制
        int dstbagID = 6;
        vectorInt slotIdxV = new vectorInt(); // 源格串

        vectorInt labelIdxV = new vectorInt(); //  格串

        // Four positions are always sent. Empty positions send slot -1, so a deck with cards in
        // slots 11 and 14 at positions 0 and 2 gives slots [11,-1,14,-1] and positions [0,1,2,3].
        for (int i = 0; i < 4; i++)
        {
            labelIdxV.Add(i); //位置 0,1,2,3
            if (pDeckInfo.GetCard(i) != null)
            {
                slotIdxV.Add(pDeckInfo.GetCard(i).bagSlot);
            }
            else
            {
                slotIdxV.Add(-1);
            }
        }

        // 缓存数据
        TempData.GlobalDatas.AddData("linktoCardArray_DstbagID",(int)dstbagID);

        // The target bag id is cached first so the response handler can read it under that key.
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest
            .linktoCardArray((uint)srcbagID, slotIdxV, (byte)dstbagID, labelIdxV,m_Info.mineID));
    }

    private void InvitationDelegate(GameObject gObj)
    {
        // 选择好友
        PanelManagerCtrl.ShowDialog("MineInvitation_Dlg");
        // 将好友传入Panel中	
        List<PlayerInfo> friendPlayerList = new List<PlayerInfo>(PlayerInfomation.Instance.FriendDict.Values);
        Panel_MineInvitation invitation = PanelManagerCtrl.GetDialogComponent<Panel_MineInvitation>("MineInvitation_Dlg");
        // The dialog gets a copy of the friend list, so it does not hold the dictionary's live
        // values.
        invitation.Set(friendPlayerList);
        invitation.onOkDelegate += InvitationFriend;
    }
    #endregion

    #region 发送
    private void InvitationFriend(List<string> pSelectNameList)
    {
        vectorString vecStr = new vectorString();
        for (int i = 0, max = pSelectNameList.Count; i < max; i++)
        {
            string tt = pSelectNameList[i];
            vecStr.Add(tt);
        }
        // An empty selection still sends a request with an empty name list.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.inviteSharingMineHole(m_Info.mineID,vecStr));
    }
    #endregion

    private void ShowInvitationButton(bool flag)
    {
        NGUITools.SetActive(m_InvitationBtn.gameObject,flag);
    }

    #region 加载化显示的数据
    protected override void InitChildInfo()
    {
        base.InitChildInfo();
        InitInvitationLabel();
        InitInvitationBtn();
    }

    private void InitInvitationBtn()
    {
        // Mine type 0 hides the invite button. For other types the button is shown only when no
        // helper card is set, and otherwise it is left as it was.
        if (m_Info.mineType.Get() == 0) // 自己
        {
            ShowInvitationButton(false);
        }
        else  // 非好友
        {
            vectorItemInfos info = m_Info.assistantCardInfo.iteminfos;
            if (info.Count <= 0)
            {
                ShowInvitationButton(true);
            }
        }
    }

    private void InitInvitationLabel()
    {

        if(m_CenterLabel != null)
        {
            // Any defence card entry switches the label to Replace; with none it reads Defend.
            if ( m_Info.cardinfo.iteminfos.Count > 0)
            {
                m_CenterLabel.text =  StringLoc.Loc("UI_Mine_Replace");

            }
            else
            {
                m_CenterLabel.text = StringLoc.Loc("UI_Mine_Defend");
            }
        }
        
    }

    #endregion

}
