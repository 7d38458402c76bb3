// Stands in for the Unity engine's player loop: messages, frames, coroutines, Invoke, 2D physics,
// scenes, prefabs and Instantiate, and the host's part (run frames, register scenes and resources).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances time by exactly this step, scaled by Time.timeScale, whereas Unity
        /// measures deltaTime from the real time each frame took.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>Every object, in creation order: Register appends and nothing reorders.</summary>
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, object> resources = new Dictionary<string, object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static string pendingScene;
        static bool loading;
        static int counter;
        /// <summary>True while the frame is drawn: the end of frame, where the screen can be read.</summary>
        internal static bool drawn;

        public static int ErrorCount { get; private set; }
        public static int FrameCount { get; private set; }
        public static readonly List<string> Logs = new List<string>();
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed && !g.isAsset); } }

        class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float at;
            public float repeat;
        }

        // ---------------------------------------------------------------- host

        /// <summary>Starts over from an empty world, with saved data read from dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (var go in objects.ToArray())
            {
                foreach (var b in go.components.OfType<MonoBehaviour>())
                {
                    if (b.awoken) Call(b, "OnDestroy");
                }
            }
            foreach (var go in objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); resources.Clear(); scenes.Clear(); coroutines.Clear(); invokes.Clear();
            destroyQueue.Clear(); touching.Clear(); Logs.Clear(); Resources.placeholders.Clear();
            pendingScene = null; loading = false;
            ErrorCount = 0; FrameCount = 0;
            Time.time = 0f; Time.timeScale = 1f; Time.deltaTime = 0f;
            Application.persistentDataPathValue = dataPath;
            PlayerPrefs.Reset();
        }

        public static void RegisterScene(string sceneName, Action builder) { scenes[sceneName] = builder; }

        public static void RegisterResource(string path, object asset) { resources[path] = asset; }

        /// <summary>Marks an object (with its children) as an asset: not in the scene, no messages.</summary>
        public static void MarkPrefab(GameObject go)
        {
            foreach (var g in Subtree(go)) g.isAsset = true;
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        public static void RunSeconds(float seconds) { Run(Mathf.CeilToInt(seconds / FrameTime)); }

        /// <summary>Sends a message (OnApplicationPause, OnApplicationQuit) to every live behaviour.</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (var b in LiveBehaviours(false)) Call(b, message, args);
        }

        /// <summary>Runs what a tap or a plug-in calls back; an exception is logged and counted, as the engine does.</summary>
        public static void Catch(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>The app quits: OnApplicationQuit to all, then the saved data is written.</summary>
        public static void Quit()
        {
            SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // ---------------------------------------------------------------- logging

        internal static void Log(string line)
        {
            Logs.Add(line);
            Console.WriteLine(line);
        }

        internal static void Error(string message)
        {
            ErrorCount++;
            Log("ERROR: " + message);
        }

        static void LogException(Exception e)
        {
            Error(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        // ---------------------------------------------------------------- objects

        internal static void Register(GameObject go)
        {
            go.order = counter++;
            objects.Add(go);
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
            {
                list.AddRange(list[i].transform.children.Where(c => !c.destroyed).Select(c => c.gameObject));
            }
            return list;
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message by name; an exception inside it is logged as an error and counted.</summary>
        internal static object Call(Component target, string name, params object[] args)
        {
            // A message is found only by its exact argument count. So a collision handler declared
            // without its Collision2D parameter is never called here, although Unity calls it.
            var m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Activate(go, c);
            }
        }

        internal static void Activate(GameObject go, Component c)
        {
            if (loading || c.destroyed || !(c is MonoBehaviour b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && go.activeInHierarchy && !b.destroyed) Call(b, "OnEnable");
        }

        internal static void Deactivate(GameObject go)
        {
            if (loading) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.awoken && b.enabled && !b.destroyed) Call(b, "OnDisable");
                coroutines.RemoveAll(co => co.owner == (object)b);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null || destroyQueue.Contains(obj)) return;
            destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var tree = Subtree(go);
                foreach (var g in tree.Where(g => g.activeInHierarchy).ToList()) Deactivate(g);
                foreach (var g in tree)
                {
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                    {
                        if (b.awoken) Call(b, "OnDestroy");
                    }
                }
                if (!ReferenceEquals(go.transform.parent, null)) go.transform.parent.children.Remove(go.transform);
                foreach (var g in tree)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b && b.awoken)
                {
                    if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    Call(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            coroutines.RemoveAll(co => co.owner.destroyed);
            invokes.RemoveAll(e => e.target.destroyed);
        }

        static List<MonoBehaviour> LiveBehaviours(bool enabledOnly = true)
        {
            return objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => b.awoken && (b.enabled || !enabledOnly) && !b.destroyed).ToList();
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        // ---------------------------------------------------------------- frame

        public static void Step()
        {
            FrameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            // 2D physics runs once per frame on that frame's deltaTime. Unity steps it on its own
            // fixed timestep and also sends FixedUpdate, which is never sent here.
            Physics();

            var live = LiveBehaviours();
            foreach (var b in live)
            {
                if (b.started || !Live(b)) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
            }
            foreach (var b in live)
            {
                if (b.started && Live(b)) Call(b, "Update");
            }
            RunInvokes();
            RunCoroutines(false);
            foreach (var b in LiveBehaviours())
            {
                if (b.started && Live(b)) Call(b, "LateUpdate");
            }
            drawn = true;
            RunCoroutines(true);
            drawn = false;

            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            if (pendingScene != null) LoadNow();
        }

        // ---------------------------------------------------------------- scenes

        internal static void LoadScene(string sceneName) { pendingScene = sceneName; }

        static void LoadNow()
        {
            var sceneName = pendingScene;
            pendingScene = null;
            if (!scenes.TryGetValue(sceneName, out var builder))
            {
                Error("Scene '" + sceneName + "' couldn't be loaded");
                return;
            }
            foreach (var root in objects.Where(g => !g.isAsset && !g.keep && ReferenceEquals(g.transform.parent, null)).ToList())
            {
                DestroyNow(root);
            }
            int first = counter;
            loading = true;
            try
            {
                builder();
            }
            finally
            {
                loading = false;
            }
            SceneManager.activeSceneName = sceneName;
            foreach (var go in objects.Where(g => g.order >= first).ToList())
            {
                if (go.activeInHierarchy) Activate(go);
            }
        }

        // ---------------------------------------------------------------- instantiate

        internal static T Instantiate<T>(T original, Vector3? position) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Instantiate: the original is null");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var created = new List<GameObject>();
            var copy = CloneTree(source, null, map, created);
            copy.name = source.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
            {
                Remap(c, map);
                c.OnCloned();
            }
            if (position.HasValue) copy.transform.position = position.Value;
            foreach (var go in created)
            {
                if (go.activeInHierarchy) Activate(go);
            }
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go.activeSelfValue = source.activeSelfValue;
            created.Add(go);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.rotation = source.transform.rotation;
            if (parent != null)
            {
                go.transform.parentValue = parent;
                parent.children.Add(go.transform);
            }
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var clone = (Component)c.CloneShallow();
                clone.gameObject = go;
                clone.awoken = clone.started = false;
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children.ToList())
            {
                CloneTree(child.gameObject, go.transform, map, created);
            }
            return go;
        }

        /// <summary>References into the copied tree point at the copies; UnityEvents are copied and re-bound.</summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                    else if (value is UnityEventBase ev) f.SetValue(c, ev.CloneRemapped(map));
                    else if (value is Array array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var copy = Array.CreateInstance(f.FieldType.GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++)
                        {
                            var item = array.GetValue(i) as Object;
                            copy.SetValue(item != null && map.TryGetValue(item, out var m) ? m : item, i);
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        // ---------------------------------------------------------------- coroutines and invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Error("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null) coroutines.Remove(co);
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(co);
                return;
            }
            co.wait = co.routine.Current;
            co.frame = FrameCount;
            if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (!coroutines.Contains(co)) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(co);
                    continue;
                }
                bool ready;
                // A yielded Coroutine falls through to the last case and resumes on the next
                // frame. Unity instead waits until that coroutine has finished.
                if (co.wait is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame || co.frame >= FrameCount) ready = false;
                else if (co.wait is WaitForSeconds) ready = Time.time >= co.resumeAt;
                else if (co.wait is WWW www) ready = www.isDone;
                else ready = true;
                if (ready) Advance(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, at = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(e => e.target == (object)target && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                if (!invokes.Contains(e) || Time.time < e.at) continue;
                if (e.repeat > 0f) e.at += e.repeat;
                else invokes.Remove(e);
                if (FindMethod(e.target.GetType(), e.method, 0) == null)
                {
                    Error("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
                    continue;
                }
                Call(e.target, e.method);
            }
        }

        // ---------------------------------------------------------------- physics 2D

        static void Physics()
        {
            var bodies = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList();
            foreach (var rb in bodies.Where(b => !b.isKinematic))
            {
                // Gravity is a fixed 9.81 downward times gravityScale, with no drag. Unity takes
                // gravity from the adjustable Physics2D.gravity and applies the body's drag.
                rb.velocity += new Vector2(0f, -9.81f * rb.gravityScale * Time.deltaTime);
                rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
            }

            // Only BoxCollider2D takes part, so any other 2D collider shape that Unity would
            // collide is ignored.
            var colliders = objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var enters = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (a.gameObject == b.gameObject) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (!a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (!a.isTrigger && !b.isTrigger) PushOut(a, b);
                    if (!touching.Contains((a, b))) enters.Add((a, b));
                }
            }
            // Only enter messages are sent. Pairs that stay in contact or separate get no
            // OnCollisionStay2D, OnCollisionExit2D, OnTriggerStay2D or OnTriggerExit2D, all of
            // which Unity sends.
            touching = now;
            foreach (var (a, b) in enters)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a.gameObject, "OnTriggerEnter2D", b);
                    Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                    Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
        }

        static void Send(GameObject go, string message, object arg)
        {
            if (go.destroyed) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.awoken && Live(b)) Call(b, message, arg);
            }
        }

        /// <summary>The moving body is set back out of the other box, its velocity into it zeroed.</summary>
        static void PushOut(BoxCollider2D a, BoxCollider2D b)
        {
            // When both bodies are dynamic, only a is moved, along the axis of least overlap, and
            // has its velocity into the other zeroed. Unity's solver shares the correction by mass
            // and applies friction and bounciness.
            var mover = a.attachedRigidbody != null && !a.attachedRigidbody.isKinematic ? a : b;
            var other = mover == a ? b : a;
            var rb = mover.attachedRigidbody;
            if (rb == null || rb.isKinematic) return;
            var ma = mover.Center;
            var mb = other.Center;
            float ox = (mover.size.x + other.size.x) / 2f - Mathf.Abs(ma.x - mb.x);
            float oy = (mover.size.y + other.size.y) / 2f - Mathf.Abs(ma.y - mb.y);
            var v = rb.velocity;
            if (oy <= ox)
            {
                float dir = ma.y >= mb.y ? 1f : -1f;
                rb.transform.position += new Vector3(0f, oy * dir, 0f);
                if (v.y * dir < 0f) v.y = 0f;
            }
            else
            {
                float dir = ma.x >= mb.x ? 1f : -1f;
                rb.transform.position += new Vector3(ox * dir, 0f, 0f);
                if (v.x * dir < 0f) v.x = 0f;
            }
            rb.velocity = v;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int frame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static string activeSceneName;

        public static string ActiveSceneName { get { return activeSceneName; } }

        /// <summary>Loads at the end of the frame: roots not kept by DontDestroyOnLoad go, the scene's builder runs.</summary>
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
