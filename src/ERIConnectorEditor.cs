/*
 * Draws the Unity inspector for an ERIConnector, which joins a road 1 and a road 2, and pushes
 * each edit back into the connector, both roads and a shared material preset. All state is static,
 * so every open inspector and any caller of DrawConnectorSettings share one SerializedObject and
 * one set of bound properties. GetReferences binds that state to a connector, and
 * DrawConnectorSettings calls it again whenever the bound object is missing or is a different
 * connector. Each inspector pass reads the properties, draws road 1, road 2 and the shared
 * settings, and applies the edits. If anything changed, it then rebuilds the connector, updates
 * both roads, syncs the preset at proceduralMaterialIndex and ends the GUI pass.
 */
using UnityEngine;
using EasyRoads3Dv3;
using UnityEditor;
using System;

namespace EasyRoads3Dv3Editor
{  
  [CustomEditor(typeof(ERIConnector))]

  public class ERIConnectorEditor : Editor
  {
    /// <summary>
    /// Serialized view of the current connector. It is static, so it is shared by every inspector
    /// instance and replaced whenever a different connector is drawn.
    /// </summary>
    public static SerializedObject m_SerObj;
    /// <summary>
    /// Road 1 properties. Each one is bound in GetReferences by the exact serialized field name on
    /// ERIConnector, so renaming a field there leaves its property null here.
    /// </summary>
    public static SerializedProperty m_resolution;
    public static SerializedProperty m_cullERTexture;
    public static SerializedProperty m_roadWidth1;
    public static SerializedProperty m_leftIndent1;
    public static SerializedProperty m_rightIndent1;
    public static SerializedProperty m_radius1;
    public static SerializedProperty m_cullOuterIndent1;
    public static SerializedProperty m_cornerRadius1;
    public static SerializedProperty m_cornerSegments1;
    public static SerializedProperty m_angle1;
    public static SerializedProperty m_road1Material;
    public static SerializedProperty m_road1MaterialActive;
    public static SerializedProperty m_roadType1;
    public static SerializedProperty m_roadType1ID;

    /// <summary>
    /// Road 2 properties, which mirror the road 1 group field for field.
    /// </summary>
    public static SerializedProperty m_roadWidth2;
    public static SerializedProperty m_leftIndent2;
    public static SerializedProperty m_rightIndent2;
    public static SerializedProperty m_radius2;
    public static SerializedProperty m_cullOuterIndent2;
    public static SerializedProperty m_cornerRadius2;
    public static SerializedProperty m_cornerSegments2;
    public static SerializedProperty m_angle2;
    public static SerializedProperty m_road2Material;
    public static SerializedProperty m_road2MaterialActive;
    public static SerializedProperty m_roadType2;
    public static SerializedProperty m_roadType2ID;

    /// <summary>
    /// Settings that belong to the connection as a whole rather than to one side.
    /// </summary>
    public static SerializedProperty m_zPos;
    public static SerializedProperty m_cullMaterial;
    public static SerializedProperty m_connectionMaterial;
    public static SerializedProperty m_crossingStructure;
    public static SerializedProperty m_blend;
    public static SerializedProperty m_attachAngle;
    public static SerializedProperty m_minAngle12;
    public static SerializedProperty m_minAngle13;
    public static SerializedProperty m_minAngle23;
    public static SerializedProperty m_connectorLength1;
    public static SerializedProperty m_connectorLength2;
    public static SerializedProperty m_blendDistance;
    public static SerializedProperty m_blendSection;
    public static SerializedProperty m_road1Stretch;
    public static SerializedProperty m_road1StretchType;
    public static SerializedProperty m_road2Stretch;
    public static SerializedProperty m_road2StretchType;
    public static SerializedProperty m_subdivide1;
    public static SerializedProperty m_subdivide2;
    public static SerializedProperty m_triangleStrip;
    public static SerializedProperty m_triangleStripDistance;
    public static SerializedProperty m_triangleStripUVStart;
    public static SerializedProperty m_triangleStripUVEnd;
    public static SerializedProperty m_triangleStripMaterial;
    public static SerializedProperty m_blendMaterial;

    public static SerializedProperty m_transitionMaterial;
    public static SerializedProperty m_transitionSwap;
    public static SerializedProperty m_proceduralMaterialIndex;
    public static SerializedProperty m_textureType;

    /// <summary>
    /// Starts at -1, the same value OnInspectorGUI gives the toolbar, so the toolbar branch runs
    /// only when a button is clicked.
    /// </summary>
    private int toolbarTab = -1;
    private int toolBarState = 0;
    private float ru = 0f;
    private float rv = 0f;

    /// <summary>
    /// Connector currently bound by GetReferences. OnSceneGUI, UpdatePreset and the undo callback
    /// read this static instead of their own target.
    /// </summary>
    public static ERIConnector scr;
    public static Vector3 position = Vector3.zero;
    public static Vector3 eulers = Vector3.zero;
    public static Vector3 lastScale = new Vector3(1, 1, 1);

