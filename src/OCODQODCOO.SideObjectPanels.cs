/*
 * Draws two inspector sections for side objects. The first is a road-wide list filtered by a
 * category toolbar, with an activation toggle and a foldout per entry. The second is a per-marker
 * panel for the chosen side object, covering offsets, spline inclusion, rotation and prefab shape
 * nodes. Both rely on bindings from the SerializedBindings partial. The list rebinds m_serSORoad
 * to each entry it draws and applies it in the same pass. The marker panel writes through fo..fy
 * and the sl* marker fields, then applies m_serERSOMarker once GUI.changed is set. Shared state
 * runs through scr: OQODDCQDQQ is the ERModularRoad being edited, OCQQOOQCDQ is the current marker
 * index, and the road's selectedSO picks the side object. Activation changes are recorded for undo
 * before the side-object builder methods run, and edits on a multi-marker selection are copied to
 * the other markers through the second binding set.
 */
using UnityEngine;
using UnityEditor;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    public partial class OCODQODCOO : Editor
    {
        /// <summary>
        /// Draws the road's side-object list for the category chosen in the toolbar. Toggling an
        /// entry's active flag activates or deactivates that side object across the road, with undo
        /// recorded.
        /// </summary>
        public void RoadObjectPropertiesGUI(Event cEvent)
        {
            // A shift-click that closes this foldout sets all five panel foldouts to
            // m_roadOptions' value. For example, closing it with shift held while m_roadOptions is
            // false collapses every panel.
            bool previous_active = m_showRoadSideObjects.boolValue;
            m_showRoadSideObjects.boolValue = DrawFoldout (m_showRoadSideObjects.boolValue, " Side Objects", "http://www.roaddocs.example/EasyRoads3D/v3/html/scene.html#QOQDQOOQDDQOOQ");
            if (cEvent.shift && previous_active != m_showRoadSideObjects.boolValue &&
                previous_active == true) {
                m_camFlyOver.boolValue = m_roadOptions.boolValue;
                m_roadTerrainOptions.boolValue = m_roadOptions.boolValue;
                m_markerSOOptions.boolValue = m_roadOptions.boolValue;
                m_markerOptions.boolValue = m_roadOptions.boolValue;
                m_showRoadSideObjects.boolValue = m_roadOptions.boolValue;
            }

            if (m_showRoadSideObjects.boolValue == true) {
                GUILayout.Space (10f);
                int prevCIndex = scr.soRoadCategoryInt;
                // Toolbar indices are the category numbers compared against sideObject.category
                // below, so soCategoriesStrings must list the categories in that order.
                scr.soRoadCategoryInt = GUILayout.Toolbar (scr.soRoadCategoryInt, soCategoriesStrings, GUILayout.Width (EditorGUIUtility.currentViewWidth - 45f), GUILayout.Height(30));
                GUILayout.Space (10f);

                // soDisplayed counts the entries shown in the current category, so the empty-list
                // message appears when no entry matches.
                int soDisplayed = 0;
                for (int i = 0; i < scr.OQODDCQDQQ.soDataExt.Count; i++) {

                    bool prevActive = scr.OQODDCQDQQ.soDataExt [i].active;
                    bool activeBool = scr.OQODDCQDQQ.soDataExt [i].active;

                    bool lastResult = true;
                    bool roadSODataUpdated = false;

                    // A null sideObject reference is looked up again with
                    // EREditorUtility.ODCQOOOQOD from the entry's id and scr.QOQDQOOQDDQOOQ. If it
                    // is still null, the entry is skipped this frame and the messages are logged.
                    if (scr.OQODDCQDQQ.soDataExt [i].sideObject == null) {
                        scr.OQODDCQDQQ.soDataExt[i].sideObject = EREditorUtility.ODCQOOOQOD (scr.OQODDCQDQQ.soDataExt [i].id, scr.QOQDQOOQDDQOOQ);
                        if (scr.OQODDCQDQQ.soDataExt[i].sideObject == null) {
                            Debug.Log("Missing side objects: Please report with information about the last steps taken");
                            Debug.Log("To Do: add more info in the manual, steps to take to restore missing side objects");
                            lastResult = false;
                        }
                    }
                    if (lastResult) {
                        if (scr.OQODDCQDQQ.soDataExt [i].sideObject.category == scr.soRoadCategoryInt) {
                            soDisplayed++;
                            EditorGUILayout.BeginHorizontal ();
                            // An active entry gets a toggle plus a named foldout, and an inactive
                            // one gets a toggle plus a plain label.
                            if (scr.OQODDCQDQQ.soDataExt [i].active) {
                                activeBool = EditorGUILayout.Toggle(activeBool, GUILayout.Width(15));
                                // An active entry is rebound and applied on every pass, while an
                                // inactive one is bound only in the pass where its toggle changes.
                                if (activeBool != prevActive || activeBool) {
                                    SetSerializedRoadSO (i, true, null);
                                    m_serSORoad.Update();
                                    roadSODataUpdated = true;
                                    cb.boolValue = activeBool;

                                    string tbString = "";
                                    GUILayout.Label(tbString, GUILayout.Width(15));
                                    bool prev_exp = cc.boolValue;
                                    // The foldout state is stored per entry in toggleActive.
                                    // Opening it calls ERSideObjectUtility.SynchSoData for the
                                    // entry with false.
                                    cc.boolValue = EditorGUILayout.Foldout(cc.boolValue, scr.OQODDCQDQQ.soDataExt[i].sideObject.name);
                                    if (prev_exp != cc.boolValue && cc.boolValue == true) {
                                        ERSideObjectUtility.SynchSoData(scr.OQODDCQDQQ.soDataExt[i],false);
                                    }
                                }
                            } else {
                                activeBool = EditorGUILayout.Toggle(activeBool, GUILayout.Width(15));
                                GUILayout.Label("  " +scr.OQODDCQDQQ.soDataExt [i].sideObject.name);
                                if (activeBool != prevActive || activeBool) {
                                    SetSerializedRoadSO (i, true, null);
                                    m_serSORoad.Update();
                                    roadSODataUpdated = true;
                                    cb.boolValue = activeBool;
                                }
                            }
                            EditorGUILayout.EndHorizontal ();

                            bool updateDistance = false;
                            // Detailed controls appear only when the entry is active and expanded.
                            // DisplayRoadSoControls sets updateDistance through its ref argument.
                            if (activeBool) {
                                if (cb.boolValue) {
                                    if (cc.boolValue) {
                                        DisplayRoadSoControls (scr.OQODDCQDQQ.soDataExt [i], scr.OQODDCQDQQ, i, ref updateDistance, true);
                                    }
                                }
                            }
                            if (roadSODataUpdated)
                                if(m_serSORoad.targetObject!= null )
                                    m_serSORoad.ApplyModifiedProperties();

                            // When distances changed, the entry's side object is processed by
                            // ODCCQDQODD and then OCCDOQCQDO, and the last active scene view is
                            // repainted.
                            if (updateDistance) {
                                ERSideObjectBuilder.ODCCQDQODD(scr, scr.OQODDCQDQQ, scr.OQODDCQDQQ.soDataExt [i].sideObject);
                                ERSideObjectBuilder.OCCDOQCQDO (scr, scr.OQODDCQDQQ, scr.OQODDCQDQQ.soDataExt [i].sideObject);
                                ((EditorWindow)SceneView.lastActiveSceneView).Repaint ();
                            }

                            if (prevActive != scr.OQODDCQDQQ.soDataExt [i].active) {
                                // The undo set holds every marker, each non-null marker
                                // side-object entry and scr itself. Only the deactivation branch
                                // records it.
                                List<UnityEngine.Object> arrayObjects = new List<Object> ();

                                // undo
                                foreach (ERMarkerExt markerScr in scr.OQODDCQDQQ.markersExt) {
                                    arrayObjects.Add (markerScr);
                                    foreach (ERSOMarkerExt spoData in markerScr.soData) {
                                        if (spoData != null)
                                            arrayObjects.Add (spoData);
                                    }
                                }
                                arrayObjects.Add (scr);

                                if (scr.OQODDCQDQQ.soDataExt [i].active) {
                                    // Pending edits on the marker's side-object binding are
                                    // applied before the builder call, and the whole road is
                                    // registered for undo because OQDQQQQCCC receives it. Its
                                    // return value is stored as the road-updated flag.
                                    if(m_serERSOMarker!=null)
                                        if(m_serERSOMarker.targetObject!= null )
                                            m_serERSOMarker.ApplyModifiedProperties();

                                    Undo.RecordObject (scr, "Activate Side Object");
                                    Undo.RegisterCompleteObjectUndo (scr.OQODDCQDQQ, "Activate Side Object");
                                    m_roadUpdated.boolValue = ERSideObjectBuilder.OQDQQQQCCC (scr.OQODDCQDQQ, scr.OQODDCQDQQ.soDataExt [i].sideObject);

                                    // After activation, the marker side-object binding is rebuilt
                                    // for the index held in bn.
                                    SetSerializedSOMarker(scr.OQODDCQDQQ, scr.OCQQOOQCDQ, bn.intValue);

                                } else {
                                    // Deactivation records the markers and their side-object
                                    // entries collected above before ODCDOODDQC runs on them. Its
                                    // parRelocated out value forces a road update, and the marker
                                    // side-object binding is cleared.
                                    Undo.RecordObjects (arrayObjects.ToArray (), "Deactivate Side Object");

                                    bool parRelocated = false;
                                    ERSOMarkerExt[] tempSOData = ERSideObjectBuilder.ODCDOODDQC (scr.OQODDCQDQQ, scr.OQODDCQDQQ.soDataExt [i].sideObject, ref parRelocated);
                                    if (parRelocated)
                                        m_roadUpdated.boolValue = true;

                                    m_serERSOMarker = null;
                                }

                                // For markers after the first, a selectedSO beyond the marker's
                                // entry count falls back to 0. For example, 1 remaining entry with
                                // selectedSO 1 resets to 0.
                                if (scr.OCQQOOQCDQ > 0) {
                                    if (scr.OQODDCQDQQ.selectedSO >= scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].soData.Count) {
                                        scr.OQODDCQDQQ.selectedSO = 0;
                                    }
                                }

                            }
                        }
                    }
                }

                if (scr.OQODDCQDQQ.soDataExt.Count == 0 || soDisplayed == 0) {
                    GUILayout.Label ("  No Side Objects Available");
                }

                GUILayout.Space (30f);
            }
        }

        /// <summary>
        /// Draws the settings panel for the selected marker's chosen side object and returns
        /// roadUpdate, set to true when an edit needs the road rebuilt. Each early return hands
        /// back the incoming value untouched, covering no road, no marker selected, an empty marker
        /// list, an out-of-range marker index or a null soData list.
        /// </summary>
        public bool RoadObjectDefinitionsGUI(ref bool roadUpdate, Event cEvent)
        {
            if (scr.OQODDCQDQQ == null || scr.OCQQOOQCDQ == -1) {
                return roadUpdate;
            } else if (scr.OQODDCQDQQ.markersExt.Count == 0) {
                return roadUpdate;
            } else if (scr.OCQQOOQCDQ >= scr.OQODDCQDQQ.markersExt.Count || scr.OCQQOOQCDQ < 0) {
                return roadUpdate;
            } else if (scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].soData == null) {
                return roadUpdate;
            } else {
                // The road's sideObjectNames is refreshed on every pass. If selectedSO is not
                // below its length, bn is reset to 0 and the binding rebuilt, and with no names at
                // all the method returns. For example, 3 names with selectedSO 3 reset it to 0.
                scr.OQODDCQDQQ.sideObjectNames = ERSideObjectBuilder.OOCOQCDODQ (scr.OQODDCQDQQ);
                if (scr.OQODDCQDQQ.sideObjectNames.Length > scr.OQODDCQDQQ.selectedSO ) {
                    //do nothing, it's fine
                } else {
                    bn.intValue = 0;
                    SetSerializedSOMarker(scr.OQODDCQDQQ, scr.OCQQOOQCDQ, bn.intValue);
                    if (scr.OQODDCQDQQ.sideObjectNames.Length > bn.intValue) {
                        //do nothing, it's fine
                    } else {
                        return roadUpdate;
                    }
                }
                if (scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].soData.Count == 0)
                    return roadUpdate;

                if(scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].soData.Count > 0) {

                    // check if multiple markers are selected
                    bool multiSelect = false;
                    // Only the first selection group is checked: more than one marker in it turns
                    // on multiSelect, which disables the offsets and copies the active flag to the
                    // other selected markers.
                    if(scr.selectedObjects.Count > 0) {
                        if(scr.selectedObjects[0].markers.Count > 1) {
                            multiSelect = true;
                        
                        }
                    }

                    // The same shift-close shortcut as the side-object list applies to this
                    // foldout.
                    bool prev_exp = m_markerSOOptions.boolValue;
                    m_markerSOOptions.boolValue = DrawFoldout (m_markerSOOptions.boolValue, " Marker Side Object Settings", "http://www.roaddocs.example/EasyRoads3D/v3/html/scene.html#markerSideObjectSettings");
                    if (cEvent.shift && prev_exp != m_markerSOOptions.boolValue &&
                        prev_exp == true) {
                        m_camFlyOver.boolValue = m_roadOptions.boolValue;
                        m_roadTerrainOptions.boolValue = m_roadOptions.boolValue;
                        m_markerSOOptions.boolValue = m_roadOptions.boolValue;
                        m_markerOptions.boolValue = m_roadOptions.boolValue;
                        m_showRoadSideObjects.boolValue = m_roadOptions.boolValue;
                    }

                    if (m_markerSOOptions.boolValue) {
                        GUILayout.Space (20f);

                        int prevCb = bn.intValue;
                        // bn writes the road's selectedSO through the road binding. On a change,
                        // the marker side-object binding is rebuilt, the selected road SO marker
                        // is cleared to -1, soMarkerVecs/soMarkerDir/soMarkerInt are recomputed
                        // and the scene view is repainted.
                        bn.intValue = EditorGUILayout.Popup("Selected Side Object", bn.intValue, scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].SoNames());

                        if(prevCb != bn.intValue) {
                            SetSerializedSOMarker(scr.OQODDCQDQQ, scr.OCQQOOQCDQ, bn.intValue);
                            scr.selectedRoadSOMarker = -1;
                            ERNetworkTools.CheckGetSoMarkerPositionVecs(scr.OQODDCQDQQ, scr.OCQQOOQCDQ, ref soMarkerVecs, ref soMarkerDir, ref soMarkerInt);
                            ((EditorWindow)SceneView.lastActiveSceneView).Repaint ();
                        }

                        bool activeChanged = GUI.changed;
                        GUI.changed = false;
                        if (scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].soData.Count > scr.OQODDCQDQQ.selectedSO) {
                            //do nothing, it's fine
                        } else {
                            scr.OQODDCQDQQ.selectedSO = 0;
                        }

                        // fo is null until SetSerializedSOMarker has bound it for the first time,
                        // so it is bound here before being read.
                        if (fo == null) {
                            SetSerializedSOMarker(scr.OQODDCQDQQ, scr.OCQQOOQCDQ, scr.OQODDCQDQQ.selectedSO);
                        }

                        bool prevActive = fo.boolValue;
                        fo.boolValue = EditorGUILayout.Toggle ("Active", fo.boolValue);
                        if (prevActive != fo.boolValue) {
                            roadUpdate = true;

                            m_roadUpdated.boolValue = true;

                            SideObject sideObj = scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].soData [scr.OQODDCQDQQ.selectedSO].sideObject;

                            // For an indent-controlling side object, activation calls
                            // SetMarkerIndentAlignment on the first marker of the first selection
                            // group, and deactivation zeroes that marker's left and right
                            // alignment. scr.selectedObjects must be non-empty on this path.
                            if (sideObj.indentController) {
                                if (fo.boolValue == true) {
                                    ERRoadDuplicator.SetMarkerIndentAlignment (scr.selectedObjects[0].roadScr.markersExt [scr.selectedObjects[0].markers[0]], scr.selectedObjects[0].roadScr);
                                } else {

                                    scr.selectedObjects[0].roadScr.markersExt [scr.selectedObjects[0].markers[0]].leftIndentAlignment = 0;
                                    scr.selectedObjects[0].roadScr.markersExt [scr.selectedObjects[0].markers[0]].rightIndentAlignment = 0;
                                }
                            }

                            // Activating a bridge side object first stores the marker's control
                            // type, indents and surroundings in its prev* fields so deactivation
                            // can restore them. For UnityGameObject types, the side object's
                            // control type, plus indent and surrounding values when non-zero, are
                            // written through the marker bindings. A markerIndent of 0 leaves the
                            // indents as they were.
                            if (sideObj.bridgeObject && fo.boolValue == true) {
                                ERMarkerExt tempMarker = scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ];
                                Undo.RecordObject (tempMarker, "Road Changes");

                                if (sideObj.objectType == SideObject.objTypes.UnityGameObject) {
                                    tempMarker.prevControlType = tempMarker.controlType;
                                    tempMarker.prevLeftIndent = tempMarker.leftIndent;
                                    tempMarker.prevRightIndent = tempMarker.rightIndent;
                                    tempMarker.prevLeftSurrounding = tempMarker.leftSurrounding;
                                    tempMarker.prevRightSurrounding = tempMarker.rightSurrounding;
                                    spControlType.intValue = sideObj.markerSplineController;
                                    tempMarker.controlType = tempMarker.prevControlType;

                                    if (sideObj.markerIndent != 0) {
                                        slLeftIndent.floatValue = sideObj.markerIndent;
                                        slRightIndent.floatValue = sideObj.markerIndent;
                                    }
                                    if (sideObj.markerSurrounding != 0) {
                                        slLeftSurrounding.floatValue = sideObj.markerSurrounding;
                                        slRightSurrounding.floatValue = sideObj.markerSurrounding;
                                    }
                                }

                                // Both deformation distances take the side object's
                                // deformationOffset, all marker randomness values are zeroed and
                                // bridgeObject is set.
                                slStartDeform.floatValue = sideObj.deformationOffset;
                                slEndDeform.floatValue = sideObj.deformationOffset;

                                slRandomMinYPosition.floatValue = 0f;
                                slRandomMaxYPosition.floatValue = 0f;
                                slMinRandomYPositionDistance.floatValue = 0f;
                                slMaxRandomYPositionDistance.floatValue = 0f;
                                slRandomMinRotation.floatValue = 0f;
                                slRandomMaxRotation.floatValue = 0f;
                                slMinRandomRotationDistance.floatValue = 0f;
                                slMaxRandomRotationDistance.floatValue = 0f;
                                slNoTerrainDeformation.boolValue = true;

                                // When a next marker exists, it also saves its prev* values and
                                // takes non-zero indent and surrounding values from the side
                                // object. Those values are written straight to the component, not
                                // through a binding.
                                if (scr.OQODDCQDQQ.markersExt.Count > scr.OCQQOOQCDQ + 1) {
                                    tempMarker = scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ + 1];
                                    Undo.RecordObject (tempMarker, "Road Changes");
                                    
                                    if (sideObj.objectType == SideObject.objTypes.UnityGameObject) {
                                        tempMarker.prevControlType = tempMarker.controlType;
                                    }

                                    tempMarker.prevLeftIndent = tempMarker.leftIndent;
                                    tempMarker.prevRightIndent = tempMarker.rightIndent;
                                    tempMarker.prevLeftSurrounding = tempMarker.leftSurrounding;
                                    tempMarker.prevRightSurrounding = tempMarker.rightSurrounding;

                                    if (sideObj.markerIndent != 0) {
                                        tempMarker.leftIndent = sideObj.markerIndent;
                                        tempMarker.rightIndent = sideObj.markerIndent;
                                    }
                                    if (sideObj.markerSurrounding != 0) {
                                        tempMarker.leftSurrounding = sideObj.markerSurrounding;
                                        tempMarker.rightSurrounding = sideObj.markerSurrounding;
                                    }
                                }
                            } else if (sideObj.bridgeObject && fo.boolValue != true) {
                                ERMarkerExt tempMarker = scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ];
                                Undo.RecordObject (tempMarker, "Road Changes");

                                if (sideObj.objectType == SideObject.objTypes.UnityGameObject) {
                                    spControlType.intValue = tempMarker.prevControlType;
                                    slLeftIndent.floatValue = tempMarker.prevLeftIndent;
                                    slRightIndent.floatValue = tempMarker.prevRightIndent;
                                    slLeftSurrounding.floatValue = tempMarker.prevLeftSurrounding;
                                    slRightSurrounding.floatValue = tempMarker.prevRightSurrounding;
                                }

                                slRandomMinYPosition.floatValue = randomMinYPosition.floatValue;
                                slRandomMaxYPosition.floatValue = randomMaxYPosition.floatValue;
                                slMinRandomYPositionDistance.floatValue = minRandomYPositionDistance.floatValue;
                                slMaxRandomYPositionDistance.floatValue = maxRandomYPositionDistance.floatValue;
                                slRandomMinRotation.floatValue = randomMinRotation.floatValue;
                                slRandomMaxRotation.floatValue = randomMaxRotation.floatValue;
                                slMinRandomRotationDistance.floatValue = minRandomRotationDistance.floatValue;
                                slMaxRandomRotationDistance.floatValue = maxRandomRotationDistance.floatValue;
                                slNoTerrainDeformation.boolValue = false;

                                if (scr.OQODDCQDQQ.markersExt.Count > scr.OCQQOOQCDQ + 1) {
                                    tempMarker = scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ + 1];

                                    Undo.RecordObject (tempMarker, "Road Changes");
                                    if (sideObj.objectType == SideObject.objTypes.UnityGameObject) {
                                        tempMarker.controlType = tempMarker.prevControlType;
                                    }

                                    tempMarker.leftIndent = tempMarker.prevLeftIndent;
                                    tempMarker.rightIndent = tempMarker.prevRightIndent;

                                    tempMarker.leftSurrounding = tempMarker.prevLeftSurrounding;
                                    tempMarker.rightSurrounding = tempMarker.prevRightSurrounding;
                                }
                            }

                            // Each other selected marker gets the same active flag on the entry at
                            // the road's selectedSO, through fz, and the same bridgeObject flag,
                            // through es. Both are applied through the second binding set, and the
                            // indent-alignment handling is repeated for each.
                            if (multiSelect) {
                                for (int i = 0; i < scr.selectedObjects[0].markers.Count; i++) {

                                    if (scr.selectedObjects[0].markers[i] != scr.OCQQOOQCDQ) {
                                        SetSerializedSOMarker2(scr.selectedObjects[0].roadScr, scr.selectedObjects[0].markers[i], scr.selectedObjects[0].roadScr.selectedSO);
                                        fz.boolValue = fo.boolValue;
                                        SetSerializedMarker2(scr.selectedObjects[0].roadScr, scr.selectedObjects[0].markers[i]);
                                        m_SerMarker2.Update ();
                                        es.boolValue = slNoTerrainDeformation.boolValue;
                                        if(m_SerMarker2.targetObject!= null )
                                            m_SerMarker2.ApplyModifiedProperties();

                                        if (sideObj.indentController) {
                                            if (fo.boolValue == true) {
                                                ERRoadDuplicator.SetMarkerIndentAlignment (scr.selectedObjects[0].roadScr.markersExt [scr.selectedObjects[0].markers[i]], scr.selectedObjects[0].roadScr);
                                            } else {

                                                scr.selectedObjects[0].roadScr.markersExt [scr.selectedObjects[0].markers[i]].leftIndentAlignment = 0;
                                                scr.selectedObjects[0].roadScr.markersExt [scr.selectedObjects[0].markers[i]].rightIndentAlignment = 0;
                                            }
                                        }
                                        
                                        if(m_serERSOMarker2.targetObject!= null )
                                            m_serERSOMarker2.ApplyModifiedProperties();
                                    }

                                }
                            }
                        }

                        // The start offset's availability depends on the previous marker, and for
                        // marker 0 on a closed track it wraps to the last marker. For example,
                        // with 5 markers it checks index 4. When OQDQCDOQCC returns true, the
                        // offset is forced to 0, marked inactive and its field disabled. Otherwise
                        // it is marked active, and marker 0 on an open track is always active.
                        if (scr.OCQQOOQCDQ != 0 || scr.OQODDCQDQQ.closedTrack == true) {
                           
                            if (scr.OCQQOOQCDQ == 0 && scr.OQODDCQDQQ.closedTrack == true) {
                                if (ERSideObjectBuilder.OQDQCDOQCC (scr.OQODDCQDQQ, scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].soData [scr.OQODDCQDQQ.selectedSO].sideObject, scr.OQODDCQDQQ.markersExt.Count - 1)) {
                                    GUI.enabled = false;
                                    fp.floatValue = 0f;
                                    fq.boolValue = false;
                                } else {
                                    fq.boolValue = true;
                                }

                            } else {

                                if (ERSideObjectBuilder.OQDQCDOQCC (scr.OQODDCQDQQ, scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].soData [scr.OQODDCQDQQ.selectedSO].sideObject, scr.OCQQOOQCDQ - 1)) {
                                    GUI.enabled = false;
                                    fp.floatValue = 0f;
                                    fq.boolValue = false;
                                } else {
                                    fq.boolValue = true;
                                }
                            }

                        } else {
                            fq.boolValue = true;
                        }

                        if (!fo.boolValue || multiSelect ) {
                            GUI.enabled = false;
                        }
                        // A negative start offset on the first marker is clamped, so -2 becomes 0.
                        fp.floatValue = EditorGUILayout.FloatField ("Start Offset", fp.floatValue);
                        if (scr.OCQQOOQCDQ == 0 && fp.floatValue < 0) {
                            fp.floatValue = 0;
                        }
                        if (!multiSelect)
                            GUI.enabled = true;

                        // The end offset mirrors the start offset using the next marker, wrapping
                        // to marker 0 from the last marker on a closed track. On an open track,
                        // the second-to-last marker keeps the field enabled and active even when
                        // the check returns true.
                        if (scr.OCQQOOQCDQ != scr.OQODDCQDQQ.markersExt.Count - 1 || scr.OQODDCQDQQ.closedTrack == true) {
                           
                            if (scr.OQODDCQDQQ.markersExt.Count - 1 == scr.OCQQOOQCDQ && scr.OQODDCQDQQ.closedTrack == true) {
                                if (ERSideObjectBuilder.OQDQCDOQCC (scr.OQODDCQDQQ, scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].soData [scr.OQODDCQDQQ.selectedSO].sideObject, 0)) {
                                    GUI.enabled = false;
                                    fr.floatValue = 0f;
                                    BEAAA.boolValue = false;
                                } else {
                                    BEAAA.boolValue = true;
                                }
                            } else {

                                if (ERSideObjectBuilder.OQDQCDOQCC (scr.OQODDCQDQQ, scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].soData [scr.OQODDCQDQQ.selectedSO].sideObject, scr.OCQQOOQCDQ + 1)) {
                                    GUI.enabled = false;
                                    if (scr.OQODDCQDQQ.closedTrack == false && scr.OQODDCQDQQ.markersExt.Count-2 == scr.OCQQOOQCDQ) {
                                        // ok for the last
                                        GUI.enabled = true;
                                        BEAAA.boolValue = true;
                                    } else {
                                        fr.floatValue = 0f;
                                        BEAAA.boolValue = false;
                                    }
                                } else {
                                    BEAAA.boolValue = true;
                                }
                            }

                        }

                        // The end offset field is also disabled when the road's locked flag is
                        // set.
                        if (!fo.boolValue || multiSelect || r_locked.boolValue) {
                            GUI.enabled = false;
                        }
                        fr.floatValue = EditorGUILayout.FloatField ("End Offset", fr.floatValue);
                        // On an open track, the second-to-last marker's end offset controls the
                        // same side object on the last marker. A non-zero offset deactivates it
                        // and a zero offset reactivates it. For example, with 4 markers and marker
                        // 2 selected, an end offset of 1.5 turns off markersExt[3]'s entry.
                        if (scr.OQODDCQDQQ.closedTrack == false && scr.OCQQOOQCDQ == scr.OQODDCQDQQ.markersExt.Count - 2) {
                            if(fr.floatValue != 0 && scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ+1].soData [scr.OQODDCQDQQ.selectedSO].active == true) {
                                SetSerializedSOMarker2(scr.OQODDCQDQQ, scr.OCQQOOQCDQ+1, scr.OQODDCQDQQ.selectedSO);
                                m_serERSOMarker2.Update ();
                                fz.boolValue = false;
                                if(m_serERSOMarker2.targetObject!= null )
                                    m_serERSOMarker2.ApplyModifiedProperties();

                            } else if(fr.floatValue == 0 && !scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ+1].soData [scr.OQODDCQDQQ.selectedSO].active) {
                                SetSerializedSOMarker2(scr.OQODDCQDQQ, scr.OCQQOOQCDQ+1, scr.OQODDCQDQQ.selectedSO);
                                m_serERSOMarker2.Update ();
                                fz.boolValue = true;
                                if(m_serERSOMarker2.targetObject!= null )
                                    m_serERSOMarker2.ApplyModifiedProperties();

                            }
                        }
                        if (!multiSelect && fo.boolValue && !r_locked.boolValue)
                            GUI.enabled = true;

                        bool prevIncludeSpline = CEAA0.boolValue;
                        CEAA0.boolValue = EditorGUILayout.Toggle ("Include in Spline Shape", CEAA0.boolValue);
                        // The first and last markers are always kept in the spline shape, whatever
                        // the toggle shows.
                        if (scr.OCQQOOQCDQ == 0 || scr.OCQQOOQCDQ == scr.OQODDCQDQQ.markersExt.Count - 1)
                            CEAA0.boolValue = true;

                        fs.floatValue = EditorGUILayout.FloatField ("Sideways Distance", fs.floatValue);
                        ft.floatValue = EditorGUILayout.FloatField ("Rotation Angle", ft.floatValue);
                        // A rotation angle of 0 disables the rotation distance and center fields
                        // that follow.
                        if (ft.floatValue == 0)
                            GUI.enabled = false;

                        fu.floatValue = EditorGUILayout.FloatField ("  Rotation Distance", fu.floatValue);
                        fv.floatValue = EditorGUILayout.FloatField ("  Rotation Center Position", fv.floatValue);

                        GUILayout.Space (5f);

                        if(!multiSelect && !r_locked.boolValue)
                            GUI.enabled = true;

                        // Shape-node controls appear only for PrefabMarker side objects when a
                        // node is selected. They read the marker's nodeList directly and write it
                        // through fx.
                        if (scr.OQODDCQDQQ != null && scr.OCQQOOQCDQ != -1 && scr.selectedMarkerSONode != -1 && scr.OCQQOOQCDQ < scr.OQODDCQDQQ.markersExt.Count) {
                            ERSOMarkerExt soMarkerExt = scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].soData [scr.OQODDCQDQQ.selectedSO];
                            if (soMarkerExt.sideObject != null) {
                                if (soMarkerExt.sideObject.objectType == SideObject.objTypes.PrefabMarker) {
                                    List<Vector3> customShape = soMarkerExt.nodeShapeVecsGlobal;

                                    EditorGUILayout.Space ();
                                    GUILayout.Label ("Shape Node Settings", EditorStyles.boldLabel);
                                    EditorGUILayout.BeginHorizontal ();
                                    GUILayout.Label ("Selected Node: " + (scr.selectedMarkerSONode + 1));

                                    // Reset copies each selected node's default from the side
                                    // object's nodeList. scr.selectedMarkerSONode is overwritten
                                    // on every step and ends on the last selected node.
                                    if (GUILayout.Button ("Reset")) {
                                        for (int i = 0; i < scr.selectedMarkerSONodes.Count; i++) {
                                            scr.selectedMarkerSONode = scr.selectedMarkerSONodes [i];
                                            SetSerializedMarkerSOShapeNode ();
                                            fx.vector2Value = soMarkerExt.sideObject.nodeList [scr.selectedMarkerSONode];
                                        }
                                        m_roadUpdated.boolValue = true;
                                    }

                                    // Reset All restores every node in the same way and leaves the
                                    // selection on the last node.
                                    if (GUILayout.Button ("Reset All")) {
                                        for (int i = 0; i < soMarkerExt.nodeList.Count; i++) {
                                            scr.selectedMarkerSONode = i;
                                            SetSerializedMarkerSOShapeNode ();
                                            fx.vector2Value = soMarkerExt.sideObject.nodeList [i];
                                        }
                                        m_roadUpdated.boolValue = true;
                                    }
                                    EditorGUILayout.EndHorizontal ();

                                    Vector2 prevNodeVector = soMarkerExt.nodeList [scr.selectedMarkerSONode];
                                    Vector2 nodeVector = EditorGUILayout.Vector2Field ("Node Offset Values", prevNodeVector);

                                    // Only the edited component is copied to every selected node.
                                    // If x changed, x is written; otherwise y is. For example,
                                    // nodes (0.5, 2) and (1, 4) with x edited to 0.8 become (0.8,
                                    // 2) and (0.8, 4).
                                    if (soMarkerExt.nodeList [scr.selectedMarkerSONode] != nodeVector) {
                                        Vector2 tempVec = soMarkerExt.nodeList [scr.selectedMarkerSONode];

                                        for (int i = 0; i < scr.selectedMarkerSONodes.Count; i++) {
                                            scr.selectedMarkerSONode = scr.selectedMarkerSONodes [i];
                                            SetSerializedMarkerSOShapeNode ();
                                            Vector2 prevVec = fx.vector2Value;
                                            if (tempVec.x != nodeVector.x)
                                                prevVec.x = nodeVector.x;
                                            else
                                                prevVec.y = nodeVector.y;

                                            fx.vector2Value = prevVec;
                                        }
                                    }

                                    // A change of shape transition type flags the road for
                                    // rebuilding.
                                    int prevSCs = fy.intValue;
                                    fy.intValue = EditorGUILayout.Popup ("Shape Transition", fy.intValue, soShapeStrings);
                                    if (prevSCs != fy.intValue)
                                        m_roadUpdated.boolValue = true;
                                }
                            }
                        }
                        GUILayout.Space (5f);

                        // When the active flag changed on a road that is not itself a side object,
                        // a bridge side object sets or clears the marker's bridgeObject flag, both
                        // directly and through the binding. The road is then rebuilt with
                        // UpdateRoad(false, false) and the scene's side objects refreshed.
                        if (GUI.changed) {
                            if (scr.OQODDCQDQQ != null) {
                                if (!scr.OQODDCQDQQ.isSideObject && prevActive != fo.boolValue) {
                                    if (scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].soData [scr.OQODDCQDQQ.selectedSO].sideObject.bridgeObject) {
                                        if (!prevActive) {
                                            scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].bridgeObject = true;
                                            slNoTerrainDeformation.boolValue = true;
                                        } else {
                                            scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].bridgeObject = false;
                                            slNoTerrainDeformation.boolValue = false;

                                        }
                                    }

                                    scr.OQODDCQDQQ.UpdateRoad(false,false);
                                    EREditorUtility.UpdateSideObjectsInScene (scr);

                                }

                                // A change in spline inclusion clears the selected road SO marker
                                // and recomputes the side-object marker position vectors.
                                if (prevIncludeSpline != CEAA0.boolValue) {
                                    scr.selectedRoadSOMarker = -1;
                                    ERNetworkTools.CheckGetSoMarkerPositionVecs(scr.OQODDCQDQQ, scr.OCQQOOQCDQ, ref soMarkerVecs, ref soMarkerDir, ref soMarkerInt);
                                }

                            }

                            // The marker's side-object edits are applied before ODDDQDCQDD
                            // processes the marker and ODCCQDQODD and OCCDOQCQDO process its side
                            // object. The pass then repaints the scene view and reports a road
                            // update.
                            if(m_serERSOMarker!=null)
                                m_serERSOMarker.ApplyModifiedProperties();

                            ERSideObjectBuilder.ODDDQDCQDD (scr.OQODDCQDQQ, scr.OCQQOOQCDQ);
                            ERSideObjectBuilder.ODCCQDQODD(scr, scr.OQODDCQDQQ, scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].soData [scr.OQODDCQDQQ.selectedSO].sideObject);
                            ERSideObjectBuilder.OCCDOQCQDO (scr, scr.OQODDCQDQQ, scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].soData [scr.OQODDCQDQQ.selectedSO].sideObject);
                            ((EditorWindow)SceneView.lastActiveSceneView).Repaint ();
                            roadUpdate = true;
                        }

                        GUI.changed = activeChanged;

                        EditorGUILayout.Space ();
                    }
                    
                }
                return roadUpdate;
            }
        }
    }
}
