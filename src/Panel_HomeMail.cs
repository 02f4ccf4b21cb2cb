/*
 * Mail dialog that lists every mail in PlayerInfomation, newest first, with one MailItem per mail
 * under the grid. Back and the onCloseGiftHome event both close it by destroying the dialog by its
 * object name. The take button is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_HomeMail : MonoBehaviour {
    [SerializeField]
    private XUIButton m_BackBtn;

    [SerializeField]
    private XUIButton m_TakeBtn;

    [SerializeField]
    private MailItem m_PrefabMailItem;

    [SerializeField]
    private NGUIGrid m_Grid;

    [SerializeField]
    private XUIButton m_SendMailBtn;

	void Start () {
        MenuObject.Instance.onCloseGiftHome += ClosePanel;
        Init();
	}

    void OnDestroy() {
        MenuObject.Instance.onCloseGiftHome -= ClosePanel;
    }

    private void Init() {
        m_TakeBtn.AddClickDelegate(TakeDelegate);
        m_TakeBtn.isEnabled = false;
        m_BackBtn.AddClickDelegate(BackDelegate);
        m_SendMailBtn.AddClickDelegate(SendDelegate);
        CreateItem();
    }

    private void BackDelegate(GameObject gObj) {
        ClosePanel();
    }

    private void SendDelegate(GameObject gObj) {
        PanelManagerCtrl.ShowDialog("MailSend_Dlg");
    }

    private void TakeDelegate(GameObject gObj) {
    }

    private void ClosePanel() {
        PanelManagerCtrl.DestroyDialog(gameObject.name);
    }

    private void CreateItem() {
        // The dictionary values are copied into a list because they have to be sorted.
        List<SMailInfo> mList = new List<SMailInfo>(PlayerInfomation.Instance.Mails.Values);
        mList.Sort(SortMail);
        for (int i = 0; i < mList.Count; i++) {
            GameObject tObj = NGUITools.AddChild(m_Grid.gameObject, m_PrefabMailItem.gameObject);
            tObj.GetComponent<MailItem>().Set(mList[i]);
            // Each item is named after its zero-padded sorted index, so index 0 gives "00" and
            // index 12 gives "12".
            tObj.name = string.Format("{0:00}", i);
        }
        // Reposition lays out the children that were just added in a single pass.
        m_Grid.Reposition();
    }

    private int SortMail(SMailInfo a,SMailInfo b) {
        // Comparison for descending time: a.time 200 against b.time 100 returns -1, which puts a
        // first. Equal times compare as 0.
        if (a.time > b.time) {
            return -1;
        }
        else if (a.time == b.time) {
            return 0;
        }
        else{
            return 1;
        }
    }
}
