// Stand-in of the Unity engine (UnityEngine): Mesh, mesh components, LOD groups, colliders and Physics raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1 }
}

namespace UnityEngine
{

    public sealed class Mesh : Object
    {
        // data kept in serialized fields so the asset reader / writer and Instantiate copy them
        [SerializeField] Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] Vector3[] m_Normals = new Vector3[0];
        [SerializeField] Vector4[] m_Tangents = new Vector4[0];
        [SerializeField] Vector2[] m_UV = new Vector2[0];
        [SerializeField] Vector2[] m_UV2 = new Vector2[0];
        [SerializeField] Vector2[] m_UV3 = new Vector2[0];
        [SerializeField] Vector2[] m_UV4 = new Vector2[0];
        [SerializeField] Color[] m_Colors = new Color[0];
        [SerializeField] List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
        [SerializeField] Bounds m_Bounds;

        public Mesh() { }
        public int vertexCount { get { return m_Vertices.Length; } }
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); }
        }
        /// <summary>
        /// Setters for normals, tangents, UVs and colors accept an array of any length here, while
        /// Unity rejects one whose length differs from the vertex count.
        /// </summary>
        public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = Copy(value); } }
        public Vector4[] tangents { get { return (Vector4[])m_Tangents.Clone(); } set { m_Tangents = Copy(value); } }
        public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = Copy(value); } }
        public Vector2[] uv2 { get { return (Vector2[])m_UV2.Clone(); } set { m_UV2 = Copy(value); } }
        public Vector2[] uv3 { get { return (Vector2[])m_UV3.Clone(); } set { m_UV3 = Copy(value); } }
        public Vector2[] uv4 { get { return (Vector2[])m_UV4.Clone(); } set { m_UV4 = Copy(value); } }
        public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = Copy(value); } }
        public Color32[] colors32
        {
            get { return m_Colors.Select(c => (Color32)c).ToArray(); }
            set { m_Colors = value == null ? new Color[0] : value.Select(c => (Color)c).ToArray(); }
        }
        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set
            {
                value = Math.Max(0, value);
                while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
                while (m_SubMeshes.Count > value) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
            }
        }
        public int[] triangles
        {
            get { return m_SubMeshes.SelectMany(s => s).ToArray(); }
            set { m_SubMeshes = new List<int[]> { Copy(value) }; }
        }
        /// <summary>
        /// A submesh index past the last one gives an empty array here with no message, while Unity
        /// logs an error for an out-of-range submesh index.
        /// </summary>
        public int[] GetTriangles(int submesh) { return submesh < m_SubMeshes.Count ? (int[])m_SubMeshes[submesh].Clone() : new int[0]; }
        public void SetTriangles(int[] tris, int submesh) { if (submesh >= subMeshCount) subMeshCount = submesh + 1; m_SubMeshes[submesh] = Copy(tris); }

        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }
        public void Clear() { Clear(true); }
        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Tangents = new Vector4[0];
            m_UV = new Vector2[0]; m_UV2 = new Vector2[0]; m_UV3 = new Vector2[0]; m_UV4 = new Vector2[0];
            m_Colors = new Color[0]; m_SubMeshes = new List<int[]> { new int[0] }; m_Bounds = new Bounds();
        }
        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
            Vector3 mn = m_Vertices[0], mx = m_Vertices[0];
            foreach (Vector3 v in m_Vertices) { mn = Vector3.Min(mn, v); mx = Vector3.Max(mx, v); }
            m_Bounds = new Bounds((mn + mx) * 0.5f, mx - mn);
        }
        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            int[] t = triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                int a = t[i], b = t[i + 1], c = t[i + 2];
                if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
                Vector3 f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_Normals = n;
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        public bool enabled { get; set; } = true;
        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); } }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public bool castShadows { get { return shadowCastingMode != Rendering.ShadowCastingMode.Off; } set { shadowCastingMode = value ? Rendering.ShadowCastingMode.On : Rendering.ShadowCastingMode.Off; } }
        public bool useLightProbes { get; set; } = true;
    }
    public class MeshRenderer : Renderer { }

    public struct LOD
    {
        public float screenRelativeTransitionHeight;
        public Renderer[] renderers;
        public LOD(float screenRelativeTransitionHeight, Renderer[] renderers) { this.screenRelativeTransitionHeight = screenRelativeTransitionHeight; this.renderers = renderers; }
    }
    public class LODGroup : Component
    {
        LOD[] m_LODs = new LOD[0];
        public void SetLODs(LOD[] lods) { m_LODs = (LOD[])lods.Clone(); }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// A collider of this base class acts as a zero-size box at its transform's position, so a
        /// ray hits it only through that point, while Unity's colliders use their real shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return RaycastCollider(ray, maxDistance, ref hitInfo);
        }
        internal virtual bool RaycastCollider(Ray ray, float maxDistance, ref RaycastHit hit)
        {
            float d;
            if (!bounds.IntersectRay(ray, out d) || d > maxDistance) return false;
            hit.point = ray.GetPoint(d); hit.distance = d; hit.normal = -ray.direction; hit.m_Collider = this;
            return true;
        }
    }
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public override Bounds bounds
        {
            get { return sharedMesh == null ? base.bounds : Physics.WorldBounds(sharedMesh.bounds, transform.localToWorldMatrix); }
        }
        /// <summary>
        /// Triangles are hit from either face, since RayTriangle accepts both signs of the
        /// determinant, while Unity's physics by default ignores the back faces of a mesh collider.
        /// </summary>
        internal override bool RaycastCollider(Ray ray, float maxDistance, ref RaycastHit hit)
        {
            Mesh m = sharedMesh;
            if (m == null) return false;
            Bounds wb = bounds; wb.Expand(0.01f);
            float bd;
            if (!wb.IntersectRay(ray, out bd) || bd > maxDistance) return false;
            Matrix4x4 l2w = transform.localToWorldMatrix;
            Vector3[] v = m.vertices;
            for (int i = 0; i < v.Length; i++) v[i] = l2w.MultiplyPoint3x4(v[i]);
            int[] t = m.triangles;
            bool found = false;
            float best = maxDistance;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                if (t[i] >= v.Length || t[i + 1] >= v.Length || t[i + 2] >= v.Length) continue;
                Vector3 a = v[t[i]], b = v[t[i + 1]], c = v[t[i + 2]];
                float d, u, w;
                if (!Physics.RayTriangle(ray, a, b, c, out d, out u, out w) || d > best) continue;
                best = d; found = true;
                hit.point = ray.GetPoint(d); hit.distance = d;
                Vector3 n = Vector3.Cross(b - a, c - a).normalized;
                if (Vector3.Dot(n, ray.direction) > 0) n = -n;
                hit.normal = n; hit.triangleIndex = i / 3; hit.barycentricCoordinate = new Vector3(1 - u - w, u, w);
                Vector2[] uv = m.uv;
                if (uv.Length == v.Length) hit.textureCoord = uv[t[i]] * (1 - u - w) + uv[t[i + 1]] * u + uv[t[i + 2]] * w;
                hit.m_Collider = this;
            }
            return found;
        }
    }

    public struct LayerMask
    {
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int triangleIndex { get; set; }
        public Vector3 barycentricCoordinate { get; set; }
        public Vector2 textureCoord { get; set; }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] all = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
            return all.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                var h = new RaycastHit();
                if (c.RaycastCollider(ray, maxDistance, ref h)) hits.Add(h);
            }
            // Hits come back sorted by distance, nearest first, and Raycast takes the first as the
            // closest, while Unity's RaycastAll returns its hits in no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // Moller-Trumbore, both faces
        internal static bool RayTriangle(Ray ray, Vector3 a, Vector3 b, Vector3 c, out float t, out float u, out float v)
        {
            t = u = v = 0f;
            Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(ray.direction, e2);
            float det = Vector3.Dot(e1, p);
            if (Mathf.Abs(det) < 1e-9f) return false;
            float inv = 1f / det;
            Vector3 s = ray.origin - a;
            u = Vector3.Dot(s, p) * inv;
            if (u < -1e-6f || u > 1f + 1e-6f) return false;
            Vector3 q = Vector3.Cross(s, e1);
            v = Vector3.Dot(ray.direction, q) * inv;
            if (v < -1e-6f || u + v > 1f + 1e-6f) return false;
            t = Vector3.Dot(e2, q) * inv;
            return t >= 0f;
        }
        internal static Bounds WorldBounds(Bounds local, Matrix4x4 m)
        {
            Vector3 mn = local.min, mx = local.max;
            var b = new Bounds(m.MultiplyPoint3x4(mn), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(m.MultiplyPoint3x4(new Vector3((i & 1) == 0 ? mn.x : mx.x, (i & 2) == 0 ? mn.y : mx.y, (i & 4) == 0 ? mn.z : mx.z)));
            return b;
        }
    }
}
