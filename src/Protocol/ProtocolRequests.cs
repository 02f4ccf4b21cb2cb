/// <summary>Builds the game requests: each is the message of its name and arguments (ProtocolCodec).
/// RequestToken opens a session on a connection (answered by On_RequestTokenResult); Ping is answered by On_Pong.</summary>
public static class ProtocolGame_SendRequest
{
	/// <summary>
	/// The name must equal the calling wrapper's own name. Encode finds the public method of that
	/// name and argument count in this class and writes each argument by that method's parameter
	/// types, so each wrapper's signature is the message layout. M itself is never matched because
	/// the lookup takes public methods only. Two wrappers sharing a name and argument count would
	/// leave the types to whichever one the lookup meets first.
	/// </summary>
	static Packet M(string name, params object[] args) { return ProtocolCodec.Encode(typeof(ProtocolGame_SendRequest), name, args); }
	public static Packet abortMine(long mineID) { return M("abortMine", mineID); }
	/// <summary>
	/// A null friendAccount goes out as the 4-byte length 0, and a null slots is replaced by a new
	/// vectorInt before writing.
	/// </summary>
	public static Packet AcceptExpeditionReq(int star, vectorInt slots, string friendAccount) { return M("AcceptExpeditionReq", star, slots, friendAccount); }
	public static Packet AcceptFriend(string account) { return M("AcceptFriend", account); }
	public static Packet acceptInviteForMineHole(long inviteID, string inviterAccount, int accept) { return M("acceptInviteForMineHole", inviteID, inviterAccount, accept); }
	public static Packet ApplyFriend(string nickname) { return M("ApplyFriend", nickname); }
	public static Packet attackMine(long mineID) { return M("attackMine", mineID); }
	/// <summary>
	/// The bytes for this message are the name (length 16 plus 16 UTF-8 bytes), the count 3, then
	/// 1, 4 and 4 bytes, for 33 bytes in all, with no padding or separators.
	/// </summary>
	public static Packet AutoLevelUpEquip(byte bagID, uint slot, int equipBagSlot) { return M("AutoLevelUpEquip", bagID, slot, equipBagSlot); }
	public static Packet AutoLevelUpSkill(byte bagID, uint slot, int skillID) { return M("AutoLevelUpSkill", bagID, slot, skillID); }
	/// <summary>
	/// op is written as its type decides: an enum goes out as its int through Convert.ToInt32, and
	/// a class goes out through its own static Write.
	/// </summary>
	public static Packet BossShop(BossShopType op, int shopItemID) { return M("BossShop", op, shopItemID); }
	public static Packet BuyBossNum(int num) { return M("BuyBossNum", num); }
	public static Packet BuyCardBag(SBuyItemInfo item, int flag) { return M("BuyCardBag", item, flag); }
	public static Packet BuyCardBagForFree(SBuyItemInfo item) { return M("BuyCardBagForFree", item); }
	public static Packet BuyCoinReq() { return M("BuyCoinReq"); }
	public static Packet BuyCoinSupperReq() { return M("BuyCoinSupperReq"); }
	public static Packet BuyHopeReq() { return M("BuyHopeReq"); }
	/// <summary>
	/// Several shop and buy wrappers take only one int id, so on the wire they differ by the name
	/// string alone.
	/// </summary>
	public static Packet BuyLostShopItem(int shopItemID) { return M("BuyLostShopItem", shopItemID); }
	public static Packet BuyPvpNum(int num) { return M("BuyPvpNum", num); }
	public static Packet BuyPvpShopItem(int shopItemID) { return M("BuyPvpShopItem", shopItemID); }
	public static Packet BuySkillPointReq(int count) { return M("BuySkillPointReq", count); }
	public static Packet CancelExpeditionReq(int taskUUID) { return M("CancelExpeditionReq", taskUUID); }
	/// <summary>
	/// EChatType is a class, so the codec writes it through EChatType.Write as one int, and a null
	/// chatType is sent as 0.
	/// </summary>
	public static Packet ChatRequest(EChatType chatType, string target, int itemID, string text) { return M("ChatRequest", chatType, target, itemID, text); }
	public static Packet CommitMissionReq(int missionID) { return M("CommitMissionReq", missionID); }
	public static Packet CreateIslandGame() { return M("CreateIslandGame"); }
	public static Packet CreateMissionGame(int mapID, string friendAccount) { return M("CreateMissionGame", mapID, friendAccount); }
	public static Packet CreatePvPGame() { return M("CreatePvPGame"); }
	public static Packet DeleteFriend(string account) { return M("DeleteFriend", account); }
	public static Packet DeleteMail(long mailID) { return M("DeleteMail", mailID); }
	/// <summary>
	/// slot and slot2 are uints and materialSlots follows as a vectorInt; the three are written
	/// back to back, with nothing between them.
	/// </summary>
	public static Packet EvolveCard(uint slot, uint slot2, vectorInt materialSlots) { return M("EvolveCard", slot, slot2, materialSlots); }
	public static Packet EvolveEquip(byte bagID, uint slot, vectorInt materials, int equipSlot) { return M("EvolveEquip", bagID, slot, materials, equipSlot); }
	public static Packet ExchangeExpCardReq() { return M("ExchangeExpCardReq"); }
	public static Packet exploreMine(EMineHoleType type) { return M("exploreMine", type); }
	public static Packet GetAllEnergy() { return M("GetAllEnergy"); }
	public static Packet GetBossList() { return M("GetBossList"); }
	public static Packet GetCharInfoByNickname(string nickname) { return M("GetCharInfoByNickname", nickname); }
	public static Packet GetCompleteAchievement(int achievementID) { return M("GetCompleteAchievement", achievementID); }
	public static Packet GetDayeReward(int dayID) { return M("GetDayeReward", dayID); }
	public static Packet GetDayOnlineReward(int ID) { return M("GetDayOnlineReward", ID); }
	public static Packet GetEnergy(string account) { return M("GetEnergy", account); }
	public static Packet GetExpeditionRewardReq(EExpeditionStarRewardType type, int starTier) { return M("GetExpeditionRewardReq", type, starTier); }
	public static Packet GetFirstChargeRewardBag() { return M("GetFirstChargeRewardBag"); }
	public static Packet GetIslandRewardReq() { return M("GetIslandRewardReq"); }
	public static Packet GetLevelupReward(int level) { return M("GetLevelupReward", level); }
	public static Packet GetMailAll(long mailID) { return M("GetMailAll", mailID); }
	public static Packet GetMapStarReward(int mapID, int rewardTimeID) { return M("GetMapStarReward", mapID, rewardTimeID); }
	public static Packet getMineResources(long mineID) { return M("getMineResources", mineID); }
	public static Packet GetPlayerMail() { return M("GetPlayerMail"); }
	public static Packet GetPveMapCountInfo() { return M("GetPveMapCountInfo"); }
	public static Packet GetPvpRankRward() { return M("GetPvpRankRward"); }
	public static Packet GetRandFriendList() { return M("GetRandFriendList"); }
	public static Packet GetRelationData() { return M("GetRelationData"); }
	public static Packet GiveAllEnergy() { return M("GiveAllEnergy"); }
	public static Packet GiveEnergy(string account, int amount) { return M("GiveEnergy", account, amount); }
	public static Packet inviteSharingMineHole(long mineID, vectorString friendAccounts) { return M("inviteSharingMineHole", mineID, friendAccounts); }
	public static Packet KillBoss(long bossDBID, string helperAccount, EBossAttackType attackType) { return M("KillBoss", bossDBID, helperAccount, attackType); }
	public static Packet LeaveGame() { return M("LeaveGame"); }
	/// <summary>
	/// materials is written by VectorItemSlotCount's own Write, after bagID (1 byte) and slot (4
	/// bytes).
	/// </summary>
	public static Packet LevelUpCard(byte bagID, uint slot, VectorItemSlotCount materials) { return M("LevelUpCard", bagID, slot, materials); }
	public static Packet LevelupEquip(byte bagID, uint slot, int equipSlot, int equipBagSlot) { return M("LevelupEquip", bagID, slot, equipSlot, equipBagSlot); }
	public static Packet LevelUpSkill(byte bagID, uint slot, int skillID) { return M("LevelUpSkill", bagID, slot, skillID); }
	/// <summary>
	/// srcBagID is a uint but dstBagID is a byte, so the two bag numbers take 4 and 1 bytes;
	/// changing either type changes the layout the receiving side must parse.
	/// </summary>
	public static Packet linktoCardArray(uint srcBagID, vectorInt srcSlots, byte dstBagID, vectorInt dstSlots, long mineID) { return M("linktoCardArray", srcBagID, srcSlots, dstBagID, dstSlots, mineID); }
	public static Packet MissionListReq() { return M("MissionListReq"); }
	public static Packet OpenMail(long mailID) { return M("OpenMail", mailID); }
	/// <summary>
	/// With no arguments, the message is only the name and a count of 0.
	/// </summary>
	public static Packet Ping() { return M("Ping"); }
	public static Packet PushNewUI(string panelName) { return M("PushNewUI", panelName); }
	public static Packet PutOnEquip(byte cardBagID, uint cardSlot, EEquipmentPart part, int equipSlot) { return M("PutOnEquip", cardBagID, cardSlot, part, equipSlot); }
	public static Packet QuitIslandGame() { return M("QuitIslandGame"); }
	public static Packet QuitMineHolePvPGame() { return M("QuitMineHolePvPGame"); }
	public static Packet QuitPvPGame() { return M("QuitPvPGame"); }
	/// <summary>
	/// reportID takes 8 bytes and isAttackReport 1 byte, so 9 bytes follow the name and count.
	/// </summary>
	public static Packet ReadBattlefieldReport(long reportID, bool isAttackReport) { return M("ReadBattlefieldReport", reportID, isAttackReport); }
	public static Packet RefreshLostShop() { return M("RefreshLostShop"); }
	public static Packet RefreshPvpShop() { return M("RefreshPvpShop"); }
	public static Packet RefuseFriend(string account) { return M("RefuseFriend", account); }
	public static Packet RenameNickname(string nickname) { return M("RenameNickname", nickname); }
	/// <summary>
	/// The uint is written as four little-endian bytes, so values above int.MaxValue keep all their
	/// bits.
	/// </summary>
	public static Packet SetPlayerTutorial(uint tutorial) { return M("SetPlayerTutorial", tutorial); }
	public static Packet RequestAutoEquip(int cardBagSlot) { return M("RequestAutoEquip", cardBagSlot); }
	public static Packet RequestBattlefieldReplyInfo(long reportID) { return M("RequestBattlefieldReplyInfo", reportID); }
	public static Packet requestDailyRewardList() { return M("requestDailyRewardList"); }
	public static Packet RequestDayOnlineRewardInfo() { return M("RequestDayOnlineRewardInfo"); }
	public static Packet RequestFirstChargeRewardBag() { return M("RequestFirstChargeRewardBag"); }
	public static Packet requestLevelupRewardList() { return M("requestLevelupRewardList"); }
	public static Packet RequestLostShop() { return M("RequestLostShop"); }
	public static Packet RequestMapInfoData() { return M("RequestMapInfoData"); }
	public static Packet RequestMapStarInfo() { return M("RequestMapStarInfo"); }
	public static Packet RequestMineHolePvPOpponent() { return M("RequestMineHolePvPOpponent"); }
	public static Packet RequestPlayerShopInfo(int shopType) { return M("RequestPlayerShopInfo", shopType); }
	/// <summary>
	/// type is written first as ELeaderboardType's int, so a new instance sends
	/// eLeaderboardType_Kill (0).
	/// </summary>
	public static Packet RequestPvPLeaderboard(ELeaderboardType type, int beginIndex, int endIndex) { return M("RequestPvPLeaderboard", type, beginIndex, endIndex); }
	public static Packet RequestPvPOpponent() { return M("RequestPvPOpponent"); }
	public static Packet RequestPvPRank() { return M("RequestPvPRank"); }
	public static Packet RequestPvpShop() { return M("RequestPvpShop"); }
	/// <summary>
	/// Two length-prefixed UTF-8 strings come first, then userType's int; only the length prefixes
	/// mark where one argument ends and the next begins.
	/// </summary>
	public static Packet RequestToken(string userName, string password, EThirdPartyUserType userType) { return M("RequestToken", userName, password, userType); }
	public static Packet RequestWorldBossLeaderboard(ELeaderboardType type, long bossDBID, int rankStart, int rankEnd) { return M("RequestWorldBossLeaderboard", type, bossDBID, rankStart, rankEnd); }
	public static Packet ResetExpeditionReq(int star) { return M("ResetExpeditionReq", star); }
	public static Packet ResetLostIsland() { return M("ResetLostIsland"); }
	public static Packet ResetPveMapCount(int mapID) { return M("ResetPveMapCount", mapID); }
	public static Packet SaleItem(byte bagID, vectorInt slots) { return M("SaleItem", bagID, slots); }
	/// <summary>
	/// Unlike most wrappers, bagID here is an int (4 bytes), not a byte.
	/// </summary>
	public static Packet selectCaptainCard(int bagID, int slot) { return M("selectCaptainCard", bagID, slot); }
	public static Packet selectDefCardArray(int teamID) { return M("selectDefCardArray", teamID); }
	public static Packet selectMaxPowerCardArray() { return M("selectMaxPowerCardArray"); }
	public static Packet selectPushNum(vectorInt pushSettings) { return M("selectPushNum", pushSettings); }
	/// <summary>
	/// The SMailInfo goes inline, field by field, before slots. A null mail is replaced by a new
	/// SMailInfo, whose strings are empty.
	/// </summary>
	public static Packet SendMail(SMailInfo mail, vectorInt slots) { return M("SendMail", mail, slots); }
	/// <summary>
	/// Each list element must be an SPvPAttackCard, because the collection's Write casts every item
	/// to that type; each card takes 5 bytes (byte bag, uint slot) after a 4-byte count.
	/// </summary>
	public static Packet SetIslandAttackCard(vectorPvPAttackCard attackCards) { return M("SetIslandAttackCard", attackCards); }
	public static Packet SetPvPAttackCard(vectorPvPAttackCard attackCards, vectorSPvPFriendCard friendCards) { return M("SetPvPAttackCard", attackCards, friendCards); }
	public static Packet SkipPvPCooldownRequest() { return M("SkipPvPCooldownRequest"); }
	public static Packet splitComposeCardReq(byte bagID, uint slot) { return M("splitComposeCardReq", bagID, slot); }
	public static Packet splitComposeReq(byte bagID, uint slot) { return M("splitComposeReq", bagID, slot); }
	public static Packet StartIslandGame() { return M("StartIslandGame"); }
	/// <summary>
	/// opponentAccount is the only argument; a null one sends an empty string.
	/// </summary>
	public static Packet StartMineHolePvPGame(string opponentAccount) { return M("StartMineHolePvPGame", opponentAccount); }
	public static Packet StartPvPGame(string opponentAccount) { return M("StartPvPGame", opponentAccount); }
	public static Packet SubmitExpeditionReq(int taskUUID) { return M("SubmitExpeditionReq", taskUUID); }
	public static Packet SupperSweepMapReq(int mapID) { return M("SupperSweepMapReq", mapID); }
	public static Packet SweepMapReq(int mapID) { return M("SweepMapReq", mapID); }
	/// <summary>
	/// Has the same argument layout as splitComposeReq and splitComposeCardReq (byte, then uint),
	/// so only the name tells the three apart.
	/// </summary>
	public static Packet UnEquipCardArray(byte bagID, uint slot) { return M("UnEquipCardArray", bagID, slot); }
	public static Packet UninstallEquip(int cardBagSlot, EEquipmentPart part) { return M("UninstallEquip", cardBagSlot, part); }
	/// <summary>
	/// fruits comes before bagID and slot, so its count and its 9-byte entries precede the 5 bytes
	/// that name the target.
	/// </summary>
	public static Packet UseDevilFruit(vectorSDevilFruitInfos fruits, byte bagID, uint slot) { return M("UseDevilFruit", fruits, bagID, slot); }
	public static Packet UserCreateAccount(string nickname) { return M("UserCreateAccount", nickname); }
	/// <summary>
	/// The bool travels as one byte, 1 for true and 0 for false, after the four bytes of serverID.
	/// </summary>
	public static Packet UserLogin(string userName, EThirdPartyUserType userType, string accessToken, int serverID, bool isLoggedIn) { return M("UserLogin", userName, userType, accessToken, serverID, isLoggedIn); }
	public static Packet UserLogout() { return M("UserLogout"); }
}

/// <summary>Builds the battle requests.</summary>
public static class ProtocolBattle_SendRequest
{
	/// <summary>
	/// Encodes against this class, not the game one, so these names are looked up among the battle
	/// wrappers only; a game request with the same name cannot be picked up here.
	/// </summary>
	static Packet M(string name, params object[] args) { return ProtocolCodec.Encode(typeof(ProtocolBattle_SendRequest), name, args); }
	/// <summary>
	/// After the name and count come an int, an int, a length-prefixed string, an 8-byte long and a
	/// 1-byte bool. A 1000-character ASCII replay makes the arguments 4 + 4 + 4 + 1000 + 8 + 1 =
	/// 1021 bytes.
	/// </summary>
	public static Packet FinishBattle(int winTeam, int flag, string replayBase64, long unixTimeSeconds, bool isCheat) { return M("FinishBattle", winTeam, flag, replayBase64, unixTimeSeconds, isCheat); }
	/// <summary>
	/// The packet holds only the message; WriteFrame adds the length and channel byte when it is
	/// sent.
	/// </summary>
	public static Packet ImReady() { return M("ImReady"); }
}
