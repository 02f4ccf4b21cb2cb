using System.Collections.Generic;

/// <summary>
/// A team (attack decks 1 to 4, the defence deck GameEnum.DefTeamID, or one being edited).
/// CardSlot is keyed by team slot (0 to 3); a card is known by its bagSlot in the card bag.
/// </summary>
public class DeckInfo
{
    public int ID;
    public int LeaderTeamSlot;
    public Dictionary<int, CardInfo> CardSlot = new Dictionary<int, CardInfo>();

    public CardInfo GetCard(int teamSlot)
    {
        CardInfo info;
        CardSlot.TryGetValue(teamSlot, out info);
        return info;
    }

    public CardInfo GetLeaderCard()
    {
        return GetCard(LeaderTeamSlot);
    }

    public bool IsHaveCard(int bagSlot)
    {
        foreach (KeyValuePair<int, CardInfo> pair in CardSlot)
        {
            if (pair.Value.bagSlot == bagSlot)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsHaveTeamSlotCard(int teamSlot)
    {
        return GetCard(teamSlot) != null;
    }

    public bool IsLeaderCard(int teamSlot)
    {
        return teamSlot == LeaderTeamSlot && IsHaveTeamSlotCard(teamSlot);
    }

    public bool IsLeaderCard(CardInfo pCardInfo)
    {
        CardInfo leader = GetLeaderCard();
        return leader != null && leader.bagSlot == pCardInfo.bagSlot;
    }

    /// <summary>
    /// Server entry: the key is the team slot, info.slot the card's bag slot.
    /// </summary>
    public void UpdateCardInfo(int teamSlot, SCardArrayCardInfo info)
    {
        UpdateCardInfoSlot(teamSlot, (int)info.slot);
        if (info.isCaptain)
        {
            LeaderTeamSlot = teamSlot;
        }
    }

    /// <summary>
    /// Takes the current copy of the card at bagSlot from the card bag for every team slot holding it.
    /// </summary>
    public void UpdateCardInfo(int bagSlot)
    {
        CardInfo info;
        if (!PlayerInfomation.Instance.CardData.TryGetValue(bagSlot, out info))
        {
            return;
        }
        foreach (int teamSlot in new List<int>(CardSlot.Keys))
        {
            if (CardSlot[teamSlot].bagSlot == bagSlot)
            {
                CardSlot[teamSlot] = info;
            }
        }
    }

    /// <summary>
    /// Puts the bag card at bagSlot into teamSlot; a slot with no such card (-1) becomes empty.
    /// </summary>
    public void UpdateCardInfoSlot(int teamSlot, int bagSlot)
    {
        CardInfo info;
        if (PlayerInfomation.Instance.CardData.TryGetValue(bagSlot, out info))
        {
            CardSlot[teamSlot] = info;
        }
        else
        {
            CardSlot.Remove(teamSlot);
        }
    }
}
