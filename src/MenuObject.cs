/*
 * Acts as a central notification hub between code that learns about game and server changes and
 * the menu screens that react to them. It declares delegate signatures, holds one subscribable
 * slot per notification, and pairs most slots with a raiser method that invokes every subscriber
 * only when at least one is attached, so a notification raised while nobody listens is simply
 * dropped with no queueing. Slots declared with event can only be added to or removed from outside
 * the class, while the plain public delegate fields can also be overwritten with = or invoked
 * directly by other code. Producers usually reach the hub through the static Instance that Awake
 * assigns. The logout path is the one place that does more than check and forward: it shows a
 * connection-lost popup and returns to the login scene.
 */
using UnityEngine;


/// <summary>
/// Must sit on a scene object so Unity calls Awake and publishes it as Instance; all state here is
/// the delegate slots themselves, and payload arguments are never stored, only handed on.
/// </summary>
public class MenuObject : MonoBehaviour
{

    /// <summary>
    /// Parameterless signature reused by most notifications below, where the raiser passes no
    /// payload and the name of the slot alone tells subscribers what happened.
    /// </summary>
    public delegate void voidDelegate();

    /// <summary>
    /// Signatures for notifications that carry data; every raiser below forwards its arguments
    /// unchanged, so their meaning is whatever the caller of the raiser supplies and no range or
    /// null checks happen in this class.
    /// </summary>
    public delegate void OnNotifyItemUpdate(int bagSlot);
    public delegate void OnNotifyItemDestroy(byte bagID, int slot);
    public delegate void on_LevelUpSkill(int skillID);
    public delegate void on_AutoLevelUpSkill(int skillID);
    public delegate void on_LevelUpCardOK(int totalExp);
    /// <summary>
    /// Shared by onEquipItem, onUnequipItem and onSwapItem; On_SwapItem feeds its source and
    /// destination slots into the bagSlot and equipSlot positions, so a handler must read the pair
    /// according to which slot it subscribed to.
    /// </summary>
    public delegate void on_SwapItem(int bagSlot, int equipSlot);
    /// <summary>
    /// RewardItemIDList can arrive as null, because On_MatchEnd defaults that argument to null when
    /// its caller leaves it out.
    /// </summary>
    public delegate void on_MatchEnd(byte WinTeamID, sbyte Flag, int exp, int mapStar, vectorRewardItems RewardItemIDList);
    public delegate void OnSellItem(EServerErrorType reason);
    public delegate void on_ChatResponse(ChatMessage msg);
    public delegate void OnUpdatePvpMoney(int money);
    public delegate void on_RequestPVPShop(vectorInt pvplist, int pvpMoney, int state, int refreshGold, long freshTime);
    /// <summary>
    /// Unlike on_RequestPVPShop it carries the ShopType, so one handler can serve several shops,
    /// and it has no PvP currency argument; freshTime is a long while the counts are int.
    /// </summary>
    public delegate void on_ShopUpdate(ShopType pShopType, vectorInt shopList, int state, int refreshGold, long freshTime);

    /// <summary>
    /// Same payload shape as on_ShopUpdate but a distinct delegate type, so a method group matching
    /// one can still be attached to the other, while the two slots stay separate.
    /// </summary>
    public delegate void on_RequestLostShop(ShopType shoptype, vectorInt pvplist, int state, int refreshGold, long freshTime);
    public delegate void on_UpdateFreeShopCardBagBegin(int cardbagID, int isBegin, int leftTime);
    public delegate void on_SendShopRareitemTrackInfo(vectorShopItemInfos vectorShopItem);
    public delegate void on_BuyItemSuccAck(SBuyItemInfo info, VecItemInfoSimple cardVec);
    public delegate void on_GiveEnergyResult(string account);
    public delegate void on_GetEnergyResult(string account);
    public delegate void on_FriendUpdate(string charaID);
    /// <summary>
    /// Takes a generic List, a reference type, so subscribers receive the very list object the
    /// raiser was given and any change they make is seen by the caller.
    /// </summary>
    public delegate void on_GetPlayerList(System.Collections.Generic.List<PlayerInfo> playerlist);
    public delegate void on_splitComposeCardAck(byte bagID, uint oldSlot, uint newSlot);
    public delegate void on_splitComposeAck(byte bagID, uint oldSlot);
    public delegate void on_FindOpponent();
    public delegate void on_BattleReportUpdate(long ID);
    public delegate void on_GetLeaderboardPlayerList(ELeaderboardType leaderboardType, System.Collections.Generic.List<PlayerInfo> playerlist);
    public delegate void on_GetMailItem(long mailID);
    public delegate void on_DeleteMailOK(long mailID);
    public delegate void on_RecvNewMail(long mailID);
    public delegate void OnGetIslandRewardResult(vectorRewardItems rewardVec);
    public delegate void OnCreateIslandGameOk(vectorItemInfos cardVec);
    public delegate void OnSweepMap(int mapID, vectorRewardItems reward, vectorRewardItems Sreward);
    public delegate void OnSupperSweepMap(int mapID, vectorSweepReward reward, vectorSweepReward Sreward);
    /// <summary>
    /// Shared by onLevelupEquipResult and onEvolveEquipResult, both identifying the source item by
    /// bag ID and unsigned slot together with the equip slot.
    /// </summary>
    public delegate void on_LevelupEquipResult(byte srcbagID, uint srcslot, int equipslot);
    public delegate void on_CommitMission(int missionID);
    public delegate void on_CompleteAchievement(int AchievementID, int RewardID);
    public delegate void on_GetLevelupReward(int level);
    public delegate void on_UpdateCriteriaProgress(CriteriaProgress criteriaProgress);

    public delegate void on_MissionUpdate(SDailyMissionTrackInfo missionTrackInfo);
    public delegate void on_GetDayOnlineReward(int id);
    public delegate void on_linktoCardArray(int DstbagID);
    public delegate void on_GetDayeReward(int dayID);
    public delegate void on_BuyCoinResult(SBuyCoinData buyData);
    public delegate void on_RequestFirstChargeRewardBag(vectorRewardItems vectorItem);

    public delegate void on_GetBossListResult(mapBossInfo bossMap, mapInt64Int64 bossHPMap);
    public delegate void on_GetWorldBoss(SBossInfo bossMap);
    public delegate void on_GetBossLeaderboard(ELeaderboardType leaderboardType, vectorPvPLeaderBoardInfos leadboard, int rank, int bossAttackHP);
    public delegate void on_SubmitExpeditionReq(itemInfoSimple pReward, vectorInt slotVec, string friendAccount);
    public delegate void on_GetExpeditionRewardResult(itemInfoSimple reward);
    public delegate void on_AcceptExpeditionResult(EServerErrorType result);
    /// <summary>
    /// Carries an operation type alongside the task, so a single handler covers every kind of task
    /// change that the enum distinguishes.
    /// </summary>
    public delegate void on_UpdateExpeditionTask(EOpreateType opType, SExpeditionTask taskData);
    public delegate void on_AddExpeditionData(SExpeditionReset expeditionData);
    public delegate void on_LocUpdateExpeditionTask(SExpeditionTask taskData);
    public delegate void on_AgainSelectCardInExpeditionTask(CardInfo pInfo);
    public delegate void on_FriendAgainSelectCardInExpeditionTask(PlayerInfo pInfo);
    public delegate void on_GetMapStarRewardResult(int mapID, int rewardID);

