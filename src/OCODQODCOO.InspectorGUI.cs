using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using System;

using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    public partial class OCODQODCOO : Editor
    {
        public override void OnInspectorGUI()
        {

            if (scr.lockRoadNetwork) return;

            Event e = Event.current;

            bool showEditorTerrain;
            bool showEditorObject;
            bool insertConnectorFlag;
            bool editingJustFinished;
            bool updateRoadWidthFlag;
            bool rebuildMaterialListFlag;
            bool isHiddenMessageFlag;
            bool roadTypeChanged;
            bool applyProperties;
            Material[] mats;
            float delay;

            if (scr.transform.Find("Temp Crossing Prefabs"))
            {
                foreach (Transform child in scr.transform.Find("Temp Crossing Prefabs"))
                {
                    Selection.activeGameObject = child.gameObject;
                    returnFlag = true;
                    Debug.LogError("EasyRoads3Dv3: A source prefab is still in the scene." +
                    "Please Save / Delete this prefab first before continuing work on the road network itself.");
                    GUIUtility.ExitGUI();
                    return;
                }
            }

            showEditorTerrain = false;
            showEditorObject = false;
            insertConnectorFlag = false;
            editingJustFinished = false;
            updateRoadWidthFlag = false;
            terrainsUpdated = false;
            scr.roadUpdated = false;
            rebuildMaterialListFlag = false;
            isHiddenMessageFlag = false;
            roadTypeChanged = false;
            applyProperties = true;
            mats = null;

            float windowWidth = EditorGUIUtility.currentViewWidth;
            currentViewWidth = 115;

            // responsive header design

            if (Screen.width < 375)
            {
                // small screen dimension
                currentViewWidth = 115;
            }
            else
            {
                // big screen dimension
                float widthFactor = (windowWidth - 277f) / 1238f;
                currentViewWidth = (int)(Mathf.Lerp(0.36f, 0.42f, widthFactor) * windowWidth);
            }

            if (m_SerObj.targetObject != null) m_SerObj.Update();

            if (scr.OQODDCQDQQ != null)
            {
                if (m_SerRoad != null)
                {
                    try {
                        if (m_SerRoad.targetObject != null) m_SerRoad.Update();
                        else { SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ); m_SerRoad.Update(); }
                    } catch { SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ); }
                }
                if (m_SerMarker != null)
                {
                    try {
                        if (m_SerMarker.targetObject != null) m_SerMarker.Update();
                        else { SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ); m_SerMarker.Update(); }
                    } catch { SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ); }
                }
                if (m_serERSOMarker != null)
                {
                    try {
                        if (m_serERSOMarker.targetObject != null) m_serERSOMarker.Update();
                    } catch { }
                }
            }

            // check for manual toolbar switching

            if (tempToolbarInt != m_toolbarInt.intValue)
            {
                scr.selectedRoadType = 0;
            }
            tempToolbarInt = m_toolbarInt.intValue;

            GUILayout.Space(15);

            // modes

            int tempToolInt = m_toolbarInt.intValue;

            m_toolbarInt.intValue = GUILayout.Toolbar(m_toolbarInt.intValue, scr.menuTexs, GUILayout.Height(30));


            if (tempToolInt != m_toolbarInt.intValue)
            {
                if (m_terrainDone.boolValue && m_toolbarInt.intValue != 3)
                {
                    // set back to terrain tab
                    m_toolbarInt.intValue = 3;
                }
                else
                {
                    // editor tool changed

                    if (scr.terrainDone)
                    {
                        // restore terrain
                        EditorUtility.DisplayProgressBar("Restore Terrain...", "...", 0);
                        scr.RestoreTerrainData(true);
                        m_terrainDone.boolValue = false;
                        EditorUtility.ClearProgressBar();
                    }

                    OQDODCQDOOElement = -1;
                    OCDQQOCDDO = -1;
                    editingJustFinished = true;

                    if (tempToolInt == 4)
                    {
                        ERSceneViewTools.OCDOODDCQO(scr);
                    }

                    if (m_toolbarInt.intValue == 5)
                    {
                        if (m_SerObj.targetObject != null) m_SerObj.ApplyModifiedProperties();
                        ERSideObjectsManager.SortSideObjects(scr);
                        ERSideObjectsManager.RefreshSideObjectList(scr);
                        if (m_SerObj.targetObject != null) m_SerObj.Update();
                    }

                }

            }

            EditorGUILayout.Space();

            if (m_toolbarInt.intValue == 0)
            {

                EditorGUILayout.Space();
                TopBanner(" Scene Control", "", scr.menuTexs[0]);
                GUILayout.Space(20);

                if (meshBridgeFlag)
                {
                    // edit bridge settings
                    EditorGUILayout.HelpBox("\n  Align Bridge:  \n", MessageType.None, true);
                    EditorGUILayout.Space();


                    if (meshBridgeHeightFlag)
                    {
                        if (GUILayout.Button("Align Secondary Road Height to Bridge"))
                        {
                            EREditorUtility.SetBridgeAlignment(scr, scr.selectedObjects, 0, true, false, false);
                        }

                        if (GUILayout.Button("Align Bridge height to Secondary road"))
                        {
                            EREditorUtility.SetBridgeAlignment(scr, scr.selectedObjects, 1, true, false, false);
                        }
                    }

                    if (meshBridgeLengthFlag)
                    {
                        if (GUILayout.Button("Match Bridge Length"))
                        {
                            EREditorUtility.SetBridgeAlignment(scr, scr.selectedObjects, 1, false, true, false);
                        }
                    }

                    if (meshBridgeAlignRoadFlag)
                    {
                        if (GUILayout.Button("Align Secondary Road With Bridge"))
                        {
                            EREditorUtility.SetBridgeAlignment(scr, scr.selectedObjects, 1, false, false, true);
                        }
                    }

                    if (meshBridgeHeightFlag && meshBridgeLengthFlag && meshBridgeAlignRoadFlag)
                    {
                        EditorGUILayout.Space();

                        if (GUILayout.Button("Apply All (Secondary Road Height to Bridge)"))
                        {
                            // height:0, length:1, align road:0
                            EREditorUtility.SetBridgeAlignment(scr, scr.selectedObjects, 0, true, true, true);
                        }

                        if (GUILayout.Button("Apply All (Bridge height to Secondary road)"))
                        {
                            // height:1, length:1, align road:1
                            EREditorUtility.SetBridgeAlignment(scr, scr.selectedObjects, 1, true, true, true);
                        }
                    }

                }
                else if (alignMarkersFlag)
                {
                    // edit marker settings

                    EditorGUILayout.Space();
                    EditorGUILayout.HelpBox("\n  Align Markers:  \n", MessageType.None, true);
                    EditorGUILayout.Space();


                    if (GUILayout.Button("Align XYZ"))
                    {
                        for (int i = 0; i < scr.selectedObjects.Count; i++)
                        {
                            for (int m = 0; m < scr.selectedObjects[i].roadScr.markersExt.Count; m++)
                            {
                                Undo.RecordObject(scr.selectedObjects[i].roadScr.markersExt[m], "Road Change");
                            }
                        }

                        ERRoadTools.AlignMarkers(scr.selectedObjects, 0);
                        scr.OQODDCQDQQ.UpdateRoad(false, false);
                        EREditorUtility.UpdateSideObjectsInScene(scr);
                        scr.OQODDCQDQQ = null;
                        scr.OCQQOOQCDQ = -1;
                    }

                    if (GUILayout.Button("Align XZ - Snap to Terrain"))
                    {
                        for (int i = 0; i < scr.selectedObjects.Count; i++)
                        {
                            for (int m = 0; m < scr.selectedObjects[i].roadScr.markersExt.Count; m++)
                            {
                                Undo.RecordObject(scr.selectedObjects[i].roadScr.markersExt[m], "Road Change");
                            }
                        }

                        ERRoadTools.AlignMarkers(scr.selectedObjects, 1);
                        scr.OQODDCQDQQ.UpdateRoad(false, false);
                        EREditorUtility.UpdateSideObjectsInScene(scr);
                        scr.OQODDCQDQQ = null;
                        scr.OCQQOOQCDQ = -1;
                    }

                    if (GUILayout.Button("Distribute Y Evenly"))
                    {
                        for (int i = 0; i < scr.selectedObjects.Count; i++)
                        {
                            for (int m = 0; m < scr.selectedObjects[i].roadScr.markersExt.Count; m++)
                            {
                                Undo.RecordObject(scr.selectedObjects[i].roadScr.markersExt[m], "Road Change");
                            }
                        }

                        ERRoadTools.AlignMarkers(scr.selectedObjects, 2);
                        scr.OQODDCQDQQ.UpdateRoad(false, false);
                        EREditorUtility.UpdateSideObjectsInScene(scr);
                        scr.OQODDCQDQQ = null;
                        scr.OCQQOOQCDQ = -1;
                    }

                }

                if (joinRoadsFlag)
                {

                    // edit join road settings
                    EditorGUILayout.Space();
                    EditorGUILayout.HelpBox("\n  Join Roads:  \n", MessageType.None, true);
                    EditorGUILayout.Space();

                    if (GUILayout.Button("Join Selected Roads"))
                    {
                        showEditorObject = true;
                    }

                }
                else if (scr.OQODDCQDQQ != null)
                {

                    if (scr.OQODDCQDQQ.soDataExt.Count != scr.sideObjects.Count)
                    {
                        EREditorUtility.ResetSideObjectsOnRoad(scr, scr.OQODDCQDQQ);
                    }

                    // road object edit fields
                    EditorGUILayout.Space();
                    EditorGUILayout.HelpBox("\n  \n", MessageType.None, true);
                    GUILayout.Space(-32);
                    EditorGUILayout.BeginHorizontal();
                    GUILayout.Space(15);
                    if (!scr.OQODDCQDQQ.isSideObject) GUILayout.Label(scr.selRoadTexture);
                    else GUILayout.Label(scr.menuTexs[5]);
                    GUILayout.Label(scr.OQODDCQDQQ.gameObject.name);
                    GUILayout.FlexibleSpace();
                    GUIStyle roadLockBtnStyle = new GUIStyle(GUI.skin.label);
                    roadLockBtnStyle.contentOffset = new Vector2(0, 3);

                    if (r_locked == null) SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);
                    if (r_locked.boolValue == true)
                    {

                        if (GUILayout.Button(scr.lockedTexture, roadLockBtnStyle, GUILayout.Width(19), GUILayout.Height(19)))
                        {
                            r_locked.boolValue = false;
                            roadScripts = EREditorUtility.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), scr.hideLockedObjects, scr.OQODDCQDQQ, false);
                        }

                    }
                    else
                    {

                        if (GUILayout.Button(scr.unLockedTexture, roadLockBtnStyle, GUILayout.Width(19), GUILayout.Height(19)))
                        {
                            r_locked.boolValue = true;

                            if (scr.hideLockedObjects)
                            {
                                isHiddenMessageFlag = true;
                            }

                            roadScripts = EREditorUtility.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), scr.hideLockedObjects, scr.OQODDCQDQQ, true);
                        }

                    }

                    string roadHelpURL = "?";

                    if (GUILayout.Button(roadHelpURL, GUILayout.Width(20)))
                    {
                        Application.OpenURL("http://www.docs-site.example/EasyRoads3D/v3/html/scene.html#roadProperties");
                    }
                    GUILayout.Space(10);

                    EditorGUILayout.EndHorizontal();
                    GUILayout.Space(10);

                    if (!scr.OQODDCQDQQ.isSideObject)
                    {
                        EditorGUILayout.BeginHorizontal();
                        GUILayout.FlexibleSpace();
                        GUILayout.Label("Total Length: " + scr.OQODDCQDQQ.totalDistanceString + ", " + scr.OQODDCQDQQ.vertsStats + " verts, " + scr.OQODDCQDQQ.trisStats + " tris    ");
                        EditorGUILayout.EndHorizontal();
                    }
                    else
                    {
                        EditorGUILayout.BeginHorizontal();
                        GUILayout.FlexibleSpace();
                        GUILayout.Label("Total Length: " + scr.OQODDCQDQQ.totalDistanceString);
                        EditorGUILayout.EndHorizontal();
                    }

                    EditorGUILayout.Space();

                    if (scr.OQODDCQDQQ.markersExt.Count == 0)
                    {

                        EditorGUILayout.HelpBox("\n  New Road: Use Shift + click to add markers\n", MessageType.None, true);
                    }
                    else
                    {

                        if (r_locked.boolValue) GUI.enabled = false;

                        bool tempFoldout = m_roadOptions.boolValue;
                        m_roadOptions.boolValue = DrawFoldout(m_roadOptions.boolValue, " Road Settings", "http://www.docs-site.example/EasyRoads3D/v3/html/scene.html#roadProperties");
                        if (tempFoldout != m_roadOptions.boolValue && tempFoldout != false && e.shift)
                        {
                            m_showRoadSideObjects.boolValue = m_roadOptions.boolValue; m_camFlyOver.boolValue = m_roadOptions.boolValue; m_markerOptions.boolValue = m_roadOptions.boolValue; m_markerSOOptions.boolValue = m_roadOptions.boolValue; m_roadTerrainOptions.boolValue = m_roadOptions.boolValue;
                        }

                        if (m_roadOptions.boolValue)
                        {
                            GUILayout.Space(20);

                            string oldName = scr.OQODDCQDQQ.roadName;
                            roadName.stringValue = EditorGUILayout.TextField(" Road Name: ", roadName.stringValue);

                            // update the object name
                            if (oldName != roadName.stringValue)
                            {
                                scr.OQODDCQDQQ.gameObject.name = roadName.stringValue;
                            }

                            if (scr.OQODDCQDQQ.startPrefabScript != null)
                            {
                                if (!scr.OQODDCQDQQ.startPrefabScript.isIConnector) GUI.enabled = false;
                            }
                            if (scr.OQODDCQDQQ.endPrefabScript != null)
                            {
                                if (!scr.OQODDCQDQQ.endPrefabScript.isIConnector) GUI.enabled = false;
                            }

                            int tempInt = m_selectedRoadRoadType.intValue;
                            m_selectedRoadRoadType.intValue = EditorGUILayout.Popup(" Road Type", m_selectedRoadRoadType.intValue, ERRoadTypes.RoadNames(scr.roadTypes));
                            if (tempInt != m_selectedRoadRoadType.intValue)
                            {
                                Undo.RecordObject(scr.OQODDCQDQQ, "Road Type Change");

                                foreach (var marker in scr.OQODDCQDQQ.markersExt)
                                {
                                    Undo.RecordObject(marker, "Road Type Change");
                                }

                                scr.selectedMarkerSONode = scr.selectedMarkerNode = -1;
                                roadTypeChanged = true;
                                ERRoadTools.UpdateRoadType(scr, m_selectedRoadRoadType.intValue);
                                m_roadUpdated.boolValue = true;

                            }


                            if (r_locked.boolValue) GUI.enabled = false;

                            // disable if prefab is attached
                            if (((scr.OQODDCQDQQ.startPrefabScript != null) && !scr.OQODDCQDQQ.startPrefabScript.isIConnector) || ((scr.OQODDCQDQQ.endPrefabScript != null) && !scr.OQODDCQDQQ.endPrefabScript.isIConnector))
                                GUI.enabled = false;

                            float tmpWidth = roadWidth.floatValue;
                            if (!scr.OQODDCQDQQ.isSideObject)
                            {
                                if (scr.OQODDCQDQQ.isCustomRoad) GUI.enabled = false;
                                roadWidth.floatValue = EditorGUILayout.FloatField(" Road Width: ", roadWidth.floatValue);
                                if (!r_locked.boolValue) GUI.enabled = true;
                            }

                            // road width
                            if (tmpWidth != roadWidth.floatValue || roadWidth.floatValue == 0)
                            {
                                if (roadWidth.floatValue <= 0) roadWidth.floatValue = 5;

                                // default prefab settings

                                if ((scr.OQODDCQDQQ.startPrefabScript == null || scr.OQODDCQDQQ.startPrefabScript.isIConnector == true) ||
                                    (scr.OQODDCQDQQ.endPrefabScript == null || scr.OQODDCQDQQ.endPrefabScript.isIConnector == true))
                                {

                                    m_roadUpdated.boolValue = true;
                                    updateRoadWidthFlag = true;
                                }

                            }


                            int tmpSubSegments = subSegments.intValue;

                            if (!scr.OQODDCQDQQ.isSideObject)
                            {
                                // disable if prefab is attached
                                if (!(
                                    !scr.OQODDCQDQQ.isCustomRoad &&
                                    ((scr.OQODDCQDQQ.startPrefabScript == null || scr.OQODDCQDQQ.startPrefabScript.isIConnector == true) &&
                                    (scr.OQODDCQDQQ.endPrefabScript == null || scr.OQODDCQDQQ.endPrefabScript.isIConnector == true))
                                ))
                                    GUI.enabled = false;

                                subSegments.intValue = EditorGUILayout.IntField(" Sub Segments: ", subSegments.intValue);
                                GUI.enabled = true;
                            }



                            if (tmpSubSegments != subSegments.intValue)
                            {
                                m_roadUpdated.boolValue = true;
                                updateRoadWidthFlag = true;
                            }

                            if (!r_locked.boolValue) GUI.enabled = true;
                            else GUI.enabled = false;


                            float oldYResolution = resolution.floatValue;
                            resolution.floatValue = EditorGUILayout.FloatField(" Resolution: ", resolution.floatValue);
                            if (oldYResolution != resolution.floatValue || resolution.floatValue == 0)
                            {
                                if (resolution.floatValue <= 0) resolution.floatValue = 2f;
                                if (resolution.floatValue > 5 && followTerrainContours.boolValue) resolution.floatValue = 5f;
                                m_roadUpdated.boolValue = true;
                            }


                            oldYResolution = angle.floatValue;
                            angle.floatValue = EditorGUILayout.FloatField(" Angle Threshold: ", angle.floatValue);
                            if (oldYResolution != angle.floatValue)
                            {
                                if (angle.floatValue < 0) angle.floatValue = 5f;
                                else if (angle.floatValue < -1) angle.floatValue = 1f;
                                m_roadUpdated.boolValue = true;
                            }


                            showBanking.boolValue = EditorGUILayout.Foldout(showBanking.boolValue, " Road Smoothness");
                            if (showBanking.boolValue)
                            {
                                float newRandomYMin = randomMinYPosition.floatValue;
                                float newRandomYMax = randomMaxYPosition.floatValue;
                                EREditorUtility.ERMinMaxSlider("     Bumpiness Y Offset", currentViewWidth, ref newRandomYMin, ref newRandomYMax, -1f, 1f);
                                if (newRandomYMin != randomMinYPosition.floatValue || randomMaxYPosition.floatValue != newRandomYMax)
                                {
                                    foreach (ERMarkerExt m in scr.OQODDCQDQQ.markersExt)
                                    {
                                        if (m.randomMinYPosition == randomMinYPosition.floatValue && m.randomMaxYPosition == randomMaxYPosition.floatValue)
                                        {
                                            Undo.RecordObject(m, "Road Smoothness");
                                            m.randomMinYPosition = newRandomYMin;
                                            m.randomMaxYPosition = newRandomYMax;
                                        }
                                    }

                                    randomMinYPosition.floatValue = newRandomYMin;
                                    randomMaxYPosition.floatValue = newRandomYMax;
                                    updateFlag = true;
                                    updateTime = (float)EditorApplication.timeSinceStartup;
                                }
                                else if (updateFlag)
                                {
                                    delay = (float)(EditorApplication.timeSinceStartup - updateTime);
                                    if (delay > 0.100f)
                                    {
                                        updateFlag = false;
                                        m_roadUpdated.boolValue = true;
                                    }
                                }

                                float newRandomYDistanceMin = minRandomYPositionDistance.floatValue;
                                float newRandomYDistanceMax = maxRandomYPositionDistance.floatValue;
                                EREditorUtility.ERMinMaxSlider("     Bumpiness Distance", currentViewWidth, ref newRandomYDistanceMin, ref newRandomYDistanceMax, 1f, 100f);
                                if (newRandomYDistanceMin != minRandomYPositionDistance.floatValue || maxRandomYPositionDistance.floatValue != newRandomYDistanceMax)
                                {

                                    foreach (ERMarkerExt m in scr.OQODDCQDQQ.markersExt)
                                    {
                                        if (m.minRandomYPositionDistance == minRandomYPositionDistance.floatValue && m.maxRandomYPositionDistance == maxRandomYPositionDistance.floatValue)
                                        {
                                            Undo.RecordObject(m, "Road Smoothness");
                                            m.minRandomYPositionDistance = newRandomYDistanceMin;
                                            m.maxRandomYPositionDistance = newRandomYDistanceMax;
                                        }
                                    }

                                    minRandomYPositionDistance.floatValue = newRandomYDistanceMin;
                                    maxRandomYPositionDistance.floatValue = newRandomYDistanceMax;
                                    updateFlag = true;
                                    updateTime = (float)EditorApplication.timeSinceStartup;
                                }
                                else if (updateFlag)
                                {
                                    delay = (float)(EditorApplication.timeSinceStartup - updateTime);
                                    if (delay > 0.100f)
                                    {
                                        updateFlag = false;
                                        m_roadUpdated.boolValue = true;
                                    }
                                }

                                float newRandomRotMin = randomMinRotation.floatValue;
                                float newRandomRotMax = randomMaxRotation.floatValue;
                                EREditorUtility.ERMinMaxSlider("     Random Tilting Angle", currentViewWidth, ref newRandomRotMin, ref newRandomRotMax, -10f, 10f);
                                if (newRandomRotMin != randomMinRotation.floatValue || randomMaxRotation.floatValue != newRandomRotMax)
                                {
                                    foreach (ERMarkerExt m in scr.OQODDCQDQQ.markersExt)
                                    {
                                        if (m.randomMinRotation == randomMinRotation.floatValue && m.randomMaxRotation == randomMaxRotation.floatValue)
                                        {
                                            Undo.RecordObject(m, "Road Smoothness");
                                            m.randomMinRotation = newRandomRotMin;
                                            m.randomMaxRotation = newRandomRotMax;
                                        }
                                    }

                                    randomMinRotation.floatValue = newRandomRotMin;
                                    randomMaxRotation.floatValue = newRandomRotMax;
                                    updateFlag = true;
                                    updateTime = (float)EditorApplication.timeSinceStartup;
                                }
                                else if (updateFlag)
                                {
                                    delay = (float)(EditorApplication.timeSinceStartup - updateTime);
                                    if (delay > 0.100f)
                                    {
                                        updateFlag = false;
                                        m_roadUpdated.boolValue = true;
                                    }
                                }

                                float newRandomRotationDistanceMin = minRandomRotationDistance.floatValue;
                                float newRandomRotationDistanceMax = maxRandomRotationDistance.floatValue;
                                EREditorUtility.ERMinMaxSlider("     Tilting Distance", currentViewWidth, ref newRandomRotationDistanceMin, ref newRandomRotationDistanceMax, 0, 100f);
                                if (newRandomRotationDistanceMin != minRandomRotationDistance.floatValue || maxRandomRotationDistance.floatValue != newRandomRotationDistanceMax)
                                {
                                    foreach (ERMarkerExt m in scr.OQODDCQDQQ.markersExt)
                                    {
                                        if (m.minRandomRotationDistance == minRandomRotationDistance.floatValue && m.maxRandomRotationDistance == maxRandomRotationDistance.floatValue)
                                        {
                                            Undo.RecordObject(m, "Road Smoothness");
                                            m.minRandomRotationDistance = newRandomRotationDistanceMin;
                                            m.maxRandomRotationDistance = newRandomRotationDistanceMax;
                                        }
                                    }

                                    minRandomRotationDistance.floatValue = newRandomRotationDistanceMin;
                                    maxRandomRotationDistance.floatValue = newRandomRotationDistanceMax;

                                    updateFlag = true;
                                    updateTime = (float)EditorApplication.timeSinceStartup;
                                }
                                else if (updateFlag)
                                {
                                    delay = (float)(EditorApplication.timeSinceStartup - updateTime);
                                    if (delay > 0.100f)
                                    {
                                        updateFlag = false;
                                        m_roadUpdated.boolValue = true;
                                    }
                                }

                                EditorGUILayout.BeginHorizontal();
                                GUILayout.FlexibleSpace();
                                string updateAllMarkersStr = "Reset All Markers";
                                if (GUILayout.Button(updateAllMarkersStr, GUILayout.Width(200)))
                                {
                                    foreach (ERMarkerExt m in scr.OQODDCQDQQ.markersExt)
                                    {
                                        Undo.RecordObject(m, "Road Smoothness");
                                        m.randomMinYPosition = randomMinYPosition.floatValue;
                                        m.randomMaxYPosition = randomMaxYPosition.floatValue;
                                        m.minRandomYPositionDistance = minRandomYPositionDistance.floatValue;
                                        m.maxRandomYPositionDistance = maxRandomYPositionDistance.floatValue;
                                        m.randomMinRotation = randomMinRotation.floatValue;
                                        m.randomMaxRotation = randomMaxRotation.floatValue;
                                        m.minRandomRotationDistance = minRandomRotationDistance.floatValue;
                                        m.maxRandomRotationDistance = maxRandomRotationDistance.floatValue;
                                        m_roadUpdated.boolValue = true;
                                    }
                                }

                                EditorGUILayout.EndHorizontal();
                            }


                            bool tempTerrainContours = followTerrainContours.boolValue;

                            if (!scr.OQODDCQDQQ.isSideObject)
                                followTerrainContours.boolValue = EditorGUILayout.Toggle(" Follow Terrain Contours: ", followTerrainContours.boolValue);


                            if (tempTerrainContours != followTerrainContours.boolValue)
                            {
                                if (resolution.floatValue > 5 && followTerrainContours.boolValue)
                                    resolution.floatValue = 5f;

                                List<UnityEngine.Object> undoObjects = new List<UnityEngine.Object>();
                                undoObjects.Add(scr.OQODDCQDQQ);
                                for (int i = 0; i < scr.OQODDCQDQQ.markersExt.Count; i++)
                                {
                                    undoObjects.Add(scr.OQODDCQDQQ.markersExt[i]);
                                }
                                Undo.RecordObjects(undoObjects.ToArray(), "Follow Terrain Contours");

                                for (int i = 0; i < scr.OQODDCQDQQ.markersExt.Count; i++)
                                {
                                    scr.OQODDCQDQQ.markersExt[i].followTerrainContours = followTerrainContours.boolValue;

                                    if (followTerrainContours.boolValue)
                                    {
                                        // snap road to terrain
                                        Vector3 tmpV3 = scr.OQODDCQDQQ.markersExt[i].position;
                                        scr.FloatMarkerToGround(ref tmpV3);
                                        scr.OQODDCQDQQ.markersExt[i].position = tmpV3;
                                    }
                                }

                                m_roadUpdated.boolValue = true;
                            }

                            if (!followTerrainContours.boolValue)
                                GUI.enabled = false;


                            float oldContourThreshold = contourThreshold.floatValue;

                            if (!scr.OQODDCQDQQ.isSideObject)
                                contourThreshold.floatValue = EditorGUILayout.Slider(" Contour Threshold: ", contourThreshold.floatValue, 1, 30);

                            if (oldContourThreshold != contourThreshold.floatValue)
                            {
                                m_roadUpdated.boolValue = true;
                            }

                            if (!r_locked.boolValue) GUI.enabled = true;

                            int tmpSelectedMat = m_selectedMaterial.intValue;

                            Material tmpRoadMat = roadMat.objectReferenceValue as Material;

                            if (!scr.OQODDCQDQQ.isSideObject)
                            {
                                m_selectedMaterial.intValue = EditorGUILayout.Popup(" Road Material", m_selectedMaterial.intValue, scr.roadMaterials);
                            }

                            if (tmpSelectedMat != m_selectedMaterial.intValue)
                            {
                                roadMat.objectReferenceValue = Resources.Load("Materials/roads/" + scr.roadMaterials[m_selectedMaterial.intValue]) as Material;

                                mats = scr.OQODDCQDQQ.gameObject.GetComponent<MeshRenderer>().sharedMaterials;
                                if (mats == null) mats = new Material[1];

                                mats[0] = roadMat.objectReferenceValue as Material;

                                Undo.RecordObject(scr.OQODDCQDQQ, "Assign Road Material");

                                scr.OQODDCQDQQ.gameObject.GetComponent<MeshRenderer>().sharedMaterials = mats;
                                rebuildMaterialListFlag = true;
                            }

                            if (!scr.OQODDCQDQQ.isSideObject)
                            {
                                roadMat.objectReferenceValue = EditorGUILayout.ObjectField(" ", roadMat.objectReferenceValue, typeof(Material), false) as Material;
                            }

                            if (tmpRoadMat != (roadMat.objectReferenceValue as Material))
                            {
                                mats = scr.OQODDCQDQQ.gameObject.GetComponent<MeshRenderer>().sharedMaterials;
                                if (mats == null) mats = new Material[1];

                                mats[0] = roadMat.objectReferenceValue as Material;

                                Undo.RecordObject(scr.OQODDCQDQQ, "Assign Road Material");
                                scr.OQODDCQDQQ.roadMaterials[0] = roadMat.objectReferenceValue as Material;
                                scr.OQODDCQDQQ.gameObject.GetComponent<MeshRenderer>().sharedMaterials = mats;
                                rebuildMaterialListFlag = true;
                            }


                            float tmpUvTiling = uvTiling.floatValue;

                            if (!scr.OQODDCQDQQ.isSideObject)
                            {
                                EditorGUILayout.BeginHorizontal();
                                uvTiling.floatValue = EditorGUILayout.Slider(" UV Tiling: ", uvTiling.floatValue, 0.1f, 10f);
                                if (scr.OQODDCQDQQ.roadType != 0)
                                {
                                    if (!showRoadTypeUVTilingButton) GUI.enabled = false;

                                    if (GUILayout.Button("Update Road Type"))
                                    {

                                        ERRoadTypes.UpdateUVTiling(scr.roadTypes, scr.OQODDCQDQQ.roadType, uvTiling.floatValue);
                                        showRoadTypeUVTilingButton = false;
                                    }
                                }
                                EditorGUILayout.EndHorizontal();

                                if (!r_locked.boolValue) GUI.enabled = true;

                                int tmpUVScaleType = selUVScaleType.intValue;
                                selUVScaleType.intValue = EditorGUILayout.Popup(" Additional UV Data", selUVScaleType.intValue, uv4Strings);

                                if (tmpUVScaleType != selUVScaleType.intValue) m_roadUpdated.boolValue = true;

                                if (selUVScaleType.intValue == 1)
                                {
                                    float temp = uv4TileDistance.floatValue;
                                    uv4TileDistance.floatValue = EditorGUILayout.FloatField("   Tile Distance: ", uv4TileDistance.floatValue);
                                    if (temp != uv4TileDistance.floatValue) m_roadUpdated.boolValue = true;
                                }

                            }


                            if (!r_locked.boolValue) GUI.enabled = true;

                            if (tmpUvTiling != uvTiling.floatValue)
                            {
                                m_roadUpdated.boolValue = true;
                                showRoadTypeUVTilingButton = true;
                            }


                            if (!scr.OQODDCQDQQ.isSideObject)
                            {

                                EditorGUILayout.BeginHorizontal();
                                if (GUILayout.Button("Flip Road Texture / UVs"))
                                {
                                    mats = scr.OQODDCQDQQ.gameObject.GetComponent<MeshRenderer>().sharedMaterials;
                                    int roadMatInt = 0;

                                    for (int i = 0; i < mats.Length; i++)
                                    {
                                        if (mats[i] == scr.OQODDCQDQQ.roadMaterial)
                                        {
                                            roadMatInt = i;
                                            break;
                                        }
                                    }

                                    Undo.RecordObject(scr.OQODDCQDQQ, "Flip Road Texture");

                                    if (mats.Length > 1)
                                    {
                                        for (int i = 0; i < scr.OQODDCQDQQ.roadShapeUVs.Count; i++)
                                        {
                                            if (scr.OQODDCQDQQ.roadShapeMaterialInts[i] == roadMatInt)
                                            {
                                                scr.OQODDCQDQQ.roadShapeUVs[i] = 1f - scr.OQODDCQDQQ.roadShapeUVs[i];
                                                scr.OQODDCQDQQ.roadShapeUVs2[i] = 1f - scr.OQODDCQDQQ.roadShapeUVs2[i];
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ERRoadUtility.ReverseUVs(ref scr.OQODDCQDQQ.roadShapeUVs, ref scr.OQODDCQDQQ.roadShapeUVs2);
                                    }

                                    scr.OQODDCQDQQ.UpdateRoad(false, false);
                                    EREditorUtility.UpdateSideObjectsInScene(scr);

                                }

                                if (GUILayout.Button("Flip Normals"))
                                {
                                    flipNormals.boolValue = !flipNormals.boolValue;
                                    m_roadUpdated.boolValue = true;
                                }

                                EditorGUILayout.EndHorizontal();
                            }


                            if ((scr.OQODDCQDQQ.startPrefabScript != null) || (scr.OQODDCQDQQ.endPrefabScript != null))
                            {
                                GUI.enabled = false;
                                scr.OQODDCQDQQ.closedTrack = false;
                            }


                            bool tempToggle = scr.OQODDCQDQQ.snapToTerrain;

                            if (scr.OQODDCQDQQ.isSideObject)
                                scr.OQODDCQDQQ.snapToTerrain = EditorGUILayout.Toggle(" Snap to Terrain: ", scr.OQODDCQDQQ.snapToTerrain);

                            if (tempToggle != scr.OQODDCQDQQ.snapToTerrain)
                            {
                                scr.OQODDCQDQQ.UpdateRoad(false, false);
                            }


                            tempToggle = scr.OQODDCQDQQ.closedTrack;
                            closedTrack.boolValue = EditorGUILayout.Toggle(" Closed Track: ", closedTrack.boolValue);

                            if (tempToggle != closedTrack.boolValue)
                            {
                                m_roadUpdated.boolValue = true;
                            }

                            if (!r_locked.boolValue) GUI.enabled = true;

                            tempToggle = roadTerrainDeformation.boolValue;
                            roadTerrainDeformation.boolValue = EditorGUILayout.Toggle(" Terrain Deformation: ", roadTerrainDeformation.boolValue);
                            if (tempToggle != roadTerrainDeformation.boolValue)
                            {
                                m_roadUpdated.boolValue = true;
                            }

                            bool tmpCastShadows = roadCastShadows.boolValue;
                            roadCastShadows.boolValue = EditorGUILayout.Toggle(" Cast Shadows", roadCastShadows.boolValue);

                            if (tmpCastShadows != roadCastShadows.boolValue)
                            {

                                if (scr.OQODDCQDQQ.gameObject.GetComponent<MeshRenderer>())
                                {

                                    scr.OQODDCQDQQ.gameObject.GetComponent<MeshRenderer>().castShadows = roadCastShadows.boolValue;

                                }

                            }


                            EditorGUILayout.Space();

                            if (GUILayout.Button("Delete Object"))
                            {
                                if (EditorUtility.DisplayDialog("Delete Object", "Are you sure you want to delete the selected object?", "yes", "no"))
                                {
                                    ERCrossingPrefabs tmpStartPrefab = scr.OQODDCQDQQ.startPrefabScript;
                                    ERCrossingPrefabs tmpEndPrefab = scr.OQODDCQDQQ.endPrefabScript;

                                    Undo.RecordObject(scr, "Delete Object");
                                    Undo.DestroyObjectImmediate(scr.OQODDCQDQQ.gameObject);
                                    scr.OQODDCQDQQ = null;
                                    scr.OCQQOOQCDQ = scr.selectedRoadSOMarker = scr.selectedMarkerNode = -1;
                                    scr.selectedMarkerNodes.Clear();
                                    scr.selectedMarkerSONodes.Clear();
                                    scr.selectedObjects.Clear();

                                    // refresh connected prefabs

                                    if (tmpStartPrefab != null)
                                    {
                                        if (tmpStartPrefab.isIConnector)
                                        {
                                            if (tmpStartPrefab.gameObject.GetComponent<ERIConnector>()) tmpStartPrefab.gameObject.GetComponent<ERIConnector>().ODDQOOCQDC(null);
                                        }
                                    }

                                    if (tmpEndPrefab != null)
                                    {
                                        if (tmpEndPrefab.isIConnector)
                                        {
                                            if (tmpEndPrefab.gameObject.GetComponent<ERIConnector>()) tmpEndPrefab.gameObject.GetComponent<ERIConnector>().ODDQOOCQDC(null);
                                        }
                                    }

                                    return;

                                }

                            }



                            if (GUILayout.Button("Select Object in Hierarchy"))
                            {
                                Selection.activeGameObject = scr.OQODDCQDQQ.gameObject;
                            }

                            if (GUILayout.Button("Duplicate Object"))
                            {
                                scr.OQODDCQDQQ = ERRoadDuplicator.DuplicateObject(scr.OQODDCQDQQ);

                                Undo.RecordObject(scr, "Duplicate Object");

                                if (scr.OQODDCQDQQ != null)
                                {
                                    Undo.RegisterCreatedObjectUndo(scr.OQODDCQDQQ.gameObject, "Duplicate object");
                                    SetSerializedRoad(scr.OQODDCQDQQ, 0);
                                    roadScripts.Add(scr.OQODDCQDQQ);
                                    scr.selectedObjects.Clear();

                                    int from = 0; int to = scr.OQODDCQDQQ.markersExt.Count - 1;
                                    for (int m = from; m <= to; ++m)
                                    {
                                        EREditorUtility.AddRoadToSelected(ref scr.selectedObjects, scr.OQODDCQDQQ, m, ref joinRoadsFlag, ref alignMarkersFlag);
                                    }
                                }


                            }

                            if (GUILayout.Button("Export Object"))
                            {
                                EREditorUtility.ExportObject(scr.OQODDCQDQQ.gameObject);
                            }


                            if (!r_locked.boolValue) GUI.enabled = true;
                            GUILayout.Space(30);


                        }


                        RoadObjectPropertiesGUI(e);

                        string selMarkStr = "None: Use Shift + click to add markers";

                        if (!(scr.OCQQOOQCDQ == -1))
                        {
                            int tInt = scr.OCQQOOQCDQ + 1;
                            selMarkStr = tInt.ToString();
                        }


                        EditorGUILayout.HelpBox("\n   \n", MessageType.None, true);
                        GUILayout.Space(-32);
                        EditorGUILayout.BeginHorizontal();
                        GUILayout.Space(24);

                        tempFoldout = m_markerOptions.boolValue;
                        m_markerOptions.boolValue = EditorGUILayout.Foldout(m_markerOptions.boolValue, " Selected Road Marker: " + selMarkStr + " of " + scr.OQODDCQDQQ.markersExt.Count);

                        if (m_markerOptions.boolValue != tempFoldout && tempFoldout != false && e.shift)
                        {
                            m_showRoadSideObjects.boolValue = m_roadOptions.boolValue; m_camFlyOver.boolValue = m_roadOptions.boolValue; m_markerOptions.boolValue = m_roadOptions.boolValue; m_markerSOOptions.boolValue = m_roadOptions.boolValue; m_roadTerrainOptions.boolValue = m_roadOptions.boolValue;
                        }

                        GUILayout.FlexibleSpace();
                        string markerHelpURL = "?";

                        if (GUILayout.Button(markerHelpURL, GUILayout.Width(20)))
                        {
                            Application.OpenURL("http://www.docs-site.example/EasyRoads3D/v3/html/scene.html#markerProperties");
                        }
                        GUILayout.Space(10);

                        EditorGUILayout.EndHorizontal();

                        GUILayout.Space(12);

                        if (scr.OQODDCQDQQ.markersExt.Count > scr.OCQQOOQCDQ && scr.OCQQOOQCDQ != -1)
                        {

                            if (slMarkPos == null)
                            {
                                SetSerializedMarker(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);
                                m_SerMarker.Update();
                            }

                            if (m_markerOptions.boolValue)
                            {


                                EditorGUILayout.BeginHorizontal();
                                GUILayout.FlexibleSpace();

                                if (scr.OCQQOOQCDQ < scr.OQODDCQDQQ.markersExt.Count)
                                {
                                    GUILayout.Label("Segment Length: " + scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].totalDistanceString + ", Avg Angle: " + scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].angleString + ", Avg Grade: " + scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].gradeString);
                                }

                                EditorGUILayout.EndHorizontal();

                                EditorGUILayout.Space();
                                EditorGUILayout.Space();

                                // slMarkPos - position
                                Vector3 temp6 = slMarkPos.vector3Value;
                                slMarkPos.vector3Value = EditorGUILayout.Vector3Field("Position", slMarkPos.vector3Value);
                                if (temp6 != slMarkPos.vector3Value)
                                {

                                    if (Vector3.Distance(temp6, slMarkPos.vector3Value) > 500)
                                    {
                                        slMarkPos.vector3Value = temp6;
                                    }
                                    else
                                    {
                                        UpdateSelectedObjects(scr, 0, (slMarkPos.vector3Value - temp6), 0, false, 0, Color.black);
                                        m_roadUpdated.boolValue = true;
                                    }
                                }

                                // selMarkerTilt - road tilt from road direction
                                float oldMarkerTilt = slMarkTilt.floatValue;
                                if (scr.OQODDCQDQQ.terrainDeformation)
                                    slMarkTilt.floatValue = EditorGUILayout.Slider("Tilting", slMarkTilt.floatValue, -30f, 30f);
                                else
                                    slMarkTilt.floatValue = EditorGUILayout.Slider("Tilting", slMarkTilt.floatValue, -360, 360);

                                if (oldMarkerTilt != slMarkTilt.floatValue)
                                {
                                    UpdateSelectedObjects(scr, 1, Vector3.zero, slMarkTilt.floatValue, false, 0, Color.black);
                                    m_roadUpdated.boolValue = true;
                                }

                                // selMarkerTiltCenter - point of rotation for the road
                                oldMarkerTilt = slMarkTiltCenter.floatValue;

                                if (!scr.OQODDCQDQQ.isSideObject)
                                    slMarkTiltCenter.floatValue = EditorGUILayout.Slider("Tilting Center", slMarkTiltCenter.floatValue, 0f, 1);

                                if (oldMarkerTilt != slMarkTiltCenter.floatValue)
                                {
                                    UpdateSelectedObjects(scr, 2, Vector3.zero, slMarkTiltCenter.floatValue, false, 0, Color.black);
                                }

                                GUILayout.Space(5);

                                // selMarkerControl
                                int tmpControl = spControlType.intValue;
                                spControlType.intValue = EditorGUILayout.Popup("Control Type", spControlType.intValue, controlTypeStrings);
                                if (tmpControl != spControlType.intValue)
                                {
                                    if (spControlType.intValue == 3)
                                    {
                                        bool adjacentCircular = false;
                                        if (scr.OCQQOOQCDQ > 0)
                                        {
                                            if (scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ - 1].controlType == (int)ERMarkerExt.ControlType.Circular) adjacentCircular = true;
                                        }
                                        if (scr.OCQQOOQCDQ < scr.OQODDCQDQQ.markersExt.Count - 1)
                                        {
                                            if (scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ + 1].controlType == (int)ERMarkerExt.ControlType.Circular) adjacentCircular = true;
                                        }

                                        if (adjacentCircular)
                                        {
                                            spControlType.intValue = tmpControl;
                                            Debug.LogError("EasyRoads3Dv3 Alert: Adjacent markers cannot both use the Circular Control Type");
                                        }

                                        if (scr.OQODDCQDQQ.markersExt.Count <= 2 && scr.OCQQOOQCDQ == 0)
                                        {
                                            spControlType.intValue = tmpControl;
                                            Debug.LogError("EasyRoads3Dv3 Alert: The Circular Control Type cannot be used on the first marker of a two marker road");
                                        }

                                        if (scr.OCQQOOQCDQ == scr.OQODDCQDQQ.markersExt.Count - 1)
                                        {
                                            spControlType.intValue = tmpControl;
                                            Debug.LogError("EasyRoads3Dv3 Alert: The Circular Control Type cannot be used on the last marker");
                                        }
                                    }

                                    m_roadUpdated.boolValue = true;
                                }


                                // curve strength
                                if (spControlType.intValue == 0)
                                {
                                    // curved
                                    if (spCurveStrength.floatValue == 0.0f) spCurveStrength.floatValue = 0.5f;

                                    float tmpPercOfInfluence = spCurveStrength.floatValue;
                                    spCurveStrength.floatValue = EditorGUILayout.Slider("Curve Strength", spCurveStrength.floatValue, 0.01f, 1f);
                                    if (tmpPercOfInfluence != spCurveStrength.floatValue)
                                    {
                                        UpdateSelectedObjects(scr, 5, Vector3.zero, spCurveStrength.floatValue, false, 0, Color.black);
                                    }
                                }

                                showMarkerSmoothness.boolValue = EditorGUILayout.Foldout(showMarkerSmoothness.boolValue, " Segment Smoothness");
                                if (showMarkerSmoothness.boolValue)
                                {
                                    // smooth sliders
                                    float newRandomYMin = slRandomMinYPosition.floatValue;
                                    float newRandomYMax = slRandomMaxYPosition.floatValue;
                                    EREditorUtility.ERMinMaxSlider("     Bumpiness Y Offset", currentViewWidth, ref newRandomYMin, ref newRandomYMax, -1, 1);
                                    if (newRandomYMin != slRandomMinYPosition.floatValue || slRandomMaxYPosition.floatValue != newRandomYMax)
                                    {
                                        slRandomMinYPosition.floatValue = newRandomYMin;
                                        slRandomMaxYPosition.floatValue = newRandomYMax;
                                        m_roadUpdated.boolValue = true;
                                    }

                                    float newRandomYDistanceMin = slMinRandomYPositionDistance.floatValue;
                                    float newRandomYDistanceMax = slMaxRandomYPositionDistance.floatValue;
                                    EREditorUtility.ERMinMaxSlider("     Bumpiness Distance", currentViewWidth, ref newRandomYDistanceMin, ref newRandomYDistanceMax, 1, 100);
                                    if (newRandomYDistanceMin != slMinRandomYPositionDistance.floatValue || slMaxRandomYPositionDistance.floatValue != newRandomYDistanceMax)
                                    {
                                        slMinRandomYPositionDistance.floatValue = newRandomYDistanceMin;
                                        slMaxRandomYPositionDistance.floatValue = newRandomYDistanceMax;
                                        m_roadUpdated.boolValue = true;
                                    }

                                    float newRandomRotMin = slRandomMinRotation.floatValue;
                                    float newRandomRotMax = slRandomMaxRotation.floatValue;
                                    EREditorUtility.ERMinMaxSlider("     Random Tilting Angle", currentViewWidth, ref newRandomRotMin, ref newRandomRotMax, -10f, 10f);
                                    if (newRandomRotMin != slRandomMinRotation.floatValue || slRandomMaxRotation.floatValue != newRandomRotMax)
                                    {
                                        slRandomMinRotation.floatValue = newRandomRotMin;
                                        slRandomMaxRotation.floatValue = newRandomRotMax;
                                        m_roadUpdated.boolValue = true;
                                    }

                                    float newRandomRotationDistanceMin = slMinRandomRotationDistance.floatValue;
                                    float newRandomRotationDistanceMax = slMaxRandomRotationDistance.floatValue;
                                    EREditorUtility.ERMinMaxSlider("     Tilting Distance", currentViewWidth, ref newRandomRotationDistanceMin, ref newRandomRotationDistanceMax, 0, 100f);
                                    if (newRandomRotationDistanceMin != slMinRandomRotationDistance.floatValue || slMaxRandomRotationDistance.floatValue != newRandomRotationDistanceMax)
                                    {
                                        slMinRandomRotationDistance.floatValue = newRandomRotationDistanceMin;
                                        slMaxRandomRotationDistance.floatValue = newRandomRotationDistanceMax;
                                        m_roadUpdated.boolValue = true;
                                    }

                                    EditorGUILayout.BeginHorizontal();
                                    GUILayout.FlexibleSpace();

                                    string revertToDefaultStr = "Revert to Default Road Settings";


                                    if (GUILayout.Button(revertToDefaultStr, GUILayout.Width(200)))
                                    {
                                        slRandomMinYPosition.floatValue = randomMinYPosition.floatValue;
                                        slRandomMaxYPosition.floatValue = randomMaxYPosition.floatValue;
                                        slMinRandomYPositionDistance.floatValue = minRandomYPositionDistance.floatValue;
                                        slMaxRandomYPositionDistance.floatValue = maxRandomYPositionDistance.floatValue;
                                        slRandomMinRotation.floatValue = randomMinRotation.floatValue;
                                        slRandomMaxRotation.floatValue = randomMaxRotation.floatValue;
                                        slMinRandomRotationDistance.floatValue = minRandomRotationDistance.floatValue;
                                        slMaxRandomRotationDistance.floatValue = maxRandomRotationDistance.floatValue;
                                        m_roadUpdated.boolValue = true;
                                    }

                                    EditorGUILayout.EndHorizontal();
                                }

                                if (!scr.OQODDCQDQQ.isSideObject)
                                {
                                    float oldIndent = slLeftIndent.floatValue;
                                    slLeftIndent.floatValue = EditorGUILayout.Slider("Left Indent", slLeftIndent.floatValue, scr.minIndent, 50f);
                                    if (oldIndent != slLeftIndent.floatValue)
                                    {
                                        UpdateSelectedObjects(scr, 6, Vector3.zero, slLeftIndent.floatValue, false, 0, Color.black);
                                    }

                                    int oldAlignment = slLeftIndentAlignment.intValue;
                                    slLeftIndentAlignment.intValue = EditorGUILayout.Popup("Left Indent Alignment", slLeftIndentAlignment.intValue, indentOptionStrings);
                                    if (oldAlignment != slLeftIndentAlignment.intValue)
                                    {
                                        UpdateSelectedObjects(scr, 7, Vector3.zero, 0, false, slLeftIndentAlignment.intValue, Color.black);
                                        m_roadUpdated.boolValue = true;
                                    }

                                    oldIndent = slLeftSurrounding.floatValue;
                                    slLeftSurrounding.floatValue = EditorGUILayout.Slider("Left Surrounding", slLeftSurrounding.floatValue, scr.minSurrounding, 50f);
                                    if (oldIndent != slLeftSurrounding.floatValue)
                                    {
                                        UpdateSelectedObjects(scr, 10, Vector3.zero, slLeftSurrounding.floatValue, false, 0, Color.black);
                                    }

                                    oldIndent = slRightIndent.floatValue;
                                    slRightIndent.floatValue = EditorGUILayout.Slider("Right Indent", slRightIndent.floatValue, scr.minIndent, 50f);
                                    if (oldIndent != slRightIndent.floatValue)
                                    {
                                        UpdateSelectedObjects(scr, 8, Vector3.zero, slRightIndent.floatValue, false, 0, Color.black);
                                    }

                                    oldAlignment = slRightIndentAlignment.intValue;
                                    slRightIndentAlignment.intValue = EditorGUILayout.Popup("Right Indent Alignment", slRightIndentAlignment.intValue, indentOptionStrings);
                                    if (oldAlignment != slRightIndentAlignment.intValue)
                                    {
                                        UpdateSelectedObjects(scr, 9, Vector3.zero, 0, false, slRightIndentAlignment.intValue, Color.black);
                                        m_roadUpdated.boolValue = true;
                                    }

                                    oldIndent = slRightSurrounding.floatValue;
                                    slRightSurrounding.floatValue = EditorGUILayout.Slider("Right Surrounding", slRightSurrounding.floatValue, scr.minSurrounding, 50f);
                                    if (oldIndent != slRightSurrounding.floatValue)
                                    {
                                        UpdateSelectedObjects(scr, 11, Vector3.zero, slRightSurrounding.floatValue, false, 0, Color.black);
                                    }
                                }


                                if (scr.OQODDCQDQQ.followTerrainContours == false)
                                    GUI.enabled = false;


                                bool tmpSelMarkerFollowTerrainContours = slMarkFollowTerrainContours.boolValue;

                                if (!scr.OQODDCQDQQ.isSideObject)
                                    slMarkFollowTerrainContours.boolValue = EditorGUILayout.Toggle("Follow Terrain Contours", slMarkFollowTerrainContours.boolValue);


                                if (tmpSelMarkerFollowTerrainContours != slMarkFollowTerrainContours.boolValue)
                                {
                                    Vector3 tmpV3 = slMarkPos.vector3Value;
                                    scr.FloatMarkerToGround(ref tmpV3);
                                    slMarkPos.vector3Value = tmpV3;
                                    UpdateSelectedObjects(scr, 12, Vector3.zero, 0, slMarkFollowTerrainContours.boolValue, 0, Color.black);
                                }

                                if (!r_locked.boolValue) GUI.enabled = true;

                                if (!scr.OQODDCQDQQ.isSideObject)
                                {
                                    tmpSelMarkerFollowTerrainContours = slNoTerrainDeformation.boolValue;

                                    slNoTerrainDeformation.boolValue = EditorGUILayout.Toggle("No Terrain Deformation", slNoTerrainDeformation.boolValue);

                                    if (tmpSelMarkerFollowTerrainContours != slNoTerrainDeformation.boolValue)
                                    {
                                        m_roadUpdated.boolValue = true;
                                    }

                                    if (!slNoTerrainDeformation.boolValue || !scr.OQODDCQDQQ.terrainDeformation || scr.OQODDCQDQQ.isSideObject)
                                    {
                                        GUI.enabled = false;
                                    }
                                    else if (scr.OCQQOOQCDQ > 0)
                                    {
                                        if (scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ - 1].bridgeObject)
                                        {
                                            GUI.enabled = false;
                                        }
                                    }

                                    float oldYResolution = slStartDeform.floatValue;
                                    slStartDeform.floatValue = EditorGUILayout.Slider("  Start Level Distance", slStartDeform.floatValue, 0, 50);
                                    if (oldYResolution != slStartDeform.floatValue)
                                    {
                                        UpdateSelectedObjects(scr, 10, Vector3.zero, slLeftSurrounding.floatValue, false, 0, Color.black);
                                    }

                                    if (scr.OCQQOOQCDQ < scr.OQODDCQDQQ.markersExt.Count - 1)
                                    {
                                        if (scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ + 1].bridgeObject)
                                        {
                                            GUI.enabled = false;
                                        }
                                        else if (scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].bridgeObject)
                                        {
                                            GUI.enabled = true;
                                        }
                                    }

                                    oldYResolution = slEndDeform.floatValue;
                                    slEndDeform.floatValue = EditorGUILayout.Slider("  End Level Distance", slEndDeform.floatValue, 0, 50);
                                    if (oldYResolution != slEndDeform.floatValue)
                                    {
                                        UpdateSelectedObjects(scr, 10, Vector3.zero, slLeftSurrounding.floatValue, false, 0, Color.black);
                                    }
                                }

                                if (!r_locked.boolValue) GUI.enabled = true;

                                if (slMarkBridge.boolValue)
                                {
                                    int tmpSlBridgeExitType = slBridgeExitType.intValue;
                                    slBridgeExitType.intValue = EditorGUILayout.Popup("   Lane Type", slBridgeExitType.intValue, exitTypeStrings);
                                    if (tmpSlBridgeExitType != slBridgeExitType.intValue)
                                    {
                                        scr.OQODDCQDQQ.UpdateRoad(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                    if (scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].exitRoadType > scr.roadTypes.Count)
                                    {
                                        slBridgeDefaultRoadType.intValue = 0;
                                    }

                                    int tmpSlBridgeDefaultRoadType = slBridgeDefaultRoadType.intValue;
                                    slBridgeDefaultRoadType.intValue = EditorGUILayout.Popup("   Road Type", slBridgeDefaultRoadType.intValue, ERRoadTypes.RoadNames(scr.roadTypes));
                                    if (tmpSlBridgeDefaultRoadType != slBridgeDefaultRoadType.intValue)
                                    {
                                        scr.OQODDCQDQQ.UpdateRoad(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                    tmpSlBridgeExitType = slBridgeGeometry.intValue;
                                    slBridgeGeometry.intValue = EditorGUILayout.Popup("   Geometry Type", slBridgeGeometry.intValue, exitGeometryStrings);
                                    if (tmpSlBridgeExitType != slBridgeGeometry.intValue)
                                    {
                                        scr.OQODDCQDQQ.UpdateRoad(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                    float temp = slBridgeOffset.floatValue;

                                    slBridgeOffset.floatValue = EditorGUILayout.FloatField("   Start Offset", slBridgeOffset.floatValue);
                                    if (temp != slBridgeOffset.floatValue)
                                    {
                                        scr.OQODDCQDQQ.UpdateRoad(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                    tmpSlBridgeExitType = slBridgeExtrusionType.intValue;
                                    slBridgeExtrusionType.intValue = EditorGUILayout.Popup("   Extrusion Type", slBridgeExtrusionType.intValue, extrusionTypeStrings);
                                    if (tmpSlBridgeExitType != slBridgeExtrusionType.intValue)
                                    {
                                        scr.OQODDCQDQQ.UpdateRoad(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                    temp = slBridgeExtrusionDistance.floatValue;
                                    slBridgeExtrusionDistance.floatValue = EditorGUILayout.FloatField("   Extrusion Distance", slBridgeExtrusionDistance.floatValue);
                                    if (temp != slBridgeExtrusionDistance.floatValue)
                                    {
                                        scr.OQODDCQDQQ.UpdateRoad(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                    temp = slFixedTurnDistance.floatValue;
                                    slFixedTurnDistance.floatValue = EditorGUILayout.FloatField("   Fixed Distance", slFixedTurnDistance.floatValue);
                                    if (temp != slFixedTurnDistance.floatValue)
                                    {
                                        scr.OQODDCQDQQ.UpdateRoad(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                    temp = slFinalTurnAngle.floatValue;
                                    slFinalTurnAngle.floatValue = EditorGUILayout.FloatField("   Connection Angle", slFinalTurnAngle.floatValue);
                                    if (temp != slFinalTurnAngle.floatValue)
                                    {
                                        if (slFinalTurnAngle.floatValue < 10f) slFinalTurnAngle.floatValue = 10f;
                                        if (slFinalTurnAngle.floatValue > 180f) slFinalTurnAngle.floatValue = 180f;
                                        scr.OQODDCQDQQ.UpdateRoad(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                    temp = slFinalTurnDistance.floatValue;
                                    slFinalTurnDistance.floatValue = EditorGUILayout.FloatField("   Connection Radius", slFinalTurnDistance.floatValue);
                                    if (temp != slFinalTurnDistance.floatValue)
                                    {
                                        scr.OQODDCQDQQ.UpdateRoad(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                }

                                if (!r_locked.boolValue) GUI.enabled = true;


                                if (!scr.OQODDCQDQQ.isSideObject)
                                {
                                    if (scr.OCQQOOQCDQ == 0 && !scr.OQODDCQDQQ.closedTrack)
                                    {

                                        float oldIn = FadeIn.floatValue;
                                        FadeIn.floatValue = EditorGUILayout.Slider("Fade In Distance", FadeIn.floatValue, 0, 30);
                                        if (oldIn != FadeIn.floatValue)
                                        {
                                            Debug.Log("updated......");
                                            scr.OQODDCQDQQ.UpdateRoad(false, false);
                                            EREditorUtility.UpdateSideObjectsInScene(scr);
                                        }
                                    }

                                    if (scr.OCQQOOQCDQ == scr.OQODDCQDQQ.markersExt.Count - 1 && !scr.OQODDCQDQQ.closedTrack)
                                    {

                                        float oldOut = FadeOut.floatValue;
                                        FadeOut.floatValue = EditorGUILayout.Slider("Fade Out Distance", FadeOut.floatValue, 0, 30);
                                        if (oldOut != FadeOut.floatValue)
                                        {
                                            scr.OQODDCQDQQ.UpdateRoad(false, false);
                                            EREditorUtility.UpdateSideObjectsInScene(scr);
                                        }

                                    }
                                }

                                Color tmpselMarkerColor = selMarkerColor.colorValue;

                                EditorGUILayout.BeginHorizontal();
                                GUILayout.Label("Custom Vertex Color");
                                selMarkerColor.colorValue = EditorGUILayout.ColorField(selMarkerColor.colorValue, GUILayout.Width(50));
                                EditorGUILayout.EndHorizontal();

                                if (tmpselMarkerColor != selMarkerColor.colorValue)
                                {
                                    UpdateSelectedObjects(scr, 14, Vector3.zero, 0, slMarkFollowTerrainContours.boolValue, 0, selMarkerColor.colorValue);
                                }


                                EditorGUILayout.Space();


                                if (scr.OQODDCQDQQ != null && scr.OCQQOOQCDQ != -1 && scr.selectedMarkerNode != -1 && scr.OCQQOOQCDQ < scr.OQODDCQDQQ.markersExt.Count && !scr.OQODDCQDQQ.isSideObject)
                                {
                                    EditorGUILayout.Space();

                                    GUILayout.Label("Road Shape Node Settings", EditorStyles.boldLabel);

                                    EditorGUILayout.BeginHorizontal();
                                    GUILayout.Label("Selected Node: " + (scr.selectedMarkerNode + 1));

                                    if (GUILayout.Button("Reset"))
                                    {
                                        for (int i = 0; i < scr.selectedMarkerNodes.Count; i++)
                                        {
                                            scr.selectedMarkerNode = scr.selectedMarkerNodes[i];
                                            SetSerializedMarkerShapeNode();
                                            m_markerShapeNode.vector2Value = scr.OQODDCQDQQ.roadShape[scr.selectedMarkerNode];

                                        }

                                        m_roadUpdated.boolValue = true;
                                    }

                                    if (GUILayout.Button("Reset All"))
                                    {
                                        for (int i = 0; i < scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].roadShape.Count; i++)
                                        {
                                            scr.selectedMarkerNode = i;
                                            SetSerializedMarkerShapeNode();
                                            m_markerShapeNode.vector2Value = scr.OQODDCQDQQ.roadShape[i];
                                        }
                                        m_roadUpdated.boolValue = true;
                                    }

                                    EditorGUILayout.EndHorizontal();

                                    if (scr.selectedMarkerNode >= scr.OQODDCQDQQ.roadShape.Count)
                                    {
                                        return;
                                    }

                                    Vector2 tmpRoadShapeNode = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].roadShape[scr.selectedMarkerNode];
                                    Vector2 tmpMarkerShapeNode = EditorGUILayout.Vector2Field("Node Offset values", tmpRoadShapeNode);

                                    if (scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].roadShape[scr.selectedMarkerNode] != tmpMarkerShapeNode)
                                    {

                                        tmpRoadShapeNode = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].roadShape[scr.selectedMarkerNode];

                                        int tmpInt2 = scr.selectedMarkerNode;

                                        for (int i = 0; i < scr.selectedMarkerNodes.Count; i++)
                                        {
                                            scr.selectedMarkerNode = scr.selectedMarkerNodes[i];

                                            SetSerializedMarkerShapeNode();

                                            Vector2 tmpRoadNode = m_markerShapeNode.vector2Value;
                                            if (tmpRoadShapeNode.x != tmpMarkerShapeNode.x) tmpRoadNode.x = tmpMarkerShapeNode.x;
                                            else tmpRoadNode.y = tmpMarkerShapeNode.y;
                                            m_markerShapeNode.vector2Value = tmpRoadNode;
                                        }

                                        m_roadUpdated.boolValue = true;

                                        scr.selectedMarkerNode = tmpInt2;

                                    }

                                    if (scr.OCQQOOQCDQ > 0 || scr.OQODDCQDQQ.closedTrack)
                                    {

                                        if (scr.OCQQOOQCDQ > 0) SetSerializedMarker2(scr.OQODDCQDQQ, scr.OCQQOOQCDQ - 1);
                                        else SetSerializedMarker2(scr.OQODDCQDQQ, scr.OQODDCQDQQ.markersExt.Count - 1);

                                        m_SerMarker2.Update();

                                        float newPreviousControl0final = slEaseOut.floatValue;
                                        float newPreviousControl1final = sl2EaseIn.floatValue;
                                        EREditorUtility.ERMinMaxSlider("Ease In", currentViewWidth, ref newPreviousControl0final, ref newPreviousControl1final, 0, 1f);
                                        if (newPreviousControl0final != slEaseOut.floatValue || sl2EaseIn.floatValue != newPreviousControl1final)
                                        {
                                            slEaseOut.floatValue = newPreviousControl0final;
                                            sl2EaseIn.floatValue = newPreviousControl1final;
                                            m_roadUpdated.boolValue = true;
                                        }

                                        if (m_SerMarker2.targetObject != null) m_SerMarker2.ApplyModifiedProperties();
                                    }

                                    if (scr.OCQQOOQCDQ < scr.OQODDCQDQQ.markersExt.Count - 1 || scr.OQODDCQDQQ.closedTrack)
                                    {

                                        float newPreviousControl0final = slEaseIn.floatValue;
                                        float newPreviousControl1final = sl2EaseOut.floatValue;
                                        EREditorUtility.ERMinMaxSlider("Ease Out", currentViewWidth, ref newPreviousControl0final, ref newPreviousControl1final, 0, 1f);
                                        if (newPreviousControl0final != slEaseIn.floatValue || sl2EaseOut.floatValue != newPreviousControl1final)
                                        {
                                            slEaseIn.floatValue = newPreviousControl0final;
                                            sl2EaseOut.floatValue = newPreviousControl1final;
                                            m_roadUpdated.boolValue = true;
                                        }
                                    }
                                }

                                EditorGUILayout.Space();
                                EditorGUILayout.Space();

                                if (scr.OCQQOOQCDQ == 0 || scr.OCQQOOQCDQ == scr.OQODDCQDQQ.markersExt.Count - 1) GUI.enabled = false;
                                if (GUILayout.Button("Split Road at Selected Marker"))
                                {
                                    showEditorTerrain = true;
                                }
                                if (!r_locked.boolValue) GUI.enabled = true;

                                EditorGUILayout.Space();


                                if ((scr.OCQQOOQCDQ == 0 && scr.OQODDCQDQQ.startPrefabScript != null)
                                    || ((scr.OCQQOOQCDQ == scr.OQODDCQDQQ.markersExt.Count - 1) && scr.OQODDCQDQQ.endPrefabScript != null))
                                {
                                    GUI.enabled = false;
                                }

                                if (GUILayout.Button("Insert I Connector"))
                                {
                                    insertConnectorFlag = true;
                                }

                                EditorGUILayout.Space();


                            }


                            if (!r_locked.boolValue)
                            {
                                GUI.enabled = true;
                            }

                            if (scr.OQODDCQDQQ.soDataExt.Count == 0)
                            {
                                if (scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData.Count != 0)
                                    scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData.Clear();
                            }


                            bool tmpIsUpdated = m_roadUpdated.boolValue;

                            RoadObjectDefinitionsGUI(ref tmpIsUpdated, e);

                            m_roadUpdated.boolValue = tmpIsUpdated;

                        }
                        else
                        {
                            scr.selectedRoadSOMarker = scr.OCQQOOQCDQ = -1;
                            scr.selectedObjects.Clear();
                        }

                        if (!(scr.OCQQOOQCDQ == -1))
                        {
                            if (scr.OCQQOOQCDQ == 0 && scr.OQODDCQDQQ.startPrefabScript)
                            {
                                EditorGUILayout.Space();
                                GUILayout.Label("Connected to: " + scr.OQODDCQDQQ.startPrefabScript.gameObject.name);
                                EditorGUILayout.Space();
                                if (GUILayout.Button("Undo Connection"))
                                {

                                    Undo.RecordObject(scr.OQODDCQDQQ, " Undo Connection");
                                    ERRoadUtility.UndoStartConnection(scr, scr.OQODDCQDQQ, scr.OCQQOOQCDQ + 1, scr.OCQQOOQCDQ, scr.OCQQOOQCDQ);
                                    EREditorUtility.UpdateSideObjectsInScene(scr);
                                }

                                if (GUILayout.Button("Select Connected Object"))
                                {
                                    Selection.activeGameObject = scr.OQODDCQDQQ.startPrefabScript.gameObject;
                                    scr.OQODDCQDQQ.startPrefabScript.selectedConnection = scr.OQODDCQDQQ.startConnectionSegment;
                                }

                                if (GUILayout.Button("Delete Connected Object"))
                                {
                                    DestroyImmediate(scr.OQODDCQDQQ.startPrefabScript.gameObject);
                                    scr.OQODDCQDQQ.startPrefabScript = null;
                                    scr.OQODDCQDQQ.startConnectionSegment = -1;
                                }


                            }

                            if ((scr.OCQQOOQCDQ == scr.OQODDCQDQQ.markersExt.Count - 1) && scr.OQODDCQDQQ.endPrefabScript)
                            {
                                EditorGUILayout.Space();
                                GUILayout.Label("Connected to: " + scr.OQODDCQDQQ.endPrefabScript.gameObject.name);
                                EditorGUILayout.Space();
                                if (GUILayout.Button("Undo Connection"))
                                {
                                    ERRoadUtility.UndoEndConnection(scr, scr.OQODDCQDQQ, scr.OCQQOOQCDQ - 1, scr.OCQQOOQCDQ, scr.OCQQOOQCDQ);
                                    EREditorUtility.UpdateSideObjectsInScene(scr);
                                }

                                if (GUILayout.Button("Select Connected Object"))
                                {
                                    Selection.activeGameObject = scr.OQODDCQDQQ.endPrefabScript.gameObject;
                                    scr.OQODDCQDQQ.endPrefabScript.selectedConnection = scr.OQODDCQDQQ.endConnectionSegment;
                                }

                                if (GUILayout.Button("Delete Connected Object"))
                                {
                                    DestroyImmediate(scr.OQODDCQDQQ.endPrefabScript.gameObject);
                                    scr.OQODDCQDQQ.endPrefabScript = null;
                                    scr.OQODDCQDQQ.endConnectionSegment = -1;
                                }

                                EditorGUILayout.Space();
                            }

                        }


                        bool sideObjFlag = false;

                        if (scr.OQODDCQDQQ.isSideObject)
                        {
                            // check for deformation
                            foreach (ERSORoadExt m in scr.OQODDCQDQQ.soDataExt)
                            {
                                if (m.sideObject.deformationObject && m.active == true)
                                {
                                    sideObjFlag = true;
                                    break;
                                }
                            }
                        }

                        if (!scr.OQODDCQDQQ.isSideObject || sideObjFlag)
                        {

                            if (roadTerrainDeformation.boolValue == false && !sideObjFlag)
                                GUI.enabled = false;

                            tempFoldout = m_roadTerrainOptions.boolValue;
                            m_roadTerrainOptions.boolValue = DrawFoldout(m_roadTerrainOptions.boolValue, " Add Shape to Terrain Splatmap", "http://www.docs-site.example/EasyRoads3D/v3/html/scene.html#terrainSplatmap");
                            if (m_roadTerrainOptions.boolValue != tempFoldout && tempFoldout != false && e.shift)
                            {
                                m_showRoadSideObjects.boolValue = m_roadOptions.boolValue; m_camFlyOver.boolValue = m_roadOptions.boolValue; m_markerOptions.boolValue = m_roadOptions.boolValue; m_markerSOOptions.boolValue = m_roadOptions.boolValue; m_roadTerrainOptions.boolValue = m_roadOptions.boolValue;
                            }
                            if (m_roadTerrainOptions.boolValue)
                            {

                                GUILayout.Space(20);

                                if (scr.terrainSplatTextures.Length > 0)
                                {
                                    splatActive.boolValue = EditorGUILayout.Toggle("Activate", splatActive.boolValue);
                                    if (splatActive.boolValue == false) GUI.enabled = false;

                                    splatIndex.intValue = EditorGUILayout.Popup("Splatmap Texture", splatIndex.intValue, scr.terrainSplatTextures);
                                    expandLevel.intValue = EditorGUILayout.IntField("Expand", expandLevel.intValue);
                                    if (expandLevel.intValue > 3) expandLevel.intValue = 3; else if (expandLevel.intValue < 0) expandLevel.intValue = 0;
                                    smoothLevel.intValue = EditorGUILayout.IntField("Smooth Level", smoothLevel.intValue);
                                    if (smoothLevel.intValue > 3) smoothLevel.intValue = 3; else if (smoothLevel.intValue < 0) smoothLevel.intValue = 0;
                                    opacity.floatValue = EditorGUILayout.FloatField("Opacity", opacity.floatValue);
                                    if (opacity.floatValue > 1) opacity.floatValue = 1; else if (opacity.floatValue < 0) opacity.floatValue = 0;

                                }
                                else
                                {
                                    GUILayout.Label(" No textures assigned to Terrain object");
                                }

                                GUILayout.Space(30);

                            }
                        }

                    }

                }
                else if (scr.ODCDOCDCCOScript != null)
                {

                    EditorGUILayout.Space();

                    GUILayout.Space(-42);
                    EditorGUILayout.BeginHorizontal();
                    GUILayout.FlexibleSpace();

                    string selConnectURL = "?";

                    if (GUILayout.Button(selConnectURL, GUILayout.Width(20)))
                    {
                        Application.OpenURL("http://www.docs-site.example/EasyRoads3D/v3/html/scene.html#selectedConnection");
                    }
                    GUILayout.Space(10);

                    EditorGUILayout.EndHorizontal();
                    GUILayout.Space(20);

                    string selConnName = "    (Dynamic Prefab)";

                    if (scr.ODCDOCDCCOScript.isCustomPrefab) selConnName = "    (Custom Prefab)";

                    EditorGUILayout.HelpBox("\n   \n", MessageType.None, true);
                    GUILayout.Space(-32);
                    EditorGUILayout.BeginHorizontal();
                    GUILayout.Space(15);
                    GUILayout.Label(scr.menuTexs[2]);
                    GUILayout.Label(scr.ODCDOCDCCOScript.transform.name + selConnName);
                    GUILayout.FlexibleSpace();
                    EditorGUILayout.EndHorizontal();
                    GUILayout.Space(12);

                    GUILayout.Space(20);

                    Vector3 tmpV = scr.ODCDOCDCCOScript.transform.position;

                    tmpV = EditorGUILayout.Vector3Field("Position", tmpV);
                    if (tmpV != scr.ODCDOCDCCOScript.transform.position)
                    {
                        Undo.RecordObject(scr.ODCDOCDCCOScript.transform, "Position Change");
                        scr.ODCDOCDCCOScript.transform.position = tmpV;
                        // update connection
                        scr.ODCDOCDCCOScript.UpdateObject(true, null);
                        if (scr.ODCDOCDCCOScript.isIConnector)
                        {
                            ERIConnector tmpConnect = scr.ODCDOCDCCOScript.gameObject.GetComponent<ERIConnector>();
                            if (tmpConnect != null) tmpConnect.ODDQOOCQDC(null);
                        }
                        EREditorUtility.UpdateSideObjectsInScene(scr);

                    }

                    if (scr.ODCDOCDCCOScript.isIConnector) GUI.enabled = false;

                    tmpV = scr.ODCDOCDCCOScript.transform.eulerAngles;

                    tmpV = EditorGUILayout.Vector3Field("Rotation", tmpV);
                    if (tmpV != scr.ODCDOCDCCOScript.transform.eulerAngles)
                    {
                        if (Mathf.Abs(tmpV.y - scr.ODCDOCDCCOScript.transform.eulerAngles.y) < 10f || !scr.ODCDOCDCCOScript.HasConnections())
                        {
                            Undo.RecordObject(scr.ODCDOCDCCOScript.transform, "Rotation Change");
                            scr.ODCDOCDCCOScript.transform.eulerAngles = tmpV;
                            scr.ODCDOCDCCOScript.UpdateObject(true, null);

                            EREditorUtility.UpdateSideObjectsInScene(scr);
                        }
                    }

                    GUI.enabled = true;
                    EditorGUILayout.Space();

                    ERConnectionsEditor.CheckConnections(scr);

                    if (!ERConnectionsEditor.connectionMatches) GUI.enabled = false;
                    if (GUILayout.Button("Rotate Connections"))
                    {
                        ERConnectionsEditor.RotateConnections(scr);
                    }

                    GUI.enabled = true;
                    EditorGUILayout.Space();

                    bool tCon = false;

                    if (!scr.ODCDOCDCCOScript.isERCrossing) GUI.enabled = false;
                    else
                    {
                        tCon = scr.ODCDOCDCCOScript.tCrossing;
                        if (!tCon)
                        {
                            GUI.enabled = false;

                            if (scr.ODCDOCDCCOScript.crossingElements[2].connectedRoad == null || scr.ODCDOCDCCOScript.crossingElements[3].connectedRoad == null)
                            {
                                GUI.enabled = true;
                            }
                        }
                    }

                    tCon = EditorGUILayout.Toggle("T-Crossing", tCon);
                    if (tCon != scr.ODCDOCDCCOScript.tCrossing)
                    {
                        if (!scr.ODCDOCDCCOScript.crossingsScript) scr.ODCDOCDCCOScript.crossingsScript = scr.ODCDOCDCCOScript.GetComponent<ERCrossings>();
                        if (scr.ODCDOCDCCOScript.crossingsScript)
                        {
                            Undo.RecordObject(scr.ODCDOCDCCOScript.crossingsScript, " T-Crossing");
                            Undo.RecordObject(scr.ODCDOCDCCOScript, " T-Crossing");

                            scr.ODCDOCDCCOScript.crossingsScript.tCrossing = tCon;
                            if (scr.ODCDOCDCCOScript.crossingElements[2].connectedRoad == null) scr.ODCDOCDCCOScript.crossingsScript.tCrossingLeftRight = 1;
                            else scr.ODCDOCDCCOScript.crossingsScript.tCrossingLeftRight = 0;

                            scr.ODCDOCDCCOScript.crossingsScript.UpdateTerrainSplatmap(false, true);

                            EREditorUtility.UpdateSideObjectsInScene(scr);
                        }
                    }

                    bool sidewalks = false;
                    bool sidewalkConnections = true;

                    if (!scr.ODCDOCDCCOScript.isERCrossing) GUI.enabled = false;
                    else
                    {
                        for (int i = 0; i < scr.ODCDOCDCCOScript.sidewalkControlElements.Count; i++)
                        {
                            if (scr.ODCDOCDCCOScript.sidewalkControlElements[i].renderFlag) sidewalks = true;

                            if (sidewalkConnections)
                            {
                                ERCrossingElement tmpCE = scr.ODCDOCDCCOScript.crossingElements[scr.ODCDOCDCCOScript.sidewalkControlElements[i].crossingElementLeftIndex];
                                if (tmpCE.connectedRoad != null) sidewalkConnections = tmpCE.connectedRoad.HasSidewalkConnection(scr.ODCDOCDCCOScript);
                                else sidewalkConnections = false;

                                tmpCE = scr.ODCDOCDCCOScript.crossingElements[scr.ODCDOCDCCOScript.sidewalkControlElements[i].crossingElementRightIndex];
                                if (tmpCE.connectedRoad != null) sidewalkConnections = sidewalkConnections && tmpCE.connectedRoad.HasSidewalkConnection(scr.ODCDOCDCCOScript);
                                else sidewalkConnections = false;
                            }
                        }

                        GUI.enabled = !sidewalkConnections;
                    }

                    bool toggle = sidewalks;

                    toggle = EditorGUILayout.Toggle("Sidewalks", toggle);
                    if (toggle != sidewalks)
                    {
                        for (int i = 0; i < scr.ODCDOCDCCOScript.sidewalkControlElements.Count; i++)
                        {
                            ERCrossingElement tmpCE = scr.ODCDOCDCCOScript.crossingElements[scr.ODCDOCDCCOScript.sidewalkControlElements[i].crossingElementLeftIndex];
                            bool leftConnection = true;
                            if (tmpCE.connectedRoad != null) leftConnection = tmpCE.connectedRoad.HasSidewalkConnection(scr.ODCDOCDCCOScript);
                            else leftConnection = false;

                            bool rightConnection = true;
                            tmpCE = scr.ODCDOCDCCOScript.crossingElements[scr.ODCDOCDCCOScript.sidewalkControlElements[i].crossingElementRightIndex];
                            if (tmpCE.connectedRoad != null) rightConnection = tmpCE.connectedRoad.HasSidewalkConnection(scr.ODCDOCDCCOScript);
                            else rightConnection = false;

                            if (!leftConnection) scr.ODCDOCDCCOScript.sidewalkControlElements[i].leftConnectionHandle = toggle;
                            if (!rightConnection) scr.ODCDOCDCCOScript.sidewalkControlElements[i].rightConnectionHandle = toggle;
                            if (scr.ODCDOCDCCOScript.sidewalkControlElements[i].leftConnectionHandle
                                || scr.ODCDOCDCCOScript.sidewalkControlElements[i].rightConnectionHandle)
                                scr.ODCDOCDCCOScript.sidewalkControlElements[i].renderFlag = true;
                            else scr.ODCDOCDCCOScript.sidewalkControlElements[i].renderFlag = false;

                            scr.ODCDOCDCCOScript.crossingElements[scr.ODCDOCDCCOScript.sidewalkControlElements[i].crossingElementLeftIndex].includeLeftSidewalk = scr.ODCDOCDCCOScript.sidewalkControlElements[i].leftConnectionHandle;
                            scr.ODCDOCDCCOScript.crossingElements[scr.ODCDOCDCCOScript.sidewalkControlElements[i].crossingElementRightIndex].includeRightSidewalk = scr.ODCDOCDCCOScript.sidewalkControlElements[i].rightConnectionHandle;
                        }

                        ERCrossings tmpSOScript = scr.ODCDOCDCCOScript.GetComponent<ERCrossings>();
                        tmpSOScript.UpdateTerrainSplatmap(false, true);
                        scr.ODCDOCDCCOScript.UpdateObject(true, null);

                        EREditorUtility.UpdateSideObjectsInScene(scr);
                    }

                    GUI.enabled = true;
                    EditorGUILayout.Space();

                    if (GUILayout.Button("Delete Connection"))
                    {
                        Undo.RecordObject(scr, "Delete Connection");

                        for (int i = 0; i < scr.ODCDOCDCCOScript.crossingElements.Count; i++)
                        {
                            ERCrossingElement tmpCE = scr.ODCDOCDCCOScript.crossingElements[i];

                            if (tmpCE.connectedRoad != null)
                            {
                                Undo.RegisterCompleteObjectUndo(tmpCE.connectedRoad, "Delete Connection");
                            }
                        }

                        Undo.DestroyObjectImmediate(scr.ODCDOCDCCOScript.gameObject);
                        scr.ODCDOCDCCOScript = null;
                        return;
                    }

                    if (GUILayout.Button("Select Connection in Hierarchy"))
                    {
                        Selection.activeGameObject = scr.ODCDOCDCCOScript.gameObject;
                    }

                    if (scr.ODCDOCDCCOScript.isCustomPrefab && scr.ODCDOCDCCOScript.prefabId >= 0)
                    {
                        if (GUILayout.Button("Open in Custom Prefab Window"))
                        {

                            ERCrossingPrefabs tmpPrefab = null;
                            GameObject prefab = null;

                            // find the matching prefab

                            for (int i = 0; i < customPrefabNames.Length; i++)
                            {
                                prefab = Resources.Load("custom prefabs/" + customPrefabNames[i]) as GameObject;
                                if (prefab != null)
                                {

                                    // reset transform

                                    prefab.transform.position = prefab.transform.eulerAngles = Vector3.zero;

                                    tmpPrefab = prefab.GetComponent<ERCrossingPrefabs>();
                                    if (tmpPrefab != null)
                                    {
                                        if (tmpPrefab.prefabId == scr.ODCDOCDCCOScript.prefabId)
                                        {
                                            break;
                                        }
                                        tmpPrefab = null;

                                    }
                                    else
                                    {
                                        Debug.Log("EasyRoads3Dv3 Warning: The source prefab " + prefab.name + " does not have a crossings script attached");
                                    }
                                }
                            }

                            if (tmpPrefab != null)
                            {

                                ERCustomPrefabWindow cpWindow = null;

                                if (ERCustomPrefabWindow.instance == null)
                                {

                                    // not opened yet - create instance
                                    cpWindow = (ERCustomPrefabWindow)ScriptableObject.CreateInstance(typeof(ERCustomPrefabWindow));

                                    cpWindow.position = new Rect(cpWindow.position.x, cpWindow.position.y, 500, 400);
                                    cpWindow.titleContent = new GUIContent("EasyRoads3D");
                                }
                                else
                                {

                                    // already opened - update actual window
                                    cpWindow = ERCustomPrefabWindow.instance;
                                }

                                if (cpWindow.tempPrefab == null)
                                {
                                    cpWindow.newConnectionFlag = 2;
                                    cpWindow.tempPrefab = prefab;
                                }
                                else if (cpWindow.tempPrefab != prefab)
                                {

                                    // a different prefab is connected - update window

                                    cpWindow.newConnectionPrefab = prefab;
                                }

                                // open the window
                                cpWindow.Show();
                                cpWindow.OODODODDCQ(0, null, scr);

                                cpWindow.Focus();

                            }
                        }
                    }

                    if (scr.ODCDOCDCCOScript.isIConnector)
                    {
                        ERIConnectorEditor.DrawConnectorSettings(scr.ODCDOCDCCOScript.gameObject.GetComponent<ERIConnector>());
                    }


                }
                else
                {


                    EditorGUILayout.Space();
                    EditorGUILayout.HelpBox("\n  No Road or Connection Selected \n", MessageType.None, true);

                }

                if (scr.OQODDCQDQQ != null && !joinRoadsFlag && !alignMarkersFlag)
                {

                    if (scr.OQODDCQDQQ.markersExt.Count > 0)
                    {

                        GUI.enabled = true;

                        MarkerPositionGUI(e);

                    }

                }

            }
            else if (m_toolbarInt.intValue == 1)
            {
                EditorGUILayout.Space();
                TopBanner(" Add New Road / Object", "http://www.docs-site.example/EasyRoads3D/v3/html/quick_start.html#newRoad", scr.menuTexs[1]);
                GUILayout.Space(20);

                if (scr.selectedNewRoadType > scr.roadTypes.Count)
                {
                    scr.selectedNewRoadType = 0;
                    tmpNewRoadUVTiling = 1f;
                }

                int temp = scr.selectedNewRoadType;
                scr.selectedNewRoadType = EditorGUILayout.Popup("Type", scr.selectedNewRoadType, ERRoadTypes.RoadNames(scr.roadTypes));
                if (temp != scr.selectedNewRoadType || tmpNewRoadName == "" || editingJustFinished)
                {
                    int nr = 1;
                    if (scr.selectedNewRoadType > scr.roadTypes.Count) scr.selectedNewRoadType = 0;

                    if (scr.selectedNewRoadType > 0)
                    {
                        tmpNewRoadName = scr.GetNewRoadName(scr.roadTypes[scr.selectedNewRoadType - 1].id);
                        tmpRoadType = scr.roadTypes[scr.selectedNewRoadType - 1].id;
                        tmpFaceCamera = scr.roadTypes[scr.selectedNewRoadType - 1].faceDistance;
                        tmpNewRoadWidth = scr.roadTypes[scr.selectedNewRoadType - 1].roadWidth;
                        tmpNewRoadUVTiling = scr.roadTypes[scr.selectedNewRoadType - 1].uvTiling;
                        tmpNewPlanarUVRoad = scr.roadTypes[scr.selectedNewRoadType - 1].planarUVs;
                        tmpRoadMat2 = scr.roadTypes[scr.selectedNewRoadType - 1].roadMaterial;
                        mats = scr.roadTypes[scr.selectedNewRoadType - 1].roadMaterials;
                        tmpRoadSO = scr.roadTypes[scr.selectedNewRoadType - 1].isSideObject;
                        tempLayer = scr.roadTypes[scr.selectedNewRoadType - 1].layer;
                        castShadows = scr.roadTypes[scr.selectedNewRoadType - 1].castShadow;
                        tmpTris = scr.roadTypes[scr.selectedNewRoadType - 1].subSegments;
                        tmpNewRoadUV4Type = scr.roadTypes[scr.selectedNewRoadType - 1].uv4Type;
                        tmpNewRoadUV4TileDistance = scr.roadTypes[scr.selectedNewRoadType - 1].detailDistance;
                        tmpIsCustomRoad = scr.roadTypes[scr.selectedNewRoadType - 1].isCustomRoad;

                        // texturer

                        tmpRoadSplatMapActive = scr.roadTypes[scr.selectedNewRoadType - 1].splatMapActive;
                        tmpSplatMapSplatIndex = scr.roadTypes[scr.selectedNewRoadType - 1].splatIndex;
                        tmpSplatMapExpandLevel = scr.roadTypes[scr.selectedNewRoadType - 1].expandLevel;
                        tmpSplatMapSmoothLevel = scr.roadTypes[scr.selectedNewRoadType - 1].smoothLevel;
                        tmpSplatMapOpacity = scr.roadTypes[scr.selectedNewRoadType - 1].splatOpacity;

                        // resolution

                        tmpNewRoadResolution = scr.roadTypes[scr.selectedNewRoadType - 1].angleTreshold;

                        // surface metrics
                        tmpNewRandomYPosition = scr.roadTypes[scr.selectedNewRoadType - 1].randomYPosition;
                        tmpNewRandomMinYPosition = scr.roadTypes[scr.selectedNewRoadType - 1].randomMinYPosition;
                        BA0AA = scr.roadTypes[scr.selectedNewRoadType - 1].randomMaxYPosition;
                        CA0A0 = scr.roadTypes[scr.selectedNewRoadType - 1].minRandomYPositionDistance;
                        tmpNewMaxRandomYPositionDistance = scr.roadTypes[scr.selectedNewRoadType - 1].maxRandomYPositionDistance;
                        tmpNewRandomMinRotation = scr.roadTypes[scr.selectedNewRoadType - 1].randomMinRotation;
                        tmpNewRandomMaxRotation = scr.roadTypes[scr.selectedNewRoadType - 1].randomMaxRotation;
                        tmpNewMinRandomRotationDistance = scr.roadTypes[scr.selectedNewRoadType - 1].minRandomRotationDistance;
                        tmpNewMaxRandomRotationDistance = scr.roadTypes[scr.selectedNewRoadType - 1].maxRandomRotationDistance;

                        // vegetation studio buffers
                        tmpVegetationStudioGrassPerimeter = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioGrassPerimeter;
                        tmpVegetationStudioPlantPerimeter = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioPlantPerimeter;
                        tmpVegetationStudioTreePerimeter = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioTreePerimeter;
                        tmpVegetationStudioObjectPerimeter = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioObjectPerimeter;
                        tmpVegetationStudioLargeObjectPerimeter = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioLargeObjectPerimeter;

                        // update shape

                        tmpRoadShape = new List<Vector2>(scr.roadTypes[scr.selectedNewRoadType - 1].roadShape);
                        tmpdoConnectionTri = new List<bool>(scr.roadTypes[scr.selectedNewRoadType - 1].doConnectionTri);

                        tmpRoadShapeUVs = new List<float>(scr.roadTypes[scr.selectedNewRoadType - 1].roadShapeUVs);
                        tmpRoadShapeUVs2 = new List<float>(scr.roadTypes[scr.selectedNewRoadType - 1].roadShapeUVs2);

                        if (tmpRoadShapeUVs.Count != 2)
                        {
                            tmpRoadShapeUVs.Clear();
                            tmpRoadShapeUVs.Add(0f);
                            tmpRoadShapeUVs.Add(1f);
                            tmpRoadShapeUVs2.Clear();
                            tmpRoadShapeUVs2.Add(0f);
                            tmpRoadShapeUVs2.Add(1f);
                        }

                        tmpHardEdge = new List<bool>(scr.roadTypes[scr.selectedNewRoadType - 1].hardEdge);

                        terrainDeformation = scr.roadTypes[scr.selectedNewRoadType - 1].terrainDeformation;

                        if (tmpRoadShape.Count > 0)
                        {
                            if (tmpRoadShape[0].x <= tmpRoadShape[tmpRoadShape.Count - 1].x) tmpRoadShape.Reverse();
                        }


                    }
                    else
                    {

                        tmpRoadType = 0;
                        tmpNewRoadWidth = 5;
                        tmpTris = 1;
                        tmpRoadMat2 = Resources.Load("Materials/roads/road material") as Material;
                        tmpRoadSO = false;

                        if (nr < 10) tmpNewRoadName = ("road_000" + nr);
                        else if (nr < 100) tmpNewRoadName = ("road_00" + nr);
                        else if (nr < 1000) tmpNewRoadName = ("road_0" + nr);
                        else tmpNewRoadName = ("road_" + nr);
                    }

                    if (tmpTris == 0) tmpTris = 1;

                }

                EditorGUILayout.Space();



                tmpNewRoadName = EditorGUILayout.TextField("Name", tmpNewRoadName);

                if (tmpRoadSO) GUI.enabled = false;
                tempLayer = EditorGUILayout.IntField("Layer", tempLayer);
                tmpNewRoadWidth = EditorGUILayout.FloatField("Width", tmpNewRoadWidth);

                Material tmpRoadMatNew = tmpRoadMat2;
                tmpRoadMat2 = (Material)EditorGUILayout.ObjectField("Material", tmpRoadMat2, typeof(Material), true);
                if (tmpRoadMat2 != tmpRoadMatNew)
                {
                    mats = new Material[1];
                    mats[0] = tmpRoadMat2;
                }

                GUI.enabled = true;


                tmpRoadSO = EditorGUILayout.Toggle("Side Object", tmpRoadSO);


                GUILayout.Space(10);

                if (GUILayout.Button("Add New Object"))
                {


                    // ------ create new road
                    scr.OQODDCQDQQ = null;
                    scr.OCQQOOQCDQ = -1;
                    scr.selectedMarkerNode = -1;
                    scr.selectedMarkerNodes.Clear();
                    scr.selectedMarkerSONodes.Clear();
                    scr.selectedObjects.Clear();
                    scr.enableShapeNodeHandles = false;
                    // show tools
                    showRoadSettings = false;
                    showMarkerSettings = false;

                    scr.ODCDOCDCCOScript = null;


                    GameObject myRoad = (GameObject)Instantiate(Resources.Load("ERProRoad"));

                    Undo.RegisterCreatedObjectUndo(myRoad, "Create New Road Object");

                    if (tmpNewRoadName == "") tmpNewRoadName = "road";

                    myRoad.name = tmpNewRoadName;
                    myRoad.AddComponent<MeshFilter>();
                    myRoad.GetComponent<MeshFilter>().sharedMesh = new Mesh();

                    myRoad.AddComponent<MeshRenderer>();

                    if (tmpRoadMat2 == null && scr.roadMaterial != null) tmpRoadMat2 = scr.roadMaterial;

                    myRoad.GetComponent<MeshRenderer>().sharedMaterial = tmpRoadMat2;
                    myRoad.GetComponent<MeshRenderer>().useLightProbes = scr.useLightProbes;

                    if (scr.selectedNewRoadType == 0) castShadows = false;
                    myRoad.GetComponent<MeshRenderer>().castShadows = castShadows;

                    myRoad.AddComponent<MeshCollider>();
                    myRoad.GetComponent<MeshCollider>().sharedMesh = myRoad.GetComponent<MeshFilter>().sharedMesh;

                    myRoad.transform.position = Vector3.zero;
                    myRoad.transform.parent = scr.roadObjectsParent;

                    scr.OQODDCQDQQ = newRoadScript = myRoad.GetComponent<ERModularRoad>();
                    scr.OQODDCQDQQ.isSideObject = tmpRoadSO;
                    scr.OQODDCQDQQ.layer = tempLayer;
                    scr.OQODDCQDQQ.castShadow = castShadows;
                    scr.OQODDCQDQQ.isCustomRoad = tmpIsCustomRoad;

                    myRoad.layer = tempLayer;

                    if (tmpRoadSO)
                    {
                        scr.OQODDCQDQQ.faceDistance = 1f;
                        scr.OQODDCQDQQ.snapToTerrain = true;
                    }
                    else
                    {
                        scr.OQODDCQDQQ.faceDistance = 2f;
                    }

                    scr.OQODDCQDQQ.roadName = tmpNewRoadName;
                    scr.OQODDCQDQQ.roadType = tmpRoadType;
                    if (tmpNewRoadWidth == 0) tmpNewRoadWidth = 5;
                    scr.OQODDCQDQQ.roadWidth = tmpNewRoadWidth;
                    scr.OQODDCQDQQ.subSegments = tmpTris;
                    if (scr.selectedNewRoadType > 0) scr.OQODDCQDQQ.faceDistance = tmpFaceCamera;
                    scr.OQODDCQDQQ.uvTiling = tmpNewRoadUVTiling;
                    scr.OQODDCQDQQ.uv4Type = tmpNewRoadUV4Type;
                    scr.OQODDCQDQQ.detailDistance = tmpNewRoadUV4TileDistance;
                    scr.OQODDCQDQQ.planarUVs = tmpNewPlanarUVRoad;
                    scr.OQODDCQDQQ.angleTreshold = tmpNewRoadResolution;
                    if (mats == null && scr.selectedNewRoadType > 0 && tmpRoadMat2 == scr.roadTypes[scr.selectedNewRoadType - 1].roadMaterial) mats = scr.roadTypes[scr.selectedNewRoadType - 1].roadMaterials;
                    if (mats == null)
                    {
                        mats = new Material[1];
                        mats[0] = tmpRoadMat2;
                    }
                    else if (mats.Length == 0)
                    {
                        mats = new Material[1];
                        mats[0] = tmpRoadMat2;
                    }


                    scr.OQODDCQDQQ.roadMaterial = tmpRoadMat2;
                    scr.OQODDCQDQQ.roadMaterials = new List<Material>(mats).ToArray();
                    scr.OQODDCQDQQ.indent = scr.minIndent;
                    scr.OQODDCQDQQ.surrounding = scr.minSurrounding;

                    scr.OQODDCQDQQ.splatMapActive = tmpRoadSplatMapActive;
                    scr.OQODDCQDQQ.splatIndex = tmpSplatMapSplatIndex;
                    scr.OQODDCQDQQ.expandLevel = tmpSplatMapExpandLevel;
                    scr.OQODDCQDQQ.smoothLevel = tmpSplatMapSmoothLevel;
                    scr.OQODDCQDQQ.splatOpacity = tmpSplatMapOpacity;

                    scr.OQODDCQDQQ.roadShape = tmpRoadShape;
                    scr.OQODDCQDQQ.doConnectionTri = tmpdoConnectionTri;

                    scr.OQODDCQDQQ.roadShapeUVs = tmpRoadShapeUVs;
                    scr.OQODDCQDQQ.roadShapeUVs2 = tmpRoadShapeUVs2;
                    scr.OQODDCQDQQ.hardEdge = tmpHardEdge;

                    scr.OQODDCQDQQ.terrainDeformation = terrainDeformation;

                    scr.OQODDCQDQQ.randomYPosition = tmpNewRandomYPosition;
                    scr.OQODDCQDQQ.randomMinYPosition = tmpNewRandomMinYPosition;
                    scr.OQODDCQDQQ.randomMaxYPosition = BA0AA;
                    scr.OQODDCQDQQ.minRandomYPositionDistance = CA0A0;
                    scr.OQODDCQDQQ.maxRandomYPositionDistance = tmpNewMaxRandomYPositionDistance;
                    scr.OQODDCQDQQ.randomMinRotation = tmpNewRandomMinRotation;
                    scr.OQODDCQDQQ.randomMaxRotation = tmpNewRandomMaxRotation;
                    scr.OQODDCQDQQ.minRandomRotationDistance = tmpNewMinRandomRotationDistance;
                    scr.OQODDCQDQQ.maxRandomRotationDistance = tmpNewMaxRandomRotationDistance;

                    scr.OQODDCQDQQ.vegetationStudioGrassPerimeter = tmpVegetationStudioGrassPerimeter;
                    scr.OQODDCQDQQ.vegetationStudioPlantPerimeter = tmpVegetationStudioPlantPerimeter;
                    scr.OQODDCQDQQ.vegetationStudioTreePerimeter = tmpVegetationStudioTreePerimeter;
                    scr.OQODDCQDQQ.vegetationStudioObjectPerimeter = tmpVegetationStudioObjectPerimeter;
                    scr.OQODDCQDQQ.vegetationStudioLargeObjectPerimeter = tmpVegetationStudioLargeObjectPerimeter;

                    scr.OQODDCQDQQ.doSurroundingSurfaces = true;
                    scr.OQODDCQDQQ.initPositionDone = true;

                    // assign side objects

                    if (scr.selectedNewRoadType > 0)
                    {
                        ERRoadTypes.AssignSideObjects(scr, scr.selectedNewRoadType, scr.OQODDCQDQQ);
                        if (scr.roadTypes[scr.selectedNewRoadType - 1].isCustomRoad) ERRoadTools.UpdateRoadType(scr, scr.selectedNewRoadType);

                    }
                    else
                    {
                        // custom object
                        if (!scr.OQODDCQDQQ.isSideObject) scr.OQODDCQDQQ.terrainDeformation = true;
                        EREditorUtility.ResetSideObjectsOnRoad(scr, scr.OQODDCQDQQ);
                    }

                    newRoadItemFlag = true;
                    m_newRoadFlag.boolValue = true;

                    roadScripts.Add(scr.OQODDCQDQQ);

                    tmpNewRoadName = "";
                    m_toolbarInt.intValue = 0;
                    SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);

                    // update the Custom Prefab Window - check for matching source prefabs

                    dynamicPrefabNamesTmp = ERNetworkToolsExt.GetMatchingPrefabs(scr.OQODDCQDQQ, dynamicPrefabNames, ref dynamicPrefabsTmp, 0);
                    customPrefabNamesTmp = ERNetworkToolsExt.GetMatchingPrefabs(scr.OQODDCQDQQ, customPrefabNames, ref customPrefabsTmp, 1);

                    // inform the other sections that a new road has been added

                    newRoadItemFlag = true;
                    scr.newRoadFlag = true;

                    m_newRoadFlag.boolValue = true;

                    ((SceneView)SceneView.lastActiveSceneView).Repaint();


                }

            }
            else if (m_toolbarInt.intValue == 2)
            {
                EditorGUILayout.Space();

                applyProperties = ERConnectionsEditor.OOQDODQQQO(scr, this);

            }
            else if (m_toolbarInt.intValue == 3)
            {

                EditorGUILayout.Space();

                TopBanner(" Build Settings", "http://www.docs-site.example/EasyRoads3D/v3/html/terrain_control.html", scr.menuTexs[3]);

                GUILayout.Space(20);

                if (!m_terrainDone.boolValue)
                {

                    if (!(scr.selectedTerrain < scr.terrainNames.Length)) scr.selectedTerrain = 0;

                    scr.selectedTerrain = EditorGUILayout.Popup("Selected Terrain", scr.selectedTerrain, scr.terrainNames);

                    m_selectedRoadsOnly.boolValue = EditorGUILayout.Toggle(new GUIContent("Selected Roads Only", ""), m_selectedRoadsOnly.boolValue);

                    GUILayout.Space(20);

                    m_doHeightmap.boolValue = EditorGUILayout.Toggle(new GUIContent("Update Heightmap", ""), m_doHeightmap.boolValue);

                    m_doTrees.boolValue = EditorGUILayout.Toggle(new GUIContent("Remove Trees", ""), m_doTrees.boolValue);
                    m_doDetail.boolValue = EditorGUILayout.Toggle(new GUIContent("Remove Detail Objects", ""), m_doDetail.boolValue);

                    m_doSplatmaps.boolValue = EditorGUILayout.Toggle(new GUIContent("Update Terrain Splatmaps", ""), m_doSplatmaps.boolValue);

                    m_soTrees.boolValue = EditorGUILayout.Toggle(new GUIContent("Add Side Object Vegetation to Terrain", ""), m_soTrees.boolValue);

                    m_doLightmapUVs.boolValue = EditorGUILayout.Toggle(new GUIContent("Calculate Lightmap UVs", ""), m_doLightmapUVs.boolValue);

                    if (!scr.lodGroups) GUI.enabled = false;
                    m_doLODGroups.boolValue = EditorGUILayout.Toggle(new GUIContent("Build LOD Groups", ""), m_doLODGroups.boolValue);
                    GUI.enabled = true;

                    EditorGUILayout.Space();

                    if (GUILayout.Button("Build Terrain(s)"))
                    {

                        if (scr.selectedRoadsOnly && scr.OQODDCQDQQ == null)
                        {
                            EditorUtility.DisplayDialog("Build Terrain(s)", "Build Selected Road(s) Only is active in the Inspector, currently no road object is selected.\n\nPlease select a road first or uncheck 'Selected Roads Only'.", "close");
                            return;

                        }

                        EditorUtility.DisplayProgressBar("Updating Terrain & Building Final Road Network...", "Preparing mesh data...", 0);
                        EREditorUtility.BuildTerrain(scr, this);
                        m_terrainDone.boolValue = true;
                        EditorUtility.ClearProgressBar();
                        terrainsUpdated = true;
                    }

                    EditorGUILayout.Space();
                }
                else
                {
                    // edit mode after build
                    m_raise.floatValue = EditorGUILayout.FloatField(new GUIContent("Raise Road Network", ""), m_raise.floatValue);

                    EditorGUILayout.Space();

                    if (GUILayout.Button("Back to Edit Mode"))
                    {
                        EditorUtility.DisplayProgressBar("Restore Terrain...", "...", 0);
                        scr.RestoreTerrainData(true);
                        m_terrainDone.boolValue = false;
                        m_isInBuildMode.boolValue = false;
                        EditorUtility.ClearProgressBar();
                    }

                    if (scr.enableBackWithoutRestore)
                    {
                        if (GUILayout.Button("Back to Edit Mode - No Terrain Restore"))
                        {
                            if (EditorUtility.DisplayDialog("Alert", "The terrain(s) will not be restored to the original status. Are you sure you want to continue?\n\nOtherwise please choose Restore Terrain above.", "yes", "no"))
                            {
                                EditorUtility.DisplayProgressBar("Restore Terrain...", "...", 0);
                                scr.RestoreTerrainData(false);
                                m_terrainDone.boolValue = false;
                                EditorUtility.ClearProgressBar();
                            }

                        }

                    }

                    EditorGUILayout.Space();

                    EditorGUILayout.Space();

                    if (GUILayout.Button("Export Road Network Geometry"))
                    {
                        EREditorUtility.ExportRoadNetwork();

                    }

                    EditorGUILayout.Space();

                    if (GUILayout.Button("Store Mesh Assets in Project Folder"))
                    {
                        if (EditorUtility.DisplayDialog("Mesh Data Storage", "This will store the road network mesh data in the Project folder. Do you want to continue?", "yes", "no"))
                        {
                            EREditorUtility.StoreInAssetsFolder(scr);
                        }
                    }




                    EditorGUILayout.Space();
                    EditorGUILayout.Space();
                    EditorGUILayout.HelpBox("\n  Terrain Tools \n", MessageType.None, true);
                    EditorGUILayout.Space();



                    EditorGUILayout.Space();



                    if (GUILayout.Button("Smoothen Indent Area"))
                    {

                        // smoothen all roads in the scene that deform the terrain
                        ERModularRoad[] tmpRoads = FindObjectsOfType(
                        typeof(ERModularRoad)) as ERModularRoad[];

                        foreach (Terrain terrain in scr.terrainObjects)
                        {
                            if (terrain != null)
                            {
                                foreach (var road in tmpRoads)
                                {
                                    if (road.terrainDeformation && !road.isSideObject)
                                    {
                                        ERNetworkTools.TerrainSmooth(terrain, road, scr.terrainSmoothIndentDistance, 0, ref scr.indentSmoothStep);
                                    }
                                }
                            }
                        }
                    }

                    EditorGUILayout.Space();
                    scr.terrainSmoothSurroundingDistance = EditorGUILayout.FloatField("Surrounding Smooth Distance", scr.terrainSmoothSurroundingDistance);

                    if (GUILayout.Button("Smoothen Surrounding Area"))
                    {
                        // smoothen all roads in the scene that deform the terrain
                        ERModularRoad[] tmpRoads = FindObjectsOfType(
                        typeof(ERModularRoad)) as ERModularRoad[];

                        foreach (Terrain terrain in scr.terrainObjects)
                        {
                            if (terrain != null)
                            {
                                foreach (var road in tmpRoads)
                                {
                                    if (road.terrainDeformation && !road.isSideObject)
                                    {
                                        ERNetworkTools.TerrainSmooth(terrain, road, scr.terrainSmoothSurroundingDistance, 1, ref scr.surroundingSmoothStep);
                                    }
                                }
                            }
                        }
                    }

                    EditorGUILayout.Space();

                    if (GUILayout.Button("Reapply Critical Road Heights"))
                    {
                        EREditorUtility.ReapplyCriticalRoadHeights(scr);
                        EditorUtility.ClearProgressBar();
                    }

                    float oldYOffset = scr.preserveTerrainFloat;
                    scr.preserveTerrainFloat = EditorGUILayout.Slider("Preserve Terrain Contours", scr.preserveTerrainFloat, 0, 1);
                    if (oldYOffset != scr.preserveTerrainFloat)
                    {
                        EREditorUtility.PreserveTerrainContours(scr);
                        EditorUtility.ClearProgressBar();
                    }

                }

                EditorGUILayout.Space();
                EditorGUILayout.HelpBox("\n  Finalize Road Network \n", MessageType.None, true);
                EditorGUILayout.Space();
                EditorGUILayout.Space();


                if (GUILayout.Button("Finalize"))
                {

                    string msg = "";
                    if (!scr.terrainDone) msg = " The terrain will not be adjusted." +
                    "\n\nThis option is also available after clicking the Build Terrain button.";

                    if (EditorUtility.DisplayDialog("Finalize Road Network", "This will remove all script components from the Road Network objects." + msg + "\n\nDo you want to continue?", "yes", "no"))

                    {

                        ERNetworkTools.RemoveExtraComponents(scr);

                        if (m_SerObj.targetObject != null) m_SerObj.ApplyModifiedProperties();

                        DestroyImmediate(scr);

                        return;
                    }
                }


                if (m_terrainDone.boolValue)
                {

                    if (scr.OQODDCQDQQ != null)
                    {
                        EditorGUILayout.Space();
                        EditorGUILayout.HelpBox("\n  Selected Road:  " + scr.OQODDCQDQQ.gameObject.name + "       ( Total Length: " + scr.OQODDCQDQQ.totalDistanceString + " ) \n", MessageType.None, true);
                        EditorGUILayout.Space();

                        RoadObjectPropertiesGUI(e);

                        bool tmpIsUpdated = m_roadUpdated.boolValue;

                        RoadObjectDefinitionsGUI(ref tmpIsUpdated, e);

                        m_roadUpdated.boolValue = tmpIsUpdated;

                        MarkerPositionGUI(e);
                    }

                }


            }
            else if (m_toolbarInt.intValue == 4)
            {

                ERGeneralSettingsEditor.OOQDODQQQO(scr, this);

            }
            else if (m_toolbarInt.intValue == 5)
            {
                ERSideObjectsManager.OnGUI(scr, this);

            }
            else if (m_toolbarInt.intValue == 6)
            {
                EditorGUILayout.Space();
                TopBanner(" Info", "", scr.menuTexs[6]);

                GUILayout.Space(20);

                EditorGUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();
                string alphaVersionStr = "";
                GUILayout.Label(" EasyRoads3D " + alphaVersionStr + "v3.1.b2");
                string unityToolsURL = "i";
                if (GUILayout.Button(unityToolsURL, GUILayout.Width(22)))
                {
                    Application.OpenURL("http://www.docs-site.example");
                }
                GUILayout.FlexibleSpace();
                EditorGUILayout.EndHorizontal();
                EditorGUILayout.Space();

                m_showNotifications.boolValue = EditorGUILayout.ToggleLeft(new GUIContent("  Show Notifications", ""), m_showNotifications.boolValue);

                EditorGUILayout.Space();

                if (GUILayout.Button("Help"))
                    Application.OpenURL("http://www.docs-site.example/EasyRoads3D/v3/manualv3.html");

            }

            GUILayout.Space(50);


            if (m_SerObj.targetObject != null && applyProperties) m_SerObj.ApplyModifiedProperties();

            if (scr.OQODDCQDQQ != null)
            {
                if (m_SerRoad != null)
                {
                    try {
                        if (m_SerRoad.targetObject != null) m_SerRoad.ApplyModifiedProperties();
                        else SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);
                    } catch { SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ); }
                }

                if (m_SerMarker != null)
                {
                    try {
                        if (m_SerMarker.targetObject != null) m_SerMarker.ApplyModifiedProperties();
                        else SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);
                    } catch { SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ); }
                }
            }

            // side object deformation

            if (soDeformationObjects.Count > 0)
            {
                scr.soDeformationObjects = new List<GameObject>(soDeformationObjects); soDeformationObjects.Clear();
            }

            // update level of network 

            if (scr.raise != scr.baseVector.y && scr.terrainDone)
            {
                scr.baseVector.y = scr.raise;
                Transform tmp = scr.transform.Find("Connection Objects");
                if (tmp.position != scr.baseVector) tmp.position = scr.baseVector;
                tmp = scr.transform.Find("Road Objects");
                if (tmp.position != scr.baseVector) tmp.position = scr.baseVector;
            }

            // update rotation of the network

            if (scr.transform.eulerAngles != networkRotation)
            {
                scr.transform.eulerAngles = networkRotation;
            }

            // update scale of the network
            if (scr.transform.localScale != networkScale)
            {
                scr.transform.localScale = networkScale;
            }

            // update the scene

            if (terrainsUpdated)
            {
                scr.surfaceObjects.Clear();
                scr.surfaceObjects.AddRange(ERTerrainBuilder.surfaceObjects);

                scr.newSplatMapRestoreCode = true;
            }

            if (scr.toolbarInt != 2)
            {
                scr.selectedConnection = null;
            }

            if (GUI.changed || scr.roadUpdated)
            {

                if (rebuildMaterialListFlag)
                {
                    scr.OQODDCQDQQ.roadMaterials = mats;
                }



                if (newRoadScript != null)
                {
                    scr.OQODDCQDQQ = newRoadScript;
                    scr.OCQQOOQCDQ = -1;
                    scr.selectedMarkerNode = -1;
                    scr.selectedMarkerNodes.Clear();
                    scr.selectedMarkerSONodes.Clear();
                    scr.selectedObjects.Clear();
                    scr.enableShapeNodeHandles = false;
                    newRoadScript = null;
                    SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);
                }

                // road update

                if (scr.roadUpdated && scr.OQODDCQDQQ != null)
                {

                    if (updateRoadWidthFlag)
                    {

                        // undo action for subsegment and road width

                        List<UnityEngine.Object> undoObjects = new List<UnityEngine.Object>();
                        undoObjects.Add(scr.OQODDCQDQQ);
                        for (int i = 0; i < scr.OQODDCQDQQ.markersExt.Count; i++)
                        {
                            undoObjects.Add(scr.OQODDCQDQQ.markersExt[i]);
                        }
                        Undo.RecordObjects(undoObjects.ToArray(), "Road Width Change");

                        ERRoadTools.GetRoadShape(scr.OQODDCQDQQ.roadWidth, scr.OQODDCQDQQ.subSegments, ref scr.OQODDCQDQQ.roadShape, ref scr.OQODDCQDQQ.roadShapeUVs, ref scr.OQODDCQDQQ.roadShapeUVs2, -1);
                        scr.OQODDCQDQQ.roadShapeMatchCount = scr.OQODDCQDQQ.subSegments + 1;
                        for (int i = 0; i < scr.OQODDCQDQQ.markersExt.Count; i++)
                        {
                            scr.OQODDCQDQQ.markersExt[i].roadShape.Clear();
                            scr.OQODDCQDQQ.markersExt[i].roadShape = new List<Vector2>(scr.OQODDCQDQQ.roadShape);
                        }
                    }

                    scr.OQODDCQDQQ.UpdateRoad(false, false);
                    EREditorUtility.UpdateSideObjectsInScene(scr);
                }

                if (showEditorObject)
                {
                    JoinSelectedRoads();
                }
                else if (showEditorTerrain)
                {
                    SplitRoad();
                }
                else if (insertConnectorFlag)
                {
                    InsertIConnector();
                }

                if (isHiddenMessageFlag)
                {

                    Undo.RecordObject(scr, "Selection Change");
                    scr.OQODDCQDQQ = null;
                    scr.OCQQOOQCDQ = scr.selectedRoadSOMarker = scr.selectedMarkerNode = -1;
                    scr.selectedMarkerNodes.Clear();
                    scr.selectedMarkerSONodes.Clear();
                    scr.selectedObjects.Clear();
                }

                if (roadTypeChanged) scr.selectedMarkerSONode = scr.selectedMarkerNode = -1;

                if (tmpSoCategoryInt != -1)
                {
                    scr.soCategoryInt = tmpSoCategoryInt;
                    scr.selSubSideObject = tmpSelSubSideObject;
                    tmpSoCategoryInt = -1;
                    tmpSelSubSideObject = -1;
                }

            }
        }
    }
}
