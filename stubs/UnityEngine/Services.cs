// Stand-in for the Unity engine: time, randomness, logging, input, saved preferences, quitting and
// scene loading. The host sets time and held input; see Engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        // The fixed step inside FixedUpdate, else the frame's length.
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        public static float value => (float)random.NextDouble();

        public static void InitState(int seed) => random = new System.Random(seed);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        // Host side: the axis values and keys held for the frame.
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> keys = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0f;

        public static bool GetKey(string name) => keys.Contains(name);
    }

    // Kept in a file beside the program, so that a later run reads what Save wrote.
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static int GetInt(string key) => Prefs.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value) => Prefs[key] = value;

        public static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        // A new run reads the file again.
        internal static void Reload() => prefs = null;
    }

    public static class Application
    {
        public static Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Action<Scene> sceneUnloaded;

        // Loads at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        public static Scene GetActiveScene() => Engine.activeScene;
    }
}
