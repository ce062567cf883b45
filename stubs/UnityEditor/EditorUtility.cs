// Stand-in of the Unity editor (UnityEditor): EditorUtility (dialogs and panels answer from ScriptedInput), EditorPrefs, EditorApplication.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public static class EditorUtility
    {
        public static string progressBar { get; private set; }

        // dialogs: "DIALOG: title: message" in the log; the answer is the scripted button index (0 = ok)
        public static bool DisplayDialog(string title, string message, string ok) { return DisplayDialog(title, message, ok, ""); }
        public static bool DisplayDialog(string title, string message, string ok, string cancel)
        {
            ScriptedInput.Log.Add("DIALOG: " + title + ": " + message);
            if (string.IsNullOrEmpty(cancel)) return true;
            return ScriptedInput.Answer() == 0;
        }
        public static bool DisplayDialog(string title, string message, string ok, DialogOptOutDecisionType dialogOptOutDecisionType, string dialogOptOutDecisionStorageKey) { return DisplayDialog(title, message, ok); }
        public static int DisplayDialogComplex(string title, string message, string ok, string cancel, string alt)
        {
            ScriptedInput.Log.Add("DIALOG: " + title + ": " + message);
            return Mathf.Clamp(ScriptedInput.Answer(), 0, 2);
        }
        public static void DisplayProgressBar(string title, string info, float progress) { progressBar = title; }
        public static bool DisplayCancelableProgressBar(string title, string info, float progress) { progressBar = title; return false; }
        public static void ClearProgressBar() { progressBar = null; }
        public static void DisplayPopupMenu(Rect position, string menuItemPath, MenuCommand command) { }

        // file panels take the next scripted path ("" = cancelled)
        static string NextPath() { return ScriptedInput.Paths.Count > 0 ? ScriptedInput.Paths.Dequeue() : ""; }
        public static string OpenFilePanel(string title, string directory, string extension) { return NextPath(); }
        public static string OpenFilePanelWithFilters(string title, string directory, string[] filters) { return NextPath(); }
        public static string SaveFilePanel(string title, string directory, string defaultName, string extension) { return NextPath(); }
        public static string SaveFilePanelInProject(string title, string defaultName, string extension, string message) { return NextPath(); }
        public static string SaveFilePanelInProject(string title, string defaultName, string extension, string message, string path) { return NextPath(); }
        public static string SaveFolderPanel(string title, string folder, string defaultName) { return NextPath(); }
        public static string OpenFolderPanel(string title, string folder, string defaultName) { return NextPath(); }

        public static void SetDirty(Object target) { if (target != null) AssetDatabase.dirty.Add(target); }
        public static bool IsDirty(Object target) { return target != null && AssetDatabase.dirty.Contains(target); }
        public static bool IsDirty(int instanceID) { return IsDirty(InstanceIDToObject(instanceID)); }
        public static void ClearDirty(Object target) { if (target != null) AssetDatabase.dirty.Remove(target); }
        public static bool IsPersistent(Object target) { return AssetDatabase.Contains(target); }
        public static Object InstanceIDToObject(int instanceID)
        {
            foreach (Object o in Object.FindObjectsOfType(typeof(Object), true)) if (o.GetInstanceID() == instanceID) return o;
            return null;
        }
        public static void CopySerialized(Object source, Object dest)
        {
            if (source == null || dest == null) return;
            foreach (FieldInfo f in Cloner.SerializedFields(source.GetType()))
                if (f.DeclaringType.IsAssignableFrom(dest.GetType())) f.SetValue(dest, Cloner.CopyValue(f.GetValue(source), new Dictionary<object, object>(ReferenceEqualityComparer.Instance)));
        }
        public static Object[] CollectDependencies(Object[] roots) { return roots; }
        public static Object[] CollectDeepHierarchy(Object[] roots)
        {
            var res = new List<Object>();
            foreach (Object r in roots)
                if (r is GameObject g) foreach (Transform t in g.GetComponentsInChildren<Transform>(true)) { res.Add(t.gameObject); res.AddRange(t.GetComponents<Component>()); }
                else res.Add(r);
            return res.ToArray();
        }
        public static void SetSelectedWireframeHidden(Renderer renderer, bool enabled) { }
        public static void SetSelectedRenderState(Renderer renderer, EditorSelectedRenderState renderState) { }
        public static void FocusProjectWindow() { }
        public static void RevealInFinder(string path) { }
        public static void OpenWithDefaultApp(string fileName) { }
        public static void UnloadUnusedAssetsImmediate() { }
        public static void UnloadUnusedAssetsImmediate(bool includeMonoReferencesAsRoots) { }
        public static void CompressTexture(Texture2D texture, TextureFormat format, int quality) { }
        public static string FormatBytes(long bytes) { return bytes < 1024 ? bytes + " B" : bytes < 1048576 ? (bytes / 1024f).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " KB" : (bytes / 1048576f).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " MB"; }
        public static int NaturalCompare(string a, string b) { return string.Compare(a, b, StringComparison.OrdinalIgnoreCase); }
        public static GameObject CreateGameObjectWithHideFlags(string name, HideFlags flags, params Type[] components)
        {
            var g = new GameObject(name, components);
            g.hideFlags = flags;
            return g;
        }
        public static void RequestScriptReload() { }
    }
    public enum DialogOptOutDecisionType { ForThisMachine, ForThisSession }
    [Flags] public enum EditorSelectedRenderState { Hide = 0, Wireframe = 1, Highlight = 2 }
    public sealed class MenuCommand
    {
        public Object context;
        public int userData;
        public MenuCommand(Object inContext) { context = inContext; }
        public MenuCommand(Object inContext, int userData) { context = inContext; this.userData = userData; }
    }

    // editor preferences: a dictionary kept in memory (and in File when it is set)
    public static class EditorPrefs
    {
        static Dictionary<string, string> values;
        public static string File;
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File != null && System.IO.File.Exists(File))
                        foreach (string line in System.IO.File.ReadAllLines(File))
                        {
                            int i = line.IndexOf('=');
                            if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                        }
                }
                return values;
            }
        }
        static void Store()
        {
            if (File == null) return;
            System.IO.File.WriteAllLines(File, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
        }
        static string Inv(IFormattable v) { return v.ToString(null, System.Globalization.CultureInfo.InvariantCulture); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Store(); }
        public static void DeleteAll() { Values.Clear(); Store(); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Store(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int r) ? r : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = Inv(value); Store(); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float r) ? r : defaultValue; }
        public static void SetFloat(string key, float value) { Values[key] = Inv(value); Store(); }
        public static bool GetBool(string key) { return GetBool(key, false); }
        public static bool GetBool(string key, bool defaultValue) { return Values.TryGetValue(key, out string v) ? v == "1" || v == "True" : defaultValue; }
        public static void SetBool(string key, bool value) { Values[key] = value ? "1" : "0"; Store(); }
        public static void Reset() { values = null; }
    }

    public enum PlayModeStateChange { EnteredEditMode, ExitingEditMode, EnteredPlayMode, ExitingPlayMode }

    public static class EditorApplication
    {
        public delegate void CallbackFunction();
        public delegate void HierarchyWindowItemCallback(int instanceID, Rect selectionRect);
        public delegate void ProjectWindowItemCallback(string guid, Rect selectionRect);
        static readonly System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();

        public static CallbackFunction update;
        public static CallbackFunction delayCall;
        public static CallbackFunction hierarchyWindowChanged;
        public static CallbackFunction projectWindowChanged;
        public static CallbackFunction playmodeStateChanged;
        public static CallbackFunction searchChanged;
        public static CallbackFunction modifierKeysChanged;
        public static HierarchyWindowItemCallback hierarchyWindowItemOnGUI;
        public static ProjectWindowItemCallback projectWindowItemOnGUI;
        public static event Action hierarchyChanged;
        public static event Action projectChanged;
        public static event Action<PlayModeStateChange> playModeStateChanged;

        public static double timeSinceStartup { get { return sw.Elapsed.TotalSeconds; } }
        // path of the open scene ("" = untitled); settable by the host
        public static string currentScene { get { return SceneRegistry.Path; } set { SceneRegistry.Path = value ?? ""; } }
        public static bool isPlaying { get { return Application.isPlaying; } set { Application.isPlaying = value; } }
        public static bool isPlayingOrWillChangePlaymode { get { return Application.isPlaying; } }
        public static bool isPaused { get; set; }
        public static bool isCompiling { get { return false; } }
        public static bool isUpdating { get { return false; } }
        public static bool isRemoteConnected { get { return false; } }
        public static string applicationPath { get { return AppContext.BaseDirectory; } }
        public static string applicationContentsPath { get { return AppContext.BaseDirectory; } }

        // runs the queued delayCall / update callbacks once (host)
        public static void Tick()
        {
            CallbackFunction d = delayCall;
            delayCall = null;
            if (d != null) d();
            if (update != null) update();
        }
        public static void RaiseHierarchyChanged() { if (hierarchyWindowChanged != null) hierarchyWindowChanged(); if (hierarchyChanged != null) hierarchyChanged(); }

        public static void RepaintHierarchyWindow() { }
        public static void RepaintProjectWindow() { }
        public static void RepaintAnimationWindow() { }
        public static void DirtyHierarchyWindowSorting() { }
        public static void QueuePlayerLoopUpdate() { }
        public static void Beep() { }
        public static void Exit(int returnValue) { }
        public static void LockReloadAssemblies() { }
        public static void UnlockReloadAssemblies() { }
        public static bool MarkSceneDirty() { return true; }
        public static bool SaveScene() { return true; }
        public static bool SaveScene(string path) { currentScene = path; return true; }
        public static bool SaveScene(string path, bool saveAsCopy) { if (!saveAsCopy) currentScene = path; return true; }
        public static bool SaveCurrentSceneIfUserWantsTo() { return true; }
        public static void NewScene() { SceneRegistry.Clear(); currentScene = ""; }
        public static void NewEmptyScene() { NewScene(); }
        public static bool OpenScene(string path) { currentScene = path; return true; }
        public static void OpenSceneAdditive(string path) { }

        // runs the [MenuItem] method of that path
        public static bool ExecuteMenuItem(string menuItemPath)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] ts;
                try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in ts)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        foreach (MenuItem mi in m.GetCustomAttributes(typeof(MenuItem), false))
                        {
                            if (mi.validate || StripShortcut(mi.menuItem) != StripShortcut(menuItemPath)) continue;
                            m.Invoke(null, m.GetParameters().Length == 0 ? null : new object[] { new MenuCommand(Selection.activeObject) });
                            return true;
                        }
            }
            return false;
        }
        static string StripShortcut(string p)
        {
            p = p.Trim();
            int i = p.LastIndexOf(' ');
            if (i > 0 && i < p.Length - 1 && "%#&_".IndexOf(p[i + 1]) >= 0) p = p.Substring(0, i);
            return p;
        }
    }
}

