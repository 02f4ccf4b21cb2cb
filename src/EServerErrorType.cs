/// <summary>
/// Wraps one integer result code sent by the server and gives it a readable name. The public int
/// constants run from 0 to 260 in steps of one, and four aliases at the end reuse values from that
/// range. An instance holds a single int in _value. The static Write and Read move that int to and
/// from a Packet as one int, so the two must be used as a pair in the same position of a message.
/// GetString uses the value as an index into enumstrings, so the order of that array must follow
/// the constant values exactly.
/// </summary>
public class EServerErrorType
{
/// <summary>
/// Zero is the value the parameterless constructor stores. Because the codes are consecutive from
/// here, each constant's value is also the index of its name in enumstrings.
/// </summary>
public const int eSuccess = 0;
public const int eUnknownError = 1;
public const int eWrongAccountOrPwd = 2;
public const int eUserAlreadyOnline = 3;
public const int eAccountFreezed = 4;
public const int eLoginProgress = 5;
public const int eInvalidTicket = 6;
public const int eSystemError = 7;
public const int eWebLoginTimeOut = 8;
public const int eUserBeAttacked = 9;
public const int eNeedNickname = 10;
public const int eNicknameInvalid = 11;
/// <summary>
/// This code is 12, not 0, so it is a different value from eSuccess. GetString returns
/// "eGS_NoError" for it, not "eSuccess".
/// </summary>
public const int eGS_NoError = 12;
public const int eGS_InvalidPlayer = 13;
public const int eGS_NoCharacter = 14;
public const int eGS_AlreadyInSameGame = 15;
public const int eGS_NoSuchGameServer = 16;
public const int eGS_GameServerFull = 17;
public const int eGS_NotInGameServer = 18;
public const int eGS_AlreadyInSameChannel = 19;
public const int eGS_AlreadyInChannel = 20;
public const int eGS_NoSuchChannel = 21;
public const int eGS_ChannelFull = 22;
public const int eGS_AlreadyInSameRoom = 23;
public const int eGS_NoSuchRoom = 24;
public const int eGS_RoomFull = 25;
public const int eGS_NoJoinableRoom = 26;
public const int eGS_RoomStarted = 27;
public const int eGS_RoomNameError = 28;
public const int eGS_SeatPlayerExist = 29;
public const int eGS_SeatIdxInvalid = 30;
/// <summary>
/// The spelling is kept as it stands, and GetString returns this exact text from enumstrings.
/// </summary>
public const int eGS_NotRMoneyoomMaster = 31;
public const int eGS_UserStateError = 32;
public const int eGS_UserNotInChannel = 33;
public const int eGS_UserNotInRoom = 34;
public const int eGS_UserNotInline = 35;
public const int eGS_LessMoney_Coin = 36;
public const int eGS_LessMoney_Gold = 37;
public const int eGS_LessMoney_FriendPoint = 38;
public const int eGS_LessMoney_Crystal = 39;
public const int eGS_LessEnergy = 40;
public const int eGS_MapError = 41;
public const int eGS_NoEnergy = 42;
public const int eGS_FriendCardError = 43;
public const int eGS_UserGameTypeError = 44;
public const int eGS_CardRegionError = 45;
public const int eGS_LevelNotMatch = 46;
public const int eGS_CardNotmatch = 47;
public const int eGS_LessPvPLeftNum = 48;
/// <summary>
/// Numbering stays unbroken across groups with different prefixes. These codes sit between eGS_
/// entries, and enumstrings keeps them in the same place.
/// </summary>
public const int eCreateAccount_ParamError = 49;
public const int eCreateAccount_NicknameExist = 50;
public const int eRename_NicknameExist = 51;
public const int eGS_NOOpponent = 52;
public const int eGS_SearchPvPTimeLimit = 53;
public const int eGS_Report_NoExist = 54;
public const int eGS_ChatTypeError = 55;
public const int eGS_ChatInTime = 56;
public const int eGS_ChatNoItem = 57;
public const int eGS_ChatShutup = 58;
public const int eGS_ChatNotFriend = 59;
public const int eGS_SkillSing = 60;
public const int eGS_SkillBeginSing = 61;
public const int eGS_SkillColding = 62;
public const int eGS_SkillExist = 63;
public const int eGS_SkillIDInvalid = 64;
public const int eGS_StatusIDInvalid = 65;
public const int eGS_EffectIDInvalid = 66;
public const int eFriendError_NoExist = 67;
public const int eFriendError_AddSelf = 68;
public const int eFriendError_Offline = 69;
public const int eFriendError_NotFriend = 70;
public const int eFriendError_AlreadyFriend = 71;
public const int eFriendError_FullFriend = 72;
public const int eFriendError_TargetFriendFull = 73;
public const int eFriendError_DeleteFull = 74;
public const int eFriendError_FullFriendApply = 75;
public const int eFriendError_HaveApply = 76;
public const int eFriendError_HaveBeApply = 77;
public const int eFriendError_HaveGiveEnergy = 78;
public const int eFriendError_HaveGetEnergy = 79;
public const int eFriendError_NotBeApply = 80;
public const int eItemError_rareItemSellOut = 81;
public const int eItemError_NoExist = 82;
public const int eItemError_BuyCantFindItem = 83;
public const int eItemError_BuyCountBeyondLimit = 84;
public const int eItemError_NotEnoughMoneny = 85;
public const int eItemError_CantSellItem = 86;
public const int eItemError_CantCarryMoreofThis = 87;
public const int eItemError_BagFull = 88;
public const int eItemError_CardBagFull = 89;
public const int eItemError_CantSplitItem = 90;
public const int eItemError_SplitMoreThanCount = 91;
public const int eItemError_CantBeSwapped = 92;
public const int eItemError_CantBeEquiped = 93;
public const int eItemError_FirstSlotNotEmpty = 94;
public const int eItemError_EquipmentSlotAvailable = 95;
public const int eItemError_CampLimit = 96;
public const int eItemError_InBattle = 97;
public const int eItemError_AlreadyAdded = 98;
public const int eItemError_AlreadyEquiped = 99;
public const int eItemError_CantBeUnEquiped = 100;
public const int eItemError_SellOut = 101;
public const int eItemError_NoEquipCard = 102;
public const int eItemError_Card_Maxlevel = 103;
public const int eItemError_Card_Levelup_param = 104;
public const int eItemError_Card_NotEnoughMoneny = 105;
public const int eItemError_CardSlot_NoExist = 106;
public const int eItemError_CardSlot_SkillNotMatching = 107;
public const int eItemError_NoSmallGameTicket = 108;
public const int eItemError_Card_AttributeMax = 109;
public const int eItemError_SkillNotExist = 110;
public const int eItemError_SkillPointInvalid = 111;
public const int eItemError_SkillPointExceed = 112;
public const int eItemError_SpeedUpTypeError = 113;
public const int eItemError_LessSoul = 114;
public const int eItemError_Cardset_NoExist = 115;
public const int eItemError_Cardset_AlreadyGet = 116;
public const int eItemError_Cardset_NotFull = 117;
public const int eItemError_EvolveCard_NotMaxLevel = 118;
public const int eItemError_EvolveCard_EatCardError = 119;
public const int eItemError_EvolveCard_HighestLevel = 120;
public const int eItemError_PVPCOOLDOWNTIME = 121;
public const int eItemError_NoPVPCOOLDOWN = 122;
public const int eItemError_LevelupEquip_LessMaterial = 123;
public const int eItemError_MaterialNotExist = 124;
public const int eItemError_LevelupEquip_Fail = 125;
public const int eItemError_WrongMaterial = 126;
public const int eItemError_MaxEnergy = 127;
public const int eItemError_UnEquipCardArray_valid_slot = 128;
/// <summary>
/// Codes continue past this one, so it does not mark the end of the range. The only upper bound
/// GetString applies is enumstrings.Length.
/// </summary>
public const int eExtendError_Max = 129;
public const int eExceedFreeDrawCount = 130;
public const int eNotInTime_hope_send = 131;
public const int eMailError_MailSendFull = 132;
public const int eMailError_MailRecvFull = 133;
public const int eMailError_MailPlayerNotExist = 134;
public const int eMailError_MailLessMoney = 135;
public const int eMailError_MailInBlackList = 136;
public const int eMailError_MailParamError = 137;
public const int eMailError_MailStateError = 138;
public const int eMailError_MailItemSlotError = 139;
public const int eMailError_MailTooLong = 140;
public const int eMailError_MailCannotToSelf = 141;
public const int eMailError_MailNotExist = 142;
public const int eDayRewardError_AlreadyGet = 143;
public const int eDayRewardError_NotComplete = 144;
public const int eVipError_AlreadyGetFreeVip = 145;
public const int eLeaderboardError_Param = 146;
public const int eRevengePvPError_NobattleReport = 147;
public const int eRevengePvPError_AlreadyRevenge = 148;
public const int eRevengePvPError_InProtect = 149;
public const int eReplayBattleError_NoExist = 150;
public const int eBattleError_MatchError = 151;
public const int eBattleError_VerificationTimeout = 152;
public const int eEvent_MapLocked = 153;
public const int eBoss_NotExist = 154;
public const int eBoss_TypeError = 155;
/// <summary>
/// As with eExtendError_Max, more values follow this constant. It is an ordinary code of 156 with
/// its own name in enumstrings.
/// </summary>
public const int eEviveError_Max = 156;
public const int eDayOnlineRewardError_NoExist = 157;
public const int eDayOnlineRewardError_AlreadyGet = 158;
public const int eDayOnlineRewardError_NotFinish = 159;
public const int eMission_NotFound = 160;
public const int eMission_AlreadyAccepted = 161;
public const int eMission_NotAccept = 162;
public const int eMission_HaveCommit = 163;
public const int eMission_NotFinish = 164;
public const int eFriendcodeError_NotExist = 165;
public const int ePlaynomics_AlreadyUsed = 166;
public const int ePlaynomics_NotExist = 167;
public const int ePlaynomics_ShopItemNotExist = 168;
public const int ePlaynomics_MainTypeError = 169;
public const int ePlaynomics_SubTypeError = 170;
public const int eGS_CurrencyTypeError = 171;
public const int eNoLevelUpreward = 172;
public const int eBattleError_Cheat = 173;
public const int eGS_LessBossEnergy = 174;
public const int eEquip_CardNotExist = 175;
public const int eEquip_EquipNotExist = 176;
public const int eEquip_EquipTypeNotMatch = 177;
public const int eEquip_EquipLevelNotMatch = 178;
public const int eEquip_EquipIDError = 179;
public const int eEquip_CardTypeNotMatch = 180;
public const int eEquip_HaveNoEquipMatch = 181;
public const int eEquip_splitNotExist = 182;
public const int eEquip_splitItemNotEnough = 183;
public const int eCardSplit_bagNotRight = 184;
public const int eCardSplit_splitNotExist = 185;
public const int eCardSplit_splitNotExist_In_Merge = 186;
public const int eCardSplit_splitItemNotEnough = 187;
public const int eCardSplit_CardExist = 188;
public const int eGS_CannotResetPveMapCount = 189;
public const int eGS_HaveReachPveMapMaxCount = 190;
public const int eLostShop_IDError = 191;
public const int eLostShop_NotEnoughHonor = 192;
public const int eLostShop_ItemBeSoldOut = 193;
public const int eLostShop_SaveFailed = 194;
public const int eLostShop_MaxUnlockNum = 195;
public const int eLostShop_MaxRefreshNum = 196;
public const int eVIPShop_IDError = 197;
public const int eVIPShop_ItemBeSoldOut = 198;
public const int eVIPShop_SaveFailed = 199;
public const int eVIPShop_MaxUnlockNum = 200;
public const int eVIPShop_MaxRefreshNum = 201;
public const int eVIPShop_AlreadyBeUnlock = 202;
public const int eVIPlevel_notEnough = 203;
public const int eLostIsland_CannotReset = 204;
public const int eExchange_CardError = 205;
public const int ePvpShop_IDError = 206;
public const int ePvpShop_ItemBeSoldOut = 207;
public const int ePvpShop_SaveFailed = 208;
public const int ePvpShop_MaxUnlockNum = 209;
public const int ePvpShop_MaxRefreshNum = 210;
public const int ePvpShop_AlreadyBeUnlock = 211;
public const int ePvpShop_LessPvpMoney = 212;
public const int eExchange_LessEnergyStone = 213;
public const int eCardbag_TimeNotEnough = 214;
public const int eStarReward_AlreadyGot = 215;
public const int eStarReward_NotFound = 216;
public const int eStarReward_LessStar = 217;
public const int eItemError_SkillReachMaxLevel = 218;
public const int eIsland_RewardHaveGot = 219;
public const int eBeKickOff = 220;
public const int eCannotBuyMore = 221;
public const int eChargeReward_HaveGottenRewards = 222;
public const int eChargeReward_NotChargeGold = 223;
public const int eItemError_EquipBagFull = 224;
public const int eItemError_MaterialBagFull = 225;
public const int eItemError_Equip_Maxlevel = 226;
public const int eGuild_NotThisGuild = 227;
public const int eGuild_NotEnoughtGold = 228;
public const int eGuild_NotEnoughtMoney = 229;
public const int eGuild_NameSoLong = 230;
public const int eGuild_NameExists = 231;
public const int eGuild_NotEnoughtLevelLimit = 232;
public const int eGuild_ThisGuildHasEnought = 233;
public const int eGuild_NotThisMan = 234;
public const int eGuild_NoAuthorization = 235;
public const int eGuild_HaveGuild = 236;
public const int eGuild_NotBelongThisGuild = 237;
public const int eGuild_24HoursNotJoin = 238;
public const int eGuild_1HourNotJoin = 239;
public const int eGuild_LevelNotEnought = 240;
public const int eGuild_RequestNotExists = 241;
public const int eGuild_NotThisItem = 242;
public const int eGuild_HasEquip = 243;
public const int eGuild_NotEnoughtLiveness = 244;
public const int eGuild_NotThisPve = 245;
public const int eGuild_PveHasComplete = 246;
public const int eGuild_PveCount5 = 247;
public const int eGuild_AuctionNoThisItem = 248;
public const int eGuild_AuctionItemTimeOut = 249;
public const int eGuild_AuctionHasPrice = 250;
public const int eGuild_AuctionNotEnoughtDedicate = 251;
public const int eGuild_AuctionPriceSoLow = 252;
public const int eExpedition_StarError = 253;
public const int eExpedition_CardError = 254;
public const int eExpedition_TimeError = 255;
public const int eExpedition_NotExist = 256;
public const int eMineHole_exploreTimeExceed = 257;
public const int eMineHole_attackCoinLess = 258;
public const int eMineHole_InProtected = 259;
/// <summary>
/// This is the highest numbered code, 260. The last entry of enumstrings is its name, so any new
/// code would take 261 and its name would be appended after this one.
/// </summary>
public const int eMineHole_Limit_Number = 260;
/// <summary>
/// The aliases from here down reuse existing values and add no entries to enumstrings. GetString
/// therefore reports the original name: an instance holding Ok returns "eSuccess".
/// </summary>
public const int Ok = eSuccess;
/// <summary>
/// NotEnoughCoin equals 36, so GetString gives "eGS_LessMoney_Coin". NotEnoughGold on the next line
/// equals 37 and gives "eGS_LessMoney_Gold".
/// </summary>
public const int NotEnoughCoin = eGS_LessMoney_Coin;
public const int NotEnoughGold = eGS_LessMoney_Gold;
/// <summary>
/// The value is 174. An instance holding it reports "eGS_LessBossEnergy" from GetString, not this
/// alias name.
/// </summary>
public const int ePlayerBossHPNotEnough = eGS_LessBossEnergy;


	
	/// <summary>
	/// The raw code is the only instance state. Nothing limits it to the defined constants: the int
	/// constructor, Set and Read all store whatever int they are given.
	/// </summary>
	private int _value;

