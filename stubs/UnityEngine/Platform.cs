// Stand-in for the Unity engine: input, screen, application, scene manager, debug log and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum KeyCode { Escape }

    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly HashSet<KeyCode> upNow = new HashSet<KeyCode>(), upNext = new HashSet<KeyCode>();

        /// <summary>The key is released: GetKeyUp is true during the next frame.</summary>
        public static void Release(KeyCode key) { upNext.Add(key); }
        public static bool GetKeyUp(KeyCode key) { return upNow.Contains(key); }

        internal static void BeginFrame() { upNow.Clear(); upNow.UnionWith(upNext); upNext.Clear(); }
        internal static void Reset() { upNow.Clear(); upNext.Clear(); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub whatever the display, unlike Unity, which reports the
        /// real screen size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public enum RuntimePlatform { WindowsEditor, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, unlike Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>PERSISTENT_DATA_PATH, or a folder under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    /// <summary>Key to string, kept in a JSON file in Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(File_) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(File_)) : new Dictionary<string, string>();
                return values;
            }
        }

        internal static void Reload() { values = null; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : string.Empty; }
        /// <summary>
        /// Writes the whole file on every SetString, whereas Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; Save(); }
        public static void Save() { File.WriteAllText(File_, JsonConvert.SerializeObject(Values, Formatting.Indented)); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame, through the builder the host registered.</summary>
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
