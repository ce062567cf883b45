// Stand-in of the Unity engine (UnityEngine): Application, Debug, Random, Camera, Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{

    public static class Application
    {
        // asset root folder ("Assets"); settable by the host
        public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets").Replace('\\', '/');
        public static void OpenURL(string url) { ScriptedInput.Log.Add("URL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { ScriptedInput.Log.Add("LOG: " + message); }
        public static void LogWarning(object message) { ScriptedInput.Log.Add("WARNING: " + message); }
        public static void LogError(object message) { ScriptedInput.Log.Add("ERROR: " + message); }
    }

    public static class Random
    {
        static System.Random rng = new System.Random(12345);
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
    }

    public sealed class Camera : Behaviour
    {
        // the camera that renders now (the scene view's camera while the host runs OnSceneGUI)
        public static Camera current { get; set; }
        // screen x / y are the scene's x / z: a ray straight down, like HandleUtility.GUIPointToWorldRay
        public Ray ScreenPointToRay(Vector3 pos) { return new Ray(new Vector3(pos.x, 1000f, pos.y), Vector3.down); }
    }

    // Resources.Load looks for <root>/<path>.<any extension> in each folder of Root, in order
    public static class Resources
    {
        public static readonly List<string> Root = DefaultRoots();
        static List<string> DefaultRoots()
        {
            var roots = new List<string>();
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, "runtime", "Resources");
                    if (Directory.Exists(p)) { if (!roots.Contains(p)) roots.Add(p); break; }
                }
            }
            return roots;
        }
        // the project's own Resources folder: read before Root, and where changed resources are written
        public static string ProjectFolder { get { return Path.Combine(Application.dataPath, "Resources"); } }
        static IEnumerable<string> Folders() { return new[] { ProjectFolder }.Concat(Root); }
        internal static string FindFile(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            foreach (string root in Folders())
            {
                string full = Path.Combine(root, path);
                string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
                if (!Directory.Exists(dir)) continue;
                string hit = Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == file && !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
                if (hit != null) return hit;
            }
            return null;
        }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = FindFile(path);
            if (file == null) return null;
            Object o = AssetStore.Load(file, systemTypeInstance);
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
    }
}
