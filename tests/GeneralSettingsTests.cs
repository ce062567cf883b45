/*
 * Tests the network's general settings tab by driving the editor through text commands on a fresh
 * host and then checking the resulting objects, terrain data and logged dialogs. Some tests run a
 * stored script from the repository root, so relative example and data paths resolve. Others give
 * their commands inline. The KML test also switches the thread culture for one step and restores
 * it afterwards.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using EasyRoads3Dv3;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    // General settings tab
    public class GeneralSettingsTests
    {
        [Fact]
        public void SettingsScriptEditsTheSectionsImportsRoadsAndRestoresTheTerrain()
        {
            // the script's example/data paths resolve from the repo root
            Directory.SetCurrentDirectory(NetworkTests.Repo());
            Host host = NetworkTests.NewHost();
            // The script builds the scene and edits the sections itself; the assertions below only
            // read back what it left behind.
            host.Run(NetworkTests.Script("general-settings.txt"));

            ERModularBase scr = Object.FindObjectOfType<ERModularBase>();
            Assert.Single(scr.localGrids);
            // The last road type's cross-section is expected to end with just two points, 4 m
            // apart, at x = -2 and x = 2.
            Assert.Equal(new[] { -2f, 2f }, scr.roadTypes.Last().roadShape.Select(v => v.x));
            Assert.Equal(3, scr.LODLevels);
            // Texture offsets for side objects live on a separate log prefab loaded from
            // Resources, not on the network object.
            ERSideObjectLog log = ((GameObject)Resources.Load("ERSideObjectsLog")).GetComponent<ERSideObjectLog>();
            Assert.Equal(0.2f, log.textureData.Last().leftOffset, 3);

            // OSM ways of the switched-on classes (not the track; motorways 4 wide: Gravel) over the file's bounds, KML paths over the set coordinates
            Assert.Equal(new[] { "road_0_Ring Road", "road_1_residential", "road_0_", "road_1_" }, scr.transform.Find("Road Objects").Cast<Transform>().Select(t => t.name));
            Bounds main = Host.Find("road_0_Ring Road").GetComponent<MeshFilter>().sharedMesh.bounds;
            Bounds kml = Host.Find("road_0_").GetComponent<MeshFilter>().sharedMesh.bounds;
            // Bounds are rounded to whole metres so small mesh offsets do not break the
            // comparison: the ring road spans 50..150 in x, 98..102 in z, at height 5.
            Assert.Equal(new[] { 50f, 5f, 98f, 150f, 5f, 102f }, new[] { main.min.x, main.min.y, main.min.z, main.max.x, main.max.y, main.max.z }.Select(f => Mathf.Round(f)));
            Assert.Equal(new[] { 20f, 180f }, new[] { kml.min.x, kml.max.x }.Select(f => Mathf.Round(f)));
            Assert.Contains("DIALOG: EasyRoads3Dv3: Remove existing objects?", ScriptedInput.Log);

            TerrainData data = Terrain.activeTerrain.terrainData;
            // Flattening every height to zero makes it visible whether Restore Terrains really
            // brings back the backed-up heights.
            data.SetHeights(0, 0, new float[65, 65]);
            host.Run(new[] { "click Terrain Management", "click Restore Terrains" });
            // The lowest restored height, scaled by the terrain's vertical size, must be back at
            // the original 5 m.
            Assert.Equal(5f, data.GetHeights(0, 0, 65, 65).Cast<float>().Min() * data.size.y, 3);
            // a local grid lost from the scene: the list is cleared and the tab still draws
            scr.localGrids[0] = null;
            host.Step("click Scene Settings");
            // After a redraw with a null entry in the list, the list is expected to be empty, not
            // to throw.
            Assert.Empty(scr.localGrids);
        }

        // the local grid turned to a selected marker's direction; one LOD level; every road type deleted: the tab still draws
        [Fact]
        public void GridRotationFollowsTheMarkerAndTheTabDrawsWithOneLodLevelAndNoRoadTypes()
        {
            Host host = NetworkTests.NewHost();
            host.Run(new[] { "terrain 200 200 5", "menu GameObject/3D Object/EasyRoads3D/New Road Network", "select Road Network", "tab 1", "click Add New Object",
                "scene shift-click 20 100", "scene shift-click 50 130", "scene shift-click 80 160", "scene click 50 130", "scene click 50 130",
                "tab 4", "click Scene Settings", "click Grid Control", "click Add Local Grid", "click Set Local Grid Rotation" });
            ERModularBase scr = Object.FindObjectOfType<ERModularBase>();
            // The selected marker at (50,130) runs on to (80,160): dx = 30 and dz = 30, so the
            // grid turns 45 degrees.
            Assert.Equal(45f, scr.localGrids[0].gridRotation, 2);
            // The final "gui" command forces one more draw with one LOD level and no road types
            // left.
            host.Run(new[] { "click LOD Groups", "click Active", "set LOD Levels = 1", "click Road Types", "click Road Type 1", "click Delete Selected Road Type", "gui" });
            Assert.Equal(1, scr.LODLevels);
            Assert.Empty(scr.roadTypes);
        }

        // KML roads under a comma-decimal locale (coordinates set), and from lon,lat tuples laid out by their extremes
        [Fact]
        public void KmlImportReadsAnyLocaleAndTuplesWithoutAltitudeToTheExtremePoints()
        {
            Directory.SetCurrentDirectory(NetworkTests.Repo());
            string[] open = { "terrain 200 200 5", "menu GameObject/3D Object/EasyRoads3D/New Road Network", "select Road Network", "tab 4", "click Import Road Data" };
            Host host = NetworkTests.NewHost();
            host.Run(open.Concat(new[] { "set Top Latitude = 34.01", "set Bottom Latitude = 34.0", "set Left Longitude = -118.01", "set Right Longitude = -118.0" }));
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The German culture writes decimals with a comma, so this checks that KML parsing
            // does not depend on the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try { host.Run(new[] { "path example/data/roads.kml", "click Open KML File" }); }
            finally { CultureInfo.CurrentCulture = culture; }
            Assert.Equal(2, Object.FindObjectsOfType<ERModularRoad>().Length);

            string kml = Path.Combine(Application.dataPath, "lonlat.kml");
            // Removing the ",0" altitude parts leaves plain lon,lat tuples in a copy of the file,
            // written under the data path.
            File.WriteAllText(kml, File.ReadAllText("example/data/roads.kml").Replace(",0", ""));
            // No latitude or longitude bounds are set here, so the import has to lay the roads out
            // from the extremes of their own points.
            NetworkTests.NewHost().Run(open.Concat(new[] { "path " + kml, "click Open KML File" }));
            Assert.Equal(2, Object.FindObjectsOfType<ERModularRoad>().Length);
        }
    }
}
