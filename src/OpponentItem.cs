/*
 * Shows one PvP opponent in a list row. Set stores the opponent's PlayerInfo and fills the name,
 * rank, team power and card slots from it, summing power while the deck is laid into the slots.
 * The details button opens an opponent-details dialog with the same info. The challenge button
 * records the opponent's account, opens the team card dialog on the player's default deck and,
 * when that dialog calls back, sends the chosen attack cards and then a start-game request. Both
 * button handlers read the stored opponent, so Set must have run before either is pressed.
 */
using UnityEngine;
using System.Collections.Generic;
public class OpponentItem : MonoBehaviour {
    [SerializeField]
    private XUIButton m_DetailsBtn = null;
    [SerializeField]
    private XUIButton m_ChallengeBtn = null;
    [SerializeField]
    private NGUILabel m_RankLabel = null;
    [SerializeField]
    private NGUILabel m_TeamePower = null;
    [SerializeField]
    private NGUILabel m_TeamName = null;
    /// <summary>
    /// Stays null until Set is called; InitInfo and both button handlers dereference it.
    /// </summary>
    private PlayerInfo m_PvPOpponentInfo = null;
    [SerializeField]
    private List<TeamCardholder> m_OppEquipSlots = new List<TeamCardholder>();
    /// <summary>
    /// Sum of the Power of every card in the opponent's deck, recomputed on each Set.
    /// </summary>
    public int TeamPower = 0;
    void Start() {
        Init ();
    }
    private void Init() {
        m_DetailsBtn.AddClickDelegate (DetailsBtnDelegate);
        m_ChallengeBtn.AddClickDelegate (ChallengeBtnDelegate);
    }

    public void Set(PlayerInfo OpponentInfo) {
        this.m_PvPOpponentInfo = OpponentInfo;
        InitInfo ();
    }

    private void InitInfo() {
        m_TeamName.text = m_PvPOpponentInfo.Nickname;
        m_RankLabel.text = string.Format(StringLoc.Loc("UI_PVPRank"),m_PvPOpponentInfo.PVPRank);
        TeamPower = InitTeamInfo ();
        m_TeamePower.text = string.Format(StringLoc.Loc("UI_PVPTeamPower"),TeamPower);
    }

    /// <summary>
    /// Hides and empties every slot first, so a row reused for an opponent with a smaller deck
    /// shows no leftover cards. The deck must not hold more entries than m_OppEquipSlots has slots,
    /// or the index goes out of range. For example, three cards with power 100, 200 and 150 return
    /// 450 and show slots 0 to 2.
    /// </summary>
    private int InitTeamInfo(){
        int power = 0;
        for(int i=0; i<m_OppEquipSlots.Count; ++i) {
            m_OppEquipSlots[i].MakeEmpty();
            NGUITools.SetActive(m_OppEquipSlots[i].gameObject,false);
        }

        int teampos = 0;
        foreach (KeyValuePair<int, CardInfo> entry in m_PvPOpponentInfo.Deck) {
            CardInfo card = entry.Value;
            power += card.Power;
            // teampos counts placed cards rather than using the deck key, so slots fill from 0
            // with no gaps whatever the keys are.
            m_OppEquipSlots[teampos].Set(6, card);
            NGUITools.SetActive(m_OppEquipSlots[teampos].gameObject,true);
            // The leader mark goes on whichever slot receives the card whose deck key equals
            // LeaderSlot.
            if(m_PvPOpponentInfo.LeaderSlot == entry.Key) {
                m_OppEquipSlots[teampos].SetLeader(true);
            }
            teampos++;
        }

        return power;
    }

    private void DetailsBtnDelegate(GameObject tObj) {
        PanelManagerCtrl.ShowDialog("PVPOpponentDetails_Dlg");
        PanelManagerCtrl.GetDialogComponent<Panel_PVPOpponentDetails> ("PVPOpponentDetails_Dlg").Set(m_PvPOpponentInfo);
    }

    private void ChallengeBtnDelegate(GameObject tObj) {
        // Kept on the shared singleton because SwapTeamCard reads it back later, after the deck
        // dialog returns.
        PlayerInfomation.Instance.SelectOpponentName = m_PvPOpponentInfo.Account;
        PanelManagerCtrl.ShowDialog ("TeamCardSet_Dlg");
        Panel_TeamCardSet Tempa = PanelManagerCtrl.GetDialogComponent<Panel_TeamCardSet> ("TeamCardSet_Dlg");
        Tempa.Set(PlayerInfomation.Instance.DefDeck);
        // The dialog fires this delegate with the chosen deck, which runs the SwapTeamCard below.
        Tempa.onButtondelegate += new Panel_TeamCardSet.OnButtondelegate (SwapTeamCard);
    }

    /// <summary>
    /// Shows the wait indicator and builds the attack list from deck positions 0 to 3, skipping
    /// empty ones. It then sends two messages: the attack cards with an empty friend-card list, and
    /// the start-game request against the opponent chosen at challenge time. For example, cards at
    /// positions 0, 1 and 3 send three entries, each tagged with the card bag ID and that card's
    /// bag slot.
    /// </summary>
    private void SwapTeamCard(DeckInfo pDeckInfo) {
        PanelManagerCtrl.ShowWait ();
        vectorPvPAttackCard attackcard = new vectorPvPAttackCard ();
        vectorSPvPFriendCard friendcard = new vectorSPvPFriendCard ();
        for (int i = 0; i < 4; i++) {
            if(pDeckInfo.GetCard(i) != null) {
                SPvPAttackCard _SPvPAttackCard = new SPvPAttackCard();
                _SPvPAttackCard.bagID = (byte)GameEnum.BAG_CARD;
                _SPvPAttackCard.slot = (uint)pDeckInfo.GetCard(i).bagSlot;
                attackcard.Add(_SPvPAttackCard);
            }
        }
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SetPvPAttackCard(attackcard,friendcard));
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol( ProtocolGame_SendRequest.StartPvPGame(PlayerInfomation.Instance.SelectOpponentName));
    }
}
