using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // Shapes terrains to the road network and restores them.
    public static class ERTerrainBuilder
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
        // trees, detail layers and splat maps of each terrain before the roads were applied
        static Dictionary<TerrainData, object[]> vegetation = new Dictionary<TerrainData, object[]>();

        // Area (x z bounds) covered by the network's roads, widened by their indent and surrounding; with Build LOD Groups
        // the roads get their LOD children.
        public static void OQDCDQOOCO(ERModularBase scr, ref float minX, ref float minZ, ref float maxX, ref float maxZ, float alphaScale)
        {
            foreach (ERModularRoad road in scr.gameObject.GetComponentsInChildren<ERModularRoad>())
            {
                if (road == null || road.soSplinePoints == null) continue;
                if (scr.doLODGroups && scr.lodGroups && !road.isSideObject && road.soSplinePoints.Count > 1) BuildLODs(scr, road);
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

        // Stores the terrain's heights, trees, detail and splat maps, and applies the build options to them for the roads
        // (the selected ones with Selected Roads Only): heights flat at road height under the road and its indent, blended
        // back to the original height over the surrounding; trees and detail removed; the road's splat layer painted.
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

            // per cell: smallest weight-distance, the road height there and (between equal weights) the nearest centre line
            float[,] best = new float[res, res];
            float[,] roadY = new float[res, res];
            float[,] near = new float[res, res];
            for (int z = 0; z < res; z++)
                for (int x = 0; x < res; x++) best[z, x] = float.MaxValue;

            List<TreeInstance> trees = new List<TreeInstance>(td.treeInstances);
            int dres = td.detailResolution, ares = td.alphamapResolution;
            int[][,] details = new int[td.detailPrototypes.Length][,];
            for (int l = 0; l < details.Length; l++) details[l] = td.GetDetailLayer(0, 0, dres, dres, l);
            float[,,] alphas = td.GetAlphamaps(0, 0, ares, ares);
            if (!vegetation.ContainsKey(td)) vegetation[td] = new object[] { trees.ToArray(), System.Array.ConvertAll(details, d => (int[,])d.Clone()), alphas.Clone() };
            foreach (ERModularRoad road in scr.gameObject.GetComponentsInChildren<ERModularRoad>())
            {
                if (road == null || road.soSplinePoints == null || road.soSplinePoints.Count < 2 || road.isSideObject) continue;
                // Selected Roads Only: the selected road and the roads of the multi-selection
                if (scr.selectedRoadsOnly && road != scr.OQODDCQDQQ && !scr.selectedObjects.Exists(o => o != null && o.roadScr == road)) continue;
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
                Cells(road, tp, cellX, cellZ, 0f, res, reach, (x, z, d, y) =>
                {
                    // 0 inside the flat part, rising to 1 at the end of the surrounding
                    float w = d <= flat ? 0f : (surround > 0f ? (d - flat) / surround : 1f);
                    if (w < best[z, x] || (w == best[z, x] && d < near[z, x]))
                    {
                        best[z, x] = w;
                        roadY[z, x] = y;
                        near[z, x] = d;
                    }
                });
                // Remove Trees / Remove Detail Objects: under the road and its indent, widened by the network's perimeters
                if (scr.doTrees) trees.RemoveAll(t => Distance(road, tp.x + t.position.x * size.x, tp.z + t.position.z * size.z) <= flat + scr.treeDistance);
                for (int l = 0; scr.doDetail && l < details.Length; l++)
                    Cells(road, tp, size.x / dres, size.z / dres, 0.5f, dres, flat + scr.detailDistance, (x, z, d, y) => details[l][z, x] = 0);
                // Update Terrain Splatmaps: the road's splat layer at its opacity over the road widened by expandLevel cells,
                // fading out over smoothLevel cells more
                if (!scr.doSplatmaps || !road.splatMapActive || road.splatIndex < 0 || road.splatIndex >= td.alphamapLayers) continue;
                float cell = Mathf.Max(size.x, size.z) / ares, inner = half + road.expandLevel * cell, outer = inner + road.smoothLevel * cell;
                float[,] paint = new float[ares, ares];
                Cells(road, tp, size.x / ares, size.z / ares, 0.5f, ares, outer, (x, z, d, y) =>
                    paint[z, x] = Mathf.Max(paint[z, x], road.splatOpacity * (d <= inner ? 1f : 1f - (d - inner) / (outer - inner))));
                for (int z = 0; z < ares; z++)
                    for (int x = 0; x < ares; x++)
                        for (int l = 0; l < td.alphamapLayers && paint[z, x] > 0f; l++)
                            alphas[z, x, l] = Mathf.Lerp(alphas[z, x, l], l == road.splatIndex ? 1f : 0f, paint[z, x]);
                middleMan.splatmapFlag = true;
            }

            if (scr.doTrees) { td.treeInstances = trees.ToArray(); middleMan.treeFlag = true; }
            for (int l = 0; scr.doDetail && l < details.Length; l++) { td.SetDetailLayer(0, 0, l, details[l]); middleMan.detailFlag = true; }
            if (middleMan.splatmapFlag) td.SetAlphamaps(0, 0, alphas);
            if (!scr.doHeightmap) return;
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
        public static void ReapplyCriticalRoadHeights(ERTerrain middleMan, Terrain terrain)
        {
            TerrainData td = terrain.terrainData;
            if (td == null) return;
            Shape(td, td.GetHeights(0, 0, td.heightmapWidth, td.heightmapWidth), 0.5f, true);
        }

        // Preserve Terrain Contours: shapes the surrounding again with value (0..1) of the original contours.
        public static void PreserveTerrainContours(ERTerrain middleMan, Terrain terrain, float value)
        {
            TerrainData td = terrain.terrainData;
            if (td == null) return;
            Shape(td, td.GetHeights(0, 0, td.heightmapWidth, td.heightmapWidth), value, false);
        }

        // Back to edit mode: restore the heights, trees, detail and splat maps from before the build, or keep the built
        // terrain; the backup is dropped.
        public static void RestoreHeights(ERTerrain middleMan, Terrain terrain, bool restore)
        {
            TerrainData td = terrain.terrainData;
            if (td == null || !OQCDQQOCQC.ContainsKey(td)) return;
            if (restore) td.SetHeights(0, 0, (float[,])OQCDQQOCQC[td].Clone());
            if (restore && vegetation.TryGetValue(td, out object[] v))
            {
                td.treeInstances = (TreeInstance[])v[0];
                int[][,] layers = (int[][,])v[1];
                for (int l = 0; l < layers.Length; l++) td.SetDetailLayer(0, 0, l, layers[l]);
                td.SetAlphamaps(0, 0, (float[,,])v[2]);
            }
            OQCDQQOCQC.Remove(td);
            shaping.Remove(td);
            vegetation.Remove(td);
            middleMan.heightmapFlag = middleMan.treeFlag = middleMan.detailFlag = middleMan.splatmapFlag = false;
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

        // children "LOD 0" .. "LOD n-1" of the road, each with the road's mesh at LODLevelResolution[i] of its cross
        // sections, switched by the road's LOD group at LODLevelValues[i]; the road's own renderer and collider rest
        static void BuildLODs(ERModularBase scr, ERModularRoad road)
        {
            Mesh mesh = road.GetComponent<MeshFilter>().sharedMesh;
            Vector3[] v = mesh.vertices;
            Vector2[] uv = mesh.uv;
            int[] quad = mesh.triangles;
            int rows = road.soSplinePoints.Count, nodes = v.Length / rows;
            LOD[] lods = new LOD[scr.LODLevels];
            for (int i = 0; i < scr.LODLevels; i++)
            {
                int step = Mathf.Max(1, Mathf.RoundToInt(1f / Mathf.Max(0.01f, scr.LODLevelResolution[i])));
                List<Vector3> verts = new List<Vector3>();
                List<Vector2> uvs = new List<Vector2>();
                List<int> tris = new List<int>();
                for (int r = 0, k = 0; ; r = Mathf.Min(r + step, rows - 1), k++)
                {
                    for (int j = 0; j < nodes; j++)
                    {
                        verts.Add(v[r * nodes + j]);
                        uvs.Add(uv[r * nodes + j]);
                    }
                    // the road's first quad (rows 0 and 1, nodes 0 and 1) gives the winding
                    for (int j = 0; k > 0 && j < nodes - 1; j++)
                        for (int q = 0; q < 6; q++) tris.Add((k - 1 + quad[q] / nodes) * nodes + j + quad[q] % nodes);
                    if (r == rows - 1) break;
                }
                Transform child = road.transform.Find("LOD " + i);
                if (child == null)
                {
                    child = new GameObject("LOD " + i, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider)).transform;
                    child.SetParent(road.transform, false);
                }
                Mesh m = new Mesh();
                m.name = road.gameObject.name + " LOD " + i;
                m.vertices = verts.ToArray();
                m.uv = uvs.ToArray();
                m.triangles = tris.ToArray();
                m.RecalculateNormals();
                m.RecalculateBounds();
                child.GetComponent<MeshFilter>().sharedMesh = m;
                child.GetComponent<MeshCollider>().sharedMesh = m;
                child.GetComponent<MeshCollider>().enabled = i == 0;
                MeshRenderer mr = child.GetComponent<MeshRenderer>();
                mr.sharedMaterials = road.GetComponent<MeshRenderer>().sharedMaterials;
                lods[i] = new LOD(scr.LODLevelValues[i], new Renderer[] { mr });
            }
            LODGroup group = road.GetComponent<LODGroup>();
            if (group == null) group = road.gameObject.AddComponent<LODGroup>();
            group.SetLODs(lods);
            road.GetComponent<MeshRenderer>().enabled = false;
            road.GetComponent<MeshCollider>().enabled = false;
        }

        // back to edit mode: the roads' LOD children go, the roads render and collide again
        public static void RemoveLODs(ERModularBase scr)
        {
            foreach (LODGroup group in scr.gameObject.GetComponentsInChildren<LODGroup>())
            {
                for (int i = group.transform.childCount - 1; i >= 0; i--)
                    if (group.transform.GetChild(i).name.StartsWith("LOD ")) Object.DestroyImmediate(group.transform.GetChild(i).gameObject);
                group.GetComponent<MeshRenderer>().enabled = true;
                group.GetComponent<MeshCollider>().enabled = true;
                Object.DestroyImmediate(group);
            }
        }

        // visits the cells of a res x res grid over the terrain (cell size cellX, cellZ; offset 0.5: the cell centres)
        // within reach of the road's centre line, with the distance d to it and the road height y there
        static void Cells(ERModularRoad road, Vector3 tp, float cellX, float cellZ, float offset, int res, float reach, System.Action<int, int, float, float> visit)
        {
            List<Vector3> pts = road.soSplinePoints;
            for (int i = 0; i < pts.Count - 1; i++)
            {
                Vector3 a = pts[i], b = pts[i + 1];
                int x0 = Mathf.Max(0, Mathf.FloorToInt((Mathf.Min(a.x, b.x) - reach - tp.x) / cellX - offset));
                int x1 = Mathf.Min(res - 1, Mathf.CeilToInt((Mathf.Max(a.x, b.x) + reach - tp.x) / cellX - offset));
                int z0 = Mathf.Max(0, Mathf.FloorToInt((Mathf.Min(a.z, b.z) - reach - tp.z) / cellZ - offset));
                int z1 = Mathf.Min(res - 1, Mathf.CeilToInt((Mathf.Max(a.z, b.z) + reach - tp.z) / cellZ - offset));
                for (int z = z0; z <= z1; z++)
                {
                    for (int x = x0; x <= x1; x++)
                    {
                        float t, d = Segment(a, b, tp.x + (x + offset) * cellX, tp.z + (z + offset) * cellZ, out t);
                        if (d <= reach) visit(x, z, d, Mathf.Lerp(a.y, b.y, t));
                    }
                }
            }
        }

        // horizontal distance of (wx, wz) to the segment a b; t: where the nearest point lies on it (0..1)
        static float Segment(Vector3 a, Vector3 b, float wx, float wz, out float t)
        {
            Vector2 ab = new Vector2(b.x - a.x, b.z - a.z);
            float len2 = ab.x * ab.x + ab.y * ab.y;
            t = len2 > 0f ? Mathf.Clamp01(((wx - a.x) * ab.x + (wz - a.z) * ab.y) / len2) : 0f;
            float px = a.x + ab.x * t, pz = a.z + ab.y * t;
            return Mathf.Sqrt((wx - px) * (wx - px) + (wz - pz) * (wz - pz));
        }

        // horizontal distance of (wx, wz) to the road's centre line
        static float Distance(ERModularRoad road, float wx, float wz)
        {
            float d = float.MaxValue, t;
            for (int i = 0; i < road.soSplinePoints.Count - 1; i++) d = Mathf.Min(d, Segment(road.soSplinePoints[i], road.soSplinePoints[i + 1], wx, wz, out t));
            return d;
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
