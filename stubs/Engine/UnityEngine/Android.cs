// Stand-in for the Unity engine (not rebuilt): the Android bridge (AndroidJavaClass/Object, AndroidJavaRunnable); on this desktop player there is no Android, so calls do nothing and return default values.
using System;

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

        public void Call(string methodName, params object[] args)
        {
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