    /// <summary>
    /// Working copies of the per-road textures. They are written back to scr only inside the
    /// GUI.changed block of DrawConnectorSettings.
    /// </summary>
    public static ERTexture road1ERTexture;
    public static ERTexture road2ERTexture;
    public static ERTexture road3ERTexture;

    /// <summary>
    /// Labels for a crossing structure popup. Their order sets the int stored for each choice.
    /// </summary>
    public static string[] crossingStructureStrings = new string[]
    {
      "3 Connections",    
      "1 and 2 form road",    
      "1 and 3 form road",
      "2 and 3 form road"
    };

    /// <summary>
    /// Blend Section choices. Index 0 covers both roads, 1 is road 1 and 2 is road 2. The Blend
    /// Distance limit and the swap in UpdatePreset both rely on this order.
    /// </summary>
    public static string[] blendSectionStrings = new string[]
    {
      "Across Both Roads",
      "Road 1",
      "Road 2"
    };

    /// <summary>
    /// Stretch curve popup labels. The selected index is stored in road1StretchType and
    /// road2StretchType.
    /// </summary>
    public static string[] stretchCurveStrings = new string[]
    {
      "Lineair",
      "Exponential",
      "Smooth",
    };

    /// <summary>
    /// Labels indexed by m_textureType. DrawConnectorSettings compares that index with
    /// ERIConnector.TextureType values, so the order must match the enum.
    /// </summary>
    public static string[] textureTypeStrings = new string[]
    {
      "None",
      "Blend Textures",
      "Texture Transition",
    };

    /// <summary>
    /// The scene's ERModularBase, found with FindObjectOfType. It supplies road types, toolbar
    /// icons and material presets.
    /// </summary>
    public static ERModularBase baseScript;

    /// <summary>
    /// Binds to the inspected connector and hooks undo/redo, so the scene view repaints after an
    /// undo.
    /// </summary>
    public void OnEnable()
    {
      GetReferences((ERIConnector)target);
      Undo.undoRedoPerformed += ERUndoRedoCallback;
    }
    /// <summary>
    /// Unhooks the same callback. Without this, every inspector ever opened would leave a handler
    /// behind.
    /// </summary>
    void OnDisable()
    {
      Undo.undoRedoPerformed -= ERUndoRedoCallback;
    }

