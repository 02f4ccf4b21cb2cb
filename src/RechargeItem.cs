/*
 * Shows one recharge offer. Set looks the id up in ChargeItemData and, only if it is found, fills
 * the labels, icon and tip state and hooks up the buy button, which passes the item's Value to
 * ChargeManager. Month-card items get their own texts, an enabled box collider, and a button
 * enabled only when no days are left; other items show a first-buy reward text. The menu's
 * charge-OK and month-card events rerun the tip and month-card parts, so the item stays current
 * after a purchase.
 */
using UnityEngine;

public class RechargeItem : MonoBehaviour
{
    [SerializeField]
    private BoxCollider m_Box;

    [SerializeField]
    private GameObject m_TipsObj;

    [SerializeField]
    private GameObject m_Obj;

    [SerializeField]
    private NGUITexture m_Icon;

    [SerializeField]
    private NGUILabel m_PriceLabel;

    [SerializeField]
    private NGUILabel m_BuyGoldLabel;

    [SerializeField]
    private NGUILabel m_BuyTips;

    [SerializeField]
    private XUIButton m_BuyButton;

    private ChargeItemData m_ChargeItemData;

    private int m_RechargeID;

	// Use this for initialization
	void Start () {
        // Both handlers are removed again in OnDestroy.
        MenuObject.Instance.onChargeOK += InitBuyState;
        MenuObject.Instance.onUpdateMonthCardLeftDay += onUpdateMonthCardLeftDay;
	}

    void OnDestroy()
    {
        MenuObject.Instance.onChargeOK -= InitBuyState;
        MenuObject.Instance.onUpdateMonthCardLeftDay -= onUpdateMonthCardLeftDay;
    }

    /// <summary>
    /// An unknown id leaves the item unfilled and the button without a handler.
    /// </summary>
    public void Set(int pRechargeID)
    {
        m_RechargeID = pRechargeID;
        if (DataManager.Instance.ChargeItemData.ContainsKey(m_RechargeID))
        {
            m_ChargeItemData = DataManager.Instance.ChargeItemData[m_RechargeID];
            Init();
            m_BuyButton.AddClickDelegate(BuyButtonDelegate);
        }
    }

    private void InitBuyState()
    {
        // The tip is hidden once firstRechardData holds this item's Value; the lookup uses Value,
        // not the recharge id.
        if (PlayerInfomation.Instance.firstRechardData.ContainsKey(
            DataManager.Instance.ChargeItemData[m_RechargeID].Value))
        {
            NGUITools.SetActive(m_TipsObj, false);  
        }
        else
        {
            NGUITools.SetActive(m_TipsObj, true);
        }
    }

    private void onUpdateMonthCardLeftDay()
    {
        if (m_ChargeItemData.IsMonthCard)
        {
            // A value of -1 or below uses the no-card text. Values of 5 or 0 show the days text
            // with that number, but only 0 or below enables the button: 5 disables it, while 0 and
            // -1 enable it.
            if (PlayerInfomation.Instance.MonthCardLeftDay <= -1)
            {
                m_BuyTips.text = string.Format(StringLoc.Loc("UI_NomouthCardLeftDay"));
            }
            else
            {
                m_BuyTips.text = string.Format(StringLoc.Loc("UI_mouthCardLeftDay"), PlayerInfomation.Instance.MonthCardLeftDay);
            }

            if (PlayerInfomation.Instance.MonthCardLeftDay <= 0)
            {
                m_BuyButton.isEnabled = true;
            }
            else
            {
                m_BuyButton.isEnabled = false;
            }
        }
    }

    /// <summary>
    /// InitInfo runs before onUpdateMonthCardLeftDay, so for month cards the days text replaces the
    /// generic tip that InitInfo wrote.
    /// </summary>
    private void Init()
    {
        InitBuyState();
        InitInfo();
        LoadIcon();
        onUpdateMonthCardLeftDay();
    }

    private void InitInfo()
    {
        m_PriceLabel.text = string.Format(StringLoc.Loc("UI_RechargePrice"), m_ChargeItemData.Price);
        if (m_ChargeItemData.IsMonthCard)
        {
            m_Box.enabled = true;
            m_BuyTips.text = string.Format(StringLoc.Loc("UI_mouthCardTips"));
            m_BuyGoldLabel.text = string.Format(StringLoc.Loc("UI_mouthCardRechargeGold"));
        }
        else
        {
            m_Box.enabled = false;
            m_BuyTips.text = string.Format(StringLoc.Loc("UI_FirstBuyReward"));
            m_BuyGoldLabel.text = string.Format(StringLoc.Loc("UI_RechargeGold"), m_ChargeItemData.Value);
        }
    }

    private void LoadIcon()
    {
        // The icon name is the recharge id padded to two digits: id 3 gives "Gold_03" and id 12
        // gives "Gold_12".
        ResourceManager.LoadTexture(m_Icon, string.Format("Gold_{0:00}", m_RechargeID));
    }

    private void BuyButtonDelegate(GameObject gObj)
    {
        // Charges the item's Value, not m_RechargeID.
        ChargeManager.Instance.Charge(DataManager.Instance.ChargeItemData[m_RechargeID].Value);
    }

    public void ShowBg(bool flag)
    {
        NGUITools.SetActive(m_Obj, flag);
    }
}
