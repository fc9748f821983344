// Stand-in for the Unity runtime: the scene list, the frame loop and the messages it sends to scripts.
// Engine is the host's handle on it (no such class in Unity); the example program drives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<Object> destroys = new List<Object>();
        internal static bool building;
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<string> pendingAdditive = new List<string>();
        static int pendingLevel = -1;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static bool MakingAssets;
        public static bool QuitRequested;
        public static List<GuiRecord> Gui = new List<GuiRecord>();
        public static Action<string> Output = Console.WriteLine;
        public static string DataPath = "Assets";

        public static IEnumerable<GameObject> Roots
        {
            get { return live.Where(g => !g.destroyed && g.transform.parent == null).ToList(); }
        }

        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void ClearScenes()
        {
            scenes.Clear();
        }

        // Wipes everything but the statics and the scene list; for a fresh run or a test.
        public static void Reset(int seed = 1)
        {
            Wipe();
            pendingAdditive.Clear();
            pendingLevel = -1;
            destroys.Clear();
            Gui.Clear();
            QuitRequested = false;
            MakingAssets = false;
            Time.time = 0f;
            Time.realtime = 0f;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            Input.SetMouse(Vector3.zero, -1);
            Random.Seed(seed);
        }

        public static void Start(string sceneName)
        {
            Load(SceneIndex(sceneName), false);
        }

        static int SceneIndex(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
                throw new ArgumentException("no scene named " + name);
            return index;
        }

        internal static void LoadLater(int index) { pendingLevel = index; }
        internal static void LoadAdditiveLater(string name) { pendingAdditive.Add(name); }

        static void Wipe()
        {
            foreach (GameObject g in live)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                    c.destroyed = true;
            }
            live.Clear();
            scripts.Clear();
        }

        static void Load(int index, bool additive)
        {
            if (!additive)
            {
                Wipe();
                Application.loadedLevel = index;
                Application.loadedLevelName = scenes[index].Key;
            }
            int first = scripts.Count;
            building = true;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                building = false;
            }
            foreach (MonoBehaviour m in scripts.Skip(first).ToList())
                Awake(m);
        }

        internal static void Awake(Component c)
        {
            MonoBehaviour m = c as MonoBehaviour;
            if (m == null || m.awoken || !m.gameObject.IsLive)
                return;
            m.awoken = true;
            // Only Awake is sent here; Unity also sends OnEnable to an enabled script on an active
            // object right after Awake, which this stub never does.
            Call(m, "Awake", null);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++)
                Frame();
        }

        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            if (pendingLevel >= 0)
            {
                int index = pendingLevel;
                pendingLevel = -1;
                pendingAdditive.Clear();
                Load(index, false);
            }
            foreach (string name in pendingAdditive.ToList())
                Load(SceneIndex(name), true);
            pendingAdditive.Clear();

            bool startedAny = true;
            while (startedAny)
            {
                startedAny = false;
                foreach (MonoBehaviour m in scripts.ToList())
                    if (Runs(m) && !m.started)
                    {
                        m.started = true;
                        startedAny = true;
                        Call(m, "Start", null);
                    }
            }

            Physics.Step(Time.deltaTime);
            // Only Update is sent each frame; Unity also sends FixedUpdate and LateUpdate, which
            // this stub never calls, and physics here steps once a frame by that frame's deltaTime
            // rather than on Unity's fixed timestep.
            foreach (MonoBehaviour m in scripts.ToList())
                if (Runs(m) && m.started)
                    Call(m, "Update", null);
            Animation.StepAll(Time.deltaTime);
            ParticleAnimator.StepAll(Time.deltaTime);

            Gui.Clear();
            foreach (MonoBehaviour m in scripts.ToList())
                if (Runs(m) && m.started)
                {
                    // OnGUI is called once per script each frame here; Unity calls it several
                    // times a frame, once for each GUI event such as layout and repaint.
                    GUI.BeginCall();
                    Call(m, "OnGUI", null);
                }

            CarryOutDestroys();
            Time.time += Time.deltaTime;
            Time.realtime += FrameTime;
            Input.EndFrame();
        }

        static bool Runs(MonoBehaviour m)
        {
            return !m.destroyed && m.enabled && m.gameObject.IsLive;
        }

        /// <summary>
        /// No message reaches a destroyed script here; Unity would call OnDisable and OnDestroy on
        /// it.
        /// </summary>
        static void CarryOutDestroys()
        {
            List<Object> now = destroys.ToList();
            destroys.Clear();
            foreach (Object o in now)
            {
                if (o.destroyed)
                    continue;
                GameObject g = o as GameObject;
                if (g != null)
                {
                    g.transform.DetachQuietly();
                    DestroyTree(g);
                }
                else if (o is Component)
                {
                    Component c = (Component)o;
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    if (c is MonoBehaviour)
                        scripts.Remove((MonoBehaviour)c);
                }
                else
                    o.destroyed = true;
            }
        }

        static void DestroyTree(GameObject g)
        {
            g.destroyed = true;
            live.Remove(g);
            foreach (Component c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour)
                    scripts.Remove((MonoBehaviour)c);
            }
            foreach (Transform child in g.transform.children.ToList())
                DestroyTree(child.gameObject);
        }

        internal static IEnumerable<T> All<T>() where T : Component
        {
            foreach (GameObject g in live.ToList())
                if (!g.destroyed)
                    foreach (Component c in g.components.ToList())
                        if (c is T && !c.destroyed)
                            yield return (T)c;
        }

        // Sends a message to every script on the object that has a method of that name.
        internal static void Send(GameObject go, string method, object arg)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour && !c.destroyed)
                    Call((MonoBehaviour)c, method, arg);
        }

        static void Call(MonoBehaviour m, string method, object arg)
        {
            MethodInfo info = Method(m.GetType(), method);
            if (info == null)
                return;
            try
            {
                // A Start or other message declared to return IEnumerator only builds its iterator
                // here, so its body never runs; Unity would run it as a coroutine.
                info.Invoke(m, info.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // logged and passed over, as Unity does
                Exception inner = e.InnerException;
                Output(inner.GetType().Name + ": " + inner.Message + " (" + m.GetType().Name + "." + method + ")" + Environment.NewLine + inner.StackTrace);
            }
        }

        static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
            methods[key] = found;
            return found;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
        // unscaled time since the run began: audio and movies play on it
        internal static float realtime;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        public static bool isEditor { get { return false; } }
        public static string dataPath { get { return Engine.DataPath; } }

        public static void LoadLevel(int index) { Engine.LoadLater(index); }
        public static void LoadLevelAdditive(string name) { Engine.LoadAdditiveLater(name); }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Output(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Engine.Output("Error: " + message); }
        public static void Break() { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity reports the actual window or display size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static bool showCursor { get; set; }
    }

    public static class Input
    {
        static int buttonDown = -1;

        public static Vector3 mousePosition { get; private set; }

        // Host extra: the mouse at a screen point, with that button going down in the next frame (-1 none).
        public static void SetMouse(Vector3 position, int button)
        {
            mousePosition = position;
            buttonDown = button;
        }

        public static bool GetMouseButtonDown(int button) { return buttonDown >= 0 && button == buttonDown; }

        internal static void EndFrame() { buttonDown = -1; }
    }
}