    /// <summary>
    /// Binds all static state to a connector and rebuilds its roadTypesDynamic list. An inactive
    /// connector returns early, so the previous SerializedObject stays bound.
    /// </summary>
    private static void GetReferences(ERIConnector target)
    {
      scr = target;

      if (!scr.gameObject.activeInHierarchy) return;

      // A connector with the blend flag set is always shown with the Blend Textures transition
      // type.
      if (scr.blend)
        scr.textureType = ERIConnector.TextureType.BlendedTextures;

      m_SerObj = new SerializedObject(target);
      m_resolution = m_SerObj.FindProperty("resolution");
      m_cullMaterial = m_SerObj.FindProperty("cullMaterial");
      m_cullERTexture = m_SerObj.FindProperty("cullERTexture");
      m_connectionMaterial = m_SerObj.FindProperty("connectionMaterial");
      m_roadWidth1 = m_SerObj.FindProperty("roadWidth1");
      m_radius1 = m_SerObj.FindProperty("cornerRadius1");
      m_cullOuterIndent1 = m_SerObj.FindProperty("cullOuterIndent1");
      m_leftIndent1 = m_SerObj.FindProperty("leftIndent1");
      m_rightIndent1 = m_SerObj.FindProperty("rightIndent1");
      m_cornerRadius1 = m_SerObj.FindProperty("cornerRadius1");
      m_cornerSegments1 = m_SerObj.FindProperty("cornerSegments1");
      m_angle1 = m_SerObj.FindProperty("angle1");
      m_road1Material = m_SerObj.FindProperty("road1Material");
      m_road1MaterialActive = m_SerObj.FindProperty("road1MaterialActive");
      m_roadType1 = m_SerObj.FindProperty("roadType1");
      m_roadType1ID = m_SerObj.FindProperty("roadType1ID");

      m_roadWidth2 = m_SerObj.FindProperty("roadWidth2");
      m_radius2 = m_SerObj.FindProperty("cornerRadius2");
      m_cullOuterIndent2 = m_SerObj.FindProperty("cullOuterIndent2");
      m_leftIndent2 = m_SerObj.FindProperty("leftIndent2");
      m_rightIndent2 = m_SerObj.FindProperty("rightIndent2");
      m_cornerRadius2 = m_SerObj.FindProperty("cornerRadius2");
      m_cornerSegments2 = m_SerObj.FindProperty("cornerSegments2");
      m_angle2 = m_SerObj.FindProperty("angle2");
      m_road2Material = m_SerObj.FindProperty("road2Material");
      m_road2MaterialActive = m_SerObj.FindProperty("road2MaterialActive");
      m_roadType2 = m_SerObj.FindProperty("roadType2");
      m_roadType2ID = m_SerObj.FindProperty("roadType2ID");

      m_crossingStructure = m_SerObj.FindProperty("crossingStructure");
      m_blend = m_SerObj.FindProperty("blend");
      m_zPos = m_SerObj.FindProperty("zPos");
      m_connectorLength1 = m_SerObj.FindProperty("connectorLength1");
      m_connectorLength2 = m_SerObj.FindProperty("connectorLength2");
      m_blendDistance = m_SerObj.FindProperty("blendDistance");
      m_blendSection = m_SerObj.FindProperty("blendSection");
      m_road1Stretch = m_SerObj.FindProperty("road1Stretch");
      m_road2Stretch = m_SerObj.FindProperty("road2Stretch");
      m_road1StretchType = m_SerObj.FindProperty("road1StretchType");
      m_road2StretchType = m_SerObj.FindProperty("road2StretchType");
      m_subdivide1 = m_SerObj.FindProperty("subdivide1");
      m_subdivide2 = m_SerObj.FindProperty("subdivide2");
      m_triangleStrip = m_SerObj.FindProperty("triangleStrip");
      m_triangleStripDistance = m_SerObj.FindProperty("triangleStripDistance");
      m_triangleStripUVStart = m_SerObj.FindProperty("triangleStripUVStart");
      m_triangleStripUVEnd = m_SerObj.FindProperty("triangleStripUVEnd");
      m_triangleStripMaterial = m_SerObj.FindProperty("triangleStripMaterial");
      m_blendMaterial = m_SerObj.FindProperty("blendMaterial");

      m_transitionMaterial = m_SerObj.FindProperty("transitionMaterial");
      m_transitionSwap = m_SerObj.FindProperty("transitionSwap");

      m_proceduralMaterialIndex = m_SerObj.FindProperty("proceduralMaterialIndex");
      m_textureType = m_SerObj.FindProperty("textureType");

      // Each call searches the scene again. The loop below uses the result with no null check.
      baseScript = FindObjectOfType(typeof(ERModularBase)) as ERModularBase;

      road1ERTexture = scr.road1ERTexture;
      road2ERTexture = scr.road2ERTexture;

      // Rebuilt on every bind. Only road types whose roadShape has exactly two entries are kept.
      scr.roadTypesDynamic.Clear();
      foreach (ERRoadTypes rt in baseScript.roadTypes)
      {
        if(rt.roadShape.Count == 2) scr.roadTypesDynamic.Add(rt);
      }
    }

    /// <summary>
    /// Repaints every scene view after an undo or redo, unless no connector has been bound yet.
    /// </summary>
    public void ERUndoRedoCallback()
    {
      if (scr == null) return;
      SceneView.RepaintAll();
    }

    /// <summary>
    /// Draws the shared ERModularBase menu toolbar above the connector settings.
    /// </summary>
    public override void OnInspectorGUI()
    {
      GUILayout.Space(15);

      // Passing -1 as the selection highlights no button. Toolbar returns the clicked index, or -1
      // when nothing is clicked. With no base script the value stays -1 and the branch below is
      // skipped.
      int toolbarNewTab = -1;
      

      //Main menu
      if (baseScript != null)
        toolbarNewTab = GUILayout.Toolbar(toolbarNewTab, baseScript.menuTexs, GUILayout.Height(30));

      // A click hands control to the base object. It stores the chosen tab, clears three
      // ODCDOCDCCO references and selects the base GameObject. ExitGUI then ends this pass so the
      // rest of the inspector is not drawn against the old selection.
      if (toolbarTab != toolbarNewTab)
      {
        baseScript.toolbarInt = toolbarNewTab;

        OCODQODCOO.ODCDOCDCCO = null;
        OCODQODCOO.ODCDOCDCCOCrossingsScript = null;
        baseScript.ODCDOCDCCOScript = null;

        Selection.activeGameObject = baseScript.gameObject;
        GUIUtility.ExitGUI();
      }
      DrawConnectorSettings(scr);
    }

