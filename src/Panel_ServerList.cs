/*
 * Fills a scrolling grid with one item per server entry from a JSON array. Set reads the last used
 * server id from player prefs and moves the matching item under a separate recent-server
 * transform. Every item is named by its index and given its JSON entry.
 */
using UnityEngine;

public class Panel_ServerList : MonoBehaviour
{
    #region member
    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private NGUIGrid m_Grid;
    [SerializeField]
    private NGUIDraggablePanel m_Panel;
    [SerializeField]
    private Transform m_Recent;
    #endregion

    #region main method
    private void Start()
    {
    }
    public void Set(JSONArray list)
    {
        string tRecentID = string.Empty;
        if (PlayerPrefs.HasKey("kRecentServerID"))
        {
            tRecentID = PlayerPrefs.GetString("kRecentServerID");
        }

        int tCount = 0;
        foreach (JSONObject tItem in list)
        {
            LogManager.Log_Debug(tItem.ToString());
            GameObject tObj = Instantiate(m_ItemPrefab) as GameObject;
            ServerListItem tServer = tObj.GetComponent<ServerListItem>();
            tObj.transform.parent = m_Grid.transform;
            // The id is compared as text, and the recent item is left out of the grid's
            // Reposition.
            if (tItem["id"].ToString() == tRecentID)
            {
                tObj.transform.parent = m_Recent;
            }
            tObj.transform.localScale = Vector3.one;
            tObj.transform.localPosition = Vector3.zero;
            tObj.name = string.Format("Item{0:000}", tCount);
            tServer.Set(tItem);
            tCount++;
        }
        m_Grid.Reposition();
    }

    #endregion
}
