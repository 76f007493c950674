// Stand-in for the Unity engine (not the engine itself): the player loop. The host (play/ and
// the tests) registers scene builders, loads scenes, runs frames and sets input through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static string pendingScene;
        static double fixedAccumulator;
        static int frameCount;

        internal static bool Running;
        internal static string ActiveScene = "";
        internal static double GameTime;
        internal static bool InFixedStep;

        /// <summary>Set by Application.Quit; the host stops when it sees it.</summary>
        public static bool QuitRequested;
        /// <summary>Where Debug.Log and the printed exceptions go.</summary>
        public static Action<string> Log = Console.WriteLine;

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        internal static void RequestScene(string name) => pendingScene = name;

        /// <summary>Loads a scene now, as a LoadScene call followed by the start of a frame would.</summary>
        public static void LoadScene(string name) { pendingScene = name; LoadPending(); }

        /// <summary>Clears the world, time and input, as at a fresh start of the player.</summary>
        public static void Reset()
        {
            ClearWorld();
            pendingScene = null; ActiveScene = ""; GameTime = 0; fixedAccumulator = 0;
            Time.timeScale = 1; QuitRequested = false; Running = false;
            Input.Clear(); PlayerPrefs.Unload(); QualitySettings.level = 0;
        }

        /// <summary>Marks an object as an asset (a prefab): out of the scene, never awake.</summary>
        public static T MakeAsset<T>(T obj) where T : Object
        {
            var go = obj is GameObject g ? g : ((Component)(Object)obj).gameObject;
            go.asset = true;
            foreach (var t in go.GetComponentsInChildren<Transform>(true)) objects.Remove(t.gameObject);
            return obj;
        }

        /// <summary>Runs frames for that many seconds of the player's time, whatever the time scale.</summary>
        public static void RunSeconds(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            LoadPending();
            // Every frame lasts a fixed 0.02 seconds times timeScale, unlike Unity, where
            // deltaTime follows the real frame's length.
            float dt = FrameTime * Time.timeScale;
            GameTime += dt;
            frameCount++;
            Time.deltaTimeField = dt;
            foreach (var mb in Behaviours().Where(b => !b.started).ToArray()) Begin(mb);
            for (fixedAccumulator += dt; fixedAccumulator >= FrameTime - 1e-7; fixedAccumulator -= FrameTime)
            {
                InFixedStep = true;
                foreach (var mb in Behaviours().Where(b => b.started).ToArray()) Send(mb, "FixedUpdate");
                Physics.Step(FrameTime);
                InFixedStep = false;
            }
            foreach (var mb in Behaviours().Where(b => b.started).ToArray()) Send(mb, "Update");
            StepCoroutines();
            foreach (var d in doomed.Where(d => d.at <= GameTime + 1e-4).ToArray())
            {
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
        }

        /// <summary>Sends Start once, before the behaviour's first frame or physics message.</summary>
        internal static void Begin(MonoBehaviour mb)
        {
            if (mb.started || !mb.enabled || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            mb.started = true;
            Send(mb, "Start");
        }

        static void LoadPending()
        {
            if (pendingScene == null) return;
            string name = pendingScene;
            pendingScene = null;
            var key = builders.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            if (key == null) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered."); return; }
            ClearWorld();
            ActiveScene = key;
            Running = false;
            builders[key]();
            Running = true;
            foreach (var root in objects.Where(g => g.transform.parent == null).ToArray())
                if (root.activeInHierarchy) Activate(root);
        }

        /// <summary>Removes the loaded scene's objects, with their coroutines, pending destroys and contacts.</summary>
        static void ClearWorld()
        {
            foreach (var g in objects)
            {
                // The old objects are dropped without OnDisable or OnDestroy, which Unity sends
                // when a scene unloads.
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            objects = new List<GameObject>();
            coroutines.Clear(); doomed.Clear(); Physics.Clear();
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed);

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>()
                .Where(b => b.enabled && !b.destroyed);

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (!Running) return;
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.awoken) Wake(mb);
                else if (c is MonoBehaviour on && on.enabled) Send(on, "OnEnable");
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.OfType<MonoBehaviour>().ToArray())
            {
                coroutines.RemoveAll(co => co.owner == c);
                if (c.enabled && c.awoken) Send(c, "OnDisable");
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return messages[(type, name)] = m;
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var m = FindMessage(mb.GetType(), message);
            if (m == null) return;
            try
            {
                var result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        public static void Report(Exception e)
        {
            var frame = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            // Logs the exception type, the message and only the first stack frame, unlike Unity,
            // which logs the whole trace.
            Log($"{e.GetType().Name}: {e.Message}\n  {frame}");
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, methodName = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var co in coroutines.Where(c => c.owner == owner && (name == null || c.methodName == name)).ToArray())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        static void StepCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (co.waitingFor != null ? !co.waitingFor.done : GameTime + 1e-4 < co.resumeAt || frameCount < co.resumeFrame) continue;
                Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            co.waitingFor = null;
            while (co.stack.Count > 0 && !co.done)
            {
                bool more;
                try { more = co.stack.Peek().MoveNext(); }
                catch (Exception e) { Report(e); break; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object current = co.stack.Peek().Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.resumeFrame = frameCount + 1;
                co.resumeAt = current is WaitForSeconds w ? GameTime + w.seconds : 0;
                if (current is Coroutine other) co.waitingFor = other;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        // ---- destroying and copying ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            if (t <= 0) doomed.Add((obj, GameTime));
            else doomed.Add((obj, GameTime + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                // OnDisable comes through Deactivate, but no OnDestroy message is sent, unlike
                // Unity.
                if (go.activeInHierarchy) Deactivate(go);
                go.transform.parentT?.children.Remove(go.transform);
                foreach (var t in go.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.destroyed = true;
                    foreach (var c in t.gameObject.components) c.destroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                // A destroyed component gets neither OnDisable nor OnDestroy here, unlike Unity,
                // which sends both to an enabled, active behaviour.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(co => co.owner == c);
            }
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            var source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool running = Running;
            Running = false;
            var copy = CloneTree(source, map);
            Running = running;
            foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
            copy.name = source.name + "(Clone)";
            if (copy.activeInHierarchy) Activate(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.tag = source.tag;
            go.activeField = source.activeField;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPos = source.transform.localPos;
            go.transform.localRot = source.transform.localRot;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform srt && go.transform is RectTransform drt)
            {
                drt.sizeDelta = srt.sizeDelta; drt.pivot = srt.pivot;
            }
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)c.CloneShallow();
                clone.gameObject = go;
                clone.OnCloned();
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentT = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            if (c is Transform) return;
            for (var t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                    else if (value is Events.UnityEvent calls) f.SetValue(c, calls.CopyFor(map));
                    else if (value is Object[] array)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] is Object e && map.TryGetValue(e, out var m)) copy[i] = m;
                        f.SetValue(c, copy);
                    }
                }
        }
    }

    public static class Time
    {
        internal static float deltaTimeField = Engine.FrameTime;
        public static float timeScale = 1f;
        public static float deltaTime => Engine.InFixedStep ? Engine.FrameTime : deltaTimeField;
        public static float time => (float)Engine.GameTime;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
