/*
 * Runs the road editor's whole scene-view interaction in one OnSceneGUI pass. Each event first
 * resets per-event flags, counts clicks and maps the active Unity tool to a handle mode. It then
 * raycasts the mouse into the scene and uses the hit point to insert, add or select road markers,
 * place and move crossing prefabs, and drag side-object offsets and road-shape nodes. Most state
 * lives on scr: its OCCQDDCDOD road, the OQQCDOODQD marker index into that road's markersExt, and
 * the selectedObjects list, which nearly every block reads and rewrites. Editor fields such as
 * OCCCODDQOC, ODCOCCDCDD, the click counters and the drag flags carry information from one event
 * to the next. Order matters: handles are drawn and checked through control IDs before a click may
 * change the selection, MouseUp ends drags, and the last steps redraw highlights and force the
 * network's transform back to fixed values.
 */
namespace EasyRoads3Dv3Editor
{
    using EasyRoads3Dv3;
    using System;
    using System.Collections.Generic;
    using UnityEditor;
    using UnityEngine;

    public partial class ODQCQCQCCD : Editor
    {
        /// <summary>
        /// Unity calls this once for every scene-view event: layout, repaint, mouse and key. Every
        /// block therefore tests current.type itself. Flags such as markerInsertedFlag, oKeyDown
        /// and mouseWasDown exist to turn these repeated calls into one action per key press or
        /// click, and several early returns end the event once a handle has taken it.
        /// </summary>
        public void OnSceneGUI()
        {
            // The cursor is made visible again on every event, so any block that hid it during a
            // drag gets it back on the next call.
            UnityEngine.Cursor.visible = true;
            // Returning here, before Tools.hidden is set, means a locked network shows no grid
            // window and no custom handles, and Unity's own transform gizmo stays available.
            if (this.scr.lockRoadNetwork || this.lockInspector)
                return;
            // The grid window is drawn whenever either grid is on, even for the right-click and
            // Alt events that skip the input handling below.
            if (this.scr.localGridActive && (this.scr.localGrids.Count == 0))
                this.scr.localGridActive = false;
            if (this.scr.globalGridActive || this.scr.localGridActive)
            {
                Handles.BeginGUI();
                // The 150 by 50 window is anchored 170 pixels in from the right edge and 85 up
                // from the bottom; DoGrid fills its content. The window id is always 0, so only
                // one grid window can exist.
                UnityEngine.GUILayout.Window(0, new Rect((float) (Screen.width - 170), (float) (Screen.height - 0x55), 150f, 50f), new GUI.WindowFunction(this.DoGrid), "Active Grid", new GUILayoutOption[0]);
                Handles.EndGUI();
            }
            this.tex = this.scr.tex;
            // Unity's built-in move, rotate and scale gizmo is hidden so that only the handles
            // drawn here respond. Tools.current is still read below to pick which custom handle to
            // draw.
            Tools.hidden = true;
            Event current = Event.current;
            // ERSceneGUI gets both the component and this editor before any input is processed, so
            // whatever it draws or changes is in place for the rest of the event.
            ERSceneGUI.OQCDCQCQDQ(this.scr, this);
            // Toolbar slot 4 with the scene-roads foldout open passes the event to
            // OQQCCOQQQO.OnSceneGUI first; the normal input handling below still runs afterwards.
            if (this.scr.toolbarInt == 4)
            {
                if (this.scr.sceneRoadsFoldOut)
                {
                    OQQCCOQQQO.OnSceneGUI(this.scr);
                }
            }
            // Everything below is skipped for right-button events and for Alt without Shift or
            // Control, which leaves those events to the scene view's own camera navigation. Alt
            // together with Control still enters, and the Alt+Control click on toolbar 3 further
            // down depends on that.
            if ((current.button != 1) && (!current.alt || (current.shift || current.control)))
            {
                // hashCode is the hint for the GetControlID pairs taken around handles further
                // down. Using the same hint before and after a handle gives two IDs that bracket
                // the controls the handle registers.
                this.hashCode = base.GetHashCode();
                // markerChange, shiftKey and gridKPress are rebuilt on every event, so their
                // values never outlive the call that set them.
                this.markerChange = false;
                this.shiftKey = false;
                if (current.shift)
                {
                    this.shiftKey = true;
                }
                this.gridKPress = false;
                bool restoredSelection = false;
                // When hotControlFlag is set, selectedObjects is rebuilt from the snapshot saved
                // on an earlier call. restoredSelection then lets the marker-select block keep
                // that list when the clicked marker is the one already selected.
                if (this.hotControlFlag)
                {
                    restoredSelection = true;
                    this.scr.selectedObjects.Clear();
                    this.scr.selectedObjects.AddRange(this.tmpSelectedObjects);
                }
                // The snapshot is only refreshed from a non-empty selection, so clearing the
                // selection never wipes the last saved set.
                if (this.scr.selectedObjects.Count != 0)
                {
                    this.tmpSelectedObjects.Clear();
                    this.tmpSelectedObjects.AddRange(this.scr.selectedObjects);
                }
                // Delete is caught on every event type and used at once, so the scene view never
                // deletes the selected object on its own. The dialog only opens for non-KeyUp
                // events, so one press asks once. Answering yes destroys scr's whole game object
                // immediately; the return is needed because everything below reads that object.
                if (current.keyCode == KeyCode.Delete)
                {
                    UnityEngine.GUIUtility.hotControl = 0;
                    bool deleteKeyUp = current.type == EventType.KeyUp;
                    Event.current.Use();
                    if (!deleteKeyUp && EditorUtility.DisplayDialog("Destroy Road Network", "Are you sure you want to delete the complete road network?\n\nTo delete the selected object use; SHIFT + R", "yes", "no"))
                    {
                        UnityEngine.Object.DestroyImmediate(this.scr.gameObject);
                        return;
                    }
                }
                // plainClick, deselectOnClick and addMarker are per-event decisions. They are
                // computed here, changed by the picking blocks below, and consumed near the end of
                // the method.
                bool plainClick = false;
                this.mouseUpEvent = false;
                bool deselectOnClick = false;
                this.wasDraggedFlag = false;
                this.lockPrefabSelection = false;
                bool addMarker = false;
                // A plain click is an unmodified left MouseDown. plainClick lets a side-object
                // marker be picked in the loop further down. deselectOnClick, set only while a
                // road or crossing prefab is selected, asks the block near the end to clear the
                // selection unless a marker, node or handle claims the click first.
                if ((current.type == EventType.MouseDown) && !current.shift && !current.alt && !current.control && (current.button == 0))
                {
                    plainClick = true;
                    if ((this.scr.ODDCQCCQDQScript != null) || (this.scr.OCCQDDCDOD != null))
                    {
                        deselectOnClick = true;
                    }
                    this.shiftDragAddMarkerFlag = true;
                    // When OCOODDODOQ indexes an element of OCOCCCOCQD.crossingElements that has
                    // no connectedRoad, the road, marker and node selection is cleared before the
                    // click is handled. This is why clicking such a free connection does not leave
                    // a road marker selected.
                    if (this.OCOODDODOQ != -1)
                    {
                        if ((this.OCOCCCOCQD != null) && (this.OCOCCCOCQD.crossingElements[this.OCOODDODOQ].connectedRoad == null))
                        {
                            this.OCCCODDQOC = null;
                            this.scr.OCCQDDCDOD = null;
                            this.scr.selectedMarkerNode = -1;
                            this.scr.selectedRoadSOMarker = -1;
                            this.scr.OQQCDOODQD = -1;
                            this.ODCOCCDCDD = -1;
                        }
                    }
                    else if ((this.OCOCCCOCQD != null) && (this.OCOCCCOCQD.nodeWithinRange != -1))
                    {
                        if ((this.OCOCCCOCQD != null) && (this.OCOCCCOCQD.crossingElements[this.OCOCCCOCQD.nodeWithinRange].connectedRoad == null))
                        {
                            this.OCCCODDQOC = null;
                            this.scr.OCCQDDCDOD = null;
                            this.scr.selectedMarkerNode = -1;
                            this.scr.selectedRoadSOMarker = -1;
                            this.scr.OQQCDOODQD = -1;
                            this.ODCOCCDCDD = -1;
                        }
                    }
                }
                // MouseUp ends every kind of drag: zoomView, the drag marker OCCCQQQQCQ,
                // shiftDragAddMarkerFlag, detachFlag and mouseDragStart, which the side-object
                // offset sliders use to keep a drag alive while the pointer is off the handle.
                if (current.type == EventType.MouseUp)
                {
                    this.zoomView = false;
                    this.OCCCQQQQCQ = false;
                    this.shiftDragAddMarkerFlag = false;
                    this.detachFlag = false;
                    this.mouseUpEvent = true;
                    this.mouseDragStart = false;
                    // dirtyOnSceneBool is set when a crossing prefab is moved or rotated further
                    // down. Grid snapping waits for release, so the object follows the mouse
                    // freely during the drag. A selected marker is snapped through OCOQCCCCQO and
                    // its road rebuilt with OCDQDDOCOO(false, false). Otherwise the selected
                    // prefab's position goes through ODDCCODQOD and OCDDQCQQOO(true, null) is
                    // called on it.
                    if (this.scr.dirtyOnSceneBool && (this.scr.globalGridActive || this.scr.localGridActive))
                    {
                        if ((this.scr.OCCQDDCDOD != null) && (this.scr.OQQCDOODQD >= 0))
                        {
                            Vector3 position = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].position;
                            this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].position = ODCCDDOCQD.OCOQCCCCQO(this.scr, position, this.gridKPress);
                            this.scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                        }
                        else if (this.scr.ODDCQCCQDQScript != null)
                        {
                            Vector3 position = this.scr.ODDCQCCQDQScript.gameObject.transform.position;
                            this.scr.ODDCQCCQDQScript.gameObject.transform.position = ODCCDDOCQD.ODDCCODQOD(this.scr, position, this.scr.ODDCQCCQDQScript.gameObject.transform, current);
                            this.scr.ODDCQCCQDQScript.OCDDQCQQOO(true, null);
                        }
                    }
                    // Side-object updates collected in RoadObjectsSoUpdates are applied once, on
                    // release, rather than on every drag event. The side-object handle blocks
                    // below only draw while this list is empty.
                    if (this.scr.RoadObjectsSoUpdates.Count > 0)
                    {
                        ODQOOOQCDQ.UpdateSideObjectsInScene(this.scr);
                    }
                    // Both scale-slider values go back to 1, so the next scale drag starts from
                    // unity, and the dirty flag is cleared so the release snap above runs once.
                    this.scalerFloatX = 1f;
                    this.scalerFloatY = 1f;
                    this.scr.dirtyOnSceneBool = false;
                }
                // MouseDown only arms mouseWasDown. The next event of any other type counts one
                // click, so a click is counted just after its press, whatever event follows.
                if (current.type == EventType.MouseDown)
                {
                    this.mouseWasDown = true;
                }
                else if (this.mouseWasDown)
                {
                    this.mouseClicks++;
                    this.mouseWasDown = false;
                }
                // The first counted click stores the editor time. A second click within
                // mouseTimerLimit seconds counts as a double click; otherwise the count restarts.
                // For example, with a limit of 0.3, clicks counted at 10.0 and 10.2 make a double
                // click, while 10.0 and 10.5 reset the count to zero.
                if ((this.mouseClicks >= 1) && (this.mouseClicks < 3))
                {
                    if ((this.mouseClicks == 1) && (this.mouseTimer == 0f))
                    {
                        this.mouseTimer = (float) EditorApplication.timeSinceStartup;
                    }
                    if ((((float) EditorApplication.timeSinceStartup) - this.mouseTimer) > this.mouseTimerLimit)
                    {
                        this.mouseClicks = 0;
                        this.mouseTimer = 0f;
                    }
                    else if (this.mouseClicks == 2)
                    {
                        this.mouseTimer = 0f;
                        this.mouseClicks = 0;
                        // doubleTerrainClick lets a terrain or mesh-surface selection stand in the
                        // selection block below instead of being pulled back to the road network.
                        // The same click ends prefab placement mode and resets the new road type
                        // and uvTiling.
                        this.doubleTerrainClick = true;
                        this.OQCOCOODQC = false;
                        this.scr.selectedNewRoadType = 0;
                        this.uvTiling = 1f;
                    }
                }
                if ((current.button == 1) && (current.type != EventType.MouseUp))
                {
                    this.zoomView = true;
                }
                // While zoomView is set, an S press without Control sets lockMarkerShortcut. The
                // lock blocks the O shortcut, and the next Shift+S release only clears it instead
                // of selecting nodes or markers.
                if ((this.zoomView && (current.keyCode == KeyCode.S)) && !current.control)
                {
                    this.lockMarkerShortcut = true;
                }
                // A drag marker left over from an earlier drag is dropped once neither a
                // connection prefab script nor a road is selected, so later MouseDown events do
                // not call OQQQDQOODQ for it.
                if (this.OCCCQQQQCQ && (this.scr.OQCOODCOCQScript == null) && (this.scr.OCCQDDCDOD == null))
                {
                    this.OCCCQQQQCQ = false;
                }
                // The active Unity tool is copied into two codes: scr.handleSelection is -1 for
                // View, 1 for Move, 2 for Rotate, 3 for Scale and 0 otherwise. OQCCCOQCDC picks
                // the crossing prefab handle further down, 0 drawing the move handle and 1 the
                // rotation handle; View gives -1, so no prefab handle is drawn.
                if (Tools.current == Tool.View)
                {
                    this.scr.handleSelection = -1;
                    this.OQCCCOQCDC = -1;
                }
                else if (Tools.current == Tool.Move)
                {
                    this.scr.handleSelection = 1;
                    this.OQCCCOQCDC = 0;
                }
                else if (Tools.current == Tool.Rotate)
                {
                    this.scr.handleSelection = 2;
                    this.OQCCCOQCDC = 1;
                }
                else if (Tools.current == Tool.Scale)
                {
                    this.scr.handleSelection = 3;
                    this.OQCCCOQCDC = 2;
                }
                else
                {
                    this.scr.handleSelection = 0;
                    this.OQCCCOQCDC = 0;
                }
                // Vector3.zero stands for "no result" in snapPosition and hitPosition. Every later
                // use tests hitPosition against zero, so a real hit exactly at the world origin is
                // treated as a miss.
                Vector3 snapPosition = Vector3.zero;
                Vector3 hitPosition = Vector3.zero;
                this.rayStart = Vector3.zero;
                this.rayEnd = Vector3.zero;
                this.mousePos = current.mousePosition;
                Ray downRay = new Ray();
                // mouseRay is built from the GUI mouse position and feeds both the physics raycast
                // below and the GetPosByRay fallback.
                Ray mouseRay = HandleUtility.GUIPointToWorldRay(current.mousePosition);
                if (this.scr.OCCQDDCDOD != null)
                {
                    // The connection preview runs only for an open road whose side-object spline
                    // has more than five points. A marker at either end that already carries a
                    // start or end prefab is excluded. For any other selected marker a downward
                    // ray looks for another road under it.
                    if (((!this.scr.OCCQDDCDOD.closedTrack && (this.scr.OCCQDDCDOD.soSplinePoints.Count > 5)) && ((this.scr.OQQCDOODQD != 0) || (this.scr.OCCQDDCDOD.startPrefabScript == null))) && ((this.scr.OQQCDOODQD != (this.scr.OCCQDDCDOD.markersExt.Count - 1)) || (this.scr.OCCQDDCDOD.endPrefabScript == null)))
                    {
                        Vector3 origin;
                        if (this.scr.OQQCDOODQD == 0)
                        {
                            origin = this.scr.OCCQDDCDOD.markersExt[0].position + (Vector3) ((this.scr.OCCQDDCDOD.soSplinePoints[0] - this.scr.OCCQDDCDOD.soSplinePoints[1]).normalized * 1f);
                            origin = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].rl;
                        }
                        else
                        {
                            origin = this.scr.OCCQDDCDOD.markersExt[this.scr.OCCQDDCDOD.markersExt.Count - 1].position + (Vector3) ((this.scr.OCCQDDCDOD.soSplinePoints[this.scr.OCCQDDCDOD.soSplinePoints.Count - 1] - this.scr.OCCQDDCDOD.soSplinePoints[this.scr.OCCQDDCDOD.soSplinePoints.Count - 2]).normalized * 1f);
                            origin = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].rl;
                        }
                        // The downward ray starts 100 units above the marker's rl point and
                        // reaches 500 units, so it finds road surfaces from 100 above down to 400
                        // below that point.
                        origin.y += 100f;
                        downRay.origin = origin;
                        downRay.direction = Vector3.down;
                        // For the duration of this test scr's object sits at (0, 2, 0). Both the
                        // MouseUp path and the line after the raycast put it back at zero, and the
                        // end of the method enforces zero again.
                        this.scr.gameObject.transform.position = new Vector3(0f, 2f, 0f);
                        RaycastHit roadHit;
                        // Only hits on objects carrying ERModularRoad count; a hit on terrain or
                        // any other collider draws no preview.
                        if (Physics.Raycast(downRay, out roadHit, 500f) && (roadHit.transform.GetComponent<ERModularRoad>() != null))
                        {
                            // The hit point is replaced by the selected marker's own position, so
                            // OODOQOCQCO measures from the marker rather than from where the
                            // vertical ray struck. It fills connectionIndex by reference and
                            // returns zero when there is no snap point.
                            roadHit.point = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].position;
                            ERModularRoad hitRoad = roadHit.transform.GetComponent<ERModularRoad>();
                            int connectionIndex = 0;
                            snapPosition = ODCCDDOCQD.OODOQOCQCO(roadHit.point, hitRoad, this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD, ref connectionIndex);
                            bool canConnect = true;
                            // OOCDCCDCDD is asked first with the flags true, false, and only when
                            // a snap point exists. With a zero snap point, canConnect stays true.
                            if (snapPosition != Vector3.zero)
                            {
                                canConnect = OOQDQQCCOO.OOCDCCDCDD(this.scr, this.dynamicPrefabs, this.customPrefabs, this.OOOCODCQCC, this.OQQDOQCOCC, roadHit.transform.GetComponent<ERModularRoad>(), snapPosition, connectionIndex, true, false);
                            }
                            // A blue disc half the hit road's width marks an allowed connection
                            // and a red one a refused connection. Releasing over a blue disc first
                            // restores the transform, then calls OOCDCCDCDD again with false,
                            // true. Every selection list is then cleared, so no marker of the
                            // joined road stays selected.
                            if (canConnect)
                            {
                                Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.35f);
                                Handles.DrawSolidDisc(snapPosition, Vector3.up, hitRoad.GetRoadWidth() * 0.5f);
                                if (current.type == EventType.MouseUp)
                                {
                                    this.scr.gameObject.transform.position = Vector3.zero;
                                    OOQDQQCCOO.OOCDCCDCDD(this.scr, this.dynamicPrefabs, this.customPrefabs, this.OOOCODCQCC, this.OQQDOQCOCC, roadHit.transform.GetComponent<ERModularRoad>(), snapPosition, connectionIndex, false, true);
                                    this.OCCCODDQOC = null;
                                    this.scr.OCCQDDCDOD = null;
                                    this.scr.selectedMarkerNode = -1;
                                    this.scr.selectedRoadSOMarker = -1;
                                    this.scr.OQQCDOODQD = -1;
                                    this.scr.selectedMarkerNodes.Clear();
                                    this.scr.selectedMarkerSONodes.Clear();
                                    this.scr.selectedObjects.Clear();
                                }
                            }
                            else
                            {
                                Handles.color = new Color(1f, 0f, 0f, 0.35f);
                                Handles.DrawSolidDisc(snapPosition, Vector3.up, hitRoad.GetRoadWidth() * 0.5f);
                            }
                        }
                        this.scr.gameObject.transform.position = Vector3.zero;
                    }
                }
                RaycastHit mouseHit;
                // The mouse ray reaches 5000 units. rayStart and rayEnd store it as a 10000-unit
                // segment, which the marker and node picking below measure against to find the
                // closest point to each handle.
                if (Physics.Raycast(mouseRay, out mouseHit, 5000f))
                {
                    hitPosition = mouseHit.point;
                    this.rayStart = mouseRay.origin;
                    this.rayEnd = this.rayStart + ((Vector3) (mouseRay.direction * 10000f));
                    // The component is marked dirty on every event whose mouse ray hits a
                    // collider, not only on edits.
                    EditorUtility.SetDirty(this.target);
                }
                // J on release, without Shift, toggles the global grid. Turning it on switches the
                // local grid mode off and deactivates the selected local grid, so at most one grid
                // kind is active.
                if (((current.keyCode == KeyCode.J) && (current.type == EventType.KeyUp)) && !current.shift)
                {
                    this.scr.globalGridActive = !this.scr.globalGridActive;
                    if (this.scr.globalGridActive)
                    {
                        this.scr.localGridActive = false;
                        if (this.scr.localGrids.Count > this.scr.selectedLocalGrid)
                        {
                            this.scr.localGrids[this.scr.selectedLocalGrid].gridActive = false;
                        }
                    }
                }
                // K on release toggles local grid mode, but only when local grids exist. An
                // out-of-range selectedLocalGrid wraps to 0 first, and turning local mode on
                // switches the global grid off.
                if (((current.keyCode == KeyCode.K) && (current.type == EventType.KeyUp)) && !current.shift)
                {
                    if (this.scr.localGrids.Count > 0)
                    {
                        this.scr.localGridActive = !this.scr.localGridActive;
                        if (this.scr.selectedLocalGrid >= this.scr.localGrids.Count)
                        {
                            this.scr.selectedLocalGrid = 0;
                        }
                        this.scr.localGrids[this.scr.selectedLocalGrid].gridActive = this.scr.localGridActive;
                        if (this.scr.localGridActive)
                        {
                            this.scr.globalGridActive = false;
                        }
                    }
                }
                // L on release turns local mode on if it was off, then moves to the next local
                // grid and wraps at the end. For example, with three grids and grid 2 selected,
                // the index goes to 3, wraps to 0, and only grid 0 is left active. It also
                // switches the toolbar to slot 4 and focuses the control named SelectedGrid.
                if (((current.keyCode == KeyCode.L) && (current.type == EventType.KeyUp)) && !current.shift)
                {
                    if (!this.scr.localGridActive && (this.scr.localGrids.Count > 0))
                    {
                        this.scr.localGridActive = true;
                        if (this.scr.selectedLocalGrid >= this.scr.localGrids.Count)
                        {
                            this.scr.selectedLocalGrid = 0;
                        }
                        this.scr.localGrids[this.scr.selectedLocalGrid].gridActive = this.scr.localGridActive;
                        if (this.scr.localGridActive)
                        {
                            this.scr.globalGridActive = false;
                        }
                    }
                    if (this.scr.localGrids.Count > 0)
                    {
                        foreach (ERLocalGrid grid in this.scr.localGrids)
                        {
                            grid.gridActive = false;
                        }
                        this.scr.selectedLocalGrid++;
                        if (this.scr.selectedLocalGrid >= this.scr.localGrids.Count)
                        {
                            this.scr.selectedLocalGrid = 0;
                        }
                        this.scr.localGrids[this.scr.selectedLocalGrid].gridActive = true;
                        this.scr.localGridActive = true;
                        this.scr.toolbarInt = 4;
                        GUI.FocusControl("SelectedGrid");
                    }
                }
                // The global grid is centred where a ray through the middle of the screen meets a
                // collider within 3000 units, so it follows the camera rather than the mouse.
                if (this.scr.globalGridActive)
                {
                    Ray gridRay = HandleUtility.GUIPointToWorldRay(new Vector2((0.5f * Screen.width), (0.5f * Screen.height)));
                    RaycastHit gridHit;
                    if (Physics.Raycast(gridRay, out gridHit, 3000f))
                    {
                        ODCCDDOCQD.OCCQDCQDOO(this.scr, gridHit.point);
                    }
                }
                // A local grid is drawn at the same screen-centre hit, but only while the selected
                // grid's own gridActive flag is set.
                if (this.scr.localGrids.Count > 0)
                {
                    if (this.scr.localGrids[this.scr.selectedLocalGrid] != null)
                    {
                        if (this.scr.localGrids[this.scr.selectedLocalGrid].gridActive)
                        {
                            Ray gridRay = HandleUtility.GUIPointToWorldRay(new Vector2((0.5f * Screen.width), (0.5f * Screen.height)));
                            RaycastHit gridHit;
                            if (Physics.Raycast(gridRay, out gridHit, 3000f))
                            {
                                ODCCDDOCQD.DrawLocalGrid(this.scr, gridHit.point);
                            }
                        }
                    }
                }
                bool positionFromRay = false;
                // S without Control, or a mouse ray that hit nothing, takes the point from
                // GetPosByRay, which receives the selected road and marker. positionFromRay then
                // skips the ODOOQCQDDC adjustment below and allows a marker to be added without
                // Shift.
                if (((current.keyCode == KeyCode.S) && !current.control) || (hitPosition == Vector3.zero))
                {
                    hitPosition = ODQOOOQCDQ.GetPosByRay(mouseRay, this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD);
                    positionFromRay = true;
                }
                // MouseDown while a drag marker is set, with a connection prefab script and
                // ODOOOCQQCO present and no road selected, calls OQQQDQOODQ. The same call is made
                // on MouseUp further down.
                if (((current.type == EventType.MouseDown) && ((this.scr.OQCOODCOCQScript != null) && this.OCCCQQQQCQ)) && ((this.ODOOOCQQCO != null) && (this.scr.OCCQDDCDOD == null)))
                {
                    this.OQQQDQOODQ();
                }
                // On mouse down or drag, a real physics hit point is passed by reference to
                // ODOOQCQDDC, but only while no crossing prefab is selected.
                if (!positionFromRay && ((current.type == EventType.MouseDown) || (current.type == EventType.MouseDrag)))
                {
                    if (this.scr.ODDCQCCQDQScript == null)
                    {
                        this.scr.ODOOQCQDDC(ref hitPosition);
                    }
                }
                // Shift+L on release flips hideLockedObjects and rebuilds roadScripts from every
                // ERModularRoad under the network through GetActiveRoads. The scene view is
                // repainted so the change shows at once. The flip is recorded for undo.
                if (((current.keyCode == KeyCode.L) && (current.type == EventType.KeyUp)) && current.shift)
                {
                    Undo.RecordObject(this.scr, "Exclude Locked Objects");
                    this.scr.hideLockedObjects = !this.scr.hideLockedObjects;
                    this.roadScripts = ODQOOOQCDQ.GetActiveRoads(this.scr.gameObject.GetComponentsInChildren<ERModularRoad>(), this.scr.hideLockedObjects, null, false);
                    ((SceneView) SceneView.lastActiveSceneView).Repaint();
                }
                // H on release toggles side-object handles. Turning them on switches the road
                // shape node handles off. Turning them off also switches off side-object shape
                // node handles, so the node editing blocks below stop drawing.
                if ((current.keyCode == KeyCode.H) && (current.type == EventType.KeyUp))
                {
                    this.scr.enableSOHandles = !this.scr.enableSOHandles;
                    if (this.scr.enableSOHandles)
                    {
                        this.scr.enableShapeNodeHandles = false;
                    }
                    else if (this.scr.enableSOShapeNodeHandles)
                    {
                        this.scr.enableSOShapeNodeHandles = false;
                    }
                }
                // N and B only log a message on release; they change nothing.
                if ((current.keyCode == KeyCode.N) && (current.type == EventType.KeyUp))
                {
                    Debug.Log("EasyRoads3Dv3: Shape changes are not supported in the free version");
                }
                if ((current.keyCode == KeyCode.B) && (current.type == EventType.KeyUp))
                {
                    Debug.Log("EasyRoads3Dv3: Shape changes are not supported in the free version");
                }
                bool dragWithoutSelection = false;
                // Any drag sets the drag marker and wasDraggedFlag. wasDraggedFlag stops the
                // plain-click deselection near the end. A drag with neither road nor connection
                // prefab selected is passed on to OCDCODDDCC as dragWithoutSelection.
                if (current.type == EventType.MouseDrag)
                {
                    this.OCCCQQQQCQ = true;
                    this.wasDraggedFlag = true;
                    if ((this.scr.OCCQDDCDOD == null) && (this.scr.OQCOODCOCQScript == null))
                    {
                        dragWithoutSelection = true;
                    }
                }
                // The click block handles a left MouseDown or any event carrying I, except while a
                // new road is being started or a prefab is being placed, which have their own
                // blocks below.
                if ((((current.type == EventType.MouseDown) && (current.button == 0)) || (current.keyCode == KeyCode.I)) && (!this.scr.newRoadFlag && !this.OQCOCOODQC))
                {
                    if ((this.scr.OCCQDDCDOD != null) && (hitPosition != Vector3.zero) && ((current.keyCode == KeyCode.I) || current.shift) && !this.scr.terrainDone)
                    {
                        if ((current.keyCode == KeyCode.I) && !this.markerInsertedFlag && !this.scr.terrainDone)
                        {
                            Undo.RecordObject(this.scr, "Insert Marker");
                            Undo.RegisterCompleteObjectUndo(this.scr.OCCQDDCDOD, "Insert Marker");
                            if (this.scr.globalGridActive)
                            {
                                hitPosition = ODCCDDOCQD.OCOQCCCCQO(this.scr, hitPosition, this.gridKPress);
                            }
                            this.scr.OCCQDDCDOD.nodeWithinRange = -1;
                            // OCDCQQQODC inserts a marker at the hit point and returns its index,
                            // which becomes the selected marker. nodeWithinRange is reset just
                            // before. The selection list is rebuilt around the new marker,
                            // side-object rotation is unlocked for the road's soDataExt, and side
                            // objects are refreshed.
                            this.scr.OQQCDOODQD = this.scr.OCCQDDCDOD.OCDCQQQODC(hitPosition);
                            this.scr.selectedObjects.Clear();
                            ODQOOOQCDQ.AddRoadToSelected(ref this.scr.selectedObjects, this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD, ref this.joinRoadsFlag, ref this.alignMarkersFlag);
                            this.markerInsertedFlag = true;
                            OOQQCDDQCC.UnlockSORotation(this.scr.OCCQDDCDOD.soDataExt);
                            ODQOOOQCDQ.UpdateSideObjectsInScene(this.scr);
                        }
                        else if ((((current.shift || positionFromRay) && ((this.scr.OCCQDDCDOD.endPrefabScript == null) || (this.scr.OQQCDOODQD == 0))) && ((this.scr.OCCQDDCDOD.startPrefabScript == null) || (this.scr.OQQCDOODQD == (this.scr.OCCQDDCDOD.markersExt.Count - 1)))) && (((!this.scr.terrainDone && (this.scr.selectedMarkerSONode == -1)) && (this.scr.selectedMarkerNode == -1)) && (this.scr.selectedMarkerSONodes.Count == 0)))
                        {
                            addMarker = true;
                        }
                        EditorUtility.SetDirty(this.target);
                    }
                    else if (((this.OCCCODDQOC != null) && !this.nodeHandleMouseOver) && !this.soNodeHandleMouseOver)
                    {
                        // In axis mode, with side-object handles off, the selected marker's handle
                        // is drawn before the selection changes. If the click lands on that
                        // handle, the method returns and the selection stays as it is.
                        if (((this.scr.OCCQDDCDOD != null) && (this.scr.positionHandleSelection == 1)) && !this.scr.enableSOHandles)
                        {
                            // The two GetControlID calls bracket the handle's controls. If
                            // hotControl falls strictly between them, or the event turned to Used
                            // inside the handle code, a handle took the click. For example, IDs
                            // 1000 and 1010 with hotControl 1004 mean a handle owns the mouse.
                            int controlIdBefore = UnityEngine.GUIUtility.GetControlID(this.hashCode, FocusType.Passive);
                            bool eventWasUsed = Event.current.type == EventType.Used;
                            Vector3 handlePosition = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].position;
                            if (((this.scr.handleSelection <= 1) || (this.scr.selectedMarkerSONode >= 0)) || (this.scr.selectedMarkerNode >= 0))
                            {
                                // A selected shape node, or a selected side-object node, gets its
                                // position handle here instead of the marker. The returned
                                // positions are not stored in this block; drawing the handle only
                                // registers its controls for the hot-control test.
                                if (this.scr.selectedMarkerNode >= 0)
                                {
                                    Vector3 nodePosition = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].roadShapeVecsGlobal[this.scr.selectedMarkerNode];
                                    nodePosition = Handles.PositionHandle(nodePosition, this.positionHandleQuat);
                                }
                                else if (this.scr.selectedMarkerSONode >= 0)
                                {
                                    // Any exception from a selectedSO or node index that does not
                                    // fit this marker's soData is caught and ignored, so a stale
                                    // index skips the handle instead of ending the event.
                                    try
                                    {
                                        ERSOMarkerExt soMarker = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO];
                                        Vector3 nodePosition = soMarker.nodeShapeVecsGlobal[this.scr.selectedMarkerSONode];
                                        nodePosition = Handles.PositionHandle(nodePosition, this.positionHandleQuat);
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    handlePosition = Handles.PositionHandle(handlePosition, this.positionHandleQuat);
                                }
                            }
                            else if (this.scr.handleSelection == 2)
                            {
                                // The rotation handle is built from the hovered marker's
                                // direction, with z set to the negative of the marker's rotation
                                // value.
                                Vector3 angles = OOCQDDOCOO.GetEulerAngles(this.OCCCODDQOC.markersExt[this.ODCOCCDCDD].direction);
                                angles.z = -this.OCCCODDQOC.markersExt[this.ODCOCCDCDD].rotation;
                                Quaternion markerRotation = Quaternion.identity;
                                markerRotation.eulerAngles = angles;
                                markerRotation = Handles.RotationHandle(markerRotation, handlePosition);
                            }
                            else if (this.scr.handleSelection == 3)
                            {
                                // The scale handle turns the marker direction a quarter turn in
                                // the ground plane: (x, z) becomes (z, -x), so a direction of (0,
                                // 0, 1) gives a slider along (1, 0, 0). A second slider points
                                // straight up. Both snap in steps of 0.5, and their results are
                                // not kept.
                                Vector3 direction = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].direction;
                                direction = new Vector3(direction.z, 0f, -direction.x);
                                Vector3 angles = OOCQDDOCOO.GetEulerAngles(direction);
                                Quaternion identity = Quaternion.identity;
                                identity.eulerAngles = angles;
                                float handleSize = HandleUtility.GetHandleSize(this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].position) * 1f;
                                float snap = 0.5f;
                                Handles.color = Color.white;
                                Handles.ScaleSlider(this.scalerFloatX, handlePosition, direction, identity, handleSize, snap);
                                Handles.ScaleSlider(this.scalerFloatY, handlePosition, Vector3.up, identity, handleSize, snap);
                            }
                            int controlIdAfter = UnityEngine.GUIUtility.GetControlID(this.hashCode, FocusType.Passive);
                            bool usedByHandle = !eventWasUsed && (Event.current.type == EventType.Used);
                            if (((controlIdBefore < UnityEngine.GUIUtility.hotControl) && (UnityEngine.GUIUtility.hotControl < controlIdAfter)) || usedByHandle)
                            {
                                return;
                            }
                        }
                        // The whole component is registered for undo before the selected road,
                        // marker and list change, so a single undo returns to the previous
                        // selection.
                        Undo.RegisterCompleteObjectUndo(this.scr, "Select Road Marker");
                        // Without Shift the list is cleared, except when it was just restored from
                        // the snapshot and the clicked marker is already the selected one. Shift
                        // always adds to the existing selection.
                        if (!current.shift && (!restoredSelection || this.scr.OQQCDOODQD != this.ODCOCCDCDD))
                        {
                            this.scr.selectedObjects.Clear();
                        }
                        // The hovered road and marker become the selection. SetSerializedRoad is
                        // updated, the matching dynamic and custom prefab lists are refreshed for
                        // this road, and CheckGetSoMarkerPositionVecs fills soMarkerVecs,
                        // soMarkerDir and soMarkerInt, which the side-object marker loop further
                        // down draws from.
                        this.scr.OCCQDDCDOD = this.OCCCODDQOC;
                        this.scr.OQQCDOODQD = this.ODCOCCDCDD;
                        this.SetSerializedRoad(this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD);
                        ODQOOOQCDQ.AddRoadToSelected(ref this.scr.selectedObjects, this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD, ref this.joinRoadsFlag, ref this.alignMarkersFlag);
                        this.OOOCODCQCCTmp = ODDQQCQQCOExt.GetMatchingPrefabs(this.scr.OCCQDDCDOD, this.OOOCODCQCC, ref this.dynamicPrefabsTmp, 0);
                        this.OQQDOQCOCCTmp = ODDQQCQQCOExt.GetMatchingPrefabs(this.scr.OCCQDDCDOD, this.OQQDOQCOCC, ref this.customPrefabsTmp, 1);
                        if ((this.scr.OCCQDDCDOD != null) && (this.scr.OQQCDOODQD >= 0))
                        {
                            ODDQQCQQCO.CheckGetSoMarkerPositionVecs(this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD, ref this.soMarkerVecs, ref this.soMarkerDir, ref this.soMarkerInt);
                        }
                        this.markerChange = true;
                        // Toolbar slot 0 is forced unless the terrain is done or slot 3 is open,
                        // which keeps that slot's alt-control click mode in place.
                        if (!this.scr.terrainDone && (this.scr.toolbarInt != 3))
                        {
                            this.scr.toolbarInt = 0;
                        }
                    }
                    else if (((!current.shift && (current.keyCode != KeyCode.I)) && !this.nodeHandleMouseOver) && !this.soNodeHandleMouseOver)
                    {
                        this.scr.OCCQDDCDOD = null;
                        this.scr.selectedRoadSOMarker = -1;
                        this.scr.OQQCDOODQD = -1;
                        this.scr.selectedObjects.Clear();
                        if (this.OCOCCCOCQD != null)
                        {
                            Undo.RecordObject(this.scr, "Select Connection Prefab");
                            this.scr.OQCOODCOCQScript = this.OCOCCCOCQD;
                            this.OQCOODCOCQElement = this.OCOCCCOCQDElement;
                        }
                    }
                    // A clicked crossing prefab object becomes the selected prefab. When it
                    // differs from the current one, prefabSetSkipFirstOnScene is set, and the
                    // first OnScene call for the new prefab below receives it once before it is
                    // cleared.
                    if ((this.ODDCQCCQDQ != null) && !this.scr.terrainDone)
                    {
                        if ((this.scr.ODDCQCCQDQScript == null) || (this.scr.ODDCQCCQDQScript.gameObject != this.ODDCQCCQDQ))
                        {
                            this.prefabSetSkipFirstOnScene = true;
                        }
                        this.ODDCQCCQDQCrossingsScript = this.ODDCQCCQDQ.GetComponent<ERCrossings>();
                        this.scr.ODDCQCCQDQScript = this.ODDCQCCQDQ.GetComponent<ERCrossingPrefabs>();
                        if (!this.scr.terrainDone)
                        {
                            this.scr.toolbarInt = 0;
                        }
                    }
                }
                else if ((this.OQCOCOODQC && (hitPosition != Vector3.zero)) && ((current.type == EventType.MouseDown) && ((current.shift || current.control) && !this.scr.terrainDone)))
                {
                    this.OCOCODCQOO = this.scr.ODDQODQOCQ(this.ODCDCQDDOD, hitPosition, ref this.ODDCQCCQDQ, ref this.scr.ODDCQCCQDQScript, ref this.ODDCQCCQDQCrossingsScript);
                    if (this.OCOCODCQOO == null)
                    {
                        return;
                    }
                    Undo.RegisterCreatedObjectUndo(this.OCOCODCQOO, "Create Connection Prefab");
                    // lockPrefabSelection keeps the plain-click deselection near the end from
                    // dropping the prefab that was just created.
                    this.lockPrefabSelection = true;
                    this.prefabSetSkipFirstOnScene = true;
                    // When ODDDCQCQQD is set, placement ends after this one object. sourcePrefab
                    // is recorded, the object is parented under a Temp Crossing Prefabs child of
                    // scr (created on first use), marked as not a scene object, and made the
                    // editor selection. ignoreSelectionFlag stops the selection block below from
                    // pulling the selection back to scr for this event.
                    if (this.ODDDCQCQQD)
                    {
                        this.OQCOCOODQC = false;
                        this.ODDDCQCQQD = false;
                        this.ignoreSelectionFlag = true;
                        this.OCOCODCQOO.GetComponent<ERCrossingPrefabs>().sourcePrefab = this.ODCDCQDDOD;
                        Transform transform = this.scr.transform.Find("Temp Crossing Prefabs");
                        if (transform == null)
                        {
                            transform = new GameObject("Temp Crossing Prefabs").transform;
                            transform.parent = this.scr.transform;
                        }
                        this.OCOCODCQOO.transform.parent = transform.transform;
                        if (this.ODDCQCCQDQCrossingsScript != null)
                        {
                            this.ODDCQCCQDQCrossingsScript.isSceneObject = false;
                        }
                        else if (this.OCOCODCQOO.GetComponent<ERRoundabouts>())
                        {
                            this.OCOCODCQOO.GetComponent<ERRoundabouts>().isSceneObject = false;
                        }
                        Selection.activeGameObject = this.OCOCODCQOO;
                    }
                    else
                    {
                        if (this.ODDCQCCQDQCrossingsScript != null)
                        {
                            this.ODDCQCCQDQCrossingsScript.isSceneObject = true;
                        }
                        else if (this.OCOCODCQOO.GetComponent<ERRoundabouts>())
                        {
                            this.OCOCODCQOO.GetComponent<ERRoundabouts>().isSceneObject = true;
                        }
                        else if (this.OCOCODCQOO.GetComponent<ERCrossingPrefabs>().isCustomPrefab)
                        {
                            this.OCOCODCQOO.GetComponent<ERCrossingPrefabs>().isSceneObject = true;
                        }
                        this.prefabScripts.Add(this.OCOCODCQOO.GetComponent<ERCrossingPrefabs>());
                    }
                    this.scr.toolbarInt = 0;
                    EditorUtility.SetDirty(this.target);
                }
                // A left click on a connection prefab while no marker is selected selects that
                // prefab and clears all road and marker state. prefabClicked keeps the deselect
                // block near the end from dropping the prefab again.
                if ((((this.scr.OQQCDOODQD == -1) && (this.OCOCCCOCQD != null)) && ((current.type == EventType.MouseDown) && (current.button == 0))) && (!this.scr.newRoadFlag && !this.OQCOCOODQC))
                {
                    this.scr.OQCOODCOCQScript = this.OCOCCCOCQD;
                    this.OQCOODCOCQElement = this.OCOCCCOCQDElement;
                    this.prefabClicked = true;
                    this.scr.OQQCDOODQD = -1;
                    this.scr.OCCQDDCDOD = null;
                    this.OCCCODDQOC = null;
                    this.ODCOCCDCDD = -1;
                    this.scr.selectedObjects.Clear();
                }
                // On toolbar 3, an Alt+Control click on a hit point hands the point by reference
                // to OCCCDDCQDO with true.
                if ((((this.scr.toolbarInt == 3) && (current.type == EventType.MouseDown)) && (current.alt && current.control)) && ((hitPosition != Vector3.zero) && !this.scr.terrainDone))
                {
                    this.scr.OCCCDDCQDO(ref hitPosition, true);
                }
                // Shift+U on an end marker that carries a prefab calls OOOCCDOQOO for marker 0,
                // passing marker 1 as the neighbour, or OCCDDOCDCD for the last marker, passing
                // the one before it. Side objects are then refreshed.
                if (((current.type != EventType.MouseDown) && current.shift) && (current.keyCode == KeyCode.U))
                {
                    if (this.scr.OCCQDDCDOD != null)
                    {
                        if ((this.scr.OQQCDOODQD == 0) && (this.scr.OCCQDDCDOD.startPrefabScript != null))
                        {
                            OOCQDDOCOO.OOOCCDOQOO(this.scr, this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD + 1, this.scr.OQQCDOODQD, this.scr.OQQCDOODQD);
                            ODQOOOQCDQ.UpdateSideObjectsInScene(this.scr);
                        }
                        if ((this.scr.OQQCDOODQD == (this.scr.OCCQDDCDOD.markersExt.Count - 1)) && (this.scr.OCCQDDCDOD.endPrefabScript != null))
                        {
                            OOCQDDOCOO.OCCDDOCDCD(this.scr, this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD - 1, this.scr.OQQCDOODQD, this.scr.OQQCDOODQD);
                            ODQOOOQCDQ.UpdateSideObjectsInScene(this.scr);
                        }
                    }
                }
                // actionActiveFlag is true only for KeyUp events, so Shift+R removes the selected
                // objects once per key press instead of on every repeated KeyDown.
                this.actionActiveFlag = false;
                if (current.type == EventType.KeyUp)
                {
                    this.markerInsertedFlag = false;
                    this.actionActiveFlag = true;
                }
                if ((((this.scr.OCCQDDCDOD != null) && ((this.scr.OQQCDOODQD != -1) && current.shift)) && (!this.zoomView && (current.keyCode == KeyCode.R))) && (this.actionActiveFlag && !this.scr.terrainDone))
                {
                    this.RemoveSelectedObjects();
                    this.actionActiveFlag = false;
                }
                else if ((((this.scr.ODDCQCCQDQScript != null) && current.shift) && (current.keyCode == KeyCode.R)) && !this.scr.terrainDone)
                {
                    UnityEngine.Object.DestroyImmediate(this.scr.ODDCQCCQDQScript.gameObject);
                }
                if (((this.scr.OCCQDDCDOD != null) && (this.scr.OQQCDOODQD != -1)) && (current.keyCode == KeyCode.Greater))
                {
                    if (this.scr.selectedObjects.Count > 0)
                    {
                        if (((this.scr.OQQCDOODQD < (this.scr.OCCQDDCDOD.markersExt.Count - 1)) && (this.scr.selectedObjects.Count == 1)) && (this.scr.selectedObjects[0].markers.Count == 1))
                        {
                            this.scr.OQQCDOODQD++;
                            this.scr.selectedObjects[0].markers[0] = this.scr.OQQCDOODQD;
                        }
                    }
                }
                // Shift+J on release joins the selected roads when joinRoadsFlag was set by
                // AddRoadToSelected. Otherwise, with an inner marker selected (neither the first
                // nor the last), it calls ODOCOCDQDQ.
                if ((current.shift && (current.keyCode == KeyCode.J)) && (current.type == EventType.KeyUp))
                {
                    if (this.joinRoadsFlag)
                    {
                        this.JoinSelectedRoads();
                    }
                    else if (((this.scr.OCCQDDCDOD != null) && (this.scr.OQQCDOODQD != -1)) && (current.type == EventType.KeyUp))
                    {
                        if ((this.scr.OQQCDOODQD != 0) && (this.scr.OQQCDOODQD != (this.scr.OCCQDDCDOD.markersExt.Count - 1)))
                        {
                            this.ODOCOCDQDQ();
                        }
                    }
                }
                // While a new road is being started, Shift clicking requests a marker. Once there
                // is no road, the new-road flag is dropped so the normal click handling takes over
                // on the next event.
                if ((this.scr.newRoadFlag && (this.scr.OCCQDDCDOD != null)) && !this.scr.terrainDone)
                {
                    if ((current.type == EventType.MouseDown) && current.shift)
                    {
                        addMarker = true;
                    }
                }
                else if (this.scr.newRoadFlag)
                {
                    this.scr.newRoadFlag = false;
                }
                // P attaches the ODCDCQDDOD prefab through OQDQCOODOD to a selected open end
                // marker of a road that is not a side object, then adds the returned script to
                // prefabScripts. It is not limited to one event type.
                if (((current.keyCode == KeyCode.P) && (this.ODCDCQDDOD != null)) && ((this.scr.OCCQDDCDOD != null) && (!this.scr.OCCQDDCDOD.isSideObject && !this.scr.terrainDone)))
                {
                    if (((this.scr.OQQCDOODQD == 0) && (this.scr.OCCQDDCDOD.startPrefabScript == null)) || ((this.scr.OQQCDOODQD == (this.scr.OCCQDDCDOD.markersExt.Count - 1)) && (this.scr.OCCQDDCDOD.endPrefabScript == null)))
                    {
                        ERCrossingPrefabs item = this.scr.OQDQCOODOD(this.ODCDCQDDOD, this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD, -1);
                        this.prefabScripts.Add(item);
                    }
                }
                if (((current.type == EventType.MouseUp) && (this.ODOOOCQQCO != null)) && (this.scr.OCCQDDCDOD == null))
                {
                    this.OQQQDQOODQ();
                }
                // Shift clicking while scr.OQCOODCOCQ is set places a copy of it at the hit point,
                // 0.01 above the surface, under the Connection Objects child. If that child is
                // missing, Find returns null and the copy is left at the root of the scene.
                if ((((current.type == EventType.MouseDown) && current.shift) && (this.scr.OQCOODCOCQ != null)) && !this.scr.terrainDone)
                {
                    GameObject connectionObject = UnityEngine.Object.Instantiate<GameObject>(this.scr.OQCOODCOCQ);
                    Undo.RegisterCreatedObjectUndo(connectionObject, "Create Connection Prefab");
                    connectionObject.name = this.scr.OQCOODCOCQ.name;
                    hitPosition.y += 0.01f;
                    connectionObject.transform.position = hitPosition;
                    connectionObject.transform.parent = this.scr.gameObject.transform.Find("Connection Objects");
                }
                // While a road or crossing prefab is selected, M switches to the free move handle,
                // W on release to the axis position handle, and E on release to rotation. W and E
                // also toggle markerDirXZ.
                if ((this.scr.ODDCQCCQDQScript != null) || (this.scr.OCCQDDCDOD != null))
                {
                    if (current.keyCode == KeyCode.M)
                    {
                        this.OQCCCOQCDC = 0;
                        this.scr.handleSelection = 0;
                        this.scr.positionHandleSelection = 0;
                        Tools.current = Tool.Move;
                    }
                    else if ((current.keyCode == KeyCode.W) && (current.type == EventType.KeyUp))
                    {
                        // With the Move tool in axis mode, W reorients the position handle along
                        // the hovered marker's direction, or along direction1 when markerDirXZ is
                        // set. The axis is flipped on a last marker that has an end prefab, so it
                        // points the same way as at the start.
                        if ((Tools.current == Tool.Move) && (this.scr.positionHandleSelection == 1) && (this.OCCCODDQOC != null))
                        {
                            this.scr.markerDirXZ = !this.scr.markerDirXZ;
                            if ((this.ODCOCCDCDD >= 0) && (this.ODCOCCDCDD < this.OCCCODDQOC.markersExt.Count))
                            {
                                Vector3 markerDirection = this.OCCCODDQOC.markersExt[this.ODCOCCDCDD].direction;
                                if (this.scr.markerDirXZ)
                                {
                                    markerDirection = this.OCCCODDQOC.markersExt[this.ODCOCCDCDD].direction1;
                                }
                                if ((this.ODCOCCDCDD == (this.OCCCODDQOC.markersExt.Count - 1)) && (this.OCCCODDQOC.endPrefabScript != null))
                                {
                                    markerDirection *= -1f;
                                }
                                Vector3 angles = OOCQDDOCOO.GetEulerAngles(markerDirection);
                                this.positionHandleQuat = Quaternion.identity;
                                this.positionHandleQuat.eulerAngles = angles;
                            }
                        }
                        this.OQCCCOQCDC = 0;
                        this.scr.handleSelection = 0;
                        this.scr.positionHandleSelection = 1;
                    }
                    else if ((current.keyCode == KeyCode.E) && (current.type == EventType.KeyUp))
                    {
                        this.OQCCCOQCDC = 1;
                        this.scr.handleSelection = 2;
                        this.scr.markerDirXZ = !this.scr.markerDirXZ;
                    }
                }
                // A running zoom keeps stepping through DoZoom on every event until zoomStartTime
                // returns to zero. Otherwise F on release, without Control, starts a zoom to the
                // selected marker, or else to the hit point. ctrlZUndoFlag swallows a single F
                // press.
                if (this.scr.zoomStartTime != 0f)
                {
                    EROQODQOQQQOEditor.DoZoom(this.scr);
                }
                else if ((current.keyCode == KeyCode.F) && (current.type == EventType.KeyUp) && (hitPosition != Vector3.zero) && !current.control)
                {
                    if ((this.scr.OCCQDDCDOD != null) && (this.scr.OQQCDOODQD >= 0))
                    {
                        EROQODQOQQQOEditor.StartOQCCDDCDQQ(this.scr, this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].position);
                    }
                    else if (hitPosition != Vector3.zero)
                    {
                        if (!this.ctrlZUndoFlag)
                        {
                            EROQODQOQQQOEditor.StartOQCCDDCDQQ(this.scr, hitPosition);
                        }
                        else
                        {
                            this.ctrlZUndoFlag = false;
                        }
                    }
                }
                // Releasing the mouse without Shift clears the hovered connection prefab, element
                // indices, ODOOOCQQCO and the drag marker. Shift clicks keep them so a
                // multi-selection can continue.
                if ((current.type == EventType.MouseUp) && !current.shift)
                {
                    this.OCOCCCOCQD = null;
                    this.scr.OQCOODCOCQScript = null;
                    this.OQCOODCOCQElement = -1;
                    this.OCOODDODOQ = -1;
                    this.ODOOOCQQCO = null;
                    this.OCCCQQQQCQ = false;
                    this.ctrlZUndoFlag = false;
                }
                // Clearing oKeyDown on any release re-arms the O shortcut below.
                if (Event.current.type == EventType.KeyUp)
                {
                    this.OCODCCDCOC = false;
                    this.oKeyDown = false;
                }
                // O acts once per press: the first KeyDown calls OCDCCCDDDD for the selected road
                // and marker, and oKeyDown blocks repeats until the key is released.
                if (!this.lockMarkerShortcut && (Event.current.type == EventType.KeyDown) && (current.keyCode == KeyCode.O) && !this.oKeyDown)
                {
                    if ((this.scr.OCCQDDCDOD != null) && !this.oKeyDown)
                    {
                        this.scr.OCDCCCDDDD(this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD);
                    }
                    this.oKeyDown = true;
                }
                // Keeps the editor selection on the road network. An empty selection, a terrain or
                // mesh-surface selection (unless it came from a double click), or any object whose
                // parent chain reaches scr's transform is turned back into scr's object. Objects
                // outside the network stay selected.
                if ((Selection.activeGameObject != this.scr.gameObject) && !this.ignoreSelectionFlag && !this.unselect && !this.deselectFlag)
                {
                    if (Selection.activeGameObject == null)
                    {
                        Selection.activeGameObject = this.scr.gameObject;
                    }
                    else if (Selection.activeGameObject != this.scr.gameObject)
                    {
                        if ((Selection.activeGameObject.GetComponent<Terrain>() != null) || ((UnityEngine.Object) Selection.activeGameObject == (UnityEngine.Object) this.scr.meshSurface))
                        {
                            if (!this.doubleTerrainClick)
                            {
                                Selection.activeGameObject = this.scr.gameObject;
                            }
                        }
                        else
                        {
                            this.doubleTerrainClick = false;
                            for (Transform parent = Selection.activeGameObject.transform; parent != null; parent = parent.parent)
                            {
                                if (parent == this.scr.transform)
                                {
                                    Selection.activeGameObject = this.scr.gameObject;
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (this.instantiatedPrefab != null)
                {
                    Selection.activeGameObject = this.instantiatedPrefab;
                    this.instantiatedPrefab = null;
                }
                // ignoreSelectionFlag protects only the event that set it.
                this.ignoreSelectionFlag = false;
                // Space on release toggles hideSurfaceHandles, which hides every surface highlight
                // drawn below.
                if ((current.keyCode == KeyCode.Space) && (current.type == EventType.KeyUp))
                {
                    this.scr.hideSurfaceHandles = !this.scr.hideSurfaceHandles;
                }
                if (!this.scr.hideSurfaceHandles && !this.scr.terrainDone)
                {
                    // Surrounding quads are drawn only for roads with terrain deformation, and
                    // only when the left surrounding and left indent lists have the same length.
                    // The right lists are indexed in the same loop, so they must be at least that
                    // long.
                    if ((this.scr.OCCQDDCDOD != null) && this.scr.highlightSurroundings && this.scr.OCCQDDCDOD.terrainDeformation)
                    {
                        Color faceColor = new Color(1f, 1f, 1f, 0.2f);
                        Color outlineColor = new Color(1f, 1f, 1f, 0.2f);
                        Vector3[] quad = new Vector3[4];
                        if (this.scr.OCCQDDCDOD.leftSurroundingVecs.Count == this.scr.OCCQDDCDOD.leftIndentVecsSV.Count)
                        {
                            // Each pair of neighbouring points gives one quad per side: left
                            // surrounding to left indent, and right indent to right surrounding.
                            // Five points per list draw four quads on each side.
                            for (int n = 0; n < (this.scr.OCCQDDCDOD.leftSurroundingVecs.Count - 1); n++)
                            {
                                quad[0] = this.scr.OCCQDDCDOD.leftSurroundingVecs[n];
                                quad[1] = this.scr.OCCQDDCDOD.leftSurroundingVecs[n + 1];
                                quad[2] = this.scr.OCCQDDCDOD.leftIndentVecsSV[n + 1];
                                quad[3] = this.scr.OCCQDDCDOD.leftIndentVecsSV[n];
                                Handles.DrawSolidRectangleWithOutline(quad, faceColor, outlineColor);
                                quad[0] = this.scr.OCCQDDCDOD.rightIndentVecsSV[n];
                                quad[1] = this.scr.OCCQDDCDOD.rightIndentVecsSV[n + 1];
                                quad[2] = this.scr.OCCQDDCDOD.rightSurroundingVecs[n + 1];
                                quad[3] = this.scr.OCCQDDCDOD.rightSurroundingVecs[n];
                                Handles.DrawSolidRectangleWithOutline(quad, faceColor, outlineColor);
                            }
                        }
                    }
                    // The indent highlight fills the band between the left and right indent
                    // points, one quad per neighbouring pair.
                    if ((this.scr.OCCQDDCDOD != null) && this.scr.highlightIndents)
                    {
                        Color faceColor = new Color(1f, 1f, 1f, 0.3f);
                        Color outlineColor = new Color(1f, 1f, 1f, 0.3f);
                        Vector3[] quad = new Vector3[4];
                        for (int n = 0; n < (this.scr.OCCQDDCDOD.leftIndentVecsSV.Count - 1); n++)
                        {
                            quad[0] = this.scr.OCCQDDCDOD.leftIndentVecsSV[n];
                            quad[1] = this.scr.OCCQDDCDOD.leftIndentVecsSV[n + 1];
                            quad[2] = this.scr.OCCQDDCDOD.rightIndentVecsSV[n + 1];
                            quad[3] = this.scr.OCCQDDCDOD.rightIndentVecsSV[n];
                            Handles.DrawSolidRectangleWithOutline(quad, faceColor, outlineColor);
                        }
                    }
                    // The road highlight uses the left and right side-object spline points. The
                    // loop length comes from soSplinePoints, so both side lists must be at least
                    // as long.
                    if ((this.scr.OCCQDDCDOD != null) && this.scr.highlightRoad)
                    {
                        Color faceColor = new Color(0.39f, 0.53f, 0.9f, 0.3f);
                        Color outlineColor = new Color(0.39f, 0.53f, 0.9f, 0.3f);
                        Vector3[] quad = new Vector3[4];
                        for (int n = 0; n < (this.scr.OCCQDDCDOD.soSplinePoints.Count - 1); n++)
                        {
                            quad[0] = this.scr.OCCQDDCDOD.soSplinePointsLeft[n];
                            quad[1] = this.scr.OCCQDDCDOD.soSplinePointsLeft[n + 1];
                            quad[2] = this.scr.OCCQDDCDOD.soSplinePointsRight[n + 1];
                            quad[3] = this.scr.OCCQDDCDOD.soSplinePointsRight[n];
                            Handles.DrawSolidRectangleWithOutline(quad, faceColor, outlineColor);
                        }
                        // When the selected side object on the selected marker has object type 1,
                        // its mesh on matching ERSideObjectInstance children is outlined too. Two
                        // markers or more are needed.
                        if ((this.scr.OCCQDDCDOD.markersExt.Count > this.scr.OQQCDOODQD) && (this.scr.OCCQDDCDOD.markersExt.Count > 1))
                        {
                            if ((this.scr.OCCQDDCDOD.selectedSO >= 0) && (this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData.Count > this.scr.OCCQDDCDOD.selectedSO))
                            {
                                ERSOMarkerExt soMarker = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO];
                                if (soMarker.sideObject.objectType == 1)
                                {
                                    ERSideObjectInstance[] instances = this.scr.OCCQDDCDOD.gameObject.GetComponentsInChildren<ERSideObjectInstance>();
                                    foreach (ERSideObjectInstance instance in instances)
                                    {
                                        if (instance.so == soMarker.sideObject)
                                        {
                                            if (instance.gameObject.GetComponent<MeshFilter>() != null)
                                            {
                                                Mesh mesh = instance.gameObject.GetComponent<MeshFilter>().sharedMesh;
                                                if (mesh != null)
                                                {
                                                    Vector3[] vertices = mesh.vertices;
                                                    int nodeCount = instance.so.nodeList.Count;
                                                    // The vertices are read as rows of nodeCount points
                                                    // each. For example, a node list of 4 and 12
                                                    // vertices gives 3 rows, and two strips of three
                                                    // quads. The vertices are drawn as stored in the
                                                    // mesh.
                                                    int rowCount = vertices.Length / nodeCount;
                                                    for (int row = 0; row < (rowCount - 1); row++)
                                                    {
                                                        for (int n = 0; n < (nodeCount - 1); n++)
                                                        {
                                                            quad[0] = vertices[(row * nodeCount) + n];
                                                            quad[1] = vertices[((row + 1) * nodeCount) + n];
                                                            quad[2] = vertices[((row + 1) * nodeCount) + n + 1];
                                                            quad[3] = vertices[(row * nodeCount) + n + 1];
                                                            Handles.DrawSolidRectangleWithOutline(quad, faceColor, outlineColor);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Prefabs whose QDQDQOOQQDQOQQ flag is set get their own scene handling through
                // OnScene. The skip flag is handed over once and then cleared.
                if ((this.scr.ODDCQCCQDQScript != null) && !this.scr.terrainDone)
                {
                    if (this.scr.ODDCQCCQDQScript.QDQDQOOQQDQOQQ)
                    {
                        OOQDQQCCOO.OnScene(this.scr, this.scr.ODDCQCCQDQScript, hitPosition, current, ref this.lockPrefabSelection, this.prefabSetSkipFirstOnScene, this.OQCCCOQCDC);
                        this.prefabSetSkipFirstOnScene = false;
                    }
                }
                if ((this.scr.ODDCQCCQDQScript != null) && !this.scr.terrainDone)
                {
                    this.camPos = SceneView.lastActiveSceneView.camera.transform.position;
                    Vector3 prefabPosition = this.scr.ODDCQCCQDQScript.transform.position;
                    Handles.color = Color.yellow;
                    // The selected prefab is marked by a yellow sphere, scaled by markerScale.
                    Handles.SphereCap(0, prefabPosition, this.scr.ODDCQCCQDQScript.transform.rotation, 0.5f * this.scr.markerScale);
                    if (this.OQCCCOQCDC == 0)
                    {
                        if ((this.scr.handleSelection == 1) && (this.scr.positionHandleSelection == 0))
                        {
                            // The free move handle grows with camera distance: size = 0.5 + 5 ×
                            // distance / markerDistance. For example, at 50 units with a
                            // markerDistance of 100 the handle is 3 units.
                            float handleSize = Vector3.Distance(this.camPos, prefabPosition);
                            handleSize = 0.5f + (5f * (handleSize / this.scr.markerDistance));
                            prefabPosition = Handles.FreeMoveHandle(prefabPosition, Quaternion.identity, handleSize, Vector3.zero, new Handles.DrawCapFunction(Handles.RectangleCap));
                        }
                        else if ((this.scr.handleSelection == 1) && (this.scr.positionHandleSelection == 1))
                        {
                            prefabPosition = Handles.PositionHandle(prefabPosition, Quaternion.identity);
                        }
                        // Only a real position change is applied and recorded for undo. Control
                        // passes the new point through ODOOQCQDDC. Without Control the height is
                        // clamped so the prefab never drops below terrainY.
                        if (prefabPosition != this.scr.ODDCQCCQDQScript.transform.position)
                        {
                            Undo.RecordObject(this.scr.ODDCQCCQDQScript.transform, "Position Change");
                            if (current.control)
                            {
                                this.scr.ODOOQCQDDC(ref prefabPosition);
                            }
                            else if (prefabPosition.y < this.scr.terrainY)
                            {
                                prefabPosition.y = this.scr.terrainY;
                            }
                            this.scr.ODDCQCCQDQScript.transform.position = prefabPosition;
                            // After the move the prefab is rebuilt, an ERIConnector on it
                            // refreshes its connections, and dirtyOnSceneBool arms the grid snap
                            // that runs on release.
                            this.scr.ODDCQCCQDQScript.OCDDQCQQOO(true, null);
                            if (this.scr.ODDCQCCQDQScript.isIConnector)
                            {
                                ERIConnector connector = this.scr.ODDCQCCQDQScript.gameObject.GetComponent<ERIConnector>();
                                if (connector != null)
                                {
                                    connector.OCDQDDOCOO(null);
                                }
                            }
                            this.scr.dirtyOnSceneBool = true;
                        }
                    }
                    else if (this.OQCCCOQCDC == 1)
                    {
                        // For a roundabout with a chosen rotation connection, the handle shows the
                        // rotation plus that connection's angle. After a change the angle is
                        // removed again before storing. For example, a 90° connection angle shown
                        // at 120° stores 30°.
                        Quaternion prefabRotation = this.scr.ODDCQCCQDQScript.transform.rotation;
                        if (this.scr.ODDCQCCQDQScript.isRoundabout && (this.scr.ODDCQCCQDQScript.crossingElements.Count > 0) && (this.scr.ODDCQCCQDQScript.selectedRotationConnection != -1))
                        {
                            prefabRotation *= Quaternion.Euler(0f, this.scr.ODDCQCCQDQScript.crossingElements[this.scr.ODDCQCCQDQScript.selectedRotationConnection].connectionAngle, 0f);
                        }
                        Quaternion previousRotation = prefabRotation;
                        prefabRotation = Handles.RotationHandle(prefabRotation, prefabPosition);
                        if (previousRotation != prefabRotation)
                        {
                            if ((this.scr.ODDCQCCQDQScript.selectedRotationConnection < this.scr.ODDCQCCQDQScript.crossingElements.Count) && (this.scr.ODDCQCCQDQScript.selectedRotationConnection != -1))
                            {
                                prefabRotation *= Quaternion.Euler(0f, -this.scr.ODDCQCCQDQScript.crossingElements[this.scr.ODDCQCCQDQScript.selectedRotationConnection].connectionAngle, 0f);
                            }
                            Undo.RecordObject(this.scr.ODDCQCCQDQScript.transform, "Rotation Change");
                            this.scr.ODDCQCCQDQScript.transform.rotation = prefabRotation;
                            this.scr.ODDCQCCQDQScript.OCDDQCQQOO(true, null);
                            this.scr.dirtyOnSceneBool = true;
                        }
                    }
                }
                else
                {
                    // With no prefab selected, OCDCODDDCC gets the hit point, the drag marker, the
                    // event and dragWithoutSelection. In new-road mode only the first marker is
                    // drawn.
                    if (!this.scr.newRoadFlag)
                    {
                        this.camPos = SceneView.lastActiveSceneView.camera.transform.position;
                        this.OCDCODDDCC(hitPosition, this.OCCCQQQQCQ, current, this.scr, dragWithoutSelection);
                    }
                    else if (this.scr.OCCQDDCDOD.markersExt.Count >= 1)
                    {
                        Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.9f);
                        // Marker spheres use one formula near the camera and another far away.
                        // Within 30 units, size = 0.15 + 0.865 × distance / 30, so 20 units gives
                        // about 0.73. Beyond 30 units, size = 0.85 + 1.1 × distance /
                        // markerDistance, so 60 units with a markerDistance of 100 gives 1.51.
                        float markerSize = Vector3.Distance(this.camPos, this.scr.OCCQDDCDOD.markersExt[0].position);
                        if (markerSize > 30f)
                        {
                            markerSize = 0.85f + (1.1f * (markerSize / this.scr.markerDistance));
                        }
                        else
                        {
                            markerSize = 0.15f + (0.865f * (markerSize / 30f));
                        }
                        Handles.SphereCap(0, this.scr.OCCQDDCDOD.markersExt[0].position, this.scr.OCCQDDCDOD.transform.rotation, markerSize * this.scr.markerScale);
                    }
                }
                // Side-object markers are drawn only with SO handles on, a marker selected, and
                // build-in-edit mode, a side-object road or build mode active. They are skipped
                // while side-object updates are pending.
                if (this.scr.enableSOHandles && (((this.scr.OCCQDDCDOD != null) && (this.scr.OQQCDOODQD != -1)) && (this.scr.buildSOinEditMode || this.scr.OCCQDDCDOD.isSideObject || this.scr.isInBuildMode)))
                {
                    if ((this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData.Count > 0) && ((this.soMarkerVecs.Count > 0) && (this.scr.RoadObjectsSoUpdates.Count == 0)))
                    {
                        float pickRange = 10f;
                        bool overMarker = false;
                        for (int i = 0; i < this.soMarkerVecs.Count; i++)
                        {
                            overMarker = false;
                            // The pick range grows with camera distance. It is 5 beyond
                            // markerDistance, and otherwise 0.25 + 4.75 × distance /
                            // markerDistance. For example, 40 units with a markerDistance of 100
                            // gives 2.15.
                            float markerSize = Vector3.Distance(this.camPos, this.soMarkerVecs[i]);
                            float camDistance = markerSize;
                            float distance = Vector3.Distance(hitPosition, this.soMarkerVecs[i]);
                            if (markerSize > this.scr.markerDistance)
                            {
                                pickRange = 5f;
                            }
                            else
                            {
                                pickRange = 0.25f + (4.75f * (markerSize / this.scr.markerDistance));
                            }
                            // A marker is considered only when the mouse hit lies within
                            // markerDistance of it. Picking then uses the distance from the marker
                            // to the closest point on the mouse ray segment, so markers above or
                            // below the surface can still be picked.
                            if (distance < this.scr.markerDistance)
                            {
                                Handles.color = new Color(0.55f, 0.7f, 0.85f, 0.9f);
                                Vector3 closestPoint = ODDQQCQQCO.OODOQDOQDC(this.rayStart, this.rayEnd, this.soMarkerVecs[i]);
                                distance = Vector3.Distance(closestPoint, this.soMarkerVecs[i]);
                                if (distance < pickRange)
                                {
                                    overMarker = true;
                                    // A plain click inside the pick range selects this side-object
                                    // marker and its owning road marker from soMarkerInt. Clearing
                                    // deselectOnClick keeps the end-of-method deselection from
                                    // undoing that choice.
                                    if (plainClick)
                                    {
                                        this.scr.selectedRoadSOMarker = i;
                                        this.scr.OQQCDOODQD = this.soMarkerInt[i];
                                        deselectOnClick = false;
                                    }
                                }
                                // Hovered or selected markers are drawn larger, 0.8 instead of
                                // 0.55 as the base far away and 0.2 instead of 0.1 near, and the
                                // selected marker gets a darker colour.
                                if (markerSize > 30f)
                                {
                                    if ((i != this.scr.selectedRoadSOMarker) && !overMarker)
                                    {
                                        markerSize = 0.55f + (1.1f * (markerSize / this.scr.markerDistance));
                                    }
                                    else
                                    {
                                        markerSize = 0.8f + (1.1f * (markerSize / this.scr.markerDistance));
                                    }
                                }
                                else if ((i != this.scr.selectedRoadSOMarker) && !overMarker)
                                {
                                    markerSize = 0.1f + (0.865f * (markerSize / 30f));
                                }
                                else
                                {
                                    markerSize = 0.2f + (0.865f * (markerSize / 30f));
                                }
                                if (i != this.scr.selectedRoadSOMarker)
                                {
                                    Handles.color = new Color(0.6f, 0.65f, 0.7f, 0.9f);
                                }
                                else
                                {
                                    Handles.color = new Color(0.5f, 0.55f, 0.6f, 1f);
                                }
                                Handles.SphereCap(0, this.soMarkerVecs[i], this.scr.OCCQDDCDOD.gameObject.transform.rotation, markerSize * this.scr.markerScale);
                                Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.9f);
                                // Only the selected marker, within 75 units of the camera, gets
                                // sliders. It has two, along its direction and against it, so it
                                // can be pulled both ways; the second slider starts from the first
                                // one's result.
                                if ((this.scr.selectedRoadSOMarker == i) && (camDistance < 75f))
                                {
                                    Vector3 soHandlePosition = this.soMarkerVecs[i];
                                    if (this.soMarkerDir[i] != Vector3.zero)
                                    {
                                        soHandlePosition = Handles.Slider(soHandlePosition, this.soMarkerDir[i]);
                                        soHandlePosition = Handles.Slider(soHandlePosition, -this.soMarkerDir[i]);
                                    }
                                    if (soHandlePosition != this.soMarkerVecs[i])
                                    {
                                        soHandlePosition.y = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].position.y;
                                        // The new sideways distance is the straight distance to
                                        // the selected road marker. Its sign comes from
                                        // OODQOOOQOC, run on the segment to the next marker, or
                                        // from the previous marker on the last one; when the
                                        // helper returns false the distance becomes negative.
                                        float sidewaysDistance = Vector3.Distance(this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].position, soHandlePosition);
                                        if (this.scr.OQQCDOODQD < (this.scr.OCCQDDCDOD.markersExt.Count - 1))
                                        {
                                            if (!ODDQQCQQCO.OODQOOOQOC(this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD + 1].position, this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].position, soHandlePosition))
                                            {
                                                sidewaysDistance *= -1f;
                                            }
                                        }
                                        else if (!ODDQQCQQCO.OODQOOOQOC(this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].position, this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD - 1].position, soHandlePosition))
                                        {
                                            sidewaysDistance *= -1f;
                                        }
                                        // The side-object data is recorded for undo before
                                        // sidewaysDistance changes. A terrain-snapping side object
                                        // has its handle height reset through OQDDCQCCQD.
                                        Undo.RecordObject(this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO], "Sideways Distance Change");
                                        this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].sidewaysDistance = sidewaysDistance;
                                        if (this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].sideObject.snapToTerrain)
                                        {
                                            soHandlePosition.y = ODDQQCQQCO.OQDDCQCCQD(soHandlePosition, this.scr);
                                        }
                                        // The cached marker point is moved, so the next repaint
                                        // draws it at the new place. Then ODDQOCDQDO and
                                        // OQODOOOCQC are called for that side object, in that
                                        // order.
                                        this.soMarkerVecs[i] = soHandlePosition;
                                        OQOCQQDOOQ.ODDQOCDQDO(this.scr, this.scr.OCCQDDCDOD, this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].sideObject);
                                        OQOCQQDOOQ.OQODOOOCQC(this.scr, this.scr.OCCQDDCDOD, this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].sideObject);
                                    }
                                }
                            }
                        }
                    }
                }
                // Start and end offset handles share the same gating as the side-object markers
                // above and need at least two road markers. startOffsetActive is switched on for
                // the selected side object on every pass.
                if (((this.scr.enableSOHandles && (this.scr.OCCQDDCDOD != null)) && (this.scr.OQQCDOODQD != -1)) && (this.scr.buildSOinEditMode || this.scr.OCCQDDCDOD.isSideObject || this.scr.isInBuildMode))
                {
                    if ((this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData.Count > 0) && ((this.scr.OCCQDDCDOD.soDataExt.Count > 0) && (this.scr.RoadObjectsSoUpdates.Count == 0)))
                    {
                        if ((this.scr.OCCQDDCDOD.markersExt.Count > 1) && (this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData.Count > 0))
                        {
                            this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].startOffsetActive = true;
                            // The start offset handle is drawn only when OQQCCOCDOO accepts this
                            // road, marker and side object.
                            if (OQOCQQDOOQ.OQQCCOCDOO(this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD, this.scr.OCCQDDCDOD.selectedSO))
                            {
                                Vector3 offsetPosition = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].startOffsetV3;
                                Vector3 offsetDirection = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].startOffsetDir;
                                float handleSize = Vector3.Distance(this.camPos, offsetPosition);
                                float camDistance = handleSize;
                                float pickRange = 1f;
                                // Handle size follows the marker formula. Near the camera the pick
                                // range is 3 / (30 − distance), so 20 units gives 0.3 and 29 units
                                // gives 3. Beyond 30 units it stays at 1.
                                if (handleSize > 30f)
                                {
                                    handleSize = 0.8f + (1.1f * (handleSize / this.scr.markerDistance));
                                }
                                else
                                {
                                    handleSize = 0.1f + (0.865f * (handleSize / 30f));
                                    pickRange = (1f / (30f - camDistance)) * 2f * 1.5f;
                                }
                                float sizeFactor = 1f;
                                Vector3 closestPoint = ODDQQCQQCO.OODOQDOQDC(this.rayStart, this.rayEnd, offsetPosition);
                                float distance = Vector3.Distance(closestPoint, offsetPosition);
                                // The sphere grows by half while the ray is within the pick range
                                // or a drag is running.
                                if ((distance < pickRange) || this.mouseDragStart)
                                {
                                    sizeFactor = 1.5f;
                                }
                                Handles.color = new Color(0.55f, 0.7f, 0.85f, 0.9f);
                                Handles.SphereCap(0, offsetPosition, this.scr.OCCQDDCDOD.gameObject.transform.rotation, (handleSize * this.scr.markerScale) * sizeFactor);
                                // startOffsetActiveMarker is cleared on every pass and set to this
                                // marker only when the offset point moved below.
                                this.scr.OCCQDDCDOD.startOffsetActiveMarker = -1;
                                float offsetDelta = 0f;
                                // The sliders also stay active beyond 75 units while a drag is
                                // running, so a drag does not stop when the camera moves away.
                                if ((offsetDirection != Vector3.zero) && ((camDistance < 75f) || this.mouseDragStart))
                                {
                                    offsetPosition = Handles.Slider(offsetPosition, offsetDirection);
                                    offsetPosition = Handles.Slider(offsetPosition, -offsetDirection);
                                    Handles.color = new Color(1f, 1f, 1f, 0f);
                                    // The first movement starts a drag: it stores the mouse
                                    // position and gets soHandleXdir and soHandleYdir from
                                    // OQOQODQOCC for the scene camera. mouseDragStart stays set
                                    // until MouseUp, so later events keep adjusting the offset
                                    // even when the slider itself did not move.
                                    if (this.mouseDragStart || (offsetPosition != this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].startOffsetV3))
                                    {
                                        if (!this.mouseDragStart)
                                        {
                                            this.mousePositionStart = Event.current.mousePosition;
                                            this.mouseDragStart = true;
                                            OOQQCDDQCC.OQOQODQOCC(this.scr.OCCQDDCDOD, this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO], offsetPosition, SceneView.lastActiveSceneView.camera, ref this.soHandleXdir, ref this.soHandleYdir);
                                        }
                                        if (this.mousePositionStart != Event.current.mousePosition)
                                        {
                                            ERSOMarkerExt soMarker = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO];
                                            float deltaX = this.mousePositionStart.x - Event.current.mousePosition.x;
                                            float deltaY = this.mousePositionStart.y - Event.current.mousePosition.y;
                                            // The larger of the horizontal and vertical mouse
                                            // movements drives the change, multiplied by the
                                            // matching axis sign and by 0.06 × handle size. For
                                            // example, 10 pixels across with a sign of 1 and a
                                            // handle size of 0.5 adds 0.3. A step larger than 1 is
                                            // dropped as a jump.
                                            if (Mathf.Abs(deltaX) > Mathf.Abs(deltaY))
                                            {
                                                offsetDelta = deltaX * this.soHandleXdir;
                                            }
                                            else
                                            {
                                                offsetDelta = deltaY * this.soHandleYdir;
                                            }
                                            offsetDelta *= 0.06f * handleSize;
                                            if (Mathf.Abs(offsetDelta) > 1f)
                                            {
                                                offsetDelta = 0f;
                                            }
                                            soMarker.startOffset += offsetDelta;
                                            this.mousePositionStart = Event.current.mousePosition;
                                        }
                                    }
                                }
                                // When the slider moved the point, the side-object data is
                                // recorded for undo, this marker is flagged as the active start
                                // offset, and the side object is rebuilt with ODDQOCDQDO and then
                                // OQODOOOCQC.
                                if (offsetPosition != this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].startOffsetV3)
                                {
                                    Undo.RecordObject(this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO], "Start Offset Change");
                                    this.scr.OCCQDDCDOD.startOffsetActiveMarker = this.scr.OQQCDOODQD;
                                    OQOCQQDOOQ.ODDQOCDQDO(this.scr, this.scr.OCCQDDCDOD, this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].sideObject);
                                    OQOCQQDOOQ.OQODOOOCQC(this.scr, this.scr.OCCQDDCDOD, this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].sideObject);
                                }
                            }
                            // The end offset handle mirrors the start offset one, gated by
                            // OOQODODCQQ. Its sliders work only within 75 units, even during a
                            // drag, and it leaves startOffsetActiveMarker alone.
                            if (OQOCQQDOOQ.OOQODODCQQ(this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD, this.scr.OCCQDDCDOD.selectedSO))
                            {
                                Vector3 offsetPosition = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].endOffsetV3;
                                Vector3 offsetDirection = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].endOffsetDir;
                                float handleSize = Vector3.Distance(this.camPos, offsetPosition);
                                float camDistance = handleSize;
                                float pickRange = 1f;
                                if (handleSize > 30f)
                                {
                                    handleSize = 0.8f + (1.1f * (handleSize / this.scr.markerDistance));
                                }
                                else
                                {
                                    handleSize = 0.1f + (0.865f * (handleSize / 30f));
                                    pickRange = (1f / (30f - camDistance)) * 2f * 1.5f;
                                }
                                float sizeFactor = 1f;
                                Vector3 closestPoint = ODDQQCQQCO.OODOQDOQDC(this.rayStart, this.rayEnd, offsetPosition);
                                float distance = Vector3.Distance(closestPoint, offsetPosition);
                                if ((distance < pickRange) || this.mouseDragStart)
                                {
                                    sizeFactor = 1.5f;
                                }
                                Handles.color = new Color(0.55f, 0.7f, 0.85f, 0.9f);
                                Handles.SphereCap(0, offsetPosition, this.scr.OCCQDDCDOD.gameObject.transform.rotation, (handleSize * this.scr.markerScale) * sizeFactor);
                                float offsetDelta = 0f;
                                if ((offsetDirection != Vector3.zero) && (camDistance < 75f))
                                {
                                    offsetPosition = Handles.Slider(offsetPosition, offsetDirection);
                                    offsetPosition = Handles.Slider(offsetPosition, -offsetDirection);
                                    if (this.mouseDragStart || (offsetPosition != this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].endOffsetV3))
                                    {
                                        if (!this.mouseDragStart)
                                        {
                                            this.mousePositionStart = Event.current.mousePosition;
                                            this.mouseDragStart = true;
                                            OOQQCDDQCC.OQOQODQOCC(this.scr.OCCQDDCDOD, this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO], offsetPosition, SceneView.lastActiveSceneView.camera, ref this.soHandleXdir, ref this.soHandleYdir);
                                        }
                                        if (this.mousePositionStart != Event.current.mousePosition)
                                        {
                                            ERSOMarkerExt soMarker = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO];
                                            float deltaX = this.mousePositionStart.x - Event.current.mousePosition.x;
                                            float deltaY = this.mousePositionStart.y - Event.current.mousePosition.y;
                                            if (Mathf.Abs(deltaX) > Mathf.Abs(deltaY))
                                            {
                                                offsetDelta = deltaX * this.soHandleXdir;
                                            }
                                            else
                                            {
                                                offsetDelta = deltaY * this.soHandleYdir;
                                            }
                                            offsetDelta *= 0.06f * handleSize;
                                            if (Mathf.Abs(offsetDelta) > 1f)
                                            {
                                                offsetDelta = 0f;
                                            }
                                            soMarker.endOffset += offsetDelta;
                                            this.mousePositionStart = Event.current.mousePosition;
                                        }
                                    }
                                }
                                if (offsetPosition != this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].endOffsetV3)
                                {
                                    Undo.RecordObject(this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO], "End Offset Change");
                                    OQOCQQDOOQ.ODDQOCDQDO(this.scr, this.scr.OCCQDDCDOD, this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].sideObject);
                                    OQOCQQDOOQ.OQODOOOCQC(this.scr, this.scr.OCCQDDCDOD, this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO].sideObject);
                                }
                            }
                        }
                    }
                }
                // A marker is added only when addMarker was set and no shape node is selected. The
                // hovered marker must match the selected one, unless a new road is being started.
                // The hit point is snapped to the global grid first when that grid is on.
                bool markerAdded = false;
                if (((((this.ODCOCCDCDD == this.scr.OQQCDOODQD) && (this.OCCCODDQOC == this.scr.OCCQDDCDOD)) || this.scr.newRoadFlag) && addMarker) && (this.scr.selectedMarkerNode == -1))
                {
                    if (this.scr.globalGridActive)
                    {
                        hitPosition = ODCCDDOCQD.OCOQCCCCQO(this.scr, hitPosition, this.gridKPress);
                    }
                    // A new road collects markers one click at a time. The second marker builds
                    // the road with OCDQDDOCOO(false, false), ends new-road mode, selects marker 1
                    // and refreshes side objects.
                    if (this.scr.newRoadFlag)
                    {
                        Undo.RecordObject(this.scr, "Add Marker");
                        Undo.RegisterCompleteObjectUndo(this.scr.OCCQDDCDOD, "Add Marker");
                        this.scr.OCCQDDCDOD.markersExt.Add(ERMarkerExt.CreateInstance(hitPosition, this.scr.OCCQDDCDOD, 0));
                        if (this.scr.OCCQDDCDOD.markersExt.Count >= 2)
                        {
                            this.scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                            this.scr.newRoadFlag = false;
                            this.scr.OQQCDOODQD = 1;
                            this.scr.selectedObjects.Clear();
                            ODQOOOQCDQ.AddRoadToSelected(ref this.scr.selectedObjects, this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD, ref this.joinRoadsFlag, ref this.alignMarkersFlag);
                            this.SetSerializedMarker2(this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD);
                            ODQOOOQCDQ.UpdateSideObjectsInScene(this.scr);
                        }
                    }
                    else
                    {
                        Undo.RecordObject(this.scr, "Add Marker");
                        Undo.RegisterCompleteObjectUndo(this.OCCCODDQOC, "Add Marker");
                        // A road with one marker, or a selected marker past the first, grows
                        // through OCQDCQDQCQ. With marker 0 selected on a longer road,
                        // HandleAddMarkerAtStart is used. For example, on a five-marker road,
                        // selecting 0 adds at the start while selecting 3 goes through OCQDCQDQCQ.
                        // Both return the new selected index.
                        if ((this.scr.OCCQDDCDOD.markersExt.Count <= 1) || (this.scr.OQQCDOODQD > 0))
                        {
                            this.scr.OQQCDOODQD = this.scr.OCCQDDCDOD.OCQDCQDQCQ(hitPosition, this.scr.OQQCDOODQD);
                        }
                        else
                        {
                            this.scr.OQQCDOODQD = this.scr.OCCQDDCDOD.HandleAddMarkerAtStart(hitPosition, this.scr.OQQCDOODQD);
                        }
                        // When a road reaches two markers, the matching prefab lists are
                        // refreshed, because prefab matching uses the road.
                        if (this.scr.OCCQDDCDOD.markersExt.Count == 2)
                        {
                            this.OOOCODCQCCTmp = ODDQQCQQCOExt.GetMatchingPrefabs(this.scr.OCCQDDCDOD, this.OOOCODCQCC, ref this.dynamicPrefabsTmp, 0);
                            this.OQQDOQCOCCTmp = ODDQQCQQCOExt.GetMatchingPrefabs(this.scr.OCCQDDCDOD, this.OQQDOQCOCC, ref this.customPrefabsTmp, 1);
                        }
                        this.scr.selectedObjects.Clear();
                        markerAdded = ODQOOOQCDQ.AddRoadToSelected(ref this.scr.selectedObjects, this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD, ref this.joinRoadsFlag, ref this.alignMarkersFlag);
                        this.SetSerializedRoad(this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD);
                        OOQQCDDQCC.UnlockSORotation(this.scr.OCCQDDCDOD.soDataExt);
                        ODQOOOQCDQ.UpdateSideObjectsInScene(this.scr);
                    }
                }
                else if ((current.type == EventType.MouseDown) && ((this.ODCOCCDCDD != this.scr.OQQCDOODQD) || (this.OCCCODDQOC != this.scr.OCCQDDCDOD)))
                {
                    if ((this.OCCCODDQOC != null) && current.shift)
                    {
                        List<UnityEngine.Object> objectsToUndo = new List<UnityEngine.Object>();
                        objectsToUndo.Add(this.scr);
                        foreach (SelectedObject selectedObject in this.scr.selectedObjects)
                        {
                            objectsToUndo.Add(selectedObject);
                        }
                        Undo.RecordObjects(objectsToUndo.ToArray(), "Select Marker");
                        this.scr.OCCQDDCDOD = this.OCCCODDQOC;
                        this.scr.OQQCDOODQD = this.ODCOCCDCDD;
                        this.SetSerializedRoad(this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD);
                        markerAdded = ODQOOOQCDQ.AddRoadToSelected(ref this.scr.selectedObjects, this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD, ref this.joinRoadsFlag, ref this.alignMarkersFlag);
                        if (!markerAdded)
                        {
                            this.OCCCODDQOC = null;
                            this.scr.OCCQDDCDOD = null;
                            this.ODCOCCDCDD = -1;
                            this.scr.OQQCDOODQD = -1;
                            this.SetSerializedRoad(this.scr.OCCQDDCDOD, this.scr.OQQCDOODQD);
                        }
                    }
                }
                // Shift+S on release selects every node of the current shape, and
                // selectedMarkerNode points to the middle one. Mathf.RoundToInt rounds halves to
                // even, so 5 nodes give index 2 and 7 nodes give 4. Without node handles it
                // selects markers instead.
                if ((current.keyCode == KeyCode.S) && (current.shift && (current.type == EventType.KeyUp)))
                {
                    if (!this.lockMarkerShortcut)
                    {
                        if (this.scr.OCCQDDCDOD != null)
                        {
                            if (this.scr.enableShapeNodeHandles)
                            {
                                this.scr.selectedMarkerNodes.Clear();
                                if (!this.scr.OCCQDDCDOD.isSideObject)
                                {
                                    this.scr.selectedMarkerNode = Mathf.RoundToInt(((float) this.scr.OCCQDDCDOD.roadShape.Count) * 0.5f);
                                    for (int n = 0; n < this.scr.OCCQDDCDOD.roadShape.Count; n++)
                                    {
                                        this.scr.selectedMarkerNodes.Add(n);
                                    }
                                }
                                else
                                {
                                    // A side-object road has no road shape to select, so node
                                    // handles are switched off and the marker range selection
                                    // below runs instead.
                                    this.scr.enableShapeNodeHandles = false;
                                }
                            }
                            else if (this.scr.enableSOShapeNodeHandles)
                            {
                                if ((this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData.Count > this.scr.OCCQDDCDOD.selectedSO) && (this.scr.OCCQDDCDOD.selectedSO >= 0))
                                {
                                    ERSOMarkerExt soMarker = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO];
                                    if (soMarker.sideObject.objectType == 1)
                                    {
                                        this.scr.selectedMarkerSONodes.Clear();
                                        this.scr.selectedMarkerSONode = Mathf.RoundToInt(((float) soMarker.nodeList.Count) * 0.5f);
                                        for (int n = 0; n < soMarker.nodeList.Count; n++)
                                        {
                                            this.scr.selectedMarkerSONodes.Add(n);
                                        }
                                    }
                                    else
                                    {
                                        this.scr.enableSOShapeNodeHandles = false;
                                    }
                                }
                                else
                                {
                                    this.scr.enableSOShapeNodeHandles = false;
                                }
                            }
                            if (!this.scr.enableShapeNodeHandles && !this.scr.enableSOShapeNodeHandles)
                            {
                                // With exactly one selected object holding two markers, the range
                                // between them is selected, in either order: markers 7 and 3
                                // select 3 to 7. Otherwise every marker of the road is selected.
                                int firstMarker = 0;
                                int lastMarker = this.scr.OCCQDDCDOD.markersExt.Count - 1;
                                if ((this.scr.selectedObjects.Count == 1) && (this.scr.selectedObjects[0].markers.Count == 2))
                                {
                                    firstMarker = this.scr.selectedObjects[0].markers[0];
                                    lastMarker = this.scr.selectedObjects[0].markers[1];
                                    if (lastMarker < firstMarker)
                                    {
                                        firstMarker = this.scr.selectedObjects[0].markers[1];
                                        lastMarker = this.scr.selectedObjects[0].markers[0];
                                    }
                                }
                                this.scr.selectedObjects.Clear();
                                for (int n = firstMarker; n <= lastMarker; n++)
                                {
                                    markerAdded = ODQOOOQCDQ.AddRoadToSelected(ref this.scr.selectedObjects, this.scr.OCCQDDCDOD, n, ref this.joinRoadsFlag, ref this.alignMarkersFlag);
                                }
                            }
                        }
                    }
                    else
                    {
                        this.lockMarkerShortcut = false;
                    }
                }
                // Selected markers are drawn as green spheres. A single one-marker selection first
                // follows the current marker index. A null first entry empties the whole list, and
                // marker indices outside their road are skipped.
                if (this.scr.selectedObjects.Count > 0)
                {
                    if (this.scr.selectedObjects[0] != null)
                    {
                        if ((this.scr.selectedObjects.Count == 1) && (this.scr.selectedObjects[0].markers.Count == 1))
                        {
                            this.scr.selectedObjects[0].markers[0] = this.scr.OQQCDOODQD;
                        }
                        for (int j = 0; j < this.scr.selectedObjects.Count; j++)
                        {
                            if (this.scr.selectedObjects[j].roadScr != null)
                            {
                                for (int m = 0; m < this.scr.selectedObjects[j].markers.Count; m++)
                                {
                                    if ((this.scr.selectedObjects[j].markers[m] >= 0) && (this.scr.selectedObjects[j].markers[m] < this.scr.selectedObjects[j].roadScr.markersExt.Count))
                                    {
                                        Vector3 markerPosition = this.scr.selectedObjects[j].roadScr.markersExt[this.scr.selectedObjects[j].markers[m]].position;
                                        float markerSize = Vector3.Distance(this.camPos, markerPosition);
                                        if (markerSize > 30f)
                                        {
                                            markerSize = 1f + (1.1f * (markerSize / this.scr.markerDistance));
                                        }
                                        else
                                        {
                                            markerSize = 0.3f + (0.865f * (markerSize / 30f));
                                        }
                                        Handles.color = new Color(0.25f, 0.78f, 0.26f, 1f);
                                        Handles.SphereCap(0, markerPosition, this.scr.selectedObjects[j].roadScr.gameObject.transform.rotation, markerSize * this.scr.markerScale);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        this.scr.selectedObjects.Clear();
                    }
                }
                bool shapeNodeClicked = false;
                // Road-shape node editing needs node handles on, an unfinished terrain, a selected
                // road that is not a side object, and a selected marker or shape node. The nodes
                // are drawn from the marker's roadShapeVecsGlobal.
                if (!this.scr.terrainDone && (this.scr.enableShapeNodeHandles && (((this.scr.OCCQDDCDOD != null) && (this.scr.OQQCDOODQD != -1)) || ((this.scr.OCCQDDCDOD != null) && (this.scr.selectedMarkerNode != -1)))))
                {
                    if ((this.scr.OCCQDDCDOD.markersExt.Count > 0) && !this.scr.OCCQDDCDOD.isSideObject)
                    {
                        float closestDistance = 10000f;
                        int closestNode = -1;
                        Vector3 markerPosition = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].position;
                        this.nodeHandleMouseOver = false;
                        Vector3 previousNode = Vector3.zero;
                        for (int n = 0; n < this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].roadShapeVecsGlobal.Count; n++)
                        {
                            Vector3 node = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].roadShapeVecsGlobal[n];
                            float nodeSize = Vector3.Distance(this.camPos, node);
                            float camDistance = nodeSize;
                            if (nodeSize > 30f)
                            {
                                nodeSize = 1f + (1.1f * (nodeSize / this.scr.markerDistance));
                            }
                            else
                            {
                                nodeSize = 0.3f + (0.865f * (nodeSize / 30f));
                            }
                            Vector3 closestPoint = ODDQQCQQCO.OODOQDOQDC(this.rayStart, this.rayEnd, node);
                            float distance = Vector3.Distance(closestPoint, node);
                            float pickRange = 1f;
                            // Near the camera the pick range is 3 / (30 − distance), the same as
                            // for the offset handles, so a node 20 units away is picked within
                            // 0.3.
                            if (camDistance < 30f)
                            {
                                pickRange = (1f / (30f - camDistance)) * 2f * 1.5f;
                            }
                            Handles.color = new Color(0.65f, 0.65f, 0.65f, 0.9f);
                            // Plain nodes are drawn at a quarter size. Selected nodes, or the node
                            // under the pointer, are drawn at half size in a brighter colour.
                            // Consecutive nodes are joined by lines, so the profile can be read.
                            float sizeFactor = 0.25f;
                            if ((this.scr.selectedMarkerNode == n) || EROQODQOQQQOEditor.IsNodeSelected(n, this.scr.selectedMarkerNodes))
                            {
                                Handles.color = new Color(0.55f, 0.7f, 0.95f, 0.9f);
                                sizeFactor = 0.5f;
                            }
                            else if (distance < pickRange)
                            {
                                Handles.color = new Color(0.75f, 0.75f, 0.75f, 0.9f);
                                sizeFactor = 0.5f;
                            }
                            if (n > 0)
                            {
                                Handles.DrawLine(previousNode, node);
                            }
                            previousNode = node;
                            Handles.SphereCap(0, node, this.scr.OCCQDDCDOD.gameObject.transform.rotation, nodeSize * sizeFactor);
                            // Among the nodes within their pick range, the one closest to the
                            // mouse ray wins.
                            if ((distance < closestDistance) && (distance < pickRange))
                            {
                                closestDistance = distance;
                                closestNode = n;
                            }
                        }
                        // A hovered node sets nodeHandleMouseOver, which keeps the marker-select
                        // and empty-click branches above from acting on the next click. Clicking
                        // picks the node; Shift adds it to the node list instead of replacing the
                        // list.
                        if (closestNode != -1)
                        {
                            this.nodeHandleMouseOver = true;
                            if (current.type == EventType.MouseDown)
                            {
                                this.scr.selectedMarkerNode = closestNode;
                                if (!current.shift)
                                {
                                    this.scr.selectedMarkerNodes.Clear();
                                }
                                if (!EROQODQOQQQOEditor.IsNodeSelected(closestNode, this.scr.selectedMarkerNodes))
                                {
                                    this.scr.selectedMarkerNodes.Add(closestNode);
                                }
                                shapeNodeClicked = true;
                            }
                        }
                        if (this.scr.selectedMarkerNode != -1)
                        {
                            // An index past the road's roadShape list ends the event before the
                            // handle is drawn.
                            if (this.scr.selectedMarkerNode >= this.scr.OCCQDDCDOD.roadShape.Count)
                            {
                                return;
                            }
                            Vector3 shapeDirection = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].direction;
                            Vector3 angles = OOCQDDOCOO.GetEulerAngles(shapeDirection);
                            this.positionHandleQuat = Quaternion.identity;
                            this.positionHandleQuat.eulerAngles = angles;
                            Vector3 nodePosition = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].roadShapeVecsGlobal[this.scr.selectedMarkerNode];
                            // The position handle is bracketed by control IDs, as for markers. If
                            // it took the event, the drag counts and nothing is deselected. A
                            // click that hit neither the handle nor a node clears the node
                            // selection.
                            int controlIdBefore = UnityEngine.GUIUtility.GetControlID(this.hashCode, FocusType.Passive);
                            bool eventWasUsed = Event.current.type == EventType.Used;
                            Vector3 movedPosition = Handles.PositionHandle(nodePosition, this.positionHandleQuat);
                            int controlIdAfter = UnityEngine.GUIUtility.GetControlID(this.hashCode, FocusType.Passive);
                            bool usedByHandle = !eventWasUsed && (Event.current.type == EventType.Used);
                            if (((controlIdBefore < UnityEngine.GUIUtility.hotControl) && (UnityEngine.GUIUtility.hotControl < controlIdAfter)) || usedByHandle)
                            {
                                this.wasDraggedFlag = true;
                            }
                            else if ((current.type == EventType.MouseDown) && (closestNode == -1))
                            {
                                this.scr.selectedMarkerNode = -1;
                                this.scr.selectedMarkerNodes.Clear();
                            }
                            if (movedPosition != nodePosition)
                            {
                                Vector2 shapePoint = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].roadShape[this.scr.selectedMarkerNode];
                                Vector2 previousShapePoint = shapePoint;
                                // A mostly vertical move changes the node height by the same
                                // amount. Otherwise the move length changes x: moving toward the
                                // marker pulls x toward zero and moving away pushes it outward.
                                // For example, x = −3 moved 0.5 toward the marker becomes −2.5,
                                // and x = 2 moved 0.5 away becomes 2.5.
                                if ((Mathf.Abs((float) (movedPosition.y - nodePosition.y)) > Mathf.Abs((float) (movedPosition.x - nodePosition.x))) && (Mathf.Abs((float) (movedPosition.y - nodePosition.y)) > Mathf.Abs((float) (movedPosition.z - nodePosition.z))))
                                {
                                    shapePoint.y += movedPosition.y - nodePosition.y;
                                }
                                else
                                {
                                    float moveDistance = Vector3.Distance(movedPosition, nodePosition);
                                    float newToMarker = Vector3.Distance(movedPosition, markerPosition);
                                    float oldToMarker = Vector3.Distance(nodePosition, markerPosition);
                                    if (newToMarker < oldToMarker)
                                    {
                                        if (shapePoint.x < 0f)
                                        {
                                            shapePoint.x += moveDistance;
                                        }
                                        else
                                        {
                                            shapePoint.x -= moveDistance;
                                        }
                                    }
                                    else if (shapePoint.x < 0f)
                                    {
                                        shapePoint.x -= moveDistance;
                                    }
                                    else
                                    {
                                        shapePoint.x += moveDistance;
                                    }
                                }
                                // The marker is recorded for undo before both the 2D shape point
                                // and its cached world position are written.
                                Undo.RecordObject(this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD], "Road Shape Change");
                                this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].roadShape[this.scr.selectedMarkerNode] = shapePoint;
                                this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].roadShapeVecsGlobal[this.scr.selectedMarkerNode] = movedPosition;
                                Vector2 delta = shapePoint - previousShapePoint;
                                // The same change is added to every other selected node. Shift
                                // also moves the nodes farther out on the dragged node's side. For
                                // example, dragging x = 2 with Shift also shifts nodes at 3 and 4,
                                // but not those at 1 or −2.
                                if (this.shiftKey || (this.scr.selectedMarkerNodes.Count > 1))
                                {
                                    for (int n = 0; n < this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].roadShape.Count; n++)
                                    {
                                        if (this.scr.selectedMarkerNode != n)
                                        {
                                            if (EROQODQOQQQOEditor.IsNodeSelected(n, this.scr.selectedMarkerNodes))
                                            {
                                                this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].roadShape[n] += delta;
                                            }
                                            else if (this.shiftKey && ((previousShapePoint.x > 0f) && (this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].roadShape[n].x > previousShapePoint.x)))
                                            {
                                                this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].roadShape[n] += delta;
                                            }
                                            else if (this.shiftKey && ((previousShapePoint.x < 0f) && (this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].roadShape[n].x < previousShapePoint.x)))
                                            {
                                                this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].roadShape[n] += delta;
                                            }
                                        }
                                    }
                                }
                                // Other selected objects get the same change through
                                // UpdateShapeNodesSelectedObjects before the road is rebuilt.
                                // shapeNodeClicked keeps the click from deselecting.
                                UpdateShapeNodesSelectedObjects(this.scr, delta, previousShapePoint);
                                this.scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                                this.wasDraggedFlag = true;
                                shapeNodeClicked = true;
                            }
                        }
                    }
                }
                bool soShapeNodeClicked = false;
                // Side-object shape nodes follow the road-node logic on the selected type-1 side
                // object's nodeList. Differences: no terrainDone check, a smaller pick range (2 /
                // (30 − distance), so 0.2 at 20 units), no undo record, and only the single node
                // index is cleared on an empty click. Side objects are refreshed after each move.
                if (this.scr.enableSOShapeNodeHandles && (((this.scr.OCCQDDCDOD != null) && (this.scr.OQQCDOODQD != -1)) || ((this.scr.OCCQDDCDOD != null) && (this.scr.selectedMarkerSONode != -1))))
                {
                    if (this.scr.OCCQDDCDOD.markersExt.Count > 0)
                    {
                        this.soNodeHandleMouseOver = false;
                        if ((this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData.Count > this.scr.OCCQDDCDOD.selectedSO) && (this.scr.OCCQDDCDOD.selectedSO >= 0))
                        {
                            ERSOMarkerExt soMarker = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].soData[this.scr.OCCQDDCDOD.selectedSO];
                            if ((soMarker.sideObject != null) && (soMarker.sideObject.objectType == 1))
                            {
                                List<Vector3> nodeVecs = soMarker.nodeShapeVecsGlobal;
                                float closestDistance = 10000f;
                                int closestNode = -1;
                                Vector3 markerPosition = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].position;
                                Vector3 previousNode = Vector3.zero;
                                for (int n = 0; n < nodeVecs.Count; n++)
                                {
                                    Vector3 node = nodeVecs[n];
                                    float nodeSize = Vector3.Distance(this.camPos, node);
                                    float camDistance = nodeSize;
                                    if (nodeSize > 30f)
                                    {
                                        nodeSize = 1f + (1.1f * (nodeSize / this.scr.markerDistance));
                                    }
                                    else
                                    {
                                        nodeSize = 0.3f + (0.865f * (nodeSize / 30f));
                                    }
                                    Vector3 closestPoint = ODDQQCQQCO.OODOQDOQDC(this.rayStart, this.rayEnd, node);
                                    float distance = Vector3.Distance(closestPoint, node);
                                    float pickRange = 1f;
                                    if (camDistance < 30f)
                                    {
                                        pickRange = (1f / (30f - camDistance)) * 2f;
                                    }
                                    Handles.color = new Color(0.65f, 0.65f, 0.65f, 0.9f);
                                    float sizeFactor = 0.25f;
                                    if ((this.scr.selectedMarkerSONode == n) || EROQODQOQQQOEditor.IsNodeSelected(n, this.scr.selectedMarkerSONodes))
                                    {
                                        Handles.color = new Color(0.55f, 0.7f, 0.95f, 0.9f);
                                        sizeFactor = 0.5f;
                                    }
                                    else if (distance < pickRange)
                                    {
                                        Handles.color = new Color(0.75f, 0.75f, 0.75f, 0.9f);
                                        sizeFactor = 0.5f;
                                    }
                                    if (n > 0)
                                    {
                                        Handles.DrawLine(previousNode, node);
                                    }
                                    previousNode = node;
                                    Handles.SphereCap(0, node, this.scr.OCCQDDCDOD.gameObject.transform.rotation, nodeSize * sizeFactor);
                                    if ((distance < closestDistance) && (distance < pickRange))
                                    {
                                        closestDistance = distance;
                                        closestNode = n;
                                    }
                                }
                                if (closestNode != -1)
                                {
                                    this.soNodeHandleMouseOver = true;
                                    if (current.type == EventType.MouseDown)
                                    {
                                        this.scr.selectedMarkerSONode = closestNode;
                                        if (!current.shift)
                                        {
                                            this.scr.selectedMarkerSONodes.Clear();
                                        }
                                        if (!EROQODQOQQQOEditor.IsNodeSelected(closestNode, this.scr.selectedMarkerSONodes))
                                        {
                                            this.scr.selectedMarkerSONodes.Add(closestNode);
                                        }
                                        soShapeNodeClicked = true;
                                    }
                                }
                                if (this.scr.selectedMarkerSONode != -1)
                                {
                                    Vector3 shapeDirection = this.scr.OCCQDDCDOD.markersExt[this.scr.OQQCDOODQD].direction;
                                    Vector3 angles = OOCQDDOCOO.GetEulerAngles(shapeDirection);
                                    this.positionHandleQuat = Quaternion.identity;
                                    this.positionHandleQuat.eulerAngles = angles;
                                    Vector3 nodePosition = nodeVecs[this.scr.selectedMarkerSONode];
                                    int controlIdBefore = UnityEngine.GUIUtility.GetControlID(this.hashCode, FocusType.Passive);
                                    bool eventWasUsed = Event.current.type == EventType.Used;
                                    Vector3 movedPosition = Handles.PositionHandle(nodePosition, this.positionHandleQuat);
                                    int controlIdAfter = UnityEngine.GUIUtility.GetControlID(this.hashCode, FocusType.Passive);
                                    bool usedByHandle = !eventWasUsed && (Event.current.type == EventType.Used);
                                    if (((controlIdBefore < UnityEngine.GUIUtility.hotControl) && (UnityEngine.GUIUtility.hotControl < controlIdAfter)) || usedByHandle)
                                    {
                                        this.wasDraggedFlag = true;
                                    }
                                    else if ((current.type == EventType.MouseDown) && (closestNode == -1))
                                    {
                                        this.scr.selectedMarkerSONode = -1;
                                    }
                                    if (movedPosition != nodePosition)
                                    {
                                        Vector2 shapePoint = soMarker.nodeList[this.scr.selectedMarkerSONode];
                                        Vector2 previousShapePoint = shapePoint;
                                        if ((Mathf.Abs((float) (movedPosition.y - nodePosition.y)) > Mathf.Abs((float) (movedPosition.x - nodePosition.x))) && (Mathf.Abs((float) (movedPosition.y - nodePosition.y)) > Mathf.Abs((float) (movedPosition.z - nodePosition.z))))
                                        {
                                            shapePoint.y += movedPosition.y - nodePosition.y;
                                        }
                                        else
                                        {
                                            float moveDistance = Vector3.Distance(movedPosition, nodePosition);
                                            float newToMarker = Vector3.Distance(movedPosition, markerPosition);
                                            float oldToMarker = Vector3.Distance(nodePosition, markerPosition);
                                            if (newToMarker < oldToMarker)
                                            {
                                                if (shapePoint.x < 0f)
                                                {
                                                    shapePoint.x += moveDistance;
                                                }
                                                else
                                                {
                                                    shapePoint.x -= moveDistance;
                                                }
                                            }
                                            else if (shapePoint.x < 0f)
                                            {
                                                shapePoint.x -= moveDistance;
                                            }
                                            else
                                            {
                                                shapePoint.x += moveDistance;
                                            }
                                        }
                                        soMarker.nodeList[this.scr.selectedMarkerSONode] = shapePoint;
                                        soMarker.nodeShapeVecsGlobal[this.scr.selectedMarkerSONode] = movedPosition;
                                        Vector2 delta = shapePoint - previousShapePoint;
                                        if (this.shiftKey || (this.scr.selectedMarkerSONodes.Count > 1))
                                        {
                                            for (int n = 0; n < soMarker.nodeList.Count; n++)
                                            {
                                                if (this.scr.selectedMarkerSONode != n)
                                                {
                                                    if (EROQODQOQQQOEditor.IsNodeSelected(n, this.scr.selectedMarkerSONodes))
                                                    {
                                                        soMarker.nodeList[n] += delta;
                                                    }
                                                    else if (this.shiftKey && ((previousShapePoint.x > 0f) && (soMarker.nodeList[n].x > previousShapePoint.x)))
                                                    {
                                                        soMarker.nodeList[n] += delta;
                                                    }
                                                    else if (this.shiftKey && ((previousShapePoint.x < 0f) && (soMarker.nodeList[n].x < previousShapePoint.x)))
                                                    {
                                                        soMarker.nodeList[n] += delta;
                                                    }
                                                }
                                            }
                                        }
                                        UpdateSoShapeNodesSelectedObjects(this.scr, delta, previousShapePoint);
                                        this.scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                                        ODQOOOQCDQ.UpdateSideObjectsInScene(this.scr);
                                        this.wasDraggedFlag = true;
                                        soShapeNodeClicked = true;
                                    }
                                }
                            }
                        }
                    }
                }
                // A plain click that no handle, drag or new prefab claimed drops the crossing
                // prefab, unless a prefab was just clicked. Without Shift, and with no road marker
                // in range and no node clicked, it also clears the road, marker and node
                // selections. Placement mode ends either way.
                if ((current.type == EventType.MouseDown) && deselectOnClick && !this.lockPrefabSelection && !this.scr.newRoadFlag)
                {
                    if (!this.wasDraggedFlag)
                    {
                        if (!this.prefabClicked)
                        {
                            this.scr.ODDCQCCQDQScript = null;
                            this.OQCCCOQCDC = 0;
                        }
                        else
                        {
                            this.prefabClicked = false;
                        }
                        if ((!current.shift && (this.roadMarkerWithinRange == -1)) && (!shapeNodeClicked && !soShapeNodeClicked))
                        {
                            this.scr.OCCQDDCDOD = null;
                            this.scr.selectedRoadSOMarker = -1;
                            this.scr.OQQCDOODQD = -1;
                            this.scr.selectedMarkerNode = -1;
                            this.scr.selectedMarkerSONode = -1;
                            this.scr.selectedObjects.Clear();
                            this.scr.selectedMarkerSONodes.Clear();
                            this.scr.selectedMarkerNodes.Clear();
                        }
                        this.OQCOCOODQC = false;
                        this.ODDDCQCQQD = false;
                        this.OQQQDCOQCC = -1;
                        this.OOCDDDQCQD = -1;
                    }
                    this.wasDraggedFlag = false;
                }
                else if (current.type == EventType.MouseUp)
                {
                    this.lockPrefabSelection = false;
                    this.prefabClicked = false;
                }
                else if (!this.OCCCQQQQCQ)
                {
                    this.prefabClicked = false;
                }
                if (this.scr.OCCQDDCDOD != null)
                {
                    if (this.debugHandles)
                    {
                        OCQOQCQQDC.DrawHandles(this.scr.OCCQDDCDOD, this.scr);
                    }
                }
                // Every point in terrainHits is marked by a sphere of size 1.
                for (int k = 0; k < this.scr.terrainHits.Count; k++)
                {
                    Handles.color = new Color(0.55f, 0.7f, 0.85f, 0.9f);
                    Handles.SphereCap(0, this.scr.terrainHits[k], Quaternion.identity, 1f);
                }
                // The network object is held at position zero, with the rotation in ODOOQCQDDC and
                // the scale in ODDDCCOOOQ. Any move, rotate or scale applied to it is undone on
                // the next event, including the temporary offset used by the connection test.
                if (this.scr.gameObject.transform.position != Vector3.zero)
                {
                    this.scr.gameObject.transform.position = Vector3.zero;
                }
                if (this.scr.gameObject.transform.eulerAngles != this.ODOOQOCDOD)
                {
                    this.scr.gameObject.transform.eulerAngles = this.ODOOQOCDOD;
                }
                if (this.scr.gameObject.transform.localScale != this.ODDDCCOOOQ)
                {
                    this.scr.gameObject.transform.localScale = this.ODDDCCOOOQ;
                }
                // A side-object road also shows its spline as a dark polyline through neighbouring
                // splinePoints.
                if ((this.scr.OCCQDDCDOD != null) && this.scr.OCCQDDCDOD.isSideObject)
                {
                    Handles.color = new Color(0.19f, 0.23f, 0.3f, 1f);
                    for (int l = 0; l < (this.scr.OCCQDDCDOD.splinePoints.Count - 1); l++)
                    {
                        Handles.DrawLine(this.scr.OCCQDDCDOD.splinePoints[l], this.scr.OCCQDDCDOD.splinePoints[l + 1]);
                    }
                }
            }
        }
    }
}
