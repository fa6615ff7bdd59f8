// Stand-in for the Unity engine, not the engine: written from what the scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position in a 2D hierarchy: world values come from the parents' positions and scales;
    /// rotation stays identity. An object is anchored at its parent's top-left corner, so it
    /// keeps its place when the parent's pivot changes.
    /// </summary>
    public class Transform : Component
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Offset of the pivot from the parent's top-left corner.
        /// </summary>
        internal Vector3 anchored;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Offset of the pivot from the parent's pivot.
        /// </summary>
        public Vector3 localPosition
        {
            get { return anchored + parentCorner(); }
            set { anchored = value - parentCorner(); }
        }

        private Vector3 parentCorner()
        {
            if (!(parentTransform is RectTransform rt)) return Vector3.zero;
            Rect r = rt.rect;
            return new Vector3(r.x, r.y + r.height, 0);
        }

        public Transform parent
        {
            get { return parentTransform; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Quaternion rotation
        {
            get { return Quaternion.identity; }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set { localPosition = parentTransform == null ? value : Vector3.divide(value - parentTransform.position, parentTransform.lossyScale); }
        }

        public void Translate(float x, float y, float z)
        {
            position += new Vector3(x, y, z);
        }

        public void SetAsLastSibling()
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        /// <summary>
        /// With worldPositionStays the world position and scale are kept, else the local ones.
        /// An object that becomes active in the hierarchy wakes.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            reparent(newParent, worldPositionStays);
            if (!wasActive) gameObject.wakeTree();
        }

        internal void reparent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                localScale = newParent == null ? worldScale : Vector3.divide(worldScale, newParent.lossyScale);
                position = worldPosition;
            }
        }

        internal virtual void copyValues(Transform from)
        {
            anchored = from.anchored;
            localScale = from.localScale;
        }
    }

    /// <summary>
    /// A UI transform: size and pivot. Anchors are the parent's top-left corner, so the rect's
    /// size is sizeDelta and anchoredPosition is the pivot's offset from that corner.
    /// </summary>
    public class RectTransform : Transform
    {
        public enum Edge { Left, Right, Top, Bottom }

        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        public Vector2 anchoredPosition
        {
            get { return anchored; }
            set { anchored = new Vector3(value.x, value.y, anchored.z); }
        }

        /// <summary>
        /// Bottom left, top left, top right, bottom right, in world space.
        /// </summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            Vector3 scale = lossyScale;
            Vector3 origin = position;
            corners[0] = origin + Vector3.Scale(scale, new Vector3(r.x, r.y, 0));
            corners[1] = origin + Vector3.Scale(scale, new Vector3(r.x, r.y + r.height, 0));
            corners[2] = origin + Vector3.Scale(scale, new Vector3(r.x + r.width, r.y + r.height, 0));
            corners[3] = origin + Vector3.Scale(scale, new Vector3(r.x + r.width, r.y, 0));
        }

        internal override void copyValues(Transform from)
        {
            base.copyValues(from);
            RectTransform rt = (RectTransform)from;
            sizeDelta = rt.sizeDelta;
            pivot = rt.pivot;
        }
    }
}
