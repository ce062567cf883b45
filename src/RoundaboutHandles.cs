/*
 * Walks the geometry stored on an ERRoundabouts component and converts each local-space point to
 * world space through the component's transform, setting a Handles color per group. For every
 * connection it visits the main left points, the two outer points picked by index, and the
 * sidewalk, inner, indent and surrounding lists. Afterwards it visits the first main left point.
 * When newSegmentInt selects a valid center point, it also visits the edge points and the crossing
 * element centers of an ERCrossingPrefabs component on the same GameObject.
 */
using EasyRoads3Dv3Editor;
using UnityEditor;
using UnityEngine;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    public class RoundaboutHandles : MonoBehaviour
    {
        public static void DrawHandles(ERRoundabouts scr, ERModularBase baseScript)
        {
            Vector3 drawVec;
            for (int i = 0; i < scr.connections.Count; i++)
            {
                // A light blue at 0.9 alpha marks the main left points; it is reset on each
                // connection pass.
                Handles.color = new Color(.55f, .7f, .85f, .9f);

                for (int j = 0; j < scr.mainLeftPoints.Count; j++)
                {
                    drawVec = scr.transform.TransformPoint(scr.mainLeftPoints[j]);
                }

                Handles.color = Color.magenta;
                // leftOuterInt and rightOuterInt index into mainLeftPoints, so both must be below
                // its Count or the indexer throws.
                drawVec = scr.transform.TransformPoint(scr.mainLeftPoints[scr.connections[i].leftOuterInt]);
                drawVec = scr.transform.TransformPoint(scr.mainLeftPoints[scr.connections[i].rightOuterInt]);
                // testIndentMiddlePoint is a single shared point, so it is transformed again on
                // every connection pass.
                drawVec = scr.transform.TransformPoint(scr.testIndentMiddlePoint);

                Handles.color = Color.gray;
                for (int j = 0; j < scr.connections[i].leftSidewalkSourceVecs.Count; j++)
                {
                    drawVec = scr.transform.TransformPoint(scr.connections[i].leftSidewalkSourceVecs[j]);
                }

                Handles.color = Color.black;
                for (int j = 0; j < scr.connections[i].rightSidewalkSourceVecs.Count; j++)
                {
                    drawVec = scr.transform.TransformPoint(scr.connections[i].rightSidewalkSourceVecs[j]);
                }

                Handles.color = Color.magenta;
                for (int j = 0; j < scr.connections[i].innerRoundaboutPoints.Count; j++)
                {
                    drawVec = scr.transform.TransformPoint(scr.connections[i].innerRoundaboutPoints[j]);
                }
                
                for (int j = 0; j < scr.connections[i].rightIndentvecs.Count; j++)
                {
                    drawVec = scr.transform.TransformPoint(scr.connections[i].rightIndentvecs[j]);
                }

                Handles.color = Color.blue;
                for (int j = 0; j < scr.connections[i].leftIndentvecs.Count; j++)
                {
                    drawVec = scr.transform.TransformPoint(scr.connections[i].leftIndentvecs[j]);
                }

                Handles.color = Color.magenta;
                for (int j = 0; j < scr.connections[i].rightSurroundingvecs.Count; j++)
                {
                    drawVec = scr.transform.TransformPoint(scr.connections[i].rightSurroundingvecs[j]);
                }

                Handles.color = Color.blue;
                for (int j = 0; j < scr.connections[i].leftSurroundingvecs.Count; j++)
                {
                    drawVec = scr.transform.TransformPoint(scr.connections[i].leftSurroundingvecs[j]);
                }
            }
            Handles.color = Color.white;
            // This runs even when connections is empty, so mainLeftPoints must hold at least one
            // point.
            drawVec = scr.transform.TransformPoint(scr.mainLeftPoints[0]);
           
            // A newSegmentInt of -1, or one equal to Count, skips this whole block, including the
            // crossing lookup.
            if (scr.newSegmentInt >= 0 && scr.newSegmentInt < scr.mainCenterPoints.Count)
            {
                Handles.color = Color.green;
                drawVec = scr.transform.TransformPoint(scr.mainCenterPoints[scr.newSegmentInt]);

                // Element 0 is tied to leftFlag and element 1 to rightFlag: green when the flag is
                // true, red otherwise.
                if (scr.edgePoints.Count >= 2)
                {
                    if (scr.leftFlag) Handles.color = Color.green;
                    else Handles.color = Color.red;
                    drawVec = scr.transform.TransformPoint(scr.edgePoints[0]);

                    if (scr.rightFlag) Handles.color = Color.green;
                    else Handles.color = Color.red;
                    drawVec = scr.transform.TransformPoint(scr.edgePoints[1]);

                    
                }

                // Whenever newSegmentInt is in range, the GameObject must carry an
                // ERCrossingPrefabs component, because the result is dereferenced without a check.
                ERCrossingPrefabs crossScr = scr.gameObject.GetComponent<ERCrossingPrefabs>();
                for (int x = 0; x < crossScr.crossingElements.Count; x++)
                {
                    Handles.color = Color.magenta;
                    drawVec = scr.transform.TransformPoint(crossScr.crossingElements[x].centerPoint);
                }
            }
        }
    }
}
