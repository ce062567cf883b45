using System.IO;
using System.IO.Compression;
using System.Linq;
using EasyRoads3Dv3;
using Example;
using UnityEditor;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Side objects tab and the side object importer, road presets <-> the project log, notifications
    public class SideObjectTests
    {
        const string Menu = "menu GameObject/3D Object/EasyRoads3D/New Road Network";

        // a road through (20 20) (60 40) (100 40) and a side object "Fence Posts" (a post prefab every 10 m) on it
        static readonly string[] PostsOnARoad =
        {
            "terrain 200 200 0", "object Post MeshFilter MeshRenderer", "prefab Post Assets/Resources/Fence Post.prefab",
            Menu, "select Road Network", "tab 1", "click Add New Object",
            "scene shift-click 20 20", "scene shift-click 60 40", "scene shift-click 100 40",
            "tab 5", "click Create New Side Object", "set Side Object Name = Fence Posts",
            "set Source Object = Fence Post", "set Distance between objects = 10",
            "tab 0", "click Side Objects", "click Fence Posts"
        };

        static Transform[] Posts()
        {
            ERSideObjectInstance si = Object.FindObjectOfType<ERSideObjectInstance>();
            return si == null ? new Transform[0] : si.transform.Cast<Transform>().ToArray();
        }

        static ERSideObjectLog Log()
        {
            return ((GameObject)Resources.Load("ERSideObjectsLog")).GetComponent<ERSideObjectLog>();
        }

        [Fact]
        public void SideObjectsArePlacedAlongTheRoadAndFollowTheirEdits()
        {
            Host host = NetworkTests.NewHost();
            host.Run(PostsOnARoad);
            // sections of 44.7 m and 40 m: posts every 10 m running on over the middle marker, copies of the prefab
            Assert.Equal(9, Posts().Length);
            Assert.Equal(new Vector3(20, 0, 20), Posts()[0].position);
            Assert.All(Posts(), p => Assert.Equal(4, p.GetComponent<MeshFilter>().sharedMesh.vertexCount));
            host.Run(new[] { "tab 5", "set Distance between objects = 15", "set X Position = 5", "click Update Active Scene Instances" });
            Assert.Equal(6, Posts().Length);
            // 5 m to the right of the first marker
            Assert.Equal(5f, Vector3.Distance(new Vector3(20, 0, 20), Posts()[0].position), 3);
            Assert.True(Posts()[0].position.x > 20f && Posts()[0].position.z < 20f);
            // an end offset at the second-to-last marker switches the last marker's entry off, and it stays off
            host.Run(new[] { "scene click 60 40", "scene click 60 40", "click Marker Side Object Settings", "set End Offset = 5", "gui" });
            ERModularRoad road = Object.FindObjectOfType<ERModularRoad>();
            Assert.False(road.markersExt[2].soData[road.selectedSO].active);
            // switched off on the road: its toggle is the first control of that caption (its foldout the second)
            host.Run(new[] { "tab 0", "click Fence Posts #1" });
            Assert.Empty(Posts());
            // a new side object is added to the road though its name sorts before "Posts"
            host.Run(new[] { "tab 5", "set Side Object Name = Posts", "click Create New Side Object" });
            SideObject added = Object.FindObjectOfType<ERModularBase>().sideObjects[0];
            Assert.Contains(Object.FindObjectOfType<ERModularRoad>().soDataExt, e => e.sideObject == added);
        }

        [Fact]
        public void TheShapeEditorInsertsANodeIntoAnEmptyShape()
        {
            NetworkTests.NewHost();
            SideObject so = ScriptableObject.CreateInstance<SideObject>();
            EasyRoads3Dv3Editor.ProceduralObjectsEditor window = ScriptableObject.CreateInstance<EasyRoads3Dv3Editor.ProceduralObjectsEditor>();
            window.OODODODDCQ(0, so);
            // ctrl + double-click with no segment to insert into appends the node
            Event.current = new Event(EventType.MouseDown) { clickCount = 2, control = true };
            window.objectEditor.OnGUI(new Rect(0, 0, 500, 400), window);
            Assert.Single(so.nodeList);
        }

        [Fact]
        public void TheImporterImportsExportsAndRemovesSideObjectsOfTheProjectLog()
        {
            Host host = NetworkTests.NewHost();
            host.Run(PostsOnARoad);
            // leaving the network logs the side object; deleted from the scene, the log still offers it
            host.Run(new[] { "select none", "select Road Network", "tab 5", "click Delete Side Object" });
            Assert.Empty(Posts());
            host.Run(new[] { "select none", "select Road Network", "tab 5", "click Add Project Side Objects", "set Fence Posts = true", "click Import" });
            ERModularBase scr = Object.FindObjectOfType<ERModularBase>();
            Assert.Equal("Fence Posts", Assert.Single(scr.sideObjects).name);
            Assert.False(scr.updateSideObjectsAlert);
            string package = Path.Combine(Application.dataPath, "Fence Posts.unityPackage");
            host.Run(new[] { "click Export Side Objects", "set Fence Posts = true", "path /Assets/Fence Posts.prefab", "path " + package, "click Export" });
            // with its dependencies: the side object's source prefab and that prefab's mesh
            using (ZipArchive zip = ZipFile.OpenRead(package))
                Assert.Equal(new[] { "Assets/Fence Posts.prefab", "Assets/Resources/Fence Post.prefab", "Assets/Post.asset" }, zip.Entries.Select(e => e.FullName));
            Assert.False(File.Exists(Path.Combine(Application.dataPath, "Fence Posts.prefab")));
            host.Run(new[] { "click Manage Project Side Objects", "set Fence Posts = true", "click Remove" });
            Assert.Empty(Log().QOQDQOOQDDQOOQ);
        }

        [Fact]
        public void RoadTypesGoToTheLogAndANewNetworkTakesThemFromIt()
        {
            Host host = NetworkTests.NewHost();
            host.Run(new[] { "terrain 200 200 0", Menu, "tab 4", "click Road Types", "click Add New Road Type", "set Road Name = Wide Road", "set Road Width = 8", "select none" });
            Assert.Equal(new[] { "Road Type 1", "Wide Road" }, Log().roadPresets.Select(p => p.roadTypeName));
            Assert.True(File.Exists(Path.Combine(Application.dataPath, "EasyRoads3D", "Resources", "ERSideObjectsLog.prefab")));
            host.Run(new[] { "select Road Network", "tab 3", "click Finalize", Menu, "tab 1", "set Type = Wide Road", "click Add New Object", "scene shift-click 20 100", "scene shift-click 180 100" });
            Assert.Contains(ScriptedInput.Log, l => l.StartsWith("DIALOG: Road Presets: Road type presets are available"));
            Bounds b = Object.FindObjectOfType<ERModularRoad>().GetComponent<MeshFilter>().sharedMesh.bounds;
            Assert.Equal(8f, b.size.z, 3);
        }

        [Fact]
        public void WithoutALogLeavingTheNetworkCreatesOneWithItsRoadTypes()
        {
            Host host = NetworkTests.NewHost();
            host.Run(new[] { "terrain 200 200 0", Menu });
            string created = Path.Combine(Application.dataPath, "EasyRoads3D", "Resources", "ERSideObjectsLog.prefab");
            string[] roots = Resources.Root.ToArray();
            Resources.Root.Clear();
            try
            {
                host.Step("select none");
                Assert.True(File.Exists(created));
                Assert.Equal("Road Type 1", Assert.Single(Log().roadPresets).roadTypeName);
            }
            finally
            {
                File.Delete(created);
                Resources.Root.Clear();
                Resources.Root.AddRange(roots);
            }
        }

        [Fact]
        public void TheNotificationsWindowShowsWelcomeThenFollowUp()
        {
            Host host = NetworkTests.NewHost();
            host.Run(new[] { "terrain 200 200 0", Menu });
            EasyRoads3Dv3Editor.ERNotificationsWindow window = Assert.IsType<EasyRoads3Dv3Editor.ERNotificationsWindow>(Assert.Single(EditorWindow.OpenWindows));
            Assert.Equal("Welcome to EasyRoads3Dv3 v3", window.headerString);
            host.Run(new[] { "click Download Now", "click Close" });
            Assert.Contains("URL: http://u3d.as/10K7", ScriptedInput.Log);
            Assert.Empty(EditorWindow.OpenWindows);
            // the follow-up shows on the next visit; "Remind Me Later" brings it back on the one after
            host.Run(new[] { "select none", "select Road Network" });
            Assert.Equal("Free Additional Assets Package", EasyRoads3Dv3Editor.ERNotificationsWindow.instance.headerString);
            host.Run(new[] { "click Remind Me Later", "select none", "select Road Network" });
            Assert.Single(EditorWindow.OpenWindows);
            host.Run(new[] { "click Close", "select none", "select Road Network" });
            Assert.Empty(EditorWindow.OpenWindows);
        }
    }
}
