/*
 * Builds a scrollable grid of DeckEquipmentItem_Select entries from an equipment list and tracks
 * which entries are selected. Init stops any build still running, clears the selection, reports
 * that empty selection and starts initEquipments, which reuses existing entries, instantiates
 * extra ones from the prefab and destroys any surplus. Clicks go through ItemClickDelegate, which
 * enforces m_MaxSelectItem and fires onSelectBound for the clicked entry. Then UpdateState passes
 * the selected entries' EquipmentInfo to onSelectChange. The coroutine is started and stopped by
 * its string name, so it must keep the name initEquipments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentSelectPanel : MonoBehaviour
{
    public delegate void OnSelectChange(List<EquipmentInfo> itemList);
    public delegate void OnSelectBound(DeckEquipmentItem_Select tDs, bool isSelect);

    public OnSelectChange onSelectChange;
    public OnSelectBound onSelectBound;
    
    [SerializeField]
    private BoxCollider m_Box;
    [SerializeField]
    private NGUIDraggablePanel m_Panel;
    [SerializeField]
    private NGUIGrid m_Grid;
    [SerializeField]
    private List<DeckEquipmentItem_Select> m_Items;
    [SerializeField]
    private GameObject m_DeckEquipmentItemPrefab;
    [SerializeField]
    private int m_MaxSelectItem = 1;
    /// <summary>
    /// Kept in click order; in single-select mode, index 0 is the entry that gets replaced.
    /// </summary>
    private List<DeckEquipmentItem_Select> m_SelectItems = new List<DeckEquipmentItem_Select>();

    public List<DeckEquipmentItem_Select> SelectItems
    {
        get { return m_SelectItems; }
    }

    public int MaxSelect
    {
        get
        {
            return m_MaxSelectItem;
        }
        set
        {
            m_MaxSelectItem = value;
        }
    }


    // Use this for initialization
    void Start()
    {
    }

    void OnDestroy()
    {
        // Clearing both delegates drops the subscribers' references when the panel is destroyed.
        onSelectChange = null;
        onSelectBound = null;
    }

    /// <summary>
    /// Needed before Init whenever the list can hold more entries than m_Items, unless the prefab
    /// is set in the inspector.
    /// </summary>
    public void SetPrefab(GameObject obj)
    {
        m_DeckEquipmentItemPrefab = obj;
    }

    public void Init(List<EquipmentInfo> equipmentList)
    {
        StopCoroutine("initEquipments");
        m_SelectItems.Clear();
        UpdateState();
        StartCoroutine("initEquipments", equipmentList);
    }

    IEnumerator initEquipments(List<EquipmentInfo> equipmentList)
    {
        // The first yield delays the build by one frame after Init.
        yield return null;
        int idx = 0;
        int i = 0;
        foreach (EquipmentInfo info in equipmentList)
        {
            if (idx < m_Items.Count)
            {
                // Existing entries are reused in place; only newly instantiated entries get the
                // click, drag and radio-root wiring below.
                m_Items[idx].Set(info);
            }
            else
            {
                GameObject newitem = GameObject.Instantiate(m_DeckEquipmentItemPrefab) as GameObject;
                DeckEquipmentItem_Select ditem = newitem.GetComponent<DeckEquipmentItem_Select>();
                newitem.transform.parent = m_Grid.transform;
                newitem.transform.localScale = new Vector3(1f, 1f, 1f);
                newitem.transform.localPosition = new Vector3(0f, 0f, 0f);
                // The index is zero-padded to three digits, so idx 7 gives the name
                // "EquipmentItem007".
                newitem.name = string.Format("EquipmentItem{0:000}", idx);
                newitem.GetComponent<XUIButton>().AddClickDelegate(ItemClickDelegate);
                newitem.GetComponent<NGUIDragPanelContents>().draggablePanel = m_Panel;
                newitem.GetComponent<NGUICheckbox>().radioButtonRoot = m_Grid.transform;
                ditem.Set(info);

                m_Items.Add(ditem);
            }
            // Each entry starts unselected, matching the cleared m_SelectItems.
            m_Items[idx].Select(false);
            GameObject.Destroy(m_Items[idx].Equipment.GetComponent<NGUIPanel>());
            idx++;

            // i counts 1, 2, 3 and then resets and yields, so three entries are built per frame; a
            // list of 10 spreads over four frames after the initial one.
            if (++i > 2)
            {
                i = 0;
                yield return null;
            }
        }

        m_Grid.Reposition();

        // Removes the entries past the end of the list. RemoveAt shifts later entries down, so idx
        // stays fixed; 12 entries and a list of 8 destroy the four entries at index 8 until the
        // count is 8.
        while (idx < m_Items.Count)
        {
            GameObject.Destroy(m_Items[idx].gameObject);
            m_Items.RemoveAt(idx);
        }
        // Destroy takes effect at the end of the frame, so waiting lets the second Reposition lay
        // out only the entries that remain.
        yield return null;
        yield return null;
        m_Grid.Reposition();
    }

    void ItemClickDelegate(GameObject obj)
    {
        DeckEquipmentItem_Select tDs = obj.GetComponent<DeckEquipmentItem_Select>();
        // Clicking a selected entry deselects it, reports false for it and then reports the new
        // selection.
        if (tDs.isSelected)
        {
            tDs.Select(false);
            if (onSelectBound != null)
            {
                onSelectBound(tDs, false);
            }
            m_SelectItems.Remove(tDs);
            UpdateState();

        }
        else
        {
            // An entry whose CanSelect returns false ignores the click entirely.
            if (tDs.CanSelect())
            {
                if (m_MaxSelectItem == 1)
                {
                    // Single-select replaces the current pick. With A selected, clicking B
                    // deselects A and clears the list, but onSelectBound is called only once, for
                    // B with true.
                    if (m_SelectItems.Count > 0)
                    {
                        m_SelectItems[0].Select(false);
                        m_SelectItems.Clear();
                    }
                    tDs.Select(true);
                    if (onSelectBound != null)
                    {
                        onSelectBound(tDs, true);
                    }
                    m_SelectItems.Add(tDs);
                    UpdateState();
                }
                else
                {
                    // In multi-select mode, a click at the limit selects nothing and shows a popup
                    // with the maximum count.
                    if (m_SelectItems.Count < m_MaxSelectItem)
                    {
                        tDs.Select(true);
                        if (onSelectBound != null)
                        {
                            onSelectBound(tDs, true);
                        }
                        m_SelectItems.Add(tDs);
                        UpdateState();
                    }
                    else
                    {
                        string tPopText = string.Format(StringLoc.Loc("eCardSelectBaxMax"), m_MaxSelectItem);
                        PanelManagerCtrl.ShowPopup(tPopText, null);
                    }
                }
            }
        }
    }

    private void UpdateState()
    {
        // The list is built only when someone is subscribed, and a new list is built on every
        // call.
        if (onSelectChange != null)
        {
            List<EquipmentInfo> slotList = new List<EquipmentInfo>();

            foreach (var item in m_SelectItems)
            {
                slotList.Add(item.Equipment.Info);
            }

            onSelectChange(slotList);
        }
    }

    public bool RemoveItem(int iSlot)
    {
        // Drops selected entries whose equipment bagSlot matches iSlot without calling
        // Select(false) on them, then reports the new selection; this method returns false in
        // every case.
        for (int i = 0; i < m_SelectItems.Count; i++)
        {
            if (m_SelectItems[i].Equipment.Info.bagSlot == iSlot)
            {
                m_SelectItems.Remove(m_SelectItems[i]);
            }
        }
        UpdateState();
        return false;
    }

    public List<DeckEquipmentItem_Select> GetAllItem()
    {
        return m_Items;
    }

    /// <summary>
    /// Passes the part type to every entry, then lays out the grid again to reflect the change.
    /// </summary>
    public void UpdateItemType(EEquipmentType ePart)
    {
        for (int i = 0, iMax = m_Items.Count; i < iMax; i++)
        {
            m_Items[i].UpdateItemType(ePart);
        }
        m_Grid.Reposition();
    }
}
