using UnityEditor;
using UnityEngine;
using System.Collections.Generic;
using EasyRoads3Dv3;
#if UNITY_5_4 || UNITY_5_5 || UNITY_5_6 || UNITY_2017_1_OR_NEWER
using UnityEditor.SceneManagement;
#endif

namespace EasyRoads3Dv3Editor {
    public partial class ODQCQCQCCD : Editor {

        public override void OnInspectorGUI () {
           
            if (scr.lockRoadNetwork || lockInspector) return;

            Event e = Event.current;

            if (scr.transform.Find("Temp Crossing Prefabs")) {
                Transform tempPrefabs = scr.transform.Find("Temp Crossing Prefabs");
                foreach (Transform child in tempPrefabs) {
                    Selection.activeGameObject = child.gameObject;
                    ignoreSelectionFlag = true;
                    Debug.LogError("EasyRoads3Dv3: A source prefab is still in the scene.Please Save / Delete this prefab first before continuing work on the road network itself.");
                    GUIUtility.ExitGUI();
                    break;
                }
            }

            bool execSplitAtMarker = false;
            bool execJoinRoads = false;
            bool insertConnector = false;
            bool createFlag = false;
            bool updateGeometryCheckFlag = false;
            terrainsUpdated = false;
            scr.roadUpdated = false;
            bool doMaterialUpdate = false;
            bool doDeselect = false;
            bool updateMarker = false;
            bool applyModified = true;
            Material[] mats = null;

            float width = EditorGUIUtility.currentViewWidth;
            currentViewWidth = 115;
            int rightFix = (int)(width - currentViewWidth);

            if (Screen.width < 375) currentViewWidth = 115;
            else {
                float lerpVal = (width - 277f) / 1238f;
                currentViewWidth = (int)(Mathf.Lerp(0.36f, 0.42f, lerpVal) * width);
            }

            if (scr.OCCQDDCDOD != scr.OCCCODDQOC) {
                scr.SetRoadTypeList();
            }
       
            if (m_SerObj.targetObject != null) m_SerObj.Update();
            if (scr.OCCQDDCDOD != null) {
                if (m_SerRoad != null) {
                    try {
                        if (m_SerRoad.targetObject != null) m_SerRoad.Update();
                        else {
                            SetSerializedRoad(scr.OCCQDDCDOD, scr.OQQCDOODQD);
                            m_SerRoad.Update();
                        }
                    }
                    catch {
                        SetSerializedRoad(scr.OCCQDDCDOD, scr.OQQCDOODQD);
                    }
                }
                if (m_SerMarker != null) {
                    try {
                        if (m_SerMarker.targetObject != null) m_SerMarker.Update();
                        else {
                            SetSerializedRoad(scr.OCCQDDCDOD, scr.OQQCDOODQD);
                            m_SerMarker.Update();
                        }
                    }
                    catch {
                        SetSerializedRoad(scr.OCCQDDCDOD, scr.OQQCDOODQD);
                    }
                }
                if (m_serERSOMarker != null) {
                    try {
                        if (m_serERSOMarker.targetObject != null) m_serERSOMarker.Update();
                    }
                    catch {

                    }
                }
            }

            if (tempToolbarInt != m_toolbarInt.intValue) {
                scr.selectedRoadType = 0;
            }
            tempToolbarInt = m_toolbarInt.intValue;
            GUILayout.Space(15);
            int prevTab = m_toolbarInt.intValue;
            m_toolbarInt.intValue = GUILayout.Toolbar(m_toolbarInt.intValue, scr.menuTexs, GUILayout.Height(30));

            if (prevTab != m_toolbarInt.intValue) {
                if (m_terrainDone.boolValue && m_toolbarInt.intValue != 3) {
                    m_toolbarInt.intValue = 3;
                }
                else {
                    //remove the terrain right here
                    if (scr.terrainDone) {
                        EditorUtility.DisplayProgressBar("Restore Terrain...", "...", 0f);
                        scr.ODDQDODDDO(true);
                        m_terrainDone.boolValue = false;
                        EditorUtility.ClearProgressBar();
                    }
                    selectedERMarker = -1;
                    selectedPrefab = -1;
                    createFlag = true;

                    if (prevTab == 4) {
                        EROQODQOQQQOEditor.OOQDQCCCCQ(scr);
                    }

                    if (m_toolbarInt.intValue == 5) {
                        if (m_SerObj.targetObject != null) m_SerObj.ApplyModifiedProperties();
                        if (m_SerObj.targetObject != null) m_SerObj.Update();
                    }
                }
            }

            EditorGUILayout.Space();

            //TAB 1
            if (m_toolbarInt.intValue == 0) {
                EditorGUILayout.Space();
                HeaderGUI(" Scene Control", "", scr.menuTexs[0]);
                GUILayout.Space(20);


                if (meshBridgeFlag) {
                    EditorGUILayout.HelpBox("\n  Align Bridge:  \n", MessageType.None, true);

                    EditorGUILayout.Space();
                    if (meshBridgeHeightFlag) {
                        if (GUILayout.Button("Align Secondary Road Height to Bridge")) {
                            ODQOOOQCDQ.SetBridgeAlignment(scr, scr.selectedObjects, 0, true, false, false);
                        }

                        if (GUILayout.Button("Align Bridge height to Secondary road")) {
                            ODQOOOQCDQ.SetBridgeAlignment(scr, scr.selectedObjects, 1, true, false, false);
                        }
                    }

                    if (meshBridgeLengthFlag) {
                        if (GUILayout.Button("Match Bridge Length")) {
                            ODQOOOQCDQ.SetBridgeAlignment(scr, scr.selectedObjects, 1, false, true, false);
                        }
                    }
                    if (meshBridgeAlignRoadFlag) {
                        if (GUILayout.Button("Align Secondary Road With Bridge")) {
                            ODQOOOQCDQ.SetBridgeAlignment(scr, scr.selectedObjects, 1, false, false, true);
                        }
                    }

                    if (meshBridgeHeightFlag && meshBridgeLengthFlag && meshBridgeAlignRoadFlag) {
                        EditorGUILayout.Space();
                        if (GUILayout.Button("Apply All (Secondary Road Height to Bridge)")) {
                            ODQOOOQCDQ.SetBridgeAlignment(scr, scr.selectedObjects, 0, true, true, true);
                        }

                        if (GUILayout.Button("Apply All (Bridge height to Secondary road)")) {
                            ODQOOOQCDQ.SetBridgeAlignment(scr, scr.selectedObjects, 1, true, true, true);
                        }
                    }
                }
                else if (alignMarkersFlag) {
                    EditorGUILayout.Space();
                    EditorGUILayout.HelpBox("\n  Align Markers:  \n", MessageType.None, true);

                    EditorGUILayout.Space();
                    if (GUILayout.Button("Align XYZ")) {
                        for (int i = 0; i < scr.selectedObjects.Count; i++) {
                            for (int a = 0; a < scr.selectedObjects[i].roadScr.markersExt.Count; a++) {
                                Undo.RecordObject(scr.selectedObjects[i].roadScr.markersExt[a], "Road Change");
                            }
                        }
                        OQOQCQDOOO.OOQQQQQQQO(scr.selectedObjects, 0);
                        scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                        scr.OCCQDDCDOD = null;
                        scr.OQQCDOODQD = -1;
                    }
                    if (GUILayout.Button("Align XZ - Snap to Terrain")) {
                        for (int i = 0; i < scr.selectedObjects.Count; i++) {
                            for (int a = 0; a < scr.selectedObjects[i].roadScr.markersExt.Count; a++) {
                                Undo.RecordObject(scr.selectedObjects[i].roadScr.markersExt[a], "Road Change");
                            }
                        }
                        OQOQCQDOOO.OOQQQQQQQO(scr.selectedObjects, 1);
                        scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                        scr.OCCQDDCDOD = null;
                        scr.OQQCDOODQD = -1;
                    }
                    if (GUILayout.Button("Distribute Y Evenly")) {
                        for (int i = 0; i < scr.selectedObjects.Count; i++) {
                            for (int a = 0; a < scr.selectedObjects[i].roadScr.markersExt.Count; a++) {
                                Undo.RecordObject(scr.selectedObjects[i].roadScr.markersExt[a], "Road Change");
                            }
                        }
                        OQOQCQDOOO.OOQQQQQQQO(scr.selectedObjects, 2);
                        scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                        scr.OCCQDDCDOD = null;
                        scr.OQQCDOODQD = -1;
                    }
                }

                if (joinRoadsFlag) {
                    EditorGUILayout.Space();
                    EditorGUILayout.HelpBox("\n  Join Roads:  \n", MessageType.None, true);

                    EditorGUILayout.Space();
                    if (GUILayout.Button("Join Selected Roads")) {
                        execJoinRoads = true;
                    }
                }

                else if (scr.OCCQDDCDOD != null) {

                    //check if there are new side objects added to the scene
                    if (scr.OCCQDDCDOD.soDataExt.Count != scr.QOQDQOOQDDQOOQ.Count) {
                        ODQOOOQCDQ.ResetSideObjectsOnRoad(scr, scr.OCCQDDCDOD);
                    }

                    EditorGUILayout.Space();
                    EditorGUILayout.HelpBox("\n  \n", MessageType.None, true);
                    GUILayout.Space(-32);
                    EditorGUILayout.BeginHorizontal();
                    GUILayout.Space(15);
                    if (!scr.OCCQDDCDOD.isSideObject) GUILayout.Label(scr.selRoadTexture);
                    else GUILayout.Label(scr.menuTexs[5]);
                    GUILayout.Label(scr.OCCQDDCDOD.gameObject.name);
                    GUILayout.FlexibleSpace();

                    lockedstyle = new GUIStyle(GUI.skin.label);
                    lockedstyle.contentOffset = new Vector2(0, 3);
                    if (r_locked == null) SetSerializedRoad(scr.OCCQDDCDOD, scr.OQQCDOODQD);
                    if (r_locked.boolValue) {
                        if (GUILayout.Button(scr.lockedTexture, lockedstyle, GUILayout.Width(19), GUILayout.Height(19))) {
                            r_locked.boolValue = false;
                            roadScripts = ODQOOOQCDQ.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), scr.hideLockedObjects, scr.OCCQDDCDOD, false);
                        }
                    }
                    else {
                        if (GUILayout.Button(scr.unLockedTexture, lockedstyle, GUILayout.Width(19), GUILayout.Height(19))) {
                            r_locked.boolValue = true;
                            if (scr.hideLockedObjects) {
                                doDeselect = true;
                            }
                            roadScripts = ODQOOOQCDQ.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), scr.hideLockedObjects, scr.OCCQDDCDOD, true);
                        }
                    }

                    if (GUILayout.Button("?", GUILayout.Width(20))) {
                        Application.OpenURL("http://www.roadbuilder.example/EasyRoads3D/v3/html/scene.html#roadProperties");
                    }
                    GUILayout.Space(10);

                    EditorGUILayout.EndHorizontal();
                    GUILayout.Space(10);


                    if (!scr.OCCQDDCDOD.isSideObject) {
                        EditorGUILayout.BeginHorizontal();
                        GUILayout.FlexibleSpace();
                        GUILayout.Label("Total Length: " + scr.OCCQDDCDOD.totalDistanceString + ", " + scr.OCCQDDCDOD.vertsStats + " verts, " + scr.OCCQDDCDOD.trisStats + " tris    ");
                        EditorGUILayout.EndHorizontal();
                    }
                    else {
                        EditorGUILayout.BeginHorizontal();
                        GUILayout.FlexibleSpace();
                        GUILayout.Label("Total Length: " + scr.OCCQDDCDOD.totalDistanceString);
                        EditorGUILayout.EndHorizontal();
                    }

                    EditorGUILayout.Space();