namespace UnityEditor.SceneManagement
{
    using UnityEngine.SceneManagement;
    public enum OpenSceneMode { Single, Additive, AdditiveWithoutLoading }
    public enum NewSceneSetup { EmptyScene, DefaultGameObjects }
    public enum NewSceneMode { Single, Additive }
    public static class EditorSceneManager
    {
        public static Scene GetActiveScene() { return SceneManager.GetActiveScene(); }
        public static bool MarkSceneDirty(Scene scene) { return true; }
        public static void MarkAllScenesDirty() { }
        public static bool SaveScene(Scene scene) { return true; }
        public static bool SaveScene(Scene scene, string dstScenePath) { EditorApplication.currentScene = dstScenePath; return true; }
        public static bool SaveScene(Scene scene, string dstScenePath, bool saveAsCopy) { if (!saveAsCopy) EditorApplication.currentScene = dstScenePath; return true; }
        public static bool SaveOpenScenes() { return true; }
        public static bool SaveCurrentModifiedScenesIfUserWantsTo() { return true; }
        public static Scene OpenScene(string scenePath) { EditorApplication.currentScene = scenePath; return new Scene(); }
        public static Scene OpenScene(string scenePath, OpenSceneMode mode) { return OpenScene(scenePath); }
        public static Scene NewScene(NewSceneSetup setup) { EditorApplication.NewScene(); return new Scene(); }
        public static Scene NewScene(NewSceneSetup setup, NewSceneMode mode) { return NewScene(setup); }
    }
}
