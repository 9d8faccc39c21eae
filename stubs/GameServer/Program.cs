// Stand-in for the game server (not rebuilt): the console entry point.
using System;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// dotnet run --project stubs/GameServer -- [--port N] [--frozen SNTYPE:SNID]
    /// Listens on 127.0.0.1 only (gate on port N, 0 or none = a free port; the pay server on a free
    /// port) until stdin ends or "quit" is typed.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0;
            StandInServer server = new StandInServer();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port) && port >= 0 && port < 65536)
                {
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
                    Console.Error.WriteLine("usage: GameServer [--port N] [--frozen SNTYPE:SNID]");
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
