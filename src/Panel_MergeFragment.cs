/*
 * Shows one card or equipment item, picked by bag type and slot. The summon button sends the
 * matching split-compose request to the server. Set stores the type and slot and starts InitInfo.
 * Either acknowledgement event closes the dialog; both handlers are added in Start and removed in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections;
using IUnityEvent;

public class Panel_MergeFragment : MonoBehaviour {

	[SerializeField]
	private XUIButton m_CloseBtn;

	[SerializeField]
	private XUIButton m_SummonBtn;

	[SerializeField]
	private BagShowItem m_BagShowItem;


	private int m_BagTye;
	private int m_ItemSlot;

	void Start()
	{
		MenuObject.Instance.onsplitComposeCardAck += new MenuObject.on_splitComposeCardAck( onsplitComposeCardAck );
		MenuObject.Instance.onsplitComposeAck += new MenuObject.on_splitComposeAck( onsplitComposeAck );
		
		Init();
	}

	void OnDestroy()
	{
		MenuObject.Instance.onsplitComposeCardAck -= new MenuObject.on_splitComposeCardAck( onsplitComposeCardAck );
		MenuObject.Instance.onsplitComposeAck -= new MenuObject.on_splitComposeAck( onsplitComposeAck );
	}

	void Init()
	{
		m_CloseBtn.AddClickDelegate( CloseDelegate );

		m_SummonBtn.AddClickDelegate( SummonDelegate );
	}

	IEnumerator InitInfo()
	{
		// Waits two frames before reading the bag data and filling the item view.
		yield return null;
		yield return null;
		// Any type other than BAG_CARD reads the equipment bag, using the slot as the index.
		if (m_BagTye == GameEnum.BAG_CARD) {
						int tmpID = PlayerInfomation.Instance.CardData [m_ItemSlot].ID;
						m_BagShowItem.Set (tmpID, 1);
				} else {
			int tmpID = PlayerInfomation.Instance.EquipmentBagData[m_ItemSlot].ID;
						m_BagShowItem.Set (tmpID, 1);
				}
	}

	/// <summary>
	/// 设置当前需要拆解的物品
	/// </summary>
	/// <param name="bagType">物品类型:0./1.</param>
	/// <param name="Slot">Slot.</param>
	public void Set(int bagType, int Slot){
		m_BagTye = bagType;
		m_ItemSlot = Slot;
		StartCoroutine(InitInfo());
	}

	void CloseDelegate( GameObject gObj ){
		ClosePanel();
	}

	void ClosePanel()
	{
		PanelManagerCtrl.DestroyDialog(name);
	}

	void SummonDelegate( GameObject gObj )
	{
		// Card and equipment use different requests; any other bag type sends nothing and shows no
		// wait overlay.
		if (m_BagTye == GameEnum.BAG_CARD) {
			//如果是卡片
						PanelManagerCtrl.ShowWait ();
						byte uBagType = (byte)m_BagTye;
						uint uSlot = (uint)m_ItemSlot;
						Debug.LogError("slot:"+uSlot);
						CS_Main.Instance.g_commModule.SendMessageByGameProtocol( ProtocolGame_SendRequest.splitComposeCardReq( uBagType, uSlot ) );
				} else if (m_BagTye == GameEnum.BAG_EQUIPMENT) {
						//如果是装备
						PanelManagerCtrl.ShowWait ();
						byte uBagType = (byte)m_BagTye;
						uint uSlot = (uint)m_ItemSlot;
						Debug.LogError("slot:"+uSlot+"bagID:"+uBagType);
						CS_Main.Instance.g_commModule.SendMessageByGameProtocol( ProtocolGame_SendRequest.splitComposeReq( uBagType, uSlot ) );
				}
	}

	/// <summary>
	/// Both acknowledgements only close the dialog; their arguments are not used.
	/// </summary>
	void onsplitComposeCardAck( byte bagID, uint slot, uint newSlot )
	{
		ClosePanel();
	}
	
	void onsplitComposeAck( byte bagID, uint slot )
	{
			//背包界面需要动态更新,没有做协议,强制关闭界面
		ClosePanel();
	}
}
