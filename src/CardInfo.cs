/*
 * Client-side model of one card or card fragment held in a bag. Each constructor resolves the item
 * id through Init into a card data id, then seeds or copies per-card attributes and, when built
 * from a server SItemInfo, builds skill and equipment entries. The stat properties combine static
 * CardData with the level, the bonuses of equipped EquipmentInfo items and the attribute
 * enhancements. Power folds all of these into a single number.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class CardInfo
{
    public int ID;                                  //对应为ItemData
    public int DataID;                              //对应为CardData
    public int BagID;
    /// <summary>
    /// Slot within BagID. Together with BagID it identifies the card for IsEqual.
    /// </summary>
    public int bagSlot;
    public int Level;
    public int EXP;
    /// <summary>
    /// Bit flags from the server. When bit 0 is set, expeditions are blocked (see CanExpedition).
    /// </summary>
    public int flag;
    public bool IsFragment;
    public int FragmentCount;
    public long expeditionUsedTime;
    //skilldata
    public Dictionary<int, SkillLearnInfo> Skill = new Dictionary<int, SkillLearnInfo>();
    //equipments
    public Dictionary<int, EquipmentInfo> Equipments = new Dictionary<int, EquipmentInfo>();

    /// <summary>
    /// Maps attribute flag to value. Ratio flags default to 10000, and rising flags read as 0 when
    /// they are absent.
    /// </summary>
    public Dictionary<int, int> Attribute = new Dictionary<int, int>();

    public CardInfo() { }
	public CardInfo(int id) {		
		// Init must run first, because it sets ID, DataID and the fragment fields that the later
		// properties rely on.
		Init (id);
		//100%
		Level = 1;
		Attribute.Add( (int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_MaxHpRatio, 10000);
		Attribute.Add( (int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_AtkRatio, 10000);
		Attribute.Add( (int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_DefRatio, 10000);
		// Rising bonuses start at zero, so a new card gets no enhancement in Power.
		Attribute.Add( (int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_MaxHpRising, 0);
		Attribute.Add( (int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_AtkRising, 0);
		Attribute.Add( (int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_DefRising, 0);
	}

	public CardInfo(int id,int level) {		
		// Same seeding as the id-only constructor, with a level chosen by the caller.
		Init (id);
		//100%
		Level = level;
		Attribute.Add((int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_MaxHpRatio,10000);
		Attribute.Add((int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_AtkRatio,10000);
		Attribute.Add((int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_DefRatio,10000);
		Attribute.Add((int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_MaxHpRising,0);
		Attribute.Add((int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_AtkRising,0);
		Attribute.Add((int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_DefRising,0);
	}

	public CardInfo(SItemInfo info,int bagID)
	{
		Init (info.ID);
		// Replaces the FragmentCount of 1 that Init gives fragments with the server's stack count.
		FragmentCount = info.count;
		bagSlot = info.slot;
		BagID = bagID;
		Level = info.level;
		EXP = 0;
		flag = (int)info.flag;	
		// Every server attribute is copied, and the experience attribute also fills EXP. A
		// duplicate attrID in property makes Add throw ArgumentException.
		foreach (SItemAttributeInfo att in info.property) {
			if (att.attrID == (int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_Exp)
			{
				EXP = (int)att.attrVal;
			}
			Attribute.Add((int)att.attrID,(int)att.attrVal);
		}
		// Ratio flags the server left out fall back to 10000. Rising flags are not added here; the
		// enhancement getters treat their absence as 0.
		if (!Attribute.ContainsKey((int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_MaxHpRatio)) {
			Attribute.Add((int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_MaxHpRatio,10000);
		}
		if (!Attribute.ContainsKey((int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_AtkRatio)) {
			Attribute.Add((int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_AtkRatio,10000);
		}
		if (!Attribute.ContainsKey((int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_DefRatio)) {
			Attribute.Add((int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_DefRatio,10000);;
		}
		//skill
		foreach(KeyValuePair<int, SItemSkillInfo> skillInfo in info.skillInfoMap) {
			// Skills are keyed by map key / 100 using integer division; e.g. key 1203 goes to part
			// 12. Two keys in the same hundred would make Add throw.
			Skill.Add(skillInfo.Key/100, new SkillLearnInfo(skillInfo.Value.skillID));
		}
		//equipment
		foreach (KeyValuePair<int, SCardEquipInfo> equInfo in info.equipmentMap) {
			// BagID is already set above, so SetEquipment stamps each equipment with the card's
			// bag.
			SetEquipment(equInfo.Key,new EquipmentInfo(equInfo.Value,GameEnum.BAG_CARD));
		}
	}

    public int FragmentMax { get; private set; }
    public bool CanExpedition
    {
        get
        {
            // Only bit 0 is tested; e.g. flag 3 blocks expeditions, while flag 2 does not.
            if ((flag & 0x01) == 1)
            {
                return false;
            }
            return true;
        }
    }
    public string CardName
    {
        get
        {
            return DataManager.Instance.CardData[DataID].Name;
        }
    }
    public bool PVPValid
    {
        get
        {
            // A card with no stored PVP time is valid. With a stored time, it stays invalid while
            // SyncTime reports seconds left.
            if (Attribute.ContainsKey( (int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_PVP_UsedTime ) )
            {
                if (SyncTime.GetLeftTime(Attribute[(int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_PVP_UsedTime]).TotalSeconds > 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
    public bool LostIslandValid
    {
        get
        {
            // Same rule as PVPValid, but using the general card-used time.
            if (Attribute.ContainsKey((int)GameEnum.ATTRIBUTE_FLAG.Flag_CardUsedTime))
            {
                if (SyncTime.GetLeftTime(Attribute[(int)GameEnum.ATTRIBUTE_FLAG.Flag_CardUsedTime]).TotalSeconds > 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
    public int NeedExp
    {
        get
        {
            return GetNeedExp(Level);
        }
    }
    public int Hp
    {
        get
        {
            // Each level above 1 adds 8% of the base, and equipment adds a fraction on top. E.g.
            // HP 500 at level 11 is about 500 × 1.8 = 900 before equipment, truncated to int.
            float Num= (Data.HP * (0.08f * (Level - 1) + 1)) * (1+HpEquipment);
            return (int)Num; 
        }
    }
    public int Atk
    {
        get
        {
            float Num = Data.ATK * (0.08f * (Level - 1) + 1) * (1 + AtkEquipment);
            return (int)Num;
        }
    }
    public int Def
    {
        get
        {
            float Num = Data.DEF * (0.08f * (Level - 1) + 1) * (1 + DefEquipment);
            return (int)Num;
        }
    }
    public float Cri
    {
        get
        {
            // Crit adds the equipment bonus directly, whereas Hp, Atk and Def multiply by it.
            return Data.Lucky + CriEquipment;
        }
    }
    public int HpNoEquipment
    {
        get
        {
            return (int)(Data.HP * (0.08f * (Level - 1) + 1));
        }
    }
    public int AtkNoEquipment
    {
        get
        {
            return (int)(Data.ATK * (0.08f * (Level - 1) + 1));
        }
    }
    public int DefNoEquipment
    {
        get
        {
            float result= (int)(Data.DEF * (0.08f * (Level - 1) + 1));
            return (int)result;
        }
    }
    public int CriNoEquipment
    {
        get
        {
            return Data.Lucky;
        }
    }
    public int Power
    {
        get
        {
            // Only HpEnhance is divided by 6; Hp is added whole. E.g. Hp 1200, HpEnhance 60, Atk
            // 300, Cri 10 and Def 200 give about 1210 + 330 + 100 = 1640.
            float Count1 = (Hp + HpEnhance / 6.0f);
            float Count2 = ((Atk + AtkEnhance) * (1.0f + Cri / 100.0f));
            float Count3 =  (Def + DefEnhance) / 2.0f;
            return (int)(Count1 + Count2 + Count3);
        }
    }
    public int SellPrice
    {
        get
        {
            // Base item price plus 5 per level above 1; e.g. level 3 adds 10.
            return DataManager.Instance.ItemData[ID].Price+5*(Level-1);
        }
    }
    public int HpEnhance
    {
        get
        {
            return Attribute.ContainsKey((int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_MaxHpRising) ? Attribute[(int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_MaxHpRising] : 0;
        }
    }
    public int AtkEnhance
    {
        get
        {
            return Attribute.ContainsKey((int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_AtkRising) ? Attribute[(int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_AtkRising] : 0;
        }
    }
    public int DefEnhance
    {
        get
        {
            return Attribute.ContainsKey((int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_DefRising) ? Attribute[(int)GameEnum.ATTRIBUTE_FLAG.Flag_Card_DefRising] : 0;
        }
    }

    public float HpEquipment
    {
        get
        {
            float result = 0;
            // Sums each equipment's HP rise times its level, and Hp uses the sum as a fraction.
            // E.g. two items with rise 0.05 at levels 2 and 1 give 0.15.
            foreach (KeyValuePair<int,EquipmentInfo> kv in Equipments)
            {
                result+=kv.Value.Hp*kv.Value.Level;
            }
            return result;
        }
    }
    public float AtkEquipment
    {
        get
        {
            float result = 0;
            foreach (KeyValuePair<int, EquipmentInfo> kv in Equipments)
            {
                result += kv.Value.Atk * kv.Value.Level;
            }
            return result;
        }
    }
    public float DefEquipment
    {
        get
        {
            float result = 0;
            foreach (KeyValuePair<int, EquipmentInfo> kv in Equipments)
            {
                result += kv.Value.Def * kv.Value.Level;
            }
            return result;
        }
    }
    public float CriEquipment
    {
        get
        {
            float result = 0;
            foreach (KeyValuePair<int, EquipmentInfo> kv in Equipments)
            {
                result += kv.Value.Crit * kv.Value.Level;
            }
            return result;
        }
    }
    public bool CanEvolve
    {
        get
        {
            return false;
        }
    }
    public bool CanCompound
    {
        get
        {
            // Only fragments can compound, and only once PlayerInfoDataTool.CardNumInBag for this
            // id reaches MergeMaxNum.
            if (IsFragment)
            {
                int num= PlayerInfoDataTool.CardNumInBag(ID);
                if (num >= DataManager.Instance.CardMergeData[ID].MergeMaxNum)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public bool CanEquip
    {
        get
        {
            // Only items of the whole-card type with rarity 2 or higher can take equipment.
            if ((int)GameEnum.ItemType.CARD == DataManager.Instance.ItemData[ID].ItemType)
            {
                return Data.Rarity >= 2;
            }
            return false;
        }
    }
    public CardData Data
    {
        get
        {
            // The lookup runs on every access through DataID, so the stats follow the current
            // table data.
            return DataManager.Instance.CardData[DataID];
        }
    }
    private void Init(int _id)
    {
		ID = _id;
		// Any exception from the table lookups is logged instead of thrown. DataID then keeps what
		// it held, which is 0 for a new card.
		try {
			if ( DataManager.Instance.ItemData[_id].ItemType == (int)GameEnum.ItemType.CARD_FRAGMENT) {
				DataID = DataManager.Instance.ItemData[_id].MergeId;
				IsFragment = true;
				FragmentCount = 1;
				// Without merge data, FragmentMax stays 0.
				if (DataManager.Instance.CardMergeData.ContainsKey (_id)) {
					FragmentMax = DataManager.Instance.CardMergeData [_id].MergeMaxNum;
				}
			} else if(DataManager.Instance.ItemData[_id].ItemType == (int)GameEnum.ItemType.CARD){
				DataID = _id;
				if (DataManager.Instance.CardMergeData.ContainsKey (_id)) {
					FragmentMax = DataManager.Instance.CardMergeData [_id].MergeMaxNum;
				}
			}else{
				Debug.LogError ("Card ID Type is Error " + _id);
			}
		} catch (Exception) {
			
			Debug.LogError ("Card ID is Error,ID:" + _id);
		}
	
    }
    public void SetSkillCooldown(int skillID, long cooldown)
    {
        // Part is skillID / 100, the same split the constructor uses. A part with no entry throws
        // KeyNotFoundException.
        int part = skillID / 100;
        Skill[part].ID = skillID;
        Skill[part].Cooldown = cooldown;
    }
    public void SetEquipment(int part, EquipmentInfo info)
    {
        // Links the equipment back to this card and stamps it with the card's current BagID and
        // the part as its slot. Any item already at that part is replaced.
        info.OwnerCard = this;
        info.BagID = BagID;
        info.bagSlot = part;
        Equipments[part] = info;
    }

    public static int GetNeedExp(int level)
    {
        return DataManager.Instance.ExpData[level];
    }

	public bool IsEqual(CardInfo pCardInfo){
		// Identity depends on position: the same bag and slot match, whatever the ID or level.
		if (pCardInfo.bagSlot == bagSlot && pCardInfo.BagID == BagID) {
			return true;
		}
		return false;
	}
}
