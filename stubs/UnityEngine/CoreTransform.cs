// Stand-in for Unity's Transform and RectTransform: the hierarchy (parent, children, sibling order,
// Find) and local/world position, rotation and scale. A RectTransform keeps its size and pivot;
// there is no layout.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentValue;

        public Vector3 localPosition { get; set; } = Vector3.zero;

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return this.parentValue; }
            set { this.SetParent(value); }
        }

        public Transform root
        {
            get { return this.parentValue == null ? this : this.parentValue.root; }
        }

        public IEnumerator GetEnumerator() { return this.children.ToArray().GetEnumerator(); }

        internal Vector3 lossyScale
        {
            get { return this.parentValue == null ? this.localScale : Vector3.Scale(this.parentValue.lossyScale, this.localScale); }
        }

        public Quaternion rotation
        {
            get { return this.parentValue == null ? this.localRotation : this.parentValue.rotation * this.localRotation; }
            set { this.localRotation = this.parentValue == null ? value : Quaternion.Inverse(this.parentValue.rotation) * value; }
        }

        public Vector3 position
        {
            get { return this.parentValue == null ? this.localPosition : this.parentValue.TransformPoint(this.localPosition); }
            set { this.localPosition = this.parentValue == null ? value : this.parentValue.InverseTransformPoint(value); }
        }

        public Vector3 eulerAngles
        {
            get { return this.rotation.eulerAngles; }
            set { this.rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return this.localRotation.eulerAngles; }
            set { this.localRotation = Quaternion.Euler(value); }
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            return this.position + this.rotation * Vector3.Scale(this.lossyScale, point);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Quaternion.Inverse(this.rotation) * (point - this.position);
            var scale = this.lossyScale;
            return new Vector3(
                scale.x == 0f ? 0f : local.x / scale.x,
                scale.y == 0f ? 0f : local.y / scale.y,
                scale.z == 0f ? 0f : local.z / scale.z);
        }

        public void SetParent(Transform parent) { this.SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == this.parentValue) return;
            var worldPosition = this.position;
            var worldRotation = this.rotation;
            var worldScale = this.lossyScale;
            bool wasActive = this.gameObject.activeInHierarchy;
            bool wasLive = this.gameObject.IsLive;

            this.DetachFromParent();
            if (parent == null)
            {
                SceneManagement.SceneManager.AddRoot(this.gameObject);
            }
            else
            {
                SceneManagement.SceneManager.RemoveRoot(this.gameObject);
                this.parentValue = parent;
                parent.children.Add(this);
            }

            if (worldPositionStays)
            {
                this.position = worldPosition;
                this.rotation = worldRotation;
                var parentScale = parent == null ? Vector3.one : parent.lossyScale;
                this.localScale = new Vector3(
                    parentScale.x == 0f ? 0f : worldScale.x / parentScale.x,
                    parentScale.y == 0f ? 0f : worldScale.y / parentScale.y,
                    parentScale.z == 0f ? 0f : worldScale.z / parentScale.z);
            }

            bool isActive = this.gameObject.activeInHierarchy;
            if (!this.gameObject.IsLive) return;
            if (!wasLive || (!wasActive && isActive)) Lifecycle.Activate(this.gameObject);
            else if (wasActive && !isActive) Lifecycle.Deactivate(this.gameObject);
        }

        internal void DetachFromParent()
        {
            if (this.parentValue != null)
            {
                this.parentValue.children.Remove(this);
                this.parentValue = null;
            }
        }

        public void SetSiblingIndex(int index)
        {
            if (this.parentValue == null) return;
            var list = this.parentValue.children;
            list.Remove(this);
            // A root object keeps its place in this stub, while Unity's SetSiblingIndex also
            // reorders root objects among their scene's roots.
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling() { this.SetSiblingIndex(0); }

        public void SetAsLastSibling() { this.SetSiblingIndex(int.MaxValue); }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in this.children.ToArray())
            {
                foreach (var t in child.SelfAndDescendants()) yield return t;
            }
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        internal Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            // This stub reads the local position and ignores anchors; in Unity the two differ by
            // the anchor point's offset from the parent's pivot.
            get { return new Vector2(this.localPosition.x, this.localPosition.y); }
            set { this.localPosition = new Vector3(value.x, value.y, this.localPosition.z); }
        }

        public Rect rect
        {
            // The size comes from sizeDelta alone, as if the anchors met at one point; in Unity,
            // stretched anchors add part of the parent's size.
            get { return new Rect(-this.pivot.x * this.sizeDelta.x, -this.pivot.y * this.sizeDelta.y, this.sizeDelta.x, this.sizeDelta.y); }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = this.rect;
            fourCornersArray[0] = this.TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = this.TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = this.TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = this.TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point seen through the camera (none: screen space) in the rectangle's local space.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var world = cam == null ? new Vector3(screenPoint.x, screenPoint.y, 0f) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            var local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            // This stub always succeeds, while Unity returns false when the ray from the camera
            // misses the rectangle's plane.
            return true;
        }
    }
}
