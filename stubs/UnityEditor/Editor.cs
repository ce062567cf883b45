// Stand-in of the Unity editor (UnityEditor): Editor, EditorWindow and the editor attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    /// <summary>
    /// DrawDefaultInspector draws nothing here and always returns false, unlike Unity, which draws
    /// the target's serialized properties and returns whether any of them changed.
    /// </summary>
    public class Editor : ScriptableObject
    {
        Object[] m_Targets = new Object[0];
        SerializedObject m_SerializedObject;

        public Object target
        {
            get { return m_Targets.Length > 0 ? m_Targets[0] : null; }
            set { targets = new[] { value }; }
        }
        public Object[] targets
        {
            get { return m_Targets; }
            set { m_Targets = value ?? new Object[0]; m_SerializedObject = null; }
        }
        public virtual void OnInspectorGUI() { DrawDefaultInspector(); }
        public bool DrawDefaultInspector() { return false; }
        internal static void CallMessage(object o, string name)
        {
            for (Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                var m = t.GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) { m.Invoke(o, null); return; }
            }
        }
    }

    public class EditorWindow : ScriptableObject
    {
        static readonly List<EditorWindow> open = new List<EditorWindow>();
        public static IReadOnlyList<EditorWindow> OpenWindows { get { open.RemoveAll(w => !w); return open; } }

        public Rect position { get; set; } = new Rect(100, 100, 400, 600);
        public GUIContent titleContent { get; set; } = new GUIContent("");
        public Vector2 minSize { get; set; } = new Vector2(100, 100);
        public Vector2 maxSize { get; set; } = new Vector2(4000, 4000);
        public int repaintCount { get; private set; }
        public static EditorWindow focusedWindow { get; private set; }

        public void Show() { if (!open.Contains(this)) open.Add(this); }
        public void ShowUtility() { Show(); }
        public void Focus() { focusedWindow = this; }
        public void Close()
        {
            open.Remove(this);
            if (focusedWindow == this) focusedWindow = null;
            CallMessage("OnDisable");
            CallMessage("OnDestroy");
            DestroyImmediate(this);
        }
        /// <summary>
        /// Repaint only counts calls in this stub; nothing is redrawn, whereas Unity schedules the
        /// window to repaint.
        /// </summary>
        public void Repaint() { repaintCount++; }
        void CallMessage(string name) { Editor.CallMessage(this, name); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class CustomEditor : Attribute
    {
        public Type inspectedType { get; private set; }
        public CustomEditor(Type inspectedType) { this.inspectedType = inspectedType; }
    }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class MenuItem : Attribute
    {
        public string menuItem;
        public bool validate;
        public int priority;
        public MenuItem(string itemName) : this(itemName, false) { }
        public MenuItem(string itemName, bool isValidateFunction) : this(itemName, isValidateFunction, itemName.StartsWith("GameObject/Create Other") ? 10 : 1000) { }
        public MenuItem(string itemName, bool isValidateFunction, int priority) { menuItem = itemName; validate = isValidateFunction; this.priority = priority; }
    }
    [AttributeUsage(AttributeTargets.Method)] public sealed class InitializeOnLoadMethodAttribute : Attribute { }
}
