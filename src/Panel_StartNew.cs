/*
 * Runs the game's login screen, from the patch check through sign-in to loading the main menu.
 * Pressing the start-up button runs the patch coroutine, which shows status and progress while
 * PatchManager syncs and then reveals the login panel. Account, guest and Facebook login each fill
 * the PlayerInfomation singleton and call ChargeManager.Login with a wait indicator shown. Results
 * come back through MenuObject events: login success saves the inputs and loads the main menu, a
 * server list opens the server list dialog, and a status message or connection failure shows a
 * popup and the login panel again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panel_StartNew : MonoBehaviour
{
    [SerializeField]
    Transform m_HolderFire;

    [SerializeField]
    XUIButton    m_StartBtn;
    [SerializeField]
    XUIButton    m_StartUpBtn;
    [SerializeField]
    NGUIInputSaved    m_UserNameInput;
    [SerializeField]
    NGUIInputSaved    m_PasswordInput;
    [SerializeField]
    NGUIInputSaved    m_ServerIPInput;
    [SerializeField]
    NGUICheckbox m_SaveSetting;
    [SerializeField]
    GameObject m_LoginPanel;
    [SerializeField]
    NGUITexture m_BgTexture;
    [SerializeField]
    XUIButton m_RegisterBtn;
    [SerializeField]
    XUIButton m_GuestLoginBtn;
    [SerializeField]
    NGUILabel m_StatusText;
    [SerializeField]
    NGUISlider m_ProgressBar;
    [SerializeField]
    GameObject m_StatusPanel;
    [SerializeField]
    GameObject m_ProgressPanel;

    [SerializeField]
    XUIButton m_RetryButton;
    [SerializeField]
    XUIButton m_FbLoginButton;
    [SerializeField]
    List<GameObject> m_FireList = new List<GameObject>();

    /// <summary>
    /// Handlers are added here and removed in OnDestroy, so the MenuObject and PatchManager
    /// singletons stop calling into this panel once it is destroyed.
    /// </summary>
    void Start()
    {
        PlayerInfomation.Instance.IsLoggedIn = false;
        MenuObject.Instance.onUserLoginOK += On_LoginOK;
        MenuObject.Instance.onGetServerList += onGetServerlist;
        MenuObject.Instance.onUserLoginStatus += onLoginStatus;
        MenuObject.Instance.onConnectServerFailed += onConnectFailed;
        PatchManager.Instance.onUpdate += On_PatchUpdate;
        Init();
    }

    void OnDestroy()
    {
        MenuObject.Instance.onUserLoginOK -= On_LoginOK;
        MenuObject.Instance.onGetServerList -= onGetServerlist;
        MenuObject.Instance.onUserLoginStatus -= onLoginStatus;
        MenuObject.Instance.onConnectServerFailed -= onConnectFailed;
        PatchManager.Instance.onUpdate -= On_PatchUpdate;
        m_BgTexture.mainTexture = null;
    }

    /// <summary>
    /// All panels start hidden, so only the start-up button shows until the patch coroutine ends
    /// and opens the login panel.
    /// </summary>
    void Init()
    {
        m_StartBtn.AddClickDelegate(StartDelegate);
        m_StartUpBtn.AddClickDelegate(StartupDelegate);
        m_GuestLoginBtn.AddClickDelegate(GuestLoginDelegate);
        m_RegisterBtn.AddClickDelegate(RegisterDelegate);
        m_RetryButton.AddClickDelegate(RetryDelegate);
        m_FbLoginButton.AddClickDelegate(FBLoginDelegate);
        m_LoginPanel.SetActive(false);
        m_StatusPanel.SetActive(false);
        m_ProgressPanel.SetActive(false);
        m_RetryButton.gameObject.SetActive(false);
        LoadBgCard();

        // When ChargeManager does not allow it, the whole row holding the server IP input (its
        // parent object) is hidden.
        if (!ChargeManager.Instance.ShowLogin)
        {
            m_ServerIPInput.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With a single texture name the random range is 0 to 0, so r is 0; the index is also passed
    /// on to CreateFire.
    /// </summary>
    void LoadBgCard()
    {
        string[] tStringArray = { "we" };
        int r = NGUITools.RandomRange(0, tStringArray.Length - 1);
        m_BgTexture.mainTexture = Resources.Load(tStringArray[r], typeof(Texture)) as Texture;
        CreateFire(r);
    }

    /// <summary>
    /// The index is replaced with 3 before use, so m_FireList needs at least four entries; two
    /// copies of that effect are placed under m_HolderFire at fixed local x offsets on either side.
    /// </summary>
    void CreateFire(int iIndex)
    {
        iIndex = 3;
        GameObject tFireVFx01 = Instantiate(m_FireList[iIndex]) as GameObject;
        tFireVFx01.transform.parent = m_HolderFire;
        tFireVFx01.transform.localPosition = new Vector3(-517f, 0f, 0f);
        tFireVFx01.transform.localScale = Vector3.one;
        GameObject tFireVFx02 = Instantiate(m_FireList[iIndex]) as GameObject;
        tFireVFx02.transform.parent = m_HolderFire;
        tFireVFx02.transform.localPosition = new Vector3(714f, 0f, 0f);
        tFireVFx02.transform.localScale = Vector3.one;
    }

    void StartDelegate(GameObject gObj)
    {
        OnSubmit();
    }

    void RegisterDelegate(GameObject obj)
    {
        PlayerInfomation.Instance.UserType = PlayerInfomation.eUserType.USERTYPE_GAMEACCOUNT;
        PanelManagerCtrl.ShowDialog("Register_Dlg");
    }

    /// <summary>
    /// Guest login sends no name or password from the inputs; it only sets the guest flag and
    /// account type before logging in.
    /// </summary>
    void GuestLoginDelegate(GameObject obj)
    {
        PlayerInfomation.Instance.UserType = PlayerInfomation.eUserType.USERTYPE_GAMEACCOUNT;
        PlayerInfomation.Instance.IsGuest = true;
        ChargeManager.Instance.Login();
        PanelManagerCtrl.ShowWait();

        ChargeManager.Instance.PostMessage("guest");
    }

    /// <summary>
    /// If Facebook is already logged in, its user ID and access token are used as the login name
    /// and password; otherwise a Facebook login with the listed permissions is started and
    /// onFBLogin continues the flow.
    /// </summary>
    void FBLoginDelegate(GameObject obj)
    {
        if (!FB.IsInitialized)
        {
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("tLoginFail"));
            return;
        }
        if (FB.IsLoggedIn)
        {
            PlayerInfomation.Instance.UserType = PlayerInfomation.eUserType.USERTYPE_FACEBOOK;
            PlayerInfomation.Instance.IsGuest = false;
            PlayerInfomation.Instance.UserName = FB.UserId;
            PlayerInfomation.Instance.Password =  FB.AccessToken;
            ChargeManager.Instance.Login();
            PanelManagerCtrl.ShowWait();
        }
        else
        {
            FB.Login("email,publish_actions", onFBLogin);
        }
    }

    /// <summary>
    /// On a Facebook error the message is only logged, with no popup and no wait indicator, so the
    /// screen stays as it was.
    /// </summary>
    void onFBLogin(FBResult res)
    {
        if (null != res.Error)
        {
            LogManager.Log_Error("FB Error: " + res.Error);
            return;
        }
        LogManager.Log_Debug("FB login succeeded");
        PlayerInfomation.Instance.IsGuest = false;
        PlayerInfomation.Instance.UserType = PlayerInfomation.eUserType.USERTYPE_FACEBOOK;
        PlayerInfomation.Instance.UserName = FB.UserId;
        PlayerInfomation.Instance.Password = FB.AccessToken;
        ChargeManager.Instance.Login();
        PanelManagerCtrl.ShowWait();
    }

    /// <summary>
    /// The input texts are copied into PlayerInfomation and ChargeManager after saving, and the
    /// server port is set to a fixed value on every account login.
    /// </summary>
    void OnSubmit()
    {
        // The user name and server IP are saved on every submit; the password only when the save-setting box is checked.
        m_UserNameInput.Save();
        if (m_SaveSetting.isChecked)
        {
            m_PasswordInput.Save();
        }
        m_ServerIPInput.Save();
        PlayerPrefs.Save();
        PlayerInfomation.Instance.UserName = m_UserNameInput.text;
        PlayerInfomation.Instance.Password = m_PasswordInput.text;
        ChargeManager.Instance.ServerIP = m_ServerIPInput.text;
        ChargeManager.Instance.ServerPort = 7001;
        PlayerInfomation.Instance.IsGuest = false;
        PlayerInfomation.Instance.UserType = PlayerInfomation.eUserType.USERTYPE_GAMEACCOUNT;
        ChargeManager.Instance.Login();
        PanelManagerCtrl.ShowWait();       
    }

    /// <summary>
    /// When the save-setting box is checked, the name, password and server IP are saved again after
    /// a successful login, including after guest or Facebook logins.
    /// </summary>
    void On_LoginOK()
    {
        if (m_SaveSetting.isChecked)
        {
            m_UserNameInput.Save();
            m_PasswordInput.Save();
            m_ServerIPInput.Save();
        }
        SwitchPanel();
    }

    /// <summary>
    /// After the main menu scene is requested, either the tutorial starts for the player's tutorial
    /// state or, when it does not start, the promo page opens in the browser.
    /// </summary>
    void SwitchPanel()
    {
        UIManager.LoadScene("Menu_Main");
        if (TutorialManager.Instance.StartTutorial(PlayerInfomation.Instance.TutorialState))
        {
            ChargeManager.Instance.PostMessage("tutor_start");
        }
        else
        {
            Browser.Open(GameEnum.PROMO_URL+"index.html");
        }
    }

    /// <summary>
    /// The start-up button hides itself so the patch coroutine can't be started twice from it.
    /// </summary>
    void StartupDelegate(GameObject obj)
    {
        m_StartUpBtn.gameObject.SetActive(false);
        m_StatusPanel.SetActive(true);
        StartCoroutine("patch");
    }

    /// <summary>
    /// Started by name from both the start-up and retry buttons. It ends in one of two states: the
    /// login panel is shown, or onPatchError shows the message and the retry button.
    /// </summary>
    IEnumerator patch()
    {
        bool doPatch = true;
        if (doPatch)
        {
            m_StatusText.text = StringLoc.Loc("tLoginCheck");
            PatchManager.Instance.Sync();
            // Polls once per frame until the sync stops or reports an error.
            while (PatchManager.Instance.syncing  && !PatchManager.Instance.patchError)
            {
                yield return null;
            }
            // The progress panel is shown only when there is still patching left to do after the
            // sync.
            if (!PatchManager.Instance.patchFinished)
            {
                m_ProgressPanel.SetActive(true);
            }
            // Waits in steps of one second, resetting the update text each time, until
            // PatchManager reports the patch finished.
            while (!PatchManager.Instance.patchFinished )
            {
                m_StatusText.text = StringLoc.Loc("tLoginUpdate");
                yield return new WaitForSeconds(1);
            }
            // An error stops the coroutine here, so the login panel is not opened and only the
            // retry button can restart the check.
            if(PatchManager.Instance.patchError)
            {
                onPatchError(StringLoc.Loc("tLoginPatchError"));
                yield break;
            }
        }
     
        
        // do Login

        m_ProgressPanel.SetActive(false);
        // Reached only without a patch error: the status and progress panels are hidden and the
        // login panel is opened.
        m_StatusPanel.SetActive(false);
        m_LoginPanel.SetActive(true);

        yield break;
    }

    /// <summary>
    /// obj is the clicked retry button, which is hidden before the whole patch check runs again.
    /// </summary>
    void RetryDelegate(GameObject obj)
    {
        obj.SetActive(false);
        StartCoroutine("patch");
    }

    /// <summary>
    /// Updates are ignored while state is above zero, and a zero max is skipped to avoid dividing
    /// by zero.
    /// </summary>
    void On_PatchUpdate(int state, int complete, int max, float progress)
    {
        if (state > 0) return;

        if (max > 0)
        {
            // The bar counts the item in progress as well; with complete 4 and max 10 it shows (4
            // + 1) / 10 = 0.5.
            m_ProgressBar.sliderValue = (float)(complete + 1) / (float)max;
        }
    }

    void onPatchError(string status)
    {
        m_StatusText.text = status;
        m_RetryButton.gameObject.SetActive(true);
        m_ProgressPanel.SetActive(false);
    }

    /// <summary>
    /// The login panel is hidden while the server list dialog is open, and the received JSON array
    /// is passed to it as is.
    /// </summary>
    void onGetServerlist(string json)
    {
        PanelManagerCtrl.HideWait();
        m_LoginPanel.SetActive(false);
        
        LogManager.Log_Debug(json);
        JSONArray tJsonArray = JSONConvert.DeserializeArray(json);
        PanelManagerCtrl.ShowDialog("ServerList_Dlg");
        PanelManagerCtrl.GetDialogComponent<Panel_ServerList>("ServerList_Dlg").Set(tJsonArray);
    }
    /// <summary>
    /// The status is shown as a popup and the login panel opens again; if it matches the localized
    /// maintenance text, the maintenance page also opens.
    /// </summary>
    void onLoginStatus(string status)
    {
        PanelManagerCtrl.HideWait();
        PanelManagerCtrl.ShowPopup(status);
        m_LoginPanel.SetActive(true);
        if (status == StringLoc.Loc("tLoginMaintenance"))
        {
            Browser.Open(GameEnum.PROMO_URL+"maintenance.html");
        }
    }

    /// <summary>
    /// The wait indicator is cleared so the player can use the login panel again.
    /// </summary>
    void onConnectFailed()
    {
        PanelManagerCtrl.HideWait();
        PanelManagerCtrl.ShowPopup(StringLoc.Loc("tCannotConnectserver"));
        m_LoginPanel.SetActive(true);
    }
    
}
