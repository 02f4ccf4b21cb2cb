/*
 * Detailed card view with three info pages in a dragged panel, paged with arrow buttons or by
 * dragging, plus a back action that depends on where the view was opened from. Set must be called
 * with the card before paging: it stores the card and back flags, subscribes to the centering
 * event and fills the skill, passive, base info and background. An arrow click clamps the page to
 * 1 to 3, springs the panel to that page and updates the arrows and index icon. Drag centering
 * updates them from the centered page's own ID.
 */
using UnityEngine;
using gd.cg.info;
public class Panel_CardDetailedInfo : MonoBehaviour
{
    [SerializeField]
    private NGUITexture m_CardBG;

    [SerializeField]
    private XUIButton m_BackBtn;

    [SerializeField]
    private XUIButton m_ArrowPrev;
    [SerializeField]
    private XUIButton m_ArrowNext;

    [SerializeField]
    private TeamIndexIcon m_IndexIcon;

    [SerializeField]
    private NGUICenterOnChild m_CenterOnChild;

    [SerializeField]
    private CardSKillItem m_CardSKillItem;   //技能
    [SerializeField]
    private CardSKillItem m_CardSKillItemLeader;

    [SerializeField]
    private CardSkillPassiveItem m_CardSkillPassiveItem;//被动技能

    [SerializeField]
    private CardBaseInfo m_CardBaseInfo;  //Base属性

    [SerializeField]
    private XUIButton m_PicBackBtn;

    [SerializeField]
    private GameObject m_Content;
    [SerializeField]
    private NGUIPanel m_DragPanel;
    [SerializeField]
    private NGUIGrid m_Grid;

    CardInfo m_CardInfo;

    /// <summary>
    /// Blocks a second arrow click while a page change is in progress; cleared by ShowDestroy.
    /// </summary>
    private bool m_IsMove;//是否在移动

    /// <summary>
    /// True disables the picture back button and sends the back action to the dialog branches of
    /// IBackDelegate.
    /// </summary>
    public bool BackType;
    public bool DlgBackType;  //for ToolTipShardCard use
    [SerializeField]
    private float strength = 8.0f;

    /// <summary>
    /// Starts at 1; kept between 1 and m_MaxPage by endIndex and by the centered page.
    /// </summary>
    public int m_InfoPageIndex = 1;
    private int m_MaxPage = 3;
    void Start()
    {
        InputManager.Instance.Register(IBackDelegate);
        m_BackBtn.AddClickDelegate(BackBtnDelegate);
        m_PicBackBtn.AddClickDelegate(PicBackBtn);

        m_ArrowPrev.AddClickDelegate(PrePageDelegate);
        m_ArrowNext.AddClickDelegate(NextPageDelegate);

        if (!BackType)
        {
            m_PicBackBtn.isEnabled = true;
        }
        else
        {
            m_PicBackBtn.isEnabled = false;
        }
    }

    void OnDestroy()
    {
        InputManager.Instance.UnRegister(IBackDelegate);
        m_CenterOnChild = null;
    }

    void Init()
    {
        m_CardSKillItem.Set(m_CardInfo, false);

        m_CardSKillItemLeader.Set(m_CardInfo, false);

        m_CardSkillPassiveItem.Set(m_CardInfo);

        m_CardBaseInfo.Set(m_CardInfo);

        string bundleName = m_CardInfo.Data.BundleName;
        ResourceManager.LoadTexture(m_CardBG, bundleName);

        m_IndexIcon.Set(m_InfoPageIndex);

        // Only the previous arrow is hidden here; the next arrow keeps its state from the scene.
        NGUITools.SetActive(m_ArrowPrev.gameObject, false);
    }

    private void PrePageDelegate(GameObject tObj)
    {
        if (m_IsMove)
        {
            return;
        }
        m_IsMove = true;
        ShowPageBtnBox(false);
        m_InfoPageIndex--;
        // Stepping back from page 1 gives 0, which is clamped to 1, so the panel springs back to
        // page 1.
        m_InfoPageIndex = endIndex(m_InfoPageIndex, 1, m_MaxPage);
        Move(m_InfoPageIndex);

        SetInfoPageIndex(m_InfoPageIndex);
    }

    private void NextPageDelegate(GameObject tObj)
    {
        if (m_IsMove)
        {
            return;
        }
        m_IsMove = true;
        ShowPageBtnBox(false);
        m_InfoPageIndex++;
        m_InfoPageIndex = endIndex(m_InfoPageIndex, 1, m_MaxPage);
        Move(m_InfoPageIndex);

        SetInfoPageIndex(m_InfoPageIndex);
    }

