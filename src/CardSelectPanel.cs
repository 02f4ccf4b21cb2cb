/*
 * Builds a scrollable grid of selectable card items from a list of CardInfo and tracks which ones
 * the player has picked, up to a configurable cap. Init clears the selection and starts the
 * initCards coroutine, which reuses or instantiates item objects and wires each new one's click to
 * ItemClickDelegate. Clicks toggle entries in m_SelectItems, and each change to that list is
 * followed by UpdateState, which hands listeners a fresh CardInfo list through onSelectChange.
 * onSelectBound reports single items as they are selected or deselected. RemoveItem and HideSelect
 * let outside code drop entries from the selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CardSelectPanel : MonoBehaviour
{
    [SerializeField]
    private BoxCollider m_Box;
    [SerializeField]
    private NGUIDraggablePanel m_Panel;
    [SerializeField]
    private NGUIGrid m_Grid;

    [SerializeField]
    private List<DeckItem_Select> m_Items;

    [SerializeField]
    private GameObject m_DeckItemPrefab;

    [SerializeField]
    int m_MaxSelectItem = 1;

    /// <summary>
    /// Holds the picked items in the order they were clicked, which is also the order of the list
    /// sent through onSelectChange.
    /// </summary>
    private List<DeckItem_Select> m_SelectItems = new List<DeckItem_Select>();

    /// <summary>
    /// Returns the live list rather than a copy, so callers that modify it bypass UpdateState.
    /// </summary>
    public List<DeckItem_Select> SelectItems
    {
        get { return m_SelectItems;}
    }

    public int MaxSelect
    {
        get { return m_MaxSelectItem; }
        set { m_MaxSelectItem = value; }
    }

    public delegate void OnSelectChange(List<CardInfo> itemList);

    /// <summary>
    /// Receives the whole current selection as CardInfo values after each change; a new list is
    /// built for every call.
    /// </summary>
    public OnSelectChange onSelectChange;

    public delegate void OnSelectBound(DeckItem_Select tDs, bool isSelect);

    /// <summary>
    /// Fired for the clicked item only, with true on select and false on deselect.
    /// </summary>
    public OnSelectBound onSelectBound;

    public delegate void OnInitEnd();
    public event OnInitEnd onInitEnd;

    // Use this for initialization
    void Start()
    {
        
    }

    /// <summary>
    /// Only the two delegates are cleared here; onInitEnd subscribers are left attached.
    /// </summary>
    void OnDestroy()
    {
        onSelectChange = null;
        onSelectBound = null;
    }

    public void SetPrefab(GameObject obj)
    {
        m_DeckItemPrefab = obj;
    }

    /// <summary>
    /// The coroutine is stopped by its string name, which works only because initCards is also
    /// started by name. Calling UpdateState before rebuilding tells listeners the selection is now
    /// empty.
    /// </summary>
    public void Init(List<CardInfo> cardList)
    {
        StopCoroutine("initCards");
        m_SelectItems.Clear();
        UpdateState();
        StartCoroutine("initCards", cardList);
    }

    /// <summary>
    /// Item objects at index idx are reused while they exist, and new ones are created past
    /// m_Items.Count. After the loop, items beyond the card count are destroyed, so m_Items ends
    /// with exactly one entry per card.
    /// </summary>
    IEnumerator initCards(List<CardInfo> cardList)
    {
        int idx = 0;
        int i = 0;
        foreach (CardInfo info in cardList)
        {
            if (idx < m_Items.Count)
            {
                m_Items[idx].Set(info);
            }
            else
            {
                // Only newly created items get the click handler, drag panel and radio root wired
                // here; reused items keep the wiring from when they were created.
                GameObject newitem = Instantiate(m_DeckItemPrefab) as GameObject;
                DeckItem_Select ditem = newitem.GetComponent<DeckItem_Select>();
                newitem.transform.parent = m_Grid.transform;
                newitem.transform.localScale = new Vector3(1, 1, 1);
                newitem.transform.localPosition = new Vector3(0, 0, 0);

                newitem.name = string.Format("CardItem{0:000}", idx);
                newitem.GetComponent<XUIButton>().AddClickDelegate(ItemClickDelegate);
                newitem.GetComponent<NGUIDragPanelContents>().draggablePanel = m_Panel;
                newitem.GetComponent<NGUICheckbox>().radioButtonRoot = m_Grid.transform;

                ditem.Set(info);
                m_Items.Add(ditem);
            }
            // Every item is shown as unselected, matching m_SelectItems, which Init has already
            // cleared.
            m_Items[idx].Select(false);
            //禁用掉单个卡牌的panel
            Destroy(m_Items[idx].Card.GetComponent<NGUIPanel>());
            ++idx;
            // The grid is repositioned and two frames are skipped after every third card. With 7
            // cards, the pauses come after the 3rd and 6th cards.
            if (++i > 2)
            {
                i = 0;
                m_Grid.Reposition();
                yield return null;
                yield return null;

            }
        }
        //删除多余
        while (idx < m_Items.Count)
        {
            // The index stays at idx because RemoveAt shifts the next surplus item into that slot.
            Destroy(m_Items[idx].gameObject);
            m_Items.RemoveAt(idx);
        }
        // onInitEnd runs before the final Reposition, so listeners see the items before the last
        // batch is laid out.
        if (onInitEnd != null)
        {
            onInitEnd();
        }
        m_Grid.Reposition();
    }

    /// <summary>
    /// Toggles the clicked item. An unselected item is considered only if its CanSelect returns
    /// true.
    /// </summary>
    void ItemClickDelegate(GameObject obj)
    {
        DeckItem_Select item = obj.GetComponent<DeckItem_Select>();
        if (item.isSelected)
        {

            item.Select(false);
            if (onSelectBound != null)
                onSelectBound(item, false);

            m_SelectItems.Remove(item);

            UpdateState();
        }
        else
        {
            if (item.CanSelect())
            {
                // With a cap of 1 the panel behaves like a radio group. The previous pick gets
                // Select(false) and is cleared without an onSelectBound call, then the new item is
                // added.
                if (m_MaxSelectItem == 1)
                {
                    if (m_SelectItems.Count > 0)
                    {
                        m_SelectItems[0].Select(false);
                        m_SelectItems.Clear();
                    }
                    item.Select(true);
                    if (onSelectBound != null)
                        onSelectBound(item, true);

                    m_SelectItems.Add(item);

                    UpdateState();

                }
                else if (m_SelectItems.Count < m_MaxSelectItem)
                {
                    item.Select(true);
                    if (onSelectBound != null)
                        onSelectBound(item, true);

                    m_SelectItems.Add(item);

                    UpdateState();
                }
                else
                {
                    // Shown when the cap is already reached. For example, with m_MaxSelectItem 3
                    // and three items picked, a fourth click only shows this popup, formatted with
                    // the cap.
                    string titlt = string.Format(StringLoc.Loc("eCardSelectBaxMax"), m_MaxSelectItem);
                    PanelManagerCtrl.ShowPopup(titlt, null);

                }
            }

        }
    }
    /// <summary>
    /// Does nothing unless onSelectChange has a listener. Otherwise it collects each selected
    /// item's Card.Info in selection order.
    /// </summary>
    private void UpdateState()
    {
        if (onSelectChange != null)
        {
            List<CardInfo> mList = new List<CardInfo>();
            foreach (DeckItem_Select tDs in m_SelectItems)
            {
                mList.Add(tDs.Card.Info);
            }
            onSelectChange(mList);
        }
    }
    /// <summary>
    /// 删除自己
    /// </summary>
    public bool RemoveItem(int iSlot)
    {
        // Drops selected entries whose card sits in bag slot iSlot, then notifies listeners. Item
        // visuals are not deselected here.
        for (int i = 0; i < m_SelectItems.Count; ++i)
        {
            if (m_SelectItems[i].Card.Info.bagSlot == iSlot)
            {
                m_SelectItems.Remove(m_SelectItems[i]);
            }
        }
        UpdateState();
        return false;
    }

    public List<DeckItem_Select> GetAllItem()
    {
        return m_Items;
    }

    /// <summary>
    /// Deselects and removes only the first selected entry whose card IsEqual to pCardInfo.
    /// Listeners are notified even when nothing matched.
    /// </summary>
    public void HideSelect(CardInfo pCardInfo)
    {
        for (int i = 0, max = m_SelectItems.Count; i < max; ++i)
        {
            CardInfo tCardInfo = m_SelectItems[i].Card.Info;
            if (tCardInfo.IsEqual(pCardInfo))
            {
                m_SelectItems[i].Select(false);
                m_SelectItems.RemoveAt(i);
                break;
            }
        }
        UpdateState();
    }
}
