// Stand-in for the Unity engine: Transform (hierarchy, local and world placement) and RectTransform,
// written from the game's calls.
namespace UnityEngine
{
    using System.Collections;
    using System.Collections.Generic;

    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get { return this.localRotation.eulerAngles; }
            set { this.localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return this.parentField == null ? this.localPosition : this.parentField.TransformPoint(this.localPosition); }
            set { this.localPosition = this.parentField == null ? value : this.parentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return this.parentField == null ? this.localRotation : this.parentField.rotation * this.localRotation; }
            set { this.localRotation = this.parentField == null ? value : Quaternion.Inverse(this.parentField.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return this.rotation.eulerAngles; }
            set { this.rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return this.parentField == null ? this.localScale : Vector3.Scale(this.parentField.lossyScale, this.localScale); }
        }

        public Vector3 up
        {
            get { return this.rotation * Vector3.up; }
        }

        public Transform parent
        {
            get { return this.parentField; }
            set { this.SetParent(value, true); }
        }

        public Transform GetChild(int index)
        {
            return this.children[index];
        }

        /// <summary>The child with that name.</summary>
        public Transform Find(string name)
        {
            // Only a direct child's exact name matches; Unity's Transform.Find also takes a
            // slash-separated path and walks down it.
            return this.children.Find(c => c.name == name);
        }

        public IEnumerator GetEnumerator()
        {
            return this.children.ToArray().GetEnumerator();
        }

        public void SetParent(Transform parent)
        {
            this.SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = this.position, worldScale = this.lossyScale;
            Quaternion worldRotation = this.rotation;
            bool wasActive = this.gameObject.activeInHierarchy;
            this.parentField?.children.Remove(this);
            this.parentField = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                this.position = worldPosition;
                this.rotation = worldRotation;
                this.localScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
            }
            if (wasActive != this.gameObject.activeInHierarchy)
            {
                Engine.RefreshTree(this.gameObject);
            }
        }

        /// <summary>Moves by translation given in relativeTo's axes.</summary>
        public void Translate(Vector3 translation, Transform relativeTo)
        {
            // A null relativeTo throws here; Unity then moves in world axes.
            this.position += relativeTo.rotation * translation;
        }

        /// <summary>Turns by angle degrees about axis, given in the transform's own axes.</summary>
        public void Rotate(Vector3 axis, float angle)
        {
            this.localRotation = this.localRotation * Quaternion.AngleAxis(angle, axis);
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            return this.position + this.rotation * Vector3.Scale(this.lossyScale, point);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            return Divide(Quaternion.Inverse(this.rotation) * (point - this.position), this.lossyScale);
        }

        private static Vector3 Divide(Vector3 v, Vector3 by)
        {
            return new Vector3(by.x == 0f ? 0f : v.x / by.x, by.y == 0f ? 0f : v.y / by.y, by.z == 0f ? 0f : v.z / by.z);
        }

        /// <summary>Copies the local placement (and a RectTransform's size) of another transform.</summary>
        internal virtual void CopyLocal(Transform from)
        {
            this.localPosition = from.localPosition;
            this.localRotation = from.localRotation;
            this.localScale = from.localScale;
        }

        /// <summary>Takes the place of another transform of the same object (AddComponent&lt;RectTransform&gt;).</summary>
        internal void TakeOver(Transform old)
        {
            this.CopyLocal(old);
            this.parentField = old.parentField;
            if (this.parentField != null)
            {
                this.parentField.children[this.parentField.children.IndexOf(old)] = this;
            }
            this.children = old.children;
            foreach (Transform child in this.children)
            {
                child.parentField = this;
            }
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>Position of the pivot (the centre) relative to the parent, i.e. the local x and y.</summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(this.localPosition.x, this.localPosition.y); }
            set { this.localPosition = new Vector3(value.x, value.y, this.localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>The rectangle in local space, around the centre pivot.</summary>
        public Rect rect
        {
            // Built from sizeDelta around a fixed centre pivot; in Unity, rect also depends on the
            // pivot and the anchors, and matches sizeDelta only when the anchors meet at one
            // point.
            get { return new Rect(-this.sizeDelta.x / 2f, -this.sizeDelta.y / 2f, this.sizeDelta.x, this.sizeDelta.y); }
        }

        internal override void CopyLocal(Transform from)
        {
            base.CopyLocal(from);
            if (from is RectTransform rectTransform)
            {
                this.sizeDelta = rectTransform.sizeDelta;
            }
        }
    }
}
