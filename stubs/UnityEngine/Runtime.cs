// Stand-ins for Unity's player services: Input (set by the host between frames), Time (one fixed step
// a frame), Debug (keeps its log for the host), Application, Screen, Cursor, PlayerPrefs (in memory),
// Resources (the prefabs the host registered by path), and the editor attributes the scripts carry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha7, Alpha8, Alpha9,
        E, G, L, M, P, R, T, X, LeftShift, LeftControl,
        Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        // The host's part: what the player holds down and moves, set between frames.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) keys.Add(key); else keys.Remove(key);
        }

        public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);
        public static void SetAxis(string axis, float value) => axes[axis] = value;

        internal static void EndFrame()
        {
            lastKeys.Clear();
            lastKeys.UnionWith(keys);
        }

        internal static void Clear()
        {
            keys.Clear();
            lastKeys.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => !keys.Contains(KeyCode.Mouse0 + button) && lastKeys.Contains(KeyCode.Mouse0 + button);
        /// <summary>
        /// An axis the host never set gives 0 in this stub, while Unity throws for an axis that is
        /// not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
    }

    public static class Time
    {
        /// <summary>
        /// This is a fixed 0.02 every frame, while Unity gives the real time since the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine.frameCount * 0.02f;
    }

    public static class Debug
    {
        // Each entry: "Log: ...", "Warning: ...", "Error: ..." or "Exception: ...".
        public static readonly List<string> log = new List<string>();
        public static void Log(object message) => log.Add("Log: " + message);
        public static void LogWarning(object message) => log.Add("Warning: " + message);
        public static void LogError(object message) => log.Add("Error: " + message);
        public static void LogException(Exception e) => log.Add("Exception: " + e);
    }

    public static class Application
    {
        public static string dataPath = "";
        public static bool quit;
        public static readonly List<int> levelsLoaded = new List<int>();
        public static int loadedLevel => 0;
        public static void Quit() => quit = true;
        /// <summary>
        /// The index is only recorded: no scene is loaded and loadedLevel stays 0, unlike Unity.
        /// </summary>
        public static void LoadLevel(int index) => levelsLoaded.Add(index);

        internal static void Clear()
        {
            quit = false;
            levelsLoaded.Clear();
        }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static string GetString(string key) => prefs.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static int GetInt(string key) => prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        // The host's part: a prefab kept under a path, out of the scene.
        public static void Add(string path, GameObject prefab) => prefabs[path] = Engine.ToAsset(prefab);

        public static Object Load(string path) => prefabs.TryGetValue(path, out Object o) ? o : null;
        public static Object Load(string path, Type type) => Load(path) is Object o && type.IsInstanceOfType(o) ? o : null;
        /// <summary>
        /// This gives a new Font named by the path whatever type is asked, while Unity returns the
        /// built-in asset of that type.
        /// </summary>
        public static Object GetBuiltinResource(Type type, string path) => new Font { name = path };
    }

    public class Font : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute(float height) { }
    }

    public class HideInInspector : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
