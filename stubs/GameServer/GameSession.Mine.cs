// Stand-in of the game server: the mines. A player explores private mines of their own (a fruit kind,
// producing MineProducePerHour for a day from their start, MineSearchBaseTime of _config growing the
// wait between explores), places defenders, invites friends to share one, collects the produce; a
// public mine of another player is found by a search and taken by winning a battle against its defenders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class Mine
    {
        public long id, birth;                          // a seeded birth of 0 or less counts back from the server's start
        public int type, produce;
        public string assistant = "";
        public List<int> defenders = new List<int>();   // the owner's card slots
    }

    public class MineInvite
    {
        public long id, mine;
        public string from = "";
    }

    public partial class Account
    {
        public List<Mine> mines = new List<Mine>();
        public List<MineInvite> mineInvites = new List<MineInvite>();
        public int mineExplores;
        public long mineFirstExplore;
    }

    public partial class GameSession
    {
        public const int MineProducePerHour = 4, MineLife = 86400, MineMax = 3, MineDefenceBag = 6;
        static readonly int[] MineFruit = { 20002, 20003, 20001 };   // EMineHoleProduceType: attack, defence, life fruit
        static long mineIds = DateTime.UtcNow.Ticks / 10000000;
        Mine attacked;                                               // the public mine of attackMine, until its battle or quit

        /// <summary>The produce since the mine's start, MineProducePerHour a full hour, for its life at most.</summary>
        public static int MineProduce(Mine m, long now) { return (int)(Math.Min(Math.Max(now - m.birth, 0), MineLife) / 3600) * MineProducePerHour; }

        Account MineOwner(long mineID) { return store.Accounts.Values.FirstOrDefault(a => a.mines.Any(m => m.id == mineID)); }

        SDefCardArrayInfo Cards(Account a, IEnumerable<int> slots)
        {
            SDefCardArrayInfo d = B<SDefCardArrayInfo>();
            foreach (int s in slots) { Item c = a.cards.FirstOrDefault(x => x.slot == s); if (c != null) d.iteminfos.Add(ItemInfo(c)); }
            return d;
        }

        MineHoleSimpleInfo MineInfo(Account owner, Mine m)
        {
            MineHoleSimpleInfo s = B<MineHoleSimpleInfo>();
            s.mineID = m.id;
            s.mineNumber = MineProduce(m, Tables.Now());
            s.mineType = new EMineHoleType(m.type);
            s.mineProduceType = new EMineHoleProduceType(m.produce);
            s.mineOwner = owner.account;
            s.minebirthTime = (int)(m.birth + MineLife);
            s.cardinfo = Cards(owner, m.defenders);
            Account helper = store.Find(m.assistant);
            Item lead = helper == null ? null : Leader(helper);
            s.assistant = helper == null ? 0 : helper.id;
            s.assistantCardInfo = lead == null ? B<SDefCardArrayInfo>() : Cards(helper, new[] { lead.slot });
            return s;
        }

        PlayerManageMineHoleInfo MineManage(Account a)
        {
            return new PlayerManageMineHoleInfo { firstexploreTime = (int)a.mineFirstExplore, exploreNums = a.mineExplores };
        }

        /// <summary>The account's mines (and the explore wait) to its connection, if it has one.</summary>
        void SendMines(Account a)
        {
            vectorMineHoleSimpleInfo v = new vectorMineHoleSimpleInfo();
            foreach (Mine m in a.mines) v.Add(MineInfo(a, m));
            if (a == me) Send("On_sendServerMineHoleListResult", v, MineManage(a));
            else Push(a, "On_sendServerMineHoleListResult", v, MineManage(a));
        }

        MineHoleInviteInfo InviteInfo(MineInvite i, Account to)
        {
            Account from = store.Find(i.from);
            Mine m = from == null ? null : from.mines.FirstOrDefault(x => x.id == i.mine);
            MineHoleInviteInfo s = B<MineHoleInviteInfo>();
            s.ID = i.id;
            s.mineID = i.mine;
            s.mineType = new EMineHoleType(m == null ? 0 : m.type);
            s.mineProduceType = new EMineHoleProduceType(m == null ? 0 : m.produce);
            s.inviteAccount = i.from;
            s.beInviterAccount = to.account;
            return s;
        }

        /// <summary>The mine part of the login pushes: the own mines and the invitations received.</summary>
        void MineLogin()
        {
            SendMines(me);
            vectorMineHoleInviteInfo v = new vectorMineHoleInviteInfo();
            foreach (MineInvite i in me.mineInvites) v.Add(InviteInfo(i, me));
            Send("On_sendMyMineHoleInviteInfoList", v);
        }

        /// <summary>Type 0 finds a new private mine (MineMax at most; each explore waits MineSearchBaseTime times its
        /// number after the previous one); type 1 finds another player's public mine with defenders.</summary>
        void exploreMine(EMineHoleType type)
        {
            long now = Tables.Now();
            vectorMineHoleSimpleInfo found = new vectorMineHoleSimpleInfo();
            int error = EServerError.OPERATE_SUCCESS;
            if (type.Get() == EMineHoleType.eMineHole_private)
            {
                long wait = me.mineFirstExplore + GameEnum.MineSearchBaseTime * (long)me.mineExplores * (me.mineExplores + 1) / 2;
                error = me.mines.Count(m => m.type == EMineHoleType.eMineHole_private) >= MineMax ? EServerErrorType.eMineHole_Limit_Number
                    : me.mineExplores > 0 && now < wait ? EServerErrorType.eMineHole_exploreTimeExceed : EServerError.OPERATE_SUCCESS;
                if (error == EServerError.OPERATE_SUCCESS)
                {
                    if (me.mineExplores == 0) me.mineFirstExplore = now;
                    me.mineExplores++;
                    Mine m = new Mine { id = ++mineIds, birth = now, type = EMineHoleType.eMineHole_private, produce = random.Next(MineFruit.Length) };
                    me.mines.Add(m);
                    found.Add(MineInfo(me, m));
                    Send("On_updateMineHoleManageInfo", MineManage(me));
                    Send("On_updateMineHoleSimpleInfo", found[0]);
                }
            }
            else
            {
                List<KeyValuePair<Account, Mine>> open = store.Accounts.Values.Where(a => a != me)
                    .SelectMany(a => a.mines.Where(m => m.type == EMineHoleType.eMineHole_public && m.defenders.Count > 0).Select(m => new KeyValuePair<Account, Mine>(a, m))).ToList();
                if (open.Count == 0) error = EServerErrorType.eGS_NOOpponent;
                else { KeyValuePair<Account, Mine> p = open[random.Next(open.Count)]; found.Add(MineInfo(p.Key, p.Value)); }
            }
            Send("On_exploreMineResult", E(error), found);
        }

        /// <summary>The defenders of an own mine (linktoCardArray to bag 6 with the mine): the cards of the card bag placed.</summary>
        bool MineTeam(vectorInt srcSlots, byte dstBagID, long mineID)
        {
            if (dstBagID != MineDefenceBag || mineID == 0) return false;
            Mine m = me.mines.FirstOrDefault(x => x.id == mineID);
            List<int> cards = srcSlots.Cast<int>().Where(s => s > 0).ToList();
            if (m == null || cards.Count == 0 || !cards.All(IsTeamCard) || cards.Distinct().Count() != cards.Count)
            {
                Send("On_linktoCardArrayResult", E(EServerErrorType.eItemError_CardSlot_NoExist));
                return true;
            }
            m.defenders = cards;
            Send("On_linktoCardArrayResult", Ok);
            SendMines(me);
            return true;
        }

        /// <summary>The produce of an own mine into the bag (the client then gives the mine up with abortMine).</summary>
        void getMineResources(long mineID)
        {
            Mine m = me.mines.FirstOrDefault(x => x.id == mineID);
            if (m == null) { Send("On_abortMineResult", mineID, E(EServerErrorType.eItemError_NoExist)); return; }
            int count = MineProduce(m, Tables.Now());
            if (count > 0) Grant(MineFruit[m.produce], count);
            m.birth = Tables.Now();
            Send("On_getMineResourcesResutl", mineID, MineFruit[m.produce], count);
        }

        void abortMine(long mineID)
        {
            int removed = me.mines.RemoveAll(x => x.id == mineID);
            Send("On_abortMineResult", mineID, E(removed > 0 ? EServerError.OPERATE_SUCCESS : EServerErrorType.eItemError_NoExist));
        }

        /// <summary>Friends of the owner get an invitation to share the mine (pushed to them if connected).</summary>
        void inviteSharingMineHole(long mineID, vectorString friendAccounts)
        {
            Mine m = me.mines.FirstOrDefault(x => x.id == mineID);
            if (m == null) return;
            foreach (Account f in friendAccounts.Cast<string>().Where(me.friends.Contains).Select(store.Find).Where(a => a != null))
            {
                if (f.mineInvites.Any(i => i.mine == mineID)) continue;
                MineInvite inv = new MineInvite { id = ++mineIds, mine = mineID, from = me.account };
                f.mineInvites.Add(inv);
                vectorMineHoleInviteInfo v = new vectorMineHoleInviteInfo();
                v.Add(InviteInfo(inv, f));
                Push(f, "On_RecvNewMineInvite", v);
            }
        }

        /// <summary>The invitee's lead card helps on the inviter's mine, if the mine is still there and has no helper.</summary>
        void acceptInviteForMineHole(long inviteID, string inviterAccount, int unused)
        {
            MineInvite inv = me.mineInvites.FirstOrDefault(i => i.id == inviteID);
            Account owner = store.Find(inviterAccount);
            Mine m = inv == null || owner == null ? null : owner.mines.FirstOrDefault(x => x.id == inv.mine);
            int error = m == null ? EServerErrorType.eItemError_NoExist : m.assistant.Length > 0 ? EServerErrorType.eItemError_AlreadyAdded
                : Leader(me) == null ? EServerErrorType.eItemError_Cardset_NoExist : EServerError.OPERATE_SUCCESS;
            if (inv != null) me.mineInvites.Remove(inv);
            if (error == EServerError.OPERATE_SUCCESS) { m.assistant = me.account; SendMines(owner); }
            Send("On_acceptInviteForMineHoleResult", inviteID, inviterAccount, E(error));
        }

        // ---- the attack on a public mine ----
        void attackMine(long mineID)
        {
            Account owner = MineOwner(mineID);
            Mine m = owner == null ? null : owner.mines.First(x => x.id == mineID);
            int error = m == null || m.type != EMineHoleType.eMineHole_public ? EServerErrorType.eItemError_NoExist
                : owner == me ? EServerErrorType.eGS_NOOpponent : m.defenders.Count == 0 ? EServerErrorType.eGS_NOOpponent : EServerError.OPERATE_SUCCESS;
            attacked = error == EServerError.OPERATE_SUCCESS ? m : null;
            Send("On_attackMineResult", mineID, E(error));
            Send("On_CreateMineHolePvPGameResult", E(error));
        }

        void RequestMineHolePvPOpponent()
        {
            Account owner = attacked == null ? null : MineOwner(attacked.id);
            if (owner == null) { Send("On_RequestMineHolePvPOpponentFailed", E(EServerErrorType.eGS_NOOpponent)); return; }
            SPvPOpponentInfo o = B<SPvPOpponentInfo>();
            o.account = owner.account;
            o.nickname = owner.nickname;
            o.level = owner.level;
            o.defBag = Cards(owner, attacked.defenders);
            vectoPvPOpponentInfos v = new vectoPvPOpponentInfos();
            v.Add(o);
            Send("On_RequestMineHolePvPOpponentOK", v);
        }

        /// <summary>The battle against the mine's defenders with the attack cards of SetPvPAttackCard; a win takes the mine.</summary>
        void StartMineHolePvPGame(string opponentAccount)
        {
            Mine m = attacked;
            Account owner = m == null ? null : MineOwner(m.id);
            int error = owner == null || owner.account != opponentAccount ? EServerErrorType.eGS_NOOpponent
                : pvpAttack.Count == 0 ? EServerErrorType.eItemError_CardSlot_NoExist : EServerError.OPERATE_SUCCESS;
            if (error == EServerError.OPERATE_SUCCESS)
            {
                vectorAgentInfos mine = new vectorAgentInfos(), theirs = new vectorAgentInfos();
                foreach (int s in pvpAttack) mine.Add(Agent(me.cards.First(c => c.slot == s)));
                foreach (int s in m.defenders) { Item c = owner.cards.FirstOrDefault(x => x.slot == s); if (c != null) theirs.Add(Agent(c)); }
                Account player = me;
                BeginBattle(EngGameType.MineHolePVPGame, "On_StartPvP", new object[] { mine, theirs, B<SAllBattleData>() },
                    (won, replay) => { if (won) { TakeMine(player, owner, m); SendMines(player); SendMines(owner); } attacked = null; return null; });
            }
            Send("On_StartMineHolePvPGameResult", E(error));
        }

        /// <summary>The winner owns the mine from now on, with no defenders or helper yet.</summary>
        public static void TakeMine(Account winner, Account owner, Mine m)
        {
            if (!owner.mines.Remove(m)) return;
            m.defenders = new List<int>();
            m.assistant = "";
            m.birth = Tables.Now();
            winner.mines.Add(m);
        }

        void QuitMineHolePvPGame()
        {
            attacked = null;
            Send("On_QuitMineHolePvPGameResult", Ok);
        }
    }
}
