// Stand-in for the Unity engine: Transform (hierarchy, position, rotation as euler angles, scale)
// and RectTransform (UI layout values). World values are kept simple: world position = parent world
// position + local position scaled by the parent's world scale; world angles = parent angles + local angles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Vector3 localEuler;
        Vector3 scale = new Vector3(1f, 1f, 1f);

        // ---- hierarchy ----

        public Transform parent
        {
            get { return parentTr; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { Transform t = this; while ((object)t.parentTr != null) t = t.parentTr; return t; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTr)) return;
            Vector3 pos = position, euler = eulerAngles, world = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            parentTr?.children.Remove(this);
            parentTr = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = euler;
                Vector3 ps = (object)p != null ? p.lossyScale : new Vector3(1f, 1f, 1f);
                scale = new Vector3(Div(world.x, ps.x), Div(world.y, ps.y), Div(world.z, ps.z));
            }
            if (wasActive != gameObject.activeInHierarchy) Engine.Refresh(gameObject);
        }

        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        // ---- position, rotation, scale ----

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localEulerAngles { get { return localEuler; } set { localEuler = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }

        /// <summary>
        /// The parents' scales multiply axis by axis and rotation is ignored, unlike Unity, where a
        /// rotated parent mixes the axes of lossyScale.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                if ((object)parentTr == null) return scale;
                Vector3 p = parentTr.lossyScale;
                return new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z);
            }
        }

        public Vector3 position
        {
            get
            {
                // World position ignores the parents' rotations: a parent at (10, 0, 0) with scale
                // 2 puts local (1, 0, 0) at (12, 0, 0) even when turned 90° about z, where Unity
                // gives (10, 2, 0).
                if ((object)parentTr == null) return localPos;
                Vector3 p = parentTr.position, s = parentTr.lossyScale;
                return new Vector3(p.x + localPos.x * s.x, p.y + localPos.y * s.y, p.z + localPos.z * s.z);
            }
            set
            {
                if ((object)parentTr == null) { localPos = value; return; }
                Vector3 p = parentTr.position, s = parentTr.lossyScale;
                localPos = new Vector3(Div(value.x - p.x, s.x), Div(value.y - p.y, s.y), Div(value.z - p.z, s.z));
            }
        }

        public Vector3 eulerAngles
        {
            get
            {
                if ((object)parentTr == null) return localEuler;
                Vector3 p = parentTr.eulerAngles;
                // Angles add axis by axis rather than composing rotations as Unity does, so the
                // two agree when parent and child turn about the same single axis.
                return new Vector3(Angle(p.x + localEuler.x), Angle(p.y + localEuler.y), Angle(p.z + localEuler.z));
            }
            set
            {
                Vector3 p = (object)parentTr != null ? parentTr.eulerAngles : new Vector3(0f, 0f, 0f);
                localEuler = new Vector3(Angle(value.x - p.x), Angle(value.y - p.y), Angle(value.z - p.z));
            }
        }

        // angles are kept in [0, 360) as Unity reports them
        static float Angle(float a)
        {
            a %= 360f;
            return a < 0f ? a + 360f : a;
        }

        public void Rotate(Vector3 eulers)
        {
            // Rotate adds to the local euler values, unlike Unity, which composes the new rotation
            // with the current one; results agree for turns about a single axis.
            localEuler = new Vector3(Angle(localEuler.x + eulers.x), Angle(localEuler.y + eulers.y), Angle(localEuler.z + eulers.z));
        }

    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // offsets of the corners from the anchors, derived from anchoredPosition, sizeDelta and pivot (as Unity)
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 offsetMin
        {
            get { return new Vector2(anchoredPosition.x - sizeDelta.x * pivot.x, anchoredPosition.y - sizeDelta.y * pivot.y); }
            set { SetOffsets(value, offsetMax); }
        }

        public Vector2 offsetMax
        {
            get { return new Vector2(anchoredPosition.x + sizeDelta.x * (1f - pivot.x), anchoredPosition.y + sizeDelta.y * (1f - pivot.y)); }
            set { SetOffsets(offsetMin, value); }
        }

        void SetOffsets(Vector2 min, Vector2 max)
        {
            sizeDelta = new Vector2(max.x - min.x, max.y - min.y);
            anchoredPosition = new Vector2(min.x + sizeDelta.x * pivot.x, min.y + sizeDelta.y * pivot.y);
        }

        // the rectangle in local space: its size is sizeDelta (anchors are not resolved against a parent size)
        public Rect rect
        {
            get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); }
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
