// Stand-in for the Unity engine: Application, PlayerPrefs (kept in a file of the run's data folder),
// Debug (to the console) and JsonUtility (handed on to Newtonsoft.Json).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static partial class Application
    {
        static string dataFolder;

        /// <summary>The folder of this run: the setting GAME_DATA_PATH, else PlayerData under the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataFolder == null)
                {
                    dataFolder = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    if (string.IsNullOrEmpty(dataFolder)) dataFolder = Path.Combine(Directory.GetCurrentDirectory(), "PlayerData");
                }
                Directory.CreateDirectory(dataFolder);
                return dataFolder;
            }
        }
        /// <summary>Points the run's data folder elsewhere (tests give each run its own).</summary>
        public static void SetPersistentDataPath(string path) { dataFolder = path; PlayerPrefs.Reload(); }

        /// <summary>
        /// In Unity, dataPath and streamingAssetsPath point into the installed game and
        /// temporaryCachePath is a separate cache folder. Here all three are subfolders of the
        /// run's data folder.
        /// </summary>
        public static string dataPath { get { return Path.Combine(persistentDataPath, "Data"); } }
        public static string streamingAssetsPath { get { return Path.Combine(persistentDataPath, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "Cache"); } }
        /// <summary>
        /// Unlike Unity, where the build fixes it and it is read-only, it is settable here and
        /// defaults to Android, so isMobilePlatform is true until it is changed.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static string version { get; set; } = "1.0";
        public static string unityVersion { get { return "2017.4"; } }
        public static string identifier { get; set; } = "com.game.client";
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Game";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static bool isQuitting { get; private set; }
        public static readonly List<string> openedUrls = new List<string>();

        public static event Action<string, string, LogType> logMessageReceived;
        internal static void RaiseLog(string message, string stackTrace, LogType type) { logMessageReceived?.Invoke(message, stackTrace, type); }

        /// <summary>
        /// Nothing is opened: the address is only recorded in openedUrls and logged.
        /// </summary>
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL " + url); }
        public static void Quit() { isQuitting = true; PlayerLoop.Quit(); }
    }

    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    var raw = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath));
                    if (raw != null) values = raw;
                }
                return values;
            }
        }
        internal static void Reload() { values = null; }

        /// <summary>
        /// Each setter rewrites the whole file at once, while Unity keeps changes in memory until
        /// Save or quit. Ints are held as long and floats as double, the types Json.NET gives back
        /// when the file is read again.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = (long)value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = (double)value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            // Unlike Unity, a key stored by SetFloat also reads as an int here, converted with
            // rounding, e.g. 2.5 gives 2.
            object v; return Values.TryGetValue(key, out v) && (v is long || v is double) ? Convert.ToInt32(v) : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v; return Values.TryGetValue(key, out v) && (v is long || v is double) ? Convert.ToSingle(v) : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }
    }

    public static partial class Debug
    {
        /// <summary>Set false to keep the console quiet (the Player's screen output, tests).</summary>
        public static bool echo = Environment.GetEnvironmentVariable("GAME_LOG") != "0";
        public static bool isDebugBuild { get; set; } = true;
        public static bool developerConsoleVisible { get; set; }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // The text goes to standard error rather than to Unity's log, and the context object
            // of the overloads below is ignored.
            if (echo) Console.Error.WriteLine("[" + type + "] " + text);
            Application.RaiseLog(text, Environment.StackTrace, type);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(CultureInfo.InvariantCulture, format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(CultureInfo.InvariantCulture, format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(CultureInfo.InvariantCulture, format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        /// <summary>
        /// The drawing calls and Break do nothing here.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
        public static void Break() { }
    }

    public static class JsonUtility
    {
        // Unity's rules: public fields and [SerializeField] private ones; no properties.
        class UnityContract : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) members.Add(f);
                return members;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContract(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static T FromJson<T>(string json) { return string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json, settings); }
        public static object FromJson(string json, Type type) { return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, type, settings); }
        public static void FromJsonOverwrite(string json, object target) { JsonConvert.PopulateObject(json, target, settings); }
        public static string ToJson(object obj) { return ToJson(obj, false); }
        /// <summary>
        /// Unlike Unity's JsonUtility, Json.NET here also writes dictionaries, top-level arrays and
        /// primitives.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }
    }
}
