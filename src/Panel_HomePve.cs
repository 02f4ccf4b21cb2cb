/*
 * Map-selection panel with four tabs, indexed 0 normal, 1 hard (hero button), 2 event and 3 raid,
 * which match the entries in m_LevelList. The static DefaultMapType picks the tab that opens
 * first. Hard, event and raid clicks pass through pre-responders, which can veto the click by
 * setting PreClickValid to false. Opening the raid tab also requests the boss list from the server
 * while a wait overlay is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_HomePve : MonoBehaviour {
    
    [SerializeField]
    private XUIButton m_NormalBtn;

    [SerializeField]
    private XUIButton m_HeroBtn;

    [SerializeField]
    private XUIButton m_EventBtn;

    [SerializeField]
    private XUIButton m_RaidBtn;

    [SerializeField]
    private List<Transform> m_LevelList = new List<Transform>();


    [SerializeField]
    private List<NGUIDraggablePanel> m_DraggablePanelList = new List<NGUIDraggablePanel>();


    /// <summary>
    /// Static, so a value set before the panel starts keeps applying to every later instance.
    /// </summary>
    public static int DefaultMapType = 0;

	void Start () {
        Init();
	}

    private void Init() {

        Panel_Top.Instance.SetBackPanel("Home_Panel");
        m_NormalBtn.AddClickDelegate(NormalDelegate);
        m_HeroBtn.AddClickDelegate(HeroDelegate);
        // Each pre-responder runs before its button's click handler and can cancel that click.
        m_HeroBtn.AddPreResponder(PreHardDelegate);
        m_EventBtn.AddClickDelegate(EventDelegate);
        m_EventBtn.AddPreResponder(PreEventDelegate);
        m_RaidBtn.AddClickDelegate(RaidDelegate);
        m_RaidBtn.AddPreResponder(PreRaidDelegate);
        BtnState(DefaultMapType);
        Show(DefaultMapType);
        // A raid default needs the boss list at once, just as clicking the raid tab does.
        if (DefaultMapType == 3)
        {
            GetRaidBossData();
        }
    }
    private void GetRaidBossData()
    {
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetBossList());
        PanelManagerCtrl.ShowWait();
    }
    private void NormalDelegate(GameObject gObj) {
        Show(0);
    }

    private void HeroDelegate(GameObject gObj) {
        Show(1);
    }

    private void FeaturesDelegate(GameObject gObj) {

    }

    private void PreRaidDelegate(GameObject gObj) {
        if (!PlayerInfoDataTool.OpenBoss()) {
            // Blocks the click without any message when boss raids are closed.
            gObj.GetComponent<XUIButton>().PreClickValid = false;
        }
    }

    private void PreEventDelegate(GameObject gObj) {
        if (!PlayerInfoDataTool.OpenEvent()) {
            gObj.GetComponent<XUIButton>().PreClickValid = false;
        }
    }

    private void PreHardDelegate(GameObject gObj) {
        bool flag = PlayerInfoDataTool.FindMapOpenDemand(GameEnum.FirstMapIDHard);
        if (!flag) {
            // Hard mode unlocks once the first hard map's open condition is met. Until then a
            // localized popup explains why, and the click is blocked.
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("tOpenHardState"), null);
            gObj.GetComponent<XUIButton>().PreClickValid = false;
        }
    }

    private void EventDelegate(GameObject gObj) {
        Show(2);
    }

    private void RaidDelegate(GameObject gObj) {
        Show(3);
        GetRaidBossData();
    }

    private void Show(int Num) {
        // The chosen index is placed at the origin and every other entry is moved to y = -6000.
        // Each one also resets its draggable panel, if a panel exists at that index. A Num outside
        // 0 to Count-1 hides every entry.
        for (int i = 0; i < m_LevelList.Count; i++) {
            if (Num == i) {
                m_LevelList[i].localPosition = new Vector3(0.0f, -0.0f, 0.0f);

                if (i < m_DraggablePanelList.Count) {
                    m_DraggablePanelList[i].ResetPosition();
                }
            }
            else {
                m_LevelList[i].localPosition = new Vector3(0.0f, -6000.0f, 0.0f);
                if (i < m_DraggablePanelList.Count) {
                    m_DraggablePanelList[i].ResetPosition();
                }
            }
        }
    }

    private void BtnState(int pState) {
        // Checks the checkbox of the tab matching pState, so the toggle state matches the view
        // that Init opens.
        if (pState == 0) {
            m_NormalBtn.GetComponent<NGUICheckbox>().isChecked = true;
        }
        if (pState == 1) {
            m_HeroBtn.GetComponent<NGUICheckbox>().isChecked = true;
        }
        if (pState == 2) {
            m_EventBtn.GetComponent<NGUICheckbox>().isChecked = true;
        }
        else if (pState == 3) {
            m_RaidBtn.GetComponent<NGUICheckbox>().isChecked = true;
        }
    }

    public void ShowPanel(bool flag) {
        // true places the panel at the origin; false moves it to y = -6000, out of view.
        if (flag) {
            transform.localPosition = new Vector3(0f, 0.0f, 0.0f);
        }
        else {
            transform.localPosition = new Vector3(0f, -6000.0f, 0.0f);
        }
    }
}
