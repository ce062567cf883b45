using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // Road operations: rotations, connecting road ends to connection prefabs, join and split.
    public static class ERRoadUtility
    {
        // Euler angles (degrees, 0..360) of a rotation that looks along dir with no roll.
        public static Vector3 GetEulerAngles(Vector3 dir)
        {
            if (dir == Vector3.zero) return Vector3.zero;
            float yaw = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
            float pitch = -Mathf.Atan2(dir.y, Mathf.Sqrt(dir.x * dir.x + dir.z * dir.z)) * Mathf.Rad2Deg;
            if (yaw < 0f) yaw += 360f;
            if (pitch < 0f) pitch += 360f;
            return new Vector3(pitch, yaw, 0f);
        }

        // Connects the road's start (atStart) or end marker to element of the connection prefab: the marker moves
        // to pos and the road and the element reference each other; the road is rebuilt.
        public static void OCQOCCQQOO(ERModularRoad road, Vector3 pos, ERCrossingPrefabs prefab, int element, bool atStart, bool newRoad, bool flag)
        {
            if (road == null || prefab == null || road.markersExt.Count == 0) return;
            int marker = atStart ? 0 : road.markersExt.Count - 1;
            road.markersExt[marker].position = pos;
            if (atStart)
            {
                road.startPrefabScript = prefab;
                road.startConnectionSegment = element;
            }
            else
            {
                road.endPrefabScript = prefab;
                road.endConnectionSegment = element;
            }
            ERNetworkToolsExt.OCOQQDQCCO(prefab, road, marker, element);
            road.nodeWithinRange = -1;
            road.UpdateRoad(false, false);
        }

        // Detaches the road start from its connection prefab (U + shift at the first marker).
        public static void UndoStartConnection(ERModularBase scr, ERModularRoad road, int nextMarker, int marker, int selected)
        {
            if (road == null || road.startPrefabScript == null) return;
            OQCQDOCOQO(road.startPrefabScript, road, road.startConnectionSegment);
            road.startPrefabScript = null;
            road.startConnectionSegment = -1;
            road.UpdateRoad(false, false);
        }

        // Detaches the road end from its connection prefab (U + shift at the last marker).
        public static void UndoEndConnection(ERModularBase scr, ERModularRoad road, int prevMarker, int marker, int selected)
        {
            if (road == null || road.endPrefabScript == null) return;
            OQCQDOCOQO(road.endPrefabScript, road, road.endConnectionSegment);
            road.endPrefabScript = null;
            road.endConnectionSegment = -1;
            road.UpdateRoad(false, false);
        }

        // Joins the two selected roads at their selected end markers: the second road's markers are appended to
        // the first (both turned so that the joined ends meet); returns the second road's game object, which the
        // caller removes.
        public static GameObject JoinRoads(ref List<SelectedObject> selectedObjects, ref ERModularRoad firstRoad, ref int joinedMarker)
        {
            if (selectedObjects == null || selectedObjects.Count < 2) return null;
            ERModularRoad r1 = selectedObjects[0].roadScr;
            ERModularRoad r2 = selectedObjects[1].roadScr;
            if (r1 == null || r2 == null || r1 == r2) return null;
            int m1 = selectedObjects[0].markers.Count > 0 ? selectedObjects[0].markers[0] : r1.markersExt.Count - 1;
            int m2 = selectedObjects[1].markers.Count > 0 ? selectedObjects[1].markers[0] : 0;
            // r1 must end at the joint, r2 must start there
            if (m1 == 0 && r1.markersExt.Count > 1) OCQDCQOCQD(r1);
            if (m2 != 0 && r2.markersExt.Count > 1) OCQDCQOCQD(r2);
            joinedMarker = r1.markersExt.Count - 1;
            int startIndex = 0;
            if (r2.markersExt.Count > 0 && r1.markersExt.Count > 0 && Vector3.Distance(r2.markersExt[0].position, r1.markersExt[joinedMarker].position) < 0.01f) startIndex = 1;
            for (int i = startIndex; i < r2.markersExt.Count; i++) r1.markersExt.Add(r2.markersExt[i]);
            r2.markersExt.Clear();
            // the far end of the second road keeps its connection
            r1.endPrefabScript = r2.endPrefabScript;
            r1.endConnectionSegment = r2.endConnectionSegment;
            if (r1.endPrefabScript != null) ERNetworkToolsExt.OCOQQDQCCO(r1.endPrefabScript, r1, r1.markersExt.Count - 1, r1.endConnectionSegment);
            r2.endPrefabScript = null;
            r2.startPrefabScript = null;
            r1.UpdateRoad(false, false);
            firstRoad = r1;
            return r2.gameObject;
        }

        // Splits the road at marker; the new road (a copy of the road's object) holds the markers from marker on
        // and takes the end connection; the road keeps the markers up to marker.
        public static ERModularRoad SplitRoad(ERModularRoad road, int marker)
        {
            if (road == null || marker <= 0 || marker >= road.markersExt.Count - 1) return null;
            GameObject copy = (GameObject)Object.Instantiate(road.gameObject);
            // the new part is a road of its own, with a name of its own
            copy.name = road.baseScript != null ? road.baseScript.GetNewRoadName(road.roadType) : road.gameObject.name;
            if (road.transform.parent != null) copy.transform.SetParent(road.transform.parent, true);
            ERModularRoad newRoad = copy.GetComponent<ERModularRoad>();
            newRoad.roadName = copy.name;
            // side object instances are rebuilt, not copied
            List<GameObject> dead = new List<GameObject>();
            foreach (Transform child in copy.transform)
            {
                if (child.GetComponent<ERSideObjectInstance>() != null) dead.Add(child.gameObject);
            }
            foreach (GameObject go in dead) Object.DestroyImmediate(go);

            List<ERMarkerExt> tail = new List<ERMarkerExt>();
            for (int i = marker; i < road.markersExt.Count; i++)
            {
                ERMarkerExt m = i == marker ? (ERMarkerExt)Object.Instantiate(road.markersExt[i]) : road.markersExt[i];
                tail.Add(m);
            }
            road.markersExt.RemoveRange(marker + 1, road.markersExt.Count - marker - 1);
            newRoad.markersExt = tail;
            newRoad.closedTrack = false;
            road.closedTrack = false;

            newRoad.startPrefabScript = null;
            newRoad.startConnectionSegment = -1;
            newRoad.endPrefabScript = road.endPrefabScript;
            newRoad.endConnectionSegment = road.endConnectionSegment;
            if (newRoad.endPrefabScript != null) ERNetworkToolsExt.OCOQQDQCCO(newRoad.endPrefabScript, newRoad, newRoad.markersExt.Count - 1, newRoad.endConnectionSegment);
            road.endPrefabScript = null;
            road.endConnectionSegment = -1;

            road.UpdateRoad(false, false);
            newRoad.UpdateRoad(false, false);
            return newRoad;
        }

        // Mirrors the road's cross-section UVs (u becomes 1 - u).
        public static void ReverseUVs(ref List<float> uvs, ref List<float> uvs2)
        {
            if (uvs != null) for (int i = 0; i < uvs.Count; i++) uvs[i] = 1f - uvs[i];
            if (uvs2 != null) for (int i = 0; i < uvs2.Count; i++) uvs2[i] = 1f - uvs2[i];
        }

        // clears the prefab element that holds the road
        static void OQCQDOCOQO(ERCrossingPrefabs prefab, ERModularRoad road, int element)
        {
            foreach (ERCrossingElement el in prefab.crossingElements)
            {
                if (el.connectedRoad == road)
                {
                    el.connectedRoad = null;
                    el.connectedRoadGO = null;
                    el.connectedMarker = -1;
                }
            }
        }

        // reverses the road's marker order and swaps its end connections
        static void OCQDCQOCQD(ERModularRoad road)
        {
            road.markersExt.Reverse();
            ERCrossingPrefabs p = road.startPrefabScript;
            int s = road.startConnectionSegment;
            road.startPrefabScript = road.endPrefabScript;
            road.startConnectionSegment = road.endConnectionSegment;
            road.endPrefabScript = p;
            road.endConnectionSegment = s;
        }
    }
}
