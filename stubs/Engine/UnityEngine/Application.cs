// Stand-in for the Unity engine (not rebuilt): Application (a desktop player with no Android; LoadLevel through the host's scene registry), Screen and SystemInfo.
using System;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Always OSXPlayer in this stub, unlike Unity, which reports the platform the player is
        /// actually running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.OSXPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get { return "1.0"; } }

        public static string streamingAssetsPath { get { return System.IO.Path.Combine(Engine.DataPath, "StreamingAssets"); } }

        public static string persistentDataPath
        {
            get
            {
                string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Engine.PlayerPrefsPath));
                return dir;
            }
        }

        public static string loadedLevelName { get { return Engine.LoadedLevel ?? ""; } }

        // As in Unity, the load is carried out at the end of the current frame.
        public static void LoadLevel(string name)
        {
            Engine.RequestLevel(name);
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(Engine.SceneName(index));
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return Engine.RequestLevelAsync(levelName);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return LoadLevelAsync(Engine.SceneName(index));
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only writes a log line in this stub, while Unity opens the address in the system's
            // browser.
            Debug.Log("OpenURL " + url);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Screen
    {
        static int s_Width = 960;
        static int s_Height = 640;

        /// <summary>
        /// Reports 960 by 640 until SetResolution is called, unlike Unity, which reports the actual
        /// window size.
        /// </summary>
        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            if (width > 0) s_Width = width;
            if (height > 0) s_Height = height;
            fullScreen = fullscreen;
        }
    }

    public static class SystemInfo
    {
        static string s_DeviceId;

        public static string deviceModel { get { return "Desktop"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }

        // One identifier per machine, kept for the process; the host may set another (the Launcher's --device: another phone).
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_DeviceId == null)
                {
                    byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    s_DeviceId = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
                }
                return s_DeviceId;
            }
            set { s_DeviceId = value; }
        }
    }
}
