// Stand-in for the Unity engine's UI module: LayoutGroup, GridLayoutGroup and LayoutUtility. No layout pass
// runs; there is no text layout, so an element's preferred size is its RectTransform's rect size.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public GridLayoutGroup()
        {
        }

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
    }

    public static class LayoutUtility
    {
        public static float GetPreferredWidth(RectTransform rect)
        {
            return rect.rect.width;
        }

        public static float GetPreferredHeight(RectTransform rect)
        {
            return rect.rect.height;
        }
    }
}