                    if (scr.OCCQDDCDOD.markersExt.Count == 0) {
                        EditorGUILayout.HelpBox("\n  New Road: Use Shift + click to add markers\n", MessageType.None, true);

                    }
                    else {
                        if (r_locked.boolValue) GUI.enabled = false;
                        bool boolTmp = m_roadOptions.boolValue;
                        m_roadOptions.boolValue = ShowOptionsHeader(m_roadOptions.boolValue, " Road Settings", "http://www.roadbuilder.example/EasyRoads3D/v3/html/scene.html#roadProperties");
                        if (boolTmp != m_roadOptions.boolValue && e.shift) {
                            m_showRoadSideObjects.boolValue = m_markerOptions.boolValue = m_markerSOOptions.boolValue = m_roadTerrainOptions.boolValue = m_camFlyOver.boolValue = false;
                        }
                        if (m_roadOptions.boolValue) {
                            GUILayout.Space(20);

                            string tmpName = scr.OCCQDDCDOD.roadName;
                            r_name.stringValue = EditorGUILayout.TextField(new GUIContent(" Road Name: ", " The name of the road "), r_name.stringValue);

                            if (tmpName != r_name.stringValue) {
                                scr.OCCQDDCDOD.gameObject.name = r_name.stringValue;
                            }

                            #region roadtype
                            bool guiFlag = GUI.enabled;
                            GUI.enabled = scr.roadTypeUpdateFlag;
                            int cRoadType = m_selectedRoadRoadType.intValue;
                            m_selectedRoadRoadType.intValue = EditorGUILayout.Popup(" Road Type", m_selectedRoadRoadType.intValue, ERRoadTypes.RoadNames(scr.inspRoadTypes));
                            if (cRoadType != m_selectedRoadRoadType.intValue) {
                                Undo.RecordObject(scr.OCCQDDCDOD, "Road Type Change");
                                Undo.RegisterFullObjectHierarchyUndo(scr.gameObject, "Road Type Change");
                                foreach (ERMarkerExt mEx in scr.OCCQDDCDOD.markersExt) {
                                    Undo.RecordObject(mEx, "Road Type Change");
                                }

                                bool activeChildSO, activeOtherSO;
                                activeChildSO = activeOtherSO = false;

                                if (cRoadType > 0) {
                                    ERRoadTypes.HasActiveSideObjects(scr.roadTypes[scr.inspRoadTypeInts[cRoadType - 1]].soDataExt, scr.OCCQDDCDOD.soDataExt, ref activeChildSO, ref activeOtherSO);
                                }
                                else {
                                    ERRoadTypes.HasActiveSideObjects(null, scr.OCCQDDCDOD.soDataExt, ref activeChildSO, ref activeOtherSO);
                                }

                                //if bothe the road type side objects and other side objects are active ask which to remove
                                if (activeChildSO && activeOtherSO) {
                                    int sel = EditorUtility.DisplayDialogComplex("Active Side Objects",
                                                                                 "The selected road has both current road type related side objects and other side objects active.\n\nPlease select which side objects to remove or press Close?",
                                                                                 "Remove Road Type Side Objects",
                                                                                 "Remove All",
                                                                                 "Close");

                                    //remove child SO
                                    if (sel == 0) {

                                        List<ERSORoadExt> typeSO = scr.roadTypes[scr.inspRoadTypeInts[cRoadType - 1]].soDataExt;
                                        List<ERSORoadExt> currSO = scr.OCCQDDCDOD.soDataExt;

                                        foreach (ERSORoadExt typeInfo in typeSO) {
                                            if (typeInfo.active) {
                                                foreach (ERSORoadExt currInfo in currSO) {
                                                    if (typeInfo.id == currInfo.id) {
                                                        if (currInfo.active) {
                                                            Undo.RecordObject(currInfo, "Road Type Change");
                                                            currInfo.active = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    //remove all SO
                                    else if (sel == 1) {
                                        List<ERSORoadExt> currSO = scr.OCCQDDCDOD.soDataExt;
                                        foreach (ERSORoadExt currInfo in currSO) {
                                            if (currInfo.active) {
                                                Undo.RecordObject(currInfo, "Road Type Change");
                                                currInfo.active = false;
                                            }
                                        }
                                    }
                                }

                                //only remove children
                                else if (activeChildSO) {
                                    if (EditorUtility.DisplayDialog("Active Side Objects", "The selected road has side objects active related to the current road type.\n\nShould these side objects be removed?", "Yes", "No")) {
                                        List<ERSORoadExt> typeSO = scr.roadTypes[scr.inspRoadTypeInts[cRoadType - 1]].soDataExt;
                                        List<ERSORoadExt> currSO = scr.OCCQDDCDOD.soDataExt;

                                        foreach (ERSORoadExt typeInfo in typeSO) {
                                            if (typeInfo.active) {
                                                foreach (ERSORoadExt currInfo in currSO) {
                                                    if (typeInfo.id == currInfo.id) {
                                                        if (currInfo.active) {
                                                            Undo.RecordObject(currInfo, "Road Type Change");
                                                            currInfo.active = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                //only remove other
                                else if (activeOtherSO) {
                                    if (EditorUtility.DisplayDialog("Active Side Objects", "The selected road has side objects active.\n\nShould these side objects be removed?", "Yes", "No")) {
                                        List<ERSORoadExt> currSO = scr.OCCQDDCDOD.soDataExt;
                                        foreach (ERSORoadExt currInfo in currSO) {
                                            if (currInfo.active) {
                                                Undo.RecordObject(currInfo, "Road Type Change");
                                                currInfo.active = false;
                                            }
                                        }
                                    }
                                }

                                //new road type activate side objects
                                if (m_selectedRoadRoadType.intValue > 0) {
                                    activeChildSO = activeOtherSO = false;
                                    ERRoadTypes.HasActiveSideObjects(null, scr.roadTypes[scr.inspRoadTypeInts[m_selectedRoadRoadType.intValue - 1]].soDataExt, ref activeChildSO, ref activeOtherSO);
                                    if (activeOtherSO) {
                                        if (EditorUtility.DisplayDialog("Active Side Objects", "The new road type has active side objects.\n\nAdd these side objects to the road?", "Yes", "No")) {
                                            ERRoadTypes.AssignSideObjects(scr, scr.inspRoadTypeInts[m_selectedRoadRoadType.intValue - 1] + 1, scr.OCCQDDCDOD);
                                        }
                                    }
                                }

                                scr.selectedMarkerNode = scr.selectedMarkerSONode = -1;
                                updateMarker = true;

                                if (m_selectedRoadRoadType.intValue > 0) {
                                    OQOQCQDOOO.UpdateRoadType(scr, scr.inspRoadTypeInts[m_selectedRoadRoadType.intValue - 1] + 1);
                                }
                                else {
                                    OQOQCQDOOO.UpdateRoadType(scr, scr.inspRoadTypeInts[0]);
                                }
                                m_roadUpdated.boolValue = true;
                            }
                            GUI.enabled = guiFlag;

                            #endregion


                            if(scr.OCCQDDCDOD.startPrefabScript != null && !scr.OCCQDDCDOD.startPrefabScript.isIConnector || 
                               scr.OCCQDDCDOD.endPrefabScript != null && !scr.OCCQDDCDOD.endPrefabScript.isIConnector ) GUI.enabled = false;

                            float cWidth = r_roadWidth.floatValue;
                            if (!scr.OCCQDDCDOD.isSideObject) {
                                if(scr.OCCQDDCDOD.isCustomRoad) GUI.enabled = false;
                                r_roadWidth.floatValue = EditorGUILayout.FloatField(new GUIContent(" Road Width:", "It is recommended to edit road widths in the road type settings"), r_roadWidth.floatValue);
                                 if(!r_locked.boolValue) GUI.enabled = true;
                            }
                           

                            if (cWidth != r_roadWidth.floatValue || r_roadWidth.floatValue == 0) {
                                if (r_roadWidth.floatValue <= 0) r_roadWidth.floatValue = 5f;

                                if (scr.OCCQDDCDOD.startPrefabScript == null || scr.OCCQDDCDOD.startPrefabScript.isIConnector ||
                                    scr.OCCQDDCDOD.endPrefabScript == null || scr.OCCQDDCDOD.endPrefabScript.isIConnector) {

                                    updateGeometryCheckFlag = true;
                                    m_roadUpdated.boolValue = true;
                                }
                            }

                            int cSubSegments = r_subSegments.intValue;
                            if (!scr.OCCQDDCDOD.isSideObject) {
                                if (!(!scr.OCCQDDCDOD.isCustomRoad && (scr.OCCQDDCDOD.startPrefabScript == null || scr.OCCQDDCDOD.startPrefabScript.isIConnector) &&
                                                                                 (scr.OCCQDDCDOD.endPrefabScript == null || scr.OCCQDDCDOD.endPrefabScript.isIConnector))) {

                                    GUI.enabled = false;
                                }

                                GUI.enabled = false;
                                r_subSegments.intValue = EditorGUILayout.IntField(new GUIContent(" Sub Segments:", "Sub divide the road for smoother surfaces for roads with tilting"), r_subSegments.intValue);
                                GUI.enabled = true;
                            }

                            if (cSubSegments != r_subSegments.intValue) {
                                m_roadUpdated.boolValue = true;
                                updateGeometryCheckFlag = true;
                            }

                            //res
                            if (!r_locked.boolValue) GUI.enabled = true;
                            else GUI.enabled = false;

                            float tmpRes = r_faceDistance.floatValue;
                            r_faceDistance.floatValue = EditorGUILayout.FloatField(new GUIContent(" Resolution:", "The distance between vertices in meters"), r_faceDistance.floatValue);
                            if (r_faceDistance.floatValue < 3f) {
                                r_faceDistance.floatValue = 3f;
                                Debug.LogWarning("EasyRoads3Dv3: The minimum resolution is locked to 3 in the free version");
                            }

                            if (tmpRes != r_faceDistance.floatValue || r_faceDistance.floatValue == 0) {
                                if (r_faceDistance.floatValue <= 0) r_faceDistance.floatValue = 2;
                                if (r_faceDistance.floatValue > 5 && r_followTerrainContours.boolValue) r_faceDistance.floatValue = 5f;
                                m_roadUpdated.boolValue = true;
                            }

                            GUI.enabled = false;
                            tmpRes = r_angleThreshold.floatValue;
                            r_angleThreshold.floatValue = EditorGUILayout.FloatField(new GUIContent(" Angle Threshold", "Optimizes the road geometry by angle, this requires higher resolution values"), r_angleThreshold.floatValue);
                            if (tmpRes != r_angleThreshold.floatValue) {
                                if (r_angleThreshold.floatValue < 0) r_angleThreshold.floatValue = 5f;
                                else if (r_angleThreshold.floatValue < -1) r_angleThreshold.floatValue = 1f;
                                m_roadUpdated.boolValue = true;
                            }

                            GUI.enabled = false;

                            #region smoothness
                            r_randomnessFlag.boolValue = EditorGUILayout.Foldout(r_randomnessFlag.boolValue, new GUIContent(" Road Smoothness", "Controls for adding noise to the road shape"));

                            if (r_randomnessFlag.boolValue) {
                                //random ypos offset
                                float tempMin = r_randomMinYPosition.floatValue;
                                float tempMax = r_randomMaxYPosition.floatValue;
                                ODQOOOQCDQ.ERMinMaxSlider(new GUIContent("     Bumpiness Y Offset", "The Min Max height offsets for random bumps"), currentViewWidth, ref tempMin, ref tempMax, -1, 1);
                                if (tempMin != r_randomMinYPosition.floatValue || r_randomMaxYPosition.floatValue != tempMax) {
                                    foreach (ERMarkerExt mrk in scr.OCCQDDCDOD.markersExt) {
                                        if (mrk.randomMinYPosition == r_randomMinYPosition.floatValue && mrk.randomMaxYPosition == r_randomMaxYPosition.floatValue) {
                                            Undo.RecordObject(mrk, "Road Smoothness");
                                            mrk.randomMinYPosition = tempMin;
                                            mrk.randomMaxYPosition = tempMax;
                                        }
                                    }
                                    r_randomMinYPosition.floatValue = tempMin;
                                    r_randomMaxYPosition.floatValue = tempMax;
                                    delayedSliderUpdate = true;
                                    mouseTimer = (float)EditorApplication.timeSinceStartup;
                                }
                                else if (delayedSliderUpdate) {
                                    if ((float)EditorApplication.timeSinceStartup - mouseTimer > 0.1) {
                                        delayedSliderUpdate = false;
                                        m_roadUpdated.boolValue = true;
                                    }
                                }

                                //random ypos distance
                                tempMin = r_minRandomYPositionDistance.floatValue;
                                tempMax = r_maxRandomYPositionDistance.floatValue;
                                ODQOOOQCDQ.ERMinMaxSlider(new GUIContent("     Bumpiness Distance", "The Min Max distance over which each bump will take place"), currentViewWidth, ref tempMin, ref tempMax, 1, 100);

                                if (tempMin != r_minRandomYPositionDistance.floatValue || r_maxRandomYPositionDistance.floatValue != tempMax) {
                                    foreach (ERMarkerExt mrk in scr.OCCQDDCDOD.markersExt) {
                                        if (mrk.minRandomYPositionDistance == r_minRandomYPositionDistance.floatValue && mrk.maxRandomYPositionDistance == r_maxRandomYPositionDistance.floatValue) {
                                            Undo.RecordObject(mrk, "Road Smoothness");
                                            mrk.minRandomYPositionDistance = tempMin;
                                            mrk.maxRandomYPositionDistance = tempMax;
                                        }
                                    }
                                    r_minRandomYPositionDistance.floatValue = tempMin;
                                    r_maxRandomYPositionDistance.floatValue = tempMax;
                                    delayedSliderUpdate = true;
                                    mouseTimer = (float)EditorApplication.timeSinceStartup;
                                }
                                else if (delayedSliderUpdate) {
                                    if ((float)EditorApplication.timeSinceStartup - mouseTimer > 0.1) {
                                        delayedSliderUpdate = false;
                                        m_roadUpdated.boolValue = true;
                                    }
                                }

                                //random rot
                                tempMin = r_randomMinRotation.floatValue;
                                tempMax = r_randomMaxRotation.floatValue;
                                ODQOOOQCDQ.ERMinMaxSlider(new GUIContent("     Random Tilting Angle", "The Min Max random road tilting angles"), currentViewWidth, ref tempMin, ref tempMax, -10, 10);

                                if (tempMin != r_randomMinRotation.floatValue || r_randomMaxRotation.floatValue != tempMax) {
                                    foreach (ERMarkerExt mrk in scr.OCCQDDCDOD.markersExt) {
                                        if (mrk.randomMinRotation == r_randomMinRotation.floatValue && mrk.randomMaxRotation == r_randomMaxRotation.floatValue) {
                                            Undo.RecordObject(mrk, "Road Smoothness");
                                            mrk.randomMinRotation = tempMin;
                                            mrk.randomMaxRotation = tempMax;
                                        }
                                    }
                                    r_randomMinRotation.floatValue = tempMin;
                                    r_randomMaxRotation.floatValue = tempMax;
                                    delayedSliderUpdate = true;
                                    mouseTimer = (float)EditorApplication.timeSinceStartup;
                                }
                                else if (delayedSliderUpdate) {
                                    if ((float)EditorApplication.timeSinceStartup - mouseTimer > 0.1) {
                                        delayedSliderUpdate = false;
                                        m_roadUpdated.boolValue = true;
                                    }
                                }


                                //random rot distance
                                tempMin = r_minRandomRotationDistance.floatValue;
                                tempMax = r_maxRandomRotationDistance.floatValue;
                                ODQOOOQCDQ.ERMinMaxSlider(new GUIContent("     Tilting Distance", "The Min Max distance over which each tilting change will take place"), currentViewWidth, ref tempMin, ref tempMax, 0, 100);

                                if (tempMin != r_minRandomRotationDistance.floatValue || r_maxRandomRotationDistance.floatValue != tempMax) {
                                    foreach (ERMarkerExt mrk in scr.OCCQDDCDOD.markersExt) {
                                        if (mrk.minRandomRotationDistance == r_minRandomRotationDistance.floatValue && mrk.maxRandomRotationDistance == r_maxRandomRotationDistance.floatValue) {
                                            Undo.RecordObject(mrk, "Road Smoothness");
                                            mrk.minRandomRotationDistance = tempMin;
                                            mrk.maxRandomRotationDistance = tempMax;
                                        }
                                    }
                                    r_minRandomRotationDistance.floatValue = tempMin;
                                    r_maxRandomRotationDistance.floatValue = tempMax;
                                    delayedSliderUpdate = true;
                                    mouseTimer = (float)EditorApplication.timeSinceStartup;
                                }
                                else if (delayedSliderUpdate) {
                                    if ((float)EditorApplication.timeSinceStartup - mouseTimer > 0.1) {
                                        delayedSliderUpdate = false;
                                        m_roadUpdated.boolValue = true;
                                    }
                                }

                                // reset all
                                EditorGUILayout.BeginHorizontal();
                                GUILayout.FlexibleSpace();
                                GUIContent mk = new GUIContent("Reset All Markers", "Reset the smoothness for all markers, also for markers with customized smoothness settings");
                                if (GUILayout.Button(mk, GUILayout.Width(200))) {
                                    foreach (ERMarkerExt mrk in scr.OCCQDDCDOD.markersExt) {
                                        Undo.RecordObject(mrk, "Road Smoothness");

                                        mrk.randomMinYPosition = r_randomMinYPosition.floatValue;
                                        mrk.randomMaxYPosition = r_randomMaxYPosition.floatValue;
                                        mrk.minRandomYPositionDistance = r_minRandomYPositionDistance.floatValue;
                                        mrk.maxRandomYPositionDistance = r_maxRandomYPositionDistance.floatValue;

                                        mrk.randomMinRotation = r_randomMinRotation.floatValue;
                                        mrk.randomMaxRotation = r_randomMaxRotation.floatValue;
                                        mrk.minRandomRotationDistance = r_minRandomRotationDistance.floatValue;
                                        mrk.maxRandomRotationDistance = r_maxRandomRotationDistance.floatValue;
                                        m_roadUpdated.boolValue = true;
                                    }
                                }

                                EditorGUILayout.EndHorizontal();
                            }
                            #endregion

                            bool tmpBool;
                            tmpBool = r_followTerrainContours.boolValue;
                            if(!scr.OCCQDDCDOD.isSideObject) r_followTerrainContours.boolValue = EditorGUILayout.Toggle(new GUIContent(" Follow Terrain Contours: ", "Auto adjust the road shape to the terrain height"), r_followTerrainContours.boolValue);

                            if (tmpBool != r_followTerrainContours.boolValue) {
                                if (r_faceDistance.floatValue > 5 && r_followTerrainContours.boolValue) r_faceDistance.floatValue = 5f;

                                List<Object> uObj = new List<Object>();
                                uObj.Add(scr.OCCQDDCDOD);
                                for (int i = 0; i < scr.OCCQDDCDOD.markersExt.Count; i++) {
                                    uObj.Add(scr.OCCQDDCDOD.markersExt[i]);
                                }
                                Undo.RecordObjects(uObj.ToArray(), "Follow Terrain Contours");

                                for (int i = 0; i < scr.OCCQDDCDOD.markersExt.Count; i++) {
                                    scr.OCCQDDCDOD.markersExt[i].followTerrainContours = r_followTerrainContours.boolValue;
                                    if (r_followTerrainContours.boolValue) {
                                        Vector3 tmpPos = scr.OCCQDDCDOD.markersExt[i].position;
                                        scr.ODOOQCQDDC(ref tmpPos);
                                        scr.OCCQDDCDOD.markersExt[i].position = tmpPos;
                                    }
                                }
                                m_roadUpdated.boolValue = true;
                            }
                            if (!r_followTerrainContours.boolValue) GUI.enabled = false;
                            float tmpContour = r_terrainContoursOffset.floatValue;
                            if (!scr.OCCQDDCDOD.isSideObject) r_terrainContoursOffset.floatValue = EditorGUILayout.Slider(new GUIContent(" Contour Threshold: ", "Use lower values for exact roads that should match the terrain accurately, use higher values for roads like motorways"), r_terrainContoursOffset.floatValue, 1f, 30f);

                            if (tmpContour != r_terrainContoursOffset.floatValue) {
                                m_roadUpdated.boolValue = true;
                            }

                            GUILayout.Space(10);

                            //Material
                            if (!r_locked.boolValue) GUI.enabled = true;

                            int tempmat = m_selectedMaterial.intValue;
                            Material actMat = r_roadMaterial.objectReferenceValue as Material;
                            if(!scr.OCCQDDCDOD.isSideObject) {
                                 m_selectedMaterial.intValue = EditorGUILayout.Popup(" Road Material", m_selectedMaterial.intValue, scr.roadMaterials);
                            }
                            

                            if (tempmat != m_selectedMaterial.intValue) {
                                r_roadMaterial.objectReferenceValue = Resources.Load("Materials/roads/" + scr.roadMaterials[m_selectedMaterial.intValue]) as Material;
                                mats = scr.OCCQDDCDOD.gameObject.GetComponent<MeshRenderer>().sharedMaterials;
                                if (mats == null) mats = new Material[1];
                                mats[0] = r_roadMaterial.objectReferenceValue as Material;
                                Undo.RecordObject(scr.OCCQDDCDOD, "Assign Road Material");
                                scr.OCCQDDCDOD.gameObject.GetComponent<MeshRenderer>().sharedMaterials = mats;

                                doMaterialUpdate = true;
                            }
                            if (!scr.OCCQDDCDOD.isSideObject) {
                                r_roadMaterial.objectReferenceValue = EditorGUILayout.ObjectField(" ", r_roadMaterial.objectReferenceValue, typeof(Material), false) as Material;
                            }
                            

                            if (actMat != r_roadMaterial.objectReferenceValue as Material) {
                                mats = scr.OCCQDDCDOD.gameObject.GetComponent<MeshRenderer>().sharedMaterials;
                                if (mats == null) mats = new Material[1];
                                mats[0] = r_roadMaterial.objectReferenceValue as Material;
                                Undo.RecordObject(scr.OCCQDDCDOD, "Assign Road Material");

                                scr.OCCQDDCDOD.roadMaterials[0] = r_roadMaterial.objectReferenceValue as Material;

                                scr.OCCQDDCDOD.gameObject.GetComponent<MeshRenderer>().sharedMaterials = mats;

                                doMaterialUpdate = true;
                            }

                            //uvs
                            float tmpTiling = r_uvTiling.floatValue;

                            if (!scr.OCCQDDCDOD.isSideObject) {

                                #region uvtiling
                                EditorGUILayout.BeginHorizontal();
                                r_uvTiling.floatValue = EditorGUILayout.Slider(new GUIContent(" UV Tiling: ", "It is recommended to work with road types and change the uv tiling for the road type in the road type settings"), r_uvTiling.floatValue, 0.1f, 10f);
                                if (scr.OCCQDDCDOD.roadType != 0) {
                                    if(!updateTilingFlag) GUI.enabled = false;
                                    if(GUILayout.Button("Update Road Type")) {
                                        ERRoadTypes.UpdateUVTiling(scr.roadTypes, scr.OCCQDDCDOD.roadType, r_uvTiling.floatValue);
                                        updateTilingFlag = false;
                                    }
                                }
                                EditorGUILayout.EndHorizontal();

                                if (!r_locked.boolValue) GUI.enabled = true;
                                int tmpUV = r_uv4Type.intValue;
                                r_uv4Type.intValue = EditorGUILayout.Popup(" Additional UV Data", r_uv4Type.intValue, uv4Strings);
                                if (tmpUV != r_uv4Type.intValue) m_roadUpdated.boolValue = true;

                                if (r_uv4Type.intValue == 1) {
                                    float tmpDetail = r_detailDistance.floatValue;
                                    r_detailDistance.floatValue = EditorGUILayout.FloatField(new GUIContent("   Tile Distance: ", "The road distance per tile, this will be averaged so the UVS will always clamp to round values at the start and end"), r_detailDistance.floatValue);
                                    if (tmpDetail != r_detailDistance.floatValue) m_roadUpdated.boolValue = true;
                                }
                                #endregion
                            }
                            if (!r_locked.boolValue) GUI.enabled = true;

                            //reset flag
                            if (tmpTiling != r_uvTiling.floatValue) {
                                m_roadUpdated.boolValue = true;
                                updateTilingFlag = true;
                            }

                            if (!scr.OCCQDDCDOD.isSideObject) {
                                EditorGUILayout.BeginHorizontal();
                                if (GUILayout.Button(new GUIContent("Flip Road Texture / UVs", "Flips the texture from left to right"))) {
                                    mats = scr.OCCQDDCDOD.gameObject.GetComponent<MeshRenderer>().sharedMaterials;
                                    int id = 0;
                                    for (int i = 0; i < mats.Length; i++) {
                                        if (mats[i] == scr.OCCQDDCDOD.roadMaterial) {
                                            id = i;
                                            break;
                                        }
                                    }

                                    Undo.RecordObject(scr.OCCQDDCDOD, "Flip Road Texture");

                                    if (mats.Length > 1) {
                                        for (int i = 0; i < scr.OCCQDDCDOD.roadShapeUVs.Count; i++) {
                                            if (scr.OCCQDDCDOD.roadShapeMaterialInts[i] == id) {
                                                scr.OCCQDDCDOD.roadShapeUVs[i] = 1f - scr.OCCQDDCDOD.roadShapeUVs[i];
                                                scr.OCCQDDCDOD.roadShapeUVs2[i] = 1f - scr.OCCQDDCDOD.roadShapeUVs2[i];
                                            }
                                        }
                                    }
                                    else {
                                        OOCQDDOCOO.OQOQOOCQCD(ref scr.OCCQDDCDOD.roadShapeUVs, ref scr.OCCQDDCDOD.roadShapeUVs2);
                                    }
                                    scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                                    ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                                }

                                if (GUILayout.Button(new GUIContent("Flip Normals", "This will reverse the normal direction which is useful for custom shapes like tunnels or pipelines"))) {
                                    r_flipNormals.boolValue = !r_flipNormals.boolValue;
                                    m_roadUpdated.boolValue = true;
                                }

                                EditorGUILayout.EndHorizontal();

                                GUILayout.Space(10);

                                #region Decals
                                int tempStart, tempEnd;
                                tempStart = tempEnd = 0;
                                List<ERDecal> actDecals = new List<ERDecal>();

                                if (scr.OCCQDDCDOD.roadType != 0) actDecals = ERRoadTypes.GetRoadTypeElByID(scr.roadTypes, scr.OCCQDDCDOD.roadType).decalPresets;
                                string[] decalNames = ERDecal.OQODOODDDQ(actDecals, "Select Decal", r_startDecalID.intValue, r_endDecalID.intValue, ref tempStart, ref tempEnd);

                                int startDecal = tempStart;
                                int endDecal = tempEnd;

                                #region start_decal
                                EditorGUILayout.BeginHorizontal();
                                r_startDecalCollapsed.boolValue = EditorGUILayout.Foldout(r_startDecalCollapsed.boolValue, new GUIContent(" Start Decal", "Optionally places decals at the start of the road if decals are available for the road type"));

                                GUILayout.FlexibleSpace();
                                tempStart = EditorGUILayout.Popup(tempStart, decalNames);

                                EditorGUILayout.EndHorizontal();

                                if (tempStart != startDecal) {
                                    if (tempStart == 0) {
                                        r_startDecalID.intValue = -1;
                                        r_startDecalPrefabSource.objectReferenceValue = null;
                                        r_startDecal.objectReferenceValue = null;
                                        if (m_SerRoad.targetObject != null) m_SerRoad.ApplyModifiedProperties();
                                        Undo.RecordObject(scr, "Remove Decal");
                                        DestroyImmediate(scr.OCCQDDCDOD.startDecalPrefab, false);
                                    }
                                    else {
                                        r_startDecalID.intValue = actDecals[tempStart - 1].id;
                                        r_startDecalPrefabSource.objectReferenceValue = actDecals[tempStart - 1].decalPrefab;
                                        r_startDecal.objectReferenceValue = actDecals[tempStart - 1];

                                        if (m_SerRoad.targetObject != null) m_SerRoad.ApplyModifiedProperties();

                                        if (scr.OCCQDDCDOD.startDecalPrefab != null) {
                                            Undo.RecordObject(scr, "Decal Change");
                                            DestroyImmediate(scr.OCCQDDCDOD.startDecalPrefab, false);
                                        }
                                        scr.OCCQDDCDOD.OCDOOCDOOQ(actDecals[tempStart - 1], ref scr.OCCQDDCDOD.startDecalPrefab, "_ERDecal_Start");
                                        Undo.RegisterCreatedObjectUndo(scr.OCCQDDCDOD.startDecalPrefab, "Decal Change");
                                    }
                                    scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                                    ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                                    GUIUtility.ExitGUI();
                                }

                                if (r_startDecalCollapsed.boolValue) {
                                    EditorGUILayout.BeginHorizontal();
                                    GUILayout.Label("");
                                    if (GUILayout.Button("Refresh")) {
                                        scr.OCCQDDCDOD.OCOQODQQDC("Start");
                                    }
                                    EditorGUILayout.EndHorizontal();
                                    GUILayout.Space(15);
                                }
                                #endregion

                                EditorGUILayout.BeginHorizontal();
                                r_endDecalCollapsed.boolValue = EditorGUILayout.Foldout(r_endDecalCollapsed.boolValue, new GUIContent(" End Decal", "Optionally places decals at end start of the road if decals are available for the road type"));

                                GUILayout.FlexibleSpace();
                                tempEnd = EditorGUILayout.Popup(tempEnd, decalNames);
                                EditorGUILayout.EndHorizontal();
                                if (tempEnd != endDecal) {
                                    if (tempEnd == 0) {
                                        r_endDecalID.intValue = -1;
                                        r_endDecalPrefabSource.objectReferenceValue = null;
                                        r_endDecal.objectReferenceValue = null;
                                        if (m_SerRoad.targetObject != null) m_SerRoad.ApplyModifiedProperties();
                                        DestroyImmediate(scr.OCCQDDCDOD.endDecalPrefab, false);
                                        Undo.RecordObject(scr, "Remove Decal");
                                    }
                                    else {
                                        r_endDecalID.intValue = actDecals[tempEnd - 1].id;
                                        r_endDecalPrefabSource.objectReferenceValue = actDecals[tempEnd - 1].decalPrefab;
                                        r_endDecal.objectReferenceValue = actDecals[tempEnd - 1];
                                        if (m_SerRoad.targetObject != null) m_SerRoad.ApplyModifiedProperties();
                                        if (scr.OCCQDDCDOD.endDecalPrefab != null) {
                                            Undo.RecordObject(scr, "Decal Change");
                                            DestroyImmediate(scr.OCCQDDCDOD.endDecalPrefab, false);
                                        }
                                        scr.OCCQDDCDOD.OCDOOCDOOQ(actDecals[tempEnd - 1], ref scr.OCCQDDCDOD.endDecalPrefab, "_ERDecal_End");
                                        Undo.RegisterCreatedObjectUndo(scr.OCCQDDCDOD.endDecalPrefab, "Decal Change");
                                    }
                                    scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                                    ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                                    GUIUtility.ExitGUI();
                                }

                                if (r_endDecalCollapsed.boolValue) {
                                    EditorGUILayout.BeginHorizontal();
                                    GUILayout.Label("");
                                    if (GUILayout.Button("Refresh")) {
                                        scr.OCCQDDCDOD.OCOQODQQDC("End");
                                    }
                                    EditorGUILayout.EndHorizontal();
                                    GUILayout.Space(15);
                                }

                                #endregion

                            }

                            GUILayout.Space(10);

                            if (scr.OCCQDDCDOD.startPrefabScript != null || scr.OCCQDDCDOD.endPrefabScript != null) {
                                GUI.enabled = false;
                                scr.OCCQDDCDOD.closedTrack = false;
                            }

                            bool bTmp = scr.OCCQDDCDOD.snapToTerrain;
                            if(scr.OCCQDDCDOD.isSideObject) scr.OCCQDDCDOD.snapToTerrain = EditorGUILayout.Toggle(new GUIContent(" Snap to Terrain: ", "Always snap the side object to the terrain regardless the marker position"), scr.OCCQDDCDOD.snapToTerrain);

                            if (bTmp != scr.OCCQDDCDOD.snapToTerrain) {
                                scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                            }

                            bTmp = scr.OCCQDDCDOD.closedTrack;
                            r_closedTrack.boolValue = EditorGUILayout.Toggle(new GUIContent(" Closed Track: ", "This will connect the start of the road with the end which is useful for single road race tracks"), r_closedTrack.boolValue);

                            if (bTmp != r_closedTrack.boolValue) {
                                m_roadUpdated.boolValue = true;
                            }

                            //terrain deformation settings
                            if (!r_locked.boolValue) GUI.enabled = true;

                            bTmp = r_terrainDeformation.boolValue;
                            r_terrainDeformation.boolValue = EditorGUILayout.Toggle(new GUIContent(" Terrain Deformation: ", "Update the terrain splatmap and remove vegetation for this road"), r_terrainDeformation.boolValue);

                            if (bTmp != r_terrainDeformation.boolValue) {
                                m_roadUpdated.boolValue = true;
                            }

                            bool tmpCast = r_castShadow.boolValue;
                            r_castShadow.boolValue = EditorGUILayout.Toggle(new GUIContent(" Cast Shadows: ", "By default roads do not cast shadows. This can be activated here or in General Settings > Road types if required"), r_castShadow.boolValue);
                            if (tmpCast != r_castShadow.boolValue) {
                                if (scr.OCCQDDCDOD.gameObject.GetComponent<MeshRenderer>()) {
                                    scr.OCCQDDCDOD.gameObject.GetComponent<MeshRenderer>().castShadows = r_castShadow.boolValue;
                                }
                            }

                            EditorGUILayout.Space();
                            if (GUILayout.Button(new GUIContent("Delete Object", "This will remove the object from the scene"))) {
                                if (EditorUtility.DisplayDialog("Delete Object", "Are you sure you want to delete the selected object?", "yes", "no")) {
                                   
                                    ERCrossingPrefabs startPrefab = scr.OCCQDDCDOD.startPrefabScript;
                                    ERCrossingPrefabs endPrefab = scr.OCCQDDCDOD.endPrefabScript;
                                    Undo.RecordObject(scr, "Delete Object");
                                    Undo.DestroyObjectImmediate(scr.OCCQDDCDOD.gameObject);
                                    scr.OCCQDDCDOD = null;
                                    scr.selectedMarkerNode = scr.selectedRoadSOMarker = scr.OQQCDOODQD = -1;
                                    scr.selectedMarkerNodes.Clear();
                                    scr.selectedMarkerSONodes.Clear();
                                    scr.selectedObjects.Clear();

                                    if (startPrefab != null) {
                                        if (startPrefab.isIConnector) {
                                            if (startPrefab.gameObject.GetComponent<ERIConnector>()) startPrefab.gameObject.GetComponent<ERIConnector>().OCDQDDOCOO(null);
                                        }
                                    }
                                    if (endPrefab != null) {
                                        if (endPrefab.isIConnector) {
                                            if (endPrefab.gameObject.GetComponent<ERIConnector>()) endPrefab.gameObject.GetComponent<ERIConnector>().OCDQDDOCOO(null);
                                        }
                                    }
                                    return;
                                }
                            }

                            if (GUILayout.Button(new GUIContent("Select Object in Hierarchy", "This will select the road object itself in the hierarchy"))) {
                                Selection.activeGameObject = scr.OCCQDDCDOD.gameObject;
                            }

                            if (GUILayout.Button(new GUIContent("Duplicate Object", "Useful to quickly generate parallel similarly shaped objects like tree lines"))) {
                                scr.OCCQDDCDOD = OOOQCQCODC.DuplicateObject(scr.OCCQDDCDOD);
                                Undo.RecordObject(scr, "Duplicate Object");

                                Undo.RegisterCreatedObjectUndo(scr.OCCQDDCDOD.gameObject, "Duplicate object");
                                if (scr.OCCQDDCDOD != null) {
                                    SetSerializedRoad(scr.OCCQDDCDOD, 0);
                                    roadScripts.Add(scr.OCCQDDCDOD);
                                    scr.selectedObjects.Clear();
                                    for (int i = 0; i <= scr.OCCQDDCDOD.markersExt.Count - 1; i++) {
                                        ODQOOOQCDQ.AddRoadToSelected(ref scr.selectedObjects, scr.OCCQDDCDOD, i, ref joinRoadsFlag, ref alignMarkersFlag);
                                    }
                                }
                            }

                            if (GUILayout.Button(new GUIContent("Export Object", "Generates a .obj model"))) {
                                ODQOOOQCDQ.OQQCOCOOCQ(scr.OCCQDDCDOD.gameObject);
                            }

                            if (!r_locked.boolValue) GUI.enabled = true;
                            GUILayout.Space(30);
                        }

                        DrawRoadSOList(e);

                        //selected marker options
                        string selMarkerString = "None: Use Shift + click to add markers";
                        if (scr.OQQCDOODQD != -1) selMarkerString = (scr.OQQCDOODQD + 1).ToString();
                        EditorGUILayout.HelpBox("\n   \n", MessageType.None, true);
                        GUILayout.Space(-32);

                        EditorGUILayout.BeginHorizontal();
                        GUILayout.Space(24);
                        boolTmp = m_markerOptions.boolValue;
                        m_markerOptions.boolValue = EditorGUILayout.Foldout(m_markerOptions.boolValue, " Selected Road Marker: " + selMarkerString + " of " + scr.OCCQDDCDOD.markersExt.Count);
                        if (boolTmp != m_markerOptions.boolValue && e.shift) {
                            m_roadOptions.boolValue = m_camFlyOver.boolValue = m_roadTerrainOptions.boolValue = m_markerSOOptions.boolValue = m_showRoadSideObjects.boolValue = false;
                        }
                        GUILayout.FlexibleSpace();
                        if (GUILayout.Button("?", GUILayout.Width(20))) {
                            Application.OpenURL("http://www.roadbuilder.example/EasyRoads3D/v3/html/scene.html#markerProperties");
                        }
                        GUILayout.Space(10);

                        EditorGUILayout.EndHorizontal();

                        GUILayout.Space(12);
                        if (scr.OCCQDDCDOD.markersExt.Count > scr.OQQCDOODQD && scr.OQQCDOODQD != -1) {
                            if (mk_position == null) {
                                SetSerializedMarker(scr.OCCQDDCDOD, scr.OQQCDOODQD);
                                m_SerMarker.Update();
                            }

                            if (m_markerOptions.boolValue) {

                                EditorGUILayout.BeginHorizontal();
                                GUILayout.FlexibleSpace();
                                if (scr.OQQCDOODQD < scr.OCCQDDCDOD.markersExt.Count) {
                                    GUILayout.Label("Segment Length: " + scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].totalDistanceString + ", " +
                                                    "Avg Angle: " + scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].angleString + ", " +
                                                    "Avg Grade: " + scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].gradeString);
                                }
                                EditorGUILayout.EndHorizontal();

                                EditorGUILayout.Space();

                                EditorGUILayout.Space();
                                Vector3 tempPos = mk_position.vector3Value;

                                mk_position.vector3Value = EditorGUILayout.Vector3Field("Position", mk_position.vector3Value);
                                if (tempPos != mk_position.vector3Value) {
                                    if (Vector3.Distance(tempPos, mk_position.vector3Value) > 500f) {
                                        mk_position.vector3Value = tempPos;
                                    }
                                    else {
                                        UpdateSelectedObjects(scr, 0, mk_position.vector3Value - tempPos, 0, false, 0, Color.black);
                                        m_roadUpdated.boolValue = true;
                                    }
                                }
                                GUI.enabled = false;

                                float tempFloat = mk_rotation.floatValue;
                                if (scr.OCCQDDCDOD.terrainDeformation) mk_rotation.floatValue = EditorGUILayout.Slider("Tilting", mk_rotation.floatValue, -30, 30);
                                else mk_rotation.floatValue = EditorGUILayout.Slider("Tilting", mk_rotation.floatValue, -360, 360);
                                if (tempFloat != mk_rotation.floatValue) {
                                    UpdateSelectedObjects(scr, 1, Vector3.zero, mk_rotation.floatValue, false, 0, Color.black);
                                    m_roadUpdated.boolValue = true;
                                }

                                tempFloat = mk_rotationCenter.floatValue;
                                if(!scr.OCCQDDCDOD.isSideObject) mk_rotationCenter.floatValue = EditorGUILayout.Slider("Tilting Center", mk_rotationCenter.floatValue, 0, 1);
                                if (tempFloat != mk_rotationCenter.floatValue) {
                                    UpdateSelectedObjects(scr, 2, Vector3.zero, mk_rotationCenter.floatValue, false, 0, Color.black);
                                }

                                GUILayout.Space(5);
                                GUI.enabled = false;

                                int tempInt = mk_controlType.intValue;
                                mk_controlType.intValue = EditorGUILayout.Popup("Control Type", mk_controlType.intValue, curveStrings);
                                GUI.enabled = true;

                                if (mk_controlType.intValue == 0) {
                                    if (mk_splineStrength.floatValue == 0) mk_splineStrength.floatValue = 0.5f;
                                    tempFloat = mk_splineStrength.floatValue;
                                    mk_splineStrength.floatValue = EditorGUILayout.Slider("Curve Strength", mk_splineStrength.floatValue, 0.01f, 1f);
                                    if (tempFloat != mk_splineStrength.floatValue) {
                                        UpdateSelectedObjects(scr, 5, Vector3.zero, mk_splineStrength.floatValue, false, 0, Color.black);
                                    }
                                }


                                if (!scr.OCCQDDCDOD.isSideObject) {
                                    tempFloat = mk_leftIndent.floatValue;
                                    mk_leftIndent.floatValue = EditorGUILayout.Slider("Left Indent", mk_leftIndent.floatValue, scr.minIndent, scr.maxIndentSurrounding);
                                    if (tempFloat != mk_leftIndent.floatValue) {
                                        UpdateSelectedObjects(scr, 6, Vector3.zero, mk_leftIndent.floatValue, false, 0, Color.black);
                                    }

                                    tempInt = mk_leftIndentAlignment.intValue;
                                    mk_leftIndentAlignment.intValue = EditorGUILayout.Popup("Left Indent Alignment", mk_leftIndentAlignment.intValue, indentOptionStrings);
                                    if (tempInt != mk_leftIndentAlignment.intValue) {
                                        UpdateSelectedObjects(scr, 7, Vector3.zero, 0, false, mk_leftIndentAlignment.intValue, Color.black);
                                        m_roadUpdated.boolValue = true;
                                    }

                                    tempFloat = mk_leftSurrounding.floatValue;
                                    mk_leftSurrounding.floatValue = EditorGUILayout.Slider("Left Surrounding", mk_leftSurrounding.floatValue, scr.minSurrounding, scr.maxIndentSurrounding);
                                    if (tempFloat != mk_leftSurrounding.floatValue) {
                                        UpdateSelectedObjects(scr, 10, Vector3.zero, mk_leftSurrounding.floatValue, false, 0, Color.black);
                                    }

                                    tempFloat = mk_rightIndent.floatValue;
                                    mk_rightIndent.floatValue = EditorGUILayout.Slider("Right Indent", mk_rightIndent.floatValue, scr.minIndent, scr.maxIndentSurrounding);
                                    if (tempFloat != mk_rightIndent.floatValue) {
                                        UpdateSelectedObjects(scr, 8, Vector3.zero, mk_rightIndent.floatValue, false, 0, Color.black);
                                    }

                                    tempInt = mk_rightIndentAlignment.intValue;
                                    mk_rightIndentAlignment.intValue = EditorGUILayout.Popup("Right Indent Alignment", mk_rightIndentAlignment.intValue, indentOptionStrings);
                                    if (tempInt != mk_rightIndentAlignment.intValue) {
                                        UpdateSelectedObjects(scr, 9, Vector3.zero, 0, false, mk_rightIndentAlignment.intValue, Color.black);
                                        m_roadUpdated.boolValue = true;
                                    }

                                    tempFloat = mk_rightSurrounding.floatValue;
                                    mk_rightSurrounding.floatValue = EditorGUILayout.Slider("Right Surrounding", mk_rightSurrounding.floatValue, scr.minSurrounding, scr.maxIndentSurrounding);
                                    if (tempFloat != mk_rightSurrounding.floatValue) {
                                        UpdateSelectedObjects(scr, 11, Vector3.zero, mk_rightSurrounding.floatValue, false, 0, Color.black);
                                    }
                                }

                                if (!scr.OCCQDDCDOD.followTerrainContours) GUI.enabled = false;
                                bool tempBool = mk_followTerrainContours.boolValue;
                                if(!scr.OCCQDDCDOD.isSideObject) mk_followTerrainContours.boolValue = EditorGUILayout.Toggle(new GUIContent("Follow Terrain Contours", "Activate/deactivate Follow Terrain Contours for this section"), mk_followTerrainContours.boolValue);
                                if (tempBool != mk_followTerrainContours.boolValue) {
                                    Vector3 tmpPos = mk_position.vector3Value;
                                    scr.ODOOQCQDDC(ref tmpPos);
                                    mk_position.vector3Value = tmpPos;
                                    UpdateSelectedObjects(scr, 12, Vector3.zero, 0, mk_followTerrainContours.boolValue, 0, Color.black);
                                }

                                if (!r_locked.boolValue) GUI.enabled = true;

                                if(!scr.OCCQDDCDOD.isSideObject) { 
                                    tempBool = mk_bridgeObject.boolValue;
                                    mk_bridgeObject.boolValue = EditorGUILayout.Toggle(new GUIContent("No Terrain Deformation", "Activate/deactivate Terrain Deformation for this section"), mk_bridgeObject.boolValue);

                                    if(tempBool != mk_bridgeObject.boolValue) {
                                        m_roadUpdated.boolValue = true;
                                    }

                                    if (!mk_bridgeObject.boolValue || !scr.OCCQDDCDOD.terrainDeformation || scr.OCCQDDCDOD.isSideObject) {
                                        GUI.enabled = false;
                                    }
                                    else if (scr.OQQCDOODQD > 0) {
                                        if (scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD - 1].bridgeObject) {
                                            GUI.enabled = false;
                                        }
                                    }

                                    tempFloat = mk_bridgeStartLevelDistance.floatValue;
                                    mk_bridgeStartLevelDistance.floatValue = EditorGUILayout.Slider(new GUIContent("  Start Level Distance", "The distance over which the terrain will be leveled from the top of the bridge to the terrain"), mk_bridgeStartLevelDistance.floatValue, 0, 50f);
                                    if (tempFloat != mk_bridgeStartLevelDistance.floatValue) {
                                        UpdateSelectedObjects(scr, 10, Vector3.zero, mk_leftSurrounding.floatValue, false, 0, Color.black);
                                    }

                                    if (scr.OQQCDOODQD < scr.OCCQDDCDOD.markersExt.Count - 1) {
                                        if (scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD + 1].bridgeObject) {
                                            GUI.enabled = false;
                                        }
                                        else if (scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].bridgeObject) {
                                            GUI.enabled = true;
                                        }
                                    }
                                    tempFloat = mk_bridgeEndLevelDistance.floatValue;
                                    mk_bridgeEndLevelDistance.floatValue = EditorGUILayout.Slider(new GUIContent("  End Level Distance", "The distance over which the terrain will be leveled from the top of the bridge to the terrain"), mk_bridgeEndLevelDistance.floatValue, 0, 50f);
                                    if (tempFloat != mk_bridgeEndLevelDistance.floatValue) {
                                        UpdateSelectedObjects(scr, 10, Vector3.zero, mk_leftSurrounding.floatValue, false, 0, Color.black);
                                    }
                                }

                                if (!r_locked.boolValue) GUI.enabled = true;

                                //side object exits
                                bool tmp = mk_attachExit.boolValue;
                                if (tmp != mk_attachExit.boolValue) {
                                    scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                                    ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                                }

                                if (mk_attachExit.boolValue) {
                                    int tmpi = mk_exitType.intValue;
                                    mk_exitType.intValue = EditorGUILayout.Popup("   Lane Type", mk_exitType.intValue, exitTypeStrings);
                                    if (tmpi != mk_exitType.intValue) {
                                        scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                                    }

                                    //check if we still have the road types
                                    if (scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].exitRoadType > scr.roadTypes.Count) {
                                        mk_exitRoadType.intValue = 0;
                                    }

                                    int tmpj = mk_exitRoadType.intValue;
                                    mk_exitRoadType.intValue = EditorGUILayout.Popup("   Road Type", mk_exitRoadType.intValue, ERRoadTypes.RoadNames(scr.roadTypes));
                                    if (tmpj != mk_exitRoadType.intValue) {
                                        scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                                    }
                                    int tmpk = mk_exitGeometryType.intValue;
                                    mk_exitGeometryType.intValue = EditorGUILayout.Popup("   Geometry Type", mk_exitGeometryType.intValue, exitGeometryStrings);
                                    if (tmpk != mk_exitGeometryType.intValue) {
                                        scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                                    }

                                    float tmpf = mk_startExitOffset.floatValue;
                                    mk_startExitOffset.floatValue = EditorGUILayout.FloatField("   Start Offset", mk_startExitOffset.floatValue);
                                    if (tmpf != mk_startExitOffset.floatValue) {
                                        scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                                    }

                                    tmpk = mk_extrusionType.intValue;
                                    mk_extrusionType.intValue = EditorGUILayout.Popup("   Extrusion Type", mk_extrusionType.intValue, extrusionTypeStrings);
                                    if (tmpk != mk_extrusionType.intValue) {
                                        scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                                    }

                                    tmpf = mk_extrusionDistance.floatValue;
                                    mk_extrusionDistance.floatValue = EditorGUILayout.FloatField("   Extrusion Distance", mk_extrusionDistance.floatValue);
                                    if (tmpf != mk_extrusionDistance.floatValue) {
                                        scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                                    }


                                    tmpf = mk_fixedDistance.floatValue;
                                    mk_fixedDistance.floatValue = EditorGUILayout.FloatField("   Fixed Distance", mk_fixedDistance.floatValue);
                                    if (tmpf != mk_fixedDistance.floatValue) {
                                        scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                                    }


                                    tmpf = mk_connectionAngle.floatValue;
                                    mk_connectionAngle.floatValue = EditorGUILayout.FloatField("   Connection Angle", mk_connectionAngle.floatValue);
                                    if (tmpf != mk_connectionAngle.floatValue) {
                                        if (mk_connectionAngle.floatValue < 10) mk_connectionAngle.floatValue = 10f;
                                        if (mk_connectionAngle.floatValue > 180) mk_connectionAngle.floatValue = 180;
                                        scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                                    }

                                    tmpf = mk_connectionRadius.floatValue;
                                    mk_connectionRadius.floatValue = EditorGUILayout.FloatField("   Connection Radius", mk_connectionRadius.floatValue);
                                    if (tmpf != mk_connectionRadius.floatValue) {
                                        scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                                    }
                                }


                                if (!r_locked.boolValue) GUI.enabled = true;
                                GUI.enabled = false;
                                EditorGUILayout.Slider("Fade In Distance", scr.OCCQDDCDOD.fadeInDistance, 0f, 30f);
                                EditorGUILayout.Slider("Fade Out Distance", scr.OCCQDDCDOD.fadeOutDistance, 0f, 30f);
                                if (!r_locked.boolValue) GUI.enabled = true;

                                Color tmpColor = mk_customColor.colorValue;
                                EditorGUILayout.BeginHorizontal();
                                GUILayout.Label("Custom Vertex Color");
                                mk_customColor.colorValue = EditorGUILayout.ColorField(mk_customColor.colorValue, GUILayout.Width(50));
                                EditorGUILayout.EndHorizontal();
                                if (tmpColor != mk_customColor.colorValue) {
                                    UpdateSelectedObjects(scr, 14, Vector3.zero, 0, mk_followTerrainContours.boolValue, 0, mk_customColor.colorValue);
                                }

                                EditorGUILayout.Space();
                                if (scr.OCCQDDCDOD != null && scr.OQQCDOODQD != -1 && scr.selectedMarkerNode != -1 &&
                                    scr.OQQCDOODQD < scr.OCCQDDCDOD.markersExt.Count && !scr.OCCQDDCDOD.isSideObject) {
                                    EditorGUILayout.Space();
                                    GUILayout.Label("Road Shape Node Settings", EditorStyles.boldLabel);
                                    EditorGUILayout.BeginHorizontal();
                                    GUILayout.Label("Selected Node: " + (scr.selectedMarkerNode + 1));

                                    if (GUILayout.Button(new GUIContent("Reset", "Reset the selected node to the default road shapeposition"))) {
                                        for (int i = 0; i < scr.selectedMarkerNodes.Count; i++) {
                                            scr.selectedMarkerNode = scr.selectedMarkerNodes[i];
                                            SetSerializedMarkerShapeNode();
                                            mk_roadShapeNode.vector2Value = scr.OCCQDDCDOD.roadShape[scr.selectedMarkerNode];
                                        }
                                        m_roadUpdated.boolValue = true;
                                    }

                                    if (GUILayout.Button(new GUIContent("Reset All", "Reset all nodes of the selected marker to the default road shape"))) {
                                        for (int i = 0; i < scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].roadShape.Count; i++) {
                                            scr.selectedMarkerNode = i;
                                            SetSerializedMarkerShapeNode();
                                            mk_roadShapeNode.vector2Value = scr.OCCQDDCDOD.roadShape[i];
                                        }
                                        m_roadUpdated.boolValue = true;
                                    }
                                    EditorGUILayout.EndHorizontal();

                                    if (scr.selectedMarkerNode >= scr.OCCQDDCDOD.roadShape.Count) {
                                        updateMarker = true;
                                        return;
                                    }

                                    Vector2 tmpV2 = scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].roadShape[scr.selectedMarkerNode];
                                    tmpV2 = EditorGUILayout.Vector2Field(new GUIContent("Node Offset values", "The Vector2 position of the selected node relative to the shape"), tmpV2);
                                    if (scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].roadShape[scr.selectedMarkerNode] != tmpV2) {
                                        Vector2 tmpV3 = scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].roadShape[scr.selectedMarkerNode];

                                        int tmpSelectedNode = scr.selectedMarkerNode;
                                        for (int i = 0; i < scr.selectedMarkerNodes.Count; i++) {
                                            scr.selectedMarkerNode = scr.selectedMarkerNodes[i];
                                            SetSerializedMarkerShapeNode();
                                            Vector2 newNode = mk_roadShapeNode.vector2Value;
                                            if (tmpV3.x != tmpV2.x) newNode.x = tmpV2.x;
                                            else newNode.y = tmpV2.y;
                                            mk_roadShapeNode.vector2Value = newNode;
                                        }
                                        m_roadUpdated.boolValue = true;
                                        scr.selectedMarkerNode = tmpSelectedNode;
                                    }

                                    //smoothness
                                    if (scr.OQQCDOODQD > 0 || scr.OCCQDDCDOD.closedTrack) {
                                        if (scr.OQQCDOODQD > 0) SetSerializedMarker2(scr.OCCQDDCDOD, scr.OQQCDOODQD - 1);
                                        else SetSerializedMarker2(scr.OCCQDDCDOD, scr.OCCQDDCDOD.markersExt.Count - 1);
                                        m_SerMarker2.Update();

                                        float sliderMin = mk2_nodesEaseOutMin.floatValue,
                                              sliderMax = mk2_nodesEaseOutMax.floatValue;
                                        ODQOOOQCDQ.ERMinMaxSlider(new GUIContent("Ease In", "The distance relative to the road marker length over which the road shape change will take place"), currentViewWidth, ref sliderMin, ref sliderMax, 0, 1);
                                        if (sliderMin != mk2_nodesEaseOutMin.floatValue || mk2_nodesEaseOutMax.floatValue != sliderMax) {
                                            mk2_nodesEaseOutMin.floatValue = sliderMin;
                                            mk2_nodesEaseOutMax.floatValue = sliderMax;
                                            m_roadUpdated.boolValue = true;
                                        }

                                        if (m_SerMarker2.targetObject != null) m_SerMarker2.ApplyModifiedProperties();
                                    }

                                    if (scr.OQQCDOODQD < scr.OCCQDDCDOD.markersExt.Count - 1 || scr.OCCQDDCDOD.closedTrack) {
                                        float sliderMin = mk_nodesEaseOutMin.floatValue,
                                              sliderMax = mk_nodesEaseOutMax.floatValue;
                                        ODQOOOQCDQ.ERMinMaxSlider(new GUIContent("Ease Out", "The distance relative to the road marker length over which the road shape change will take place"), currentViewWidth, ref sliderMin, ref sliderMax, 0, 1);
                                        if (sliderMin != mk_nodesEaseOutMin.floatValue || mk_nodesEaseOutMax.floatValue != sliderMax) {
                                            mk_nodesEaseOutMin.floatValue = sliderMin;
                                            mk_nodesEaseOutMax.floatValue = sliderMax;
                                            m_roadUpdated.boolValue = true;
                                        }
                                    }
                                }
                                EditorGUILayout.Space();

                           
                                EditorGUILayout.Space();
                                if (scr.OQQCDOODQD == 0 || scr.OQQCDOODQD == scr.OCCQDDCDOD.markersExt.Count - 1) GUI.enabled = false;
                                GUI.enabled = false;
                                if (GUILayout.Button(new GUIContent("Split Road at Selected Marker", "Split the road in two roads at the selected marker (Shift + J)"))) {
                                    execSplitAtMarker = true;
                                }

                                if (!r_locked.boolValue) GUI.enabled = true;
                            
                                EditorGUILayout.Space();

                                if (scr.OQQCDOODQD == 0 && scr.OCCQDDCDOD.startPrefabScript != null || scr.OQQCDOODQD == scr.OCCQDDCDOD.markersExt.Count - 1 && scr.OCCQDDCDOD.endPrefabScript != null) {
                                    GUI.enabled = false;
                                }
                                GUI.enabled = false;
                                string tmpString = "Split the road in two roads at the selected marker and join both roads with an I Connector";
                                if (scr.OQQCDOODQD == 0 || scr.OQQCDOODQD == scr.OCCQDDCDOD.markersExt.Count - 1) {
                                    tmpString = "Attach an I Connector to the selected marker";
                                }
                                if (GUILayout.Button(new GUIContent("Insert I Connector", tmpString))) {
                                    insertConnector = true;
                                }
                                GUILayout.Space(20);

                                EditorGUILayout.Space();
                            }

                             if (!r_locked.boolValue) {
                              GUI.enabled = true;
                            }

                          

                            //reset code for the side object main flag
                            if (scr.OCCQDDCDOD.soDataExt.Count == 0 && scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData.Count != 0) {
                                scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData.Clear();
                            }

                            bool bBool = m_roadUpdated.boolValue;
                            DrawSOMarkerList(ref bBool, e);
                            m_roadUpdated.boolValue = bBool;
                        }
                        else {
                            scr.OQQCDOODQD = scr.selectedRoadSOMarker = -1;
                            scr.selectedObjects.Clear();
                        }

                        #region left/right prefab connection
                        if (scr.OQQCDOODQD != -1) {
                            if (scr.OQQCDOODQD == 0) {
                                if (scr.OCCQDDCDOD.startPrefabScript) {
                                    EditorGUILayout.Space();
                                    GUILayout.Label("Connected to: " + scr.OCCQDDCDOD.startPrefabScript.gameObject.name);

                                    EditorGUILayout.Space();
                                    if (GUILayout.Button("Undo Connection")) {
                                        Undo.RecordObject(scr.OCCQDDCDOD, " Undo Connection");
                                        OOCQDDOCOO.OOOCCDOQOO(scr, scr.OCCQDDCDOD, scr.OQQCDOODQD + 1, scr.OQQCDOODQD, scr.OQQCDOODQD);
                                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                                    }
                                    if (GUILayout.Button("Select Connected Object")) {
                                        Selection.activeGameObject = scr.OCCQDDCDOD.startPrefabScript.gameObject;
                                        scr.OCCQDDCDOD.startPrefabScript.selectedConnection = scr.OCCQDDCDOD.startConnectionSegment;
                                    }

                                    if (GUILayout.Button("Delete Connected Object")) {
                                        DestroyImmediate(scr.OCCQDDCDOD.startPrefabScript.gameObject);
                                        scr.OCCQDDCDOD.startPrefabScript = null;
                                        scr.OCCQDDCDOD.startConnectionSegment = -1;
                                    }
                                }
                            }

                            if (scr.OQQCDOODQD == scr.OCCQDDCDOD.markersExt.Count - 1) {
                                if (scr.OCCQDDCDOD.endPrefabScript) {
                                    EditorGUILayout.Space();
                                    GUILayout.Label("Connected to: " + scr.OCCQDDCDOD.endPrefabScript.gameObject.name);

                                    EditorGUILayout.Space();
                                    if (GUILayout.Button("Undo Connection")) {
                                        OOCQDDOCOO.OCCDDOCDCD(scr, scr.OCCQDDCDOD, scr.OQQCDOODQD - 1, scr.OQQCDOODQD, scr.OQQCDOODQD);
                                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                                    }
                                    if (GUILayout.Button("Select Connected Object")) {
                                        Selection.activeGameObject = scr.OCCQDDCDOD.endPrefabScript.gameObject;
                                        scr.OCCQDDCDOD.endPrefabScript.selectedConnection = scr.OCCQDDCDOD.endConnectionSegment;
                                    }

                                    if (GUILayout.Button("Delete Connected Object")) {
                                        DestroyImmediate(scr.OCCQDDCDOD.endPrefabScript.gameObject);
                                        scr.OCCQDDCDOD.endPrefabScript = null;
                                        scr.OCCQDDCDOD.endConnectionSegment = -1;
                                    }

                                    EditorGUILayout.Space();
                                }
                            }
                        }
                        #endregion

                        #region deformation menu
                        bool isTerDeformObj = false;
                        if (scr.OCCQDDCDOD.isSideObject) {
                            foreach (ERSORoadExt soInfo in scr.OCCQDDCDOD.soDataExt) {
                                if (soInfo.sideObject.deformationObject) {
                                    if (soInfo.active) {
                                        isTerDeformObj = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (!scr.OCCQDDCDOD.isSideObject || isTerDeformObj) {
                            if (!r_terrainDeformation.boolValue && !isTerDeformObj) GUI.enabled = false;

                            boolTmp = m_roadTerrainOptions.boolValue;
                            m_roadTerrainOptions.boolValue = ShowOptionsHeader(m_roadTerrainOptions.boolValue, " Add Shape to Terrain Splatmap", "http://www.roadbuilder.example/EasyRoads3D/v3/html/scene.html#terrainSplatmap");
                            if (boolTmp != m_roadTerrainOptions.boolValue && e.shift) {
                                m_roadOptions.boolValue = m_camFlyOver.boolValue = m_markerSOOptions.boolValue = m_markerOptions.boolValue = m_showRoadSideObjects.boolValue = false;
                            }

                            if (m_roadTerrainOptions.boolValue) {
                                GUILayout.Space(20);
                                GUILayout.Label("Not available in the free version");
                                GUILayout.Space(30);
                            }
                        }
                        #endregion
                    }
                }
                else if (scr.ODDCQCCQDQScript != null) {
                    EditorGUILayout.Space();
                    GUILayout.Space(-55);

                    EditorGUILayout.BeginHorizontal();
                    GUILayout.FlexibleSpace();

                    if (GUILayout.Button("?", GUILayout.Width(20))) {
                        Application.OpenURL("http://www.roadbuilder.example/EasyRoads3D/v3/html/scene.html#selectedConnection");
                    }
                    GUILayout.Space(10);

                    EditorGUILayout.EndHorizontal();
                    GUILayout.Space(20);

                    string tmpString = "    (Dynamic Prefab)";
                    if (scr.ODDCQCCQDQScript.isCustomPrefab) tmpString = "    (Custom Prefab)";
                    EditorGUILayout.HelpBox("\n   \n", MessageType.None, true);
                    GUILayout.Space(-32);

                    EditorGUILayout.BeginHorizontal();

                    GUILayout.Space(15);
                    GUILayout.Label(scr.menuTexs[2]);

                    GUILayout.Label(scr.ODDCQCCQDQScript.transform.name + tmpString);
                    GUILayout.FlexibleSpace();


                    EditorGUILayout.EndHorizontal();
                    GUILayout.Space(12);


                    #region npc
                    GUILayout.Space(20);
                    Vector3 tempv = scr.ODDCQCCQDQScript.transform.position;
                    tempv = EditorGUILayout.Vector3Field("Position", tempv);
                    if (tempv != scr.ODDCQCCQDQScript.transform.position) {
                        Undo.RecordObject(scr.ODDCQCCQDQScript.transform, "Position Change");

                        scr.ODDCQCCQDQScript.transform.position = tempv;
                        scr.ODDCQCCQDQScript.OCDDQCQQOO(true, null);

                        if (scr.ODDCQCCQDQScript.isIConnector) {
                            ERIConnector ic = scr.ODDCQCCQDQScript.gameObject.GetComponent<ERIConnector>();
                            if (ic != null) ic.OCDQDDOCOO(null);
                        }
                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                    }

                    if (scr.ODDCQCCQDQScript.isIConnector) GUI.enabled = false;
                    tempv = scr.ODDCQCCQDQScript.transform.eulerAngles;
                    tempv = EditorGUILayout.Vector3Field("Rotation", tempv);
                    if (tempv != scr.ODDCQCCQDQScript.transform.eulerAngles) {
                        if (Mathf.Abs(tempv.y - scr.ODDCQCCQDQScript.transform.eulerAngles.y) < 10 || !scr.ODDCQCCQDQScript.HasConnections()) {
                            Undo.RecordObject(scr.ODDCQCCQDQScript.transform, "Rotation Change");

                            scr.ODDCQCCQDQScript.transform.eulerAngles = tempv;
                            scr.ODDCQCCQDQScript.OCDDQCQQOO(true, null);
                            ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                        }
                    }
                    GUI.enabled = true;
                    #endregion

                    EditorGUILayout.Space();

                    OOQDQQCCOO.ODQOQDCCDC(scr);
                    if (!OOQDQQCCOO.connectionMatches) GUI.enabled = false;
                    if (GUILayout.Button("Rotate Connections")) {
                        OOQDQQCCOO.OCDCCCDDDD(scr);
                    }
                    GUI.enabled = true;
                    EditorGUILayout.Space();
                    bool tmpFlag = false;
                    if (!scr.ODDCQCCQDQScript.isERCrossing) GUI.enabled = false;
                    else {
                        tmpFlag = scr.ODDCQCCQDQScript.tCrossing;
                        if (!tmpFlag) {
                            GUI.enabled = false;
                            if (scr.ODDCQCCQDQScript.crossingElements[2].connectedRoad == null || scr.ODDCQCCQDQScript.crossingElements[3].connectedRoad == null) {
                                GUI.enabled = true;
                            }
                        }
                    }

                    tmpFlag = EditorGUILayout.Toggle("T-Crossing", tmpFlag);
                    if (tmpFlag != scr.ODDCQCCQDQScript.tCrossing) {
                        if (scr.ODDCQCCQDQScript.crossingsScript == null) scr.ODDCQCCQDQScript.crossingsScript = scr.ODDCQCCQDQScript.GetComponent<ERCrossings>();
                        if (scr.ODDCQCCQDQScript.crossingsScript != null) {
                            Undo.RecordObject(scr.ODDCQCCQDQScript.crossingsScript, " T-Crossing");
                            Undo.RecordObject(scr.ODDCQCCQDQScript, " T-Crossing");
                            scr.ODDCQCCQDQScript.crossingsScript.tCrossing = tmpFlag;

                            if (scr.ODDCQCCQDQScript.crossingElements[2].connectedRoad == null) scr.ODDCQCCQDQScript.crossingsScript.tCrossingLeftRight = 1;
                            else scr.ODDCQCCQDQScript.crossingsScript.tCrossingLeftRight = 0;

                            scr.ODDCQCCQDQScript.crossingsScript.OQDQQCQDDQ(false, true);
                            ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                        }
                    }

                    if (tmpFlag && scr.ODDCQCCQDQScript.isERCrossing) {
                        if (scr.ODDCQCCQDQScript.crossingsScript == null) scr.ODDCQCCQDQScript.crossingsScript = scr.ODDCQCCQDQScript.GetComponent<ERCrossings>();
                        bool tmpBool = EditorGUILayout.Toggle("Activate bending", scr.ODDCQCCQDQScript.crossingsScript.tStraightBending);
                        if (tmpBool != scr.ODDCQCCQDQScript.crossingsScript.tStraightBending) {
                            Undo.RecordObject(scr.ODDCQCCQDQScript.crossingsScript, " T-Crossing");
                            Undo.RecordObject(scr.ODDCQCCQDQScript, " T-Crossing");
                            scr.ODDCQCCQDQScript.crossingsScript.tStraightBending = tmpBool;
                            scr.ODDCQCCQDQScript.crossingsScript.OQDQQCQDDQ(false, true);
                            ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                        }
                    }

                    bool addSidewalks = false;
                    bool tmpSidewalkFlag = true;
                    if (!scr.ODDCQCCQDQScript.isERCrossing) GUI.enabled = false;
                    else {
                        for (int i = 0; i < scr.ODDCQCCQDQScript.sidewalkControlElements.Count; i++) {
                            if (scr.ODDCQCCQDQScript.sidewalkControlElements[i].renderFlag) addSidewalks = true;
                            if (tmpSidewalkFlag) {
                                ERCrossingElement cCrossEl = scr.ODDCQCCQDQScript.crossingElements[scr.ODDCQCCQDQScript.sidewalkControlElements[i].crossingElementLeftIndex];
                                if (cCrossEl.connectedRoad != null) tmpSidewalkFlag = cCrossEl.connectedRoad.OCCODQCOQC(scr.ODDCQCCQDQScript);
                                else tmpSidewalkFlag = false;

                                cCrossEl = scr.ODDCQCCQDQScript.crossingElements[scr.ODDCQCCQDQScript.sidewalkControlElements[i].crossingElementRightIndex];
                                if (cCrossEl.connectedRoad != null) tmpSidewalkFlag = tmpSidewalkFlag && cCrossEl.connectedRoad.OCCODQCOQC(scr.ODDCQCCQDQScript);
                                else tmpSidewalkFlag = false;
                            }
                        }
                        GUI.enabled = !tmpSidewalkFlag;
                    }
                    bool tmpSidewalk = addSidewalks;
                    tmpSidewalk = EditorGUILayout.Toggle("Sidewalks", tmpSidewalk);
                    if (tmpSidewalk != addSidewalks) {
                        for (int i = 0; i < scr.ODDCQCCQDQScript.sidewalkControlElements.Count; i++) {
                            ERCrossingElement cCrossEl = scr.ODDCQCCQDQScript.crossingElements[scr.ODDCQCCQDQScript.sidewalkControlElements[i].crossingElementLeftIndex];
                            bool leftFlag = true;
                            if (cCrossEl.connectedRoad != null) leftFlag = cCrossEl.connectedRoad.OCCODQCOQC(scr.ODDCQCCQDQScript);
                            else leftFlag = false;

                            bool rightFlag = true;
                            cCrossEl = scr.ODDCQCCQDQScript.crossingElements[scr.ODDCQCCQDQScript.sidewalkControlElements[i].crossingElementRightIndex];
                            if (cCrossEl.connectedRoad != null) rightFlag = cCrossEl.connectedRoad.OCCODQCOQC(scr.ODDCQCCQDQScript);
                            else rightFlag = false;

                            if (!leftFlag) scr.ODDCQCCQDQScript.sidewalkControlElements[i].leftConnectionHandle = tmpSidewalk;
                            if (!rightFlag) scr.ODDCQCCQDQScript.sidewalkControlElements[i].rightConnectionHandle = tmpSidewalk;

                            if (scr.ODDCQCCQDQScript.sidewalkControlElements[i].leftConnectionHandle || scr.ODDCQCCQDQScript.sidewalkControlElements[i].rightConnectionHandle) scr.ODDCQCCQDQScript.sidewalkControlElements[i].renderFlag = true;
                            else scr.ODDCQCCQDQScript.sidewalkControlElements[i].renderFlag = false;

                            scr.ODDCQCCQDQScript.crossingElements[scr.ODDCQCCQDQScript.sidewalkControlElements[i].crossingElementLeftIndex].includeLeftSidewalk = scr.ODDCQCCQDQScript.sidewalkControlElements[i].leftConnectionHandle;
                            scr.ODDCQCCQDQScript.crossingElements[scr.ODDCQCCQDQScript.sidewalkControlElements[i].crossingElementRightIndex].includeRightSidewalk = scr.ODDCQCCQDQScript.sidewalkControlElements[i].rightConnectionHandle;
                        }

                        ERCrossings cCrossingScript = scr.ODDCQCCQDQScript.GetComponent<ERCrossings>();
                        cCrossingScript.OQDQQCQDDQ(false, true);
                        scr.ODDCQCCQDQScript.OCDDQCQQOO(true, null);
                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                    }
                    GUI.enabled = true;

                    EditorGUILayout.Space();
                    if (GUILayout.Button("Delete Connection")) {
                        Undo.RecordObject(scr, "Delete Connection");
                        foreach (ERCrossingElement crossingEl in scr.ODDCQCCQDQScript.crossingElements) {
                            if (crossingEl.connectedRoad != null) {
                                Undo.RegisterCompleteObjectUndo(crossingEl.connectedRoad, "Delete Connection");
                            }
                        }
                        Undo.DestroyObjectImmediate(scr.ODDCQCCQDQScript.gameObject);
                        scr.ODDCQCCQDQScript = null;
                        return;
                    }

                    if (GUILayout.Button("Select Connection in Hierarchy")) {
                        Selection.activeGameObject = scr.ODDCQCCQDQScript.gameObject;
                    }

                    if (scr.ODDCQCCQDQScript.isCustomPrefab && scr.ODDCQCCQDQScript.prefabId >= 0) {
                        GUI.enabled = false;
                        GUILayout.Button("Open in Custom Prefab Window");
                        GUI.enabled = true;
                    }

                    if (scr.ODDCQCCQDQScript.isIConnector) {
                        ODDOQQCCOQ.OOQQCCCQQO(scr.ODDCQCCQDQScript.gameObject.GetComponent<ERIConnector>());
                    }
                }
                else {
                    EditorGUILayout.Space();
                    EditorGUILayout.HelpBox("\n  No Road or Connection Selected \n", MessageType.None, true);
                }

                #region add shape options
                if (scr.OCCQDDCDOD != null && !joinRoadsFlag && !alignMarkersFlag) {
                    if (scr.OCCQDDCDOD.markersExt.Count > 0) {
                        GUI.enabled = true;
                        ShowObjectOptions(e);
                    }
                }
                #endregion
            }

            #region TAB 2
            else if (m_toolbarInt.intValue == 1) {
                EditorGUILayout.Space();
                HeaderGUI(" Add New Road / Object", "http://www.roadbuilder.example/EasyRoads3D/v3/html/quick_start.html#newRoad", scr.menuTexs[1]);
                GUILayout.Space(20);

                if (scr.selectedNewRoadType > scr.roadTypes.Count) {
                    scr.selectedNewRoadType = 0;
                    uvTiling = 1;
                }
                int cNewRoadType = scr.selectedNewRoadType;
                scr.selectedNewRoadType = EditorGUILayout.Popup("Type", scr.selectedNewRoadType, ERRoadTypes.RoadNames(scr.roadTypes));

                if (cNewRoadType != scr.selectedNewRoadType || roadName == "" || createFlag) {
                    int cNum = 1;

                    //update string for new roads
                    if (scr.selectedNewRoadType > scr.roadTypes.Count) scr.selectedNewRoadType = 0;
                    if (scr.selectedNewRoadType > 0) {
                        roadName = scr.GetNewRoadName(scr.roadTypes[scr.selectedNewRoadType - 1].id);
                        roadType = scr.roadTypes[scr.selectedNewRoadType - 1].id;
                        faceDistance = scr.roadTypes[scr.selectedNewRoadType - 1].faceDistance;
                        roadWidth = scr.roadTypes[scr.selectedNewRoadType - 1].roadWidth;
                        uvTiling = scr.roadTypes[scr.selectedNewRoadType - 1].uvTiling;
                        planarUVs = scr.roadTypes[scr.selectedNewRoadType - 1].planarUVs;
                        roadMaterial = scr.roadTypes[scr.selectedNewRoadType - 1].roadMaterial;
                        mats = scr.roadTypes[scr.selectedNewRoadType - 1].roadMaterials;
                        isSideObject = scr.roadTypes[scr.selectedNewRoadType - 1].isSideObject;
                        layer = scr.roadTypes[scr.selectedNewRoadType - 1].layer;
                        castShadows = scr.roadTypes[scr.selectedNewRoadType - 1].castShadow;
                        subSegments = scr.roadTypes[scr.selectedNewRoadType - 1].subSegments;

                        uv4Type = scr.roadTypes[scr.selectedNewRoadType - 1].uv4Type;
                        detailDistance = scr.roadTypes[scr.selectedNewRoadType - 1].detailDistance;
                        isCustomRoad = scr.roadTypes[scr.selectedNewRoadType - 1].isCustomRoad;

                        splatMapActive = scr.roadTypes[scr.selectedNewRoadType - 1].splatMapActive;
                        splatIndex = scr.roadTypes[scr.selectedNewRoadType - 1].splatIndex;
                        expandLevel = scr.roadTypes[scr.selectedNewRoadType - 1].expandLevel;
                        smoothLevel = scr.roadTypes[scr.selectedNewRoadType - 1].smoothLevel;
                        splatOpacity = scr.roadTypes[scr.selectedNewRoadType - 1].splatOpacity;

                        angleTreshold = scr.roadTypes[scr.selectedNewRoadType - 1].angleTreshold;
                        randomYPosition = scr.roadTypes[scr.selectedNewRoadType - 1].randomYPosition;
                        randomMinYPosition = scr.roadTypes[scr.selectedNewRoadType - 1].randomMinYPosition;
                        randomMaxYPosition = scr.roadTypes[scr.selectedNewRoadType - 1].randomMaxYPosition;
                        minRandomYPositionDistance = scr.roadTypes[scr.selectedNewRoadType - 1].minRandomYPositionDistance;
                        maxRandomYPositionDistance = scr.roadTypes[scr.selectedNewRoadType - 1].maxRandomYPositionDistance;
                        randomMinRotation = scr.roadTypes[scr.selectedNewRoadType - 1].randomMinRotation;
                        randomMaxRotation = scr.roadTypes[scr.selectedNewRoadType - 1].randomMaxRotation;
                        minRandomRotationDistance = scr.roadTypes[scr.selectedNewRoadType - 1].minRandomRotationDistance;
                        maxRandomRotationDistance = scr.roadTypes[scr.selectedNewRoadType - 1].maxRandomRotationDistance;
                        vegetationStudioGrassPerimeter = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioGrassPerimeter;
                        vegetationStudioPlantPerimeter = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioPlantPerimeter;
                        vegetationStudioTreePerimeter = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioTreePerimeter;
                        vegetationStudioObjectPerimeter = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioObjectPerimeter;
                        vegetationStudioLargeObjectPerimeter = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioLargeObjectPerimeter;
                        roadShape = new List<Vector2>(scr.roadTypes[scr.selectedNewRoadType - 1].roadShape);
                       doConnectionTri = new List<bool>(scr.roadTypes[scr.selectedNewRoadType - 1].doConnectionTri);
                        roadShapeUVs = new List<float>(scr.roadTypes[scr.selectedNewRoadType - 1].roadShapeUVs);
                        roadShapeUVs2 = new List<float>(scr.roadTypes[scr.selectedNewRoadType - 1].roadShapeUVs2);
                        if (roadShapeUVs.Count != 2) {
                            roadShapeUVs.Clear();
                            roadShapeUVs.Add(0);
                            roadShapeUVs.Add(1);
                            roadShapeUVs2.Clear();
                            roadShapeUVs2.Add(0);
                            roadShapeUVs2.Add(1);
                        }

                        hardEdge = new List<bool>(scr.roadTypes[scr.selectedNewRoadType - 1].hardEdge);
                        terrainDeformation = scr.roadTypes[scr.selectedNewRoadType - 1].terrainDeformation;

                        //ensure the types are reversed correctly
                        if (roadShape.Count > 0) {
                            if (roadShape[0].x <= roadShape[roadShape.Count - 1].x) roadShape.Reverse();
                        }
                    }
                    //assign default
                    else {
                        roadType = 0;
                        roadWidth = 5;
                        subSegments = 1;
                        roadMaterial = Resources.Load("Materials/roads/road material") as Material;
                        isSideObject = false;

                        if (cNum < 10) roadName = "road_000" + cNum.ToString();
                        else if (cNum < 100) roadName = "road_00" + cNum.ToString();
                        else if (cNum < 1000) roadName = "road_0" + cNum.ToString();
                        else roadName = "road_" + cNum.ToString();
                    }
                    if (subSegments == 0) subSegments = 1;

                }

                EditorGUILayout.Space();
                roadName = EditorGUILayout.TextField("Name", roadName);
                if (isSideObject) GUI.enabled = false;
                layer = EditorGUILayout.IntField("Layer", layer);
                roadWidth = EditorGUILayout.FloatField("Width", roadWidth);

                Material tmpMat = roadMaterial;
                roadMaterial = (Material)EditorGUILayout.ObjectField("Material", roadMaterial, typeof(Material), true);
                if (roadMaterial != tmpMat) {
                    mats = new Material[1];
                    mats[0] = roadMaterial;
                }
                GUI.enabled = true;
                isSideObject = EditorGUILayout.Toggle("Side Object", isSideObject);
                GUILayout.Space(10);

                if (GUILayout.Button("Add New Object")) {
                    scr.OCCQDDCDOD = null;
                    scr.OQQCDOODQD = -1;
                    scr.selectedMarkerNode = -1;
                    scr.selectedMarkerNodes.Clear();
                    scr.selectedMarkerSONodes.Clear();
                    scr.selectedObjects.Clear();
                    scr.enableShapeNodeHandles = false;
                    OQCOCOODQC = false;
                    ODDDCQCQQD = false;
                    scr.ODDCQCCQDQScript = null;
                    scr.OQCOODCOCQScript = null;

                    GameObject newObj = (GameObject)Instantiate(Resources.Load("ERProRoad"));
                    Undo.RegisterCreatedObjectUndo(newObj, "Create New Road Object");
                    if (roadName == "") roadName = "road";
                    newObj.name = roadName;
                    newObj.AddComponent<MeshFilter>();
                    newObj.GetComponent<MeshFilter>().sharedMesh = new Mesh();
                    newObj.AddComponent<MeshRenderer>();
                    if (roadMaterial == null && scr.roadMaterial != null) roadMaterial = scr.roadMaterial;
                    newObj.GetComponent<MeshRenderer>().sharedMaterial = roadMaterial;
                    newObj.GetComponent<MeshRenderer>().useLightProbes = scr.useLightProbes;
                    if (scr.selectedNewRoadType == 0) castShadows = false;
                    newObj.GetComponent<MeshRenderer>().castShadows = castShadows;
                    newObj.AddComponent<MeshCollider>();
                    newObj.GetComponent<MeshCollider>().sharedMesh = newObj.GetComponent<MeshFilter>().sharedMesh;
                    newObj.transform.position = Vector3.zero;
                    newObj.transform.parent = scr.roadObjectsParent;

                    scr.OCCQDDCDOD = newRoadScript = newObj.GetComponent<ERModularRoad>();
                    scr.OCCQDDCDOD.isSideObject = isSideObject;
                    scr.OCCQDDCDOD.layer = layer;
                    scr.OCCQDDCDOD.castShadow = castShadows;
                    scr.OCCQDDCDOD.isCustomRoad = isCustomRoad;
                    newObj.layer = layer;
                    if (isSideObject) {
                        scr.OCCQDDCDOD.faceDistance = 1f;
                        scr.OCCQDDCDOD.snapToTerrain = true;
                    }
                    else {
                        scr.OCCQDDCDOD.faceDistance = 2f;
                    }
                    scr.OCCQDDCDOD.roadName = roadName;
                    scr.OCCQDDCDOD.roadType = roadType;
                    if (roadWidth == 0) roadWidth = 5f;
                    scr.OCCQDDCDOD.roadWidth = roadWidth;
                    scr.OCCQDDCDOD.subSegments = subSegments;
                    if (scr.selectedNewRoadType > 0) scr.OCCQDDCDOD.faceDistance = faceDistance;
                    scr.OCCQDDCDOD.uvTiling = uvTiling;
                    scr.OCCQDDCDOD.uv4Type = uv4Type;
                    scr.OCCQDDCDOD.detailDistance = detailDistance;
                    scr.OCCQDDCDOD.planarUVs = planarUVs;
                    scr.OCCQDDCDOD.angleTreshold = angleTreshold;
                    if (mats == null && scr.selectedNewRoadType > 0 && roadMaterial == scr.roadTypes[scr.selectedNewRoadType - 1].roadMaterial) mats = scr.roadTypes[scr.selectedNewRoadType - 1].roadMaterials;
                    if (mats == null) {
                        mats = new Material[1];
                        mats[0] = roadMaterial;
                    }
                    else if (mats.Length == 0) {
                        mats = new Material[1];
                        mats[0] = roadMaterial;
                    }
                    scr.OCCQDDCDOD.roadMaterial = roadMaterial;
                    scr.OCCQDDCDOD.roadMaterials = new List<Material>(mats).ToArray();
                    scr.OCCQDDCDOD.indent = scr.minIndent;
                    scr.OCCQDDCDOD.surrounding = scr.minSurrounding;
                    scr.OCCQDDCDOD.splatMapActive = splatMapActive;
                    scr.OCCQDDCDOD.splatIndex = splatIndex;
                    scr.OCCQDDCDOD.expandLevel = expandLevel;
                    scr.OCCQDDCDOD.smoothLevel = smoothLevel;
                    scr.OCCQDDCDOD.splatOpacity = splatOpacity;
                    scr.OCCQDDCDOD.roadShape = roadShape;
                    scr.OCCQDDCDOD.doConnectionTri = doConnectionTri;
                    scr.OCCQDDCDOD.roadShapeUVs = roadShapeUVs;
                    scr.OCCQDDCDOD.roadShapeUVs2 = roadShapeUVs2;
                    scr.OCCQDDCDOD.hardEdge = hardEdge;
                    scr.OCCQDDCDOD.terrainDeformation = terrainDeformation;
                    scr.OCCQDDCDOD.randomYPosition = randomYPosition;
                    scr.OCCQDDCDOD.randomMinYPosition = randomMinYPosition;
                    scr.OCCQDDCDOD.randomMaxYPosition = randomMaxYPosition;
                    scr.OCCQDDCDOD.minRandomYPositionDistance = minRandomYPositionDistance;
                    scr.OCCQDDCDOD.maxRandomYPositionDistance = maxRandomYPositionDistance;
                    scr.OCCQDDCDOD.randomMinRotation = randomMinRotation;
                    scr.OCCQDDCDOD.randomMaxRotation = randomMaxRotation;
                    scr.OCCQDDCDOD.minRandomRotationDistance = minRandomRotationDistance;
                    scr.OCCQDDCDOD.maxRandomRotationDistance = maxRandomRotationDistance;
                    scr.OCCQDDCDOD.vegetationStudioGrassPerimeter = vegetationStudioGrassPerimeter;
                    scr.OCCQDDCDOD.vegetationStudioPlantPerimeter = vegetationStudioPlantPerimeter;
                    scr.OCCQDDCDOD.vegetationStudioTreePerimeter = vegetationStudioTreePerimeter;
                    scr.OCCQDDCDOD.vegetationStudioObjectPerimeter = vegetationStudioObjectPerimeter;
                    scr.OCCQDDCDOD.vegetationStudioLargeObjectPerimeter = vegetationStudioLargeObjectPerimeter;
                    scr.OCCQDDCDOD.doSurroundingSurfaces = true;
                    scr.OCCQDDCDOD.QDDDQODQQDQDQQD = true;

                    if (scr.selectedNewRoadType > 0) {
                        ERRoadTypes.AssignSideObjects(scr, scr.selectedNewRoadType, scr.OCCQDDCDOD);
                        if (scr.roadTypes[scr.selectedNewRoadType - 1].isCustomRoad) OQOQCQDOOO.UpdateRoadType(scr, scr.selectedNewRoadType);
                        else {
                            scr.OCCQDDCDOD.OCDCOOCQDC(scr.roadTypes[scr.selectedNewRoadType - 1].decalPresets);
                        }
                    }
                    else {
                        if (!scr.OCCQDDCDOD.isSideObject) scr.OCCQDDCDOD.terrainDeformation = true;
                        ODQOOOQCDQ.ResetSideObjectsOnRoad(scr, scr.OCCQDDCDOD);
                    }

                    newRoadFlag = true;
                    m_newRoadFlag.boolValue = true;
                    roadScripts.Add(scr.OCCQDDCDOD);
                    roadName = "";
                    m_toolbarInt.intValue = 0;
                    SetSerializedRoad(scr.OCCQDDCDOD, scr.OQQCDOODQD);
                    OOOCODCQCCTmp = ODDQQCQQCOExt.GetMatchingPrefabs(scr.OCCQDDCDOD, OOOCODCQCC, ref dynamicPrefabsTmp, 0);
                    OQQDOQCOCCTmp = ODDQQCQQCOExt.GetMatchingPrefabs(scr.OCCQDDCDOD, OQQDOQCOCC, ref customPrefabsTmp, 1);
                    newRoadFlag = true;
                    scr.newRoadFlag = true;
                    m_newRoadFlag.boolValue = true;
                    SceneView.lastActiveSceneView.Repaint();
                }
            }
            #endregion

            #region TAB 3
            else if (m_toolbarInt.intValue == 2) {
                EditorGUILayout.Space();
                
                applyModified = OOQDQQCCOO.ODDOCODDCQ(scr, this);           
            }
            #endregion

            #region TAB 4
            else if (m_toolbarInt.intValue == 3) {
                EditorGUILayout.Space();
                HeaderGUI(" Build Settings", "http://www.roadbuilder.example/EasyRoads3D/v3/html/terrain_control.html", scr.menuTexs[3]);
                GUILayout.Space(20);

                if (!m_terrainDone.boolValue) {
                    GUILayout.Space(20);

                    m_doHeightmap.boolValue = EditorGUILayout.Toggle(new GUIContent("Update Heightmap", ""), m_doHeightmap.boolValue);
                    m_doTrees.boolValue = EditorGUILayout.Toggle(new GUIContent("Remove Trees", ""), m_doTrees.boolValue);
                    m_doDetail.boolValue = EditorGUILayout.Toggle(new GUIContent("Remove Detail Objects", ""), m_doDetail.boolValue);
                    m_doSplatmaps.boolValue = EditorGUILayout.Toggle(new GUIContent("Update Terrain Splatmaps", ""), m_doSplatmaps.boolValue);
                    m_soTrees.boolValue = EditorGUILayout.Toggle(new GUIContent("Add Side Object Vegetation to Terrain", ""), m_soTrees.boolValue);

                    if (!scr.lodGroups) GUI.enabled = false;
                    m_doLODGroups.boolValue = EditorGUILayout.Toggle(new GUIContent("Build LOD Groups", ""), m_doLODGroups.boolValue);
                    GUI.enabled = true;
                    EditorGUILayout.Space();

                    if (GUILayout.Button("Build Terrain(s)")) {

                        bool proceedWithDestroy = true;
                        proceedWithDestroy = EditorUtility.DisplayDialog("EasyRoads3Dv3 Alert",
                                                                        "The Free version can deform the terrain and build the final road network only once. " +
                                                                        "Switching back to Edit Mode is not possible.\n\nAre you sure you want to continue?", "Yes", "No");

                        if (proceedWithDestroy) {

                            if (scr.selectedRoadsOnly && scr.OCCQDDCDOD == null) {
                                EditorUtility.DisplayDialog("Build Terrain(s)", "Build Selected Road(s) Only is active in the Inspector, currently no road object is selected.\n\nPlease select a road first or uncheck 'Selected Roads Only'.", "close");
                                return;
                            }

                            EditorUtility.DisplayProgressBar("Updating Terrain & Building Final Road Network...", "Preparing mesh data...", 0f);

                            ODQOOOQCDQ.ODDDQQCDCC(scr, this);

                            m_terrainDone.boolValue = true;
                            EditorUtility.ClearProgressBar();
                            terrainsUpdated = true;
                        }
                    }
                    EditorGUILayout.Space();
                }
                else {
                    m_raise.floatValue = EditorGUILayout.FloatField(new GUIContent("Raise Road Network", ""), m_raise.floatValue);
                    EditorGUILayout.Space();

                    EditorGUILayout.Space();

                    if (GUILayout.Button("Store Mesh Assets in Project Folder")) {
                        if (EditorUtility.DisplayDialog("Mesh Data Storage", "This will store the road network mesh data in the Project folder. Do you want to continue?", "yes", "no")) {
                            ODQOOOQCDQ.StoreInAssetsFolder(scr);
                        }
                    }

                    EditorGUILayout.Space();
                    EditorGUILayout.Space();
                    EditorGUILayout.HelpBox("\n  Terrain Tools \n", MessageType.None, true);

                    EditorGUILayout.Space();
                    EditorGUILayout.Space();
                    GUI.enabled = false;
                    if (GUILayout.Button("Smoothen Indent Area")) {
                        ERModularRoad[] roadScripts = FindObjectsOfType(typeof(ERModularRoad)) as ERModularRoad[];
                        foreach (Terrain terrain in scr.terrainObjects) {
                            if (terrain != null) {
                                foreach (ERModularRoad roadScript in roadScripts) {
                                    if (roadScript.terrainDeformation && !roadScript.isSideObject) {
                                        ODDQQCQQCO.TerrainSmooth(terrain, roadScript, scr.terrainSmoothIndentDistance, 0, ref scr.indentSmoothStep);
                                    }
                                }
                            }
                        }
                    }
                    EditorGUILayout.Space();
                    scr.terrainSmoothSurroundingDistance = EditorGUILayout.FloatField("Surrounding Smooth Distance", scr.terrainSmoothSurroundingDistance);
                    if (GUILayout.Button("Smoothen Surrounding Area")) {
                        ERModularRoad[] roadScripts = FindObjectsOfType(typeof(ERModularRoad)) as ERModularRoad[];
                        foreach (Terrain terrain in scr.terrainObjects) {
                            if (terrain != null) {
                                foreach (ERModularRoad roadScript in roadScripts) {
                                    if (roadScript.terrainDeformation && !roadScript.isSideObject) {
                                        ODDQQCQQCO.TerrainSmooth(terrain, roadScript, scr.terrainSmoothSurroundingDistance, 1, ref scr.surroundingSmoothStep);
                                    }
                                }
                            }
                        }
                    }

                    GUI.enabled = true;
                    EditorGUILayout.Space();

                    if (GUILayout.Button("Reapply Critical Road Heights")) {
                        ODQOOOQCDQ.OOCQDOCODQ(scr);
                        EditorUtility.ClearProgressBar();
                    }
                }

                EditorGUILayout.Space();
                EditorGUILayout.HelpBox("\n  Finalize Road Network \n", MessageType.None, true);

                EditorGUILayout.Space();
                EditorGUILayout.Space();
                if (GUILayout.Button("Finalize")) {
                    string msg = "";
                    if (!scr.terrainDone) msg = " The terrain will not be adjusted.\n\nThis option is also available after clicking the Build Terrain button.";
                    if (EditorUtility.DisplayDialog("Finalize Road Network", "This will remove all script components from the Road Network objects." + msg + "\n\nDo you want to continue?", "yes", "no")) {
                        ODDQQCQQCO.OQQQQCCQOO(scr);
                        if (m_SerObj.targetObject != null) m_SerObj.ApplyModifiedProperties();
                        DestroyImmediate(scr);
                        return;
                    }
                }
                if (m_terrainDone.boolValue) {
                    if (scr.OCCQDDCDOD != null) {
                        EditorGUILayout.Space();
                        EditorGUILayout.HelpBox("\n  Selected Road:  " + scr.OCCQDDCDOD.gameObject.name + "       ( Total Length: " + scr.OCCQDDCDOD.totalDistanceString + " ) \n", MessageType.None, true);
                        EditorGUILayout.Space();

                        DrawRoadSOList(e);

                        bool bBool = m_roadUpdated.boolValue;
                        DrawSOMarkerList(ref bBool, e);
                        m_roadUpdated.boolValue = bBool;

                        ShowObjectOptions(e);
                    }
                }
            }
            #endregion

            #region TAB 5
            else if (m_toolbarInt.intValue == 4) {
               
                OQQCCOQQQO.ODDOCODDCQ(scr, this);
            }
            #endregion

            #region TAB 6
            else if (m_toolbarInt.intValue == 5) {
                EditorGUILayout.Space();
                HeaderGUI(" Side Object Manager", "http://www.roadbuilder.example/EasyRoads3D/v3/html/side_objects.html", scr.menuTexs[5]);
                EditorGUILayout.Space();
                GUILayout.Label("Not available in the free version");
                EditorGUILayout.Space();
            }
            #endregion

            #region TAB 7
            else if (m_toolbarInt.intValue == 6) {
                EditorGUILayout.Space();
                HeaderGUI(" Info", "", scr.menuTexs[6]);
                GUILayout.Space(20);
                EditorGUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();

                string v = "";
                v = "Free ";
                GUILayout.Label(" EasyRoads3D " + v + "v3.1");

                if (GUILayout.Button("i", GUILayout.Width(22))) {
                    Application.OpenURL("http://www.roadbuilder.example");
                }

                GUILayout.FlexibleSpace();
                EditorGUILayout.EndHorizontal();
                GUILayout.Space(10);

                EditorGUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();

                m_showNotifications.boolValue = EditorGUILayout.Toggle(new GUIContent("  Show Notifications", ""), m_showNotifications.boolValue);

                GUILayout.FlexibleSpace();
                EditorGUILayout.EndHorizontal();
                EditorGUILayout.Space();

                EditorGUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();
                if (GUILayout.Button("Help", GUILayout.Width(300), GUILayout.Height(22))) {
                    Application.OpenURL("http://www.roadbuilder.example/EasyRoads3D/v3/manualv3.html");
                }

                GUILayout.FlexibleSpace();
                EditorGUILayout.EndHorizontal();
                GUILayout.Space(20);
            }
            #endregion

            GUILayout.Space(50);

            #region events
            if (m_SerObj.targetObject != null && applyModified) m_SerObj.ApplyModifiedProperties();
            if (scr.OCCQDDCDOD != null) {
                if (m_SerRoad != null) {
                    try {
                        if (m_SerRoad.targetObject != null) m_SerRoad.ApplyModifiedProperties();
                        else SetSerializedRoad(scr.OCCQDDCDOD, scr.OQQCDOODQD);
                    }
                    catch {
                        SetSerializedRoad(scr.OCCQDDCDOD, scr.OQQCDOODQD);
                    }
                }
                if (m_SerMarker != null) {
                    try {
                        if (m_SerMarker.targetObject != null) m_SerMarker.ApplyModifiedProperties();
                        else SetSerializedRoad(scr.OCCQDDCDOD, scr.OQQCDOODQD);
                    }
                    catch {
                        SetSerializedRoad(scr.OCCQDDCDOD, scr.OQQCDOODQD);
                    }
                }
            }

            if (soDeformationObjects.Count > 0) {
                scr.soDeformationObjects = new List<GameObject>(soDeformationObjects);
                soDeformationObjects.Clear();
            }

            if (scr.raise != scr.baseVector.y && scr.terrainDone) {
               scr.baseVector.y = scr.raise;
                Transform tmpParent = scr.transform.Find("Connection Objects");
                if (tmpParent.position != scr.baseVector) {
                    tmpParent.position = scr.baseVector;
                }
                tmpParent = scr.transform.Find("Road Objects");
                if (tmpParent.position != scr.baseVector) {
                    tmpParent.position = scr.baseVector;
                }
            }

            if (scr.transform.eulerAngles != prevRot) {
                scr.transform.eulerAngles = prevRot;
            }
            if (scr.transform.localScale != prevScale) {
                scr.transform.localScale = prevScale;
            }

            if (terrainsUpdated) {
                scr.surfaceObjects.Clear();
                scr.surfaceObjects.AddRange(ERTerrainBuilder.surfaceObjects);
                scr.newSplatMapRestoreCode = true;
            }

            if (scr.toolbarInt != 2) scr.OQCOODCOCQ = null;

            if (GUI.changed || scr.roadUpdated) {
                if (doMaterialUpdate) {
                    scr.OCCQDDCDOD.roadMaterials = mats;
                }

                /////NEW ROAD
                if (newRoadScript != null) {
                    scr.OCCQDDCDOD = newRoadScript;
                    scr.OQQCDOODQD = -1;
                    scr.selectedMarkerNode = -1;
                    scr.selectedMarkerNodes.Clear();
                    scr.selectedMarkerSONodes.Clear();
                    scr.selectedObjects.Clear();
                    scr.enableShapeNodeHandles = false;
                    newRoadScript = null;
                    scr.ODDCQCCQDQScript = null;
                    SetSerializedRoad(scr.OCCQDDCDOD, scr.OQQCDOODQD);
                }

                //single road update
                if (scr.roadUpdated && scr.OCCQDDCDOD != null) {
                    if (updateGeometryCheckFlag) {
                        List<Object> uObj = new List<Object>();
                        uObj.Add(scr.OCCQDDCDOD);
                        for (int i = 0; i < scr.OCCQDDCDOD.markersExt.Count; i++) {
                            uObj.Add(scr.OCCQDDCDOD.markersExt[i]);
                        }
                        Undo.RecordObjects(uObj.ToArray(), "Road Width Change");
                        OQOQCQDOOO.GetRoadShape(scr.OCCQDDCDOD.roadWidth, scr.OCCQDDCDOD.subSegments, ref scr.OCCQDDCDOD.roadShape, ref scr.OCCQDDCDOD.roadShapeUVs, ref scr.OCCQDDCDOD.roadShapeUVs2, -1f);
                        scr.OCCQDDCDOD.roadShapeMatchCount = scr.OCCQDDCDOD.subSegments + 1;
                        for (int i = 0; i < scr.OCCQDDCDOD.markersExt.Count; i++) {
                            scr.OCCQDDCDOD.markersExt[i].roadShape.Clear();
                            scr.OCCQDDCDOD.markersExt[i].roadShape = new List<Vector2>(scr.OCCQDDCDOD.roadShape);
                        }
                    }

                    scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                    ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                }

                if (execJoinRoads) JoinSelectedRoads();
                else if (execSplitAtMarker) SplitRoadAtMarker();
                else if (insertConnector) InsertIConnector();

                if (doDeselect) {
                    Undo.RecordObject(scr, "Selection Change");
                    scr.OCCQDDCDOD = null;
                    scr.selectedRoadSOMarker = scr.OQQCDOODQD = scr.selectedMarkerNode = -1;
                    scr.selectedMarkerNodes.Clear();
                    scr.selectedMarkerSONodes.Clear();
                    scr.selectedObjects.Clear();
                }

                if (updateMarker) {
                    scr.selectedMarkerSONode = scr.selectedMarkerNode = -1;
                }

                if (tmpSoCategoryInt != -1) {
                    scr.soCategoryInt = tmpSoCategoryInt;
                    scr.selSubSideObject = tmpSelSubSideObject;

                    tmpSoCategoryInt = -1;
                    tmpSelSubSideObject = -1;
                }
            }
            #endregion
        }
    }
}
