/*
 * Builds the PvP entry screen with four mode buttons: Arena, Lost Island, Expedition and Mine.
 * Start sets the back target and then runs Init. Init loads each button's background texture,
 * wires the click handlers and shows a desaturate overlay on each mode the player's level has not
 * yet unlocked. A click on Arena, Expedition or Mine opens that mode's panel when the matching
 * PlayerInfoDataTool check passes. A click on Lost Island does its own level test and either loads
 * the PVE level scene straight onto the Lost Island map or shows a lock popup.
 */
using UnityEngine;

public class Panel_PvPStart : MonoBehaviour
{
    [SerializeField]
    private XUIButton           m_Arena;
    [SerializeField]
    private XUIButton           m_LostIsland;
    [SerializeField]
    private XUIButton           m_ExpeditionBtn;
    [SerializeField]
    private XUIButton           m_MineBtn;

    [SerializeField]
    private NGUITexture         m_ArenaTexture;
    [SerializeField]
    private NGUITexture         m_LostIslandTexture;
    [SerializeField]
    private NGUITexture         m_ExpeditionTexture;
    [SerializeField]
    private NGUITexture         m_MineTexture;
    [SerializeField]
    private GameObject          m_DesaturateObjPVP;
    [SerializeField]
    private GameObject          m_DesaturateObjLS;
    [SerializeField]
    private GameObject          m_DesaturateObjExpedition;
    [SerializeField]
    private GameObject          m_DesaturateObjMine;

    private void Start()
    {
        // Sets the target that Panel_Top's back action returns to.
        Panel_Top.Instance.SetBackPanel("Home_Panel");

        Init();
    }

    private void Init()
    {
        InitLoadTexture();
        InitAddDelegate();
        InitDesaturate();
    }

    private void InitLoadTexture()
    {
        ResourceManager.LoadTexture(m_ArenaTexture, "BigMap_Arena");
        ResourceManager.LoadTexture(m_LostIslandTexture, "BigMap_LostIsland");
        ResourceManager.LoadTexture(m_ExpeditionTexture, "BigMap_Expedition");
        ResourceManager.LoadTexture(m_MineTexture, "BigMap_Mine");
    }

    private void InitAddDelegate()
    {
        m_Arena.AddClickDelegate(ArenaDelegate);
        m_LostIsland.AddClickDelegate(LostIslandDelegate);
        m_ExpeditionBtn.AddClickDelegate(ExpeditionDelegate);
        m_MineBtn.AddClickDelegate(MineDelegate);
    }

    /// <summary>
    /// Each overlay is active while the level is below that mode's unlock level. For example, at
    /// level 9 with an unlock level of 10, the overlay shows.
    /// </summary>
    private void InitDesaturate()
    {
        NGUITools.SetActive(m_DesaturateObjPVP, !(PlayerInfomation.Instance.Level >= GameEnum.OPEN_PVP_LEVEL));
        NGUITools.SetActive(m_DesaturateObjLS, !(PlayerInfomation.Instance.Level >= GameEnum.OPEN_LostIsland_LEVEL));
        NGUITools.SetActive(m_DesaturateObjExpedition, !(PlayerInfomation.Instance.Level >= GameEnum.OPEN_Expedition_LEVEL));
        NGUITools.SetActive(m_DesaturateObjMine, !(PlayerInfomation.Instance.Level >= GameEnum.OPEN_Mine_LEVEL));
    }

    private void ArenaDelegate(GameObject tObj)
    {
        // The unlock rule and any feedback for a locked mode are left to
        // PlayerInfoDataTool.OpenPVP. When it returns false, this handler does nothing more.
        if (PlayerInfoDataTool.OpenPVP())
        {
            PanelManagerCtrl.BringIn("PVPHome_Panel", SwitchType.None);
        }
    }

    private void LostIslandDelegate(GameObject tObj)
    {
        // Unlike the other buttons, this one repeats the same level comparison that InitDesaturate
        // uses.
        if (PlayerInfomation.Instance.Level >= GameEnum.OPEN_LostIsland_LEVEL)
        {
            // Panel_PveLevel reads "PveBigArena" in InitArea and OnFinishedInit to choose the map.
            // FastIntoMap makes its StartCamera play the zoom tween once and then reset the flag.
            TempData.GlobalDatas.AddData("PveBigArena", GameEnum.LostIsLandMapID);
            Panel_PveLevel.FastIntoMap = true;
            UIManager.LoadScene("Menu_PveLevel");
        }
        else
        {
            // The localized tip is a format string whose first placeholder receives the required
            // level.
            string Content = string.Format(StringLoc.Loc("tTip_LockLostIslandForLevel"), GameEnum.OPEN_LostIsland_LEVEL);

            PanelManagerCtrl.ShowPopup(Content, null);
        }
    }

    private void ExpeditionDelegate(GameObject tObj)
    {
        if (PlayerInfoDataTool.OpenExpedition())
        {
            PanelManagerCtrl.BringIn("Expedition_Panel", SwitchType.None);
        }
    }

    private void MineDelegate(GameObject tObj)
    {
        if (PlayerInfoDataTool.OpenMine())
        {
            PanelManagerCtrl.BringIn("Mine_Panel", SwitchType.None);
        }
    }
}
