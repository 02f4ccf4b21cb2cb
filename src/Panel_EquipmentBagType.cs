/*
 * Equipment bag screen whose serialized EuipmentType picks the list: 0 loads all equipment
 * unsorted. 1 loads with FragmentSet true and sorts with SortEquipment. 2 loads with FragmentSet
 * false and sorts with SortEquipmentForShader. Selling is gated by the static CanSell.
 * SellEquipmentList totals the selected sale prices and asks for confirmation. On OK,
 * ConFirmSellEquipmentList sends a SaleItem request with the selected bag slots. onSellItem shows
 * the localized result, reloads on success and clears CanSell.
 */
using UnityEngine;
using System;
using com.nucleus.GameProtocol;

public class Panel_EquipmentBagType : Panel_EquipmentBag
{
    [SerializeField]
    int EuipmentType;

    /// <summary>
    /// Static, so the flag is shared by every instance. It is cleared in Start, in OnDestroy and
    /// after each sale result, and SellEquipmentList does nothing while it is false.
    /// </summary>
    public static bool CanSell = false;

    protected override void Start()
    {
        CanSell = false;
// 0 = all,
// 1 = fragment
// 2 = noFragment
        base.Start();
        
        InitAll();
    }

    protected override void OnDestroy()
    {
        CanSell = false;
        base.OnDestroy();
    }

    protected override void InitEquipmentData()
    {
        // Any other value leaves m_EquipmentList as it already was; MaxSelect still follows its
        // count.
        if (EuipmentType == 0)
        {
            m_EquipmentList = PlayerInfoDataTool.GetAllEquipment(null);
        }
        else if (EuipmentType == 1)
        {
            EquipmentFilter tFilter = new EquipmentFilter();
            tFilter.FragmentSet = true;
            m_EquipmentList = PlayerInfoDataTool.GetAllEquipment(tFilter);
            m_EquipmentList.Sort(SortEquipment);
        }
        else if (EuipmentType == 2)
        {
            EquipmentFilter tFilter = new EquipmentFilter();
            tFilter.FragmentSet = false;
            m_EquipmentList = PlayerInfoDataTool.GetAllEquipment(tFilter);
Debug.LogError("Update");
            m_EquipmentList.Sort(SortEquipmentForShader);
        }
        m_EquipmentSelect.MaxSelect = m_EquipmentList.Count;
    }
    /// <summary>
    /// Ascending order by Rarity, then Evolve, then Level, then Element, returning 0 only when all
    /// four match. For example, with equal Rarity, Evolve 1 against 2 gives -1, so a comes first.
    /// </summary>
    int SortEquipment(EquipmentInfo a , EquipmentInfo b)
    {
        if(a.Data.Rarity > b.Data.Rarity)
        {
            return 1;
        }
        else if (a.Data.Rarity < b.Data.Rarity)
        {
            return -1;
        }
        else
        {
            if (a.Data.Evolve > b.Data.Evolve)
            {
                return 1;
            }
            else if (a.Data.Evolve < b.Data.Evolve)
            {
                return -1;
            }
            else
            {
                if (a.Level > b.Level)
                {
                    return 1;
                }
                else if (a.Level < b.Level)
                {
                    return -1;
                }
                else
                {
                    if(a.Data.Element > b.Data.Element)
                    {
                        return 1;
                    }
                    else if(a.Data.Element < b.Data.Element)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                    
                }
                
                
            }
        }
    }

    /// <summary>
    /// Pieces that can compound sort after those that cannot, since a true a against a false b
    /// returns 1. Ties then fall through the same Rarity, Evolve, Level, Element chain as
    /// SortEquipment.
    /// </summary>
    int SortEquipmentForShader(EquipmentInfo a, EquipmentInfo b)
    {
        if (a.CanCompound == true && b.CanCompound == false)
        {
            return 1;
        }
        else if (a.CanCompound == false && b.CanCompound == true)
        {
            return -1;
        }

        if (a.Data.Rarity > b.Data.Rarity)
        {
            return 1;
        }
        else if (a.Data.Rarity < b.Data.Rarity)
        {
            return -1;
        }
        else
        {
            if (a.Data.Evolve > b.Data.Evolve)
            {
                return 1;
            }
            else if (a.Data.Evolve < b.Data.Evolve)
            {
                return -1;
            }
            else
            {
                if (a.Level > b.Level)
                {
                    return 1;
                }
                else if (a.Level < b.Level)
                {
                    return -1;
                }
                else
                {
                    if (a.Data.Element > b.Data.Element)
                    {
                        return 1;
                    }
                    else if (a.Data.Element < b.Data.Element)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }

                }


            }
        }
    }

    void InitAll()
    {
    }

    /// <summary>
    /// Reloads and refills the select panel directly, without updating the count label that the
    /// base UpdateEquipment refreshes.
    /// </summary>
    public void UpdateEquipmentList()
    {
        InitEquipmentData();
        m_EquipmentSelect.Init(m_EquipmentList);  
    }

    void ConFirmSellEquipmentList(PopupEndResult Result)
    {
        if (Result == PopupEndResult.OK)
        {
            // Each selected piece is identified to the server by its bag slot.
            vectorInt tSlot = new vectorInt();
            for (int i = 0; i < m_SelectEquipmentList.Count; i++)
            {
                tSlot.Add(m_SelectEquipmentList[i].bagSlot);
            }
            PanelManagerCtrl.ShowWait();
            // The sale targets the equipment bag for every collected slot.
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SaleItem((byte)GameEnum.BAG_EQUIPMENT, tSlot));
        }
    }
    void onSellItem(EServerErrorType reason)
    {
		PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason),null);
        // The popup shows for every result, but the list reloads only on the success code.
        if (reason.Get() == (int)USER_INVENTORY_MANIPULATION_ERRCODE.SALE_SUCCESS)
        {
            UpdateEquipment();
        }
        CanSell = false;
    }

    public void UpdateItemType( EEquipmentType pEEquipmentType )
    {
        m_EquipmentSelect.UpdateItemType( pEEquipmentType );
    }

    public void SellEquipmentList()
    {
        if (CanSell)
        {
            // With nothing selected it returns without any popup.
            if (m_SelectEquipmentList.Count <= 0)
            {
                return;
            }
            // Sums SellPrice over the selection; for example, 100 and 250 give 350, which is
            // formatted into the localized text.
            int prices = 0;
            for (int i = 0; i < m_SelectEquipmentList.Count; i++)
            {
                EquipmentInfo ei = m_SelectEquipmentList[i];
                prices += ei.SellPrice;
            }

            string cTotalText = string.Format(StringLoc.Loc("tSellEquipmentList"), prices);
            // The confirm callback sends the sale only when it receives OK.
            PanelManagerCtrl.ShowConfirm(cTotalText,ConFirmSellEquipmentList);
        }
    }
}
