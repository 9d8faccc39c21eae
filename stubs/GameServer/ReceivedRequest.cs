// Stand-in for the game server (not rebuilt): one request as the router received it, for tests and the Launcher.
using System;
using DataFormat;

namespace GameServer
{
    /// <summary>
    /// A table the router read from a client: its signal, FuncId and the cells of its records.
    /// </summary>
    public class ReceivedRequest
    {
        public ReceivedRequest(Table table)
        {
            Signal = table.Signal;
            FuncId = table.FuncId;
            Records = table.Value.ToArray();
            Time = DateTime.Now;
        }

        public DataSignal Signal { get; private set; }
        public int FuncId { get; private set; }
        public string[][] Records { get; private set; }
        public DateTime Time { get; private set; }

        /// <summary>
        /// The cells of the first record (requests carry one), or none.
        /// </summary>
        public string[] Cells
        {
            get { return Records.Length > 0 ? Records[0] : new string[0]; }
        }

        public override string ToString()
        {
            return FuncId + " " + Signal + " [" + string.Join(", ", Cells) + "]";
        }
    }
}
