/*
 * Shows the player's previous and new level side by side, then on OK opens the unlock dialog if
 * there are unlocks, otherwise loads the level-select scene when coming from "Menu_Battle". The
 * dialog destroys itself in every case.
 */
using UnityEngine;
using MiniJSON;

public class Panel_LevelUp : MonoBehaviour
{
    [SerializeField]
    NGUILabel[] m_PrevText;
    [SerializeField]
    NGUILabel[] m_NewText;

    [SerializeField]
    XUIButton m_OKButton;

    void Start()
    {
        m_OKButton.AddClickDelegate(closeDelegate);
        init();
    }

    void init()
    {
		// All five label pairs first get the level numbers, so both arrays need at least five
		// entries.
		for (int i = 0; i < 5; i++)
		{
	        m_PrevText[i].text = PlayerInfomation.Instance.PrevLevel.ToString();
	        m_NewText[i].text = PlayerInfomation.Instance.Level.ToString();
		}
		// Pair 1 is then overwritten with the energy value looked up for each level.
		m_PrevText[1].text = DataManager.Instance.PlayerLevelData[PlayerInfomation.Instance.PrevLevel].Energy.ToString();
		m_NewText[1].text = DataManager.Instance.PlayerLevelData[PlayerInfomation.Instance.Level].Energy.ToString();
    }
    void closeDelegate(GameObject obj)
    {
        if (PlayerInfomation.Instance.UnlockInfo.Count > 0)
        {
            PanelManagerCtrl.ShowDialog("UnlockInfo_Dlg");
        }
        else if (UIManager.currentScene == "Menu_Battle")
        {
            UIManager.LoadScene("Menu_PVELevel");
        }
        PanelManagerCtrl.DestroyDialog(this.gameObject.name);
    }
}