    /// <summary>
    /// Signature for onHide, which HidePanel fires with the flag exactly as passed in.
    /// </summary>
    public delegate void OnHide(bool flag);

    public delegate void on_exploreMineResult(vectorMineHoleSimpleInfo mineIDList);
    public delegate void on_getMineResourcesResutl(long mineID, int itemID, int count);
    public delegate void on_abortMineResult(long mineID);
    public delegate void on_RequestMineHolePvPOpponent(vectoPvPOpponentInfos infoVec);
    /// <summary>
    /// Also reused by onGetServerList, whose raiser pushes a JSON string through this same
    /// single-string signature.
    /// </summary>
    public delegate void on_UserLoginStatus(string status);


    public event voidDelegate onHideSmallArea;
    /// <summary>
    /// Like nearly every raiser here, it checks for a subscriber first because invoking a null
    /// delegate throws NullReferenceException; with no subscriber attached the call does nothing.
    /// </summary>
    public void HideSmallArea()
    {
        if (onHideSmallArea != null)
        {
            onHideSmallArea();
        }
    }

    #region    UI Control event //--* UI control event

    /// <summary>
    /// A plain public delegate field rather than an event, so any code can replace the whole
    /// handler chain with = or invoke it directly; handlers added elsewhere with += are lost if
    /// someone assigns it.
    /// </summary>
    public voidDelegate onCloseDlg;

    public void On_CloseDlg()
    {
        if (onCloseDlg != null)
        {
            onCloseDlg();
        }
    }

    #endregion

    #region     NetWorkEvent //--* network control event

    /// <summary>
    /// Session notifications; as events they can only be subscribed or unsubscribed from outside,
    /// so other code must go through the On_ raisers to fire them.
    /// </summary>
    public event voidDelegate onUserLoginOK;
    public event voidDelegate onConnectServerFailed;
    public event voidDelegate onLogOut;
    public event voidDelegate onNicknameUpdate;
    public event MenuObject.on_UserLoginStatus onUserLoginStatus;
    /// <summary>
    /// Typed with the string signature of on_UserLoginStatus; it receives the server-list JSON from
    /// On_GetServerList, not a status.
    /// </summary>
    public event on_UserLoginStatus onGetServerList;

    /// <summary>
    /// Multicast handlers run in the order they were subscribed; if one throws, the rest are
    /// skipped and the exception reaches the caller of this raiser. The same holds for every raiser
    /// in this class.
    /// </summary>
    public void On_UserLoginOK()
    {
        if (onUserLoginOK != null)
        {
            onUserLoginOK();
        }
    }

    public void On_ConnectServerFailed()
    {
        if (onConnectServerFailed != null)
        {
            onConnectServerFailed();
        }
    }
    /// <summary>
    /// Does nothing while a MainGameUnity instance exists, so this entry point never tears down a
    /// running game scene; only when that instance is null does the full logout run through
    /// On_LogOutGame.
    /// </summary>
    public void On_LogOut()
    {
        if (null != MainGameUnity.instance)
        {
            return;
        }

        On_LogOutGame();
    }
    /// <summary>
    /// Runs in a fixed order: onLogOut subscribers react first, the tutorial camera lock is
    /// released unconditionally, and then the connection-lost popup is shown. The scene change does
    /// not happen here but only once that popup ends and calls onLostConnectionPopup.
    /// </summary>
    public void On_LogOutGame()
    {
        if (onLogOut != null)
        {
            onLogOut();
        }
        CameraTool.SetTutorialLock(false);
        
        // The message key is looked up through StringLoc.Loc; the callback ignores the popup
        // result, so any way of closing the popup leads back to login.
        PanelManagerCtrl.ShowPopup(StringLoc.Loc("tCannotConnectserver"), new PopUpEndEvent(onLostConnectionPopup));
    }
    /// <summary>
    /// Popup completion callback; resets Time.timeScale to 1 only when a MainGameUnity instance is
    /// still present, so a time scale left changed by that instance does not carry over into the
    /// login scene.
    /// </summary>
    void onLostConnectionPopup(PopupEndResult res)
    {
        if (null != MainGameUnity.instance)
        {
            Time.timeScale = 1f;
        }

        // The login scene is requested first and the player data singleton is reset afterwards,
        // both within this same callback.
        UIManager.LoadScene("Menu_Login");
        PlayerInfomation.Instance.Reset();
    }

    public void On_NicknameUpdate()
    {
    }

    #endregion

    /// <summary>
    /// Inventory notifications; onNotifyItemDestroy and onNotifyItemUpdate name the affected slot,
    /// while onBagUpdate and onBagCapacityUpdate carry no payload and only signal a change.
    /// </summary>
    public event voidDelegate onBagCapacityUpdate;
    public event OnNotifyItemDestroy onNotifyItemDestroy;

    public event voidDelegate onBagUpdate;
    public event OnNotifyItemUpdate onNotifyItemUpdate;
    public event MenuObject.voidDelegate onSendCardArrayInfo;

    public void On_BagCapacityUpdate()
    {
        if (onBagCapacityUpdate != null)
        {
            onBagCapacityUpdate();
        }
    }

    /// <summary>
    /// Forwards bag ID and slot as given; an out-of-range slot is passed on unchecked, so handlers
    /// see whatever the caller reports.
    /// </summary>
    public void On_NotifyItemDestroy(byte bagID, int slot)
    {
        if (onNotifyItemDestroy != null)
        {
            onNotifyItemDestroy(bagID, slot);
        }
    }

    /// <summary>
    /// Card-array notifications; only onlinktoCardArray carries data, the destination bag ID.
    /// onGetIslandRewardResult is declared here but fired from the island section by
    /// On_GetIslandRewardResult.
    /// </summary>
    public event MenuObject.on_linktoCardArray onlinktoCardArray;
    public event MenuObject.voidDelegate onUnEquipCardArrayResult;
    public event MenuObject.voidDelegate onselectDefCardArrayResult;
    public event MenuObject.voidDelegate onselectCaptainCardResult;
    public event MenuObject.voidDelegate onselectMaxPowerCardArrayResult;
    public event MenuObject.voidDelegate onUpdateCardArrayInfo;
    public event MenuObject.OnGetIslandRewardResult onGetIslandRewardResult;

    /// <summary>
    /// Braceless form of the same check-then-invoke pattern used throughout.
    /// </summary>
    public void On_SendCardArrayInfo()
    {
        if (onSendCardArrayInfo != null)
            onSendCardArrayInfo();
    }

