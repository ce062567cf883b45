using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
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
        static string[] Script(string name, [CallerFilePath] string file = "")
        {
            return File.ReadAllLines(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(file)), "example", "scripts", name));
        }

        [Fact]
        public void RoadInspectorsKeepTheRoadAtTheOriginAndSnapInstancesToTheRoad()
        {
            Host host = NetworkTests.NewHost();
            string[] script = Script("j12-road-inspectors.txt");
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
    }
}
