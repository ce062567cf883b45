using System.Collections.Generic;
using System.IO;
using System.Linq;
using EasyRoads3Dv3;
using EasyRoads3Dv3Editor;
using Example;
using UnityEditor;
using UnityEngine;
using Xunit;

namespace Tests
{
    // road / side object / prefab instance / surface inspectors, connector, bend, roundabout, prefab inspectors
    public class InspectorTests
    {
        const string PostPath = "Road Network/Road Objects/road_0001/Posts/Posts";

        [Fact]
        public void RoadInspectorsKeepTheRoadAtTheOriginAndSnapInstancesToTheRoad()
        {
            Host host = NetworkTests.NewHost();
            string[] script = NetworkTests.Script("road-inspectors.txt");
            int tab3 = System.Array.IndexOf(script, "tab 3");
            host.Run(script.Take(tab3));
            GameObject road = Host.Find("road_0001");
            Assert.IsType<ERModularRoadEditor>(host.Inspector);
            Assert.Equal(Vector3.zero, road.transform.position);
            // the road's toolbar opens the network's tab
            host.Step("tab 3");
            Assert.Equal(3, Assert.IsType<OCODQODCOO>(host.Inspector).scr.toolbarInt);
            host.Run(script.Skip(tab3 + 1));
            Assert.IsType<ERSurfaceEditorScript>(host.Inspector);
            // the combined side object: one mesh of its 5 posts (sections of 44.7 m and 40 m, a post every 20 m running
            // on over the middle marker), flattened, the object lifted to the terrain's height
            GameObject posts = road.transform.Find("Posts").gameObject;
            Mesh combined = posts.GetComponent<MeshFilter>().sharedMesh;
            Assert.Equal(20, combined.vertexCount);
            Assert.Equal(0f, combined.bounds.max.y);
            Assert.Equal(2f, posts.transform.position.y);
            Assert.All(posts.GetComponentsInChildren<MeshRenderer>().Skip(1), r => Assert.False(r.enabled));
            // the moved post is back on its row, 3 m beside the road's spline
            Vector3 post = posts.transform.GetChild(0).position;
            Assert.Equal(3f, road.GetComponent<ERModularRoad>().splinePoints.Min(p => Vector3.Distance(p, post)), 0);
            // moved beside the road's start, it goes onto its row there too: 3 m beside the first spline point
            host.Run(new[] { "select " + PostPath, "move " + PostPath + " 18 3 18", "scene click 18 18" });
            Assert.Equal(3f, Vector3.Distance(road.GetComponent<ERModularRoad>().splinePoints[0], posts.transform.GetChild(0).position), 2);
        }

        // Undo Combine shows the posts again, Redo Combine makes them one mesh on the side object again
        [Fact]
        public void UndoAndRedoCombineSwapTheSideObjectsMeshAndItsPosts()
        {
            Host host = NetworkTests.NewHost();
            string[] script = NetworkTests.Script("road-inspectors.txt");
            host.Run(script.Take(System.Array.IndexOf(script, "click Posts") + 1));
            GameObject posts = Host.Find("Posts");
            host.Run(new[] { "select Posts", "click Undo Combine" });
            Assert.Null(posts.GetComponent<MeshFilter>());
            Assert.All(posts.GetComponentsInChildren<MeshRenderer>(), r => Assert.True(r.enabled));
            host.Step("click Redo Combine");
            Assert.Equal(20, posts.GetComponent<MeshFilter>().sharedMesh.vertexCount);
            Assert.Equal(5, posts.GetComponentsInChildren<MeshRenderer>().Count(r => !r.enabled));
            // Adjust Height keeps the mesh's relief and lifts the object to its lowest vertex
            Mesh mesh = posts.GetComponent<MeshFilter>().sharedMesh;
            Vector3[] v = mesh.vertices;
            v[5].y = 1;
            mesh.vertices = v;
            host.Step("click Adjust Height");
            Assert.Equal((1f, 1f), (posts.transform.position.y, mesh.bounds.max.y));
        }

