/*
 * Shows a tabbed picker where the player chooses either one of their own cards or a friend's entry
 * for an expedition slot. The caller calls Set with the card list, the friend list and the slot
 * index. Set copies the lists and builds one clickable item per entry in the card and friend
 * grids. Start resets to the card tab, wires the tab buttons and registers the back handler with
 * InputManager. Clicking an item closes the panel and reports the slot index with either the
 * CardInfo or the PlayerInfo, and the other argument is null.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Panel_ExpeditionSelectCard : MonoBehaviour
{
    /// <summary>
    /// Exactly one of pCInfo and pPInfo is non-null. SelectCard passes a card with no player, and
    /// SelectFriendCard passes a player with no card.
    /// </summary>
    public delegate void OnSelectCard(int pIndex, CardInfo pCInfo, PlayerInfo pPInfo);

    public OnSelectCard onSelectCard;

    [SerializeField]
    XUIButton m_BackBtn;
    [SerializeField]
    XUIButton m_CardBtn;
    [SerializeField]
    XUIButton m_FirendBtn;
    [SerializeField]
    XUIButton m_ClanBtn;
    [SerializeField]
    NGUIGrid m_CardGrid;
    [SerializeField]
    NGUIGrid m_FirendGrid;
    [SerializeField]
    NGUIGrid m_ClanGrid;

    [SerializeField]
    ExpeditionCardInfoItem m_CardPrefab;
    [SerializeField]
    ExpeditionCardInfoItem m_FriendPrefab;
    [SerializeField]
    ExpeditionCardInfoItem m_ClanPrefab;

    [SerializeField]
    GameObject m_TipObj;

    [SerializeField]
    List<GameObject> m_ObjList;

    List<CardInfo> m_CardInfoList;
    List<PlayerInfo> m_PlayerInfoList;

    /// <summary>
    /// Slot index given to Set and passed back unchanged in onSelectCard.
    /// </summary>
    int m_Index;
    void Start()
    {
        // Paired with the UnRegister in OnDestroy so the registered handler does not outlive the
        // panel.
        InputManager.Instance.Register(BackDelegate);
        Init();
    }

    void OnDestroy()
    {
        InputManager.Instance.UnRegister(BackDelegate);
        MenuObject.Instance.On_CloseGiftHome();

        // Drops the subscriber so no callback is held past the panel's life.
        onSelectCard = null;
    }

    void Init()
    {
        SwitchState(0);
        m_BackBtn.AddClickDelegate(BackDelegate);
        m_CardBtn.AddClickDelegate(CardDelegate);
        m_FirendBtn.AddClickDelegate(FriendDelegate);
        m_ClanBtn.AddClickDelegate(ClanDelegate);
        m_ClanBtn.AddPreResponder(ClanPressDelegate);
    }

    void CardDelegate(GameObject gObj)
    {
        SwitchState(0);
    }

    void FriendDelegate(GameObject gObj)
    {
        SwitchState(1);
    }

    void ClanDelegate(GameObject gObj)
    {
        SwitchState(2);
    }

    /// <summary>
    /// Tab indices follow the order of m_ObjList: 0 is cards, 1 is friends and 2 is clan, as used
    /// by the three tab delegates. The chosen page sits at the origin and every other page is moved
    /// to x = -6000 rather than deactivated, so its items stay built. For tFlag 1 with three pages,
    /// page 1 moves to (0,0,0) and pages 0 and 2 move to (-6000,0,0).
    /// </summary>
    void SwitchState(int tFlag)
    {
        for (int i = 0, max = m_ObjList.Count; i < max; i++)
        {
            if (i == tFlag)
            {
                m_ObjList[i].transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                m_ObjList[i].transform.localPosition = new Vector3(-6000, 0, 0);
            }
        }
    }

    /// <summary>
    /// Pre-responder for the clan tab. It clears PreClickValid on the pressed button and shows the
    /// coming-soon popup.
    /// </summary>
    void ClanPressDelegate(GameObject gObj)
    {
        gObj.GetComponent<XUIButton>().PreClickValid = false;
        PanelManagerCtrl.ShowPopup(StringLoc.Loc("tcomingsoon"), null);
    }

    /// <summary>
    /// Shared close path for the back button, the registered back input and item selection. It
    /// hides the menu panel, shows the top bar's bottom section and destroys this dialog by its own
    /// object name.
    /// </summary>
    void BackDelegate()
    {
        MenuObject.Instance.HidePanel(true);
        Panel_Top.Instance.ShowBottom(true);
        PanelManagerCtrl.DestroyDialog(name);
    }

    void BackDelegate(GameObject gObj)
    {
        BackDelegate();
    }

    void InitInfo()
    {
        InitCreateItem();
        NGUITools.SetActive(m_TipObj, false);
    }

    /// <summary>
    /// Items whose CanUseFlag is true are ignored here. Otherwise the dialog is closed first, and
    /// then the subscriber receives the slot index and the chosen card.
    /// </summary>
    void SelectCard(GameObject gObj)
    {
        ExpeditionCardInfoItem tItem = gObj.GetComponent<ExpeditionCardInfoItem>();
        if (tItem.CanUseFlag)
        {
            return;
        }
        BackDelegate(gObj);
        if (onSelectCard != null)
        {
            onSelectCard(m_Index, tItem.Info, null);
        }
    }

    /// <summary>
    /// Same flow as SelectCard, but it reports the item's PlayerInfo and passes null for the card.
    /// </summary>
    void SelectFriendCard(GameObject gObj)
    {
        ExpeditionCardInfoItem tItem = gObj.GetComponent<ExpeditionCardInfoItem>();
        if (tItem.CanUseFlag)
        {
            return;
        }
        BackDelegate(gObj);
        if (onSelectCard != null)
        {
            onSelectCard(m_Index, null, tItem.mPlayInfo);
        }
    }

    /// <summary>
    /// Instantiates one card prefab per CardInfo under the card grid and one friend prefab per
    /// PlayerInfo under the friend grid. Each item's button is hooked to the matching select
    /// handler. Empty lists produce no items.
    /// </summary>
    void InitCreateItem()
    {
        LogManager.Log_Debug("Expedition_Select_Card Num:" + m_CardInfoList.Count);
        for (int i = 0, max = m_CardInfoList.Count; i < max; i++)
        {
            GameObject tObj = NGUITools.AddChild(m_CardGrid.gameObject, m_CardPrefab.gameObject);
            ExpeditionCardInfoItem tEItem = tObj.GetComponent<ExpeditionCardInfoItem>();
            tEItem.Set(m_CardInfoList[i]);
            XUIButton XBtn = tEItem.GetComponent<XUIButton>();
            XBtn.AddClickDelegate(SelectCard);
        }
        m_CardGrid.Reposition();
        for (int i = 0, max = m_PlayerInfoList.Count; i < max; i++)
        {
            GameObject tObj = NGUITools.AddChild(m_FirendGrid.gameObject, m_FriendPrefab.gameObject);
            ExpeditionCardInfoItem tEItem = tObj.GetComponent<ExpeditionCardInfoItem>();
            tEItem.Set(m_PlayerInfoList[i]);
            XUIButton XBtn = tEItem.GetComponent<XUIButton>();
            XBtn.AddClickDelegate(SelectFriendCard);
        }
    }

    public void Set(List<CardInfo> pCardList, List<PlayerInfo> pPlayerInfoList, int pIndex)
    {
        Debug.LogError("pCardList:" + pCardList.Count + "pPlayerInfoList:" + pPlayerInfoList.Count);
        // Copies both lists so later changes to the caller's lists do not alter what this panel
        // holds.
        m_CardInfoList = new List<CardInfo>(pCardList);
        m_PlayerInfoList = new List<PlayerInfo>(pPlayerInfoList);
        m_Index = pIndex;
        // Items are built as soon as Set runs and the grids are never cleared, so a second call
        // adds a second set of items.
        InitInfo();
    }

    /// <summary>
    /// Lets the caller show or hide the tip object. InitInfo hides it each time Set runs.
    /// </summary>
    public void TipForNoCanUseFriend(bool pFlag)
    {
        NGUITools.SetActive(m_TipObj, pFlag);
    }
}
