/*
 * Shows a prompt offering one equippable card that is not yet in deck 1, and on confirmation asks
 * the server to move it from its bag slot into the first empty slot of team 1. UpdateState picks
 * the card into the cardholder. The equip button records the source and destination in TempData
 * global data, shows a wait indicator and sends the link request. When MenuObject raises
 * onlinktoCardArray, the panel hides itself through Show(false) and shows the team power dialog.
 * Closing, or pressing equip with an empty holder, only deactivates the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class PveAutoCardItem : MonoBehaviour
{
    [SerializeField]
	private XUIButton				m_EquipNowBtn;
	
    [SerializeField]
	private XUIButton				m_CloseBtn;
	
	[SerializeField]
	private Cardholder 				m_Cardholder;
	
	
	void Start()
	{
		m_CloseBtn.AddClickDelegate(CloseDelegate);
		m_EquipNowBtn.AddClickDelegate(EquipmentDelegate);
		
		// Subscribed here and removed in OnDestroy, so the handler stays attached for the
		// component's whole lifetime.
		MenuObject.Instance.onlinktoCardArray += onlinktoCardArray;
	}
	
	void OnDestroy()
	{
		MenuObject.Instance.onlinktoCardArray -= onlinktoCardArray;
	}
	
	void Update()
	{		
	}
	
	public void CloseDelegate(GameObject gObj)
	{
		NGUITools.SetActive(gameObject, false);
	}	
	
	private void EquipmentDelegate(GameObject gObj)
	{
		if (m_Cardholder.Card != null)
		{
			// Team 1's power is captured before the request is sent, while the deck is still
			// unchanged.
			PlayerInfoDataTool.OldTeamPower = PlayerInfoDataTool.GetTeamPower(1);
			PanelManagerCtrl.ShowWait();
			int iTeamID = 1;
            // Gives -1 when team 1 has no deck entry or all four slots hold cards, and that value
            // is still stored and sent as the destination slot.
            int iNullTeamIndex = FindNullDeckIndex(iTeamID);
            int tempBagID = m_Cardholder.Card.Info.BagID;
            int tempBagSlot = m_Cardholder.Card.Info.bagSlot;
			
			// The move's source bag and slot and its destination team and slot are stored under
			// these keys before the request goes out.
			TempData.GlobalDatas.AddData("linktoCardArray_srcbagID", tempBagID);
			TempData.GlobalDatas.AddData("linktoCardArray_srcslot", tempBagSlot);
			TempData.GlobalDatas.AddData("linktoCardArray_DstbagID", iTeamID);
			TempData.GlobalDatas.AddData("linktoCardArray_Dstslot", iNullTeamIndex);
			
			vectorInt SrcTemp = new vectorInt();
			SrcTemp.Add(tempBagSlot);
			
			vectorInt DstTemp = new vectorInt();
			DstTemp.Add(iNullTeamIndex);
			
			CS_Main.Instance.g_commModule.SendMessageByGameProtocol
			(
				ProtocolGame_SendRequest.linktoCardArray((uint)tempBagID, SrcTemp, (byte)iTeamID, DstTemp, (long)0)
			);
		}
		else
		{
			NGUITools.SetActive(gameObject, false);
		}
	}	
	
    public void UpdateState()
    {
        // Walks the card dictionary in enumeration order and keeps the first card that CanEquip
        // and for which DeckValid with team 1 is false. If none match, the holder keeps whatever
        // it held before.
        Dictionary<int, CardInfo>.Enumerator Iter = PlayerInfomation.Instance.CardData.GetEnumerator();
        while (Iter.MoveNext())
        {
            CardInfo Temp = Iter.Current.Value;
            if (Temp.CanEquip && !PlayerInfoDataTool.DeckValid(Temp, 1))
            {
                m_Cardholder.Set(Temp);
                break;
            }
        }
    }
    /// <summary>
    /// Scans slots 0 to 3 and returns the first one without a card. For example, with slots 0 and 1
    /// filled it returns 2.
    /// </summary>
    private int FindNullDeckIndex(int pTeamID)
    {
        int iNullIndex = -1;
        if (PlayerInfomation.Instance.DeckData.ContainsKey(pTeamID))
        {
            DeckInfo tempdk = PlayerInfomation.Instance.DeckData[pTeamID];
            for (int i = 0; i < 4; ++i)
            {
                //没上卡
                if (!tempdk.IsHaveTeamSlotCard(i))
                {
                    return i;
                }
            }
        }
        return iNullIndex;
    }
	
	private void onlinktoCardArray(int pTeamID)
	{
		Show(false);
		
		PlayerInfoDataTool.ShowTeamPowerDlg(1);
	}
	
	/// <summary>
	/// Hides by moving the panel 6000 units down rather than deactivating it. The hide path also
	/// empties the holder, so the next equip press just closes the panel unless UpdateState runs
	/// again.
	/// </summary>
	public void Show(bool flag)
	{
		if (flag)
		{
			gameObject.transform.localPosition = new Vector3(0, 0, -10);
		}
		else
		{		
			gameObject.transform.localPosition = new Vector3(0, -6000, -10);
			m_Cardholder.MakeEmpty();
		}
	}
}
