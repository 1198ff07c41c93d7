// Part of the plain stand-in for the Unity engine (no renderer, physics or sound): frames, scene loads, lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// What the example host and the tests drive the engine through. A frame (RunFrame): time, trigger enters, Start,
    /// NextFrame actions, NavMeshAgent moves, Update, coroutines, the destroy queue, a requested scene load, PlayerPrefs saved.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>
        /// Where Debug.Log, LogError, LogWarning and the exceptions caught in scripts go.
        /// </summary>
        public static Action<string> Log = Console.WriteLine;

        public static int FrameCount { get; private set; }

        /// <summary>
        /// True while a scene builder runs; Awake and OnEnable wait until it returns.
        /// </summary>
        public static bool IsBuilding { get; private set; }

        internal static double ScaledTime;
        internal static float DeltaTime;
        internal static float UnscaledDeltaTime;
        internal static float TimeScale = 1f;

        internal static readonly Dictionary<int, SceneEntry> Scenes = new Dictionary<int, SceneEntry>();
        internal static SceneEntry ActiveScene;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Component> pendingWake = new List<Component>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<Type, MethodInfo[]> hooks = new Dictionary<Type, MethodInfo[]>();
        static List<Action> nextFrame = new List<Action>();
        static HashSet<long> overlaps = new HashSet<long>();
        static SceneEntry pendingLoad;
        static bool inFrame;
        static bool loading;

        const int Awake = 0, OnEnable = 1, OnDisable = 2, Start = 3, Update = 4, OnDestroy = 5, OnTriggerEnter = 6;

        /// <summary>
        /// The root of an asset held outside the scene: objects parented under it belong to it.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.isPrefabRoot = true;
            return prefab;
        }

        public static void NextFrame(Action action) { nextFrame.Add(action); }

        public static void RunFrame(float step)
        {
            if (inFrame)
            {
                throw new InvalidOperationException("RunFrame called inside a frame");
            }
            inFrame = true;
            try
            {
                FrameCount++;
                UnscaledDeltaTime = step;
                DeltaTime = step * TimeScale;
                ScaledTime += DeltaTime;
                // Trigger enters run here before this frame's Start calls, so a script made during
                // the previous frame can get OnTriggerEnter before its Start. Unity runs Start
                // before the first physics step and its trigger messages.
                Triggers();
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.isOn && !mb.started && !mb.destroyed)
                    {
                        mb.started = true;
                        IEnumerator routine = Call(mb, Start) as IEnumerator;
                        if (routine != null && mb.isOn)
                        {
                            mb.StartCoroutine(routine);
                        }
                    }
                }
                List<Action> actions = nextFrame;
                nextFrame = new List<Action>();
                foreach (Action action in actions)
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }
                foreach (Component c in components.ToArray())
                {
                    if (c is NavMeshAgent && c.isOn && !c.destroyed)
                    {
                        ((NavMeshAgent)c).Step(DeltaTime);
                    }
                }
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.isOn && mb.started && !mb.destroyed)
                    {
                        Call(mb, Update);
                    }
                }
                Coroutines.Resume();
                foreach (KeyValuePair<Object, double> entry in destroyQueue.ToArray())
                {
                    if (ScaledTime >= entry.Value - 1e-6 || Object.IsNull(entry.Key))
                    {
                        destroyQueue.Remove(entry);
                        DestroyNow(entry.Key);
                    }
                }
                if (pendingLoad != null)
                {
                    Load();
                }
                // PlayerPrefs are written at the end of every frame here. Unity writes them only
                // on PlayerPrefs.Save or when the application quits.
                PlayerPrefs.Flush();
                objects.RemoveAll(o => o.destroyed);
                components.RemoveAll(c => c.destroyed);
                behaviours.RemoveAll(c => c.destroyed);
            }
            finally
            {
                inFrame = false;
            }
        }

        /// <summary>
        /// For tests: destroys every scene object, drops the prefabs, pending loads and NextFrame calls, forgets the
        /// registered scenes, sets time and timeScale back, saves PlayerPrefs if they changed and reloads them from the
        /// current persistentDataPath.
        /// </summary>
        public static void Reset()
        {
            DestroyScene();
            objects.ForEach(o => o.destroyed = true);
            components.ForEach(c => c.destroyed = true);
            objects.Clear();
            components.Clear();
            behaviours.Clear();
            pendingWake.Clear();
            destroyQueue.Clear();
            nextFrame.Clear();
            overlaps.Clear();
            Coroutines.Clear();
            Scenes.Clear();
            ActiveScene = pendingLoad = null;
            IsBuilding = loading = false;
            TimeScale = 1f;
            ScaledTime = DeltaTime = UnscaledDeltaTime = 0f;
            FrameCount = 0;
            RenderSettings.ambientSkyColor = Color.black;
            RenderSettings.skybox = null;
            PlayerPrefs.Reload();
        }

        /// <summary>
        /// Carried out at the end of the frame, or at once when no frame, build or load is running.
        /// </summary>
        internal static void RequestLoad(SceneEntry scene)
        {
            pendingLoad = scene;
            // When no frame is running, the load completes inside this call, so the new scene's
            // objects exist and are awake as soon as it returns. Unity's SceneManager.LoadScene
            // never loads at once: the scene loads in the next frame.
            while (pendingLoad != null && !inFrame && !IsBuilding && !loading)
            {
                Load();
            }
        }

        /// <summary>
        /// Destroys the loaded scene's objects, runs the new scene's builder, then wakes what it made.
        /// </summary>
        static void Load()
        {
            SceneEntry scene = pendingLoad;
            pendingLoad = null;
            loading = true;
            try
            {
                DestroyScene();
                destroyQueue.RemoveAll(entry => Object.IsNull(entry.Key));
                ActiveScene = scene;
                pendingWake.Clear();
                IsBuilding = true;
                try
                {
                    scene.build();
                }
                finally
                {
                    IsBuilding = false;
                }
                Component[] queued = pendingWake.ToArray();
                pendingWake.Clear();
                WakeAll(queued);
                scene.operations.ForEach(operation => operation.isDone = true);
                scene.operations.Clear();
            }
            finally
            {
                loading = false;
            }
        }

        static void DestroyScene()
        {
            foreach (GameObject obj in objects.ToArray())
            {
                if (!obj.destroyed && obj.transform.parentTransform == null && !obj.isPrefabRoot)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void Register(GameObject obj) { objects.Add(obj); }

        internal static void Register(Component c)
        {
            components.Add(c);
            if (c is MonoBehaviour)
            {
                behaviours.Add((MonoBehaviour)c);
            }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject obj in objects.ToArray())
            {
                if (obj.IsLive)
                {
                    yield return obj;
                }
            }
        }

        /// <summary>
        /// Components (or GameObjects) of that type on active objects of the loaded scene, in creation order.
        /// </summary>
        internal static IEnumerable<Object> FindAll(Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                foreach (GameObject obj in SceneObjects())
                {
                    yield return obj;
                }
                yield break;
            }
            foreach (Component c in components.ToArray())
            {
                if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.IsLive)
                {
                    yield return c;
                }
            }
        }

        /// <summary>
        /// New components (one added, or a finished clone's in the order they were made): queued while a builder runs,
        /// woken at once on an active scene object.
        /// </summary>
        internal static void Added(IEnumerable<Component> added)
        {
            if (IsBuilding)
            {
                pendingWake.AddRange(added);
            }
            else
            {
                WakeAll(added);
            }
        }

        static void WakeAll(IEnumerable<Component> all)
        {
            foreach (Component c in all)
            {
                if (!c.destroyed && !c.awoken && c.gameObject.IsLive)
                {
                    Wake(c);
                }
            }
        }

        static void Wake(Component c)
        {
            c.awoken = true;
            if (c is MonoBehaviour)
            {
                Call(c, Awake);
            }
            SyncEnabled(c);
        }

        /// <summary>
        /// Awake and OnEnable of a ScriptableObject, as CreateInstance does.
        /// </summary>
        internal static void WakeAsset(ScriptableObject asset)
        {
            Call(asset, Awake);
            Call(asset, OnEnable);
        }

        internal static void SyncEnabled(Component c)
        {
            bool on = !c.destroyed && !c.dying && c.IsEnabledFlag && c.gameObject.IsLive;
            if (c.awoken && on != c.isOn)
            {
                c.isOn = on;
                if (c is MonoBehaviour)
                {
                    Call(c, on ? OnEnable : OnDisable);
                }
            }
        }

        /// <summary>
        /// After an object's activity or parent changed: wakes, enables or disables the components under it; coroutines
        /// stop on inactive objects.
        /// </summary>
        internal static void SyncTree(GameObject root)
        {
            List<Component> all = new List<Component>();
            GatherTree(root, new List<GameObject>(), all);
            foreach (Component c in all)
            {
                bool live = !c.dying && c.gameObject.IsLive;
                if (live && !c.awoken)
                {
                    if (!IsBuilding)
                    {
                        Wake(c);
                    }
                }
                else if (!c.dying && !c.destroyed)
                {
                    SyncEnabled(c);
                    if (!live && c is MonoBehaviour)
                    {
                        Coroutines.Stop((MonoBehaviour)c, co => true);
                    }
                }
            }
        }

        internal static void GatherTree(GameObject obj, List<GameObject> tree, List<Component> all)
        {
            tree.Add(obj);
            all.AddRange(obj.components);
            foreach (Transform child in obj.transform.children.ToArray())
            {
                GatherTree(child.gameObject, tree, all);
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (!Object.IsNull(obj))
            {
                destroyQueue.Add(new KeyValuePair<Object, double>(obj, ScaledTime + Math.Max(0f, t)));
            }
        }

        /// <summary>
        /// OnDisable, then OnDestroy, then the object and everything under it compare equal to null.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj) || obj.dying)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not allowed: destroy the GameObject instead");
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            List<Component> all = new List<Component>();
            if (obj is GameObject)
            {
                GatherTree((GameObject)obj, tree, all);
            }
            else if (obj is Component)
            {
                all.Add((Component)obj);
            }
            obj.dying = true;
            tree.ForEach(o => o.dying = true);
            all.ForEach(c => c.dying = true);
            foreach (Component c in all)
            {
                if (c.isOn && c is MonoBehaviour)
                {
                    c.isOn = false;
                    Call(c, OnDisable);
                }
            }
            foreach (Component c in all)
            {
                if (c is MonoBehaviour)
                {
                    if (c.awoken)
                    {
                        Call(c, OnDestroy);
                    }
                    Coroutines.Stop((MonoBehaviour)c, co => true);
                }
                c.destroyed = true;
                c.isOn = false;
            }
            tree.ForEach(o => o.destroyed = true);
            if (obj is GameObject)
            {
                ((GameObject)obj).transform.Attach(null);
            }
            else if (obj is Component)
            {
                ((Component)obj).gameObject.components.Remove((Component)obj);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// Each pair of colliders (one a trigger) that began to overlap this frame calls OnTriggerEnter on the enabled
        /// scripts of both objects. The colliders are spheres round transform.position.
        /// </summary>
        static void Triggers()
        {
            List<Collider> live = new List<Collider>();
            foreach (Component c in components.ToArray())
            {
                Collider collider = c as Collider;
                if (collider != null && collider.enabled && !collider.destroyed && collider.gameObject.IsLive)
                {
                    live.Add(collider);
                }
            }
            Vector3[] centres = new Vector3[live.Count];
            float[] radii = new float[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                centres[i] = live[i].transform.position;
                radii[i] = live[i].Radius;
            }
            HashSet<long> now = new HashSet<long>();
            List<Collider[]> begun = new List<Collider[]>();
            for (int i = 0; i < live.Count; i++)
            {
                if (!live[i].isTrigger)
                {
                    continue;
                }
                for (int j = 0; j < live.Count; j++)
                {
                    if (j == i || (live[j].isTrigger && j < i) || ReferenceEquals(live[i].gameObject, live[j].gameObject))
                    {
                        continue;
                    }
                    // Two colliders overlap when the distance between their centres is at most the
                    // sum of their radii. For example, radii 0.5 and 1 overlap up to 1.5 apart.
                    // Unity tests the colliders' real shapes and needs a Rigidbody on one of the
                    // pair, which is not checked here.
                    float reach = radii[i] + radii[j];
                    if ((centres[i] - centres[j]).sqrMagnitude > reach * reach)
                    {
                        continue;
                    }
                    long key = PairKey(live[i], live[j]);
                    if (now.Add(key) && !overlaps.Contains(key))
                    {
                        begun.Add(new[] { live[i], live[j] });
                    }
                }
            }
            overlaps = now;
            foreach (Collider[] pair in begun)
            {
                SendTriggerEnter(pair[0], pair[1]);
                SendTriggerEnter(pair[1], pair[0]);
            }
        }

        static long PairKey(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        static void SendTriggerEnter(Collider self, Collider other)
        {
            if (self.destroyed || other.destroyed)
            {
                return;
            }
            foreach (Component c in self.gameObject.components.ToArray())
            {
                // Only enabled, awake scripts get the message here. Unity also sends trigger
                // messages to disabled MonoBehaviours.
                if (c is MonoBehaviour && c.isOn && !c.destroyed)
                {
                    Call(c, OnTriggerEnter, other);
                }
            }
        }

        /// <summary>
        /// A method by name on the type or its bases up to MonoBehaviour or ScriptableObject, public or not.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, Type[] parameters)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, parameters, null);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        static object Call(Object target, int hook, params object[] args)
        {
            MethodInfo[] methods;
            Type type = target.GetType();
            if (!hooks.TryGetValue(type, out methods))
            {
                methods = new MethodInfo[7];
                string[] names = { "Awake", "OnEnable", "OnDisable", "Start", "Update", "OnDestroy" };
                for (int i = 0; i < names.Length; i++)
                {
                    methods[i] = FindMethod(type, names[i], Type.EmptyTypes);
                }
                methods[OnTriggerEnter] = FindMethod(type, "OnTriggerEnter", new[] { typeof(Collider) });
                hooks[type] = methods;
            }
            MethodInfo method = methods[hook];
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>
        /// "Exception: " with the message and the first line of the stack.
        /// </summary>
        internal static void LogException(Exception e)
        {
            string stack = e.StackTrace ?? string.Empty;
            int end = stack.IndexOf('\n');
            string first = (end >= 0 ? stack.Substring(0, end) : stack).Trim();
            // Only the message and the first stack line are logged, always after the word
            // "Exception". Unity logs the exception's own type name and the whole stack trace.
            Log("Exception: " + e.Message + (first.Length > 0 ? " " + first : string.Empty));
        }
    }
}
