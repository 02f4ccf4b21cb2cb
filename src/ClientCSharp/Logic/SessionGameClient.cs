/*
 * Turns server replies and pushes into client state and UI updates through
 * ProtocolGame_ICallbackReceiver callbacks. A common pattern is to log, hide the wait indicator,
 * then on OPERATE_SUCCESS write into the PlayerInfomation singleton and call a MenuObject hook,
 * and otherwise show the localized error text from EServerErrorTypeLoc. Some handlers send
 * follow-up requests through CS_Main.Instance.g_commModule. Those chain token, login and account
 * creation, and after the account details arrive they send a burst of data requests. Bag ids
 * received in On_SendBagInfo are stored in static GameEnum fields, and the item, capacity and
 * destroy handlers compare against them later. Many callbacks only log or have empty bodies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
namespace ClientCSharp.Logic
{
    /// <summary>
    /// Holds no instance fields. Everything it writes lives in the PlayerInfomation singleton,
    /// static GameEnum fields, TempData.GlobalDatas and the static RecoverFightCall hook, so any
    /// instance behaves the same as any other.
    /// </summary>
    class SessionGameClient : ProtocolGame_ICallbackReceiver
    {
        /// <summary>
        /// Static recovery hook shared by every instance. On_UserNeedRecoverFightResult calls it
        /// only when the server reports a fight to recover and something has assigned it. While it
        /// stays null, a recovery notice does nothing on the client.
        /// </summary>
        static public reconnectSucessDelegate RecoverFightCall = null;
        public SessionGameClient()
        {
        }

        /// <summary>
        /// Parameterless signature used by RecoverFightCall. It carries no data, so it only signals
        /// that recovery should begin.
        /// </summary>
        public delegate void reconnectSucessDelegate();

        /// <summary>
        /// Joins the three ItemGuid parts with hyphens in world, game, serial order, each via
        /// Convert.ToString with no padding. For example, worldID 3, gameID 7, serialID 42 gives
        /// 3-7-42. The parts can only be split back apart at the hyphens, not by position.
        /// </summary>
        public string ConvertGuidToString(ItemGuid guid)
        {
            string str = Convert.ToString(guid.worldID) + "-" + Convert.ToString(guid.gameID) + "-" + Convert.ToString(guid.serialID);
            return str;
        }
        /// <summary>
        /// Treats data as a count of seconds after the Unix epoch. The epoch is converted to local
        /// time first, the seconds are added, and the result is formatted with the current
        /// culture's default DateTime pattern. For data = 90, the result is the local epoch instant
        /// plus 90 seconds. The UTC offset comes from the local time zone at the epoch instant, not
        /// at the target time.
        /// </summary>
        public string ConvertTimeToString(long data)
        {
            DateTime dateTime = DateTime.MinValue;
            dateTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)).AddSeconds(data);
            return dateTime.ToString();
        }


        //Item & Card 

        public void On_BuyItemResult(EServerErrorType reason)
        {
            // The wait indicator is hidden before the branch, so it disappears whichever outcome
            // runs. Success calls the shop OK hook and plays the success sound. The two currency
            // shortages each get their own MenuObject prompt with no generic popup. Every other
            // code plays the failure sound and shows the localized error text.
            LogManager.Log_Debug(string.Format("On_BuyItemResult {0}",reason.GetString()));
            PanelManagerCtrl.HideWait();
            if(reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                // Written at error level even on the success path, so it appears in error-only
                // logs.
                Debug.LogError("Into Shop");
                MenuObject.Instance.On_BuyItemOK();
                SoundManager.Instance.uiSounds.Play("UI_Success",SoundManager.Instance.gameObject);
            }
            else if (reason.Get() == EServerError.BAG_MONEY_WOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughCoin();
            }
            else if (reason.Get() == EServerError.BAG_MONEY_GOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughGold();
            }
            else
            {
                SoundManager.Instance.uiSounds.Play("MW-SFX-UI-Failure", SoundManager.Instance.gameObject);
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
        }

        /// <summary>
        /// Only shows the localized reason. It does not call HideWait and changes no bag state.
        /// </summary>
        public void On_SwapItemFailed(EServerErrorType reason)
        {
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
        }

        /// <summary>
        /// Only logs the skill id. The bag and slot arguments are not stored anywhere.
        /// </summary>
        public void On_SkillCooldownNotiry(byte bagID, uint slot, int skillID)
        {
            LogManager.Log_Debug(string.Format("On_SkillCooldownNotiry {0}",skillID));
        }

        /// <summary>
        /// Hides the wait indicator and shows a popup only for a failure code. A success changes no
        /// client state here, so cooldownTime is not recorded by this handler.
        /// </summary>
        public void On_SpeedUpSkillCooldownResult(EServerErrorType result, byte srcbagID, uint srcslot, int skillID, ESkillSpeedUpType speedUpType, Int64 cooldownTime)
        {
            LogManager.Log_Debug(string.Format("On_SpeedUpSkillCooldownResult {0}",result.GetString()));
            PanelManagerCtrl.HideWait();
            if(result.Get() != EServerError.OPERATE_SUCCESS)
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
                return;
            }
        }

        public void On_UpdateSkillTrainNum(int num)
        {
        }

        /// <summary>
        /// Logs the count only and stores nothing.
        /// </summary>
        public void On_UpdateSkillCooldownNum(int num)
        {
            LogManager.Log_Debug(string.Format("On_UpdateSkillCooldownNum {0}",num));
        }

        /// <summary>
        /// The card collection handlers in this group only log a count or an id. None of them keeps
        /// the collection data on the client.
        /// </summary>
        public void On_UpdateCardSetCollectInfoMap(CardSetCollectInfoMap cardsetInfos)
        {
            LogManager.Log_Debug(string.Format("On_UpdateCardSetCollectInfoMap {0}",cardsetInfos.Count));
        }

        public void On_UpdateCardSetCollectInfo(SCardSetCollectInfo cardsetInfo)
        {
            LogManager.Log_Debug(string.Format("On_UpdateCardSetCollectInfo {0}",cardsetInfo.ID));
        }

        public void On_UpdateCardCollectInfoMap(CardCollectInfoMap cardInfos)
        {
            LogManager.Log_Debug(string.Format("On_UpdateCardCollectInfoMap {0}",cardInfos.Count));
        }

        public void On_UpdateCardCollectInfo(SCardCollectInfo cardInfo)
        {
            LogManager.Log_Debug(string.Format("On_UpdateCardCollectInfo {0}",cardInfo.ID));
        }

        /// <summary>
        /// The popup is shown for every result, success included, because the success branch has no
        /// statements.
        /// </summary>
        public void On_GetCardSetRewardResult(int ID, EServerErrorType reason)
        {
            PanelManagerCtrl.HideWait();
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
            }

        }

        /// <summary>
        /// Both branches show the same localized popup. They differ only in that the failure branch
        /// also hides the wait indicator.
        /// </summary>
        public void On_UseItemResult(int ItemID, EServerErrorType reason)
        {
            LogManager.Log_Debug(string.Format("On_UseItemResult {0}",reason.GetString()));
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason), null);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason), null);
                PanelManagerCtrl.HideWait();
            }
        }

        public void On_UpdateBossRevengeScore(uint bossRevengeScore)
        {
        }

        public void On_InviteFriendCodeResult(EServerErrorType result, string friendcode)
        {
        }

        /// <summary>
        /// Stores the tutorial step sent by the server, cast from uint to Int32. Under the default
        /// unchecked cast, a value above Int32.MaxValue would come out negative.
        /// </summary>
        public void On_SetPlayerTutorialResult(uint tutorial)
        {
            Console.WriteLine("On_SetPlayerTutorialResult");
            PlayerInfomation.Instance.TutorialState = (Int32)tutorial;
        }

        public void On_UpdateElementPowerInfo(SElementPowerInfo elementPower)
        {
        }

        public void On_UpdateGachaInfo(int cardNum, int moneyType, int money, int rate, int step)
        {
        }

        /// <summary>
        /// Logs through Console rather than LogManager and stores no ticket count.
        /// </summary>
        public void On_UpdateSmallGameTicket(uint ticket)
        {
            Console.WriteLine("On_UpdateSmallGameTicket ticket : {0}", ticket);
        }

        public void On_UpdatePvpContinueWin(int pvpcontinuewin, Int64 pvpcontinueTime)
        {
        }

        public void On_UpdateTournamentScore(int tournamentscore)
        {
        }

        public void On_UpdateEventPoint(int eventPoint)
        {
        }

        public void On_UpdateEventMapID(int eventMapID)
        {
        }
        /// <summary>
        /// Maps two mission errors to dedicated prompts: NOT_START_MISSION to the PvE start prompt
        /// and MISSION_REACH_MAXNUM to the max-count prompt. Any other code gets the generic
        /// localized popup. The log line carries the label On_JoinRoomFailed, so search logs for
        /// that text.
        /// </summary>
        public void On_CreateMissionGameFailed(EServerErrorType errType)
        {
            PanelManagerCtrl.HideWait();
            LogManager.Log_Debug(string.Format("On_JoinRoomFailed, reason:{0}", errType.GetString()));
            if (errType.Get() ==EServerError.NOT_START_MISSION)
            {
                MenuObject.Instance.On_PVEStartShowPopUp();
            }
            else if (errType.Get() == EServerError.MISSION_REACH_MAXNUM)
            {
                MenuObject.Instance.On_PVEMaxCountShowPopUp();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(errType), null);
            }
        }

        /// <summary>
        /// On success the match is closed through On_MatchEnd with the fixed arguments 1, 0, 0, 0,
        /// since this reply carries no score data. On failure the match state is left as it is and
        /// only the error is shown.
        /// </summary>
        public void On_LeaveGameResult(EServerErrorType errType)
        {
            LogManager.Log_Debug(string.Format("On_LeaveGameResult, reason:{0}", errType.GetString()));
            PanelManagerCtrl.HideWait();
            if (errType.Get() != EServerError.OPERATE_SUCCESS)
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(errType), null);
            }
            else
            {
                MenuObject.Instance.On_MatchEnd(1, 0, 0, 0);
            }
        }

        /// <summary>
        /// The small-game callbacks that follow only log or do nothing. No card list, ticket or
        /// flip result is kept on the client.
        /// </summary>
        public void On_CreateSmallGameOK(vectorInt cardList, Int32 ticketID, ESmallGameType gametype)
        {
        }

        public void On_CreateSmallGameFailed(EServerErrorType reason)
        {
        }

        public void On_StartCombatFailed(EServerErrorType reason)
        {
        }

        public void On_OnCombatStart(Int32 mapID)
        {
            Console.WriteLine("On_OnCombatStart, mapID:{0}", mapID);
        }


        public void On_CreateSmallGameResult(EServerErrorType reason)
        {
            Console.WriteLine("On_CreateSmallGameResult, reason:{0}", reason.GetString());
        }

        /// <summary>
        /// Overload taking the card list and game type. Its body is empty, while the one-argument
        /// form at least logs the reason.
        /// </summary>
        public void On_CreateSmallGameResult(EServerErrorType reason, vectorInt cardList, ESmallGameType gametype)
        {
        }

        public void On_StartSmallGameResult(EServerErrorType reason)
        {
            Console.WriteLine("On_StartSmallGameResult, reason:{0}", reason.GetString());
        }

        public void On_FlipCardResult(byte endFlag, byte rewardID, Int32 resultID, EFlipCardResult result)
        {
            Console.WriteLine("On_FlipCardResult");
        }

        public void On_EndSmallGame(Int32 endFlag, Int32 rewardID)
        {
            Console.WriteLine("On_EndSmallGame");
        }

        /// <summary>
        /// Overload of On_FlipCardResult keyed by card index. Its body is empty, while the other
        /// overload logs.
        /// </summary>
        public void On_FlipCardResult(UInt16 CardIndex, Int32 resultID, EFlipCardResult resultFlag)
        {
        }



        public void On_QuitSmallGameResult(EServerErrorType reason)
        {
            Console.WriteLine("On_QuitSmallGameResult, reason:{0}", reason.GetString());
        }

        public void On_ExchangeSuperRareCardResult(EServerErrorType result, Int32 cardID)
        {
        }
        /// <summary>
        /// Wraps the message in a ChatMessage and appends it to SavedChatInfo, then hands that same
        /// object to the menu, so the history and the menu share one instance. The channel and text
        /// are logged at error level.
        /// </summary>
        public void On_ChatResponse(EChatType chatType, string senderName, string chatMsg)
        {
            LogManager.Log_Error(string.Format("On_ChatResponse {0} {1}",chatType.Get(),chatMsg));
            
            ChatMessage msg = new ChatMessage(chatType, senderName, chatMsg);
            PlayerInfomation.Instance.SavedChatInfo.Add(msg);
            MenuObject.Instance.On_ChatResponse(msg);
        }
        /// <summary>
        /// Shows the reason only. No wait indicator is hidden and no chat state changes.
        /// </summary>
        public void On_ChatFailed(EServerErrorType reason)
        {
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason), null);
        }

        public void On_UpdateUserFirstFlag(uint firstflag)
        {
        }

        public void On_WakeCardResult(EServerErrorType reason)
        {
            Console.WriteLine("On_WakeCardResult, reason:{0}", reason.GetString());
        }

        public void On_updatePopularity(Int32 popularity)
        {
        }

        public void On_SpeedUpCardPvPCooldownResult(EServerErrorType result)
        {
        }

        public void On_IncreaseFriendMaxNumResult(Int32 num, EServerErrorType result)
        {
        }

        public void On_GetMailKarmaResult(Int64 mailID, EServerErrorType result)
        {
        }

        public void On_GetMailCrystalResult(Int64 mailID, EServerErrorType result)
        {
        }

        public void On_RequestEventRankResult(Int32 rank)
        {
        }

        public void On_RequestBossRankResult(Int32 rank)
        {
        }

        public void On_RequestWorldBossRankResult(Int64 bossDBID, Int32 rank)
        {
        }

        /// <summary>
        /// Builds a boss map keyed by dbID holding both bosses, plus an HP map holding only the
        /// current boss's remaining HP, and passes both to the menu. If the two bosses share a
        /// dbID, the next boss overwrites the current one in the map.
        /// </summary>
        public void On_GetBossListResult(SBossInfo curBoss, SBossInfo nextBoss)
        {
            LogManager.Log_Debug(string.Format("On_GetBossListResult {0} {1} {2} {3}", curBoss.bossID, curBoss.leftHP, nextBoss.bossID, nextBoss.leftHP));
            mapBossInfo bossMap = new mapBossInfo();
            bossMap[curBoss.dbID] = curBoss;
            bossMap[nextBoss.dbID] = nextBoss;
            mapInt64Int64 bossHPMap = new mapInt64Int64();
            bossHPMap[curBoss.dbID] = curBoss.leftHP;
            MenuObject.Instance.On_GetBossListResult(bossMap, bossHPMap);
            // Falls over to the next boss when the current one is dead. With curBoss.leftHP = 0
            // the world boss shown is nextBoss; with leftHP = 500 it stays curBoss. Only the local
            // parameter is reassigned, so the maps built above keep the original current boss.
            if (curBoss.leftHP <= 0)
                curBoss = nextBoss;
            MenuObject.Instance.On_GetWorldBoss(curBoss);
        }

        public void On_NewBossNotify(SBossInfo bossInfo)
        {
        }

        public void On_BossOverNotify(Int64 bossDBID)
        {
        }

        public void On_CreateFriendBossResult(EServerErrorType result)
        {
        }

        public void On_CreateBossRevengeResult(EServerErrorType result)
        {
        }

        public void On_UpdateBossEnergy(Int32 bossEnergy, UInt32 bossEnergyTime)
        {
        }

        public void On_UpdateBossAttackHP(Int64 bossDBID, Int64 hp)
        {
        }

        /// <summary>
        /// On success, GameType is set to WorldBossGame before the battle scene loads, so the scene
        /// finds the mode already chosen. Only the gold shortage has a dedicated prompt; every
        /// other failure falls to the generic popup.
        /// </summary>
        public void On_KillBossResult(Int64 bossDBID, EServerErrorType result, EBossAttackType bossAttackType)
        {
            LogManager.Log_Debug("On_KillBossResult"+EServerErrorTypeLoc.GetLocalizedString(result));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                PlayerInfomation.Instance.GameType = (Int32)EngGameType.WorldBossGame;
                UIManager.LoadScene("Menu_Battle");
            }
            else if (result.Get() == EServerError.BAG_MONEY_GOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughGold();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        public void On_RequestBossLeaderboardOK(ELeaderboardType leaderboardType, vectorPvPLeaderBoardInfos leadboard)
        {
        }

        public void On_RequestBossLeaderboardFailed(ELeaderboardType leaderboardType, EServerErrorType result)
        {
        }

        /// <summary>
        /// Forwards the leaderboard type, rows, the player's rank and the attack HP to the menu in
        /// one call.
        /// </summary>
        public void On_RequestWorldBossLeaderboardOK(ELeaderboardType leaderboardType, Int64 bossDBID, vectorPvPLeaderBoardInfos leadboard, Int32 rank, Int32 bossAttackHP)
        {
            LogManager.Log_Debug("On_RequestWorldBossLeaderboardOK");
            MenuObject.Instance.On_GetBossLeaderboard(leaderboardType, leadboard, rank, bossAttackHP);
        }

        /// <summary>
        /// Shows the failure reason only. This failure path does not hide the wait indicator.
        /// </summary>
        public void On_RequestWorldBossLeaderboardFailed(ELeaderboardType leaderboardType, Int64 bossDBID, EServerErrorType result)
        {
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
        }
        //每日登陆奖励

        public void On_RequestDayRewardOK(SDayReward rewardSerial, SDayReward rewardAccumulate, Int32 collecD, vectorInt itemVec)
        {
        }

        /// <summary>
        /// The daily-login reward callbacks in this group have empty bodies. Daily reward state is
        /// kept by On_SendDailyRewardList and On_GetDayeRewardAck instead.
        /// </summary>
        public void On_RequestDayRewardFailed(EServerErrorType reason)
        {
        }

        public void On_TakeAllDayRewarItemAck(EServerErrorType reason)
        {
        }

        public void On_dayRewardRandomItemOK(mapIntInt itemResultMap)
        {
        }

        public void On_GetDayRewardResult(EServerErrorType reason)
        {
        }

        public void On_SelectDayRewardNTF(Int32 DayRewardNum)
        {
        }

        public void On_RevengePvPOpponentResult(EServerErrorType reason)
        {
        }


        //恢复战斗
        public void On_UserNeedRecoverFightResult(Boolean flag, EServerErrorType errType)
        {
            // Calls the shared recovery hook only when flag is true and a hook is set. errType is
            // not checked, so the flag alone decides.
            if(flag && (RecoverFightCall != null))
                RecoverFightCall();

        }

        //玩家有未结束的战斗
        public void On_UserNotifyInBattle(Boolean flag)
        {
        }

        /// <summary>
        /// Passes the server's reply to a ping on to CS_Main.OnPong. This handler keeps no timing
        /// of its own.
        /// </summary>
        public void On_Pong()
        {
            CS_Main.Instance.OnPong();
        }

        public void On_ExtendResult(EServerErrorType result, EExtendType extendtype)
        {
        }

        public void On_SendExtendInfoList(mapExtendInfos extendinfolist)
        {
        }

        public void On_SendExtendInfo(SExtendInfo extendinfo)
        {
        }

        public void On_RequestEventLeaderboardOK(ELeaderboardType leaderboardType, vectorPvPLeaderBoardInfos leadboard, Int64 leadboardTime, Int32 leadboardNum)
        {
        }

        public void On_RequestEventLeaderboardFailed(ELeaderboardType leaderboardType, EServerErrorType result)
        {
        }

        public void On_UpdateCurrentEvent(SEventData eventData, vectorEventPointReward rewardVec, Boolean isValid)
        {
        }

        public void On_UpdateCurrentBossEvent(SEventData eventData, Boolean isValid)
        {
        }

        public void On_UpdateFriendNickname(string friendAccount, string nickname)
        {
        }

        public void On_SendMissionControlMap(mapMissionControl missionControlMap)
        {
        }

        public void On_UpdateMissionControl(SMissionControlInfo missionControl, Boolean isOver)
        {
        }

        public void On_SendPlayerMissionInfo(mapMissionTrack missionMap)
        {
        }

        public void On_UpdateMissionInfo(SMissionTrackInfo missionTrackInfo)
        {
        }

        public void On_UpdateMissionLeftNum(Int64 missionDBID, Int32 leftNum)
        {
        }

        public void On_AcceptMissionResult(Int64 missionDBID, EServerErrorType result)
        {
        }

        public void On_CommitMissionResult(Int64 missionDBID, EServerErrorType result)
        {
        }

        public void On_CancelMissionResult(Int64 missionDBID, EServerErrorType result)
        {
        }

        public void On_InviteFriendCodeResult(EServerErrorType result)
        {
        }

        public void On_ProcessPlaynomicsResult(SPlaynomics playernomicsData, EServerErrorType result)
        {
        }

        public void On_SendPlayerPlaynomicsData(SPlayerPlaynomics playnomicsData)
        {
        }

        public void On_UpdateAccountFriendCodeInfo(UInt32 usedfriendcodecount, UInt32 coderewardlvl)
        {
        }

        public void On_changeGachaAck(Int32 curBoxNum, Int32 returncode)
        {
        }

        public void On_UpdateBoxGachaInfo(mapIntInt ActivityCardMap, mapIntInt NotActivityCardMap, Int32 moneyType, Int32 money)
        {
        }

        public void On_GetLeaderboardDetailInfoResult(SLeaderBoardDetailInfo leaderboardDetailInfo)
        {
        }

        public void On_UpdateBossRandNum(int bossRandNum)
        {
        }

        public void On_RequestVIPShopResult(vectorInt viplist, UInt64 state, Int32 refreshGold, Int32 unlock, UInt64 freshTime)
        {
        }

        public void On_BuyVIPShopItemResult(EServerErrorType reason)
        {
        }

        public void On_UnlockVIPShopResult(EServerErrorType reason, Int32 ID)
        {
        }

        public void On_RefreshVIPShopResult(EServerErrorType reason, vectorInt shoplist, UInt64 state, Int32 refreshGold, Int32 unlock, UInt64 freshTime)
        {
        }

        public void On_UpdateTodayHot(Int32 DAY, vectorInt itemVec)
        {
        }

        public void On_UnlockPvpShopResult(EServerErrorType reason, Int32 ID)
        {
        }

        /// <summary>
        /// Hands the server's current time to SyncTime.Sync. Nothing else is stored here.
        /// </summary>
        public void On_ServerSystemTimeNotify(Int64 curTime)
        {
            SyncTime.Sync(curTime);
        }

        /// <summary>
        /// Copies energy, the energy cap and the last regeneration timestamp into PlayerInfomation.
        /// The unsigned values are narrowed to Int32 and Int64. The menu is notified only after all
        /// three fields are written, so it never reads a half-updated set.
        /// </summary>
        public void On_UpdateUserEnergy(UInt32 energy, UInt32 maxenergy, UInt64 lastupdateEnergy)
        {
            LogManager.Log_Debug(string.Format("On_UpdateUserEnergy {0} {1} {2}",energy,maxenergy,lastupdateEnergy));
            PlayerInfomation.Instance.Energy = (Int32)energy;
            PlayerInfomation.Instance.EnergyMax = (Int32)maxenergy;
            PlayerInfomation.Instance.EnergyUpdateTime = (Int64)lastupdateEnergy;
            MenuObject.Instance.On_EnergyUpdate();
        }

        /// <summary>
        /// Overwrites coin and gold together, each cast to Int32, before the single MoneyUpdate
        /// notification.
        /// </summary>
        public void On_UpdateMoneyInfo(SMoneyInfo money)
        {
            LogManager.Log_Debug(string.Format("On_UpdateMoneyInfo {0} {1}",money.coin,money.gold));
            PlayerInfomation.Instance.Coin = (Int32)money.coin;
            PlayerInfomation.Instance.Gold = (Int32)money.gold;
            MenuObject.Instance.On_MoneyUpdate();
        }

        /// <summary>
        /// Records the previous level, writes the new level and experience values, and refreshes
        /// the experience display. Level-up handling runs only if the level actually changed.
        /// </summary>
        public void On_UpdateExp(UInt32 level, UInt32 exp, UInt32 nextexp)
        {
            LogManager.Log_Debug(string.Format("On_UpdateExp exp:{0} nextexp:{1}",exp, nextexp));
            // Captured before Level is overwritten. Comparing against it afterwards is how a level
            // change is detected. An experience-only update at the same level skips the unlock
            // block.
            int prelv = PlayerInfomation.Instance.Level;
            PlayerInfomation.Instance.PrevLevel = PlayerInfomation.Instance.Level;
            PlayerInfomation.Instance.Level = (Int32)level;
            PlayerInfomation.Instance.EXP = (Int32)exp;
            PlayerInfomation.Instance.NeedExp = (Int32)nextexp;
            MenuObject.Instance.On_ExpUpdate();
            if (prelv != PlayerInfomation.Instance.Level)
            {
                MenuObject.Instance.On_LevelUp();
                // Only the new level is looked up in UnlockData, so a jump from level 4 straight
                // to 6 checks 6 and not 5. When found, the level is added to UnlockInfo and a
                // positive TutorialId starts that tutorial. The first Content entry is then posted
                // to ChargeManager as an unlock message.
                if (DataManager.Instance.UnlockData.ContainsKey(PlayerInfomation.Instance.Level))
                {
                    PlayerInfomation.Instance.UnlockInfo.Add(PlayerInfomation.Instance.Level);
                    if (DataManager.Instance.UnlockData[PlayerInfomation.Instance.Level].TutorialId > 0)
                    {
                        PlayerInfomation.Instance.SetTutorialState(DataManager.Instance.UnlockData[PlayerInfomation.Instance.Level].TutorialId);
                    }
                    // Content[0] is read without a length check, so every UnlockData entry reached
                    // here needs at least one Content item.
                    ChargeManager.Instance.PostMessage("unlock", new object[] { DataManager.Instance.UnlockData[PlayerInfomation.Instance.Level].Content[0] });
                }
            }
        }


        /// <summary>
        /// Second step of login. On success the token is saved and a UserLogin request is sent, and
        /// the wait indicator stays up until a login reply handler hides it. On failure the wait
        /// ends at once and the error is shown.
        /// </summary>
        public void On_RequestTokenResult(EServerErrorType error, string accesstoken)
        {
            Console.WriteLine("On_RequestTokenResult, reason:{0}", error.GetString());
            LogManager.Log_Debug(string.Format("On_RequestTokenResult, reason:{0}", error.GetString()));
            if (error.Get() == EServerError.OPERATE_SUCCESS)
            {
                PlayerInfomation.Instance.LoginToken = accesstoken;
                // Sends through g_commModule.SendMessage, while the other requests in this class
                // use SendMessageByGameProtocol. The request uses the stored user name, user type
                // and IsLoggedIn flag along with the freshly received token.
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UserLogin(PlayerInfomation.Instance.UserName, (EThirdPartyUserType)PlayerInfomation.Instance.UserType, accesstoken, 0, PlayerInfomation.Instance.IsLoggedIn));
            }
            else
            {
                PanelManagerCtrl.HideWait();
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(error), null);
            }
        }
        
        // 登陆成功
        public void On_UserLoginOK(bool reconnected, SAccountInfo accountInfo)
        {
            // Stores the account id and server-side account name and marks the session as logged
            // in before any teardown below.
            Console.WriteLine("On_UserLoginOK, accountInfo:{0},reconnected{1}", accountInfo.ID, reconnected.ToString());
            LogManager.Log_Debug(string.Format("On_UserLoginOK, accountInfo:{0},reconnected{1}", accountInfo.ID, reconnected.ToString()));
            PanelManagerCtrl.HideWait();
            PlayerInfomation.Instance.CharacterID = accountInfo.ID;
            PlayerInfomation.Instance.UserNameServer = accountInfo.account;
            PlayerInfomation.Instance.IsLoggedIn = true;
            // A fresh login (not a reconnect) while MainGameUnity.instance exists tears the
            // session down. The logout is sent first so it goes out over the still-open
            // connection; then the connection is shut down and the menu is told to log out.
            // Reconnects, and logins without that instance, keep the session.
            if (!reconnected && MainGameUnity.instance != null)
            {
                CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.UserLogout());
                CS_Main.Instance.g_commModule.Shutdown();
                MenuObject.Instance.On_LogOutGame();
            }
        }

        /// <summary>
        /// Splits on ACCOUNT_IS_NOT_CREATED. That code starts account creation. Every other code
        /// ends the login attempt: it shows the error, shuts the connection and sets the localized
        /// tLoginFail status text.
        /// </summary>
        public void On_UserLoginFailed(EServerErrorType error, Int64 bantime)
        {
            Console.WriteLine("On_UserLoginFailed, error:{0}", EServerErrorTypeLoc.GetLocalizedString(error));
            LogManager.Log_Debug("On_UserLoginFailed " + error.GetString() + " " + bantime);
            if (error.Get() == EServerError.ACCOUNT_IS_NOT_CREATED)
            {
                LogManager.Log_Error("NickName:" + ChargeManager.Instance.GetDefaultName());
                // An empty default name leaves nothing to create the account with, so the player
                // is sent to FirstLogin_Panel to choose one. A non-empty name creates the account
                // right away, and the wait indicator stays up until On_UserCreateAccountResult
                // hides it.
                if (ChargeManager.Instance.GetDefaultName() == string.Empty)
                {
                    PanelManagerCtrl.HideWait();
                    PanelManagerCtrl.BringIn("FirstLogin_Panel");
                }
                else
                {
                    CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.UserCreateAccount(ChargeManager.Instance.GetDefaultName()));
                }
            }
            else
            {
                PanelManagerCtrl.HideWait();
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(error), null);
                CS_Main.Instance.g_commModule.Shutdown(); //关闭连接
                MenuObject.Instance.On_UserLoginStatus(StringLoc.Loc("tLoginFail"));
            }
        }
        // 创建账户
        public void On_UserCreateAccountResult(EServerErrorType result)
        {
            // Any failure shows its localized reason. A success only hides the wait indicator, and
            // login continues from whatever the server sends next.
            Console.WriteLine("On_UserCreateAccountResult , error:{0}", result.GetString());
            LogManager.Log_Debug(string.Format("On_UserCreateAccountResult, {0}", result.GetString()));
            PanelManagerCtrl.HideWait();
            if (result.Get() != EServerError.OPERATE_SUCCESS)
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
            // Checked apart from the popup above. For these two name errors the popup and
            // FirstLogin_Panel both appear, so the player can try another name.
            if (result.Get() == EServerError.DEFAULT_NAME_DISABLED || result.Get() == EServerError.NAME_INAVAILABLE)
            {
                PanelManagerCtrl.BringIn("FirstLogin_Panel");
            }
        }

        /// <summary>
        /// Stores the accepted nickname and refreshes the menu before the wait indicator is
        /// dropped.
        /// </summary>
        public void On_RenameNicknameOK(string nickname)
        {
            Console.WriteLine("On_RenameNicknameOK , nickname:{0}", nickname);
            LogManager.Log_Debug(string.Format("On_RenameNicknameOK , nickname:{0}", nickname));
            PlayerInfomation.Instance.NickName = nickname;
            MenuObject.Instance.On_NicknameUpdate();
            PanelManagerCtrl.HideWait();
        }

        /// <summary>
        /// Shows the reason, reopens FirstLogin_Panel and switches it to rename mode. BringIn comes
        /// before GetPanelComponent so the panel is in place when SetRename is called.
        /// </summary>
        public void On_RenameNicknameFailed(EServerErrorType errorType)
        {
            Console.WriteLine("On_RenameNicknameFailed , error:{0}",errorType.GetString());
            LogManager.Log_Debug(string.Format("On_RenameNicknameFailed , EServerErrorType:{0}",errorType.GetString()));
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(errorType), null);
            PanelManagerCtrl.BringIn("FirstLogin_Panel");
            PanelManagerCtrl.GetPanelComponent<Panel_FirstLogin>("FirstLogin_Panel").SetRename();
            PanelManagerCtrl.HideWait();
         }

        /// <summary>
        /// Handles the main post-login snapshot. It copies the account fields into PlayerInfomation
        /// and then fires requests for star, online reward, relation, map, PvE count, mission,
        /// level-up reward, daily reward and mail data. Finally it tells the menu that login is
        /// complete. Numeric fields are narrowed by casts, and both update times pass through
        /// Int32.
        /// </summary>
        public void On_UpdateAccountDetailsInfo(SAccountDetailInfo detailsinfo)
        {
            PlayerInfomation.Instance.NickName = detailsinfo.nickname;
            PlayerInfomation.Instance.Level = (Int32)detailsinfo.level;
            PlayerInfomation.Instance.EXP = (Int32)detailsinfo.exp;
            PlayerInfomation.Instance.NeedExp = (Int32)detailsinfo.nextexp;
            PlayerInfomation.Instance.Energy = (Int32)detailsinfo.energy;
            PlayerInfomation.Instance.EnergyUpdateTime = (Int32)detailsinfo.lastupdateEnergy;
            PlayerInfomation.Instance.MissionState = detailsinfo.mission;
            PlayerInfomation.Instance.MissionStateHard = detailsinfo.hardMission;
            // Runs after MissionState is set and before Last_MissionState copies it. For a new
            // player both fields therefore hold the remapped value.
            UpdateNewPlayer();
            PlayerInfomation.Instance.Last_MissionState = PlayerInfomation.Instance.MissionState;
            PlayerInfomation.Instance.SkillPoint = detailsinfo.skillPoint;
            PlayerInfomation.Instance.SkillPointUpdateTime = (Int32)detailsinfo.lastUpdateSkillPoint;
            PlayerInfomation.Instance.TutorialState = (Int32)detailsinfo.tutorial;
            PlayerInfomation.Instance.Soul =(Int32)detailsinfo.soul;
            PlayerInfomation.Instance.pvpLeftNum = (Int32)detailsinfo.pvpLeftNum;
            PlayerInfomation.Instance.PvpNextTime = (Int32)detailsinfo.pvpNextTime;
            PlayerInfomation.Instance.PVPRank = (Int32)detailsinfo.pvpRank;
            PlayerInfomation.Instance.pvpMoney = (Int32)detailsinfo.pvpMoney;
            PlayerInfomation.Instance.LostIslandMoney = (Int32)detailsinfo.honor;
            PlayerInfomation.Instance.BossLeftNum = (Int32)detailsinfo.bossLeftNum;
            PlayerInfomation.Instance.BossMoney = (Int32)detailsinfo.energyStone;
            PlayerInfomation.Instance.isFirstCharged = detailsinfo.isFirstCharged;
            PlayerInfomation.Instance.isGotten = detailsinfo.isGotten;
            // Achievement tracking is initialized after the account fields are written and before
            // the data requests are sent.
            AchievementManager.Init();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestMapStarInfo());
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestDayOnlineRewardInfo());
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetRelationData());
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestMapInfoData());
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetPveMapCountInfo());
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.MissionListReq());
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.requestLevelupRewardList());
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.requestDailyRewardList());
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetPlayerMail());
            // A stored tutorial step of 0 is raised to 1. Only the local value changes; no request
            // is sent for it.
            if(PlayerInfomation.Instance.TutorialState == 0)
            {
                PlayerInfomation.Instance.TutorialState = 1;
            }
            MenuObject.Instance.On_UserLoginOK();
        }

        /// <summary>
        /// When PlayerInfoDataTool.isNewPlay reports a new player, remaps three MissionState
        /// values: 10001 to 10101, 10002 to 10102 and 10003 to 10103. Other values pass through
        /// unchanged. The targets match none of the checked values, so at most one remap applies
        /// per call.
        /// </summary>
        private void UpdateNewPlayer()
        {
              if (PlayerInfoDataTool.isNewPlay())
                {
                    if (PlayerInfomation.Instance.MissionState == 10001)
                    {
                        PlayerInfomation.Instance.MissionState = 10101;
                    }
                    if (PlayerInfomation.Instance.MissionState == 10002)
                    {
                        PlayerInfomation.Instance.MissionState = 10102;
                    }
                    if (PlayerInfomation.Instance.MissionState == 10003)
                    {
                        PlayerInfomation.Instance.MissionState = 10103;
                    }
                }
        }
        /// <summary>
        /// Rebuilds the four attack decks and refreshes the defence deck from the full card array
        /// message, then notifies the menu once.
        /// </summary>
        public void On_SendCardArrayInfo(SCardArry carArrayInfo)
        {
            LogManager.Log_Error("On_SendCardArrayInfo Log_Error:" + DateTime.UtcNow);
            LogManager.Log_Debug("On_SendCardArrayInfo"+carArrayInfo.carArray.Count);
            // Deck ids 1 to 4 are always replaced with fresh DeckInfo objects, so a deck missing
            // from carArray ends up empty rather than keeping its old cards. Keys in carArray are
            // UInt32, hence the casts on lookup.
            for (int i = 0; i < 4; ++i)
            {
                int arrayID = i + 1;
                PlayerInfomation.Instance.DeckData[arrayID] = new DeckInfo();
                PlayerInfomation.Instance.DeckData[arrayID].ID = arrayID;
                if (carArrayInfo.carArray.ContainsKey((UInt32)(arrayID)))
                {
                    CardArrayCardInfoMap cardArrayCardInfoMap = carArrayInfo.carArray[(UInt32)arrayID];
                    DeckInfo deckInfo = PlayerInfomation.Instance.DeckData[i + 1];
                    foreach (KeyValuePair<UInt32, SCardArrayCardInfo> cardInfo in cardArrayCardInfoMap)
                    {
                        deckInfo.UpdateCardInfo((int)cardInfo.Key, cardInfo.Value);
                    }
                }
            }
            // The defence deck is updated in place and not cleared here, so slots absent from this
            // message keep their previous cards. On_UpdateCardArrayInfo, by contrast, clears that
            // deck before refilling it.
            if (carArrayInfo.carArray.ContainsKey((UInt32)(GameEnum.DefTeamID)))
            {
                CardArrayCardInfoMap cardArrayCardInfoMap = carArrayInfo.carArray[(UInt32)GameEnum.DefTeamID];
                foreach (KeyValuePair<UInt32, SCardArrayCardInfo> cardInfo in cardArrayCardInfoMap)
                {
                    PlayerInfomation.Instance.DefDeck.UpdateCardInfo((int)cardInfo.Key, cardInfo.Value); //卡组
                }
            }
            MenuObject.Instance.On_SendCardArrayInfo();
        }


        /// <summary>
        /// The reply carries only the result, so the destination bag id is read from
        /// TempData.GlobalDatas under linktoCardArray_DstbagID. Whatever value that key held when
        /// the reply arrived is what the menu receives on success.
        /// </summary>
        public void On_linktoCardArrayResult(EServerErrorType reason)//布阵 替换
        {
            PanelManagerCtrl.HideWait();
            Int32 Dstbagid = TempData.GlobalDatas. GetData<Int32>("linktoCardArray_DstbagID");
            LogManager.Log_Debug("On_linktoCardArrayResult " + reason.GetString() + "DstBagID:" + Dstbagid);
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_linktoCardArray(Dstbagid);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
        }

        /// <summary>
        /// Uses the same TempData pattern as the link handler, but here the id is only logged. The
        /// popup at the end runs for every result, after the success hook when the call succeeded.
        /// </summary>
        public void On_selectDefCardArrayResult(EServerErrorType reason)//选择布阵
        {
            PanelManagerCtrl.HideWait();
            int Dstbagid = TempData.GlobalDatas.GetData<int>("selectDefCardArray_DstbagID");
            LogManager.Log_Debug("On_selectDefCardArrayResult:" + EServerErrorTypeLoc.GetLocalizedString(reason) + "DstbagID:" + Dstbagid);
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_selectDefCardArrayResult();
            }
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason)); 
        }

        /// <summary>
        /// Reads the captain slot and bag from TempData for the log only. The success hook takes no
        /// arguments, and the popup is shown for every result.
        /// </summary>
        public void On_selectCaptainCardResult(EServerErrorType reason)//选择队长
        {
            PanelManagerCtrl.HideWait();
            int Dstslot = TempData.GlobalDatas.GetData<int>("selectCaptainCard_Dstslot");
            int Dstbagid = TempData.GlobalDatas.GetData<int>("selectCaptainCard_DstbagID");
            LogManager.Log_Debug("On_selectCaptainCardResult:" + EServerErrorTypeLoc.GetLocalizedString(reason) + "DstbagID" + Dstbagid + "Dstslot:" + Dstslot);
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_selectCaptainCardResult();
            }
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));            
        }

        /// <summary>
        /// On success, writes the server's chosen bag slots into deck 1 in order. For example,
        /// slotVec [12, 5, 9] puts slot 12 at position 0, slot 5 at 1 and slot 9 at 2. Positions
        /// past slotVec.Count are not touched, and the popup follows for every result.
        /// </summary>
        public void On_selectMaxPowerCardArrayResult(vectorInt slotVec, EServerErrorType reason)//一键配置
        {
            PanelManagerCtrl.HideWait();
            LogManager.Log_Debug("On_selectMaxPowerCardArrayResult:" + EServerErrorTypeLoc.GetLocalizedString(reason) + "slotVec" + slotVec.Count);
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                int arrayID = 1;        
                DeckInfo deckInfo = PlayerInfomation.Instance.DeckData[arrayID];
                for (int i = 0; i < slotVec.Count; ++i )
                {
                    deckInfo.UpdateCardInfoSlot(i, (int)slotVec[i]);
                }
                MenuObject.Instance.On_selectMaxPowerCardArrayResult();
            }
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));

        }

        /// <summary>
        /// Only the failure path shows a popup; a success just notifies the menu.
        /// </summary>
        public void On_UnEquipCardArrayResult(EServerErrorType reason)
        {
            PanelManagerCtrl.HideWait();
            LogManager.Log_Debug("On_UnEquipCardArrayResult:" + EServerErrorTypeLoc.GetLocalizedString(reason));
            if (reason.Get() != EServerError.OPERATE_SUCCESS)
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
            else
            {
                MenuObject.Instance.On_UnEquipCardArrayResult();
            }
        }

        /// <summary>
        /// Applies a single deck update pushed by the server and then refreshes the deck view.
        /// </summary>
        public void On_UpdateCardArrayInfo(Int32 ArrayID, CardArrayCardInfoMap SingelArray)
        {
            LogManager.Log_Debug("On_UpdateCardArrayInfo:" + ArrayID + "slotVec" + SingelArray.Count);
            int arrayID = ArrayID;
            // The defence team is cleared and refilled in place, so this message carries the whole
            // new content of that deck.
            if(arrayID == GameEnum.DefTeamID)
            {
                PlayerInfomation.Instance.DefDeck.CardSlot.Clear();
                foreach (KeyValuePair<UInt32, SCardArrayCardInfo> cardInfo in SingelArray)
                {
                        PlayerInfomation.Instance.DefDeck.UpdateCardInfo((int)cardInfo.Key, cardInfo.Value);                    
                }
            }
            else
            {
                // Any other id gets a fresh DeckInfo before the cards are applied. That deck
                // therefore ends up holding exactly the cards in SingelArray.
                PlayerInfomation.Instance.DeckData[arrayID] = new DeckInfo();
                PlayerInfomation.Instance.DeckData[arrayID].ID = arrayID;
                if (PlayerInfomation.Instance.DeckData.ContainsKey(arrayID))
                {
                    DeckInfo deckInfo = PlayerInfomation.Instance.DeckData[arrayID];
                    foreach (KeyValuePair<UInt32, SCardArrayCardInfo> cardInfo in SingelArray)
                    {
                        deckInfo.UpdateCardInfo((int)cardInfo.Key, cardInfo.Value);
                    }
                }
                else
                {
                    DeckInfo testInfo = PlayerInfomation.Instance.DeckData[arrayID];
                    foreach (KeyValuePair<UInt32, SCardArrayCardInfo> cardInfo in SingelArray)
                    {
                        testInfo.UpdateCardInfo((int)cardInfo.Key, cardInfo.Value);
                    }
                }
            }
            MenuObject.Instance.On_UpdateCardArrayInfoResult();
        }

        /// <summary>
        /// Handles a full bag snapshot. It records capacities and bag ids, then rebuilds the card,
        /// bank and equipment collections from scratch before a single BagUpdate.
        /// </summary>
        public void On_SendBagInfo(SBagGroup baggroupinfo)
        {
            LogManager.Log_Error("On_SendBagInfo Time:" + DateTime.UtcNow);
            LogManager.Log_Debug(string.Format("On_SendBagInfo,Card:{0}Bank:{1}Equipment:{2}", baggroupinfo.cardbag.iteminfos.Count, baggroupinfo.bankbag.iteminfos.Count, baggroupinfo.realEquipbag.iteminfos.Count));
            PlayerInfomation.Instance.BagCardCapacity = (Int32)baggroupinfo.cardbag.capacity;
            PlayerInfomation.Instance.BagEquipmentCapacity = (Int32)baggroupinfo.realEquipbag.capacity;
            PlayerInfomation.Instance.BagBankCapacity = (Int32)baggroupinfo.bankbag.capacity;
            // Bag ids come from the server and are kept in static GameEnum fields. Every later
            // item, capacity and destroy handler compares incoming bag ids against these, so
            // routing depends on this message having arrived first.
            GameEnum.BAG_CARD = baggroupinfo.cardbag.bagID;
            GameEnum.BAG_BANK = baggroupinfo.bankbag.bagID;
            GameEnum.BAG_EQUIPMENT = baggroupinfo.realEquipbag.bagID;
            //卡片
            PlayerInfomation.Instance.CardData.Clear();
            PlayerInfomation.Instance.EquipmentBagData.Clear();
            // Cards are keyed by iteminfo.slot. Equipment below is keyed by the EquipmentInfo's
            // bagSlot instead.
            foreach (SItemInfo iteminfo in baggroupinfo.cardbag.iteminfos)
            {
                CardInfo cardInfo =new CardInfo(iteminfo,GameEnum.BAG_CARD);
                PlayerInfomation.Instance.CardData.Add(iteminfo.slot, cardInfo);
            }
            //仓库
            PlayerInfomation.Instance.BankBagData.Reset();
            // The bank collection is reset and then refilled through Update, the same entry point
            // On_NotifyItemUpdate uses for single bank items.
            foreach (SItemInfo iteminfo in baggroupinfo.bankbag.iteminfos)
            {
                PlayerInfomation.Instance.BankBagData.Update(iteminfo);
            }


            //装备
            PlayerInfomation.Instance.EquipmentBagData.Clear();
            foreach (SItemInfo iteminfo in baggroupinfo.realEquipbag.iteminfos)
            {
                EquipmentInfo cardInfo = new EquipmentInfo(iteminfo, GameEnum.BAG_EQUIPMENT);
                PlayerInfomation.Instance.EquipmentBagData.Add(cardInfo.bagSlot, cardInfo);
            }
            
            MenuObject.Instance.On_BagUpdate();
        }

        /// <summary>
        /// Three independent checks against the stored GameEnum ids. An unknown bagID changes no
        /// capacity, but the capacity notification still fires.
        /// </summary>
        public void On_UpdateBagCapacity(byte bagID, UInt32 capacity)
        {
            LogManager.Log_Error("On_UpdateBagCapacity");
            if (bagID == GameEnum.BAG_CARD)
            {
                PlayerInfomation.Instance.BagCardCapacity = (int)capacity;
            }
            if (bagID == GameEnum.BAG_EQUIPMENT)
            {
                PlayerInfomation.Instance.BagEquipmentCapacity = (int)capacity;
            }
            if (bagID == GameEnum.BAG_BANK)
            {
                PlayerInfomation.Instance.BagBankCapacity = (int)capacity;
            }
            MenuObject.Instance.On_BagCapacityUpdate();
        }

        public void On_NotifyItemSwap(byte srcbagID, UInt32 srcslot, byte dstbagID, UInt32 dstslot)
        {

        }

        /// <summary>
        /// Replaces one item in whichever collection matches bagID. Card and equipment slots are
        /// replaced by removing the old entry and adding a new one at the same slot. Only the card
        /// branch refreshes decks and reports the changed slot to the menu. BagUpdate fires for
        /// every bagID, matched or not.
        /// </summary>
        public void On_NotifyItemUpdate(byte bagID, SItemInfo iteminfo)
        {
            LogManager.Log_Debug(string.Format("On_NotifyItemUpdate {0} BagID:{1}",iteminfo.ID,bagID));
            if (bagID == GameEnum.BAG_CARD)
            {
                if (PlayerInfomation.Instance.CardData.ContainsKey(iteminfo.slot))
                {
                    PlayerInfomation.Instance.CardData.Remove(iteminfo.slot);
                }
                PlayerInfomation.Instance.CardData.Add(iteminfo.slot, new CardInfo(iteminfo, bagID));
                // A second CardInfo is built for the deck refresh rather than reusing the one just
                // stored. UpdateDeckInfo matches on its bagSlot.
                UpdateDeckInfo(iteminfo.slot, new CardInfo(iteminfo, bagID));
                MenuObject.Instance.On_NotifyItemUpdate(iteminfo.slot);
            }
            else if (bagID == GameEnum.BAG_BANK)
            {
                PlayerInfomation.Instance.BankBagData.Update(iteminfo);
            }
            else if (bagID == GameEnum.BAG_EQUIPMENT)
            {
                if (PlayerInfomation.Instance.EquipmentBagData.ContainsKey(iteminfo.slot))
                {
                    PlayerInfomation.Instance.EquipmentBagData.Remove(iteminfo.slot);
                }
               PlayerInfomation.Instance.EquipmentBagData.Add(iteminfo.slot, new EquipmentInfo(iteminfo, bagID));
            }
            MenuObject.Instance.On_BagUpdate();
        }

        /// <summary>
        /// Walks every deck in DeckData and then the defence deck, and asks each one that holds the
        /// card's bagSlot to refresh that card. Decks that don't contain the slot are left alone.
        /// </summary>
        private void UpdateDeckInfo(int slot,CardInfo pCardInfo)
        {
            foreach(KeyValuePair<int,DeckInfo> pChild in PlayerInfomation.Instance.DeckData)
            {
                DeckInfo pDeckInfo = pChild.Value;
                if (pDeckInfo.IsHaveCard(pCardInfo.bagSlot))
                {
                    pDeckInfo.UpdateCardInfo(pCardInfo.bagSlot);
                }
            }
            if (PlayerInfomation.Instance.DefDeck.IsHaveCard(pCardInfo.bagSlot))
            {
                PlayerInfomation.Instance.DefDeck.UpdateCardInfo(pCardInfo.bagSlot);
            }

        }

        /// <summary>
        /// A bank removal always notifies the menu. Card and equipment removals notify only when
        /// the slot was present, so a destroy for an unknown slot produces just the final
        /// BagUpdate.
        /// </summary>
        public void On_NotifyItemDestroy(byte bagID, UInt32 slot)
        {
            LogManager.Log_Debug(string.Format("On_NotifyItemDestroy bagID:{0}  slot:{1}",bagID,slot));
            if (bagID == GameEnum.BAG_BANK)
            {
                PlayerInfomation.Instance.BankBagData.Remove((int)slot);
                MenuObject.Instance.On_NotifyItemDestroy(bagID, (int)slot);
            }
            else if (bagID == GameEnum.BAG_CARD)
            {
                if (PlayerInfomation.Instance.CardData.ContainsKey((int)slot))
                {
                    PlayerInfomation.Instance.CardData.Remove((int)slot);
                    MenuObject.Instance.On_NotifyItemDestroy(bagID, (int)slot);
                }
            }
            else if (bagID == GameEnum.BAG_EQUIPMENT)
            {
                if (PlayerInfomation.Instance.EquipmentBagData.ContainsKey((int)slot))
                {
                    PlayerInfomation.Instance.EquipmentBagData.Remove((int)slot);
                    MenuObject.Instance.On_NotifyItemDestroy(bagID, (int)slot);
                }
            }
            MenuObject.Instance.On_BagUpdate();
        }

        /// <summary>
        /// Passes the failure code to the shared sell hook. slotVec is only counted for the log.
        /// </summary>
        public void On_SaleItemFailed(EServerErrorType reason, vectorInt slotVec)
        {
            LogManager.Log_Debug("On_SaleItemFailed" + slotVec.Count);
            PanelManagerCtrl.HideWait();
            MenuObject.Instance.On_SellItem(reason);
        }

        /// <summary>
        /// Reuses the same sell hook with a constructed OPERATE_SUCCESS code, so the menu handles
        /// both outcomes through one method.
        /// </summary>
        public void On_SaleItemSucceed()
        {
            LogManager.Log_Debug("On_SaleItemSucceed");
            PanelManagerCtrl.HideWait();
            MenuObject.Instance.On_SellItem(new EServerErrorType(EServerError.OPERATE_SUCCESS));
        }





        /// <summary>
        /// Both branches show the localized result. Only a success also marks the star reward
        /// through the menu.
        /// </summary>
        public void On_GetMapStarRewardResult(EServerErrorType result, Int32 mapID, Int32 rewardID)
        {
            LogManager.Log_Debug(string.Format("On_GetMapStarRewardResult, mapID : {0} ", mapID));
            PanelManagerCtrl.HideWait();          
            if(result.Get() == EServerError.OPERATE_SUCCESS)
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
                MenuObject.Instance.On_GetMapStarRewardResult(mapID,rewardID);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// Stores the server object itself as the reward data and sends no menu notification,
        /// unlike On_SendMapStarInfo.
        /// </summary>
        public void On_UpdateMapStarRewardData(StarRewardDataMap mapStarRewardData)
        {

            PlayerInfomation.Instance.MapStarRewardData = mapStarRewardData;
        }

        public void On_SendMapStarRewardInfo(StarRewardMap mapStarRewardInfo)
        {
            LogManager.Log_Debug("On_SendMapStarRewardInfo"+mapStarRewardInfo.Count);
            PlayerInfomation.Instance.MapStarRewardInfo = mapStarRewardInfo;
        }

        /// <summary>
        /// Replaces the whole star map with the server's object before refreshing star displays.
        /// </summary>
        public void On_SendMapStarInfo(mapIntInt mapStarInfo)
        {
            PlayerInfomation.Instance.MapStarInfo = mapStarInfo;
            MenuObject.Instance.On_UpdateMapStar();
        }

        /// <summary>
        /// Upserts one map's star count and then refreshes: a new mapID is added, a known one is
        /// overwritten.
        /// </summary>
        public void On_UpdateMapStar(int mapID, int star)
        {
            LogManager.Log_Debug("On_UpdateMapStar:" + mapID + "star:" + star);
            if(   PlayerInfomation.Instance.MapStarInfo.ContainsKey(mapID ))
            {
                     PlayerInfomation.Instance.MapStarInfo[mapID] = star;
            }
            else
            {
                PlayerInfomation.Instance.MapStarInfo.Add(mapID, star);
            }
              MenuObject.Instance.On_UpdateMapStar();
        }

        /// <summary>
        /// Routes mission progress by map type. Normal updates MissionState and runs the new-player
        /// remap; Difficult updates MissionStateHard; other types change neither. The unlock check
        /// at the end runs for every type.
        /// </summary>
        public void On_UpdateUserMission(int mission, EMapType mapType)
        {
            LogManager.Log_Debug("mission" + mission);
            if (mapType.Get() == (int)EMapType.Normal)
            {
                PlayerInfomation.Instance.MissionState = mission;
                UpdateNewPlayer();
                // Compares the raw mission argument, not the possibly remapped MissionState,
                // before posting the level5 message to ChargeManager.
                if(mission == 105)
                {
                    ChargeManager.Instance.PostMessage("level5",new object[]{});
                }
            }
            else if (mapType.Get() == (int)EMapType.Difficult)
            {
                PlayerInfomation.Instance.MissionStateHard = mission;
            }
            // Uses the mission id as the UnlockData key, the same table On_UpdateExp looks up by
            // level.
            if(DataManager.Instance.UnlockData.ContainsKey(mission))
            {
                PlayerInfomation.Instance.UnlockInfo.Add(mission);
            }
        }

        /// <summary>
        /// Replaces the PvE count record and refreshes the counts shown in the menu.
        /// </summary>
        public void On_GetPveMapCountInfoResult(SPveMapCount pveMapCountInfo)
        {
            PlayerInfomation.Instance.pveMapCountInfo = pveMapCountInfo;
            MenuObject.Instance.UpdatePVENum();
        }

        /// <summary>
        /// A success shows the result and refreshes the PvE counts. A gold shortage goes to its
        /// dedicated prompt with no generic popup.
        /// </summary>
        public void On_ResetPveMapCountResult(Int32 mapID, EServerErrorType result)
        {
            LogManager.Log_Debug(string.Format("On_ResetPveMapCountResult, mapID : {0} ", mapID));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
                MenuObject.Instance.UpdatePVENum();
            }
            else if (result.Get() == EServerError.BAG_MONEY_GOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughGold();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// Snapshots the first four positions of deck 1 into PreBattleDeck, replacing any earlier
        /// snapshot. It then sets the game type and loads the battle scene. The snapshot and game
        /// type are written before LoadScene so the battle scene finds them. mapID is only logged.
        /// </summary>
        public void On_CreateMissionGameOK(Int32 mapID)
        {
            PanelManagerCtrl.HideWait();
            LogManager.Log_Debug(string.Format("On_CreateMissionGameOK, mapID : {0} ", mapID));
            DeckInfo deck = PlayerInfomation.Instance.DeckData[1];
            PlayerInfomation.Instance.PreBattleDeck.Clear();
            for (int i = 0; i < 4; i++)
            {
                CardInfo cardInfo =deck.GetCard(i);
                PlayerInfomation.Instance.PreBattleDeck.Add(cardInfo);
            }
            PlayerInfomation.Instance.GameType = (int)EngGameType.PVEMapGame;
            UIManager.LoadScene("Menu_Battle");
        }

        public void On_UpdateMapInfoData(IDSMapInfoDataMap mapInfoData)
        {
        }

        /// <summary>
        /// Stores both maps as received. No menu notification follows.
        /// </summary>
        public void On_UpdateMapOpenInfo(mapIntInt openMapIDs, mapIntInt nextOpenMap)
        {
            LogManager.Log_Debug("On_UpdateMapOpenInfo openMapIDs:" + openMapIDs.Count + "nextOpenMap:" + nextOpenMap.Count);
            PlayerInfomation.Instance.openMapIDs = openMapIDs;
            PlayerInfomation.Instance.nextOpenMap = nextOpenMap;
        }

        public void On_UpdateMapSwithData(IDSMapSwithDataMap mapSwithData)
        {
            PlayerInfomation.Instance.mapSwithData = mapSwithData;
        }

        public void On_UpdateMapLevelInfo(mapIntInt mapLevelInfoMap)
        {
            PlayerInfomation.Instance.EventMapLevelInfo = mapLevelInfoMap;
        }

        //增加卡片经验
        public void On_LevelUpCardResult(EServerErrorType reason, Int32 totalExp)
        {
            // A success forwards the new total experience to the menu. A coin shortage gets its
            // dedicated prompt, and every other code gets the generic popup.
            LogManager.Log_Debug(string.Format("On_LevelUpCardResult {0} exp = {1}", reason.GetString(),totalExp));
            PanelManagerCtrl.HideWait();
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_LevelUpCardOK(totalExp);
            }
            else if (reason.Get() == EServerError.BAG_MONEY_WOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughCoin();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }

        }

        /// <summary>
        /// The popup is shown on both branches. A success also refreshes the experience card view.
        /// </summary>
        public void On_ExchangeExpCardResult(EServerErrorType result)
        {
            PanelManagerCtrl.HideWait();
            if(result.Get() == EServerError.OPERATE_SUCCESS)
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
                MenuObject.Instance.On_UpdateExpCard();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// A success passes the skill id to the auto-level hook. Source bag and slot serve only as
        /// message context.
        /// </summary>
        public void On_AutoLevelUpSkillResult(EServerErrorType result, byte srcbagID, UInt32 srcslot, int skillID)
        {
            LogManager.Log_Debug(string.Format("On_AutoLevelUpSkillResult {0}",result.GetString()));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_AutoLevelUpSkill(skillID);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// Writes the current points, cap and last regeneration time, narrowed to Int32 and Int64,
        /// before the single refresh.
        /// </summary>
        public void On_UpdateSkillPoint(UInt32 skillPoint, UInt32 maxSkillPoint, UInt64 lastUpdateTime)
        {
            LogManager.Log_Debug(string.Format("On_UpdateSkillPoint{0} {1} {2}",skillPoint,maxSkillPoint,lastUpdateTime));
            PlayerInfomation.Instance.SkillPoint = (Int32)skillPoint;
            PlayerInfomation.Instance.SkillPointMax = (Int32)maxSkillPoint;
            PlayerInfomation.Instance.SkillPointUpdateTime = (Int64)lastUpdateTime;
            MenuObject.Instance.On_SkillPointUpdate();
        }

        /// <summary>
        /// On success the menu's skill point purchase hook runs. The localized result popup is
        /// shown in every case.
        /// </summary>
        public void On_BuySkillPointResult(EServerErrorType result,Int32 pointNum)
        {
            LogManager.Log_Error(string.Format("On_BuySkillPointResult {0}",result.GetString()));
            PanelManagerCtrl.HideWait();
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            if(result.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_BuySkillPoint();
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        public void On_LevelUpSkillResult(EServerErrorType result, byte srcbagID, UInt32 srcslot, int skillID)
        {
            LogManager.Log_Debug(string.Format("On_LevelUpSkillResult {0}",result.GetString()));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_LevelUpSkill(skillID);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// A success runs the menu's evolve hook and then posts first_evolve to ChargeManager. A
        /// coin shortage gets its prompt.
        /// </summary>
        public void On_EvolveCardResult(EServerErrorType reason)
        {
            LogManager.Log_Debug(string.Format("On_EvolveCardResult {0}",reason.GetString()));
            PanelManagerCtrl.HideWait();
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_CardEvolveOK();
                ChargeManager.Instance.PostMessage("first_evolve",new object[]{});
            }
            else if (reason.Get() == EServerError.BAG_MONEY_WOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughCoin();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
        }

        /// <summary>
        /// The result arrives as a raw Int32 and is wrapped in EServerErrorType so the usual lookup
        /// and comparison apply. The popup shows for every result. A success also passes bag,
        /// source slot and destination slot to the menu.
        /// </summary>
        public void On_splitComposeCardAck(byte bagID, UInt32 slot, UInt32 desslot, Int32 returncode)
        {
            LogManager.Log_Debug(string.Format("On_splitComposeCardAck bagID{0}:slot{1}",bagID,slot));
            PanelManagerCtrl.HideWait();
            EServerErrorType erroType = new EServerErrorType(returncode);
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(erroType));
            if (erroType.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_splitComposeCardAck(bagID, slot, desslot);
            }
        }
        /// <summary>
        /// Same flow as the card variant without a destination slot. Its log line reuses the label
        /// On_splitComposeCardAck.
        /// </summary>
        public void On_splitComposeAck(byte bagID, UInt32 slot, Int32 returncode)
        {
            LogManager.Log_Debug(string.Format("On_splitComposeCardAck bagID{0}:slot{1}", bagID, slot));
            PanelManagerCtrl.HideWait();
            EServerErrorType erroType = new EServerErrorType(returncode);
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(erroType));
            if (erroType.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_splitComposeAck(bagID, slot);
            }
        }

        /// <summary>
        /// On success, every cached level-up reward whose levelID equals level gets its flag set to
        /// 2 in place, then the menu is told.
        /// </summary>
        public void On_GetLevelupRewardAck(Int32 level, vectorInt itemIDVec, EServerErrorType returnCode)
        {
            LogManager.Log_Debug("On_GetLevelupRewardAck"+returnCode.GetString());
            PanelManagerCtrl.HideWait();
            if(returnCode.Get() == EServerError.OPERATE_SUCCESS)
            {
                foreach (KeyValuePair<int, SLevelupReward> temp in PlayerInfomation.Instance.LevelupReward)
                {
                    if (temp.Value.LevelupRewardInfo.levelID == level)
                    {
                        temp.Value.LevelupRewardInfo.flag = 2;
                    }
                }
                MenuObject.Instance.On_GetLevelupReward(level);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(returnCode));
            }
        }

        /// <summary>
        /// Upserts each reward by levelID. Entries already cached but absent from this list stay as
        /// they were.
        /// </summary>
        public void On_SendLevelupRewardList(vectorSLevelupReward levelupRwardVec)
        {
            LogManager.Log_Debug("On_SendLevelupRewardList "+levelupRwardVec.Count);
            PanelManagerCtrl.HideWait();
            foreach (SLevelupReward levelupReward in levelupRwardVec)
            {
                if (PlayerInfomation.Instance.LevelupReward.ContainsKey(levelupReward.LevelupRewardInfo.levelID))
                {
                    PlayerInfomation.Instance.LevelupReward[levelupReward.LevelupRewardInfo.levelID] = levelupReward;
                }
                else
                {
                    PlayerInfomation.Instance.LevelupReward.Add(levelupReward.LevelupRewardInfo.levelID,levelupReward);
                }
            }

            MenuObject.Instance.On_SendLevelupReward();
        }

        /// <summary>
        /// Single-entry form of the upsert in On_SendLevelupRewardList, without a menu
        /// notification.
        /// </summary>
        public void On_UpdateLevelReward(SLevelupReward levelupReward)
        {
            if(PlayerInfomation.Instance.LevelupReward.ContainsKey(levelupReward.LevelupRewardInfo.levelID))
            {
                PlayerInfomation.Instance.LevelupReward[levelupReward.LevelupRewardInfo.levelID] = levelupReward;
            }
            else
            {
                 PlayerInfomation.Instance.LevelupReward.Add(levelupReward.LevelupRewardInfo.levelID, levelupReward);
            }
        }

        /// <summary>
        /// On success, sets getflag to true on the cached online reward entry whose ID matches,
        /// then notifies the menu and shows the result.
        /// </summary>
        public void On_GetDayOnlineRewardResult(EServerErrorType result, int ID, vectorInt itemVec)
        {
            LogManager.Log_Debug("On_GetDayOnlineRewardResult " + result.GetString() + " " + ID);
            PanelManagerCtrl.HideWait();
            if(result.Get() == EServerError.OPERATE_SUCCESS)
            {
                foreach (KeyValuePair<int, SOnlineOneRewardInfo> temp in PlayerInfomation.Instance.OnlineRewardInfo.rewardinfo)
                {
                    SOnlineOneRewardInfo info = temp.Value;
                    if(info.OnlineOneRewardInfoSimple.ID == ID)
                    {
                        info.OnlineOneRewardInfoSimple.getflag = true;
                    }
                }
                MenuObject.Instance.On_GetDayOnlineReward(ID);
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// Replaces the whole online reward info and stamps Panel_TimeGift.GiftTime with the
        /// current UTC time, recording locally when this info arrived.
        /// </summary>
        public void On_UpdateDayOnlineRewardInfo(SDayOnlineRewardInfo info)
        {
            LogManager.Log_Debug("On_UpdateDayOnlineRewardInfo "+ info.rewardinfo.Count);
            PlayerInfomation.Instance.OnlineRewardInfo = info;
            Panel_TimeGift.GiftTime = DateTime.UtcNow;
            MenuObject.Instance.On_UpdateDayOnlineReward();
        }

        /// <summary>
        /// On success, sets the status entry for DayID to 2 at index DayID - 1, because day ids
        /// start at 1: DayID 3 writes index 2. The loop only confirms that DayID is a key of
        /// itemInfoSimpleMap; a DayID not present writes nothing.
        /// </summary>
        public void On_GetDayeRewardAck(Int32 DayID, EServerErrorType reason, vectorInt itemIDVec)
        {
            LogManager.Log_Debug("On_GetDayeRewardAck " + reason.GetString() + "DayID" + DayID);
            PanelManagerCtrl.HideWait();
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                foreach (KeyValuePair<int, mapIntInt> temp in PlayerInfomation.Instance.DayRewrad.itemInfoSimpleMap)
                {
                    int dayCount = temp.Key;
                    if(dayCount == DayID)
                    {
                        PlayerInfomation.Instance.DayRewrad.DayRewardSimple.dayRewardStatusVec[dayCount-1] = 2;
                    }
                }
                MenuObject.Instance.On_GetDayeReward(DayID);
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
        }

        /// <summary>
        /// Replaces the stored daily reward data that On_GetDayeRewardAck later updates, then
        /// refreshes the view.
        /// </summary>
        public void On_SendDailyRewardList(SDayReward dayRewardSerial)
        {
            PlayerInfomation.Instance.DayRewrad = dayRewardSerial;
            MenuObject.Instance.On_SendDailyReward();
        }

        public void On_GetAccumulateRewardAck(Int32 DayID, EServerErrorType reason)
        {
        }

        public void On_SendCumulativeRewardList(SDayReward dayRewardAccumulate)
        {
        }

        /// <summary>
        /// Passes the free card bag id, its begin flag and the remaining time straight to the menu.
        /// </summary>
        public void On_UpdateFreeShopCardBagBegin(Int32 cardbagID, Int32 isBegin, Int32 leftTime)
        {
            LogManager.Log_Debug(string.Format("On_UpdateFreeShopCardBagBegin:{0}:{1}:{2}", cardbagID, isBegin, leftTime));
            MenuObject.Instance.On_UpdateFreeShopCardBagBegin(cardbagID, isBegin, leftTime);
        }

        /// <summary>
        /// Hides the wait indicator only when isUpdate is false. With isUpdate true any wait
        /// indicator stays up. The item list is forwarded either way.
        /// </summary>
        public void On_SendShopRareitemTrackInfo(Boolean isUpdate, vectorShopItemInfos vectorShopItem)
        {
            LogManager.Log_Debug("On_SendShopRareitemTrackInfo "+isUpdate+"vectorShopItem:"+vectorShopItem.Count);
            if (!isUpdate)
            {
                PanelManagerCtrl.HideWait();
            }
            MenuObject.Instance.On_SendShopRareitemTrackInfo(vectorShopItem);
        }

        /// <summary>
        /// Paid card-bag purchases and the free variant below end in the same menu hook and success
        /// sound.
        /// </summary>
        public void On_BuyItemSuccAck(Int32 isRare, SBuyItemInfo info, VecItemInfoSimple cardVec)
        {
            LogManager.Log_Debug("On_BuyItemSuccAck " + cardVec.Count);
            PanelManagerCtrl.HideWait();
            MenuObject.Instance.On_BuyItemSuccAck(info, cardVec);
            SoundManager.Instance.uiSounds.Play("UI_Success", SoundManager.Instance.gameObject);
        }

        public void On_BuyShopCardBagForFreeAck(Int32 shopType, SBuyItemInfo info, VecItemInfoSimple cardVec)
        {
            LogManager.Log_Debug(string.Format("On_BuyShopCardBagForFreeAck,shopType:{0}cardVec:{1} ",shopType,cardVec.Count));
            PanelManagerCtrl.HideWait();
            MenuObject.Instance.On_BuyItemSuccAck(info, cardVec);
            SoundManager.Instance.uiSounds.Play("UI_Success", SoundManager.Instance.gameObject);
        }

        //天梯
        public void On_UpdatePvpMoney(UInt32 pvpMoney)
        {
            // Stores the new PvP currency and passes the same narrowed value to the menu.
            PlayerInfomation.Instance.pvpMoney = (int)pvpMoney;
            MenuObject.Instance.On_UpdatePvpMoney((int)pvpMoney);
        }

        /// <summary>
        /// A success hands the list, currency, state narrowed to Int32, refresh cost and refresh
        /// time widened to Int64 to the PvP shop view.
        /// </summary>
        public void On_RequestPvpShopResult(EServerErrorType reason, vectorInt pvplist, Int32 pvpMoney, UInt64 state, Int32 refreshGold, UInt64 freshTime)
        {
            LogManager.Log_Debug(string.Format("On_RequestPvpShopResult:{0}:{1}:{2}:{3}:{4}:{5}", reason.GetString(), pvplist.Count, pvpMoney, state, refreshGold, freshTime));
            PanelManagerCtrl.HideWait();
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_RequestPVPShop(pvplist, pvpMoney, (Int32)state, refreshGold, (Int64)freshTime);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
        }

        /// <summary>
        /// The popup shows for every result; only the sound depends on success.
        /// </summary>
        public void On_BuyPvpShopItemResult(EServerErrorType reason)
        {
            LogManager.Log_Debug(string.Format("On_BuyPvpShopItemResult"));
            PanelManagerCtrl.HideWait();
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_BuyArenaShopItem();
                SoundManager.Instance.uiSounds.Play("UI_Success", SoundManager.Instance.gameObject);
            }
            else
            {
                SoundManager.Instance.uiSounds.Play("UI_Failure", SoundManager.Instance.gameObject);
            }
        }

        /// <summary>
        /// A success reuses On_RequestPVPShop with the refreshed list. Coin and gold shortages use
        /// their prompts without any sound. Other failures show the error and play the failure
        /// sound.
        /// </summary>
        public void On_RefreshPvpShopResult(EServerErrorType reason, vectorInt shoplist, Int32 pvpMoney, UInt64 state, Int32 refreshGold, UInt64 freshTime)
        {
            LogManager.Log_Debug(string.Format("On_RefreshPvpShopResult"));
            PanelManagerCtrl.HideWait();
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
                MenuObject.Instance.On_RequestPVPShop(shoplist, pvpMoney, (Int32)state, refreshGold, (Int64)freshTime);
                SoundManager.Instance.uiSounds.Play("UI_Success", SoundManager.Instance.gameObject);
            }
            else if (reason.Get() == EServerError.BAG_MONEY_WOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughCoin();
            }
            else if (reason.Get() == EServerError.BAG_MONEY_GOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughGold();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
                SoundManager.Instance.uiSounds.Play("UI_Failure", SoundManager.Instance.gameObject);
            }
        }

        /// <summary>
        /// A success updates the BOSS shop view with state, refresh cost and refresh time.
        /// Shortages and other errors follow the usual three-way split.
        /// </summary>
        public void On_BossShopResult(EServerErrorType reason, vectorInt shoplist, Int32  state, Int32 refreshGold, UInt64 freshTime)
        {
             LogManager.Log_Debug("On_BossShopResult"+EServerErrorTypeLoc.GetLocalizedString(reason)+ "shoplist:"+shoplist.Count+":refreshGold"+ refreshGold+"freshTime:"+freshTime);
            PanelManagerCtrl.HideWait();
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_ShopUpdate(ShopType.BOSS,shoplist, state, refreshGold, (Int64)freshTime);
            }
            else if (reason.Get() == EServerError.BAG_MONEY_WOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughCoin();
            }
            else if (reason.Get() == EServerError.BAG_MONEY_GOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughGold();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
        }

        /// <summary>
        /// Energy stones are stored as BossMoney, the same field the account details set from
        /// energyStone.
        /// </summary>
        public void On_UpdateEnergyStone(Int32 energyStone)
        {
            LogManager.Log_Debug("On_UpdateEnergyStone");
            PlayerInfomation.Instance.BossMoney = energyStone;
            MenuObject.Instance.On_BossMoneyUpdate();
        }

        /// <summary>
        /// No result code is checked: honor is stored as LostIslandMoney and the shop view is
        /// updated unconditionally.
        /// </summary>
        public void On_RequestLostShopResult(vectorInt shoplist, Int32 honor, UInt64 state, Int32 refreshGold, Int32 unlock, UInt64 freshTime)
        {
            LogManager.Log_Debug(string.Format("On_RequestLostShopResult:{0}  honor:{1}  state:{2}  refreshGold:{3}   freshTime:{4}", shoplist.Count,honor,state,refreshGold, freshTime));
            PanelManagerCtrl.HideWait();
            PlayerInfomation.Instance.LostIslandMoney = honor;
            MenuObject.Instance.On_RequestLostShop(ShopType.LostIsland,shoplist, (Int32)state, refreshGold, (Int64)freshTime);
        }

        /// <summary>
        /// The popup shows for every result; only the menu hook and the sound depend on success.
        /// </summary>
        public void On_BuyLostShopItemResult(EServerErrorType reason)
        {
            LogManager.Log_Debug(string.Format("On_BuyLostShopItemResult"));
            PanelManagerCtrl.HideWait();
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_BuyLostIslandShopItem();
                SoundManager.Instance.uiSounds.Play("UI_Success", SoundManager.Instance.gameObject);
            }
            else
            {
                SoundManager.Instance.uiSounds.Play("UI_Failure", SoundManager.Instance.gameObject);
            }
        }

        public void On_UnlockLostShopResult(EServerErrorType reason, Int32 ID)
        {
        }

        /// <summary>
        /// A success stores the new honor balance before refreshing the Lost Island shop view.
        /// Failures follow the coin, gold and generic split.
        /// </summary>
        public void On_RefreshLostShopResult(EServerErrorType reason, vectorInt shoplist, Int32 honor, UInt64 state, Int32 refreshGold, Int32 unlock, UInt64 freshTime)
        {
            LogManager.Log_Debug(string.Format("On_RefreshLostShopResult"));
            PanelManagerCtrl.HideWait();
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                PlayerInfomation.Instance.LostIslandMoney = honor;
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
                MenuObject.Instance.On_RequestLostShop(ShopType.LostIsland, shoplist, (Int32)state, refreshGold, (Int64)freshTime);
                SoundManager.Instance.uiSounds.Play("UI_Success", SoundManager.Instance.gameObject);
            }
            else if (reason.Get() == EServerError.BAG_MONEY_WOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughCoin();
            }
            else if (reason.Get() == EServerError.BAG_MONEY_GOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughGold();
            }
            else
            {
                SoundManager.Instance.uiSounds.Play("UI_Failure", SoundManager.Instance.gameObject);
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
        }

        /// <summary>
        /// Honor is kept in LostIslandMoney, the field the Lost Island shop handlers also write.
        /// </summary>
        public void On_updateHonor(Int32 money)
        {
            LogManager.Log_Debug(string.Format("On_updateHonor"));
            PlayerInfomation.Instance.LostIslandMoney = money;
            MenuObject.Instance.On_UpdateLostIslandMoney();
        }

        /// <summary>
        /// Upserts friends and applicants by account key, then stores the daily energy receive
        /// count and the friend cap. Accounts already cached but missing from this message are
        /// kept, so this adds or refreshes entries but never prunes them.
        /// </summary>
        public void On_GetRelationDataResult(SRelationInfo relationData)
        {
            LogManager.Log_Debug(string.Format("On_GetRelationDataResult {0},beApplyMap:{1}", relationData.friendMap.Count,relationData.beApplyMap.Count));
            foreach (KeyValuePair<string, SFriendInfo> friend in relationData.friendMap)
            {
                if (PlayerInfomation.Instance.FriendDict.ContainsKey(friend.Key))
                {
                        PlayerInfomation.Instance.FriendDict[friend.Key] = new PlayerInfo(friend.Value);
                }
                else
                {
                    PlayerInfomation.Instance.FriendDict.Add(friend.Key, new PlayerInfo(friend.Value));
                }
            }

            foreach (KeyValuePair<string, SFriendApplyInfo> friendBeApply in relationData.beApplyMap)
            {
                if (PlayerInfomation.Instance.FriendApplicantDict.ContainsKey(friendBeApply.Key))
                {
                    PlayerInfomation.Instance.FriendApplicantDict[friendBeApply.Key] = new PlayerInfo(friendBeApply.Value);
                }
                else
                {
                    PlayerInfomation.Instance.FriendApplicantDict.Add(friendBeApply.Key, new PlayerInfo(friendBeApply.Value));
                }
            }

            PlayerInfomation.Instance.RecvHopeNum = relationData.getEnergyNum;
            PlayerInfomation.Instance.FriendMaxNum = relationData.friendMaxNum;
            MenuObject.Instance.InitFriendRelationData();
        }

        /// <summary>
        /// Same upsert of friends as in On_GetRelationData. Cached friends not in the map remain.
        /// </summary>
        public void On_SendFriendList(mapFriendInfos friendMap)
        {
            LogManager.Log_Debug(string.Format("On_SendFriendList {0}",friendMap.Count));
            foreach (KeyValuePair<string, SFriendInfo> friend in friendMap)
            {
                if (PlayerInfomation.Instance.FriendDict.ContainsKey(friend.Key))
                {
                        PlayerInfomation.Instance.FriendDict[friend.Key] = new PlayerInfo(friend.Value);
                }
                else
                {
                    PlayerInfomation.Instance.FriendDict.Add(friend.Key, new PlayerInfo(friend.Value));
                }
            }
            MenuObject.Instance.InitFriendRelationData();
        }

        public void On_SendFriendApllyList(mapFriendApplyInfos friendApplyMap)
        {
        }

        /// <summary>
        /// Upserts applicants by account key; cached applicants not in the map remain.
        /// </summary>
        public void On_SendFriendBeApplyList(mapFriendApplyInfos friendBeApplyMap)
        {
            LogManager.Log_Debug(string.Format("On_SendFriendBeApplyList {0}",friendBeApplyMap.Count));
            foreach (KeyValuePair<string, SFriendApplyInfo> friend in friendBeApplyMap)
            {
                if (PlayerInfomation.Instance.FriendApplicantDict.ContainsKey(friend.Key))
                {
                    PlayerInfomation.Instance.FriendApplicantDict[friend.Key] = new PlayerInfo(friend.Value);
                }
                else
                {
                    PlayerInfomation.Instance.FriendApplicantDict.Add(friend.Key, new PlayerInfo(friend.Value));
                }
            }
            MenuObject.Instance.InitFriendRelationData();
        }

        /// <summary>
        /// A success shows the sent-request text and posts add_friend to ChargeManager.
        /// On_FriendOperate runs for every result.
        /// </summary>
        public void On_ApplyFriendResult(SFriendApplyInfo applyInfo, EServerErrorType result)
        {
            LogManager.Log_Debug(string.Format("On_ApplyFriendResult {0}",result.GetString()));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                PanelManagerCtrl.ShowPopup(StringLoc.Loc("tSendFriendRequest"));
                ChargeManager.Instance.PostMessage("add_friend",new object[]{});
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
            MenuObject.Instance.On_FriendOperate();
        }

        /// <summary>
        /// On success the account moves from applicants to friends. The menu is told about the
        /// removal and then the addition, in that order.
        /// </summary>
        public void On_AcceptFriendResult(EServerErrorType result, SFriendInfo friendInfo)
        {
            LogManager.Log_Error(string.Format("On_AcceptFriendResult {0}",result.GetString()));
            PanelManagerCtrl.HideWait();
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                PlayerInfomation.Instance.FriendApplicantDict.Remove(friendInfo.account);
                MenuObject.Instance.On_RemoveApplicant(friendInfo.account);
                PlayerInfomation.Instance.FriendDict.Add(friendInfo.account, new PlayerInfo(friendInfo));
                MenuObject.Instance.On_AddFriend(friendInfo.account);
            }
            MenuObject.Instance.On_FriendOperate();
        }

        /// <summary>
        /// On success removes the applicant locally and from the view. The popup and
        /// On_FriendOperate run for every result.
        /// </summary>
        public void On_RefuseFriendResult(string account,EServerErrorType result)
        {
            LogManager.Log_Debug(string.Format("On_RefuseFriendResult {0}:charID:{1}",result.GetString(), account));
            PanelManagerCtrl.HideWait();
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                PlayerInfomation.Instance.FriendApplicantDict.Remove(account);
                MenuObject.Instance.On_RemoveApplicant(account);
            }
            MenuObject.Instance.On_FriendOperate();
        }

        /// <summary>
        /// On success removes the friend locally and from the view. The popup and On_FriendOperate
        /// run for every result.
        /// </summary>
        public void On_DeleteFriendResult(string account, EServerErrorType result)
        {
             LogManager.Log_Debug(string.Format("On_DeleteFriendResult {0},account{1}",result.GetString(),account));
            PanelManagerCtrl.HideWait();
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                PlayerInfomation.Instance.FriendDict.Remove(account);
                MenuObject.Instance.On_RemoveFriend(account);
            }
            MenuObject.Instance.On_FriendOperate();
        }

        /// <summary>
        /// A server-side removal needs no result check: the friend is dropped and both views
        /// refresh.
        /// </summary>
        public void On_DeleteFriendNotify(string account)
        {
            LogManager.Log_Debug(string.Format("On_DeleteFriendNotify account：{0}", account));
            PlayerInfomation.Instance.FriendDict.Remove(account);
            MenuObject.Instance.On_RemoveFriend(account);
            MenuObject.Instance.On_FriendOperate();
        }

        /// <summary>
        /// Adds the new friend by account and announces it. The log shows the nickname, not the
        /// account.
        /// </summary>
        public void On_AddFriendNotify(SFriendInfo friendInfo)
        {
            LogManager.Log_Debug(string.Format("On_AddFriendNotify Account{0}",friendInfo.nickname));
            PlayerInfomation.Instance.FriendDict.Add(friendInfo.account, new PlayerInfo(friendInfo));
            MenuObject.Instance.On_AddFriend(friendInfo.account);
            MenuObject.Instance.On_FriendOperate();
        }

        public void On_DeleteFriendAppyNotify(string account)
        {
        }

        /// <summary>
        /// Adds the applicant under its account and refreshes friend operations. No dedicated
        /// applicant hook is called.
        /// </summary>
        public void On_NewFriendApplyNotify(SFriendApplyInfo applyInfo)
        {
            LogManager.Log_Debug(string.Format("On_NewFriendApplyNotify {0}",applyInfo.nickname));
            PlayerInfomation.Instance.FriendApplicantDict.Add(applyInfo.account, new PlayerInfo(applyInfo));
            MenuObject.Instance.On_FriendOperate();
        }

        public void On_FriendOnlineNotify(string account, Boolean isOnline)
        {
        }

        /// <summary>
        /// Updates the friend cap only. The log line uses the label On_IncreaseFriendMaxNumResult.
        /// </summary>
        public void On_UpdateFriendMaxNum(Int32 num)
        {
            LogManager.Log_Debug(string.Format("On_IncreaseFriendMaxNumResult {0}",num));
            PlayerInfomation.Instance.FriendMaxNum = num;
        }

        /// <summary>
        /// Converts the candidate map into a list of PlayerInfo in the map's enumeration order for
        /// the random friend view.
        /// </summary>
        public void On_GetRandFriendListResult(mapFriendApplyInfos friendMap)
        {
            LogManager.Log_Debug(string.Format("On_GetRandFriendListResult {0}",friendMap.Count));
            List<PlayerInfo> friendList = new List<PlayerInfo>();
            foreach (KeyValuePair<string, SFriendApplyInfo> friend in friendMap)
            {
                friendList.Add(new PlayerInfo(friend.Value));
            }
            MenuObject.Instance.On_GetRandomFriendList(friendList);
        }

        public void On_ClearOneDayDataNotify()
        {
        }

        /// <summary>
        /// Stores the candidate as NewFriend only while the friend count is below FriendMaxNum. At
        /// or above the cap, the push is dropped with no notification.
        /// </summary>
        public void On_NewCandidateFriend(SFriendApplyInfo friendInfo)
        {
            LogManager.Log_Debug(string.Format("On_NewCandidateFriend {0}",friendInfo.nickname));
            if (PlayerInfomation.Instance.FriendDict.Count < PlayerInfomation.Instance.FriendMaxNum)
            {
                PlayerInfomation.Instance.NewFriend = new PlayerInfo(friendInfo);
                MenuObject.Instance.On_FriendOperate();
            }
        }

        /// <summary>
        /// A nickname search result is shown through the same view as random candidates, as a
        /// one-entry list.
        /// </summary>
        public void On_GetCharInfoByNicknameResult(SFriendApplyInfo charInfo, EServerErrorType result)
        {
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                List<PlayerInfo> friendList = new List<PlayerInfo>();
                friendList.Add(new PlayerInfo(charInfo));
                MenuObject.Instance.On_GetRandomFriendList(friendList);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// Updates the friend's cooldown only if the account is known. On_FriendOperate runs either
        /// way.
        /// </summary>
        public void On_UpdateFriendCardUsedTime(string friendAccount, Int64 cardUsedTime)
        {
             LogManager.Log_Debug(string.Format("On_UpdateFriendCardUsedTime {0} {1}",friendAccount,cardUsedTime));
            if (PlayerInfomation.Instance.FriendDict.ContainsKey(friendAccount))
            {
                PlayerInfomation.Instance.FriendDict[friendAccount].Cooldown = cardUsedTime;
                MenuObject.Instance.On_FriendCooldownUpdate(friendAccount);
            }
            MenuObject.Instance.On_FriendOperate();
        }

        /// <summary>
        /// On success updates the cooldown of a known friend. Coin and gold shortages get their
        /// prompts, and other codes get the generic popup.
        /// </summary>
        public void On_SkipFriendCardCooldownResult(string friendAccount, EServerErrorType result, Int64 cardUsedTime)
        {
            LogManager.Log_Debug(string.Format("On_SkipFriendCardCooldownResult {0} {1}",friendAccount,cardUsedTime));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                if (PlayerInfomation.Instance.FriendDict.ContainsKey(friendAccount))
                {
                    PlayerInfomation.Instance.FriendDict[friendAccount].Cooldown = cardUsedTime;
                    MenuObject.Instance.On_FriendCooldownUpdate(friendAccount);
                }
            }
            else if (result.Get() == EServerError.BAG_MONEY_WOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughCoin();
            }
            else if (result.Get() == EServerError.BAG_MONEY_GOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughGold();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// On success, records the sent amount and server time on the friend. It then shows
        /// tGiveFriendEnergy formatted with the amount as {0} and the friend's nickname as {1}.
        /// On_UpdateFriend runs for every result.
        /// </summary>
        public void On_GiveEnergyResult(string account, Int32 energy, Int64 curTime, EServerErrorType result)
        {
            LogManager.Log_Debug(string.Format("On_GiveEnergyResult account:{0} energy:{1} curTime:{2} result:{3}",account,energy,curTime,EServerErrorTypeLoc.GetLocalizedString(result)));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                if (PlayerInfomation.Instance.FriendDict.ContainsKey(account))
                {
                    PlayerInfo info = PlayerInfomation.Instance.FriendDict[account];
                    info.sendValue = (Int32)energy;
                    info.sendTime = curTime;
                }
                PanelManagerCtrl.ShowPopup(string.Format(StringLoc.Loc("tGiveFriendEnergy"), energy,PlayerInfoDataTool.FriendNickName(account)));
                MenuObject.Instance.On_GiveEnergyResult(account);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
            MenuObject.Instance.On_UpdateFriend();
        }

        /// <summary>
        /// On success, clears the friend's pending received energy to 0. The popup uses the fixed
        /// GameEnum.SendEnergyHopeNum rather than an amount from the reply, and appears only if the
        /// friend is in FriendDict.
        /// </summary>
        public void On_GetEnergyResult(string account, EServerErrorType result)
        {
             LogManager.Log_Debug(string.Format("On_GetEnergyResult account:{0} result:{1}",account,EServerErrorTypeLoc.GetLocalizedString(result)));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                if (PlayerInfomation.Instance.FriendDict.ContainsKey(account))
                {
                    PlayerInfo info = PlayerInfomation.Instance.FriendDict[account];
                    PanelManagerCtrl.ShowPopup(string.Format(StringLoc.Loc("tGetEnergy"),GameEnum.SendEnergyHopeNum,PlayerInfoDataTool.FriendNickName(account)));
                    info.recvValue = 0;
                }
                MenuObject.Instance.On_GetEnergyResult(account);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
            MenuObject.Instance.On_UpdateFriend();
        }

        /// <summary>
        /// Records energy a friend sent and when it was sent, for known accounts only. The friend
        /// view refreshes regardless.
        /// </summary>
        public void On_GiveEnergyNotify(string account, Int32 energy, Int64 getTime)
        {
            if (PlayerInfomation.Instance.FriendDict.ContainsKey(account))
            {
                PlayerInfo info = PlayerInfomation.Instance.FriendDict[account];
                info.recvValue = (Int32)energy;
                info.recvTime = getTime;
            }
            MenuObject.Instance.On_UpdateFriend();
        }

        /// <summary>
        /// Overwrites all four send and receive fields at once, narrowing both energy amounts to
        /// Int32.
        /// </summary>
        public void On_UpdateFriendEnergyData(string account, Int64 sendTime, Int64 sendEnergy, Int64 getTime, Int64 getEnergy)
        {
            LogManager.Log_Debug(string.Format("On_UpdateFriendEnergyData,account:{0} sendTime:{1} sendEnergy:{2} getTime:{3} getEnergy:{4}",account,sendTime,sendEnergy,getTime,getEnergy));
            if (PlayerInfomation.Instance.FriendDict.ContainsKey(account))
            {
                PlayerInfo info = PlayerInfomation.Instance.FriendDict[account];
                info.recvValue = (Int32)getEnergy;
                info.recvTime = getTime;
                info.sendTime = sendTime;
                info.sendValue = (Int32)sendEnergy;
            }
            MenuObject.Instance.On_UpdateFriend();
        }

        /// <summary>
        /// Stores the count of energy gifts received today, the same field On_GetRelationDataResult
        /// fills from getEnergyNum.
        /// </summary>
        public void On_UpdateFriendEnergyGetNum(Int32 num)
        {
            LogManager.Log_Debug(string.Format("On_UpdateFriendEnergyGetNum"));
            PlayerInfomation.Instance.RecvHopeNum = num;
            MenuObject.Instance.On_UpdateFriend();
        }

        /// <summary>
        /// The popup is shown on both branches. Only a success also notifies the menu.
        /// </summary>
        public void On_GiveAllEnergyResult(EServerErrorType result)
        {
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
                MenuObject.Instance.On_GiveAllEnergyResult();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// The popup is shown on both branches. Only a success also notifies the menu.
        /// </summary>
        public void On_GetAllEnergyResult(EServerErrorType result)
        {
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
                MenuObject.Instance.On_GetAllEnergyResult();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        public void On_taskCompleteNTF(Int32 MisssionID, Int32 taskID, Int32 exp, Int32 coin, Int32 gold, Int32 hope)
        {
        }

        public void On_MissionCompleteNTF(Int32 MisssionID, Int32 exp, Int32 coin, Int32 gold, Int32 hope)
        {
        }

        /// <summary>
        /// Upserts each daily mission track by missionId. Missions already cached but absent from
        /// the list are kept.
        /// </summary>
        public void On_MissionListAck(vectorSAcceptMissionRelate SAcceptMissionRelateVec)
        {
            foreach (SAcceptMissionRelate temp in SAcceptMissionRelateVec)
            {
                if (PlayerInfomation.Instance.DailyMissionInfo.ContainsKey(temp.missionTrack.missionId))
                {
                    PlayerInfomation.Instance.DailyMissionInfo[temp.missionTrack.missionId] = temp.missionTrack;
                }
                else
                {
                    PlayerInfomation.Instance.DailyMissionInfo.Add(temp.missionTrack.missionId, temp.missionTrack);
                }
            }
            MenuObject.Instance.On_SendMissionList();
        }

        public void On_MissionFailedNTF(Int32 MisssionID, EServerErrorType reason)
        {

        }

        /// <summary>
        /// Plays sounds through UISoundManager.instance, while most other handlers here use
        /// SoundManager.Instance.uiSounds.
        /// </summary>
        public void On_CommitMissionAck(Int32 missionID, EServerErrorType reason)
        {
            LogManager.Log_Debug("On_CommitMissionAck:" + reason.GetString() + " missionID:" + missionID);
            PanelManagerCtrl.HideWait();
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_CommitMission(missionID);
                UISoundManager.instance.Play("UI_Success");
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
                UISoundManager.instance.Play("UI_Failure");
            }
        }

        /// <summary>
        /// Upserts one mission track and then hands that same object to the menu.
        /// </summary>
        public void On_UpdateDailyMissionInfo(SDailyMissionTrackInfo missionTrackInfo)
        {
            LogManager.Log_Debug("missionTrackInfo.missionId" + missionTrackInfo.missionId + "missionTrackInfo.nowCount" + missionTrackInfo.nowCount);
            if(PlayerInfomation.Instance.DailyMissionInfo.ContainsKey(missionTrackInfo.missionId))
            {
                PlayerInfomation.Instance.DailyMissionInfo[missionTrackInfo.missionId] = missionTrackInfo;
            }
            else
            {
                PlayerInfomation.Instance.DailyMissionInfo.Add(missionTrackInfo.missionId, missionTrackInfo);
            }
            MenuObject.Instance.On_MissionUpdate(missionTrackInfo);
        }

        //竞技场
        public void On_CreatePvPGameResult(EServerErrorType reason)
        {
            // A success opens the PvP room. A ticket shortage shows the PvP prompt instead of the
            // generic popup.
            LogManager.Log_Debug(string.Format("On_CreatePvPGameResult, reason:{0}", reason.GetString()));
            PanelManagerCtrl.HideWait();
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_CreatePVPRoom();
            }
            else if ( reason.Get() == EServerError.BATTLE_TICKET_NOT_ENOUGH)
            {
                MenuObject.Instance.On_PVPShowPopUp();
            }
            else
            {
                LogManager.Log_Debug(string.Format("On_CreatePvPGameResult {0}",reason.GetString()));
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
        }
        /// <summary>
        /// Before loading the battle scene, sets GameType to PVPGame and MapID to -1, the same
        /// MapID the replay handler sets.
        /// </summary>
        public void On_StartPvPGameResult(EServerErrorType reason)
        {
            LogManager.Log_Debug(string.Format("On_StartPvPGameResult, reason:{0}", reason.GetString()));
            PanelManagerCtrl.HideWait();
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                PlayerInfomation.Instance.GameType =(Int32)EngGameType.PVPGame;
                PlayerInfomation.Instance.MapID = -1;
                UIManager.LoadScene("Menu_Battle");
            }
            else
            {
                LogManager.Log_Debug(string.Format("On_StartPvPGameResult {0}",reason.GetString()));
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
        }

        /// <summary>
        /// Clears Panel_PVPHome.m_SendIntoRommFlag whatever the result, as the opponent request
        /// handlers also do.
        /// </summary>
        public void On_QuitPvPGameResult(EServerErrorType reason)
        {
            Panel_PVPHome.m_SendIntoRommFlag = false;
            LogManager.Log_Error(string.Format("On_QuitPvPGameResult {0}",reason.GetString()));
        }

        /// <summary>
        /// Clears PvPOpponentInfos and rebuilds it keyed by arrival order, so three opponents get
        /// keys 0, 1 and 2.
        /// </summary>
        public void On_RequestPvPOpponentOK(vectoPvPOpponentInfos infoVec)
        {
            Panel_PVPHome.m_SendIntoRommFlag = false;
            LogManager.Log_Debug(string.Format("On_RequestPvPOpponentOK {0}",infoVec.Count));
            PanelManagerCtrl.HideWait();
            PlayerInfomation.Instance.PvPOpponentInfos.Clear();
            int count = 0;
            foreach (SPvPOpponentInfo oppoInfo in infoVec)
            {
                PlayerInfomation.Instance.PvPOpponentInfos.Add(count, new PlayerInfo(oppoInfo));
                ++count;
            }
            MenuObject.Instance.On_FindOpponent();
        }

        /// <summary>
        /// After showing the error, sends QuitPvPGame so the server-side room is left, then tells
        /// the menu the search failed.
        /// </summary>
        public void On_RequestPvPOpponentFailed(EServerErrorType reason)
        {
            Panel_PVPHome.m_SendIntoRommFlag = false;
            LogManager.Log_Error( string.Format("On_RequestPvPOpponentFailed {0}",EServerErrorTypeLoc.GetLocalizedString(reason)));
            PanelManagerCtrl.HideWait();
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.QuitPvPGame());
            MenuObject.Instance.On_RequestPvPOpponentFailed();
        }

        public void On_SetPvPAttackCardOK(vectorPvPAttackCard cardList, vectorSPvPFriendCard friendcardList)
        {
            // Only logs. Neither card list is stored.
            LogManager.Log_Debug("On_SetPvPAttackCardOK,");
        }

        public void On_SetPvPAttackCardFailed(EServerErrorType reason)
        {
            LogManager.Log_Debug(string.Format("On_SetPvPAttackCardFailed: {0}",EServerErrorTypeLoc.GetLocalizedString(reason)));
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
        }

        /// <summary>
        /// Removes the attack report by id and refreshes the attack list.
        /// </summary>
        public void On_DelAttackBattlefieldReport(Int64 ID)
        {
            LogManager.Log_Error(string.Format("On_DelAttackBattlefieldReport: {0}", ID));
            PlayerInfomation.Instance.AttackReport.Remove(ID);
            MenuObject.Instance.On_AttackBattleReportUpdate();
        }

        /// <summary>
        /// Adds the report under its id and announces it before refreshing the attack list.
        /// </summary>
        public void On_UpdateAttackBattlefieldReport(SBattlefieldReport report)
        {
            LogManager.Log_Debug(string.Format("On_UpdateAttackBattlefieldReport: {0}", 1));
            PlayerInfomation.Instance.AttackReport.Add(report.id, report);
            MenuObject.Instance.On_NewAttackBattleReport(report.id);
            MenuObject.Instance.On_AttackBattleReportUpdate();
        }

        /// <summary>
        /// Upserts each attack report by id. Cached reports absent from the list are kept.
        /// </summary>
        public void On_UpdateAttackBattlefieldReportList(vectorBattlefieldReports reportlist)
        {
            LogManager.Log_Debug(string.Format("On_UpdateAttackBattlefieldReportList: {0}", reportlist.Count));
            foreach (SBattlefieldReport report in reportlist)
            {
                if (PlayerInfomation.Instance.AttackReport.ContainsKey(report.id))
                {
                    PlayerInfomation.Instance.AttackReport[report.id] = report;
                }
                else
                {
                    PlayerInfomation.Instance.AttackReport.Add(report.id, report);
                }
            }
            MenuObject.Instance.On_AttackBattleReportUpdate();
        }
        /// <summary>
        /// Removes the defence report by id and refreshes the defence list.
        /// </summary>
        public void On_DelDefenceBattlefieldReport(Int64 ID)
        {
            LogManager.Log_Error(string.Format("On_DelDefenceBattlefieldReport: {0}", ID));
            PlayerInfomation.Instance.DefenceReport.Remove(ID);
            MenuObject.Instance.On_DefenceBattleReportUpdate();
        }

        public void On_UpdateDefenceBattlefieldReport(SBattlefieldReport report)
        {
            LogManager.Log_Error(string.Format("On_UpdateDefenceBattlefieldReport:"));
            // The defence report goes into DefenceReport and announces a new attack report, while
            // the refresh below is for the defence list.
            PlayerInfomation.Instance.DefenceReport.Add(report.id, report);
            MenuObject.Instance.On_NewAttackBattleReport(report.id);
            MenuObject.Instance.On_DefenceBattleReportUpdate();
        }

        /// <summary>
        /// Upserts each defence report by id. Cached reports absent from the list are kept.
        /// </summary>
        public void On_UpdateDefenceBattlefieldReportList(vectorBattlefieldReports reportlist)
        {
            LogManager.Log_Error(string.Format("On_UpdateDefenceBattlefieldReportList:"));
            foreach (SBattlefieldReport report in reportlist)
            {
                if (PlayerInfomation.Instance.DefenceReport.ContainsKey(report.id))
                {
                    PlayerInfomation.Instance.DefenceReport[report.id] = report;
                }
                else
                {
                    PlayerInfomation.Instance.DefenceReport.Add(report.id, report);
                }
            }
            MenuObject.Instance.On_DefenceBattleReportUpdate();
        }

        /// <summary>
        /// Overwrites the whole flag with the server value, whereas On_ReadBattlefieldReportResult
        /// ORs in a single bit. Unknown ids are ignored with no notification.
        /// </summary>
        public void On_UpdateDefenceBattlefieldReportState(Int64 id, Int32 flag)
        {
            LogManager.Log_Error(string.Format("On_UpdateDefenceBattlefieldReportState:"));
            if (PlayerInfomation.Instance.DefenceReport.ContainsKey(id))
            {
                PlayerInfomation.Instance.DefenceReport[id].flag = flag;
                MenuObject.Instance.On_DefenceBattleReportUpdate();
            }
        }

        //晋级排行奖励

        //请求排行榜奖励领取结果消息
        public void On_RequestPvPRankResult(Int32 rank, Int32 reward, Int32 rewardPerHour)
        {
            // Keeps the previous rank in PVPRank_Old before overwriting it. It then stores the
            // hourly rate and reward / 100 using integer division: a reward of 250 stores 2, and
            // 99 stores 0.
            LogManager.Log_Debug(string.Format("On_RequestPvPRankResult, rank:{0}", rank));
            PlayerInfomation.Instance.PVPRank_Old = PlayerInfomation.Instance.PVPRank;
            PlayerInfomation.Instance.PVPRank = rank;
            PlayerInfomation.Instance.PVPrewardHour =rewardPerHour;
            PlayerInfomation.Instance.PVPRewardNum = reward / 100;
            MenuObject.Instance.On_RequestPvPRankResult();
        }
        
        /// <summary>
        /// On success, ORs REPORT_READ into the report's flag, keeping any other bits. The report
        /// lives in the attack or defence collection depending on attack. It is read with the
        /// indexer, so it must already be cached.
        /// </summary>
        public void On_ReadBattlefieldReportResult(EServerErrorType reason,Int64 id,Boolean attack)
        {
            LogManager.Log_Debug(string.Format("On_ReadBattlefieldReportResult, rank:{0}", EServerErrorTypeLoc.GetLocalizedString(reason)));
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                if (attack)
                {
                    PlayerInfomation.Instance.AttackReport[id].flag |= (int)SBattleReportFlag.REPORT_READ;
                    MenuObject.Instance.On_AttackBattleReportUpdate();
                }
                else
                {
                    PlayerInfomation.Instance.DefenceReport[id].flag |= (int)SBattleReportFlag.REPORT_READ;
                    MenuObject.Instance.On_DefenceBattleReportUpdate();
                }
            }
        }

        public void On_RevengePvPOpponentOK(SPvPOpponentInfo info)
        {
            // Only logs; the opponent info is not stored.
            LogManager.Log_Error(string.Format("On_RevengePvPOpponentOK"));
        }

        public void On_RevengePvPOpponentFailed(EServerErrorType reason)
        {
            LogManager.Log_Error(string.Format("On_RevengePvPOpponentFailed"));
        }

        /// <summary>
        /// Stores the replay data, sets MapID to -1 and loads the battle scene. GameType is not
        /// written here, so it keeps its previous value.
        /// </summary>
        public void On_RequestBattlefieldReplyInfoOK(SBattlefieldReplyInfo replyinfo)
        {
            LogManager.Log_Error(string.Format("On_RequestBattlefieldReplyInfoOK"));
            PlayerInfomation.Instance.ReplayFile = replyinfo;
            PlayerInfomation.Instance.MapID = -1;
            UIManager.LoadScene("Menu_Battle");
        }

        public void On_RequestBattlefieldReplyInfoFailed(EServerErrorType result)
        {
             LogManager.Log_Error(string.Format("On_RequestBattlefieldReplyInfoFailed"));
             PanelManagerCtrl.HideWait();
             PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
        }

        /// <summary>
        /// Stores the remaining PvP count and refreshes that counter in the menu.
        /// </summary>
        public void On_UpdatePvpLeftNum(Int32 pvpLeftNum)
        {
            LogManager.Log_Debug(string.Format("On_UpdatePvpLeftNum {0}",pvpLeftNum));
            PlayerInfomation.Instance.pvpLeftNum = pvpLeftNum;
            MenuObject.Instance.On_UpdatePvpLeftNum();
        }

        /// <summary>
        /// A success stores the new next-PvP time and refreshes the cooldown view. A gold shortage
        /// gets its prompt.
        /// </summary>
        public void On_SkipPvPCooldownResult(EServerErrorType reason, Int32 pvpNextTime)
        {
            LogManager.Log_Debug(string.Format("On_SkipPvPCooldownResult {0}",pvpNextTime));
            PanelManagerCtrl.HideWait();
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
                PlayerInfomation.Instance.PvpNextTime = pvpNextTime;
                MenuObject.Instance.On_SkipPvPCooldown();
            }
            else if (reason.Get() == EServerError.BAG_MONEY_GOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughGold();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
        }

        /// <summary>
        /// Both branches show the same localized popup, and no rank data changes.
        /// </summary>
        public void On_GetPvpRankRwardResult(EServerErrorType result)
        {
            LogManager.Log_Error(string.Format("On_GetPvpRankRwardResult {0}",result.GetString()));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// Stores the remaining time in PvpNextTime, the field the cooldown skip also writes, with
        /// no menu notification.
        /// </summary>
        public void On_UpdatePvpLeftTime(Int32 pvpLeftTime)
        {
            LogManager.Log_Debug(string.Format("On_UpdatePvpLeftTime:{0}",pvpLeftTime));
            PlayerInfomation.Instance.PvpNextTime = pvpLeftTime;
        }

        /// <summary>
        /// Converts each leaderboard row to PlayerInfo in order and passes the board type along
        /// with the list.
        /// </summary>
        public void On_RequestPvPLeaderboardOK(ELeaderboardType leaderboardType, vectorPvPLeaderBoardInfos leadboard)
        {
            LogManager.Log_Debug(string.Format("On_RequestPvPLeaderboardOK"));
            PanelManagerCtrl.HideWait();
            List<PlayerInfo> playList = new List<PlayerInfo>();
            foreach (SPvPLeaderBoardInfo  info in leadboard)
            {
                playList.Add(new PlayerInfo(info));
            }
            MenuObject.Instance.On_GetLeaderboardList(leaderboardType, playList);
        }

        public void On_RequestPvPLeaderboardFailed(ELeaderboardType leaderboardType, EServerErrorType result)
        {
            LogManager.Log_Error(string.Format("On_RequestPvPLeaderboardFailed:"));
            PanelManagerCtrl.HideWait();
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
        }

        /// <summary>
        /// pvpLeftNum is stored before the result is checked, so a failed purchase also overwrites
        /// the local count with the server's value. The menu counter is refreshed only on success.
        /// </summary>
        public void On_BuyPvpNumResult(Int32 pvpLeftNum, EServerErrorType result)
        {
            LogManager.Log_Debug(string.Format("On_BuyPvpNumResult "));
            PanelManagerCtrl.HideWait();
            PlayerInfomation.Instance.pvpLeftNum = pvpLeftNum;
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_UpdatePvpLeftNum();
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
            else if (result.Get() == EServerError.BAG_MONEY_GOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughGold();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        public void On_UpdateCurrentTournament(STournamentData tournamentData, Boolean isValid)
        {
        }

        /// <summary>
        /// Stores the soul balance and refreshes its display.
        /// </summary>
        public void On_updateSoul(Int32 soul)
        {
            LogManager.Log_Debug(string.Format("On_updateSoul{0} ", soul));
            PlayerInfomation.Instance.Soul = soul;
            MenuObject.Instance.On_SoulUpdate();
        }


        //装备

        //一键升级装备结果
        public void On_AutoLevelUpEquipResult(EServerErrorType result, byte srcbagID, UInt32 srcslot, Int32 equipslot)
        {
                // A success passes source bag, slot and equipment slot to the same menu hook
                // On_LevelupEquipResult uses. A coin shortage gets its prompt.
                LogManager.Log_Debug("On_AutoLevelUpEquipResult: " + result.GetString());
                PanelManagerCtrl.HideWait();
            if(result.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_LevelupEquipResult(srcbagID,srcslot,equipslot);
            }
            else 
            {
                if(result.Get() == EServerError.BAG_MONEY_WOLD_NOT_ENOUGH)
                {
                    MenuObject.Instance.On_NoEnoughCoin();
                }
                else
                {
                    PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
                }
            }
        }

        //装备装备结果
        public void On_PutOnEquipResult(EServerErrorType result, byte destBagID, UInt32 destSlot, EEquipmentPart destEquipPart, Int32 equipSlot)
        {
                // The menu hook runs for every result. On failure it runs before the error popup.
                LogManager.Log_Debug("On_PutOnEquipResult: " + result.GetString());
               PanelManagerCtrl.HideWait();
               MenuObject.Instance.On_PutOnEquipmentResult();
               if (result.Get() != EServerError.OPERATE_SUCCESS)
                {
                    PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
                }

        }

        //进阶装备结果
        public void On_EvolveEquipResult(EServerErrorType reason, byte srcbagID, UInt32 srcslot, Int32 equipslot)
        {

                // A success passes source bag, slot and equipment slot to the evolve hook. A coin
                // shortage gets its prompt.
                LogManager.Log_Debug("On_EvolveEquipResult: " + reason.GetString());
                PanelManagerCtrl.HideWait();
                if(reason.Get() == EServerError.OPERATE_SUCCESS)
                {
                    MenuObject.Instance.On_EvolveEquipResult(srcbagID,srcslot,equipslot);
                }
                else
                {
                    if (reason.Get() == EServerError.BAG_MONEY_WOLD_NOT_ENOUGH)
                    {
                        MenuObject.Instance.On_NoEnoughCoin();
                    }
                    else
                    {
                        PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
                    }
                }

        }

        //一键强化
        public void On_RequestAutoEquipResult(EServerErrorType reason)
        {
            // A success notifies the menu; any failure shows the generic popup.
            LogManager.Log_Debug("On_RequestAutoEquipResult: " + reason.GetString());
            PanelManagerCtrl.HideWait();
            if(reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_RequestAutoEquipResult();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
        }

        //升级装备结果
        public void On_LevelupEquipResult(EServerErrorType result, byte srcbagID, UInt32 srcslot, Int32 equipslot)
        {
                    // A success hands the equipment position to the level-up hook. A coin shortage
                    // gets its prompt, and everything else the generic popup.
                    LogManager.Log_Debug("On_LevelupEquipResult: " + result.GetString());
                    PanelManagerCtrl.HideWait();
                    if(result.Get() == EServerError.OPERATE_SUCCESS)
                    {
                        MenuObject.Instance.On_LevelupEquipResult(srcbagID,srcslot,equipslot);
                    }
                    else
                    {
                        if (result.Get() == EServerError.BAG_MONEY_WOLD_NOT_ENOUGH)
                        {
                            MenuObject.Instance.On_NoEnoughCoin();
                        }
                        else
                        {
                        PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
                        }
                    }
        }

        //卸载装备结果
        public void On_UninstallEquipResult(EServerErrorType reason)
        {
            // Notifies the menu for every result. The reason is only logged.
            PanelManagerCtrl.HideWait();
            LogManager.Log_Debug("On_UninstallEquipResult: " + reason.GetString());
            MenuObject.Instance.On_UninstallEquipOk();
        }

        //成就系统
        public void On_SendCompleteAchievement(EServerErrorType reason, Int32 AchievementID, Boolean rewardFlag, Int32 rewardID)
        {
            // On success, upserts the reward flag for AchievementID. A true flag shows the reward
            // through the menu and a popup. A false flag hands the id to
            // AchievementManager.OnComplete instead.
            LogManager.Log_Debug("On_SendCompleteAchievement AchievementID: " + AchievementID);
            PanelManagerCtrl.HideWait();
            if(reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                if(PlayerInfomation.Instance.AchievementRewardFlag.ContainsKey(AchievementID))
                {
                    PlayerInfomation.Instance.AchievementRewardFlag[AchievementID] = rewardFlag;
                }
                else
                {
                    PlayerInfomation.Instance.AchievementRewardFlag.Add(AchievementID,rewardFlag);
                }
                if(rewardFlag)
                {
                MenuObject.Instance.On_CompleteAchievement(AchievementID,rewardID);
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
                }
                else
                {
                    AchievementManager.OnComplete(AchievementID);
                }
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
        }

        /// <summary>
        /// Upserts each completed achievement's reward flag, then passes the whole map to
        /// AchievementManager for its initial state.
        /// </summary>
        public void On_SendmapCompletedAchievement(mapCompletedAchievement completedAchievement)
        {
            foreach (KeyValuePair<int, SCompletedAchievementInfo> temp in completedAchievement)
            {
                int key = temp.Key;
                if(PlayerInfomation.Instance.AchievementRewardFlag.ContainsKey(key))
                {
                    PlayerInfomation.Instance.AchievementRewardFlag[key] = temp.Value.rewardflag;
                }
                else
                {
                    PlayerInfomation.Instance.AchievementRewardFlag.Add(temp.Key, temp.Value.rewardflag);
                }
            }
            AchievementManager.OnInitCompleted(completedAchievement);
        }

        /// <summary>
        /// Upserts each criteria progress entry, then passes the map to AchievementManager for its
        /// initial state.
        /// </summary>
        public void On_SendmapCriteriaProgress(mapCriteriaProgress mapCriteriaProgress)
        {
            foreach (KeyValuePair<int, CriteriaProgress> temp in mapCriteriaProgress)
            {
                int key = temp.Key;
                if (PlayerInfomation.Instance.AchievementProgress.ContainsKey(key))
                {
                    PlayerInfomation.Instance.AchievementProgress[key] = temp.Value;
                }
                else
                {
                    PlayerInfomation.Instance.AchievementProgress.Add(key, temp.Value);
                }
            }
            AchievementManager.OnInitCriteriaProgress(mapCriteriaProgress);
        }

        /// <summary>
        /// The entry is cached before the menu and AchievementManager are told, so both read the
        /// updated progress.
        /// </summary>
        public void On_UpdateCriteriaProgress(CriteriaProgress criteriaProgress)
        {
            if (PlayerInfomation.Instance.AchievementProgress.ContainsKey(criteriaProgress.ID))
            {
                PlayerInfomation.Instance.AchievementProgress[criteriaProgress.ID] = criteriaProgress;
            }
            else
            {
                PlayerInfomation.Instance.AchievementProgress.Add(criteriaProgress.ID,criteriaProgress);
            }
            MenuObject.Instance.On_CriteriaProgress(criteriaProgress);
            AchievementManager.OnProgress(criteriaProgress);
        }

        /// <summary>
        /// A success calls the send-OK hook; a failure shows the error. On_MailUpdate runs for
        /// every result.
        /// </summary>
        public void On_SendMailResult(EServerErrorType result, SMailInfo mailInfo)
        {
            LogManager.Log_Debug("On_SendMailResult" + EServerErrorTypeLoc.GetLocalizedString(result));
            PanelManagerCtrl.HideWait();
            if(result.Get() ==EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_SendMailOK();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
            MenuObject.Instance.On_MailUpdate();
        }

        /// <summary>
        /// Adds each new mail by id and announces it individually, then refreshes the list once at
        /// the end.
        /// </summary>
        public void On_RecvNewMail(vectorMailInfos vectorMailInfo)
        {
            LogManager.Log_Debug("On_RecvNewMail: " + vectorMailInfo.Count);
            foreach(SMailInfo mailInfo in vectorMailInfo)
            {
                PlayerInfomation.Instance.Mails.Add(mailInfo.id,mailInfo);
                MenuObject.Instance.On_RecvNewMail(mailInfo.id);
            }
            MenuObject.Instance.On_MailUpdate();
        }

        /// <summary>
        /// Replaces mails by id through remove then add. Cached mails not in the list stay.
        /// </summary>
        public void On_GetPlayerMailResult(vectorMailInfos vectorMailInfo)
        {
            LogManager.Log_Debug("On_GetPlayerMailResult" + vectorMailInfo.Count);
            foreach (SMailInfo mailInfo in vectorMailInfo)
            {
                if (PlayerInfomation.Instance.Mails.ContainsKey(mailInfo.id))
                {
                    PlayerInfomation.Instance.Mails.Remove(mailInfo.id);
                }
                PlayerInfomation.Instance.Mails.Add(mailInfo.id, mailInfo);
            }
            MenuObject.Instance.On_MailUpdate();
        }

        /// <summary>
        /// On success, removes each id, cast from UInt64 to the Int64 key type, and notifies the
        /// menu per mail.
        /// </summary>
        public void On_DeleteMailResult(EServerErrorType result, vectorUint64 mailIDVec)
        {
            LogManager.Log_Debug("On_DeleteMailResult" + EServerErrorTypeLoc.GetLocalizedString(result));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                foreach (UInt64 mail in mailIDVec)
                {
                    PlayerInfomation.Instance.Mails.Remove((Int64)mail);
                    MenuObject.Instance.On_DeleteMailOK((Int64)mail);
                }
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
            MenuObject.Instance.On_MailUpdate();
        }

        /// <summary>
        /// Same removal as single deletion. The ids come from the server's list, so only mails the
        /// server names are removed locally.
        /// </summary>
        public void On_DeleteAllMailResult(EServerErrorType result, Int32 mailType, vectorUint64 mailIDVec)
        {
            LogManager.Log_Debug("On_DeleteAllMailResult" + EServerErrorTypeLoc.GetLocalizedString(result));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                foreach (UInt64 mail in mailIDVec)
                {
                    PlayerInfomation.Instance.Mails.Remove((Int64)mail);
                    MenuObject.Instance.On_DeleteMailOK((Int64)mail);
                }
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
            MenuObject.Instance.On_MailUpdate();
        }

        public void On_GetMailAllItemsResult(Int64 mailID, EServerErrorType result)
        {
        }

        /// <summary>
        /// On success, empties the cached mail's item list in place so it shows as collected. The
        /// mail is looked up with the indexer, so it must already be cached.
        /// </summary>
        public void On_GetMailAllResult(Int64 mailID, EServerErrorType result)
        {
            LogManager.Log_Debug("On_GetMailAllResult" + EServerErrorTypeLoc.GetLocalizedString(result));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                SMailInfo temp = PlayerInfomation.Instance.Mails[mailID];
                temp.itemVec.Clear();
                MenuObject.Instance.On_GetMailItem(mailID);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
            MenuObject.Instance.On_MailUpdate();
        }

        //更新剩余次数数据
        public void On_UpdateLeftTimes(EKeyType type, keyValueInfo KeyValueR)
        {
            // An existing entry is updated field by field and keeps the same object. A new type
            // stores the received object itself.
            LogManager.Log_Debug( "On_UpdateLeftTimestype:" + type +"KeyValueR"+ KeyValueR.getnum);
            if(PlayerInfomation.Instance.KeyValueRMap.ContainsKey(type.Get()))
            {
               keyValueInfo info = PlayerInfomation.Instance.KeyValueRMap[type.Get()];
               info.getnum = KeyValueR.getnum;
               info.lastGetTime = KeyValueR.lastGetTime;
            }
            else
            {
                PlayerInfomation.Instance.KeyValueRMap.Add(type.Get(), KeyValueR);
            }
            MenuObject.Instance.UpdateLeftTimeMap();
        }
        //所有剩余次数数量
        public void On_SendLeftTimeMap(keyValueInfoMap KeyValueRMap)
        {
            // Indexer assignment adds or replaces each type. Types absent from the message keep
            // their old entries.
            foreach (KeyValuePair<int, keyValueInfo> temp in KeyValueRMap)
            {
                PlayerInfomation.Instance.KeyValueRMap[temp.Key] = temp.Value;
            }
            MenuObject.Instance.UpdateLeftTimeMap();
        }

        public void On_GetSendHopeEveryDayAck(int timeSection, EServerErrorType returnCode){
        }

        //充值月卡
        public void On_UpdateMonthCardLeftDay(Int32 day)
        {
            // Stores the remaining month card days and refreshes that display.
            LogManager.Log_Debug("day:" + day);
            PlayerInfomation.Instance.MonthCardLeftDay = day;
            MenuObject.Instance.On_UpdateMonthCardLeftDay();
        }

        //孤岛探险
        
        public void On_GetIslandRewardResult(EServerErrorType result, vectorRewardItems rewardVec)
        {
            // On success, the pending island reward count is set to 0 after the menu shows the
            // rewards.
            LogManager.Log_Error("On_GetIslandRewardResult" + EServerErrorTypeLoc.GetLocalizedString(result) + "Rewards:" + rewardVec.Count);
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_GetIslandRewardResult(rewardVec);
                PlayerInfomation.Instance.islandReward = 0;
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// On success, removes attribute key 14 from every cached card, then shows the result and
        /// notifies the menu. A gold shortage gets its prompt.
        /// </summary>
        public void On_ResetLostIslandResult(EServerErrorType result)
        {
            LogManager.Log_Error("On_ResetLostIslandResult" + EServerErrorTypeLoc.GetLocalizedString(result));
            PanelManagerCtrl.HideWait();
            if(result.Get() == EServerError.OPERATE_SUCCESS)
            {
                foreach (KeyValuePair<int, CardInfo> card in PlayerInfomation.Instance.CardData)
                {
                    CardInfo info =card.Value;
                    if(info.Attribute.ContainsKey(14))
                    {
                        info.Attribute.Remove(14);
                    }
                }
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
                MenuObject.Instance.On_ResetLostIslandResultOK();
            }
            else if (result.Get() == EServerError.BAG_MONEY_GOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughGold();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        public void On_SetIslandAttackCardOK(vectorPvPAttackCard vPvp)
        {
            LogManager.Log_Error( "On_SetIslandAttackCardOK");
        }

        /// <summary>
        /// A success hands the card list to the menu to open the island game. Any failure shows the
        /// error.
        /// </summary>
        public void On_CreateIslandGameResult(vectorItemInfos cardVec, EServerErrorType reason)
        {
            LogManager.Log_Error(string.Format("On_CreateIslandGameResult:{0}", cardVec.Count));
            PanelManagerCtrl.HideWait();
            if(reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_CreateIslandGameOk(cardVec);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
        }

        public void On_QuitIslandGameResult(EServerErrorType result)
        {
            LogManager.Log_Error("On_QuitIslandGameResult");
        }

        /// <summary>
        /// Stores the current island level and pending reward count, with no menu notification.
        /// </summary>
        public void On_UpdateLostIslandLevel(Int32 curLevel, Int32 islandReward)
        {
            LogManager.Log_Debug(string.Format("On_UpdateLostIslandLevel,curLevel:{0},islandReward:{1}",curLevel,islandReward));
            PlayerInfomation.Instance.LostIslandID = curLevel;
            PlayerInfomation.Instance.islandReward = islandReward;
        }

        /// <summary>
        /// Sets GameType to LostIslandGame and MapID to -2 before loading the battle scene.
        /// </summary>
        public void On_StartIslandGameResult(EServerErrorType result)
        {
            LogManager.Log_Error(string.Format("On_StartIslandGameResult {0}",result.GetString()));
            PanelManagerCtrl.HideWait();
            if(result.Get() == EServerError.OPERATE_SUCCESS)
            {
                PlayerInfomation.Instance.GameType = (int)EngGameType.LostIslandGame ;
                PlayerInfomation.Instance.MapID = -2;
                UIManager.LoadScene("Menu_Battle");
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        public void On_SetIslandAttackCardFailed(EServerErrorType result)
        {
            LogManager.Log_Error("On_SetIslandAttackCardFailed");
            PanelManagerCtrl.HideWait();
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
        }

        //地图一键讨伐
        public void On_SweepMapResult(Int32 mapID, EServerErrorType result, vectorRewardItems reward, vectorRewardItems specialReward)
        {
             // Splits sweep results into success, the two not-started codes sharing one prompt,
             // the max-count prompt, and a missing sweep ticket. The ticket case uses its own
             // eItemError_NoPurgeTicket text. Everything else gets the generic popup.
             LogManager.Log_Debug(string.Format("On_SweepMapResult {0}:{1}:{2}", mapID, result.Get(),reward.Count));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_SweepMap(mapID,reward,specialReward);                
            }
            else if (result.Get() == EServerError.NOT_MISSION_FAILED || result.Get() == EServerError.NOT_START_MISSION)
            {
                MenuObject.Instance.On_PVEPurgeStartShowPopUp();
            }
            else if (result.Get() == EServerError.MISSION_REACH_MAXNUM)
            {
                MenuObject.Instance.On_PVEMaxCountShowPopUp();
            }
            else if(result.Get() == EServerError.MISSION_SWEEP_TICKET_NOT_ENOUGH)
            {
                PanelManagerCtrl.ShowPopup(StringLoc.Loc("eItemError_NoPurgeTicket"));
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// The bulk sweep shares the not-started prompt with the single sweep but has no max-count
        /// or ticket branch. Those codes fall to the generic popup.
        /// </summary>
        public void On_SupperSweepMapResult(Int32 mapID, EServerErrorType result, vectorSweepReward rewardList, vectorSweepReward specialReward)
        {
             LogManager.Log_Debug(string.Format("On_SupperSweepMapResult {0}:{1}:{2}", mapID, EServerErrorTypeLoc.GetLocalizedString(result), rewardList.Count));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_SupperSweepMap(mapID, rewardList,specialReward);
            }
            else if (result.Get() == EServerError.NOT_MISSION_FAILED || result.Get() == EServerError.NOT_START_MISSION)
            {
                MenuObject.Instance.On_PVEPurgeStartShowPopUp();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// VipMaxLevel is the row count of VIPLevelData minus one, so a table with 11 rows gives
        /// 10.
        /// </summary>
        public void On_UpdateVIPInfo(SVipInfo vipInfo)
        {
            PlayerInfomation.Instance.VIPLevel = vipInfo.vipLevel;
            PlayerInfomation.Instance.VIPGold = vipInfo.vipGold;
            PlayerInfomation.Instance.VipMaxLevel = DataManager.Instance.VIPLevelData.Count - 1;
            MenuObject.Instance.On_UpdateVIPinfo();
        }

        public void On_BuyVIPResult(Int32 month, EServerErrorType result)
        {
        }

        public void On_BuyFreeVIPResult(EServerErrorType result)
        {
        }

        public void On_IsVIPNotify(Boolean isVIP)
        {
        }

        //天梯水晶更新
        public void On_updateCrystal(Int32 crystal)
        {
        }

        //BOSS战

        public void On_UpdateBossLeftNum(Int32 bossLeftNum)
        {
            // Stores the remaining boss attempts and refreshes that counter.
            LogManager.Log_Error(string.Format("On_UpdateBossLeftNum {0}",bossLeftNum));
            PlayerInfomation.Instance.BossLeftNum = bossLeftNum;
            MenuObject.Instance.On_UpdateBossLeftNum();
        }

        /// <summary>
        /// bossLeftNum is stored before the result is checked, so a failure also overwrites the
        /// local count. The menu counter is refreshed only on success.
        /// </summary>
        public void On_BuyBossNumResult(Int32 bossLeftNum, EServerErrorType result)
        {
            LogManager.Log_Error(string.Format("On_BuyBossNumResult "));
            PanelManagerCtrl.HideWait();
            PlayerInfomation.Instance.BossLeftNum = bossLeftNum;
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_UpdateBossLeftNum();
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// A success hands the purchase data to the menu. The touchstone and gold shortages each
        /// get their own prompt.
        /// </summary>
        public void On_BuyCoinResult(EServerErrorType result,SBuyCoinData buyData)
        {
            LogManager.Log_Debug("On_BuyCoinResult"+ EServerErrorTypeLoc.GetLocalizedString(result));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_BuyCoinResult(buyData);
            }
            else if (result.Get() == EServerError.TOUCHSTONE_NOT_ENOUGH)
            {
                MenuObject.Instance.On_TouchStoneShowPopUp();
            }
            else if (result.Get() == EServerError.BAG_MONEY_GOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughGold();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// Forwards each purchase in buyDataVec to the single-purchase hook one at a time, so a
        /// batch of five shows as five results. A gold shortage is not special-cased here.
        /// </summary>
        public void On_BuyCoinSupperResult(EServerErrorType result, vectorBuyCoinData buyDataVec)
        {
            LogManager.Log_Debug("On_BuyCoinResult" + EServerErrorTypeLoc.GetLocalizedString(result));
            PanelManagerCtrl.HideWait();               
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                for (int i = 0; i < buyDataVec.Count; ++i )
                {
                    MenuObject.Instance.On_BuyCoinResult((SBuyCoinData)buyDataVec[i]);
                }
               
            }
            else if (result.Get() == EServerError.TOUCHSTONE_NOT_ENOUGH)
            {
                MenuObject.Instance.On_TouchStoneShowPopUp();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// A success refreshes the energy display and shows the result. A gold shortage gets its
        /// prompt.
        /// </summary>
        public void On_BuyHopeResult(EServerErrorType result)
        {
            LogManager.Log_Debug(string.Format("On_BuyHopeResult "));
            PanelManagerCtrl.HideWait();    
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_EnergyUpdate();
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
            else if (result.Get() == EServerError.BAG_MONEY_GOLD_NOT_ENOUGH)
            {
                MenuObject.Instance.On_NoEnoughGold();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));                
            }
        }

        //免费抽卡数刷新

        public void On_UpdateFreeDrawCount(Int32 count)
        {
            // Stores the free draw count and refreshes the shop display.
            LogManager.Log_Debug("On_UpdateFreeDrawCount"+count);
           PlayerInfomation.Instance.ShopFreeDrawCount = count;
           MenuObject.Instance.On_UpdateFreeDrawCount();
        }
        // 充值提示
        public void On_RechargeGold(Int32 gold)
        {
          
            // Posts the charged gold to ChargeManager first, then confirms with the eSuccess text
            // and notifies the menu.
            ChargeManager.Instance.PostMessage("charge",new object[]{gold});
            LogManager.Log_Debug("On_RechargeGold:" + gold);
            PanelManagerCtrl.HideWait();
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("eSuccess"));
            MenuObject.Instance.On_ChargeOK();
        }

        /// <summary>
        /// A success stores both flags and passes the reward items to the menu. A failure leaves
        /// the flags unchanged.
        /// </summary>
        public void On_RequestFirstChargeRewardBagResult(EServerErrorType result, Boolean isCharged, vectorRewardItems vectorItem, Boolean isGotten)
        {
            PanelManagerCtrl.HideWait();
            LogManager.Log_Debug(string.Format("On_RequestFirstChargeRewardBagResult isCharged:{0} vectorItem:{1} isGotten:{2}",isCharged,vectorItem.Count,isGotten));
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                PlayerInfomation.Instance.isFirstCharged = isCharged;
                PlayerInfomation.Instance.isGotten = isGotten;
                MenuObject.Instance.RequestFirstChargeRewardBag(vectorItem);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// The popup shows for every result. A success marks the bag as collected.
        /// </summary>
        public void On_GetFirstChargeRewardBagResult(EServerErrorType result)
        {
            PanelManagerCtrl.HideWait();
            LogManager.Log_Debug("On_GetFirstChargeRewardBagResult:" + EServerErrorTypeLoc.GetLocalizedString(result));
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                PlayerInfomation.Instance.isGotten = true;
                MenuObject.Instance.On_GetFirstChargeRewardBagResult();
            }
        }

        /// <summary>
        /// Clears the map and copies it entry by entry, so the local map holds exactly the server's
        /// keys.
        /// </summary>
        public void On_UpdateFirstCharge(mapIntInt firstRechardData)
        {
            LogManager.Log_Debug("On_UpdateFirstCharge");
            PlayerInfomation.Instance.firstRechardData.Clear();
            foreach(KeyValuePair<int,int> data in firstRechardData)
            {
                int key = data.Key;
                int value = data.Value;
                PlayerInfomation.Instance.firstRechardData.Add(key,value);
            }
        }

        //强化卡
        public void On_UseDevilFruitResult(EServerErrorType reason)
        {
            // A success notifies the menu that the card enhancement finished; any failure shows
            // the error.
            LogManager.Log_Debug(string.Format("On_UseDevilFruitResult {0}",reason.GetString()));
            PanelManagerCtrl.HideWait();
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_CardEnhanceOK();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
        }

        //Guild

        public void On_PostGuildId(UInt64 GuildId)
        {
         }

        /// <summary>
        /// Every guild callback from here down to the auction handlers has an empty body, so guild
        /// messages leave client state unchanged.
        /// </summary>
        public void On_GuildRefreshResults(vectorGuildInfos GuildInfos)
        {
         }

        public void On_GuildDataResults(GuildProperty SelfGuildInfo, vectorGuildMemberInfos MemberDataInfos)
        {
         }

        public void On_GuildApplicantListResults(vectorGuildApplicantInfos ApplicantList)
        {
         }

        public void On_GuildSearchSucceed(GuildInfo GuildInfo)
        {
         }

        public void On_GuildSearchFailed(EServerErrorType errorIndex)
        {
         }

        public void On_GuildCreateSucceed(GuildProperty SelfGuildInfo, GuildMemberInfo MemberData)
        {
         }

        public void On_GuildCreateFailed(EServerErrorType errorIndex)
        {
         }

        public void On_GuildJoinSucceed()
        {
         }

        public void On_GuildJoinFailed(EServerErrorType errorIndex)
        {
         }

        public void On_GuildSetJobSucceed(Int64 MemberId, EGuildJobType JobId)
        {
         }

        public void On_GuildSetJobFailed(EServerErrorType errorIndex)
        {
        }

        public void On_GuildFireSucceed(Int64 MemberId)
        {
        }

        public void On_GuildFireFailed(EServerErrorType errorIndex)
        {
        }

        public void On_GuildExitSucceed()
        {
        }

        public void On_GuildExitFailed(EServerErrorType errorIndex)
        {
        }

        public void On_GuildJoinPassSucceed(Int64 ObjectId)
        {
        }

        public void On_GuildJoinPassFailed(EServerErrorType errorIndex)
        {
        }

        public void On_GuildJoinRejectSucceed(Int64 ObjectId)
        {
        }

        public void On_GuildJoinRejectFailed(EServerErrorType errorIndex)
        {
        }

        public void On_GuildMemberUpdate_Lv(Int64 MemberId, UInt32 MemberLv)
        {
        }

        public void On_GuildMemberUpdate_Dedicate(Int64 MemberId, UInt32 MemberDedicate)
        {
        }

        public void On_GuildMemberUpdate_Job(Int64 MemberId, EGuildJobType MemberJob)
        {
        }

        public void On_GuildNewMemberCame(GuildMemberInfo MemberData)
        {
        }

        public void On_GuildMemberLeave(Int64 MemberId)
        {
        }

        public void On_GuildMemberFire(Int64 MemberId)
        {
        }

        public void On_GuildNewApplicantCame(GuildApplicantInfo ApplicantData)
        {
        }

        public void On_GuildApplicantInvalid(Int64 ApplicantId)
        {
        }

        public void On_GuildJoinPassed(GuildProperty SelfGuildInfo, vectorGuildMemberInfos MemberData)
        {
        }

        public void On_GuildSetJoinMinLevelSucceed()
        {
        }

        public void On_GuildSetJoinMinLevelFailed(EServerErrorType errorIndex)
        {
        }

        public void On_GuildSetDescriptionSucceed()
        {
        }

        public void On_GuildSetDescriptionFailed(EServerErrorType errorIndex)
        {
        }

        public void On_GuildJoinMinLevel_Update(UInt32 Level)
        {
        }

        public void On_GuildDescription_Update(string Desc)
        {
        }

        public void On_GuildDynamicResults(vectorGuildDynamicInfos Dynamic)
        {
        }

        public void On_GuildDonationItemSucceed(Int32 GetDedicate)
        {
        }

        public void On_GuildDonationItemFailed(EServerErrorType errorIndex, Int32 BagId, Int32 SlotPostion)
        {
        }

        public void On_GuildDonationMoneySucceed(Int32 Money, Int32 GetDedicate)
        {
        }

        public void On_GuildDonationMoneyFailed(EServerErrorType errorIndex)
        {
        }

        public void On_GuildDonationGoldSucceed(Int32 Gold, Int32 GetDedicate)
        {
        }

        public void On_GuildDonationGoldFailed(EServerErrorType errorIndex)
        {
        }

        public void On_GuildTerminateSucceed()
        {
        }

        public void On_GuildTerminateFailed(EServerErrorType errorIndex)
        {
        }

        public void On_GuildTerminateNotify()
        {
        }

        public void On_GuildLeaveUpSucceed()
        {
        }

        public void On_GuildLeaveUpFailed(EServerErrorType errorIndex)
        {
        }

        public void On_GuildLeaveUpNotify(Int32 GuildLevel, int CostLiveness)
        {
        }

        public void On_GuildMemberBehaviorNotify(Int64 MemberId, UInt32 MemberDedicate, UInt32 GuildLiveness)
        {
        }

        public void On_GuildLeaderTransfeSucceed()
        {
        }

        public void On_GuildLeaderTransfeFailed(EServerErrorType errorIndex)
        {
        }

        public void On_GuildLeaderTransfeNotify(Int64 BeforeLeaderId, Int64 NowLeaderId)
        {
        }

        public void On_GuildGetPveProgressSucceed(Int32 MapId, Int64 Progress, Int32 AttackCount)
        {
        }

        public void On_GuildGetPveProgressFailed(EServerErrorType errorIndex)
        {
        }

        public void On_GuildStartPveSucceed(Int32 MapId)
        {
        }

        public void On_GuildStartPveFailed(EServerErrorType errorIndex)
        {
        }

        public void On_GuildWinPve(vectorGuildPveWinRewards Rewards)
        {
        }

        public void On_GuildResetPveSucceed(Int32 MapId)
        {
        }

        public void On_GuildResetPveFailed(EServerErrorType errorIndex)
        {
        }

        public void On_GuildPveCompleteNotify(Int64 MemberId, Int32 MapId)
        {
        }

        public void On_GuildPveResetNotify(Int64 MemberId, Int32 MapId)
        {
        }

        public void On_GuildGetAuctionItemListSucceed(vectorGuildAuctionItems ItemArray)
        {
        }

        public void On_GuildGetAuctionItemListFailed(EServerErrorType errorIndex)
        {
        }

        public void On_GuildAuctionPriceSucceed(Int64 ItemId, Int32 Price)
        {
        }

        public void On_GuildAuctionPriceFailed(Int64 ItemId, EServerErrorType errorIndex)
        {
        }

        //远征
        //直接重置远征
        public void On_ResetExpeditionResult(EServerErrorType result)
        {
            // Shows the result for every code. No expedition state is reset locally.
            LogManager.Log_Debug(string.Format("On_ResetExpeditionResult:{0}",EServerErrorTypeLoc.GetLocalizedString(result)));
            PanelManagerCtrl.HideWait();
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
        
        }

        /// <summary>
        /// Passes the raw result to the menu without branching on it.
        /// </summary>
        public void On_AcceptExpeditionResult(EServerErrorType result)
        {
            LogManager.Log_Debug(string.Format("On_AcceptExpeditionResult:{0}",EServerErrorTypeLoc.GetLocalizedString(result)));
            PanelManagerCtrl.HideWait();
            MenuObject.Instance.On_AcceptExpeditionResult(result);
        }

        /// <summary>
        /// A success notifies the menu; any failure shows the error.
        /// </summary>
        public void On_SubmitExpeditionResult(EServerErrorType result)
        {
            LogManager.Log_Debug(string.Format("On_SubmitExpeditionResult:{0}",result.Get()));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_SubmitExpeditionOk();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }
        /// <summary>
        /// Both branches show the same localized popup, and no task state changes here.
        /// </summary>
        public void On_CancelExpeditionResult(EServerErrorType result)
        {
            LogManager.Log_Debug(string.Format("On_CancelExpeditionResult:{0}",result.Get()));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// Stores both objects. The update handlers below only act after this, since they skip when
        /// the data is null.
        /// </summary>
        public void On_SendExpeditionData(MapExpeditionReset expeditionData, SExpeditionTaskDB expeditionTaskData)
        {
            LogManager.Log_Debug("On_SendExpeditionData");
            PlayerInfomation.Instance.ExpeditionData = expeditionData;
            PlayerInfomation.Instance.ExpeditionTaskData = expeditionTaskData;        
        }

        /// <summary>
        /// Upserts one entry keyed by star. It does nothing, and notifies nothing, before the
        /// initial expedition data has arrived.
        /// </summary>
        public void On_UpdateExpeditionData(SExpeditionReset expeditionData)
        {
            LogManager.Log_Debug("On_UpdateExpeditionData");
            if(PlayerInfomation.Instance.ExpeditionData != null)
            {
                if(PlayerInfomation.Instance.ExpeditionData.ContainsKey(expeditionData.star))
                {
                    PlayerInfomation.Instance.ExpeditionData[expeditionData.star] = expeditionData;
                }
                else
                {
                    PlayerInfomation.Instance.ExpeditionData.Add(expeditionData.star, expeditionData);
                }
                MenuObject.Instance.On_UpdateExpeditionData(expeditionData);
            }
        }

        /// <summary>
        /// CANCEL removes the task by UUID, while ACCEPT and COMMIT upsert it. Any other op type
        /// leaves the map alone but still notifies the menu. The method returns before notifying if
        /// task data has not been received.
        /// </summary>
        public void On_UpdateExpeditionTask(EOpreateType opType, SExpeditionTask taskData)
        {
            LogManager.Log_Debug("On_UpdateExpeditionData"+opType.Get()+"taskData:"+ taskData.taskUUID);
            if (PlayerInfomation.Instance.ExpeditionTaskData == null) 
                return;       
            if(opType.Get() == (Int32)EOpreateType.CANCEL)
            {
                   if(PlayerInfomation.Instance.ExpeditionTaskData.taskMap.ContainsKey(taskData.taskUUID))
                   {
                       PlayerInfomation.Instance.ExpeditionTaskData.taskMap.Remove(taskData.taskUUID);
                   }               
            }
            else if(opType.Get() == (Int32)EOpreateType.ACCEPT)
            {
                   if (PlayerInfomation.Instance.ExpeditionTaskData.taskMap.ContainsKey(taskData.taskUUID))
                   {
                      PlayerInfomation.Instance.ExpeditionTaskData.taskMap[taskData.taskUUID] = taskData;
                   }
                   else
                   {
                       PlayerInfomation.Instance.ExpeditionTaskData.taskMap.Add(taskData.taskUUID, taskData);
                   }
            }
            else if(opType.Get() == (Int32)EOpreateType.COMMIT)
            {
                if (PlayerInfomation.Instance.ExpeditionTaskData.taskMap.ContainsKey(taskData.taskUUID))
                {
                    PlayerInfomation.Instance.ExpeditionTaskData.taskMap[taskData.taskUUID] = taskData;
                }
                else
                {
                    PlayerInfomation.Instance.ExpeditionTaskData.taskMap.Add(taskData.taskUUID, taskData);
                }
            }
            MenuObject.Instance.On_UpdateExpeditionTask(opType, taskData);
        }
        public void On_GetExpeditionRewardResult(EServerErrorType result, itemInfoSimple reward)
        {
            LogManager.Log_Error("On_GetExpeditionRewardResult:" + EServerErrorTypeLoc.GetLocalizedString(result) + "reward:"+ reward);
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_GetExpeditionRewardResult(reward);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        /// <summary>
        /// Finds the friend by ordinal string equality on the account, then updates the lead card's
        /// expedition time only if the friend has a LeadCard. The Int64 time is cast to int,
        /// keeping only the low 32 bits in an unchecked context.
        /// </summary>
        public void On_UpdateFriendCardExpeditiondTime(string friendAccount, Int64 expeditionUsedTime)
        {
            LogManager.Log_Debug(string.Format("On_UpdateFriendCardExpeditiondTime  Account:{0} expeditionUsedTime:{1}",friendAccount,expeditionUsedTime));
            foreach (KeyValuePair<string,PlayerInfo> info in PlayerInfomation.Instance.FriendDict)
            {
                string account = info.Key;
                PlayerInfo player = info.Value;
                if(account.Equals(friendAccount))
                {
                    if (player.LeadCard != null)
                    {
                      player.UpdateExpeditionTime((int) expeditionUsedTime);
                    }
                    else
                    {
                        LogManager.Log_Debug("On_UpdateFriendCardExpeditiondTime Dont have LeadCard");
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the day or the week record depending on rewardType. Other types change nothing,
        /// and the whole update is skipped before task data exists.
        /// </summary>
        public void On_UpdateExpeditionStarReward(EExpeditionStarRewardType rewardType, mapIntInt starRewardMap)
        {
            LogManager.Log_Error(string.Format("On_UpdateExpeditionStarReward   rewardType:{0}, starRewardMapNum:{1}",rewardType.Get(),starRewardMap.Count));
            if (PlayerInfomation.Instance.ExpeditionTaskData != null)
            {
                if (rewardType.Get() == (Int32)EExpeditionStarRewardType.DAY)
                {
                    PlayerInfomation.Instance.ExpeditionTaskData.dayStarRec = starRewardMap;
                }
                else if (rewardType.Get() == (Int32)EExpeditionStarRewardType.WEEK)
                {  
                    PlayerInfomation.Instance.ExpeditionTaskData.weekStarRec = starRewardMap;
                }
            }
        }

        /// <summary>
        /// Replaces both records together, only once task data exists.
        /// </summary>
        public void On_UpdateExpeditionRewardRecord(mapIntInt dayRec, mapIntInt weekRec)
        {
            LogManager.Log_Error(string.Format("On_UpdateExpeditionRewardRecord "));
            if (PlayerInfomation.Instance.ExpeditionTaskData != null)
            {
                PlayerInfomation.Instance.ExpeditionTaskData.dayStarRec = dayRec;
                PlayerInfomation.Instance.ExpeditionTaskData.weekStarRec = weekRec;
            }       
        }

        /// <summary>
        /// The star counts are written only once task data exists, but the menu is notified either
        /// way.
        /// </summary>
        public void On_UpdateExpeditionStarNum(Int32 dayStarNum, Int32 weekStarNum)
        {
            LogManager.Log_Error("On_UpdateExpeditionStarNum dayStarNum:" + dayStarNum + "    weekStarNum:" + weekStarNum);
            if(PlayerInfomation.Instance.ExpeditionTaskData != null)
            {
                PlayerInfomation.Instance.ExpeditionTaskData.dayStarNum = dayStarNum;
                PlayerInfomation.Instance.ExpeditionTaskData.weekStarNum = weekStarNum;
            }
            MenuObject.Instance.On_UpdateExpeditionStarNum();
        }
        //MineFunction
        //矿洞信息

        public void On_updateMineHoleSimpleInfo(MineHoleSimpleInfo mineinfo)
        {
            // Replaces the entry with the same mineID by removing the first match and appending
            // the new one, so an updated mine moves to the end of the list. The list is read
            // without a null check, so it must already have been set by
            // On_sendServerMineHoleListResult.
            LogManager.Log_Error(string.Format("On_updateMineHoleSimpleInfo"));
            for (int i = 0, iEnd = PlayerInfomation.Instance.MineinfoSimpleVec.Count; i < iEnd; ++i)
            {
                MineHoleSimpleInfo minelist = (MineHoleSimpleInfo)PlayerInfomation.Instance.MineinfoSimpleVec[i];

                if (minelist.mineID == mineinfo.mineID)
                {
                    PlayerInfomation.Instance.MineinfoSimpleVec.RemoveAt(i);
                    break;
                }
            }
            PlayerInfomation.Instance.MineinfoSimpleVec.Add(mineinfo);
        }
        //管理矿洞
        public void On_updateMineHoleManageInfo(PlayerManageMineHoleInfo ManageMineInfoSimple)
        {
            // Replaces the managed-mine info and refreshes its view.
            LogManager.Log_Error(string.Format("On_updateMineHoleManageInfo"));
            PlayerInfomation.Instance.ManageMineInfoSimple = ManageMineInfoSimple;
            MenuObject.Instance.On_updateMineHoleManageInfo();
        }
        //矿洞挑战
        public void On_attackMineResult(Int64 mineID, EServerErrorType result)
        {
            // Only logs the result and mine id.
            LogManager.Log_Error(string.Format("On_attackMineResult: {0},Mine ID:{1}", EServerErrorTypeLoc.GetLocalizedString(result), mineID));
        }
        //探索矿洞
        public void On_exploreMineResult(EServerErrorType result, vectorMineHoleSimpleInfo mineIDList)
        {
            // A success hands the discovered mines to the menu; a failure shows the error.
            LogManager.Log_Error(string.Format("On_exploreMineResult: {0},Count:{1}", EServerErrorTypeLoc.GetLocalizedString(result), mineIDList.Count));
            PanelManagerCtrl.HideWait();
            if (result.Get() != EServerError.OPERATE_SUCCESS)
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
            else
            {
                MenuObject.Instance.On_exploreMineResult(mineIDList);
            }
        }
        //收集矿洞
        public void On_getMineResourcesResutl(Int64 mineID, Int32 itemID, Int32 count)
        {
            // Collecting resources is followed at once by an abortMine request for the same mine.
            // Its reply comes back through On_abortMineResult.
            LogManager.Log_Error(string.Format("On_getMineResourcesResutl,mineID: {0},itemID:{1}, count:{2}",mineID,itemID,count));

            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.abortMine(mineID));
        }
        //废矿重置
        public void On_abortMineResult(Int64 mineID, EServerErrorType result)
        {
            // The popup shows for every result. On success the menu is told first, then the first
            // mine with that id is removed from the cached list, guarded against a missing list.
            LogManager.Log_Error(string.Format("On_abortMineResult: {0},Mine ID:{1}", EServerErrorTypeLoc.GetLocalizedString(result), mineID));
            PanelManagerCtrl.HideWait();
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_abortMineResult(mineID);
                if (PlayerInfomation.Instance.MineinfoSimpleVec != null)
                {
                    for (int i = 0, iEnd = PlayerInfomation.Instance.MineinfoSimpleVec.Count; i < iEnd; ++i)
                    {
                        MineHoleSimpleInfo minelist = (MineHoleSimpleInfo)PlayerInfomation.Instance.MineinfoSimpleVec[i];

                        if (minelist.mineID == mineID)
                        {
                            PlayerInfomation.Instance.MineinfoSimpleVec.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
        }
        //矿洞剩余次数
        public void On_updateMineLife(Int32 leftMineLife)
        {
            // Only logs the remaining count; nothing is stored.
            LogManager.Log_Error(string.Format("On_updateMineLife,leftMineLife:{0}",leftMineLife));
        }

        public void On_StartMineHolePvPGameResult(EServerErrorType reason)
        {
            // Sets GameType to MineHolePVPGame and MapID to -3 before loading the battle scene.
            LogManager.Log_Error(string.Format("On_StartMineHolePvPGameResult:" + EServerErrorTypeLoc.GetLocalizedString(reason)));
            PanelManagerCtrl.HideWait();
            if (reason.Get() == EServerError.OPERATE_SUCCESS)
            {
                PlayerInfomation.Instance.GameType = (Int32)EngGameType.MineHolePVPGame;
                PlayerInfomation.Instance.MapID = -3;
                UIManager.LoadScene("Menu_Battle");
            }
            else
            {
                LogManager.Log_Debug(string.Format("On_StartMineHolePvPGameResult {0}", reason.GetString()));
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            }
        }

        public void On_QuitMineHolePvPGameResult(EServerErrorType reason)
        {
            // Only logs the result.
            LogManager.Log_Error(string.Format("On_QuitMineHolePvPGameResult:{0}",EServerErrorTypeLoc.GetLocalizedString(reason)));
        }
        //挑战矿洞
        public void On_CreateMineHolePvPGameResult(EServerErrorType result)
        {
            // A success opens the mine PvP game in the menu; a failure shows the error.
            LogManager.Log_Error(string.Format("On_CreateMineHolePvPGameResult"));
            PanelManagerCtrl.HideWait();
            if (result.Get() == EServerError.OPERATE_SUCCESS)
            {
                MenuObject.Instance.On_CreateMineHolePvPGameOk();
            }
            else
            {
                PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
            }
        }

        public void On_RequestMineHolePvPOpponentOK(vectoPvPOpponentInfos infoVec)
        {
            // Forwards the opponents straight to the menu without caching them, unlike the arena
            // handler.
            LogManager.Log_Error(string.Format("On_RequestMineHolePvPOpponentOK,Num:{0}",infoVec.Count));
            PanelManagerCtrl.HideWait();
            MenuObject.Instance.On_RequestMineHolePvPOpponent(infoVec);

        }

        public void On_RequestMineHolePvPOpponentFailed(EServerErrorType reason)
        {
            // Passes an empty opponent vector to the same hook, so the view clears through its
            // normal path.
            LogManager.Log_Error(string.Format("On_RequestMineHolePvPOpponentFailed"));
            PanelManagerCtrl.HideWait();
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(reason));
            MenuObject.Instance.On_RequestMineHolePvPOpponent(new vectoPvPOpponentInfos());
        }

        //登陆推送我管理的矿洞列表
        public void On_sendServerMineHoleListResult(vectorMineHoleSimpleInfo mineinfoSimpleVec, PlayerManageMineHoleInfo ManageMineInfoSimple)
        {
            // Stores the mine list and the managed info as received, then refreshes both views.
            // This is the list that On_updateMineHoleSimpleInfo edits later.
            LogManager.Log_Error(string.Format("On_sendServerMineHoleListResult:count{0}",mineinfoSimpleVec.Count));
            PlayerInfomation.Instance.MineinfoSimpleVec = mineinfoSimpleVec;
            PlayerInfomation.Instance.ManageMineInfoSimple = ManageMineInfoSimple; 
            MenuObject.Instance.On_sendServerMineHoleList();
            MenuObject.Instance.On_updateMineHoleManageInfo();
        }

        public void On_RecvNewMineInvite(vectorMineHoleInviteInfo vectorMIneInvite)
        {
            // Appends without checking for duplicates, so an invite sent twice appears twice.
            LogManager.Log_Error(string.Format("On_RecvNewMineInvite"));
            for (int i = 0, iEnd = vectorMIneInvite.Count; i < iEnd; ++i)
            {
                PlayerInfomation.Instance.MineHoleInviteInfoList.Add((MineHoleInviteInfo)vectorMIneInvite[i]);
            }
            MenuObject.Instance.On_RecvNewMineInvite();
        }


        public void On_sendMyMineHoleInviteInfoList(vectorMineHoleInviteInfo mineHoleInviteinfoVec)
        {
            // Appends to the existing invite list without notifying the menu.
            LogManager.Log_Error(string.Format("On_sendMyMineHoleInviteInfoList:{0}",mineHoleInviteinfoVec.Count));
            for (int i = 0, iEnd = mineHoleInviteinfoVec.Count; i < iEnd; ++i)
            {
                PlayerInfomation.Instance.MineHoleInviteInfoList.Add((MineHoleInviteInfo)mineHoleInviteinfoVec[i]);
            }
        }

        public void On_acceptInviteForMineHoleResult(Int64 ID, string account,EServerErrorType result)
        {
            // The result is shown for every code; no invite is removed from the local list.
            LogManager.Log_Error(string.Format("On_acceptInviteForMineHoleResult:{0},{1},{2}",ID,account,EServerErrorTypeLoc.GetLocalizedString(result)));
            PanelManagerCtrl.HideWait();
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(result));
        }

        public void On_UpdatePushNotificationNum(vectorInt intvec)
        {
            // Replaces the notification numbers with the server's vector.
            PlayerInfomation.Instance.NotificationVec = intvec;
        }

        public void On_selectPushNumAck(vectorInt numList, EServerErrorType returnCode)
        {
            // Stores the returned list whatever the result code, then shows that result.
            PlayerInfomation.Instance.NotificationVec = numList;
            PanelManagerCtrl.ShowPopup(EServerErrorTypeLoc.GetLocalizedString(returnCode));
        }
    }
}
