// Stand-in of the Unity engine (UnityEngine): Terrain, TerrainData (heights, trees, details, splat maps), TerrainCollider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct TreeInstance
    {
        public Vector3 position;
        public float widthScale;
        public float heightScale;
        public float rotation;
        public Color32 color;
        public Color32 lightmapColor;
        public int prototypeIndex;
    }

    public sealed class TreePrototype
    {
        public GameObject prefab { get; set; }
    }

    public sealed class DetailPrototype
    {
    }

    public sealed class SplatPrototype
    {
        public Texture2D texture { get; set; }
        public Texture2D normalMap { get; set; }
        public Vector2 tileSize { get; set; } = new Vector2(15, 15);
        public float metallic { get; set; }
        public float smoothness { get; set; }
    }

    public sealed class TerrainData : Object
    {
        [SerializeField] int m_HeightmapResolution = 33;
        [SerializeField] float[] m_Heights = new float[33 * 33];
        [SerializeField] Vector3 m_Size = new Vector3(1000, 600, 1000);
        [SerializeField] TreeInstance[] m_TreeInstances = new TreeInstance[0];
        [SerializeField] int m_DetailResolution = 1024;
        [SerializeField] List<int[]> m_DetailLayers = new List<int[]>();
        [SerializeField] int m_AlphamapResolution = 16;
        [SerializeField] int m_AlphamapLayers = 1;
        [SerializeField] float[] m_Alphamaps = Enumerable.Repeat(1f, 16 * 16).ToArray();

        public TreePrototype[] treePrototypes { get; set; } = new TreePrototype[0];
        DetailPrototype[] m_DetailPrototypes = new DetailPrototype[0];
        SplatPrototype[] m_Splats = new SplatPrototype[0];

        // ---- heights
        public int heightmapResolution
        {
            get { return m_HeightmapResolution; }
            set
            {
                int r = Mathf.Clamp(value, 33, 4097);
                r = Mathf.ClosestPowerOfTwo(r - 1) + 1;
                if (r == m_HeightmapResolution) return;
                Vector3 s = m_Size;
                m_HeightmapResolution = r;
                m_Heights = new float[r * r];
                m_Size = s;
            }
        }
        public int heightmapWidth { get { return m_HeightmapResolution; } }
        public int heightmapHeight { get { return m_HeightmapResolution; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        public Bounds bounds
        {
            get
            {
                float mn = 1f, mx = 0f;
                foreach (float h in m_Heights) { mn = Math.Min(mn, h); mx = Math.Max(mx, h); }
                if (mn > mx) mn = mx = 0f;
                var b = new Bounds();
                b.SetMinMax(new Vector3(0, mn * m_Size.y, 0), new Vector3(m_Size.x, mx * m_Size.y, m_Size.z));
                return b;
            }
        }
        // [y, x] like the engine
        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            // Cells of the requested block that fall outside the heightmap stay zero here, while
            // Unity throws for a block that leaves the heightmap.
            var r = new float[height, width];
            int res = m_HeightmapResolution;
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int xx = xBase + x, yy = yBase + y;
                    if (xx >= 0 && yy >= 0 && xx < res && yy < res) r[y, x] = m_Heights[yy * res + xx];
                }
            return r;
        }
        public void SetHeights(int xBase, int yBase, float[,] heights)
        {
            // Samples that fall outside the heightmap are skipped silently here, while Unity
            // throws for a block that leaves the heightmap.
            int res = m_HeightmapResolution;
            for (int y = 0; y < heights.GetLength(0); y++)
                for (int x = 0; x < heights.GetLength(1); x++)
                {
                    int xx = xBase + x, yy = yBase + y;
                    if (xx >= 0 && yy >= 0 && xx < res && yy < res) m_Heights[yy * res + xx] = Mathf.Clamp01(heights[y, x]);
                }
        }
        // world height above the terrain's origin at sample x, y
        public float GetHeight(int x, int y)
        {
            int res = m_HeightmapResolution;
            x = Mathf.Clamp(x, 0, res - 1); y = Mathf.Clamp(y, 0, res - 1);
            return m_Heights[y * res + x] * m_Size.y;
        }
        // x, y normalized 0..1
        public float GetInterpolatedHeight(float x, float y)
        {
            int res = m_HeightmapResolution;
            float fx = Mathf.Clamp01(x) * (res - 1), fy = Mathf.Clamp01(y) * (res - 1);
            int x0 = Mathf.Min((int)fx, res - 2), y0 = Mathf.Min((int)fy, res - 2);
            if (res < 2) return GetHeight(0, 0);
            float tx = fx - x0, ty = fy - y0;
            float h0 = Mathf.LerpUnclamped(GetHeight(x0, y0), GetHeight(x0 + 1, y0), tx);
            float h1 = Mathf.LerpUnclamped(GetHeight(x0, y0 + 1), GetHeight(x0 + 1, y0 + 1), tx);
            return Mathf.LerpUnclamped(h0, h1, ty);
        }
        public Vector3 GetInterpolatedNormal(float x, float y)
        {
            float e = 1f / Mathf.Max(1, m_HeightmapResolution - 1);
            float dx = (GetInterpolatedHeight(x + e, y) - GetInterpolatedHeight(x - e, y)) / (2 * e * m_Size.x);
            float dz = (GetInterpolatedHeight(x, y + e) - GetInterpolatedHeight(x, y - e)) / (2 * e * m_Size.z);
            return new Vector3(-dx, 1f, -dz).normalized;
        }

        // ---- trees
        public TreeInstance[] treeInstances { get { return (TreeInstance[])m_TreeInstances.Clone(); } set { m_TreeInstances = value == null ? new TreeInstance[0] : (TreeInstance[])value.Clone(); } }

        // ---- details
        public DetailPrototype[] detailPrototypes
        {
            get { return (DetailPrototype[])m_DetailPrototypes.Clone(); }
            set
            {
                m_DetailPrototypes = value == null ? new DetailPrototype[0] : (DetailPrototype[])value.Clone();
                while (m_DetailLayers.Count < m_DetailPrototypes.Length) m_DetailLayers.Add(new int[m_DetailResolution * m_DetailResolution]);
                while (m_DetailLayers.Count > m_DetailPrototypes.Length) m_DetailLayers.RemoveAt(m_DetailLayers.Count - 1);
            }
        }
        public int detailResolution { get { return m_DetailResolution; } }
        public int[,] GetDetailLayer(int xBase, int yBase, int width, int height, int layer)
        {
            var r = new int[height, width];
            if (layer < 0 || layer >= m_DetailLayers.Count) return r;
            int res = m_DetailResolution; int[] d = m_DetailLayers[layer];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int xx = xBase + x, yy = yBase + y;
                    if (xx >= 0 && yy >= 0 && xx < res && yy < res) r[y, x] = d[yy * res + xx];
                }
            return r;
        }
        public void SetDetailLayer(int xBase, int yBase, int layer, int[,] details)
        {
            while (m_DetailLayers.Count <= layer) m_DetailLayers.Add(new int[m_DetailResolution * m_DetailResolution]);
            int res = m_DetailResolution; int[] d = m_DetailLayers[layer];
            for (int y = 0; y < details.GetLength(0); y++)
                for (int x = 0; x < details.GetLength(1); x++)
                {
                    int xx = xBase + x, yy = yBase + y;
                    if (xx >= 0 && yy >= 0 && xx < res && yy < res) d[yy * res + xx] = details[y, x];
                }
        }

        // ---- splat maps
        public SplatPrototype[] splatPrototypes
        {
            get { return (SplatPrototype[])m_Splats.Clone(); }
            set { m_Splats = value == null ? new SplatPrototype[0] : (SplatPrototype[])value.Clone(); SetLayerCount(Math.Max(1, m_Splats.Length)); }
        }
        void SetLayerCount(int n)
        {
            if (n == m_AlphamapLayers) return;
            float[,,] old = GetAlphamaps(0, 0, m_AlphamapResolution, m_AlphamapResolution);
            int oldN = m_AlphamapLayers;
            m_AlphamapLayers = n;
            m_Alphamaps = new float[m_AlphamapResolution * m_AlphamapResolution * n];
            var a = new float[m_AlphamapResolution, m_AlphamapResolution, n];
            for (int y = 0; y < m_AlphamapResolution; y++)
                for (int x = 0; x < m_AlphamapResolution; x++)
                    for (int l = 0; l < n; l++) a[y, x, l] = l < oldN ? old[y, x, l] : 0f;
            SetAlphamaps(0, 0, a);
        }
        public int alphamapResolution
        {
            get { return m_AlphamapResolution; }
            set
            {
                m_AlphamapResolution = Mathf.Clamp(value, 16, 4096);
                m_Alphamaps = new float[m_AlphamapResolution * m_AlphamapResolution * m_AlphamapLayers];
                for (int i = 0; i < m_AlphamapResolution * m_AlphamapResolution; i++) m_Alphamaps[i * m_AlphamapLayers] = 1f;
            }
        }
        public int alphamapWidth { get { return m_AlphamapResolution; } }
        public int alphamapHeight { get { return m_AlphamapResolution; } }
        public int alphamapLayers { get { return m_AlphamapLayers; } }
        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var r = new float[height, width, m_AlphamapLayers];
            int res = m_AlphamapResolution;
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                {
                    int xx = x + i, yy = y + j;
                    if (xx < 0 || yy < 0 || xx >= res || yy >= res) continue;
                    for (int l = 0; l < m_AlphamapLayers; l++) r[j, i, l] = m_Alphamaps[(yy * res + xx) * m_AlphamapLayers + l];
                }
            return r;
        }
        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            int res = m_AlphamapResolution;
            for (int j = 0; j < map.GetLength(0); j++)
                for (int i = 0; i < map.GetLength(1); i++)
                {
                    int xx = x + i, yy = y + j;
                    if (xx < 0 || yy < 0 || xx >= res || yy >= res) continue;
                    for (int l = 0; l < m_AlphamapLayers && l < map.GetLength(2); l++) m_Alphamaps[(yy * res + xx) * m_AlphamapLayers + l] = map[j, i, l];
                }
        }
    }

    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }

        public static Terrain activeTerrain { get { return FindObjectsOfType<Terrain>().FirstOrDefault(t => t.enabled); } }
        public static Terrain[] activeTerrains { get { return FindObjectsOfType<Terrain>().Where(t => t.enabled).ToArray(); } }
        public Vector3 GetPosition() { return transform.position; }
        // world height of the terrain surface below worldPosition, relative to the terrain's y
        public float SampleHeight(Vector3 worldPosition)
        {
            if (terrainData == null) return 0f;
            Vector3 p = worldPosition - transform.position, s = terrainData.size;
            return terrainData.GetInterpolatedHeight(s.x == 0 ? 0 : p.x / s.x, s.z == 0 ? 0 : p.z / s.z);
        }
        /// <summary>
        /// Does nothing here, while Unity's Flush makes pending terrain changes take effect.
        /// </summary>
        public void Flush() { }
        public void AddTreeInstance(TreeInstance instance)
        {
            var l = new List<TreeInstance>(terrainData.treeInstances) { instance };
            terrainData.treeInstances = l.ToArray();
        }
    }

    public sealed class TerrainCollider : Collider
    {
        public TerrainData terrainData { get; set; }
        public override Bounds bounds
        {
            get
            {
                if (terrainData == null) return base.bounds;
                Bounds b = terrainData.bounds;
                b.center += transform.position;
                return b;
            }
        }
        // march along the ray over the height field, then refine
        internal override bool RaycastCollider(Ray ray, float maxDistance, ref RaycastHit hit)
        {
            // The surface is the bilinear blend of height samples from GetInterpolatedHeight,
            // found by stepping half a sample spacing (at least 0.05) and then bisecting 30 times,
            // so a hit is approximate and a ridge narrower than one step can be missed; for size
            // 1000 by 1000 and resolution 33 the step is 1000 / 32 * 0.5 = 15.625. Unity's terrain
            // collider tests the height field's triangles instead.
            TerrainData td = terrainData;
            if (td == null) return false;
            Vector3 origin = transform.position, size = td.size;
            float tEnter;
            Bounds box = new Bounds();
            box.SetMinMax(origin + new Vector3(0, -0.001f, 0), origin + new Vector3(size.x, Mathf.Max(size.y, 0.001f), size.z));
            if (!box.IntersectRay(ray, out tEnter)) return false;
            float tExit = Mathf.Min(maxDistance, tEnter + size.magnitude * 2f);
            float step = Mathf.Max(0.05f, Mathf.Min(size.x, size.z) / Mathf.Max(1, td.heightmapResolution - 1) * 0.5f);
            Func<float, float> above = t =>
            {
                Vector3 p = ray.GetPoint(t) - origin;
                return p.y - td.GetInterpolatedHeight(size.x == 0 ? 0 : p.x / size.x, size.z == 0 ? 0 : p.z / size.z);
            };
            float prevT = tEnter, prev = above(tEnter);
            if (prev <= 0f) { Fill(ref hit, ray, tEnter, td, origin); return tEnter <= maxDistance; }
            for (float t = tEnter + step; t <= tExit + step; t += step)
            {
                float tt = Mathf.Min(t, tExit), cur = above(tt);
                if (cur <= 0f)
                {
                    float lo = prevT, hi = tt;
                    for (int i = 0; i < 30; i++) { float mid = (lo + hi) * 0.5f; if (above(mid) > 0f) lo = mid; else hi = mid; }
                    if (hi > maxDistance) return false;
                    Fill(ref hit, ray, hi, td, origin);
                    return true;
                }
                prevT = tt; prev = cur;
                if (tt >= tExit) break;
            }
            return false;
        }
        void Fill(ref RaycastHit hit, Ray ray, float t, TerrainData td, Vector3 origin)
        {
            Vector3 p = ray.GetPoint(t), l = p - origin;
            float u = td.size.x == 0 ? 0 : l.x / td.size.x, v = td.size.z == 0 ? 0 : l.z / td.size.z;
            p.y = origin.y + td.GetInterpolatedHeight(u, v);
            hit.point = p; hit.distance = t; hit.normal = td.GetInterpolatedNormal(u, v);
            hit.textureCoord = new Vector2(u, v); hit.m_Collider = this;
        }
    }
}
