using UnityEngine;

/// <summary>
/// One equipment of an EquipmentSelectPanel list and its picked state. In the sell view
/// (Panel_EquipmentBagType) an item can be picked only in sell mode.
/// </summary>
public class DeckEquipmentItem_Select : MonoBehaviour
{
    [SerializeField]
    private EquipmentHolder m_EquipmentHolder;

    public bool isSelected { get; private set; }

    public EquipmentItem Equipment { get { return m_EquipmentHolder.Equipment; } }

    public void Set(EquipmentInfo info)
    {
        m_EquipmentHolder.Set(info);
    }

    public void Select(bool flag)
    {
        isSelected = flag;
        NGUICheckbox tCheck = GetComponent<NGUICheckbox>();
        if (tCheck != null)
        {
            tCheck.isChecked = flag;
        }
    }

    /// <summary>
    /// Shows the item only when it is of the given part; null shows every item.
    /// </summary>
    public void UpdateItemType(EEquipmentType ePart)
    {
        NGUITools.SetActive(gameObject, ePart == null || Equipment.Info.Data.EquipType == ePart.Get());
    }

    public bool CanSelect()
    {
        return Panel_EquipmentBagType.CanSell || NGUITools.FindInParents<Panel_EquipmentBagType>(gameObject) == null;
    }
}
