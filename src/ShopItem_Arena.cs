/*
 * Shows one shop entry for the PVP, Boss or LostIsland shop and sends its buy request. Set stores
 * the shop ID, fills the item icon and price from the table chosen by m_Shoptype, and enables the
 * buy button from a bit mask of types. A click records the ID in a static field shared by all
 * entries, so UpdateBuyState only changes the entry that was clicked last.
 */
using UnityEngine;

public class ShopItem_Arena : MonoBehaviour {

	[SerializeField]
	private NGUILabel m_PriceLabel;

	[SerializeField]
	private XUIButton m_BuyBtn;

	[SerializeField]
	private BagShowItem m_BagShowItem;

    public ShopType m_Shoptype = ShopType.PVP;

	private int m_BuyShopID;

	/// <summary>
	/// Shared by every instance and written on each click, so only the entry whose m_BuyShopID
	/// matches reacts in UpdateBuyState.
	/// </summary>
	static private int CurrentBuyID;

	void Start ()
	{
		Init ();
	}

	private void Init ()
	{
		m_BuyBtn.AddClickDelegate (BuyDelegate);
	}

	private void InitInfo ()
	{
		// Set must assign m_BuyShopID first, because GetShopData indexes the shop table with it.
		m_BagShowItem.Set (GetShopData ().ItemID, GetShopData ().Count);

	    if (m_Shoptype == ShopType.PVP)
	    {
	        m_PriceLabel.text = string.Empty + GetShopData().Money + GameEnum.GetMoneyType(3);
	    }
        else if (m_Shoptype == ShopType.Boss)
	    {
	        m_PriceLabel.text = string.Empty + GetShopData().Money + GameEnum.GetMoneyType(4);
	    }
        else if (m_Shoptype == ShopType.LostIsland)
        {
            m_PriceLabel.text = string.Empty + GetShopData().Money + GameEnum.GetMoneyType(5);
        }

	}

	public void InitBuyBtn (int state)
	{
		int type = GetShopData ().Type;

		// Type 1 maps to bit 0 and type 3 to bit 2 (flag 4). With state 5 (bits 0 and 2), types 1
		// and 3 are disabled and type 2 stays enabled.
		int flag = 1 << (type - 1);

		if ((flag & state) == 0) {
			m_BuyBtn.isEnabled = true;
		} else {
			m_BuyBtn.isEnabled = false;
		}
	}

	public void UpdateBuyState (int state)
	{
		if (m_BuyShopID == CurrentBuyID) {

			int type = GetShopData ().Type;

			int flag = 1 << (type - 1);

			// Adds this entry's own bit to the mask, so InitBuyBtn always disables the entry that
			// was just bought.
			int Buyflag = flag | state;

			InitBuyBtn (Buyflag);

		}

	}

	private void BuyDelegate (GameObject gObj)
	{
		if (m_Shoptype == ShopType.PVP)
		{
		    PanelManagerCtrl.ShowWait();

            CurrentBuyID = m_BuyShopID;

            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BuyPvpShopItem(m_BuyShopID));

		}
        else if (m_Shoptype == ShopType.Boss)
        {
            PanelManagerCtrl.ShowWait();

            CurrentBuyID = m_BuyShopID;
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BossShop(BossShopType.BOSSSHOP_COMMON, m_BuyShopID));
        }
        else if (m_Shoptype == ShopType.LostIsland)
        {
            PanelManagerCtrl.ShowWait();

            CurrentBuyID = m_BuyShopID;
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BuyLostShopItem(m_BuyShopID));
        }
	}

	ShopData GetShopData ()
	{
		if (m_Shoptype == ShopType.PVP)
		{
			return DataManager.Instance.ShopPVPData [m_BuyShopID];
		}
        else if (m_Shoptype == ShopType.Boss)
		{
            return DataManager.Instance.ShopBossData[m_BuyShopID];
		}
        else if (m_Shoptype == ShopType.LostIsland)
        {
            return DataManager.Instance.ShopLostIslandData[m_BuyShopID];
        }
		
		// A type with no table here logs an error and still reads from the PVP table.
		Debug.LogError ("Shop Type Error");

		return DataManager.Instance.ShopPVPData [m_BuyShopID];
	}

	public void Set (int pID,int state)
	{
		m_BuyShopID = pID;

		InitInfo ();

		InitBuyBtn (state);
	}

}
