// Part of the plain stand-in for the Unity engine (no renderer, physics or sound): GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// new GameObject joins the loaded scene; parented under a prefab root (EngineHost.CreatePrefab) it becomes part of
    /// that asset.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefabRoot;
        bool active = true;

        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            EngineHost.Register(this);
            Transform t = rectTransform ? new RectTransform() : new Transform();
            Attach(t);
            transform = t;
        }

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string tag) { return this.tag == tag; }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
        }

        internal bool IsAsset { get { return transform.root.gameObject.isPrefabRoot; } }

        /// <summary>
        /// A live object of the loaded scene that is active in the hierarchy.
        /// </summary>
        internal bool IsLive { get { return !destroyed && activeInHierarchy && !IsAsset; } }

        public void SetActive(bool value)
        {
            if (active == value || destroyed)
            {
                return;
            }
            active = value;
            EngineHost.SyncTree(this);
        }

        internal void SetActiveRaw(bool value) { active = value; }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            EngineHost.Register(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the [RequireComponent] types first when they are missing. Awake and OnEnable run at once on an active scene
        /// object, after the scene builder while one runs, and never on an asset.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (destroyed || componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent failed: " + componentType);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform))
                {
                    transform = transform.ReplaceWithRect();
                }
                return transform;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            Serializer.ApplyDefaults(component, 0);
            EngineHost.Added(new[] { component });
            return component;
        }

        internal void ReplaceTransform(Transform old, Transform replacement)
        {
            components[components.IndexOf(old)] = replacement;
            replacement.owner = this;
            EngineHost.Register(replacement);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        /// <summary>
        /// This object first, then its children depth first; inactive objects are skipped unless includeInactive.
        /// </summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        static void Collect<T>(GameObject obj, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !obj.activeInHierarchy)
            {
                return;
            }
            result.AddRange(obj.GetComponents<T>());
            foreach (Transform child in obj.transform.children.ToArray())
            {
                Collect(child.gameObject, includeInactive, result);
            }
        }

        /// <summary>
        /// This object first, then its parents.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// The first active object of the loaded scene with that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            return EngineHost.SceneObjects().FirstOrDefault(obj => obj.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.SceneObjects().Where(obj => obj.tag == tag).ToArray();
        }
    }
}
