/*
 * Draws the road markers near the scene camera and drives editing of one marker at a time.
 * OCDCODDDCC runs once per scene event: it resets the hover state, calls OQODQDDOCD, calls
 * OOQQQOCQDD unless a drag stage is running, splits a selected end marker onto a prefab, and
 * finally calls OCCQQDOCOQ. OOQQQOCQDD draws the markers, chooses the hovered or selected marker,
 * shows move, rotate or shape-scale handles for it, adds markers on shift-drag, detaches connected
 * ends and moves the other selected markers by the same offset. The two methods share static state
 * such as OODDCDCQQO, OCCCODDQOC, ODCOCCDCDD, detachFlag, hotControlFlag and emptyMarkersFlag,
 * which carries over between events.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using EasyRoads3Dv3;

//Object - road object
//Marker - road object spline node
//Node - road spline position (outer left, outer right)

namespace EasyRoads3Dv3Editor
{
    public partial class ODQCQCQCCD : Editor
    {
        //ODRoad Markers//////////////////////
        //
        public void OCDCODDDCC(Vector3 pos, bool OCCCQQQQCQ, Event cEvent, ERModularBase scr, bool dragStageFlag)
        {
            ////Road Marker SO Selected//////////
            OCOCCCOCQD = null;
            // -1 means no element; the index is only filled in again by code further down or by a
            // later event.
            OCOCCCOCQDElement = -1;
            // Reset on every event; OOQQQOCQDD sets it again only when the nearest marker lies
            // within the pick radius.
            roadMarkerWithinRange = -1;

            //get starting road
            OQODQDDOCD(scr, scr.OQCOODCOCQScript, pos, ref ODDDDCOCCQ, ref OOQDDCQDQO, ref OOQDDCQDQOElement);  //ODDDDCOCCQ - start point prefab

            // During a drag stage nothing is drawn or edited, so OODDCDCQQO and the handles keep
            // their state from the previous event.
            if (!dragStageFlag)
            {
                // pos is passed by ref, so a terrain snap applied while moving the marker also
                // changes the position used below for adding a marker.
                OOQQQOCQDD(ref  pos, OCCCQQQQCQ, cEvent, scr);
            }

            // A selected side object skips both the split and the add-marker steps for this event.
            if (scr.OCCQDDCDOD != null) { if (scr.OCCQDDCDOD.isSideObject) return; }

            ///SEARCH for Drag End Position///
            if (OCCCQQQQCQ &&
                ((scr.OCCQDDCDOD != null && scr.OQQCDOODQD != -1) || ODOOOCQQCO != null) &&
                OOQDDCQDQO != null &&
                OOQDDCQDQOElement != -1
                )
            {
                //ROD deleted while ROD mouse down
                if (ODOOOCQQCO != null && scr.OCCQDDCDOD == null) { OQQQDQOODQ(); scr.OQCOODCOCQScript = null; }

                ///SELECTED END NODE///
                if (scr.OQQCDOODQD == 0 || scr.OCCQDDCDOD.markersExt.Count - 1 == scr.OQQCDOODQD)
                {
                    //SPLIT PREFAB STARTS////
                    if (!detachFlag &&
                    OCCCQQQQCQ != false &&
                    scr.OQQCDOODQD == 0 &&
                    scr.OCCQDDCDOD.startPrefabScript == null) //start ROD
                    {
                        // Both the road and the prefab OOQDDCQDQO are registered before
                        // OOCQDDOCOO.ODDCCOOCDO changes them, so a single undo restores the two
                        // together.
                        Undo.RegisterCompleteObjectUndo(scr.OCCQDDCDOD, "Split Road");
                        Undo.RegisterCompleteObjectUndo(OOQDDCQDQO, "Split Road");
                        // nodeWithinRange is set to the selected end index, here always 0, before
                        // the split call.
                        scr.OCCQDDCDOD.nodeWithinRange = scr.OQQCDOODQD;
                        // The start split passes true, true, false; the end split below passes
                        // false, false, false.
                        EasyRoads3Dv3.OOCQDDOCOO.ODDCCOOCDO(scr.OCCQDDCDOD, ODDDDCOCCQ, OOQDDCQDQO, OOQDDCQDQOElement, true, true, false);
                        // The working marker position takes ODDDDCOCCQ, the start point that
                        // OQODQDDOCD returned.
                        OODDCDCQQO = ODDDDCOCCQ;
                        // For an isIConnector prefab the road also runs OCDQDDOCOO(false, false)
                        // straight after the split.
                        if (OOQDDCQDQO.isIConnector) scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                        // The selection is dropped once the road has been split, so the next event
                        // starts with no selected road or marker.
                        scr.OCCQDDCDOD = null;
                        // Both selection indices go back to -1 in one chained assignment.
                        scr.OQQCDOODQD = scr.selectedRoadSOMarker = -1;
                        scr.selectedObjects.Clear();
                        // Clearing the local flag stops the add-marker step at the end of this
                        // method from running in the same event as the split.
                        OCCCQQQQCQ = false;

                        // dirtyOnSceneBool is cleared after the split.
                        scr.dirtyOnSceneBool = false;
                    }//SPLIT PREFAB ENDS////
                    //SPLIT PREFAB STARTS////
                    else if (!detachFlag &&
                        OCCCQQQQCQ != false &&
                        scr.OCCQDDCDOD.markersExt.Count - 1 == scr.OQQCDOODQD &&
                        scr.OCCQDDCDOD.endPrefabScript == null) //end ROD
                    {
                        // Same undo registration as the start case, for the last marker of a road
                        // that has no endPrefabScript.
                        Undo.RegisterCompleteObjectUndo(scr.OCCQDDCDOD, "Split Road");
                        Undo.RegisterCompleteObjectUndo(OOQDDCQDQO, "Split Road");
                        scr.OCCQDDCDOD.nodeWithinRange = scr.OQQCDOODQD;
                        // Unlike the start case, the end split passes false for this argument and
                        // for the one after it.
                        bool clamp = false;
                        EasyRoads3Dv3.OOCQDDOCOO.ODDCCOOCDO(scr.OCCQDDCDOD, ODDDDCOCCQ, OOQDDCQDQO, OOQDDCQDQOElement, clamp, false, false);
                        OODDCDCQQO = ODDDDCOCCQ;
                        if (OOQDDCQDQO.isIConnector) scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                        scr.OCCQDDCDOD = null;
                        scr.OQQCDOODQD = scr.selectedRoadSOMarker = -1;
                        scr.selectedObjects.Clear();
                        OCCCQQQQCQ = false;

                        scr.dirtyOnSceneBool = false;
                    }//SPLIT PREFAB ENDS////
                }//SELECETD END NODE//
            }

            //////Add Marker to end of road/////////
            if (scr.OQCOODCOCQScript != null && OCCCQQQQCQ)
            {
                // Runs only while scr.OQCOODCOCQScript is set and the flag was not cleared by a
                // split above; the editor itself is passed along.
                OCCQQDOCOQ(pos, scr, this);
            }
            //////Add Marker to end of road/////////
        }


        ////Calculate position of Road Marker  for adding new road marker on click////////
        public static void OOQQQOCQDD(ref Vector3 hitPos, bool OCCCQQQQCQ, Event cEvent, ERModularBase scr)
        {
            /////Road Markers//
            if (emptyMarkersFlag) return; //function gives false results because of failed Unity functions

            // Keeps the working position as it was before any handle moved it, so the code can
            // tell later whether the marker was moved.
            Vector3 positionPrior;
            // Large sentinel, so that the first drawn marker always becomes the first nearest
            // candidate.
            float roadMarkerDistance = 100000f;
            // Pick radius. It stays 5 if no marker is near, otherwise it takes the camera-scaled
            // value of the nearest marker.
            float handleSize = 5f;
            Vector3 closestPosition = Vector3.zero;
            float distance = 100000f, distancePrior, dis2D, handleSizeF;
            Vector3 endPoint;
            // Blue-grey tint with 0.9 alpha used for marker spheres.
            Color white = new Color(0.35f, 0.5f, 0.9f, 0.9f);
            Handles.color = white;
            int roadMarker00 = -1;
            ERModularRoad roadWithinRangeSelected = null;
            Vector3 roadMarkerPosition = Vector3.zero;
            // Markers keep full opacity up to 75% of markerDistance and fade over the last 25%;
            // with markerDistance 400, the fade runs from 300 to 400.
            float markerDistanceScale = scr.markerDistance * 0.75f;
            float markerDistanceScaleFade = scr.markerDistance * 0.25f;

            float percentageDistScale = 0f;
            int i0 = 0;

            // Walks every road script; null entries are skipped, but i0 still advances at the
            // bottom.
            while (i0 < roadScripts.Count) ////road scripts
            {
                if (roadScripts[i0] != null)
                {
                    ///Check if road within terrain fow display///
                    if (!roadScripts[i0].bounds.Contains(camPos)) { i0++; continue; }
                    // With onlyShowSelectedRoad on, other roads are hidden, but only while a road
                    // is selected.
                    if (scr.onlyShowSelectedRoad && roadScripts[i0] != scr.OCCQDDCDOD && scr.OCCQDDCDOD != null) { i0++; continue; }

                    white = new Color(0.35f, 0.5f, 0.9f, 0.9f);
                    Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.9f);

                    // Each marker is tested against the mouse ray and drawn if it is close enough.
                    for (int i = 0; i < roadScripts[i0].markersExt.Count; i++)
                    {
                        distancePrior = 100000f;
                        if (roadScripts[i0].markersExt[i] != null)
                        {
                            // distancePrior is the gap between the marker and the point that
                            // OODOQDOQDC returns for the rayStart–rayEnd segment, and it acts as
                            // the marker's distance from the mouse.
                            endPoint = EasyRoads3Dv3.ODDQQCQQCO.OODOQDOQDC(rayStart, rayEnd, roadScripts[i0].markersExt[i].position);
                            distancePrior = Vector3.Distance(endPoint, roadScripts[i0].markersExt[i].position);
                        }
                        else
                        {
                            // Setting the flag makes every later call return at the top, so the
                            // dialog appears only once and nothing more is drawn.
                            emptyMarkersFlag = true;
                            if (EditorUtility.DisplayDialog("EasyRoads3Dv3 Error", "Empty markers found - do NOT save the scene, close it and try reopening it. Please report with details of the processes prior to this error message", "Report", "Close"))
                            {
                                // The first dialog button opens an external page in the browser;
                                // in both cases drawing stops.
                                Application.OpenURL("http://www.support-site.example/contact1.php");
                            }
                            return;
                        }

                        // Markers farther than markerDistance from the ray are neither drawn nor
                        // pickable.
                        if (distancePrior < scr.markerDistance)
                        {
                            // Despite its name, dis2D is the full 3D distance from the camera to
                            // the marker.
                            dis2D = Vector3.Distance(camPos, roadScripts[i0].markersExt[i].position);
                            // Past 30 units, size and alpha grow and fade with distance; closer
                            // than that, the sphere shrinks toward zero.
                            if (dis2D > 30)
                            {
                                // Capping at markerDistance keeps the fade at or above 0. With
                                // markerDistance 400 and distance 350, alpha is
                                // 0.9*(1-50/100)=0.45.
                                if (dis2D > scr.markerDistance) dis2D = scr.markerDistance;
                                if (dis2D >= markerDistanceScale) percentageDistScale = 0.9f * (1 - ((dis2D - markerDistanceScale) / markerDistanceScaleFade));
                                else percentageDistScale = 0.9f;
                                // Far size runs from about 0.85 up to 1.95 at the cap; with
                                // markerDistance 400 and distance 200 it is 0.85+0.55=1.4.
                                handleSizeF = 0.85f + (1.1f * (dis2D / scr.markerDistance));
                                Handles.color = new Color(0.35f, 0.5f, 0.9f, percentageDistScale);
                            }
                            else
                            {
                                // Near size: 0.15 at the camera up to 1.015 at 30 units.
                                handleSizeF = 0.15f + (0.865f * (dis2D / 30f));
                                Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.9f);
                            }

                            // markerScale scales every marker sphere on top of the distance-based
                            // size.
                            Handles.SphereCap(0, roadScripts[i0].markersExt[i].position, roadScripts[i0].transform.rotation, handleSizeF * scr.markerScale);

                            // Tracks the marker closest to the ray; while OCCCQQQQCQ is set no
                            // candidate is recorded, so nothing is hovered.
                            if (roadMarkerDistance > distancePrior && !OCCCQQQQCQ)
                            {
                                // Recomputes the same ray distance as above and stores it as the
                                // best so far.
                                closestPosition = EasyRoads3Dv3.ODDQQCQQCO.OODOQDOQDC(rayStart, rayEnd, roadScripts[i0].markersExt[i].position);
                                distancePrior = Vector3.Distance(closestPosition, roadScripts[i0].markersExt[i].position);
                                roadMarkerDistance = distancePrior;

                                // Pick radius grows with camera distance: with markerDistance 400
                                // and distance 80, it is 0.25+4.75*0.2=1.2.
                                if (dis2D > scr.markerDistance) handleSize = 5;
                                else handleSize = 0.25f + (4.75f * (dis2D / scr.markerDistance));

                                // Only the marker index is stored; the road it belongs to is kept
                                // separately in roadWithinRangeSelected.
                                roadMarker00 = i;
                                roadWithinRangeSelected = roadScripts[i0];
                                roadMarkerPosition = roadScripts[i0].markersExt[i].position;
                            }
                        }//end marker distance            
                    }//end road marker

                    ///critcal points debug///
                    if (scr.displayCriticalPoints)
                    {
                        // Debug display of the road's vecsBelowTerrain points as red spheres,
                        // sized by camera distance.
                        Handles.color = Color.red;
                        for (int cp1 = 0; cp1 < roadScripts[i0].vecsBelowTerrain.Count; cp1++)
                        {
                            dis2D = Vector3.Distance(camPos, roadScripts[i0].vecsBelowTerrain[cp1]);
                            if (dis2D > 30)
                            {
                                // For example, at 230 units the size is 0.1+1=1.1; within 30 units
                                // it grows linearly from 0 to 0.3.
                                handleSizeF = 0.1f + (1f * (dis2D / 230f));
                            }
                            else
                            {
                                handleSizeF = 0.0f + (0.3f * (dis2D / 30f));
                            }
                            Handles.SphereCap(0, roadScripts[i0].vecsBelowTerrain[cp1], roadScripts[i0].transform.rotation, handleSizeF);
                        }
                    }

                }//endif scriptnull
                i0++;
            }//road scripts

            // The nearest marker counts as hovered only when its ray distance is under the pick
            // radius for its own camera distance.
            if (roadMarkerDistance < handleSize)
            {
                roadMarkerWithinRange = roadMarker00;
            }

            ////Road Marker SO Alerts////////
            Vector3 closestMarkerHitPosPrior = Vector3.zero;
            // Vector3.zero here means that no marker is selected, so a selected marker lying
            // exactly at the world origin is treated the same as no selection by the handle check
            // below.
            if (scr.OCCQDDCDOD != null && scr.OQQCDOODQD >= 0 && scr.OCCQDDCDOD.markersExt.Count > 0)
            {
                // Clamps a stale selected index, for example after markers were removed, to the
                // last marker and writes it back to scr.
                if (scr.OQQCDOODQD >= scr.OCCQDDCDOD.markersExt.Count) scr.OQQCDOODQD = scr.OCCQDDCDOD.markersExt.Count - 1;
                closestMarkerHitPosPrior = scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].position;
            }
            
            ODCOCCDCDD = -1;
            bool selectedRoadMarkerWithinRange = false;
            // A hovered marker takes focus over the selected one, but only if it is also closer
            // than OOQDCCCQCO.
            if (roadWithinRangeSelected != null &&
                roadMarkerDistance < handleSize &&
                roadMarkerDistance < OOQDCCCQCO)
            {
                if (roadWithinRangeSelected.markersExt.Count > 0)
                {
                    OCCCODDQOC = roadWithinRangeSelected;
                    ODCOCCDCDD = roadMarker00;
                    OODDCDCQQO = OCCCODDQOC.markersExt[ODCOCCDCDD].position;
                    selectedRoadMarkerWithinRange = true;
                }
            }
            else if (scr.OCCQDDCDOD != null && scr.OQQCDOODQD != -1)
            {
                if (scr.OCCQDDCDOD.markersExt.Count > 0)
                {
                    OCCCODDQOC = scr.OCCQDDCDOD;
                    ODCOCCDCDD = scr.OQQCDOODQD;
                    OODDCDCQQO = OCCCODDQOC.markersExt[ODCOCCDCDD].position;
                }
            }
            else
            {
                // With neither a hovered nor a selected marker, nothing is highlighted and no
                // handles are drawn.
                OCCCODDQOC = null;
                ODCOCCDCDD = -1;
            }
            if (OCCCODDQOC != null && OCCCODDQOC.markersExt.Count > 0)
            {
                Handles.color = new Color(0.55f, 0.7f, 0.85f, 0.9f);
                // dis2D is reused as the highlight and free-move handle size:
                // 1+1.1*d/markerDistance past 30 units, 0.3+0.865*d/30 closer in.
                dis2D = Vector3.Distance(camPos, OODDCDCQQO);
                if (dis2D > 30)
                {
                    dis2D = 1f + (1.1f * (dis2D / scr.markerDistance));
                }
                else
                {
                    dis2D = 0.3f + (0.865f * (dis2D / 30f));
                }
                // The highlight sphere is hidden while OCCCQQQQCQ is set.
                if (OCCCODDQOC != null && !OCCCQQQQCQ)
                {
                    Handles.SphereCap(0, OCCCODDQOC.markersExt[ODCOCCDCDD].position, OCCCODDQOC.transform.rotation, dis2D * scr.markerScale);
                }

                Handles.color = Color.yellow;
                // Snapshot taken before any handle runs; a difference later means a handle or snap
                // moved the marker.
                positionPrior = OODDCDCQQO;

                // Handles appear only for a selected marker, and only when no ERModular object
                // script, side-object marker, marker node or SO node is selected and terrainDone
                // is false.
                if (scr.ODDCQCCQDQScript == null && closestMarkerHitPosPrior != Vector3.zero && scr.selectedRoadSOMarker == -1 && !scr.terrainDone && scr.selectedMarkerNode == -1 && scr.selectedMarkerSONode == -1)
                //not iconnector and not road SO selected, etc
                {

                    // The handles always edit the selected marker, replacing any hovered position
                    // chosen above.
                    OODDCDCQQO = closestMarkerHitPosPrior;
                    Vector3 handlePosition;
                    Quaternion afterQuat;
                    if (scr.handleSelection == 1 &&     //handles on
                        scr.positionHandleSelection == 0)  //free move selected
                    {
                        // Control IDs taken just before and just after the handle bracket the IDs
                        // it uses; a hotControl between them, or an event the handle used up, sets
                        // hotControlFlag.
                        int controlID = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                        bool eventUsed = Event.current.type == EventType.Used;
                        OODDCDCQQO = Handles.FreeMoveHandle(OODDCDCQQO, Quaternion.identity, dis2D, Vector3.zero, Handles.RectangleCap);
                        int controlID2 = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                        bool eventUsed2 = !eventUsed && Event.current.type == EventType.Used;
                        if ((controlID < GUIUtility.hotControl && GUIUtility.hotControl < controlID2) || eventUsed2)
                        {
                            hotControlFlag = true;
                        }
                        else
                        {
                            hotControlFlag = false;
                        }
                    }
                    else if (scr.handleSelection == 1 &&     //handles on
                             scr.positionHandleSelection == 1)  //translation direction
                    {
                        // The handle orientation is rebuilt only when markerChange is set, which a
                        // mouse-up sets; otherwise the stored positionHandleQuat is reused from
                        // earlier events.
                        if (mouseUpEvent) markerChange = true;
                        if (markerChange)
                        {
                            // The axes follow the marker direction, or direction1 when markerDirXZ
                            // is on.
                            handlePosition = OCCCODDQOC.markersExt[ODCOCCDCDD].direction;

                            if (scr.markerDirXZ)
                            {
                                handlePosition = OCCCODDQOC.markersExt[ODCOCCDCDD].direction1;
                            }
                            // At the last marker of a road that has an end prefab, the direction
                            // is reversed before building the rotation.
                            if (ODCOCCDCDD == OCCCODDQOC.markersExt.Count - 1 && OCCCODDQOC.endPrefabScript != null)
                            {
                                handlePosition *= -1;
                            }
                            Vector3 euler = EasyRoads3Dv3.OOCQDDOCOO.GetEulerAngles(handlePosition);

                            positionHandleQuat = Quaternion.identity;
                            positionHandleQuat.eulerAngles = euler;
                            afterQuat = positionHandleQuat;
                        }
                        int controlID = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                        bool eventUsed = Event.current.type == EventType.Used;
                        // PositionHandle returns the dragged position, which becomes the new
                        // working position.
                        OODDCDCQQO = Handles.PositionHandle(OODDCDCQQO, positionHandleQuat);
                        int controlID2 = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                        bool eventUsed2 = !eventUsed && Event.current.type == EventType.Used;
                        if ((controlID < GUIUtility.hotControl && GUIUtility.hotControl < controlID2) || eventUsed2)
                        {
                            hotControlFlag = true;
                        }
                        else
                        {
                            hotControlFlag = false;
                        }
                    }
                    else if (scr.handleSelection == 2)   //rotation direction
                    {

                        // The rotation handle shows the marker heading, with z set to the negated
                        // marker rotation; the stored value is negated back below.
                        Vector3 euler = EasyRoads3Dv3.OOCQDDOCOO.GetEulerAngles(OCCCODDQOC.markersExt[ODCOCCDCDD].direction);

                        euler.z = -OCCCODDQOC.markersExt[ODCOCCDCDD].rotation;
                        Quaternion tempQ = Quaternion.identity;
                        tempQ.eulerAngles = euler;
                        afterQuat = tempQ;

                        int controlID = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                        bool eventUsed = Event.current.type == EventType.Used;
                        // Only the rotation is edited; OODDCDCQQO is used as the pivot and is not
                        // changed.
                        tempQ = Handles.RotationHandle(tempQ, OODDCDCQQO);
                        int controlID2 = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                        bool eventUsed2 = !eventUsed && Event.current.type == EventType.Used;
                        if ((controlID < GUIUtility.hotControl && GUIUtility.hotControl < controlID2) || eventUsed2)
                        {
                            hotControlFlag = true;
                        }
                        else
                        {
                            hotControlFlag = false;
                        }

                        // Nothing is written unless the handle actually changed the rotation.
                        if (afterQuat != tempQ)
                        {
                            Vector3 euler2 = tempQ.eulerAngles;
                            // Maps 0..360 to -180..180, so 350 becomes -10.
                            if (euler2.z > 180) euler2.z = euler2.z - 360;
                            // With terrainDeformation on, the tilt is limited to ±30; a drag to 40
                            // is stored as rotation -30 after the sign flip.
                            if (euler2.z > 30 && OCCCODDQOC.terrainDeformation) euler2.z = 30;
                            else if (euler2.z < -30 && OCCCODDQOC.terrainDeformation) euler2.z = -30;
                            Undo.RecordObject(OCCCODDQOC.markersExt[ODCOCCDCDD], "Road Marker Rotation");
                            OCCCODDQOC.markersExt[ODCOCCDCDD].rotation = euler2.z * -1;

                            // Passes the new rotation on to the other selected objects through
                            // mode 1.
                            UpdateSelectedObjectsOnScene(scr, 1, Vector3.zero, OCCCODDQOC.markersExt[ODCOCCDCDD].rotation, false, 0);
                        }
                    }
                    else if (scr.handleSelection == 3) //shape edit
                    {
                        #region  shape & costal scale
                        // Repeats the handleSelection check and also requires a selected road and
                        // an in-range marker index.
                        if (scr.handleSelection == 3 && scr.OCCQDDCDOD != null && scr.OQQCDOODQD != -1 && scr.OQQCDOODQD < scr.OCCQDDCDOD.markersExt.Count)
                        {
                            //shape edit
                            //create list of clips
                            List<ERSOMarkerExt> gettingScaled = new List<ERSOMarkerExt>();
                            // Only side objects with objectType 1 on this marker are scaled.
                            for (int i = 0; i < scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData.Count; i++)
                            {
                                if (scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData[i].sideObject.objectType == 1)
                                    gettingScaled.Add(scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData[i]);
                            }

                            if (gettingScaled.Count > 0)
                            {
                                handlePosition = scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].direction;
                                // Turns the direction 90° in the horizontal plane: (x,y,z) becomes
                                // (z,0,-x), so (0,0,1) gives (1,0,0), a sideways axis.
                                handlePosition = new Vector3(handlePosition.z, 0, -handlePosition.x);
                                Vector3 euler = EasyRoads3Dv3.OOCQDDOCOO.GetEulerAngles(handlePosition);

                                positionHandleQuat = Quaternion.identity;
                                positionHandleQuat.eulerAngles = euler;
                                afterQuat = positionHandleQuat;

                                int controlID = GUIUtility.GetControlID(hashCode, FocusType.Passive);
                                bool eventUsed = Event.current.type == EventType.Used;

                                // Previous slider values, kept so the change made in this event
                                // can be computed.
                                float scalerFloatXT = scalerFloatX;
                                float scalerFloatYT = scalerFloatY;


                                // GetHandleSize keeps the sliders a constant size on screen.
                                float size = HandleUtility.GetHandleSize(scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].position) * 1f;
                                float snap = 0.5f;
                                Handles.color = Color.white;
                                scalerFloatX = Handles.ScaleSlider(scalerFloatX, scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].position, handlePosition, positionHandleQuat, size, snap);
                                // One slider scales across the road, the other scales vertically.
                                scalerFloatY = Handles.ScaleSlider(scalerFloatY, scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].position, Vector3.up, positionHandleQuat, size, snap);
                                if (scalerFloatXT != scalerFloatX || scalerFloatYT != scalerFloatY)
                                {
                                    // If both sliders changed in one event, only X is applied.
                                    if (scalerFloatXT != scalerFloatX)
                                    {
                                        // The scale factor is one plus this event's slider change,
                                        // and it multiplies into the node values. Slider steps
                                        // 1.0→1.1→1.2 give two factors of 1.1, so x grows to 1.21
                                        // times.
                                        float scaleF = 1 + (scalerFloatX - scalerFloatXT);
                                        foreach (ERSOMarkerExt scaling in gettingScaled)
                                        {
                                            // Each side object is recorded for undo before its
                                            // nodes are scaled.
                                            Undo.RecordObject(scaling, "Scale Shape");
                                            for (int i = 0; i < scaling.nodeList.Count; i++)
                                            {
                                                // Vector2 is a value type, so each node is copied,
                                                // scaled and written back into the list.
                                                Vector2 nodeTemp = scaling.nodeList[i];
                                                nodeTemp.x = nodeTemp.x * scaleF;
                                                scaling.nodeList[i] = nodeTemp;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        float scaleF = 1 + (scalerFloatY - scalerFloatYT);
                                        foreach (ERSOMarkerExt scaling in gettingScaled)
                                        {
                                            Undo.RecordObject(scaling, "Scale Shape");
                                            for (int i = 0; i < scaling.nodeList.Count; i++)
                                            {
                                                Vector2 nodeTemp = scaling.nodeList[i];
                                                nodeTemp.y = nodeTemp.y * scaleF;
                                                scaling.nodeList[i] = nodeTemp;
                                            }
                                        }

                                    }

                                    // After scaling, the road runs OCDQDDOCOO(false, false), then
                                    // the side objects in the scene are refreshed.
                                    scr.OCCQDDCDOD.OCDQDDOCOO(false, false);
                                    ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
                                }
                            }
                        }
                        #endregion
                    }

                    // A moved marker on a road with snapToTerrain is adjusted by scr.ODOOQCQDDC
                    // before it is used.
                    if ((OODDCDCQQO != closestMarkerHitPosPrior) && (OCCCODDQOC.snapToTerrain))
                    {
                        scr.ODOOQCQDDC(ref OODDCDCQQO);
                    }
                }


                //2nd condition fixes placing marker error on end node when 1st marker dragged out & then placed where end node currently positions
                if (OODDCDCQQO != closestMarkerHitPosPrior && shiftKey && shiftDragAddMarkerFlag)
                {
                    // Markers can only be added at the first or last marker of a road that is not
                    // a closed track.
                    if (!OCCCODDQOC.closedTrack && (ODCOCCDCDD == 0 || OCCCODDQOC.markersExt.Count - 1 == ODCOCCDCDD))
                    {
                        // Both scr and the road are recorded so the selection change and the new
                        // marker undo together.
                        Undo.RecordObject(scr, "Add Marker");
                        Undo.RegisterCompleteObjectUndo(OCCCODDQOC, "Add Marker");
                        // The OCQDCQDQCQ path is used for roads with at most one marker or a
                        // selected index above 0; the start handler is used otherwise, and the
                        // returned index becomes the selection.
                        if(OCCCODDQOC.markersExt.Count <= 1 || scr.OQQCDOODQD > 0) scr.OQQCDOODQD = OCCCODDQOC.OCQDCQDQCQ(OODDCDCQQO, ODCOCCDCDD);
                        else scr.OQQCDOODQD = OCCCODDQOC.HandleAddMarkerAtStart(OODDCDCQQO, ODCOCCDCDD);
                        
                        // Clearing both flags limits each shift-drag to a single new marker;
                        // returning skips the move and detach logic for this event.
                        shiftKey = false;
                        shiftDragAddMarkerFlag = false;
                        return;
                    }
                }

                //FINALLY//////                  
                bool selectedStart = false;
                // Both flags must end up true for the marker move to be applied; a connected end
                // that stays near its prefab leaves one of them false.
                bool selectedEnd = false;
                // Detach checks run only while a road is selected and OCCCQQQQCQ is set.
                if (scr.OCCQDDCDOD != null && OCCCQQQQCQ)
                {
                    //event - disconnects from iprefab on marker node selection
                    //if start
                    if (scr.OQQCDOODQD == 0 && scr.OCCQDDCDOD.startPrefabScript != null)
                    {
                        // Segment -1 is treated as not connected, so the start end moves freely.
                        if (scr.OCCQDDCDOD.startConnectionSegment != -1)
                        {
                            // The prefab's crossing element centre for this segment is converted
                            // to world space to measure how far the marker was dragged.
                            ERCrossingElement endPointPosition = scr.OCCQDDCDOD.startPrefabScript.crossingElements[scr.OCCQDDCDOD.startConnectionSegment];
                            endPoint = scr.OCCQDDCDOD.startPrefabScript.transform.TransformPoint(endPointPosition.centerPoint);
                            distance = Vector3.Distance(OODDCDCQQO, endPoint);

                            // Detach threshold of 5 units: at 4.9 the end stays attached and the
                            // marker is not moved; at 6 it detaches and the move goes through.
                            if (distance > 5)
                            {
                                Undo.RecordObject(scr.OCCQDDCDOD, "Disconnect Road");
                                GameObject rdGO = scr.OCCQDDCDOD.startPrefabScript.transform.gameObject;
                                // The prefab is told to drop this segment; the trailing 0 marks
                                // the start side, and the end side below passes 0 the same way.
                                scr.OCCQDDCDOD.startPrefabScript.OOOQOQDODQ(scr.OCCQDDCDOD.startConnectionSegment, 0);
                                // An iConnector prefab handles the detach itself through
                                // OQOOODQCOC with 0 for the start side; other prefabs have both
                                // ends of the link cleared here.
                                if (scr.OCCQDDCDOD.startPrefabScript.isIConnector)
                                {
                                    distance = Vector3.Distance(OODDCDCQQO, endPoint);
                                    scr.OCCQDDCDOD.startPrefabScript.OQOOODQCOC(scr.OCCQDDCDOD.startConnectionSegment, 0);
                                }
                                else
                                {
                                    scr.OCCQDDCDOD.startPrefabScript = null;
                                    scr.OCCQDDCDOD.startConnectionSegment = 0;
                                    endPointPosition.connectedRoad = null;
                                    endPointPosition.connectedMarker = -1;
                                    if (rdGO.GetComponent<ERCrossings>())
                                    {
                                        ERCrossings crossing = rdGO.GetComponent<ERCrossings>();
                                        // T crossings with tStraightBending are recomputed after
                                        // losing a road.
                                        if (crossing.tCrossing && crossing.tStraightBending) crossing.OQDQQCQDDQ(false, true);
                                    }
                                }
                                selectedStart = true;
                                // detachFlag blocks the split steps in OCDCODDDCC, so a road just
                                // detached is not attached again at once.
                                detachFlag = true;
                            }
                        }
                        else
                        {
                            selectedStart = true;
                        }
                    }
                    else
                    {
                        // Any marker that is not a connected start counts as free at the start
                        // side.
                        selectedStart = true;
                    }

                    // Mirrors the start case for the last marker; a single-marker road goes
                    // through both checks. Unlike the start case, there is no -1 segment check
                    // here.
                    if (scr.OQQCDOODQD == scr.OCCQDDCDOD.markersExt.Count - 1 && scr.OCCQDDCDOD.endPrefabScript != null)
                    {
                        ERCrossingElement endPointPosition = scr.OCCQDDCDOD.endPrefabScript.crossingElements[scr.OCCQDDCDOD.endConnectionSegment];
                        endPoint = scr.OCCQDDCDOD.endPrefabScript.transform.TransformPoint(endPointPosition.centerPoint);
                        distance = Vector3.Distance(OODDCDCQQO, endPoint);
                        if (distance > 5)
                        {
                            Undo.RecordObject(scr.OCCQDDCDOD, "Disconnect Road");
                            GameObject rGO = scr.OCCQDDCDOD.endPrefabScript.transform.gameObject;
                            scr.OCCQDDCDOD.endPrefabScript.OOOQOQDODQ(scr.OCCQDDCDOD.endConnectionSegment, 0);
                            if (scr.OCCQDDCDOD.endPrefabScript.isIConnector)
                            {
                                // The end side passes 1 to OQOOODQCOC, where the start side passed
                                // 0.
                                scr.OCCQDDCDOD.endPrefabScript.OQOOODQCOC(scr.OCCQDDCDOD.endConnectionSegment, 1);
                            }
                            else
                            {
                                scr.OCCQDDCDOD.endPrefabScript = null;
                                scr.OCCQDDCDOD.endConnectionSegment = 0;
                                endPointPosition.connectedRoad = null;
                                endPointPosition.connectedMarker = -1;
                                if (rGO.GetComponent<ERCrossings>())
                                {
                                    ERCrossings crossing = rGO.GetComponent<ERCrossings>();
                                    if (crossing.tCrossing && crossing.tStraightBending) crossing.OQDQQCQDDQ(false, true);
                                }
                            }
                            selectedEnd = true;
                            detachFlag = true;
                        }
                    }
                    else
                    {
                        // Any marker that is not a connected end counts as free at the end side.
                        selectedEnd = true;
                    }
                }
                //FINALLY//////
                if (OODDCDCQQO != positionPrior && selectedStart && selectedEnd && scr.OQQCDOODQD != -1)
                {
                    // The marker is never placed below scr.terrainY.
                    if (OODDCDCQQO.y < scr.terrainY) OODDCDCQQO.y = scr.terrainY;

                    // Undo is recorded on the marker object before its position is overwritten.
                    Undo.RecordObject(scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD], "Marker Position Change");
                    scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].position = OODDCDCQQO;

                    // Holding Ctrl, or a marker with followTerrainContours, snaps it to the
                    // terrain, and the snapped point is also written back to the caller through
                    // hitPos.
                    if (cEvent.control || scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].followTerrainContours)
                    {
                        Vector3 tempV = scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].position;
                        scr.ODOOQCQDDC(ref tempV);
                        scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].position = OODDCDCQQO = tempV;
                        hitPos = tempV;
                    }

                    // The same offset moves the other selected markers; dragging from (10,0,5) to
                    // (12,0,5) adds (2,0,0) to each.
                    Vector3 transFormPos = OODDCDCQQO - positionPrior;
                    //Transform selected objects in og road
                    if (scr.selectedObjects.Count > 0)
                    {
                        // With only one selection entry, that entry is tied to the road being
                        // edited.
                        if (scr.selectedObjects.Count == 1 && scr.selectedObjects[0] != null)
                        {
                            if (scr.selectedObjects[0].roadScr != scr.OCCQDDCDOD)
                            {
                                scr.selectedObjects[0].roadScr = scr.OCCQDDCDOD;
                            }
                        }

                        // All markers of every selected road are collected so the whole move
                        // undoes as one step; a null entry clears the selection list.
                        List<Object> undo = new List<Object>();
                        foreach (SelectedObject selectedObject in scr.selectedObjects)
                        {
                            if (selectedObject != null)
                            {
                                foreach (ERMarkerExt markerExt in selectedObject.roadScr.markersExt)
                                {
                                    undo.Add(markerExt);
                                }
                            }
                            else
                            {
                                scr.selectedObjects.Clear();
                                break;
                            }
                        }
                        // The undo group is recorded only if the selection is still non-empty.
                        if (scr.selectedObjects.Count > 0) Undo.RecordObjects(undo.ToArray(), "Marker Position Change");

                        for (int i = 0; i < scr.selectedObjects.Count; i++)
                        {
                            for (int j = 0; j < scr.selectedObjects[i].markers.Count; j++)
                            {
                                // The marker already moved above is skipped, so it does not get
                                // the offset twice.
                                if (scr.selectedObjects[i].roadScr != scr.OCCQDDCDOD || scr.selectedObjects[i].markers[j] != scr.OQQCDOODQD) //avoid recursive
                                {
                                    // Indices beyond a road's marker count are ignored.
                                    if (scr.selectedObjects[i].roadScr.markersExt.Count > scr.selectedObjects[i].markers[j]) scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[j]].position += transFormPos;
                                }
                            }

                            // Each affected road runs OCOODODQOQ with the selected index before
                            // OCDQDDOCOO.
                            scr.selectedObjects[i].roadScr.OCOODODQOQ(false, scr.OQQCDOODQD);
                            scr.selectedObjects[i].roadScr.OCDQDDOCOO(false, false);  //replace to update selected objects + sos in other roads
                        }
                    }
                    //Transform selected objects in og road
                }

            }//null

        }

        /// <summary>
        /// Returns true only when splinePoints is null and markers is exactly 1; (null, 1) gives
        /// true, while (null, 2) or (an empty list, 1) give false.
        /// </summary>
        public static bool CheckOCQQOQCQDQ(List<Vector3> splinePoints, int markers)
        {
            if (splinePoints != null || markers != 1) return false;
            return true;
        }
    }


}
