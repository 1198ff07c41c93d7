// Part of the plain stand-in for the Unity engine (no renderer, physics or sound): Object and ScriptableObject.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed object compares equal to null, as in Unity. Public members stay few, so that XmlSerializer can write the
    /// objects a save file holds (only name is written).
    /// </summary>
    public class Object
    {
        static int nextId;

        readonly int id = ++nextId;
        string objectName = string.Empty;
        internal bool destroyed;
        internal bool dying;

        public string name { get => GetName(); set => SetName(value); }

        internal virtual string GetName() { return objectName; }

        internal virtual void SetName(string value) { objectName = value; }

        public int GetInstanceID() { return id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>
        /// Compares references only, so a destroyed object's Equals(null) is false here, while
        /// Unity's Object.Equals applies the same null rule as ==, which makes it true for a
        /// destroyed object.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return id; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Serializer.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Serializer.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Serializer.Instantiate(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Serializer.Instantiate(original, parent, true, position, rotation);
        }

        public static Object Instantiate(Object original)
        {
            return Serializer.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Serializer.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Serializer.Instantiate(original, null, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Serializer.Instantiate(original, parent, true, position, rotation);
        }

        /// <summary>
        /// Destroyed at the end of the frame, or once t seconds of scaled time have passed.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            EngineHost.QueueDestroy(obj, t);
        }

        public static void Destroy(Object obj)
        {
            EngineHost.QueueDestroy(obj, 0f);
        }

        public static void DestroyImmediate(Object obj)
        {
            EngineHost.DestroyNow(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type) { return EngineHost.FindAll(type).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return EngineHost.FindAll(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type) { return EngineHost.FindAll(type).ToArray(); }
    }

    /// <summary>
    /// An asset: never in a scene, never found by Find*, never destroyed by a scene load.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Serializer.ApplyDefaults(instance, 0);
            EngineHost.WakeAsset(instance);
            return instance;
        }
    }
}
