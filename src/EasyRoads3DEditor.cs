using UnityEngine;
using UnityEngine.Rendering;
using EasyRoads3Dv3;
using UnityEditor;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEditor.SceneManagement;

namespace EasyRoads3Dv3Editor
{
public partial class EasyRoads3DEditor : Editor
{

 /// <summary>
 /// Unity calls this for layout and for every input event in the inspector, so the method runs top
 /// to bottom many times per interaction. The local flags declared below therefore start false on
 /// each call and only carry a decision from the drawing code to the end-of-method block within the
 /// same pass.
 /// </summary>
 public override void OnInspectorGUI()
 {
    // A toolbar change is acknowledged here only while logChange is set. The index is copied into
    // oldToolbarInt once, and logChange is cleared so the same change is not recorded again on
    // later passes.
    if (scr.oldToolbarInt != scr.toolbarInt)
    {
     if (scr.logChange)
     {
      scr.oldToolbarInt = scr.toolbarInt;
      scr.logChange = false;
     }
    }

    // With the network or the inspector locked nothing is drawn. The serialized objects are
    // neither updated nor applied, so no property of the road network can change through this
    // inspector in that state.
    if (scr.lockRoadNetwork || lockInspector) return;

    // The current event is read once so that the shift checks on the foldout headers and the
    // Handle* calls further down all look at the same event.
    Event e = Event.current;
    // These flags collect decisions made while drawing. They are acted on in the GUI.changed block
    // at the end of the method, after the serialized objects have been applied, so the rebuild
    // work sees the new property values.
    bool joinRoads = false;
    bool splitRoad = false;
    bool insertIConnector = false;
    bool updateCriticalHeightsFlag = false;
    bool roadMaterialsChanged = false;
    bool updateRoadTypesFlag = false;
    bool updateSOList = false;
    bool enableRoadRemoval = false;
    // Stays true unless the General Settings tab returns false from its draw call, in which case
    // m_SerObj is not applied at the end of this pass.
    bool applySerializedObject = true;
    // Carries a material array from the material popup, the material field or the new-road type
    // reload to the end of the method. There it is written into selectedRoad.roadMaterials when
    // roadMaterialsChanged is set, or used as the material list for a newly created road.
    Material[] tmpMaterials = null;

    // A child named "Temp Crossing Prefabs" that still has children blocks all editing. The first
    // child is selected and an error is logged. GUIUtility.ExitGUI throws to abort the current GUI
    // pass, so the loop never gets past that first child and the break is not reached.
    if (scr.transform.Find("Temp Crossing Prefabs"))
    {
     Transform tmpPrefabs = scr.transform.Find("Temp Crossing Prefabs");
     foreach (Transform t in tmpPrefabs)
     {
      Selection.activeGameObject = t.gameObject;
      mustExit = true;
      Debug.LogError("EasyRoads3Dv3: A source prefab is still in the scene."+
        "Please Save / Delete this prefab first before continuing work on the road network itself.");
      GUIUtility.ExitGUI();
      break;
     }
    }

    // Both flags are reset every pass. terrainsUpdated is set again only by the Build Terrain(s)
    // button, and the end block reads scr.roadUpdated to decide whether the road and side objects
    // must be rebuilt.
    terrainsUpdated = false;
    scr.roadUpdated = false;

    // -------------------------
    //            GUI
    // -------------------------

    float sWidth = EditorGUIUtility.currentViewWidth;
    // The label width used by the min/max sliders scales with the inspector width. On a narrow
    // screen it is fixed at 115. Otherwise a factor between 0.36 and 0.42 is interpolated over
    // widths 277 to 1515 and multiplied by the width. Mathf.Lerp clamps its t, so for an 800 pixel
    // inspector interp is 523/1238 ≈ 0.42, the factor is ≈ 0.385 and the result is 308. At 277 the
    // result is 99, and above 1515 the factor stays at 0.42.
    currentViewWidth = 115;
    if (Screen.width < 375) currentViewWidth = 115;
    else
    {
     float interp = (sWidth - 277f) / 1238;
     currentViewWidth =
       (int)(Mathf.Lerp(0.36f, 0.42f, interp) * sWidth);
    }

    // The road type list is rebuilt when the selected road differs from the last selected one.
    // lastSelectedRoad is not updated here, so this check keeps firing until another part of the
    // code records the new selection.
    if (scr.selectedRoad != scr.lastSelectedRoad)
    {
     scr.SetRoadTypeList();
    }

    // --- Update all Serialized Objects
    if (m_SerObj.targetObject != null) m_SerObj.Update();
    if (scr.selectedRoad != null)
    {
     if (m_SerRoad != null)
     {
      // The serialized road can point at a destroyed object after undo or deletion. A null target,
      // or any exception from Update, causes a rebind through SetSerializedRoad. In the catch path
      // the rebound object is not updated until the next pass.
      try
      {
       if (m_SerRoad.targetObject != null) m_SerRoad.Update();
       else
       {
        SetSerializedRoad(scr.selectedRoad, scr.selectedMarker);
        m_SerRoad.Update();
       }
      }
      catch
      {
       SetSerializedRoad(scr.selectedRoad, scr.selectedMarker);
      }
     }

     // Same recovery as for the road. SetSerializedRoad receives the selected marker index as
     // well, so it rebinds the marker serialized object together with the road.
     if (m_SerMarker != null)
     {
      try
      {
       if (m_SerMarker.targetObject != null) m_SerMarker.Update();
       else
       {
        SetSerializedRoad(scr.selectedRoad, scr.selectedMarker);
        m_SerMarker.Update();
       }
      }
      catch
      {
       SetSerializedRoad(scr.selectedRoad, scr.selectedMarker);
      }
     }

     // The two side object marker serialized objects are refreshed when they still have a target,
     // and exceptions are swallowed without a rebind.
     if (m_serERSOMarker != null)
     {
      try
      {
       if (m_serERSOMarker.targetObject != null) m_serERSOMarker.Update();
      }
      catch
      {
      }
     }

     if (mOther_serERSOMarker != null)
     {
      try
      {
       if (mOther_serERSOMarker.targetObject != null) mOther_serERSOMarker.Update();
      }
      catch
      {
      }
     }
    }

    // tempToolbarInt is a field that remembers the tab from the previous pass. Any tab change,
    // including one made outside this inspector, resets selectedRoadType to 0.
    if (tempToolbarInt != m_toolbarInt.intValue)
    {
     scr.selectedRoadType = 0;
    }
    tempToolbarInt = m_toolbarInt.intValue;

    GUILayout.Space(15);

    // The toolbar draws menuTexs and later sections index it up to menuTexs[6], so fewer than
    // seven icons stops the inspector here, before any serialized object is applied.
    if (scr.menuTexs.Length < 7)
    {
     Debug.LogError("EasyRoads3Dv3: Menu Icons are missing, please reimport the EasyRoads3Dv3 Pro package");
     return;
    }
    int tmpToolbarInt = m_toolbarInt.intValue;
    // GUILayout.Toolbar returns the index of the clicked tab, or the unchanged index when nothing
    // was clicked.
    m_toolbarInt.intValue = GUILayout.Toolbar(m_toolbarInt.intValue, scr.menuTexs, GUILayout.Height(30));

    // While the terrain is in its built state (enableTerrainModification true), any click on a tab
    // other than Build Settings (3) is turned back to 3. In the built state the other tabs are
    // therefore never reached.
    if (tmpToolbarInt != m_toolbarInt.intValue)
    {
     if ((enableTerrainModification.boolValue) && (m_toolbarInt.intValue != 3))
     {
      m_toolbarInt.intValue = 3;
     }
     else
     {
      // When a built terrain is left, the heightmaps are reset through
      // UpdateTerrainHeightmaps(true) behind a "Restore Terrain" progress bar, and the built state
      // is cleared. The progress bar is cleared right after, because an open progress bar blocks
      // the editor.
      if (scr.terrainDone)
      {
       EditorUtility.DisplayProgressBar("Restore Terrain...", "...", 0);
       scr.UpdateTerrainHeightmaps(true);
       enableTerrainModification.boolValue = false;
       EditorUtility.ClearProgressBar();
      }

      // The -1 values make the intersection and connection selection count as new on the next
      // draw. updateSOList forces the New Road tab to reload its values from the road type in this
      // same pass, since that tab checks the flag.
      oldSelectedCrossingNode = -1;
      oldSelectedConnection = -1;
      updateSOList = true;

      // Leaving the intersections tab (4) restores the intersection editor state through
      // ERIntersectionEditor.Restore.
      if (tmpToolbarInt == 4)
      {
       ERIntersectionEditor.Restore(scr);
      }

      // On entering the side objects tab (5), pending network edits are applied and then read
      // back, so that tab starts from the stored state.
      if (m_toolbarInt.intValue == 5)
      {
       if (m_SerObj.targetObject != null) m_SerObj.ApplyModifiedProperties();
       if (m_SerObj.targetObject != null) m_SerObj.Update();
      }
     }
    }

    EditorGUILayout.Space();

    if (scr.menuTexs.Length < 7)
    {
     Debug.Log("EasyRoads3Dv3 Warning: no menu textures are assigned");
    }
    else
    {

     // -------------------------------
     //             Menu 0
     // -------------------------------

     if (m_toolbarInt.intValue == 0) // Scene Settings
     {
      EditorGUILayout.Space();

      PublicTitle(" Scene Control", "", scr.menuTexs[0]);

      GUILayout.Space(20);
      // Shown while a bridge and a secondary road are selected together (meshBridgeFlag). Each
      // button calls SetBridgeAlignment on selectedObjects. The int argument picks which object
      // follows the other, per the button labels: 0 moves the road to the bridge height, 1 moves
      // the bridge. The three bools select height, length and road alignment.
      if (meshBridgeFlag)
      {
       EditorGUILayout.HelpBox("\n  Align Bridge:  \n", MessageType.None, true);
       EditorGUILayout.Space();

       if (meshBridgeHeightFlag)
       {
        if (GUILayout.Button("Align Secondary Road Height to Bridge"))
        {
         ERModularToolkit.SetBridgeAlignment(scr, scr.selectedObjects, 0, true, false, false);
        }

        if (GUILayout.Button("Align Bridge height to Secondary road"))
        {
         ERModularToolkit.SetBridgeAlignment(scr, scr.selectedObjects, 1, true, false, false);
        }
       }

       if (meshBridgeLengthFlag)
       {
        if (GUILayout.Button("Match Bridge Length"))
        {
         ERModularToolkit.SetBridgeAlignment(scr, scr.selectedObjects, 1, false, true, false);
        }
       }

       if (meshBridgeAlignRoadFlag)
       {
        if (GUILayout.Button("Align Secondary Road With Bridge"))
        {
         ERModularToolkit.SetBridgeAlignment(scr, scr.selectedObjects, 1, false, false, true);
        }
       }

       // The two Apply All buttons appear only when all three alignment flags are set. They differ
       // only in the direction argument, 0 or 1.
       if (meshBridgeHeightFlag && meshBridgeLengthFlag && meshBridgeAlignRoadFlag)
       {
        EditorGUILayout.Space();
        if (GUILayout.Button("Apply All (Secondary Road Height to Bridge)"))
        {
         ERModularToolkit.SetBridgeAlignment(scr, scr.selectedObjects, 0, true, true, true);
        }   

        if (GUILayout.Button("Apply All (Bridge height to Secondary road)"))
        {
         ERModularToolkit.SetBridgeAlignment(scr, scr.selectedObjects, 1, true, true, true);
        }
       }
      }
      else
      {
       // Marker alignment for several selected roads. Before each of the three modes (0 XYZ, 1 XZ
       // with terrain snap, 2 even Y distribution) runs, undo is recorded for every marker of
       // every selected road. Afterwards a rebuild is flagged and the road and marker selection is
       // cleared.
       if (alignMarkersFlag)
       {
        EditorGUILayout.Space();
        EditorGUILayout.HelpBox("\n  Align Markers:  \n", MessageType.None, true);
        EditorGUILayout.Space();

        if (GUILayout.Button("Align XYZ"))
        {
         for (int i = 0; i < scr.selectedObjects.Count; i++)
         {
          for (int j = 0; j < scr.selectedObjects[i].roadScr.markersExt.Count; j++)
          {
           Undo.RecordObject(scr.selectedObjects[i].roadScr.markersExt[j] as UnityEngine.Object, "Road Change");
          }
         }

         // The first selected entry may carry a prefab, and its transform is recorded as well, so
         // the undo step also covers that object.
         if (scr.selectedObjects[0].prefab != null)
         {
          Undo.RecordObject(scr.selectedObjects[0].prefab.transform, "Road Change");
         }
         ERRoadShapeTools.AlignMarkers(scr.selectedObjects, 0);
         srMarkerChange.boolValue = true;

         scr.selectedRoad = null;
         scr.selectedExitRoad = scr.selectedMarker = -1;
         soSectionListIndex = -1;
        }

        if (GUILayout.Button("Align XZ - Snap to Terrain"))
        {
         for (int i = 0; i < scr.selectedObjects.Count; i++)
         {
          for (int j = 0; j < scr.selectedObjects[i].roadScr.markersExt.Count; j++)
          {
           Undo.RecordObject(scr.selectedObjects[i].roadScr.markersExt[j] as UnityEngine.Object, "Road Change");
          }
         }

         if (scr.selectedObjects[0].prefab != null)
         {
          Undo.RecordObject(scr.selectedObjects[0].prefab.transform, "Road Change");
         }
         // Mode 1 keeps the markers aligned in X and Z and snaps their height to the terrain, as
         // the button label states. The undo recording and selection reset are the same as for the
         // XYZ button.
         ERRoadShapeTools.AlignMarkers(scr.selectedObjects, 1);
         srMarkerChange.boolValue = true;

         scr.selectedRoad = null;
         scr.selectedExitRoad = scr.selectedMarker = -1;
         soSectionListIndex = -1;
        }

        if (GUILayout.Button("Distribute Y Evenly"))
        { 
         for (int i = 0; i < scr.selectedObjects.Count; i++)
         {
          for (int j = 0; j < scr.selectedObjects[i].roadScr.markersExt.Count; j++)
          {
           Undo.RecordObject(scr.selectedObjects[i].roadScr.markersExt[j] as UnityEngine.Object, "Road Change");
          }
         }

         if (scr.selectedObjects[0].prefab != null)
         {
          Undo.RecordObject(scr.selectedObjects[0].prefab.transform, "Road Change");
         }
         // Mode 2 spreads the Y values of the selected markers evenly. As with the other two
         // modes, the road selection is dropped so the next pass draws without a selected road.
         ERRoadShapeTools.AlignMarkers(scr.selectedObjects, 2);
         srMarkerChange.boolValue = true;

         scr.selectedRoad = null;
         scr.selectedExitRoad = scr.selectedMarker = -1;
         soSectionListIndex = -1;
        }
       }
      }


      // -------------------------------
      //       Road Properties
      // -------------------------------

      if (scr.selectedRoad != null)
      {
       // The road keeps one side object data entry per entry in the network's sideObjectList. When
       // the counts differ, the road's side object data is reset so later per-index lookups line
       // up again.
       if (scr.selectedRoad.soDataExt.Count != scr.sideObjectList.Count)
       {
        ERModularToolkit.ResetSideObjectsOnRoad(scr, scr.selectedRoad);
       }

       // draw the toolbar
       EditorGUILayout.Space();
       // An empty help box is drawn and GUILayout.Space(-32) pulls the following row up inside it.
       // This gives the road name and lock button a framed header row; the same pattern is used
       // for the other section headers.
       EditorGUILayout.HelpBox("\n  \n", MessageType.None, true);
       GUILayout.Space(-32);
       EditorGUILayout.BeginHorizontal();
       GUILayout.Space(15);
       if (!scr.selectedRoad.isSideObject)
        GUILayout.Label(scr.selRoadTexture);
       else
        GUILayout.Label(scr.menuTexs[5]);
       GUILayout.Label(scr.selectedRoad.name);
       GUILayout.FlexibleSpace();

       // The lock button style is created once and cached. It copies the label style and shifts
       // the content down 3 pixels so the icon lines up with the road name.
       if (lockedstyle == null)
       {
        lockedstyle = new GUIStyle(GUI.skin.label);
        lockedstyle.contentOffset = new Vector2(0, 3);
       }
       // r_locked is bound by SetSerializedRoad together with the other road properties. If it is
       // missing the binding is redone before the value is read.
       if (r_locked == null)
        SetSerializedRoad(scr.selectedRoad, scr.selectedMarker);

       // Clicking the lock icon toggles the serialized locked flag and recomputes roadScripts
       // through GetActiveRoads. With hideLockedObjects on, locking also sets enableRoadRemoval,
       // so the end block drops the now hidden road from the selection.
       if (r_locked.boolValue)
       {
        if (GUILayout.Button(scr.lockedTexture, lockedstyle, GUILayout.Width(19), GUILayout.Height(19)))
        {
         r_locked.boolValue = false;
         roadScripts = ERModularToolkit.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), scr.hideLockedObjects,
           scr.selectedRoad, false);
        }
       }
       else
       {
        if (GUILayout.Button(scr.unLockedTexture, lockedstyle, GUILayout.Width(19), GUILayout.Height(19)))
        {
         r_locked.boolValue = true;
         if (scr.hideLockedObjects)
         {
          enableRoadRemoval = true;
         }
         roadScripts = ERModularToolkit.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), scr.hideLockedObjects,
           scr.selectedRoad, true);
        }
       }

       // The small question mark button opens the documentation page for this section in the
       // browser.
       if (GUILayout.Button("?", GUILayout.Width(20)))
       {
        Application.OpenURL("http://www.roads-docs.example/v3/html/scene.html#roadProperties");
       }
       GUILayout.Space(10);
       EditorGUILayout.EndHorizontal();

       GUILayout.Space(10);
       // Regular roads show their length together with vertex and triangle counts; side objects
       // show only their length.
       if (!scr.selectedRoad.isSideObject)
       {
        EditorGUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label("Total Length: " + scr.selectedRoad.totalDistanceString +
                ", " + scr.selectedRoad.vertsStats + " verts, " + scr.selectedRoad.trisStats + " tris    ");
        EditorGUILayout.EndHorizontal();
       }
       else
       {
        EditorGUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label("Total Length: " + scr.selectedRoad.totalDistanceString);
        EditorGUILayout.EndHorizontal();
       }

       EditorGUILayout.Space();
       // -------------------------------
       //       Minimum Markers
       // -------------------------------

