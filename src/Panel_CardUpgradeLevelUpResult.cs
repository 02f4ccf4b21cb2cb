/*
 * Shows a card's level-up result. Set stores the new card, passes the new and old cards to the
 * properties item, then writes the coloured name and level. The close button destroys the dialog
 * named after this object.
 */
using UnityEngine;

public class Panel_CardUpgradeLevelUpResult : MonoBehaviour
{
	[SerializeField]
	private XUIButton m_CloseBtn;
	[SerializeField]
	private CardLevelUpPropertiesItem m_CardLevelUpPropertiesItem;
	[SerializeField]
	private NGUILabel m_CardName;
	
	private CardInfo m_CardInfo;

	void Start()
	{
		m_CloseBtn.AddClickDelegate(CloseDelegate);
	}

	void Init()
	{
		string cardNameColor = PlayerInfoDataTool.GetCardNameColor(m_CardInfo);
		// The colour string is joined into the format string itself, so the name appears only if
		// that string holds the {0} placeholder; {1} takes the level.
		m_CardName.text = string.Format(cardNameColor+"   Lv.{1}", m_CardInfo.CardName, m_CardInfo.Level);
	}

	public void Set(CardInfo pCardInfo, CardInfo oldCardInfo)
	{
		m_CardInfo = pCardInfo;
		m_CardLevelUpPropertiesItem.Set(pCardInfo, oldCardInfo);
		Init();
	}

	void CloseDelegate(GameObject gObj)
	{
		PanelManagerCtrl.DestroyDialog(gameObject.name);
	}
}
