// Stands in for the Unity engine (not the engine): time, input, the cursor, the application,
// the log, random numbers and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => 1f / 60f;
    }

    public enum KeyCode { W, A, S, D, Space, LeftShift, Escape, Mouse0, Mouse1 }

    /// <summary>What is held is set before each frame by whoever runs the loop.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static float mouseX, mouseY;
        private static HashSet<KeyCode> m_last = new HashSet<KeyCode>();

        internal static void EndFrame() => m_last = new HashSet<KeyCode>(held);

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !m_last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && m_last.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Axis(KeyCode.D, KeyCode.A);
                case "Vertical": return Axis(KeyCode.W, KeyCode.S);
                case "Mouse X": return mouseX;
                case "Mouse Y": return mouseY;
                default: throw new ArgumentException("Input axis " + axisName + " is not set up");
            }
        }

        static float Axis(KeyCode positive, KeyCode negative) => (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        /// <summary>Set once Quit has been asked for; the start ends on it.</summary>
        public static bool quitting { get; internal set; }

        public static void Quit() => quitting = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        private static readonly System.Random m_random = new System.Random();

        public static float Range(float min, float max) => min + (float)m_random.NextDouble() * (max - min);
        public static int Range(int min, int max) => m_random.Next(min, max);
    }

    public static class Physics2D
    {
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The name of the scene last loaded; loading unloads nothing.</summary>
        public static string activeScene { get; private set; }

        public static void LoadScene(string sceneName) => activeScene = sceneName;
    }
}
