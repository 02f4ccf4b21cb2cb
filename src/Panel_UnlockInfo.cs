/*
 * Shows the queued unlock messages once and, when closed, either starts a tutorial through a plot
 * dialog or simply closes. init concatenates the first content line of each id in
 * PlayerInfomation.UnlockInfo, keeps the tutorial id of the last entry that has one above zero,
 * then empties the queue. Closing with a tutorial id opens Plot_Dlg, and onPlotEnd starts the
 * tutorial when the plot finishes.
 */
using UnityEngine;

public class Panel_UnlockInfo : MonoBehaviour
{
    [SerializeField]
    private NGUILabel     m_TitleText;
    [SerializeField]
    private NGUILabel     m_Text;
    [SerializeField]
    private XUIButton    m_Button;

    private int           m_TutorialID;

    private void Start()
    {
        m_Button.AddClickDelegate(closeDelegate);              
        init();
    }
    void init()
    {
        m_Text.text = string.Empty;
        // With an empty queue the text stays empty and m_TutorialID stays 0, so closing takes the
        // plain branch.
        foreach (int d in PlayerInfomation.Instance.UnlockInfo)
        {
            m_Text.text += DataManager.Instance.UnlockData[d].Content[0];
            if (DataManager.Instance.UnlockData[d].TutorialId > 0)
            {
                m_TutorialID = DataManager.Instance.UnlockData[d].TutorialId;              
            }
        }
        // Clearing keeps the same messages from being shown again next time.
        PlayerInfomation.Instance.UnlockInfo.Clear();
    }
    void onPlotEnd(int id)
    {
        // The tutorial runs in the main menu, so another scene is swapped out first.
        if (UIManager.currentScene != "Menu_Main")
        {
            UIManager.LoadScene("Menu_Main");
        }
        TutorialManager.Instance.StartTutorial(m_TutorialID, 10);
    }
    void closeDelegate(GameObject obj)
    {
        if (m_TutorialID>0)
        {
            PanelManagerCtrl.ShowDialog("Plot_Dlg");
            // Plot text comes from the tutorial id times 100, e.g. tutorial 3 reads content 300.
            PanelManagerCtrl.GetDialogComponent<Panel_Plot>("Plot_Dlg").LoadText(TutorialManager.GetContent(m_TutorialID * 100));
            PanelManagerCtrl.GetDialogComponent<Panel_Plot>("Plot_Dlg").onFinished += onPlotEnd;    
            PanelManagerCtrl.DestroyDialog("UnlockInfo_Dlg");
            if (UIManager.currentScene == "Menu_Main")
            {
                PanelManagerCtrl.DestroyDialog("DayMission_Dlg");
            }
        }
        else
        {
            PanelManagerCtrl.DestroyDialog("UnlockInfo_Dlg");
            if (UIManager.currentScene == "Menu_Battle")
            {
                // Without a tutorial, closing inside a battle returns to the PVE level scene.
                UIManager.LoadScene("Menu_PVELevel");
            }
        }       
    }
}
