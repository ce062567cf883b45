using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // Side object instance helpers.
    public static class ERSideObjectUtility
    {
        // Clears the rotation lock of every side object entry.
        public static void UnlockSORotation(List<ERSORoadExt> soDataExt)
        {
            if (soDataExt == null) return;
            foreach (ERSORoadExt e in soDataExt)
            {
                if (e != null) e.lockRandomRotations = false;
            }
        }

        // Links the entry to its side object; reset copies all the side object's settings into it.
        public static void SynchSoData(ERSORoadExt soData, bool reset)
        {
            if (soData == null || soData.sideObject == null) return;
            SideObject so = soData.sideObject;
            soData.id = so.id;
            if (reset)
            {
                bool active = soData.active;
                ERFieldCopy.Copy(so, soData);
                soData.active = active;
                soData.sideObject = so;
                soData.oldXPosition = soData.xPosition;
            }
        }

        // The start offset handle of the marker's side object moved to offsetPos: the start offset becomes the
        // distance along the section from the marker to the point nearest to offsetPos.
        public static void OCCQCOOODC(ERModularRoad road, ERSOMarkerExt soData, Vector3 offsetPos, Vector3 rot)
        {
            int marker = OQCCQDDOCC(road, soData);
            if (marker < 0) return;
            List<Vector3> pts = ERSideObjectBuilder.OCDQOQDQCQ(road, marker);
            if (pts.Count < 2) return;
            soData.startOffset = Mathf.Max(0f, ODQODCDQOO(pts, offsetPos));
            ERSideObjectBuilder.ODDDQDCQDD(road, marker);
        }

        // The end offset handle moved: the end offset becomes the distance from the point nearest to offsetPos to
        // the end of the section.
        public static void OQQQQQDCQQ(ERModularRoad road, ERSOMarkerExt soData, Vector3 offsetPos)
        {
            int marker = OQCCQDDOCC(road, soData);
            if (marker < 0) return;
            List<Vector3> pts = ERSideObjectBuilder.OCDQOQDQCQ(road, marker);
            if (pts.Count < 2) return;
            soData.endOffset = Mathf.Max(0f, ERSideObjectBuilder.OQDDCQQCOC(pts) - ODQODCDQOO(pts, offsetPos));
            ERSideObjectBuilder.ODDDQDCQDD(road, marker);
        }

        // Indent controller side object: the markers of the road it lies on take the side object's indent and
        // surrounding, so the terrain follows it.
        public static void OQOQCODOOC(ERModularBase scr, SideObject so, GameObject go)
        {
            if (so == null || go == null || go.transform.parent == null) return;
            ERModularRoad road = go.transform.parent.GetComponent<ERModularRoad>();
            if (road == null) return;
            foreach (ERMarkerExt m in road.markersExt)
            {
                if (ERSideObjectBuilder.OQDQDCCQOQ(m, so) == null) continue;
                m.leftIndent = Mathf.Max(m.leftIndent, so.markerIndent);
                m.rightIndent = Mathf.Max(m.rightIndent, so.markerIndent);
                m.leftSurrounding = Mathf.Max(m.leftSurrounding, so.markerSurrounding);
                m.rightSurrounding = Mathf.Max(m.rightSurrounding, so.markerSurrounding);
            }
        }

        // index of the marker that holds the data
        static int OQCCQDDOCC(ERModularRoad road, ERSOMarkerExt soData)
        {
            if (road == null || soData == null) return -1;
            for (int i = 0; i < road.markersExt.Count; i++)
            {
                if (road.markersExt[i] != null && road.markersExt[i].soData.Contains(soData)) return i;
            }
            return -1;
        }

        // distance along the polyline (XZ) of the point nearest to p
        static float ODQODCDQOO(List<Vector3> pts, Vector3 p)
        {
            float bestD = float.MaxValue, bestS = 0f, acc = 0f;
            for (int i = 0; i < pts.Count - 1; i++)
            {
                Vector3 a = new Vector3(pts[i].x, 0f, pts[i].z);
                Vector3 b = new Vector3(pts[i + 1].x, 0f, pts[i + 1].z);
                Vector3 q = new Vector3(p.x, 0f, p.z);
                Vector3 ab = b - a;
                float l = ab.magnitude;
                float t = l > 0f ? Mathf.Clamp01(Vector3.Dot(q - a, ab) / (l * l)) : 0f;
                float d = Vector3.Distance(q, a + ab * t);
                if (d < bestD)
                {
                    bestD = d;
                    bestS = acc + l * t;
                }
                acc += l;
            }
            return bestS;
        }
    }
}
