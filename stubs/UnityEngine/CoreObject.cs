// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject (Unity is not available here). The lifecycle messages are sent by Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;

        internal int id = ++lastId;
        internal bool destroyed;
        internal string objName = "";

        public string name
        {
            get { return this is Component c && c.gameObject is not null ? c.gameObject.objName : objName; }
            set
            {
                if (this is Component c && c.gameObject is not null)
                {
                    c.gameObject.objName = value;
                }
                else
                {
                    objName = value;
                }
            }
        }

        public int GetInstanceID()
        {
            return id;
        }

        static bool IsNull(Object o)
        {
            return o is null || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal Object CloneRaw()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            copy.destroyed = false;
            return copy;
        }

        /// <summary>Destroyed at the end of the frame, or once t seconds have passed.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.ScheduleDestroy(obj, t);
        }

        /// <summary>Keeps the object's root through scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is not null)
            {
                go.transform.Root().gameObject.keep = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, true, position, rotation);
        }

        /// <summary>The first one on an active scene object.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>Those on active scene objects, in the scene's order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                foreach (Component c in go.components)
                {
                    if (c is T t && go.activeInHierarchy && (c is not Behaviour b || b.enabled))
                    {
                        found.Add(t);
                    }
                }
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        internal bool keep;
        bool active = true;

        public Transform transform { get; internal set; }
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when the tag is not defined
        /// in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            objName = name;
            this.asset = asset;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (!asset)
            {
                Engine.AddSceneObject(this);
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (destroyed || active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                Engine.ActiveChanged(this, !was);
            }
        }

        public bool CompareTag(string tag)
        {
            // A tag that is not defined simply gives false in this stub, while Unity also logs an
            // error for it.
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!req.type.IsAbstract && GetComponent(req.type) is null)
                {
                    AddComponent(req.type);
                }
            }
            if (type == typeof(RectTransform))
            {
                return transform is RectTransform rt ? rt : Transform.MakeRect(this);
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Serialization.FillDefaults(c);
            if (!asset && activeInHierarchy)
            {
                Engine.Wake(c);
            }
            return c;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        /// <summary>Self and children, depth first; only active objects, as in Unity.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>Self and parents; only active objects, as in Unity.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                T found = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent<T>() : default(T);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>An active scene object by name.</summary>
        public static GameObject Find(string name)
        {
            // Only the whole name is matched here, whereas Unity's GameObject.Find also treats a
            // name that contains '/' as a path through the hierarchy.
            return FirstActive(go => go.objName == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that no active object carries gives null here even when the tag is not
            // defined, unlike Unity, which throws for an undefined tag.
            return FirstActive(go => go.tag == tag);
        }

        static GameObject FirstActive(Func<GameObject, bool> match)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (match(go) && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return owner.tag == tag;
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    Engine.EnabledChanged(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state, kept by Engine.
        internal bool awoken;
        internal bool onEnabled;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        /// <summary>Calls the method of that name (public or not) after time seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, 0f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvokes(this, methodName);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T));
            so.objName = "";
            Serialization.FillDefaults(so);
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }
}
