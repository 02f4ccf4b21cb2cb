using UnityEngine;

/// <summary>
/// Fills the stat labels for one card. HP, attack and defence switch to a second localized format
/// that includes the enhancement bonus when it is nonzero. Crit and power always use a single
/// format. Unassigned labels are skipped.
/// </summary>
public class CardPropertiesItem : MonoBehaviour
{
	#region Inspector
	[SerializeField]
	private NGUILabel m_Power; 		//战斗力
	[SerializeField]
	private NGUILabel m_HP; 		//基础血量
	[SerializeField]
	private NGUILabel m_Atk;		//基础攻击	
	[SerializeField]
	private NGUILabel m_Def; 		//基础防御	
	[SerializeField]
	private NGUILabel m_Cri; 		//基础暴击
	#endregion
	private CardInfo m_CardInfo;
	#region unity methord
	void Start()
	{
	}
	#endregion

	#region interface
	public void Set(CardInfo pCardInfo)
	{
		m_CardInfo = pCardInfo;
		Init();
	}
	#endregion


	private void Init()
	{
		if(m_HP != null)
		{
			// With HpEnhance 0 the "tCardHP" format gets only Hp. Otherwise "tCardHP2" gets Hp as
			// {0} and the bonus as {1}.
			if(m_CardInfo.HpEnhance != 0)
			{
				m_HP.text = string.Format( StringLoc.Loc("tCardHP2")  ,m_CardInfo.Hp,m_CardInfo.HpEnhance);
			}
			else
			{
				m_HP.text = string.Format( StringLoc.Loc("tCardHP")  ,m_CardInfo.Hp);
			}
		}
		
		if(m_Atk != null)
		{
			if(m_CardInfo.AtkEnhance != 0)
			{
				m_Atk.text = string.Format( StringLoc.Loc("tCardAtk2")  ,m_CardInfo.Atk,m_CardInfo.AtkEnhance);
			}
			else
			{
				m_Atk.text = string.Format( StringLoc.Loc("tCardAtk")  ,m_CardInfo.Atk);
			}
		}
		
		if(m_Def != null)
		{
			if(m_CardInfo.DefEnhance!= 0)
			{
				m_Def.text = string.Format( StringLoc.Loc("tCardDef2")  ,m_CardInfo.Def,m_CardInfo.DefEnhance);
			}
			else
			{
				m_Def.text = string.Format( StringLoc.Loc("tCardDef")  ,m_CardInfo.Def);
			}
		}
		
		if(m_Cri != null)
		{
			m_Cri.text = string.Format( StringLoc.Loc("tCardCri")  ,m_CardInfo.Cri);
		}
		
		if(m_Power != null)
		{
			m_Power.text = string.Format( StringLoc.Loc("tCardPower")  ,m_CardInfo.Power);
		}
	}
}
