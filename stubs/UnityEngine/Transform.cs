// Stand-in for Unity's Transform and RectTransform (UnityEngine). Plain: parent/children lists, TRS math, RectTransform fields as values.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        [NoClone] internal Transform parentField;
        [NoClone] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionField;
        internal Quaternion localRotationField = Quaternion.identity;
        internal Vector3 localScaleField = Vector3.one;

        public Vector3 localPosition { get => localPositionField; set => localPositionField = value; }
        public Quaternion localRotation { get => localRotationField; set => localRotationField = value.normalized; }
        public Vector3 localScale { get => localScaleField; set => localScaleField = value; }
        public Vector3 localEulerAngles { get => localRotationField.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentField == null ? localPositionField : parentField.TransformPoint(localPositionField);
            set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentField == null ? localRotationField : parentField.rotation * localRotationField;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }
        /// <summary>
        /// Scales are multiplied axis by axis with rotations ignored. Unity derives lossyScale from
        /// the world matrix, so the two give different values under a rotated parent with uneven
        /// scale. SetParent below divides by the parent's scale the same axis-wise way.
        /// </summary>
        public Vector3 lossyScale => parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            var inParent = localPositionField + localRotationField * Vector3.Scale(localScaleField, p);
            return parentField == null ? inParent : parentField.TransformPoint(inParent);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentField != null) p = parentField.InverseTransformPoint(p);
            var unrotated = Quaternion.Inverse(localRotationField) * (p - localPositionField);
            return new Vector3(Div(unrotated.x, localScaleField.x), Div(unrotated.y, localScaleField.y), Div(unrotated.z, localScaleField.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        public Vector3 TransformVector(Vector3 v) => TransformPoint(v) - TransformPoint(Vector3.zero);
        public Vector3 TransformVector(float x, float y, float z) => TransformVector(new Vector3(x, y, z));

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotationField * q;
            else rotation = q * rotation;
        }

        // ---- hierarchy ----
        public Transform parent { get => parentField; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentField != null) t = t.parentField; return t; } }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentField) return;
            for (var t = p; t != null; t = t.parentField) if (t == this) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            Detach();
            if (p != null) AttachTo(p);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                localScale = p == null ? ws : new Vector3(Div(ws.x, p.lossyScale.x), Div(ws.y, p.lossyScale.y), Div(ws.z, p.lossyScale.z));
            }
            if (go != null && go.sceneField.handle == 0 && p != null) go.sceneField = p.gameObject.sceneField;
            Host.RefreshTree(go);
        }
        internal void Detach() { if (parentField != null) { parentField.children.Remove(this); parentField = null; } }
        internal void AttachTo(Transform p) { parentField = p; p.children.Add(this); }
    }

    /// The layout values are plain; anchoredPosition is localPosition's x and y.
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPositionField.x, localPositionField.y);
            set => localPosition = new Vector3(value.x, value.y, localPositionField.z);
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
        }
        Vector2 Size
        {
            get
            {
                var s = sizeDelta;
                if (parentField is RectTransform p && anchorMin != anchorMax) s += Vector2.Scale(p.Size, anchorMax - anchorMin);
                else if (parentField == null && anchorMin != anchorMax) s += Vector2.Scale(new Vector2(Screen.width, Screen.height), anchorMax - anchorMin);
                return s;
            }
        }
        public Rect rect { get { var s = Size; return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y); } }
    }

}
