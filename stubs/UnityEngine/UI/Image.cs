// Stand-in for the Unity engine's UI module: Image, a UI element showing a sprite. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        private float fill = 1f;

        public Image()
        {
        }

        public Sprite sprite { get; set; }

        /// <summary>How much of a filled image shows, clamped to [0, 1].</summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        /// <summary>The sprite's width in pixels (0 without a sprite).</summary>
        public float preferredWidth { get { return sprite == null ? 0f : sprite.rect.width; } }

        /// <summary>Sizes the RectTransform to the sprite's pixel size, as Unity does.</summary>
        public override void SetNativeSize()
        {
            RectTransform rt = rectTransform;
            if (sprite == null || rt == null)
                return;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }
}
