// Stand-in for the Unity engine's value types and static services (Vector3, Color, Gradient, Random, Mathf, Time,
// Input, Debug, PlayerPrefs, Resources, Application, RenderSettings, SceneManager). PlayerPrefs live in memory; the
// example loads them from a file and the quit writes them back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    /// <summary>A rotation, held as Euler angles only: nothing is drawn, so nothing turns.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        /// <summary>
        /// t is not clamped here, so values outside 0 to 1 extrapolate, where Unity clamps.
        /// </summary>
        public static Color Lerp(Color from, Color to, float t) =>
            new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(new Color(1, 1, 1), 0) };

        /// <summary>
        /// Alpha is blended from the colour keys' a values, whereas Unity's Gradient takes alpha
        /// from separate alpha keys.
        /// </summary>
        public Color Evaluate(float time)
        {
            var keys = colorKeys.OrderBy(k => k.time).ToArray();
            if (time <= keys[0].time) return keys[0].color;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Color.Lerp(keys[i - 1].color, keys[i].color, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].color;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => minInclusive >= maxExclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(value, min), max);
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0f, 1f);
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly FrameTime. Time is the frame count times that step rather than
        /// elapsed clock time, and deltaTime always equals fixedDeltaTime.
        /// </summary>
        public static float time => Engine.frames * Engine.FrameTime;
        public static float deltaTime => Engine.FrameTime;
        public static float fixedDeltaTime => Engine.FrameTime;
    }

    public enum KeyCode { None, Escape, F }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
        /// <summary>
        /// Only the left button (0) can report a release; every other button always gives false
        /// here.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.pointerUp;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;

        /// <summary>Replaces what is held by what the file holds (nothing, where it does not exist yet).</summary>
        public static void Load(string path)
        {
            values.Clear();
            file = path;
            if (!File.Exists(path)) return;
            foreach (var parts in File.ReadAllLines(path).Select(line => line.Split('\t')).Where(parts => parts.Length == 3))
                values[parts[1]] = parts[0] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
                    : parts[0] == "float" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
        }

        public static void Save()
        {
            // Nothing is written until Load has named a file, unlike Unity, which always saves to
            // its own storage.
            if (file == null) return;
            File.WriteAllLines(file, values.Select(v => (v.Value is int ? "int" : v.Value is float ? "float" : "string")
                + "\t" + v.Key + "\t" + Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, List<Object>> folders = new Dictionary<string, List<Object>>();

        public static T[] LoadAll<T>(string path) where T : Object =>
            folders.TryGetValue(path, out var assets) ? assets.OfType<T>().ToArray() : new T[0];

        /// <summary>For the example: puts an asset under a Resources folder, after those already there.</summary>
        public static void Add(string path, Object asset)
        {
            if (!folders.ContainsKey(path)) folders[path] = new List<Object>();
            folders[path].Add(asset);
        }
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        /// <summary>The stand-in plays the Android player.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>At the end of the frame: OnApplicationQuit, every object destroyed, PlayerPrefs saved.</summary>
        public static void Quit() => Engine.quitting = true;
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame the scene's objects are destroyed and scene buildIndex is built anew.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
