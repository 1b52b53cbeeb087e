// Stand-in for the Unity engine's UI module: Graphic and MaskableGraphic, the drawable UI elements. Nothing
// is drawn; they keep their colour.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        /// <summary>The element's RectTransform (null when its object has a plain Transform).</summary>
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>Sizes the element to its content; a plain graphic has none, so nothing changes.</summary>
        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
