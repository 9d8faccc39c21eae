// The start: plays the host's (Unity's) part and no more.
using System;
using System.IO;
using UnityEngine;

namespace Launcher
{
    /// <summary>
    /// dotnet run --project Launcher -- [--server host:port] [--pay URL] [--signin URL] [--location PLACE] [--script FILE] [--scene NinjaEditor] [--device ID]
    /// Starts the game-server stand-in on free loopback ports (unless --server names one; its
    /// players are kept in players.json in the working directory), loads
    /// "Loading", runs frames until the game has reached the "Game" scene (or the loading stops),
    /// then reads commands from the script or stdin: tap Component.Method, frames N, screen, quit.
    /// --device gives the phone's unique id (SystemInfo.deviceUniqueIdentifier): another id is another phone.
    /// --signin gives the sign-in platform's web address of the --server stand-in (its SDK sign-in,
    /// contacts and invites); --location the place the phone's location service finds, "province|city|district".
    /// </summary>
    public static class Program
    {
        /// <summary>Frames given to the start before the commands are read (30 s of game time).</summary>
        public const int StartFrames = 900;

        public static int Main(string[] args)
        {
            string server = null;
            string payUrl = null;
            string script = null;
            string scene = "Loading";
            string device = null;
            string signIn = null;
            string location = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--server" && i + 1 < args.Length) server = args[++i];
                else if (args[i] == "--pay" && i + 1 < args.Length) payUrl = args[++i];
                else if (args[i] == "--signin" && i + 1 < args.Length) signIn = args[++i];
                else if (args[i] == "--location" && i + 1 < args.Length) location = args[++i];
                else if (args[i] == "--script" && i + 1 < args.Length) script = args[++i];
                else if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
                else if (args[i] == "--device" && i + 1 < args.Length && args[i + 1].Trim().Length > 0) device = args[++i].Trim();
                else
                {
                    Console.Error.WriteLine("usage: Launcher [--server host:port] [--pay URL] [--signin URL] [--location PLACE] [--script FILE] [--scene NinjaEditor] [--device ID]");
                    return 2;
                }
            }
            if (device != null) SystemInfo.deviceUniqueIdentifier = device;

            Host host;
            if (server != null)
            {
                int colon = server.LastIndexOf(':');
                int port;
                if (colon <= 0 || !int.TryParse(server.Substring(colon + 1), out port) || port <= 0 || port > 65535)
                {
                    Console.Error.WriteLine("--server needs host:port");
                    return 2;
                }
                host = new Host(server.Substring(0, colon), port, payUrl ?? string.Empty, signIn);
                Console.WriteLine("[host] game server " + server + (signIn != null ? ", sign-in platform " + signIn : string.Empty));
            }
            else
            {
                host = Host.WithStandIn();
                host.Server.UsePlayersFile(GameServer.PlayersFile.DefaultName);
                host.Server.Log += line => Console.WriteLine("[server] " + line);
                Console.WriteLine("[host] game server stand-in on 127.0.0.1:" + host.Server.GatePort + ", pay server " + host.Pay.Url + ", sign-in platform " + host.Server.SignInWeb.Url);
            }
            host.Location.Place = location;
            host.Phone.Log += line => Console.WriteLine("[phone] " + line);

            using (host)
            {
                host.Start(scene);
                Console.WriteLine("[host] scene " + scene);
                // Another scene (the editors') waits for the user's commands from its first frame.
                bool started = scene != "Loading" || host.FramesUntil(() => Engine.LoadedLevel == "Game" || Host.LoadingWaits(), StartFrames)
                    && Engine.LoadedLevel == "Game";
                // The scene's Start calls run on the next frame; a second lets their first replies in.
                if (started) host.Frames(30);
                Console.WriteLine(started
                    ? "[host] scene " + Engine.LoadedLevel + " after " + host.FramesRun + " frames; " + Host.PlayerLine()
                    : "[host] scene " + Engine.LoadedLevel + " after " + host.FramesRun + " frames, " + (Host.LoadingWaits() ? "showing " + Host.LoadingNotice() : "still loading") + " (type 'screen' to see it)");

                TextReader input = script != null ? new StreamReader(script) : Console.In;
                using (input)
                {
                    string line;
                    while ((line = input.ReadLine()) != null)
                    {
                        if (script != null) Console.WriteLine("> " + line);
                        if (!host.Command(line, Console.Out) || Engine.QuitRequested) break;
                    }
                }
            }
            return 0;
        }
    }
}
