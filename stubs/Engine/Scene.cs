// Part of the plain stand-in for the Unity engine (no renderer, physics or sound): scenes, built in code by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public int buildIndex { get; internal set; }

        public string name { get; internal set; }
    }

    /// <summary>
    /// One registered scene: its build index, name and the builder that makes its objects.
    /// </summary>
    internal sealed class SceneEntry
    {
        internal int index;
        internal string name;
        internal Action build;
        internal List<AsyncOperation> operations = new List<AsyncOperation>();
    }

    /// <summary>
    /// A load only records the request; at the end of the frame the loaded scene's objects are destroyed and the new scene's
    /// builder runs. Requested outside a frame, the load happens at once.
    /// </summary>
    public class SceneManager
    {
        public SceneManager() { }

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            SceneEntry entry = new SceneEntry();
            entry.index = buildIndex;
            entry.name = name;
            entry.build = build;
            EngineHost.Scenes[buildIndex] = entry;
        }

        public static int sceneCountInBuildSettings { get { return EngineHost.Scenes.Count; } }

        public static Scene GetActiveScene()
        {
            Scene scene = new Scene();
            scene.buildIndex = EngineHost.ActiveScene == null ? -1 : EngineHost.ActiveScene.index;
            scene.name = EngineHost.ActiveScene == null ? string.Empty : EngineHost.ActiveScene.name;
            return scene;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Request(Find(sceneBuildIndex, null), sceneBuildIndex.ToString());
        }

        public static void LoadScene(string sceneName)
        {
            Request(Find(-1, sceneName), sceneName);
        }

        /// <summary>
        /// As LoadScene; an additive load is not supported and replaces the scene too.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Request(Find(-1, sceneName), sceneName);
        }

        static SceneEntry Find(int index, string name)
        {
            foreach (SceneEntry entry in EngineHost.Scenes.Values)
            {
                if (name == null ? entry.index == index : entry.name == name)
                {
                    return entry;
                }
            }
            return null;
        }

        static AsyncOperation Request(SceneEntry entry, string what)
        {
            AsyncOperation operation = new AsyncOperation();
            if (entry == null)
            {
                Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been registered");
                return operation;
            }
            entry.operations.Add(operation);
            EngineHost.RequestLoad(entry);
            return operation;
        }
    }
}
