// Stand-in for the Unity engine core (not Unity's code): objects, components, lifecycle messages,
// coroutines, the frame loop, scene loading and trigger contacts, as ../shared/DESIGN.md lists them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => id;
        static bool Gone(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);
        public static void Destroy(Object o) { if (!Gone(o)) Engine.doomed.Add(o); }
        public static void DestroyObject(Object o) => Destroy(o);
        /// <summary>
        /// Marks the root of the object's hierarchy to survive single scene loads, whereas Unity
        /// applies DontDestroyOnLoad only to root objects and warns when given a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).transform.root.gameObject.keep = true;
        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
        /// <summary>
        /// Only a GameObject can be cloned here, and any other original fails the cast and throws,
        /// whereas Unity also clones a component's whole object and returns the copied component.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original, parent);
        internal Object Copy() { var o = (Object)MemberwiseClone(); o.id = ++lastId; return o; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true, keep;
        internal string scene = Engine.SceneForNew;
        public string tag = "Untagged";
        public Transform transform { get; }
        /// <summary>
        /// Every object gets a RectTransform here, whereas Unity gives a plain Transform to objects
        /// made by this constructor.
        /// </summary>
        public GameObject(string name) { this.name = name; transform = (Transform)Engine.Attach(this, new RectTransform()); Engine.objects.Add(this); }
        public GameObject() : this("New Game Object") { }
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            Engine.Changed(this, was);
        }
        public T GetComponent<T>() where T : class => components.FirstOrDefault(c => !c.destroyed && c is T) as T;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = Engine.Attach(this, (Component)Activator.CreateInstance(type));
            if (Engine.building == null && activeInHierarchy) { Engine.Awake(c); Engine.Enable(c); }
            return c;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awake, started, live;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() where T : class => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (!awake) return;
                if (on) Engine.Enable(this); else Engine.Disable(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public Coroutine StartCoroutine(string methodName) => Engine.Run(this, (IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));
    }

    public class Transform : Component, IEnumerable
    {
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;
        public Transform parent { get => up; set => SetParent(value); }
        public Transform root => up is null ? this : up.root;
        /// <summary>
        /// World position is the sum of local positions up the parent chain, ignoring the parent
        /// rotation and scale that Unity applies.
        /// </summary>
        public Vector3 position
        {
            get => up is null ? localPosition : up.position + localPosition;
            set => localPosition = up is null ? value : value - up.position;
        }
        /// <summary>
        /// Reads and writes the local angles only, whereas in Unity rotation is the world rotation.
        /// </summary>
        public Quaternion rotation { get => Quaternion.Euler(localEulerAngles); set => localEulerAngles = value.eulerAngles; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Matches direct children by exact name only, whereas Unity's Find also follows
        /// slash-separated paths.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public void SetAsFirstSibling() { up?.children.Remove(this); up?.children.Insert(0, this); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = go.activeInHierarchy;
            Vector3 world = position;
            Attach(p);
            if (worldPositionStays) position = world;
            Engine.Changed(go, was);
        }
        internal void Attach(Transform p) { up?.children.Remove(this); up = p; p?.children.Add(this); }
        /// <summary>
        /// Aims by world positions but stores the result as local angles, so a rotated parent skews
        /// it, unlike Unity.
        /// </summary>
        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            localEulerAngles = new Vector3(-Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta, anchorMin, anchorMax;
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object wait;
        internal float until;
        internal int at;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitUntil : YieldInstruction { internal Func<bool> predicate; public WaitUntil(Func<bool> predicate) { this.predicate = predicate; } }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    /// <summary>The host's side: the player gives each scene a builder and runs the frames.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(string name, LoadSceneMode mode, bool unload)> pending = new List<(string, LoadSceneMode, bool)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<(int at, Action act)> later = new List<(int, Action)>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string activeScene = "";
        public static int frame;
        internal static string building;
        internal static string SceneForNew => building ?? activeScene;

        /// <summary>Every object alive now, in creation order.</summary>
        public static IEnumerable<GameObject> All => objects.Where(o => !o.destroyed);
        public static bool Loading => pending.Count > 0;

        /// <summary>Drops every object, coroutine and pending load, and resets the clock.</summary>
        public static void Reset()
        {
            foreach (var o in objects) { o.destroyed = true; foreach (var c in o.components) c.destroyed = true; }
            objects.Clear(); doomed.Clear(); routines.Clear(); pending.Clear(); touching.Clear(); later.Clear();
            activeScene = ""; Time.time = 0; Time.timeScale = 1; frame = 0;
            SceneManager.Clear();
        }

        internal static void Later(int frames, Action act) => later.Add((frame + frames, act));

        internal static Component Attach(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour) Serialized(c);
            return c;
        }

        /// <summary>As Unity's inspector does: serialized fields hold empty strings, lists and objects, never null.</summary>
        static void Serialized(object target)
        {
            foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.GetValue(target) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null) { var value = Activator.CreateInstance(t); Serialized(value); f.SetValue(target, value); }
            }
        }

        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        internal static void Call(Component c, string name, params object[] args)
        {
            var m = Method(c.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Awake(Component c)
        {
            if (c.awake || c.destroyed || !c.go.activeInHierarchy) return;
            c.awake = true;
            Call(c, "Awake");
        }

        internal static void Enable(Component c)
        {
            if (c.live || c.destroyed || !c.awake || !(c is Behaviour b) || !b.enabled || !c.go.activeInHierarchy) return;
            c.live = true;
            Call(c, "OnEnable");
        }

        internal static void Disable(Component c)
        {
            if (!c.live) return;
            c.live = false;
            // Disabling a behaviour ends its coroutines here, even when only enabled is set to
            // false, whereas Unity stops them when the object is deactivated but not when only the
            // behaviour is disabled.
            foreach (var r in routines) if (r.owner == c) r.done = true;
            Call(c, "OnDisable");
        }

        static List<GameObject> Tree(GameObject go, bool activeOnly)
        {
            var list = new List<GameObject> { go };
            foreach (Transform t in go.transform)
                if (!activeOnly || t.gameObject.self) list.AddRange(Tree(t.gameObject, activeOnly));
            return list;
        }

        internal static void Changed(GameObject go, bool was)
        {
            if (building != null || go.destroyed || go.activeInHierarchy == was) return;
            foreach (var o in Tree(go, true))
                foreach (var c in o.components.ToList())
                    if (was) Disable(c); else { Awake(c); Enable(c); }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                while (c.stack.Count > 0)
                {
                    if (!c.stack.Peek().MoveNext()) { c.stack.Pop(); continue; }
                    object y = c.stack.Peek().Current;
                    if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
                    c.wait = y;
                    c.at = frame;
                    if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
                    return;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
            c.done = true;
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || frame <= c.at) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time >= c.until;
                case WaitUntil u: return u.predicate();
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (var c in routines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) c.done = true;
                else if (Ready(c, endOfFrame)) Step(c);
            }
            routines.RemoveAll(c => c.done);
        }

        static IEnumerable<Component> Live() => objects.ToList().Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.ToList());

        /// <summary>One frame of 1/60 s game time.</summary>
        public static void Frame()
        {
            frame++;
            // Each frame advances game time by exactly one sixtieth of a second times timeScale,
            // whereas Unity measures real frame time.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            Contacts();
            foreach (var c in Live())
                if (c.live && !c.started) { c.started = true; Call(c, "Start"); }
            foreach (var c in Live())
                if (c.live && c.started) Call(c, "Update");
            foreach (var (at, act) in later.Where(l => l.at <= frame).ToList()) { later.Remove((at, act)); act(); }
            RunRoutines(false);
            RunRoutines(true);
            Flush();
            while (pending.Count > 0)
            {
                var (name, mode, unload) = pending[0];
                pending.RemoveAt(0);
                if (unload) Unload(o => o.scene == name);
                else Load(name, mode);
                Flush();
            }
        }

        /// <summary>
        /// Triggers are tested as circles in x and y, so two enabled colliders touch when their
        /// centres are closer than the sum of their radii. Only OnTriggerEnter is sent, once per
        /// new contact, with none of the OnTriggerStay or OnTriggerExit calls that Unity's physics
        /// makes.
        /// </summary>
        static void Contacts()
        {
            var colliders = Live().OfType<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(int, int)>();
            var hears = colliders.Select(c => c.go.components.Any(b => Method(b.GetType(), "OnTriggerEnter", 1) != null)).ToList();
            var at = colliders.Select(c => c.transform.position).ToList();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (!hears[i] && !hears[j]) continue;
                    float dx = at[i].x - at[j].x, dy = at[i].y - at[j].y, r = colliders[i].radius + colliders[j].radius;
                    if (dx * dx + dy * dy >= r * r) continue;
                    var key = (colliders[i].GetInstanceID(), colliders[j].GetInstanceID());
                    now.Add(key);
                    if (touching.Contains(key)) continue;
                    foreach (var b in colliders[i].go.components.ToList()) Call(b, "OnTriggerEnter", colliders[j]);
                    foreach (var b in colliders[j].go.components.ToList()) Call(b, "OnTriggerEnter", colliders[i]);
                }
            touching = now;
        }

        internal static void Flush()
        {
            while (doomed.Count > 0)
            {
                var o = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(o);
            }
            objects.RemoveAll(o => o.destroyed);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Component c)
            {
                // A Transform is silently kept here, whereas Unity refuses with an error message.
                if (c is Transform) return;
                Disable(c);
                if (c.awake) Call(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
                return;
            }
            var go = (GameObject)o;
            go.transform.Attach(null);
            var tree = Tree(go, false);
            foreach (var g in tree) foreach (var x in g.components.ToList()) Disable(x);
            foreach (var g in tree)
            {
                foreach (var x in g.components.ToList()) { if (x.awake) Call(x, "OnDestroy"); x.destroyed = true; }
                g.destroyed = true;
            }
        }

        static void Unload(Func<GameObject, bool> which)
        {
            foreach (var o in objects.ToList()) if (o.transform.parent is null && which(o)) DestroyNow(o);
            objects.RemoveAll(o => o.destroyed);
        }

        internal static void Queue(string name, LoadSceneMode mode, bool unload)
        {
            if (!unload && !scenes.ContainsKey(name))
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            else
                pending.Add((name, mode, unload));
        }

        /// <summary>Builds a scene at once (the player's start uses it for the first scene).</summary>
        public static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                Unload(o => !o.keep);
                activeScene = name;
            }
            building = name;
            try { scenes[name](); }
            finally { building = null; }
            var woken = objects.Where(o => o.scene == name && o.activeInHierarchy).SelectMany(o => o.components).ToList();
            foreach (var c in woken) Awake(c);
            foreach (var c in woken) Enable(c);
            SceneManager.Loaded(new Scene(name), mode);
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject Copy(GameObject src, Transform p)
            {
                var dst = new GameObject(src.name) { tag = src.tag, self = src.self };
                var (s, d) = ((RectTransform)src.transform, (RectTransform)dst.transform);
                d.localPosition = s.localPosition; d.localEulerAngles = s.localEulerAngles; d.localScale = s.localScale;
                d.anchoredPosition = s.anchoredPosition; d.sizeDelta = s.sizeDelta; d.anchorMin = s.anchorMin; d.anchorMax = s.anchorMax;
                d.Attach(p);
                map[src] = dst;
                map[s] = d;
                foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
                {
                    var n = (Component)c.Copy();
                    n.awake = n.started = n.live = false;
                    map[c] = Attach(dst, n);
                }
                foreach (Transform child in src.transform) Copy(child.gameObject, d);
                return dst;
            }
            var root = Copy(original, parent);
            root.name = original.name + "(Clone)";
            foreach (var n in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var t = n.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(n, Remap(f.GetValue(n), map));
            Changed(root, false);
            return root;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o when map.TryGetValue(o, out var m): return m;
                case UnityEvent e: return e.Remap(d => Remap(d, map));
                case Delegate d when d.Target is Object t && map.TryGetValue(t, out var m): return Delegate.CreateDelegate(d.GetType(), m, d.Method);
                case Array a:
                    var copy = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var fresh = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var x in list) fresh.Add(Remap(x, map));
                    return fresh;
                default: return value;
            }
        }
    }
}
