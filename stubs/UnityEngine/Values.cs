// Stand-in for Unity's value types and small static helpers: Vector2, Vector3, Color, Mathf,
// Debug (prints to stdout), Application (OpenURL prints the URL; LoadLevelAsync loads a scene
// on the next frame) and WWW.EscapeURL.
using System;
using System.Web;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 one = new Vector3(1, 1, 1);
        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static readonly Color white = new Color(1, 1, 1, 1);
        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static int Abs(int value) { return Math.Abs(value); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Console.WriteLine("[phone] open " + url); }
        /// <summary>
        /// Returns nothing, unlike Unity's LoadLevelAsync, which returns an AsyncOperation the
        /// caller can poll.
        /// </summary>
        public static void LoadLevelAsync(string name) { Engine.LoadScene(name); }
    }

    public static class WWW
    {
        public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s); }
    }
}
