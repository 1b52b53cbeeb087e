// Stand-in for the Unity engine's UI module: Selectable and InputField. There is no keyboard; the field keeps
// the text set on it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public Selectable()
        {
        }
    }

    public class InputField : Selectable
    {
        private string content = "";

        public InputField()
        {
        }

        /// <summary>The field's text; null is kept as "".</summary>
        public string text
        {
            get { return content; }
            set { content = value ?? ""; }
        }
    }
}
