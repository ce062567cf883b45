/*
 * Declares the state and teardown callbacks of the custom inspector that Unity uses for
 * ERModularBase components, as one part of a partial editor class. Most instance fields are
 * SerializedObject and SerializedProperty handles, grouped by prefix. Static fields hold state
 * that every instance of this editor shares, so it survives when the inspector is closed and
 * reopened. On teardown, OnDisable detaches the undo/redo handler, and OnDestroy runs update
 * passes for scene objects and then restores Unity's tool handles.
 */
using UnityEngine;
using System.Collections;
using EasyRoads3Dv3;
using UnityEditor;
using ArrayList = System.Collections.ArrayList;

namespace EasyRoads3Dv3Editor
{
    [CustomEditor(typeof(ERModularBase))]
    public partial class ERModularBaseEditor: Editor
    {
 /// <summary>
 /// These handles are kept in pairs, such as marker and marker2, or road and SO road, so that two
 /// objects of the same kind can be edited at the same time. The m_SerSOObj handle is cleared in
 /// OnDestroy.
 /// </summary>
 public SerializedObject m_SerObj, m_SerSOObj, m_SerRoad, m_SerMarker, m_SerMarker2, m_serERSOMarker, m_serERSOMarker2, m_serSORoad;
 private SerializedProperty m_prefab, m_handleSelection;
 public SerializedProperty m_toolbarInt;
 private SerializedProperty m_roadToolbarInt;
 private SerializedProperty m_terrainDone;
 private SerializedProperty m_baseVector;
 private SerializedProperty m_isInBuildMode, m_doHeightmap;
 private SerializedProperty m_doTrees;
 private SerializedProperty m_soTrees, m_doDetail;
 private SerializedProperty m_doTangents, m_doLightmapUVs, m_doLODGroups;
 private SerializedProperty m_raise;
 private SerializedProperty m_doSplatmaps;
 private SerializedProperty m_dirtyBool;
 private SerializedProperty m_dirtyOnSceneBool;
 private SerializedProperty m_roadUpdated;
 private SerializedProperty m_roadOptions;
 private SerializedProperty m_markerOptions;
 private SerializedProperty m_markerSOOptions;
 private SerializedProperty m_roadTerrainOptions;
 private SerializedProperty m_camFlyOver;
 private SerializedProperty m_showRoadSideObjects;
 private SerializedProperty m_newRoadFlag;
 private SerializedProperty m_waypointDistance;
 private SerializedProperty m_selectedMaterial;
 private SerializedProperty m_selectedRoadsOnly;
 private SerializedProperty m_selectedRoadRoadType;
 private SerializedProperty m_showNotifications;
 public SerializedProperty m_soCategoryInt;
 private SerializedProperty r_name;
 public SerializedProperty r_locked;
 private SerializedProperty r_roadWidth, r_subSegments, r_faceDistance, r_angleThreshold, r_followTerrainContours, r_terrainContoursOffset;
 private SerializedProperty r_uvTiling, r_flipNormals, r_roadMaterial, r_roadMaterials, r_closedTrack, r_terrainDeformation, r_castShadow;
 private SerializedProperty r_splatMapActive, r_splatIndex, r_expandLevel, r_smoothLevel, r_splatOpacity;
 private SerializedProperty r_splinePos, r_camHeight, r_fadeInDistance, r_fadeOutDistance;
 private SerializedProperty r_selectedSO;
 private SerializedProperty r_randomnessFlag, r_randomnessMarkerFlag, r_randomYPosition, r_randomMinYPosition, r_randomMaxYPosition, r_minRandomYPositionDistance, r_maxRandomYPositionDistance, r_randomMinRotation, r_randomMaxRotation, r_minRandomRotationDistance, r_maxRandomRotationDistance;
 private SerializedProperty r_uv4Type;
 private SerializedProperty r_detailDistance;
 private SerializedProperty r_startDecalCollapsed, r_endDecalCollapsed;
 private SerializedProperty r_startDecalID;
 private SerializedProperty r_endDecalID;
 private SerializedProperty r_startDecal, r_endDecal;
 private SerializedProperty r_startDecalPrefabSource, r_endDecalPrefabSource;
 private SerializedProperty rso_active, rso_toggleActive, rso_xPosition, rso_yPosition, rso_randomRotation, rso_randomMinRotation, rso_randomMaxRotation, rso_minRandomRotationDistance, rso_maxRandomRotationDistance, rso_xPosChange, rso_yPosChange, rso_rotationAngleChange, rso_rotationDistanceChange, rso_lockRandomRotations, rso_randomXPositionChange, rso_xPositionDistanceChange;
 private SerializedProperty rso_randomXPosition, rso_randomMinXPosition, rso_randomMaxXPosition, rso_minRandomXPositionDistance, rso_maxRandomXPositionDistance;
 private SerializedProperty rso_randomYPositionChange, rso_yPositionDistanceChange;
 private SerializedProperty rso_randomYPosition, rso_randomMinYPosition, rso_randomMaxYPosition, rso_minRandomYPositionDistance, rso_maxRandomYPositionDistance;
 /// <summary>
 /// The mk_ and mk2_ handle sets match one another, except that mk2_ has no attachExit or
 /// roadShapeNode entries.
 /// </summary>
 private SerializedProperty mk_position, mk_rotation, mk_rotationCenter, mk_controlType, mk_splineStrength, mk_leftIndent, mk_leftIndentAlignment, mk_rightIndent, mk_rightIndentAlignment, mk_leftSurrounding, mk_rightSurrounding, mk_followTerrainContours, mk_bridgeObject, mk_bridgeStartLevelDistance, mk_bridgeEndLevelDistance, mk_attachExit, mk_exitType, mk_exitRoadType, mk_exitGeometryType, mk_startExitOffset, mk_extrusionType, mk_extrusionDistance, mk_fixedDistance, mk_connectionAngle, mk_connectionRadius, mk_roadShape, mk_roadShapeNode, mk_randomnessFlag, mk_randomYPosition, mk_randomMinYPosition, mk_randomMaxYPosition, mk_minRandomYPositionDistance, mk_maxRandomYPositionDistance, mk_randomMinRotation, mk_randomMaxRotation, mk_minRandomRotationDistance, mk_maxRandomRotationDistance, mk_customColor, mk_nodesEaseOutMin, mk_nodesEaseOutMax;
 private SerializedProperty mk2_position, mk2_rotation, mk2_rotationCenter, mk2_controlType, mk2_splineStrength, mk2_leftIndent, mk2_leftIndentAlignment, mk2_rightIndent, mk2_rightIndentAlignment, mk2_leftSurrounding, mk2_rightSurrounding, mk2_followTerrainContours, mk2_bridgeObject, mk2_bridgeStartLevelDistance, mk2_bridgeEndLevelDistance, mk2_exitType, mk2_exitRoadType, mk2_exitGeometryType, mk2_startExitOffset, mk2_extrusionType, mk2_extrusionDistance, mk2_fixedDistance, mk2_connectionAngle, mk2_connectionRadius, mk2_roadShape, mk2_randomnessFlag, mk2_randomYPosition, mk2_randomMinYPosition, mk2_randomMaxYPosition, mk2_minRandomYPositionDistance, mk2_maxRandomYPositionDistance, mk2_randomMinRotation, mk2_randomMaxRotation, mk2_minRandomRotationDistance, mk2_maxRandomRotationDistance, mk2_customColor, mk2_nodesEaseOutMin, mk2_nodesEaseOutMax;
 private SerializedProperty mkso_active, mkso_startOffset, mkso_startOffsetActive, mkso_endOffset, mkso_endOffsetActive, mkso_splineActive, mkso_sidewaysDistance, mkso_rotationAngle, mkso_rotationDistance, mkso_rotationCenter, mkso_shapeNodes, mkso_shapeNode, mkso_shapeTransitionType;
 private SerializedProperty mkso2_active;
 /// <summary>
 /// The OnDestroy check reads this component's gameObject, and OnSceneLoaded calls into this
 /// component.
 /// </summary>
 public ERModularBase scr;

