// Stand-in for the Unity engine (not rebuilt): the Android bridge (AndroidJavaClass/Object, AndroidJavaRunnable); on this desktop player there is no Android, so calls return default values; a call with no answer goes to the native side the host plugs in (Native), whose UnitySendMessage reaches the game at the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
        }

        internal string ClassName { get; private set; }

        /// <summary>
        /// The phone's native side as the host plays it (method name, arguments of a call the game
        /// makes on a Java object); null: none, the call does nothing.
        /// </summary>
        public static Action<string, object[]> Native;

        static readonly List<string[]> s_Messages = new List<string[]>();

        public void Call(string methodName, params object[] args)
        {
            // The activity runs a runnable handed to its UI thread.
            if (methodName == "runOnUiThread" && args.Length == 1 && args[0] is AndroidJavaRunnable)
                ((AndroidJavaRunnable)args[0])();
            else if (Native != null)
                Native(methodName, args);
        }

        /// <summary>The native side's UnitySendMessage: delivered to the named object at the start of the next frame.</summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            lock (s_Messages)
                s_Messages.Add(new[] { objectName, methodName, message });
        }

        internal static void ClearMessages()
        {
            lock (s_Messages)
                s_Messages.Clear();
        }

        internal static void DeliverMessages()
        {
            string[][] messages;
            lock (s_Messages)
            {
                messages = s_Messages.ToArray();
                s_Messages.Clear();
            }
            foreach (string[] m in messages)
            {
                GameObject target = GameObject.Find(m[0]);
                if (target != null) target.SendMessage(m[1], m[2]);
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        // A field holding a Java object (such as the player's "currentActivity") answers with an inert object.
        static T Field<T>(string fieldName)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
                return (T)(object)new AndroidJavaObject(fieldName);
            return default(T);
        }

        public T Get<T>(string fieldName)
        {
            return Field<T>(fieldName);
        }

        public void Set<T>(string fieldName, T val)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return Field<T>(fieldName);
        }

        public void SetStatic<T>(string fieldName, T val)
        {
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }

}
