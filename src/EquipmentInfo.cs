/*
 * Client-side model of one equipment item or equipment fragment, either loose in a bag or attached
 * to a card. Constructors resolve the id through Init, then take level, count and bag position
 * from server data. Stat and price properties read EquipmentData through DataID, and CanEvolve
 * checks the evolve materials against the player's bank bag.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class EquipmentInfo
{
    public int ID;
    public int DataID;
    public int BagID;
    public int bagSlot;
    public CardInfo OwnerCard;

    public bool IsFragment;

    public int Level = 1;
    public int FragmentCount;
    public EquipmentInfo() { }
	public EquipmentInfo(SItemInfo info,int _bagID)
	{
		Init (info.ID);
		// Replaces the FragmentCount of 1 that Init gives fragments with the server's stack count.
		FragmentCount = info.count;
		Level = info.level;
		BagID = _bagID;
		bagSlot = info.slot;
	}
	public EquipmentInfo(SCardEquipInfo info)
	{
		// Card-equipment data carries no slot; CardInfo.SetEquipment supplies BagID and slot
		// later.
		Init (info.equipID);
		Level = info.equipLevel;
	}
	public EquipmentInfo(SCardEquipInfo info,int _bagID)
	{
		Init (info.equipID);
		Level = info.equipLevel;
		BagID = _bagID; 
	}
	public EquipmentInfo(int _id) {
		Init (_id);
		Level = 1;
	}

	public EquipmentInfo(int _id,int _Level) {
		Init (_id);
		Level = _Level;
	}
	public EquipmentInfo(int _id,int _Level,int _Count) {
		Init (_id);
		Level = _Level;
		// The count applies to fragments only, so whole equipment keeps FragmentCount 0.
		if (IsFragment)
			FragmentCount = _Count;
	}
	public bool IsMaxLevel
	{
		get
		{
			return Level == (int)GameEnum.EquipmentMaxLevel;
		}
	}
	public bool IsMaxEvolove
	{
		get
		{
			return Data.Evolve == (int)GameEnum.MaxEquipmentEvolve;
		}
	}
	public int NextLevel
	{
		get
		{
			// Clamped to the maximum, so at max level NextLevel stays at the max.
			return Level + 1 < (int)GameEnum.EquipmentMaxLevel ? Level + 1 : (int)GameEnum.EquipmentMaxLevel;
		}
	}
	public float Hp
	{
		get
		{
			return Data.HPRise;
		}
	}
	public float Atk
	{
		get
		{
			return Data.ATKRise;
		}
	}
	public float Def
	{
		get
		{
			return Data.DEFRise;
		}
	}
	public float Crit
	{
		get
		{
			return Data.CritRise;
		}
	}
	public EquipmentData Data
	{
		get
		{
			return DataManager.Instance.EquipmentData[DataID];
		}
	}
	public int SellPrice
	{
		get
		{
			if ( IsFragment )
			{
				return DataManager.Instance.ItemData[ID].Price * FragmentCount;
			}
			else
			{
				int ExpPrice = 0;
				int Index = 0;
				int LevelAdd = 0;
				// Adds 0 through Level-1, which is Level×(Level-1)/2. E.g. Level 4 gives 6, so
				// NeedMoney 50 adds 300 to the base price.
				for (Index = 0; Index < Level; Index++)
				{
					LevelAdd += Index;
				}
				ExpPrice = Data.NeedMoney * LevelAdd;
				return DataManager.Instance.ItemData[ID].Price + ExpPrice ;
			}
		}
	}
	public bool CanCompound
	{
		get
		{
			if (IsFragment)
			{
				// If no merge data set FragmentMax, it stays 0 and any fragment passes.
				return (FragmentCount >= FragmentMax );
			}
			return false;
		}
	}
	public bool CanEvolve
	{
		get
		{
			if (
				(BagID == GameEnum.BAG_EQUIPMENT) 
				||(BagID == GameEnum.BAG_CARD)
			)
			{
				if ( IsFragment)
				{
					return false;
				}
				// The bank bag must cover every material. An empty material list allows evolution.
				foreach (KeyValuePair<int, int> kv in Data.EvolveMaterial)
				{
					int MaterialId = kv.Key;
					int AddNum = kv.Value;

					int Temp = PlayerInfomation.Instance.BankBagData.GetNum(
						MaterialId
					);
					if (Temp < AddNum )
					{
						return false;
					}
				}
				return true;
			}
			return  false;
		}
	}
	public float Power
	{
		get
		{
			// E.g. rarity 3 with rises summing to 0.5 gives 3050.
			return (Data.Rarity * 1000) + (Data.ATKRise + Data.DEFRise + Data.HPRise + Data.CritRise) * 100;
		}
	}

	public int FragmentMax{
		get;  
		private set; 
	}

	private void Init(int _id) {
		ID = _id;
		if (DataManager.Instance.ItemData[_id].ItemType == (int)GameEnum.ItemType.EQUIPMENT_FRAGMENT) {
			// For a fragment, DataID points at the merged item's id, so Data describes the
			// finished equipment.
			DataID = DataManager.Instance.ItemData [_id].MergeId;
			IsFragment = true;
			FragmentCount = 1;
			if (DataManager.Instance.EquipmentMergeData.ContainsKey( _id)){
				FragmentMax = DataManager.Instance.EquipmentMergeData[_id].MergeMaxNum;
			}
		} else if (DataManager.Instance.ItemData [_id].ItemType == (int)GameEnum.ItemType.EQUIPMENT) {
			DataID = _id;
			if (DataManager.Instance.EquipmentMergeData.ContainsKey( _id)){
				FragmentMax = DataManager.Instance.EquipmentMergeData[_id].MergeMaxNum;
			}
		} else {
			Debug.LogError("Equipment Type is Error,ID:"+_id);
		}
	}
}
