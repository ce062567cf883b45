/*
 * Draws small scene-view spheres for every spline sample of an ERModularRoad: red for left, green
 * for centre and magenta for right. The loop count comes from soSplinePoints, so the left and
 * right lists need at least as many entries. Positions are used directly, with no TransformPoint.
 */
using UnityEngine;
using UnityEditor;

using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor{
    public class ERModularRoadGUICore : MonoBehaviour {
    
        
        public static void DrawHandles(ERModularRoad scr, ERModularBase baseScript) {
            for (int t = 0; t < scr.soSplinePoints.Count; t++) {

                Handles.color = Color.red;
                Handles.SphereCap(0, scr.soSplinePointsLeft[t], Quaternion.identity, 0.1f);
                Handles.color = Color.green;
                Handles.SphereCap(0, scr.soSplinePoints[t], Quaternion.identity, 0.1f);
                Handles.color = Color.magenta;
                Handles.SphereCap(0, scr.soSplinePointsRight[t], Quaternion.identity, 0.1f);
            }

            
        }

    }

}
