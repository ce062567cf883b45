/*
 * Drives the Unity editor UI for a flex connector crossing: OnGUI draws the inspector settings for
 * each connected road and the main road pair, and OnScene draws Scene view handles for corner
 * radius, corner curvature, road labels and AI lane connectors. All state lives in static fields
 * shared by OnGUI, OnScene and the LaneConnector window, so the crossing most recently passed in
 * is the one being edited. OnGUI calls OnEnable again whenever that crossing changes. Most edits
 * end with baseScript.UpdateQueue followed by crossingsScript.OQQOCOQOQD, and the undo/redo
 * callback makes the same two calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEditor;
using EasyRoads3Dv3;


namespace EasyRoads3Dv3Editor
{
    /// <summary>
    /// Has only static members apart from OnDisable, so a single editing context exists at a time,
    /// no matter how many inspectors are open.
    /// </summary>
    public class QDDDOODDODQDQDD : Editor
    {
        /// <summary>
        /// Each entry gets Update at the start of every OnGUI pass; nothing in this class adds
        /// entries to the list.
        /// </summary>
        private static List<SerializedObject> serializedRoads = new List<SerializedObject>();
        /// <summary>
        /// Rebuilt for the current crossingPrefab on every OnGUI pass. ApplyModifiedProperties at
        /// the end of OnGUI writes the radius, segment and curvature edits made through it back to
        /// the crossing.
        /// </summary>
        public static SerializedObject m_SerObjPrefabs;

        /// <summary>
        /// The serialized "siblings" array. Element i is read alongside crossingPrefab.siblings[i],
        /// so both must keep the same order and length.
        /// </summary>
        private static SerializedProperty siblingsProperty;
        /// <summary>
        /// The crossing being edited. OnEnable sets it and every OnScene call overwrites it, so
        /// OnGUI and OnScene always act on whichever crossing touched it last.
        /// </summary>
        private static ERCrossingPrefabs crossingPrefab;
        /// <summary>
        /// Becomes true after the first OnEnable and is never reset here, so later re-binding
        /// depends only on the crossing reference changing.
        /// </summary>
        private static bool initialized = false;

        /// <summary>
        /// Labels for the triangulation popup; the stored triangulationType is an index into this
        /// array. OnGUI forces any choice other than index 0 back to 0.
        /// </summary>
        private static string[] triangulationTypes = new string[] { "Stretch", "Blend", "Follow Corner", "Straight" };

        /// <summary>
        /// True from a mouse-down on a driving-side lane point until a connector is created or the
        /// mouse is released away from any target lane.
        /// </summary>
        public static bool laneConnectorDrag = false;
        /// <summary>
        /// World-space start of the rubber-band line drawn while a lane connector is being dragged.
        /// </summary>
        private static Vector3 dragStartPoint;
        /// <summary>
        /// Lane data that receives a new connector. It is set at drag start (the start sibling's
        /// data) and also when an existing connector is clicked.
        /// </summary>
        private static ERLaneData dragLaneData;
        /// <summary>
        /// Sibling and lane where the current drag began; used to detect duplicates and to build
        /// the new connector.
        /// </summary>
        private static int dragSiblingIndex = 0;
        private static int dragLaneIndex = -1;
        /// <summary>
        /// When non-null, and lane display is on, OnScene opens the "ER Lane Connector" window that
        /// edits this connector.
        /// </summary>
        public static ERLaneConnector selectedConnector;
        /// <summary>
        /// Position of selectedConnector: sibling, lane and index within that sibling's connector
        /// list. Deletion in LaneConnector uses the sibling and index.
        /// </summary>
        private static int selectedSiblingIndex = 0;
        private static int selectedLaneIndex = 0;
        private static int selectedConnectorIndex = 0;

        #region On Enable
        /// <summary>
        /// Binds the static state to a crossing. It sets the shared QDDDQODDQDQDQDD.cScr only if it
        /// was empty, rebuilds the dynamic road type list, and seeds three roads when the crossing
        /// has none. It also clears the connector selection and registers the undo callback exactly
        /// once.
        /// </summary>
        private static void OnEnable(ERCrossings cScr, ERModularBase baseScript)
        {
            // The crossing's prefab script becomes the shared crossingPrefab, and it is linked
            // back to the base script passed in.
            crossingPrefab = cScr.prefabScript;
            crossingPrefab.baseScript = baseScript;

            if (QDDDQODDQDQDQDD.cScr == null)
            {
                QDDDQODDQDQDQDD.cScr = cScr;
                QDDDQODDQDQDQDD.prefabScript = crossingPrefab.gameObject.GetComponent<ERCrossingPrefabs>();
            }

            ERRoadTypes defaultRoadType = null;
            int defaultRoadTypeIndex = 0;

            // The two branches differ only in the boolean passed to OQOQQCOODQ, which comes from
            // whether this crossing is a flex connector. The result is stored on both the crossing
            // and the shared class.
            if (crossingPrefab.isFlexConnector) cScr.roadTypesDynamic = QDDDQODDQDQDQDD.roadTypesDynamic = QDDDQODDQDQDQDD.OQOQQCOODQ(cScr.baseScript.roadTypes, true);
            else cScr.roadTypesDynamic = QDDDQODDQDQDQDD.roadTypesDynamic = QDDDQODDQDQDQDD.OQOQQCOODQ(cScr.baseScript.roadTypes, false);

            // Create initial connection
            if (cScr.roadTypesDynamic.Count > 0)
            {
                // The road type index is 1-based: OnGUI reads roadTypesDynamic[roadTypeIndex - 1],
                // so index 1 is the first dynamic type. With an empty list the default stays null
                // with index 0.
                defaultRoadType = cScr.roadTypesDynamic[0];
                defaultRoadTypeIndex = 1;
            }

            // Seeds a fresh crossing as a three-way junction with roads at angles 0, 120 and 240,
            // all using the default road type.
            if (crossingPrefab.siblings.Count == 0)
            {
                // 1st
                crossingPrefab.siblings.Add(ERConnectionSibling.CreateInstance(null, 0, new Vector3(), null, null));
                crossingPrefab.siblings[0].roadType = defaultRoadType;
                crossingPrefab.siblings[0].roadTypeIndex = defaultRoadTypeIndex;
                // 2nd
                crossingPrefab.siblings.Add(ERConnectionSibling.CreateInstance(null, 120, new Vector3(), null, null));
                crossingPrefab.siblings[1].roadType = defaultRoadType;
                crossingPrefab.siblings[1].roadTypeIndex = defaultRoadTypeIndex;
                // 3rd
                crossingPrefab.siblings.Add(ERConnectionSibling.CreateInstance(null, 240, new Vector3(), null, null));
                crossingPrefab.siblings[2].roadType = defaultRoadType;
                crossingPrefab.siblings[2].roadTypeIndex = defaultRoadTypeIndex;

                // Rebuilds at once so the seeded roads get geometry before the first Scene view
                // draw.
                crossingPrefab.baseScript.UpdateQueue();
                crossingPrefab.crossingsScript.OQQOCOQOQD();
            }

            // Hides the selection outline of the crossing's renderer in the editor.
            EditorUtility.SetSelectedRenderState(crossingPrefab.gameObject.GetComponent<Renderer>(), EditorSelectedRenderState.Hidden);
            // Clears any connector selection left over from a previously edited crossing.
            selectedConnector = null;
            // Removing before adding keeps exactly one subscription, even though OnEnable runs
            // again every time the edited crossing changes.
            Undo.undoRedoPerformed -= ERUndoRedoCallback;
            Undo.undoRedoPerformed += ERUndoRedoCallback;
            initialized = true;
        }

        /// <summary>
        /// Called at the top of every OnGUI pass, so the serialized view always points at the
        /// current crossingPrefab and never at a stale one.
        /// </summary>
        private static void InitSerializedObject(ERCrossingPrefabs scr)
        {
            m_SerObjPrefabs = new SerializedObject(scr);
            siblingsProperty = m_SerObjPrefabs.FindProperty("siblings");
        }

        #endregion

        #region OnDisable

        /// <summary>
        /// Unsubscribes the shared undo callback when the editor instance goes away.
        /// </summary>
        private void OnDisable()
        {
            Undo.undoRedoPerformed -= ERUndoRedoCallback;
        }

        #endregion

        #region ERUndoRedoCallback

        /// <summary>
        /// After an undo or redo, rebuilds the crossing from the restored data and repaints every
        /// Scene view. Does nothing if no crossing has been bound yet.
        /// </summary>
        public static void ERUndoRedoCallback()
        {
            if (crossingPrefab == null) return;
            crossingPrefab.baseScript.UpdateQueue();
            crossingPrefab.crossingsScript.OQQOCOQOQD();
            SceneView.RepaintAll();
        }

        #endregion

        #region OnGUI
        /// <summary>
        /// Inspector entry point. In order it re-binds if needed, refreshes serialized objects,
        /// draws each road's controls, then the main road combination toggles, then applies
        /// serialized edits and rebuilds only if GUI.changed is set. A road type change that
        /// clashes with the far end of its road aborts the pass through GUIUtility.ExitGUI.
        /// </summary>
        public static void OnGUI(ERCrossings cScr, ERModularBase baseScript)
        {
            // Re-binds when a different crossing is shown, and also on the first call.
            if (crossingPrefab != cScr.prefabScript || !initialized)
            {
                OnEnable(cScr, baseScript);
            }

            InitSerializedObject(crossingPrefab);
            // EditorStyles.helpBox is shared by every inspector, so the bold, size-11 header style
            // is applied only around this header and the original font size is restored
            // afterwards.
            int documentationFontSize = EditorStyles.helpBox.fontSize;
            EditorStyles.helpBox.fontSize = 11;
            EditorStyles.helpBox.fontStyle = FontStyle.Bold;
            EditorGUILayout.HelpBox("\n  Flex Connector Settings \n", MessageType.None, true);
            EditorStyles.helpBox.fontSize = documentationFontSize;
            EditorStyles.helpBox.fontStyle = FontStyle.Normal;

            foreach (SerializedObject _m_SerObjRoad in serializedRoads)
            {
                _m_SerObjRoad.Update();
            }

            m_SerObjPrefabs.Update();

            GUILayout.Space(20);
            showDebugEdges = EditorGUILayout.Toggle(new GUIContent("Debug Edges / vecs", ""), showDebugEdges);
            GUILayout.Space(20);

            bool primaryFlag = false;
            bool secondaryFlag = false;

            // One block per connected road. cornersMaskProp is the serialized element with the
            // same index, used for radius, segments and curvature.
            for (int i = 0; i < crossingPrefab.siblings.Count; i++)
            {
                SerializedProperty cornersMaskProp = siblingsProperty.GetArrayElementAtIndex(i);
                GUILayout.Label("Road " + (i + 1) + " (Angle:" + Mathf.Round(crossingPrefab.siblings[i].angle) + ")", EditorStyles.boldLabel);
                // Select road type
                int oldTypeIndex = crossingPrefab.siblings[i].roadTypeIndex;
                // Popup index 0 maps to no entry of roadTypesDynamic. A change back to 0 is
                // ignored by the check below, so the road keeps its previous type data.
                crossingPrefab.siblings[i].roadTypeIndex = EditorGUILayout.Popup(" Road Type Preset", crossingPrefab.siblings[i].roadTypeIndex, ERRoadTypes.RoadNames(crossingPrefab.crossingsScript.roadTypesDynamic));
                if (crossingPrefab.siblings[i].roadTypeIndex != oldTypeIndex && crossingPrefab.siblings[i].roadTypeIndex > 0)
                {
                    if (crossingPrefab.siblings[i].road != null)
                    {
                        // check to see which end of this road is the flexconnector
                        if (crossingPrefab.siblings[i].roadType.roadShape.Count != crossingPrefab.crossingsScript.roadTypesDynamic[crossingPrefab.siblings[i].roadTypeIndex - 1].roadShape.Count)
                        {
                            // Finds which end of the attached road this crossing sits on, then
                            // inspects the object at the opposite end.
                            if (crossingPrefab == crossingPrefab.siblings[i].road.startPrefabScript)
                            {
                                if (crossingPrefab.siblings[i].road.endPrefabScript != null)
                                {
                                    if (crossingPrefab.siblings[i].road.endPrefabScript.isFlexConnector)
                                    {
                                        // no need for message as this connector can manage any road type
                                    }
                                    else
                                    {
                                        // A custom prefab and a regular crossing get different
                                        // messages. Either way the index is reverted and the GUI
                                        // pass aborted, so none of the type change below runs.
                                        if (crossingPrefab.siblings[i].road.endPrefabScript.isCustomPrefab) EditorUtility.DisplayDialog("Road Shape Alert", "'" + crossingPrefab.crossingsScript.roadTypesDynamic[crossingPrefab.siblings[i].roadTypeIndex - 1].roadTypeName + "' has a different road shape that is not supported on the custom connector attached to the other end of this road", "close");
                                        else
                                            EditorUtility.DisplayDialog("Road Shape Alert", "'" + crossingPrefab.crossingsScript.roadTypesDynamic[crossingPrefab.siblings[i].roadTypeIndex - 1].roadTypeName + "' has a different road shape and is not supported on the crossing connected to the other end of this road" +
                                           "\n\nIn order to use this road type, first change the other crossing object into a Flex Connector", "close");
                                        crossingPrefab.siblings[i].roadTypeIndex = oldTypeIndex;
                                        // ExitGUI throws to end this OnGUI pass at once, which
                                        // also skips ApplyModifiedProperties and the rebuild for
                                        // this frame.
                                        GUIUtility.ExitGUI();
                                    }
                                }
                            }
                            else if (crossingPrefab == crossingPrefab.siblings[i].road.endPrefabScript)
                            {
                                if (crossingPrefab.siblings[i].road.startPrefabScript != null)
                                {
                                    if (crossingPrefab.siblings[i].road.startPrefabScript.isFlexConnector)
                                    {
                                        // no need for message as this connector can manage any road type
                                    }
                                    else
                                    {
                                        if (crossingPrefab.siblings[i].road.startPrefabScript.isCustomPrefab) EditorUtility.DisplayDialog("Road Shape Alert", "'" + crossingPrefab.crossingsScript.roadTypesDynamic[crossingPrefab.siblings[i].roadTypeIndex - 1].roadTypeName + "' has a different road shape that is not supported on the custom connector attached to the other end of this road", "close");
                                        else EditorUtility.DisplayDialog("Road Shape Alert", "'" + crossingPrefab.crossingsScript.roadTypesDynamic[crossingPrefab.siblings[i].roadTypeIndex - 1].roadTypeName + "' has a different road shape that is not supported on the crossing connected to the other end of this road" +
                                           "\n\nIn order to use this road type, first change the other crossing object into a Flex Connector", "close");
                                        crossingPrefab.siblings[i].roadTypeIndex = oldTypeIndex;
                                        GUIUtility.ExitGUI();
                                    }
                                }
                            }
                        }
                    }

                    // The old type is kept so that its side objects can be matched on the road
                    // after the switch.
                    var oldRoadType = crossingPrefab.siblings[i].roadType;
                    // Applies the chosen index against the dynamic list. The code after this reads
                    // siblings[i].roadType as the newly chosen type.
                    crossingPrefab.siblings[i].ODCQDQQODQ(crossingPrefab.siblings[i].roadTypeIndex, crossingPrefab.crossingsScript.roadTypesDynamic);

                    // The corner radius must be at least 20 percent of the new road width. For
                    // example, width 8 gives a minimum of 1.6, so a radius of 1 is raised to 1.6.
                    float minRadius = crossingPrefab.siblings[i].roadType.roadWidth * 0.2f;
                    if (minRadius > crossingPrefab.siblings[i].radius) crossingPrefab.siblings[i].radius = minRadius;

                    // The road-side update runs only when a road is attached at the same index in
                    // crossingElements and the new type resolved to a non-null value.
                    if (crossingPrefab.crossingElements[i].connectedRoad != null && crossingPrefab.siblings[i].roadType != null)
                    {
                        crossingPrefab.siblings[i].hasChanged = true;
                        // The road and each of its markers are recorded before any change so one
                        // undo step restores the whole type change.
                        Undo.RecordObject(crossingPrefab.crossingElements[i].connectedRoad, "Road Type Change");
                        foreach (ERMarkerExt _m in crossingPrefab.crossingElements[i].connectedRoad.markersExt)
                        {
                            Undo.RecordObject(_m, "Road Type Change");
                        }
                        crossingPrefab.crossingElements[i].connectedRoad.roadType = crossingPrefab.siblings[i].roadTypeID;

                        // Both flags are reset before HasActiveSideObjects fills them for the
                        // road's current side objects. Going by the dialog texts, primary covers
                        // side objects tied to the road type and secondary covers other active
                        // side objects.
                        primaryFlag = false;
                        secondaryFlag = false;
                        ERRoadTypes.HasActiveSideObjects(null, crossingPrefab.crossingElements[i].connectedRoad.soDataExt, ref primaryFlag, ref secondaryFlag);
                        if (primaryFlag && secondaryFlag)
                        {
                            // both current roadtype related and other side objects are active
                            int dialogResult = EditorUtility.DisplayDialogComplex("Active Side Objects", "The selected road has both current road type related side objects and other side objects active.\n\n" +
                                                                           "Please select which side objects to remove or press Close?", "Remove Road Type Side Objects", "Remove All", "Close");
                            if (dialogResult == 0)
                            {
                                // remove road type so automatically replaced with new side objects
                                List<ERSORoadExt> roadTypeObjects = oldRoadType.soDataExt;
                                List<ERSORoadExt> roadObjects = crossingPrefab.crossingElements[i].connectedRoad.soDataExt;
                                foreach (ERSORoadExt so in roadTypeObjects)
                                {
                                    if (so.active)
                                    {
                                        foreach (ERSORoadExt _so in roadObjects)
                                        {
                                            if (so.id == _so.id)
                                            {
                                                if (_so.active)
                                                {
                                                    Undo.RecordObject(_so, "Road Type Change");
                                                    _so.active = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (dialogResult == 1)
                            {
                                // remove other side objects
                                List<ERSORoadExt> roadObjects = crossingPrefab.crossingElements[i].connectedRoad.soDataExt;
                                // Remove All: every active side object on the road is recorded for
                                // undo and deactivated, whatever its origin.
                                foreach (ERSORoadExt so in roadObjects)
                                {
                                    if (so.active)
                                    {
                                        Undo.RecordObject(so, "Road Type Change");
                                        so.active = false;
                                    }
                                }
                            }
                        }
                        else if (primaryFlag)
                        {
                            // only current roadtype related and side objects are active
                            if (EditorUtility.DisplayDialog("Active Side Objects", "The selected road has side objects active related to the current road type.\n\nShould these side objects be removed?", "Yes", "No"))
                            {
                                // remove road type so automatically replaced with new side objects
                                List<ERSORoadExt> roadTypeObjects = oldRoadType.soDataExt;
                                // Same id match as the dialog above: only side objects that came
                                // from the old road type are deactivated.
                                List<ERSORoadExt> roadObjects = crossingPrefab.crossingElements[i].connectedRoad.soDataExt;
                                foreach (ERSORoadExt so in roadTypeObjects)
                                {
                                    if (so.active)
                                    {
                                        foreach (ERSORoadExt _so in roadObjects)
                                        {
                                            if (so.id == _so.id)
                                            {
                                                if (_so.active)
                                                {
                                                    Undo.RecordObject(_so, "Road Type Change");
                                                    _so.active = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (secondaryFlag)
                        {
                            // only other side objects are active
                            if (EditorUtility.DisplayDialog("Active Side Objects", "The selected road has side objects active.\n\nShould these side objects be removed?", "Yes", "No"))
                            {
                                // remove other side objects
                                List<ERSORoadExt> roadObjects = crossingPrefab.crossingElements[i].connectedRoad.soDataExt;
                                // Deactivates every active side object on the road.
                                foreach (ERSORoadExt so in roadObjects)
                                {
                                    if (so.active)
                                    {
                                        Undo.RecordObject(so, "Road Type Change");
                                        so.active = false;
                                    }
                                }
                            }
                        }

                        // The flags are reused, this time to ask whether the new road type itself
                        // carries active side objects.
                        primaryFlag = secondaryFlag = false;
                        ERRoadTypes.HasActiveSideObjects(null, crossingPrefab.siblings[i].roadType.soDataExt, ref primaryFlag, ref secondaryFlag);

                        // find new road type index
                        int newTypeIndex = 0;

                        for (int _rt = 0; _rt < crossingPrefab.baseScript.roadTypes.Count; _rt++)
                        {
                            if (crossingPrefab.baseScript.roadTypes[_rt] == crossingPrefab.siblings[i].roadType)
                            {
                                newTypeIndex = _rt;
                                break;
                            }
                        }

                        if (secondaryFlag)
                        {
                            // has side objects
                            if (EditorUtility.DisplayDialog("Active Side Objects", "The new road type has active side objects.\n\nAdd these side objects to the road?", "Yes", "No"))
                            {
                                // Only reached when the user accepts. This adds the new type's
                                // side objects to the attached road.
                                ERRoadTypes.AssignSideObjects(crossingPrefab.baseScript, newTypeIndex + 1, crossingPrefab.crossingElements[i].connectedRoad);
                            }
                        }

                        // OOCCOCQODO holds the connected road only for the duration of the
                        // UpdateRoadType call and is cleared right afterwards.
                        crossingPrefab.baseScript.OOCCOCQODO = crossingPrefab.crossingElements[i].connectedRoad;
                        OOOOQCQCCC.UpdateRoadType(crossingPrefab.baseScript, newTypeIndex + 1);
                        crossingPrefab.baseScript.OOCCOCQODO = null;
                        // Reshapes the road's markers to a copy of the new road shape, using the
                        // crossing's scale and this road's index on the crossing.
                        crossingPrefab.crossingElements[i].connectedRoad.SetMarkerShape(new List<Vector2>(crossingPrefab.siblings[i].roadType.roadShape), crossingPrefab.transform.localScale, crossingPrefab, i);
                    }
                }

                // Primary Section can be edited only when the road's type matches the crossing's
                // priorityWayType; a missing type also disables it.
                if (crossingPrefab.siblings[i].roadType == null || crossingPrefab.siblings[i].roadType.type != crossingPrefab.crossingsScript.priorityWayType) GUI.enabled = false;
                bool oldPrimarySection = crossingPrefab.siblings[i].primarySection;
                crossingPrefab.siblings[i].primarySection = EditorGUILayout.Toggle(new GUIContent(" Primary Section", "Attach other road types to this road type"), crossingPrefab.siblings[i].primarySection);
                // Switching Primary Section on marks every road that shares this road type and
                // clears it on all others. Switching it off affects only this road.
                if (crossingPrefab.siblings[i].primarySection && !oldPrimarySection)
                {
                    // primary section has changed for the road type!
                    // must set others to false
                    for (int _sib = 0; _sib < crossingPrefab.siblings.Count; _sib++)
                    {
                        if (crossingPrefab.siblings[_sib].roadType == crossingPrefab.siblings[i].roadType)
                            crossingPrefab.siblings[_sib].primarySection = true;
                        else crossingPrefab.siblings[_sib].primarySection = false;
                    }
                }

                GUI.enabled = true;

                // The radius is edited through the serialized property. A negative entry reverts
                // to the old value, and anything above the road width is capped: width 6 with 9
                // typed gives 6.
                float oldRadius = cornersMaskProp.FindPropertyRelative("radius").floatValue;
                cornersMaskProp.FindPropertyRelative("radius").floatValue = EditorGUILayout.FloatField(new GUIContent(" Corner Radius", "The corner radius"), cornersMaskProp.FindPropertyRelative("radius").floatValue);
                if (oldRadius != cornersMaskProp.FindPropertyRelative("radius").floatValue)
                {
                    if (cornersMaskProp.FindPropertyRelative("radius").floatValue < 0) cornersMaskProp.FindPropertyRelative("radius").floatValue = oldRadius;
                    else if (cornersMaskProp.FindPropertyRelative("radius").floatValue > crossingPrefab.siblings[i].roadWidth) cornersMaskProp.FindPropertyRelative("radius").floatValue = crossingPrefab.siblings[i].roadWidth;
                }
                // Corner segments are kept at 2 or more and even. Typing 5 gives 2.5 against
                // Mathf.Round(2.5) = 2, so the value is bumped to 6, while 4 stays 4.
                cornersMaskProp.FindPropertyRelative("defaultSegments").intValue = EditorGUILayout.IntField(new GUIContent(" Corner Segments", "The number of corner segments"), cornersMaskProp.FindPropertyRelative("defaultSegments").intValue);
                if (cornersMaskProp.FindPropertyRelative("defaultSegments").intValue < 2) cornersMaskProp.FindPropertyRelative("defaultSegments").intValue = 2;
                if (cornersMaskProp.FindPropertyRelative("defaultSegments").intValue * 0.5f != Mathf.Round(cornersMaskProp.FindPropertyRelative("defaultSegments").intValue * 0.5f)) cornersMaskProp.FindPropertyRelative("defaultSegments").intValue++;

                // Roads with buildPriority above 0 connect onto the main road and get
                // triangulation and curvature settings. The others, on the main road, get the edge
                // decal setting instead.
                if (crossingPrefab.siblings[i].buildPriority > 0)
                {
                    // connects to the primary roadsection
                    GUILayout.Space(20);
                    GUILayout.Label(" Connection settings with main road(s)", EditorStyles.boldLabel);
                    int oldTriangulation = crossingPrefab.siblings[i].triangulationType;
                    crossingPrefab.siblings[i].triangulationType = EditorGUILayout.Popup(" Triangulation", crossingPrefab.siblings[i].triangulationType, triangulationTypes);
                    // Any triangulation other than Stretch shows a notice and is reset to 0.
                    // GUI.changed is cleared so the reset alone does not trigger the rebuild at
                    // the end of OnGUI.
                    if (crossingPrefab.siblings[i].triangulationType != oldTriangulation)
                    {
                        EditorUtility.DisplayDialog("Flex Connector", "Currently only the 'Stretch triangulation type is active'\n\nThe other triangulation types will follow.", "Close");
                        crossingPrefab.siblings[i].triangulationType = 0;
                        GUI.changed = false;
                    }
                    // Curvature sliders are limited to 0.01 to 1, the same range the Scene view
                    // curvature handles clamp to.
                    cornersMaskProp.FindPropertyRelative("leftCornerAngle").floatValue = EditorGUILayout.Slider(new GUIContent(" Left Corner Curvature", "The curve angle on the left with the main road"), cornersMaskProp.FindPropertyRelative("leftCornerAngle").floatValue, 0.01f, 1);
                    cornersMaskProp.FindPropertyRelative("rightCornerAngle").floatValue = EditorGUILayout.Slider(new GUIContent(" Right Corner Curvature", "The curve angle on the right with the main road"), cornersMaskProp.FindPropertyRelative("rightCornerAngle").floatValue, 0.01f, 1);
                    GUILayout.Space(20);
                }
                else
                {
                    // secondary road section
                    if (crossingPrefab.siblings[i].mainConnectionDecalVecs.Count > 0)
                    {
                        GUILayout.Space(20);
                        GUILayout.Label(" Main Road Connection", EditorStyles.boldLabel);

                        int edgeDecalIndex = crossingPrefab.siblings[i].mainRoadConnectionEdgeDecal;
                        int otherDecalIndex = -1;
                        List<ERDecal> decals = new List<ERDecal>();
                        if (crossingPrefab.siblings[i].roadType != null)
                        {
                            // Only the road type's Intersection decal presets are offered; with no
                            // road type the list stays empty.
                            decals = crossingPrefab.siblings[i].roadType.decalPresets;
                            decals = ERDecal.FilterByType(decals, ERDecalType.Intersection);
                        }

                        // Builds the popup names and updates edgeDecalIndex by reference from the
                        // stored decal id. Popup index n refers to decals[n - 1], so 0 means no
                        // decal.
                        string[] decalNames = ERDecal.ODQQQDOQOD(ref decals, "Select Decal", crossingPrefab.siblings[i].mainRoadConnectionEdgeDecal, -1, ref edgeDecalIndex, ref otherDecalIndex, ERDecalType.Intersection, ERDecalPosition.Edge);
                        int oldEdgeDecalIndex = edgeDecalIndex;
                        // GUI.changed is saved and restored around the decal popup. The decal is
                        // rebuilt directly through OQDOOQCQCO, so this change does not also
                        // trigger the full crossing rebuild.
                        bool _changed = GUI.changed;
                        edgeDecalIndex = EditorGUILayout.Popup(" Edge Decal Right", edgeDecalIndex, decalNames);
                        if (oldEdgeDecalIndex != edgeDecalIndex)
                        {
                            if (edgeDecalIndex == 0)
                            {
                                // Choosing index 0 destroys any existing connection decal object
                                // and stores 0 as the decal id.
                                if (crossingPrefab.siblings[i].mainConnectionDecal != null) DestroyImmediate(crossingPrefab.siblings[i].mainConnectionDecal);
                                crossingPrefab.siblings[i].mainRoadConnectionEdgeDecal = 0;
                            }
                            else
                            {
                                // The decal's id is stored rather than its popup position, so the
                                // choice still holds if the filtered list order changes.
                                crossingPrefab.siblings[i].mainRoadConnectionEdgeDecal = decals[edgeDecalIndex - 1].id;
                                QDDDQODDQDQDQDD.OQDOOQCQCO(cScr.transform, crossingPrefab.siblings[i], i);
                            }
                        }
                        GUI.changed = _changed;
                    }
                    GUILayout.Space(10);
                }

                // A road can be removed only while nothing is attached to it. The sibling, its
                // crossing element if present, and the data passed to OQQOCOOQOD at the same index
                // are removed before the rebuild.
                if (crossingPrefab.siblings[i].road == null)
                {
                    if (GUILayout.Button("Remove Connection " + (i + 1)))
                    {
                        crossingPrefab.siblings.RemoveAt(i);
                        if (crossingPrefab.crossingElements.Count > i) crossingPrefab.crossingElements.RemoveAt(i);
                        crossingPrefab.OQQOCOOQOD(i);
                        crossingPrefab.baseScript.UpdateQueue();
                        crossingPrefab.crossingsScript.OQQOCOQOQD();
                        SceneView.lastActiveSceneView.Repaint();
                    }
                    GUILayout.Space(10);
                }
            }
            GUILayout.Space(10);

            // Same temporary header styling as the first help box, restored right after.
            EditorStyles.helpBox.fontSize = 11;
            EditorStyles.helpBox.fontStyle = FontStyle.Bold;
            EditorGUILayout.HelpBox("\n  Main Road Section \n", MessageType.None, true);
            EditorStyles.helpBox.fontSize = documentationFontSize;
            EditorStyles.helpBox.fontStyle = FontStyle.Normal;
            GUILayout.Space(10);
            EditorGUILayout.HelpBox("Other connections will be attached to the Main Road Sections", MessageType.Info, true);
            GUILayout.Space(10);
            GUILayout.Label(" Possible Main Road Combinations", EditorStyles.boldLabel);

            GUILayout.Space(5);

            // A copy sorted by angle, used to tell which roads are neighbours around the crossing
            // without reordering the siblings themselves.
            List<ERConnectionSibling> sortedSiblings = new List<ERConnectionSibling>(crossingPrefab.siblings);
            sortedSiblings.Sort((x, y) => x.angle.CompareTo(y.angle));
            primaryFlag = false;
            secondaryFlag = false;
            bool hasMainCombination = false;

            // Visits every unordered pair (i, j) of priority siblings once, offering one toggle
            // per allowed pair.
            for (int i = 0; i < crossingPrefab.crossingsScript.prioritySiblings.Count - 1; i++)
            {
                int j = i + 1;
                while (j < crossingPrefab.crossingsScript.prioritySiblings.Count)
                {
                    bool allowed = true;
                    // With four or more roads, neighbours in angle order cannot form a main road,
                    // and the first and last count as neighbours. For roads at 0, 90, 180 and 270
                    // with four priority siblings, 0 to 180 is offered, while 0 to 90 (difference
                    // 1) and 0 to 270 (indices 0 and 3) are not. With three roads every pair is
                    // offered.
                    if (sortedSiblings.Count >= 4)
                    {
                        int indexA = -1;
                        int indexB = -1;
                        for (int k = 0; k < sortedSiblings.Count; k++)
                        {
                            if (crossingPrefab.crossingsScript.prioritySiblings[i] == sortedSiblings[k]) indexA = k;
                            else if (crossingPrefab.crossingsScript.prioritySiblings[j] == sortedSiblings[k]) indexB = k;
                            if (indexA != -1 && indexB != -1) break;
                        }
                        if (indexA < indexB)
                        {
                            if (indexA == 0 && indexB == crossingPrefab.crossingsScript.prioritySiblings.Count - 1 || indexB - indexA == 1) allowed = false;
                        }
                        else
                        {
                            if (indexB == 0 && indexA == crossingPrefab.crossingsScript.prioritySiblings.Count - 1 || indexA - indexB == 1) allowed = false;
                        }
                    }

                    if (!allowed)
                    {
                        j++;
                        continue;
                    }

                    // A pair counts as marked when one of them is the primary and the other the
                    // secondary priority connection, in either direction.
                    if (crossingPrefab.crossingsScript.prioritySiblings[i].primaryPriorityConnection && crossingPrefab.crossingsScript.prioritySiblings[j].secondaryPriorityConnection ||
                        crossingPrefab.crossingsScript.prioritySiblings[j].primaryPriorityConnection && crossingPrefab.crossingsScript.prioritySiblings[i].secondaryPriorityConnection)
                    {
                        primaryFlag = true;
                        hasMainCombination = true;
                    }
                    else primaryFlag = false;

                    // The toggle starts at the pair's current state, so any difference afterwards
                    // means the user clicked it.
                    secondaryFlag = primaryFlag;

                    secondaryFlag = EditorGUILayout.Toggle(new GUIContent(" " + crossingPrefab.crossingsScript.prioritySiblings[i].name + " - " + crossingPrefab.crossingsScript.prioritySiblings[j].name, "Creates one road section between these two connections"), secondaryFlag);
                    // A click clears both flags on every priority sibling. Turning a pair on then
                    // marks i as primary and j as secondary, so at most one pair is marked at a
                    // time; turning it off leaves none marked.
                    if (primaryFlag != secondaryFlag)
                    {
                        for (int idx = 0; idx < crossingPrefab.crossingsScript.prioritySiblings.Count; idx++)
                        {
                            crossingPrefab.crossingsScript.prioritySiblings[idx].primaryPriorityConnection = false;
                            crossingPrefab.crossingsScript.prioritySiblings[idx].secondaryPriorityConnection = false;
                        }

                        if (secondaryFlag)
                        {
                            crossingPrefab.crossingsScript.prioritySiblings[i].primaryPriorityConnection = true;
                            crossingPrefab.crossingsScript.prioritySiblings[j].secondaryPriorityConnection = true;
                        }
                    }

                    j++;
                }
            }

            // Adjust Main Road Curve is editable only when some pair is marked as the main road
            // and the crossing has not disabled the option.
            if (!hasMainCombination || crossingPrefab.crossingsScript.disableAdjustMainRadiusFlag) GUI.enabled = false;
            crossingPrefab.crossingsScript.adjustMainRadiusFlag = EditorGUILayout.Toggle(new GUIContent(" Adjust Main Road Curve", "Adjusts the curve radius on the main road section to the attached road width"), crossingPrefab.crossingsScript.adjustMainRadiusFlag);
            GUI.enabled = true;


            GUILayout.Space(-20);

            // Serialized edits are applied before the rebuild so the rebuild sees the new radius,
            // segment and curvature values.
            m_SerObjPrefabs.ApplyModifiedProperties();
            if (GUI.changed)
            {
                crossingPrefab.baseScript.UpdateQueue();
                crossingPrefab.crossingsScript.OQQOCOQOQD();
            }
        }


        /// <summary>
        /// Draws a top-centred text label at a world position in the Scene view. The label style is
        /// created once on first use and then reused.
        /// </summary>
        private static void DrawLabel(string text, Vector3 pos, Color color)
        {
            Handles.BeginGUI();

            GUI.color = color;

            if (labelStyle == null)
            {
                labelStyle = new GUIStyle(GUI.skin.GetStyle("Label"));
                labelStyle.alignment = TextAnchor.UpperCenter;
            }
            Handles.Label(pos, text, labelStyle);
            Handles.EndGUI();
        }
        #endregion

        private static bool showDebugEdges = false;
        private static GUIStyle labelStyle = null;
        /// <summary>
        /// Scene view entry point for one crossing. rayStart and rayEnd form the mouse ray used to
        /// pick lane points within 0.25 units. Returns true when a mouse-down on a lane point was
        /// consumed. It also draws the radius and curvature handles, road labels and debug points.
        /// </summary>
        public static bool OnScene(ERCrossingPrefabs _scr, Vector3 rayStart, Vector3 rayEnd)
        {
            bool handled = false;
            bool overTarget = false;
            // Rebinds the shared crossing, so the LaneConnector window and later OnGUI calls act
            // on this one.
            crossingPrefab = _scr;

            if (selectedConnector != null && _scr.baseScript.aiTraffic && _scr.baseScript.displayLaneData)
            {
                Handles.BeginGUI();
                // The connector settings window appears only while a connector is selected and the
                // base script shows AI lane data.
                GUILayout.Window(0, new Rect(10f, 25f, 225f, 50f), LaneConnector, "ER Lane Connector");
                Handles.EndGUI();
            }

            bool inRange = true;
            Color handleColour = Color.white;

            // Handles fade with camera distance: none are drawn beyond 125, and between 50 and 125
            // alpha is (125 - d) / 75. For example, d = 100 gives about 0.33, and d = 50 or less
            // stays fully opaque.
            float distance = Vector3.Distance(ODQQCOQDQD.camPos, crossingPrefab.transform.position);
            if (distance > 125)
            {
                inRange = false;
            }
            else if (distance > 50)
            {
                handleColour.a = (125f - distance) / 75f;
            }

            if (!inRange || crossingPrefab.siblings.Count == 0 || crossingPrefab.crossingElements.Count == 0) return handled;

            for (int sib = 0; sib < crossingPrefab.siblings.Count; sib++)
            {
                // The first road without a type ends the whole Scene view pass, including for the
                // roads after it.
                if (crossingPrefab.siblings[sib].roadType == null) return handled;

                crossingPrefab.siblings[sib].roadType.roadShapeData.isset = true;

                float value = crossingPrefab.siblings[sib].radius;
                // Only the crossing's Y rotation is applied to the local corner direction, so tilt
                // is ignored when aiming the slider.
                Vector3 direction = Quaternion.AngleAxis(crossingPrefab.transform.eulerAngles.y, Vector3.up) * (crossingPrefab.siblings[sib].outerCorner.normalized);

                Handles.color = handleColour;

                bool canResize = true;
                // With Adjust Main Road Curve on, the two main road connections show dimmed
                // handles and their radius cannot be dragged.
                if ((crossingPrefab.siblings[sib] == crossingPrefab.crossingsScript.primaryPriorityConnection || crossingPrefab.siblings[sib] == crossingPrefab.crossingsScript.secondPriorityConnection) && crossingPrefab.crossingsScript.adjustMainRadiusFlag)
                {
                    Handles.color = new Color(1, 1, 1, 0.5f);
                    canResize = false;
                }
                else
                {
                    // The radius slider is shown only for roads without a left curvature
                    // direction. It sits at this road's corner when no main pair exists.
                    // Otherwise, for the second priority connection only, it appears at its own
                    // corner, at the primary's corner, or both, depending on the crossing's show
                    // flags.
                    if (crossingPrefab.siblings[sib].leftCurvatureDir == Vector3.zero) // Primary Connection
                    {

                        if (crossingPrefab.crossingsScript.primaryPriorityConnection == null)
                        {
                            value = Handles.ScaleSlider(value,
                            crossingPrefab.transform.TransformPoint(crossingPrefab.siblings[sib].outerCorner),
                            direction.normalized,
                            Quaternion.identity,
                            3,
                            0);
                        }
                        else
                        {
                            if (crossingPrefab.siblings[sib] == crossingPrefab.crossingsScript.secondPriorityConnection)
                            {

                                if (crossingPrefab.crossingsScript.showScaleSliderAtSecondary)
                                {
                                    value = Handles.ScaleSlider(value,
                                 crossingPrefab.transform.TransformPoint(crossingPrefab.siblings[sib].outerCorner),
                                direction.normalized,
                                Quaternion.identity,
                                3,
                                0);
                                }

                                if (crossingPrefab.crossingsScript.showScaleSliderAtPrimary)
                                {
                                    direction = Quaternion.AngleAxis(crossingPrefab.transform.eulerAngles.y, Vector3.up) * crossingPrefab.crossingsScript.primaryPriorityConnection.outerCorner.normalized;

                                    value = Handles.ScaleSlider(value,
                                crossingPrefab.transform.TransformPoint(crossingPrefab.crossingsScript.primaryPriorityConnection.outerCorner),
                                direction.normalized,
                                Quaternion.identity,
                                3,
                                0);
                                }
                            }
                        }
                    }

                    // A dragged radius is clamped to between 1 and the road width before being
                    // stored with undo. The inspector allows a lower bound of 0 instead.
                    if (value != crossingPrefab.siblings[sib].radius && canResize)
                    {
                        Undo.RecordObject(crossingPrefab, "Corner Radius Change");
                        if (value < 1f) value = 1f;
                        else if (value > crossingPrefab.siblings[sib].roadWidth) value = crossingPrefab.siblings[sib].roadWidth;
                        crossingPrefab.siblings[sib].radius = value;
                        crossingPrefab.baseScript.UpdateQueue();
                        crossingPrefab.crossingsScript.OQQOCOQOQD();
                    }
                }


                Handles.color = handleColour;



                // Roads with a left curvature direction get two sliders at their left and right
                // curvature points for the corner angles.
                if (crossingPrefab.siblings[sib].leftCurvatureDir != Vector3.zero && inRange)
                {
                    value = crossingPrefab.siblings[sib].leftCornerAngle;
                    direction = Quaternion.AngleAxis(crossingPrefab.transform.eulerAngles.y, Vector3.up) * crossingPrefab.siblings[sib].leftCurvatureDir.normalized;

                    value = Handles.ScaleSlider(value,
                                 crossingPrefab.transform.TransformPoint(crossingPrefab.siblings[sib].leftCurvatureVec),
                                direction.normalized,
                                Quaternion.identity,
                                3,
                                0);

                    if (value != crossingPrefab.siblings[sib].leftCornerAngle)
                    {
                        Undo.RecordObject(crossingPrefab, "Corner Curvature Change");
                        // Corner angles are clamped to 0.01 to 1, matching the inspector sliders,
                        // and each change is recorded for undo and rebuilt.
                        if (value > 1) value = 1f;
                        else if (value < 0.01) value = 0.01f;
                        crossingPrefab.siblings[sib].leftCornerAngle = value;
                        crossingPrefab.baseScript.UpdateQueue();
                        crossingPrefab.crossingsScript.OQQOCOQOQD();
                    }

                    value = crossingPrefab.siblings[sib].rightCornerAngle;

                    direction = Quaternion.AngleAxis(crossingPrefab.transform.eulerAngles.y, Vector3.up) * crossingPrefab.siblings[sib].rightCurvatureDir.normalized;

                    value = Handles.ScaleSlider(value,
                                 crossingPrefab.transform.TransformPoint(crossingPrefab.siblings[sib].rightCurvatureVec),
                                direction.normalized,
                                Quaternion.identity,
                                3,
                                0);

                    if (value != crossingPrefab.siblings[sib].rightCornerAngle)
                    {
                        Undo.RecordObject(crossingPrefab, "Corner Curvature Change");
                        if (value > 1) value = 1f;
                        else if (value < 0.01) value = 0.01f;
                        crossingPrefab.siblings[sib].rightCornerAngle = value;
                        crossingPrefab.baseScript.UpdateQueue();
                        crossingPrefab.crossingsScript.OQQOCOQOQD();
                    }
                }


                #region labels
                if (inRange)
                {
                    // Labels each road at its crossing element's centre point, numbered from 1 as
                    // in the inspector.
                    DrawLabel("Road " + (sib + 1), crossingPrefab.transform.TransformPoint(crossingPrefab.crossingElements[sib].centerPoint), handleColour);
                }

                Handles.color = Color.white;
                #endregion


                Vector3 closestPoint;
                float pointDistance;

                #region lanes
                // Lane editing appears only when the base script has AI traffic and lane display
                // turned on. Each road gets empty lane data the first time it is needed.
                if (crossingPrefab.baseScript.aiTraffic && crossingPrefab.baseScript.displayLaneData && inRange)
                {
                    if (crossingPrefab.siblings[sib].laneData == null)
                    {
                        crossingPrefab.siblings[sib].laneData = ERLaneData.CreateInstance();
                    }

                    ERLaneData laneData = crossingPrefab.siblings[sib].laneData;

                    Color rightLaneHandleColour = handleColour;

                    // For each lane of the road shape, first draws the existing connectors that
                    // start at that lane, then that lane's own endpoint handle.
                    for (int _i = 0; _i < crossingPrefab.siblings[sib].roadType.roadShapeData.lanes.Count; _i++)
                    {
                        for (int _j = 0; _j < laneData.connectors.Count; _j++) // existing connectors
                        {
                            if (laneData.connectors[_j].startLaneIndex == _i)
                            {
                                // The selected connector uses the selection colour and the others
                                // use the right lane colour. Both are multiplied by the distance
                                // fade alpha.
                                if (laneData.connectors[_j] == selectedConnector) rightLaneHandleColour = crossingPrefab.baseScript.laneHandleSelectedColour;
                                else rightLaneHandleColour = crossingPrefab.baseScript.rightLaneHandleColour;

                                rightLaneHandleColour.a *= handleColour.a;

                                Handles.color = rightLaneHandleColour;
                                for (int _k = 0; _k < laneData.connectors[_j].points.Length; _k++)
                                {

                                    Vector3 point = laneData.connectors[_j].points[_k];
                                    value = 0.2f;

                                    // Picking existing connector points is off while dragging. A
                                    // point within 0.25 of the mouse ray grows from 0.2 to 0.35,
                                    // and a mouse-down there selects its connector.
                                    if (!laneConnectorDrag)
                                    {
                                        closestPoint = OQDCCQOOOC.OCQOCDDQQD(rayStart, rayEnd, point);
                                        pointDistance = Vector3.Distance(closestPoint, point);
                                        if (pointDistance < 0.25f)
                                        {
                                            value = 0.35f;
                                            if (Event.current.type == EventType.MouseDown)
                                            {
                                                // Clicking while a connector on the same road and
                                                // lane is already selected clears the selection. The
                                                // match is on road and lane, not on the connector
                                                // itself.
                                                if (selectedConnector != null && selectedSiblingIndex == sib && selectedLaneIndex == _i)
                                                {
                                                    selectedSiblingIndex = -1;
                                                    selectedLaneIndex = -1;
                                                    selectedConnectorIndex = 0;
                                                    selectedConnector = null;
                                                }
                                                else
                                                {
                                                    selectedSiblingIndex = sib;
                                                    selectedLaneIndex = _i;
                                                    selectedConnectorIndex = _j;
                                                    selectedConnector = laneData.connectors[_j];
                                                    dragLaneData = laneData;
                                                }

                                                handled = true;
                                            }
                                        }
                                    }

                                    Handles.SphereCap(0, point, crossingPrefab.transform.rotation, value);

                                    // Consecutive points are joined, drawing each connector as a
                                    // polyline.
                                    if (_k < laneData.connectors[_j].points.Length - 1)
                                    {
                                        Vector3 nextPoint = laneData.connectors[_j].points[_k + 1];
                                        Handles.DrawLine(point, nextPoint);
                                    }
                                }
                            }
                        }

                        // Right lanes sit on the line from the road's centre point toward its
                        // first right rounding point, at the lane's position fraction. A position
                        // of 0.5 lands halfway.
                        if (crossingPrefab.siblings[sib].roadType.roadShapeData.lanes[_i].direction == ERLaneDirection.Right)
                        {
                            if (crossingPrefab.siblings[sib].rightRoundingPoints.Count == 0) continue;

                            Vector3 lanePoint = Vector3.Lerp(crossingPrefab.crossingElements[sib].centerPoint, crossingPrefab.siblings[sib].rightRoundingPoints[0], crossingPrefab.siblings[sib].roadType.roadShapeData.lanes[_i].position);

                            lanePoint = crossingPrefab.transform.TransformPoint(lanePoint);

                            closestPoint = OQDCCQOOOC.OCQOCDDQQD(rayStart, rayEnd, lanePoint);
                            pointDistance = Vector3.Distance(closestPoint, lanePoint);

                            // With rightHandDriving set to 1, right lanes are where drags start
                            // and left lanes are drop targets; with 0 the roles are swapped in the
                            // left-lane branch below.
                            if (crossingPrefab.baseScript.rightHandDriving == 1)
                            {
                                if (crossingPrefab.siblings[sib].rightRoundingPoints.Count == 0) return false;

                                value = 0.2f;
                                Handles.color = handleColour;
                                if (pointDistance < 0.25f)
                                {
                                    value = 0.35f;
                                    // A mouse-down on a source lane starts a drag. The road, lane,
                                    // start point and that road's lane data are recorded, and any
                                    // selection is cleared.
                                    if (Event.current.type == EventType.MouseDown && !laneConnectorDrag)
                                    {
                                        dragSiblingIndex = sib;
                                        dragLaneIndex = _i;
                                        dragStartPoint = lanePoint;
                                        laneConnectorDrag = handled = true;
                                        dragLaneData = laneData;
                                        selectedConnector = null;
                                    }
                                }

                                Handles.SphereCap(0, lanePoint, crossingPrefab.transform.rotation, value);

                                Vector3 pos = lanePoint;

                                pos = Handles.FreeMoveHandle(pos, Quaternion.identity, 0.25f, Vector3.zero, Handles.RectangleHandleCap);

                                // Source lanes skip the drop target logic below.
                                continue;
                            }
                            else
                            {
                                // A target lane under the pointer sets overTarget, which keeps a
                                // mouse-up here from cancelling the drag.
                                value = 0.2f;
                                if (pointDistance < 0.25f)
                                {
                                    overTarget = true;
                                    value = 0.35f;
                                    if (laneConnectorDrag)
                                    {
                                        if (crossingPrefab.siblings[dragSiblingIndex].laneData == null) crossingPrefab.siblings[dragSiblingIndex].laneData = ERLaneData.CreateInstance();

                                        ERLaneData startLaneData = crossingPrefab.siblings[dragSiblingIndex].laneData;
                                        bool exists = false;
                                        // Looks for a connector that already runs from the drag's
                                        // start lane to this road and lane. If one exists, nothing
                                        // is added and the drag stays active.
                                        for (int _c = 0; _c < startLaneData.connectors.Count; _c++)
                                        {
                                            if (startLaneData.connectors[_c].startLaneIndex == dragLaneIndex && startLaneData.connectors[_c].endConnectionIndex == sib && startLaneData.connectors[_c].endLaneIndex == _i)
                                            {
                                                exists = true;
                                                break;
                                            }
                                        }

                                        if (!exists)
                                        {
                                            bool stop = false;

                                            // stop is true when the drag starts on a buildPriority
                                            // 1 road. If the target road has buildPriority 1,
                                            // OOQDCOQOOQ decides instead and overrides the first
                                            // result.
                                            if (crossingPrefab.siblings[dragSiblingIndex].buildPriority == 1) stop = true;
                                            if (crossingPrefab.siblings[sib].buildPriority == 1)
                                            {
                                                stop = QDDDQODDQDQDQDD.OOQDCOQOOQ(crossingPrefab.siblings, dragSiblingIndex, sib, _i);
                                                Debug.Log("stop " + stop);
                                            }

                                            // The shared prefabScript is filled through OQOOOQQDDO
                                            // if it is empty, before OOOOQDDDDD builds the
                                            // connector.
                                            if (QDDDQODDQDQDQDD.prefabScript == null) QDDDQODDQDQDQDD.OQOOOQQDDO(crossingPrefab.crossingsScript);
                                            ERLaneConnector newConnector = QDDDQODDQDQDQDD.OOOOQDDDDD(crossingPrefab.crossingsScript, dragSiblingIndex, dragLaneIndex, sib, _i, stop);

                                            // dragLaneData was set to the start road's lane data
                                            // at mouse-down, so the new connector joins the same
                                            // list the duplicate check searched. The drag then
                                            // ends.
                                            dragLaneData.connectors.Add(newConnector);
                                            laneConnectorDrag = false;
                                        }
                                    }
                                }

                                // Drop targets are always drawn grey, enlarged while under the
                                // pointer.
                                Handles.color = Color.grey;
                                Handles.SphereCap(0, lanePoint, crossingPrefab.transform.rotation, value);
                            }
                        }
                        else
                        {
                            if (crossingPrefab.siblings[sib].leftRoundingPoints.Count > 0)
                            {
                                // The lane position is negated here, so a left lane at position
                                // -0.5 lands halfway toward the first left rounding point.
                                Vector3 lanePoint = Vector3.Lerp(crossingPrefab.crossingElements[sib].centerPoint, crossingPrefab.siblings[sib].leftRoundingPoints[0], -1f * crossingPrefab.siblings[sib].roadType.roadShapeData.lanes[_i].position);

                                lanePoint = crossingPrefab.transform.TransformPoint(lanePoint);

                                value = 0.2f;

                                closestPoint = OQDCCQOOOC.OCQOCDDQQD(rayStart, rayEnd, lanePoint);
                                pointDistance = Vector3.Distance(closestPoint, lanePoint);

                                // Left lanes are drag sources under rightHandDriving 0, mirroring
                                // the right-lane branch above.
                                if (crossingPrefab.baseScript.rightHandDriving == 0)
                                {
                                    Handles.color = handleColour;
                                    if (pointDistance < 0.25f)
                                    {
                                        value = 0.35f;
                                        if (Event.current.type == EventType.MouseDown && !laneConnectorDrag)
                                        {
                                            dragSiblingIndex = sib;
                                            dragLaneIndex = _i;
                                            dragStartPoint = lanePoint;
                                            laneConnectorDrag = handled = true;
                                            dragLaneData = laneData;
                                            selectedConnector = null;
                                        }
                                    }

                                    Handles.SphereCap(0, lanePoint, crossingPrefab.transform.rotation, value);

                                    Vector3 pos = lanePoint;

                                    pos = Handles.FreeMoveHandle(pos, Quaternion.identity, 0.25f, Vector3.zero, Handles.RectangleHandleCap);

                                    continue;
                                }
                                else
                                {
                                    value = 0.2f;


                                    // Same drop handling as for right-lane targets: duplicate
                                    // check, stop decision, connector creation, then the drag
                                    // ends.
                                    if (pointDistance < 0.25f)
                                    {
                                        overTarget = true;
                                        value = 0.35f;
                                        if (laneConnectorDrag)
                                        {
                                            if (crossingPrefab.siblings[dragSiblingIndex].laneData == null) crossingPrefab.siblings[dragSiblingIndex].laneData = ERLaneData.CreateInstance();

                                            ERLaneData startLaneData = crossingPrefab.siblings[dragSiblingIndex].laneData;
                                            bool exists = false;
                                            for (int _c = 0; _c < startLaneData.connectors.Count; _c++)
                                            {
                                                if (startLaneData.connectors[_c].startLaneIndex == dragLaneIndex && startLaneData.connectors[_c].endConnectionIndex == sib && startLaneData.connectors[_c].endLaneIndex == _i)
                                                {
                                                    exists = true;
                                                    Debug.Log("exists");
                                                    break;
                                                }
                                            }

                                            if (!exists)
                                            {
                                                bool stop = false;

                                                if (crossingPrefab.siblings[dragSiblingIndex].buildPriority == 1) stop = true;
                                                if (crossingPrefab.siblings[sib].buildPriority == 1)
                                                {
                                                    stop = QDDDQODDQDQDQDD.OOQDCOQOOQ(crossingPrefab.siblings, dragSiblingIndex, sib, _i);
                                                    Debug.Log("stop " + stop);
                                                }

                                                if (QDDDQODDQDQDQDD.prefabScript == null) QDDDQODDQDQDQDD.OQOOOQQDDO(crossingPrefab.crossingsScript);
                                                ERLaneConnector newConnector = QDDDQODDQDQDQDD.OOOOQDDDDD(crossingPrefab.crossingsScript, dragSiblingIndex, dragLaneIndex, sib, _i, stop);

                                                dragLaneData.connectors.Add(newConnector);
                                                laneConnectorDrag = false;
                                            }
                                        }
                                    }

                                    Handles.color = Color.grey;
                                    Handles.SphereCap(0, lanePoint, crossingPrefab.transform.rotation, value);
                                }
                            }
                        }

                    }

                    // While dragging, a line runs from the start point to the mouse ray's origin.
                    // A mouse-up not over a target lane cancels the drag.
                    if (laneConnectorDrag)
                    {
                        Ray mouseRay = HandleUtility.GUIPointToWorldRay(Event.current.mousePosition);
                        Vector3 mouseWorldPosition = mouseRay.GetPoint(0f);
                        Handles.DrawLine(dragStartPoint, mouseWorldPosition);

                        if (ODQQCOQDQD.mouseUpEvent && !overTarget)
                        {
                            laneConnectorDrag = false;
                        }

                    }
                }
                #endregion
            }

            if (crossingPrefab.siblings.Count == 0) return false;


            #region Debug
            // The debug toggle switches between the two point lists on the shared class. Shade
            // runs from black toward white by index: four points get 0, 0.25, 0.5 and 0.75.
            if (showDebugEdges)
            {
                for (int _e = 0; _e < QDDDQODDQDQDQDD.debugEdges.Count; _e++)
                {
                    float shade = _e * 1f / (QDDDQODDQDQDQDD.debugEdges.Count * 1f);
                    Handles.color = new Color(shade, shade, shade, 1);
                    Handles.SphereCap(0, crossingPrefab.transform.TransformPoint(QDDDQODDQDQDQDD.debugEdges[_e]), crossingPrefab.transform.rotation, 0.2f);
                }

            }
            else
            {
                for (int _v = 0; _v < QDDDQODDQDQDQDD.debugvecs.Count; _v++)
                {
                    float shade = _v * 1f / (QDDDQODDQDQDQDD.debugvecs.Count * 1f);
                    Handles.color = new Color(shade, shade, shade, 1);
                    Handles.SphereCap(0, crossingPrefab.transform.TransformPoint(QDDDQODDQDQDQDD.debugvecs[_v]), crossingPrefab.transform.rotation, 0.5f);
                }
            }
            #endregion

            return handled;
        }

        /// <summary>
        /// Draws the "ER Lane Connector" window for selectedConnector. OnScene opens it only while
        /// a connector is selected, and edits act on the shared crossingPrefab.
        /// </summary>
        private static void LaneConnector(int windowID)
        {
            // Offsets are limited to 0 to 10 and are written straight to the connector.
            selectedConnector.startOffset = EditorGUILayout.Slider(new GUIContent(" Start Offset", " The distance from the start of the connection to where the curve starts "), selectedConnector.startOffset, 0, 10);
            selectedConnector.endOffset = EditorGUILayout.Slider(new GUIContent(" End Offset", " The distance from the end of the connection to where the curve ends "), selectedConnector.endOffset, 0, 10);

            float strength = selectedConnector.strength;
            strength = EditorGUILayout.Slider(new GUIContent(" Strength", " The curve strength "), strength, 1, 3);
            // A strength change, limited to 1 to 3, is recorded for undo. The connector is then
            // passed by reference to OOQCQCODQQ along with the selected road index.
            if (strength != selectedConnector.strength)
            {
                Undo.RecordObject(crossingPrefab, "Adjust Connector curve strength");
                selectedConnector.strength = strength;
                QDDDQODDQDQDQDD.OOQCQCODQQ(crossingPrefab, ref selectedConnector, selectedSiblingIndex);
            }

            ERDirectionType laneDirection = selectedConnector.laneDirection;
            laneDirection = (ERDirectionType)EditorGUILayout.EnumPopup(new GUIContent(" Lane Direction", " The direction of this connector"), laneDirection);

            if (laneDirection != selectedConnector.laneDirection)
            {
                Undo.RecordObject(crossingPrefab, "Lane Connector change");
                selectedConnector.laneDirection = laneDirection;
            }

            float speedLimit = selectedConnector.speedLimit;

            speedLimit = EditorGUILayout.FloatField(new GUIContent(" Speed Limit", " The maximum speed for this lane "), speedLimit);
            // The speed limit cannot go below 10; smaller entries snap to 10 before the
            // comparison.
            if (speedLimit < 10) speedLimit = 10;

            if (speedLimit != selectedConnector.speedLimit)
            {
                Undo.RecordObject(crossingPrefab, "Lane Connector Speed Limit change");
                selectedConnector.speedLimit = speedLimit;
            }

            bool stop = selectedConnector.stop;
            stop = EditorGUILayout.Toggle(new GUIContent(" Stop", " Stop vehicles at the start of this connector "), stop);
            if (stop != selectedConnector.stop)
            {
                Undo.RecordObject(crossingPrefab, "Lane Connector change");
                selectedConnector.stop = stop;
            }

            // Deletion removes the entry at selectedConnectorIndex from the selected road's
            // connector list, then clears the selection so the window closes on the next Scene
            // view pass.
            if (GUILayout.Button("Delete Lane Connector"))
            {
                Undo.RecordObject(crossingPrefab, "Delete Lane Connector");
                crossingPrefab.siblings[selectedSiblingIndex].laneData.connectors.RemoveAt(selectedConnectorIndex);
                selectedConnector = null;
                SceneView.lastActiveSceneView.Repaint();
            }
        }
    }
}
