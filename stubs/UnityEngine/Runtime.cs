// Stand-in for Unity's runtime services: Time, Application, PlayerPrefs (a file under persistentDataPath),
// Input (keys, buttons and axes set by the host), Debug (standard output), QualitySettings and Screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        internal static bool inFixedStep;
        static float frameDelta;
        public static float time { get; private set; }
        internal static float unscaledTime { get; private set; }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float timeScale { get => scale; set => scale = Mathf.Max(0f, value); }
        internal static void Advance(float frame)
        {
            frameCount++;
            frameDelta = frame * scale;
            time += frameDelta;
            unscaledTime += frame;
        }
        internal static void Reset() { scale = 1f; time = unscaledTime = frameDelta = 0f; frameCount = 0; fixedDeltaTime = 0.02f; inFixedStep = false; }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>The stand-in's one data setting: GAME_DATA_PATH, else a folder under the working directory.</summary>
        static string DataRoot
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.CurrentDirectory, "GameData");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>
        /// Both this and persistentDataPath give the same folder, unlike Unity, where the game's
        /// data folder and the persistent folder differ.
        /// </summary>
        public static string dataPath => DataRoot;
        public static string persistentDataPath => DataRoot;
        public static bool isPlaying => true;
        /// <summary>
        /// This is fixed here, unlike Unity, which returns the version set in the project.
        /// </summary>
        public static string version => "1.0";

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentCulture;
                if (culture.Name.StartsWith("zh")) return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                string english = (culture.IsNeutralCulture ? culture : culture.Parent).EnglishName;
                if (english.Contains('(')) english = english.Substring(0, english.IndexOf('(')).Trim();
                return Enum.TryParse(english, out SystemLanguage lang) ? lang : culture.TwoLetterISOLanguageName == "iv" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static string loadedLevelName => Engine.ActiveScene < 0 ? "" : Engine.BuildList[Engine.ActiveScene];
        public static void LoadLevel(string name) => Engine.LoadScene(name);
        public static void LoadLevel(int index) => Engine.LoadScene(index);
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                    loadedFrom = path;
                }
                return values;
            }
        }
        /// <summary>
        /// Each set writes the whole file at once, unlike Unity, which writes PlayerPrefs on Save
        /// or when the application quits.
        /// </summary>
        static void Set(string key, string typed) { Values[key] = typed; Save(); }
        static string Get(string key, char type) => Values.TryGetValue(key, out string v) && v.Length > 0 && v[0] == type ? v.Substring(2) : null;

        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, 's') ?? defaultValue;
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        internal static void Reset() { values = null; loadedFrom = null; }
    }

    public static class Input
    {
        class State { public bool held; public int down = -1, up = -1; }
        static readonly Dictionary<string, State> states = new Dictionary<string, State>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);
        static readonly List<(string name, bool down)> pending = new List<(string, bool)>();
        static int frame;

        // host side: a name is a KeyCode name, a Unity key name or a virtual button name
        public static void Press(string name) => pending.Add((KeyName(name), true));
        public static void Release(string name) => pending.Add((KeyName(name), false));
        public static void Tap(string name) { Press(name); Release(name); }
        public static void SetAxis(string name, float value) => axes[name] = value;
        internal static void Reset() { states.Clear(); axes.Clear(); pending.Clear(); frame = 0; mousePosition = Vector3.zero; }

        internal static void BeginFrame(int frameCount)
        {
            frame = frameCount;
            var done = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var p in pending.ToList())
            {
                if (done.Contains(p.name)) continue; // a tap releases on the next frame
                pending.Remove(p);
                done.Add(p.name);
                if (!states.TryGetValue(p.name, out State s)) states[p.name] = s = new State();
                if (p.down && !s.held) { s.held = true; s.down = frame; }
                else if (!p.down && s.held) { s.held = false; s.up = frame; }
            }
        }

        static string KeyName(string name)
        {
            string n = name.Replace(" ", "");
            switch (n.ToLowerInvariant())
            {
                case "up": return "UpArrow";
                case "down": return "DownArrow";
                case "left": return "LeftArrow";
                case "right": return "RightArrow";
                case "enter": return "Return";
            }
            if (n.Length == 1 && char.IsDigit(n[0])) return "Alpha" + n;
            return n;
        }
        static State Get(string name) => states.TryGetValue(KeyName(name), out State s) ? s : null;
        static bool Held(string name) => Get(name)?.held ?? false;
        static bool Down(string name) => Get(name)?.down == frame;
        static bool Up(string name) => Get(name)?.up == frame;

        public static bool GetKey(KeyCode key) => Held(key.ToString());
        public static bool GetKey(string key) => Held(key);
        public static bool GetKeyDown(KeyCode key) => Down(key.ToString());
        public static bool GetKeyDown(string key) => Down(key);
        public static bool GetButton(string button) => Held(button);
        public static bool GetButtonDown(string button) => Down(button);
        public static bool GetButtonUp(string button) => Up(button);
        public static bool GetMouseButtonDown(int button) => Down("Mouse" + button);
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// No touches are ever reported here, unlike Unity on a touch screen.
        /// </summary>
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Gyroscope gyro { get; } = new Gyroscope();

        /// <summary>Axes set by the host; Horizontal and Vertical also follow the arrow and WASD keys, and Jump the space bar, as Unity's default input does.</summary>
        public static float GetAxis(string axis)
        {
            if (axes.TryGetValue(axis, out float v) && v != 0f) return v;
            // Keys give -1, 0 or 1 at once, with no smoothing toward the target, unlike Unity's
            // GetAxis, which eases toward the new value over a few frames.
            if (axis == "Horizontal") return (Held("D") || Held("RightArrow") ? 1f : 0f) - (Held("A") || Held("LeftArrow") ? 1f : 0f);
            if (axis == "Vertical") return (Held("W") || Held("UpArrow") ? 1f : 0f) - (Held("S") || Held("DownArrow") ? 1f : 0f);
            if (axis == "Jump") return Held("Space") ? 1f : 0f;
            return 0f;
        }
    }

    public struct Touch { public Vector2 position { get; set; } }
    public class Gyroscope { public bool enabled { get; set; } }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int startFrame = Time.frameCount;
        /// <summary>
        /// Every operation counts as done on any frame after the one it was made in, unlike Unity,
        /// where that depends on how long the loading takes.
        /// </summary>
        public bool isDone => Time.frameCount > startFrame;
        public float progress => isDone ? 1f : 0f;
    }

    public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }

    /// <summary>Resources: what the host registered under a path.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static void Add(string path, Object asset) => assets[path] = asset;
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = assets.TryGetValue(path, out Object a) ? a : null };
        internal static void Reset() => assets.Clear();
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, RightArrow, LeftArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt, Plus, Minus, KeypadPlus, KeypadMinus,
        Mouse0, Mouse1, Mouse2, JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Console.WriteLine(message);
        internal static void LogError(object message) => Console.WriteLine(message);
        internal static void LogException(Exception e) => Console.WriteLine(e);
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class QualitySettings
    {
        static int level = 3;
        public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = Mathf.Clamp(index, 0, names.Length - 1);
        internal static void Reset() { level = 3; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
    }
}
