using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // Road marker helpers: indent alignment and road duplication.
    public static class ERRoadDuplicator
    {
        // An indent controller side object is active at the marker: the indent on its side (left for a negative
        // sideways distance, right otherwise) follows the side object.
        public static void SetMarkerIndentAlignment(ERMarkerExt marker, ERModularRoad road)
        {
            if (marker == null) return;
            foreach (ERSOMarkerExt d in marker.soData)
            {
                if (d == null || !d.active || d.sideObject == null || !d.sideObject.indentController) continue;
                if (d.sidewaysDistance < 0f) marker.leftIndentAlignment = 1;
                else marker.rightIndentAlignment = 1;
            }
        }

        // Copy of the road (same parent, own markers and side object data, no end connections); returns the
        // copy, rebuilt.
        public static ERModularRoad DuplicateObject(ERModularRoad road)
        {
            if (road == null) return null;
            GameObject copy = (GameObject)Object.Instantiate(road.gameObject);
            copy.name = road.gameObject.name;
            if (road.transform.parent != null) copy.transform.SetParent(road.transform.parent, true);
            ERModularRoad r = copy.GetComponent<ERModularRoad>();
            List<GameObject> dead = new List<GameObject>();
            foreach (Transform child in copy.transform)
            {
                if (child.GetComponent<ERSideObjectInstance>() != null) dead.Add(child.gameObject);
            }
            foreach (GameObject go in dead) Object.DestroyImmediate(go);
            List<ERMarkerExt> markers = new List<ERMarkerExt>();
            foreach (ERMarkerExt m in road.markersExt)
            {
                if (m == null) continue;
                ERMarkerExt n = (ERMarkerExt)Object.Instantiate(m);
                n.soData = new List<ERSOMarkerExt>();
                foreach (ERSOMarkerExt d in m.soData) n.soData.Add(d != null ? (ERSOMarkerExt)Object.Instantiate(d) : null);
                markers.Add(n);
            }
            r.markersExt = markers;
            List<ERSORoadExt> so = new List<ERSORoadExt>();
            foreach (ERSORoadExt e in road.soDataExt) so.Add(e != null ? (ERSORoadExt)Object.Instantiate(e) : null);
            r.soDataExt = so;
            r.startPrefabScript = null;
            r.endPrefabScript = null;
            r.startConnectionSegment = -1;
            r.endConnectionSegment = -1;
            r.UpdateRoad(false, false);
            if (r.baseScript != null) ERSideObjectBuilder.ODQDCQQCDD(r.baseScript, r, false);
            return r;
        }
    }
}
