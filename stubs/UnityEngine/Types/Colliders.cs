// Stand-in for the Unity engine: Collider and BoxCollider. Physics is not simulated; they keep their shape.
namespace UnityEngine
{
    public class Collider : Component
    {
        public Collider()
        {
        }
    }

    public class BoxCollider : Collider
    {
        public BoxCollider()
        {
        }

        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
    }
}
