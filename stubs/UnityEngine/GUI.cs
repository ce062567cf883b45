// Stand-in of the Unity engine (UnityEngine): immediate-mode GUI state and controls (nothing is drawn; input is scripted).
using System;

namespace UnityEngine
{
    public class GUI
    {
        public delegate void WindowFunction(int id);

        static GUISkin s_Skin;

        public static bool enabled = true;
        public static bool changed;
        public static Color color = Color.white;
        public static GUISkin skin
        {
            get { if (ReferenceEquals(s_Skin, null)) s_Skin = new GUISkin(); return s_Skin; }
            set { s_Skin = value; }
        }

        public static void Label(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            if (func != null) func(id);
            return clientRect;
        }

        public static void SetNextControlName(string name) { }
        public static void FocusControl(string name) { }
    }

    // thrown by ExitGUI to end the current GUI pass (the host catches it, like the engine)
    public sealed class ExitGUIException : Exception { }

    public class GUIUtility
    {
        static int s_NextControlId = 1;

        public static int hotControl;

        public static int GetControlID(FocusType focus) { return s_NextControlId++; }
        public static int GetControlID(int hint, FocusType focus) { return s_NextControlId++; }

        public static void ExitGUI() { throw new ExitGUIException(); }
    }
}
