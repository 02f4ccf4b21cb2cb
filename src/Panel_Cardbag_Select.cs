/*
 * Card bag variant that picks cards from a list given by the caller. InitCardData reads the list
 * and selection limit that Set stored, so Set has to run before it. Confirming stores the selected
 * cards' bag slots under a global temp key and returns to the panel named in Set.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_Cardbag_Select : Panel_CardBag
{
	private int SelectMax;
	private List<CardInfo> SelectCardlist;
	/// <summary>
	/// Return panel for both the back and left handlers until Set replaces it.
	/// </summary>
	private string BackPanelName="CardAllTeam_Panel";
	
	protected override void Start() 
	{
        Panel_CardBag_All.CanSell = true;
		base.Start();
	}

	public void Set(int iSelectMax, string sBackPanelName, List<CardInfo> sSelectCardlist)
	{
		SelectMax = iSelectMax;
		BackPanelName = sBackPanelName;
        SelectCardlist = sSelectCardlist;
	}
	
	protected override void InitCardData()
	{
        m_CardList = SelectCardlist;
		m_CardSelect.MaxSelect = SelectMax;
	}
	
	protected override void LeftDelegate(GameObject gObj)
	{
		OnClickLeft();
	}

	protected override void BackDelegate(GameObject gObj)
	{
		PanelManagerCtrl.BringIn(BackPanelName, SwitchType.None);
	}

	private void OnClickLeft()
	{
		vectorInt sslotVec = new vectorInt();
        
		for(int i=0; i<m_SelectCardList.Count; i++)
		{
			sslotVec.Add( m_SelectCardList[i].bagSlot );
		}

		// With nothing selected, an empty vector is stored under the key.
		TempData.GlobalDatas.AddData("CardBagSelect_slotVec", sslotVec);
         
        PanelManagerCtrl.BringIn(BackPanelName, SwitchType.None);
	}
}
