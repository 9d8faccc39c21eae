// Stand-in for the Unity engine (not rebuilt): Debug logging to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly object s_Lock = new object();

        static void Write(string kind, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (s_Lock)
                Engine.Log.WriteLine(kind == null ? text : kind + text);
        }

        public static void Log(object message)
        {
            Write(null, message, null);
        }

        public static void Log(object message, Object context)
        {
            Write(null, message, context);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message, null);
        }

        public static void LogWarning(object message, Object context)
        {
            Write("Warning: ", message, context);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message, null);
        }

        public static void LogError(object message, Object context)
        {
            Write("Error: ", message, context);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception: ", exception, null);
        }

        public static void LogException(Exception exception, Object context)
        {
            Write("Exception: ", exception, context);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

    }
}
