/*
 * Card collection screen with two tabs: collectable cards, owned and not yet owned, and the
 * player's card fragments. Start registers back input and the compose acknowledgement, builds both
 * lists, then hooks the scroll bar so each collection item checks its own position while
 * scrolling. Images are loaded by coroutines spread over frames after the items exist. When a
 * fragment is composed, the acknowledgement updates or removes that fragment, removes items at the
 * consumed slot and adds the new card to the owned grid. The panel is hidden or shown by moving
 * its transform, optionally after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using gd.cg.info;
public class Panel_CardCollection : MonoBehaviour
{
    [SerializeField]
    private GameObject m_FragmentObj;
    [SerializeField]
    private GameObject m_AllObj;

    [SerializeField]
    private NGUIDraggablePanel m_FragmentDraggablePanel;
    [SerializeField]
    private NGUIDraggablePanel m_AllDraggablePanel;

    [SerializeField]
    private XUIButton m_AllBtn;
    [SerializeField]
    private XUIButton m_FragmentBtn;
    [SerializeField]
    private XUIButton BackBtn;

    [SerializeField]
    private CardInBagItem m_PrefabCardInBag;
    [SerializeField]
    private NGUIGrid m_FragmentGrid;

    [SerializeField]
    private CardCollectionItem m_CollectionCard;
    [SerializeField]
    private NGUITable m_Table;
    [SerializeField]
    private NGUIGrid m_Grid01;
    [SerializeField]
    private NGUIGrid m_Grid02;

    [SerializeField]
    private Transform m_TransPosition;
    [SerializeField]
    private float m_TranUpY;
    [SerializeField]
    private float m_TranDownY;
    [SerializeField]
    private NGUIScrollBar m_ScrollBar;

    private bool m_IsHide;


    /// <summary>
    /// Set in Awake to the most recently created panel, so other panels can call Show on it.
    /// </summary>
    public static Panel_CardCollection Instance = null;

    [SerializeField]
    private List<CardCollectionItem> m_List = new List<CardCollectionItem>();

    [SerializeField]
    private List<CardInBagItem> m_FragmentCardList = new List<CardInBagItem>();
    void Awake()
    {
        Instance = this;
        m_IsHide = true;

    }

    void Start()
    {
        InputManager.Instance.Register(IBackDeleagte);
        MenuObject.Instance.onsplitComposeCardAck += onsplitComposeCardAck;
        Init();
        LogManager.Log_Error("Card Data Num:" + PlayerInfomation.Instance.CardData.Count);
        m_ScrollBar.onChange += onChange;
    }

    void OnDestroy()
    {
        InputManager.Instance.UnRegister(IBackDeleagte);
        MenuObject.Instance.onsplitComposeCardAck -= onsplitComposeCardAck;
    }

    void Init()
    {
        m_FragmentBtn.AddClickDelegate(ShowFragment);
        m_AllBtn.AddClickDelegate(ShowAll);
        BackBtn.AddClickDelegate(BackDelegate);
        CreateItem();
        CreateFragment();
    }

    void ShowFragment(GameObject gObj)
    {
        // Tabs switch by position, not by activation: the shown object goes to the origin and the
        // other to -6000 on y, then both draggable panels reset their scroll positions.
        m_FragmentObj.transform.localPosition = new Vector3(0, 0, 0);
        m_AllObj.transform.localPosition = new Vector3(0, -6000, 0);

        m_FragmentDraggablePanel.ResetPosition();
        m_AllDraggablePanel.ResetPosition();
    }

    void ShowAll(GameObject gObj)
    {
        m_FragmentObj.transform.localPosition = new Vector3(0, -6000, 0);
        m_AllObj.transform.localPosition = new Vector3(0, 0, 0);

        m_FragmentDraggablePanel.ResetPosition();
        m_AllDraggablePanel.ResetPosition();
    }

    void BackDelegate(GameObject gObj)
    {
        IBackDeleagte();
    }

    /// <summary>
    /// Shared by the back button and the registered back input; both return to the team panel.
    /// </summary>
    void IBackDeleagte()
    {
        PanelManagerCtrl.BringIn("CardAllTeam_Panel", SwitchType.None);
    }


    void CreateItem()
    {
        // Keys are the group IDs of owned collectable cards; used only as a set to exclude those
        // groups in the second pass.
        Dictionary<int, int> exiDic = new Dictionary<int, int>();
        List<CardInfo> cardData = new List<CardInfo>(PlayerInfomation.Instance.CardData.Values);
        cardData.Sort(PlayerInfoDataTool.SortCard);
        for (int i = 0, imax = cardData.Count; i < imax; ++i)
        {
            CardInfo ci = cardData[i];
            // Only non-fragment cards of rarity 2 or higher enter the owned grid, and every such
            // card gets its own item even if its group is already present.
            if (ci.Data.Rarity >= 2 && ci.IsFragment == false)
            {
                // The group ID is the thousands block of the ID: 1234567 / 1000 = 1234, then 1234
                // % 1000 = 234.
                int groupID = ci.ID / 1000;
                groupID = groupID % 1000;
                GameObject go = NGUITools.AddChild(m_Grid01.gameObject, m_CollectionCard.gameObject);
                go.name = ci.ID.ToString();
                CardCollectionItem cci = go.GetComponent<CardCollectionItem>();
                cci.Set(ci.ID, false);
                m_List.Add(cci);
                if (!exiDic.ContainsKey(groupID))
                {
                    exiDic.Add(groupID, groupID);
                }
            }
        }

        Dictionary<int, int> didDic = new Dictionary<int, int>();
        // Second pass over all card definitions: for each group of rarity above 1 that is not
        // owned, the first ID met in dictionary enumeration order becomes that group's
        // placeholder.
        foreach (KeyValuePair<int, CardData> kvp in DataManager.Instance.CardData)
        {
            int id = kvp.Key;
            CardData cd = kvp.Value;
            int groupID = id / 1000;
            groupID = groupID % 1000;
            if (cd.Rarity > 1 && !didDic.ContainsKey(groupID) && !exiDic.ContainsKey(groupID))
            {
                // IDs not ending in 0 are only logged; they are still used.
                if (id % 10 != 0)
                {
                    Debug.LogError("ID:" + id);
                }
                didDic.Add(groupID, id);
            }
        }
        List<int> didList = new List<int>(didDic.Values);
        for (int i = 0, imax = didList.Count; i < imax; ++i)
        {
            GameObject go = NGUITools.AddChild(m_Grid02.gameObject, m_CollectionCard.gameObject);
            CardCollectionItem cci = go.GetComponent<CardCollectionItem>();
            CardData cd = DataManager.Instance.CardData[didList[i]];
            int id = cd.Id;
            cci.Set(id, true);
            // The name encodes remaining progress and rarity, e.g. m_Process 0.25 and rarity 3
            // give 100 - 25 = 75, so the name is 075_03.
            go.name = string.Format("{0:000}_{1:00}", 100 - (int)(cci.m_Process * 100), cd.Rarity);
            m_List.Add(cci);
        }

        m_Grid01.Reposition();
        m_Grid02.Reposition();
        m_Table.Reposition();
        // Images load after layout, from a coroutine, rather than while items are created.
        StartCoroutine(LoadIamge());
    }


    /// <summary>
    /// Builds one bag item per owned fragment; the slot passed to Set is what the compose
    /// acknowledgement matches against.
    /// </summary>
    void CreateFragment()
    {
        foreach (KeyValuePair<int, CardInfo> kvp in PlayerInfomation.Instance.CardData)
        {
            CardInfo ci = kvp.Value;
            if (ci.IsFragment)
            {
                GameObject go = NGUITools.AddChild(m_FragmentGrid.gameObject, m_PrefabCardInBag.gameObject);
                go.name = ci.ID.ToString();
                CardInBagItem cci = go.GetComponent<CardInBagItem>();
                cci.Set(ci.ID, ci.bagSlot);
                m_FragmentCardList.Add(cci);
            }
        }
        m_FragmentGrid.Reposition();
        StartCoroutine(LoadFragmentImage());
    }

    private IEnumerator LoadFragmentImage()
    {
        yield return null;
        int i = 0;
        int imax = m_FragmentCardList.Count;
        while (i < imax)
        {
            m_FragmentCardList[i].Load();
            // Items at index 0, 10, 20 and so on wait one second and the others one frame, so 25
            // fragments take about three seconds plus 22 frames.
            if (i % 10 == 0)
            {
                yield return new WaitForSeconds(1.0f);
            }
            else
            {
                yield return null;
            }
            ++i;
        }
    }

    /// <summary>
    /// Same pacing as the fragment loader but with 0.8 second pauses; imax is fixed at start, and
    /// the compose handler loads the items it adds itself.
    /// </summary>
    IEnumerator LoadIamge()
    {
        yield return null;
        int i = 0;
        int imax = m_List.Count;
        while (i < imax)
        {
            m_List[i].Load();
            if (i % 10 == 0)
            {
                yield return new WaitForSeconds(0.8f);
            }
            else
            {
                yield return null;
            }
            ++i;
        }
    }


    void onsplitComposeCardAck(byte bagID, uint oldSlot, uint newSlot)
    {
        // Finds the fragment at the consumed slot and refreshes its count; when the count reaches
        // zero it is detached and destroyed, and the loop stops.
        for (int i = 0, imax = m_FragmentCardList.Count; i < imax; ++i)
        {
            CardInBagItem cb = m_FragmentCardList[i];
            if (cb.m_Slot == oldSlot)
            {
                cb.UpdateInfo();
                if (cb.m_Num == 0)
                {
                    m_FragmentCardList.Remove(cb);
                    // Detaching first keeps the item out of the Reposition that follows, since
                    // Destroy only takes effect at the end of the frame.
                    cb.gameObject.transform.parent = null;
                    Destroy(cb.gameObject);
                    break;
                }
            }
        }
        m_FragmentGrid.Reposition();

        for (int i = 0; i < m_List.Count; ++i)
        {
            var item = m_List[i];
            if (item.m_Slot == oldSlot)
            {
                m_List.Remove(item);
                item.transform.parent = null;
                Destroy(item.gameObject);
            }
        }
        m_Grid02.Reposition();

        GameObject go = NGUITools.AddChild(m_Grid01.gameObject, m_CollectionCard.gameObject);
        CardCollectionItem cci = go.GetComponent<CardCollectionItem>();
        // The new card is looked up with its slot as the CardData key, and its image is loaded at
        // once.
        int id = PlayerInfomation.Instance.CardData[(int)newSlot].ID;
        go.name = id.ToString();
        cci.Set(id, false);
        cci.Load();
        m_List.Add(cci);
        m_Grid01.Reposition();

        m_Grid02.Reposition();
        m_Table.Reposition();

    }

    /// <summary>
    /// Runs on every scroll-bar change, passing the reference transform and the two y limits to
    /// each collection item.
    /// </summary>
    void onChange(NGUIScrollBar sb)
    {
        for (int i = 0; i < m_List.Count; ++i)
        {
            m_List[i].TestPosition(m_TransPosition, m_TranUpY, m_TranDownY);
        }
    }
    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide(float delay)
    {
        // A zero delay hides the panel at once; any other delay hides it from a coroutine, while
        // Show always goes through a coroutine.
        if (delay == 0)
        {
            transform.localPosition = new Vector3(0, -3000, 0);
            m_IsHide = true;
        }
        else
        {
            StartCoroutine(HideCoroutine(delay));
        }
    }

    private IEnumerator HideCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        transform.localPosition = new Vector3(0, -3000, 0);
        m_IsHide = true;
    }

    /// <summary>
    /// 显示
    /// </summary>
    public void Show(float delay)
    {
        StartCoroutine(ShowCoroutine(delay));
    }

    private IEnumerator ShowCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        transform.localPosition = new Vector3(0, 0, 0);
        m_IsHide = false;
    }
}
