// The start: plays the host's (Unity's) part and no more: the server it talks to, the frames it runs and the input it delivers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using GameServer;
using UnityEngine;

namespace Launcher
{
    /// <summary>
    /// The host: points the game at the game-server stand-in (started here on free loopback ports,
    /// or one given as host:port), registers the scenes, loads "Loading" and runs frames. Input is
    /// delivered as commands: "tap Component.Method", "touch X Y", "drag X1 Y1 X2 Y2",
    /// "press Path/To/Object", "type Path/To/Object TEXT", "frames N", "screen", "page TEXT", "quit".
    /// </summary>
    public class Host : IDisposable
    {
        /// <summary>One frame of game time (the game is driven at a fixed 30 frames a second).</summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>Real time given to the network threads between two frames.</summary>
        public int SleepMs = 5;

        public StandInServer Server { get; private set; }
        public PayServer Pay { get; private set; }
        public Scenes Scenes { get; private set; }
        public int FramesRun { get; private set; }

        /// <summary>Starts the game-server and pay stand-ins on free loopback ports.</summary>
        public static Host WithStandIn()
        {
            StandInServer server = new StandInServer();
            int port = server.Start();
            PayServer pay = new PayServer(server);
            string payUrl = pay.Start();
            Host host = new Host("127.0.0.1", port, payUrl, server.SignInWeb.Url);
            host.Server = server;
            host.Pay = pay;
            return host;
        }

        /// <summary>
        /// Uses a game server already running at ip:port (a pay server at payUrl, the sign-in
        /// platform's web side at signInUrl, none when null), with the phone's native side.
        /// </summary>
        public Host(string ip, int port, string payUrl, string signInUrl = null)
        {
            Scenes = new Scenes(ip, port, payUrl);
            // NetMgr only opens a connection to the login platform: it is pointed at the stand-in's
            // address on this machine, never at the fixed one the channel names.
            MobileClient.NetMgr.PlatformHost = ip;
            MobileClient.NetMgr.PlatformPort = port;
            // The platform's web API the channel asks at its fixed https addresses: the sign-in stand-in.
            WWW.OutsideHttps = signInUrl;
            // The phone's native side, behind the Android bridge: the sign-in SDK and the location service.
            Phone = new PhoneSdk(signInUrl);
            Location = new PhoneLocation();
            AndroidJavaObject.Native = Phone.Call;
            AndroidJavaObject.Native += Location.Call;
        }

        /// <summary>The sign-in SDK's native side on this phone.</summary>
        public PhoneSdk Phone { get; private set; }

        /// <summary>The phone's location service (its Place: where the phone is, none by default).</summary>
        public PhoneLocation Location { get; private set; }

        /// <summary>Registers the scenes and loads "Loading", as the player does on launch.</summary>
        public void Start()
        {
            Start("Loading");
        }

        /// <summary>Registers the scenes and loads the one named (the editors' scene, as a developer opens it).</summary>
        public void Start(string scene)
        {
            Scenes.Register();
            Engine.LoadLevelNow(scene);
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Engine.Tick(FrameTime);
                FramesRun++;
                if (SleepMs > 0) Thread.Sleep(SleepMs);
            }
        }

