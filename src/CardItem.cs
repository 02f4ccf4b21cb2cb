/*
 * Card thumbnail showing an icon, the level as digit sprites, rarity sprites or a fragment marker.
 * Either Set overload stores Info and ID and then draws. Drawing loads the icon, and for a
 * fragment it stops after toggling the fragment object, leaving level and rarity undrawn.
 * MakeDesaturate greys out every child texture, and HideLevel hides the level object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardItem : MonoBehaviour
{

#region Inspector
	[SerializeField]
	private NGUILabel m_RarityNum; //稀有度数字
	
	[SerializeField]
	private List<NGUISprite> m_RarityList; //卡牌稀有的等级
	
	[SerializeField]
	private NGUITexture m_CardIcon; // 卡牌
	
	[SerializeField]
	private List<NGUISprite> m_Level; // 卡级

	[SerializeField]
	private GameObject m_ObjRarity; // 稀有度

	[SerializeField]
	private GameObject m_FragmentObj;// 碎片

	[SerializeField]
	private GameObject m_LevelObj;	// 卡级
#endregion

	public int ID; // Card 的ID
	/// <summary>
	/// Assigned only by Set.
	/// </summary>
	public CardInfo Info { get; private set;} //CardInfo
#region unity methord
	void Start()
	{
	}

#endregion

#region interface
	// 卡片ID
	public void Set(CardInfo cardInfo)
	{
		Info = cardInfo;
		ID = Info.ID;
		Init();
	}

	public void Set(int pID)
	{
		// Builds a fresh CardInfo from the ID alone.
		Set(new CardInfo(pID));
	}
#endregion


	//设置颜色到贴图
	public void MakeDesaturate()
	{
		NGUITexture[] tTexture = transform.GetComponentsInChildren<NGUITexture>();
		foreach(var temp in tTexture)
		{
			// Looks the shader up by name and applies it to all child NGUITextures, including the
			// icon.
			temp.shader = Shader.Find("Unlit/Transparent Colored Desaturate");
		}
	}


#region private methord
	// 初始化界面
	private void Init()
	{
		InitLoadIcon( );
		if(ShowFragment())
		{
			return;
		}

		InitLevel();
		InitRarity();
	}

	private bool  ShowFragment()
	{
		// When any of the three objects is missing, nothing is toggled, but the fragment flag is
		// still returned so Init can stop early.
		if(m_LevelObj == null || m_ObjRarity == null ||m_FragmentObj == null)
		{
			return  Info.IsFragment;
		}

		if(Info.IsFragment)
		{
			NGUITools.SetActive(m_LevelObj,false);
			NGUITools.SetActive(m_ObjRarity,false);
			NGUITools.SetActive(m_FragmentObj,true);
		}
		else
		{
			NGUITools.SetActive(m_LevelObj,true);
			NGUITools.SetActive(m_ObjRarity,true);
			NGUITools.SetActive(m_FragmentObj,false);
		}

		return  Info.IsFragment;
	}

	private void InitLevel()
	{
		// Needs three sprites; with fewer, the level display is left as it is.
		if(m_Level.Count < 3)
		{
			return;
		}

		int tmpLevel = Info.Level;

		// Below 10, sprite 0 holds the digit and sprite 1 holds "lv". At 10 and above, level 23
		// puts 3 in sprite 0, 2 in sprite 1 and "lv" in sprite 2. Each sprite is shifted left by
		// the previous sprite's localScale.x.
		if(tmpLevel < 10)
		{
			NGUITools.SetActive( m_Level[0].gameObject,true);
			NGUITools.SetActive( m_Level[1].gameObject,true);
			NGUITools.SetActive(m_Level[2].gameObject,false);

			int tLeft = tmpLevel;
			m_Level[0].spriteName = tLeft.ToString();
			m_Level[0].MakePixelPerfect();
			m_Level[1].spriteName = "lv";
			m_Level[1].MakePixelPerfect();  

			m_Level[1].transform.localPosition = new Vector3(-m_Level[0].transform.localScale.x + m_Level[0].transform.localPosition.x,0,-2);
	
		}else{
			NGUITools.SetActive( m_Level[0].gameObject,true);
			NGUITools.SetActive( m_Level[1].gameObject,true);
			NGUITools.SetActive(m_Level[2].gameObject,true);

			int tLeft = tmpLevel%10;
			int tRight = tmpLevel/10;

			m_Level[0].spriteName = tLeft.ToString();
			m_Level[0].MakePixelPerfect();
			m_Level[1].spriteName = tRight.ToString();
			m_Level[1].MakePixelPerfect();
			m_Level[1].transform.localPosition = new Vector3(-m_Level[0].transform.localScale.x + m_Level[0].transform.localPosition.x,0,-2);
	
			m_Level[2].spriteName = "lv";
			m_Level[2].MakePixelPerfect();
			m_Level[2].transform.localPosition = new Vector3(m_Level[1].transform.localPosition.x -  m_Level[1].transform.localScale.x ,0,-2);
	

		}

	}

	//加载icon
	private void  InitLoadIcon()
	{
		PlayerInfoDataTool.LoadCardIcon(Info, m_CardIcon);
	}
	
	//初始化卡牌稀有度
	private void InitRarity()
	{
		if(m_ObjRarity == null)
		{
			return ;
		}
		CardData tCarddata = Info.Data;
		int rarityNum = tCarddata.EvolveNum;
		// Maps EvolveNum onto a cycle of six: 1 → 0 (hidden), 4 → 3, 7 → 0 (hidden), 9 → 2.
		int temprarityNum = (rarityNum -1)%6;

		if( tCarddata.Rarity < 2 ||rarityNum == 0 || temprarityNum == 0)
		{
			NGUITools.SetActive(m_ObjRarity,false);
		}
		else
		{
			NGUITools.SetActive(m_ObjRarity,true);
			var tmpRarity = tCarddata.Rarity;
			if(m_RarityNum != null)
			{
				m_RarityNum.text = temprarityNum.ToString();
			}
			for(int i =  0,ilen=m_RarityList.Count; i < ilen; ++ i)
			{
				// The last sprite gets the "qianghua_" badge for the rarity. The others get rarity
				// + "xing_" + step, so rarity 3 at step 2 gives "3xing_2".
				if(i == ilen - 1)
				{
					m_RarityList[i].spriteName = "qianghua_" +tCarddata.Rarity;
					m_RarityList[i].MakePixelPerfect();
				}
				else
				{
					m_RarityList[i].spriteName = tmpRarity + "xing_"+ temprarityNum ;
					m_RarityList[i].MakePixelPerfect();
				}
			}
		}
	}

	public void HideLevel()
	{
		NGUITools.SetActive(m_LevelObj,false);
	}
	

#endregion

}
