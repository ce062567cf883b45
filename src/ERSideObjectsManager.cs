/*
 * Draws the Unity editor panel that creates, selects, edits, duplicates and deletes the side
 * objects held in an ERModularBase's sideObjects list, and pushes edits out to the scene instances
 * that use them. Callers pass in the base script and its editor, and OnGUI does all the per-frame
 * work. It builds the vegetation list and binds a serialized view of the selected side object
 * through SetProperties. It filters the list by category with SideObjectNames, which also refills
 * the shared soIndexes. It then draws fields that depend on objectType and on the bridge flag.
 * Selection is kept as two indices on scr: selSideObject into the full list and selSubSideObject
 * into the filtered popup, linked by soIndexes. UpdateSelectedSO must run after either index
 * changes so the cached property handles point at the right object. Edited side objects are
 * collected in updatedSideObjects and rebuilt in the scene only when the user asks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EasyRoads3Dv3;
using UnityEngine;
using UnityEditor;

namespace EasyRoads3Dv3Editor
{
	/// <summary>
	/// All state below is static, so every inspector that draws this panel shares one set of cached
	/// property handles, one soIndexes list and one pending-update list.
	/// </summary>
	public class ERSideObjectsManager : Editor
	{
		//Side Object Arrays
		public static string[] sideObjectNames = new string[0];
		/// <summary>
		/// The popup index is stored in objectType. OnGUI draws the source-object branch for 0, the
		/// shape-editor branch for 1, and the procedural mesh branch for anything else.
		/// </summary>
		public static string[] sideObjectTypes = new string[]{"Mesh Object","Shape Object","Procedural Mesh Object"};
		/// <summary>
		/// Filled by GetTerrainTrees. Entry 0 is always the header text, so a terrainTree value of
		/// 0 means no tree prototype is chosen. OnGUI refills this whenever it is empty or the
		/// editor's terrainTreeCheck flag is cleared.
		/// </summary>
		public static string[] vegetationTypes = new string[0];
		/// <summary>
		/// The index is stored in childOrder. The popup is only enabled when the source or
		/// connection prefab has more than one child.
		/// </summary>
		public static string[] prefabChildOptions = new string[]{"All","Child Sequence","Random Mesh"};
		/// <summary>
		/// The index is stored in selectedRotation. Value 2 disables the extra rotation angle field
		/// in the mesh branch.
		/// </summary>
		public static string[] rotationOptions = new string[]{"Follow Path","Fixed","Random"};
		/// <summary>
		/// The index is stored in sidewaysDistanceUpdate. UpdateSOInstances treats any nonzero
		/// value as permission to re-place markers when splinePosition has moved away from
		/// oldSidwaysDistance.
		/// </summary>
		public static string[] sidewaysOptions = new string[]{"Do not update exisiting EasyRoads3Dv3 objects",
															  "Update all markers in all EasyRoads3Dv3 objects",
															  "Only update markers with the previous default Sideways Distance value applied"};
		/// <summary>
		/// The index is stored in align. Only 0 leaves the point-alignment popup enabled, and a
		/// non-spline shape controller forces the value 3.
		/// </summary>
		public static string[] terrainAlignmentOptions = new string[]{"None","Terrain Normal","Path Forward","Path Normal"};
		public static string[] terrainPointAlignmentOptions = new string[]{"Lowest Point","Highest Point","Average Height"}; 
		/// <summary>
		/// A nonzero controller index is copied straight into relativeTo, so 1 and 2 here must keep
		/// the same left/right order as relativeToOptions.
		/// </summary>
		public static string[] controllerType = new string[]{"Spline Controller","Clamp to the left side of the road","Clamp to the right side of the road"};
		public static string[] relativeToOptions = new string[]{"Relative to the center of the road","Relative to the left side of the road","Relative to the right side of the road"};
	
		/// <summary>
		/// Labels for the bridge-only markerSplineController popup.
		/// </summary>
		public static string[] markerSplineControllerOptions = new string[]{"Spline Controller", "Straight XZ", "Straight XZY", "Circular"};

		static public SerializedObject m_SerObj;
		/// <summary>
		/// Property handles that SetProperties binds to eScr.m_SerSOObj by serialized field name.
		/// They stay null until the first SetProperties call and go stale whenever the serialized
		/// object is replaced without rebinding them.
		/// </summary>
		static SerializedProperty m_name,m_objectType,m_markerActive,m_sourceObject,m_connectionObject,m_startObject,m_endObject,m_material,m_positionController,m_childOrder;
		static SerializedProperty m_terrainTree,m_minScale,m_maxScale,m_distance,m_xPosition,m_yPosition,m_yRotation,m_selectedRotation,m_splinePosition,m_oldSidwaysDistance,m_sidewaysDistanceUpdate;
		static SerializedProperty m_density,m_sidewaysOffset,m_align,m_alignPoint,m_combine,m_weld,m_layer,m_childOrderActive,m_relativeTo,m_collider,m_boxcollider,m_isStatic,m_castShadows;
		static SerializedProperty m_bridgeObject,m_deformationObject,m_meshBoundsAlignment;
		//HDProperties
		static SerializedProperty m_targetObject,m_uvy,m_snapToTerrain,m_reverseUVs,m_scaleToRoad,m_clampUVY,m_clampUVYValue;
		static SerializedProperty m_randomRotation,m_minRandomRotationDistance,m_maxRandomRotationDistance,m_randomMinRotation,m_randomMaxRotation;
		static SerializedProperty m_randomXPosition,m_minRandomXPositionDistance,m_maxRandomXPositionDistance,m_randomMinXPosition,m_randomMaxXPosition;
		static SerializedProperty m_randomYPosition,m_minRandomYPositionDistance,m_maxRandomYPositionDistance,m_randomMinYPosition,m_randomMaxYPosition;

		//Bridge Properties
		static SerializedProperty m_indentControllerL,m_bridgeHeight,m_markerSplineController,m_bridgeLength,m_deformationOffset,m_markerIndent,m_markerSurrounding;
		/// <summary>
		/// Bridge helper values filled by GetBridgeMarkerData from the currently selected road
		/// markers. Each flag says whether its matching value was actually measured.
		/// </summary>
		public static bool bridgeHeightFlag = false;
		public static float bridgeHeight = 0;
		public static bool bridgeLengthFlag = false;
		/// <summary>
		/// Set by SetBridgeLengthByChilds when the source prefab carries marker1/marker2 children.
		/// SetProperties clears it before each rebind.
		/// </summary>
		public static bool bridgeLengthByChildsFlag = false;
		public static float bridgeLength = 0;
		public static float deformationOffset = 0;
		public static float markerIndent = 0;
		public static float markerSurrounding = 0;
		/// <summary>
		/// The side object the bridge data was gathered for. The Get buttons in OnGUI stay disabled
		/// unless it equals the selected side object.
		/// </summary>
		public static SideObject bridgeSideObject = null;

		//Combine Properties
		static SerializedProperty m_boxColliderScale,m_scale,m_category;
		
		//GUI Property
		public static List<int> soIndexes = new List<int>();
		/// <summary>
		/// Side objects edited since the last scene update, each held once. SetProperties also
		/// reads it to avoid resetting oldSidwaysDistance on objects whose sideways change has not
		/// yet been applied to the scene.
		/// </summary>
		public static List<SideObject> updatedSideObjects = new List<SideObject>();
		/// <summary>
		/// Holds GUI.changed across an editor-window button, so that opening the window is not
		/// recorded as an edit of the side object.
		/// </summary>
		public static bool guiChanged = false;

		static public ERModularBase baseScript;

		/// <summary>
		/// Sorts the list in place by name with string.CompareTo and then rebuilds
		/// scr.sideObjectNames in the new order. Indices shift, so callers that need a particular
		/// object afterwards must find it again by reference or id, as the create and duplicate
		/// paths do.
		/// </summary>
		public static void SortSideObjects(ERModularBase scr){
			List<SideObject> soList = scr.sideObjects;
			soList.Sort(delegate(SideObject x, SideObject y) {return x.name.CompareTo(y.name);});
			scr.sideObjectNames = new string[scr.sideObjects.Count];
			for(int cnt=0;cnt<scr.sideObjects.Count;cnt++){
				// A null entry leaves its slot in the name array null instead of failing.
				if(scr.sideObjects[cnt]){
					scr.sideObjectNames[cnt] = scr.sideObjects[cnt].name;
				}
			}
		}
		
		/// <summary>
		/// Removes every null entry. Stepping cnt back after RemoveAt re-checks the element that
		/// slid into the freed slot. For example, with [A,null,null,B], index 1 is tested twice,
		/// and both nulls are removed.
		/// </summary>
		public static void RefreshSideObjectList(ERModularBase scr){
			for(int cnt=0;cnt<scr.sideObjects.Count;cnt++){
				if(scr.sideObjects[cnt] == null){
					scr.sideObjects.RemoveAt(cnt);
					cnt--;
				}
			}
		}
		
		/// <summary>
		/// Sorts the list, then binds a new serialized view of scr.sideObjects[selSideObject], so
		/// selSideObject is read as a position in the sorted list. It ends early, without
		/// rebinding, when the selection is out of range.
		/// </summary>
		public static void SetProperties(ERModularBase scr,OCODQODCOO eScr){
			SortSideObjects(scr);

			// The sideways-position baseline is reset only for objects that have no pending scene
			// update. An object already waiting in updatedSideObjects keeps its old baseline, so
			// UpdateSOInstances can still detect the change.
			bool updateTimeStamp = true;
			foreach(SideObject so in updatedSideObjects){
				if(so == scr.sideObjects[scr.selSideObject]){
					updateTimeStamp = false;
					break;
				}
			}
			
			if(updateTimeStamp){
				if(scr.sideObjects.Count > scr.selSideObject){
					// Copies the current default sideways position into the baseline that
					// UpdateSOInstances compares against.
					scr.sideObjects[scr.selSideObject].oldSidwaysDistance = scr.sideObjects[scr.selSideObject].splinePosition;
				}
				else{
					return;
				}
			}
			else{
				if(scr.sideObjects.Count <= scr.selSideObject)
				{
	              return;
				}
			}
						
			// A fresh SerializedObject replaces any earlier one. Edits made through the previous
			// handles must be applied before this call, or they are lost.
			eScr.m_SerSOObj = new SerializedObject(scr.sideObjects[scr.selSideObject]);
			// Each string must match a serialized field name of SideObject. A mismatch makes
			// FindProperty return null, and OnGUI then fails when it reads that handle.
			m_name = eScr.m_SerSOObj.FindProperty("name");
			m_objectType = eScr.m_SerSOObj.FindProperty("objectType");
			m_markerActive = eScr.m_SerSOObj.FindProperty("markerActive"); 
			m_sourceObject = eScr.m_SerSOObj.FindProperty("sourceObject");
			m_startObject = eScr.m_SerSOObj.FindProperty("startObject");
			m_endObject = eScr.m_SerSOObj.FindProperty("endObject");
			m_connectionObject = eScr.m_SerSOObj.FindProperty("connectionObject");
			m_material = eScr.m_SerSOObj.FindProperty("material");
			m_positionController = eScr.m_SerSOObj.FindProperty("position");
			m_childOrder = eScr.m_SerSOObj.FindProperty("childOrder");
			m_terrainTree = eScr.m_SerSOObj.FindProperty("terrainTree");	
			m_minScale = eScr.m_SerSOObj.FindProperty("minScale");
			m_maxScale = eScr.m_SerSOObj.FindProperty("maxScale");
			// The serialized field for the spacing value is itself called m_distance, unlike the
			// other names here.
			m_distance = eScr.m_SerSOObj.FindProperty("m_distance");
			m_xPosition = eScr.m_SerSOObj.FindProperty("xPosition");
			m_yPosition = eScr.m_SerSOObj.FindProperty("yPosition");
			m_yRotation = eScr.m_SerSOObj.FindProperty("yRotation");
			m_selectedRotation = eScr.m_SerSOObj.FindProperty("selectedRotation");
			m_splinePosition = eScr.m_SerSOObj.FindProperty("splinePosition");
			m_oldSidwaysDistance = eScr.m_SerSOObj.FindProperty("oldSidwaysDistance");
			m_sidewaysDistanceUpdate = eScr.m_SerSOObj.FindProperty("sidewaysDistanceUpdate");
			m_density = eScr.m_SerSOObj.FindProperty("density");
			m_sidewaysOffset = eScr.m_SerSOObj.FindProperty("sidewaysOffset");
			m_align = eScr.m_SerSOObj.FindProperty("align");
			m_alignPoint = eScr.m_SerSOObj.FindProperty("alignPoint");
			m_combine = eScr.m_SerSOObj.FindProperty("combine");
			m_weld = eScr.m_SerSOObj.FindProperty("weld");
			m_layer = eScr.m_SerSOObj.FindProperty("layer");
			m_childOrderActive = eScr.m_SerSOObj.FindProperty("childOrderActive");
			m_relativeTo = eScr.m_SerSOObj.FindProperty("relativeTo");
			m_collider = eScr.m_SerSOObj.FindProperty("collider");
			m_boxcollider = eScr.m_SerSOObj.FindProperty("boxcollider");
			m_isStatic = eScr.m_SerSOObj.FindProperty("isStatic");
			m_castShadows = eScr.m_SerSOObj.FindProperty("castShadows");
			m_bridgeObject = eScr.m_SerSOObj.FindProperty("bridgeObject");
			m_deformationObject = eScr.m_SerSOObj.FindProperty("deformationObject");
			m_meshBoundsAlignment = eScr.m_SerSOObj.FindProperty("meshBoundsAlignment");
			m_targetObject = eScr.m_SerSOObj.FindProperty("targetObject");
			m_uvy = eScr.m_SerSOObj.FindProperty("uvy");
			m_snapToTerrain = eScr.m_SerSOObj.FindProperty("snapToTerrain");
			m_reverseUVs = eScr.m_SerSOObj.FindProperty("reverseUVs");
			m_scaleToRoad = eScr.m_SerSOObj.FindProperty("scaleToRoad");
			m_clampUVY = eScr.m_SerSOObj.FindProperty("clampUVY");
			m_clampUVYValue = eScr.m_SerSOObj.FindProperty("clampUVYValue");
			//random rotation
			m_randomRotation = eScr.m_SerSOObj.FindProperty("randomRotation");
			m_minRandomRotationDistance = eScr.m_SerSOObj.FindProperty("minRandomRotationDistance");
			m_maxRandomRotationDistance = eScr.m_SerSOObj.FindProperty("maxRandomRotationDistance");
			m_randomMinRotation = eScr.m_SerSOObj.FindProperty("randomMinRotation");
			m_randomMaxRotation = eScr.m_SerSOObj.FindProperty("randomMaxRotation");
			//random x positioning
			m_randomXPosition = eScr.m_SerSOObj.FindProperty("randomXPosition");
			m_minRandomXPositionDistance = eScr.m_SerSOObj.FindProperty("minRandomXPositionDistance");
			m_maxRandomXPositionDistance = eScr.m_SerSOObj.FindProperty("maxRandomXPositionDistance");
			m_randomMinXPosition = eScr.m_SerSOObj.FindProperty("randomMinXPosition");
			m_randomMaxXPosition = eScr.m_SerSOObj.FindProperty("randomMaxXPosition");
			//random y positioning
			m_randomYPosition = eScr.m_SerSOObj.FindProperty("randomYPosition");
			m_minRandomYPositionDistance = eScr.m_SerSOObj.FindProperty("minRandomYPositionDistance");
			m_maxRandomYPositionDistance = eScr.m_SerSOObj.FindProperty("maxRandomYPositionDistance");
			m_randomMinYPosition = eScr.m_SerSOObj.FindProperty("randomMinYPosition");
			m_randomMaxYPosition = eScr.m_SerSOObj.FindProperty("randomMaxYPosition");
			//bridge
			m_indentControllerL = eScr.m_SerSOObj.FindProperty("indentController");
			m_bridgeHeight = eScr.m_SerSOObj.FindProperty("bridgeHeight");
			m_markerSplineController = eScr.m_SerSOObj.FindProperty("markerSplineController");
			m_bridgeLength = eScr.m_SerSOObj.FindProperty("bridgeLength");
			m_deformationOffset = eScr.m_SerSOObj.FindProperty("deformationOffset");
			m_markerIndent = eScr.m_SerSOObj.FindProperty("markerIndent");
			m_markerSurrounding = eScr.m_SerSOObj.FindProperty("markerSurrounding");
			//combine
			m_boxColliderScale = eScr.m_SerSOObj.FindProperty("boxColliderScale");
			m_scale = eScr.m_SerSOObj.FindProperty("scale");
			m_category = eScr.m_SerSOObj.FindProperty("category");
	
			// The children-based bridge length is only valid for the object just bound, so it is
			// cleared and recomputed for bridge objects only.
			bridgeLengthByChildsFlag = false;
			if(scr.sideObjects[scr.selSideObject].bridgeObject)SetBridgeLengthByChilds(scr);
			
			return;
		}
						
		/// <summary>
		/// Draws the whole manager for one frame. The order matters: binding and list repair first,
		/// then the category filter that refreshes soIndexes, then the fields, then
		/// ApplyModifiedProperties, and finally change tracking and the scene update button.
		/// </summary>
		public static void OnGUI(ERModularBase scr,OCODQODCOO eScr)
		{
  		   float sideWidth = EditorGUIUtility.currentViewWidth;
		   
		   // Width of the labels beside the min/max sliders. Below 375 px of screen width it stays
		   // 115. Otherwise it is 0.36 to 0.42 of the view width, scaled by (width − 277) / 1238.
		   // For example, a 900 px view gives ratio ≈ 0.503, factor ≈ 0.390 and a width of 351.
		   // Mathf.Lerp clamps the ratio, so views wider than 1515 px use 0.42.
		   int otherWidth = 115;
		   if(Screen.width < 375) otherWidth = 115;
		   else
		   {
		   	   float viewWidth = sideWidth - 277;
		   	   float length = 1238;
		   	   float ratio = viewWidth / length;
		   	   otherWidth = (int)(Mathf.Lerp(0.36f,0.42f,ratio) * (float)sideWidth);
		   }
		
		   // With objects present but nothing selected, the first object becomes the selection.
		   if(scr.sideObjects.Count > 0 && scr.selSideObject == -1)scr.selSideObject = 0;
		   		   
		   // Rebuilds the vegetation names when the terrains may have changed. A stored tree index
		   // past the new list end is reset to 0, and for a mesh object the source prefab that a
		   // nonzero tree index supplied is cleared with it.
		   if(!eScr.terrainTreeCheck || vegetationTypes.Length == 0)
		   {
				vegetationTypes = GetTerrainTrees();
				eScr.terrainTreeCheck = true;
				
				if(scr.sideObjects.Count > 0)
				{
					if(scr.selSideObject >= scr.sideObjects.Count)scr.selSideObject = 0;
					if(scr.sideObjects[scr.selSideObject])
					{
						if(scr.sideObjects[scr.selSideObject].terrainTree >= vegetationTypes.Length)
						{
							scr.sideObjects[scr.selSideObject].terrainTree = 0;
							if(scr.sideObjects[scr.selSideObject].objectType == 0)scr.sideObjects[scr.selSideObject].sourceObject = null;
						}
					}
					else
					{	
						Debug.Log("missing side object ");
					}
				}
			}
		
			// Flags raised while drawing and acted on only after ApplyModifiedProperties has
			// written the edits back to the side object.
			bool addDialogue = false;
			bool updateStaticFlag = false;

		   	// Runs on the first frame and whenever the serialized view was cleared. It rebuilds
		   	// the name cache, clamps the selection, purges null entries if the selected one is
		   	// null, and then binds the properties.
		   	if(eScr.m_SerSOObj == null && scr.sideObjects.Count > 0)
		   	{
		   	   scr.sideObjectNames = new string[scr.sideObjects.Count];
		   	   for(int cnt=0;cnt<scr.sideObjects.Count;cnt++)
		   	   {
		   	   		if(scr.sideObjects[cnt]){
		   	   			scr.sideObjectNames[cnt] = scr.sideObjects[cnt].name;
		   	   		}
		   	   }
		   	   // A selection of −1 or one past the list end falls back to the first object.
		   	   if(scr.sideObjects.Count > 0 && scr.selSideObject == -1 || scr.selSideObject >= scr.sideObjects.Count)scr.selSideObject = 0;
		   	   
		   	   if(scr.sideObjects[scr.selSideObject] == null)
		   	   {
		   	   	   scr.selSideObject = 0;
		   	   	   for(int cnt=0;cnt<scr.sideObjects.Count;cnt++)
		   	   	   {
		   	   	   	 if(scr.sideObjects[cnt] == null)
		   	   	   	 {
		   	   	   	 	scr.sideObjects.RemoveAt(cnt);
		   	   	   	 	cnt--;
		   	   	   	 }
		   	   	   }
		   	   }
		   	   
		   	   if(scr.sideObjects.Count > 0)SetProperties(scr,eScr);
		   	   else Debug.Log("Missing side objects: Please report with information about the last steps taken");
		   	}
		   	
		   	// Gives the popup one entry to show when the name cache is empty.
		   	if(scr.sideObjectNames.Length == 0)
		   	{
		   		scr.sideObjectNames = new string[]{"None Available"};
		   	}
		   
			EditorGUILayout.Space();
		   	eScr.TopBanner(" Side Object Manager","http://www.roaddocs.example/EasyRoads3D/v3/html/side_objects.html",scr.menuTexs[5]);
		   	GUILayout.Space(20);

		   	// Editor windows that may be bound to the previous side object are closed before a new
		   	// one is added. The new object receives the list count and the current category
		   	// through SetSideObject.
		   	if(GUILayout.Button("Create New Side Object"))
		   	{
		   	    if(ProceduralObjectsEditor.instance != null)
				{
					ProceduralObjectsEditor.instance.Close();
				}
				if(ProceduralSoGUIEditor.instance != null)
				{
					ProceduralSoGUIEditor.instance.Close();
				}

		   	   scr.sideObjects.Add(ScriptableObject.CreateInstance(typeof(SideObject))	as SideObject);
		   	   scr.sideObjects[scr.sideObjects.Count-1].SetSideObject(scr.sideObjects.Count,scr.soCategoryInt);
		   	   
		   	   // The id is taken before sorting, so the new object can be found again once
		   	   // SortSideObjects has moved it.
		   	   double id = scr.sideObjects[scr.sideObjects.Count-1].id;
		  	   SortSideObjects(scr);
		  	   
		  	   // idCnt counts only objects of the current category, in list order, which is the
		  	   // same order SideObjectNames uses. For example, if category members sit at 0, 3 and
		  	   // 5 and the new object is at 3, then selSideObject = 3 and selSubSideObject = 1.
		  	   int idCnt = 0;
		  	   for(int cnt=0;cnt<scr.sideObjects.Count;cnt++){
			  	   if(scr.sideObjects[cnt].category == scr.soCategoryInt){
		  	   		if(scr.sideObjects[cnt].id == id){
		  	   				scr.selSubSideObject = idCnt;
		  	   				scr.selSideObject = cnt;
		  	   		}
		  	   		idCnt++;
		  	   		}
		  	   }
			
		  	   // Clearing the serialized view forces SetProperties to bind to the new selection.
		  	   eScr.m_SerSOObj = null;
		   	   SetProperties(scr,eScr);
		   	   EasyRoads3Dv3.ERSideObjectBuilder.OOQDQQDCDO(scr,scr.sideObjects[scr.selSideObject]);
		   	}
		   	
            GUI.enabled = false;
            GUI.enabled = true;
            // The Add Project Side Objects button is greyed out unless scr.updateSideObjectsAlert
            // is set. GUI.enabled is restored right after it.
            if(!scr.updateSideObjectsAlert)GUI.enabled = false;
		
		   	// The importer window is reused if one is open. The buttons differ only in manageType
		   	// (Add 0, Manage 1, Import 0, Export 2) and in the path passed: Import passes an empty
		   	// path, and the others pass the log prefab path.
		   	if(GUILayout.Button("Add Project Side Objects"))
		   	{
		   		var window = ERSideObjectImporter.instance;
		   		if(!ERSideObjectImporter.instance){
		   			window = ScriptableObject.CreateInstance(typeof(ERSideObjectImporter)) as ERSideObjectImporter;
		   		}
		   		window.manageType = 0;
				window.SetSideObjects(scr,"Assets/EasyRoads3D/Resources/ERSideObjectsLog.prefab");
				window.ShowUtility();
		   	}
		   	
		   	GUI.enabled = true;
		   	if(GUILayout.Button("Manage Project Side Objects"))
		   	{
		   		var window = ERSideObjectImporter.instance;
		   		if(!ERSideObjectImporter.instance)window = ScriptableObject.CreateInstance(typeof(ERSideObjectImporter)) as ERSideObjectImporter;
		   		window.manageType = 1;

		   		window.SetSideObjects(scr,"Assets/EasyRoads3D/Resources/ERSideObjectsLog.prefab");
				window.ShowUtility();
		   	}
		   	if(GUILayout.Button("Import Side Objects"))
		   	{
		   		var window = ERSideObjectImporter.instance;
		   		if(!ERSideObjectImporter.instance)window = ScriptableObject.CreateInstance(typeof(ERSideObjectImporter)) as ERSideObjectImporter;
		   		window.manageType = 0;
				window.SetSideObjects(scr,"");
				window.ShowUtility();
		   	}
		   	
		   	// With no side objects, nothing below the import buttons is drawn.
		   	if(scr.sideObjects.Count == 0)
		   	{
               //do Nothing
		   	
		   	}
		   	else
		   	{
	   		
        	if(GUILayout.Button("Export Side Objects"))
		   	{
		   		var window = ERSideObjectImporter.instance;
		   		if(!ERSideObjectImporter.instance)window = ScriptableObject.CreateInstance(typeof(ERSideObjectImporter)) as ERSideObjectImporter;
		   		window.manageType = 2;
		   		
				window.SetSideObjects(scr,"Assets/EasyRoads3D/Resources/ERSideObjectsLog.prefab");
				window.ShowUtility();
		   	}
		   	
		   	GUI.enabled = true;
		   	        
        	GUILayout.Space(20);
        	// Switching category tabs moves the selection to the first object of the new category
        	// and rebinds.
        	int oldSoCategoryInt = scr.soCategoryInt;
        	scr.soCategoryInt = GUILayout.Toolbar(scr.soCategoryInt,eScr.soCategoriesStrings,GUILayout.Width(EditorGUIUtility.currentViewWidth - 45f),GUILayout.Height(30f));
        	// This call also rebuilds soIndexes for the current category. The selection checks
        	// below depend on it having run this frame.
        	string[] sideObjectNames = SideObjectNames(scr,scr.sideObjectNames,scr.soCategoryInt);
        	if(oldSoCategoryInt != scr.soCategoryInt){
			  scr.selSubSideObject = 0;
        	  UpdateSelectedSO(scr,eScr);
        	}
        	
		   	// An empty category still applies any pending edits before showing the message.
		   	if(soIndexes.Count == 0)
		   	{
		   	   if(eScr.m_SerSOObj != null)eScr.m_SerSOObj.ApplyModifiedProperties();
		   	   
		   	   GUILayout.Space(20);
			   GUILayout.Label("No Side Objects available");
               GUILayout.Space (20);
		   	}
		   	else
		   	{
        	GUILayout.Space(20);
	
			// The negative space after the box pulls the following row up so the popup is drawn on
			// top of the box.
			GUILayout.Box(" ",GUILayout.ExpandWidth(true),GUILayout.Height(35));
			GUILayout.Space (-30);
			EditorGUILayout.BeginHorizontal(); 
		   	
		   	int oldSelSubSideObject = scr.selSubSideObject;		   			
		    // The popup works on filtered positions. UpdateSelectedSO turns the new position back
		    // into a full-list index through soIndexes.
		    scr.selSubSideObject = EditorGUILayout.Popup("  Selected SideObject", scr.selSubSideObject, sideObjectNames);
		    if(oldSelSubSideObject != scr.selSubSideObject){
        	  UpdateSelectedSO(scr,eScr);
		    }
			GUILayout.Space(15);
			EditorGUILayout.EndHorizontal();

			GUILayout.Space(20);
			
		    // Before deleting, the hierarchy under the base object is searched for instances that
		    // use this side object. If any exist, the deletion goes ahead only when the user
		    // confirms the dialog. Answering no leaves alertMessage true, and nothing is removed.
		    if (GUILayout.Button("Delete Side Object"))
		    {
		    	bool alertMessage = false;
		   		ERSideObjectInstance[] soInstances = ((Component)scr).gameObject.GetComponentsInChildren<ERSideObjectInstance>();
		    	foreach(ERSideObjectInstance si in soInstances)
				{
					if(si.so == scr.sideObjects[scr.selSideObject])
					{
						alertMessage = true;
						break;
					}
				}
		    
		    	if(alertMessage){
		    		if(EditorUtility.DisplayDialog("", "This side object is currently activated on objects in the scene and will be removed from these objects. Are you sure you want to delete this side object?", "yes", "no"))
		    		{
		    			alertMessage = false;
		    		}
		    	}
		    	
		    	if(!alertMessage){
		    	eScr.m_SerSOObj = null;
		    	// The builder call receives the side object while it is still at selSideObject,
		    	// before RemoveAt drops it from the list.
		    	EasyRoads3Dv3.ERSideObjectBuilder.ODCOODDQDQ(scr,scr.sideObjects[scr.selSideObject]);
		    	scr.sideObjects.RemoveAt(scr.selSideObject);
		        scr.selSubSideObject = 0;
		        scr.selSideObject = 0;
	
		   		scr.sideObjectNames = new string[scr.sideObjects.Count];
		   	   	for(int cnt=0;cnt<scr.sideObjects.Count;cnt++)
		   	   	{
		   	   	   scr.sideObjectNames[cnt] = scr.sideObjects[cnt].name;
		   	   	}
		   	   	
		   		SideObjectNames(scr,scr.sideObjectNames,scr.soCategoryInt);
		    	// After deletion, the selection falls to the first object of the current category,
		    	// or to 0 if that category is now empty.
		    	if(soIndexes.Count > 0)scr.selSideObject = soIndexes[scr.selSubSideObject]; else scr.selSideObject = 0;
		    	if(scr.sideObjects.Count > 0){
		    	SetProperties(scr,eScr);
		    	}
		    		// Drawing stops for this frame right after the list has changed under the
		    		// property handles.
		    		return;
		    		}
		    }
		    
		    // The duplicate is appended, built from the selected object through OQOCQQCDQQ, and
		    // the reference is kept in so because SetProperties sorts the list and moves it.
		    if (GUILayout.Button("Duplicate Side Object"))
		    {
		        scr.sideObjects.Add(ScriptableObject.CreateInstance(typeof(SideObject))	as SideObject);
		        scr.sideObjects[scr.sideObjects.Count-1].OQOCQQCDQQ(scr.sideObjects[scr.selSideObject]);
		        eScr.m_SerSOObj = null;
		        scr.selSideObject = scr.sideObjects.Count -1;
		        SideObject so = scr.sideObjects[scr.selSideObject];
		        SetProperties(scr,eScr);
		   		scr.sideObjectNames = new string[scr.sideObjects.Count];
		   	   	for(int cnt=0;cnt<scr.sideObjects.Count;cnt++)
		   	   	{
		   	   	   scr.sideObjectNames[cnt] = scr.sideObjects[cnt].name;
		   	   	}
		   		
		   		string[] soNameList = SideObjectNames(scr,scr.sideObjectNames,scr.soCategoryInt);
		   		// Finds the duplicate's position in the current category so that UpdateSelectedSO
		   		// can map it back to its index after the sort.
		   		for(int cnt=0;cnt<soIndexes.Count;cnt++){
		   			if(scr.sideObjects[soIndexes[cnt]] == so){
		   				scr.selSubSideObject = cnt;
		   			}
		   		}
		   		UpdateSelectedSO(scr,eScr);
		        EasyRoads3Dv3.ERSideObjectBuilder.OOQDQQDCDO(scr,so);
		    }
		    // Refreshes the serialized copy from the side object before any field is drawn, so
		    // values changed by the buttons above appear in this frame.
		    if(eScr.m_SerSOObj != null)eScr.m_SerSOObj.Update();
		    GUILayout.Space(20);
					
			GUILayout.Label("General Settings",EditorStyles.boldLabel);
			// Resetting GUI.changed means only edits to the fields below count toward the dirty
			// check at the end of OnGUI.
			GUI.changed = false;
		
		    m_name.stringValue = EditorGUILayout.TextField("Side Object Name",m_name.stringValue);
		    
		    int category = m_category.intValue;
		    m_category.intValue = EditorGUILayout.Popup("Category", m_category.intValue,eScr.soCategoriesStrings); 
		    // A category change moves the object out of the current tab, so the popup selection is
		    // reset to the first entry.
		    if(category != m_category.intValue){
		    	scr.selSubSideObject = 0;
		    }
			
			int altIntSO = m_objectType.intValue;
 		    m_objectType.intValue = EditorGUILayout.Popup("Side Object Type", m_objectType.intValue, sideObjectTypes);
 		    // Switching the type to 2 raises updateStaticFlag, and after the edits are applied
 		    // OQOOQQDQCQ(Vector3.zero, true) is called on the side object.
 		    if(altIntSO != m_objectType.intValue && m_objectType.intValue == 2){
 		    	updateStaticFlag = true;
 		    }
			m_layer.intValue = EditorGUILayout.IntField("Layer", m_layer.intValue);
			// Unity layers run 0 to 31, so a larger number is reset to 0.
			if(m_layer.intValue > 31)m_layer.intValue = 0;
			
			m_isStatic.boolValue = EditorGUILayout.Toggle("Static", m_isStatic.boolValue);
			if(m_objectType.intValue == 1)m_castShadows.boolValue = EditorGUILayout.Toggle("Cast Shadows", m_castShadows.boolValue);

			GUILayout.Space(20);
		
			bool bridgeObjectCheck = m_bridgeObject.boolValue; 
			m_bridgeObject.boolValue = EditorGUILayout.Toggle("Bridge Object",m_bridgeObject.boolValue);
	
			// Turning the bridge flag on resets marker activity, rotation mode, sideways position,
			// terrain snapping and alignment to 0/off, and sets spacing to 1000. Turning it off
			// sets spacing back to 10.
			if(bridgeObjectCheck != m_bridgeObject.boolValue && m_bridgeObject.boolValue){

				m_markerActive.boolValue = false;
				m_selectedRotation.intValue = 0;
				m_splinePosition.floatValue = 0;
				m_snapToTerrain.boolValue = false;
				m_distance.floatValue = 1000;
				m_align.intValue = 0;			
			}
			else if(bridgeObjectCheck != m_bridgeObject.boolValue && !m_bridgeObject.boolValue){
				m_distance.floatValue = 10;
			}
			
			// Only types 1 and 2 offer deformation. Switching deformation off resets the layer to
			// 0, and while deformation is on the collider flag is forced on.
			if(m_objectType.intValue >= 1){
				bool deformationObject = m_deformationObject.boolValue;
				m_deformationObject.boolValue = EditorGUILayout.Toggle("Deformation Object",m_deformationObject.boolValue);
				if(deformationObject != m_deformationObject.boolValue && deformationObject)m_layer.intValue = 0;
				if(m_deformationObject.boolValue){
					m_collider.boolValue = true;
		 		}
		 		m_indentControllerL.boolValue = EditorGUILayout.Toggle("Terrain Surface Object",m_indentControllerL.boolValue);
			}

		 	
			GUILayout.Space(10);
				
		    m_markerActive.boolValue = EditorGUILayout.ToggleLeft("  Default active state for each marker", m_markerActive.boolValue);
		    
		    if(m_objectType.intValue == 0)
		    {
		    	GUILayout.Space(10);	    	

				GameObject tmpSource = m_sourceObject.objectReferenceValue as GameObject;	
				m_sourceObject.objectReferenceValue = EditorGUILayout.ObjectField("Source Object",m_sourceObject.objectReferenceValue,typeof(GameObject),false) as GameObject;

				// When the source prefab changes, the child-order popup is enabled only if the new
				// prefab has more than one direct child.
				if(tmpSource != m_sourceObject.objectReferenceValue as GameObject)
				{
					m_childOrderActive.boolValue = false;
					if(m_sourceObject.objectReferenceValue as GameObject != null)
					{
						tmpSource = m_sourceObject.objectReferenceValue as GameObject;
						if(tmpSource.transform.childCount > 1)
						{
							m_childOrderActive.boolValue = true;
						}
					}
				}
		
				if(!m_childOrderActive.boolValue)GUI.enabled = false;
				m_childOrder.intValue = EditorGUILayout.Popup("  Prefab Childs", m_childOrder.intValue, prefabChildOptions);
				GUI.enabled = true;
	
		    	// Bridges hide the vegetation popup, and it is disabled when only the header entry
		    	// exists. Choosing 0 clears the source. Any other choice looks up the tree prefab
		    	// and turns combining off.
		    	if(vegetationTypes != null && !m_bridgeObject.boolValue)
    		    {
    		    	if(vegetationTypes.Length == 1)GUI.enabled = false;
    		    	int tSelect = m_terrainTree.intValue ;
		  			m_terrainTree.intValue = EditorGUILayout.Popup("  Terrain Vegetation",m_terrainTree.intValue,vegetationTypes);
		  		
		  			if(tSelect != m_terrainTree.intValue)
		  			{
		  				if(m_terrainTree.intValue == 0)m_sourceObject.objectReferenceValue = null;
		  				else 
		  				{
		  					// GetTerrainTree matches by prefab name, so tree prefabs with the same
		  					// name on different terrains resolve to the first one found.
		  					m_sourceObject.objectReferenceValue = GetTerrainTree(m_terrainTree.intValue,vegetationTypes[m_terrainTree.intValue]);
		  					m_combine.boolValue = false;
		  				}
		  			}
    		    }
		
		 		GUI.enabled = true;
		 			
		    	if(!m_bridgeObject.boolValue)
				{
			    m_minScale.floatValue = EditorGUILayout.FloatField("Minimum Scale", m_minScale.floatValue);
				m_maxScale.floatValue = EditorGUILayout.FloatField("Maximum Scale", m_maxScale.floatValue);
				}
		
				GUILayout.Space(10);
				GUILayout.Label("Control Settings",EditorStyles.boldLabel);
				
				EditorGUILayout.BeginHorizontal();
				// Kept so that a non-positive spacing entry can be undone below.
				float tmpDist = m_distance.floatValue;
				if(!m_bridgeObject.boolValue)m_distance.floatValue = EditorGUILayout.FloatField("Distance between objects", m_distance.floatValue);
				if(m_meshBoundsAlignment.boolValue && !m_bridgeObject.boolValue)
				{
				    if(m_sourceObject.objectReferenceValue == null)GUI.enabled = false;

					// Sets spacing to the z extent of the union of the mesh bounds of the source
					// root and its direct children. For example, meshes spanning z −1..1 and 0..3
					// give a spacing of 4.
					if(GUILayout.Button("Match Bounds"))
					{
						Bounds bounds = new Bounds();
					
						GameObject go = m_sourceObject.objectReferenceValue as GameObject;
						if(tmpSource.GetComponent<MeshFilter>())
						{
							if(go.GetComponent<MeshFilter>().sharedMesh)
							{
								bounds.Encapsulate(go.GetComponent<MeshFilter>().sharedMesh.bounds);
							}
						}
				  
						foreach(Transform tf in go.transform)
						{
							if(tf.GetComponent<MeshFilter>())
							{
								if(tf.GetComponent<MeshFilter>().sharedMesh)
								{
									bounds.Encapsulate(tf.GetComponent<MeshFilter>().sharedMesh.bounds);
								}
							}
						}
						m_distance.floatValue = bounds.max.z - bounds.min.z;
					}
					GUI.enabled = true;
				}
			
		    	EditorGUILayout.EndHorizontal();
		    	
		    	// Spacing must stay positive. A value of 0 or less restores the previous value, or
		    	// 10 if that was not positive either, and logs a warning.
		    	if(m_distance.floatValue <= 0)
		    	{
		    		m_distance.floatValue = tmpDist;
		    		if(m_distance.floatValue <= 0){
		    			m_distance.floatValue = 10;
		    		}
		    		Debug.LogWarning("EasyRoads3Dv3 Warning: please enter a Distance value higher then 0");
		    	}
		    	
		    	if(!m_bridgeObject.boolValue)m_density.floatValue = EditorGUILayout.FloatField("Random distance", m_density.floatValue);
		    	
		    	m_xPosition.floatValue = EditorGUILayout.FloatField("X Position",m_xPosition.floatValue);
				m_relativeTo.intValue = EditorGUILayout.Popup("  ",m_relativeTo.intValue, relativeToOptions);
		    	
		 		if(!m_bridgeObject.boolValue)m_sidewaysOffset.floatValue = EditorGUILayout.FloatField("Random X Offset", m_sidewaysOffset.floatValue);
		    	
		    	m_yPosition.floatValue = EditorGUILayout.FloatField("Y Position",m_yPosition.floatValue);
		    	
		    	if(!m_bridgeObject.boolValue)m_selectedRotation.intValue = EditorGUILayout.Popup("Y-axis Rotation", m_selectedRotation.intValue,rotationOptions);
		    	// With the Random rotation mode (2), the extra angle field is greyed out.
		    	if(m_selectedRotation.intValue == 2)GUI.enabled = false;
		    	if(!m_bridgeObject.boolValue)m_yRotation.floatValue = EditorGUILayout.FloatField("  Add Rotation Angle", m_yRotation.floatValue);
		    	GUI.enabled = true;
		    	
		    	if(!m_bridgeObject.boolValue)m_meshBoundsAlignment.boolValue = EditorGUILayout.Toggle("Mesh Bounds Alignment", m_meshBoundsAlignment.boolValue);
		    	// The end connection object can only be set when mesh bounds alignment is on.
		    	if(!m_meshBoundsAlignment.boolValue)GUI.enabled = false;
		    	if(!m_bridgeObject.boolValue)	
			    m_endObject.objectReferenceValue = EditorGUILayout.ObjectField("End Connection Object",m_endObject.objectReferenceValue,typeof(GameObject),false) as GameObject;
			    GUI.enabled = true;
			    
			    float tmpSplinePosition = m_splinePosition.floatValue;
			    if(!m_bridgeObject.boolValue)m_splinePosition.floatValue = EditorGUILayout.FloatField("Default Sideways Position", m_splinePosition.floatValue);
				if(!m_bridgeObject.boolValue)m_sidewaysDistanceUpdate.intValue = EditorGUILayout.Popup(" ",m_sidewaysDistanceUpdate.intValue, sidewaysOptions);
				if(!m_bridgeObject.boolValue)m_snapToTerrain.boolValue = EditorGUILayout.Toggle("Snap to Terrain",m_snapToTerrain.boolValue);
				if(!m_bridgeObject.boolValue)m_align.intValue = EditorGUILayout.Popup("Alignment",m_align.intValue,terrainAlignmentOptions);
				// The point-alignment popup is editable only while alignment is None (0).
				if(m_align.intValue != 0)GUI.enabled = false;
				if(!m_bridgeObject.boolValue)m_alignPoint.intValue = EditorGUILayout.Popup(" ", m_alignPoint.intValue, terrainPointAlignmentOptions);
			    GUI.enabled = true;
				// Each Get button copies the matching static value that GetBridgeMarkerData
				// measured, and is enabled only when that data belongs to this side object. Get
				// Length is also enabled when the length came from the prefab's marker1/marker2
				// children.
				if(m_bridgeObject.boolValue)
				{
					EditorGUILayout.BeginHorizontal();
					m_bridgeHeight.floatValue = EditorGUILayout.FloatField("Bridge Height", m_bridgeHeight.floatValue);
					if(!bridgeHeightFlag || bridgeSideObject != scr.sideObjects[scr.selSideObject])GUI.enabled = false;
					if (GUILayout.Button("Get Height", GUILayout.Width(100))) 
					{ 
						m_bridgeHeight.floatValue = bridgeHeight;
					}
					EditorGUILayout.EndHorizontal();
					GUI.enabled = true;
					m_markerSplineController.intValue = EditorGUILayout.Popup("Marker Spline Controller",m_markerSplineController.intValue,markerSplineControllerOptions);
					EditorGUILayout.BeginHorizontal();
					m_bridgeLength.floatValue = EditorGUILayout.FloatField("Bridge Length", m_bridgeLength.floatValue);
					if((!bridgeLengthFlag || bridgeSideObject != scr.sideObjects[scr.selSideObject]) && !bridgeLengthByChildsFlag)GUI.enabled = false;
					if (GUILayout.Button("Get Length", GUILayout.Width(100)))
					{ 
						m_bridgeLength.floatValue = bridgeLength;
					}
					EditorGUILayout.EndHorizontal();
					GUI.enabled = true;
					EditorGUILayout.BeginHorizontal();
					m_deformationOffset.floatValue = EditorGUILayout.FloatField("Deformation Level Distance", m_deformationOffset.floatValue);
					if(bridgeSideObject != scr.sideObjects[scr.selSideObject])GUI.enabled = false;
					if (GUILayout.Button("Get Distance", GUILayout.Width(100))) 
					{ 
						m_deformationOffset.floatValue = deformationOffset;
					}
					EditorGUILayout.EndHorizontal();
					GUI.enabled = true;
					EditorGUILayout.BeginHorizontal();
					m_markerIndent.floatValue = EditorGUILayout.FloatField("Marker Indent Distance", m_markerIndent.floatValue);
					if(bridgeSideObject != scr.sideObjects[scr.selSideObject])GUI.enabled = false;
					if (GUILayout.Button("Get Distance", GUILayout.Width(100))) 
					{ 
						m_markerIndent.floatValue = markerIndent;
					}
					EditorGUILayout.EndHorizontal();
					GUI.enabled = true;
					EditorGUILayout.BeginHorizontal();
					m_markerSurrounding.floatValue = EditorGUILayout.FloatField("Marker Surrounding Distance", m_markerSurrounding.floatValue);
					if(bridgeSideObject != scr.sideObjects[scr.selSideObject])GUI.enabled = false;
					if (GUILayout.Button("Get Distance", GUILayout.Width(100))) 
					{ 
						m_markerSurrounding.floatValue = markerSurrounding;
					}
					EditorGUILayout.EndHorizontal();
					GUI.enabled = true;
				}
				else
				{
	    			// The two float fields and the slider all edit local copies. The properties
	    			// are written only when either end changed, so an untouched row does not mark
	    			// the object as modified. The slider spans −90 to 90 degrees.
	    			float min1 = m_randomMinRotation.floatValue;
	    			float max1 = m_randomMaxRotation.floatValue;
	    			EditorGUILayout.BeginHorizontal();
					GUILayout.Label ("Random Rotation Angle",GUILayout.Width(otherWidth));
			        GUILayout.FlexibleSpace();
			        min1 = EditorGUILayout.FloatField(min1,GUILayout.Width(30));
			        EditorGUILayout.MinMaxSlider (ref min1, ref max1, -90.0f, 90.0f);
					max1 = EditorGUILayout.FloatField(max1,GUILayout.Width(30));
					EditorGUILayout.EndHorizontal();
			    	if(min1 != m_randomMinRotation.floatValue || m_randomMaxRotation.floatValue != max1)
			    	{
		    			m_randomMinRotation.floatValue = min1;
		    			m_randomMaxRotation.floatValue = max1;
			    	}
					
					GUILayout.Space(10);
	    	    }
	    	    
				// Tree-based sources cannot be combined, so the flag is forced off and its toggle
				// greyed out.
				if(m_terrainTree.intValue != 0)
				{
					GUI.enabled = false;
					if(m_combine.boolValue)m_combine.boolValue = false;
				}
				GUILayout.Space(10);
				m_combine.boolValue = EditorGUILayout.Toggle("Combine Objects", m_combine.boolValue);
				GUI.enabled = true;
			}
			else if(m_objectType.intValue == 1)
			{
				// Restoring GUI.changed after the button keeps a click on Open Shape Editor Window
				// from counting as an edit.
				guiChanged = GUI.changed;
				GUILayout.Space(10);
				if (GUILayout.Button("Open Shape Editor Window")) 
				{ 
					ProceduralObjectsEditor window = null;
					if(ProceduralObjectsEditor.instance == null)
					{
						window = ScriptableObject.CreateInstance(typeof(ProceduralObjectsEditor)) as ProceduralObjectsEditor;
					}
					else
					{
						window = ProceduralObjectsEditor.instance;
					}
					
					window.position = new Rect(window.position.x,window.position.y,500,400);
					window.titleContent = new GUIContent(m_name.stringValue);
				    // The window receives the selected index and the side object it should edit.
				    window.OODODODDCQ(scr.selSideObject,scr.sideObjects[scr.selSideObject]);
			    	window.Show();
		    	}
		    	
		    	GUI.changed = guiChanged;
				GUILayout.Space(10);
				
				m_targetObject.objectReferenceValue = EditorGUILayout.ObjectField("Target Object (optional)",m_targetObject.objectReferenceValue,typeof(GameObject),false) as GameObject;

		    	m_material.objectReferenceValue = EditorGUILayout.ObjectField("Material",m_material.objectReferenceValue,typeof(UnityEngine.Material),false) as Material;
		    
		    	GUILayout.Space(10);
		    	
		    	m_startObject.objectReferenceValue = EditorGUILayout.ObjectField("Start Object (optional)",m_startObject.objectReferenceValue,typeof(GameObject),false) as GameObject;
		    	
		       	GameObject tmpStart = m_connectionObject.objectReferenceValue as GameObject;	
				m_connectionObject.objectReferenceValue = EditorGUILayout.ObjectField("Connection Object (optional)",m_connectionObject.objectReferenceValue,typeof(GameObject),false) as GameObject;
				if(m_childOrderActive.boolValue)
				{
					m_childOrder.intValue = EditorGUILayout.Popup("  Prefab Childs", m_childOrder.intValue, prefabChildOptions);
				}

			    m_endObject.objectReferenceValue = EditorGUILayout.ObjectField("End Object (optional)",m_endObject.objectReferenceValue,typeof(GameObject),false) as GameObject;

				// As with the source prefab, a connection prefab with more than one child enables
				// the child-order popup. Because the popup is drawn above this check, the change
				// appears on the next frame.
				if(tmpStart != m_connectionObject.objectReferenceValue as GameObject)
				{
					m_childOrderActive.boolValue = false;
					if(m_connectionObject.objectReferenceValue as GameObject != null)
					{
						tmpStart = m_connectionObject.objectReferenceValue as GameObject;
						if(tmpStart.transform.childCount > 1)
						{
							m_childOrderActive.boolValue = true;
						}
					}
				}

		    	GUILayout.Space(10);
		    	m_positionController.intValue = EditorGUILayout.Popup("Controller Type",m_positionController.intValue, controllerType);
		    	// A side-clamping controller forces relativeTo to the same side, switches terrain
		    	// snapping off and sets alignment to 3. It also greys out the road-clamp and
		    	// resolution fields that follow.
		    	if(m_positionController.intValue != 0)
		    	{
		    	    m_relativeTo.intValue = m_positionController.intValue;
		    	    m_snapToTerrain.boolValue = false;
		    	    m_align.intValue = 3;
		    	}
		    	GUILayout.Space(10);
				GUILayout.Label("Control Settings",EditorStyles.boldLabel);

		    	if(m_positionController.intValue != 0)GUI.enabled = false;
		    	
				if(m_objectType.intValue == 1 || m_objectType.intValue == 2)
				{
					m_scaleToRoad.boolValue = EditorGUILayout.Toggle("Clamp to Road Geometry", m_scaleToRoad.boolValue);
				}
				
				// Clamping to road geometry greys out the resolution field, which otherwise cannot
				// go below 0.5.
				if(m_scaleToRoad.boolValue)GUI.enabled = false;

				m_distance.floatValue = EditorGUILayout.FloatField("Geometry Resolution", m_distance.floatValue);
				if(m_distance.floatValue < 0.5f)m_distance.floatValue = 0.5f;
		    	GUI.enabled = true;

		    	m_xPosition.floatValue = EditorGUILayout.FloatField("X Position",m_xPosition.floatValue);
				m_relativeTo.intValue = EditorGUILayout.Popup("  ",m_relativeTo.intValue, relativeToOptions);
		    	m_yPosition.floatValue = EditorGUILayout.FloatField("Y Position",m_yPosition.floatValue);
		    	
			    m_splinePosition.floatValue = EditorGUILayout.FloatField("Default Sideways Position",m_splinePosition.floatValue);
			    m_sidewaysDistanceUpdate.intValue = EditorGUILayout.Popup(" ",m_sidewaysDistanceUpdate.intValue, sidewaysOptions);
			    m_snapToTerrain.boolValue = EditorGUILayout.Toggle("Snap to Terrain",m_snapToTerrain.boolValue);
			    m_align.intValue = EditorGUILayout.Popup("Alignment",m_align.intValue,terrainAlignmentOptions);
			    GUILayout.Space(10);
			    GUI.enabled = true;
			    
				m_uvy.floatValue = EditorGUILayout.FloatField("UV Tiling",m_uvy.floatValue);
			    m_reverseUVs.boolValue = EditorGUILayout.Toggle("Flip UVs",m_reverseUVs.boolValue);
			    EditorGUILayout.BeginHorizontal();
			    m_clampUVY.boolValue = EditorGUILayout.Toggle("Clamp V",m_clampUVY.boolValue);
			    if(!m_clampUVY.boolValue)GUI.enabled = false;
			    m_clampUVYValue.floatValue = EditorGUILayout.FloatField(m_clampUVYValue.floatValue);
			    EditorGUILayout.EndHorizontal();
			    // A clamp value outside 0..1 is reset to 1 rather than to the nearest bound. For
			    // example, −0.2 becomes 1.
			    if(m_clampUVYValue.floatValue < 0 || m_clampUVYValue.floatValue > 1)m_clampUVYValue.floatValue = 1;
			    GUI.enabled = true;
			    
			    GUILayout.Space(10);
			    m_combine.boolValue = EditorGUILayout.Toggle("Combine Objects", m_combine.boolValue);
		    	GUILayout.Space(10);
		    	m_collider.boolValue = EditorGUILayout.Toggle("Add Mesh Collider", m_collider.boolValue);
			}
			else{
				// For type 2, a new source prefab while the mesh editor window is open raises
				// addDialogue, so the window is reloaded after the edits are applied. Without an
				// open window, the change raises updateStaticFlag instead.
				GUILayout.Space(10);
				
				GameObject tmpSource = m_sourceObject.objectReferenceValue as GameObject;
				m_sourceObject.objectReferenceValue = EditorGUILayout.ObjectField("Source Object",m_sourceObject.objectReferenceValue,typeof(GameObject),false) as GameObject;
		    	if(tmpSource != m_sourceObject.objectReferenceValue as GameObject && ProceduralSoGUIEditor.instance != null)
		    	{
		    		addDialogue = true;
		    	}else if(tmpSource != m_sourceObject.objectReferenceValue)
		    	{
		    		updateStaticFlag = true;
		    	}
				GUILayout.Space(10);
		    	
		    	m_startObject.objectReferenceValue = EditorGUILayout.ObjectField("Start Object (optional)",m_startObject.objectReferenceValue,typeof(GameObject),false) as GameObject;
		    	
		    	tmpSource = m_connectionObject.objectReferenceValue as GameObject;
				m_connectionObject.objectReferenceValue = EditorGUILayout.ObjectField("Connection Object (optional)",m_connectionObject.objectReferenceValue,typeof(GameObject),false) as GameObject;
				if(m_childOrderActive.boolValue)
				{
					m_childOrder.intValue = EditorGUILayout.Popup("  Prefab Childs", m_childOrder.intValue, prefabChildOptions);
				}

			    m_endObject.objectReferenceValue = EditorGUILayout.ObjectField("End Object (optional)",m_endObject.objectReferenceValue,typeof(GameObject),false) as GameObject;


				if(tmpSource != m_connectionObject.objectReferenceValue as GameObject)
				{
					m_childOrderActive.boolValue = false;
					if(m_connectionObject.objectReferenceValue as GameObject != null)
					{
						tmpSource = m_connectionObject.objectReferenceValue as GameObject;
						if(tmpSource.transform.childCount > 1)
						{
							m_childOrderActive.boolValue = true;
						}
					}
				}
        	
				guiChanged = GUI.changed;
				// The mesh editor button needs a source prefab and is greyed out without one.
				// GUI.changed is restored afterwards, as for the shape editor.
				if(m_sourceObject.objectReferenceValue == null)GUI.enabled = false;
				
				GUILayout.Space(10);
				if (GUILayout.Button("Open Mesh Editor Window")) 
				{ 
					ProceduralSoGUIEditor window = null;
					if(ProceduralSoGUIEditor.instance == null)
					{
						window = ScriptableObject.CreateInstance(typeof(ProceduralSoGUIEditor)) as ProceduralSoGUIEditor;
					}
					else
					{
						window = ProceduralSoGUIEditor.instance;
					}
				
					window.position = new Rect(window.position.x,window.position.y,500,400);
					window.titleContent = new GUIContent(m_name.stringValue);
			    	window.Show();
			    	window.OODODODDCQ(0,null,scr,scr.sideObjects[scr.selSideObject]);
				}
				GUI.enabled = true;
				GUI.changed = guiChanged;
		    	
				GUILayout.Space(10);
		    	// A side-clamping controller greys out the control settings down to the snap
		    	// toggle.
		    	if(m_positionController.intValue != 0)GUI.enabled = false;
				
				GUILayout.Space(10);
				GUILayout.Label("Control Settings",EditorStyles.boldLabel);

				if(m_objectType.intValue == 1 || m_objectType.intValue == 2)
				{
					m_scaleToRoad.boolValue = EditorGUILayout.Toggle("Clamp to Road Geometry", m_scaleToRoad.boolValue);
				}
				
				m_xPosition.floatValue = EditorGUILayout.FloatField("X Position",m_xPosition.floatValue);
				m_relativeTo.intValue = EditorGUILayout.Popup("  ",m_relativeTo.intValue, relativeToOptions);
				
				float min1 = m_randomMinXPosition.floatValue;
    			float max1 = m_randomMaxXPosition.floatValue;
				
    			EditorGUILayout.BeginHorizontal();
				GUILayout.Label ("Random X Position",GUILayout.Width(otherWidth));
		        GUILayout.FlexibleSpace();
		        min1 = EditorGUILayout.FloatField(min1,GUILayout.Width(30));
		        EditorGUILayout.MinMaxSlider (ref min1, ref max1, -5, 5);
				max1 = EditorGUILayout.FloatField(max1,GUILayout.Width(30));
				EditorGUILayout.EndHorizontal();
		    	if(min1 != m_randomMinXPosition.floatValue || m_randomMaxXPosition.floatValue != max1)
		    	{
	    			m_randomMinXPosition.floatValue = min1;
	    			m_randomMaxXPosition.floatValue = max1;
		    	}
				
	    		float min2 = m_minRandomXPositionDistance.floatValue;
	    		float max2 = m_maxRandomXPositionDistance.floatValue;
	    		
	    		EditorGUILayout.BeginHorizontal();
				GUILayout.Label ("Min/Max Distance",GUILayout.Width(otherWidth));
		        GUILayout.FlexibleSpace();
		        min2 = EditorGUILayout.FloatField(min2,GUILayout.Width(30));
		        EditorGUILayout.MinMaxSlider (ref min2, ref max2, 0, 150);
				max2 = EditorGUILayout.FloatField(max2,GUILayout.Width(30));
				EditorGUILayout.EndHorizontal();
		    	if(min2 != m_minRandomXPositionDistance.floatValue || m_maxRandomXPositionDistance.floatValue != max2)
		    	{
	    			m_minRandomXPositionDistance.floatValue = min2;
	    			m_maxRandomXPositionDistance.floatValue = max2;
		    	}
				
				GUILayout.Space(10);
		    	
		    	m_yPosition.floatValue = EditorGUILayout.FloatField("Y Position",m_yPosition.floatValue);
		    	// Clamping to road geometry forces sideways position 0 and snapping off, and greys
		    	// out everything through the snap toggle.
		    	if(m_scaleToRoad.boolValue)
		    	{
		    		m_splinePosition.floatValue = 0;
		    		m_snapToTerrain.boolValue = false;
		    		GUI.enabled = false;
		    	}

    			min1 = m_randomMinYPosition.floatValue;
    			max1 = m_randomMaxYPosition.floatValue;
				
    			EditorGUILayout.BeginHorizontal();
				GUILayout.Label ("Random Y Position",GUILayout.Width(otherWidth));
		        GUILayout.FlexibleSpace();
		        min1 = EditorGUILayout.FloatField(min1,GUILayout.Width(30));
		        EditorGUILayout.MinMaxSlider (ref min1, ref max1, -5, 5);
				max1 = EditorGUILayout.FloatField(max1,GUILayout.Width(30));
				EditorGUILayout.EndHorizontal();
		    	if(min1 != m_randomMinYPosition.floatValue || m_randomMaxYPosition.floatValue != max1)
		    	{
	    			m_randomMinYPosition.floatValue = min1;
	    			m_randomMaxYPosition.floatValue = max1;
		    	}
				
	    		min2 = m_minRandomYPositionDistance.floatValue;
	    		max2 = m_maxRandomYPositionDistance.floatValue;
	    		
	    		EditorGUILayout.BeginHorizontal();
				GUILayout.Label ("Min/Max Distance",GUILayout.Width(otherWidth));
		        GUILayout.FlexibleSpace();
		        min2 = EditorGUILayout.FloatField(min2,GUILayout.Width(30));
		        EditorGUILayout.MinMaxSlider (ref min2, ref max2, 0, 150);
				max2 = EditorGUILayout.FloatField(max2,GUILayout.Width(30));
				EditorGUILayout.EndHorizontal();
		    	if(min2 != m_minRandomYPositionDistance.floatValue || m_maxRandomYPositionDistance.floatValue != max2)
		    	{
	    			m_minRandomYPositionDistance.floatValue = min2;
	    			m_maxRandomYPositionDistance.floatValue = max2;
		    	}
		    	GUILayout.Space(10);

		    	m_splinePosition.floatValue = EditorGUILayout.FloatField("Default Sideways Position",m_splinePosition.floatValue);
		    	m_sidewaysDistanceUpdate.intValue = EditorGUILayout.Popup(" ",m_sidewaysDistanceUpdate.intValue, sidewaysOptions);
		    	m_snapToTerrain.boolValue = EditorGUILayout.Toggle("Snap to Terrain",m_snapToTerrain.boolValue);
		    	GUI.enabled = true;
		    	m_align.intValue = EditorGUILayout.Popup("Alignment",m_align.intValue,terrainAlignmentOptions);
		    	GUILayout.Space(10);
				
    			min1 = m_randomMinRotation.floatValue;
    			max1 = m_randomMaxRotation.floatValue;
				
    			EditorGUILayout.BeginHorizontal();
				GUILayout.Label ("Random Rotation Angle",GUILayout.Width(otherWidth));
		        GUILayout.FlexibleSpace();
		        min1 = EditorGUILayout.FloatField(min1,GUILayout.Width(30));
		        EditorGUILayout.MinMaxSlider (ref min1, ref max1, -90.0f, 90.0f);
				max1 = EditorGUILayout.FloatField(max1,GUILayout.Width(30));
				EditorGUILayout.EndHorizontal();
		    	if(min1 != m_randomMinRotation.floatValue || m_randomMaxRotation.floatValue != max1)
		    	{
	    			m_randomMinRotation.floatValue = min1;
	    			m_randomMaxRotation.floatValue = max1;
		    	}
				
				min2 = m_minRandomRotationDistance.floatValue;
    			max2 = m_maxRandomRotationDistance.floatValue;
    			
    			EditorGUILayout.BeginHorizontal();
				GUILayout.Label ("Min/Max Distance",GUILayout.Width(otherWidth));
		        GUILayout.FlexibleSpace();
		        min2 = EditorGUILayout.FloatField(min2,GUILayout.Width(30));
		        EditorGUILayout.MinMaxSlider (ref min2, ref max2, 0, 150);
				max2 = EditorGUILayout.FloatField(max2,GUILayout.Width(30));
				EditorGUILayout.EndHorizontal();
		    	if(min2 != m_minRandomRotationDistance.floatValue || m_maxRandomRotationDistance.floatValue != max2)
		    	{
		    		m_minRandomRotationDistance.floatValue = min2;
		    		m_maxRandomRotationDistance.floatValue = max2;
		    	}
				
		    	GUILayout.Space(10);
		    	m_collider.boolValue = EditorGUILayout.Toggle("Add Mesh Collider", m_collider.boolValue);
		    	// Mesh and box colliders exclude each other. Whichever toggle is on after drawing
		    	// clears the other, and the box scale field is greyed out when there is no box
		    	// collider.
		    	if(m_collider.boolValue)m_boxcollider.boolValue = false;
				m_boxcollider.boolValue = EditorGUILayout.Toggle("Add Box Collider", m_boxcollider.boolValue);
		    	if(m_boxcollider.boolValue)m_collider.boolValue = false; else GUI.enabled = false;
		    	m_boxColliderScale.vector3Value = EditorGUILayout.Vector3Field("  Collider Scale",m_boxColliderScale.vector3Value);
			}

			GUILayout.Space(25);
			// Writes the frame's edits into the side object. Reloading the mesh editor and the
			// change tracking below both depend on the updated values.
			if(eScr.m_SerSOObj != null)eScr.m_SerSOObj.ApplyModifiedProperties();
			
			if(addDialogue)
			{
				ProceduralSoGUIEditor.instance.OODODODDCQ(0,null,scr,scr.sideObjects[scr.selSideObject]);
				ProceduralSoGUIEditor.instance.Repaint();
			}
			
			if(updatedSideObjects.Count == 0)GUI.enabled = false;
            	// Any edit this frame adds the selected side object to updatedSideObjects once and
            	// stamps its time. A flagged type or source change also calls OQOOQQDQCQ.
            	if(GUI.changed)
            	{
            		bool updateList = true;
            		foreach(SideObject so in updatedSideObjects){
            			if(so == scr.sideObjects[scr.selSideObject])
            			{
            				updateList = false;
            				break;
            			}
            		}
            		if(updateList)updatedSideObjects.Add(scr.sideObjects[scr.selSideObject]);
            		
            		scr.sideObjects[scr.selSideObject].UpdateTimeStamp();
            		
            		if(updateStaticFlag)scr.sideObjects[scr.selSideObject].OQOOQQDQCQ(Vector3.zero,true);
            	}
            	
            	GUI.enabled = true;
		    // Rebuilds scene instances for every recorded side object, skipping entries that have
		    // since become null, and then empties the list.
		    if(GUILayout.Button("Update Active Scene Instances"))
		   	{
		   		for(int cnt=0;cnt<updatedSideObjects.Count;cnt++){
		   			if(updatedSideObjects[cnt] != null){
		   				UpdateSOInstances(scr,updatedSideObjects[cnt],false);
		   			}
		   		}
		   		updatedSideObjects.Clear();
		   	}
		   	
		   	// Keeps the cached name of the selected entry in step with a rename typed into the
		   	// name field this frame.
		   	if (scr.sideObjectNames.Length>0)
		   	{
		   	   if (scr.sideObjectNames[scr.selSideObject] != scr.sideObjects[scr.selSideObject].name)
		   	   {
		   	   	scr.sideObjectNames[scr.selSideObject] = scr.sideObjects[scr.selSideObject].name;
		   	   }
		   	}
			}
			}
		}
		
		void OnUndoRedo ()
		{
		}
		
		public void OnSceneGUI()
		{
			 if (Event.current.commandName == "UndoRedoPerformed"){
			 }
		}
		
		/// <summary>
		/// Returns the header text followed by the names of distinct tree prototype prefabs across
		/// all terrains found by FindObjectsOfType. A prefab shared by several terrains is listed
		/// once. For example, terrains with [oak, pine] and [oak, birch] give [header, oak, pine,
		/// birch].
		/// </summary>
		public static string[] GetTerrainTrees()
		{			
			
			List<string> treeList = new List<string>();
			treeList.Add("Terrain Tree Prototypes");
			
			List<GameObject> tmpList = new List<GameObject>();
			
			Terrain[] terrainList = FindObjectsOfType(typeof(Terrain)) as Terrain[];
			foreach(Terrain td in terrainList)
			{
				int cnt = 1;
				foreach(TreePrototype tp in td.terrainData.treePrototypes)
				{
					if(tp.prefab)
					{
						if(CheckTree(tp.prefab,ref tmpList))
						{
							if(tp.prefab)treeList.Add(tp.prefab.name);
							else treeList[cnt] = td.name + ": Missing tree prefab [" + cnt + "]";
						}
					}
					else
					{
						// Prototypes without a prefab are only logged, with their 1-based position
						// on that terrain.
						Debug.Log("Missing tree prototype prefab [" + cnt +"] on terrain object: " + td.name);
					}
					cnt++;
				}
			}

			return treeList.ToArray();
		}

		/// <summary>
		/// Linear membership test on the trees list: it returns false for a prefab already seen,
		/// and otherwise adds it and returns true.
		/// </summary>
		public static bool CheckTree(GameObject tree,ref List<GameObject> trees)
		{
			for(int cnt=0;cnt<trees.Count;cnt++)
			{
				if(tree == trees[cnt])
				{
					return false;
				}
			}
			trees.Add(tree);
			return true;
		}
		
		/// <summary>
		/// Searches terrains in FindObjectsOfType order and returns the first prototype prefab
		/// whose name equals name, or null when none matches.
		/// </summary>
		public static GameObject GetTerrainTree(int num,string name)
		{
			Terrain[] terrainList = FindObjectsOfType(typeof(Terrain)) as Terrain[];
			foreach(Terrain td in terrainList)
			{
				int cnt = 1;
				foreach(TreePrototype tp in td.terrainData.treePrototypes)
				{
					if(tp.prefab)
					{
						if(tp.prefab.name == name)
						{
							return tp.prefab;
						}
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Rebuilds every scene instance of the given side object. An instance whose parent has no
		/// ERModularRoad is skipped. For each matching road, ODCCQDQODD runs first, then the
		/// optional node list copy, then the sideways step, and finally OCCDOQCQDO.
		/// </summary>
		public static void UpdateSOInstances(ERModularBase scr,SideObject so,bool nodelistChange)
		{
			if(so == null)return;
			
	    	ERSideObjectInstance[] siList;
	    	siList = FindObjectsOfType(typeof(ERSideObjectInstance)) as ERSideObjectInstance[];
     		foreach(ERSideObjectInstance si in siList)
			{
				if(si.so == so)
				{
					ERModularRoad endPointRoad = si.transform.parent.GetComponent<ERModularRoad>(); 
					
					if(endPointRoad != null)
					{
						EasyRoads3Dv3.ERSideObjectBuilder.ODCCQDQODD(scr,endPointRoad,si.so);
					
						if(nodelistChange)
						{
							for(int cnt=0;cnt<endPointRoad.markersExt.Count;cnt++)
			    			{
			    			    for(int cnt1=0;cnt1<endPointRoad.markersExt[cnt].soData.Count;cnt1++)
			    			    {
			    			    	if(endPointRoad.markersExt[cnt].soData[cnt1] != null)
			    			    	{
				    			    	if(endPointRoad.markersExt[cnt].soData[cnt1].sideObject == so)
				    			    	{
				    			    		// Each marker gets its own copy of the side object's
				    			    		// node list. The break means only the first matching
				    			    		// entry per marker is updated.
				    			    		endPointRoad.markersExt[cnt].soData[cnt1].nodeList = new List<Vector2>(so.nodeList);
				    			    		break;
				    			    	}
			    			    	}
			    			    }
			    			}
						}
						    
				    	//Side Object rebuild
				    	if(si.so.splinePosition != si.so.oldSidwaysDistance && so.sidewaysDistanceUpdate != 0)
						{
							EasyRoads3Dv3.ERSideObjectBuilder.OCOCCDQQCC(endPointRoad,so);
							si.so.oldSidwaysDistance = si.so.splinePosition;
						}

				    	EasyRoads3Dv3.ERSideObjectBuilder.OCCDOQCQDO(scr,endPointRoad,si.so);
					}
				}
			}
		}
		
		/// <summary>
		/// Rebuilds the name cache and passes the last side object in the list to OOQDQQDCDO, so
		/// the list must hold at least one entry.
		/// </summary>
		public static void UpdateGlobalSideObjectData(ERModularBase scr)
		{
			scr.sideObjectNames = new string[scr.sideObjects.Count];
	   	   	for(int cnt=0;cnt<scr.sideObjects.Count;cnt++)
	   	   	{
	   	   	   scr.sideObjectNames[cnt] = scr.sideObjects[cnt].name;
	   	   	}
	   	   	EasyRoads3Dv3.ERSideObjectBuilder.OOQDQQDCDO(scr,scr.sideObjects[scr.sideObjects.Count-1]);
		}
		
		/// <summary>
		/// Builds the popup labels for one category and rebuilds soIndexes to match. Repeated names
		/// get a counter suffix: for [Fence, Fence, Wall, Fence] the labels are Fence, Fence [1],
		/// Wall, Fence [2], with soIndexes [0,1,2,3].
		/// </summary>
		public static string[] SideObjectNames(ERModularBase scr,string[] sideObjectNames,int cat)
		{
			List<string> nameList = new List<string>();
			List<string> listItemList = new List<string>();
			List<int> counter = new List<int>();
			soIndexes.Clear();
			
			string tmpName;
			bool duplicateItem = false;
			for(int cnt=0;cnt<scr.sideObjects.Count;cnt++){
				if(scr.sideObjects[cnt].category == cat)
				{
					tmpName = scr.sideObjects[cnt].name;
					duplicateItem = false;
					for(int cnt1=0;cnt1<nameList.Count;cnt1++){
			   			if(scr.sideObjects[cnt].name == nameList[cnt1]){
			   				counter[cnt1]=counter[cnt1]+1;
			   				tmpName = tmpName + " [" + counter[cnt1] + "]";
			   				duplicateItem = true;
			   				break;
			   			}
			   		}
				
			   		if(!duplicateItem)
			   		{
			   			// Only the first occurrence of a name enters nameList. Suffixed labels are
			   			// not added, so each later repeat keeps incrementing the same counter.
			   			nameList.Add(tmpName);
			   			counter.Add(0);
				   	 }
			   	 
			   	 	listItemList.Add(tmpName);
			   	 	soIndexes.Add(cnt);
				  }
	   		}
		
		   	return listItemList.ToArray();
		}

		/// <summary>
		/// Measures the bridge length as the distance between the source prefab's direct children
		/// named marker1 and marker2. A marker at exactly Vector3.zero counts as absent, and then
		/// no length is set.
		/// </summary>
		public static void SetBridgeLengthByChilds(ERModularBase scr)
		{
			SideObject so = scr.sideObjects[scr.selSideObject];
			if(so.sourceObject)
			{
				Vector3 p1 = Vector3.zero;
				Vector3 p2 = Vector3.zero;
				foreach(Transform tf in so.sourceObject.transform)
				{
					if(tf.name == "marker1")p1 = tf.position;
					if(tf.name == "marker2")p2 = tf.position;
				}
				if(p1 != Vector3.zero && p2 != Vector3.zero){
					bridgeLength = Vector3.Distance(p1,p2);
		    				bridgeLengthByChildsFlag = true;
				}
			}
		}

	
		/// <summary>
		/// All bridge values are cleared first, so stale data never survives a new selection.
		/// EREditorUtility.OQQCCCQCQD then fills the road, markers and bridge side object from
		/// scr.selectedObjects. If the road, marker or side object is missing, every value stays 0
		/// or false.
		/// </summary>
		public static void GetBridgeMarkerData(ERModularBase scr)
		{
		
			bridgeHeightFlag = false;
			bridgeHeight = 0;
			bridgeLengthFlag = false;
			bridgeLength = 0;
			deformationOffset = 0;
			markerIndent = 0;
			markerSurrounding = 0;
			bridgeSideObject = null;
			Vector3 vector3 = Vector3.zero, loc = Vector3.zero, height = Vector3.zero;
	    	ERModularRoad road = null,selectedRoad = null;	
	    	ERMarkerExt markerExt = null,markerLConExt = null,markerL1ConExt = null,bridgeStarterL = null, bridgeEnderL = null;
	    	int selPos = - 1;
	    	bridgeSideObject = null;
	    	EREditorUtility.OQQCCCQCQD(scr.selectedObjects,ref road,ref selectedRoad,ref markerExt,ref markerLConExt,ref markerL1ConExt,ref bridgeStarterL,ref selPos,ref bridgeSideObject);

	    	 if(road == null || markerExt == null || bridgeSideObject == null)
	    	 {
	    	 
	    	 }else
	    	 {
	  			vector3 = markerExt.position;
	  			markerIndent = markerExt.leftIndent;
	  			markerSurrounding = markerExt.leftSurrounding;
	  			deformationOffset = markerExt.bridgeStartLevelDistance;
	  			
				if(markerLConExt != null)
				{
					loc = markerLConExt.position;
				}
			
				if(markerL1ConExt != null)
				{
					height = markerL1ConExt.position;
				}
				// A connected marker at Vector3.zero counts as absent.
				if(loc != Vector3.zero)
				{
					bridgeLength = Vector3.Distance(vector3,loc);
					bridgeLengthFlag = true;
				}
				
				if(height != Vector3.zero)
				{
					// The height is the selected marker's y minus the second connected marker's y.
					// For example, 12 − 4 gives 8.
					bridgeHeight = vector3.y - height.y;
					bridgeHeightFlag = true;
				}
	    	}
	    }

		/// <summary>
		/// Closes both editor windows, which are tied to the previous side object, and drops the
		/// serialized view. It then maps selSubSideObject through soIndexes (0 when empty) and
		/// rebinds. soIndexes must already match the current category.
		/// </summary>
		public static void UpdateSelectedSO(ERModularBase scr,OCODQODCOO eScr)
		{
			if(ProceduralSoGUIEditor.instance != null)
			{
				ProceduralSoGUIEditor.instance.Close();
			}
			if(ProceduralObjectsEditor.instance != null)
			{
				ProceduralObjectsEditor.instance.Close();
			}
			eScr.m_SerSOObj = null;
			
			if(soIndexes.Count > 0)scr.selSideObject = soIndexes[scr.selSubSideObject]; else scr.selSideObject = 0;
        	SetProperties(scr,eScr);
		}
		
		/// <summary>
		/// Moves the manager to a given side object: switches category and mirrors the values into
		/// the editor's tmp fields, then rebuilds soIndexes. It selects the object's filtered
		/// position, or the first entry if the object is not found.
		/// </summary>
		public static void SetSideObjectByInsp(ERModularBase scr,OCODQODCOO eScr,SideObject so,int index)
		{
		    scr.soCategoryInt = eScr.tmpSoCategoryInt = so.category;
		    scr.selSubSideObject = eScr.tmpSelSubSideObject = 0;
		    SideObjectNames(scr,scr.sideObjectNames,scr.soCategoryInt);
		    
		    for(int cnt=0;cnt<soIndexes.Count;cnt++){
		   		if(scr.sideObjects[soIndexes[cnt]]== so){
		   			scr.selSubSideObject = eScr.tmpSelSubSideObject = cnt;
		   			break;
		   		}
		   	}
		   	
		   UpdateSelectedSO(scr,eScr);
		}
	}
}
