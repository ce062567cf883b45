// Stand-in of the Unity engine (UnityEngine): the content (text, image, tooltip) of an IMGUI control.
namespace UnityEngine
{
    public class GUIContent
    {
        public string text;
        public Texture image;
        public string tooltip;

        public GUIContent() : this("", null, "") { }
        public GUIContent(string text) : this(text, null, "") { }
        public GUIContent(Texture image) : this("", image, "") { }
        public GUIContent(string text, string tooltip) : this(text, null, tooltip) { }
        public GUIContent(Texture image, string tooltip) : this("", image, tooltip) { }
        public GUIContent(string text, Texture image, string tooltip)
        {
            this.text = text ?? "";
            this.image = image;
            this.tooltip = tooltip ?? "";
        }

        // the label a script names this control by: its text, else its tooltip, else its image's name
        public string label
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(text)) return text;
                if (!string.IsNullOrWhiteSpace(tooltip)) return tooltip;
                return image != null ? image.name : "";
            }
        }

        public override string ToString() { return text; }
    }
}