        /// <summary>Runs frames until the condition holds (true) or maxFrames have run (false).</summary>
        public bool FramesUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frames(1);
            }
            return condition();
        }

        /// <summary>
        /// What an EZGUI button does when pressed: calls the method (any access, no arguments) on the
        /// live component of that type. Returns false with a reason when there is none.
        /// </summary>
        public bool Tap(string target, out string error)
        {
            error = null;
            int dot = target.LastIndexOf('.');
            if (dot <= 0 || dot == target.Length - 1)
            {
                error = "tap needs Component.Method";
                return false;
            }
            string typeName = target.Substring(0, dot);
            string methodName = target.Substring(dot + 1);
            MonoBehaviour component = FindLive(typeName);
            if (component == null)
            {
                error = "no live " + typeName;
                return false;
            }
            MethodInfo method = null;
            for (Type t = component.GetType(); t != null && method == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == methodName && m.GetParameters().Length == 0)
                    {
                        method = m;
                        break;
                    }
            // A Unity UI button of the component (NinjaEditorMain.group): the click reaches its listeners.
            FieldInfo button = component.GetType().GetField(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null && button != null && button.GetValue(component) is UnityEngine.UI.Button)
            {
                Logged(((UnityEngine.UI.Button)button.GetValue(component)).onClick.Invoke);
                return true;
            }
            if (method == null)
            {
                error = typeName + " has no method " + methodName + "()";
                return false;
            }
            Logged(() =>
            {
                IEnumerator routine = method.Invoke(component, null) as IEnumerator;
                if (routine != null) component.StartCoroutine(routine);
            });
            return true;
        }

        // A handler that throws is logged, as Unity logs an exception of a callback, and the host goes on.
        static void Logged(Action handler)
        {
            try
            {
                handler();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// A finger on the screen at (x, y) pixels for one frame, lifted on the next. A phone reports
        /// it both as a touch and as the mouse's first button (Unity simulates the mouse with touches).
        /// </summary>
        public void Touch(float x, float y)
        {
            Vector2 at = new Vector2(x, y);
            Finger(at, TouchPhase.Began);
            Finger(at, TouchPhase.Ended);
        }

        /// <summary>A finger put down at one point, moved to another over DragFrames frames and lifted there.</summary>
        public void Drag(Vector2 from, Vector2 to)
        {
            Finger(from, TouchPhase.Began);
            for (int i = 1; i <= DragFrames; i++)
                Finger(Vector2.Lerp(from, to, (float)i / DragFrames), TouchPhase.Moved);
            Finger(to, TouchPhase.Ended);
        }

        // One frame of the finger at that point, as a touch in that phase and as the mouse's button
        // (held until the touch ends); once lifted no touch is left.
        void Finger(Vector2 at, TouchPhase phase)
        {
            Engine.SetTouches(new UnityEngine.Touch { fingerId = 0, position = at, phase = phase, tapCount = 1 });
            Engine.SetMouse(at, phase != TouchPhase.Ended);
            Frames(1);
            if (phase == TouchPhase.Ended) Engine.SetTouches();
        }

        /// <summary>Frames a drag takes from its first point to its last.</summary>
        public const int DragFrames = 5;

        /// <summary>
        /// The object at a path of names from a root, as `screen` prints them ("UI/BtnManager/...");
        /// an active object is preferred to an inactive one of the same name.
        /// </summary>
        public static GameObject FindPath(string path)
        {
            string[] names = path.Split('/');
            Transform at = null;
            foreach (GameObject root in Engine.Roots)
                if (root.name == names[0] && (at == null || root.activeInHierarchy && !at.gameObject.activeInHierarchy))
                    at = root.transform;
            for (int n = 1; n < names.Length && at != null; n++)
            {
                Transform next = null;
                for (int i = 0; i < at.childCount; i++)
                {
                    Transform c = at.GetChild(i);
                    if (c.name == names[n] && (next == null || c.gameObject.activeInHierarchy && !next.gameObject.activeInHierarchy))
                        next = c;
                }
                at = next;
            }
            return at == null ? null : at.gameObject;
        }

        /// <summary>The path of names from the root to that object, as FindPath takes it.</summary>
        public static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>
        /// A finger on the button of the object at that path: an EZGUI button (or list row) gets a
        /// tap, a Unity UI button a click, an EventTriggerListener a pointer click (each that the
        /// object has); each reaches what it is wired to, with the arguments that button passes.
        /// </summary>
        public bool Press(string path, out string error)
        {
            error = null;
            GameObject go = FindPath(path);
            if (go == null)
            {
                error = "no object " + path;
                return false;
            }
            // A finger reaches only what is shown.
            if (!go.activeInHierarchy)
            {
                error = path + " is not shown";
                return false;
            }
            if (ScaledAway(go.transform))
            {
                error = path + " is scaled to 0 (not shown)";
                return false;
            }
            UIButton ezButton = go.GetComponent<UIButton>();
            UnityEngine.UI.Button uiButton = go.GetComponent<UnityEngine.UI.Button>();
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            if (ezButton == null && uiButton == null && listener == null)
            {
                error = path + " has no button";
                return false;
            }
            // As under Unity, the click reaches every click handler on the object.
            if (ezButton != null) Logged(ezButton.Tap);
            if (uiButton != null && uiButton.interactable) Logged(uiButton.onClick.Invoke);
            if (listener != null) Logged(listener.OnPointerClick);
            return true;
        }

        /// <summary>The object or one of its parents is scaled to 0: the game hides it so, it is not seen.</summary>
        public static bool ScaledAway(Transform t)
        {
            for (; t != null; t = t.parent)
                if (t.localScale == Vector3.zero) return true;
            return false;
        }

        /// <summary>Text typed into the text field of the object at that path (an InputField, else a Text).</summary>
        public bool Type(string path, string text, out string error)
        {
            error = null;
            GameObject go = FindPath(path);
            UnityEngine.UI.InputField field = go == null ? null : go.GetComponent<UnityEngine.UI.InputField>();
            UnityEngine.UI.Text label = go == null ? null : go.GetComponent<UnityEngine.UI.Text>();
            if (field != null) field.text = text;
            else if (label != null) label.text = text;
            else
            {
                error = go == null ? "no object " + path : path + " has no text field";
                return false;
            }
            return true;
        }

        /// <summary>The component of that type name on an active object (or, failing that, on any object).</summary>
        public static MonoBehaviour FindLive(string typeName)
        {
            MonoBehaviour inactive = null;
            foreach (GameObject root in Engine.Roots)
                foreach (Component c in root.GetComponentsInChildren(typeof(MonoBehaviour), true))
                {
                    if (c == null || (c.GetType().Name != typeName && c.GetType().FullName != typeName)) continue;
                    if (c.gameObject.activeInHierarchy) return (MonoBehaviour)c;
                    if (inactive == null) inactive = (MonoBehaviour)c;
                }
            return inactive;
        }

        /// <summary>
        /// The active objects not scaled to 0, one a line, indented by depth, with the text their labels show; in the
        /// game scene also where each is in the world, (x, y) rounded, where that differs from its parent's.
        /// </summary>
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("scene ").Append(Engine.LoadedLevel).Append('\n');
            foreach (GameObject root in Engine.Roots)
                if (root.activeInHierarchy && !ScaledAway(root.transform)) Describe(root.transform, 0, sb, Engine.LoadedLevel == "Game" ? "" : null);
            return sb.ToString();
        }

        static void Describe(Transform t, int depth, StringBuilder sb, string parentAt)
        {
            sb.Append(' ', depth * 2).Append(t.name);
            string text = LabelText(t.gameObject);
            if (text != null) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
            string at = parentAt == null ? null : At(t.position);
            if (at != null && at != parentAt) sb.Append(' ').Append(at);
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c.gameObject.activeInHierarchy && c.localScale != Vector3.zero) Describe(c, depth + 1, sb, at);
            }
        }

        static string At(Vector3 p)
        {
            return "(" + (int)Math.Round(p.x) + ", " + (int)Math.Round(p.y) + ")";
        }

        static string LabelText(GameObject go)
        {
            SpriteText st = go.GetComponent<SpriteText>();
            if (st != null) return st.Text;
            UnityEngine.UI.Text ut = go.GetComponent<UnityEngine.UI.Text>();
            if (ut != null) return ut.text;
            CCNumericSprite ns = go.GetComponent<CCNumericSprite>();
            if (ns != null) return ns.Text;
            return null;
        }

        /// <summary>
        /// The loading screen waits for the player: the customer policy, the frozen notice or the
        /// failed-connection notice is shown.
        /// </summary>
        public static bool LoadingWaits()
        {
            return LoadingNotice() != null;
        }

        /// <summary>The notice the loading screen shows (its object's name), or null.</summary>
        public static string LoadingNotice()
        {
            CSLoading loading = CSLoading.Instance;
            if (loading == null) return null;
            foreach (GameObject notice in new[] { loading.ObjCustomerPolicy, loading.ObjFrozenAccount, loading.ObjNetFailed })
                if (notice != null && notice.activeInHierarchy) return notice.name;
            return null;
        }

        /// <summary>The player as CSGlobalData holds it, one line.</summary>
        public static string PlayerLine()
        {
            if (PublicHolder.Instance == null || PublicHolder.Instance.GlobalData == null) return "no player data";
            CSGlobalData gd = PublicHolder.Instance.GlobalData;
            if (gd.Bank == null) return "player " + gd.myId;
            string line = "player " + gd.myId + " \"" + gd.myNickName + "\": coins " + gd.Bank.Coins + ", jade " + gd.Bank.Jades
                + ", weapons " + (gd.list_BanWeaponTemp == null ? 0 : gd.list_BanWeaponTemp.Count);
            // The game's state and the ninja's height (in a run a jump rises above its track, a flip goes below it).
            if (CSNinja.singleNinja != null)
                line += "; " + gd.theGameState + ", ninja at y " + CSNinja.singleNinja.transform.position.y.ToString("0", CultureInfo.InvariantCulture);
            return line;
        }

        /// <summary>
        /// Runs one command line; false when it is "quit". Unknown commands are reported, not fatal.
        /// </summary>
        public bool Command(string line, TextWriter output)
        {
            string[] parts = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            string error;
            if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "frames":
                    int n;
                    if (parts.Length < 2 || !int.TryParse(parts[1], out n) || n < 0)
                    {
                        output.WriteLine("usage: frames N");
                        return true;
                    }
                    Frames(n);
                    output.WriteLine("ran " + n + " frames; scene " + Engine.LoadedLevel);
                    return true;
                case "tap":
                    if (parts.Length < 2) output.WriteLine("usage: tap Component.Method");
                    else if (!Tap(parts[1], out error)) output.WriteLine(error);
                    else
                    {
                        Frames(1);
                        output.WriteLine("tapped " + parts[1]);
                    }
                    return true;
                case "touch":
                case "drag":
                    float[] xy = new float[parts.Length - 1];
                    bool numbers = parts.Length == (parts[0] == "touch" ? 3 : 5);
                    for (int i = 0; numbers && i < xy.Length; i++)
                        numbers = float.TryParse(parts[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out xy[i]);
                    if (!numbers)
                    {
                        output.WriteLine(parts[0] == "touch" ? "usage: touch X Y" : "usage: drag X1 Y1 X2 Y2");
                        return true;
                    }
                    if (parts[0] == "touch") Touch(xy[0], xy[1]);
                    else Drag(new Vector2(xy[0], xy[1]), new Vector2(xy[2], xy[3]));
                    output.WriteLine((parts[0] == "touch" ? "touched " : "dragged ") + string.Join(" ", parts, 1, parts.Length - 1) + " (screen " + UnityEngine.Screen.width + "x" + UnityEngine.Screen.height + ")");
                    return true;
                case "press":
                case "type":
                    if (parts.Length < 2)
                    {
                        output.WriteLine(parts[0] == "press" ? "usage: press Path/To/Object" : "usage: type Path/To/Object TEXT");
                        return true;
                    }
                    // Names may hold spaces ("CCItem 0"): the path is the longest start of the rest that names an object.
                    string rest = line.Trim().Substring(parts[0].Length).Trim();
                    string path = rest, text = null;
                    if (parts[0] == "type")
                    {
                        int cut = rest.Length;
                        while (cut > 0 && FindPath(rest.Substring(0, cut)) == null) cut = rest.LastIndexOf(' ', cut - 1);
                        path = cut > 0 ? rest.Substring(0, cut) : parts[1];
                        text = rest.Length > path.Length ? rest.Substring(path.Length + 1) : string.Empty;
                    }
                    if (parts[0] == "press" ? !Press(path, out error) : !Type(path, text, out error)) output.WriteLine(error);
                    else
                    {
                        Frames(1);
                        output.WriteLine(parts[0] == "press" ? "pressed " + path : "typed \"" + text + "\" into " + path);
                    }
                    return true;
                case "screen":
                    output.Write(Screen());
                    output.WriteLine(PlayerLine());
                    return true;
                case "page":
                    // The user's part on the web page the game opened (there is no browser): the page sends TEXT.
                    string message = line.Trim().Substring(parts[0].Length).Trim();
                    UniWebView view = OpenWebView();
                    if (parts.Length < 2) output.WriteLine("usage: page TEXT");
                    else if (view == null) output.WriteLine("no web page is open");
                    else
                    {
                        output.WriteLine("page " + view.currentUrl + " sends " + message);
                        Logged(() => view.ReceiveMessage(message));
                        Frames(1);
                    }
                    return true;
                default:
                    output.WriteLine("commands: tap Component.Method | touch X Y | drag X1 Y1 X2 Y2 | press Path/To/Object | type Path/To/Object TEXT | frames N | screen | page TEXT | quit");
                    return true;
            }
        }

        /// <summary>The web view on an active object that has loaded a page (the one on screen), or null.</summary>
        public static UniWebView OpenWebView()
        {
            foreach (GameObject root in Engine.Roots)
                foreach (Component c in root.GetComponentsInChildren(typeof(UniWebView), true))
                    if (c != null && c.gameObject.activeInHierarchy && !string.IsNullOrEmpty(((UniWebView)c).currentUrl))
                        return (UniWebView)c;
            return null;
        }

        public void Dispose()
        {
            AndroidJavaObject.Native = null;
            WWW.OutsideHttps = null;
            if (Pay != null) Pay.Stop();
            if (Server != null) Server.Stop();
            Pay = null;
            Server = null;
        }
    }
}
