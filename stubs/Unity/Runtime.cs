// Stand-in for the Unity engine (UnityEngine): Time, Input (with stand-in-only Host* feeders),
// Screen, Application (settable platform and data path), Debug (writes to Host.Log) and
// Resources (text files under Host.ResourcesFolder).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { None, Backspace = 8, Return = 13, Escape = 27, Space = 32, Mouse0 = 323 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // The host feeds the mouse, as Unity's touch-to-mouse simulation does; touchCount stays 0.
    public static class Input
    {
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        static bool pressedNext, pressed, pressedBefore;
        static Vector3 positionNext;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => default;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) || (key == KeyCode.Mouse0 && GetMouseButtonDown(0));
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed && !pressedBefore;
        public static bool GetMouseButtonUp(int button) => button == 0 && !pressed && pressedBefore;
        public static bool GetMouseButton(int button) => button == 0 && pressed;

        // Stand-in only: the key is down during the next frame.
        public static void HostKeyDown(KeyCode key) => keysNext.Add(key);

        // Stand-in only: mouse button 0 and position from the next frame on.
        public static void HostMouse(bool isPressed, Vector3 screenPosition)
        {
            pressedNext = isPressed;
            positionNext = screenPosition;
        }

        internal static void NextFrame()
        {
            keys = keysNext;
            keysNext = new HashSet<KeyCode>();
            pressedBefore = pressed;
            pressed = pressedNext;
            mousePosition = positionNext;
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string persistentDataPath { get; set; } = Path.Combine(System.AppContext.BaseDirectory, "PersistentData");
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log.WriteLine(message);
        public static void LogWarning(object message) => Host.Log.WriteLine("Warning: " + message);
        public static void LogError(object message) => Host.Log.WriteLine("Error: " + message);
    }

    public class TextAsset : Object
    {
        public string text { get; }
        internal TextAsset(string name, string text) { this.name = name; this.text = text; }
    }

    // Only text assets exist: Load gives null for anything else (art is not there).
    public static class Resources
    {
        public static Object Load(string path)
        {
            foreach (var ext in new[] { ".json", ".txt", ".bytes" })
            {
                var file = Path.Combine(Host.ResourcesFolder, path + ext);
                if (File.Exists(file)) return new TextAsset(Path.GetFileName(path), File.ReadAllText(file));
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}
