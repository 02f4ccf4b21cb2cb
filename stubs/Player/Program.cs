// Stand-in for launching the Unity player: `dotnet run --project stubs/Player`, then one command a line on standard input.
using System;

public static class Program
{
    public static void Main()
    {
        // Saved settings (PlayerPrefs) stay beside the program from one launch to the next, as on a device.
        UnityEngine.EngineHost.PersistentPath = System.IO.Path.Combine(AppContext.BaseDirectory, "PlayerData");
        var player = new GamePlayer();
        player.Start();
        Console.Write(player.Screen());
        string line;
        while (!player.Quit && (line = Console.ReadLine()) != null)
            Console.Write(player.Command(line));
    }
}
