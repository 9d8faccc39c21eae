// Stand-in for the game server (not rebuilt): the console entry point.
using System;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// dotnet run --project stubs/GameServer -- [--port N] [--frozen SNTYPE:SNID] [--coins N] [--jade N] [--fish N]
    /// Listens on 127.0.0.1 only (gate on port N, 0 or none = a free port; the pay server on a free
    /// port) until stdin ends or "quit" is typed. The players are kept in players.json in the
    /// working directory; --coins, --jade and --fish set what a new player starts with.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0;
            ulong amount;
            StandInServer server = new StandInServer();
            server.UsePlayersFile(PlayersFile.DefaultName);
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port) && port >= 0 && port < 65536)
                {
                    i++;
                }
                else if ((args[i] == "--coins" || args[i] == "--jade" || args[i] == "--fish") && i + 1 < args.Length && ulong.TryParse(args[i + 1], out amount))
                {
                    if (args[i] == "--coins") server.Players.StartCoins = amount;
                    else if (args[i] == "--jade") server.Players.StartJade = amount;
                    else server.Players.StartFish = amount;
                    i++;
                }
                else if (args[i] == "--frozen" && i + 1 < args.Length && args[i + 1].Contains(":"))
                {
                    string[] account = args[++i].Split(new[] { ':' }, 2);
                    int snType;
                    int.TryParse(account[0], out snType);
                    server.FreezeAccount(snType, account[1], string.Empty, "frozen by --frozen");
                }
                else
                {
                    Console.Error.WriteLine("usage: GameServer [--port N] [--frozen SNTYPE:SNID] [--coins N] [--jade N] [--fish N]");
                    return 2;
                }
            }
            server.Log += line => Console.WriteLine(line);
            server.Start(port);
            PayServer pay = new PayServer(server);
            Console.WriteLine("pay server " + pay.Start());
            string input;
            while ((input = Console.ReadLine()) != null && input.Trim() != "quit")
            {
            }
            pay.Stop();
            server.Stop();
            return 0;
        }
    }
}
