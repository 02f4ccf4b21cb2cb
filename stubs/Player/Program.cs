// Stand-in for launching the Unity player: `dotnet run --project stubs/Player`, then one command a line on standard input.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        // Saved settings (PlayerPrefs) stay beside the program from one launch to the next, as on a device.
        UnityEngine.EngineHost.PersistentPath = System.IO.Path.Combine(AppContext.BaseDirectory, "PlayerData");
        var player = new GamePlayer();
        // A second player joins the first one's server: `dotnet run --project stubs/Player -- GAMEPORT HTTPPORT`.
        if (args.Length == 2) player.Start(int.Parse(args[0]), int.Parse(args[1]));
        else
        {
            player.Start();
            Console.Error.WriteLine("server ports: " + GameServer.ServerHost.Ports.GamePort + " " + GameServer.ServerHost.Ports.HttpPort);
        }
        Console.Write(player.Screen());
        string line;
        while (!player.Quit && (line = Console.ReadLine()) != null)
            Console.Write(player.Command(line));
    }
}
