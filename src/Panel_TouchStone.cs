/*
 * Runs a dialog where the player exchanges gold for coin, showing the price of the next exchange
 * and a history of results. Start subscribes four MenuObject events that OnDestroy removes again,
 * then wires the buttons and fills the price labels. The single exchange checks the touchstone VIP
 * allowance before showing a wait indicator and sending a buy request. Each result event adds a
 * history row, re-lays out the grid and re-reads the price, so the labels follow the purchase
 * count.
 */
using UnityEngine;

public class Panel_TouchStone : MonoBehaviour
{
    [SerializeField]
    private GameObject     m_HistoryObj;
    [SerializeField]
    private NGUIDraggablePanel m_Panel;
    [SerializeField]
    private NGUIGrid        m_Grid;
    [SerializeField]
    private GameObject      m_PrefabLabel;

    [SerializeField]
    private NGUILabel       m_TodayExchange;
    [SerializeField]
    private NGUILabel       m_ExchangeGold;
    [SerializeField]
    private NGUILabel       m_ExchangeCoin;

    [SerializeField]
    private XUIButton       m_Exchange01;
    [SerializeField]
    private XUIButton       m_Exchange10;

    [SerializeField]
    private XUIButton       m_closeBtn;

    /// <summary>
    /// Counts history rows added; names built from it decrease with each row, so in name order the
    /// newest row comes first.
    /// </summary>
    private int             m_Index = 0;

    private void Start()
    {
        #region←【委托】
        // These subscriptions must be removed in OnDestroy with the same handlers, or MenuObject
        // keeps calling into the destroyed panel.
        MenuObject.Instance.onBuyCoinResult += onBuyCoinResult;
        MenuObject.Instance.onTouchStoneShowPopUp += OnVip;
        MenuObject.Instance.onCloseDlg += onCloseDlg;
        MenuObject.Instance.OnNoEnoughGold += OnNoEnoughGold;
        #endregion
        Init();

    }
    private void OnDestroy()
    {
        #region←【委托】
        MenuObject.Instance.onBuyCoinResult -= onBuyCoinResult;
        MenuObject.Instance.onTouchStoneShowPopUp -=OnVip;
        MenuObject.Instance.onCloseDlg -= onCloseDlg;
        MenuObject.Instance.OnNoEnoughGold -= OnNoEnoughGold;
        #endregion
    }
    private void Init()
    {
        // The history area stays hidden until onBuyCoinResult receives its first result.
        NGUITools.SetActive(m_HistoryObj, false);
        m_closeBtn.AddClickDelegate(CloseDelegate);
        m_Exchange01.AddClickDelegate(ExchangeDelegate);
        m_Exchange10.AddClickDelegate(Exchange10Delegate);
        // The ten-exchange button starts disabled and nothing in this class enables it.
        m_Exchange10.isEnabled = false;
        InitInfo();
    }
    /// <summary>
    /// Reached from both the exchange button and the popup event; the request is sent only if
    /// FindVip passes, otherwise a tip is shown instead.
    /// </summary>
    void OnVip()
    {   
        if (!PlayerInfoDataTool.FindVip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_TouchStone))
        {
            PlayerInfoDataTool.ShowTip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_TouchStone);
        }
        else
        {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BuyCoinReq());
        }
    }
    void OnNoEnoughGold()
    {
        PlayerInfoDataTool.OnNoEnoughGold();
    }
    void InitInfo()
    {
        int gold = 0;
        int coin = 0;
        int maxNum = PlayerInfoDataTool.GetVIPMaxNum(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_TouchStone);
        // Remaining exchanges and the next purchase's table key, e.g. maxNum 10 and CoinBuy 3 give
        // todayNum 7 and index 4.
        int todayNum = maxNum - PlayerInfomation.Instance.CoinBuy;
        int index = PlayerInfomation.Instance.CoinBuy + 1;
        if (DataManager.Instance.TouchstoneData.ContainsKey(index))
        {
            gold = DataManager.Instance.TouchstoneData[index].NeedGold;
            coin = DataManager.Instance.TouchstoneData[index].ChangeCoin;
        }
        else
        {
            // With no row for index, the row keyed by the table's count is used, e.g. 20 rows and
            // index 26 read row 20.
            gold = DataManager.Instance.TouchstoneData[DataManager.Instance.TouchstoneData.Count].NeedGold;
            coin = DataManager.Instance.TouchstoneData[DataManager.Instance.TouchstoneData.Count].ChangeCoin;
        }
        m_ExchangeGold.text = "[gold]" + gold;
        m_ExchangeCoin.text = "[coin]" + coin;
        m_TodayExchange.text = string.Format(StringLoc.Loc("tExchangeNum"), todayNum, maxNum);
    }
    #region ←【按钮委托】←
    void CloseDelegate(GameObject gobj)
    {
        onCloseDlg();
    }
    void ExchangeDelegate(GameObject gobj)
    {
        OnVip();
    }
    void Exchange10Delegate(GameObject gobj)
    {
        PanelManagerCtrl.ShowWait();
        // Unlike the single exchange, this sends its request without the VIP check.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BuyCoinSupperReq());      
    }
    #endregion
    #region←【更新委托】
    void onBuyCoinResult(SBuyCoinData buyData)
    {
        NGUITools.SetActive(m_HistoryObj, true);
        GameObject history = NGUITools.AddChild(m_Grid.gameObject, m_PrefabLabel);
        m_Index++;
        // First row is named "99998", the second "99997".
        history.name = string.Format("{0:00000}", (99999 - m_Index));
        // A critical result picks a different localized format; both receive gold and then coin.
        if (!buyData.isCrit)
        {
            history.GetComponentInChildren<NGUILabel>().text = string.Format(StringLoc.Loc("tExchangeSuccess"), buyData.gold, buyData.coin);
        }
        else
        {
            history.GetComponentInChildren<NGUILabel>().text = string.Format(StringLoc.Loc("tExchangeCriSuccess"), buyData.gold, buyData.coin);
        }
         // The scroll position is reset and the grid repositioned so the new row is laid out and
         // visible.
         m_Panel.ResetPosition();
        m_Grid.Reposition();
        // Refreshes the price and remaining count from the current CoinBuy after the purchase.
        InitInfo();
    }

    void onCloseDlg()
    {
        // Destroys the dialog registered under this GameObject's name.
        PanelManagerCtrl.DestroyDialog(gameObject.name);
    }
    #endregion
}
