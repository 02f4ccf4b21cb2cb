/*
 * Shows the sweep panel for one map. Set stores the map ID, then refreshes the sweep button's
 * enabled state, the label showing how many runs the multi-sweep will do, and the sweep-ticket
 * count. Start subscribes three handlers to MenuObject.Instance and OnDestroy removes the same
 * three: both sweep-result events refresh the ticket count, and the PVE-max-count event opens a
 * purchase confirm. The purge button opens m_Content, and the two sweep buttons send a request for
 * m_MapID and then close it. Set must run before the buttons are used, because every request and
 * lookup reads m_MapID, an int that stays 0 until Set assigns it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DropPurgeItem : MonoBehaviour {
    [SerializeField]
    NGUILabel m_DropPureLabel;

    [SerializeField]
    XUIButton m_CloseBtn;

    [SerializeField]
    XUIButton m_PurgeBtn;

    [SerializeField]
    XUIButton m_PurgeSD01;

    [SerializeField]
    XUIButton m_PurgeSD10;

    [SerializeField]
    GameObject m_Content;

    [SerializeField]
    NGUILabel m_PurgeTenLabel;

    [SerializeField]
    NGUISprite m_Bg01;

    [SerializeField]
    NGUISprite m_Bg02;

    /// <summary>
    /// Map used by every request, lookup and label on this panel; only Set writes it.
    /// </summary>
    int m_MapID;

    // Use this for initialization
    void Start() {
        MenuObject.Instance.onSweepMap += onSweepMap;
        MenuObject.Instance.onSupperSweepMap += onSupperSweepMap;
        MenuObject.Instance.onPVEMaxCountShowPopUp += Vip;
        // The sweep choices start hidden and appear only through PurgeShow.
        NGUITools.SetActive(m_Content, false);
        Init();
    }

    void OnDestroy() {
        // Removes exactly the three handlers added in Start, so MenuObject.Instance stops holding
        // references to this component once it is destroyed.
        MenuObject.Instance.onSupperSweepMap -= onSupperSweepMap;
        MenuObject.Instance.onSweepMap -= onSweepMap;
        MenuObject.Instance.onPVEMaxCountShowPopUp -= Vip;
    }

    /// <summary>
    /// Both sweep results only refresh the ticket label, because a sweep can spend tickets; the map
    /// ID and reward arguments are ignored.
    /// </summary>
    void onSupperSweepMap(int mapID, vectorSweepReward reward, vectorSweepReward Sreward) {
        InitPure();
    }

    void onSweepMap(int mapID, vectorRewardItems reward, vectorRewardItems Sreward) {
        InitPure();
    }

    public void Set(int mapID) {
        m_MapID = mapID;
        SetState();
        InitAttackNum();
        InitPure();
    }

    void InitPure() {
        // GetNum is called twice, and -1 is shown as 0 while any other count is shown as is; for
        // example, a GetNum of -1 gives a label formatted with 0.
        int temp = (PlayerInfomation.Instance.BankBagData.GetNum(GameEnum.SweepTicketID) == -1) ? 0 : PlayerInfomation.Instance.BankBagData.GetNum(GameEnum.SweepTicketID);
        m_DropPureLabel.text = string.Format(StringLoc.Loc("tSweepIcon"), temp);
    }

    void SetState() {
        // The sweep button is enabled only when MapStarInfo has an entry for the map and that
        // entry equals 3; a missing entry or any other value disables it.
        if (PlayerInfomation.Instance.MapStarInfo.ContainsKey(m_MapID)) {
            int state = PlayerInfomation.Instance.MapStarInfo[m_MapID];
            if (state == 3) {
                m_PurgeBtn.isEnabled = true;
            } else {
                m_PurgeBtn.isEnabled = false;
            }
        } else {
            m_PurgeBtn.isEnabled = false;
        }
    }

    /// <summary>
    /// Runs once from Start, so each button gets exactly one click delegate for this component's
    /// lifetime.
    /// </summary>
    void Init() {
        m_PurgeBtn.AddClickDelegate(PurgeShow);
        m_PurgeSD01.AddClickDelegate(Purge01);
        m_PurgeSD10.AddClickDelegate(Purge10);
        m_CloseBtn.AddClickDelegate(CloseBtn);
    }

    void Purge01(GameObject gObj) {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SweepMapReq(m_MapID));
        // The panel closes right after the request is sent, without waiting for the reply; the
        // ticket label is refreshed later by onSweepMap.
        CloseBtn(gObj);
    }

    void Purge10(GameObject gObj) {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SupperSweepMapReq(m_MapID));
        CloseBtn(gObj);
    }

    void PurgeShow(GameObject gObj) {
        // The VIP check decides whether the ten-sweep button is offered. The non-VIP layout hides
        // m_PurgeSD10, moves the content down 150 units and resizes both backgrounds. The VIP
        // branch does not undo these changes, so they stay until something else changes them.
        if (PlayerInfoDataTool.FindVip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_Purge)) {
            NGUITools.SetActive(m_Content, true);
            // Starting at a y scale of 0.1 and tweening to 1 over 0.15 seconds makes the content
            // open vertically from a thin strip; both branches do this.
            m_Content.transform.localScale = new Vector3(1f, 0.1f, 1f);
            TweenScale.Begin(m_Content, 0.15f, new Vector3(1f, 1f, 1f));
        } else {
            NGUITools.SetActive(m_Content, true);
            NGUITools.SetActive(m_PurgeSD10.gameObject, false);
            m_Content.transform.localPosition = new Vector3(0f, -150f, 0f);
            m_Bg01.transform.localScale = new Vector3(480f, 239.2221f, 1f);
            m_Bg02.transform.localScale = new Vector3(500f, 245.5174f, 1f);
            m_Content.transform.localScale = new Vector3(1f, 0.1f, 1f);
            TweenScale.Begin(m_Content, 0.15f, new Vector3(1f, 1f, 1f));
        }
    }

    void CloseBtn(GameObject gObj) {
        NGUITools.SetActive(m_Content, false);
    }

    void InitAttackNum() {
        // Computes how many runs to show, starting from a default of 10. Example: AttackNum 10 and
        // attackCount 4 give step 6; with Hope 6, needEnergy is 36. Energy 40 shows 6, while
        // Energy 20 shows 20 / 6 = 3. An AttackNum of 0 skips the calculation and shows 10.
        int showNum = 10;
        int maxNum = DataManager.Instance.LevelData[m_MapID].AttackNum;
        if (maxNum == 0) {
            m_PurgeTenLabel.text = string.Format(StringLoc.Loc("tMorePurge"), showNum);
            return;
        }
        int num = 0;
        // When the PVE data check fails, num stays 0, so step equals the full AttackNum.
        if (PlayerInfoDataTool.IsCorrectDataForPVE(m_MapID)) {
            num = PlayerInfomation.Instance.pveMapCountInfo.dayPveMap[m_MapID].attackCount;
        }
        LogManager.Log_Debug("tAttackMax:" + maxNum);
        int step = maxNum - num;
        int needEnergy = DataManager.Instance.LevelData[m_MapID].Hope * step;
        if (PlayerInfomation.Instance.Energy >= needEnergy) {
            showNum = step;
        } else {
            // Integer division drops the remainder, so only whole runs that the current energy
            // covers are counted.
            showNum = PlayerInfomation.Instance.Energy / DataManager.Instance.LevelData[m_MapID].Hope;
        }
        // The count is floored at 1, so zero energy or used-up attempts still show 1.
        showNum = (showNum <= 0) ? 1 : showNum;
        m_PurgeTenLabel.text = string.Format(StringLoc.Loc("tMorePurge"), showNum);
    }

    void Vip() {
        // Nothing happens unless the PVE data check passes. If the purchase count for the map has
        // already reached the VIP limit, a tip is shown and no confirm opens.
        if (PlayerInfoDataTool.IsCorrectDataForPVE(m_MapID)) {
            if (PlayerInfoDataTool.GetVIPMaxNum(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_HardNum) <= PlayerInfomation.Instance.pveMapCountInfo.dayPveMap[m_MapID].buyCount) {
                PlayerInfoDataTool.ShowTip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_HardNum);
                return;
            }
            int gold = 0;
            // The price comes from the first Type 1 entry whose Num equals the next purchase
            // number (buyCount + 1); if no entry matches, gold stays 0. Example: with buyCount 2,
            // the entry with Num 3 supplies NeedGold.
            foreach (KeyValuePair<int, ConversionNumChangeData> item in DataManager.Instance.ConversionNumChangeData) {
                if (item.Value.Type == 1 && PlayerInfoDataTool.IsCorrectDataForPVE(m_MapID) && (PlayerInfomation.Instance.pveMapCountInfo.dayPveMap[m_MapID].buyCount + 1) == item.Value.Num) {
                    gold = item.Value.NeedGold;
                    break;
                }
            }
            // Remaining purchases: a VIP limit of 5 and buyCount 2 give 3.
            int vipNum = PlayerInfoDataTool.GetVIPMaxNum(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_HardNum) - PlayerInfomation.Instance.pveMapCountInfo.dayPveMap[m_MapID].buyCount;
            string message = string.Format(StringLoc.Loc("tBuyHardModeTips"), gold, vipNum);
            PanelManagerCtrl.ShowConfirm(message, AddHardNum);
        }
    }

    void AddHardNum(PopupEndResult Result) {
        // Only an OK result sends the reset request; any other result closes the confirm without
        // doing anything.
        if (Result == PopupEndResult.OK) {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.ResetPveMapCount(m_MapID));
        }
    }
}