    /// <summary>
    /// Public and static so other editors can draw these settings for any connector. The three
    /// checks rebind when nothing is bound, when the bound object was destroyed, or when a
    /// different connector is passed in.
    /// </summary>
    public static void DrawConnectorSettings(ERIConnector target)
    {
      if (m_SerObj == null)
      {
        GetReferences(target);
      }
      else if (m_SerObj.targetObject == null)
      {
        GetReferences(target);
      }
      else if (m_SerObj.targetObject != target)
      {
        GetReferences(target);
      }

      // Nothing is drawn for an inactive connector, or once the base script reports terrainDone.
      if (!scr.gameObject.activeInHierarchy) return;
      if (baseScript.terrainDone) return;
      // Flags for which road's material changed. They decide which side's texture is refreshed
      // once the edits are applied.
      bool road1Changed = false;
      bool road2Changed = false;
      bool stateChanged = false;
      // Refreshes the serialized copy from the object before any field reads it.
      m_SerObj.Update();

      GUILayout.Space(20);
      EditorGUILayout.HelpBox("\n I Connector Settings \n", MessageType.None, true);
      GUILayout.Space(20);

      //============================================================================================================
      // Road 1 Options
      //============================================================================================================
      EditorGUILayout.BeginHorizontal();    
      GUILayout.Label("Road 1", EditorStyles.boldLabel, new GUILayoutOption[]{ GUILayout.Width(50), GUILayout.Height(15)});
      if (scr.road1 != null) 
      {
        GUILayout.Label("( " + scr.road1.roadName + " )", new GUILayoutOption[] { GUILayout.Height(35)});
      }
      EditorGUILayout.EndHorizontal();
      GUILayout.Space(20);

      // Preset ========================
      int preset = m_roadType1.intValue;
      // Popup index 0 applies nothing. Index n maps to roadTypes[n - 1]. For example, choosing 3
      // copies the material, width and id of roadTypes[2], but only when the index actually
      // changed this pass.
      m_roadType1.intValue = EditorGUILayout.Popup(" Road Type Preset", m_roadType1.intValue, ERRoadTypes.RoadNames(baseScript.roadTypes));
      if (m_roadType1.intValue != preset && m_roadType1.intValue > 0)
      {
        // The preset material is written to both the base and the active material properties, so
        // the Material field below shows it at once.
        m_road1Material.objectReferenceValue = m_road1MaterialActive.objectReferenceValue = baseScript.roadTypes[m_roadType1.intValue - 1].roadMaterial;
        m_roadWidth1.floatValue = baseScript.roadTypes[m_roadType1.intValue - 1].roadWidth;
        road1ERTexture = ERTexture.GetERTexture(m_road1Material.objectReferenceValue as Material);
        m_roadType1ID.doubleValue = baseScript.roadTypes[m_roadType1.intValue - 1].id;
        road1Changed = true;
      }
      
      // The rest of road 1's fields are disabled until a road 1 is attached. GUI.enabled is reset
      // to true after Sub Division.
      if (scr.road1 == null) GUI.enabled = false;     
      Material testMaterial1 = m_road1MaterialActive.objectReferenceValue as Material;
      m_road1MaterialActive.objectReferenceValue = EditorGUILayout.ObjectField(" Material", m_road1MaterialActive.objectReferenceValue, typeof(Material), false) as Material;     
     
      // Compares against the material held before the field was drawn, so only a user pick here
      // recomputes road1ERTexture.
      if (testMaterial1 != m_road1MaterialActive.objectReferenceValue)
      {
        Debug.Log(m_road1Material.objectReferenceValue);
        road1ERTexture = ERTexture.GetERTexture(m_road1MaterialActive.objectReferenceValue as Material);
        road1Changed = true;
      }

      m_connectorLength1.floatValue = EditorGUILayout.FloatField(new GUIContent(" Connector Distance:", "The Distance of this side of the I Connector"), m_connectorLength1.floatValue);
        // A zero connector distance disables stretch and subdivision for this side.
        if (m_connectorLength1.floatValue == 0.0f) GUI.enabled = false;

        EditorGUILayout.BeginHorizontal();
        m_road1Stretch.floatValue = EditorGUILayout.Slider(new GUIContent(" Stretch Width:", "Stretch the road width towards the connection center (1 = no stretching"), m_road1Stretch.floatValue, 0.0f, 2.0f);
        m_road1StretchType.intValue = EditorGUILayout.Popup("", m_road1StretchType.intValue, stretchCurveStrings, GUILayout.Width(70));
        if (GUILayout.Button("Stretch to Fit"))
        {
          // Scales road 1 so its stretched width equals road 2's stretched width. For example,
          // width2 6, stretch2 1 and width1 8 give 6 * 1 / 8 = 0.75, and 8 * 0.75 = 6.
          m_road1Stretch.floatValue = (m_roadWidth2.floatValue * m_road2Stretch.floatValue) / m_roadWidth1.floatValue;
        }
        EditorGUILayout.EndHorizontal();
        m_subdivide1.intValue = EditorGUILayout.IntField(new GUIContent(" Sub Division:", "This will distibute the UVs more evenly for stretched connections"), m_subdivide1.intValue);
        GUI.enabled = true;

        GUILayout.Space(20);

        //============================================================================================================
        // Road 2 Options
        //============================================================================================================
        EditorGUILayout.BeginHorizontal();
        GUILayout.Label("Road 2", EditorStyles.boldLabel, new GUILayoutOption[]{ GUILayout.Width(50)});
        if (scr.road2 != null)
        {
          GUILayout.Label("( " + scr.road2.roadName + " )");
        }
        EditorGUILayout.EndHorizontal();
        GUILayout.Space(20);

        // Preset ========================
        preset = m_roadType2.intValue;
        m_roadType2.intValue = EditorGUILayout.Popup(" Road Type Preset", m_roadType2.intValue, ERRoadTypes.RoadNames(baseScript.roadTypes));
        if (m_roadType2.intValue != preset && m_roadType2.intValue > 0)
        {
          m_road2Material.objectReferenceValue = m_road2MaterialActive.objectReferenceValue = baseScript.roadTypes[m_roadType2.intValue - 1].roadMaterial;
          m_roadWidth2.floatValue = baseScript.roadTypes[m_roadType2.intValue - 1].roadWidth;
          road2ERTexture = ERTexture.GetERTexture(m_road2Material.objectReferenceValue as Material);
          m_roadType2ID.doubleValue = baseScript.roadTypes[m_roadType2.intValue - 1].id;
          road2Changed = true;
        }

        // Road 2 fields follow the same enabling rules as road 1. The disabled state here lasts
        // until the reset under Additional Settings.
        if (scr.road2 == null) GUI.enabled = false;   
        Material testMaterial2 = m_road2MaterialActive.objectReferenceValue as Material;
        m_road2MaterialActive.objectReferenceValue = EditorGUILayout.ObjectField(" Material", m_road2MaterialActive.objectReferenceValue, typeof(Material), false) as Material;
        if (testMaterial2 != m_road2MaterialActive.objectReferenceValue)
        {
          Debug.Log(m_road2Material.objectReferenceValue);
          road2ERTexture = ERTexture.GetERTexture(m_road2MaterialActive.objectReferenceValue as Material);
          road2Changed = true;
        }

        m_connectorLength2.floatValue = EditorGUILayout.FloatField(new GUIContent(" Connector Distance:", "The Distance of this side of the I Connector"), m_connectorLength2.floatValue);
        if (m_connectorLength2.floatValue == 0.0f) GUI.enabled = false;

        EditorGUILayout.BeginHorizontal();
        m_road2Stretch.floatValue = EditorGUILayout.Slider(new GUIContent(" Stretch Width:", "Stretch the road width towards the connection center (1 = no stretching)"), m_road2Stretch.floatValue, 0.0f, 2.0f);
        m_road2StretchType.intValue = EditorGUILayout.Popup("", m_road2StretchType.intValue, stretchCurveStrings, GUILayout.Width(70));
        if (GUILayout.Button("Stretch to Fit"))
        {
          // The mirror of road 1's fit. Road 2 is scaled so width2 * stretch2 equals road 1's
          // width1 * stretch1.
          m_road2Stretch.floatValue = (m_roadWidth1.floatValue * m_road1Stretch.floatValue) / m_roadWidth2.floatValue;
        }
        EditorGUILayout.EndHorizontal();

        m_subdivide2.intValue = EditorGUILayout.IntField(new GUIContent(" Sub Division:", "This will distibute the UVs more evenly for stretched connections"), m_subdivide2.intValue);

        //============================================================================================================
        // Additional Options
        //============================================================================================================
        GUILayout.Space(20);
        GUI.enabled = true;
        GUILayout.Label("Additional Settings", EditorStyles.boldLabel);
        // The shared settings stay disabled until both roads are attached.
        if (scr.road1 == null || scr.road2 == null) GUI.enabled = false;
        

        GUILayout.Space(20);
        m_resolution.floatValue = EditorGUILayout.FloatField(new GUIContent(" Resolution:", "The general geometry resolution"), m_resolution.floatValue);

        int tempTextureType = m_textureType.intValue;
        m_textureType.intValue = EditorGUILayout.Popup(" Transition Type", m_textureType.intValue, textureTypeStrings);
        // Runs only when the transition type was just changed, the blend flag is set and no blend
        // material is assigned. OCCQODDQQQ reports a count and an index through its ref arguments.
        if (tempTextureType != m_textureType.intValue && m_blend.boolValue && m_blendMaterial.objectReferenceValue == null)
        {
          int presetCount = 0;
          int presetIndex = 0;
          ERMaterial presetMaterial = ERMaterial.OCCQODDQQQ(baseScript, target, ref presetCount, ref presetIndex);
          if (presetMaterial != null)
          {
            m_proceduralMaterialIndex.intValue = presetIndex;

            // A non-zero count marks the preset as swapped, which makes UpdatePreset store road 1
            // and road 2 in reverse order.
            if (presetCount == 0)
            {
              scr.presetSwapped = false;
            }
            else
            {
              scr.presetSwapped = true;
            }
          }
        }

        if (m_textureType.intValue == (int)ERIConnector.TextureType.BlendedTextures)
        {
          float oldColDist = m_blendDistance.floatValue;
          // The slider limit depends on the Blend Section. Both roads allow the sum of the two
          // lengths, section 1 allows road 1's length only and section 2 allows road 2's. For
          // example, lengths 5 and 3 give a limit of 8, 5 or 3.
          float maxDist = m_connectorLength1.floatValue + m_connectorLength2.floatValue;
          if (m_blendSection.intValue == 1) maxDist = m_connectorLength1.floatValue;
          else if (m_blendSection.intValue == 2) maxDist = m_connectorLength2.floatValue;

          m_blendDistance.floatValue = EditorGUILayout.Slider(new GUIContent(" Blend Distance:", "The distance over which the two roads will blend"), m_blendDistance.floatValue, 0.01f, maxDist);
          // Keeps the value between 0 and the sum of both connector lengths, whatever the slider
          // returned.
          if (m_blendDistance.floatValue > m_connectorLength1.floatValue + m_connectorLength2.floatValue)
          {
            m_blendDistance.floatValue = m_connectorLength1.floatValue + m_connectorLength2.floatValue;
          }
          if (m_blendDistance.floatValue < 0) m_blendDistance.floatValue = 0;

          m_blendSection.intValue = EditorGUILayout.Popup(" Blend Section", m_blendSection.intValue, blendSectionStrings);
          m_proceduralMaterialIndex.intValue = EditorGUILayout.Popup(" Blend Presets", m_proceduralMaterialIndex.intValue, ERMaterial.OODODCOODO(baseScript));
          EditorGUILayout.BeginHorizontal();
          m_blendMaterial.objectReferenceValue = EditorGUILayout.ObjectField(" Blend Material", m_blendMaterial.objectReferenceValue, typeof(Material), false) as Material;
          // Build is disabled when no blend material is assigned.
          if (m_blendMaterial.objectReferenceValue == null) GUI.enabled = false;
          // Copies the textures, metallic, gloss and color of both road materials into the blend
          // material. Road 1 goes to the plain property names, road 2 to _SecondTex and the names
          // ending in 2, and the cutoff comes from road 2. Each value is copied only when both
          // shaders have the property.
          if (GUILayout.Button("Build"))
          {
            var mat = m_blendMaterial.objectReferenceValue as Material;
            if (target.road1Material.HasProperty("_MainTex") && mat.HasProperty("_MainTex")) mat.SetTexture("_MainTex", target.road1Material.GetTexture("_MainTex"));
            if (target.road1Material.HasProperty("_BumpMap") && mat.HasProperty("_BumpMap")) mat.SetTexture("_BumpMap", target.road1Material.GetTexture("_BumpMap"));
            if (target.road2Material.HasProperty("_MainTex") && mat.HasProperty("_SecondTex")) mat.SetTexture("_SecondTex", target.road2Material.GetTexture("_MainTex"));
            if (target.road2Material.HasProperty("_BumpMap") && mat.HasProperty("_BumpMap2")) mat.SetTexture("_BumpMap2", target.road2Material.GetTexture("_BumpMap"));
            if (target.road1Material.HasProperty("_Metallic") && mat.HasProperty("_Metallic")) mat.SetFloat("_Metallic", target.road1Material.GetFloat("_Metallic"));
            if (target.road1Material.HasProperty("_Glossiness") && mat.HasProperty("_Glossiness")) mat.SetFloat("_Glossiness", target.road1Material.GetFloat("_Glossiness"));
            if (target.road2Material.HasProperty("_Metallic") && mat.HasProperty("_Metallic2")) mat.SetFloat("_Metallic2", target.road2Material.GetFloat("_Metallic"));
            if (target.road2Material.HasProperty("_Glossiness") && mat.HasProperty("_Glossiness2")) mat.SetFloat("_Glossiness2", target.road2Material.GetFloat("_Glossiness"));
            if (target.road1Material.HasProperty("_Color") && mat.HasProperty("_Color")) mat.SetColor("_Color", target.road1Material.GetColor("_Color"));
            if (target.road2Material.HasProperty("_Color") && mat.HasProperty("_Color2")) mat.SetColor("_Color2", target.road2Material.GetColor("_Color"));
            if (target.road2Material.HasProperty("_Cutoff") && mat.HasProperty("_Cutoff")) mat.SetFloat("_Cutoff", target.road2Material.GetFloat("_Cutoff"));
          }
          EditorGUILayout.EndHorizontal();

          // Leaves the Create New Blend Preset button below disabled.
          GUI.enabled = false;
          if (GUILayout.Button("Create New Blend Preset"))
          {
            m_blendMaterial.objectReferenceValue = ERMaterial.OOCCDDCOQC(baseScript, target);
            // Points the preset index at the last entry in the base script's material list.
            m_proceduralMaterialIndex.intValue = baseScript.materials.Count -1;
            SceneView.lastActiveSceneView.Repaint();
          }
        }
        else if (m_textureType.intValue == (int)ERIConnector.TextureType.TransitionTextures)
        {
          // The transition path reuses the blend section property and the same three section
          // labels.
          m_blendSection.intValue = EditorGUILayout.Popup(" Transition Section", m_blendSection.intValue, blendSectionStrings);
          EditorGUILayout.BeginHorizontal();
          m_transitionMaterial.objectReferenceValue = EditorGUILayout.ObjectField(" Transition Material", m_transitionMaterial.objectReferenceValue, typeof(Material), false) as Material;
          if (m_transitionMaterial.objectReferenceValue == null) GUI.enabled = false;
          // Copies the same road 1 and road 2 shader properties into the transition material as
          // the blend Build button does.
          if (GUILayout.Button("Build"))
          {
            var mat = m_transitionMaterial.objectReferenceValue as Material;
            if (target.road1Material.HasProperty("_MainTex") && mat.HasProperty("_MainTex")) mat.SetTexture("_MainTex", target.road1Material.GetTexture("_MainTex"));
            if (target.road1Material.HasProperty("_BumpMap") && mat.HasProperty("_BumpMap")) mat.SetTexture("_BumpMap", target.road1Material.GetTexture("_BumpMap"));
            if (target.road2Material.HasProperty("_MainTex") && mat.HasProperty("_SecondTex")) mat.SetTexture("_SecondTex", target.road2Material.GetTexture("_MainTex"));
            if (target.road2Material.HasProperty("_BumpMap") && mat.HasProperty("_BumpMap2")) mat.SetTexture("_BumpMap2", target.road2Material.GetTexture("_BumpMap"));
            if (target.road1Material.HasProperty("_Metallic") && mat.HasProperty("_Metallic")) mat.SetFloat("_Metallic", target.road1Material.GetFloat("_Metallic"));
            if (target.road1Material.HasProperty("_Glossiness") && mat.HasProperty("_Glossiness")) mat.SetFloat("_Glossiness", target.road1Material.GetFloat("_Glossiness"));
            if (target.road2Material.HasProperty("_Metallic") && mat.HasProperty("_Metallic2")) mat.SetFloat("_Metallic2", target.road2Material.GetFloat("_Metallic"));
            if (target.road2Material.HasProperty("_Glossiness") && mat.HasProperty("_Glossiness2")) mat.SetFloat("_Glossiness2", target.road2Material.GetFloat("_Glossiness"));
            if (target.road1Material.HasProperty("_Color") && mat.HasProperty("_Color")) mat.SetColor("_Color", target.road1Material.GetColor("_Color"));
            if (target.road2Material.HasProperty("_Color") && mat.HasProperty("_Color2")) mat.SetColor("_Color2", target.road2Material.GetColor("_Color"));
            if (target.road2Material.HasProperty("_Cutoff") && mat.HasProperty("_Cutoff")) mat.SetFloat("_Cutoff", target.road2Material.GetFloat("_Cutoff"));
          }
          EditorGUILayout.EndHorizontal();

          if (GUILayout.Button("Swap Direction"))
          {
            // Only flips the stored flag. Its effect comes from the connector's next rebuild.
            m_transitionSwap.boolValue = !m_transitionSwap.boolValue;
          }
        }

        GUI.enabled = true;


        GUILayout.Space(20);
        // Edits are applied before the rebuild below, so the connector's fields already hold this
        // pass's values when ODDQOOCQDC runs.
        m_SerObj.ApplyModifiedProperties();

        if (GUILayout.Button("Update"))
        {
          // Clearing GUI.changed after a manual rebuild stops the change block below from
          // rebuilding a second time in the same pass.
          scr.ODDQOOCQDC(null);
          GUI.changed = false;
          SceneView.lastActiveSceneView.Repaint();
        }

        GUILayout.Space(20);

        // Any edit in this pass first writes the working textures back to the connector and
        // refreshes the side whose material changed. It then rebuilds the connector, updates each
        // attached road, syncs the preset when its index is in range and ends the pass with
        // ExitGUI.
        if (GUI.changed)
        {
          scr.road1ERTexture = road1ERTexture;
          if(road1Changed) scr.UpdateERTexture(1);
          scr.road2ERTexture = road2ERTexture;
          if(road2Changed) scr.UpdateERTexture(2);
          scr.ODDQOOCQDC(null);
          
          if(scr.road1 != null) scr.road1.UpdateRoad(true, false);
          if(scr.road2 != null) scr.road2.UpdateRoad(true, false);

          // A negative index, or one at or past the end of the materials list, skips the preset
          // sync.
          if (scr.proceduralMaterialIndex >= 0 &&  baseScript.materials.Count > scr.proceduralMaterialIndex)
          {
            UpdatePreset(baseScript.materials[scr.proceduralMaterialIndex], scr);
          }

          GUIUtility.ExitGUI();
        }
    }

