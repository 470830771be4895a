// Stand-in for the Unity engine (not Unity itself): time, input, randomness, logging, preferences,
// the save folder, JSON, resources and the camera, as far as the game's scripts use them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None, Escape, Home, Menu }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch[] current = new Touch[0];
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; }
        public static Touch[] touches { get { return multiTouchEnabled ? current.ToArray() : current.Take(1).ToArray(); } }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    public static class Random
    {
        static System.Random generator = new System.Random(0);

        public static void InitState(int seed) { generator = new System.Random(seed); }
        public static int Range(int minInclusive, int maxExclusive) { return maxExclusive > minInclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive; }
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>
    /// Kept between starts, as Unity keeps them: one JSON file in the save folder, read when first used
    /// and written when a value is set.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Type[] types = { typeof(int), typeof(float), typeof(string) };
        internal static Dictionary<string, object> loaded;

        static string file { get { return Path.Combine(Application.persistentDataPath, "playerPrefs.json"); } }

        static Dictionary<string, object> values { get { return loaded ??= Read(); } }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return values.TryGetValue(key, out var v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return values.TryGetValue(key, out var v) && v is float f ? f : 0f; }
        public static string GetString(string key) { return values.TryGetValue(key, out var v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        /// <summary>
        /// The file is written only when the value changes: the tutorial sets its key on every frame.
        /// </summary>
        static void Set(string key, object value)
        {
            if (values.TryGetValue(key, out var old) && old.Equals(value))
                return;
            values[key] = value;
            File.WriteAllText(file, JsonSerializer.Serialize(types.ToDictionary(t => t.Name,
                t => values.Where(p => p.Value.GetType() == t).ToDictionary(p => p.Key, p => p.Value))));
        }

        /// <summary>
        /// The file holds one object for each type: {"Int32": {...}, "Single": {...}, "String": {...}}.
        /// </summary>
        static Dictionary<string, object> Read()
        {
            var result = new Dictionary<string, object>();
            if (!File.Exists(file))
                return result;
            var stored = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonElement>>>(File.ReadAllText(file));
            foreach (var (type, entries) in stored)
                foreach (var (key, value) in entries)
                    result[key] = type == "Int32" ? value.GetInt32() : type == "Single" ? value.GetSingle() : (object)value.GetString();
            return result;
        }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");

        public static int targetFrameRate;

        /// <summary>
        /// The folder for save files. The host may point it elsewhere; it is created when read.
        /// </summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static void Quit() { Host.quit = true; }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> entries = new Dictionary<string, Object>();

        public static Object Load(string path) { return entries.TryGetValue(path, out var o) ? o : null; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HideInInspector : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class Camera : Behaviour
    {
        public Matrix4x4 projectionMatrix;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        public static Camera main
        {
            get { return Host.objects.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        /// <summary>
        /// One screen unit is one world unit here, so the ray goes straight through world (x, y).
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward);
        }
    }
}
