/*
 * Shows a card's experience state: a level label, a "current/needed" text, a bar for current
 * progress and a second bar previewing progress once the material cards are fed in. Set stores the
 * card, clears every widget, redraws them from the card, then sums experience from the material
 * IDs. PlayAnimation starts a coroutine that moves a level-plus-fraction value from the stored
 * card to the upgraded card over a real-time duration, counting the added-experience label down as
 * it goes. When the time is up the coroutine calls Set with the new card, so the stored card must
 * come from an earlier Set.
 */
using System;
using UnityEngine;
using System.Collections;

public class CardExpItem : MonoBehaviour
{
#region Inspector
	[SerializeField]
	private NGUILabel m_CurrentExp; //当前经验
	[SerializeField]
	private NGUILabel m_CardLevel;  //卡牌等级
	[SerializeField]
	private NGUILabel m_AddExp;     //增加的经验
	[SerializeField]
	private NGUISlider m_AddExpSlider;  //增加经验的条
	
	[SerializeField]
	private NGUISlider m_CurrentExpSlider;  //当前经验的条
#endregion

	/// <summary>
	/// Card being displayed. It is also the starting point of the animation, which replaces it
	/// through Set when it finishes.
	/// </summary>
	private CardInfo m_CardInfo;//传入一张卡
	/// <summary>
	/// Total added experience, kept so the animation can count the "added" label down from it to
	/// zero.
	/// </summary>
	private int m_AddTotalExp = 0;//增加的总共经验
	/// <summary>
	/// Material experience summed by the latest InitAddExp. It is 0 after an empty list, but only
	/// if the card and the add-exp bar both exist.
	/// </summary>
	public int ClientAddTotalExp = 0; // 增加经验的总值

#region unity methord
	void Start()
	{

	}


#endregion

#region interface
	
	//@param pCardInfo 被升级的那张卡
	//@param pList所有材料的ID列表
	public void Set(CardInfo pCardInfo,vectorInt pList)
	{
		m_CardInfo = pCardInfo;
		// The card must be assigned before Init, because InitInfo reads its EXP, NeedExp and
		// Level.
		Init();
		// Runs after Init so the preview bar value it sets is not cleared by ResetExp.
		InitAddExp(pList);
	}
#endregion

	void Update()
	{
	}



	//重置经验1清零
	private void ResetExp()
	{
		if(m_AddExpSlider != null)
		{
			m_AddExpSlider.sliderValue = 0;
		}
		if(m_CurrentExpSlider != null)
		{
			m_CurrentExpSlider.sliderValue = 0; 
		}
		if(m_CurrentExp!= null)
		{
			m_CurrentExp.text = "0/0";
		}
		if(m_CardLevel!= null)
		{
			m_CardLevel.text = string.Empty;
		}
		if(m_AddExp!= null)
		{
			m_AddExp.text = string.Empty;
		}
	}

	private void Init()
	{
		ResetExp();
		InitInfo();
		InitExp();
	}
	//重置经验2刷新文本内容
	private void InitInfo()
	{
		InitExpInfo(m_CardInfo.EXP,m_CardInfo.NeedExp);
		InitLevel(m_CardInfo.Level);

	}

	//初始化经验数据
	private void InitExpInfo(int pL,int pR)
	{
		if (m_CurrentExp != null) 
		{
			m_CurrentExp.text=string.Format("{0}/{1}",pL,pR);
		}
	}
	//初始化等级数据
	private void InitLevel(int pLevel)
	{
		if (m_CardLevel != null) 
		{
			m_CardLevel.text = string.Format(StringLoc.Loc("UI_Level"), pLevel);
		}
	}

	//进度条
	private void InitExp()
	{
		if (m_CardInfo != null && m_CurrentExpSlider != null) 
		{
			// Example: EXP 30 of NeedExp 120 gives a bar value of 0.25.
			m_CurrentExpSlider.sliderValue = (float)m_CardInfo.EXP / m_CardInfo.NeedExp;
		}
	}

