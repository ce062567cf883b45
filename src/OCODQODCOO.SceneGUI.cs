/*
 * Handles every scene-view event for the road network editor while the network is unlocked. It
 * first draws the grid window, then, for events that are not right-button or Alt camera moves,
 * turns mouse and key input into selecting, adding, moving and removing roads, markers, shape
 * nodes, side objects and connection prefabs, and draws their handles. State is split between the
 * edited component scr and editor fields that carry over between events, such as hover candidates,
 * the double-click counter and drag flags. Rays and per-event flags come first, handles are drawn
 * next, and deselection runs last, only when no handle claimed the click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor {
	public partial class OCODQODCOO : Editor {
		
		/// <summary>
		/// Unity calls OnSceneGUI for each scene-view event (layout, repaint, mouse and key) while
		/// this editor's target is selected, so every branch below must tolerate being run many
		/// times per frame and should act only on the event types it tests for.
		/// </summary>
		public void OnSceneGUI() {
			// A locked network ignores all scene input; nothing is drawn or changed and the
			// transform reset at the end is skipped as well.
			if(scr.lockRoadNetwork) return;
			
			// Keeps the local-grid flag consistent with the grid list: an active local grid with
			// no grids defined is switched off before the window and grid drawing read it.
			if(scr.localGridActive && scr.localGrids.Count == 0) scr.localGridActive = false;
			if (scr.globalGridActive || scr.localGridActive){
				Handles.BeginGUI();
				// The window is placed 170 px from the right and 85 px from the bottom of the
				// scene view, 150 by 50 px, and DoGrid fills it; BeginGUI and EndGUI are needed so
				// this 2D GUI draws in screen space over the 3D view.
				Rect grab = GUILayout.Window(0,new Rect(Screen.width - 170, Screen.height - 85,150,50), DoGrid, "Active Grid");
				Handles.EndGUI();
			}
			
			// Copies the texture reference from the component each event so helpers that read tex
			// see the current value.
			tex = scr.tex;

			// Hides Unity's built-in transform gizmo so only this editor's own handles appear on
			// the network.
			Tools.hidden = true;
            Event e = Event.current;

            // Runs for every event that passes the lock check, including the right-button and Alt
            // navigation events that the editing block below filters out.
            ERSceneGUI.ODCCCCCODD(scr, this);
			
			// Toolbar index 4 is the page the L grid shortcut switches to; its scene drawing
			// happens only while the scene-roads foldout is open.
			if(scr.toolbarInt == 4){
                if (scr.sceneRoadsFoldOut)
                {
                    ERGeneralSettingsEditor.OnSceneGUI(scr);
                }
			}
			
			// Right-button events and Alt without Shift or Control are camera navigation in the
			// scene view; the whole editing block below is skipped for them, so nothing is
			// selected, added or moved while orbiting or zooming.
			if(e.button == 1 || (e.alt && !e.shift && !e.control)){
				//do nothing
			}else{
			
				
				
			// The editor's hash code is the hint for every GetControlID call below, so the
			// before-and-after ID pairs that bracket a handle come from the same sequence within
			// one event.
			hashCode = this.GetHashCode();
			
			// Stored in a field so the shape-node drag code further down can tell whether Shift
			// should also push the outer nodes along.
			shiftKey = false;
			if(e.shift) shiftKey = true;
			
			//grid
			gridKPress = false;
			
			int hotControl = GUIUtility.hotControl;
						
			bool wasHotControl = false;
			// When hotControlFlag is set, the selection saved in an earlier event is restored and
			// wasHotControl records this, so the marker-click code below keeps the selection
			// instead of clearing it when the same marker is clicked again.
			if(hotControlFlag){
				wasHotControl = true;
				scr.selectedObjects.Clear();
				scr.selectedObjects.AddRange(tmpSelectedObjects);
			}
			// Snapshots the current selection for a later restore; an empty selection never
			// overwrites the snapshot, so the last non-empty selection survives.
			if(scr.selectedObjects.Count != 0){
				tmpSelectedObjects.Clear();
				tmpSelectedObjects.AddRange(scr.selectedObjects);
			}
			
			//destroy road network
			if(e.keyCode == KeyCode.Delete){
				// Delete is caught on both key down and key up; both are consumed and hot control
				// is released so Unity's own delete does not act on the selection.
				GUIUtility.hotControl = 0;
				// The type must be read before Event.Use, which changes the event type to Used.
				bool deleteKeyUp = e.type == EventType.KeyUp;
				Event.current.Use();
				// Only the non-KeyUp event asks for confirmation, so one press of Delete shows a
				// single dialog.
				if(!deleteKeyUp){
					if(EditorUtility.DisplayDialog("Destroy Road Network", "Are you sure you want to delete the complete road network?\n\nTo delete the selected object use; SHIFT + R", "yes", "no")){
						// Destroying the network's own GameObject returns at once, since
						// everything below reads scr.
						DestroyImmediate(scr.gameObject);
						return;
					}
				}
			}
			
			// Per-event flags: doMarkerFlag marks a plain left click for side-object marker
			// picking, alignCheck allows the deselection at the end of the method, and
			// enableAddMarkerShortcut is raised by the Shift-click branches and consumed by the
			// add-marker block.
			bool hitCollider = false;
			bool doMarkerFlag = false;
			bool alignCheck = false;
			bool markersJoinedFlag = false;
			wasDraggedFlag = false;
			lockPrefabSelection = false;
			bool terrainDownCheck = false;
			bool enableAddMarkerShortcut = false;
			
			// Only a plain left press with no modifier keys sets these flags; Shift, Alt and
			// Control presses are handled by their own branches further down.
			if(e.type == EventType.MouseDown && !e.shift && !e.alt && !e.control && e.button == 0){ //left mouse down
				doMarkerFlag = true;
				// alignCheck is set only when a connection prefab or a road is already selected,
				// so the end-of-method deselection has something to clear.
				if(scr.ODCDOCDCCOScript != null || scr.OQODDCQDQQ != null){
					alignCheck = true;
				}
				
				//check if crossing or roundabout prefab have been clicked
				C00A0 = true;
				// OCDQQOCDDO is an element index into OQDDCQDQDC.crossingElements, with -1 for
				// none; when that element has no connected road, the road, marker, side-object
				// marker and shape-node selections and the hovered marker candidates are all
				// cleared on press.
				if(OCDQQOCDDO != -1){
					if(OQDDCQDQDC != null){
						if(OQDDCQDQDC.crossingElements[OCDQQOCDDO].connectedRoad == null){
							scr.OQODDCQDQQ = null;
							OOODODOQOD = null;
							scr.OCQQOOQCDQ = scr.selectedRoadSOMarker = scr.selectedMarkerNode = -1;
							ODQQDQQDDQ = -1;
						}
					}
				}else{
					// Without an explicit element index, the prefab's own nodeWithinRange is
					// checked the same way, and -1 there skips the check.
					if(OQDDCQDQDC != null){
						if(OQDDCQDQDC.nodeWithinRange != -1){
							if(OQDDCQDQDC != null){
								if(OQDDCQDQDC.crossingElements[OQDDCQDQDC.nodeWithinRange].connectedRoad == null){
									scr.OQODDCQDQQ = null;
									OOODODOQOD = null;
									scr.OCQQOOQCDQ = scr.selectedRoadSOMarker = scr.selectedMarkerNode = -1;
									ODQQDQQDDQ = -1;
								}
							}
						}
					}
				}
			} else if(e.type == EventType.MouseUp){ //mouse up
				// MouseUp ends every press-scoped state: zoom tracking, the drag flag OCDDQOQOCO,
				// C00A0 and detach.
				zoomView = false;
				OCDDQOQOCO = false;
				C00A0 = false;
				detachFlag = false;
				
				terrainDownCheck = true;
				
				// After a drag that set dirtyOnSceneBool, with a grid active, the selected marker
				// (or, when no marker is selected, the selected connection prefab) is passed
				// through the grid functions once on release and its road or object rebuilt, so
				// the grid adjustment is applied when the drag ends.
				if(scr.dirtyOnSceneBool && (scr.globalGridActive || scr.localGridActive)){
					
					if(scr.OQODDCQDQQ != null && scr.OCQQOOQCDQ >= 0){
						Vector3 tmpPos = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position;
						scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position = ERGridUtility.OCDCQCDCOO(scr, tmpPos, gridKPress);
						scr.OQODDCQDQQ.UpdateRoad();
					}else if(scr.ODCDOCDCCOScript != null){
						Vector3 tmpPos = scr.ODCDOCDCCOScript.transform.position;
						scr.ODCDOCDCCOScript.transform.position = ERGridUtility.OQDDDOOCDQ(scr, tmpPos, scr.ODCDOCDCCOScript.transform, e);
						scr.ODCDOCDCCOScript.UpdateObject(true);
					}
				}
				
				//update
				if(scr.RoadObjectsSoUpdates.Count > 0){
					EREditorUtility.UpdateSideObjectsInScene(scr);
				}
				
				// Both scale slider values return to 1, the neutral value the scale handles start
				// from on the next press.
				scalerFloatX = 1;
				scalerFloatY = 1;
				scr.dirtyOnSceneBool = false;
			}
			
			//double click detection
				if(e.type == EventType.MouseDown){
					// Double-click detection: gf records a MouseDown, and the next event of
					// another type counts one click in gc. The first click stamps gd with the
					// editor time in seconds; a second click within ge seconds of it resets the
					// new-road settings, while a slower one clears the counter. Example: if ge
					// were 0.3, clicks at 10.0 s and 10.2 s reach gc 2 inside the window.
					gf = true;
				}else if(gf && e.type != EventType.MouseDown){
					gc++;
					gf = false;
				}
				
				// Counting stops at two clicks; both paths below return gc and gd to zero, so a
				// third click starts a new count.
				if(gc >= 1 && gc < 3){
					// A gd of zero means no first click is stamped yet.
					if(gc == 1 && gd == 0) gd = (float)EditorApplication.timeSinceStartup;
					if((float)EditorApplication.timeSinceStartup-gd > ge)
					{gc = 0;gd = 0;}
					else if(gc == 2){
						gd = 0; gc = 0;
						// A double click closes the road settings and puts the new-road type back
						// to index 0 and the UV tiling back to 1.
						showRoadSettings = false;
						scr.selectedNewRoadType = 0;
						tmpNewRoadUVTiling = 1;
					}
				}
			
			//keep track of right mouse zoom
			if(e.button == 1 && e.type != EventType.MouseUp) zoomView = true;
			
			//don't allow marker shortcut in zoommode
			if(zoomView && e.keyCode == KeyCode.S && !e.control){
				// While zooming, S sets lockMarkerShortcut, so the S key-up handler further down
				// only clears this lock instead of selecting markers.
				lockMarkerShortcut = true;
			}
			
			//Keeps the edit buttons visible after a right mouse button zoom
			if(OCDDQOQOCO && scr.OQDODCQDOOScript == null && scr.OQODDCQDQQ == null) OCDDQOQOCO = false;

			//Handle selection
			if(Tools.current == Tool.View){
				// Maps Unity's active tool to scr.handleSelection and OOOQOOCQCQ; in the
				// connection-prefab handle code OOOQOOCQCQ 0 draws the position handle and 1 the
				// rotation handle, and the View tool gives -1 so neither is drawn.
				scr.handleSelection = -1;
				OOOQOOCQCQ = -1;
			}else if(Tools.current == Tool.Move){
				scr.handleSelection = 0;
				scr.handleSelection = 1;
				OOOQOOCQCQ = 0;
			}else if(Tools.current == Tool.Rotate){
				scr.handleSelection = 2;
				OOOQOOCQCQ = 1;
			}else if(Tools.current == Tool.Scale){
				scr.handleSelection = 3;
				OOOQOOCQCQ = 2;
			}else{
				scr.handleSelection = 0;
				OOOQOOCQCQ = 0;
			}
			
			//find terrain and terrain collider
			Collider terrainCollider = null;
			// Null when the scene has no active terrain.
			if(Terrain.activeTerrain != null) terrainCollider = Terrain.activeTerrain.GetComponent<TerrainCollider>();

			//do the rays...
			Vector3 rayHit = Vector3.zero;
			// Until the physics ray below hits, rayStart and rayEnd stay zero for this event; the
			// closest-point tests for nodes and side-object markers read them.
			Vector3 terrainRayHit = Vector3.zero;
			rayStart = Vector3.zero; //these are replaced by realtime raycast values later on in script
			rayEnd = Vector3.zero; //these are replaced by realtime raycast values later on in script
			Vector2 mousePos = e.mousePosition;
			// The raw GUI mouse position is kept in the static field, while the local copy is
			// flipped into bottom-up screen coordinates with a further 40-pixel shift.
			OCODQODCOO.mousePos = mousePos;
			mousePos.y = Screen.height - mousePos.y - 40;
			
			Ray terrainCheckRay = new Ray();
			// The main ray through the mouse cursor, used by the physics cast and passed to
			// GetPosByRay.
			Ray ray = HandleUtility.GUIPointToWorldRay(e.mousePosition);
			if(scr.OQODDCQDQQ != null){//detect terrain down
				// Terrain-down probe: only for an open road whose selected marker is its first or
				// last, and with more than five spline points so indexes 0, 1, Count-2 and Count-1
				// all exist.
				if(!scr.OQODDCQDQQ.closedTrack && (scr.OCQQOOQCDQ == 0 || scr.OCQQOOQCDQ == scr.OQODDCQDQQ.markersExt.Count - 1) && scr.OQODDCQDQQ.soSplinePoints.Count > 5){
					Vector3 terrainCheckLocation = Vector3.zero;
					
					if(scr.OCQQOOQCDQ == 0){
						// The probe point lies one unit beyond the end marker along the end spline
						// segment. Example: spline points (0,0,0) and (0,0,2) at the start give
						// direction (0,0,-1), so the probe sits one unit behind marker 0.
						terrainCheckLocation = scr.OQODDCQDQQ.markersExt[0].position + ((scr.OQODDCQDQQ.soSplinePoints[0] - scr.OQODDCQDQQ.soSplinePoints[1]).normalized * 1);
					}else{
						int n = scr.OQODDCQDQQ.markersExt.Count - 1;
						terrainCheckLocation = scr.OQODDCQDQQ.markersExt[n].position + ((scr.OQODDCQDQQ.soSplinePoints[scr.OQODDCQDQQ.soSplinePoints.Count - 1] - scr.OQODDCQDQQ.soSplinePoints[scr.OQODDCQDQQ.soSplinePoints.Count - 2]).normalized * 1);
					}
					// The probe ray starts 100 units above that point and is cast 500 units down.
					terrainCheckLocation.y += 100;
					
					terrainCheckRay.origin = terrainCheckLocation;
					terrainCheckRay.direction = Vector3.down;
					// The network is moved to (0,2,0) for the probe and must be put back at the
					// origin afterwards; the end of this method also forces it back to zero.
					scr.transform.position = new Vector3(0,2,0);
					RaycastHit terrainCheckHit;
												
					if(Physics.Raycast(terrainCheckRay, out terrainCheckHit, 500)){
						if(terrainCheckHit.transform.GetComponent<ERModularRoad>()){
							ERModularRoad terrainCheckScript = terrainCheckHit.transform.GetComponent<ERModularRoad>();
							
							int checkingMarkerNode = 0;
							// OQCDQQOOOQ returns Vector3.zero when nothing is found and fills
							// checkingMarkerNode by reference.
							Vector3 testTerrainRayHit = ERGridUtility.OQCDQQOOOQ(terrainCheckHit.point, terrainCheckScript, scr.OQODDCQDQQ, scr.OCQQOOQCDQ, ref checkingMarkerNode);
						
							bool okToViewProbe = true;
							// A zero point skips the check and leaves okToViewProbe true;
							// otherwise OOODCQOOQQ is first called with its last two flags true,
							// false, and on MouseUp the same call is repeated with them swapped.
							if(testTerrainRayHit != Vector3.zero) okToViewProbe = ERConnectionsEditor.OOODCQOOQQ(scr, dynamicPrefabs, customPrefabs, dynamicPrefabNames, customPrefabNames, terrainCheckHit.transform.GetComponent<ERModularRoad>(), testTerrainRayHit, checkingMarkerNode, true, false);
							if(okToViewProbe){												
								Handles.color = new Color(.35f, .5f, .9f, .35f);
								// The blue disc has half the hit road's width as radius, so its
								// diameter matches the road width.
								Handles.DrawSolidDisc(testTerrainRayHit, Vector3.up, terrainCheckScript.GetRoadWidth()*0.5f);
								
								if(e.type == EventType.MouseUp){
									scr.transform.position = Vector3.zero;
									ERConnectionsEditor.OOODCQOOQQ(scr, dynamicPrefabs, customPrefabs, dynamicPrefabNames, customPrefabNames, terrainCheckHit.transform.GetComponent<ERModularRoad>(), testTerrainRayHit, checkingMarkerNode, false, true);
								}
							}
						}
					}
					scr.transform.position = Vector3.zero;
				}
			}

			RaycastHit hit;
			// The cast reaches 5000 units; on a hit, rayEnd is placed 10000 units along the ray,
			// giving the line segment that the node and side-object proximity tests measure
			// against.
			if(Physics.Raycast(ray, out hit, 5000)){
				rayHit = hit.point;
				rayStart = ray.origin;
				rayEnd = rayStart + 10000 * ray.direction;

				EditorUtility.SetDirty (target);
			}

			//Grid handling & snap marker to nearest grid intersection
			if(e.keyCode == KeyCode.J && e.type == EventType.KeyUp && !e.shift){
				// J toggles the global grid; turning it on turns off the local grid, and clears
				// the selected local grid's flag only when that index is in range.
				scr.globalGridActive = !scr.globalGridActive;
				if(scr.globalGridActive){
					scr.localGridActive = false;
					if(scr.localGrids.Count > scr.selectedLocalGrid) scr.localGrids[scr.selectedLocalGrid].gridActive = false;
				}
			}
			
			// K toggles the local grid only when at least one exists; an out-of-range selected
			// index wraps to 0 first, and turning local on turns global off.
			if(e.keyCode == KeyCode.K && e.type == EventType.KeyUp && !e.shift){
				if(scr.localGrids.Count > 0){
					scr.localGridActive = !scr.localGridActive;
					if(scr.selectedLocalGrid >= scr.localGrids.Count) scr.selectedLocalGrid = 0;
					scr.localGrids[scr.selectedLocalGrid].gridActive = scr.localGridActive;
					if(scr.localGridActive) scr.globalGridActive = false;
				}
			}
			
			// L first activates local grids if they are off, then always advances
			// selectedLocalGrid with wraparound so only the new grid has gridActive, switches the
			// toolbar to page 4 and focuses the SelectedGrid control. Example: three grids, local
			// off, index 0: the first block activates grid 0, the second moves on to grid 1.
			if(e.keyCode == KeyCode.L && e.type == EventType.KeyUp && !e.shift){
				if(!scr.localGridActive && scr.localGrids.Count > 0){
					scr.localGridActive = true;
					if(scr.selectedLocalGrid >= scr.localGrids.Count) scr.selectedLocalGrid = 0;
					scr.localGrids[scr.selectedLocalGrid].gridActive = scr.localGridActive;
					if(scr.localGridActive) scr.globalGridActive = false;
				}
				if(scr.localGrids.Count > 0){
					foreach(ERLocalGrid grid in scr.localGrids) grid.gridActive = false;
					scr.selectedLocalGrid++;
					if(scr.selectedLocalGrid >= scr.localGrids.Count) scr.selectedLocalGrid = 0;
					scr.localGrids[scr.selectedLocalGrid].gridActive = true;
					scr.localGridActive = true;
					scr.toolbarInt = 4;
					GUI.FocusControl("SelectedGrid");
				}
			}
			
			//draw global grid
			if(scr.globalGridActive){
				// The global grid is drawn around the point where a ray through the screen centre
				// hits geometry within 3000 units; with no hit, no grid is drawn this event.
				Ray testRay = HandleUtility.GUIPointToWorldRay(new Vector2(0.5f * Screen.width, 0.5f* Screen.height));
				RaycastHit testHit;
				if(Physics.Raycast(testRay, out testHit, 3000)){
					ERGridUtility.OOCCDDDQQC(scr, testHit.point);
				}
			}
			
			//draw local grid
			if(scr.localGrids.Count > 0){
				// The local grid follows the same centre-ray rule for the selected grid, and only
				// while its own gridActive flag is set.
				if(scr.localGrids[scr.selectedLocalGrid] != null){
					if(scr.localGrids[scr.selectedLocalGrid].gridActive){
						
						Ray testRay = HandleUtility.GUIPointToWorldRay(new Vector2(0.5f * Screen.width, 0.5f* Screen.height));
						RaycastHit testHit;
						if(Physics.Raycast(testRay, out testHit, 3000)){
							ERGridUtility.DrawLocalGrid(scr, testHit.point);
						}
					}
				}
			}
			
			//ray for other objects than the terrain
			bool rayWasSetByKey = false;
			// When S is held without Control, or the physics ray found nothing, the point comes
			// from GetPosByRay with the selected road and marker instead; since zero is the no-hit
			// value, a real hit exactly at the world origin is treated as a miss.
			if((e.keyCode == KeyCode.S && !e.control) || rayHit == Vector3.zero){
				rayHit = EREditorUtility.GetPosByRay(ray, scr.OQODDCQDQQ, scr.OCQQOOQCDQ);
				rayWasSetByKey = true;
			}
		
			//perform terrain correction on mouse down and drag
			if(!rayWasSetByKey && (e.type == EventType.MouseDown || e.type == EventType.MouseDrag)){
				// Ground-floating of the hit point runs on press and drag only for physics hits
				// and only when no connection prefab is selected.
				if(scr.ODCDOCDCCOScript == null){
					scr.FloatMarkerToGround(ref rayHit);
				}
			}
			
			//hide/show items while in scene view
			if(e.keyCode == KeyCode.L && e.type == EventType.KeyUp && e.shift){
                // Shift+L toggles hiding locked objects with undo and rebuilds roadScripts from
                // all child roads under the new setting.
                Undo.RecordObject(scr, "Exclude Locked Objects");
                scr.hideLockedObjects = !scr.hideLockedObjects;
				roadScripts = EREditorUtility.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), scr.hideLockedObjects, null);
				
				SceneView.lastActiveSceneView.Repaint();
			}

			if(e.keyCode == KeyCode.H && e.type == EventType.KeyUp){
				// H toggles side-object handles; turning them on turns off road shape-node
				// handles, turning them off also ends side-object shape-node editing, so these
				// modes stay exclusive.
				scr.enableSOHandles = !scr.enableSOHandles;
				if(scr.enableSOHandles) scr.enableShapeNodeHandles = false;
				else if(scr.enableSOShapeNodeHandles) scr.enableSOShapeNodeHandles = false;
			}
						
			if(e.keyCode == KeyCode.N && e.type == EventType.KeyUp){
				// N toggles road shape-node handles; on clears the side-object modes and their
				// node selection, off clears the road node selection.
				scr.enableShapeNodeHandles = !scr.enableShapeNodeHandles;
				if(scr.enableShapeNodeHandles){
					scr.enableSOHandles = false;
					scr.enableSOShapeNodeHandles = false;
					scr.selectedMarkerSONode = -1;
					scr.selectedMarkerSONodes.Clear();
				}else{
					scr.selectedMarkerNode = -1;
					scr.selectedMarkerNodes.Clear();
				}
			}
			
			if(e.keyCode == KeyCode.B && e.type == EventType.KeyUp){
				// B toggles side-object shape-node editing only when the selected side-object
				// index is valid for the selected marker and its side object has objectType 1; on
				// clears the other handle modes and road node selection, off clears the
				// side-object node selection.
				if(scr.OQODDCQDQQ != null){
					if(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData.Count > scr.OQODDCQDQQ.selectedSO && scr.OQODDCQDQQ.selectedSO >= 0){
						if(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].sideObject != null){
							if(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].sideObject.objectType == 1){
								scr.enableSOShapeNodeHandles = !scr.enableSOShapeNodeHandles;
								if(scr.enableSOShapeNodeHandles){
									scr.enableSOHandles = false;
									scr.enableShapeNodeHandles = false;
									scr.selectedMarkerNode = -1;
									scr.selectedMarkerNodes.Clear();
								}else{
									scr.selectedMarkerSONode = -1;
									scr.selectedMarkerSONodes.Clear();
								}
							}
						}
					}
				}
			}
			
			// Set only when dragging with neither a road nor a connection prefab selected; it is
			// passed to ODOOCCDQQQ with the drag flag.
			bool doMarkerFlag2 = false; //detach road from parent in dragging
			if(e.type == EventType.MouseDrag){
				// OCDDQOQOCO stays true from the first drag event until MouseUp, and is also
				// cleared when neither a prefab nor a road is selected.
				OCDDQOQOCO = true;
				wasDraggedFlag = true;
				
				if(scr.OQODDCQDQQ == null && scr.OQDODCQDOOScript == null){
					doMarkerFlag2 = true;
				}
			}
			
			markerChange = false;
			
			if(((e.type == EventType.MouseDown && e.button == 0) || e.keyCode == KeyCode.I) && !scr.newRoadFlag && !showRoadSettings){
				if(scr.OQODDCQDQQ != null && rayHit != Vector3.zero && (e.keyCode == KeyCode.I || e.shift) && !scr.terrainDone){//add markers to a road
					
					if(e.keyCode == KeyCode.I && !B00AA && !scr.terrainDone){//inserting a marker
                        
                        // Both the network and the road are recorded before the insert so one undo
                        // restores both.
                        Undo.RecordObject(scr, "Insert Marker");
                        Undo.RegisterCompleteObjectUndo(scr.OQODDCQDQQ, "Insert Marker");
						
						if(scr.globalGridActive){
							rayHit = ERGridUtility.OCDCQCDCOO(scr, rayHit, gridKPress);
						}
						
						scr.OQODDCQDQQ.nodeWithinRange = -1;
						// ODCOOOQQCD inserts at the hit point and returns the new marker's index,
						// which becomes the selection.
						scr.OCQQOOQCDQ = scr.OQODDCQDQQ.ODCOOOQQCD(rayHit);
						scr.selectedObjects.Clear();
						EREditorUtility.AddRoadToSelected(ref scr.selectedObjects, scr.OQODDCQDQQ, scr.OCQQOOQCDQ, ref joinRoadsFlag, ref alignMarkersFlag);
						
						B00AA = true;
						ERSideObjectUtility.UnlockSORotation(scr.OQODDCQDQQ.soDataExt);
						EREditorUtility.UpdateSideObjectsInScene(scr);
						
					}else if((e.shift || rayWasSetByKey) && (scr.OQODDCQDQQ.endPrefabScript == null || scr.OCQQOOQCDQ == 0) && (scr.OQODDCQDQQ.startPrefabScript == null || scr.OCQQOOQCDQ == scr.OQODDCQDQQ.markersExt.Count - 1) && !scr.terrainDone && scr.selectedMarkerSONode == -1 && scr.selectedMarkerNode == -1 && scr.selectedMarkerSONodes.Count == 0){
						// Shift-click only requests an append here; the marker is added in the
						// add-marker block below. With an end prefab the selected marker must be
						// 0, with a start prefab it must be the last, and no shape node of either
						// kind may be selected.
						enableAddMarkerShortcut = true;
					}
					EditorUtility.SetDirty(target);
					
				}else if(OOODODOQOD != null && !nodeHandleMouseOver && !soNodeHandleMouseOver){
					
					//disable handles that are not added to the road...
					if(scr.OQODDCQDQQ != null && scr.positionHandleSelection == 1 && !scr.enableSOHandles){
						// Control IDs taken before and after drawing a handle bracket the IDs the
						// handle takes for itself; if hot control falls between them, or the
						// handle consumed the event, the user is working the handle and the method
						// returns so the click does not reselect.
						int handleControlID = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                        bool eventUsed = Event.current.type == EventType.Used;
                        Vector3 oldPos = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position;
                        // Handle selection 0 or 1, or any selected shape node, draws a position
                        // handle on the selected road node, side-object node or marker; what
                        // decides the outcome below is whether one of these handles captured the
                        // event.
                        if (scr.handleSelection <= 1 || scr.selectedMarkerSONode >= 0 || scr.selectedMarkerNode >= 0)
                        {
                            if (scr.selectedMarkerNode >= 0)
                            {
                                Vector3 newPos = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].roadShapeVecsGlobal[scr.selectedMarkerNode];

                                newPos = Handles.PositionHandle(newPos, positionHandleQuat);
                            }
                            else if (scr.selectedMarkerSONode >= 0)
                            {
                                try
                                {
                                    ERSOMarkerExt mExt = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO];
                                    Vector3 newPos = mExt.nodeShapeVecsGlobal[scr.selectedMarkerSONode];
                                    newPos = Handles.PositionHandle(newPos, positionHandleQuat);
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                oldPos = Handles.PositionHandle(oldPos, positionHandleQuat);
                            }
                            
                        }else if(scr.handleSelection == 2){
							Vector3 eulerDir = ERRoadUtility.GetEulerAngles(OOODODOQOD.markersExt[ODQQDQQDDQ].direction);
							eulerDir.z = -OOODODOQOD.markersExt[ODQQDQQDDQ].rotation;
							Quaternion handleQuat = Quaternion.identity;
							handleQuat.eulerAngles = eulerDir;
							handleQuat = Handles.RotationHandle(handleQuat, oldPos);
						}else if(scr.handleSelection == 3){
							Vector3 pt = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].direction;
							// Turns the marker direction into its horizontal perpendicular by
							// mapping (x,z) to (z,-x); for example direction (1,0,0) becomes
							// (0,0,-1).
							pt = new Vector3(pt.z, 0, -pt.x);
							Vector3 eulerDir = ERRoadUtility.GetEulerAngles(pt);
							Quaternion handleQuat = Quaternion.identity;
							handleQuat.eulerAngles = eulerDir;
							// Handle size follows the marker's on-screen scale, and the two
							// sliders snap in steps of 0.5.
							float handleSize = HandleUtility.GetHandleSize(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position) * 1.0f;
							float snap = .5f;
							Handles.color = Color.white;
							Handles.ScaleSlider(scalerFloatX, oldPos, pt, handleQuat, handleSize, snap);
							Handles.ScaleSlider(scalerFloatY, oldPos, Vector3.up, handleQuat, handleSize, snap);
						}

                        int controlId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                        var handleUsedEvent = !eventUsed && UnityEngine.Event.current.type == UnityEngine.EventType.Used;
                        if (handleControlID < GUIUtility.hotControl && GUIUtility.hotControl < controlId
                            || handleUsedEvent)
                        {
                            return;
                        }
                    }
					
					//selecting road components including side objects
					Undo.RegisterCompleteObjectUndo(scr, "Select Road Marker");
					// Without Shift the selection is replaced, except when the saved selection was
					// just restored and the clicked marker is already the selected one.
					if(!e.shift && (!wasHotControl || scr.OCQQOOQCDQ != ODQQDQQDDQ)) {
						scr.selectedObjects.Clear();
					}
					// The candidate road and marker become the selection, and SetSerializedRoad is
					// called with the same pair so it matches.
					scr.OQODDCQDQQ = OOODODOQOD;
					scr.OCQQOOQCDQ = ODQQDQQDDQ;

                    SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);

					EREditorUtility.AddRoadToSelected(ref scr.selectedObjects, scr.OQODDCQDQQ, scr.OCQQOOQCDQ, ref joinRoadsFlag, ref alignMarkersFlag);
					
					// Matching prefab lists are rebuilt for open roads, and for a closed track
					// only when its last marker is selected and no end prefab is attached.
					if(!scr.OQODDCQDQQ.closedTrack){
						dynamicPrefabNamesTmp = ERNetworkToolsExt.GetMatchingPrefabs(scr.OQODDCQDQQ, dynamicPrefabNames, ref dynamicPrefabsTmp, 0);
						customPrefabNamesTmp = ERNetworkToolsExt.GetMatchingPrefabs(scr.OQODDCQDQQ, customPrefabNames, ref customPrefabsTmp, 1);
					}else if(scr.OCQQOOQCDQ == scr.OQODDCQDQQ.markersExt.Count - 1 && scr.OQODDCQDQQ.endPrefabScript == null){
						dynamicPrefabNamesTmp = ERNetworkToolsExt.GetMatchingPrefabs(scr.OQODDCQDQQ, dynamicPrefabNames, ref dynamicPrefabsTmp, 0);
						customPrefabNamesTmp = ERNetworkToolsExt.GetMatchingPrefabs(scr.OQODDCQDQQ, customPrefabNames, ref customPrefabsTmp, 1);
					}
					
					if(scr.OQODDCQDQQ != null && scr.OCQQOOQCDQ >= 0){
						// Fills the parallel lists soMarkerVecs, soMarkerDir and soMarkerInt,
						// where soMarkerInt[n] is the road marker that side-object marker n
						// belongs to; the side-object handle loop below reads all three by the
						// same index.
						ERNetworkTools.CheckGetSoMarkerPositionVecs(scr.OQODDCQDQQ, scr.OCQQOOQCDQ, ref soMarkerVecs, ref soMarkerDir, ref soMarkerInt);
					}
					
					markerChange = true;
					// A marker selection switches the toolbar to page 0 unless terrain is done or
					// page 3 is open.
					if(!scr.terrainDone && scr.toolbarInt != 3) scr.toolbarInt = 0;
				}else if(!e.shift && e.keyCode != KeyCode.I && !nodeHandleMouseOver && !soNodeHandleMouseOver){
					// A plain click away from any candidate and node handle clears the road
					// selection, and a hovered connection prefab takes its place.
					scr.OQODDCQDQQ = null; scr.OCQQOOQCDQ = scr.selectedRoadSOMarker = -1;
					scr.selectedObjects.Clear();
					
					//crossings and roundabouts selection
					if(OQDDCQDQDC != null){
                        Undo.RecordObject(scr, "Select Connection Prefab");
                        scr.OQDODCQDOOScript = OQDDCQDQDC;
						OQDODCQDOOElement = OQDDCQDQDCElement;
					}
				}
				
				// BFAAA is raised when ODCDOCDCCO differs from the currently selected prefab; it
				// is passed once to ERConnectionsEditor.OnScene and cleared right after.
				if(ODCDOCDCCO != null && !scr.terrainDone){
					if(scr.ODCDOCDCCOScript == null || scr.ODCDOCDCCOScript.gameObject != ODCDOCDCCO) BFAAA = true;

					ODCDOCDCCOCrossingsScript = ODCDOCDCCO.GetComponent<ERCrossings>();
					
					scr.ODCDOCDCCOScript = ODCDOCDCCO.GetComponent<ERCrossingPrefabs>();
					if(!scr.terrainDone) scr.toolbarInt = 0;
				}
			}else if(showRoadSettings && rayHit != Vector3.zero && e.type == EventType.MouseDown && (e.shift || e.control) && !scr.terrainDone){
				// With road settings open, Shift- or Control-click places OQDOCODQOC at the hit
				// point through OOCQDCQDDD, which also fills ODCDOCDCCO and both script
				// references; a null result ends the event.
				OQCOOCCQDQ = scr.OOCQDCQDDD(OQDOCODQOC, rayHit, ref ODCDOCDCCO, ref scr.ODCDOCDCCOScript, ref ODCDOCDCCOCrossingsScript);

				if(OQCOOCCQDQ == null) return;

                Undo.RegisterCreatedObjectUndo(OQCOOCCQDQ, "Create Connection Prefab");
				// lockPrefabSelection keeps the end-of-method deselection from dropping the object
				// just created.
				lockPrefabSelection = true;
				BFAAA = true;

				// In marker-settings mode the new object is parented under a Temp Crossing Prefabs
				// child, created when missing, flagged as not a scene object and selected in
				// Unity; returnFlag stops this method from reselecting the network during the same
				// event.
				if(showMarkerSettings){
					showRoadSettings = false;
					showMarkerSettings = false;
					returnFlag = true;
					
                    OQCOOCCQDQ.GetComponent<ERCrossingPrefabs>().sourcePrefab = OQDOCODQOC;

                    Transform goRef = scr.transform.Find("Temp Crossing Prefabs");
					if(goRef == null){
						GameObject go = new GameObject("Temp Crossing Prefabs");
						goRef = go.transform;
						goRef.parent = scr.transform;
					}
					OQCOOCCQDQ.transform.parent = goRef.transform;
			
					if(ODCDOCDCCOCrossingsScript != null){
						ODCDOCDCCOCrossingsScript.isSceneObject = false;
					}else if(OQCOOCCQDQ.GetComponent<ERRoundabouts>() != null){
						OQCOOCCQDQ.GetComponent<ERRoundabouts>().isSceneObject = false;
					}

                    Selection.activeGameObject = OQCOOCCQDQ;
				}else{
					// Outside marker-settings mode the object is flagged as a scene object, with
					// crossing, roundabout and custom-prefab scripts checked in that order, and
					// tracked in prefabScripts.
					if(ODCDOCDCCOCrossingsScript != null){
						ODCDOCDCCOCrossingsScript.isSceneObject = true;
					}else if(OQCOOCCQDQ.GetComponent<ERRoundabouts>() != null){
						OQCOOCCQDQ.GetComponent<ERRoundabouts>().isSceneObject = true;
					}else if(OQCOOCCQDQ.GetComponent<ERCrossingPrefabs>().isCustomPrefab){
						OQCOOCCQDQ.GetComponent<ERCrossingPrefabs>().isSceneObject = true;
					}
					prefabScripts.Add(OQCOOCCQDQ.GetComponent<ERCrossingPrefabs>());
				}
				
				scr.toolbarInt = 0;
				EditorUtility.SetDirty(target);
			}

			// A left press on a connection prefab with no marker selected selects the prefab;
			// prefabClicked keeps that selection through the deselection block at the end of the
			// method.
			if(scr.OCQQOOQCDQ == -1 && OQDDCQDQDC != null && e.type == EventType.MouseDown && e.button == 0 && !scr.newRoadFlag && !showRoadSettings){
				scr.OQDODCQDOOScript = OQDDCQDQDC;
				OQDODCQDOOElement = OQDDCQDQDCElement;
				prefabClicked = true;

				scr.OCQQOOQCDQ = -1; scr.OQODDCQDQQ = null; OOODODOQOD = null;
				ODQQDQQDDQ = -1;
				scr.selectedObjects.Clear();
			}

			//reset marker positions
			if(scr.toolbarInt == 3 && e.type == EventType.MouseDown && e.alt && e.control){
				// Alt+Control click on toolbar page 3 calls OQODODQCCO with the hit point, unless
				// terrain is done.
				if(rayHit != Vector3.zero && !scr.terrainDone){
					scr.OQODODQCCO(ref rayHit, true);
				}
			}
			
			// Shift+U undoes the start connection when marker 0 is selected, or the end connection
			// when the last marker is selected, passing the neighbouring marker index; on a
			// one-marker road both checks can pass.
			if(e.keyCode == KeyCode.U && e.shift && e.type != EventType.MouseDown){
				if(scr.OQODDCQDQQ != null){
					if(scr.OCQQOOQCDQ == 0 && scr.OQODDCQDQQ.startPrefabScript != null){
						ERRoadUtility.UndoStartConnection(scr, scr.OQODDCQDQQ, scr.OCQQOOQCDQ+1, scr.OCQQOOQCDQ, scr.OCQQOOQCDQ);
						EREditorUtility.UpdateSideObjectsInScene(scr);
					}
					if(scr.OCQQOOQCDQ == scr.OQODDCQDQQ.markersExt.Count-1 && scr.OQODDCQDQQ.endPrefabScript != null){
						ERRoadUtility.UndoEndConnection(scr, scr.OQODDCQDQQ, scr.OCQQOOQCDQ-1, scr.OCQQOOQCDQ, scr.OCQQOOQCDQ);
						EREditorUtility.UpdateSideObjectsInScene(scr);
					}
				}
			}
			
			
			// actionActiveFlag is true only on KeyUp, and the I-insert lock B00AA is released
			// there too.
			actionActiveFlag = false;
			if(e.type == EventType.KeyUp){ //reset action buttons to true
				B00AA = false;
				actionActiveFlag = true;
			}
			// Shift+R on key up removes the selected markers; otherwise, with a connection prefab
			// selected, Shift+R destroys that prefab.
			if(scr.OQODDCQDQQ != null && scr.OCQQOOQCDQ != -1 && e.shift && !zoomView && e.keyCode == KeyCode.R && actionActiveFlag && !scr.terrainDone){ //Remove marker from road
				RemoveSelectedObjects();
				actionActiveFlag = false;
			}else if(scr.ODCDOCDCCOScript != null && e.shift && e.keyCode == KeyCode.R && !scr.terrainDone){
				DestroyImmediate(scr.ODCDOCDCCOScript.gameObject);
			}
			
			// Shift+J on key up joins the selected roads when AddRoadToSelected reported a
			// joinable pair, otherwise splits the selected road, but never at its first or last
			// marker.
			if(e.shift && e.keyCode == KeyCode.J && e.type == EventType.KeyUp){ //Join/Split roads
				if(joinRoadsFlag){
					JoinSelectedRoads();
				}else if(scr.OQODDCQDQQ != null && scr.OCQQOOQCDQ != -1 && e.type == EventType.KeyUp){
					if(scr.OCQQOOQCDQ != 0 && scr.OCQQOOQCDQ != scr.OQODDCQDQQ.markersExt.Count-1){
						SplitRoad();		
					}
				}
			}
			
			// In new-road mode with a road present, Shift-press requests a marker; if the road is
			// missing or terrain is done, new-road mode is cancelled and logged.
			if(scr.newRoadFlag && scr.OQODDCQDQQ != null && !scr.terrainDone){
				if(e.type == EventType.MouseDown && e.shift){
					enableAddMarkerShortcut = true;
				}
			}else{
				if(scr.newRoadFlag){
					Debug.Log(" Reset New Road: " + newRoadItemFlag + " " + scr.OQODDCQDQQ + " " + scr.terrainDone);
					scr.newRoadFlag = false;
				}

			}
			
			if(e.keyCode == KeyCode.P && OQDOCODQOC != null && scr.OQODDCQDQQ != null &&!scr.OQODDCQDQQ.isSideObject && !scr.terrainDone){//prefab create shortcut
				// && binds tighter than ||, so this reads as (first marker and no start prefab) or
				// (last marker and no end prefab).
				if(scr.OCQQOOQCDQ == 0 && scr.OQODDCQDQQ.startPrefabScript == null || scr.OCQQOOQCDQ == scr.OQODDCQDQQ.markersExt.Count-1 && scr.OQODDCQDQQ.endPrefabScript == null){
					ERCrossingPrefabs crossingScript = scr.ODDQCQCQOO(OQDOCODQOC, scr.OQODDCQDQQ, scr.OCQQOOQCDQ);
					prefabScripts.Add(crossingScript);
				}
			}
			
			// On release, when ODOOQDDQQD is set and no road is selected, OQCCCCCDOD runs.
			if(e.type == EventType.MouseUp){
				if(ODOOQDDQQD != null && scr.OQODDCQDQQ == null){
					OQCCCCCDOD();
				}
			}
			
			if(e.type == EventType.MouseDown && e.shift && scr.OQDODCQDOO != null && !scr.terrainDone) //connector side objects
			{
				// Shift-press with a connector template set places a copy 0.01 above the hit point
				// under the Connection Objects child; the name is copied over the "(Clone)" name
				// that Instantiate gives.
				GameObject go = UnityEngine.Object.Instantiate(scr.OQDODCQDOO) as GameObject;
                Undo.RegisterCreatedObjectUndo(go, "Create Connection Prefab");
                go.name = scr.OQDODCQDOO.name;
				rayHit.y = rayHit.y + .01f;
				go.transform.position = rayHit;
				go.transform.parent = scr.transform.Find("Connection Objects");
			}
			
			//rotation keyboard shortcuts
			if(scr.ODCDOCDCCOScript != null || scr.OQODDCQDQQ != null){
				if(e.keyCode == KeyCode.M){
					OOOQOOCQCQ = 0;
					scr.handleSelection = 0;
					scr.positionHandleSelection = 0;
					Tools.current = Tool.Move;
				}else if(e.keyCode == KeyCode.W){
					OOOQOOCQCQ = 0;
					scr.handleSelection = 0;
					scr.positionHandleSelection = 1;
				}else if(e.keyCode == KeyCode.E){
					OOOQOOCQCQ = 1;
					scr.handleSelection = 2;
				}
			}
			
			//Zooming
			if(scr.zoomStartTime != 0){
				// A zoom already in progress keeps running each event; otherwise F on key up
				// starts one at the selected marker or at the hit point, and a raised hr consumes
				// one F without zooming.
				ERSceneViewTools.DoZoom(scr);
			}else if(e.keyCode == KeyCode.F && e.type == EventType.KeyUp && rayHit != Vector3.zero && !e.control){
                
                if(scr.OQODDCQDQQ != null && scr.OCQQOOQCDQ >= 0){
					ERSceneViewTools.StartOQQQDCDDOD(scr, scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position);
				}else if(rayHit != Vector3.zero){
					if(!hr){
						ERSceneViewTools.StartOQQQDCDDOD(scr, rayHit);
					}else{
						hr = false;
					}
				}
			}
			
			// A release without Shift clears the hovered and selected connection state and the
			// drag flag.
			if(e.type == EventType.MouseUp && !e.shift){
				OQDDCQDQDC = null;
				scr.OQDODCQDOOScript = null;
				OQDODCQDOOElement = -1;
				OCDQQOCDDO = -1;
				ODOOQDDQQD = null;								
				OCDDQOQOCO = false;
                hr = false;
            }
            
			// O acts once per press: oKeyDown is set on KeyDown and cleared on KeyUp, so repeated
			// key-down events while the key is held do not rotate again.
			if(UnityEngine.Event.current.type == UnityEngine.EventType.KeyUp){
				OQODQQQDOD = false;
				oKeyDown = false;
			}
			
			if(!lockMarkerShortcut && UnityEngine.Event.current.type == UnityEngine.EventType.KeyDown && e.keyCode == KeyCode.O && !oKeyDown){ //close/open road network
				if(scr.OQODDCQDQQ != null && !oKeyDown){
					// RotateConnections is given the selected road and marker; with no road
					// selected the key press is still recorded.
					scr.RotateConnections(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);
				}
				oKeyDown = true;
			}
			
			//select scr object when no other object is selected
			if(Selection.activeGameObject != scr.gameObject && !returnFlag && !unselect && !hs){
				Selection.activeGameObject = scr.gameObject;
			}else{
				if(gb != null){
					Selection.activeGameObject = gb;
					gb = null;
				}
			}
			// returnFlag lasts for a single event.
			returnFlag = false;


			//hide surface handles
			if(e.keyCode == KeyCode.Space && e.type == EventType.KeyUp){

				// Space toggles all surface overlays below.
				scr.hideSurfaceHandles = !scr.hideSurfaceHandles;
			}

			if(!scr.hideSurfaceHandles && !scr.terrainDone){
				if(scr.OQODDCQDQQ != null && scr.highlightSurroundings){
					if(scr.OQODDCQDQQ.terrainDeformation){
						Color white = new Color(1,1,1,.2f);
						Color white2 = new Color(1,1,1,.2f);
						Vector3[] leftVecsS = new Vector3[4];
						// Surrounding quads are drawn only when the left surrounding and left
						// indent lists have equal length; quad i joins points i and i+1 of the
						// outer and inner lists, and the right side is drawn with the same index.
						if(scr.OQODDCQDQQ.leftSurroundingVecs.Count == scr.OQODDCQDQQ.leftIndentVecsSV.Count){
							for(int i=0;i<scr.OQODDCQDQQ.leftSurroundingVecs.Count-1;i++){
								leftVecsS[0] = scr.OQODDCQDQQ.leftSurroundingVecs [i];
								leftVecsS[1] = scr.OQODDCQDQQ.leftSurroundingVecs [i + 1];
								leftVecsS[2] = scr.OQODDCQDQQ.leftIndentVecsSV [i + 1];
								leftVecsS[3] = scr.OQODDCQDQQ.leftIndentVecsSV [i];
								Handles.DrawSolidRectangleWithOutline(leftVecsS, white, white2);
								leftVecsS[0] = scr.OQODDCQDQQ.rightIndentVecsSV [i];
								leftVecsS[1] = scr.OQODDCQDQQ.rightIndentVecsSV [i + 1];
								leftVecsS[2] = scr.OQODDCQDQQ.rightSurroundingVecs [i + 1];
								leftVecsS[3] = scr.OQODDCQDQQ.rightSurroundingVecs [i];

								Handles.DrawSolidRectangleWithOutline(leftVecsS, white, white2);
							}
						}
					}
				}
				
				if(scr.OQODDCQDQQ != null && scr.highlightIndents){
					Color white = new Color(1,1,1,.3f);
					Color white2 = new Color(1,1,1,.3f);
					Vector3[] leftVecsS = new Vector3[4];
					// Each indent quad spans left and right indent points i and i+1, so n points
					// give n-1 quads.
					for(int i=0;i<scr.OQODDCQDQQ.leftIndentVecsSV.Count-1;i++){
						leftVecsS[0] = scr.OQODDCQDQQ.leftIndentVecsSV [i];
						leftVecsS[1] = scr.OQODDCQDQQ.leftIndentVecsSV [i + 1];
						leftVecsS[2] = scr.OQODDCQDQQ.rightIndentVecsSV [i + 1];
						leftVecsS[3] = scr.OQODDCQDQQ.rightIndentVecsSV [i];
						Handles.DrawSolidRectangleWithOutline(leftVecsS, white, white2);
					}
				}
	
	
				//surface
				if(scr.OQODDCQDQQ != null && scr.highlightRoad){
					// Road surface quads are built from the left and right spline points in the
					// same way.
					Color white = new Color(.39f,.53f,.9f,.3f);
					Color white2 = new Color(.39f,.53f,.9f,.3f);
					Vector3[] leftVecsS = new Vector3[4];
					for(int i=0;i<scr.OQODDCQDQQ.soSplinePoints.Count-1;i++){
						leftVecsS[0] = scr.OQODDCQDQQ.soSplinePointsLeft [i];
						leftVecsS[1] = scr.OQODDCQDQQ.soSplinePointsLeft [i + 1];
						leftVecsS[2] = scr.OQODDCQDQQ.soSplinePointsRight [i + 1];
						leftVecsS[3] = scr.OQODDCQDQQ.soSplinePointsRight [i];
						Handles.DrawSolidRectangleWithOutline(leftVecsS, white, white2);
					}
	
					//highlight selected side objects
					if(scr.OQODDCQDQQ.markersExt.Count > scr.OCQQOOQCDQ && scr.OQODDCQDQQ.markersExt.Count > 1){
						if(scr.OQODDCQDQQ.selectedSO >= 0 && scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData.Count > scr.OQODDCQDQQ.selectedSO){
							ERSOMarkerExt m = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO];
							if(m.sideObject.objectType == 1){ //is tex
								ERSideObjectInstance[] objs = scr.OQODDCQDQQ.gameObject.GetComponentsInChildren<ERSideObjectInstance>();
								foreach(ERSideObjectInstance soInstance in objs){
									if(soInstance.so == m.sideObject){
										if(soInstance.gameObject.GetComponent<MeshFilter>()){
											Mesh desiredMesh = soInstance.gameObject.GetComponent<MeshFilter>().sharedMesh;
											if(desiredMesh != null){
												Vector3[] verts = desiredMesh.vertices;
												int horzNodes = soInstance.so.nodeList.Count;
												int segments = verts.Length / horzNodes;
												int aa = 0;
												int n = 0;
											
												for(aa=0;aa<segments-1;aa++){
													for(n=0;n<horzNodes-1;n ++){
														leftVecsS[0] = verts [aa * horzNodes + n];
														leftVecsS[1] = verts [(aa + 1) * horzNodes + n];
														leftVecsS[2] = verts [(aa + 1) * horzNodes + n + 1];
														leftVecsS[3] = verts [aa * horzNodes + n + 1];
														Handles.DrawSolidRectangleWithOutline(leftVecsS, white, white2);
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
			
			if(scr.ODCDOCDCCOScript != null && !scr.terrainDone){
				// BFAAA reaches OnScene for a single event only and is cleared straight after.
				ERConnectionsEditor.OnScene(scr, scr.ODCDOCDCCOScript, rayHit, e, ref lockPrefabSelection, BFAAA, OOOQOOCQCQ);
				BFAAA = false;
			}
			
			float size = 0;
			float dist = 0;
			if(scr.ODCDOCDCCOScript != null && !scr.terrainDone){//prefab position and rotation handle
				// camPos is refreshed here or in the road branch; every size calculation below
				// reads it.
				camPos = SceneView.lastActiveSceneView.camera.transform.position;
				Vector3 pos = scr.ODCDOCDCCOScript.transform.position;
				
				Handles.color = Color.yellow;
				// Yellow sphere at the prefab's position, 0.5 × markerScale in size.
				Handles.SphereCap(0,pos, scr.ODCDOCDCCOScript.transform.rotation, 0.5f*scr.markerScale);
				if(OOOQOOCQCQ == 0){
					if(scr.handleSelection == 1 && scr.positionHandleSelection == 0){
						size = Vector3.Distance(camPos, pos);
						// Free-move handle size grows with camera distance: 0.5 + 5 × distance /
						// markerDistance; at 100 units with markerDistance 200 this gives 3.0.
						size = 0.5f + 5*(size/scr.markerDistance);
						
						pos = Handles.FreeMoveHandle(pos, Quaternion.identity, size, Vector3.zero, Handles.RectangleCap);
					}else if(scr.handleSelection == 1 && scr.positionHandleSelection == 1){
						pos = Handles.PositionHandle(pos, Quaternion.identity);
					}
					
					// A moved prefab is floated to the ground with Control held, otherwise clamped
					// at terrainY; it is then rebuilt, an I-connector is aligned, and
					// dirtyOnSceneBool marks it for the grid adjustment on release.
					if(pos != scr.ODCDOCDCCOScript.transform.position){
                        
                        Undo.RecordObject(scr.ODCDOCDCCOScript.transform, "Position Change");
						if(e.control){
							scr.FloatMarkerToGround(ref pos);
						}else{
							if(pos.y < scr.terrainY) pos.y = scr.terrainY;
						}
						scr.ODCDOCDCCOScript.transform.position = pos;
						scr.ODCDOCDCCOScript.UpdateObject(true);
						
						//align to road
						if(scr.ODCDOCDCCOScript.isIConnector){
							ERIConnector roadObject = scr.ODCDOCDCCOScript.gameObject.GetComponent<ERIConnector>();
							if(roadObject != null) roadObject.ODDQOOCQDC();
						}
						
						scr.dirtyOnSceneBool = true;
					}
				}else if(OOOQOOCQCQ == 1){
					Quaternion rot = scr.ODCDOCDCCOScript.transform.rotation;
					// For a roundabout with a selected rotation connection, the handle shows the
					// object's rotation plus that connection's angle; the angle is removed again
					// before storing. Example: angle 90, object at 0, handle turned to 120 stores
					// 30.
					if(scr.ODCDOCDCCOScript.isRoundabout && scr.ODCDOCDCCOScript.crossingElements.Count > 0 && scr.ODCDOCDCCOScript.selectedRotationConnection != -1){
						rot *= Quaternion.Euler(0, scr.ODCDOCDCCOScript.crossingElements [scr.ODCDOCDCCOScript.selectedRotationConnection].connectionAngle, 0);
					}
					Quaternion tmpQuat = rot;
					rot = Handles.RotationHandle(rot, pos);
					if(tmpQuat != rot){
						if(scr.ODCDOCDCCOScript.selectedRotationConnection < scr.ODCDOCDCCOScript.crossingElements.Count && scr.ODCDOCDCCOScript.selectedRotationConnection != -1){							
							rot *= Quaternion.Euler(0, -scr.ODCDOCDCCOScript.crossingElements [scr.ODCDOCDCCOScript.selectedRotationConnection].connectionAngle, 0);
						}
						Undo.RecordObject(scr.ODCDOCDCCOScript.transform, "Rotation Change");
						scr.ODCDOCDCCOScript.transform.rotation = rot;
						scr.ODCDOCDCCOScript.UpdateObject(true);
						scr.dirtyOnSceneBool = true;
					}
				}			
			//handles for road network
			}else{
				
				//draw sphere for the start of the road, only when adding a new road
				if(!scr.newRoadFlag){
					camPos = SceneView.lastActiveSceneView.camera.transform.position;
					
					// With no new road in progress, the road network's own marker handles are
					// drawn by ODOOCCDQQQ.
					ODOOCCDQQQ(rayHit, OCDDQOQOCO, e, scr, doMarkerFlag2);

				}else{
					// In new-road mode only the first marker gets a sphere; beyond 30 units its
					// size is 0.85 + 1.1 × d / markerDistance, within 30 it is 0.15 + 0.865 × d /
					// 30, so at 15 units it is about 0.58.
					if(scr.OQODDCQDQQ.markersExt.Count >= 1){
						Handles.color = new Color(.35f,.5f,.9f,.9f);
						size = Vector3.Distance(camPos, scr.OQODDCQDQQ.markersExt[0].position);
						if(size > 30) size = 0.85f + 1.1f*(size/scr.markerDistance);
						else size = 0.15f + 0.865f*(size/30f);
						
						Handles.SphereCap(0,scr.OQODDCQDQQ.markersExt[0].position, scr.OQODDCQDQQ.transform.rotation, size*scr.markerScale);
					}
				}
			}
			
			//redraw soObject markers
			if(scr.enableSOHandles && scr.OQODDCQDQQ != null && scr.OCQQOOQCDQ != -1 && (scr.buildSOinEditMode || scr.OQODDCQDQQ.isSideObject || scr.isInBuildMode)){
				// Side-object markers are drawn only while no side-object updates are queued,
				// because the queue is applied on release.
				if(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData.Count > 0 && soMarkerVecs.Count > 0 && scr.RoadObjectsSoUpdates.Count == 0){
					float ms = 10;
					bool switchSelectedSO = false;
					
					for(int n=0;n<soMarkerVecs.Count;n++){
						
						switchSelectedSO = false;
						
						size = Vector3.Distance(camPos, soMarkerVecs[n]);
						float origDist = size;
						dist = Vector3.Distance(rayHit, soMarkerVecs[n]);
						
						// ms is the pick radius: 5 beyond markerDistance, otherwise 0.25 + 4.75 ×
						// size / markerDistance; at 40 units with markerDistance 100 it is 2.15.
						if(size > scr.markerDistance) ms = 5;
						else ms = 0.25f + 4.75f*(size/scr.markerDistance);
						
						// Only markers within markerDistance of the hit point are drawn. A marker
						// within ms of the mouse ray counts as hovered, and a plain click selects
						// it and its road marker soMarkerInt[n]; clearing alignCheck keeps the
						// end-of-method deselection from undoing that.
						if(dist < scr.markerDistance){
							Handles.color = new Color(0.55f,.7f,.85f,.9f);
							Vector3 closestPoint = ERNetworkTools.ODOOQOQOQQ(rayStart, rayEnd, soMarkerVecs[n]);
							dist = Vector3.Distance(closestPoint, soMarkerVecs[n]);
							if(dist < ms){
								switchSelectedSO = true;
								if(doMarkerFlag){
									scr.selectedRoadSOMarker = n;
									scr.OCQQOOQCDQ = soMarkerInt[n];
									alignCheck = false;
								}
							}
							// Hovered or selected markers get a larger base size than the others,
							// with the same 30-unit split as the other spheres.
							if(size > 30){
								if(n != scr.selectedRoadSOMarker && !switchSelectedSO) size = 0.55f + 1.1f*(size/scr.markerDistance);
								else size = 0.8f + 1.1f*(size/scr.markerDistance);
							}else{
								if(n != scr.selectedRoadSOMarker && !switchSelectedSO) size = 0.1f + 0.865f*(size/30f);
								else size = 0.2f + 0.865f*(size/30f);
							}
							
							if(n != scr.selectedRoadSOMarker) Handles.color = new Color(.6f,.65f,.7f,.9f);
							else Handles.color = new Color(0.5f,0.55f,.6f,1);
							
							Handles.SphereCap(0,soMarkerVecs[n], scr.OQODDCQDQQ.transform.rotation, size*scr.markerScale);
							Handles.color = new Color(0.35f,.5f,.9f,.9f);
							
							// Sliders appear only on the selected marker and only closer than 75
							// units, along soMarkerDir in both directions.
							if(scr.selectedRoadSOMarker == n && origDist < 75){
								Vector3 markerPos = soMarkerVecs[n];
								if(soMarkerDir[n] != Vector3.zero){
									markerPos = Handles.Slider(markerPos, soMarkerDir[n]);
									markerPos = Handles.Slider(markerPos, -soMarkerDir[n]);
								}
								if(markerPos != soMarkerVecs[n]){
									// A slid marker keeps its road marker's height, and its
									// distance from the selected road marker becomes the new
									// sideways distance.
									markerPos.y = scr.OQODDCQDQQ.markersExt[soMarkerInt[n]].position.y;
									
									//fill distance with new value
									dist = Vector3.Distance(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position, markerPos);
									// The distance is made negative when ODQDOOOOOO is false for
									// the marker pair; the last marker uses its previous
									// neighbour, the others their next one.
									if(scr.OCQQOOQCDQ < scr.OQODDCQDQQ.markersExt.Count-1){
										if(!ERNetworkTools.ODQDOOOOOO(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ+1].position, scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position, markerPos)){
											dist *= -1;
										}
									}else{
										if(!ERNetworkTools.ODQDOOOOOO(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position, scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ-1].position, markerPos)){
											dist *= -1;
										}
									}
									
                                    Undo.RecordObject(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO], "Sideways Distance Change");
                                    scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].sidewaysDistance = dist;
									// With snapToTerrain the marker height is taken from
									// ODOODDDDQD at its new position; the cached vector is updated
									// and both side-object builder calls rebuild the object.
									if(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].sideObject.snapToTerrain) markerPos.y = ERNetworkTools.ODOODDDDQD(markerPos, scr);
									
									soMarkerVecs[n] = markerPos;
									
									ERSideObjectBuilder.ODCCQDQODD(scr, scr.OQODDCQDQQ, scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].sideObject);			
									ERSideObjectBuilder.OCCDOQCQDO(scr, scr.OQODDCQDQQ, scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].sideObject);
								}
							}

						}
					}
				}
			}
			
			//start and end offset markers for single road elements
			if(scr.enableSOHandles && scr.OQODDCQDQQ != null && scr.OCQQOOQCDQ != -1 && (scr.buildSOinEditMode || scr.OQODDCQDQQ.isSideObject || scr.isInBuildMode)){
				// Start and end offset markers need the selected marker to have side-object data,
				// the road to have soDataExt, no queued updates and at least two markers.
				if(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData.Count > 0 && scr.OQODDCQDQQ.soDataExt.Count > 0 && scr.RoadObjectsSoUpdates.Count == 0){
					if(scr.OQODDCQDQQ.markersExt.Count > 1 && scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData.Count > 0){
						
						if(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].startOffsetActive){
							Vector3 offsetPos = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].startOffsetV3;
							Vector3 connectedPoint = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].startOffsetV3nb;
							Vector3 dir = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].startOffsetDir;
							
							size = Vector3.Distance(camPos, offsetPos);
							float tmpsz = size;
							if(size > 30) size = 0.8f + 1.1f*(size/scr.markerDistance);
							else size = 0.1f + 0.865f*(size/30f);
							
							Handles.color = new Color(0.55f,.7f,.85f,.9f);
							
							Handles.SphereCap(0,offsetPos, scr.OQODDCQDQQ.transform.rotation, size*scr.markerScale);
							// startOffsetActiveMarker is reset to -1 each draw and set to the
							// selected marker only in the event where the offset moves.
							scr.OQODDCQDQQ.startOffsetActiveMarker = -1;
							
							// Sliders along the offset direction appear only closer than 50 units
							// and only when a direction exists.
							if(dir != Vector3.zero && tmpsz < 50){
								offsetPos = Handles.Slider(offsetPos, dir);
								offsetPos = Handles.Slider(offsetPos, -dir);
							}
							
							if(offsetPos != scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].startOffsetV3){
                                
                                Undo.RecordObject(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO], "Start Offset Change");
                                scr.OQODDCQDQQ.startOffsetActiveMarker = scr.OCQQOOQCDQ;
								// OCCQCOOODC is given the new offset position and a zero vector;
								// the side object is then rebuilt by both builder calls.
								ERSideObjectUtility.OCCQCOOODC(scr.OQODDCQDQQ, scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO], offsetPos, Vector3.zero);
								
								ERSideObjectBuilder.ODCCQDQODD(scr, scr.OQODDCQDQQ, scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].sideObject);			
								ERSideObjectBuilder.OCCDOQCQDO(scr, scr.OQODDCQDQQ, scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].sideObject);
							}
						}
						
						// The end offset also requires the side-object entry to be active, unlike
						// the start offset.
						if(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].active && scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].endOffsetActive){
							
							Vector3 offsetPos = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].endOffsetV3;
							Vector3 connectedPoint = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].endOffsetV3nb;
							Vector3 dir = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].endOffsetDir;
							
							size = Vector3.Distance(camPos, offsetPos);
							float tmpsz = size;
							if(size > 30) size = 0.8f + 1.1f*(size/scr.markerDistance);
							else size = 0.1f + 0.865f*(size/30f);
							
							Handles.color = new Color(0.55f,.7f,.85f,.9f);
							Handles.SphereCap(0,offsetPos, scr.OQODDCQDQQ.transform.rotation, size*scr.markerScale);
							if(dir != Vector3.zero && tmpsz < 50){
								offsetPos = Handles.Slider(offsetPos, dir);
								offsetPos = Handles.Slider(offsetPos, -dir);
							}
							
							if(offsetPos != scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].endOffsetV3){
                                Undo.RecordObject(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO], "End Offset Change");

                                ERSideObjectUtility.OQQQQQDCQQ(scr.OQODDCQDQQ, scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO], offsetPos);
								ERSideObjectBuilder.ODCCQDQODD(scr, scr.OQODDCQDQQ, scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].sideObject);			
								ERSideObjectBuilder.OCCDOQCQDO(scr, scr.OQODDCQDQQ, scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].sideObject);
							}
							
						}
						
					}
				}

			}
			
			Vector3 pp;
			//add a marker to the selected road or to a new road
			if(((ODQQDQQDDQ == scr.OCQQOOQCDQ && OOODODOQOD == scr.OQODDCQDQQ) || scr.newRoadFlag) && enableAddMarkerShortcut && scr.selectedMarkerNode == -1){
				
				// Markers are added only when the press is on the selected marker or a new road is
				// in progress, an add was requested above, and no road shape node is selected.
				if(scr.globalGridActive){
					rayHit = ERGridUtility.OCDCQCDCOO(scr, rayHit, gridKPress);
				}
				
				// In new-road mode the marker is appended; once two exist the road is built,
				// new-road mode ends and marker 1 becomes the selection.
				if(scr.newRoadFlag){
					Undo.RecordObject(scr, "Add Marker");
					Undo.RegisterCompleteObjectUndo(scr.OQODDCQDQQ, "Add Marker");
					scr.OQODDCQDQQ.markersExt.Add(ERMarkerExt.CreateInstance(rayHit, scr.OQODDCQDQQ, 0));
					if(scr.OQODDCQDQQ.markersExt.Count >= 2){
						scr.OQODDCQDQQ.UpdateRoad();
						scr.newRoadFlag = false;
						scr.OCQQOOQCDQ = 1;
						scr.selectedObjects.Clear();
						EREditorUtility.AddRoadToSelected(ref scr.selectedObjects, scr.OQODDCQDQQ, scr.OCQQOOQCDQ, ref joinRoadsFlag, ref alignMarkersFlag);
						SetSerializedMarker2(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);
						EREditorUtility.UpdateSideObjectsInScene(scr);
					}
				}else{
					Undo.RecordObject(scr, "Add Marker");
					Undo.RegisterCompleteObjectUndo(OOODODOQOD, "Add Marker");
					// OQCCQQOQCD handles roads with at most one marker or a selected index above
					// 0; HandleAddMarkerAtStart handles a press on marker 0 of a longer road. Both
					// return the new marker's index.
					if(scr.OQODDCQDQQ.markersExt.Count <= 1 || scr.OCQQOOQCDQ > 0){
						scr.OCQQOOQCDQ = scr.OQODDCQDQQ.OQCCQQOQCD(rayHit, scr.OCQQOOQCDQ);
					}else{
						scr.OCQQOOQCDQ = scr.OQODDCQDQQ.HandleAddMarkerAtStart(rayHit, scr.OCQQOOQCDQ);
					}
					// Prefab lists are rebuilt when the road first reaches two markers.
					if(scr.OQODDCQDQQ.markersExt.Count == 2){
						dynamicPrefabNamesTmp = ERNetworkToolsExt.GetMatchingPrefabs(scr.OQODDCQDQQ, dynamicPrefabNames, ref dynamicPrefabsTmp, 0);
						customPrefabNamesTmp = ERNetworkToolsExt.GetMatchingPrefabs(scr.OQODDCQDQQ, customPrefabNames, ref customPrefabsTmp, 1);
					}
					scr.selectedObjects.Clear();
					markersJoinedFlag = EREditorUtility.AddRoadToSelected(ref scr.selectedObjects, scr.OQODDCQDQQ, scr.OCQQOOQCDQ, ref joinRoadsFlag, ref alignMarkersFlag);
					SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);
					ERSideObjectUtility.UnlockSORotation(scr.OQODDCQDQQ.soDataExt);
					EREditorUtility.UpdateSideObjectsInScene(scr);
				}
			}else if(e.type == EventType.MouseDown && (ODQQDQQDDQ != scr.OCQQOOQCDQ || OOODODOQOD != scr.OQODDCQDQQ)){
					
				// Shift-press on a different marker adds it to the selection, with the network and
				// all selected items recorded for undo; if AddRoadToSelected returns false, the
				// candidate and the road selection are cleared.
				if(OOODODOQOD != null && e.shift){
				
					List<UnityEngine.Object> tmpSelObj = new List<UnityEngine.Object>();
					tmpSelObj.Add (scr);
					foreach(SelectedObject tmpSelObj2 in scr.selectedObjects) tmpSelObj.Add (tmpSelObj2);

                    Undo.RecordObjects(tmpSelObj.ToArray(), "Select Marker");
                    scr.OQODDCQDQQ = OOODODOQOD;
					scr.OCQQOOQCDQ = ODQQDQQDDQ;

                    SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);

					markersJoinedFlag = EREditorUtility.AddRoadToSelected(ref scr.selectedObjects, scr.OQODDCQDQQ, scr.OCQQOOQCDQ, ref joinRoadsFlag, ref alignMarkersFlag);
					if(!markersJoinedFlag){
						scr.OQODDCQDQQ = OOODODOQOD = null;
						scr.OCQQOOQCDQ = ODQQDQQDDQ = -1;

                        SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);
					}
				}
			}

			// S on key up selects all nodes of the active shape mode, with the middle node as the
			// main one; Mathf.RoundToInt rounds halves to even, so 5 nodes give node 2 and 7 nodes
			// give node 4.
			if(e.keyCode == KeyCode.S && e.type == EventType.KeyUp && !gg && !e.control){
				if(!lockMarkerShortcut){
					if(scr.OQODDCQDQQ != null){
						if(scr.enableShapeNodeHandles){
							scr.selectedMarkerNodes.Clear();
							if(!scr.OQODDCQDQQ.isSideObject){
								scr.selectedMarkerNode = (Mathf.RoundToInt(scr.OQODDCQDQQ.roadShape.Count * 0.5f));
								for(int i = 0; i < scr.OQODDCQDQQ.roadShape.Count; i++)
								{
									scr.selectedMarkerNodes.Add(i);
								}
							} else {
								scr.enableShapeNodeHandles = false;
							}
						}else if(scr.enableSOShapeNodeHandles){
							if(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData.Count > scr.OQODDCQDQQ.selectedSO && scr.OQODDCQDQQ.selectedSO >= 0){
								ERSOMarkerExt m = scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].soData [scr.OQODDCQDQQ.selectedSO];
								if(m.sideObject.objectType == 1){
									scr.selectedMarkerSONodes.Clear();
									scr.selectedMarkerSONode = (Mathf.RoundToInt(m.nodeList.Count * 0.5f));
									for(int i = 0; i < m.nodeList.Count; i++)
									{
										scr.selectedMarkerSONodes.Add(i);
									}
								}else{
									scr.enableSOShapeNodeHandles = false;
								}
							} else {
								scr.enableSOShapeNodeHandles = false;
							}
						}
						// Outside shape modes, S selects a marker range: the whole road by
						// default, or the span between the two markers of a single two-marker
						// selection. Example: markers [5,2] become 2..5, selecting four markers.
						if(!scr.enableShapeNodeHandles && !scr.enableSOShapeNodeHandles){
							int m1 = 0;
							int m2 = scr.OQODDCQDQQ.markersExt.Count -1;
							if(scr.selectedObjects.Count == 1 && scr.selectedObjects[0].markers.Count == 2){
								m1 = scr.selectedObjects [0].markers [0];
								m2 = scr.selectedObjects [0].markers [1];
								if(m2 < m1){
									m1 = scr.selectedObjects [0].markers [1];
									m2 = scr.selectedObjects [0].markers [0];
								}
							}
							scr.selectedObjects.Clear();
							for (int i = m1; i <= m2; i++) {
								markersJoinedFlag = EREditorUtility.AddRoadToSelected(ref scr.selectedObjects, scr.OQODDCQDQQ, i, ref joinRoadsFlag, ref alignMarkersFlag);
							}
						}
					}
					
				}else{
					// An S pressed during zoom only clears the lock here, so the next S selects
					// again.
					lockMarkerShortcut = false;
				}
			}
			

			// A null first entry clears the whole selection.
			if(scr.selectedObjects.Count > 0){
				if(scr.selectedObjects [0] != null){
					//update the position
					if(scr.selectedObjects.Count == 1 && scr.selectedObjects [0].markers.Count == 1){
						// A single one-marker selection is kept pointing at the current marker
						// index.
						scr.selectedObjects [0].markers[0] = scr.OCQQOOQCDQ;
					}
					
					for(int n=0;n<scr.selectedObjects.Count;n++){
						if(scr.selectedObjects[n].roadScr != null){
							for(int i=0;i<scr.selectedObjects[n].markers.Count;i++){
								// Marker indexes outside the road's list are skipped, so stale
								// selections draw nothing.
								if(scr.selectedObjects[n].markers[i] >= 0 && scr.selectedObjects[n].markers [i] < scr.selectedObjects [n].roadScr.markersExt.Count){
									Vector3 pos2 = scr.selectedObjects[n].roadScr.markersExt [scr.selectedObjects[n].markers [i]].position;
	
									size = Vector3.Distance(camPos, pos2);
									// Green selection spheres: beyond 30 units 1.0 + 1.1 × d /
									// markerDistance, otherwise 0.3 + 0.865 × d / 30.
									if(size > 30) size = 1.0f + 1.1f*(size/scr.markerDistance);
									else size = 0.3f + 0.865f*(size/30f);
	
									Handles.color = new Color(.25f,.78f,.26f,1);
									Handles.SphereCap(0, pos2,
													  scr.selectedObjects[n].roadScr.transform.rotation, size*scr.markerScale);
								}
							}
						}
					}
				}else scr.selectedObjects.Clear();
			}

			//road shape handles (roadsurface, intersection, objects)
			bool markerWasClicked = false;
			// Road shape nodes are handled for a selected non-side-object road while terrain is
			// not done.
			if(!scr.terrainDone && scr.enableShapeNodeHandles && ((scr.OQODDCQDQQ != null && scr.OCQQOOQCDQ != -1) || (scr.OQODDCQDQQ != null && scr.selectedMarkerNode != -1))){
				if(scr.OQODDCQDQQ.markersExt.Count > 0 && !scr.OQODDCQDQQ.isSideObject){
					float d = 10000f;
					int nodeSelected = -1;
					Vector3 nodeVec = Vector3.zero;

					Vector3 mPos = scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].position;
					
					// nodeHandleMouseOver is read by the marker-click branch earlier in this
					// method, so the value set here takes effect on the next event.
					nodeHandleMouseOver = false;
					
					Vector3 tmpPos = Vector3.zero;
					for (int i = 0; i < scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].roadShapeVecsGlobal.Count; i++) {
						Vector3 globalPos = scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].roadShapeVecsGlobal[i];
						
						//draw the shape nodes
						size = Vector3.Distance(camPos, globalPos);
						float o = size;
						if (size > 30)
							size = 1.0f + 1.1f * (size / scr.markerDistance);
						else
							size = 0.3f + 0.865f * (size / 30f);
						Vector3 closestPoint = ERNetworkTools.ODOOQOQOQQ(rayStart, rayEnd, globalPos);
						dist = Vector3.Distance(closestPoint, globalPos);
						float cc = 1;
						// The pick radius cc is 1 at 30 units or more; closer it is 3 / (30 - o),
						// so 0.15 at 10 units and 3 at 29 units.
						if(o < 30) cc = (1f/(30-o)) * 2 * 1.5f;
						
						Handles.color = new Color(0.65f,.65f,.65f,.9f);
						
						float rad = 0.25f;
						if(scr.selectedMarkerNode == i || ERSceneViewTools.IsNodeSelected(i, scr.selectedMarkerNodes)){
							Handles.color = new Color(.55f,.7f,.95f,.9f);
							rad = 0.5f;
						}else if(dist < cc){
							Handles.color = new Color(.75f,.75f,.75f,.9f);
							rad = 0.5f;
						}
						
						if(i > 0) Handles.DrawLine(tmpPos, globalPos);
						tmpPos = globalPos;
						
						Handles.SphereCap(0,globalPos, scr.OQODDCQDQQ.transform.rotation, size*rad);
						// Of all nodes within cc of the mouse ray, the closest one is kept as the
						// hover.
						if (dist < d && dist < cc) {
							d = dist;
							nodeSelected = i;
							nodeVec = globalPos;
						}
					}
					if(nodeSelected != -1){
						nodeHandleMouseOver = true;
						if(e.type == EventType.MouseDown){
							scr.selectedMarkerNode = nodeSelected;
							// Without Shift a click replaces the node selection; with Shift it
							// adds to it, with no duplicates.
							if(!e.shift) scr.selectedMarkerNodes.Clear();
                            if (!ERSceneViewTools.IsNodeSelected(nodeSelected, scr.selectedMarkerNodes))
                            {
                                scr.selectedMarkerNodes.Add(nodeSelected);
                            }
							markerWasClicked = true;
						}
					}
					if (scr.selectedMarkerNode != -1) {
						// A selected index beyond the road's shape ends the event.
						if (scr.selectedMarkerNode >= scr.OQODDCQDQQ.roadShape.Count)
							return;
						pp = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].direction;
						Vector3 eulerDir = ERRoadUtility.GetEulerAngles(pp);
						positionHandleQuat = Quaternion.identity;
					
						positionHandleQuat.eulerAngles = eulerDir;
						Quaternion tmpQuat = positionHandleQuat;
						Vector3 oldGlobalVec = scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].roadShapeVecsGlobal [scr.selectedMarkerNode];
						
						int controlId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
						var eventUsed = UnityEngine.Event.current.type == UnityEngine.EventType.Used;
#pragma warning disable CS0618 // Type or member is obsolete
						Vector3 newGlobalVec = Handles.PositionHandle(oldGlobalVec, positionHandleQuat);
#pragma warning restore CS0618 // Type or member is obsolete
						int controlId2 = GUIUtility.GetControlID(hashCode, FocusType.Passive);
						var handleUsedEvent = !eventUsed && UnityEngine.Event.current.type == UnityEngine.EventType.Used;

						// The same control-ID bracket as for markers: a grabbed handle marks a
						// drag, while a press that hits neither the handle nor a node clears the
						// node selection.
						if (controlId < GUIUtility.hotControl && GUIUtility.hotControl < controlId2 || handleUsedEvent) {
							wasDraggedFlag = true;
						} else {
							if(e.type == EventType.MouseDown && nodeSelected == -1) {
								scr.selectedMarkerNode = -1;
								scr.selectedMarkerNodes.Clear();
							}
						}
						if (newGlobalVec != oldGlobalVec) {
							Vector2 oldShapeVec = scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].roadShape [scr.selectedMarkerNode];
							Vector2 OQQDDCOODC = oldShapeVec;
							// A mostly vertical move changes the node's height; otherwise the
							// moved distance changes x, shrinking |x| when the node moves toward
							// the marker and growing it when it moves away. Example: x = -2 moved
							// 0.5 closer becomes -1.5.
							if(Mathf.Abs(newGlobalVec.y - oldGlobalVec.y) > Mathf.Abs(newGlobalVec.x - oldGlobalVec.x)
								&& Mathf.Abs(newGlobalVec.y - oldGlobalVec.y) > Mathf.Abs(newGlobalVec.z - oldGlobalVec.z))
								oldShapeVec.y = oldShapeVec.y + (newGlobalVec.y - oldGlobalVec.y);
							else {
								dist = Vector3.Distance(newGlobalVec, oldGlobalVec);
								float newDist = Vector3.Distance(newGlobalVec, mPos);
								float oldDist = Vector3.Distance(oldGlobalVec, mPos);
								if (newDist < oldDist) {
									if (oldShapeVec.x < 0)
										oldShapeVec.x = oldShapeVec.x + dist;
									else
										oldShapeVec.x = oldShapeVec.x - dist;
								} else {
									if (oldShapeVec.x < 0)
										oldShapeVec.x = oldShapeVec.x - dist;
									else
										oldShapeVec.x = oldShapeVec.x + dist;
								}
							}
                            // Undo is recorded before both the shape value and its cached global
                            // position are written.
                            Undo.RecordObject(scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ], "Road Shape Change");

                            scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].roadShape [scr.selectedMarkerNode] = oldShapeVec;
							scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].roadShapeVecsGlobal [scr.selectedMarkerNode] = newGlobalVec;
							
							// dragDistance moves every other selected node too; with Shift,
							// unselected nodes farther out on the dragged node's side also follow.
							// Example: dragging the node at x = 2 also moves a node at x = 3 but
							// not one at x = 1.
							Vector2 dragDistance = oldShapeVec - OQQDDCOODC; // this holds the distance the mouse was dragged
							if(shiftKey || scr.selectedMarkerNodes.Count > 1){
		                        for (int i = 0; i < scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].roadShape.Count; i++){
									if(scr.selectedMarkerNode != i){
		                                if (ERSceneViewTools.IsNodeSelected(i, scr.selectedMarkerNodes))
		                                {
		                                    scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].roadShape[i] += dragDistance;
		                                }
		                                else if (shiftKey && OQQDDCOODC.x > 0 && scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].roadShape [i].x > OQQDDCOODC.x)
		                                {
		                                    scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].roadShape[i] += dragDistance;
		                                }
		                                else if (shiftKey && OQQDDCOODC.x < 0 && scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].roadShape [i].x < OQQDDCOODC.x)
		                                {
		                                    scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].roadShape[i] += dragDistance;
		                                }
									}
								}
							}
							// The same drag is passed to UpdateShapeNodesSelectedObjects with the
							// node's original shape value; the road and its side objects are
							// rebuilt after that.
							UpdateShapeNodesSelectedObjects(scr, dragDistance, OQQDDCOODC);
							
							
							scr.OQODDCQDQQ.UpdateRoad();
							EREditorUtility.UpdateSideObjectsInScene(scr);
							wasDraggedFlag = true;
							markerWasClicked = true;
						}
					}
				}
			}
			
			//so shape handles
			bool soMarkerWasClicked = false;
			// Side-object shape nodes follow the road-node logic, only for objectType 1, reading
			// the side object's nodeList and nodeShapeVecsGlobal.
			if(scr.enableSOShapeNodeHandles && ((scr.OQODDCQDQQ != null && scr.OCQQOOQCDQ != -1) || (scr.OQODDCQDQQ != null && scr.selectedMarkerSONode != -1))){
				if(scr.OQODDCQDQQ.markersExt.Count > 0){
					
					soNodeHandleMouseOver = false;
					if(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData.Count > scr.OQODDCQDQQ.selectedSO && scr.OQODDCQDQQ.selectedSO >= 0){
						ERSOMarkerExt m = scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].soData [scr.OQODDCQDQQ.selectedSO];
						if(m.sideObject != null){
							if(m.sideObject.objectType == 1){ //tex sideobject
								List<Vector3> shapeVecs = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].nodeShapeVecsGlobal;
								
								float d = 10000f;
								int nodeSelected = -1;
								Vector3 nodeVec = Vector3.zero;

								Vector3 mPos = scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].position;
								
								
								Vector3 tmpPos = Vector3.zero;
								for (int i = 0; i < shapeVecs.Count; i++) {
									Vector3 globalPos = shapeVecs [i];
									
									//draw the shape nodes
									size = Vector3.Distance(camPos, globalPos);
									float o = size;
									if (size > 30)
										size = 1.0f + 1.1f * (size / scr.markerDistance);
									else
										size = 0.3f + 0.865f * (size / 30f);
	
									Vector3 closestPoint = ERNetworkTools.ODOOQOQOQQ(rayStart, rayEnd, globalPos);
									dist = Vector3.Distance(closestPoint, globalPos);
	
									float cc = 1;
									// Here the pick radius within 30 units is 2 / (30 - o),
									// tighter than for road nodes.
									if(o < 30) cc = (1f/(30-o)) * 2;
									
									Handles.color = new Color(0.65f,.65f,.65f,.9f);
									
									float rad = 0.25f;
									if(scr.selectedMarkerSONode == i || ERSceneViewTools.IsNodeSelected(i, scr.selectedMarkerSONodes)){
										Handles.color = new Color(.55f,.7f,.95f,.9f);
										rad = 0.5f;
									}else if(dist < cc){
										Handles.color = new Color(.75f,.75f,.75f,.9f);
										rad = 0.5f;
									}
									
									if(i > 0) Handles.DrawLine(tmpPos, globalPos);
									tmpPos = globalPos;
									
									Handles.SphereCap(0,globalPos, scr.OQODDCQDQQ.transform.rotation, size*rad);
									if (dist < d && dist < cc) {
										d = dist;
										nodeSelected = i;
										nodeVec = globalPos;
									}
								}
								if(nodeSelected != -1){
									soNodeHandleMouseOver = true;
									if(e.type == EventType.MouseDown){
										scr.selectedMarkerSONode = nodeSelected;
										if(!e.shift) scr.selectedMarkerSONodes.Clear();
                                        if (!ERSceneViewTools.IsNodeSelected(nodeSelected, scr.selectedMarkerSONodes))
                                        {
                                            scr.selectedMarkerSONodes.Add(nodeSelected);
                                        }
                                        
										soMarkerWasClicked = true;
									}
								}
								if (scr.selectedMarkerSONode != -1) {
									pp = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].direction;
									Vector3 eulerDir = ERRoadUtility.GetEulerAngles(pp);
									positionHandleQuat = Quaternion.identity;
								
									positionHandleQuat.eulerAngles = eulerDir;
									Quaternion tmpQuat = positionHandleQuat;
									Vector3 oldGlobalVec = shapeVecs[scr.selectedMarkerSONode];
									
									int controlId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
									var eventUsed = UnityEngine.Event.current.type == UnityEngine.EventType.Used;
#pragma warning disable CS0618 // Type or member is obsolete
									Vector3 newGlobalVec = Handles.PositionHandle(oldGlobalVec, positionHandleQuat);
#pragma warning restore CS0618 // Type or member is obsolete
									var controlId2 = GUIUtility.GetControlID(hashCode, FocusType.Passive);
									var handleUsedEvent = !eventUsed && UnityEngine.Event.current.type == UnityEngine.EventType.Used;
									if (controlId < GUIUtility.hotControl && GUIUtility.hotControl < controlId2 || handleUsedEvent) {
										wasDraggedFlag = true;
									} else {
										// A press that misses every node clears only
										// selectedMarkerSONode; the multi-node list is kept.
										if(e.type == EventType.MouseDown && nodeSelected == -1) scr.selectedMarkerSONode = -1;
									}
									if (newGlobalVec != oldGlobalVec) {
										Vector2 oldShapeVec = m.nodeList[scr.selectedMarkerSONode];
										Vector2 OQQDDCOODC = oldShapeVec;
										// Same vertical-versus-sideways split as for road nodes,
										// applied to the side object's nodeList.
										if(Mathf.Abs(newGlobalVec.y - oldGlobalVec.y) > Mathf.Abs(newGlobalVec.x - oldGlobalVec.x)
											&& Mathf.Abs(newGlobalVec.y - oldGlobalVec.y) > Mathf.Abs(newGlobalVec.z - oldGlobalVec.z))
											oldShapeVec.y = oldShapeVec.y + (newGlobalVec.y - oldGlobalVec.y);
										else {
											dist = Vector3.Distance(newGlobalVec, oldGlobalVec);
											float newDist = Vector3.Distance(newGlobalVec, mPos);
											float oldDist = Vector3.Distance(oldGlobalVec, mPos);
											if (newDist < oldDist) {
												if (oldShapeVec.x < 0)
													oldShapeVec.x = oldShapeVec.x + dist;
												else
													oldShapeVec.x = oldShapeVec.x - dist;
											} else {
												if (oldShapeVec.x < 0)
													oldShapeVec.x = oldShapeVec.x - dist;
												else
													oldShapeVec.x = oldShapeVec.x + dist;
											}
										}
										m.nodeList [scr.selectedMarkerSONode] = oldShapeVec;
										m.nodeShapeVecsGlobal[scr.selectedMarkerSONode] = newGlobalVec;
										
										Vector2 dragDistance = oldShapeVec - OQQDDCOODC; // this holds the distance the mouse was dragged
										
										// Other selected nodes, and with Shift the outer nodes on
										// the same side, move by the same drag distance.
										if(shiftKey || scr.selectedMarkerSONodes.Count > 1){
					                        for (int i = 0; i < m.nodeList.Count; i++){
												if(scr.selectedMarkerSONode != i){
					                                if (ERSceneViewTools.IsNodeSelected(i, scr.selectedMarkerSONodes))
					                                {
					                                    m.nodeList[i] += dragDistance;
					                                }
					                                else if (shiftKey && OQQDDCOODC.x > 0 && m.nodeList[i].x > OQQDDCOODC.x)
					                                {
					                                    m.nodeList[i] += dragDistance;
					                                }
					                                else if (shiftKey && OQQDDCOODC.x < 0 && m.nodeList[i].x < OQQDDCOODC.x)
					                                {
					                                    m.nodeList[i] += dragDistance;
					                                }
												}
											}
										}
										
										// The drag is passed on with the original node value
										// before the road and side objects are rebuilt.
										UpdateSoShapeNodesSelectedObjects(scr, dragDistance, OQQDDCOODC);
										
										scr.OQODDCQDQQ.UpdateRoad();
										EREditorUtility.UpdateSideObjectsInScene(scr);
										wasDraggedFlag = true;
										soMarkerWasClicked = true;
									}
								}
							}
						}
					}
				}
			}
			
			// End-of-event deselection: a plain press with something selected, no prefab just
			// placed and no drag clears the prefab unless one was just clicked, and clears road
			// and node selections unless a marker, road node or side-object node took the click.
			if(e.type == EventType.MouseDown && alignCheck && lockPrefabSelection == false && !scr.newRoadFlag){ //select road during e.type down
				//if mouse was dragged set all to false
				if(!wasDraggedFlag){
					if(!prefabClicked){
						scr.ODCDOCDCCOScript = null;
						OOOQOOCQCQ = 0;
					}else{
						prefabClicked = false;
					}
	
					if(!e.shift && roadMarkerWithinRange == -1 && !markerWasClicked && !soMarkerWasClicked){
						scr.OQODDCQDQQ = null; scr.OCQQOOQCDQ = scr.selectedRoadSOMarker = -1;
						scr.selectedMarkerNode = -1;
						scr.selectedMarkerSONode = -1;
						
						scr.selectedObjects.Clear();
						
						//for the shape handles
						scr.selectedMarkerSONodes.Clear();
						scr.selectedMarkerNodes.Clear();
					}
					
					// Every undragged press also closes the road and marker settings panels and
					// resets OQDCOQCDOQ and OQQCQCCDCD to -1.
					showRoadSettings = false;
					showMarkerSettings = false;
					
					OQDCOQCDOQ = -1;
					OQQCQCCDCD = -1;
					
				}
				wasDraggedFlag = false;
			}else if(e.type == EventType.MouseUp){
				// Release ends the prefab-click and placement locks.
				lockPrefabSelection = false;
				prefabClicked = false;
			}else{
				// Any other event without an active drag drops prefabClicked.
				if(!OCDDQOQOCO) prefabClicked = false;
			}
						
			if(scr.OQODDCQDQQ != null){
				if(debugHandles){
					ERRoadDebugHandles.DrawHandles(scr.OQODDCQDQQ, scr);
				}
			}

			
			// Every stored terrain hit is marked with a unit sphere.
			for(int i2=0;i2<scr.terrainHits.Count;i2++){
				Handles.color = new Color(0.55f,.7f,.85f,.9f);
				Handles.SphereCap(0, scr.terrainHits[i2], Quaternion.identity, 1);
			}
			
			// The network transform is forced back to the origin, networkRotation and networkScale
			// on every event, which also undoes the temporary probe offset.
			if(scr.transform.position != Vector3.zero){
				scr.transform.position = Vector3.zero;
			}

			if(scr.transform.eulerAngles != networkRotation){
				scr.transform.eulerAngles = networkRotation;
			}
			
			if(scr.transform.localScale != networkScale){
				scr.transform.localScale = networkScale;
			}
			
			if(scr.OQODDCQDQQ != null){
				// A side-object road also shows its spline as a dark line through splinePoints.
				if(scr.OQODDCQDQQ.isSideObject){
					Handles.color = new Color(.19f,.23f,.3f,1);
					for(int i=0;i<scr.OQODDCQDQQ.splinePoints.Count-1;i++){
						Handles.DrawLine(scr.OQODDCQDQQ.splinePoints[i], scr.OQODDCQDQQ.splinePoints[i+1]);
					}
				}
			}
			}
		}
	}
}
