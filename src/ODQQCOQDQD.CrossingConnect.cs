/*
 * Editor scene-view logic for joining roads to crossing prefabs: drawing their handles, finding
 * the element under the mouse, and creating or extending a road from a crossing element.
 * OQCOCDQCOO runs during scene drawing. It scans every entry in prefabScripts against the mouse
 * ray, draws sphere and disc handles, and picks the nearest open crossing element. It then shows a
 * snap preview, shows a free-move handle, or clears its ref outputs. OQOOOODDCD uses static state
 * that the hover pass fills in, such as OODCCDOQDD, the active crossing on the base script and the
 * snap target ODDDOCOCOQ, so it depends on that pass having run first. It creates a new two-marker
 * road from the active element, or moves or deletes the road currently being drawn.
 */
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;
using EasyRoads3Dv3;
using UnityEditor.SceneManagement;

namespace EasyRoads3Dv3Editor 
{
    public partial class ODQQCOQDQD : Editor {

        public static bool CheckOQCQDCQQDC(List<Vector3> splinePoints, int markers)
        {
            // Returns true only in one case: the list is null and markers equals exactly 1. Any
            // non-null list, or any other marker count, gives false.
            if (splinePoints != null || markers != 1) return false;
            else return true;
        }

        /*****
        OQCOCDQCOO - mouse over green handles
        *****/
        public static void OQCOCDQCOO(ERModularBase scr, ERCrossingPrefabs sourceCrossing, Vector3 pos, ref Vector3 ODDQCCQQDQ, ref ERCrossingPrefabs ODDDOCOCOQ, ref int targetElement)
        {
            // prefabScript, tmpC and prefabPos record the nearest candidate element found during
            // the scan. tmpC stays -1 when nothing qualifies.
            ERCrossingPrefabs prefabScript = null;
            int tmpC = -1;
            Vector3 prefabPos = Vector3.zero;
            // cmpDist starts far above any real distance, so the first candidate always replaces
            // it. It is then lowered to each closer candidate's distance.
            float cmpDist = 100000;
            float handleScale = 5f;
            float tmp1 = 0, tmp2 = 0;
            float tmp3 = 0;
            float handleScaleFromDist = 0;
            bool visibleFlag = false;
            Vector3 pos2 = Vector3.zero;

            // These static fields are reset on every call, so a hover result from the previous
            // frame never carries over.
            OQDOODDQCQ = null;
            OCOCDCODQO = 1000;

            Vector3 intersection;
            Vector3 centerPosition = pos;
            Vector3 rayStart2 = rayStart;
            Vector3 rayEnd2 = rayEnd;

            // When a road end is selected and ODQODCQODO is set, the test ray is moved to pass
            // through that end marker, keeping the mouse ray's direction and stretching 5000 units
            // each way. Distances are then measured from the marker instead of the cursor.
            if (scr.OOCCOCQODO != null && scr.OOCCOCQODO.markersExt.Count > 0 && scr.OODOQODCCO != -1 && ODQODCQODO) {
                centerPosition = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position;
                Vector3 dir = (rayStart - rayEnd).normalized;
                rayStart2 = centerPosition + (dir * 5000);
                rayEnd2 = centerPosition + (-dir * 5000);
            }

            for (int i = 0; i < prefabScripts.Count; i++)
            {
                if (prefabScripts[i] != null) {

                    // The distance between the helper's result and the prefab position (tmp2) is
                    // used as how far the ray passes from the prefab. Every later threshold in the
                    // loop compares against it.
                    intersection = EasyRoads3Dv3.OQDCCQOOOC.OCQOCDDQQD(rayStart2, rayEnd2, prefabScripts[i].transform.position);
                    tmp2 = Vector3.Distance(intersection, prefabScripts[i].transform.position);
                    // visibleFlag only gates element candidacy further down. Prefabs whose ray
                    // distance is more than 200 still draw handles but cannot supply a nearest
                    // element.
                    if (tmp2 > 200) visibleFlag = false;
                    else visibleFlag = true;

                    // Prefabs farther from the ray than scr.markerDistance are skipped completely,
                    // with no handles and no candidates.
                    if (tmp2 < scr.markerDistance) {

                        Handles.color = Color.yellow;
                        tmp1 = Vector3.Distance(camPos, prefabScripts[i].transform.position);
                        // Sphere size grows with camera distance up to 30 units and then stays at
                        // 1. For example, at 15 units it is 0.65 + 0.35 × 0.5 = 0.825.
                        if (tmp1 > 30) handleScaleFromDist = 1;
                        else handleScaleFromDist = 0.65f + 0.35f * (tmp1 / 30f);
                        // Snap connectors never get the yellow body sphere.
                        if (!prefabScripts[i].isSnapConnector) {
                            Handles.SphereHandleCap (0, prefabScripts[i].transform.position, prefabScripts[i].transform.rotation, handleScaleFromDist * scr.markerScale, EventType.Repaint);
                            }
                        // The hover test runs when the ray is within 9 units or when
                        // scr.OQDOODDQCQScript is set.
                        if ((tmp2 < 9 || scr.OQDOODDQCQScript != null) && !prefabScripts[i].isSnapConnector) 
                        {
                            // tmp1 is reused here as the hover threshold. It is 2 beyond
                            // markerDistance, otherwise 1 + 1.75 × (camera distance /
                            // markerDistance). For example, 40 of 100 gives 1.7.
                            if (tmp1 > scr.markerDistance) tmp1 = 2f;
                            else tmp1 = 1f + (1.75f*(tmp1/scr.markerDistance));

                            // Hovering a prefab body only counts when no road end is being
                            // dragged. Only prefabs whose parent carries no ERCrossingPrefabs get
                            // the enlarged sphere and are stored in OQDOODDQCQ.
                            if (tmp2 < tmp1 && (scr.OOCCOCQODO == null || !ODQODCQODO)) {
                                if (prefabScripts[i].transform.parent.GetComponent<ERCrossingPrefabs>() == null) {
                                    Handles.color = Color.yellow;
                                    handleScaleFromDist = handleScaleFromDist * 1.5f;
                                    Handles.SphereHandleCap (0, prefabScripts[i].transform.position, prefabScripts[i].transform.rotation, handleScaleFromDist * scr.markerScale, EventType.Repaint);
                                    OQDOODDQCQ = prefabScripts[i].gameObject;
                                }
                            }

                            else if (prefabScripts[i].isFlexConnector && scr.OOCCOCQODO != null && scr.OOCCOCQODO.markersExt.Count > 0 && scr.OODOQODCCO != -1 && tmp2 < prefabScripts[i].snapRadius) {

                                Vector3 connectionPoint = prefabScripts[i].transform.position;
                                Vector3 snapPoint;
                                Vector3 p2, p4;
                                // Index 0 takes the first markers of the road, and any other index
                                // takes the last ones. p2 is the end marker, snapPoint is its
                                // neighbour, and p4 is the third marker, or snapPoint again when
                                // the road has only two.
                                if (scr.OODOQODCCO == 0) {
                                    p2 = scr.OOCCOCQODO.markersExt[0].position;
                                    snapPoint = scr.OOCCOCQODO.markersExt[1].position;
                                    if (scr.OOCCOCQODO.markersExt.Count > 2) p4 = scr.OOCCOCQODO.markersExt[2].position;
                                    else p4 = snapPoint;
                                }
                                else {
                                    p2 = scr.OOCCOCQODO.markersExt[scr.OOCCOCQODO.markersExt.Count - 1].position;
                                    snapPoint = scr.OOCCOCQODO.markersExt[scr.OOCCOCQODO.markersExt.Count - 2].position;
                                    if (scr.OOCCOCQODO.markersExt.Count > 2) p4 = scr.OOCCOCQODO.markersExt[scr.OOCCOCQODO.markersExt.Count - 3].position;
                                    else p4 = snapPoint;
                                }
                                Vector3 markerPos = prefabScripts[i].transform.position;
                                jb = ERConnectionSibling.GetAngleControlPoint(markerPos, p2, snapPoint, p4);
                                // The control point is converted into the prefab's local space
                                // before its angle is measured against local forward around the up
                                // axis. The result is subtracted from 360.
                                jb = prefabScripts[i].transform.InverseTransformPoint(jb);
                                ja = 360 - EasyRoads3Dv3.QDDDQODDQDQDQDD.ODCOCDQCDD(jb, Vector3.forward, Vector3.up);

                                // The disc is blue and iz records this prefab only when the
                                // crossing script accepts the selected road at that angle.
                                // Otherwise the disc is red.
                                if (prefabScripts[i].crossingsScript.OOCQCQQDCO(scr.OOCCOCQODO, ja)) {
                                    iz = prefabScripts[i];
                                    Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.35f);
                                }
                                else {
                                    Handles.color = new Color(1f, 0f, 0f, 0.35f);
                                }
                                Handles.DrawSolidDisc(connectionPoint, Vector3.up, prefabScripts[i].snapRadius);
                            }
                        }

                        for (int e = 0; e < prefabScripts[i].crossingElements.Count; e++)
                        {                            
                            if (scr.OOCCOCQODO != null) {
                                if (prefabScripts[i].isSceneObject && 
                                    ((scr.OOCCOCQODO.roadShapeMatchCount == prefabScripts[i].crossingElements[e].roadShapeMatchCount || prefabScripts[i].isIConnector || prefabScripts[i].isFlexConnector) ||
                                    (prefabScripts[i].isSnapConnector && scr.OOCCOCQODO.roadType == prefabScripts[i].crossingElements[e].roadType))) Handles.color = new Color(0.25f, 0.78f, 0.26f, 1);
                                else {
                                    Handles.color = Color.red;
                                }
                            }
                            else Handles.color = new Color(0.25f, 0.78f, 0.26f, 1);
                            
                            pos2 = prefabScripts[i].transform.TransformPoint(prefabScripts[i].crossingElements[e].tmpCenterPoint);

                            // A zero tmpCenterPoint is treated as unset. Such elements get no
                            // sphere and never become candidates.
                            if (prefabScripts[i].crossingElements[e].connectedRoad == null && prefabScripts[i].crossingElements[e].tmpCenterPoint != Vector3.zero) {
                                tmp1 = Vector3.Distance(camPos, pos2);
                                if (tmp1 > 30) handleScaleFromDist = 0.75f;
                                else handleScaleFromDist = 0.2f + 0.55f * (tmp1 / 30f);
                                Handles.SphereHandleCap (0, pos2, prefabScripts[i].transform.rotation, handleScaleFromDist * scr.markerScale, EventType.Repaint);
                            }

                            // Because && binds before ||, an element qualifies in one of two ways.
                            // It is unconnected on a visible prefab, or it is the element already
                            // connected to the selected road at the selected end index. In both
                            // cases it also needs a set center point.
                            if ((visibleFlag && prefabScripts[i].crossingElements[e].connectedRoad == null ||
                                prefabScripts[i].crossingElements[e].connectedRoad == scr.OOCCOCQODO && e == scr.OODOQODCCO) &&
                                prefabScripts[i].crossingElements[e].tmpCenterPoint != Vector3.zero) {

                                intersection = EasyRoads3Dv3.OQDCCQOOOC.OCQOCDDQQD(rayStart2, rayEnd2, pos2);
                                tmp2 = Vector3.Distance(intersection, pos2);

                                // The comparison is strict, so on equal distances the element
                                // scanned first wins. OOCOCODDDCPosition and OCOCDCODQO are kept
                                // in step with the local best.
                                if (tmp2 < cmpDist) {
                                    prefabScript = prefabScripts[i];
                                    tmpC = e;
                                    OOCOCODDDCPosition = prefabPos = pos2;
                                    cmpDist = OCOCDCODQO = tmp2;
                                    // tmp1 holds whichever distance was computed most recently
                                    // above. For example, 20 of a markerDistance of 100 gives 0.5
                                    // + 2.5 × 0.2 = 1.0. The value caps at 3.
                                    if (tmp1 > scr.markerDistance) handleScale = 3;
                                    else
                                        handleScale = 0.5f + 2.5f * (tmp1 / scr.markerDistance);

                                }
                            }

                            // Elements with rotationPriority also show a fixed-size grey sphere at
                            // their alignment handle.
                            if (prefabScripts[i].crossingElements[e].rotationPriority) {
                                Handles.color = new Color(0.75f, 0.8f, 0.81f, 1);
                                pos2 = prefabScripts[i].transform.TransformPoint(prefabScripts[i].crossingElements[e].alignmentHandleVec);
                                Handles.SphereHandleCap (0, pos2, prefabScripts[i].transform.rotation, 0.5f * scr.markerScale, EventType.Repaint);

                            }
                        }
                    }
                }
            }

