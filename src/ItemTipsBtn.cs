using UnityEngine;

/// <summary>
/// Added beside a BagShowItem: a click opens the tooltip for the shown item, by item type
/// (12/13 equipment, 16 card fragment, anything else a common prop).
/// </summary>
public class ItemTipsBtn : MonoBehaviour
{
    void OnClick()
    {
        BagShowItem item = GetComponent<BagShowItem>();
        if (item == null || !DataManager.Instance.ItemData.ContainsKey(item.ItemID))
        {
            return;
        }
        int type = DataManager.Instance.ItemData[item.ItemID].ItemType;
        if (type == 12 || type == 13)
        {
            PanelManagerCtrl.ShowDialog("ToolTipEquipment_Dlg");
            PanelManagerCtrl.GetDialogComponent<Panel_ToolTipEquipment>("ToolTipEquipment_Dlg").Set(item.ItemID);
        }
        else if (type == 16)
        {
            PanelManagerCtrl.ShowDialog("ToolTipShard_Dlg");
            PanelManagerCtrl.GetDialogComponent<Panel_ToolTipShard>("ToolTipShard_Dlg").Set(item.ItemID);
        }
        else
        {
            PanelManagerCtrl.ShowDialog("ToolTipCommonProp_Dlg");
            PanelManagerCtrl.GetDialogComponent<Panel_TooTipCommonProp>("ToolTipCommonProp_Dlg").Set(item.ItemID);
        }
    }
}
