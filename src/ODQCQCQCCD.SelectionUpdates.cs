/*
 * Applies one editor change to every selected road marker, or to the chosen cross-section nodes of
 * matching markers, and deletes selected markers, removing a whole road and its unused connectors
 * once it has no markers left. Each editing method first registers the affected components with
 * Undo so the edit can be undone as one step. It then walks scr.selectedObjects, where each entry
 * pairs a road (roadScr) with a list of indices into that road's markersExt. Afterwards it calls
 * OCOODODQOQ and OCDQDDOCOO on each touched road. The marker identified by the pair
 * OCCQDDCDOD/OQQCDOODQD is left out of the bulk edits. The fly-over panel reads splinePos and
 * camHeight from OCCQDDCDOD and places the preview camera along that road.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;
using EasyRoads3Dv3;
using ER_Core_Utility = EasyRoads3Dv3.ERC;
using ER_Editor_Utility = EasyRoads3Dv3Editor.EROQODQOQQQOEditor;
using ERU = EasyRoads3Dv3.EROCDODODD;
using SplineMesh_GraphicsMode = EasyRoads3Dv3.ERModularBase.GraphicsMode;

namespace EasyRoads3Dv3Editor {
    public partial class ODQCQCQCCD : Editor {

        /// <summary>
        /// Copies one property change to every selected marker; updateType picks the property and
        /// which of v3Value, floatValue, boolValue or intValue is used, and any updateType not
        /// listed below changes nothing but still triggers the per-road updates.
        /// </summary>
        public static void UpdateSelectedObjectsOnScene(ERModularBase scr, int updateType, Vector3 v3Value, float floatValue, bool boolValue, int intValue) {
            // The undo list holds scr plus every marker of every selected road, not only the
            // selected markers, so the whole road state can be restored.
            List<UnityEngine.Object> objects = new List<UnityEngine.Object>();
            objects.Add(scr);

            foreach (SelectedObject sObj in scr.selectedObjects) {
                foreach (ERMarkerExt marker in sObj.roadScr.markersExt) {
                    objects.Add(marker);
                }
            }
            // Recording must happen before any field is written, otherwise Unity's undo captures
            // the already-changed values.
            Undo.RecordObjects(objects.ToArray(), "Road Marker Rotation");

            // With an empty selection nothing is recorded beyond the call above and no road is
            // updated.
            if (scr.selectedObjects.Count > 0) {
                for (int i = 0; i < scr.selectedObjects.Count; i++) //For Each Road
                {
                    for (int n = 0; n < scr.selectedObjects[i].markers.Count; n++) //For Marker in road
                    {
                        //Don't update the original object
                        if ((scr.selectedObjects[i].roadScr == scr.OCCQDDCDOD && scr.selectedObjects[i].markers[n] == scr.OQQCDOODQD)) continue;

                        // Position is applied as an offset rather than an absolute value, e.g. a
                        // marker at (10,0,5) with v3Value (1,0,0) moves to (11,0,5), so every
                        // selected marker shifts by the same amount.
                        if (updateType == 0) { // 0 = Position
                            scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].position = scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].position + v3Value;
                        } else if (updateType == 1) { // 1 = Direction
                            scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].rotation = floatValue;
                        } else if (updateType == 2) { // 2 = RotationCenter
                            scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].rotationCenter = floatValue;
                        } else if (updateType == 3) { // 3 = Rotation Handler Height
                            scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].rotationCenter = floatValue;
                        } else if (updateType == 4) { // 4 = Extend Collider //Obsolete
                            continue;
                        } else if (updateType == 5) { // 5 = SplineStrength
                            scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].splineStrength = floatValue;
                        } else if (updateType == 6) { // 6 = Left Indent
                            scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].leftIndent = floatValue;
                        } else if (updateType == 7) { // 7 = Left Indent Alignment
                            scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].leftIndentAlignment = intValue;
                        } else if (updateType == 8) { // 8 = Right Indent
                            scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].rightIndent = floatValue;
                        } else if (updateType == 9) { // 9 = Right Indent Alignment
                            scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].rightIndentAlignment = intValue;
                        } else if (updateType == 10) { // 10 = Left Surrounding
                            scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].leftSurrounding = floatValue;
                        } else if (updateType == 11) { // 11 = Right Surrounding
                            scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].rightSurrounding = floatValue;
                        } else if (updateType == 12) { // 12 = Follow Contours and vertical alignment
                            // After the flag is set, the marker position is passed by ref to the
                            // road's baseScript.ODOOQCQDDC and the returned value is written back;
                            // a local copy is needed because a property cannot be passed by ref.
                            scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].followTerrainContours = boolValue; //updates vertical alignment after
                            Vector3 pos = scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].position;
                            scr.selectedObjects[i].roadScr.baseScript.ODOOQCQDDC(ref pos);
                            scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].position = pos;
                        } else if (updateType == 13) { // 13 = Bridge Object //Obsolete
                            scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].bridgeObject = boolValue;
                        } else if (updateType == 14) { // 14 = Road Tunnel Object
                            scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].bridgeObject = boolValue;
                        }
                    }
                    // Runs once per road after all its markers are changed, so a road with several
                    // selected markers is updated a single time; side objects of that road are
                    // refreshed last.
                    scr.selectedObjects[i].roadScr.OCOODODQOQ(false, scr.OQQCDOODQD);
                    scr.selectedObjects[i].roadScr.OCDQDDOCOO(false, false);
                    ODQOOOQCDQ.UpdateSideObjectsInScene(scr.selectedObjects[i].roadScr.baseScript);
                }
            }
        }


        /// <summary>
        /// Moves the cross-section nodes of every selected marker by the offset shape, using
        /// OCCQDDCDOD's roadShape as the reference layout; with shiftKey held, nodes lying further
        /// out than originalShape on the same side move too.
        /// </summary>
        public void UpdateShapeNodesSelectedObjects(ERModularBase scr, Vector2 shape, Vector2 originalShape) {
            if (scr.selectedObjects.Count > 0) {
                List<UnityEngine.Object> objects = new List<UnityEngine.Object>();
                objects.Add(scr);

                foreach (SelectedObject sObj in scr.selectedObjects) {
                    foreach (ERMarkerExt marker in sObj.roadScr.markersExt) {
                        objects.Add(marker);
                    }
                }
                Undo.RecordObjects(objects.ToArray(), "Road shape changes");

                // Node index z only refers to the same node on another marker when both shapes
                // have the same node count, which is why markers with a different count are
                // skipped below.
                int shapeCount = scr.OCCQDDCDOD.roadShape.Count;
                for (int i = 0; i < scr.selectedObjects.Count; i++) //For Each Road
                {
                    for (int n = 0; n < scr.selectedObjects[i].markers.Count; n++) //For Marker in road
                    {
                        //Don't update the original object
                        if ((scr.selectedObjects[i].roadScr == scr.OCCQDDCDOD && scr.selectedObjects[i].markers[n] == scr.OQQCDOODQD)) continue;

                        // The marker is fetched once here so the node loop can change its
                        // roadShape entries in place.
                        ERMarkerExt marker = scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]];

                        //Only update when shape nodes are the same
                        if (marker.roadShape.Count != shapeCount) continue;

                        for (int z = 0; z < marker.roadShape.Count; z++) {
                            // A node moves if it is selected, or, with shiftKey, if it lies beyond
                            // originalShape.x on the same side; e.g. originalShape.x = 2 and nodes
                            // at x = 1, 3, 4 move the nodes at 3 and 4 even when unselected, while
                            // with originalShape.x = -2 only nodes below -2 follow.
                            if (ER_Editor_Utility.IsNodeSelected(z, scr.selectedMarkerNodes)) {
                                marker.roadShape[z] += shape;
                            } else if (shiftKey && originalShape.x > 0 && marker.roadShape[z].x > originalShape.x) {
                                marker.roadShape[z] += shape;
                            } else if (shiftKey && originalShape.x < 0 && marker.roadShape[z].x < originalShape.x) {
                                marker.roadShape[z] += shape;
                            }
                        }
                    }
                    // The road equal to OCCQDDCDOD is not passed to the update calls here; every
                    // other selected road is.
                    if (scr.selectedObjects[i].roadScr != scr.OCCQDDCDOD) {
                        scr.selectedObjects[i].roadScr.OCOODODQOQ(false, scr.OQQCDOODQD);
                        scr.selectedObjects[i].roadScr.OCDQDDOCOO(false, false);
                    }
                }
            }
        }

        /// <summary>
        /// Same offset and shift rules as UpdateShapeNodesSelectedObjects, but applied to the node
        /// list of the side object selected by OCCQDDCDOD.selectedSO, using
        /// scr.selectedMarkerSONodes as the node selection.
        /// </summary>
        public void UpdateSoShapeNodesSelectedObjects(ERModularBase scr, Vector2 shape, Vector2 originalShape) {
            if (scr.selectedObjects.Count > 0) {
                List<UnityEngine.Object> objects = new List<UnityEngine.Object>();
                objects.Add(scr);

                foreach (SelectedObject sObj in scr.selectedObjects) {
                    foreach (ERMarkerExt marker in sObj.roadScr.markersExt) {
                        objects.Add(marker);
                    }
                }
                Undo.RecordObjects(objects.ToArray(), "Road shape changes");


                // shapeCount is assigned here but not read by the loop below; the node loop runs
                // over each soMarker's own nodeList count.
                int shapeCount = scr.OCCQDDCDOD.roadShape.Count;
                for (int i = 0; i < scr.selectedObjects.Count; i++) //For Each Road
                {
                    for (int n = 0; n < scr.selectedObjects[i].markers.Count; n++) //For Marker in road
                    {
                        //Don't update the original object
                        if ((scr.selectedObjects[i].roadScr == scr.OCCQDDCDOD && scr.selectedObjects[i].markers[n] != scr.OQQCDOODQD)) {

                            // The condition above only accepts markers on the road OCCQDDCDOD
                            // other than marker OQQCDOODQD, so markers on other selected roads are
                            // never edited by this method.
                            ERMarkerExt marker = scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]];
                            // soData is indexed by selectedSO, so every edited marker must hold at
                            // least selectedSO + 1 side-object entries.
                            ERSOMarkerExt soMarker = scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[n]].soData[scr.OCCQDDCDOD.selectedSO];

                            // Each node uses the same test as the road-shape version: selected in
                            // selectedMarkerSONodes, or with shiftKey beyond originalShape.x on
                            // the same side.
                            for (int z = 0; z < soMarker.nodeList.Count; z++) {
                                if (ER_Editor_Utility.IsNodeSelected(z, scr.selectedMarkerSONodes)) {
                                    soMarker.nodeList[z] += shape;
                                } else if (shiftKey && originalShape.x > 0 && soMarker.nodeList[z].x > originalShape.x) {
                                    soMarker.nodeList[z] += shape;
                                } else if (shiftKey && originalShape.x < 0 && soMarker.nodeList[z].x < originalShape.x) {
                                    soMarker.nodeList[z] += shape;
                                }
                            }
                        }
                    }
                    // Only roads other than OCCQDDCDOD receive the update calls here, even though
                    // edits in this method are limited to OCCQDDCDOD.
                    if (scr.selectedObjects[i].roadScr != scr.OCCQDDCDOD) {
                        scr.selectedObjects[i].roadScr.OCOODODQOQ(false, scr.OQQCDOODQD);
                        scr.selectedObjects[i].roadScr.OCDQDDOCOO(false, false);
                    }
                }
            }
        }


        //********** Selected Objects
        public void RemoveSelectedObjects() {

            // Deletes the selected markers from each selected road; a road left with no markers is
            // hidden, its unused connectors are destroyed and the road object itself is destroyed,
            // all through Undo.
            List<UnityEngine.Object> objects = new List<UnityEngine.Object>();
            objects.Add(scr);
            foreach (SelectedObject sObj in scr.selectedObjects)
                objects.Add(sObj.roadScr);

            // The road scripts are recorded as a whole because whole markersExt entries are
            // removed, not just changed.
            Undo.RecordObjects(objects.ToArray(), "Delete Marker(s)");

            for (int i = 0; i < scr.selectedObjects.Count; i++) {
                // Side-object rotation on the road is unlocked before markers are removed.
                OOQQCDDQCC.UnlockSORotation(scr.selectedObjects[i].roadScr.soDataExt);

                // The loop removes markers from the highest index down, so indices still waiting
                // in the list keep pointing at the right entries.
                bool o = true;
                int n = 0, h = 0;
                while (o) {
                    n = 0;
                    h = 0;
                    // The highest marker index is searched with >= starting from 0, so index 0 is
                    // found too; e.g. markers [2,5,3] remove markersExt[5], then [3], then [2].
                    for (int m = 0; m < scr.selectedObjects[i].markers.Count; m++) {
                        if (scr.selectedObjects[i].markers[m] >= n) {
                            //highester number in collection
                            n = scr.selectedObjects[i].markers[m];
                            h = m;
                        }
                    }
                    // This test only fails when the road's marker list is already empty (h stays 0
                    // and Count is 0); then the whole selection is cleared and the method returns
                    // without touching any further roads.
                    if (scr.selectedObjects[i].markers.Count > h) {
                        scr.selectedObjects[i].markers.RemoveAt(h);
                        scr.selectedObjects[i].roadScr.markersExt.RemoveAt(n);
                        if (scr.selectedObjects[i].markers.Count == 0) o = false;
                    } else {
                        // The anchor pair is reset along with the selection, so nothing points at
                        // a marker that may no longer exist.
                        scr.selectedObjects.Clear();
                        scr.OCCQDDCDOD = null;
                        scr.OQQCDOODQD = -1;
                        o = false;
                        return;
                    }
                }

                //delete first marker
                if (scr.selectedObjects[i].roadScr.markersExt.Count == 1) {
                    // A road reduced to one marker that is attached to a start or end connector
                    // loses that last marker too, which sends it to the removal branch below.
                    if (scr.selectedObjects[i].roadScr.startPrefabScript != null || scr.selectedObjects[i].roadScr.endPrefabScript != null) {
                        scr.selectedObjects[i].roadScr.markersExt.RemoveAt(0);
                    }
                }

                //connect last marker to end
                if (scr.selectedObjects[i].roadScr.endPrefabScript != null) {
                    // After removal the end connector's crossing element for endConnectionSegment
                    // is pointed at the new last marker index, e.g. 4 markers left gives
                    // connectedMarker 3; this only happens when more than one marker remains.
                    if (scr.selectedObjects[i].roadScr.markersExt.Count > 1) {
                        scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[scr.selectedObjects[i].roadScr.endConnectionSegment].connectedMarker = scr.selectedObjects[i].roadScr.markersExt.Count - 1;
                    }
                }

                // bo marks a road with no markers left, which is then removed instead of updated.
                bool bo = false;
                if (scr.selectedObjects[i].roadScr.markersExt.Count > 0) {
                    // OQQCDOODQD is clamped to the new last index, e.g. 6 with 4 markers left
                    // becomes 3.
                    if (scr.OQQCDOODQD >= scr.selectedObjects[i].roadScr.markersExt.Count) {
                        scr.OQQCDOODQD = scr.selectedObjects[i].roadScr.markersExt.Count - 1;
                    }
                    // The first and last markers never keep controlType 3 after a deletion; it is
                    // set back to 0 on both ends.
                    if (scr.selectedObjects[i].roadScr.markersExt[0].controlType == 3) {
                        scr.selectedObjects[i].roadScr.markersExt[0].controlType = 0;
                    }
                    if (scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].roadScr.markersExt.Count - 1].controlType == 3) {
                        scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].roadScr.markersExt.Count - 1].controlType = 0;
                    }

                    // Roads that still have markers are updated once, then side objects are
                    // refreshed from scr.
                    scr.selectedObjects[i].roadScr.OCDQDDOCOO(false, false);
                    ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                } else {
                    bo = true;
                }

                // Renderers and colliders are disabled before the object is destroyed through
                // Undo.
                if (bo) {
                    Undo.RecordObject(scr, "Delete Object");
                    if (scr.selectedObjects[i].roadScr.gameObject.GetComponent<MeshRenderer>()) scr.selectedObjects[i].roadScr.gameObject.GetComponent<MeshRenderer>().enabled = false;
                    if (scr.selectedObjects[i].roadScr.gameObject.GetComponent<MeshCollider>()) scr.selectedObjects[i].roadScr.gameObject.GetComponent<MeshCollider>().enabled = false;
                    if (scr.selectedObjects[i].roadScr.surfaceMesh) {
                        if (scr.selectedObjects[i].roadScr.surfaceMesh.GetComponent<MeshRenderer>()) scr.selectedObjects[i].roadScr.surfaceMesh.GetComponent<MeshRenderer>().enabled = false;
                        if (scr.selectedObjects[i].roadScr.surfaceMesh.GetComponent<MeshCollider>()) scr.selectedObjects[i].roadScr.surfaceMesh.GetComponent<MeshCollider>().enabled = false;
                    }

                    //remove segment if no more connection left
                    if (scr.selectedObjects[i].roadScr.startPrefabScript) {
                        // A connector with isIConnector is destroyed only when one of its two
                        // crossing elements points at this road and the other is empty or points
                        // at this same road, so a connector still joined to another road stays.
                        if (scr.selectedObjects[i].roadScr.startPrefabScript.isIConnector) {
                            if (scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[0].connectedRoad == scr.selectedObjects[i].roadScr) {
                                if (scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[1].connectedRoad == null || scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[1].connectedRoad == scr.selectedObjects[i].roadScr) {
                                    Undo.RecordObject(scr.selectedObjects[i].roadScr.startPrefabScript, "Delete Object");
                                    Undo.DestroyObjectImmediate(scr.selectedObjects[i].roadScr.startPrefabScript.gameObject);
                                }
                            } else if (scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[1].connectedRoad == scr.selectedObjects[i].roadScr) {
                                if (scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[0].connectedRoad == null || scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[0].connectedRoad == scr.selectedObjects[i].roadScr) {
                                    Undo.RecordObject(scr.selectedObjects[i].roadScr.startPrefabScript, "Delete Object");
                                    Undo.DestroyObjectImmediate(scr.selectedObjects[i].roadScr.startPrefabScript.gameObject);
                                }
                            }
                        }
                    }
                    // The end connector gets the same test and removal as the start connector.
                    if (scr.selectedObjects[i].roadScr.endPrefabScript) {
                        if (scr.selectedObjects[i].roadScr.endPrefabScript.isIConnector) {
                            if (scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[0].connectedRoad == scr.selectedObjects[i].roadScr) {
                                if (scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[1].connectedRoad == null || scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[1].connectedRoad == scr.selectedObjects[i].roadScr) {
                                    Undo.RecordObject(scr.selectedObjects[i].roadScr.endPrefabScript, "Delete Object");
                                    Undo.DestroyObjectImmediate(scr.selectedObjects[i].roadScr.endPrefabScript.gameObject);
                                }
                            } else if (scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[1].connectedRoad == scr.selectedObjects[i].roadScr) {
                                if (scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[0].connectedRoad == null || scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[0].connectedRoad == scr.selectedObjects[i].roadScr) {
                                    Undo.RecordObject(scr.selectedObjects[i].roadScr.endPrefabScript, "Delete Object");
                                    Undo.DestroyObjectImmediate(scr.selectedObjects[i].roadScr.endPrefabScript.gameObject);
                                }
                            }
                        }
                    }

                    // Destroying through Undo lets the road, and any connector removed above, be
                    // brought back with a single undo.
                    Undo.DestroyObjectImmediate(scr.selectedObjects[i].roadScr.gameObject);

                    // The anchor pair and the selected side-object marker are reset because they
                    // referred to the destroyed road.
                    scr.OCCQDDCDOD = null;
                    scr.OQQCDOODQD = scr.selectedRoadSOMarker = -1;
                    if (i == scr.selectedObjects.Count - 1) scr.selectedObjects.Clear();

                }

            }

            // The selection is always rebuilt at the end: it is cleared, then refilled with the
            // road and marker still set as anchor, if any.
            scr.selectedObjects.Clear();

            // A null OCCQDDCDOD or an OQQCDOODQD of -1 (after a road was removed) leaves the
            // selection empty.
            if (scr.OCCQDDCDOD != null && scr.OQQCDOODQD != -1) {
                bool s = ODQOOOQCDQ.AddRoadToSelected(ref scr.selectedObjects, scr.OCCQDDCDOD, scr.OQQCDOODQD, ref joinRoadsFlag, ref alignMarkersFlag);
            }
        }

        /// <summary>
        /// Draws the fly-over foldout and, when open, sliders that move the preview camera along
        /// OCCQDDCDOD; cEvent is only read for its shift state.
        /// </summary>
        public void OCCDDDOCQQ(Event cEvent) {
            bool c = m_camFlyOver.boolValue;
            m_camFlyOver.boolValue = OOOOOQOCQQ(m_camFlyOver.boolValue, " Cam Fly Over", "http://docs.example/EasyRoads3D/v3/html/scene.html#camFlyOver");
            // Toggling the foldout while shift is held collapses the road, terrain, side-object,
            // marker side-object and marker option panels.
            if (c != m_camFlyOver.boolValue && cEvent.shift) {
                m_roadOptions.boolValue = m_roadTerrainOptions.boolValue = m_showRoadSideObjects.boolValue = m_markerSOOptions.boolValue = m_markerOptions.boolValue = false;
            }
            if (m_camFlyOver.boolValue) {
                GUILayout.Space(20);
                // A stored 0 is lifted to 0.001, the slider's lower bound, so the stored value and
                // the slider agree.
                if (scr.OCCQDDCDOD.splinePos == 0) scr.OCCQDDCDOD.splinePos = 0.001f;
                float p = scr.OCCQDDCDOD.splinePos;
                // splinePos is a fraction of the road's length, kept between 0.001 and 0.9999.
                scr.OCCQDDCDOD.splinePos = EditorGUILayout.Slider(new GUIContent("Position", "The cam position relative to the length of the road"), scr.OCCQDDCDOD.splinePos, 0.001f, 0.9999f);

                // Fly-over points are only computed for roads with at least two markers.
                if (scr.OCCQDDCDOD.markersExt.Count > 1) {
                    if (p != scr.OCCQDDCDOD.splinePos) {
                        // Distance data is built on first use, when flyOverPoints is missing or
                        // markerDistances is empty, since totalDistance below depends on it.
                        if (scr.OCCQDDCDOD.flyOverPoints == null || scr.OCCQDDCDOD.markerDistances.Count == 0) {
                            scr.OCCQDDCDOD.OOOCDQDCDD(true);
                            scr.OCCQDDCDOD.OCQQDQQQQO();
                        }
                        ERRoad road = new ERRoad(scr.OCCQDDCDOD);
                        int idm = 0;
                        // The camera point lies at splinePos × totalDistance along the road; e.g.
                        // 0.5 on a 200-unit road gives distance 100.
                        scr.OCCQDDCDOD.splinePosV3 = road.GetPosition((scr.OCCQDDCDOD.splinePos * scr.OCCQDDCDOD.totalDistance), ref idm);
                        // A second point one unit behind (distance 99 in that example) is passed
                        // to FlyOver together with the camera point and camHeight.
                        Vector3 v = road.GetPosition((scr.OCCQDDCDOD.splinePos * scr.OCCQDDCDOD.totalDistance) - 1, ref idm);
                        OQQCCOQQQO.FlyOver(scr.OCCQDDCDOD.splinePosV3, v, scr.OCCQDDCDOD.camHeight);

                    }
                    // camHeight is kept between 1 and 10, and p is reused to hold its previous
                    // value.
                    p = scr.OCCQDDCDOD.camHeight; scr.OCCQDDCDOD.camHeight = EditorGUILayout.Slider(new GUIContent("Height", "The cam height above the road"), scr.OCCQDDCDOD.camHeight, 1, 10);
                    // A height change recomputes both points the same way, so the camera stays
                    // over the current splinePos.
                    if (p != scr.OCCQDDCDOD.camHeight) {
                        if (scr.OCCQDDCDOD.flyOverPoints == null || scr.OCCQDDCDOD.markerDistances.Count == 0) {
                            scr.OCCQDDCDOD.OOOCDQDCDD(true);
                            scr.OCCQDDCDOD.OCQQDQQQQO();
                        }
                        ERRoad road = new ERRoad(scr.OCCQDDCDOD);
                        int idm = 0;
                        scr.OCCQDDCDOD.splinePosV3 = road.GetPosition((scr.OCCQDDCDOD.splinePos * scr.OCCQDDCDOD.totalDistance), ref idm);
                        Vector3 v = road.GetPosition((scr.OCCQDDCDOD.splinePos * scr.OCCQDDCDOD.totalDistance) - 1, ref idm);
                        OQQCCOQQQO.FlyOver(scr.OCCQDDCDOD.splinePosV3, v, scr.OCCQDDCDOD.camHeight);
                    }
                }
            }
        }
    }
}