    /// <summary>
    /// Runs for every scene view event. A mouse release resets toolBarState. The mouse position is
    /// flipped to screen coordinates with a 40 pixel offset and ray-cast up to 3000 units. A hit
    /// marks the target dirty, and the connector is then reselected.
    /// </summary>
    public void OnSceneGUI()
    {
      if (!scr.gameObject.activeInHierarchy) return;
      Event e = Event.current;

      bool updatePreview = false;
      if(e.type == EventType.MouseUp)
      {
        toolBarState = 0;
        updatePreview = true;
      }

      Vector3 worldPosition = Vector3.zero;
      Vector3 worldPositionStart = Vector3.zero;
      Vector3 worldPositionEnd = Vector3.zero;

      Vector2 mousePosition = e.mousePosition;
      Vector2 guiPosition = mousePosition;
      mousePosition.y = Screen.height - mousePosition.y - 40;
      Ray ray = Camera.current.ScreenPointToRay(mousePosition);
      RaycastHit hit;
      if (Physics.Raycast(ray, out hit, 3000.0f))
      {
        worldPosition = hit.point;
        worldPositionStart = ray.origin;
        worldPositionEnd = worldPositionStart + (10000f * ray.direction);
        EditorUtility.SetDirty(target);
      }

      Selection.activeGameObject = scr.gameObject;
    }

