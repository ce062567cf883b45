using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // a connection of a prefab that shares its road with another one
    [Serializable]
    public class ERConnectionSibling
    {
        public string name = "";
        public ERRoadTypes roadType;
    }

    // a connection prefab (crossing, roundabout, I connector or custom prefab) placed in the network;
    // crossingElements are its connections, sidewalkControlElements the sidewalk corners between them
    public class ERCrossingPrefabs : MonoBehaviour
    {
        public List<ERCrossingElement> crossingElements = new List<ERCrossingElement>();
        public List<ERSidewalkCorner> sidewalkControlElements = new List<ERSidewalkCorner>();
        public ERCrossings crossingsScript;
        public ERRoundabouts roundaboutScript;
        public GameObject sourcePrefab;
        public List<ERConnectionSibling> siblings = new List<ERConnectionSibling>();

        public bool isERCrossing;
        public bool isIConnector;
        public bool isFlexConnector;
        public bool isRoundabout;
        public bool isCustomPrefab;
        public bool isSceneObject;
        public bool isSnapConnector;
        public string guid = "";
        public bool tCrossing;
        public bool tStraightBending;
        public bool lightmapAdjusted;
        public int prefabId;
        public int nodeWithinRange = -1;
        public int selectedConnection;
        public int selectedRotationConnection = -1;
        public string[] roundAboutTypes = new string[] { "None" };

        public List<Vector3> indentVecs = new List<Vector3>();
        public List<Vector3> surfaceVecs = new List<Vector3>();
        public Vector3[] surfaceMeshVecs = new Vector3[0];
        public List<int> surfaceSurroundingInts = new List<int>();
        public List<int> surfaceInts = new List<int>();
        public Vector3[] meshVecs = new Vector3[0];

        // turns and moves the prefab so that connection index lies at pos and faces dirPos (a point on the road),
        // and attaches the road to that connection
        public void OCDCDQQCQC(Vector3 pos, Vector3 dirPos, int index, ERModularRoad road)
        {
            if (index < 0 || index >= crossingElements.Count) return;
            ERCrossingElement el = crossingElements[index];
            Vector3 local = el.tmpCenterPoint != Vector3.zero ? el.tmpCenterPoint : el.centerPoint;
            Vector3 l = new Vector3(local.x, 0, local.z);
            Vector3 w = new Vector3(dirPos.x - pos.x, 0, dirPos.z - pos.z);
            if (l.sqrMagnitude > 0.000001f && w.sqrMagnitude > 0.000001f)
            {
                float angle = (Mathf.Atan2(w.x, w.z) - Mathf.Atan2(l.x, l.z)) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(0, angle, 0);
            }
            Vector3 offset = transform.TransformPoint(local) - transform.position;
            transform.position = pos - offset;
            el.connectedRoad = road;
            el.connectedRoadGO = road != null ? road.gameObject : null;
        }

        public bool HasConnections()
        {
            foreach (ERCrossingElement el in crossingElements) if (el.connectedRoad != null) return true;
            return false;
        }

        // moves the road end of a connection: its point goes distance further out from the prefab (0 = the default point)
        public void OQCODCOOCO(int index, float distance)
        {
            if (index < 0 || index >= crossingElements.Count) return;
            ERCrossingElement el = crossingElements[index];
            Vector3 dir = new Vector3(el.centerPoint.x, 0, el.centerPoint.z).normalized;
            el.tmpCenterPoint = el.centerPoint + dir * distance;
        }

        // an I connector follows the road end that was dragged: connection index is moved onto the road's
        // first (startOrEnd 0) or last (1) marker
        public void OQOCCQOCDC(int index, int startOrEnd)
        {
            if (index < 0 || index >= crossingElements.Count) return;
            ERModularRoad road = crossingElements[index].connectedRoad;
            if (road == null || road.markersExt.Count == 0) return;
            Vector3 target = startOrEnd == 0 ? road.markersExt[0].position : road.markersExt[road.markersExt.Count - 1].position;
            transform.position += target - GetConnectionPosition(index);
            UpdateObject(true, road);
            ERIConnector ic = GetComponent<ERIConnector>();
            if (ic != null) ic.RefreshConnections(road);
        }

        // world position of a connection
        public Vector3 GetConnectionPosition(int index)
        {
            ERCrossingElement el = crossingElements[index];
            return transform.TransformPoint(el.tmpCenterPoint != Vector3.zero ? el.tmpCenterPoint : el.centerPoint);
        }

        // the prefab moved or changed: rebuild its own geometry and refresh the attached roads
        public void UpdateObject()
        {
            UpdateObject(false, null);
        }

        public void UpdateObject(bool updateRoads)
        {
            UpdateObject(updateRoads, null);
        }

        public void UpdateObject(bool updateRoads, ERModularRoad skipRoad)
        {
            if (crossingsScript == null) crossingsScript = GetComponent<ERCrossings>();
            if (roundaboutScript == null) roundaboutScript = GetComponent<ERRoundabouts>();
            if (crossingsScript != null) crossingsScript.UpdateTerrainSplatmap(false, false);
            if (roundaboutScript != null)
            {
                roundaboutScript.CalcBounds();
                roundaboutScript.OCOCOQDOCO();
            }
            for (int i = 0; i < crossingElements.Count; i++)
            {
                ERCrossingElement el = crossingElements[i];
                if (el.connectedRoad == null || el.connectedRoad == skipRoad) continue;
                ERModularRoad road = el.connectedRoad;
                el.connectedRoadGO = road.gameObject;
                if (road.markersExt.Count == 0) continue;
                int marker = -1;
                if (road.startPrefabScript == this && road.startConnectionSegment == i) marker = 0;
                else if (road.endPrefabScript == this && road.endConnectionSegment == i) marker = road.markersExt.Count - 1;
                else if (el.connectedMarker >= 0 && el.connectedMarker < road.markersExt.Count) marker = el.connectedMarker;
                if (marker < 0) continue;
                el.connectedMarker = marker;
                // the road end follows the connection
                road.markersExt[marker].position = GetConnectionPosition(i);
                if (updateRoads) road.UpdateRoad(false, false);
            }
        }

        // refresh of a custom prefab: clean up connections whose road is gone
        public void OODDQDODQQ(bool refresh)
        {
            foreach (ERCrossingElement el in crossingElements)
            {
                if (el.connectedRoad == null)
                {
                    el.connectedMarker = -1;
                    el.connectedRoadGO = null;
                }
            }
            if (refresh) UpdateObject(true, null);
        }
    }
}
