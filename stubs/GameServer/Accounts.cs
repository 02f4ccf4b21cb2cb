// Stand-in of the game server and login web service: the accounts and their player state, kept in
// memory and seeded from accounts.json (a new account starts as its "newPlayer" entry), and the
// game's own data tables (src/Resources) that the answers are computed from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public class Item
    {
        public int id, count = 1, level = 1, exp, slot;
        public List<int> skills = new List<int>();
    }

    public class Deck
    {
        public List<int> slots = new List<int>();
        public int captain;
    }

    public class Mail
    {
        public long id;
        public int type;
        public string sender = "", title = "", content = "";
        public long time;
        public bool read;
        public List<Item> items = new List<Item>();
    }

    public partial class Account
    {
        public string account = "", password = "", nickname = "";
        public int type;
        public bool guest;
        public long id;
        public int level = 1, exp, coin, gold, energy, skillPoint, tutorial, mission, hardMission, vipLevel, loginDays = 1, lostIsland;
        public long energyTime, skillPointTime;
        public string lastLoginDay = "";
        public int cardCapacity = 100, bankCapacity = 200, equipmentCapacity = 100;
        public List<Item> cards = new List<Item>(), bank = new List<Item>(), equipment = new List<Item>();
        public Dictionary<int, Deck> decks = new Dictionary<int, Deck>();
        public Dictionary<int, int> stars = new Dictionary<int, int>();
        public Dictionary<int, int> mapCounts = new Dictionary<int, int>();
        public List<int> levelRewardsTaken = new List<int>(), dayRewardsTaken = new List<int>(), onlineRewardsTaken = new List<int>();
        public List<int> pushSettings = new List<int>();
        public List<string> friends = new List<string>();
        public List<Mail> mails = new List<Mail>();
        public DateTime loginTime;

        /// <summary>Gives every item without a slot the next free slot of its bag.</summary>
        public void NumberSlots()
        {
            foreach (List<Item> bag in new[] { cards, bank, equipment })
                foreach (Item i in bag.Where(x => x.slot == 0)) i.slot = NextSlot(bag);
        }

        public static int NextSlot(List<Item> bag) { return bag.Count == 0 ? 1 : bag.Max(x => x.slot) + 1; }

        public Account Copy()
        {
            return JsonSerializer.Deserialize<Account>(JsonSerializer.Serialize(this, Store.Json), Store.Json);
        }
    }

    public class SeedFile
    {
        public string serverName = "Local", serverState = "open";
        public bool maintenance;
        public Account newPlayer = new Account();
        public List<Account> accounts = new List<Account>();
    }

    /// <summary>All accounts, under one lock; the data tables are read once.</summary>
    public class Store
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = false };
        public readonly object Lock = new object();
        public readonly SeedFile Seed;
        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        long nextId = 10000, nextGuest = 1, nextMail = 1;

        public Store(string seedPath)
        {
            Seed = JsonSerializer.Deserialize<SeedFile>(File.ReadAllText(seedPath), Json);
            foreach (Account a in Seed.accounts) Add(a);
        }

        Account Add(Account a)
        {
            a.id = ++nextId;
            a.NumberSlots();
            foreach (Mail m in a.mails) if (m.id == 0) m.id = nextMail++;
            foreach (Mine m in a.mines) if (m.birth <= 0) m.birth += Tables.Now();
            Accounts[a.account] = a;
            return a;
        }

        public long NewMailId() { return nextMail++; }

        /// <summary>A new account: the new player's state under this name (a new guest gets a fresh name).</summary>
        public Account Create(string name, string password, int type, bool guest)
        {
            Account a = Seed.newPlayer.Copy();
            if (guest) while (Accounts.ContainsKey(name = "guest" + nextGuest++)) { }
            a.account = name;
            a.password = password ?? "";
            a.type = type;
            a.guest = guest;
            a.nickname = "";
            long now = Tables.Now();
            a.energyTime = a.skillPointTime = now + 600;
            return Add(a);
        }

        public Account Find(string name) { Account a; return name != null && Accounts.TryGetValue(name, out a) ? a : null; }

        public bool NicknameTaken(string nickname, Account except)
        {
            return Accounts.Values.Any(a => a != except && string.Equals(a.nickname, nickname, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>The game's tab-separated tables (src/Resources/*.txt): rows are the lines whose first column is a number.</summary>
    public static class Tables
    {
        static readonly Dictionary<string, List<string[]>> cache = new Dictionary<string, List<string[]>>();
        public static string Dir = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static List<string[]> Rows(string name)
        {
            lock (cache)
            {
                List<string[]> rows;
                if (cache.TryGetValue(name, out rows)) return rows;
                string path = Path.Combine(Dir, name + ".txt");
                rows = !File.Exists(path) ? new List<string[]>() : File.ReadAllLines(path).Select(l => l.TrimEnd('\r').Split('\t'))
                    .Where(c => c.Length > 0 && long.TryParse(c[0], out long _)).ToList();
                return cache[name] = rows;
            }
        }

        public static int Int(string[] row, int col) { int v; return col < row.Length && int.TryParse(row[col], out v) ? v : 0; }

        /// <summary>playerlevel.level: exp to the next level and max energy of a level.</summary>
        public static int NextExp(int level) { string[] r = Rows("playerlevel.level").FirstOrDefault(x => Int(x, 0) == level); return r == null ? 0 : Int(r, 1); }
        public static int MaxEnergy(int level) { string[] r = Rows("playerlevel.level").FirstOrDefault(x => Int(x, 0) == level); return r == null ? 0 : Int(r, 2); }

        public static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }
}
