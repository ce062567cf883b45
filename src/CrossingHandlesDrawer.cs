/*
 * Draws marker spheres in the Scene view at every point stored on an ERCrossings object, which
 * gives a visual check of where its connection, sidewalk and debug points sit. All points are held
 * in local space and converted to world space before drawing. Blue spheres mark the four
 * connection lists, yellow spheres mark the eight sidewalk lists, and red spheres mark the debug
 * points. Handles drawing only appears when it runs during Scene view rendering, so DrawHandles
 * has to be called from that context.
 */
using UnityEngine;
using EasyRoads3Dv3;

 
namespace EasyRoads3Dv3Editor
{
/// <summary>
/// Holds no state of its own; its single static method does all the work, so no instance is needed
/// to use it.
/// </summary>
public class CrossingHandlesDrawer : MonoBehaviour
{
        /// <summary>
        /// Expects scr and every list it reads, outer and inner, to be non-null; empty lists simply
        /// draw nothing. Each outer list is walked in order, and each inner list is drawn point by
        /// point.
        /// </summary>
        public static void DrawHandles(ERCrossings scr)
        {
 
            // Handles.color is shared editor state, and it stays at its last value after this
            // method returns. Each sphere takes whichever color was set most recently, so every
            // color change must come before the group it applies to.
            UnityEditor.Handles.color = Color.blue;
 
            for (int i = 0; i < scr.startConnectionV3.Count; i++)
            {
                for (int j = 0; j < scr.startConnectionV3[i].Count; j++)
                {
                    // TransformPoint applies the crossing's position, rotation and scale, so the
                    // spheres move with the object. For example, local (1,0,0) on an unrotated,
                    // unit-scale object at (10,0,0) maps to (11,0,0).
                    Vector3 v = scr.transform.TransformPoint(scr.startConnectionV3[i][j]);
                    // Uses control ID 0 and a 0.15 size in world units.
                    UnityEditor.Handles.SphereCap(0, v, scr.transform.rotation, 0.15f);
                }
            }
 
            for (int i = 0; i < scr.endConnectionV3.Count; i++)
            {
                for (int j = 0; j < scr.endConnectionV3[i].Count; j++)
                {
                    Vector3 v = scr.transform.TransformPoint(scr.endConnectionV3[i][j]);
                    UnityEditor.Handles.SphereCap(0, v, scr.transform.rotation, 0.15f);
                }
            }
 
            for (int i = 0; i < scr.leftConnectionV3.Count; i++)
            {
                for (int j = 0; j < scr.leftConnectionV3[i].Count; j++)
                {
                    Vector3 v = scr.transform.TransformPoint(scr.leftConnectionV3[i][j]);
                    UnityEditor.Handles.SphereCap(0, v, scr.transform.rotation, 0.15f);
                }
            }
 
            for (int i = 0; i < scr.rightConnectionV3.Count; i++)
            {
                for (int j = 0; j < scr.rightConnectionV3[i].Count; j++)
                {
                    Vector3 v = scr.transform.TransformPoint(scr.rightConnectionV3[i][j]);                    
                    UnityEditor.Handles.SphereCap(0, v, scr.transform.rotation, 0.15f);
                }
            }
 
            // The sidewalk groups are drawn in yellow. The left-sidewalk-start points use size
            // 0.15, and the seven sidewalk lists after it use 0.1.
            UnityEditor.Handles.color = Color.yellow;
 
            for (int i = 0; i < scr.leftSidewalkStartV3.Count; i++)
            {
                for (int j = 0; j < scr.leftSidewalkStartV3[i].Count; j++)
                {
                    Vector3 v = scr.transform.TransformPoint(scr.leftSidewalkStartV3[i][j]);
                    UnityEditor.Handles.SphereCap(0, v, scr.transform.rotation, 0.15f);
                }
            }
 
            for (int i = 0; i < scr.rightSidewalkStartV3.Count; i++)
            {
                for (int j = 0; j < scr.rightSidewalkStartV3[i].Count; j++)
                {
                    Vector3 v = scr.transform.TransformPoint(scr.rightSidewalkStartV3[i][j]);
                    UnityEditor.Handles.SphereCap(0, v, scr.transform.rotation, 0.1f);
                }
            }
            
            for (int i = 0; i < scr.leftSidewalkEndV3.Count; i++)
            {
                for (int j = 0; j < scr.leftSidewalkEndV3[i].Count; j++)
                {
                    Vector3 v = scr.transform.TransformPoint(scr.leftSidewalkEndV3[i][j]);
                    UnityEditor.Handles.SphereCap(0, v, scr.transform.rotation, 0.1f);
                }
            }
 
            for (int i = 0; i < scr.rightSidewalkEndV3.Count; i++)
            {
                for (int j = 0; j < scr.rightSidewalkEndV3[i].Count; j++)
                {
                    Vector3 v = scr.transform.TransformPoint(scr.rightSidewalkEndV3[i][j]);
                    UnityEditor.Handles.SphereCap(0, v, scr.transform.rotation, 0.1f);
                }
            }
 
            for (int i = 0; i < scr.leftSidewalkLeftV3.Count; i++)
            {
                for (int j = 0; j < scr.leftSidewalkLeftV3[i].Count; j++)
                {
                    Vector3 v = scr.transform.TransformPoint(scr.leftSidewalkLeftV3[i][j]);
                    UnityEditor.Handles.SphereCap(0, v, scr.transform.rotation, 0.1f);
                }
            }
 
            for (int i = 0; i < scr.rightSidewalkLeftV3.Count; i++)
            {
                for (int j = 0; j < scr.rightSidewalkLeftV3[i].Count; j++)
                {
                    Vector3 v = scr.transform.TransformPoint(scr.rightSidewalkLeftV3[i][j]);
                    UnityEditor.Handles.SphereCap(0, v, scr.transform.rotation, 0.1f);
                }
            }
 
            for (int i = 0; i < scr.leftSidewalkRightV3.Count; i++)
            {
                for (int j = 0; j < scr.leftSidewalkRightV3[i].Count; j++)
                {
                    Vector3 v = scr.transform.TransformPoint(scr.leftSidewalkRightV3[i][j]);
                    UnityEditor.Handles.SphereCap(0, v, scr.transform.rotation, 0.1f);
                }
            }
 
            for (int i = 0; i < scr.rightSidewalkRightV3.Count; i++)
            {
                for (int j = 0; j < scr.rightSidewalkRightV3[i].Count; j++)
                {
                    Vector3 v = scr.transform.TransformPoint(scr.rightSidewalkRightV3[i][j]);
                    UnityEditor.Handles.SphereCap(0, v, scr.transform.rotation, 0.1f);
                }
            }
            
            // debugVecs is a flat list rather than a list of lists, so a single loop covers it.
            // Its points are drawn in red at size 0.1.
            UnityEditor.Handles.color = Color.red;
 
             for (int i = 0; i < scr.debugVecs.Count; i++)
            {
                Vector3 v = scr.transform.TransformPoint(scr.debugVecs[i]);
                UnityEditor.Handles.SphereCap(0, v, scr.transform.rotation, 0.1f);
            } 

        }
    }

}
