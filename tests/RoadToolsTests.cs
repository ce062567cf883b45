/*
 * Scripted host commands drive the road-network editor to check per-road settings on tab 0 and the
 * marker tools. RoadHost gives each test a new host on an empty project folder with a four-marker
 * road drawn and tab 0 open, and hands out the network's base component. Commands run in order, so
 * a marker picked by a scene click stays selected for the button clicks after it. The asserts then
 * read the road components, their meshes and the scripted input log.
 */
using System.IO;
using System.Linq;
using EasyRoads3Dv3;
using Example;
using UnityEditor;
using UnityEngine;
using Xunit;

namespace Tests
{
    // road settings on tab 0, marker tools
    public class RoadToolsTests
    {
        // a network with one road of four markers, selected on tab 0
        static Host RoadHost(out ERModularBase scr)
        {
            Host host = NetworkTests.NewHost();
            // Four shift-clicks after Add New Object give the road one marker per point; ending on
            // tab 0 makes the later "set" commands address the selected road's settings.
            host.Run(new[] { "terrain 200 200 0", "menu GameObject/3D Object/EasyRoads3D/New Road Network", "select Road Network", "tab 1", "click Add New Object",
                "scene shift-click 50 50", "scene shift-click 80 60", "scene shift-click 110 90", "scene shift-click 130 140", "tab 0" });
            scr = Object.FindObjectOfType<ERModularBase>();
            return host;
        }

        /// <summary>
        /// The tests call this again after each command rather than keeping an earlier mesh, since
        /// edits rebuild the road.
        /// </summary>
        static Mesh MeshOf(ERModularRoad road) { return road.GetComponent<MeshFilter>().sharedMesh; }

        [Fact]
        public void RoadSettingsChangeTheSelectedRoad()
        {
            Host host = RoadHost(out ERModularBase scr);
            ERModularRoad road = scr.OQODDCQDQQ;
            // A flip maps u to 1 - u, so a u of 0 becomes 1.
            float u0 = MeshOf(road).uv[0].x;
            host.Run(new[] { "click Flip Road Texture / UVs" });
            Assert.Equal(1f - u0, MeshOf(road).uv[0].x, 3);
            host.Run(new[] { "set Road Name: = Main Street", "set Road Width: = 8" });
            Assert.Equal("Main Street", road.gameObject.name);
            Mesh mesh = MeshOf(road);
            // Vertices 0 and 1 are the two edges of the first cross section, so their distance is
            // the road width, 8 here.
            Assert.Equal(8f, Vector3.Distance(mesh.vertices[0], mesh.vertices[1]), 3);

            // Road Type 1 is roadTypes[0]; after Update Road Type the type's own width replaces
            // the 8 set above.
            host.Run(new[] { "set Road Type = 1", "set UV Tiling: = 2", "click Update Road Type" });
            Assert.Equal(scr.roadTypes[0].id, road.roadType);
            Assert.Equal(2f, scr.roadTypes[0].uvTiling);
            mesh = MeshOf(road);
            Assert.Equal(scr.roadTypes[0].roadWidth, Vector3.Distance(mesh.vertices[0], mesh.vertices[1]), 3);

            // The second flip starts from the state after Update Road Type, so u and the normal
            // are read again here.
            float u = mesh.uv[0].x, ny = mesh.normals[0].y;
            host.Run(new[] { "click Flip Road Texture / UVs", "click Flip Normals" });
            mesh = MeshOf(road);
            Assert.Equal(1f - u, mesh.uv[0].x, 3);
            Assert.Equal(-ny, mesh.normals[0].y, 3);

            string obj = Path.Combine(Application.dataPath, "main street.obj");
            // Duplicate makes the copy the selected road, which the export then writes as an OBJ
            // with one "v " line per vertex.
            host.Run(new[] { "click Duplicate Object", "path " + obj, "click Export Object", "click Select Object in Hierarchy" });
            ERModularRoad copy = scr.OQODDCQDQQ;
            Assert.NotSame(road, copy);
            Assert.Equal(2, scr.roadObjectsParent.childCount);
            Assert.Equal(copy.gameObject, Selection.activeGameObject);
            Assert.Equal(MeshOf(copy).vertices.Length, File.ReadAllLines(obj).Count(l => l.StartsWith("v ")));

            // Only the copy is deleted, after the confirm dialog is logged; the first road
            // remains.
            host.Run(new[] { "select Road Network", "click Delete Object" });
            Assert.Equal(new[] { road }, scr.gameObject.GetComponentsInChildren<ERModularRoad>());
            Assert.Contains("DIALOG: Delete Object: Are you sure you want to delete the selected object?", ScriptedInput.Log);
        }
    
