// Stand-in of the Unity editor (UnityEditor): PrefabUtility on prefab files (the reader / writer of UnityEngine/AssetStore.cs).
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public enum PrefabType { None, Prefab, ModelPrefab, PrefabInstance, ModelPrefabInstance, MissingPrefabInstance, DisconnectedPrefabInstance, DisconnectedModelPrefabInstance }
    public enum PrefabAssetType { NotAPrefab, Regular, Model, Variant, MissingAsset }
    public enum PrefabInstanceStatus { NotAPrefab, Connected, Disconnected, MissingAsset }
    [Flags] public enum ReplacePrefabOptions { Default = 0, ConnectToPrefab = 1, ReplaceNameBased = 2 }
    public enum InteractionMode { AutomatedAction, UserAction }
    public enum PrefabUnpackMode { OutermostRoot, Completely }

    public static class PrefabUtility
    {
        public delegate void PrefabInstanceUpdated(GameObject instance);
        public static PrefabInstanceUpdated prefabInstanceUpdated;

        static GameObject RootOf(Object o)
        {
            GameObject g = o as GameObject ?? (o is Component c ? c.gameObject : null);
            return g == null ? null : g.transform.root.gameObject;
        }
        // the asset root of a prefab file, or null
        static GameObject AssetRoot(Object o)
        {
            GameObject r = RootOf(o);
            return r != null && !r.IsInScene && AssetDatabase.Contains(r) ? r : null;
        }
        // nearest scene object (self or parent) that was instantiated from a prefab
        static GameObject InstanceRoot(Object o)
        {
            GameObject g = o as GameObject ?? (o is Component c ? c.gameObject : null);
            for (Transform t = g == null ? null : g.transform; t != null; t = t.parent)
                if (t.gameObject.PrefabSource != null) return t.gameObject;
            return null;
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
        public static GameObject SaveAsPrefabAsset(GameObject instanceRoot, string assetPath) { return Save(instanceRoot, assetPath); }
        public static GameObject SaveAsPrefabAsset(GameObject instanceRoot, string assetPath, out bool success)
        {
            GameObject a = Save(instanceRoot, assetPath);
            success = a != null;
            return a;
        }
        public static GameObject SaveAsPrefabAssetAndConnect(GameObject instanceRoot, string assetPath, InteractionMode action)
        {
            GameObject a = Save(instanceRoot, assetPath);
            if (a != null) instanceRoot.PrefabSource = a;
            return a;
        }
        public static void SavePrefabAsset(GameObject asset)
        {
            string p = AssetDatabase.GetAssetPath(asset);
            if (p == "") return;
            string file = AssetStore.Save(asset, AssetDatabase.FullPath(p));
            AssetDatabase.Stamp(asset, AssetDatabase.ToAssetPath(file));
            AssetStore.SetCached(file, asset);
        }
        public static GameObject LoadPrefabContents(string assetPath)
        {
            var a = (GameObject)AssetDatabase.LoadAssetAtPath(assetPath, typeof(GameObject));
            if (a == null) return null;
            var g = (GameObject)Cloner.Clone(a, null, false);
            g.name = a.name;
            return g;
        }
        public static void UnloadPrefabContents(GameObject contentsRoot) { Object.DestroyImmediate(contentsRoot); }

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
        public static Object InstantiatePrefab(Object target, Transform parent)
        {
            Object o = InstantiatePrefab(target);
            GameObject g = o as GameObject ?? (o is Component c ? c.gameObject : null);
            if (g != null && parent != null) g.transform.SetParent(parent, false);
            return o;
        }
        public static PrefabType GetPrefabType(Object target)
        {
            if (target == null) return PrefabType.None;
            if (AssetRoot(target) != null) return PrefabType.Prefab;
            GameObject r = InstanceRoot(target);
            if (r != null) return r.PrefabSource ? PrefabType.PrefabInstance : PrefabType.MissingPrefabInstance;
            return PrefabType.None;
        }
        public static PrefabAssetType GetPrefabAssetType(Object target)
        {
            if (AssetRoot(target) != null) return PrefabAssetType.Regular;
            GameObject r = InstanceRoot(target);
            return r == null ? PrefabAssetType.NotAPrefab : r.PrefabSource ? PrefabAssetType.Regular : PrefabAssetType.MissingAsset;
        }
        public static PrefabInstanceStatus GetPrefabInstanceStatus(Object target)
        {
            GameObject r = InstanceRoot(target);
            return r == null ? PrefabInstanceStatus.NotAPrefab : r.PrefabSource ? PrefabInstanceStatus.Connected : PrefabInstanceStatus.MissingAsset;
        }
        public static bool IsPartOfPrefabAsset(Object target) { return AssetRoot(target) != null; }
        public static bool IsPartOfPrefabInstance(Object target) { return InstanceRoot(target) != null; }
        public static bool IsPartOfAnyPrefab(Object target) { return IsPartOfPrefabAsset(target) || IsPartOfPrefabInstance(target); }
        public static bool IsAnyPrefabInstanceRoot(GameObject go) { return go != null && go.PrefabSource != null; }
        public static bool IsOutermostPrefabInstanceRoot(GameObject go) { return IsAnyPrefabInstanceRoot(go); }
        public static GameObject GetOutermostPrefabInstanceRoot(Object o) { return InstanceRoot(o); }
        public static GameObject GetNearestPrefabInstanceRoot(Object o) { return InstanceRoot(o); }
        public static GameObject FindPrefabRoot(GameObject source) { return InstanceRoot(source) ?? AssetRoot(source) ?? (source == null ? null : source.transform.root.gameObject); }
        public static GameObject FindRootGameObjectWithSameParentPrefab(GameObject target) { return FindPrefabRoot(target); }
        public static GameObject FindValidUploadPrefabInstanceRoot(GameObject target) { return InstanceRoot(target); }
        public static Object GetPrefabParent(Object obj)
        {
            GameObject r = InstanceRoot(obj);
            if (r == null || r.PrefabSource == null) return null;
            GameObject src = (GameObject)r.PrefabSource;
            GameObject g = obj as GameObject ?? ((Component)obj).gameObject;
            string rel = RelPath(g.transform, r.transform);
            Transform t = rel == "" ? src.transform : src.transform.Find(rel);
            if (t == null) return null;
            if (obj is GameObject) return t.gameObject;
            return t.gameObject.GetComponent(obj.GetType());
        }
        static string RelPath(Transform t, Transform root)
        {
            string p = "";
            for (Transform x = t; x != null && x != root; x = x.parent) p = p == "" ? x.name : x.name + "/" + p;
            return p;
        }
        public static Object GetCorrespondingObjectFromSource(Object obj) { return GetPrefabParent(obj); }
        public static T GetCorrespondingObjectFromSource<T>(T obj) where T : Object { return GetPrefabParent(obj) as T; }
        public static Object GetCorrespondingObjectFromOriginalSource(Object obj) { return GetPrefabParent(obj); }
        public static Object GetPrefabObject(Object targetObject) { return AssetRoot(targetObject) ?? (InstanceRoot(targetObject) != null ? InstanceRoot(targetObject).PrefabSource : null); }
        public static Object GetPrefabInstanceHandle(Object instanceComponentOrGameObject) { return InstanceRoot(instanceComponentOrGameObject); }
        public static string GetPrefabAssetPathOfNearestInstanceRoot(Object instance) { GameObject r = InstanceRoot(instance); return r == null ? "" : AssetDatabase.GetAssetPath(r.PrefabSource); }
        public static void DisconnectPrefabInstance(Object targetObject) { GameObject r = InstanceRoot(targetObject); if (r != null) r.PrefabSource = null; }
        public static void UnpackPrefabInstance(GameObject instanceRoot, PrefabUnpackMode unpackMode, InteractionMode action) { DisconnectPrefabInstance(instanceRoot); }
        public static bool ReconnectToLastPrefab(GameObject go) { return false; }
        public static GameObject ConnectGameObjectToPrefab(GameObject go, GameObject sourcePrefab) { go.PrefabSource = sourcePrefab; return go; }
        public static void RecordPrefabInstancePropertyModifications(Object targetObject) { }
        public static bool ResetToPrefabState(Object obj) { return false; }
        public static void RevertPrefabInstance(GameObject go) { }
        public static void RevertPrefabInstance(GameObject go, InteractionMode action) { }
        public static void ApplyPrefabInstance(GameObject instanceRoot, InteractionMode action)
        {
            GameObject r = InstanceRoot(instanceRoot);
            if (r == null || r.PrefabSource == null) return;
            string p = AssetDatabase.GetAssetPath(r.PrefabSource);
            GameObject a = Save(r, p);
            if (a != null) r.PrefabSource = a;
        }
    }
}