       if (scr.selectedRoad.markersExt.Count == 0)
       {
        EditorGUILayout.HelpBox("\n  New Road: Use Shift + click to add markers\n", MessageType.None, true);
       }
       else
       {

        // While the road is locked every control below is drawn disabled. Many later lines
        // re-enable the GUI only under !r_locked, which keeps this rule in place.
        if (r_locked.boolValue) GUI.enabled = false;
        // ******************************************
        // Exits
        // ******************************************
        bool showExit;

        // The motorway exit section appears when an exit road index is selected.
        if (scr.selectedExitRoad >= 0)
        {
         showExit = true;
         PublicProperties(showExit, " Motorway Exit", "http://www.help-host.example/EasyRoads3D/v3/html/scene.html#roadProperties");

         GUILayout.Space(20);
         ERSceneGUI.ExitRoads(0, true);
         GUILayout.Space(30);
        }

        // ******************************************
        // Road Settings
        // ******************************************

        bool tmpRoadSettings = srRoadSettings.boolValue;
        srRoadSettings.boolValue = PublicProperties(srRoadSettings.boolValue,
          " Road Settings", "http://www.help-host.example/EasyRoads3D/v3/html/scene.html#roadProperties");

        if (tmpRoadSettings != srRoadSettings.boolValue)
        {
         if (e.shift) { srMarkerSOSettings.boolValue = srMarkerOptions.boolValue =
                 srMarkerSettings.boolValue = srMarkerNodeSettings.boolValue =
                 srMarkerTerrainSplatmap.boolValue = srMarkerPainter.boolValue = false; }
        }

        if (srRoadSettings.boolValue)
        {
         GUILayout.Space(20);

         // The road name is kept in a serialized property. The GameObject name is changed right
         // away when the text differs from the name read before the field was drawn.
         string tempName = scr.selectedRoad.roadName;
         srRoadName.stringValue = EditorGUILayout.TextField(new GUIContent(" Road Name: ", " The name of the road "), srRoadName.stringValue);
         if (tempName != srRoadName.stringValue)
         {
          scr.selectedRoad.gameObject.name = srRoadName.stringValue;
         }

         bool tmpGUIState = GUI.enabled;
         // The road type popup can be used only while the road is unlocked and
         // scr.roadTypeUpdateFlag is set. The previous GUI state is restored after the type
         // handling.
         if (!r_locked.boolValue) GUI.enabled = scr.roadTypeUpdateFlag; else GUI.enabled = false;

         int tmpRoadType = srRoadType.intValue;
         // Popup index 0 means no road type. An index n > 0 is mapped to
         // scr.roadTypes[scr.inspRoadTypeInts[n - 1]], so the inspector list may order or filter
         // types differently from roadTypes.
         srRoadType.intValue = EditorGUILayout.Popup(" Road Type", srRoadType.intValue, ERRoadTypeTools.RoadNames(scr.inspRoadTypes));

         if (tmpRoadType != srRoadType.intValue)
         {
          // A road attached to a crossing at either end must keep a road type. Choosing index 0 is
          // reverted and ExitGUI aborts the pass before any undo is recorded or data changed.
          if (srRoadType.intValue == 0)
          {
           if ((scr.selectedRoad.startPrefabScript != null) || (scr.selectedRoad.endPrefabScript != null))
           {
            srRoadType.intValue = tmpRoadType;
            Debug.LogWarning("EasyRoads3Dv3: A road type must be selected when the road is connected to a crossing");
            GUIUtility.ExitGUI();
           }
          }

          // Undo is recorded for the road, the whole network hierarchy and each marker before the
          // type change mutates them, so one undo step reverts the full type switch.
          Undo.RecordObject(scr.selectedRoad, "Road Type Change");
          Undo.RegisterFullObjectHierarchyUndo(scr.gameObject, "Road Type Change");
          foreach (ERMarkerExt m in scr.selectedRoad.markersExt)
          {
           Undo.RecordObject(m, "Road Type Change");
          }

          // HasActiveSideObjects sorts the road's active side objects into two groups: those that
          // belong to the old road type, and the others. With no old type, null is passed as the
          // type list.
          bool hasRoadTypeSideObjects = false;
          bool hasCustomSideObjects = false;
          bool hasType = true;
          // If the old type index is larger than the road type count, an error is logged and the
          // road is treated as having no old type for the side object check below.
          if ((tmpRoadType > 0) && (scr.roadTypes.Count < tmpRoadType))
          {
           Debug.LogError("EasyRoads3Dv3 Error: road type index out of range: index: " +
             tmpRoadType + " road types " + scr.roadTypes.Count);
           hasType = false;
          }

          if ((tmpRoadType > 0) && (hasType))
          {
           ERRoadTypeTools.HasActiveSideObjects(scr.roadTypes[scr.inspRoadTypeInts[tmpRoadType - 1]].soDataExt,
             scr.selectedRoad.soDataExt, ref hasRoadTypeSideObjects, ref hasCustomSideObjects);
          }
          else
          {
           ERRoadTypeTools.HasActiveSideObjects(null,scr.selectedRoad.soDataExt,
             ref hasRoadTypeSideObjects, ref hasCustomSideObjects);
          }


          // Both groups active: DisplayDialogComplex returns 0, 1 or 2 for the three buttons in
          // order. Option 0 deactivates the road's side objects whose id matches an active side
          // object of the old type. Option 1 deactivates every active one, and Close (2) leaves
          // them as they are.
          if (hasRoadTypeSideObjects && hasCustomSideObjects)
          {
           int option = EditorUtility.DisplayDialogComplex("Active Side Objects",
             "The selected road has both current road type related side objects and other side objects active." +
             "\n\nPlease select which side objects to remove or press Close?",
             "Remove Road Type Side Objects", "Remove All", "Close");

           if (option == 0)
           {
            List<ERSORoadExt> newSOD = scr.roadTypes[scr.inspRoadTypeInts[tmpRoadType - 1]].soDataExt;
            List<ERSORoadExt> oldSOD = scr.selectedRoad.soDataExt;

            foreach (ERSORoadExt soeNew in newSOD)
            {
             if (soeNew.active)
             {
              foreach (ERSORoadExt soeOld in oldSOD)
              {
               if (soeNew.id == soeOld.id)
               {
                if (soeOld.active)
                {
                 Undo.RecordObject(soeOld, "Road Type Change");
                 soeOld.active = false;
                }
               }
              }
             }
            }
           }
           else if (option == 1)
           {
            List<ERSORoadExt> newSOD = scr.selectedRoad.soDataExt;

            foreach (ERSORoadExt soeNew in newSOD)
            {
             if (soeNew.active)
             {
              Undo.RecordObject(soeNew, "Road Type Change");
              soeNew.active = false;
             }
            }
           }
          }
          else if (hasRoadTypeSideObjects)
          {
           if (EditorUtility.DisplayDialog("Active Side Objects",
             "The selected road has side objects active related to the current road type."  +
             "\n\nShould these side objects be removed?", "Yes", "No"))
           {
            List<ERSORoadExt> newSOD = scr.roadTypes[scr.inspRoadTypeInts[tmpRoadType - 1]].soDataExt;
            List<ERSORoadExt> oldSOD = scr.selectedRoad.soDataExt;

            foreach (ERSORoadExt soeNew in newSOD)
            {
             if (soeNew.active)
             {
              foreach (ERSORoadExt soeOld in oldSOD)
              {
               if (soeNew.id == soeOld.id)
               {
                if (soeOld.active)
                {
                 Undo.RecordObject(soeOld, "Road Type Change");
                 soeOld.active = false;
                }
               }
              }
             }
            }
           }
          }
          else if (hasCustomSideObjects)
          {
           if (EditorUtility.DisplayDialog("Active Side Objects",
             "The selected road has side objects active." +
             "\n\nShould these side objects be removed?", "Yes", "No"))
           {
            List<ERSORoadExt> oldSOD = scr.selectedRoad.soDataExt;

            foreach (ERSORoadExt soeOld in oldSOD)
            {
             if (soeOld.active)
             {
              Undo.RecordObject(soeOld, "Road Type Change");
              soeOld.active = false;
             }
            }
           }
          }

          // For a new type, its own side object list is passed as the second argument with a null
          // type list, so every active entry counts as "custom". If any are active the user may
          // add them. AssignSideObjects takes a 1-based type number, hence the + 1 on the
          // roadTypes index.
          if (srRoadType.intValue > 0)
          {
           hasRoadTypeSideObjects = hasCustomSideObjects = false;
           ERRoadTypeTools.HasActiveSideObjects(null, scr.roadTypes[scr.inspRoadTypeInts[srRoadType.intValue - 1]].soDataExt,
             ref hasRoadTypeSideObjects, ref hasCustomSideObjects);
           if (hasCustomSideObjects)
           {
            if (EditorUtility.DisplayDialog("Active Side Objects",
              "The new road type has active side objects." +
              "\n\nAdd these side objects to the road?", "Yes", "No"))
            {
             ERRoadTypeTools.AssignSideObjects(scr, scr.inspRoadTypeInts[srRoadType.intValue - 1] + 1, scr.selectedRoad);
            }
           }
          }

          // Marker node selections are cleared because the new type can replace the shape nodes
          // they point to.
          scr.selectedMarkerSONode = scr.selectedMarkerNode = -1;
          updateCriticalHeightsFlag = true;

          // UpdateRoadType receives the chosen type as a 1-based roadTypes index. For the no-type
          // entry the first value of inspRoadTypeInts is passed as it is.
          if (srRoadType.intValue > 0)
          {
           ERRoadShapeTools.UpdateRoadType(scr, scr.inspRoadTypeInts[srRoadType.intValue - 1] + 1);
          }
          else
          {
           ERRoadShapeTools.UpdateRoadType(scr, scr.inspRoadTypeInts[0]);
          }

          // A flex connector stores per-connection sibling data that includes the road type. After
          // the change, the sibling entry at the road's start connection segment is pointed at the
          // type found by the road's roadType id, and its roadTypeID is copied from that type.
          if (scr.selectedRoad.startPrefabScript != null)
          {
           if (scr.selectedRoad.startPrefabScript.isFlexConnector)
           {
            scr.UpdateQueue();
            Undo.RecordObject(scr.selectedRoad.startPrefabScript, "Road Type Change");
            scr.selectedRoad.startPrefabScript.siblings[scr.selectedRoad.startConnectionSegment].roadType =
              ERRoadTypeTools.GetRoadTypeElByID(scr.roadTypes, scr.selectedRoad.roadType);
            scr.selectedRoad.startPrefabScript.siblings[scr.selectedRoad.startConnectionSegment].roadTypeID =
              scr.selectedRoad.startPrefabScript.siblings[scr.selectedRoad.startConnectionSegment].roadType.id;
           }
          }
          // The same update is applied to the flex connector at the road's end, using the end
          // connection segment.
          if (scr.selectedRoad.endPrefabScript != null)
          {
           if (scr.selectedRoad.endPrefabScript.isFlexConnector)
           {
            scr.UpdateQueue();
            Undo.RecordObject(scr.selectedRoad.endPrefabScript, "Road Type Change");
            scr.selectedRoad.endPrefabScript.siblings[scr.selectedRoad.endConnectionSegment].roadType =
              ERRoadTypeTools.GetRoadTypeElByID(scr.roadTypes, scr.selectedRoad.roadType);
            scr.selectedRoad.endPrefabScript.siblings[scr.selectedRoad.endConnectionSegment].roadTypeID =
              scr.selectedRoad.endPrefabScript.siblings[scr.selectedRoad.endConnectionSegment].roadType.id;
           }
          }
          srMarkerChange.boolValue = true;
         }
         GUI.enabled = tmpGUIState;

         // disable the width property when the road is connected to a crossing.
         if ((scr.selectedRoad.startPrefabScript != null && !scr.selectedRoad.startPrefabScript.isIConnector) ||
           (scr.selectedRoad.endPrefabScript != null) && !scr.selectedRoad.endPrefabScript.isIConnector) GUI.enabled = false;

         float tempWidth = srRoadWidth.floatValue;
         if (!scr.selectedRoad.isSideObject)
         {
          // Custom roads and roads with a road type also get a read-only width. The tooltip then
          // points to the road type settings instead. Editing is re-enabled after the field only
          // for unlocked roads.
          if (scr.selectedRoad.isCustomRoad || scr.selectedRoad.roadType != 0) GUI.enabled = false;
          string widthTooltip = "It is recommended to work with road types and edit the road width in the road type settings";
          if (scr.selectedRoad.roadType != 0)
           widthTooltip = "This road is based on a road type. The road type width can be edited in General Settings > Road Types";
          srRoadWidth.floatValue = EditorGUILayout.FloatField(new GUIContent(" Road Width:", widthTooltip), srRoadWidth.floatValue);
          if (!r_locked.boolValue) GUI.enabled = true;
         }
         if (tempWidth != srRoadWidth.floatValue || srRoadWidth.floatValue == 0)
         {
          if (srRoadWidth.floatValue <= 0) srRoadWidth.floatValue = 5;
          if ((scr.selectedRoad.startPrefabScript == null || !scr.selectedRoad.startPrefabScript.isIConnector) &&
            (scr.selectedRoad.endPrefabScript == null || !scr.selectedRoad.endPrefabScript.isIConnector))
          {
           srMarkerChange.boolValue = true;
           updateRoadTypesFlag = true;
          }
         }

         // disable the subsegments propery when IConnectors are added.
         int tmpSubSegment = srSubSegments.intValue;
         // The sub segments field is drawn with the GUI disabled, and GUI.enabled is set back to
         // true after it.
         if (!scr.selectedRoad.isSideObject)
         {
          if (!scr.selectedRoad.isCustomRoad && ((scr.selectedRoad.startPrefabScript != null &&
            !scr.selectedRoad.startPrefabScript.isIConnector) ||
            (scr.selectedRoad.endPrefabScript != null) &&
            !scr.selectedRoad.endPrefabScript.isIConnector)) GUI.enabled = false;
          GUI.enabled = false;
          srSubSegments.intValue = EditorGUILayout.IntField(new GUIContent(" Sub Segments:",
            "Sub divide the road for smoother surfaces for roads with tilting"), srSubSegments.intValue);
          GUI.enabled = true;
         }

         if (tmpSubSegment != srSubSegments.intValue)
         {
          if (srSubSegments.intValue < 1) { srSubSegments.intValue = tmpSubSegment; }
          else
          {
           if ((scr.selectedRoad.startPrefabScript == null || !scr.selectedRoad.startPrefabScript.isIConnector) &&
             (scr.selectedRoad.endPrefabScript == null || !scr.selectedRoad.endPrefabScript.isIConnector))
           {
            srMarkerChange.boolValue = true;
            updateRoadTypesFlag = true;
           }
          }
         }

         if (!r_locked.boolValue) GUI.enabled = true;
         else GUI.enabled = false;

         // Resolution is the vertex spacing in meters and is kept at 1 or more. With Follow
         // Terrain Contours on it is capped at 5, so 8 becomes 5 and 0.5 becomes 1.
         float tmpResolution = srResolution.floatValue;
         srResolution.floatValue = EditorGUILayout.FloatField(new GUIContent(" Resolution:",
           "The distance between vertices in meters"), srResolution.floatValue);
         if (srResolution.floatValue < 1) { srResolution.floatValue = 1; }
         if (tmpResolution != srResolution.floatValue || srResolution.floatValue == 0)
         {
          if (srResolution.floatValue <= 0) srResolution.floatValue = 2;
          if ((srFollowTerrainContours.boolValue == true) && (srResolution.floatValue > 5))
           srResolution.floatValue = 5;
          srMarkerChange.boolValue = true;
         }

         // Road Bending
         GUI.enabled = false;

         // tmpResolution is reused to hold the previous angle threshold. A negative value entered
         // here is replaced by 5.
         tmpResolution = srBendingThreshold.floatValue;
         srBendingThreshold.floatValue = EditorGUILayout.FloatField(new GUIContent(" Angle Threshold",
           "Optimizes the road geometry by angle, this requires higher resolution values"), srBendingThreshold.floatValue);

         if (tmpResolution != srBendingThreshold.floatValue)
         {
          if (srBendingThreshold.floatValue < 0) srBendingThreshold.floatValue = 5;
          else if (srBendingThreshold.floatValue < -1) srBendingThreshold.floatValue = 1;

          srMarkerChange.boolValue = true;
         }

         GUI.enabled = false;

         // Road Noise
         srRoadSmoothness.boolValue = EditorGUILayout.Foldout(srRoadSmoothness.boolValue,
           new GUIContent(" Road Smoothness", "Controls for adding noise to the road shape"), true);


         // Each of the four min/max pairs below follows the same rule. A changed road value is
         // copied only into markers whose values still equal the old road values, so markers with
         // their own smoothness settings keep them.
         if (srRoadSmoothness.boolValue)
         {
          float tmpMin, tmpMax;
          tmpMin = srRandomMinYPosition.floatValue;
          tmpMax = srRandomMaxYPosition.floatValue;
          ERModularToolkit.ERMinMaxSlider(new GUIContent("     Bumpiness Y Offset",
            "The Min Max height offsets for random bumps"),
            currentViewWidth, ref tmpMin, ref tmpMax, -1, 1);

          if ((tmpMin != srRandomMinYPosition.floatValue) ||
            (srRandomMaxYPosition.floatValue != tmpMax))
          {
           foreach (ERMarkerExt ccm in scr.selectedRoad.markersExt)
           {
            if ((ccm.randomMinYPosition == srRandomMinYPosition.floatValue) &&
              (ccm.randomMaxYPosition == srRandomMaxYPosition.floatValue))
            {
             Undo.RecordObject(ccm, "Road Smoothness");
             ccm.randomMinYPosition = tmpMin;
             ccm.randomMaxYPosition = tmpMax;
            }
           }
           srRandomMinYPosition.floatValue = tmpMin;
           srRandomMaxYPosition.floatValue = tmpMax;
           // Rebuilds are deferred while the slider moves. Each change restarts the timer, and
           // srMarkerChange is set on a later pass once more than 0.1 s has passed without a
           // change. For example, changes at 10.00 s and a quiet pass at 10.05 s wait, and a pass
           // at 10.12 s triggers the rebuild.
           ccOtherChange = true;
           ccOtherChangeTimer = (float)EditorApplication.timeSinceStartup;
          }
          else
          {
           // The timer and ccOtherChange are shared by all four pairs. Whichever pair is drawn
           // first on a quiet pass after the delay sets srMarkerChange and clears the pending
           // state for all of them.
           if (ccOtherChange)
           {
            if ((float)EditorApplication.timeSinceStartup - ccOtherChangeTimer > 0.1f)
            {
             ccOtherChange = false;
             srMarkerChange.boolValue = true;
            }
           }
          }

          tmpMin = srMinRandomYPositionDistance.floatValue;
          tmpMax = srMaxRandomYPositionDistance.floatValue;
          // Bumpiness distance ranges from 1 to 100. It uses the same rule as the Y offset:
          // propagate to uncustomized markers, then defer the rebuild.
          ERModularToolkit.ERMinMaxSlider(new GUIContent("     Bumpiness Distance",
            "The Min Max distance over which each bump will take place"),
            currentViewWidth, ref tmpMin, ref tmpMax, 1, 100);

          if ((tmpMin != srMinRandomYPositionDistance.floatValue) ||
            (srMaxRandomYPositionDistance.floatValue != tmpMax))
          {
           foreach (ERMarkerExt ccm in scr.selectedRoad.markersExt)
           {
            if ((ccm.minRandomYPositionDistance == srMinRandomYPositionDistance.floatValue) &&
              (ccm.maxRandomYPositionDistance == srMaxRandomYPositionDistance.floatValue))
            {
             Undo.RecordObject(ccm, "Road Smoothness");
             ccm.minRandomYPositionDistance = tmpMin;
             ccm.maxRandomYPositionDistance = tmpMax;
            }
           }
           srMinRandomYPositionDistance.floatValue = tmpMin;
           srMaxRandomYPositionDistance.floatValue = tmpMax;
           ccOtherChange = true;
           ccOtherChangeTimer = (float)EditorApplication.timeSinceStartup;
          }
          else
          {
           if (ccOtherChange)
           {
            if ((float)EditorApplication.timeSinceStartup - ccOtherChangeTimer > 0.1f)
            {
             ccOtherChange = false;
             srMarkerChange.boolValue = true;
            }
           }
          }

          tmpMin = srRandomMinRotation.floatValue;
          tmpMax = srRandomMaxRotation.floatValue;
          // Random tilting angles range from -10 to 10 degrees.
          ERModularToolkit.ERMinMaxSlider(new GUIContent("     Random Tilting Angle",
            "The Min Max random road tilting angles"), currentViewWidth, ref tmpMin, ref tmpMax, -10, 10);

          if ((tmpMin != srRandomMinRotation.floatValue) ||
            (srRandomMaxRotation.floatValue != tmpMax))
          {
           foreach (ERMarkerExt ccm in scr.selectedRoad.markersExt)
           {
            if ((ccm.randomMinRotation == srRandomMinRotation.floatValue) &&
              (ccm.randomMaxRotation == srRandomMaxRotation.floatValue))
            {
             Undo.RecordObject(ccm, "Road Smoothness");
             ccm.randomMinRotation = tmpMin;
             ccm.randomMaxRotation = tmpMax;
            }
           }
           srRandomMinRotation.floatValue = tmpMin;
           srRandomMaxRotation.floatValue = tmpMax;
           ccOtherChange = true;
           ccOtherChangeTimer = (float)EditorApplication.timeSinceStartup;
          }
          else
          {
           if (ccOtherChange)
           {
            if ((float)EditorApplication.timeSinceStartup - ccOtherChangeTimer > 0.1f)
            {
             ccOtherChange = false;
             srMarkerChange.boolValue = true;
            }
           }
          }

          tmpMin = srMinRandomRotationDistance.floatValue;
          tmpMax = srMaxRandomRotationDistance.floatValue;
          // Tilting distance ranges from 0 to 100.
          ERModularToolkit.ERMinMaxSlider(new GUIContent("     Tilting Distance",
            "The Min Max distance over which each tilting change will take place"), currentViewWidth,
            ref tmpMin, ref tmpMax, 0, 100);

          if ((tmpMin != srMinRandomRotationDistance.floatValue) ||
            (srMaxRandomRotationDistance.floatValue != tmpMax))
          {
           foreach (ERMarkerExt ccm in scr.selectedRoad.markersExt)
           {
            if ((ccm.minRandomRotationDistance == srMinRandomRotationDistance.floatValue) &&
              (ccm.maxRandomRotationDistance == srMaxRandomRotationDistance.floatValue))
            {
             Undo.RecordObject(ccm, "Road Smoothness");
             ccm.minRandomRotationDistance = tmpMin;
             ccm.maxRandomRotationDistance = tmpMax;
            }
           }
           srMinRandomRotationDistance.floatValue = tmpMin;
           srMaxRandomRotationDistance.floatValue = tmpMax;
           ccOtherChange = true;
           ccOtherChangeTimer = (float)EditorApplication.timeSinceStartup;
          }
          else
          {
           if (ccOtherChange)
           {
            if ((float)EditorApplication.timeSinceStartup - ccOtherChangeTimer > 0.1f)
            {
             ccOtherChange = false;
             srMarkerChange.boolValue = true;
            }
           }
          }

          EditorGUILayout.BeginHorizontal();
          GUILayout.FlexibleSpace();
          // Unlike the sliders, Reset All Markers overwrites the smoothness values of every marker
          // with the road values, including markers with customized settings.
          if (GUILayout.Button(new GUIContent("Reset All Markers",
            "Reset the smoothness for all markers, also for markers with customized smoothness settings"),
            GUILayout.Width(200)))
          {
           foreach (ERMarkerExt ccm in scr.selectedRoad.markersExt)
           {
            Undo.RecordObject(ccm as ERMarkerExt, "Road Smoothness");
            ccm.randomMinYPosition = srRandomMinYPosition.floatValue;
            ccm.randomMaxYPosition = srRandomMaxYPosition.floatValue;
            ccm.minRandomYPositionDistance = srMinRandomYPositionDistance.floatValue;
            ccm.maxRandomYPositionDistance = srMaxRandomYPositionDistance.floatValue;
            ccm.randomMinRotation = srRandomMinRotation.floatValue;
            ccm.randomMaxRotation = srRandomMaxRotation.floatValue;
            ccm.minRandomRotationDistance = srMinRandomRotationDistance.floatValue;
            ccm.maxRandomRotationDistance = srMaxRandomRotationDistance.floatValue;
            srMarkerChange.boolValue = true;
           }
          }
          EditorGUILayout.EndHorizontal();
         }

         // Follow Contours
         bool tmpFollowContours = srFollowTerrainContours.boolValue;
         // Only regular roads show the contour toggle. Side objects keep their stored value.
         if (!scr.selectedRoad.isSideObject) srFollowTerrainContours.boolValue = EditorGUILayout.Toggle(
           new GUIContent(" Follow Terrain Contours: ", "Auto adjust the road shape to the terrain height"), srFollowTerrainContours.boolValue);

         // Switching contours on caps the resolution at 5. Undo is recorded for the road and its
         // markers as one step, and every marker gets the new flag. When switched on, each marker
         // position is passed by ref to GetTerrainSampleHeight and the result is written back.
         if (tmpFollowContours != srFollowTerrainContours.boolValue)
         {
          if ((srFollowTerrainContours.boolValue == true) && (srResolution.floatValue > 5))
           srResolution.floatValue = 5;

          List<UnityEngine.Object> objects = new List<UnityEngine.Object>();
          objects.Add(scr.selectedRoad);
          for (int i = 0; i < scr.selectedRoad.markersExt.Count; i++)
           {
            objects.Add(scr.selectedRoad.markersExt[i]);
           }
          Undo.RecordObjects(objects.ToArray(), "Follow Terrain Contours");

          for (int i = 0; i < scr.selectedRoad.markersExt.Count; i++)
          {
           scr.selectedRoad.markersExt[i].followTerrainContours = srFollowTerrainContours.boolValue;
           if (srFollowTerrainContours.boolValue)
           {
            Vector3 tmpPos = scr.selectedRoad.markersExt[i].position;
            scr.GetTerrainSampleHeight(ref tmpPos);
            scr.selectedRoad.markersExt[i].position = tmpPos;
           }
          }
          srMarkerChange.boolValue = true;
         }

         // The contour threshold is editable only with contours on. DelayedFloatField reports a
         // new value only when the field is confirmed or loses focus, so typing does not trigger
         // rebuilds. Values below 1 become 1.
         if (!srFollowTerrainContours.boolValue) GUI.enabled = false;
         tmpResolution = srContourThreshold.floatValue;
         if (!scr.selectedRoad.isSideObject) srContourThreshold.floatValue = EditorGUILayout.DelayedFloatField(
           new GUIContent(" Contour Threshold: ", "Use lower values for roads that should match the terrain accurately, use higher values for roads like motorways"), srContourThreshold.floatValue);
         if (tmpResolution != srContourThreshold.floatValue)
         {
          if (srContourThreshold.floatValue < 1) srContourThreshold.floatValue = 1;
          srMarkerChange.boolValue = true;
         }
         if (!r_locked.boolValue) GUI.enabled = true;


         GUILayout.Space(10);

         // Road Material
         int tempMat = srRoadMaterialInt.intValue;
         Material tempMat2 = srRoadMaterial.objectReferenceValue as Material;
         if (!scr.selectedRoad.isSideObject)
         {
          srRoadMaterialInt.intValue = EditorGUILayout.Popup(" Road Material",
            srRoadMaterialInt.intValue, scr.roadMaterials);
         }

         if (tempMat != srRoadMaterialInt.intValue)
         {
          srRoadMaterial.objectReferenceValue = Resources.Load("Materials/roads/" +
            scr.roadMaterials[srRoadMaterialInt.intValue]) as Material;
          tmpMaterials = scr.selectedRoad.gameObject.GetComponent<MeshRenderer>().sharedMaterials;

          // A null array from the renderer is replaced by a one-element array, so slot 0 can be
          // written.
          if (tmpMaterials == null)
           tmpMaterials = new Material[1];
          tmpMaterials[0] = srRoadMaterial.objectReferenceValue as Material;
          Undo.RecordObject(scr.selectedRoad, "Assign Road Material");
          scr.selectedRoad.gameObject.GetComponent<MeshRenderer>().sharedMaterials = tmpMaterials;
          roadMaterialsChanged = true;
         }

         if (!scr.selectedRoad.isSideObject)
         {
          srRoadMaterial.objectReferenceValue = EditorGUILayout.ObjectField(" ",
            srRoadMaterial.objectReferenceValue, typeof(Material), false) as Material;
         }

         // tempMat2 was read before the popup, so a popup change also trips this check in the same
         // pass. Both paths store the material in slot 0 of roadMaterials and of the renderer, and
         // set roadMaterialsChanged for the end block.
         if (tempMat2 != (srRoadMaterial.objectReferenceValue as Material))
         {
          tmpMaterials = scr.selectedRoad.gameObject.GetComponent<MeshRenderer>().sharedMaterials;

          if (tmpMaterials == null) tmpMaterials = new Material[1];
          tmpMaterials[0] = srRoadMaterial.objectReferenceValue as Material;
          Undo.RecordObject(scr.selectedRoad, "Assign Road Material");
          scr.selectedRoad.roadMaterials[0] = srRoadMaterial.objectReferenceValue as Material;
          scr.selectedRoad.gameObject.GetComponent<MeshRenderer>().sharedMaterials = tmpMaterials;
          roadMaterialsChanged = true;
         }

         //UV Controls
         tempWidth = srUVTiling.floatValue;
         if (!scr.selectedRoad.isSideObject)
         {
          EditorGUILayout.BeginHorizontal();
          // UV tiling ranges from 0.1 to 10. For roads with a road type, the Update Road Type
          // button writes the tiling into that type. It is enabled only after a tiling change has
          // set resetUVTilingFlag, which is cleared once the value has been pushed.
          srUVTiling.floatValue = EditorGUILayout.Slider(new GUIContent(" UV Tiling: ",
            "It is recommended to work with road types and change the uv tiling for the road type in the road type settings"), srUVTiling.floatValue, 0.1f, 10);
          if (scr.selectedRoad.roadType != 0)
          {
           if (!resetUVTilingFlag) GUI.enabled = false;
           if (GUILayout.Button("Update Road Type"))
           {
            ERRoadTypeTools.UpdateUVTiling(scr.roadTypes, scr.selectedRoad.roadType, srUVTiling.floatValue);
            resetUVTilingFlag = false;
           }
          }
          EditorGUILayout.EndHorizontal();
          if (!r_locked.boolValue) GUI.enabled = true;

          int tmpUVType = srUVType.intValue;
          // The Additional UV Data popup writes the road's uv4 type. Option 1 adds a Tile Distance
          // field, and any change to either value flags a rebuild.
          srUVType.intValue = EditorGUILayout.Popup(" Additional UV Data", srUVType.intValue, uv4Strings);
          if (tmpUVType != srUVType.intValue) srMarkerChange.boolValue = true;

          if (srUVType.intValue == 1)
          {
           float tmpDetailDistance = srDetailDistance.floatValue;
           srDetailDistance.floatValue = EditorGUILayout.FloatField(new GUIContent("   Tile Distance: ",
             "The road distance per tile, this will be averaged so the UVS will always clamp to round values at the start and end"), srDetailDistance.floatValue);
           if (tmpDetailDistance != srDetailDistance.floatValue) srMarkerChange.boolValue = true;
          }
         }
         if (!r_locked.boolValue) GUI.enabled = true;

         // resetUVTilingFlag is set after the Update Road Type button has been drawn, so the
         // button becomes clickable on the next pass.
         if (tempWidth != srUVTiling.floatValue) { srMarkerChange.boolValue = true; resetUVTilingFlag = true; }

         if (!scr.selectedRoad.isSideObject)
         {
          EditorGUILayout.BeginHorizontal();
          if (GUILayout.Button(new GUIContent("Flip Road Texture / UVs",
            "Flips the texture from left to right")))
          {
           // The flip works on the material slot that holds the road material; slot 0 is used if
           // it is not found. With several materials, only shape UVs whose material index matches
           // that slot are mirrored as u → 1 - u, so 0.25 becomes 0.75. With one material, FlipUVs
           // mirrors both UV lists as a whole.
           tmpMaterials = scr.selectedRoad.gameObject.GetComponent<MeshRenderer>().sharedMaterials;
           int tmpM = 0;
           for (int i = 0; i < tmpMaterials.Length; i++)
           {
            if (tmpMaterials[i] == scr.selectedRoad.roadMaterial)
            {
             tmpM = i;
             break;
            }
           }
           Undo.RecordObject(scr.selectedRoad, "Flip Road Texture");
           if (tmpMaterials.Length > 1)
           {
            for (int j = 0; j < scr.selectedRoad.roadShapeUVs.Count; j++)
            {
             if ((scr.selectedRoad.roadShapeMaterialInts[j]) == tmpM)
             {
              scr.selectedRoad.roadShapeUVs[j] = 1 - scr.selectedRoad.roadShapeUVs[j];
              scr.selectedRoad.roadShapeUVs2[j] = 1 - scr.selectedRoad.roadShapeUVs2[j];
             }
            }
           }
           else
           {
            ERRoadEditTools.FlipUVs(ref scr.selectedRoad.roadShapeUVs, ref scr.selectedRoad.roadShapeUVs2);
           }
           srMarkerChange.boolValue = true;
          }

          if (GUILayout.Button(new GUIContent("Flip Normals",
            "This will reverse the normal direction which is useful for custom shapes like tunnels or pipelines")))
          {
           // Flip Normals toggles the serialized flag and flags a rebuild, so the normal direction
           // changes when the mesh is regenerated.
           srFlipNormals.boolValue = !srFlipNormals.boolValue;
           srMarkerChange.boolValue = true;
          }
          EditorGUILayout.EndHorizontal();

          GUILayout.Space(10);
          // Decal presets come from the road's type. They are offered only when the road has a
          // type, selectedRoadRoadType is non-zero and there are at least two markers. The list is
          // filtered to plain decals; otherwise it stays empty and the popup offers only the
          // placeholder entry.
          int newStartDecalInt = 0;
          int newEndDecalInt = 0;
          List<ERDecal> decPresets = new List<ERDecal>();
          if (scr.selectedRoad.roadType != 0 && scr.selectedRoadRoadType != 0 && scr.selectedRoad.markersExt.Count > 1)
          {
           decPresets = ERRoadTypeTools.GetRoadTypeElByID(scr.roadTypes,
             scr.selectedRoad.roadType).decalPresets;
           decPresets = ERDecal.FilterByType(decPresets, ERDecalType.Decal);
          }

          // GetDecalSelectionStrings builds the popup labels and outputs the current popup index
          // for start and end. Index 0 stands for no decal, and index n selects decPresets[n - 1].
          string[] tempDecalStrings = ERDecal.GetDecalSelectionStrings(ref decPresets,
            "Select Decal", srStartDecal.intValue, srEndDecal.intValue, ref newStartDecalInt,
             ref newEndDecalInt, ERDecalType.Decal, ERDecalPosition.Start);

          int tmpStartDecalSelectionIntChk = newStartDecalInt;
          int tmpEndDecalSelectionIntChk = newEndDecalInt;

          EditorGUILayout.BeginHorizontal();
          srStartDecalFoldout.boolValue = EditorGUILayout.Foldout(
            srStartDecalFoldout.boolValue, new GUIContent(" Start Decal", "Optionally places decals at the start of the road if decals are available for the road type"), true);
          GUILayout.FlexibleSpace();
          newStartDecalInt = EditorGUILayout.Popup(newStartDecalInt,
            tempDecalStrings);
          EditorGUILayout.EndHorizontal();
          if (newStartDecalInt != tmpStartDecalSelectionIntChk)
          {
           // Selecting index 0 clears the decal id and references, applies m_SerRoad so the road
           // fields are stored, and destroys the existing start decal object.
           if (newStartDecalInt == 0)
           {
            srStartDecal.intValue = -1;
            srStartDecalObject.objectReferenceValue = null;
            srStartDecalPrefab.objectReferenceValue = null;
            if (m_SerRoad.targetObject != null) m_SerRoad.ApplyModifiedProperties();
            Undo.RecordObject(scr, "Remove Decal");
            DestroyImmediate(scr.selectedRoad.startDecalPrefab, false);
           }
           else
           {
            // Selecting a decal stores its id, prefab and preset, and applies m_SerRoad. The old
            // start decal object is destroyed and a new one is created by CreateDecalObject under
            // the name suffix "_ERDecal_Start". The creation is registered for undo.
            srStartDecal.intValue = decPresets[newStartDecalInt - 1].id;
            srStartDecalPrefab.objectReferenceValue = decPresets[newStartDecalInt - 1].decalPrefab as GameObject;
            srStartDecalObject.objectReferenceValue = decPresets[newStartDecalInt - 1] as ERDecal;
            if (m_SerRoad.targetObject != null) m_SerRoad.ApplyModifiedProperties();

            if (scr.selectedRoad.startDecalPrefab != null)
            {
             Undo.RecordObject(scr, "Decal Change");
             DestroyImmediate(scr.selectedRoad.startDecalPrefab, false);
            }

            scr.selectedRoad.CreateDecalObject(decPresets[newStartDecalInt - 1], ref scr.selectedRoad.startDecalPrefab,
              "_ERDecal_Start");

            Undo.RegisterCreatedObjectUndo(scr.selectedRoad.startDecalPrefab, "Decal Change");
           }
           // The road and side objects are rebuilt. ExitGUI then aborts the pass because the
           // layout changed, which skips the closing apply; that is why m_SerRoad was applied
           // explicitly above.
           scr.selectedRoad.UpdateRoad(false, false);
           ERModularToolkit.UpdateSideObjectsInScene(scr);
           GUIUtility.ExitGUI();
          }

          // The open start foldout shows a Refresh button that regenerates the start decal.
          if (srStartDecalFoldout.boolValue == true)
          {
           EditorGUILayout.BeginHorizontal();
           GUILayout.Label("");
           if (GUILayout.Button("Refresh"))
           {
            scr.selectedRoad.GenerateDecal("Start");
           }
           EditorGUILayout.EndHorizontal();
           GUILayout.Space(15);
          }


          EditorGUILayout.BeginHorizontal();
          srEndDecalFoldout.boolValue = EditorGUILayout.Foldout(
            srEndDecalFoldout.boolValue, new GUIContent(" End Decal", "Optionally places decals at end start of the road if decals are available for the road type"), true);
          GUILayout.FlexibleSpace();

          // The preset list is rebuilt for the end popup. GetDecalSelectionStrings is called again
          // with ERDecalPosition.End to get the end labels and index.
          decPresets.Clear();
          if (scr.selectedRoad.roadType != 0 && scr.selectedRoadRoadType != 0 && scr.selectedRoad.markersExt.Count > 1)
          {
           decPresets = ERRoadTypeTools.GetRoadTypeElByID(scr.roadTypes,
             scr.selectedRoad.roadType).decalPresets;
           decPresets = ERDecal.FilterByType(decPresets, ERDecalType.Decal);
          }

          tempDecalStrings = ERDecal.GetDecalSelectionStrings(ref decPresets,
            "Select Decal", srStartDecal.intValue, srEndDecal.intValue, ref newStartDecalInt,
            ref newEndDecalInt, ERDecalType.Decal, ERDecalPosition.End);

          tmpEndDecalSelectionIntChk = newEndDecalInt;
          newEndDecalInt = EditorGUILayout.Popup(newEndDecalInt,
              tempDecalStrings);
          EditorGUILayout.EndHorizontal();
          if (newEndDecalInt != tmpEndDecalSelectionIntChk)
          {
           // Removing the end decal follows the same steps as for the start: clear the serialized
           // references, apply, destroy the decal object.
           if (newEndDecalInt == 0)
           {
            srEndDecal.intValue = -1;
            srEndDecalPrefab.objectReferenceValue = null;
            srEndDecalObject.objectReferenceValue = null;
            if (m_SerRoad.targetObject != null) m_SerRoad.ApplyModifiedProperties();
            DestroyImmediate(scr.selectedRoad.endDecalPrefab, false);
            Undo.RecordObject(scr, "Remove Decal");
           }
           else
           {
            // Choosing an end decal mirrors the start case, with the "_ERDecal_End" suffix. The
            // rebuild and ExitGUI afterwards abort the pass the same way.
            srEndDecal.intValue = decPresets[newEndDecalInt - 1].id;
            srEndDecalPrefab.objectReferenceValue = decPresets[newEndDecalInt - 1].decalPrefab as GameObject;
            srEndDecalObject.objectReferenceValue = decPresets[newEndDecalInt - 1] as ERDecal;
            if (m_SerRoad.targetObject != null) m_SerRoad.ApplyModifiedProperties();

            if (scr.selectedRoad.endDecalPrefab != null)
            {
             Undo.RecordObject(scr, "Decal Change");
             DestroyImmediate(scr.selectedRoad.endDecalPrefab, false);
            }

            scr.selectedRoad.CreateDecalObject(decPresets[newEndDecalInt - 1], ref scr.selectedRoad.endDecalPrefab,
              "_ERDecal_End");
            Undo.RegisterCreatedObjectUndo(scr.selectedRoad.endDecalPrefab, "Decal Change");
           }
           scr.selectedRoad.UpdateRoad(false, false);
           ERModularToolkit.UpdateSideObjectsInScene(scr);
           GUIUtility.ExitGUI();
          }

          if (srEndDecalFoldout.boolValue == true)
          {
           EditorGUILayout.BeginHorizontal();
           GUILayout.Label("");
           if (GUILayout.Button("Refresh"))
           {
            scr.selectedRoad.GenerateDecal("End");
           }
           EditorGUILayout.EndHorizontal();
           GUILayout.Space(15);
          }
         }

         // -------------------------------
         // Road Options
         // -------------------------------

         GUILayout.Space(10);

         // A road attached to a connector at either end cannot be a closed track. closedTrack is
         // forced false and the option controls are drawn disabled.
         if (scr.selectedRoad.startPrefabScript != null || 
           scr.selectedRoad.endPrefabScript != null) {
          GUI.enabled = false;
          scr.selectedRoad.closedTrack = false;
         }

         bool tmpState = scr.selectedRoad.snapToTerrain;
         // snapToTerrain is written straight to the road component rather than through a
         // serialized property. It is shown only for side objects, and a change flags a rebuild.
         if (scr.selectedRoad.isSideObject) scr.selectedRoad.snapToTerrain = EditorGUILayout.Toggle(
           new GUIContent(" Snap to Terrain: ", "Always snap the side object to the terrain regardless the marker position"), scr.selectedRoad.snapToTerrain);
         if (tmpState != scr.selectedRoad.snapToTerrain)
         {
          srMarkerChange.boolValue = true;
         }

         tmpState = scr.selectedRoad.closedTrack;
         // The previous value is read from the component's closedTrack, while the toggle edits the
         // serialized property. A difference between the two flags a rebuild.
         srCloseTrack.boolValue = EditorGUILayout.Toggle(new GUIContent(" Closed Track: ", "This will connect the start of the road with the end which is useful for single road race tracks"), srCloseTrack.boolValue);
         if (tmpState != srCloseTrack.boolValue)
         {
          srMarkerChange.boolValue = true;
         }
         if (!r_locked.boolValue) GUI.enabled = true;

         // Terrain deformation controls whether the road updates the splatmap and removes
         // vegetation, as its tooltip states. A change flags a rebuild.
         tmpState = srTerrainDeformation.boolValue;
         srTerrainDeformation.boolValue = EditorGUILayout.Toggle(new GUIContent(" Terrain Deformation: ", "Update the terrain splatmap and remove vegetation for this road"), srTerrainDeformation.boolValue);

         if (tmpState != srTerrainDeformation.boolValue)
         {
          srMarkerChange.boolValue = true;
         }

         // Road layer

         int tmpLayer = srLayerInt.intValue;
         // The layer number is written directly to the GameObject, with undo. Unity accepts layer
         // numbers 0 to 31.
         srLayerInt.intValue = EditorGUILayout.IntField(" Layer", srLayerInt.intValue);
         if (tmpLayer != srLayerInt.intValue)
         {
          Undo.RecordObject(scr.selectedRoad.gameObject, "Layer change");
          scr.selectedRoad.gameObject.layer = srLayerInt.intValue;
         }

         // Road tag
         // check if the tag still exists
         if (srTag.stringValue != tags.tagStrings[srTagInt.intValue])
         {
          srTagInt.intValue = ERRoadTypeTools.GetTagIndex(tags.tagStrings, srTag.stringValue);
         }

         int tmpTag = srTagInt.intValue;
         srTagInt.intValue = EditorGUILayout.Popup(" Tag", srTagInt.intValue, tags.tagStrings);
         // A new tag selection stores the tag name and sets it on the GameObject, with undo
         // recorded.
         if (tmpTag != srTagInt.intValue)
         {
          srTag.stringValue = tags.tagStrings[srTagInt.intValue];
          Undo.RecordObject(scr.selectedRoad.gameObject, "Tag change");
          scr.selectedRoad.gameObject.tag = srTag.stringValue;
         }

         // Cast Shadows
         bool tmpCastShadows = srCastShadows.boolValue;
         srCastShadows.boolValue = EditorGUILayout.Toggle(new GUIContent(" Cast Shadows: ",
           "By default roads do not cast shadows. This can be activated here or in General Settings > Road types if required"), srCastShadows.boolValue);

         // The shadow setting is applied directly to the MeshRenderer, if the road has one,
         // without an undo record.
         if (tmpCastShadows != srCastShadows.boolValue)
         {
          if (scr.selectedRoad.gameObject.GetComponent<MeshRenderer>())
          {
           if (srCastShadows.boolValue) scr.selectedRoad.gameObject.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.On;
           else scr.selectedRoad.gameObject.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
          }
         }

         // Extra options
         EditorGUILayout.Space();

         string deleteObjText = "Delete Object";
         string deleteObjHelpText = "This will remove the object from the scene";
         // With more than one selected object, the button label and tooltip switch to the plural
         // form.
         if (scr.selectedObjects.Count > 1)
         {
          deleteObjText = "Delete All Selected Objects";
          deleteObjHelpText = "This will remove the selected objects from the scene";
         }
         // DELETE OBJECT
         if (GUILayout.Button(new GUIContent(deleteObjText, deleteObjHelpText)))
         {
          if (EditorUtility.DisplayDialog("Delete Object","Delete the selected object?", "yes", "no"))
          {
           // The start and end connectors of the selected road are captured before anything is
           // destroyed, so they can be refreshed once the roads are gone.
           ERCrossingPrefabs airTestConnection = scr.selectedRoad.startPrefabScript;
           ERCrossingPrefabs ntpTestConnection = scr.selectedRoad.endPrefabScript;

           Undo.RecordObject(scr, "Delete Object");

           for (int i = 0;i < scr.selectedObjects.Count;i++)
           {
            // Entries without a road script are skipped. Undo is recorded on each road before it
            // is detached and destroyed.
            if (scr.selectedObjects[i].roadScr == null) continue;
            Undo.RecordObject(scr.selectedObjects[i].roadScr, "Delete Object");

            if (scr.selectedObjects[i].roadScr.startPrefabScript != null)
            {
             ERCrossingPrefabs rsp = scr.selectedObjects[i].roadScr.startPrefabScript;
             if (rsp.isFlexConnector)
             {
              ERCrossings pc = rsp.crossingsScript;
              if (pc != null)
              {
               // Roads on a flex connector's primary or second priority connection skip this
               // block. For the others, undo is recorded on the crossing, the connector and every
               // connected road. Then the entry at the road's connection segment is removed from
               // siblings, crossingElements and sidewalkControlElements. These three lists are
               // indexed in parallel, so all three must lose the same index.
               if (rsp.siblings[scr.selectedObjects[i].roadScr.startConnectionSegment] !=
                 pc.primaryPriorityConnection &&
                 scr.selectedObjects[i].roadScr.startPrefabScript.siblings[
                  scr.selectedObjects[i].roadScr.startConnectionSegment] !=
                  pc.secondPriorityConnection)
               {
                Undo.RecordObject(pc, "Disconnect Road");
                Undo.RecordObject(scr.selectedObjects[i].roadScr.startPrefabScript, "Disconnect Road");

                // now update the adjacent roads
                foreach (ERCrossingElement cap in scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements)
                {
                 if (cap.connectedRoad != null)
                 {
                  Undo.RecordObject(cap.connectedRoad, "Disconnect Road");
                 }
                }

                scr.selectedObjects[i].roadScr.startPrefabScript.siblings.RemoveAt(
                  scr.selectedObjects[i].roadScr.startConnectionSegment);
                scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements.RemoveAt(
                  scr.selectedObjects[i].roadScr.startConnectionSegment);
                scr.selectedObjects[i].roadScr.startPrefabScript.sidewalkControlElements.RemoveAt(
                  scr.selectedObjects[i].roadScr.startConnectionSegment);

                // After removal, two siblings with different road types, or a single sibling,
                // cause the connector to be destroyed. Two siblings of the same type, or three or
                // more, keep it and rebuild its connections. For example, removing one road from a
                // four-way flex connector leaves three siblings and calls UpdateConnections.
                if (scr.selectedObjects[i].roadScr.startPrefabScript.siblings.Count == 2)
                {
                 if (scr.selectedObjects[i].roadScr.startPrefabScript.siblings[0].roadType !=
                   scr.selectedObjects[i].roadScr.startPrefabScript.siblings[1].roadType)
                 {
                  Undo.DestroyObjectImmediate(scr.selectedObjects[i].roadScr.startPrefabScript.gameObject);
                 }
                 else
                 {
                  scr.selectedObjects[i].roadScr.startPrefabScript.UpdateConnections(
                    scr.selectedObjects[i].roadScr.startConnectionSegment);
                 }
                }
                else if (scr.selectedObjects[i].roadScr.startPrefabScript.siblings.Count == 1)
                {
                 Undo.DestroyObjectImmediate(
                  scr.selectedObjects[i].roadScr.startPrefabScript.gameObject);
                }
                else
                {
                 scr.selectedObjects[i].roadScr.startPrefabScript.UpdateConnections(
                  scr.selectedObjects[i].roadScr.startConnectionSegment);
                }
               }
              }
             }
            }
            if (scr.selectedObjects[i].roadScr.endPrefabScript != null)
            {
             ERCrossingPrefabs rep = scr.selectedObjects[i].roadScr.endPrefabScript;
             if (rep.isFlexConnector)
             {
              ERCrossings pc = rep.crossingsScript;
              if (pc != null)
              {
               // The end connector goes through the same removal and keep-or-destroy rule as the
               // start connector, using endConnectionSegment.
               if (rep.siblings[scr.selectedObjects[i].roadScr.endConnectionSegment] !=
                 pc.primaryPriorityConnection &&
                 scr.selectedObjects[i].roadScr.endPrefabScript.siblings[
                  scr.selectedObjects[i].roadScr.endConnectionSegment] != pc.secondPriorityConnection)
               {
                Undo.RecordObject(pc, "Disconnect Road");
                Undo.RecordObject(scr.selectedObjects[i].roadScr.endPrefabScript, "Disconnect Road");

                // now update the adjacent roads
                foreach (ERCrossingElement cap in scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements)
                {
                 if (cap.connectedRoad != null)
                 {
                  Undo.RecordObject(cap.connectedRoad, "Disconnect Road");
                 }
                }

                scr.selectedObjects[i].roadScr.endPrefabScript.siblings.RemoveAt(
                  scr.selectedObjects[i].roadScr.endConnectionSegment);
                scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements.RemoveAt(
                  scr.selectedObjects[i].roadScr.endConnectionSegment);
                scr.selectedObjects[i].roadScr.endPrefabScript.sidewalkControlElements.RemoveAt(
                  scr.selectedObjects[i].roadScr.endConnectionSegment);

                if (scr.selectedObjects[i].roadScr.endPrefabScript.siblings.Count == 2)
                {
                 if (scr.selectedObjects[i].roadScr.endPrefabScript.siblings[0].roadType !=
                   scr.selectedObjects[i].roadScr.endPrefabScript.siblings[1].roadType)
                 {
                  Undo.DestroyObjectImmediate(scr.selectedObjects[i].roadScr.endPrefabScript.gameObject);
                 }
                 else
                 {
                  scr.selectedObjects[i].roadScr.endPrefabScript.UpdateConnections(
                    scr.selectedObjects[i].roadScr.endConnectionSegment);
                 }
                }
                else if (scr.selectedObjects[i].roadScr.endPrefabScript.siblings.Count == 1)
                {
                 Undo.DestroyObjectImmediate(scr.selectedObjects[i].roadScr.endPrefabScript.gameObject);
                }
                else
                {
                 scr.selectedObjects[i].roadScr.endPrefabScript.UpdateConnections(
                   scr.selectedObjects[i].roadScr.endConnectionSegment);
                }
               }
              }
             }
            }

            // The road GameObject is destroyed through Undo, so the deletion and the connector
            // changes above form one undo history.
            Undo.DestroyObjectImmediate(scr.selectedObjects[i].roadScr.gameObject);
           }

           // All selection indices are reset to -1 and the selection lists are cleared, so nothing
           // keeps pointing at the deleted roads.
           scr.selectedRoad = null;
           scr.selectedMarker = scr.selectedRoadSOMarker = scr.selectedMarkerNode =
             scr.selectedExitRoad = soSectionListIndex = -1;
           scr.selectedMarkerNodes.Clear();
           scr.selectedMarkerSONodes.Clear();
           scr.selectedObjects.Clear();

           scr.UpdateQueue();

           if (airTestConnection != null)
           {

            if (airTestConnection.isIConnector)
            {
             if (airTestConnection.gameObject.GetComponent<ERIConnector>())
              airTestConnection.gameObject.GetComponent<ERIConnector>().UpdateIConnector(null);
            }
            else if (airTestConnection.isFlexConnector)
            {
             if (airTestConnection.crossingsScript != null)
             {
              airTestConnection.crossingsScript.UpdateCrossing();
             }
            }
           }

           if (ntpTestConnection != null)
           {
            if (ntpTestConnection.isIConnector)
            {
             if (ntpTestConnection.gameObject.GetComponent<ERIConnector>())
              ntpTestConnection.gameObject.GetComponent<ERIConnector>().UpdateIConnector(null);
            }
            else if (ntpTestConnection.isFlexConnector)
            {
             if (ntpTestConnection.crossingsScript != null)
             {
              ntpTestConnection.crossingsScript.UpdateCrossing();
             }
            }
           }

           // The return ends the pass before the closing apply, because the serialized road now
           // refers to a deleted object.
           return;
          }
         }
         // SELECT OBJECT
         if (GUILayout.Button(new GUIContent("Select Object in Hierarchy",
           "This will select the road object itself in the hierarchy")))
         {
          Selection.activeGameObject = scr.selectedRoad.gameObject;
         }

         // DUPLICATE OBJECT
         if (GUILayout.Button(new GUIContent("Duplicate Object",
           "Useful to quickly generate parallel similarly shaped objects like tree lines")))
         {
          // DuplicateObject returns the new road, which becomes the selection, or null. For a new
          // road, the creation is registered for undo, the serialized objects are rebound to its
          // first marker, it is added to roadScripts, and all its markers 0 to Count - 1 are put
          // into selectedObjects.
          scr.selectedRoad = ERRoadDuplicator.DuplicateObject(scr.selectedRoad);
          Undo.RecordObject(scr, "Duplicate Object");
          if (scr.selectedRoad != null)
          {
           Undo.RegisterCreatedObjectUndo(scr.selectedRoad.gameObject, "Duplicate object");
           SetSerializedRoad(scr.selectedRoad, 0);
           roadScripts.Add(scr.selectedRoad);
           scr.selectedObjects.Clear();
           int s = 0;
           int l = scr.selectedRoad.markersExt.Count - 1;
           for (int i = s; i <= l; i++)
           {
            ERModularToolkit.AddRoadToSelected(ref scr.selectedObjects, scr.selectedRoad, i,
              ref joinRoadsFlag, ref alignMarkersFlag);
           }
          }
         }

         // EXPORT OBJECT
         if (GUILayout.Button(new GUIContent("Export Object", "Generates a .obj model")))
         {
          // Export writes the road GameObject's mesh as a .obj model, as the button tooltip
          // states.
          ERModularToolkit.ExportOBJ(scr.selectedRoad.gameObject);
         }
         if (!r_locked.boolValue) GUI.enabled = true;

         GUILayout.Space(30);
        }
        // -------------------------------
        //       Road Markers
        // -------------------------------

        HandleRoadEvents(e);

        // The marker label is 1-based: a selectedMarker of 0 is shown as "1".
        string tmpMarkerInfo = "None: Use Shift + click to add markers";
        if (scr.selectedMarker != -1)
        {
         int o = scr.selectedMarker + 1;
         tmpMarkerInfo = o.ToString();
        }

        EditorGUILayout.HelpBox("\n   \n", MessageType.None, true);
        GUILayout.Space(-32);
        EditorGUILayout.BeginHorizontal();
        GUILayout.Space(24f);

        tmpRoadSettings = srMarkerSettings.boolValue;
        srMarkerSettings.boolValue = EditorGUILayout.Foldout(srMarkerSettings.boolValue, " Marker Settings", true);
        if (tmpRoadSettings != srMarkerSettings.boolValue)
        {
         if (e.shift) {srRoadSettings.boolValue =
                         srMarkerOptions.boolValue = srMarkerSOSettings.boolValue = srMarkerNodeSettings.boolValue =
                         srMarkerTerrainSplatmap.boolValue = srMarkerPainter.boolValue = false; }
        }

        GUILayout.FlexibleSpace();
        if (GUILayout.Button("?", GUILayout.Width(20)))
        {
         Application.OpenURL("http://www.help-host.example/EasyRoads3D/v3/html/scene.html#markerProperties");
        }
        GUILayout.Space(10);
        EditorGUILayout.EndHorizontal();
        GUILayout.Space(12);

        // The marker section is drawn only for a selected marker that lies inside the marker list.
        // If the position property is not bound yet, the marker serialized object is bound and
        // updated first.
        if (scr.selectedRoad.markersExt.Count > scr.selectedMarker && scr.selectedMarker != -1)
        {
         if (srPosition == null)
         {
          SetSerializedMarker(scr.selectedRoad, scr.selectedMarker);
          m_SerMarker.Update();
         }

         if (srMarkerSettings.boolValue)
         {
          EditorGUILayout.BeginHorizontal();
          GUILayout.FlexibleSpace();
          if (scr.selectedMarker < scr.selectedRoad.markersExt.Count)
          {
           GUILayout.Label("Segment Length: " + scr.selectedRoad.markersExt[scr.selectedMarker].totalDistanceString +
            ", Avg Angle: " + scr.selectedRoad.markersExt[scr.selectedMarker].angleString + ", Avg Grade: " + scr.selectedRoad.markersExt[scr.selectedMarker].gradeString);
          }
          EditorGUILayout.EndHorizontal();
          EditorGUILayout.Space();
          EditorGUILayout.Space();
          GUILayout.Label("Selected Road Marker: " + tmpMarkerInfo +
              "  Total Markers: " + scr.selectedRoad.markersExt.Count, EditorStyles.boldLabel);

          GUILayout.Space(10);

          // if marker pos really changes
          Vector3 tmpMarkerPos;
          tmpMarkerPos = srPosition.vector3Value;
          srPosition.vector3Value = EditorGUILayout.Vector3Field("Position", srPosition.vector3Value);
          // A position edit that moves the marker more than 500 units at once is reverted.
          // Otherwise the difference is passed to UpdateSelectedObjects as a delta (mode 0), so
          // all selected markers move by the same amount. For a marker at (100, 0, 100), typing x
          // = 700 is reverted, while x = 150 moves every selected marker by (50, 0, 0).
          if (tmpMarkerPos != srPosition.vector3Value)
          {
           if (Vector3.Distance(tmpMarkerPos, srPosition.vector3Value) > 500)
           {
            srPosition.vector3Value = tmpMarkerPos;
           }
           else
           {
            UpdateSelectedObjects(scr, 0, srPosition.vector3Value - tmpMarkerPos, 0f, false, 0, Color.black);
            srMarkerChange.boolValue = true;
           }
          }

          // The tilting sliders are drawn disabled. The tilt range is -30 to 30 for roads that
          // deform the terrain and -360 to 360 otherwise.
          GUI.enabled = false;

          float tmpTiltChange = srTilting.floatValue;
          if (scr.selectedRoad.terrainDeformation)
           srTilting.floatValue = EditorGUILayout.Slider("Tilting",
             srTilting.floatValue, -30, 30);
          else
           srTilting.floatValue = EditorGUILayout.Slider("Tilting",
             srTilting.floatValue, -360, 360);
          if (tmpTiltChange != srTilting.floatValue)
          {
           // The mode numbers passed to UpdateSelectedObjects select which marker property is
           // copied to all selected markers. Here 1 is tilting and 2 is tilting center; later
           // calls use 5 for curve strength, 6 to 11 for indents, alignments and surroundings, 12
           // for contours, 13 for deformation and 14 for vertex color.
           UpdateSelectedObjects(scr, 1, Vector3.zero, srTilting.floatValue, false, 0, Color.black);
           srMarkerChange.boolValue = true;
          }
          tmpTiltChange = srTiltingCenter.floatValue;
          if (!scr.selectedRoad.isSideObject) srTiltingCenter.floatValue = EditorGUILayout.Slider("Tilting Center",
            srTiltingCenter.floatValue, 0, 1);
          // A tilting center change is passed on to the selected markers but does not set
          // srMarkerChange here.
          if (tmpTiltChange != srTiltingCenter.floatValue)
          {
           UpdateSelectedObjects(scr, 2, Vector3.zero, srTiltingCenter.floatValue, false, 0, Color.black);
          }

          GUILayout.Space(5);

          GUI.enabled = false;
          int tmpControlType = srControlType.intValue;
          srControlType.intValue = EditorGUILayout.Popup("Control Type", srControlType.intValue, controlTypeOptionStrings);
          GUI.enabled = true;

          // For control type 0 a curve strength of 0 is replaced by the default 0.5. The slider
          // runs from 0.01 to 1.
          if (srControlType.intValue == 0)
          {
           if (srCurveStrength.floatValue == 0) srCurveStrength.floatValue = 0.5f;
           float tmpCurveValue = srCurveStrength.floatValue;
           srCurveStrength.floatValue = EditorGUILayout.Slider("Curve Strength", srCurveStrength.floatValue, 0.01f, 1);
           if (tmpCurveValue != srCurveStrength.floatValue)
           {
            UpdateSelectedObjects(scr, 5, Vector3.zero, srCurveStrength.floatValue, false, 0, Color.black);
            srMarkerChange.boolValue = true;
           }
          }

          // Indent and surrounding sliders are shown only for regular roads. They are bounded by
          // the network's minIndent or minSurrounding and maxIndentSurrounding values.
          if (!scr.selectedRoad.isSideObject)
          {
           float tmpIndentValue = srIndent.floatValue;
           srIndent.floatValue = EditorGUILayout.Slider("Left Indent", srIndent.floatValue,
             scr.minIndent, scr.maxIndentSurrounding);
           if (tmpIndentValue != srIndent.floatValue)
           {
            UpdateSelectedObjects(scr, 6, Vector3.zero, srIndent.floatValue, false, 0, Color.black);
            srMarkerChange.boolValue = true;
           }

           tmpControlType = srIndentOption.intValue;
           srIndentOption.intValue = EditorGUILayout.Popup("Left Indent Alignment",
             srIndentOption.intValue, indentOptionStrings);
           if (tmpControlType != srIndentOption.intValue)
           {
            UpdateSelectedObjects(scr, 7, Vector3.zero, 0f, false, srIndentOption.intValue, Color.black);
            srMarkerChange.boolValue = true;
           }

           tmpIndentValue = srSurrounding.floatValue;
           srSurrounding.floatValue = EditorGUILayout.Slider("Left Surrounding", srSurrounding.floatValue,
             scr.minSurrounding, scr.maxIndentSurrounding);
           if (tmpIndentValue != srSurrounding.floatValue)
           {
            UpdateSelectedObjects(scr, 10, Vector3.zero, srSurrounding.floatValue, false, 0, Color.black);
            srMarkerChange.boolValue = true;
           }

           tmpIndentValue = srRightIndent.floatValue;
           srRightIndent.floatValue = EditorGUILayout.Slider("Right Indent", srRightIndent.floatValue,
             scr.minIndent, scr.maxIndentSurrounding);
           if (tmpIndentValue != srRightIndent.floatValue)
           {
            UpdateSelectedObjects(scr, 8, Vector3.zero, srRightIndent.floatValue, false, 0, Color.black);
            srMarkerChange.boolValue = true;
           }

           tmpControlType = srRightIndentOption.intValue;
           srRightIndentOption.intValue = EditorGUILayout.Popup("Right Indent Alignment",
             srRightIndentOption.intValue, indentOptionStrings);
           if (tmpControlType != srRightIndentOption.intValue)
           {
            UpdateSelectedObjects(scr, 9, Vector3.zero, 0f, false, srRightIndentOption.intValue, Color.black);
            srMarkerChange.boolValue = true;
           }

           tmpIndentValue = srRightSurrounding.floatValue;
           srRightSurrounding.floatValue = EditorGUILayout.Slider("Right Surrounding", srRightSurrounding.floatValue,
             scr.minSurrounding, scr.maxIndentSurrounding);
           if (tmpIndentValue != srRightSurrounding.floatValue)
           {
            UpdateSelectedObjects(scr, 11, Vector3.zero, srRightSurrounding.floatValue, false, 0, Color.black);
            srMarkerChange.boolValue = true;
           }
          }

          // The per-marker contour toggle is editable only when the road itself follows terrain
          // contours. A change snaps the marker position to the sampled terrain height before the
          // flag is copied to the selected markers.
          if (!scr.selectedRoad.followTerrainContours) GUI.enabled = false;
          tmpState = srMarkerFollowContours.boolValue;
          if (!scr.selectedRoad.isSideObject) srMarkerFollowContours.boolValue = EditorGUILayout.Toggle(
            new GUIContent("Follow Terrain Contours", "Activate/deactivate Follow Terrain Contours for this section"), srMarkerFollowContours.boolValue);
          if (tmpState != srMarkerFollowContours.boolValue)
          {
           Vector3 tmpMarkerVector3 = srPosition.vector3Value;
           scr.GetTerrainSampleHeight(ref tmpMarkerVector3);
           srPosition.vector3Value = tmpMarkerVector3;
           UpdateSelectedObjects(scr, 12, Vector3.zero, 0f, srMarkerFollowContours.boolValue, 0, Color.black);
           srMarkerChange.boolValue = true;
          }
          if (!r_locked.boolValue) GUI.enabled = true;

          if (!scr.selectedRoad.isSideObject)
          {
           // Per-marker "No Terrain Deformation" is copied to all selected markers with mode 13
           // and flags a rebuild.
           tmpState = srTerrainDeformationMarker.boolValue;
           srTerrainDeformationMarker.boolValue = EditorGUILayout.Toggle(new GUIContent("No Terrain Deformation", "Activate/deactivate Terrain Deformation for this section"), srTerrainDeformationMarker.boolValue);
           if (tmpState != srTerrainDeformationMarker.boolValue)
           {
            UpdateSelectedObjects(scr, 13, Vector3.zero, 0f, srTerrainDeformationMarker.boolValue, 0, Color.black);
            srMarkerChange.boolValue = true;
           }

           // The start level distance is editable only when this marker's deformation toggle is
           // on, the road deforms the terrain, and the previous marker carries no bridge object.
           // Both level distances range from 0 to 50.
           if (!srTerrainDeformationMarker.boolValue || !scr.selectedRoad.terrainDeformation ||
            scr.selectedRoad.isSideObject)
           {
            GUI.enabled = false;
           }
           else if (scr.selectedMarker > 0)
           {
            if (scr.selectedRoad.markersExt[scr.selectedMarker - 1].bridgeObject)
            {
             GUI.enabled = false;
            }
           }

           float tmpFloat = srBridgeStartDistance.floatValue;

           srBridgeStartDistance.floatValue = EditorGUILayout.Slider(
            new GUIContent("  Start Level Distance",
            "The distance over which the terrain will be leveled from the top of the bridge to the terrain"),
            srBridgeStartDistance.floatValue, 0, 50);

           if (tmpFloat != srBridgeStartDistance.floatValue)
           {
            UpdateSelectedObjects(scr, 10, Vector3.zero, srSurrounding.floatValue, false, 0, Color.black);
            srMarkerChange.boolValue = true;
           }

           // The end level distance is disabled when the next marker carries a bridge object. It
           // is re-enabled when the current marker itself carries one.
           if (scr.selectedMarker < scr.selectedRoad.markersExt.Count - 1)
           {
            if (scr.selectedRoad.markersExt[scr.selectedMarker + 1].bridgeObject)
            {
             GUI.enabled = false;
            }
            else if (scr.selectedRoad.markersExt[scr.selectedMarker].bridgeObject)
            {
             GUI.enabled = true;
            }
           }

           tmpFloat = srBridgeEndDistance.floatValue;
           srBridgeEndDistance.floatValue = EditorGUILayout.Slider(
            new GUIContent("  End Level Distance",
            "The distance over which the terrain will be leveled from the top of the bridge to the terrain"),
            srBridgeEndDistance.floatValue, 0, 50);

           if (tmpFloat != srBridgeEndDistance.floatValue)
           {
            UpdateSelectedObjects(scr, 10, Vector3.zero, srSurrounding.floatValue, false, 0, Color.black);
            srMarkerChange.boolValue = true;
           }
          }
          if (!r_locked.boolValue) GUI.enabled = true;

          if (!r_locked.boolValue) GUI.enabled = true;

          // Fade in and out are drawn disabled and their return values are discarded, so the
          // road's fade distances are shown but not changed here.
          GUI.enabled = false;

          // fade distances
          EditorGUILayout.Slider("Fade In Distance", scr.selectedRoad.fadeInDistance, 0, 30);
          EditorGUILayout.Slider("Fade Out Distance", scr.selectedRoad.fadeOutDistance, 0, 30);

          if (!r_locked.boolValue) GUI.enabled = true;

          // custom vertex color
          Color tmpColor = srColor.colorValue;
          EditorGUILayout.BeginHorizontal();
          GUILayout.Label("Custom Vertex Color");
          srColor.colorValue = EditorGUILayout.ColorField(srColor.colorValue, GUILayout.Width(50));
          EditorGUILayout.EndHorizontal();
          // A vertex color change is sent to the selected markers with mode 14 and flags a
          // rebuild.
          if (tmpColor != srColor.colorValue)
          {
           UpdateSelectedObjects(scr, 14, Vector3.zero, 0f, srMarkerFollowContours.boolValue, 0, srColor.colorValue);
           srMarkerChange.boolValue = true;
          }

          EditorGUILayout.Space();

          // Shape node settings need a selected node index on a regular road, with the marker
          // inside the list.
          if ((scr.selectedRoad != null) && (scr.selectedMarker != -1) &&
            (scr.selectedMarkerNode != -1) && (scr.selectedMarker < scr.selectedRoad.markersExt.Count) &&
            (!scr.selectedRoad.isSideObject))
          {
           EditorGUILayout.Space();
           GUILayout.Label("Road Shape Node Settings", EditorStyles.boldLabel);

           EditorGUILayout.BeginHorizontal();
           GUILayout.Label("Selected Node: " + (scr.selectedMarkerNode + 1));
           if (GUILayout.Button(new GUIContent("Reset",
            "Reset the selected node to the default road shape position")))
           {
            // Reset binds the serialized shape node of each selected node in turn, then writes the
            // road's default shape point at that index. SetSerializedMarkerShapeNode binds by
            // scr.selectedMarkerNode, so the index is set first.
            for (int i = 0; i < scr.selectedMarkerNodes.Count; i++)
            {
             scr.selectedMarkerNode = scr.selectedMarkerNodes[i];
             SetSerializedMarkerShapeNode();
             srRoadShapePosition.vector2Value = scr.selectedRoad.roadShape[scr.selectedMarkerNode];
            }
            srMarkerChange.boolValue = true;
           }
           if (GUILayout.Button(new GUIContent("Reset All",
            "Reset all nodes of the selected marker to the default road shape")))
           {
            // Reset All restores every node of the marker to the road's default shape. It leaves
            // selectedMarkerNode at the last node.
            for (int i = 0; i < scr.selectedRoad.markersExt[scr.selectedMarker].roadShape.Count; i++)
            {
             scr.selectedMarkerNode = i;
             SetSerializedMarkerShapeNode();
             srRoadShapePosition.vector2Value = scr.selectedRoad.roadShape[i];
            }
            srMarkerChange.boolValue = true;
           }

           EditorGUILayout.EndHorizontal();

           // A node index beyond the road's default shape ends the pass early, before the closing
           // apply.
           if (scr.selectedMarkerNode >= scr.selectedRoad.roadShape.Count)
            return;

           Vector2 tmpVector2 = scr.selectedRoad.markersExt[scr.selectedMarker].roadShape[scr.selectedMarkerNode];
           tmpVector2 = EditorGUILayout.Vector2Field(new GUIContent("Node Offset values",
             "The Vector2 position of the selected node relative to the shape"), tmpVector2);

           // Only the edited axis is copied to the other selected nodes, and each keeps its other
           // coordinate. For nodes at (-2.5, 0) and (2.5, 0), changing x to -3 gives both nodes x
           // = -3 with their own y. selectedMarkerNode is restored afterwards because the loop
           // moves it.
           if (scr.selectedRoad.markersExt[scr.selectedMarker].roadShape[scr.selectedMarkerNode] != tmpVector2)
           {
            Vector2 oldVector2 = scr.selectedRoad.markersExt[scr.selectedMarker].roadShape[scr.selectedMarkerNode];
            Vector2 tmpVector2_2;
            int tmpNode = scr.selectedMarkerNode;
            for (int i = 0; i < scr.selectedMarkerNodes.Count; i++)
            {
             scr.selectedMarkerNode = scr.selectedMarkerNodes[i];
             SetSerializedMarkerShapeNode();
             tmpVector2_2 = srRoadShapePosition.vector2Value;
             if (oldVector2.x != tmpVector2.x) tmpVector2_2.x = tmpVector2.x;
             else tmpVector2_2.y = tmpVector2.y;
             srRoadShapePosition.vector2Value = tmpVector2_2;
            }
            srMarkerChange.boolValue = true;

            scr.selectedMarkerNode = tmpNode;
           }

           // Ease In belongs to the segment before the marker, so the values are read from and
           // written to the previous marker; on a closed track the first marker uses the last one.
           // m_SerMarker2 is not applied in the closing block, so it is applied here directly.
           if ((scr.selectedMarker > 0) || (scr.selectedRoad.closedTrack))
           {
            if (scr.selectedMarker > 0) SetSerializedMarker2(scr.selectedRoad, scr.selectedMarker - 1);
            else SetSerializedMarker2(scr.selectedRoad, scr.selectedRoad.markersExt.Count - 1);
            m_SerMarker2.Update();
            float tmpFloatMin = srShapeEaseMin.floatValue;
            float tmpFloatMax = srShapeEaseMax.floatValue;
            ERModularToolkit.ERMinMaxSlider(new GUIContent("Ease In",
             "The distance relative to the road marker length over which the road shape change will take place"),
             currentViewWidth, ref tmpFloatMin, ref tmpFloatMax, 0, 1);

            if ((tmpFloatMin != srShapeEaseMin.floatValue) ||
             (srShapeEaseMax.floatValue != tmpFloatMax))
            {
             srShapeEaseMin.floatValue = tmpFloatMin;
             srShapeEaseMax.floatValue = tmpFloatMax;
             srMarkerChange.boolValue = true;
            }
            if (m_SerMarker2.targetObject != null) m_SerMarker2.ApplyModifiedProperties();
           }

           // Ease Out uses the current marker's threshold values. It is offered when a following
           // marker exists or the track is closed.
           if ((scr.selectedMarker < scr.selectedRoad.markersExt.Count - 1) || (scr.selectedRoad.closedTrack)) 
           {
            // Ease Out / In
            float tmpFloatMin = srShapeThresholdMin.floatValue;
            float tmpFloatMax = srShapeThresholdMax.floatValue;
            ERModularToolkit.ERMinMaxSlider(new GUIContent("Ease Out",
             "The distance relative to the road marker length over which the road shape change will take place"),
             currentViewWidth, ref tmpFloatMin, ref tmpFloatMax, 0, 1);

            if ((tmpFloatMin != srShapeThresholdMin.floatValue) ||
             (srShapeThresholdMax.floatValue != tmpFloatMax))
            {
             srShapeThresholdMin.floatValue = tmpFloatMin;
             srShapeThresholdMax.floatValue = tmpFloatMax;
             srMarkerChange.boolValue = true;
            }
           }
          }

          EditorGUILayout.Space();
          EditorGUILayout.Space();

          // button to split the road at selected marker
          if ((scr.selectedMarker == 0) || (scr.selectedMarker == scr.selectedRoad.markersExt.Count - 1)) GUI.enabled = false;

          GUI.enabled = false;
          // The split button only raises splitRoad. SplitNetwork runs in the closing block after
          // the serialized objects are applied.
          if (GUILayout.Button(new GUIContent("Split Road at Selected Marker", "Split the road in two roads at the selected marker (Shift + J)")))
          {
           splitRoad = true;
          }
          if (!r_locked.boolValue) GUI.enabled = true;

          EditorGUILayout.Space();

          if ((scr.selectedMarker == 0 && scr.selectedRoad.startPrefabScript != null) ||
           ((scr.selectedMarker == scr.selectedRoad.markersExt.Count - 1) &&
           scr.selectedRoad.endPrefabScript != null))
          {
           GUI.enabled = false;
          }

          GUI.enabled = false;
          string insertIConnectorTooltip = "Split the road in two roads at the selected marker and join both roads with an I Connector";
          if (scr.selectedMarker == 0 || scr.selectedMarker == scr.selectedRoad.markersExt.Count - 1)
          {
           insertIConnectorTooltip = "Attach an I Connector to the selected marker";
          }

          if (GUILayout.Button(new GUIContent("Insert I Connector",
           insertIConnectorTooltip)))
          {
           insertIConnector = true;
          }

          GUILayout.Space(20);
          EditorGUILayout.Space();
         }

         if (!r_locked.boolValue)
          GUI.enabled = true;

         // A road without side object data should have no per-marker side object data either, so
         // stale entries on the selected marker are cleared.
         if ((scr.selectedRoad.soDataExt.Count == 0) &&
           (scr.selectedRoad.markersExt[scr.selectedMarker].soData.Count != 0))
         {
          scr.selectedRoad.markersExt[scr.selectedMarker].soData.Clear();
         }

         // --- check for changes
         bool tmpSOCategoryInt = srMarkerChange.boolValue;
         CheckMarkerChange(ref tmpSOCategoryInt, e);
         srMarkerChange.boolValue = tmpSOCategoryInt;
        }
        else
        {
         // An out-of-range marker index clears the marker selection and the selected objects
         // instead of drawing marker settings.
         scr.selectedRoadSOMarker = scr.selectedMarker = -1;
         scr.selectedObjects.Clear();
        }

        if (!r_locked.boolValue) GUI.enabled = true;

        if (scr.selectedMarker != -1)
        {
         // At the first marker of a road attached at its start, the connection can be undone,
         // selected or deleted. Undo Connection records the road, calls UndoStartConnection with
         // the marker indices and refreshes side objects.
         if ((scr.selectedMarker == 0) && (scr.selectedRoad.startPrefabScript != null))
         {
          EditorGUILayout.Space();
          GUILayout.Label("Connected to: " + scr.selectedRoad.startPrefabScript.gameObject.name);
          EditorGUILayout.Space();

          if (GUILayout.Button("Undo Connection"))
          {
           Undo.RecordObject(scr.selectedRoad, " Undo Connection");
           ERRoadEditTools.UndoStartConnection(scr, scr.selectedRoad, scr.selectedMarker + 1, scr.selectedMarker, scr.selectedMarker);
           ERModularToolkit.UpdateSideObjectsInScene(scr);
          }

          if (GUILayout.Button("Select Connected Object"))
          {
           // Selecting the connector also marks the road's connection segment on it, so the
           // connector shows that connection as selected.
           Selection.activeGameObject = scr.selectedRoad.startPrefabScript.gameObject;
           scr.selectedRoad.startPrefabScript.selectedConnection = scr.selectedRoad.startConnectionSegment;
          }

          if (GUILayout.Button("Delete Connected Object"))
          {
           // The connector is destroyed without an undo record. The road's start reference is
           // cleared and its segment set to -1.
           DestroyImmediate(scr.selectedRoad.startPrefabScript.gameObject);
           scr.selectedRoad.startPrefabScript = null;
           scr.selectedRoad.startConnectionSegment = -1;
          }
         }
         if ((scr.selectedMarker == scr.selectedRoad.markersExt.Count - 1) &&
           (scr.selectedRoad.endPrefabScript != null))
         {
          EditorGUILayout.Space();
          GUILayout.Label("Connected to: " + scr.selectedRoad.endPrefabScript.gameObject.name);
          EditorGUILayout.Space();

          // The end connection offers the same three actions, using the previous marker index and
          // UndoEndConnection.
          if (GUILayout.Button("Undo Connection"))
          {
           ERRoadEditTools.UndoEndConnection(scr, scr.selectedRoad, scr.selectedMarker - 1, scr.selectedMarker,
             scr.selectedMarker);
           ERModularToolkit.UpdateSideObjectsInScene(scr);
          }

          if (GUILayout.Button("Select Connected Object"))
          {
           Selection.activeGameObject = scr.selectedRoad.endPrefabScript.gameObject;
           scr.selectedRoad.endPrefabScript.selectedConnection = scr.selectedRoad.endConnectionSegment;
          }

          if (GUILayout.Button("Delete Connected Object"))
          {
           DestroyImmediate(scr.selectedRoad.endPrefabScript.gameObject);
           scr.selectedRoad.endPrefabScript = null;
           scr.selectedRoad.endConnectionSegment = -1;
          }

          EditorGUILayout.Space();
         }
        }


        // terrain splatmap

        bool renderSplat = false;
        // A side object shows the splatmap section only when one of its active side objects is a
        // deformation object. Regular roads always show it.
        if (scr.selectedRoad.isSideObject)
        {
         foreach (ERSORoadExt s in scr.selectedRoad.soDataExt)
         {
          if (s.sideObject.deformationObject && s.active)
          {
           renderSplat = true;
           break;
          }
         }
        }

        if (!scr.selectedRoad.isSideObject || renderSplat)
        {
         if (!srTerrainDeformation.boolValue && !renderSplat) GUI.enabled = false;

         string tilteSplat = "Add Shape to Terrain Splatmap";

         string tilteSplatSub = "";
         // With the vegetation integration active, the section title becomes "Terrain Options" and
         // the splatmap part gets its own subheading.
         if ((scr.vegetationStudio || scr.vegetationStudioPro) && scr.vegetationStudioActive)
         {
          tilteSplat = "Terrain Options";
          tilteSplatSub = " Add Shape to Terrain Splatmap";
         }

         tmpRoadSettings = srMarkerTerrainSplatmap.boolValue;
         srMarkerTerrainSplatmap.boolValue = PublicProperties(srMarkerTerrainSplatmap.boolValue,
          " " + tilteSplat, "http://www.help-host.example/EasyRoads3D/v3/html/scene.html#terrainSplatmap");

         if (tmpRoadSettings != srMarkerTerrainSplatmap.boolValue)
         {
          if (e.shift) { srRoadSettings.boolValue =
                          srMarkerOptions.boolValue = srMarkerSOSettings.boolValue = srMarkerSettings.boolValue =
                          srMarkerNodeSettings.boolValue = srMarkerPainter.boolValue = false; }
         }

         if (srMarkerTerrainSplatmap.boolValue)
         {
          GUILayout.Space(20);

          if (scr.terrainSplatTextures.Length != 0)
          {
           if (tilteSplatSub != "")
           {
            GUILayout.Label(tilteSplatSub, EditorStyles.boldLabel);
            GUILayout.Space(20);
           }
           // The splat settings are disabled until Activate is on. Expand and Smooth Level are
           // clamped to 0 to 5 (typing 8 stores 5) and opacity to 0 to 1.
           srActivateSplat.boolValue = EditorGUILayout.Toggle(new GUIContent("Activate", "Bake the road shape in the terrain splat map"), srActivateSplat.boolValue);
           if (!srActivateSplat.boolValue) GUI.enabled = false;

           srSplatInt.intValue = EditorGUILayout.Popup("Splatmap Texture",
             srSplatInt.intValue, scr.terrainSplatTextures);

           srExpandLevel.intValue = EditorGUILayout.IntField(
            new GUIContent("Expand", "Increases the width of the shape"), srExpandLevel.intValue);
           if (srExpandLevel.intValue > 5) srExpandLevel.intValue = 5; else if (srExpandLevel.intValue < 0) srExpandLevel.intValue = 0;

           srSmoothLevel.intValue = EditorGUILayout.IntField(new GUIContent("Smooth Level", "The blend distance on the edges"), srSmoothLevel.intValue);
           if (srSmoothLevel.intValue > 5) srSmoothLevel.intValue = 5; else if (srSmoothLevel.intValue < 0) srSmoothLevel.intValue = 0;

           srSplatOpacity.floatValue = EditorGUILayout.FloatField(new GUIContent("Opacity","The overall blend level with the original terrain splat map"), srSplatOpacity.floatValue);
           if (srSplatOpacity.floatValue > 1) srSplatOpacity.floatValue = 1;
           else if (srSplatOpacity.floatValue < 0) srSplatOpacity.floatValue = 0;
          }
          else
          {
           GUILayout.Label(" No textures assigned to Terrain object");
          }

          GUILayout.Space(30);
          // vegetation studio

          if ((scr.vegetationStudio || scr.vegetationStudioPro) && scr.vegetationStudioActive)
          {
           // GUI.changed is saved and cleared so that only edits in the vegetation block set
           // srMarkerChange. It is then set back to the saved value.
           bool tempGUI = GUI.changed;
           GUI.changed = false;
           if (!r_locked.boolValue) GUI.enabled = true;
           GUILayout.Label(" Vegetation Studio", EditorStyles.boldLabel);

           // Mask Line and Mask Area are kept mutually exclusive: turning one on turns the other
           // off, and SetVSMaskScript swaps the component on the road. Without the area option,
           // Mask Line is forced on.
           bool tmpSrVSMaskLine = srVSMaskLine.boolValue;
           if (scr.vegetationStudioPro)
           {
            GUILayout.Space(10);
            srVSMaskLine.boolValue = EditorGUILayout.Toggle(new GUIContent(" Vegetation Mask Line",
             "Add Vegetation Mask Line component"), srVSMaskLine.boolValue);
           }
           else srVSMaskLine.boolValue = true;

           if (tmpSrVSMaskLine != srVSMaskLine.boolValue)
           {
            srVSMaskArea.boolValue = !srVSMaskLine.boolValue;
            scr.selectedRoad.SetVSMaskScript(srVSMaskLine.boolValue, srVSMaskArea.boolValue);
           }

           if (!srVSMaskLine.boolValue) GUI.enabled = false;

           // The perimeter fields are editable only while Mask Line is on. Their values go into
           // serialized properties and are applied in the closing block.
           srVSGrassPerimeter.floatValue = EditorGUILayout.FloatField(" Grass Perimeter: ",
             srVSGrassPerimeter.floatValue);

           srVSPlantPerimeter.floatValue = EditorGUILayout.FloatField(" Plant Perimeter: ",
            srVSPlantPerimeter.floatValue);

           srVSTreePerimeter.floatValue = EditorGUILayout.FloatField(" Tree Perimeter: ",
            srVSTreePerimeter.floatValue);

           srVSObjectPerimeter.floatValue = EditorGUILayout.FloatField(" Object Perimeter: ",
            srVSObjectPerimeter.floatValue);

           srVSLargeObjectPerimeter.floatValue = EditorGUILayout.FloatField(" Large Object Perimeter: ",
            srVSLargeObjectPerimeter.floatValue);

           GUILayout.Space(10);

           GUI.enabled = true;
           if (scr.vegetationStudioPro)
           {
            tmpSrVSMaskLine = srVSMaskArea.boolValue;
            srVSMaskArea.boolValue = EditorGUILayout.Toggle(new GUIContent(" Biome Mask Area",
             "Add Biome Mask Area component"), srVSMaskArea.boolValue);

            if (tmpSrVSMaskLine != srVSMaskArea.boolValue)
            {
             srVSMaskLine.boolValue = !srVSMaskArea.boolValue;
             scr.selectedRoad.SetVSMaskScript(srVSMaskLine.boolValue, srVSMaskArea.boolValue);
            }

            if (!srVSMaskArea.boolValue) GUI.enabled = false;

            // Distance, blend distance and noise scale belong to the mask area. They are editable
            // only while Mask Area is on.
            srVSDistance.floatValue = EditorGUILayout.FloatField(" Distance: ",
            srVSDistance.floatValue);

            srVSBlendDistance.floatValue = EditorGUILayout.FloatField(" Blend Distance ",
            srVSBlendDistance.floatValue);

            srVSNoiseScale.floatValue = EditorGUILayout.FloatField(" Noise Scale ",
            srVSNoiseScale.floatValue);
           }

           GUILayout.Space(30);
           if (GUI.changed) srMarkerChange.boolValue = true;
           GUI.changed = tempGUI;
          }
         }
        }
       }
      }
      else if (scr.selectedConnectionScript != null)
      {
       EditorGUILayout.Space();
       GUILayout.Space(-55);
       EditorGUILayout.BeginHorizontal();
       GUILayout.FlexibleSpace();
       if (GUILayout.Button("?", GUILayout.Width(20)))
       {
        Application.OpenURL("http://www.help-host.example/EasyRoads3D/v3/html/scene.html#selectedConnection");
       }
       GUILayout.Space(10);
       EditorGUILayout.EndHorizontal();
       GUILayout.Space(20);

       // The header names the selected connector and marks it as a custom or dynamic prefab.
       string selectionName = "    (Dynamic Prefab)";
       if (scr.selectedConnectionScript.isCustomPrefab) selectionName = "    (Custom Prefab)";
       EditorGUILayout.HelpBox("\n   \n", MessageType.None, true);
       GUILayout.Space(-32);
       EditorGUILayout.BeginHorizontal();
       GUILayout.Space(15);
       GUILayout.Label(scr.menuTexs[2]);
       GUILayout.Label(scr.selectedConnectionScript.transform.name + selectionName);
       GUILayout.FlexibleSpace();
       EditorGUILayout.EndHorizontal();
       GUILayout.Space(12);

       GUILayout.Space(20);
       Vector3 tmpConnectionVector;
       // --- Connection Transform
       tmpConnectionVector = scr.selectedConnectionScript.transform.position;
       tmpConnectionVector = EditorGUILayout.Vector3Field("Position", tmpConnectionVector);
       if (tmpConnectionVector != scr.selectedConnectionScript.transform.position)
       {
        Undo.RecordObject(scr.selectedConnectionScript.transform, "Position Change");
        scr.UpdateQueue();
        scr.selectedConnectionScript.transform.position = tmpConnectionVector;

        if (scr.selectedConnectionScript.isFlexConnector)
        {
         if (scr.selectedConnectionScript.crossingsScript != null)
         {
          scr.selectedConnectionScript.crossingsScript.UpdateAllConnectionAngles();
          scr.selectedConnectionScript.crossingsScript.UpdateCrossing();
         }
        }
        else
        {
         scr.selectedConnectionScript.UpdateConnectedRoads(true, null);
        }

        if (scr.selectedConnectionScript.isIConnector)
        {
         ERIConnector issc = scr.selectedConnectionScript.gameObject.GetComponent<ERIConnector>();
         if (issc != null)
          issc.UpdateIConnector(null);
        }

        ERModularToolkit.UpdateSideObjectsInScene(scr);
       }

       if (scr.selectedConnectionScript.isIConnector) GUI.enabled = false;
       tmpConnectionVector = scr.selectedConnectionScript.transform.eulerAngles;
       tmpConnectionVector = EditorGUILayout.Vector3Field("Rotation", tmpConnectionVector);
       if (tmpConnectionVector != scr.selectedConnectionScript.transform.eulerAngles)
       {
        if ((Mathf.Abs(tmpConnectionVector.y - scr.selectedConnectionScript.transform.eulerAngles.y) < 10) ||
          (!scr.selectedConnectionScript.HasConnections()))
        {
         Undo.RecordObject(scr.selectedConnectionScript.transform, "Rotation Change");
         scr.UpdateQueue();
         scr.selectedConnectionScript.transform.eulerAngles = tmpConnectionVector;

         // After a rotation, a flex connector updates its own geometry before the connected roads
         // and side objects follow.
         if (scr.selectedConnectionScript.isFlexConnector)
         {
          scr.selectedConnectionScript.UpdateFlexConnector();
         }

         scr.selectedConnectionScript.UpdateConnectedRoads(true, null);
         ERModularToolkit.UpdateSideObjectsInScene(scr);
        }
       }
       GUI.enabled = true;
       GUILayout.Space(20);

       // info text
       bool enableRotorTools = false;
       bool enableRotorToolsFinal = true;
       bool tmpEnableFlexButtons = true;
       bool enableFlexConnector = scr.selectedConnectionScript.isFlexConnector;
       string flexConnectorTooltip = "Turn this crossing into a Flex Connector";
       if (enableFlexConnector) flexConnectorTooltip = "This crossing is a Flex Connector";

       if (scr.selectedConnectionScript.crossingsScript == null) GUI.enabled = false;
       else
       {
        for (int i = 0; i < scr.selectedConnectionScript.sidewalkControlElements.Count; i++)
        {
         if (scr.selectedConnectionScript.sidewalkControlElements[i].renderFlag) enableRotorTools = true;

         if (enableRotorToolsFinal && !enableFlexConnector)
         {
          ERCrossingElement tce = scr.selectedConnectionScript.crossingElements[
            scr.selectedConnectionScript.sidewalkControlElements[i].crossingElementLeftIndex];
          if (tce.connectedRoad != null) enableRotorToolsFinal =
             tce.connectedRoad.HasSidewalks(scr.selectedConnectionScript);
          else enableRotorToolsFinal = false;

          tce = scr.selectedConnectionScript.crossingElements[
           scr.selectedConnectionScript.sidewalkControlElements[i].crossingElementRightIndex];
          if (tce.connectedRoad != null) enableRotorToolsFinal = enableRotorToolsFinal &&
             tce.connectedRoad.HasSidewalks(scr.selectedConnectionScript);
          else enableRotorToolsFinal = false;

          if (enableRotorTools) flexConnectorTooltip = "This crossing uses sidewalk, " +
           "sidewalks are not yet supported for the Flex Connector";
         }
        }

        // Turning a crossing into a flex connector requires all connections in use. A T crossing
        // needs exactly 3 connected roads, others at least 4. Sidewalks in use disable the flex
        // buttons.
        if (!enableRotorTools)
        {
         if (!enableFlexConnector)
         {
          int tmpCount = 0;
          for (int i = 0; i < scr.selectedConnectionScript.crossingElements.Count; i++)
          {
           if (scr.selectedConnectionScript.crossingElements[i].connectedRoad != null) tmpCount++;
          }

          if ((tmpCount != 3 && scr.selectedConnectionScript.tCrossing) ||
            (tmpCount < 4 && !scr.selectedConnectionScript.tCrossing))
          {
           tmpEnableFlexButtons = false;
           flexConnectorTooltip = "First attach roads to all connections before activating the Flex Connector";
          }
         }

        }
        GUI.enabled = tmpEnableFlexButtons;
        if (enableRotorTools) GUI.enabled = false;
       }

       EditorGUILayout.Space();
       // ConnectionVisuals draws the connector visuals section and sets connectionMatches. That
       // value, together with the flex state, decides whether Rotate Connections is enabled.
       ERGeneralSettingsGUI.ConnectionVisuals(scr);

       GUI.enabled = true;
       if (!ERGeneralSettingsGUI.connectionMatches || scr.selectedConnectionScript.isFlexConnector) GUI.enabled = false;

       if (GUILayout.Button("Rotate Connections"))
       {
        int i = -1;
        int ii = -1;
        int adjacentRoadElementIndex = -1;
        int crossingRoadElementIndex = -1;

        ERModularRoad adjacentRoad = null;
        ERModularRoad crossingRoad = null;

        // SwapConnectionInit fills the element indices and the two roads by ref. An i of -1 means
        // no swap is possible, and nothing is recorded or changed.
        ERConnectionSwapTools.SwapConnectionInit(scr, scr.selectedConnectionScript, ref i, ref ii,
         ref adjacentRoadElementIndex, ref crossingRoadElementIndex,
         ref adjacentRoad, ref crossingRoad);

        if (i != -1)
        {

         Undo.RecordObject(adjacentRoad, " Undo Connection Swap");
         Undo.RecordObject(scr.selectedConnectionScript, " Undo Connection Swap");
         Undo.RecordObject(scr.selectedConnectionScript.transform, " Undo Connection Swap");
         if (crossingRoad != null) Undo.RecordObject(crossingRoad, " Undo Connection Swap");

         ERConnectionSwapTools.SwapConnection(scr, scr.selectedConnectionScript, i, ii, adjacentRoadElementIndex,
          crossingRoadElementIndex, adjacentRoad, crossingRoad);
         ERModularToolkit.UpdateSideObjectsInScene(scr);
        }
       }
       GUI.enabled = true;

       EditorGUILayout.Space();

       // t-crossing
       bool tmpTCross = false;
       // The T-Crossing toggle is usable on crossings of this network only. A four-way crossing
       // that is not a flex connector can become a T crossing only when element 2 or 3 has no
       // road.
       if (!scr.selectedConnectionScript.isERCrossing) GUI.enabled = false;
       else
       {
        tmpTCross = scr.selectedConnectionScript.tCrossing;
        if (!tmpTCross && !(scr.selectedConnectionScript.isFlexConnector))
        {
         GUI.enabled = false;
         if ((scr.selectedConnectionScript.crossingElements[2].connectedRoad == null) ||
           (scr.selectedConnectionScript.crossingElements[3].connectedRoad == null))
         {
          GUI.enabled = true;
         }
        }
       }

       if (!enableFlexConnector)
       {
        tmpTCross = EditorGUILayout.Toggle("T-Crossing", tmpTCross);
        // Changing the T crossing state records undo and sets the flag on the crossings script.
        // tCrossingLeftRight is set to 1 when element 2 is empty and 0 otherwise, and the crossing
        // is rebuilt.
        if (tmpTCross != scr.selectedConnectionScript.tCrossing)
        {
         if (scr.selectedConnectionScript.crossingsScript == null)
          scr.selectedConnectionScript.crossingsScript =
            scr.selectedConnectionScript.GetComponent<ERCrossings>();

         if (scr.selectedConnectionScript.crossingsScript != null)
         {
          Undo.RecordObject(scr.selectedConnectionScript.crossingsScript, " T-Crossing");
          Undo.RecordObject(scr.selectedConnectionScript, " T-Crossing");
          scr.selectedConnectionScript.crossingsScript.tCrossing = tmpTCross;

          if (scr.selectedConnectionScript.crossingElements[2].connectedRoad == null)
           scr.selectedConnectionScript.crossingsScript.tCrossingLeftRight = 1;
          else scr.selectedConnectionScript.crossingsScript.tCrossingLeftRight = 0;
          scr.selectedConnectionScript.crossingsScript.RebuildCrossing(false, true);
          ERModularToolkit.UpdateSideObjectsInScene(scr);
         }
        }

        if (tmpTCross && scr.selectedConnectionScript.isERCrossing)
        {
         if (scr.selectedConnectionScript.crossingsScript == null)
          scr.selectedConnectionScript.crossingsScript =
            scr.selectedConnectionScript.GetComponent<ERCrossings>();

         // Bending is offered for T crossings and rebuilds the crossing when toggled.
         bool tmpBending = EditorGUILayout.Toggle("Activate bending",
           scr.selectedConnectionScript.crossingsScript.tStraightBending);
         if (tmpBending != scr.selectedConnectionScript.crossingsScript.tStraightBending)
         {
          Undo.RecordObject(scr.selectedConnectionScript.crossingsScript, " T-Crossing");
          Undo.RecordObject(scr.selectedConnectionScript, " T-Crossing");
          scr.selectedConnectionScript.crossingsScript.tStraightBending = tmpBending;
          scr.selectedConnectionScript.crossingsScript.RebuildCrossing(false, true);
          ERModularToolkit.UpdateSideObjectsInScene(scr);
         }
        }
        // The sidewalk toggle is disabled when every adjacent road already has sidewalks.
        if (!scr.selectedConnectionScript.isERCrossing) GUI.enabled = false;
        else
        {
         GUI.enabled = !enableRotorToolsFinal;
        }

        bool tmpSidewalk = enableRotorTools;
        tmpSidewalk = EditorGUILayout.Toggle("Sidewalks", tmpSidewalk);
        // For each sidewalk control element, only a side whose road lacks sidewalks, or has no
        // road, takes the new toggle value. renderFlag is the OR of both handles, and the handles
        // are copied into the crossing elements' include flags before the crossing and roads are
        // rebuilt.
        if (tmpSidewalk != enableRotorTools)
        {
         for (int i = 0; i < scr.selectedConnectionScript.sidewalkControlElements.Count; i++)
         {
          ERCrossingElement tce = scr.selectedConnectionScript.crossingElements[
            scr.selectedConnectionScript.sidewalkControlElements[i].crossingElementLeftIndex];
          bool x = true;
          if (tce.connectedRoad != null) x = tce.connectedRoad.HasSidewalks(scr.selectedConnectionScript);
          else x = false;
          bool y = true;
          tce = scr.selectedConnectionScript.crossingElements[
            scr.selectedConnectionScript.sidewalkControlElements[i].crossingElementRightIndex];
          if (tce.connectedRoad != null) y = tce.connectedRoad.HasSidewalks(scr.selectedConnectionScript);
          else y = false;
          if (!x) scr.selectedConnectionScript.sidewalkControlElements[i].leftConnectionHandle = tmpSidewalk;
          if (!y) scr.selectedConnectionScript.sidewalkControlElements[i].rightConnectionHandle = tmpSidewalk;

          if ((scr.selectedConnectionScript.sidewalkControlElements[i].leftConnectionHandle) ||
           (scr.selectedConnectionScript.sidewalkControlElements[i].rightConnectionHandle))
           scr.selectedConnectionScript.sidewalkControlElements[i].renderFlag = true;
          else scr.selectedConnectionScript.sidewalkControlElements[i].renderFlag = false;

          scr.selectedConnectionScript.crossingElements[
           scr.selectedConnectionScript.sidewalkControlElements[i].crossingElementLeftIndex].includeLeftSidewalk =
           scr.selectedConnectionScript.sidewalkControlElements[i].leftConnectionHandle;

          scr.selectedConnectionScript.crossingElements[
           scr.selectedConnectionScript.sidewalkControlElements[i].crossingElementRightIndex].includeRightSidewalk =
           scr.selectedConnectionScript.sidewalkControlElements[i].rightConnectionHandle;
         }
         ERCrossings newSomething = scr.selectedConnectionScript.GetComponent<ERCrossings>();
         newSomething.RebuildCrossing(false, true);
         scr.selectedConnectionScript.UpdateConnectedRoads(true, null);
         ERModularToolkit.UpdateSideObjectsInScene(scr);
        }
       }

       GUI.enabled = true;

       // draw lane info
       if (scr.aiTraffic && scr.selectedConnectionScript.crossingsScript != null)
       {
        GUILayout.Space(20f);

        // draw info box
        int fontSize = EditorStyles.helpBox.fontSize;
        // EditorStyles.helpBox is a shared editor style, so its font size and style are changed
        // only for this one box and restored right after.
        EditorStyles.helpBox.fontSize = 11;
        EditorStyles.helpBox.fontStyle = FontStyle.Bold;
        EditorGUILayout.HelpBox("\n AI Traffic Lane Info \n", MessageType.None, true);
        EditorStyles.helpBox.fontSize = fontSize;
        EditorStyles.helpBox.fontStyle = FontStyle.Normal;

        GUILayout.Space(10f);

        // reset button
        if (GUILayout.Button("Reset Lane Connectors"))
        {
         // Reset rebuilds the lane connectors of this crossing and recalculates them. Clear
         // empties the connector list of every sibling and resets GUI.changed, so clearing does
         // not trigger the closing rebuild block.
         ERTrafficLaneSetup.ResetLaneConnectors(scr.selectedConnectionScript.crossingsScript);
         ERTrafficLaneSetup.CalculateConnectors(false);
         SceneView.lastActiveSceneView.Repaint();
        }

        // clear button
        if (GUILayout.Button("Clear Lane Connectors"))
        {
         for (int i = 0; i < scr.selectedConnectionScript.siblings.Count; i++)
         {
          scr.selectedConnectionScript.siblings[i].laneData.connectors.Clear();
         }
         GUI.changed = false;
         SceneView.lastActiveSceneView.Repaint();
        }

        GUILayout.Space(20f);
       }

       // delete crossing button
       EditorGUILayout.Space();
       if (GUILayout.Button("Delete Connector"))
       {
        // Undo is recorded for the network and a complete undo copy for each connected road before
        // the connector is destroyed through Undo. The pass then ends early.
        Undo.RecordObject(scr, "Delete Connector");

        foreach (ERCrossingElement ce in scr.selectedConnectionScript.crossingElements)
        {
         if (ce.connectedRoad != null)
         {
          Undo.RegisterCompleteObjectUndo(ce.connectedRoad, "Delete Connector");
         }
        }

        Undo.DestroyObjectImmediate(scr.selectedConnectionScript.gameObject);
        scr.selectedConnectionScript = null;
        crossingSelected = false;
        return;
       }

       if (GUILayout.Button("Select Connection in Hierarchy"))
       {
        Selection.activeGameObject = scr.selectedConnectionScript.gameObject;
       }

       if (scr.selectedConnectionScript.isCustomPrefab && !(scr.selectedConnectionScript.prefabId < 0))
       {
        GUI.enabled = false;
        if (GUILayout.Button("Open in Custom Prefab Window"))
        {
        }
        GUI.enabled = true;
       }

       if (scr.selectedConnectionScript.isIConnector)
       {
        ERIConnectorGUI.DrawIConnectorSettings(scr.selectedConnectionScript.gameObject.GetComponent<ERIConnector>());
       }
      }
      else
      {
       EditorGUILayout.Space();
       EditorGUILayout.HelpBox("\n  No Road or Connection Selected \n", MessageType.None, true);
      }

