// Stand-in for the Unity engine (UnityEngine): objects, transforms, components, the frame loop,
// PlayerPrefs kept in a text file, and Resources backed by the prefabs that Scene.cs builds.
// Only the members that src/, the start and the tests call. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color Lerp(Color x, Color y, float t) =>
            new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##},{1:0.##},{2:0.##},{3:0.##})", r, g, b, a);
    }

    public struct Rect
    {
        public float width, height;
        public Rect(float width, float height) { this.width = width; this.height = height; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + rng.Next(0, 1000001) / 1000000f * (max - min);
    }

    public static class Debug
    {
        public static TextWriter output = Console.Out;
        public static void Log(object m) { output.WriteLine(m); }
        public static void LogWarning(object m) { output.WriteLine("warning: " + m); }
        public static void LogError(object m) { output.WriteLine("error: " + m); }
    }

    public class HideInInspector : Attribute { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Object
    {
        string name_;
        internal bool destroyed;
        public virtual string name { get { return name_; } set { name_ = value; } }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        /// <summary>
        /// Only a GameObject is copied here, and any other object, a component included, comes back
        /// as the same object; Unity's Instantiate copies it, a component together with its whole
        /// GameObject.
        /// </summary>
        public static Object Instantiate(Object original) =>
            original is GameObject go ? go.Clone(null) : original;

        // Takes effect at the end of the frame, as in Unity.
        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject go) go.Kill();
            else if (obj is Component c && c) { c.gameObject.components.Remove(c); c.destroyed = true; }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf_ = true, prefab;
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub; in Unity, new GameObject(name) gets
            // a plain Transform.
            transform = AddComponent<RectTransform>();
            Engine.roots.Add(this);
        }

        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy =>
            !destroyed && !prefab && activeSelf_ && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here; Unity's SetActive also calls OnEnable or OnDisable on the
        /// object's behaviours, and Awake on first activation.
        /// </summary>
        public void SetActive(bool value) { activeSelf_ = value; }

        public T GetComponent<T>() where T : class
        {
            foreach (var c in components) if (c is T t) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is called here; Unity's AddComponent calls Awake on a new
            // MonoBehaviour at once when its object is active.
            var c = new T();
            Attach(c);
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !prefab) Engine.behaviours.Add(mb);
        }

        // Active objects only, by name, depth first from the roots in order.
        public static GameObject Find(string name)
        {
            // A name containing '/' is matched as one whole name here; Unity's GameObject.Find
            // treats it as a path through the hierarchy.
            foreach (var r in Engine.roots.ToArray())
            {
                var f = FindIn(r.transform, name);
                if (f != null) return f;
            }
            return null;
        }

        static GameObject FindIn(Transform t, string name)
        {
            if (!t.gameObject.activeInHierarchy) return null;
            if (t.name == name) return t.gameObject;
            foreach (var c in t.children)
            {
                var f = FindIn(c, name);
                if (f != null) return f;
            }
            return null;
        }

        // Copies the object with its children and components (field values copied).
        internal GameObject Clone(Transform parent)
        {
            var go = (GameObject)MemberwiseClone();
            if (parent is null) go.name = name + "(Clone)";
            go.prefab = false;
            go.components = new List<Component>();
            foreach (var c in components)
            {
                var copy = c.Copy();
                if (c is Transform) go.transform = (Transform)copy;
                go.Attach(copy);
            }
            if (parent is null) Engine.roots.Add(go);
            else go.transform.parent = parent;
            foreach (var child in transform.children) go.transform.children.Add(child.gameObject.Clone(go.transform).transform);
            return go;
        }

        internal void Kill()
        {
            if (destroyed) return;
            foreach (var c in transform.children.ToArray()) c.gameObject.Kill();
            if (transform.parent is null) Engine.roots.Remove(this);
            else transform.parent.children.Remove(transform);
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.Step(co);
            return co;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal bool done;
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; internal set; }
        public Vector3 localPosition, localScale = Vector3.one;

        internal override Component Copy()
        {
            var t = (Transform)base.Copy();
            t.children = new List<Transform>();
            t.parent = null;
            return t;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// The local position and scale are kept, so the world position changes with the new
        /// parent; Unity's one-argument SetParent keeps the world position and adjusts the local
        /// values instead.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parent is null) Engine.roots.Remove(gameObject);
            else parent.children.Remove(this);
            parent = newParent;
            if (newParent is null) Engine.roots.Add(gameObject);
            else newParent.children.Add(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (parent is null) return;
            parent.children.Remove(this);
            parent.children.Insert(Math.Min(index, parent.children.Count), this);
        }

        // A path of child names, inactive children included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t is null) return null;
            }
            return t;
        }

        public Vector3 lossyScale => parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get { return parent is null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent is null) { localPosition = value; return; }
                var s = parent.lossyScale;
                var d = value - parent.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The camera is ignored, the screen point is read as a world position, and true is always
        /// returned; Unity projects the point through cam and returns false when it misses the
        /// rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var s = rect.lossyScale;
            var d = (Vector3)screenPoint - rect.position;
            localPoint = new Vector2(d.x / s.x, d.y / s.y);
            return true;
        }
    }

    public class Camera : Behaviour { }
    public class Collider : Component { }
    public class Collision { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Animator : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public AudioClip clip;
        public int plays; // how many times Play was called: sound is not rendered here
        public void Play() { plays++; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> items = new Dictionary<string, Object>();
        public static Object Load(string path) => items.TryGetValue(path, out var o) ? o : null;
        /// <summary>
        /// The type is ignored here, and whatever object is stored under the path comes back;
        /// Unity's Resources.Load returns only an asset of the given type.
        /// </summary>
        public static Object Load(string path, Type type) => Load(path);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        static T Get<T>(string key, T def) => values.TryGetValue(key, out var v) && v is T t ? t : def;
        public static int GetInt(string key, int def = 0) => Get(key, def);
        public static float GetFloat(string key, float def = 0) => Get(key, def);
        public static string GetString(string key, string def = "") => Get(key, def);
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }

        // One key a line: "int money=5000", "float food=0.6", "string eat_time0=12/14/2026 11:00:00".
        public static void Load(string file)
        {
            values.Clear();
            if (!File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file))
            {
                int sp = line.IndexOf(' '), eq = line.IndexOf('=');
                if (sp < 0 || eq < sp) continue;
                string kind = line.Substring(0, sp), key = line.Substring(sp + 1, eq - sp - 1), v = line.Substring(eq + 1);
                if (kind == "int") values[key] = int.Parse(v, inv);
                else if (kind == "float") values[key] = float.Parse(v, inv);
                else values[key] = v;
            }
        }

        public static void Save(string file)
        {
            File.WriteAllLines(file, values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p =>
                (p.Value is int ? "int " : p.Value is float ? "float " : "string ") + p.Key + "=" + Convert.ToString(p.Value, inv)));
        }
    }

    // The host's frame loop: one frame is one fixed step of 0.02 s of game time. Each frame:
    // Start for behaviours not yet started, FixedUpdate, Update, coroutines, tweens, layout,
    // then the objects destroyed during the frame.
    public static class Engine
    {
        public const float frame = 0.02f;
        public static double time;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static event Action lateUpdate;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset()
        {
            time = 0;
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
            lateUpdate = null;
            Resources.items.Clear();
            DG.Tweening.Core.TweenManager.tweens.Clear();
        }

        public static void Register(Action late) { lateUpdate += late; }

        static void Call(MonoBehaviour b, string name)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            m?.Invoke(b, null);
        }

        static bool Live(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>
        /// Each frame here calls FixedUpdate and Update exactly once. Unity calls FixedUpdate as
        /// many times as fixed steps fit into the real frame time, and it also calls Awake,
        /// OnEnable and LateUpdate, which this loop never calls.
        /// </summary>
        public static void Frame()
        {
            time += frame;
            behaviours.RemoveAll(b => b.destroyed);
            var now = behaviours.ToArray();
            foreach (var b in now) if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
            foreach (var b in now) if (b.started && Live(b)) Call(b, "FixedUpdate");
            foreach (var b in now) if (b.started && Live(b)) Call(b, "Update");
            foreach (var co in coroutines.ToArray())
                if (!co.done && time >= co.resumeAt - 1e-6) Step(co);
            coroutines.RemoveAll(c => c.done);
            DG.Tweening.Core.TweenManager.Update(frame);
            lateUpdate?.Invoke();
            var dead = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var o in dead) Object.DestroyImmediate(o);
        }

        public static void Run(double seconds)
        {
            for (long n = (long)Math.Round(seconds / frame); n > 0; n--) Frame();
        }

        internal static void Step(Coroutine co)
        {
            if (!co.owner || !co.owner.gameObject.activeInHierarchy || !co.routine.MoveNext()) { co.done = true; return; }
            // Any yield other than WaitForSeconds waits one frame here; in Unity, yielding a
            // Coroutine or an IEnumerator waits until that routine finishes.
            co.resumeAt = time + (co.routine.Current is WaitForSeconds w ? w.seconds : frame);
            if (!coroutines.Contains(co)) coroutines.Add(co);
        }
    }
}
