// Stand-in for Unity's object model (UnityEngine): objects, game objects, components, transforms and
// behaviours, with their messages, coroutines and Invoke run by the frame loop in Engine.cs, and the
// small engine services that src/ calls (Time, Input, Debug, Application, PlayerPrefs, SceneManager).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object counts as null, while the reference itself stays usable (as a key, say).
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        // src/ destroys only game objects: at the end of the frame, or of the first frame past the delay.
        public static void Destroy(Object obj, float t = 0f)
        {
            // A component passed here is ignored in this stub; Unity would remove that component
            // from its object.
            if (obj is GameObject go) Engine.Doom(go, t);
        }

        // Copies the original's game object with its children, components and their settings (public and
        // [SerializeField] fields); a setting that points inside the copied tree points at the copy.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original as GameObject ?? (original as Component).gameObject, parent, map);
            copy.transform.position = position;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) CopySettings(from, (Component)pair.Value, map);
            }
            foreach (Object made in map.Values)
            {
                if (made is Component c) Engine.Wake(c);
            }
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { activeSelf = source.activeSelf };
            if (parent != null) copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform)) map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static void CopySettings(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField))) continue;
                    object value = field.GetValue(from);
                    field.SetValue(to, value is Object o && map.TryGetValue(o, out Object inCopy) ? inCopy : value);
                }
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach ((GameObject obj, int _) in Engine.Shown())
            {
                foreach (Component c in obj.components)
                {
                    if (c is T found) return found;
                }
            }
            return null;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            // This stub keeps the whole root of any object passed in, whereas Unity only keeps
            // root objects and warns for a child.
            go.root.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool kept;
        internal bool asset;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.roots.Add(this);
        }

        internal GameObject root => transform.parent is null ? this : transform.parent.gameObject.root;

        internal bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Engine.Shown().Find(shown => shown.obj.name == name).obj;

        public void SetActive(bool value)
        {
            // This stub only sets the flag and sends no OnEnable or OnDisable, unlike Unity, which
            // sends them when the object's active state changes.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            var added = (T)Attach((Component)Activator.CreateInstance(typeof(T), true));
            Engine.Wake(added);
            return added;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            // This stub also searches inactive children and inactive objects, whereas Unity's call
            // without includeInactive skips them.
            for (int i = 0; found == null && i < transform.children.Count; i++)
            {
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
    }

    // No rotation; a parent's scale does not carry to its children.
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        // Keeps the world position.
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parent is null) Engine.roots.Remove(gameObject);
            else parent.children.Remove(this);
            parent = newParent;
            if (parent is null) Engine.roots.Add(gameObject);
            else parent.children.Add(this);
            position = world;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(new Coroutine(this, routine));

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeLater(methodName, time));
        }

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal int frame;
        internal double at;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// This stub stores the value but nothing reads it; frame length is set only by what is
        /// passed to Engine.Frame.
        /// </summary>
        public static int targetFrameRate { get; set; }

        public static void Quit()
        {
            Engine.Quit = true;
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") =>
            strings.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetString(string key, string value)
        {
            strings[key] = value;
        }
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
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
