/*
 * Shows the player's default deck as a team row. Slot i in m_CardList mirrors deck position i, and
 * a label shows the summed power. Start subscribes to MenuObject's link-to-card-array event and
 * OnDestroy removes the handler; each event rebuilds the slots and the power. The replace button
 * opens the team card dialog. When that dialog returns a deck, the chosen bag slots are sent to
 * the server, the wait indicator is shown and TeamID is stored in TempData.
 */
using UnityEngine;
using System.Collections.Generic;
public class PVPTeamItem : MonoBehaviour {
    [SerializeField]
    private XUIButton m_ReplaceBtn = null;
    [SerializeField]
    private NGUILabel m_TeamPower = null;
    /// <summary>
    /// Passed to each slot's Set and stored in TempData when a swap is sent; UpdateTeamLeader does
    /// nothing unless it is 5.
    /// </summary>
    public int TeamID;
    public bool IsSwap = false;
    [SerializeField]
    private List<TeamCardholder> m_CardList = new List<TeamCardholder>();
    void Start () {
        MenuObject.Instance.onlinktoCardArray += new MenuObject.on_linktoCardArray(UpdateTeamCardList);
        Init ();
    }

    void OnDestroy() {
        // A new delegate instance still removes the one added in Start, because delegate equality
        // compares the target and the method.
        MenuObject.Instance.onlinktoCardArray -= new MenuObject.on_linktoCardArray(UpdateTeamCardList);
    }

    private void Init() {
        if (m_ReplaceBtn != null) {
            m_ReplaceBtn.AddClickDelegate(ReplaceDelegate);
        }
        InitTeamCardList ();
        InitAddTeamCardDelegate ();
        InitTeamDetails ();
    }

    private void InitAddTeamCardDelegate() {
        for (int i=0,Max=m_CardList.Count; i<Max; ++i) {
        }
    }

    private void InitTeamCardList() {
        // Slot i shows deck position i or is emptied, so slots left over from an earlier deck
        // never keep stale cards.
        DeckInfo TempDeckInfo = PlayerInfomation.Instance.DefDeck;
        for (int i = 0, max = m_CardList.Count; i < max; ++i) {
            if (TempDeckInfo.GetCard(i) != null) {
                m_CardList[i].Set(TeamID,TempDeckInfo.GetCard(i));
            } else {
                m_CardList[i].MakeEmpty();
            }
        }
    }

    private void ReplaceDelegate(GameObject gObj) {
        // Change All Team
            SwapTeamCard();
    }

    private void SwapTeamCard() {
        PanelManagerCtrl.ShowDialog ("TeamCardSet_Dlg");
        Panel_TeamCardSet Tempa = PanelManagerCtrl.GetDialogComponent<Panel_TeamCardSet> ("TeamCardSet_Dlg");
        Tempa.Set(PlayerInfomation.Instance.DefDeck);
        // The delegate type resolves to the SwapTeamCard(DeckInfo) overload, not this
        // parameterless one.
        Tempa.onButtondelegate += new Panel_TeamCardSet.OnButtondelegate (SwapTeamCard);
    }

    /// <summary>
    /// Builds two parallel four-entry lists: destinations 0 to 3, and for each the card's bag slot
    /// or -1 when that position is empty. For example, cards with bag slots 8 and 2 at positions 0
    /// and 2 give srcSlots [8, -1, 2, -1] and dstSlots [0, 1, 2, 3].
    /// </summary>
    private void SwapTeamCard(DeckInfo pDeckInfo) {
        int iBagID = GameEnum.BAG_CARD;
        int teamID = GameEnum.DefTeamID;

        vectorInt srcSlots = new vectorInt();
        vectorInt dstSlots = new vectorInt ();
        for (int i = 0; i < 4; i++) {
            dstSlots.Add(i);
            if(pDeckInfo.GetCard(i) != null) {
                srcSlots.Add(pDeckInfo.GetCard(i).bagSlot);
            }
            else {
                srcSlots.Add(-1);
            }
        }
        TempData.GlobalDatas.AddData ("linktoCardArray_DstbagID", TeamID);
        PanelManagerCtrl.ShowWait ();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.linktoCardArray((uint)iBagID,srcSlots,(byte)teamID,dstSlots,0));
    }

    private void InitTeamDetails() {
        m_TeamPower.text = string.Format(StringLoc.Loc("UI_PVPTeamPower"),GetTeamPower());
    }

    /// <summary>
    /// Only counts deck positions that have a slot in m_CardList. With 4 slots and cards of power
    /// 50, 0 (empty) and 70 in the first three positions, it returns 120.
    /// </summary>
    private int GetTeamPower() {
        DeckInfo TempDeckInfo = null;
        int power = 0;
        TempDeckInfo = PlayerInfomation.Instance.DefDeck;

        for (int i = 0; i < m_CardList.Count; i++) {
            if(TempDeckInfo.GetCard(i) != null) {
                power += TempDeckInfo.GetCard(i).Power;
            }
        }

        return power;
    }

    /// <summary>
    /// Returns at once unless TeamID is 5.
    /// </summary>
    public void UpdateTeamLeader() {
        DeckInfo Temp = null;
        if (TeamID != 5) {
            return;
        }
        Temp = PlayerInfomation.Instance.DefDeck;

        for (int i = 0, max = m_CardList.Count; i < max; ++i) {
            m_CardList[i].UpdateLeaderIcon();
        }
    }

    /// <summary>
    /// The team ID passed by the event is ignored, so any event refreshes this row from the default
    /// deck.
    /// </summary>
    public void UpdateTeamCardList(int pTeamID) {
        InitTeamCardList ();
        InitTeamDetails ();
    }

    public void AnimationUpdateTeamCardList() {
        InitTeamCardList ();
        InitTeamDetails ();
    }
}
