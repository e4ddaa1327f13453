// Stand-in for the Unity engine, not the engine itself: the scene, its objects and components,
// coroutines and the frame loop that the scripts in src/ use, in plain form. Host is the part
// that the host program drives.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Carried out at the end of the frame.</summary>
        public static void Destroy(Object obj) => Host.destroyed.Add(obj);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.Scene.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>Objects active in the hierarchy only.</summary>
        public static GameObject Find(string name) => Host.Scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components.ToList())
            {
                component.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs to its first yield at once; the frame loop goes on with it.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Host.routines.Add(new Host.Routine { owner = this, steps = routine, wait = Host.Wait(routine) });
            }
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        /// <summary>Set by the host to build the hierarchy.</summary>
        public Transform parent;

        /// <summary>A direct child by name, inactive ones too.</summary>
        public Transform Find(string name) => Host.Scene.FirstOrDefault(o => o.transform.parent == this && o.name == name)?.transform;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.Error.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * random.Next(0x1000001) / 0x1000000;
    }

    /// <summary>
    /// The host's side: the scene's objects, a builder for each scene name, loading a scene and
    /// playing one frame.
    /// </summary>
    public static class Host
    {
        public static readonly List<GameObject> Scene = new List<GameObject>();
        public static readonly Dictionary<string, System.Action> Scenes = new Dictionary<string, System.Action>();
        internal static readonly List<Object> destroyed = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static string sceneToLoad;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
        }

        internal static float Wait(IEnumerator routine) => (routine.Current as WaitForSeconds)?.seconds ?? 0;

        /// <summary>Drops the scene's objects and builds the scene of that name anew.</summary>
        public static void Load(string name)
        {
            Scene.Clear();
            destroyed.Clear();
            routines.Clear();
            sceneToLoad = null;
            Scenes[name]();
        }

        /// <summary>
        /// Start on new components, then Update, both only on objects active in the hierarchy; then
        /// the coroutines whose wait has run out; then the Destroys and the scene load.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var playing = Scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in playing.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in playing.Where(b => b.gameObject.activeInHierarchy))
            {
                behaviour.Call("Update");
            }
            foreach (var routine in routines.ToList())
            {
                if (!Scene.Contains(routine.owner.gameObject))
                {
                    routines.Remove(routine);
                }
                else if ((routine.wait -= deltaTime) <= 0)
                {
                    if (routine.steps.MoveNext())
                    {
                        routine.wait = Wait(routine.steps);
                    }
                    else
                    {
                        routines.Remove(routine);
                    }
                }
            }
            foreach (var obj in destroyed)
            {
                if (obj is GameObject gameObject)
                {
                    Scene.Remove(gameObject);
                }
                else if (obj is Component component)
                {
                    component.gameObject.components.Remove(component);
                }
            }
            destroyed.Clear();
            if (sceneToLoad != null)
            {
                Load(sceneToLoad);
            }
        }
    }
}
