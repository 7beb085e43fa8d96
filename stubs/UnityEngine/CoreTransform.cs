// Stand-in for UnityEngine's Transform and RectTransform: a parent chain with position, rotation
// and scale (Unity is not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException here, whereas
            // Unity throws its own UnityException.
            return children[index];
        }

        internal Transform Root()
        {
            Transform t = this;
            while (t.parentT is not null)
            {
                t = t.parentT;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        /// <summary>A child by name, or a path of child names ("a/b"); inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                {
                    if (child.gameObject.objName == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next is null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; t is not null; t = t.parentT)
            {
                if (t == this)
                {
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = p is null ? worldScale : Divide(worldScale, p.lossyScale);
            }
            bool asset = p is not null && p.gameObject.asset;
            if (asset != gameObject.asset)
            {
                Engine.SetAsset(gameObject, asset);
            }
            else if (!asset && wasActive != gameObject.activeInHierarchy)
            {
                Engine.ActiveChanged(gameObject, !wasActive);
            }
        }

        internal void Detach()
        {
            parentT?.children.Remove(this);
            parentT = null;
        }

        public Vector3 position
        {
            get { return parentT is null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT is null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT is null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT is null ? local : parentT.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentT is null ? p : parentT.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(localRotation) * (inParent - localPosition), localScale);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        /// <summary>Moves along the object's own axes (Space.Self), unscaled.</summary>
        public void Translate(Vector3 translation)
        {
            position += TransformDirection(translation);
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * Quaternion.Euler(eulers);
            }
            else
            {
                rotation = Quaternion.Euler(eulers) * rotation;
            }
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        /// <summary>AddComponent&lt;RectTransform&gt;: the object's Transform becomes a RectTransform, as in Unity.</summary>
        internal static RectTransform MakeRect(GameObject go)
        {
            Transform old = go.transform;
            RectTransform rt = new RectTransform();
            rt.gameObject = go;
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            rt.parentT = old.parentT;
            if (old.parentT is not null)
            {
                old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            }
            foreach (Transform child in old.children)
            {
                child.parentT = rt;
                rt.children.Add(child);
            }
            go.components[0] = rt;
            go.transform = rt;
            old.destroyed = true;
            return rt;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>The position in the parent rectangle; with centred anchors that is localPosition's x and y.</summary>
        public Vector2 anchoredPosition
        {
            // Anchors and pivot are not modelled in this stub, so this value is always
            // localPosition's x and y, whereas in Unity other anchor or pivot settings make the
            // two differ.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
