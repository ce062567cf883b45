/*
 * Attaches the selected road's first or last marker to a crossing connector found near the pointer
 * in the scene view. Each call resets the range fields and refreshes the nearest connector through
 * OQCOCDQCOO. When not dragging, it runs ODCCODQDCD. When ODQODCQODO is set and a valid connector
 * element exists, it joins the road end through OCCDDDCCDC.OQCOCODCCD and clears the selection.
 * State is shared through fields on this editor and on scr.
 */
using UnityEngine;
using UnityEditor;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    public partial class ODQQCOQDQD : Editor
    {
        
        public void OQCODDQQOC(Vector3 pos, bool ODQODCQODO, Event cEvent,
        EasyRoads3Dv3.ERModularBase scr, bool dragStageFlag)
        {
            // While this flag is set, the method returns before resetting anything, so the
            // previous range values stay in place.
            if (OCCDOQOOOQ.roadShapeVisualFlag) return;

            // These are cleared on every call so that values from an earlier event cannot leak
            // into this one.
            OODCOOOQDO = null;
            OODCOOOQDOElement = -1;
            roadMarkerWithinRange = -1; //reset it

            // The ref arguments receive the detected connector and its element index, and every
            // later check depends on them.
            OQCOCDQCOO(scr, scr.OCQDCOCDODScript, pos, ref ODDQCCQQDQ, ref ODDDOCOCOQ, ref ODDDOCOCOQElement);

            //When its not in drag mode, it should checked if the user is going to drop 'knots' or a road
            if (dragStageFlag == false)
            {
                ODCCODQDCD(ref pos, ODQODCQODO, cEvent, scr, this);
            }

            //Do not continue if a side object is selected and no snap connector is detected
            if (scr.OOCCOCQODO != null)
            {
                if (scr.OOCCOCQODO.isSideObject)
                {
                    if (ODDDOCOCOQ != null)
                    {
                        if (ODDDOCOCOQ.isSnapConnector == false)
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }

            //build detect point for XT or spaceObjects
            if (ODQODCQODO && (((scr.OOCCOCQODO != null && scr.OODOQODCCO != -1) || OQQCDQDDCO != null) && ODDDOCOCOQ != null && ODDDOCOCOQElement != -1))
            {                

                //----------------MODULAR ROADS
                if (OQQCDQDDCO != null && scr.OOCCOCQODO == null) 
                {
                    OCODOODCCC();
                    scr.OCQDCOCDODScript = null;
                }

                // Only an end marker qualifies: with five markers, index 0 or index 4.
                if (scr.OODOQODCCO == 0 || scr.OOCCOCQODO.markersExt.Count - 1 == scr.OODOQODCCO)
                {
                    // The start marker joins only when no start prefab is already attached.
                    if (!detachFlag && ODQODCQODO && scr.OODOQODCCO == 0 && scr.OOCCOCQODO.startPrefabScript == null)
                    {
                        // Both objects are registered before any change, so one undo reverts the
                        // split on each.
                        Undo.RegisterCompleteObjectUndo(scr.OOCCOCQODO, "Split Road");
                        Undo.RegisterCompleteObjectUndo(ODDDOCOCOQ, "Split Road");
                        scr.OOCCOCQODO.nodeWithinRange = scr.OODOQODCCO; //the road determines its a split
                        OCCDDDCCDC.OQCOCODCCD(scr.OOCCOCQODO, ODDQCCQQDQ, ODDDOCOCOQ, ODDDOCOCOQElement, true, true, false);
                        OOOQDDOQQC = ODDQCCQQDQ;
                        if (ODDDOCOCOQ.isIConnector) scr.OOCCOCQODO.OOCDQDQQDO(false, false);
                        scr.OOCCOCQODO = null;
                        scr.selectedExitRoad = scr.selectedRoadSOMarker = soSectionListIndex = scr.OODOQODCCO = -1;
                        scr.selectedObjects.Clear();

                        // Clearing this local copy skips the prefab connection step further down
                        // for this call.
                        ODQODCQODO = false;
                        scr.dirtyOnSceneBool = false;
                    }
                    else if (!detachFlag && ODQODCQODO && scr.OOCCOCQODO.markersExt.Count - 1 == scr.OODOQODCCO && scr.OOCCOCQODO.endPrefabScript == null)
                    {
                        Undo.RegisterCompleteObjectUndo(scr.OOCCOCQODO, "Split Road");
                        Undo.RegisterCompleteObjectUndo(ODDDOCOCOQ, "Split Road");
                        scr.OOCCOCQODO.nodeWithinRange = scr.OODOQODCCO; //the road determines its a split
                        bool startFlag = false;
                        // Passing false joins the end marker instead of the start marker.
                        OCCDDDCCDC.OQCOCODCCD(scr.OOCCOCQODO, ODDQCCQQDQ, ODDDOCOCOQ, ODDDOCOCOQElement, startFlag, false, false);
                        OOOQDDOQQC = ODDQCCQQDQ;
                        if (ODDDOCOCOQ.isIConnector) scr.OOCCOCQODO.OOCDQDQQDO(false, false);
                        scr.OOCCOCQODO = null;
                        scr.OODOQODCCO = scr.selectedRoadSOMarker = soSectionListIndex = scr.selectedExitRoad = -1;
                        scr.selectedObjects.Clear();

                        ODQODCQODO = false;
                        scr.dirtyOnSceneBool = false;
                    }
                } 
            } 

            // Both conditions are always evaluated here, and both must hold for prefabs to be
            // connected.
            if (scr.OCQDCOCDODScript != null & ODQODCQODO)
            {
                OQOOOODDCD(pos, scr, this); //connect prefabs...
            }


        }


    }

}
