using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // Locates the tool's asset folder (the folder holding its Resources) and lists its assets.
    public static class EROperations
    {
        // Tool asset folder below the project's asset folder (the folder the editor code reads by path),
        // relative to the current directory, ending with "/".
        // Its Resources folder is a Resources root (searched first), so assets written there load by name.
        public static string OOCCCDDCQO
        {
            get
            {
                string dir = Path.Combine(Application.dataPath, "EasyRoads3D").Replace("\\", "/");
                string res = dir + "/Resources";
                if (!Resources.Root.Contains(res)) Resources.Root.Insert(0, res);
                return Path.GetRelativePath(Directory.GetCurrentDirectory(), dir).Replace("\\", "/") + "/";
            }
        }

        // Called with the calling editor's script asset: makes sure the tool folder's Resources root is registered.
        public static void OQQDQCCDCC(Object script)
        {
            _ = OOCCCDDCQO;
        }

        // Names of the road materials (Resources/Materials/roads).
        public static void OCOQODQOCD(ref string[] roadMaterials)
        {
            roadMaterials = OQDDQQCQDC("Materials/roads");
        }

        // Names of the connection materials (Resources/Materials/crossings).
        public static void OQDCQDQOCD(ref string[] connectionMaterials)
        {
            connectionMaterials = OQDDQQCQDC("Materials/crossings");
        }

        // Names and prefab scripts of the prefabs in a Resources folder ("dynamic prefabs", "custom prefabs").
        public static void OODCCDCQQQ(string folder, ref string[] names, ref ERCrossingPrefabs[] prefabs)
        {
            List<string> nameList = new List<string>();
            List<ERCrossingPrefabs> list = new List<ERCrossingPrefabs>();
            foreach (string n in OQDDQQCQDC(folder))
            {
                GameObject go = Resources.Load(folder + "/" + n) as GameObject;
                if (go == null) continue;
                ERCrossingPrefabs p = go.GetComponent<ERCrossingPrefabs>();
                if (p == null) continue;
                nameList.Add(n);
                list.Add(p);
            }
            names = nameList.ToArray();
            prefabs = list.ToArray();
        }

        // Asset names (file names without extension) in a folder of the Resources roots, sorted, no repeats.
        public static string[] OQDDQQCQDC(string sub)
        {
            List<string> result = new List<string>();
            foreach (string root in Resources.Root)
            {
                string dir = Path.Combine(root, sub);
                if (!Directory.Exists(dir)) continue;
                foreach (string f in Directory.GetFiles(dir))
                {
                    if (f.EndsWith(".meta")) continue;
                    string n = Path.GetFileNameWithoutExtension(f);
                    if (!result.Contains(n)) result.Add(n);
                }
            }
            result.Sort(System.StringComparer.Ordinal);
            return result.ToArray();
        }
    }
}
