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
    // J12 road / side object / prefab instance / surface inspectors, J13 connector, bend, roundabout, prefab inspectors
    public class InspectorTests
    {
        [Fact]
        public void RoadInspectorsKeepTheRoadAtTheOriginAndSnapInstancesToTheRoad()
        {
            Host host = NetworkTests.NewHost();
            string[] script = NetworkTests.Script("j12-road-inspectors.txt");
            int tab3 = System.Array.IndexOf(script, "tab 3");
            host.Run(script.Take(tab3));
            GameObject road = Host.Find("road_0001");
            Assert.IsType<OODQOQOOCQ>(host.Inspector);
            Assert.Equal(Vector3.zero, road.transform.position);
            // the road's toolbar opens the network's tab
            host.Step("tab 3");
            Assert.Equal(3, Assert.IsType<OCODQODCOO>(host.Inspector).scr.toolbarInt);
            host.Run(script.Skip(tab3 + 1));
            Assert.IsType<ERSurfaceEditorScript>(host.Inspector);
            // the combined side object: one mesh of its 6 posts, flattened, the object lifted to the terrain's height
            GameObject posts = road.transform.Find("Posts").gameObject;
            Mesh combined = posts.GetComponent<MeshFilter>().sharedMesh;
            Assert.Equal(24, combined.vertexCount);
            Assert.Equal(0f, combined.bounds.max.y);
            Assert.Equal(2f, posts.transform.position.y);
            Assert.All(posts.GetComponentsInChildren<MeshRenderer>().Skip(1), r => Assert.False(r.enabled));
            // the moved post is back on the road's spline
            Vector3 post = posts.transform.GetChild(0).position;
            Assert.True(road.GetComponent<ERModularRoad>().splinePoints.Min(p => Vector3.Distance(p, post)) < 1f);
        }

        // Undo Combine shows the posts again, Redo Combine makes them one mesh on the side object again
        [Fact]
        public void UndoAndRedoCombineSwapTheSideObjectsMeshAndItsPosts()
        {
            Host host = NetworkTests.NewHost();
            string[] script = NetworkTests.Script("j12-road-inspectors.txt");
            host.Run(script.Take(System.Array.IndexOf(script, "click Posts") + 1));
            GameObject posts = Host.Find("Posts");
            host.Run(new[] { "select Posts", "click Undo Combine" });
            Assert.Null(posts.GetComponent<MeshFilter>());
            Assert.All(posts.GetComponentsInChildren<MeshRenderer>(), r => Assert.True(r.enabled));
            host.Step("click Redo Combine");
            Assert.Equal(24, posts.GetComponent<MeshFilter>().sharedMesh.vertexCount);
            Assert.Equal(6, posts.GetComponentsInChildren<MeshRenderer>().Count(r => !r.enabled));
        }

        [Fact]
        public void ConnectorRoundaboutBendAndPrefabInspectorsRebuildTheirObjects()
        {
            Host host = NetworkTests.NewHost();
            host.Run(NetworkTests.Script("j13-connectors.txt"));
            Assert.IsType<ODQOQOOCDC>(host.Inspector);
            // the I Connector between the split road's halves, 6 m long on road 1's side
            ERIConnector connector = Host.Find("I Connector").GetComponent<ERIConnector>();
            Assert.Equal(6f, connector.connectorLength1);
            Assert.Equal("Road_0001", connector.road2.name);
            Assert.Equal(1, connector.roadType1);
            Assert.Equal("BlendedTextures", connector.textureType.ToString());
            Assert.Equal(54f, connector.road1.GetComponent<MeshFilter>().sharedMesh.bounds.max.x, 2);
            Assert.Equal(-6f, connector.GetComponent<MeshFilter>().sharedMesh.bounds.min.z, 2);
            // roundabout radius 15 + half width 5 + connection length 5
            Assert.Equal(25f, Host.Find("Roundabout").GetComponent<MeshFilter>().sharedMesh.bounds.max.x, 2);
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
            QDQDOOQQDQODD lane = ((GameObject)Resources.Load("ERSideObjectsLog")).GetComponent<ERSideObjectLog>().roadPresets.Last();
            Assert.Equal(("Lane", 6f), (lane.roadTypeName, lane.roadWidth));
            Assert.True(File.Exists(Path.Combine(Application.dataPath, "EasyRoads3D/Resources/dynamic prefabs/Connection - Lane.prefab")));
            // a custom cross-section (raised in the middle) keeps its form, scaled, when the road type gets wider
            lane.roadShape = new List<Vector2> { new Vector2(-3, 0), new Vector2(0, 0.2f), new Vector2(3, 0) };
            host.Step("set Road Width = 9");
            Assert.Equal(new[] { -4.5f, 0f, 4.5f, 0f, 0.2f, 0f }, lane.roadShape.Select(v => v.x).Concat(lane.roadShape.Select(v => v.y)));
        }
    }
}
