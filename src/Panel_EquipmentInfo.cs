/*
 * Dialog that shows one piece of equipment and offers replace, remove, strengthen, auto-upgrade
 * and upgrade. Set loads the equipment into the name, cost label, comparison view and holder. The
 * action handlers either send a game protocol request behind a wait indicator or hand over to
 * another panel. Server results arrive through MenuObject events subscribed in Start: an uninstall
 * success closes the dialog, and a level-up result reloads it with the updated equipment while
 * keeping the button state.
 */
using UnityEngine;
public class Panel_EquipmentInfo : MonoBehaviour {

    /// <summary>
    /// Set by ReplaceDelegate just before EquipmentBag_Dlg opens: the owning card, the equipment
    /// type and the element of the item being replaced.
    /// </summary>
    public static CardInfo m_EquipmentCard;
    public static int m_SwapEquipmentInfo;
    public static int m_SwapEquipmentInfo_Element;

    [SerializeField]
    private PlayVfxItem m_LevelUpVfx;
    /// <summary>
    /// 装备容器
    /// </summary>
    [SerializeField]
    private EquipmentHolder m_EquipmentHolder;
    /// <summary>
    /// 替换按钮
    /// </summary>
    [SerializeField]
    private XUIButton m_ReplaceBtn;

    /// <summary>
    /// 移除按钮
    /// </summary>
    [SerializeField]
    private XUIButton m_RemoveBtn;
    /// <summary>
    /// 强化按钮
    /// </summary>
    [SerializeField]
    private XUIButton m_StrengthenBtn;
    /// <summary>
    /// 自动强化按钮
    /// </summary>
    [SerializeField]
    private XUIButton m_AutoUpgradeBtn;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    [SerializeField]
    private XUIButton m_CloseBtn;

    /// <summary>
    /// 升级按钮
    /// </summary>
    [SerializeField]
    private XUIButton m_UpgradeBtn;
    /// <summary>
    /// 名字
    /// </summary>
    [SerializeField]
    private NGUILabel m_EquipmentName;
    /// <summary>
    /// 升级的Label
    /// </summary>
    [SerializeField]
    private NGUILabel m_UpdradeLabel;
    /// <summary>
    /// 比对信息
    /// </summary>
    [SerializeField]
    private ComporeEquipmentInfo m_ComporeEquipmentInfo;
    /// <summary>
    /// 装备的信息
    /// </summary>
    private EquipmentInfo m_EquipmentInfo;
    /// <summary>
    /// false:关闭替换，拆卸按钮
    /// </summary>
    private bool m_flag = true;

    void Start()
    {
        // A successful uninstall closes this dialog directly, so RemoveDelegate does not close it
        // itself.
        MenuObject.Instance.onUninstallEquipOk += CloseObj;
        MenuObject.Instance.onLevelupEquipResult += onLevelupEquipResult;

        MenuObject.Instance.OnNoEnoughCoin += OnNoEnoughCoin;

        Init();
    }

