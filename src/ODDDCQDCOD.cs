/*
 * Draws editor-only debug markers for a modular road in the Scene view: spheres at each section's
 * start and end, the shared ERDebug side handles, the spline points, numbered debug vectors and
 * three exit end points. Everything is drawn immediately through Handles, so it must run during
 * scene GUI drawing, and it keeps no state between calls.
 */
namespace EasyRoads3Dv3Editor {
    using UnityEngine;
	using UnityEditor;
    using EasyRoads3Dv3;
    public class ODDDCQDCOD : MonoBehaviour {

        public static void DrawHandles(ERModularRoad scr, ERModularBase baseScript) {

            for(int i = 0; i < scr.soSectionList1.Count; i++) {
                Handles.color = Color.red;
                Handles.SphereCap(0, scr.soSectionList1[i].startPosition, Quaternion.identity, 2f);
                Handles.color = Color.blue;
                Handles.SphereCap(0, scr.soSectionList1[i].endPosition, Quaternion.identity, 2f);
            }

            // The loop runs to the count of leftTHandles but also indexes rightTHandles, so
            // rightTHandles must hold at least as many points as leftTHandles.
            for(int i = 0; i < ERDebug.leftTHandles.Count; i++) {
                Handles.color = Color.green;
                Handles.SphereCap(0, ERDebug.leftTHandles[i], Quaternion.identity, 1f);
                Handles.color = Color.yellow;
                Handles.SphereCap(0, ERDebug.rightTHandles[i], Quaternion.identity, 1f);
            }

            for(int i = 0; i < scr.soSplinePoints.Count; i++) {
                Handles.color = Color.red;
                Handles.color = Color.green;
                Handles.SphereCap(0, scr.soSplinePoints[i], Quaternion.identity, 0.2f);
                Handles.color = Color.magenta;
            }

            float c;
            for(int i = 0; i < scr.debugVecs.Count; i++) {
                c = i * (1f / (scr.debugVecs.Count * 1f));
                Handles.color = new Color(c, c, c, 1f);
                Handles.color = Color.black;
                // Each debug vector gets a gray shade from debugFloats at the same index when one
                // exists, otherwise black; a value of 0.5 gives mid gray.
                if(scr.debugFloats.Count > i) Handles.color = new Color(scr.debugFloats[i], scr.debugFloats[i], scr.debugFloats[i], 1);
                Handles.SphereCap(0, scr.debugVecs[i], Quaternion.identity, 0.15f);
                Handles.Label(scr.debugVecs[i], i.ToString());
            }

            Handles.color = Color.red;
            Handles.SphereCap(0, scr.exitExtrudeEnd, Quaternion.identity, 0.25f);
            Handles.SphereCap(0, scr.exitFixedEnd, Quaternion.identity, 0.25f);
            Handles.SphereCap(0, scr.exitSplitEnd, Quaternion.identity, 0.25f);

        }
    }
}
