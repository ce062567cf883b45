// Stand-in of the Unity editor (UnityEditor): PrefabUtility on prefab files (the reader / writer of UnityEngine/AssetStore.cs).
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    [Flags] public enum ReplacePrefabOptions { Default = 0, ConnectToPrefab = 1, ReplaceNameBased = 2 }

    public static class PrefabUtility
    {

        static GameObject RootOf(Object o)
        {
            GameObject g = o as GameObject ?? (o is Component c ? c.gameObject : null);
            return g == null ? null : g.transform.root.gameObject;
        }

        // ---- saving
        static GameObject Save(GameObject go, string path)
        {
            if (go == null || string.IsNullOrEmpty(path)) return null;
            string file = AssetStore.Save(go, AssetDatabase.FullPath(path));
            AssetStore.Forget(file);
            var asset = (GameObject)AssetDatabase.LoadAssetAtPath(AssetDatabase.ToAssetPath(file), typeof(GameObject));
            if (asset != null) asset.name = System.IO.Path.GetFileNameWithoutExtension(path);
            return asset;
        }
        public static Object CreateEmptyPrefab(string path)
        {
            GameObject tmp = GameObject.CreateAssetObject(System.IO.Path.GetFileNameWithoutExtension(path));
            GameObject asset = Save(tmp, path);
            Object.DestroyImmediate(tmp);
            return asset;
        }
        public static GameObject CreatePrefab(string path, GameObject go) { return CreatePrefab(path, go, ReplacePrefabOptions.Default); }
        /// <summary>
        /// Only ConnectToPrefab is acted on; ReplaceNameBased is ignored here, whereas Unity uses
        /// it to match objects by name when replacing a prefab.
        /// </summary>
        public static GameObject CreatePrefab(string path, GameObject go, ReplacePrefabOptions options)
        {
            GameObject asset = Save(go, path);
            if ((options & ReplacePrefabOptions.ConnectToPrefab) != 0 && asset != null) go.PrefabSource = asset;
            return asset;
        }
        public static GameObject ReplacePrefab(GameObject go, Object targetPrefab) { return ReplacePrefab(go, targetPrefab, ReplacePrefabOptions.Default); }
        public static GameObject ReplacePrefab(GameObject go, Object targetPrefab, ReplacePrefabOptions options)
        {
            string path = AssetDatabase.GetAssetPath(targetPrefab);
            if (path == "") return null;
            GameObject asset = Save(go, path);
            if ((options & ReplacePrefabOptions.ConnectToPrefab) != 0 && asset != null) go.PrefabSource = asset;
            return asset;
        }
        // writes a prefab asset changed in memory to its file
        public static GameObject SavePrefabAsset(GameObject asset)
        {
            AssetStore.Save(asset, AssetDatabase.FullPath(AssetDatabase.GetAssetPath(asset)));
            return asset;
        }

        // ---- instances
        public static Object InstantiatePrefab(Object target)
        {
            if (target == null) return null;
            Object o = Object.Instantiate(target);
            o.name = target.name;
            GameObject g = o as GameObject ?? (o is Component c ? c.gameObject : null);
            if (g != null) g.PrefabSource = RootOf(target);
            return o;
        }
    }
}
