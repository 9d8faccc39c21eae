// Stand-in for the game server (not rebuilt): the real-time PvP rooms (room, the rivals' health every 6 s, the finish, the waiting list and the result).
using System;
using System.Collections.Generic;
using System.Linq;
using DataFormat;

namespace GameServer
{
    /// <summary>
    /// One seat of a real-time PvP room: a signed-in player (who reports his own health), another
    /// stored player the stand-in runs, or a machine the client runs itself (PvpAiPlayer).
    /// </summary>
    public class PvpSeat
    {
        public uint Id;
        public string NickName = string.Empty;
        public int Ninja;
        public int Skin;
        public int Level = 1;
        public int Title;
        public int WeaponId = 501;
        public float MaxHp;
        public float Hp;
        public bool Machine;
        /// <summary>True for the player who asked for the room: his client reports his health and his finish.</summary>
        public bool Client;
        /// <summary>Seconds of the race this seat has run.</summary>
        public float RaceTime;
        /// <summary>Health reports and waiting asks the seat's client has made.</summary>
        public int Reports;
        public int Asks;
        /// <summary>Seconds the seat lasted, once it is out (-1 while it runs).</summary>
        public int Time = -1;
        public int Rank;

        public bool Finished
        {
            get { return Time >= 0; }
        }
    }

    public class PvpRoom
    {
        public int Id;
        public DateTime Start;
        public List<PvpSeat> Seats = new List<PvpSeat>();
        /// <summary>Seconds of the race the stand-in has run its seats to.</summary>
        public float Clock;
        public bool Rewarded;
    }

    public partial class RequestHandlers
    {
        /// <summary>Seats in a room (the client's RealTimePVPController.ninjaNumber).</summary>
        public const int PvpRoomSize = 4;

        /// <summary>Seconds between two health reports (PvpManagerInGame sends every 6 s).</summary>
        public const int PvpReportSeconds = 6;

        /// <summary>Seconds between two asks of an end screen still waiting (NinjaPvpEnd asks every 10 s).</summary>
        public const int PvpWaitSeconds = 10;

        /// <summary>Health lost per second of race (PvpManagerInGame drains 1 a second).</summary>
        public const float PvpDrainPerSecond = 1f;

        /// <summary>Seconds a room waits for its last finisher (the result then ranks who is out).</summary>
        public const int PvpRoomSeconds = 300;

        /// <summary>A machine's health against the player's.</summary>
        public const float MachineStrength = 0.4f;

        /// <summary>Cups and fish for the ranks 1-4.</summary>
        public static readonly int[] PvpRankCups = { 30, 20, 10, 0 };
        public static readonly int[] PvpRankFish = { 3, 2, 1, 0 };

        /// <summary>Health of a ninja as CSNinja.CharLevelAddMaxHp reads it: base and growth a level, by NinjaName.</summary>
        private static readonly float[] PvpHpBase = { 25f, 35f, 35f, 40f, 40f, 40f, 50f, 45f, 50f };
        private static readonly float[] PvpHpAdd = { 0.4f, 0.4f, 0.43f, 0.45f, 0.45f, 0.48f, 0.5f, 0.5f, 0.53f };

        private readonly List<PvpRoom> mPvpRooms = new List<PvpRoom>();

        /// <summary>The rooms made so far, oldest first.</summary>
        public List<PvpRoom> PvpRooms
        {
            get { return mPvpRooms; }
        }

        private void AddPvpJobHandlers()
        {
            Add(10003, GetPvpRoomInfo);
            Add(1000, GetOtherPlayerData);
            Add(133, FinishGame5);
            Add(134, GetRealPvpWaitingInfo);
            Add(137, GetRealPvpResult);
            Add(135, GetAllRealPvpWaitingInfo);
        }

