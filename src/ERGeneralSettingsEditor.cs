/*
 * Draws a settings inspector for a road network object and writes every edit straight into the
 * passed ERModularBase. It also provides helpers for placing the scene camera, backing up terrains
 * and drawing sidewalk handles in the scene view. OOQDODQQQO runs on each GUI pass; its sections
 * are foldouts that close one another, and most controls compare the old and new value so
 * rebuilds, refreshes and repaints run only on change. Static fields keep UI state between passes
 * and are shared with OnSceneGUI, which draws only while roadShapeEditActive is set.
 * BackUpTerrains stores each terrain under the GUID of its terrain data, the same folder the
 * restore button reads back.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
	/// <summary>
	/// Holds only static members, so the state below lasts for the editor session and is shared by
	/// every inspected road network object. The MonoBehaviour base is what lets the unqualified
	/// FindObjectsOfType calls below resolve.
	/// </summary>
	public class ERGeneralSettingsEditor : MonoBehaviour
	{
		/// <summary>
		/// Name typed into the New Prefab Name field. While it is empty, the type popup and both
		/// create buttons stay disabled.
		/// </summary>
		public static string OOQODODODC = "";
		/// <summary>
		/// Index into OCQDOOODDC chosen in the Prefab Type popup. 0 clones the crossing template
		/// and 1 clones the roundabout template.
		/// </summary>
		public static int OOCDOQCQCD = 0;
		public static string[] OCQDOOODDC = new string[]{ "Crossing", "Roundabout" };
		/// <summary>
		/// Index into roadShapeModeStrings. OnSceneGUI adds sidewalk handles only when it is 1, and
		/// selecting no road type resets it to 0.
		/// </summary>
		public static int roadShapeModeInt = 0;
		public static string[] roadTypeStrings = new string[]{ "Motorway", "Primary Road", "Secondary Road", "Tertiary Road", "Dirt Track" };
		public static string[] roadShapeModeStrings = new string[]{ "Road Shape", "Sidewalks", "Lane Info" };
		/// <summary>
		/// Index into OCODQODCOO.dynamicPrefabNames for the Create Copy of popup. The chosen name is
		/// appended to the dynamic prefabs template path.
		/// </summary>
		public static int OOODDOOCOQ = 0;
		public static string[] OODOQDOQQD = new string[]{ "p1", "p2" };
		/// <summary>
		/// Both styles are built lazily on the first GUI pass, because turning a style name into a
		/// GUIStyle needs the active GUI skin.
		/// </summary>
		private static GUIStyle buttonStyle = null;
		private static GUIStyle pressedButtonStyle = null;
		private static bool autoUpdateRoadShape = false;
		/// <summary>
		/// While this is false, OnSceneGUI draws nothing. Choosing no road type clears it.
		/// </summary>
		private static bool roadShapeEditActive = false;
		
		/// <summary>
		/// Draws the whole panel for one GUI pass. scr is the road network object whose fields
		/// every control reads and writes. eScr supplies the section headers, the foldouts, the
		/// side object controls and the serialized object they edit.
		/// </summary>
		public static void OOQDODQQQO (ERModularBase scr, OCODQODCOO eScr)
		{
			if (ERGeneralSettingsEditor.buttonStyle == null) {
				// The string converts implicitly to the skin's Button style. The pressed copy
				// shows the active background in its normal state, so a button drawn with it looks
				// held down.
				ERGeneralSettingsEditor.buttonStyle = "Button";
				ERGeneralSettingsEditor.pressedButtonStyle = new GUIStyle (ERGeneralSettingsEditor.buttonStyle);
				ERGeneralSettingsEditor.pressedButtonStyle.normal.background = ERGeneralSettingsEditor.pressedButtonStyle.active.background;
			}
			EditorGUILayout.Space ();
			eScr.TopBanner (" General Settings", "http://docs.example/EasyRoads3D/v3/html/general_settings.html", scr.menuTexs [4]);
			GUILayout.Space (20.0f);
			// Every section follows the same pattern. The foldout returns its new open state, and
			// an open section forces all the others closed, so at most one section is expanded
			// after a pass.
			scr.sceneSettingsFoldOut = eScr.DrawFoldout (scr.sceneSettingsFoldOut, " Scene Settings", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#sceneSettings");
			if (scr.sceneSettingsFoldOut) {
				scr.sceneRoadsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.sidewalksFoldOut = false;
				scr.terrainManagementFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.lodGroupsFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
				ERSceneViewTools.OCDOODDCQO (scr);
				GUILayout.Space (10.0f);
				scr.minIndent = EditorGUILayout.FloatField ("Min Indent: ", scr.minIndent);
				// Min Indent never ends below the terrain minimum. With terrainMinIndent at 1.5
				// and 1.0 typed in, the field snaps back to 1.5 on the same pass.
				if (scr.terrainMinIndent > scr.minIndent)
					scr.minIndent = scr.terrainMinIndent;
				scr.minSurrounding = EditorGUILayout.FloatField ("Min Surrounding: ", scr.minSurrounding);
				EditorGUILayout.Space ();
				// Flipping this toggle rebuilds the side objects of every child road that is not
				// itself a side object. Switching off calls ERSideObjectBuilder.ODQCQODOOQ on each road at
				// once. Switching on only queues the roads in RoadObjectsSoUpdates, which is
				// cleared first so no earlier entries are handled, and then runs
				// UpdateSideObjectsInScene if anything was queued.
				bool bool_temp = scr.buildSOinEditMode;
				scr.buildSOinEditMode = EditorGUILayout.ToggleLeft (" Build Side Objects in Edit Mode", scr.buildSOinEditMode);
				if (bool_temp != scr.buildSOinEditMode) {
					ERModularRoad[] roadscripts = ((Component)scr).gameObject.GetComponentsInChildren<ERModularRoad> ();
					scr.RoadObjectsSoUpdates.Clear ();
					foreach (ERModularRoad modularroad in roadscripts) {
						if (!modularroad.isSideObject) {
							if (!scr.buildSOinEditMode) {
								ERSideObjectBuilder.ODQCQODOOQ (scr, modularroad);
							} else {
								scr.RoadObjectsSoUpdates.Add (modularroad);
							}
						}
					}
					if (scr.RoadObjectsSoUpdates.Count > 0) {
						EREditorUtility.UpdateSideObjectsInScene (scr);
					}
				}
				if (!scr.buildSOinEditMode)
					GUI.enabled = false;
				if (!scr.buildSOinEditMode)
					GUI.enabled = true;
				// The previous value is kept so that ODQQQDDCDO runs only on the pass where the
				// user actually flips the toggle.
				bool_temp = scr.useLightProbes;
				scr.useLightProbes = EditorGUILayout.ToggleLeft (" Use Light Probes", scr.useLightProbes);
				if (bool_temp != scr.useLightProbes) {
					scr.ODQQQDDCDO ();
				}
				scr.enableBackWithoutRestore = EditorGUILayout.ToggleLeft (" Enable Back to Edit Mode without Terrain Restore", scr.enableBackWithoutRestore);
				EditorGUILayout.Space ();
				GUILayout.Label ("Scene View Settings", EditorStyles.boldLabel);
				// Turning on any of the three highlight options clears hideSurfaceHandles. Turning
				// one off leaves that flag as it was.
				bool_temp = scr.highlightRoad;
				scr.highlightRoad = EditorGUILayout.ToggleLeft (" Highlight Selected Road", scr.highlightRoad);
				if (bool_temp != scr.highlightRoad && scr.highlightRoad)
					scr.hideSurfaceHandles = false;
				bool_temp = scr.highlightIndents;
				scr.highlightIndents = EditorGUILayout.ToggleLeft (" Highlight Indents", scr.highlightIndents);
				if (bool_temp != scr.highlightIndents && scr.highlightIndents)
					scr.hideSurfaceHandles = false;
				bool_temp = scr.highlightSurroundings;
				scr.highlightSurroundings = EditorGUILayout.ToggleLeft (" Highlight Surroundings", scr.highlightSurroundings);
				if (bool_temp != scr.highlightSurroundings && scr.highlightSurroundings)
					scr.hideSurfaceHandles = false;
				bool_temp = scr.hideSurfaces;
				scr.hideSurfaces = EditorGUILayout.ToggleLeft (" Hide White Surfaces", scr.hideSurfaces);
				if (bool_temp != scr.hideSurfaces) {
					scr.OODQQQODDD ();
				}
				// The options from here on affect only scene view drawing, so a change just
				// repaints the last active scene view and rebuilds nothing.
				bool_temp = scr.enableSOHandles;
				scr.enableSOHandles = EditorGUILayout.ToggleLeft (" Enable Side Object Handles", scr.enableSOHandles);
				if (bool_temp != scr.enableSOHandles)
					SceneView.lastActiveSceneView.Repaint ();
				bool_temp = scr.displayCriticalPoints;
				scr.displayCriticalPoints = EditorGUILayout.ToggleLeft (" Display Critical Areas", scr.displayCriticalPoints);
				if (bool_temp != scr.displayCriticalPoints)
					SceneView.lastActiveSceneView.Repaint ();
				bool_temp = scr.onlyShowSelectedRoad;
				scr.onlyShowSelectedRoad = EditorGUILayout.ToggleLeft (" Only Display Markers Selected Road", scr.onlyShowSelectedRoad);
				if (bool_temp != scr.onlyShowSelectedRoad)
					SceneView.lastActiveSceneView.Repaint ();
				// The marker size stays between 0.5 and 5. A repaint is requested only when the
				// value differs from the one read before the slider.
				float float_temp = scr.markerScale;
				scr.markerScale = EditorGUILayout.Slider ("Marker Handle Size: ", scr.markerScale, 0.5f, 5.0f);
				if (scr.markerScale < 0.5)
					scr.markerScale = 0.5f;
				if (scr.markerScale != float_temp)
					SceneView.lastActiveSceneView.Repaint ();
				float_temp = scr.markerDistance;
				// The slider bounds come from minMarkerDistance and maxMarkerDistance on the
				// network object, so the range can differ between scenes.
				scr.markerDistance = EditorGUILayout.Slider ("Marker Display Distance: ", scr.markerDistance, scr.minMarkerDistance, scr.maxMarkerDistance);
				if (scr.markerDistance != float_temp)
					SceneView.lastActiveSceneView.Repaint ();
				bool_temp = scr.hideLockedObjects;
				scr.hideLockedObjects = EditorGUILayout.ToggleLeft (" Exclude Locked Objects", scr.hideLockedObjects);
				if (bool_temp != scr.hideLockedObjects) {
					// A change of the lock filter rebuilds the shared OCODQODCOO.roadScripts list
					// from all child roads with the new hideLockedObjects value before repainting.
					// Scene drawing that reads that list then sees the new set.
					OCODQODCOO.roadScripts = EREditorUtility.GetActiveRoads (((Component)scr).gameObject.GetComponentsInChildren<ERModularRoad> (), scr.hideLockedObjects, null, false);
					SceneView.lastActiveSceneView.Repaint ();
				}
				EditorGUILayout.Space ();
				GameObject meshCandidate = scr.meshSurface;
				// A newly chosen Mesh Terrain has its MeshCollider cached in meshTerrainCollider.
				// An object without a MeshCollider is still accepted, but an error is logged.
				scr.meshSurface = EditorGUILayout.ObjectField ("Mesh Terrain", scr.meshSurface, typeof(GameObject), true) as GameObject;
				if (meshCandidate != scr.meshSurface) {
					if (scr.meshSurface != null) {
						scr.meshTerrainCollider = scr.meshSurface.GetComponent<MeshCollider> ();
						if (scr.meshTerrainCollider == null) {
							Debug.LogError ("No Mesh Collider component found!");
						}
					}
				}
				GUILayout.Space (30.0f);
				// The grid settings hold one global grid on scr plus a list of local grids.
				// selectedLocalGrid is a zero-based index into localGrids.
				scr.gridGUIActive = EditorGUILayout.Foldout (scr.gridGUIActive, "Grid Control");
				if (scr.gridGUIActive) {
					GUILayout.Label (" Global Grid", EditorStyles.boldLabel);
					bool_temp = scr.globalGridActive;
					scr.globalGridActive = EditorGUILayout.Toggle ("    Active", scr.globalGridActive);
					if (bool_temp != scr.globalGridActive) {
						SceneView.lastActiveSceneView.Repaint ();
					}
					float gridRot = 0;
					scr.globalGridSize = EditorGUILayout.FloatField ("    Grid Cell Size: ", scr.globalGridSize);
					gridRot = scr.globalGridRotation;
					scr.globalGridRotation = EditorGUILayout.FloatField ("    Grid Rotation: ", scr.globalGridRotation);
					// Only a new global rotation makes ERGridUtility.OCOQQDQQOQ recompute from scr.
					// Size and colour edits trigger nothing beyond a repaint for colour.
					if (gridRot != scr.globalGridRotation) {
						ERGridUtility.OCOQQDQQOQ (scr);
					}
					Color gridColor = scr.globalGridColor;
					scr.globalGridColor = EditorGUILayout.ColorField ("    Grid Color: ", scr.globalGridColor);
					if (gridColor != scr.globalGridColor)
						SceneView.lastActiveSceneView.Repaint ();
					EditorGUILayout.Space ();
					GUILayout.Label (" Local Grids", EditorStyles.boldLabel);
					GUI.SetNextControlName ("SelectedGrid");
					int gridIndexSelection = scr.selectedLocalGrid;
					// Picking another grid copies that grid's own active flag into
					// scr.localGridActive, so the network-level flag follows the selected grid.
					scr.selectedLocalGrid = EditorGUILayout.Popup ("    Selected Grid", scr.selectedLocalGrid, ERLocalGrid.GridNames (scr));
					if (gridIndexSelection != scr.selectedLocalGrid) {
						scr.localGridActive = scr.localGrids [scr.selectedLocalGrid].gridActive;
					}
					if (scr.localGrids.Count > 0) {
						// An index past the end of the list is reset to 0 and the method returns
						// at once. The rest of the panel is skipped for this pass and drawn again
						// on the next one.
						if (scr.selectedLocalGrid >= scr.localGrids.Count) {
							scr.selectedLocalGrid = 0;
							return;
						}
						ERLocalGrid localGrid = scr.localGrids [scr.selectedLocalGrid];
						if (localGrid == null) {
							scr.localGrids.Clear ();
							return;
						}
						bool localGridActive = localGrid.gridActive;
						localGrid.gridActive = EditorGUILayout.Toggle ("    Active", localGrid.gridActive);
						if (localGridActive != localGrid.gridActive) {
							scr.localGridActive = localGrid.gridActive;
							SceneView.lastActiveSceneView.Repaint ();
						}
						localGrid.name = EditorGUILayout.TextField ("    Name", localGrid.name);
						float gridSize = localGrid.gridSize;
						localGrid.gridSize = EditorGUILayout.FloatField ("    Grid Cell Size: ", localGrid.gridSize);
						// A change of cell size, and below of rotation, zeroes the grid's offsets
						// and recomputes the local grid coordinates. It then snaps the grid's
						// stored point OCCDCOODQD and passes both the point and its snapped
						// position to SetOffsets.
						if (gridSize != localGrid.gridSize) {
							localGrid.xOffset = 0;
							localGrid.yOffset = 0;
							ERGridUtility.SetLocalGridCoords (scr);
							Vector3 snapPos = ERGridUtility.SnapToLocalGrid (scr, localGrid.OCCDCOODQD);
							localGrid.SetOffsets (scr, localGrid.OCCDCOODQD, snapPos);
						}
						gridRot = localGrid.gridRotation;
						localGrid.gridRotation = EditorGUILayout.FloatField ("    Grid Rotation: ", localGrid.gridRotation);
						if (gridRot != localGrid.gridRotation) {
							localGrid.xOffset = 0;
							localGrid.yOffset = 0;
							ERGridUtility.SetLocalGridCoords (scr);
							Vector3 snapPos = ERGridUtility.SnapToLocalGrid (scr, localGrid.OCCDCOODQD);
							localGrid.SetOffsets (scr, localGrid.OCCDCOODQD, snapPos);
						}
						gridColor = localGrid.gridColor;
						localGrid.gridColor = EditorGUILayout.ColorField ("    Grid Color: ", localGrid.gridColor);
						if (gridColor != localGrid.gridColor)
							SceneView.lastActiveSceneView.Repaint ();
						EditorGUILayout.Space ();
						// The origin and rotation buttons need a source. OQODDCQDQQ supplies its
						// marker at index OCQQOOQCDQ; otherwise ODCDOCDCCOScript's transform is
						// used. With neither set, both buttons are disabled until GUI.enabled is
						// restored after them.
						if (scr.OQODDCQDQQ == null && scr.ODCDOCDCCOScript == null)
							GUI.enabled = false;
						if (GUILayout.Button ("Set Local Grid Origin")) {
							Vector3 gridOriginPos = Vector3.zero;
							if (scr.OQODDCQDQQ != null) {
								gridOriginPos = scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].position;
							} else {
								gridOriginPos = scr.ODCDOCDCCOScript.transform.position;
							}
							localGrid.xOffset = 0;
							localGrid.yOffset = 0;
							// The origin is snapped to the local grid after the offsets are
							// cleared, and SetOffsets receives both the raw position and the
							// snapped one.
							Vector3 snapPos = ERGridUtility.SnapToLocalGrid (scr, gridOriginPos);
							localGrid.SetOffsets (scr, gridOriginPos, snapPos);
						}
						if (GUILayout.Button ("Set Local Grid Rotation")) {
							Vector3 markerVec3 = Vector3.zero;
							if (scr.OQODDCQDQQ != null) {
								markerVec3 = scr.OQODDCQDQQ.markersExt [scr.OCQQOOQCDQ].direction;
							} else {
								markerVec3 = scr.ODCDOCDCCOScript.transform.forward;
							}
							markerVec3.y = 0;
							// The rotation is the yaw between the flattened vector and world
							// forward. Vector3.Angle gives only 0 to 180, so when
							// ERNetworkTools.ODOCDOODOQ returns -1 the angle is mirrored to 360 minus
							// itself.
							float markerRot = Vector3.Angle (markerVec3.normalized, Vector3.forward);
							if (ERNetworkTools.ODOCDOODOQ (Vector3.forward, markerVec3.normalized, Vector3.up) == -1)
								markerRot = 360 - markerRot;
							
							// Angles strictly between 90 and 270 are turned by 180, so a direction
							// and its reverse give the same grid rotation. For example, 135
							// becomes -45 and 200 becomes 20, while 90 and 270 stay as they are.
							if ((markerRot > 90 && markerRot <= 180) || (markerRot > 180 && markerRot < 270))
								markerRot -= 180;
							localGrid.gridRotation = markerRot;
							localGrid.xOffset = 0;
							localGrid.yOffset = 0;
							ERGridUtility.SetLocalGridCoords (scr);
							Vector3 snapPos = ERGridUtility.SnapToLocalGrid (scr, localGrid.OCCDCOODQD);
							localGrid.SetOffsets (scr, localGrid.OCCDCOODQD, snapPos);
						}
						GUI.enabled = true;
						
						EditorGUILayout.Space ();
						// Deleting always falls back to the first grid. If the list becomes empty,
						// the per-grid controls are skipped because of the Count check above.
						if (GUILayout.Button ("Delete Selected Local Grid")) {
							scr.localGrids.RemoveAt (scr.selectedLocalGrid);
							scr.selectedLocalGrid = 0;
						}
					}
					if (GUILayout.Button ("Add Local Grid")) {
						// New grids are appended and selected. Unlike road types, this index is
						// zero-based, hence Count - 1.
						scr.localGrids.Add (ERLocalGrid.CreateInstance (scr));
						scr.selectedLocalGrid = scr.localGrids.Count - 1;
					}
				}
				GUILayout.Space (30.0f);
				if (GUILayout.Button ("Refresh Road Network")) {
					EREditorUtility.ODOOCOCOCD (scr);
				}
				EditorGUILayout.Space ();
			}
			// This section calls ERSceneViewTools.OCDQODCCDD, whereas every other section calls
			// OCDOODDCQO.
			scr.sceneRoadsFoldOut = eScr.DrawFoldout (scr.sceneRoadsFoldOut, " Road Types", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#roadtypes");
			if (scr.sceneRoadsFoldOut) {
				scr.sceneSettingsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.sidewalksFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
				scr.terrainManagementFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.lodGroupsFoldOut = false;
				ERSceneViewTools.OCDQODCCDD (scr);
			}
			// Road types are addressed through selectedRoadType, which is 1-based with 0 meaning
			// none. The list entry is therefore always at selectedRoadType - 1.
			if (scr.sceneRoadsFoldOut) {
				GUILayout.Space (10.0f);
				if (GUILayout.Button ("Add New Road Type")) {
					// A new road type gets Count + 1 as its constructor argument and becomes the
					// selection. It takes the material picked in the Road Material popup and a
					// flat two-point cross section at plus and minus half its width, with UVs 0
					// and 1 in both UV sets; a width of 6 gives points (-3, 0) and (3, 0). The
					// scene-wide perimeter values are copied in, then its side object data is
					// built from scr.QOQDQOOQDDQOOQ.
					scr.roadTypes.Add (new ERRoadTypes (scr.roadTypes.Count + 1));
					scr.selectedRoadType = scr.roadTypes.Count;
					scr.roadTypes [scr.selectedRoadType - 1].roadMaterial = Resources.Load ("Materials/roads/" + scr.roadMaterials [scr.selectedMaterial]) as Material;
					scr.roadTypes [scr.selectedRoadType - 1].roadShape.Clear ();
					scr.roadTypes [scr.selectedRoadType - 1].roadShape.Add (new Vector2 (-scr.roadTypes [scr.selectedRoadType - 1].roadWidth * 0.5f, 0));
					scr.roadTypes [scr.selectedRoadType - 1].roadShape.Add (new Vector2 (scr.roadTypes [scr.selectedRoadType - 1].roadWidth * 0.5f, 0));
					scr.roadTypes [scr.selectedRoadType - 1].roadShapeUVs.Clear ();
					scr.roadTypes [scr.selectedRoadType - 1].roadShapeUVs.Add (0);
					scr.roadTypes [scr.selectedRoadType - 1].roadShapeUVs.Add (1);
					scr.roadTypes [scr.selectedRoadType - 1].roadShapeUVs2.Clear ();
					scr.roadTypes [scr.selectedRoadType - 1].roadShapeUVs2.Add (0);
					scr.roadTypes [scr.selectedRoadType - 1].roadShapeUVs2.Add (1);
					scr.roadTypes [scr.selectedRoadType - 1].vegetationStudioGrassPerimeter = scr.vegetationStudioGrassPerimeter;
					scr.roadTypes [scr.selectedRoadType - 1].vegetationStudioPlantPerimeter = scr.vegetationStudioPlantPerimeter;
					scr.roadTypes [scr.selectedRoadType - 1].vegetationStudioTreePerimeter = scr.vegetationStudioTreePerimeter;
					scr.roadTypes [scr.selectedRoadType - 1].vegetationStudioObjectPerimeter = scr.vegetationStudioObjectPerimeter;
					scr.roadTypes [scr.selectedRoadType - 1].vegetationStudioLargeObjectPerimeter = scr.vegetationStudioLargeObjectPerimeter;
					ERSideObjectBuilder.OQCOQCCCCQ (scr.QOQDQOOQDDQOOQ, ref scr.roadTypes [scr.roadTypes.Count - 1].soDataExt);
				}
				// Add Project Road Types is clickable only when updateRoadPresetsAlert is set. Add
				// and Manage always open a fresh importer window, while Import and Export reuse
				// the open ERSideObjectImporter.instance if there is one. Each sets manageType and
				// a log prefab path before showing the window; Import passes an empty path.
				if (!scr.updateRoadPresetsAlert)
					GUI.enabled = false;
				if (GUILayout.Button ("Add Project Road Types")) {
					ERSideObjectImporter import = (ERSideObjectImporter)ScriptableObject.CreateInstance (typeof(ERSideObjectImporter));
					import.manageType = 0;
					import.SetRoadTypes (scr, "Assets/EasyRoads3D/Resources/ERSideObjectsLog.prefab");
					import.ShowUtility ();
				}
				GUI.enabled = true;
				if (GUILayout.Button ("Manage Project Road Types")) {
					ERSideObjectImporter import = (ERSideObjectImporter)ScriptableObject.CreateInstance (typeof(ERSideObjectImporter));
					import.manageType = 1;
					import.SetRoadTypes (scr, "Assets/EasyRoads3D/Resources/ERSideObjectsLog.prefab");
					import.ShowUtility ();
				}
				if (GUILayout.Button ("Import Road Types")) {
					ERSideObjectImporter import = ERSideObjectImporter.instance;
					if (ERSideObjectImporter.instance == null) {
						import = (ERSideObjectImporter)ScriptableObject.CreateInstance (typeof(ERSideObjectImporter));
					}
					import.manageType = 0;
					import.SetRoadTypes (scr, "");
					import.ShowUtility ();
				}
				if (GUILayout.Button ("Export Road Types")) {
					ERSideObjectImporter import = ERSideObjectImporter.instance;
					if (ERSideObjectImporter.instance == null) {
						import = (ERSideObjectImporter)ScriptableObject.CreateInstance (typeof(ERSideObjectImporter));
					}
					import.manageType = 2;
					import.SetRoadTypes (scr, "Assets/EasyRoads3D/Resources/ERSideObjectsLog.prefab");
					import.ShowUtility ();
				}
				EditorGUILayout.Space ();
				int roadTypeSelected = scr.selectedRoadType;
				// When nothing is selected, intRoadtype stays 0. The fields below then still bind
				// to the first road type but are drawn disabled.
				scr.selectedRoadType = EditorGUILayout.Popup ("Road Types", scr.selectedRoadType, ERRoadTypes.RoadNames (scr.roadTypes));
				int intRoadtype = 0;
				if (scr.selectedRoadType > 0) {
					intRoadtype = scr.selectedRoadType - 1;
					if (roadTypeSelected != scr.selectedRoadType) {
						// On switching to a road type, a zero subSegments count is derived from
						// the shape: five shape points give four sub segments, and an empty shape
						// falls back to 1. The type's side object data is then rebuilt against the
						// current side object list.
						if (scr.roadTypes [intRoadtype].roadShape.Count > 0 && scr.roadTypes [intRoadtype].subSegments == 0)
							scr.roadTypes [intRoadtype].subSegments = scr.roadTypes [intRoadtype].roadShape.Count - 1;
						if (scr.roadTypes [intRoadtype].subSegments == 0)
							scr.roadTypes [intRoadtype].subSegments = 1;
						ERSideObjectBuilder.OQCOQCCCCQ (scr.QOQDQOOQDDQOOQ, ref scr.roadTypes [intRoadtype].soDataExt);
					}
				} else if (roadTypeSelected != scr.selectedRoadType) {
					// Switching to no selection leaves shape editing. OnSceneGUI stops drawing the
					// preview and handles, and the mode is reset to Road Shape.
					ERSceneViewTools.OCQCOOQCQD (scr);
					roadShapeEditActive = false;
					ERGeneralSettingsEditor.roadShapeModeInt = 0;
				}
				EditorGUILayout.Space ();
				if (scr.selectedRoadType == 0)
					GUI.enabled = false;
				// GUI.changed is saved and cleared so that the check at the end of this section
				// sees only edits to the selected road type. It is restored afterwards so that
				// change tracking outside this section is not lost.
				bool GUIBool = GUI.changed;
				GUI.changed = false;
				// With no road types left (the last one deleted) there is nothing to bind the fields to.
				if (scr.roadTypes.Count > 0) {
					scr.roadTypes [intRoadtype].roadTypeName = EditorGUILayout.TextField ("Road Name", scr.roadTypes [intRoadtype].roadTypeName);
					GUILayout.Space (15.0f);
					scr.roadTypes [intRoadtype].faceDistance = EditorGUILayout.FloatField ("Resolution", scr.roadTypes [intRoadtype].faceDistance);
					// A resolution of zero or less is replaced with 2 on the same pass.
					if (scr.roadTypes [intRoadtype].faceDistance <= 0)
						scr.roadTypes [intRoadtype].faceDistance = 2.0f;
					//randomMinYPosition
					float randomMinY = scr.roadTypes [intRoadtype].randomMinYPosition;
					float randomMaxY = scr.roadTypes [intRoadtype].randomMaxYPosition;
					// The min-max sliders work on local copies and write back only when either end
					// moved. The ranges are -1 to 1 for bump height, 1 to 100 for bump distance, -10
					// to 10 for tilt angle and 0 to 100 for tilt distance.
					EREditorUtility.ERMinMaxSlider ("Bumpiness Y Offset", OCODQODCOO.currentViewWidth, ref randomMinY, ref randomMaxY, -1.0f, 1.0f);
					if (randomMinY != scr.roadTypes [intRoadtype].randomMinYPosition || scr.roadTypes [intRoadtype].randomMaxYPosition != randomMaxY) {
						scr.roadTypes [intRoadtype].randomMinYPosition = randomMinY;
						scr.roadTypes [intRoadtype].randomMaxYPosition = randomMaxY;
					}
					//minRandomYPositionDistance
					randomMinY = scr.roadTypes [intRoadtype].minRandomYPositionDistance;
					randomMaxY = scr.roadTypes [intRoadtype].maxRandomYPositionDistance;
					EREditorUtility.ERMinMaxSlider ("Bumpiness Distance", OCODQODCOO.currentViewWidth, ref randomMinY, ref randomMaxY, 1.0f, 100.0f);
					if (randomMinY != scr.roadTypes [intRoadtype].minRandomYPositionDistance || scr.roadTypes [intRoadtype].maxRandomYPositionDistance != randomMaxY) {
						scr.roadTypes [intRoadtype].minRandomYPositionDistance = randomMinY;
						scr.roadTypes [intRoadtype].maxRandomYPositionDistance = randomMaxY;
					}
					randomMinY = scr.roadTypes [intRoadtype].randomMinRotation;
					randomMaxY = scr.roadTypes [intRoadtype].randomMaxRotation;
					EREditorUtility.ERMinMaxSlider ("Random Tilting Angle", OCODQODCOO.currentViewWidth, ref randomMinY, ref randomMaxY, -10.0f, 10.0f);
					if (randomMinY != scr.roadTypes [intRoadtype].randomMinRotation || scr.roadTypes [intRoadtype].randomMaxRotation != randomMaxY) {
						scr.roadTypes [intRoadtype].randomMinRotation = randomMinY;
						scr.roadTypes [intRoadtype].randomMaxRotation = randomMaxY;
					}
					randomMinY = scr.roadTypes [intRoadtype].minRandomRotationDistance;
					randomMaxY = scr.roadTypes [intRoadtype].maxRandomRotationDistance;
					EREditorUtility.ERMinMaxSlider ("Tilting Distance", OCODQODCOO.currentViewWidth, ref randomMinY, ref randomMaxY, 0.0f, 100.0f);
					if (randomMinY != scr.roadTypes [intRoadtype].minRandomRotationDistance || scr.roadTypes [intRoadtype].maxRandomRotationDistance != randomMaxY) {
						scr.roadTypes [intRoadtype].minRandomRotationDistance = randomMinY;
						scr.roadTypes [intRoadtype].maxRandomRotationDistance = randomMaxY;
					}
					scr.roadTypes [intRoadtype].angleTreshold = EditorGUILayout.FloatField ("Angle Threshold", scr.roadTypes [intRoadtype].angleTreshold);
					scr.roadTypes [intRoadtype].layer = EditorGUILayout.IntField ("Layer", scr.roadTypes [intRoadtype].layer);
					scr.roadTypes [intRoadtype].castShadow = EditorGUILayout.Toggle ("Cast Shadows", scr.roadTypes [intRoadtype].castShadow);
					// Width and sub segments are read-only for side object road types, and sub
					// segments alone for custom roads. GUI.enabled is restored only when a road type
					// is selected, so the disabled state for no selection carries on.
					scr.roadTypes [intRoadtype].isSideObject = EditorGUILayout.Toggle ("Side Object", scr.roadTypes [intRoadtype].isSideObject);
					if (scr.roadTypes [intRoadtype].isSideObject)
						GUI.enabled = false;
					float float_temp = scr.roadTypes [intRoadtype].roadWidth;
					scr.roadTypes [intRoadtype].roadWidth = EditorGUILayout.FloatField ("Road Width", scr.roadTypes [intRoadtype].roadWidth);
					// A width of zero or less becomes 6. Any width change regenerates the cross
					// section through ERRoadTools.GetRoadShape with the current sub segment count,
					// which replaces roadShape and both UV lists.
					if (scr.roadTypes [intRoadtype].roadWidth <= 0)
						scr.roadTypes [intRoadtype].roadWidth = 6.0f;
					if (float_temp != scr.roadTypes [intRoadtype].roadWidth) {
						ERRoadTools.GetRoadShape (scr.roadTypes [intRoadtype].roadWidth, scr.roadTypes [intRoadtype].subSegments, ref scr.roadTypes [intRoadtype].roadShape, ref scr.roadTypes [intRoadtype].roadShapeUVs, ref scr.roadTypes [intRoadtype].roadShapeUVs2, 1.0f);
					}
					if (scr.roadTypes [intRoadtype].isCustomRoad)
						GUI.enabled = false;
					int int_temp = scr.roadTypes [intRoadtype].subSegments;
					scr.roadTypes [intRoadtype].subSegments = EditorGUILayout.IntField ("Sub Segments", scr.roadTypes [intRoadtype].subSegments);
					if (int_temp != scr.roadTypes [intRoadtype].subSegments) {
						// Sub segment counts below 1 are rejected by restoring the previous value. A
						// valid change regenerates the cross section in the same way as a width
						// change.
						if (scr.roadTypes [intRoadtype].subSegments < 1) {
							scr.roadTypes [intRoadtype].subSegments = int_temp;
						} else {
							ERRoadTools.GetRoadShape (scr.roadTypes [intRoadtype].roadWidth, scr.roadTypes [intRoadtype].subSegments, ref scr.roadTypes [intRoadtype].roadShape, ref scr.roadTypes [intRoadtype].roadShapeUVs, ref scr.roadTypes [intRoadtype].roadShapeUVs2, 1.0f);
						}
					}
					if (scr.selectedRoadType != 0)
						GUI.enabled = true;
					scr.roadTypes [intRoadtype].uvTiling = EditorGUILayout.FloatField ("UV Tiling", scr.roadTypes [intRoadtype].uvTiling);
					scr.roadTypes [intRoadtype].uv4Type = EditorGUILayout.Popup ("Additional UV data", scr.roadTypes [intRoadtype].uv4Type, eScr.uv4Strings);
					// The tile distance field appears only for additional UV data option 1.
					if (scr.roadTypes [intRoadtype].uv4Type == 1) {
						float_temp = scr.roadTypes [intRoadtype].detailDistance;
						scr.roadTypes [intRoadtype].detailDistance = EditorGUILayout.FloatField ("   Tile Distance: ", scr.roadTypes [intRoadtype].detailDistance);
					}
				
					// Picking a name loads that material from Resources under Materials/roads, and the
					// object field right after it can replace the material with any other. The popup
					// index itself is stored on scr, not per road type. Connection materials work the
					// same way from Materials/crossings.
					int materialTemp = scr.selectedMaterial;
					scr.selectedMaterial = EditorGUILayout.Popup ("Road Material", scr.selectedMaterial, scr.roadMaterials);
					if (materialTemp != scr.selectedMaterial) {
						scr.roadTypes [intRoadtype].roadMaterial = Resources.Load ("Materials/roads/" + scr.roadMaterials [scr.selectedMaterial]) as Material;
					}
					scr.roadTypes [intRoadtype].roadMaterial = (Material)EditorGUILayout.ObjectField (" ", scr.roadTypes [intRoadtype].roadMaterial, typeof(Material), true);
				
					materialTemp = scr.selectedConnectionMaterial;
					scr.selectedConnectionMaterial = EditorGUILayout.Popup ("Connection Material", scr.selectedConnectionMaterial, scr.connectionMaterials);
					if (materialTemp != scr.selectedConnectionMaterial) {
						scr.roadTypes [intRoadtype].connectionMaterial = Resources.Load ("Materials/crossings/" + scr.connectionMaterials [scr.selectedConnectionMaterial]) as Material;
					}
					scr.roadTypes [intRoadtype].connectionMaterial = (Material)EditorGUILayout.ObjectField (" ", scr.roadTypes [intRoadtype].connectionMaterial, typeof(Material), true);
					scr.roadTypes [intRoadtype].terrainDeformation = EditorGUILayout.Toggle ("Terrain Deformation", scr.roadTypes [intRoadtype].terrainDeformation);
				
					EditorGUILayout.Space ();
					GUILayout.Label ("Terrain Splatmap Settings", EditorStyles.boldLabel);
					scr.roadTypes [intRoadtype].splatMapActive = EditorGUILayout.Toggle ("Activate", scr.roadTypes [intRoadtype].splatMapActive);
					// With splatmap painting off, the texture, expand, smooth and opacity fields are
					// disabled until the re-enable below. Expand and smooth are clamped to 0 to 3 and
					// opacity to 0 to 1; for example, an expand of 5 is stored as 3.
					if (!scr.roadTypes [intRoadtype].splatMapActive)
						GUI.enabled = false;
				
				
					scr.roadTypes [intRoadtype].splatIndex = EditorGUILayout.Popup ("Splatmap Texture", scr.roadTypes [intRoadtype].splatIndex, scr.terrainSplatTextures);
					scr.roadTypes [intRoadtype].expandLevel = EditorGUILayout.IntField ("Expand", scr.roadTypes [intRoadtype].expandLevel);
				
					if (scr.roadTypes [intRoadtype].expandLevel > 3)
						scr.roadTypes [intRoadtype].expandLevel = 3;
					else if (scr.roadTypes [intRoadtype].expandLevel < 0)
						scr.roadTypes [intRoadtype].expandLevel = 0;
				
					scr.roadTypes [intRoadtype].smoothLevel = EditorGUILayout.IntField ("Smooth Level", scr.roadTypes [intRoadtype].smoothLevel);
					if (scr.roadTypes [intRoadtype].smoothLevel > 3)
						scr.roadTypes [intRoadtype].smoothLevel = 3;
					else if (scr.roadTypes [intRoadtype].smoothLevel < 0)
						scr.roadTypes [intRoadtype].smoothLevel = 0;
				
					scr.roadTypes [intRoadtype].splatOpacity = EditorGUILayout.FloatField ("Opacity", scr.roadTypes [intRoadtype].splatOpacity);
					if (scr.roadTypes [intRoadtype].splatOpacity > 1.0f)
						scr.roadTypes [intRoadtype].splatOpacity = 1.0f;
					else if (scr.roadTypes [intRoadtype].splatOpacity < 0)
						scr.roadTypes [intRoadtype].splatOpacity = 0;
				
					EditorGUILayout.Space ();
					if (scr.selectedRoadType != 0)
						GUI.enabled = true;
				
					// The per-type perimeter fields appear only when both scr.vegetationStudio and
					// scr.vegetationStudioActive are set. New road types copy their starting values
					// from the scene-wide fields.
					if (scr.vegetationStudio && scr.vegetationStudioActive) {
						GUILayout.Label (" Vegetation Studio", EditorStyles.boldLabel);
						scr.roadTypes [intRoadtype].vegetationStudioGrassPerimeter = EditorGUILayout.FloatField (" Grass Perimeter: ", scr.roadTypes [intRoadtype].vegetationStudioGrassPerimeter);
						scr.roadTypes [intRoadtype].vegetationStudioPlantPerimeter = EditorGUILayout.FloatField (" Plant Perimeter: ", scr.roadTypes [intRoadtype].vegetationStudioPlantPerimeter);
						scr.roadTypes [intRoadtype].vegetationStudioTreePerimeter = EditorGUILayout.FloatField (" Tree Perimeter: ", scr.roadTypes [intRoadtype].vegetationStudioTreePerimeter);
						scr.roadTypes [intRoadtype].vegetationStudioObjectPerimeter = EditorGUILayout.FloatField (" Object Perimeter: ", scr.roadTypes [intRoadtype].vegetationStudioObjectPerimeter);
						scr.roadTypes [intRoadtype].vegetationStudioLargeObjectPerimeter = EditorGUILayout.FloatField (" Large Object Perimeter: ", scr.roadTypes [intRoadtype].vegetationStudioLargeObjectPerimeter);
						EditorGUILayout.Space ();
					}
				
				
					GUILayout.Label ("Active Side Objects", EditorStyles.boldLabel);
					// Lists each side object slot of the road type with an active toggle. Inactive
					// entries show a plain label, and active ones show a foldout. Opening the foldout,
					// a change from false to true, first synchronises the entry through
					// ERSideObjectUtility.SynchSoData. An open, active entry is edited through eScr's
					// serialized wrapper: it is bound, updated, drawn, and then applied only if it
					// still has a target. A null slot logs a message naming the road type instead of
					// drawing.
					if (scr.QOQDQOOQDDQOOQ.Count == 0) {
						GUILayout.Label ("No Side Objects available");
					} else if (scr.selectedRoadType == 0) {
						GUILayout.Label ("No road type selected");
					} else {
						bool reportErrorFlag = false;
						bool switchFold;
						for (int i = 0; i < scr.roadTypes [intRoadtype].soDataExt.Count; i++) {
							if (scr.roadTypes [intRoadtype].soDataExt [i] != null) {
								EditorGUILayout.BeginHorizontal ();
								if (scr.roadTypes [intRoadtype].soDataExt [i].active) {
									scr.roadTypes [intRoadtype].soDataExt [i].active = EditorGUILayout.Toggle (scr.roadTypes [intRoadtype].soDataExt [i].active, GUILayout.Width (15.0f));
									string activeToggle = "";
									GUILayout.Label (activeToggle, GUILayout.Width (15.0f));
									switchFold = scr.roadTypes [intRoadtype].soDataExt [i].toggleActive;
									scr.roadTypes [intRoadtype].soDataExt [i].toggleActive = EditorGUILayout.Foldout (scr.roadTypes [intRoadtype].soDataExt [i].toggleActive, scr.roadTypes [intRoadtype].soDataExt [i].sideObject.name);
									if (switchFold != scr.roadTypes [intRoadtype].soDataExt [i].toggleActive && scr.roadTypes [intRoadtype].soDataExt [i].toggleActive) {
										ERSideObjectUtility.SynchSoData (scr.roadTypes [intRoadtype].soDataExt [i], false);
									}
								} else {
									scr.roadTypes [intRoadtype].soDataExt [i].active = EditorGUILayout.Toggle (scr.roadTypes [intRoadtype].soDataExt [i].active, GUILayout.Width (15.0f));
									GUILayout.Label ("  " + scr.roadTypes [intRoadtype].soDataExt [i].sideObject.name);
								}
							
								EditorGUILayout.EndHorizontal ();
								if (scr.roadTypes [intRoadtype].soDataExt [i].active) {
									if (scr.roadTypes [intRoadtype].soDataExt [i].toggleActive) {
										bool refresh = false;
										eScr.SetSerializedRoadSO (i, false, scr.roadTypes [intRoadtype].soDataExt [i]);
										eScr.m_serSORoad.Update ();
									
										eScr.DisplayRoadSoControls (scr.roadTypes [intRoadtype].soDataExt [i], null, i, ref refresh, false);
										if (eScr.m_serSORoad.targetObject != null)
											eScr.m_serSORoad.ApplyModifiedProperties ();
									}
								}
							} else {
								if (!reportErrorFlag)
									Debug.Log ("Missing side object for road type " + scr.roadTypes [intRoadtype].roadTypeName + ", please report this");
								reportErrorFlag = true;
							}
						}
					}
				}
				GUI.enabled = true;
				
				EditorGUILayout.Space ();
				EditorGUILayout.Space ();
				// The update and delete buttons need a selected road type.
				if (scr.roadTypes.Count < 1 || scr.selectedRoadType == 0)
					GUI.enabled = false;
				if (GUILayout.Button ("Update Scene Instances")) {
					// Pushes the selected road type to every crossing, roundabout and matching
					// road in the open scene, with progress shown at 0, 25, 50 and 75 percent.
					// Each object is updated in its own try block, so a failure is logged by
					// object name and the rest continue. Roads match when their roadType equals
					// the type's id. A road whose start or end prefab script is present but is not
					// an IConnector is left unchanged. Side objects are refreshed last, before the
					// bar is cleared.
					double selectedID = scr.roadTypes [intRoadtype].id;
					List<ERModularRoad> terminatorRoads = new List<ERModularRoad> ();
					EditorUtility.DisplayProgressBar ("Update Scene Instances", "Refreshing crossings", 0.0f);
					ERCrossings[] crossingArray = FindObjectsOfType (typeof(ERCrossings)) as ERCrossings[];
					foreach (ERCrossings crossing in crossingArray) {
						try {
							crossing.UpdateToRoadType (scr.roadTypes [intRoadtype], ref terminatorRoads);
						} catch {
							Debug.LogError ("EasyRoads3Dv3 ERROR: Updating crossing " + crossing.gameObject.name + " Failed");
						}
					}
					EditorUtility.DisplayProgressBar ("Update Scene Instances", "Refreshing roundabouts", 0.25f);
					ERRoundabouts[] rtArray = FindObjectsOfType (typeof(ERRoundabouts)) as ERRoundabouts[];
					foreach (ERRoundabouts rt in rtArray) {
						try {
							rt.UpdateToRoadType (scr.roadTypes [intRoadtype]);
						} catch {
							Debug.LogError ("EasyRoads3Dv3 ERROR: Updating roundabout " + rt.gameObject.name + " Failed");
						}
					}
					EditorUtility.DisplayProgressBar ("Update Scene Instances", "Refreshing roads", 0.5f);
					ERModularRoad[] roadScripts = FindObjectsOfType (typeof(ERModularRoad)) as ERModularRoad[];
					foreach (ERModularRoad c in roadScripts) {
						if (c.roadType == selectedID) {
							bool updateRoad = true;
							if (c.startPrefabScript != null) {
								if (!c.startPrefabScript.isIConnector)
									updateRoad = false;
							}
							if (c.endPrefabScript != null) {
								if (!c.endPrefabScript.isIConnector)
									updateRoad = false;
							}
							if (updateRoad) {
								try {
									ERRoadTypes.ODOQOQODDQ (scr.roadTypes [intRoadtype], c);
								} catch {
									Debug.LogError ("EasyRoads3Dv3 ERROR: Updating road " + c.gameObject.name + " Failed");
								}
							}
						}
					}
					
					EditorUtility.DisplayProgressBar ("Update Scene Instances", "Updating side objects", 0.75f);
					EREditorUtility.UpdateSideObjectsInScene (scr);
					
					EditorUtility.ClearProgressBar ();
				}
				EditorGUILayout.Space ();
				if (GUILayout.Button ("Delete Selected Road Type")) {
					// Removes the 1-based selection from the list and clears both the current and
					// the new road type selection.
					scr.roadTypes.RemoveAt (scr.selectedRoadType - 1);
					scr.selectedRoadType = 0;
					scr.selectedNewRoadType = 0;
				}
				GUI.enabled = true;
				// Any edit in this section updates the road type's timestamp. When
				// autoUpdateRoadShape is set, the shape is also rebuilt through
				// ERRoadTools.OCQOCCDOQO.
				if (GUI.changed && scr.selectedRoadType != 0) {
					scr.roadTypes [intRoadtype].UpdateTimestamp ();
					if (ERGeneralSettingsEditor.autoUpdateRoadShape) {
						ERRoadTools.OCQOCCDOQO (scr.roadTypes [intRoadtype]);
					}
				}
				GUI.changed = GUIBool;
				GUILayout.Space (25.0f);
			}
			scr.scenePrefabsFoldOut = eScr.DrawFoldout (scr.scenePrefabsFoldOut, " Crossing / Connection Prefabs", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#sceneprefabs");
			if (scr.scenePrefabsFoldOut) {
				scr.sceneSettingsFoldOut = false;
				scr.sceneRoadsFoldOut = false;
				scr.sidewalksFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
				scr.terrainManagementFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.lodGroupsFoldOut = false;
				ERSceneViewTools.OCDOODDCQO (scr);
			}
			// Every create path stores the new clone in OCODQODCOO.OQDOCODQOC and sets showRoadSettings
			// and showMarkerSettings. The custom prefab button below clears all three again. GUI.enabled
			// is restored before the custom part, so that part stays usable with an empty name.
			if (scr.scenePrefabsFoldOut) {
				GUILayout.Space (10.0f);
				GUILayout.Label ("Dynamic Connection Prefabs", EditorStyles.boldLabel);
				ERGeneralSettingsEditor.OOQODODODC = EditorGUILayout.TextField ("New Prefab Name", ERGeneralSettingsEditor.OOQODODODC);
				if (ERGeneralSettingsEditor.OOQODODODC == "")
					GUI.enabled = false;
				GUILayout.Space (10.0f);
				EditorGUILayout.BeginHorizontal ();
				ERGeneralSettingsEditor.OOCDOQCQCD = EditorGUILayout.Popup ("Prefab Type", ERGeneralSettingsEditor.OOCDOQCQCD, ERGeneralSettingsEditor.OCQDOOODDC);
				if (ERGeneralSettingsEditor.OOQODODODC == "")
					GUI.enabled = false;
				if (GUILayout.Button ("Create")) {
					GameObject newClone;
					// Type 0 clones the standard X crossing template and type 1 the standard
					// roundabout template, both under the typed name.
					if (ERGeneralSettingsEditor.OOCDOQCQCD == 0) {
						newClone = ERConnectionsEditor.CreatePrefab (ERGeneralSettingsEditor.OOQODODODC, "standard prefabs/X crossing", null);
						OCODQODCOO.OQDOCODQOC = newClone;
						OCODQODCOO.showRoadSettings = true;
						OCODQODCOO.showMarkerSettings = true;
					} else if (ERGeneralSettingsEditor.OOCDOQCQCD == 1) {
						newClone = ERConnectionsEditor.CreatePrefab (ERGeneralSettingsEditor.OOQODODODC, "standard prefabs/roundabout", null);
						OCODQODCOO.OQDOCODQOC = newClone;
						OCODQODCOO.showRoadSettings = true;
						OCODQODCOO.showMarkerSettings = true;
					}
				}
				EditorGUILayout.EndHorizontal ();
				GUILayout.Space (5.0f);
				EditorGUILayout.BeginHorizontal ();
				ERGeneralSettingsEditor.OOODDOOCOQ = EditorGUILayout.Popup ("Create Copy of", ERGeneralSettingsEditor.OOODDOOCOQ, OCODQODCOO.dynamicPrefabNames);
				if (GUILayout.Button ("Create New Prefab")) {
					// Copies the dynamic prefab chosen in the popup under the typed name.
					GameObject newClone = ERConnectionsEditor.CreatePrefab (ERGeneralSettingsEditor.OOQODODODC, "dynamic prefabs/" + OCODQODCOO.dynamicPrefabNames [ERGeneralSettingsEditor.OOODDOOCOQ], null);
					OCODQODCOO.OQDOCODQOC = newClone;
					OCODQODCOO.showRoadSettings = true;
					OCODQODCOO.showMarkerSettings = true;
				}
				EditorGUILayout.EndHorizontal ();
				
				GUILayout.Space (10.0f);
				GUI.enabled = true;
				GUILayout.Label ("Custom Connection Prefabs", EditorStyles.boldLabel);
				if (GUILayout.Button ("Custom Prefab Editor Window")) {
					OCODQODCOO.OQDOCODQOC = null;
					OCODQODCOO.showRoadSettings = false;
					OCODQODCOO.showMarkerSettings = false;
					ERCustomPrefabWindow myWindow = null;
					// The editor window is reused if one exists. A new window gets a 500 by 400
					// size and a title, while an existing one keeps its position and size. It is
					// shown before OODODODDCQ(0, null, scr) is called on it.
					if (ERCustomPrefabWindow.instance == null) {
						myWindow = (ERCustomPrefabWindow)ScriptableObject.CreateInstance (typeof(ERCustomPrefabWindow));
						myWindow.position = new Rect (myWindow.position.x, myWindow.position.y, 500, 400);
						myWindow.titleContent = new GUIContent ("EasyRoads3D");
					} else {
						myWindow = ERCustomPrefabWindow.instance;
					}
					myWindow.Show ();
					myWindow.OODODODDCQ (0, null, scr);
				}
				
				GUILayout.Space (25.0f);
			}
			scr.defaultMaterialsFoldOut = eScr.DrawFoldout (scr.defaultMaterialsFoldOut, " Materials & Textures", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#materials");
			if (scr.defaultMaterialsFoldOut) {
				scr.sceneSettingsFoldOut = false;
				scr.sceneRoadsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.sidewalksFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.terrainManagementFoldOut = false;
				scr.lodGroupsFoldOut = false;
				ERSceneViewTools.OCDOODDCQO (scr);
				
				GUILayout.Space (10.0f);
				scr.roadMaterial = (Material)EditorGUILayout.ObjectField ("Road", scr.roadMaterial, typeof(Material), true);
				scr.crossingMaterial = (Material)EditorGUILayout.ObjectField ("Crossing", scr.crossingMaterial, typeof(Material), true);
				scr.roundAboutMaterial = (Material)EditorGUILayout.ObjectField ("Roundabout", scr.roundAboutMaterial, typeof(Material), true);
				scr.roundAboutConnectionMaterial = (Material)EditorGUILayout.ObjectField ("Roundabout Connection", scr.roundAboutConnectionMaterial, typeof(Material), true);
				scr.roundAboutRoadMaterial = (Material)EditorGUILayout.ObjectField ("Connected Road", scr.roundAboutRoadMaterial, typeof(Material), true);
				scr.sidewalkMaterial = (Material)EditorGUILayout.ObjectField ("Sidewalk", scr.sidewalkMaterial, typeof(Material), true);
				
				GUILayout.Space (20.0f);
				// Picking a road material loads it from Resources, takes its main texture as
				// selectedRoadTexture and looks that texture up in the textureData of the
				// ERSideObjectsLog prefab. A match copies its width and four offsets and remembers
				// its index. With no match, roadTextureInfoIndex stays -1, the width resets to 6
				// and all offsets to 0, so Save Changes will append a new entry.
				int materialTemp = scr.selectedRoadMaterial;
				scr.selectedRoadMaterial = EditorGUILayout.Popup ("Road Material", scr.selectedRoadMaterial, scr.roadMaterials);
				Material roadMaterial = null;
				if (materialTemp != scr.selectedRoadMaterial) {
					roadMaterial = Resources.Load ("Materials/roads/" + scr.roadMaterials [scr.selectedRoadMaterial]) as Material;
					if (roadMaterial != null) {
						if (roadMaterial.mainTexture != null) {
							scr.selectedRoadTexture = roadMaterial.mainTexture as Texture2D;
						}
					}
					GameObject objLog = Resources.Load ("ERSideObjectsLog") as GameObject;
					ERSideObjectLog sidLog = objLog.GetComponent<ERSideObjectLog> ();
					scr.roadTextureInfoIndex = -1;
					List<float> infoList = new List<float> ();
					for (int i = 0; i < sidLog.textureData.Count; i++) {
						if (sidLog.textureData [i].texture == roadMaterial.mainTexture) {
							scr.roadTextureInfoIndex = i;
							scr.selectedRoadWidth = sidLog.textureData [i].roadWidth;
							scr.selectedRoadLeftOffset = sidLog.textureData [i].leftOffset;
							scr.selectedRoadRightOffset = sidLog.textureData [i].rightOffset;
							scr.selectedRoadLeftInnerOffset = sidLog.textureData [i].leftInnerOffset;
							scr.selectedRoadRightInnerOffset = sidLog.textureData [i].rightInnerOffset;
							break;
						}
					}
					if (scr.roadTextureInfoIndex == -1) {
						scr.selectedRoadWidth = 6;
						scr.selectedRoadLeftOffset = 0;
						scr.selectedRoadRightOffset = 0;
						scr.selectedRoadLeftInnerOffset = 0;
						scr.selectedRoadRightInnerOffset = 0;
					}
				}
				scr.selectedRoadWidth = EditorGUILayout.FloatField ("  Default Road Width", scr.selectedRoadWidth);
				scr.selectedRoadLeftInnerOffset = EditorGUILayout.FloatField ("  Left Inner Offset", scr.selectedRoadLeftInnerOffset);
				scr.selectedRoadLeftOffset = EditorGUILayout.FloatField ("  Left Offset", scr.selectedRoadLeftOffset);
				scr.selectedRoadRightOffset = EditorGUILayout.FloatField ("  Right Offset", scr.selectedRoadRightOffset);
				scr.selectedRoadRightInnerOffset = EditorGUILayout.FloatField ("  Right Inner Offset", scr.selectedRoadRightInnerOffset);
				
				// The offsets are passed in the order left inner, left, then 1 minus right inner
				// and 1 minus right, so the right values are measured from the far end. If the
				// fourth value does not stay below the third, it is pulled to 0.05 under it. For
				// example, right inner 0.1 and right 0.05 give 0.9 and 0.95, and 0.95 becomes
				// 0.85.
				if (GUILayout.Button ("Texture Info")) {
					if (roadMaterial == null) {
						roadMaterial = Resources.Load ("Materials/roads/" + scr.roadMaterials [scr.selectedRoadMaterial]) as Material;
					}
					GameObject objLog = Resources.Load ("ERSideObjectsLog") as GameObject;
					ERSideObjectLog sidLog = objLog.GetComponent<ERSideObjectLog> ();
					List<float> infoList = new List<float> ();
					infoList.Add (scr.selectedRoadLeftInnerOffset);
					infoList.Add (scr.selectedRoadLeftOffset);
					infoList.Add (1.0f - scr.selectedRoadRightInnerOffset);
					infoList.Add (1.0f - scr.selectedRoadRightOffset);
					if (infoList.Count == 0) {
						infoList.Add (0);
						infoList.Add (0.1f);
						infoList.Add (1);
						infoList.Add (0.9f);
					}
					if (infoList [3] >= infoList [2])
						infoList [3] = infoList [2] - 0.05f;
					SidewalkUVEditor texConfigWindow = null;
					// The texture editor window is reused if it is open and is resized to 500 by
					// 400 either way. It then receives the log index, the offset list and the
					// material's main texture, after which textureInfoFlag and baseScript are set
					// on its OQCQQCODOD.
					if (SidewalkUVEditor.instance == null) {
						texConfigWindow = (SidewalkUVEditor)ScriptableObject.CreateInstance (typeof(SidewalkUVEditor));
					} else {
						texConfigWindow = SidewalkUVEditor.instance;
					}
					texConfigWindow.position = new Rect (texConfigWindow.position.x, texConfigWindow.position.y, 500, 400);
					texConfigWindow.titleContent = new GUIContent ("Texture Editor");
					texConfigWindow.Show ();
					texConfigWindow.OODODODDCQ (scr.roadTextureInfoIndex, null, infoList, roadMaterial.mainTexture, null, null, null, null, null, null, null, null, null);
					texConfigWindow.OQCQQCODOD.textureInfoFlag = true;
					texConfigWindow.OQCQQCODOD.baseScript = scr;
				}
				GUILayout.Space (5.0f);
				// Writes the five fields back into the matched log entry. Without a match it
				// appends a new ERTexture for selectedRoadTexture and points roadTextureInfoIndex
				// at it, so the next save updates that entry instead of appending again. The log
				// is refreshed afterwards.
				if (GUILayout.Button ("Save Changes")) {
					GameObject objLog = Resources.Load ("ERSideObjectsLog") as GameObject;
					ERSideObjectLog sidLog = objLog.GetComponent<ERSideObjectLog> ();
					if (scr.roadTextureInfoIndex != -1) {
						sidLog.textureData [scr.roadTextureInfoIndex].roadWidth = scr.selectedRoadWidth;
						sidLog.textureData [scr.roadTextureInfoIndex].leftOffset = scr.selectedRoadLeftOffset;
						sidLog.textureData [scr.roadTextureInfoIndex].rightOffset = scr.selectedRoadRightOffset;
						sidLog.textureData [scr.roadTextureInfoIndex].leftInnerOffset = scr.selectedRoadLeftInnerOffset;
						sidLog.textureData [scr.roadTextureInfoIndex].rightInnerOffset = scr.selectedRoadRightInnerOffset;
					} else {
						sidLog.textureData.Add (new ERTexture (scr.selectedRoadTexture, scr.selectedRoadWidth, scr.selectedRoadLeftOffset, scr.selectedRoadRightOffset, scr.selectedRoadLeftInnerOffset, scr.selectedRoadRightInnerOffset));
						scr.roadTextureInfoIndex = sidLog.textureData.Count - 1;
					}
					EREditorUtility.RefreshSideObjectsLog ();
				}
				GUILayout.Space (5.0f);
				// The texture utility window is reused if it is open and receives the current
				// width, left and right offsets and source texture before it is shown. The inner
				// offsets are not passed.
				if (GUILayout.Button ("Texture Utility")) {
					ERTextureUtility texUtilityWindow = null;
					if (ERTextureUtility.instance == null) {
						texUtilityWindow = (ERTextureUtility)ScriptableObject.CreateInstance (typeof(ERTextureUtility));
					} else {
						texUtilityWindow = ERTextureUtility.instance;
					}
					texUtilityWindow.roadWidth = scr.selectedRoadWidth;
					texUtilityWindow.leftIndent = scr.selectedRoadLeftOffset;
					texUtilityWindow.rightIndent = scr.selectedRoadRightOffset;
					texUtilityWindow.sourceTex = scr.selectedRoadTexture;
					texUtilityWindow.ShowUtility ();
				}
				scr.targetMaterial = (Material)EditorGUILayout.ObjectField ("Target Material", scr.targetMaterial, typeof(Material), true);
				scr.sourceTerrain = (Terrain)EditorGUILayout.ObjectField ("Source Terrain", scr.sourceTerrain, typeof(Terrain), true);
				// Building needs a target material, and without a source terrain it falls back to
				// Terrain.activeTerrain. Only the first four splat layers are copied, into _Splat0
				// to 3 and _Normal0 to 3 along with their metallic and smoothness values. The
				// scale is terrain size over tile size per axis, so a terrain 1000 wide with a
				// tile of 15 repeats the layer about 66.7 times across the material.
				if (GUILayout.Button ("Build Material")) {
					if (scr.targetMaterial == null) {
						Debug.Log ("EasyRoads3Dv3: This procedure requires a Target Material");
					} else if (scr.sourceTerrain == null) {
						scr.sourceTerrain = Terrain.activeTerrain;
					}
					if (scr.sourceTerrain == null) {
						Debug.Log ("EasyRoads3Dv3: This procedure requires either a Source Terrain or an active Terrain in the scene");
					} else if (scr.targetMaterial != null) {
						TerrainData terrainData = scr.sourceTerrain.terrainData;
						float xDistance = terrainData.size.x;
						float zDistance = terrainData.size.z;
						for (int i = 0; i < terrainData.splatPrototypes.Length; i++) {
							if (i < 4) {
								scr.targetMaterial.SetTexture ("_Splat" + i, terrainData.splatPrototypes [i].texture);
								scr.targetMaterial.SetTexture ("_Normal" + i, terrainData.splatPrototypes [i].normalMap);
								scr.targetMaterial.SetFloat ("_Metallic" + i, terrainData.splatPrototypes [i].metallic);
								scr.targetMaterial.SetFloat ("_Smoothness" + i, terrainData.splatPrototypes [i].smoothness);
								scr.targetMaterial.SetFloat ("_Smoothness" + i, terrainData.splatPrototypes [i].smoothness);
								scr.targetMaterial.SetTextureScale ("_Splat" + i, new Vector2 (xDistance / terrainData.splatPrototypes [i].tileSize.x, zDistance / terrainData.splatPrototypes [i].tileSize.y));
								scr.targetMaterial.SetTextureScale ("_Normal" + i, new Vector2 (xDistance / terrainData.splatPrototypes [i].tileSize.x, zDistance / terrainData.splatPrototypes [i].tileSize.y));
							}
						}
						Debug.Log ("EasyRoads3Dv3: Material created");
					}
				}
				GUILayout.Space (25.0f);
			}
			scr.lodGroupsFoldOut = eScr.DrawFoldout (scr.lodGroupsFoldOut, " LOD Groups", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#lodgroups");
			if (scr.lodGroupsFoldOut) {
				scr.sceneSettingsFoldOut = false;
				scr.sceneRoadsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.sidewalksFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.terrainManagementFoldOut = false;
				scr.importRoadDataFoldOut = false;
				ERSceneViewTools.OCDOODDCQO (scr);
				GUILayout.Space (10.0f);
				GUILayout.Space (10.0f);
				scr.lodGroups = EditorGUILayout.Toggle ("Active", scr.lodGroups);
				if (!scr.lodGroups)
					GUI.enabled = false;
				EditorGUILayout.Space ();
				int currentLod = scr.LODLevels;
				// LOD levels are clamped to 0 to 5, and UpdateLODLevels runs only on change. The
				// resolution list is then forced to the length of LODLevelValues, padding with 0
				// or trimming from the end; four values and two resolutions gain two zeros.
				scr.LODLevels = EditorGUILayout.IntField ("LOD Levels", scr.LODLevels);
				if (scr.LODLevels < 0)
					scr.LODLevels = 0;
				if (scr.LODLevels > 5)
					scr.LODLevels = 5;
				if (currentLod != scr.LODLevels)
					scr.UpdateLODLevels (scr.LODLevels);
				if (scr.LODLevelValues.Count != scr.LODLevelResolution.Count) {
					if (scr.LODLevelValues.Count > scr.LODLevelResolution.Count) {
						for (int i = scr.LODLevelResolution.Count; i < scr.LODLevelValues.Count; i++) {
							scr.LODLevelResolution.Add (0);
						}
					} else {
						for (int i = scr.LODLevelResolution.Count - 1; i >= scr.LODLevelValues.Count; i--) {
							scr.LODLevelResolution.RemoveAt (i);
						}
					}
				}
				EditorGUILayout.Space ();
				float min = 0;
				float max = 0;
				float minRes = 0;
				float maxRes = 0;
				// Each level's sliders are bounded by its neighbours, so bounds and resolutions
				// stay in descending order. The first level ranges up to 1, the last down to 0,
				// and the rest lie between the next and the previous level. With values 0.6, 0.3
				// and 0.1, level 2 can move between 0.1 and 0.6 and level 3 between 0 and 0.3.
				for (int i = 0; i < scr.LODLevels; i++) {
					if (i == 0) {
						min = 0;
						max = 1.0f;
						minRes = scr.LODLevels > 1 ? scr.LODLevelResolution [1] : 0.0f;
						maxRes = 1.0f;
					} else if (i == scr.LODLevels - 1) {
						min = 0.0f;
						max = scr.LODLevelValues [scr.LODLevels - 2];
						minRes = 0.0f;
						maxRes = scr.LODLevelResolution [scr.LODLevels - 2];
					} else {
						min = scr.LODLevelValues [i + 1];
						max = scr.LODLevelValues [i - 1];
						minRes = scr.LODLevelResolution [i + 1];
						maxRes = scr.LODLevelResolution [i - 1];
					}
					scr.LODLevelValues [i] = EditorGUILayout.Slider ("Level " + (i + 1) + " Bounds", scr.LODLevelValues [i], min, max);
					scr.LODLevelResolution [i] = EditorGUILayout.Slider ("Level " + (i + 1) + " Resolution", scr.LODLevelResolution [i], minRes, maxRes);
					GUILayout.Space (10.0f);
				}
				EditorGUILayout.Space ();
				if (GUILayout.Button ("Reset LOD Levels")) {
					scr.OOCDOOCOOQ ();
				}
				GUI.enabled = true;
				GUILayout.Space (25.0f);
			}
			scr.terrainManagementFoldOut = eScr.DrawFoldout (scr.terrainManagementFoldOut, " Terrain Management", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#terrain");
			if (scr.terrainManagementFoldOut) {
				scr.sceneSettingsFoldOut = false;
				scr.sceneRoadsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.sidewalksFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.lodGroupsFoldOut = false;
				ERSceneViewTools.OCDOODDCQO (scr);
				GUILayout.Space (10.0f);
				if (GUILayout.Button ("Backup Terrains")) {
					ERGeneralSettingsEditor.BackUpTerrains (null);
				}
				EditorGUILayout.Space ();
				// Restore runs only after confirmation and reads each scene terrain from the
				// backup path plus the GUID of its terrain data asset, the same folder
				// BackUpTerrains writes. Heightmap, vegetation, detail and splatmaps are restored
				// in separate try blocks, so one failed part is logged and the others are still
				// tried.
				if (GUILayout.Button ("Restore Terrains")) {
					string outPath = ERFileHandling.GetBackupFolder ();
					if (EditorUtility.DisplayDialog ("EasyRoads3D", "This will restore the terrains(s) from the backup data.\n\nClick Confirm if the backup data is accurate and if you would like to continue.", "Confirm", "Cancel")) {
						ERTerrain[] terrainList = FindObjectsOfType (typeof(ERTerrain)) as ERTerrain[];
						int terrainCount = 0;
						foreach (ERTerrain terrainData in terrainList) {
							// Progress counts three steps per terrain. For the splatmap step of
							// the second of two terrains, the bar shows (1 × 3 + 2) / 6, about
							// 0.83.
							EditorUtility.DisplayProgressBar ("Restore Terrain Object(s)", "Restoring Terrain Heightmap " + (terrainCount + 1) + " of " + terrainList.Length, (terrainCount * 3f + 0f) / (terrainList.Length * 3));
							Terrain terr = terrainData.gameObject.GetComponent<Terrain> ();
							string guidPath = AssetDatabase.AssetPathToGUID (AssetDatabase.GetAssetPath (terr.terrainData));
							Terrain terrain = terrainData.gameObject.GetComponent<Terrain> ();
							string storePath = outPath + "/" + guidPath + "/";
							ERFileHandling.CheckTerrainBackupFolder (storePath);
							try {
								ERTerrainHandling.SetHeightData (terrain, storePath);
							} catch {
								Debug.LogError ("EasyRoads3Dv3: the heightmap Restore for terrain: " + terrainData.gameObject.name + "failed!");
							}
							EditorUtility.DisplayProgressBar ("Restore Terrain Object(s)", "Restoring Terrain Vegetation " + (terrainCount + 1) + " of " + terrainList.Length, (terrainCount * 3f + 1f) / (terrainList.Length * 3));
							try {
								ERTerrainHandling.SetVegetation (terrain, storePath);
							} catch {
								Debug.LogError ("EasyRoads3Dv3: the trees Restore for terrain: " + terrainData.gameObject.name + "failed!");
							}
							try {
								ERTerrainBuilder.OOQDQQQQCD (terrainData, storePath);
							} catch {
								Debug.LogError ("EasyRoads3Dv3: the detail Restore for terrain: " + terrainData.gameObject.name + "failed!");
							}
							EditorUtility.DisplayProgressBar ("Restore Terrain Object(s)", "Restoring Terrain Splatmaps " + (terrainCount + 1) + " of " + terrainList.Length, (terrainCount * 3f + 2f) / (terrainList.Length * 3));
							try {
								ERTerrainHandling.RestoreSplatmapData (terrain, storePath);
							} catch {
								Debug.LogError ("EasyRoads3Dv3: the splatmap Restore for terrain: " + terrainData.gameObject.name + "failed!");
							}
							
							terrainCount++;
						}
						Debug.Log ("Restore completed");
						EditorUtility.ClearProgressBar ();
					}
				}
				GUILayout.Space (25.0f);
				scr.treeDistance = EditorGUILayout.FloatField (" Tree Perimeter: ", scr.treeDistance);
				scr.detailDistance = EditorGUILayout.FloatField (" Detail Perimeter: ", scr.detailDistance);
				GUILayout.Space (25.0f);
				// These scene-wide perimeter values are the starting values copied into each new
				// road type.
				if (scr.vegetationStudio) {
					GUILayout.Label (" Vegetation Studio", EditorStyles.boldLabel);
					scr.vegetationStudioActive = EditorGUILayout.Toggle (" Active", scr.vegetationStudioActive);
					scr.vegetationStudioGrassPerimeter = EditorGUILayout.FloatField (" Grass Perimeter: ", scr.vegetationStudioGrassPerimeter);
					scr.vegetationStudioPlantPerimeter = EditorGUILayout.FloatField (" Plant Perimeter: ", scr.vegetationStudioPlantPerimeter);
					scr.vegetationStudioTreePerimeter = EditorGUILayout.FloatField (" Tree Perimeter: ", scr.vegetationStudioTreePerimeter);
					scr.vegetationStudioObjectPerimeter = EditorGUILayout.FloatField (" Object Perimeter: ", scr.vegetationStudioObjectPerimeter);
					scr.vegetationStudioLargeObjectPerimeter = EditorGUILayout.FloatField (" Large Object Perimeter: ", scr.vegetationStudioLargeObjectPerimeter);
					GUILayout.Space (25.0f);
				}
			}
			scr.importRoadDataFoldOut = eScr.DrawFoldout (scr.importRoadDataFoldOut, " Import Road Data", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#importData");
			if (scr.importRoadDataFoldOut) {
				scr.sceneSettingsFoldOut = false;
				scr.sceneRoadsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.sidewalksFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
				scr.terrainManagementFoldOut = false;
				scr.lodGroupsFoldOut = false;
				ERSceneViewTools.OCDOODDCQO (scr);
				GUILayout.Space (10.0f);
				GUILayout.Label ("Global Terrain Coordinates (optional)", EditorStyles.boldLabel);
				EditorGUILayout.Space ();
				scr.osmTerrainRightLat = EditorGUILayout.FloatField ("Top Latitude", scr.osmTerrainRightLat);
				scr.osmTerrainLeftLat = EditorGUILayout.FloatField ("Bottom Latitude", scr.osmTerrainLeftLat);
				scr.osmTerrainTopLon = EditorGUILayout.FloatField ("Left Longitude", scr.osmTerrainTopLon);
				scr.osmTerrainBottomLon = EditorGUILayout.FloatField ("Right Longitude", scr.osmTerrainBottomLon);
				EditorGUILayout.Space ();
				GUILayout.Space (10.0f);
				// kmlFlag is cleared on every pass here, and osmFlag just before the KML button,
				// before either importer can start.
				scr.kmlFlag = false;
				EditorGUILayout.LabelField ("OSM Settings: ", EditorStyles.boldLabel);
				EditorGUILayout.Space ();
				// Each OSM road class has a flag and a road type popup, and the popup is disabled
				// while its flag is off. GUI.enabled is restored after every row, so an unchecked
				// class does not disable the next one. The popup indexes use the same RoadNames
				// list as the Road Types popup.
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Motorway", GUILayout.Width (125.0f));
				scr.osmMotorwayFlag = EditorGUILayout.Toggle ("", scr.osmMotorwayFlag, GUILayout.Width (20));
				if (!scr.osmMotorwayFlag)
					GUI.enabled = false;
				scr.osmMotorway = EditorGUILayout.Popup ("", scr.osmMotorway, ERRoadTypes.RoadNames (scr.roadTypes));
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal ();
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Motorway Link", GUILayout.Width (125.0f));
				scr.osmMotorwayLinkFlag = EditorGUILayout.Toggle ("", scr.osmMotorwayLinkFlag, GUILayout.Width (20));
				if (!scr.osmMotorwayLinkFlag)
					GUI.enabled = false;
				scr.osmMotorwayLink = EditorGUILayout.Popup ("", scr.osmMotorwayLink, ERRoadTypes.RoadNames (scr.roadTypes));
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal ();
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Trunk Road", GUILayout.Width (125.0f));
				scr.osmTrunkFlag = EditorGUILayout.Toggle ("", scr.osmTrunkFlag, GUILayout.Width (20));
				if (!scr.osmTrunkFlag)
					GUI.enabled = false;
				scr.osmTrunk = EditorGUILayout.Popup ("", scr.osmTrunk, ERRoadTypes.RoadNames (scr.roadTypes));
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal ();
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Primary Road", GUILayout.Width (125.0f));
				scr.osmPrimaryFlag = EditorGUILayout.Toggle ("", scr.osmPrimaryFlag, GUILayout.Width (20));
				if (!scr.osmPrimaryFlag)
					GUI.enabled = false;
				scr.osmPrimary = EditorGUILayout.Popup ("", scr.osmPrimary, ERRoadTypes.RoadNames (scr.roadTypes));
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal ();
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Secondary Road", GUILayout.Width (125.0f));
				scr.osmSecondaryFlag = EditorGUILayout.Toggle ("", scr.osmSecondaryFlag, GUILayout.Width (20));
				if (!scr.osmSecondaryFlag)
					GUI.enabled = false;
				scr.osmSecondary = EditorGUILayout.Popup ("", scr.osmSecondary, ERRoadTypes.RoadNames (scr.roadTypes));
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal ();
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Tertiary Road", GUILayout.Width (125.0f));
				scr.osmTertiaryFlag = EditorGUILayout.Toggle ("", scr.osmTertiaryFlag, GUILayout.Width (20));
				if (!scr.osmTertiaryFlag)
					GUI.enabled = false;
				scr.osmTertiary = EditorGUILayout.Popup ("", scr.osmTertiary, ERRoadTypes.RoadNames (scr.roadTypes));
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal ();
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Residential Road", GUILayout.Width (125.0f));
				scr.osmResidentialFlag = EditorGUILayout.Toggle ("", scr.osmResidentialFlag, GUILayout.Width (20));
				if (!scr.osmResidentialFlag)
					GUI.enabled = false;
				scr.osmResidential = EditorGUILayout.Popup ("", scr.osmResidential, ERRoadTypes.RoadNames (scr.roadTypes));
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal ();
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Service Road", GUILayout.Width (125.0f));
				scr.osmServiceFlag = EditorGUILayout.Toggle ("", scr.osmServiceFlag, GUILayout.Width (20));
				if (!scr.osmServiceFlag)
					GUI.enabled = false;
				scr.osmService = EditorGUILayout.Popup ("", scr.osmService, ERRoadTypes.RoadNames (scr.roadTypes));
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal ();
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Dirt Road", GUILayout.Width (125.0f));
				scr.osmTrackFlag = EditorGUILayout.Toggle ("", scr.osmTrackFlag, GUILayout.Width (20));
				if (!scr.osmTrackFlag)
					GUI.enabled = false;
				scr.osmTrack = EditorGUILayout.Popup ("", scr.osmTrack, ERRoadTypes.RoadNames (scr.roadTypes));
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal ();
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Path", GUILayout.Width (125.0f));
				scr.osmPathFlag = EditorGUILayout.Toggle ("", scr.osmPathFlag, GUILayout.Width (20));
				if (!scr.osmPathFlag)
					GUI.enabled = false;
				scr.osmPath = EditorGUILayout.Popup ("", scr.osmPath, ERRoadTypes.RoadNames (scr.roadTypes));
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal ();
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Unclassified", GUILayout.Width (125.0f));
				scr.osmUnclassifiedFlag = EditorGUILayout.Toggle ("", scr.osmUnclassifiedFlag, GUILayout.Width (20));
				if (!scr.osmUnclassifiedFlag)
					GUI.enabled = false;
				scr.osmUnclassified = EditorGUILayout.Popup ("", scr.osmUnclassified, ERRoadTypes.RoadNames (scr.roadTypes));
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal ();
				
				EditorGUILayout.Space ();
				// Height Ratio can be edited only when source height data is used.
				scr.useOSMHeights = EditorGUILayout.ToggleLeft (" Use Source Data Height Info (KML)", scr.useOSMHeights);
				if (!scr.useOSMHeights)
					GUI.enabled = false;
				scr.heightRatio = EditorGUILayout.FloatField ("Height Ratio", scr.heightRatio);
				if (!scr.useOSMHeights)
					GUI.enabled = true;
				EditorGUILayout.Space ();
				if (GUILayout.Button ("Open OSM File")) {
					// OpenFilePanel returns an empty string on cancel, so extraction runs only for
					// a chosen file.
					string osmFile = EditorUtility.OpenFilePanel ("Road Data Importer", "Select the OSM file", "osm, xml");
					if (osmFile.Length != 0) {
						EROSMReader.Extract (osmFile);
					}
				}
				GUI.enabled = false;
				if (GUILayout.Button ("Stream OSM Data")) {
					
				}
				GUI.enabled = true;
				GUILayout.Space (5.0f);
				scr.osmFlag = false;
				if (GUILayout.Button ("Open KML File")) {
					string kmlFile = EditorUtility.OpenFilePanel ("Road Data  Importer", "Select the KML file", "kml");
					if (kmlFile.Length != 0) {
						ERKMLReader.Extract (kmlFile);
					}
				}
			}
			EditorGUILayout.Space ();
		}
	
		/// <summary>
		/// Moves the last active scene view camera to height units above splinePosV3. Yaw is
		/// measured on the flattened direction against world forward and mirrored to 360 minus
		/// itself when ODOCDOODOQ returns -1, so a direction toward negative x at 90 degrees
		/// becomes 270. Pitch comes from the angle between the full direction and its flattened
		/// copy. An open scene view is required.
		/// </summary>
		public static void FlyOver (Vector3 splinePosV3, Vector3 prefPosV3, float height)
		{
			SceneView view = SceneView.lastActiveSceneView;
			view.pivot = splinePosV3;
			Vector3 sceneCamPos = splinePosV3;
			sceneCamPos.y = sceneCamPos.y + height;
			Camera cam = view.camera;
			cam.transform.position = sceneCamPos;
			Quaternion q = Quaternion.identity;
			Vector3 splinePosForwardV3 = splinePosV3;
			splinePosForwardV3.y = 0;
			Vector3 prefPosForwardV3 = prefPosV3;
			prefPosForwardV3.y = 0;
			// The direction points from the prefab position toward the spline position, so in the
			// ground plane the camera above the spline faces away from the prefab.
			Vector3 dirForward = (splinePosForwardV3 - prefPosForwardV3).normalized;
			float angleXZ = Vector3.Angle (Vector3.forward, dirForward);
			if (ERGeneralSettingsEditor.ODOCDOODOQ (Vector3.forward, dirForward, Vector3.up) == -1)
				angleXZ = 360 - angleXZ;
			
			splinePosForwardV3 = splinePosV3;
			prefPosForwardV3 = prefPosV3;
			dirForward = (splinePosForwardV3 - prefPosForwardV3).normalized;
			Vector3 dir = dirForward;
			dirForward.y = 0;
			float angleYX = Vector3.Angle (dirForward, dir);
			if (dir.y > 0)
				angleYX = angleYX * -1;
			Vector3 euler = new Vector3 (angleYX, angleXZ, 0f);
			q.eulerAngles = euler;
			// LookAtDirect applies the position, the rotation and a view size of 10 without
			// animating, and the repaint shows the result at once.
			view.LookAtDirect (cam.transform.position, q, 10.0f);
			view.Repaint ();
		}
	
		/// <summary>
		/// Backs up the heightmap, vegetation and splatmaps of the given terrains, or of every
		/// ERTerrain in the scene when terrainList is null; the two cases differ only in the
		/// confirmation text. Each terrain goes into the backup folder under the GUID of its
		/// terrain data asset, the layout the restore button reads. The steps are wrapped
		/// separately, so a failed heightmap does not stop the vegetation backup.
		/// </summary>
		public static void BackUpTerrains (List<ERTerrain> terrainList)
		{
			ERTerrain[] terrainArray = null;
			string feedbackMessage = "";
			if (terrainList == null) {
				terrainArray = FindObjectsOfType (typeof(ERTerrain)) as ERTerrain[];
				feedbackMessage = "This will backup the terrains(s).\n\nClick Confirm if you would like to continue.";
			} else {
				terrainArray = terrainList.ToArray ();
				feedbackMessage = "New terrains(s) have been detected.\n\nClick Yes if you would like EasyRoads3Dv3 to backup these terrains(s).";
			}
			if (EditorUtility.DisplayDialog ("EasyRoads3D", feedbackMessage, "Yes", "No")) {
				string outPath = ERFileHandling.GetBackupFolder ();
				int terrainCount = 0;
				foreach (ERTerrain terrainData in terrainArray) {
					Terrain terr = terrainData.gameObject.GetComponent<Terrain> ();
					string guidPath = AssetDatabase.AssetPathToGUID (AssetDatabase.GetAssetPath (terr.terrainData));
					// The step count is an integer but is divided as a float over three steps per
					// terrain, so with one terrain the bar shows 0, 1/3 and 2/3.
					EditorUtility.DisplayProgressBar ("Backup Terrain Object(s)", "Backing up Terrain Heightmap" + (terrainCount + 1) + " of " + terrainArray.Length, (terrainCount * 3 + 0) / ((float)terrainArray.Length * 3));
					Terrain terrain = terrainData.gameObject.GetComponent<Terrain> ();
					string storePath = outPath + "/" + guidPath + "/";
					ERFileHandling.CheckTerrainBackupFolder (storePath);
					try {
						ERTerrainHandling.GetHeightData (terrain, storePath);
					} catch {
						Debug.LogError ("EasyRoads3Dv3: the heightmap backup for terrain: " + terrainData.gameObject.name + "failed!");
					}
					EditorUtility.DisplayProgressBar ("Backup Terrain Object(s)", "Backing up Terrain Vegetation" + (terrainCount + 1) + " of " + terrainArray.Length, (terrainCount * 3 + 1) / ((float)terrainArray.Length * 3));
					try {
						ERTerrainHandling.GetVegetation (terrain, storePath);
					} catch {
						Debug.LogError ("EasyRoads3Dv3: the trees backup for terrain: " + terrainData.gameObject.name + "failed!");
					}
					EditorUtility.DisplayProgressBar ("Backup Terrain Object(s)", "Backing up Terrain Splatmap " + (terrainCount + 1) + " of " + terrainArray.Length, (terrainCount * 3 + 2) / ((float)terrainArray.Length * 3));
					try {
						// Both splatmap calls share one try block, so if GetSplatmaps throws,
						// SaveSplatmapData is skipped for that terrain.
						ERTerrainHandling.GetSplatmaps (terrain, storePath);
						ERTerrainHandling.SaveSplatmapData (terrain, storePath);
					} catch {
						Debug.LogError ("EasyRoads3Dv3: the splatmap backup for terrain: " + terrainData.gameObject.name + "failed!");
					}
					terrainCount++;
				}
				Debug.Log ("Backup completed");
				EditorUtility.ClearProgressBar ();
			}
		}
	
		/// <summary>
		/// Replaces the selected road type's cross-section with nodeCount nodes spaced evenly
		/// across its width at height 0. The node list and its three parallel lists are cleared and
		/// refilled together, so all of them end up with nodeCount entries.
		/// </summary>
		public static void BuildRoadShape (List<ERRoadTypes> roadTypes, int selType, int nodeCount, bool resetVars)
		{

			if (resetVars) 
			{
				// With resetVars set, the outer lane marking indices and the priority node indices
				// are set to -1, the value used for "none".
				roadTypes [selType].roadShapeData.outerLaneMarkingLeftIndex = -1;
				roadTypes [selType].roadShapeData.outerLaneMarkingRightIndex = -1;
				roadTypes [selType].roadShapeData.priorityNodeIndexLeft = -1;
				roadTypes [selType].roadShapeData.priorityNodeIndexRight = -1;
			}
			int storedLCMLIndex = roadTypes [selType].roadShapeData.outerLaneMarkingLeftIndex;
			int storedLCMRIndex = roadTypes [selType].roadShapeData.outerLaneMarkingRightIndex;
			
			roadTypes [selType].roadShapeData.nodes.Clear ();
			roadTypes [selType].roadShapeData.hardEdge.Clear ();
			// For example, roadWidth 8 and nodeCount 5 give a spacing of 2 and a start of -4, so
			// the nodes land at x = -4, -2, 0, 2, 4.
			float xSpacing = roadTypes [selType].roadWidth / ((nodeCount - 1) * 1f);
			float posX = -0.5f * roadTypes [selType].roadWidth;
			float posY = 0;
			roadTypes [selType].doConnectionTri.Clear ();
			roadTypes [selType].doConnectionTriExt.Clear ();
			for (int i = 0; i < nodeCount; i++) 
			{
				roadTypes [selType].roadShapeData.nodes.Add (new Vector2 (posX + xSpacing * i, 0));
				roadTypes [selType].roadShapeData.hardEdge.Add (false);
				roadTypes [selType].doConnectionTri.Add (true);
				roadTypes [selType].doConnectionTriExt.Add (true);
			}
			// roadShapeExt2 gets its own copy of the node list, so later edits to one list do not
			// change the other. UVs are then made from the nodes, and RebuildMainRoadShape derives
			// the final shape from both.
			roadTypes [selType].roadShapeExt2 = new List<Vector2> (roadTypes [selType].roadShapeData.nodes);
			roadTypes [selType].roadShapeExtUVs2 = ERNetworkTools.OCOCCQOCCQ (roadTypes [selType].roadShapeData.nodes);
			ERRoadTools.RebuildMainRoadShape (roadTypes [selType]);
		}

		/// <summary>
		/// While shape editing is active, draws the road shape preview. ERRoadTools.vecs holds rows
		/// of points in the local space of ERRoadTools.rtg, and each point is moved to world space
		/// through rtg's transform. In Sidewalks mode with a sidewalk chosen, it also adds drag
		/// handles for the left and right sidewalk offsets of the selected road type.
		/// </summary>
		public static void OnSceneGUI (ERModularBase scr)
		{
			if (ERGeneralSettingsEditor.roadShapeEditActive) {
				
				Vector3 nextVec3;
				Vector3 vec3;
				GameObject go = ERRoadTools.rtg;
				if (go == null)
					return;
				// The selection wireframe of the preview object is hidden so that only the yellow
				// lines show.
				EditorUtility.SetSelectedWireframeHidden (go.GetComponent<Renderer> (), true);
				Transform temp = go.transform;
				Handles.color = Color.yellow;
				// Lines join the first point of each row to the next row's first point, and
				// consecutive points within each row. Every row is walked with the first row's
				// point count, so all rows are expected to hold as many points.
				for (int i = 0; i < ERRoadTools.vecs.Count; i++) {
					if (i < ERRoadTools.vecs.Count - 1) {
						vec3 = temp.TransformPoint (ERRoadTools.vecs [i] [0]);
						nextVec3 = temp.TransformPoint (ERRoadTools.vecs [i + 1] [0]);
						Handles.DrawLine (vec3, nextVec3);
					}
					for (int c = 0; c < ERRoadTools.vecs [0].Count - 1; c++) {
						vec3 = temp.TransformPoint (ERRoadTools.vecs [i] [c]);
						nextVec3 = temp.TransformPoint (ERRoadTools.vecs [i] [c + 1]);
						Handles.DrawLine (vec3, nextVec3);
					}
				}
				if (ERGeneralSettingsEditor.roadShapeModeInt == 1 && scr.selectedRoadTypeSidewalk > 0) {
					Vector3 handlePoint = temp.TransformPoint (ERRoadTools.vecs [0] [2]);
					Vector3 temp3 = handlePoint;
					// The left handle sits at point 2 of the first row, pushed sideways by the
					// stored leftSidewalkOffset. Its axis is camdir turned a quarter turn in the
					// ground plane, so camdir (0, 0, 1) gives (1, 0, 0). The right handle uses the
					// opposite axis at the last row.
					Vector3 handleVec = new Vector3 (ERRoadTools.camdir.z, 0, -ERRoadTools.camdir.x);
					temp3 += handleVec * scr.roadTypes [scr.selectedRoadType - 1].roadShapeData.leftSidewalkOffset;
					Vector3 oldHandle = temp3;
					temp3 = Handles.Slider (temp3, handleVec);
					if (temp3 != oldHandle) {
						Vector3 p1 = temp.TransformPoint (ERRoadTools.vecs [0] [3]);
						Vector3 p2 = temp.TransformPoint (ERRoadTools.vecs [0] [0]);
						// A moved handle is accepted when ERNetworkTools.ODQDOOOOOO on points 3 and 0
						// of the row returns true for the left side and false for the right side.
						// Otherwise the offset is reset to 0.
						if (ERNetworkTools.ODQDOOOOOO (p1, p2, temp3)) {
							// The drag distance snaps to a shape point when it is within 0.025 of
							// that point's x distance from the first shape point, and the nearest
							// such point wins. With shape x values -3, -2, 2 and 3, the candidates
							// are 0, 1, 5 and 6, so a drag of 1.01 stores 1 while a drag of 1.5
							// stays 1.5.
							float newPos = Vector3.Distance (handlePoint, temp3);
							float offset = 1000.0f;
							float DistDelta = newPos;
							foreach (Vector2 vecShapeVec in scr.roadTypes [scr.selectedRoadType - 1].roadShape) {
								Vector2 vec2 = vecShapeVec;
								float vecX = Mathf.Abs (scr.roadTypes [scr.selectedRoadType - 1].roadShape [0].x - vec2.x);
								float vecDelta = Mathf.Abs (DistDelta - vecX);
								if (vecDelta < offset && vecDelta < 0.025f) {
									offset = vecDelta;
									newPos = vecX;
								}
							}
							scr.roadTypes [scr.selectedRoadType - 1].roadShapeData.leftSidewalkOffset = newPos;
							// The sidewalk is rebuilt from the row without its first point, using
							// the sidewalk chosen by the 1-based selectedRoadTypeSidewalk. The
							// offset is passed negated, with side -1 on the left and 1 on the
							// right.
							List<Vector3> swVecsLeft = new List<Vector3> (ERRoadTools.vecs [0]);
							swVecsLeft.RemoveAt (0);
							ERSideWalk srSideWalk = scr.sidewalks [scr.selectedRoadTypeSidewalk - 1];
							ERSideWalkVecs.OQQCOCCCOQ (scr, srSideWalk, ERRoadTools.swgLeft, swVecsLeft, -1, -scr.roadTypes [scr.selectedRoadType - 1].roadShapeData.leftSidewalkOffset);
						} else {
							scr.roadTypes [scr.selectedRoadType - 1].roadShapeData.leftSidewalkOffset = 0;
						}
					}
					handlePoint = temp.TransformPoint (ERRoadTools.vecs [ERRoadTools.vecs.Count - 1] [2]);
					temp3 = handlePoint;
					handleVec = new Vector3 (-ERRoadTools.camdir.z, 0, ERRoadTools.camdir.x);
					temp3 += handleVec * scr.roadTypes [scr.selectedRoadType - 1].roadShapeData.rightSidewalkOffset;
					oldHandle = temp3;
					temp3 = Handles.Slider (temp3, handleVec);
					if (temp3 != oldHandle) {
						Vector3 p1 = temp.TransformPoint (ERRoadTools.vecs [ERRoadTools.vecs.Count - 1] [3]);
						Vector3 p2 = temp.TransformPoint (ERRoadTools.vecs [ERRoadTools.vecs.Count - 1] [0]);
						if (!ERNetworkTools.ODQDOOOOOO (p1, p2, temp3)) {
							float newPos = Vector3.Distance (handlePoint, temp3);
							float offset = 1000.0f;
							float distDelta = newPos;
							foreach (Vector2 vecShapeVec in scr.roadTypes [scr.selectedRoadType - 1].roadShape) {
								Vector2 vec2 = vecShapeVec;
								float vecX = Mathf.Abs (scr.roadTypes [scr.selectedRoadType - 1].roadShape [0].x - vec2.x);
								float vecDelta = Mathf.Abs (distDelta - vecX);
								if (vecDelta < offset && vecDelta < 0.025f) {
									offset = vecDelta;
									newPos = vecX;
								}
							}
							scr.roadTypes [scr.selectedRoadType - 1].roadShapeData.rightSidewalkOffset = newPos;
							List<Vector3> swVecsRight = new List<Vector3> (ERRoadTools.vecs [ERRoadTools.vecs.Count - 1]);
							swVecsRight.RemoveAt (0);
							ERSideWalk srSideWalk = scr.sidewalks [scr.selectedRoadTypeSidewalk - 1];
							ERSideWalkVecs.OQQCOCCCOQ (scr, srSideWalk, ERRoadTools.swgRight, swVecsRight, 1, -scr.roadTypes [scr.selectedRoadType - 1].roadShapeData.rightSidewalkOffset);
						} else {
							scr.roadTypes [scr.selectedRoadType - 1].roadShapeData.rightSidewalkOffset = 0;
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Returns which side of fwd targetDir lies on when seen along up, as the sign of (fwd ×
		/// targetDir) · up. With world forward and world up, a target toward +x gives 1, a target
		/// toward -x gives -1, and a parallel or opposite target gives 0.
		/// </summary>
		public static float ODOCDOODOQ (Vector3 fwd, Vector3 targetDir, Vector3 up)
		{
			float val = 0.0f;
			Vector3 right = Vector3.Cross (fwd, targetDir);
			val = Vector3.Dot (right, up);
			if (val > 0.0) {
				return 1.0f;
			} else if (val < 0.0) {
				return -1.0f;
			} else {
				return 0.0f;
			}
		}
	}
}
