// Stand-in for the Unity player: the frame loop with its life-cycle calls (OnEnable, OnDisable,
// Start, Update, LateUpdate), coroutines, time, the pointer, and scene loading from builders that
// the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static int counter;
        static int pendingScene = -1;
        static AsyncOperation pendingOperation;
        static Collider2D pressed;

        internal static bool loading;
        internal static int activeScene = -1;
        internal static int frameCount;

        /// <summary>Where sounds, logs, addresses and ads are printed.</summary>
        public static TextWriter output = System.Console.Out;
        public static bool HasQuit { get; internal set; }

        internal static int NextOrder() { return ++counter; }
        internal static void Print(string line) { output.WriteLine(line); }

        public static IEnumerable<GameObject> Roots { get { return objects.FindAll(o => o.transform.parent == null); } }

        #region scenes
        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        public static int SceneIndex(string nameOrNumber)
        {
            int index;
            if (int.TryParse(nameOrNumber, out index)) return index >= 0 && index < scenes.Count ? index : -1;
            return scenes.FindIndex(s => s.Key == nameOrNumber);
        }

        internal static string SceneName(int index) { return scenes[index].Key; }

        internal static AsyncOperation LoadAsync(int index)
        {
            pendingScene = index;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        /// <summary>Destroys the scene's objects, runs the new scene's builder, and only then
        /// enables what it made, as when the engine loads a scene whose fields are already set.</summary>
        public static void LoadScene(int index)
        {
            var old = activeScene;
            foreach (var root in Roots) Object.Destroy(root);
            objects.Clear();
            started.Clear();
            routines.Clear();
            activeScene = index;
            if (old >= 0) SceneManagement.SceneManager.OnUnloaded(new SceneManagement.Scene(old));
            loading = true;
            try { scenes[index].Value(); }
            finally { loading = false; }
            foreach (var root in Roots) Awaken(root);
        }
        #endregion

        #region life cycle
        static List<Behaviour> Live(GameObject root)
        {
            var live = new List<Behaviour>();
            if (root != null)
                foreach (Behaviour b in root.GetComponentsInChildren(typeof(Behaviour)))
                    if (b.enabled) live.Add(b);
            return live;
        }

        /// <summary>Applies a change and calls OnEnable or OnDisable on each behaviour whose
        /// active-and-enabled state it turned.</summary>
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            if (loading) { change(); return; }
            var before = Live(root);
            change();
            var after = Live(root);
            foreach (var b in before) if (!after.Contains(b)) Call(b, "OnDisable");
            foreach (var b in after) if (!before.Contains(b)) Call(b, "OnEnable");
        }

        internal static void Awaken(GameObject root)
        {
            if (loading) return;
            foreach (var b in Live(root)) Call(b, "OnEnable");
        }

        /// <summary>Calls a message method by name, whatever its access; an exception is printed
        /// and the frame goes on, as in the engine.</summary>
        internal static void Call(Component c, string method, params object[] args)
        {
            var key = c.GetType().FullName + "." + method;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (var t = c.GetType(); m == null && t != null; t = t.BaseType)
                    foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (candidate.Name == method && candidate.GetParameters().Length == args.Length) m = candidate;
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { PrintException(e.InnerException); }
        }

        internal static void PrintException(Exception e) { Print("exception: " + e.GetType().Name + ": " + e.Message); }

        static List<Behaviour> Behaviours()
        {
            var all = new List<Behaviour>();
            foreach (var o in objects.ToArray())
                foreach (var c in o.components.ToArray())
                    if (c is Behaviour b) all.Add(b);
            return all;
        }
        #endregion

        #region coroutines
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public int frame;
            public float until;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Advance(new Routine { owner = owner, body = body });
            return new Coroutine();
        }

        static void Advance(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { PrintException(e); more = false; }
            routines.Remove(r);
            if (!more) return;
            r.wait = r.body.Current;
            r.frame = frameCount;
            var seconds = r.wait as WaitForSeconds;
            if (seconds != null) r.until = Time.time + seconds.seconds;
            routines.Add(r);
        }

        /// <summary>A coroutine stops when its object goes inactive or is destroyed.</summary>
        static void Resume(bool endOfFrame)
        {
            foreach (var r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                // Any yield other than WaitForEndOfFrame or WaitForSeconds resumes on the next
                // frame, after Update. A yielded Coroutine or AsyncOperation therefore does not
                // wait for the nested routine or the load to finish, as it does in Unity.
                // WaitForFixedUpdate also does not wait for a physics step.
                bool due = endOfFrame ? r.wait is WaitForEndOfFrame
                    : !(r.wait is WaitForEndOfFrame) && r.frame < frameCount && (!(r.wait is WaitForSeconds) || Time.time >= r.until - 0.0001f);
                if (due) Advance(r);
            }
        }
        #endregion

        /// <summary>Runs one frame of the game.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            frameCount++;
            Pointer();
            foreach (var b in Behaviours())
                if (b is MonoBehaviour && b.isActiveAndEnabled && started.Add(b)) Call(b, "Start");
            foreach (var b in Behaviours())
                if (b.isActiveAndEnabled && started.Contains(b)) Call(b, "Update");
            Resume(false);
            Physics2D.Triggers();
            foreach (var b in Behaviours())
                if (b.isActiveAndEnabled && started.Contains(b)) Call(b, "LateUpdate");
            Resume(true);
            Input.EndFrame();
            if (pendingScene >= 0)
            {
                var index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
                // Progress stays at 0 until the whole load has run at the end of the frame, then
                // jumps to 1. In Unity the load is spread over frames and progress is reported
                // along the way.
                pendingOperation.progress = 1f;
                pendingOperation.isDone = true;
            }
        }

        /// <summary>A press and release on the same collider clicks its UIButtons; the touches go
        /// to TouchScript's gestures.</summary>
        static void Pointer()
        {
            Vector2 point = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                pressed = Physics2D.OverlapScreenPoint(point);
                TouchScript.TouchManager.PointerDown(point);
            }
            else if (Input.GetMouseButton(0)) TouchScript.TouchManager.PointerMove(point);
            else if (Input.released)
            {
                var hit = Physics2D.OverlapScreenPoint(point);
                TouchScript.TouchManager.PointerUp(point);
                if (hit != null && hit == pressed) UIButton.Click(hit.gameObject);
                pressed = null;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(int index) { buildIndex = index; }
        public int buildIndex { get; }
        public string name { get { return Player.SceneName(buildIndex); } }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene> sceneUnloaded = s => { };

        internal static void OnUnloaded(Scene scene) { sceneUnloaded(scene); }

        /// <summary>The new scene replaces the old one at the end of the frame.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Player.LoadAsync(sceneBuildIndex); }

        public static Scene GetActiveScene() { return new Scene(Player.activeScene); }
    }
}
