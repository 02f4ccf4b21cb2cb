/*
 * Fills a slot by instantiating the right prefab for an item id under m_Holder. Equipment and card
 * item types get their own item components built with a level, and everything else uses a BagItem.
 * Each Set first destroys the previous child, so only the latest item stays, and IsEmpty, ItemID,
 * ItemNum and ItemName describe what the slot holds.
 */
using UnityEngine;

public class BagShowItem : MonoBehaviour
{
    [SerializeField]
    private Transform m_Holder;

    public string ItemName { get; private set; }

    public int ItemID { get; private set; }

    public int ItemNum { get; private set; }

    [SerializeField]
    private NGUILabel m_Num;

    [SerializeField]
    private bool m_ShowNum;

    [SerializeField]
    private bool m_HideBg;

    public bool IsEmpty = true;

    private GameObject m_Obj;

    void Start()
    {
    }

    private enum BagItemType
    {
        Bag_Card,
        Equipment,
        OtherItem,
    }

    public virtual void Set(int id, int val)
    {
        // Level defaults to 1.
        Set(id, val, 1);
    }


    public virtual void Set(int id, int val, int Level)
    {
        ItemID = id;
        ItemNum = val;
        // Clears the previous child before building the new one.
        MakeEmpty();
        if (m_Holder == null)
        {
            // Without an assigned holder, the child goes under this object.
            m_Holder = base.gameObject.transform;
        }

        if (DataManager.Instance.ItemData.ContainsKey(id))
        {
            UseItemData tData = DataManager.Instance.ItemData[id];
            ItemName = tData.Name;

            // ItemType 12 or 13 builds an EquipmentInfo, 1 or 16 builds a CardInfo, and ItemName
            // is then taken from that info's data.
            if (tData.ItemType == 13 || tData.ItemType == 12)
            {
                m_Obj = NGUITools.AddChild(m_Holder.gameObject, PrefabManager.Instance.EquipPrefab);
                EquipmentInfo pInfo = new EquipmentInfo(id, Level, val);
                m_Obj.GetComponent<EquipmentItem>().Set(pInfo);
                IsEmpty = false;
                SetNum();
                ItemName = pInfo.Data.Name;
            }
            else if (tData.ItemType == 1 || tData.ItemType == 16)
            {
                m_Obj = NGUITools.AddChild(m_Holder.gameObject, PrefabManager.Instance.CardPrefab);
                CardItem tItem = m_Obj.GetComponent<CardItem>();
                CardInfo pInfo = new CardInfo(id, Level);
                IsEmpty = false;
                tItem.Set(pInfo);
                SetNum();
                ItemName = pInfo.Data.Name;
            }
            else
            {
                m_Obj = NGUITools.AddChild(m_Holder.gameObject, PrefabManager.Instance.BagItemPrefab);
                IsEmpty = false;
                BagItem tItem = m_Obj.GetComponent<BagItem>();
                // With m_ShowNum set, the BagItem gets 0, so its own count label stays blank and
                // the count is shown on m_Num instead.
                tItem.Set(id, m_ShowNum ? 0 : val);
                if (m_HideBg)
                {
                    tItem.HideBg();
                }
                if (m_ShowNum)
                {
                    SetNum();
                }
            }
        }
        else
        {
            // An id missing from ItemData still gets a BagItem, but IsEmpty stays true and
            // ItemName keeps its previous value.
            m_Obj = NGUITools.AddChild(m_Holder.gameObject, PrefabManager.Instance.BagItemPrefab);
            BagItem tItem = m_Obj.GetComponent<BagItem>();
            tItem.Set(id, m_ShowNum ? 0 : val);
        }
    }

    private void SetNum()
    {
        if (m_ShowNum && m_Num != null)
        {
            NGUITools.SetActive(m_Num.gameObject, true);
            // For an ItemNum of 4 this shows "×4".
            m_Num.text = string.Empty + '×' + ItemNum;
        }
    }

    public void MakeEmpty()
    {
        if (m_Obj != null)
        {
            NGUITools.Destroy(m_Obj);
            // The label is cleared only when a child existed.
            if (m_Num != null)
            {
                m_Num.text = string.Empty;
            }
        }
        IsEmpty = true;
    }
}
