/*
 * A row for an expedition offer that has not started. Set stores the reset record, fills the
 * shared display, keeps the refresh time, and shows the offer's element icons. Update rewrites the
 * refresh countdown every frame. Start opens the detail panel for this record, while Reset asks
 * for confirmation, quoting the cost for the offer's star level, and then sends a reset request.
 */
using XUI;
using UnityEngine;

public class ExpeditionUnFinishItem : ExpeditionItem
{
    [SerializeField] XUIButton m_StartBtn = null;
    [SerializeField] XUIButton m_ResetBtn = null;
    SExpeditionReset m_SExpeditionReset = null;
    [SerializeField] NGUILabel m_TimeLabel = null;
    int m_RefreshTime;

    /// <summary>
    /// Init is virtual, so the override below runs here and registers only the buttons that are
    /// assigned.
    /// </summary>
    void Start()
    {
        Init();
    }


    void Update()
    {
        InitReflshTime(m_RefreshTime);
    }

    public void Set(SExpeditionReset tSExpeditionReset)
    {
        m_SExpeditionReset = tSExpeditionReset;
        Set(m_SExpeditionReset.taskID);

        // The long reset time is truncated to int for the countdown.
        m_RefreshTime = (int)tSExpeditionReset.resetTime;

        InitElements(m_SExpeditionReset.elementVec);
    }

    void InitReflshTime(int pFinishedTime)
    {
        if (m_TimeLabel != null)
        {
            m_TimeLabel.text = string.Format(StringLoc.Loc("tFinishIn"), PlayerInfoDataTool.LeftTime03(pFinishedTime));
        }
    }

    protected override void Init()
    {
        if (m_StartBtn != null)
        {
            m_StartBtn.AddClickDelegate(StartDelegate);
        }
        if (m_ResetBtn != null)
        {
            m_ResetBtn.AddClickDelegate(ResetDelegate);
        }
    }

    void StartDelegate(GameObject gObj)
    {
        PanelManagerCtrl.BringIn("ExpeditionDetailInfo_Panel", SwitchType.None);
        PanelManagerCtrl.GetPanelComponent<Panel_ExpeditionDetailInfo>("ExpeditionDetailInfo_Panel").Set(m_SExpeditionReset);
    }

    void ResetDelegate(GameObject gObj)
    {
        // The cost is read at star - 1, so a one-star offer uses entry 0; star must be at least 1
        // and within the cost table.
        PanelManagerCtrl.ShowConfirm(string.Format(StringLoc.Loc("tExpeditionRestTaskTips"), GameEnum.ExpeditionResetCost[m_SExpeditionReset.star - 1]), ResetDelegate);
    }

    /// <summary>
    /// The confirmation callback overload: only an OK result shows the wait indicator and sends the
    /// request.
    /// </summary>
    void ResetDelegate(PopupEndResult result)
    { 
        if (result == PopupEndResult.OK)
        {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.ResetExpeditionReq(m_SExpeditionReset.star));
        }
    }

    /// <summary>
    /// The full duration from the table; this needs a prior Set with a known id, or
    /// m_ExpeditionData is null.
    /// </summary>
    public int GetTotalTimeNum()
    {
        return m_ExpeditionData.LastTime;
    }
}
