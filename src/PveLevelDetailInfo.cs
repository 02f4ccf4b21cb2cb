/*
 * Fills the detail panel for one PVE level with its name, Hope value, remaining attacks, drop
 * preview and earned stars, and handles buying extra attempts. Set stores the map ID and then Init
 * runs the fill methods. Later, MenuObject events refresh the attack count or reopen the purchase
 * prompt. Both the add button and onPVEMaxCountShowPopUp go to Vip, which checks the VIP purchase
 * cap, finds the next price and shows a confirmation. Choosing OK sends ResetPveMapCount and shows
 * a wait indicator.
 */
using UnityEngine;
using System.Collections.Generic;

public class PveLevelDetailInfo : MonoBehaviour
{
	[SerializeField]
	private GameObject 			AttackObj;
	[SerializeField]
	private NGUILabel 			m_DropMoney;
	
	[SerializeField]
	private List<BagShowItem> 	m_bagItemList;

	[SerializeField]
	private List<NGUISprite> 	m_StartList;
	
	[SerializeField]
	private NGUILabel 			m_DeckAtkLab;

    [SerializeField]
	private NGUILabel 			m_MapName;
	
	[SerializeField]
	private NGUILabel 			m_AttackNumLab;
	
	[SerializeField]
	private NGUILabel 			m_HopLab;
	
	[SerializeField]
	private XUIButton 			m_AddBtn;
	
	
	private int 				m_MapID;
	
	
	void Start () 
	{
		MenuObject.Instance.onUpdatePVENum += onUpdatePVENum;
		MenuObject.Instance.onPVEMaxCountShowPopUp += Vip;
		MenuObject.Instance.OnNoEnoughGold += OnNoEnoughGold;

		m_AddBtn.AddClickDelegate(AddDelegate);
	}
	
	void OnDestroy()
	{
		MenuObject.Instance.onUpdatePVENum -= onUpdatePVENum;
		MenuObject.Instance.onPVEMaxCountShowPopUp -= Vip;
		MenuObject.Instance.OnNoEnoughGold -= OnNoEnoughGold;
	}
	
	
	private void AddDelegate(GameObject tObj)
	{
		Vip();
	}
	
