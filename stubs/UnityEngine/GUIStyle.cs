// Stand-in of the Unity engine (UnityEngine): IMGUI styles (plain data, nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;

        public GUIStyleState() { }
        internal GUIStyleState(GUIStyleState o) { background = o.background; textColor = o.textColor; }
    }

    public sealed class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState focused = new GUIStyleState();
        public GUIStyleState onNormal = new GUIStyleState();
        public GUIStyleState onActive = new GUIStyleState();
        public GUIStyleState onHover = new GUIStyleState();
        public GUIStyleState onFocused = new GUIStyleState();
        public FontStyle fontStyle;
        public int fontSize;
        public TextAnchor alignment;
        public float fixedWidth;
        public float fixedHeight;
        public bool stretchWidth = true;
        public bool stretchHeight;
        public bool wordWrap;
        public bool richText;
        public Vector2 contentOffset;

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name;
            normal = new GUIStyleState(other.normal); active = new GUIStyleState(other.active);
            hover = new GUIStyleState(other.hover); focused = new GUIStyleState(other.focused);
            onNormal = new GUIStyleState(other.onNormal); onActive = new GUIStyleState(other.onActive);
            onHover = new GUIStyleState(other.onHover); onFocused = new GUIStyleState(other.onFocused);
            fontStyle = other.fontStyle; fontSize = other.fontSize; alignment = other.alignment;
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
            wordWrap = other.wordWrap; richText = other.richText; contentOffset = other.contentOffset;
        }

        // a style named by string is looked up in the current skin (like the engine)
        public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

        public override string ToString() { return name; }
    }

    public sealed class GUISkin : ScriptableObject
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(System.StringComparer.OrdinalIgnoreCase);

        public GUIStyle label, button, box, textField, textArea, toggle, window, horizontalSlider, verticalSlider, scrollView;

        public GUISkin()
        {
            label = Add("label"); button = Add("button"); box = Add("box"); textField = Add("textfield"); textArea = Add("textarea");
            toggle = Add("toggle"); window = Add("window"); horizontalSlider = Add("horizontalslider"); verticalSlider = Add("verticalslider");
            scrollView = Add("scrollview");
            button.alignment = TextAnchor.MiddleCenter; box.alignment = TextAnchor.UpperCenter;
        }

        GUIStyle Add(string n) { GUIStyle s = new GUIStyle { name = n }; styles[n] = s; return s; }

        public GUIStyle FindStyle(string styleName)
        {
            return styleName != null && styles.TryGetValue(styleName, out GUIStyle s) ? s : null;
        }
        public GUIStyle GetStyle(string styleName)
        {
            // An unknown or null name gives a new style here, with that name, that is not stored
            // in the skin, so changes to it are lost. Unity instead logs a warning and returns
            // GUIStyle.none.
            return FindStyle(styleName) ?? new GUIStyle { name = styleName ?? "" };
        }
    }

    public sealed class GUILayoutOption
    {
        internal enum Type { fixedWidth = 0, fixedHeight = 1, minWidth = 2, maxWidth = 3, stretchWidth = 6 }
        internal readonly Type type;
        internal readonly object value;
        internal GUILayoutOption(Type type, object value) { this.type = type; this.value = value; }
    }

    public enum FocusType { Passive = 2 }
    /// <summary>
    /// Only two of Unity's nine anchors are defined here. They use the same numbers as in Unity.
    /// </summary>
    public enum TextAnchor { UpperCenter = 1, MiddleCenter = 4 }
    public enum FontStyle { Bold = 1 }
}
