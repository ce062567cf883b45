/*
 * Draws the side-object section of the road inspector: a collapsible header, a category toolbar,
 * and one row for each side-object entry in the selected category. Each row binds its entry to
 * m_serSORoad through SetSerializedRoadSO and writes the toggle and foldout state through
 * rso_active and rso_toggleActive. Those changes are applied once the row is drawn. If the entry's
 * active flag then differs from the value read at the start of the row, the code records undo
 * state, updates the marker data for activation or deactivation, and checks the selected marker's
 * side-object index.
 */
using EasyRoads3Dv3;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using UnityEngine;

namespace EasyRoads3Dv3Editor
{
    public partial class ODQCQCQCCD : Editor
    {
        public void ODOQDOOQDQ(Event cEvent)
        {
            #region Road Side Objects
            bool prevSideObjState = m_showRoadSideObjects.boolValue;
            m_showRoadSideObjects.boolValue = OOOOOQOCQQ(m_showRoadSideObjects.boolValue, " Side Objects", "http://www.roadtools.example/EasyRoads3D/v3/html/scene.html#QOQDQOOQDDQOOQ");
            // This runs only on the frame the header is opened or closed, so holding Shift on that
            // click collapses the other inspector sections.
            if (prevSideObjState != m_showRoadSideObjects.boolValue)
            {
                //Collapse sections
                if (cEvent.shift)
                {
                    m_roadOptions.boolValue = m_markerOptions.boolValue = m_markerSOOptions.boolValue = m_roadTerrainOptions.boolValue = m_camFlyOver.boolValue = false;
                }
            }

            if (m_showRoadSideObjects.boolValue)
            {
                #region Draw road SideObject section

                GUILayout.Space(10);
                scr.soRoadCategoryInt = GUILayout.Toolbar(scr.soRoadCategoryInt, soCategoriesStrings, GUILayout.Width(EditorGUIUtility.currentViewWidth - 45), GUILayout.Height(30));
                GUILayout.Space(10);
                int count = 0;
                // count tallies only the rows actually drawn for the current category, and the
                // empty-state label below depends on it.
                for (int i = 0; i < scr.OCCQDDCDOD.soDataExt.Count; i++)
                {

                    bool previous = scr.OCCQDDCDOD.soDataExt[i].active;
                    bool active_RoadSO = scr.OCCQDDCDOD.soDataExt[i].active;

                    bool continueSO = true;
                    bool markerSOModified = false;
                    if (scr.OCCQDDCDOD.soDataExt[i].sideObject == null)
                    {
                        // A missing side-object reference is looked up again by the entry's id. If
                        // that lookup also returns null, the row is skipped for this frame instead
                        // of throwing.
                        scr.OCCQDDCDOD.soDataExt[i].sideObject = ODQOOOQCDQ.OQCQOCQOQD(scr.OCCQDDCDOD.soDataExt[i].id, scr.QOQDQOOQDDQOOQ);
                        if (scr.OCCQDDCDOD.soDataExt[i].sideObject == null)
                        {
                            Debug.Log("Missing side objects: Please report with information about the last steps taken");
                            continueSO = false;
                        }
                    }
                    if (continueSO)
                    {
                        // Entries outside the selected toolbar category are not drawn, and their
                        // active state cannot change here.
                        if (scr.OCCQDDCDOD.soDataExt[i].sideObject.category == scr.soRoadCategoryInt)
                        {
                            count++;
                            EditorGUILayout.BeginHorizontal();
                            if (scr.OCCQDDCDOD.soDataExt[i].active)
                            {
                                //Draw Active Toggle
                                active_RoadSO = EditorGUILayout.Toggle(active_RoadSO, GUILayout.Width(15));
                                // This is true whenever the box is ticked, not only when it
                                // changes, so an active row rebinds and refreshes the serialized
                                // object on every repaint before the foldout reads
                                // rso_toggleActive.
                                if (active_RoadSO != previous || active_RoadSO)
                                {
                                    //Revert back, make active after setting marker values
                                    SetSerializedRoadSO(i, true);

                                    // Update pulls the freshly bound entry's values into the
                                    // serialized properties so the writes below apply to this
                                    // entry and not the previous row's.
                                    m_serSORoad.Update();

                                    markerSOModified = true;
                                    rso_active.boolValue = active_RoadSO;

                                    GUILayout.Label(new GUIContent("", "Deactivate or edit this side object"), GUILayout.Width(15));

                                    //Draw Expand Foldout (Active Only)
                                    bool prevEditRoadSOToggle = rso_toggleActive.boolValue;                                                                        
                                    rso_toggleActive.boolValue = EditorGUILayout.Foldout(rso_toggleActive.boolValue, new GUIContent(scr.OCCQDDCDOD.soDataExt[i].sideObject.name, "Deactivate or edit this side object"));
                                    //When expanded synch to data
                                    if (prevEditRoadSOToggle != rso_toggleActive.boolValue && rso_toggleActive.boolValue)
                                    {
                                        OOQQCDDQCC.SynchSoData(scr.OCCQDDCDOD.soDataExt[i]);
                                    }
                                }
                            }
                            else
                            {
                                //Draw Active Toggle
                                active_RoadSO = EditorGUILayout.ToggleLeft(new GUIContent("  " + scr.OCCQDDCDOD.soDataExt[i].sideObject.name, "Activate this side object"), active_RoadSO);
                                // Here previous is false, so this fires only when the box has just
                                // been ticked. For example, false to true binds and writes, while
                                // an untouched row does no serialized work.
                                if (active_RoadSO != previous || active_RoadSO)
                                {
                                    SetSerializedRoadSO(i, true);
                                    m_serSORoad.Update();

                                    markerSOModified = true;
                                    rso_active.boolValue = active_RoadSO;
                                }
                            }

                            EditorGUILayout.EndHorizontal();
                            
                            // DisplayRoadSoControls sets this through its ref parameter when an
                            // edited value needs the scene refreshed.
                            bool road_markerSOModified = false;
                            //Draw Side Object Parameters                            
                            if (active_RoadSO)
                            {
                                // Parameter controls need the local toggle, the serialized active
                                // flag and the expanded foldout all to be true.
                                if (rso_active.boolValue)
                                {
                                    if (rso_toggleActive.boolValue)
                                    {
                                        DisplayRoadSoControls(scr.OCCQDDCDOD.soDataExt[i], scr.OCCQDDCDOD, i, ref road_markerSOModified, true);
                                    }
                                }
                            }
                            
                            // Changes are applied only when this row bound the serialized object,
                            // and only if its target still exists.
                            if (markerSOModified && m_serSORoad.targetObject != null)
                            {
                                m_serSORoad.ApplyModifiedProperties();
                            }

                            //Update scene
                            if (road_markerSOModified)
                            {
                                // Both calls receive the edited side object, and the scene view is
                                // repainted afterwards so the result shows without waiting for
                                // another event.
                                OQOCQQDOOQ.ODDQOCDQDO(scr, scr.OCCQDDCDOD, scr.OCCQDDCDOD.soDataExt[i].sideObject);
                                OQOCQQDOOQ.OQODOOOCQC(scr, scr.OCCQDDCDOD, scr.OCCQDDCDOD.soDataExt[i].sideObject);
                                SceneView.lastActiveSceneView.Repaint();
                            }

                            // This compares the flag after ApplyModifiedProperties with the value
                            // read before drawing, so it detects a toggle made on this frame.
                            if (previous != scr.OCCQDDCDOD.soDataExt[i].active)
                            {
                                // The list holds every marker, each marker's non-null side-object
                                // entries and scr. Only the deactivation branch records it for
                                // undo.
                                List<UnityEngine.Object> markersToRecord = new List<UnityEngine.Object>();
                                foreach (ERMarkerExt marker in scr.OCCQDDCDOD.markersExt)
                                {
                                    markersToRecord.Add(marker);
                                    foreach (ERSOMarkerExt sOMarker in marker.soData)
                                    {
                                        if (sOMarker != null) markersToRecord.Add(sOMarker);
                                    }
                                }
                                markersToRecord.Add(scr);

                                //Set Data to active, Create Marker Data, Set Serialized Data to Visible
                                if (scr.OCCQDDCDOD.soDataExt[i].active)
                                {
                                    // Pending marker side-object edits are written first so they
                                    // are not lost before the road data is changed.
                                    if (m_serERSOMarker != null && m_serERSOMarker.targetObject != null)
                                    {
                                        //Always apply since applied elsewhere
                                        m_serERSOMarker.ApplyModifiedProperties();
                                    }

                                    // Activation records scr and takes a full undo snapshot of
                                    // scr.OCCQDDCDOD before the call below alters it.
                                    Undo.RecordObject(scr, "Activate Side Object");
                                    Undo.RegisterCompleteObjectUndo(scr.OCCQDDCDOD, "Activate Side Object");
                                    
                                    // The call's result sets m_roadUpdated directly, so it can
                                    // also clear a flag set earlier this frame.
                                    m_roadUpdated.boolValue = OQOCQQDOOQ.OQQCOCQCOO(scr.OCCQDDCDOD, scr.OCCQDDCDOD.soDataExt[i].sideObject);
                                    SetSerializedSOMarker(scr.OCCQDDCDOD, scr.OQQCDOODQD, r_selectedSO.intValue);
                                                                    
                                }
                                //Set Data to unactive, Remove Marker Data, Set Serialized Data to Null
                                else
                                {
                                    Undo.RecordObjects(markersToRecord.ToArray(), "Deactivate Side Object");
                                    
                                    // The call may set rebuildRoad through its ref parameter. The
                                    // result can only raise m_roadUpdated, never clear it.
                                    bool rebuildRoad = false; 
                                    OQOCQQDOOQ.OOCQQQDCCO(scr.OCCQDDCDOD, scr.OCCQDDCDOD.soDataExt[i].sideObject, ref rebuildRoad);
                                    if (rebuildRoad) m_roadUpdated.boolValue = true;
                                    
                                    // Clearing the reference makes the null check above skip
                                    // applying on a later activation until SetSerializedSOMarker
                                    // binds it again.
                                    m_serERSOMarker = null;
                                }

                                //Double check marker SO index in data
                                if (scr.OQQCDOODQD > 0)
                                {
                                    // Deactivation can shrink a marker's soData. For example,
                                    // selectedSO 2 with only 2 entries left is out of range, so it
                                    // resets to 0. Index 0 of OQQCDOODQD is never checked.
                                    if (scr.OCCQDDCDOD.selectedSO >= scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData.Count)
                                    {
                                        scr.OCCQDDCDOD.selectedSO = 0;
                                    }
                                }
                            }
                        }
                    }
                }
                
                //Side objects listing
                if (scr.OCCQDDCDOD.soDataExt.Count == 0 || count == 0)
                {
                    GUILayout.Label("  No Side Objects Available");
                }

                GUILayout.Space(30);

                #endregion
            }
            #endregion
        }
    }
}
