// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform with Unity's
// left-handed conventions, written from the scripts' calls and Unity's API documentation.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { Self }

    public class Transform : Component
    {
        internal Vector3 localPos = Vector3.zero;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;
        internal Transform parentTf;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parentTf == null ? localPos : parentTf.TransformPoint(localPos);
            set => localPos = parentTf == null ? value : parentTf.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTf == null ? localRot : parentTf.rotation * localRot;
            set => localRot = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value;
        }

        public Vector3 lossyScale => parentTf == null ? localScl : Vector3.Scale(parentTf.lossyScale, localScl);

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        /// <summary>Setting the parent keeps the world pose.</summary>
        public Transform parent
        {
            get => parentTf;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                parentTf?.children.Remove(this);
                parentTf = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localScl = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
            }
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPos + localRot * Vector3.Scale(localScl, p);
            return parentTf == null ? inParent : parentTf.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentTf == null ? p : parentTf.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRot) * (inParent - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) =>
            Turn(Quaternion.Euler(xAngle, yAngle, zAngle));
        public void Rotate(Vector3 axis, float angle) => Turn(Quaternion.AngleAxis(angle, axis));
        public void Rotate(Vector3 axis, float angle, Space relativeTo) => Rotate(axis, angle);

        /// <summary>Space has only Self here, so every turn is in local space.</summary>
        void Turn(Quaternion q) => localRot = localRot * q;

        /// <summary>Turns about a world axis through a world point.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        /// <summary>The local x and y.</summary>
        public Vector2 anchoredPosition
        {
            // Anchors and pivot are not modelled here; in Unity, anchoredPosition is measured from
            // the anchors, not from the parent's origin.
            get => new Vector2(localPos.x, localPos.y);
            set => localPos = new Vector3(value.x, value.y, localPos.z);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // The corners lie symmetrically about the object's position, as with Unity's default
            // centred pivot; other pivots are not modelled.
            float w = sizeDelta.x / 2, h = sizeDelta.y / 2;
            fourCornersArray[0] = TransformPoint(new Vector3(-w, -h, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(-w, h, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(w, h, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(w, -h, 0));
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>With no camera (an overlay canvas) world units are screen pixels.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => new Vector2(worldPoint.x, worldPoint.y);
    }
}
