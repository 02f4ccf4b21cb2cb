/*
 * Pause dialog shown during a match. Resume closes it and resumes MainGameUnity, and options opens
 * the options dialog. Both the quit button and the registered back input ask for confirmation
 * before leaving.
 */
using System.Collections;
using UnityEngine;

public class Panel_GamePause : MonoBehaviour
{
	private const string GAME_PAUSE_PANEL = "GamePause_Dlg";
	private const string OPTION_PANEL = "Options_Dlg";

	[SerializeField]
	private XUIButton m_ResumeBtn;
	[SerializeField]
	private XUIButton m_QuitBtn;
	[SerializeField]
	private XUIButton m_Option;

	void Start ()
	{
		m_ResumeBtn.AddClickDelegate(ResumeDelegate);
		m_QuitBtn.AddClickDelegate(QuitDelegate);
		m_Option.AddClickDelegate(OptionDelegate);
		InputManager.Instance.Register(BackDelegate);
	}

	void OnDestroy()
	{
		InputManager.Instance.UnRegister(BackDelegate);
	}
	
	void ResumeDelegate(GameObject obj){
		PanelManagerCtrl.DestroyDialog(GAME_PAUSE_PANEL);

		
		MainGameUnity.instance.Resume();

	}

	void BackDelegate(){
		PanelManagerCtrl.ShowConfirm(StringLoc.Loc("cQuitGame"), QuitConfirmDelegate);
	}

	void QuitDelegate(GameObject obj){
		BackDelegate();
	}

	void OptionDelegate(GameObject obj){
		PanelManagerCtrl.ShowDialog(OPTION_PANEL);

	}

	void QuitConfirmDelegate(PopupEndResult res){
		if(res == PopupEndResult.OK){
			// In a replay no leave message is sent; DelayClose waits one frame and then reports a
			// match end directly through MenuObject.
			if(MainGameUnity.instance.isReplay){
				StartCoroutine("DelayClose");
			}else{
				// In a live match the server is told the player is leaving, a wait indicator with
				// a timeout callback is shown, and the local game is ended.
				CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.LeaveGame());
				PanelManagerCtrl.ShowWait(QuitTimeout);
				PanelManagerCtrl.DestroyDialog(GAME_PAUSE_PANEL);
				MainGameUnity.instance.End();
			}
		}
	}

	void QuitTimeout(PopupEndResult res){
	}

	
	IEnumerator DelayClose(){
		yield return null;

		MenuObject.Instance.On_MatchEnd(1, 0,0,0,null);
	}
}
