// Stand-in for the Unity engine (namespace UnityEngine), which can't be had here. It is not Unity:
// it holds the members the game's scripts call, behaving as they rely on, and Engine, through
// which a host builds scenes, runs frames and ends the run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in GameObject.all)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static GameObject Instantiate(GameObject original) => original.Clone(null);

        /// <summary>
        /// This stub's Destroy takes only a GameObject, so passing a component throws on the cast,
        /// unlike Unity, which removes just that component. The object goes at the end of a frame
        /// once t seconds of host time have passed.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((Engine.time + t, (GameObject)obj));
        internal object Copy() => MemberwiseClone();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            all.Add(this);
        }

        /// <summary>
        /// The Transform is not among components, so GetComponent&lt;Transform&gt;() gives null in
        /// this stub, unlike Unity, which returns the object's transform.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            // While a scene is being built, a new behaviour gets no Awake or OnEnable here;
            // Engine.Wake sends them after the builder. Unity sends them from AddComponent on an
            // active object.
            if (!Engine.loading && activeInHierarchy && c is MonoBehaviour b) Engine.Enable(b);
            return c;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!Engine.loading && was != activeInHierarchy) Engine.Propagate(this, !was);
        }

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(parent == null ? name + "(Clone)" : name) { activeSelf = activeSelf };
            copy.transform.position = transform.position;
            copy.transform.parent = parent;
            foreach (Component c in components)
            {
                // Components are shallow copies, so a field that points into the original's
                // hierarchy still points there in the copy. Unity instead redirects it to the
                // matching object of the clone.
                var cc = (Component)c.Copy();
                cc.gameObject = copy;
                copy.components.Add(cc);
                if (cc is MonoBehaviour b) b.awoken = b.running = b.started = false;
            }
            foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
            if (parent == null && copy.activeInHierarchy) Engine.Propagate(copy, true);
            return copy;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;
        public Vector3 position;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform parent
        {
            get => _parent;
            set
            {
                bool was = gameObject.activeInHierarchy;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                if (!Engine.loading && was != gameObject.activeInHierarchy) Engine.Propagate(gameObject, !was);
            }
        }
        public void SetParent(Transform p) => parent = p;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, running, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
        public void Invoke(string methodName, float time) => Engine.invokes.Add((Engine.time + time, this, methodName));
        public static void print(object message) => Debug.Log(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    /// <summary>A picture; the host makes blank placeholders, known by name and size.</summary>
    public class Sprite : Object
    {
        public Rect rect;
        public Sprite(string name, float width, float height) { this.name = name; rect = new Rect(0f, 0f, width, height); }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit()
        {
            foreach (MonoBehaviour b in Engine.Behaviours()) if (b.running) Engine.Send(b, "OnApplicationQuit");
            Engine.quit = true;
        }
    }

    /// <summary>
    /// Saved values in a file, written on each Set. The file is the environment variable
    /// PLAYERPREFS_FILE, else playerprefs.txt in the working folder.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;
        private static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

        private static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, string>();
                    if (File.Exists(Path))
                        foreach (string line in File.ReadAllLines(Path))
                        {
                            int tab = line.IndexOf('\t');
                            prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                }
                return prefs;
            }
        }

        private static void Set(string key, string value)
        {
            Prefs[key] = value;
            var lines = new List<string>();
            foreach (var kv in prefs) lines.Add(kv.Key + "\t" + kv.Value);
            // Every Set rewrites the whole file at once, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or quitting.
            File.WriteAllLines(Path, lines);
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => HasKey(key) ? int.Parse(prefs[key], CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => HasKey(key) ? float.Parse(prefs[key], CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => HasKey(key) ? prefs[key] : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
        public static void DeleteAll()
        {
            Prefs.Clear();
            File.Delete(Path);
        }
    }

    /// <summary>
    /// The host's side of the stand-in: scene building, the frame loop in host time, and the
    /// messages that Unity sends to behaviours.
    /// </summary>
    public static class Engine
    {
        public const float frameTime = 0.125f;
        public static double time;
        public static bool quit;
        internal static bool loading;
        internal static readonly List<(double at, GameObject obj)> destroys = new List<(double, GameObject)>();
        internal static readonly List<(double at, MonoBehaviour owner, string method)> invokes = new List<(double, MonoBehaviour, string)>();
        private static readonly List<(double at, MonoBehaviour owner, IEnumerator routine)> routines = new List<(double, MonoBehaviour, IEnumerator)>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;

        public static IReadOnlyList<GameObject> objects => GameObject.all;
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Sends Awake and OnEnable to every active behaviour that has not had them yet.</summary>
        public static void Wake()
        {
            loading = false;
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.transform.parent == null && go.activeSelf) Propagate(go, true);
        }

        /// <summary>One frame: a pending scene load, Start, Update, coroutines, Invoke, Destroy.</summary>
        public static void Frame()
        {
            if (pendingScene != null) Load();
            time += frameTime;
            foreach (MonoBehaviour b in Behaviours())
                if (b.running && !b.started) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in Behaviours())
                if (b.running && b.started && !b.destroyed) Send(b, "Update");
            foreach (var r in routines.ToArray())
                if (r.at <= time && routines.Remove(r) && r.owner.running) Step(r.owner, r.routine);
            foreach (var i in invokes.ToArray())
                if (i.at <= time && invokes.Remove(i) && !i.owner.destroyed) Send(i.owner, i.method);
            foreach (var d in destroys.ToArray())
                if (d.at <= time && destroys.Remove(d)) DestroyNow(d.obj);
        }

        /// <summary>Runs frames until the given seconds of host time have passed.</summary>
        public static void Run(float seconds)
        {
            double end = time + seconds;
            while (time + frameTime / 2 < end && !quit) Frame();
        }

        private static void Load()
        {
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.transform.parent == null) DestroyNow(go);
            loading = true;
            scenes[pendingScene]();
            pendingScene = null;
            Wake();
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Propagate(go, false);
            foreach (MonoBehaviour b in Of(go))
                if (b.awoken) Send(b, "OnDestroy");
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            go.transform.parent?.children.Remove(go.transform);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            GameObject.all.Remove(go);
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.all.ToArray()) list.AddRange(Of(go));
            return list;
        }

        private static List<MonoBehaviour> Of(GameObject go)
        {
            var list = new List<MonoBehaviour>();
            foreach (Component c in go.components)
                if (c is MonoBehaviour b) list.Add(b);
            return list;
        }

        internal static void Propagate(GameObject go, bool on)
        {
            foreach (MonoBehaviour b in Of(go))
            {
                if (on && !b.running) Enable(b);
                else if (!on && b.running)
                {
                    b.running = false;
                    routines.RemoveAll(r => r.owner == (object)b);
                    Send(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Propagate(child.gameObject, on);
        }

        internal static void Enable(MonoBehaviour b)
        {
            b.running = true;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            Send(b, "OnEnable");
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            // Only WaitForSeconds delays a routine here. Any other yielded value, a nested
            // IEnumerator included, resumes at the next frame, unlike Unity, which waits for a
            // nested one to finish.
            if (routine.MoveNext())
                routines.Add((routine.Current is WaitForSeconds w ? time + w.seconds : time, owner, routine));
        }

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static void Send(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { m?.Invoke(b, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}
