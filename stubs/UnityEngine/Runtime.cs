// Stand-in for the Unity runtime services: Time, Debug (to stderr), Screen, Input (state set by the host), Application, PlayerPrefs (a file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static double t, unscaled;
        internal static double timeAsDouble => t;
        public static float time => (float)t;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup => (float)unscaled;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaled += dt;
            deltaTime = dt * timeScale;
            t += deltaTime;
        }
        internal static void Reset() { t = unscaled = 0; deltaTime = unscaledDeltaTime = 0; timeScale = 1f; frameCount = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e)
        {
            lock (EngineHost.Exceptions) EngineHost.Exceptions.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity's Screen.width and height are read-only and report the real window; here they
        /// start at 1280 by 720 and the host can set them.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 96f;
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3];
        static readonly int[] downFrame = new int[3], upFrame = new int[3];
        static readonly Dictionary<KeyCode, int> keyDown = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition { get; set; }
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => downFrame[button] == Time.frameCount;
        public static bool GetMouseButtonUp(int button) => upFrame[button] == Time.frameCount;
        public static bool GetKeyDown(KeyCode key) => keyDown.TryGetValue(key, out int f) && f == Time.frameCount;

        // Host side: a press or release shows as Down/Up during the next frame.
        public static void SetMouseButton(int button, bool pressed)
        {
            if (held[button] == pressed) return;
            held[button] = pressed;
            (pressed ? downFrame : upFrame)[button] = Time.frameCount + 1;
        }
        /// <summary>
        /// Keys have no held or released state here: GetKeyDown is true only during the frame after
        /// PressKey, while Unity also tracks keys held and let go.
        /// </summary>
        public static void PressKey(KeyCode key) => keyDown[key] = Time.frameCount + 1;

        internal static void Reset()
        {
            Array.Clear(held, 0, 3); Array.Clear(downFrame, 0, 3); Array.Clear(upFrame, 0, 3);
            keyDown.Clear(); mousePosition = Vector3.zero;
        }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer, whichever machine runs the code, while Unity reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// This is the program's base directory, not the game data folder that Unity gives.
        /// </summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string persistentDataPath => Dir(EngineHost.PersistentPath);
        public static string temporaryCachePath => Dir(Path.Combine(EngineHost.PersistentPath, "Cache"));
        public static string loadedLevelName { get; internal set; }

        static string Dir(string p) { Directory.CreateDirectory(p); return p; }

        public static void LoadLevel(string name) => EngineHost.RequestLevel(name, false, null);
        public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); EngineHost.RequestLevel(name, false, op); return op; }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { var op = new AsyncOperation(); EngineHost.RequestLevel(name, true, op); return op; }
        public static void Quit() { PlayerPrefs.Save(); EngineHost.QuitRequested = true; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> prefs;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, JsonElement>();
                return prefs;
            }
        }

        static void Set<T>(string key, T value) => Prefs[key] = JsonSerializer.SerializeToElement(value);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, new[] { value }); // an array tells a float from an int
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static int GetInt(string key, int defaultValue = 0) =>
            Prefs.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Prefs.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Array ? e[0].GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Prefs.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) => Prefs.Remove(key);
        public static void DeleteAll() => Prefs.Clear();
        public static void Save()
        {
            if (prefs != null) System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs));
        }
        internal static void Clear() => prefs = null;
    }
}
