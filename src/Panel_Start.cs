/*
 * Runs the startup and login screen. The start-up button hides itself and starts the patch
 * coroutine, which syncs with PatchManager and waits for patching, updating the status text and
 * progress bar. It then asks ChargeManager to log in, or stops and shows a patch error. The start
 * button instead stores the typed credentials and server address before logging in. A successful
 * login from MenuObject optionally saves the inputs and loads "Menu_Main". Status strings decide
 * when the retry button appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panel_Start : MonoBehaviour
{
    [SerializeField]
    private Transform m_Logo;
    [SerializeField]
    private XUIButton m_StartBtn;
    [SerializeField]
    private XUIButton m_StartUpBtn;
    [SerializeField]
    private GameObject m_LoginPanel;
    [SerializeField]
    private NGUIInputSaved m_UserNameInput;
    [SerializeField]
    private NGUIInputSaved m_PasswordInput;
    [SerializeField]
    private GameObject m_ServerIPPanel;
    [SerializeField]
    private NGUIInputSaved m_ServerIPInput;
    [SerializeField]
    private NGUICheckbox m_SaveSetting;
    [SerializeField]
    private NGUILabel m_StatusText;

    [SerializeField]
    private NGUISlider m_ProgressBar;
    [SerializeField]
    private GameObject m_StatusPanel;
    [SerializeField]
    private GameObject m_ProgressPanel;

    [SerializeField]
    private XUIButton m_RetryButton;

    void Start()
    {
        m_StartUpBtn.AddClickDelegate(StartupDelegate);
        m_StartBtn.AddClickDelegate(StartDelegate);
        MenuObject.Instance.onUserLoginOK += On_LoginOK;

        PatchManager.Instance.onUpdate += On_PatchUpdate;
        // The logged-in flag is reset whenever this screen starts.
        PlayerInfomation.Instance.IsLoggedIn = false;
    }

    void OnDestroy()
    {
        MenuObject.Instance.onUserLoginOK -= On_LoginOK;
        PatchManager.Instance.onUpdate -= On_PatchUpdate;
    }

    void StartupDelegate(GameObject obj)
    {
        m_StartUpBtn.gameObject.SetActive(false);
        OnPackageDownloadComplete(0);
    }
    void OnPackageDownloadComplete(int result)
    {
        // ChargeManager.ShowLogin chooses between the login form and the status panel, and exactly
        // one of them is shown.
        m_LoginPanel.SetActive(ChargeManager.Instance.ShowLogin);
        m_StatusPanel.SetActive(!ChargeManager.Instance.ShowLogin);

        // The patch coroutine is started by name; RetryDelegate starts it again the same way.
        StartCoroutine("patch");
    }

    IEnumerator patch()
    {
        bool doPatch = true;

        if (doPatch)
        {
            m_StatusText.text = StringLoc.Loc("tLoginCheck");
            PatchManager.Instance.Sync();
            // Polls once per frame until the sync ends, then once per second until patching
            // finishes, resetting the update text on each pass.
            while (PatchManager.Instance.syncing)
            {
                yield return null;
            }

            m_ProgressPanel.SetActive(true);

            while (!PatchManager.Instance.patchFinished)
            {
                m_StatusText.text = StringLoc.Loc("tLoginUpdate");
                yield return new WaitForSeconds(1.0f);
            }

            // A patch error stops the coroutine before login; On_LoginStatusUpdate then shows the
            // retry button and hides the progress panel.
            if (PatchManager.Instance.patchError)
            {
                On_LoginStatusUpdate(StringLoc.Loc("tLoginPatchError"));
                yield break;
            }
        }
        m_ProgressPanel.SetActive(false);
        m_StatusText.text = StringLoc.Loc("tLoginVerify");
        ChargeManager.Instance.Login();

        yield break;
    }

    /// <summary>
    /// Waits 60 seconds of real time, which is unaffected by Time.timeScale, and then ends. It is
    /// started when the status turns to verify and stopped when the status turns to maintenance.
    /// </summary>
    IEnumerator loginWaitCoroutine()
    {
        float waitTime = Time.realtimeSinceStartup + 60;
        while (Time.realtimeSinceStartup < waitTime)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Saves all three inputs and flushes PlayerPrefs before copying their text into
    /// PlayerInfomation and ChargeManager.
    /// </summary>
    void OnSubmit()
    {
        m_UserNameInput.Save();
        m_PasswordInput.Save();
        m_ServerIPInput.Save();
        PlayerPrefs.Save();

        PlayerInfomation.Instance.UserName = m_UserNameInput.text;
        PlayerInfomation.Instance.Password = m_PasswordInput.text;

        ChargeManager.Instance.ServerIP = m_ServerIPInput.text;
        // The port is fixed at 7001; only the IP comes from the input field.
        ChargeManager.Instance.ServerPort = 7001;

        // Sends the login request; the main menu loads once the server confirms the login.
        m_StatusText.text = StringLoc.Loc("tLoginVerify");
        ChargeManager.Instance.Login();
    }

    void StartDelegate(GameObject obj)
    {
        OnSubmit();
    }

    /// <summary>
    /// Here, the inputs are saved again only when the save-settings checkbox is ticked; the scene
    /// switch happens either way.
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

    void SwitchPanel()
    {
        UIManager.LoadScene("Menu_Main");
    }

    /// <summary>
    /// Hides the clicked button. A failed patch reruns the whole patch coroutine; otherwise only
    /// the login is retried, with the wait coroutine restarted.
    /// </summary>
    void RetryDelegate(GameObject obj)
    {
        obj.SetActive(false);

        if (PatchManager.Instance.patchError)
        {
            StartCoroutine("patch");
        }
        else
        {
            ChargeManager.Instance.Login();
            StartCoroutine("loginWaitCoroutine");
            m_StatusText.text = StringLoc.Loc("tLoginVerify");
        }
    }

    /// <summary>
    /// Positive states are ignored. For example, complete 4 with max 10 sets the slider to 5 / 10 =
    /// 0.5. A max of 0 leaves the slider as it is, which avoids dividing by zero.
    /// </summary>
    void On_PatchUpdate(int state, int complete, int max, float progress)
    {
        if (state > 0)
        {
            return;
        }
        if (max > 0)
        {
            m_ProgressBar.sliderValue = (float)(complete + 1) / (float)max;
        }
    }

    /// <summary>
    /// Decisions compare against localized strings, so they depend on the exact text StringLoc
    /// returns for each key.
    /// </summary>
    void On_LoginStatusUpdate(string status)
    {
        m_StatusText.text = status;
        if (status == StringLoc.Loc("tLoginMaintenance"))
        {
            StopCoroutine("loginWaitCoroutine");
        }

        if (status == StringLoc.Loc("tLoginVerify"))
        {
            StartCoroutine("loginWaitCoroutine");
        }
        if (status == StringLoc.Loc("tLoginFail") || status == StringLoc.Loc("tLoginPatchError"))
        {
            m_RetryButton.gameObject.SetActive(true);

            m_ProgressPanel.SetActive(false);
        }
    }



}
