// Stand-in for the Unity engine: Ray, RaycastHit and Physics. A raycast tests the active box colliders,
// unrotated, at their objects' positions and scales; nothing else is simulated.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The nearest active box collider the ray passes through within maxDistance (one it starts in is at 0).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            bool hit = false;
            foreach (BoxCollider box in Engine.FindComponents(typeof(BoxCollider), false).Cast<BoxCollider>())
            {
                float d;
                if (Enter(ray, box, out d) && d <= maxDistance && (!hit || d < hitInfo.distance))
                {
                    hit = true;
                    hitInfo = new RaycastHit { collider = box, distance = d };
                }
            }
            return hit;
        }

        // slab test of the ray against the box in world space
        static bool Enter(Ray ray, BoxCollider box, out float distance)
        {
            Vector3 s = box.transform.lossyScale, p = box.transform.position;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, dir = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] c = { p.x + box.center.x * s.x, p.y + box.center.y * s.y, p.z + box.center.z * s.z };
            float[] h = { Math.Abs(box.size.x * s.x) / 2f, Math.Abs(box.size.y * s.y) / 2f, Math.Abs(box.size.z * s.z) / 2f };
            float near = 0f, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (dir[i] == 0f)
                {
                    if (Math.Abs(o[i] - c[i]) > h[i]) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (c[i] - h[i] - o[i]) / dir[i], t2 = (c[i] + h[i] - o[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }
}
