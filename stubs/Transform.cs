// Stand-in for the game engine's Transform and RectTransform: position, rotation and scale, with
// children moving with their parent; RectTransform keeps the layout values set on it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which keeps the world position and adjusts the local values, this setter
    /// leaves localPosition, rotation and scale unchanged.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the local values, so the child takes its place under it.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform root => parent == null ? this : parent.root;
        public Transform GetChild(int index) => children[index];
        internal IEnumerable<Transform> Children => children.ToArray();
        internal IEnumerable<Transform> Tree() => new[] { this }.Concat(children.SelectMany(c => c.Tree()));

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRot : parent.rotation * localRot;
            set => localRot = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// All of these start at zero here, while a new Unity RectTransform starts with its anchors
        /// and pivot at (0.5, 0.5).
        /// </summary>
        public Vector2 anchorMin, anchorMax, pivot, sizeDelta;
        public Vector2 anchoredPosition;
    }
}
