// Stand-in of the Unity editor (UnityEditor): AssetDatabase on files under Application.dataPath (format: UnityEngine/AssetStore.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    [Flags]
    public enum ImportAssetOptions { Default = 0, ForceUpdate = 1, ForceSynchronousImport = 8, ImportRecursive = 256, DontDownloadFromCacheServer = 8192, ForceUncompressedImport = 16384 }
    [Flags]
    public enum ExportPackageOptions { Default = 0, Interactive = 1, Recurse = 2, IncludeDependencies = 4, IncludeLibraryAssets = 8 }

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
        public static T LoadAssetAtPath<T>(string assetPath) where T : Object { return LoadAssetAtPath(assetPath, typeof(T)) as T; }
        public static Object LoadMainAssetAtPath(string assetPath) { return LoadAssetAtPath(assetPath, typeof(Object)); }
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
        public static Object[] LoadAllAssetRepresentationsAtPath(string assetPath) { return LoadAllAssetsAtPath(assetPath).Skip(1).ToArray(); }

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
        public static string GetAssetPath(int instanceID) { return GetAssetPath(EditorUtility.InstanceIDToObject(instanceID)); }
        public static string GetAssetOrScenePath(Object assetObject)
        {
            string p = GetAssetPath(assetObject);
            if (p != "") return p;
            return assetObject != null ? EditorApplication.currentScene : "";
        }
        public static bool Contains(Object obj) { return GetAssetPath(obj) != ""; }
        public static bool IsMainAsset(Object obj)
        {
            string p = GetAssetPath(obj);
            return p != "" && ReferenceEquals(AssetStore.Cached(FullPath(p)), obj);
        }
        public static bool IsSubAsset(Object obj) { return Contains(obj) && !IsMainAsset(obj); }
        public static bool IsNativeAsset(Object obj) { return Contains(obj); }
        public static bool IsForeignAsset(Object obj) { return false; }
        public static bool IsOpenForEdit(Object assetObject) { return true; }
        public static Type GetMainAssetTypeAtPath(string assetPath) { Object o = LoadMainAssetAtPath(assetPath); return o == null ? null : o.GetType(); }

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
        public static void AddObjectToAsset(Object objectToAdd, string path) { if (objectToAdd != null) objectToAdd.AssetPath = ToAssetPath(path); }
        public static void AddObjectToAsset(Object objectToAdd, Object assetObject) { if (objectToAdd != null && assetObject != null) objectToAdd.AssetPath = assetObject.AssetPath; }
        public static void RemoveObjectFromAsset(Object objectToRemove) { if (objectToRemove != null) objectToRemove.AssetPath = null; }
        public static void SetMainObject(Object mainObject, string assetPath) { }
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
        public static void SaveAssetIfDirty(Object obj) { SaveAssets(); }
        public static void Refresh() { }
        public static void Refresh(ImportAssetOptions options) { }
        public static void ImportAsset(string path) { }
        public static void ImportAsset(string path, ImportAssetOptions options) { }
        public static void StartAssetEditing() { }
        public static void StopAssetEditing() { }
        public static void ForceReserializeAssets() { }
        public static void ReleaseCachedFileHandles() { }

        // ---- folders and files
        public static string CreateFolder(string parentFolder, string newFolderName)
        {
            string path = parentFolder.TrimEnd('/') + "/" + newFolderName;
            if (!Directory.Exists(FullPath(parentFolder))) return "";
            Directory.CreateDirectory(FullPath(path));
            return AssetPathToGUID(path);
        }
        public static bool IsValidFolder(string path) { return !string.IsNullOrEmpty(path) && Directory.Exists(FullPath(path.TrimEnd('/'))); }
        public static string[] GetSubFolders(string path)
        {
            string full = FullPath(path);
            if (!Directory.Exists(full)) return new string[0];
            return Directory.GetDirectories(full).OrderBy(d => d).Select(d => path.TrimEnd('/') + "/" + Path.GetFileName(d)).ToArray();
        }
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
        public static bool MoveAssetToTrash(string path) { return DeleteAsset(path); }
        public static bool CopyAsset(string path, string newPath)
        {
            string src = FullPath(path), dst = FullPath(newPath);
            if (!File.Exists(src) || File.Exists(dst)) return false;
            Directory.CreateDirectory(Path.GetDirectoryName(dst));
            File.Copy(src, dst);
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
        public static string GenerateUniqueAssetPath(string path)
        {
            if (!File.Exists(FullPath(path)) && !Directory.Exists(FullPath(path))) return path;
            string ext = Path.GetExtension(path), stem = path.Substring(0, path.Length - ext.Length);
            for (int i = 1; ; i++) { string p = stem + " " + i + ext; if (!File.Exists(FullPath(p)) && !Directory.Exists(FullPath(p))) return p; }
        }
        public static string[] GetDependencies(string pathName) { return new[] { pathName }; }
        public static string[] GetDependencies(string pathName, bool recursive) { return new[] { pathName }; }
        public static string[] GetDependencies(string[] pathNames) { return pathNames; }
        public static string[] GetAllAssetPaths()
        {
            if (!Directory.Exists(Application.dataPath)) return new string[0];
            return Directory.GetFiles(Application.dataPath, "*", SearchOption.AllDirectories).Select(ToAssetPath).ToArray();
        }
        // guids of assets whose file name contains the filter's words ("t:Type" parts are matched on the loaded type)
        public static string[] FindAssets(string filter) { return FindAssets(filter, null); }
        public static string[] FindAssets(string filter, string[] searchInFolders)
        {
            var words = (filter ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string tname = words.Where(w => w.StartsWith("t:")).Select(w => w.Substring(2)).FirstOrDefault();
            var names = words.Where(w => !w.StartsWith("t:") && !w.StartsWith("l:")).ToArray();
            var folders = searchInFolders == null || searchInFolders.Length == 0 ? new[] { "Assets" } : searchInFolders;
            var res = new List<string>();
            foreach (string folder in folders)
            {
                string full = FullPath(folder);
                if (!Directory.Exists(full)) continue;
                foreach (string f in Directory.GetFiles(full, "*", SearchOption.AllDirectories).OrderBy(x => x))
                {
                    string n = Path.GetFileNameWithoutExtension(f);
                    if (names.Any(w => n.IndexOf(w, StringComparison.OrdinalIgnoreCase) < 0)) continue;
                    string ap = ToAssetPath(f);
                    if (tname != null)
                    {
                        Object o = AssetStore.Load(f, typeof(Object));
                        if (o == null) continue;
                        bool ok = false;
                        for (Type t = o.GetType(); t != null; t = t.BaseType) if (t.Name == tname) ok = true;
                        if (!ok && o is GameObject g && tname != "GameObject") ok = g.GetComponents<Component>().Any(c => c.GetType().Name == tname);
                        if (!ok) continue;
                    }
                    res.Add(AssetPathToGUID(ap));
                }
            }
            return res.Distinct().ToArray();
        }

        // ---- guids: a stable hash of the asset path
        public static string AssetPathToGUID(string path)
        {
            if (string.IsNullOrEmpty(path)) return "";
            path = ToAssetPath(path);
            if (!File.Exists(FullPath(path)) && !Directory.Exists(FullPath(path))) return "";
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

        public static void ExportPackage(string assetPathName, string fileName) { ExportPackage(new[] { assetPathName }, fileName, ExportPackageOptions.Default); }
        public static void ExportPackage(string assetPathName, string fileName, ExportPackageOptions flags) { ExportPackage(new[] { assetPathName }, fileName, flags); }
        public static void ExportPackage(string[] assetPathNames, string fileName) { ExportPackage(assetPathNames, fileName, ExportPackageOptions.Default); }
        // a zip of the files
        public static void ExportPackage(string[] assetPathNames, string fileName, ExportPackageOptions flags)
        {
            if (string.IsNullOrEmpty(fileName)) return;
            if (File.Exists(fileName)) File.Delete(fileName);
            using (ZipArchive zip = ZipFile.Open(fileName, ZipArchiveMode.Create))
            {
                foreach (string p in assetPathNames.Distinct())
                {
                    string full = FullPath(p);
                    if (File.Exists(full)) zip.CreateEntryFromFile(full, ToAssetPath(p));
                    else if (Directory.Exists(full))
                        foreach (string f in Directory.GetFiles(full, "*", SearchOption.AllDirectories)) zip.CreateEntryFromFile(f, ToAssetPath(f));
                }
            }
        }
        public static void ImportPackage(string packagePath, bool interactive) { }
    }

    public class AssetImporter : Object
    {
        public string assetPath { get; internal set; }
        public string userData { get; set; } = "";
        public static AssetImporter GetAtPath(string path)
        {
            if (!File.Exists(AssetDatabase.FullPath(path))) return null;
            string ext = Path.GetExtension(path).ToLowerInvariant();
            AssetImporter ai = ext == ".png" || ext == ".jpg" || ext == ".tga" || ext == ".psd" ? new TextureImporter() : ext == ".fbx" || ext == ".obj" ? new ModelImporter() : new AssetImporter();
            ai.assetPath = path;
            return ai;
        }
        public void SaveAndReimport() { }
    }
    public enum TextureImporterType { Default = 0, Image = 0, NormalMap = 1, Bump = 1, GUI = 2, Sprite = 8, Lightmap = 6 }
    public enum TextureImporterFormat { Automatic = -1, RGBA32 = 4, ARGB32 = 5, RGB24 = 3, AutomaticTruecolor = -3 }
    public enum TextureImporterCompression { Uncompressed, Compressed, CompressedHQ, CompressedLQ }
    public class TextureImporter : AssetImporter
    {
        public bool isReadable { get; set; } = true;
        public TextureImporterType textureType { get; set; }
        public TextureImporterFormat textureFormat { get; set; } = TextureImporterFormat.Automatic;
        public TextureImporterCompression textureCompression { get; set; }
        public bool mipmapEnabled { get; set; } = true;
        public int maxTextureSize { get; set; } = 2048;
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public bool alphaIsTransparency { get; set; }
        public bool sRGBTexture { get; set; } = true;
        public int anisoLevel { get; set; } = 1;
        public bool normalmap { get { return textureType == TextureImporterType.NormalMap; } set { if (value) textureType = TextureImporterType.NormalMap; } }
        public void SetPlatformTextureSettings(string platform, int maxTextureSize, TextureImporterFormat textureFormat) { }
    }
    public class ModelImporter : AssetImporter
    {
        public bool isReadable { get; set; } = true;
        public float globalScale { get; set; } = 1f;
        public bool generateSecondaryUV { get; set; }
        public bool addCollider { get; set; }
    }
    public static class FileUtil
    {
        public static bool DeleteFileOrDirectory(string path)
        {
            if (Directory.Exists(path)) { Directory.Delete(path, true); return true; }
            if (File.Exists(path)) { File.Delete(path); return true; }
            return false;
        }
        public static void CopyFileOrDirectory(string source, string dest)
        {
            if (File.Exists(source)) { File.Copy(source, dest); return; }
            foreach (string f in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string d = Path.Combine(dest, Path.GetRelativePath(source, f));
                Directory.CreateDirectory(Path.GetDirectoryName(d));
                File.Copy(f, d);
            }
        }
        public static void MoveFileOrDirectory(string source, string dest) { if (Directory.Exists(source)) Directory.Move(source, dest); else File.Move(source, dest); }
        public static void ReplaceFile(string source, string dest) { File.Copy(source, dest, true); }
        public static string GetUniqueTempPathInProject() { return "Temp/UnityTempFile-" + Guid.NewGuid().ToString("N"); }
        public static string GetProjectRelativePath(string path) { return AssetDatabase.ToAssetPath(path); }
    }
}
