// Stand-in for the Unity engine, not Unity's code: vectors, rotations, colours and the engine's static helpers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3(float x, float y, float z)
    {
        public float x = x, y = y, z = z;
        public static Vector3 zero => new(0f, 0f, 0f);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion(float x, float y, float z, float w)
    {
        public float x = x, y = y, z = z, w = w;
        public static Quaternion identity => new(0f, 0f, 0f, 1f);

        // Unity's order: around z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => Axis(0f, 1f, 0f, y) * Axis(1f, 0f, 0f, x) * Axis(0f, 0f, 1f, z);

        public Vector3 eulerAngles
        {
            get => new(Degrees(MathF.Asin(Math.Clamp(2f * (w * x - y * z), -1f, 1f))),
                Degrees(MathF.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y))),
                Degrees(MathF.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z))));
            set => this = Euler(value.x, value.y, value.z);
        }

        public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 t = Cross(new(q.x, q.y, q.z), v) * 2f;
            return v + t * q.w + Cross(new(q.x, q.y, q.z), t);
        }

        private static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        private static float Degrees(float radians) => (radians * 180f / MathF.PI + 360f) % 360f;

        private static Quaternion Axis(float x, float y, float z, float degrees)
        {
            float half = degrees * MathF.PI / 360f;
            return new(x * MathF.Sin(half), y * MathF.Sin(half), z * MathF.Sin(half), MathF.Cos(half));
        }
    }

    public struct Color(float r, float g, float b, float a)
    {
        public float r = r, g = g, b = b, a = a;
        public static Color red => new(1f, 0f, 0f, 1f);
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        private static readonly System.Random random = new();
        /// <summary>
        /// max is never returned, unlike Unity's float Range, which can return it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }

    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime;
    }

    // The mouse, which is also a phone's single touch; the host sets it each frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        internal static bool wasHeld;
        /// <summary>
        /// The button number is ignored, so every button reports the one held state, unlike Unity,
        /// which tracks each button on its own.
        /// </summary>
        public static bool GetMouseButton(int button) => mouseHeld;
        public static bool GetMouseButtonDown(int button) => mouseHeld && !wasHeld;
        public static bool GetMouseButtonUp(int button) => !mouseHeld && wasHeld;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // Kept in memory: they survive a scene load, not the process.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> prefs = new();
        public static int GetInt(string key) => prefs.TryGetValue(key, out object value) ? (int)value : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object value) ? (string)value : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    // Editor drawing, which does nothing here.
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
