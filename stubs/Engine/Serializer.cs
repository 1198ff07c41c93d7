// Part of the plain stand-in for the Unity engine (no renderer, physics or sound): cloning and field defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A serialized field is public or [SerializeField], not static, const, readonly or [NonSerialized], of a primitive,
    /// enum, struct, string, engine object, [Serializable] class, or an array or List of those.
    /// </summary>
    internal static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] result;
            if (fields.TryGetValue(type, out result))
            {
                return result;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSupported(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            result = list.ToArray();
            fields[type] = result;
            return result;
        }

        static bool IsSupported(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            }
            if (IsList(t))
            {
                return IsElement(t.GetGenericArguments()[0]);
            }
            return IsElement(t);
        }

        static bool IsElement(Type t)
        {
            // Every non-generic struct passes this check, whether or not it is marked
            // [Serializable], and Map returns such a value whole, private fields included. Unity
            // serializes only its own built-in structs and [Serializable] ones, and only their
            // serialized fields. A cloned field that Unity would leave at its default keeps the
            // original's value here.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && !t.IsGenericType) || IsPlainClass(t);
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static bool IsPlainClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && (t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal))
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        /// <summary>
        /// Null strings, arrays, lists and [Serializable] objects become "", empty, or new instances (five levels deep).
        /// </summary>
        internal static void ApplyDefaults(object target, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null)
                {
                    continue;
                }
                Type t = f.FieldType;
                if (t == typeof(string))
                {
                    f.SetValue(target, string.Empty);
                }
                else if (t.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (IsList(t))
                {
                    f.SetValue(target, Activator.CreateInstance(t));
                }
                else if (IsPlainClass(t) && depth < 5)
                {
                    object value = Activator.CreateInstance(t, true);
                    ApplyDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        static void Copy(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                f.SetValue(target, Map(f.GetValue(source), map, depth));
            }
        }

        /// <summary>
        /// References into the cloned hierarchy point at the clones; other engine objects are kept; collections and
        /// [Serializable] objects are copied.
        /// </summary>
        static object Map(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            Object engineObject = value as Object;
            if (engineObject != null)
            {
                Object clone;
                return map.TryGetValue(engineObject, out clone) ? clone : value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Map(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (IsList(value.GetType()))
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(Map(item, map, depth));
                }
                return list;
            }
            if (depth >= 10)
            {
                return null;
            }
            object instance = Activator.CreateInstance(value.GetType(), true);
            Copy(value, instance, map, depth + 1);
            return instance;
        }

        /// <summary>
        /// Clones a GameObject with its children and components (or the object of a component, returning the clone's
        /// matching component), or a ScriptableObject; the clone is named "NAME(Clone)".
        /// </summary>
        internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Copy(original, copy, new Dictionary<Object, Object>(), 0);
                ApplyDefaults(copy, 0);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    EngineHost.WakeAsset((ScriptableObject)copy);
                }
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            GameObject root = CloneTree(source, null, map, sources);
            root.name = source.name + "(Clone)";
            foreach (Component from in sources)
            {
                Component c = (Component)map[from];
                Copy(from, c, map, 0);
                ApplyDefaults(c, 0);
            }
            if (parent != null)
            {
                root.transform.Attach(parent);
            }
            else
            {
                root.transform.position = source.transform.position;
                root.transform.rotation = source.transform.rotation;
            }
            if (placed)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            List<Component> all = new List<Component>();
            EngineHost.GatherTree(root, new List<GameObject>(), all);
            EngineHost.Added(all);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject clone = new GameObject(source.name, source.transform is RectTransform);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.SetActiveRaw(source.activeSelf);
            clone.transform.CopyFrom(source.transform);
            map[source] = clone;
            map[source.transform] = clone.transform;
            if (parent != null)
            {
                clone.transform.Attach(parent.transform);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.Attach(copy);
                map[c] = copy;
                sources.Add(c);
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                CloneTree(child.gameObject, clone, map, sources);
            }
            return clone;
        }
    }
}
