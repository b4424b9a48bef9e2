// Stand-in for Unity's engine: static services (Time, Application, Debug, Screen, PlayerPrefs, Resources,
// SceneManager, Physics2D, LayerMask, Social, UNet's NetworkClient/NetworkServer).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            // realtimeSinceStartup grows only by the dt passed in here, so it stands still between
            // frames, unlike Unity, where it reads the real clock.
            unscaledDeltaTime = dt; unscaledTime += dt; realtimeSinceStartup += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void Reset()
        {
            deltaTime = time = unscaledDeltaTime = unscaledTime = realtimeSinceStartup = 0;
            fixedDeltaTime = 0.02f; timeScale = 1f; frameCount = 0;
        }
    }

    public class Application
    {
        /// Set by the host or a test (a stand-in; Unity's is read-only).
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
        public static int targetFrameRate { get; set; } = -1;
        /// Set by Quit(); the host polls it.
        public static bool quitRequested;
        /// <summary>
        /// Only prints the URL; no browser is opened, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void Quit() { Console.WriteLine("Quit"); quitRequested = true; }
    }

    public class Debug
    {
        public static bool isDebugBuild { get; set; }
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => LogError(e);
    }

    public sealed class Screen
    {
        /// <summary>
        /// Settable here so a test can choose the resolution; in Unity, width and height are
        /// read-only and follow the window or device.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    /// Kept in PlayerPrefs.json under Application.persistentDataPath, as Unity keeps them on the device:
    /// read on the first use after that folder is set, written on each change.
    public class PlayerPrefs
    {
        /// The file's form: the values by type.
        class Values
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Values values;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Values Current
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath) ? System.Text.Json.JsonSerializer.Deserialize<Values>(File.ReadAllText(FilePath)) : new Values();
                }
                return values;
            }
        }
        public static int GetInt(string key, int defaultValue = 0) => Current.ints.TryGetValue(key, out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Current.floats.TryGetValue(key, out var f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Current.strings.TryGetValue(key, out var s) ? s : defaultValue;
        public static void SetInt(string key, int value) { Remove(key); Current.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Current.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Current.strings[key] = value; Save(); }
        public static bool HasKey(string key) => Current.ints.ContainsKey(key) || Current.floats.ContainsKey(key) || Current.strings.ContainsKey(key);
        public static void DeleteKey(string key) { Remove(key); Save(); }
        public static void DeleteAll() { loadedFrom = FilePath; values = new Values(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(Current));
        }
        static void Remove(string key) { Current.ints.Remove(key); Current.floats.Remove(key); Current.strings.Remove(key); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; } = "";
        public override string ToString() => text;
    }

    public sealed class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        internal static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();
        static readonly Type[] artTypes = { typeof(Sprite), typeof(AudioClip), typeof(Font), typeof(Material), typeof(Texture2D), typeof(Audio.AudioMixer), typeof(GameObject) };

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        /// A registered asset; a TextAsset read from Resources/ next to the program; else, for art and prefabs,
        /// a blank placeholder named after the path (cached per path).
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out var asset) && asset)
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject prefab && typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (var ext in new[] { ".json", ".csv", ".txt" })
                {
                    var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
                if (type == typeof(TextAsset)) return null;
            }
            // Other types give null for a path with no asset, as Unity does. The art types below
            // never give null here, unlike Unity, so a misspelt or missing path still yields a
            // blank placeholder instead of null.
            if (!artTypes.Contains(type)) return null;
            if (placeholders.TryGetValue((path, type), out var p) && p) return p;
            var name = path.Substring(path.LastIndexOf('/') + 1);
            Object made = type == typeof(GameObject) ? EngineLoop.NewPrefab(name)
                : type == typeof(Sprite) ? new Sprite(new Rect(0, 0, 100, 100)) : (Object)Activator.CreateInstance(type, true);
            made.name = name;
            return placeholders[(path, type)] = made;
        }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string>();
        internal static void Reset() { names.Clear(); names.AddRange(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" }); }
        static LayerMask() => Reset();

        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// A stable number per name (0..31; "Default" is 0).
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            if (names.Count >= 32) return -1;
            // Any unknown name is added here as a new layer while fewer than 32 exist, unlike
            // Unity, which gives -1 for every name not defined in the project's layer settings. So
            // here -1 comes only from an empty name or a full table.
            names.Add(layerName);
            return names.Count - 1;
        }
    }

    public class Physics2D
    {
        public const int AllLayers = -1;
        /// Active, enabled colliders on a layer in the mask whose transform lies within the radius; no simulation.
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = AllLayers) =>
            Object.FindObjectsOfType<Collider2D>()
                .Where(c => c._enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && ((Vector2)c.transform.position - point).magnitude <= radius)
                .ToArray();
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        /// Recorded; it takes effect at the end of the frame (EngineLoop).
        public static void LoadScene(string sceneName) => EngineLoop.LoadScene(sceneName);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }
    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
    internal sealed class LocalUser : ILocalUser
    {
        public string userName => "";
        public string id => "0";
        public bool authenticated => false;
        public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
    }
}

namespace UnityEngine
{
    /// No game service here: the local user is never signed in.
    public static class Social
    {
        public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();
        public static void ShowAchievementsUI() => Debug.Log("Social: achievements UI is not available");
    }
}

namespace UnityEngine.Networking
{
    /// UNet: no networking here.
    public class NetworkClient { public static bool active => false; }
    public class NetworkServer { public static bool active => false; }
}
