using UnityEngine;

/// <summary>
/// Sits beside PanelManagerCtrl in Menu_Main and builds the first screen when it sends OnUISceneLoad:
/// the top bar, then StartPanelName or the home panel.
/// </summary>
public class Scene_Main : MonoBehaviour
{
    /// <summary>
    /// Panel to open on the next start of Menu_Main; empty opens Home_Panel. It is used once.
    /// </summary>
    public static string StartPanelName = string.Empty;

    void OnUISceneLoad()
    {
        PanelManagerCtrl.ShowDialog("TopUI_Dlg");
        string panelName = string.IsNullOrEmpty(StartPanelName) ? "Home_Panel" : StartPanelName;
        StartPanelName = string.Empty;
        PanelManagerCtrl.BringIn(panelName);
    }
}
