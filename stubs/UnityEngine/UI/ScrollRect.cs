// Stand-in for the Unity engine's UI module: ScrollRect, a scrollable view. Nothing scrolls here.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public ScrollRect()
        {
        }

        /// <summary>Stops any scrolling motion; nothing moves here, so there is none to stop.</summary>
        public void StopMovement()
        {
        }
    }
}
