/*
 * One row in a list of places where a material can be obtained. Set stores the search id, source
 * type and data id, then writes the row's localized text; for map sources, the text names the
 * level and depends on its sub-type. Clicking Go first raises onSearchClick so the owner can
 * react, then passes all three values to PlayerInfoDataTool.SearchMaterial. Start registers the
 * click handler and turns the Go button on in the main menu and PVE level scenes; SetBtn lets
 * callers set it directly.
 */
using UnityEngine;

public class SearchGoItem : MonoBehaviour {
    [SerializeField]
    private NGUILabel m_Conent;

    [SerializeField]
    private XUIButton m_GoBtn;

    /// <summary>
    /// Filled by Set; GoDelegate sends these three values unchanged.
    /// </summary>
    public SearchMaterialType m_SearchType;
    public int m_DataID;
    public int m_SearchID;

    public delegate void OnSearchClick();
    public event OnSearchClick onSearchClick;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        m_GoBtn.AddClickDelegate(GoDelegate);

        // In other scenes the button keeps whatever active state it already had, because Init
        // never hides it.
        if (UIManager.currentScene == SceneManager.SceneName.Menu_Main.ToString()
            || UIManager.currentScene == SceneManager.SceneName.Menu_PveLevel.ToString())
        {
            NGUITools.SetActive(m_GoBtn.gameObject, true);
        }     
    }

    private void InitInfo()
    {
        if (m_SearchType == SearchMaterialType.SM_MapID)
        {
            LevelData tLevelData = DataManager.Instance.LevelData[m_DataID];

            // Sub-type 1 picks the normal-map text and 2 the hard-map text; any other sub-type
            // leaves the label unchanged.
            if (tLevelData.MapTypeSub == 1)
            {
                m_Conent.text = string.Format(StringLoc.Loc("tSearchInMapNormal"), DataManager.Instance.LevelData[m_DataID].Name);
            }
            else if (tLevelData.MapTypeSub == 2)
            {
                m_Conent.text = string.Format(StringLoc.Loc("tSearchInMapHard"), DataManager.Instance.LevelData[m_DataID].Name);
            }
        }
        else if (m_SearchType == SearchMaterialType.SM_RaidBoss)
        {
            m_Conent.text = string.Format(StringLoc.Loc("tSearchInRaidBoss"));
        }
        else if (m_SearchType == SearchMaterialType.SM_RaidShop)
        {
            m_Conent.text = string.Format(StringLoc.Loc("tSearchInRaidShop"));
        }
        else if (m_SearchType == SearchMaterialType.SM_PVPShop)
        {
            m_Conent.text = string.Format(StringLoc.Loc("tSearchInPVPShop"));
        }
        else if (m_SearchType == SearchMaterialType.Sm_LsShop)
        {
            m_Conent.text = string.Format(StringLoc.Loc("tSearchInLsShop"));
        }
        else if (m_SearchType == SearchMaterialType.Sm_Gshop)
        {
            m_Conent.text = string.Format(StringLoc.Loc("tSearchInGshop"));
        }
        else if (m_SearchType == SearchMaterialType.Sm_Daily)
        {
            m_Conent.text = string.Format(StringLoc.Loc("tSearchInDaily"));
        }
        else if (m_SearchType == SearchMaterialType.Sm_Summon)
        {
            m_Conent.text = string.Format(StringLoc.Loc("tSearchInSummon"));
        }
    }

    /// <summary>
    /// The event fires before SearchMaterial, so the owner's handler runs first; SearchInfoItem
    /// uses it to destroy its dialog.
    /// </summary>
    private void GoDelegate(GameObject Obj)
    {
        if (onSearchClick != null)
        {
            onSearchClick();
        }

        PlayerInfoDataTool.SearchMaterial(m_SearchType, m_SearchID, m_DataID);

        
    }

    /// <summary>
    /// InitInfo runs here rather than in Start, so the text appears as soon as Set is called, while
    /// the click handler is added in Start.
    /// </summary>
    public void Set(int pSearchID, SearchMaterialType pSearchType, int pDataID)
    {
        m_SearchID = pSearchID;
        m_DataID = pDataID;
        m_SearchType = pSearchType;

        InitInfo();
    }

    public void SetBtn(bool falg)
    {
        NGUITools.SetActive(m_GoBtn.gameObject, falg);
    }
}
