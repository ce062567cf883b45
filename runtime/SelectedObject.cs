using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // one entry of the network's multi-selection: a road with its selected markers, or a connection prefab
    public class SelectedObject : ScriptableObject
    {
        public ERModularRoad roadScr;
        public ERCrossingPrefabs prefabScr;
        public List<int> markers = new List<int>();

        public static SelectedObject CreateInstance(ERModularRoad road, ERCrossingPrefabs prefab, int marker)
        {
            SelectedObject obj = ScriptableObject.CreateInstance<SelectedObject>();
            obj.roadScr = road;
            obj.prefabScr = prefab;
            if (road != null) obj.markers.Add(marker);
            return obj;
        }
    }
}
