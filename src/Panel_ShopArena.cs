/*
 * Runs a currency shop dialog for one of three shop types (Boss, PVP or Lost Island), which the
 * caller picks through Set. Set fixes the title and calls Init, which sends that type's shop
 * request and draws the panel from the values already held until the server answers. Replies
 * arrive later through MenuObject events and are stored in State, RefreshCost and NextRefreshTime.
 * The refresh button, the item slots and the balance are then repainted from those fields. Update
 * redraws the refresh countdown every frame. Closing by button, by back input or by MenuObject's
 * close event destroys the dialog and, outside the "Menu_PveLevel" scene, reopens the home panel
 * for the shop type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Panel_ShopArena : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_Title;
    [SerializeField]
    private ShopType m_ShopType;

    [SerializeField]
    private NGUILabel m_MyMoney;
    [SerializeField]
    private NGUILabel m_RefreshMoney;
    [SerializeField]
    private NGUIGrid m_Grid;

    [SerializeField]
    private List<ShopItem_Arena> m_ShopItemList;

    [SerializeField]
    private XUIButton m_RefreshBtn;
    [SerializeField]
    private XUIButton m_BackBtn;

    [SerializeField]
    private NGUILabel m_RefreshTime;
    /// <summary>
    /// Refresh moment from the last server reply, narrowed from long to int and passed to
    /// PlayerInfoDataTool.LeftTime03 every frame.
    /// </summary>
    private int NextRefreshTime;

    /// <summary>
    /// Refresh price from the last reply; it starts at 0, so the refresh button stays disabled
    /// until a reply with a non-zero price arrives.
    /// </summary>
    private int RefreshCost;
    /// <summary>
    /// Shop state from the last reply, handed to every slot on load and again after each purchase.
    /// </summary>
    private int State;


    /// <summary>
    /// Handlers for all three shop types are attached whatever m_ShopType is, so a Boss or Lost
    /// Island money event also repaints the balance of a PVP shop. OnDestroy detaches each of them,
    /// because MenuObject is a singleton that outlives this panel.
    /// </summary>
    void Start()
    {
        Panel_Top.Instance.ShowBottom(false);
        MenuObject.Instance.onCloseDlg += onCloseDlg;
        MenuObject.Instance.OnNoEnoughGold += OnNoEnoughGold;
        MenuObject.Instance.OnNoEnoughCoin += OnNoEnoughCoin;
        MenuObject.Instance.onBuyArenaShopItem += onBuyShopItem;
        MenuObject.Instance.on_UpdatePvpMoney += onUpdateHonor;
        MenuObject.Instance.onRequestPVPShop += On_RequestPVPShop;
        MenuObject.Instance.onShopUpdate += On_ShopUpdate;
        MenuObject.Instance.onBossMoneyUpdate += onMoneyUpdate;
        MenuObject.Instance.onUpdateLostIslandMoney += onMoneyUpdate;
        MenuObject.Instance.onRequestLostShop += On_ShopUpdate;
        MenuObject.Instance.onBuyLostIslandShopItem += onBuyShopItem;
        MenuObject.Instance.onCloseDlg += onCloseDlg;
        // The parameterless BackDelegate is registered so the platform back input closes the shop
        // the same way the back button does.
        InputManager.Instance.Register(BackDelegate);
    }

    void OnDestroy()
    {
        InputManager.Instance.UnRegister(BackDelegate);
        MenuObject.Instance.onCloseDlg -= onCloseDlg;
        MenuObject.Instance.OnNoEnoughGold -= OnNoEnoughGold;
        MenuObject.Instance.OnNoEnoughCoin -= OnNoEnoughCoin;

        MenuObject.Instance.onBuyArenaShopItem -= onBuyShopItem;
        MenuObject.Instance.on_UpdatePvpMoney -= onUpdateHonor;
        MenuObject.Instance.onRequestPVPShop -= On_RequestPVPShop;

        MenuObject.Instance.onShopUpdate -= On_ShopUpdate;
        MenuObject.Instance.onBossMoneyUpdate -= onMoneyUpdate;
        MenuObject.Instance.onUpdateLostIslandMoney -= onMoneyUpdate;
        MenuObject.Instance.onRequestLostShop -= On_ShopUpdate;
        MenuObject.Instance.onBuyLostIslandShopItem -= onBuyShopItem;
        MenuObject.Instance.onCloseDlg -= onCloseDlg;

        // Only a Lost Island shop hides Panel_Top's bottom bar again on destruction; the other
        // types leave it as ClosePanel set it.
        if (this.m_ShopType == ShopType.LostIsland)
        {
            Panel_Top.Instance.ShowBottom(false);
        }
    }

    void Update()
    {
        UpdateRefreshTime();
    }

    /// <summary>
    /// Entry point for the caller. For example, Set(ShopType.PVP) shows the UI_PVPShopTitle text,
    /// sends RequestPvpShop and shows the pvpMoney balance. A type outside the three gets an empty
    /// title, and no request is sent for it.
    /// </summary>
    public void Set(ShopType pShopType)
    {
        this.m_ShopType = pShopType;
        if (m_ShopType == ShopType.Boss)
        {
            m_Title.text = StringLoc.Loc("UI_BossShopTitle");
        }
        else if (m_ShopType == ShopType.PVP)
        {
            m_Title.text = StringLoc.Loc("UI_PVPShopTitle");
        }
        else if (m_ShopType == ShopType.LostIsland)
        {
            m_Title.text = StringLoc.Loc("UI_LostIslandShopTitle");
        }
        else
        {
            m_Title.text = string.Empty;
        }

        Init();
    }

    /// <summary>
    /// Each known type shows the wait indicator and sends its own request; the answer comes back
    /// asynchronously through onRequestPVPShop, onShopUpdate or onRequestLostShop.
    /// </summary>
    private void GetShopData()
    {
        if (m_ShopType == ShopType.PVP)
        {
            PanelManagerCtrl.ShowWait();

            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestPvpShop());
        }
        else if (m_ShopType == ShopType.Boss)
        {
            PanelManagerCtrl.ShowWait();
            // The Boss shop loads and refreshes through the same BossShop request, differing only
            // in the BossShopType argument (0 here, 2 in RefreshDelegate).
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BossShop(new BossShopType(0), 0));
        }
        else if (m_ShopType == ShopType.LostIsland)
        {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestLostShop());
        }
    }

    /// <summary>
    /// The request goes out first, and the panel is then drawn from the current fields, so a first
    /// load shows a disabled refresh button and no items until the reply repaints them.
    /// </summary>
    void Init()
    {
        m_BackBtn.AddClickDelegate(BackDelegate);
        m_RefreshBtn.AddClickDelegate(RefreshDelegate);

        GetShopData();
        RefreshBtnState();
        // An empty vectorInt fails the i < shopList.Count test for every slot, so all slots are
        // hidden while the request is pending.
        InitShopItemInfo(m_ShopType, new vectorInt(), 0);
        InitMoney();

    }

    /// <summary>
    /// Reads the balance for the shop's currency from PlayerInfomation and formats it into the
    /// localized template, with a suffix from GameEnum.GetMoneyType that depends on the shop type.
    /// </summary>
    void InitMoney()
    {
        if (m_ShopType == ShopType.Boss)
        {
            m_MyMoney.text = string.Format(StringLoc.Loc("tIhvaeACmoney"), PlayerInfomation.Instance.BossMoney.ToString() + GameEnum.GetMoneyType(4));
        }
        else if (m_ShopType == ShopType.PVP)
        {
            m_MyMoney.text = string.Format(StringLoc.Loc("tIhvaeACmoney"), PlayerInfomation.Instance.pvpMoney.ToString() + GameEnum.GetMoneyType(3));
        }
        else if (m_ShopType == ShopType.LostIsland)
        {
            m_MyMoney.text = string.Format(StringLoc.Loc("tIhvaeACmoney"), PlayerInfomation.Instance.LostIslandMoney.ToString() + GameEnum.GetMoneyType(5));
        }
        else
        {
            m_MyMoney.text = string.Empty;
        }
    }

    void UpdateRefreshTime()
    {
        // The countdown label is optional in the inspector, so Update does nothing when it is
        // unassigned.
        if (m_RefreshTime != null)
        {
            m_RefreshTime.text = PlayerInfoDataTool.LeftTime03(NextRefreshTime);
        }
    }

    /// <summary>
    /// Each of the three types prices its refresh with money type 2. The button is enabled for any
    /// non-zero cost: a cost of 50 shows "50" plus the suffix and enables it, while 0 disables it.
    /// </summary>
    void RefreshBtnState()
    {
        if (m_ShopType == ShopType.Boss)
        {
            m_RefreshMoney.text = RefreshCost.ToString() + GameEnum.GetMoneyType(2);
        }
        else if (m_ShopType == ShopType.PVP)
        {
            m_RefreshMoney.text = RefreshCost.ToString() + GameEnum.GetMoneyType(2);
        }
        else if (m_ShopType == ShopType.LostIsland)
        {
            m_RefreshMoney.text = RefreshCost.ToString() + GameEnum.GetMoneyType(2);
        }
        else
        {
            m_RefreshMoney.text = string.Empty;
        }

        if (RefreshCost == 0)
        {
            m_RefreshBtn.isEnabled = false;
        }
        else
        {
            m_RefreshBtn.isEnabled = true;
        }
    }

    /// <summary>
    /// Sends the type's refresh request. The result returns through the same events as the initial
    /// load, which overwrite the stored state, cost and timer.
    /// </summary>
    void RefreshDelegate(GameObject gObj)
    {
        if (m_ShopType == ShopType.PVP)
        {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RefreshPvpShop());
        }
        else if (m_ShopType == ShopType.Boss)
        {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BossShop(new BossShopType(2), 0));
        }
        else if (m_ShopType == ShopType.LostIsland)
        {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RefreshLostShop());
        }
    }

    /// <summary>
    /// The panel is destroyed first. In the "Menu_PveLevel" scene nothing is reopened; elsewhere,
    /// the home panel matching the shop type is shown.
    /// </summary>
    void BackDelegate()
    {
        ClosePanel();
        if (UIManager.currentScene == "Menu_PveLevel")
        {
            return;
        }
        if (m_ShopType == ShopType.PVP)
        {
            PanelManagerCtrl.GetPanelComponent<Panel_PVPHome>("PVPHome_Panel").ShowPanel(true);
        }
        else if (m_ShopType == ShopType.Boss)
        {
            PanelManagerCtrl.GetPanelComponent<Panel_HomePve>("PVEHome_Panel").ShowPanel(true);
        }
        else if (m_ShopType == ShopType.LostIsland)
        {
            PanelManagerCtrl.GetPanelComponent<Panel_LostIslandLevel>("LostIsLand_Panel").ShowPanel(true);
        }
    }

    /// <summary>
    /// Overload with the GameObject parameter that the button click delegate requires.
    /// </summary>
    void BackDelegate(GameObject gObj)
    {
        BackDelegate();
    }

    /// <summary>
    /// The dialog is identified by this GameObject's name, and the bottom bar hidden in Start is
    /// shown again.
    /// </summary>
    void ClosePanel()
    {
        PanelManagerCtrl.DestroyDialog(this.gameObject.name);
        Panel_Top.Instance.ShowBottom(true);
    }

    /// <summary>
    /// Reply to the PVP shop request. Unlike On_ShopUpdate, it also writes the received pvpMoney
    /// into PlayerInfomation before the balance is redrawn. The fields are stored before the
    /// repaint calls because those calls read them.
    /// </summary>
    void On_RequestPVPShop(vectorInt pvplist, int pvpMoney, int state, int refreshGold, long freshTime)
    {
        State = state;
        PlayerInfomation.Instance.pvpMoney = pvpMoney;
        RefreshCost = refreshGold;
        NextRefreshTime = (int)freshTime;
        RefreshBtnState();
        // The slots are typed as PVP from this event regardless of m_ShopType.
        InitShopItemInfo(ShopType.PVP, pvplist, State);
        InitMoney();
    }

    /// <summary>
    /// Shared by onShopUpdate and onRequestLostShop. The slot type comes from the reply rather than
    /// from m_ShopType, and the balance is reread from PlayerInfomation without being changed here.
    /// </summary>
    void On_ShopUpdate(ShopType shoptype, vectorInt shopList, int state, int refreshGold, long freshTime)
    {
        Debug.LogError("On_ShopUpdate");
        State = state;
        RefreshCost = refreshGold;
        NextRefreshTime = (int)freshTime;
        RefreshBtnState();
        InitShopItemInfo(shoptype, shopList, State);
        onMoneyUpdate();
    }

    private void onMoneyUpdate()
    {
        InitMoney();
    }

    /// <summary>
    /// After a purchase, each slot recomputes its buy state from the stored State; the item list
    /// itself is not requested again.
    /// </summary>
    private void onBuyShopItem()
    {
        for (int i = 0; i < m_ShopItemList.Count; i++)
        {
            m_ShopItemList[i].UpdateBuyState(State);
        }
    }

    /// <summary>
    /// The money argument is not used; the balance is reread from PlayerInfomation.
    /// </summary>
    private void onUpdateHonor(int money)
    {
        InitMoney();
    }


    /// <summary>
    /// Fills a fixed pool of slot objects. With 6 slots and 4 ids, slots 0–3 are set and shown and
    /// slots 4–5 are hidden; ids beyond the pool size are not displayed.
    /// </summary>
    void InitShopItemInfo(ShopType shoptype, vectorInt shopList, int state)
    {
        for (int i = 0; i < m_ShopItemList.Count; i++)
        {
            if (i < shopList.Count)
            {
                // The shop type is assigned before Set, so the slot's Set call runs with the type
                // for this reply.
                m_ShopItemList[i].m_Shoptype = shoptype;
                m_ShopItemList[i].Set((int)shopList[i], state);
                NGUITools.SetActive(m_ShopItemList[i].gameObject, true);
            }
            else
            {
                NGUITools.SetActive(m_ShopItemList[i].gameObject, false);
            }
        }
    }



    /// <summary>
    /// Close request from MenuObject, handled exactly like the back button, including the return to
    /// the matching home panel.
    /// </summary>
    private void onCloseDlg()
    {
        ClosePanel();
        if (UIManager.currentScene == "Menu_PveLevel")
        {
            return;
        }
        if (m_ShopType == ShopType.PVP)
        {
            PanelManagerCtrl.GetPanelComponent<Panel_PVPHome>("PVPHome_Panel").ShowPanel(true);
        }
        else if (m_ShopType == ShopType.Boss)
        {
            PanelManagerCtrl.GetPanelComponent<Panel_HomePve>("PVEHome_Panel").ShowPanel(true);
        }
        else if (m_ShopType == ShopType.LostIsland)
        {
            PanelManagerCtrl.GetPanelComponent<Panel_LostIslandLevel>("LostIsLand_Panel").ShowPanel(true);
        }
    }
    /// <summary>
    /// Shortage notifications for gold and coin are passed to PlayerInfoDataTool's shared handlers.
    /// </summary>
    private void OnNoEnoughGold()
    {
        PlayerInfoDataTool.OnNoEnoughGold();
    }
    private void OnNoEnoughCoin()
    {
        PlayerInfoDataTool.OnNoEnoughCoin();
    }
}
