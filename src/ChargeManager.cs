using UnityEngine;
using System.Collections;

/// <summary>
/// The bridge to the platform: login at the login web service, choice of game server, analytics
/// messages, guest upgrade and purchases. Created on first use and kept across scenes.
///
/// Login web service, POST {LoginURL}/game_login.php, form fields: type (PlayerInfomation.eUserType
/// as a number), account, password, guest (1 for a guest: account is its stored id, empty the
/// first time, and password is empty). The answer is a JSON object:
///   {"status":"ok","account":"name","servers":[{"id":1,"name":"..","state":"..","ip":"127.0.0.1","port":7001}]}
///   where account is the account to log in with (for a new guest, the id made for it);
///   {"status":"maintenance"} or {"status":"fail"} (wrong account or password).
/// </summary>
public class ChargeManager : MonoBehaviour
{
    /// <summary>
    /// Where the login web service and the game server run; set by the host before the game starts.
    /// </summary>
    public static string Host = "127.0.0.1";
    public static int LoginPort = 8080;
    public static int GamePort = 7001;

    /// <summary>
    /// The platform store. This build has none: every purchase answers unpaid, unless a test puts
    /// its own answer here.
    /// </summary>
    public static System.Func<int, bool> StorePurchase = delegate(int value) { return false; };

    private static ChargeManager m_Instance;
    public static ChargeManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject obj = new GameObject("ChargeManager");
                DontDestroyOnLoad(obj);
                m_Instance = obj.AddComponent<ChargeManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Whether the login screens show the account form and the server address row.
    /// </summary>
    public bool ShowLogin = true;
    public string ServerIP = Host;
    public int ServerPort = GamePort;

    private JSONArray m_ServerList = new JSONArray();

    public string LoginURL
    {
        get { return "http://" + Host + ":" + LoginPort; }
    }

    /// <summary>
    /// Logs in with PlayerInfomation's account; the answer arrives as MenuObject.On_GetServerList,
    /// On_UserLoginStatus or, when the service cannot be reached, On_ConnectServerFailed.
    /// </summary>
    public void Login()
    {
        StartCoroutine(LoginCoroutine());
    }

    private IEnumerator LoginCoroutine()
    {
        PlayerInfomation info = PlayerInfomation.Instance;
        WWWForm form = new WWWForm();
        form.AddField("type", (int)info.UserType);
        form.AddField("account", info.IsGuest ? PlayerPrefs.GetString("KEY_GuestAccount") : info.UserName);
        form.AddField("password", info.IsGuest ? string.Empty : info.Password);
        form.AddField("guest", info.IsGuest ? 1 : 0);
        WWW www = new WWW(LoginURL + "/game_login.php", form);
        yield return www;

        if (www.error != null)
        {
            LogManager.Log_Error("Login error: " + www.error);
            MenuObject.Instance.On_ConnectServerFailed();
            yield break;
        }
        JSONObject answer = JSONConvert.DeserializeObject(www.text);
        string status = answer != null && answer.ContainsKey("status") ? answer["status"].ToString() : "fail";
        if (status != "ok")
        {
            MenuObject.Instance.On_UserLoginStatus(StringLoc.Loc(status == "maintenance" ? "tLoginMaintenance" : "tLoginFail"));
            yield break;
        }
        info.UserName = answer["account"].ToString();
        if (info.IsGuest)
        {
            info.Password = string.Empty;
            PlayerPrefs.SetString("KEY_GuestAccount", info.UserName);
            PlayerPrefs.Save();
        }
        m_ServerList = (JSONArray)answer["servers"];
        MenuObject.Instance.On_GetServerList(m_ServerList.ToString());
    }

    /// <summary>
    /// Connects to the server with this id from the last server list (ServerIP and ServerPort are
    /// kept for an id not in it) and asks for the login token; On_RequestTokenResult follows.
    /// </summary>
    public void SelectServer(int id)
    {
        foreach (JSONObject server in m_ServerList)
        {
            if (server["id"].ToString() == id.ToString())
            {
                ServerIP = server["ip"].ToString();
                ServerPort = int.Parse(server["port"].ToString());
            }
        }
        PlayerInfomation info = PlayerInfomation.Instance;
        CS_Main.Instance.g_commModule.Connect(ServerIP, ServerPort);
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestToken(info.UserName, info.Password, (EThirdPartyUserType)info.UserType));
    }

    /// <summary>
    /// Analytics events, written to the log.
    /// </summary>
    public void PostMessage(string name, params object[] args)
    {
        LogManager.Log_Info("PostMessage " + name + " " + string.Join(",", System.Array.ConvertAll(args, a => System.Convert.ToString(a))));
    }

    public void InitPost()
    {
        LogManager.Log_Info("InitPost");
    }

    /// <summary>
    /// The nickname the platform gives the player; this platform gives none ("").
    /// </summary>
    public string GetDefaultName()
    {
        return string.Empty;
    }

    /// <summary>
    /// Turns the guest account into a registered one, through the register dialog in guest mode.
    /// </summary>
    public void UpgradeGuest()
    {
        PanelManagerCtrl.ShowDialog("Register_Dlg");
        PanelManagerCtrl.GetDialogComponent<Panel_Register>("Register_Dlg").IsGuest = true;
    }

    /// <summary>
    /// Buys gold worth value at the store. A paid purchase is credited by the game server
    /// (On_RechargeGold closes the wait); an unpaid one ends here.
    /// </summary>
    public void Charge(int value)
    {
        PanelManagerCtrl.ShowWait();
        if (StorePurchase(value))
        {
            PostMessage("pay", value);
            return;
        }
        PanelManagerCtrl.HideWait();
        PanelManagerCtrl.ShowPopup(StringLoc.Loc("tStoreNotPaid"));
    }
}
