// Stand-in for the Unity engine's UI module: Text, a UI label. No glyphs are laid out; it keeps its text and style.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string content = "";

        public Text()
        {
        }

        /// <summary>The label's text; null is kept as "", as in Unity.</summary>
        public string text
        {
            get { return content; }
            set { content = value ?? ""; }
        }

        public int fontSize { get; set; } = 14;
    }
}
