/*
 * Declares, for a custom Unity inspector (an Editor subclass), groups of SerializedProperty
 * handles and three private fields; nothing in this part assigns or reads any of them.
 */
using UnityEngine;
using UnityEditor;

namespace EasyRoads3Dv3Editor
{
    public partial class OCODQODCOO : Editor
    {
        // road, road side object, marker, marker 2, marker side object properties (set in EditorERModularBase.cs)
        public SerializedProperty roadName, roadWidth, subSegments, resolution, angle, followTerrainContours, contourThreshold, uvTiling, flipNormals, roadMat, bb, closedTrack, roadTerrainDeformation, roadCastShadows, splatActive, splatIndex, expandLevel, smoothLevel, opacity, bi, bj, FadeIn, FadeOut, bn, showBanking, bp, bq, randomMinYPosition, randomMaxYPosition, minRandomYPositionDistance, maxRandomYPositionDistance, randomMinRotation, randomMaxRotation, minRandomRotationDistance, maxRandomRotationDistance, selUVScaleType, uv4TileDistance;
        /// <summary>
        /// Each SerializedProperty field here is a reference that stays null until some code
        /// assigns it, so reading a property through one before then throws a
        /// NullReferenceException.
        /// </summary>
        public SerializedProperty cb, cc, B4AAA, C4AA0, cd, ce, cf, cg, ch, ci, cj, ck, cl, cm, B5AAA, C5AA0, cn, co, cp, cq, cs, ct, cu, cv, cw, cx, B6AAA, C6AA0;
        public SerializedProperty slMarkPos, slMarkTilt, slMarkTiltCenter, spControlType, spCurveStrength, slLeftIndent, slLeftIndentAlignment, slRightIndent, slRightIndentAlignment, slLeftSurrounding, slRightSurrounding, slMarkFollowTerrainContours, slNoTerrainDeformation, slStartDeform, slEndDeform, slMarkBridge, slBridgeExitType, slBridgeDefaultRoadType, slBridgeGeometry, slBridgeOffset, slBridgeExtrusionType, slBridgeExtrusionDistance, slFixedTurnDistance, slFinalTurnAngle, slFinalTurnDistance, du, m_markerShapeNode, showMarkerSmoothness, dx, slRandomMinYPosition, slRandomMaxYPosition, slMinRandomYPositionDistance, slMaxRandomYPositionDistance, slRandomMinRotation, slRandomMaxRotation, slMinRandomRotationDistance, slMaxRandomRotationDistance, selMarkerColor, slEaseIn, sl2EaseOut;
        public SerializedProperty eh, ei, ej, ek, em, en, BBAAA, CBAA0, eo, ep, eq, er, es, et, eu, ev, ew, ex, BCAAA, CCAA0, ey, ez, fa, fb, fc, fd, fe, ff, fg, fh, BDAAA, CDAA0, fi, fj, fk, fl, slEaseOut, sl2EaseIn;
        public SerializedProperty fo, fp, fq, fr, BEAAA, CEAA0, fs, ft, fu, fv, fw, fx, fy, fz;

        /// <summary>
        /// These are instance fields, so each inspector object keeps its own copy; the initial
        /// values written here (false, zero, null) are the C# defaults, so dropping them changes
        /// nothing.
        /// </summary>
        private bool updateFlag = false;
        private float updateTime = 0f;
        private Material tmpRoadMat2 = null;
    }
}
