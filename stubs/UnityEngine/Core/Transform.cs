// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, local and world position, rotation, scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new();
        [SerializeField] private Vector3 localPositionValue;
        [SerializeField] private Quaternion localRotationValue = Quaternion.identity;
        [SerializeField] private Vector3 localScaleValue = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
        public Quaternion localRotation { get => localRotationValue; set => localRotationValue = value; }
        public Vector3 localScale { get => localScaleValue; set => localScaleValue = value; }

        public Vector3 position
        {
            get => parentT != null ? parentT.TransformPoint(localPositionValue) : localPositionValue;
            set => localPositionValue = parentT != null ? parentT.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => parentT != null ? parentT.rotation * localRotationValue : localRotationValue;
            set => localRotationValue = parentT != null ? Quaternion.Inverse(parentT.rotation) * value : value;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = localRotationValue * Vector3.Scale(localScaleValue, point) + localPositionValue;
            return parentT != null ? parentT.TransformPoint(p) : p;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (parentT != null) point = parentT.InverseTransformPoint(point);
            var p = Quaternion.Inverse(localRotationValue) * (point - localPositionValue);
            return new Vector3(p.x / localScaleValue.x, p.y / localScaleValue.y, p.z / localScaleValue.z);
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var world = position;
            var worldRotation = rotation;
            go.Transition(() =>
            {
                parentT?.children.Remove(this);
                parentT = newParent;
                newParent?.children.Add(this);
            });
            if (worldPositionStays) { position = world; rotation = worldRotation; }
        }

        public void SetAsLastSibling()
        {
            // A root transform keeps its place here, while Unity moves it to the end of the
            // scene's list of root objects.
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Add(this);
        }

        // AddComponent<RectTransform>() turns the object's Transform into a RectTransform, as UI objects have.
        internal RectTransform ToRect()
        {
            var rect = new RectTransform { go = go, parentT = parentT, localPositionValue = localPositionValue, localRotationValue = localRotationValue, localScaleValue = localScaleValue };
            rect.children.AddRange(children);
            foreach (var child in children) child.parentT = rect;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = rect;
            go.components[0] = rect;
            destroyed = true;
            return rect;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Only sizeDelta is stored here; there are no anchors or pivot, which Unity's
        /// RectTransform combines with it to place the rectangle.
        /// </summary>
        [SerializeField] private Vector2 sizeDeltaValue;

        public Vector2 sizeDelta { get => sizeDeltaValue; set => sizeDeltaValue = value; }
    }
}
