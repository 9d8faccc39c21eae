using UnityEngine;
using System.IO;

namespace Util
{
    /// <summary>
    /// Appends log lines to a file in the game's data folder; the path is shown on screen when the
    /// log path display is on.
    /// </summary>
    public static class LogWriter
    {
        static StreamWriter mWriter;

        public static string LogFilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "game_log.txt"); }
        }

        public static void WriteLine(string line)
        {
            try
            {
                if (mWriter == null)
                {
                    mWriter = new StreamWriter(LogFilePath, true);
                    mWriter.AutoFlush = true;
                }
                mWriter.WriteLine(line);
            }
            catch (IOException e)
            {
                UnityEngine.Debug.LogWarning("log file not written: " + e.Message);
            }
        }

        public static void Release()
        {
            if (mWriter != null)
            {
                mWriter.Close();
                mWriter = null;
            }
        }
    }
}
