using UnityEngine;

namespace EasyRoads3Dv3
{
    // Connection prefab road type checks.
    public static class ERConnectionUtility
    {
        // Connects element el of the prefab to the other road at marker.
        public static void OODDDCCDQQ(ERModularBase scr, ERCrossingPrefabs prefab, int el, ERModularRoad otherRoad, int marker)
        {
        }

        // Connects element el of the prefab to the other road, swapping in the alternative prefab.
        public static void ODCCQOQQCD(ERModularBase scr, ERCrossingPrefabs prefab, int el, ERModularRoad otherRoad, ERCrossingPrefabs alt, int marker)
        {
        }

        // True when a connected road's road type changed the prefab's elements (which are then rebuilt).
        public static bool CheckRoadTypeChanges(ERModularBase scr, ERCrossingPrefabs prefab, bool rebuild, bool refresh)
        {
            if (prefab == null) return false;
            bool changed = false;
            for (int i = 0; i < prefab.crossingElements.Count; i++)
            {
                ERCrossingElement el = prefab.crossingElements[i];
                ERModularRoad road = el.connectedRoad;
                if (road == null) continue;
                if (el.roadType != road.roadType || (road.roadShapeMatchCount != 0 && el.roadShapeMatchCount != road.roadShapeMatchCount))
                {
                    ERNetworkToolsExt.OCOQQDQCCO(prefab, road, el.connectedMarker, i);
                    changed = true;
                }
            }
            if (changed && (rebuild || refresh)) prefab.UpdateObject(true);
            return changed;
        }
    }
}
