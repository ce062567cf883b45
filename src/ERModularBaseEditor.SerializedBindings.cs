/*
 * Binds editor property handles to the stored fields of three kinds of road data: one entry of a
 * road's markersExt list, one side-object entry in that marker's soData list, and a road-level
 * ERSORoadExt. Each Set method wraps its target in a new SerializedObject and looks up properties
 * by their stored field name, putting the results in fields of this partial editor class. Each
 * call replaces whatever an earlier call of the same method bound, so the matching Set method has
 * to run for the current selection before its handles are used. When a target is out of range or
 * absent, the SerializedObject field is either set to null or left as it was, depending on the
 * method.
 */
using UnityEngine;
using EasyRoads3Dv3;
using UnityEditor;

namespace EasyRoads3Dv3Editor
{
    public partial class ERModularBaseEditor : Editor
    {
        /// <summary>
        /// Rebinds every mk2_ handle to the marker at index. If index is out of range, nothing is
        /// assigned: with 5 markers, index 5 or -1 fails the test, and all handles keep pointing at
        /// the previously bound marker. FindProperty returns null for a name with no serialized
        /// field, so a missing field leaves that one handle null rather than failing the call.
        /// </summary>
        public void SetSerializedMarker2(ERModularRoad roadScr, int index)
        {            
            if (roadScr.markersExt.Count > index && index >= 0)
            {
                m_SerMarker2 = new SerializedObject(roadScr.markersExt[index]);
                mk2_position = m_SerMarker2.FindProperty("position");
                mk2_rotation = m_SerMarker2.FindProperty("rotation");
                mk2_rotationCenter = m_SerMarker2.FindProperty("rotationCenter");
                mk2_controlType = m_SerMarker2.FindProperty("controlType");
                mk2_splineStrength = m_SerMarker2.FindProperty("splineStrength");
                mk2_leftIndent = m_SerMarker2.FindProperty("leftIndent");
                mk2_leftIndentAlignment = m_SerMarker2.FindProperty("leftIndentAlignment");
                mk2_rightIndent = m_SerMarker2.FindProperty("rightIndent");
                mk2_rightIndentAlignment = m_SerMarker2.FindProperty("rightIndentAlignment");
                mk2_leftSurrounding = m_SerMarker2.FindProperty("leftSurrounding");
                mk2_rightSurrounding = m_SerMarker2.FindProperty("rightSurrounding");
                mk2_followTerrainContours = m_SerMarker2.FindProperty("followTerrainContours");
                mk2_bridgeObject = m_SerMarker2.FindProperty("bridgeObject");
                mk2_bridgeStartLevelDistance = m_SerMarker2.FindProperty("bridgeStartLevelDistance");
                mk2_bridgeEndLevelDistance = m_SerMarker2.FindProperty("bridgeEndLevelDistance");
                mk2_exitType = m_SerMarker2.FindProperty("exitType");
                mk2_exitRoadType = m_SerMarker2.FindProperty("exitRoadType");
                mk2_exitGeometryType = m_SerMarker2.FindProperty("exitGeometryType");
                mk2_startExitOffset = m_SerMarker2.FindProperty("startExitOffset");
                mk2_extrusionType = m_SerMarker2.FindProperty("extrusionType");
                mk2_extrusionDistance = m_SerMarker2.FindProperty("extrusionDistance");
                mk2_fixedDistance = m_SerMarker2.FindProperty("fixedDistance");
                mk2_connectionAngle = m_SerMarker2.FindProperty("connectionAngle");
                mk2_connectionRadius = m_SerMarker2.FindProperty("connectionRadius");
                mk2_roadShape = m_SerMarker2.FindProperty("roadShape");
                mk2_randomnessFlag = m_SerMarker2.FindProperty("randomnessFlag");
                mk2_randomYPosition = m_SerMarker2.FindProperty("randomYPosition");
                mk2_randomMinYPosition = m_SerMarker2.FindProperty("randomMinYPosition");
                mk2_randomMaxYPosition = m_SerMarker2.FindProperty("randomMaxYPosition");
                mk2_minRandomYPositionDistance = m_SerMarker2.FindProperty("minRandomYPositionDistance");
                mk2_maxRandomYPositionDistance = m_SerMarker2.FindProperty("maxRandomYPositionDistance");
                mk2_randomMinRotation = m_SerMarker2.FindProperty("randomMinRotation");
                mk2_randomMaxRotation = m_SerMarker2.FindProperty("randomMaxRotation");
                mk2_minRandomRotationDistance = m_SerMarker2.FindProperty("minRandomRotationDistance");
                mk2_maxRandomRotationDistance = m_SerMarker2.FindProperty("maxRandomRotationDistance");
                mk2_customColor = m_SerMarker2.FindProperty("customColor");
                // The handle names differ from the stored names here: the ease-out min and max
                // handles read roadShapeDistanceMin and roadShapeDistanceMax.
                mk2_nodesEaseOutMin = m_SerMarker2.FindProperty("roadShapeDistanceMin");
                mk2_nodesEaseOutMax = m_SerMarker2.FindProperty("roadShapeDistanceMax");
            }
        }

