/*
 * Draws scene-view markers for a crossing prefab. It places yellow spheres of size 0.25 at the
 * element control points, red ones of size 0.3 at indentVecs, and yellow ones of size 0.3 at
 * surfaceVecs. Each point is converted from local to world space through the prefab's transform
 * and uses its rotation; the caps are drawn with control id 0, so they only mark points and cannot
 * be dragged.
 */
using EasyRoads3Dv3;
using UnityEditor;
using UnityEngine;

namespace EasyRoads3Dv3Editor
{

    public class CrossingHandlesGUI : MonoBehaviour
	{
        public static void DrawHandles(ERCrossingPrefabs scr)
        {
            Handles.color = Color.red;
            Vector3 thisVecHandle;

            for (var i = 0; i < scr.crossingElements.Count; i++)
            {
                Handles.color = Color.yellow;
                thisVecHandle = scr.transform.TransformPoint(scr.crossingElements[i].controlPointV3);
                Handles.SphereCap(0, thisVecHandle, scr.transform.rotation, 0.25f);
            }

            Handles.color = Color.red;
            for (var i = 0; i < scr.indentVecs.Count; i++)
            {
                Handles.color = Color.red;
                thisVecHandle = scr.transform.TransformPoint(scr.indentVecs[i]);
                Handles.SphereCap(0, thisVecHandle, scr.transform.rotation, 0.3f);
            }

            for (var i = 0; i < scr.surfaceVecs.Count; i++)
            {
                Handles.color = Color.yellow;
                thisVecHandle = scr.transform.TransformPoint(scr.surfaceVecs[i]);
                Handles.SphereCap(0, thisVecHandle, scr.transform.rotation, 0.3f);
            }

            // Leaves Handles.color set to magenta for any drawing that follows in the same pass.
            Handles.color = Color.magenta;
        }
    }
}
