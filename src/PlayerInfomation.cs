/*
 * Keeps the logged-in player's state in one shared object, reached through Instance, whose public
 * fields are grouped by topic. Most collections start as empty objects, while several
 * single-object fields start null. The counter properties and the VIP gold figures are computed on
 * every read from KeyValueRMap and the VIP level table rather than stored.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// State of the logged-in player, filled mostly by SessionGameClient from the server messages and
/// read by the screens. Reset() at logout replaces it with a fresh one.
/// </summary>
public class PlayerInfomation
{
    // Numbers match EThirdPartyUserType, which UserLogin receives cast from UserType.
    public enum eUserType
    {
        USERTYPE_GAMEACCOUNT = 0,
        USERTYPE_FACEBOOK = 1,
    }

    /// <summary>
    /// Chat lines received since login, replayed by the chat dialog when it opens.
    /// </summary>
    public class ChatHistory
    {
        /// <summary>
        /// Messages are appended in arrival order with no cap, so the list keeps growing until
        /// Reset drops the whole object.
        /// </summary>
        public List<ChatMessage> messageList = new List<ChatMessage>();
        public void Add(ChatMessage msg)
        {
            messageList.Add(msg);
        }
    }

    static PlayerInfomation instance;
    public static PlayerInfomation Instance
    {
        get
        {
            // Created lazily on first read, so callers never get null and need no setup call
            // before login.
            if (instance == null)
            {
                instance = new PlayerInfomation();
            }
            return instance;
        }
    }

    /// <summary>
    /// Only the static reference changes; the object Reset is called on keeps its values, so a
    /// reference saved earlier still points at the old state.
    /// </summary>
    public void Reset()
    {
        instance = new PlayerInfomation();
    }

    //account / login
    public long CharacterID;
    public bool IsGuest;
    public bool IsLoggedIn;
    public string LoginToken = string.Empty;
    public string NickName = string.Empty;
    public string Password = string.Empty;
    public string UserName = string.Empty;
    public string UserNameServer = string.Empty;
    /// <summary>
    /// A fresh instance assumes a game account until something assigns UserType.
    /// </summary>
    public eUserType UserType = eUserType.USERTYPE_GAMEACCOUNT;

    //progression, money, energy
    public int Level;
    public int EXP;
    public int NeedExp;
    public int PrevLevel;
    public int PrevExp;
    public int PrevNeedExp;
    public int Coin;
    public int Gold;
    public int BossMoney;
    public int LostIslandMoney;
    public int pvpMoney;
    public int Soul;
    public int Energy;
    public int EnergyMax;
    public long EnergyUpdateTime;
    public int SkillPoint;
    public int SkillPointMax;
    public long SkillPointUpdateTime;
    public int TutorialState;
    /// <summary>
    /// Starts empty and holds no entries until the list is filled.
    /// </summary>
    public List<int> UnlockInfo = new List<int>();

    public void SetTutorialState(int state)
    {
        TutorialState = state;
    }

    //cards, bags, decks
    public int BagCardCapacity;
    public int BagEquipmentCapacity;
    public int BagBankCapacity;
    public Dictionary<int, CardInfo> CardData = new Dictionary<int, CardInfo>();
    public Dictionary<int, EquipmentInfo> EquipmentBagData = new Dictionary<int, EquipmentInfo>();
    public BankBag BankBagData = new BankBag();
    public Dictionary<int, DeckInfo> DeckData = new Dictionary<int, DeckInfo>();
    /// <summary>
    /// Set through NewDefDeck, so DefDeck is never null on a fresh instance and already carries
    /// GameEnum.DefTeamID.
    /// </summary>
    public DeckInfo DefDeck = NewDefDeck();
    public List<CardInfo> PreBattleDeck = new List<CardInfo>();

    static DeckInfo NewDefDeck()
    {
        DeckInfo deck = new DeckInfo();
        deck.ID = GameEnum.DefTeamID;
        return deck;
    }

    //maps and the battle being entered
    public int MapID;
    public int GameType;
    public int MissionState;
    public int MissionStateHard;
    public int Last_MissionState;
    public bool LastShowMatchState;
    public int LostIslandID;
    public int islandReward;
    public mapIntInt MapStarInfo = new mapIntInt();
    public StarRewardDataMap MapStarRewardData = new StarRewardDataMap();
    /// <summary>
    /// Unlike the map star objects around it, this field starts null, as do EventMapLevelInfo,
    /// mapSwithData, pveMapCountInfo and ReplayFile below.
    /// </summary>
    public StarRewardMap MapStarRewardInfo;
    public mapIntInt openMapIDs = new mapIntInt();
    public mapIntInt nextOpenMap = new mapIntInt();
    public mapIntInt EventMapLevelInfo;
    public IDSMapSwithDataMap mapSwithData;
    public SPveMapCount pveMapCountInfo;
    public SBattlefieldReplyInfo ReplayFile;

    //PvP and boss
    public int PVPRank;
    public int PVPRank_Old;
    public int PVPrewardHour;
    public int PVPRewardNum;
    public int pvpLeftNum;
    public int PvpNextTime;
    public int BossLeftNum;
    public string SelectOpponentName = string.Empty;
    public Dictionary<int, PlayerInfo> PvPOpponentInfos = new Dictionary<int, PlayerInfo>();
    public Dictionary<long, SBattlefieldReport> AttackReport = new Dictionary<long, SBattlefieldReport>();
    public Dictionary<long, SBattlefieldReport> DefenceReport = new Dictionary<long, SBattlefieldReport>();

    //friends, mail, chat, push
    public Dictionary<string, PlayerInfo> FriendDict = new Dictionary<string, PlayerInfo>();
    public Dictionary<string, PlayerInfo> FriendApplicantDict = new Dictionary<string, PlayerInfo>();
    public PlayerInfo NewFriend;
    public int FriendMaxNum;
    public int RecvHopeNum;
    public Dictionary<long, SMailInfo> Mails = new Dictionary<long, SMailInfo>();
    public ChatHistory SavedChatInfo = new ChatHistory();
    /// <summary>
    /// Starts null, unlike the dictionaries and chat history above it.
    /// </summary>
    public vectorInt NotificationVec;

    //rewards, missions, achievements
    public Dictionary<int, CriteriaProgress> AchievementProgress = new Dictionary<int, CriteriaProgress>();
    public Dictionary<int, bool> AchievementRewardFlag = new Dictionary<int, bool>();
    public Dictionary<int, SDailyMissionTrackInfo> DailyMissionInfo = new Dictionary<int, SDailyMissionTrackInfo>();
    public Dictionary<int, SLevelupReward> LevelupReward = new Dictionary<int, SLevelupReward>();
    /// <summary>
    /// DayRewrad and OnlineRewardInfo start null until assigned.
    /// </summary>
    public SDayReward DayRewrad;
    public SDayOnlineRewardInfo OnlineRewardInfo;
    public int MonthCardLeftDay;
    public int ShopFreeDrawCount;

    //counters kept by the server in KeyValueRMap (key = EKeyType value)
    public Dictionary<int, keyValueInfo> KeyValueRMap = new Dictionary<int, keyValueInfo>();
    /// <summary>
    /// Each property looks up KeyValueRMap on every read, so it follows the latest map contents
    /// without a separate update step.
    /// </summary>
    public int PvpBuyNum { get { return KeyNum(EKeyType.eKeyType_PvpBuyNum); } }
    public int BossBuyNum { get { return KeyNum(EKeyType.eKeyType_BossBuyNum); } }
    public int CoinBuy { get { return KeyNum(EKeyType.eKeyType_CoinBuyNum); } }
    public int HopeBuyNum { get { return KeyNum(EKeyType.eKeyType_HopeBuyNum); } }
    public int resetNum { get { return KeyNum(EKeyType.eKeyType_IslandResetNum); } }

    /// <summary>
    /// A key missing from the map reads as 0; for example, with no eKeyType_HopeBuyNum entry,
    /// HopeBuyNum is 0 rather than an exception.
    /// </summary>
    int KeyNum(int key)
    {
        keyValueInfo info;
        return KeyValueRMap.TryGetValue(key, out info) ? info.getnum : 0;
    }

    //VIP and first charge
    public int VIPLevel;
    public int VIPGold;
    public int VipMaxLevel;
    public bool isFirstCharged;
    public bool isGotten;
    public Dictionary<int, int> firstRechardData = new Dictionary<int, int>();

    // Total VIP gold of the next level; at the top level, that of the top level.
    public int VIPNextGold
    {
        get
        {
            VIPLevelData data;
            // The next level is capped at VipMaxLevel. With VipMaxLevel 10, VIPLevel 3 looks up
            // level 4 and VIPLevel 10 looks up level 10 again. A level missing from the table
            // gives 0.
            int level = Math.Min(VIPLevel + 1, VipMaxLevel);
            return DataManager.Instance.VIPLevelData.TryGetValue(level, out data) ? data.SpendMoney : 0;
        }
    }

    /// <summary>
    /// Gold still to pay, e.g. 1000 - 300 = 700. At the top level it reaches zero or below once
    /// VIPGold passes that level's total, and it equals -VIPGold when the table lookup gave 0.
    /// </summary>
    public int VIPNeedGold { get { return VIPNextGold - VIPGold; } }

    //expedition
    public MapExpeditionReset ExpeditionData;
    public SExpeditionTaskDB ExpeditionTaskData;

    //mine
    public PlayerManageMineHoleInfo ManageMineInfoSimple;
    public vectorMineHoleSimpleInfo MineinfoSimpleVec;
    public List<MineHoleInviteInfo> MineHoleInviteInfoList = new List<MineHoleInviteInfo>();
    public int MineLife;
}
