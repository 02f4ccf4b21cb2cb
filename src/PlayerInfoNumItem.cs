/*
 * Keeps a new-mail badge in step with the mail count, refreshing on start and on each mail-update
 * or mail-opened event. Each refresh hides the badge object at 0, writes the count to the label
 * and asks the top bar to refresh its home button red spot.
 */
using UnityEngine;

public class PlayerInfoNumItem : MonoBehaviour {
    [SerializeField]
    private NGUILabel m_MailNumLabel = null;
    [SerializeField]
    private GameObject m_MailObj = null;
    private int m_MailNum;
	void Start () {
        Init ();
        MenuObject.Instance.onMailUpdate += onMailUpdate;
        MenuObject.Instance.onOpenMail += onMailUpdate;
	}
    void OnDestroy() {
        MenuObject.Instance.onMailUpdate -= onMailUpdate;
        MenuObject.Instance.onOpenMail -= onMailUpdate;
    }

    private void Init () {
        onMailUpdate();
    }

    private void onMailUpdate() {
        m_MailNum = PlayerInfoDataTool.GetNewMail ();
        if(m_MailObj != null) {
            NGUITools.SetActive(m_MailObj,(m_MailNum==0)?false:true);
        }
        if(m_MailNumLabel != null) {
            m_MailNumLabel.text = m_MailNum.ToString();
        }
        // Unlike the labels, this has no null check, so the TopUI_Dlg dialog must be available on
        // every refresh.
        PanelManagerCtrl.GetDialogComponent<Panel_Top> ("TopUI_Dlg").ShowHomeBtnRedSpot();
    }
    /// <summary>
    /// Unity calls Reset in the editor; it only recomputes m_MailNum and does not touch the UI.
    /// </summary>
    private void Reset() {
        m_MailNum = PlayerInfoDataTool.GetNewMail ();
    }
}
