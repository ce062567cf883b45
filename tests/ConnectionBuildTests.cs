using System.IO;
using System.Linq;
using EasyRoads3Dv3;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Connections tab, Build tab
    public class ConnectionBuildTests
    {
        static Host NetworkWithRoad(string terrain, params string[] markers)
        {
            Host host = NetworkTests.NewHost();
            host.Run(new[] { "terrain 200 200 " + terrain, "menu GameObject/3D Object/EasyRoads3D/New Road Network", "select Road Network", "tab 1", "click Add New Object" });
            host.Run(markers.Select(m => "scene shift-click " + m));
            return host;
        }

        static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual); }

        static ERModularRoad[] Roads() { return Object.FindObjectsOfType<ERModularRoad>(); }

        [Fact]
        public void CrossingIsInsertedConnectedRotatedDeletedAndSplitsARoadAtAMarker()
        {
            Host host = NetworkWithRoad("0", "20 100", "50 100", "80 100");
            host.Run(new[] { "tab 2", "click Instantiate New Connection Prefab", "click X Crossing", "scene shift-click 120 100" });
            ERCrossingPrefabs crossing = Object.FindObjectOfType<ERCrossingPrefabs>();
            Near(new Vector3(120, 0, 100), crossing.transform.position);
            Assert.Equal("Connection Objects", crossing.transform.parent.name);

            // the road end dragged onto the west connection, a new road dragged out of the east one
            host.Run(new[] { "scene click 80 100", "scene click 80 100", "scene drag 80 100 112 100", "scene drag 128 100 170 100" });
            ERModularRoad first = crossing.crossingElements[3].connectedRoad;
            ERModularRoad dragged = crossing.crossingElements[1].connectedRoad;
            Assert.Equal(crossing, first.endPrefabScript);
            Assert.Equal(crossing, dragged.startPrefabScript);
            Near(new Vector3(170, 0, 100), dragged.markersExt[1].position);

            host.Run(new[] { "scene click 120 100", "scene click 120 100", "click Rotate Connections" });
            Assert.Equal(first, crossing.crossingElements[1].connectedRoad);
            Assert.Equal(dragged, crossing.crossingElements[3].connectedRoad);
            host.Step("click Delete Connection");
            Assert.True(Object.FindObjectOfType<ERCrossingPrefabs>() == null);
            Assert.True(first.endPrefabScript == null);

            // at the middle marker of the first road: the road is split into two roads that end at the crossing
            host.Run(new[] { "scene click 50 100", "scene click 50 100", "tab 2", "click X Crossing" });
            crossing = Object.FindObjectOfType<ERCrossingPrefabs>();
            Near(new Vector3(50, 0, 100), crossing.transform.position);
            Assert.Equal(3, Roads().Length);
            Assert.Equal(3, Roads().Select(r => r.name).Distinct().Count());
            Assert.Equal(first, crossing.crossingElements.Single(e => e.connectedRoad != null && e.connectedRoad.endPrefabScript == crossing).connectedRoad);
            ERModularRoad rest = crossing.crossingElements.Single(e => e.connectedRoad != null && e.connectedRoad.startPrefabScript == crossing).connectedRoad;
            Near(new Vector3(112, 0, 100), rest.markersExt.Last().position);
            Assert.True(first.markersExt.Last().position.x < 50 && rest.markersExt[0].position.x > 50);

            // a custom prefab keeps its own mesh; a road dragged out of it takes its connection
            host.Run(new[] { "tab 2", "click T Junction", "scene shift-click 120 160", "scene click 150 40", "scene click 150 40", "scene drag 128 160 170 160" });
            ERCrossingPrefabs custom = Object.FindObjectsOfType<ERCrossingPrefabs>().Single(c => c.isCustomPrefab);
            Assert.Equal(4, custom.GetComponent<MeshFilter>().sharedMesh.triangles.Length / 3);
            Assert.Equal(custom, custom.crossingElements[1].connectedRoad.startPrefabScript);

            // an I connector left alone when its road is deleted: a road dragged out of it takes its road type 1 (no terrain deformation)
            host = NetworkTests.NewHost();
            host.Run(new[] { "terrain 200 200 0", "menu GameObject/3D Object/EasyRoads3D/New Road Network", "select Road Network", "tab 4", "click Road Types",
                "click Road Type 1", "click Terrain Deformation", "tab 1", "set Type = Road Type 1", "click Add New Object", "scene shift-click 20 100",
                "scene shift-click 100 100", "tab 0", "scene click 100 100", "scene click 100 100", "click Insert I Connector",
                "scene click 20 100", "scene click 20 100", "click Delete Object", "scene drag 98 100 60 100" });
            Assert.False(Roads().Single(r => r.startPrefabScript != null).terrainDeformation);

            // at a marker with the rest of the road within the crossing's reach: the road is split and runs on from the crossing
            host = NetworkWithRoad("0", "20 40", "50 40", "53 40", "55 40", "57 40");
            host.Run(new[] { "scene click 50 40", "scene click 50 40", "tab 2", "click X Crossing" });
            Assert.Equal(2, Roads().Count(r => r.startPrefabScript != null || r.endPrefabScript != null));
        }

        static Vector2 Heights()
        {
            TerrainData d = Terrain.activeTerrain.terrainData;
            float[] h = d.GetHeights(0, 0, d.heightmapResolution, d.heightmapResolution).Cast<float>().ToArray();
            return new Vector2(h.Min() * d.size.y, h.Max() * d.size.y);
        }

        // under a rising road the terrain takes the road's height at the nearest point of its centre line (less 0.05)
        [Fact]
        public void BuildUnderASlopedRoadFollowsItsCentreLine()
        {
            NetworkWithRoad("10", "30 100", "170 100").Run(new[] { "tab 0", "set Position = 170, 45, 100", "tab 3", "click Build Terrain(s)" });
            TerrainData d = Terrain.activeTerrain.terrainData;
            Assert.Equal(27.45f, d.GetHeights(32, 32, 1, 1)[0, 0] * d.size.y, 2);
        }

        [Fact]
        public void BuildShapesTheTerrainBackToEditModeRestoresItAndTheBuildToolsRun()
        {
            Host host = NetworkWithRoad("5 painted", "40 100", "100 100", "160 100");
            host.Run(new[] { "tab 0", "set Position = 160, 8, 100", "scene click 100 100", "scene click 100 100", "set Position = 100, 8, 100",
                "scene click 40 100", "scene click 40 100", "set Position = 40, 8, 100", "click Add Shape to Terrain Splatmap", "click Activate",
                "set Splatmap Texture = road", "tab 3", "click Build Terrain(s)" });
            Assert.Equal(5f, Heights().x, 2);
            Assert.Equal(7.95f, Heights().y, 2);
            host.Step("click Back to Edit Mode");
            Assert.Equal(new Vector2(5, 5), Heights());

            // Update Heightmap off, Update Terrain Splatmaps on: the heights stay, the trees and detail under the road go, its splat
            // layer is painted there; back in edit mode they are as painted before
            TerrainData d = Terrain.activeTerrain.terrainData;
            host.Run(new[] { "click Update Heightmap", "click Update Terrain Splatmaps", "click Build Terrain(s)" });
            Assert.Equal(new Vector2(5, 5), Heights());
            Assert.Equal(387, d.treeInstances.Length);
            int[,] grass = d.GetDetailLayer(0, 0, 1024, 1024, 0);
            Assert.True(grass[512, 512] == 0 && grass[100, 512] == 1);
            float[,,] splat = d.GetAlphamaps(0, 0, 16, 16);
            Assert.True(splat[8, 8, 1] > 0.5f && splat[3, 8, 1] == 0f);
            host.Run(new[] { "click Back to Edit Mode", "click Update Heightmap" });
            Assert.Equal(400, d.treeInstances.Length);
            Assert.Equal(1, d.GetDetailLayer(0, 0, 1024, 1024, 0)[512, 512]);
            Assert.Equal(0f, d.GetAlphamaps(0, 0, 16, 16)[8, 8, 1]);

            host.Run(new[] { "click Build Terrain(s)", "path " + Application.dataPath + "/network.obj", "click Export Road Network Geometry" });
            string obj = File.ReadAllText(Application.dataPath + "/network.obj");
            Assert.Contains("g road_0001-road material", obj);
            Assert.Equal(120, obj.Split('\n').Count(l => l.StartsWith("f ")));
            host.Step("click Store Mesh Assets in Project Folder");
            Assert.Single(Directory.GetFiles(Application.dataPath + "/EasyRoads3D/Scene Meshes", "*.asset", SearchOption.AllDirectories));

            // smoothing the indent moves the terrain under the road; reapplying the road heights puts it back
            float[] built = d.GetHeights(0, 0, 65, 65).Cast<float>().ToArray();
            int[] underRoad = Enumerable.Range(0, built.Length).Where(i => built[i] == built.Max()).ToArray();
            host.Step("click Smoothen Indent Area");
            float[] smooth = d.GetHeights(0, 0, 65, 65).Cast<float>().ToArray();
            Assert.Contains(underRoad, i => smooth[i] < built[i]);
            host.Run(new[] { "click Smoothen Surrounding Area", "click Reapply Critical Road Heights" });
            float[] reapplied = d.GetHeights(0, 0, 65, 65).Cast<float>().ToArray();
            Assert.All(underRoad, i => Assert.Equal(built[i], reapplied[i]));
            host.Step("click Finalize");
            Assert.Empty(Object.FindObjectsOfType<ERModularBase>());
            Assert.Empty(Roads());
        }
    }
}
