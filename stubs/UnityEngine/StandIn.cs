// Stand-in for the Unity engine's player loop: the host's handle (register scenes and resources, make
// prefabs, start, run frames on simulated time, set the input, reset), messages, coroutines, invokes,
// Instantiate, Destroy, scene loading and a plain box physics. Unity isn't here and isn't rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator e; public object wait; public int frame; public double until; }
        internal class Invocation { public MonoBehaviour owner; public string method; public double next; public float rate; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static Scene activeScene;
        static Dictionary<int, KeyValuePair<string, Action>> _scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static Dictionary<string, Object> _resources = new Dictionary<string, Object>();
        static Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        static HashSet<long> _touching = new HashSet<long>();
        static List<GameObject> _building;
        static int? _pendingLoad;

        public static bool Mouse;
        public static Touch[] Touches = new Touch[0];
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => g).ToList(); } }

        public static void RegisterScene(int index, string name, Action build) { _scenes[index] = new KeyValuePair<string, Action>(name, build); }
        public static void Resource(string path, Object asset) { _resources[path] = asset; }
        internal static Object Load(string path) { Object o; return _resources.TryGetValue(path, out o) ? o : null; }

        public static GameObject Prefab(string name, Transform parent = null, params Type[] components)
        {
            var g = new GameObject(name, true, components.Contains(typeof(RectTransform)));
            if (parent != null) g.transform.SetParent(parent, false);
            foreach (var t in components.Where(t => t != typeof(RectTransform))) g.AddComponent(t);
            return g;
        }

        public static T Asset<T>(string name) where T : Object
        {
            var a = (T)Activator.CreateInstance(typeof(T), true);
            a.name = name;
            return a;
        }

        /// <summary>Runs the BeforeSceneLoad methods, builds scene 0, then runs the other load methods.</summary>
        public static void Start()
        {
            var methods = typeof(StandIn).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Select(m => new { m, a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() }).Where(x => x.a != null).ToList();
            foreach (var x in methods.Where(x => x.a.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)) Guard(() => x.m.Invoke(null, null));
            LoadNow(0);
            // Every load type other than BeforeSceneLoad runs after scene 0 is built, though Unity
            // runs SubsystemRegistration and AfterAssembliesLoaded before the first scene loads.
            foreach (var x in methods.Where(x => x.a.loadType != RuntimeInitializeLoadType.BeforeSceneLoad)) Guard(() => x.m.Invoke(null, null));
        }

        public static void Run(float seconds)
        {
            // Each frame adds a fixed 0.02 seconds of unscaled time, so Run(1) runs 50 frames,
            // unlike Unity, whose frame time varies.
            for (int i = 0, n = (int)Math.Round(seconds / 0.02f); i < n; i++) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = 0.02f;
            Time.unscaledTimeD += 0.02;
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.timeD += Time.deltaTime;
            RunStarts();
            // FixedUpdate runs exactly once per frame, even when timeScale is 0, unlike Unity,
            // which runs it zero or more times per frame by the fixed timestep and not at all
            // while time is stopped.
            Pass("FixedUpdate");
            Physics.Step();
            RunStarts();
            Pass("Update");
            foreach (var i in invokes.ToList())
            {
                if (!i.owner) invokes.Remove(i);
                else if (Time.timeD >= i.next - 1e-6)
                {
                    i.next += i.rate;
                    Send(i.owner, i.method);
                }
            }
            RunRoutines(false);
            Pass("LateUpdate");
            RunRoutines(true);
            Flush();
            if (_pendingLoad.HasValue)
            {
                int index = _pendingLoad.Value;
                _pendingLoad = null;
                LoadNow(index);
            }
        }

        static void Flush()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList();
                destroyQueue.Clear();
                list.ForEach(DestroyNow);
            }
        }

        public static void Reset()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            destroyQueue.Clear();
            routines.Clear();
            invokes.Clear();
            _scenes.Clear();
            _resources.Clear();
            _touching.Clear();
            _pendingLoad = null;
            _building = null;
            activeScene = new Scene();
            PlayerPrefs.DeleteAll();
            Application.Clear();
            SceneManager.Clear();
            Time.timeScale = 1;
            Time.timeD = Time.unscaledTimeD = 0;
            Time.frameCount = 0;
            Mouse = false;
            Touches = new Touch[0];
        }

        /// <summary>Prints an exception thrown by a script and raises it as a LogType.Exception message.</summary>
        public static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            Application.Raise(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception);
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Report(e); }
        }

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            if (_building != null) _building.Add(g);
        }

        internal static void LoadScene(int index) { _pendingLoad = index; }

        static void LoadNow(int index)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyTree(g);
            // An index never registered throws KeyNotFoundException here, while Unity logs an
            // error and loads nothing.
            var scene = _scenes[index];
            activeScene = new Scene(scene.Key, index);
            _building = new List<GameObject>();
            Guard(scene.Value);
            var built = _building;
            _building = null;
            WakeAll(built);
            Flush();
            SceneManager.Loaded(activeScene);
        }

        internal static bool Live(GameObject g) { return !g.prefab && _building == null && !g.destroyed; }

        static void WakeAll(IEnumerable<GameObject> list)
        {
            foreach (var g in list.ToList())
                if (g && g.activeInHierarchy)
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Wake(b);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && b) Send(b, "OnEnable");
        }

        internal static void Activation(GameObject g, bool on)
        {
            if (!Live(g)) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (on) Wake(b);
                else if (b.awoken && b.enabled)
                {
                    Send(b, "OnDisable");
                    routines.RemoveAll(r => r.owner == b);
                }
            }
            foreach (var c in g.transform.children.ToList())
                if (c.gameObject.active) Activation(c.gameObject, on);
        }

        static void RunStarts()
        {
            foreach (var b in Behaviours())
            {
                if (b.started || !b.awoken) continue;
                b.started = true;
                var r = Send(b, "Start") as IEnumerator;
                if (r != null) StartCoroutine(b, r);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var g in objects.ToList())
                if (g && g.activeInHierarchy)
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                        if (b && b.enabled && g.activeInHierarchy) yield return b;
        }

        static void Pass(string message)
        {
            foreach (var b in Behaviours())
                if (b.started) Send(b, message);
        }

        /// <summary>Calls a message by name, private ones and those of base classes too.</summary>
        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            var type = b.GetType();
            var key = type.FullName + "." + message;
            MethodInfo m;
            if (!_methods.TryGetValue(key, out m))
            {
                for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == message).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                _methods[key] = m;
            }
            if (m == null) return null;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == args.Length ? args : null);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
        {
            var r = new Routine { owner = owner, e = e };
            if (Step(r)) routines.Add(r);
            return new Coroutine();
        }

        static bool Step(Routine r)
        {
            try
            {
                if (!r.e.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Report(e);
                return false;
            }
            r.frame = Time.frameCount;
            r.wait = r.e.Current;
            if (r.wait is WaitForSeconds) r.until = Time.timeD + ((WaitForSeconds)r.wait).seconds;
            if (r.wait is WaitForSecondsRealtime) r.until = Time.unscaledTimeD + ((WaitForSecondsRealtime)r.wait).seconds;
            return true;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r)) continue;
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                    continue;
                }
                // Any yielded value other than the wait types checked here, including the
                // Coroutine returned by StartCoroutine, resumes on the next frame, whereas Unity
                // waits for a yielded coroutine to finish.
                bool ready = endOfFrame ? r.wait is WaitForEndOfFrame
                    : r.wait is WaitForSeconds ? Time.timeD >= r.until - 1e-6
                    : r.wait is WaitForSecondsRealtime ? Time.unscaledTimeD >= r.until - 1e-6
                    : !(r.wait is WaitForEndOfFrame) && r.frame < Time.frameCount;
                if (ready && !Step(r)) routines.Remove(r);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var g = o as GameObject;
            if (g != null)
            {
                DestroyTree(g);
                return;
            }
            var c = (Component)o;
            if (c is Transform) return;
            Unload(c);
            c.gameObject.components.Remove(c);
        }

        static void DestroyTree(GameObject g)
        {
            foreach (var c in g.components.ToList()) Unload(c);
            foreach (var t in g.transform.children.ToList()) DestroyTree(t.gameObject);
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            g.destroyed = true;
            objects.Remove(g);
        }

        static void Unload(Component c)
        {
            var b = c as MonoBehaviour;
            if (b != null && b.awoken && !c.gameObject.prefab)
            {
                if (b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            c.destroyed = true;
            routines.RemoveAll(r => r.owner == c);
            invokes.RemoveAll(i => i.owner == c);
        }

        /// <summary>
        /// Copies a hierarchy with its components; public and [SerializeField] fields are copied, and
        /// references into the copied hierarchy point at the copies. The copy's Awake and OnEnable run at once.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var created = new List<GameObject>();
            var copy = CopyTree(source, map, created);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (var t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                        object v = f.GetValue(pair.Key);
                        // A field whose type is a [Serializable] class from this assembly is
                        // copied by reference, so original and clone share one instance, whereas
                        // Unity's Instantiate gives the clone its own copy.
                        if (Copyable(f.FieldType, v)) f.SetValue(pair.Value, Remap(v, map));
                    }
            if (_building == null) WakeAll(created);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static bool Copyable(Type type, object v)
        {
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || v is IList
                || (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(StandIn).Assembly && !typeof(UnityEventBase).IsAssignableFrom(type));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            var o = v as Object;
            if (o is object) return map.TryGetValue(o, out var r) ? r : o;
            var list = v as IList;
            if (list == null) return v;
            var copy = v is Array ? (IList)((Array)v).Clone() : (IList)Activator.CreateInstance(v.GetType());
            for (int i = 0; i < list.Count; i++)
                if (v is Array) copy[i] = Remap(list[i], map); else copy.Add(Remap(list[i], map));
            return copy;
        }

        static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var g = new GameObject(s.name, false, s.transform is RectTransform);
            created.Add(g);
            g.tag = s.tag;
            g.active = s.active;
            g.transform.localPosition = s.transform.localPosition;
            g.transform.localRotation = s.transform.localRotation;
            g.transform.localScale = s.transform.localScale;
            if (s.transform is RectTransform) ((RectTransform)g.transform).sizeDelta = ((RectTransform)s.transform).sizeDelta;
            map[s] = g;
            map[s.transform] = g.transform;
            foreach (var c in s.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var child in s.transform.children)
            {
                var cg = CopyTree(child.gameObject, map, created);
                cg.transform._parent = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        internal static List<BoxCollider> Colliders()
        {
            return objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c && c.enabled).ToList();
        }

        /// <summary>Sends the enter messages for the collider pairs that start to overlap this frame.</summary>
        internal static void Touch(List<BoxCollider> cols)
        {
            // Only enter messages are sent, never Stay or Exit, and any two enabled box colliders
            // under different roots pair with no Rigidbody, unlike Unity, whose collision and
            // trigger messages need a Rigidbody on one side.
            var boxes = cols.Select(c => c.bounds).ToList();
            var roots = cols.Select(c => Root(c.transform)).ToList();
            var now = new HashSet<long>();
            var enter = new List<KeyValuePair<BoxCollider, BoxCollider>>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (roots[i] == roots[j] || !boxes[i].Intersects(boxes[j])) continue;
                    long key = Math.Min(cols[i].id, cols[j].id) * 100000000L + Math.Max(cols[i].id, cols[j].id);
                    now.Add(key);
                    if (!_touching.Contains(key)) enter.Add(new KeyValuePair<BoxCollider, BoxCollider>(cols[i], cols[j]));
                }
            _touching = now;
            foreach (var p in enter)
            {
                bool trigger = p.Key.isTrigger || p.Value.isTrigger;
                Notify(p.Key, p.Value, trigger);
                Notify(p.Value, p.Key, trigger);
            }
        }

        static void Notify(BoxCollider self, BoxCollider other, bool trigger)
        {
            if (!self || !self.gameObject.activeInHierarchy) return;
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
                if (trigger) Send(b, "OnTriggerEnter", other);
                else Send(b, "OnCollisionEnter", new Collision(other));
        }

        static Transform Root(Transform t)
        {
            while (t.parent != null) t = t.parent;
            return t;
        }
    }
}
