/*
 * Draws and edits road markers in the scene view from one static routine that runs once per GUI
 * event. It reads camera and ray state (camPos, rayStart, rayEnd) and the roadScripts list built
 * by the inspector. The first pass draws marker, exit-road and critical-point spheres for nearby
 * roads, sized and faded by camera distance. When ODQODCQODO is false it finds the marker nearest
 * the mouse ray; when true it finds free end markers of other roads as connect targets. The second
 * pass picks the active marker and shows the handle chosen by handleSelection, or extends the road
 * with shift. It detaches ends dragged away from connectors, then applies the move to every
 * selected marker with undo. Results are left in static fields such as tempRoad, sectionSelection,
 * rMarkerPos, colorType and hotControlFlag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEditor;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor {
    public partial class ODQQCOQDQD : UnityEditor.Editor {

        /// <summary>
        /// hitPos is only written when a moved marker snaps to terrain. eScr is only used to rebind
        /// the serialized road when an exit road is picked. Once lk is set, every later call
        /// returns here at once.
        /// </summary>
        public static void ODCCODQDCD (ref Vector3 hitPos, bool ODQODCQODO, Event cEvent, ERModularBase scr, ODQQCOQDQD eScr) {
            if (lk) return;
            Vector3 oldPosition = Vector3.zero;
            // minDis starts far above any real distance, so the first qualifying marker always
            // replaces it. snapDis defaults to 5 until a nearest marker recomputes it.
            float minDis = 100000f;
            float snapDis = 5f;
            float xzDis = 100000f;
            Handles.color = new Vector4(0.35f, 0.5f, 0.9f, 0.9f);
            int markerIndex = -1;
            ERModularRoad selectedRoad = null;
            Vector3 hitPosition = Vector3.zero;
            Vector3 hitPositionUp = Vector3.zero;

            float markerChangeSize;
            float scaleDis;
            Vector3 xzPoint;
            // Example: with markerDistance 200, fading starts at 150 and spans 50 units. Alpha is
            // 0.9 up to 150, 0.45 at 175 and 0 at 200.
            float fadeDis = scr.markerDistance * 0.75f;
            float fadeRange = scr.markerDistance * 0.25f;
            float alpha = 0f;

            //draw markers and roads
            for (int t = 0; t < roadScripts.Count; t++) {
                if (roadScripts[t] != null) {
                    // Only roads whose bounds contain the camera position are drawn or searched.
                    // Their exit roads and critical points are skipped too.
                    if (roadScripts[t].bounds.Contains(camPos)) {
                        // With onlyShowSelectedRoad on and a road selected, every other road is
                        // skipped.
                        if (scr.onlyShowSelectedRoad && roadScripts[t] != scr.selectedObject && scr.selectedObject != null) {
                            continue;
                        }
                        Color roadColor = new Vector4(0.35f, 0.5f, 0.9f, 0.9f);
                        Handles.color = new Vector4(0.35f, 0.5f, 0.9f, 0.9f);
                        for (int e = 0; e < roadScripts[t].markersExt.Count; e++) {
                            xzDis = 100000f;
                            if (roadScripts[t].markersExt[e] != null) {
                                // xzDis is the distance from the marker to the point OCQOCDDQQD
                                // returns for the mouse ray and the marker. A null marker takes
                                // the else branch.
                                xzPoint = OQDCCQOOOC.OCQOCDDQQD(rayStart, rayEnd, roadScripts[t].markersExt[e].position);
                                xzDis = Vector3.Distance(xzPoint, roadScripts[t].markersExt[e].position);
                            } else {
                                // A null marker sets lk, which stops this method on every later
                                // call, and shows an error dialog. Choosing "Report" opens a
                                // support web page.
                                lk = true;
                                bool bError = EditorUtility.DisplayDialog("EasyRoads3Dv3 Error", "Empty markers found - do NOT save the scene, " +
                                    "close it and try reopening it. Please report with details of the processes prior to this error message", "Report", "Close");
                                if (bError) {
                                    Application.OpenURL("http://www.roadsupport.example/contact1.php");
                                }
                                return;
                            }
                            // Markers are drawn only within markerDistance of that ray point, and
                            // only while no exit road is selected.
                            if (xzDis < scr.markerDistance && scr.selectedExitRoad == -1) {
                                markerChangeSize = Vector3.Distance(camPos, roadScripts[t].markersExt[e].position);
                                // Beyond 30 units the distance is capped at markerDistance and
                                // scaled as 0.85 + 1.1·d/markerDistance. Example: d = 100 with
                                // markerDistance 200 gives 1.4, and alpha follows the fade band.
                                // Within 30 units the scale is 0.15 + 0.865·d/30, so d = 15 gives
                                // 0.5825 at full alpha.
                                if (markerChangeSize > 30f) {
                                    if (markerChangeSize > scr.markerDistance) {
                                        markerChangeSize = scr.markerDistance;
                                    }
                                    if (markerChangeSize >= fadeDis) alpha = 0.9f * (1 - (markerChangeSize - fadeDis) / fadeRange);
                                    else alpha = 0.9f;
                                    scaleDis = 0.85f + 1.1f * (markerChangeSize / scr.markerDistance);
                                    Handles.color = new Vector4(0.35f, 0.5f, 0.9f, alpha); ;
                                } else {
                                    scaleDis = 0.15f + 0.865f * (markerChangeSize / 30f);
                                    Handles.color = new Vector4(0.35f, 0.5f, 0.9f, 0.9f);
                                }
                                Handles.SphereHandleCap(0, roadScripts[t].markersExt[e].position, roadScripts[t].transform.rotation, scaleDis * scr.markerScale, EventType.Repaint);


                                //only if no road section is selected
                                if (minDis > xzDis && !ODQODCQODO) {
                                    xzPoint = OQDCCQOOOC.OCQOCDDQQD(rayStart, rayEnd, roadScripts[t].markersExt[e].position);
                                    xzDis = Vector3.Distance(xzPoint, roadScripts[t].markersExt[e].position);
                                    minDis = xzDis;

                                    if (markerChangeSize > scr.markerDistance) snapDis = 5f;
                                    else snapDis = 0.25f + 4.75f * (markerChangeSize / scr.markerDistance);

                                    markerIndex = e;
                                    selectedRoad = roadScripts[t];
                                    hitPosition = roadScripts[t].markersExt[e].position;
                                } else if (minDis > xzDis && ODQODCQODO && scr.selectedObject != null && !scr.selectedObject.isSideObject) {
                                    //check marker distance to nodes of selected node
                                    if (scr.sectionSelection == 0 || scr.sectionSelection == scr.selectedObject.markersExt.Count - 1) {
                                        if (e == 0 || e == roadScripts[t].markersExt.Count - 1) {
                                            if (!(roadScripts[t] == scr.selectedObject && e == scr.sectionSelection) && !roadScripts[t].isSideObject && !roadScripts[t].closedTrack && ((e == 0 && roadScripts[t].startPrefabScript == null) || (e != 0 && roadScripts[t].endPrefabScript == null))) {
                                                xzPoint = OQDCCQOOOC.OCQOCDDQQD(rayStart, rayEnd, roadScripts[t].markersExt[e].position);
                                                xzDis = Vector3.Distance(xzPoint, roadScripts[t].markersExt[e].position);
                                                minDis = xzDis;

                                                if (markerChangeSize > scr.markerDistance) snapDis = 5f;
                                                else snapDis = 0.25f + 4.75f * (markerChangeSize / scr.markerDistance);

                                                connectRoadScript = roadScripts[t];
                                                connectMarkerIndex = e;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        //exit roads
                        if (roadScripts[t].exitRoads.Count > 0) {
                            for (int k = 0; k < roadScripts[t].exitRoads.Count; k++) {
                                // Destroyed exit roads are removed in place. Stepping k back
                                // re-checks the element that moved into the freed slot.
                                if (roadScripts[t].exitRoads[k] == null) {
                                    roadScripts[t].exitRoads.RemoveAt(k);
                                    k--;
                                    Debug.Log("exit road is null");
                                    continue;
                                }
                                // Exit roads use the same distance, size and fade rules as
                                // markers.
                                Vector3 exitPos = roadScripts[t].exitRoads[k].OOOQDDOQQC;
                                xzPoint = OQDCCQOOOC.OCQOCDDQQD(rayStart, rayEnd, exitPos);
                                xzDis = Vector3.Distance(xzPoint, exitPos);
                                if (xzDis < scr.markerDistance) {
                                    markerChangeSize = Vector3.Distance(camPos, exitPos);
                                    if (markerChangeSize > 30f) {
                                        if (markerChangeSize > scr.markerDistance) {
                                            markerChangeSize = scr.markerDistance;
                                        }
                                        if (markerChangeSize >= fadeDis) alpha = 0.9f * (1 - (markerChangeSize - fadeDis) / fadeRange);
                                        else alpha = 0.9f;
                                        scaleDis = 0.85f + 1.1f * (markerChangeSize / scr.markerDistance);
                                        Handles.color = new Vector4(0.35f, 0.5f, 0.9f, alpha);
                                    } else {
                                        scaleDis = 0.15f + 0.865f * (markerChangeSize / 30f);
                                        Handles.color = new Vector4(0.35f, 0.5f, 0.9f, 0.9f);
                                    }

                                    // Within 1 unit of the ray point the exit is highlighted. An
                                    // automatic double-click selects its road and this exit. It
                                    // forces the section index to at least 0, rebinds the
                                    // serialized road with marker -1 and switches to the first
                                    // toolbar tab.
                                    if (xzDis < 1f) {
                                        Handles.color = new Vector4(0.55f, 0.7f, 0.85f, 0.9f);
                                        if (lButtonDoubleClickAuto) {
                                            scr.selectedExitRoad = k;
                                            scr.selectedObject = tempRoad = roadScripts[t];
                                            if (scr.sectionSelection == -1) sectionSelection = scr.sectionSelection = 0;
                                            eScr.SetSerializedRoad(scr.selectedObject, -1);
                                            scr.toolbarInt = 0;
                                        }
                                    }
                                    if (scr.selectedExitRoad == k && scr.selectedObject == roadScripts[t]) {
                                        Handles.color = Color.yellow;
                                        // The drag handle only appears while the camera is less
                                        // than 80 units from the exit.
                                        if (markerChangeSize < 80f) {
                                            // Control IDs are taken before and after the handle. A
                                            // hotControl between them means this handle owns the
                                            // current drag. The event turning Used during this
                                            // call counts as the release.
                                            int ucId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                                            bool isMouseDown = Event.current.type == EventType.Used;
                                            Vector3 handlePosition = exitPos;
                                            handlePosition = Handles.FreeMoveHandle(handlePosition, Quaternion.identity, markerChangeSize, Vector3.zero, Handles.RectangleHandleCap);
                                            int controlId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                                            bool mouseUp = !isMouseDown && Event.current.type == EventType.Used;
                                            if ((ucId < GUIUtility.hotControl && GUIUtility.hotControl < controlId) || mouseUp) {
                                                if (handlePosition != exitPos) {
                                                    // Old and new positions are both projected onto the
                                                    // segment from the exit's marker to the next marker.
                                                    // The offset changes by the difference in distance
                                                    // divided by that marker's totalDistance. Example: 4
                                                    // → 6 units with totalDistance 20 adds 0.1.
                                                    handlePosition = OQDCCQOOOC.OCQOCDDQQD(roadScripts[t].markersExt[roadScripts[t].exitRoads[k].markerIndex].position, roadScripts[t].markersExt[roadScripts[t].exitRoads[k].markerIndex + 1].position, handlePosition);
                                                    Vector3 oldProjectedExitPos = OQDCCQOOOC.OCQOCDDQQD(roadScripts[t].markersExt[roadScripts[t].exitRoads[k].markerIndex].position, roadScripts[t].markersExt[roadScripts[t].exitRoads[k].markerIndex + 1].position, exitPos);
                                                    float distNewPos = Vector3.Distance(handlePosition, roadScripts[t].markersExt[roadScripts[t].exitRoads[k].markerIndex].position);
                                                    float distOldPos = Vector3.Distance(oldProjectedExitPos, roadScripts[t].markersExt[roadScripts[t].exitRoads[k].markerIndex].position);
                                                    Undo.RecordObject(roadScripts[t].exitRoads[k], "Motorway Exit Position");
                                                    float offsetChange = (distNewPos - distOldPos) / roadScripts[t].markersExt[roadScripts[t].exitRoads[k].markerIndex].totalDistance;
                                                    roadScripts[t].exitRoads[k].offset += offsetChange;
                                                    scr.UpdateQueue();
                                                    roadScripts[t].OOCDQDQQDO(false, false);
                                                    SOBaseClass.UpdateSideObjectsInScene(scr);
                                                }
                                            }
                                        }
                                    }
                                    Handles.SphereHandleCap(0, exitPos, roadScripts[t].transform.rotation, scaleDis * scr.markerScale, EventType.Repaint);
                                }
                            }
                        }

                        //draw critical points
                        if (scr.displayCriticalPoints) {
                            Handles.color = Color.red;
                            for (int s = 0; s < roadScripts[t].vecsBelowTerrain.Count; s++) {
                                markerChangeSize = Vector3.Distance(camPos, roadScripts[t].vecsBelowTerrain[s]);
                                if (markerChangeSize > 30f) {
                                    scaleDis = 0.1f + 1f * (markerChangeSize / 230f);
                                } else {
                                    scaleDis = 0.0f + 0.3f * (markerChangeSize / 30f);
                                }
                                Handles.SphereHandleCap(0, roadScripts[t].vecsBelowTerrain[s], roadScripts[t].transform.rotation, scaleDis, EventType.Repaint);
                            }

                        }
                    }
                }
            }
            // roadMarkerWithinRange is only updated when the nearest marker lies within its snap
            // radius. Otherwise it keeps its previous value.
            if (minDis < snapDis) {
                roadMarkerWithinRange = markerIndex;
            }

            //prepare detach
            Vector3 oldIPosition = Vector3.zero;
            // The selected index is clamped to the last marker, and that marker's position becomes
            // oldIPosition. It stays zero when nothing is selected, and the handle code below
            // requires it to be non-zero.
            if (scr.selectedObject != null && scr.sectionSelection >= 0) {
                if (scr.selectedObject.markersExt.Count > 0) {
                    if (scr.sectionSelection >= scr.selectedObject.markersExt.Count) {
                        scr.sectionSelection = scr.selectedObject.markersExt.Count - 1;
                    }
                    oldIPosition = scr.selectedObject.markersExt[scr.sectionSelection].position;
                }
            }

            //prepare attach and maybe drag and drop road marker
            sectionSelection = -1;
            bool connectMarker = false;
            // A connect target is shown within three times the snap radius. colorType 3 marks the
            // selected road itself and 1 the same non-rail road type, both light blue. 2 marks any
            // other road, drawn orange at 1.5 times the usual size.
            if (connectRoadScript != null && !connectRoadScript.isSideObject) {
                if (minDis < 3 * snapDis) {
                    colorType = 0;
                    if (connectRoadScript == scr.selectedObject) {
                        colorType = 3;
                        Handles.color = new Vector4(0.55f, 0.7f, 0.85f, 0.9f);
                    } else if (connectRoadScript.roadType == scr.selectedObject.roadType && connectRoadScript.roadType != ERRoadType.RailRoad) {
                        colorType = 1;
                        Handles.color = new Vector4(0.55f, 0.7f, 0.85f, 0.9f);
                    } else {
                        colorType = 2;
                        Handles.color = new Vector4(1f, 0.665f, 0f, 0.9f);
                    }
                    // Sizing here uses rMarkerPos as left by an earlier call. Beyond 30 units it
                    // is 1 + 1.1·d/markerDistance, otherwise 0.3 + 0.865·d/30.
                    markerChangeSize = Vector3.Distance(camPos, rMarkerPos);
                    if (markerChangeSize > 30f) {
                        markerChangeSize = 1f + 1.1f * (markerChangeSize / scr.markerDistance);
                    } else {
                        markerChangeSize = 0.3f + 0.865f * (markerChangeSize / 30f);
                    }
                    Handles.SphereHandleCap(0, connectRoadScript.markersExt[connectMarkerIndex].position, connectRoadScript.transform.rotation, markerChangeSize * scr.markerScale * 1.5f, EventType.Repaint);
                }
            } else if (selectedRoad != null && minDis < snapDis) {
                //if road marker found
                if (selectedRoad.markersExt.Count > 0) {
                    //capture road marker
                    tempRoad = selectedRoad;
                    sectionSelection = markerIndex;
                    rMarkerPos = tempRoad.markersExt[sectionSelection].position;

                    connectMarker = true;
                }
                //if selected road marker exists
            } else if (scr.selectedObject != null && scr.sectionSelection != -1) {
                if (scr.selectedObject.markersExt.Count > 0) {
                    //capture selected road marker
                    tempRoad = scr.selectedObject;
                    sectionSelection = scr.sectionSelection;
                    rMarkerPos = tempRoad.markersExt[sectionSelection].position;
                }
            } else {
                tempRoad = null;
                sectionSelection = -1;
            }

            //move marker
            bool detachA = false;
            bool detachB = false;

            if (tempRoad != null && tempRoad.markersExt.Count > 0) {

                Handles.color = new Vector4(0.55f, 0.7f, 0.85f, 0.9f);
                markerChangeSize = Vector3.Distance(camPos, rMarkerPos);
                if (markerChangeSize > 30f) {
                    markerChangeSize = 1f + 1.1f * (markerChangeSize / scr.markerDistance);
                } else {
                    markerChangeSize = 0.3f + 0.865f * (markerChangeSize / 30f);
                }

                // The active marker sphere is only drawn when ODQODCQODO is false.
                if (tempRoad != null && !ODQODCQODO) {
                    Handles.SphereHandleCap(0, tempRoad.markersExt[sectionSelection].position, tempRoad.transform.rotation, markerChangeSize * scr.markerScale, EventType.Repaint);
                }

                Handles.color = Color.yellow;

                oldPosition = rMarkerPos;
                // Handles appear only when all of these hold: no ICA editor, a selected marker, no
                // side-object marker or node selection, terrain not yet applied, and an unlocked
                // road. rMarkerPos is reset to the selected marker, so handles always move the
                // selected marker, not the hovered one.
                if (scr.selectedICAEditor == null && oldIPosition != Vector3.zero && scr.selectedRoadSOMarker == -1 && !scr.terrainDone && scr.selectedMarkerNode == -1 && scr.selectedMarkerSONode == -1 && !tempRoad.locked) {
                    rMarkerPos = oldIPosition;
                    // Free-move mode. hotControlFlag is true while this handle owns the drag or
                    // was just released.
                    if (scr.handleSelection == 1 && scr.positionHandleSelection == 0) { //show handles for road markers
                        int ucId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                        bool isMouseDown = Event.current.type == EventType.Used;
                        rMarkerPos = Handles.FreeMoveHandle(rMarkerPos, Quaternion.identity, markerChangeSize, Vector3.zero, Handles.RectangleHandleCap);
                        int controlId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                        bool mouseUp = !isMouseDown && Event.current.type == EventType.Used;
                        if ((ucId < GUIUtility.hotControl && GUIUtility.hotControl < controlId) || mouseUp) {
                            hotControlFlag = true;
                        } else {
                            hotControlFlag = false;
                        }
                    } else if (scr.handleSelection == 1 && scr.positionHandleSelection == 1) {
                        // Position-handle mode. Its orientation is only recomputed when
                        // markerChange is set, which a mouse-up does. It follows the marker's
                        // direction, or direction1 with markerDirXZ, and is reversed for a last
                        // marker attached to an end prefab. Between updates the static
                        // positionHandleQuat keeps it.
                        if (mouseUpEvent) markerChange = true;
                        if (sectionSelection == -1) {
                            sectionSelection = scr.sectionSelection;
                        }
                        if (markerChange) {
                            Vector3 dir0 = tempRoad.markersExt[sectionSelection].direction;
                            if (scr.markerDirXZ) dir0 = tempRoad.markersExt[sectionSelection].direction1;
                            if (sectionSelection == tempRoad.markersExt.Count - 1 && tempRoad.endPrefabScript != null) {
                                dir0 *= -1f;
                            }
                            Vector3 eulers = MathUtils.GetEulerAngles(dir0);
                            positionHandleQuat = Quaternion.identity;
                            positionHandleQuat.eulerAngles = eulers;
                            Quaternion posHandleEulers = positionHandleQuat;
                        }
                        int ucId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                        bool isMouseDown = Event.current.type == EventType.Used;
                        rMarkerPos = Handles.PositionHandle(rMarkerPos, positionHandleQuat);
                        int controlId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                        bool mouseUp = !isMouseDown && Event.current.type == EventType.Used;
                        if ((ucId < GUIUtility.hotControl && GUIUtility.hotControl < controlId) || mouseUp) {
                            hotControlFlag = true;
                        } else {
                            hotControlFlag = false;
                        }
                    } else if (scr.handleSelection == 2) {
                        if (sectionSelection == -1) {
                            sectionSelection = scr.sectionSelection;
                        }
                        // Pitch and yaw come from the marker direction and roll from the negated
                        // rotation. A changed roll is mapped to −180..180 (350 → −10), clamped to
                        // ±30 when terrainDeformation is on, and stored negated, so −10 becomes
                        // rotation 10.
                        Vector3 eulers = MathUtils.GetEulerAngles(tempRoad.markersExt[sectionSelection].direction);
                        eulers.z = -tempRoad.markersExt[sectionSelection].rotation;
                        Quaternion quat = Quaternion.identity; quat.eulerAngles = eulers;
                        Quaternion rotO = quat;

                        int ucId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                        bool isMouseDown = Event.current.type == EventType.Used;
                        quat = Handles.RotationHandle(quat, rMarkerPos);
                        int controlId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                        bool mouseUp = !isMouseDown && Event.current.type == EventType.Used;
                        if ((ucId < GUIUtility.hotControl && GUIUtility.hotControl < controlId) || mouseUp) {
                            hotControlFlag = true;
                        } else {
                            hotControlFlag = false;
                        }

                        if (rotO != quat) {
                            Vector3 newEulers = quat.eulerAngles;
                            //angle 0...360
                            if (newEulers.z > 180) newEulers.z -= 360;
                            if (newEulers.z > 30f && tempRoad.terrainDeformation) newEulers.z = 30;
                            else if (newEulers.z < -30f && tempRoad.terrainDeformation) newEulers.z = -30;
                            Undo.RecordObject(tempRoad.markersExt[sectionSelection], "Road Marker Rotation");
                            tempRoad.markersExt[sectionSelection].rotation = newEulers.z * -1;
                            UpdateSelectedObjectsOnScene(scr, 1, Vector3.zero, tempRoad.markersExt[sectionSelection].rotation, false, 0);
                        }

                       
                    } else if (scr.handleSelection == 3) {
                        // For Building side objects on the selected marker, two scale sliders
                        // appear. One points across the road, (z, 0, −x) of the direction, and one
                        // points up. A slider change d scales the x or y of every shape node by 1
                        // + d. Example: 1 → 1.5 turns node (2, 3) into (3, 3). If both change,
                        // only x is applied.
                        if (scr.handleSelection == 3 && scr.selectedObject != null && scr.sectionSelection != -1 && scr.sectionSelection < scr.selectedObject.markersExt.Count) {
                            List<ERSOMarkerExt> attachments = new List<ERSOMarkerExt>();
                            for (int i = 0; i < scr.selectedObject.markersExt[scr.sectionSelection].soData.Count; i++) {
                                if (scr.selectedObject.markersExt[scr.sectionSelection].soData[i].sideObject.objectType == SideObjectType.Building)
                                    attachments.Add(scr.selectedObject.markersExt[scr.sectionSelection].soData[i]);
                            }
                            if (attachments.Count > 0) {
                                Vector3 dir0 = scr.selectedObject.markersExt[scr.sectionSelection].direction;
                                dir0 = new Vector3(dir0.z, 0, -dir0.x);
                                Vector3 eulers = MathUtils.GetEulerAngles(dir0);
                                positionHandleQuat = Quaternion.identity;
                                positionHandleQuat.eulerAngles = eulers;
                                Quaternion posHandleEulers = positionHandleQuat;

                                int ucId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                                bool isMouseDown = Event.current.type == EventType.Used;
                                float oldFX = scalerFloatX;
                                float oldFY = scalerFloatY;
                                float handleSize = HandleUtility.GetHandleSize(scr.selectedObject.markersExt[scr.sectionSelection].position) * 1f;
                                float snap = 0.5f;
                                Handles.color = Color.white;
                                scalerFloatX = Handles.ScaleSlider(scalerFloatX, scr.selectedObject.markersExt[scr.sectionSelection].position, dir0, positionHandleQuat, handleSize, snap);
                                scalerFloatY = Handles.ScaleSlider(scalerFloatY, scr.selectedObject.markersExt[scr.sectionSelection].position, Vector3.up, positionHandleQuat, handleSize, snap);

                                if (oldFX != scalerFloatX || oldFY != scalerFloatY) {
                                    //adjust for x axes
                                    if (oldFX != scalerFloatX) {
                                        float cf = 1 + (scalerFloatX - oldFX);
                                        foreach (var at in attachments) {
                                            Undo.RecordObject(at, "Scale Shape");
                                            for (int i = 0; i < at.nodeList.Count; i++) {
                                                Vector2 v = at.nodeList[i];
                                                v.x *= cf;
                                                at.nodeList[i] = v;
                                            }
                                        }
                                        //adjust for y axes
                                    } else {
                                        float cf = 1 + (scalerFloatY - oldFY);
                                        foreach (var at in attachments) {
                                            Undo.RecordObject(at, "Scale Shape");
                                            for (int i = 0; i < at.nodeList.Count; i++) {
                                                Vector2 v = at.nodeList[i];
                                                v.y *= cf;
                                                at.nodeList[i] = v;
                                            }

                                        }
                                    }
                                    scr.selectedObject.OOCDQDQQDO(false, false);
                                    SOBaseClass.UpdateSideObjectsInScene(scr);
                                }

                            }
                        }
                    }
                    // A moved marker on a snapToTerrain road is passed to OOOQOCQDCQ by ref before
                    // it is applied.
                    if (rMarkerPos != oldIPosition && tempRoad.snapToTerrain) {
                        scr.OOOQOCQDCQ(ref rMarkerPos);
                    }
                }

                // Shift plus left shift on a moved end marker of an open road adds a marker
                // instead of moving one. It extends the end when the road has one marker or none
                // or the selected index is above 0, and the start otherwise. It returns at once,
                // skipping detach and move.
                if (rMarkerPos != oldIPosition && shiftKey && lShiftPressed) {
                    if (!tempRoad.closedTrack && (sectionSelection == 0 || tempRoad.markersExt.Count - 1 == sectionSelection)) {
                        Undo.RecordObject(scr, "Add Marker");
                        Undo.RegisterCompleteObjectUndo(tempRoad, "Add Marker");
                        if (tempRoad.markersExt.Count <= 1 || scr.sectionSelection > 0) {
                            scr.sectionSelection = tempRoad.OQDDODDDDQ(rMarkerPos, sectionSelection);
                        } else {
                            scr.sectionSelection = tempRoad.HandleAddMarkerAtStart(rMarkerPos, sectionSelection);
                        }
                        shiftKey = false;
                        lShiftPressed = false;
                        return;
                    }
                }

                //checking for detaching marker points
                if (scr.selectedObject != null && ODQODCQODO) {
                    //if first marker clicked
                    if (scr.sectionSelection == 0 && scr.selectedObject.startPrefabScript != null && scr.selectedObject.startConnectionSegment != -1) {
                        Profile prof = scr.selectedObject.startPrefabScript.crossingElements[scr.selectedObject.startConnectionSegment];
                        Vector3 profilePosition = scr.selectedObject.startPrefabScript.transform.TransformPoint(prof.centerPoint);
                        xzDis = Vector3.Distance(rMarkerPos, profilePosition);
                        if (xzDis > 5f) {
                            //detach the marker completely
                            Undo.RecordObject(scr.selectedObject, "Disconnect Road");
                            GameObject crossingConnectorGameObject = scr.selectedObject.startPrefabScript.gameObject;
                            scr.selectedObject.startPrefabScript.OOOOOCODDQ(scr.selectedObject.startConnectionSegment, 0f);
                            //for EasyRoads3D 'I' only
                            if (scr.selectedObject.startPrefabScript.isIConnector) {
                                xzDis = Vector3.Distance(rMarkerPos, profilePosition);
                                scr.selectedObject.startPrefabScript.OCDQQCCQOQ(scr.selectedObject.startConnectionSegment, 0);  //to zero so that the profile can be detected for FlexConnectors
                            } else {
                                //for EasyRoads3D 'Crossings' and 'Flex'
                                ERCrossings crossingConnector = null;
                                if (crossingConnectorGameObject.GetComponent<ERCrossings>()) {
                                    crossingConnector = crossingConnectorGameObject.GetComponent<ERCrossings>();
                                    if (scr.selectedObject.startPrefabScript.isFlexConnector) {
                                        if (scr.selectedObject.startPrefabScript.siblings[scr.selectedObject.startConnectionSegment] != crossingConnector.primaryPriorityConnection
                                            && scr.selectedObject.startPrefabScript.siblings[scr.selectedObject.startConnectionSegment] != crossingConnector.secondPriorityConnection) {
                                            Undo.RecordObject(crossingConnector, "Disconnect Road");
                                            //a dynamic segment connected to another dynamic segment
                                            scr.selectedObject.startPrefabScript.siblings.RemoveAt(scr.selectedObject.startConnectionSegment);
                                            scr.selectedObject.startPrefabScript.crossingElements.RemoveAt(scr.selectedObject.startConnectionSegment);
                                            scr.selectedObject.startPrefabScript.sidewalkControlElements.RemoveAt(scr.selectedObject.startConnectionSegment);
                                            scr.selectedObject.startPrefabScript.OQQOCOOQOD(scr.selectedObject.startConnectionSegment);
                                            scr.selectedObject.startConnectionSegment = 0;
                                            scr.selectedObject.startPrefabScript = null;
                                        }
                                    }
                                }
                                // The road's start link and the profile's back-link are cleared,
                                // with connectedMarker −1 meaning none. A flex connector is then
                                // rebuilt after UpdateQueue, and a T-crossing with straight
                                // bending is refreshed.
                                scr.selectedObject.startPrefabScript = null;
                                scr.selectedObject.startConnectionSegment = 0;
                                prof.connectedRoad = null;
                                prof.connectedMarker = -1;
                                if (crossingConnector != null) {
                                    if (crossingConnector.prefabScript.isFlexConnector) {
                                        Undo.RecordObject(scr.selectedObject, "Disconnect Road");
                                        scr.UpdateQueue();
                                        crossingConnector.OQQOCOQOQD();
                                    } else if (crossingConnector.tCrossing && crossingConnector.tStraightBending) crossingConnector.OOOCOCDDOO(false, true);
                                }
                            }
                            detachA = true;
                            detachFlag = true;
                        }
                    } else {
                        detachA = true;
                    }
                    //if last marker changed
                    if (scr.sectionSelection == scr.selectedObject.markersExt.Count - 1 && scr.selectedObject.endPrefabScript != null) {
                        Profile prof = scr.selectedObject.endPrefabScript.crossingElements[scr.selectedObject.endConnectionSegment];
                        Vector3 profilePosition = scr.selectedObject.endPrefabScript.transform.TransformPoint(prof.centerPoint);
                        xzDis = Vector3.Distance(rMarkerPos, profilePosition);
                        if (xzDis > 5f) {
                            Undo.RecordObject(scr.selectedObject, "Disconnect Road");
                            GameObject conG = scr.selectedObject.endPrefabScript.gameObject;
                            scr.selectedObject.endPrefabScript.OOOOOCODDQ(scr.selectedObject.endConnectionSegment, 0f);
                            if (scr.selectedObject.endPrefabScript.isIConnector) {
                                scr.selectedObject.endPrefabScript.OCDQQCCQOQ(scr.selectedObject.endConnectionSegment, 1);  //to zero so that the profile can be detected
                            } else {
                                ERCrossings crossingCon = null;
                                if (conG.GetComponent<ERCrossings>()) {
                                    crossingCon = conG.GetComponent<ERCrossings>();
                                    //remove dynamic segment
                                    if (scr.selectedObject.endPrefabScript.isFlexConnector) {
                                        if (scr.selectedObject.endPrefabScript.siblings[scr.selectedObject.endConnectionSegment] != crossingCon.primaryPriorityConnection
                                            && scr.selectedObject.endPrefabScript.siblings[scr.selectedObject.endConnectionSegment] != crossingCon.secondPriorityConnection) {
                                            Undo.RecordObject(crossingCon, "Disconnect Road");
                                            //dynamic single detach
                                            scr.selectedObject.endPrefabScript.siblings.RemoveAt(scr.selectedObject.endConnectionSegment);
                                            scr.selectedObject.endPrefabScript.crossingElements.RemoveAt(scr.selectedObject.endConnectionSegment);
                                            scr.selectedObject.endPrefabScript.sidewalkControlElements.RemoveAt(scr.selectedObject.endConnectionSegment);
                                            scr.selectedObject.endPrefabScript.OQQOCOOQOD(scr.selectedObject.endConnectionSegment);
                                        }
                                    }
                                }
                                scr.selectedObject.endPrefabScript = null;
                                scr.selectedObject.endConnectionSegment = 0;
                                prof.connectedRoad = null;
                                prof.connectedMarker = -1;
                                if (crossingCon != null) {
                                    if (crossingCon.prefabScript.isFlexConnector) {
                                        Undo.RecordObject(scr.selectedObject, "Disconnect Road");
                                        scr.UpdateQueue();
                                        crossingCon.OQQOCOQOQD();
                                    } else if (crossingCon.tCrossing && crossingCon.tStraightBending) crossingCon.OOOCOCDDOO(false, true);
                                }
                            }
                            detachB = true;
                            detachFlag = true;
                        }
                    } else {
                        detachB = true;
                    }
                }

                //do the whole thing
                if (rMarkerPos != oldPosition && detachA && detachB && scr.sectionSelection != -1) {
                    if (rMarkerPos.y < scr.terrainY) rMarkerPos.y = scr.terrainY;
                    Undo.RecordObject(scr.selectedObject.markersExt[scr.sectionSelection], "Marker Position Change");
                    scr.selectedObject.markersExt[scr.sectionSelection].position = rMarkerPos;
                    if (cEvent.shift || scr.selectedObject.markersExt[scr.sectionSelection].followTerrainContours) {
                        Vector3 mP = scr.selectedObject.markersExt[scr.sectionSelection].position;
                        scr.OOOQOCQDCQ(ref mP);
                        scr.selectedObject.markersExt[scr.sectionSelection].position = rMarkerPos = mP;
                        hitPos = mP;
                    }
                    // The same offset moves every other selected marker. A single selection entry
                    // is re-pointed to the current road. All markers of the selected roads are
                    // recorded for undo first. Locked roads are skipped, out-of-range marker
                    // indexes are ignored, and each road is rebuilt.
                    Vector3 vPos = rMarkerPos - oldPosition;
                    if (scr.selectedObjects.Count > 0) {
                        if (scr.selectedObjects.Count == 1 && scr.selectedObjects[0] != null && scr.selectedObjects[0].roadScr != scr.selectedObject) {
                            scr.selectedObjects[0].roadScr = scr.selectedObject;
                        }
                        List<Object> objs = new List<Object>();
                        foreach (var m in scr.selectedObjects) {
                            if (m != null) {
                                foreach (var rM in m.roadScr.markersExt) {
                                    objs.Add(rM);
                                }
                            } else {
                                scr.selectedObjects.Clear();
                                break;
                            }
                        }
                        if (scr.selectedObjects.Count > 0) Undo.RecordObjects(objs.ToArray(), "Marker Position Change");
                        for (int s = 0; s < scr.selectedObjects.Count; s++) {
                            if (!scr.selectedObjects[s].roadScr.locked) {
                                for (int i = 0; i < scr.selectedObjects[s].markers.Count; i++) {
                                    if (scr.selectedObjects[s].roadScr != scr.selectedObject || scr.selectedObjects[s].markers[i] != scr.sectionSelection) {
                                        if (scr.selectedObjects[s].roadScr.markersExt.Count > scr.selectedObjects[s].markers[i])
                                            scr.selectedObjects[s].roadScr.markersExt[scr.selectedObjects[s].markers[i]].position += vPos;
                                    }
                                }
                                scr.UpdateQueue();
                                scr.selectedObjects[s].roadScr.OCDQCQCQDQ(false, scr.sectionSelection);
                                scr.selectedObjects[s].roadScr.OOCDQDQQDO(false, false);
                            }
                        }
                    }
                }
            }
        }
    }
}
