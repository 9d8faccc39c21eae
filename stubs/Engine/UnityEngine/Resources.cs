// Stand-in for the Unity engine (not rebuilt): Resources (no art here: blank placeholders named after the path, except text assets read from the files the game ships) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action<GameObject>> s_Prefabs = new Dictionary<string, Action<GameObject>>();
        static readonly string[] s_TextExtensions = { ".xml", ".txt", ".bytes", ".json" };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            string key = systemTypeInstance.FullName + ":" + path;
            Object found;
            if (s_Cache.TryGetValue(key, out found) && found) return found;
            found = Make(path, systemTypeInstance);
            if (found != null) s_Cache[key] = found;
            return found;
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            Object one = Load(path, systemTypeInstance);
            // Unity treats the path as a folder and returns every asset under it. Here the path
            // names a single asset, and the array holds at most that one.
            return one == null ? new Object[0] : new[] { one };
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            T one = Load<T>(path);
            return one == null ? new T[0] : new[] { one };
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
        }

        internal static void RegisterPrefab(string path, Action<GameObject> build)
        {
            s_Prefabs[path] = build;
            s_Cache.Clear();
        }

        static Object Make(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset))
                return ReadText(path);
            Action<GameObject> build;
            if ((type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && s_Prefabs.TryGetValue(path, out build))
            {
                GameObject prefab = Engine.BuildAsset(name, build);
                if (type == typeof(Object) || type == typeof(GameObject)) return prefab;
                return prefab.GetComponent(type);
            }
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                // A text file the game ships is what an untyped load finds first; otherwise a blank prefab.
                if (type == typeof(Object))
                {
                    TextAsset text = ReadText(path);
                    if (text != null) return text;
                }
                // Unity gives null for a path with no asset. Here a GameObject load with no
                // registered prefab always yields a blank object named after the last part of the
                // path.
                return new GameObject(name, true);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = new GameObject(name, true);
                // A component load likewise gives a new component on a blank object instead of
                // null, unless the type is abstract.
                return type.IsAbstract ? null : prefab.AddComponent(type);
            }
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        static TextAsset ReadText(string path)
        {
            string root = Engine.DataPath;
            foreach (string ext in s_TextExtensions)
            {
                string file = Path.Combine(root, path + ext);
                if (File.Exists(file))
                {
                    TextAsset t = new TextAsset(File.ReadAllBytes(file));
                    t.name = Path.GetFileName(path);
                    return t;
                }
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset()
        {
            m_Bytes = new byte[0];
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public byte[] bytes { get { return m_Bytes; } }

        public string text
        {
            get
            {
                // a UTF-8 byte-order mark is not part of the text
                if (m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF)
                    return Encoding.UTF8.GetString(m_Bytes, 3, m_Bytes.Length - 3);
                return Encoding.UTF8.GetString(m_Bytes);
            }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
