// Stand-in of the Unity editor (UnityEditor): Unwrapping, MonoScript, AssetPreview and other small editor helpers.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    /// <summary>
    /// Editor helpers that give cheap results: lightmap uvs rescaled from the mesh's own uvs,
    /// script records whose path comes from the type name, and blank previews.
    /// </summary>
    public struct UnwrapParam
    {
        public float angleError, areaError, hardAngle, packMargin;
        public static void SetDefaults(out UnwrapParam param) { param = new UnwrapParam { angleError = 0.08f, areaError = 0.15f, hardAngle = 88f, packMargin = 0.00390625f }; }
    }

    public static class Unwrapping
    {
        // the lightmap uv set: the mesh's uv, fitted into 0..1
        public static void GenerateSecondaryUVSet(Mesh src) { UnwrapParam p; UnwrapParam.SetDefaults(out p); GenerateSecondaryUVSet(src, p); }
        /// <summary>
        /// Ignores the settings and does no real unwrapping or packing, unlike Unity; a mesh whose
        /// uv count differs from its vertex count gets an all-zero uv2.
        /// </summary>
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
    }

    public class MonoScript : TextAsset
    {
        Type m_Class;
        public static MonoScript FromScriptableObject(ScriptableObject scriptableObject) { return For(scriptableObject == null ? null : scriptableObject.GetType()); }
        static MonoScript For(Type t)
        {
            if (t == null) return null;
            var m = new MonoScript { m_Class = t };
            m.name = t.Name;
            bool editor = typeof(Editor).IsAssignableFrom(t) || typeof(EditorWindow).IsAssignableFrom(t);
            m.AssetPath = "Assets/Scripts/" + (editor ? "Editor/" : "") + t.Name + ".cs";
            return m;
        }
    }

    public static class AssetPreview
    {
        // a small blank image of the object (the stand-in renders nothing)
        public static Texture2D GetAssetPreview(Object asset) { if (asset == null) return null; var t = new Texture2D(64, 64); t.name = asset.name; return t; }
    }
}
