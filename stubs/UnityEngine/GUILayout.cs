// Stand-in of the Unity engine (UnityEngine): automatic-layout GUI (layout is a no-op; controls answer from ScriptedInput).
namespace UnityEngine
{
    public class GUILayout
    {
        // ---- options
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Type.fixedWidth, width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Type.fixedHeight, height); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(GUILayoutOption.Type.minWidth, minWidth); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(GUILayoutOption.Type.maxWidth, maxWidth); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(GUILayoutOption.Type.stretchWidth, expand ? 1 : 0); }

        // ---- layout (no-ops)
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }

        // ---- labels / boxes (nothing to answer)
        public static void Label(string text, params GUILayoutOption[] options) { ScriptedInput.Caption(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { ScriptedInput.Caption(text); }
        public static void Label(GUIContent content, params GUILayoutOption[] options) { ScriptedInput.Caption(content?.text); }
        public static void Label(Texture image, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Box(Texture image, params GUILayoutOption[] options) { }

        // ---- controls
        public static bool Button(string text, params GUILayoutOption[] options) { return ScriptedInput.Button(text); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return ScriptedInput.Button(content); }
        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return image != null && ScriptedInput.Button(image.name); }

        /// <summary>
        /// The slider hands back the value it was given and never consults ScriptedInput. Unity
        /// returns the value the user drags to, so no script can move this control.
        /// </summary>
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }

        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return ScriptedInput.Toolbar(selected, texts); }
        public static int Toolbar(int selected, Texture[] images, params GUILayoutOption[] options) { return ScriptedInput.Toolbar(selected, ScriptedInput.Labels(images)); }
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return ScriptedInput.Choose(null, selected, texts); }

        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { return GUI.Window(id, screenRect, func, text); }
    }
}
