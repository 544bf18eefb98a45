// The stand-in's own entry points (not Unity API), for example/ and the tests: it plays the Unity
// player's part with one frame at a time, the keys, the scenes by name, the assets, and whether the
// program has quit.
using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Audio;

namespace StandIn
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(GameObject obj, double at)> doomed = new List<(GameObject, double)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<MonoBehaviour> waking;
        internal static double now;
        internal static int frameCount;
        internal static string sceneName = "";
        internal static string pendingScene;

        public static bool Quit { get; internal set; }

        // What the scene holds, made in code as its scene file would hold it.
        public static void Scene(string name, Action build)
        {
            scenes[name] = build;
        }

        // A fresh run (no objects, no saved prefs, time 0) that builds the first scene and runs its first frame.
        public static void Start(string firstScene)
        {
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            doomed.Clear();
            DOTween.tweens.Clear();
            PlayerPrefs.strings.Clear();
            Input.held.Clear();
            Input.pressed.Clear();
            now = 0;
            frameCount = 0;
            Quit = false;
            Load(firstScene);
            Frame();
        }

        // One frame: Start where due, every Update, then coroutines and tweens, then what was destroyed
        // goes, then a scene that was asked for is built. True when a scene was built, whose first frame is to come.
        public static bool Frame(float seconds = 1f / 60f)
        {
            frameCount++;
            now += seconds;
            Time.deltaTime = seconds;
            MonoBehaviour[] live = behaviours.ToArray();
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && Active(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in live)
            {
                if (b.started && Active(b)) Send(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner) c.done = true;
                else if (frameCount >= c.frame && now >= c.at) Guard(() => Step(c));
            }
            coroutines.RemoveAll(c => c.done);
            DOTween.Update(seconds);
            Input.pressed.Clear();
            List<(GameObject obj, double at)> due = doomed.FindAll(d => d.at <= now);
            doomed.RemoveAll(d => d.at <= now);
            foreach ((GameObject obj, double _) in due)
            {
                Remove(obj);
            }
            return pendingScene != null && Load(pendingScene);
        }

        // A key goes down (true for GetKeyDown in the next frame, and for GetKey while held) or up.
        public static void Key(KeyCode key, bool down)
        {
            if (!down) Input.held.Remove(key);
            else if (Input.held.Add(key)) Input.pressed.Add(key);
        }

        // The active scene objects, parents before their children, each with its depth under its root.
        public static List<(GameObject obj, int depth)> Shown()
        {
            var shown = new List<(GameObject, int)>();
            foreach (GameObject root in roots)
            {
                Walk(root, 0, shown);
            }
            return shown;
        }

        // Assets are no scene objects: they get no messages, are never found or shown, and outlive scenes.
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name) { asset = true };
            roots.Remove(prefab);
            return prefab;
        }

        public static Sprite Sprite(string name, float width, float height) =>
            new Sprite { name = name, size = new Vector2(width, height) };

        public static AudioClip Clip(string name, float seconds) => new AudioClip { name = name, length = seconds };

        public static AudioMixerGroup[] Mixer(string name, params string[] groups)
        {
            var mixer = new AudioMixer { name = name };
            return Array.ConvertAll(groups, group => new AudioMixerGroup { name = group, audioMixer = mixer });
        }

        internal static void Doom(GameObject go, float delay)
        {
            doomed.Add((go, now + delay));
        }

        // A new behaviour of a scene object gets Awake now, or once its whole scene is built.
        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b) || c.gameObject.root.asset) return;
            behaviours.Add(b);
            if (waking != null) waking.Add(b);
            else Send(b, "Awake");
        }

        internal static Coroutine Run(Coroutine c)
        {
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // A message goes to the method of that name at any access level, if the behaviour has one.
        internal static void Send(MonoBehaviour b, string method)
        {
            for (Type type = b.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    Guard(() => m.Invoke(b, null));
                    return;
                }
            }
        }

        static void Step(Coroutine c)
        {
            if (c.done || !c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            c.frame = frameCount + 1;
            c.at = c.routine.Current is WaitForSeconds wait ? now + wait.seconds : 0;
        }

        // As in Unity, an exception in a script is printed and the frame goes on.
        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + ((e as TargetInvocationException)?.InnerException ?? e));
            }
        }

        static bool Active(MonoBehaviour b) => b && b.gameObject.activeInHierarchy;

        static void Walk(GameObject go, int depth, List<(GameObject, int)> into)
        {
            if (!go.activeSelf) return;
            into.Add((go, depth));
            foreach (Transform child in go.transform.children)
            {
                Walk(child.gameObject, depth + 1, into);
            }
        }

        static bool Load(string name)
        {
            pendingScene = null;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError($"Scene '{name}' is not registered");
                return false;
            }
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.kept) Remove(root);
            }
            sceneName = name;
            waking = new List<MonoBehaviour>();
            build();
            List<MonoBehaviour> woken = waking;
            waking = null;
            foreach (MonoBehaviour b in woken)
            {
                Send(b, "Awake");
            }
            return true;
        }

        // Destroys an object with its children: each behaviour gets OnDisable (if active), then OnDestroy.
        static void Remove(GameObject go)
        {
            if (go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (Transform child in go.transform.children.ToArray())
            {
                Remove(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour b && behaviours.Remove(b))
                {
                    if (active) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            if (go.transform.parent is null) roots.Remove(go);
            else go.transform.parent.children.Remove(go.transform);
        }
    }
}
