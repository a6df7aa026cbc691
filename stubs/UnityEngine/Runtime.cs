// Stand-in for Unity's runtime services: Time, Random, Input (fed by the host), Debug (one line
// each on standard output), Application, Screen, PlayerPrefs (in memory), Shader, DynamicGI and
// Gizmos (no renderer: kept or ignored), and the inspector attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale { get; set; } = 1;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = timeSinceLevelLoad = 0;
            timeScale = 1;
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0 until InitState is called, so every run repeats the same values; Unity
        /// seeds its generator differently at each start.
        /// </summary>
        private static System.Random generator = new System.Random(0);

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>max is exclusive, as in Unity's integer Range.</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
    }

    public enum KeyCode
    {
        None,
        Escape,
        E
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, float> releaseAt = new Dictionary<KeyCode, float>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>The host presses a key: down this frame, held for the given unscaled seconds (one frame when 0).</summary>
        public static void PressKey(KeyCode key, float holdSeconds = 0)
        {
            down.Add(key);
            held.Add(key);
            releaseAt[key] = unscaledClock + holdSeconds;
        }

        private static float unscaledClock;

        internal static void EndFrame()
        {
            unscaledClock += Time.unscaledDeltaTime;
            down.Clear();
            foreach (KeyValuePair<KeyCode, float> pair in new Dictionary<KeyCode, float>(releaseAt))
            {
                if (unscaledClock >= pair.Value - 1e-4f)
                {
                    held.Remove(pair.Key);
                    releaseAt.Remove(pair.Key);
                }
            }
        }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            releaseAt.Clear();
            unscaledClock = 0;
            mousePosition = Vector3.zero;
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context is dropped here; Unity uses it to link the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, $"{exception.GetType().Name}: {exception.Message}\n{exception.StackTrace}");
        /// <summary>
        /// Both DrawLine overloads do nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        private static readonly Regex richText = new Regex("</?(color|i|b)(=[^>]*)?>");

        private static void Write(LogType type, object message)
        {
            // The color, i and b rich-text tags are stripped before the text reaches the screen or
            // listeners; Unity passes the message on with its tags.
            string text = richText.Replace(message?.ToString() ?? "Null", "");
            Application.Raise(text, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>Whether log lines go to standard output (the host's screen).</summary>
        public static bool printLog = true;

        internal static void Raise(string text, LogType type)
        {
            if (printLog) Console.WriteLine(type == LogType.Log ? text : $"{type}: {text}");
            // Listeners always get an empty stack trace here, while Unity passes the stack trace
            // of the logging call.
            logMessageReceived?.Invoke(text, "", type);
        }

        public static void Quit()
        {
            Debug.Log("[application] quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here; Unity reports the size of the current window or screen.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary and are lost when the process ends; Unity writes
        /// PlayerPrefs to disk.
        /// </summary>
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Shader
    {
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public static class DynamicGI
    {
        public static void SetEmissive(Renderer renderer, Color color) => renderer.emissive = color;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Enum)]
    public sealed class InspectorNameAttribute : Attribute
    {
        public InspectorNameAttribute(string displayName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }
}
