using UnityEngine;

/// <summary>
/// The game's only scene switch. The new scene is built at the end of the frame, so a caller can
/// still set hand-over values such as Scene_Main.StartPanelName after asking for the load.
/// </summary>
public class UIManager
{
    /// <summary>
    /// The scene that is running now; it changes when the requested scene has been built.
    /// </summary>
    public static string currentScene
    {
        get { return Application.loadedLevelName; }
    }

    /// <summary>
    /// Names are matched to SceneManager.SceneName ignoring case, so "Menu_PVELevel" loads and
    /// reports "Menu_PveLevel", the spelling every currentScene test uses.
    /// </summary>
    public static void LoadScene(string sceneName)
    {
        foreach (string name in System.Enum.GetNames(typeof(SceneManager.SceneName)))
        {
            if (string.Equals(name, sceneName, System.StringComparison.OrdinalIgnoreCase))
            {
                sceneName = name;
            }
        }
        Application.LoadLevel(sceneName);
    }
}
