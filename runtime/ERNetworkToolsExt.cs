using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // Connection prefab helpers.
    public static class ERNetworkToolsExt
    {
        // Of the named prefabs (type 0: "dynamic prefabs", 1: "custom prefabs") those with a connection whose
        // road shape fits the road (same shape match count, or either is 0); returns their names.
        public static string[] GetMatchingPrefabs(ERModularRoad road, string[] names, ref ERCrossingPrefabs[] prefabs, int type)
        {
            List<string> resultNames = new List<string>();
            List<ERCrossingPrefabs> result = new List<ERCrossingPrefabs>();
            string folder = type == 0 ? "dynamic prefabs" : "custom prefabs";
            if (names != null)
            {
                foreach (string n in names)
                {
                    GameObject go = Resources.Load(folder + "/" + n) as GameObject;
                    if (go == null) continue;
                    ERCrossingPrefabs p = go.GetComponent<ERCrossingPrefabs>();
                    if (p == null) continue;
                    bool match = road == null || p.crossingElements.Count == 0;
                    foreach (ERCrossingElement el in p.crossingElements)
                    {
                        if (road == null || el.roadShapeMatchCount == 0 || road.roadShapeMatchCount == 0 || el.roadShapeMatchCount == road.roadShapeMatchCount)
                        {
                            match = true;
                            break;
                        }
                    }
                    if (!match) continue;
                    resultNames.Add(n);
                    result.Add(p);
                }
            }
            prefabs = result.ToArray();
            return resultNames.ToArray();
        }

        // Ties the road end at marker to the prefab's connection element: the element takes the road, its
        // marker and its road type / shape match count.
        public static void OCOQQDQCCO(ERCrossingPrefabs prefab, ERModularRoad road, int marker, int element)
        {
            if (prefab == null || road == null || element < 0 || element >= prefab.crossingElements.Count) return;
            ERCrossingElement el = prefab.crossingElements[element];
            el.connectedRoad = road;
            el.connectedRoadGO = road.gameObject;
            el.connectedMarker = marker;
            el.roadType = road.roadType;
            if (road.roadShapeMatchCount != 0) el.roadShapeMatchCount = road.roadShapeMatchCount;
            // an I connector takes its roads from its two connections
            ERIConnector ic = prefab.GetComponent<ERIConnector>();
            if (ic != null && element == 0) ic.road1 = road;
            if (ic != null && element == 1) ic.road2 = road;
        }
    }
}
