// Stand-in for Unity's player loop: lifecycle messages, coroutines and their yield types, Invoke, Destroy, Time, Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        internal int frame;
        internal double until;
        internal Coroutine awaited;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            this.owner = owner;
            this.routine = routine;
            this.method = method;
            stack.Push(routine);
        }
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        /// <summary>
        /// Here this is the simulated clock, the same as time; Unity's realtimeSinceStartup follows
        /// the wall clock.
        /// </summary>
        public static float realtimeSinceStartup => (float)now;
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// There is no time scale in this stub, so this is always deltaTime; Unity's value differs
        /// whenever timeScale is not 1.
        /// </summary>
        public static float unscaledDeltaTime => deltaTime;
        /// <summary>
        /// Unity smooths this value over recent frames; this stub returns the current step's
        /// deltaTime.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>
        /// A key pressed here reads as down only during the next Step; Unity's key state comes from
        /// the device.
        /// </summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        // No mouse here: its buttons are never pressed.
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;

        internal static void BeginFrame() { down.Clear(); down.UnionWith(pressed); pressed.Clear(); }
        internal static void EndFrame() => down.Clear();
        internal static void Reset() { pressed.Clear(); down.Clear(); mousePosition = Vector3.zero; }
    }

    public static class EngineLoop
    {
        const double Eps = 1e-6;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double due, int frame)> invokes = new List<(MonoBehaviour, string, double, int)>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene;

        public static void Reset()
        {
            foreach (GameObject go in scene)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            scene.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingScene = null;
            SceneManager.activeName = "";
            Time.now = 0;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            Input.Reset();
            Resources.UnloadUnusedAssets();
            BuildCameras();
        }

        // A library's runner on a hidden DontDestroyOnLoad object, made again once destroyed (its work goes with it).
        internal static T Runner<T>(ref T current, string name) where T : MonoBehaviour
        {
            if (current == null)
            {
                var go = new GameObject(name);
                Object.DontDestroyOnLoad(go);
                current = go.AddComponent<T>();
            }
            return current;
        }

        /// <summary>
        /// Each reset and each scene load get these same two new cameras, whatever the scene; Unity
        /// loads the cameras that the scene itself holds.
        /// </summary>
        static void BuildCameras()
        {
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            new GameObject("UI Camera").AddComponent<Camera>();
        }

        /// <summary>
        /// Each Step is one frame with a fixed deltaTime of the caller's choosing; Unity measures
        /// the frame's real duration.
        /// </summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            Input.BeginFrame();
            foreach (Behaviour b in Behaviours())
            {
                if (!Running(b) || b.started) continue;
                b.started = true;
                if (Send(b, "Start") is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            // This stub never sends FixedUpdate or OnGUI, both of which Unity calls.
            Message("Update", true);
            RunCoroutines(false);
            foreach (var inv in invokes.ToArray())
            {
                if (inv.frame >= Time.frameCount || inv.due > Time.now + Eps || !invokes.Remove(inv)) continue;
                MethodInfo m = Method(inv.owner.GetType(), inv.method);
                if (inv.owner && m != null) Call(inv.owner, m, null);
            }
            Message("LateUpdate", true);
            Message("OnRenderObject", false);
            RunCoroutines(true);
            List<(Object obj, double due)> due;
            while ((due = destroys.FindAll(d => d.due <= Time.now + Eps)).Count > 0)
            {
                destroys.RemoveAll(d => d.due <= Time.now + Eps);
                foreach (var d in due) DestroyNow(d.obj);
            }
            if (pendingScene != null) LoadScene();
            Input.EndFrame();
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (double t = 0; t < seconds - Eps; t += deltaTime) Step(deltaTime);
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds = 10f, float deltaTime = 1f / 60f)
        {
            for (double t = 0; !done(); t += deltaTime)
            {
                if (t >= maxSeconds - Eps) return false;
                Step(deltaTime);
            }
            return true;
        }

        static List<Behaviour> Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in scene)
                foreach (Component c in go.components)
                    if (c is Behaviour b) list.Add(b);
            return list;
        }

        static bool Running(Behaviour b) => !b.destroyed && b.m_Enabled && b.awoken && !b.gameObject.isAsset && b.gameObject.activeInHierarchy;

        static void Message(string name, bool startedOnly)
        {
            foreach (Behaviour b in Behaviours())
                if (Running(b) && (b.started || !startedOnly)) Send(b, name);
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object; stops coroutines when inactive.
        internal static void Refresh(Behaviour b)
        {
            if (b.destroyed) return;
            GameObject go = b.gameObject;
            if (go.isAsset || !go.activeInHierarchy)
            {
                Disable(b);
                if (b is MonoBehaviour mb) StopCoroutines(mb, c => true);
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
                Refresh(b);
            }
            else if (b.m_Enabled != b.onEnabled)
            {
                b.onEnabled = b.m_Enabled;
                Send(b, b.m_Enabled ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Refresh(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b) Refresh(b);
        }

        static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform t in list[i].transform.children) list.Add(t.gameObject);
            return list;
        }

        internal static void QueueDestroy(Object obj, float t) => destroys.Add((obj, Time.now + t));

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Kill(c);
                return;
            }
            if (!(o is GameObject root)) { o.destroyed = true; return; }
            List<GameObject> all = Subtree(root);
            foreach (GameObject go in all)
                foreach (Component x in go.components.ToArray())
                    if (x is Behaviour b) Disable(b);
            foreach (GameObject go in all)
                foreach (Component x in go.components.ToArray())
                    if (x is Behaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
            root.transform.Link(null);
            foreach (GameObject go in all)
            {
                go.destroyed = true;
                scene.Remove(go);
                foreach (Component x in go.components) Kill(x);
            }
        }

        static void Disable(Behaviour b)
        {
            if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            if (!(c is MonoBehaviour mb)) return;
            StopCoroutines(mb, x => true);
            CancelInvokes(mb);
        }

        static void LoadScene()
        {
            foreach (GameObject go in scene.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
            SceneManager.activeName = pendingScene;
            pendingScene = null;
            BuildCameras();
        }

        // Messages: found by name, private or public, also in base classes; exceptions are logged and the loop goes on.
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            return methods[(type, name)] = Find(type, name, x => x.GetParameters().Length == 0 && !x.ContainsGenericParameters);
        }

        internal static MethodInfo CoroutineMethod(Type type, string name)
            => Find(type, name, x => x.ReturnType == typeof(IEnumerator) && x.GetParameters().Length <= 1);

        static MethodInfo Find(Type type, string name, Predicate<MethodInfo> match)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (x.Name == name && match(x)) return x;
            return null;
        }

        static object Send(Behaviour b, string name)
        {
            MethodInfo m = Method(b.GetType(), name);
            return m == null ? null : Call(b, m, null);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (owner.gameObject.isAsset || !owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, method);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            coroutines.RemoveAll(c =>
            {
                if (c.owner != (object)owner || !match(c)) return false;
                c.done = true;
                return true;
            });
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.stack.Clear(); more = false; }
                if (co.done) return;
                if (!more)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    coroutines.Remove(co);
                    foreach (Coroutine c in coroutines.ToArray())
                        if (c.awaited == co && !c.done) { c.awaited = null; Advance(c); }
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.endOfFrame = y is WaitForEndOfFrame;
                co.frame = co.endOfFrame ? Time.frameCount : Time.frameCount + 1;
                co.until = y is WaitForSeconds w ? Time.now + w.seconds : 0;
                co.awaited = y as Coroutine;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.endOfFrame != endOfFrame || Time.frameCount < co.frame || co.until > Time.now + Eps) continue;
                if (co.awaited != null && !co.awaited.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { StopCoroutines(co.owner, c => c == co); continue; }
                Advance(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            if (Method(owner.GetType(), method) == null)
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
            else invokes.Add((owner, method, Time.now + time, Time.frameCount));
        }

        internal static void CancelInvokes(MonoBehaviour owner) => invokes.RemoveAll(i => i.owner == (object)owner);
    }
}
