// Stand-in for the Unity engine: Camera, an unrotated orthographic camera over the 720x1280 Screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float? aspectRatio;

        public Camera()
        {
        }

        /// <summary>The scene's camera (a placeholder when the scene has none).</summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        /// <summary>Half the view height in world units.</summary>
        public float orthographicSize { get; set; } = 5f;

        private const float nearClipPlane = 0.3f;

        /// <summary>Width over height; the screen's unless set.</summary>
        public float aspect
        {
            get { return aspectRatio ?? (float)Screen.width / Screen.height; }
            set { aspectRatio = value; }
        }

        /// <summary>Screen pixels (origin bottom left) to world: x, y over the view rectangle, z added to the camera's z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float halfH = orthographicSize;
            float halfW = orthographicSize * aspect;
            return new Vector3(
                cam.x + (position.x / Screen.width * 2f - 1f) * halfW,
                cam.y + (position.y / Screen.height * 2f - 1f) * halfH,
                cam.z + position.z);
        }

        /// <summary>World to screen pixels, the inverse of ScreenToWorldPoint (z: distance from the camera).</summary>
        internal Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(
                ((position.x - cam.x) / (orthographicSize * aspect) + 1f) / 2f * Screen.width,
                ((position.y - cam.y) / orthographicSize + 1f) / 2f * Screen.height,
                position.z - cam.z);
        }

        /// <summary>An orthographic ray: starts on the near plane under the point and looks along +z.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
            return new Ray(origin, new Vector3(0f, 0f, 1f));
        }
    }
}
