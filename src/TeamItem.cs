/*
 * Edits a working copy of a team. Set copies a DeckInfo into m_DeckInfo, fills the slot holders,
 * wires their clicks and shows the summed power. AddCard puts a card in the lowest free position
 * of four, and RemoveCard clears the position whose card has the same bag slot. Both refresh the
 * power label. Clicking a filled slot removes its card and raises onHideSelect with that card, so
 * a listener can react to the removal.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamItem : MonoBehaviour
{

    [SerializeField]
    private NGUILabel m_TeamPower;

    [SerializeField]
    private List<TeamCardHolder_New> m_CardList = new List<TeamCardHolder_New>();

    public DeckInfo m_DeckInfo = new DeckInfo();

    public delegate void HideSelect(CardInfo pCardInfo);
    public event HideSelect onHideSelect;

    void Start()
    {
    }

    /// <summary>
    /// Copies the ID, the leader slot and the slot map entries, so edits here leave pDeckInfo's
    /// dictionary untouched. The CardInfo objects themselves are shared.
    /// </summary>
    private void CopyInfo(DeckInfo pDeckInfo)
    {
        m_DeckInfo.ID = pDeckInfo.ID;
        m_DeckInfo.LeaderTeamSlot = pDeckInfo.LeaderTeamSlot;
        m_DeckInfo.CardSlot.Clear();

        foreach (KeyValuePair<int, CardInfo> dic in pDeckInfo.CardSlot)
        {
            int Key = dic.Key;
            CardInfo Value = dic.Value;
            m_DeckInfo.CardSlot.Add(Key, Value);
        }
    }

    private void Init()
    {

        InitCardDelegate();
        InitTeamInfo();

        InitTeamPower();
    }

    private void InitCardDelegate()
    {
        for (int i = 0; i < m_CardList.Count; i++)
        {
            XUIButton tButton = m_CardList[i].GetComponent<XUIButton>();

            // A holder without an XUIButton is skipped and can't be clicked to remove its card.
            if (tButton == null)
            {
                continue;
            }

            tButton.AddClickDelegate(UnEquipmentDelegate);
        }
    }

    private void InitTeamPower()
    {
        if (m_TeamPower != null)
        {
            m_TeamPower.text = string.Format(StringLoc.Loc("UI_PVPTeamPower"), GetTeamPower());
        }
    }



    private int GetTeamPower()
    {
        int Power = 0;

        for (int i = 0; i < m_CardList.Count; i++)
        {
            if (m_DeckInfo.GetCard(i) != null)
            {
                Power += m_DeckInfo.GetCard(i).Power;
            }
        }

        return Power;
    }

    private void InitTeamInfo()
    {
        for (int i = 0; i < m_CardList.Count; i++)
        {
            if (m_DeckInfo.GetCard(i) != null)
            {
                m_CardList[i].Set(m_DeckInfo.ID, m_DeckInfo.GetCard(i));
            }
            else
            {
                m_CardList[i].MakeEmpty();
            }
        }
    }

    private void UnEquipmentDelegate(GameObject gObj)
    {
        TeamCardHolder_New pTeamCardholder = gObj.GetComponent<TeamCardHolder_New>();

        if (pTeamCardholder == null)
        {
            return;
        }

        if (pTeamCardholder.Card == null || pTeamCardholder.Card.Info == null)
        {
            return;
        }

        RemoveCard(pTeamCardholder.Card.Info);

        if (onHideSelect != null)
        {
            onHideSelect(pTeamCardholder.Card.Info);
        }
    }

    public void AddCard(CardInfo pCardInfo)
    {
        // A team holds at most four cards. A full team shows a popup and changes nothing.
        if (m_DeckInfo.CardSlot.Count >= 4)
        {
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("tCardTeamFull"),null);
            return;
        }

        //战队满了？
        for (int i = 0; i < 4; i++)
        {
            if (m_DeckInfo.GetCard(i) == null)
            {
                // The card goes into the first empty position from 0 to 3. For example, with cards
                // at positions 0 and 2, a new card goes to 1.
                m_DeckInfo.CardSlot.Add(i, pCardInfo);
                m_CardList[i].Set(m_DeckInfo.ID, m_DeckInfo.GetCard(i));
                break;
            }
        }

        InitTeamPower();
    }

    public void RemoveCard(CardInfo pCardInfo)
    {
        for (int i = 0; i < 4; i++)
        {
            if (m_DeckInfo.GetCard(i) != null)
            {
                // Cards are matched by bagSlot, not by reference, and only the first match is
                // removed.
                if (m_DeckInfo.GetCard(i).bagSlot == pCardInfo.bagSlot)
                {
                    m_DeckInfo.CardSlot.Remove(i);
                    m_CardList[i].MakeEmpty();
                    break;
                }
            }
        }

        InitTeamPower();
    }



    public void Set(DeckInfo pDeckInfo)
    {
        // The copy must come first because Init reads m_DeckInfo.
        CopyInfo(pDeckInfo);

        Init();
    }
}
