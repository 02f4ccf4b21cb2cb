/*
 * A single slot in an expedition team that holds one card of the slot's element, taken either from
 * the player's own cards or from a friend's lead card. Clicking the slot opens the selection
 * dialog with candidates filtered by m_Element and sorted by rarity. The dialog reports the pick
 * through onSelectCard, which notifies MenuObject and fills the slot. MenuObject's reselection
 * events, subscribed in Start and removed in OnDestroy, let other slots clear their card holder
 * when a pick affects them. AutoSelectSelfCard and AutoSelectFriendCard fill the slot directly
 * without the dialog.
 */
using XUI;
using System;
using UnityEngine;
using System.Collections.Generic;

public class ExpeditionChooseItem : MonoBehaviour
{
    [SerializeField] XUIButton m_ChooseBtn = null;
    [SerializeField] Cardholder m_CardHolder = null;
    [SerializeField] NGUISprite m_ElementSprite = null;
    [SerializeField] NGUILabel m_ElementLable = null;
    [SerializeField] NGUILabel m_ElementName = null;
    [SerializeField] GameObject m_HideObj = null;
    /// <summary>
    /// -1 means the slot has no element yet; IsHaveElement tests for it, and both auto-select
    /// methods return at once in that case.
    /// </summary>
    public int m_Element = -1;
    /// <summary>
    /// Passed unchanged to the selection dialog so it can tell which slot is being filled.
    /// </summary>
    public int Index;
    /// <summary>
    /// When false, the friend candidate list is emptied before the dialog opens, and the dialog is
    /// told to show its no-friend tip.
    /// </summary>
    public bool UseFriend = true;
    CardInfo m_CardInfo;
    /// <summary>
    /// Set only by the three-argument Set; the two-argument Set leaves it as it was.
    /// </summary>
    PlayerInfo m_PlayInfo;
    public CardInfo Info
    {
        get
        {
            return m_CardInfo;
        }
    }

    public PlayerInfo mPlayInfo
    {
        get
        {
            return m_PlayInfo;
        }
    }

    /// <summary>
    /// The handlers added here are removed in OnDestroy, so MenuObject does not keep calling into a
    /// destroyed slot.
    /// </summary>
    void Start()
    {
        MenuObject.Instance.onAgainSelectCardInExpeditionTask += onAgainSelectCardInExpeditionTask;
        MenuObject.Instance.onFriendAgainSelectCardInExpeditionTask += onFriendAgainSelectCardInExpeditionTask;
        Init();
    }

    void OnDestroy()
    {
        MenuObject.Instance.onAgainSelectCardInExpeditionTask -= onAgainSelectCardInExpeditionTask;
        MenuObject.Instance.onFriendAgainSelectCardInExpeditionTask -= onFriendAgainSelectCardInExpeditionTask;
    }

    void Init()
    {
        m_ChooseBtn.AddClickDelegate(ChooseDelegate);
    }

    /// <summary>
    /// Hides the main menu panel and the bottom bar, opens the dialog, then builds two candidate
    /// lists: own cards that can battle, and friends whose lead card matches m_Element.
    /// </summary>
    void ChooseDelegate(GameObject gObj)
    {
        MenuObject.Instance.HidePanel(false);
        Panel_Top.Instance.ShowBottom(false);
        PanelManagerCtrl.ShowDialog("ExpeditionSelectCard_Dlg");
        List<CardInfo> tCardInfo = PlayerInfoDataTool.CanBattleCards();

        //Remove , Only Choose Element 
        for (int i = tCardInfo.Count - 1; i >= 0; i--)
        {
            CardInfo tInfo = tCardInfo[i];
            if (tInfo.IsFragment || tInfo.Data.Element != m_Element)
            {
                tCardInfo.Remove(tInfo);
            }
        }
        tCardInfo.Sort(PlayerInfoDataTool.SortCardForRarity);

        // Copies the friend dictionary's values into a new list, so clearing or removing entries
        // here does not change FriendDict.
        List<PlayerInfo> tFriendInfo = new List<PlayerInfo>(PlayerInfomation.Instance.FriendDict.Values);
        if (!UseFriend)
        {
            tFriendInfo.Clear();
        }
        //Remove , Only Choose Element 
        for (int i = tFriendInfo.Count - 1; i >= 0; i--)
        {
            // Friends with no lead card are dropped along with those of the wrong element.
            CardInfo tInfo = tFriendInfo[i].LeadCard;
            if (tInfo == null || tInfo.Data.Element != m_Element)
            {
                tFriendInfo.Remove(tFriendInfo[i]);
            }
        }
        tFriendInfo.Sort(SortPlayerRarity);

        Panel_ExpeditionSelectCard tExpeditionPanel = PanelManagerCtrl.GetDialogComponent<Panel_ExpeditionSelectCard>("ExpeditionSelectCard_Dlg");
        tExpeditionPanel.Set(tCardInfo, tFriendInfo, Index);
        tExpeditionPanel.TipForNoCanUseFriend(!UseFriend);
        // The dialog's choice comes back through onSelectCard.
        tExpeditionPanel.onSelectCard += onSelectCard;
    }

