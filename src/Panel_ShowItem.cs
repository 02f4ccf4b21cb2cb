/*
 * Shows a one-item dialog. Set fills the title, enables or disables OK, stores a callback and puts
 * the item in the first bag slot while emptying the rest. It then shifts the grid horizontally for
 * the number of items. OK closes the dialog and then runs the callback; the close button and
 * MenuObject's close event only destroy it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Panel_ShowItem : MonoBehaviour {
    [SerializeField]
    private XUIButton m_OkBtn;
    [SerializeField]
    private List<BagShowItem> m_bagItemList;
    [SerializeField]
    private NGUIGrid m_Grid;
    [SerializeField]
    private NGUILabel m_Tittle;
    [SerializeField]
    private XUIButton m_CloseBtn;
    [SerializeField]
    private GameObject m_Gameob;

    /// <summary>
    /// Item width in the grid's units, used by SetPosition to work out the horizontal offset.
    /// </summary>
    private int m_ItemWidth = 256;

    public delegate void OnokDelegate();
    public event OnokDelegate onokDelegate;

    void Start()
    {
        MenuObject.Instance.onCloseDlg += onCloseDlg;
        Init();
    }

    void OnDestroy()
    {
        MenuObject.Instance.onCloseDlg -= onCloseDlg;
    }

    void Init()
    {
        m_OkBtn.AddClickDelegate(OKDelegete);
        m_CloseBtn.AddClickDelegate(DelegateClose);
    }

    void onCloseDlg()
    {
        PanelManagerCtrl.DestroyDialog(this.gameObject.name);
    }

    /// <summary>
    /// 设置
    /// </summary>
    public void Set(bool pBtnFlag, string pTitle, itemInfoSimple pItemList, OnokDelegate pOnokDelegate)
    {
        m_Tittle.text = pTitle;
        m_OkBtn.isEnabled = pBtnFlag;
        // Assignment replaces any earlier callback, so only the one from the latest Set call is
        // run.
        onokDelegate = pOnokDelegate;

        CreateItem(pItemList);
    }

    /// <summary>
    /// Reveals the optional m_Gameob object, if one is assigned.
    /// </summary>
    public void ShowReceive()
    {
        if (m_Gameob != null)
        {
            NGUITools.SetActive(m_Gameob.gameObject, true);
        }

    }

    /// <summary>
    /// Wrapping the single item in a list lets the slot loop treat it as a count of one, so every
    /// slot after the first is emptied.
    /// </summary>
    private void CreateItem(itemInfoSimple pItem)
    {
        List<itemInfoSimple> pItemList = new List<itemInfoSimple>() { pItem };
        for (int i = 0; i < m_bagItemList.Count; i++)
        {
            if (i < pItemList.Count)
            {
                m_bagItemList[i].Set(pItemList[i].itemID, pItemList[i].Count);
            }
            else
            {
                m_bagItemList[i].MakeEmpty();
            }
        }
        SetPosition(pItemList.Count);
    }

    /// <summary>
    /// Example with cellWidth 300 and pNum 1: interval = (300 - 256) / 2 = 22, and newInter = ((300
    /// - 256) - 22) / 2 = 11, which becomes the grid's local x.
    /// </summary>
    private void SetPosition(int pNum)
    {
        float interval = (m_Grid.cellWidth - m_ItemWidth) / 2;
        float newInter = ((m_Grid.cellWidth * pNum - m_ItemWidth) - interval) / 2;
        m_Grid.transform.localPosition = new Vector3(newInter, m_Grid.transform.localPosition.y, m_Grid.transform.localPosition.z);
    }

    /// <summary>
    /// The dialog is closed before the callback runs; with no callback, OK just closes.
    /// </summary>
    void OKDelegete(GameObject tObj)
    {
        DelegateClose(tObj);
        if (onokDelegate != null)
        {
            onokDelegate();
        }
    }

    void DelegateClose(GameObject tObj)
    {
        PanelManagerCtrl.DestroyDialog(this.gameObject.name);
    }
}
