// Stand-in for the Unity engine: the player loop. Runs frames of a fixed deltaTime (paced to real time
// when Paced is set), calls the scripts' callbacks by name, runs coroutines and Invoke, loads scenes
// through the builders the host registered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        /// <summary>Scene name to the builder that makes its objects.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static bool Paced = true;
        public static string SceneName { get; private set; } = string.Empty;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly List<Action> nextFrame = new List<Action>();
        static string pendingScene;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double nextFrameAt;

        /// <summary>Forgets every object and all state: a fresh start of the game.</summary>
        public static void Reset()
        {
            objects.Clear(); nextFrame.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            pendingScene = null; SceneName = string.Empty; Time.time = 0f;
            Input.Reset(); GUI.Reset(); PlayerPrefs.Reload();
        }

        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToList(); } }

        public static void LoadScene(string name)
        {
            if (!Scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            pendingScene = name;
        }

        static void BuildScene()
        {
            string name = pendingScene;
            pendingScene = null;
            // Only objects that carry the flag themselves survive. A child of a DontDestroyOnLoad
            // object is destroyed here unless it is flagged too, unlike Unity, which keeps the
            // whole hierarchy.
            foreach (GameObject go in objects.ToList()) if (!go.keptOnLoad) DestroyNow(go);
            objects.RemoveAll(o => o.destroyed);
            SceneName = name;
            Scenes[name]();
        }

        /// <summary>Loads the first scene at once, as the engine does at start.</summary>
        public static void Start(string scene)
        {
            LoadScene(scene);
            if (pendingScene != null) BuildScene();
        }

        static IEnumerable<MonoBehaviour> LiveScripts()
        {
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed && !go.destroyed) yield return mb;
        }

        /// <summary>Runs one frame: Start, Update, coroutines, Invoke, LateUpdate, OnGUI, then destroys and scene loads.</summary>
        public static void Frame()
        {
            if (Paced)
            {
                double now = clock.Elapsed.TotalSeconds;
                if (nextFrameAt > now) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(nextFrameAt - now));
                nextFrameAt = Math.Max(now, nextFrameAt) + FrameTime;
            }
            Time.time += FrameTime;
            Input.BeginFrame();
            foreach (Action a in nextFrame.ToList()) { nextFrame.Remove(a); a(); }
            foreach (MonoBehaviour mb in LiveScripts())
                if (!mb.started) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in LiveScripts()) Call(mb, "Update");
            RunCoroutines();
            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method);
            }
            foreach (MonoBehaviour mb in LiveScripts()) Call(mb, "LateUpdate");
            GUI.BeginFrame();
            // OnGUI runs once a frame here, while Unity may call it several times a frame, once
            // per GUI event.
            foreach (MonoBehaviour mb in LiveScripts()) Call(mb, "OnGUI");
            GUI.EndFrame();
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene != null) BuildScene();
        }

        /// <summary>Runs the action at the start of the next frame.</summary>
        internal static void NextFrame(Action action) { nextFrame.Add(action); }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            // A component destroyed with no delay goes at once, and a GameObject goes at the end
            // of this frame. Unity delays both until after the current Update loop.
            if (t <= 0f && obj is Component c && !(c is Transform)) { c.destroyed = true; c.gameObject.components.Remove(c); return; }
            destroys.Add((obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null) { if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); } return; }
            if (go.destroyed) return;
            // No OnDisable or OnDestroy is called on the scripts here, unlike Unity when an object
            // is destroyed.
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            coroutines.RemoveAll(co => co.owner.gameObject == go);
            invokes.RemoveAll(i => i.owner.gameObject == go);
            go.transform.parent = null;
            objects.Remove(go);
        }

        /// <summary>Calls the callback on every enabled script of the object, as a touch does.</summary>
        public static void SendToAll(GameObject go, string method)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) Call(mb, method);
        }

        /// <summary>Calls a callback by name, private ones included; an exception is logged and the frame goes on.</summary>
        public static bool Call(MonoBehaviour target, string method, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), method, args.Length);
            if (m == null && args.Length == 1) { m = Find(target.GetType(), method, 0); args = new object[0]; }
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine) StartCoroutine(target, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().FullName + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
            }
            return true;
        }

        static MethodInfo Find(Type type, string name, int argCount)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
                if (m != null) return m;
            }
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && co.resumeAt <= Time.time && coroutines.Contains(co)) Step(co);
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
                    co.done = true; return;
                }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is WaitForSeconds w) { co.resumeAt = Time.time + w.seconds; return; }
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.resumeAt = Time.time + FrameTime / 2; // null or anything else: the next frame
                return;
            }
            co.done = true;
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is always 1/30 s here, and time advances by it each frame, whereas Unity
        /// measures the real frame time.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float time { get; internal set; }
    }
}
