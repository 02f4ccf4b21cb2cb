/*
 * Builds the source list for one search id. Set records the id and a dialog name, then
 * CreateSearchMaterial makes one SearchGoItem row per listed map and per source flag equal to 1,
 * in a fixed order: maps, raid boss, raid shop, PVP shop, Ls shop, G shop, daily, summon. m_Flag
 * records whether any row was made, and m_FlagObj is active only when none was. Every row's click
 * is routed to onSearchClick, which destroys the named dialog.
 */
using System.Collections.Generic;
using UnityEngine;

public class SearchInfoItem : MonoBehaviour {
    [SerializeField]
    private SearchGoItem m_SearchPrefab;

    [SerializeField]
    private NGUIGrid m_Grid;

    [SerializeField]
    private GameObject m_FlagObj;

    /// <summary>
    /// Set to true by CreateSingleItem and never set back, so a second Set on the same object keeps
    /// it true.
    /// </summary>
    private bool m_Flag;

    private int m_SearchID;
    private string m_DestroyName;

    void Start()
    {

    }

    public void Set(int pSearchID, string pPanelName)
    {
        m_DestroyName = pPanelName;
        m_SearchID = pSearchID;

        CreateSearchMaterial();
    }

    private void CreateSearchMaterial()
    {
        // An unknown id creates no rows, so m_FlagObj ends up active.
        if (DataManager.Instance.SearchMaterialData.ContainsKey(m_SearchID))
        {
            SearchMaterialData tSearchMaterialData = DataManager.Instance.SearchMaterialData[m_SearchID];       
         
            if (tSearchMaterialData.MapList.Count > 0)
            {
                foreach (KeyValuePair<int, int> id in tSearchMaterialData.MapList)
                {
                    // Only the entry's value is used as the map id; the key is ignored.
                    int mapID = id.Value;

                    CreateSingleItem(m_SearchID, SearchMaterialType.SM_MapID, mapID);
                }
            }

            if (tSearchMaterialData.RAIDBOSS == 1)
            {
                // Non-map sources pass 0 as the data id, which InitInfo does not read for them.
                CreateSingleItem(m_SearchID, SearchMaterialType.SM_RaidBoss, 0);
            }

            if (tSearchMaterialData.RAIDshop == 1)
            {
                CreateSingleItem(m_SearchID, SearchMaterialType.SM_RaidShop, 0);
            }

            if (tSearchMaterialData.PVPshop == 1)
            {
                CreateSingleItem(m_SearchID, SearchMaterialType.SM_PVPShop, 0);
            }

            if (tSearchMaterialData.Lsshop == 1)
            {
                CreateSingleItem(m_SearchID, SearchMaterialType.Sm_LsShop, 0);
            }

            if (tSearchMaterialData.Gshop == 1)
            {
                CreateSingleItem(m_SearchID, SearchMaterialType.Sm_Gshop, 0);
            }

            if (tSearchMaterialData.Daily == 1)
            {
                CreateSingleItem(m_SearchID, SearchMaterialType.Sm_Daily, 0);
            }

            if (tSearchMaterialData.Summon == 1)
            {
                CreateSingleItem(m_SearchID, SearchMaterialType.Sm_Summon, 0);
            }           
        }
        NGUITools.SetActive(m_FlagObj, !m_Flag);
    }

    private void CreateSingleItem(int pSearchID, SearchMaterialType pSearchType, int pDataID)
    {
        m_Flag = true;
        // AddChild places the prefab copy under the grid object.
        GameObject tBox = NGUITools.AddChild(m_Grid.gameObject, m_SearchPrefab.gameObject);
        SearchGoItem tItem = tBox.GetComponent<SearchGoItem>();
        tItem.Set(pSearchID, pSearchType, pDataID);
        tItem.onSearchClick += onSearchClick;
    }

    private void onSearchClick()
    {
        PanelManagerCtrl.DestroyDialog(m_DestroyName);
    }
}
