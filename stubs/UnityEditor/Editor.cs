// Stand-in of the Unity editor (UnityEditor): Editor, EditorWindow and the editor attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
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
        public SerializedObject serializedObject
        {
            get { if (m_SerializedObject == null) m_SerializedObject = new SerializedObject(m_Targets); return m_SerializedObject; }
        }
        public int repaintCount { get; private set; }
        public virtual void OnInspectorGUI() { DrawDefaultInspector(); }
        public virtual bool RequiresConstantRepaint() { return false; }
        public virtual bool HasPreviewGUI() { return false; }
        public virtual void OnPreviewGUI(Rect r, GUIStyle background) { }
        public virtual GUIContent GetPreviewTitle() { return new GUIContent(target == null ? "" : target.name); }
        public virtual bool UseDefaultMargins() { return true; }
        public void Repaint() { repaintCount++; }
        public bool DrawDefaultInspector() { return false; }

        // the editor of targetObject: editorType, or the [CustomEditor] class that names its type; OnEnable runs once targets are set
        public static Editor CreateEditor(Object targetObject) { return CreateEditor(new[] { targetObject }, null); }
        public static Editor CreateEditor(Object targetObject, Type editorType) { return CreateEditor(new[] { targetObject }, editorType); }
        public static Editor CreateEditor(Object[] targetObjects) { return CreateEditor(targetObjects, null); }
        public static Editor CreateEditor(Object[] targetObjects, Type editorType)
        {
            if (targetObjects == null || targetObjects.Length == 0 || targetObjects[0] == null) return null;
            if (editorType == null) editorType = CustomEditor.FindEditorType(targetObjects[0].GetType()) ?? typeof(Editor);
            var e = (Editor)ScriptableObject.CreateInstance(editorType);
            e.targets = targetObjects;
            CallMessage(e, "OnEnable");
            return e;
        }
        public static void CreateCachedEditor(Object targetObject, Type editorType, ref Editor previousEditor)
        {
            if (previousEditor != null && previousEditor.target == targetObject && (editorType == null || previousEditor.GetType() == editorType)) return;
            previousEditor = CreateEditor(targetObject, editorType);
        }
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
        public string title { get { return titleContent.text; } set { titleContent = new GUIContent(value); } }
        public Vector2 minSize { get; set; } = new Vector2(100, 100);
        public Vector2 maxSize { get; set; } = new Vector2(4000, 4000);
        public bool autoRepaintOnSceneChange { get; set; }
        public bool wantsMouseMove { get; set; }
        public bool wantsMouseEnterLeaveWindow { get; set; }
        public bool maximized { get; set; }
        public bool hasFocus { get { return focusedWindow == this; } }
        public int repaintCount { get; private set; }
        public string notification { get; private set; }
        public static EditorWindow focusedWindow { get; private set; }
        public static EditorWindow mouseOverWindow { get { return focusedWindow; } }

        public static T GetWindow<T>() where T : EditorWindow { return (T)GetWindow(typeof(T), false, null, true); }
        public static T GetWindow<T>(bool utility) where T : EditorWindow { return (T)GetWindow(typeof(T), utility, null, true); }
        public static T GetWindow<T>(bool utility, string title) where T : EditorWindow { return (T)GetWindow(typeof(T), utility, title, true); }
        public static T GetWindow<T>(string title) where T : EditorWindow { return (T)GetWindow(typeof(T), false, title, true); }
        public static T GetWindow<T>(string title, bool focus) where T : EditorWindow { return (T)GetWindow(typeof(T), false, title, focus); }
        public static T GetWindow<T>(bool utility, string title, bool focus) where T : EditorWindow { return (T)GetWindow(typeof(T), utility, title, focus); }
        public static T GetWindow<T>(params Type[] desiredDockNextTo) where T : EditorWindow { return (T)GetWindow(typeof(T), false, null, true); }
        public static T GetWindow<T>(string title, params Type[] desiredDockNextTo) where T : EditorWindow { return (T)GetWindow(typeof(T), false, title, true); }
        public static EditorWindow GetWindow(Type t) { return GetWindow(t, false, null, true); }
        public static EditorWindow GetWindow(Type t, bool utility) { return GetWindow(t, utility, null, true); }
        public static EditorWindow GetWindow(Type t, bool utility, string title) { return GetWindow(t, utility, title, true); }
        public static EditorWindow GetWindow(Type t, bool utility, string title, bool focus)
        {
            EditorWindow w = OpenWindows.FirstOrDefault(x => x.GetType() == t);
            if (w == null)
            {
                w = (EditorWindow)CreateInstance(t);
                if (title != null) w.titleContent = new GUIContent(title);
                w.Show();
            }
            else if (title != null) w.titleContent = new GUIContent(title);
            if (focus) w.Focus();
            return w;
        }
        public static T GetWindowWithRect<T>(Rect rect) where T : EditorWindow { T w = GetWindow<T>(); w.position = rect; return w; }
        public static T GetWindowWithRect<T>(Rect rect, bool utility) where T : EditorWindow { T w = GetWindow<T>(utility); w.position = rect; return w; }
        public static T GetWindowWithRect<T>(Rect rect, bool utility, string title) where T : EditorWindow { T w = GetWindow<T>(utility, title); w.position = rect; return w; }
        public static T GetWindowWithRect<T>(Rect rect, bool utility, string title, bool focus) where T : EditorWindow { T w = GetWindow<T>(utility, title, focus); w.position = rect; return w; }
        public static EditorWindow GetWindowWithRect(Type t, Rect rect, bool utility, string title) { EditorWindow w = GetWindow(t, utility, title); w.position = rect; return w; }
        public static bool HasOpenInstances<T>() where T : EditorWindow { return OpenWindows.Any(w => w is T); }
        public static void FocusWindowIfItsOpen<T>() where T : EditorWindow { EditorWindow w = OpenWindows.FirstOrDefault(x => x is T); if (w != null) w.Focus(); }

        public void Show() { if (!open.Contains(this)) open.Add(this); }
        public void Show(bool immediateDisplay) { Show(); }
        public void ShowUtility() { Show(); }
        public void ShowPopup() { Show(); }
        public void ShowAuxWindow() { Show(); }
        public void ShowModalUtility() { Show(); }
        public void ShowTab() { Show(); }
        public void ShowAsDropDown(Rect buttonRect, Vector2 windowSize) { Show(); }
        public void Focus() { focusedWindow = this; }
        public void Close()
        {
            open.Remove(this);
            if (focusedWindow == this) focusedWindow = null;
            CallMessage("OnDisable");
            CallMessage("OnDestroy");
            DestroyImmediate(this);
        }
        public void Repaint() { repaintCount++; }
        public void BeginWindows() { }
        public void EndWindows() { }
        public bool SendEvent(Event e) { return false; }
        public void ShowNotification(GUIContent notification) { this.notification = notification == null ? null : notification.text; }
        public void ShowNotification(GUIContent notification, double fadeoutWait) { ShowNotification(notification); }
        public void RemoveNotification() { notification = null; }
        void CallMessage(string name) { Editor.CallMessage(this, name); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class CustomEditor : Attribute
    {
        public Type inspectedType { get; private set; }
        public bool isFallback { get; set; }
        public bool editorForChildClasses { get; private set; }
        public CustomEditor(Type inspectedType) { this.inspectedType = inspectedType; }
        public CustomEditor(Type inspectedType, bool editorForChildClasses) { this.inspectedType = inspectedType; this.editorForChildClasses = editorForChildClasses; }

        // the editor class whose [CustomEditor] names type (or a base of it, for editorForChildClasses)
        public static Type FindEditorType(Type type)
        {
            var all = new List<KeyValuePair<Type, CustomEditor>>();
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] ts;
                try { ts = a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
                foreach (Type t in ts)
                {
                    if (!typeof(Editor).IsAssignableFrom(t)) continue;
                    foreach (CustomEditor ce in t.GetCustomAttributes(typeof(CustomEditor), false)) all.Add(new KeyValuePair<Type, CustomEditor>(t, ce));
                }
            }
            for (Type t = type; t != null; t = t.BaseType)
                foreach (var kv in all)
                    if (kv.Value.inspectedType == t && (t == type || kv.Value.editorForChildClasses)) return kv.Key;
            return null;
        }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CanEditMultipleObjects : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CustomPropertyDrawer : Attribute { public CustomPropertyDrawer(Type type) { } public CustomPropertyDrawer(Type type, bool useForChildren) { } }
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
    [AttributeUsage(AttributeTargets.Class)] public sealed class InitializeOnLoadAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class DidReloadScripts : Attribute { public DidReloadScripts() { } public DidReloadScripts(int callbackOrder) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class DrawGizmo : Attribute { public DrawGizmo(GizmoType gizmo) { } public DrawGizmo(GizmoType gizmo, Type drawnGizmoType) { } }
    [Flags] public enum GizmoType { Pickable = 1, NotInSelectionHierarchy = 2, NonSelected = 32, Selected = 4, Active = 8, InSelectionHierarchy = 16 }

    public abstract class PropertyDrawer
    {
        public virtual void OnGUI(Rect position, SerializedProperty property, GUIContent label) { }
        public virtual float GetPropertyHeight(SerializedProperty property, GUIContent label) { return 16f; }
    }
}
