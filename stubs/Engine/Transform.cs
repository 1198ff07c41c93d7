// Part of the plain stand-in for the Unity engine (no renderer, physics or sound): Transform and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Local position, rotation and scale; world values come from the parent chain. foreach gives the direct children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>
        /// With worldPositionStays the world position, rotation and scale are kept; otherwise the local ones.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTransform))
            {
                return;
            }
            for (Transform t = p; t != null; t = t.parentTransform)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: " + name + " can't be its own ancestor");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            Attach(p);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = p == null ? worldScale : Divide(worldScale, p.lossyScale);
            }
            EngineHost.SyncTree(gameObject);
        }

        internal void Attach(Transform p)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
            }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null)
                {
                    t = t.parentTransform;
                }
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        /// <summary>
        /// An index outside 0 to childCount - 1 throws the list's ArgumentOutOfRangeException here,
        /// where Unity throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// A direct child by name, or a path of names separated by '/'.
        /// </summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        /// <summary>
        /// The loop walks a copy of the children list, so each child present when the foreach
        /// starts is visited once even if children are reparented during it. Unity's enumerator
        /// reads children by index as it goes, so reparenting inside such a loop there skips some
        /// children.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        /// <summary>
        /// The world scale is the plain per-axis product of the chain's local scales. Unity derives
        /// lossyScale from the world matrix, so the two differ under rotated parents whose axes are
        /// scaled unequally.
        /// </summary>
        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRotation) * (inParent - localPosition), localScale);
        }

        /// <summary>
        /// Turns the forward axis toward the point, keeping the world up; nothing happens when the point is here.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-12f)
            {
                rotation = Quaternion.LookRotation(direction, Vector3.up);
            }
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        internal virtual void CopyFrom(Transform source)
        {
            localPosition = source.localPosition;
            localRotation = source.localRotation;
            localScale = source.localScale;
        }

        /// <summary>
        /// Swaps this Transform for a RectTransform in place: same parent, place among its siblings, children and values.
        /// </summary>
        internal RectTransform ReplaceWithRect()
        {
            RectTransform rect = new RectTransform();
            rect.CopyFrom(this);
            rect.parentTransform = parentTransform;
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.IndexOf(this)] = rect;
            }
            rect.children.AddRange(children);
            foreach (Transform child in children)
            {
                child.parentTransform = rect;
            }
            children.Clear();
            parentTransform = null;
            rect.awoken = awoken;
            rect.isOn = isOn;
            gameObject.ReplaceTransform(this, rect);
            destroyed = true;
            return rect;
        }
    }

    /// <summary>
    /// sizeDelta is 1920x1080 on a Canvas object and 100x100 elsewhere until it is set; rect is centred on the pivot.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        Vector2 size;
        bool sizeSet;

        public Vector2 sizeDelta
        {
            get
            {
                if (sizeSet)
                {
                    return size;
                }
                return gameObject != null && gameObject.GetComponent<Canvas>() != null ? new Vector2(1920, 1080) : new Vector2(100, 100);
            }
            set
            {
                size = value;
                sizeSet = true;
            }
        }

        public Rect rect
        {
            get
            {
                // The size is always sizeDelta and the rect is always centred, as if the anchors
                // met at one point and the pivot were (0.5, 0.5). Unity adds the anchor span times
                // the parent's size to sizeDelta and offsets the rect by the pivot; this stub
                // models neither.
                Vector2 s = sizeDelta;
                return new Rect(-s.x / 2f, -s.y / 2f, s.x, s.y);
            }
        }

        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            RectTransform other = source as RectTransform;
            if (other != null)
            {
                size = other.size;
                sizeSet = other.sizeSet;
            }
        }
    }
}
