/*
 * Shows the player's VIP level, progress toward the next level and total spent, above a
 * horizontally paged list with one VIPInfoItem per VIPLevelData entry. Arrow clicks step
 * m_InfoPageIndex within 0 to VipMaxLevel and spring the panel to that page, while drags end in
 * _CenterOnChild.onFinished, which reads the index from the centred item. Both paths show or hide
 * the arrows at the two ends. Back returns to the dialog named through Set, and Recharge always
 * goes to Recharge_Dlg.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol_GS_Data.Player;

public class Panel_VIPInfo : MonoBehaviour
{
    #region //【Unity成员】
    [SerializeField]
    private XUIButton _BackBtn;
    [SerializeField]
    private XUIButton _RechargeBtn;
    //VIP经验进度条
    [SerializeField]
    private NGUISlider _VIPMoneySlider;
    //VIP经验进度值
    [SerializeField]
    private NGUILabel _VIPMoneyProgress;
    //距离下个级别所需经验值
    [SerializeField]
    private NGUILabel _NeedMoneyLabel;
    //总共花费金额
    [SerializeField]
    private NGUILabel _AllSpengMoneyLabel;
    //VIP等级
    [SerializeField]
    private NumItem _VIPLevel;
    //内容面板
    [SerializeField]
    private NGUIGrid                 _ContentGrid;
    //左箭头按钮  
    [SerializeField]
    private XUIButton _PreLevelArrrow;
    //右箭头按钮
    [SerializeField]
    private XUIButton _NextLevelArrow;
    [SerializeField]
    private VIPInfoItem _VipInfoItem;

    [SerializeField]
    private NGUIPanel m_Panel;
    [SerializeField]
    private NGUICenterOnChild _CenterOnChild;
    #endregion
    //物品分页
    public int m_InfoPageIndex = 0;

    /// <summary>
    /// Filled by Set; when it names neither known dialog, Back does nothing.
    /// </summary>
    private string m_BackPanel = string.Empty;

    void Start()
    {
        _BackBtn.AddClickDelegate(BackDelegate);
        _RechargeBtn.AddClickDelegate(RechargeBtnDelegate);
        _PreLevelArrrow.AddClickDelegate(PrePageDelegate);
        _NextLevelArrow.AddClickDelegate(NextPageDelegate);
        _CenterOnChild.onFinished += UpdateInfoPageIndex;
        Init();
        // The first page is level 0, so the previous arrow starts hidden.
        NGUITools.SetActive(_PreLevelArrrow.gameObject, false);
    }
    void OnDestroy()
    {
        _CenterOnChild = null;
    }
    //设置返回的界面
    public void Set(string BackPanelName)
    {
        m_BackPanel = BackPanelName;
    }
    private void Init()
    {
        UpdateVIPInfo();
        CreateVipInfo();
    }

    private void UpdateInfoPageIndex()
    {
        // If nothing is centred, the index and arrows keep their current state.
        if (_CenterOnChild.centeredObject == null)
        {
            return;
        }
        VIPInfoItem info = _CenterOnChild.centeredObject.GetComponent<VIPInfoItem>();
        
        // The index comes from the centred item's level, so arrow state follows wherever the drag
        // stopped.
        m_InfoPageIndex = info._VipLevel;

        if (m_InfoPageIndex == 0)
        {
            NGUITools.SetActive(_PreLevelArrrow.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(_PreLevelArrrow.gameObject, true);
        }
        if (m_InfoPageIndex == PlayerInfomation.Instance.VipMaxLevel)
        {
            NGUITools.SetActive(_NextLevelArrow.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(_NextLevelArrow.gameObject, true);
        }
    }
    #region //【更新按钮分页】
    /// <summary>
    /// Blocks a second arrow click while a move is under way; Move clears it again through
    /// ShowDestroy before the click handler returns.
    /// </summary>
    bool m_IsMove = false;
    #region ←【按钮委托】←
    void PrePageDelegate(GameObject tObj)
    {
        if (m_IsMove)
        {
            return;
        }
        m_IsMove = true;
        // Arrow colliders are disabled for the move and re-enabled by ShowDestroy.
        ShowPageBtnBox(false);
        m_InfoPageIndex--;
        // Clamped, e.g. previous on page 0 gives -1, which becomes 0.
        m_InfoPageIndex = endIndex(m_InfoPageIndex, 0, PlayerInfomation.Instance.VipMaxLevel);
        Move(m_InfoPageIndex);
        UpdateVIPPageInfo();
    }
    void NextPageDelegate(GameObject tObj)
    {
        if (m_IsMove)
        {
            return;
        }
        m_IsMove = true;
        ShowPageBtnBox(false);
        m_InfoPageIndex++;
        m_InfoPageIndex = endIndex(m_InfoPageIndex, 0, PlayerInfomation.Instance.VipMaxLevel);
        Move(m_InfoPageIndex);
        UpdateVIPPageInfo();
    }
    #endregion
    void UpdateVIPPageInfo()
    {
        //修改显示
        if (m_InfoPageIndex == 0)
        {
            NGUITools.SetActive(_PreLevelArrrow.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(_PreLevelArrrow.gameObject, true);
        }
        if (m_InfoPageIndex == PlayerInfomation.Instance.VipMaxLevel)
        {
            NGUITools.SetActive(_NextLevelArrow.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(_NextLevelArrow.gameObject, true);
        }
    }

    void Move(int page)
    {       
        // Target x is minus one cell width per page, e.g. cellWidth 400 and page 3 give -1200; 8
        // is the spring strength.
        Vector3 vTarget = new Vector3(-_ContentGrid.cellWidth * page, 0, 0);
        SpringPanel panel = SpringPanel.Begin(m_Panel.gameObject, vTarget, 8);
        // Called right after the spring starts, so the arrows are clickable again while the panel
        // is still moving.
        ShowDestroy();
    }

    public void ShowDestroy()
    {
        m_IsMove = false;
        ShowPageBtnBox(true);
    }
    //设置范围
    int endIndex(int page, int min, int max)
    {
        if (page < min)
        {
            page = min;
        }
        else if (page > max)
        {
            page = max;
        }
        return page;
    }
    //显示和隐藏按钮碰撞
    void ShowPageBtnBox(bool tShow)
    {
        BoxCollider preBox = _PreLevelArrrow.GetComponent<BoxCollider>();
        preBox.enabled = tShow;

        BoxCollider nextBox = _NextLevelArrow.GetComponent<BoxCollider>();
        nextBox.enabled = tShow;
    }
    #endregion

    #region 【VIP信息更新】
    private void UpdateVIPInfo()
    {
        _VIPLevel.Set(PlayerInfomation.Instance.VIPLevel);

        // Float division, e.g. 150 of 300 gives 0.5; a zero VIPNextGold yields Infinity or NaN
        // rather than throwing.
        float percent = (float)PlayerInfomation.Instance.VIPGold/ (float)PlayerInfomation.Instance.VIPNextGold;
        if (_VIPMoneySlider != null)
        {
            _VIPMoneySlider.sliderValue = percent;
            // At the top level the bar is shown full whatever the ratio.
            if (PlayerInfomation.Instance.VIPLevel == PlayerInfomation.Instance.VipMaxLevel)
            {
                _VIPMoneySlider.sliderValue = 1.0f;
            }
        }
        _VIPMoneyProgress.text = string.Format("{0}/{1}", PlayerInfomation.Instance.VIPGold, PlayerInfomation.Instance.VIPNextGold);
        if (PlayerInfomation.Instance.VIPLevel == PlayerInfomation.Instance.VipMaxLevel)
        {
            // At the top level the progress reads NextGold over NextGold, i.e. complete.
            _VIPMoneyProgress.text = string.Format("{0}/{1}", PlayerInfomation.Instance.VIPNextGold, PlayerInfomation.Instance.VIPNextGold);
        }

        if (PlayerInfomation.Instance.VIPLevel == PlayerInfomation.Instance.VipMaxLevel)
        {
            // No further level exists, so the amount needed is shown as 0.
            _NeedMoneyLabel.text = string.Format(StringLoc.Loc("tToNextLevel"), "0");
        }
        else
        {
            _NeedMoneyLabel.text = string.Format(StringLoc.Loc("tToNextLevel"), PlayerInfomation.Instance.VIPNeedGold.ToString());
        }
        // The label is refitted after its text changes length.
        _NeedMoneyLabel.FitLabel();

        _AllSpengMoneyLabel.text = string.Format(StringLoc.Loc("tTotalGoldPurchases"),  PlayerInfomation.Instance.VIPGold);
    }

    private void CreateVipInfo()
    {
        // One item per dictionary entry, in the dictionary's enumeration order; Reposition then
        // lays them out in the grid.
        foreach (KeyValuePair<int, VIPLevelData> _VipLevelData in DataManager.Instance.VIPLevelData)
        {
            VIPLevelData tData = _VipLevelData.Value;
            VIPInfoItem item = Instantiate(_VipInfoItem) as VIPInfoItem;

            item.Set(tData.VipLevel);
            item.transform.parent = _ContentGrid.transform;
            item.transform.localPosition = Vector3.zero;
            // Reparenting keeps world position and scale, so both are reset to local defaults for
            // the grid.
            item.transform.localScale = Vector3.one * 1;
            item.name = string.Format("{0:00}",tData.VipLevel.ToString());
        }
        _ContentGrid.Reposition();
    }

    #region ←【按钮委托】←
    void BackDelegate(GameObject tObj)
    {
        // Only these two dialogs can be returned to.
        if (m_BackPanel == "PlayerInformation_Dlg")
        {
            PanelManagerCtrl.DestroyDialog("VIPInfo_Dlg");
            PanelManagerCtrl.ShowDialog("PlayerInformation_Dlg");
        }
        else if(m_BackPanel == "Recharge_Dlg")
        {
            PanelManagerCtrl.DestroyDialog("VIPInfo_Dlg");
            PanelManagerCtrl.ShowDialog("Recharge_Dlg");
        }
    }
    void RechargeBtnDelegate(GameObject tObj)
    {
        // Goes to recharge whatever m_BackPanel holds.
        PanelManagerCtrl.DestroyDialog("VIPInfo_Dlg");
        PanelManagerCtrl.ShowDialog("Recharge_Dlg");
    }
    #endregion
    #endregion
}
