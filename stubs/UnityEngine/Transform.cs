// Stand-in for Unity's Transform: a real parent/child hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parent_;
        Vector3 localPosition_, localScale_ = Vector3.one;
        Quaternion localRotation_ = Quaternion.identity;
        // the world affine map (origin and axis images) and rotation, cached until any transform changes
        static int version;
        int cachedVersion = -1;
        Vector3 origin, axisX, axisY, axisZ;
        Quaternion worldRotation;

        public Vector3 localPosition { get => localPosition_; set { localPosition_ = value; version++; } }
        public Quaternion localRotation { get => localRotation_; set { localRotation_ = value; version++; } }
        public Vector3 localScale { get => localScale_; set { localScale_ = value; version++; } }

        void UpdateWorld()
        {
            if (cachedVersion == version) return;
            Vector3 x = localRotation_ * new Vector3(localScale_.x, 0, 0), y = localRotation_ * new Vector3(0, localScale_.y, 0), z = localRotation_ * new Vector3(0, 0, localScale_.z);
            if (parent_ == null) { origin = localPosition_; axisX = x; axisY = y; axisZ = z; worldRotation = localRotation_; }
            else
            {
                parent_.UpdateWorld();
                origin = parent_.Apply(localPosition_); axisX = parent_.ApplyVector(x); axisY = parent_.ApplyVector(y); axisZ = parent_.ApplyVector(z);
                worldRotation = parent_.worldRotation * localRotation_;
            }
            cachedVersion = version;
        }
        Vector3 Apply(Vector3 p) => origin + axisX * p.x + axisY * p.y + axisZ * p.z;
        Vector3 ApplyVector(Vector3 v) => axisX * v.x + axisY * v.y + axisZ * v.z;
        /// <summary>The world box around a local box.</summary>
        internal Bounds WorldBox(Bounds local)
        {
            UpdateWorld();
            Vector3 e = local.extents;
            return new Bounds(Apply(local.center), 2f * new Vector3(
                Mathf.Abs(axisX.x) * e.x + Mathf.Abs(axisY.x) * e.y + Mathf.Abs(axisZ.x) * e.z,
                Mathf.Abs(axisX.y) * e.x + Mathf.Abs(axisY.y) * e.y + Mathf.Abs(axisZ.y) * e.z,
                Mathf.Abs(axisX.z) * e.x + Mathf.Abs(axisY.z) * e.y + Mathf.Abs(axisZ.z) * e.z));
        }

        public Transform parent { get => parent_; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.parent_ != null) t = t.parent_; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal void ReplaceWith(Transform other)
        {
            version++;
            other.parent_ = parent_;
            if (parent_ != null) parent_.children[parent_.children.IndexOf(this)] = other;
            foreach (Transform c in children) { c.parent_ = other; other.children.Add(c); }
            children.Clear();
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            parent_?.children.Remove(this);
            parent_ = p;
            p?.children.Add(this);
            version++;
            Engine.StateVersion++;
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.SyncHierarchy(gameObject);
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 position
        {
            get { UpdateWorld(); return origin; }
            set => localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get { UpdateWorld(); return worldRotation; }
            set => localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value;
        }
        /// <summary>
        /// Internal in this stub; Unity's Transform exposes lossyScale as a public read-only
        /// property.
        /// </summary>
        internal Vector3 lossyScale => parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

        public Vector3 TransformPoint(Vector3 p) { UpdateWorld(); return Apply(p); }
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parent_ == null ? p : parent_.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        /// <summary>
        /// Internal here, while Unity's TransformDirection is public and also has an (x, y, z)
        /// overload.
        /// </summary>
        internal Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

        public void Translate(Vector3 t) => Translate(t, Space.Self);
        public void Translate(Vector3 t, Space space) => position += space == Space.Self ? TransformDirection(t) : t;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Translate(float x, float y, float z, Space space) => Translate(new Vector3(x, y, z), space);
        public void Translate(Vector3 t, Transform relativeTo) => position += relativeTo != null ? relativeTo.TransformDirection(t) : t;

        public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
        public void Rotate(Vector3 euler, Space space)
        {
            Quaternion q = Quaternion.Euler(euler);
            if (space == Space.Self) localRotation = localRotation * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
        public void Rotate(float x, float y, float z, Space space) => Rotate(new Vector3(x, y, z), space);
        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
        public void Rotate(Vector3 axis, float angle, Space space)
        {
            if (space == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 point) => LookAt(point, Vector3.up);
        public void LookAt(Vector3 point, Vector3 worldUp)
        {
            Vector3 d = point - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => !c.destroyed && c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) => Find(path);
        internal bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parent_) if (t == p) return true; return false; }
        public void DetachChildren() { foreach (Transform c in children.ToList()) c.SetParent(null, true); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Derived from sizeDelta and pivot alone, as this stub has no anchors; in Unity sizeDelta
        /// equals the rect size only when the anchors meet at one point.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
        public void GetLocalCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin, 0); corners[1] = new Vector3(r.xMin, r.yMax, 0);
            corners[2] = new Vector3(r.xMax, r.yMax, 0); corners[3] = new Vector3(r.xMax, r.yMin, 0);
        }
    }
}
