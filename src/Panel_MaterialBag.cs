/*
 * Lists every item in the player's bank bag as grid entries and closes back to the card team
 * panel. Start registers the back handler with InputManager and hides the bottom bar; OnDestroy
 * undoes both.
 */
using UnityEngine;
using System.Collections.Generic;
using IUnityEvent;

public class Panel_MaterialBag : MonoBehaviour
{
	[SerializeField]
	private NGUIGrid m_Grid;
	[SerializeField]
	private BagShowItem m_PrefabItem;
	[SerializeField]
	private XUIButton m_BackBtn;

	void Start()
	{
		InputManager.Instance.Register( new InputManager.voidDelegate(BackDelegate));
		Init();
	}

	void OnDestroy()
	{
		// A new delegate for the same method and target compares equal, so this removes the one
		// registered in Start.
		InputManager.Instance.UnRegister( new InputManager.voidDelegate(BackDelegate));
		Panel_Top.Instance.ShowBottom(true);
	}

	void Init()
	{
		Panel_Top.Instance.ShowBottom(false);
		m_BackBtn.AddClickDelegate( BackDelegate );

		CreateItem ();
	}

	private void BackDelegate(GameObject gObj)
	{
		BackDelegate();
	}

	private void BackDelegate()
	{
		PanelManagerCtrl.DestroyDialog(name);
		PanelManagerCtrl.GetPanelComponent<Panel_CardAllTeam>("CardAllTeam_Panel").ShowPanel(true);
	}

	public void CreateItem()
	{		
		foreach( KeyValuePair<int,BankItem> keyvalue in PlayerInfomation.Instance.BankBagData.BagData)
		{
			int tItemID = keyvalue.Key;
			int tItemNum = PlayerInfomation.Instance.BankBagData.GetNum( tItemID );
			GameObject tObject = NGUITools.AddChild(m_Grid.gameObject, m_PrefabItem.gameObject);

			// Lets a drag on an item scroll the enclosing panel.
			tObject.AddComponent<NGUIDragPanelContents>();
			BagShowItem tBagShowItem = tObject.GetComponent<BagShowItem>();
			tBagShowItem.Set( tItemID, tItemNum );
		}
		
		m_Grid.Reposition();
	}
}
