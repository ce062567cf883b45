/*
 * Draws a settings panel for a road network object and supplies static helpers for terrain backup
 * and restore, scene camera placement and editing a road type's cross-section nodes. OCQOODQDOC is
 * an immediate-mode GUI routine that is run again on every GUI event; it reads and writes fields
 * of the ERModularBase passed in and reacts only when a value differs from the copy taken just
 * before its control was drawn. Each section sits under a foldout, and most sections clear the
 * other sections' flags when opened so that only one stays expanded. BackUpTerrains and the
 * restore button share one folder layout, keyed by the GUID of each terrain's TerrainData asset.
 * BuildRoadShape and UpdateRoadShape keep the node list and its parallel per-node lists the same
 * length, then rebuild the shape data derived from them.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using EasyRoads3Dv3;
using System;

namespace EasyRoads3Dv3Editor
{
	/// <summary>
	/// Every member is static, so no instance is needed; deriving from MonoBehaviour lets the
	/// static methods call FindObjectsOfType without a class prefix.
	/// </summary>
	public class OCCDOQOOOQ : MonoBehaviour
	{
		/// <summary>
		/// Must run inside an editor GUI pass because it draws with EditorGUILayout. scr is both
		/// the source and the target of every field shown, and eScr draws the header and the
		/// foldout rows. The change checks follow one pattern: keep the old value, draw the
		/// control, then compare, so side effects run only on the event where the user changed
		/// something and not on every redraw.
		/// </summary>
		public static void OCQOODQDOC (ERModularBase scr, ODQQCOQDQD eScr)
		{
			// This sets word wrap on the shared EditorStyles.label style, so it also applies to
			// labels drawn later by other editor code.
			EditorStyles.label.wordWrap = true;
			// The styles are built on the first draw and then kept in static fields. The string
			// "Button" converts implicitly to the current skin's style of that name. The copy uses
			// the active background as its normal background, so a button drawn with it looks held
			// down.
			if (buttonStyle == null)
			{
				buttonStyle = "Button";
				pressedButtonStyle = new GUIStyle(buttonStyle);
				pressedButtonStyle.normal.background = pressedButtonStyle.active.background;
			}
			EditorGUILayout.Space ();
			eScr.OQOQOQQCCC (" General Settings","http://docs.example/EasyRoads3D/v3/html/general_settings.html", scr.menuTexs [4]);
			GUILayout.Space (20);
	
			//-------------------------------------------------------------------------------------  
			// Scene Settings
			//------------------------------------------------------------------------------------- 
			//Scene Settings Toggle
			scr.sceneSettingsFoldOut = eScr.OQOCDCCQCO (scr.sceneSettingsFoldOut, " Scene Settings", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#sceneSettings");
			// Opening this section clears the flags of the other sections, so a section that was
			// open collapses on the next redraw. OODCQDCODC(scr) is then called before any field
			// is drawn, the same way the other sections do it.
			if (scr.sceneSettingsFoldOut) 
			{
				scr.sceneRoadsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.sidewalksFoldOut = false;
				scr.terrainManagementFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.lodGroupsFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
				scr.aiTrafficFoldout = false;

				EROCOCCQQDODEditor.OODCQDCODC (scr);
	
				// heights / surrounding settings 
				//-------------------------------------------------------------------------------------  
				GUILayout.Space (10);
				// The indent is raised to terrainMinIndent whenever it is lower. For example, with
				// terrainMinIndent 2 and a typed value of 1, the stored indent is 2. The
				// surrounding value on the next row has no bound here.
				scr.minIndent = EditorGUILayout.FloatField (new GUIContent("Default Indent:", "The distance over which the terrain will be leveled at the same height as the road"), scr.minIndent);
				if (scr.terrainMinIndent > scr.minIndent)
					scr.minIndent = scr.terrainMinIndent;
				scr.minSurrounding = EditorGUILayout.FloatField (new GUIContent("Default Surrounding:", "The default and lowest allowed value over which the terrain will be leveled from the road height to the original terrain height"), scr.minSurrounding);
			
				// The maximum is clamped after the indent has been adjusted, so it can never fall
				// below the final indent. For example, with minIndent 3 and a typed maximum of 2,
				// the stored maximum is 3.
				scr.maxIndentSurrounding = EditorGUILayout.FloatField (new GUIContent("Max Indent / Surrounding:","The maximum allowed Indent / Surrounding values. This value will be used as the maximum value on the respective GUI sliders"), scr.maxIndentSurrounding);
				if (scr.maxIndentSurrounding < scr.minIndent)
					scr.maxIndentSurrounding = scr.minIndent;
			
				// performance settings 
				//-------------------------------------------------------------------------------------  
				EditorGUILayout.Space ();
	
				// n holds the layer from before the field was drawn. The new value is clamped to
				// 0..31, the range of Unity layers, so typing 40 stores 31 and typing -1 stores 0.
				int n = scr.sLayer;
				scr.sLayer = EditorGUILayout.IntField (new GUIContent("EasyRoads3D Layer:","This layer is used for internal operations, other objects using this layer may interfere"), scr.sLayer);
				if (scr.sLayer < 0)
					scr.sLayer = 0;
				if (scr.sLayer > 31)
					scr.sLayer = 31;
				// Only on a change is every ERSurfaceScript object found in the loaded scenes
				// moved to the new layer. Otherwise existing surfaces would stay on the old layer.
				if (n != scr.sLayer) 
				{
					ERSurfaceScript[] surfaceArr = FindObjectsOfType (typeof(ERSurfaceScript)) as ERSurfaceScript[];
					foreach (ERSurfaceScript surfaceScript in surfaceArr)
						surfaceScript.gameObject.layer = scr.sLayer;
				}
				EditorGUILayout.Space ();
				// Flipping this toggle applies the new mode to every road under the network object
				// at once. Roads flagged isSideObject are skipped in both branches.
				bool storeSOBool = scr.buildSOinEditMode;
				scr.buildSOinEditMode = EditorGUILayout.ToggleLeft (" Build Side Objects in Edit Mode", scr.buildSOinEditMode);
				if (storeSOBool != scr.buildSOinEditMode) 
				{
					ERModularRoad[] roadScript = scr.gameObject.GetComponentsInChildren<ERModularRoad> ();

					// Clear Side Objects in case there was a road update
					scr.RoadObjectsSoUpdates.Clear();
					foreach (ERModularRoad road in roadScript) {
						if (!road.isSideObject) {
							if (!scr.buildSOinEditMode) 
							{
								OCCCDOQDOC.OCQQQDDOOQ (scr, road);
							} 
							else 
							{
								scr.RoadObjectsSoUpdates.Add(road);
							}
						}
					}
					// The scene-wide side object update runs only when at least one road was
					// queued, which means only after the toggle was switched on.
					if (scr.RoadObjectsSoUpdates.Count > 0)
					{
						OQDDDQQCCO.UpdateSideObjectsInScene (scr);
					}						
				}
				if (!scr.buildSOinEditMode)
					GUI.enabled = false;
				
				if (!scr.buildSOinEditMode)
					GUI.enabled = true;
				storeSOBool = scr.useLightProbes;
				scr.useLightProbes = EditorGUILayout.ToggleLeft (" Use Light Probes", scr.useLightProbes);
				// scr.OQOOOQQDOD runs once for each flip of the light probe toggle, in either
				// direction.
				if (storeSOBool != scr.useLightProbes)
				{
					scr.OQOOOQQDOD ();
				}
			
				scr.enableBackWithoutRestore = EditorGUILayout.ToggleLeft (" Enable Back to Edit Mode without Terrain Restore", scr.enableBackWithoutRestore);
	
				// scene display settings 
				//-------------------------------------------------------------------------------------  
				EditorGUILayout.Space ();
				GUILayout.Label ("Scene View Settings", EditorStyles.boldLabel);
				// Each highlight row puts a toggle and a colour field side by side. A colour
				// change repaints the last active scene view. Switching the highlight from off to
				// on also sets hideSurfaceHandles to false, while switching it off leaves that
				// flag as it is.
				bool storeBool = scr.highlightRoad;
				EditorGUILayout.BeginHorizontal ();
				scr.highlightRoad = EditorGUILayout.ToggleLeft (" Highlight Selected Road", scr.highlightRoad);
				Color storeCol = scr.highlightRoadColor;
				scr.highlightRoadColor = EditorGUILayout.ColorField (scr.highlightRoadColor, GUILayout.Width (75));
				EditorGUILayout.EndHorizontal ();
				if (storeCol != scr.highlightRoadColor)
					SceneView.lastActiveSceneView.Repaint ();
				if (storeBool != scr.highlightRoad && scr.highlightRoad)
					scr.hideSurfaceHandles = false;
			
				storeBool = scr.highlightIndents;
				EditorGUILayout.BeginHorizontal ();
				scr.highlightIndents = EditorGUILayout.ToggleLeft (" Highlight Indents", scr.highlightIndents);
				storeCol = scr.highlightIndentColor;
				scr.highlightIndentColor = EditorGUILayout.ColorField (scr.highlightIndentColor, GUILayout.Width (75));
				EditorGUILayout.EndHorizontal ();
				if (storeCol != scr.highlightIndentColor)
					SceneView.lastActiveSceneView.Repaint ();
				if (storeBool != scr.highlightIndents && scr.highlightIndents)
					scr.hideSurfaceHandles = false;
			
				storeBool = scr.highlightSurroundings;
				EditorGUILayout.BeginHorizontal ();
				scr.highlightSurroundings = EditorGUILayout.ToggleLeft (" Highlight Surroundings", scr.highlightSurroundings);
				storeCol = scr.highlightSurroundingColor;
				scr.highlightSurroundingColor = EditorGUILayout.ColorField (scr.highlightSurroundingColor, GUILayout.Width (75));
				EditorGUILayout.EndHorizontal ();
				if (storeCol != scr.highlightSurroundingColor)
					SceneView.lastActiveSceneView.Repaint ();
				if (storeBool != scr.highlightSurroundings && scr.highlightSurroundings)
					scr.hideSurfaceHandles = false;
			
				storeBool = scr.hideSurfaces;
				scr.hideSurfaces = EditorGUILayout.ToggleLeft (" Hide White Surfaces", scr.hideSurfaces);
				// scr.ODCCCDDQQO runs once for each flip of the hide surfaces toggle.
				if (storeBool != scr.hideSurfaces) 
				{
					scr.ODCCCDDQQO ();
				}
	
				// These display toggles only repaint the last active scene view when they change.
				// What they show is drawn by scene GUI code elsewhere.
				storeBool = scr.enableSOHandles;
				scr.enableSOHandles = EditorGUILayout.ToggleLeft (" Enable Side Object Handles", scr.enableSOHandles);
				if (storeBool != scr.enableSOHandles)
					SceneView.lastActiveSceneView.Repaint ();
	
				storeBool = scr.displayCriticalPoints;
				scr.displayCriticalPoints = EditorGUILayout.ToggleLeft (" Display Critical Terrain Areas", scr.displayCriticalPoints);
				if (storeBool != scr.displayCriticalPoints)
					SceneView.lastActiveSceneView.Repaint ();
	
				storeBool = scr.onlyShowSelectedRoad;
				scr.onlyShowSelectedRoad = EditorGUILayout.ToggleLeft (" Only Display Markers Selected Road", scr.onlyShowSelectedRoad);
				if (storeBool != scr.onlyShowSelectedRoad)
					SceneView.lastActiveSceneView.Repaint ();
	
				float storeFloat = scr.markerScale;
				// The slider already limits the value to 0.5..5, and the check after it keeps the
				// lower bound if a smaller value was stored earlier.
				scr.markerScale = EditorGUILayout.Slider ("     Marker Handle Size: ", scr.markerScale, 0.5f, 5.0f);
				if (scr.markerScale < 0.5)
					scr.markerScale = 0.5f;
				if (scr.markerScale != storeFloat)
					SceneView.lastActiveSceneView.Repaint ();
	
				storeFloat = scr.markerDistance;
				// The slider's range comes from scr.minMarkerDistance and scr.maxMarkerDistance,
				// so the stored distance follows any change to those limits.
				scr.markerDistance = EditorGUILayout.Slider ("     Marker Display Distance: ", scr.markerDistance, scr.minMarkerDistance, scr.maxMarkerDistance);
				if (scr.markerDistance != storeFloat)
					SceneView.lastActiveSceneView.Repaint ();
				GUILayout.Space (10);
				GUI.enabled = true;
				GUILayout.Space (10);
				storeBool = scr.hideLockedObjects;
				scr.hideLockedObjects = EditorGUILayout.ToggleLeft (new GUIContent(" Exclude Locked Objects", "Hide handles from road objects that are locked"), scr.hideLockedObjects);
				// When this changes, the static ODQQCOQDQD.roadScripts list is rebuilt right away
				// from all child roads, using the new flag. Code that reads that list sees the new
				// filtering without waiting for any other refresh.
				if (storeBool != scr.hideLockedObjects)
				{
					ODQQCOQDQD.roadScripts = OQDDDQQCCO.GetActiveRoads (scr.gameObject.GetComponentsInChildren<ERModularRoad> (), scr.hideLockedObjects,null,false);
					SceneView.lastActiveSceneView.Repaint ();
				}
				// Terrain Settings 
				//-------------------------------------------------------------------------------------  
				EditorGUILayout.Space ();
				GameObject storeGO = scr.meshSurface;
				scr.meshSurface = EditorGUILayout.ObjectField ("Mesh Terrain", scr.meshSurface, typeof(GameObject), true) as GameObject;
				// The collider is looked up only when the field changes to an object that is not
				// null. If the object has no MeshCollider, an error is logged and
				// meshTerrainCollider is left null. Clearing the field does not touch the collider
				// cached before.
				if (storeGO != scr.meshSurface) 
				{
					if (scr.meshSurface != null) 
					{
						scr.meshTerrainCollider = scr.meshSurface.GetComponent<MeshCollider> ();
						if (scr.meshTerrainCollider == null) 
						{
							Debug.LogError ("No Mesh Collider component found!");
						}
					}
				}
	
				// Grid settings 
				//-------------------------------------------------------------------------------------  
				GUILayout.Space (30);
				GUI.enabled = false;
				scr.gridGUIActive = EditorGUILayout.Foldout (scr.gridGUIActive, "Grid Control", true);
				if (scr.gridGUIActive) 
				{
				}
				GUI.enabled = true;
	
	
				// road sceneobject settings 
				//-------------------------------------------------------------------------------------  
				GUILayout.Space (10);
				GUILayout.Label ("Scene Objects Control", EditorStyles.boldLabel);
				EditorGUILayout.HelpBox ("To prevent the road network object from being deselected after click events, large objects like water surfaces that may interfere can be added here. Just like with the Unity terrain, these objects can still be selected through double click.", MessageType.Info, true);
				// Clearing an entry removes it from the list and steps s back, so the element that
				// moves into its slot is still drawn. For example, with [A, null, B], removing
				// index 1 sets s to 0, the loop moves it to 1, and B is drawn there.
				for (int s = 0; s < scr.excludeFromSelection.Count; s++) 
				{
					scr.excludeFromSelection [s] = EditorGUILayout.ObjectField (scr.excludeFromSelection [s] != null ? scr.excludeFromSelection [s].name : "", scr.excludeFromSelection [s], typeof(GameObject), true) as GameObject;
					if (scr.excludeFromSelection [s] == null) 
					{
						scr.excludeFromSelection.RemoveAt (s);
						s--;
					}
				}
				GUILayout.Space (5);
				// This field works as a drop slot that fires once. An assigned object is appended
				// to the list and the field is cleared again. The list is not checked for
				// duplicates, so dropping the same object twice adds it twice.
				scr.addExcludeFromSelection = EditorGUILayout.ObjectField ("Add Object", scr.addExcludeFromSelection, typeof(GameObject), true) as GameObject;
				if (scr.addExcludeFromSelection != null)
				{
					scr.excludeFromSelection.Add (scr.addExcludeFromSelection);
					scr.addExcludeFromSelection = null;
				}
	
				// update network from source 
				//-------------------------------------------------------------------------------------  
				GUILayout.Space (30);
				// The same network refresh, OQDDDQQCCO.OQDQCOCCOQ(scr), also runs when vegetation
				// masking is switched on and the user confirms.
				if (GUILayout.Button ("Refresh Road Network")) 
				{
					OQDDDQQCCO.OQDQCOCCOQ (scr);
				}
				EditorGUILayout.Space ();
			}
			GUI.enabled = false;
	
			//-------------------------------------------------------------------------------------  
			// scene road types
			//-------------------------------------------------------------------------------------  
			scr.sceneRoadsFoldOut = eScr.OQOCDCCQCO (scr.sceneRoadsFoldOut, " Road Types", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#roadtypes");
			// Like the scene settings section, opening this one clears the other sections' flags.
			// Drawing of the road type list is then handed to ODOOQQQQOD.
			if (scr.sceneRoadsFoldOut)
			{
				scr.sceneSettingsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.sidewalksFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
				scr.terrainManagementFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.lodGroupsFoldOut = false;
				scr.aiTrafficFoldout = false;
	
				//-------------------------------------------------------------------------------------  
				// roadtypes  
				//-------------------------------------------------------------------------------------  
				EROCOCCQQDODEditor.ODOOQQQQOD (scr);
			}
			if (scr.sceneRoadsFoldOut)
			{
				EditorGUILayout.Space ();
				GUILayout.Label ("Managing road types is not available in the free version");
				EditorGUILayout.Space ();
			}
			GUI.enabled = true;
	
			//-------------------------------------------------------------------------------------  
			// scene jct & con prefabs
			//-------------------------------------------------------------------------------------  
			GUI.enabled = false;
			scr.scenePrefabsFoldOut = eScr.OQOCDCCQCO (scr.scenePrefabsFoldOut, " Crossing / Connection Prefabs", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#sceneprefabs");
			// Unlike the sections around it, this foldout does not clear the other sections' flags
			// when it opens.
			if (scr.scenePrefabsFoldOut)
			{
												EditorGUILayout.Space ();
								GUILayout.Label ("Adding crossing prefabs is not available in the free version");
								EditorGUILayout.Space ();
			}
			GUI.enabled = true;
	
	
			//-------------------------------------------------------------------------------------  
			// scene LOD Groups  
			//-------------------------------------------------------------------------------------  
			GUI.enabled = false;
			scr.lodGroupsFoldOut = eScr.OQOCDCCQCO (scr.lodGroupsFoldOut, " LOD Groups", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#lodgroups");
			// Collapses every other section and calls OODCQDCODC(scr), as the scene settings
			// section does.
			if (scr.lodGroupsFoldOut) 
			{
				scr.sceneSettingsFoldOut = false;
				scr.sceneRoadsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.sidewalksFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.terrainManagementFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.aiTrafficFoldout = false;
	
				EROCOCCQQDODEditor.OODCQDCODC (scr);
			
	
				GUILayout.Space (10);
				EditorGUILayout.Space ();
				GUILayout.Label ("LOD Groups are not available in the free version");
				EditorGUILayout.Space ();
				GUI.enabled = true;
				GUILayout.Space (25);
			}
			GUI.enabled = true;
	
	
	
			//-------------------------------------------------------------------------------------  
			// scene terrain management 
			//-------------------------------------------------------------------------------------  
			scr.terrainManagementFoldOut = eScr.OQOCDCCQCO (scr.terrainManagementFoldOut, " Terrain Management", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#terrain");
			// Collapses every other section and calls OODCQDCODC(scr) before drawing the backup,
			// restore and perimeter controls.
			if (scr.terrainManagementFoldOut) 
			{
				scr.sceneSettingsFoldOut = false;
				scr.sceneRoadsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.sidewalksFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.lodGroupsFoldOut = false;
				scr.aiTrafficFoldout = false;
	
				EROCOCCQQDODEditor.OODCQDCODC (scr);
			
				GUILayout.Space (10);
				if (GUILayout.Button ("Backup Terrains")) 
				{
					// Passing null makes BackUpTerrains collect every ERTerrain in the loaded
					// scenes and show the plain confirmation text.
					BackUpTerrains (null);
				}
				EditorGUILayout.Space ();
				if (GUILayout.Button ("Restore Terrains")) 
				{
						// Nothing is restored unless the user confirms. Each terrain reads from
						// the folder named after its TerrainData GUID, the same folder
						// BackUpTerrains writes to. So a backup must exist for that same
						// TerrainData asset, or the steps below fail and log errors.
						string bURoot = ERFileHandling.GetBackupFolder ();
						if (EditorUtility.DisplayDialog ("EasyRoads3D", "This will restore the terrains(s) from the backup data.\n\nClick Confirm if the backup data is accurate and if you would like to continue.", "Confirm", "Cancel")) {
				
							ERTerrain[] erTerrainArr = FindObjectsOfType (typeof(ERTerrain)) as ERTerrain[];
							int count = 0;
							foreach (ERTerrain erTerrain in erTerrainArr) 
							{
								// The progress bar splits each terrain into three stages. Its
								// fraction is (count * 3 + stage) / (terrains * 3). For example,
								// with two terrains, the splatmap stage of the second terrain
								// shows (1 * 3 + 2) / 6, about 0.83.
								EditorUtility.DisplayProgressBar ("Restore Terrain Object(s)", "Restoring Terrain Heightmap " + (count+1) + " of " + erTerrainArr.Length, (count * 3f + 0) / (erTerrainArr.Length * 3));
								Terrain tScr = erTerrain.gameObject.GetComponent<Terrain> ();
								string guid = AssetDatabase.AssetPathToGUID (AssetDatabase.GetAssetPath (tScr.terrainData));
								Terrain terrain = erTerrain.gameObject.GetComponent<Terrain> ();
								string fPath = bURoot + "/" + guid + "/";
								ERFileHandling.CheckTerrainBackupFolder (fPath);
								// Heights, trees, details and splatmaps are each restored in their
								// own try block. A failure logs an error naming the terrain, and
								// the remaining steps and terrains still run. The detail step has
								// no progress stage of its own and runs under the vegetation
								// stage.
								try 
								{
									ERTerrainHandling.SetHeightData (terrain, fPath);
								} catch 
								{
									Debug.LogError ("EasyRoads3Dv3: the heightmap Restore for terrain: " + erTerrain.gameObject.name + "failed!");
								}
								EditorUtility.DisplayProgressBar ("Restore Terrain Object(s)", "Restoring Terrain Vegetation " + (count+1) + " of " + erTerrainArr.Length, (count * 3f + 1) / (erTerrainArr.Length * 3));
								try {
									ERTerrainHandling.SetVegetation (terrain, fPath);
								} catch 
								{
									Debug.LogError ("EasyRoads3Dv3: the trees Restore for terrain: " + erTerrain.gameObject.name + "failed!");
								}
								try 
								{
									ERTerrainBuilder.OQCDDCQOQC (erTerrain, fPath);
								} catch 
								{
									Debug.LogError ("EasyRoads3Dv3: the detail Restore for terrain: " + erTerrain.gameObject.name + "failed!");
								}
								EditorUtility.DisplayProgressBar ("Restore Terrain Object(s)", "Restoring Terrain Splatmaps " + (count+1) + " of " + erTerrainArr.Length, (count * 3f + 2) / (erTerrainArr.Length * 3));
								try {
									ERTerrainHandling.ODQQDCQOOO (terrain, fPath);
								} catch 
								{
									Debug.LogError ("EasyRoads3Dv3: the splatmap Restore for terrain: " + erTerrain.gameObject.name + "failed!");
								}
								count++;
							}
							// The progress bar is cleared only after the loop finishes. The
							// completion message is logged even when single steps failed.
							Debug.Log ("Restore completed");
							EditorUtility.ClearProgressBar ();
						}
				}

				// terrain tree and detail distances 
				//-------------------------------------------------------------------------------------  
				GUILayout.Space (25);
				// Plain float fields with no bounds. Whatever number is typed is stored as it is.
				scr.treeDistance = EditorGUILayout.FloatField (" Tree Perimeter: ", scr.treeDistance);
				scr.detailDistance = EditorGUILayout.FloatField (" Detail Perimeter: ", scr.detailDistance);
			
				GUILayout.Space (25);

				//---------------------------------------------------------------------------------------------------  
				// Vegetation Studio Settings
				//---------------------------------------------------------------------------------------------------  			
				if (scr.vegetationStudio || scr.vegetationStudioPro) 
				{
					GUILayout.Label (" Vegetation Studio", EditorStyles.boldLabel);
					bool storeActive = scr.vegetationStudioMaskLineActive;
					// Without the pro flag, the mask line toggle is not drawn and the mask line is
					// forced on. Forcing it on counts as a change, so the biome mask is switched
					// off on that same draw.
					if (scr.vegetationStudioPro) 
					{
						GUILayout.Space (10);
						scr.vegetationStudioMaskLineActive = EditorGUILayout.Toggle (new GUIContent (" Vegetation Mask Line", "Add Vegetation Mask Line component"), scr.vegetationStudioMaskLineActive);
					} 
					else
						scr.vegetationStudioMaskLineActive = true;
					
					if (storeActive != scr.vegetationStudioMaskLineActive)
						scr.vegetationStudioBiomeMaskActive = !scr.vegetationStudioMaskLineActive;
					
					if (!scr.vegetationStudioMaskLineActive)
						GUI.enabled = false;
					
					// GUI.changed is saved and cleared here, then put back after the Active
					// toggle. Edits made in this block therefore do not show up in GUI.changed for
					// code that checks it after this method.
					bool storeGUIBool = GUI.changed;
					GUI.changed = false;
					scr.vegetationStudioGrassPerimeter = EditorGUILayout.FloatField (" Grass Perimeter: ", scr.vegetationStudioGrassPerimeter);
					scr.vegetationStudioPlantPerimeter = EditorGUILayout.FloatField (" Plant Perimeter: ", scr.vegetationStudioPlantPerimeter);
					scr.vegetationStudioTreePerimeter = EditorGUILayout.FloatField (" Tree Perimeter: ", scr.vegetationStudioTreePerimeter);
					scr.vegetationStudioObjectPerimeter = EditorGUILayout.FloatField (" Object Perimeter: ", scr.vegetationStudioObjectPerimeter);
					scr.vegetationStudioLargeObjectPerimeter = EditorGUILayout.FloatField (" Large Object Perimeter: ", scr.vegetationStudioLargeObjectPerimeter);
					GUILayout.Space (10);
					GUI.enabled = true;
					if (scr.vegetationStudioPro) 
					{
						// Mirror of the mask line rule: flipping the biome mask sets the mask line
						// to the opposite. For example, turning the biome mask on turns the mask
						// line off. Its three distance fields are greyed out while the biome mask
						// is off.
						storeActive = scr.vegetationStudioBiomeMaskActive;
						scr.vegetationStudioBiomeMaskActive = EditorGUILayout.Toggle (new GUIContent (" Biome Mask Area", "Add Biome Mask Area component"), scr.vegetationStudioBiomeMaskActive);
						if (storeActive != scr.vegetationStudioBiomeMaskActive)
							scr.vegetationStudioMaskLineActive = !scr.vegetationStudioBiomeMaskActive;
					
						if (!scr.vegetationStudioBiomeMaskActive)
							GUI.enabled = false;
						
						scr.vegetationStudioBiomeMaskDistance= EditorGUILayout.FloatField(new GUIContent (" Distance", "Distance to the road edges"), scr.vegetationStudioBiomeMaskDistance);
						scr.vegetationStudioBiomeMaskBlendDistance = EditorGUILayout.FloatField(new GUIContent (" Blend Distance", "The Blend distance"), scr.vegetationStudioBiomeMaskBlendDistance);
						scr.vegetationStudioBiomeMaskNoiseScale = EditorGUILayout.FloatField(new GUIContent (" Noise Scale", "The noise level over the blend distance"), scr.vegetationStudioBiomeMaskNoiseScale);

						GUILayout.Space (10);
					}
					GUI.enabled = true;
					bool storeActiveGUI = scr.vegetationStudioActive;
					scr.vegetationStudioActive = EditorGUILayout.Toggle (" Active", scr.vegetationStudioActive);
					// Turning Active on when the scene has at least one road asks whether to
					// refresh the network. Answering No sets the flag back to false, so it never
					// stays on without a refresh. With no roads in the scene, the flag is set and
					// no refresh runs.
					if (storeActiveGUI != scr.vegetationStudioActive) 
					{
						if (scr.vegetationStudioActive) 
						{
							ERModularRoad[] roadArr = FindObjectsOfType (typeof(ERModularRoad)) as ERModularRoad[];
							if (roadArr.Length != 0) 
							{
								if (EditorUtility.DisplayDialog ("Vegetation Studio", "The road network will be refreshed.\n\nDo you want to continue?", "Yes", "No")) 
								{
									OQDDDQQCCO.OQDQCOCCOQ (scr);
								} 
								else 
								{
									scr.vegetationStudioActive = false;
								}
							}
						} 
						else 
						{
							// Turning Active off calls the static method held in scr.rmMethod once
							// for every road, with the road's GameObject as its only argument. If
							// rmMethod is null, nothing is removed.
							if (scr.rmMethod != null) 
							{
								ERModularRoad[] roadArr = FindObjectsOfType (typeof(ERModularRoad)) as ERModularRoad[];
								foreach (ERModularRoad road in roadArr) 
								{
									object[] arr2 = new object[] {road.gameObject};
									scr.rmMethod.Invoke (null, arr2);
								}
							}
						}
					}
					GUI.changed = storeGUIBool;
					
					if (!scr.vegetationStudioActive) 
					{
						GUI.enabled = false;
					}
					GUILayout.Space (10);
					// The reset is greyed out while Active is off. It copies the ten global values
					// onto every road type and then onto every road. The road values are written
					// before OCOOOODQDC and OOCDQDQQDO(false, false) run on the roads that are not
					// side objects, so those calls already see the new settings. Side objects are
					// updated last, once for the whole scene.
					if (GUILayout.Button ("Reset All Road Types And Objects")) 
					{
						if (EditorUtility.DisplayDialog ("Vegetation Studio", "This will reset all road and road types to the current global Vegetation Studio settings. This operation is permanent. Do you want to continue", "Yes", "No")) 
						{
							foreach (ERRoadTypes roadType in scr.roadTypes) 
							{
								roadType.vegetationStudioMaskLineActive = scr.vegetationStudioMaskLineActive;
								roadType.vegetationStudioGrassPerimeter = scr.vegetationStudioGrassPerimeter;
								roadType.vegetationStudioPlantPerimeter = scr.vegetationStudioPlantPerimeter;
								roadType.vegetationStudioTreePerimeter = scr.vegetationStudioTreePerimeter;
								roadType.vegetationStudioObjectPerimeter = scr.vegetationStudioObjectPerimeter;
								roadType.vegetationStudioLargeObjectPerimeter = scr.vegetationStudioLargeObjectPerimeter;
								roadType.vegetationStudioBiomeMaskActive = scr.vegetationStudioBiomeMaskActive;
								roadType.vegetationStudioBiomeMaskDistance = scr.vegetationStudioBiomeMaskDistance;
								roadType.vegetationStudioBiomeMaskBlendDistance = scr.vegetationStudioBiomeMaskBlendDistance;
								roadType.vegetationStudioBiomeMaskNoiseScale = scr.vegetationStudioBiomeMaskNoiseScale;

							}
							ERModularRoad[] roads = (ERModularRoad[])FindObjectsOfType (typeof(ERModularRoad));
							foreach (ERModularRoad road in roads) 
							{
								road.vegetationStudioMaskLineActive = scr.vegetationStudioMaskLineActive;
								road.vegetationStudioGrassPerimeter = scr.vegetationStudioGrassPerimeter;
								road.vegetationStudioPlantPerimeter = scr.vegetationStudioPlantPerimeter;
								road.vegetationStudioTreePerimeter = scr.vegetationStudioTreePerimeter;
								road.vegetationStudioObjectPerimeter = scr.vegetationStudioObjectPerimeter;
								road.vegetationStudioLargeObjectPerimeter = scr.vegetationStudioLargeObjectPerimeter;
								road.vegetationStudioBiomeMaskActive = scr.vegetationStudioBiomeMaskActive;
								road.vegetationStudioBiomeMaskDistance = scr.vegetationStudioBiomeMaskDistance;
								road.vegetationStudioBiomeMaskBlendDistance = scr.vegetationStudioBiomeMaskBlendDistance;
								road.vegetationStudioBiomeMaskNoiseScale = scr.vegetationStudioBiomeMaskNoiseScale;

								if (!road.isSideObject) 
								{
									road.OCOOOODQDC (road.vegetationStudioMaskLineActive, road.vegetationStudioBiomeMaskActive);
									road.OOCDQDQQDO (false, false);
								}
							}
							OQDDDQQCCO.UpdateSideObjectsInScene (scr);
						}
					}
					GUILayout.Space (25);
				}
			}
			GUI.enabled = true;
	
			//-------------------------------------------------------------------------------------  
			// import road data  
			//-------------------------------------------------------------------------------------  
			GUI.enabled = false;
			scr.importRoadDataFoldOut = eScr.OQOCDCCQCO (scr.importRoadDataFoldOut, " Import Road Data", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#importData");
			// Collapses the other sections. The coordinate fields are optional doubles, and each
			// label writes the field passed next to it, even where the label and the field name
			// differ.
			if (scr.importRoadDataFoldOut) 
			{
				scr.sceneSettingsFoldOut = false;
				scr.sceneRoadsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.sidewalksFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
				scr.terrainManagementFoldOut = false;
				scr.lodGroupsFoldOut = false;
				scr.aiTrafficFoldout = false;
	
				EROCOCCQQDODEditor.OODCQDCODC (scr);
			
				GUILayout.Space (10);
				GUILayout.Label ("Global Terrain Coordinates (optional)", EditorStyles.boldLabel);
				EditorGUILayout.Space ();
				scr.osmTerrainRightLat = EditorGUILayout.DoubleField ("Top Latitude", scr.osmTerrainRightLat);
				scr.osmTerrainLeftLat = EditorGUILayout.DoubleField ("Bottom Latitude", scr.osmTerrainLeftLat);
				scr.osmTerrainTopLon = EditorGUILayout.DoubleField ("Left Longitude", scr.osmTerrainTopLon);
				scr.osmTerrainBottomLon = EditorGUILayout.DoubleField ("Right Longitude", scr.osmTerrainBottomLon);
				EditorGUILayout.Space ();
				GUILayout.Space (10);
				// kmlFlag is cleared on every draw while this section is open. The KML part
				// further down clears osmFlag the same way.
				scr.kmlFlag = false;
				EditorGUILayout.LabelField ("OSM Import: ", EditorStyles.boldLabel);
				EditorGUILayout.Space ();
	
				// motorway 
				//-------------------------------------------------------------------------------------  
				EditorGUILayout.BeginHorizontal ();
				// Each OSM row pairs an include flag with a popup. The popup stores an index into
				// ERRoadTypes.RoadNames(scr.roadTypes), so reordering or removing road types
				// changes which type a stored index points to. The popup is greyed out when the
				// row's flag is off.
				GUILayout.Label ("Motorway", GUILayout.Width (125));
				scr.osmMotorwayFlag = EditorGUILayout.Toggle ("", scr.osmMotorwayFlag, GUILayout.Width (20));
				if (!scr.osmMotorwayFlag)
					GUI.enabled = false;
				scr.osmMotorway = EditorGUILayout.Popup ("", scr.osmMotorway, ERRoadTypes.RoadNames (scr.roadTypes));
				EditorGUILayout.EndHorizontal ();
	
				// motorway link 
				//-------------------------------------------------------------------------------------  
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Motorway Link", GUILayout.Width (125));
				scr.osmMotorwayLinkFlag = EditorGUILayout.Toggle ("", scr.osmMotorwayLinkFlag, GUILayout.Width (20));
				
				if (!scr.osmMotorwayLinkFlag)
					GUI.enabled = false;
				scr.osmMotorwayLink = EditorGUILayout.Popup ("", scr.osmMotorwayLink, ERRoadTypes.RoadNames (scr.roadTypes));
				EditorGUILayout.EndHorizontal ();
	
				// trunk 
				//------------------------------------------------------------------------------------- 
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Trunk Road", GUILayout.Width (125));
				scr.osmTrunkFlag = EditorGUILayout.Toggle ("", scr.osmTrunkFlag, GUILayout.Width (20));
				
				if (!scr.osmTrunkFlag)
					GUI.enabled = false;
				scr.osmTrunk = EditorGUILayout.Popup ("", scr.osmTrunk, ERRoadTypes.RoadNames (scr.roadTypes));
				EditorGUILayout.EndHorizontal ();
	
				// primary road 
				//------------------------------------------------------------------------------------- 		
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Primary Road", GUILayout.Width (125));
				scr.osmPrimaryFlag = EditorGUILayout.Toggle ("", scr.osmPrimaryFlag, GUILayout.Width (20));
				
				if (!scr.osmPrimaryFlag)
					GUI.enabled = false;
				scr.osmPrimary = EditorGUILayout.Popup ("", scr.osmPrimary, ERRoadTypes.RoadNames (scr.roadTypes));
				EditorGUILayout.EndHorizontal ();
	
				// secondary road 
				//------------------------------------------------------------------------------------- 		
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Secondary Road", GUILayout.Width (125));
				scr.osmSecondaryFlag = EditorGUILayout.Toggle ("", scr.osmSecondaryFlag, GUILayout.Width (20));
				
				if (!scr.osmSecondaryFlag)
					GUI.enabled = false;
				scr.osmSecondary = EditorGUILayout.Popup ("", scr.osmSecondary, ERRoadTypes.RoadNames (scr.roadTypes));
				EditorGUILayout.EndHorizontal ();
	
				// tertiary road 
				//------------------------------------------------------------------------------------- 		
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Tertiary Road", GUILayout.Width (125));
				scr.osmTertiaryFlag = EditorGUILayout.Toggle ("", scr.osmTertiaryFlag, GUILayout.Width (20));
				
				if (!scr.osmTertiaryFlag)
					GUI.enabled = false;
				scr.osmTertiary = EditorGUILayout.Popup ("", scr.osmTertiary, ERRoadTypes.RoadNames (scr.roadTypes));
				EditorGUILayout.EndHorizontal ();
	
				// residential road 
				//------------------------------------------------------------------------------------- 		
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Residential Road", GUILayout.Width (125));
				scr.osmResidentialFlag = EditorGUILayout.Toggle ("", scr.osmResidentialFlag, GUILayout.Width (20));
				
				if (!scr.osmResidentialFlag)
					GUI.enabled = false;
				scr.osmResidential = EditorGUILayout.Popup ("", scr.osmResidential, ERRoadTypes.RoadNames (scr.roadTypes));
				EditorGUILayout.EndHorizontal ();
	
				// service road 
				//------------------------------------------------------------------------------------- 		
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Service Road", GUILayout.Width (125));
				scr.osmServiceFlag = EditorGUILayout.Toggle ("", scr.osmServiceFlag, GUILayout.Width (20));
				
				if (!scr.osmServiceFlag)
					GUI.enabled = false;
				scr.osmService = EditorGUILayout.Popup ("", scr.osmService, ERRoadTypes.RoadNames (scr.roadTypes));
				EditorGUILayout.EndHorizontal ();
	
				// dirt road 
				//------------------------------------------------------------------------------------- 		
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Dirt Road", GUILayout.Width (125));
				scr.osmTrackFlag = EditorGUILayout.Toggle ("", scr.osmTrackFlag, GUILayout.Width (20));
				
				if (!scr.osmTrackFlag)
					GUI.enabled = false;
				scr.osmTrack = EditorGUILayout.Popup ("", scr.osmTrack, ERRoadTypes.RoadNames (scr.roadTypes));
				EditorGUILayout.EndHorizontal ();
	
				// path 
				//------------------------------------------------------------------------------------- 		
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Path", GUILayout.Width (125));
				scr.osmPathFlag = EditorGUILayout.Toggle ("", scr.osmPathFlag, GUILayout.Width (20));
				
				if (!scr.osmPathFlag)
					GUI.enabled = false;
				scr.osmPath = EditorGUILayout.Popup ("", scr.osmPath, ERRoadTypes.RoadNames (scr.roadTypes));
				EditorGUILayout.EndHorizontal ();
	
				// raceway 
				//------------------------------------------------------------------------------------- 		
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Race Track", GUILayout.Width (125));
				scr.osmRacewayFlag = EditorGUILayout.Toggle ("", scr.osmRacewayFlag, GUILayout.Width (20));
				
				if (!scr.osmRacewayFlag)
					GUI.enabled = false;
				scr.osmRaceway = EditorGUILayout.Popup ("", scr.osmRaceway, ERRoadTypes.RoadNames (scr.roadTypes));
				EditorGUILayout.EndHorizontal ();
	
				// footway 
				//------------------------------------------------------------------------------------- 		
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Walkway", GUILayout.Width (125));
				scr.osmWalkwayFlag = EditorGUILayout.Toggle ("", scr.osmWalkwayFlag, GUILayout.Width (20));
				
				if (!scr.osmWalkwayFlag)
					GUI.enabled = false;
				scr.osmWalkway = EditorGUILayout.Popup ("", scr.osmWalkway, ERRoadTypes.RoadNames (scr.roadTypes));
				EditorGUILayout.EndHorizontal ();
	
				// unclassified road 
				//------------------------------------------------------------------------------------- 		
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Unclassified", GUILayout.Width (125));
				scr.osmUnclassifiedFlag = EditorGUILayout.Toggle ("", scr.osmUnclassifiedFlag, GUILayout.Width (20));
				
				if (!scr.osmUnclassifiedFlag)
					GUI.enabled = false;
				scr.osmUnclassified = EditorGUILayout.Popup ("", scr.osmUnclassified, ERRoadTypes.RoadNames (scr.roadTypes));
				EditorGUILayout.EndHorizontal ();
		
				// custom string 
				//------------------------------------------------------------------------------------- 		
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Custom", GUILayout.Width (125));
				scr.osmHighwayString = EditorGUILayout.TextField ("", scr.osmHighwayString, GUILayout.Width (100));
				// The custom row has no flag. An empty text field greys out its popup instead.
				if (scr.osmHighwayString == "")
					GUI.enabled = false;
				scr.osmHighwayStringInt = EditorGUILayout.Popup ("", scr.osmHighwayStringInt, ERRoadTypes.RoadNames (scr.roadTypes));
				EditorGUILayout.EndHorizontal ();
				EditorGUILayout.Space ();
				if (GUILayout.Button ("Open OSM File")) 
				{
					// OpenFilePanel returns an empty string when the dialog is cancelled, which is
					// why the path length is checked.
					string path = EditorUtility.OpenFilePanel ("Road Data Importer", "Select the OSM file", "osm, xml");
					if (path.Length != 0) 
					{
					}
				}
				GUI.enabled = false;
				if (GUILayout.Button ("Stream OSM Data")) 
				{
				}

				GUI.enabled = true;
				
				// KML options
				GUI.enabled = false;
				GUILayout.Space (15);
				scr.osmFlag = false;
				EditorGUILayout.LabelField ("KML Import: ", EditorStyles.boldLabel);
				EditorGUILayout.Space ();
	
				// custom string 
				//------------------------------------------------------------------------------------- 		
				EditorGUILayout.BeginHorizontal ();
				GUILayout.Label ("Road Type", GUILayout.Width (125));
				scr.kmlRoadType = EditorGUILayout.Popup ("", scr.kmlRoadType, ERRoadTypes.RoadNames (scr.roadTypes));
				EditorGUILayout.EndHorizontal ();
				// The height ratio field is greyed out unless source heights are used.
				scr.useOSMHeights = EditorGUILayout.ToggleLeft (" Use Source Data Height Info (KML)", scr.useOSMHeights);
				if (!scr.useOSMHeights)
					GUI.enabled = false;
				scr.heightRatio = EditorGUILayout.FloatField ("Height Ratio", scr.heightRatio);
				EditorGUILayout.Space ();
				if (GUILayout.Button ("Open KML File")) 
				{
					string path = EditorUtility.OpenFilePanel ("Road Data  Importer", "Select the KML file", "kml");
					if (path.Length != 0) 
					{
					}
				}
			}
			GUI.enabled = true;
		}

		public static string OCQCQDQOCC = "";
		public static int OOCQDOCOOQ = 0;

		/// <summary>
		/// Static label arrays. The position of each entry is the index stored by any popup or
		/// toolbar built from it.
		/// </summary>
		public static string[] OODCOCDCCC = new string[]{ "Crossing","Roundabout"};

		public static int roadShapeModeInt = 0;
		public static string[] roadTypeStrings = new string[]{"Motorway", "Primary Road", "Secondary Road", "Tertiary Road", "Dirt Track"};
		public static string[] roadShapeModeStrings = new string[]{ "Road Shape", "Sidewalks", "Lane Info"};
		public static string[] aiDriving = new string[2] {"Left-hand Traffic", "Right-hand Traffic"};
		public static string[] decalTypeStrings = new string[]{"Start / End", "Line Marking", "Stop Marking", "Main Connection Line Marking"};

		public static int OQQOCCDCOO = 0;
		public static string[] ODQDCQOOCC = new string[] {"p1","p2"};

		/// <summary>
		/// Created once by OCQOODQDOC and kept for as long as the static fields live.
		/// </summary>
		private static GUIStyle buttonStyle = null;
		private static GUIStyle pressedButtonStyle = null;
		private static bool guiFlag = false;
		public static bool roadShapeVisualFlag = false;

		/// <summary>
		/// Centres the last active scene view on splinePosV3 and places the camera height units
		/// above it. The camera turns to face along the direction from prefPosV3 toward
		/// splinePosV3. Needs a scene view that has been active, because
		/// SceneView.lastActiveSceneView is used directly.
		/// </summary>
		public static void FlyOver (Vector3 splinePosV3, Vector3 prefPosV3, float height)
		{
			SceneView sceneView = SceneView.lastActiveSceneView;
			sceneView.pivot = splinePosV3;

			// place camera at height to previous curve terminus
			Vector3 cameraPosV3 = splinePosV3;
			cameraPosV3.y += height;

			// move camera
			Camera camera = sceneView.camera;
			camera.transform.position = cameraPosV3;

			Quaternion q = Quaternion.identity;

			// Yaw is measured on the horizontal plane. Vector3.Angle returns 0..180, and the side
			// test turns it into 0..360. For example, a direction of (1,0,0) gives 90 with a side
			// of +1, so 90 is kept, while (-1,0,0) gives 90 with a side of -1 and becomes 270.
			Vector3 fromV3 = splinePosV3;
			fromV3.y = 0;
			Vector3 toV3 = prefPosV3;
			toV3.y = 0;

			Vector3 dirV3 = (fromV3 - toV3).normalized;
			float angle = Vector3.Angle (Vector3.forward, dirV3);
			if (OODDCQOCOO (Vector3.forward, dirV3, Vector3.up) == -1)
				angle = 360 - angle;


			// angle2 is the angle between the full direction and its horizontal projection. For
			// example, a spline point 10 units above prefPosV3 and 10 units away horizontally
			// gives 45.
			fromV3 = splinePosV3;
			toV3 = prefPosV3;
			dirV3 = (fromV3 - toV3).normalized;

			Vector3 dist = dirV3;
			dirV3.y = 0;
			float angle2 = Vector3.Angle (dirV3, dist);
			if (dist.y > 0)
				angle2 *= -1;

			// Euler x is the pitch and y is the yaw, with no roll. LookAtDirect then applies the
			// rotation with a view size of 10, and the repaint shows the result at once.
			Vector3  eA = new Vector3 (angle2, angle, 0);
			q.eulerAngles = eA;

			sceneView.LookAtDirect (camera.transform.position, q, 10);
			sceneView.Repaint ();
		}


		// creates a backup of the terrain(s)
		public static void BackUpTerrains (List<ERTerrain> terrainList)
		{
			ERTerrain[] erTerrainArr = null;
			string msg = "";
			bool doBackup = false;
			if (terrainList == null) 
			{
				erTerrainArr = FindObjectsOfType (typeof(ERTerrain)) as ERTerrain[];
				msg = "This will backup the terrains(s).\n\nClick Confirm if you would like to continue.";
			}
			else
			{
				erTerrainArr = terrainList.ToArray ();
				msg = "New terrains(s) have been detected.\n\nClick Yes if you would like EasyRoads3Dv3 to backup these terrains(s).";

			}
			if (EditorUtility.DisplayDialog ("EasyRoads3D", msg, "Yes", "No")) 
			{
				string bURoot = ERFileHandling.GetBackupFolder ();
				int count = 0;
				
				foreach (ERTerrain erTerrain in erTerrainArr) 
				{
					Terrain tScr = erTerrain.gameObject.GetComponent<Terrain> ();
					string guid = AssetDatabase.AssetPathToGUID (AssetDatabase.GetAssetPath (tScr.terrainData));
					// The (float) cast keeps the division from being an integer division. With
					// three terrains, the vegetation stage of the first terrain shows (0 * 3 + 1)
					// / 9.0, about 0.11.
					EditorUtility.DisplayProgressBar ("Backup Terrain Object(s)", "Backing up Terrain Heightmap" + (count+1) + " of " + erTerrainArr.Length, (count * 3 + 0) / ((float)erTerrainArr.Length * 3));
					if (erTerrain.backupObject == null) 
					{
					}
					
					// Each terrain gets a folder under the backup root named after the GUID of its
					// TerrainData asset. Terrains that share one TerrainData asset therefore write
					// to the same folder.
					string fPath = bURoot + "/" + guid + "/";
					ERFileHandling.CheckTerrainBackupFolder (fPath);
					// Each stage has its own try block, so a failure logs an error and moves on to
					// the next stage and the next terrain. The splatmap stage also runs
					// ERTerrainHandling.ODODDOCQQO.
					try 
					{
						ERTerrainHandling.GetHeightData (tScr, fPath);
					} catch 
					{
						Debug.LogError ("EasyRoads3Dv3: the heightmap backup for terrain: " + erTerrain.gameObject.name + "failed!");
					}
					EditorUtility.DisplayProgressBar ("Backup Terrain Object(s)", "Backing up Terrain Vegetation" + (count+1) + " of " + erTerrainArr.Length, (count * 3 + 1) / ((float)erTerrainArr.Length * 3));
					try {
						ERTerrainHandling.GetVegetation (tScr, fPath);
					} catch 
					{
						Debug.LogError ("EasyRoads3Dv3: the trees backup for terrain: " + erTerrain.gameObject.name + "failed!");
					}
					EditorUtility.DisplayProgressBar ("Backup Terrain Object(s)", "Backing up Terrain Splatmap " + (count+1) + " of " + erTerrainArr.Length, (count * 3 + 2) / ((float)erTerrainArr.Length * 3));
					try {
						ERTerrainHandling.GetSplatmaps (tScr, fPath);
						ERTerrainHandling.ODODDOCQQO (tScr, fPath);
					} catch 
					{
						Debug.LogError ("EasyRoads3Dv3: the splatmap backup for terrain: " + erTerrain.gameObject.name + "failed!");
					}
					count++;
				}
				Debug.Log ("Backup completed");
				EditorUtility.ClearProgressBar ();
			}
		}


	#region SceneGUI
	
		/// <summary>
		/// Draws the cross-section handles of ERPrefabEditor in the scene view, but only while that
		/// class's roadShapeVisualFlag is set.
		/// </summary>
		public static void OnSceneGUI (ERModularBase scr)
		{
			// road shape handles
			//--------------------------------------------------------------------------
			if (ERPrefabEditor.roadShapeVisualFlag) 
			{
				ERPrefabEditor.OnSceneGUI (scr.roadTypes, scr.sidewalks);
			}
		}
		
	#endregion // SceneGUI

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
			roadTypes [selType].roadShapeExtUVs2 = OQDCCQOOOC.OCOCCQOCCQ (roadTypes [selType].roadShapeData.nodes);
			OOOOQCQCCC.RebuildMainRoadShape (roadTypes [selType]);
		}

		/// <summary>
		/// Inserts a node at index. Both neighbours must exist, so index must be between 1 and
		/// nodes.Count - 2. Every parallel list gets a matching entry at the same position.
		/// </summary>
		public static void UpdateRoadShape (List<ERRoadTypes> roadTypes, int selType, int index)
		{
			// Inserting shifts node positions, so any stored lane marking and priority indices
			// would point at the wrong nodes. They are all reset to -1 once a left marking is set.
			if (roadTypes [selType].roadShapeData.outerLaneMarkingLeftIndex != -1) 
			{
				roadTypes [selType].roadShapeData.outerLaneMarkingLeftIndex = -1;
				roadTypes [selType].roadShapeData.outerLaneMarkingRightIndex = -1;
				roadTypes [selType].roadShapeData.priorityNodeIndexLeft = -1;
				roadTypes [selType].roadShapeData.priorityNodeIndexRight = -1;
			}
			// When isSymmetrical is 2, the mirror position is worked out before the first insert.
			// It is raised by one if it lies after index, because that insert shifts it. For
			// example, with 5 nodes and index 1, the mirror is 5 - 1 - 1 = 3, which becomes 4.
			int symmNode = -1;
			if (roadTypes [selType].roadShapeData.isSymmetrical == 2) 
			{	
				symmNode = roadTypes[selType].roadShapeData.nodes.Count - 1  - index;
				if (symmNode > index)
					symmNode++;
			}
			// The neighbours are read before the insert, so the new node is the midpoint of the
			// old nodes at index - 1 and index + 1, placed in front of the old node at index. For
			// example, with x = -4, -2, 0, 2, 4 and index 1, the midpoint of -4 and 0 gives -4,
			// -2, -2, 0, 2, 4.
			roadTypes [selType].roadShapeData.nodes.Insert (index , Vector2.Lerp (roadTypes [selType].roadShapeData.nodes [index - 1], roadTypes [selType].roadShapeData.nodes [index + 1], 0.5f));
			roadTypes [selType].roadShapeData.hardEdge.Insert (index , false);
			roadTypes [selType].doConnectionTri.Insert (index, true);
			roadTypes [selType].doConnectionTriExt.Insert (index, true);
			
			if (roadTypes [selType].roadShapeData.isSymmetrical == 2) 
			{
				// The mirrored insert uses the same midpoint rule at the shifted position.
				// Continuing the example, the midpoint of nodes 3 and 5 (0 and 4) goes in at 4 and
				// gives -4, -2, -2, 0, 2, 2, 4, which is symmetric about 0.
				roadTypes [selType].roadShapeData.nodes.Insert (symmNode, Vector2.Lerp(roadTypes[selType].roadShapeData.nodes[symmNode - 1], roadTypes[selType].roadShapeData.nodes[symmNode + 1], 0.5f));
				roadTypes [selType].roadShapeData.hardEdge.Insert (symmNode, false);
				roadTypes [selType].doConnectionTri.Insert (symmNode , true);
				roadTypes [selType].doConnectionTriExt.Insert (symmNode , true);
			}
			
			// As in BuildRoadShape, the extended shape copy and its UVs are rebuilt from the new
			// node list, and then the main shape is rebuilt.
			roadTypes [selType].roadShapeExt2 = new List<Vector2> (roadTypes [selType].roadShapeData.nodes);
			roadTypes [selType].roadShapeExtUVs2 = OQDCCQOOOC.OCOCCQOCCQ (roadTypes [selType].roadShapeData.nodes);
			OOOOQCQCCC.RebuildMainRoadShape (roadTypes [selType]);
			Debug.Log ("to do: if symmetrical and current node count is even and insert node would be in the middle, tyhen only add 1 node, in the middle");
			Debug.Log ("The same for remove: if symmetrical and current node count is uneven and delete node is in the middle, then only delete the middle node");
		}
		
		/// <summary>
		/// Fills roadShape and roadShapeUVs from the extended lists, leaving out the entries at the
		/// outer lane marking indices. With both indices at -1, every entry is copied.
		/// roadShapeExtUVs2 must be at least as long as roadShapeExt2.
		/// </summary>
		public static void RebuildMainRoadShape11 (List<ERRoadTypes> roadTypes, int selType)
		{
			int leftIndex = roadTypes [selType].roadShapeData.outerLaneMarkingLeftIndex;
			int rightIndex = roadTypes [selType].roadShapeData.outerLaneMarkingRightIndex;

					roadTypes [selType].roadShape.Clear ();
					roadTypes [selType].roadShapeUVs.Clear ();
			
					for (int i = 0; i < roadTypes [selType].roadShapeExt2.Count; i++) {
						if (i != leftIndex && i != rightIndex) {
							roadTypes [selType].roadShape.Add (roadTypes [selType].roadShapeExt2 [i]);
							roadTypes [selType].roadShapeUVs.Add (roadTypes [selType].roadShapeExtUVs2[i]);
						}

					}
		}

		/// <summary>
		/// Returns the sign of (fwd × targetDir) · up: 1, -1, or 0 for parallel or zero vectors.
		/// FlyOver uses it to tell which side of forward a direction lies on. For example, fwd
		/// (0,0,1) and target (1,0,0) have the cross product (0,1,0), which gives 1 with up
		/// (0,1,0).
		/// </summary>
		public static float OODDCQOCOO (Vector3 fwd, Vector3 targetDir, Vector3 up)
		{
			Vector3 perp = Vector3.Cross (fwd, targetDir);
			float dir = Vector3.Dot (perp, up);
			
			if (dir > 0.0) {
				return 1.0f;
			} else if (dir < 0.0) {
				return -1.0f;
			} else {
				return 0.0f;
			}
		}
	} // class
} // namespace