    /// <summary>
    /// Map and boss notifications; the boss list and leaderboard events deliver their collections
    /// as received, without copying.
    /// </summary>
    public event voidDelegate onUpdateMapStar;
    public event on_GetBossListResult onGetBossListResult;
    public event on_GetWorldBoss onGetWorldBoss;
    public event on_GetBossLeaderboard onGetBossLeaderboard;

    /// <summary>
    /// Passes the destination bag ID straight through to subscribers.
    /// </summary>
    public void On_linktoCardArray(int DstbagID)
    {
        if (onlinktoCardArray != null)
            onlinktoCardArray(DstbagID);
    }
    public void On_UnEquipCardArrayResult()
    {
        if (onUnEquipCardArrayResult != null)
            onUnEquipCardArrayResult();
    }
    public void On_selectDefCardArrayResult()
    {
        if (onselectDefCardArrayResult != null)
            onselectDefCardArrayResult();
    }
    public void On_selectCaptainCardResult()
    {
        if (onselectCaptainCardResult != null)
            onselectCaptainCardResult();
    }

    public void On_selectMaxPowerCardArrayResult()
    {
        if (onselectMaxPowerCardArrayResult != null)
            onselectMaxPowerCardArrayResult();
    }

    /// <summary>
    /// Fires onUpdateCardArrayInfo; the raiser's name ends in Result while the event's name does
    /// not.
    /// </summary>
    public void On_UpdateCardArrayInfoResult()
    {
        if (onUpdateCardArrayInfo != null)
            onUpdateCardArrayInfo();

    }

    public void On_UpdateMapStar()
    {
        if (onUpdateMapStar != null)
            onUpdateMapStar();
    }

    /// <summary>
    /// Declared right beside its raiser; it forwards the map ID and reward ID exactly as the caller
    /// provides them.
    /// </summary>
    public event on_GetMapStarRewardResult onGetMapStarRewardResult;
    public void On_GetMapStarRewardResult(int mapID, int rewardID)
    {
        if (onGetMapStarRewardResult != null)
            onGetMapStarRewardResult(mapID, rewardID);
    }

    /// <summary>
    /// Plain delegate field, unlike the neighbouring events, so outside code may overwrite its
    /// whole handler chain with =.
    /// </summary>
    public voidDelegate onUpdateBossLeftNum;
    public event voidDelegate onUpdateLeftTimeMap;

    public void On_UpdateBossLeftNum()
    {
        if (onUpdateBossLeftNum != null)
            onUpdateBossLeftNum();
    }
    /// <summary>
    /// Passes the boss info map and the HP map as received, so subscribers share those objects with
    /// the caller.
    /// </summary>
    public void On_GetBossListResult(mapBossInfo bossMap, mapInt64Int64 bossHPMap)
    {
        if (onGetBossListResult != null)
            onGetBossListResult(bossMap, bossHPMap);
    }
    public void On_GetWorldBoss(SBossInfo bossMap)
    {
        if (onGetWorldBoss != null)
            onGetWorldBoss(bossMap);
    }

    /// <summary>
    /// Forwards the leaderboard type, the board entries, a rank and an attack HP figure together in
    /// one call, so subscribers get all four at once.
    /// </summary>
    public void On_GetBossLeaderboard(ELeaderboardType leaderboardType, vectorPvPLeaderBoardInfos leadboard, int rank, int bossAttackHP)
    {
        if (onGetBossLeaderboard != null)
            onGetBossLeaderboard(leaderboardType, leadboard, rank, bossAttackHP);
    }

    /// <summary>
    /// Raiser without the On_ prefix; it fires onUpdateLeftTimeMap.
    /// </summary>
    public void UpdateLeftTimeMap()
    {
        if (onUpdateLeftTimeMap != null)
            onUpdateLeftTimeMap();
    }

    public void On_UserLoginStatus(string status)
    {
        if (onUserLoginStatus != null)
        {
            onUserLoginStatus(status);
        }
    }

    /// <summary>
    /// Delivers the server list as a raw JSON string through onGetServerList; parsing is left
    /// entirely to subscribers.
    /// </summary>
    public void On_GetServerList(string json)
    {
        if (onGetServerList != null)
        {
            onGetServerList(json);
        }
    }
    /// <summary>
    /// Resource and progression notifications with no payload; subscribers learn only that the
    /// value changed and must read the new value elsewhere.
    /// </summary>
    public event voidDelegate onMoneyUpdate;
    public event voidDelegate onBossMoneyUpdate;
    public event voidDelegate onEnergyUpdate;
    public event voidDelegate onBossEnergUpdate;
    public event voidDelegate onExpUpdate;
    public event voidDelegate onLevelUp;

    public event voidDelegate OnUpdatePvpLeftNum;

    /// <summary>
    /// onLevelUpSkill and onAutoLevelUpSkill are plain fields that outside code may replace, while
    /// the other skill and card slots nearby are events.
    /// </summary>
    public on_LevelUpSkill onLevelUpSkill;
    public on_AutoLevelUpSkill onAutoLevelUpSkill;
    public event voidDelegate onSkillPointUpdate;
    public event voidDelegate onBuySkillPoint;
    public event voidDelegate onUpdateExpCard;
    public event voidDelegate onUpdateCollection;
    public event voidDelegate onCardEnhanceOK;
    public event voidDelegate onCardEvolveOK;
    public event voidDelegate onBuyItemOK;
    public event OnSellItem onSellItem;

    /// <summary>
    /// Three plain fields of the same on_SwapItem type; each raiser below fires only its own field,
    /// never the other two.
    /// </summary>
    public on_SwapItem onEquipItem;
    public on_SwapItem onUnequipItem;
    public on_SwapItem onSwapItem;

    public voidDelegate onEquipCardSkill;
    public event voidDelegate onUseItemOK;
    public event voidDelegate onUpdateTrainingNum;
    public event voidDelegate onUpdateTicket;
    public event voidDelegate onChargeOK;

    /// <summary>
    /// Carries no amount; it only tells subscribers that money changed.
    /// </summary>
    public void On_MoneyUpdate()
    {
        if (onMoneyUpdate != null)
        {
            onMoneyUpdate();
        }
    }

    public void On_BossMoneyUpdate()
    {
        if (onBossMoneyUpdate != null)
            onBossMoneyUpdate();
    }

    public void On_EnergyUpdate()
    {
        if (onEnergyUpdate != null)
        {
            onEnergyUpdate();
        }
    }
    public void On_BossEnergUpdate()
    {
        if (onBossEnergUpdate != null)
            onBossEnergUpdate();
    }


    public void On_ExpUpdate()
    {
        if (onExpUpdate != null)
        {
            onExpUpdate();
        }
    }

    public void On_LevelUp()
    {
        if (onLevelUp != null)
        {
            onLevelUp();
        }
    }
    /// <summary>
    /// The event is capitalized like a method, OnUpdatePvpLeftNum, and this method is its raiser.
    /// </summary>
    public void On_UpdatePvpLeftNum()
    {
        if (null != OnUpdatePvpLeftNum)
        {
            OnUpdatePvpLeftNum();
        }
    }

