// Stand-in for the Unity engine (UnityEngine): time, the screen, input that the host feeds,
// PlayerPrefs kept in a plain text file, the log and the application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public enum KeyCode { Escape = 27 }

    public static class SleepTimeout {
        public const int NeverSleep = -1;
    }

    public static class Time {
        public static float timeScale = 1;
        /// <summary>Scaled time since the scene began.</summary>
        internal static float time;
        public static float fixedDeltaTime { get { return 0.02f; } }
        /// <summary>
        /// deltaTime is a fixed 0.02 s scaled by timeScale, and realtimeSinceStartup only counts
        /// frames; in Unity both follow the measured clock.
        /// </summary>
        public static float deltaTime { get { return 0.02f * timeScale; } }
        public static float realtimeSinceStartup { get { return Engine.frameCount * 0.02f; } }
    }

    public static class Screen {
        public static int width = 320;
        public static int height = 480;
        public static int sleepTimeout;
    }

    /// <summary>Fed by the host: the mouse position, its left button, and key presses.</summary>
    public static class Input {
        private static bool held, down, up;
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }

        public static void SetMouseButton(bool pressed) {
            if (pressed && !held) down = true;
            if (!pressed && held) up = true;
            held = pressed;
        }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        internal static void EndFrame() { down = up = false; keysDown.Clear(); }
        internal static void Clear() { EndFrame(); held = false; mousePosition = Vector3.zero; }
    }

    public static class Application {
        public static void Quit() { Engine.quit = true; }
        /// <summary>
        /// OpenURL only prints the address, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class LayerMask {
        private static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name) { return string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(builtIn, name); }
    }

    /// <summary>Int and string values, kept in PlayerPrefs.txt beside the program.</summary>
    public static class PlayerPrefs {
        private static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, object> values;

        private static Dictionary<string, object> Values {
            get {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(path)) return values;
                foreach (string[] f in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(f => f.Length == 3))
                    values[f[0]] = f[1] == "i" ? int.Parse(f[2]) : f[2];
                return values;
            }
        }
        private static void Save() {
            File.WriteAllLines(path, Values.Select(p => p.Key + (p.Value is int ? "\ti\t" : "\ts\t") + p.Value));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return Values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static string GetString(string key) { return Values.TryGetValue(key, out object v) && v is string s ? s : ""; }
        /// <summary>
        /// SetInt, SetString, DeleteKey and DeleteAll each rewrite the file at once; Unity keeps
        /// changes in memory until PlayerPrefs.Save or a normal quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }
}