    /// <summary>
    /// An own card takes precedence over a friend; if both are null, nothing happens. In either
    /// branch, MenuObject is told of the choice before Set replaces this slot's card, and the
    /// expedition end time is recalculated afterwards.
    /// </summary>
    void onSelectCard(int pIndex,CardInfo pCInfo, PlayerInfo pPInfo)
    {
        if (pCInfo != null)
        {
            MenuObject.Instance.AgainSelectCardInExpeditionTask(pCInfo);
            Set(pCInfo.Data.Element, pCInfo);
            MenuObject.Instance.On_AutoCalExpeditionEndTime();
        }
        else if (pPInfo != null)
        {
            MenuObject.Instance.On_FriendAgainSelectCardInExpeditionTask(pPInfo);
            Set(pPInfo.LeadCard.Data.Element, pPInfo, true);
            MenuObject.Instance.On_AutoCalExpeditionEndTime();
        }
    }

    /// <summary>
    /// Compares the bag slot against this slot's current card and only empties the visual holder.
    /// m_CardInfo and m_Element keep their values.
    /// </summary>
    void onAgainSelectCardInExpeditionTask(CardInfo pInfo)
    {
        if (m_CardInfo != null && pInfo.bagSlot == m_CardInfo.bagSlot)
        {
            m_CardHolder.MakeEmpty();
        }
    }

    /// <summary>
    /// The PlayerInfo argument is not inspected. Every slot that has an element and currently holds
    /// a friend's card empties its holder.
    /// </summary>
    void onFriendAgainSelectCardInExpeditionTask(PlayerInfo pInfo)
    {
        if (IsHaveElement() && IsOurOrFriend())
        {
            m_CardHolder.MakeEmpty();
        }
    }

    /// <summary>
    /// The card is shown first, then the element icon and label, then m_HideObj is toggled from
    /// whether a card is set.
    /// </summary>
    void InitInfo()
    {
        InitCard();
        InitElement();
        InitObj();
    }

    /// <summary>
    /// m_HideObj is visible only while m_CardInfo is null.
    /// </summary>
    void InitObj()
    {
        if (m_HideObj != null)
        {
            if (m_CardInfo != null)
            {
                NGUITools.SetActive(m_HideObj, false);
            }
            else
            {
                NGUITools.SetActive(m_HideObj, true);
            }
        }
    }

    /// <summary>
    /// Any element value other than the four listed leaves the label as an empty string.
    /// </summary>
    void InitElement()
    {
        PlayerInfoDataTool.InitElement(m_Element, m_ElementSprite);
        if (m_ElementLable != null)
        {
            string tElement = string.Empty;
            if (m_Element == (int)GameEnum.ELEMENT.Blaze)
            {
                tElement = StringLoc.Loc("tElementTxt01");
            }
            else if (m_Element == (int)GameEnum.ELEMENT.Aqua)
            {
                tElement = StringLoc.Loc("tElementTxt02");
            }
            else if (m_Element == (int)GameEnum.ELEMENT.Nature)
            {
                tElement = StringLoc.Loc("tElementTxt03");
            }
            else if (m_Element == (int)GameEnum.ELEMENT.Light)
            {
                tElement = StringLoc.Loc("tElementTxt04");
            }
            m_ElementLable.text = tElement;
            
        }
    }

    void InitCard()
    {
        if (m_CardInfo != null)
        {
            m_CardHolder.Set(m_CardInfo);
        }
        else
        {
            m_CardHolder.MakeEmpty();
        }
    }

    /// <summary>
    /// Only the holder and the element are reset. m_CardInfo and IsPlayer keep their values, so
    /// InitObj decides visibility from the last card set.
    /// </summary>
    public void MakeEmpty()
    {
        m_CardHolder.MakeEmpty();
        m_Element = -1;
        InitObj();
    }
    public void Set(int pElement, CardInfo pCardInfo)
    {
        m_Element = pElement;
        m_CardInfo = pCardInfo;
        InitInfo();
        // Resets the friend marker after the display is refreshed; the three-argument overload
        // sets it back to true after calling this.
        IsPlayer = false;
    }

