/*
 * Runs the sweep dialog for one map: after Set supplies the map ID, it shows the sweep ticket
 * count and the number of runs the multi-sweep button will do, and sends single or multi sweep
 * requests. Start subscribes to both sweep result events, which redraw the ticket count, and to
 * the PVE attempt limit event, which offers to buy extra hard-mode attempts; OnDestroy removes the
 * same three handlers. The VIP check in PurgeShow decides whether the multi-sweep section is
 * visible and where the other parts sit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 扫荡面板
/// </summary>
public class Panel_Purge : MonoBehaviour 
{
    [SerializeField]
    private NGUILabel m_DropPureLabel;//掉落扫荡券
    [SerializeField]
    private XUIButton m_CloseBtn;//关闭扫荡按钮
    [SerializeField]
    private XUIButton m_PurgeSD01;//扫荡1次按钮
    [SerializeField]
    private XUIButton m_PurgeSD10;//扫荡10次按钮

    [SerializeField]
    private GameObject m_Content02;

    [SerializeField]
    private NGUILabel m_PurgeTenLabel;//扫荡次数
    [SerializeField]
    private GameObject m_NormalObj;

    /// <summary>
    /// Map the requests and attempt math use; it stays 0 until Set is called.
    /// </summary>
    private int m_MapID;

    private void Start()
    {
        MenuObject.Instance.onSweepMap += onSweepMap;
        MenuObject.Instance.onSupperSweepMap += onSupperSweepMap;
        MenuObject.Instance.onPVEMaxCountShowPopUp += Vip;
        Init();
    }

    private void OnDestroy()
    {
        MenuObject.Instance.onSupperSweepMap -= onSupperSweepMap;
        MenuObject.Instance.onSweepMap -= onSweepMap;
        MenuObject.Instance.onPVEMaxCountShowPopUp -= Vip;
    }

    private void onSupperSweepMap(int mapID, vectorSweepReward reward, vectorSweepReward Sreward)
    {
        InitPure();
    }

    private void onSweepMap(int mapID, vectorRewardItems reward, vectorRewardItems Sreward)
    {
        InitPure();
    }

    /// <summary>
    /// Set has to run before a sweep button is used, because both requests and InitAttackNum read
    /// m_MapID.
    /// </summary>
    public void Set(int mapID)
    {
        m_MapID = mapID;
        InitAttackNum();
        InitPure();
    }

    /// <summary>
    /// 扫荡是否显示
    /// </summary>
    private void PurgeShow()
    {
        // With the VIP right the multi-sweep block is shown and the normal block and close button
        // take the taller layout; without it the block is hidden and both move to the shorter
        // layout.
        bool tState = PlayerInfoDataTool.FindVip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_Purge);
        if (tState)
        {
            NGUITools.SetActive(m_Content02, true);
            m_NormalObj.transform.localPosition = new Vector3(0,-8,0);
            m_CloseBtn.gameObject.transform.localPosition = new Vector3(0, -1095, 0);
        }
        else
        {
            NGUITools.SetActive(m_Content02, false);
            m_NormalObj.transform.localPosition = new Vector3(0, -80, 0);
            m_CloseBtn.gameObject.transform.localPosition = new Vector3(0, -900, 0);
        }
    }

    /// <summary>
    /// 掉落扫荡券
    /// </summary>
    private void InitPure()
    {
        int pureNum = PlayerInfomation.Instance.BankBagData.GetNum(GameEnum.SweepTicketID);
        // A count of -1 from GetNum is treated as zero tickets; tSweepIcon2 is used for one or
        // more tickets and tSweepIcon1 for none.
        pureNum = pureNum == -1 ? 0 : pureNum;
        if (pureNum > 0)
        {
            m_DropPureLabel.text = string.Format(StringLoc.Loc("tSweepIcon2"), pureNum);
        }
        else
        {
            m_DropPureLabel.text = string.Format(StringLoc.Loc("tSweepIcon1"), pureNum);
        }
    }

    private void Init()
    {
        m_PurgeSD01.AddClickDelegate(Purge01);
        m_PurgeSD10.AddClickDelegate(Purge10);
        m_CloseBtn.AddClickDelegate(CloseBtn);

        PurgeShow();
    }

    /// <summary>
    /// 1次扫荡按钮
    /// </summary>
    /// <param name="gObj"></param>
    private void Purge01(GameObject gObj)
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SweepMapReq(m_MapID));      
    }

    /// <summary>
    /// 10次扫荡按钮
    /// </summary>
    /// <param name="gObj"></param>
    private void Purge10(GameObject gObj)
    {
        PanelManagerCtrl.ShowWait();
        //发送扫荡10次协议
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SupperSweepMapReq(m_MapID));
    }

    /// <summary>
    /// 关闭扫荡界面
    /// </summary>
    /// <param name="gObj"></param>
    private void CloseBtn(GameObject gObj)
    {
        PanelManagerCtrl.DestroyDialog("Purge_Dlg");
    }

    /// <summary>
    /// 扫荡内容
    /// </summary>
    private void InitAttackNum()
    {
        // Example: AttackNum 5 with 2 used leaves 3, and Hope 6 needs 18 energy; energy 20 shows
        // 3, energy 13 shows 13/6 = 2, and energy 4 gives 0, which is raised to 1. A level with
        // AttackNum 0 shows 10.
        int tResidueNum = 10;//最大扫荡次数
        int tMaxAttackNum = DataManager.Instance.LevelData[m_MapID].AttackNum;//今日该关卡可以挑战的次数
        if (tMaxAttackNum == 0)
        {
            m_PurgeTenLabel.text = string.Format(StringLoc.Loc("tMorePurge"), tResidueNum);
            return;
        }
        //体力，英雄席位是否满足10次扫荡 ：体力值满足则扫符合上限值的上限值 例如：体力能扫6次50轮，那么最大扫6次50轮
        //1: 今日可挑战次数 
        int paint = 0;
        // Attempts used today stay 0 unless IsCorrectDataForPVE confirms a day record for this
        // map.
        if (PlayerInfoDataTool.IsCorrectDataForPVE(m_MapID))
        {
            paint = PlayerInfomation.Instance.pveMapCountInfo.dayPveMap[m_MapID].attackCount;
        }

        LogManager.Log_Debug("tAttackMax:" + tMaxAttackNum);

        //2: 剩余可挑战次数
        int CourageNum = tMaxAttackNum - paint;
        //3: 10次扫荡时最大体力
        int tMaxHopeNum = DataManager.Instance.LevelData[m_MapID].Hope * CourageNum;
        //4: 判断当前体力是否满足
        if (PlayerInfomation.Instance.Energy >= tMaxHopeNum)
        {
            //5: 可挑战次数
            tResidueNum = CourageNum;
        }
        else 
        {/*6: 如果不满足则10次扫荡时满足的扫荡次数    */
            tResidueNum = PlayerInfomation.Instance.Energy / DataManager.Instance.LevelData[m_MapID].Hope;
        }

        // The label never shows fewer than 1 run.
        tResidueNum = (tResidueNum <= 0) ? 1 : tResidueNum;
        m_PurgeTenLabel.text = string.Format(StringLoc.Loc("tMorePurge"), tResidueNum);
    }


    /// <summary>
    /// vip购买PVE 难度2 的次数
    /// </summary>
    private void Vip()
    {
        // No offer is made without a day record for the map, and when today's purchases already
        // reach the VIP maximum a tip is shown instead.
        if (PlayerInfoDataTool.IsCorrectDataForPVE(m_MapID))
        {
            if (PlayerInfoDataTool.GetVIPMaxNum(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_HardNum) <= PlayerInfomation.Instance.pveMapCountInfo.dayPveMap[m_MapID].buyCount)
            {
                PlayerInfoDataTool.ShowTip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_HardNum);
                return;
            }
            //钻石数量
            int tNeedCost = 0;
            //读取数据表
            foreach (KeyValuePair<int, ConversionNumChangeData> kVP in DataManager.Instance.ConversionNumChangeData)
            {
                if (kVP.Value.Type == 1 && PlayerInfoDataTool.IsCorrectDataForPVE(m_MapID) && (PlayerInfomation.Instance.pveMapCountInfo.dayPveMap[m_MapID].buyCount + 1) == kVP.Value.Num)
                {
                    tNeedCost = kVP.Value.NeedGold;
                    break;
                }
            }
            // Purchases left today, e.g. a VIP maximum of 5 with 2 bought gives 3.
            int tVIPCount = PlayerInfoDataTool.GetVIPMaxNum(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_HardNum) - PlayerInfomation.Instance.pveMapCountInfo.dayPveMap[m_MapID].buyCount;

            string tContent = string.Format(StringLoc.Loc("tBuyHardModeTips"), tNeedCost, tVIPCount);

            PanelManagerCtrl.ShowConfirm(tContent, AddHardNum);            
        }
    }

    private void AddHardNum(PopupEndResult Result)
    {
        if (Result == PopupEndResult.OK)
        {
            PanelManagerCtrl.ShowWait();
            // On OK the request sent is ResetPveMapCount for this map.
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.ResetPveMapCount(m_MapID));
        }
    }
}