        [Fact]
        public void MarkerToolsEditJoinSplitConnectAndAlign()
        {
            Host host = RoadHost(out ERModularBase scr);
            ERModularRoad road = scr.OQODDCQDQQ;
            // The click selects marker 1 and the "set" commands edit it; it ends at z 62, which
            // later clicks use.
            host.Run(new[] { "scene click 80 60", "set Position = 80, 4, 62", "set Tilting = 5", "set Left Indent = 3", "set Left Surrounding = 6", "set Curve Strength = 0.8", "set Control Type = 1" });
            ERMarkerExt m = road.markersExt[1];
            Assert.Equal(new Vector3(80, 4, 62), m.position);
            Assert.Equal((5f, 3f, 6f, 0.8f, 1), (m.rotation, m.leftIndent, m.leftSurrounding, m.splineStrength, m.controlType));
            // A 5 degree tilt lifts one edge by half the 5 m width times sin 5°, about 0.218, so
            // the top is near 4.218.
            Assert.Equal(4f + 2.5f * Mathf.Sin(5f * Mathf.Deg2Rad), MeshOf(road).bounds.max.y, 2);

            // a second road joined at the first one's end, split again at that marker
            host.Run(new[] { "tab 1", "click Add New Object", "scene shift-click 150 160", "scene shift-click 170 190",
                "scene click 130 140", "scene shift-click 150 160", "click Join Selected Roads" });
            // Joining appends the second road's two markers to the first: 4 + 2 = 6.
            Assert.Equal(new[] { road }, scr.gameObject.GetComponentsInChildren<ERModularRoad>());
            Assert.Equal(6, road.markersExt.Count);
            // Splitting at marker 3 leaves 4 markers on the first road and gives the rest, from
            // that shared marker on, 3.
            host.Run(new[] { "scene click 130 140", "click Split Road at Selected Marker" });
            Assert.Equal(new[] { 4, 3 }, scr.gameObject.GetComponentsInChildren<ERModularRoad>().Select(r => r.markersExt.Count));
            Assert.All(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), r => Assert.Equal(r.gameObject.name, r.roadName));

            // a split refused at the road's start leaves no click behind; an I connector at marker 1: the road ends there, the rest starts there
            host.Run(new[] { "scene click 50 50", "click Split Road at Selected Marker", "scene click 80 62", "click Insert I Connector" });
            ERCrossingPrefabs connector = Assert.Single(scr.gameObject.GetComponentsInChildren<ERCrossingPrefabs>());
            Assert.Same(connector, road.endPrefabScript);
            Assert.Equal(2, road.markersExt.Count);
            Assert.Contains(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), r => r.startPrefabScript == connector && r.markersExt[0].position == connector.transform.position);

            // Align XZ - Snap to Terrain with the two ends selected (last first): the raised middle marker goes onto the line between them, on the terrain
            host.Run(new[] { "tab 1", "click Add New Object", "scene shift-click 20 130", "scene shift-click 40 140", "scene shift-click 60 130",
                "scene click 40 140", "set Position = 40, 3, 140", "scene click 60 130", "scene shift-click 20 130", "click Align XZ - Snap to Terrain" });
            // The road added last is the last child here.
            ERModularRoad aligned = scr.gameObject.GetComponentsInChildren<ERModularRoad>().Last();
            // Both selected ends lie at z 130 on flat terrain, so the middle marker moves from
            // (40, 3, 140) to (40, 0, 130).
            Assert.Equal(new Vector3(40, 0, 130), aligned.markersExt[1].position);
            Assert.Equal(0f, MeshOf(aligned).bounds.size.y, 3);
        }
    
        // a road built right after another: a click on the other road's end goes to no handle (the handle was at the last
        // road's marker in the layout), so the end stays selected for the shift-click on the new road's start
        [Fact]
        public void TwoRoadsBuiltOneAfterTheOtherAreJoined()
        {
            Host host = RoadHost(out ERModularBase scr);
            host.Run(new[] { "tab 1", "click Add New Object", "scene shift-click 150 160", "scene shift-click 170 190", "tab 0",
                "scene click 130 140", "scene click 130 140", "scene shift-click 150 160", "click Join Selected Roads" });
            // The second road's two markers join the first road's four, giving 6.
            Assert.Equal(6, Assert.Single(scr.gameObject.GetComponentsInChildren<ERModularRoad>()).markersExt.Count);
        }

        // a road end at a connector sits on the connector, so a scene click picks the connector: the end marker is set as the selection here
        [Fact]
        public void ConnectedRoadEndUndoesSelectsAndDeletesItsConnection()
        {
            string[] endMarker = { "select Road Network", "tab 0", "scene click 112 100", "scene click 112 100" };
            // Each button gets a new host, because both change the connection.
            foreach (string button in new[] { "Undo Connection", "Delete Connected Object" })
            {
                Host host = NetworkTests.NewHost();
                // Dragging the end marker from 80 to 112 attaches the road's end to the crossing
                // placed at 120.
                host.Run(new[] { "terrain 200 200 0", "menu GameObject/3D Object/EasyRoads3D/New Road Network", "select Road Network",
                    "tab 1", "click Add New Object", "scene shift-click 20 100", "scene shift-click 50 100", "scene shift-click 80 100",
                    "tab 2", "click Instantiate New Connection Prefab", "click X Crossing", "scene shift-click 120 100",
                    "scene click 80 100", "scene click 80 100", "scene drag 80 100 112 100" });
                ERModularRoad road = Object.FindObjectOfType<ERModularRoad>();
                ERCrossingPrefabs crossing = road.endPrefabScript;

                if (button == "Undo Connection")
                {
                    // Append returns a new sequence, so endMarker is unchanged for the next Run.
                    host.Run(endMarker.Append("click Select Connected Object"));
                    Assert.Equal(crossing.gameObject, Selection.activeGameObject);
                }

                host.Run(endMarker.Append("click " + button));
                Assert.Null(road.endPrefabScript);
                // Undo Connection detaches the road and keeps the crossing; Delete Connected
                // Object destroys it, and Unity's equality then compares a destroyed object as
                // equal to null.
                Assert.Equal(button == "Undo Connection", crossing != null);
            }
        }
    }
}