        /// <summary>A player's seat: his ninja in use, its level and weapon, his title, and the health they give.</summary>
        private static PvpSeat SeatOf(PlayerRecord p)
        {
            PvpSeat s = new PvpSeat { Id = p.Id, NickName = p.NickName, Ninja = p.NinjaInUse, Title = p.Title };
            NinjaRecord ninja = p.NinjaInUse >= 0 && p.NinjaInUse < p.Ninjas.Length ? p.Ninjas[p.NinjaInUse] : null;
            int weaponLevel = 0;
            if (ninja != null)
            {
                s.Level = Math.Max(1, ninja.Level);
                s.Skin = ninja.Skin;
                WeaponRecord w = p.Weapons.Find(x => x.InstId == ninja.WeaponInstId);
                if (w != null)
                {
                    s.WeaponId = w.WeaponId;
                    weaponLevel = w.Level;
                }
            }
            int n = Math.Max(0, Math.Min(s.Ninja, PvpHpBase.Length - 1));
            // The client's three parts: the ninja's level, the title, the weapon's level.
            s.MaxHp = PvpHpBase[n] + (s.Level - 1) * PvpHpAdd[n] + (s.Title <= 4 ? s.Title * 2 : s.Title + 4) + weaponLevel * 0.1f;
            s.Hp = s.MaxHp;
            return s;
        }

        /// <summary>
        /// [id, cost type, mode, random] -> [seats (4), room, level, then ten columns a seat: id,
        /// nickname, ninja, special skin, level, title, weapon, health, "True" for a player (the
        /// client reads "False" as a machine), best score]. The room is the player and the other
        /// stored players (fewest races first), machines for the seats left.
        /// </summary>
        private Table GetPvpRoomInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            PvpRoom room = new PvpRoom { Id = mPvpRooms.Count + 1, Start = ctx.Now };
            PvpSeat me = SeatOf(p);
            me.Client = true;
            room.Seats.Add(me);
            foreach (PlayerRecord other in ctx.Players.All().Where(o => o.Id != p.Id && !o.IsFrozen).OrderBy(o => o.RunsPlayed).ThenBy(o => o.Id))
            {
                if (room.Seats.Count == PvpRoomSize) break;
                room.Seats.Add(SeatOf(other));
            }
            // Machines take the rest: the player's ninja at MachineStrength of his health (a machine
            // loses half as fast, so it lasts 4/5 of the player's unhurt time); their ids are outside the players'.
            while (room.Seats.Count < PvpRoomSize)
            {
                PvpSeat machine = SeatOf(p);
                machine.MaxHp = machine.Hp = machine.MaxHp * MachineStrength;
                machine.Id = uint.MaxValue - (uint)(room.Id * PvpRoomSize + room.Seats.Count);
                machine.NickName = "Ninja" + (machine.Id % 10000);
                machine.Machine = true;
                room.Seats.Add(machine);
            }
            mPvpRooms.Add(room);

            List<string> c = new List<string> { room.Seats.Count.ToString(), room.Id.ToString(), room.Id.ToString() };
            foreach (PvpSeat s in room.Seats)
            {
                PlayerRecord stored = s.Machine ? null : ctx.Players.Get(s.Id);
                c.AddRange(new[]
                {
                    s.Id.ToString(), s.NickName, s.Ninja.ToString(), Reply.Flag(s.Skin == 1), s.Level.ToString(), s.Title.ToString(),
                    s.WeaponId.ToString(), s.MaxHp.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    s.Machine ? "False" : "True", (stored != null ? stored.BestScore : 0).ToString()
                });
            }
            return ctx.Ok(c.ToArray());
        }

        private PvpRoom PvpRoomOf(RequestContext ctx, int cell)
        {
            int id = ctx.Int(cell);
            return mPvpRooms.Find(r => r.Id == id && r.Seats.Exists(s => s.Id == ctx.ULong(0)));
        }

        /// <summary>Runs the room's other seats on to the given second of the race.</summary>
        private static void AdvanceRoom(PvpRoom room, float toTime)
        {
            if (toTime <= room.Clock) return;
            MoveRivals(room, toTime - room.Clock);
            room.Clock = toTime;
        }