	private void InitAddExpNum(int pAddexp)
	{
		m_AddExp.text = string.Format(StringLoc.Loc("tAddExp"),pAddexp);
	}
	//初始化添加经验进度
	private void  InitAddExp(vectorInt pList)
	{
		if (m_CardInfo != null && m_AddExpSlider != null) 
		{
			int tAddexp=0;
			// Each ID is looked up in the player's card data. Only cards whose Data.Type is 1 add
			// to the sum, and what they add is their Data.HP value.
			for (int i = 0; i < pList.Count; i++) 
			{
				CardInfo info = PlayerInfomation.Instance.CardData[pList[i]];
				if(info.Data.Type == 1){
					tAddexp += info.Data.HP;
				}
			}

			// The preview bar tops out at full. With EXP 100 of 120, adding 50 gives 150 ≥ 120, so
			// the bar is set to 1. Adding 10 gives 110/120, about 0.92.
			if ((tAddexp+m_CardInfo.EXP) >= m_CardInfo.NeedExp) 
			{
				m_AddExpSlider.sliderValue = 1;
			}
			else
			{
				m_AddExpSlider.sliderValue = (float)(tAddexp+m_CardInfo.EXP ) / m_CardInfo.NeedExp;
			}
			ClientAddTotalExp = tAddexp;
			InitAddExpNum(tAddexp);
		}
	}
#region api
	/// <summary>
	/// 播放经验增加动画
	/// </summary>
	/// <param name="pCardInfo">卡片信息</param>
	/// <param name="flyTime">持续时间</param>
	/// <param name="totalExp">增加的总经验</param>
	public void PlayAnimation(CardInfo pCardInfo, float flyTime,float totalExp)
	{
		//pCardInfo为经验增加过后信息
		m_AddTotalExp = (int)totalExp;
		m_AddExpSlider.sliderValue = 0;
		this.StartCoroutine(AnimationExp(pCardInfo,flyTime));
	}

	private IEnumerator AnimationExp(CardInfo pCardInfo, float flyTime)
	{
		// Waits one frame before the start time is sampled.
		yield return null;
		float tmpStartTime = Time.realtimeSinceStartup;
		float tNextTime = Time.realtimeSinceStartup;
		float tmpAddTime = 0;
		
		// Level and progress are packed into one number: level 5 at 60/120 is 5.5, and level 7 at
		// 30/120 is 7.25. The animation then sweeps AddexpValue = 1.75 across flyTime.
		float oldExp = m_CardInfo.Level+ (float)m_CardInfo.EXP/m_CardInfo.NeedExp;
		float newExp = pCardInfo.Level + (float)pCardInfo.EXP/pCardInfo.NeedExp;
		
		float AddexpValue = newExp - oldExp;
		while (Time.realtimeSinceStartup - tmpStartTime <= flyTime) 
		{
			// Elapsed time is clamped to flyTime. tNextTime is only refreshed after each yield, so
			// the first pass draws elapsed 0.
			tmpAddTime = tNextTime - tmpStartTime>= flyTime ? flyTime :tNextTime - tmpStartTime;
			float tmpAdd = tmpAddTime * AddexpValue/flyTime;
	
			tmpAdd += oldExp;
			InitLevel((int)tmpAdd);

			// Counts down linearly. With a total of 300, the label reads 150 halfway through and 0
			// at the end.
			InitAddExpNum((int)(m_AddTotalExp * (flyTime-tmpAddTime)/flyTime));

			int tmpIntAdd = (int)tmpAdd;
			// The integer part is the level and the fractional part fills the bar. ExpData at that
			// level gives the denominator: 6.5 with ExpData[6] = 200 shows "100/200".
			float  tmpsliderValue = tmpAdd - tmpIntAdd;
			m_CurrentExpSlider.sliderValue = tmpsliderValue;
			InitExpInfo((int)(tmpsliderValue * DataManager.Instance.ExpData[(int)tmpAdd]),DataManager.Instance.ExpData[(int)tmpAdd]);
	
			yield return null;
			tNextTime = Time.realtimeSinceStartup;
		}
	
		// Redraws the final state with an empty material list and makes the upgraded card the new
		// starting point.
		Set(pCardInfo, new vectorInt());
	}
#endregion
}
