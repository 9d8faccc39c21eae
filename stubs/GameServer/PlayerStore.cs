// Stand-in for the game server (not rebuilt): the accounts, found by id or by sign-in account.
using System;
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>
    /// All players of one server. Handlers run under SyncRoot; code outside the server (tests, the
    /// Launcher) should take it too while it reads or changes a player.
    /// </summary>
    public class PlayerStore
    {
        private readonly Dictionary<uint, PlayerRecord> mById = new Dictionary<uint, PlayerRecord>();
        private uint mNextId = 10001;

        public readonly object SyncRoot = new object();

        /// <summary>The coins, jade and fish a new player starts with; null keeps PlayerRecord's own.</summary>
        public ulong? StartCoins, StartJade, StartFish;

        public PlayerRecord Get(uint id)
        {
            lock (SyncRoot)
            {
                PlayerRecord p;
                return mById.TryGetValue(id, out p) ? p : null;
            }
        }

        /// <summary>
        /// The account of a sign-in type and id (type 0 is a guest, keyed by its device id).
        /// </summary>
        public PlayerRecord Find(int snType, string snId)
        {
            lock (SyncRoot)
            {
                foreach (PlayerRecord p in mById.Values)
                {
                    if (p.SnType == snType && p.SnId == snId)
                    {
                        return p;
                    }
                }
                return null;
            }
        }

        public PlayerRecord Create(int snType, string snId, string deviceId)
        {
            lock (SyncRoot)
            {
                PlayerRecord p = new PlayerRecord { Id = mNextId++, SnType = snType, SnId = snId, DeviceId = deviceId };
                if (StartCoins.HasValue) p.Coins = StartCoins.Value;
                if (StartJade.HasValue) p.Jade = StartJade.Value;
                if (StartFish.HasValue) p.Fish = StartFish.Value;
                mById.Add(p.Id, p);
                return p;
            }
        }

        /// <summary>Adds the players read from the players file; new ids go on after the highest.</summary>
        public void Load(IEnumerable<PlayerRecord> players)
        {
            lock (SyncRoot)
            {
                foreach (PlayerRecord p in players)
                {
                    mById[p.Id] = p;
                    mNextId = Math.Max(mNextId, p.Id + 1);
                }
            }
        }

        public PlayerRecord GetOrCreate(int snType, string snId)
        {
            lock (SyncRoot)
            {
                return Find(snType, snId) ?? Create(snType, snId, string.Empty);
            }
        }

        public List<PlayerRecord> All()
        {
            lock (SyncRoot)
            {
                return new List<PlayerRecord>(mById.Values);
            }
        }
    }
}
