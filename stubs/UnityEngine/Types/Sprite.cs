// Stand-in for the Unity engine: Sprite, a region of a texture. Nothing is drawn.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite()
        {
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }
}
