// Stand-in for Unity's serializer as Instantiate and component creation use it: serialized
// defaults and member-wise cloning of object hierarchies (Unity is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Instance fields of the type and its bases, down to the engine's own classes.</summary>
        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    yield return f;
                }
            }
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Object).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System")
                && t.GetConstructor(Type.EmptyTypes) != null;
        }

        /// <summary>
        /// Unity never leaves a serialized field null: strings, arrays, lists, UnityEvents and
        /// [Serializable] classes get empty values.
        /// </summary>
        internal static void FillDefaults(object obj, int depth = 0)
        {
            // Nested [Serializable] objects are filled only down to depth 7 (eight levels counting
            // the top object), while Unity's serializer goes down to its limit of 10.
            if (depth > 7)
            {
                return;
            }
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                {
                    continue;
                }
                Type t = f.FieldType;
                object v = f.GetValue(obj);
                if (v != null)
                {
                    if (IsSerializableClass(t))
                    {
                        FillDefaults(v, depth + 1);
                    }
                    continue;
                }
                if (t == typeof(string))
                {
                    v = "";
                }
                else if (t.IsArray)
                {
                    v = Array.CreateInstance(t.GetElementType(), 0);
                }
                else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    || (typeof(UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract))
                {
                    v = Activator.CreateInstance(t);
                }
                else if (IsSerializableClass(t))
                {
                    v = Activator.CreateInstance(t);
                    FillDefaults(v, depth + 1);
                }
                if (v != null)
                {
                    f.SetValue(obj, v);
                }
            }
        }
    }

    internal static class Cloner
    {
        static readonly MethodInfo memberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                Object copy = original.CloneRaw();
                copy.objName = original.objName + "(Clone)";
                map[original] = copy;
                FixFields(copy, map);
                Engine.Send(copy, "Awake");
                Engine.Send(copy, "OnEnable");
                return copy;
            }

            var made = new List<Component>();
            GameObject root = CloneTree(source, map, made);
            foreach (Component c in made)
            {
                FixFields(c, map);
            }
            root.objName = source.objName + "(Clone)";
            if (placed)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            else if (parent is null)
            {
                root.transform.position = source.transform.position;
                root.transform.rotation = source.transform.rotation;
            }
            if (parent is not null)
            {
                root.transform.SetParent(parent, false);
            }
            if (parent is null || !parent.gameObject.asset)
            {
                Engine.SetAsset(root, false);
            }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<Component> made)
        {
            GameObject go = new GameObject(source.objName, true);
            go.tag = source.tag;
            go.layer = source.layer;
            go.SetActive(source.activeSelf);
            map[source] = go;
            Transform t = source.transform is RectTransform ? Transform.MakeRect(go) : go.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            map[source.transform] = t;
            for (int i = 1; i < source.components.Count; i++)
            {
                Component c = (Component)source.components[i].CloneRaw();
                c.gameObject = go;
                if (c is MonoBehaviour mb)
                {
                    mb.awoken = mb.onEnabled = mb.started = false;
                }
                go.components.Add(c);
                map[source.components[i]] = c;
                made.Add(c);
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map, made).transform.SetParent(t, false);
            }
            return go;
        }

        /// <summary>
        /// Unity's Instantiate carries over only serialized fields. This walks every instance field
        /// of the clone, private and non-serialized ones included, and remaps or copies whatever
        /// value the clone already holds there.
        /// </summary>
        static void FixFields(object obj, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Serialization.Fields(obj.GetType()))
            {
                object v = f.GetValue(obj);
                object nv = CloneValue(v, map);
                if (!ReferenceEquals(v, nv))
                {
                    f.SetValue(obj, nv);
                }
            }
        }

        /// <summary>
        /// References into the cloned hierarchy point at the clones; arrays, lists, UnityEvents and
        /// [Serializable] objects are copied; other references are shared.
        /// </summary>
        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is Object || v is string || v.GetType().IsValueType)
            {
                return v != null && map.TryGetValue(v, out object mapped) ? mapped : v;
            }
            if (map.TryGetValue(v, out object done))
            {
                return done;
            }
            if (v is Array array)
            {
                Array copy = (Array)array.Clone();
                map[v] = copy;
                if (!array.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(CloneValue(array.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (object item in (IList)v)
                {
                    copy.Add(CloneValue(item, map));
                }
                return copy;
            }
            // Plain delegates, which Unity does not serialize, are kept here. Each call whose
            // target is a cloned Object is rebound to that clone, and other calls are kept as they
            // are.
            if (v is Delegate d)
            {
                Delegate result = null;
                foreach (Delegate call in d.GetInvocationList())
                {
                    Delegate one = call.Target != null && map.TryGetValue(call.Target, out object target) && target is Object
                        ? Delegate.CreateDelegate(t, target, call.Method)
                        : call;
                    result = Delegate.Combine(result, one);
                }
                return result;
            }
            if (v is UnityEventBase || Serialization.IsSerializableClass(t))
            {
                object copy = memberwiseClone.Invoke(v, null);
                map[v] = copy;
                FixFields(copy, map);
                return copy;
            }
            return v;
        }
    }
}