	private void Vip()
	{
		if (PlayerInfoDataTool.IsCorrectDataForPVE(m_MapID))
		{		
			// Once buyCount reaches the VIP maximum, for example 3 bought out of 3, only the tip
			// is shown.
			if (PlayerInfoDataTool.GetVIPMaxNum(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_HardNum) <= PlayerInfomation.Instance.pveMapCountInfo.dayPveMap[m_MapID].buyCount)
			{
                PlayerInfoDataTool.ShowTip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_HardNum);		
                return;
			}
			
			//计算下一次价格
			int NextNeedGold = 0;
			// The price comes from the first Type 1 row whose Num equals buyCount plus one. After
			// 1 purchase, for example, the Num 2 row's NeedGold is used. If no row matches, the
			// price stays 0.
			foreach (KeyValuePair<int,ConversionNumChangeData> item in DataManager.Instance.ConversionNumChangeData)
			{
				if (item.Value.Type == 1 && PlayerInfoDataTool.IsCorrectDataForPVE(m_MapID) && PlayerInfomation.Instance.pveMapCountInfo.dayPveMap[m_MapID].buyCount + 1 == item.Value.Num)
				{
					NextNeedGold = item.Value.NeedGold;
					break;
				}
			}			       

			//vip最大次数-玩家买次数=玩家可购买次数
            int BuyNum = PlayerInfoDataTool.GetVIPMaxNum(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_HardNum) - PlayerInfomation.Instance.pveMapCountInfo.dayPveMap[m_MapID].buyCount;

			string AddHardTip = string.Format(StringLoc.Loc("tBuyHardModeTips"), NextNeedGold, BuyNum);
			
            PanelManagerCtrl.ShowConfirm(AddHardTip, AddHardNum);				
		}
	}
	
	private void AddHardNum(PopupEndResult Result)
	{
		if (Result == PopupEndResult.OK)
		{
			PanelManagerCtrl.ShowWait();

            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.ResetPveMapCount(m_MapID));
		}
	}
	
	private void OnNoEnoughGold()
	{
		PlayerInfoDataTool.OnNoEnoughGold();
	}
	
	private void onUpdatePVENum()
	{
		InitAttackNum();
	}
	
	public void Set(int iMapID)
	{
		m_MapID = iMapID;	
    	
		Init();    		
	}
	
	private void Init()
	{
        m_MapName.text = DataManager.Instance.LevelData[m_MapID].Name;
		m_HopLab.text = DataManager.Instance.LevelData[m_MapID].Hope.ToString();
		
		InitAttackNum();
		InitBagList();
		InitStart();
	}
	
	private void InitAttackNum()
	{
		int tmpAttack = DataManager.Instance.LevelData[m_MapID].AttackNum;
		//活动关卡有限定打法次数
		if (tmpAttack == 0)
		{
			NGUITools.SetActive(AttackObj, false);
            return;
		}
		NGUITools.SetActive(AttackObj, true);
		
		int AttackCount = 0;
		if (PlayerInfoDataTool.IsCorrectDataForPVE(m_MapID))
		{
			AttackCount = PlayerInfomation.Instance.pveMapCountInfo.dayPveMap[m_MapID].attackCount;	
		}
		
		// For example, a limit of 5 with 2 used shows 3/5. If IsCorrectDataForPVE fails, the used
		// count is taken as 0.
		int Count = tmpAttack - AttackCount;
        string Temp = Count + "/" + tmpAttack;
		m_AttackNumLab.text = string.Format(StringLoc.Loc("tPveAttackNum"), Temp);
	}
	
    private void InitBagList()
    {
		//写得有点复杂 ，因为列表包括 单个掉落物和掉落物组
        if (DataManager.Instance.LevelData.ContainsKey(m_MapID))
        {
			

			//显示掉落的钱	
			int tMoneyMinScr = (DataManager.Instance.LevelData[m_MapID].CoinMin + DataManager.Instance.LevelData[m_MapID].CoinMin)/2;
			int soulvalue = (DataManager.Instance.LevelData[m_MapID].skillmaterialmin + DataManager.Instance.LevelData[m_MapID].skillmaterialmin)/2;
            m_DropMoney.text = string.Format(StringLoc.Loc("tLevelDropMoney"), tMoneyMinScr.ToString(), soulvalue.ToString());
			    
			//出现了的个数
			int PItemNum = 0;
			int ShowNum = 0;
            //读取小怪掉落的东东
			for(int i = 0, Count = DataManager.Instance.LevelData[m_MapID].DropItemList.Count; i < Count; i++)
			{
				if (i < m_bagItemList.Count)
				{
					if (DataManager.Instance.LevelData[m_MapID].DropItemList[i] != 0)
					{
						m_bagItemList[i].Set(DataManager.Instance.LevelData[m_MapID].DropItemList[i], 0);
						
                        //有效物件个数的游标
						PItemNum++;
						//总数游标
						ShowNum++;
					}
				}
			}
			//读取组掉落的东西
			for (int i = 0, Count = DataManager.Instance.LevelData[m_MapID].DropList.Count; i < Count; i++)
			{
				// Group drops go after the counted single items, at slot i plus PItemNum.
				if (i + PItemNum < m_bagItemList.Count)
				{
					if (DataManager.Instance.LevelData[m_MapID].DropList[i].Length > 0)
					{
						LevelData tlevedata = DataManager.Instance.LevelData[m_MapID];
						// All characters but the last two form the drop number, and the last two
						// form the group. For example, 12305 gives 123 and 5.
						int tdropinfonum  = int.Parse(tlevedata.DropList[i].Substring(0, tlevedata.DropList[i].Length - 2));
						int tdropinfoGrooup = int.Parse(tlevedata.DropList[i].Substring(tlevedata.DropList[i].Length - 2, 2));
						m_bagItemList[i + PItemNum].Set(tdropinfonum, tdropinfoGrooup);
						//总数游标
						ShowNum++;
					}
				}
			}
			//把之后的没有掉落的东西清除
			for(int i = ShowNum, Count = m_bagItemList.Count; i < Count; i++)
			{
				m_bagItemList[i].MakeEmpty();
			}
        }
        else
        {
            m_DropMoney.text = string.Empty;
        }
    } 
	
	private void InitStart()
	{
		//必须的
		for (int i = 0, Count = m_StartList.Count; i < Count; i++)
		{
			m_StartList[i].spriteName = "xingxing_1";
		}
		
		//已经过关，初始化已经获得的
		if (PlayerInfomation.Instance.MapStarInfo.ContainsKey(m_MapID))
		{
			int starNum = PlayerInfomation.Instance.MapStarInfo[m_MapID];
			for (int i = 0, Count = m_StartList.Count; i < Count; i++)
			{
				if (i < starNum)
				{
					m_StartList[i].spriteName = "xingxing_2";
				}
			}
		}		
	}
}
