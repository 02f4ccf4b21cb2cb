/*
 * Picks one equipment piece to put on the card stored in Panel_EquipmentInfo's statics. The list
 * is narrowed to entries passing a FragmentSet filter and then to the part held in
 * m_SwapEquipmentInfo, with selection capped at one. The right button sends a PutOnEquip request
 * built from the card's bag and slot, the piece's part and its bag slot, then closes this panel
 * and reshows the card info panel. The back button and the back input both close and reshow that
 * panel. OnDestroy clears the statics.
 */
using UnityEngine;
using com.nucleus.GameProtocol;
public class Panel_EquipmentBagSelect : Panel_EquipmentBag
{
    protected override void Start()
    {
        base.Start();
        // Registered here and unregistered in OnDestroy, so the input handler lives only as long
        // as the panel.
        InputManager.Instance.Register(BackDelegate);
    }

    protected override void OnDestroy()
    {
        InputManager.Instance.UnRegister(BackDelegate);
        // The swap statics are reset so the next opening starts without a leftover part or card.
        Panel_EquipmentInfo.m_SwapEquipmentInfo = 0;
		Panel_EquipmentInfo.m_EquipmentCard = null;
    }

    protected override void RightDelegate(GameObject gObj)
    {
        // Only the first selected piece is used; MaxSelect of 1 keeps at most one.
        if (m_SelectEquipmentList.Count > 0)
        {
            PanelManagerCtrl.ShowWait();
			CardInfo ci = Panel_EquipmentInfo.m_EquipmentCard;
			byte CardBagID = (byte)ci.BagID;
			uint CardSlot = (uint)ci.bagSlot;
			EquipmentInfo eqp = m_SelectEquipmentList[0];
			EEquipmentPart epp = new EEquipmentPart (eqp.Data.EquipType);
			int EquipmentSlot = eqp.bagSlot;
			// The card's power is stored before the request is sent.
			PlayerInfoDataTool.OldPower = ci.Power;
			CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.PutOnEquip(CardBagID, CardSlot, epp , EquipmentSlot));
            PanelManagerCtrl.DestroyDialog(gameObject.name);
            PanelManagerCtrl.GetPanelComponent<Panel_HomeCardInfo>("CardInfoHome_Panel").ShowPanel(true);

        }
        else
        {
            Debug.LogError("Error Swap Equipment");
        }
    }

    protected override void InitEquipmentData()
    {
        EquipmentFilter tFilter = new EquipmentFilter();                         
        tFilter.FragmentSet = true;
        m_EquipmentList = PlayerInfoDataTool.GetAllEquipment(tFilter);
        EquipmentFilter cPartFilter = new EquipmentFilter();
        cPartFilter.EquipmentPartSet.Add(Panel_EquipmentInfo.m_SwapEquipmentInfo);

        m_EquipmentList = m_EquipmentList.FindAll(
        x => {
                return cPartFilter.FindPart(x);
         });

        EquipmentFilter cElementFilter = new EquipmentFilter();
        cPartFilter.ElementSet.Add(Panel_EquipmentInfo.m_SwapEquipmentInfo_Element);
        m_EquipmentList = m_EquipmentList.FindAll(
        x => {
            return cPartFilter.Predicate(x);
        });

        // At most one piece can be chosen, matching the single piece sent in RightDelegate.
        m_EquipmentSelect.MaxSelect = 1;
    }
    protected override void BackDelegate(GameObject gObj)
    {
        // The button path and the input path both end in the same parameterless close routine.
        BackDelegate();
    }
    void BackDelegate()
    {
        PanelManagerCtrl.DestroyDialog(gameObject.name);
        PanelManagerCtrl.GetPanelComponent<Panel_HomeCardInfo>("CardInfoHome_Panel").ShowPanel(true);
    }
}
