using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // Shapes terrains to the road network and restores them.
    public static class QDQDOOQQOOQDD
    {
        public static float minx = 100000;
        public static float minz = 100000;
        public static float maxx = -100000;
        public static float maxz = -100000;
        public static List<GameObject> surfaceObjects = new List<GameObject>();
        public static List<GameObject> treeObjects = new List<GameObject>();
        public static List<GameObject> detailObjects = new List<GameObject>();

        // heights of each terrain before the roads were applied
        static Dictionary<TerrainData, float[,]> OQCDQQOCQC = new Dictionary<TerrainData, float[,]>();
        // per terrain cell of the last build: blend weight (0 under the road and indent, 1 at the end of the surrounding,
        // MaxValue outside) and the road's target height
        static Dictionary<TerrainData, float[][,]> shaping = new Dictionary<TerrainData, float[][,]>();

        // Area (x z bounds) covered by the network's roads, widened by their indent and surrounding.
        public static void OQDCDQOOCO(ERModularBase scr, ref float minX, ref float minZ, ref float maxX, ref float maxZ, float alphaScale)
        {
            foreach (ERModularRoad road in scr.gameObject.GetComponentsInChildren<ERModularRoad>())
            {
                if (road == null || road.soSplinePoints == null) continue;
                float margin = ODOQCDCQOQ(road) + alphaScale;
                foreach (Vector3 p in road.soSplinePoints)
                {
                    minX = Mathf.Min(minX, p.x - margin);
                    minZ = Mathf.Min(minZ, p.z - margin);
                    maxX = Mathf.Max(maxX, p.x + margin);
                    maxZ = Mathf.Max(maxZ, p.z + margin);
                }
            }
        }

        // Stores the terrain's heights and shapes them to the roads: flat at road height under the road and its
        // indent, blended back to the original height over the surrounding.
        public static void OQDQOOODOO(ERModularBase scr, ERTerrain middleMan, Terrain terrain, float minX, float maxX, float minZ, float maxZ)
        {
            TerrainData td = terrain.terrainData;
            if (td == null) return;
            int res = td.heightmapWidth;
            float[,] heights = td.GetHeights(0, 0, res, res);
            if (!OQCDQQOCQC.ContainsKey(td)) OQCDQQOCQC[td] = (float[,])heights.Clone();
            float[,] org = OQCDQQOCQC[td];
            Vector3 tp = terrain.GetPosition();
            Vector3 size = td.size;
            if (size.y <= 0f) return;
            float cellX = size.x / (res - 1);
            float cellZ = size.z / (res - 1);

            // per cell: smallest weight-distance and the road height there
            float[,] best = new float[res, res];
            float[,] roadY = new float[res, res];
            for (int z = 0; z < res; z++)
                for (int x = 0; x < res; x++) best[z, x] = float.MaxValue;

            foreach (ERModularRoad road in scr.gameObject.GetComponentsInChildren<ERModularRoad>())
            {
                if (road == null || road.soSplinePoints == null || road.soSplinePoints.Count < 2 || road.isSideObject) continue;
                float half = road.roadWidth * 0.5f;
                float indent = 0f, surround = 0f;
                foreach (ERMarkerExt m in road.markersExt)
                {
                    if (m == null) continue;
                    indent = Mathf.Max(indent, Mathf.Max(m.leftIndent, m.rightIndent));
                    surround = Mathf.Max(surround, Mathf.Max(m.leftSurrounding, m.rightSurrounding));
                }
                float flat = half + indent;
                float reach = flat + surround;
                List<Vector3> pts = road.soSplinePoints;
                for (int i = 0; i < pts.Count - 1; i++)
                {
                    Vector3 a = pts[i], b = pts[i + 1];
                    int x0 = Mathf.Max(0, Mathf.FloorToInt((Mathf.Min(a.x, b.x) - reach - tp.x) / cellX));
                    int x1 = Mathf.Min(res - 1, Mathf.CeilToInt((Mathf.Max(a.x, b.x) + reach - tp.x) / cellX));
                    int z0 = Mathf.Max(0, Mathf.FloorToInt((Mathf.Min(a.z, b.z) - reach - tp.z) / cellZ));
                    int z1 = Mathf.Min(res - 1, Mathf.CeilToInt((Mathf.Max(a.z, b.z) + reach - tp.z) / cellZ));
                    Vector2 ab = new Vector2(b.x - a.x, b.z - a.z);
                    float len2 = ab.x * ab.x + ab.y * ab.y;
                    for (int z = z0; z <= z1; z++)
                    {
                        for (int x = x0; x <= x1; x++)
                        {
                            float wx = tp.x + x * cellX, wz = tp.z + z * cellZ;
                            float t = len2 > 0f ? Mathf.Clamp01(((wx - a.x) * ab.x + (wz - a.z) * ab.y) / len2) : 0f;
                            float px = a.x + ab.x * t, pz = a.z + ab.y * t;
                            float d = Mathf.Sqrt((wx - px) * (wx - px) + (wz - pz) * (wz - pz));
                            if (d > reach) continue;
                            // 0 inside the flat part, rising to 1 at the end of the surrounding
                            float w = d <= flat ? 0f : (surround > 0f ? (d - flat) / surround : 1f);
                            if (w < best[z, x])
                            {
                                best[z, x] = w;
                                roadY[z, x] = Mathf.Lerp(a.y, b.y, t);
                            }
                        }
                    }
                }
            }

            for (int z = 0; z < res; z++)
                for (int x = 0; x < res; x++)
                    if (best[z, x] != float.MaxValue) roadY[z, x] = Mathf.Clamp01((roadY[z, x] - 0.05f - tp.y) / size.y);
            shaping[td] = new[] { best, roadY };
            Shape(td, heights, 0.5f, false);
            middleMan.heightmapFlag = true;
        }

        // heights of the last build: target height under the road and indent, blended to the original height over the
        // surrounding; preserve (0..1) keeps more of the original contours there (0.5: smooth blend); onlyFlat: only
        // the cells under the road and indent
        static void Shape(TerrainData td, float[,] heights, float preserve, bool onlyFlat)
        {
            if (!shaping.TryGetValue(td, out float[][,] s) || !OQCDQQOCQC.TryGetValue(td, out float[,] org)) return;
            float[,] best = s[0], target = s[1];
            for (int z = 0; z < heights.GetLength(0); z++)
            {
                for (int x = 0; x < heights.GetLength(1); x++)
                {
                    float w = best[z, x];
                    if (w == float.MaxValue) { if (!onlyFlat) heights[z, x] = org[z, x]; continue; }
                    if (w > 0f && onlyFlat) continue;
                    w = w * w * (3f - 2f * w);
                    if (w > 0f) w = (float)System.Math.Pow(w, 2f * (1f - preserve));
                    heights[z, x] = Mathf.Lerp(target[z, x], org[z, x], w);
                }
            }
            td.SetHeights(0, 0, heights);
        }

        // Reapplies the road heights of the last build under the roads and their indent (after smoothing).
        public static void OCQODDDQCD(ERTerrain middleMan, Terrain terrain)
        {
            TerrainData td = terrain.terrainData;
            if (td == null) return;
            Shape(td, td.GetHeights(0, 0, td.heightmapWidth, td.heightmapWidth), 0.5f, true);
        }

        // Preserve Terrain Contours: shapes the surrounding again with value (0..1) of the original contours.
        public static void OQOCOCOCOC(ERTerrain middleMan, Terrain terrain, float value)
        {
            TerrainData td = terrain.terrainData;
            if (td == null) return;
            Shape(td, td.GetHeights(0, 0, td.heightmapWidth, td.heightmapWidth), value, false);
        }

        // Back to edit mode: restore the heights from before the build, or keep the shaped terrain; the backup is dropped.
        public static void RestoreHeights(ERTerrain middleMan, Terrain terrain, bool restore)
        {
            TerrainData td = terrain.terrainData;
            if (td == null || !OQCDQQOCQC.ContainsKey(td)) return;
            if (restore) td.SetHeights(0, 0, (float[,])OQCDQQOCQC[td].Clone());
            OQCDQQOCQC.Remove(td);
            shaping.Remove(td);
            middleMan.heightmapFlag = false;
        }

        // Restores the detail layers of the terrain from folder + "detailData.backup"
        // (layer count, cells per layer, then each layer's cells as 32 bit ints).
        public static void OOQDQQQQCD(ERTerrain scr, string folder)
        {
            Terrain terrain = scr.GetComponent<Terrain>();
            if (terrain == null || terrain.terrainData == null) return;
            string path = folder + "detailData.backup";
            if (!File.Exists(path))
            {
                Debug.LogError("Could not find vegetation data file");
                return;
            }
            TerrainData td = terrain.terrainData;
            int dres = td.detailResolution;
            using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
            {
                int layers = br.ReadInt32();
                int cells = br.ReadInt32();
                for (int i = 0; i < layers; i++)
                {
                    int[,] tmp = new int[dres, dres];
                    for (int c = 0; c < cells; c++)
                    {
                        int v = br.ReadInt32();
                        if (c < dres * dres) tmp[c / dres, c % dres] = v;
                    }
                    if (i < td.detailPrototypes.Length) td.SetDetailLayer(0, 0, i, tmp);
                }
            }
        }

        // largest distance from the road centre that the road changes the terrain
        static float ODOQCDCQOQ(ERModularRoad road)
        {
            float extra = 0f;
            foreach (ERMarkerExt m in road.markersExt)
            {
                if (m == null) continue;
                extra = Mathf.Max(extra, Mathf.Max(m.leftIndent, m.rightIndent) + Mathf.Max(m.leftSurrounding, m.rightSurrounding));
            }
            return road.roadWidth * 0.5f + extra;
        }
    }
}