    void OnDestroy()
    {
        MenuObject.Instance.onUninstallEquipOk -= CloseObj;
        MenuObject.Instance.onLevelupEquipResult -= onLevelupEquipResult;

        MenuObject.Instance.OnNoEnoughCoin -= OnNoEnoughCoin;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        m_ReplaceBtn.AddClickDelegate(ReplaceDelegate);
        m_RemoveBtn.AddClickDelegate(RemoveDelegate);
        m_StrengthenBtn.AddClickDelegate(StrengthenDelegate);
        m_AutoUpgradeBtn.AddClickDelegate(AutoUpgradeDelegate);
        m_CloseBtn.AddClickDelegate(CloseDelegate);

        m_UpgradeBtn.AddClickDelegate(UpgradeDelegate);

    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="eEquipmentInfo"></param>
    public void Set(EquipmentInfo eEquipmentInfo)
    {
        // This overload only refreshes the display and leaves the button enabled states as they
        // are.
        m_EquipmentInfo = eEquipmentInfo;
        InitInfo();
    }

   
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="eEquipmentInfo"></param>
    /// <param name="flag">false:关闭替换，拆卸按钮</param>
    public void Set(EquipmentInfo eEquipmentInfo, bool flag)
    {
        m_EquipmentInfo = eEquipmentInfo;
        InitInfo();

        // The flag is stored so that onLevelupEquipResult can reapply it when it reloads.
        m_flag = flag;
        m_ReplaceBtn.isEnabled = m_flag;
        m_RemoveBtn.isEnabled = m_flag;

        // This runs after the flag is applied, so for a fragment the replace and remove buttons
        // end up disabled whatever the flag is.
        InitIsEquipmentFragment();
    }

    /// <summary>
    /// 初始化信息
    /// </summary>
    void InitInfo()
    {
        string str = PlayerInfoDataTool.GetEquipmentNameColor(m_EquipmentInfo);
        // The cost format takes the coin amount that PlayerInfoDataTool computes for leveling this
        // equipment.
        m_UpdradeLabel.text = string.Format(StringLoc.Loc("tEquipmentUpgradeCost"), PlayerInfoDataTool.NeedMoneyLevelEquipment(m_EquipmentInfo));
        m_ComporeEquipmentInfo.Set(m_EquipmentInfo);
        m_EquipmentHolder.Set(m_EquipmentInfo);
        // The color string works as a format with the name as argument 0.
        m_EquipmentName.text = string.Format(str, m_EquipmentInfo.Data.Name);
    }

    /// <summary>
    /// 初始化是否为碎片类型
    /// </summary>
    void InitIsEquipmentFragment()
    {
        // Only disables. No code in this class enables the strengthen, auto-upgrade or upgrade
        // buttons again, so they stay off for the rest of the dialog's life.
        if (m_EquipmentInfo.IsFragment)
        {
            m_ReplaceBtn.isEnabled = false;
            m_RemoveBtn.isEnabled = false;
            m_StrengthenBtn.isEnabled = false;
            m_AutoUpgradeBtn.isEnabled = false;
            m_UpgradeBtn.isEnabled = false;
        }
    }

    /// <summary>
    /// 替换
    /// </summary>
    /// <param name="gObj"></param>
    void ReplaceDelegate(GameObject gObj)
    {
        //关闭需要的界面
        Panel_EquipmentInfo.m_EquipmentCard = m_EquipmentInfo.OwnerCard;
        // The statics are filled before EquipmentBag_Dlg is shown.
        Panel_EquipmentInfo.m_SwapEquipmentInfo = m_EquipmentInfo.Data.EquipType;
        Panel_EquipmentInfo.m_SwapEquipmentInfo_Element = m_EquipmentInfo.Data.Element;
        var homeCardInfoPanel = PanelManagerCtrl.GetPanelComponent<Panel_HomeCardInfo>("CardInfoHome_Panel");
        homeCardInfoPanel.ShowPanel( false );
        PanelManagerCtrl.ShowDialog("EquipmentBag_Dlg");
        // This dialog is destroyed by its GameObject name after the bag dialog has been opened.
        PanelManagerCtrl.DestroyDialog(this.gameObject.name);
    }

    /// <summary>
    /// 拆卸
    /// </summary>
    /// <param name="gObj"></param>
    void RemoveDelegate(GameObject gObj)
    {
        int part = PlayerInfoDataTool.EquipmentPart(m_EquipmentInfo);

		// A request is sent only for parts 1 through 9. Any other value does nothing, so no wait
		// indicator is shown either.
		if(part > 0 && part < 10){
			PanelManagerCtrl.ShowWait();
			// The request names the owning card's bag slot and the part. The dialog closes when
			// onUninstallEquipOk fires.
			CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.UninstallEquip(m_EquipmentInfo.OwnerCard.bagSlot, new EEquipmentPart(part)));
		}
    }