        /// <summary>
        /// Stores soIndex as the road's selectedSO, then tries to bind the mkso_ handles to
        /// soData[soIndex] of the marker at index. There are three outcomes. A valid, non-null
        /// entry is bound. A null entry is logged and selectedSO is reset to 0, but the previous
        /// binding is kept. An empty list or an out-of-range soIndex clears m_serERSOMarker and
        /// resets selectedSO to 0. Example: with 2 entries and soIndex 3, the test 2 &gt; 3 fails,
        /// so the binding is cleared and selectedSO becomes 0.
        /// </summary>
        public void SetSerializedSOMarker(ERModularRoad roadScr, int index, int soIndex)
        {
            // This is set before the checks, so only a fully valid call leaves selectedSO equal to
            // soIndex; every failing path overwrites it with 0.
            roadScr.selectedSO = soIndex;
            if (roadScr.markersExt[index].soData.Count > 0)
            {
                if (roadScr.markersExt[index].soData.Count > soIndex)
                {
                    if (roadScr.markersExt[index].soData[soIndex] != null)
                    {
                        m_serERSOMarker = new SerializedObject(roadScr.markersExt[index].soData[soIndex]);
                        mkso_active = m_serERSOMarker.FindProperty("active");
                        mkso_startOffset = m_serERSOMarker.FindProperty("startOffset");
                        mkso_startOffsetActive = m_serERSOMarker.FindProperty("startOffsetActive");
                        mkso_endOffset = m_serERSOMarker.FindProperty("endOffset");
                        mkso_endOffsetActive = m_serERSOMarker.FindProperty("endOffsetActive");
                        mkso_splineActive = m_serERSOMarker.FindProperty("splineActive");
                        mkso_sidewaysDistance = m_serERSOMarker.FindProperty("sidewaysDistance");
                        mkso_rotationAngle = m_serERSOMarker.FindProperty("rotationAngle");
                        mkso_rotationDistance = m_serERSOMarker.FindProperty("rotationDistance");
                        mkso_rotationCenter = m_serERSOMarker.FindProperty("rotationCenter");
                        // The shape-node handle reads the stored field nodeList, whose name
                        // differs from the handle name.
                        mkso_shapeNodes = m_serERSOMarker.FindProperty("nodeList");
                        mkso_shapeTransitionType = m_serERSOMarker.FindProperty("shapeTransitionType");
                    }
                    else
                    {
                        // Writes every entry of the marker's soData list to the console, so null
                        // slots show up next to the valid ones.
                        for (int i = 0; i < roadScr.markersExt[index].soData.Count; i++)
                        {
                            Debug.Log("so: " + roadScr.markersExt[index].soData[i]);
                        }
                        m_serERSOMarker = null;
                        roadScr.selectedSO = 0; 
                    }
                }
                else
                {
                    // Only the SerializedObject is cleared here; the mkso_ handles still refer to
                    // the earlier object. A null m_serERSOMarker is therefore the only sign that
                    // nothing is bound.
                    m_serERSOMarker = null;
                    roadScr.selectedSO = 0;
                }
            }
            else
            {
                m_serERSOMarker = null;
                roadScr.selectedSO = 0;
            }
        }

