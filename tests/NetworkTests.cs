using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using EasyRoads3Dv3;
using EasyRoads3Dv3Editor;
using Example;
using UnityEditor;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // New road network, network inspector
    public class NetworkTests
    {
        const string Menu = "GameObject/3D Object/EasyRoads3D/New Road Network";

        // the repo's root, from this file's path, and a job script of example/scripts
        public static string Repo([CallerFilePath] string file = "") { return Path.GetDirectoryName(Path.GetDirectoryName(file)); }
        public static string[] Script(string name) { return File.ReadAllLines(Path.Combine(Repo(), "example", "scripts", name)); }

        // a host on an empty project folder (the Resources folders of earlier projects are not its)
        static readonly string[] PackageRoots = Resources.Root.ToArray();
        public static Host NewHost()
        {
            string[] package = PackageRoots;
            Application.dataPath = System.IO.Directory.CreateTempSubdirectory("roads").FullName;
            Resources.Root.Clear();
            Resources.Root.AddRange(package);
            return new Host();
        }

        [Fact]
        public void NewRoadNetworkMenuCreatesTheNetworkAndSelectsIt()
        {
            Host host = NewHost();
            host.RunMenu(Menu);
            GameObject network = Selection.activeGameObject;
            Assert.Equal("Road Network", network.name);
            Assert.NotNull(network.GetComponent<ERModularBase>());
            Assert.NotNull(network.transform.Find("Road Objects"));
            Assert.NotNull(network.transform.Find("Connection Objects"));
        }

        [Fact]
        public void ASecondNetworkIsRefused()
        {
            Host host = NewHost();
            host.RunMenu(Menu);
            host.RunMenu(Menu);
            Assert.Single(Object.FindObjectsOfType<ERModularBase>());
        }

        [Fact]
        public void WithoutTheNetworkResourceAnErrorDialogShows()
        {
            Host host = NewHost();
            string[] roots = Resources.Root.ToArray();
            Resources.Root.Clear();
            try
            {
                host.RunMenu(Menu);
            }
            finally
            {
                Resources.Root.AddRange(roots);
            }
            Assert.Empty(Object.FindObjectsOfType<ERModularBase>());
            Assert.Contains(ScriptedInput.Log, l => l.StartsWith("DIALOG: EasyRoads3Dv3 Error: The road network prefab does not exist."));
        }

        // each tab shows the network: its road types, the connection prefabs, the build options, the scene settings,
        // its side objects, its info, and (tab 0) the selected connection
        [Fact]
        public void NetworkInspectorRunsEveryTab()
        {
            Host host = NewHost();
            host.Run(new[] { "terrain 100 100 0", "menu " + Menu, "select Road Network" });
            ERModularBase scr = Assert.IsType<OCODQODCOO>(host.Inspector).scr;
            host.Run(new[] { "tab 1", "set Type = Road Type 1" });
            Assert.Equal(1, scr.selectedNewRoadType);
            // (a click beside it ends placing, as the user does: else the chosen prefab stays chosen, in the next test too)
            host.Run(new[] { "tab 2", "click X Crossing", "scene shift-click 50 50", "scene click 90 90", "scene click 50 50" });
            ERCrossingPrefabs crossing = Assert.Single(scr.gameObject.GetComponentsInChildren<ERCrossingPrefabs>());
            host.Run(new[] { "tab 3", "click Update Heightmap" });
            Assert.False(scr.doHeightmap);
            host.Run(new[] { "tab 4", "click Scene Settings", "set Min Indent = 3" });
            Assert.Equal(3f, scr.minIndent);
            host.Run(new[] { "tab 5", "click Create New Side Object" });
            Assert.Single(scr.QOQDQOOQDDQOOQ);
            host.Run(new[] { "tab 6", "click Show Notifications" });
            Assert.False(scr.showNotifications);
            host.Run(new[] { "tab 0", "set Position = 60, 0, 50" });
            Assert.Equal(new Vector3(60, 0, 50), crossing.transform.position);
            // Delete asks once whether to destroy the network; L with no local grid, and after the active one is deleted, does nothing
            host.Run(new[] { "answer 1", "key Delete 50 50", "key L 50 50", "tab 4", "click Grid Control", "click Add Local Grid", "key L 50 50",
                "click Delete Selected Local Grid", "key L 50 50" });
            Assert.Single(ScriptedInput.Log, l => l.StartsWith("DIALOG: Destroy Road Network"));
            Assert.False(scr.localGridActive);
        }
    }
}
