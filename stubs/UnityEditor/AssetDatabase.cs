// Stand-in of the Unity editor (UnityEditor): AssetDatabase on files under Application.dataPath (format: UnityEngine/AssetStore.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    /// <summary>
    /// Unity's ExportPackageOptions also has Default, Interactive, Recurse and
    /// IncludeLibraryAssets. This stub defines only IncludeDependencies.
    /// </summary>
    [Flags]
    public enum ExportPackageOptions { IncludeDependencies = 4 }

    public static class AssetDatabase
    {
        static readonly Dictionary<string, string> guidToPath = new Dictionary<string, string>();
        internal static readonly HashSet<Object> dirty = new HashSet<Object>(ReferenceEqualityComparer.Instance);

        // file of an asset path ("Assets/..." -> under Application.dataPath)
        public static string FullPath(string assetPath) { return AssetStore.ResolveAssetPath(assetPath); }
        // "Assets/..." of a file under Application.dataPath (other files keep their path)
        public static string ToAssetPath(string file)
        {
            if (string.IsNullOrEmpty(file)) return "";
            file = file.Replace('\\', '/');
            if (file == "Assets" || file.StartsWith("Assets/")) return file;
            string full = Path.GetFullPath(file).Replace('\\', '/');
            string data = Path.GetFullPath(Application.dataPath).Replace('\\', '/').TrimEnd('/');
            if (full == data) return "Assets";
            if (full.StartsWith(data + "/")) return "Assets" + full.Substring(data.Length);
            return file;
        }

        // ---- load
        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            if (string.IsNullOrEmpty(assetPath)) return null;
            string file = FullPath(assetPath);
            if (Directory.Exists(file)) return null;
            Object o = AssetStore.Load(file, type);
            if (o == null) return null;
            if (o.AssetPath == file || o.AssetPath == null) Stamp(o, ToAssetPath(assetPath));
            if (type == null || type.IsInstanceOfType(o)) return o;
            return LoadAllAssetsAtPath(assetPath).FirstOrDefault(x => type.IsInstanceOfType(x));
        }
        public static Object[] LoadAllAssetsAtPath(string assetPath)
        {
            Object main = LoadAssetAtPath(assetPath, typeof(Object));
            if (main == null) return new Object[0];
            var res = new List<Object> { main };
            if (main is GameObject g)
                foreach (Transform t in g.GetComponentsInChildren<Transform>(true))
                {
                    if (t.gameObject != g) res.Add(t.gameObject);
                    foreach (Component c in t.gameObject.GetComponents<Component>())
                    {
                        res.Add(c);
                        if (c is MeshFilter mf && mf.sharedMesh != null && !res.Contains(mf.sharedMesh) && GetAssetPath(mf.sharedMesh) == GetAssetPath(main)) res.Add(mf.sharedMesh);
                    }
                }
            return res.ToArray();
        }

        // objects of one file carry its asset path
        internal static void Stamp(Object o, string assetPath)
        {
            o.AssetPath = assetPath;
            if (o is GameObject g)
                foreach (Transform t in g.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.AssetPath = assetPath;
                    foreach (Component c in t.gameObject.GetComponents<Component>()) c.AssetPath = assetPath;
                }
        }

        public static string GetAssetPath(Object assetObject)
        {
            if (assetObject == null || assetObject.AssetPath == null) return "";
            return ToAssetPath(assetObject.AssetPath);
        }
        public static string GetAssetOrScenePath(Object assetObject)
        {
            string p = GetAssetPath(assetObject);
            if (p != "") return p;
            return assetObject != null ? EditorApplication.currentScene : "";
        }
        public static bool Contains(Object obj) { return GetAssetPath(obj) != ""; }

        // ---- write
        public static void CreateAsset(Object asset, string path)
        {
            if (asset == null || string.IsNullOrEmpty(path)) return;
            string file = FullPath(path);
            string old = asset.AssetPath;
            file = AssetStore.Save(asset, file);
            Stamp(asset, ToAssetPath(file));
            AssetStore.SetCached(file, asset);
            dirty.Remove(asset);
        }
        // writes the main objects of files that were marked dirty (EditorUtility.SetDirty)
        public static void SaveAssets()
        {
            foreach (Object o in dirty.ToArray())
            {
                Object main = o is Component c ? c.gameObject : o;
                if (main is GameObject g) main = g.transform.root.gameObject;
                if (main == null || main.AssetPath == null) continue;
                string file = FullPath(main.AssetPath);
                if (!ReferenceEquals(AssetStore.Cached(file), main)) continue;
                string written = AssetStore.Save(main, file);
                if (written != file) { Stamp(main, ToAssetPath(written)); AssetStore.SetCached(written, main); }
            }
            dirty.Clear();
        }
        /// <summary>
        /// Refresh does nothing here, whereas Unity rescans the project and imports changed assets.
        /// </summary>
        public static void Refresh() { }
        /// <summary>
        /// This ignores its path, whereas Unity imports the asset at that path.
        /// </summary>
        public static void ImportAsset(string path) { }
        public static bool DeleteAsset(string path)
        {
            if (string.IsNullOrEmpty(path)) return false;
            string file = FullPath(path);
            Object cached = File.Exists(file) ? AssetStore.Cached(file) : null;
            if (Directory.Exists(file)) Directory.Delete(file, true);
            else if (File.Exists(file)) File.Delete(file);
            else return false;
            if (cached != null) Object.DestroyImmediate(cached, true);
            AssetStore.Forget(file);
            return true;
        }
        public static string MoveAsset(string oldPath, string newPath)
        {
            string src = FullPath(oldPath), dst = FullPath(newPath);
            if (!File.Exists(src) && !Directory.Exists(src)) return "Source does not exist: " + oldPath;
            if (File.Exists(dst) || Directory.Exists(dst)) return "Destination exists: " + newPath;
            Object cached = File.Exists(src) ? AssetStore.Cached(src) : null;
            if (Directory.Exists(src)) Directory.Move(src, dst); else File.Move(src, dst);
            AssetStore.Forget(src);
            if (cached != null) { Stamp(cached, ToAssetPath(newPath)); AssetStore.SetCached(dst, cached); }
            return "";
        }
        public static string RenameAsset(string pathName, string newName)
        {
            string dir = Path.GetDirectoryName(pathName).Replace('\\', '/');
            return MoveAsset(pathName, dir + "/" + newName + Path.GetExtension(pathName));
        }
        public static string[] GetAllAssetPaths()
        {
            if (!Directory.Exists(Application.dataPath)) return new string[0];
            return Directory.GetFiles(Application.dataPath, "*", SearchOption.AllDirectories).Select(ToAssetPath).ToArray();
        }

        // ---- guids: a stable hash of the asset path
        public static string AssetPathToGUID(string path)
        {
            if (string.IsNullOrEmpty(path)) return "";
            path = ToAssetPath(path);
            if (!File.Exists(FullPath(path)) && !Directory.Exists(FullPath(path))) return "";
            // Unity reads an asset's GUID from its .meta file. This stub hashes the asset path
            // with MD5 instead, so moving or renaming an asset changes its GUID.
            using (var md5 = MD5.Create())
            {
                string g = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(path)).Select(b => b.ToString("x2")));
                guidToPath[g] = path;
                return g;
            }
        }
        public static string GUIDToAssetPath(string guid)
        {
            if (guid == null) return "";
            if (guidToPath.TryGetValue(guid, out string p)) return p;
            foreach (string ap in GetAllAssetPaths()) if (AssetPathToGUID(ap) == guid) return ap;
            return "";
        }
        // a zip of the files; with IncludeDependencies also the files they reference ("res:" / "asset:"), and the files those reference
        public static void ExportPackage(string[] assetPathNames, string fileName, ExportPackageOptions flags)
        {
            if (string.IsNullOrEmpty(fileName)) return;
            if (File.Exists(fileName)) File.Delete(fileName);
            List<string> files = new List<string>();
            foreach (string p in assetPathNames.Distinct())
            {
                string full = FullPath(p);
                if (File.Exists(full)) files.Add(Path.GetFullPath(full));
                else if (Directory.Exists(full)) files.AddRange(Directory.GetFiles(Path.GetFullPath(full), "*", SearchOption.AllDirectories));
            }
            for (int i = 0; flags.HasFlag(ExportPackageOptions.IncludeDependencies) && i < files.Count; i++)
                foreach (Match m in Regex.Matches(File.ReadAllText(files[i]), "\"(res|asset):([^\"]+)\""))
                {
                    string dep = m.Groups[1].Value == "res" ? Resources.FindFile(m.Groups[2].Value) : FullPath(m.Groups[2].Value);
                    if (dep != null && File.Exists(dep) && !files.Contains(Path.GetFullPath(dep))) files.Add(Path.GetFullPath(dep));
                }
            // Unity writes a .unitypackage archive. This stub writes a plain zip whose entries are
            // named by asset path.
            using (ZipArchive zip = ZipFile.Open(fileName, ZipArchiveMode.Create))
                foreach (string f in files) zip.CreateEntryFromFile(f, ToAssetPath(AssetStore.WritableFile(f)));
        }
    }
}