    public void On_LevelUpSkill(int skillID)
    {
        if (onLevelUpSkill != null)
        {
            onLevelUpSkill(skillID);
        }
    }

    public void On_AutoLevelUpSkill(int skillID)
    {
        if (onAutoLevelUpSkill != null)
        {
            onAutoLevelUpSkill(skillID);
        }
    }
    public void On_SkillPointUpdate()
    {
        if (onSkillPointUpdate != null)
        {
            onSkillPointUpdate();
        }
    }

    public void On_BuySkillPoint()
    {
        if (onBuySkillPoint != null)
        {
            onBuySkillPoint();
        }
    }


    public void On_EquipCardSkill()
    {
        if (onEquipCardSkill != null)
        {
            onEquipCardSkill();
        }
    }

    public on_LevelUpCardOK onLevelUpCardOK;
    /// <summary>
    /// Forwards the total experience value as given; the raiser does not compute or adjust it.
    /// </summary>
    public void On_LevelUpCardOK(int totalExp)
    {
        if (onLevelUpCardOK != null)
        {
            onLevelUpCardOK(totalExp);
        }
    }

    public void On_UpdateExpCard()
    {
        if (onUpdateExpCard != null)
        {
            onUpdateExpCard();
        }
    }

    public void On_UpdateCollection()
    {
        if (onUpdateCollection != null)
        {
            onUpdateCollection();
        }
    }

    public void On_CardEnhanceOK()
    {
        if (onCardEnhanceOK != null)
        {
            onCardEnhanceOK();
        }
    }

    public void On_CardEvolveOK()
    {
        if (onCardEvolveOK != null)
        {
            onCardEvolveOK();
        }
    }

    public void On_BuyItemOK()
    {
        if (onBuyItemOK != null)
        {
            onBuyItemOK();
        }
    }

    /// <summary>
    /// Forwards the server error type unchanged, so subscribers see the outcome of the sale,
    /// whatever reason the caller reports.
    /// </summary>
    public void On_SellItem(EServerErrorType reason)
    {
        if (onSellItem != null)
        {
            onSellItem(reason);
        }
    }

    public void On_UseItemOK()
    {
        if (onUseItemOK != null)
        {
            onUseItemOK();
        }
    }
    public void On_UpdateTrainingNum()
    {
        if (onUpdateTrainingNum != null)
        {
            onUpdateTrainingNum();
        }
    }

    public void On_UpdateTicket()
    {
        if (onUpdateTicket != null)
        {
            onUpdateTicket();
        }
    }

    public void On_ChargeOK()
    {
        if (onChargeOK != null)
        {
            onChargeOK();
        }
    } 
    
    public void On_BagUpdate()
    {
        if (onBagUpdate != null)
        {
            onBagUpdate();
        }
    }
    /// <summary>
    /// Forwards a single slot index; no bag ID travels with it.
    /// </summary>
    public void On_NotifyItemUpdate(int bagSlot)
    {
        if (onNotifyItemUpdate != null)
        {
            onNotifyItemUpdate(bagSlot);
        }
    }
    public void On_EquipItem(int bagSlot, int equipSlot)
    {
        if (onEquipItem != null)
        {
            onEquipItem(bagSlot, equipSlot);
        }
    }
    public void On_UnequipItem(int bagSlot, int equipSlot)
    {
        if (onUnequipItem != null)
        {
            onUnequipItem(bagSlot, equipSlot);
        }
    }
    /// <summary>
    /// The arguments are named srcSlot and dstSlot here but land in the handler's bagSlot and
    /// equipSlot parameters, in that order.
    /// </summary>
    public void On_SwapItem(int srcSlot, int dstSlot)
    {
        if (onSwapItem != null)
        {
            onSwapItem(srcSlot, dstSlot);
        }
    }
    public event on_MatchEnd onMatchEnd;
    /// <summary>
    /// RewardItemIDList is optional and defaults to null, so callers that omit it hand subscribers
    /// a null list; handlers must check before iterating it.
    /// </summary>
    public void On_MatchEnd(byte WinTeamID, sbyte Flag, int exp, int mapStar, vectorRewardItems RewardItemIDList = null)
    {
        if (onMatchEnd != null)
        {
            onMatchEnd(WinTeamID,Flag, exp,mapStar, RewardItemIDList);
        }
    }

    public event on_ChatResponse onChatResponse;

    public void On_ChatResponse(ChatMessage msg)
    {
        if (null != onChatResponse)
        {
            onChatResponse(msg);
        }
    }


    /// <summary>
    /// The event is named on_UpdatePvpMoney and typed OnUpdatePvpMoney, reversing the naming used
    /// elsewhere; this method raises it with the money value as given.
    /// </summary>
    public event MenuObject.OnUpdatePvpMoney on_UpdatePvpMoney;
    public void On_UpdatePvpMoney(int money)
    {
        if (null != on_UpdatePvpMoney)
        {
            on_UpdatePvpMoney(money);
        }
    }


    public event on_RequestPVPShop onRequestPVPShop;
    /// <summary>
    /// Forwards the item list, PvP currency, state, refresh cost and the long refresh time
    /// unchanged.
    /// </summary>
    public void On_RequestPVPShop(vectorInt pvplist, int pvpMoney, int state, int refreshGold, long freshTime)
    {
        if (onRequestPVPShop != null)
        {
            onRequestPVPShop(pvplist, pvpMoney, state, refreshGold, freshTime);
        }
    }

    public event on_ShopUpdate onShopUpdate;
    /// <summary>
    /// General shop refresh; pShopType lets a single handler tell shops apart.
    /// </summary>
    public void On_ShopUpdate(ShopType pShopType, vectorInt shopList, int state, int refreshGold, long freshTime)
    {
        if (onShopUpdate != null)
        {
            onShopUpdate(pShopType, shopList, state, refreshGold, freshTime);
        }
    }

    public event voidDelegate onBuyArenaShopItem;
    public void On_BuyArenaShopItem()
    {
        if (onBuyArenaShopItem != null)
        {
            onBuyArenaShopItem();
        }

    }


    public event on_RequestLostShop onRequestLostShop;
    /// <summary>
    /// Same argument shape as On_ShopUpdate but a separate event, so subscribers of one never
    /// receive the other.
    /// </summary>
    public void On_RequestLostShop(ShopType shoptype, vectorInt shopList, int state, int refreshGold, long freshTime)
    {
        if (onRequestLostShop != null)
        {
            onRequestLostShop(shoptype, shopList, state, refreshGold, freshTime);
        }
    }

    public event voidDelegate onUpdateLostIslandMoney;
    public void On_UpdateLostIslandMoney()
    {
        if (onUpdateLostIslandMoney != null)
        {
            onUpdateLostIslandMoney();
        }

    }

    public event voidDelegate onBuyLostIslandShopItem;
    public void On_BuyLostIslandShopItem()
    {
        if (onBuyLostIslandShopItem != null)
        {
            onBuyLostIslandShopItem();
        }

    }

