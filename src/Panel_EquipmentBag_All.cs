/*
 * Shows the equipment bag as two list panels, one for complete equipment and one for fragments,
 * and switches between them by moving one to the local origin and the other off to x = 3000. Which
 * list is visible is kept in the static EquipmentType_Type, where true means fragments. Sell mode
 * is kept in the static Panel_EquipmentBagType.CanSell, which the right button toggles. The type
 * filter buttons send the same filter to both lists, so switching lists keeps the current filter.
 * Subscriptions to back input and MenuObject events are made in Start and removed in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// desc:装备袋
/// </summary>
public class Panel_EquipmentBag_All : MonoBehaviour {

    [SerializeField]
    private NGUILabel m_bagNum;
    [SerializeField]
    private NGUILabel m_RightLabel;
    [SerializeField]
    private NGUILabel m_CenterLabel;
    [SerializeField]
    private XUIButton m_BackBtn;
    [SerializeField]
    private XUIButton m_LeftBtn;
    [SerializeField]
    private XUIButton m_CenternBtn;
    [SerializeField]
    private XUIButton m_RightBtn;

    [SerializeField]
    private NGUILabel m_AllEquipmentbagNumber;

    /// <summary>
    /// 所有的按钮
    /// </summary>
    [SerializeField]
    private XUIButton m_AllBtn;
    /// <summary>
    /// 武器的按钮
    /// </summary>
    [SerializeField]
    private XUIButton m_WeaponBtn;
    /// <summary>
    /// 面具的按钮
    /// </summary>
    [SerializeField]
    private XUIButton m_MaskBtn;
    /// <summary>
    /// 项链的按钮
    /// </summary>
    [SerializeField]
    private XUIButton m_NeckLaceBtn;
    /// <summary>
    /// 戒指的按钮
    /// </summary>
    [SerializeField]
    private XUIButton m_RingBtn;
    /// <summary>
    /// 胸甲的按钮
    /// </summary>
    [SerializeField]
    private XUIButton m_CuirsassBtn;
 
    // Rigth Panel
    /// <summary>
    /// 是否允许出售
    /// </summary>
    [SerializeField]
    private GameObject m_BoxColliderObj;
    /// <summary>
    /// Complete-equipment list; at the origin while EquipmentType_Type is false, otherwise parked
    /// at x = 3000.
    /// </summary>
    [SerializeField]
    private Panel_EquipmentBagType m_EquipmentBag_Integrity;
    [SerializeField]
    private Panel_EquipmentBagType m_EquipmentBag_Fragment;

    /// <summary>
    /// 显示装备的类型
    /// </summary>
    public static bool EquipmentType_Type = false;

    void Start()
    {
        // Back input runs the same handler as the back button; it is unregistered in OnDestroy so
        // a destroyed panel is never called.
        InputManager.Instance.Register(IBackDelegate);

        MenuObject.Instance.onSellItem += onSellItem;
        MenuObject.Instance.onLevelupEquipResult += onLevelupEquipResult;
        Init();
    }

    void OnDestroy()
    {
        InputManager.Instance.UnRegister(IBackDelegate);
        MenuObject.Instance.onLevelupEquipResult -= onLevelupEquipResult;
        MenuObject.Instance.onSellItem -= onSellItem;

        // The static flag outlives this instance, so it is reset here and the next opening starts
        // on the complete-equipment list.
        EquipmentType_Type = false;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        m_LeftBtn.AddClickDelegate(LeftDelegate);
        m_CenternBtn.AddClickDelegate(Centernlegate);
        m_RightBtn.AddClickDelegate(RightDelegate);
        m_BackBtn.AddClickDelegate(BackDelegate);
        m_AllBtn.AddClickDelegate(AllDelegate);
        m_WeaponBtn.AddClickDelegate(WeaponDelegate);
        m_MaskBtn.AddClickDelegate(MaskDelegate);
        m_NeckLaceBtn.AddClickDelegate(NeckLaceDelegate);
        m_RingBtn.AddClickDelegate(RingDelegate);
        m_CuirsassBtn.AddClickDelegate(CuirsassDelegate);
        // InitState places the lists from the static flag, and SetSellState(false) always leaves
        // sell mode, so the panel never opens mid-sale.
        InitState();
        SetSellState(false);
        UpdateEquipmentBagNum();
    }

    private void UpdateEquipmentBagNum()
    {
        // Shown as count over capacity, for example 12 items in a 50-slot bag gives "12/50".
        m_bagNum.text = PlayerInfomation.Instance.EquipmentBagData.Count + "/" + PlayerInfomation.Instance.BagEquipmentCapacity;
    }

    /// <summary>
    /// 左
    /// </summary>
    /// <param name="gObj"></param>
    void LeftDelegate(GameObject gObj)
    {
    }

    /// <summary>
    /// 中间按钮
    /// </summary>
    /// <param name="gObj"></param>
    void Centernlegate(GameObject gObj)
    {
        OnCenterClick();
    }

    void OnCenterClick()
    {
        // Flips the shared flag together with the positions: true moves fragments to the origin,
        // false moves complete equipment back.
        if (EquipmentType_Type)
        {
            m_EquipmentBag_Integrity.transform.localPosition = new Vector3(0, 0, 0);
            m_EquipmentBag_Fragment.transform.localPosition = new Vector3(3000, 0, 0);
            EquipmentType_Type = false;
        }
        else
        {
            m_EquipmentBag_Integrity.transform.localPosition = new Vector3(3000, 0, 0);
            m_EquipmentBag_Fragment.transform.localPosition = new Vector3(0, 0, 0);
            EquipmentType_Type = true;
        }
        // Refreshes the center label after the flag changes so its text matches the new state.
        UpdateEquipmentType();
    }

    /// <summary>
    /// 初始化状态
    /// </summary>
    void InitState()
    {
        // Applies the current flag without changing it, unlike OnCenterClick, which toggles it.
        if (!EquipmentType_Type)
        {
            m_EquipmentBag_Integrity.transform.localPosition = new Vector3(0, 0, 0);
            m_EquipmentBag_Fragment.transform.localPosition = new Vector3(3000, 0, 0);
        }
        else
        {
            m_EquipmentBag_Integrity.transform.localPosition = new Vector3(3000, 0, 0);
            m_EquipmentBag_Fragment.transform.localPosition = new Vector3(0, 0, 0);
        }
        UpdateEquipmentType();
    }

    /// <summary>
    /// 右边
    /// </summary>
    /// <param name="gObj"></param>
    void RightDelegate(GameObject gObj)
    {
        // The visible list is asked to sell while CanSell still has its old value, and only then
        // is the flag toggled, so the first press enters sell mode and the second acts on the
        // selection and leaves it.
        OnRightDelegate();
        SetSellState(!Panel_EquipmentBagType.CanSell);
    }

    void SetSellState(bool flag)
    {
        // CanSell is static on Panel_EquipmentBagType, so both lists share the same sell state.
        Panel_EquipmentBagType.CanSell = flag;
        UpdateBuyStateLabel();
    }

    /// <summary>
    /// 卖装备
    /// </summary>
    void OnRightDelegate()
    {
        if (!EquipmentType_Type)
        {
            m_EquipmentBag_Integrity.SellEquipmentList();
        }
        else//碎片类型
        {
            m_EquipmentBag_Fragment.SellEquipmentList();
        }
    }

    /// <summary>
    /// 更新显示装备的类型
    /// </summary>
    void UpdateEquipmentType()
    {
        if (EquipmentType_Type)
        {
            // When fragments are visible the label uses the tIntegrity key and otherwise
            // tFragment, so it names the list the button will switch to.
            m_CenterLabel.text = StringLoc.Loc("tIntegrity");
        }
        else
        {
            m_CenterLabel.text = StringLoc.Loc("tFragment");
        }
    }

    void UpdateBuyStateLabel()
    {
        // Outside sell mode the right button reads UI_Sell and the center button is shown. In sell
        // mode it reads UI_OK, m_BoxColliderObj is shown and the center button is hidden, so the
        // list cannot be switched during a sale.
        if (!Panel_EquipmentBagType.CanSell)
        {
            m_RightLabel.text = StringLoc.Loc("UI_Sell");
            NGUITools.SetActive(this.m_BoxColliderObj, false);
            NGUITools.SetActive(this.m_CenternBtn.gameObject, true);
        }
        else
        {
            m_RightLabel.text = StringLoc.Loc("UI_OK");
            NGUITools.SetActive(this.m_BoxColliderObj, true);
            NGUITools.SetActive(this.m_CenternBtn.gameObject, false);
        }

    }

    void BackDelegate(GameObject gObj)
    {
        IBackDelegate();
    }

    void IBackDelegate()
    {
        // Both the back button and device back input bring in CardAllTeam_Panel with no
        // transition.
        PanelManagerCtrl.BringIn("CardAllTeam_Panel", SwitchType.None);
    }

    /// <summary>
    /// 所有
    /// </summary>
    /// <param name="gObj"></param>
    void AllDelegate(GameObject gObj)
    {
        // A null type asks each list to show every item.
        m_EquipmentBag_Integrity.UpdateItemType(null);//装备类型为null时，显示所有装备(完整装备)
        m_EquipmentBag_Fragment.UpdateItemType(null);//装备类型为null时，显示所有装备(碎片类型)
    }

    /// <summary>
    /// 武器
    /// </summary>
    /// <param name="gObj"></param>
    void WeaponDelegate(GameObject gObj)
    {
        // Both lists get the same type so the filter holds after switching lists.
        m_EquipmentBag_Integrity.UpdateItemType(new EEquipmentType(EEquipmentType.Weapon));//装备类型为Weapon时，显示武器类型的角色装备(完整装备)
        m_EquipmentBag_Fragment.UpdateItemType(new EEquipmentType(EEquipmentType.Weapon)); //装备类型为Weapon时，显示武器类型的角色装备(碎片类型)
    }

    /// <summary>
    /// 面具
    /// </summary>
    /// <param name="gObj"></param>
    void MaskDelegate(GameObject gObj)
    {
        m_EquipmentBag_Integrity.UpdateItemType(new EEquipmentType(EEquipmentType.Head));
        m_EquipmentBag_Fragment.UpdateItemType(new EEquipmentType(EEquipmentType.Head));
    }

    /// <summary>
    /// 项链
    /// </summary>
    /// <param name="gObj"></param>
    void NeckLaceDelegate(GameObject gObj)
    {
        m_EquipmentBag_Integrity.UpdateItemType(new EEquipmentType(EEquipmentType.Necklace));
        m_EquipmentBag_Fragment.UpdateItemType(new EEquipmentType(EEquipmentType.Necklace));
    }

    /// <summary>
    /// 戒指
    /// </summary>
    /// <param name="gObj"></param>
    void RingDelegate(GameObject gObj)
    {
        m_EquipmentBag_Integrity.UpdateItemType(new EEquipmentType(EEquipmentType.Ring));
        m_EquipmentBag_Fragment.UpdateItemType(new EEquipmentType(EEquipmentType.Ring));
    }

    /// <summary>
    /// 胸甲
    /// </summary>
    /// <param name="gObj"></param>
    void CuirsassDelegate(GameObject gObj)
    {
        m_EquipmentBag_Integrity.UpdateItemType(new EEquipmentType(EEquipmentType.Chest));
        m_EquipmentBag_Fragment.UpdateItemType(new EEquipmentType(EEquipmentType.Chest));
    }

    void onLevelupEquipResult(byte srcbagID, uint srcslot, int equipslot)
    {
        EquipmentInfo tEquipment = PlayerInfoDataTool.GetEquipment(srcbagID, (int)srcslot, equipslot);
        
        // Only the complete-equipment list is refreshed, at the slot the server reported.
        m_EquipmentBag_Integrity.UpdateSingleData((int)srcslot);
    }

    void onSellItem(EServerErrorType reason)
    {
        // A popup with the localized reason is shown for every result, including success.
        PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason), null);

        // Lists and the count are reloaded only on Ok. The sell state is reset in every case.
        if (reason.Get() == EServerErrorType.Ok)
        {
            UpdateEquipmentList();
        }
        SetSellState(false);
    }

    private void UpdateEquipmentList()
    {
        // Both lists are reloaded, not only the visible one, so the hidden list is current when it
        // is switched in.
        m_EquipmentBag_Fragment.UpdateEquipmentList();
        m_EquipmentBag_Integrity.UpdateEquipmentList();
        UpdateEquipmentBagNum();
    }

}
