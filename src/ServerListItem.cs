/*
 * One entry in a server list. Set keeps the server's JSON and shows its name and state. A click
 * selects the server by its parsed id, closes the server list dialog, shows a wait indicator, and
 * saves the id in PlayerPrefs under "kRecentServerID".
 */
using UnityEngine;

public class ServerListItem : MonoBehaviour
{
    [SerializeField]
    private XUIButton m_SelectBtn;

    [SerializeField]
    private NGUILabel m_NameText;

    [SerializeField]
    private NGUILabel m_StatusText;

    public JSONObject serverInfo;

    // Use this for initialization
    void Start () {
        m_SelectBtn.AddClickDelegate(connectDelegate);
	}

    private void connectDelegate(GameObject obj)
    {
        // The id must parse as an int; otherwise int.Parse throws and the dialog stays open with
        // nothing saved.
        ChargeManager.Instance.SelectServer(int.Parse(serverInfo["id"].ToString()));
        PanelManagerCtrl.DestroyDialog("ServerList_Dlg");

        PanelManagerCtrl.ShowWait();

        PlayerPrefs.SetString("kRecentServerID", serverInfo["id"].ToString());
        PlayerPrefs.Save();
    }

    public void Set(JSONObject json)
    {
        serverInfo = json;

        m_NameText.text = json["name"].ToString();

        m_StatusText.text = json["state"].ToString();
    }
}
