/*
 * Shows one required material and whether the player owns enough of it. Set stores the needed id
 * and count, draws the item, then counts what the player owns. Equipment and card types count
 * fragments from their bags, and all other items count from the bank bag. Enough and m_Slot record
 * the result for the code that uses this slot.
 */
using UnityEngine;

public class MaterialItem : MonoBehaviour 
{
    [SerializeField]
    protected NGUILabel         m_MaterialNum;
    [SerializeField]
    protected BagShowItem       m_ItemHolder;

    private int                 m_NeddCount;
    /// <summary>
    /// Bag slot of the owned material, or -1 when it was not found.
    /// </summary>
    public int                  m_Slot;

    public int m_NeedID { get; private set; }
    public bool Enough { get; private set; }

	void Start () 
    {
	
	}

    /// <summary>
    /// 设置原料
    /// </summary>
    /// <param name="iNeedId">原料ID</param>
    /// <param name="iNeedCount">原料数量</param>
    public virtual void Set(int iNeedId, int iNeedCount)
    {
        m_NeedID = iNeedId;
        m_NeddCount = iNeedCount;
        Init();
    }

    private void Init()
    {
        // The holder shows the item with a count of 0; the owned amount appears in m_MaterialNum
        // instead.
        m_ItemHolder.Set(m_NeedID, 0);
        InitNum();
    }

    private void InitNum()
    {
        int count = 0;
        // 卡牌、装备碎片不放在背包里.
        if (!DataManager.Instance.ItemData.ContainsKey(m_NeedID))
        {
            // Ids missing from ItemData leave an empty label, no slot and Enough false.
            Enough = false;
            m_Slot = -1;
            m_MaterialNum.text = string.Empty;
            return;
        }
        UseItemData data = DataManager.Instance.ItemData[m_NeedID];
        if (data.ItemType == 13 || data.ItemType == 12) // 装备
        {
            EquipmentInfo equip = PlayerInfoDataTool.GetEquipmentBag(m_NeedID);
            m_Slot = equip != null ? equip.bagSlot : -1;
            count = equip != null ? equip.FragmentCount : 0;
        }
        else if (data.ItemType == 16 || data.ItemType == 1)// 卡牌
        {
            CardInfo card = PlayerInfoDataTool.GetCardBag(m_NeedID);
            m_Slot = card != null ? card.bagSlot : -1;
            count = card != null ? card.FragmentCount : 0;
        }
        else
        {
            m_Slot = PlayerInfomation.Instance.BankBagData.Get(m_NeedID);
            count = PlayerInfomation.Instance.BankBagData.GetNum(m_NeedID);
        }
        // Example: needing 5 and owning 3 gives Enough false and uses the tE2MyBagNum text with 3
        // and 5; owning 5 or more uses tE1MyBagNum.
        Enough = count >= m_NeddCount;
        if (count >= m_NeddCount)
        {
            m_MaterialNum.text = string.Format(StringLoc.Loc("tE1MyBagNum"),count,m_NeddCount);
        }
        else
        {
            m_MaterialNum.text = string.Format(StringLoc.Loc("tE2MyBagNum"), count, m_NeddCount);
        }
    }



    public virtual void MakeEmpty()
    {
        Enough = false;
        m_MaterialNum.text = string.Empty;
        m_ItemHolder.MakeEmpty();
    }

    public bool IsEmpty()
    {
        if (m_ItemHolder == null)
        {
            return true;
        }
        // An item with no holder counts as empty.
        return m_ItemHolder.IsEmpty;
    }
}
