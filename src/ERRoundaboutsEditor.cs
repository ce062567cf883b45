/*
 * A custom Unity inspector and scene-view tool for an ERRoundabouts component. OnEnable caches
 * serialized properties, makes sure an ERCrossingPrefabs component exists, finds the scene's
 * ERModularBase, builds the sidewalk preset labels, and parents prefab-editing copies under a
 * "Temp Crossing Prefabs" holder. OnInspectorGUI draws the prefab management buttons, the
 * roundabout, connection and sidewalk controls, and writes them back through
 * ApplyModifiedProperties. It then switches, adds or deletes connections and rebuilds the meshes
 * when anything changed. OnSceneGUI picks connections by mouse proximity and draws segment wedges.
 * RefreshPrefabScript overwrites the source prefab asset with the edited object.
 */
namespace EasyRoads3Dv3Editor {
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using EasyRoads3Dv3;
using System;

/// <summary>
/// Unity calls OnEnable when an ERRoundabouts object is selected, OnInspectorGUI on each inspector
/// event, and OnSceneGUI on each scene-view event; all three share the fields below.
/// </summary>
[CustomEditor(typeof(ERRoundabouts))]
public class ERRoundaboutsEditor : Editor {

    /// <summary>
    /// m_SerObj wraps the target and is created in OnEnable; the SerializedProperty fields below
    /// come from it, and their edits reach the component only at ApplyModifiedProperties.
    /// </summary>
    public SerializedObject m_SerObj, m_Connections;

	/// <summary>
	/// Handles looked up once by name in OnEnable; each name must match a serialized field of
	/// ERRoundabouts, or Unity's FindProperty returns null.
	/// </summary>
	private SerializedProperty roadWidth, roundaboutWidth, roundAboutRadius, newSegmentInt, leftRoundingRadius, rightRoundingRadius, roundingSegments,
		roundAboutResolution, lockLeftRightRoundingRadius, innerSegmentDistance, connectionLength, roadMaterial, mainRoadMaterial, connectionMaterial,
		defaultConnectionMaterial, selectedCorner, cornerPresetName, selectedCornerPreset, selectedSidewalkPreset, sidewalkPresetName, blendFlag, cornerSettingsFlag,
		connections, roadTypeInt, innerRoundaboutPreset, activeSidewalks;

	public Vector3 position = Vector3.zero;
	public Vector3 eulers = Vector3.zero;
	public Vector3 scale = new Vector3 (1f, 1f, 1f);
	
	/// <summary>
	/// The inspected component, cast from target in OnEnable; every other method reads it, so
	/// OnEnable must have run first.
	/// </summary>
	public ERRoundabouts scr = null;

    /// <summary>
    /// The first ERModularBase found in the open scene, or null when there is none; many calls
    /// below test for null before using it.
    /// </summary>
    private ERModularBase baseScript;

    /// <summary>
    /// Labels for both sidewalk preset popups; index 0 is a placeholder, so label i names
    /// baseScript.sidewalkPresets[i - 1].
    /// </summary>
    private string[] sidewalkArr = new string[0];
    /// <summary>
    /// Starts at -1 so no toolbar button shows as pressed; any click changes it, and OnInspectorGUI
    /// reads that change as leaving this editor.
    /// </summary>
    private int toolbarInt = -1;

