/*
 * Rebuilds derived data for a crossing. It copies each crossing element's tmpStageCenterPoint into
 * indentVecs, then resizes surfaceMeshVecs and refills surfaceSurroundingInts on prefabsScript to
 * match the element count.
 */
using EasyRoads3Dv3;
using UnityEngine;

namespace EasyRoads3Dv3Editor
{
    public class CrossingPrefabsUtility : MonoBehaviour
    {

        public static void UpdateIndentAndSurfaceVectors(CustomCrossingsEditor editorScr)
        {
            editorScr.indentVecs.Clear();
            for (var i = 0; i < editorScr.crossingElements.Count; i++)
            {
                editorScr.indentVecs.Add(editorScr.crossingElements[i].tmpStageCenterPoint);
            }
            var Runway = FindObjectOfType(typeof(ERModularBase)) as ERModularBase;
            var scr = editorScr.prefabsScript;

            // Four slots per element plus one; with 3 elements that is 1 + 3*2*2 = 13, in a new
            // zeroed array on every call.
            var totalSurfacevecs = 1 + editorScr.crossingElements.Count * 2 * 2;
            scr.surfaceMeshVecs = new Vector3[totalSurfacevecs];
            scr.surfaceSurroundingInts.Clear();
            // The indices follow the first 1 + 2n slots; with 3 elements they are 7, 8 and 9.
            var totalLen = 1 + 2 * editorScr.crossingElements.Count;
            for (var i = 0; i < editorScr.crossingElements.Count; i++)
            {
                scr.surfaceSurroundingInts.Add(totalLen + i);

            }
            Vector3 FrontSideWalkLeftV3, FrontSideWalkRightV3;
            FrontSideWalkLeftV3 = FrontSideWalkRightV3 = Vector3.zero;
            float frontSideWalkAngle = 0f;
            for (var i = 0; i < 1; i++)
            {
                // This reads surfaceInts at 2, 3, 12 and 13, so that list must hold at least 14
                // entries or an index exception is thrown.
                var walk1v = scr.meshVecs[scr.surfaceInts[2]];
                var walk2v = scr.meshVecs[scr.surfaceInts[12]];
                var walk3v = scr.meshVecs[scr.surfaceInts[3]];
                var walk4v = scr.meshVecs[scr.surfaceInts[13]];
            }
        }
    }
}
