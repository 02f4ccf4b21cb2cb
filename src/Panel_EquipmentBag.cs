/*
 * Base equipment-bag screen: lists equipment in an EquipmentSelectPanel and tracks the current
 * selection. Start runs Init, which hooks only the buttons that are assigned, subscribes to the
 * select panel's events, and loads data through InitData. InitData calls the virtual
 * InitEquipmentData, updates the count/capacity label, and feeds the list to the select panel.
 * Subclasses override InitEquipmentData and the button handlers, and read m_SelectEquipmentList,
 * which OnSelectChange keeps in sync.
 */
using UnityEngine;
using System.Collections.Generic;
using com.nucleus.GameProtocol;

public class Panel_EquipmentBag : MonoBehaviour
{
    [SerializeField]
    protected EquipmentSelectPanel m_EquipmentSelect;
    [SerializeField]
    protected XUIButton m_BackBtn;
    [SerializeField]
    protected XUIButton m_LeftBtn;
    [SerializeField]
    protected XUIButton m_RighttBtn;
    [SerializeField]
    protected XUIButton m_CenterBtn;
    
    [SerializeField]
    NGUILabel m_AllEquipmentbagNumber;

    /// <summary>
    /// Replaced, not appended to, on each load; the select panel is given this list.
    /// </summary>
    protected List<EquipmentInfo> m_EquipmentList = new List<EquipmentInfo>();
    /// <summary>
    /// A copy of the select panel's current choice, read by subclass handlers.
    /// </summary>
    protected List<EquipmentInfo> m_SelectEquipmentList = new List<EquipmentInfo>();

    public delegate void OnSelectFinish(List<EquipmentInfo> itemList);
    public OnSelectFinish onSelectFinish;

    protected virtual void Start () 
    {
        Init();
    }

    protected virtual void OnDestroy()
    {

    }


    void Init()
    {

        if (m_LeftBtn != null)
        {
            m_LeftBtn.AddClickDelegate(LeftDelegate);
        }
        if (m_RighttBtn != null)
        {
            m_RighttBtn.AddClickDelegate(RightDelegate);
        }
        if (m_CenterBtn != null)
        {
            m_CenterBtn.AddClickDelegate(CenterDelegate);
        }
        if( m_BackBtn != null)
        {
            m_BackBtn.AddClickDelegate(BackDelegate);
        }

        // These subscriptions happen only in Init, which Start calls once; UpdateEquipment goes
        // through InitData, so reloading does not subscribe twice.
        m_EquipmentSelect.onSelectChange += OnSelectChange;
        m_EquipmentSelect.onSelectBound += OnSelectBound;
        InitData();
    }

    void InitData()
    {
        InitEquipmentData();
        if (m_AllEquipmentbagNumber != null)
        {
            // Shows held count over capacity; for example, 37 pieces with capacity 100 gives
            // "37/100".
            m_AllEquipmentbagNumber.text = m_EquipmentList.Count + "/" + PlayerInfomation.Instance.BagEquipmentCapacity;
        }
        m_EquipmentSelect.Init(m_EquipmentList);
    }
    protected virtual void InitEquipmentData()
    {
        m_EquipmentList = PlayerInfoDataTool.GetAllEquipment(null);
        // The cap equals the list size, so every listed item can be selected at once.
        m_EquipmentSelect.MaxSelect = m_EquipmentList.Count;
    }

    public void UpdateEquipment()
    {
        InitData();
    }

    protected virtual void LeftDelegate( GameObject gObj )
    {
		Debug.LogError("Parent,LeftDelegate");
    }
    protected virtual void RightDelegate( GameObject gObj )
    {
        
    }
    protected virtual void CenterDelegate(GameObject gObj)
    {
        
    }
    protected virtual void BackDelegate(GameObject gObj)
    {

    }
    void OnSelectChange(List<EquipmentInfo> equipmentlist)
    {
        // Entries are copied into this panel's own list instead of keeping the passed reference,
        // so later changes to the passed list do not reach it.
        m_SelectEquipmentList.Clear();
        for (int i = 0, imax = equipmentlist.Count; i < imax; i++)
        {
            m_SelectEquipmentList.Add(equipmentlist[i]);
        }
    }
    void OnSelectBound(DeckEquipmentItem_Select tDs, bool isSelect)
    {
        
    }

    public void UpdateSingleData(int slot)
    {
        List<DeckEquipmentItem_Select> items = m_EquipmentSelect.GetAllItem();
        for (int i = 0; i < items.Count;i++ )
        {
            DeckEquipmentItem_Select item = items[i];
            // Items without equipment are skipped before the slot test, which reads
            // Equipment.Info.
            if(item.Equipment!=null)
            {
                if (item.Equipment.Info.bagSlot == slot)
                {
                    // Every listed item whose bag slot matches is re-set from the current bag data
                    // for that slot.
                    item.Set(PlayerInfomation.Instance.EquipmentBagData[slot]);
                }
            }
        }
    }
}
