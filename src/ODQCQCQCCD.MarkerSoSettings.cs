/*
 * Draws the side-object part of a marker inspector and writes each edit back to road markers
 * through serialized properties, then refreshes the scene. OQODOOCOCQ checks the marker index in
 * scr.OQQCDOODQD against markersExt and lets the user pick one entry of that marker's soData. It
 * toggles that entry and edits its offsets, spline inclusion, rotation and shape nodes. When the
 * entry's side object is a bridge object, the marker's current control, indent and surrounding
 * values are saved into prev fields before being overwritten, for this marker and the next one, so
 * that switching it off can restore them. The mk, mkso, mk2 and mkso2 property groups are shared
 * state: SetSerializedSOMarker, SetSerializedSOMarker2 and SetSerializedMarker2 must bind them to
 * the right marker before each read or write. UpdateSelectedObjects pushes one numbered kind of
 * change to every other selected marker and then rebuilds each affected road.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;
using EasyRoads3Dv3;
using System;

namespace EasyRoads3Dv3Editor
{
    public partial class ODQCQCQCCD : UnityEditor.Editor
    {
        //General Marker Side Object Settings
        public bool OQODOOCOCQ(ref bool roadUpdate, Event cEvent)
        { //Side Objects - Markers  


            // roadUpdate is both passed by ref and returned. It becomes true when the active
            // toggle or any control in this section changes, and a value of true passed in is
            // kept.
            bool offsetInformationUpdated = false;

            // Each early exit returns roadUpdate unchanged. A missing road, an index of -1, an
            // index outside markersExt or a marker without soData draws nothing.
            if (scr.OCCQDDCDOD == null || scr.OQQCDOODQD == -1) return roadUpdate;
            if (scr.OCCQDDCDOD.markersExt.Count == 0) return roadUpdate;
            if (scr.OQQCDOODQD >= scr.OCCQDDCDOD.markersExt.Count || scr.OQQCDOODQD < 0) return roadUpdate;
            if (scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData == null) return roadUpdate;

            // The name list is rebuilt on every draw, so the following check clamps selectedSO
            // against the current set of side objects.
            scr.OCCQDDCDOD.sideObjectNames = OQOCQQDOOQ.OCCCDODQCQ(scr.OCCQDDCDOD);

            // A stale selection is reset to 0 and the mkso properties are bound again. For
            // example, with 3 names and selectedSO 3, it becomes 0. With no names at all, index 0
            // is still out of range and the method stops.
            if (scr.OCCQDDCDOD.sideObjectNames.Length <= scr.OCCQDDCDOD.selectedSO)
            {
                r_selectedSO.intValue = 0;
                SetSerializedSOMarker(scr.OCCQDDCDOD, scr.OQQCDOODQD, r_selectedSO.intValue);
                if (scr.OCCQDDCDOD.sideObjectNames.Length <= r_selectedSO.intValue) return roadUpdate;

            }

            // With an empty soData there is nothing to list. Past this line the count is always
            // above zero, so the next test always passes.
            if (scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData.Count == 0) return roadUpdate;
            if (scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData.Count > 0)
            {

                //Check if more than 1 marker is in group
                bool markerGroup = false;
                // Group mode is decided only from the first selected object, when it holds two or
                // more markers. In group mode the offset fields are disabled and the active toggle
                // is copied to the other markers.
                if (scr.selectedObjects.Count > 0)
                {
                    if (scr.selectedObjects[0].markers.Count > 1)
                    {
                        markerGroup = true;
                    }
                }

                bool mkSOOption = m_markerSOOptions.boolValue;
                // The returned bool replaces the stored option state, and the old value is kept in
                // mkSOOption to detect a change.
                m_markerSOOptions.boolValue = OOOOOQOCQQ(m_markerSOOptions.boolValue, " Marker Side Object Settings", "http://docs.roadtool.example/v3/html/scene.html#markerSideObjectSettings");

                // Opening or closing this section with shift held clears all the other option
                // flags listed, so only this one is left in the state just chosen.
                if (mkSOOption != m_markerSOOptions.boolValue && cEvent.shift)
                {
                    m_roadOptions.boolValue = m_showRoadSideObjects.boolValue = m_markerOptions.boolValue = m_roadTerrainOptions.boolValue = m_camFlyOver.boolValue = false;
                }

                if (m_markerSOOptions.boolValue)
                {

                    GUILayout.Space(20);

                    // The previous selection is kept so that a change made in the popup can be
                    // detected after it is drawn.
                    int selectedSO = r_selectedSO.intValue;

                    r_selectedSO.intValue = EditorGUILayout.Popup("Selected Side Object", r_selectedSO.intValue, scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].SoNames());
                    // Choosing another entry binds the mkso properties to it. It also resets
                    // selectedRoadSOMarker to -1, recomputes soMarkerVecs, soMarkerDir and
                    // soMarkerInt for this marker, and repaints the scene view.
                    if (selectedSO != r_selectedSO.intValue)
                    {
                        SetSerializedSOMarker(scr.OCCQDDCDOD, scr.OQQCDOODQD, r_selectedSO.intValue);

                        scr.selectedRoadSOMarker = -1;
                        ODDQQCQQCO.CheckGetSoMarkerPositionVecs(scr.OCCQDDCDOD, scr.OQQCDOODQD, ref soMarkerVecs, ref soMarkerDir, ref soMarkerInt);
                        SceneView.lastActiveSceneView.Repaint();
                    }


                    // GUI.changed is saved and cleared so that the check further down sees only
                    // edits made by the controls in this block. It is restored at the end, so
                    // outer code still sees earlier changes.
                    bool
                        guiState = GUI.changed;
                    GUI.changed = false;

                    // selectedSO is clamped against soData, which is a separate list from
                    // sideObjectNames, before it is used as an index below.
                    if (scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData.Count <= scr.OCCQDDCDOD.selectedSO)
                    {
                        scr.OCCQDDCDOD.selectedSO = 0;
                    }

                    // A null mkso_active means the property group has not been bound yet, so it is
                    // bound to the current entry before it is read.
                    if (mkso_active == null)
                    {
                        SetSerializedSOMarker(scr.OCCQDDCDOD, scr.OQQCDOODQD, scr.OCCQDDCDOD.selectedSO);

                    }


                    // activeState holds the value from before the toggle. It is compared again in
                    // the GUI.changed block to flip the marker's bridge flag.
                    bool activeState = mkso_active.boolValue;
                    mkso_active.boolValue = EditorGUILayout.Toggle("Active", mkso_active.boolValue);
                    if (activeState != mkso_active.boolValue)
                    {
                        roadUpdate = true;
                        m_roadUpdated.boolValue = true;

                        // so is the side object behind the selected soData entry. Its flags decide
                        // the indent and bridge handling below.
                        SideObject so = scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData[scr.OCCQDDCDOD.selectedSO].sideObject;

                        // For an indent controller, switching on sets the alignment through
                        // SetMarkerIndentAlignment and switching off zeros both alignments. Both
                        // act on the first marker of the first selected object, not on index
                        // scr.OQQCDOODQD.
                        if (so.indentController)
                        {
                            if (mkso_active.boolValue)
                            {
                                OOOQCQCODC.SetMarkerIndentAlignment(scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[0]], scr.selectedObjects[0].roadScr);
                            }
                            else
                            {
                                scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[0]].leftIndentAlignment = 0;
                                scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[0]].rightIndentAlignment = 0;
                            }

                            offsetInformationUpdated = true;
                        }

                        // On activation, the current control type, indents and surroundings are
                        // copied into the prev fields before being overwritten, so the
                        // deactivation branch can write them back. Undo.RecordObject comes first
                        // so the direct field writes can be undone.
                        if (so.bridgeObject)
                        {
                            if (mkso_active.boolValue)
                            {
                                ERMarkerExt m = scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD];
                                Undo.RecordObject(m, "Road Changes");

                                // Only objectType 0 saves and replaces the control type, indents
                                // and surroundings. The level distances and random ranges below
                                // apply to any bridge object.
                                if (so.objectType == 0) //Bridge Side Object
                                {
                                    m.prevControlType = m.controlType;
                                    m.prevLeftIndent = m.leftIndent;
                                    m.prevRightIndent = m.rightIndent;
                                    m.prevLeftSurrounding = m.leftSurrounding;
                                    m.prevRightSurrounding = m.rightSurrounding;


                                    mk_controlType.intValue = so.markerSplineController;

                                    m.controlType = m.prevControlType;

                                    // A zero value in the side object means the marker keeps its
                                    // own value. For example, markerIndent 2 sets both indents to
                                    // 2, while markerIndent 0 leaves them as they are.
                                    if (so.markerIndent != 0)
                                    {
                                        mk_leftIndent.floatValue = so.markerIndent;
                                        mk_rightIndent.floatValue = so.markerIndent;
                                    }

                                    if (so.markerSurrounding != 0)
                                    {
                                        mk_leftSurrounding.floatValue = so.markerSurrounding;
                                        mk_rightSurrounding.floatValue = so.markerSurrounding;
                                    }
                                }

                                mk_bridgeStartLevelDistance.floatValue = so.deformationOffset;
                                mk_bridgeEndLevelDistance.floatValue = so.deformationOffset;

                                // Both random Y position ranges and both random rotation ranges
                                // are zeroed. On deactivation they are refilled from the
                                // road-level r_ properties, not from saved marker values.
                                mk_randomMinYPosition.floatValue = 0;
                                mk_randomMaxYPosition.floatValue = 0;
                                mk_minRandomYPositionDistance.floatValue = 0;
                                mk_maxRandomYPositionDistance.floatValue = 0;

                                mk_randomMinRotation.floatValue = 0;
                                mk_randomMaxRotation.floatValue = 0;
                                mk_minRandomRotationDistance.floatValue = 0;
                                mk_maxRandomRotationDistance.floatValue = 0;

                                mk_bridgeObject.boolValue = true;




                                // The next marker, when there is one, is changed through its
                                // fields directly rather than through serialized properties. The
                                // last marker has no next one, so this step is skipped for it. Its
                                // control type is saved only for objectType 0 and is not changed
                                // here.
                                if (scr.OCCQDDCDOD.markersExt.Count > scr.OQQCDOODQD + 1)
                                {
                                    m = scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD + 1];

                                    Undo.RecordObject(m, "Road Changes");

                                    if (so.objectType == 0)
                                    {
                                        m.prevControlType = m.controlType;
                                    }

                                    m.prevLeftIndent = m.leftIndent;
                                    m.prevRightIndent = m.rightIndent;
                                    m.prevLeftSurrounding = m.leftSurrounding;
                                    m.prevRightSurrounding = m.rightSurrounding;



                                    if (so.markerIndent != 0)
                                    {
                                        m.leftIndent = so.markerIndent;
                                        m.rightIndent = so.markerIndent;
                                    }

                                    if (so.markerSurrounding != 0)
                                    {
                                        m.leftSurrounding = so.markerSurrounding;
                                        m.rightSurrounding = so.markerSurrounding;
                                    }
                                }

                            } else
                            {
                                // Deactivation reverses the activation. For objectType 0 the
                                // control type, indents and surroundings come back from the prev
                                // fields through the mk properties.
                                ERMarkerExt m = scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD];
                                Undo.RecordObject(m, "Road Changes");

                                if (so.objectType == 0) //Bridge Side Object
                                {


                                    mk_controlType.intValue = m.prevControlType;
                                    mk_leftIndent.floatValue = m.prevLeftIndent;
                                    mk_rightIndent.floatValue = m.prevRightIndent;
                                    mk_leftSurrounding.floatValue = m.prevLeftSurrounding;
                                    mk_rightSurrounding.floatValue = m.prevRightSurrounding;

                                }

                                mk_randomMinYPosition.floatValue = r_randomMinYPosition.floatValue;
                                mk_randomMaxYPosition.floatValue = r_randomMaxYPosition.floatValue;
                                mk_minRandomYPositionDistance.floatValue = r_minRandomYPositionDistance.floatValue;
                                mk_maxRandomYPositionDistance.floatValue = r_maxRandomYPositionDistance.floatValue;

                                mk_randomMinRotation.floatValue = r_randomMinRotation.floatValue;
                                mk_randomMaxRotation.floatValue = r_randomMaxRotation.floatValue;
                                mk_minRandomRotationDistance.floatValue = r_minRandomRotationDistance.floatValue;
                                mk_maxRandomRotationDistance.floatValue = r_maxRandomRotationDistance.floatValue;

                                mk_bridgeObject.boolValue = false;


                                // The next marker's indents and surroundings are restored from
                                // prev for every object type. Its control type is restored only
                                // for objectType 0, which matches what activation saved.
                                if (scr.OCCQDDCDOD.markersExt.Count > scr.OQQCDOODQD + 1)
                                {
                                    m = scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD + 1];
                                    Undo.RecordObject(m, "Road Changes");


                                    if (so.objectType == 0)
                                    {
                                        m.controlType = m.prevControlType;
                                    }
                                    m.leftIndent = m.prevLeftIndent;
                                    m.rightIndent = m.prevRightIndent;
                                    m.leftSurrounding = m.prevLeftSurrounding;
                                    m.rightSurrounding = m.prevRightSurrounding;
                                }
                            }
                        }

                        // Each other marker of the first selected object gets the same active
                        // state and bridge flag. The loop skips the marker whose number equals
                        // scr.OQQCDOODQD.
                        if (markerGroup)
                        {
                            for (int i = 0; i < scr.selectedObjects[0].markers.Count; i++)
                            {
                                if (scr.selectedObjects[0].markers[i] != scr.OQQCDOODQD)
                                {
                                    // The mkso2 group is bound to the marker's entry at
                                    // roadScr.selectedSO. The active value copied here is
                                    // committed only by the ApplyModifiedProperties call further
                                    // down.
                                    SetSerializedSOMarker2(scr.selectedObjects[0].roadScr, scr.selectedObjects[0].markers[i], scr.selectedObjects[0].roadScr.selectedSO);

                                    mkso2_active.boolValue = mkso_active.boolValue;


                                    SetSerializedMarker2(scr.selectedObjects[0].roadScr, scr.selectedObjects[0].markers[i]);

                                    // Update pulls the marker's current state before bridgeObject
                                    // is written, so other properties are not overwritten with
                                    // stale values.
                                    m_SerMarker2.Update();

                                    mk2_bridgeObject.boolValue = mk_bridgeObject.boolValue;

                                    if (m_SerMarker2.targetObject != null) m_SerMarker2.ApplyModifiedProperties();

                                    // The same indent alignment rule as for the main marker is
                                    // applied to each group member by its own marker index.
                                    if (so.indentController)
                                    {
                                        if (mkso_active.boolValue)
                                        {
                                            OOOQCQCODC.SetMarkerIndentAlignment(scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[i]], scr.selectedObjects[0].roadScr);
                                        }
                                        else
                                        {
                                            scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[i]].leftIndentAlignment = 0;
                                            scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[i]].rightIndentAlignment = 0;
                                        }

                                    }

                                    if (m_serERSOMarker2.targetObject != null) m_serERSOMarker2.ApplyModifiedProperties();


                                }

                            }
                        }

                    }

                    // The start offset can be edited on the first marker of an open track, which
                    // is always active. For other markers, ODQQDCOCOQ is asked about the previous
                    // marker. On a closed track, marker 0 wraps to the last marker: with 5 markers
                    // it checks index 4. A true result disables the field and clears
                    // startOffsetActive.
                    if (scr.OQQCDOODQD != 0 || scr.OCCQDDCDOD.closedTrack)
                    {
                        if (scr.OQQCDOODQD == 0)
                        {
                            if (scr.OCCQDDCDOD.closedTrack && OQOCQQDOOQ.ODQQDCOCOQ(scr.OCCQDDCDOD, scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData[scr.OCCQDDCDOD.selectedSO].sideObject, scr.OCCQDDCDOD.markersExt.Count - 1))
                            {
                                GUI.enabled = false;
                                mkso_startOffsetActive.boolValue = false;
                            }
                            else
                            {
                                mkso_startOffsetActive.boolValue = true;
                            }
                        }
                        else
                        {
                            if (OQOCQQDOOQ.ODQQDCOCOQ(scr.OCCQDDCDOD, scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData[scr.OCCQDDCDOD.selectedSO].sideObject, scr.OQQCDOODQD - 1))
                            {
                                GUI.enabled = false;
                                mkso_startOffsetActive.boolValue = false;
                            }
                            else
                            {
                                mkso_startOffsetActive.boolValue = true;
                            }

                        }
                    }
                    else
                    {
                        mkso_startOffsetActive.boolValue = true;
                    }

                    // The field is also disabled when the entry is inactive or in group mode. A
                    // disable set in the block above stays in force.
                    if (!mkso_active.boolValue || markerGroup) GUI.enabled = false;

                    mkso_startOffset.floatValue = EditorGUILayout.FloatField("Start Offset", mkso_startOffset.floatValue);
                    // The first marker cannot have a negative start offset. For example, -1.5
                    // becomes 0.
                    if (scr.OQQCDOODQD == 0 && mkso_startOffset.floatValue < 0) mkso_startOffset.floatValue = 0;

                    // Outside group mode the GUI is enabled again, even for an inactive entry,
                    // before the end-offset checks.
                    if (!markerGroup) GUI.enabled = true;


                    // On an open track the last marker skips this block, so endOffsetActive keeps
                    // its stored value. On a closed track the last marker wraps and checks marker
                    // 0. Any other marker checks the next one.
                    if (scr.OQQCDOODQD != scr.OCCQDDCDOD.markersExt.Count - 1 || scr.OCCQDDCDOD.closedTrack)
                    {
                        if (scr.OCCQDDCDOD.markersExt.Count - 1 == scr.OQQCDOODQD)
                        {
                            if (scr.OCCQDDCDOD.closedTrack && OQOCQQDOOQ.ODQQDCOCOQ(scr.OCCQDDCDOD, scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData[scr.OCCQDDCDOD.selectedSO].sideObject, 0))
                            {
                                GUI.enabled = false;
                                mkso_endOffsetActive.boolValue = false;
                            }
                            else
                            {
                                mkso_endOffsetActive.boolValue = true;
                            }
                        }
                        else if (OQOCQQDOOQ.ODQQDCOCOQ(scr.OCCQDDCDOD, scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData[scr.OCCQDDCDOD.selectedSO].sideObject, scr.OQQCDOODQD + 1))
                        {
                            GUI.enabled = false;

                            // When the next marker is the last one on an open track, the field
                            // stays enabled and active even though ODQQDCOCOQ returned true. For
                            // example, with 5 markers this applies to index 3.
                            if (!scr.OCCQDDCDOD.closedTrack && scr.OCCQDDCDOD.markersExt.Count - 2 == scr.OQQCDOODQD)
                            {
                                GUI.enabled = true;
                                mkso_endOffsetActive.boolValue = true;
                            }
                            else
                            {
                                mkso_endOffsetActive.boolValue = false;
                            }
                        }
                        else
                        {
                            mkso_endOffsetActive.boolValue = true;
                        }
                    }

                    // The end offset is also disabled when r_locked is set.
                    if (!mkso_active.boolValue || markerGroup || r_locked.boolValue) GUI.enabled = false;
                    mkso_endOffset.floatValue = EditorGUILayout.FloatField("End Offset", mkso_endOffset.floatValue);

                    // On an open track, a non-zero end offset on the second-to-last marker turns
                    // the same entry off on the last marker. mkso2 is bound and updated first, and
                    // the change is applied only when the target exists.
                    if (!scr.OCCQDDCDOD.closedTrack && scr.OQQCDOODQD == scr.OCCQDDCDOD.markersExt.Count - 2)
                    {
                        if (mkso_endOffset.floatValue != 0 && scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD + 1].soData[scr.OCCQDDCDOD.selectedSO].active)
                        {
                            SetSerializedSOMarker2(scr.OCCQDDCDOD, scr.OQQCDOODQD + 1, scr.OCCQDDCDOD.selectedSO);
                            m_serERSOMarker2.Update();
                            mkso2_active.boolValue = false;
                            if (m_serERSOMarker2.targetObject != null) m_serERSOMarker2.ApplyModifiedProperties();
                        }
                        else if (mkso_endOffset.floatValue == 0 && !scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD + 1].soData[scr.OCCQDDCDOD.selectedSO].active)
                        {
                            SetSerializedSOMarker2(scr.OCCQDDCDOD, scr.OQQCDOODQD + 1, scr.OCCQDDCDOD.selectedSO);
                            m_serERSOMarker2.Update();
                            mkso2_active.boolValue = true;
                            if (m_serERSOMarker2.targetObject != null) m_serERSOMarker2.ApplyModifiedProperties();
                        }
                    }

                    // The GUI is re-enabled only outside group mode, for an active entry and an
                    // unlocked road.
                    if (!markerGroup && mkso_active.boolValue && !r_locked.boolValue) GUI.enabled = true;

                    bool sState = mkso_splineActive.boolValue;
                    mkso_splineActive.boolValue = EditorGUILayout.Toggle("Include in Spline Shape", mkso_splineActive.boolValue);
                    // The first and last markers are always included in the spline shape, whatever
                    // the toggle shows.
                    if (scr.OQQCDOODQD == 0 || scr.OQQCDOODQD == scr.OCCQDDCDOD.markersExt.Count - 1) mkso_splineActive.boolValue = true;

                    mkso_sidewaysDistance.floatValue = EditorGUILayout.FloatField("Sideways Distance", mkso_sidewaysDistance.floatValue);

                    mkso_rotationAngle.floatValue = EditorGUILayout.FloatField("Rotation Angle", mkso_rotationAngle.floatValue);
                    // An angle of 0 disables the distance and center fields, but their values are
                    // still drawn.
                    if (mkso_rotationAngle.floatValue == 0) GUI.enabled = false;
                    mkso_rotationDistance.floatValue = EditorGUILayout.FloatField("  Rotation Distance", mkso_rotationDistance.floatValue);
                    mkso_rotationCenter.floatValue = EditorGUILayout.FloatField("  Rotation Center Position", mkso_rotationCenter.floatValue);


                    GUILayout.Space(5);
                    // This re-enable does not depend on the active state, so the shape node
                    // controls stay editable for an inactive entry.
                    if (!markerGroup && !r_locked.boolValue) GUI.enabled = true;


                    // Shape node settings appear only when a node is selected (not -1) and the
                    // marker index is inside markersExt.
                    if (scr.OCCQDDCDOD != null && scr.OQQCDOODQD != -1 && scr.selectedMarkerSONode != -1 && scr.OQQCDOODQD < scr.OCCQDDCDOD.markersExt.Count)
                    {
                        ERSOMarkerExt m = scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData[scr.OCCQDDCDOD.selectedSO];

                        if (m.sideObject != null)
                        {
                            if (m.sideObject.objectType == 1) //Shaped Road Side Object
                            {


                                List<Vector3> shapeNodes = m.nodeShapeVecsGlobal;

                                EditorGUILayout.Space();
                                GUILayout.Label("Shape Node Settings", EditorStyles.boldLabel);
                                EditorGUILayout.BeginHorizontal();
                                // The node is shown 1-based. Index 0 appears as "Selected Node:
                                // 1".
                                GUILayout.Label("Selected Node: " + (scr.selectedMarkerSONode + 1));
                                if (GUILayout.Button("Reset"))
                                {
                                    // Each node in selectedMarkerSONodes is made current in turn,
                                    // bound, and reset to the side object's node at the same
                                    // index. selectedMarkerSONode is left at the last node in the
                                    // list.
                                    for (int i = 0; i < scr.selectedMarkerSONodes.Count; i++)
                                    {
                                        scr.selectedMarkerSONode = scr.selectedMarkerSONodes[i];
                                        SetSerializedMarkerSOShapeNode();
                                        mkso_shapeNode.vector2Value = m.sideObject.nodeList[scr.selectedMarkerSONode];
                                    }
                                    m_roadUpdated.boolValue = true;

                                }
                                if (GUILayout.Button("Reset All"))
                                {

                                    // Every node of this entry is reset from sideObject.nodeList
                                    // at the same index, and selectedMarkerSONode is left at the
                                    // last index.
                                    for (int i = 0; i < m.nodeList.Count; i++)
                                    {
                                        scr.selectedMarkerSONode = i;
                                        SetSerializedMarkerSOShapeNode();
                                        mkso_shapeNode.vector2Value = m.sideObject.nodeList[i];
                                    }
                                    m_roadUpdated.boolValue = true;

                                }
                                EditorGUILayout.EndHorizontal();

                                // The field starts from m.nodeList directly, and the edit is
                                // detected by comparing the field value against that same list.
                                Vector2 nodePos = m.nodeList[scr.selectedMarkerSONode];
                                nodePos = EditorGUILayout.Vector2Field("Node Offset Values", nodePos);


                                // Only the changed axis is copied to all selected nodes, and each
                                // node keeps its other component. For example, prev (1,2) edited
                                // to (3,2), with selected nodes (0,5) and (4,7), gives (3,5) and
                                // (3,7). When x did not change, y is copied instead.
                                if (m.nodeList[scr.selectedMarkerSONode] != nodePos)
                                {
                                    Vector2 prev = m.nodeList[scr.selectedMarkerSONode];

                                    for (int i = 0; i < scr.selectedMarkerSONodes.Count; i++)
                                    {
                                        scr.selectedMarkerSONode = scr.selectedMarkerSONodes[i];
                                        SetSerializedMarkerSOShapeNode();

                                        Vector2 pos2 = mkso_shapeNode.vector2Value;

                                        if (prev.x != nodePos.x) pos2.x = nodePos.x;
                                        else pos2.y = nodePos.y;

                                        mkso_shapeNode.vector2Value = pos2;

                                    }

                                }




                                int sProp = mkso_shapeTransitionType.intValue;
                                mkso_shapeTransitionType.intValue = EditorGUILayout.Popup("Shape Transition", mkso_shapeTransitionType.intValue, soShapeStrings);
                                // A new transition type marks the road as updated, while node
                                // edits rely on the GUI.changed block below.
                                if (sProp != mkso_shapeTransitionType.intValue) m_roadUpdated.boolValue = true;


                            }
                        }

                    }


                    GUILayout.Space(5);


                    // GUI.changed here reflects only the controls drawn since it was cleared
                    // above.
                    if (GUI.changed)
                    {
                        // An active toggle on a road that is not a side object syncs the marker's
                        // bridge flag. Because activeState is the old value, !activeState means
                        // the entry has just been switched on.
                        if (!scr.OCCQDDCDOD.isSideObject && activeState != mkso_active.boolValue)
                        {

                            if (scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData[scr.OCCQDDCDOD.selectedSO].sideObject.bridgeObject)
                            {

                                if (!activeState)
                                {
                                    scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].bridgeObject = true;
                                    mk_bridgeObject.boolValue = true;

                                }
                                else
                                {
                                    scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].bridgeObject = false;
                                    mk_bridgeObject.boolValue = false;
                                }
                            }
                            else if (offsetInformationUpdated)
                            {
                            }

                            // After the toggle, OCDQDDOCOO(false, false) is called on the road and
                            // the side objects in the scene are updated for scr.
                            scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                            ODQOOOQCDQ.UpdateSideObjectsInScene(scr);

                        }

                        // A change to spline inclusion resets the selected road side-object marker
                        // and recomputes the marker position vectors, the same way as switching
                        // entries.
                        if (sState != mkso_splineActive.boolValue)
                        {
                            scr.selectedRoadSOMarker = -1;
                            ODDQQCQQCO.CheckGetSoMarkerPositionVecs(scr.OCCQDDCDOD, scr.OQQCDOODQD, ref soMarkerVecs, ref soMarkerDir, ref soMarkerInt);


                        }


                        // Pending mkso edits are applied before the three OQOCQQDOOQ calls, which
                        // receive this marker index and its selected side object.
                        if (m_serERSOMarker != null) m_serERSOMarker.ApplyModifiedProperties();
                        OQOCQQDOOQ.OQQDDDDQCQ(scr.OCCQDDCDOD, scr.OQQCDOODQD);
                        OQOCQQDOOQ.ODDQOCDQDO(scr, scr.OCCQDDCDOD, scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData[scr.OCCQDDCDOD.selectedSO].sideObject);
                        OQOCQQDOOQ.OQODOOOCQC(scr, scr.OCCQDDCDOD, scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData[scr.OCCQDDCDOD.selectedSO].sideObject);

                        SceneView.lastActiveSceneView.Repaint();
                        roadUpdate = true;
                    }


                    // The GUI.changed value from before this section is restored, whatever
                    // happened inside it.
                    GUI.changed = guiState;
                    EditorGUILayout.Space();
                }
            }




            return roadUpdate;
        }

        /// <summary>
        /// Applies one change, chosen by updateType, to every marker of every selected object
        /// except the main marker, which the primary property groups already edit. Only the
        /// argument that the type uses is read: 0 moves position by v3Value, 1 sets rotation, 2 and
        /// 3 set rotation center, 5 sets spline strength, 6 to 11 set indents, alignments and
        /// surroundings, 12 sets terrain following, 13 sets the bridge flag and 14 sets the color.
        /// </summary>
        public void UpdateSelectedObjects(ERModularBase scr, int updateType, Vector3 v3Value, float floatValue, bool boolValue, int intValue, Color c)
        {
            // With nothing selected, nothing is written or rebuilt.
            if (scr.selectedObjects.Count > 0)
            {
                for (int s = 0; s < scr.selectedObjects.Count; s++)
                {

                    for (int sm = 0; sm < scr.selectedObjects[s].markers.Count; sm++)
                    {
                        // A marker is skipped only when it is both on road scr.OCCQDDCDOD and at
                        // index scr.OQQCDOODQD. The same index on another road is still updated.
                        if (scr.selectedObjects[s].roadScr != scr.OCCQDDCDOD || scr.selectedObjects[s].markers[sm] != scr.OQQCDOODQD) //Fix double operation on main mnarker
                        {
                            // mk2 is bound to this marker and Update pulls its current state
                            // before the one property is changed.
                            SetSerializedMarker2(scr.selectedObjects[s].roadScr, scr.selectedObjects[s].markers[sm]);
                            m_SerMarker2.Update();



                            if (updateType == 0)
                            {
                                // The position is moved, not replaced. For example, a marker at
                                // (10,0,5) with v3Value (1,0,0) ends at (11,0,5).
                                mk2_position.vector3Value += v3Value;
                            }
                            else if (updateType == 1)
                            {
                                mk2_rotation.floatValue = floatValue;
                            }
                            else if (updateType == 2)
                            {
                                mk2_rotationCenter.floatValue = floatValue;
                            }
                            else if (updateType == 3)
                            {
                                mk2_rotationCenter.floatValue = floatValue;
                            }
                            else if (updateType == 4)
                            {

                            }
                            else if (updateType == 5)
                            {
                                mk2_splineStrength.floatValue = floatValue;
                            }
                            else if (updateType == 6)
                            {
                                mk2_leftIndent.floatValue = floatValue;
                            }
                            else if (updateType == 7)
                            {
                                mk2_leftIndentAlignment.intValue = intValue;
                            }
                            else if (updateType == 8)
                            {
                                mk2_rightIndent.floatValue = floatValue;
                            }
                            else if (updateType == 9)
                            {
                                mk2_rightIndentAlignment.intValue = intValue;
                            }
                            else if (updateType == 10)
                            {
                                mk2_leftSurrounding.floatValue = floatValue;
                            }
                            else if (updateType == 11)
                            {
                                mk2_rightSurrounding.floatValue = floatValue;
                            }
                            else if (updateType == 12)
                            {
                                mk2_followTerrainContours.boolValue = boolValue;
                                // The position is read from the marker's field, passed by ref to
                                // the road's baseScript.ODOOQCQDDC, and the value it returns is
                                // written back through mk2_position.
                                Vector3 m2pos = scr.selectedObjects[s].roadScr.markersExt[scr.selectedObjects[s].markers[sm]].position;
                                scr.selectedObjects[s].roadScr.baseScript.ODOOQCQDDC(ref m2pos); //Update Spline Markers

                                mk2_position.vector3Value = m2pos;
                            }
                            else if (updateType == 13)
                            {
                                mk2_bridgeObject.boolValue = boolValue;
                            }
                            else if (updateType == 14)
                            {
                                mk2_customColor.colorValue = c;
                            }


                            // Changes are applied only when the bound marker still exists.
                            if (m_SerMarker2.targetObject != null) m_SerMarker2.ApplyModifiedProperties();
                        }


                    }

                    // After each selected object, the primary marker properties are applied and
                    // the road is rebuilt with OCOODODQOQ and OCDQDDOCOO. This happens once per
                    // selected object, so three selected objects cause three passes.
                    m_SerMarker.ApplyModifiedProperties();
                    scr.selectedObjects[s].roadScr.OCOODODQOQ(false, scr.OQQCDOODQD);
                    scr.selectedObjects[s].roadScr.OCDQDDOCOO(false, false);
                    ODQOOOQCDQ.UpdateSideObjectsInScene(scr.selectedObjects[s].roadScr.baseScript);
                }
            }
        }
    }
}
