/*
 * Enables a purge button only for a map with a 3-star record in MapStarInfo, and opens the purge
 * dialog for that map when pressed. Until Set is called, m_MapID is 0.
 */
using UnityEngine;

public class PurgeBtnItem : MonoBehaviour {
    [SerializeField]
    private XUIButton m_PurgeBtn = null;
    private int m_MapID = 0;

    void Start() {
        m_PurgeBtn.AddClickDelegate (PurgeShow);
    }
    
    public void Set(int MapID) {
        m_MapID = MapID;
        SetState ();
    }

    private void SetState() {
        // A map missing from MapStarInfo or with any star count other than 3 disables the button;
        // for example, a map with 2 stars stays disabled.
        if (PlayerInfomation.Instance.MapStarInfo.ContainsKey (m_MapID)) {
            int star = PlayerInfomation.Instance.MapStarInfo[m_MapID];
            if(star == 3) {
                m_PurgeBtn.isEnabled = true;
            }
            else {
                m_PurgeBtn.isEnabled = false;
            }
        } else {
            m_PurgeBtn.isEnabled = false;
        }
    }

    private void PurgeShow(GameObject tObj) {
        PanelManagerCtrl.ShowDialog("Purge_Dlg");
        PanelManagerCtrl.GetDialogComponent<Panel_Purge> ("Purge_Dlg").Set(m_MapID);
    }
}