 /// <summary>
 /// tmpToolbarInt and tempToolbarInt are separate fields, so changing one does not change the
 /// other.
 /// </summary>
 public int tmpToolbarInt;
 public int tempToolbarInt;

 /// <summary>
 /// Static fields like this one belong to the class rather than to one inspector, so any instance
 /// of the editor can overwrite them.
 /// </summary>
 public static ERModularRoad newRoadScript;
 public static float leftTopViewPort;
 public static float rightTopViewPort;
 public static float rightBottomViewPort;
 public static float leftBottomViewPort;
 public static ERModularRoad activeRoadScript;
 public GameObject selectedObject;

 public static ERModularRoad currentRoadScript;
 public static GameObject crossingsObject;
 public static ERCrossings crossingsScript;
 public static Texture2D tex, soTex;
 private GUIStyle lockedstyle;
 public bool terrainDeformation, castShadows;
 
 private Material roadMaterial;
 public Material[] roadMaterials;
 
 public static Texture2D previewTexture;
 
 public static GameObject tempObject;
 //=======  stores camera possition in editor
 public static Vector3 camPos;
 
 public static int tempInt1;
 public static int tempInt2;
 public static int tempInt3, tempInt4, tempInt5;
 public static Vector2 mousePositionStart;
        
        public void OnDestroy()
        {
            // Drops the serialized object handle so it is not reused after the editor is
            // destroyed.
            m_SerSOObj = null;
            // When scr is null, the update pass is skipped, but the tool handles are still
            // restored below.
            if (scr != null)
            {
                // EditorUtility.IsPersistent is true for objects stored as assets on disk, such as
                // prefab assets, so only scene instances reach the update calls.
                if (!EditorUtility.IsPersistent(scr.gameObject))
                {
                    // Both calls are assigned to locals before the OR, so each one always runs.
                    // The later OCCCOODDCO.ODDCDCQCDO call happens if at least one of them returns
                    // true. For example, if the first returns false and the second returns true,
                    // the follow-up call still runs.
                    bool roadsUpdated = ODQOOOQCDQ.ODQDCDDDOD(scr);
                    bool presetsUpdated = OCCCOODDCO.UpdateRoadPresetsLog(scr);
                    if (roadsUpdated || presetsUpdated)
                        OCCCOODDCO.ODDCDCQCDO(scr);
                }
            }
            // Sets Tools.hidden back to false so that Unity's built-in move, rotate and scale
            // handles are visible again once this editor is gone, even if they were hidden while
            // it was active.
            Tools.hidden = false;
        }

        private void OnApplicationQuit()
        {
        }

        private void OnDisable()
        {
            // Removes the handler from the static Undo event. While it stays subscribed, the event
            // holds a reference to this disabled editor and keeps calling it on every undo or
            // redo.
            Undo.undoRedoPerformed -= ERUndoRedoCallback;
        }

        private void OnSceneLoaded()
        {
            // Requires scr to be assigned, because it is called here without a null check.
            scr.ODODDOCQQD();
        }

    }
}
