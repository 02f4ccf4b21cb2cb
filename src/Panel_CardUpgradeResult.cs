/*
 * Shows a card's Hp, Atk and Def before and after an upgrade. Set takes the pre-upgrade card and
 * looks up the current card in the player's card data by its bag slot. It then writes the old and
 * new values side by side, with the name taken from the static card table by ID.
 */
using UnityEngine;

public class Panel_CardUpgradeResult : MonoBehaviour
{
	[SerializeField]
	private NGUILabel m_NameText;
	[SerializeField]
	private NGUILabel m_PrevHp;
	[SerializeField]
	private NGUILabel m_PrevAtk;
	[SerializeField]
	private NGUILabel m_PrevDef;
	[SerializeField]
	private NGUILabel m_CurHp;
	[SerializeField]
	private NGUILabel m_CurAtk;
	[SerializeField]
	private NGUILabel m_CurDef;
	
	// Card infomation
	private CardInfo m_CardInfo;

	void Start()
	{
		
	}

	public void Set(CardInfo cardInfo)
	{
		CardInfo newCardInfo = null;
		// The lookup is by bagSlot, so the player's card data must already hold the updated card
		// in that slot when Set runs.
		newCardInfo = PlayerInfomation.Instance.CardData[cardInfo.bagSlot];
		m_CardInfo = newCardInfo;
		m_NameText.text = DataManager.Instance.CardData[cardInfo.ID].Name;
		m_PrevHp.text = (cardInfo.Hp).ToString();
		m_CurHp.text = newCardInfo.Hp.ToString();
		m_PrevAtk.text = (cardInfo.Atk).ToString();
		m_CurAtk.text = newCardInfo.Atk.ToString();
		m_PrevDef.text = (cardInfo.Def).ToString();
		m_CurDef.text = newCardInfo.Def.ToString();

	}

	void ClickDelegate(GameObject obj)
	{

	}
}
