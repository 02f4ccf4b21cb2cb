// Stand-in of the game server: the battle core shared by every mode.
// How another mode starts a battle (after its own start request succeeded, before the client loads Menu_Battle):
//   BeginBattle(EngGameType.PVPGame, "On_StartPvP", new object[] { Agents(me, 1), Agents(rival, GameEnum.DefTeamID), B<SAllBattleData>() },
//               (won, replay) => new BattleResult { exp = ..., rewards = ... });
// - startCallback/startArgs: the battle-channel callback ImReady answers with (On_StartPvE/On_StartPvP/On_StartLostIsland/On_StartBoss)
//   and its arguments in order (ProtocolBattle_ICallbackReceiver's parameter types).
// - finish(won, replayBase64): the mode's hook, run once on FinishBattle (replay = the client's recording) or on
//   LeaveGame (won false, replay null); it stores what the mode stores and returns exp, stars and rewards
//   for On_GameFinish (already granted by the hook; null = nothing).
// Helpers: Agents(account, teamID) = the stored team as SAgentInfos; Agent(item) = one card.
// Replays: a PvP-like hook keeps its battle for BattleHistory_Panel with KeepReplay(report, replay) (report.id = the
//   report's id, attackCards/defCards = the two teams as SItemInfos); RequestBattlefieldReplyInfo(report.id) answers with it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class BattleResult
    {
        public int exp, stars;
        public vectorRewardItems rewards = new vectorRewardItems();
    }

    public partial class GameSession
    {
        class PendingBattle
        {
            public EngGameType mode;
            public string start;
            public object[] args;
            public Func<bool, string, BattleResult> finish;
            public bool started;
        }

        PendingBattle battle;
        static readonly Dictionary<long, SBattlefieldReplyInfo> Replays = new Dictionary<long, SBattlefieldReplyInfo>();

        void KeepReplay(SBattlefieldReport report, string replay)
        {
            Replays[report.id] = new SBattlefieldReplyInfo { report = report, replayFile = replay ?? "" };
        }

        void RequestBattlefieldReplyInfo(long reportID)
        {
            SBattlefieldReplyInfo r;
            if (Replays.TryGetValue(reportID, out r) && r.replayFile.Length > 0) Send("On_RequestBattlefieldReplyInfoOK", r);
            else Send("On_RequestBattlefieldReplyInfoFailed", E(EServerErrorType.eUnknownError));
        }

        // ---- the battle channel ----
        /// <summary>The battle scene is loaded: the start message of the stored battle.</summary>
        void ImReady()
        {
            if (battle == null || battle.started) { Console.Error.WriteLine("server: ImReady without a battle"); return; }
            battle.started = true;
            SendBattle(battle.start, battle.args);
        }

        /// <summary>The client's result: the winner it reported, with what the mode's hook stored (flag 2: no battle).</summary>
        void FinishBattle(int winTeam, int flag, string replayBase64, long unixTimeSeconds, bool isCheat)
        {
            PendingBattle b = battle;
            battle = null;
            BattleResult r = b == null || !b.started ? null : b.finish(winTeam == 0, replayBase64) ?? new BattleResult();
            if (r == null) SendBattle("On_GameFinish", (byte)winTeam, (sbyte)2, 0, 0, new vectorRewardItems());
            else SendBattle("On_GameFinish", (byte)winTeam, (sbyte)0, r.exp, winTeam == 0 ? r.stars : 0, r.rewards);
        }

        /// <summary>Quit from the pause menu: the battle ends as a loss.</summary>
        void LeaveGame()
        {
            PendingBattle b = battle;
            battle = null;
            if (b != null) b.finish(false, null);
            Send("On_LeaveGameResult", Ok);
        }

        /// <summary>Stores the battle the next ImReady starts and FinishBattle/LeaveGame ends.</summary>
        void BeginBattle(EngGameType mode, string startCallback, object[] startArgs, Func<bool, string, BattleResult> finish)
        {
            battle = new PendingBattle { mode = mode, start = startCallback, args = startArgs, finish = finish };
        }

        void SendBattle(string callback, params object[] args)
        {
            ProtocolCodec.WriteFrame(stream, ProtocolCodec.BattleChannel, ProtocolCodec.Encode(typeof(ProtocolBattle_ICallbackReceiver), callback, args));
        }

        static SAgentInfo Agent(Item card)
        {
            SAgentInfo a = B<SAgentInfo>();
            a.cardID = card.id;
            a.level = card.level;
            foreach (int s in card.skills) a.skillInfoMap[s] = new SItemSkillInfo { skillID = s };
            return a;
        }

        /// <summary>The cards of a stored team, in place order.</summary>
        static vectorAgentInfos Agents(Account a, int teamID)
        {
            vectorAgentInfos v = new vectorAgentInfos();
            Deck d;
            if (!a.decks.TryGetValue(teamID, out d)) return v;
            foreach (int slot in d.slots.Where(s => s > 0))
            {
                Item c = a.cards.FirstOrDefault(x => x.slot == slot);
                if (c != null) v.Add(Agent(c));
            }
            return v;
        }
    }
}
