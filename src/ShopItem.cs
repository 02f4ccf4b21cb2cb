/*
 * A summon shop card with one-draw, ten-draw and free-draw buttons. Set or UpdateShopInfo copies
 * three SShopItemInfo records into request structs, then fills the title, prices and free button;
 * Set also fills the VIP hint and icon. Update refreshes the free countdown every frame from
 * EndFreeTime. Clicks show a wait indicator and send buy requests through the game protocol. The
 * details and back buttons spring the drag panel between two positions. The free state compares
 * EndFreeTime with synced time, and can be changed by the server's free-card-bag event or by
 * ShopDrawFreeCard through SetBtnInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_Title;

    [SerializeField]
    private NGUILabel m_OutOnePrice;

    [SerializeField]
    private NGUITexture m_Icon;

    [SerializeField]
    private GameObject m_DetaiObj1;

    [SerializeField]
    private GameObject m_DetaiObj2;

    [SerializeField]
    private XUIButton m_DetailBtn;

    [SerializeField]
    private XUIButton m_BackBtn;

    [SerializeField]
    private XUIButton m_OnelBtn;

    [SerializeField]
    private XUIButton m_TenBtn;

    [SerializeField]
    private XUIButton m_FreeBtn;

    [SerializeField]
    private NGUIPanel m_DragPanle;

    [SerializeField]
    private NGUILabel m_OnePriceLabel;

    [SerializeField]
    private NGUILabel m_TenPriceLabel;

    [SerializeField]
    private NGUILabel m_FreeLeftTime;

    [SerializeField]
    private NGUISlider m_FreeSlider;

    [SerializeField]
    private GameObject m_Vfx01;

    [SerializeField]
    private GameObject m_Vfx02;

    [SerializeField]
    private NGUILabel m_Vip;

    public int ShopBaseID;

    private SBuyItemInfo m_OneInfo = new SBuyItemInfo();
    private SBuyItemInfo m_TenInfo = new SBuyItemInfo();
    private SBuyItemInfo m_FreeInfo = new SBuyItemInfo();

    /// <summary>
    /// TotalTime is the free period used as the slider's divisor. EndFreeTime is when the free draw
    /// becomes available, or 0 after SetBtnInfo.
    /// </summary>
    private int TotalTime;
    private int CurrentTime;
    private int EndFreeTime;

    /// <summary>
    /// Null until Set or UpdateShopInfo runs; InitIcon checks this before reading the ID.
    /// </summary>
    public SShopItemInfo m_OneShopItemInfo { get; private set; }
    public SShopItemInfo m_TenShopItemInfo { get; private set; }
    public SShopItemInfo m_FreeShopItemInfo { get; private set; }

	// Use this for initialization
	void Start () {
        MenuObject.Instance.onUpdateLeftTimeMap += onUpdateLeftTimeMap;
        Init();
	}

    void OnDestroy()
    {
        MenuObject.Instance.onUpdateLeftTimeMap -= onUpdateLeftTimeMap;
    }

    void Update()
    {
        SetFreeLeftTime();
    }

    /// <summary>
    /// Forwards the menu event to a ShopDrawFreeCard on this object, if there is one, which may in
    /// turn call SetBtnInfo here.
    /// </summary>
    private void onUpdateLeftTimeMap()
    {
        ShopDrawFreeCard tScript = gameObject.GetComponent<ShopDrawFreeCard>();
        if (tScript != null)
        {
            tScript.onUpdateLeftTimeMap();
        }
    }

    private void InitVipLabel()
    {
        if (m_Vip != null)
        {
            // Shows how much GoldShortTime the next VIP level adds over the current one. For
            // example, current level 2 with 10 and level 3 with 25 gives 15, shown together with
            // level 3. With no data for the next level, the label is hidden.
            int tVipLevel = PlayerInfomation.Instance.VIPLevel + 1;

            if (DataManager.Instance.VIPnewVIPData.ContainsKey(tVipLevel))
            {
                int tTime = DataManager.Instance.VIPnewVIPData[tVipLevel].GoldShortTime -
                    DataManager.Instance.VIPnewVIPData[PlayerInfomation.Instance.VIPLevel].GoldShortTime;

                m_Vip.text = string.Format(StringLoc.Loc("tVipReduceTime"), tTime, tVipLevel);
            }
            else
            {
                NGUITools.SetActive(m_Vip.gameObject, false);
            }
        }
    }

    /// <summary>
    /// Handlers are registered once from Start. The view opens on the main side, with the details
    /// side hidden.
    /// </summary>
    private void Init()
    {
        m_DetailBtn.AddClickDelegate(DetailDelegate);
        m_OnelBtn.AddClickDelegate(OneSummonDelegate);
        m_TenBtn.AddClickDelegate(TenSummonDelegate);
        m_FreeBtn.AddClickDelegate(FreeSummonDelegate);
        m_BackBtn.AddClickDelegate(BackBtnDelegate);

        NGUITools.SetActive(m_DetaiObj2, false);
        NGUITools.SetActive(m_DetaiObj1, true);

       
    }

    void DetailDelegate(GameObject gObj)
    {
        // Springs the panel to y 820 for the details view; BackBtnDelegate springs it back to y 0.
        SpringPanel.Begin(m_DragPanle.gameObject, new Vector3(0, 820, -5), 15);
        NGUITools.SetActive(m_DetaiObj2, true);
        NGUITools.SetActive(m_DetaiObj1, false);
    }

    void BackBtnDelegate(GameObject gObj)
    {
        SpringPanel.Begin(m_DragPanle.gameObject, new Vector3(0, 0, -5), 15);
        NGUITools.SetActive(m_DetaiObj2, false);
        NGUITools.SetActive(m_DetaiObj1, true);
    }

    void OneSummonDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowWait();
        // Sends the one-draw struct with count 1 and a second argument of 0; the ten-draw click
        // differs only in the struct it sends.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BuyCardBag(m_OneInfo, 0));
    
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("type", "mall");
        param.Add("id", m_OneInfo.itemID.ToString());
        param.Add("moneytype", m_OneShopItemInfo.moneyType.ToString());
        param.Add("price", m_OneShopItemInfo.price.ToString());
    }

    void TenSummonDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BuyCardBag(m_TenInfo, 0));
    
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("type", "mall");
        param.Add("id", m_TenInfo.itemID.ToString());
        param.Add("moneytype", m_TenShopItemInfo.moneyType.ToString());
        param.Add("price", m_TenShopItemInfo.price.ToString());
    }

    void FreeSummonDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowWait();
        // The free draw uses its own request call with the free struct.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BuyCardBagForFree(m_FreeInfo));

    }

    private void InitIcon()
    {
        // No icon is loaded before Set, or when the one-draw item id is not in ItemData.
        if (m_OneShopItemInfo == null || !DataManager.Instance.ItemData.ContainsKey(m_OneShopItemInfo.ID))
        {
            return;
        }

        ResourceManager.LoadTexture(m_Icon, DataManager.Instance.ItemData[m_OneShopItemInfo.ID].BundleName, true);
    }

    private void InitTitle()
    {
        if (m_Title == null)
        {
            return;
        }

        // The title key comes from the last two decimal digits of the one-draw id: id 10203 gives
        // "tShopTitle3".
        int tCount = m_OneInfo.itemID % 100;
        string _text = "tShopTitle" + tCount;

        m_Title.text = StringLoc.Loc(_text);
    }

    private void SetFreeLeftTime()
    {
        if (m_FreeLeftTime != null)
        {
            m_FreeLeftTime.text = PlayerInfoDataTool.LeftTime03_Hour(EndFreeTime);
            if (m_FreeSlider != null)
            {
                // The slider shows the fraction of the period still left; for example, 1800
                // seconds left of 7200 gives 0.25.
                float value = (float)SyncTime.GetLeftTime(EndFreeTime).TotalSeconds / (float)TotalTime;
                m_FreeSlider.sliderValue = value;
            }
        }
    }

    private void InitShopPrice(bool flag)
    {
        if (m_OutOnePrice != null)
        {
            // The outer price reads free if either price is 0 or the free draw is due, and toggles
            // m_Vfx01 to match.
            if (m_OneShopItemInfo.price == 0 || m_TenShopItemInfo.price == 0 || flag)
            {
                m_OutOnePrice.text = StringLoc.Loc("UI_Free");
                NGUITools.SetActive(m_Vfx01, true);
            }
            else
            {
                m_OutOnePrice.text = m_OneShopItemInfo.price + GameEnum.GetMoneyType(m_OneShopItemInfo.moneyType);
                NGUITools.SetActive(m_Vfx01, false);
            }
        }

        if (m_OnePriceLabel != null)
        {
            if (m_OneShopItemInfo.price == 0)
            {
                m_OnePriceLabel.text = StringLoc.Loc("UI_Free");
            }
            else
            {
                m_OnePriceLabel.text = m_OneShopItemInfo.price + GameEnum.GetMoneyType(m_OneShopItemInfo.moneyType);
            }
        }

        if (m_TenPriceLabel != null)
        {
            if (m_TenShopItemInfo.price == 0)
            {
                m_TenPriceLabel.text = StringLoc.Loc("UI_Free");
            }
            else
            {
                m_TenPriceLabel.text = m_TenShopItemInfo.price + GameEnum.GetMoneyType(m_TenShopItemInfo.moneyType);
            }
        }
    }

    /// <summary>
    /// With flag true, the end time is the last draw plus the period: a last draw of 1000 with
    /// period 3600 gives 4600. With false, the end is 0, but TotalTime is still set.
    /// </summary>
    private void InitFreeTime(bool flag)
    {
        if (flag)
        {
            EndFreeTime = m_FreeShopItemInfo.lastRanomCardTime + m_FreeShopItemInfo.totalTime;
            TotalTime = m_FreeShopItemInfo.totalTime;
        }
        else
        {
            EndFreeTime = 0;
            TotalTime = m_FreeShopItemInfo.totalTime;
        }
    }

    private void InitShopItemData(SShopItemInfo OneInfo, SShopItemInfo TenInfo, SShopItemInfo FreeInfo)
    {
        m_OneShopItemInfo = OneInfo;
        m_OneInfo.itemID = OneInfo.ID;
        m_OneInfo.currencyType = (sbyte)OneInfo.moneyType;
        // Count is 1 for all three structs, including the ten-draw one.
        m_OneInfo.count = 1;

        m_TenShopItemInfo = TenInfo;
        m_TenInfo.itemID = TenInfo.ID;
        m_TenInfo.currencyType = (sbyte)TenInfo.moneyType;
        m_TenInfo.count = 1;

        m_FreeShopItemInfo = FreeInfo;
        m_FreeInfo.itemID = FreeInfo.ID;
        m_FreeInfo.currencyType = (sbyte)FreeInfo.moneyType;
        m_FreeInfo.count = 1;
    }

    private void InitBtnInfo()
    {
        InitFreeTime(true);

        // The free draw counts as due once EndFreeTime is at or before synced system time; the
        // same test drives both prices and the button.
        InitShopPrice(EndFreeTime <= SyncTime.GetSystemTimeLong());

        InitFreeBtn(EndFreeTime <= SyncTime.GetSystemTimeLong());
    }

    private void InitFreeBtn(bool flag)
    {
        m_FreeBtn.isEnabled = flag;

        if (m_FreeBtn.isEnabled)
        {
            NGUITools.SetActive(m_Vfx02, true);
        }
        else
        {
            NGUITools.SetActive(m_Vfx02, false);
        }
    }

    public void Set(SShopItemInfo OneInfo, SShopItemInfo TenInfo, SShopItemInfo FreeInfo)
    {
        // Runs first, because the title, icon and button steps read the structs and records it
        // fills.
        InitShopItemData(OneInfo, TenInfo, FreeInfo);
        InitTitle();
        InitVipLabel();
        InitIcon();
        InitBtnInfo();

        onUpdateLeftTimeMap();
    }

    /// <summary>
    /// Unlike Set, this skips the VIP label, icon and InitFreeTime, so EndFreeTime keeps its
    /// previous value.
    /// </summary>
    public void UpdateShopInfo(SShopItemInfo OneInfo, SShopItemInfo TenInfo, SShopItemInfo FreeInfo)
    {
        InitShopItemData(OneInfo, TenInfo, FreeInfo);
        InitTitle(); 
        InitShopPrice(EndFreeTime <= SyncTime.GetSystemTimeLong());
        InitFreeBtn(EndFreeTime <= SyncTime.GetSystemTimeLong());

        onUpdateLeftTimeMap();
    }

    /// <summary>
    /// Matches only against the one-draw item id.
    /// </summary>
    public bool EqualsID(int pID)
    {
        return m_OneInfo.itemID == pID;
    }

    //抽卡数量变动的时候
    public void SetBtnInfo()
    {
        // Shows paid prices, sets EndFreeTime to 0 and disables the free button, whatever the
        // clock says.
        InitShopPrice(false);
        InitFreeTime(false);
        InitFreeBtn(false);
    }

    public void onUpdateFreeShopCardBagBegin(int cardbagID, int isBegin, int leftTime)
    {
        // Events for other card bags are ignored.
        if (m_FreeInfo.itemID != cardbagID)
        {
            return;
        }

        // Stores leftTime as the new last-draw time, which InitFreeTime then adds the period to.
        m_FreeShopItemInfo.lastRanomCardTime = leftTime;

        // When isBegin is 1, the free draw is shown as available at once; any other value
        // recomputes the state from the clock.
        if (isBegin == 1)
        {
            InitShopPrice(true);

            InitFreeTime(true);

            InitFreeBtn(true);

        }
        else
        {
            InitBtnInfo();
        }

        // Lets ShopDrawFreeCard refresh the free-draw count after the change.
        onUpdateLeftTimeMap();

    }

}
