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
                    ga = true;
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
                OQCOQQCOOO(" Scene Control", "", scr.menuTexs[0]);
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
                        scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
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
                        scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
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
                        scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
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
                        m_roadOptions.boolValue = ODOQOQODOO(m_roadOptions.boolValue, " Road Settings", "http://www.docs-site.example/EasyRoads3D/v3/html/scene.html#roadProperties");
                        if (tempFoldout != m_roadOptions.boolValue && tempFoldout != false && e.shift)
                        {
                            m_showRoadSideObjects.boolValue = m_roadOptions.boolValue; m_camFlyOver.boolValue = m_roadOptions.boolValue; m_markerOptions.boolValue = m_roadOptions.boolValue; m_markerSOOptions.boolValue = m_roadOptions.boolValue; m_roadTerrainOptions.boolValue = m_roadOptions.boolValue;
                        }

                        if (m_roadOptions.boolValue)
                        {
                            GUILayout.Space(20);

                            string oldName = scr.OQODDCQDQQ.roadName;
                            at.stringValue = EditorGUILayout.TextField(" Road Name: ", at.stringValue);

                            // update the object name
                            if (oldName != at.stringValue)
                            {
                                scr.OQODDCQDQQ.gameObject.name = at.stringValue;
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

                            float tmpWidth = au.floatValue;
                            if (!scr.OQODDCQDQQ.isSideObject)
                            {
                                if (scr.OQODDCQDQQ.isCustomRoad) GUI.enabled = false;
                                au.floatValue = EditorGUILayout.FloatField(" Road Width: ", au.floatValue);
                                if (!r_locked.boolValue) GUI.enabled = true;
                            }

                            // road width
                            if (tmpWidth != au.floatValue || au.floatValue == 0)
                            {
                                if (au.floatValue <= 0) au.floatValue = 5;

                                // default prefab settings

                                if ((scr.OQODDCQDQQ.startPrefabScript == null || scr.OQODDCQDQQ.startPrefabScript.isIConnector == true) ||
                                    (scr.OQODDCQDQQ.endPrefabScript == null || scr.OQODDCQDQQ.endPrefabScript.isIConnector == true))
                                {

                                    m_roadUpdated.boolValue = true;
                                    updateRoadWidthFlag = true;
                                }

                            }


                            int tmpSubSegments = av.intValue;

                            if (!scr.OQODDCQDQQ.isSideObject)
                            {
                                // disable if prefab is attached
                                if (!(
                                    !scr.OQODDCQDQQ.isCustomRoad &&
                                    ((scr.OQODDCQDQQ.startPrefabScript == null || scr.OQODDCQDQQ.startPrefabScript.isIConnector == true) &&
                                    (scr.OQODDCQDQQ.endPrefabScript == null || scr.OQODDCQDQQ.endPrefabScript.isIConnector == true))
                                ))
                                    GUI.enabled = false;

                                av.intValue = EditorGUILayout.IntField(" Sub Segments: ", av.intValue);
                                GUI.enabled = true;
                            }



                            if (tmpSubSegments != av.intValue)
                            {
                                m_roadUpdated.boolValue = true;
                                updateRoadWidthFlag = true;
                            }

                            if (!r_locked.boolValue) GUI.enabled = true;
                            else GUI.enabled = false;


                            float oldYResolution = B1AAA.floatValue;
                            B1AAA.floatValue = EditorGUILayout.FloatField(" Resolution: ", B1AAA.floatValue);
                            if (oldYResolution != B1AAA.floatValue || B1AAA.floatValue == 0)
                            {
                                if (B1AAA.floatValue <= 0) B1AAA.floatValue = 2f;
                                if (B1AAA.floatValue > 5 && aw.boolValue) B1AAA.floatValue = 5f;
                                m_roadUpdated.boolValue = true;
                            }


                            oldYResolution = C1AA0.floatValue;
                            C1AA0.floatValue = EditorGUILayout.FloatField(" Angle Threshold: ", C1AA0.floatValue);
                            if (oldYResolution != C1AA0.floatValue)
                            {
                                if (C1AA0.floatValue < 0) C1AA0.floatValue = 5f;
                                else if (C1AA0.floatValue < -1) C1AA0.floatValue = 1f;
                                m_roadUpdated.boolValue = true;
                            }


                            bo.boolValue = EditorGUILayout.Foldout(bo.boolValue, " Road Smoothness");
                            if (bo.boolValue)
                            {
                                float newRandomYMin = B3AAA.floatValue;
                                float newRandomYMax = C3AA0.floatValue;
                                EREditorUtility.ERMinMaxSlider("     Bumpiness Y Offset", currentViewWidth, ref newRandomYMin, ref newRandomYMax, -1f, 1f);
                                if (newRandomYMin != B3AAA.floatValue || C3AA0.floatValue != newRandomYMax)
                                {
                                    foreach (ERMarkerExt m in scr.OQODDCQDQQ.markersExt)
                                    {
                                        if (m.randomMinYPosition == B3AAA.floatValue && m.randomMaxYPosition == C3AA0.floatValue)
                                        {
                                            Undo.RecordObject(m, "Road Smoothness");
                                            m.randomMinYPosition = newRandomYMin;
                                            m.randomMaxYPosition = newRandomYMax;
                                        }
                                    }

                                    B3AAA.floatValue = newRandomYMin;
                                    C3AA0.floatValue = newRandomYMax;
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

                                float newRandomYDistanceMin = bs.floatValue;
                                float newRandomYDistanceMax = bt.floatValue;
                                EREditorUtility.ERMinMaxSlider("     Bumpiness Distance", currentViewWidth, ref newRandomYDistanceMin, ref newRandomYDistanceMax, 1f, 100f);
                                if (newRandomYDistanceMin != bs.floatValue || bt.floatValue != newRandomYDistanceMax)
                                {

                                    foreach (ERMarkerExt m in scr.OQODDCQDQQ.markersExt)
                                    {
                                        if (m.minRandomYPositionDistance == bs.floatValue && m.maxRandomYPositionDistance == bt.floatValue)
                                        {
                                            Undo.RecordObject(m, "Road Smoothness");
                                            m.minRandomYPositionDistance = newRandomYDistanceMin;
                                            m.maxRandomYPositionDistance = newRandomYDistanceMax;
                                        }
                                    }

                                    bs.floatValue = newRandomYDistanceMin;
                                    bt.floatValue = newRandomYDistanceMax;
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

                                float newRandomRotMin = bu.floatValue;
                                float newRandomRotMax = bv.floatValue;
                                EREditorUtility.ERMinMaxSlider("     Random Tilting Angle", currentViewWidth, ref newRandomRotMin, ref newRandomRotMax, -10f, 10f);
                                if (newRandomRotMin != bu.floatValue || bv.floatValue != newRandomRotMax)
                                {
                                    foreach (ERMarkerExt m in scr.OQODDCQDQQ.markersExt)
                                    {
                                        if (m.randomMinRotation == bu.floatValue && m.randomMaxRotation == bv.floatValue)
                                        {
                                            Undo.RecordObject(m, "Road Smoothness");
                                            m.randomMinRotation = newRandomRotMin;
                                            m.randomMaxRotation = newRandomRotMax;
                                        }
                                    }

                                    bu.floatValue = newRandomRotMin;
                                    bv.floatValue = newRandomRotMax;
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

                                float newRandomRotationDistanceMin = bw.floatValue;
                                float newRandomRotationDistanceMax = bx.floatValue;
                                EREditorUtility.ERMinMaxSlider("     Tilting Distance", currentViewWidth, ref newRandomRotationDistanceMin, ref newRandomRotationDistanceMax, 0, 100f);
                                if (newRandomRotationDistanceMin != bw.floatValue || bx.floatValue != newRandomRotationDistanceMax)
                                {
                                    foreach (ERMarkerExt m in scr.OQODDCQDQQ.markersExt)
                                    {
                                        if (m.minRandomRotationDistance == bw.floatValue && m.maxRandomRotationDistance == bx.floatValue)
                                        {
                                            Undo.RecordObject(m, "Road Smoothness");
                                            m.minRandomRotationDistance = newRandomRotationDistanceMin;
                                            m.maxRandomRotationDistance = newRandomRotationDistanceMax;
                                        }
                                    }

                                    bw.floatValue = newRandomRotationDistanceMin;
                                    bx.floatValue = newRandomRotationDistanceMax;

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
                                        m.randomMinYPosition = B3AAA.floatValue;
                                        m.randomMaxYPosition = C3AA0.floatValue;
                                        m.minRandomYPositionDistance = bs.floatValue;
                                        m.maxRandomYPositionDistance = bt.floatValue;
                                        m.randomMinRotation = bu.floatValue;
                                        m.randomMaxRotation = bv.floatValue;
                                        m.minRandomRotationDistance = bw.floatValue;
                                        m.maxRandomRotationDistance = bx.floatValue;
                                        m_roadUpdated.boolValue = true;
                                    }
                                }

                                EditorGUILayout.EndHorizontal();
                            }


                            bool tempTerrainContours = aw.boolValue;

                            if (!scr.OQODDCQDQQ.isSideObject)
                                aw.boolValue = EditorGUILayout.Toggle(" Follow Terrain Contours: ", aw.boolValue);


                            if (tempTerrainContours != aw.boolValue)
                            {
                                if (B1AAA.floatValue > 5 && aw.boolValue)
                                    B1AAA.floatValue = 5f;

                                List<UnityEngine.Object> undoObjects = new List<UnityEngine.Object>();
                                undoObjects.Add(scr.OQODDCQDQQ);
                                for (int i = 0; i < scr.OQODDCQDQQ.markersExt.Count; i++)
                                {
                                    undoObjects.Add(scr.OQODDCQDQQ.markersExt[i]);
                                }
                                Undo.RecordObjects(undoObjects.ToArray(), "Follow Terrain Contours");

                                for (int i = 0; i < scr.OQODDCQDQQ.markersExt.Count; i++)
                                {
                                    scr.OQODDCQDQQ.markersExt[i].followTerrainContours = aw.boolValue;

                                    if (aw.boolValue)
                                    {
                                        // snap road to terrain
                                        Vector3 tmpV3 = scr.OQODDCQDQQ.markersExt[i].position;
                                        scr.ODOOCODDCC(ref tmpV3);
                                        scr.OQODDCQDQQ.markersExt[i].position = tmpV3;
                                    }
                                }

                                m_roadUpdated.boolValue = true;
                            }

                            if (!aw.boolValue)
                                GUI.enabled = false;


                            float oldContourThreshold = ax.floatValue;

                            if (!scr.OQODDCQDQQ.isSideObject)
                                ax.floatValue = EditorGUILayout.Slider(" Contour Threshold: ", ax.floatValue, 1, 30);

                            if (oldContourThreshold != ax.floatValue)
                            {
                                m_roadUpdated.boolValue = true;
                            }

                            if (!r_locked.boolValue) GUI.enabled = true;

                            int tmpSelectedMat = m_selectedMaterial.intValue;

                            Material tmpRoadMat = ba.objectReferenceValue as Material;

                            if (!scr.OQODDCQDQQ.isSideObject)
                            {
                                m_selectedMaterial.intValue = EditorGUILayout.Popup(" Road Material", m_selectedMaterial.intValue, scr.roadMaterials);
                            }

                            if (tmpSelectedMat != m_selectedMaterial.intValue)
                            {
                                ba.objectReferenceValue = Resources.Load("Materials/roads/" + scr.roadMaterials[m_selectedMaterial.intValue]) as Material;

                                mats = scr.OQODDCQDQQ.gameObject.GetComponent<MeshRenderer>().sharedMaterials;
                                if (mats == null) mats = new Material[1];

                                mats[0] = ba.objectReferenceValue as Material;

                                Undo.RecordObject(scr.OQODDCQDQQ, "Assign Road Material");

                                scr.OQODDCQDQQ.gameObject.GetComponent<MeshRenderer>().sharedMaterials = mats;
                                rebuildMaterialListFlag = true;
                            }

                            if (!scr.OQODDCQDQQ.isSideObject)
                            {
                                ba.objectReferenceValue = EditorGUILayout.ObjectField(" ", ba.objectReferenceValue, typeof(Material), false) as Material;
                            }

                            if (tmpRoadMat != (ba.objectReferenceValue as Material))
                            {
                                mats = scr.OQODDCQDQQ.gameObject.GetComponent<MeshRenderer>().sharedMaterials;
                                if (mats == null) mats = new Material[1];

                                mats[0] = ba.objectReferenceValue as Material;

                                Undo.RecordObject(scr.OQODDCQDQQ, "Assign Road Material");
                                scr.OQODDCQDQQ.roadMaterials[0] = ba.objectReferenceValue as Material;
                                scr.OQODDCQDQQ.gameObject.GetComponent<MeshRenderer>().sharedMaterials = mats;
                                rebuildMaterialListFlag = true;
                            }


                            float tmpUvTiling = ay.floatValue;

                            if (!scr.OQODDCQDQQ.isSideObject)
                            {
                                EditorGUILayout.BeginHorizontal();
                                ay.floatValue = EditorGUILayout.Slider(" UV Tiling: ", ay.floatValue, 0.1f, 10f);
                                if (scr.OQODDCQDQQ.roadType != 0)
                                {
                                    if (!gm) GUI.enabled = false;

                                    if (GUILayout.Button("Update Road Type"))
                                    {

                                        ERRoadTypes.UpdateUVTiling(scr.roadTypes, scr.OQODDCQDQQ.roadType, ay.floatValue);
                                        gm = false;
                                    }
                                }
                                EditorGUILayout.EndHorizontal();

                                if (!r_locked.boolValue) GUI.enabled = true;

                                int tmpUVScaleType = bz.intValue;
                                bz.intValue = EditorGUILayout.Popup(" Additional UV Data", bz.intValue, uv4Strings);

                                if (tmpUVScaleType != bz.intValue) m_roadUpdated.boolValue = true;

                                if (bz.intValue == 1)
                                {
                                    float temp = ca.floatValue;
                                    ca.floatValue = EditorGUILayout.FloatField("   Tile Distance: ", ca.floatValue);
                                    if (temp != ca.floatValue) m_roadUpdated.boolValue = true;
                                }

                            }


                            if (!r_locked.boolValue) GUI.enabled = true;

                            if (tmpUvTiling != ay.floatValue)
                            {
                                m_roadUpdated.boolValue = true;
                                gm = true;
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

                                    scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
                                    EREditorUtility.UpdateSideObjectsInScene(scr);

                                }

                                if (GUILayout.Button("Flip Normals"))
                                {
                                    az.boolValue = !az.boolValue;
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
                                scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
                            }


                            tempToggle = scr.OQODDCQDQQ.closedTrack;
                            bc.boolValue = EditorGUILayout.Toggle(" Closed Track: ", bc.boolValue);

                            if (tempToggle != bc.boolValue)
                            {
                                m_roadUpdated.boolValue = true;
                            }

                            if (!r_locked.boolValue) GUI.enabled = true;

                            tempToggle = bd.boolValue;
                            bd.boolValue = EditorGUILayout.Toggle(" Terrain Deformation: ", bd.boolValue);
                            if (tempToggle != bd.boolValue)
                            {
                                m_roadUpdated.boolValue = true;
                            }

                            bool tmpCastShadows = be.boolValue;
                            be.boolValue = EditorGUILayout.Toggle(" Cast Shadows", be.boolValue);

                            if (tmpCastShadows != be.boolValue)
                            {

                                if (scr.OQODDCQDQQ.gameObject.GetComponent<MeshRenderer>())
                                {

                                    scr.OQODDCQDQQ.gameObject.GetComponent<MeshRenderer>().castShadows = be.boolValue;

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
                                EREditorUtility.ODCCDDQOQC(scr.OQODDCQDQQ.gameObject);
                            }


                            if (!r_locked.boolValue) GUI.enabled = true;
                            GUILayout.Space(30);


                        }


                        ODQQDCDODO(e);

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

                            if (cy == null)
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
                                Vector3 temp6 = cy.vector3Value;
                                cy.vector3Value = EditorGUILayout.Vector3Field("Position", cy.vector3Value);
                                if (temp6 != cy.vector3Value)
                                {

                                    if (Vector3.Distance(temp6, cy.vector3Value) > 500)
                                    {
                                        cy.vector3Value = temp6;
                                    }
                                    else
                                    {
                                        UpdateSelectedObjects(scr, 0, (cy.vector3Value - temp6), 0, false, 0, Color.black);
                                        m_roadUpdated.boolValue = true;
                                    }
                                }

                                // selMarkerTilt - road tilt from road direction
                                float oldMarkerTilt = cz.floatValue;
                                if (scr.OQODDCQDQQ.terrainDeformation)
                                    cz.floatValue = EditorGUILayout.Slider("Tilting", cz.floatValue, -30f, 30f);
                                else
                                    cz.floatValue = EditorGUILayout.Slider("Tilting", cz.floatValue, -360, 360);

                                if (oldMarkerTilt != cz.floatValue)
                                {
                                    UpdateSelectedObjects(scr, 1, Vector3.zero, cz.floatValue, false, 0, Color.black);
                                    m_roadUpdated.boolValue = true;
                                }

                                // selMarkerTiltCenter - point of rotation for the road
                                oldMarkerTilt = da.floatValue;

                                if (!scr.OQODDCQDQQ.isSideObject)
                                    da.floatValue = EditorGUILayout.Slider("Tilting Center", da.floatValue, 0f, 1);

                                if (oldMarkerTilt != da.floatValue)
                                {
                                    UpdateSelectedObjects(scr, 2, Vector3.zero, da.floatValue, false, 0, Color.black);
                                }

                                GUILayout.Space(5);

                                // selMarkerControl
                                int tmpControl = db.intValue;
                                db.intValue = EditorGUILayout.Popup("Control Type", db.intValue, OQOQQOQDCO);
                                if (tmpControl != db.intValue)
                                {
                                    if (db.intValue == 3)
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
                                            db.intValue = tmpControl;
                                            Debug.LogError("EasyRoads3Dv3 Alert: Adjacent markers cannot both use the Circular Control Type");
                                        }

                                        if (scr.OQODDCQDQQ.markersExt.Count <= 2 && scr.OCQQOOQCDQ == 0)
                                        {
                                            db.intValue = tmpControl;
                                            Debug.LogError("EasyRoads3Dv3 Alert: The Circular Control Type cannot be used on the first marker of a two marker road");
                                        }

                                        if (scr.OCQQOOQCDQ == scr.OQODDCQDQQ.markersExt.Count - 1)
                                        {
                                            db.intValue = tmpControl;
                                            Debug.LogError("EasyRoads3Dv3 Alert: The Circular Control Type cannot be used on the last marker");
                                        }
                                    }

                                    m_roadUpdated.boolValue = true;
                                }


                                // curve strength
                                if (db.intValue == 0)
                                {
                                    // curved
                                    if (dc.floatValue == 0.0f) dc.floatValue = 0.5f;

                                    float tmpPercOfInfluence = dc.floatValue;
                                    dc.floatValue = EditorGUILayout.Slider("Curve Strength", dc.floatValue, 0.01f, 1f);
                                    if (tmpPercOfInfluence != dc.floatValue)
                                    {
                                        UpdateSelectedObjects(scr, 5, Vector3.zero, dc.floatValue, false, 0, Color.black);
                                    }
                                }

                                dw.boolValue = EditorGUILayout.Foldout(dw.boolValue, " Segment Smoothness");
                                if (dw.boolValue)
                                {
                                    // smooth sliders
                                    float newRandomYMin = dy.floatValue;
                                    float newRandomYMax = dz.floatValue;
                                    EREditorUtility.ERMinMaxSlider("     Bumpiness Y Offset", currentViewWidth, ref newRandomYMin, ref newRandomYMax, -1, 1);
                                    if (newRandomYMin != dy.floatValue || dz.floatValue != newRandomYMax)
                                    {
                                        dy.floatValue = newRandomYMin;
                                        dz.floatValue = newRandomYMax;
                                        m_roadUpdated.boolValue = true;
                                    }

                                    float newRandomYDistanceMin = ea.floatValue;
                                    float newRandomYDistanceMax = eb.floatValue;
                                    EREditorUtility.ERMinMaxSlider("     Bumpiness Distance", currentViewWidth, ref newRandomYDistanceMin, ref newRandomYDistanceMax, 1, 100);
                                    if (newRandomYDistanceMin != ea.floatValue || eb.floatValue != newRandomYDistanceMax)
                                    {
                                        ea.floatValue = newRandomYDistanceMin;
                                        eb.floatValue = newRandomYDistanceMax;
                                        m_roadUpdated.boolValue = true;
                                    }

                                    float newRandomRotMin = ec.floatValue;
                                    float newRandomRotMax = B9AAA.floatValue;
                                    EREditorUtility.ERMinMaxSlider("     Random Tilting Angle", currentViewWidth, ref newRandomRotMin, ref newRandomRotMax, -10f, 10f);
                                    if (newRandomRotMin != ec.floatValue || B9AAA.floatValue != newRandomRotMax)
                                    {
                                        ec.floatValue = newRandomRotMin;
                                        B9AAA.floatValue = newRandomRotMax;
                                        m_roadUpdated.boolValue = true;
                                    }

                                    float newRandomRotationDistanceMin = C9AA0.floatValue;
                                    float newRandomRotationDistanceMax = ed.floatValue;
                                    EREditorUtility.ERMinMaxSlider("     Tilting Distance", currentViewWidth, ref newRandomRotationDistanceMin, ref newRandomRotationDistanceMax, 0, 100f);
                                    if (newRandomRotationDistanceMin != C9AA0.floatValue || ed.floatValue != newRandomRotationDistanceMax)
                                    {
                                        C9AA0.floatValue = newRandomRotationDistanceMin;
                                        ed.floatValue = newRandomRotationDistanceMax;
                                        m_roadUpdated.boolValue = true;
                                    }

                                    EditorGUILayout.BeginHorizontal();
                                    GUILayout.FlexibleSpace();

                                    string revertToDefaultStr = "Revert to Default Road Settings";


                                    if (GUILayout.Button(revertToDefaultStr, GUILayout.Width(200)))
                                    {
                                        dy.floatValue = B3AAA.floatValue;
                                        dz.floatValue = C3AA0.floatValue;
                                        ea.floatValue = bs.floatValue;
                                        eb.floatValue = bt.floatValue;
                                        ec.floatValue = bu.floatValue;
                                        B9AAA.floatValue = bv.floatValue;
                                        C9AA0.floatValue = bw.floatValue;
                                        ed.floatValue = bx.floatValue;
                                        m_roadUpdated.boolValue = true;
                                    }

                                    EditorGUILayout.EndHorizontal();
                                }

                                if (!scr.OQODDCQDQQ.isSideObject)
                                {
                                    float oldIndent = dd.floatValue;
                                    dd.floatValue = EditorGUILayout.Slider("Left Indent", dd.floatValue, scr.minIndent, 50f);
                                    if (oldIndent != dd.floatValue)
                                    {
                                        UpdateSelectedObjects(scr, 6, Vector3.zero, dd.floatValue, false, 0, Color.black);
                                    }

                                    int oldAlignment = de.intValue;
                                    de.intValue = EditorGUILayout.Popup("Left Indent Alignment", de.intValue, indentOptionStrings);
                                    if (oldAlignment != de.intValue)
                                    {
                                        UpdateSelectedObjects(scr, 7, Vector3.zero, 0, false, de.intValue, Color.black);
                                        m_roadUpdated.boolValue = true;
                                    }

                                    oldIndent = dh.floatValue;
                                    dh.floatValue = EditorGUILayout.Slider("Left Surrounding", dh.floatValue, scr.minSurrounding, 50f);
                                    if (oldIndent != dh.floatValue)
                                    {
                                        UpdateSelectedObjects(scr, 10, Vector3.zero, dh.floatValue, false, 0, Color.black);
                                    }

                                    oldIndent = df.floatValue;
                                    df.floatValue = EditorGUILayout.Slider("Right Indent", df.floatValue, scr.minIndent, 50f);
                                    if (oldIndent != df.floatValue)
                                    {
                                        UpdateSelectedObjects(scr, 8, Vector3.zero, df.floatValue, false, 0, Color.black);
                                    }

                                    oldAlignment = dg.intValue;
                                    dg.intValue = EditorGUILayout.Popup("Right Indent Alignment", dg.intValue, indentOptionStrings);
                                    if (oldAlignment != dg.intValue)
                                    {
                                        UpdateSelectedObjects(scr, 9, Vector3.zero, 0, false, dg.intValue, Color.black);
                                        m_roadUpdated.boolValue = true;
                                    }

                                    oldIndent = B7AAA.floatValue;
                                    B7AAA.floatValue = EditorGUILayout.Slider("Right Surrounding", B7AAA.floatValue, scr.minSurrounding, 50f);
                                    if (oldIndent != B7AAA.floatValue)
                                    {
                                        UpdateSelectedObjects(scr, 11, Vector3.zero, B7AAA.floatValue, false, 0, Color.black);
                                    }
                                }


                                if (scr.OQODDCQDQQ.followTerrainContours == false)
                                    GUI.enabled = false;


                                bool tmpSelMarkerFollowTerrainContours = C7AA0.boolValue;

                                if (!scr.OQODDCQDQQ.isSideObject)
                                    C7AA0.boolValue = EditorGUILayout.Toggle("Follow Terrain Contours", C7AA0.boolValue);


                                if (tmpSelMarkerFollowTerrainContours != C7AA0.boolValue)
                                {
                                    Vector3 tmpV3 = cy.vector3Value;
                                    scr.ODOOCODDCC(ref tmpV3);
                                    cy.vector3Value = tmpV3;
                                    UpdateSelectedObjects(scr, 12, Vector3.zero, 0, C7AA0.boolValue, 0, Color.black);
                                }

                                if (!r_locked.boolValue) GUI.enabled = true;

                                if (!scr.OQODDCQDQQ.isSideObject)
                                {
                                    tmpSelMarkerFollowTerrainContours = di.boolValue;

                                    di.boolValue = EditorGUILayout.Toggle("No Terrain Deformation", di.boolValue);

                                    if (tmpSelMarkerFollowTerrainContours != di.boolValue)
                                    {
                                        m_roadUpdated.boolValue = true;
                                    }

                                    if (!di.boolValue || !scr.OQODDCQDQQ.terrainDeformation || scr.OQODDCQDQQ.isSideObject)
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

                                    float oldYResolution = dj.floatValue;
                                    dj.floatValue = EditorGUILayout.Slider("  Start Level Distance", dj.floatValue, 0, 50);
                                    if (oldYResolution != dj.floatValue)
                                    {
                                        UpdateSelectedObjects(scr, 10, Vector3.zero, dh.floatValue, false, 0, Color.black);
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

                                    oldYResolution = dk.floatValue;
                                    dk.floatValue = EditorGUILayout.Slider("  End Level Distance", dk.floatValue, 0, 50);
                                    if (oldYResolution != dk.floatValue)
                                    {
                                        UpdateSelectedObjects(scr, 10, Vector3.zero, dh.floatValue, false, 0, Color.black);
                                    }
                                }

                                if (!r_locked.boolValue) GUI.enabled = true;

                                if (dl.boolValue)
                                {
                                    int tmpSlBridgeExitType = dm.intValue;
                                    dm.intValue = EditorGUILayout.Popup("   Lane Type", dm.intValue, exitTypeStrings);
                                    if (tmpSlBridgeExitType != dm.intValue)
                                    {
                                        scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                    if (scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].exitRoadType > scr.roadTypes.Count)
                                    {
                                        dn.intValue = 0;
                                    }

                                    int tmpSlBridgeDefaultRoadType = dn.intValue;
                                    dn.intValue = EditorGUILayout.Popup("   Road Type", dn.intValue, ERRoadTypes.RoadNames(scr.roadTypes));
                                    if (tmpSlBridgeDefaultRoadType != dn.intValue)
                                    {
                                        scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                    tmpSlBridgeExitType = dp.intValue;
                                    dp.intValue = EditorGUILayout.Popup("   Geometry Type", dp.intValue, exitGeometryStrings);
                                    if (tmpSlBridgeExitType != dp.intValue)
                                    {
                                        scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                    float temp = dq.floatValue;

                                    dq.floatValue = EditorGUILayout.FloatField("   Start Offset", dq.floatValue);
                                    if (temp != dq.floatValue)
                                    {
                                        scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                    tmpSlBridgeExitType = dr.intValue;
                                    dr.intValue = EditorGUILayout.Popup("   Extrusion Type", dr.intValue, extrusionTypeStrings);
                                    if (tmpSlBridgeExitType != dr.intValue)
                                    {
                                        scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                    temp = ds.floatValue;
                                    ds.floatValue = EditorGUILayout.FloatField("   Extrusion Distance", ds.floatValue);
                                    if (temp != ds.floatValue)
                                    {
                                        scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                    temp = B8AAA.floatValue;
                                    B8AAA.floatValue = EditorGUILayout.FloatField("   Fixed Distance", B8AAA.floatValue);
                                    if (temp != B8AAA.floatValue)
                                    {
                                        scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                    temp = C8AA0.floatValue;
                                    C8AA0.floatValue = EditorGUILayout.FloatField("   Connection Angle", C8AA0.floatValue);
                                    if (temp != C8AA0.floatValue)
                                    {
                                        if (C8AA0.floatValue < 10f) C8AA0.floatValue = 10f;
                                        if (C8AA0.floatValue > 180f) C8AA0.floatValue = 180f;
                                        scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                    temp = dt.floatValue;
                                    dt.floatValue = EditorGUILayout.FloatField("   Connection Radius", dt.floatValue);
                                    if (temp != dt.floatValue)
                                    {
                                        scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
                                        EREditorUtility.UpdateSideObjectsInScene(scr);
                                    }

                                }

                                if (!r_locked.boolValue) GUI.enabled = true;


                                if (!scr.OQODDCQDQQ.isSideObject)
                                {
                                    if (scr.OCQQOOQCDQ == 0 && !scr.OQODDCQDQQ.closedTrack)
                                    {

                                        float oldIn = bk.floatValue;
                                        bk.floatValue = EditorGUILayout.Slider("Fade In Distance", bk.floatValue, 0, 30);
                                        if (oldIn != bk.floatValue)
                                        {
                                            Debug.Log("updated......");
                                            scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
                                            EREditorUtility.UpdateSideObjectsInScene(scr);
                                        }
                                    }

                                    if (scr.OCQQOOQCDQ == scr.OQODDCQDQQ.markersExt.Count - 1 && !scr.OQODDCQDQQ.closedTrack)
                                    {

                                        float oldOut = bm.floatValue;
                                        bm.floatValue = EditorGUILayout.Slider("Fade Out Distance", bm.floatValue, 0, 30);
                                        if (oldOut != bm.floatValue)
                                        {
                                            scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
                                            EREditorUtility.UpdateSideObjectsInScene(scr);
                                        }

                                    }
                                }

                                Color tmpselMarkerColor = ee.colorValue;

                                EditorGUILayout.BeginHorizontal();
                                GUILayout.Label("Custom Vertex Color");
                                ee.colorValue = EditorGUILayout.ColorField(ee.colorValue, GUILayout.Width(50));
                                EditorGUILayout.EndHorizontal();

                                if (tmpselMarkerColor != ee.colorValue)
                                {
                                    UpdateSelectedObjects(scr, 14, Vector3.zero, 0, C7AA0.boolValue, 0, ee.colorValue);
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
                                            dv.vector2Value = scr.OQODDCQDQQ.roadShape[scr.selectedMarkerNode];

                                        }

                                        m_roadUpdated.boolValue = true;
                                    }

                                    if (GUILayout.Button("Reset All"))
                                    {
                                        for (int i = 0; i < scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].roadShape.Count; i++)
                                        {
                                            scr.selectedMarkerNode = i;
                                            SetSerializedMarkerShapeNode();
                                            dv.vector2Value = scr.OQODDCQDQQ.roadShape[i];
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

                                            Vector2 tmpRoadNode = dv.vector2Value;
                                            if (tmpRoadShapeNode.x != tmpMarkerShapeNode.x) tmpRoadNode.x = tmpMarkerShapeNode.x;
                                            else tmpRoadNode.y = tmpMarkerShapeNode.y;
                                            dv.vector2Value = tmpRoadNode;
                                        }

                                        m_roadUpdated.boolValue = true;

                                        scr.selectedMarkerNode = tmpInt2;

                                    }

                                    if (scr.OCQQOOQCDQ > 0 || scr.OQODDCQDQQ.closedTrack)
                                    {

                                        if (scr.OCQQOOQCDQ > 0) SetSerializedMarker2(scr.OQODDCQDQQ, scr.OCQQOOQCDQ - 1);
                                        else SetSerializedMarker2(scr.OQODDCQDQQ, scr.OQODDCQDQQ.markersExt.Count - 1);

                                        m_SerMarker2.Update();

                                        float newPreviousControl0final = fm.floatValue;
                                        float newPreviousControl1final = fn.floatValue;
                                        EREditorUtility.ERMinMaxSlider("Ease In", currentViewWidth, ref newPreviousControl0final, ref newPreviousControl1final, 0, 1f);
                                        if (newPreviousControl0final != fm.floatValue || fn.floatValue != newPreviousControl1final)
                                        {
                                            fm.floatValue = newPreviousControl0final;
                                            fn.floatValue = newPreviousControl1final;
                                            m_roadUpdated.boolValue = true;
                                        }

                                        if (m_SerMarker2.targetObject != null) m_SerMarker2.ApplyModifiedProperties();
                                    }

                                    if (scr.OCQQOOQCDQ < scr.OQODDCQDQQ.markersExt.Count - 1 || scr.OQODDCQDQQ.closedTrack)
                                    {

                                        float newPreviousControl0final = ef.floatValue;
                                        float newPreviousControl1final = eg.floatValue;
                                        EREditorUtility.ERMinMaxSlider("Ease Out", currentViewWidth, ref newPreviousControl0final, ref newPreviousControl1final, 0, 1f);
                                        if (newPreviousControl0final != ef.floatValue || eg.floatValue != newPreviousControl1final)
                                        {
                                            ef.floatValue = newPreviousControl0final;
                                            eg.floatValue = newPreviousControl1final;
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

                            ODDQCOQDQD(ref tmpIsUpdated, e);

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
                                    ERRoadUtility.OCQDDCCDOQ(scr, scr.OQODDCQDQQ, scr.OCQQOOQCDQ + 1, scr.OCQQOOQCDQ, scr.OCQQOOQCDQ);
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
                                    ERRoadUtility.OCDCODQOCC(scr, scr.OQODDCQDQQ, scr.OCQQOOQCDQ - 1, scr.OCQQOOQCDQ, scr.OCQQOOQCDQ);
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

                            if (bd.boolValue == false && !sideObjFlag)
                                GUI.enabled = false;

                            tempFoldout = m_roadTerrainOptions.boolValue;
                            m_roadTerrainOptions.boolValue = ODOQOQODOO(m_roadTerrainOptions.boolValue, " Add Shape to Terrain Splatmap", "http://www.docs-site.example/EasyRoads3D/v3/html/scene.html#terrainSplatmap");
                            if (m_roadTerrainOptions.boolValue != tempFoldout && tempFoldout != false && e.shift)
                            {
                                m_showRoadSideObjects.boolValue = m_roadOptions.boolValue; m_camFlyOver.boolValue = m_roadOptions.boolValue; m_markerOptions.boolValue = m_roadOptions.boolValue; m_markerSOOptions.boolValue = m_roadOptions.boolValue; m_roadTerrainOptions.boolValue = m_roadOptions.boolValue;
                            }
                            if (m_roadTerrainOptions.boolValue)
                            {

                                GUILayout.Space(20);

                                if (scr.terrainSplatTextures.Length > 0)
                                {
                                    bf.boolValue = EditorGUILayout.Toggle("Activate", bf.boolValue);
                                    if (bf.boolValue == false) GUI.enabled = false;

                                    B2AAA.intValue = EditorGUILayout.Popup("Splatmap Texture", B2AAA.intValue, scr.terrainSplatTextures);
                                    C2AA0.intValue = EditorGUILayout.IntField("Expand", C2AA0.intValue);
                                    if (C2AA0.intValue > 3) C2AA0.intValue = 3; else if (C2AA0.intValue < 0) C2AA0.intValue = 0;
                                    bg.intValue = EditorGUILayout.IntField("Smooth Level", bg.intValue);
                                    if (bg.intValue > 3) bg.intValue = 3; else if (bg.intValue < 0) bg.intValue = 0;
                                    bh.floatValue = EditorGUILayout.FloatField("Opacity", bh.floatValue);
                                    if (bh.floatValue > 1) bh.floatValue = 1; else if (bh.floatValue < 0) bh.floatValue = 0;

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
                        scr.ODCDOCDCCOScript.ODOQODCODD(true, null);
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
                            scr.ODCDOCDCCOScript.ODOQODCODD(true, null);

                            EREditorUtility.UpdateSideObjectsInScene(scr);
                        }
                    }

                    GUI.enabled = true;
                    EditorGUILayout.Space();

                    ERConnectionsEditor.ODQCDCDQQC(scr);

                    if (!ERConnectionsEditor.connectionMatches) GUI.enabled = false;
                    if (GUILayout.Button("Rotate Connections"))
                    {
                        ERConnectionsEditor.OCQODODOCC(scr);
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

                            scr.ODCDOCDCCOScript.crossingsScript.OCQCQDQDDO(false, true);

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
                        tmpSOScript.OCQCQDQDDO(false, true);
                        scr.ODCDOCDCCOScript.ODOQODCODD(true, null);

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

                            for (int i = 0; i < OCCQOOCQOQ.Length; i++)
                            {
                                prefab = Resources.Load("custom prefabs/" + OCCQOOCQOQ[i]) as GameObject;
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

                        OQODODCCCC(e);

                    }

                }

            }
            else if (m_toolbarInt.intValue == 1)
            {
                EditorGUILayout.Space();
                OQCOQQCOOO(" Add New Road / Object", "http://www.docs-site.example/EasyRoads3D/v3/html/quick_start.html#newRoad", scr.menuTexs[1]);
                GUILayout.Space(20);

                if (scr.selectedNewRoadType > scr.roadTypes.Count)
                {
                    scr.selectedNewRoadType = 0;
                    BGAAA = 1f;
                }

                int temp = scr.selectedNewRoadType;
                scr.selectedNewRoadType = EditorGUILayout.Popup("Type", scr.selectedNewRoadType, ERRoadTypes.RoadNames(scr.roadTypes));
                if (temp != scr.selectedNewRoadType || gj == "" || editingJustFinished)
                {
                    int nr = 1;
                    if (scr.selectedNewRoadType > scr.roadTypes.Count) scr.selectedNewRoadType = 0;

                    if (scr.selectedNewRoadType > 0)
                    {
                        gj = scr.GetNewRoadName(scr.roadTypes[scr.selectedNewRoadType - 1].id);
                        gn = scr.roadTypes[scr.selectedNewRoadType - 1].id;
                        gk = scr.roadTypes[scr.selectedNewRoadType - 1].faceDistance;
                        gl = scr.roadTypes[scr.selectedNewRoadType - 1].roadWidth;
                        BGAAA = scr.roadTypes[scr.selectedNewRoadType - 1].uvTiling;
                        CGAA0 = scr.roadTypes[scr.selectedNewRoadType - 1].planarUVs;
                        tmpRoadMat2 = scr.roadTypes[scr.selectedNewRoadType - 1].roadMaterial;
                        mats = scr.roadTypes[scr.selectedNewRoadType - 1].roadMaterials;
                        hd = scr.roadTypes[scr.selectedNewRoadType - 1].isSideObject;
                        he = scr.roadTypes[scr.selectedNewRoadType - 1].layer;
                        castShadows = scr.roadTypes[scr.selectedNewRoadType - 1].castShadow;
                        gy = scr.roadTypes[scr.selectedNewRoadType - 1].subSegments;
                        ha = scr.roadTypes[scr.selectedNewRoadType - 1].uv4Type;
                        hb = scr.roadTypes[scr.selectedNewRoadType - 1].detailDistance;
                        gz = scr.roadTypes[scr.selectedNewRoadType - 1].isCustomRoad;

                        // texturer

                        gp = scr.roadTypes[scr.selectedNewRoadType - 1].splatMapActive;
                        gq = scr.roadTypes[scr.selectedNewRoadType - 1].splatIndex;
                        gr = scr.roadTypes[scr.selectedNewRoadType - 1].expandLevel;
                        gs = scr.roadTypes[scr.selectedNewRoadType - 1].smoothLevel;
                        gt = scr.roadTypes[scr.selectedNewRoadType - 1].splatOpacity;

                        // resolution

                        gu = scr.roadTypes[scr.selectedNewRoadType - 1].angleTreshold;

                        // surface metrics
                        hf = scr.roadTypes[scr.selectedNewRoadType - 1].randomYPosition;
                        hg = scr.roadTypes[scr.selectedNewRoadType - 1].randomMinYPosition;
                        BA0AA = scr.roadTypes[scr.selectedNewRoadType - 1].randomMaxYPosition;
                        CA0A0 = scr.roadTypes[scr.selectedNewRoadType - 1].minRandomYPositionDistance;
                        hh = scr.roadTypes[scr.selectedNewRoadType - 1].maxRandomYPositionDistance;
                        hi = scr.roadTypes[scr.selectedNewRoadType - 1].randomMinRotation;
                        hj = scr.roadTypes[scr.selectedNewRoadType - 1].randomMaxRotation;
                        hk = scr.roadTypes[scr.selectedNewRoadType - 1].minRandomRotationDistance;
                        hl = scr.roadTypes[scr.selectedNewRoadType - 1].maxRandomRotationDistance;

                        // vegetation studio buffers
                        hm = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioGrassPerimeter;
                        hn = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioPlantPerimeter;
                        ho = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioTreePerimeter;
                        hp = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioObjectPerimeter;
                        hq = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioLargeObjectPerimeter;

                        // update shape

                        gv = new List<Vector2>(scr.roadTypes[scr.selectedNewRoadType - 1].roadShape);
                        gw = new List<bool>(scr.roadTypes[scr.selectedNewRoadType - 1].doConnectionTri);

                        BHAAA = new List<float>(scr.roadTypes[scr.selectedNewRoadType - 1].roadShapeUVs);
                        CHAA0 = new List<float>(scr.roadTypes[scr.selectedNewRoadType - 1].roadShapeUVs2);

                        if (BHAAA.Count != 2)
                        {
                            BHAAA.Clear();
                            BHAAA.Add(0f);
                            BHAAA.Add(1f);
                            CHAA0.Clear();
                            CHAA0.Add(0f);
                            CHAA0.Add(1f);
                        }

                        gx = new List<bool>(scr.roadTypes[scr.selectedNewRoadType - 1].hardEdge);

                        terrainDeformation = scr.roadTypes[scr.selectedNewRoadType - 1].terrainDeformation;

                        if (gv.Count > 0)
                        {
                            if (gv[0].x <= gv[gv.Count - 1].x) gv.Reverse();
                        }


                    }
                    else
                    {

                        gn = 0;
                        gl = 5;
                        gy = 1;
                        tmpRoadMat2 = Resources.Load("Materials/roads/road material") as Material;
                        hd = false;

                        if (nr < 10) gj = ("road_000" + nr);
                        else if (nr < 100) gj = ("road_00" + nr);
                        else if (nr < 1000) gj = ("road_0" + nr);
                        else gj = ("road_" + nr);
                    }

                    if (gy == 0) gy = 1;

                }

                EditorGUILayout.Space();



                gj = EditorGUILayout.TextField("Name", gj);

                if (hd) GUI.enabled = false;
                he = EditorGUILayout.IntField("Layer", he);
                gl = EditorGUILayout.FloatField("Width", gl);

                Material tmpRoadMatNew = tmpRoadMat2;
                tmpRoadMat2 = (Material)EditorGUILayout.ObjectField("Material", tmpRoadMat2, typeof(Material), true);
                if (tmpRoadMat2 != tmpRoadMatNew)
                {
                    mats = new Material[1];
                    mats[0] = tmpRoadMat2;
                }

                GUI.enabled = true;


                hd = EditorGUILayout.Toggle("Side Object", hd);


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
                    OQQODDQDOD = false;
                    ODQCDQCOQC = false;

                    scr.ODCDOCDCCOScript = null;


                    GameObject myRoad = (GameObject)Instantiate(Resources.Load("ERProRoad"));

                    Undo.RegisterCreatedObjectUndo(myRoad, "Create New Road Object");

                    if (gj == "") gj = "road";

                    myRoad.name = gj;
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
                    scr.OQODDCQDQQ.isSideObject = hd;
                    scr.OQODDCQDQQ.layer = he;
                    scr.OQODDCQDQQ.castShadow = castShadows;
                    scr.OQODDCQDQQ.isCustomRoad = gz;

                    myRoad.layer = he;

                    if (hd)
                    {
                        scr.OQODDCQDQQ.faceDistance = 1f;
                        scr.OQODDCQDQQ.snapToTerrain = true;
                    }
                    else
                    {
                        scr.OQODDCQDQQ.faceDistance = 2f;
                    }

                    scr.OQODDCQDQQ.roadName = gj;
                    scr.OQODDCQDQQ.roadType = gn;
                    if (gl == 0) gl = 5;
                    scr.OQODDCQDQQ.roadWidth = gl;
                    scr.OQODDCQDQQ.subSegments = gy;
                    if (scr.selectedNewRoadType > 0) scr.OQODDCQDQQ.faceDistance = gk;
                    scr.OQODDCQDQQ.uvTiling = BGAAA;
                    scr.OQODDCQDQQ.uv4Type = ha;
                    scr.OQODDCQDQQ.detailDistance = hb;
                    scr.OQODDCQDQQ.planarUVs = CGAA0;
                    scr.OQODDCQDQQ.angleTreshold = gu;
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

                    scr.OQODDCQDQQ.splatMapActive = gp;
                    scr.OQODDCQDQQ.splatIndex = gq;
                    scr.OQODDCQDQQ.expandLevel = gr;
                    scr.OQODDCQDQQ.smoothLevel = gs;
                    scr.OQODDCQDQQ.splatOpacity = gt;

                    scr.OQODDCQDQQ.roadShape = gv;
                    scr.OQODDCQDQQ.doConnectionTri = gw;

                    scr.OQODDCQDQQ.roadShapeUVs = BHAAA;
                    scr.OQODDCQDQQ.roadShapeUVs2 = CHAA0;
                    scr.OQODDCQDQQ.hardEdge = gx;

                    scr.OQODDCQDQQ.terrainDeformation = terrainDeformation;

                    scr.OQODDCQDQQ.randomYPosition = hf;
                    scr.OQODDCQDQQ.randomMinYPosition = hg;
                    scr.OQODDCQDQQ.randomMaxYPosition = BA0AA;
                    scr.OQODDCQDQQ.minRandomYPositionDistance = CA0A0;
                    scr.OQODDCQDQQ.maxRandomYPositionDistance = hh;
                    scr.OQODDCQDQQ.randomMinRotation = hi;
                    scr.OQODDCQDQQ.randomMaxRotation = hj;
                    scr.OQODDCQDQQ.minRandomRotationDistance = hk;
                    scr.OQODDCQDQQ.maxRandomRotationDistance = hl;

                    scr.OQODDCQDQQ.vegetationStudioGrassPerimeter = hm;
                    scr.OQODDCQDQQ.vegetationStudioPlantPerimeter = hn;
                    scr.OQODDCQDQQ.vegetationStudioTreePerimeter = ho;
                    scr.OQODDCQDQQ.vegetationStudioObjectPerimeter = hp;
                    scr.OQODDCQDQQ.vegetationStudioLargeObjectPerimeter = hq;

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

                    CFAA0 = true;
                    m_newRoadFlag.boolValue = true;

                    roadScripts.Add(scr.OQODDCQDQQ);

                    gj = "";
                    m_toolbarInt.intValue = 0;
                    SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);

                    // update the Custom Prefab Window - check for matching source prefabs

                    OCCQQQODOQTmp = ERNetworkToolsExt.GetMatchingPrefabs(scr.OQODDCQDQQ, OCCQQQODOQ, ref dynamicPrefabsTmp, 0);
                    OCCQOOCQOQTmp = ERNetworkToolsExt.GetMatchingPrefabs(scr.OQODDCQDQQ, OCCQOOCQOQ, ref customPrefabsTmp, 1);

                    // inform the other sections that a new road has been added

                    CFAA0 = true;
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

                OQCOQQCOOO(" Build Settings", "http://www.docs-site.example/EasyRoads3D/v3/html/terrain_control.html", scr.menuTexs[3]);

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
                        EREditorUtility.OODOQDQOOQ(scr, this);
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
                        EREditorUtility.OOCDODOOQQ();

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
                        EREditorUtility.OCQODDDQCD(scr);
                        EditorUtility.ClearProgressBar();
                    }

                    float oldYOffset = scr.preserveTerrainFloat;
                    scr.preserveTerrainFloat = EditorGUILayout.Slider("Preserve Terrain Contours", scr.preserveTerrainFloat, 0, 1);
                    if (oldYOffset != scr.preserveTerrainFloat)
                    {
                        EREditorUtility.OQOCOCOCOC(scr);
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

                        ODQQDCDODO(e);

                        bool tmpIsUpdated = m_roadUpdated.boolValue;

                        ODDQCOQDQD(ref tmpIsUpdated, e);

                        m_roadUpdated.boolValue = tmpIsUpdated;

                        OQODODCCCC(e);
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
                OQCOQQCOOO(" Info", "", scr.menuTexs[6]);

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

            if (scr.transform.eulerAngles != OQDQCQDQDQ)
            {
                scr.transform.eulerAngles = OQDQCQDQDQ;
            }

            // update scale of the network
            if (scr.transform.localScale != OODCODQDCD)
            {
                scr.transform.localScale = OODCODQDCD;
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

                    scr.OQODDCQDQQ.ODDQOOCQDC(false, false);
                    EREditorUtility.UpdateSideObjectsInScene(scr);
                }

                if (showEditorObject)
                {
                    JoinSelectedRoads();
                }
                else if (showEditorTerrain)
                {
                    ODDQQDOCDC();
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
