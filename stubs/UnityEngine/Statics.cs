// Stand-in for Unity's static services (Time, Random, Screen, Application, Input, PlayerPrefs, Resources, Debug) and
// attributes, written from this game's calls. Prefs are kept in memory and in the file PlayerPrefs.FilePath names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public const float FrameTime = 0.02f;

        /// <summary>
        /// Fixed at 0.02 s per frame here, unlike Unity, where it is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime { get { return FrameTime; } }
        public static float time { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            time += FrameTime;
            timeSinceLevelLoad += FrameTime;
        }

        internal static void Reset()
        {
            frameCount = 0;
            time = 0;
            timeSinceLevelLoad = 0;
        }
    }

    /// <summary>
    /// Seeded, so runs repeat.
    /// </summary>
    public static class Random
    {
        /// <summary>
        /// Seeded with 1 at start and on Reset, so every run draws the same numbers, unlike Unity,
        /// which seeds differently each run.
        /// </summary>
        private static System.Random random = new System.Random(1);

        /// <summary>
        /// NextDouble never returns 1, unlike Unity's value, whose range includes 1.0.
        /// </summary>
        public static float value { get { return (float)random.NextDouble(); } }

        internal static void Reset() { random = new System.Random(1); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        /// <summary>
        /// The fullscreen argument is ignored here; Unity also switches the fullscreen mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        public static string loadedLevelName { get; internal set; }

        /// <summary>
        /// The scene loads at the start of the next frame.
        /// </summary>
        public static void LoadLevel(string name) { Engine.RequestScene(name); }

        public static void Quit() { Engine.QuitRequested = true; }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only Escape is defined here; Unity's KeyCode has a member for every key.
        /// </summary>
        Escape = 27
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store = new Store();
        private static string path;

        /// <summary>
        /// The file Save writes; setting it reads what the file holds. Null keeps prefs in memory.
        /// </summary>
        public static string FilePath
        {
            get { return path; }
            set
            {
                path = value;
                store = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
            }
        }

        internal static void Reset() { FilePath = null; }

        public static bool HasKey(string key) { return store.Ints.ContainsKey(key) || store.Strings.ContainsKey(key); }

        public static int GetInt(string key)
        {
            int value;
            return store.Ints.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value) { store.Ints[key] = value; }

        public static string GetString(string key)
        {
            string value;
            return store.Strings.TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value) { store.Strings[key] = value; }

        public static void Save()
        {
            if (path != null)
            {
                File.WriteAllText(path, JsonSerializer.Serialize(store));
            }
        }
    }

    /// <summary>
    /// Loads from the Resources folder beside the program: .json and .txt give a TextAsset; any
    /// other file gives a blank AudioClip or Sprite when one is asked for.
    /// </summary>
    public static class Resources
    {
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, null); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        private static Object Load(string path, Type type)
        {
            var full = Path.Combine(Folder, path);
            var dir = Path.GetDirectoryName(full);
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault() : null;
            if (file == null)
            {
                return null;
            }
            var ext = Path.GetExtension(file);
            if ((type == null || type == typeof(TextAsset)) && (ext == ".json" || ext == ".txt"))
            {
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            if (type == typeof(AudioClip) || (type == null && ext == ".wav"))
            {
                return new AudioClip { name = Path.GetFileName(path) };
            }
            if (type == typeof(Sprite))
            {
                // Whatever the file holds, this gives a blank 100 by 100 sprite, unlike Unity,
                // which loads the image itself.
                return Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100);
            }
            return null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            if (Engine.Log != null)
            {
                Engine.Log(message == null ? "Null" : message.ToString());
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored; Unity adds the required component whenever this one is added.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
