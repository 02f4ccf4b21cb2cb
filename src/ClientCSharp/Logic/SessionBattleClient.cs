/*
 * Receives battle-protocol callbacks and forwards them into the running game. Start handlers store
 * the server's SAllBattleData through DataManager before handing the agent lists to
 * MainGameUnity.instance. On_GameFinish sorts the result by Flag. Error values show a popup whose
 * close handler returns to the main menu. Other values pass the result to MenuObject.
 */
using System;
using System.Timers;
using UnityEngine;

using ClientCSharpType;
using ClientCSharpType.Protocol;

namespace ClientCSharp.Logic
{
    class SessionBattleClient : ProtocolBattle_ICallbackReceiver
    {
        /// <summary>
        /// The constructor sets this, so each new object replaces the previous one. It stays null
        /// until one is constructed.
        /// </summary>
        public static SessionBattleClient Instance = null;
        public SessionBattleClient()
        {
            SessionBattleClient.Instance = this;
        }
        ///////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Handler
        /// </summary>
        ///////////////////////////////////////////////////////////////////////////////
        public void On_StartPvE(vectorAgentInfos MyItems, SAgentInfo FriendItem, int MatchID, vectorRewardItems rewardList,SAllBattleData allBattleData)
        {
            LogManager.Log_Debug(string.Format("On_StartPVE {0} {1}", MyItems.Count, MatchID));
            // UpdateData runs before MainGameUnity is told to start, so the battle begins with the
            // new data.
            DataManager.Instance.UpdateData(allBattleData);
            MainGameUnity.instance.On_StartPvE(MyItems, FriendItem, MatchID, rewardList);
        }
        public void On_StartPvP(vectorAgentInfos MyItems, vectorAgentInfos OpponentItems,SAllBattleData allBattleData)
        {
            LogManager.Log_Debug(string.Format("On_StartPvP {0} {1}", MyItems.Count, OpponentItems.Count));
            DataManager.Instance.UpdateData(allBattleData);

            MainGameUnity.instance.On_StartPvP(MyItems, OpponentItems);
        }
        public void On_StartGuildPve(vectorAgentInfos MyItems, SAgentInfo FriendItem, int MapId)
        {
        }
        public void On_StartLostIsland(vectorAgentInfos MyItems, vectorAgentInfos OpponentItems, SAllBattleData allBattleData)
        {
            DataManager.Instance.UpdateData(allBattleData);
            // Lost Island reuses the PvP start path in MainGameUnity.
            MainGameUnity.instance.On_StartPvP(MyItems, OpponentItems);
        }

        //BOSS 미니게임
        public void On_StartBoss(vectorAgentInfos MyItems, SAgentInfo FriendItem, long BossDBID, int BossCardID, long BossStartHealth, EBossAttackType bossAttackType, SAllBattleData allBattleData)
        {
            LogManager.Log_Debug(string.Format("On_StartBoss {0} {1} {2} {3}", MyItems.Count, BossDBID, BossStartHealth, bossAttackType));
            DataManager.Instance.UpdateData(allBattleData);
            // BossDBID only reaches the log. The game receives the card ID, start health and
            // attack type.
            MainGameUnity.instance.On_StartBoss(MyItems, FriendItem, BossCardID, BossStartHealth, bossAttackType);
        }

        public void On_GameStart()
        {

        }

        public void On_GameFinish(byte WinTeamID, sbyte Flag, int exp, int mapStar, vectorRewardItems RewardItemIDList)
        {
            // This is recorded before the Flag checks, so it is set even when an error popup
            // follows.
            PlayerInfomation.Instance.LastShowMatchState = (WinTeamID == 0);
            LogManager.Log_Debug(string.Format("On_GameFinish {0} {1} {2} {3} {4}", WinTeamID, Flag, exp, mapStar, RewardItemIDList.Count));

            // The values 1 and 4 are tested before the general Flag > 1 branch, so 4 gets its own
            // message. For example, Flag 3 gets the generic popup, while 0 or any negative value
            // reaches the normal match end.
            if (Flag == 1)
            {
                Debug.LogError("Replay Hash Wrong!!");
                PanelManagerCtrl.ShowPopup(StringLoc.Loc("eReplayHashWrong"), ReplayFailDialog);

                // Only Flag 1 clears the patch flag.
                PatchManager.Instance.ClearPatchFlag();
            }
            else if (Flag == 4)
            {
                Debug.LogError("Replay Hash Wrong!!");
                PanelManagerCtrl.ShowPopup(StringLoc.Loc("eBattleError_Cheat"), ReplayFailDialog);
            }
            else if (Flag > 1)
            {
                Debug.LogError("Replay Error!!");
                PanelManagerCtrl.ShowPopup("Debug: Error !!", ReplayFailDialog);
            }
            else
            {
                MenuObject.Instance.On_MatchEnd(WinTeamID, Flag, exp, mapStar, RewardItemIDList);

                // For example, WinTeamID 0 with mapStar 3 posts "passlevel" with the current
                // MapID, while mapStar 2 posts nothing.
                if (WinTeamID == 0 && mapStar == 3)
                {
                    ChargeManager.Instance.PostMessage("passlevel", PlayerInfomation.Instance.MapID);
                }
            }
        }

        public void On_InGameItemUsed(int itemID)
        {
        }

        public void On_ReviveInBattleResult(EServerErrorType result, int revivetime)  //미니게임부활
        {
        }

        private void reviveFaileDialog(PopupEndResult result)
        {
        }

        /// <summary>
        /// This closes every error popup from On_GameFinish. It ignores the result and loads
        /// "Menu_Main" only while MainGameUnity.instance exists.
        /// </summary>
        private void ReplayFailDialog(PopupEndResult result)
        {
            if (MainGameUnity.instance != null)
            {
                // 게임 종료 메시지!!
                UIManager.LoadScene("Menu_Main");
            }
        }
    }
}
