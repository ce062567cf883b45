/*
 * Runs the scene-view editing for a road network, one Unity event at a time: it reads the current
 * mouse and keyboard event, decides what it means, then draws handles and highlights for whatever
 * is selected. Selection is stored partly on the network object (scr.OCQDDODOQO for the road,
 * scr.OCCDCQCOQC for the marker index, scr.selectedObjects for multi-selection) and partly in
 * editor fields that must survive from one event to the next. Examples are hover results, drag
 * flags, the double-click counter and key latches. Because of this, the order of the steps
 * matters. Hover and picking results are read first, then keyboard shortcuts and selection, then
 * marker insertion, then handle drawing and dragging, and the deselect-on-empty-click logic runs
 * last so it can see what earlier steps did in the same event. Geometry edits record undo before
 * writing and then call the road and side-object rebuild methods so the scene updates live.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEditor;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor {
	public partial class OQQODDDOOD : Editor {
		
		/// <summary>
		/// Unity calls this once per event for each scene view showing the editor, so every flag
		/// below is either rebuilt per event or carried across events in fields. The order of the
		/// blocks matters because later blocks read flags that earlier blocks set in the same
		/// event.
		/// </summary>
		public void OnSceneGUI() {
			// A locked network gets no grid window, no shortcuts and no handles at all.
			if( scr.lockRoadNetwork ) return;

			// The grid window is drawn only while a global or local grid is on, anchored 170 by 85
			// pixels from the bottom-right corner of the view.
			if( scr.localGridActive && scr.localGrids.Count == 0 ) scr.localGridActive = false;
			if( scr.globalGridActive || scr.localGridActive ) {
				Handles.BeginGUI();
				Rect guiRect;
				guiRect = GUILayout.Window(0, new Rect(Screen.width - 170, Screen.height - 85, 150, 50), DoGrid, "Active Grid");
				Handles.EndGUI();
			}

			tex = scr.tex;
			Event eventData = Event.current;

            // Right-button events and Alt without Shift or Ctrl are left to Unity's scene camera,
            // so the whole editing pass is skipped for them.
            if ( eventData.button == 1 || (eventData.alt && !eventData.shift && !eventData.control) ) {
            } else {

                 // The object's hash code is used as the hint for every GetControlID call below,
                 // so the IDs taken before and after a handle bracket that handle's own IDs.
                 hashCode = GetHashCode();
            	
                // shiftKey keeps the Shift state for the shape-node drag further down, where Shift
                // also moves the outer nodes on the same side.
                shiftKey = false;
				if( eventData.shift ) shiftKey = true;
				gridKPress = false;
				
				int controlID, controlID2;
				bool isActive, controlIDbool;
				
				// Code to delete objects in the Hierarchy View that may be selected by pressing Delete Button /w Handle Situations
				int hotControl = GUIUtility.hotControl;
				bool handleDragging = false;
				// While hotControlFlag is set, the selection is restored from the last non-empty
				// snapshot, so a handle drag that emptied scr.selectedObjects gets its previous
				// selection back. The snapshot is then refreshed whenever the list is non-empty.
				if (hotControlFlag == true) {
					handleDragging = true;
					scr.selectedObjects.Clear ();
					scr.selectedObjects.AddRange (tmpSelectedObjects);
				}
				if (scr.selectedObjects.Count != 0) {
					tmpSelectedObjects.Clear ();
					tmpSelectedObjects.AddRange (scr.selectedObjects);
				}
				
				// Taking hot control and using the event keeps Unity's own Delete handling from
				// removing the objects selected in the Hierarchy.
				if (eventData.keyCode == KeyCode.Delete) {
					EventType deleteEventType = eventData.type;
					GUIUtility.hotControl = 0;
					UnityEngine.Event.current.Use ();

                    // Only the non-KeyUp event asks the question, so one key press shows one
                    // dialog. After the network is destroyed, scr no longer exists, which is why
                    // the method returns at once.
                    if (deleteEventType != EventType.KeyUp) {
                        if (EditorUtility.DisplayDialog("Destroy Road Network", "Are you sure you want to delete the complete road network?\n\nTo delete the selected object use; SHIFT + R", "yes", "no")) {
                            DestroyImmediate(scr.gameObject);
                            return;
                        }
                    }
				}
				
				// These flags describe only the current event; the later selection and deselection
				// blocks read them.
				bool mouseUpFlag = false;
				bool mouseDownFlag = false;
				bool markerChangeFlag = false;
				bool altClickFlag = false;
				wasDraggedFlag = false;
				lockPrefabSelection = false;
				bool joiningRoadFlag = false;
				
				// A plain left click, with no modifier keys, is what later allows deselection on
				// an empty click. altClickFlag is raised only if a crossing prefab or a road is
				// already selected, so there is something to clear.
				if( eventData.type == EventType.MouseDown && !eventData.shift && !eventData.alt && !eventData.control && eventData.button == 0 ) {
					mouseDownFlag = true;
					if( scr.ODDDDDOCCDScript != null || scr.OCQDDODOQO != null ) {
						altClickFlag = true;
					}
					hp = true;
					// If ODDOQOCOCD is set and that crossing element of OOCOQCCODC has no
					// connected road, the road, marker and node selections are cleared before the
					// click is handled.
					if( ODDOQOCOCD != -1 ) {
						if( OOCOQCCODC != null ) {
							if( OOCOQCCODC.crossingElements[ODDOQOCOCD].connectedRoad == null ) {
								OQCCDOQCOQ = null;
								scr.OCQDDODOQO = null;
								scr.selectedMarkerNode = -1;
								scr.selectedRoadSOMarker = -1;
								scr.OCCDCQCOQC = -1;
								OQQCQCDCCQ = -1;
							}
						}
					} else if( OOCOQCCODC != null ) {
						if( OOCOQCCODC.nodeWithinRange != -1 ) {
							if( OOCOQCCODC != null && OOCOQCCODC.crossingElements[OOCOQCCODC.nodeWithinRange].connectedRoad == null ) {
								OQCCDOQCOQ = null;
								scr.OCQDDODOQO = null;
								scr.selectedMarkerNode = -1;
								scr.selectedRoadSOMarker = -1;
								scr.OCCDCQCOQC = -1;
								OQQCQCDCCQ = -1;
							}
						}
					}
				}
				
				// On release, drag-only state is reset. The marker or crossing prefab that was
				// moved is snapped to the active grid once and then rebuilt, and any pending
				// side-object updates are applied.
				if( eventData.type == EventType.MouseUp ) {
					zoomView = false;
					OQOOCDCDCO = false;
					hp = false;
					detachFlag = false;
					mouseUpFlag = true;
					// dirtyOnSceneBool is set by the crossing-prefab move and rotate handles
					// below, so the grid snap runs only after something was actually moved.
					if( scr.dirtyOnSceneBool && ( scr.globalGridActive || scr.localGridActive ) ) {
						if( scr.OCQDDODOQO != null && scr.OCCDCQCOQC >= 0 ) {
							Vector3 currentMarkerPosition = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].position;
							scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].position = OOOQODDQOQ.OQOOOQQCCD(scr, currentMarkerPosition, gridKPress);
							scr.OCQDDODOQO.ODDCCOOQQD(false, false);
						} else if( scr.ODDDDDOCCDScript != null ) {
							Vector3 tmpPos = scr.ODDDDDOCCDScript.transform.position;
							scr.ODDDDDOCCDScript.transform.position = OOOQODDQOQ.ODOCDDQQDO(scr, tmpPos, scr.ODDDDDOCCDScript.transform, eventData);
							scr.ODDDDDOCCDScript.OOOQDDOCOD( true, null );
						}
					}
					if( scr.RoadObjectsSoUpdates.Count > 0 ) {
						OCQQOCDCQQ.UpdateSideObjectsInScene( scr );
					}
					scr.dirtyOnSceneBool = false;
				}
				
				// Double click detection
				if( eventData.type == EventType.MouseDown ) {
					// gi is raised on MouseDown, and the next non-MouseDown event turns it into
					// one step of gf. gf therefore counts completed clicks, not raw events.
					gi = true;
				} else if( gi ) {
					gf++;
					gi = false;
				}
				
				// The first counted click stores the start time in gg. If more than gh seconds
				// pass, the count starts over. A second click within gh resets the counter, ends
				// OCQDDCCDCQ mode, sets selectedNewRoadType to 0 and sets gn to 1.
				if (gf >= 1 && gf < 3) {
					if (gf == 1 && gg == 0.0f) {
						gg = (float)EditorApplication.timeSinceStartup;
					}
					if ((float)EditorApplication.timeSinceStartup - gg > gh) {
						gf = 0;
						gg = 0.0f;
					} else {
						if (gf == 2) {
							gg = 0.0f;
							gf = 0;
							OCQDDCCDCQ = false;
							scr.selectedNewRoadType = 0;
							gn = 1.0f;
						}
					}
				}
				
				// zoomView stays true while the right button is held and is cleared on MouseUp.
				// Pressing S during that time sets lockMarkerShortcut, so the next S key-up clears
				// the lock instead of selecting all markers, and the O shortcut is also blocked.
				if( eventData.button == 1 && eventData.type != EventType.MouseUp ) zoomView = true;
				if( zoomView && eventData.keyCode == KeyCode.S && !eventData.control ) {
					lockMarkerShortcut = true;
				}
				
				// A drag flag left over from an earlier event is dropped once neither a crossing
				// prefab nor a road is selected.
				if( OQOOCDCDCO && scr.OQCQDCCDQCScript == null && scr.OCQDDODOQO == null ) {
					OQOOCDCDCO = false;
				}
				
				
				// Position handle visibility toggle
				if( Tools.current == Tool.View ) {
					scr.handleSelection = -1;
					OCDDQOCQDD = -1;
				} else if( Tools.current == Tool.Move ) {
					scr.handleSelection = 0;
					scr.handleSelection = 1;
					OCDDQOCQDD = 0;
				} else if( Tools.current == Tool.Rotate ) {
					scr.handleSelection = 2;
					OCDDQOCQDD = 1;
				} else {
					scr.handleSelection = 0;
					OCDDQOCQDD = 0;
				}
				
				// Point detection
				Collider terrainCollider = null;
				if( Terrain.activeTerrain != null ) terrainCollider = Terrain.activeTerrain.GetComponent<TerrainCollider>();

				// mouseHit stays Vector3.zero when nothing is hit. Many later blocks treat zero as
				// "no hit", so a real hit at the exact world origin is treated the same way.
				Vector3 mouseHit = Vector3.zero;
				rayStart = rayEnd = Vector3.zero;
				Vector2 guiPoint = eventData.mousePosition;
				mousePos = guiPoint;
				guiPoint.y = Screen.height - guiPoint.y - 40; // Fix Mouse Position
				Ray ray = HandleUtility.GUIPointToWorldRay( eventData.mousePosition );
				RaycastHit hit;
				// The physics ray reaches 5000 units. rayStart and rayEnd span 10000 units along
				// the same ray and are the segment used for picking marker and node handles; on a
				// miss both stay zero.
				if( Physics.Raycast( ray, out hit, 5000 ) ) {
					mouseHit = hit.point;
					rayStart = ray.origin;
					rayEnd = rayStart + 10000 * ray.direction;
					EditorUtility.SetDirty( target );
				}
				
				// Global Grid Toggle
				if( eventData.keyCode == KeyCode.J && eventData.type == EventType.KeyUp && !eventData.shift ) {
					// Turning the global grid on switches off the local grid and the selected
					// local grid's own flag; the Count check keeps a stale index from being used.
					scr.globalGridActive = !scr.globalGridActive;
					if( scr.globalGridActive ) {
						scr.localGridActive = false;
						if( scr.localGrids.Count > scr.selectedLocalGrid ) scr.localGrids[scr.selectedLocalGrid].gridActive = false;
					}
				}
				
				// Local Grid Toggle
				if( eventData.keyCode == KeyCode.K && eventData.type == EventType.KeyUp && !eventData.shift ) {
					// An index that is out of range after grids were removed wraps to 0 before
					// use. For example, with 2 grids and selectedLocalGrid at 3, grid 0 is
					// toggled.
					if( scr.localGrids.Count > 0 ) { // Check whether there are local grids first
						scr.localGridActive = !scr.localGridActive;
						if( scr.selectedLocalGrid >= scr.localGrids.Count ) scr.selectedLocalGrid = 0;
						scr.localGrids[scr.selectedLocalGrid].gridActive = scr.localGridActive;
						if( scr.localGridActive ) scr.globalGridActive = false;
					}
				}
				
				// Select Local Grid
				if( eventData.keyCode == KeyCode.L && eventData.type == EventType.KeyUp && !eventData.shift ) {
					// If local grids are off, the first block switches the current one on, and the
					// second block then still advances. So a press from the off state lands on the
					// next grid, not the current one.
					if( !scr.localGridActive && scr.localGrids.Count > 0 ) {
						scr.localGridActive = true;
						if( scr.selectedLocalGrid >= scr.localGrids.Count ) scr.selectedLocalGrid = 0;
						scr.localGrids[scr.selectedLocalGrid].gridActive = scr.localGridActive;
						if( scr.localGridActive ) scr.globalGridActive = false;
					}
					if( scr.localGrids.Count > 0 ) { // Check whether there are local grids first
						// Cycles through the grids: with 3 grids and grid 2 selected, the
						// selection wraps to 0. Only the new grid keeps gridActive, and the
						// toolbar switches to tab 4 with focus on the "SelectedGrid" control.
						foreach( ERLocalGrid grid in scr.localGrids ) grid.gridActive = false; // Disable all the grids
						scr.selectedLocalGrid++;
						if( scr.selectedLocalGrid >= scr.localGrids.Count ) scr.selectedLocalGrid = 0;
						scr.localGrids[scr.selectedLocalGrid].gridActive = true;
						scr.localGridActive = true;
						
						scr.toolbarInt = 4;
						GUI.FocusControl( "SelectedGrid" );
					}
				}
				
				// Draw Global Grid
				if( scr.globalGridActive ) {
					// The grid is centred on whatever a ray through the middle of the view hits
					// within 3000 units. If that ray hits nothing, no grid is drawn for this
					// event.
					Ray ray1 = HandleUtility.GUIPointToWorldRay( new Vector2( 0.5f * Screen.width, 0.5f * Screen.height ) );
					RaycastHit hit1;
					if( Physics.Raycast( ray1, out hit1, 3000 ) ) {
						OOOQODDQOQ.OOQQQQDQCO(scr, hit1.point);
					}
				}
				
				// Draw Local Grids
				if( scr.localGrids.Count > 0 ) { // Check whether there are local grids first
					if( scr.selectedLocalGrid < scr.localGrids.Count && scr.localGrids[scr.selectedLocalGrid] != null ) {
						if( scr.localGrids[scr.selectedLocalGrid].gridActive ) {
							Ray ray1 = HandleUtility.GUIPointToWorldRay( new Vector2( 0.5f * Screen.width, 0.5f * Screen.height ) );
							RaycastHit hit1;
							if( Physics.Raycast( ray1, out hit1, 3000 ) ) {
								OOOQODDQOQ.DrawLocalGrid(scr, hit1.point);
							}
						}
					}
				}
				
				// points
				bool overTerrainHandle = false;
				// && binds tighter than ||, so this reads as (S held without Ctrl) or (no physics
				// hit). In either case the position comes from GetPosByRay for the selected road
				// and marker, and overTerrainHandle allows shift-extension at the marker-joining
				// step below.
				if( eventData.keyCode == KeyCode.S && !eventData.control || mouseHit == Vector3.zero ) {
                    mouseHit = OCQQOCDCQQ.GetPosByRay(ray, scr.OCQDDODOQO, scr.OCCDCQCOQC);
					overTerrainHandle = true;
				}
				
				// OCDQCQOCCD adjusts the hit only for real physics hits during a press or drag,
				// and never while a crossing prefab is selected.
				if( !overTerrainHandle && ( eventData.type == EventType.MouseDown || eventData.type == EventType.MouseDrag ) ) {
					if( scr.ODDDDDOCCDScript == null ) {
						scr.OCDQCQOCCD( ref mouseHit );
					}
				}
				
				// Include/Exclude Locked Objects
				if( eventData.keyCode == KeyCode.L && eventData.type == EventType.KeyUp && eventData.shift ) {
					// Undo is recorded before the flag flips. The active road list is then rebuilt
					// so locked roads are included or excluded straight away.
					Undo.RecordObject( scr, "Exclude Locked Objects" );
					scr.hideLockedObjects = !scr.hideLockedObjects;
					roadScripts = OCQQOCDCQQ.GetActiveRoads( scr.gameObject.GetComponentsInChildren<ERModularRoad>(), scr.hideLockedObjects, null, false );
					SceneView.lastActiveSceneView.Repaint(); // So things are updated in the background
				}
				
				// Toggle SO Handles
				if( eventData.keyCode == KeyCode.H && eventData.type == EventType.KeyUp ) {
					// SO handles and road shape handles are exclusive. Turning SO handles off also
					// turns off SO shape-node handles.
					scr.enableSOHandles = !scr.enableSOHandles;
					if( scr.enableSOHandles ) scr.enableShapeNodeHandles = false;
					else if( scr.enableSOShapeNodeHandles ) scr.enableSOShapeNodeHandles = false;
				}
				
				// Toggle Road Shape Handles
				if( eventData.keyCode == KeyCode.N && eventData.type == EventType.KeyUp ) {
					// Switching road shape handles on drops the SO node selection. Switching them
					// off drops the road node selection, so no stale node index stays selected.
					scr.enableShapeNodeHandles = !scr.enableShapeNodeHandles;
					if( scr.enableShapeNodeHandles ) {
						scr.enableSOHandles = false;
						scr.enableSOShapeNodeHandles = false;
						scr.selectedMarkerSONode = -1;
						scr.selectedMarkerSONodes.Clear();
					} else {
						scr.selectedMarkerNode = -1;
						scr.selectedMarkerNodes.Clear();
					}
				}
				
				// Toggle SO Shape Handles
				if( eventData.keyCode == KeyCode.B && eventData.type == EventType.KeyUp ) {
					// Only an extrusion side object (objectType 1) on the selected marker has
					// shape nodes, so B does nothing for other side objects. This path indexes
					// markersExt with scr.OCCDCQCOQC, so it relies on a marker being selected
					// whenever a road is selected.
					if( scr.OCQDDODOQO != null ) {
						if( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData.Count > scr.OCQDDODOQO.selectedSO && scr.OCQDDODOQO.selectedSO >= 0 ) {
							if( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject != null ) {
								if( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject.objectType == 1 ) { // ExtrusionType
									scr.enableSOShapeNodeHandles = !scr.enableSOShapeNodeHandles;
									if( scr.enableSOShapeNodeHandles ) {
										scr.enableSOHandles = false;
										scr.enableShapeNodeHandles = false;
										scr.selectedMarkerNode = -1;
										scr.selectedMarkerNodes.Clear();
									} else {
										scr.selectedMarkerSONode = -1;
										scr.selectedMarkerSONodes.Clear();
									}
								}
							}
						}
					}
				}
				
				bool repaintCapFlag = false;
				// Handle Dragging
				if( eventData.type == EventType.MouseDrag ) {
					OQOOCDCDCO = true;
					wasDraggedFlag = true;
					
					if( scr.OCQDDODOQO == null && scr.OQCQDCCDQCScript == null ) {
						repaintCapFlag = true;
					}
				}
				
				// Mouse Down & Connection Snapping
				markerChange = false;
				if( ( eventData.type == EventType.MouseDown && eventData.button == 0 || eventData.keyCode == KeyCode.I ) && !scr.newRoadFlag && !OCQDDCCDCQ ) {
					if( scr.OCQDDODOQO != null && mouseHit != Vector3.zero && ( eventData.keyCode == KeyCode.I || eventData.shift ) && !scr.terrainDone ) {
						// The insert happens once per press of I, because the guard set afterwards
						// is cleared only on a later KeyUp. The road and the network both get
						// complete undo records, and the hit is snapped to the global grid first
						// when it is on.
						if( eventData.keyCode == KeyCode.I && !ho && !scr.terrainDone ) {
							Undo.RecordObject (scr, "Insert Marker");
							Undo.RegisterCompleteObjectUndo( scr.OCQDDODOQO, "Insert Marker" );
							if( scr.globalGridActive ) {
								mouseHit = OOOQODDQOQ.OQOOOQQCCD(scr, mouseHit, gridKPress);
							}
							scr.OCQDDODOQO.nodeWithinRange = -1;
							// OOOQOQDOCO returns the index of the new marker. That index becomes
							// the only selection, and side-object rotations are unlocked before
							// the scene side objects are refreshed.
							scr.OCCDCQCOQC = scr.OCQDDODOQO.OOOQOQDOCO( mouseHit );
							scr.selectedObjects.Clear();
							OCQQOCDCQQ.AddRoadToSelected( ref scr.selectedObjects, scr.OCQDDODOQO, scr.OCCDCQCOQC, ref joinRoadsFlag, ref alignMarkersFlag );
							ho = true;
							ODQQOQOCQC.UnlockSORotation (scr.OCQDDODOQO.soDataExt);
							OCQQOCDCQQ.UpdateSideObjectsInScene( scr );
						} else if( ( eventData.shift || overTerrainHandle ) && ( scr.OCQDDODOQO.endPrefabScript == null || scr.OCCDCQCOQC == 0 ) && ( scr.OCQDDODOQO.startPrefabScript == null || scr.OCCDCQCOQC == scr.OCQDDODOQO.markersExt.Count - 1 ) && !scr.terrainDone && scr.selectedMarkerSONode == -1 && scr.selectedMarkerNode == -1 && scr.selectedMarkerSONodes.Count == 0 ) {
							joiningRoadFlag = true;
						}
						
						EditorUtility.SetDirty( target );
					} else if( OQCCDOQCOQ != null && !nodeHandleMouseOver && !soNodeHandleMouseOver ) {
						
						// Check Position Handle Picking
						if( scr.OCQDDODOQO != null && scr.positionHandleSelection == 1 && !scr.enableSOHandles ) {
							controlID = GUIUtility.GetControlID( hashCode, FocusType.Passive );
							isActive = Event.current.type == EventType.used;
							
							if( scr.selectedMarkerNode >= 0 ) {
								Vector3 startVec = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShapeVecsGlobal[scr.selectedMarkerNode];
						    	Handles.PositionHandle( startVec, positionHandleQuat );
							} else if( scr.selectedMarkerSONode >= 0 ) {
								try {
									ERSOMarkerExt markerSO = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO];
									Vector3 startVec = markerSO.nodeShapeVecsGlobal[scr.selectedMarkerSONode];
						    		Handles.PositionHandle( startVec, positionHandleQuat );
								} catch {}
							} else {
								Vector3 tmpMarkerPos = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].position;
						    	Handles.PositionHandle( tmpMarkerPos, positionHandleQuat );
							}
							
							controlID2 = GUIUtility.GetControlID( hashCode, FocusType.Passive );
							controlIDbool = !isActive && Event.current.type == EventType.used;

							if( (controlID < GUIUtility.hotControl && GUIUtility.hotControl < controlID2) || controlIDbool ) {
								return;
							}
						}
						
						Undo.RegisterCompleteObjectUndo( scr, "Select Road Marker" );
						// Without Shift the old selection is dropped, except during a handle drag
						// on the same marker, where the selection restored above is kept.
						if( !eventData.shift && ( !handleDragging || scr.OCCDCQCOQC != OQQCQCDCCQ ) ) {
							scr.selectedObjects.Clear();
						}
						
						// The hovered road and marker found while drawing (OQCCDOQCOQ, OQQCQCDCCQ)
						// become the selection.
						scr.OCQDDODOQO = OQCCDOQCOQ;
						scr.OCCDCQCOQC = OQQCQCDCCQ;
						
						SetSerializedRoad( scr.OCQDDODOQO, scr.OCCDCQCOQC );
						
						OCQQOCDCQQ.AddRoadToSelected( ref scr.selectedObjects, scr.OCQDDODOQO, scr.OCCDCQCOQC, ref joinRoadsFlag, ref alignMarkersFlag );
						
						// On an open road with no prefab at the clicked end, the two
						// matching-prefab lists are rebuilt with types 0 and 1 for that end.
						if( !scr.OCQDDODOQO.closedTrack ) {
							if( scr.OCCDCQCOQC == 0 && scr.OCQDDODOQO.startPrefabScript == null ) {
								OCOCOQDQCDTmp = OCQQOCDCQQ.GetMatchingPrefabs( scr.OCQDDODOQO, OCOCOQDQCD, 0 );
								OODDCQDOQOTmp = OCQQOCDCQQ.GetMatchingPrefabs( scr.OCQDDODOQO, OODDCQDOQO, 1 );
							} else if( scr.OCCDCQCOQC == scr.OCQDDODOQO.markersExt.Count - 1 && scr.OCQDDODOQO.endPrefabScript == null ) {
								OCOCOQDQCDTmp = OCQQOCDCQQ.GetMatchingPrefabs( scr.OCQDDODOQO, OCOCOQDQCD, 0 );
								OODDCQDOQOTmp = OCQQOCDCQQ.GetMatchingPrefabs( scr.OCQDDODOQO, OODDCQDOQO, 1 );
							}
						}
						
						// Update For Side Object
						if( scr.OCQDDODOQO != null && scr.OCCDCQCOQC >= 0 ) {
							// Caches the side-object marker positions, directions and marker
							// indices that the SO handle loop below draws and drags.
							OQQCQCOCOQ.CheckGetSoMarkerPositionVecs( scr.OCQDDODOQO, scr.OCCDCQCOQC, ref soMarkerVecs, ref soMarkerDir, ref soMarkerInt );
						}
						
						markerChange = true;
						
						// toolbarInt 3 is left alone so that drawing mode isn't interrupted; any
						// other tab switches back to 0.
						if( !scr.terrainDone && scr.toolbarInt != 3 ) scr.toolbarInt = 0; // Don't jump while drawing
					} else if( !eventData.shift && eventData.keyCode != KeyCode.I && !nodeHandleMouseOver && !soNodeHandleMouseOver ) {
						scr.OCQDDODOQO = null;
						scr.selectedRoadSOMarker = -1;
						scr.OCCDCQCOQC = -1;
						scr.selectedObjects.Clear();
						// Select Road Prefab
						if( OOCOQCCODC != null ) {
							Undo.RecordObject( scr, "Select Connection Prefab" );
							scr.OQCQDCCDQCScript = OOCOQCCODC;
							OQCQDCCDQCElement = OOCOQCCODCElement;
						}
					}
					
					if( ODDDDDOCCD != null && !scr.terrainDone ) {
						// gd is raised only when a different crossing object is picked, and it is
						// passed to OOCOCDQOOD.OnScene once and then cleared.
						if ( scr.ODDDDDOCCDScript == null || scr.ODDDDDOCCDScript.gameObject != ODDDDDOCCD ) gd = true;
						ODDDDDOCCDCrossingsScript = ODDDDDOCCD.GetComponent<ERCrossings>();
						scr.ODDDDDOCCDScript = ODDDDDOCCD.GetComponent<ERCrossingPrefabs>();
						if( !scr.terrainDone ) scr.toolbarInt = 0; // Don't jump while drawing
					}
				// Instantiate Crossing Prefab
				} else if( OCQDDCCDCQ && mouseHit != Vector3.zero && eventData.type == EventType.MouseDown && ( eventData.shift || eventData.control ) && !scr.terrainDone ) {
					OQDCCDQQQC = scr.ODOCCCDDDQ( OCQQDQOOOQ, mouseHit, ref ODDDDDOCCD, ref scr.ODDDDDOCCDScript, ref ODDDDDOCCDCrossingsScript );
					// When ODOCCCDDDQ returns null, nothing else in this pass runs.
					if( OQDCCDQQQC == null ) return;
					Undo.RegisterCreatedObjectUndo( OQDCCDQQQC, "Create Connection Prefab" );
					lockPrefabSelection = true;
					gd = true;
					// When OCQQCQDOCO is set, placement mode ends after this single prefab. The
					// new object is parented under a "Temp Crossing Prefabs" child, created on
					// first use, and is selected in the Hierarchy. BFAAA stops the keep-selected
					// step below from taking that selection back in this event.
					if( OCQQCQDOCO ) {
						OCQDDCCDCQ = false;
						OCQQCQDOCO = false;
						BFAAA = true;
						OQDCCDQQQC.GetComponent<ERCrossingPrefabs>().sourcePrefab = OCQQDQOOOQ;
						
						Transform tempParTr = scr.transform.Find( "Temp Crossing Prefabs" );
						if( tempParTr == null ) {
							GameObject holderGO = new GameObject("Temp Crossing Prefabs");
							tempParTr = holderGO.transform;
							tempParTr.parent = scr.transform;
						}

						OQDCCDQQQC.transform.parent = tempParTr.transform;
						if( ODDDDDOCCDCrossingsScript != null ) {
							ODDDDDOCCDCrossingsScript.isSceneObject = false;
						} else if( OQDCCDQQQC.GetComponent<ERRoundabouts>() ) {
							OQDCCDQQQC.GetComponent<ERRoundabouts>().isSceneObject = false;
						}
						
						Selection.activeGameObject = OQDCCDQQQC;
					} else {
						// In repeat placement the instance is marked as a scene object and tracked
						// in prefabScripts.
						if( ODDDDDOCCDCrossingsScript != null ) {
							ODDDDDOCCDCrossingsScript.isSceneObject = true;
						} else if( OQDCCDQQQC.GetComponent<ERRoundabouts>() ) {
							OQDCCDQQQC.GetComponent<ERRoundabouts>().isSceneObject = true;
						}
						
						prefabScripts.Add( OQDCCDQQQC.GetComponent<ERCrossingPrefabs>() );
					}
					
					scr.toolbarInt = 0;
					EditorUtility.SetDirty( target );
                }
				
				// Select Crossing Prefab
				if( scr.OCCDCQCOQC == -1 && OOCOQCCODC != null && eventData.type == EventType.MouseDown && eventData.button == 0 && !scr.newRoadFlag && !OCQDDCCDCQ ) {
					scr.OQCQDCCDQCScript = OOCOQCCODC;
					OQCQDCCDQCElement = OOCOQCCODCElement;
					prefabClicked = true;
					scr.OCCDCQCOQC = -1;
					scr.OCQDDODOQO = null;
					OQCCDOQCOQ = null;
					OQQCQCDCCQ = -1;
					scr.selectedObjects.Clear();
				}
				
				// Move Marker Up/Down When Ctrl Key Held
				if( scr.toolbarInt == 3 && eventData.type == EventType.MouseDown && eventData.alt && eventData.control && mouseHit != Vector3.zero && !scr.terrainDone ) {
					scr.ODODODQODO( ref mouseHit, true );
				}
				
				// Clear Prefab At Marker Index
				if( eventData.type != EventType.MouseDown && eventData.shift && eventData.keyCode == KeyCode.U ) {
					if( scr.OCQDDODOQO != null ) {
						if( scr.OCCDCQCOQC == 0 && scr.OCQDDODOQO.startPrefabScript != null ) {
							OOCQCDDQQQ.OQCDCCODDC( scr, scr.OCQDDODOQO, scr.OCCDCQCOQC + 1, scr.OCCDCQCOQC, scr.OCCDCQCOQC );
							OCQQOCDCQQ.UpdateSideObjectsInScene( scr );
						}
						if( scr.OCCDCQCOQC == scr.OCQDDODOQO.markersExt.Count - 1 && scr.OCQDDODOQO.endPrefabScript != null ) {
							OOCQCDDQQQ.OQDCOOCCCC( scr, scr.OCQDDODOQO, scr.OCCDCQCOQC - 1, scr.OCCDCQCOQC, scr.OCCDCQCOQC );
							OCQQOCDCQQ.UpdateSideObjectsInScene( scr );
						}
					}
				}
				
				// actionActiveFlag is true only on KeyUp, so Shift+R removes markers once per key
				// press.
				actionActiveFlag = false;
				if( eventData.type == EventType.KeyUp ) {
					ho = false;
					actionActiveFlag = true;
				}
				
				// Delete Selected Markers - On Key Up
				if( scr.OCQDDODOQO != null && scr.OCCDCQCOQC != -1 && eventData.shift && !zoomView && eventData.keyCode == KeyCode.R && actionActiveFlag && !scr.terrainDone ) {
					RemoveSelectedObjects();
					actionActiveFlag = false;
				// Delete Crossing Prefab
				} else if( scr.ODDDDDOCCDScript != null && eventData.shift && eventData.keyCode == KeyCode.R && !scr.terrainDone ) {
					DestroyImmediate( scr.ODDDDDOCCDScript.gameObject );
				}
				
				// Join Selected Roads
				if( eventData.shift && eventData.keyCode == KeyCode.J && eventData.type == EventType.KeyUp ) {
					if( joinRoadsFlag ) {
						JoinSelectedRoads();
					} else if( scr.OCQDDODOQO != null && scr.OCCDCQCOQC != -1 && eventData.type == EventType.KeyUp ) {
						if( scr.OCCDCQCOQC != 0 && scr.OCCDCQCOQC != scr.OCQDDODOQO.markersExt.Count - 1 ) {
							OCOCCDCCDD();
						}
					}
				}

				// While a new road is being drawn, Shift-click sends the hit to the Add New Marker
				// step. If the new road is missing or terrainDone is set, the mode is dropped and
				// logged.
				if( scr.newRoadFlag && scr.OCQDDODOQO != null && !scr.terrainDone ) {
					if( eventData.type == EventType.MouseDown && eventData.shift ) {
						joiningRoadFlag = true;
					}
				} else if( scr.newRoadFlag ) {
					Debug.Log( " Reset New Road: " + ge + " " + scr.OCQDDODOQO + " " + scr.terrainDone );
					scr.newRoadFlag = false;
				}
				
				// Add prefab to road
				if( eventData.keyCode == KeyCode.P && OCQQDQOOOQ != null && scr.OCQDDODOQO != null && !scr.OCQDDODOQO.isSideObject && !scr.terrainDone ) {
					
					// The prefab can be added only at a road end that has no prefab yet, and only
					// to a road that is not a side object.
					if( ( scr.OCCDCQCOQC == 0 && scr.OCQDDODOQO.startPrefabScript == null ) || ( scr.OCCDCQCOQC == scr.OCQDDODOQO.markersExt.Count - 1 && scr.OCQDDODOQO.endPrefabScript == null ) ) {
						ERCrossingPrefabs prefab = scr.OOODQQDDQO( OCQQDQOOOQ, scr.OCQDDODOQO, scr.OCCDCQCOQC );
						prefabScripts.Add( prefab );
					}
				}
				
				// Add prefab to scene
				if( eventData.type == EventType.MouseUp && OOQOCCQDDQ != null && scr.OCQDDODOQO == null ) {
					OOQOODOQQQ();
				}
				
				// Instantiate Connection Object
				if( eventData.type == EventType.MouseDown && eventData.shift && scr.OQCQDCCDQC != null && !scr.terrainDone ) {
					// The copy keeps the source's name and sits 0.01 above the hit. If the network
					// has no "Connection Objects" child, Find returns null and the copy is placed
					// at the scene root.
					GameObject go = (GameObject)Object.Instantiate( scr.OQCQDCCDQC );
					Undo.RegisterCreatedObjectUndo( go, "Create Connection Prefab" );
					go.name = scr.OQCQDCCDQC.name;
					mouseHit.y += 0.01f;
					go.transform.position = mouseHit;
					go.transform.parent = scr.transform.Find( "Connection Objects" );
				}
				
				// Toggle Handles
				if( scr.ODDDDDOCCDScript != null || scr.OCQDDODOQO != null ) {
					// These keys act on any event with that key code, not only KeyUp. W keeps the
					// current tool but switches to the full position handle; M also switches
					// Unity's tool to Move.
					if( eventData.keyCode == KeyCode.M ) {
						OCDDQOCQDD = 0;
						scr.handleSelection = 0;
						scr.positionHandleSelection = 0;
						Tools.current = Tool.Move;
					} else if( eventData.keyCode == KeyCode.W ) {
						OCDDQOCQDD = 0;
						scr.handleSelection = 0;
						scr.positionHandleSelection = 1;
					} else if( eventData.keyCode == KeyCode.E ) {
						OCDDQOCQDD = 1;
						scr.handleSelection = 2;
					}
				}
				
				// A zoom already in progress is advanced on every event until zoomStartTime
				// returns to 0. F starts a new zoom towards the selected marker, or else towards
				// the mouse hit. While hq is set, one F press is ignored and hq is cleared.
				if( scr.zoomStartTime != 0.0f ) { // Zoom To
					ERODDQOQDDQCEditor.DoZoom(scr);
				} else if( eventData.keyCode == KeyCode.F && eventData.type == EventType.KeyUp && mouseHit != Vector3.zero && !eventData.control ) {
					if( scr.OCQDDODOQO != null && scr.OCCDCQCOQC >= 0 ) {
						ERODDQOQDDQCEditor.StartOCCQOCCOQD(scr, scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].position );
					} else if( mouseHit != Vector3.zero ) {
						if( !hq ) {
							ERODDQOQDDQCEditor.StartOCCQOCCOQD(scr, mouseHit );
						} else {
							hq = false;
						}
					}
				}
				
				// Resets
				if( eventData.type == EventType.MouseUp && !eventData.shift ) {
					OOCOQCCODC = null;
					scr.OQCQDCCDQCScript = null;
					OQCQDCCDQCElement = -1;
					ODDOQOCOCD = -1;
					OOQOCCQDDQ = null;
					OQOOCDCDCO = false;
					
					hq = false;
				}
				
				if (Event.current.type == EventType.KeyUp) {
					ODQOOOQCQC = false;
					oKeyDown = false;
				}
				// KeyDown repeats while O is held, so oKeyDown latches after the first swap and is
				// cleared on KeyUp. The result is one swap per press.
				if( !lockMarkerShortcut && Event.current.type == EventType.KeyDown && eventData.keyCode == KeyCode.O && !oKeyDown ) { // Change Sloped to Flat
					if( scr.OCQDDODOQO != null && !oKeyDown ) {
						scr.SwapConnection( scr.OCQDDODOQO, scr.OCCDCQCOQC);
					}
					oKeyDown = true;
				}
				
				// Keep road network selected
				if( Selection.activeGameObject != scr.gameObject && !BFAAA && !unselect && !hr ) {
					Selection.activeGameObject = scr.gameObject;
				} else if( CFAA1 != null ) {
					Selection.activeGameObject = CFAA1;
					CFAA1 = null;
				}
				BFAAA = false;

				if( eventData.keyCode == KeyCode.Space && eventData.type == EventType.KeyUp ) {
					scr.hideSurfaceHandles = !scr.hideSurfaceHandles;
				}
				
				// Highlights are drawn only while surface handles are visible and terrainDone is
				// not set. Each pair of neighbouring points on the left and right edge lists makes
				// one translucent quad, so n points give n-1 quads.
				if( !scr.hideSurfaceHandles && !scr.terrainDone ) {
					if( scr.OCQDDODOQO != null && scr.highlightSurroundings && scr.OCQDDODOQO.terrainDeformation ) {
						Color colA = new Color(1, 1, 1, 0.2f);
						Color colB = new Color(1, 1, 1, 0.2f);
						Vector3[] v30 = new Vector3[4];
						// The right-hand lists use the same index as the left, so the surroundings
						// are drawn only when the left surrounding and indent lists have the same
						// length.
						if( scr.OCQDDODOQO.leftSurroundingVecs.Count == scr.OCQDDODOQO.leftIndentVecsSV.Count ) {
							for( int i = 0; i < scr.OCQDDODOQO.leftSurroundingVecs.Count - 1; i++ ) {
								v30[0] = scr.OCQDDODOQO.leftSurroundingVecs[i];
								v30[1] = scr.OCQDDODOQO.leftSurroundingVecs[i + 1];
								v30[2] = scr.OCQDDODOQO.leftIndentVecsSV[i + 1];
								v30[3] = scr.OCQDDODOQO.leftIndentVecsSV[i];
								Handles.DrawSolidRectangleWithOutline(v30, colA, colB);
								
								v30[0] = scr.OCQDDODOQO.rightIndentVecsSV[i];
								v30[1] = scr.OCQDDODOQO.rightIndentVecsSV[i + 1];
								v30[2] = scr.OCQDDODOQO.rightSurroundingVecs[i + 1];
								v30[3] = scr.OCQDDODOQO.rightSurroundingVecs[i];
								Handles.DrawSolidRectangleWithOutline(v30, colA, colB);
							}
						}
					}
					if( scr.OCQDDODOQO != null && scr.highlightIndents ) {
						Color colA = new Color(1, 1, 1, 0.3f);
						Color colB = new Color(1, 1, 1, 0.3f);
						Vector3[] v30 = new Vector3[4];
						for( int i = 0; i < scr.OCQDDODOQO.leftIndentVecsSV.Count - 1; i++ ) {
							v30[0] = scr.OCQDDODOQO.leftIndentVecsSV[i];
							v30[1] = scr.OCQDDODOQO.leftIndentVecsSV[i + 1];
							v30[2] = scr.OCQDDODOQO.rightIndentVecsSV[i + 1];
							v30[3] = scr.OCQDDODOQO.rightIndentVecsSV[i];
							Handles.DrawSolidRectangleWithOutline(v30, colA, colB);
						}
					}
					if( scr.OCQDDODOQO != null && scr.highlightRoad ) {
						Color colA = new Color(0.39f, 0.53f, 0.9f, 0.3f);
						Color colB = new Color(0.39f, 0.53f, 0.9f, 0.3f);
						Vector3[] v30 = new Vector3[4];
						// The count of soSplinePoints bounds the loop, and soSplinePointsLeft and
						// soSplinePointsRight are read with the same index.
						for( int i = 0; i < scr.OCQDDODOQO.soSplinePoints.Count - 1; i++ ) {
							v30[0] = scr.OCQDDODOQO.soSplinePointsLeft[i];
							v30[1] = scr.OCQDDODOQO.soSplinePointsLeft[i + 1];
							v30[2] = scr.OCQDDODOQO.soSplinePointsRight[i + 1];
							v30[3] = scr.OCQDDODOQO.soSplinePointsRight[i];
							Handles.DrawSolidRectangleWithOutline(v30, colA, colB);
						}
						if( scr.OCQDDODOQO.markersExt.Count > scr.OCCDCQCOQC && scr.OCQDDODOQO.markersExt.Count > 1 ) {
							if( scr.OCQDDODOQO.selectedSO >= 0 && scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData.Count > scr.OCQDDODOQO.selectedSO ) {
								ERSOMarkerExt markerExt = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO];
								if( markerExt.sideObject.objectType == 1 ) { // ExtrusionType
									// The selected side object's meshes are found by matching each
									// child instance's so field against the selected side object.
									ERSideObjectInstance[] soMeshes = scr.OCQDDODOQO.gameObject.GetComponentsInChildren<ERSideObjectInstance>();
									foreach( ERSideObjectInstance so in soMeshes ) {
										if( so.so == markerExt.sideObject ) {
											if( so.gameObject.GetComponent<MeshFilter>() ) {
												Mesh mesh = so.gameObject.GetComponent<MeshFilter>().sharedMesh;
												if( mesh != null ) {
													Vector3[] verts = mesh.vertices;
													// Highlight SO
													// verts holds rows of numCols vertices, one per node; each quad spans two rows and two columns:
													// v0 = verts[r * numCols + c]
													// v1 = verts[(r+1) * numCols + c]
													// v2 = verts[(r+1) * numCols + (c+1)]
													// v3 = verts[r * numCols + (c+1)]

													int numCols = so.so.nodeList.Count;
													// Integer division gives the number of node rows.
													// For example, a side object with 4 nodes and 40
													// vertices has 10 rows, which draws 9 × 3 = 27
													// quads.
													int numRows = verts.Length / numCols;

													for (int r = 0; r < numRows - 1; r++) {
														for (int c = 0; c < numCols - 1; c++) {
															v30[0] = verts[r * numCols + c];
															v30[1] = verts[(r + 1) * numCols + c];
															v30[2] = verts[(r + 1) * numCols + (c + 1)];
															v30[3] = verts[r * numCols + (c + 1)];
															Handles.DrawSolidRectangleWithOutline(v30, colA, colB);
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

				// The crossing prefab's own scene handles are updated every event, and gd is
				// passed once and then cleared.
				if( scr.ODDDDDOCCDScript != null && !scr.terrainDone ) {
					OOCOCDQOOD.OnScene( scr.ODDDDDOCCDScript, mouseHit, eventData, ref lockPrefabSelection, gd, OCDDQOCQDD );
					gd = false;
				}
				
				if( scr.ODDDDDOCCDScript != null && !scr.terrainDone ) {
					camPos = SceneView.lastActiveSceneView.camera.transform.position;
					Vector3 pos = scr.ODDDDDOCCDScript.transform.position;
					Handles.color = Color.yellow;
					// The yellow sphere marks the selected crossing prefab. OCDDQOCQDD then
					// chooses between move handles (0) and the rotation handle (1).
					Handles.SphereCap( 0, pos, scr.ODDDDDOCCDScript.transform.rotation, 0.5f * scr.markerScale );
					
					if( OCDDQOCQDD == 0 ) {
						if( scr.handleSelection == 1 && scr.positionHandleSelection == 0 ) { // Main Sphere, freeHandle Mode
							float tmpDist = Vector3.Distance( camPos, pos );
							// The free-move handle grows with camera distance. At 50 units with
							// markerDistance 100, the size is 0.5 + 5 × 0.5 = 3.
							tmpDist = 0.5f + 5 * ( tmpDist / scr.markerDistance );
							pos = Handles.FreeMoveHandle( pos, Quaternion.identity, tmpDist, Vector3.zero, Handles.RectangleCap );
						} else if( scr.handleSelection == 1 && scr.positionHandleSelection == 1 ) { // positionHandle Mode
							pos = Handles.PositionHandle( pos, Quaternion.identity );
						}

						if( pos != scr.ODDDDDOCCDScript.transform.position ) {
							Undo.RecordObject( scr.ODDDDDOCCDScript.transform, "Position Change" );
							// Ctrl aligns the new position with OCDQCQOCCD. Without Ctrl, the
							// position is only kept from dropping below terrainY.
							if( eventData.control ) { // Align with road network above the control point
								scr.OCDQCQOCCD( ref pos );
							} else if( pos.y < scr.terrainY ) { // Lock If Below Terrain
								pos.y = scr.terrainY;
							}
							scr.ODDDDDOCCDScript.transform.position = pos;
							// After a move the prefab is rebuilt, an ERIConnector on it is
							// updated, and dirtyOnSceneBool is set so the grid snap on MouseUp
							// applies.
							scr.ODDDDDOCCDScript.OOOQDDOCOD( true, null );
							
							if( scr.ODDDDDOCCDScript.isIConnector ) {
								ERIConnector topConnector = scr.ODDDDDOCCDScript.gameObject.GetComponent<ERIConnector>();
								if( topConnector != null ) topConnector.ODDCCOOQQD( null );
							}
							
							scr.dirtyOnSceneBool = true;
						}
					} else if( OCDDQOCQDD == 1 ) {
						Quaternion rot = scr.ODDDDDOCCDScript.transform.rotation;
						// For a roundabout, the handle is shown turned by the selected
						// connection's angle, and the same angle is taken off again before the
						// result is stored. With connectionAngle 90, the handle shows rotation ×
						// 90°, and only the user's turn relative to that is written back.
						if( scr.ODDDDDOCCDScript.isRoundabout && scr.ODDDDDOCCDScript.crossingElements.Count > 0 && scr.ODDDDDOCCDScript.selectedRotationConnection != -1 ) {
							rot *= Quaternion.Euler( 0, scr.ODDDDDOCCDScript.crossingElements[scr.ODDDDDOCCDScript.selectedRotationConnection].connectionAngle, 0 );
						}
						Quaternion prevRot = rot;
						rot = Handles.RotationHandle( rot, pos );
						if( prevRot != rot ) {
							if( scr.ODDDDDOCCDScript.selectedRotationConnection < scr.ODDDDDOCCDScript.crossingElements.Count && scr.ODDDDDOCCDScript.selectedRotationConnection != -1 ) {
								rot *= Quaternion.Euler( 0, -scr.ODDDDDOCCDScript.crossingElements[scr.ODDDDDOCCDScript.selectedRotationConnection].connectionAngle, 0 );
							}
						    Undo.RecordObject( scr.ODDDDDOCCDScript.transform, "Rotation Change" );
						    scr.ODDDDDOCCDScript.transform.rotation = rot;
						    scr.ODDDDDOCCDScript.OOOQDDOCOD( true, null );
							scr.dirtyOnSceneBool = true;
						}
					}

				} else {
					// With no crossing prefab selected, OOOQQOOCDQ draws and handles the road
					// markers. While a new road is being drawn, only its first marker is shown.
					if (!scr.newRoadFlag) {
						camPos = SceneView.lastActiveSceneView.camera.transform.position;
						OOOQQOOCDQ( mouseHit, OQOOCDCDCO, eventData, scr, repaintCapFlag );
					}
					else
					{
						if( scr.OCQDDODOQO.markersExt.Count >= 1 ) {
							Handles.color = new Color(0.35f, 0.5f, 0.9f, 1 * 0.9f);
							float sphereSize = Vector3.Distance(camPos, scr.OCQDDODOQO.markersExt[0].position);
							// Sphere size grows with distance. At 15 units it is 0.15 + 0.865 ×
							// 0.5 ≈ 0.58. Beyond 30 units it becomes 0.85 + 1.1 × distance /
							// markerDistance.
							if (sphereSize > 30)
							{
								sphereSize = 0.85f + 1.1f * (sphereSize / scr.markerDistance);
							}
							else
							{
								sphereSize = 0.15f + 0.865f * (sphereSize / 30);
							}
							Handles.SphereCap(0, scr.OCQDDODOQO.markersExt[0].position, scr.OCQDDODOQO.transform.rotation, sphereSize * scr.markerScale);
						}
					}
				}

				// Side-object markers are shown only while SO handles are on and side objects can
				// be built, and they are hidden while side-object updates are still pending.
				if( scr.enableSOHandles && scr.OCQDDODOQO != null && scr.OCCDCQCOQC != -1 && ( scr.buildSOinEditMode || scr.OCQDDODOQO.isSideObject || scr.isInBuildMode ) ) {
					if( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData.Count > 0 && soMarkerVecs.Count > 0 && scr.RoadObjectsSoUpdates.Count == 0 ) {
						float markerDist = 10;
						bool mouseOverMarker = false;
						
						for( int i = 0; i < soMarkerVecs.Count; i++ ) {
							mouseOverMarker = false;
							
							// Marker Distance To Camera
					    	float markerDistance = Vector3.Distance( camPos, soMarkerVecs[i] );
							float markerDist2 = markerDistance;
							float distToMouse = Vector3.Distance( mouseHit, soMarkerVecs[i] );
							// The pick radius grows with camera distance up to markerDistance and
							// then stays at 5. With markerDistance 100 and a marker 40 units away,
							// the radius is 0.25 + 4.75 × 0.4 = 2.15.
							if (markerDistance > scr.markerDistance)
							{
								markerDist = 5;
							}
							else
							{
								markerDist = 0.25f + 4.75f * (markerDistance / scr.markerDistance);
							}
							
							// Only markers within markerDistance of the mouse hit are drawn or
							// picked. The pick test uses the distance to the point that
							// OQQCQCOCOQ.OCCQDCDQCD returns for the pick ray.
							if( distToMouse < scr.markerDistance ) {
								Handles.color = new Color(0.55f, 0.7f, 0.85f, 0.9f);
								Vector3 testPointX = OQQCQCOCOQ.OCCQDCDQCD(rayStart, rayEnd, soMarkerVecs[i]); // Pick ray + pos
								distToMouse = Vector3.Distance( testPointX, soMarkerVecs[i] );
								if (distToMouse < markerDist)
								{
									mouseOverMarker = true;
									// Clicking a side-object marker selects it and its road marker
									// from soMarkerInt. Clearing altClickFlag stops the
									// empty-click deselect at the end from undoing this.
									if( mouseDownFlag ) {
										scr.selectedRoadSOMarker = i;
										scr.OCCDCQCOQC = soMarkerInt[i];
										altClickFlag = false;
									}
								}
								if( markerDistance > 30 ) {
									if( i != scr.selectedRoadSOMarker && !mouseOverMarker )
										markerDistance = 0.55f + 1.1f * (markerDistance / scr.markerDistance);
									else
										markerDistance = 0.8f + 1.1f * (markerDistance / scr.markerDistance);
								} else {
									if( i != scr.selectedRoadSOMarker && !mouseOverMarker )
										markerDistance = 0.1f + 0.865f * (markerDistance / 30);
									else
										markerDistance = 0.2f + 0.865f * (markerDistance / 30);
								}
								// If road marker selected
								if( i == scr.selectedRoadSOMarker ) {
									Handles.color = new Color(0.5f, 0.55f, 0.6f, 1f);
								} else {
									Handles.color = new Color(0.6f, 0.65f, 0.7f, 0.9f);
								}
								Handles.SphereCap(0, soMarkerVecs[i], scr.OCQDDODOQO.transform.rotation, markerDistance * scr.markerScale);
								Handles.color = new Color(0.35f, 0.5f, 0.9f, 1 * 0.9f);
								// Sliders along the marker direction and its opposite appear only
								// on the selected marker and only when the camera is closer than
								// 75 units.
								if( scr.selectedRoadSOMarker == i && markerDist2 < 75 ) {
									Vector3 tmpMarkerPos = soMarkerVecs[i];
									if( soMarkerDir[i] != Vector3.zero ) {
										tmpMarkerPos = Handles.Slider( tmpMarkerPos, soMarkerDir[i] );
										tmpMarkerPos = Handles.Slider( tmpMarkerPos, -soMarkerDir[i] );
									}
									
									if( tmpMarkerPos != soMarkerVecs[i] ) {
										tmpMarkerPos.y = scr.OCQDDODOQO.markersExt[soMarkerInt[i]].position.y; // Lock Marker Height
										// Sideways Distance Setting
										float sdd = Vector3.Distance( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].position, tmpMarkerPos );
										if( scr.OCCDCQCOQC < scr.OCQDDODOQO.markersExt.Count - 1 ) {
											if( !OQQCQCOCOQ.OOOCQQQQCD( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC + 1].position,
												scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].position, // Left or right
												tmpMarkerPos ) ) {
												sdd *= -1;
											}
										} else {
											if( !OQQCQCOCOQ.OOOCQQQQCD( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].position,
												scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC - 1].position, // Left or right
												tmpMarkerPos ) ) {
												sdd *= -1;
											}
										}
										
										Undo.RecordObject( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO], "Sideways Distance Change" );
										scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sidewaysDistance = sdd;
										// When the side object snaps to terrain, the cached handle
										// position takes its height from OCCCOCDCQD, so the next
										// draw follows the ground.
										if( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject.snapToTerrain )
											tmpMarkerPos.y = OQQCQCOCOQ.OCCCOCDCQD( tmpMarkerPos, scr );
										soMarkerVecs[i] = tmpMarkerPos;
										
										EasyRoads3Dv3.OCOQOQODDC.OQODDQDOCD( scr, scr.OCQDDODOQO, scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject );
										// Update the scene extrusions here as well
										EasyRoads3Dv3.OCOQOQODDC.OCODDOQCOO( scr, scr.OCQDDODOQO, scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject );
									}
								}
							}
							
						}
					}
				}
				
				// Start and end offset handles are drawn only with a selected side object on a
				// road with at least two markers.
				if (scr.enableSOHandles && scr.OCQDDODOQO != null && scr.OCCDCQCOQC != -1 && ( scr.buildSOinEditMode || scr.OCQDDODOQO.isSideObject || scr.isInBuildMode ) ) {
					if( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData.Count > 0 && scr.OCQDDODOQO.soDataExt.Count > 0 && scr.RoadObjectsSoUpdates.Count == 0 ) {
						if( scr.OCQDDODOQO.markersExt.Count > 1 && scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData.Count > 0 ) {
							// Start Offset Checker
							if( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].startOffsetActive ) {
								Vector3 startVec, startVec2, startVec3, rotVec;
								startVec = startVec2 = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].startOffsetV3;
								startVec3 = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].startOffsetV3nb;
								rotVec = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].startOffsetDir;

								float sizeDist = Vector3.Distance( camPos, startVec );
								float distToCam2 = sizeDist;
								if (sizeDist > 30)
								{
									sizeDist = 0.8f + 1.1f * (sizeDist / scr.markerDistance);
								}
								else
								{
									sizeDist = 0.1f + 0.865f * (sizeDist / 30);
								}
								Handles.color = new Color(0.55f, 0.7f, 0.85f, 0.9f);
								Handles.SphereCap(0, startVec, scr.OCQDDODOQO.transform.rotation, sizeDist * scr.markerScale);
								// startOffsetActiveMarker is reset on every pass and is set to the
								// current marker only in the event where the start offset handle
								// actually moves.
								scr.OCQDDODOQO.startOffsetActiveMarker = -1;
								// The sliders are skipped when the camera is 50 units or more from
								// the offset point; only the sphere is drawn.
								if( rotVec != Vector3.zero && distToCam2 < 50 ) {
									startVec = Handles.Slider( startVec, rotVec );
									startVec = Handles.Slider( startVec, -rotVec );
								}
								
								if( startVec != scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].startOffsetV3 ) {
									Undo.RecordObject( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO], "Start Offset Change" );
									scr.OCQDDODOQO.startOffsetActiveMarker = scr.OCCDCQCOQC;
									ODQQOQOCQC.OCQODODDDD( scr.OCQDDODOQO, scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO], startVec,
										Vector3.zero );
									EasyRoads3Dv3.OCOQOQODDC.OQODDQDOCD( scr, scr.OCQDDODOQO, scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject );
									// Update the scene extrusions here as well
									EasyRoads3Dv3.OCOQOQODDC.OCODDOQCOO( scr, scr.OCQDDODOQO, scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject );
								}
							}
							
							// The end offset handle also requires the side object to be active,
							// which the start offset handle does not check.
							if( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].active && scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].endOffsetActive ) {
								Vector3 startVec, startVec2, startVec3, rotVec;
								startVec = startVec2 = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].endOffsetV3;
								startVec3 = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].endOffsetV3nb;
								rotVec = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].endOffsetDir;

								float sizeDist = Vector3.Distance( camPos, startVec );
								float distToCam2 = sizeDist;
								if (sizeDist > 30)
								{
									sizeDist = 0.8f + 1.1f * (sizeDist / scr.markerDistance);
								}
								else
								{
									sizeDist = 0.1f + 0.865f * (sizeDist / 30);
								}
								Handles.color = new Color(0.55f, 0.7f, 0.85f, 0.9f);
								Handles.SphereCap(0, startVec, scr.OCQDDODOQO.transform.rotation, sizeDist * scr.markerScale);
								if( rotVec != Vector3.zero && distToCam2 < 50 ) { // Prevent for when very close
									startVec = Handles.Slider( startVec, rotVec );
									startVec = Handles.Slider( startVec, -rotVec );
								}
								
								if( startVec != scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].endOffsetV3 ) {
									Undo.RecordObject( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO], "End Offset Change" );
									ODQQOQOCQC.OCOOCDQCDO( scr.OCQDDODOQO, scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO], startVec );
									EasyRoads3Dv3.OCOQOQODDC.OQODDQDOCD( scr, scr.OCQDDODOQO, scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject );
									// Update the scene extrusions here as well
									EasyRoads3Dv3.OCOQOQODDC.OCODDOQCOO( scr, scr.OCQDDODOQO, scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject );
								}
							}
						}
					}
				}

				// Add New Marker
				if( ( ( OQQCQCDCCQ == scr.OCCDCQCOQC && OQCCDOQCOQ == scr.OCQDDODOQO ) || scr.newRoadFlag ) && joiningRoadFlag && scr.selectedMarkerNode == -1 ) {
					if( scr.globalGridActive ) {
						mouseHit = OOOQODDQOQ.OQOOOQQCCD(scr, mouseHit, gridKPress);
					}

					if( scr.newRoadFlag ) {
						Undo.RecordObject( scr, "Add Marker" );
						Undo.RegisterCompleteObjectUndo( scr.OCQDDODOQO, "Add Marker" );
						scr.OCQDDODOQO.markersExt.Add( ERMarkerExt.CreateInstance( mouseHit, scr.OCQDDODOQO, 0 ) );
						// A new road leaves drawing mode once it has two markers. Marker 1 is then
						// selected and the road and side objects are rebuilt.
						if( scr.OCQDDODOQO.markersExt.Count >= 2 ) {
							scr.OCQDDODOQO.ODDCCOOQQD( false, false ); // force updates
							scr.newRoadFlag = false;
							scr.OCCDCQCOQC = 1;
							scr.selectedObjects.Clear();
							OCQQOCDCQQ.AddRoadToSelected( ref scr.selectedObjects, scr.OCQDDODOQO, scr.OCCDCQCOQC, ref joinRoadsFlag, ref alignMarkersFlag );
							SetSerializedMarker2( scr.OCQDDODOQO, scr.OCCDCQCOQC );
							OCQQOCDCQQ.UpdateSideObjectsInScene( scr ); // update side objects so they show directly when inserting roads
						}
					} else {
						Undo.RecordObject( scr, "Add Marker" );
						Undo.RegisterCompleteObjectUndo( OQCCDOQCOQ, "Add Marker" );
						// With one marker, or a marker past index 0 selected, the point is
						// appended after the selected marker. Selecting marker 0 on a longer road
						// adds at the start instead. The returned index becomes the selection.
						if( scr.OCQDDODOQO.markersExt.Count <= 1 || scr.OCCDCQCOQC > 0 ) { // Add At End
							scr.OCCDCQCOQC = scr.OCQDDODOQO.OCQOQQQCQD( mouseHit, scr.OCCDCQCOQC );
						} else { // Add At Start
							scr.OCCDCQCOQC = scr.OCQDDODOQO.HandleAddMarkerAtStart( mouseHit, scr.OCCDCQCOQC );
						}
						// A road that has just reached two markers rebuilds the end-prefab lists
						// the same way as for a selected end marker.
						if( scr.OCQDDODOQO.markersExt.Count == 2 ) {
							OCOCOQDQCDTmp = OCQQOCDCQQ.GetMatchingPrefabs( scr.OCQDDODOQO, OCOCOQDQCD, 0 );
							OODDCQDOQOTmp = OCQQOCDCQQ.GetMatchingPrefabs( scr.OCQDDODOQO, OODDCQDOQO, 1 );
						}
						scr.selectedObjects.Clear();
						bool removeFlag = OCQQOCDCQQ.AddRoadToSelected( ref scr.selectedObjects, scr.OCQDDODOQO, scr.OCCDCQCOQC, ref joinRoadsFlag, ref alignMarkersFlag );
						SetSerializedRoad( scr.OCQDDODOQO, scr.OCCDCQCOQC );
						
						// Side Objects
						ODQQOQOCQC.UnlockSORotation (scr.OCQDDODOQO.soDataExt);
						OCQQOCDCQQ.UpdateSideObjectsInScene( scr ); // update side objects so they show directly when inserting roads
					}
				} else if( eventData.type == EventType.MouseDown && ( OQQCQCDCCQ != scr.OCCDCQCOQC || OQCCDOQCOQ != scr.OCQDDODOQO ) ) { // Roadmarker Selection
					if( OQCCDOQCOQ != null && eventData.shift ) { // Multiselection
						List< UnityEngine.Object > undos = new List< UnityEngine.Object >();
						undos.Add( scr );
						foreach( SelectedObject selectObj in scr.selectedObjects ) undos.Add( selectObj );
						Undo.RecordObjects( undos.ToArray(), "Select Marker" );
				    	scr.OCQDDODOQO = OQCCDOQCOQ;
				    	scr.OCCDCQCOQC = OQQCQCDCCQ;
						
						SetSerializedRoad( scr.OCQDDODOQO, scr.OCCDCQCOQC );
						
						bool selectFlag = OCQQOCDCQQ.AddRoadToSelected( ref scr.selectedObjects, scr.OCQDDODOQO, scr.OCCDCQCOQC, ref joinRoadsFlag, ref alignMarkersFlag );
						
						// When AddRoadToSelected returns false, both the road selection and the
						// hover fields are cleared.
						if( !selectFlag ) {
							scr.OCQDDODOQO = OQCCDOQCOQ = null;
				    		scr.OCCDCQCOQC = OQQCQCDCCQ = -1;
							
						SetSerializedRoad( scr.OCQDDODOQO, scr.OCCDCQCOQC );
						}
					}
				}
				
				// Select All Markers
				if( eventData.keyCode == KeyCode.S && eventData.type == EventType.KeyUp && !gj && !eventData.control ) {
					if( !lockMarkerShortcut ) {
						if( scr.OCQDDODOQO != null ) {
							if( scr.enableShapeNodeHandles ) {
								scr.selectedMarkerNodes.Clear();
								
								if( !scr.OCQDDODOQO.isSideObject ) {
									// The middle node becomes the handle node. Mathf.RoundToInt
									// rounds .5 to the even number, so 7 nodes give 4 and 5 nodes
									// give 2.
									scr.selectedMarkerNode = Mathf.RoundToInt( scr.OCQDDODOQO.roadShape.Count * 0.5f );
									for( int i = 0; i < scr.OCQDDODOQO.roadShape.Count; i++ ) {
										scr.selectedMarkerNodes.Add(i);
									}
								} else {
									scr.enableShapeNodeHandles = false;
								}
							} else if( scr.enableSOShapeNodeHandles ) {
								// SO shape-node handles are switched off when no valid extrusion
								// side object is selected, so the marker branch below runs
								// instead.
								if( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData.Count > scr.OCQDDODOQO.selectedSO && scr.OCQDDODOQO.selectedSO >= 0 ) {
									ERSOMarkerExt markerExt = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO];
									if( markerExt.sideObject.objectType == 1 ) { // ExtrusionType
										scr.selectedMarkerSONodes.Clear();
										
										scr.selectedMarkerSONode = Mathf.RoundToInt( markerExt.nodeList.Count * 0.5f );
										for( int i = 0; i < markerExt.nodeList.Count; i++ ) {
											scr.selectedMarkerSONodes.Add( i );
										}
									} else {
										scr.enableSOShapeNodeHandles = false;
									}
								} else {
									scr.enableSOShapeNodeHandles = false;
								}
							}
							
							if( !scr.enableShapeNodeHandles && !scr.enableSOShapeNodeHandles ) {
								int rangeMarkerBegin = 0;
								int rangeMarkerEnd = scr.OCQDDODOQO.markersExt.Count - 1;
								// A single selected object with two markers gives the range, in
								// ascending order: markers 5 and 2 select 2 to 5. Otherwise every
								// marker of the road is selected.
								if( scr.selectedObjects.Count == 1 && scr.selectedObjects[0].markers.Count == 2 ) {
									rangeMarkerBegin = scr.selectedObjects[0].markers[0];
									rangeMarkerEnd = scr.selectedObjects[0].markers[1];
									if( rangeMarkerEnd < rangeMarkerBegin ) {
										rangeMarkerBegin = scr.selectedObjects[0].markers[1];
										rangeMarkerEnd = scr.selectedObjects[0].markers[0];
									}
								}
								scr.selectedObjects.Clear();
								for( int i = rangeMarkerBegin; i <= rangeMarkerEnd; i++ ) {
									bool removeFlag = OCQQOCDCQQ.AddRoadToSelected( ref scr.selectedObjects, scr.OCQDDODOQO, i, ref joinRoadsFlag, ref alignMarkersFlag );
								}
							}
						}
					} else {
						lockMarkerShortcut = false;
					}
				}
				// Selected Road Markers
				if( scr.selectedObjects.Count > 0 ) {
					if( scr.selectedObjects[0] != null ) {
						// A single-marker selection follows the current marker index, so the green
						// sphere moves with the selection.
						if( scr.selectedObjects.Count == 1 && scr.selectedObjects[0].markers.Count == 1 ) {
							scr.selectedObjects[0].markers[0] = scr.OCCDCQCOQC;
						}
						
						for( int i = 0; i < scr.selectedObjects.Count; i++ ) {
							if( scr.selectedObjects[i].roadScr != null ) {
								for( int j = 0; j < scr.selectedObjects[i].markers.Count; j++ ) {
									// Marker indices outside the road's current marker count are
									// skipped, which can happen after markers were removed.
									if( scr.selectedObjects[i].markers[j] >= 0 && scr.selectedObjects[i].markers[j] < scr.selectedObjects[i].roadScr.markersExt.Count ) {
										Vector3 soV3 = scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[j]].position;
										float markerDistance = Vector3.Distance( camPos, soV3 );
										if (markerDistance > 30)
										{
											markerDistance = 1f + 1.1f * (markerDistance / scr.markerDistance);
										}
										else
										{
											markerDistance = 0.3f + 0.865f * (markerDistance / 30);
										}
										Handles.color = new Color(0.25f, 0.78f, 0.26f, 1f);
										Handles.SphereCap( 0, soV3, scr.selectedObjects[i].roadScr.transform.rotation, markerDistance * scr.markerScale ); // Green color, markers
									}
								}
							}
						}
					} else {
						// A null first entry makes the whole selection list be dropped.
						scr.selectedObjects.Clear ();
					}
				}
				
				// Show Exact Road Shape Markers
				bool shapeNodeSelectFlag = false;
				// Road shape nodes of the selected marker are drawn as connected spheres. The
				// nearest node to the pick ray within the pick radius is picked on MouseDown, and
				// Shift adds it to the node selection.
				if( !scr.terrainDone && ( scr.enableShapeNodeHandles && ( ( scr.OCQDDODOQO != null && scr.OCCDCQCOQC != -1 ) || ( scr.OCQDDODOQO != null && scr.selectedMarkerNode != -1 ) ) ) ) {
					if( scr.OCQDDODOQO.markersExt.Count > 0 && !scr.OCQDDODOQO.isSideObject ) {
						float minDistanceShapeNode = 10000; // Arbitrary large value
						int minShapeNodeIndex = -1;
						Vector3 minShapeNodeVecs = Vector3.zero;
						Vector3 markerPos = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].position;
						// nodeHandleMouseOver is read by the selection block above in the next
						// event, so a click on a node does not also select or deselect a marker.
						nodeHandleMouseOver = false;
						Vector3 previousShapeNode = Vector3.zero;
						for( int i = 0; i < scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShapeVecsGlobal.Count; i++ ) {
							Vector3 shapeNode = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShapeVecsGlobal[i];
							float distanceToCam = Vector3.Distance( camPos, shapeNode );
							float distanceToCam2 = distanceToCam;
							if (distanceToCam > 30)
							{
								distanceToCam = 1f + 1.1f * (distanceToCam / scr.markerDistance);
							}
							else
							{
								distanceToCam = 0.3f + 0.865f * (distanceToCam / 30);
							}
							Vector3 testPoint = OQQCQCOCOQ.OCCQDCDQCD(rayStart, rayEnd, shapeNode); // Pick ray + pos
							float distToNode = Vector3.Distance( testPoint, shapeNode );
							float distMaxMarker = 1f;
							// Within 30 units the pick radius is 3 / (30 - distance): at 20 units
							// it is 0.3, and at 29 units it is 3. Beyond 30 units it stays 1.
							if (distanceToCam2 < 30)
							{
								distMaxMarker = 1 / (30 - distanceToCam2) * 2 * 1.5f;
							}
							Handles.color = new Color(0.65f, 0.65f, 0.65f, 1 * 0.9f);
							float discScale = 0.25f;
							if( scr.selectedMarkerNode == i || ERODDQOQDDQCEditor.IsNodeSelected( i, scr.selectedMarkerNodes ) ) {
								Handles.color = new Color(0.55f, 0.7f, 0.95f, 1 * 0.9f);
								discScale = 0.5f;
							} else if( distToNode < distMaxMarker ) { // Marker in focus?
								Handles.color = new Color(0.75f, 0.75f, 0.75f, 1 * 0.9f);
								discScale = 0.5f;
							}
							
							if( i > 0 ) {
								Handles.DrawLine( previousShapeNode, shapeNode );
							}
							previousShapeNode = shapeNode;
							
							Handles.SphereCap( 0, shapeNode, scr.OCQDDODOQO.transform.rotation, distanceToCam * discScale );
							if( distToNode < minDistanceShapeNode && distToNode < distMaxMarker ) { // Closest to current shape handle
								minDistanceShapeNode = distToNode;
								minShapeNodeIndex = i;
								minShapeNodeVecs = shapeNode;
							}
						}
						// nodeSelectFlag
						if( minShapeNodeIndex != -1 ) {
							nodeHandleMouseOver = true;
							if( eventData.type == EventType.MouseDown ) {
								scr.selectedMarkerNode = minShapeNodeIndex;
								if( !eventData.shift ) scr.selectedMarkerNodes.Clear();
								if( !ERODDQOQDDQCEditor.IsNodeSelected( minShapeNodeIndex, scr.selectedMarkerNodes ) ) {
									scr.selectedMarkerNodes.Add( minShapeNodeIndex );
								}
								shapeNodeSelectFlag = true;
							}
						}
						if( scr.selectedMarkerNode != -1 ) {
							// A node index past the road shape count ends the whole pass for this
							// event, before any position handle is drawn.
							if( scr.selectedMarkerNode >= scr.OCQDDODOQO.roadShape.Count ) {
								return;
							}
							// The position handle is turned to match the marker direction, so its
							// axes follow the road.
							Vector3 dir = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].direction;
							Vector3 eulerAngles = OOCQCDDQQQ.GetEulerAngles( dir );
							
							positionHandleQuat = Quaternion.identity;
							positionHandleQuat.eulerAngles = eulerAngles;
							
							Quaternion quat = positionHandleQuat;
							Vector3 startVec = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShapeVecsGlobal[scr.selectedMarkerNode];
							controlID = GUIUtility.GetControlID( hashCode, FocusType.Passive );
							isActive = Event.current.type == EventType.used;

					    	Vector3 endVec = Handles.PositionHandle( startVec, positionHandleQuat );
							
							controlID2 = GUIUtility.GetControlID( hashCode, FocusType.Passive );
							controlIDbool = !isActive && Event.current.type == EventType.used;

							// While this handle owns hot control, the event counts as a drag. A
							// click that picked no node and missed the handle clears the node
							// selection.
							if( (controlID < GUIUtility.hotControl && GUIUtility.hotControl < controlID2) || controlIDbool ) {
								wasDraggedFlag = true;
							} else {
								if( eventData.type == EventType.MouseDown && minShapeNodeIndex == -1 ) {
									scr.selectedMarkerNode = -1;
									scr.selectedMarkerNodes.Clear();
								}
							}
							
							if( endVec != startVec ) {
								Vector2 endVec2 = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShape[scr.selectedMarkerNode];
								Vector2 prevEndVec2 = endVec2;
								
								// Use Y Changes When Appropriate
								if( Mathf.Abs(endVec.y - startVec.y) > Mathf.Abs(endVec.x - startVec.x) && Mathf.Abs(endVec.y - startVec.y) > Mathf.Abs(endVec.z - startVec.z) ) {
									endVec2.y += endVec.y - startVec.y;
								} else {

									float distA = Vector3.Distance(endVec, startVec);
									float distB = Vector3.Distance(endVec, markerPos);
									float distC = Vector3.Distance(startVec, markerPos);

									if( distB < distC ) {
										if (endVec2.x < 0)
										endVec2.x += distA;
										else
										endVec2.x -= distA;
									} else {
										if (endVec2.x < 0)
										endVec2.x -= distA;
										else
										endVec2.x += distA;
									}
								}

								// Undo is recorded on the marker before the local shape and the
								// cached global position are both written, so they stay in step.
								Undo.RecordObject( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC], "Road Shape Change" );
								scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShape[scr.selectedMarkerNode] = endVec2;
								scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShapeVecsGlobal[scr.selectedMarkerNode] = endVec;
								
								Vector2 moveAllVec2 = endVec2 - prevEndVec2;
								// Selected nodes move by the same offset. With Shift held, nodes
								// further out on the same side move too: dragging the node at x =
								// 2 also moves nodes at x = 3 and x = 4.
								if( shiftKey || scr.selectedMarkerNodes.Count > 1 ) {
									for( int i = 0; i < scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShape.Count; i++ ) {
										if( scr.selectedMarkerNode != i ) {
											if( ERODDQOQDDQCEditor.IsNodeSelected( i, scr.selectedMarkerNodes ) ) { // Move Selected
												scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShape[i] += moveAllVec2;
											} else if( shiftKey && prevEndVec2.x > 0 && scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShape[i].x > prevEndVec2.x ) {
												scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShape[i] += moveAllVec2;
											} else if( shiftKey && prevEndVec2.x < 0 && scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShape[i].x < prevEndVec2.x ) {
												scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShape[i] += moveAllVec2;
											}
										}
									}
								}
								
								// The same offset is applied to the shapes of the other selected
								// markers, then the road and side objects are rebuilt so the
								// change shows while dragging.
								UpdateShapeNodesSelectedObjects( scr, moveAllVec2, prevEndVec2 ); // update road shapes between selected markers
								scr.OCQDDODOQO.ODDCCOOQQD( false, false ); // Force road update to enable realtime updates
								OCQQOCDCQQ.UpdateSideObjectsInScene( scr );
								
								wasDraggedFlag = true;
								shapeNodeSelectFlag = true;
							}
						}
					}
				}
				
				// Move Shape Handle SO
				bool soShapeNodeSelectFlag = false;
				// The same node picking and dragging as for road shape nodes, applied to the nodes
				// of the selected extrusion side object.
				if( scr.enableSOShapeNodeHandles && ( ( scr.OCQDDODOQO != null && scr.OCCDCQCOQC != -1 ) || ( scr.OCQDDODOQO != null && scr.selectedMarkerSONode != -1 ) ) ) {
					if( scr.OCQDDODOQO.markersExt.Count > 0 ) {
						soNodeHandleMouseOver = false;
						if( scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData.Count > scr.OCQDDODOQO.selectedSO && scr.OCQDDODOQO.selectedSO >= 0  ) {
							ERSOMarkerExt markerExt = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO];
							if( markerExt.sideObject != null ) {
								if( markerExt.sideObject.objectType == 1 ) { // ExtrusionType
									List< Vector3 > shapeNodeVecs = markerExt.nodeShapeVecsGlobal;
									// Show Exact SO Shape Markers
									float minDistanceShapeNode = 10000; // Arbitrary large value
									int minShapeNodeIndex = -1;
									Vector3 minShapeNodeVecs = Vector3.zero;
									Vector3 markerPos = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].position;
									Vector3 previousShapeNode = Vector3.zero;
									for( int i = 0; i < shapeNodeVecs.Count; i++ ) {
										Vector3 shapeNode = shapeNodeVecs[i];
										float distanceToCam = Vector3.Distance( camPos, shapeNode );
										float distanceToCam2 = distanceToCam;
										if (distanceToCam > 30)
										{
											distanceToCam = 1 + 1.1f * (distanceToCam / scr.markerDistance);
										}
										else
										{
											distanceToCam = 0.3f + 0.865f * (distanceToCam / 30);
										}
										Vector3 testPoint = OQQCQCOCOQ.OCCQDCDQCD(rayStart, rayEnd, shapeNode); // Pick ray + pos
										float distToNode = Vector3.Distance( testPoint, shapeNode );
										float distMaxMarker = 1;
										// Here the radius within 30 units is 2 / (30 - distance),
										// so at 20 units it is 0.2.
										if (distanceToCam2 < 30)
										{
											distMaxMarker = 1 / (30 - distanceToCam2) * 2;
										}
										Handles.color = new Color(0.65f, 0.65f, 0.65f, 1 * 0.9f);
										float discScale = 0.25f;
										if( scr.selectedMarkerSONode == i || ERODDQOQDDQCEditor.IsNodeSelected( i, scr.selectedMarkerSONodes ) ) {
											Handles.color = new Color(0.55f, 0.7f, 0.95f, 1 * 0.9f);
											discScale = 0.5f;
										} else if( distToNode < distMaxMarker ) { // Marker in focus?
											Handles.color = new Color(0.75f, 0.75f, 0.75f, 1 * 0.9f);
											discScale = 0.5f;
										}
										
										if( i > 0 ) {
											Handles.DrawLine( previousShapeNode, shapeNode );
										}
										previousShapeNode = shapeNode;
										
										Handles.SphereCap( 0, shapeNode, scr.OCQDDODOQO.transform.rotation, distanceToCam * discScale );
										if( distToNode < minDistanceShapeNode && distToNode < distMaxMarker ) { // Closest to current shape handle
											minDistanceShapeNode = distToNode;
											minShapeNodeIndex = i;
											minShapeNodeVecs = shapeNode;
										}
									}
									// nodeSelectFlag
									if( minShapeNodeIndex != -1 ) {
										// soNodeHandleMouseOver is read by the selection block
										// above in the next event, the same way
										// nodeHandleMouseOver is for road nodes.
										soNodeHandleMouseOver = true;
										if( eventData.type == EventType.MouseDown ) {
											scr.selectedMarkerSONode = minShapeNodeIndex;
											if( !eventData.shift ) scr.selectedMarkerSONodes.Clear();
											if( !ERODDQOQDDQCEditor.IsNodeSelected( minShapeNodeIndex, scr.selectedMarkerSONodes ) ) {
												scr.selectedMarkerSONodes.Add( minShapeNodeIndex );
											}
											soShapeNodeSelectFlag = true;
										}
									}
									if( scr.selectedMarkerSONode != -1 ) {
										Vector3 dir = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].direction;
										Vector3 eulerAngles = OOCQCDDQQQ.GetEulerAngles( dir );
										
										positionHandleQuat = Quaternion.identity;
										positionHandleQuat.eulerAngles = eulerAngles;
										
										Quaternion quat = positionHandleQuat;
										Vector3 startVec = shapeNodeVecs[scr.selectedMarkerSONode];
										controlID = GUIUtility.GetControlID( hashCode, FocusType.Passive );
										isActive = Event.current.type == EventType.used;

										Vector3 endVec = Handles.PositionHandle( startVec, positionHandleQuat );

										controlID2 = GUIUtility.GetControlID( hashCode, FocusType.Passive );
										controlIDbool = !isActive && Event.current.type == EventType.used;

										if( (controlID < GUIUtility.hotControl && GUIUtility.hotControl < controlID2) || controlIDbool ) {
											wasDraggedFlag = true;
										} else {
											// A click that picked no node and missed the handle
											// clears only the main SO node index, not the list of
											// selected SO nodes.
											if( eventData.type == EventType.MouseDown && minShapeNodeIndex == -1 ) scr.selectedMarkerSONode = -1;
										}
										
										if( endVec != startVec ) {
											Vector2 endVec2 = markerExt.nodeList[scr.selectedMarkerSONode];
											Vector2 prevEndVec2 = endVec2;
											
											// Use Y Changes When Appropriate
											if( Mathf.Abs(endVec.y - startVec.y) > Mathf.Abs(endVec.x - startVec.x) && Mathf.Abs(endVec.y - startVec.y) > Mathf.Abs(endVec.z - startVec.z) ) {
												endVec2.y += endVec.y - startVec.y;
											} else {

												float distA = Vector3.Distance(endVec, startVec);
												float distB = Vector3.Distance(endVec, markerPos);
												float distC = Vector3.Distance(startVec, markerPos);

												if( distB < distC ) {
													if (endVec2.x < 0)
													endVec2.x += distA;
													else
													endVec2.x -= distA;
												} else {
													if (endVec2.x < 0)
													endVec2.x -= distA;
													else
													endVec2.x += distA;
												}
											}

											markerExt.nodeList[scr.selectedMarkerSONode] = endVec2;
											markerExt.nodeShapeVecsGlobal[scr.selectedMarkerSONode] = endVec;
											
											// Selected SO nodes follow by the same offset, and
											// with Shift held the outer nodes on the same side
											// follow as well, as for road shape nodes.
											Vector2 moveAllVec2 = endVec2 - prevEndVec2;
											if( shiftKey || scr.selectedMarkerSONodes.Count > 1 ) {
												for( int i = 0; i < markerExt.nodeList.Count; i++ ) {
													if( scr.selectedMarkerSONode != i ) {
														if( ERODDQOQDDQCEditor.IsNodeSelected( i, scr.selectedMarkerSONodes ) ) { // Move Selected
															markerExt.nodeList[i] += moveAllVec2;
														} else if( shiftKey && prevEndVec2.x > 0 && markerExt.nodeList[i].x > prevEndVec2.x ) {
															markerExt.nodeList[i] += moveAllVec2;
														} else if( shiftKey && prevEndVec2.x < 0 && markerExt.nodeList[i].x < prevEndVec2.x ) {
															markerExt.nodeList[i] += moveAllVec2;
														}
													}
												}
											}
											
											UpdateSoShapeNodesSelectedObjects( scr, moveAllVec2, prevEndVec2 ); // update shapes between selected markers
											scr.OCQDDODOQO.ODDCCOOQQD( false, false ); // Force road update to enable realtime updates
											OCQQOCDCQQ.UpdateSideObjectsInScene( scr );
											
											wasDraggedFlag = true;
											soShapeNodeSelectFlag = true;
										}
									}
								}
							}
						}
					}
				}
				
				// This runs last, so it can see everything this click did. A click that did not
				// drag drops the crossing prefab unless one was just clicked. It also clears the
				// road and node selection unless Shift was held, a marker was in range, or a node
				// was picked.
				if( eventData.type == EventType.MouseDown &&
					altClickFlag &&
					!lockPrefabSelection &&
					!scr.newRoadFlag ) { // Not Snapping A Road Over A Connection
					if( !wasDraggedFlag ) {
						if( !prefabClicked ) {
							scr.ODDDDDOCCDScript = null;
							OCDDQOCQDD = 0;
						} else {
							prefabClicked = false;
						}
						if( !eventData.shift && roadMarkerWithinRange == -1 && !shapeNodeSelectFlag && !soShapeNodeSelectFlag ) {
							scr.OCQDDODOQO = null;
							scr.selectedRoadSOMarker = -1;
							scr.OCCDCQCOQC = -1;
							scr.selectedMarkerNode = -1;
							scr.selectedMarkerSONode = -1;
							scr.selectedObjects.Clear();
							scr.selectedMarkerSONodes.Clear();
							scr.selectedMarkerNodes.Clear();
						}
						// Ends crossing placement mode and clears OQODDDQCOO and OQDOCCOQDD after
						// an empty click.
						OCQDDCCDCQ = false;
						OCQQCQDOCO = false;
						OQODDDQCOO = -1;
						OQDOCCOQDD = -1;
					}
					wasDraggedFlag = false;
				} else if( eventData.type == EventType.MouseUp ) {
					// prefabClicked lives only from a press to its release.
					lockPrefabSelection = false;
					prefabClicked = false;
				} else if( !OQOOCDCDCO ) { // prevents lock on mouse down but not up
					prefabClicked = false;
				}
				
				// Debug handles
				if( scr.OCQDDODOQO != null ) {
					// Extra road handles from OQQCCOCQDO are drawn only while debugHandles is set.
					if( debugHandles ) {
						OQQCCOCQDO.DrawHandles( scr.OCQDDODOQO, scr );
					}
				}
				
				// Exact Hits - Debug Only
				for( int i = 0; i < scr.terrainHits.Count; i++ ) {
					Handles.color = new Color(0.55f, 0.7f, 0.85f, 0.9f);
					Handles.SphereCap( 0, scr.terrainHits[i], Quaternion.identity, 1 );
				}
				
				// The network root is kept at the origin with the rotation in OOOOOCQCDO and the
				// scale in ODOOQQQOOD, so a stray move or rotate of the root is undone on the next
				// event.
				if( scr.transform.position != Vector3.zero ) {
					scr.transform.position = Vector3.zero;
				}
				if( scr.transform.eulerAngles != OOOOOCQCDO ) {
					scr.transform.eulerAngles = OOOOOCQCDO;
				}
				if( scr.transform.localScale != ODOOQQQOOD ) {
					scr.transform.localScale = ODOOQQQOOD;
				}

				// Show road approximation with spline points
				if( scr.OCQDDODOQO != null ) {
					// Side-object roads have no surface to show, so their spline points are drawn
					// as a line instead.
					if( scr.OCQDDODOQO.isSideObject ) {
						Handles.color = new Color(0.19f, 0.23f, 0.3f, 1f);
						for( int i = 0; i < scr.OCQDDODOQO.splinePoints.Count - 1; i++ ) {
							Handles.DrawLine(scr.OCQDDODOQO.splinePoints[i], scr.OCQDDODOQO.splinePoints[i + 1]);
						}
					}
				}
			}
		}
	}
}