    /// <summary>
    /// Copies the connector's settings into a material preset. When the bound connector's
    /// presetSwapped flag is set, every road 1 and road 2 pair is stored crosswise. Resolution,
    /// blend and triangle strip settings are copied as they are in either case.
    /// </summary>
    public static void UpdatePreset(ERMaterial m, ERIConnector prefab)
    {
      if (!scr.presetSwapped)
      {
        m.roadType1ID = prefab.roadType1ID;
        m.roadType2ID = prefab.roadType2ID;
        m.road1Material = prefab.road1Material;
        m.road2Material = prefab.road2Material;
        m.connectorLength1 = prefab.connectorLength1;
        m.connectorLength2 = prefab.connectorLength2;
        m.road1Stretch = prefab.road1Stretch;
        m.road2Stretch = prefab.road2Stretch;
        m.road1StretchType = prefab.road1StretchType;
        m.road2StretchType = prefab.road2StretchType;
        m.subdivide1 = prefab.subdivide1;
        m.subdivide2 = prefab.subdivide2;
        m.blendSection = prefab.blendSection;
      }
      else
      {
        m.roadType1ID = prefab.roadType2ID;
        m.roadType2ID = prefab.roadType1ID;
        m.road1Material = prefab.road2Material;
        m.road2Material = prefab.road1Material;
        m.connectorLength1 = prefab.connectorLength2;
        m.connectorLength2 = prefab.connectorLength1;
        m.road1Stretch = prefab.road2Stretch;
        m.road2Stretch = prefab.road1Stretch;
        m.road1StretchType = prefab.road2StretchType;
        m.road2StretchType = prefab.road1StretchType;
        m.subdivide1 = prefab.subdivide2;
        m.subdivide2 = prefab.subdivide1;
        // Blend section 0 covers both roads and is kept as is. Sections 1 and 2 swap along with
        // the roads.
        if (prefab.blendSection == 0) m.blendSection = prefab.blendSection;
        else if (prefab.blendSection == 1) m.blendSection = 2;
        else if (prefab.blendSection == 2) m.blendSection = 1;
      }
      m.resolution = prefab.resolution;
      m.blend = prefab.blend;
      m.blendDistance = prefab.blendDistance;
      
      m.triangleStripMaterial = prefab.triangleStripMaterial;
      m.triangleStrip = prefab.triangleStrip;
      m.triangleStripDistance = prefab.triangleStripDistance;
      m.triangleStripUVStart = prefab.triangleStripUVStart;
      m.triangleStripUVEnd = prefab.triangleStripUVEnd;
    }

    /// <summary>
    /// Returns the angle from v1 to v2 in the range [0, 360). Its sign comes from which side of n
    /// the cross product lies on. For example, v1 (1,0,0), v2 (0,0,1) and n up give an angle of 90
    /// and a cross of (0,-1,0), so the sign is -1 and (-90 + 180) % 360 = 90.
    /// </summary>
    private float SignedAngle360(Vector3 v1, Vector3 v2, Vector3 n)
    {
      float angleSigned;

      float angle = Vector3.Angle(v1, v2);
      // Mathf.Sign returns 1 for 0, so parallel vectors, or a cross product at right angles to n,
      // count as positive.
      float sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(v1, v2)));
      angleSigned = angle * sign;

      // Shifts the signed range [-180, 180] up to [0, 360], and the modulo turns 360 into 0.
      return (angleSigned + 180.0f) % 360.0f;
    }
  }
}
