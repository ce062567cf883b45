// Stand-in of the Unity editor (UnityEditor): Unwrapping, MonoScript, AssetPreview, GameObjectUtility and other small editor helpers.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public struct UnwrapParam
    {
        public float angleError, areaError, hardAngle, packMargin;
        public static void SetDefaults(out UnwrapParam param) { param = new UnwrapParam { angleError = 0.08f, areaError = 0.15f, hardAngle = 88f, packMargin = 0.00390625f }; }
    }

    public static class Unwrapping
    {
        // the lightmap uv set: the mesh's uv, fitted into 0..1
        public static void GenerateSecondaryUVSet(Mesh src) { UnwrapParam p; UnwrapParam.SetDefaults(out p); GenerateSecondaryUVSet(src, p); }
        public static bool GenerateSecondaryUVSet(Mesh src, UnwrapParam settings)
        {
            if (src == null) return false;
            Vector2[] uv = src.uv;
            if (uv.Length != src.vertexCount) uv = new Vector2[src.vertexCount];
            if (uv.Length > 0)
            {
                Vector2 mn = uv[0], mx = uv[0];
                foreach (Vector2 u in uv) { mn = Vector2.Min(mn, u); mx = Vector2.Max(mx, u); }
                Vector2 size = mx - mn;
                float s = Mathf.Max(size.x, size.y);
                if (s > 0f) for (int i = 0; i < uv.Length; i++) uv[i] = (uv[i] - mn) / s;
            }
            src.uv2 = uv;
            return true;
        }
        public static Vector2[] GeneratePerTriangleUV(Mesh src)
        {
            int n = src.triangles.Length;
            var r = new Vector2[n];
            for (int i = 0; i < n; i++) r[i] = new Vector2(i % 3 == 1 ? 1 : 0, i % 3 == 2 ? 1 : 0);
            return r;
        }
    }

    public class MonoScript : TextAsset
    {
        Type m_Class;
        public static MonoScript FromScriptableObject(ScriptableObject scriptableObject) { return For(scriptableObject == null ? null : scriptableObject.GetType()); }
        public static MonoScript FromMonoBehaviour(MonoBehaviour behaviour) { return For(behaviour == null ? null : behaviour.GetType()); }
        static MonoScript For(Type t)
        {
            if (t == null) return null;
            var m = new MonoScript { m_Class = t };
            m.name = t.Name;
            bool editor = typeof(Editor).IsAssignableFrom(t) || typeof(EditorWindow).IsAssignableFrom(t);
            m.AssetPath = "Assets/Scripts/" + (editor ? "Editor/" : "") + t.Name + ".cs";
            return m;
        }
        public Type GetClass() { return m_Class; }
    }

    public static class AssetPreview
    {
        // a small blank image of the object (the stand-in renders nothing)
        public static Texture2D GetAssetPreview(Object asset) { if (asset == null) return null; var t = new Texture2D(64, 64); t.name = asset.name; return t; }
        public static Texture2D GetMiniThumbnail(Object obj) { if (obj == null) return null; var t = new Texture2D(16, 16); t.name = obj.name; return t; }
        public static Texture2D GetMiniTypeThumbnail(Type type) { return new Texture2D(16, 16); }
        public static bool IsLoadingAssetPreview(int instanceID) { return false; }
        public static bool IsLoadingAssetPreviews() { return false; }
        public static void SetPreviewTextureCacheSize(int size) { }
    }

    [Flags]
    public enum StaticEditorFlags { LightmapStatic = 1, ContributeGI = 1, OccluderStatic = 2, BatchingStatic = 4, NavigationStatic = 8, OccludeeStatic = 16, OffMeshLinkGeneration = 32, ReflectionProbeStatic = 64 }

    public static class GameObjectUtility
    {
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<GameObject, object> flags = new System.Runtime.CompilerServices.ConditionalWeakTable<GameObject, object>();
        public static void SetStaticEditorFlags(GameObject go, StaticEditorFlags f) { flags.AddOrUpdate(go, f); go.isStatic = f != 0; }
        public static StaticEditorFlags GetStaticEditorFlags(GameObject go) { return flags.TryGetValue(go, out object f) ? (StaticEditorFlags)f : go.isStatic ? (StaticEditorFlags)127 : 0; }
        public static bool AreStaticEditorFlagsSet(GameObject go, StaticEditorFlags f) { return (GetStaticEditorFlags(go) & f) == f; }
        public static void SetParentAndAlign(GameObject child, GameObject parent)
        {
            if (parent == null) return;
            child.transform.SetParent(parent.transform, false);
            child.transform.localPosition = Vector3.zero; child.transform.localRotation = Quaternion.identity; child.transform.localScale = Vector3.one;
            child.layer = parent.layer;
        }
        public static string GetUniqueNameForSibling(Transform parent, string name)
        {
            var names = parent == null ? SceneRegistry.Roots().Select(g => g.name) : parent.Cast<Transform>().Select(t => t.name);
            return ObjectNames.GetUniqueName(names.ToArray(), name);
        }
        public static void EnsureUniqueNameForSibling(GameObject self) { }
        public static int GetNavMeshArea(GameObject go) { return 0; }
        public static void SetNavMeshArea(GameObject go, int areaIndex) { }
    }

    public static class Lightmapping
    {
        public static bool isRunning { get { return false; } }
        public static bool Bake() { return true; }
        public static bool BakeAsync() { return true; }
        public static void Clear() { }
        public static void Cancel() { }
    }

    public static class PlayerSettings
    {
        public static string companyName { get; set; } = "Company";
        public static string productName { get; set; } = "Project";
        public static ColorSpace colorSpace { get; set; } = ColorSpace.Linear;
    }
}