        [Fact]
        public void ConnectorRoundaboutBendAndPrefabInspectorsRebuildTheirObjects()
        {
            Host host = NetworkTests.NewHost();
            string[] script = NetworkTests.Script("connectors.txt");
            int exit = System.Array.IndexOf(script, "click Exit Prefab Editor");
            // the roundabout placed from the network's connections tab has its ring mesh before its inspector opens
            int select = System.Array.IndexOf(script, "select Roundabout");
            host.Run(script.Take(select));
            Assert.Equal(168, Host.Find("Roundabout").GetComponent<MeshFilter>().sharedMesh.vertexCount);
            host.Run(script.Take(exit).Skip(select));
            // the roundabout prefab edited in the scene: sidewalk strips at curb height along its corners
            Assert.Equal(0.15f, Host.Find("Small Roundabout").GetComponent<MeshFilter>().sharedMesh.bounds.max.y, 3);
            host.Run(script.Skip(exit));
            Assert.IsType<ERPrefabEditor>(host.Inspector);
            // the I Connector between the split road's halves, 6 m long on road 1's side
            ERIConnector connector = Host.Find("I Connector").GetComponent<ERIConnector>();
            Assert.Equal((6f, 4f), (connector.connectorLength1, connector.connectorLength2));
            Assert.Equal("Road_0001", connector.road2.name);
            Assert.Equal(1, connector.roadType1);
            Assert.Equal("BlendedTextures", connector.textureType.ToString());
            Assert.Equal(54f, connector.road1.GetComponent<MeshFilter>().sharedMesh.bounds.max.x, 2);
            // road 1 takes the preset's 5 m, road 2 keeps the road's 8 m
            Assert.Equal(102.5f, connector.road1.GetComponent<MeshFilter>().sharedMesh.bounds.max.z, 2);
            Assert.Equal(104f, connector.road2.GetComponent<MeshFilter>().sharedMesh.bounds.max.z, 2);
            Assert.Equal(-6f, connector.GetComponent<MeshFilter>().sharedMesh.bounds.min.z, 2);
            // roundabout radius 15 + half width 5 + connection length 5
            Mesh roundabout = Host.Find("Roundabout").GetComponent<MeshFilter>().sharedMesh;
            Assert.Equal(25f, roundabout.bounds.max.x, 2);
            // the 6 m rounded corners of the first connection (6 m wide, along +z) meet its road edges at z = sqrt(26^2 - 9^2)
            Assert.Equal(2, roundabout.vertices.Count(v => Mathf.Abs(Mathf.Abs(v.x) - 3f) < 0.01f && Mathf.Abs(v.z - Mathf.Sqrt(595f)) < 0.01f));
            // the roundabout prefab edited in the scene and saved under a new name: sidewalks at every connection, 3 m at the first corner
            ERCrossingPrefabs saved = ((GameObject)Resources.Load("dynamic prefabs/Small Roundabout")).GetComponent<ERCrossingPrefabs>();
            Assert.All(saved.crossingElements, e => Assert.True(e.includeLeftSidewalk && e.includeRightSidewalk));
            Assert.Equal(3f, saved.sidewalkControlElements[0].sidewalkWidth1);
            Assert.Null(GameObject.Find("Temp Crossing Prefabs"));
            // a 90 degree bend of radius 12 to the right, 6 m wide
            Bounds bend = Host.Find("Bend").GetComponent<MeshFilter>().sharedMesh.bounds;
            Assert.Equal(-3f, bend.min.x, 2);
            Assert.Equal(15f, bend.max.z, 2);
            // the road type added to the presets log outside the network, and its connection prefab
            ERRoadTypes lane = ((GameObject)Resources.Load("ERSideObjectsLog")).GetComponent<ERSideObjectLog>().roadPresets.Last();
            Assert.Equal(("Lane", 6f), (lane.roadTypeName, lane.roadWidth));
            // clicks in the scene that select the roundabout or the prefab go to their inspector, not back to the network's
            Assert.DoesNotContain(ScriptedInput.Log, l => l.Contains("A source prefab is still in the scene"));
            Assert.True(File.Exists(Path.Combine(Application.dataPath, "EasyRoads3D/Resources/dynamic prefabs/Connection - Lane.prefab")));
            // a custom cross-section (raised in the middle) keeps its form, scaled, when the road type gets wider
            lane.roadShape = new List<Vector2> { new Vector2(-3, 0), new Vector2(0, 0.2f), new Vector2(3, 0) };
            host.Step("set Road Width = 9");
            Assert.Equal(new[] { -4.5f, 0f, 4.5f, 0f, 0.2f, 0f }, lane.roadShape.Select(v => v.x).Concat(lane.roadShape.Select(v => v.y)));
            // a blob decal of the road type opens in the UV editor from the prefab inspector
            host.Step("click Add New Decal Object");
            ERDecal blob = lane.decalPresets.Last();
            (blob.type, blob.material) = (ERDecalType.blob, new Material((Material)Resources.Load("Materials/roads/road material")));
            host.Run(new[] { "click Name", "click UV Editor" });
            Assert.Equal(blob, SidewalkUVEditor.instance.OQCQQCODOD.decal);
            // placed (rebuilt in the scene), the Lane connection prefab is as wide as the road type (the X crossing template: 5 m)
            ERCrossingPrefabs placed = Object.Instantiate((GameObject)Resources.Load("dynamic prefabs/Connection - Lane")).GetComponent<ERCrossingPrefabs>();
            placed.UpdateObject();
            Assert.All(placed.crossingElements, e => Assert.Equal(4.5f, ERCrossings.HalfWidth(e)));
            // no rounding (radius 0): the corner is the point where the road edge meets the ring
            host.Run(new[] { "select Roundabout", "set Left Rounding Radius: = 0", "click Refresh Roundabout" });
            Assert.All(Host.Find("Roundabout").GetComponent<MeshFilter>().sharedMesh.vertices, v => Assert.False(float.IsNaN(v.x)));
            // a roundabout in a scene without a network, without connections: its inspector, scene view and sidewalk buttons run
            NetworkTests.NewHost().Run(new[] { "object Ring ERRoundabouts MeshFilter MeshRenderer", "select Ring", "click Refresh Roundabout",
                "scene click 0 0", "click Sidewalk UV Editor", "click Save as Sidewalk Preset" });
            Assert.True(Host.Find("Ring").GetComponent<MeshFilter>().sharedMesh.vertexCount > 0);
        }
    }
}
