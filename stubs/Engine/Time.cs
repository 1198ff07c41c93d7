// Part of the plain stand-in for the Unity engine (no renderer, physics or sound): Time, Application, Debug and Resources.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Set by EngineHost.RunFrame: deltaTime is the step times timeScale, unscaledDeltaTime the step itself.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get { return EngineHost.DeltaTime; } }

        public static float unscaledDeltaTime { get { return EngineHost.UnscaledDeltaTime; } }

        public static float timeScale { get => EngineHost.TimeScale; set => EngineHost.TimeScale = Math.Max(0f, value); }

        public static float time { get { return (float)EngineHost.ScaledTime; } }

        public static int frameCount { get { return EngineHost.FrameCount; } }
    }

    public static class Application
    {
        /// <summary>
        /// The UNITY_PERSISTENT_DATA_PATH environment variable, else ~/.local/share/train-game; read each time and
        /// created when missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "train-game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory; } }

        public static void LoadLevel(int index)
        {
            SceneManager.LoadScene(index);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Log(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            EngineHost.Log("Warning: " + (message == null ? "Null" : message.ToString()));
        }

        public static void LogError(object message)
        {
            EngineHost.Log("Error: " + (message == null ? "Null" : message.ToString()));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset() { }

        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }

        public override string ToString() { return text; }
    }

    /// <summary>
    /// Reads text files from the resources folder: UNITY_RESOURCES_PATH, else data/Resources beside the program.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        /// <summary>
        /// The first of path + ".csv", ".txt", ".xml" or "" that exists, as a TextAsset; null when none does.
        /// </summary>
        public static Object Load(string path)
        {
            string root = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(AppContext.BaseDirectory, "data", "Resources");
            }
            foreach (string extension in new[] { ".csv", ".txt", ".xml", "" })
            {
                string file = Path.Combine(root, path + extension);
                if (File.Exists(file))
                {
                    TextAsset asset = new TextAsset(File.ReadAllText(file));
                    asset.name = Path.GetFileNameWithoutExtension(path);
                    return asset;
                }
            }
            return null;
        }
    }
}
