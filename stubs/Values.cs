// Stand-in for the Unity engine: its value types, static services and script attributes. Input,
// time and the screen are set by the host; PlayerPrefs are kept in memory.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public override string ToString() => $"({Engine.Format(x)}, {Engine.Format(y)}, {Engine.Format(z)})";
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }

    public record struct Rect(float x, float y, float width, float height)
    {
        public override string ToString() =>
            $"({Engine.Format(x)}, {Engine.Format(y)}, {Engine.Format(width)}, {Engine.Format(height)})";
    }

    public static class Random
    {
        /// A fixed seed, so that runs repeat.
        internal static System.Random generator = new System.Random(1);

        /// max is excluded.
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        static bool down, up;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        /// For the host: mouse button 0 goes down (or up) at this point, seen in the next frame.
        public static void SetButton(bool pressed, Vector3 at)
        {
            mousePosition = at;
            down = pressed;
            up = !pressed;
        }

        internal static void EndFrame() => down = up = false;
    }

    public static class Screen
    {
        public static int width = 1000, height = 1000;
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);

        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out var value) && value is int number ? number : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            values.TryGetValue(key, out var value) && value is string text ? text : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        /// <summary>
        /// Save does nothing here, and the values live only in memory; Unity's PlayerPrefs.Save
        /// writes them to disk.
        /// </summary>
        public static void Save() { }
    }

    public class ExecuteInEditMode : Attribute { }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here; in Unity, adding the script also adds a component of that
        /// type.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
