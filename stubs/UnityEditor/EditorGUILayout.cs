// Stand-in of the Unity editor (UnityEditor): auto-layout editor controls (layout is a no-op; values come from ScriptedInput).
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public enum MessageType { None = 0, Info = 1 }

    public class EditorGUILayout
    {
        static string L(GUIContent c) { return c != null ? c.label : null; }

        // ---- layout (no-ops)
        public static void Space() { }
        public static Rect BeginHorizontal(params GUILayoutOption[] options) { return new Rect(); }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void HelpBox(string message, MessageType type, bool wide) { }
        public static void LabelField(string label, GUIStyle style, params GUILayoutOption[] options) { }

        // ---- foldouts / toggles: a click of the label flips a toggle and opens a foldout; a queued value sets it
        public static bool Foldout(bool foldout, string content) { return Fold(foldout, content); }
        /// <summary>
        /// toggleOnLabelClick is ignored here, so a scripted label click opens the foldout either
        /// way, while in Unity false stops a label click from toggling it.
        /// </summary>
        public static bool Foldout(bool foldout, string content, bool toggleOnLabelClick) { return Fold(foldout, content); }
        static bool Fold(bool foldout, string label)
        {
            ScriptedInput.Caption(label);
            // A scripted click always returns true, so it opens the foldout but never closes it,
            // unlike Unity, where each click flips it.
            if (ScriptedInput.Button(label)) return true;
            return ScriptedInput.Value(label, foldout);
        }

        public static bool Toggle(bool value, params GUILayoutOption[] options) { return ScriptedInput.Toggle(value); }
        public static bool Toggle(string label, bool value, params GUILayoutOption[] options) { return ScriptedInput.Toggle(label, value); }
        public static bool Toggle(GUIContent label, bool value, params GUILayoutOption[] options) { return ScriptedInput.Toggle(L(label), value); }
        public static bool ToggleLeft(string label, bool value, params GUILayoutOption[] options) { return ScriptedInput.Toggle(label, value); }
        public static bool ToggleLeft(GUIContent label, bool value, params GUILayoutOption[] options) { return ScriptedInput.Toggle(L(label), value); }

        // ---- value fields
        public static float FloatField(float value, params GUILayoutOption[] options) { return value; }
        public static float FloatField(string label, float value, params GUILayoutOption[] options) { return ScriptedInput.Value(label, value); }
        public static float FloatField(GUIContent label, float value, params GUILayoutOption[] options) { return ScriptedInput.Value(L(label), value); }
        public static int IntField(string label, int value, params GUILayoutOption[] options) { return ScriptedInput.Value(label, value); }
        public static int IntField(GUIContent label, int value, params GUILayoutOption[] options) { return ScriptedInput.Value(L(label), value); }
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static string TextField(string label, string text, params GUILayoutOption[] options) { return ScriptedInput.Value(label, text); }
        public static string TextField(GUIContent label, string text, params GUILayoutOption[] options) { return ScriptedInput.Value(L(label), text); }
        public static Vector2 Vector2Field(string label, Vector2 value, params GUILayoutOption[] options) { return ScriptedInput.Value(label, value); }
        public static Vector3 Vector3Field(string label, Vector3 value, params GUILayoutOption[] options) { return ScriptedInput.Value(label, value); }
        public static Color ColorField(Color value, params GUILayoutOption[] options) { return value; }
        public static Color ColorField(string label, Color value, params GUILayoutOption[] options) { return ScriptedInput.Value(label, value); }

        /// <summary>
        /// Fields without a label return their value unchanged, because scripted values are matched
        /// by label; in Unity the user can still edit them.
        /// </summary>
        public static float Slider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
        public static float Slider(string label, float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return Mathf.Clamp(ScriptedInput.Value(label, value), Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue)); }
        public static float Slider(GUIContent label, float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return Slider(L(label), value, leftValue, rightValue); }
        public static int IntSlider(string label, int value, int leftValue, int rightValue, params GUILayoutOption[] options) { return Mathf.Clamp(ScriptedInput.Value(label, value), Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue)); }
        public static int IntSlider(GUIContent label, int value, int leftValue, int rightValue, params GUILayoutOption[] options) { return IntSlider(L(label), value, leftValue, rightValue); }
        /// <summary>
        /// MinMaxSlider leaves both values as they are, whereas Unity lets the user drag them.
        /// </summary>
        public static void MinMaxSlider(ref float minValue, ref float maxValue, float minLimit, float maxLimit, params GUILayoutOption[] options) { }

        public static Object ObjectField(Object obj, Type objType, bool allowSceneObjects, params GUILayoutOption[] options) { return obj; }
        /// <summary>
        /// Unlike Unity, a scripted object name is resolved by searching scene objects and then
        /// resources, and allowSceneObjects is ignored, so a scene object can be picked even when
        /// it is false.
        /// </summary>
        public static Object ObjectField(string label, Object obj, Type objType, bool allowSceneObjects, params GUILayoutOption[] options) { return Obj(label, obj, objType); }
        public static Object ObjectField(GUIContent label, Object obj, Type objType, bool allowSceneObjects, params GUILayoutOption[] options) { return Obj(L(label), obj, objType); }
        // a queued object, or a name: a scene object of that type, else a resource ("" / "None" clears)
        static Object Obj(string label, Object obj, Type objType)
        {
            if (!ScriptedInput.TakeField(label, out object v)) return obj;
            Type t = objType ?? typeof(Object);
            Object r = v as Object;
            if (v is string name)
            {
                name = name.Trim();
                r = null;
                if (name != "" && name != "None")
                {
                    foreach (Object o in Object.FindObjectsOfType(t, true))
                        if (o.name == name) { r = o; break; }
                    if (r == null) r = Resources.Load(name, t);
                    if (r == null) return obj;
                }
            }
            if (r != null && !t.IsInstanceOfType(r)) return obj;
            if (r != obj) GUI.changed = true;
            return r;
        }
        public static int Popup(string label, int selectedIndex, string[] displayedOptions, params GUILayoutOption[] options) { return ScriptedInput.Choose(label, selectedIndex, displayedOptions); }
        public static Enum EnumPopup(string label, Enum selected, params GUILayoutOption[] options) { return EnumChoose(label, selected); }
        static Enum EnumChoose(string label, Enum selected)
        {
            Type t = selected.GetType();
            Array values = Enum.GetValues(t);
            string[] names = new string[values.Length];
            int index = 0;
            for (int i = 0; i < values.Length; i++)
            {
                names[i] = values.GetValue(i).ToString();
                if (values.GetValue(i).Equals(selected)) index = i;
            }
            int k = ScriptedInput.Choose(label, index, names);
            return k >= 0 && k < values.Length ? (Enum)values.GetValue(k) : selected;
        }
    }
}
