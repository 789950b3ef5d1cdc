// Stand-in for UnityEngine's Transform and RectTransform: a real parent/child tree with local and world values (the Unity engine is not here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent/child tree of transforms in which each node stores only its local position,
    /// rotation and scale, and world position, rotation, scale and TransformPoint are built on
    /// demand by walking up the parent links. RectTransform replaces the stored local position with
    /// an anchored position measured from an anchor point in the parent's rect. SetParent records
    /// the world values before relinking and writes them back afterwards when worldPositionStays is
    /// true.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionField;
        internal Quaternion localRotationField = Quaternion.identity;
        internal Vector3 localScaleField = Vector3.one;

        internal Transform()
        {
        }

        internal virtual Vector3 GetLocalPosition()
        {
            return localPositionField;
        }

        internal virtual void SetLocalPosition(Vector3 value)
        {
            localPositionField = value;
        }

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        public Quaternion localRotation
        {
            get { return localRotationField; }
            set { localRotationField = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleField; }
            set { localScaleField = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotationField.eulerAngles; }
            set { localRotationField = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
            set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
            set { localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotationField * Vector3.Scale(localScaleField, point);
            return parentField == null ? p : parentField.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentField == null ? point : parentField.InverseTransformPoint(point);
            p = Quaternion.Inverse(localRotationField) * (p - localPosition);
            return new Vector3(Div(p.x, localScaleField.x), Div(p.y, localScaleField.y), Div(p.z, localScaleField.z));
        }

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentField != null)
                {
                    t = t.parentField;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        // True for the transform itself and for any transform under it.
        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentField)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentField))
            {
                return;
            }
            for (Transform t = p; t != null; t = t.parentField)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot make a transform a child of itself or of its own children.");
                    return;
                }
            }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            GameObject go = owner;
            bool wasActive = go.activeInHierarchy;
            bool wasKept = root.owner.kept;
            if (parentField != null)
            {
                parentField.children.Remove(this);
            }
            parentField = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            else
            {
                go.kept = wasKept;
            }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScaleField = new Vector3(ps.x == 0 ? ws.x : ws.x / ps.x, ps.y == 0 ? ws.y : ws.y / ps.y, ps.z == 0 ? ws.z : ws.z / ps.z);
            }
            bool isActive = go.activeInHierarchy;
            if (wasActive != isActive)
            {
                if (isActive)
                {
                    Engine.Activate(go);
                }
                else
                {
                    Engine.Deactivate(go);
                }
            }
        }

        public int GetSiblingIndex()
        {
            if (parentField != null)
            {
                return parentField.children.IndexOf(this);
            }
            return Engine.RootObjects().IndexOf(owner);
        }

        /// <summary>
        /// On a transform with no parent this stub returns without reordering anything, unlike
        /// Unity, which moves a root object among the scene's root objects.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (parentField == null)
            {
                return;
            }
            List<Transform> list = parentField.children;
            list.Remove(this);
            list.Insert(index < 0 ? 0 : index > list.Count ? list.Count : index, this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        // "A/B" walks the path; children are found whatever their active state.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.owner.name == part)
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

        public Transform FindChild(string n)
        {
            return Find(n);
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
            {
                yield return children[i];
            }
        }
    }

    // anchoredPosition is the stored value (as in Unity); localPosition follows the parent's rect.
    public sealed class RectTransform : Transform
    {
        internal Vector2 anchorMinField = new Vector2(0.5f, 0.5f);
        internal Vector2 anchorMaxField = new Vector2(0.5f, 0.5f);
        internal Vector2 pivotField = new Vector2(0.5f, 0.5f);
        internal Vector2 sizeDeltaField = new Vector2(100, 100);
        internal Vector2 anchoredPositionField;

        internal RectTransform()
        {
        }

        // The anchor reference point within the parent's rect, in the parent's local space.
        Vector2 AnchorReference()
        {
            RectTransform p = parentField as RectTransform;
            if (p == null)
            {
                return Vector2.zero;
            }
            Rect r = p.rect;
            return new Vector2(
                r.x + r.width * (anchorMinField.x + (anchorMaxField.x - anchorMinField.x) * pivotField.x),
                r.y + r.height * (anchorMinField.y + (anchorMaxField.y - anchorMinField.y) * pivotField.y));
        }

        Vector2 ParentSize()
        {
            RectTransform p = parentField as RectTransform;
            return p == null ? Vector2.zero : p.rect.size;
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 a = AnchorReference() + anchoredPositionField;
            return new Vector3(a.x, a.y, localPositionField.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            anchoredPositionField = new Vector2(value.x, value.y) - AnchorReference();
            localPositionField = new Vector3(0, 0, value.z);
        }

        public Vector2 anchoredPosition
        {
            get { return anchoredPositionField; }
            set { anchoredPositionField = value; }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(anchoredPositionField.x, anchoredPositionField.y, localPositionField.z); }
            set
            {
                anchoredPositionField = new Vector2(value.x, value.y);
                localPositionField = new Vector3(0, 0, value.z);
            }
        }

        public Vector2 anchorMin
        {
            get { return anchorMinField; }
            set { anchorMinField = value; }
        }

        public Vector2 anchorMax
        {
            get { return anchorMaxField; }
            set { anchorMaxField = value; }
        }

        public Vector2 pivot
        {
            get { return pivotField; }
            set { pivotField = value; }
        }

        public Vector2 sizeDelta
        {
            get { return sizeDeltaField; }
            set { sizeDeltaField = value; }
        }

        public Rect rect
        {
            get
            {
                Vector2 ps = ParentSize();
                float w = ps.x * (anchorMaxField.x - anchorMinField.x) + sizeDeltaField.x;
                float h = ps.y * (anchorMaxField.y - anchorMinField.y) + sizeDeltaField.y;
                return new Rect(-pivotField.x * w, -pivotField.y * h, w, h);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPositionField - Vector2.Scale(sizeDeltaField, pivotField); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDeltaField -= offset;
                anchoredPositionField += Vector2.Scale(offset, Vector2.one - pivotField);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPositionField + Vector2.Scale(sizeDeltaField, Vector2.one - pivotField); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDeltaField += offset;
                anchoredPositionField += Vector2.Scale(offset, pivotField);
            }
        }
    }
}