    /// <summary>
    /// 强化
    /// </summary>
    /// <param name="gObj"></param>
    void StrengthenDelegate(GameObject gObj)
    {
        // This dialog closes first, then the strengthen panel is brought in and given the same
        // equipment.
        CloseObj();
        PanelManagerCtrl.BringIn("StrengthenEquipment_Panel", SwitchType.None);
        PanelManagerCtrl.GetPanelComponent<Panel_StrengthEquipment>("StrengthenEquipment_Panel").Set(m_EquipmentInfo);
    }

    /// <summary>
    /// 自动强化
    /// </summary>
    /// <param name="gObj"></param>
    void AutoUpgradeDelegate(GameObject gObj)
    {
        byte sourceBagID = 0;
        uint sourceSlot = 0;
        int equipSlot = 0;
        // Equipment not worn by a card is addressed by its own bag and slot. Worn equipment is
        // addressed by its owner card's bag and slot.
        if (m_EquipmentInfo.OwnerCard == null)
        {
            sourceBagID = (byte)m_EquipmentInfo.BagID;
            sourceSlot = (uint)m_EquipmentInfo.bagSlot;
        }
        else
        {
            sourceBagID = (byte)m_EquipmentInfo.OwnerCard.BagID;
            sourceSlot = (uint)m_EquipmentInfo.OwnerCard.bagSlot;
            // Finds the card's equipment slot by matching IDs. If none matches the slot stays 0,
            // and if several match the last one wins.
            foreach (var item in m_EquipmentInfo.OwnerCard.Equipments)
            {
                EquipmentInfo tEquipmentInfo = item.Value;
                if (tEquipmentInfo.ID == m_EquipmentInfo.ID)
                {
                    equipSlot = item.Key;
                }
            }
        }
		PanelManagerCtrl.ShowWait();
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.AutoLevelUpEquip(sourceBagID, sourceSlot, m_EquipmentInfo.bagSlot));

    }

    /// <summary>
    /// 升级
    /// </summary>
    /// <param name="gObj"></param>
    void UpgradeDelegate(GameObject gObj)
    {
		// The wait indicator is shown before the request is built.
		PanelManagerCtrl.ShowWait();
        byte sourceBagID = 0;
        uint sourceSlot = 0;

        int equipSlot = 0;
        if (m_EquipmentInfo.OwnerCard == null)
        {
            sourceBagID = (byte)m_EquipmentInfo.BagID;
            sourceSlot = (uint)m_EquipmentInfo.bagSlot;
        }
        else
        {
            sourceBagID = (byte)m_EquipmentInfo.OwnerCard.BagID;
            sourceSlot = (uint)m_EquipmentInfo.OwnerCard.bagSlot;
            foreach (var item in m_EquipmentInfo.OwnerCard.Equipments)
            {
                EquipmentInfo tEquipmentInfo = item.Value;
                if (tEquipmentInfo.ID == m_EquipmentInfo.ID)
                {
                    equipSlot = item.Key;
                }
            }
        }
        // For example, an item worn in slot 3 of a card sends that card's bag and slot, then 3,
        // then the item's bagSlot.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.LevelupEquip(sourceBagID, sourceSlot, equipSlot, m_EquipmentInfo.bagSlot));
    }

    void CloseDelegate(GameObject gObj)
    {
        CloseObj();
    }

    void CloseObj()
    {
        // Used by the close button, the strengthen hand-off and the uninstall success event.
        PanelManagerCtrl.DestroyDialog(this.gameObject.name);
    }

    void onLevelupEquipResult(byte srcbagID, uint srcslot, int equipslot)
    {
        // Looks up the upgraded item from the ids in the result and reloads the dialog with it,
        // reusing m_flag so replace and remove keep their state.
        EquipmentInfo tEquipment = PlayerInfoDataTool.GetEquipment(srcbagID, (int)srcslot, equipslot);
        m_LevelUpVfx.StartVfx();
        Set(tEquipment,m_flag);
    }

    private void OnNoEnoughCoin()
    {
        PlayerInfoDataTool.OnNoEnoughCoin();
    }
}
