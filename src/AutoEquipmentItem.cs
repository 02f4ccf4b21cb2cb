/*
 * Shows one equipment entry together with a card list, and when the auto button is clicked, passes
 * both to whoever assigned OnShwoEquipment.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoEquipmentItem : MonoBehaviour
{
    [SerializeField]
    private EquipmentHolder m_EquipmentHolder;
    [SerializeField]
    private XUIButton m_AutoEquipmentBtn;

    private EquipmentInfo m_EquipmentInfo;

    private List<CardInfo> m_CardList = new List<CardInfo>();

    public delegate void ShwoEquipment(EquipmentInfo pEquipmentInfo, List<CardInfo> pCardList);
    public ShwoEquipment OnShwoEquipment;

    void Start()
    {
        m_AutoEquipmentBtn.AddClickDelegate(AutoDelegate);
    }
    void OnDestroy()
    {
    }

    void AutoDelegate(GameObject gObj)
    {
        // Nothing happens on click if no handler is assigned.
        if (OnShwoEquipment != null)
        {
            OnShwoEquipment(m_EquipmentInfo, m_CardList);
        }
    }

    void CardDelegate(GameObject gObj)
    {
        Cardholder tCardholde = gObj.GetComponent<Cardholder>();
        if (tCardholde != null && tCardholde.Card != null)
        {
        }
    }


    void EquipmentAuto(GameObject gObj)
    {
    }

    public void Set(EquipmentInfo pEquipmentInfo, List<CardInfo> pCardList)
    {
        this.m_EquipmentInfo = pEquipmentInfo;
        // The list is rebuilt entry by entry, so later adds or removes on the caller's list do not
        // change it; a null pCardList throws at Count.
        m_CardList.Clear();
        for (int i = 0; i < pCardList.Count; i++)
        {
            m_CardList.Add(pCardList[i]);
        }
        Init();
    }

    private void Init()
    {
        m_EquipmentHolder.Set(m_EquipmentInfo);
    }
}
