// Stand-in for the Unity engine (UnityEngine): objects, components, their callbacks, Instantiate,
// Resources, Debug, Time and Random, run frame by frame by Engine, the host's side. It leaves out
// everything Unity draws or plays: nothing is rendered, and what would be shown or heard is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null);
        /// <summary>
        /// The rotation is ignored here, since these transforms never rotate; Unity applies it to
        /// the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, position);

        /// <summary>
        /// Copies the hierarchy with every public field of every component; references into the
        /// copied hierarchy point at the copies. Callbacks run once the copy is in place.
        /// </summary>
        static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original as GameObject ?? ((Component)(Object)original).gameObject, map);
            // Only public fields are copied; Unity also copies private fields marked
            // [SerializeField], which are left at their defaults here.
            foreach (var pair in map.Where(p => p.Key is Component))
                foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(pair.Value, Map(field.GetValue(pair.Key), field.FieldType, map));
            copy.name += "(Clone)";
            copy.transform.SetParentRaw(parent);
            if (position is Vector3 p)
                copy.transform.position = p;
            foreach (var go in copy.Subtree())
                go.building = false;
            copy.Refresh();
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { layer = source.layer, tag = source.tag };
            go.building = true;
            go.activeSelf = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var component in source.components.Where(c => c is not Transform))
                map[component] = go.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            foreach (Transform child in source.transform)
                Copy(child.gameObject, map).transform.SetParentRaw(go.transform);
            return go;
        }

        // As Unity's serializer does, null strings, lists and events come out empty.
        static object Map(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is IList list)
            {
                var copies = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                    copies.Add(Map(item, typeof(object), map));
                return copies;
            }
            if (value == null && type == typeof(string))
                return "";
            if (value == null && (typeof(IList).IsAssignableFrom(type) || type == typeof(Events.UnityEvent)))
                return Activator.CreateInstance(type);
            return value;
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
                Engine.doomed.Add(obj);
        }

        /// <summary>
        /// Unlike Unity, this runs no OnDisable or OnDestroy: the object and its components are
        /// only marked destroyed and unlinked.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject go && go != null)
                go.Remove();
            else if (obj is Component c && c != null)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new();
        internal readonly List<Component> components = new();
        // asset: a prefab handed to Resources; building: a copy not yet in place; kept: DontDestroyOnLoad.
        internal bool asset, building, kept;
        public Transform transform { get; }
        public int layer;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            all.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }

        public GameObject gameObject => this;

        public bool activeInHierarchy => !destroyed && !asset && !building && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unlike Unity, deactivating runs no OnDisable here; Refresh only clears the behaviours'
        /// live flag, and OnEnable runs again on reactivation.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            Refresh();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = Attach((Component)Activator.CreateInstance(type, true));
            Refresh();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.TryGetComponent<T>(out var component))
                    return component;
            return default;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

        internal Component Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            return component;
        }

        internal IEnumerable<GameObject> Subtree() => new[] { this }.Concat(transform.children.ToArray().SelectMany(c => c.gameObject.Subtree()));

        /// <summary>
        /// Runs Awake (once) and OnEnable for the behaviours that are now active in the hierarchy,
        /// and notes the ones that no longer are.
        /// </summary>
        internal void Refresh()
        {
            foreach (var go in Subtree())
                foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!go.activeInHierarchy)
                    {
                        b.live = false;
                        continue;
                    }
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Engine.Call(b, "Awake");
                    }
                    if (!b.live && b.enabled && go.activeInHierarchy)
                    {
                        b.live = true;
                        Engine.Call(b, "OnEnable");
                    }
                }
        }

        internal void Remove()
        {
            transform.SetParentRaw(null);
            foreach (var go in Subtree())
            {
                go.destroyed = true;
                all.Remove(go);
                go.components.ForEach(c => c.destroyed = true);
            }
        }

        internal void MakeAsset()
        {
            asset = true;
            activeSelf = true;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag => owner.tag;
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => owner.TryGetComponent(out component);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public bool CompareTag(string tag) => owner.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field: setting it runs no OnEnable or OnDisable, as it would in Unity,
        /// and a behaviour switched back on gets OnEnable only at a later Refresh.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    /// <summary>
    /// Position and scale; nothing here rotates. World values go through the parents' position and
    /// scale.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        internal Vector3 lossyScale => parent == null ? localScale : Times(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Times(parent.lossyScale, localPosition);
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 offset = value - parent.position, scale = parent.lossyScale;
                localPosition = new Vector3(Over(offset.x, scale.x), Over(offset.y, scale.y), Over(offset.z, scale.z));
            }
        }

        static Vector3 Times(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
        static float Over(float a, float b) => b == 0 ? 0 : a / b;

        /// <summary>
        /// Keeps the world position.
        /// </summary>
        public void SetParent(Transform p)
        {
            var world = position;
            SetParentRaw(p);
            position = world;
            gameObject.Refresh();
        }

        internal void SetParentRaw(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        public void Translate(Vector3 translation) => position += translation;

        /// <summary>
        /// This matches only direct children by exact name; Unity's Find also follows paths such as
        /// "a/b" down the hierarchy.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new();

        /// <summary>
        /// The host's call: registers an asset. A GameObject becomes a prefab: it gets no callbacks
        /// and is not in any scene; Instantiate gives an active copy.
        /// </summary>
        public static void Add(string path, Object asset)
        {
            (asset as GameObject)?.MakeAsset();
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object =>
            assets.TryGetValue(path, out var asset) ? asset as T ?? (asset as GameObject)?.GetComponent<T>() : null;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
    }

    public static class Time
    {
        /// <summary>
        /// The step is a fixed 0.02 seconds every frame, so Time.time is frame × 0.02 (frame 50 is
        /// 1 second); Unity measures the real frame time.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine.frame * deltaTime;
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class ContextMenuAttribute : Attribute
    {
        public readonly string menuItem;
        public ContextMenuAttribute(string itemName) => menuItem = itemName;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    /// <summary>
    /// The host's side: starts the game and runs frames, printing what happens with the frame number.
    /// </summary>
    public static class Engine
    {
        internal static int frame;
        public static TextWriter Out = Console.Out;
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new();
        internal static readonly List<Object> doomed = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();

        /// <summary>
        /// Every object that is active in the hierarchy, in the order they were made.
        /// </summary>
        public static IEnumerable<GameObject> Objects => GameObject.all.Where(g => g.activeInHierarchy).ToArray();

        /// <summary>
        /// The components of an object, as the editor's inspector lists them.
        /// </summary>
        public static Component[] ComponentsOf(GameObject go) => go.components.ToArray();

        public static void Print(string text) => Out.WriteLine($"[{frame}] {text}");

        internal static void Error(Exception e) => Print($"error: {e.GetType().Name}: {e.Message}");

        /// <summary>
        /// Clears every object, runs the [RuntimeInitializeOnLoadMethod] methods and loads scene 0.
        /// </summary>
        public static void StartGame()
        {
            foreach (var go in GameObject.all.Where(g => !g.asset && g.transform.parent == null).ToArray())
                go.Remove();
            frame = 0;
            invokes.Clear();
            doomed.Clear();
            DOTween.tweens.Clear();
            Physics2D.contacts.Clear();
            Input.Hold();
            var stubs = typeof(Engine).Assembly.GetName().Name;
            foreach (var method in AppDomain.CurrentDomain.GetAssemblies()
                         .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == stubs))
                         .SelectMany(a => a.GetTypes())
                         .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                         .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))))
                method.Invoke(null, null);
            SceneManager.Load(0);
        }

        /// <summary>
        /// One frame with these keys held: pending scene load, Start, FixedUpdate, physics, Update,
        /// due Invokes, LateUpdate, then the destroys of the frame.
        /// </summary>
        public static void Frame(params KeyCode[] held)
        {
            frame++;
            Input.Hold(held);
            SceneManager.LoadPending();
            foreach (var b in Live(false))
            {
                b.started = true;
                Call(b, "Start");
            }
            // There is exactly one FixedUpdate and one physics step per frame; Unity runs as many
            // fixed steps as the elapsed time calls for, possibly none or several.
            foreach (var b in Live(true))
                Call(b, "FixedUpdate");
            Physics2D.Step();
            foreach (var b in Live(true))
                Call(b, "Update");
            foreach (var due in invokes.Where(i => i.time <= Time.time + 0.001f).ToArray())
            {
                invokes.Remove(due);
                if (due.target != null)
                    Call(due.target, due.method);
            }
            foreach (var b in Live(true))
                Call(b, "LateUpdate");
            foreach (var o in doomed.ToArray())
                Object.DestroyImmediate(o);
            doomed.Clear();
        }

        static IEnumerable<MonoBehaviour> Live(bool started) =>
            GameObject.all.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray())
                .Where(b => b.live && b.enabled && b.started == started && b.gameObject.activeInHierarchy);

        /// <summary>
        /// Calls the method of that name, private or public, if the behaviour has one; an exception
        /// is printed as an error and the frame goes on.
        /// </summary>
        internal static void Call(object target, string name, params object[] args)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Error(e.InnerException);
            }
        }
    }
}
