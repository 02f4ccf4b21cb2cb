using System.Collections.Generic;

/// <summary>
/// Another player as the lists show him: a friend, an applicant or candidate, a PvP opponent or a
/// leaderboard row. Each record fills only what it carries.
/// </summary>
public class PlayerInfo
{
    public string Account = string.Empty;
    public string Nickname = string.Empty;
    public int Level;
    public int PVPRank;
    public int WinRate;
    public string Clan = string.Empty;
    public long LastLogin;              //seconds since 1970
    public CardInfo LeadCard;
    public Dictionary<int, CardInfo> Deck;   //key = bag slot
    public int LeaderSlot;

    //friend card and energy gifts
    public long Cooldown;
    public int sendValue;
    public long sendTime;
    public int recvValue;
    public long recvTime;
    public int totalSendEnergy;

    public PlayerInfo(SFriendInfo info)
    {
        Account = info.account;
        Nickname = info.nickname;
        Level = info.level;
        LastLogin = info.lastLoginTime;
        Cooldown = info.cardUsedTime;
        sendValue = info.sendValue;
        sendTime = info.sendTime;
        recvValue = info.recvValue;
        recvTime = info.recvTime;
        totalSendEnergy = info.totalSendEnergy;
        LeadCard = FriendCard(info.cardInfo);
        UpdateExpeditionTime(info.expeditionUsedTime);
    }

    public PlayerInfo(SFriendApplyInfo info)
    {
        Account = info.account;
        Nickname = info.nickname;
        Level = info.level;
        LeadCard = FriendCard(info.cardInfo);
    }

    public PlayerInfo(SPvPOpponentInfo info)
    {
        Account = info.account;
        Nickname = info.nickname;
        Level = info.level;
        PVPRank = info.rank;
        WinRate = info.winRate;
        Clan = info.clan;
        Deck = new Dictionary<int, CardInfo>();
        if (info.defBag == null)
        {
            return;
        }
        LeaderSlot = info.defBag.leaderSlot;
        foreach (SItemInfo item in info.defBag.iteminfos)
        {
            if (item.ID != 0)
            {
                Deck[item.slot] = new CardInfo(item, GameEnum.BAG_Other);
            }
        }
    }

    // The third column of a leaderboard row (score) is shown as the level.
    public PlayerInfo(SPvPLeaderBoardInfo info)
    {
        Nickname = info.nickname;
        PVPRank = info.rank;
        Level = info.score;
    }

    static CardInfo FriendCard(SFriendCardInfo card)
    {
        if (card == null || card.cardinfo == null || card.cardinfo.ID == 0)
        {
            return null;
        }
        return new CardInfo(card.cardinfo, GameEnum.BAG_Other);
    }

    public void UpdateExpeditionTime(long time)
    {
        if (LeadCard != null)
        {
            LeadCard.expeditionUsedTime = time;
        }
    }

    // Like a skill cooldown: 0 means free, otherwise the card is free again once the time is past.
    public bool CanExpedition()
    {
        if (LeadCard == null)
        {
            return false;
        }
        return LeadCard.expeditionUsedTime == 0 || SyncTime.GetLeftTime(LeadCard.expeditionUsedTime).TotalSeconds <= 0;
    }
}
