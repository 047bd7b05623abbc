// Stand-in for the Unity engine's static services (UnityEngine: Time, Input, KeyCode, Camera, Screen, Debug,
// Application, RuntimePlatform, Resources, PlayerPrefs) and its 2D physics (Collider2D, BoxCollider2D,
// Physics2D). What the host feeds in (time, pointer, keys, paths, platform) comes from UnityEngine.Host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time;
        internal static float s_deltaTime;

        public static float time { get { return (float)s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        internal static Vector3 s_mousePosition;
        internal static bool s_mouseHeld;
        internal static bool s_mouseDown;
        internal static bool s_mouseUp;
        internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return s_mousePosition; } }

        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read false, unlike Unity, which
        /// reports the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_mouseUp; }
        public static bool GetMouseButton(int button) { return button == 0 && s_mouseHeld; }
        public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 720 by 1280, while Unity reports the real window or device size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    /// <summary>
    /// The one orthographic camera: 100 screen pixels a world unit, the screen's centre at world 0,0.
    /// </summary>
    public class Camera : Behaviour
    {
        const float PixelsPerUnit = 100f;
        static Camera s_main;

        /// <summary>
        /// Unity gives the first enabled camera tagged MainCamera, or null when there is none; this
        /// stub instead makes a camera at z -10 on first use and keeps it across scene loads.
        /// </summary>
        public static Camera main
        {
            get
            {
                if (!s_main)
                {
                    GameObject go = new GameObject("Main Camera");
                    go.m_keepOnLoad = true;
                    go.transform.position = new Vector3(0f, 0f, -10f);
                    s_main = go.AddComponent<Camera>();
                }
                return s_main;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (screen.x - Screen.width / 2f) / PixelsPerUnit, c.y + (screen.y - Screen.height / 2f) / PixelsPerUnit, c.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 c = transform.position;
            return new Vector3((world.x - c.x) * PixelsPerUnit + Screen.width / 2f, (world.y - c.y) * PixelsPerUnit + Screen.height / 2f, world.z - c.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return Host.Platform; } }
        public static string streamingAssetsPath { get { return Host.StreamingAssetsPath; } }
        public static string persistentDataPath { get { return Directory.CreateDirectory(Host.PersistentDataPath).FullName; } }

        /// <summary>
        /// OpenURL only logs the link, and Quit saves the prefs and logs without ending the process
        /// as Unity's Quit does.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            Debug.Log("Application.Quit");
        }
    }

    /// <summary>
    /// Assets the host registered by path; any other path gives a blank placeholder named after it (missing art).
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_placeholders = new Dictionary<string, Object>();

        /// <summary>
        /// A path with no registered asset gives a placeholder here, where Unity's Resources.Load
        /// returns null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            if (s_assets.TryGetValue(path, out asset))
            {
                if (asset is T)
                {
                    return (T)asset;
                }
                if (asset is GameObject && typeof(Component).IsAssignableFrom(typeof(T)))
                {
                    return ((GameObject)asset).GetComponent<T>();
                }
            }
            string key = typeof(T).Name + ":" + path;
            if (!s_placeholders.TryGetValue(key, out asset) || !asset)
            {
                asset = Placeholder(typeof(T), path);
                s_placeholders[key] = asset;
            }
            return (T)asset;
        }

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        static Object Placeholder(Type type, string path)
        {
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                Engine.MakeAsset(go);
                return type == typeof(GameObject) || type == typeof(Object) ? (Object)go : go.AddComponent(type);
            }
            if (type == typeof(Sprite))
            {
                Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
                sprite.name = path;
                return sprite;
            }
            Object o = type == typeof(Texture) ? new Texture2D(1, 1) : (Object)Activator.CreateInstance(type, true);
            o.name = path;
            return o;
        }

        internal static void Clear()
        {
            s_assets.Clear();
            s_placeholders.Clear();
        }
    }

    /// <summary>
    /// Kept in memory, written by Save() to a file under Application.persistentDataPath and read back from it on
    /// first use.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                            {
                                s_values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                            }
                        }
                    }
                }
                return s_values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v;
            int i;
            return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values)
            {
                lines.Add(Escape(pair.Key) + "\t" + Escape(pair.Value));
            }
            File.WriteAllLines(FilePath, lines);
        }

        internal static void Forget()
        {
            s_values = null;
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); }
        }

        public bool OverlapPoint(Vector2 point)
        {
            return enabled && gameObject.activeInHierarchy && bounds.Contains(point);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>
        /// The box takes the transform's position and scale but not its rotation, so a rotated
        /// collider keeps its unrotated extents, unlike Unity, whose bounds enclose the rotated
        /// box.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
            }
        }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                foreach (Collider2D col in go.GetComponents<Collider2D>())
                {
                    if (col.OverlapPoint(point))
                    {
                        hits.Add(col);
                    }
                }
            }
            return hits.ToArray();
        }
    }
}
