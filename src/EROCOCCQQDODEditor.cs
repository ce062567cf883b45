/*
 * Editor-side static helpers for a modular road tool: they move the scene view camera, build
 * preview sidewalk meshes beside a temporary road shape, remove temporary preview children, and
 * attach one road to another through a connection prefab. The camera fly is split in two:
 * StartOQDDCDCQOQ stores start, end and start time on the ERModularBase and turns the view, and
 * DoZoom is then called repeatedly to move it until the time has passed. Snapping in ODQCCODDCO
 * picks a prefab through OOQDDCDDDO, which filters candidates with OCQOQDOQOO. It then orders the
 * through-road indexes with OQODOCQQOO, moves or inserts a marker on the other road, inserts the
 * connection and hooks the selected road to the free elements. ODDQCQDOCO follows the same marker
 * logic with a flex connector built from a Resources prefab. Shared state lives in static fields
 * of OOOOQCQCCC, OCCDOQOOOQ and ODQQCOQDQD.
 */
using UnityEditor;
using UnityEditorInternal;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Generic;
using UnityEngine;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    /// <summary>
    /// Every member is static; deriving from MonoBehaviour lets DestroyImmediate, Instantiate and
    /// FindObjectOfType be called without qualification.
    /// </summary>
    public class EROCOCCQQDODEditor : MonoBehaviour
    {
        /// <summary>
        /// Records the zoom start, end and start time on scr for DoZoom, then turns the last active
        /// scene view toward targetPos without moving it.
        /// </summary>
        public static void StartOQDDCDCQOQ(ERModularBase scr, Vector3 targetPos)
        {
            SceneView sceneView = SceneView.lastActiveSceneView;
            Camera camera = sceneView.camera;
            scr.zoomStart = camera.transform.position;
            scr.zoomEnd = targetPos;
            scr.zoomStartTime = (float)EditorApplication.timeSinceStartup;

            // Unity returns a zero vector from normalized when targetPos equals the camera
            // position.
            Vector3 dirVect = (targetPos - camera.transform.position).normalized;
            Quaternion q = Quaternion.identity;
            // Vector3.Angle is unsigned and lies in 0 to 180, so the yaw is mirrored when
            // OODDCQOCOO returns -1 for this pair about the up axis; for example, 90 becomes 270.
            float x = Vector3.Angle(Vector3.forward, dirVect);
            if (scr.OODDCQOCOO(Vector3.forward, dirVect, Vector3.up) == -1)
                x = 360 - x;
            // vc keeps the full direction because Vector3 is a struct, so flattening dirVect below
            // does not change it; the pitch w is the angle between the direction and its
            // horizontal projection.
            Vector3 vc = dirVect;
            dirVect.y = 0;
            float w = Vector3.Angle(dirVect, vc);
            // A positive Euler x tilts the view down, so a target above the camera gets a negative
            // pitch; for example, a direction of (0, 0.707, 0.707) gives w = -45.
            if (vc.y > 0)
                w *= -1;
            // The rotation is pitch w and yaw x with no roll.
            Vector3 z2 = new Vector3(w, x, 0);
            q.eulerAngles = z2;
            // The pivot is the camera's current position and the size is 1, so only the
            // orientation changes here.
            sceneView.LookAtDirect(camera.transform.position, q, 1f);
        }
        /// <summary>
        /// Advances the fly started by StartOQDDCDCQOQ over a fixed 0.3333 seconds, using
        /// scr.zoomStart, zoomEnd and zoomStartTime, and sets zoomStartTime back to 0 once the time
        /// has elapsed.
        /// </summary>
        public static void DoZoom(ERModularBase scr)
        {
            float duration = 0.3333f;
            float t = (float) EditorApplication.timeSinceStartup;
            // t is the fraction of the duration elapsed; for example, 0.1667 s after the start
            // gives t = 0.5.
            t = (t - scr.zoomStartTime) / duration;

            // Mathf.SmoothStep clamps t to 0..1 and eases both ends, so t = 0.5 gives the
            // midpoint, and any call after the duration lands exactly on zoomEnd.
            Vector3 nPos = Vector3.Lerp(scr.zoomStart, scr.zoomEnd, Mathf.SmoothStep(0, 1, t));

            // The camera is placed 20 units back from nPos along its current line of sight rather
            // than at nPos itself.
            OQDDCDCQOQ(scr, nPos);
            // The end check runs after the move, so the call that passes the duration still places
            // the camera at its final point before the fly is marked finished.
            if (EditorApplication.timeSinceStartup - (float)scr.zoomStartTime > duration)
            {
                scr.zoomStartTime = 0;
            }
        }

        /// <summary>
        /// Puts the scene view pivot and camera 20 units from targetPos, on the side where the
        /// camera already is; if the camera sits exactly on targetPos, dir is zero and the camera
        /// lands on the target.
        /// </summary>
        public static void OQDDCDCQOQ(ERModularBase scr, Vector3 targetPos)
        {
            SceneView view = SceneView.lastActiveSceneView;
            Camera cam = view.camera;
            Vector3 dir = (cam.transform.position - targetPos).normalized;
            Vector3 newCamPos = (targetPos + dir * 20);
            view.pivot = newCamPos;
            cam.transform.position = newCamPos;
            dir = (targetPos - cam.transform.position).normalized;
            // The repaint makes the new position show without waiting for the next scene event.
            view.Repaint();
        }

        /// <summary>
        /// Casts a ray from the scene view camera through the middle of the screen, using
        /// Screen.width and Screen.height halved; pos receives the ray origin and rayEnd a point
        /// 10000 units along it.
        /// </summary>
        public static void GetCamInfo(
            ref Vector3 pos,
            ref Vector3 rayEnd,
            ref Vector3 hitPos)
        {
            Collider col = Terrain.activeTerrain != null ? Terrain.activeTerrain.GetComponent<TerrainCollider>() : null;
            RaycastHit hit;
            Vector2 mPos = new Vector2();
            mPos.x = Screen.width * 0.5f;
            mPos.y = Screen.height * 0.5f;
            Ray ray = SceneView.lastActiveSceneView.camera.ScreenPointToRay(mPos);
            // hitPos is written only when a collider is hit within 3000 units; otherwise it keeps
            // the value the caller passed in.
            if (Physics.Raycast(ray, out hit, 3000f))
            {
                hitPos = hit.point;
            }
            pos = ray.origin;
            rayEnd = pos + 10000 * ray.direction;
        }

        /// <summary>
        /// Frames the scene view on pos by selecting a temporary empty object, calling
        /// FrameSelected, then selecting or and destroying the temporary object.
        /// </summary>
        public static void OQDDCDCQOQ(Vector3 pos, GameObject or)
        {
            GameObject camfocus = new GameObject();
            camfocus.transform.position = pos;
            Selection.activeGameObject = camfocus;
            SceneView.lastActiveSceneView.FrameSelected();
            // The selection is moved to or before the destroy, so it never points at the destroyed
            // helper; the selection held before the call is not restored unless it was or.
            Selection.activeGameObject = or;
            DestroyImmediate(camfocus);
        }

        /// <summary>
        /// Takes the spline segment that starts at the marker's startSplinePoint and returns
        /// OQDCCQOOOC.OODOOOODOO for its end point, its start point and cam; startSplinePoint + 1
        /// must be a valid index in soSplinePoints.
        /// </summary>
        public static bool CamOODOOOODOO(ERModularRoad road, int marker, Vector3 cam)
        {
            Vector3 a = road.soSplinePoints[road.markersExt[marker].startSplinePoint];
            Vector3 b = road.soSplinePoints[road.markersExt[marker].startSplinePoint + 1];
            return OQDCCQOOOC.OODOOOODOO(b, a, cam);
        }

        /// <summary>
        /// Linear membership test; an empty list gives false.
        /// </summary>
        public static bool IsNodeSelected(int index, List<int> nodes)
        {
            foreach (int i in nodes)
            {
                if (index == i) return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds or removes the preview sidewalks: mode 0 or sidewalk 0 (none) removes both
        /// sides. Otherwise they are rebuilt only when the road type rt has a nonzero
        /// defaultSidewalk.
        /// </summary>
        public static void OODCCQDQCC(
            ERModularBase scr,
            int roadShapeModeInt,            
            ERRoadTypes rt,
            List<ERRoadTypes> roadTypes,
            int selectedRoadType,
            List<ERSideWalk> sidewalks,
            int selectedSidewalk)
        {
            if (roadShapeModeInt == 0 || selectedSidewalk == 0)
            {
                if (OOOOQCQCCC.swgLeft != null) DestroyImmediate(OOOOQCQCCC.swgLeft);
                if (OOOOQCQCCC.swgRight != null) DestroyImmediate(OOOOQCQCCC.swgRight);
            }
            else
            {
                if (rt.defaultSidewalk != 0 && selectedSidewalk != 0)
                {
                    OCDCOOQCQO(scr, roadTypes, selectedRoadType, sidewalks, selectedSidewalk);
                }
            }
        }

        /// <summary>
        /// Builds left and right preview sidewalk objects as children of OOOOQCQCCC.rtg;
        /// selectedRoadTypeSidewalk is 1-based, so 1 selects sidewalks[0]. An empty list or 0
        /// removes both previews and returns.
        /// </summary>
        public static void OCDCOOQCQO
            (ERModularBase scr, 
            List<ERRoadTypes> roadTypes, 
            int selectedRoadType,
            List<ERSideWalk> sidewalks,
            int selectedRoadTypeSidewalk)
        {
            ERSideWalk sidewalk = null;
            if (sidewalks.Count > 0 && selectedRoadTypeSidewalk > 0)
            {
                sidewalk = sidewalks[selectedRoadTypeSidewalk - 1];
            }
            else
            {
                if (OOOOQCQCCC.swgLeft != null) DestroyImmediate(OOOOQCQCCC.swgLeft);
                if (OOOOQCQCCC.swgRight != null) DestroyImmediate(OOOOQCQCCC.swgRight);
                return;
            }
            // If rtg is null, the method returns without touching existing previews.
            if (OOOOQCQCCC.rtg == null) return;
            // An existing left object is destroyed and replaced, so each call starts from a fresh
            // GameObject named after the sidewalk.
            if (OOOOQCQCCC.rtg != null && OOOOQCQCCC.swgLeft == null)
            {
                OOOOQCQCCC.swgLeft = new GameObject(sidewalk.name);
            }
            else if(OOOOQCQCCC.rtg != null && OOOOQCQCCC.swgLeft != null)
            {
                DestroyImmediate(OOOOQCQCCC.swgLeft);
                OOOOQCQCCC.swgLeft = new GameObject(sidewalk.name);
            }
            OOOOQCQCCC.swgLeft.transform.position = OOOOQCQCCC.rtg.transform.position;
            OOOOQCQCCC.swgLeft.transform.parent = OOOOQCQCCC.rtg.transform;
            // Because the object was just created, this branch always runs and adds a renderer
            // with the sidewalk material when one is set, blended light probes and no shadows.
            if (OOOOQCQCCC.swgLeft.GetComponent<MeshRenderer>() == null)
            {
                OOOOQCQCCC.swgLeft.AddComponent<MeshRenderer>();
                if(sidewalk.material != null)
                OOOOQCQCCC.swgLeft.GetComponent<MeshRenderer>().sharedMaterial = sidewalk.material;
                OOOOQCQCCC.swgLeft.GetComponent<MeshRenderer>().lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.BlendProbes;
                OOOOQCQCCC.swgLeft.GetComponent<MeshRenderer>().shadowCastingMode = 
                    UnityEngine.Rendering.ShadowCastingMode.Off;
            }
            // The fresh object also always gets a MeshFilter with a new empty mesh for
            // ERSideWalkVecs to fill.
            if (OOOOQCQCCC.swgLeft.GetComponent<MeshFilter>() == null)
            {
                OOOOQCQCCC.swgLeft.AddComponent<MeshFilter>().sharedMesh = new Mesh();
            }
            // The right side repeats the left-side steps for swgRight.
            if (OOOOQCQCCC.rtg != null && OOOOQCQCCC.swgRight == null)
            {
                OOOOQCQCCC.swgRight = new GameObject(sidewalk.name);
            }
            else if (OOOOQCQCCC.rtg != null && OOOOQCQCCC.swgRight != null)
            {
                DestroyImmediate(OOOOQCQCCC.swgRight);
                OOOOQCQCCC.swgRight = new GameObject(sidewalk.name);
            }
            OOOOQCQCCC.swgRight.transform.position = OOOOQCQCCC.rtg.transform.position;
            OOOOQCQCCC.swgRight.transform.parent = OOOOQCQCCC.rtg.transform;
            if (OOOOQCQCCC.swgRight.GetComponent<MeshRenderer>() == null)
            {
                OOOOQCQCCC.swgRight.AddComponent<MeshRenderer>();
                if (sidewalk.material != null)
                    OOOOQCQCCC.swgRight.GetComponent<MeshRenderer>().sharedMaterial = sidewalk.material;
                OOOOQCQCCC.swgRight.GetComponent<MeshRenderer>().lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.BlendProbes;
                OOOOQCQCCC.swgRight.GetComponent<MeshRenderer>().shadowCastingMode =
                    UnityEngine.Rendering.ShadowCastingMode.Off;
            }
            if (OOOOQCQCCC.swgRight.GetComponent<MeshFilter>() == null)
            {
                OOOOQCQCCC.swgRight.AddComponent<MeshFilter>().sharedMesh = new Mesh();
            }

            // The left edge uses the first point list in OOOOQCQCCC.vecs and the right edge the
            // last; each list is copied before its first point is dropped, so the shared lists
            // keep all their points.
            List<Vector3> cVecs = new List<Vector3>(OOOOQCQCCC.vecs[0]);
            cVecs.RemoveAt(0);
            // Side -1 is left and 1 is right; the offset is the negated leftSidewalkOffset of the
            // road type at selectedRoadType - 1, so selectedRoadType is also 1-based and must be
            // at least 1.
            ERSideWalkVecs.OOQQDOOCCD(sidewalk, OOOOQCQCCC.swgLeft, cVecs, -1, -roadTypes[selectedRoadType - 1].roadShapeData.leftSidewalkOffset, true);
            cVecs = new List<Vector3>(OOOOQCQCCC.vecs[OOOOQCQCCC.vecs.Count - 1]);
            cVecs.RemoveAt(0);
            ERSideWalkVecs.OOQQDOOCCD(sidewalk, OOOOQCQCCC.swgRight, cVecs, 1, -roadTypes[selectedRoadType - 1].roadShapeData.rightSidewalkOffset, true);            
        }

        /// <summary>
        /// Removes both temporary preview children of scr, road type first and then sidewalk.
        /// </summary>
        public static void OODCQDCODC( ERModularBase scr)
        {
            ODDDODODQD(scr);
            ODOOQQQQOD(scr);
        }
        
        /// <summary>
        /// Transform.Find with a plain name looks only at direct children; roadShapeVisualFlag is
        /// cleared even when no child was found.
        /// </summary>
        public static void ODDDODODQD(ERModularBase scr)
        {
            Transform tr = scr.transform.Find("Temp Road Type");
            if (tr != null) DestroyImmediate(tr.gameObject);
            OCCDOQOOOQ.roadShapeVisualFlag = false;
        }


        public static void ODOOQQQQOD(ERModularBase scr)
        {
            Transform tr = scr.transform.Find("Temp Sidewalk");
            if (tr != null) DestroyImmediate(tr.gameObject);
        }  

        /// <summary>
        /// Joins the selected marker of scr's road (scr.OOCCOCQODO at scr.OODOQODCCO) to otherRoad
        /// at pos through a flex connector made from the X crossing prefab, and only when both road
        /// types have isRoadShape == 1. It returns true whenever that road-shape test passes and
        /// pos is not too near an end of otherRoad, including when rFlag is true or the prefab
        /// fails to load. noRoom is set only for the too-near case.
        /// </summary>
        public static bool ODDQCQDOCO(ERModularBase scr, ERModularRoad otherRoad, bool rFlag, Vector3 pos, ref bool noRoom)
        {
            ERModularRoad scrRoad = scr.OOCCOCQODO;
            // Road type elements are looked up lazily from the road type id; a type whose
            // isRoadShape is -1 first runs OOQQQDDOOQ before the test below.
            if (scrRoad.rt == null && scrRoad.roadType != 0) scrRoad.rt = ERRoadTypes.GetRoadTypeElByID(scr.roadTypes, scrRoad.roadType);
            if (scrRoad.rt != null && scrRoad.rt.isRoadShape == -1) scrRoad.rt.OOQQQDDOOQ();
            if(otherRoad.rt == null && otherRoad.roadType != 0) otherRoad.rt = ERRoadTypes.GetRoadTypeElByID(scr.roadTypes, otherRoad.roadType);
            if (otherRoad.rt != null && otherRoad.rt.isRoadShape == -1) otherRoad.rt.OOQQQDDOOQ();
            if (scrRoad.rt != null && otherRoad.rt != null && scrRoad.rt.isRoadShape == 1 && otherRoad.rt.isRoadShape == 1)
            {                
                if (otherRoad.markersExt.Count <= 0) return false;
                float d0 = Vector3.Distance(pos, otherRoad.markersExt[0].position);
                float d1 = Vector3.Distance(pos, otherRoad.markersExt[otherRoad.markersExt.Count - 1].position);   
                // Minimum distance from either end of otherRoad is 0.7 times the selected road's
                // width plus 10; for example, a width of 8 gives 15.6.
                float dist = scrRoad.rt.roadWidth * 0.2f + 0.5f * scrRoad.rt.roadWidth + 10;                
                if (d0 < dist || d1 < dist)
                {
                    noRoom = true;
                    return false;
                }
                // With rFlag true nothing is built; the call only reports whether the connection
                // is possible.
                if (rFlag == false)
                {
                    GameObject _prefab = Resources.Load("standard prefabs/X crossing") as GameObject;
                    if (_prefab != null)
                    {
                        // The created object is registered for undo under "Snap Roads" and
                        // parented to the scene's ERConnectionParent when one exists.
                        _prefab = Instantiate<GameObject>(_prefab);
                        Undo.RegisterCreatedObjectUndo(_prefab, "Snap Roads");
                        _prefab.name = "Flex Connector";
                        ERConnectionParent _erRoads = (ERConnectionParent)FindObjectOfType(typeof(ERConnectionParent));
                        if (_erRoads != null) _prefab.transform.parent = _erRoads.transform;
                        _prefab.transform.position = pos;
                       
                        ERCrossingPrefabs prefScr = _prefab.GetComponent<ERCrossingPrefabs>();
                        // A prefab with id 0 gets a random id from 0 up to but not including
                        // 1000000000.
                        if (prefScr.prefabId == 0) prefScr.prefabId = UnityEngine.Random.Range(0, 1000000000);
                        ERCrossings crScr = _prefab.GetComponent<ERCrossings>();
                        crScr.isSceneObject = prefScr.isSceneObject = true;
                        prefScr.isFlexConnector = true;
                        prefScr.crossingsScript = crScr;
                        crScr.baseScript = prefScr.baseScript = scr;

                        bool newRoadNeeded = false;                        
                        // A split is needed when the selected marker is neither the first nor the
                        // last of its road.
                        if (scr.OODOQODCCO > 0 && scr.OODOQODCCO < scrRoad.markersExt.Count - 1) newRoadNeeded = true;
                       
                        // The first two elements take otherRoad's road type as the through road,
                        // and up to two elements at index 2 are removed; at least two elements
                        // must exist, since [0] and [1] are read directly.
                        if(prefScr.crossingElements[0] != null) prefScr.crossingElements[0].roadType = otherRoad.roadType;
                        if (prefScr.crossingElements[1] != null) prefScr.crossingElements[1].roadType = otherRoad.roadType;
                        if(prefScr.crossingElements.Count > 2)prefScr.crossingElements.RemoveAt(2);
                        if (prefScr.crossingElements.Count > 2) prefScr.crossingElements.RemoveAt(2);

                        Undo.RegisterCompleteObjectUndo(otherRoad, "Attach Connection");
                        Undo.RecordObject(scrRoad, "Attach Connection");
                        // roadDist is the distance within which an existing marker of otherRoad is
                        // moved to pos instead of a new one being inserted; for example, a width
                        // of 8 gives 18.
                        float roadDist = scrRoad.roadWidth + 10;
                        int scrMarker = scr.OODOQODCCO;
                        int otherMarker = 0;
                        bool thisRoad = false;
                        if (scrRoad == otherRoad) thisRoad = true;
                        // OCQDOQCOCO fills otherMarker; a value of 0 or less removes the new
                        // prefab and aborts. d0 and d1 are distances to the markers at otherMarker
                        // - 1 and otherMarker.
                        otherRoad.OCQDOQCOCO(pos, ref otherMarker, scr.OODOQODCCO, thisRoad);
                        if (otherMarker <= 0) { DestroyImmediate(_prefab); return false; }
                        d0 = Vector3.Distance(pos, otherRoad.markersExt[otherMarker - 1].position);
                        d1 = Vector3.Distance(pos, otherRoad.markersExt[otherMarker].position);
                        // A selected marker within 15 units of its predecessor is removed and all
                        // indexes shift down; on a single road with otherMarker past it,
                        // otherMarker shifts too, so 5 and 8 become 4 and 7.
                        if (scr.OODOQODCCO > 0)
                        {
                            if (Vector3.Distance(scrRoad.markersExt[scr.OODOQODCCO].position, scrRoad.markersExt[scr.OODOQODCCO - 1].position) < 15)
                            {
                                scrRoad.markersExt.RemoveAt(scr.OODOQODCCO);
                                scr.OODOQODCCO--;
                                scrRoad.nodeWithinRange--;
                                if (otherMarker > scrMarker && scrRoad == otherRoad) otherMarker--;
                                scrMarker--;
                            }
                        }
                        int scrSegment = 0;
                        int otherSegment = 1;
                        int flexSegment = 2;
                        int markerInserted = 0;

                        ERModularRoad scrRoad2 = null;
                        bool otherRoadHasBeenSplit = false;
                        // OCCDDDCCDC.OQDOQDOQCD returns scrRoad2, which is added to scr's update
                        // list, to ODQQCOQDQD.roadScripts and to undo.
                        if (newRoadNeeded)
                        {
                            scrRoad2 = OCCDDDCCDC.OQDOQDOQCD(scrRoad, scr.OODOQODCCO);
                            scr.RoadObjectsSoUpdates.Add(scrRoad2);
                            ODQQCOQDQD.roadScripts.Add(scrRoad2);
                            Undo.RegisterCreatedObjectUndo(scrRoad2.gameObject, "Attach Connection");
                            // On a single road with the target past the split, the target moves to
                            // scrRoad2 and is rebased by scrRoad's last index; with 5 markers
                            // left, marker 7 becomes 3.
                            if (scrRoad == otherRoad && scr.OODOQODCCO < otherMarker)
                            {
                                otherRoad = scrRoad2;
                                otherMarker -= scrRoad.markersExt.Count - 1;
                                // A first leg of scrRoad2 shorter than 15 units loses its first
                                // marker, and a target on scrRoad2 shifts down with it.
                                if (Vector3.Distance(scrRoad2.markersExt[0].position, scrRoad2.markersExt[1].position) < 15)
                                {
                                    scrRoad2.markersExt.RemoveAt(0);
                                    otherMarker--;
                                }
                                otherRoadHasBeenSplit = true;
                            }
                            else
                            {
                                if (Vector3.Distance(scrRoad2.markersExt[0].position, scrRoad2.markersExt[1].position) < 15)
                                {
                                    scrRoad2.markersExt.RemoveAt(0);
                                }
                            }
                        }
                        // Three cases: pos within roadDist of the previous marker and nearer to it
                        // moves that marker, pos within roadDist of the next marker moves that
                        // one, and otherwise a new marker is inserted; with roadDist 18, d0 = 12
                        // and d1 = 30, the previous marker moves.
                        if (d0 < d1 && d0 < roadDist)
                        {
                            markerInserted = otherMarker - 1;
                            // Marker 0 is not moved when otherRoad already has a start prefab, and
                            // its last marker is not moved when it has an end prefab.
                            if (markerInserted != 0 || otherRoad.startPrefabScript == null)
                            {
                                Undo.RecordObject(otherRoad.markersExt[otherMarker - 1], "Split Road");
                                otherRoad.markersExt[otherMarker - 1].position = pos;
                            }
                        }
                        else if(d1 < roadDist)
                        {
                            if (otherMarker != otherRoad.markersExt.Count - 1 || otherRoad.endPrefabScript == null)
                            {
                                Undo.RecordObject(otherRoad.markersExt[otherMarker], "Split Road");
                                otherRoad.markersExt[otherMarker].position = pos;
                                markerInserted = otherMarker;
                            }
                        }
                        else
                        {
                            otherRoad.nodeWithinRange = -1;
                            markerInserted = otherRoad.OCOOQQQDDQ(pos);
                        }
                        // Inserting at an end that already carries a prefab removes the new prefab
                        // and aborts.
                        if (markerInserted == 0 && otherRoad.startPrefabScript != null) { DestroyImmediate(_prefab); return false; }
                        if (markerInserted == otherRoad.markersExt.Count - 1 && otherRoad.endPrefabScript != null) { DestroyImmediate(_prefab); return false; }
                        // An insertion at marker 0 makes the selected road's segment index 1
                        // instead of 0 for InsertConnection.
                        if (markerInserted == 0)
                        {

                            scrSegment = 1;
                        }

                        ERCrossingPrefabs prefabInserted = null;
                        // InsertConnection can return a second road part, otherRoad2, which is
                        // added to ODQQCOQDQD.roadScripts; prefabInserted receives the inserted
                        // prefab script.
                        ERModularRoad otherRoad2 = OQDQQQCDOD.InsertConnection(scrRoad.baseScript, otherRoad, markerInserted, ref prefabInserted, scrSegment, otherSegment, prefScr, roadDist);

                        if (otherRoad2 != null) ODQQCOQDQD.roadScripts.Add(otherRoad2);
                        scrRoad.baseScript.toolbarInt = 0;
                        ODQQCOQDQD.prefabScripts.Add(prefScr);
                        OQDDDQQCCO.UpdateSideObjectsInScene(scr);

                        // Element 0 links otherRoad at the inserted marker, attached at its start
                        // with segment 0 when the marker is 0 and at its end otherwise; element 1
                        // links the start of otherRoad2 with segment 1.
                        prefScr.crossingElements[0].connectedRoad = otherRoad;
                        prefScr.crossingElements[0].connectedMarker = markerInserted;
                        if (markerInserted == 0)
                        {
                            otherRoad.startPrefabScript = prefScr;
                            otherRoad.startConnectionSegment = 0;
                        }
                        else
                        {
                            otherRoad.endPrefabScript = prefScr;
                            otherRoad.endConnectionSegment = 0;
                        }
                        if (otherRoad2 != null)
                        {
                            prefScr.crossingElements[1].connectedRoad = otherRoad2;
                            prefScr.crossingElements[1].connectedMarker = 0;
                            otherRoad2.startPrefabScript = prefScr;
                            otherRoad2.startConnectionSegment = 1;
                        }
                        // siblings is built in step with crossingElements, so sibling i matches
                        // element i; both through siblings use the road type resolved from element
                        // 0.
                        prefScr.siblings.Add(ERConnectionSibling.CreateInstance(null, 0, prefScr.crossingElements[0].centerPoint, null, null));
                        if (prefScr.crossingElements[0].connectedRoad != null)
                        {
                            prefScr.siblings[0].road = prefScr.crossingElements[0].connectedRoad;
                        }                        
                        prefScr.siblings[0].roadTypeIndex = 
                            ERRoadTypes.GetRoadTypeByID(otherRoad.baseScript.roadTypes, prefScr.crossingElements[0].roadType);
                        prefScr.siblings[0].roadType =
                            ERRoadTypes.GetRoadTypeElByID(otherRoad.baseScript.roadTypes, prefScr.crossingElements[0].roadType);
                        prefScr.siblings.Add(ERConnectionSibling.CreateInstance(null, 0, prefScr.crossingElements[1].centerPoint, null , null));
                        if (prefScr.crossingElements[1].connectedRoad != null)
                        {
                            prefScr.siblings[1].road = prefScr.crossingElements[1].connectedRoad;
                        }
                        prefScr.siblings[1].roadTypeIndex = prefScr.siblings[0].roadTypeIndex;
                        prefScr.siblings[1].roadType = prefScr.siblings[0].roadType;
                        // On a single road whose selected marker is not the first, the selected
                        // road becomes the road that prefabInserted connects at otherSegment, and
                        // its last marker is used.
                        if (scrRoad == otherRoad && scrMarker != 0)
                        {
                            scrRoad = prefabInserted.crossingElements[otherSegment].connectedRoad;
                            scrMarker = scrRoad.markersExt.Count - 1;
                        }
                        // After the trimming and the two through siblings, the new element and
                        // sibling share index siblings.Count - 1 (2 here); the selected road uses
                        // segment 2 and scrRoad2 uses segment 3.
                        scrRoad.nodeWithinRange = scrMarker;
                        prefScr.siblings.Add(ERConnectionSibling.CreateInstance(scrRoad, 0, Vector3.zero, null, prefScr.siblings));
                        prefScr.crossingElements.Add(new ERCrossingElement());
                        prefScr.crossingElements[prefScr.crossingElements.Count - 1].roadShapeMatchCount = scrRoad.roadShape.Count;
                        prefScr.crossingElements[prefScr.siblings.Count - 1].connectedRoad = scrRoad;
                        prefScr.crossingElements[prefScr.siblings.Count - 1].connectedMarker = scrMarker;
                        prefScr.siblings[prefScr.siblings.Count - 1].hasChanged = true;
                        if (scrMarker == 0) {
                            scrRoad.startPrefabScript = prefScr;
                            scrRoad.startConnectionSegment = 2;
                        }
                        else
                        {
                            scrRoad.endPrefabScript = prefScr;
                            scrRoad.endConnectionSegment = 2;
                        }
                        if (scrRoad2 != null)
                        {
                            Debug.Log("Road 2 2 ##########");
                            prefScr.siblings.Add(ERConnectionSibling.CreateInstance(scrRoad2, 0, Vector3.zero, null, prefScr.siblings));
                            prefScr.crossingElements.Add(new ERCrossingElement());
                            prefScr.crossingElements[prefScr.crossingElements.Count - 1].roadShapeMatchCount = scrRoad2.roadShape.Count;
                            prefScr.crossingElements[prefScr.siblings.Count - 1].connectedRoad = scrRoad2;
                            prefScr.crossingElements[prefScr.siblings.Count - 1].connectedMarker = 0;
                            prefScr.siblings[prefScr.siblings.Count - 1].hasChanged = true;
                            scrRoad2.startPrefabScript = prefScr;
                            scrRoad2.startConnectionSegment = 3;
                        }
                        // Finalising runs in this order: the prefab script, scr's update queue,
                        // the crossing geometry, and then a second side-object refresh.
                        prefScr.OOODQOOOCD();
                        scr.UpdateQueue();
                        prefScr.crossingsScript.OQQOCOQOQD();
                        OQDDDQQCCO.UpdateSideObjectsInScene(scr);
                    }
                }                                    
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Snaps the selected marker of scr's road onto otherRoad at pos using the best prefab from
        /// dynPrefabs and custPrefabs; el is a spline index on otherRoad near pos. With rFlag true
        /// it only fills insertMarker and noRoom and returns, without editing roads.
        /// </summary>
        public static bool ODQCCODDCO(
            ERModularBase scr, 
            ERCrossingPrefabs[] dynPrefabs,
            ERCrossingPrefabs[] custPrefabs,
            string[] dynPrefabStrings,
            string[] custPrefabStrings,
            ERModularRoad otherRoad,
            Vector3 pos,
            int el, 
            bool rFlag,
            ref int snapRoads,
            ref int insertMarker,
            ref bool noRoom)
        {           
            ERModularRoad road1 = scr.OOCCOCQODO;
            ERCrossingPrefabs selectedPrefab = null;
            int index1 = -1;
            int index2 = -1;
            int target = -1;
            bool leftRight = false;
            // A selected road with road type 0 cannot be connected.
            if (road1.roadType == 0) return false;
            bool isCustomConnections = false;
            if (otherRoad.startPrefabScript != null)
                if (otherRoad.startPrefabScript.isCustomPrefab) isCustomConnections = true;
            if (otherRoad.endPrefabScript != null) 
                if(otherRoad.endPrefabScript.isCustomPrefab) isCustomConnections = true;

            // At the first marker, dir points from spline point 0 toward point 1, into the road;
            // at the last marker the spline index is stepped back, so dir again points into the
            // road. An interior marker sets leftRight and will split the road.
            Vector3 dir;
            if (scr.OODOQODCCO == 0) dir = (scr.OOCCOCQODO.soSplinePoints[1] - scr.OOCCOCQODO.soSplinePoints[0]).normalized;
            else
            {
                int scrNode = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].startSplinePoint;
                if (scr.OODOQODCCO == scr.OOCCOCQODO.markersExt.Count - 1) scrNode--;
                else leftRight = true;
                // The clamps keep scrNode - 1 and scrNode inside soSplinePoints.
                if (scrNode == 0) scrNode = 1;
                if (scrNode >= scr.OOCCOCQODO.soSplinePoints.Count - 1) scrNode = scr.OOCCOCQODO.soSplinePoints.Count - 1;

                dir = (scr.OOCCOCQODO.soSplinePoints[scrNode - 1] - scr.OOCCOCQODO.soSplinePoints[scrNode]).normalized;
            }
            // dirEnd lies 100 units from the marker along dir; its side of otherRoad's local
            // segment sets leftOrRight to 1 when OODOOOODOO returns true.
            Vector3 dirEnd = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].position + dir * 100;
            // el is clamped to 1 .. Count - 2 so el + 1 exists; with 10 spline points, 9 becomes 8
            // and 0 becomes 1.
            if (el == 0) el = 1;
            if (el == otherRoad.soSplinePoints.Count - 1) el = otherRoad.soSplinePoints.Count - 2;
            int leftOrRight = 0;
            if (OQDCCQOOOC.OODOOOODOO(otherRoad.soSplinePoints[el + 1], otherRoad.soSplinePoints[el], dirEnd))
            {
                leftOrRight = 1;
            }
            List<ERCrossingPrefabs> crossings = new List<ERCrossingPrefabs>();
            bool newCrossings = true;
            // Outside check mode, a different otherRoad is added to the selection. Every branch
            // asks OOQDDCDDDO for candidates preferring 3 connections, forces 4 when splitting,
            // and takes the first candidate.
            if (road1 != otherRoad)
            {
                bool srFlag = false;
                bool geomWav = false;
                if (!rFlag) OQDDDQQCCO.AddRoadToSelected(ref scr.selectedObjects, otherRoad, 0, ref srFlag, ref geomWav);
                if (road1.roadType != otherRoad.roadType)
                {
                    crossings = OOQDDCDDDO(dynPrefabs, custPrefabs, otherRoad, road1, ref index1, ref index2, ref target, 3, leftOrRight, leftRight);
                    if (crossings.Count == 0) return false;
                    selectedPrefab = crossings[0];
                }
                else
                {
                    crossings = OOQDDCDDDO(dynPrefabs, custPrefabs, otherRoad, road1, ref index1, ref index2, ref target, 3, leftOrRight, leftRight);
                    if (crossings.Count == 0) return false;
                    selectedPrefab = crossings[0];                                       
                }                
            }
            else
            {
                crossings = OOQDDCDDDO(dynPrefabs, custPrefabs, otherRoad, road1, ref index1, ref index2, ref target, 3, leftOrRight, leftRight);
                if (crossings.Count == 0) return false;
                selectedPrefab = crossings[0];                
            }           
                     
            // The through-road indexes are recomputed for the chosen prefab with a match count of
            // 0, no forcing and no preferred id.
            OQDQQQCDOD.GetConnectionIndexes(ref index1, ref index2, selectedPrefab, otherRoad, 0, false, -1);

            if (newCrossings && index1 != -1 && target != -1)
            {
                float roadDist = road1.roadWidth + 10;
                int scrMarker = scr.OODOQODCCO;
                int otherMarker = 0;
                bool thisRoad = false;
                if (road1 == otherRoad) thisRoad = true;
                otherRoad.OCQDOQCOCO(pos, ref otherMarker, scr.OODOQODCCO, thisRoad);
                if (otherMarker <= 0) return false;
                float d0 = Vector3.Distance(pos, otherRoad.markersExt[otherMarker - 1].position);
                float d1 = Vector3.Distance(pos, otherRoad.markersExt[otherMarker].position);
                // In check mode, the nearer end marker becomes insertMarker; noRoom is reported at
                // a start with a prefab, or at the last marker with an end prefab when pos is
                // within roadDist of it.
                if (rFlag == true)
                {
                    if (d0 < d1 && d0 < roadDist)
                    {
                        insertMarker = otherMarker - 1;
                    }
                    else {
                        insertMarker = otherMarker;
                    }
                    if (insertMarker == 0 && otherRoad.startPrefabScript != null)
                    {
                        noRoom = true;
                        return false;
                    }
                    else if (insertMarker == otherRoad.markersExt.Count - 1 && otherRoad.endPrefabScript != null && d1 < roadDist)
                    {
                        noRoom = true;
                        return false;
                    }
                    else
                        return true;
                }

                // The other road is fully recorded for undo, and road1 is recorded, before any
                // marker change.
                Undo.RegisterCompleteObjectUndo(otherRoad, "Attach Connection");
                Undo.RecordObject(road1, "Attach Connection");
                
                if (scr.OODOQODCCO > 0)
                {
                    if (Vector3.Distance(road1.markersExt[scr.OODOQODCCO].position, road1.markersExt[scr.OODOQODCCO - 1].position) < 15)
                    {
                        road1.markersExt.RemoveAt(scr.OODOQODCCO);
                        scr.OODOQODCCO--;
                        road1.nodeWithinRange--;
                        if (otherMarker > scrMarker && road1 == otherRoad) otherMarker--;
                        scrMarker--;
                    }
                }

                ERModularRoad newRoad = null;
                bool otherRoadHasBeenSplit = false;
                // Same split and rebasing rules as in ODDQCQDOCO, with newRoad holding the part
                // after the selected marker.
                if (leftRight)
                {
                    newRoad = OCCDDDCCDC.OQDOQDOQCD(road1, scr.OODOQODCCO);
                    scr.RoadObjectsSoUpdates.Add(newRoad);
                    ODQQCOQDQD.roadScripts.Add(newRoad);
                    Undo.RegisterCreatedObjectUndo(newRoad.gameObject,"Attach Connection");
                    if (road1 == otherRoad && scr.OODOQODCCO < otherMarker)
                    {
                        otherRoad = newRoad;
                        otherMarker -= road1.markersExt.Count - 1;
                        if (Vector3.Distance(newRoad.markersExt[0].position, newRoad.markersExt[1].position) < 15)
                        {
                            newRoad.markersExt.RemoveAt(0);                            
                            otherMarker--;
                        }
                        otherRoadHasBeenSplit = true;
                    }
                    else {
                        if (Vector3.Distance(newRoad.markersExt[0].position, newRoad.markersExt[1].position) < 15)
                        {
                            newRoad.markersExt.RemoveAt(0);                            
                        }
                    }
                }
                // Same move-or-insert rule as in ODDQCQDOCO, based on d0, d1 and roadDist.
                if (d0 < d1 && d0 < roadDist)
                {
                    insertMarker = otherMarker - 1;
                    if (insertMarker != 0 || otherRoad.startPrefabScript == null)
                    {
                        Undo.RecordObject(otherRoad.markersExt[otherMarker - 1], "Split Road");
                        otherRoad.markersExt[otherMarker - 1].position = pos;
                    }
                }
                else if(d1 < roadDist)
                {
                    if (otherMarker != otherRoad.markersExt.Count - 1 || otherRoad.endPrefabScript == null)
                    {
                        Undo.RecordObject(otherRoad.markersExt[otherMarker], "Split Road");
                        otherRoad.markersExt[otherMarker].position = pos;
                        insertMarker = otherMarker;
                    }
                }
                else {
                    otherRoad.nodeWithinRange = -1;
                    insertMarker = otherRoad.OCOOQQQDDQ(pos);
                }
               
                if (insertMarker == 0 && otherRoad.startPrefabScript != null)  return false;
                if (insertMarker == otherRoad.markersExt.Count - 1 && otherRoad.endPrefabScript != null) return false;
                
                // The through indexes are ordered to match the side of the selected road; at
                // marker 0 both become index2.
                OQODOCQQOO(selectedPrefab, ref index1, ref index2, target, leftOrRight);
                if (insertMarker == 0)
                {
                    index1 = index2;
                }
                
                ERCrossingPrefabs prefabInserted = null;
                OQDQQQCDOD.InsertConnection(road1.baseScript, otherRoad, insertMarker, ref prefabInserted, index1, index2, selectedPrefab, roadDist);

                // A null prefabInserted logs an error and returns false.
                if (prefabInserted != null)
                {
                    road1.baseScript.toolbarInt = 0;                    
                    ODQQCOQDQD.prefabScripts.Add(prefabInserted);
                    Undo.RegisterCreatedObjectUndo(prefabInserted.gameObject, "Attach Connection");
                    OQDDDQQCCO.UpdateSideObjectsInScene(scr);
                }
                else
                {
                    Debug.LogError("EasyRoads3Dv3: The selected connection prefab could not be attached");
                    return false;
                }


                if (road1 == otherRoad && scrMarker != 0)
                {
                    road1 = prefabInserted.crossingElements[index2].connectedRoad;
                    scrMarker = road1.markersExt.Count - 1;
                }
                // The target element's tmpCenterPoint is taken from selectedPrefab and moved into
                // world space through the inserted prefab's transform; road1 is attached at its
                // start when scrMarker is 0 and at its end otherwise.
                Vector3 sp = selectedPrefab.crossingElements[target].tmpCenterPoint;
                sp = prefabInserted.transform.TransformPoint(sp);
                road1.nodeWithinRange = scrMarker;
                if (scrMarker == 0) OCCDDDCCDC.OQCOCODCCD(road1, sp, prefabInserted, target, true, true, false);
                else OCCDDDCCDC.OQCOCODCCD(road1, sp, prefabInserted, target, false, false, false);
                // A split-off newRoad attaches its start at the first element of prefabInserted
                // with no connected road, using the center point of the element with the same
                // index in selectedPrefab.
                if (newRoad != null)
                {
                    target = OQCQCCQCQQ(prefabInserted);
                    if (target != -1)
                    {
                        sp = prefabInserted.transform.TransformPoint(selectedPrefab.crossingElements[target].tmpCenterPoint);
                        newRoad.nodeWithinRange = 0;
                        OCCDDDCCDC.OQCOCODCCD(newRoad, sp, prefabInserted, target, true, true, false);
                    }
                }
            }
            else
            {
                return false;
            }
            OQDDDQQCCO.UpdateSideObjectsInScene(scr);
            return true;
        }

        /// <summary>
        /// Collects prefabs that can sit on targetRoad with both through elements of targetRoad's
        /// road type and a free target element for selectedRoad. Prefabs need at least 3 elements,
        /// or 4 when forced. Matches on preferredConnectionCount or on the prefab id already on
        /// targetRoad are moved to the front.
        /// </summary>
        public static List<ERCrossingPrefabs> OOQDDCDDDO(
            ERCrossingPrefabs[] dynprefabs,
            ERCrossingPrefabs[] custprefabs,
            ERModularRoad targetRoad,
            ERModularRoad selectedRoad,
            ref int index1,
            ref int index2,
            ref int target,
            int preferredConnectionCount,
            int leftright,
            bool force4Connections)
        {                        
            int roadShapeMatchCounter = 0;
            bool specialConnection = false;
            double useSelectedConnection = 0;
            // useSelectedConnection ends as the prefabId of targetRoad's start prefab if one
            // exists, else of its end prefab, else 0. roadShapeMatchCounter takes
            // targetRoad.roadShapeMatchCount for a custom prefab, a custom road, or a road other
            // than selectedRoad.
            if (targetRoad.startPrefabScript != null)
            {
                if (targetRoad.startPrefabScript.isCustomPrefab) roadShapeMatchCounter = targetRoad.roadShapeMatchCount;
                else if (targetRoad == selectedRoad) useSelectedConnection = targetRoad.startPrefabScript.prefabId;
                else roadShapeMatchCounter = targetRoad.roadShapeMatchCount;
                useSelectedConnection = targetRoad.startPrefabScript.prefabId;
            }
            else if(targetRoad.endPrefabScript != null)
            {
                if (targetRoad.endPrefabScript.isCustomPrefab) roadShapeMatchCounter = targetRoad.roadShapeMatchCount;
                else if (targetRoad == selectedRoad) useSelectedConnection = targetRoad.endPrefabScript.prefabId;
                else roadShapeMatchCounter = targetRoad.roadShapeMatchCount;
                useSelectedConnection = targetRoad.endPrefabScript.prefabId;
            }            
            if (targetRoad.isCustomRoad) roadShapeMatchCounter = targetRoad.roadShapeMatchCount;

            bool targetPrefabFound = false;
            List<ERCrossingPrefabs> allPrefabs = new List<ERCrossingPrefabs>();
            
            foreach (ERCrossingPrefabs prefS in dynprefabs)
            {
                                
                if (prefS.crossingElements.Count < 3 || 
                    prefS.crossingElements.Count < 4 && force4Connections) {
                    continue;
                }
               
                int localIndex0 = -1;
                int localIndex1 = -1;
                OQDQQQCDOD.GetConnectionIndexes(ref localIndex0, ref localIndex1, prefS, targetRoad, roadShapeMatchCounter, force4Connections, useSelectedConnection);
                if (localIndex0 != -1)
                {
                    bool roadTypeMatchFound = false;
                    if (prefS.crossingElements[localIndex0].roadType == targetRoad.roadType && 
                        prefS.crossingElements[localIndex1].roadType == targetRoad.roadType) roadTypeMatchFound = true;
                    int connections = 0;
                    bool selectedRoadTypeMatch = false;
                    int localTarget = OCQOQDOQOO(
                        localIndex0, localIndex1, prefS, selectedRoad, ref connections, 
                        roadTypeMatchFound, ref selectedRoadTypeMatch, force4Connections);
                    // Each front insert overwrites the indexes; other prefabs are appended and set
                    // the indexes only while none are set. With A (4 connections) then B (3) and a
                    // preference of 3, the list is [B, A] with B's indexes.
                    if (localTarget != -1 && roadTypeMatchFound)
                    {                        
                        if ((connections == preferredConnectionCount || useSelectedConnection == prefS.prefabId) && !targetPrefabFound)
                        {
                            index1 = localIndex0;
                            index2 = localIndex1;
                            target = localTarget;
                            allPrefabs.Insert(0, prefS);
                        }
                        else
                        {
                            if (index1 == -1)
                            {
                                index1 = localIndex0;
                                index2 = localIndex1;
                                target = localTarget;
                            }

                            allPrefabs.Add(prefS);
                        }
                        // Once a prefab matches both the existing id and the preferred count,
                        // later prefabs are only appended.
                        if (useSelectedConnection == prefS.prefabId && connections == preferredConnectionCount) targetPrefabFound = true;
                    } 
                }
            }
            // Custom prefabs are ranked after the dynamic ones by the same rules, but always pass
            // targetRoad.roadShapeMatchCount to GetConnectionIndexes.
            foreach (ERCrossingPrefabs prefC in custprefabs)
            {
                
                if (prefC.crossingElements.Count < 3 ||
                    prefC.crossingElements.Count < 4 && force4Connections)
                {
                    continue;
                }
                
                int localIndex0 = -1;
                int localIndex1 = -1;
                OQDQQQCDOD.GetConnectionIndexes(ref localIndex0, ref localIndex1, prefC, targetRoad, 
                    targetRoad.roadShapeMatchCount, force4Connections, useSelectedConnection);
                if (localIndex0 != -1)
                {
                    bool roadTypeMatchFound = false;
                    if (prefC.crossingElements[localIndex0].roadType == targetRoad.roadType &&
                        prefC.crossingElements[localIndex1].roadType == targetRoad.roadType) roadTypeMatchFound = true;
                    int connections = 0;
                    bool selectedRoadTypeMatch = false;
                    int localTarget = OCQOQDOQOO(
                        localIndex0, localIndex1, prefC, selectedRoad, ref connections, 
                        roadTypeMatchFound, ref selectedRoadTypeMatch, force4Connections);
                    if (localTarget != -1 && roadTypeMatchFound)
                    {                        
                        if ((connections == preferredConnectionCount || useSelectedConnection == prefC.prefabId) && !targetPrefabFound)
                        {
                            allPrefabs.Insert(0, prefC);
                            index1 = localIndex0;
                            index2 = localIndex1;
                            target = localTarget;
                        }
                        else
                        {
                            if (index1 == -1)
                            {
                                index1 = localIndex0;
                                index2 = localIndex1;
                                target = localTarget;
                            }

                            allPrefabs.Add(prefC);
                        }
                        if (useSelectedConnection == prefC.prefabId && connections == preferredConnectionCount) targetPrefabFound = true;
                    }
                }
            }
            return allPrefabs;
        }

        /// <summary>
        /// Returns the last element, other than index1 and index2, that has road's road type and a
        /// nonzero centerPoint, or -1. connections is increased by every element with a nonzero
        /// centerPoint, through elements included.
        /// </summary>
        public static int OCQOQDOQOO
            (int index1, int index2, 
            ERCrossingPrefabs prefab, 
            ERModularRoad road,
            ref int connections,
            bool roadTypeMatch,
            ref bool selectedRoadTypeMatch,
            bool force4Connections)
        {
            int target = -1;
            List<ERCrossingElement> le = new List<ERCrossingElement>();
            List<int> lei = new List<int>();


            for (int i = 0; i < prefab.crossingElements.Count; i++)
            {
                if (prefab.crossingElements[i].roadType == road.roadType &&
                    prefab.crossingElements[i].centerPoint != Vector3.zero && i != index1 && i != index2)
                {
                    target = i;
                    selectedRoadTypeMatch = true;
                    le.Add(prefab.crossingElements[i]);
                    lei.Add(i);
                }
                if (prefab.crossingElements[i].centerPoint != Vector3.zero) connections++;
            }
            // When forced, the target must instead form a pair of matching elements whose
            // directions from the prefab origin differ by more than 130 degrees; elements at 0 and
            // 180 degrees qualify.
            if (force4Connections)
            {
                target = -1;
                if (le.Count > 1)
                {
                    for (int i = 0; i < le.Count - 1; i++)
                    {
                        for (int i2 = i + 1; i2 < le.Count; i2++)
                        {
                            Vector3 dir0 = le[i].centerPoint.normalized;
                            Vector3 dir1 = le[i2].centerPoint.normalized;
                            float angleTest = Vector3.Angle(dir0, dir1);
                            if (angleTest > 130)
                            {
                                target = lei[i2];
                                // The break ends only the scan for the current i, so a pair found
                                // for a later i replaces the earlier target.
                                break;
                            }
                        }
                    }
                }
            }
            return target;
        }

        /// <summary>
        /// Returns the index of the first element with no connected road, or -1 when every element
        /// is connected.
        /// </summary>
        public static int OQCQCCQCQQ(ERCrossingPrefabs prefab)
        {
            for (int i = 0; i < prefab.crossingElements.Count; i++)
            {
                if (prefab.crossingElements[i].connectedRoad == null)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Swaps index1 and index2 when OODOOOODOO on their center points and the target's
        /// disagrees with leftright, that is, true with 0 or false with 1; otherwise they are left
        /// unchanged.
        /// </summary>
        public static void OQODOCQQOO(
            ERCrossingPrefabs prefab, 
            ref int index1, 
            ref int index2, 
            int target,
            int leftright)
        {
            if (OQDCCQOOOC.OODOOOODOO(prefab.crossingElements[index2].centerPoint, prefab.crossingElements[index1].centerPoint, prefab.crossingElements[target].centerPoint))
            {
                if (leftright == 0)
                {
                    int o = index1;
                    index1 = index2;
                    index2 = o;
                }
            }
            else
            {
                if (leftright == 1)
                {
                    int o = index1;
                    index1 = index2;
                    index2 = o;
                }
            }
        }

        static ERCrossingPrefabs EmptyCrossingPrefab()
        {
            return null;
        }

        /// <summary>
        /// Sets the importer to the Default texture type and the given readable flag, then
        /// reimports and refreshes the asset database; any other texture type is replaced. A null
        /// texture or a path without a TextureImporter does nothing.
        /// </summary>
        public static void SetTextureImporterFormat(Texture2D texture, bool isReadable) {
            if (null == texture) return;
            string assetPath = AssetDatabase.GetAssetPath(texture);
            var tImporter = AssetImporter.GetAtPath(assetPath) as TextureImporter;
            if (tImporter != null) {
                tImporter.textureType = TextureImporterType.Default;
                tImporter.isReadable = isReadable;
                AssetDatabase.ImportAsset(assetPath);
                AssetDatabase.Refresh();
            }
        }
    }
}
