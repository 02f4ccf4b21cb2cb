/// <summary>
/// The scenes of the game; each value's ToString() is the name UIManager loads and reports.
/// </summary>
public class SceneManager
{
    public enum SceneName
    {
        Menu_Login,
        Menu_Main,
        Menu_PveLevel,
        Menu_Battle,
    }
}
