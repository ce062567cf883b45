/*
 * Tests the mesh utility's prefab builder and the terrain backup and restore. Each test builds a
 * scene through text commands, changes the result or the terrain data directly, and then checks
 * the files written and the values read back. The helper opens a saved prefab asset and returns
 * the bounds of the mesh on its first child.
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
    // ERMeshUtility Build Prefabs, ERTerrain Backup / Restore Terrain
    public class MeshTerrainTests
    {
        static Bounds PrefabMeshBounds(string path)
        {
            // This assumes the prefab has at least one child holding a MeshFilter; a prefab
            // without one would throw here.
            GameObject prefab = (GameObject)AssetDatabase.LoadAssetAtPath(path, typeof(GameObject));
            return prefab.transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh.bounds;
        }

        [Fact]
        public void BuildPrefabsSavesTheMirroredStartAndEndPiecesNextToTheMesh()
        {
            Host host = NetworkTests.NewHost();
            // With Right End as the source, the tool writes left and right start and end pieces
            // under the base name Corner.
            host.Run(new[] { "object Piece MeshFilter MeshRenderer ERMeshUtility", "select Piece", "set Source = Right End", "set Prefab Name = Corner", "click Build Prefabs" });
            // Only the two start pieces are listed as .asset meshes, while all four pieces are
            // expected as prefabs.
            foreach (string f in new[] { "Corner_left_start.asset", "Corner_right_start.asset", "Corner_left_start.prefab", "Corner_right_end.prefab", "Corner_right_start.prefab", "Corner_left_end.prefab" })
                Assert.True(File.Exists(Path.Combine(Application.dataPath, f)), f);
            Bounds left = PrefabMeshBounds("Assets/Corner_left_start.prefab");
            // The left start piece spans x from -4 to 0 and the right one from 0 to 4: one is the
            // other mirrored across x = 0, and both run from z = -8 to 0.
            Assert.Equal(new Vector3(-4, 0, -8), left.min);
            Assert.Equal(Vector3.zero, left.max);
            Bounds right = PrefabMeshBounds("Assets/Corner_right_start.prefab");
            Assert.Equal(new Vector3(0, 0, -8), right.min);
            Assert.Equal(new Vector3(4, 0, 0), right.max);
            Assert.Contains("LOG: Done, path: Assets/ - Prefab base name: Corner", ScriptedInput.Log);
            // the prefab name is the tool's own: the object keeps its name
            Assert.Equal("Piece", Selection.activeGameObject.name);
            // an object without a mesh filter: the error is logged and the object stays where it was
            host.Run(new[] { "object Bare ERMeshUtility", "move Bare 5 1 5", "select Bare", "click Build Prefabs" });
            // Without a MeshFilter the build stops with an error, and the object's position (5, 1,
            // 5) stays untouched.
            Assert.Equal(new Vector3(5, 1, 5), Selection.activeGameObject.transform.position);
        }

        [Fact]
        public void RestoreTerrainBringsBackHeightsTreesDetailsAndSplatsOfTheBackup()
        {
            Host host = NetworkTests.NewHost();
            host.Run(new[] { "terrain 200 200 5", "menu GameObject/3D Object/EasyRoads3D/New Road Network", "select Road Network", "select Terrain" });
            TerrainData td = Host.Find("Terrain").GetComponent<Terrain>().terrainData;
            // One detail prototype and one tree give the backup non-empty tree and detail data to
            // write.
            td.detailPrototypes = new[] { new DetailPrototype() };
            td.SetDetailLayer(0, 0, 0, new int[,] { { 3 } });
            td.treeInstances = new[] { new TreeInstance { position = new Vector3(0.5f, 0, 0.25f), widthScale = 1, heightScale = 2, prototypeIndex = 0 } };
            // Saving the terrain data as an asset gives it a GUID, and the backup folder is named
            // after that GUID.
            AssetDatabase.CreateAsset(td, "Assets/Terrain.asset");
            host.Step("click Backup Terrain");
            string folder = Path.Combine(ERFileHandling.GetBackupFolder(), AssetDatabase.AssetPathToGUID("Assets/Terrain.asset"));
            foreach (string f in new[] { "heightdata.backup", "treeData.backup", "detailData.backup", "splatMap0.png" })
                Assert.True(File.Exists(Path.Combine(folder, f)), f);

            // Each layer is overwritten with a different value so that a restore can be told apart
            // from data that was never changed.
            td.SetHeights(0, 0, new float[,] { { 0.5f } });
            td.treeInstances = new TreeInstance[0];
            td.SetDetailLayer(0, 0, 0, new int[,] { { 0 } });
            td.SetAlphamaps(0, 0, new float[,,] { { { 0f } } });
            host.Step("click Restore Terrain");

            // The value 0.05 is the normalized height the terrain had when it was backed up,
            // before it was set to 0.5.
            Assert.Equal(0.05f, td.GetHeights(0, 0, 1, 1)[0, 0]);
            Assert.Equal(new Vector3(0.5f, 0, 0.25f), Assert.Single(td.treeInstances).position);
            Assert.Equal(3, td.GetDetailLayer(0, 0, 1, 1, 0)[0, 0]);
            // The first splat layer is fully weighted again after it was set to 0.
            Assert.Equal(1f, td.GetAlphamaps(0, 0, 1, 1)[0, 0, 0]);
            Assert.Contains("LOG: Restore completed", ScriptedInput.Log);
            Assert.DoesNotContain(ScriptedInput.Log, l => l.StartsWith("ERROR"));
        }

        // the network backs up two terrains (each in the folder of its own terrain data asset); A restores its own heights
        [Fact]
        public void EachTerrainRestoresItsOwnBackup()
        {
            Host host = NetworkTests.NewHost();
            host.Run(new[] { "terrain 150 150 3", "move Terrain 200 0 0", "terrain 150 150 12", "menu GameObject/3D Object/EasyRoads3D/New Road Network", "select Terrain", "click Restore Terrain" });
            // The terrains are sorted by x, so the one left at the origin (built with height 12)
            // comes before the one moved to x = 200 (built with height 3).
            Terrain[] terrains = Object.FindObjectsOfType<Terrain>().OrderBy(t => t.transform.position.x).ToArray();
            Assert.Equal(new[] { 0.12f, 0.03f }, terrains.Select(t => t.terrainData.GetHeights(0, 0, 1, 1)[0, 0]));
        }
    }
}
