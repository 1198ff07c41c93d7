// Part of the plain stand-in for the Unity engine (no renderer, physics or sound): Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool isOn;
        internal bool started;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        public string tag { get => owner.tag; set => owner.tag = value; }

        public bool CompareTag(string tag) { return owner.CompareTag(tag); }

        internal override string GetName() { return owner != null ? owner.name : base.GetName(); }

        internal override void SetName(string value)
        {
            if (owner != null)
            {
                owner.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        /// <summary>
        /// Whether OnEnable has its part: a Behaviour's enabled flag, always true for other components.
        /// </summary>
        internal virtual bool IsEnabledFlag { get { return true; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }

        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool enabledFlag = true;

        /// <summary>
        /// OnEnable and OnDisable follow each change of (enabled and active in the hierarchy) once the component is awake.
        /// </summary>
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag != value)
                {
                    enabledFlag = value;
                    EngineHost.SyncEnabled(this);
                }
            }
        }

        internal override bool IsEnabledFlag { get { return enabledFlag; } }
    }

    /// <summary>
    /// Awake, OnEnable, OnDisable, Start, Update, OnDestroy and OnTriggerEnter are the script's own methods, found by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine at once up to its first yield; the rest runs after the frame's Updates.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (destroyed || !gameObject.activeInHierarchy || gameObject.IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)EngineHost.FindMethod(GetType(), methodName, Type.EmptyTypes).Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }

        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.routine == routine); }

        /// <summary>
        /// Stops the coroutines that were started from a method of that name.
        /// </summary>
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.methodName == methodName); }

        public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }
    }
}
