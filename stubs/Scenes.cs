// Stand-in for Unity's scene loading, events and object pool (UnityEngine.SceneManagement,
// UnityEngine.Events, UnityEngine.Pool). Scenes are registered by the host as code that builds them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new();
        static Scene active;
        static int? pending;

        /// <summary>
        /// The host's call: adds the next scene of the build, with the code that builds it.
        /// </summary>
        public static void Add(string name, Action build) => scenes.Add((name, build));

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);
        public static Scene GetActiveScene() => active;

        internal static void LoadPending()
        {
            if (pending is int index)
                Load(index);
        }

        /// <summary>
        /// Destroys every object that DontDestroyOnLoad doesn't keep, then builds the scene.
        /// </summary>
        internal static void Load(int index)
        {
            pending = null;
            foreach (var go in GameObject.all.Where(g => !g.asset && !g.kept && g.transform.parent == null).ToArray())
                go.Remove();
            active = new Scene { name = scenes[index].name };
            Engine.Print("scene " + active.name);
            scenes[index].build();
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new();
        public void AddListener(Action call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray())
                listener();
        }
    }
}

namespace UnityEngine.Pool
{
    public class ObjectPool<T> where T : class
    {
        readonly Func<T> create;
        readonly Action<T> onGet, onRelease;
        readonly Stack<T> released = new();

        public ObjectPool(Func<T> createFunc, Action<T> actionOnGet = null, Action<T> actionOnRelease = null)
        {
            create = createFunc;
            onGet = actionOnGet;
            onRelease = actionOnRelease;
        }

        public T Get()
        {
            var item = released.Count > 0 ? released.Pop() : create();
            onGet?.Invoke(item);
            return item;
        }

        public void Release(T item)
        {
            if (released.Contains(item))
                throw new InvalidOperationException("Trying to release an object that has already been released to the pool.");
            onRelease?.Invoke(item);
            released.Push(item);
        }
    }
}