        /// <summary>
        /// Binds just the active flag of soData[soIndex] into a separate SerializedObject, so that
        /// flag can be edited apart from the object bound by SetSerializedSOMarker. The binding is
        /// cleared when the marker has no side objects or when its count does not exceed
        /// soIndex.
        /// </summary>
        public void SetSerializedSOMarker2(ERModularRoad roadScr, int index, int soIndex)
        {
            if (roadScr.markersExt[index].soData.Count > 0)
            {
                if (roadScr.markersExt[index].soData.Count > soIndex)
                {
                    m_serERSOMarker2 = new SerializedObject(roadScr.markersExt[index].soData[soIndex]);
                    mkso2_active = m_serERSOMarker2.FindProperty("active");
                }
                else
                {
                    m_serERSOMarker2 = null;
                }
            }
            else
            {
                m_serERSOMarker2 = null;
            }
        }

        /// <summary>
        /// With roadFlag false, the passed soDataExt is bound directly and index is unused. With
        /// roadFlag true, the passed object is replaced by scr.OCCQDDCDOD.soDataExt[index]. The
        /// method then returns before touching m_serSORoad if scr.OCCQDDCDOD is null or its list is
        /// empty, which leaves the previous binding and every rso_ handle unchanged.
        /// </summary>
        public void SetSerializedRoadSO(int index, bool roadFlag, ERSORoadExt soDataExt)
        {
            if (roadFlag)
            {
                if (scr.OCCQDDCDOD != null)
                {
                    if (scr.OCCQDDCDOD.soDataExt.Count > 0)
                        soDataExt = scr.OCCQDDCDOD.soDataExt[index];
                    else
                        return;
                }
                else
                    return;
            }
            // All rso_ handles below come from this one SerializedObject and replace the earlier
            // binding, including when the same object is bound again.
            m_serSORoad = new SerializedObject(soDataExt);
            rso_active = m_serSORoad.FindProperty("active");
            rso_toggleActive = m_serSORoad.FindProperty("toggleActive");
            rso_xPosition = m_serSORoad.FindProperty("xPosition");
            rso_yPosition = m_serSORoad.FindProperty("yPosition");
            rso_randomRotation = m_serSORoad.FindProperty("randomRotation");
            rso_randomMinRotation = m_serSORoad.FindProperty("randomMinRotation");
            rso_randomMaxRotation = m_serSORoad.FindProperty("randomMaxRotation");
            rso_minRandomRotationDistance = m_serSORoad.FindProperty("minRandomRotationDistance");
            rso_maxRandomRotationDistance = m_serSORoad.FindProperty("maxRandomRotationDistance");
            // The *Change properties are bound next to the values they belong to, so the editor
            // can read and set both through the same SerializedObject.
            rso_xPosChange = m_serSORoad.FindProperty("xPosChange");
            rso_yPosChange = m_serSORoad.FindProperty("yPosChange");
            rso_rotationAngleChange = m_serSORoad.FindProperty("rotationAngleChange");
            rso_rotationDistanceChange = m_serSORoad.FindProperty("rotationDistanceChange");
            rso_lockRandomRotations = m_serSORoad.FindProperty("lockRandomRotations");
            rso_randomXPositionChange = m_serSORoad.FindProperty("randomXPositionChange");
            rso_xPositionDistanceChange = m_serSORoad.FindProperty("xPositionDistanceChange");
            rso_randomXPosition = m_serSORoad.FindProperty("randomXPosition");
            rso_randomMinXPosition = m_serSORoad.FindProperty("randomMinXPosition");
            rso_randomMaxXPosition = m_serSORoad.FindProperty("randomMaxXPosition");
            rso_minRandomXPositionDistance = m_serSORoad.FindProperty("minRandomXPositionDistance");
            rso_maxRandomXPositionDistance = m_serSORoad.FindProperty("maxRandomXPositionDistance");
            rso_randomYPositionChange = m_serSORoad.FindProperty("randomYPositionChange");
            rso_yPositionDistanceChange = m_serSORoad.FindProperty("yPositionDistanceChange");
            rso_randomYPosition = m_serSORoad.FindProperty("randomYPosition");
            rso_randomMinYPosition = m_serSORoad.FindProperty("randomMinYPosition");
            rso_randomMaxYPosition = m_serSORoad.FindProperty("randomMaxYPosition");
            rso_minRandomYPositionDistance = m_serSORoad.FindProperty("minRandomYPositionDistance");
            rso_maxRandomYPositionDistance = m_serSORoad.FindProperty("maxRandomYPositionDistance");
        }
    }
}
