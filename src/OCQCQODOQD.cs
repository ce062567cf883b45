/*
 * Draws the general settings panel of a modular road network and holds static helpers that frame
 * the scene view and back up terrains. OQOQODQDQD draws seven collapsible sections from fields on
 * the ERModularBase it is given. It uses the OQQODDDOOD editor for headers, foldouts and side
 * object controls, and opening any section collapses the other six. Most controls keep the old
 * value, draw the field, and run follow-up work such as rebuilding, reshaping or repainting only
 * on the frame the value changes. The static fields keep the prefab creation inputs between
 * repaints. Terrain backup and restore both use a per-terrain folder named after the GUID of the
 * terrain data asset, so a restore reads what a backup wrote for the same terrain data.
 */
using UnityEngine;
using UnityEditor;
using EasyRoads3Dv3;
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;

namespace EasyRoads3Dv3Editor
{
	/// <summary>
	/// Derives from MonoBehaviour but is used here only through its static members. The static
	/// fields act as editor-side state that survives from one inspector repaint to the next.
	/// </summary>
	public class OCQCQODOQD : MonoBehaviour
	{
		/// <summary>
		/// Text of the "New Prefab Name" field. While it is empty, the Create and Create New Prefab
		/// buttons are disabled, so a prefab is never created without a name.
		/// </summary>
		public static string OQCDOQCQOC = "";
		/// <summary>
		/// Selected index into ODDQODOOCD. The Create button uses the X crossing template for 0 and
		/// the roundabout template for 1.
		/// </summary>
		public static int OQDDDOCCOQ = 0;
		/// <summary>
		/// Labels for the Prefab Type popup. Their order must match the index branches in the
		/// Create handler: 0 is the crossing and 1 is the roundabout.
		/// </summary>
		public static string[] ODDQODOOCD = new string[]{
			"Crossing",
			"Roundabout"
		};
		/// <summary>
		/// Selected index into OQQODDDOOD.OCOCOQDQCD for the "Create Copy of" popup. The copy
		/// button appends the chosen name to the dynamic prefabs resource path.
		/// </summary>
		public static int ODDQQQQDDO = 0;
		public static string[] OQCQDOOCCC = new string[]{
			"p1",
			"p2"
		};
		/// <summary>
		/// Draws the full settings panel for one frame. scr is the road network whose fields are
		/// read and written directly; eScr supplies header, foldout and side object drawing. It
		/// calls EditorGUILayout throughout, so it must run inside an editor GUI pass. Two early
		/// returns in the local grid block end the whole panel for that frame, and the sections
		/// below it are then not drawn until the next repaint.
		/// </summary>
		public static void OQOQODQDQD( EasyRoads3Dv3.ERModularBase scr, OQQODDDOOD eScr )
		{
			
			EditorGUILayout.Space();
			#region Base 
			// Section header built by eScr.ODQOCQQCCQ from a title, a help page reference and the
			// fifth texture in scr.menuTexs.
			eScr.ODQOCQQCCQ( " General Settings", "http://docs.example/EasyRoads3D/v3/html/general_settings.html", scr.menuTexs[4] );
			GUILayout.Space( 20 );
			// Each section uses this foldout call; eScr.OCQODCQDQD returns the new open state,
			// which is stored back on scr so it persists with the object.
			scr.sceneSettingsFoldOut = eScr.OCQODCQDQD( scr.sceneSettingsFoldOut, " Scene Settings", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#sceneSettings" );
			if( scr.sceneSettingsFoldOut )
			{
				// Opening this section clears the other section flags, so at most one section
				// stays expanded after this frame. Every section repeats this with its own flag
				// left out.
				scr.sceneRoadsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.terrainManagementFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.lodGroupsFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
							
				GUILayout.Space( 10 );
				scr.minIndent = EditorGUILayout.FloatField( "Min Indent: ", scr.minIndent );
				// Clamps the typed minimum indent to at least the terrain's own minimum. For
				// example, with terrainMinIndent 2 and a typed value of 1, minIndent becomes 2.
				if( scr.terrainMinIndent > scr.minIndent ) scr.minIndent = scr.terrainMinIndent;
				scr.minSurrounding = EditorGUILayout.FloatField( "Min Surrounding: ", scr.minSurrounding );
				EditorGUILayout.Space();
				// The old value is kept so the road walk below runs only on the frame the toggle
				// flips, not on every repaint.
				bool sEdit = scr.buildSOinEditMode;
				scr.buildSOinEditMode = EditorGUILayout.ToggleLeft( " Build Side Objects in Edit Mode", scr.buildSOinEditMode );
				if( sEdit != scr.buildSOinEditMode )
				{
					// On a flip, every child road that is not itself a side object is visited.
					// Switching off passes each road to OCOQOQODDC.OODCDDCCCC right away.
					// Switching on queues the roads in RoadObjectsSoUpdates, which is cleared
					// first so entries from an earlier pass are not processed twice.
					ERModularRoad[] roads = scr.gameObject.GetComponentsInChildren<ERModularRoad>();
					scr.RoadObjectsSoUpdates.Clear();
					foreach( ERModularRoad sub in roads )
					{
						if( !sub.isSideObject )
						{
							if( !scr.buildSOinEditMode ) 
							{ 
								OCOQOQODDC.OODCDDCCCC( scr, sub ); 
							}
							else
							{
								scr.RoadObjectsSoUpdates.Add( sub );
							}
						}
					}
					
					// The queue is only filled when the option was switched on, so only that
					// direction triggers the scene-wide side object update.
					if( scr.RoadObjectsSoUpdates.Count > 0 )
					{
						OCQQOCDCQQ.UpdateSideObjectsInScene( scr );
					}
				}
				
				// The smooth normals option only applies when side objects are built in edit mode,
				// so it is greyed out otherwise. GUI.enabled is restored right after so later
				// controls stay editable.
				if( !scr.buildSOinEditMode ) GUI.enabled = false;
				scr.OQDOQQOCCC = EditorGUILayout.ToggleLeft( " Calculate Smooth Normals Side Objects in Edit Mode", scr.OQDOQQOCCC );
				if( !scr.buildSOinEditMode ) GUI.enabled = true;
				
				sEdit = scr.tangentsInEditMode;
				scr.tangentsInEditMode = EditorGUILayout.ToggleLeft( " Calculate Tangents in Edit Mode", scr.tangentsInEditMode );
				
				if( sEdit != scr.tangentsInEditMode )
				{	
					// Only switching tangents on does work here: each child road's shared mesh
					// goes to OCCCCDCOOQ.OQCOCOODCD. Switching off leaves existing meshes as they
					// are. Roads without a MeshFilter, or whose mesh is null, are skipped.
					if( scr.tangentsInEditMode )
					{
						ERModularRoad[] roads = scr.gameObject.GetComponentsInChildren<ERModularRoad>();
						scr.RoadObjectsSoUpdates.Clear();
						foreach( ERModularRoad sub in roads )
						{
							if( sub.gameObject.GetComponent<MeshFilter>() )
							{
								Mesh mesh = sub.gameObject.GetComponent<MeshFilter>().sharedMesh;
								if( mesh != null )
								{
									OCCCCDCOOQ.OQCOCOODCD( mesh );
								}
							}
						}
						if( scr.RoadObjectsSoUpdates.Count > 0 )
						{
							OCQQOCDCQQ.UpdateSideObjectsInScene( scr );
						}
					}
				}
				
				sEdit = scr.useLightProbes;
				scr.useLightProbes = EditorGUILayout.ToggleLeft( " Use Light Probes", scr.useLightProbes );
				
				if( sEdit != scr.useLightProbes )
				{	
					// A change to the light probe setting is passed on through scr.OOCCQCOOOQ; no
					// other work is done here.
					scr.OOCCQCOOOQ();
				}
				scr.enableBackWithoutRestore = EditorGUILayout.ToggleLeft( " Enable Back to Edit Mode without Terrain Restore", scr.enableBackWithoutRestore );
				EditorGUILayout.Space();
				
				GUILayout.Label( "Scene View Settings", EditorStyles.boldLabel );
				
				bool hFlag = scr.highlightRoad;
				scr.highlightRoad = EditorGUILayout.ToggleLeft( " Highlight Selected Road", scr.highlightRoad );
				// Turning any of the three highlight options on forces hideSurfaceHandles off.
				// Turning one off leaves hideSurfaceHandles unchanged.
				if( hFlag != scr.highlightRoad ) if( scr.highlightRoad ) scr.hideSurfaceHandles = false;
				
				hFlag = scr.highlightIndents;
				scr.highlightIndents = EditorGUILayout.ToggleLeft( " Highlight Indents", scr.highlightIndents );
				if( hFlag != scr.highlightIndents ) if( scr.highlightIndents ) scr.hideSurfaceHandles = false;
				
				hFlag = scr.highlightSurroundings;
				scr.highlightSurroundings = EditorGUILayout.ToggleLeft( " Highlight Surroundings", scr.highlightSurroundings );
				if( hFlag != scr.highlightSurroundings ) if( scr.highlightSurroundings ) scr.hideSurfaceHandles = false;

				sEdit = scr.hideSurfaces;
				scr.hideSurfaces = EditorGUILayout.ToggleLeft( " Hide White Surfaces", scr.hideSurfaces );
				if( sEdit != scr.hideSurfaces )
				{	
					// A change to hiding the white surfaces is applied through scr.ODDQOCCDDD.
					scr.ODDQOCCDDD();
				}

				sEdit = scr.enableSOHandles;
				scr.enableSOHandles = EditorGUILayout.ToggleLeft( " Enable Side Object Handles", scr.enableSOHandles );
				// These display options only affect scene view drawing, so a change repaints the
				// last active scene view to show the result at once instead of on the next scene
				// event.
				if( sEdit != scr.enableSOHandles ) SceneView.lastActiveSceneView.Repaint();

				sEdit = scr.displayCriticalPoints;
				scr.displayCriticalPoints = EditorGUILayout.ToggleLeft( " Display Critical Areas", scr.displayCriticalPoints );
				if( sEdit != scr.displayCriticalPoints ) SceneView.lastActiveSceneView.Repaint();

				sEdit = scr.onlyShowSelectedRoad;
				scr.onlyShowSelectedRoad = EditorGUILayout.ToggleLeft( " Only Display Markers Selected Road", scr.onlyShowSelectedRoad );
				if( sEdit != scr.onlyShowSelectedRoad ) SceneView.lastActiveSceneView.Repaint();

				// The marker handle size slider limits edits to the 0.5 to 5 range, and the
				// following check keeps the stored value at 0.5 or more. A change repaints the
				// scene view.
				float retVal = scr.markerScale;
				scr.markerScale = EditorGUILayout.Slider( "Marker Handle Size: ", scr.markerScale, 0.5f, 5f );
				if( scr.markerScale < 0.5 ) scr.markerScale = 0.5f;
				if( scr.markerScale != retVal ) SceneView.lastActiveSceneView.Repaint();
				
				retVal = scr.markerDistance;
				scr.markerDistance = EditorGUILayout.Slider( "Marker Display Distance: ", scr.markerDistance, 100f, 500f );
				if( scr.markerDistance != retVal ) SceneView.lastActiveSceneView.Repaint();

				sEdit = scr.hideLockedObjects;
				scr.hideLockedObjects = EditorGUILayout.ToggleLeft( " Exclude Locked Objects", scr.hideLockedObjects );
				if( sEdit != scr.hideLockedObjects )
				{
					// Rebuilds the static OQQODDDOOD.roadScripts list from all child roads through
					// OCQQOCDCQQ.GetActiveRoads, filtered by the new hideLockedObjects value, so
					// locked roads drop in or out of the working set right away.
					ERModularRoad[] roads = scr.gameObject.GetComponentsInChildren<ERModularRoad>();
					OQQODDDOOD.roadScripts = OCQQOCDCQQ.GetActiveRoads( roads, scr.hideLockedObjects, null, false );
					SceneView.lastActiveSceneView.Repaint();
				}

				EditorGUILayout.Space();
				
				GameObject gObject = scr.meshSurface;
				scr.meshSurface = EditorGUILayout.ObjectField( "Mesh Terrain", scr.meshSurface, typeof( GameObject ), true ) as GameObject;
				// When a new mesh terrain object is picked, its MeshCollider is cached on scr. If
				// it has none, an error is logged, but the object stays assigned. Clearing the
				// field to null leaves the previously cached collider in place.
				if( gObject != scr.meshSurface )
				{
					if( scr.meshSurface != null )
					{
						scr.meshTerrainCollider = scr.meshSurface.GetComponent<MeshCollider>();
						if( scr.meshTerrainCollider == null )
						{
							Debug.LogError( "No Mesh Collider component found!" );
						}
					}
				}
				
				GUILayout.Space( 30 );
				// The grid block keeps one global grid with size, rotation and color, and a list
				// of local grids edited one at a time through the Selected Grid popup.
				scr.gridGUIActive = EditorGUILayout.Foldout( scr.gridGUIActive, "Grid Control" );
				if( scr.gridGUIActive )
				{
					GUILayout.Label( " Global Grid", EditorStyles.boldLabel );
					sEdit = scr.globalGridActive;
					scr.globalGridActive = EditorGUILayout.Toggle( "    Active", scr.globalGridActive );
					if( sEdit != scr.globalGridActive ) {
						SceneView.lastActiveSceneView.Repaint();
					}
					float retNum = 0;
					scr.globalGridSize = EditorGUILayout.FloatField( "    Grid Cell Size: ", scr.globalGridSize );
					retNum = scr.globalGridRotation;
					scr.globalGridRotation = EditorGUILayout.FloatField( "    Grid Rotation: ", scr.globalGridRotation );
					// Only a change of global rotation calls OOOQODDQOQ.OOCCODQQDO. Size changes
					// take effect without a call, and color changes only repaint.
					if( retNum != scr.globalGridRotation ) 
					{
						OOOQODDQOQ.OOCCODQQDO( scr );
					}
					Color tempColor = scr.globalGridColor;
					scr.globalGridColor = EditorGUILayout.ColorField( "    Grid Color: ", scr.globalGridColor );
					if( tempColor != scr.globalGridColor ) SceneView.lastActiveSceneView.Repaint();
					EditorGUILayout.Space();
					
					
					GUILayout.Label( " Local Grids", EditorStyles.boldLabel );

					GUI.SetNextControlName( "SelectedGrid" );
					
					int retINt = scr.selectedLocalGrid;
					// The popup lists names from ERLocalGrid.GridNames. When the selection
					// changes, scr.localGridActive is copied from the newly selected grid so the
					// shared flag matches it.
					scr.selectedLocalGrid = EditorGUILayout.Popup( "    Selected Grid", scr.selectedLocalGrid, ERLocalGrid.GridNames( scr ) );
					if( retINt != scr.selectedLocalGrid ) 
					{ 
						scr.localGridActive = scr.localGrids[ scr.selectedLocalGrid ].gridActive;
					}

					if( scr.localGrids.Count > 0 )
					{
						// An index left past the end of the list, for example after grids were
						// removed elsewhere, is reset to 0. The panel returns at once for this
						// frame and shows grid 0 on the next repaint.
						if( scr.selectedLocalGrid >= scr.localGrids.Count ) 
						{
							scr.selectedLocalGrid = 0;
							return;
						}
						
						ERLocalGrid lGrid = scr.localGrids[ scr.selectedLocalGrid ];
						
						// A null entry at the selected index makes the whole local grid list be
						// cleared, and drawing stops for this frame.
						if( lGrid == null )
						{
							scr.localGrids.Clear();
							return;
						}
						
						sEdit = lGrid.gridActive;
						lGrid.gridActive = EditorGUILayout.Toggle( "    Active", lGrid.gridActive );
						// The active flag of the selected grid is mirrored into
						// scr.localGridActive, and the scene view is repainted so the grid appears
						// or disappears at once.
						if( sEdit != lGrid.gridActive )
						{
							scr.localGridActive = lGrid.gridActive;
							SceneView.lastActiveSceneView.Repaint();
						}

						lGrid.name = EditorGUILayout.TextField( "    Name", lGrid.name );
						
						retNum = lGrid.gridSize;
						lGrid.gridSize = EditorGUILayout.FloatField( "    Grid Cell Size: ", lGrid.gridSize );
						// A new cell size invalidates the old origin offsets, so they are zeroed
						// first. Grid coordinates are then recomputed, the stored origin
						// lGrid.OOCCDDCOQO is snapped to the new grid, and the offsets are set
						// again from the origin and its snapped position.
						if( retNum != lGrid.gridSize )
						{
							lGrid.xOffset = 0;
							lGrid.yOffset = 0;
							OOOQODDQOQ.SetLocalGridCoords( scr );

							Vector3 offsetPos = OOOQODDQOQ.SnapToLocalGrid( scr, lGrid.OOCCDDCOQO );
							lGrid.SetOffsets( scr, lGrid.OOCCDDCOQO, offsetPos );
						}
						
						retNum = lGrid.gridRotation;
						lGrid.gridRotation = EditorGUILayout.FloatField( "    Grid Rotation: ", lGrid.gridRotation );
						// A rotation change takes the same steps as a size change: zero the
						// offsets, recompute the coordinates, snap the stored origin and reapply
						// the offsets.
						if( retNum != lGrid.gridRotation )
						{
							lGrid.xOffset = 0;
							lGrid.yOffset = 0;
							OOOQODDQOQ.SetLocalGridCoords( scr );
							Vector3 offsetPos = OOOQODDQOQ.SnapToLocalGrid( scr, lGrid.OOCCDDCOQO );
							lGrid.SetOffsets( scr, lGrid.OOCCDDCOQO, offsetPos );
						}
							
						tempColor = lGrid.gridColor;
						lGrid.gridColor = EditorGUILayout.ColorField( "    Grid Color: ", lGrid.gridColor );
						if( tempColor != lGrid.gridColor ) SceneView.lastActiveSceneView.Repaint();
						
						EditorGUILayout.Space();
						
						// Both buttons need a source for position or direction, either
						// scr.OCQDDODOQO or scr.ODDDDDOCCDScript, and are disabled when both are
						// null. When both are set, the marker at index OCCDCQCOQC on OCQDDODOQO
						// wins.
						if( scr.OCQDDODOQO == null && scr.ODDDDDOCCDScript == null ) GUI.enabled = false;
						if( GUILayout.Button( "Set Local Grid Origin" ) )
						{
							// Moves the local grid origin to the chosen position. The offsets are
							// zeroed before snapping, and then set from the raw position and its
							// snapped counterpart.
							Vector3 pos;
							if( scr.OCQDDODOQO != null )
							{
								pos = scr.OCQDDODOQO.markersExt[ scr.OCCDCQCOQC ].position;
							}
							else
							{
								pos = scr.ODDDDDOCCDScript.transform.position;
							}
							lGrid.xOffset = 0;
							lGrid.yOffset = 0;
							Vector3 offsetPos = OOOQODDQOQ.SnapToLocalGrid( scr, pos );
							lGrid.SetOffsets( scr, pos, offsetPos );
						}
						
						if( GUILayout.Button( "Set Local Grid Rotation" ) )
						{
							Vector3 pos;
							if( scr.OCQDDODOQO != null )
							{
								pos = scr.OCQDDODOQO.markersExt[ scr.OCCDCQCOQC ].direction;
							}
							else
							{
								pos = scr.ODDDDDOCCDScript.transform.forward;
							}

							// Flattens the direction to the ground plane and measures its unsigned
							// angle to +Z (0 to 180). When OQQCQCOCOQ.OODDCDQQQQ returns -1, the
							// angle becomes 360 minus itself, so it covers the full circle.
							pos.y = 0;
							float angle = Vector3.Angle( pos.normalized, Vector3.forward );
							if( OQQCQCOCOQ.OODDCDQQQQ( Vector3.forward, pos.normalized, Vector3.up ) == -1 ) angle = 360-angle;
							// Folds angles between 90 and 270 by subtracting 180, so a direction
							// and its reverse give the same grid orientation. For example, 135
							// becomes -45, which equals the 315 that the opposite direction keeps
							// unchanged; 225 becomes 45.
							if( (angle > 90 && angle <= 180) || (angle > 180 && angle < 270)) angle -= 180;
							lGrid.gridRotation = angle;
							
							lGrid.xOffset = 0;
							lGrid.yOffset = 0;
							OOOQODDQOQ.SetLocalGridCoords( scr );
							Vector3 offsetPos = OOOQODDQOQ.SnapToLocalGrid( scr, lGrid.OOCCDDCOQO );
							lGrid.SetOffsets( scr, lGrid.OOCCDDCOQO, offsetPos );
						}
						// Re-enables the GUI after the two origin and rotation buttons, which may
						// have been disabled together.
						GUI.enabled = true;
						
						EditorGUILayout.Space();
						if( GUILayout.Button( "Delete Selected Local Grid" ) )
						{
							// Removes the selected grid and falls back to the first one. The range
							// check above handles the case where the list is now empty or shorter.
							scr.localGrids.RemoveAt( scr.selectedLocalGrid );
							scr.selectedLocalGrid = 0;
						}
					}
					if( GUILayout.Button( "Add Local Grid" ) )
					{
						// Appends a grid built by ERLocalGrid.CreateInstance and selects it, so
						// its settings show on the next repaint.
						scr.localGrids.Add( ERLocalGrid.CreateInstance( scr ) );
						scr.selectedLocalGrid = scr.localGrids.Count-1;
					}
				}
				GUILayout.Space( 30 );

				if( GUILayout.Button( "Refresh Road Network" ) )
				{
					// Rebuilds the road network through OCQQOCDCQQ.OQDCQOQCQC on demand.
					OCQQOCDCQQ.OQDCQOQCQC( scr );
				}
				EditorGUILayout.Space();
				
			}
			
			#endregion
			
			#region road types
			
			scr.sceneRoadsFoldOut = eScr.OCQODCQDQD( scr.sceneRoadsFoldOut, " Default Road Types", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#roadtypes" );
			if( scr.sceneRoadsFoldOut )
			{
				scr.sceneSettingsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
				scr.terrainManagementFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.lodGroupsFoldOut = false;
			}
			
			if( scr.sceneRoadsFoldOut )
			{
				GUILayout.Space( 10 );

				// Adding project road types is only enabled while scr.updateRoadPresetsAlert is
				// set. Managing them is always available. Both buttons open an
				// ERSideObjectImporter utility window and differ only in manageType, 0 or 1.
				if( !scr.updateRoadPresetsAlert ) GUI.enabled = false;
				if( GUILayout.Button( "Add Project Road Types" ) )
				{
					ERSideObjectImporter em = ScriptableObject.CreateInstance<ERSideObjectImporter>() as ERSideObjectImporter;
					em.manageType = 0;
					em.SetRoadTypes( scr );
					em.ShowUtility();
				}
				GUI.enabled = true;
				
				if( GUILayout.Button( "Manage Project Road Types" ) )
				{
					ERSideObjectImporter em = ScriptableObject.CreateInstance<ERSideObjectImporter>() as ERSideObjectImporter;
					em.manageType = 1;
					em.SetRoadTypes( scr );
					em.ShowUtility();
				}
				
				if( GUILayout.Button( "Add New Road Type" ) )
				{
					// The road type popup is offset by one from roadTypes: index 0 selects
					// nothing, and index n edits roadTypes[n - 1]. The new type receives Count + 1
					// as its constructor argument and is then selected.
					scr.roadTypes.Add( new ERRoadTypes( scr.roadTypes.Count+1 ) );
					scr.selectedRoadType = scr.roadTypes.Count;
					// Starts the new type with the material named by the current material popup,
					// loaded from Resources under Materials/roads. The name must match an asset
					// there, or the material ends up null.
					scr.roadTypes[ scr.selectedRoadType - 1 ].roadMaterial = Resources.Load( "Materials/roads/" + scr.roadMaterials[ scr.selectedMaterial] ) as Material;
					
					scr.roadTypes[ scr.selectedRoadType - 1 ].roadShape.Clear();
					// The default cross-section is a flat two-point profile centred on the road.
					// With a width of 6 the points are (-3, 0) and (3, 0), and both UV lists get 0
					// and 1 so the texture spans the full width.
					scr.roadTypes[ scr.selectedRoadType - 1 ].roadShape.Add( new Vector2( ( -scr.roadTypes[ scr.selectedRoadType - 1 ].roadWidth ) * 0.5F,0 ) );
					scr.roadTypes[ scr.selectedRoadType - 1 ].roadShape.Add( new Vector2( scr.roadTypes[ scr.selectedRoadType - 1 ].roadWidth * 0.5F,0 ) );
					
					scr.roadTypes[ scr.selectedRoadType - 1 ].roadShapeUVs.Clear();
					scr.roadTypes[ scr.selectedRoadType - 1 ].roadShapeUVs.Add( 0 );
					scr.roadTypes[ scr.selectedRoadType - 1 ].roadShapeUVs.Add( 1 );
					
					scr.roadTypes[ scr.selectedRoadType - 1 ].roadShapeUVs2.Clear();
					scr.roadTypes[ scr.selectedRoadType - 1 ].roadShapeUVs2.Add( 0 );
					scr.roadTypes[ scr.selectedRoadType - 1 ].roadShapeUVs2.Add( 1 );
					
					// Fills the new type's side object list from the scene's side objects
					// (scr.QOQDQOOQDDQOOQ) through OCOQOQODDC.OCOCOQDOQC, so the type starts with
					// an entry for each available side object.
					OCOQOQODDC.OCOCOQDOQC( scr.QOQDQOOQDDQOOQ, ref scr.roadTypes[ scr.roadTypes.Count - 1 ].soDataExt );
				}
				EditorGUILayout.Space();
				
				int tSelectedRoadType = scr.selectedRoadType;
				scr.selectedRoadType = EditorGUILayout.Popup( "Road Types", scr.selectedRoadType, ERRoadTypes.RoadNames( scr.roadTypes ) );
				// rts stays 0 when nothing is selected, so the disabled fields below then show
				// roadTypes[0]. The fields index roadTypes[rts] without a check, so at least one
				// road type must exist.
				int rts = 0;
				if( scr.selectedRoadType > 0 )
				{
					rts = scr.selectedRoadType-1;
					if( tSelectedRoadType != scr.selectedRoadType )
					{
						// On a new selection, a zero subSegments value is derived from the shape:
						// a profile of 5 points gives 4 segments. If it is still 0, it becomes 1.
						// The side object list is then synced with the scene's side objects.
						if( scr.roadTypes[ rts ].roadShape.Count > 0 && scr.roadTypes[ rts ].subSegments == 0 ) scr.roadTypes[ rts ].subSegments = scr.roadTypes[ rts ].roadShape.Count-1;
						if( scr.roadTypes[ rts ].subSegments == 0 ) scr.roadTypes[ rts ].subSegments = 1;
						
						OCOQOQODDC.OCOCOQDOQC( scr.QOQDQOOQDDQOOQ, ref scr.roadTypes[ rts ].soDataExt );
					}
				}	
				EditorGUILayout.Space();
			
				if( scr.selectedRoadType == 0 ) GUI.enabled = false;
				
				// GUI.changed is saved and cleared so that the check at the end of this section
				// sees only edits made to the road type. The saved value is restored afterwards so
				// callers still see earlier changes.
				bool aFlag = GUI.changed;
				GUI.changed = false;
				
				scr.roadTypes[rts].roadTypeName = EditorGUILayout.TextField( "Road Name", scr.roadTypes[rts].roadTypeName );
				scr.roadTypes[rts].faceDistance = EditorGUILayout.FloatField( "Resolution", scr.roadTypes[rts].faceDistance );
				// A zero or negative resolution is replaced with 2, so the face distance stays
				// positive.
				if( scr.roadTypes[rts].faceDistance <= 0 ) scr.roadTypes[rts].faceDistance = 2;
				
				float retValYMin = scr.roadTypes[rts].randomMinYPosition;
				float retValYMax = scr.roadTypes[rts].randomMaxYPosition;
				// Each min/max pair is edited with OCQQOCDCQQ.ERMinMaxSlider at the current view
				// width on temporary copies. The road type is written only when one end changed.
				// The limits are -1 to 1 for the Y offset, 1 to 100 for the bumpiness distance,
				// -10 to 10 for tilting and 0 to 100 for the tilting distance.
				OCQQOCDCQQ.ERMinMaxSlider( "Bumpiness Y Offset", OQQODDDOOD.currentViewWidth, ref retValYMin, ref retValYMax, -1, 1 );
				if( retValYMin != scr.roadTypes[rts].randomMinYPosition || scr.roadTypes[rts].randomMaxYPosition != retValYMax )
				{
					scr.roadTypes[rts].randomMinYPosition = retValYMin;
					scr.roadTypes[rts].randomMaxYPosition = retValYMax;
				}
				
				float retValRMin = scr.roadTypes[rts].minRandomYPositionDistance;
				float retValRMax = scr.roadTypes[rts].maxRandomYPositionDistance;
				OCQQOCDCQQ.ERMinMaxSlider( "Bumpiness Distance", OQQODDDOOD.currentViewWidth, ref retValRMin, ref retValRMax, 1, 100 );
				if( retValRMin != scr.roadTypes[rts].minRandomYPositionDistance || scr.roadTypes[rts].maxRandomYPositionDistance != retValRMax )
				{
					scr.roadTypes[rts].minRandomYPositionDistance = retValRMin;
					scr.roadTypes[rts].maxRandomYPositionDistance = retValRMax;
				}
				
				float retValMin = scr.roadTypes[rts].randomMinRotation;
				float retValMax = scr.roadTypes[rts].randomMaxRotation;
				OCQQOCDCQQ.ERMinMaxSlider( "Random Tilting Angle", OQQODDDOOD.currentViewWidth, ref retValMin, ref retValMax, -10, 10 );
				if( retValMin != scr.roadTypes[rts].randomMinRotation || scr.roadTypes[rts].randomMaxRotation != retValMax )
				{
					scr.roadTypes[rts].randomMinRotation = retValMin;
					scr.roadTypes[rts].randomMaxRotation = retValMax;
				}
				
				retValMin = scr.roadTypes[rts].minRandomRotationDistance;
				retValMax = scr.roadTypes[rts].maxRandomRotationDistance;
				OCQQOCDCQQ.ERMinMaxSlider( "Tilting Distance", OQQODDDOOD.currentViewWidth, ref retValMin, ref retValMax, 0, 100 );
				if( retValMin != scr.roadTypes[rts].minRandomRotationDistance || scr.roadTypes[rts].maxRandomRotationDistance != retValMax )
				{
					scr.roadTypes[rts].minRandomRotationDistance = retValMin;
					scr.roadTypes[rts].maxRandomRotationDistance = retValMax;
				}
				
				scr.roadTypes[rts].angleTreshold = EditorGUILayout.FloatField( "Angle Threshold", scr.roadTypes[rts].angleTreshold );
				scr.roadTypes[rts].layer = EditorGUILayout.IntField( "Layer", scr.roadTypes[rts].layer );
				
				scr.roadTypes[rts].castShadow = EditorGUILayout.Toggle( "Cast Shadows", scr.roadTypes[rts].castShadow );
				scr.roadTypes[rts].isSideObject = EditorGUILayout.Toggle( "Side Object", scr.roadTypes[rts].isSideObject );
				// For a side object type, everything from the width down to the splatmap settings
				// is greyed out, because GUI.enabled is only set back to true before the side
				// object list.
				if( scr.roadTypes[rts].isSideObject ) GUI.enabled = false;
				
				float tempRoadWidth = scr.roadTypes[rts].roadWidth;
				scr.roadTypes[rts].roadWidth = EditorGUILayout.FloatField( "Road Width", scr.roadTypes[rts].roadWidth );
				// A zero or negative width falls back to 6.
				if( scr.roadTypes[rts].roadWidth <= 0 ) scr.roadTypes[rts].roadWidth = 6;
				
				// A change of width or sub segment count rebuilds the profile and both UV lists
				// through OCCCCDCOOQ.GetRoadShape, so the shape always matches the current width
				// and segment count.
				if( tempRoadWidth != scr.roadTypes[rts].roadWidth )
				{
					OCCCCDCOOQ.GetRoadShape( scr.roadTypes[rts].roadWidth, scr.roadTypes[rts].subSegments, ref scr.roadTypes[rts].roadShape, ref scr.roadTypes[rts].roadShapeUVs, ref scr.roadTypes[rts].roadShapeUVs2, 1 );
				}
				
				int tempSubSegments = scr.roadTypes[rts].subSegments;
				scr.roadTypes[rts].subSegments = EditorGUILayout.IntField( "Sub Segments", scr.roadTypes[rts].subSegments );
				if( tempSubSegments != scr.roadTypes[rts].subSegments )
				{
					OCCCCDCOOQ.GetRoadShape( scr.roadTypes[rts].roadWidth, scr.roadTypes[rts].subSegments, ref scr.roadTypes[rts].roadShape, ref scr.roadTypes[rts].roadShapeUVs, ref scr.roadTypes[rts].roadShapeUVs2, 1 );
				}
				
				scr.roadTypes[rts].uvTiling = EditorGUILayout.FloatField( "UV Tiling", scr.roadTypes[rts].uvTiling );
				scr.roadTypes[rts].uv4Type = EditorGUILayout.Popup( "Additional UV data", scr.roadTypes[rts].uv4Type, eScr.uv4Strings );
				// The tile distance field only appears when the additional UV data option is 1.
				if( scr.roadTypes[rts].uv4Type == 1 )
				{
					float dComp = scr.roadTypes[rts].detailDistance;
					scr.roadTypes[rts].detailDistance = EditorGUILayout.FloatField( "   Tile Distance: ", scr.roadTypes[rts].detailDistance );
				}
				
				int sMat = scr.selectedMaterial;
				scr.selectedMaterial = EditorGUILayout.Popup( "Road Material", scr.selectedMaterial, scr.roadMaterials );
				// Choosing a material in the popup loads it from Resources under Materials/roads.
				// The object field below can still replace it with any material, and its result is
				// what is stored.
				if( sMat != scr.selectedMaterial )
				{
					scr.roadTypes[rts].roadMaterial = Resources.Load( "Materials/roads/" + scr.roadMaterials[ scr.selectedMaterial] ) as Material;
				}
				scr.roadTypes[rts].roadMaterial = EditorGUILayout.ObjectField( " ", scr.roadTypes[rts].roadMaterial, typeof( Material ), true ) as Material;
				
				int sConn = scr.selectedConnectionMaterial;
				scr.selectedConnectionMaterial = EditorGUILayout.Popup( "Connection Material", scr.selectedConnectionMaterial, scr.connectionMaterials );
				// The connection material works the same way, but its popup loads from the
				// Materials/crossings resource folder.
				if( sConn != scr.selectedConnectionMaterial )
				{
					scr.roadTypes[rts].connectionMaterial = Resources.Load( "Materials/crossings/" + scr.connectionMaterials[ scr.selectedConnectionMaterial] ) as Material;
				}
				scr.roadTypes[rts].connectionMaterial = EditorGUILayout.ObjectField( " ", scr.roadTypes[rts].connectionMaterial, typeof( Material ), true ) as Material;
				
				scr.roadTypes[rts].terrainDeformation = EditorGUILayout.Toggle( "Terrain Deformation", scr.roadTypes[rts].terrainDeformation );
				
				EditorGUILayout.Space();
				GUILayout.Label( "Terrain Spatmap Settings", EditorStyles.boldLabel );
				scr.roadTypes[rts].splatMapActive = EditorGUILayout.Toggle( "Activate", scr.roadTypes[rts].splatMapActive );
				// The splatmap texture, expand, smooth and opacity fields are greyed out while the
				// splatmap option is off.
				if( !scr.roadTypes[rts].splatMapActive ) GUI.enabled = false;
				scr.roadTypes[rts].splatIndex = EditorGUILayout.Popup( "Splatmap Texture", scr.roadTypes[rts].splatIndex, scr.terrainSplatTextures );
				scr.roadTypes[rts].expandLevel = EditorGUILayout.IntField( "Expand", scr.roadTypes[rts].expandLevel );
				
				// Expand and smooth level are each clamped to 0 to 3, and opacity to 0 to 1. For
				// example, a typed expand of 5 is stored as 3 and an opacity of -0.2 as 0.
				if( scr.roadTypes[rts].expandLevel > 3 ) scr.roadTypes[rts].expandLevel = 3;
				else if( scr.roadTypes[rts].expandLevel < 0 ) scr.roadTypes[rts].expandLevel = 0;
				
				scr.roadTypes[rts].smoothLevel = EditorGUILayout.IntField( "Smooth Level", scr.roadTypes[rts].smoothLevel );
				
				if( scr.roadTypes[rts].smoothLevel > 3 ) scr.roadTypes[rts].smoothLevel = 3;
				else if( scr.roadTypes[rts].smoothLevel < 0 ) scr.roadTypes[rts].smoothLevel = 0;
				
				scr.roadTypes[rts].splatOpacity = EditorGUILayout.FloatField( "Opacity", scr.roadTypes[rts].splatOpacity );
				
				if( scr.roadTypes[rts].splatOpacity > 1 ) scr.roadTypes[rts].splatOpacity = 1;
				else if( scr.roadTypes[rts].splatOpacity < 0 ) scr.roadTypes[rts].splatOpacity = 0;
				
				EditorGUILayout.Space();
				GUI.enabled = true;
				GUILayout.Label( "Active Side Objects", EditorStyles.boldLabel );
				// The side object list is only drawn when the scene has side objects and a road
				// type is selected; otherwise a one-line message takes its place.
				if( scr.QOQDQOOQDDQOOQ.Count == 0 )
				{
					GUILayout.Label( "No Side Objects available" );
				}
				else if( scr.selectedRoadType == 0 )
				{
					GUILayout.Label( "No road type selected" );
				}
				else
				{
					bool err = false;
					for( int m = 0; m < scr.roadTypes[ rts ].soDataExt.Count; m++ )
					{
						if( scr.roadTypes[rts].soDataExt[m] != null )
						{
							EditorGUILayout.BeginHorizontal();
							// An active entry shows a checkbox, a spacer and a foldout. Opening
							// the foldout syncs that entry once through ODQQOQOCQC.SynchSoData
							// with false. An inactive entry shows only a checkbox and its name.
							if( scr.roadTypes[rts].soDataExt[m].active )
							{
								scr.roadTypes[rts].soDataExt[m].active = EditorGUILayout.Toggle( scr.roadTypes[rts].soDataExt[m].active, GUILayout.Width( 15 ) );
								GUILayout.Label( "", GUILayout.Width( 15 ) );
								bool qFlag = scr.roadTypes[rts].soDataExt[m].toggleActive;
								scr.roadTypes[rts].soDataExt[m].toggleActive = EditorGUILayout.Foldout( scr.roadTypes[rts].soDataExt[m].toggleActive, scr.roadTypes[rts].soDataExt[m].sideObject.name );
								if( qFlag != scr.roadTypes[rts].soDataExt[m].toggleActive )
								{
									if( scr.roadTypes[rts].soDataExt[m].toggleActive ) { ODQQOQOCQC.SynchSoData( scr.roadTypes[rts].soDataExt[m], false ); }
								}
							}
							else
							{
								scr.roadTypes[rts].soDataExt[m].active = EditorGUILayout.Toggle( scr.roadTypes[rts].soDataExt[m].active, GUILayout.Width( 15 ) );
								GUILayout.Label( "  " + scr.roadTypes[rts].soDataExt[m].sideObject.name );
							}
							EditorGUILayout.EndHorizontal();
							if( scr.roadTypes[rts].soDataExt[m].active )
							{
								if( scr.roadTypes[rts].soDataExt[m].toggleActive )
								{
									// For an open active entry, eScr's serialized object is bound
									// to the entry, refreshed with Update, drawn by
									// DisplayRoadSoControls, and written back with
									// ApplyModifiedProperties only when a target object is bound.
									bool updateFlag = false;
									eScr.SetSerializedRoadSO( m, false, scr.roadTypes[rts].soDataExt[m] );
									eScr.m_serSORoad.Update();
									eScr.DisplayRoadSoControls( scr.roadTypes[rts].soDataExt[m], null, m, ref updateFlag, false );
									if( eScr.m_serSORoad.targetObject != null ) eScr.m_serSORoad.ApplyModifiedProperties();
								}
							}
						}
						else
						{
							// A null entry in the side object list is logged once per frame,
							// through the err flag, rather than once for each null entry.
							if( !err ) Debug.Log( "Missing side object for road type " + scr.roadTypes[rts].roadTypeName + ", please report this" );
							err = true;
						}
					}
				}
				GUI.enabled = true;
				EditorGUILayout.Space();
				
				EditorGUILayout.Space();
				// Updating scene instances and deleting are disabled when nothing is selected or
				// when there is at most one road type.
				if( scr.roadTypes.Count <= 1 || scr.selectedRoadType == 0 ) GUI.enabled = false;
				if( GUILayout.Button( "Update Scene Instances" ) )
				{
					// Pushes the selected type to the scene. Every crossing and roundabout gets
					// UpdateToRoadType, and crossings also collect the roads they touch in
					// roadHits. Then every road whose roadType equals the type's id and that has
					// neither a start nor an end prefab script is updated through
					// ERRoadTypes.OOOOQQDCOO.
					double id = scr.roadTypes[rts].id;
					List<ERModularRoad> roadHits = new List<ERModularRoad>();
					
					ERCrossings[] crosses = FindObjectsOfType( typeof( ERCrossings ) ) as ERCrossings[];
					foreach( ERCrossings cross in crosses ) 
					{
						cross.UpdateToRoadType( scr.roadTypes[rts], ref roadHits );
					}
					
					ERRoundabouts[] rounds = FindObjectsOfType( typeof( ERRoundabouts ) ) as ERRoundabouts[];
					foreach( ERRoundabouts rround in rounds ) 
					{
						rround.UpdateToRoadType( scr.roadTypes[rts] );
					}
					
					ERModularRoad[] roadss = FindObjectsOfType( typeof( ERModularRoad ) ) as ERModularRoad[];
					foreach( ERModularRoad sRoad in roadss )
					{
						if( sRoad.roadType == id )
						{
							if( sRoad.startPrefabScript == null && sRoad.endPrefabScript == null  )
							{
								ERRoadTypes.OOOOQQDCOO( scr.roadTypes[rts], sRoad );
							}
						}
					}
				}
				EditorGUILayout.Space();
				if( GUILayout.Button( "Delete Selected Road Type" ) )
				{
					// Removes the type behind the popup index (index minus one) and resets both
					// the selected and new road type selections to 0.
					scr.roadTypes.RemoveAt( scr.selectedRoadType - 1 );
					scr.selectedRoadType = 0;
					scr.selectedNewRoadType = 0;
				}
				GUI.enabled = true;
				// Any edit made in this section while a type is selected refreshes that type's
				// timestamp through UpdateTimestamp.
				if( GUI.changed && scr.selectedRoadType != 0 )
				{
					scr.roadTypes[rts].UpdateTimestamp();
				}
				GUI.changed = aFlag;
				GUILayout.Space( 25 );
			}
			#endregion
			
			#region Prefabs
			scr.scenePrefabsFoldOut = eScr.OCQODCQDQD( scr.scenePrefabsFoldOut, " Crossing / Connection Prefabs", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#sceneprefabs" );
			
			if( scr.scenePrefabsFoldOut )
			{
				scr.sceneSettingsFoldOut = false;
				scr.sceneRoadsFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
				scr.terrainManagementFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.lodGroupsFoldOut = false;
			}

			if( scr.scenePrefabsFoldOut )
			{
				GUILayout.Space( 10 );
				GUILayout.Label( "Dynamic Connection Prefabs", EditorStyles.boldLabel );
				// While the name is empty, both creation buttons are greyed out. GUI.enabled is
				// set back to true only after the copy row.
				OQCDOQCQOC = EditorGUILayout.TextField( "New Prefab Name", OQCDOQCQOC );
				if( OQCDOQCQOC == "" ) GUI.enabled = false;
				GUILayout.Space( 10 );
				EditorGUILayout.BeginHorizontal();
				OQDDDOCCOQ = EditorGUILayout.Popup( "Prefab Type", OQDDDOCCOQ, ODDQODOOCD );
				if( OQCDOQCQOC == "" ) GUI.enabled = false;
				if( GUILayout.Button( "Create" ) )
				{
					// Index 0 builds from the X crossing template and 1 from the roundabout
					// template. In both cases, and for the copy button, the new object goes into
					// OQQODDDOOD.OCQQDQOOOQ and the two OQQODDDOOD flags are set to true.
					if( OQDDDOCCOQ == 0 ) 
					{
						GameObject d = OOCOCDQOOD.CreatePrefab( OQCDOQCQOC, "standard prefabs/X crossing" );
						OQQODDDOOD.OCQQDQOOOQ = d;
						OQQODDDOOD.OCQDDCCDCQ = true;
						OQQODDDOOD.OCQQCQDOCO = true;
					}
					else if( OQDDDOCCOQ == 1 ) 
					{
						GameObject d = OOCOCDQOOD.CreatePrefab( OQCDOQCQOC, "standard prefabs/roundabout" );
						OQQODDDOOD.OCQQDQOOOQ = d;
						OQQODDDOOD.OCQDDCCDCQ = true;
						OQQODDDOOD.OCQQCQDOCO = true;
					}
				}
				EditorGUILayout.EndHorizontal();
				GUILayout.Space( 5 );
				EditorGUILayout.BeginHorizontal();
				ODDQQQQDDO = EditorGUILayout.Popup( "Create Copy of", ODDQQQQDDO, OQQODDDOOD.OCOCOQDQCD );
				if( GUILayout.Button( "Create New Prefab" ) )
				{
					// Copies a dynamic prefab chosen by name from OQQODDDOOD.OCOCOQDQCD, using the
					// name typed above for the new prefab.
					GameObject d = OOCOCDQOOD.CreatePrefab( OQCDOQCQOC, "dynamic prefabs/" + OQQODDDOOD.OCOCOQDQCD[ODDQQQQDDO] );
					OQQODDDOOD.OCQQDQOOOQ = d;
					OQQODDDOOD.OCQDDCCDCQ = true;
					OQQODDDOOD.OCQQCQDOCO = true;
				}
				EditorGUILayout.EndHorizontal();
				GUILayout.Space( 10 );
				GUI.enabled = true;
				GUILayout.Label( "Custom Connection Prefabs", EditorStyles.boldLabel );
				
				if( GUILayout.Button( "Custom Prefab Editor Window" ) )
				{
					// Opening the custom prefab window first clears the prefab reference and both
					// flags that the creation buttons set. An open window is reused; otherwise a
					// new one is created at 500 by 400 before it is shown and given scr.
					OQQODDDOOD.OCQQDQOOOQ = null;
					OQQODDDOOD.OCQDDCCDCQ = false;
					OQQODDDOOD.OCQQCQDOCO = false;
					ERCustomPrefabWindow cWindow2 = null;
					if( ERCustomPrefabWindow.instance == null )
					{
						cWindow2 = ( ERCustomPrefabWindow ) ScriptableObject.CreateInstance( typeof( ERCustomPrefabWindow ) );
						cWindow2.position = new Rect( cWindow2.position.x, cWindow2.position.y, 500, 400 );
						cWindow2.titleContent = new GUIContent( "EasyRoads3D" );
					}
					else
					{
						cWindow2 = ERCustomPrefabWindow.instance;
					}
					cWindow2.Show();
					cWindow2.OCCCCDQQCC( 0, null, scr );
				}
				GUILayout.Space( 25 );
			}
			#endregion
			
			#region Default Materials
			scr.defaultMaterialsFoldOut = eScr.OCQODCQDQD( scr.defaultMaterialsFoldOut, " Materials & Textures", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#materials" );
			
			if( scr.defaultMaterialsFoldOut )
			{
				scr.sceneSettingsFoldOut = false;
				scr.sceneRoadsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.terrainManagementFoldOut = false;
				scr.lodGroupsFoldOut = false;
				GUILayout.Space( 10 );
				
				// Default materials for each kind of generated surface; they are stored directly
				// on scr.
				scr.roadMaterial = ( Material ) EditorGUILayout.ObjectField( "Road", scr.roadMaterial, typeof( Material ), true );
				scr.crossingMaterial = ( Material ) EditorGUILayout.ObjectField( "Crossing", scr.crossingMaterial, typeof( Material ), true );
				scr.roundAboutMaterial = ( Material ) EditorGUILayout.ObjectField( "Roundabout", scr.roundAboutMaterial, typeof( Material ), true );
				scr.roundAboutConnectionMaterial = ( Material ) EditorGUILayout.ObjectField( "Roundabout Connection", scr.roundAboutConnectionMaterial, typeof( Material ), true );
				scr.roundAboutRoadMaterial = ( Material ) EditorGUILayout.ObjectField( "Connected Road", scr.roundAboutRoadMaterial, typeof( Material ), true );
				scr.sidewalkMaterial = ( Material ) EditorGUILayout.ObjectField( "Sidewalk", scr.sidewalkMaterial, typeof( Material ), true );
				
				GUILayout.Space( 20 );
				int tMatSel = scr.selectedRoadMaterial;
				scr.selectedRoadMaterial = EditorGUILayout.Popup( "Road Material", scr.selectedRoadMaterial, scr.roadMaterials );
				Material mat = null;
				// A new road material choice loads the material, takes its main texture, and
				// searches the side object log for texture data on the same texture. On a match,
				// width and offsets are copied and the index remembered. Without a match, the
				// index is -1 and the defaults are width 6 with all offsets 0.
				if( tMatSel != scr.selectedRoadMaterial )
				{
					mat = Resources.Load( "Materials/roads/" + scr.roadMaterials[ scr.selectedRoadMaterial] ) as Material;
					if( mat != null )
					{
						if( mat.mainTexture != null )
						{
							scr.selectedRoadTexture = mat.mainTexture as Texture2D;
						}
					}
					
					GameObject gg = Resources.Load( "ERSideObjectsLog" ) as GameObject;
					ERSideObjectLog eLog = gg.GetComponent<ERSideObjectLog>();
					scr.roadTextureInfoIndex = -1;
					List<float> item = new List<float>();
					for( int i = 0; i < eLog.textureData.Count; i++ )
					{
						if( eLog.textureData[i].texture == mat.mainTexture )
						{
							scr.roadTextureInfoIndex = i;
							scr.selectedRoadWidth = eLog.textureData[i].roadWidth;
							scr.selectedRoadLeftOffset = eLog.textureData[i].leftOffset;
							scr.selectedRoadRightOffset = eLog.textureData[i].rightOffset;
							scr.selectedRoadLeftInnerOffset = eLog.textureData[i].leftInnerOffset;
							scr.selectedRoadRightInnerOffset = eLog.textureData[i].rightInnerOffset;
							break;
						}
					}
					
					if( scr.roadTextureInfoIndex == -1 )
					{
						scr.selectedRoadWidth = 6;
						scr.selectedRoadLeftOffset = 0;
						scr.selectedRoadRightOffset = 0;
						scr.selectedRoadLeftInnerOffset = 0;
						scr.selectedRoadRightInnerOffset = 0;
					}
				}
				scr.selectedRoadWidth = EditorGUILayout.FloatField( "  Default Road Width", scr.selectedRoadWidth );
				scr.selectedRoadLeftInnerOffset = EditorGUILayout.FloatField( "  Left Inner Offset", scr.selectedRoadLeftInnerOffset );
				scr.selectedRoadLeftOffset = EditorGUILayout.FloatField( "  Left Offset", scr.selectedRoadLeftOffset );
				scr.selectedRoadRightOffset = EditorGUILayout.FloatField( "  Right Offset", scr.selectedRoadRightOffset );
				scr.selectedRoadRightInnerOffset = EditorGUILayout.FloatField( "  Right Inner Offset", scr.selectedRoadRightInnerOffset );
				
				
				if( GUILayout.Button( "Texture Info" ) )
				{	
					// Reloads the material when it was not loaded this frame, because mat is only
					// set on the frame the popup changed.
					if( mat == null ) 
					{
						mat = Resources.Load( "Materials/roads/" + scr.roadMaterials[ scr.selectedRoadMaterial] ) as Material;
					}
					
					GameObject gg = Resources.Load( "ERSideObjectsLog" ) as GameObject;
					ERSideObjectLog eLog = gg.GetComponent<ERSideObjectLog>();
					
					List<float> item = new List<float>();
					// The texture editor gets four values: left inner, left, 1 minus right inner
					// and 1 minus right. For example, right inner 0.05 and right 0.02 become 0.95
					// and 0.98; since 0.98 is not below 0.95, the last value is lowered to 0.90.
					item.Add( scr.selectedRoadLeftInnerOffset );
					item.Add( scr.selectedRoadLeftOffset );
					item.Add( 1-scr.selectedRoadRightInnerOffset );
					item.Add( 1-scr.selectedRoadRightOffset );
					if( item.Count == 0 )
					{
						item.Add( 0 );
						item.Add( 0.1F );
						item.Add( 1 );
						item.Add( 0.9F );
					}
					if( item[3] >= item[ 2 ] ) item[ 3 ] = item[ 2 ] - 0.05F;
					
					ODQOODQOCC eWindow = null;
					// An open texture editor is reused, otherwise a new one is created. It is
					// given the matched log index (-1 for none), the offsets and the main texture,
					// and is flagged as texture info for scr.
					if( ODQOODQOCC.instance == null )
					{
						eWindow = ( ODQOODQOCC ) ScriptableObject.CreateInstance( typeof( ODQOODQOCC ) );
					}
					else
					{
						eWindow = ODQOODQOCC.instance;
					}
					eWindow.position = new Rect( eWindow.position.x, 	eWindow.position.y, 500, 400 );
					eWindow.titleContent = new GUIContent( "Texture Editor" );
					eWindow.Show();
					eWindow.OCCCCDQQCC( scr.roadTextureInfoIndex, null, item, mat.mainTexture, null, null,  null, null, null, null, null );
					eWindow.OCDOCQQDDQ.textureInfoFlag = true;
					eWindow.OCDOCQQDDQ.baseScript = scr;
				}
				
				GUILayout.Space( 5 );
				if( GUILayout.Button( "Save Changes" ) )
				{
					GameObject gg = Resources.Load( "ERSideObjectsLog" ) as GameObject;
					ERSideObjectLog eLog = gg.GetComponent<ERSideObjectLog>();
					
					// Saving overwrites the matched log entry, or appends a new ERTexture and
					// stores its index so the next save overwrites it instead of adding a
					// duplicate. The log is then refreshed.
					if( scr.roadTextureInfoIndex != -1 )
					{
						eLog.textureData[ scr.roadTextureInfoIndex ].roadWidth = scr.selectedRoadWidth;	
						eLog.textureData[ scr.roadTextureInfoIndex ].leftOffset = scr.selectedRoadLeftOffset;
						eLog.textureData[ scr.roadTextureInfoIndex ].rightOffset = scr.selectedRoadRightOffset;
						eLog.textureData[ scr.roadTextureInfoIndex ].leftInnerOffset = scr.selectedRoadLeftInnerOffset;
						eLog.textureData[ scr.roadTextureInfoIndex ].rightInnerOffset = scr.selectedRoadRightInnerOffset;
					}
					else
					{
						eLog.textureData.Add( new ERTexture( scr.selectedRoadTexture, scr.selectedRoadWidth, scr.selectedRoadLeftOffset, scr.selectedRoadRightOffset, scr.selectedRoadLeftInnerOffset, scr.selectedRoadRightInnerOffset ) );
						scr.roadTextureInfoIndex = eLog.textureData.Count-1;
					}
					OCQQOCDCQQ.RefreshSideObjectsLog();
				}
				
				GUILayout.Space( 5 );
				if( GUILayout.Button( "Texture Utility" ) )
				{
					ERTextureUtility eWindow = null;
					if( ERTextureUtility.instance == null )
					{
						eWindow = ( ERTextureUtility ) ScriptableObject.CreateInstance( typeof( ERTextureUtility ) );
					}
					else
					{
						eWindow = ERTextureUtility.instance;
					}
					// The texture utility window, reused when already open, is given the current
					// width, both outer offsets and the selected road texture before it is shown.
					eWindow.roadWidth = scr.selectedRoadWidth;
					eWindow.leftIndent = scr.selectedRoadLeftOffset;
					eWindow.rightIndent = scr.selectedRoadRightOffset;
					eWindow.sourceTex = scr.selectedRoadTexture;
					eWindow.ShowUtility();
				}
				
				scr.targetMaterial = ( Material ) EditorGUILayout.ObjectField( "Target Material", scr.targetMaterial, typeof( Material ), true );
				scr.sourceTerrain = ( Terrain ) EditorGUILayout.ObjectField( "Source Terrain", scr.sourceTerrain, typeof( Terrain ), true );
				
				// Building needs a target material. Only when one is set does a missing source
				// terrain fall back to Terrain.activeTerrain, and only with both set are the
				// terrain layers copied.
				if( GUILayout.Button( "Build Material" ) )
				{
					if( scr.targetMaterial == null )
					{
						Debug.Log( "EasyRoads3Dv3: This procedure requires a Target Material" );
					}
					else if( scr.sourceTerrain == null )
					{
						scr.sourceTerrain = Terrain.activeTerrain;
					}
					if( scr.sourceTerrain == null )
					{
						Debug.Log( "EasyRoads3Dv3: This procedure requires either a Source Terrain or an active Terrain in the scene" );
					}
					else if( scr.targetMaterial != null )
					{
						TerrainData tData = scr.sourceTerrain.terrainData;
						float tWidth = tData.size.x;
						float tLength = tData.size.z;
						
						// Only the first four splat prototypes are copied, into slots _Splat0 to
						// _Splat3 with matching normal, metallic and smoothness slots. The texture
						// scale is terrain size divided by tile size; a terrain 1000 wide with a
						// tile of 15 repeats about 66.7 times.
						for( int i = 0; i < tData.splatPrototypes.Length; i++ )
						{
							if( i < 4 )
							{
								scr.targetMaterial.SetTexture( "_Splat"+i, tData.splatPrototypes[i].texture );
								scr.targetMaterial.SetTexture( "_Normal"+i, tData.splatPrototypes[i].normalMap );
								scr.targetMaterial.SetFloat( "_Metallic"+i, tData.splatPrototypes[i].metallic );
								scr.targetMaterial.SetFloat( "_Smoothness"+i, tData.splatPrototypes[i].smoothness );
								scr.targetMaterial.SetFloat( "_Smoothness"+i, tData.splatPrototypes[i].smoothness );
								scr.targetMaterial.SetTextureScale( "_Splat"+i, new Vector2( tWidth/tData.splatPrototypes[i].tileSize.x, tLength/tData.splatPrototypes[i].tileSize.y ) );
								scr.targetMaterial.SetTextureScale( "_Normal"+i, new Vector2( tWidth/tData.splatPrototypes[i].tileSize.x, tLength/tData.splatPrototypes[i].tileSize.y ) );
							}
						}
						Debug.Log( "EasyRoads3Dv3: Material created" );
					}
				}
				GUILayout.Space( 25 );
			}
			#endregion
			
			#region LOD Groups
			scr.lodGroupsFoldOut = eScr.OCQODCQDQD( scr.lodGroupsFoldOut, " LOD Groups", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#lodgroups" );
			
			if( scr.lodGroupsFoldOut )
			{
				scr.sceneSettingsFoldOut = false;
				scr.sceneRoadsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.terrainManagementFoldOut = false;
				scr.importRoadDataFoldOut = false;
				GUILayout.Space( 10 );
				
				GUILayout.Space( 10 );
				// While LOD groups are off, every control below up to the reset button is greyed
				// out.
				scr.lodGroups = EditorGUILayout.Toggle( "Active", scr.lodGroups );
				if( !scr.lodGroups ) GUI.enabled = false;
				EditorGUILayout.Space();
				
				int lodRetVal = scr.LODLevels;
				// The level count is clamped to 0 to 5, and a change is passed to
				// scr.UpdateLODLevels.
				scr.LODLevels = EditorGUILayout.IntField( "LOD Levels", scr.LODLevels );
				if( scr.LODLevels < 0 ) scr.LODLevels = 0;
				if( scr.LODLevels > 5 ) scr.LODLevels = 5;
				
				if( lodRetVal != scr.LODLevels ) scr.UpdateLODLevels( scr.LODLevels );
				
				// Keeps LODLevelResolution the same length as LODLevelValues, by padding with
				// zeros or trimming from the end. For example, 4 values and 2 resolutions gives
				// two added zeros.
				if( scr.LODLevelValues.Count != scr.LODLevelResolution.Count )
				{
					if( scr.LODLevelValues.Count > scr.LODLevelResolution.Count )
					{
						for( int j = scr.LODLevelResolution.Count; j < scr.LODLevelValues.Count; j++ )
						{
							scr.LODLevelResolution.Add( 0 );
						}
					}
					else
					{
						for( int j = scr.LODLevelResolution.Count - 1; j >= scr.LODLevelValues.Count; j-- )
						{
							scr.LODLevelResolution.RemoveAt( j );
						}
					}
				}
				EditorGUILayout.Space();
				
				float qMin = 0; float qMax = 0; float qRmin = 0; float qRmax = 0;
				
				// Each slider is bounded by its neighbours so the levels stay in descending order.
				// With values 0.8, 0.5 and 0.2, the middle level can move only between 0.2 and
				// 0.8. The first bounds slider spans 0 to 1, and the last runs from 0 up to the
				// level before it. Resolutions are bounded by their neighbours in the same way.
				for( int i = 0; i < scr.LODLevels; i++ )
				{
					if( i == 0 )
					{
						qMin = 0;
						qMax = 1;
						qRmin = scr.LODLevels > 1 ? scr.LODLevelResolution[1] : 0;
						qRmax = 1;
					}
					else if( i == scr.LODLevels-1 )
					{
						qMin = 0;
						qMax = scr.LODLevelValues[ scr.LODLevels-2 ];
						qRmin = 0;
						qRmax = scr.LODLevelResolution[ scr.LODLevels-2 ];
					}
					else
					{
						qMin = scr.LODLevelValues[ i+1 ];
						qMax = scr.LODLevelValues[ i-1 ];
						qRmin = scr.LODLevelResolution[ i+1 ];
						qRmax = scr.LODLevelResolution[ i-1 ];
					}
						
					scr.LODLevelValues[ i ] = EditorGUILayout.Slider( "Level " + (i+1) + " Bounds", scr.LODLevelValues[ i ], qMin, qMax );
					scr.LODLevelResolution[ i ] = EditorGUILayout.Slider( "Level " + (i+1) + " Resolution", scr.LODLevelResolution[ i ], qRmin, qRmax );
					GUILayout.Space( 10 );
				}
		
				EditorGUILayout.Space();
				if( GUILayout.Button( "Reset LOD Levels" ) )
				{
					// Resets the levels through scr.ODDCCDDOQD.
					scr.ODDCCDDOQD();
				}
				GUI.enabled = true;
				GUILayout.Space( 25 );
			}
			#endregion
			
			#region Terrain Management
			scr.terrainManagementFoldOut = eScr.OCQODCQDQD( scr.terrainManagementFoldOut, " Terrain Management", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#terrain" );
			
			if( scr.terrainManagementFoldOut )
			{
				scr.sceneSettingsFoldOut = false;
				scr.sceneRoadsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
				scr.importRoadDataFoldOut = false;
				scr.lodGroupsFoldOut = false;
				GUILayout.Space( 10 );
							
				if( GUILayout.Button( "Backup Terrains" ) )
				{
					// Passing null backs up every terrain in the scene that carries an ERTerrain,
					// after the confirm dialog.
					BackUpTerrains( null );
				}
				EditorGUILayout.Space();
				if( GUILayout.Button( "Restore Terrains" ) )
				{
					string backupFolder = ERFileHandling.GetBackupFolder();
					if( EditorUtility.DisplayDialog( "EasyRoads3D", "This will restore the terrains(s) from the backup data.\n\nClick Confirm if the backup data is accurate and if you would like to continue.", "Confirm", "Cancel" ) )
					{
						// After confirmation, each terrain is restored from the folder named by
						// its terrain data GUID: heightmap, vegetation, detail and splatmaps, in
						// that order. Each step has its own try, so a failed step is logged and
						// the rest still run.
						ERTerrain[] eTerrains = FindObjectsOfType( typeof( ERTerrain ) ) as ERTerrain[];
						int tCount = 0;
						foreach( ERTerrain eTerr in eTerrains )
						{
							// The progress bar has three steps per terrain. With 2 terrains, the
							// splatmap step of the second shows (1 * 3 + 2) / 6, about 0.83.
							EditorUtility.DisplayProgressBar( "Restore Terrain Object(s)", "Restoring Terrain Heightmap " + (tCount+1) + " of " + eTerrains.Length, ( ( tCount * 3f ) + 0 ) / ( eTerrains.Length * 3 ) );
							Terrain terr = eTerr.gameObject.GetComponent<Terrain>();
							string terrGuid = AssetDatabase.AssetPathToGUID( AssetDatabase.GetAssetPath( terr.terrainData ) );
							
							Terrain tObject = eTerr.gameObject.GetComponent<Terrain>();
							
							string backupTerrFolder = backupFolder + "/" + terrGuid + "/";
							ERFileHandling.CheckTerrainBackupFolder( backupTerrFolder );
							
							try
							{
								ERTerrainHandling.SetHeightData( tObject, backupTerrFolder );
							}
							catch
							{
								Debug.LogError( "EasyRoads3Dv3: the heightmap Restore for terrain: " + eTerr.gameObject.name + "failed!" );
							}

							EditorUtility.DisplayProgressBar( "Restore Terrain Object(s)", "Restoring Terrain Vegetation " + (tCount+1) + " of " + eTerrains.Length, ( ( tCount * 3f ) + 1 ) / ( eTerrains.Length * 3 ) );
							
							try
							{
								ERTerrainHandling.SetVegetation( tObject, backupTerrFolder );
							}
							catch
							{
								Debug.LogError( "EasyRoads3Dv3: the trees Restore for terrain: " + eTerr.gameObject.name + "failed!" );
							}

							try
							{
								ERTerrainBuilder.OOCDQOOCDD( eTerr, backupTerrFolder );
							}
							catch
							{
								Debug.LogError( "EasyRoads3Dv3: the detail Restore for terrain: " + eTerr.gameObject.name + "failed!" );
							}
							
							EditorUtility.DisplayProgressBar( "Restore Terrain Object(s)", "Restoring Terrain Splatmaps " + (tCount+1) + " of " + eTerrains.Length, ( ( tCount * 3f ) + 2 ) / ( eTerrains.Length * 3 ) );
							
							try
							{
								ERTerrainHandling.OCCQQDQOCD( tObject, backupTerrFolder );
							}
							catch
							{
								Debug.LogError( "EasyRoads3Dv3: the splatmap Restore for terrain: " + eTerr.gameObject.name + "failed!" );
							}
							
							tCount++;
						}
						Debug.Log( "Restore completed" );
						EditorUtility.ClearProgressBar();
					}
				}
				
				GUILayout.Space( 25 );
				
				// Tree and detail distances are stored on scr as typed, with no range checks.
				scr.treeDistance = EditorGUILayout.FloatField( " Tree Distance: ", scr.treeDistance );
				scr.detailDistance = EditorGUILayout.FloatField( " Detail Distance: ", scr.detailDistance );
				GUILayout.Space( 25 );
			}
			#endregion
			
			#region Import Road Data
			scr.importRoadDataFoldOut = eScr.OCQODCQDQD( scr.importRoadDataFoldOut, " Import Road Data", "http://docs.example/EasyRoads3D/v3/html/general_settings.html#importData" );
			
			if( scr.importRoadDataFoldOut )
			{
				scr.sceneSettingsFoldOut = false;
				scr.sceneRoadsFoldOut = false;
				scr.scenePrefabsFoldOut = false;
				scr.defaultMaterialsFoldOut = false;
				scr.terrainManagementFoldOut = false;
				scr.lodGroupsFoldOut = false;
				
				GUILayout.Space( 10 );
				GUILayout.Label( "Global Terrain Coordinates (optional)", EditorStyles.boldLabel );
				EditorGUILayout.Space();
			
				// Optional geographic bounds of the terrain, stored as typed.
				scr.osmTerrainRightLat = EditorGUILayout.FloatField( "Top Latitude", scr.osmTerrainRightLat );
				scr.osmTerrainLeftLat = EditorGUILayout.FloatField( "Bottom Latitude", scr.osmTerrainLeftLat );
				scr.osmTerrainTopLon = EditorGUILayout.FloatField( "Left Longitude", scr.osmTerrainTopLon );
				scr.osmTerrainBottomLon = EditorGUILayout.FloatField( "Right Longitude", scr.osmTerrainBottomLon );
				EditorGUILayout.Space();
				GUILayout.Space( 10 );
				
				// kmlFlag is cleared on every frame this section draws, and osmFlag is cleared
				// further down.
				scr.kmlFlag = false;
				
				EditorGUILayout.LabelField( "OSM Settings: ",  EditorStyles.boldLabel  );
				EditorGUILayout.Space();
				
				// Each road class row has an enable checkbox and a road type popup that is greyed
				// out while the class is off. The popup uses the same list as the Road Types
				// popup.
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label( "Motorway", GUILayout.Width( 125 ) );
				scr.osmMotorwayFlag = EditorGUILayout.Toggle( "", scr.osmMotorwayFlag, GUILayout.Width( 20 ) );
				if( !scr.osmMotorwayFlag ) GUI.enabled = false;
				scr.osmMotorway = EditorGUILayout.Popup( "", scr.osmMotorway, ERRoadTypes.RoadNames( scr.roadTypes ) );
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal();
				
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label( "Motorway Link", GUILayout.Width( 125 ) );
				scr.osmMotorwayLinkFlag = EditorGUILayout.Toggle( "", scr.osmMotorwayLinkFlag, GUILayout.Width( 20 ) );
				if( !scr.osmMotorwayLinkFlag ) GUI.enabled = false;
				scr.osmMotorwayLink = EditorGUILayout.Popup( "", scr.osmMotorwayLink, ERRoadTypes.RoadNames( scr.roadTypes ) );
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal();
				
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label( "Trunk Road", GUILayout.Width( 125 ) );
				scr.osmTrunkFlag = EditorGUILayout.Toggle( "", scr.osmTrunkFlag, GUILayout.Width( 20 ) );
				if( !scr.osmTrunkFlag ) GUI.enabled = false;
				scr.osmTrunk = EditorGUILayout.Popup( "", scr.osmTrunk, ERRoadTypes.RoadNames( scr.roadTypes ) );
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal();
				
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label( "Primary Road", GUILayout.Width( 125 ) );
				scr.osmPrimaryFlag = EditorGUILayout.Toggle( "", scr.osmPrimaryFlag, GUILayout.Width( 20 ) );
				if( !scr.osmPrimaryFlag ) GUI.enabled = false;
				scr.osmPrimary = EditorGUILayout.Popup( "", scr.osmPrimary, ERRoadTypes.RoadNames( scr.roadTypes ) );
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal();
				
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label( "Secondary Road", GUILayout.Width( 125 ) );
				scr.osmSecondaryFlag = EditorGUILayout.Toggle( "", scr.osmSecondaryFlag, GUILayout.Width( 20 ) );
				if( !scr.osmSecondaryFlag ) GUI.enabled = false;
				scr.osmSecondary = EditorGUILayout.Popup( "", scr.osmSecondary, ERRoadTypes.RoadNames( scr.roadTypes ) );
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal();
				
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label( "Tertiary Road", GUILayout.Width( 125 ) );
				scr.osmTertiaryFlag = EditorGUILayout.Toggle( "", scr.osmTertiaryFlag, GUILayout.Width( 20 ) );
				if( !scr.osmTertiaryFlag ) GUI.enabled = false;
				scr.osmTertiary = EditorGUILayout.Popup( "", scr.osmTertiary, ERRoadTypes.RoadNames( scr.roadTypes ) );
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal();
				
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label( "Residential Road", GUILayout.Width( 125 ) );
				scr.osmResidentialFlag = EditorGUILayout.Toggle( "", scr.osmResidentialFlag, GUILayout.Width( 20 ) );
				if( !scr.osmResidentialFlag ) GUI.enabled = false;
				scr.osmResidential = EditorGUILayout.Popup( "", scr.osmResidential, ERRoadTypes.RoadNames( scr.roadTypes ) );
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal();
				
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label( "Service Road", GUILayout.Width( 125 ) );
				scr.osmServiceFlag = EditorGUILayout.Toggle( "", scr.osmServiceFlag, GUILayout.Width( 20 ) );
				if( !scr.osmServiceFlag ) GUI.enabled = false;
				scr.osmService = EditorGUILayout.Popup( "", scr.osmService, ERRoadTypes.RoadNames( scr.roadTypes ) );
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal();
				
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label( "Dirt Road", GUILayout.Width( 125 ) );
				scr.osmTrackFlag = EditorGUILayout.Toggle( "", scr.osmTrackFlag, GUILayout.Width( 20 ) );
				if( !scr.osmTrackFlag ) GUI.enabled = false;
				scr.osmTrack = EditorGUILayout.Popup( "", scr.osmTrack, ERRoadTypes.RoadNames( scr.roadTypes ) );
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal();
				
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label( "Path", GUILayout.Width( 125 ) );
				scr.osmPathFlag = EditorGUILayout.Toggle( "", scr.osmPathFlag, GUILayout.Width( 20 ) );
				if( !scr.osmPathFlag ) GUI.enabled = false;
				scr.osmPath = EditorGUILayout.Popup( "", scr.osmPath, ERRoadTypes.RoadNames( scr.roadTypes ) );
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal();
				
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label( "Unclassified", GUILayout.Width( 125 ) );
				scr.osmUnclassifiedFlag = EditorGUILayout.Toggle( "", scr.osmUnclassifiedFlag, GUILayout.Width( 20 ) );
				if( !scr.osmUnclassifiedFlag ) GUI.enabled = false;
				scr.osmUnclassified = EditorGUILayout.Popup( "", scr.osmUnclassified, ERRoadTypes.RoadNames( scr.roadTypes ) );
				GUI.enabled = true;
				EditorGUILayout.EndHorizontal();
				EditorGUILayout.Space();
				
				
				// The height ratio can only be edited while source height data is used.
				scr.useOSMHeights = EditorGUILayout.ToggleLeft( " Use Source Data Height Info (KML)", scr.useOSMHeights );
				if( !scr.useOSMHeights ) GUI.enabled = false;
				scr.heightRatio = EditorGUILayout.FloatField( "Height Ratio", scr.heightRatio );
				if( !scr.useOSMHeights ) GUI.enabled = true;
				EditorGUILayout.Space();
				
				if( GUILayout.Button( "Open OSM File" ) )
				{

					// An empty path means the file dialog was cancelled. A chosen OSM or XML file
					// goes to ODQDCDQOCD.Extract, and a KML file to OCDDDDDCQQ.Extract.
					string osmPath = EditorUtility.OpenFilePanel( "Road Data Importer", "Select the OSM file", "osm, xml" );
					if( osmPath.Length != 0 )
					{
						ODQDCDQOCD.Extract( osmPath );
					}

				}
								
				GUI.enabled = false;
				 
				if( GUILayout.Button( "Stream OSM Data" ) )
				{
					
				}
				GUI.enabled = true;
				GUILayout.Space( 5 );
				
				scr.osmFlag = false;
					
				if( GUILayout.Button( "Open KML File" ) )
				{
					string osmPath = EditorUtility.OpenFilePanel( "Road Data  Importer", "Select the KML file", "kml" );
					if( osmPath.Length != 0 )
					{
						OCDDDDDCQQ.Extract( osmPath );
					}
				}
			}
			#endregion
			
			EditorGUILayout.Space();
		}
	
		/// <summary>
		/// Frames the last active scene view on a spline point. The view is raised by height above
		/// the point and rotated to face along the direction from the prefab position to the spline
		/// point.
		/// </summary>
		public static void FlyOver( Vector3 splinePosV3, Vector3 prefPosV3, float height )
		{
			SceneView window = SceneView.lastActiveSceneView;
			window.pivot = splinePosV3;
			Vector3 angleV3 = splinePosV3;
			angleV3.y = angleV3.y + height;
			Camera cam = window.camera;
			cam.transform.position = angleV3;
			
			Quaternion prefRot = Quaternion.identity;
			// Yaw is the angle from +Z to the flattened direction, turned into 360 minus itself
			// when OODDCDQQQQ reports the other side. For example, a prefab at the origin and a
			// spline point at (-5, 0, 0) give direction -X, angle 90, sign -1, yaw 270.
			Vector3 splineXZ = splinePosV3; splineXZ.y = 0;
			Vector3 prefXZ = prefPosV3; prefXZ.y = 0;
			Vector3 tVec = ( splineXZ - prefXZ ).normalized;
			float angY = Vector3.Angle( Vector3.forward, tVec );
			if( OODDCDQQQQ( Vector3.forward, tVec, Vector3.up ) == -1f ) angY = 360f - angY;
			
			splineXZ = splinePosV3;
			prefXZ = prefPosV3;
			tVec = ( splineXZ - prefXZ ).normalized;
			Vector3 tVec2 = tVec;
			
			// Pitch is the angle between the full direction and its flat copy. Because a positive
			// X Euler angle tilts the view down, a rising direction gets a negative pitch: (0, 1,
			// 1) gives 45, stored as -45.
			tVec.y = 0;
			float angX = Vector3.Angle( tVec, tVec2 );
			
			if( tVec2.y > 0 ) angX *= ( -1 );
			
			Vector3 tPrefRot = new Vector3( angX, angY, 0 );
			
			prefRot.eulerAngles = tPrefRot;
			
			// LookAtDirect applies the raised point, the rotation and a size of 10 at once,
			// without the animated transition, and the repaint shows the result right away.
			window.LookAtDirect( angleV3, prefRot, 10 );
			
			window.Repaint();
		}
	
		/// <summary>
		/// With a null list, every ERTerrain in the scene is backed up after a confirm prompt. A
		/// given list is treated as newly detected terrains and gets a different prompt. Answering
		/// No does nothing; an empty list still logs that the backup completed.
		/// </summary>
		public static void BackUpTerrains( List<ERTerrain> terrainList )
		{
			ERTerrain[] eTerrains = null;
			string bText = "";
			if( terrainList == null )
			{
				eTerrains = FindObjectsOfType( typeof( ERTerrain ) ) as ERTerrain[];
				bText = "This will backup the terrains(s).\n\nClick Confirm if you would like to continue.";
			}
			else
			{
				eTerrains = terrainList.ToArray();
				bText = "New terrains(s) have been detected.\n\nClick Yes if you would like EasyRoads3Dv3 to backup these terrains(s).";
			}
			
			if( EditorUtility.DisplayDialog( "EasyRoads3D", bText, "Yes", "No" ) )
			{
				string backupFolder = ERFileHandling.GetBackupFolder();
				int tCount = 0;
				
				foreach( ERTerrain eTerr in eTerrains )
				{
					
					Terrain terr = eTerr.gameObject.GetComponent<Terrain>();
					string terrGuid = AssetDatabase.AssetPathToGUID( AssetDatabase.GetAssetPath( terr.terrainData ) );

					EditorUtility.DisplayProgressBar( "Backup Terrain Object(s)", "Backing up Terrain Heightmap" + (tCount+1) + " of " + eTerrains.Length, ( ( tCount * 3f ) + 0 ) / ( eTerrains.Length * 3 ) );
					
					Terrain tObject = eTerr.gameObject.GetComponent<Terrain>();

					// Uses the same folder scheme as the restore: backup root, then the terrain
					// data asset GUID. The folder is checked before anything is written.
					string backupTerrFolder = backupFolder + "/" + terrGuid + "/";
					ERFileHandling.CheckTerrainBackupFolder( backupTerrFolder );
					
					// Each part is saved in its own try, so one failed part is logged without
					// stopping the others. If GetSplatmaps throws, OOQODOODOC is skipped for that
					// terrain because both share one try.
					try
					{
						ERTerrainHandling.GetHeightData( tObject, backupTerrFolder );
					}
					catch
					{
						Debug.LogError( "EasyRoads3Dv3: the heightmap backup for terrain: " + eTerr.gameObject.name + "failed!" );
					}

					EditorUtility.DisplayProgressBar( "Backup Terrain Object(s)", "Backing up Terrain Vegetation" + (tCount+1) + " of " + eTerrains.Length, ( ( tCount * 3f ) + 1 ) / ( eTerrains.Length * 3 ) );
		
					try
					{
						ERTerrainHandling.GetVegetation( tObject, backupTerrFolder );
					}
					catch
					{
						Debug.LogError( "EasyRoads3Dv3: the trees backup for terrain: " + eTerr.gameObject.name + "failed!" );
					}
					
					EditorUtility.DisplayProgressBar( "Backup Terrain Object(s)", "Backing up Terrain Splatmap " + (tCount+1) + " of " + eTerrains.Length, ( ( tCount * 3f ) + 2 ) / ( eTerrains.Length * 3 ) );
					
					try
					{
						ERTerrainHandling.GetSplatmaps( tObject, backupTerrFolder );
						ERTerrainHandling.OOQODOODOC( tObject, backupTerrFolder );
					}
					catch
					{
						Debug.LogError( "EasyRoads3Dv3: the splatmap backup for terrain: " + eTerr.gameObject.name + "failed!" );
					}
					tCount++;
					
				}
				Debug.Log( "Backup completed" );
				EditorUtility.ClearProgressBar();
			}
		}
	
		/// <summary>
		/// Returns the side of fwd that targetDir lies on, about the up axis, as the sign of
		/// Dot(Cross(fwd, targetDir), up). With fwd +Z and up +Y, a target of +X gives cross (0, 1,
		/// 0) and 1, -X gives -1, and a parallel or opposite direction gives 0.
		/// </summary>
		public static float OODDCDQQQQ( Vector3 fwd, Vector3 targetDir, Vector3 up )
		{
			Vector3 perp = Vector3.Cross( fwd, targetDir );
			float dir = Vector3.Dot( perp, up );
			
			if( dir > 0.0 ) {
				return 1.0F;
			}
			else if( dir < 0.0 ) {
				return -1.0F;
			}
			else {
				return 0.0F;
			}
		}
	}
}
