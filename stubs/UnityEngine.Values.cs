// Stand-in for the Unity engine's value types, static services, assets and plain components (not
// the engine): only the members that the game calls. Time is driven by PlayerLoop; Input is set by
// the host; PlayerPrefs live in memory; audio and particles only keep time.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }

    public static class Random
    {
        static readonly System.Random _random = new System.Random();
        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }
        /// <summary>
        /// max is never returned here, since NextDouble stays below one, while Unity's float Range
        /// can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed value here; Unity reports the actual screen's width in pixels.
        /// </summary>
        public static int width = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>The game runs as a player build here, never in the editor.</summary>
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Only raises quitting here; Unity's Quit also ends the player.
        /// </summary>
        public static void Quit() { if (quitting != null) quitting(); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> _prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue) { return _prefs.TryGetValue(key, out object v) ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return _prefs.TryGetValue(key, out object v) ? (float)v : defaultValue; }
        public static string GetString(string key, string defaultValue) { return _prefs.TryGetValue(key, out object v) ? (string)v : defaultValue; }
        public static void SetInt(string key, int value) { _prefs[key] = value; }
        public static void SetFloat(string key, float value) { _prefs[key] = value; }
        public static void SetString(string key, string value) { _prefs[key] = value; }
        public static void DeleteAll() { _prefs.Clear(); }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode { A, Escape, X, Z }

    public static class Input
    {
        /// <summary>Set by the host; cleared at the end of each frame.</summary>
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.txt beside the program.</summary>
        public static T Load<T>(string path) where T : TextAsset, new()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new T { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    /// <summary>A trigger moves it to the state that its controller names for that trigger.</summary>
    public class Animator : Component
    {
        public Dictionary<string, string> controller = new Dictionary<string, string>();
        string _state = string.Empty;

        public void SetTrigger(string name)
        {
            if (controller.TryGetValue(name, out string state)) _state = state;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(_state); }
    }

    public struct AnimatorStateInfo
    {
        readonly string _state;
        public AnimatorStateInfo(string state) { _state = state; }
        public bool IsName(string name) { return name == _state; }
    }

    /// <summary>Plays for length seconds of game time (its clip), or until stopped.</summary>
    public class AudioSource : Component
    {
        public float pitch = 1;
        public float length = 1;
        float _end = float.NegativeInfinity;
        public bool isPlaying { get { return Time.time < _end; } }
        public void Play() { _end = Time.time + length; }
        public void Stop() { _end = float.NegativeInfinity; }
    }

    /// <summary>Alive for duration seconds of game time after Play.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        float _end = float.NegativeInfinity;
        public void Play() { _end = Time.time + duration; }
        /// <summary>
        /// withChildren is ignored here; Unity's IsAlive with it true also counts child systems
        /// that are still alive.
        /// </summary>
        public bool IsAlive(bool withChildren) { return Time.time < _end; }
    }

    /// <summary>
    /// An empty class here, unlike Unity's, which wraps a Java object and calls its methods.
    /// </summary>
    public class AndroidJavaObject { }

    public class AndroidJavaClass : AndroidJavaObject { }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Holds nothing; keeps the namespace that HUD imports visible.</summary>
    internal class EventSystemsNamespace { }
}
