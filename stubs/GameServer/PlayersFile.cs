// Stand-in for the game server (not rebuilt): the players and sign-in accounts kept in a plain JSON file between starts.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
    /// <summary>
    /// What the file holds: every player with all the stand-in books for them, and the sign-in
    /// platform's accounts. Deleting the file starts afresh.
    /// </summary>
    public class PlayersFile
    {
        /// <summary>The name the Launcher and the stand-in's own program give it, in their working directory.</summary>
        public const string DefaultName = "players.json";

        public List<PlayerRecord> Players = new List<PlayerRecord>();
        public List<SignInAccount> SignIns = new List<SignInAccount>();

        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        /// <summary>Reads the file into the server's store; nothing when there is no file.</summary>
        public static void Read(StandInServer server, string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            PlayersFile stored = JsonSerializer.Deserialize<PlayersFile>(File.ReadAllText(path), Options);
            server.Players.Load(stored.Players);
            server.SignIns.AddRange(stored.SignIns);
        }

        /// <summary>Writes the whole state, through a temporary file so that a stop mid-way leaves the last one whole.</summary>
        public static void Write(StandInServer server, string path)
        {
            PlayersFile stored = new PlayersFile { Players = server.Players.All(), SignIns = server.SignIns };
            string temp = path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(stored, Options));
            File.Move(temp, path, true);
        }
    }
}
