using UnityEngine;

namespace Util
{
    /// <summary>
    /// The game's log: every line goes to the console; Info lines asked for with isWriteFile are
    /// also written to the log file (LogWriter), which Release closes when the game quits.
    /// </summary>
    public static class LoggerHelper
    {
        public static void Debug(string message)
        {
            UnityEngine.Debug.Log("[DEBUG] " + message);
        }

        public static void Info(string message, bool isWriteFile = false)
        {
            UnityEngine.Debug.Log("[INFO] " + message);
            if (isWriteFile)
            {
                LogWriter.WriteLine("[INFO] " + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message);
            }
        }

        public static void Release()
        {
            LogWriter.Release();
        }
    }
}
