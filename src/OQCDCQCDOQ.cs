/*
 * Inspector and scene handler for ERIConnector components. Init caches a SerializedObject and its
 * SerializedProperty handles in static fields, and it also caches the connector, its textures and
 * the scene's ERModularBase. OnEnable calls Init, and OOCQDQODOQ calls it again when the cached
 * object is missing or bound to another connector. OnInspectorGUI draws a toolbar from the base
 * and then hands off to OOCQDQODOQ, which edits both roads and the transition settings and applies
 * the edits. On any change it pushes textures to the connector, calls OOCDQDQQDO on it and its
 * roads, and copies the settings into the selected ERMaterial preset through UpdatePreset.
 */
using UnityEngine;

using UnityEditor;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    /// <summary>
    /// Binds this editor to ERIConnector components. Every field below that is marked static is
    /// shared by all open instances, so only one connector is bound at a time.
    /// </summary>
    [CustomEditor(typeof(ERIConnector))]
    public class OQCDCQCDOQ : UnityEditor.Editor
    {
        public static Vector3 position = Vector3.zero;
        public static Vector3 eulers = Vector3.zero;
        public static Vector3 OOQOOQQCDO = new Vector3(1f, 1f, 1f);
        /// <summary>
        /// Labels for the popups. The index chosen in each popup is the int stored in the matching
        /// serialized property, so reordering these arrays changes what the saved values mean.
        /// </summary>
        public static string[] crossingStructureStrings = new string[] { "3 Connections", "1 and 2 form road", "1 and 3 form road", "2 and 3 form road" };
        public static string[] blendSectionStrings = new string[] { "Across Both Roads", "Road 1", "Road 2" };
        public static string[] stretchCurveStrings = new string[] { "Lineair", "Exponential", "Smooth" };
        public static string[] textureTypeStrings = new string[] { "None", "Blend Textures", "Texture Transition" };



        // Serialized Objects
        public static SerializedObject m_SerObj;
        /// <summary>
        /// Property handles are looked up by field name in Init. They stay valid only for the
        /// SerializedObject they came from, so they must be rebuilt together with m_SerObj.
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
        /// The connector currently bound. It is set only by Init and read by the scene, undo and
        /// preset code.
        /// </summary>
        public static ERIConnector scr;
        /// <summary>
        /// These are working copies of the connector's textures. The GUI updates them, and they are
        /// written back to scr only inside the GUI.changed block.
        /// </summary>
        public static ERTexture road1ERTexture;
        public static ERTexture road2ERTexture;
        public static ERTexture road3ERTexture;
        /// <summary>
        /// The first ERModularBase found in the scene. It supplies road types, toolbar textures and
        /// material presets.
        /// </summary>
        public static ERModularBase baseScript;





        /// <summary>
        /// Unity calls this when the inspector opens. The undo subscription lets undo and redo
        /// repaint the scene views for this connector.
        /// </summary>
        public void OnEnable()
        {
            Init((ERIConnector)target);
            Undo.undoRedoPerformed += new Undo.UndoRedoCallback(ERUndoRedoCallback);
        }

        /// <summary>
        /// Removing a newly built delegate still unsubscribes the handler, because C# delegates
        /// compare equal when they have the same target and method.
        /// </summary>
        private void OnDisable()
        {
            Undo.undoRedoPerformed -= new Undo.UndoRedoCallback(ERUndoRedoCallback);
        }


        /// <summary>
        /// Rebinds all static state to the given connector. The texture caches are refreshed even
        /// when the object is inactive, but the serialized handles are left as they were in that
        /// case.
        /// </summary>
        private static void Init(ERIConnector target)
        {
            scr = target;
            road1ERTexture = scr.road1ERTexture;
            road2ERTexture = scr.road2ERTexture;
            // An inactive object returns before m_SerObj is created. OOCQDQODOQ checks the same
            // condition right after Init, so drawing stops for inactive connectors.
            if (!scr.gameObject.activeInHierarchy) return;
            // A connector with blend set is forced to texture type 1, "Blend Textures", before its
            // serialized copy is taken, so the popup shows that value.
            if (scr.blend) scr.textureType = 1;
            // The SerializedObject has to exist before any FindProperty call below.
            m_SerObj = new SerializedObject(target);


            //Road1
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
            //Road2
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

            // Init expects an ERModularBase in the scene, because the loop below and most of the
            // GUI read from baseScript.
            baseScript = FindObjectOfType(typeof(ERModularBase)) as ERModularBase;
            // The connector's dynamic list is cleared and refilled on every bind, so it always
            // mirrors the base's current road types.
            scr.roadTypesDynamic.Clear();

            foreach (ERRoadTypes r in baseScript.roadTypes)
            {
                // Only road types whose roadShape has exactly two entries go into the list. For
                // example, a type with four shape points is skipped.
                if (r.roadShape.Count == 2) scr.roadTypesDynamic.Add(r);
            }

        }




        /// <summary>
        /// Undo and redo can change serialized values outside the inspector. Repainting every scene
        /// view shows the result, and the null check skips this before any connector is bound.
        /// </summary>
        public void ERUndoRedoCallback()
        {
            if (scr == null) return;
            SceneView.RepaintAll();
        }


        /// <summary>
        /// Per-instance drag state. Only dragState is touched here: OnSceneGUI resets it to 0 on
        /// mouse up.
        /// </summary>
        private int selectedIndex = -1;
        private int dragState = 0;
        private float dragDistance = 0f;
        private float ti = 0f;


        /// <summary>
        /// Draws the base's toolbar above the connector settings, then the settings themselves.
        /// </summary>
        public override void OnInspectorGUI()
        {

            GUILayout.Space(15f);

                // The toolbar starts unselected (-1), and GUILayout.Toolbar returns -1 until a
                // button is clicked. The branch below therefore runs only on a click, which yields
                // an index of 0 or more.
                int toolbarInt = -1, menuInt = -1;
                if (baseScript != null) toolbarInt = GUILayout.Toolbar(toolbarInt, baseScript.menuTexs, GUILayout.Height(30f));
                // A click hands control to the base. It stores the chosen tab, clears the cached
                // references held on ODQQCOQDQD and on the base, and selects the base's
                // GameObject. ExitGUI then ends this GUI pass, because the inspected object has
                // changed.
                if (menuInt != toolbarInt)
                {
                    baseScript.toolbarInt = toolbarInt;
                    ODQQCOQDQD.OQDOODDQCQ = null;
                    ODQQCOQDQD.OQDOODDQCQCrossingsScript = null;
                    baseScript.OQDOODDQCQScript = null;
                    Selection.activeGameObject = baseScript.gameObject;
                    GUIUtility.ExitGUI();
                }


            

            // The drawing lives in a static method that takes the connector, so it first makes
            // sure the static bindings match that connector.
            OOCQDQODOQ(scr);

        }



        /// <summary>
        /// Draws and applies all connector settings. When nothing changes in a pass, only
        /// serialized values are written back. When GUI.changed is set, the connector and both
        /// roads are refreshed and the preset is updated.
        /// </summary>
        public static void OOCQDQODOQ(ERIConnector target)
        {

            // Three cases rebind: nothing has been bound yet, the bound object was destroyed, or a
            // different connector is being drawn.
            if (m_SerObj == null)
            {
                Init(target);
            }
            else if (m_SerObj.targetObject == null)
            {
                Init(target);
            }
            else if (m_SerObj.targetObject != target)
            {
                Init(target);
            }


            // Inactive connectors have no serialized handles from Init, so nothing is drawn for
            // them.
            if (!scr.gameObject.activeInHierarchy) return;

            // Once the base reports terrainDone, the settings are hidden and no edits can be made.
            if (baseScript.terrainDone) return;

            bool road1Changed = false;
            bool road2Changed = false;
            bool road3Changed = false;

            // Pulls the current field values into the SerializedObject before the controls read
            // them, so values changed elsewhere are not overwritten with old data.
            m_SerObj.Update();

            GUILayout.Space(20f);
            EditorGUILayout.HelpBox("\n I Connector Settings \n", MessageType.None, true);
            GUILayout.Space(20f);

            EditorGUILayout.BeginHorizontal();
            GUILayout.Label("Road 1", EditorStyles.boldLabel, GUILayout.Width(50f), GUILayout.Height(15f));
            if (scr.road1 != null)
            {
                GUILayout.Label("( " + scr.road1.roadName + " )", GUILayout.Height(35f));
            }
            EditorGUILayout.EndHorizontal();
            GUILayout.Space(20f);


            // The previous value is kept so a preset is applied only when the user picks a new
            // one, not on every repaint.
            int tempRoadType1 = m_roadType1.intValue;
            m_roadType1.intValue = EditorGUILayout.Popup(" Road Type Preset", m_roadType1.intValue, ERRoadTypes.RoadNames(baseScript.roadTypes));
            // Index 0 applies nothing, and index n maps to roadTypes[n - 1]. For example, picking
            // 3 copies material, width and id from roadTypes[2].
            if (m_roadType1.intValue != tempRoadType1 && m_roadType1.intValue > 0)
            {
                // Both the stored material and the active material take the preset's material, and
                // the ERTexture is looked up from it. road1Changed makes the change block call
                // UpdateERTexture(1).
                m_road1Material.objectReferenceValue = m_road1MaterialActive.objectReferenceValue = baseScript.roadTypes[m_roadType1.intValue - 1].roadMaterial;
                m_roadWidth1.floatValue = baseScript.roadTypes[m_roadType1.intValue - 1].roadWidth;
                road1ERTexture = ERTexture.GetERTexture(m_road1Material.objectReferenceValue as Material);
                m_roadType1ID.doubleValue = baseScript.roadTypes[m_roadType1.intValue - 1].id;
                road1Changed = true;
            }

            // Without an attached road 1, the material, distance, stretch and subdivision controls
            // are drawn disabled until GUI.enabled is reset below.
            if (scr.road1 == null) GUI.enabled = false;


            // A new material chosen by hand also refreshes the road 1 texture and marks road 1 as
            // changed, just as a preset does.
            Material matTemp = m_road1MaterialActive.objectReferenceValue as Material;
            m_road1MaterialActive.objectReferenceValue = EditorGUILayout.ObjectField(" Material", m_road1MaterialActive.objectReferenceValue, typeof(Material), false) as Material;
            if (matTemp != m_road1MaterialActive.objectReferenceValue)
            {
                Debug.Log(m_road1MaterialActive.objectReferenceValue);
                road1ERTexture = ERTexture.GetERTexture(m_road1MaterialActive.objectReferenceValue as Material);
                road1Changed = true;
                if (road1ERTexture != null)
                {
                }
            }






            // Connector Distance is the length of this side. A value of exactly 0 disables the
            // stretch and subdivision controls that follow.
            m_connectorLength1.floatValue = EditorGUILayout.FloatField(new GUIContent(" Connector Distance:", "The Distance of this side of the I Connector"), m_connectorLength1.floatValue);
            if (m_connectorLength1.floatValue == 0f) GUI.enabled = false;

            EditorGUILayout.BeginHorizontal();
            // The slider limits stretch to between 0 and 2, and 1 leaves the width unchanged.
            m_road1Stretch.floatValue = EditorGUILayout.Slider(new GUIContent(" Stretch Width:", "Stretch the road width towards the connection center (1 = no stretching"), m_road1Stretch.floatValue, 0f, 2f);
            m_road1StretchType.intValue = EditorGUILayout.Popup("", m_road1StretchType.intValue, stretchCurveStrings, GUILayout.Width(70f));
            if (GUILayout.Button("Stretch to Fit"))
            {
                // Stretch to Fit makes road 1's stretched width equal road 2's stretched width.
                // For example, width2 6 with stretch2 1 and width1 4 gives 6 × 1 / 4 = 1.5, and 4
                // × 1.5 = 6.
                m_road1Stretch.floatValue = m_roadWidth2.floatValue * m_road2Stretch.floatValue / m_roadWidth1.floatValue;
            }
            EditorGUILayout.EndHorizontal();
            m_subdivide1.intValue = EditorGUILayout.IntField(new GUIContent(" Sub Division:", "This will distibute the UVs more evenly for stretched connections"), m_subdivide1.intValue);

            // Re-enables the GUI so that the road 2 section starts enabled, whatever road 1 turned
            // off.
            GUI.enabled = true;







            GUILayout.Space(20f);
            EditorGUILayout.BeginHorizontal();
            GUILayout.Label("Road 2", EditorStyles.boldLabel, GUILayout.Width(50f));
            if (scr.road2 != null)
            {
                GUILayout.Label("( " + scr.road2.roadName + " )");
            }
            EditorGUILayout.EndHorizontal();
            GUILayout.Space(20f);


            // Road 2 repeats road 1's preset logic and reuses the same temporary variable. The
            // same index rule applies: n reads roadTypes[n - 1].
            tempRoadType1 = m_roadType2.intValue;
            m_roadType2.intValue = EditorGUILayout.Popup(" Road Type Preset", m_roadType2.intValue, ERRoadTypes.RoadNames(baseScript.roadTypes));
            if (m_roadType2.intValue != tempRoadType1 && m_roadType2.intValue > 0)
            {
                m_road2Material.objectReferenceValue = m_road2MaterialActive.objectReferenceValue = baseScript.roadTypes[m_roadType2.intValue - 1].roadMaterial;
                m_roadWidth2.floatValue = baseScript.roadTypes[m_roadType2.intValue - 1].roadWidth;
                road2ERTexture = ERTexture.GetERTexture(m_road2Material.objectReferenceValue as Material);
                m_roadType2ID.doubleValue = baseScript.roadTypes[m_roadType2.intValue - 1].id;
                road2Changed = true;
            }

            // Without an attached road 2, its material, distance, stretch and subdivision controls
            // are disabled.
            if (scr.road2 == null) GUI.enabled = false;
            matTemp = m_road2MaterialActive.objectReferenceValue as Material;
            m_road2MaterialActive.objectReferenceValue = EditorGUILayout.ObjectField(" Material", m_road2MaterialActive.objectReferenceValue, typeof(Material), false) as Material;
            if (matTemp != m_road2MaterialActive.objectReferenceValue)
            {
                Debug.Log(m_road2MaterialActive.objectReferenceValue);
                road2ERTexture = ERTexture.GetERTexture(m_road2MaterialActive.objectReferenceValue as Material);
                road2Changed = true;
                if (road2ERTexture != null)
                {
                }
            }







            // As on road 1, a distance of exactly 0 disables road 2's stretch and subdivision
            // controls.
            m_connectorLength2.floatValue = EditorGUILayout.FloatField(new GUIContent(" Connector Distance:", "The Distance of this side of the I Connector"), m_connectorLength2.floatValue);
            if (m_connectorLength2.floatValue == 0f) GUI.enabled = false;

            EditorGUILayout.BeginHorizontal();
            m_road2Stretch.floatValue = EditorGUILayout.Slider(new GUIContent(" Stretch Width:", "Stretch the road width towards the connection center (1 = no stretching)"), m_road2Stretch.floatValue, 0f, 2f);
            m_road2StretchType.intValue = EditorGUILayout.Popup("", m_road2StretchType.intValue, stretchCurveStrings, GUILayout.Width(70f));
            if (GUILayout.Button("Stretch to Fit"))
            {
                // This mirrors road 1's Stretch to Fit. For example, width1 6 with stretch1 1 and
                // width2 4 gives 1.5.
                m_road2Stretch.floatValue = m_roadWidth1.floatValue * m_road1Stretch.floatValue / m_roadWidth2.floatValue;
            }
            EditorGUILayout.EndHorizontal();
            m_subdivide2.intValue = EditorGUILayout.IntField(new GUIContent(" Sub Division:", "This will distibute the UVs more evenly for stretched connections"), m_subdivide2.intValue);




            // The GUI is re-enabled so the section heading below is always drawn enabled.
            GUILayout.Space(20f); GUI.enabled = true;

            GUILayout.Label("Additional Settings", EditorStyles.boldLabel);


            // Resolution and all transition settings need both roads attached. GUI.enabled is
            // reset near the end of the method.
            if (scr.road1 == null || scr.road2 == null) GUI.enabled = false;






            GUILayout.Space(20f);
            m_resolution.floatValue = EditorGUILayout.FloatField(new GUIContent(" Resolution:", "The general geometry resolution"), m_resolution.floatValue);

            // The old type is kept so a preset lookup happens only when the type actually changes.
            int tempTextureType = m_textureType.intValue;
            m_textureType.intValue = EditorGUILayout.Popup(" Transition Type", m_textureType.intValue, textureTypeStrings);
            // This lookup runs only when the type changes, blend is set and no blend material has
            // been assigned.
            if (tempTextureType != m_textureType.intValue && m_blend.boolValue && m_blendMaterial.objectReferenceValue == null)
            {
                int p1 = 0;
                int p2 = 0;
                // OQDDOOQDDQ reports two indices through its ref parameters. p2 becomes the preset
                // index, and p1 decides whether the preset's road order is reversed relative to
                // this connector.
                ERMaterial mm = ERMaterial.OQDDOOQDDQ(baseScript, target, ref p1, ref p2);
                if (mm != null)
                {
                    m_proceduralMaterialIndex.intValue = p2;
                    // p1 of 0 keeps the road order, and any other value marks the preset as
                    // swapped. UpdatePreset later reads presetSwapped to decide which way to copy
                    // fields.
                    if (p1 == 0)
                    {
                        scr.presetSwapped = false;
                    }
                    else
                    {
                        scr.presetSwapped = true;

                    }
                }
            }



            // Type 1 is "Blend Textures" and type 2 is "Texture Transition". Type 0, "None", draws
            // no extra controls.
            if (m_textureType.intValue == 1)
            {
                float tempDist = m_blendDistance.floatValue;
                // The slider's upper bound depends on the blend section. Section 0 allows the sum
                // of both connector distances, section 1 allows only distance 1, and section 2
                // allows only distance 2. For example, distances of 5 and 3 give limits of 8, 5
                // and 3.
                float tempMax = m_connectorLength1.floatValue + m_connectorLength2.floatValue;
                if (m_blendSection.intValue == 1) tempMax = m_connectorLength1.floatValue;
                else if (m_blendSection.intValue == 2) tempMax = m_connectorLength2.floatValue;
                // The slider's lower bound is 0.01. If the chosen section's distance is smaller
                // than that, the range is inverted.
                m_blendDistance.floatValue = EditorGUILayout.Slider(new GUIContent(" Blend Distance:", "The distance over which the two roads will blend"), m_blendDistance.floatValue, 0.01f, tempMax);
                // Whatever section is chosen, the distance is kept at or below the total length.
                // For example, lengths of 5 and 3 cap it at 8.
                if (m_blendDistance.floatValue > m_connectorLength1.floatValue + m_connectorLength2.floatValue)
                {
                    m_blendDistance.floatValue = m_connectorLength1.floatValue + m_connectorLength2.floatValue;
                }
                if (m_blendDistance.floatValue < 0f) m_blendDistance.floatValue = 0f;


                m_blendSection.intValue = EditorGUILayout.Popup(" Blend Section", m_blendSection.intValue, blendSectionStrings);

                // The preset list comes from ERMaterial.OCOCODCOQD for the base. The chosen index
                // is what the change block uses to pick the preset passed to UpdatePreset.
                m_proceduralMaterialIndex.intValue = EditorGUILayout.Popup(" Blend Presets", m_proceduralMaterialIndex.intValue, ERMaterial.OCOCODCOQD(baseScript));



                EditorGUILayout.BeginHorizontal();
                m_blendMaterial.objectReferenceValue = EditorGUILayout.ObjectField(" Blend Material", m_blendMaterial.objectReferenceValue, typeof(Material), false) as Material;
                // Build is disabled until a blend material is assigned, so the cast below always
                // sees a material whenever the button can be clicked.
                if (m_blendMaterial.objectReferenceValue == null) GUI.enabled = false;

                // Build writes into the blend material itself. Road 1's textures go to its primary
                // slots and road 2's textures go to the "_SecondTex" and "_BumpMap2" slots, and
                // each copy happens only when both materials have the property.
                if (GUILayout.Button("Build"))
                {
                    Material m2 = m_blendMaterial.objectReferenceValue as Material;

                    if (target.road1Material.HasProperty("_MainTex") && m2.HasProperty("_MainTex")) m2.SetTexture("_MainTex", target.road1Material.GetTexture("_MainTex"));
                    if (target.road1Material.HasProperty("_BumpMap") && m2.HasProperty("_BumpMap")) m2.SetTexture("_BumpMap", target.road1Material.GetTexture("_BumpMap"));
                    if (target.road2Material.HasProperty("_MainTex") && m2.HasProperty("_SecondTex")) m2.SetTexture("_SecondTex", target.road2Material.GetTexture("_MainTex"));
                    if (target.road2Material.HasProperty("_BumpMap") && m2.HasProperty("_BumpMap2")) m2.SetTexture("_BumpMap2", target.road2Material.GetTexture("_BumpMap"));

                    // Metallic and glossiness follow the same split: road 1 fills the plain names
                    // and road 2 fills the names ending in 2.
                    if (target.road1Material.HasProperty("_Metallic") && m2.HasProperty("_Metallic")) m2.SetFloat("_Metallic", target.road1Material.GetFloat("_Metallic"));
                    if (target.road1Material.HasProperty("_Glossiness") && m2.HasProperty("_Glossiness")) m2.SetFloat("_Glossiness", target.road1Material.GetFloat("_Glossiness"));
                    if (target.road2Material.HasProperty("_Metallic") && m2.HasProperty("_Metallic2")) m2.SetFloat("_Metallic2", target.road2Material.GetFloat("_Metallic"));
                    if (target.road2Material.HasProperty("_Glossiness") && m2.HasProperty("_Glossiness2")) m2.SetFloat("_Glossiness2", target.road2Material.GetFloat("_Glossiness"));

                    if (target.road1Material.HasProperty("_Color") && m2.HasProperty("_Color")) m2.SetColor("_Color", target.road1Material.GetColor("_Color"));
                    if (target.road2Material.HasProperty("_Color") && m2.HasProperty("_Color2")) m2.SetColor("_Color2", target.road2Material.GetColor("_Color"));

                    // Only road 2 supplies the alpha cutoff.
                    if (target.road2Material.HasProperty("_Cutoff") && m2.HasProperty("_Cutoff")) m2.SetFloat("_Cutoff", target.road2Material.GetFloat("_Cutoff"));
                }

                EditorGUILayout.EndHorizontal();



                GUI.enabled = false;
                if (GUILayout.Button("Create New Blend Preset"))
                {
                    m_blendMaterial.objectReferenceValue = ERMaterial.OOCCDDCCCC(baseScript, target);
                    m_proceduralMaterialIndex.intValue = baseScript.materials.Count - 1;
                    SceneView.lastActiveSceneView.Repaint();
                }


            }
            else if (m_textureType.intValue == 2)
            {
                // The transition type shares the blend section property with blending, so
                // switching between types 1 and 2 keeps the chosen section.
                m_blendSection.intValue = EditorGUILayout.Popup(" Transition Section", m_blendSection.intValue, blendSectionStrings);

                EditorGUILayout.BeginHorizontal();
                m_transitionMaterial.objectReferenceValue = EditorGUILayout.ObjectField(" Transition Material", m_transitionMaterial.objectReferenceValue, typeof(Material), false) as Material;
                // Transition Build stays disabled until a transition material is assigned.
                if (m_transitionMaterial.objectReferenceValue == null) GUI.enabled = false;


                // Copies road 1 and road 2 properties into the transition material with the same
                // slot mapping as the blend Build.
                if (GUILayout.Button("Build"))
                {
                    Material m2 = m_transitionMaterial.objectReferenceValue as Material;

                    if (target.road1Material.HasProperty("_MainTex") && m2.HasProperty("_MainTex")) m2.SetTexture("_MainTex", target.road1Material.GetTexture("_MainTex"));
                    if (target.road1Material.HasProperty("_BumpMap") && m2.HasProperty("_BumpMap")) m2.SetTexture("_BumpMap", target.road1Material.GetTexture("_BumpMap"));
                    if (target.road2Material.HasProperty("_MainTex") && m2.HasProperty("_SecondTex")) m2.SetTexture("_SecondTex", target.road2Material.GetTexture("_MainTex"));
                    if (target.road2Material.HasProperty("_BumpMap") && m2.HasProperty("_BumpMap2")) m2.SetTexture("_BumpMap2", target.road2Material.GetTexture("_BumpMap"));

                    if (target.road1Material.HasProperty("_Metallic") && m2.HasProperty("_Metallic")) m2.SetFloat("_Metallic", target.road1Material.GetFloat("_Metallic"));
                    if (target.road1Material.HasProperty("_Glossiness") && m2.HasProperty("_Glossiness")) m2.SetFloat("_Glossiness", target.road1Material.GetFloat("_Glossiness"));
                    if (target.road2Material.HasProperty("_Metallic") && m2.HasProperty("_Metallic2")) m2.SetFloat("_Metallic2", target.road2Material.GetFloat("_Metallic"));
                    if (target.road2Material.HasProperty("_Glossiness") && m2.HasProperty("_Glossiness2")) m2.SetFloat("_Glossiness2", target.road2Material.GetFloat("_Glossiness"));

                    if (target.road1Material.HasProperty("_Color") && m2.HasProperty("_Color")) m2.SetColor("_Color", target.road1Material.GetColor("_Color"));
                    if (target.road2Material.HasProperty("_Color") && m2.HasProperty("_Color2")) m2.SetColor("_Color2", target.road2Material.GetColor("_Color"));

                    if (target.road2Material.HasProperty("_Cutoff") && m2.HasProperty("_Cutoff")) m2.SetFloat("_Cutoff", target.road2Material.GetFloat("_Cutoff"));
                }

                EditorGUILayout.EndHorizontal();











                // Flips the transition direction. The new value is saved by
                // ApplyModifiedProperties below, and it sets GUI.changed, so the connector is
                // refreshed in the same pass.
                if (GUILayout.Button("Swap Direction"))
                {
                    m_transitionSwap.boolValue = !m_transitionSwap.boolValue;
                }



            }




            // Resets the disabling done for missing roads or missing materials, so the Update
            // button is always enabled.
            GUI.enabled = true;

            GUILayout.Space(20f);

            // Edits must be written back to the connector before Update or the change block run,
            // because both read scr's fields directly rather than the serialized copies.
            m_SerObj.ApplyModifiedProperties();
            // Update refreshes the connector on demand. GUI.changed is then cleared so the change
            // block below does not run a second refresh in the same pass.
            if (GUILayout.Button("Update"))
            {
                scr.OOCDQDQQDO(null);

                GUI.changed = false;
                SceneView.lastActiveSceneView.Repaint();
            }



            GUILayout.Space(20f);
            // Any edit in this pass triggers a full refresh. Textures are assigned first, so that
            // UpdateERTexture and the connector's OOCDQDQQDO see the new values, and then each
            // attached road's OOCDQDQQDO is called.
            if (GUI.changed)
            {
                // Only a road whose material or preset changed gets UpdateERTexture, but both
                // texture references are always written back.
                scr.road1ERTexture = road1ERTexture;
                if (road1Changed) scr.UpdateERTexture(1);
                scr.road2ERTexture = road2ERTexture;
                if (road2Changed) scr.UpdateERTexture(2);
                scr.OOCDQDQQDO(null);
                if (scr.road1 != null) scr.road1.OOCDQDQQDO(true);
                if (scr.road2 != null) scr.road2.OOCDQDQQDO(true);


                // The preset is updated only when the index points into the base's material list.
                // For example, an index of -1, or 4 when there are 4 materials, is skipped.
                if (scr.proceduralMaterialIndex >= 0 && baseScript.materials.Count > scr.proceduralMaterialIndex)
                {
                    UpdatePreset(baseScript.materials[scr.proceduralMaterialIndex], scr);
                }



                // The connector and its roads may have changed, so the rest of this GUI pass is
                // abandoned and the next pass starts from fresh state.
                GUIUtility.ExitGUI();
            }
        }

        /// <summary>
        /// Scene handler. Each call keeps the connector's GameObject selected, and when the mouse
        /// ray hits a collider it marks the target dirty.
        /// </summary>
        public void OnSceneGUI()
        {
            if (!scr.gameObject.activeInHierarchy) return;
            Event e = Event.current;
            bool hit = false;
            // Any mouse up ends a drag by resetting dragState.
            if (e.type == EventType.MouseUp)
            {
                dragState = 0;
                hit = true;
            }

            Vector3 point = Vector3.zero;
            Vector3 origin = Vector3.zero;
            Vector3 direction = Vector3.zero;

            Vector2 mousePos = e.mousePosition;
            Vector2 mousePositionOrg = mousePos;
            // Event coordinates start at the top left, but ScreenPointToRay expects a bottom-left
            // origin. Flipping y against Screen.height and subtracting a further 40 converts
            // between them.
            mousePos.y = Screen.height - mousePos.y - 40;
            Ray ray = Camera.current.ScreenPointToRay(mousePos);
            RaycastHit raycastHit;
            // Only colliders within 3000 units of the camera count as hits.
            if (Physics.Raycast(ray, out raycastHit, 3000f))
            {

                if (e.type == EventType.MouseDown)
                {

                }

                point = raycastHit.point;
                origin = ray.origin;
                direction = origin + 10000 * ray.direction;
                // A hit marks the connector dirty so the editor saves it.
                EditorUtility.SetDirty(target);



            }
            // Reselecting the connector on every scene event keeps this editor active while the
            // user works in the scene view.
            Selection.activeGameObject = scr.gameObject;
        }


        /// <summary>
        /// Copies the connector's settings into preset m. When the flag is set, road 1 and road 2
        /// values trade places so the preset keeps its own road order.
        /// </summary>
        public static void UpdatePreset(ERMaterial m, ERIConnector prefab)
        {
            // The swap flag is read from the bound connector scr, not from the prefab argument.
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
                // In the swapped case every per-road pair is exchanged. For example, the
                // connector's connectorLength2 becomes the preset's connectorLength1.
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

                // The blend section is mirrored too. Section 0 covers both roads and stays 0,
                // while 1 and 2 trade places because the roads have swapped.
                if (prefab.blendSection == 0) m.blendSection = prefab.blendSection;
                else if (prefab.blendSection == 1) m.blendSection = 2;
                else if (prefab.blendSection == 2) m.blendSection = 1;
            }
            // These settings do not belong to either road, so they are copied unchanged whatever
            // the swap flag says.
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
        /// Returns the angle from v1 to v2 around axis n as a value in degrees from 0 up to, but
        /// not including, 360.
        /// </summary>
        private float SignedAngle(Vector3 v1, Vector3 v2, Vector3 n)
        {
            float rt = Vector3.Angle(v1, v2);
            // The sign of n · (v1 × v2) decides whether the turn counts as positive or negative.
            // Mathf.Sign returns 1 for zero, so parallel vectors count as positive.
            float sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(v1, v2)));
            float result = rt * sign;
            // The signed angle lies between -180 and 180, so adding 180 gives 0 to 360, and % maps
            // 360 to 0. For example, v1 = (1,0,0), v2 = (0,0,1) and n = up give a 90° angle with
            // sign -1, so the result is (-90 + 180) % 360 = 90.
            result = (result + 180) % 360;

            return result;
        }


    }
}
