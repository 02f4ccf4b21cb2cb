// Stand-in of the game server and login web service, run on its own: `dotnet run --project stubs/GameServer [gamePort [httpPort]]`.
using System;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int game = args.Length > 0 ? int.Parse(args[0]) : 7001, web = args.Length > 1 ? int.Parse(args[1]) : 8080;
            Ports p = ServerHost.Start(game, web);
            Console.WriteLine("game protocol on 127.0.0.1:" + p.GamePort + ", login web service on http://127.0.0.1:" + p.HttpPort + " (Enter stops)");
            // Without a console (input at its end) it runs until the process is ended.
            if (Console.ReadLine() == null) System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            ServerHost.Stop();
        }
    }
}