    public event voidDelegate onUpdateFreeDrawCount;
    public event on_UpdateFreeShopCardBagBegin onUpdateFreeShopCardBagBegin;
    public void On_UpdateFreeDrawCount()
    {
        if (onUpdateFreeDrawCount != null)
        {
            onUpdateFreeDrawCount();
        }

    }
    /// <summary>
    /// isBegin is an int rather than a bool, and it is forwarded with the card bag ID and leftTime
    /// as received.
    /// </summary>
    public void On_UpdateFreeShopCardBagBegin(int cardbagID, int isBegin, int leftTime)
    {
        if (onUpdateFreeShopCardBagBegin != null)
        {
            onUpdateFreeShopCardBagBegin(cardbagID, isBegin, leftTime);
        }

    }

    public event on_SendShopRareitemTrackInfo onSendShopRareitemTrackInfo;
    public void On_SendShopRareitemTrackInfo(vectorShopItemInfos vectorShopItem)
    {
        if (onSendShopRareitemTrackInfo != null)
        {
            onSendShopRareitemTrackInfo(vectorShopItem);
        }

    }

    public event on_BuyItemSuccAck onBuyItemSuccAck;
    /// <summary>
    /// Delivers both the purchase info and the list of received items to every subscriber in one
    /// call.
    /// </summary>
    public void On_BuyItemSuccAck(SBuyItemInfo info, VecItemInfoSimple cardVec)
    {
        if (onBuyItemSuccAck != null)
        {
            onBuyItemSuccAck(info, cardVec);
        }
    }

    /// <summary>
    /// Reward notifications held as plain delegate fields rather than events, so any of them can be
    /// reassigned from outside.
    /// </summary>
    public on_GetDayOnlineReward onGetDayOnlineReward;
    public voidDelegate onUpdateDayOnlineReward;
    public voidDelegate onSendLevelupReward;
    public on_GetLevelupReward onGetLevelupReward;
    public voidDelegate onSendDailyReward;
    public on_GetDayeReward onGetDayReward;
    public void On_GetDayOnlineReward(int id)
    {
        if (onGetDayOnlineReward != null)
        {
            onGetDayOnlineReward(id);
        }
    }

    public void On_UpdateDayOnlineReward()
    {
        if (onUpdateDayOnlineReward != null)
        {
            onUpdateDayOnlineReward();
        }
    }

    public void On_SendLevelupReward()
    {
        if (onSendLevelupReward != null)
        {
            onSendLevelupReward();
        }
    }

    public void On_GetLevelupReward(int level)
    {
        if (onGetLevelupReward != null)
        {
            onGetLevelupReward(level);
        }
    }

    public void On_SendDailyReward()
    {
        if (onSendDailyReward != null)
        {
            onSendDailyReward();
        }
    }

    /// <summary>
    /// The method is spelled On_GetDayeReward and fires the field onGetDayReward.
    /// </summary>
    public void On_GetDayeReward(int dayID)
    {
        if (onGetDayReward != null)
        {
            onGetDayReward(dayID);
        }
    }

    //--*friend
    public event MenuObject.voidDelegate onFriendOperate;
    /// <summary>
    /// onAddFriend, onRemoveFriend, onRemoveApplicant and onFriendCooldownUpdate share
    /// on_FriendUpdate and receive a single account string; the rest carry no payload.
    /// </summary>
    public event voidDelegate onUpdateFriendPoint;
    public event on_GiveEnergyResult onGiveEnergyResult;
    public event on_GetEnergyResult onGetEnergyResult;
    public event voidDelegate onGiveAllEnergyResult;
    public event voidDelegate onGetAllEnergyResult;
    public event on_GetPlayerList onGetRandomFriendList;
    public event voidDelegate onInitFriendRelationData;
    public event on_FriendUpdate onAddFriend;
    public event on_FriendUpdate onRemoveFriend;
    public event voidDelegate onUpdateFriend;
    public event on_FriendUpdate onRemoveApplicant;
    public event on_FriendUpdate onFriendCooldownUpdate;

    public void On_FriendOperate()
    {
        if (onFriendOperate != null)
        {
            onFriendOperate();
        }
    }

    public void On_UpdateFriendPoint()
    {
        if (onUpdateFriendPoint != null)
        {
            onUpdateFriendPoint();
        }
    }

    public void On_GiveEnergyResult(string account)
    {
        if (onGiveEnergyResult != null)
        {
            onGiveEnergyResult(account);
        }
    }

    public void On_GetEnergyResult(string account)
    {
        if (onGetEnergyResult != null)
        {
            onGetEnergyResult(account);
        }
    }

    public void On_GiveAllEnergyResult()
    {
        if (onGiveAllEnergyResult != null)
        {
            onGiveAllEnergyResult();
        }
    }

    public void On_GetAllEnergyResult()
    {
        if (onGetAllEnergyResult != null)
        {
            onGetAllEnergyResult();
        }
    }

    /// <summary>
    /// Passes the list object itself, so a handler that modifies it changes the caller's list too.
    /// </summary>
    public void On_GetRandomFriendList(System.Collections.Generic.List<PlayerInfo> playerlist)
    {
        if (onGetRandomFriendList != null)
        {
            onGetRandomFriendList(playerlist);
        }
    }

    /// <summary>
    /// Raiser without the On_ prefix that fires onInitFriendRelationData.
    /// </summary>
    public void InitFriendRelationData()
    {
        if (onInitFriendRelationData != null)
        {
            onInitFriendRelationData();
        }
    }


    public void On_AddFriend(string account)
    {
        if (onAddFriend != null)
        {
            onAddFriend(account);
        }
    }

    public void On_RemoveFriend(string account)
    {
        if (onRemoveFriend != null)
        {
            onRemoveFriend(account);
        }
    }

    public void On_UpdateFriend()
    {
        if (onUpdateFriend != null)
        {
            onUpdateFriend();
        }
    }

    public void On_RemoveApplicant(string account)
    {
        if (onRemoveApplicant != null)
        {
            onRemoveApplicant(account);
        }
    }

    public void On_FriendCooldownUpdate(string account)
    {
        if (onFriendCooldownUpdate != null)
        {
            onFriendCooldownUpdate(account);
        }
    }


    //--* For Mission
    public MenuObject.on_MissionUpdate onMissionUpdate;
    /// <summary>
    /// Mission and achievement slots mix plain fields, such as onMissionUpdate and onCommitMission,
    /// with events such as this one.
    /// </summary>
    public event MenuObject.voidDelegate onSendMissionList;
    public MenuObject.on_CommitMission onCommitMission;
    public event MenuObject.voidDelegate onCloseGiftHome;
    public MenuObject.on_CompleteAchievement onCompleteAchievement;
    public MenuObject.on_UpdateCriteriaProgress onUpdateCriteriaProgress;

    /// <summary>
    /// Split and compose acknowledgements use unsigned slot indices, unlike the int slots of the
    /// bag notifications.
    /// </summary>
    public event MenuObject.on_splitComposeCardAck onsplitComposeCardAck;
    public event MenuObject.on_splitComposeAck onsplitComposeAck;

