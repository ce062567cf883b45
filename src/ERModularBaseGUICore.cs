/*
 * Draws scene-view sphere handles that show the stored geometry of an ERRoundabouts object. Every
 * point is kept in the roundabout's local space and goes through TransformPoint, so the markers
 * follow its position, rotation and scale. For each connection it draws the outer points, both
 * sidewalk source lists, the inner points and the indent and surrounding lists, each in its own
 * colour. It then marks the first main left point and, when a segment index is selected, that
 * centre point and two edge points.
 */
using UnityEngine;
using UnityEditor;

using System;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor{
    public class ERModularBaseGUICore : MonoBehaviour {
    
       public static void DrawHandles(ERRoundabouts scr, ERModularBase baseScript) {
            Vector3 vec1;
            // leftOuterInt and rightOuterInt index into mainLeftPoints, so each connection needs
            // both to be valid indices there or the lookup throws.
            for (int t = 0; t < scr.connections.Count; t++) {   //Segments
                Handles.color = Color.magenta;
                // TransformPoint turns the stored local position into world space, which is what
                // Handles expects.
                vec1 = scr.transform.TransformPoint(scr.mainLeftPoints[scr.connections[t].leftOuterInt]);
                Handles.SphereCap(0, vec1, Quaternion.identity, 0.3f);
                vec1 = scr.transform.TransformPoint(scr.mainLeftPoints[scr.connections[t].rightOuterInt]);
                Handles.SphereCap(0, vec1, Quaternion.identity, 0.3f);
                Handles.color = Color.gray;
                // Gray marks the left sidewalk sources and black the right ones, so the two sides
                // can be told apart.
                for (int i = 0; i < scr.connections[t].leftSidewalkSourceVecs.Count; i++) {
                    vec1 = scr.transform.TransformPoint(scr.connections[t].leftSidewalkSourceVecs[i]);
                    Handles.SphereCap(0, vec1, Quaternion.identity, 0.3f);
                }
                Handles.color = Color.black;
                for (int i = 0; i < scr.connections[t].rightSidewalkSourceVecs.Count; i++) {
                    vec1 = scr.transform.TransformPoint(scr.connections[t].rightSidewalkSourceVecs[i]);
                    Handles.SphereCap(0, vec1, Quaternion.identity, 0.3f);
                }
                Handles.color = Color.magenta;
                // Inner points keep size 0.3, while the indent and surrounding lists below use
                // 0.35 to stand out from them.
                for (int i = 0; i < scr.connections[t].innerRoundaboutPoints.Count; i++) {
                    vec1 = scr.transform.TransformPoint(scr.connections[t].innerRoundaboutPoints[i]);
                    Handles.SphereCap(0, vec1, Quaternion.identity, 0.3f);
                }
                for (int i = 0; i < scr.connections[t].rightIndentvecs.Count; i++) {
                    vec1 = scr.transform.TransformPoint(scr.connections[t].rightIndentvecs[i]);
                    Handles.SphereCap(0, vec1, Quaternion.identity, 0.35f);
                }
                // In the indent and surrounding lists, blue always marks the left side and magenta
                // the right.
                Handles.color = Color.blue;
                for (int i = 0; i < scr.connections[t].leftIndentvecs.Count; i++) {
                    vec1 = scr.transform.TransformPoint(scr.connections[t].leftIndentvecs[i]);
                    Handles.SphereCap(0, vec1, Quaternion.identity, 0.35f);
                }
                Handles.color = Color.magenta;
                for (int i = 0; i < scr.connections[t].rightSurroundingvecs.Count; i++) {
                    vec1 = scr.transform.TransformPoint(scr.connections[t].rightSurroundingvecs[i]);
                    Handles.SphereCap(0, vec1, Quaternion.identity, 0.35f);
                }
                Handles.color = Color.blue;
                for (int i = 0; i < scr.connections[t].leftSurroundingvecs.Count; i++) {
                    vec1 = scr.transform.TransformPoint(scr.connections[t].leftSurroundingvecs[i]);
                    Handles.SphereCap(0, vec1, Quaternion.identity, 0.35f);
                }
            }
            Handles.color = Color.white;
            // The first main left point is drawn largest, at 0.5, and needs mainLeftPoints to be
            // non-empty, even when there are no connections.
            vec1 = scr.transform.TransformPoint(scr.mainLeftPoints[0]);
            Handles.SphereCap(0, vec1, scr.transform.rotation, 0.5f);
            // The range check means a newSegmentInt of -1 or one past the end draws no selection
            // marker at all.
            if (scr.newSegmentInt >= 0 && scr.newSegmentInt < scr.mainCenterPoints.Count) {
                Handles.color = Color.green;
                vec1 = scr.transform.TransformPoint(scr.mainCenterPoints[scr.newSegmentInt]);
                Handles.SphereCap(0, vec1, scr.transform.rotation, 0.25f);
                // With two or more edge points, the first takes its colour from leftFlag and the
                // second from rightFlag: green when the flag is true, red otherwise.
                if (scr.edgePoints.Count >= 2){
                    if (scr.leftFlag == true) Handles.color = Color.green;
                    else Handles.color = Color.red;
                    vec1 = scr.transform.TransformPoint(scr.edgePoints[0]);
                    Handles.SphereCap(0, vec1, scr.transform.rotation, 0.35f);
                    if (scr.rightFlag == true) Handles.color = Color.green;
                    else Handles.color = Color.red;
                    vec1 = scr.transform.TransformPoint(scr.edgePoints[1]);
                    Handles.SphereCap(0, vec1, scr.transform.rotation, 0.35f);
                }
                ERCrossingPrefabs crossingPrefabScript = scr.gameObject.GetComponent<ERCrossingPrefabs>();
                for (int i = 0; i < crossingPrefabScript.crossingElements.Count; i++) {
                    Handles.color = Color.magenta;
                }
                
            }
        }

        


    }

}
