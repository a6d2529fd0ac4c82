// Stand-in for the Unity engine (not Unity's code): time, input, saved settings, log, application
// and screen. Members marked "stand-in" are for the host and are not Unity API.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The frame's real length times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>The real seconds of all frames run so far.</summary>
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();
        private static bool s_held;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && s_held; }

        /// <summary>Stand-in: the key is released during the next frame.</summary>
        public static void ReleaseKey(KeyCode key) { s_keysUp.Add(key); }

        /// <summary>Stand-in: the screen is held at pixel (x, y) until Release.</summary>
        public static void Touch(float x, float y)
        {
            s_held = true;
            mousePosition = new Vector3(x, y, 0f);
        }

        /// <summary>Stand-in: lets go of the screen.</summary>
        public static void Release() { s_held = false; }

        internal static void EndFrame() { s_keysUp.Clear(); }
    }

    /// <summary>Settings kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { s_values[key] = value; }
        public static void SetFloat(string key, float value) { s_values[key] = value; }
        public static void SetString(string key, string value) { s_values[key] = value; }
        public static void DeleteAll() { s_values.Clear(); }

        private static T Get<T>(string key, T defaultValue)
        {
            return s_values.TryGetValue(key, out object value) && value is T t ? t : defaultValue;
        }
    }

    /// <summary>Writes to the console as messages come.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("WARNING " + message); }
        public static void LogError(object message) { Console.WriteLine("ERROR " + message); }
    }

    public enum SystemLanguage { Unknown, English, Spanish }
    public enum StackTraceLogType { None, ScriptOnly, Full }
    public enum ThreadPriority { Low, BelowNormal, Normal, High }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public static class Application
    {
        /// <summary>Stand-in: true once Quit has been called; the host then stops.</summary>
        public static bool quitRequested { get; private set; }
        /// <summary>The device's language; the stand-in's is English unless set.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static StackTraceLogType stackTraceLogType { get; set; } = StackTraceLogType.ScriptOnly;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static void Quit() { quitRequested = true; }
    }

    /// <summary>A portrait 1080 x 1920 screen unless set.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public readonly float height;

        public SpaceAttribute(float height) { this.height = height; }
    }
}