    public event MenuObject.voidDelegate onSoulUpdate;
    public event MenuObject.voidDelegate onUpdatePVENum;
    public event MenuObject.voidDelegate onUpdateMonthCardLeftDay;

    /// <summary>
    /// Fires onPutOnEquipmentResult, which is declared just below; C# allows a member to be used
    /// before its declaration.
    /// </summary>
    public void On_PutOnEquipmentResult()
    {
        if (null != onPutOnEquipmentResult)
        {
            onPutOnEquipmentResult();
        }
    }

    /// <summary>
    /// Equipment results held as plain fields; onLevelupEquipResult and onEvolveEquipResult share
    /// one signature.
    /// </summary>
    public MenuObject.voidDelegate onPutOnEquipmentResult;
    public MenuObject.voidDelegate onRequestAutoEquipResult;
    public MenuObject.voidDelegate onUninstallEquipOk;
    public on_LevelupEquipResult onLevelupEquipResult;
    public on_LevelupEquipResult onEvolveEquipResult;
    /// <summary>
    /// OnNoEnoughCoin and OnNoEnoughGold are delegate fields despite method-like names;
    /// On_NoEnoughCoin and On_NoEnoughGold raise them.
    /// </summary>
    public voidDelegate OnNoEnoughCoin;
    public voidDelegate OnNoEnoughGold;

    public void On_RequestAutoEquipResult()
    {
        if (null != onRequestAutoEquipResult)
        {
            onRequestAutoEquipResult();
        }
    }
    public void On_UninstallEquipOk()
    {
        if (onUninstallEquipOk != null)
        {
            onUninstallEquipOk();
        }

    }

    /// <summary>
    /// Forwards bag ID, unsigned slot and equip slot unchanged.
    /// </summary>
    public void On_LevelupEquipResult(byte srcbagID, uint srcslot, int equipslot)
    {
        if (onLevelupEquipResult != null)
        {
            onLevelupEquipResult(srcbagID, srcslot, equipslot);

        }
    }

    public void On_EvolveEquipResult(byte srcbagID, uint srcslot, int equipslot)
    {
        if (onEvolveEquipResult != null)
        {
            onEvolveEquipResult(srcbagID, srcslot, equipslot);

        }
    }
    public void On_NoEnoughCoin()
    {
        if (OnNoEnoughCoin != null)
        {
            OnNoEnoughCoin();
        }
    }

    public void On_NoEnoughGold()
    {
        if (OnNoEnoughGold != null)
        {
            OnNoEnoughGold();
        }
    }

    public void On_MissionUpdate(SDailyMissionTrackInfo missionTrackInfo)
    {
        if (onMissionUpdate != null)
        {
            onMissionUpdate(missionTrackInfo);
        }
    }

    public void On_SendMissionList()

    {
        if (null != onSendMissionList)
        {
            onSendMissionList();
        }
    }

    public void On_CommitMission(int missionID)
    {
        if (onCommitMission != null)
        {
            onCommitMission(missionID);
        }
    }

    public void On_CloseGiftHome()
    {
        if (null != onCloseGiftHome)
        {
            onCloseGiftHome();
        }
    }

    public void On_CompleteAchievement(int AchievementID, int RewardID)
    {
        if (onCompleteAchievement != null)
        {
            onCompleteAchievement(AchievementID, RewardID);
        }
    }
    /// <summary>
    /// The method is named On_CriteriaProgress and fires the field onUpdateCriteriaProgress.
    /// </summary>
    public void On_CriteriaProgress(CriteriaProgress criteriaProgress)
    {
        if (onUpdateCriteriaProgress != null)
        {
            onUpdateCriteriaProgress(criteriaProgress);
        }
    }

    /// <summary>
    /// Forwards the bag ID together with both the old and the new slot as the caller provides them.
    /// </summary>
    public void On_splitComposeCardAck(byte bagID, uint oldSlot, uint newSlot)
    {
        if (onsplitComposeCardAck != null)
        {
            onsplitComposeCardAck(bagID, oldSlot, newSlot);
        }
    }

    public void On_splitComposeAck(byte bagID, uint oldSlot)
    {
        if (onsplitComposeAck != null)
        {
            onsplitComposeAck(bagID, oldSlot);
        }
    }

    public void On_SoulUpdate()
    {
        if (onSoulUpdate != null)
        {
            onSoulUpdate();
        }
    }

    /// <summary>
    /// Raiser without the On_ prefix; it fires onUpdatePVENum.
    /// </summary>
    public void UpdatePVENum()
    {
        if (onUpdatePVENum != null)
        {
            onUpdatePVENum();
        }
    }

    public void On_UpdateMonthCardLeftDay()
    {
        if (onUpdateMonthCardLeftDay != null)
        {
            onUpdateMonthCardLeftDay();
        }
    }

    /// <summary>
    /// Plain field paired with the AutoCard raiser just below, so it too can be replaced with =
    /// from outside.
    /// </summary>
    public voidDelegate onAutoCard;
    public void AutoCard()
    {
        if (onAutoCard != null)
        {
            onAutoCard();
        }
    }

    //--*PVP
    public event voidDelegate onRequestPvPRankResult;
    /// <summary>
    /// PvP notifications; only onFindOpponent, onNewAttackBattleReport and onGetLeaderboardList use
    /// non-default signatures.
    /// </summary>
    public event voidDelegate onCreatePVPRoom;
    public event on_FindOpponent onFindOpponent;
    public event voidDelegate onRequestPvPOpponentFailed;
    public event voidDelegate onSkipPvPCooldown;
    public event voidDelegate onUpdatePvpLeftTime;
    public event voidDelegate onAttackBattleReportUpdate;
    /// <summary>
    /// Carries the new report's long ID, while the attack and defence report update events carry
    /// nothing.
    /// </summary>
    public event MenuObject.on_BattleReportUpdate onNewAttackBattleReport;
    public event voidDelegate onDefenceBattleReportUpdate;

    public event MenuObject.on_GetLeaderboardPlayerList onGetLeaderboardList;

    public void On_RequestPvPRankResult()
    {
        if (onRequestPvPRankResult != null)
        {
            onRequestPvPRankResult();
        }
    }

    public void On_CreatePVPRoom()
    {
        if (onCreatePVPRoom != null)
        {
            onCreatePVPRoom();
        }
    }

    public void On_FindOpponent()
    {
        if (onFindOpponent != null)
        {
            onFindOpponent();
        }
    }

    public void On_RequestPvPOpponentFailed()
    {
        if (onRequestPvPOpponentFailed != null)
        {
            onRequestPvPOpponentFailed();
        }
    }

    public void On_SkipPvPCooldown()
    {
        if (onSkipPvPCooldown != null)
        {
            onSkipPvPCooldown();
        }
    }

    public void On_UpdatePvpLeftTime()
    {
        if (onUpdatePvpLeftTime != null)
        {
            onUpdatePvpLeftTime();
        }
    }

