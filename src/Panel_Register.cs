/*
 * Registers an account on the login server from an email-style user name and a repeated password.
 * Submitting validates the form locally, shows the wait indicator and starts a coroutine that
 * posts the form. IsGuest, set from outside, sends the request to the guest endpoint along with
 * the stored guest account. The server's plain-text reply decides the outcome.
 */
using UnityEngine;
using System.Collections;

public class Panel_Register : MonoBehaviour
{
	#region member
	[SerializeField]
    private NGUIInputSaved 	m_UserNameInput;
    [SerializeField]
    private NGUIInputSaved 	m_PasswordInput;
    [SerializeField]
    private NGUIInput 		m_PasswordRepeatInput;
    [SerializeField]
    private NGUIInput 		m_NicknameInput;
    [SerializeField]
    private XUIButton		m_RegisterBtn;
    [SerializeField]
    private XUIButton		m_CancelBtn;

    public bool IsGuest { get; set; }
    #endregion

    #region register
    private void Start()
    {
        m_RegisterBtn.AddClickDelegate(submitDelegate);
        m_CancelBtn.AddClickDelegate(cancelDelegate);
    }

	private void cancelDelegate(GameObject obj)
	{
        PanelManagerCtrl.DestroyDialog("Register_Dlg");
	}

	private void submitDelegate(GameObject obj)
    {
        // The local checks run first and return with a popup, so no request is sent when the
        // passwords differ or the user name lacks an @ or contains a space.
        if (m_PasswordInput.text != m_PasswordRepeatInput.text)
        {
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("tPasswordRepeatError"), null);
            return;
        }
        if (!m_UserNameInput.text.Contains("@") || m_UserNameInput.text.Contains(" "))
        {
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("tUserNameFormatError"), null);
            return;
        }
        PanelManagerCtrl.ShowWait();
        StartCoroutine(registerCoroutine());
    }

    private IEnumerator registerCoroutine()
    {
        //WWWForm post data
        WWWForm form = new WWWForm();
        form.AddField("plat", "spicyworld");
        form.AddField("account", m_UserNameInput.text);
        form.AddField("password", m_PasswordInput.text);
        WWW wwwGetQuest;

        // Guest registrations send the guest account kept in player prefs. Normal registrations
        // also post a register message through the charge manager.
        if (IsGuest)
        {
            form.AddField("guest", PlayerPrefs.GetString("KEY_GuestAccount"));
            wwwGetQuest = new WWW(string.Format(@"{0}/game_guest_register.php", ChargeManager.Instance.LoginURL), form);
        }
        else
        {
            wwwGetQuest = new WWW(string.Format(@"{0}/game_register.php", ChargeManager.Instance.LoginURL), form);
            ChargeManager.Instance.PostMessage("register");
        }

        yield return wwwGetQuest;

        if (wwwGetQuest.error != null)
        {
            LogManager.Log_Error("server list Error: " + wwwGetQuest.error);
            PanelManagerCtrl.HideWait();
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("tCannotConnectserver"), null);//显示可能连接不到游戏服务器
        }
        else
        {
            // Only the exact text success counts as success. The credentials are then stored on
            // the player, saved by both inputs and written out through PlayerPrefs.Save before the
            // dialog is destroyed.
            if (wwwGetQuest.text == "success")
            {
                PlayerInfomation.Instance.UserName = m_UserNameInput.text;
                PlayerInfomation.Instance.Password = m_PasswordInput.text;
                m_UserNameInput.Save();
                m_PasswordInput.Save();
                PlayerPrefs.Save();
                // Guests get a popup showing the reply, while other players go straight into
                // login.
                if (IsGuest)
                {
                    PanelManagerCtrl.HideWait();
                    PanelManagerCtrl.ShowPopup(wwwGetQuest.text);//显示您的账户已经成功转换.
                }
                else
                {
                    ChargeManager.Instance.Login();
                }
                PanelManagerCtrl.DestroyDialog("Register_Dlg");
            }
            else if (wwwGetQuest.text == "email_used")
            {
                PanelManagerCtrl.HideWait();
                PanelManagerCtrl.ShowPopup(StringLoc.Loc("tUserNameUsed"), null);//显示用户名已经被使用
            }
            else
            {
                // Any other reply text is shown to the player unchanged.
                PanelManagerCtrl.HideWait();
                PanelManagerCtrl.ShowPopup(wwwGetQuest.text, null);
            }
        }
    }
    #endregion
}
