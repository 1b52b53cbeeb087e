// Stand-in for the Unity engine: Material, Renderer, SpriteRenderer and MeshRenderer. Nothing is drawn;
// they keep the values set on them.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material()
        {
        }

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        private Material instance;

        public Renderer()
        {
        }

        /// <summary>The renderer's own material, made on first use as Unity does.</summary>
        public Material material
        {
            get
            {
                if (instance == null)
                    instance = new Material();
                return instance;
            }
            set { instance = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public SpriteRenderer()
        {
        }

        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class MeshRenderer : Renderer
    {
        public MeshRenderer()
        {
        }
    }
}
