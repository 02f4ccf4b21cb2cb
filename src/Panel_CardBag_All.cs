/*
 * Bag variant that lists every card not in a deck; its left button toggles a sell mode and, while
 * that mode is on, asks for confirmation and sends a sale request for the selected cards' bag
 * slots. The sell result arrives through MenuObject.onSellItem, which shows the localized reason,
 * refreshes the list when the code is zero and leaves sell mode.
 */
using UnityEngine;
using gd.cg.info;
using gd.cg.protocol.limit;
public class Panel_CardBag_All : Panel_CardBag
{
    /// <summary>
    /// Static, so all instances share it; reset to false on Start, on OnDestroy and after each sell
    /// result.
    /// </summary>
    public static bool CanSell = false;  // 是否可以卖卡
    [SerializeField]
    private NGUILabel m_LeftLabel;


    protected override void Start()
    {
        CanSell = false;
        MenuObject.Instance.onSellItem += onSellItem;
        // Runs before base.Start, so the center button is already hidden when its click is wired.
        NGUITools.SetActive(m_CenterBtn.gameObject, false);
        base.Start();
        InitAll();
    }

    protected override void OnDestroy()
    {
        MenuObject.Instance.onSellItem -= onSellItem;
        CanSell = false;
        base.OnDestroy();
    }

    protected override void InitCardData()
    {
        m_CardList = PlayerInfoDataTool.GetAllCardsExceptDeck();
        m_CardSelect.MaxSelect = m_CardList.Count;
    }

    protected override void LeftDelegate(GameObject gObj)
    {
        OnClickLeft();
        // OnClickLeft reads CanSell before this toggle: the first click only enters sell mode, and
        // the second prompts to sell and leaves the mode whether or not the sale is confirmed.
        CanSell = !CanSell;
        UpdateLabel();
    }

    void InitAll()
    {
        UpdateLabel();
    }

    void OnClickLeft()
    {
        if (CanSell)
        {
            // With nothing selected, a notice is shown and the toggle that follows still switches
            // sell mode off.
            if (m_SelectCardList.Count <= 0)
            {
                PanelManagerCtrl.ShowConfirm(StringLoc.Loc("xxxx"), null);
                return;
            }

            string msg = string.Format(StringLoc.Loc("tSellCardList"));
            PanelManagerCtrl.ShowConfirm(msg, ConFirmSellCardList);
        }

    }

    private void ConFirmSellCardList(PopupEndResult Result)
    {
        if (Result == PopupEndResult.OK)
        {
            vectorInt posList = new vectorInt();
            // Collects the bag slot of each selected card, because the sale request identifies
            // cards by their slot in the card bag.
            for (int i = 0; i < m_SelectCardList.Count; i++)
            {
                posList.Add(m_SelectCardList[i].bagSlot);
            }
            //发送销售请求

            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SaleItem((byte)GameEnum.BAG_CARD, posList));
        }
    }

    /// <summary>
    /// 切换按钮
    /// </summary>
    private void UpdateLabel()
    {
        if (!CanSell)
        {
            m_LeftLabel.text = StringLoc.Loc("UI_Cardbag_Sell");
        }
        else
        {
            m_LeftLabel.text = StringLoc.Loc("UI_OK");
        }
    }

    protected override void BackDelegate(GameObject gObj)
    {
        PanelManagerCtrl.BringIn("CardAllTeam_Panel", SwitchType.None);
    }

    private void onSellItem(EServerErrorType reason)
    {
        PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason), null);
        // The popup appears for every result, but only a zero code refreshes the list.
        if(reason.Get() == 0)
        {
            UpdateCard();
        }

        CanSell = false;
        UpdateLabel();
    }
}
