using System.Linq;
using EasyRoads3Dv3;
using Example;
using UnityEditor;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Add a road, edit markers in the scene
    public class RoadTests
    {
        static readonly string[] NewRoad =
        {
            "terrain 200 200 0", "menu GameObject/3D Object/EasyRoads3D/New Road Network", "select Road Network",
            "tab 1", "set Type = Road Type 1", "click Add New Object",
            "scene shift-click 20 20", "scene shift-click 60 40", "scene shift-click 100 40", "scene shift-click 140 80"
        };

        // the middle of the mesh's cross section at marker m
        static Vector3 MeshCenterAt(ERModularRoad road, int m)
        {
            Vector3[] v = road.GetComponent<MeshFilter>().sharedMesh.vertices;
            int k = road.markersExt[m].startSplinePoint;
            return (v[2 * k] + v[2 * k + 1]) * 0.5f;
        }

        [Fact]
        public void ShiftClicksAfterAddNewObjectBuildARoadThroughTheMarkers()
        {
            Host host = NetworkTests.NewHost();
            host.Run(NewRoad);
            ERModularRoad road = Assert.Single(Object.FindObjectsOfType<ERModularRoad>());
            Assert.Equal("Road Objects", road.transform.parent.name);
            Assert.Equal(new[] { 20f, 60f, 100f, 140f }, road.markersExt.Select(m => m.position.x));
            Mesh mesh = road.GetComponent<MeshFilter>().sharedMesh;
            Assert.Same(mesh, road.GetComponent<MeshCollider>().sharedMesh);
            Assert.Equal(2 * road.splinePoints.Count, mesh.vertexCount);
            Vector3[] v = mesh.vertices;
            // 5 m across (road type 1), centred on the spline, which passes through each marker
            for (int k = 0; k < road.splinePoints.Count; k++) Assert.Equal(5f, Vector3.Distance(v[2 * k], v[2 * k + 1]), 3);
            for (int m = 0; m < 4; m++) Assert.True(Vector3.Distance(road.markersExt[m].position, MeshCenterAt(road, m)) < 0.001f);
            // u across the road, v along it (distance / width), u flipped on request
            Assert.Equal(road.totalDistance / 5f, mesh.uv.Last().y, 3);
            Assert.Equal(new[] { 0f, 1f }, mesh.uv.Take(2).Select(u => u.x));
            host.Step("click Flip Road Texture / UVs");
            Assert.Equal(new[] { 1f, 0f }, road.GetComponent<MeshFilter>().sharedMesh.uv.Take(2).Select(u => u.x));
            // a road type of two materials gives both to the next road added
            ERRoadTypes type = road.baseScript.roadTypes[0];
            type.roadMaterials = new[] { type.roadMaterial, new Material(type.roadMaterial) };
            host.Run(new[] { "tab 1", "set Type = Road Type 1", "click Add New Object" });
            Assert.Equal(type.roadMaterials, road.baseScript.OQODDCQDQQ.roadMaterials);
        }

        // a new object with "Side Object" ticked snaps to the terrain under each point (12 m at x 0-150, 0 m at x 150-300)
        [Fact]
        public void SideObjectFollowsTheTerrainUnderEachPoint()
        {
            Host host = NetworkTests.NewHost();
            host.Run(new[] { "terrain 150 200 0", "move Terrain 150 0 0", "terrain 150 200 12", "menu GameObject/3D Object/EasyRoads3D/New Road Network",
                "select Road Network", "tab 1", "click Side Object", "click Add New Object",
                "scene shift-click 40 100", "scene shift-click 120 110", "scene shift-click 190 110", "scene shift-click 270 100" });
            Vector3[] v = Object.FindObjectOfType<ERModularRoad>().GetComponent<MeshFilter>().sharedMesh.vertices;
            Assert.All(v.Where(p => Mathf.Abs(p.x - 150f) > 3f), p => Assert.Equal(p.x < 150f ? 12f : 0f, p.y, 3));
            // without a road type a side object keeps its own face distance of 1 m
            Assert.Equal(1f, Object.FindObjectOfType<ERModularRoad>().faceDistance);
        }

        [Fact]
        public void MarkersAreSelectedMovedInsertedAndDeletedInTheScene()
        {
            Host host = NetworkTests.NewHost();
            host.Run(NewRoad);
            ERModularRoad road = Object.FindObjectOfType<ERModularRoad>();
            ERModularBase scr = road.baseScript;
            // select marker 1, shift adds marker 2, dragging the handle (drawn at marker 2, the last selected) moves both
            host.Run(new[] { "scene click 60 40", "scene shift-click 100 40", "scene drag 100 40 100 50" });
            Assert.Equal(new[] { 1, 2 }, scr.selectedObjects[0].markers);
            Assert.Equal(new[] { 20f, 50f, 50f, 80f }, road.markersExt.Select(m => m.position.z));
            Assert.True(Vector3.Distance(new Vector3(100, 0, 50), MeshCenterAt(road, 2)) < 0.001f);
            // I inserts a marker on the road at the mouse
            host.Step("key I 40 40");
            Assert.Equal(new[] { 20f, 40f, 60f, 100f, 140f }, road.markersExt.Select(m => m.position.x));
            // SHIFT + R deletes the selected markers; the road rebuilds from the rest
            host.Run(new[] { "scene click 20 20", "scene shift-click 40 40", "key shift-R" });
            Assert.Equal(new[] { 60f, 100f, 140f }, road.markersExt.Select(m => m.position.x));
            Assert.True(Vector3.Distance(new Vector3(60, 0, 50), MeshCenterAt(road, 0)) < 0.001f);
            // a second road deleted whole with a marker of the first: the first loses that marker too
            host.Run(new[] { "tab 1", "click Add New Object", "scene shift-click 20 150", "scene shift-click 60 150",
                "scene click 20 150", "scene shift-click 60 150", "scene shift-click 60 50", "key shift-R" });
            Assert.Equal(new[] { 100f, 140f }, Assert.Single(Object.FindObjectsOfType<ERModularRoad>()).markersExt.Select(m => m.position.x));
            // a road left without markers is removed
            host.Run(new[] { "scene click 60 50", "scene shift-click 100 50", "scene shift-click 140 80", "key shift-R" });
            Assert.Empty(Object.FindObjectsOfType<ERModularRoad>());
            // F turns the scene camera to the point under the mouse: from below it, it looks up
            Camera cam = SceneView.lastActiveSceneView.camera;
            cam.transform.position = new Vector3(0, -100, 0);
            host.Step("key F 60 40");
            Assert.True(cam.transform.forward.y > 0.5f);
            SceneView.lastActiveSceneView = null;
        }
    }
}
