// Stand-in of the game server and login web service: listens on 127.0.0.1 for the login web service
// (HTTP: game_login.php, game_register.php, game_guest_register.php, patch/) and for the game protocol
// (TCP frames of ProtocolCodec), one thread per connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class Ports
    {
        public int GamePort, HttpPort;
    }

    public static class ServerHost
    {
        static TcpListener http, game;
        static readonly List<TcpClient> clients = new List<TcpClient>();
        public static Store Store { get; private set; }
        public static Ports Ports { get; private set; }
        /// <summary>Directory served as GET /patch/NAME (list.txt included); a missing list is an empty one.</summary>
        public static string PatchDir = Path.Combine(AppContext.BaseDirectory, "ServerData", "patch");

        /// <summary>Listens on 127.0.0.1 (port 0: a free one) with the accounts of the seed file; returns the ports.</summary>
        public static Ports Start(int gamePort = 0, int httpPort = 0, string seedPath = null)
        {
            Stop();
            Store = new Store(seedPath ?? Path.Combine(AppContext.BaseDirectory, "ServerData", "accounts.json"));
            game = Listen(gamePort, c => new GameSession(c.GetStream(), Store).Run());
            http = Listen(httpPort, c => Http(c.GetStream()));
            Ports = new Ports { GamePort = ((IPEndPoint)game.LocalEndpoint).Port, HttpPort = ((IPEndPoint)http.LocalEndpoint).Port };
            return Ports;
        }

        public static void Stop()
        {
            if (game != null) game.Stop();
            if (http != null) http.Stop();
            game = http = null;
            lock (clients) { foreach (TcpClient c in clients) c.Close(); clients.Clear(); }
        }

        static TcpListener Listen(int port, Action<TcpClient> serve)
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            Thread t = new Thread(() =>
            {
                while (true)
                {
                    TcpClient c;
                    try { c = l.AcceptTcpClient(); }
                    catch (Exception) { return; }
                    c.NoDelay = true;
                    lock (clients) clients.Add(c);
                    Thread s = new Thread(() =>
                    {
                        try { serve(c); }
                        catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException) { }
                        catch (Exception e) { Console.Error.WriteLine("server: " + e); }
                        finally { c.Close(); lock (clients) clients.Remove(c); }
                    }) { IsBackground = true };
                    s.Start();
                }
            }) { IsBackground = true, Name = "listen " + port };
            t.Start();
            return l;
        }

        // ---- login web service: one request per connection ----
        static void Http(Stream s)
        {
            string head = ReadHead(s);
            if (head == null) return;
            string[] lines = head.Split(new[] { "\r\n" }, StringSplitOptions.None);
            string[] first = lines[0].Split(' ');
            if (first.Length < 2) return;
            int length = 0;
            foreach (string h in lines.Skip(1))
                if (h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) int.TryParse(h.Substring(15).Trim(), out length);
            byte[] body = new byte[length];
            for (int got = 0, k; got < length; got += k)
                if ((k = s.Read(body, got, length - got)) <= 0) return;
            string path = first[1];
            Dictionary<string, string> form = Form(Encoding.UTF8.GetString(body));
            int status = 200;
            byte[] answer;
            if (first[0] == "POST" && path == "/game_login.php") answer = Utf8(Login(form));
            else if (first[0] == "POST" && path == "/game_register.php") answer = Utf8(Register(form, false));
            else if (first[0] == "POST" && path == "/game_guest_register.php") answer = Utf8(Register(form, true));
            else if (first[0] == "GET" && path.StartsWith("/patch/")) answer = Patch(Uri.UnescapeDataString(path.Substring(7).Replace('+', ' ')), out status);
            else { status = 404; answer = Utf8("not found"); }
            string reply = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
                + answer.Length + "\r\nConnection: close\r\n\r\n";
            byte[] r = Utf8(reply);
            s.Write(r, 0, r.Length);
            s.Write(answer, 0, answer.Length);
            s.Flush();
        }

        static byte[] Utf8(string t) { return Encoding.UTF8.GetBytes(t); }

        static string ReadHead(Stream s)
        {
            List<byte> b = new List<byte>();
            while (b.Count < 65536)
            {
                int c = s.ReadByte();
                if (c < 0) return null;
                b.Add((byte)c);
                int n = b.Count;
                if (n >= 4 && b[n - 4] == '\r' && b[n - 3] == '\n' && b[n - 2] == '\r' && b[n - 1] == '\n')
                    return Encoding.ASCII.GetString(b.ToArray(), 0, n - 4);
            }
            return null;
        }

        static Dictionary<string, string> Form(string text)
        {
            Dictionary<string, string> f = new Dictionary<string, string>();
            foreach (string pair in text.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string k = eq < 0 ? pair : pair.Substring(0, eq), v = eq < 0 ? "" : pair.Substring(eq + 1);
                f[Uri.UnescapeDataString(k.Replace('+', ' '))] = Uri.UnescapeDataString(v.Replace('+', ' '));
            }
            return f;
        }

        static string Field(Dictionary<string, string> f, string k) { string v; return f.TryGetValue(k, out v) ? v : ""; }

        static string Json(string s) { return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""; }

        /// <summary>game_login.php: type (0 game account, 1 Facebook), account, password, guest.</summary>
        static string Login(Dictionary<string, string> f)
        {
            if (Store.Seed.maintenance) return "{\"status\":\"maintenance\"}";
            string name = Field(f, "account"), password = Field(f, "password");
            int type;
            int.TryParse(Field(f, "type"), out type);
            Account a;
            lock (Store.Lock)
            {
                a = Store.Find(name);
                if (Field(f, "guest") == "1")
                {
                    if (a == null || !a.guest) a = Store.Create(null, "", type, true);
                }
                else if (type == 1)
                {
                    // Facebook: the platform vouches for the user id; its access token is this session's password.
                    if (name.Length == 0) return "{\"status\":\"fail\"}";
                    if (a == null) a = Store.Create(name, password, type, false);
                    else if (a.type != 1) return "{\"status\":\"fail\"}";
                    a.password = password;
                }
                else if (a == null || a.guest || a.password != password) return "{\"status\":\"fail\"}";
                name = a.account;
            }
            return "{\"status\":\"ok\",\"account\":" + Json(name) + ",\"servers\":[{\"id\":1,\"name\":" + Json(Store.Seed.serverName) + ",\"state\":"
                + Json(Store.Seed.serverState) + ",\"ip\":\"127.0.0.1\",\"port\":" + Ports.GamePort + "}]}";
        }

        /// <summary>game_register.php (plat, account, password) and game_guest_register.php (the same and guest: the guest's id).</summary>
        static string Register(Dictionary<string, string> f, bool fromGuest)
        {
            string name = Field(f, "account"), password = Field(f, "password");
            if (!name.Contains("@") || name.Contains(" ") || password.Length == 0) return "invalid account or password";
            lock (Store.Lock)
            {
                if (Store.Find(name) != null) return "email_used";
                if (!fromGuest) { Store.Create(name, password, 0, false); return "success"; }
                Account g = Store.Find(Field(f, "guest"));
                if (g == null || !g.guest) return "guest account not found";
                Store.Accounts.Remove(g.account);
                g.account = name;
                g.password = password;
                g.guest = false;
                Store.Accounts[name] = g;
                return "success";
            }
        }

        static byte[] Patch(string name, out int status)
        {
            status = 200;
            string path = Path.Combine(PatchDir, name);
            if (name.Length > 0 && Path.GetFileName(name) == name && File.Exists(path)) return File.ReadAllBytes(path);
            if (name == "list.txt") return new byte[0];
            status = 404;
            return Utf8("not found");
        }
    }
}
