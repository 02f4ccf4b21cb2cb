/*
 * Card bag dialog for PvP team swapping. It lists only cards that can battle, allows a single
 * selection, and refreshes every item's selection state when a card is linked to or unequipped
 * from a team array. It also finds listed items by bag slot and starts move animations through
 * PlayMoveTo. The left and right buttons both destroy the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_PVPCardTeamSwap : Panel_CardBag
{
	[SerializeField]
	private PlayMoveTo m_PlayMoveTo;

	protected override void Start()
	{
		// Subscribed before base.Start runs, and removed in OnDestroy before base.OnDestroy.
		MenuObject.Instance.onlinktoCardArray += onlinktoCardArray;
		MenuObject.Instance.onUnEquipCardArrayResult += onUnEquipCardArrayResult;
		base.Start();
	}

	protected override void OnDestroy()
	{
		MenuObject.Instance.onlinktoCardArray -= onlinktoCardArray;
		MenuObject.Instance.onUnEquipCardArrayResult -= onUnEquipCardArrayResult;
		base.OnDestroy();
	}

	protected override void InitCardData ()
	{
		m_CardList = PlayerInfoDataTool.CanBattleCards();
		m_CardSelect.MaxSelect = 1;
	}
	
	protected override void LeftDelegate (GameObject gObj)
	{
		PanelManagerCtrl.DestroyDialog("PVPCardTeamSwap_Dlg");
	}
	
	protected override void CenterDelegate (GameObject gObj)
	{

	}
	
	protected override void RightDelegate (GameObject gObj)
	{
		PanelManagerCtrl.DestroyDialog("PVPCardTeamSwap_Dlg");
	}

	void onlinktoCardArray(int pteamID)
	{
		// The team ID is ignored and every item refreshes its selection, which is why the unequip
		// handler can pass 0.
		for (int i = 0, imax = m_CardSelect.GetAllItem().Count; i < imax; i++)
		{
			DeckItem_Select item = m_CardSelect.GetAllItem()[i];
			item.UpdateSelect();
		}
	}

    void onUnEquipCardArrayResult()
    {
        onlinktoCardArray(0);
    }

	public void PlayMoveTo(Cardholder pPrefab)
	{
		m_PlayMoveTo.StartMoveTo(pPrefab);
	}

	public void PlayMoveTo1(GameObject tObj, int TeamID, CardInfo pCardInfo)
	{
		// GetDeckCardObj returns null when no listed card has this slot, and that null goes to
		// StartMoveTo1 unchanged.
		DeckItem_Select tDeckItem_Select = GetDeckCardObj(pCardInfo.bagSlot);
		m_PlayMoveTo.StartMoveTo1(tObj, tDeckItem_Select, TeamID, pCardInfo);
	}

	/// <summary>
	/// Searches linearly by bag slot. The first match wins, and null comes back when nothing
	/// matches.
	/// </summary>
	public GameObject GetCardObj(int cardSlot)
	{
		List<DeckItem_Select> tlist = m_CardSelect.GetAllItem();
		for (int i = 0; i < tlist.Count; i++)
		{
			if (tlist[i].Card.Info.bagSlot == cardSlot)
			{
				return tlist[i].gameObject;
			}
		}
		return null;
	}

	public DeckItem_Select GetDeckCardObj(int cardSlot)
	{
		List<DeckItem_Select> tlist = m_CardSelect.GetAllItem();
		for (int i = 0; i < tlist.Count; i++)
		{
			if (tlist[i].Card.Info.bagSlot == cardSlot)
			{
				return tlist[i];
			}
		}
		return null;
	}

}