        /// <summary>
        /// The seats the stand-in runs move on by a span of the race: a stored player loses the
        /// drain of that time and is out (lasting his race time until then) at 0; a machine lasts
        /// as the client's PvpAiPlayer does, its health over the half drain.
        /// </summary>
        private static void MoveRivals(PvpRoom room, float seconds)
        {
            foreach (PvpSeat s in room.Seats)
            {
                if (s.Client || s.Finished) continue;
                if (s.Machine)
                {
                    s.RaceTime += seconds;
                    s.Hp = Math.Max(0f, s.MaxHp - s.RaceTime / 2f);
                    if (s.Hp <= 0f) s.Time = (int)(s.MaxHp * 2f);
                    continue;
                }
                float lasts = s.Hp / PvpDrainPerSecond;
                if (lasts <= seconds)
                {
                    s.Time = (int)(s.RaceTime + lasts);
                    s.Hp = 0f;
                }
                else
                {
                    s.Hp -= seconds * PvpDrainPerSecond;
                }
                s.RaceTime += Math.Min(seconds, lasts);
            }
        }

        /// <summary>
        /// [id, room, own health] -> [id, health] for each seat in room order (the client reads
        /// column 2i+1 for the seat in order i). The report keeps the player's health and runs the
        /// others on to the report's time.
        /// </summary>
        private Table GetOtherPlayerData(RequestContext ctx)
        {
            PvpRoom room = PvpRoomOf(ctx, 1);
            if (room == null)
            {
                return ctx.Fail("no such room");
            }
            PvpSeat me = room.Seats.Find(s => s.Id == ctx.ULong(0));
            float hp;
            if (float.TryParse(ctx.Cell(2), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out hp))
            {
                me.Hp = Math.Max(0f, hp);
            }
            // The client reports at the start and then every PvpReportSeconds of its race.
            me.RaceTime = me.Reports * PvpReportSeconds;
            me.Reports++;
            AdvanceRoom(room, me.RaceTime);
            List<string> c = new List<string>();
            foreach (PvpSeat s in room.Seats)
            {
                c.Add(s.Id.ToString());
                c.Add(s.Hp.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            return ctx.Ok(c.ToArray());
        }

        /// <summary>
        /// The real-time race's finish: booked as FinishGame4 books a run (same reply columns), and
        /// the seconds the player lasted (cell 112) close his seat in the room (cell 93).
        /// </summary>
        private Table FinishGame5(RequestContext ctx)
        {
            Table reply = FinishGame4(ctx);
            PvpRoom room = PvpRoomOf(ctx, 93);
            if (room != null && reply.Signal == DataSignal.Normal && reply.Value[0][0] == "0")
            {
                PvpSeat me = room.Seats.Find(s => s.Id == ctx.ULong(0));
                int lasted = Math.Max(0, ctx.Int(112));
                if (!me.Finished)
                {
                    // The rivals run on to the time the player lasted.
                    AdvanceRoom(room, lasted);
                    me.RaceTime = lasted;
                    me.Time = lasted;
                    me.Hp = 0f;
                }
            }
            return reply;
        }

        private static long PvpUnixSeconds(DateTime t)
        {
            return (long)(t.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// Ranks the seats by the seconds they lasted, longest first; a seat still running counts
        /// as lasting longer than every seat that is out. Rank 1 is the winner.
        /// </summary>
        private static void RankSeats(PvpRoom room)
        {
            List<PvpSeat> order = room.Seats.OrderByDescending(s => s.Finished ? s.Time : int.MaxValue).ThenBy(s => room.Seats.IndexOf(s)).ToList();
            for (int i = 0; i < order.Count; i++)
            {
                order[i].Rank = i + 1;
            }
        }

        /// <summary>
        /// A room as the end screen and the history read it: [0, room, time-out, server time, end
        /// flag (2 once every seat that is not a machine is out; the machines then last what they
        /// would), then nine columns a seat: id, nickname, seconds lasted (-1 while running), ninja,
        /// level, rank, title, weapon, special skin].
        /// </summary>
        private static string[] RoomRow(PvpRoom room, DateTime now)
        {
            bool ended = room.Seats.TrueForAll(s => s.Machine || s.Finished);
            if (ended)
            {
                foreach (PvpSeat s in room.Seats.Where(s => s.Machine && !s.Finished))
                {
                    s.Time = (int)(s.MaxHp * 2f);
                }
            }
            RankSeats(room);
            List<string> c = new List<string>
            {
                "0", room.Id.ToString(), PvpUnixSeconds(room.Start.AddSeconds(PvpRoomSeconds)).ToString(),
                PvpUnixSeconds(now).ToString(), ended ? "2" : "1"
            };
            foreach (PvpSeat s in room.Seats)
            {
                c.AddRange(new[]
                {
                    s.Id.ToString(), s.NickName, s.Time.ToString(), s.Ninja.ToString(), s.Level.ToString(), s.Rank.ToString(),
                    s.Title.ToString(), s.WeaponId.ToString(), Reply.Flag(s.Skin == 1)
                });
            }
            return c.ToArray();
        }

        /// <summary>[id, room] -> the room's row (RoomRow) for the player's end screen.</summary>
        private Table GetRealPvpWaitingInfo(RequestContext ctx)
        {
            PvpRoom room = PvpRoomOf(ctx, 1);
            if (room == null)
            {
                return ctx.Fail("no such room");
            }
            // An out player's end screen asks again every PvpWaitSeconds: the others run on meanwhile.
            PvpSeat asking = room.Seats.Find(s => s.Id == ctx.ULong(0));
            if (asking.Finished)
            {
                AdvanceRoom(room, asking.Time + asking.Asks * PvpWaitSeconds);
                asking.Asks++;
            }
            return ctx.Ok(RoomRow(room, ctx.Now));
        }

        /// <summary>[id] -> one RoomRow for each room the player raced in whose result he has not taken yet.</summary>
        private Table GetAllRealPvpWaitingInfo(RequestContext ctx)
        {
            if (ctx.Player == null)
            {
                return ctx.Fail("no such player");
            }
            uint id = ctx.Player.Id;
            List<string[]> rows = mPvpRooms.Where(r => !r.Rewarded && r.Seats.Exists(s => s.Id == id && s.Client)).Select(r => RoomRow(r, ctx.Now)).ToList();
            return ctx.Rows(5 + 9 * PvpRoomSize, rows);
        }

        /// <summary>
        /// [id, room] -> [rank, cups won, fish won, item, item count, cups, fish, item held]: the
        /// player's rank among the seats by the seconds each lasted, paid once (cups and fish by
        /// rank, one iron hammer to the winner).
        /// </summary>
        private Table GetRealPvpResult(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            PvpRoom room = PvpRoomOf(ctx, 1);
            if (p == null || room == null)
            {
                return ctx.Fail("no such room");
            }
            if (!room.Seats.TrueForAll(s => s.Machine || s.Finished) && ctx.Now < room.Start.AddSeconds(PvpRoomSeconds))
            {
                return ctx.Fail("the race is still on");
            }
            foreach (PvpSeat s in room.Seats.Where(s => s.Machine && !s.Finished))
            {
                s.Time = (int)(s.MaxHp * 2f);
            }
            RankSeats(room);
            PvpSeat me = room.Seats.Find(s => s.Id == p.Id);
            int rank = me.Rank;
            int cups = PvpRankCups[rank - 1], fish = PvpRankFish[rank - 1];
            const int Hammer = 201;
            int hammers = rank == 1 ? 1 : 0;
            if (!room.Rewarded)
            {
                room.Rewarded = true;
                p.Cups += (ulong)cups;
                p.Fish += (ulong)fish;
                if (hammers > 0)
                {
                    p.AddItem(Hammer, hammers);
                }
            }
            return ctx.Ok(rank.ToString(), cups.ToString(), fish.ToString(), Hammer.ToString(), hammers.ToString(),
                p.Cups.ToString(), p.Fish.ToString(), p.ItemAmount(Hammer).ToString());
        }
    }
}
