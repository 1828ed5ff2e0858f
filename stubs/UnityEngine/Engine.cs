// Stand-in for the Unity engine: time, logging, player prefs, application info, resources, random, WWW and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t;

        /// <summary>
        /// A fixed step from targetFrameRate, or 1/60 when it is unset, unlike Unity, which
        /// measures the last frame's real duration; time and frameCount move only when PlayerLoop
        /// steps a frame.
        /// </summary>
        public static float deltaTime => Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60;
        public static float time => (float)t;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + (message ?? "Null"));
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + (message ?? "Null"));
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath => Environment.GetEnvironmentVariable("GAME_PLAYERPREFS_PATH")
            ?? Path.Combine(Application.Home, ".config", "ClubManager", "playerprefs.txt");

        // Lines are "kind<TAB>key<TAB>value" with kind i, f or s; tabs, newlines and backslashes are escaped.
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return prefs;
                foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    var p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Unescape(p[1]), value = Unescape(p[2]);
                    if (p[0] == "s") prefs[key] = value;
                    else if (p[0] == "i" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) prefs[key] = i;
                    else if (p[0] == "f" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) prefs[key] = f;
                }
                return prefs;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                b.Append(c);
            }
            return b.ToString();
        }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Prefs[key] = value ?? "";
        public static void DeleteKey(string key) => Prefs.Remove(key);
        public static void DeleteAll() => Prefs.Clear();

        /// <summary>
        /// Writes a UTF-8 text file only when called, whereas Unity also saves PlayerPrefs on its
        /// own when the application quits.
        /// </summary>
        public static void Save()
        {
            var b = new StringBuilder();
            foreach (var kv in Prefs)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string value = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                b.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            string path = FilePath;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(path, b.ToString(), new UTF8Encoding(false));
        }
    }

    /// <summary>
    /// Fewer values than Unity's enum and with other numbers, so stored ordinals don't match;
    /// languages not listed come back as Unknown.
    /// </summary>
    public enum SystemLanguage
    {
        English, French, German, Italian, Spanish, Dutch, Portuguese, Chinese, ChineseSimplified,
        ChineseTraditional, Japanese, Turkish, Russian, Unknown
    }

    public static class Application
    {
        internal static string Home => Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

        static string Folder(string variable, string fallback) =>
            (Environment.GetEnvironmentVariable(variable) ?? fallback).TrimEnd('/', '\\');

        public static string persistentDataPath => Folder("GAME_PERSISTENT_DATA_PATH", Path.Combine(Home, ".local", "share", "ClubManager"));
        public static string dataPath => Folder("GAME_DATA_PATH", AppDomain.CurrentDomain.BaseDirectory);
        public static int targetFrameRate { get; set; } = -1;

        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "it": return SystemLanguage.Italian;
                    case "es": return SystemLanguage.Spanish;
                    case "nl": return SystemLanguage.Dutch;
                    case "pt": return SystemLanguage.Portuguese;
                    case "ja": return SystemLanguage.Japanese;
                    case "tr": return SystemLanguage.Turkish;
                    case "ru": return SystemLanguage.Russian;
                    case "zh":
                        return culture.Name.StartsWith("zh-Hans") || culture.Name == "zh-CN"
                            ? SystemLanguage.ChineseSimplified : SystemLanguage.ChineseTraditional;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// Only logs the URL, where Unity opens it in the browser or the registered handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Resources
    {
        public static Object[] FindObjectsOfTypeAll(Type type) => Array.FindAll(Object.Snapshot(), o => o && type.IsInstanceOfType(o));

        /// <summary>
        /// Does nothing and returns nothing in this stub; Unity unloads unreferenced assets and
        /// returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class Texture : Object { }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    }

    public static class Mathf
    {
        public static int Min(int a, int b) => a < b ? a : b;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame { }

    // Reads local files at once: "jar:file://<path>!/<entry>" reads <path>/<entry>, "file://<path>" reads <path>.
    public class WWW
    {
        public bool isDone { get; }
        public string error { get; }
        public byte[] bytes { get; }

        /// <summary>
        /// Reads the file inside the constructor, so isDone is already true; Unity's WWW loads in
        /// the background and also fetches http and https URLs.
        /// </summary>
        public WWW(string url)
        {
            string path = null;
            int bang = url.IndexOf("!/", StringComparison.Ordinal);
            if (url.StartsWith("jar:file://") && bang > 0)
                path = url.Substring(11, bang - 11) + "/" + url.Substring(bang + 2);
            else if (url.StartsWith("file://"))
                path = url.Substring(7);
            if (path == null)
                error = "Unsupported URL: " + url;
            else if (!File.Exists(path))
                error = "File not found: " + path;
            else
            {
                try { bytes = File.ReadAllBytes(path); }
                catch (Exception e) { error = "Cannot read " + path + ": " + e.Message; }
            }
            isDone = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }
}

namespace UnityEngine.Networking
{
    internal static class NetworkingPlaceholder { }
}
