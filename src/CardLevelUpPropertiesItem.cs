/*
 * Shows a card's new base stats after levelling up, each paired with its gain over the old card.
 * Set needs both cards. Each stat pair is written only when its base label exists.
 */
using UnityEngine;

public class CardLevelUpPropertiesItem : MonoBehaviour
{
	#region Inspector
	[SerializeField]
	private NGUILabel m_HP; 		//基础血量
	[SerializeField]
	private NGUILabel m_Atk;		//基础攻击	
	[SerializeField]
	private NGUILabel m_Def; 		//基础防御	
	[SerializeField]
	private NGUILabel m_Cri; 		//基础暴击	

	[SerializeField]
	private NGUILabel m_AddHP; 		//增加血
	[SerializeField]
	private NGUILabel m_AddAtk;		//增加攻击	
	[SerializeField]
	private NGUILabel m_AddDef; 	//增加防御	
	[SerializeField]
	private NGUILabel m_AddCri; 	//增加暴击
	#endregion
	private CardInfo m_CardInfo;    //新卡牌信息
	private CardInfo m_OldCardInfo; //老卡牌信息
	#region unity methord
	void Start()
	{
	}
	#endregion

	#region interface
	public void Set(CardInfo pCardInfo,CardInfo oldCardInfo)
	{
		m_CardInfo = pCardInfo;
		m_OldCardInfo = oldCardInfo;
		Init();
	}
	#endregion


	private void Init()
	{
		if(m_HP != null)
		{
			m_HP.text = string.Format("+{0}",m_CardInfo.Hp);
			// Gain is new minus old, with "+" always prepended.
			m_AddHP.text = "+"+(m_CardInfo.Hp -m_OldCardInfo.Hp).ToString();
		}
		
		if(m_Atk != null)
		{
			m_Atk.text = string.Format("+{0}", m_CardInfo.Atk);
			m_AddAtk.text = "+"+(m_CardInfo.Atk -m_OldCardInfo.Atk).ToString();
		}
		
		if(m_Def != null)
		{
			m_Def.text = string.Format("+{0}", m_CardInfo.Def);
			m_AddDef.text = "+"+(m_CardInfo.Def -m_OldCardInfo.Def).ToString();
		}

		if(m_Cri != null)
		{
			m_Cri.text = string.Format("+{0}", m_CardInfo.Cri);
			// Crit is scaled by 10000 and truncated to an int before subtracting, so the gain
			// keeps at most four decimals. For example, 0.15 versus 0.125 gives 1500 − 1250 = 250,
			// shown as +0.025.
			float tbefore = ((int)(m_CardInfo.Cri*10000) -(int)(m_OldCardInfo.Cri*10000))/(10000.0f);
			m_AddCri.text = "+"+tbefore.ToString();
		}

	}
}
