// Stand-in for the Unity engine, not the engine: the objects, components and messages that the
// scripts of src/ use, and Engine, the frame loop by which a host (example/, tests/) runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>A GameObject's copy takes its name and transform; components are not copied.</summary>
        public static Object Instantiate(Object original)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            copy.transform.localScale = source.transform.localScale;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Removal here is immediate and accepts only a GameObject, so destroying a component
            // throws; Unity removes the object later in the same frame and also accepts
            // components.
            Engine.Remove((GameObject)obj);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(new Engine.Timer { owner = this, routine = routine });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            MethodInfo method = Engine.Message(this, methodName);
            if (method == null)
            {
                Debug.Log("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Engine.timers.Add(new Engine.Timer { owner = this, method = method, due = Engine.time + time, rate = repeatRate, frame = -1 });
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Send(component, "Awake");
            return component;
        }
    }

    /// <summary>Positions compose by adding the parent's; rotation and scale are kept, not composed.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 eulerAngles
        {
            get { return localEulerAngles; }
            set { localEulerAngles = value; }
        }

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class HideInInspector : Attribute { }

    public enum KeyCode { Space }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keyDown == key; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        /// <summary>
        /// The working directory, unlike Unity, where dataPath is the game's data or Assets folder.
        /// </summary>
        public static string dataPath { get { return Environment.CurrentDirectory; } }
    }

    /// <summary>The host's side: the scene, its frames, and the input and contacts that the host reports.</summary>
    public static class Engine
    {
        internal sealed class Timer
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public MethodInfo method;
            public float due, rate;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static float time;
        private static int frameCount;
        /// <summary>The key held down for the next frame only.</summary>
        public static KeyCode? keyDown;
        /// <summary>The text of the GUI button pressed in the next frame only.</summary>
        public static string pressed;
        /// <summary>The texts that the GUI drew in the last frame.</summary>
        public static readonly List<string> drawn = new List<string>();

        public static IEnumerable<GameObject> Objects { get { return objects; } }

        public static void Frame(float deltaTime)
        {
            time += deltaTime;
            frameCount++;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in Behaviours()) Send(b, "Update");
            foreach (Timer t in timers.ToArray())
                while (timers.Contains(t) && t.frame < frameCount && time >= t.due) Run(t);
            drawn.Clear();
            // OnGUI runs once a frame here, while Unity calls it at least once for each GUI event.
            foreach (MonoBehaviour b in Behaviours()) Send(b, "OnGUI");
            keyDown = null;
            pressed = null;
        }

        /// <summary>The two objects touch: each gets OnCollisionEnter with the other.</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            foreach (Component c in a.components.ToArray()) Send(c, "OnCollisionEnter", new Collision(b));
            foreach (Component c in b.components.ToArray()) Send(c, "OnCollisionEnter", new Collision(a));
        }

        /// <summary>Quitting: OnDisable on all, then an empty scene.</summary>
        public static void Quit()
        {
            // Only OnDisable is sent; Unity also sends OnApplicationQuit before it and OnDestroy
            // after it.
            foreach (MonoBehaviour b in Behaviours()) Send(b, "OnDisable");
            objects.Clear();
            timers.Clear();
            drawn.Clear();
            time = 0;
        }

        internal static void Remove(GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform.children.ToArray()) Remove(child.gameObject);
            gameObject.transform.parent = null;
            objects.Remove(gameObject);
            timers.RemoveAll(t => t.owner.gameObject == gameObject);
            // No OnDestroy follows, unlike Unity.
            foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled)) Send(b, "OnDisable");
        }

        private static MonoBehaviour[] Behaviours()
        {
            return objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToArray();
        }

        internal static MethodInfo Message(MonoBehaviour b, string name)
        {
            return b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        internal static void Send(Component c, string message, object argument = null)
        {
            MonoBehaviour b = c as MonoBehaviour;
            MethodInfo method = b == null ? null : Message(b, message);
            if (method != null) Call(b, method, method.GetParameters().Length == 0 ? null : new[] { argument });
        }

        private static void Call(MonoBehaviour b, MethodInfo method, object[] arguments)
        {
            try
            {
                method.Invoke(b, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        /// <summary>A repeating invoke runs as often as it is due; a coroutine steps once a frame at most.</summary>
        internal static void Run(Timer t)
        {
            if (t.method != null)
            {
                t.due += t.rate;
                Call(t.owner, t.method, null);
                return;
            }
            t.frame = frameCount;
            bool more = false;
            try
            {
                more = t.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            if (!more)
            {
                timers.Remove(t);
                return;
            }
            WaitForSeconds wait = t.routine.Current as WaitForSeconds;
            t.due = time + (wait == null ? 0 : wait.seconds);
            if (!timers.Contains(t)) timers.Add(t);
        }
    }
}
