/*
 * Options dialog with sound and music checkboxes. A saved config value of 0 means checked and any
 * other value means unchecked. Toggling a box changes the SoundManager volume at once. The OK
 * button writes 0 or 1 back to PlayerPrefs, saves, and shrinks the dialog with a tween before
 * destroying it.
 */
using UnityEngine;

public class Panel_Options : MonoBehaviour 
{
	[SerializeField]
	private NGUICheckbox m_SoundCheckBox;
	[SerializeField]
	private NGUICheckbox m_MusicCheckBox;
	[SerializeField]
	private XUIButton m_OKBtn;
	[SerializeField]
	private GameObject m_Composite;

    void Start()
	{
		m_OKBtn.AddClickDelegate(OKDelegate);

		if (GameConfig.GetConfigInt(GameConfig.KEY_SoundOnOff) == 0)
        {
            m_SoundCheckBox.isChecked = true;
        }
        else
        {
            m_SoundCheckBox.isChecked = false;
        }
        if (GameConfig.GetConfigInt(GameConfig.KEY_MusicOnOff) == 0)
        {
            m_MusicCheckBox.isChecked = true;
        }
        else
        {
            m_MusicCheckBox.isChecked = false;
        }

		// The handlers are attached after the initial isChecked values are set, so loading the
		// saved config never runs them.
		m_SoundCheckBox.onStateChange += SoundOnChange;
		m_MusicCheckBox.onStateChange += MusicOnChange;
	}

	void SoundOnChange(bool value)
	{
		if (value)
		{
			// Turning sound on restores OldMainSoundVolume, and turning it off sets 0; this class
			// never writes the old value.
			SoundManager.Instance.MainSoundVolume = SoundManager.Instance.OldMainSoundVolume;
		}
		else
		{
			SoundManager.Instance.MainSoundVolume = 0f;
		}
	}

	void MusicOnChange(bool value)
	{
		if (value)
		{
			SoundManager.Instance.MainMusicVolume = SoundManager.Instance.OldMainMusicVolume;
		}
		else
		{
			SoundManager.Instance.MainMusicVolume = 0f;
		}
	}

	void OKDelegate(GameObject obj)
	{
		if (m_SoundCheckBox.isChecked)
        {
            PlayerPrefs.SetInt(GameConfig.KEY_SoundOnOff,0);
        }
        else
        {
            PlayerPrefs.SetInt(GameConfig.KEY_SoundOnOff,1);
        }
        if (m_MusicCheckBox.isChecked)
        {
            PlayerPrefs.SetInt(GameConfig.KEY_MusicOnOff,0);
        }
        else
        {
            PlayerPrefs.SetInt(GameConfig.KEY_MusicOnOff,1);
        }
		
		// Save writes the preferences to disk now instead of waiting for the application to exit.
		PlayerPrefs.Save();
		
		// Scales m_Composite to 0.01 over 0.2 seconds, and the dialog is destroyed only when the
		// tween finishes.
		TweenScale tweenScale = TweenScale.Begin(m_Composite, 0.2f, new Vector3(0.01f,0.01f,0.01f));
		tweenScale.method = NGUITweener.Method.EaseOut;
		tweenScale.onFinished += ClosePanel;
	}

	void ClosePanel(NGUITweener tTween)
	{
		// Destroys the dialog by the fixed name Options_Dlg, the name Panel_More opens it with.
		PanelManagerCtrl.DestroyDialog("Options_Dlg");
	}
}