      // Because of other changes to the selected road there should 
      // always be the possibility to delete a marker
      if ((scr.selectedRoad != null) && (!joinRoadsFlag) && (!alignMarkersFlag))
      {
       if (scr.selectedRoad.markersExt.Count > 0)
       {
        GUI.enabled = true;
        HandleMarkerDeletion(e);
       }
      }
     }

     // -------------------------------
     //       New Road
     // -------------------------------

     else if (m_toolbarInt.intValue == 1)
     {
      EditorGUILayout.Space();
      PublicTitle(" Add New Road / Object", "http://www.help-host.example/EasyRoads3D/v3/html/quick_start.html#newRoad", scr.menuTexs[1]);

      GUILayout.Space(5);

      // tips
      string proLabel = "";
      proLabel = "(Pro) ";

      EditorGUILayout.HelpBox("\n" + proLabel + "Especially when intersections are involved it is recommended to work with road types. Road types are managed in the General Settings tab or, starting from Unity 2018.3, in the project folder: /Assets/EasyRoads3D/_Preset Editors/Road Types \n", MessageType.Info, true);
      GUILayout.Space(10);

      // without the check there is a danger of a layout issue when the number of road types have been lowered
      if (scr.selectedNewRoadType > scr.roadTypes.Count)
      {
       scr.selectedNewRoadType = 0;
       v_uvTiling = 1;
      }

      // road types
      int tempNewRoadType = scr.selectedNewRoadType;
      scr.selectedNewRoadType = EditorGUILayout.Popup("Type", scr.selectedNewRoadType, ERRoadTypeTools.RoadNames(scr.roadTypes));
      // Values are reloaded from the chosen road type when the type changes, when the name is
      // empty, or when a tab switch set updateSOList in this pass.
      if (tempNewRoadType != scr.selectedNewRoadType || v_roadName == "" || updateSOList)
      {
       int nameInt = 1;
       if (scr.selectedNewRoadType > scr.roadTypes.Count) scr.selectedNewRoadType = 0;
       if (scr.selectedNewRoadType > 0)
       {
        v_roadName = scr.GetNewRoadName(scr.roadTypes[scr.selectedNewRoadType - 1].id);
        v_newRoadType = scr.roadTypes[scr.selectedNewRoadType - 1].id;
        v_controlTypeSelection = scr.roadTypes[scr.selectedNewRoadType - 1].controlType;
        v_decalFaceDistance = scr.roadTypes[scr.selectedNewRoadType - 1].faceDistance;
        v_roadWidth = scr.roadTypes[scr.selectedNewRoadType - 1].roadWidth;
        v_uvTiling = scr.roadTypes[scr.selectedNewRoadType - 1].uvTiling;
        v_planarUVs = scr.roadTypes[scr.selectedNewRoadType - 1].planarUVs;
        v_roadMaterial = scr.roadTypes[scr.selectedNewRoadType - 1].roadMaterial;
        tmpMaterials = scr.roadTypes[scr.selectedNewRoadType - 1].roadMaterials;

        v_roadPhysicsMaterial = scr.roadTypes[scr.selectedNewRoadType - 1].roadPhysicsMaterial;
        // A physics material that equals the render material is dropped, so the new road does not
        // use its render material as a physics material.
        if (v_roadPhysicsMaterial == v_roadMaterial) v_roadPhysicsMaterial = null;

        v_isSideObject = scr.roadTypes[scr.selectedNewRoadType - 1].isSideObject;
        v_layerName = scr.roadTypes[scr.selectedNewRoadType - 1].layer;
        if (!string.IsNullOrEmpty(scr.roadTypes[scr.selectedNewRoadType - 1].tag))
         v_Tag = scr.roadTypes[scr.selectedNewRoadType - 1].tag;
        castShadows = scr.roadTypes[scr.selectedNewRoadType - 1].castShadow;
        v_subSegments = scr.roadTypes[scr.selectedNewRoadType - 1].subSegments;
        v_uvType = scr.roadTypes[scr.selectedNewRoadType - 1].uv4Type;
        v_detailDistance = scr.roadTypes[scr.selectedNewRoadType - 1].detailDistance;

        v_isCustomRoad = scr.roadTypes[scr.selectedNewRoadType - 1].isCustomRoad;

        v_splatMapActive = scr.roadTypes[scr.selectedNewRoadType - 1].splatMapActive;
        v_splatIndex = scr.roadTypes[scr.selectedNewRoadType - 1].splatIndex;
        v_expandLevel = scr.roadTypes[scr.selectedNewRoadType - 1].expandLevel;
        v_smoothLevel = scr.roadTypes[scr.selectedNewRoadType - 1].smoothLevel;
        v_splatOpacity = scr.roadTypes[scr.selectedNewRoadType - 1].splatOpacity;
        v_bendingTreshold = scr.roadTypes[scr.selectedNewRoadType - 1].angleTreshold;

        v_followContours = scr.roadTypes[scr.selectedNewRoadType - 1].followTerrainContours;
        v_contourThreshold = scr.roadTypes[scr.selectedNewRoadType - 1].terrainContoursOffset;

        v_randomYPosition = scr.roadTypes[scr.selectedNewRoadType - 1].randomYPosition;
        v_randomMinYPosition = scr.roadTypes[scr.selectedNewRoadType - 1].randomMinYPosition;
        v_randomMaxYPosition = scr.roadTypes[scr.selectedNewRoadType - 1].randomMaxYPosition;
        v_minRandomYPositionDistance = scr.roadTypes[scr.selectedNewRoadType - 1].minRandomYPositionDistance;
        v_maxRandomYPositionDistance = scr.roadTypes[scr.selectedNewRoadType - 1].maxRandomYPositionDistance;
        v_randomMinRotation = scr.roadTypes[scr.selectedNewRoadType - 1].randomMinRotation;
        v_randomMaxRotation = scr.roadTypes[scr.selectedNewRoadType - 1].randomMaxRotation;
        v_minRandomRotationDistance = scr.roadTypes[scr.selectedNewRoadType - 1].minRandomRotationDistance;
        v_maxRandomRotationDistance = scr.roadTypes[scr.selectedNewRoadType - 1].maxRandomRotationDistance;

        v_vsGrassPerimeter = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioGrassPerimeter;
        v_vsPlantPerimeter = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioPlantPerimeter;
        v_vsTreePerimeter = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioTreePerimeter;
        v_vsObjectPerimeter = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioObjectPerimeter;
        v_vsLargeObjectPerimeter = scr.roadTypes[scr.selectedNewRoadType - 1].vegetationStudioLargeObjectPerimeter;

        // The shape, connection, UV and hard edge lists are copied into new lists, so edits to the
        // new road do not change the road type's own lists.
        v_roadShape = new List<Vector2>(scr.roadTypes[scr.selectedNewRoadType - 1].roadShape);
        v_connectingTris = new List<bool>(scr.roadTypes[scr.selectedNewRoadType - 1].doConnectionTri);
        v_uvs = new List<float>(scr.roadTypes[scr.selectedNewRoadType - 1].roadShapeUVs);
        v_uvs2 = new List<float>(scr.roadTypes[scr.selectedNewRoadType - 1].roadShapeUVs2);

        // A two-point shape without a matching UV list gets the UVs [0, 1] in both channels. For
        // example, a shape of two points with an empty UV list ends up with [0, 1].
        if (v_uvs.Count != 2 && v_roadShape.Count != v_uvs.Count && v_roadShape.Count == 2)
        {
         v_uvs.Clear();
         v_uvs.Add(0);
         v_uvs.Add(1);
         v_uvs2.Clear();
         v_uvs2.Add(0);
         v_uvs2.Add(1);
        }

        v_hardEdges = new List<bool>(scr.roadTypes[scr.selectedNewRoadType - 1].hardEdge);

        terrainDeformation = scr.roadTypes[scr.selectedNewRoadType - 1].terrainDeformation;
        defaultIndent = scr.roadTypes[scr.selectedNewRoadType - 1].defaultIndent;
        defaultSurrounding = scr.roadTypes[scr.selectedNewRoadType - 1].defaultSurrounding;

        if (v_roadShape.Count > 0)
        {
         // The shape is stored with its first point at the larger x. When the first x is not
         // larger, the shape, hard edge and connection lists are reversed together, so [-2.5, 2.5]
         // becomes [2.5, -2.5]. The UV lists are not reversed.
         if (v_roadShape[0].x <= v_roadShape[v_roadShape.Count - 1].x)
         {
          v_roadShape.Reverse();
          v_hardEdges.Reverse();
          v_connectingTris.Reverse();
         }
        }
       }
       else
       {
        // Without a road type, the defaults are width 5, one sub segment and the road material
        // loaded from Resources. The name is padded to four digits, so nameInt 1 gives
        // "road_0001".
        v_newRoadType = 0;
        v_roadWidth = 5;
        v_subSegments = 1;
        v_roadMaterial = Resources.Load("Materials/roads/road material") as Material;
        v_isSideObject = false;

        if (nameInt < 10) v_roadName = "road_000" + nameInt;
        else if (nameInt < 100) v_roadName = "road_00" + nameInt;
        else if (nameInt < 1000) v_roadName = "road_0" + nameInt;
        else v_roadName = "road_" + nameInt;
       }

       // A road type with 0 sub segments is treated as 1.
       if (v_subSegments == 0) v_subSegments = 1;
      }

      EditorGUILayout.Space();
      v_roadName = EditorGUILayout.TextField("Name", v_roadName);

      // Layer, width and material are editable only for untyped regular roads; typed roads and
      // side objects take these values from their type.
      if (scr.selectedNewRoadType != 0) GUI.enabled = false;
      if (v_isSideObject) GUI.enabled = false;

      v_layerName = EditorGUILayout.IntField("Layer", v_layerName);
      v_roadWidth = EditorGUILayout.FloatField("Width", v_roadWidth);

      Material newMat = v_roadMaterial;
      v_roadMaterial = EditorGUILayout.ObjectField("Material",
        v_roadMaterial, typeof(Material), true) as Material;
      // Choosing another material replaces the material list with a one-element array holding that
      // material.
      if (v_roadMaterial != newMat)
      {
       tmpMaterials = new Material[1];
       tmpMaterials[0] = v_roadMaterial;
      }

      if (scr.selectedNewRoadType == 0) GUI.enabled = true;

      GUI.enabled = false;
      // side object option
      v_isSideObject = EditorGUILayout.Toggle("Side Object", v_isSideObject);

      GUI.enabled = true;

      // road name
      GUILayout.Space(10);
      if (GUILayout.Button("Add New Object"))
      {
       // Creating a road first clears every road, marker, node, connector and intersection
       // selection, so the new road starts as the only selection.
       scr.selectedRoad = null;
       scr.selectedMarker = -1;
       scr.selectedMarkerNode = -1;
       scr.selectedExitRoad = soSectionListIndex = -1;
       scr.selectedMarkerNodes.Clear();
       scr.selectedMarkerSONodes.Clear();
       scr.selectedObjects.Clear();
       scr.enableShapeNodeHandles = false;
       crossingSelected = false;
       intersectionSelected = false;

       scr.selectedConnectionScript = null;
       scr.selectedIntersection = null;

       // The road is created from the "ERProRoad" resource. It gets an empty mesh shared by its
       // MeshFilter and MeshCollider and a MeshRenderer, and it is parented under
       // roadObjectsParent at the world origin.
       GameObject newRoadObject = (GameObject)Instantiate(Resources.Load("ERProRoad"));

       Undo.RegisterCreatedObjectUndo(newRoadObject, "Create New Road Object");

       if (v_roadName == "") v_roadName = "road";
       newRoadObject.name = v_roadName;
       newRoadObject.AddComponent<MeshFilter>();
       newRoadObject.GetComponent<MeshFilter>().sharedMesh = new Mesh();
       newRoadObject.AddComponent<MeshRenderer>();

       // If no material was chosen, the network's default road material is used. Light probes
       // follow the network setting, and shadows are off for untyped roads.
       if ((v_roadMaterial == null) && (scr.roadMaterial != null)) v_roadMaterial = scr.roadMaterial;
       newRoadObject.GetComponent<MeshRenderer>().sharedMaterial = v_roadMaterial;

       if (scr.useLightProbes) newRoadObject.GetComponent<MeshRenderer>().lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.BlendProbes;
       else newRoadObject.GetComponent<MeshRenderer>().lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;

       if (scr.selectedNewRoadType == 0) castShadows = false;
       if (castShadows) newRoadObject.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
       else newRoadObject.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

       newRoadObject.AddComponent<MeshCollider>();
       newRoadObject.GetComponent<MeshCollider>().sharedMesh = newRoadObject.GetComponent<MeshFilter>().sharedMesh;

       newRoadObject.transform.position = Vector3.zero;
       newRoadObject.transform.parent = scr.roadObjectsParent;

       scr.selectedRoad = newRoadScript = newRoadObject.GetComponent<ERModularRoad>();
       scr.selectedRoad.isSideObject = v_isSideObject;
       scr.selectedRoad.defaultControlType = v_controlTypeSelection;
       scr.selectedRoad.layer = v_layerName;
       scr.selectedRoad.tag = v_Tag;
       scr.selectedRoad.castShadow = castShadows;
       scr.selectedRoad.isCustomRoad = v_isCustomRoad;
       newRoadObject.layer = v_layerName;
       newRoadObject.tag = v_Tag;

       // Face distance is 1 for side objects, which also snap to the terrain, and 2 for roads. A
       // road type overrides it with its own face distance.
       if (v_isSideObject)
       {
        scr.selectedRoad.faceDistance = 1;
        scr.selectedRoad.snapToTerrain = true;
       }
       else
       {
        scr.selectedRoad.faceDistance = 2;
       }

       scr.selectedRoad.roadName = v_roadName;
       scr.selectedRoad.roadType = v_newRoadType;
       if (v_roadWidth == 0) v_roadWidth = 5;
       scr.selectedRoad.roadWidth = v_roadWidth;
       scr.selectedRoad.subSegments = v_subSegments;
       if (scr.selectedNewRoadType > 0) scr.selectedRoad.faceDistance = v_decalFaceDistance;
       scr.selectedRoad.uvTiling = v_uvTiling;

       scr.selectedRoad.uv4Type = v_uvType;
       scr.selectedRoad.detailDistance = v_detailDistance;
       scr.selectedRoad.planarUVs = v_planarUVs;
       scr.selectedRoad.angleTreshold = v_bendingTreshold;

       // A missing or empty material list is replaced by a single-slot list holding the chosen
       // material.
       if (tmpMaterials == null)
       {
        tmpMaterials = new Material[1];
        tmpMaterials[0] = v_roadMaterial;
       }
       else if (tmpMaterials.Length == 0)
       {
        tmpMaterials = new Material[1];
        tmpMaterials[0] = v_roadMaterial;
       }

       scr.selectedRoad.roadMaterial = v_roadMaterial;
       scr.selectedRoad.roadMaterials = (new List<Material>(tmpMaterials)).ToArray();

       if (v_roadPhysicsMaterial != v_roadMaterial)
        scr.selectedRoad.roadPhysicsMaterial = v_roadPhysicsMaterial;

       scr.selectedRoad.indent = scr.minIndent;
       scr.selectedRoad.surrounding = scr.minSurrounding;

       scr.selectedRoad.splatMapActive = v_splatMapActive;
       scr.selectedRoad.splatIndex = v_splatIndex;
       scr.selectedRoad.expandLevel = v_expandLevel;
       scr.selectedRoad.smoothLevel = v_smoothLevel;
       scr.selectedRoad.splatOpacity = v_splatOpacity;

       // road shape
       scr.selectedRoad.roadShape = v_roadShape;
       scr.selectedRoad.doConnectionTri = v_connectingTris;
       scr.selectedRoad.roadShapeUVs = v_uvs;
       scr.selectedRoad.roadShapeUVs2 = v_uvs2;
       scr.selectedRoad.hardEdge = v_hardEdges;
       scr.selectedRoad.terrainDeformation = terrainDeformation;

       // The indent starts at the network minimum and takes the type's default indent only when
       // that default is at least terrainMinIndent.
       if (scr.terrainMinIndent <= defaultIndent)
        scr.selectedRoad.indent = defaultIndent;

       scr.selectedRoad.surrounding = defaultSurrounding;

       scr.selectedRoad.randomYPosition = v_randomYPosition;
       scr.selectedRoad.randomMinYPosition = v_randomMinYPosition;
       scr.selectedRoad.randomMaxYPosition = v_randomMaxYPosition;
       scr.selectedRoad.minRandomYPositionDistance = v_minRandomYPositionDistance;
       scr.selectedRoad.maxRandomYPositionDistance = v_maxRandomYPositionDistance;
       scr.selectedRoad.randomMinRotation = v_randomMinRotation;
       scr.selectedRoad.randomMaxRotation = v_randomMaxRotation;
       scr.selectedRoad.minRandomRotationDistance = v_minRandomRotationDistance;
       scr.selectedRoad.maxRandomRotationDistance = v_maxRandomRotationDistance;

       scr.selectedRoad.vegetationStudioGrassPerimeter = v_vsGrassPerimeter;
       scr.selectedRoad.vegetationStudioPlantPerimeter = v_vsPlantPerimeter;
       scr.selectedRoad.vegetationStudioTreePerimeter = v_vsTreePerimeter;
       scr.selectedRoad.vegetationStudioObjectPerimeter = v_vsObjectPerimeter;
       scr.selectedRoad.vegetationStudioLargeObjectPerimeter = v_vsLargeObjectPerimeter;

       scr.selectedRoad.followTerrainContours = v_followContours;
       scr.selectedRoad.terrainContoursOffset = v_contourThreshold;
       scr.selectedRoad.doSurroundingSurfaces = true;

       scr.selectedRoad.isNewRoad = true;
       // Typed roads receive their type's side objects. Custom road types run UpdateRoadType,
       // while other types copy the type's decal presets. Untyped regular roads deform the terrain
       // by default, and their side object data is reset to match the network list.
       if (scr.selectedNewRoadType > 0)
       {
        ERRoadTypeTools.AssignSideObjects(scr, scr.selectedNewRoadType, scr.selectedRoad);
        if (scr.roadTypes[scr.selectedNewRoadType - 1].isCustomRoad)
         ERRoadShapeTools.UpdateRoadType(scr, scr.selectedNewRoadType);
        else
        {
         scr.selectedRoad.SetDecalPresets(scr.roadTypes[scr.selectedNewRoadType - 1].decalPresets);
        }
       }
       else
       {
        if (!scr.selectedRoad.isSideObject) scr.selectedRoad.terrainDeformation = true;
        ERModularToolkit.ResetSideObjectsOnRoad(scr, scr.selectedRoad);
       }

       // The new road is registered, the inspector switches to the Scene Control tab and the
       // serialized objects are bound to it. The prefab and favorite indices are then looked up
       // for the new road.
       forceUpdateRoads = true;
       srRoadAdded.boolValue = true;
       roadScripts.Add(scr.selectedRoad);

       v_roadName = "";
       m_toolbarInt.intValue = 0;
       SetSerializedRoad(scr.selectedRoad, scr.selectedMarker);

       dynamicIndexTmp = ERTerrainToolsExt.GetPrefabIndex(scr.selectedRoad, dynamicIndex,
         ref dynamicPrefabsTmp, 0);
       customIndexTmp = ERTerrainToolsExt.GetPrefabIndex(scr.selectedRoad, customIndex,
         ref customPrefabsTmp, 1);
       dynamicFavIndexTmp = ERFavorites.UpdateFavoriteIndex(scr.dynamicFavList,
         ref dynamicIndexTmp, ref dynamicPrefabsTmp, true);
       customFavIndexTmp = ERFavorites.UpdateFavoriteIndex(scr.customFavList,
         ref customIndexTmp, ref customPrefabsTmp, true);

       forceUpdateRoads = true;
       scr.newRoadFlag = true;
       srRoadAdded.boolValue = true;

       SceneView.lastActiveSceneView.Repaint();
      }
     }

     // -------------------------------
     //       General Settings
     // -------------------------------

     else if (m_toolbarInt.intValue == 2)
     {
      EditorGUILayout.Space();
      // The General Settings drawer returns whether m_SerObj should be applied at the end of this
      // pass.
      applySerializedObject = ERGeneralSettingsGUI.DrawGUI(scr, this);
     }

     // -------------------------------
     //       Finalize
     // -------------------------------

     else if (m_toolbarInt.intValue == 3)
     {
      EditorGUILayout.Space();
      PublicTitle(" Build Settings", "http://www.roads-docs.example/v3/html/terrain_control.html", scr.menuTexs[3]);
      GUILayout.Space(20);

      // In edit mode the build options are shown. In the built state the raise, asset storage and
      // terrain smoothing tools are shown instead.
      if (!enableTerrainModification.boolValue)
      {
       // --- Unlock Terrains
       EditorGUILayout.HelpBox("The road network is in Edit Mode. Press the 'Build Terrain(s)' button to update the terrain according the road network shape.", MessageType.Info, true);
       GUILayout.Space(20);

       GUILayout.Space(20);

       srApplyHeights.boolValue = EditorGUILayout.Toggle(new GUIContent("Update Heightmap", ""), srApplyHeights.boolValue);
       srRemoveTrees.boolValue = EditorGUILayout.Toggle(new GUIContent("Remove Trees", ""), srRemoveTrees.boolValue);
       srRemoveDetailObjects.boolValue = EditorGUILayout.Toggle(new GUIContent("Remove Detail Objects", ""), srRemoveDetailObjects.boolValue);
       srApplySplatmaps.boolValue = EditorGUILayout.Toggle(new GUIContent("Update Terrain Splatmaps", ""), srApplySplatmaps.boolValue);
       srAddSOVegetation.boolValue = EditorGUILayout.Toggle(new GUIContent("Add Side Object Vegetation to Terrain", ""), srAddSOVegetation.boolValue);

       if (!scr.lodGroups) GUI.enabled = false;
       srLODGroupsEnabled.boolValue = EditorGUILayout.Toggle(new GUIContent("Build LOD Groups", ""), srLODGroupsEnabled.boolValue);
       GUI.enabled = true;

       EditorGUILayout.Space();
       if (GUILayout.Button("Build Terrain(s)"))
       {
        // After confirmation, a build with "Selected Roads Only" needs a selected road.
        // PrepareFinalDeformation then deforms the terrains. Setting enableTerrainModification
        // locks the other tabs, and terrainsUpdated makes the closing block copy the built surface
        // objects into scr.
        if (EditorUtility.DisplayDialog("EasyRoads3Dv3 Alert",
          "The Free version can deform the terrain and build the final road network only once. Switching back to Edit Mode is not possible.\n\nAre you sure you want to continue?", "Yes", "No"))
        {
         if ((scr.selectedRoadsOnly) && (scr.selectedRoad == null))
         {
          EditorUtility.DisplayDialog("Build Terrain(s)", "Build 'Selected Roads Only' is activated in the Inspector, " +
            "currently no road object is selected.\n\nPlease select a road first or uncheck 'Selected Roads Only'.", "close");
          return;
         }
         EditorUtility.DisplayProgressBar("Updating Terrain & Building Final Road Network...", "Preparing mesh data...", 0);
         ERModularToolkit.PrepareFinalDeformation(scr, this);

         enableTerrainModification.boolValue = true;
         EditorUtility.ClearProgressBar();

         terrainsUpdated = true;
        }
       }
       EditorGUILayout.Space();
      }
      else
      {

       GUILayout.Space(20);
       srRaiseNetwork.floatValue = EditorGUILayout.FloatField(new GUIContent("Raise Road Network", ""), srRaiseNetwork.floatValue);
       EditorGUILayout.Space();


       // Finalize road network
       EditorGUILayout.Space();

       if (GUILayout.Button("Store Mesh Assets in Project Folder"))
       {
        if (EditorUtility.DisplayDialog("Mesh Data Storage",
          "This will store the road network mesh data in the Project folder. Do you want to continue?", "yes", "no"))
        {
         ERModularToolkit.StoreInAssetsFolder(scr);
        }
       }
       EditorGUILayout.Space();


       EditorGUILayout.Space();
       EditorGUILayout.HelpBox("\n  Terrain Tools \n", MessageType.None, true);
       EditorGUILayout.Space();
       EditorGUILayout.Space();

       // The smoothing tools are drawn disabled. They run over every terrain and every regular
       // road that deforms the terrain; the surrounding pass is limited to the selected road when
       // srDoSelectedRoad is set.
       GUI.enabled = false;
       if (GUILayout.Button("Smoothen Indent Area"))
       {
        ERModularRoad[] eRModularRoad = FindObjectsOfType(typeof(ERModularRoad)) as ERModularRoad[];
        foreach (Terrain terrain in scr.terrainObjects)
        {
         if (terrain != null)
         {
          foreach (ERModularRoad rScr in eRModularRoad)
          {
           if (rScr.terrainDeformation && !rScr.isSideObject)
           {
            ERTerrainTools.TerrainSmooth(terrain, rScr, scr.terrainSmoothIndentDistance, 0, ref scr.indentSmoothStep);
           }
          }
         }
        }
       }

       EditorGUILayout.Space();
       scr.terrainSmoothSurroundingDistance = EditorGUILayout.FloatField("Surrounding Smooth Distance", scr.terrainSmoothSurroundingDistance);
       if (GUILayout.Button("Smoothen Surrounding Area"))
       {
        ERModularRoad[] eRModularRoad = FindObjectsOfType(typeof(ERModularRoad)) as ERModularRoad[];
        foreach (Terrain terrain in scr.terrainObjects)
        {
         if (terrain != null)
         {
          foreach (ERModularRoad rScr in eRModularRoad)
          {
           if (rScr.terrainDeformation && !rScr.isSideObject && (!srDoSelectedRoad.boolValue || rScr == scr.selectedRoad))
           {
            ERTerrainTools.TerrainSmooth(terrain, rScr, scr.terrainSmoothSurroundingDistance, 1, ref scr.surroundingSmoothStep);
           }
          }
         }
        }
       }
       GUI.enabled = true;

       EditorGUILayout.Space();
       // Critical road heights are reapplied, and the progress bar that this call may leave open
       // is cleared.
       if (GUILayout.Button("Reapply Critical Road Heights"))
       {
        ERModularToolkit.UpdateCriticalHeights(scr);
        EditorUtility.ClearProgressBar();
       }
      }

      // Finalize road network
      EditorGUILayout.Space();
      EditorGUILayout.HelpBox("\n  Finalize Road Network \n", MessageType.None, true);
      EditorGUILayout.Space();
      EditorGUILayout.Space();

      if (GUILayout.Button("Finalize"))
      {
       // remove random components from road objects
       string extraInfo = "";
       // Without a built terrain, the dialog adds that the terrain will not be adjusted.
       if (!scr.terrainDone)
        extraInfo = " The terrain will not be adjusted.\n\nThis option is also available after clicking the Build Terrain button.";
       if (EditorUtility.DisplayDialog("Finalize Road Network",
        "This will remove all script components from the Road Network objects." + extraInfo +
        "\n\nIt is recommended to backup the scene first and only do this before final builds." +
        "\n\nDo you want to continue?", "yes", "no"))
       {
        // Finalize strips the network's editor components with DestroyImmediate and no undo
        // record, starting with the road scripts.
        ERModularRoad[] netChildren = scr.gameObject.GetComponentsInChildren<ERModularRoad>();
        foreach (ERModularRoad roadScr in netChildren)
        {
         DestroyImmediate(roadScr);
        }

        // remove the SO's
        foreach (GameObject surfaceObject in scr.surfaceObjects)
        {
         // Surface objects that are prefab instances keep their GameObject but lose the collider,
         // filter and renderer and are hidden in the hierarchy. Other surface objects are
         // destroyed entirely.
         if (PrefabUtility.GetPrefabInstanceStatus(surfaceObject) != PrefabInstanceStatus.NotAPrefab)
         {
          // This is a prefab instance, just delete its components
          DestroyImmediate(surfaceObject.GetComponent<MeshCollider>());
          DestroyImmediate(surfaceObject.GetComponent<MeshFilter>());
          DestroyImmediate(surfaceObject.GetComponent<MeshRenderer>());
          surfaceObject.hideFlags = HideFlags.HideInHierarchy;
         }
         else
         {
          // this is not a prefab instance, delete it entirely
          DestroyImmediate(surfaceObject);
         }
        }

        ERSurfaceScript[] surfaceScrs = scr.gameObject.GetComponentsInChildren<ERSurfaceScript>();
        foreach (ERSurfaceScript surfaceScr in surfaceScrs)
        {
         if (PrefabUtility.GetPrefabInstanceStatus(surfaceScr.gameObject) != PrefabInstanceStatus.NotAPrefab)
         {
          // This is a prefab instance, just delete its components
          DestroyImmediate(surfaceScr.gameObject.GetComponent<MeshCollider>());
          DestroyImmediate(surfaceScr.gameObject.GetComponent<MeshFilter>());
          DestroyImmediate(surfaceScr.gameObject.GetComponent<MeshRenderer>());
          surfaceScr.gameObject.hideFlags = HideFlags.HideInHierarchy;
         }
         else
         {
          // this is not a prefab instance, delete it entirely
          DestroyImmediate(surfaceScr.gameObject);
         }
        }

        ERCrossingPrefabs[] crScripts = scr.gameObject.GetComponentsInChildren<ERCrossingPrefabs>();
        foreach (ERCrossingPrefabs crScr in crScripts)
        {
         DestroyImmediate(crScr);
        }

        ERCrossings[] cScripts = scr.gameObject.GetComponentsInChildren<ERCrossings>();
        foreach (ERCrossings c in cScripts)
        {
         DestroyImmediate(c);
        }

        ERRoundabouts[] rScripts = scr.gameObject.GetComponentsInChildren<ERRoundabouts>();
        foreach (ERRoundabouts c in rScripts)
        {
         DestroyImmediate(c);
        }

        ERConnectionParent[] connectionParentScripts = scr.gameObject.GetComponentsInChildren<ERConnectionParent>();
        foreach (ERConnectionParent cps in connectionParentScripts)
        {
         DestroyImmediate(cps);
        }

        // Terrain scripts are found in the whole scene, not only under the network, and are
        // removed as well.
        ERTerrain[] terrainScripts = FindObjectsOfType(typeof(ERTerrain)) as ERTerrain[];
        foreach (ERTerrain ts in terrainScripts)
        {
         DestroyImmediate(ts);
        }

        // side objects
        ERSideObjectInstance[] soiScrs = scr.gameObject.GetComponentsInChildren<ERSideObjectInstance>();
        foreach (ERSideObjectInstance soiScr in soiScrs)
        {
         DestroyImmediate(soiScr);
        }

        ERPrefabInstance[] pfiScrs = scr.gameObject.GetComponentsInChildren<ERPrefabInstance>();
        foreach (ERPrefabInstance pfiScr in pfiScrs)
        {
         DestroyImmediate(pfiScr);
        }

        ERSideObjectSection[] sosScrs = scr.gameObject.GetComponentsInChildren<ERSideObjectSection>();
        foreach (ERSideObjectSection sosScr in sosScrs)
        {
         DestroyImmediate(sosScr);
        }

        ERRoadNetworkObject[] ron = scr.gameObject.GetComponentsInChildren<ERRoadNetworkObject>();
        foreach (ERRoadNetworkObject ron1 in ron)
        {
         DestroyImmediate(ron1);
        }

        // Pending network edits are applied before the network component removes itself. The
        // return then skips the rest of the pass.
        if (m_SerObj.targetObject != null) m_SerObj.ApplyModifiedProperties();
        DestroyImmediate(scr);                           // Delete this script
        return;
       }
      }

      // In the built state, a selected road still gets its summary box, road event handling,
      // marker change checks and marker deletion.
      if (enableTerrainModification.boolValue)
      {
       if (scr.selectedRoad != null)
       {
        EditorGUILayout.Space();
        EditorGUILayout.HelpBox("\n  Selected Road:  " + scr.selectedRoad.gameObject.name +
          "       ( Total Length: " + scr.selectedRoad.totalDistanceString + " ) \n", MessageType.None, true);
        EditorGUILayout.Space();
        HandleRoadEvents(e);
        bool tmpSrMarkerChange = srMarkerChange.boolValue;
        CheckMarkerChange(ref tmpSrMarkerChange, e);
        srMarkerChange.boolValue = tmpSrMarkerChange;
        HandleMarkerDeletion(e);
       }
      }
     }

     // -------------------------------
     //       INTERSECTIONS
     // -------------------------------

     else if (m_toolbarInt.intValue == 4)
     {
      // The intersections tab is drawn entirely by ERIntersectionsGUI.
      ERIntersectionsGUI.DrawGUI(scr, this);
     }

     // -------------------------------
     //       SIDE OBJECTS
     // -------------------------------

     else if (m_toolbarInt.intValue == 5)
     {
      // The side objects tab shows its title and a notice that side objects are not available.
      EditorGUILayout.Space();
      PublicTitle(" Side Object Manager", "http://www.roads-docs.example/v3/html/side_objects.html", scr.menuTexs[5]);

      EditorGUILayout.Space();
      GUILayout.Label("Side Objects are not available in the free version");
      EditorGUILayout.Space();
     }

     // -------------------------------
     //       INFO
     // -------------------------------

     else if (m_toolbarInt.intValue == 6)
     {
      EditorGUILayout.Space();
      PublicTitle(" Info", "", scr.menuTexs[6]);
      GUILayout.Space(20);

      EditorGUILayout.BeginHorizontal();
      GUILayout.FlexibleSpace();
      string proVersion = "Pro";
      proVersion = "Free";
      GUILayout.Label(" EasyRoads3D " + proVersion + " v3.1.9f4");
      if (GUILayout.Button("i", GUILayout.Width(22)))
      {
       Application.OpenURL("http://www.roads-docs.example");
      }
      GUILayout.FlexibleSpace();
      EditorGUILayout.EndHorizontal();
      GUILayout.Space(10);

      EditorGUILayout.BeginHorizontal();
      GUILayout.FlexibleSpace();
      // The notifications setting is a serialized property and is stored by the closing apply.
      srShowNotifications.boolValue = EditorGUILayout.Toggle(new GUIContent("  Show Notifications", ""), srShowNotifications.boolValue);
      GUILayout.FlexibleSpace();
      EditorGUILayout.EndHorizontal();

      EditorGUILayout.Space();

      EditorGUILayout.BeginHorizontal();
      GUILayout.FlexibleSpace();
      if (GUILayout.Button("Online Documentation", GUILayout.Width(300), GUILayout.Height(22)))
      {
       Application.OpenURL("http://www.roads-docs.example/v3/manualv3.html");
      }
      GUILayout.FlexibleSpace();
      EditorGUILayout.EndHorizontal();

      // hotkeys & scene operations
      EditorGUILayout.BeginHorizontal();
      GUILayout.FlexibleSpace();
      if (GUILayout.Button("Hotkeys & Scene Operations", GUILayout.Width(300), GUILayout.Height(22)))
      {
       Application.OpenURL("http://www.roads-docs.example/v3/html/shortcuts.html");
      }
      GUILayout.FlexibleSpace();
      EditorGUILayout.EndHorizontal();

      GUILayout.Space(20);

      // A centered label style is created on each pass for the info text.
      GUIStyle topCentered = new GUIStyle(GUI.skin.label);
      topCentered.alignment = TextAnchor.MiddleCenter;
      topCentered.alignment = TextAnchor.MiddleCenter;

      EditorGUILayout.BeginHorizontal();
      GUILayout.FlexibleSpace();
      GUILayout.Label("Beta Notes", EditorStyles.boldLabel);
      GUILayout.FlexibleSpace();
      EditorGUILayout.EndHorizontal();

      EditorGUILayout.BeginHorizontal();
      GUILayout.FlexibleSpace();
      GUILayout.Label("Please visit our website for Beta info", topCentered);
      GUILayout.FlexibleSpace();
      EditorGUILayout.EndHorizontal();
      GUILayout.Space(5);

      EditorGUILayout.BeginHorizontal();
      GUILayout.FlexibleSpace();
      if (GUILayout.Button("View Beta Notes", GUILayout.Width(300), GUILayout.Height(22)))
      {
       Application.OpenURL("http://www.roads-docs.example/v3beta.php");
      }
      GUILayout.FlexibleSpace();
      EditorGUILayout.EndHorizontal();
     }

     GUILayout.Space(50);

     // --- Update Serialized Object of Modular Base
     if ((m_SerObj.targetObject != null) && (applySerializedObject)) m_SerObj.ApplyModifiedProperties();
     if (scr.selectedRoad != null)
     {
      if (m_SerRoad != null)
      {
       try
       {
        if (m_SerRoad.targetObject != null) m_SerRoad.ApplyModifiedProperties();
        else SetSerializedRoad(scr.selectedRoad, scr.selectedMarker);
       }
       catch
       {
        SetSerializedRoad(scr.selectedRoad, scr.selectedMarker);
       }
      }

      if (m_SerMarker != null)
      {
       try
       {
        if (m_SerMarker.targetObject != null) m_SerMarker.ApplyModifiedProperties();
        else SetSerializedRoad(scr.selectedRoad, scr.selectedMarker);
       }
       catch
       {
        SetSerializedRoad(scr.selectedRoad, scr.selectedMarker);
       }
      }
     }

     // Deformation objects collected during the pass are handed to the network as a new list, and
     // the local list is cleared.
     if (soDeformationObjects.Count > 0)
     {
      scr.soDeformationObjects = new List<GameObject>(soDeformationObjects);
      soDeformationObjects.Clear();
     }

     // update raise
     if ((scr.raise != scr.baseVector.y))
     {
      if ((scr.terrainDone))
      {
       scr.baseVector.y = scr.raise;
       Transform tmpTransform = scr.transform.Find("Connection Objects");
       if (tmpTransform.position != scr.baseVector)
       {
        tmpTransform.position = scr.baseVector;
       }

       tmpTransform = scr.transform.Find("Road Objects");
       if (tmpTransform.position != scr.baseVector)
       {
        tmpTransform.position = scr.baseVector;
       }
      }
     }

     // The network container's rotation and scale are pinned to stored values, so edits to them
     // are reverted on every pass.
     if (scr.transform.eulerAngles != containerVector3rot)
     {
      scr.transform.eulerAngles = containerVector3rot;
     }

     if (scr.transform.localScale != originalScale)
     {
      scr.transform.localScale = originalScale;
     }

     // After a build, the network's surface object list is replaced by the objects produced by the
     // terrain builder, and newSplatMapRestoreCode is set.
     if (terrainsUpdated)
     {
      scr.surfaceObjects.Clear();
      scr.surfaceObjects.AddRange(ERTerrainBuilder.surfaceObjects);
      scr.newSplatMapRestoreCode = true;
     }

     // The selected intersection preset is cleared whenever the network's toolbar index is not 2.
     if (scr.toolbarInt != 2)
     {
      scr.selectedIntersectionPreset = null;
     }

     // end GUI
     if ((GUI.changed) || (scr.roadUpdated))
     {
      // The material list prepared by the material controls is stored on the road here, after the
      // serialized objects have been applied.
      if (roadMaterialsChanged)
      {
       scr.selectedRoad.roadMaterials = tmpMaterials;
      }

      // A road created in this pass becomes the selection. All marker, node and connector
      // selections are cleared and the serialized objects are bound to it.
      if (newRoadScript)
      {
       scr.selectedRoad = newRoadScript;
       scr.selectedMarker = -1;
       scr.selectedMarkerNode = -1;
       scr.selectedExitRoad = -1;

       scr.selectedMarkerNodes.Clear();
       scr.selectedMarkerSONodes.Clear();
       scr.selectedObjects.Clear();
       scr.enableShapeNodeHandles = false;

       newRoadScript = null;
       scr.selectedConnectionScript = null;

       SetSerializedRoad(scr.selectedRoad, scr.selectedMarker);
      }

      if ((scr.roadUpdated) && (scr.selectedRoad != null))
      {
       if (updateRoadTypesFlag)
       {
        // After a width or sub segment change, undo is recorded for the road and its markers. The
        // previous default shape and its width, |last x - first x|, are saved. The default shape
        // and UVs are then regenerated, and roadShapeMatchCount becomes subSegments + 1.
        List<UnityEngine.Object> objects = new List<UnityEngine.Object>();
        objects.Add(scr.selectedRoad);
        for (int i = 0; i < scr.selectedRoad.markersExt.Count; i++)
        {
         objects.Add(scr.selectedRoad.markersExt[i]);
        }
        Undo.RecordObjects(objects.ToArray(), "Road Width Change");

        List<Vector2> previousRoadShape = new List<Vector2>(scr.selectedRoad.roadShape);
        float distancePreviousShape = Mathf.Abs(scr.selectedRoad.roadShape[scr.selectedRoad.roadShape.Count - 1].x -
         scr.selectedRoad.roadShape[0].x);
        ERRoadShapeTools.GetRoadShape(scr.selectedRoad.roadWidth, scr.selectedRoad.subSegments, ref scr.selectedRoad.roadShape,
         ref scr.selectedRoad.roadShapeUVs, ref scr.selectedRoad.roadShapeUVs2, -1f);
        scr.selectedRoad.roadShapeMatchCount = scr.selectedRoad.subSegments + 1;

        bool shapeChangesFlag = false;
        int answer = -1;
        float distanceRatio = 1f;

        for (int i = 0; i < scr.selectedRoad.markersExt.Count; i++)
        {
         // Markers whose shape equals the previous default simply take the new shape. The first
         // customized marker asks once: Ignore (0) keeps custom shapes, Use new width (1) replaces
         // them, and Apply proportionally (2) scales their x values by new width / old width.
         if (!ERTerrainTools.Vector2ListComparer(previousRoadShape, scr.selectedRoad.markersExt[i].roadShape))
         {
          if (!shapeChangesFlag)
          {
           answer = EditorUtility.DisplayDialogComplex("Custom Road Shape",
             "The road includes shape changes on one or more markers." +
             "\n\nIgnore the road width change for these markers, " +
             "use the new road width or apply the new road width proportionally to the customized width?",
             "Ignore", "Use new width", "Apply proportionally");

           shapeChangesFlag = true;

           if (answer == 2)
           {
            // For example, an old shape from x = 2.5 to -2.5 spans 5. A new width of 8 gives a
            // ratio of 1.6, so a customized node at x = 3 moves to 4.8.
            distanceRatio = scr.selectedRoad.roadWidth / distancePreviousShape;
           }
          }
          if (answer == 1)
          {
           scr.selectedRoad.markersExt[i].roadShape.Clear();
           scr.selectedRoad.markersExt[i].roadShape = new List<Vector2>(scr.selectedRoad.roadShape);
          }
          else if (answer == 2)
          {
           for (int j = 0; j < scr.selectedRoad.markersExt[i].roadShape.Count; j++)
           {
            Vector2 v = scr.selectedRoad.markersExt[i].roadShape[j];
            v.x *= distanceRatio;
            scr.selectedRoad.markersExt[i].roadShape[j] = v;
           }
          }
         }
         else
         {
          scr.selectedRoad.markersExt[i].roadShape.Clear();
          scr.selectedRoad.markersExt[i].roadShape = new List<Vector2>(scr.selectedRoad.roadShape);
         }
        }
       }
       // The update queue is run before the road is rebuilt and its side objects are refreshed.
       scr.UpdateQueue();
       scr.selectedRoad.UpdateRoad(false, false);
       ERModularToolkit.UpdateSideObjectsInScene(scr);
      }

      if (joinRoads) JoinSelectedRoads();
      else if (splitRoad) SplitNetwork();
      else if (insertIConnector) InsertIConnector();

      // Locking a road while locked objects are hidden drops it from the selection here, with undo
      // recorded on the network.
      if ((enableRoadRemoval))
      {
       Undo.RecordObject(scr, "Selection Change");
       scr.selectedRoad = null;
       scr.selectedMarker = scr.selectedRoadSOMarker = scr.selectedMarkerNode =
         scr.selectedExitRoad = soSectionListIndex = -1;
       scr.selectedMarkerNodes.Clear();
       scr.selectedMarkerSONodes.Clear();
       scr.selectedObjects.Clear();
      }

      // A road type change leaves no shape node selected once the pass completes.
      if (updateCriticalHeightsFlag)
      {
       scr.selectedMarkerSONode = scr.selectedMarkerNode = -1;
      }

      // A pending side object category and sub selection are committed to the network, and the
      // pending values are reset to -1.
      if (tmpSoCategoryInt != -1)
      {
       scr.soCategoryInt = tmpSoCategoryInt;
       scr.selSubSideObject = tmpSelSubSideObject;
       tmpSoCategoryInt = -1;
       tmpSelSubSideObject = -1;
      }
     }
    }
 }

}
}
