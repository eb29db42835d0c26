// Stand-in for the Unity engine: application, time, input, screen, settings and the debug log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";

        // Switches scene at the end of the frame.
        public static void LoadLevel(int index) { PlayerLoop.pendingLevel = index; }

        public static void Quit() { PlayerLoop.quit = true; }

        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
        public static float time { get { return (float)PlayerLoop.time; } }
    }

    /// <summary>
    /// Numbered from 0 in list order, unlike Unity's KeyCode, where Space is 32 and A is 97, so
    /// casts to or from int do not match Unity's numbers.
    /// </summary>
    public enum KeyCode
    {
        None, Space, Escape, A, B, C, D, I, M, N, S, W, Alpha1, Alpha2, Alpha3,
        UpArrow, DownArrow, LeftArrow, RightArrow, LeftAlt, RightAlt, LeftControl, RightControl
    }

    public static class Input
    {
        internal static readonly HashSet<string> keysDown = new HashSet<string>();
        internal static bool mouseDown;
        internal static float mouseX, mouseY;

        // Unity's name for a key: "space", "a", "1", "left alt", "up" ...
        public static string KeyName(KeyCode key)
        {
            string n = key.ToString();
            if (n.StartsWith("Alpha")) return n.Substring(5);
            if (n.EndsWith("Arrow")) return n.Substring(0, n.Length - 5).ToLowerInvariant();
            if (n.StartsWith("Left") || n.StartsWith("Right"))
            {
                string side = n.StartsWith("Left") ? "left" : "right";
                string rest = n.Substring(side.Length).ToLowerInvariant();
                return side + " " + (rest == "control" ? "ctrl" : rest);
            }
            return n.ToLowerInvariant();
        }

        public static bool GetKeyDown(string name) { return keysDown.Contains(name); }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(KeyName(key)); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        // The mouse's movement in this frame; no other axis is fed.
        public static float GetAxis(string axisName) { return axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0f; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout = -2;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static bool fog;
        public static Color fogColor;
        public static float fogEndDistance = 300f;
    }

    public static class QualitySettings
    {
        static int level = 3;
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets() { }
    }

    public static class SystemInfo
    {
        // A device's memory in megabytes when set, else this machine's.
        public static int deviceMemorySize;

        public static int systemMemorySize
        {
            get { return deviceMemorySize > 0 ? deviceMemorySize : (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
    }

    // Kept in a file that the player names, so that settings and scores last between runs.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        public static string Path
        {
            get { return file; }
            set
            {
                file = value;
                values.Clear();
                if (!File.Exists(file)) return;
                foreach (string line in File.ReadAllLines(file))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static string GetString(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : "";
        }

        public static int GetInt(string key)
        {
            int value;
            // The int is parsed from the stored text, so a key set by SetString to "5" gives 5
            // here, while Unity keeps the types apart and gives 0.
            return int.TryParse(GetString(key), out value) ? value : 0;
        }

        public static void SetString(string key, string value) { values[key] = value; }

        public static void SetInt(string key, int value) { values[key] = value.ToString(); }

        public static void Save()
        {
            if (file == null) return;
            string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(file));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + kv.Value));
        }
    }
}
