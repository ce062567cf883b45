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
        public static int DisplayDialogComplex(string title, string message, string ok, string cancel, string alt)
        {
            ScriptedInput.Log.Add("DIALOG: " + title + ": " + message);
            return Mathf.Clamp(ScriptedInput.Answer(), 0, 2);
        }
        public static void DisplayProgressBar(string title, string info, float progress) { progressBar = title; }
        /// <summary>
        /// The bar can never be cancelled in this stub, so the result is always false; Unity
        /// returns true once the user presses Cancel.
        /// </summary>
        public static bool DisplayCancelableProgressBar(string title, string info, float progress) { progressBar = title; return false; }
        public static void ClearProgressBar() { progressBar = null; }

        // file panels take the next scripted path ("" = cancelled)
        static string NextPath() { return ScriptedInput.Paths.Count > 0 ? ScriptedInput.Paths.Dequeue() : ""; }
        /// <summary>
        /// The next scripted path is returned whatever the directory or extension, while Unity's
        /// panel filters files by extension.
        /// </summary>
        public static string OpenFilePanel(string title, string directory, string extension) { return NextPath(); }
        public static string SaveFilePanel(string title, string directory, string defaultName, string extension) { return NextPath(); }

        public static void SetDirty(Object target) { if (target != null) AssetDatabase.dirty.Add(target); }
        public static bool IsPersistent(Object target) { return AssetDatabase.Contains(target); }
        public static void SetSelectedWireframeHidden(Renderer renderer, bool enabled) { }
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
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Store(); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Store(); }
        public static void Reset() { values = null; }
    }

    public static class EditorApplication
    {
        /// <summary>
        /// The clock starts when this class is initialized, so timeSinceStartup counts from then
        /// rather than from editor start as in Unity.
        /// </summary>
        static readonly System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();

        public static double timeSinceStartup { get { return sw.Elapsed.TotalSeconds; } }
        // path of the open scene ("" = untitled); settable by the host
        public static string currentScene { get { return SceneRegistry.Path; } set { SceneRegistry.Path = value ?? ""; } }
    }
}

namespace UnityEditor.SceneManagement
{
}
