// Stand-in for Unity's Transform and RectTransform (not Unity's code). Every transform is a
// RectTransform with a point anchor; world position = parent's world position + parent's world
// scale x local position, and rotation does not move children.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 anchored;
        internal Vector2 anchor = new Vector2(0.5f, 0.5f);
        internal Vector2 size;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>The offset that the anchor adds: a child anchored to an edge stays on it.</summary>
        Vector3 AnchorOffset()
        {
            if (parentTransform == null) return Vector3.zero;
            return new Vector3((anchor.x - 0.5f) * parentTransform.size.x, (anchor.y - 0.5f) * parentTransform.size.y, 0);
        }

        public Vector3 localPosition
        {
            get { return anchored + AnchorOffset(); }
            set { anchored = value - AnchorOffset(); }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            // The parent's rotation does not rotate the child's offset here, unlike Unity.
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scale = parentTransform.lossyScale;
                Vector3 offset = value - parentTransform.position;
                localPosition = new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
            }
        }

        static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void Rotate(Vector3 axis, float angle)
        {
            rotation = rotation * Quaternion.AngleAxis(angle, axis);
        }

        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            gameObject.inScene = false;
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Engine.AddRoot(gameObject);
            position = worldPosition;
            rotation = worldRotation;
            Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
            localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            Engine.Sync(gameObject);
        }

        /// <summary>Finds a child by name, or a path of names split by '/'; inactive children too.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(child => child.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = parentTransform.children;
            siblings.Remove(this);
            siblings.Insert(index < 0 || index > siblings.Count ? siblings.Count : index, this);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get { return size; } set { size = value; } }
        public Rect rect { get { return new Rect(-size.x / 2, -size.y / 2, size.x, size.y); } }
        public Vector2 anchoredPosition { get { return anchored; } set { anchored = new Vector3(value.x, value.y, anchored.z); } }
        public Vector2 anchorMin { get { return anchor; } set { anchor = value; } }
        /// <summary>
        /// anchorMin and anchorMax share one point in this stub, so setting either also sets the
        /// other, unlike Unity, which keeps them apart.
        /// </summary>
        public Vector2 anchorMax { get { return anchor; } set { anchor = value; } }
    }
}
