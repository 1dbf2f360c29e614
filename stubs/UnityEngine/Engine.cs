// Stand-in for the Unity engine: the engine's own part, driven by a host program. Step runs one frame
// in the engine's order; scenes come from the host's build list and a callback that builds their
// objects. No renderer, no sound output, no physics beyond box contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float fixedDeltaTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        internal static string pendingScene;
        internal static Scene activeScene;

        static string[] buildList = new string[0];
        static Action<string> buildScene;
        static double now;
        static int fixedSteps;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> coroutines =
            new List<(MonoBehaviour, IEnumerator, float)>();
        static readonly List<(Object target, float at)> destroys = new List<(Object, float)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // A fresh engine: no objects, time zero, nothing held, no handlers; preferences read anew.
        public static void Reset(string[] scenes, Action<string> build)
        {
            buildList = scenes;
            buildScene = build;
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            touching.Clear();
            pendingScene = null;
            activeScene = default;
            now = 0;
            fixedSteps = 0;
            Time.time = Time.deltaTime = 0;
            Input.axes.Clear();
            Input.keys.Clear();
            SceneManager.sceneUnloaded = null;
            Application.quitting = null;
            AudioListener.volume = 1f;
            PlayerPrefs.Reload();
        }

        // The objects in the scene now, prefabs left out.
        public static List<GameObject> Live => objects.Where(g => !g.prefab).ToList();

        internal static IEnumerable<T> Components<T>() => Live.SelectMany(g => g.components).OfType<T>();

        // One frame: the physics steps that fall due, Update, coroutines, LateUpdate, then the due
        // destroys and a pending scene load.
        public static void Step(float seconds)
        {
            now += seconds;
            while ((fixedSteps + 1) * (double)fixedDeltaTime <= now + 1e-6)
            {
                fixedSteps++;
                Time.time = fixedSteps * fixedDeltaTime;
                Time.deltaTime = fixedDeltaTime;
                Broadcast("FixedUpdate");
                Contacts();
            }
            Time.time = (float)now;
            Time.deltaTime = seconds;
            Broadcast("Update");
            // A coroutine stops with its object.
            foreach (var coroutine in coroutines.Where(c => !c.owner || Time.time >= c.resumeAt).ToList())
            {
                coroutines.Remove(coroutine);
                if (coroutine.owner)
                {
                    Resume(coroutine.owner, coroutine.routine);
                }
            }
            Broadcast("LateUpdate", false);
            foreach (var due in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(due);
                DestroyNow(due.target);
            }
            if (pendingScene != null)
            {
                Load(pendingScene);
            }
        }

        // Unloads the scene but for what DontDestroyOnLoad kept, builds the named one and wakes it.
        public static void Load(string name)
        {
            pendingScene = null;
            if (activeScene.name != null)
            {
                SceneManager.sceneUnloaded?.Invoke(activeScene);
            }
            foreach (var g in objects.Where(g => !g.kept).ToList())
            {
                DestroyNow(g);
            }
            activeScene = new Scene { name = name, buildIndex = Array.IndexOf(buildList, name) };
            int first = objects.Count;
            building = true;
            buildScene(name);
            building = false;
            foreach (var g in objects.Skip(first).Where(g => !g.prefab).ToList())
            {
                Awake(g);
            }
            foreach (var behaviour in Components<MonoBehaviour>().ToList())
            {
                Send(behaviour, "OnLevelWasLoaded", activeScene.buildIndex);
            }
        }

        internal static void Awake(GameObject g)
        {
            foreach (var component in g.components.ToList())
            {
                Send(component, "Awake");
            }
        }

        // Calls a message on a behaviour by name, private ones included, when it has one.
        internal static void Send(Component target, string message, params object[] args)
        {
            if (target is MonoBehaviour)
            {
                target.GetType()
                    .GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }

        // Start runs once, before a behaviour's first FixedUpdate or Update.
        static void Broadcast(string message, bool start = true)
        {
            var behaviours = Components<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => start && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.started && b))
            {
                Send(behaviour, message);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) => Resume(owner, routine);

        static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds w ? w.seconds : 0f;
                coroutines.Add((owner, routine, Time.time + wait));
            }
        }

        internal static void Destroy(Object target, float delay) => destroys.Add((target, Time.time + delay));

        static void DestroyNow(Object target)
        {
            target.destroyed = true;
            if (target is GameObject g)
            {
                g.components.ForEach(c => c.destroyed = true);
                objects.Remove(g);
            }
            else if (target is Component c)
            {
                c.gameObject.components.Remove(c);
            }
        }

        // After each physics step: boxes of different objects that overlap. The first step of an
        // overlap enters (a trigger if either box is one); each later step of a collision stays.
        static void Contacts()
        {
            var colliders = Components<BoxCollider2D>().ToList();
            var overlaps = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Overlap(a.bounds, b.bounds))
                    {
                        continue;
                    }
                    overlaps.Add((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    string message =
                        !touching.Contains((a, b)) ? (trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D")
                        : trigger ? null
                        : "OnCollisionStay2D";
                    if (message != null)
                    {
                        Contact(a, b, message);
                        Contact(b, a, message);
                    }
                }
            }
            touching = overlaps;
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        static void Contact(BoxCollider2D self, BoxCollider2D other, string message)
        {
            object argument = other.isTrigger || self.isTrigger
                ? other
                : new Collision2D { gameObject = other.gameObject };
            foreach (var component in self.gameObject.components.ToList())
            {
                Send(component, message, argument);
            }
        }
    }
}
