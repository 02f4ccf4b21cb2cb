/*
 * Opens the shared arena shop dialog in one of two modes chosen by the serialized m_ShopType: 0
 * opens the BOSS shop and 1 opens the LostIsland shop. Start registers the click handler and loads
 * the same icon for both types. Any other value gets neither an icon nor an action.
 */
using UnityEngine;

public class RaidBossShopBtn : MonoBehaviour {

    [SerializeField]
    private int m_ShopType = 0;

    [SerializeField]
    private NGUITexture m_Icon;

    // Use this for initialization
    void Start () {
        Init();
        
	}

    private void Init()
    {
        // Requires an XUIButton on this same GameObject.
        gameObject.GetComponent<XUIButton>().AddClickDelegate(RaidBossShopDelegate);

        if (m_ShopType == 0)
        {
            ResourceManager.LoadTexture(m_Icon, "raidshop", true);
        }
        else if (m_ShopType == 1)
        {
            ResourceManager.LoadTexture(m_Icon, "raidshop", true);
        }
    }

    public void RaidBossShopDelegate(GameObject gObj)
    {
        if (m_ShopType == 0)
        {
            PanelManagerCtrl.ShowDialog("ShopArena_Dlg");
            PanelManagerCtrl.GetDialogComponent<Panel_ShopArena>("ShopArena_Dlg").Set(ShopType.BOSS);
            // Only type 0 also hides the PVE home panel; type 1 leaves it as it is.
            PanelManagerCtrl.GetPanelComponent<Panel_HomePve>("PVEHome_Panel").ShowPanel(false);
        }
        else if (m_ShopType == 1)
        {
            PanelManagerCtrl.ShowDialog("ShopArena_Dlg");
            PanelManagerCtrl.GetDialogComponent<Panel_ShopArena>("ShopArena_Dlg").Set(ShopType.LostIsland);
        }
    }
}
