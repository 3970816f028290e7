// Stand-in for the Unity engine's services and plain components (time, random, log, prefs, input,
// physics queries, colliders, renderer bounds, animator, audio, particles, camera, resources, attributes):
// the members the game's scripts call, doing what the scripts rely on; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledTimeD;
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// This stub fixes the value at Unity's default of 0.02, and unlike Unity it cannot be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get { return (float)timeD; } }
        public static int frameCount { get; internal set; }
    }

    public static class Random
    {
        static System.Random _rng = new System.Random();
        public static void InitState(int seed) { _rng = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : _rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (max - min) * (float)_rng.NextDouble(); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// Here isEditor is always false and version is a fixed string, while Unity reports the
        /// real editor state and the project's version.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static string version { get { return "1.0"; } }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            var handlers = logMessageReceived;
            if (handlers == null) return;
            foreach (LogCallback h in handlers.GetInvocationList())
            {
                try { h(condition, stackTrace, type); }
                catch (Exception e) { Console.WriteLine(e); }
            }
        }

        internal static void Clear() { logMessageReceived = null; }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }

        static void Write(object message, LogType type)
        {
            Console.WriteLine(message);
            Application.Raise(message + "", Environment.StackTrace, type);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory here and are lost when the process ends, while Unity's
        /// PlayerPrefs keep them between runs.
        /// </summary>
        static Dictionary<string, object> _values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return _values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { _values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return _values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { _values[key] = value; }
        public static void DeleteAll() { _values.Clear(); }
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        /// <summary>
        /// Only button 0 can read as held in this stub, while Unity reports every mouse button.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && StandIn.Mouse; }
        public static Touch[] touches { get { return StandIn.Touches; } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        internal static void Step() { StandIn.Touch(StandIn.Colliders()); }

        /// <summary>The nearest enabled box that the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (var c in StandIn.Colliders())
            {
                Bounds b = c.bounds;
                Vector3 min = b.min, max = b.max;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                // Because near starts at 0, a ray whose origin is inside a box hits it at distance
                // 0, while Unity's Raycast does not detect colliders that contain the ray's
                // origin.
                float near = 0, far = float.MaxValue;
                bool miss = false;
                for (int a = 0; a < 3 && !miss; a++)
                {
                    if (Math.Abs(d[a]) < 1e-6f) { miss = o[a] < lo[a] || o[a] > hi[a]; continue; }
                    float t1 = (lo[a] - o[a]) / d[a], t2 = (hi[a] - o[a]) / d[a];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (!miss && near < hit.distance) hit = new RaycastHit { distance = near, collider = c };
            }
            return hit.collider != null;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            var corners = new List<Vector3>();
            for (int i = 0; i < 8; i++)
                corners.Add(t.TransformPoint(center + Vector3.Scale(size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
            var min = new Vector3(corners.Min(c => c.x), corners.Min(c => c.y), corners.Min(c => c.z));
            var max = new Vector3(corners.Max(c => c.x), corners.Max(c => c.y), corners.Max(c => c.z));
            return new Bounds((min + max) / 2, max - min);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public Bounds bounds { get { return WorldBox(transform, center, size); } }
    }

    public class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Renderer : Component
    {
        public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
        public Bounds bounds { get { return Collider.WorldBox(transform, localBounds.center, localBounds.size); } }
    }

    public class Animator : Behaviour
    {
        Dictionary<int, object> _parameters = new Dictionary<int, object>();
        float _normalizedTime;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        /// <summary>
        /// Parameters are only stored here and drive no animation, unlike Unity's Animator.
        /// </summary>
        public void SetBool(int id, bool value) { _parameters[id] = value; }
        public void SetFloat(int id, float value) { _parameters[id] = value; }
        public void ForceStateNormalizedTime(float time) { _normalizedTime = time; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Once Play is called, isPlaying stays true here, while in Unity it turns false when the
        /// clip ends or is stopped.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return StandIn.objects.Where(g => g && g.activeInHierarchy && g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
        }

        /// <summary>
        /// This stub ignores the screen point: the ray always starts at the camera and runs along
        /// its forward axis, while Unity aims the ray through that point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return StandIn.Load(path); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return StandIn.Asset<T>(typeof(T).Name); }
    }

    public class Sprite : Object
    {
        protected Sprite() { }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { internal Coroutine() { } }
    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute() { }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
        public RuntimeInitializeLoadType loadType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
