/*
 * Base bag panel that loads a card list into a CardSelectPanel, shows the card count against bag
 * capacity, and sends four button clicks to handlers that subclasses override. Start runs Init,
 * which wires the buttons and the selection events and then calls InitData. InitData calls the
 * overridable InitCardData before the label and the select panel read m_CardList, so a subclass
 * only has to replace where the list comes from. The latest selection reported by the select panel
 * is kept in m_SelectCardList for subclasses to act on.
 */
using UnityEngine;
using System.Collections.Generic;
using gd.cg.info;
using gd.cg.protocol.limit;

public class Panel_CardBag : MonoBehaviour
{
    public delegate void OnSelectFinish(List<CardInfo> itemList);
    public OnSelectFinish onSelectFinish;
    [SerializeField]
    protected CardSelectPanel m_CardSelect;

    [SerializeField]
    protected XUIButton m_BackBtn;

    [SerializeField]
    protected XUIButton m_LeftBtn;
    [SerializeField]
    protected XUIButton m_RighttBtn;
    [SerializeField]
    protected XUIButton m_CenterBtn;

    [SerializeField]
    private NGUILabel m_AllCardbagNumber;

    /// <summary>
    /// Filled by InitCardData; each refresh replaces the list rather than appending to it.
    /// </summary>
    protected List<CardInfo> m_CardList = new List<CardInfo>();
    /// <summary>
    /// Holds the list reference most recently passed by onSelectChange; empty until the first
    /// selection event.
    /// </summary>
    protected List<CardInfo> m_SelectCardList = new List<CardInfo>();

    protected virtual void Start()
    {
        Init();
    }

    protected virtual void OnDestroy()
    {

    }

    void Init()
    {
        if (m_LeftBtn != null)
        {
            m_LeftBtn.AddClickDelegate(LeftDelegate);
        }

        if (m_RighttBtn != null)
        {
            m_RighttBtn.AddClickDelegate(RightDelegate);
        }

        if (m_CenterBtn != null)
        {
            m_CenterBtn.AddClickDelegate(CenterDelegate);
        }

        if (m_BackBtn != null)
        {
            m_BackBtn.AddClickDelegate(BackDelegate);
        }
        // Unlike the buttons, m_CardSelect is not null-checked, so it must be assigned on the
        // panel.
        m_CardSelect.onSelectChange += OnSelectChange;
        m_CardSelect.onSelectBound += OnSelectBound;


        InitData();
    }

    void InitData()
    {
        InitCardData();
        if (m_AllCardbagNumber != null)
        {
            // For example, 42 cards with a capacity of 100 shows 42/100.
            m_AllCardbagNumber.text = m_CardList.Count + "/" + PlayerInfomation.Instance.BagCardCapacity;
        }
        m_CardSelect.Init(m_CardList);
    }

    protected virtual void InitCardData()
    {
        Debug.LogError("Parent InitCardData");

        m_CardList = PlayerInfoDataTool.GetAllCards();
        // The limit equals the list size, so every listed card can be selected at once.
        m_CardSelect.MaxSelect = m_CardList.Count;
    }

    /// <summary>
    /// Rebuilds the list, label and select panel from current player data after the bag changes.
    /// </summary>
    public void UpdateCard()
    {
        InitData();
    }
    protected virtual void LeftDelegate(GameObject gObj)
    {
        Debug.LogError("Parent,LeftDelegate");
    }

    protected virtual void RightDelegate(GameObject gObj)
    {

    }

    protected virtual void CenterDelegate(GameObject gObj)
    {

    }

    protected virtual void BackDelegate(GameObject gObj)
    {

    }

    void OnSelectChange(List<CardInfo> cardList)
    {
        m_SelectCardList = cardList;
    }

    void OnSelectBound(DeckItem_Select tDs, bool isSelect)
    {
    }
}
