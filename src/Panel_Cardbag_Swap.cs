/*
 * Card bag variant that lists only battle-ready cards and allows one selection, for swapping cards
 * into teams. Start subscribes to the menu's link and unequip events and OnDestroy removes them;
 * when either event fires, every item refreshes its selection state. The left button closes the
 * swap dialog and has the all-team panel show its team details. PlayMoveTo1 finds the bag item by
 * the card's slot and hands it, with the target object, to the move animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_Cardbag_Swap : Panel_CardBag 
{
	[SerializeField]
	private PlayMoveTo m_PlayMoveTo;

	protected override void Start()
	{
		// These subscriptions pair with the removals in OnDestroy; without the removals the menu
		// singleton would keep calling into a destroyed panel.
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
	
	protected override void InitCardData()
	{
		m_CardList = PlayerInfoDataTool.CanBattleCards();;
		m_CardSelect.MaxSelect = 1;
	}
	
	protected override void LeftDelegate(GameObject gObj)
	{
        PanelManagerCtrl.DestroyDialog("CardTeamSwap_Dlg");
        PanelManagerCtrl.GetPanelComponent<Panel_CardAllTeam >( "CardAllTeam_Panel").ShowCardTeamDetails();
	}

	protected override void BackDelegate(GameObject gObj)
	{

	}
		
	void onlinktoCardArray(int pTeamID)
	{
		for (int i = 0, max = m_CardSelect.GetAllItem().Count; i < max; ++i)
		{
			DeckItem_Select cardItem = m_CardSelect.GetAllItem()[i];
			cardItem.UpdateSelect();
		}
	}

	void onUnEquipCardArrayResult()
	{

		for (int i = 0, max = m_CardSelect.GetAllItem().Count; i < max; ++i)
		{
			DeckItem_Select cardItem = m_CardSelect.GetAllItem()[i];
			cardItem.UpdateSelect();
		}
	}

	public void PlayMoveTo(Cardholder pPrefab)
	{
		m_PlayMoveTo.StartMoveTo(pPrefab);
	}

	public void PlayMoveTo1(GameObject tObj, int TeamID, CardInfo pCardInfo)
	{
		// Null when no listed item has this bag slot, and that null is passed on to the animation.
		DeckItem_Select cardItem = GetDeckCardObj(pCardInfo.bagSlot);
		m_PlayMoveTo.StartMoveTo1(tObj, cardItem, TeamID, pCardInfo);
	}

	public GameObject GetCardObj(int cardSlot)
	{
		
		List<DeckItem_Select> cards = m_CardSelect.GetAllItem();
		for(int i = 0; i < cards.Count; i++)
		{
			// Linear scan that returns the first item whose card has the slot, or null after the
			// loop if none matches.
			if(cards[i].Card.Info.bagSlot == cardSlot)
			{
				return cards[i].gameObject;
			}
		}
		return null;
	}

	public DeckItem_Select GetDeckCardObj(int cardSlot)
	{
		
		List<DeckItem_Select> cards = m_CardSelect.GetAllItem();
		for(int i = 0; i < cards.Count; i++)
		{
			if(cards[i].Card.Info.bagSlot == cardSlot)
			{
				return cards[i];
			}
		}
		return null;
	}
}
