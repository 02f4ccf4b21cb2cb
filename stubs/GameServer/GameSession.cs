// Stand-in of the game server: one client connection. Each request (a ProtocolGame_SendRequest
// message) calls the method of its name here; the answers are the callbacks the client waits for,
// computed from the request and the account's stored state (under the store's lock).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        const int EnergySeconds = 300, SkillPointSeconds = 600, MaxSkillPoint = 20;
        readonly Stream stream;
        readonly Store store;
        static readonly string[] Open = { "RequestToken", "UserLogin", "UserCreateAccount", "Ping", "PushNewUI" };
        Account me;              // after UserLogin with a valid token
        bool loggedIn;           // and a nickname (after UserCreateAccount for a new account)
        string token = "", tokenFor = "";
        bool tokenCredentials;   // whether the token was asked for with the account's password

        public GameSession(Stream stream, Store store) { this.stream = stream; this.store = store; }

        public void Run()
        {
            byte channel;
            Packet p;
            while ((p = ProtocolCodec.ReadFrame(stream, out channel)) != null)
            {
                string name = new Packet(p.ToArray()).ReadString();
                Type requests = channel == ProtocolCodec.GameChannel ? typeof(ProtocolGame_SendRequest) : typeof(ProtocolBattle_SendRequest);
                bool ok = false;
                lock (store.Lock)
                {
                    try { ok = (loggedIn || Open.Contains(name)) && ProtocolCodec.Dispatch(p, this, requests) != null; }
                    catch (MissingMethodException) { }
                    catch (Exception e) when (!(e is IOException)) { Console.Error.WriteLine("server: " + name + ": " + e); ok = true; }
                }
                if (!ok) Console.Error.WriteLine("server: request not handled: " + name);
            }
        }

        void Send(string callback, params object[] args)
        {
            ProtocolCodec.WriteFrame(stream, ProtocolCodec.GameChannel, ProtocolCodec.Encode(typeof(ProtocolGame_ICallbackReceiver), callback, args));
        }

        static T B<T>() { return (T)ProtocolCodec.Blank(typeof(T)); }
        static EServerErrorType E(int code) { return new EServerErrorType(code); }
        static readonly EServerErrorType Ok = new EServerErrorType(EServerError.OPERATE_SUCCESS);

        // ---- start: token, login, account creation, names ----
        /// <summary>A token for this connection; UserLogin with it succeeds if the name and password matched an account.</summary>
        void RequestToken(string userName, string password, EThirdPartyUserType userType)
        {
            Account a = store.Find(userName);
            token = Guid.NewGuid().ToString("N");
            tokenFor = userName ?? "";
            tokenCredentials = a != null && a.password == (password ?? "") && a.type == userType.Get();
            Send("On_RequestTokenResult", Ok, token);
        }

        void UserLogin(string userName, EThirdPartyUserType userType, string accessToken, int serverID, bool isLoggedIn)
        {
            loggedIn = false;
            me = null;
            if (token.Length == 0 || accessToken != token || !string.Equals(userName, tokenFor, StringComparison.OrdinalIgnoreCase))
            {
                Send("On_UserLoginFailed", E(EServerErrorType.eInvalidTicket), 0L);
                return;
            }
            token = "";
            if (!tokenCredentials)
            {
                Send("On_UserLoginFailed", E(EServerErrorType.eWrongAccountOrPwd), 0L);
                return;
            }
            me = store.Find(userName);
            if (me.nickname.Length == 0)
            {
                Send("On_UserLoginFailed", E(EServerError.ACCOUNT_IS_NOT_CREATED), 0L);
                return;
            }
            LoggedIn(isLoggedIn);
        }

        void UserCreateAccount(string nickname)
        {
            int error = NameError(nickname);
            if (me == null) error = EServerErrorType.eGS_InvalidPlayer;
            else if (me.nickname.Length > 0) error = EServerErrorType.eUnknownError;
            Send("On_UserCreateAccountResult", E(error));
            if (error != EServerError.OPERATE_SUCCESS) return;
            me.nickname = nickname;
            LoggedIn(false);
        }

        void RenameNickname(string nickname)
        {
            int error = NameError(nickname);
            if (error != EServerError.OPERATE_SUCCESS) { Send("On_RenameNicknameFailed", E(error)); return; }
            me.nickname = nickname;
            Send("On_RenameNicknameOK", nickname);
        }

        /// <summary>Names as the client checks them (4 characters at least), not taken by another account.</summary>
        int NameError(string nickname)
        {
            if (nickname == null || nickname.Length < 4) return EServerError.DEFAULT_NAME_DISABLED;
            if (store.NicknameTaken(nickname, me)) return EServerError.NAME_INAVAILABLE;
            return EServerError.OPERATE_SUCCESS;
        }

        void UserLogout() { loggedIn = false; }

        void Ping() { Send("On_Pong"); }

        void PushNewUI(string panelName) { }

        /// <summary>The login answer and the pushes that fill the client's player state; the account
        /// details come last, since the client leaves the login screen on them.</summary>
        void LoggedIn(bool reconnected)
        {
            loggedIn = true;
            me.loginTime = DateTime.UtcNow;
            // A login on a new day counts one more login day and starts the day's counts afresh.
            string today = me.loginTime.ToString("yyyy-MM-dd");
            if (me.lastLoginDay != today)
            {
                if (me.lastLoginDay.Length > 0) me.loginDays++;
                me.lastLoginDay = today;
                me.onlineRewardsTaken.Clear();
                me.mapCounts.Clear();
                me.mapResets.Clear();
            }
            SAccountInfo info = new SAccountInfo { account = me.account, ID = me.id, type = me.type, usertype = me.type, firstlogin = me.tutorial == 0 ? 1 : 0 };
            Send("On_UserLoginOK", reconnected, info);
            Send("On_ServerSystemTimeNotify", Tables.Now());
            Send("On_SendBagInfo", Bags());
            Send("On_SendCardArrayInfo", CardArrays());
            SendMoney();
            SendEnergy();
            SendSkillPoint();
            ShopLogin();
            vectorInt push = new vectorInt();
            for (int i = 0; i < 9; i++) push.Add(i < me.pushSettings.Count ? me.pushSettings[i] : 0);
            Send("On_UpdatePushNotificationNum", push);
            Send("On_UpdateMapLevelInfo", new mapIntInt());
            Send("On_UpdateMapSwithData", new IDSMapSwithDataMap());
            Send("On_UpdateLostIslandLevel", me.lostIsland, me.islandReward);
            SendExpeditionData();
            MineLogin();
            Send("On_UpdateAccountDetailsInfo", Details());
        }

        SAccountDetailInfo Details()
        {
            Regenerate();
            SAccountDetailInfo d = B<SAccountDetailInfo>();
            d.ID = me.id;
            d.nickname = me.nickname;
            d.level = (uint)me.level;
            d.exp = (uint)me.exp;
            d.nextexp = (uint)Tables.NextExp(me.level);
            d.tutorial = (uint)me.tutorial;
            d.mission = me.mission;
            d.hardMission = me.hardMission;
            d.energy = (uint)me.energy;
            d.lastupdateEnergy = (ulong)me.energyTime;
            d.skillPoint = me.skillPoint;
            d.lastUpdateSkillPoint = (ulong)me.skillPointTime;
            d.pvpRank = me.pvpRank > 0 ? me.pvpRank : -1;
            d.pvpMoney = me.pvpMoney;
            d.honor = me.honor;
            d.soul = me.soul;
            d.energyStone = me.energyStone;
            BossDay();
            PvpDay(me);
            d.bossLeftNum = me.bossLeftNum;
            d.pvpLeftNum = me.pvpLeftNum;
            d.pvpNextTime = (int)me.pvpNextTime;
            return d;
        }

        // ---- state pushes ----
        /// <summary>Energy grows by one every 5 minutes and skill points every 10, up to their maximum; the stored
        /// time is when the next point comes.</summary>
        void Regenerate()
        {
            long now = Tables.Now();
            Grow(ref me.energy, ref me.energyTime, Tables.MaxEnergy(me.level), EnergySeconds, now);
            Grow(ref me.skillPoint, ref me.skillPointTime, MaxSkillPoint, SkillPointSeconds, now);
        }

        static void Grow(ref int value, ref long next, int max, int step, long now)
        {
            if (value >= max) { next = now + step; return; }
            while (next <= now && value < max) { value++; next += step; }
            if (value >= max) next = now + step;
        }

        void SendMoney() { Send("On_UpdateMoneyInfo", new SMoneyInfo { coin = (uint)me.coin, gold = (uint)me.gold }); }
        void SendExp() { Send("On_UpdateExp", (uint)me.level, (uint)me.exp, (uint)Tables.NextExp(me.level)); }
        void SendEnergy() { Regenerate(); Send("On_UpdateUserEnergy", (uint)me.energy, (uint)Tables.MaxEnergy(me.level), (ulong)me.energyTime); }
        void SendSkillPoint() { Regenerate(); Send("On_UpdateSkillPoint", (uint)me.skillPoint, (uint)MaxSkillPoint, (ulong)me.skillPointTime); }

        static SItemInfo ItemInfo(Item i)
        {
            SItemInfo s = B<SItemInfo>();
            s.ID = i.id;
            s.level = i.level;
            s.slot = i.slot;
            s.count = i.count;
            s.guid.serialID = i.slot;
            if (i.exp > 0) s.property.Add(new SItemAttributeInfo { attrID = (byte)GameEnum.ATTRIBUTE_FLAG.Flag_Card_Exp, attrVal = (uint)i.exp });
            foreach (int skill in i.skills) s.skillInfoMap[skill] = new SItemSkillInfo { skillID = skill };
            return s;
        }

        SBagInfo Bag(byte id, int capacity, List<Item> items)
        {
            SBagInfo b = B<SBagInfo>();
            b.bagID = id;
            b.capacity = (uint)capacity;
            foreach (Item i in items) b.iteminfos.Add(id == BagCard ? CardInfo(i) : ItemInfo(i));
            return b;
        }

        const byte BagCard = 2, BagBank = 3, BagEquipment = 4;

        SBagGroup Bags()
        {
            return new SBagGroup
            {
                cardbag = Bag(BagCard, me.cardCapacity, me.cards),
                bankbag = Bag(BagBank, me.bankCapacity, me.bank),
                realEquipbag = Bag(BagEquipment, me.equipmentCapacity, me.equipment),
            };
        }

        CardArrayCardInfoMap CardArray(Deck d)
        {
            CardArrayCardInfoMap m = new CardArrayCardInfoMap();
            for (int pos = 0; pos < d.slots.Count; pos++)
                if (d.slots[pos] > 0) m[(uint)pos] = new SCardArrayCardInfo { slot = (uint)d.slots[pos], isCaptain = d.slots[pos] == d.captain };
            return m;
        }

        SCardArry CardArrays()
        {
            SCardArry a = B<SCardArry>();
            foreach (KeyValuePair<int, Deck> d in me.decks) a.carArray[(uint)d.Key] = CardArray(d.Value);
            return a;
        }

        // ---- the nine requests sent after the account details ----
        void RequestMapStarInfo()
        {
            SendStarChests();
            mapIntInt stars = new mapIntInt();
            foreach (KeyValuePair<int, int> s in me.stars) stars[s.Key] = s.Value;
            Send("On_SendMapStarInfo", stars);
        }

        /// <summary>OnlineReward.reward: a reward is finished once its minutes have passed in this login.</summary>
        void RequestDayOnlineRewardInfo()
        {
            SDayOnlineRewardInfo info = B<SDayOnlineRewardInfo>();
            double minutes = (DateTime.UtcNow - me.loginTime).TotalMinutes;
            foreach (string[] r in Tables.Rows("OnlineReward.reward"))
            {
                int id = Tables.Int(r, 0);
                SOnlineOneRewardInfo one = B<SOnlineOneRewardInfo>();
                one.OnlineOneRewardInfoSimple.ID = id;
                one.OnlineOneRewardInfoSimple.finishflag = minutes >= Tables.Int(r, 1);
                one.OnlineOneRewardInfoSimple.getflag = me.onlineRewardsTaken.Contains(id);
                info.rewardinfo[id] = one;
            }
            Send("On_UpdateDayOnlineRewardInfo", info);
        }

        void GetRelationData()
        {
            SRelationInfo r = B<SRelationInfo>();
            r.friendMaxNum = MaxFriends(me);
            r.getEnergyNum = GotToday(me);
            foreach (Account f in me.friends.Select(store.Find).Where(x => x != null)) r.friendMap[f.account] = FriendInfo(f, me);
            foreach (Account a in me.applicants.Select(store.Find).Where(x => x != null)) r.beApplyMap[a.account] = ApplyInfo(a);
            r.curFriendNum = r.friendMap.Count;
            r.curBeApplyNum = r.beApplyMap.Count;
            GoOnline();
            Send("On_GetRelationDataResult", r);
        }

        static Item Leader(Account a)
        {
            Deck d;
            return a.decks.TryGetValue(1, out d) ? a.cards.FirstOrDefault(c => c.slot == d.captain) : null;
        }

        /// <summary>maplist.basic: event maps (Opentype 3) are open until the end of today.</summary>
        void RequestMapInfoData()
        {
            Send("On_UpdateMapInfoData", new IDSMapInfoDataMap());
            mapIntInt open = new mapIntInt();
            long endOfDay = new DateTimeOffset(DateTime.UtcNow.Date.AddDays(1)).ToUnixTimeSeconds();
            foreach (string[] r in Tables.Rows("maplist.basic"))
                if (Tables.Int(r, 5) == 3) open[Tables.Int(r, 2) == 0 ? Tables.Int(r, 0) : Tables.Int(r, 2)] = (int)endOfDay;
            Send("On_UpdateMapOpenInfo", open, new mapIntInt());
        }

        void GetPveMapCountInfo()
        {
            SendMapCounts();
        }

        /// <summary>levelupReward.reward: flag 0 not reached, 1 reached and not taken, 2 taken.</summary>
        void requestLevelupRewardList()
        {
            vectorSLevelupReward v = new vectorSLevelupReward();
            foreach (IGrouping<int, string[]> g in Tables.Rows("levelupReward.reward").GroupBy(r => Tables.Int(r, 0)))
            {
                SLevelupReward lr = B<SLevelupReward>();
                lr.LevelupRewardInfo.levelID = g.Key;
                lr.LevelupRewardInfo.flag = me.levelRewardsTaken.Contains(g.Key) ? 2 : me.level >= g.Key ? (int)eLevelRewardFlag.eNoReceive : 0;
                foreach (string[] r in g) lr.itemMap[Tables.Int(r, 1)] = Tables.Int(r, 2);
                v.Add(lr);
            }
            Send("On_SendLevelupRewardList", v);
        }

        /// <summary>DayReward.Serial: the next day is waiting (1) once the account has logged in on that many days and took none today, 2 when taken.</summary>
        void requestDailyRewardList()
        {
            SDayReward d = B<SDayReward>();
            foreach (IGrouping<int, string[]> g in Tables.Rows("DayReward.Serial").GroupBy(r => Tables.Int(r, 0)).OrderBy(g => g.Key))
            {
                mapIntInt items = new mapIntInt();
                foreach (string[] r in g) items[Tables.Int(r, 1)] = Tables.Int(r, 2);
                d.itemInfoSimpleMap[g.Key] = items;
                d.DayRewardSimple.dayRewardStatusVec.Add(me.dayRewardsTaken.Contains(g.Key) ? 2 : me.loginDays >= g.Key && g.Key == me.dayRewardsTaken.Count + 1 && me.dayRewardDate != RewardDay() ? 1 : 0);
            }
            Send("On_SendDailyRewardList", d);
        }

        void GetPlayerMail()
        {
            vectorMailInfos v = new vectorMailInfos();
            foreach (Mail m in me.mails) v.Add(MailInfo(m));
            Send("On_GetPlayerMailResult", v);
        }

        SMailInfo MailInfo(Mail m)
        {
            SMailInfo s = B<SMailInfo>();
            s.id = m.id;
            s.type = new EMailType(m.type);
            s.state = new EMailState(m.read ? 1 : 0);
            s.senderName = m.sender;
            s.recvName = me.nickname;
            s.title = m.title;
            s.content = m.content;
            s.time = m.time;
            foreach (Item i in m.items) s.itemVec.Add(ItemInfo(i));
            return s;
        }
    }
}
