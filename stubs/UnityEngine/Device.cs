// Stand-in for the Unity engine's (UnityEngine) time, input, screen, application, console,
// PlayerPrefs, camera, sound, sprite and animation members: plain, they keep what they are told so
// that the host and a test can read it. Input, the screen and the network are set by the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        internal static float time;
    }

    public enum KeyCode { Escape }

    public struct Touch
    {
        public int fingerId;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool touching;

        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }

        public static bool GetMouseButton(int button) { return button == 0 && touching; }
        public static Touch GetTouch(int index) { return new Touch { fingerId = index }; }

        // True only in the frame the key went down.
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int sleepTimeout { get; set; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        internal static bool quit;

        public static NetworkReachability internetReachability { get; internal set; }
        public static RuntimePlatform platform { get; internal set; }

        // Ends the host's run.
        public static void Quit() { quit = true; }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    // Ints, floats and strings are kept apart, as the engine does; Save writes them to the file the
    // host named, and Load reads it at start.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        internal static string file;

        public static int GetInt(string key) { return ints.TryGetValue(key, out var v) ? v : 0; }
        public static float GetFloat(string key) { return floats.TryGetValue(key, out var v) ? v : 0f; }
        public static string GetString(string key) { return strings.TryGetValue(key, out var v) ? v : ""; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void SetFloat(string key, float value) { floats[key] = value; }
        public static void SetString(string key, string value) { strings[key] = value; }

        public static void DeleteAll()
        {
            ints.Clear();
            floats.Clear();
            strings.Clear();
        }

        public static void Save()
        {
            if (file == null) return;
            var lines = new List<string>();
            foreach (var p in ints) lines.Add("int\t" + p.Key + "\t" + p.Value.ToString(CultureInfo.InvariantCulture));
            foreach (var p in floats) lines.Add("float\t" + p.Key + "\t" + p.Value.ToString("R", CultureInfo.InvariantCulture));
            foreach (var p in strings) lines.Add("string\t" + p.Key + "\t" + p.Value);
            File.WriteAllLines(file, lines);
        }

        // One "type, key, value" line a value, tab-separated.
        internal static void Load(string path)
        {
            file = path;
            DeleteAll();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                if (parts[0] == "int") ints[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else if (parts[0] == "float") floats[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                else strings[parts[1]] = parts[2];
            }
        }
    }

    public class Camera : Behaviour
    {
        // The Camera on the active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                var go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    // Blank placeholders for the art and the sound.
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        internal AudioClip lastOneShot;

        public float volume = 1f;
        public bool mute;
        public bool playOnAwake;

        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        internal string lastTrigger;
        internal string lastState;

        public void SetTrigger(string name) { lastTrigger = name; }
        public void Play(string stateName) { lastState = stateName; }
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }
}