            // The snap branch needs a candidate within 3 units, ODQODCQODO set, and one of two
            // things: a selected road end, or an active crossing that differs from the nearest
            // one.
            if (cmpDist < 3 && ODQODCQODO && ((scr.OOCCOCQODO != null && scr.OODOQODCCO != -1) || (scr.OCQDCOCDODScript != null && scr.OCQDCOCDODScript != prefabScript)) && tmpC != -1)
            {
                ERModularRoad road = scr.OOCCOCQODO;
                // With no road selected, the road being drawn (OQQCDQDDCO) is used instead.
                if (road == null) road = OQQCDQDDCO;
                if (road != null) 
                {
                    // Closed tracks never snap, and shape or type compatibility is checked again
                    // for the chosen element.
                    if (!road.closedTrack && 
                        (road.roadShapeMatchCount == prefabScript.crossingElements[tmpC].roadShapeMatchCount || prefabScript.isIConnector || prefabScript.isFlexConnector ||
                        prefabScript.isSnapConnector && road.roadType == prefabScript.crossingElements[tmpC].roadType)) 
                    {
                        Vector3 direction;
                        // The direction point is the marker next to the dragged end, taken from
                        // the start or the end depending on the selected index.
                        if (scr.OODOQODCCO == 0) direction = road.markersExt[1].position;
                        else direction = road.markersExt[road.markersExt.Count - 2].position;

                        Vector3 p3 = prefabScript.transform.TransformPoint(prefabScript.crossingElements[tmpC].leftIndentV3);
                        Vector3 p4 = prefabScript.transform.TransformPoint(prefabScript.crossingElements[tmpC].rightIndentV3);

                        // The first test uses the element's indent points. On success the blue
                        // preview disc is drawn and the ref outputs receive the target.
                        if (EasyRoads3Dv3.OQDCCQOOOC.OODOOOODOO(p4, p3, direction)) {
                            Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.35f);
                            Handles.DrawSolidDisc(prefabPos, Vector3.up, 2.5f);
                            ODDQCCQQDQ = prefabPos;
                            ODDDOCOCOQ = prefabScript;
                            targetElement = tmpC;
                        }
                        else  {
                            bool dispFlag = false;
                            Vector3 targetPos = prefabScript.transform.TransformPoint(prefabScript.crossingElements[tmpC].centerPoint);
                            // On failure, the test is retried on a two-unit segment centred on the
                            // element's centerPoint along the same edge direction. That retry is
                            // accepted only for roads without terrain deformation.
                            Vector3 vecTmp = (p3 - p4).normalized;
                            p3 = targetPos + vecTmp;
                            p4 = targetPos - vecTmp;
                            if (EasyRoads3Dv3.OQDCCQOOOC.OODOOOODOO(p4, p3, direction)) {
                                if (!road.terrainDeformation) dispFlag = true;
                            }

                            if (dispFlag) {
                                Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.35f);
                                Handles.DrawSolidDisc(prefabPos, Vector3.up, 2.5f);
                                ODDQCCQQDQ = prefabPos;
                                ODDDOCOCOQ = prefabScript;
                                targetElement = tmpC;
                            }
                            else {
                                Handles.color = Color.red;
                                Handles.SphereHandleCap (0, prefabPos, prefabScript.transform.rotation, 1.5f * scr.markerScale, EventType.Repaint);
                            }
                        }
                    }
                    else {
                        Handles.color = Color.red;
                        Handles.SphereHandleCap (0, prefabPos, prefabScript.transform.rotation, 1.5f * scr.markerScale, EventType.Repaint);
                    }
                }
            }

            else if (cmpDist < handleScale && scr.OCQDCOCDODScript == null && !scr.terrainDone && scr.OOCCOCQODO == null) 
            {
                Handles.color = Color.yellow;
                tmp3 = Vector3.Distance(camPos, OOCOCODDDCPosition);
                // For example, 50 units away with markerDistance 100 gives a handle size of 0.5 +
                // 5 × 0.5 = 3.
                tmp3 = 0.5f+ 5f * (tmp3 / scr.markerDistance);
                OOCOCODDDCPosition = Handles.FreeMoveHandle(OOCOCODDDCPosition, Quaternion.identity, tmp3, Vector3.zero, Handles.RectangleHandleCap);
                OODCOOOQDO = prefabScript;
                OODCOOOQDOElement = tmpC;
                OODCCDOQDD = tmpC;
            }
            else  
            if (scr.OCQDCOCDODScript != null && scr.OCQDCOCDODScript == prefabScript && OCQDCOCDODElement != -1 && !scr.terrainDone) {       
                Vector3 roadPos = scr.OCQDCOCDODScript.transform.TransformPoint(scr.OCQDCOCDODScript.crossingElements[OCQDCOCDODElement].centerPoint);
                Handles.color = Color.yellow;
                tmp3 = Vector3.Distance(camPos, roadPos);
                tmp3 = 0.5f + 5f * (tmp3 / scr.markerDistance);
                roadPos = Handles.FreeMoveHandle(roadPos, Quaternion.identity, tmp3, Vector3.zero, Handles.RectangleHandleCap);
            }
            else {
                // Every other case clears the ref outputs, so callers see no snap target.
                ODDQCCQQDQ = Vector3.zero;
                ODDDOCOCOQ = null;
                targetElement = -1;
            }
        }

        /*****
        create or end road
        *****/
        public static void OQOOOODDCD(Vector3 pos, ERModularBase baseScript, ODQQCOQDQD eScr) {
            // If no element index was stored during hovering, the crossing's nodeWithinRange is
            // used, when it is set.
            if (OODCCDOQDD == -1 && baseScript.OCQDCOCDODScript.nodeWithinRange != -1) OODCCDOQDD = baseScript.OCQDCOCDODScript.nodeWithinRange;
            // An index outside crossingElements clears ODQODCQODO and ends the call without
            // creating or moving anything.
            if (OODCCDOQDD < 0 || OODCCDOQDD >= baseScript.OCQDCOCDODScript.crossingElements.Count) {
                ODQODCQODO = false;
                return;
            }
            Vector3 posCompare = baseScript.OCQDCOCDODScript.transform.TransformPoint(baseScript.OCQDCOCDODScript.crossingElements[OODCCDOQDD].centerPoint);
            // If the element centre is more than 0.1 above pos, pos is raised to its height, so a
            // new road never starts below the crossing.
            if (posCompare.y - pos.y > 0.1) pos.y = posCompare.y;

            // A new road is only made when none is in progress, the mouse is more than 5 units
            // from the element, and the active element has no road yet.
            if (OQQCDQDDCO == null && OCQDCOCDODElement != -1) {
                if (Vector3.Distance(posCompare, pos) > 5) {
                    if (baseScript.OCQDCOCDODScript.crossingElements[OCQDCOCDODElement].connectedRoad == null) {
                        //Create Road
                        GameObject road = (GameObject)GameObject.Instantiate(Resources.Load("ERProRoad"));
                        // Registering the creation with Undo lets the whole new road object be
                        // undone in one step.
                        Undo.RegisterCreatedObjectUndo(road, "Create New Road Object");
                        string nm = baseScript.GetNewRoadName(baseScript.OCQDCOCDODScript.crossingElements[OCQDCOCDODElement].roadType);
                        road.name = nm;
                        int tmp1 = 0;
                        bool sideObject = false;
                        if (baseScript.OCQDCOCDODScript.crossingElements[OCQDCOCDODElement].roadType != 0) {
                            // The looked-up road type ID minus 1 is used as the index into
                            // baseScript.roadTypes. The side-object flag is read only when that
                            // index is above 0.
                            tmp1 = EasyRoads3Dv3.ERRoadTypes.GetRoadTypeByID(baseScript.roadTypes, baseScript.OCQDCOCDODScript.crossingElements[OCQDCOCDODElement].roadType) - 1;
                            if (tmp1 > 0) {
                                sideObject = baseScript.roadTypes[tmp1].isSideObject;
                            }
                        }

                        if (baseScript.OCQDCOCDODScript.crossingElements[OODCCDOQDD].roadMaterials == null && !sideObject) 
                        {
                            if (baseScript.OCQDCOCDODScript.isIConnector) 
                            { 
                                int tmp2 = 0;
                                if (OCQDCOCDODElement == 0) tmp2 = 1;
                                // If the opposite element is unconnected, or its road has a road
                                // type, that element's own materials are copied when present.
                                // Otherwise the connected road's materials are copied.
                                if (baseScript.OCQDCOCDODScript.crossingElements[tmp2].connectedRoad == null || baseScript.OCQDCOCDODScript.crossingElements[tmp2].connectedRoad.roadType != 0) {
                                    if (baseScript.OCQDCOCDODScript.crossingElements[tmp2].roadMaterials != null) {
                                        List<Material> tmp4 = new List<Material>(baseScript.OCQDCOCDODScript.crossingElements[tmp2].roadMaterials);
                                        baseScript.OCQDCOCDODScript.crossingElements[OODCCDOQDD].roadMaterials = tmp4.ToArray();
                                        baseScript.OCQDCOCDODScript.crossingElements[OODCCDOQDD].roadMaterial = baseScript.OCQDCOCDODScript.crossingElements[tmp2].roadMaterial;
                                    }
                                }
                                else {
                                    List<Material> tmp4 = new List<Material>(baseScript.OCQDCOCDODScript.crossingElements[tmp2].connectedRoad.roadMaterials);
                                    baseScript.OCQDCOCDODScript.crossingElements[OODCCDOQDD].roadMaterials = tmp4.ToArray();
                                    baseScript.OCQDCOCDODScript.crossingElements[OODCCDOQDD].roadMaterial = baseScript.OCQDCOCDODScript.crossingElements[tmp2].connectedRoad.roadMaterial;
                                }
                            }
                        }

                        //Apply settings
                        road.transform.position = Vector3.zero;
                        // The new road is parented under the active crossing's transform.
                        road.transform.parent = baseScript.OCQDCOCDODScript.transform;
                        OQQCDQDDCO = road.GetComponent<ERModularRoad>();
                        // roadType is only set when a roadTypes index above 0 was found, so it
                        // otherwise stays at its prefab value.
                        if (tmp1 > 0) OQQCDQDDCO.roadType = baseScript.OCQDCOCDODScript.crossingElements[OODCCDOQDD].roadType;
                        OQQCDQDDCO.roadName = nm;

                        // Only non-side-object roads receive a mesh filter, renderer and collider.
                        if (!sideObject) {
                            road.AddComponent<MeshFilter>();
                            road.AddComponent<MeshRenderer>();
                            if (baseScript.OCQDCOCDODScript.crossingElements[OODCCDOQDD].roadMaterials != null) {
                                road.GetComponent<MeshRenderer>().sharedMaterials = baseScript.OCQDCOCDODScript.crossingElements[OODCCDOQDD].roadMaterials;
                            }
                            if (baseScript.useLightProbes) road.GetComponent<MeshRenderer>().lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.BlendProbes;
                            else road.GetComponent<MeshRenderer>().lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;

                            bool castShadow = false;
                            // Shadows stay off unless the road has a type whose entry enables
                            // castShadow.
                            if (OQQCDQDDCO.roadType != 0) castShadow = baseScript.roadTypes[tmp1].castShadow;
                            if (castShadow) road.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                            else road.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

                            road.AddComponent<MeshCollider>();
                        }

                        // These base defaults are overridden further down when the road has a
                        // type.
                        OQQCDQDDCO.indent = baseScript.minIndent;
                        OQQCDQDDCO.surrounding = baseScript.minSurrounding;
                        OQQCDQDDCO.isCustomRoad = baseScript.OCQDCOCDODScript.isCustomPrefab;
                        OQQCDQDDCO.isSideObject = sideObject;
                        OQQCDQDDCO.uvTiling = 1;
                        OQQCDQDDCO.OOCOQOQOOD(baseScript.OCQDCOCDODScript, OODCCDOQDD, true, true);

                        // The road starts with exactly two markers: one at the element centre and
                        // one at the cursor. markersExt[1] is the end that later calls move.
                        OQQCDQDDCO.markersExt.Add(EasyRoads3Dv3.ERMarkerExt.CreateInstance(posCompare, OQQCDQDDCO, 0));
                        OQQCDQDDCO.markersExt.Add(EasyRoads3Dv3.ERMarkerExt.CreateInstance(pos, OQQCDQDDCO, 0));
                        eScr.SetSerializedRoad(OQQCDQDDCO, 1);

                        // The road gets its own copy of the element's material array, so resizing
                        // either array later does not affect the other.
                        if (baseScript.OCQDCOCDODScript.crossingElements[OODCCDOQDD].roadMaterials != null) {
                            OQQCDQDDCO.roadMaterials = new Material[baseScript.OCQDCOCDODScript.crossingElements[OODCCDOQDD].roadMaterials.Length];
                            System.Array.Copy(baseScript.OCQDCOCDODScript.crossingElements[OODCCDOQDD].roadMaterials, OQQCDQDDCO.roadMaterials, baseScript.OCQDCOCDODScript.crossingElements[OODCCDOQDD].roadMaterials.Length);
                        }

                        if (OQQCDQDDCO.roadType != 0) {
                            // GetTerrainDeformationByID also writes the type's index into tmp1
                            // through ref. All roadTypes[tmp1] reads below depend on that value.
                            OQQCDQDDCO.terrainDeformation = EasyRoads3Dv3.ERRoadTypes.GetTerrainDeformationByID(baseScript.roadTypes, OQQCDQDDCO.roadType, ref tmp1);
                            // The type's defaultIndent replaces the base indent only when
                            // terrainMinIndent does not exceed it.
                            if (baseScript.terrainMinIndent <= baseScript.roadTypes[tmp1].defaultIndent) OQQCDQDDCO.indent = baseScript.roadTypes[tmp1].defaultIndent;
                            OQQCDQDDCO.surrounding = baseScript.roadTypes[tmp1].defaultSurrounding;
                            OQQCDQDDCO.isSideObject = baseScript.roadTypes[tmp1].isSideObject;
                            OQQCDQDDCO.faceDistance = baseScript.roadTypes[tmp1].faceDistance;
                            OQQCDQDDCO.uvTiling = baseScript.roadTypes[tmp1].uvTiling;
                            OQQCDQDDCO.uv4Type = baseScript.roadTypes[tmp1].uv4Type;
                            OQQCDQDDCO.detailDistance = baseScript.roadTypes[tmp1].detailDistance;
                            OQQCDQDDCO.planarUVs = baseScript.roadTypes[tmp1].planarUVs;
                            OQQCDQDDCO.angleTreshold = baseScript.roadTypes[tmp1].angleTreshold;
                            OQQCDQDDCO.layer = OQQCDQDDCO.gameObject.layer = baseScript.roadTypes[tmp1].layer;
                            // An empty tag on the type leaves the road's tag unchanged.
                            if (!string.IsNullOrEmpty(baseScript.roadTypes[tmp1].tag)) OQQCDQDDCO.tag = OQQCDQDDCO.gameObject.tag = baseScript.roadTypes[tmp1].tag;
                            OQQCDQDDCO.randomYPosition = baseScript.roadTypes[tmp1].randomYPosition;
                            OQQCDQDDCO.randomMinYPosition = baseScript.roadTypes[tmp1].randomMinYPosition;
                            OQQCDQDDCO.randomMaxYPosition = baseScript.roadTypes[tmp1].randomMaxYPosition;
                            OQQCDQDDCO.minRandomYPositionDistance = baseScript.roadTypes[tmp1].minRandomYPositionDistance;
                            OQQCDQDDCO.maxRandomYPositionDistance = baseScript.roadTypes[tmp1].maxRandomYPositionDistance;
                            OQQCDQDDCO.randomMinRotation = baseScript.roadTypes[tmp1].randomMinRotation;
                            OQQCDQDDCO.randomMaxRotation = baseScript.roadTypes[tmp1].randomMaxRotation;
                            OQQCDQDDCO.minRandomRotationDistance = baseScript.roadTypes[tmp1].minRandomRotationDistance;
                            OQQCDQDDCO.maxRandomRotationDistance = baseScript.roadTypes[tmp1].maxRandomRotationDistance;
                            OQQCDQDDCO.roadWidth = baseScript.roadTypes[tmp1].roadWidth;

                            if (baseScript.roadTypes[tmp1].roadMaterial != null) {
                                OQQCDQDDCO.roadMaterial = baseScript.roadTypes[tmp1].roadMaterial;
                            }

                            // The physics material is assigned only when it differs from the road
                            // material.
                            if (baseScript.roadTypes[tmp1].roadPhysicsMaterial != baseScript.roadTypes[tmp1].roadMaterial)
                                OQQCDQDDCO.roadPhysicsMaterial = baseScript.roadTypes[tmp1].roadPhysicsMaterial;
                        }

                        // Typed roads on custom prefabs get their type reapplied, and take the
                        // element's doConnectionTri list in place of their own.
                        if (OQQCDQDDCO.roadType != 0 && baseScript.OCQDCOCDODScript.isCustomPrefab) {
                            EasyRoads3Dv3.OOOOQCQCCC.UpdateRoadTypeByRoad(baseScript, OQQCDQDDCO, tmp1 + 1);
                            OQQCDQDDCO.doConnectionTri.Clear();
                            OQQCDQDDCO.doConnectionTri.AddRange(baseScript.OCQDCOCDODScript.crossingElements[OODCCDOQDD].doConnectionTri);
                        }

                        if (baseScript.OCQDCOCDODScript.isIConnector) {
                            int target = 0;
                            if (OCQDCOCDODElement == 0) target = 1;
                            double roadType = 0;
                            if (baseScript.OCQDCOCDODScript.GetComponent<ERIConnector>()) {
                                if (OCQDCOCDODElement == 0) roadType = baseScript.OCQDCOCDODScript.GetComponent<ERIConnector>().roadType1ID;
                                else roadType = baseScript.OCQDCOCDODScript.GetComponent<ERIConnector>().roadType2ID;
                            }

                            if (roadType == 0 && baseScript.OCQDCOCDODScript.crossingElements[target].connectedRoad != null) {
                                roadType = baseScript.OCQDCOCDODScript.crossingElements[target].connectedRoad.roadType;
                            }
                            if (roadType != 0) {
                                OQQCDQDDCO.terrainDeformation = EasyRoads3Dv3.ERRoadTypes.GetTerrainDeformationByID(baseScript.roadTypes, roadType, ref tmp1);
                                EasyRoads3Dv3.OOOOQCQCCC.UpdateRoadTypeByRoad(baseScript, OQQCDQDDCO, tmp1 + 1);
                            }
                        }

                        OQQCDQDDCO.QDDDQODQQDQDQQD = true;
                        // Typed roads get side objects and decal presets from their type. Untyped
                        // roads that are not side objects get terrain deformation, and their side
                        // objects are reset.
                        if (tmp1 > 0) {
                            EasyRoads3Dv3.ERRoadTypes.AssignSideObjects(baseScript, (tmp1 + 1), OQQCDQDDCO);
                            OQQCDQDDCO.OQDDODQCQQ(baseScript.roadTypes[tmp1].decalPresets);
                        }
                        else {
                            if (!OQQCDQDDCO.isSideObject) OQQCDQDDCO.terrainDeformation = true;
                            OQDDDQQCCO.ResetSideObjectsOnRoad(baseScript, OQQCDQDDCO);
                        }
                        // This is called only after every setting above is in place. The road is
                        // then tracked in roadScripts and becomes the sole selected object.
                        OQQCDQDDCO.OOCDQDQQDO();
                        roadScripts.Add(OQQCDQDDCO);
                        baseScript.enableShapeNodeHandles = false;
                        baseScript.selectedObjects.Clear();
                        OQDDDQQCCO.AddRoadToSelected(ref baseScript.selectedObjects, OQQCDQDDCO, 1, ref joinRoadsFlag, ref alignMarkersFlag);
                    }
                }
            }
            else if (OQQCDQDDCO) {
                // If no active element is set, the active crossing is cleared and a message is
                // logged. posCompare then keeps the centre computed from OODCCDOQDD.
                if (OCQDCOCDODElement == -1) {
                    baseScript.OCQDCOCDODScript = null;
                    Debug.Log("This is a bug mentioned on the troubleshooting page in the manual: please check the green handles of the crossing object");
                }
                else {
                    posCompare = baseScript.OCQDCOCDODScript.transform.TransformPoint(baseScript.OCQDCOCDODScript.crossingElements[OCQDCOCDODElement].centerPoint);
                }
                // Dragging back within 5 units of the element destroys the road being drawn at
                // once and clears OQQCDQDDCO.
                if (Vector3.Distance(posCompare, pos) < 5) {
                    DestroyImmediate(OQQCDQDDCO.gameObject);
                    OQQCDQDDCO = null;
                }
                else if (pos != OQQCDQDDCO.markersExt[1].position) {
                    if (ODDDOCOCOQ != null) {
                        pos = ODDDOCOCOQ.transform.TransformPoint(ODDDOCOCOQ.crossingElements[ODDDOCOCOQElement].centerPoint);
                    }
                    OQQCDQDDCO.markersExt[1].position = pos;
                    OQQCDQDDCO.OOCDQDQQDO();
                }
            }
        }
    }
}