    public void On_AttackBattleReportUpdate()
    {
        if (onAttackBattleReportUpdate != null)
        {
            onAttackBattleReportUpdate();
        }
    }

    public void On_NewAttackBattleReport(long ID)
    {
        if (onNewAttackBattleReport != null)
        {
            onNewAttackBattleReport(ID);
        }
    }

    public void On_DefenceBattleReportUpdate()
    {
        if (onDefenceBattleReportUpdate != null)
        {
            onDefenceBattleReportUpdate();
        }
    }

    /// <summary>
    /// Forwards the leaderboard type with the player list so one subscriber can serve several
    /// boards.
    /// </summary>
    public void On_GetLeaderboardList(ELeaderboardType leaderboardType, System.Collections.Generic.List<PlayerInfo> playerlist)
    {
        if (null != onGetLeaderboardList)
        {
            onGetLeaderboardList(leaderboardType, playerlist);
        }
    }

    //--* Event
    public event voidDelegate onTouchStoneShowPopUp;
    /// <summary>
    /// Popup notifications with no payload.
    /// </summary>
    public event voidDelegate onPVEStartShowPopUp;
    public event voidDelegate onPVEMaxCountShowPopUp;
    public event voidDelegate onPVPShowPopUp;
    public event voidDelegate onPVEPurgeStartShowPopUp;

    public void On_TouchStoneShowPopUp()
    {
        if (onTouchStoneShowPopUp != null)
        {
            onTouchStoneShowPopUp();
        }
    }

    public void On_PVEStartShowPopUp()
    {
        if (onPVEStartShowPopUp != null)
        {
            onPVEStartShowPopUp();
        }
    }

    public void On_PVEMaxCountShowPopUp()
    {
        if (onPVEMaxCountShowPopUp != null)
        {
            onPVEMaxCountShowPopUp();
        }
    }

    public void On_PVPShowPopUp()
    {
        if (onPVPShowPopUp != null)
        {
            onPVPShowPopUp();
        }
    }

    public void On_PVEPurgeStartShowPopUp()
    {
        if (onPVEPurgeStartShowPopUp != null)
        {
            onPVEPurgeStartShowPopUp();
        }
    }

    #region << for Pmail >>
    /// <summary>
    /// Mail notifications; the first three carry a long mail ID, the rest carry nothing.
    /// </summary>
    public event MenuObject.on_GetMailItem onGetMailItem;
    public event MenuObject.on_DeleteMailOK onDeleteMailOK;
    public event MenuObject.on_RecvNewMail onRecvNewMail;
    public event MenuObject.voidDelegate onSendMail;
    public event MenuObject.voidDelegate onMailUpdate;
    public event MenuObject.voidDelegate onOpenMail;

    public void On_GetMailItem(long mailID)
    {
        if (onGetMailItem != null)
        {
            onGetMailItem(mailID);
        }
    }

    public void On_DeleteMailOK(long mailID)
    {
        if (onDeleteMailOK != null)
        {
            onDeleteMailOK(mailID);
        }
    }

    public void On_RecvNewMail(long mailID)
    {
        if (onRecvNewMail != null)
        {
            onRecvNewMail(mailID);
        }
    }

    /// <summary>
    /// Fires onSendMail; the raiser's name adds OK, the event's name does not.
    /// </summary>
    public void On_SendMailOK()
    {
        if (onSendMail != null)
        {
            onSendMail();
        }
    }

    public void On_MailUpdate()
    {
        if (onMailUpdate != null)
        {
            onMailUpdate();
        }
    }

    public void On_OpenMail()
    {
        if (onOpenMail != null)
        {
            onOpenMail();
        }
    }

    #endregion

    #region << for island >>

    //--* about Island

    public void On_GetIslandRewardResult(vectorRewardItems rewardVec)
    {
        // Fires onGetIslandRewardResult, which is declared with the card-array events earlier in
        // the class.
        if (onGetIslandRewardResult != null)
        {
            onGetIslandRewardResult(rewardVec);
        }
    }

    public event MenuObject.voidDelegate onSendLostIslandData;
    public void On_SendLostIslandData()
    {
        if (onSendLostIslandData != null)
        {
            onSendLostIslandData();

        }
    }
    public event voidDelegate onStartIslandGameResult;
    public void On_StartIslandGameResult()
    {
        if (onStartIslandGameResult != null)
        {
            onStartIslandGameResult();
        }
    }
    public event OnCreateIslandGameOk onCreateIslandGameOk;
    public void On_CreateIslandGameOk(vectorItemInfos cardVec)
    {
        if (onCreateIslandGameOk != null)
        {
            onCreateIslandGameOk(cardVec);
        }
    }

    /// <summary>
    /// Fires onResetLostIslandResultOK, declared just after this method.
    /// </summary>
    public void On_ResetLostIslandResultOK()
    {
        if (onResetLostIslandResultOK != null)
        {
            onResetLostIslandResultOK();
        }
    }

    public event voidDelegate onResetLostIslandResultOK;
    public event voidDelegate onUpdateTodayHot;

    public void On_UpdateTodayHot()
    {
        if (onUpdateTodayHot != null)
        {
            onUpdateTodayHot();
        }
    }

    /// <summary>
    /// Sweep results carry the map ID with two reward lists, forwarded as received.
    /// </summary>
    public event OnSweepMap onSweepMap;
    public event OnSupperSweepMap onSupperSweepMap;
    public void On_SweepMap(int mapID, vectorRewardItems reward, vectorRewardItems Sreward)
    {
        if (onSweepMap != null)
        {
            onSweepMap(mapID, reward, Sreward);
        }
    }

    /// <summary>
    /// Uses vectorSweepReward for both reward lists, whereas On_SweepMap uses vectorRewardItems.
    /// </summary>
    public void On_SupperSweepMap(int mapID, vectorSweepReward reward, vectorSweepReward Sreward)
    {
        if (onSupperSweepMap != null)
        {
            onSupperSweepMap(mapID, reward, Sreward);
        }
    }


    public event voidDelegate onUpdateVIPinfo;

    public void On_UpdateVIPinfo()
    {
        if (onUpdateVIPinfo != null)
        {
            onUpdateVIPinfo();
        }
    }

    #region << fot first charge >>


    /// <summary>
    /// First-charge and coin-purchase notifications.
    /// </summary>
    public event on_BuyCoinResult onBuyCoinResult;
    public event on_RequestFirstChargeRewardBag onRequestFirstChargeRewardBag;
    public event voidDelegate onGetFirstChargeRewardBagResult;

    public void On_BuyCoinResult(SBuyCoinData buyData)
    {
        if (null != onBuyCoinResult)
        {
            onBuyCoinResult(buyData);
        }
    }

    /// <summary>
    /// Raiser without the On_ prefix that fires onRequestFirstChargeRewardBag with the reward list
    /// as given.
    /// </summary>
    public void RequestFirstChargeRewardBag(vectorRewardItems vectorItem)
    {
        if (null != onRequestFirstChargeRewardBag)
        {
            onRequestFirstChargeRewardBag(vectorItem);
        }
    }

