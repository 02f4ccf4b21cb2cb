/*
 * Shows where to obtain fragments of a card or equipment item, identified by its merge item ID.
 * Set stores the merge ID, slot and bag ID, then fills the header with the item icon, name and
 * owned count over the merge requirement. It then adds one SearchGoItem per source listed in
 * SearchMaterialData, or shows m_FlagObj when no source exists. The detail button opens the card
 * detail dialog for the final evolution of the related card and moves this panel and two others to
 * their hidden positions. Hide and Show move the panel by position, optionally after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panel_FindFragmentCard : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance so other panels can call Hide or Show on
    /// it.
    /// </summary>
    public static Panel_FindFragmentCard Instance = null;
    public int m_Slot { get;private set; }
    public int m_BagID { get; private set; }
    public int m_MergeID { get; private set; }

    [SerializeField]
    NGUILabel m_Num;
    [SerializeField]
    XUIButton m_CloseBtn;
    [SerializeField]
    BagShowItem m_Item;
    [SerializeField]
    NGUILabel m_TittleName;
    [SerializeField]
    NGUILabel m_NotifyName;
    [SerializeField]
    SearchGoItem m_SearchPrefab;
    [SerializeField]
    NGUIGrid m_Grid;
    [SerializeField]
    GameObject m_FlagObj;
    [SerializeField]
    XUIButton m_DetailBtn;

    /// <summary>
    /// Card ID from the four-argument Set. Zero means it is looked up from the merge item when the
    /// detail button is pressed.
    /// </summary>
    int m_ID;

    int Count;
    /// <summary>
    /// Becomes true once CreateSingleItem adds any source row. CreateSearchMaterial uses it to
    /// decide whether to show m_FlagObj.
    /// </summary>
    bool m_Flag;
    bool m_IsHide;
  
    private void Awake()
    {
        Instance = this;
        m_IsHide = true;
    }

    void Start()
    {
        Init();
    }

    void onDestroy()
    {
      
    }

    void Init()
    {
        m_CloseBtn.AddClickDelegate(CloseDelegate);
        m_DetailBtn.AddClickDelegate(DetailBtnDelegate);

    }

    void CloseDelegate(GameObject gObj)
    {
        PanelManagerCtrl.DestroyDialog(name);
    }

    /// <summary>
    /// Stores the card ID first so the detail button can use it directly instead of resolving it
    /// through ItemData.
    /// </summary>
    public void Set(int pMergeID, int pSLot, int pBagID, int pID)
    {
        m_ID = pID;
        Set(pMergeID, pSLot, pBagID);
    }

    /// <summary>
    /// m_MergeID must be a key of ItemData, because InitInfo reads it with the indexer.
    /// </summary>
    public void Set(int pMergeID, int pSLot, int pBagID)
    {
        m_MergeID = pMergeID;
        m_Slot = pSLot;
        m_BagID = pBagID;
        InitInfo();
        CreateSearchMaterial();
    }

    /// <summary>
    /// Resolves a card ID, either m_ID or the MergeId of the merge item when m_ID is zero. It then
    /// follows EvolveID links until one is zero, so the detail dialog shows the last evolution: if
    /// 101 evolves to 102 and 102 has EvolveID 0, card 102 is shown. Each EvolveID must be a key of
    /// CardData, or the indexer throws. In the fallback branch m_ID keeps the resolved value, so
    /// later clicks take the first branch.
    /// </summary>
    void DetailBtnDelegate(GameObject tObj)
    {
        if (m_ID != 0)
        {
            if (DataManager.Instance.CardData.ContainsKey(m_ID))
            {
                CardData tCData= DataManager.Instance.CardData[m_ID];
                while(tCData.EvolveID!=0)
                {
                    tCData = DataManager.Instance.CardData[tCData.EvolveID];
                }
                CardInfo tCInfo = new CardInfo(tCData.Id);
                PanelManagerCtrl.ShowDialog("CardDetailedInfo_Dlg");
                PanelManagerCtrl.GetDialogComponent<Panel_CardDetailedInfo>("CardDetailedInfo_Dlg").Set(tCInfo, true, false);
                // After 0.1 seconds, this panel, the top bar and the card collection are moved to
                // their hidden positions.
                Hide(0.1f);
                Panel_Top.Instance.Hide(0.1f);
                Panel_CardCollection.Instance.Hide(0.1f);
            }
        }
        else
        {
            if (DataManager.Instance.ItemData.ContainsKey(m_MergeID))
            {
                m_ID = DataManager.Instance.ItemData[m_MergeID].MergeId;
                if (DataManager.Instance.CardData.ContainsKey(m_ID))
                {
                    CardData tCData= DataManager.Instance.CardData[m_ID];
                    while (tCData.EvolveID != 0)
                    {
                        tCData = DataManager.Instance.CardData[tCData.EvolveID];
                    }
                    CardInfo tCInfo = new CardInfo(tCData.Id);
                    PanelManagerCtrl.ShowDialog("CardDetailedInfo_Dlg");
                    PanelManagerCtrl.GetDialogComponent<Panel_CardDetailedInfo>("CardDetailedInfo_Dlg").Set(tCInfo, true, false);
                    Hide(0.1f);
                    Panel_Top.Instance.Hide(0.1f);
                    Panel_CardCollection.Instance.Hide(0.1f);
                }
            }
        }
    }

    /// <summary>
    /// Rows are added in a fixed order: each map in MapList, then raid boss, raid shop, PVP shop,
    /// Ls shop, G shop and daily, each only when its field equals 1. Map rows use the dictionary
    /// value as the map ID, and the key is not used.
    /// </summary>
    void CreateSearchMaterial()
    {
        if (DataManager.Instance.SearchMaterialData.ContainsKey(m_MergeID))
        {
            SearchMaterialData tMaterialData = DataManager.Instance.SearchMaterialData[m_MergeID];
            if (tMaterialData.MapList.Count > 0)
            {
                foreach (KeyValuePair<int, int> kvp in tMaterialData.MapList)
                {
                    int MapID = kvp.Value;
                    CreateSingleItem(m_MergeID, SearchMaterialType.SM_MapID, MapID);

                }
            }
            if (tMaterialData.RAIDBOSS == 1)
            {
                CreateSingleItem(m_MergeID, SearchMaterialType.SM_RaidBoss, 0);
            }

            if (tMaterialData.RAIDshop == 1)
            {
                CreateSingleItem(m_MergeID, SearchMaterialType.SM_RaidShop, 0);
            }

            if (tMaterialData.PVPshop == 1)
            {
                CreateSingleItem(m_MergeID, SearchMaterialType.SM_PVPShop, 0);
            }

            if (tMaterialData.Lsshop == 1)
            {
                CreateSingleItem(m_MergeID, SearchMaterialType.Sm_LsShop, 0);
            }

            if (tMaterialData.Gshop == 1)
            {
                CreateSingleItem(m_MergeID, SearchMaterialType.Sm_Gshop, 0);
            }

            if (tMaterialData.Daily == 1)
            {
                CreateSingleItem(m_MergeID, SearchMaterialType.Sm_Daily, 0);
            }
        }
        // m_FlagObj shows only when no row was created, which includes the case where the merge ID
        // has no SearchMaterialData entry.
        NGUITools.SetActive(m_FlagObj, !m_Flag);
    }

    void CreateSingleItem(int pSearchID, SearchMaterialType pSearchType, int pDataID)
    {
        m_Flag = true;
        GameObject tObj = NGUITools.AddChild(m_Grid.gameObject, m_SearchPrefab.gameObject);
        SearchGoItem sItem = tObj.GetComponent<SearchGoItem>();
        sItem.Set(pSearchID, pSearchType, pDataID);
        // Clicking any source row destroys this dialog through onSearchClick.
        sItem.onSearchClick += onSearchClick;
    }

    void onSearchClick()
    {
        PanelManagerCtrl.DestroyDialog(name);
    }

    /// <summary>
    /// Item types 12 and 13 take the count from the equipment bag, and types 1 and 16 take it from
    /// the card bag. Any other type leaves m_Num and m_NotifyName as they were.
    /// </summary>
    void InitInfo()
    {
        m_Item.Set(m_MergeID, 1);
        UseItemData tData= DataManager.Instance.ItemData[m_MergeID];
        if (tData.ItemType == 13 || tData.ItemType == 12)
        {
            InifEquipmentInfo();
        }
        else if (tData.ItemType == 1 || tData.ItemType == 16)
        {
            InitCardInfo();
        }
        m_TittleName.text = string.Format("{0}", m_Item.ItemName);

    }

    /// <summary>
    /// Shows how many of this fragment are in the card bag. When CardMergeData has the merge ID,
    /// the text reads count/required, so 3 held of 10 gives "3/10". The count is tinted with one
    /// color tag when at least one is held and another at zero, and the tip receives the required
    /// number. Otherwise only the count is shown.
    /// </summary>
    void InitCardInfo()
    {
        int tNum = PlayerInfoDataTool.CardNumInBag(m_MergeID);
        if (DataManager.Instance.CardMergeData.ContainsKey(m_MergeID))
        {
            if (tNum > 0)
            {
                m_Num.text = string.Format("[00ff00]{0}[-]/{1}", tNum, DataManager.Instance.CardMergeData[m_MergeID].MergeMaxNum);
            }
            else
            {
                m_Num.text = string.Format("[ff0000]{0}[-]/{1}", tNum, DataManager.Instance.CardMergeData[m_MergeID].MergeMaxNum);
            }

            m_NotifyName.text = string.Format(StringLoc.Loc("UI_FindFragmentCard_TipTittle"), DataManager.Instance.CardMergeData[m_MergeID].MergeMaxNum);
        }
        else
        {
            m_Num.text = string.Format("[00ff00]{0}[-]", tNum);
        }
    }

    /// <summary>
    /// Same display as InitCardInfo, but the count is the FragmentCount of the equipment at m_Slot
    /// in the equipment bag. If that slot is missing, nothing is written.
    /// </summary>
    void InifEquipmentInfo()
    {
        if (PlayerInfomation.Instance.EquipmentBagData.ContainsKey(m_Slot))
        {
            EquipmentInfo tInfo = PlayerInfomation.Instance.EquipmentBagData[m_Slot];
            int tNum = tInfo.FragmentCount;
            if (DataManager.Instance.EquipmentMergeData.ContainsKey(m_MergeID))
            {
                if (tNum > 0)
                {
                    m_Num.text = string.Format("[00ff00]{0}[-]/{1}", tNum, DataManager.Instance.EquipmentMergeData[m_MergeID].MergeMaxNum);
                }
                else
                {
                    m_Num.text = string.Format("[ff0000]{0}[-]/{1}", tNum, DataManager.Instance.EquipmentMergeData[m_MergeID].MergeMaxNum);
                }
                m_NotifyName.text = string.Format(StringLoc.Loc("UI_FindFragmentCard_TipTittle"), DataManager.Instance.EquipmentMergeData[m_MergeID].MergeMaxNum);
            }
            else
            {
                m_Num.text = string.Format("[00ff00]{0}[-]", tNum);
            }
        }
    }

    void ClosePanel()
    {
        PanelManagerCtrl.DestroyDialog(name);
    }
    
    /// <summary>
    /// A delay of exactly zero moves the panel to y = 6000 at once. Any other delay does the move
    /// from a coroutine after that many seconds.
    /// </summary>
    public void Hide(float delay)
    {
        if (delay == 0f)
        {
            transform.localPosition = new Vector3(0, 6000, 0);
            m_IsHide = true;
        }
        else
        {
            StartCoroutine(HideCoroutine(delay));
        }
    }
    IEnumerator HideCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        
        transform.localPosition = new Vector3(0, 6000, 0);
        m_IsHide = true;
        
    }
    

    /// <summary>
    /// Always goes through the coroutine, so even a zero delay returns the panel to the origin no
    /// earlier than the next frame.
    /// </summary>
    public void Show(float delay)
    {
        
        StartCoroutine(ShowCoroutine(delay));
    }
    IEnumerator ShowCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        transform.localPosition = new Vector3(0, 0, 0);
        m_IsHide = false;
    }
}
