/*
 * Handles each Scene view event for the road network editor. It draws the grid window and road
 * overlays, turns mouse clicks, drags and key shortcuts into selection, marker insertion,
 * snapping, joining, splitting and connector edits, and draws the marker, shape node and side
 * object handles. Much of the state sits in fields of this editor and of scr: a flag set on
 * MouseDown (ODQODCQODO, mouseDownForSnapFlag, mouseDragStart) is read on later events and cleared
 * on MouseUp. Nothing is edited while the network or the inspector is locked. Several branches
 * return early once a Handles control has claimed the event, so the order of the handle code
 * matters.
 */
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
	public partial class ODQQCOQDQD : Editor
	{
		/// <summary>
		/// Unity calls this once for every Scene view event, and each call sees a single Event.
		/// Gestures that span a press, several drags and a release are therefore tracked through
		/// fields that outlive the call, such as scrollWheel, sceneViewPanning, B20AA and the mouse
		/// drag latches.
		/// </summary>
		public void OnSceneGUI()
		{
			// The cursor is made visible again on every event, whatever earlier handle code did to
			// it.
			Cursor.visible = true;
			ll++;
			// Set by OQDQQQCDOD.OnScene further down. When true, it stops the plain-click
			// deselection near the end from clearing the connector that the prefab code has just
			// handled.
			bool prefabHandled = false;
			// Locking the network or the inspector skips all drawing and input handling below,
			// grids included.
			if (!scr.lockRoadNetwork && !lockInspector)
			{
				if (scr.globalGridActive || scr.localGridActive)
				{
					// A local grid flag with no local grids to back it is switched off before the
					// grid window is shown.
					if (scr.localGridActive && scr.localGrids.Count == 0)
					{
						scr.localGridActive = false;
					}
					Handles.BeginGUI();
					// Window id 0 is anchored to the bottom-right of the Scene view: 170 px from
					// the right edge and 85 px from the bottom. On a 1920x1080 view its corner
					// lands at (1750, 995). DoGrid fills in its contents.
					Rect rect = GUILayout.Window(0, new Rect(Screen.width - 170, Screen.height - 85, 150f, 50f), DoGrid, "Active Grid", new GUILayoutOption[0]);
					Handles.EndGUI();
				}
				tex = scr.tex;
				// Unity's own transform gizmo is hidden, so only the handles drawn in this method
				// respond to the mouse.
				Tools.hidden = true;
				Event current = Event.current;
				ERSceneGUI.OCCQCQOCOD(scr, this);
				// toolbarInt 4 is the tab that the L shortcut switches to when it cycles local
				// grids. On that tab, scene road drawing is delegated to OCCDOQOOOQ when the
				// foldout is open.
				if (scr.toolbarInt == 4)
				{
					if (scr.sceneRoadsFoldOut)
					{
						OCCDOQOOOQ.OnSceneGUI(scr);
					}
				}
				else if (scr.OOCCOCQODO != null && soSectionListIndex != -1)
				{
					// soRoad falls back to the current road before window id 1, "Auto Generated
					// Side Object", is drawn, so its GUI always has a road to work on.
					if (soRoad == null)
					{
						soRoad = scr.OOCCOCQODO;
					}
					Handles.BeginGUI();
					Rect window = GUILayout.Window(1, new Rect(10f, 25f, 225f, 50f), OQDDDQQCCO.SOSectionGUI, "Auto Generated Side Object", new GUILayoutOption[0]);
					Handles.EndGUI();
				}
				// Releasing any button ends both camera-navigation latches, so the next event can
				// reach the editing code again.
				if (current.type == EventType.MouseUp)
				{
					scrollWheel = false;
					sceneViewPanning = false;
				}
				// A drag with the View tool marks the rest of the gesture as camera panning until
				// MouseUp.
				if (Tools.current == Tool.View && Event.current.type == EventType.MouseDrag)
				{
					sceneViewPanning = true;
				}
				// Right or middle buttons, Alt without Shift or Control (orbit), a latched
				// middle-button drag or view panning all bypass editing. MouseUp always takes the
				// editing branch so its cleanup can run. Only the middle button sets scrollWheel,
				// which keeps the events of the whole middle drag in camera mode until release.
				if ((current.button > 0 || scrollWheel || (current.alt && !current.shift && !current.control) || sceneViewPanning) && current.type != EventType.MouseUp)
				{
					if (current.button == 2)
					{
						scrollWheel = true;
					}
				}
				else
				{
					// hashCode is used as the hint for the pairs of GetControlID calls that
					// bracket each handle group further down.
					hashCode = GetHashCode();
					markerChange = false;
					// shiftKey is fixed here for the rest of the event. The shape node drag code
					// reads it to decide whether neighbouring nodes follow.
					shiftKey = false;
					if (current.shift)
					{
						shiftKey = true;
					}
					gridKPress = false;
					bool selectionRestored = false;
					// When hotControlFlag is set, the last non-empty selection is restored from
					// tmpSelectedObjects. selectionRestored later keeps a click on the same marker
					// from clearing that selection.
					if (hotControlFlag)
					{
						selectionRestored = true;
						scr.selectedObjects.Clear();
						scr.selectedObjects.AddRange(tmpSelectedObjects);
					}
					// A snapshot is taken only when the selection is non-empty, so an event that
					// empties the list does not wipe the copy that can be restored.
					if (scr.selectedObjects.Count != 0)
					{
						tmpSelectedObjects.Clear();
						tmpSelectedObjects.AddRange(scr.selectedObjects);
					}
					// The Delete key resets the hot control and consumes the event so no other
					// handler acts on it. The dialog only opens on the non-KeyUp event. Confirming
					// destroys the whole network object, and the method returns at once because
					// scr is gone.
					if (current.keyCode == KeyCode.Delete)
					{
						GUIUtility.hotControl = 0;
						bool deleteKeyUp = current.type == EventType.KeyUp;
						Event.current.Use();
						if (!deleteKeyUp && EditorUtility.DisplayDialog("Destroy Road Network", "Are you sure you want to delete the entire road network?\n\nTo delete the selected object use SHIFT + R", "yes", "no"))
						{
							DestroyImmediate(scr.gameObject);
							return;
						}
					}
					// Control+M applies scr.OOOQOCQDCQ to marker positions, the same call that
					// other code here uses before placing points. With Shift it covers every
					// marker of the selected road; without Shift it covers only the marker at
					// index OODOQODCCO. Each position is copied to a local, adjusted by reference
					// and written back, after an undo record.
					if (current.control && current.keyCode == KeyCode.M && scr.OOCCOCQODO != null)
					{
						if (current.shift)
						{
							foreach (ERMarkerExt marker in scr.OOCCOCQODO.markersExt)
							{
								Undo.RecordObject(marker, "Snap Markers to Terrain");
								Vector3 position = marker.position;
								scr.OOOQOCQDCQ(ref position);
								marker.position = position;
							}
						}
						else
						{
							Undo.RecordObject(scr.OOCCOCQODO.markersExt[scr.OODOQODCCO], "Snap Markers to Terrain");
							Vector3 markerPosition = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position;
							scr.OOOQOCQDCQ(ref markerPosition);
							scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position = markerPosition;
						}
						// Once the markers have moved, the road is rebuilt through OOCDQDQQDO and
						// its side objects are refreshed to match.
						scr.OOCCOCQODO.OOCDQDQQDO();
						OQDDDQQCCO.UpdateSideObjectsInScene(scr);
					}
					// These per-event flags start false on every event and are only raised by the
					// matching input further down.
					bool plainLeftClick = false;
					mouseUpEvent = false;
					bool deselectOnClick = false;
					wasDraggedFlag = false;
					lockPrefabSelection = false;
					bool addMarker = false;
					// A left press with no modifier counts as a plain click. If a road or
					// connector is selected, deselectOnClick is armed, and the check near the end
					// clears the selection unless something else claims the click first.
					if (current.type == EventType.MouseDown && !current.shift && !current.alt && !current.control && current.button == 0)
					{
						plainLeftClick = true;
						if (scr.OQDOODDQCQScript != null || scr.OOCCOCQODO != null)
						{
							deselectOnClick = true;
						}
						lh = true;
						// When OODCCDOQDD indexes a crossing element of OODCOOOQDO that has no
						// connected road, the road and marker selection is dropped. The chained
						// assignments set every index to -1 in one statement. The else branch
						// applies the same rule through nodeWithinRange instead.
						if (OODCCDOQDD != -1)
						{
							if (OODCOOOQDO != null)
							{
								if (OODCOOOQDO.crossingElements[OODCCDOQDD].connectedRoad == null)
								{
									OOCCODCCQD = (scr.OOCCOCQODO = null);
									scr.selectedExitRoad = (soSectionListIndex = -1);
									scr.selectedMarkerNode = (scr.selectedRoadSOMarker = (scr.OODOQODCCO = (OQOCCCCQCC = -1)));
								}
							}
						}
						else if (OODCOOOQDO != null && OODCOOOQDO.nodeWithinRange != -1 && OODCOOOQDO != null && OODCOOOQDO.crossingElements[OODCOOOQDO.nodeWithinRange].connectedRoad == null)
						{
							OOCCODCCQD = (scr.OOCCOCQODO = null);
							scr.selectedExitRoad = (soSectionListIndex = -1);
							scr.selectedMarkerNode = (scr.selectedRoadSOMarker = (scr.OODOQODCCO = (OQOCCCCQCC = -1)));
						}
					}
					// MouseUp ends a gesture. Every drag latch is cleared here so the next press
					// starts fresh.
					if (current.type == EventType.MouseUp)
					{
						zoomView = false;
						ODQODCQODO = false;
						lh = false;
						detachFlag = false;
						mouseUpEvent = true;
						mouseDownForSnapFlag = false;
						mouseDragStart = (mouseDragStartOffset = (mouseDragEndOffset = false));
						jc = false;
						if (OQQCDQDDCO == null)
						{
							jd = (je = Vector3.zero);
						}
						// Grid snapping is applied once, on release, and only if something moved
						// during the gesture (dirtyOnSceneBool) while a grid is active. A selected
						// marker is snapped and its road rebuilt; otherwise the selected connector
						// is snapped and refreshed.
						if (scr.dirtyOnSceneBool && (scr.globalGridActive || scr.localGridActive))
						{
							if (scr.OOCCOCQODO != null && scr.OODOQODCCO >= 0)
							{
								Vector3 gridPosition = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position;
								scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position = OOCQCCCQDO.OCDQOCDDOO(scr, gridPosition, gridKPress);
								scr.OOCCOCQODO.OOCDQDQQDO();
							}
							else if (scr.OQDOODDQCQScript != null)
							{
								// The connector case passes its transform and the current event,
								// so the grid routine can take the connector's orientation and
								// modifier keys into account.
								Vector3 pos = scr.OQDOODDQCQScript.transform.position;
								scr.OQDOODDQCQScript.transform.position = OOCQCCCQDO.OCODQQCQOO(scr, pos, scr.OQDOODDQCQScript.transform, current);
								scr.OQDOODDQCQScript.OCCODCCQOO();
							}
						}
						// Side object updates queued during the drag are applied on release
						// instead of on every drag event.
						if (scr.RoadObjectsSoUpdates.Count > 0)
						{
							OQDDDQQCCO.UpdateSideObjectsInScene(scr);
						}
						// Both scale slider values return to 1, so the next scale gesture starts
						// from a neutral factor.
						scalerFloatY = (scalerFloatX = 1f);
						// snapRoadFlag still holds the result of the raycast preview from an
						// earlier event. On release, ODOCQCOQDO is called with the stored target
						// and the flag pair false, true, where the preview passes true, false. The
						// index outputs are not used here.
						if (snapRoadFlag && ix == 0)
						{
							int firstIndex = 0;
							int secondIndex = 0;
							bool addedAfterFlag = false;
							// firstIndex, secondIndex and addedAfterFlag only exist to satisfy the
							// ref parameters.
							OQDQQQCDOD.ODOCQCOQDO(scr, dynamicPrefabs, customPrefabs, OCDQCOQDDD, OCOOCCODCD, targetSnapRoad, targetSnapPos, targetSnapElement, false, true, ref firstIndex, ref secondIndex, ref addedAfterFlag);
						}
						// When iz is set, the selected road, iz, its crossings script and its
						// shared mesh are all recorded for undo before AttachRoadToFlexConnector
						// changes them with the angle and point held in ja and jb.
						if (iz != null)
						{
							Undo.RecordObject(scr.OOCCOCQODO, "Attach to Connector");
							Undo.RecordObject(iz.crossingsScript, "Attach to Connector");
							Undo.RecordObject(iz, "Attach to Connector");
							Undo.RecordObject(iz.transform.GetComponent<MeshFilter>().sharedMesh, "Attach to Connector");
							// UpdateQueue runs before the attach and rebuild, as in every other
							// structural change in this method.
							scr.UpdateQueue();
							iz.AttachRoadToFlexConnector(scr, ja, jb);
							scr.OOCCOCQODO.OOCDQDQQDO();
							OQDDDQQCCO.UpdateSideObjectsInScene(scr);
						}
						if (iw != null && ix != 0)
						{
							if (ix == 1)
							{
								Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.35f);
								if (mouseUpEvent)
								{
									Undo.RegisterCompleteObjectUndo(scr.OOCCOCQODO, "Join Roads");
									scr.selectedObjects.Clear();
									// The selected marker is removed before joining. If it was not
									// the first marker, the index moves to the new last marker.
									// Example: with 5 markers and index 4 selected, the removal
									// leaves 4 markers and the index becomes 3.
									scr.OOCCOCQODO.markersExt.RemoveAt(scr.OODOQODCCO);
									if (scr.OODOQODCCO != 0)
									{
										scr.OODOQODCCO = scr.OOCCOCQODO.markersExt.Count - 1;
									}
									// Both endpoints are put in the selection first, because
									// JoinSelectedRoads works from scr.selectedObjects.
									OQDDDQQCCO.AddRoadToSelected(ref scr.selectedObjects, scr.OOCCOCQODO, scr.OODOQODCCO, ref joinRoadsFlag, ref alignMarkersFlag);
									OQDDDQQCCO.AddRoadToSelected(ref scr.selectedObjects, iw, iy, ref joinRoadsFlag, ref alignMarkersFlag);
									JoinSelectedRoads();
								}
							}
							else if (ix == 2)
							{
								Handles.color = new Color(1f, 0.365f, 0f, 0.35f);
								if (mouseUpEvent)
								{
									Undo.RegisterCompleteObjectUndo(scr.OOCCOCQODO, "Join Roads");
									ERCrossingPrefabs iConnector = InsertIConnector();
									iConnector.crossingElements[1].connectedRoad = iw;
									iConnector.crossingElements[1].connectedMarker = iy;
									if (iy == 0)
									{
										iw.startPrefabScript = iConnector;
										iw.startConnectionSegment = 1;
										iw.startConnectionFlag = true;
									}
									else
									{
										iw.endPrefabScript = iConnector;
										iw.endConnectionSegment = 1;
										iw.endConnectionFlag = true;
									}
									scr.UpdateQueue();
									iw.OOCDQDQQDO();
									OQDDDQQCCO.UpdateSideObjectsInScene(scr);
								}
							}
							else if (ix == 3 && !scr.OOCCOCQODO.closedTrack)
							{
								// Closing the track removes the selected marker and sets
								// closedTrack before rebuilding. The road is then deselected, so
								// closing a track leaves nothing selected.
								Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.35f);
								if (mouseUpEvent)
								{
									Undo.RecordObject(scr.OOCCOCQODO, "Closed Track");
									scr.OOCCOCQODO.markersExt.RemoveAt(scr.OODOQODCCO);
									scr.OOCCOCQODO.closedTrack = true;
									scr.UpdateQueue();
									scr.OOCCOCQODO.OOCDQDQQDO();
									OQDDDQQCCO.UpdateSideObjectsInScene(scr);
									if (iy != 0)
									{
										iy--;
									}
									scr.OOCCOCQODO = null;
									ODQODCQODO = false;
									scr.selectedObjects.Clear();
								}
							}
							// The ix result is consumed here so it cannot fire a second time.
							iw = null;
							ix = 0;
						}
						// The moved flag is cleared only after the grid snap above has used it.
						scr.dirtyOnSceneBool = false;
					}
					// iz, iw and ix are cleared on every event, after the MouseUp block has read
					// them. Any value they carry into the next event therefore has to be assigned
					// later in the current one.
					iz = null;
					iw = null;
					ix = 0;
					// jn records a press. The first event after it that is not a press increments
					// the click counter B20AA.
					if (current.type == EventType.MouseDown)
					{
						jn = true;
					}
					else if (jn)
					{
						// B20AA counts completed presses, so a double click reaches 2 on the event
						// after the second press.
						B20AA++;
						jn = false;
					}
					if (current.type == EventType.MouseDown)
					{
						mouseDownForSnapFlag = true;
					}
					// Double-click timing only runs while QDDDOODDODQDQDD.selectedConnector is
					// null. C20A0 equal to 0 means no timing has started, and the first click
					// stores the editor time in seconds.
					if (B20AA >= 1 && B20AA < 3 && QDDDOODDODQDQDD.selectedConnector == null)
					{
						if (B20AA == 1 && C20A0 == 0f)
						{
							C20A0 = (float)EditorApplication.timeSinceStartup;
						}
						// If more than jm seconds pass before the second click, the counter and
						// timer reset. Example: first click at 10.0 s and second at 10.2 s leaves
						// 0.2 s elapsed, so with jm above that the else branch fires.
						if ((float)EditorApplication.timeSinceStartup - C20A0 > jm)
						{
							B20AA = 0;
							C20A0 = 0f;
						}
						else if (B20AA == 2)
						{
							// A completed double click resets the counter and timer, raises jp,
							// clears OCQODCODDO, resets selectedNewRoadType to 0 and sets jw to 1.
							C20A0 = 0f;
							B20AA = 0;
							jp = true;
							OCQODCODDO = false;
							scr.selectedNewRoadType = 0;
							jw = 1f;
						}
					}
					if (current.button == 1 && current.type != EventType.MouseUp)
					{
						zoomView = true;
					}
					// S while zoomView is set locks the marker shortcuts. The lock is read by the
					// O key and released by the next Shift+Z KeyUp.
					if (zoomView && current.keyCode == KeyCode.S && !current.control)
					{
						lockMarkerShortcut = true;
					}
					// ODQODCQODO is dropped when neither a road nor a connection prefab script is
					// selected, so the marker-following ray below is not used with nothing to
					// follow.
					if (ODQODCQODO && scr.OCQDCOCDODScript == null && scr.OOCCOCQODO == null)
					{
						ODQODCQODO = false;
					}
					// The active Unity tool is mapped to the handle mode fields. OOCOCODDDC 0 and
					// 1 choose the connector move or rotate handles further down. handleSelection
					// 2 and 3 choose the marker rotation and scale handles.
					if (Tools.current == Tool.View)
					{
						scr.handleSelection = -1;
						OOCOCODDDC = -1;
						lj = 0;
					}
					else if (Tools.current == Tool.Move)
					{
						scr.handleSelection = 0;
						scr.handleSelection = 1;
						OOCOCODDDC = 0;
						lj = 1;
					}
					else if (Tools.current == Tool.Rotate)
					{
						scr.handleSelection = 2;
						OOCOCODDDC = 1;
						lj = 0;
					}
					else if (Tools.current == Tool.Scale)
					{
						scr.handleSelection = 3;
						OOCOCODDDC = 2;
						lj = 0;
					}
					else
					{
						scr.handleSelection = 0;
						OOCOCODDDC = 0;
						lj = 0;
					}
					// Keypad plus and minus step the selected marker on KeyUp. The guards keep the
					// index within 0 to Count-1, and SetSerializedMarker keeps the serialized
					// state in step.
					if (scr.OOCCOCQODO != null)
					{
						if (current.keyCode == KeyCode.KeypadPlus && current.type == EventType.KeyUp && scr.OOCCOCQODO.markersExt.Count - 1 > scr.OODOQODCCO)
						{
							scr.OODOQODCCO++;
							SetSerializedMarker(scr.OOCCOCQODO, scr.OODOQODCCO);
						}
						else if (current.keyCode == KeyCode.KeypadMinus && current.type == EventType.KeyUp && scr.OODOQODCCO > 0)
						{
							scr.OODOQODCCO--;
							SetSerializedMarker(scr.OOCCOCQODO, scr.OODOQODCCO);
						}
					}
					Vector3 snapPos = Vector3.zero;
					Vector3 hitPoint = Vector3.zero;
					Vector3 roadHitPoint = Vector3.zero;
					rayStart = Vector3.zero;
					rayEnd = Vector3.zero;
					// mousePos and the mouse ray are captured before any handle code runs, so
					// later picking uses this event's pointer position.
					mousePos = current.mousePosition;
					Ray ray = default(Ray);
					Ray mouseRay = HandleUtility.GUIPointToWorldRay(current.mousePosition);
					// While a selected marker is dragged, the snap ray can start at the marker
					// instead of the mouse. This happens on an open road with more than 5 spline
					// points, when the marker is not an end attached to a prefab.
					if (ODQODCQODO && scr.OOCCOCQODO != null && scr.OODOQODCCO != -1)
					{
						bool rayFromMarker = !scr.OOCCOCQODO.closedTrack && scr.OOCCOCQODO.soSplinePoints.Count > 5 && (scr.OODOQODCCO != 0 || scr.OOCCOCQODO.startPrefabScript == null) && (scr.OODOQODCCO != scr.OOCCOCQODO.markersExt.Count - 1 || scr.OOCCOCQODO.endPrefabScript == null);
						if (rayFromMarker)
						{
							// The ray starts 50 units above the marker's rl point and points
							// straight down, so road hits are tested under the dragged marker.
							// Example: rl at y 12 gives an origin at y 62.
							Vector3 rayOrigin = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].rl;
							rayOrigin.y += 50f;
							ray = new Ray(rayOrigin, Vector3.down);
						}
					}
					else
					{
						ray = mouseRay;
					}
					ERModularRoad hitRoad = null;
					snapRoadFlag = false;
					// Roads are searched with RaycastAll up to 500 units along the chosen ray, so
					// a road behind another object is still found.
					if (OQQCDQDDCO == null && ix == 0)
					{
						RaycastHit[] hits = Physics.RaycastAll(ray.origin, ray.direction, 500f);
						for (int i = 0; i < hits.Length; i++)
						{
							if (hits[i].transform.GetComponent<ERModularRoad>() != null)
							{
								hitRoad = hits[i].transform.GetComponent<ERModularRoad>();
								roadHitPoint = hits[i].point;
								// With a marker selected, the hit point is replaced by that
								// marker's position, so snapping is judged from the marker rather
								// than from where the ray struck.
								if (scr.OOCCOCQODO != null && scr.OODOQODCCO != -1)
								{
									hits[i].point = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position;
									int snapElement = 0;
									// OCCQODCDCQ returns the snap position and element.
									// Vector3.zero signals no snap, and that case skips the
									// feasibility test below.
									snapPos = OOCQCCCQDO.OCCQODCDCQ(hits[i].point, hitRoad, scr.OOCCOCQODO, scr.OODOQODCCO, ref snapElement);
									int snapIndexA = 0;
									int snapIndexB = 0;
									bool addedAfterSnap = false;
									if (snapPos != Vector3.zero)
									{
										snapRoadFlag = OQDQQQCDOD.ODOCQCOQDO(scr, dynamicPrefabs, customPrefabs, OCDQCOQDDD, OCOOCCODCD, hits[i].transform.GetComponent<ERModularRoad>(), snapPos, snapElement, true, false, ref snapIndexA, ref snapIndexB, ref addedAfterSnap);
									}
									// A possible snap during a drag draws a blue disc half the
									// road width across. The target is stored in targetSnapRoad,
									// targetSnapPos and targetSnapElement for the release handler.
									if (snapRoadFlag && ODQODCQODO)
									{
										Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.35f);
										Handles.DrawSolidDisc(snapPos, Vector3.up, hitRoad.GetRoadWidth() * 0.5f);
										targetSnapRoad = hits[i].transform.GetComponent<ERModularRoad>();
										targetSnapPos = snapPos;
										targetSnapElement = snapElement;
										// mouseUpEvent is only set on MouseUp, so the snap is
										// carried out once, when the drag ends over a valid
										// target.
										if (mouseUpEvent)
										{
											OQDQQQCDOD.ODOCQCOQDO(scr, dynamicPrefabs, customPrefabs, OCDQCOQDDD, OCOOCCODCD, hits[i].transform.GetComponent<ERModularRoad>(), snapPos, snapElement, false, true, ref snapIndexA, ref snapIndexB, ref addedAfterSnap);
										}
									}
									else if (mouseDownForSnapFlag)
									{
										// An impossible snap during a press is shown in orange
										// when addedAfterSnap is set, otherwise in red, with the
										// same disc radius.
										if (addedAfterSnap)
										{
											Handles.color = new Color(1f, 0.6f, 0f, 0.35f);
										}
										else
										{
											Handles.color = new Color(1f, 0f, 0f, 0.35f);
										}
										Handles.DrawSolidDisc(snapPos, Vector3.up, hitRoad.GetRoadWidth() * 0.5f);
									}
								}
								else
								{
									if (scr.OQDOODDQCQScript != null && scr.OQDOODDQCQScript.isIConnector && Vector3.Distance(scr.OQDOODDQCQScript.transform.position, roadHitPoint) < 3f)
									{
										break;
									}
									// A left press without Shift on a road selects it. OOQODODDQD
									// gives the marker index from the hit point, and the road and
									// index go both into scr and into OOCCODCCQD and OQOCCCCQCC.
									if (current.button == 0 && current.type == EventType.MouseDown && !current.shift)
									{
										scr.OOCCOCQODO = (OOCCODCCQD = hits[i].transform.GetComponent<ERModularRoad>());
										scr.OODOQODCCO = (OQOCCCCQCC = scr.OOCCOCQODO.OOQODODDQD(roadHitPoint));
										scr.selectedObjects.Clear();
										OQDDDQQCCO.AddRoadToSelected(ref scr.selectedObjects, scr.OOCCOCQODO, scr.OODOQODCCO, ref joinRoadsFlag, ref alignMarkersFlag);
									}
								}
							}
							else
							{
								// jc is cleared for hits that carry no road component.
								jc = false;
							}
						}
					}
					// A separate mouse raycast of 5000 units gives hitPoint. rayStart and rayEnd
					// span 10000 units along the mouse ray, and the handle picking code measures
					// point-to-line distances against them. hitPoint equal to Vector3.zero is read
					// as no hit throughout, so a true hit at the world origin behaves the same
					// way.
					if (Physics.Raycast(mouseRay, out RaycastHit hitInfo, 5000f))
					{
						hitPoint = hitInfo.point;
						rayStart = mouseRay.origin;
						rayEnd = rayStart + 10000f * mouseRay.direction;
						EditorUtility.SetDirty(base.target);
					}
					// J toggles the global grid. Turning it on switches local grids off, and the
					// selected local grid is only touched when its index is in range.
					if (current.keyCode == KeyCode.J && current.type == EventType.KeyUp && !current.shift)
					{
						scr.globalGridActive = !scr.globalGridActive;
						if (scr.globalGridActive)
						{
							scr.localGridActive = false;
							if (scr.localGrids.Count > scr.selectedLocalGrid)
							{
								scr.localGrids[scr.selectedLocalGrid].gridActive = false;
							}
						}
					}
					// K only acts when local grids exist. An out-of-range selection is reset to 0
					// before the selected grid's flag is synced, and turning local grids on
					// switches the global grid off.
					if (current.keyCode == KeyCode.K && current.type == EventType.KeyUp && !current.shift)
					{
						if (scr.localGrids.Count > 0)
						{
							scr.localGridActive = !scr.localGridActive;
							if (!(scr.selectedLocalGrid < scr.localGrids.Count))
							{
								scr.selectedLocalGrid = 0;
							}
							scr.localGrids[scr.selectedLocalGrid].gridActive = scr.localGridActive;
							if (scr.localGridActive)
							{
								scr.globalGridActive = false;
							}
						}
					}
					// L without modifiers cycles local grids. The first block switches local grids
					// on if needed, and the second always clears every grid and advances to the
					// next one, wrapping at the end. Example: inactive with 3 grids and index 0,
					// the first block activates grid 0 and the second moves on to grid 1.
					if (current.keyCode == KeyCode.L && current.type == EventType.KeyUp && !current.shift && !current.control)
					{
						if (!scr.localGridActive && scr.localGrids.Count > 0)
						{
							scr.localGridActive = true;
							if (!(scr.selectedLocalGrid < scr.localGrids.Count))
							{
								scr.selectedLocalGrid = 0;
							}
							scr.localGrids[scr.selectedLocalGrid].gridActive = scr.localGridActive;
							if (scr.localGridActive)
							{
								scr.globalGridActive = false;
							}
						}
						// Cycling also opens toolbar tab 4 and focuses the control named
						// "SelectedGrid", so the inspector shows the grid just picked.
						if (scr.localGrids.Count > 0)
						{
							foreach (ERLocalGrid localGrid in scr.localGrids)
							{
								localGrid.gridActive = false;
							}
							scr.selectedLocalGrid++;
							if (!(scr.selectedLocalGrid < scr.localGrids.Count))
							{
								scr.selectedLocalGrid = 0;
							}
							scr.localGrids[scr.selectedLocalGrid].gridActive = true;
							scr.localGridActive = true;
							scr.toolbarInt = 4;
							GUI.FocusControl("SelectedGrid");
						}
					}
					// The active grid is drawn around the point where a ray through the screen
					// centre hits geometry within 3000 units. When that ray misses, no grid is
					// drawn for the event.
					if (scr.globalGridActive)
					{
						Ray centerRay = HandleUtility.GUIPointToWorldRay(new Vector2(0.5f * (float)Screen.width, 0.5f * (float)Screen.height));
						if (Physics.Raycast(centerRay, out RaycastHit centerHit, 3000f))
						{
							OOCQCCCQDO.OCDCQQQOCC(scr, centerHit.point);
						}
					}
					// The local grid is drawn the same way, but only while the selected entry is
					// non-null and marked active.
					if (scr.localGrids.Count > 0 && scr.localGrids[scr.selectedLocalGrid] != null && scr.localGrids[scr.selectedLocalGrid].gridActive)
					{
						Ray localCenterRay = HandleUtility.GUIPointToWorldRay(new Vector2(0.5f * (float)Screen.width, 0.5f * (float)Screen.height));
						if (Physics.Raycast(localCenterRay, out RaycastHit localCenterHit, 3000f))
						{
							OOCQCCCQDO.DrawLocalGrid(scr, localCenterHit.point);
						}
					}
					bool posFromRay = false;
					// The S key, or a mouse ray that hit nothing, switches hitPoint to GetPosByRay
					// for the selected road and marker. posFromRay then keeps the terrain
					// adjustment below from changing that point.
					if ((current.keyCode == KeyCode.S && !current.control) || hitPoint == Vector3.zero)
					{
						hitPoint = OQDDDQQCCO.GetPosByRay(mouseRay, scr.OOCCOCQODO, scr.OODOQODCCO);
						posFromRay = true;
					}
					if (current.type == EventType.MouseDown && scr.OCQDCOCDODScript != null && ODQODCQODO && OQQCDQDDCO != null && scr.OOCCOCQODO == null)
					{
						OCODOODCCC();
					}
					// On press or drag with no connector selected, hitPoint goes through
					// scr.OOOQOCQDCQ, the same adjustment that Control+M records as Snap Markers
					// to Terrain.
					if (!posFromRay && (current.type == EventType.MouseDown || current.type == EventType.MouseDrag) && scr.OQDOODDQCQScript == null)
					{
						scr.OOOQOCQDCQ(ref hitPoint);
					}
					// Shift+L toggles hiding of locked objects and rebuilds roadScripts from the
					// child roads so the filter applies at once.
					if (current.keyCode == KeyCode.L && current.type == EventType.KeyUp && current.shift && !current.control)
					{
						Undo.RecordObject(scr, "Exclude Locked Objects");
						scr.hideLockedObjects = !scr.hideLockedObjects;
						roadScripts = OQDDDQQCCO.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), scr.hideLockedObjects, null, false);
						SceneView.lastActiveSceneView.Repaint();
					}
					// Control+L toggles lane display only when AI traffic is enabled, then
					// repaints so the change shows without moving the mouse.
					if (current.keyCode == KeyCode.L && current.type == EventType.KeyUp && !current.shift && current.control && scr.aiTraffic)
					{
						scr.displayLaneData = !scr.displayLaneData;
						SceneView.lastActiveSceneView.Repaint();
					}
					// Control+H toggles side object handles. Turning them on disables road shape
					// node handles; turning them off disables side object shape node handles.
					if (current.keyCode == KeyCode.H && current.type == EventType.KeyUp && current.control)
					{
						scr.enableSOHandles = !scr.enableSOHandles;
						if (scr.enableSOHandles)
						{
							scr.enableShapeNodeHandles = false;
						}
						else if (scr.enableSOShapeNodeHandles)
						{
							scr.enableSOShapeNodeHandles = false;
						}
					}
					// N and B only log a message and change nothing.
					if (current.keyCode == KeyCode.N && current.type == EventType.KeyUp)
					{
						Debug.Log("EasyRoads3Dv3: Shape changes are not supported in the free version");
					}
					if (current.keyCode == KeyCode.B && current.type == EventType.KeyUp)
					{
						Debug.Log("EasyRoads3Dv3: Shape changes are not supported in the free version");
					}
					// Any drag sets ODQODCQODO and wasDraggedFlag. emptyDrag marks a drag with no
					// road and no connection prefab selected and is passed to OQCODDQQOC.
					bool emptyDrag = false;
					if (current.type == EventType.MouseDrag)
					{
						ODQODCQODO = (wasDraggedFlag = true);
						// emptyDrag is the only way OQCODDQQOC is told that the drag began with
						// nothing selected.
						if (scr.OOCCOCQODO == null && scr.OCQDCOCDODScript == null)
						{
							emptyDrag = true;
						}
					}
					bool connectionPrefabSelected = false;
					if (((current.type == EventType.MouseDown && current.button == 0) || current.keyCode == KeyCode.I) && !scr.newRoadFlag && !OCQODCODDO)
					{
						// The first branch needs a selected road, a hit, and I, Shift or Control,
						// with terrain work not done.
						if (scr.OOCCOCQODO != null && hitPoint != Vector3.zero && (current.keyCode == KeyCode.I || current.shift || current.control) && !scr.terrainDone)
						{
							if (current.keyCode == KeyCode.I && !lg && !scr.terrainDone)
							{
								Undo.RecordObject(scr, "Insert Marker");
								Undo.RegisterCompleteObjectUndo(scr.OOCCOCQODO, "Insert Marker");
								if (scr.globalGridActive)
								{
									hitPoint = OOCQCCCQDO.OCDQOCDDOO(scr, hitPoint, gridKPress);
								}
								scr.OOCCOCQODO.nodeWithinRange = -1;
								scr.OODOQODCCO = scr.OOCCOCQODO.OCOOQQQDDQ(hitPoint);
								scr.selectedObjects.Clear();
								OQDDDQQCCO.AddRoadToSelected(ref scr.selectedObjects, scr.OOCCOCQODO, scr.OODOQODCCO, ref joinRoadsFlag, ref alignMarkersFlag);
								// After an insert, side object rotations are unlocked and side
								// objects refreshed, since the marker spacing has changed.
								lg = true;
								OCDDCOCOOO.UnlockSORotation(scr.OOCCOCQODO.soDataExt);
								OQDDDQQCCO.UpdateSideObjectsInScene(scr);
							}
							else if ((GUIUtility.hotControl != 0 || current.control) && (current.shift || posFromRay || current.control) && (scr.OOCCOCQODO.endPrefabScript == null || scr.OODOQODCCO == 0) && (scr.OOCCOCQODO.startPrefabScript == null || scr.OODOQODCCO == scr.OOCCOCQODO.markersExt.Count - 1) && !scr.terrainDone && scr.selectedMarkerSONode == -1 && scr.selectedMarkerNode == -1 && scr.selectedMarkerSONodes.Count == 0)
							{
								// Adding needs an active handle or Control, plus Shift, a
								// ray-derived point or Control. The end being extended must be
								// free: a road with an end prefab only extends from marker 0, and
								// one with a start prefab only from its last marker. No shape node
								// may be selected.
								addMarker = true;
								// Control extends from an end marker by a fixed step instead of
								// using the mouse. Interior markers and closed tracks are refused.
								if (current.control)
								{
									if ((scr.OODOQODCCO > 0 && scr.OODOQODCCO < scr.OOCCOCQODO.markersExt.Count - 1) || scr.OOCCOCQODO.closedTrack)
									{
										addMarker = false;
									}
									else if (scr.OODOQODCCO == 0)
									{
										// From marker 0 the new point lies 10 units back along the
										// marker direction; from the last marker it lies 10 units
										// forward. Example: position (0,0,0) with direction
										// (0,0,1) at index 0 gives (0,0,-10).
										hitPoint = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position + -scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].direction * 10f;
									}
									else
									{
										hitPoint = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position + scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].direction * 10f;
									}
								}
							}
							EditorUtility.SetDirty(base.target);
						}
						else if (scr.OOCCOCQODO != null && scr.selectedExitRoad != -1 && scr.selectedExitRoad < scr.OOCCOCQODO.exitRoads.Count)
						{
							// Control IDs come out in sequence, so the IDs taken just before and
							// after FreeMoveHandle bracket the handle's own ID. A hot control
							// strictly between them, or an event that became Used, means the exit
							// road handle took the input, and the method returns so the click is
							// not treated as a selection.
							int firstControlID = GUIUtility.GetControlID(hashCode, FocusType.Passive);
							bool wasUsed = Event.current.type == EventType.Used;
							Handles.FreeMoveHandle(scr.OOCCOCQODO.exitRoads[scr.selectedExitRoad].OOOQDDOQQC, Quaternion.identity, 0.5f, Vector3.zero, Handles.RectangleHandleCap);
							int lastControlID = GUIUtility.GetControlID(hashCode, FocusType.Passive);
							bool handleUsedEvent = !wasUsed && Event.current.type == EventType.Used;
							if ((firstControlID < GUIUtility.hotControl && GUIUtility.hotControl < lastControlID) || handleUsedEvent)
							{
								return;
							}
						}
						else if ((OOCCODCCQD != null || scr.OOCCOCQODO != null) && !nodeHandleMouseOver && !soNodeHandleMouseOver)
						{
							// Before a click can change the marker selection, the current marker's
							// handles are drawn. The same ID bracketing returns early when the
							// user grabbed one of them.
							if (scr.OOCCOCQODO != null && scr.OODOQODCCO != -1 && scr.positionHandleSelection == 1 && !scr.enableSOHandles)
							{
								int firstHandleID = GUIUtility.GetControlID(hashCode, FocusType.Passive);
								bool eventWasUsed = Event.current.type == EventType.Used;
								Vector3 markerHandlePos = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position;
								// Rotation and scale handles appear only when handleSelection is
								// above 1 and no road or side object shape node is selected.
								if (scr.handleSelection > 1 && scr.selectedMarkerSONode < 0 && scr.selectedMarkerNode < 0)
								{
									if (scr.handleSelection == 2)
									{
										// The rotation handle takes yaw and pitch from the marker
										// direction and roll from the negated marker rotation.
										Vector3 eulerAngles = OCCDDDCCDC.GetEulerAngles(OOCCODCCQD.markersExt[OQOCCCCQCC].direction);
										eulerAngles.z = 0f - OOCCODCCQD.markersExt[OQOCCCCQCC].rotation;
										Quaternion quaternion = Quaternion.identity;
										quaternion.eulerAngles = eulerAngles;
										quaternion = Handles.RotationHandle(quaternion, markerHandlePos);
									}
									else if (scr.handleSelection == 3)
									{
										// The scale slider axis is the direction turned 90 degrees
										// in the horizontal plane: (x,y,z) becomes (z,0,-x).
										// Example: (1,0,0) becomes (0,0,-1).
										Vector3 sideDirection = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].direction;
										sideDirection = new Vector3(sideDirection.z, 0f, 0f - sideDirection.x);
										Vector3 sideEulerAngles = OCCDDDCCDC.GetEulerAngles(sideDirection);
										Quaternion scaleRotation = Quaternion.identity;
										scaleRotation.eulerAngles = sideEulerAngles;
										float size = HandleUtility.GetHandleSize(scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position) * 1f;
										float snap = 0.5f;
										Handles.color = Color.white;
										Handles.ScaleSlider(scalerFloatX, markerHandlePos, sideDirection, scaleRotation, size, snap);
										Handles.ScaleSlider(scalerFloatY, markerHandlePos, Vector3.up, scaleRotation, size, snap);
									}
								}
								else if (scr.selectedMarkerNode >= 0)
								{
									// A selected road shape node takes the position handle instead
									// of the marker, oriented by positionHandleQuat.
									Vector3 nodeHandlePos = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].roadShapeVecsGlobal[scr.selectedMarkerNode];
									nodeHandlePos = Handles.PositionHandle(nodeHandlePos, positionHandleQuat);
								}
								else if (scr.selectedMarkerSONode >= 0)
								{
									// Side object shape node lookup is wrapped in try and catch,
									// so bad indices into soData or the node list skip the handle
									// for this event.
									try
									{
										ERSOMarkerExt soMarker = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO];
										Vector3 soNodeHandlePos = soMarker.nodeShapeVecsGlobal[scr.selectedMarkerSONode];
										soNodeHandlePos = Handles.PositionHandle(soNodeHandlePos, positionHandleQuat);
									}
									catch
									{
									}
								}
								else
								{
									markerHandlePos = Handles.PositionHandle(markerHandlePos, positionHandleQuat);
								}
								// The closing control ID of the bracket is taken only after every
								// handle variant above has been drawn.
								int lastHandleID = GUIUtility.GetControlID(hashCode, FocusType.Passive);
								bool handlesUsedEvent = !eventWasUsed && Event.current.type == EventType.Used;
								if ((firstHandleID < GUIUtility.hotControl && GUIUtility.hotControl < lastHandleID) || handlesUsedEvent)
								{
									return;
								}
							}
							// Reached when the click was not on a handle. It selects the candidate
							// held in OOCCODCCQD and OQOCCCCQCC, recorded for undo.
							Undo.RegisterCompleteObjectUndo(scr, "Select Road Marker");
							// Without Shift the selection is replaced, except when it was just
							// restored and the click hits the same marker again.
							if (!current.shift && (!selectionRestored || scr.OODOQODCCO != OQOCCCCQCC))
							{
								scr.selectedObjects.Clear();
							}
							// The candidate becomes the selection, and the exit road and side
							// object section selections are cleared.
							scr.OOCCOCQODO = OOCCODCCQD;
							scr.OODOQODCCO = OQOCCCCQCC;
							scr.selectedExitRoad = -1;
							soRoad = null;
							soSectionListIndex = -1;
							SetSerializedRoad(scr.OOCCOCQODO, scr.OODOQODCCO);
							OQDDDQQCCO.AddRoadToSelected(ref scr.selectedObjects, scr.OOCCOCQODO, scr.OODOQODCCO, ref joinRoadsFlag, ref alignMarkersFlag);
							// The temporary prefab and favourite lists are rebuilt for the newly
							// selected road, so the inspector lists match it.
							OCDQCOQDDDTmp = OQDCCQOOOCExt.OOCCOCODQO(scr.OOCCOCQODO, OCDQCOQDDD, ref dynamicPrefabsTmp, 0);
							OCOOCCODCDTmp = OQDCCQOOOCExt.OOCCOCODQO(scr.OOCCOCQODO, OCOOCCODCD, ref customPrefabsTmp, 1);
							dynamicFavIndexTmp = EROperations.OQDODOQOOC(scr.dynamicFavList, ref OCDQCOQDDDTmp, ref dynamicPrefabsTmp);
							customFavIndexTmp = EROperations.OQDODOQOOC(scr.customFavList, ref OCOOCCODCDTmp, ref customPrefabsTmp);
							if (scr.OOCCOCQODO != null && scr.OODOQODCCO >= 0)
							{
								// soMarkerVecs, soMarkerDir and soMarkerInt are refreshed here for
								// the side object handle code further down.
								OQDCCQOOOC.CheckGetSoMarkerPositionVecs(scr.OOCCOCQODO, scr.OODOQODCCO, ref soMarkerVecs, ref soMarkerDir, ref soMarkerInt);
							}
							markerChange = true;
							// Selecting a marker moves the toolbar back to tab 0, unless tab 3 is
							// open or terrain work is done.
							if (!scr.terrainDone && scr.toolbarInt != 3)
							{
								scr.toolbarInt = 0;
							}
						}
						else if (!current.shift && current.keyCode != KeyCode.I && !nodeHandleMouseOver && !soNodeHandleMouseOver)
						{
							// Clicking away from roads clears the road selection. A connection
							// prefab under the cursor in OODCOOOQDO becomes the selected
							// connection script.
							scr.OOCCOCQODO = null;
							scr.OODOQODCCO = (scr.selectedRoadSOMarker = (scr.selectedExitRoad = (soSectionListIndex = -1)));
							scr.selectedObjects.Clear();
							if (OODCOOOQDO != null)
							{
								Undo.RecordObject(scr, "Select Connection Prefab");
								scr.OCQDCOCDODScript = OODCOOOQDO;
								OCQDCOCDODElement = OODCOOOQDOElement;
							}
						}
						// OQDOODDQCQ names a connector object. When it differs from the selected
						// one, road selection is dropped and the connector is selected, with B10AA
						// raised so the next OQDQQQCDOD.OnScene call sees a new selection.
						if (OQDOODDQCQ != null && !scr.terrainDone && (scr.OQDOODDQCQScript == null || scr.OQDOODDQCQScript.gameObject != OQDOODDQCQ))
						{
							scr.OOCCOCQODO = null;
							OOCCODCCQD = null;
							OQOCCCCQCC = -1;
							scr.OODOQODCCO = (scr.selectedRoadSOMarker = (scr.selectedExitRoad = (soSectionListIndex = -1)));
							scr.selectedObjects.Clear();
							if (scr.OQDOODDQCQScript == null || scr.OQDOODDQCQScript.gameObject != OQDOODDQCQ)
							{
								// The inner test repeats the outer one, so B10AA is always raised
								// on this path.
								B10AA = true;
							}
							// The ERCrossings and ERCrossingPrefabs components are fetched from
							// the same object. A missing crossingsScript link is filled in from
							// the component.
							OQDOODDQCQCrossingsScript = OQDOODDQCQ.GetComponent<ERCrossings>();
							scr.OQDOODDQCQScript = OQDOODDQCQ.GetComponent<ERCrossingPrefabs>();
							if (scr.OQDOODDQCQScript.GetComponent<ERCrossings>() != null && scr.OQDOODDQCQScript.crossingsScript == null)
							{
								scr.OQDOODDQCQScript.crossingsScript = scr.OQDOODDQCQScript.GetComponent<ERCrossings>();
							}
							scr.OODDOCOQOQ();
							// connectionPrefabSelected stops the plain-click deselection at the
							// end of this event from undoing the selection just made.
							connectionPrefabSelected = true;
							if (!scr.terrainDone)
							{
								scr.toolbarInt = 0;
							}
						}
					}
					else if (OCQODCODDO && hitPoint != Vector3.zero && current.type == EventType.MouseDown && (current.shift || current.control) && !scr.terrainDone)
					{
						// With OCQODCODDO set, Shift or Control click places a new connection
						// prefab at the hit through OOCQOCCQOO. A null result returns at once,
						// with nothing created.
						ODOOQODDCD = scr.OOCQOCCQOO(OODQODQOQD, hitPoint, ref OQDOODDQCQ, ref scr.OQDOODDQCQScript, ref OQDOODDQCQCrossingsScript);
						if (ODOOQODDCD == null)
						{
							return;
						}
						Undo.RegisterCreatedObjectUndo(ODOOQODDCD, "Create Connection Prefab");
						// lockPrefabSelection keeps the creating click from deselecting the new
						// prefab, and B10AA flags it as new for the prefab scene code.
						lockPrefabSelection = true;
						B10AA = true;
						// When ODODDDOCOD is set, only a dialog is shown. Otherwise the new object
						// is marked as a scene object and added to prefabScripts.
						if (ODODDDOCOD)
						{
							EditorUtility.DisplayDialog("New Connection Prefab", "For Unity 2018.3 and newer Unity versions the prefab can be edited in the  Prefab Editor introduced in Unity 2018.3", "ok");
						}
						else
						{
							if (OQDOODDQCQCrossingsScript != null)
							{
								OQDOODDQCQCrossingsScript.isSceneObject = true;
							}
							else if (ODOOQODDCD.GetComponent<ERRoundabouts>() != null)
							{
								ODOOQODDCD.GetComponent<ERRoundabouts>().isSceneObject = true;
							}
							else if (ODOOQODDCD.GetComponent<ERCrossingPrefabs>().isCustomPrefab)
							{
								ODOOQODDCD.GetComponent<ERCrossingPrefabs>().isSceneObject = true;
							}
							// Every created prefab is tracked in prefabScripts, whichever
							// component received the scene object flag.
							prefabScripts.Add(ODOOQODDCD.GetComponent<ERCrossingPrefabs>());
							if (scr.OQDOODDQCQScript.GetComponent<ERCrossings>() != null && scr.OQDOODDQCQScript.crossingsScript == null)
							{
								scr.OQDOODDQCQScript.crossingsScript = scr.OQDOODDQCQScript.GetComponent<ERCrossings>();
							}
						}
						scr.toolbarInt = 0;
						EditorUtility.SetDirty(base.target);
					}
					// A left press with no marker selected and a connection prefab under the
					// cursor selects that prefab. prefabClicked then protects it from the
					// plain-click deselection at the end of the event.
					if (scr.OODOQODCCO == -1 && OODCOOOQDO != null && current.type == EventType.MouseDown && current.button == 0 && !scr.newRoadFlag && !OCQODCODDO)
					{
						scr.OCQDCOCDODScript = OODCOOOQDO;
						OCQDCOCDODElement = OODCOOOQDOElement;
						prefabClicked = true;
						scr.selectedExitRoad = (scr.OODOQODCCO = -1);
						scr.OOCCOCQODO = null;
						OOCCODCCQD = null;
						OQOCCCCQCC = (soSectionListIndex = -1);
						scr.selectedObjects.Clear();
					}
					// On toolbar tab 3, Control+Alt click passes the hit point to ODCOCOCCOD, as
					// long as terrain work is not done.
					if (scr.toolbarInt == 3 && current.type == EventType.MouseDown && current.alt && current.control && hitPoint != Vector3.zero && !scr.terrainDone)
					{
						scr.ODCOCOCCOD(ref hitPoint);
					}
					// Shift+U at a road end attached to a prefab calls the matching routine with
					// the neighbouring marker.
					if (current.type != EventType.MouseDown && current.shift && current.keyCode == KeyCode.U)
					{
						if (scr.OOCCOCQODO != null)
						{
							// Example: at index 0 the call receives 1, 0, 0; at last index 7 of 8
							// markers the end branch receives 6, 7, 7.
							if (scr.OODOQODCCO == 0 && scr.OOCCOCQODO.startPrefabScript != null)
							{
								OCCDDDCCDC.ODCQCOOCDC(scr, scr.OOCCOCQODO, scr.OODOQODCCO + 1, scr.OODOQODCCO, scr.OODOQODCCO);
								OQDDDQQCCO.UpdateSideObjectsInScene(scr);
							}
							if (scr.OODOQODCCO == scr.OOCCOCQODO.markersExt.Count - 1 && scr.OOCCOCQODO.endPrefabScript != null)
							{
								OCCDDDCCDC.OODDDQQODC(scr, scr.OOCCOCQODO, scr.OODOQODCCO - 1, scr.OODOQODCCO, scr.OODOQODCCO);
								OQDDDQQCCO.UpdateSideObjectsInScene(scr);
							}
						}
					}
					// actionActiveFlag is only true on KeyUp, so Shift+R removes the selected
					// objects once per key release. lg is also released here.
					actionActiveFlag = false;
					if (current.type == EventType.KeyUp)
					{
						lg = false;
						actionActiveFlag = true;
					}
					// Shift+R prefers removing selected road markers. With no marker selected it
					// destroys the selected connector object instead.
					if (scr.OOCCOCQODO != null && scr.OODOQODCCO != -1 && current.shift && !zoomView && current.keyCode == KeyCode.R && actionActiveFlag && !scr.terrainDone)
					{
						RemoveSelectedObjects();
						actionActiveFlag = false;
					}
					else if (scr.OQDOODDQCQScript != null && current.shift && current.keyCode == KeyCode.R && !scr.terrainDone)
					{
						// The connector branch does not wait for KeyUp.
						DestroyImmediate(scr.OQDOODDQCQScript.gameObject);
					}
					// The greater-than key advances the selected marker when exactly one marker is
					// selected. The selection entry is updated to match.
					if (scr.OOCCOCQODO != null && scr.OODOQODCCO != -1 && current.keyCode == KeyCode.Greater && scr.selectedObjects.Count > 0 && scr.OODOQODCCO < scr.OOCCOCQODO.markersExt.Count - 1 && scr.selectedObjects.Count == 1 && scr.selectedObjects[0].markers.Count == 1)
					{
						scr.OODOQODCCO++;
						scr.selectedObjects[0].markers[0] = scr.OODOQODCCO;
					}
					// Shift+J on KeyUp joins the selected roads when joinRoadsFlag allows it.
					// Otherwise, at an interior marker, OQDOQDOQCD is called.
					if (current.shift && current.keyCode == KeyCode.J && current.type == EventType.KeyUp)
					{
						// joinRoadsFlag is produced by AddRoadToSelected, so it describes the
						// selection built in earlier events.
						if (joinRoadsFlag)
						{
							JoinSelectedRoads();
						}
						else if (scr.OOCCOCQODO != null && scr.OODOQODCCO != -1 && current.type == EventType.KeyUp && scr.OODOQODCCO != 0 && scr.OODOQODCCO != scr.OOCCOCQODO.markersExt.Count - 1)
						{
							OQDOQDOQCD();
						}
					}
					// In new road mode, Shift click requests a marker through addMarker. The mode
					// is dropped when no road exists.
					if (scr.newRoadFlag && scr.OOCCOCQODO != null && !scr.terrainDone)
					{
						if (current.type == EventType.MouseDown && current.shift)
						{
							addMarker = true;
						}
					}
					else if (scr.newRoadFlag)
					{
						scr.newRoadFlag = false;
					}
					// P adds an end prefab at a free end of a non-side-object road through
					// ODCQQQQCDO, and the result joins prefabScripts.
					if (current.keyCode == KeyCode.P && OODQODQOQD != null && scr.OOCCOCQODO != null && !scr.OOCCOCQODO.isSideObject && !scr.terrainDone && ((scr.OODOQODCCO == 0 && scr.OOCCOCQODO.startPrefabScript == null) || (scr.OODOQODCCO == scr.OOCCOCQODO.markersExt.Count - 1 && scr.OOCCOCQODO.endPrefabScript == null)))
					{
						ERCrossingPrefabs endPrefab = scr.ODCQQQQCDO(OODQODQOQD, scr.OOCCOCQODO, scr.OODOQODCCO, -1);
						prefabScripts.Add(endPrefab);
					}
					// Release with OQQCDQDDCO set and no road selected finishes a road drawn out
					// from another one. After OCODOODCCC, the jh branch splits jh at the release
					// point; the ji branch attaches the new road to ji.
					if (current.type == EventType.MouseUp && OQQCDQDDCO != null && scr.OOCCOCQODO == null)
					{
						OCODOODCCC();
						if (jh != null)
						{
							// The new road is checked against jj using its first segment. Example:
							// an angle of 90 degrees, a length of 12 and a road width of 6 pass.
							// 30 degrees, 150 degrees or a length of 5 would destroy it.
							Vector3 newRoadDirection = (scr.OOCCOCQODO.markersExt[1].position - scr.OOCCOCQODO.markersExt[0].position).normalized;
							float angle = Vector3.Angle(jj, newRoadDirection);
							float newRoadLength = Vector3.Distance(scr.OOCCOCQODO.markersExt[1].position, scr.OOCCOCQODO.markersExt[0].position);
							// Angles below 40 or above 140 degrees, or a first segment shorter
							// than the road width, remove the new road.
							if (angle < 40f || angle > 140f || newRoadLength < scr.OOCCOCQODO.roadWidth)
							{
								DestroyImmediate(scr.OOCCOCQODO.gameObject);
							}
							else if (jh.markersExt.Count <= 1)
							{
								DestroyImmediate(scr.OOCCOCQODO.gameObject);
								Debug.LogError("EasyRoad3D Warning: only 1 marker detected on road" + jh.name + " operation aborted");
							}
							else
							{
								// jd is the split point and is cleared right after it is read.
								// Both the split road and scr are recorded for undo before
								// OQQCOCOCQD splits jh at jk and reports the second road and
								// splitIndex.
								Vector3 splitPosition = jd;
								jd = (je = Vector3.zero);
								Undo.RegisterCompleteObjectUndo(jh, "Split Road");
								Undo.RecordObject(scr, "Split Road");
								int splitIndex = 0;
								ERModularRoad splitRoad = OQDQQQCDOD.OQQCOCOCQD(scr, jh, jk, splitPosition, ref splitIndex);
								// A flex connector object is built at the split point, registered
								// for undo, and parented under the first ERConnectionParent found,
								// if any.
								GameObject flexConnectorObject = new GameObject("Flex Connector");
								Undo.RegisterCreatedObjectUndo(flexConnectorObject, "Create Connection Prefab");
								flexConnectorObject.transform.position = splitPosition;
								ERConnectionParent connectionParent = (ERConnectionParent)UnityEngine.Object.FindObjectOfType(typeof(ERConnectionParent));
								if (connectionParent != null)
								{
									flexConnectorObject.transform.parent = connectionParent.transform;
								}
								// The prefab and crossings components reference each other and
								// share the same base script.
								ERCrossingPrefabs flexConnector = flexConnectorObject.AddComponent<ERCrossingPrefabs>();
								flexConnector.isFlexConnector = true;
								flexConnector.baseScript = scr;
								flexConnector.crossingsScript = flexConnectorObject.AddComponent<ERCrossings>();
								flexConnector.crossingsScript.prefabScript = flexConnector;
								flexConnector.crossingsScript.baseScript = (flexConnector.baseScript = scr);
								prefabScripts.Add(flexConnector);
								// Three crossing elements are created, each with jh's road type.
								// Element 0 links jh's last marker, element 1 the second half of
								// the split, and element 2 the new road's first marker. Element 1
								// is added even when no second road came back, and it then stays
								// unconnected.
								for (int j = 0; j < 3; j++)
								{
									ERCrossingElement element = new ERCrossingElement();
									element.roadType = jh.roadType;
									flexConnector.crossingElements.Add(element);
									if (j == 0)
									{
										element.connectedRoad = jh;
										element.connectedMarker = jh.markersExt.Count - 1;
										// When nothing came back and splitIndex is 0, the
										// connector becomes jh's start prefab; otherwise it
										// becomes jh's end prefab.
										if (splitIndex == 0 && splitRoad == null)
										{
											jh.startPrefabScript = flexConnector;
											jh.startConnectionSegment = 0;
										}
										else
										{
											jh.endPrefabScript = flexConnector;
											jh.endConnectionSegment = 0;
										}
									}
									else if (j == 1 && splitRoad != null)
									{
										// The second half begins at the connector, so its marker 0
										// and start prefab link to segment 1 and it is added to
										// roadScripts.
										element.connectedRoad = splitRoad;
										element.connectedMarker = 0;
										splitRoad.startPrefabScript = flexConnector;
										splitRoad.startConnectionSegment = 1;
										roadScripts.Add(splitRoad);
									}
									else if (j == 2)
									{
										// The newly drawn road starts at the connector on segment
										// 2.
										element.connectedRoad = scr.OOCCOCQODO;
										element.connectedMarker = 0;
										scr.OOCCOCQODO.startPrefabScript = flexConnector;
										scr.OOCCOCQODO.startConnectionSegment = 2;
									}
								}
								// InitFlexConnector runs only after all three elements are linked,
								// so it sees the full connection set.
								flexConnector.InitFlexConnector();
							}
							// jh, jd and je are cleared whether the split succeeded or the new
							// road was destroyed, and side objects are refreshed.
							jh = null;
							jd = (je = Vector3.zero);
							OQDDDQQCCO.UpdateSideObjectsInScene(scr);
						}
						else if (ji != null)
						{
							// With only two markers, the second position also stands in for the
							// third.
							Vector3 firstMarkerPos = scr.OOCCOCQODO.markersExt[0].position;
							Vector3 secondMarkerPos = scr.OOCCOCQODO.markersExt[1].position;
							// thirdMarkerPos falls back to secondMarkerPos when the road has two
							// markers, so a two-marker road never reads index 2.
							Vector3 thirdMarkerPos = (scr.OOCCOCQODO.markersExt.Count <= 2) ? secondMarkerPos : scr.OOCCOCQODO.markersExt[2].position;
							Vector3 point = ji.transform.InverseTransformPoint(secondMarkerPos);
							point.y = 0f;
							point = ji.transform.position;
							// The angle control point is computed from ji's world position and the
							// first three marker positions.
							jb = ERConnectionSibling.GetAngleControlPoint(point, firstMarkerPos, secondMarkerPos, thirdMarkerPos);
							// jb is converted to ji's local space. ja is 360 minus the angle that
							// ODCOCDQCDD returns for jb against forward around up.
							jb = ji.transform.InverseTransformPoint(jb);
							ja = 360f - QDDDQODDQDQDQDD.ODCOCDQCDD(jb, Vector3.forward, Vector3.up);
							// When OOCQCQQDCO accepts the road at angle ja, it is attached at
							// marker 0, rebuilt, and left with marker 1 selected. Otherwise the
							// new road is destroyed.
							if (ji.crossingsScript.OOCQCQQDCO(scr.OOCCOCQODO, ja))
							{
								scr.UpdateQueue();
								scr.OODOQODCCO = 0;
								Undo.RecordObject(ji, "Attach new Road");
								ji.AttachRoadToFlexConnector(scr, ja, jb);
								scr.OOCCOCQODO.OOCDQDQQDO();
								OQDDDQQCCO.UpdateSideObjectsInScene(scr);
								scr.OODOQODCCO = 1;
							}
							else
							{
								DestroyImmediate(scr.OOCCOCQODO.gameObject);
							}
							ji = null;
							jd = (je = Vector3.zero);
							// ExitGUI stops the rest of this GUI pass, because the scene has
							// changed under the handles that follow.
							GUIUtility.ExitGUI();
						}
					}
					// Shift click with a connection object prefab set creates a copy at the hit,
					// named like the prefab.
					if (current.type == EventType.MouseDown && current.shift && scr.OCQDCOCDOD != null && !scr.terrainDone)
					{
						GameObject connectionObject = UnityEngine.Object.Instantiate(scr.OCQDCOCDOD);
						Undo.RegisterCreatedObjectUndo(connectionObject, "Create Connection Prefab");
						connectionObject.name = scr.OCQDCOCDOD.name;
						// The 0.01 lift keeps the object just above the surface that was hit.
						hitPoint.y += 0.01f;
						connectionObject.transform.position = hitPoint;
						// Transform.Find returns null when no "Connection Objects" child exists,
						// and the copy then has no parent.
						connectionObject.transform.parent = scr.transform.Find("Connection Objects");
					}
					// W and E only act while a road or connector is selected.
					if (scr.OQDOODDQCQScript != null || scr.OOCCOCQODO != null)
					{
						if (current.keyCode == KeyCode.W && current.type == EventType.KeyUp)
						{
							// W with the Move tool toggles markerDirXZ. The position handle is
							// then turned to the marker's direction or direction1, reversed for a
							// last marker that has an end prefab.
							if (Tools.current == Tool.Move && scr.positionHandleSelection == 1 && OOCCODCCQD != null)
							{
								scr.markerDirXZ = !scr.markerDirXZ;
								// The index is bounds-checked because OQOCCCCQCC may point at a
								// marker that no longer exists.
								if (OQOCCCCQCC >= 0 && OQOCCCCQCC < OOCCODCCQD.markersExt.Count)
								{
									Vector3 handleDirection = OOCCODCCQD.markersExt[OQOCCCCQCC].direction;
									if (scr.markerDirXZ)
									{
										handleDirection = OOCCODCCQD.markersExt[OQOCCCCQCC].direction1;
									}
									if (OQOCCCCQCC == OOCCODCCQD.markersExt.Count - 1 && OOCCODCCQD.endPrefabScript != null)
									{
										handleDirection *= -1f;
									}
									Vector3 handleEulerAngles = OCCDDDCCDC.GetEulerAngles(handleDirection);
									positionHandleQuat = Quaternion.identity;
									positionHandleQuat.eulerAngles = handleEulerAngles;
								}
							}
							OOCOCODDDC = 0;
							scr.handleSelection = 0;
							scr.positionHandleSelection = 1;
						}
						else if (current.keyCode == KeyCode.E && current.type == EventType.KeyUp)
						{
							// E switches to the rotate handles and also toggles markerDirXZ.
							OOCOCODDDC = 1;
							scr.handleSelection = 2;
							scr.markerDirXZ = !scr.markerDirXZ;
						}
					}
					// On the first F KeyDown with a hit, the hit point is kept in jq. jr keeps key
					// repeats from moving it.
					if (current.keyCode == KeyCode.F && current.type == EventType.KeyDown && hitPoint != Vector3.zero && !current.control && !jr)
					{
						jq = hitPoint;
						jr = true;
					}
					// While a zoom is running (zoomStartTime non-zero), DoZoom continues it and
					// the F release is ignored.
					if (scr.zoomStartTime != 0f)
					{
						EROCOCCQQDODEditor.DoZoom(scr);
					}
					else if (current.keyCode == KeyCode.F && current.type == EventType.KeyUp && hitPoint != Vector3.zero && !current.control)
					{
						// The F release focuses the selected marker, then the selected connector,
						// then the stored jq point, unless li is set. li is cleared without
						// focusing.
						if (scr.OOCCOCQODO != null && scr.OODOQODCCO >= 0)
						{
							EROCOCCQQDODEditor.OQDDCDCQOQ(scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position, scr.gameObject);
						}
						else if (scr.OQDOODDQCQScript != null)
						{
							EROCOCCQQDODEditor.OQDDCDCQOQ(scr.OQDOODDQCQScript.transform.position, scr.gameObject);
						}
						else if (hitPoint != Vector3.zero)
						{
							if (li)
							{
								li = false;
							}
							else
							{
								EROCOCCQQDODEditor.OQDDCDCQOQ(jq, scr.gameObject);
							}
						}
						// jr is cleared on every F release, so the next press records a new point.
						jr = false;
					}
					// Release without Shift clears the connection-under-cursor state and drag
					// flags. Shift keeps them, so Shift gestures can continue.
					if (current.type == EventType.MouseUp && !current.shift)
					{
						OODCOOOQDO = null;
						scr.OCQDCOCDODScript = null;
						OCQDCOCDODElement = -1;
						OODCCDOQDD = -1;
						OQQCDQDDCO = null;
						ODQODCQODO = false;
						li = false;
					}
					// Key latches are released on any KeyUp.
					if (Event.current.type == EventType.KeyUp)
					{
						OCCDQDCQOQ = false;
						oKeyDown = false;
					}
					// O on KeyDown calls OQOQOQQDCC once per press for the selected marker, unless
					// lockMarkerShortcut is set.
					if (!lockMarkerShortcut && Event.current.type == EventType.KeyDown && current.keyCode == KeyCode.O && !oKeyDown)
					{
						if (scr.OOCCOCQODO != null && !oKeyDown)
						{
							scr.OQOQOQQDCC(scr.OOCCOCQODO, scr.OODOQODCCO);
						}
						oKeyDown = true;
					}
					// The network object is pulled back into Unity's selection when it is lost,
					// unless iu, unselect or B70AA is set. Reselection happens when a road is
					// selected, the network is forced, or the selection is empty.
					if (Selection.activeGameObject != scr.gameObject && !iu && !unselect && !B70AA)
					{
						if (scr.OOCCOCQODO != null || scr.forceRoadNetworkSelect)
						{
							Selection.activeGameObject = scr.gameObject;
						}
						else if (Selection.activeGameObject == null)
						{
							// With nothing selected in Unity, the network is selected again.
							Selection.activeGameObject = scr.gameObject;
						}
						else if (Selection.activeGameObject != scr.gameObject)
						{
							// Objects in excludeFromSelection, terrains and meshSurface are
							// treated as belonging to the network. Clicking them reselects the
							// network unless jp is set.
							bool excluded = false;
							foreach (GameObject excludedObject in scr.excludeFromSelection)
							{
								if (excludedObject == Selection.activeGameObject)
								{
									excluded = true;
									break;
								}
							}
							if (Selection.activeGameObject.GetComponent<Terrain>() != null || Selection.activeGameObject == scr.meshSurface || excluded)
							{
								if (!jp)
								{
									Selection.activeGameObject = scr.gameObject;
								}
							}
							else
							{
								// For any other object, jp is cleared and the object stays
								// selected, unless one of its parents is the network transform.
								jp = false;
								// The loop walks up the hierarchy until the root, where parent
								// becomes null.
								for (Transform parent = Selection.activeGameObject.transform; parent != null; parent = parent.parent)
								{
									if (parent == scr.transform)
									{
										Selection.activeGameObject = scr.gameObject;
										break;
									}
								}
							}
						}
					}
					else if (iv != null)
					{
						// When the network is already selected, iv is applied once and cleared.
						Selection.activeGameObject = iv;
						iv = null;
					}
					// iu is cleared on every event, so it only suppresses reselection for the
					// event that set it.
					iu = false;
					// Space toggles all surface highlight overlays for the selected road.
					if (current.keyCode == KeyCode.Space && current.type == EventType.KeyUp)
					{
						scr.hideSurfaceHandles = !scr.hideSurfaceHandles;
					}
					// Overlays are drawn for a selected road that is not a side object, while the
					// handles are visible and terrain work is not done.
					if (scr.OOCCOCQODO != null && !scr.OOCCOCQODO.isSideObject && !scr.hideSurfaceHandles && !scr.terrainDone)
					{
						if (scr.highlightSurroundings && scr.OOCCOCQODO.terrainDeformation)
						{
							Handles.color = Color.white;
							Vector3[] surroundingQuad = new Vector3[4];
							// The left surrounding strip is only drawn when the surrounding and
							// indent lists have equal length. Each k forms one quad between
							// consecutive points, and bridge segments are skipped.
							if (scr.OOCCOCQODO.leftSurroundingVecs.Count == scr.OOCCOCQODO.leftIndentVecsSV.Count)
							{
								for (int k = 0; k < scr.OOCCOCQODO.leftSurroundingVecs.Count - 1; k++)
								{
									surroundingQuad[0] = scr.OOCCOCQODO.leftSurroundingVecs[k];
									surroundingQuad[1] = scr.OOCCOCQODO.leftSurroundingVecs[k + 1];
									surroundingQuad[2] = scr.OOCCOCQODO.leftIndentVecsSV[k + 1];
									surroundingQuad[3] = scr.OOCCOCQODO.leftIndentVecsSV[k];
									if (!scr.OOCCOCQODO.bridgeElement[k])
									{
										Handles.DrawSolidRectangleWithOutline(surroundingQuad, scr.highlightSurroundingColor, scr.highlightSurroundingColor);
									}
									// The right side builds its quad from the indent points out to
									// the surrounding points, mirroring the left side.
									surroundingQuad[0] = scr.OOCCOCQODO.rightIndentVecsSV[k];
									surroundingQuad[1] = scr.OOCCOCQODO.rightIndentVecsSV[k + 1];
									surroundingQuad[2] = scr.OOCCOCQODO.rightSurroundingVecs[k + 1];
									surroundingQuad[3] = scr.OOCCOCQODO.rightSurroundingVecs[k];
									if (!scr.OOCCOCQODO.bridgeElement[k])
									{
										Handles.DrawSolidRectangleWithOutline(surroundingQuad, scr.highlightSurroundingColor, scr.highlightSurroundingColor);
									}
								}
							}
						}
						if (scr.OOCCOCQODO != null && scr.highlightIndents)
						{
							Handles.color = Color.white;
							Vector3[] indentQuad = new Vector3[4];
							// Indent quads span from the left indent line to the right indent
							// line. Example: 10 points give 9 quads.
							for (int l = 0; l < scr.OOCCOCQODO.leftIndentVecsSV.Count - 1; l++)
							{
								indentQuad[0] = scr.OOCCOCQODO.leftIndentVecsSV[l];
								indentQuad[1] = scr.OOCCOCQODO.leftIndentVecsSV[l + 1];
								indentQuad[2] = scr.OOCCOCQODO.rightIndentVecsSV[l + 1];
								indentQuad[3] = scr.OOCCOCQODO.rightIndentVecsSV[l];
								if (!scr.OOCCOCQODO.bridgeElement[l])
								{
									Handles.DrawSolidRectangleWithOutline(indentQuad, scr.highlightIndentColor, scr.highlightIndentColor);
								}
							}
						}
						if (scr.OOCCOCQODO != null && scr.highlightRoad)
						{
							Handles.color = Color.white;
							Color soFillColor = new Color(0.39f, 0.53f, 0.9f, 0.3f);
							Color soOutlineColor = new Color(0.39f, 0.53f, 0.9f, 0.3f);
							Vector3[] roadQuad = new Vector3[4];
							// The road surface quads use the left and right side object spline
							// points, with bridge segments left out.
							for (int m = 0; m < scr.OOCCOCQODO.soSplinePoints.Count - 1; m++)
							{
								roadQuad[0] = scr.OOCCOCQODO.soSplinePointsLeft[m];
								roadQuad[1] = scr.OOCCOCQODO.soSplinePointsLeft[m + 1];
								roadQuad[2] = scr.OOCCOCQODO.soSplinePointsRight[m + 1];
								roadQuad[3] = scr.OOCCOCQODO.soSplinePointsRight[m];
								if (!scr.OOCCOCQODO.bridgeElement[m])
								{
									Handles.DrawSolidRectangleWithOutline(roadQuad, scr.highlightRoadColor, scr.highlightRoadColor);
								}
							}
							// For the selected side object, its vertex grid is outlined as well.
							if (scr.OOCCOCQODO.markersExt.Count > scr.OODOQODCCO && scr.OOCCOCQODO.markersExt.Count > 1 && scr.OOCCOCQODO.selectedSO >= 0 && scr.OODOQODCCO >= 0 && scr.OOCCOCQODO.markersExt.Count > scr.OODOQODCCO && scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData.Count > scr.OOCCOCQODO.selectedSO)
							{
								ERSOMarkerExt selectedSOData = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO];
								// Only objectType 1 side objects are outlined. Every instance of
								// that side object under the road that has a mesh filter is drawn.
								if (selectedSOData.sideObject.objectType == 1)
								{
									ERSideObjectInstance[] instances = scr.OOCCOCQODO.gameObject.GetComponentsInChildren<ERSideObjectInstance>();
									foreach (ERSideObjectInstance instance in instances)
									{
										if (instance.so == selectedSOData.sideObject && instance.gameObject.GetComponent<MeshFilter>())
										{
											Mesh sharedMesh = instance.gameObject.GetComponent<MeshFilter>().sharedMesh;
											if (sharedMesh != null)
											{
												Vector3[] vertices = sharedMesh.vertices;
												// Vertices are read as rows of nodeCount entries,
												// and rowCount drops any partial row. Example: 4
												// nodes and 14 vertices give 3 rows, which draw 2 by
												// 3 quads.
												int nodeCount = instance.so.nodeList.Count;
												int rowCount = vertices.Length / nodeCount;
												for (int row = 0; row < rowCount - 1; row++)
												{
													for (int node = 0; node < nodeCount - 1; node++)
													{
														// Each quad joins a node and the next node across
														// two consecutive rows.
														roadQuad[0] = vertices[row * nodeCount + node];
														roadQuad[1] = vertices[(row + 1) * nodeCount + node];
														roadQuad[2] = vertices[(row + 1) * nodeCount + node + 1];
														roadQuad[3] = vertices[row * nodeCount + node + 1];
														Handles.DrawSolidRectangleWithOutline(roadQuad, soFillColor, soOutlineColor);
													}
												}
											}
										}
									}
								}
							}
						}
					}
					// A selected connector gets a yellow marker sphere and either move or rotate
					// handles, depending on OOCOCODDDC.
					if (scr.OQDOODDQCQScript != null && !scr.terrainDone)
					{
						camPos = SceneView.lastActiveSceneView.camera.transform.position;
						Vector3 connectorPos = scr.OQDOODDQCQScript.transform.position;
						Handles.color = Color.yellow;
						Handles.SphereHandleCap(0, connectorPos, scr.OQDOODDQCQScript.transform.rotation, 0.5f * scr.markerScale, EventType.Repaint);
						if (OOCOCODDDC == 0)
						{
							if (scr.handleSelection == 1 && scr.positionHandleSelection == 0)
							{
								// The free move handle grows with distance from the camera.
								// Example: a distance of 100 with markerDistance 500 gives 0.5 + 5
								// * 0.2 = 1.5.
								float handleSize = Vector3.Distance(camPos, connectorPos);
								handleSize = 0.5f + 5f * (handleSize / scr.markerDistance);
								connectorPos = Handles.FreeMoveHandle(connectorPos, Quaternion.identity, handleSize, Vector3.zero, Handles.RectangleHandleCap);
							}
							else if (scr.handleSelection == 1 && scr.positionHandleSelection == 1)
							{
								// With positionHandleSelection 1, the full position handle is
								// shown instead of the free move square.
								connectorPos = Handles.PositionHandle(connectorPos, Quaternion.identity);
							}
							// Any move is recorded for undo and queued. Shift applies the same
							// OOOQOCQDCQ adjustment; without it the height is clamped to at least
							// scr.terrainY.
							if (connectorPos != scr.OQDOODDQCQScript.transform.position)
							{
								Undo.RecordObject(scr.OQDOODDQCQScript.transform, "Position Change");
								scr.UpdateQueue();
								if (current.shift)
								{
									scr.OOOQOCQDCQ(ref connectorPos);
								}
								else if (connectorPos.y < scr.terrainY)
								{
									connectorPos.y = scr.terrainY;
								}
								scr.OQDOODDQCQScript.transform.position = connectorPos;
								if (scr.OQDOODDQCQScript.isFlexConnector)
								{
									scr.OQDOODDQCQScript.crossingsScript.UpdateAllConnectionAngles();
									scr.OQDOODDQCQScript.crossingsScript.OQQOCOQOQD();
								}
								else
								{
									if (scr.OQDOODDQCQScript.isIConnector)
									{
										ERIConnector component = scr.OQDOODDQCQScript.gameObject.GetComponent<ERIConnector>();
										if (component != null)
										{
											component.OOCDQDQQDO(null);
										}
									}
									scr.OQDOODDQCQScript.OCCODCCQOO();
								}
								// dirtyOnSceneBool lets the release handler apply grid snapping to
								// this move.
								scr.dirtyOnSceneBool = true;
							}
						}
						else if (OOCOCODDDC == 1)
						{
							Quaternion connectorRotation = scr.OQDOODDQCQScript.transform.rotation;
							// For a roundabout with a chosen connection, the handle shows the
							// rotation turned by that connection's angle.
							if (scr.OQDOODDQCQScript.isRoundabout && scr.OQDOODDQCQScript.crossingElements.Count > 0 && scr.OQDOODDQCQScript.selectedRotationConnection != -1)
							{
								connectorRotation *= Quaternion.Euler(0f, scr.OQDOODDQCQScript.crossingElements[scr.OQDOODDQCQScript.selectedRotationConnection].connectionAngle, 0f);
							}
							// previousRotation is kept so a rotation change is detected by
							// comparing with the handle's result.
							Quaternion previousRotation = connectorRotation;
							connectorRotation = Handles.RotationHandle(connectorRotation, connectorPos);
							if (previousRotation != connectorRotation)
							{
								// The connection angle is taken back off before storing. Example:
								// angle 90 and a 10 degree turn show 100 degrees on the handle and
								// store the original rotation plus 10.
								if (scr.OQDOODDQCQScript.selectedRotationConnection < scr.OQDOODDQCQScript.crossingElements.Count && scr.OQDOODDQCQScript.selectedRotationConnection != -1)
								{
									// The removal applies whenever selectedRotationConnection is a
									// valid index.
									connectorRotation *= Quaternion.Euler(0f, 0f - scr.OQDOODDQCQScript.crossingElements[scr.OQDOODDQCQScript.selectedRotationConnection].connectionAngle, 0f);
								}
								Undo.RecordObject(scr.OQDOODDQCQScript.transform, "Rotation Change");
								scr.UpdateQueue();
								scr.OQDOODDQCQScript.transform.rotation = connectorRotation;
								if (scr.OQDOODDQCQScript.isFlexConnector)
								{
									scr.OQDOODDQCQScript.OOODQOOOCD();
								}
								scr.OQDOODDQCQScript.OCCODCCQOO();
								scr.dirtyOnSceneBool = true;
							}
						}
					}
					else
					{
						// With no connector selected, OQCODDQQOC handles the markers, unless new
						// road mode is on.
						if (!scr.newRoadFlag)
						{
							camPos = SceneView.lastActiveSceneView.camera.transform.position;
							// camPos is refreshed before OQCODDQQOC so its size calculations use
							// the current camera.
							OQCODDQQOC(hitPoint, ODQODCQODO, current, scr, emptyDrag);
						}
						else if (scr.OOCCOCQODO.markersExt.Count >= 1)
						{
							// In new road mode only the first marker is drawn, since the road is
							// not finished yet.
							Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.9f);
							float startMarkerSize = Vector3.Distance(camPos, scr.OOCCOCQODO.markersExt[0].position);
							// Up to 30 units away the size rises from 0.15 to 1.015; beyond that
							// it follows 0.85 + 1.1 * distance / markerDistance. Example: a
							// distance of 15 gives 0.5825, scaled by markerScale.
							startMarkerSize = ((!(startMarkerSize > 30f)) ? (0.15f + 0.865f * (startMarkerSize / 30f)) : (0.85f + 1.1f * (startMarkerSize / scr.markerDistance)));
							Handles.SphereHandleCap(0, scr.OOCCOCQODO.markersExt[0].position, scr.OOCCOCQODO.transform.rotation, startMarkerSize * scr.markerScale, EventType.Repaint);
						}
					}
					if (scr.OQDOODDQCQScript != null && !scr.terrainDone)
					{
						// Prefabs with QDDDQOOQQDQOQQ get their own scene editing through OnScene,
						// whose result can block deselection.
						if (scr.OQDOODDQCQScript.QDQDQOOQQDQOQQ)
						{
							prefabHandled = OQDQQQCDOD.OnScene(scr, scr.OQDOODDQCQScript, hitPoint, current, ref lockPrefabSelection, B10AA, OOCOCODDDC, rayStart, rayEnd);
							// B10AA is cleared after the call, so OnScene sees a new selection
							// only once.
							B10AA = false;
						}
					}
					// Side object position markers are drawn only when side object handles are on,
					// build conditions hold, data exists and no side object update is pending.
					if (scr.enableSOHandles && scr.OOCCOCQODO != null && scr.OODOQODCCO != -1 && (scr.buildSOinEditMode || scr.OOCCOCQODO.isSideObject || scr.isInBuildMode) && scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData.Count > 0 && soMarkerVecs.Count > 0 && scr.RoadObjectsSoUpdates.Count == 0)
					{
						float pickRadius = 10f;
						bool hovered = false;
						for (int soIndex = 0; soIndex < soMarkerVecs.Count; soIndex++)
						{
							hovered = false;
							float sphereSize = Vector3.Distance(camPos, soMarkerVecs[soIndex]);
							float camDistance = sphereSize;
							float distance = Vector3.Distance(hitPoint, soMarkerVecs[soIndex]);
							// Pick radius grows with camera distance up to 5. Example: a distance
							// of 100 with markerDistance 500 gives 0.25 + 4.75 * 0.2 = 1.2.
							if (sphereSize > scr.markerDistance)
							{
								pickRadius = 5f;
							}
							else
							{
								pickRadius = 0.25f + 4.75f * (sphereSize / scr.markerDistance);
							}
							// Markers are only drawn and tested when the mouse hit lies within
							// markerDistance of them.
							if (distance < scr.markerDistance)
							{
								Handles.color = new Color(0.55f, 0.7f, 0.85f, 0.9f);
								// Hovering is measured from the marker to the nearest point on the
								// mouse ray line, so it works at any depth.
								Vector3 rayPoint = OQDCCQOOOC.OCQOCDDQQD(rayStart, rayEnd, soMarkerVecs[soIndex]);
								distance = Vector3.Distance(rayPoint, soMarkerVecs[soIndex]);
								if (distance < pickRadius)
								{
									hovered = true;
									// A plain click on a hovered marker selects it and its road
									// marker, and disarms deselection so the click does not also
									// clear the selection.
									if (plainLeftClick)
									{
										scr.selectedRoadSOMarker = soIndex;
										scr.OODOQODCCO = soMarkerInt[soIndex];
										deselectOnClick = false;
									}
								}
								// Selected or hovered spheres get a larger base size: 0.2 instead
								// of 0.1 within 30 units, and 0.8 instead of 0.55 beyond.
								sphereSize = ((!(sphereSize > 30f)) ? ((soIndex != scr.selectedRoadSOMarker && !hovered) ? (0.1f + 0.865f * (sphereSize / 30f)) : (0.2f + 0.865f * (sphereSize / 30f))) : ((soIndex != scr.selectedRoadSOMarker && !hovered) ? (0.55f + 1.1f * (sphereSize / scr.markerDistance)) : (0.8f + 1.1f * (sphereSize / scr.markerDistance))));
								Handles.color = ((soIndex != scr.selectedRoadSOMarker) ? new Color(0.6f, 0.65f, 0.7f, 0.9f) : new Color(0.5f, 0.55f, 0.6f, 1f));
								Handles.SphereHandleCap(0, soMarkerVecs[soIndex], scr.OOCCOCQODO.transform.rotation, sphereSize * scr.markerScale, EventType.Repaint);
								Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.9f);
								// The slider appears only for the selected marker within 75 units
								// of the camera. Two sliders let it move in both directions along
								// soMarkerDir.
								if (scr.selectedRoadSOMarker == soIndex && camDistance < 75f)
								{
									Vector3 sliderPos = soMarkerVecs[soIndex];
									if (soMarkerDir[soIndex] != Vector3.zero)
									{
										sliderPos = Handles.Slider(sliderPos, soMarkerDir[soIndex]);
										sliderPos = Handles.Slider(sliderPos, -soMarkerDir[soIndex]);
									}
									if (sliderPos != soMarkerVecs[soIndex])
									{
										// A moved slider keeps the marker's height. Its distance
										// from the selected road marker becomes the new sideways
										// distance.
										sliderPos.y = scr.OOCCOCQODO.markersExt[soMarkerInt[soIndex]].position.y;
										distance = Vector3.Distance(scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position, sliderPos);
										// The sign comes from OODOOOODOO, tested against the next
										// marker, or the previous one for the last marker. A false
										// result makes the distance negative.
										if (scr.OODOQODCCO < scr.OOCCOCQODO.markersExt.Count - 1)
										{
											if (!OQDCCQOOOC.OODOOOODOO(scr.OOCCOCQODO.markersExt[scr.OODOQODCCO + 1].position, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position, sliderPos))
											{
												distance *= -1f;
											}
										}
										else if (!OQDCCQOOOC.OODOOOODOO(scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO - 1].position, sliderPos))
										{
											distance *= -1f;
										}
										// The side object data is recorded for undo before its
										// sideways distance changes.
										Undo.RecordObject(scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO], "Sideways Distance Change");
										scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].sidewaysDistance = distance;
										if (scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].sideObject.snapToTerrain)
										{
											// With snapToTerrain on, the handle height is replaced
											// by OCOOQCOCQD, so the drawn sphere follows the
											// ground.
											sliderPos.y = OQDCCQOOOC.OCOOQCOCQD(sliderPos, scr);
										}
										soMarkerVecs[soIndex] = sliderPos;
										// Both OCCCDOQDOC calls run after every change to rebuild
										// the side object with the new distance.
										OCCCDOQDOC.OCOODOOOCD(scr, scr.OOCCOCQODO, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].sideObject);
										OCCCDOQDOC.OOODQDQOQO(scr, scr.OOCCOCQODO, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].sideObject);
									}
								}
							}
						}
					}
					if (scr.enableSOHandles && scr.OOCCOCQODO != null && scr.OODOQODCCO != -1 && (scr.buildSOinEditMode || scr.OOCCOCQODO.isSideObject || scr.isInBuildMode) && scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData.Count > 0 && scr.OOCCOCQODO.soDataExt.Count > 0 && scr.RoadObjectsSoUpdates.Count == 0)
					{
						// Start and end offset handles need at least two markers, and mark the
						// selected side object's start offset as active.
						if (scr.OOCCOCQODO.markersExt.Count > 1 && scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData.Count > 0)
						{
							// startOffsetActive is set on every event the block runs, before the
							// start handle is tested.
							scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].startOffsetActive = true;
							// The start handle is skipped while an end offset drag is running, so
							// one drag never moves both offsets.
							if (!mouseDragEndOffset && OCCCDOQDOC.OODQQQCCQQ(scr.OOCCOCQODO, scr.OODOQODCCO, scr.OOCCOCQODO.selectedSO))
							{
								Vector3 startHandle = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].startOffsetV3;
								Vector3 startOffsetDir = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].startOffsetDir;
								float startSize = Vector3.Distance(camPos, startHandle);
								float startCamDistance = startSize;
								float startPickRadius = 1f;
								// Beyond 30 units the pick radius stays 1. Closer in it is 3 / (30
								// - distance). Example: 20 units gives 0.3, and 29 units gives 3.
								if (startSize > 30f)
								{
									startSize = 0.8f + 1.1f * (startSize / scr.markerDistance);
								}
								else
								{
									startSize = 0.1f + 0.865f * (startSize / 30f);
									startPickRadius = 1f / (30f - startCamDistance) * 2f * 1.5f;
								}
								float startScale = 1f;
								// Hover again uses the distance to the mouse ray line. Hovering or
								// dragging enlarges the sphere by 1.5.
								Vector3 startRayPoint = OQDCCQOOOC.OCQOCDDQQD(rayStart, rayEnd, startHandle);
								float startRayDistance = Vector3.Distance(startRayPoint, startHandle);
								if (startRayDistance < startPickRadius || mouseDragStart)
								{
									startScale = 1.5f;
								}
								Handles.color = new Color(0.55f, 0.7f, 0.85f, 0.9f);
								Handles.SphereHandleCap(0, startHandle, scr.OOCCOCQODO.transform.rotation, startSize * scr.markerScale * startScale, EventType.Repaint);
								// startOffsetActiveMarker is reset each event and only set again
								// when the start handle moves.
								scr.OOCCOCQODO.startOffsetActiveMarker = -1;
								float startDelta = 0f;
								// The sliders stay usable beyond 75 units once a drag has begun.
								if (startOffsetDir != Vector3.zero && (startCamDistance < 75f || mouseDragStart))
								{
									startHandle = Handles.Slider(startHandle, startOffsetDir);
									startHandle = Handles.Slider(startHandle, -startOffsetDir);
									Handles.color = new Color(1f, 1f, 1f, 0f);
									// The first movement latches mouseDragStart and
									// mouseDragStartOffset until MouseUp. OODDQODODO works out the
									// screen-direction factors soHandleXdir and soHandleYdir.
									if (mouseDragStart || startHandle != scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].startOffsetV3)
									{
										if (!mouseDragStart)
										{
											mousePositionStart = current.mousePosition;
											mouseDragStart = (mouseDragStartOffset = true);
											OCDDCOCOOO.OODDQODODO(scr.OOCCOCQODO, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO], startHandle, SceneView.lastActiveSceneView.camera, ref soHandleXdir, ref soHandleYdir);
										}
										// Later movement is read from mouse pixels, not from the
										// slider result. The larger pixel axis is used.
										if (mousePositionStart != current.mousePosition)
										{
											ERSOMarkerExt soData = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO];
											float deltaX = mousePositionStart.x - current.mousePosition.x;
											float deltaY = mousePositionStart.y - current.mousePosition.y;
											// Example: a start of (100,50) and current (90,52)
											// give deltaX 10 and deltaY -2, so 10 * soHandleXdir
											// is used.
											startDelta = ((!(Mathf.Abs(deltaX) > Mathf.Abs(deltaY))) ? (deltaY * soHandleYdir) : (deltaX * soHandleXdir));
											// The delta is scaled by 0.06 times the handle size.
											// Example: 10 pixels at size 1 gives 0.6.
											startDelta *= 0.06f * startSize;
											// A step above 1 unit is discarded, which filters out
											// a jump when the pointer leaves and re-enters the
											// view.
											if (Mathf.Abs(startDelta) > 1f)
											{
												startDelta = 0f;
											}
											soData.startOffset += startDelta;
											mousePositionStart = current.mousePosition;
										}
									}
								}
								if (startHandle != scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].startOffsetV3)
								{
									Undo.RecordObject(scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO], "Start Offset Change");
									// A change marks this marker as the active start offset and
									// rebuilds the side object.
									scr.OOCCOCQODO.startOffsetActiveMarker = scr.OODOQODCCO;
									OCCCDOQDOC.OCOODOOOCD(scr, scr.OOCCOCQODO, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].sideObject);
									OCCCDOQDOC.OOODQDQOQO(scr, scr.OOCCOCQODO, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].sideObject);
								}
							}
							// The end handle works like the start handle. Its sliders stay limited
							// to 75 units even while dragging.
							if (OCCCDOQDOC.OQQODDQOQO(scr.OOCCOCQODO, scr.OODOQODCCO, scr.OOCCOCQODO.selectedSO))
							{
								Vector3 endHandle = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].endOffsetV3;
								Vector3 endOffsetDir = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].endOffsetDir;
								float endSize = Vector3.Distance(camPos, endHandle);
								float endCamDistance = endSize;
								float endPickRadius = 1f;
								if (endSize > 30f)
								{
									endSize = 0.8f + 1.1f * (endSize / scr.markerDistance);
								}
								else
								{
									endSize = 0.1f + 0.865f * (endSize / 30f);
									// Same radius formula as the start handle: 3 / (30 - distance)
									// within 30 units.
									endPickRadius = 1f / (30f - endCamDistance) * 2f * 1.5f;
								}
								float endScale = 1f;
								Vector3 endRayPoint = OQDCCQOOOC.OCQOCDDQQD(rayStart, rayEnd, endHandle);
								float endRayDistance = Vector3.Distance(endRayPoint, endHandle);
								if (endRayDistance < endPickRadius || mouseDragStart)
								{
									endScale = 1.5f;
								}
								Handles.color = new Color(0.55f, 0.7f, 0.85f, 0.9f);
								Handles.SphereHandleCap(0, endHandle, scr.OOCCOCQODO.transform.rotation, endSize * scr.markerScale * endScale, EventType.Repaint);
								float endDelta = 0f;
								// Unlike the start handle, the end sliders are not drawn beyond 75
								// units during a drag.
								if (endOffsetDir != Vector3.zero && endCamDistance < 75f)
								{
									endHandle = Handles.Slider(endHandle, endOffsetDir);
									endHandle = Handles.Slider(endHandle, -endOffsetDir);
									// The first movement latches mouseDragEndOffset, which keeps
									// the start handle hidden until release.
									if (mouseDragStart || endHandle != scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].endOffsetV3)
									{
										if (!mouseDragStart)
										{
											mousePositionStart = current.mousePosition;
											mouseDragStart = (mouseDragEndOffset = true);
											OCDDCOCOOO.OODDQODODO(scr.OOCCOCQODO, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO], endHandle, SceneView.lastActiveSceneView.camera, ref soHandleXdir, ref soHandleYdir);
										}
										if (mousePositionStart != current.mousePosition)
										{
											ERSOMarkerExt endSoData = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO];
											float endDeltaX = mousePositionStart.x - current.mousePosition.x;
											float endDeltaY = mousePositionStart.y - current.mousePosition.y;
											endDelta = ((!(Mathf.Abs(endDeltaX) > Mathf.Abs(endDeltaY))) ? (endDeltaY * soHandleYdir) : (endDeltaX * soHandleXdir));
											endDelta *= 0.06f * endSize;
											if (Mathf.Abs(endDelta) > 1f)
											{
												endDelta = 0f;
											}
											endSoData.endOffset += endDelta;
											mousePositionStart = current.mousePosition;
										}
									}
								}
								if (endHandle != scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].endOffsetV3)
								{
									Undo.RecordObject(scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO], "End Offset Change");
									OCCCDOQDOC.OCOODOOOCD(scr, scr.OOCCOCQODO, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].sideObject);
									OCCCDOQDOC.OOODQDQOQO(scr, scr.OOCCOCQODO, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].sideObject);
								}
							}
						}
					}
					// A marker is added when addMarker was set and either new road mode is on or
					// the click stayed on the selected road and marker, with no shape node
					// selected.
					if (((OQOCCCCQCC == scr.OODOQODCCO && OOCCODCCQD == scr.OOCCOCQODO) || scr.newRoadFlag) && addMarker && scr.selectedMarkerNode == -1)
					{
						if (scr.globalGridActive || scr.localGridActive)
						{
							hitPoint = OOCQCCCQDO.OCDQOCDDOO(scr, hitPoint, gridKPress);
						}
						// In new road mode, each click adds a marker. The second one completes the
						// road, leaves new road mode and selects marker 1.
						if (scr.newRoadFlag)
						{
							Undo.RecordObject(scr, "Add Marker");
							Undo.RegisterCompleteObjectUndo(scr.OOCCOCQODO, "Add Marker");
							scr.OOCCOCQODO.markersExt.Add(ERMarkerExt.CreateInstance(hitPoint, scr.OOCCOCQODO, 0));
							// Below two markers the road is not built yet, so the first click only
							// stores its point.
							if (scr.OOCCOCQODO.markersExt.Count >= 2)
							{
								scr.OOCCOCQODO.OOCDQDQQDO();
								scr.newRoadFlag = false;
								scr.OODOQODCCO = 1;
								scr.selectedObjects.Clear();
								OQDDDQQCCO.AddRoadToSelected(ref scr.selectedObjects, scr.OOCCOCQODO, scr.OODOQODCCO, ref joinRoadsFlag, ref alignMarkersFlag);
								SetSerializedMarker2(scr.OOCCOCQODO, scr.OODOQODCCO);
								OQDDDQQCCO.UpdateSideObjectsInScene(scr);
							}
						}
						else
						{
							Undo.RecordObject(scr, "Add Marker");
							Undo.RegisterCompleteObjectUndo(OOCCODCCQD, "Add Marker");
							// From marker 0 of a road with more markers, HandleAddMarkerAtStart
							// prepends. Otherwise OQDDODDDDQ adds after the selected index. Either
							// returns the index to select.
							if (scr.OOCCOCQODO.markersExt.Count > 1 && scr.OODOQODCCO <= 0)
							{
								scr.OODOQODCCO = scr.OOCCOCQODO.HandleAddMarkerAtStart(hitPoint, scr.OODOQODCCO);
							}
							else
							{
								scr.OODOQODCCO = scr.OOCCOCQODO.OQDDODDDDQ(hitPoint, scr.OODOQODCCO);
							}
							// At exactly two markers, the prefab and favourite lists are rebuilt
							// for the road.
							if (scr.OOCCOCQODO.markersExt.Count == 2)
							{
								OCDQCOQDDDTmp = OQDCCQOOOCExt.OOCCOCODQO(scr.OOCCOCQODO, OCDQCOQDDD, ref dynamicPrefabsTmp, 0);
								OCOOCCODCDTmp = OQDCCQOOOCExt.OOCCOCODQO(scr.OOCCOCQODO, OCOOCCODCD, ref customPrefabsTmp, 1);
								dynamicFavIndexTmp = EROperations.OQDODOQOOC(scr.dynamicFavList, ref OCDQCOQDDDTmp, ref dynamicPrefabsTmp);
								customFavIndexTmp = EROperations.OQDODOQOOC(scr.customFavList, ref OCOOCCODCDTmp, ref customPrefabsTmp);
							}
							scr.selectedObjects.Clear();
							OQDDDQQCCO.AddRoadToSelected(ref scr.selectedObjects, scr.OOCCOCQODO, scr.OODOQODCCO, ref joinRoadsFlag, ref alignMarkersFlag);
							SetSerializedRoad(scr.OOCCOCQODO, scr.OODOQODCCO);
							OCDDCOCOOO.UnlockSORotation(scr.OOCCOCQODO.soDataExt);
							OQDDDQQCCO.UpdateSideObjectsInScene(scr);
						}
					}
					else if (current.type == EventType.MouseDown && (OQOCCCCQCC != scr.OODOQODCCO || OOCCODCCQD != scr.OOCCOCQODO))
					{
						// Shift click on a different marker adds it to the selection. The network
						// and every selected object are recorded for undo first.
						if (OOCCODCCQD != null && current.shift)
						{
							List<UnityEngine.Object> undoObjects = new List<UnityEngine.Object>();
							undoObjects.Add(scr);
							foreach (SelectedObject selectedObject in scr.selectedObjects)
							{
								undoObjects.Add(selectedObject);
							}
							// Recording the selection entries too lets undo restore their marker
							// lists.
							Undo.RecordObjects(undoObjects.ToArray(), "Select Marker");
							scr.OOCCOCQODO = OOCCODCCQD;
							scr.OODOQODCCO = OQOCCCCQCC;
							SetSerializedRoad(scr.OOCCOCQODO, scr.OODOQODCCO);
							bool added = OQDDDQQCCO.AddRoadToSelected(ref scr.selectedObjects, scr.OOCCOCQODO, scr.OODOQODCCO, ref joinRoadsFlag, ref alignMarkersFlag);
							// When AddRoadToSelected returns false, the road and marker selection
							// is reset to none.
							if (!added)
							{
								scr.OOCCOCQODO = (OOCCODCCQD = null);
								scr.selectedExitRoad = (soSectionListIndex = (scr.OODOQODCCO = (OQOCCCCQCC = -1)));
								SetSerializedRoad(scr.OOCCOCQODO, scr.OODOQODCCO);
							}
						}
					}
					// Shift+Z selects everything in the active context, unless the S lock is on,
					// in which case this press only releases the lock.
					if (current.keyCode == KeyCode.Z && current.shift && current.type == EventType.KeyUp)
					{
						if (!lockMarkerShortcut)
						{
							if (scr.OOCCOCQODO != null)
							{
								// With shape node handles on, every road shape node is selected
								// and the middle one becomes primary. Example: 6 nodes gives 3.
								if (scr.enableShapeNodeHandles)
								{
									scr.selectedMarkerNodes.Clear();
									if (!scr.OOCCOCQODO.isSideObject)
									{
										// Side object roads drop shape node mode instead of
										// selecting.
										scr.selectedMarkerNode = Mathf.RoundToInt((float)scr.OOCCOCQODO.roadShape.Count * 0.5f);
										for (int nodeIndex = 0; nodeIndex < scr.OOCCOCQODO.roadShape.Count; nodeIndex++)
										{
											scr.selectedMarkerNodes.Add(nodeIndex);
										}
									}
									else
									{
										scr.enableShapeNodeHandles = false;
									}
								}
								else if (scr.enableSOShapeNodeHandles)
								{
									if (scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData.Count > scr.OOCCOCQODO.selectedSO && scr.OOCCOCQODO.selectedSO >= 0)
									{
										ERSOMarkerExt shapeSOData = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO];
										if (shapeSOData.sideObject.objectType == 1)
										{
											scr.selectedMarkerSONodes.Clear();
											scr.selectedMarkerSONode = Mathf.RoundToInt((float)shapeSOData.nodeList.Count * 0.5f);
											for (int soNodeIndex = 0; soNodeIndex < shapeSOData.nodeList.Count; soNodeIndex++)
											{
												scr.selectedMarkerSONodes.Add(soNodeIndex);
											}
										}
										else
										{
											scr.enableSOShapeNodeHandles = false;
										}
									}
									else
									{
										scr.enableSOShapeNodeHandles = false;
									}
								}
								// With no node mode left active, a range of markers is selected.
								if (!scr.enableShapeNodeHandles && !scr.enableSOShapeNodeHandles)
								{
									int firstMarker = 0;
									int lastMarker = scr.OOCCOCQODO.markersExt.Count - 1;
									// Two selected markers on one road limit the range to them, in
									// order; otherwise the whole road is used. Example: markers 7
									// and 3 select 3 through 7.
									if (scr.selectedObjects.Count == 1 && scr.selectedObjects[0].markers.Count == 2)
									{
										firstMarker = scr.selectedObjects[0].markers[0];
										lastMarker = scr.selectedObjects[0].markers[1];
										if (lastMarker < firstMarker)
										{
											firstMarker = scr.selectedObjects[0].markers[1];
											lastMarker = scr.selectedObjects[0].markers[0];
										}
									}
									scr.selectedObjects.Clear();
									// The range is inclusive at both ends.
									for (int markerIndex = firstMarker; markerIndex <= lastMarker; markerIndex++)
									{
										OQDDDQQCCO.AddRoadToSelected(ref scr.selectedObjects, scr.OOCCOCQODO, markerIndex, ref joinRoadsFlag, ref alignMarkersFlag);
									}
								}
							}
						}
						else
						{
							// lockMarkerShortcut is consumed by the first Shift+Z after it was
							// set.
							lockMarkerShortcut = false;
						}
					}
					// A single-marker selection always follows OODOQODCCO, so keyboard stepping
					// moves it as well.
					if (scr.selectedObjects.Count > 0 && scr.selectedObjects[0] != null)
					{
						if (scr.selectedObjects.Count == 1 && scr.selectedObjects[0].markers.Count == 1)
						{
							scr.selectedObjects[0].markers[0] = scr.OODOQODCCO;
						}
						// Entries without a road are skipped. Marker indices outside the road's
						// range are skipped too.
						for (int objectIndex = 0; objectIndex < scr.selectedObjects.Count; objectIndex++)
						{
							if (!(scr.selectedObjects[objectIndex].roadScr != null))
							{
								continue;
							}
							for (int markerSlot = 0; markerSlot < scr.selectedObjects[objectIndex].markers.Count; markerSlot++)
							{
								if (scr.selectedObjects[objectIndex].markers[markerSlot] >= 0 && scr.selectedObjects[objectIndex].markers[markerSlot] < scr.selectedObjects[objectIndex].roadScr.markersExt.Count)
								{
									Vector3 selectedMarkerPos = scr.selectedObjects[objectIndex].roadScr.markersExt[scr.selectedObjects[objectIndex].markers[markerSlot]].position;
									float selectedMarkerSize = Vector3.Distance(camPos, selectedMarkerPos);
									// Same distance curve as other markers, with a larger base.
									// Example: 15 units gives 0.3 + 0.4325 = 0.7325.
									selectedMarkerSize = ((!(selectedMarkerSize > 30f)) ? (0.3f + 0.865f * (selectedMarkerSize / 30f)) : (1f + 1.1f * (selectedMarkerSize / scr.markerDistance)));
									// Markers of locked roads are drawn red; others are green.
									Handles.color = ((!scr.selectedObjects[objectIndex].roadScr.locked) ? new Color(0.25f, 0.78f, 0.26f, 1f) : Color.red);
									Handles.SphereHandleCap(0, selectedMarkerPos, scr.selectedObjects[objectIndex].roadScr.transform.rotation, selectedMarkerSize * scr.markerScale, EventType.Repaint);
								}
							}
						}
					}
					else
					{
						// An empty list, or one whose first entry is null, is cleared.
						scr.selectedObjects.Clear();
					}
					bool shapeNodeUsed = false;
					bool soShapeNodeUsed = false;
					// Road shape nodes of the selected marker are drawn and picked here when shape
					// node handles are on.
					if (!scr.terrainDone && scr.enableShapeNodeHandles && ((scr.OOCCOCQODO != null && scr.OODOQODCCO != -1) || (scr.OOCCOCQODO != null && scr.selectedMarkerNode != -1)))
					{
						if (scr.OOCCOCQODO.markersExt.Count > 0 && !scr.OOCCOCQODO.isSideObject)
						{
							float closestDistance = 10000f;
							int closestNode = -1;
							Vector3 markerPos = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position;
							nodeHandleMouseOver = false;
							Vector3 previousNode = Vector3.zero;
							// Each node gets a sphere and a line to the previous node, and the one
							// closest to the mouse ray within its pick radius is remembered.
							for (int nodeIndex = 0; nodeIndex < scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].roadShapeVecsGlobal.Count; nodeIndex++)
							{
								Vector3 nodePos = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].roadShapeVecsGlobal[nodeIndex];
								float nodeSize = Vector3.Distance(camPos, nodePos);
								float nodeCamDistance = nodeSize;
								nodeSize = ((!(nodeSize > 30f)) ? (0.3f + 0.865f * (nodeSize / 30f)) : (1f + 1.1f * (nodeSize / scr.markerDistance)));
								Vector3 nodeRayPoint = OQDCCQOOOC.OCQOCDDQQD(rayStart, rayEnd, nodePos);
								float nodeRayDistance = Vector3.Distance(nodeRayPoint, nodePos);
								float nodePickRadius = 1f;
								if (nodeCamDistance < 30f)
								{
									// Pick radius is 3 / (30 - distance) inside 30 units and 1
									// beyond.
									nodePickRadius = 1f / (30f - nodeCamDistance) * 2f * 1.5f;
								}
								Handles.color = new Color(0.65f, 0.65f, 0.65f, 0.9f);
								float nodeScale = 0.25f;
								// Selected nodes use a blue sphere at half size. Hovered nodes use
								// a lighter grey, and others a quarter-size grey sphere.
								if (scr.selectedMarkerNode == nodeIndex || EROCOCCQQDODEditor.IsNodeSelected(nodeIndex, scr.selectedMarkerNodes))
								{
									Handles.color = new Color(0.55f, 0.7f, 0.95f, 0.9f);
									nodeScale = 0.5f;
								}
								else if (nodeRayDistance < nodePickRadius)
								{
									Handles.color = new Color(0.75f, 0.75f, 0.75f, 0.9f);
									nodeScale = 0.5f;
								}
								if (nodeIndex > 0)
								{
									Handles.DrawLine(previousNode, nodePos);
								}
								previousNode = nodePos;
								Handles.SphereHandleCap(0, nodePos, scr.OOCCOCQODO.transform.rotation, nodeSize * nodeScale, EventType.Repaint);
								if (nodeRayDistance < closestDistance && nodeRayDistance < nodePickRadius)
								{
									closestDistance = nodeRayDistance;
									closestNode = nodeIndex;
								}
							}
							if (closestNode != -1)
							{
								nodeHandleMouseOver = true;
								// A press picks the node. Without Shift it replaces the node
								// selection; with Shift it adds to it.
								if (current.type == EventType.MouseDown)
								{
									scr.selectedMarkerNode = closestNode;
									if (!current.shift)
									{
										scr.selectedMarkerNodes.Clear();
									}
									if (!EROCOCCQQDODEditor.IsNodeSelected(closestNode, scr.selectedMarkerNodes))
									{
										scr.selectedMarkerNodes.Add(closestNode);
									}
									shapeNodeUsed = true;
								}
							}
							if (scr.selectedMarkerNode != -1)
							{
								// A node index past the shape length ends the method for this
								// event.
								if (scr.selectedMarkerNode >= scr.OOCCOCQODO.roadShape.Count)
								{
									return;
								}
								// The position handle is aligned with the marker direction.
								Vector3 direction = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].direction;
								Vector3 directionEulerAngles = OCCDDDCCDC.GetEulerAngles(direction);
								positionHandleQuat = Quaternion.identity;
								positionHandleQuat.eulerAngles = directionEulerAngles;
								Vector3 nodePosition = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].roadShapeVecsGlobal[scr.selectedMarkerNode];
								int firstNodeControlID = GUIUtility.GetControlID(hashCode, FocusType.Passive);
								bool nodeEventWasUsed = Event.current.type == EventType.Used;
								Vector3 newNodePosition = Handles.PositionHandle(nodePosition, positionHandleQuat);
								int lastNodeControlID = GUIUtility.GetControlID(hashCode, FocusType.Passive);
								bool nodeHandleUsedEvent = !nodeEventWasUsed && Event.current.type == EventType.Used;
								// Using the node handle counts as a drag. A press that missed
								// every node and the handle clears the node selection.
								if ((firstNodeControlID < GUIUtility.hotControl && GUIUtility.hotControl < lastNodeControlID) || nodeHandleUsedEvent)
								{
									wasDraggedFlag = true;
								}
								else if (current.type == EventType.MouseDown && closestNode == -1)
								{
									scr.selectedMarkerNode = -1;
									scr.selectedMarkerNodes.Clear();
								}
								// A vertical handle move changes the node's y offset directly.
								if (newNodePosition != nodePosition)
								{
									Vector2 nodeOffsetVec = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].roadShape[scr.selectedMarkerNode];
									Vector2 previousOffset = nodeOffsetVec;
									if (Mathf.Abs(newNodePosition.y - nodePosition.y) > Mathf.Abs(newNodePosition.x - nodePosition.x) && Mathf.Abs(newNodePosition.y - nodePosition.y) > Mathf.Abs(newNodePosition.z - nodePosition.z))
									{
										nodeOffsetVec.y += newNodePosition.y - nodePosition.y;
									}
									else
									{
										// A horizontal move changes the x offset by the distance
										// moved. Moving toward the marker shrinks the offset's
										// size, and moving away grows it. Example: x at -2 moved
										// 0.5 closer becomes -1.5.
										float moveDistance = Vector3.Distance(newNodePosition, nodePosition);
										float newToMarker = Vector3.Distance(newNodePosition, markerPos);
										float oldToMarker = Vector3.Distance(nodePosition, markerPos);
										if (newToMarker < oldToMarker)
										{
											if (nodeOffsetVec.x < 0f)
											{
												nodeOffsetVec.x += moveDistance;
											}
											else
											{
												nodeOffsetVec.x -= moveDistance;
											}
										}
										else if (nodeOffsetVec.x < 0f)
										{
											nodeOffsetVec.x -= moveDistance;
										}
										else
										{
											nodeOffsetVec.x += moveDistance;
										}
									}
									// The marker is recorded for undo, then both the offset and
									// the cached global position are updated.
									Undo.RecordObject(scr.OOCCOCQODO.markersExt[scr.OODOQODCCO], "Road Shape Change");
									scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].roadShape[scr.selectedMarkerNode] = nodeOffsetVec;
									scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].roadShapeVecsGlobal[scr.selectedMarkerNode] = newNodePosition;
									// offsetDelta is the change applied to the primary node, which
									// the other nodes receive unchanged.
									Vector2 offsetDelta = nodeOffsetVec - previousOffset;
									// Other selected nodes follow. With Shift, nodes further out
									// on the same side follow as well: larger x for a positive
									// offset, smaller x for a negative one.
									if (shiftKey || scr.selectedMarkerNodes.Count > 1)
									{
										for (int shapeIndex = 0; shapeIndex < scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].roadShape.Count; shapeIndex++)
										{
											if (scr.selectedMarkerNode != shapeIndex)
											{
												if (EROCOCCQQDODEditor.IsNodeSelected(shapeIndex, scr.selectedMarkerNodes))
												{
													scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].roadShape[shapeIndex] += offsetDelta;
												}
												else if (shiftKey && previousOffset.x > 0f && scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].roadShape[shapeIndex].x > previousOffset.x)
												{
													scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].roadShape[shapeIndex] += offsetDelta;
												}
												else if (shiftKey && previousOffset.x < 0f && scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].roadShape[shapeIndex].x < previousOffset.x)
												{
													scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].roadShape[shapeIndex] += offsetDelta;
												}
											}
										}
									}
									// Other selected objects receive the same change, and then the
									// road is rebuilt.
									UpdateShapeNodesSelectedObjects(scr, offsetDelta, previousOffset);
									scr.OOCCOCQODO.OOCDQDQQDO();
									wasDraggedFlag = true;
									shapeNodeUsed = true;
								}
							}
						}
					}
					// Side object shape nodes use the same pick and drag logic, on the selected
					// side object's nodeList.
					if (scr.enableSOShapeNodeHandles && ((scr.OOCCOCQODO != null && scr.OODOQODCCO != -1) || (scr.OOCCOCQODO != null && scr.selectedMarkerSONode != -1)) && scr.OOCCOCQODO.markersExt.Count > 0)
					{
						soNodeHandleMouseOver = false;
						// Nothing is drawn unless selectedSO indexes into this marker's soData.
						if (scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData.Count > scr.OOCCOCQODO.selectedSO && scr.OOCCOCQODO.selectedSO >= 0)
						{
							ERSOMarkerExt nodeSOData = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO];
							// Only objectType 1 side objects have editable nodes here.
							if (nodeSOData.sideObject != null && nodeSOData.sideObject.objectType == 1)
							{
								List<Vector3> nodeShapeVecsGlobal = nodeSOData.nodeShapeVecsGlobal;
								float closestSODistance = 10000f;
								int closestSONode = -1;
								Vector3 soMarkerPos = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position;
								Vector3 previousSONode = Vector3.zero;
								for (int soNodeIndex = 0; soNodeIndex < nodeShapeVecsGlobal.Count; soNodeIndex++)
								{
									Vector3 soNodePos = nodeShapeVecsGlobal[soNodeIndex];
									float soNodeSize = Vector3.Distance(camPos, soNodePos);
									float soNodeCamDistance = soNodeSize;
									soNodeSize = ((!(soNodeSize > 30f)) ? (0.3f + 0.865f * (soNodeSize / 30f)) : (1f + 1.1f * (soNodeSize / scr.markerDistance)));
									Vector3 soNodeRayPoint = OQDCCQOOOC.OCQOCDDQQD(rayStart, rayEnd, soNodePos);
									float soNodeRayDistance = Vector3.Distance(soNodeRayPoint, soNodePos);
									float soNodePickRadius = 1f;
									if (soNodeCamDistance < 30f)
									{
										// This radius omits the 1.5 factor used for road nodes.
										// Example: 20 units gives 0.2 instead of 0.3.
										soNodePickRadius = 1f / (30f - soNodeCamDistance) * 2f;
									}
									Handles.color = new Color(0.65f, 0.65f, 0.65f, 0.9f);
									float soNodeScale = 0.25f;
									if (scr.selectedMarkerSONode == soNodeIndex || EROCOCCQQDODEditor.IsNodeSelected(soNodeIndex, scr.selectedMarkerSONodes))
									{
										Handles.color = new Color(0.55f, 0.7f, 0.95f, 0.9f);
										soNodeScale = 0.5f;
									}
									else if (soNodeRayDistance < soNodePickRadius)
									{
										Handles.color = new Color(0.75f, 0.75f, 0.75f, 0.9f);
										soNodeScale = 0.5f;
									}
									if (soNodeIndex > 0)
									{
										Handles.DrawLine(previousSONode, soNodePos);
									}
									previousSONode = soNodePos;
									Handles.SphereHandleCap(0, soNodePos, scr.OOCCOCQODO.transform.rotation, soNodeSize * soNodeScale, EventType.Repaint);
									if (soNodeRayDistance < closestSODistance && soNodeRayDistance < soNodePickRadius)
									{
										closestSODistance = soNodeRayDistance;
										closestSONode = soNodeIndex;
									}
								}
								// A node under the pointer sets soNodeHandleMouseOver, which the
								// marker selection code checks. A press selects the node, and
								// Shift adds it.
								if (closestSONode != -1)
								{
									soNodeHandleMouseOver = true;
									if (current.type == EventType.MouseDown)
									{
										scr.selectedMarkerSONode = closestSONode;
										if (!current.shift)
										{
											scr.selectedMarkerSONodes.Clear();
										}
										if (!EROCOCCQQDODEditor.IsNodeSelected(closestSONode, scr.selectedMarkerSONodes))
										{
											scr.selectedMarkerSONodes.Add(closestSONode);
										}
										soShapeNodeUsed = true;
									}
								}
								// The handle is oriented by the marker direction, like road nodes.
								if (scr.selectedMarkerSONode != -1)
								{
									Vector3 soDirection = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].direction;
									Vector3 soDirectionEulerAngles = OCCDDDCCDC.GetEulerAngles(soDirection);
									positionHandleQuat = Quaternion.identity;
									positionHandleQuat.eulerAngles = soDirectionEulerAngles;
									Vector3 soNodePosition = nodeShapeVecsGlobal[scr.selectedMarkerSONode];
									int firstSOControlID = GUIUtility.GetControlID(hashCode, FocusType.Passive);
									bool soEventWasUsed = Event.current.type == EventType.Used;
									Vector3 newSONodePosition = Handles.PositionHandle(soNodePosition, positionHandleQuat);
									int lastSOControlID = GUIUtility.GetControlID(hashCode, FocusType.Passive);
									bool soHandleUsedEvent = !soEventWasUsed && Event.current.type == EventType.Used;
									// A press that missed keeps selectedMarkerSONodes. Only the
									// primary index is cleared.
									if ((firstSOControlID < GUIUtility.hotControl && GUIUtility.hotControl < lastSOControlID) || soHandleUsedEvent)
									{
										wasDraggedFlag = true;
									}
									else if (current.type == EventType.MouseDown && closestSONode == -1)
									{
										scr.selectedMarkerSONode = -1;
									}
									// The offset changes follow the same vertical and horizontal
									// rules as road nodes.
									if (newSONodePosition != soNodePosition)
									{
										Vector2 nodeOffsetVec2 = nodeSOData.nodeList[scr.selectedMarkerSONode];
										Vector2 previousSOOffset = nodeOffsetVec2;
										if (Mathf.Abs(newSONodePosition.y - soNodePosition.y) > Mathf.Abs(newSONodePosition.x - soNodePosition.x) && Mathf.Abs(newSONodePosition.y - soNodePosition.y) > Mathf.Abs(newSONodePosition.z - soNodePosition.z))
										{
											nodeOffsetVec2.y += newSONodePosition.y - soNodePosition.y;
										}
										else
										{
											float soMoveDistance = Vector3.Distance(newSONodePosition, soNodePosition);
											float soNewToMarker = Vector3.Distance(newSONodePosition, soMarkerPos);
											float soOldToMarker = Vector3.Distance(soNodePosition, soMarkerPos);
											if (soNewToMarker < soOldToMarker)
											{
												if (nodeOffsetVec2.x < 0f)
												{
													nodeOffsetVec2.x += soMoveDistance;
												}
												else
												{
													nodeOffsetVec2.x -= soMoveDistance;
												}
											}
											else if (nodeOffsetVec2.x < 0f)
											{
												nodeOffsetVec2.x -= soMoveDistance;
											}
											else
											{
												nodeOffsetVec2.x += soMoveDistance;
											}
										}
										// The side object offset and global position are written
										// without an undo record.
										nodeSOData.nodeList[scr.selectedMarkerSONode] = nodeOffsetVec2;
										nodeSOData.nodeShapeVecsGlobal[scr.selectedMarkerSONode] = newSONodePosition;
										Vector2 soOffsetDelta = nodeOffsetVec2 - previousSOOffset;
										// The change spreads to selected nodes and, with Shift, to
										// nodes further out on the same side.
										if (shiftKey || scr.selectedMarkerSONodes.Count > 1)
										{
											for (int listIndex = 0; listIndex < nodeSOData.nodeList.Count; listIndex++)
											{
												if (scr.selectedMarkerSONode != listIndex)
												{
													if (EROCOCCQQDODEditor.IsNodeSelected(listIndex, scr.selectedMarkerSONodes))
													{
														nodeSOData.nodeList[listIndex] += soOffsetDelta;
													}
													else if (shiftKey && previousSOOffset.x > 0f && nodeSOData.nodeList[listIndex].x > previousSOOffset.x)
													{
														nodeSOData.nodeList[listIndex] += soOffsetDelta;
													}
													else if (shiftKey && previousSOOffset.x < 0f && nodeSOData.nodeList[listIndex].x < previousSOOffset.x)
													{
														nodeSOData.nodeList[listIndex] += soOffsetDelta;
													}
												}
											}
										}
										// The road and its side objects are rebuilt after the node
										// change.
										UpdateSoShapeNodesSelectedObjects(scr, soOffsetDelta, previousSOOffset);
										scr.OOCCOCQODO.OOCDQDQQDO();
										OQDDDQQCCO.UpdateSideObjectsInScene(scr);
										wasDraggedFlag = true;
										soShapeNodeUsed = true;
									}
								}
							}
						}
					}
					// A plain click that nothing else consumed clears selections. It is skipped
					// for locked prefab selection, new road mode, a connector picked or handled in
					// this event, or a drag.
					if (current.type == EventType.MouseDown && deselectOnClick && !lockPrefabSelection && !scr.newRoadFlag && !connectionPrefabSelected && !prefabHandled)
					{
						// Drags, shape node handle use included, leave the selection as it is.
						if (!wasDraggedFlag)
						{
							// The global selected connector is cleared first; otherwise the scene
							// connector is deselected. A click that selected a prefab keeps it and
							// only resets prefabClicked.
							if (!prefabClicked)
							{
								if (QDDDOODDODQDQDD.selectedConnector != null)
								{
									QDDDOODDODQDQDD.selectedConnector = null;
								}
								else
								{
									scr.OQDOODDQCQScript = null;
									OOCOCODDDC = 0;
								}
							}
							else
							{
								prefabClicked = false;
							}
							// Road, marker and node selections are cleared unless Shift is held, a
							// road marker is within range, or a shape node was used this event.
							if (!current.shift && roadMarkerWithinRange == -1 && !shapeNodeUsed && !soShapeNodeUsed)
							{
								scr.OOCCOCQODO = null;
								scr.OODOQODCCO = (scr.selectedRoadSOMarker = (scr.selectedExitRoad = (soSectionListIndex = -1)));
								scr.selectedMarkerNode = -1;
								scr.selectedMarkerSONode = -1;
								scr.selectedObjects.Clear();
								scr.selectedMarkerSONodes.Clear();
								scr.selectedMarkerNodes.Clear();
							}
							// OCQODCODDO, ODODDDOCOD, OOODDOQQDC and OOCCODCOQD are reset on every
							// plain click that clears selections.
							OCQODCODDO = false;
							ODODDDOCOD = false;
							OOODDOQQDC = -1;
							OOCCODCOQD = -1;
						}
						// wasDraggedFlag is cleared after each handled press.
						wasDraggedFlag = false;
					}
					else if (current.type == EventType.MouseUp)
					{
						// Release frees the prefab selection lock and the clicked flag for the
						// next gesture.
						lockPrefabSelection = false;
						prefabClicked = false;
					}
					else if (!ODQODCQODO)
					{
						// With no drag running, prefabClicked is also cleared on other events.
						prefabClicked = false;
					}
					if (scr.OOCCOCQODO != null && debugHandles)
					{
						ODDDCQDCOD.DrawHandles(scr.OOCCOCQODO, scr);
					}
					// Every stored terrain hit is drawn as a unit-size sphere.
					for (int hitIndex = 0; hitIndex < scr.terrainHits.Count; hitIndex++)
					{
						Handles.color = new Color(0.55f, 0.7f, 0.85f, 0.9f);
						Handles.SphereHandleCap(0, scr.terrainHits[hitIndex], Quaternion.identity, 1f, EventType.Repaint);
					}
					// The network object is pinned at the origin with rotation ODQCCQCOCD and
					// scale OOQOOQQCDO. Any move, rotation or scale of it is undone on the next
					// event.
					if (scr.transform.position != Vector3.zero)
					{
						scr.transform.position = Vector3.zero;
					}
					// Rotation and scale are only reassigned when they differ from the stored
					// values.
					if (scr.transform.eulerAngles != ODQCCQCOCD)
					{
						scr.transform.eulerAngles = ODQCCQCOCD;
					}
					if (scr.transform.localScale != OOQOOQQCDO)
					{
						scr.transform.localScale = OOQOOQQCDO;
					}
					// A side object road shows its spline as a dark polyline. Other roads show
					// their lane polylines when lane display and AI traffic are on.
					if (scr.OOCCOCQODO != null)
					{
						if (scr.OOCCOCQODO.isSideObject)
						{
							Handles.color = new Color(0.19f, 0.23f, 0.3f, 1f);
							// Consecutive spline points are joined, so a single point draws
							// nothing.
							for (int splineIndex = 0; splineIndex < scr.OOCCOCQODO.splinePoints.Count - 1; splineIndex++)
							{
								Handles.DrawLine(scr.OOCCOCQODO.splinePoints[splineIndex], scr.OOCCOCQODO.splinePoints[splineIndex + 1]);
							}
						}
						else if (scr.displayLaneData && scr.aiTraffic)
						{
							if (scr.OOCCOCQODO.laneData.Count > 0)
							{
								// Right-direction lanes use the right lane colour; every other
								// direction uses the left lane colour.
								for (int laneIndex = 0; laneIndex < scr.OOCCOCQODO.laneData.Count; laneIndex++)
								{
									// Each lane's points are drawn as connected segments.
									if (scr.OOCCOCQODO.laneData[laneIndex].direction == ERLaneDirection.Right)
									{
										Handles.color = scr.rightLaneHandleColour;
									}
									else
									{
										Handles.color = scr.leftLaneHandleColour;
									}
									Vector3[] points = scr.OOCCOCQODO.laneData[laneIndex].points;
									for (int pointIndex = 0; pointIndex < points.Length - 1; pointIndex++)
									{
										Handles.DrawLine(points[pointIndex], points[pointIndex + 1]);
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
