// Stand-in for the Unity engine: only the members that the project's code calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class MonoBehaviour { }

    public class GameObject
    {
        // Calls the new component's Awake, as Unity does.
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            // Only Awake runs, and it runs at once. Unity also calls OnEnable, and later Start.
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }
    }

    public enum LogType { Error, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(message + "", "", LogType.Log);
        public static void LogError(object message) => Write(message + "", "", LogType.Error);
        public static void LogException(Exception e) => Write(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);

        private static void Write(string condition, string stackTrace, LogType type)
        {
            Console.WriteLine("[" + type + "] " + condition);
            Application.logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    public static class Application
    {
        /// <summary>
        /// These are writable fields here, unlike Unity, where they are read-only properties.
        /// </summary>
        public static string dataPath = Path.GetFullPath("Assets");
        public static string persistentDataPath = Path.GetFullPath("PersistentData");
        /// <summary>
        /// A plain delegate field, unlike Unity's event, so any code can replace or invoke it.
        /// </summary>
        public static Action<string, string, LogType> logMessageReceived;
    }

    public class TextAsset
    {
        public byte[] bytes;
        public string text => Encoding.UTF8.GetString(bytes);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : TextAsset
        {
            string folder = Path.GetDirectoryName(Application.dataPath + "/GameAssets/Resources/" + path);
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : (T)new TextAsset { bytes = File.ReadAllBytes(file) };
        }
    }

    public static class PlayerPrefs
    {
        private static string FilePath => Application.persistentDataPath + "/PlayerPrefs.txt";

        public static string GetString(string key, string defaultValue) => Read().GetValueOrDefault(key, defaultValue);
        public static int GetInt(string key, int defaultValue) => int.Parse(GetString(key, defaultValue + ""));
        public static void SetInt(string key, int value) => SetString(key, value + "");

        /// <summary>
        /// Every set goes to disk at once, while Unity keeps changes in memory until Save or quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "\t" + p.Value));
        }

        private static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();
    }
}
