// Stand-in of the game server: friends (search, applications, energy gifts), player mail and chat. What one
// player does reaches another at once as a push while that player is connected, else from the stored state
// at the next login (GetRelationData, GetPlayerMail).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>The energy gifts between an account and one friend, as that account sees them.</summary>
    public class EnergyGift
    {
        public long sendTime;          // when this account may give again (the end of the day it gave)
        public int sendValue, recvValue, recvTotal;
        public long recvTime;          // the friend's gift waits until then (the client shows an hour before as the gift's time)
    }

    public partial class Account
    {
        public List<string> applicants = new List<string>();   // accounts waiting for this one's answer
        public Dictionary<string, EnergyGift> gifts = new Dictionary<string, EnergyGift>();
        public int energyGot;
        public string energyGotDay = "";
    }

    public partial class GameSession
    {
        const long GiftSeconds = 3600;
        /// <summary>The connected, logged-in sessions (registered when the client asks for its relations after login).</summary>
        static readonly List<GameSession> liveSessions = new List<GameSession>();

        static int MaxFriends(Account a) { return 10 + a.level / 2; }

        static long GiftDayEnd() { return new DateTimeOffset(DateTime.UtcNow.Date.AddDays(1)).ToUnixTimeSeconds(); }

        void GoOnline()
        {
            lock (liveSessions) { liveSessions.RemoveAll(s => s.store != store || s.me == me || !s.loggedIn); liveSessions.Add(this); }
        }

        /// <summary>The connections of an account (of every logged-in player when a is null).</summary>
        List<GameSession> Connected(Account a)
        {
            lock (liveSessions) return liveSessions.Where(s => s.store == store && s.loggedIn && s.me != null && (a == null || s.me == a)).ToList();
        }

        /// <summary>Sends a push to the account's connection, if it has one; a closed one is dropped.</summary>
        void Push(Account a, string callback, params object[] args)
        {
            if (a != null) PushTo(Connected(a), callback, args);
        }

        static void PushTo(List<GameSession> to, string callback, params object[] args)
        {
            foreach (GameSession s in to)
            {
                try { s.Send(callback, args); }
                catch (Exception) { lock (liveSessions) liveSessions.Remove(s); }
            }
        }

        Account FindNickname(string nickname)
        {
            return store.Accounts.Values.FirstOrDefault(a => a.nickname.Length > 0 && string.Equals(a.nickname, nickname, StringComparison.OrdinalIgnoreCase));
        }

        static EnergyGift GiftOf(Account a, string friend)
        {
            EnergyGift g;
            if (!a.gifts.TryGetValue(friend, out g)) a.gifts[friend] = g = new EnergyGift();
            return g;
        }

        static int GotToday(Account a) { return a.energyGotDay == DateTime.UtcNow.ToString("yyyy-MM-dd") ? a.energyGot : 0; }

        SFriendInfo FriendInfo(Account f, Account viewer)
        {
            SFriendInfo fi = B<SFriendInfo>();
            fi.account = f.account;
            fi.nickname = f.nickname;
            fi.level = f.level;
            fi.serverName = store.Seed.serverName;
            fi.onlineflag = Connected(f).Count > 0;
            if (f.loginTime != default(DateTime)) fi.lastLoginTime = new DateTimeOffset(f.loginTime).ToUnixTimeSeconds();
            EnergyGift g = GiftOf(viewer, f.account);
            fi.sendTime = g.sendTime;
            fi.sendValue = g.sendValue;
            fi.recvTime = g.recvTime;
            fi.recvValue = g.recvValue;
            fi.totalSendEnergy = g.recvTotal;
            long used;
            if (viewer.expeditionFriendUsed.TryGetValue(f.account, out used)) fi.expeditionUsedTime = used;
            Item leader = Leader(f);
            if (leader != null) fi.cardInfo.cardinfo = ItemInfo(leader);
            return fi;
        }

        static SFriendApplyInfo ApplyInfo(Account a)
        {
            SFriendApplyInfo ai = B<SFriendApplyInfo>();
            ai.account = a.account;
            ai.nickname = a.nickname;
            ai.level = a.level;
            Item leader = Leader(a);
            if (leader != null) ai.cardInfo.cardinfo = ItemInfo(leader);
            return ai;
        }

        // ---- friends ----
        void GetCharInfoByNickname(string nickname)
        {
            Account a = FindNickname(nickname);
            Send("On_GetCharInfoByNicknameResult", a == null ? B<SFriendApplyInfo>() : ApplyInfo(a), E(a == null ? EServerErrorType.eFriendError_NoExist : EServerError.OPERATE_SUCCESS));
        }

        /// <summary>The helpers a battle may take: the friends, then up to three other players at random.</summary>
        void GetRandFriendList()
        {
            mapFriendApplyInfos m = new mapFriendApplyInfos();
            foreach (Account f in me.friends.Select(store.Find).Where(x => x != null)) m[f.account] = ApplyInfo(f);
            foreach (Account a in store.Accounts.Values.Where(x => x != me && x.nickname.Length > 0 && !m.ContainsKey(x.account)).OrderBy(x => Guid.NewGuid()).Take(3))
                m[a.account] = ApplyInfo(a);
            Send("On_GetRandFriendListResult", m);
        }

        void ApplyFriend(string nickname)
        {
            Account t = FindNickname(nickname);
            int error = t == null ? EServerErrorType.eFriendError_NoExist : t == me ? EServerErrorType.eFriendError_AddSelf
                : me.friends.Contains(t.account) ? EServerErrorType.eFriendError_AlreadyFriend
                : me.friends.Count >= MaxFriends(me) ? EServerErrorType.eFriendError_FullFriend
                : t.friends.Count >= MaxFriends(t) ? EServerErrorType.eFriendError_TargetFriendFull
                : t.applicants.Contains(me.account) ? EServerErrorType.eFriendError_HaveApply
                : me.applicants.Contains(t.account) ? EServerErrorType.eFriendError_HaveBeApply : EServerError.OPERATE_SUCCESS;
            if (error == EServerError.OPERATE_SUCCESS)
            {
                t.applicants.Add(me.account);
                Push(t, "On_NewFriendApplyNotify", ApplyInfo(me));
            }
            Send("On_ApplyFriendResult", t == null ? B<SFriendApplyInfo>() : ApplyInfo(t), E(error));
        }

        void AcceptFriend(string account)
        {
            Account a = store.Find(account);
            int error = !me.applicants.Contains(account) ? EServerErrorType.eFriendError_NotBeApply : a == null ? EServerErrorType.eFriendError_NoExist
                : me.friends.Contains(account) ? EServerErrorType.eFriendError_AlreadyFriend
                : me.friends.Count >= MaxFriends(me) ? EServerErrorType.eFriendError_FullFriend
                : a.friends.Count >= MaxFriends(a) ? EServerErrorType.eFriendError_TargetFriendFull : EServerError.OPERATE_SUCCESS;
            if (error != EServerError.OPERATE_SUCCESS) { Send("On_AcceptFriendResult", E(error), B<SFriendInfo>()); return; }
            me.applicants.Remove(account);
            a.applicants.Remove(me.account);
            me.friends.Add(account);
            a.friends.Add(me.account);
            Send("On_AcceptFriendResult", Ok, FriendInfo(a, me));
            Push(a, "On_AddFriendNotify", FriendInfo(me, a));
        }

        void RefuseFriend(string account)
        {
            bool had = me.applicants.Remove(account);
            Send("On_RefuseFriendResult", account, E(had ? EServerError.OPERATE_SUCCESS : EServerErrorType.eFriendError_NotBeApply));
        }

        /// <summary>Both sides lose the friend; the day's gift records stay, so one added again gets no second gift.</summary>
        void DeleteFriend(string account)
        {
            bool had = me.friends.Remove(account);
            Account a = store.Find(account);
            if (had && a != null)
            {
                a.friends.Remove(me.account);
                Push(a, "On_DeleteFriendNotify", me.account);
            }
            Send("On_DeleteFriendResult", account, E(had ? EServerError.OPERATE_SUCCESS : EServerErrorType.eFriendError_NotFriend));
        }

        // ---- energy gifts: one gift to each friend a day; a friend's gift waits an hour; GameEnum.GetEnergyMax taken a day ----
        int GiveError(string account, int amount)
        {
            if (!me.friends.Contains(account) || store.Find(account) == null) return EServerErrorType.eFriendError_NotFriend;
            if (amount <= 0 || amount > GameEnum.SendEnergyHopeNum) return EServerErrorType.eUnknownError;
            return Tables.Now() < GiftOf(me, account).sendTime ? EServerErrorType.eFriendError_HaveGiveEnergy : EServerError.OPERATE_SUCCESS;
        }

        EnergyGift GiveGift(string account, int amount)
        {
            EnergyGift g = GiftOf(me, account), r = GiftOf(store.Find(account), me.account);
            g.sendTime = GiftDayEnd();
            g.sendValue = amount;
            r.recvValue = amount;
            r.recvTime = Tables.Now() + GiftSeconds;
            r.recvTotal += amount;
            Push(store.Find(account), "On_GiveEnergyNotify", me.account, amount, r.recvTime);
            return g;
        }

        int GetError(string account)
        {
            if (!me.friends.Contains(account)) return EServerErrorType.eFriendError_NotFriend;
            EnergyGift g = GiftOf(me, account);
            return g.recvValue <= 0 || Tables.Now() >= g.recvTime || GotToday(me) >= GameEnum.GetEnergyMax ? EServerErrorType.eFriendError_HaveGetEnergy : EServerError.OPERATE_SUCCESS;
        }

        void TakeGift(string account)
        {
            EnergyGift g = GiftOf(me, account);
            me.energyGot = GotToday(me) + 1;
            me.energyGotDay = DateTime.UtcNow.ToString("yyyy-MM-dd");
            Regenerate();
            me.energy += g.recvValue;
            g.recvValue = 0;
        }

        void EnergyTaken()
        {
            SendEnergy();
            Send("On_UpdateFriendEnergyGetNum", GotToday(me));
        }

        void GiveEnergy(string account, int amount)
        {
            int error = GiveError(account, amount);
            long until = error == EServerError.OPERATE_SUCCESS ? GiveGift(account, amount).sendTime : 0;
            Send("On_GiveEnergyResult", account, amount, until, E(error));
        }

        void GetEnergy(string account)
        {
            int error = GetError(account);
            if (error == EServerError.OPERATE_SUCCESS) { TakeGift(account); EnergyTaken(); }
            Send("On_GetEnergyResult", account, E(error));
        }

        void GiveAllEnergy()
        {
            List<string> to = me.friends.Where(f => GiveError(f, GameEnum.SendEnergyHopeNum) == EServerError.OPERATE_SUCCESS).ToList();
            foreach (string f in to) { GiveGift(f, GameEnum.SendEnergyHopeNum); EnergyData(f); }
            Send("On_GiveAllEnergyResult", E(to.Count > 0 ? EServerError.OPERATE_SUCCESS : EServerErrorType.eFriendError_HaveGiveEnergy));
        }

        void GetAllEnergy()
        {
            List<string> taken = new List<string>();
            foreach (string f in me.friends.ToList())
                if (GetError(f) == EServerError.OPERATE_SUCCESS) { TakeGift(f); EnergyData(f); taken.Add(f); }
            if (taken.Count > 0) EnergyTaken();
            Send("On_GetAllEnergyResult", E(taken.Count > 0 ? EServerError.OPERATE_SUCCESS : EServerErrorType.eFriendError_HaveGetEnergy));
        }

        void EnergyData(string account)
        {
            EnergyGift g = GiftOf(me, account);
            Send("On_UpdateFriendEnergyData", account, g.sendTime, (long)g.sendValue, g.recvTime, (long)g.recvValue);
        }

        // ---- mail and chat ----
        void SendMail(SMailInfo mail, vectorInt slots)
        {
            Account t = FindNickname(mail.recvName);
            int error = t == null ? EServerErrorType.eMailError_MailPlayerNotExist : t == me ? EServerErrorType.eMailError_MailCannotToSelf
                : string.IsNullOrEmpty(mail.content) ? EServerErrorType.eMailError_MailParamError : EServerError.OPERATE_SUCCESS;
            if (error != EServerError.OPERATE_SUCCESS) { Send("On_SendMailResult", E(error), mail); return; }
            Mail m = new Mail { id = store.NewMailId(), type = EMailType.eType_PlayerMail, sender = me.nickname, title = mail.title ?? "", content = mail.content, time = Tables.Now() };
            t.mails.Add(m);
            SMailInfo info = MailInfo(m);
            info.recvName = t.nickname;
            Send("On_SendMailResult", Ok, info);
            Push(t, "On_RecvNewMail", new vectorMailInfos { info });
        }

        /// <summary>A line to everyone connected, or (with a target nickname) to that friend and the sender.</summary>
        void ChatRequest(EChatType chatType, string target, int item, string text)
        {
            Account t = string.IsNullOrEmpty(target) ? null : FindNickname(target);
            int error = string.IsNullOrWhiteSpace(text) || chatType.Get() < 0 ? EServerErrorType.eGS_ChatTypeError
                : string.IsNullOrEmpty(target) ? EServerError.OPERATE_SUCCESS
                : t == null || !me.friends.Contains(t.account) ? EServerErrorType.eGS_ChatNotFriend
                : Connected(t).Count == 0 ? EServerErrorType.eFriendError_Offline : EServerError.OPERATE_SUCCESS;
            if (error != EServerError.OPERATE_SUCCESS) { Send("On_ChatFailed", E(error)); return; }
            List<GameSession> to = Connected(null).Where(s => t == null || s.me == t).ToList();
            if (!to.Contains(this)) to.Add(this);
            PushTo(to, "On_ChatResponse", chatType, me.nickname, text);
        }
    }
}