    bool IsPlayer;
    /// <summary>
    /// The bool argument is not read. Calling this overload always stores pInfo and marks the slot
    /// as holding a friend's lead card.
    /// </summary>
    public void Set(int pElement, PlayerInfo pInfo, bool flag)
    {
        m_PlayInfo = pInfo;
        Set(pElement, pInfo.LeadCard);
        IsPlayer = true;
    }

    /// <summary>
    /// Reads the bag slot from the holder rather than from m_CardInfo, so it returns -1 once the
    /// holder has been emptied.
    /// </summary>
    public int CardSlot()
    {
        if (m_CardHolder.Card != null)
        {
            return m_CardHolder.Card.Info.bagSlot;
        }
        return -1;
    }

    public bool IsEmpty()
    {
        return m_CardHolder.Card == null;
    }

    public bool IsOurOrFriend()
    {
        return IsPlayer;
    }

    public bool IsHaveElement()
    {
        return m_Element != -1;
    }

    /// <summary>
    /// Takes the first card in list order that passes OnTestFlag and whose bagSlot is not a key of
    /// pAlreadyChooseList, sets it, and returns its bagSlot. For example, with element 2 and cards
    /// in slots 5 (element 1), 7 (element 2, already chosen) and 9 (element 2), it picks 9. The
    /// dictionary is not updated here. Returns -1 when nothing fits.
    /// </summary>
    public int AutoSelectSelfCard(List<CardInfo> pCardInfoList, Dictionary<int, int> pAlreadyChooseList)
    {
        if (!IsHaveElement())
        {
            return -1;
        }
        for (int i = 0; i < pCardInfoList.Count; i++)
        {
            CardInfo tCardInfo = pCardInfoList[i];

            if (OnTestFlag(tCardInfo))
            {
                if(!pAlreadyChooseList.ContainsKey(tCardInfo.bagSlot))
                {
                    Set(tCardInfo.Data.Element, tCardInfo);
                    return tCardInfo.bagSlot;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// If friendAccount is already a key of FriendDict, the method returns an empty string without
    /// choosing; a zero-length key found there is logged as an error. Otherwise it sets the first
    /// friend that passes OnTestFlagForFriend and returns that friend's account, or an empty string
    /// when none passes.
    /// </summary>
    public string AutoSelectFriendCard(List<PlayerInfo> pPlayInfoList, string friendAccount)
    {
        string account = string.Empty;
        if (!IsHaveElement())
        {
            return account;
        }
        if (PlayerInfomation.Instance.FriendDict.ContainsKey(friendAccount))
        {  
            if (friendAccount.Length == 0)
            {
                LogManager.Log_Error("Expedition Task Auto Card Error");
            }
            return string.Empty;
        }
        for (int i = 0; i <pPlayInfoList.Count; i++)
        {
            PlayerInfo playerInfo = pPlayInfoList[i];
            CardInfo tCardInfo = playerInfo.LeadCard;
            if (OnTestFlagForFriend(playerInfo))
            {
                Set(tCardInfo.Data.Element, playerInfo, true);
                return playerInfo.Account;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// A card qualifies only if it is not a fragment, can go on an expedition, and matches this
    /// slot's element.
    /// </summary>
    bool OnTestFlag(CardInfo tInfo)
    {
        if (!tInfo.IsFragment)
        {
            if (tInfo.CanExpedition)
            {
                if (m_Element == tInfo.Data.Element)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same test as OnTestFlag, applied to the friend's lead card, except that expedition
    /// availability is asked of the friend rather than the card; a friend without a lead card
    /// fails.
    /// </summary>
    bool OnTestFlagForFriend(PlayerInfo pPlayerInfo)
    {
        CardInfo tInfo = pPlayerInfo.LeadCard;
        if (tInfo != null)
        {
            if (!tInfo.IsFragment)
            {
                if (pPlayerInfo.CanExpedition())
                {
                    if (m_Element == tInfo.Data.Element)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Orders by lead-card rarity, ascending. For example, rarity 3 against 5 returns -1, so the
    /// first friend comes before the second. If either friend has no lead card, the pair compares
    /// as equal.
    /// </summary>
    int SortPlayerRarity(PlayerInfo a, PlayerInfo b)
    {
        if (a.LeadCard == null || b.LeadCard == null)
        {
            return 0;
        }
        if (a.LeadCard.Data.Rarity > b.LeadCard.Data.Rarity)
        {
            return 1;
        }
        if (a.LeadCard.Data.Rarity < b.LeadCard.Data.Rarity)
        {
            return -1;
        }
        return 0;
    }
}