    public void OnEnable()
    {
        scr = (ERRoundabouts)target;
        // Inactive objects get no setup at all; OnInspectorGUI returns early on the same test, so
        // the unset fields are never used.
        if (!scr.gameObject.activeInHierarchy) return;
        m_SerObj = new SerializedObject(target);

        roadWidth = m_SerObj.FindProperty("roadWidth");
        roundaboutWidth = m_SerObj.FindProperty("roundaboutWidth");
        roundAboutRadius = m_SerObj.FindProperty("roundAboutRadius");
        newSegmentInt = m_SerObj.FindProperty("newSegmentInt");
        leftRoundingRadius = m_SerObj.FindProperty("leftRoundingRadius");
        rightRoundingRadius = m_SerObj.FindProperty("rightRoundingRadius");
        roundingSegments = m_SerObj.FindProperty("roundingSegments");
        roundAboutResolution = m_SerObj.FindProperty("roundAboutResolution");
        lockLeftRightRoundingRadius = m_SerObj.FindProperty("lockLeftRightRoundingRadius");
        innerSegmentDistance = m_SerObj.FindProperty("innerSegmentDistance");
        connectionLength = m_SerObj.FindProperty("connectionLength");
        blendFlag = m_SerObj.FindProperty("blendFlag");
        roadMaterial = m_SerObj.FindProperty("roadMaterial");
		mainRoadMaterial = m_SerObj.FindProperty("mainRoadMaterial");
        connectionMaterial = m_SerObj.FindProperty("connectionMaterial");
        defaultConnectionMaterial = m_SerObj.FindProperty("defaultConnectionMaterial");
		innerSegmentDistance = m_SerObj.FindProperty("innerSegmentDistance");

        selectedCorner = m_SerObj.FindProperty("selectedCorner");
        cornerPresetName = m_SerObj.FindProperty("cornerPresetName");
        selectedCornerPreset = m_SerObj.FindProperty("selectedCornerPreset");
        selectedSidewalkPreset = m_SerObj.FindProperty("selectedSidewalkPreset");
        sidewalkPresetName = m_SerObj.FindProperty("sidewalkPresetName");
        cornerSettingsFlag = m_SerObj.FindProperty("cornerSettingsFlag");
        connections = m_SerObj.FindProperty("connections");
        roadTypeInt = m_SerObj.FindProperty("roadTypeInt");
        innerRoundaboutPreset = m_SerObj.FindProperty("innerRoundaboutPreset");
        activeSidewalks = m_SerObj.FindProperty("activeSidewalks");

        // Ensures the component exists before prefabScript is resolved below.
        if (scr.gameObject.GetComponent<ERCrossingPrefabs>() == null)
        {
            scr.gameObject.AddComponent<ERCrossingPrefabs>();
        }

        // Stores the same ERModularBase in the editor and on the component so both work against
        // one base.
        baseScript = scr.baseScript = FindObjectOfType(typeof(ERModularBase)) as ERModularBase;
        if (scr.prefabScript == null)
        {
            scr.prefabScript = scr.gameObject.GetComponent<ERCrossingPrefabs>();
            if (scr.prefabScript == null)
            {
                scr.prefabScript = scr.gameObject.AddComponent<ERCrossingPrefabs>();
            }
        }

        // RefreshPrefabScript later deletes the asset at this object's path and stores the newly
        // created prefab here instead.
        scr.prefabScript.sourcePrefab = scr.gameObject;
        // Sidewalk controls are indexed like crossing elements (one per connection). If there are
        // fewer, the list is cleared and refilled with defaults, e.g. 3 crossing elements and 1
        // control give 3 new controls and drop the old settings; a longer list is left unchanged.
        if (scr.prefabScript.sidewalkControlElements.Count < scr.prefabScript.crossingElements.Count)
        {
            scr.prefabScript.sidewalkControlElements.Clear();
            for (int i = 0; i < scr.prefabScript.crossingElements.Count; i++)
            {
                scr.prefabScript.sidewalkControlElements.Add(new ERSidewalkCorner(baseScript));
            }
        }

        // Seeds the Name field; "Save as New Prefab" stays disabled until this field differs from
        // the object name.
        scr.crossingName = scr.gameObject.name;
        EROperations.OQQDQCCDCC(MonoScript.FromScriptableObject(this));

        // Example: presets "A" and "B" give ["Select Preset", "A", "B"]. The loop condition also
        // covers a null baseScript, so then the list stays empty and gets a single "No sidewalk
        // presets available" entry.
        List<string> lst = new List<string>();
        for (int i = 0; baseScript != null && i < baseScript.sidewalkPresets.Count; i++)
        {
            lst.Add(baseScript.sidewalkPresets[i].presetName);
        }
        if (lst.Count == 0) lst.Add("No sidewalk presets available");
        else lst.Insert(0, "Select Preset");
        // Starts the popup on the placeholder so that picking any real preset counts as a change.
        scr.selectedSidewalkPreset = 0;
        sidewalkArr = lst.ToArray();

        // Bounds are computed before the inspector or scene view draws anything that depends on
        // them.
        scr.CalcBounds();
        scr.CalcMeshBounds();

        // add this prefab to the prefab maker
        if (!EditorUtility.IsPersistent(scr.gameObject))
        {
            // this is a scene object
            if (!scr.isSceneObject)
            {
                // An object that is not an asset and not flagged as a scene object is treated as a
                // prefab-editing copy. It goes under a holder named "Temp Crossing Prefabs",
                // looked up only as a direct child of the base, and a new holder is created when
                // none is found. The exit paths destroy the holder once it has no children.
                Transform tempCrossing = null;
                if (baseScript != null)
                {
                    tempCrossing = baseScript.transform.Find("Temp Crossing Prefabs");
                }
                if (tempCrossing == null)
                {
                    GameObject go = new GameObject("Temp Crossing Prefabs");
                    tempCrossing = go.transform;
                    if (baseScript != null) tempCrossing.parent = baseScript.transform;
                    scr.transform.parent = tempCrossing;
                }
                else
                {
                    scr.transform.parent = tempCrossing;
                }
            }
        }

        // get a road types list of only segmented roads
        scr.roadTypesDynamic.Clear();
        // Keeps only road types whose roadShape has exactly two entries and that are neither side
        // objects nor custom roads. The road preset popup treats index 0 as no preset and reads
        // element index - 1 of this list.
        if (baseScript != null) foreach (var item in baseScript.roadTypes)
        {
            if (item.roadShape.Count == 2 && !item.isSideObject && !item.isCustomRoad) scr.roadTypesDynamic.Add(item);
        }

        // make sure the crossing is visible (and as we last left it)
        EditorUtility.SetSelectedWireframeHidden(scr.gameObject.GetComponent<Renderer>(), false);
    }