    void Move(int page)
    {
        // Pages sit one cell width apart: with a cellWidth of 600, page 3 gives x = -1200.
        Vector3 centerPos = new Vector3(-m_Grid.cellWidth * (page - 1), 0, 0);
        SpringPanel sp = SpringPanel.Begin(m_DragPanel.gameObject, centerPos, strength);
        // Unlocks the arrows right away instead of waiting for the spring to finish.
        ShowDestroy(); //防止按钮卡死
    }

    /// <summary>
    /// 用于解除面板有效显示
    /// </summary>
    public void ShowDestroy()
    {
        m_IsMove = false;
        ShowPageBtnBox(true);
    }

    /// <summary>
    /// 限制范围
    /// </summary>
    int endIndex(int page, int min, int max)
    {
        // Below min always gives 1, which equals min at every call in this class.
        if (page < min)
        {
            page = 1;
        }
        else if (page > max)
        {
            page = max;
        }
        return page;
    }

    /// <summary>
    /// 显示或隐藏 左右拨动箭头
    /// </summary>
    void ShowPageBtnBox(bool tShow)
    {
        // Toggles the arrow colliders rather than the arrows, so the arrows stay visible but take
        // no clicks.
        BoxCollider BoxPrev = m_ArrowPrev.GetComponent<BoxCollider>();
        BoxPrev.enabled = tShow;
        BoxCollider BoxNext = m_ArrowNext.GetComponent<BoxCollider>();
        BoxNext.enabled = tShow;
    }

    void InitBg()
    {
    }

    public void Set(CardInfo tCardInfo, bool tBackType, bool tDlgBackType)
    {
        m_CardInfo = tCardInfo;
        BackType = tBackType;
        DlgBackType = tDlgBackType;
        // The handler is added again on every Set call.
        m_CenterOnChild.onFinished += UpdateInfoPageIndex;
        Init();
    }

    void SetInfoPageIndex(int page)
    {
        if (page == 1)
        {
            NGUITools.SetActive(m_ArrowPrev.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(m_ArrowPrev.gameObject, true);
        }
        if (page == m_MaxPage)
        {
            NGUITools.SetActive(m_ArrowNext.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(m_ArrowNext.gameObject, true);
        }
        m_IndexIcon.Set(page);
    }

    void UpdateInfoPageIndex()
    {
        if (m_CenterOnChild.centeredObject == null)
        {
            return;
        }
        var info = m_CenterOnChild.centeredObject.GetComponent<CardPageInfo>();
        // Keeps the page index in step when the user drags instead of clicking the arrows.
        m_InfoPageIndex = info.GetPageID();

        if (m_InfoPageIndex == 1)
        {
            NGUITools.SetActive(m_ArrowPrev.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(m_ArrowPrev.gameObject, true);
        }
        if (m_InfoPageIndex == m_MaxPage)
        {
            NGUITools.SetActive(m_ArrowNext.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(m_ArrowNext.gameObject, true);
        }
        m_IndexIcon.Set(m_InfoPageIndex);
    }

    void IBackDelegate()
    {
        // Three back paths: without BackType, return to the home card info panel; with BackType
        // alone, reshow the top bar, fragment finder and collection panels and close this dialog;
        // with DlgBackType as well, reshow the shard tooltip and close it.
        if (!BackType)
        {
            PanelManagerCtrl.BringIn("CardInfoHome_Panel", SwitchType.None);
            PanelManagerCtrl.GetPanelComponent<Panel_HomeCardInfo>("CardInfoHome_Panel").Set(m_CardInfo);
            Panel_Top.Instance.Show(0.1f);

        }
        else if (DlgBackType == false)
        {
            Panel_Top.Instance.Show(0.1f);
            Panel_Top.Instance.ShowBottom(true);
            Panel_FindFragmentCard.Instance.Show(0.1f);
            Panel_CardCollection.Instance.Show(0.1f);
            PanelManagerCtrl.DestroyDialog("CardDetailedInfo_Dlg");
        }
        else
        {
            Panel_ToolTipShard.Instance.Show(0.1f);
            PanelManagerCtrl.DestroyDialog("CardDetailedInfo_Dlg");
        }
    }

    void BackBtnDelegate(GameObject obj)
    {
        IBackDelegate();
    }

    void PicBackBtn(GameObject obj)
    {
        // Always opens the home card info for the current card, whatever the back flags are.
        PanelManagerCtrl.BringIn("CardInfoHome_Panel", SwitchType.None);
        PanelManagerCtrl.GetPanelComponent<Panel_HomeCardInfo>("CardInfoHome_Panel").Set(m_CardInfo);
        Panel_Top.Instance.Show(0.1f);
    }

}
