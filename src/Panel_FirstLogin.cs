/*
 * Collects a nickname for a new account or a rename and sends the matching request to the game
 * server. Start subscribes to login and rename events from MenuObject, and OnDestroy removes them
 * again. A successful login loads the main menu and starts the tutorial.
 */
using UnityEngine;

public class Panel_FirstLogin : MonoBehaviour {
	[SerializeField]
	NGUIInput m_Input;
	[SerializeField]
	XUIButton m_SendBtn;

	bool isRename;

	void Start () {

		MenuObject.Instance.onUserLoginOK += On_LoginOK;
		MenuObject.Instance.onNicknameUpdate += On_RenameOK;

		Init ();
	}
	void OnDestroy(){
		MenuObject.Instance.onUserLoginOK -= On_LoginOK;
		MenuObject.Instance.onNicknameUpdate -= On_RenameOK;
	}
	void Init()
	{
		m_SendBtn.AddClickDelegate (ClickDelegate);
	}

	/// <summary>
	/// Must be called before the send button is pressed for the click to send a rename instead of
	/// an account creation.
	/// </summary>
	public void SetRename(){
		isRename = true;
	}
	void ClickDelegate(GameObject obj)
	{
		string str = m_Input.text;
		// Names shorter than four characters are rejected locally with a localized server error
		// popup, and nothing is sent.
		if (str.Length < 4) {							
			PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(new EServerErrorType(11)), null);
			return;		        		
		}
			
		if (isRename){
			CS_Main.Instance.g_commModule.SendMessageByGameProtocol (ProtocolGame_SendRequest.RenameNickname(str));
			PanelManagerCtrl.ShowWait ();
		}
		else {
			CS_Main.Instance.g_commModule.SendMessageByGameProtocol (ProtocolGame_SendRequest.UserCreateAccount(str));
			PanelManagerCtrl.ShowWait ();
		}
	}

	/// <summary>
	/// Hides the wait indicator shown by ClickDelegate, then loads the main menu and starts the
	/// tutorial from the player's stored tutorial state, posting a message before and after.
	/// </summary>
	void On_LoginOK()
	{

		ChargeManager.Instance.PostMessage ("create_username");
		PanelManagerCtrl.HideWait ();
		UIManager.LoadScene ("Menu_Main");

		TutorialManager.Instance.StartTutorial (PlayerInfomation.Instance.TutorialState);
		ChargeManager.Instance.PostMessage ("tutor_start");
	}

	void On_RenameOK()
	{
		
	}

}
