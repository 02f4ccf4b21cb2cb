using UnityEngine;

/// <summary>
/// A team card or equipment that can evolve; a click closes the list and opens the card's screen or
/// the equipment's strengthen screen.
/// </summary>
public class DeckItem_EvolveItem : MonoBehaviour
{
    [SerializeField]
    Cardholder m_CardHolder;
    [SerializeField]
    EquipmentHolder m_EquipmentHolder;
    [SerializeField]
    XUIButton m_Btn;

    CardInfo m_CardInfo;
    EquipmentInfo m_EquipmentInfo;

    void Start()
    {
        m_Btn.AddClickDelegate(ClickDelegate);
    }

    public void Set(CardInfo info)
    {
        m_CardInfo = info;
        m_CardHolder.Set(info);
    }

    public void Set(EquipmentInfo info)
    {
        m_EquipmentInfo = info;
        m_EquipmentHolder.Set(info);
    }

    void ClickDelegate(GameObject gObj)
    {
        PanelManagerCtrl.DestroyDialog("SelectBagEvolve_Dlg");
        if (m_CardInfo != null)
        {
            PanelManagerCtrl.BringIn("CardInfoHome_Panel", SwitchType.None);
            PanelManagerCtrl.GetPanelComponent<Panel_HomeCardInfo>("CardInfoHome_Panel").Set(m_CardInfo);
        }
        else
        {
            PanelManagerCtrl.BringIn("StrengthenEquipment_Panel", SwitchType.None);
            PanelManagerCtrl.GetPanelComponent<Panel_StrengthEquipment>("StrengthenEquipment_Panel").Set(m_EquipmentInfo);
        }
    }
}
