/// <summary>
/// Shows the damage dealt in a boss fight as start health minus end health, for example 5000 − 3200
/// = 1800. OK loads Menu_Main, and when MapID is 0 it also sets the next start panel to
/// PVEHome_Panel with map type 3.
/// </summary>
public class Panel_BossEnd : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private XUIButton m_OkButton;

    [UnityEngine.SerializeField]
    private NGUILabel m_PointText;

    // Use this for initialization
    void Start()
    {
        m_OkButton.AddClickDelegate(okDelegate);

        // deal bossHP = start - end
        m_PointText.text = (MainGameUnity.instance.game.bossStartHealth - MainGameUnity.instance.game.bossEndHealth).ToString();
    }

    private void okDelegate(UnityEngine.GameObject obj)
    {
        UIManager.LoadScene("Menu_Main");
        if (PlayerInfomation.Instance.MapID == 0)
        {
            Scene_Main.StartPanelName = "PVEHome_Panel";
            Panel_HomePve.DefaultMapType = 3;
        }
    }
}
