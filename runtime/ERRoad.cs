using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // Read access to a road's spline.
    public class ERRoad
    {
        public ERModularRoad road;

        public ERRoad(ERModularRoad road)
        {
            this.road = road;
        }

        // Point at distance along the road's spline points (clamped to the road); nextMarker gets the index of
        // the first marker after that point.
        public Vector3 GetPosition(float distance, ref int nextMarker)
        {
            List<Vector3> pts = road != null ? road.soSplinePoints : null;
            if (pts == null || pts.Count == 0) return road != null && road.markersExt.Count > 0 ? road.markersExt[0].position : Vector3.zero;
            if (distance < 0f) distance = 0f;
            int seg = pts.Count - 2;
            Vector3 result = pts[pts.Count - 1];
            for (int i = 0; i < pts.Count - 1; i++)
            {
                float l = Vector3.Distance(pts[i], pts[i + 1]);
                if (distance <= l)
                {
                    result = l > 0f ? Vector3.Lerp(pts[i], pts[i + 1], distance / l) : pts[i];
                    seg = i;
                    break;
                }
                distance -= l;
            }
            nextMarker = road.markersExt.Count - 1;
            for (int m = 0; m < road.markersExt.Count; m++)
            {
                if (road.markersExt[m].startSplinePoint > seg)
                {
                    nextMarker = m;
                    break;
                }
            }
            return result;
        }
    }
}