    public void On_GetFirstChargeRewardBagResult()
    {
        if (null != onGetFirstChargeRewardBagResult)
        {
            onGetFirstChargeRewardBagResult();
        }
    }

    #endregion
    #region << for voyage >>

    /// <summary>
    /// Expedition notifications; several carry task or reward objects that subscribers receive by
    /// reference from the caller.
    /// </summary>
    public event on_SubmitExpeditionReq onSubmitExpeditionReq;
    public event voidDelegate onSubmitExpeditionOk;
    public event on_GetExpeditionRewardResult onGetExpeditionRewardResult;
    public event on_AcceptExpeditionResult onAcceptExpeditionResult;

    public event on_UpdateExpeditionTask onUpdateExpeditionTask;
    /// <summary>
    /// Named onUpdateExpeditionData but typed on_AddExpeditionData; On_UpdateExpeditionData raises
    /// it.
    /// </summary>
    public event on_AddExpeditionData onUpdateExpeditionData;
    public event voidDelegate onUpdateExpeditionStarNum;
    public event on_LocUpdateExpeditionTask onLocUpdateExpeditionTask;
    public event OnHide onHide;
    public event on_AgainSelectCardInExpeditionTask onAgainSelectCardInExpeditionTask;

    public event voidDelegate onAutoCalExpeditionEndTime;
    public event on_FriendAgainSelectCardInExpeditionTask onFriendAgainSelectCardInExpeditionTask;


    public void On_SubmitExpeditionReq(itemInfoSimple pReward, vectorInt slotVec, string friendAccount)
    {
        if (null != onSubmitExpeditionReq)
        {
            onSubmitExpeditionReq(pReward, slotVec, friendAccount);
        }
    }

    public void On_SubmitExpeditionOk()
    {
        if (null != onSubmitExpeditionOk)
        {
            onSubmitExpeditionOk();
        }
    }


    public void On_GetExpeditionRewardResult(itemInfoSimple reward)
    {
        if (null != onGetExpeditionRewardResult)
        {
            onGetExpeditionRewardResult(reward);
        }
    }

    public void On_AcceptExpeditionResult(EServerErrorType result)
    {
        if (null != onAcceptExpeditionResult)
        {
            onAcceptExpeditionResult(result);
        }
    }

    public void On_UpdateExpeditionTask(EOpreateType opType, SExpeditionTask taskData)
    {
        if (null != onUpdateExpeditionTask)
        {
            onUpdateExpeditionTask(opType, taskData);
        }
    }

    public void On_UpdateExpeditionData(SExpeditionReset expeditionData)
    {
        if (null != onUpdateExpeditionData)
        {
            onUpdateExpeditionData(expeditionData);
        }
    }


    public void On_UpdateExpeditionStarNum()
    {
        if (null != onUpdateExpeditionStarNum)
        {
            onUpdateExpeditionStarNum();
        }
    }
    public void On_LocUpdateExpeditionTask(SExpeditionTask taskData)
    {
        if (null != onLocUpdateExpeditionTask)
        {
            onLocUpdateExpeditionTask(taskData);
        }
    }

    /// <summary>
    /// Fires onHide with the flag as given; the raiser and the event have unrelated names.
    /// </summary>
    public void HidePanel(bool flag)
    {
        if (null != onHide)
        {
            onHide(flag);
        }
    }


    /// <summary>
    /// Raiser without the On_ prefix that fires onAgainSelectCardInExpeditionTask with the card
    /// info unchanged.
    /// </summary>
    public void AgainSelectCardInExpeditionTask(CardInfo pInfo)
    {
        if (null != onAgainSelectCardInExpeditionTask)
        {
            onAgainSelectCardInExpeditionTask(pInfo);
        }
    }


    public void On_AutoCalExpeditionEndTime()
    {
        if (onAutoCalExpeditionEndTime != null)
        {
            onAutoCalExpeditionEndTime();
        }
    }

    public void On_FriendAgainSelectCardInExpeditionTask(PlayerInfo pInfo)
    {
        if (null != onFriendAgainSelectCardInExpeditionTask)
        {
            onFriendAgainSelectCardInExpeditionTask(pInfo);
        }
    }
    #endregion
    #region << for mineHole >>

    /// <summary>
    /// Mine-hole notifications; event and raiser names keep their own spellings, such as Resutl, so
    /// subscribers must match them exactly.
    /// </summary>
    public event on_exploreMineResult onexploreMineResult;
    public event on_getMineResourcesResutl ongetMineResourcesResutl;
    public event on_abortMineResult onAbortMineResult;
    public event voidDelegate onRecvNewMineInvite;
    public event voidDelegate onsendServerMineHoleList;
    public event on_RequestMineHolePvPOpponent onRequestMineHolePvPOpponent;
    public event voidDelegate onCreateMineHolePvPGameOk;
    public event voidDelegate onupdateMineHoleManageInfo;

    public void On_exploreMineResult(vectorMineHoleSimpleInfo mineIDList)
    {
        if (null != onexploreMineResult)
        {
            onexploreMineResult(mineIDList);
        }
    }

    public void On_getMineResourcesResutl(long mineID, int itemID, int count)
    {
        if (null != ongetMineResourcesResutl)
        {
            ongetMineResourcesResutl(mineID, itemID, count);
        }
    }

    public void On_abortMineResult(long mineID)
    {
        if (null != onAbortMineResult)
        {
            onAbortMineResult(mineID);
        }
    }

    public void On_RecvNewMineInvite()
    {
        if (null != onRecvNewMineInvite)
        {
            onRecvNewMineInvite();
        }
    }

    public void On_sendServerMineHoleList()
    {
        if (null != onsendServerMineHoleList)
        {
            onsendServerMineHoleList();
        }
    }

    public void On_RequestMineHolePvPOpponent(vectoPvPOpponentInfos infoVec)
    {
        if (null != onRequestMineHolePvPOpponent)
        {
            onRequestMineHolePvPOpponent(infoVec);
        }
    }

    public void On_CreateMineHolePvPGameOk()
    {
        if (null != onCreateMineHolePvPGameOk)
        {
            onCreateMineHolePvPGameOk();
        }
    }

    public void On_updateMineHoleManageInfo()
    {
        if (null != onupdateMineHoleManageInfo)
        {
            onupdateMineHoleManageInfo();
        }
    }

    #endregion

    #endregion

    /// <summary>
    /// Static reference assigned in Awake; it stays null until some MenuObject has awakened, and if
    /// several awaken, the most recent one is kept.
    /// </summary>
    public static MenuObject Instance = null;
    /// <summary>
    /// Unity runs all Awake calls of a loaded scene before any Start, so components can look up
    /// Instance from their own Start.
    /// </summary>
    void Awake()
    {
        Instance = this;
        // Resets time to normal speed whenever a MenuObject awakens, whatever value the previous
        // scene left in Time.timeScale.
        Time.timeScale = (1);
    }

}