    /// <summary>
    /// Draws the inspector in a fixed order: toolbar exit, prefab buttons, roundabout and
    /// connection settings, sidewalks, ApplyModifiedProperties, then deferred connection changes,
    /// the mesh rebuild and the new-prefab save. Steps that read scr fields run after the apply so
    /// they see this frame's edits.
    /// </summary>
    public override void OnInspectorGUI()
    {
        if (!scr.gameObject.activeInHierarchy) return;
        // Pulls the current component values into the serialized properties before the controls
        // read them.
        m_SerObj.Update();

		bool deleteConnection = false;

        // Kept to detect a toolbar click during this pass.
        int lastToolbarInt = toolbarInt;

        if (baseScript != null)
        {
            // The toolbar is drawn only with a base, so a changed toolbarInt below also means
            // baseScript is not null.
            toolbarInt = GUILayout.Toolbar(toolbarInt, baseScript.menuTexs , GUILayout.Height(30));
        }
        // A tab click inside a prefab-editing copy offers to save unsaved changes, selects the
        // base, destroys the copy and, when it is empty, its holder. The method returns at once
        // because scr no longer exists.
        if (lastToolbarInt != toolbarInt && !scr.isSceneObject)
        {
            if (scr.guiChanged)
            {
                if (EditorUtility.DisplayDialog("Update Prefab", "The selected roundabout prefab has changed. Do you want to save these changes?", "Yes", "No"))
                {
                    if (!RefreshPrefabScript())
                    {
                        Debug.LogError("EasyRoads3Dv3: The source prefab does not exist in the dynamic prefabs folder (/Assets/EasyRoads3D/Resources/dynamic prefabs/): please report this issue with clear steps of the actions that resulted in this error.");
                    }
                }
            }
            Selection.activeGameObject = baseScript.gameObject;
            Transform tempCrossing = scr.transform.parent;
            DestroyImmediate(scr.gameObject);
            if (tempCrossing.childCount == 0) DestroyImmediate(tempCrossing.gameObject);
            return;
        }
        else
        {
            // the user is in the road menu, make sure the road gui is selected
            if (lastToolbarInt != toolbarInt)
            {
                // In a scene roundabout the chosen tab is passed to the base and the base is
                // selected, so its inspector shows that menu.
                baseScript.toolbarInt = toolbarInt;
                Selection.activeGameObject = baseScript.gameObject;
            }
        }

        GUILayout.Space(15);

        // crossing prefab stuff
        bool instantiateCrossingFlag = false;
        
        // The prefab name, save and exit controls are shown only for prefab-editing copies.
        if (!scr.isSceneObject)
        {

            EditorGUILayout.HelpBox("\n  New Roundabout Prefab \n", MessageType.None, true);
            // set the name of the crossing
            scr.crossingName = EditorGUILayout.TextField(new GUIContent("Name:", ""),scr.crossingName);

            GUILayout.Space(5);

            // Renames the asset in the dynamic prefabs folder and the object to the typed name,
            // then refreshes and saves the asset database.
            if (GUILayout.Button("Update Prefab Name"))
            {
                EREditorUtility.RenameNode("/Resources/dynamic prefabs/",scr.gameObject.name,scr.crossingName);
                scr.gameObject.name = scr.crossingName;
                AssetDatabase.Refresh();
                AssetDatabase.SaveAssets();
            }
            GUILayout.Space(5);
            // RefreshPrefabScript returns false only when sourcePrefab is null, and this logs an
            // error.
            if (GUILayout.Button("Save Changes"))
            {
                if (!RefreshPrefabScript())
                {
                    Debug.LogError("EasyRoads3Dv3: The source prefab does not exist in the dynamic prefabs folder (/Assets/EasyRoads3D/Resources/dynamic prefabs/): please report this issue with clear steps of the actions that resulted in this error.");
                }
            }
            
            GUILayout.Space(5);
            // Exits unless the user chose to save and the save failed. On exit the copy and an
            // empty holder are destroyed, and GUIUtility.ExitGUI aborts the rest of this IMGUI
            // pass so no controls are drawn for the destroyed object.
            if (GUILayout.Button("Exit Prefab Editor"))
            {
                bool exitEditor = true;
                if (scr.guiChanged)
                {
                    if (EditorUtility.DisplayDialog("Update Prefab", "The selected crossing prefab has changed. Do you want to save these changes?", "Yes", "No"))
                    {
                        if (!RefreshPrefabScript())
                        {
                            Debug.LogError("EasyRoads3Dv3: The source prefab does not exist in the dynamic prefabs folder (/Assets/EasyRoads3D/Resources/dynamic prefabs/): please report this issue with clear steps of the actions that resulted in this error.");
                            exitEditor = false;
                        }
                    }
                }
                if (exitEditor)
                {
                    Selection.activeGameObject = baseScript.gameObject;
                    Transform tempCrossing = scr.transform.parent;
                    DestroyImmediate(scr.gameObject);
                    if (tempCrossing.childCount == 0) DestroyImmediate(tempCrossing.gameObject);
                    GUIUtility.ExitGUI();
                    return;
                }
            }
            GUILayout.Space(15);
            // A new prefab needs a name different from the current object name. The prefab itself
            // is created at the end of the method, after any mesh rebuild.
            if (scr.crossingName == scr.gameObject.name) GUI.enabled = false;
            if (GUILayout.Button("Save as New Prefab"))
            {
                instantiateCrossingFlag = true;
            }
            GUI.enabled = true;
            GUILayout.Space(10);
        }

        // crossing settings
        EditorGUILayout.HelpBox("\n  General Roundabout Settings \n", MessageType.None, true);
        // A null or empty label array becomes ["None"] and the selection resets to 0. Below,
        // "None" at index 0 is the marker for no connections and disables the connection controls.
        if (scr.roundAboutTypes == null)
        {
            scr.roundAboutTypes = new string[] { "None" };
            scr.selectedConnection = 0;
            scr.selectedCorner = 0;
        }
        else if (scr.roundAboutTypes.Length == 0)
        {
            scr.roundAboutTypes = new string[] { "None" };
            scr.selectedConnection = 0;
            scr.selectedCorner = 0;
        }
        bool updateRoundabout = false;
        // Keeps the radius at least half the width, e.g. width 30 and radius 10 give radius 15.
        // The width is capped at 60, so half of it never exceeds the radius cap of 80.
        roundaboutWidth.floatValue = EditorGUILayout.Slider(new GUIContent(" Roundabout Width:", ""), roundaboutWidth.floatValue, 1f, 60f);
        if (roundaboutWidth.floatValue > 60f) roundaboutWidth.floatValue = 60f;
        roundAboutRadius.floatValue = EditorGUILayout.Slider(new GUIContent(" Radius:", ""), roundAboutRadius.floatValue, 1f, 80f);
        if (roundaboutWidth.floatValue*0.5f > roundAboutRadius.floatValue) roundAboutRadius.floatValue = roundaboutWidth.floatValue * 0.5f;
        if (roundAboutRadius.floatValue > 80f) roundAboutRadius.floatValue = 80f;
        roundAboutResolution.floatValue = EditorGUILayout.Slider(new GUIContent(" Resolution:", ""), roundAboutResolution.floatValue, 0.1f, 2f);
        
        GUILayout.Space(10);
        // The upper limit is a quarter of the component's roundaboutWidth field, e.g. width 20
        // allows 0.1 to 5.
        innerSegmentDistance.floatValue = EditorGUILayout.Slider(new GUIContent(" Inner Segment Distance:", ""), innerSegmentDistance.floatValue, 0.1f, 0.25f * scr.roundaboutWidth);

        GUILayout.Space(10);
        defaultConnectionMaterial.objectReferenceValue = EditorGUILayout.ObjectField(new GUIContent(" Connection Material:", ""), defaultConnectionMaterial.objectReferenceValue, typeof(Material), false);
        mainRoadMaterial.objectReferenceValue = EditorGUILayout.ObjectField(new GUIContent(" Road Material:", ""), mainRoadMaterial.objectReferenceValue, typeof(Material), false);

        GUILayout.Space(10);

        // Sets GUI.changed only; the rebuild block near the end does the actual refresh.
        if (GUILayout.Button("Refresh Roundabout"))
        {
            GUI.changed = true;
        }

        GUILayout.Space(10);
        EditorGUILayout.BeginHorizontal();
        // Only sets a flag; AddCornerRoad runs after the serialized properties have been applied.
        if (GUILayout.Button("Add Connection"))
        {
            updateRoundabout = true;
        }
        EditorGUILayout.EndHorizontal();

        GUILayout.Space(5);
        if (scr.roundAboutTypes[0] == "None")
        {
            GUI.enabled = false;
        }
        // tempSelectedConnection holds the selection before the popup and tempSelectedCorner gets
        // the popup's result. The two are compared near the end, and the switch happens there.
        int tempSelectedConnection = scr.selectedConnection;
        int tempSelectedCorner = scr.selectedConnection;
        tempSelectedCorner = EditorGUILayout.Popup(" Selected Connection", scr.selectedConnection, scr.roundAboutTypes);
        GUILayout.Space(10);

		GUILayout.Space(10);

        // id stays -1 when the road type should be left alone. Picking a preset sets it to the
        // preset id, and a manual edit sets it to 0. The value is used after
        // ApplyModifiedProperties.
        int roadType = roadTypeInt.intValue;
        double id = -1;
        double timestamp = 0;
        roadTypeInt.intValue = EditorGUILayout.Popup(" Select Road Preset", roadTypeInt.intValue, ERRoadTypes.RoadNames(scr.roadTypesDynamic));
        // Picking popup index n > 0 copies the material, width, id and timestamp of
        // roadTypesDynamic[n - 1], e.g. index 2 reads element 1.
        if (roadType != roadTypeInt.intValue && roadTypeInt.intValue != 0)
        {
            scr.connections[scr.selectedConnection].roadMaterial = scr.roadTypesDynamic[roadTypeInt.intValue-1].roadMaterial;
            roadWidth.floatValue = scr.roadTypesDynamic[roadTypeInt.intValue - 1].roadWidth;
            id = scr.roadTypesDynamic[roadTypeInt.intValue - 1].id;
            timestamp = scr.roadTypesDynamic[roadTypeInt.intValue - 1].timestamp;
        }

        // GUI.changed is saved and cleared so that edits to the width or materials can be detected
        // on their own. Such an edit resets the preset popup to 0 and sets id to 0. Without one,
        // the earlier flag is restored.
        bool temp = GUI.changed;
		GUI.changed = false;

        if (baseScript != null) roadWidth.floatValue = EditorGUILayout.Slider(new GUIContent(" Road Width:", ""), roadWidth.floatValue, baseScript.minRoadWidth, baseScript.maxRoadWidth);
		
        connectionMaterial.objectReferenceValue = EditorGUILayout.ObjectField(new GUIContent(" Connection Material:", ""), connectionMaterial.objectReferenceValue, typeof(Material), false);
		// With real connections the road material field edits the selected connection directly;
		// otherwise an empty field is shown, disabled by the rule above.
		if (scr.roundAboutTypes[0] != "None")
			scr.connections[scr.selectedConnection].roadMaterial = EditorGUILayout.ObjectField(new GUIContent(" Road Material:", ""), scr.connections[scr.selectedConnection].roadMaterial, typeof(Material), false) as Material;
		else
			EditorGUILayout.ObjectField(new GUIContent(" Road Material:", ""), null, typeof(Material), false);
			
			
		if (GUI.changed)
		{
			roadTypeInt.intValue = 0;
			id = 0;
		}
		else
            GUI.changed = temp;
       
        // Position runs from 0 up to and including the number of main left points.
        newSegmentInt.intValue = EditorGUILayout.IntSlider(new GUIContent(" Position:", ""), newSegmentInt.intValue, 0, scr.mainLeftPoints.Count);

        lockLeftRightRoundingRadius.boolValue = EditorGUILayout.Toggle(new GUIContent(" Lock Rounding Radius:", ""), lockLeftRightRoundingRadius.boolValue);
        if (baseScript != null) leftRoundingRadius.floatValue = EditorGUILayout.Slider(new GUIContent(" Left Rounding Radius:", ""), leftRoundingRadius.floatValue, baseScript.minCornerRadius, baseScript.maxCornerRadius);
        if (baseScript != null) rightRoundingRadius.floatValue = EditorGUILayout.Slider(new GUIContent(" Right Rounding Radius:", ""), rightRoundingRadius.floatValue, baseScript.minCornerRadius, baseScript.maxCornerRadius);
        // Rounding segments are limited to one less than the number of main center points.
        roundingSegments.intValue = EditorGUILayout.IntSlider(new GUIContent(" Rounding Segments:", ""), roundingSegments.intValue, 0, scr.mainCenterPoints.Count - 1);
        
        connectionLength.floatValue = EditorGUILayout.Slider(new GUIContent(" Connection Length:", ""), connectionLength.floatValue, 0f, 15f);
        blendFlag.boolValue = EditorGUILayout.Toggle(new GUIContent(" Blend:", ""), blendFlag.boolValue);
        GUILayout.Space(20);
        // Only sets a flag; the removal runs after the serialized properties have been applied.
        if (GUILayout.Button("Delete Connection"))
        {
            deleteConnection = true;
        }

        GUI.enabled = true;

		// ======================= //
        // SIDEWALK CONFIGURATIONS //

        GUILayout.Space(20);
        EditorGUILayout.LabelField("Sidewalks", EditorStyles.boldLabel);
        // The Include Sidewalks toggle is greyed out for scene roundabouts; its value reaches the
        // sidewalk render flags only in prefab copies (see the rebuild block).
        if (scr.isSceneObject) GUI.enabled = false;
	
		GUILayout.Space(5);
        activeSidewalks.boolValue = EditorGUILayout.Toggle("Include Sidewalks", activeSidewalks.boolValue);
        GUI.enabled = true;

        // A picked preset is applied through SetSidewalk and the popup goes back to the
        // placeholder, so picking the same preset again still counts as a change.
        int lastSidewalkPresetInt = selectedSidewalkPreset.intValue;
        selectedSidewalkPreset.intValue = EditorGUILayout.Popup("Select Sidewalk Preset", selectedSidewalkPreset.intValue, sidewalkArr);
        if (lastSidewalkPresetInt != selectedSidewalkPreset.intValue && selectedSidewalkPreset.intValue != 0)
        {
            scr.SetSidewalk(baseScript, selectedSidewalkPreset.intValue);
			selectedSidewalkPreset.intValue = 0;
        }
        GUILayout.Space(5);
        // These controls edit the sidewalk control at selectedCorner, which the connection switch
        // keeps equal to the selected connection.
        if (scr.prefabScript.sidewalkControlElements.Count > 0)
        {
            scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].sidewalkWidth1 = EditorGUILayout.Slider(new GUIContent("Sidewalk Width", ""), scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].sidewalkWidth1, 0.1f, 5f);

            scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].curbHeight = EditorGUILayout.Slider(new GUIContent("Curb Height", ""), scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].curbHeight, 0f, 0.5f);

            // Curb width is capped at 0.5, or at half the sidewalk width minus 0.01 for sidewalks
            // narrower than 1, e.g. width 0.6 gives a cap of 0.29.
            float maxValue = 0.5f;
            if (scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].sidewalkWidth1 < 1f)
            {
                maxValue = scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].sidewalkWidth1 / 2f - 0.01f;
            }
            scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].curbDepth = EditorGUILayout.Slider(new GUIContent("Curb Width", ""), scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].curbDepth, 0f, maxValue);

            // Turning the bevel on or off, moving a bevel size between zero and nonzero, or
            // toggling the outer curb clears lockUVs; the UV Editor button sets it back to true.
            bool lastVar = scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].beveledCurb;
            scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].beveledCurb = EditorGUILayout.Toggle(new GUIContent("Beveled Curb", ""), scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].beveledCurb);
            if (!scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].beveledCurb) GUI.enabled = false;
            if (lastVar != scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].beveledCurb)
            {
                scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].lockUVs = false;
            }

            float lastFloat = scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].beveledHeight;
            // Bevel height stays at least 0.001 below the curb height; bevel width stays the same
            // amount below the curb width.
            scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].beveledHeight = EditorGUILayout.Slider(new GUIContent("Bevel Height", ""), scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].beveledHeight , 0f, scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].curbHeight - 0.001f);

            // lockUVs is cleared only when the value crosses zero, e.g. 0 to 0.05 clears it but
            // 0.05 to 0.08 does not.
            if (lastFloat != scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].beveledHeight && (lastFloat == 0 || scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].beveledHeight == 0))
            {
                scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].lockUVs = false;
            }

            lastFloat = scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].beveledDepth;
            scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].beveledDepth = EditorGUILayout.Slider(new GUIContent("Bevel Width", ""), scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].beveledDepth , 0f, scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].curbDepth - 0.001f);

            if (lastFloat != scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].beveledDepth && (lastFloat == 0 || scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].beveledDepth == 0))
            {
                scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].lockUVs = false;
            }

            GUI.enabled = true;

            lastVar = scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].outerCurb;
            scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].outerCurb = EditorGUILayout.Toggle(new GUIContent("Outer Curb", ""), scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].outerCurb);
            if (lastVar != scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].outerCurb)
            {
                scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].lockUVs = false;
            }

            scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].sidewalkMaterial = EditorGUILayout.ObjectField(new GUIContent("Material:", ""), scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].sidewalkMaterial, typeof(Material), false) as Material;
        }

        // Needs at least one sidewalk control and one connection. Reuses the open UV editor window
        // or creates one, sizes it to 500 by 400 at its current position, and passes the sidewalk
        // UVs, the material texture when a material is set, and the selected connection's right
        // sidewalk geometry.
        if (GUILayout.Button("Sidewalk UV Editor") && scr.prefabScript.sidewalkControlElements.Count > 0 && scr.connections.Count > 0)
        {
            SidewalkUVEditor window = null;
            if (SidewalkUVEditor.instance == null)
            {
                window = (SidewalkUVEditor)ScriptableObject.CreateInstance(typeof(SidewalkUVEditor));
            }
            else
            {
                window = SidewalkUVEditor.instance;
            }
            window.position = new Rect(window.position.x, window.position.y, 500, 400);
            window.titleContent = new GUIContent("UV Editor");
            window.Show();
            Material material = scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].sidewalkMaterial;
            List<float> uvs = scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].sidewalkUVs;
            List<List<Vector3>> lst = null;
            lst = scr.connections[scr.selectedConnection].rightSidewalkV3;
            if (material != null)
                window.OODODODDCQ(0, null, uvs, material.mainTexture, null, scr.prefabScript.sidewalkControlElements[scr.selectedConnection], lst, scr, null, null, null, null, null);
            else
                window.OODODODDCQ(0, null, uvs, null, null, scr.prefabScript.sidewalkControlElements[scr.selectedConnection], lst, scr, null, null, null, null, null);
            scr.prefabScript.sidewalkControlElements[selectedCorner.intValue].lockUVs = true;
        }

		GUILayout.Space(5);
        sidewalkPresetName.stringValue = EditorGUILayout.TextField(new GUIContent("Sidewalk Preset Name", ""), sidewalkPresetName.stringValue);
        // Saves the current corner's sidewalk settings as a named preset on the base, then
        // rebuilds the labels the same way as OnEnable. A preset was just added, so the list is
        // never empty here. The name field is cleared afterwards.
        if (GUILayout.Button("Save as Sidewalk Preset") && baseScript != null && scr.prefabScript.sidewalkControlElements.Count > 0)
        {
            baseScript.sidewalkPresets.Add(new SidewalkPresetClass(scr.prefabScript.sidewalkControlElements[selectedCorner.intValue], sidewalkPresetName.stringValue));
            List<string> lst = new List<string>();
            for (int i = 0; i < baseScript.sidewalkPresets.Count; i++)
            {
                lst.Add(baseScript.sidewalkPresets[i].presetName);
            }
            if (lst.Count == 0) lst.Add("No sidewalk presets available");
            else lst.Insert(0, "Select Preset");
            scr.selectedSidewalkPreset = 0;
            sidewalkArr = lst.ToArray();
            sidewalkPresetName.stringValue = "";
        }

		// ======================= //
        // INNER SIDEWALK CONFIGURATIONS //

        GUILayout.Space(20);
        EditorGUILayout.LabelField("Inner Sidewalk", EditorStyles.boldLabel);
        GUILayout.Space(5);
		// The inner preset index is remembered here and applied after the serialized properties
		// are written back.
		int lastInnerSidewalkPresetInt = innerRoundaboutPreset.intValue;
        innerRoundaboutPreset.intValue = EditorGUILayout.Popup("Select Sidewalk Preset", innerRoundaboutPreset.intValue, sidewalkArr);
        // Writes all edited properties to the component; the steps below read scr fields such as
        // connections and activeSidewalks, so they must come after this.
        m_SerObj.ApplyModifiedProperties();

        // set the roadtype dropdown
        if (GUI.changed && id != -1)
        {
            scr.connections[scr.selectedConnection].roadType = id;
            scr.connections[scr.selectedConnection].roadTypeTimestamp = timestamp;
        }

        // set the inner roundabout segment sidewalk settings
        if (lastInnerSidewalkPresetInt != innerRoundaboutPreset.intValue && innerRoundaboutPreset.intValue != 0)
        {
            ERRoundaboutsFunctions.SetInnerSidewalkVars(scr, innerRoundaboutPreset.intValue);
            GUI.changed = true;
        }

		GUILayout.Space(5);
        GUILayout.Space(20);

		// end inner sidewalk configurations //
		// ================================= //
		        GUILayout.Space(30);
        
		// A connection switch updates both selection indices, loads that connection's data and
		// mirrors the index on ERCrossingPrefabs. It then clears GUI.changed, so a plain switch
		// neither rebuilds meshes nor marks the prefab as changed.
		if (tempSelectedConnection != tempSelectedCorner)
		{
			scr.selectedConnection = tempSelectedCorner;
			scr.selectedCorner = tempSelectedCorner;
			scr.GetConnectionData();

            ERCrossingPrefabs prefabs = scr.gameObject.GetComponent<ERCrossingPrefabs>();
            prefabs.selectedConnection = scr.selectedConnection;

            GUI.changed = false;

            SceneView.lastActiveSceneView.Repaint();
        }
        // AddCornerRoad runs only after the serialized properties have been applied.
        if (updateRoundabout)
        {
			scr.AddCornerRoad();
            SceneView.lastActiveSceneView.Repaint();
        }
	
		// The selected connection is removed from the connections, the crossing elements and the
		// sidewalk controls together so the three lists stay index-aligned. The labels are then
		// rebuilt from the old label count: one label becomes "None", otherwise "Connection 1" to
		// "Connection n", e.g. 3 connections become 2 labels. The selection resets to 0, and data
		// is reloaded only when connections remain.
		if (deleteConnection)
		{
			scr.connections.RemoveAt(scr.selectedConnection);

            ERCrossingPrefabs prefabs = scr.gameObject.GetComponent<ERCrossingPrefabs>();
            prefabs.crossingElements.RemoveAt(scr.selectedConnection);
            prefabs.sidewalkControlElements.RemoveAt(scr.selectedConnection);

			// modify the connection popup
			if (scr.roundAboutTypes.Length == 1)
			{
				scr.roundAboutTypes[0] = "None";
                prefabs.roundAboutTypes[0] = "No Crossings Available";
			}
			else
			{
				scr.roundAboutTypes = new string[scr.connections.Count];
				for (int i = 0; i < scr.connections.Count; i++)
				{
					scr.roundAboutTypes[i] = "Connection " + (i+1);
                    prefabs.roundAboutTypes[i] = "Connection " + (i + 1);
                }
			}
			
			scr.selectedConnection = scr.selectedCorner = prefabs.selectedConnection = 0;
			if (scr.connections.Count > 0) scr.GetConnectionData();

            GUI.changed = true;

            EditorUtility.SetDirty(scr);
            GUI.changed = true;
            scr.selectedConnection = 0;
        }
        

		// update the editor scene view
		if (GUI.changed)
		{
            // In prefab copies, activeSidewalks is copied to every sidewalk control's render and
            // handle flags and to the crossing elements' sidewalk flags. The second loop indexes
            // crossingElements by the sidewalk control count, which relies on the equal lengths
            // kept by OnEnable and delete.
            if (!scr.isSceneObject)
            {
                for (int i = 0; i < scr.prefabScript.sidewalkControlElements.Count; i++)
                {
                    scr.prefabScript.sidewalkControlElements[i].renderFlag = scr.activeSidewalks;
                    scr.prefabScript.sidewalkControlElements[i].leftConnectionHandle = scr.activeSidewalks;
                    scr.prefabScript.sidewalkControlElements[i].rightConnectionHandle = scr.activeSidewalks;
                }
                for (int i = 0; i < scr.prefabScript.sidewalkControlElements.Count; i++)
                {
                    scr.prefabScript.crossingElements[i].includeLeftSidewalk = scr.activeSidewalks;
                    scr.prefabScript.crossingElements[i].includeRightSidewalk = scr.activeSidewalks;
                }
            }
            // Meshes are rebuilt and sidewalks snapped only when both leftFlag and rightFlag are
            // set; otherwise ResetData runs. guiChanged drives the save prompts.
            scr.CalcBounds();
			scr.CalcMeshBounds();
			if (scr.leftFlag && scr.rightFlag)
			{
				scr.UpdateMeshes();
				if (scr.connections.Count > 0)  scr.snapSidewalksToMesh();
				SceneView.lastActiveSceneView.Repaint();
			}
			else
			{
				scr.ResetData();
			}
			scr.guiChanged = true;
		}

        // Creates a prefab named crossingName from this object, loads it through Resources from
        // "dynamic prefabs/", places the instance at the current position and selects it.
        if (instantiateCrossingFlag)
        {
            Vector3 tempParentPos = scr.transform.position;
            ERConnectionsEditor.CreatePrefab(scr.crossingName, "dynamic prefabs/" + scr.gameObject.name, scr.gameObject);
            AssetDatabase.Refresh();
            AssetDatabase.SaveAssets();

            GameObject go = PrefabUtility.InstantiatePrefab(Resources.Load("dynamic prefabs/" + scr.crossingName)) as GameObject;
            go.transform.position = tempParentPos;
            go.name = scr.crossingName;
            Selection.activeGameObject = go;
            AssetDatabase.SaveAssets();
        }
    }
    
    /// <summary>
    /// Draws debug handles when enabled, picks the connection nearest the mouse, and draws
    /// translucent wedges for the selected connection.
    /// </summary>
    public void OnSceneGUI()
    {
        if (baseScript != null && baseScript.debugFlag) ERModularBaseGUICore.DrawHandles(scr, baseScript);
        
        Event sceneEvent = Event.current;
        bool selected = false;

        if (scr.connections.Count != 0)
        {
            Vector3 mousePos = Vector3.zero;
            // Converts the GUI mouse y, which counts down from the top, into a screen y that
            // counts up from the bottom, with a further 40-pixel shift.
            Vector2 mp = sceneEvent.mousePosition;
            mp.y = Screen.height - mp.y - 40.0f;

			Ray ray = Camera.current.ScreenPointToRay(mp);

			RaycastHit hit;
			// Casts from the camera along the ray for up to 3000 units against colliders. On a
			// miss mousePos stays at the world origin, so distances are measured from there.
			if(Physics.Raycast(Camera.current.transform.position, ray.direction,out hit, 3000.0f))
			{
			    mousePos = hit.point;          
				EditorUtility.SetDirty(target);
			}
            
            // go to the closest item
            float minDist = 1000f;
            int tmpInt = -1;

            for (int i = 0; i < scr.connections.Count; i++)
            {
                // Besides finding the nearest handle, this stores each connection's world-space
                // handle position, which DisplayHandle then draws.
                GetTmpVector(scr.connections[i].sceneSelectionV3, mousePos, ref scr.connections[i].sceneSelectionV3Global, ref minDist, ref tmpInt, i);
            }
            // draw the sphere
            for (int i = 0; i < scr.connections.Count; i++)
            {
                DisplayHandle(scr.connections[i].sceneSelectionV3Global, minDist, tmpInt, i);
            }
            
            // A mouse down selects the nearest connection only when it is within 1 unit and is not
            // already selected.
            if (sceneEvent.type == EventType.MouseDown && tmpInt != -1 && minDist < 1f && scr.selectedConnection != tmpInt)
            {
                selected = true;
                scr.selectedConnection = tmpInt;
                scr.selectedCorner = tmpInt;
                scr.GetConnectionData();
                ERCrossingPrefabs prefabs = scr.gameObject.GetComponent<ERCrossingPrefabs>();
                prefabs.selectedConnection = scr.selectedConnection;
            }
        }
     
        if (selected)
            Selection.activeGameObject = scr.gameObject;

        // Runs on every scene GUI event, so any selection change from a scene click is replaced by
        // this object on the next event.
        Selection.activeGameObject = scr.gameObject;

        // Each wedge is a triangle from the roundabout origin to two consecutive main left points
        // (points 0 and 1 are equal). Red is used for minStartInt and maxEndInt and blue for
        // rightOuterInt and leftOuterInt, and each wedge has its own index range check.
        if (scr.selectedConnection >= 0 && scr.connections.Count > 0 && scr.selectedConnection < scr.connections.Count)
        {
            Vector3[] points = new Vector3[4];
            Color randColor = new Color(1f, 0.0f, 0.0f, 0.3f);

            // draw start points
            if (scr.minStartInt >= 0 && scr.mainLeftPoints.Count > 0 && scr.minStartInt + 1 < scr.mainLeftPoints.Count)
            {
                points[0] = scr.transform.TransformPoint(Vector3.zero);
                points[1] = points[0];
                points[2] = scr.transform.TransformPoint(scr.mainLeftPoints[scr.minStartInt]);
                points[3] = scr.transform.TransformPoint(scr.mainLeftPoints[scr.minStartInt + 1]);
                Handles.DrawSolidRectangleWithOutline(points, randColor, randColor);
            }

            // draw end point
            if (scr.maxEndInt < scr.mainLeftPoints.Count && scr.maxEndInt - 1 >= 0)
            {
                points[0] = scr.transform.TransformPoint(Vector3.zero);
                points[1] = points[0];
                points[2] = scr.transform.TransformPoint(scr.mainLeftPoints[scr.maxEndInt]);
                points[3] = scr.transform.TransformPoint(scr.mainLeftPoints[scr.maxEndInt - 1]);
                Handles.DrawSolidRectangleWithOutline(points, randColor, randColor);
            }

            if (scr.rightOuterInt >= 0 && scr.mainLeftPoints.Count > 0 && scr.rightOuterInt + 1 < scr.mainLeftPoints.Count)
            {
                points[0] = scr.transform.TransformPoint(Vector3.zero);
                points[1] = points[0];
                points[2] = scr.transform.TransformPoint(scr.mainLeftPoints[scr.rightOuterInt]);
                points[3] = scr.transform.TransformPoint(scr.mainLeftPoints[scr.rightOuterInt + 1]);
                randColor = new Color(0.39f, 0.53f, 0.9f, 0.3f);
                Handles.DrawSolidRectangleWithOutline(points, randColor, randColor);
            }

            // draw end point
            if (scr.leftOuterInt < scr.mainLeftPoints.Count && scr.leftOuterInt - 1 >= 0)
            {
                points[0] = scr.transform.TransformPoint(Vector3.zero);
                points[1] = points[0];
                points[2] = scr.transform.TransformPoint(scr.mainLeftPoints[scr.leftOuterInt]);
                points[3] = scr.transform.TransformPoint(scr.mainLeftPoints[scr.leftOuterInt - 1]);
                Handles.DrawSolidRectangleWithOutline(points, randColor, randColor);
            }

        }
    }

    /// <summary>
    /// Handles are grey at size 0.45, grow to 0.55 when they are the nearest one within 1 unit, and
    /// the selected connection overrides both with a light color at size 0.65.
    /// </summary>
    public void DisplayHandle(Vector3 pos, float minDist, int tmpInt, int cInt)
    {
        Handles.color = Color.gray;
        float handleSize = 0.45f;
        if (minDist < 1f && tmpInt == cInt)
        {
            handleSize = 0.55f;
        }

        if (scr.selectedConnection == cInt)
        {
            Handles.color = new Color(0.75f, 0.8f, 0.81f, 1f);
            handleSize = 0.65f;
        }
        Handles.SphereCap(0, pos, scr.transform.rotation, handleSize);
    }

    /// <summary>
    /// Stores p1 in world space into globalPos, then measures distance with y set equal to the
    /// mouse point's y, so only horizontal distance counts: handle (3,5,4) and mouse (0,0,0) give
    /// 5. minDist and tmpInt change only for a strictly closer handle, so the first of two equal
    /// handles is kept.
    /// </summary>
    public void GetTmpVector(Vector3 p1, Vector3 p2, ref Vector3 globalPos, ref float minDist, ref int tmpInt, int cInt)
    {
        Vector3 tempVector = globalPos = scr.transform.TransformPoint(p1);
        tempVector.y = p2.y;
        float dist = Vector3.Distance(tempVector, p2);
        if (dist < minDist)
        {
            minDist = dist;
            tmpInt = cInt;
        }
    }

    /// <summary>
    /// Returns false, without touching assets, when there is no source prefab. Otherwise the scene
    /// object is cloned and the clone takes the source's name; the name must be read before
    /// DeleteAsset removes the source. The old asset is deleted, a new prefab is created from the
    /// clone and stored as the source, the clone is destroyed, and guiChanged is cleared.
    /// </summary>
    public bool RefreshPrefabScript()
    {
        EditorUtility.SetDirty(scr);
        EditorUtility.SetDirty(scr.prefabScript);

        // update the game object at the loaded prefab script
        if (scr.prefabScript.sourcePrefab == null)
        {
            return false;
        }
        else
        {
            GameObject tempPrefab = Instantiate(scr.gameObject) as GameObject;
            tempPrefab.name = scr.prefabScript.sourcePrefab.name;

            AssetDatabase.DeleteAsset(AssetDatabase.GetAssetPath(scr.prefabScript.sourcePrefab));
            AssetDatabase.SaveAssets();

            // instantiate gameObject to a new prefab
            scr.prefabScript.sourcePrefab = ERConnectionsEditor.CreatePrefab(tempPrefab.name, "", tempPrefab);
            DestroyImmediate(tempPrefab);

            scr.guiChanged = false;

            return true;
        }
    }
}
}