	/// <summary>
	/// This constructor starts the value at success (0). Read calls it and then overwrites the
	/// value with the int taken from the packet.
	/// </summary>
	public EServerErrorType()
	{
		_value = eSuccess;
	}
	/// <summary>
	/// The int is stored without a range check. For example, new EServerErrorType(999) keeps 999,
	/// Get returns 999 and GetString returns "Unknown Error".
	/// </summary>
	public EServerErrorType(int v)
	{
		_value = v;
	}
	/// <summary>
	/// Entry i holds the name of the constant whose value is i, from "eSuccess" at index 0 to
	/// "eMineHole_Limit_Number" at the end. When a code is added, its name must be appended here in
	/// the same position, or GetString reports wrong names. The aliases have no entries. Being
	/// readonly stops the field from being reassigned, but since it is public, its elements can
	/// still be changed.
	/// </summary>
	public static readonly string[] enumstrings = new string[]{"eSuccess" ,"eUnknownError" ,"eWrongAccountOrPwd" ,"eUserAlreadyOnline" ,"eAccountFreezed" ,"eLoginProgress" ,"eInvalidTicket" ,"eSystemError" ,"eWebLoginTimeOut" ,"eUserBeAttacked" ,"eNeedNickname" ,"eNicknameInvalid" ,"eGS_NoError" ,"eGS_InvalidPlayer" ,"eGS_NoCharacter" ,"eGS_AlreadyInSameGame" ,"eGS_NoSuchGameServer" ,"eGS_GameServerFull" ,"eGS_NotInGameServer" ,"eGS_AlreadyInSameChannel" ,"eGS_AlreadyInChannel" ,"eGS_NoSuchChannel" ,"eGS_ChannelFull" ,"eGS_AlreadyInSameRoom" ,"eGS_NoSuchRoom" ,"eGS_RoomFull" ,"eGS_NoJoinableRoom" ,"eGS_RoomStarted" ,"eGS_RoomNameError" ,"eGS_SeatPlayerExist" ,"eGS_SeatIdxInvalid" ,"eGS_NotRMoneyoomMaster" ,"eGS_UserStateError" ,"eGS_UserNotInChannel" ,"eGS_UserNotInRoom" ,"eGS_UserNotInline" ,"eGS_LessMoney_Coin" ,"eGS_LessMoney_Gold" ,"eGS_LessMoney_FriendPoint" ,"eGS_LessMoney_Crystal" ,"eGS_LessEnergy" ,"eGS_MapError" ,"eGS_NoEnergy" ,"eGS_FriendCardError" ,"eGS_UserGameTypeError" ,"eGS_CardRegionError" ,"eGS_LevelNotMatch" ,"eGS_CardNotmatch" ,"eGS_LessPvPLeftNum" ,"eCreateAccount_ParamError" ,"eCreateAccount_NicknameExist" ,"eRename_NicknameExist" ,"eGS_NOOpponent" ,"eGS_SearchPvPTimeLimit" ,"eGS_Report_NoExist" ,"eGS_ChatTypeError" ,"eGS_ChatInTime" ,"eGS_ChatNoItem" ,"eGS_ChatShutup" ,"eGS_ChatNotFriend" ,"eGS_SkillSing" ,"eGS_SkillBeginSing" ,"eGS_SkillColding" ,"eGS_SkillExist" ,"eGS_SkillIDInvalid" ,"eGS_StatusIDInvalid" ,"eGS_EffectIDInvalid" ,"eFriendError_NoExist" ,"eFriendError_AddSelf" ,"eFriendError_Offline" ,"eFriendError_NotFriend" ,"eFriendError_AlreadyFriend" ,"eFriendError_FullFriend" ,"eFriendError_TargetFriendFull" ,"eFriendError_DeleteFull" ,"eFriendError_FullFriendApply" ,"eFriendError_HaveApply" ,"eFriendError_HaveBeApply" ,"eFriendError_HaveGiveEnergy" ,"eFriendError_HaveGetEnergy" ,"eFriendError_NotBeApply" ,"eItemError_rareItemSellOut" ,"eItemError_NoExist" ,"eItemError_BuyCantFindItem" ,"eItemError_BuyCountBeyondLimit" ,"eItemError_NotEnoughMoneny" ,"eItemError_CantSellItem" ,"eItemError_CantCarryMoreofThis" ,"eItemError_BagFull" ,"eItemError_CardBagFull" ,"eItemError_CantSplitItem" ,"eItemError_SplitMoreThanCount" ,"eItemError_CantBeSwapped" ,"eItemError_CantBeEquiped" ,"eItemError_FirstSlotNotEmpty" ,"eItemError_EquipmentSlotAvailable" ,"eItemError_CampLimit" ,"eItemError_InBattle" ,"eItemError_AlreadyAdded" ,"eItemError_AlreadyEquiped" ,"eItemError_CantBeUnEquiped" ,"eItemError_SellOut" ,"eItemError_NoEquipCard" ,"eItemError_Card_Maxlevel" ,"eItemError_Card_Levelup_param" ,"eItemError_Card_NotEnoughMoneny" ,"eItemError_CardSlot_NoExist" ,"eItemError_CardSlot_SkillNotMatching" ,"eItemError_NoSmallGameTicket" ,"eItemError_Card_AttributeMax" ,"eItemError_SkillNotExist" ,"eItemError_SkillPointInvalid" ,"eItemError_SkillPointExceed" ,"eItemError_SpeedUpTypeError" ,"eItemError_LessSoul" ,"eItemError_Cardset_NoExist" ,"eItemError_Cardset_AlreadyGet" ,"eItemError_Cardset_NotFull" ,"eItemError_EvolveCard_NotMaxLevel" ,"eItemError_EvolveCard_EatCardError" ,"eItemError_EvolveCard_HighestLevel" ,"eItemError_PVPCOOLDOWNTIME" ,"eItemError_NoPVPCOOLDOWN" ,"eItemError_LevelupEquip_LessMaterial" ,"eItemError_MaterialNotExist" ,"eItemError_LevelupEquip_Fail" ,"eItemError_WrongMaterial" ,"eItemError_MaxEnergy" ,"eItemError_UnEquipCardArray_valid_slot" ,"eExtendError_Max" ,"eExceedFreeDrawCount" ,"eNotInTime_hope_send" ,"eMailError_MailSendFull" ,"eMailError_MailRecvFull" ,"eMailError_MailPlayerNotExist" ,"eMailError_MailLessMoney" ,"eMailError_MailInBlackList" ,"eMailError_MailParamError" ,"eMailError_MailStateError" ,"eMailError_MailItemSlotError" ,"eMailError_MailTooLong" ,"eMailError_MailCannotToSelf" ,"eMailError_MailNotExist" ,"eDayRewardError_AlreadyGet" ,"eDayRewardError_NotComplete" ,"eVipError_AlreadyGetFreeVip" ,"eLeaderboardError_Param" ,"eRevengePvPError_NobattleReport" ,"eRevengePvPError_AlreadyRevenge" ,"eRevengePvPError_InProtect" ,"eReplayBattleError_NoExist" ,"eBattleError_MatchError" ,"eBattleError_VerificationTimeout" ,"eEvent_MapLocked" ,"eBoss_NotExist" ,"eBoss_TypeError" ,"eEviveError_Max" ,"eDayOnlineRewardError_NoExist" ,"eDayOnlineRewardError_AlreadyGet" ,"eDayOnlineRewardError_NotFinish" ,"eMission_NotFound" ,"eMission_AlreadyAccepted" ,"eMission_NotAccept" ,"eMission_HaveCommit" ,"eMission_NotFinish" ,"eFriendcodeError_NotExist" ,"ePlaynomics_AlreadyUsed" ,"ePlaynomics_NotExist" ,"ePlaynomics_ShopItemNotExist" ,"ePlaynomics_MainTypeError" ,"ePlaynomics_SubTypeError" ,"eGS_CurrencyTypeError" ,"eNoLevelUpreward" ,"eBattleError_Cheat" ,"eGS_LessBossEnergy" ,"eEquip_CardNotExist" ,"eEquip_EquipNotExist" ,"eEquip_EquipTypeNotMatch" ,"eEquip_EquipLevelNotMatch" ,"eEquip_EquipIDError" ,"eEquip_CardTypeNotMatch" ,"eEquip_HaveNoEquipMatch" ,"eEquip_splitNotExist" ,"eEquip_splitItemNotEnough" ,"eCardSplit_bagNotRight" ,"eCardSplit_splitNotExist" ,"eCardSplit_splitNotExist_In_Merge" ,"eCardSplit_splitItemNotEnough" ,"eCardSplit_CardExist" ,"eGS_CannotResetPveMapCount" ,"eGS_HaveReachPveMapMaxCount" ,"eLostShop_IDError" ,"eLostShop_NotEnoughHonor" ,"eLostShop_ItemBeSoldOut" ,"eLostShop_SaveFailed" ,"eLostShop_MaxUnlockNum" ,"eLostShop_MaxRefreshNum" ,"eVIPShop_IDError" ,"eVIPShop_ItemBeSoldOut" ,"eVIPShop_SaveFailed" ,"eVIPShop_MaxUnlockNum" ,"eVIPShop_MaxRefreshNum" ,"eVIPShop_AlreadyBeUnlock" ,"eVIPlevel_notEnough" ,"eLostIsland_CannotReset" ,"eExchange_CardError" ,"ePvpShop_IDError" ,"ePvpShop_ItemBeSoldOut" ,"ePvpShop_SaveFailed" ,"ePvpShop_MaxUnlockNum" ,"ePvpShop_MaxRefreshNum" ,"ePvpShop_AlreadyBeUnlock" ,"ePvpShop_LessPvpMoney" ,"eExchange_LessEnergyStone" ,"eCardbag_TimeNotEnough" ,"eStarReward_AlreadyGot" ,"eStarReward_NotFound" ,"eStarReward_LessStar" ,"eItemError_SkillReachMaxLevel" ,"eIsland_RewardHaveGot" ,"eBeKickOff" ,"eCannotBuyMore" ,"eChargeReward_HaveGottenRewards" ,"eChargeReward_NotChargeGold" ,"eItemError_EquipBagFull" ,"eItemError_MaterialBagFull" ,"eItemError_Equip_Maxlevel" ,"eGuild_NotThisGuild" ,"eGuild_NotEnoughtGold" ,"eGuild_NotEnoughtMoney" ,"eGuild_NameSoLong" ,"eGuild_NameExists" ,"eGuild_NotEnoughtLevelLimit" ,"eGuild_ThisGuildHasEnought" ,"eGuild_NotThisMan" ,"eGuild_NoAuthorization" ,"eGuild_HaveGuild" ,"eGuild_NotBelongThisGuild" ,"eGuild_24HoursNotJoin" ,"eGuild_1HourNotJoin" ,"eGuild_LevelNotEnought" ,"eGuild_RequestNotExists" ,"eGuild_NotThisItem" ,"eGuild_HasEquip" ,"eGuild_NotEnoughtLiveness" ,"eGuild_NotThisPve" ,"eGuild_PveHasComplete" ,"eGuild_PveCount5" ,"eGuild_AuctionNoThisItem" ,"eGuild_AuctionItemTimeOut" ,"eGuild_AuctionHasPrice" ,"eGuild_AuctionNotEnoughtDedicate" ,"eGuild_AuctionPriceSoLow" ,"eExpedition_StarError" ,"eExpedition_CardError" ,"eExpedition_TimeError" ,"eExpedition_NotExist" ,"eMineHole_exploreTimeExceed" ,"eMineHole_attackCoinLess" ,"eMineHole_InProtected" ,"eMineHole_Limit_Number"};
	/// <summary>
	/// Serializes only the code, as one int through Packet.WriteInt; no name or length goes with
	/// it. A null v throws NullReferenceException when _value is read.
	/// </summary>
	public static void Write(Packet ins, EServerErrorType v)
	{
	ins.WriteInt(v._value);

	}
	/// <summary>
	/// Mirrors Write by consuming exactly one int from the packet. It always produces a new
	/// instance through the out parameter rather than filling an existing one.
	/// </summary>
	public static void Read(Packet os, out EServerErrorType v)
	{
	v = new EServerErrorType();
	// The incoming int is kept as is, including negative values or values past the table. Those
	// are only caught later by the bounds check in GetString.
	v._value = os.ReadInt();

	}
	/// <summary>
	/// Returns the raw code, which callers can compare against the constants above or the aliases.
	/// Ok and eSuccess are both 0, so either comparison matches the same value.
	/// </summary>
	public int Get()
	{
		return _value;
	}
	/// <summary>
	/// Changes the code in place. Every holder of a reference to this instance sees the new value,
	/// because the type is a class and not a struct.
	/// </summary>
	public void Set( int v )
	{
		_value = v;
	}
    /// <summary>
    /// Maps the stored code to its constant name through enumstrings. For example, 0 gives
    /// "eSuccess", 36 gives "eGS_LessMoney_Coin" and 260 gives "eMineHole_Limit_Number". Any value
    /// outside the array, such as -1 or 261, gives the fixed text "Unknown Error".
    /// </summary>
    public string GetString() 
	{
		// Both bounds are needed. A negative value would make the array index throw
		// IndexOutOfRangeException, and so would a value equal to or above the length. With this
		// check, GetString never throws for any stored int.
		if (_value >=0 && _value < enumstrings.Length)
  {
		return enumstrings[_value];
  }
	// The fallback is not one of the names in enumstrings. Callers can therefore tell an unmapped
	// code apart from a known one by its name alone.
	return "Unknown Error";
	}
}
