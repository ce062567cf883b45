/*
 * Editor-side static helpers for a modular road tool: animating the scene view camera toward a
 * point, casting the camera's centre ray, building preview sidewalk objects, removing temporary
 * preview children, and attaching crossing prefabs to roads. A zoom starts with StartOQCCDDCDQQ,
 * which stores its start position, end point and start time on the ERModularBase and turns the
 * camera. Repeated DoZoom calls then move the camera through OQCCDDCDQQ until the stored time is
 * reset to zero. To attach a crossing, OQDCCDDOQO asks ODOOQQQOOQ for candidate prefabs, and
 * ODOOQQQOOQ checks each prefab with OQOQCOCQQD. OQDCCDDOQO then orders the connection indexes
 * with OQOQDOQDCC, inserts the prefab and reconnects the roads. Preview sidewalk objects live in
 * static fields of OQOQCQDOOO and are rebuilt from its vecs lists.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
		
	public class EROQODQOQQQOEditor : MonoBehaviour
	{
		/// <summary>
		/// Stores the zoom start (the current camera position), the end point and the start time on
		/// scr, then turns the scene view in place to face targetPos; DoZoom reads these three
		/// fields on later calls.
		/// </summary>
		public static void StartOQCCDDCDQQ (ERModularBase scr, Vector3 targetPos)
		{
			SceneView sceneView = SceneView.lastActiveSceneView;
			Camera cam = sceneView.camera;
			//Setup for zooming
			scr.zoomStart = cam.transform.position;
			scr.zoomEnd = targetPos;
			scr.zoomStartTime = (float)EditorApplication.timeSinceStartup;
			
			
			Vector3 dirNorm = (targetPos - cam.transform.position).normalized;
			Quaternion dirQuat = Quaternion.identity;
			// Vector3.Angle only gives 0 to 180 degrees, so when ODCDOCQDOO returns -1 the yaw is
			// mirrored to cover the full circle, for example 90 becomes 270.
			float angle = Vector3.Angle (Vector3.forward, dirNorm);
			if (scr.ODCDOCQDOO (Vector3.forward, dirNorm, Vector3.up) == -1f)
				angle = 360f - angle;
			
			// Pitch is the angle between the direction and its horizontal projection; it is
			// negated when the target is above, because a positive x Euler angle tilts the forward
			// vector downward in Unity.
			Vector3 saveVec = dirNorm;
			dirNorm.y = 0f;
			float angle2 = Vector3.Angle (dirNorm, saveVec);;
			if (saveVec.y > 0f)
				angle2 *= -1;
			
			Vector3 vec = new Vector3 (angle2, angle, 0f);
			dirQuat.eulerAngles = vec;
			
			// The pivot is the camera's own position and the size is 1, so the view rotates
			// without moving.
			sceneView.LookAtDirect (cam.transform.position,dirQuat,1f); 

		}
		
		/// <summary>
		/// Call repeatedly after StartOQCCDDCDQQ; progress is the time elapsed divided by 0.3333 s,
		/// for example 0.1667 s gives 0.5, which SmoothStep keeps at 0.5, putting the camera
		/// halfway.
		/// </summary>
		public static void DoZoom (ERModularBase scr)
		{
			float duration = 0.3333f;
			float timeToLerp = (float)EditorApplication.timeSinceStartup;
			timeToLerp = (timeToLerp - scr.zoomStartTime) / duration;
			
			// SmoothStep clamps its input to 0..1, so a late call lands exactly on zoomEnd instead
			// of overshooting it.
			Vector3 pos = Vector3.Lerp (scr.zoomStart, scr.zoomEnd, Mathf.SmoothStep (0, 1f, timeToLerp));
			OQCCDDCDQQ (scr, pos);
			
			// Resetting zoomStartTime to zero is the only signal this method gives that the zoom
			// has finished.
			if ((EditorApplication.timeSinceStartup - scr.zoomStartTime) > duration) {
				scr.zoomStartTime = 0f;
			}
			
		}
		
		/// <summary>
		/// Keeps the camera's current viewing line but moves the camera and the pivot to 20 units
		/// from targetPos, so the camera appears to slide along toward the target.
		/// </summary>
		public static void OQCCDDCDQQ (ERModularBase scr, Vector3 targetPos)
		{
			SceneView sceneView = SceneView.lastActiveSceneView;
			Camera cam = sceneView.camera;
			Vector3 dirNorm = (cam.transform.position - targetPos).normalized;
			Vector3 pos = targetPos + dirNorm * 20f;
			sceneView.pivot = pos;
			cam.transform.position = pos;
			dirNorm = (targetPos - cam.transform.position).normalized;
			
			sceneView.Repaint ();
		}
		
		/// <summary>
		/// Casts a ray through the centre of the screen; hitPos is written only when something is
		/// hit within 3000 units, otherwise the caller's value is left unchanged.
		/// </summary>
		public static void GetCamInfo (ref Vector3 pos, ref Vector3 rayEnd, ref Vector3 hitPos)
		{
			Collider col = Terrain.activeTerrain != null ? Terrain.activeTerrain.GetComponent<TerrainCollider> () : null;
			
			RaycastHit hit;
			Vector2 vec2 = Vector2.zero;
			vec2.x = Screen.width * 0.5f;
			vec2.y = Screen.height * 0.5f;
			Ray r = SceneView.lastActiveSceneView.camera.ScreenPointToRay (vec2);
			
			if (Physics.Raycast (r, out hit, 3000f)) {
				hitPos = hit.point;
			}
			
			pos = r.origin;
			// The far end is placed 10000 units along the ray, regardless of whether anything was
			// hit.
			rayEnd = pos + 10000f * r.direction;
		}
		
		/// <summary>
		/// Takes the two spline points that start at the marker's startSplinePoint and passes them
		/// in reverse order, together with cam, to OODQOOOQOC; startSplinePoint + 1 must be a valid
		/// index into soSplinePoints.
		/// </summary>
		public static bool CamOODQOOOQOC (ERModularRoad road, int marker, Vector3 cam)
		{
			Vector3 v1 = road.soSplinePoints [road.markersExt [marker].startSplinePoint];
			Vector3 v2 = road.soSplinePoints [road.markersExt [marker].startSplinePoint + 1];
						
			return ODDQQCQQCO.OODQOOOQOC (v2,v1, cam);
		}
		
		/// <summary>
		/// Linear search; an empty list returns false.
		/// </summary>
		public static bool IsNodeSelected (int index, List<int> nodes)
		{
			foreach (int vi in nodes) {
				if (index == vi)
					return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Removes both preview sidewalk objects when the shape mode is 0 or no sidewalk is
		/// selected; otherwise rebuilds them only when the road type has a nonzero default
		/// sidewalk.
		/// </summary>
		public static void OQODDCQOQO (ERModularBase scr, int roadShapeModeInt, ERRoadTypes rt)
		{
			if (roadShapeModeInt == 0 || scr.selectedRoadTypeSidewalk == 0) {
				if (OQOQCQDOOO.swgLeft != null)
					DestroyImmediate (OQOQCQDOOO.swgLeft);
				if (OQOQCQDOOO.swgRight != null)
					DestroyImmediate (OQOQCQDOOO.swgRight);
				return;
			}
			
			if (rt.defaultSidewalk != 0 && scr.selectedRoadTypeSidewalk != 0) {
				ODQODOCDOO (scr);
			}
		}
		
		/// <summary>
		/// selectedRoadTypeSidewalk is 1-based, with 0 meaning none, so a value of 2 picks
		/// sidewalks[1]; with no sidewalks or no selection, the preview objects are removed
		/// instead.
		/// </summary>
		public static void ODQODOCDOO (ERModularBase scr)
		{
			ERSideWalk sw = null;
			if (scr.sidewalks.Count > 0 && scr.selectedRoadTypeSidewalk > 0) {
				sw = scr.sidewalks [scr.selectedRoadTypeSidewalk - 1];   
			} else {
				if (OQOQCQDOOO.swgLeft != null)
					DestroyImmediate (OQOQCQDOOO.swgLeft);
				if (OQOQCQDOOO.swgRight != null)
					DestroyImmediate (OQOQCQDOOO.swgRight);
				return;
			}
			// An existing preview object is destroyed and recreated, so every call starts with a
			// fresh object that has no renderer or mesh filter yet.
			if (OQOQCQDOOO.rtg != null && OQOQCQDOOO.swgLeft == null) {
				OQOQCQDOOO.swgLeft = new GameObject (sw.name);
			} else if (OQOQCQDOOO.rtg != null && OQOQCQDOOO.swgLeft != null) {
				DestroyImmediate (OQOQCQDOOO.swgLeft);
				OQOQCQDOOO.swgLeft = new GameObject (sw.name);
			}
			// Parenting the object under rtg at rtg's position makes the sidewalk follow the
			// preview road object.
			OQOQCQDOOO.swgLeft.transform.position = OQOQCQDOOO.rtg.transform.position;
			OQOQCQDOOO.swgLeft.transform.parent = OQOQCQDOOO.rtg.transform;
			if (OQOQCQDOOO.swgLeft.GetComponent<MeshRenderer> () == null) {
				OQOQCQDOOO.swgLeft.AddComponent<MeshRenderer> ();
				if (sw.material != null)
					OQOQCQDOOO.swgLeft.GetComponent<MeshRenderer> ().sharedMaterial = sw.material;
			}
			if (OQOQCQDOOO.swgLeft.GetComponent<MeshFilter> () == null) {
				OQOQCQDOOO.swgLeft.AddComponent<MeshFilter> ().sharedMesh = new Mesh ();
			}
			
			if (OQOQCQDOOO.rtg != null && OQOQCQDOOO.swgRight == null) {
				OQOQCQDOOO.swgRight = new GameObject (sw.name);
			} else if (OQOQCQDOOO.rtg != null && OQOQCQDOOO.swgRight != null) {
				DestroyImmediate (OQOQCQDOOO.swgRight);
				OQOQCQDOOO.swgRight = new GameObject (sw.name);
			}
			OQOQCQDOOO.swgRight.transform.position = OQOQCQDOOO.rtg.transform.position;
			OQOQCQDOOO.swgRight.transform.parent = OQOQCQDOOO.rtg.transform;
			if (OQOQCQDOOO.swgRight.GetComponent<MeshRenderer> () == null) {
				OQOQCQDOOO.swgRight.AddComponent<MeshRenderer> ();
				if (sw.material != null)
					OQOQCQDOOO.swgRight.GetComponent<MeshRenderer> ().sharedMaterial = sw.material;
			}
			if (OQOQCQDOOO.swgRight.GetComponent<MeshFilter> () == null) {
				OQOQCQDOOO.swgRight.AddComponent<MeshFilter> ().sharedMesh = new Mesh ();
			}

			// The left sidewalk is built from the first vecs list and the right from the last;
			// each list is copied before its first point is removed, so the shared lists are left
			// intact. The side is passed as -1 or +1, with the selected road type's offset
			// negated; selectedRoadType is also 1-based.
			List<Vector3> vecstmp = new List<Vector3> (OQOQCQDOOO.vecs [0]);
			vecstmp.RemoveAt (0);
			ERSideWalkVecs.OQODOODOOQ (scr, sw, OQOQCQDOOO.swgLeft, vecstmp, -1, -scr.roadTypes [scr.selectedRoadType - 1].roadShapeData.leftSidewalkOffset);
			vecstmp = new List<Vector3> (OQOQCQDOOO.vecs [OQOQCQDOOO.vecs.Count - 1]);
			vecstmp.RemoveAt (0);
			ERSideWalkVecs.OQODOODOOQ (scr, sw, OQOQCQDOOO.swgRight, vecstmp, 1, -scr.roadTypes [scr.selectedRoadType - 1].roadShapeData.rightSidewalkOffset);

		}
		
		
		/// <summary>
		/// Removes both temporary preview children, the road type first and then the sidewalk.
		/// </summary>
		public static void OOQDQCCCCQ (ERModularBase scr)
		{
			OQOQDQCOCQ (scr);
			OCDQCCDDDO (scr);
		}
		public static void OQOQDQCOCQ (ERModularBase scr)
		{
			// Transform.Find with a plain name only searches direct children.
			Transform tr = scr.transform.Find ("Temp Road Type");
			if (tr != null)
				DestroyImmediate (tr.gameObject);
		}
		public static void OCDQCCDDDO (ERModularBase scr)
		{
			Transform tr = scr.transform.Find ("Temp Sidewalk");
			if (tr != null)
				DestroyImmediate (tr.gameObject);
		}
		
		
		/// <summary>
		/// Attaches a crossing prefab where the selected road OCCQDDCDOD meets otherRoad near pos.
		/// With rFlag set, it only tests whether the attachment is possible and returns without
		/// changing roads or recording undo. Otherwise it may split roads, inserts the prefab and
		/// reconnects both roads. It returns false at any failed step.
		/// </summary>
		public static bool OQDCCDDOQO (ERModularBase scr, ERCrossingPrefabs [] dynPrefabs, ERCrossingPrefabs [] custPrefabs, string [] dynPrefabStrings, string [] custPrefabStrings, ERModularRoad otherRoad, Vector3 pos, 
			int el, bool rFlag)
		{
			ERModularRoad road = scr.OCCQDDCDOD;
			
			ERCrossingPrefabs bestFit = null;
			int connection1 = -1;
			int connection2 = -1;
			int bestConnection = -1;
			bool previewOnThisRoad = false;
			if (road.roadType == 0)
				return false;
			
			//Check for custom prefabs
			bool custom = false;
			if (otherRoad.startPrefabScript != null)
				if (otherRoad.startPrefabScript.isCustomPrefab)
					custom = true;
			if (otherRoad.endPrefabScript != null)
				if (otherRoad.endPrefabScript.isCustomPrefab)
					custom = true;
			// v1 points along the selected road away from the selected marker: from spline point 0
			// to 1 at marker 0, otherwise from point v toward v - 1. For the last marker v is
			// stepped back first; any inner marker sets previewOnThisRoad, which later splits the
			// road there.
			Vector3 v1;
			if (scr.OQQCDOODQD == 0)
				v1 = (scr.OCCQDDCDOD.soSplinePoints [1] - scr.OCCQDDCDOD.soSplinePoints [0]).normalized;
			else {
				int v = scr.OCCQDDCDOD.markersExt [scr.OQQCDOODQD].startSplinePoint;
				if (scr.OQQCDOODQD == scr.OCCQDDCDOD.markersExt.Count - 1)
					v--;
				else {
					previewOnThisRoad = true;
				}
				v1 = (scr.OCCQDDCDOD.soSplinePoints [v - 1] - scr.OCCQDDCDOD.soSplinePoints [v]).normalized;
			}
			// pos2 lies 100 units along v1 from the marker; the side of otherRoad it falls on sets
			// leftright.
			Vector3 pos2 = scr.OCCQDDCDOD.markersExt [scr.OQQCDOODQD].position + v1 * 100f;
			// el is clamped into 1..Count-2 so that el + 1 is a valid index; for example, with 5
			// points an el of 4 becomes 3.
			if (el == 0)
				el = 1;
			if (el == otherRoad.soSplinePoints.Count - 1)
				el = otherRoad.soSplinePoints.Count - 2;
			int leftright = 0;
			if (ODDQQCQQCO.OODQOOOQOC (otherRoad.soSplinePoints [el + 1], otherRoad.soSplinePoints [el], pos2)) {
				leftright = 1;
			}
			List<ERCrossingPrefabs> availPrefabs = new List<ERCrossingPrefabs> ();
			bool foundConnection = true;
			if (scr.OCCQDDCDOD != otherRoad) {
				bool collisionFlag = false;
				bool modsideflag = false;
				if (!rFlag)
					ODQOOOQCDQ.AddRoadToSelected (ref scr.selectedObjects, otherRoad, 0, ref collisionFlag, ref modsideflag);
				
				// In each branch the first candidate becomes bestFit; ODOOQQQOOQ puts a prefab at
				// the front when it matches the preferred count of 3 connections or the default
				// prefab id.
				if (road.roadType != otherRoad.roadType) {
					availPrefabs = ODOOQQQOOQ (dynPrefabs, custPrefabs, otherRoad, road, ref connection1, ref connection2, ref bestConnection, 3, leftright, previewOnThisRoad);
					if (availPrefabs.Count == 0)
						return false;
					
					bestFit = availPrefabs [0];
					
				} else {
					
					//Check for roadtype connection +++++++++++++++++++++++++++
					availPrefabs = ODOOQQQOOQ (dynPrefabs, custPrefabs, otherRoad, road, ref connection1, ref connection2, ref bestConnection, 3, leftright, previewOnThisRoad);
					if (availPrefabs.Count == 0)
						return false;
					bestFit = availPrefabs [0];
				}
				
			} else {
				//Check for roadtype connection +++++++++++++++++++++++++++
				availPrefabs = ODOOQQQOOQ (dynPrefabs, custPrefabs, otherRoad, road, ref connection1, ref connection2, ref bestConnection, 3, leftright, previewOnThisRoad);
				if (availPrefabs.Count == 0)
					return false;
				bestFit = availPrefabs [0];
			}
			
			//Find the best connection points between the elements of the crossing and the selected road
			OOQDQQCCOO.GetConnectionIndexes (ref connection1, ref connection2, bestFit, otherRoad, 0, false);
			if (!foundConnection || connection1 == -1 || bestConnection == -1)
				return false;
			
			// A marker of otherRoad closer to pos than the road width plus 10 is moved onto pos
			// instead of adding a new marker; for example, a width of 6 gives 16.
			float closestDist = road.roadWidth + 10f;
			int atIndex = 0;
			int origIndex = scr.OQQCDOODQD;
			int tPointIndex1 = 0;
			//Find our insert point
			bool otherSplit = false;
			if (road == otherRoad)
				otherSplit = true;
			otherRoad.OOOCDQCDDQ (pos, ref tPointIndex1, scr.OQQCDOODQD, otherSplit);
			// tPointIndex1 must be at least 1, because markers at tPointIndex1 - 1 and
			// tPointIndex1 are read next.
			if (tPointIndex1 <= 0)
				return false;
			
			float dist1 = Vector3.Distance (pos, otherRoad.markersExt [tPointIndex1 - 1].position);
			float dist2 = Vector3.Distance (pos, otherRoad.markersExt [tPointIndex1].position);
			//If there is already a preview connection then get out of here
			if (rFlag) {
				if (dist1 < dist2 && dist1 < closestDist) {
					atIndex = tPointIndex1 - 1;
				} else {
					atIndex = tPointIndex1;
				}
				if (atIndex == 0 && otherRoad.startPrefabScript != null) {
					return false;
				} else if (atIndex == otherRoad.markersExt.Count - 1 && otherRoad.endPrefabScript != null && dist2 < closestDist) {
					return false;
				}
				return true;
			}
			
			// Undo is registered before any marker or road is changed, so the whole attach can be
			// undone in one step.
			Undo.RegisterCompleteObjectUndo (otherRoad, "Attach Connection");
			Undo.RecordObject (road, "Attach Connection");

			//See if we should remove points
			if (scr.OQQCDOODQD > 0 && Vector3.Distance (road.markersExt [scr.OQQCDOODQD].position, road.markersExt [scr.OQQCDOODQD - 1].position) < 15f) {
				road.markersExt.RemoveAt (scr.OQQCDOODQD);
				scr.OQQCDOODQD--;
				road.nodeWithinRange--;
				if (tPointIndex1 > origIndex && road == otherRoad)
					tPointIndex1--;
				origIndex--;
			}
			ERModularRoad newRoad = null;
			bool updateNUndex = false;
			// Splits the selected road at the marker; the new road is added to the update lists
			// and registered for undo.
			if (previewOnThisRoad) {
				//Create new road on this road
				newRoad = OOCQDDOCOO.ODOCOCDQDQ (road, scr.OQQCDOODQD);
				scr.RoadObjectsSoUpdates.Add (newRoad);
				ODQCQCQCCD.roadScripts.Add (newRoad);
				Undo.RegisterCreatedObjectUndo (newRoad.gameObject, "Attach Connection");
				// When the insert point lies past the split, it now belongs to newRoad, so its
				// index is rebased; for example, with 4 markers left on road, 7 becomes 4. A first
				// marker of newRoad that lies within 15 units of the second is dropped.
				if (road == otherRoad && scr.OQQCDOODQD < tPointIndex1) {
					otherRoad = newRoad;
					tPointIndex1 -= road.markersExt.Count - 1;
					//Make sure there are atleast 2 markers on the road when i split it
					if (Vector3.Distance (newRoad.markersExt [0].position, newRoad.markersExt [1].position) < 15f) {
						newRoad.markersExt.RemoveAt (0);
						tPointIndex1--;
					}
					
					updateNUndex = true;
				} else {
					if (Vector3.Distance (newRoad.markersExt [0].position, newRoad.markersExt [1].position) < 15f) {
						newRoad.markersExt.RemoveAt (0);
					}
				}
			}
			
			// There are three cases: move the previous marker onto pos, move the next marker onto
			// pos, or insert a new marker with OCDCQQQODC. An end marker that carries a prefab is
			// never moved.
			if (dist1 < dist2 && dist1 < closestDist) {
				atIndex = tPointIndex1 - 1;
				if (atIndex != 0 || otherRoad.startPrefabScript == null) {
					Undo.RecordObject (otherRoad.markersExt [tPointIndex1 - 1], "Split Road");
					otherRoad.markersExt [tPointIndex1 - 1].position = pos;
				}
			} else if (dist2 < closestDist) {
				if ((tPointIndex1 != otherRoad.markersExt.Count - 1) || otherRoad.endPrefabScript == null) {
					Undo.RecordObject (otherRoad.markersExt [tPointIndex1], "Split Road");
					otherRoad.markersExt [tPointIndex1].position = pos;
				} 
				atIndex = tPointIndex1;
			} else {
				otherRoad.nodeWithinRange = -1;
				atIndex = otherRoad.OCDCQQQODC (pos);
			}
			
			if (atIndex == 0 && otherRoad.startPrefabScript != null) {
				return false;
			} else if (atIndex == otherRoad.markersExt.Count - 1 && otherRoad.endPrefabScript != null) {
				return false;
			}
			// OQOQDOQDCC orders the two otherRoad connections to match leftright; at index 0 both
			// connections use connection2.
			OQOQDOQDCC (bestFit, ref connection1, ref connection2, bestConnection, leftright);
			if (atIndex == 0)
				connection1 = connection2;
			ERCrossingPrefabs newPrefab = null;
			OOQDQQCCOO.InsertConnection (road.baseScript, otherRoad, atIndex,  ref newPrefab, connection1, connection2, bestFit, closestDist);
			// On success the new prefab becomes the base script's selection, the selected road is
			// cleared and the toolbar returns to 0.
			if (newPrefab != null) {
				road.baseScript.ODDCQCCQDQScript = newPrefab;
				road.baseScript.OCCQDDCDOD = null;
				road.baseScript.toolbarInt = 0;
				ODQCQCQCCD.prefabScripts.Add (newPrefab);
				Undo.RegisterCreatedObjectUndo (newPrefab.gameObject, "Attach Connection");
				ODQOOOQCDQ.UpdateSideObjectsInScene (scr);
			} else {
				Debug.LogError ("EasyRoads3Dv3: The selected connection prefab could not be attached");
				return false;
			}
			// When the crossing sits on the selected road itself, past its start, the remaining
			// road is the one connected at connection2, and that road's last marker is the one
			// joined.
			if (road == otherRoad && origIndex != 0) {
				road = newPrefab.crossingElements [connection2].connectedRoad;
				origIndex = road.markersExt.Count - 1;
			}

			// The joining point is bestConnection's tmpCenterPoint converted to world space;
			// origIndex 0 joins the road's start, any other value joins its end.
			Vector3 vpos = bestFit.crossingElements [bestConnection].tmpCenterPoint;
			vpos = newPrefab.transform.TransformPoint (vpos);
			road.nodeWithinRange = origIndex;
			if (origIndex == 0)
				OOCQDDOCOO.ODDCCOOCDO (road, vpos, newPrefab, bestConnection, true, true, false);
			else
				OOCQDDOCOO.ODDCCOOCDO (road, vpos, newPrefab, bestConnection, false, false, false);
			// The road created by the split joins the first crossing element that has no connected
			// road, at that road's first marker.
			if (newRoad != null) {
				bestConnection = OOCCDQCCDQ (newPrefab);
				if (bestConnection != -1) {
					vpos = newPrefab.transform.TransformPoint (bestFit.crossingElements [bestConnection].tmpCenterPoint);
					newRoad.nodeWithinRange = 0;
					OOCQDDOCOO.ODDCCOOCDO (newRoad,vpos, newPrefab, bestConnection, true, true, false);
				}
			}
			ODQOOOQCDQ.UpdateSideObjectsInScene (scr);
			return true;
		}
		
		/// <summary>
		/// Collects the prefabs that can join targetRoad and selectedRoad, dynamic ones first and
		/// then custom ones. The ref indexes always describe the front candidate: the last
		/// preferred prefab inserted before pcfound is set, or else the first prefab found.
		/// </summary>
		public static List<ERCrossingPrefabs> ODOOQQQOOQ (ERCrossingPrefabs [] dynprefabs, ERCrossingPrefabs [] custprefabs, ERModularRoad targetRoad, ERModularRoad selectedRoad, 
			ref int index1, ref int index2, ref int target, int preferredConnectionCount, int leftright, bool force4Connections)
		{		
			//select connection type
			int roadShapeMatchCount = 0;
			bool selectedRoadTypeMatch = false;
			double defId = 0;
			// defId becomes the prefabId of the start prefab, or else of the end prefab, or stays
			// 0. roadShapeMatchCount takes targetRoad's value unless that prefab is not custom and
			// targetRoad is selectedRoad, or no prefab is attached; custom roads always take it.
			if (targetRoad.startPrefabScript != null) {
				if (targetRoad.startPrefabScript.isCustomPrefab)
					roadShapeMatchCount = targetRoad.roadShapeMatchCount;
				else if (targetRoad == selectedRoad)
					defId = targetRoad.startPrefabScript.prefabId;
				else
					roadShapeMatchCount = targetRoad.roadShapeMatchCount;
				defId = targetRoad.startPrefabScript.prefabId;
			} else if (targetRoad.endPrefabScript != null) {
				if (targetRoad.endPrefabScript.isCustomPrefab)
					roadShapeMatchCount = targetRoad.roadShapeMatchCount;
				else if (targetRoad == selectedRoad)
					defId = targetRoad.endPrefabScript.prefabId;
				else
					roadShapeMatchCount = targetRoad.roadShapeMatchCount;
				defId = targetRoad.endPrefabScript.prefabId;
			}
			if (targetRoad.isCustomRoad)
				roadShapeMatchCount = targetRoad.roadShapeMatchCount;
			bool pcfound = false;
			List<ERCrossingPrefabs> availPrefabs = new List<ERCrossingPrefabs> ();
			foreach (ERCrossingPrefabs prefabScript in dynprefabs) {
				// Prefabs with fewer than 3 elements are skipped, or with fewer than 4 when
				// force4Connections is set.
				if (prefabScript.crossingElements.Count < 3 || (prefabScript.crossingElements.Count < 4 && force4Connections))
					continue;
				//Get connection index's
				int i1 = -1;
				int i2 = -1;
				//this is the connection count for use in connection
				OOQDQQCCOO.GetConnectionIndexes (ref i1, ref i2, prefabScript, targetRoad, roadShapeMatchCount, force4Connections);
				
				if (i1 == -1)
					continue;
				bool roadTypeMatch = false;
				if (prefabScript.crossingElements [i1].roadType == targetRoad.roadType && prefabScript.crossingElements [i2].roadType == targetRoad.roadType)
					roadTypeMatch = true;				
				//Is there a connection point that matches for selected road
				int connections = 0;
				bool selectedRoadTypeMatch2 = false;
				int i3 = OQOQCOCQQD (i1, i2, prefabScript, selectedRoad, ref connections, roadTypeMatch, ref selectedRoadTypeMatch2, force4Connections);
				
				// A prefab is kept only if its two elements match targetRoad's road type and a
				// third element fits selectedRoad.
				if (i3 == -1 || !roadTypeMatch)
					continue;
				//Select the best suited prefab based on most preffered connection count or default prefab
				if ((connections == preferredConnectionCount || defId == prefabScript.prefabId) && !pcfound) {
					index1 = i1;
					index2 = i2;
					target = i3;
					availPrefabs.Insert (0, prefabScript);
				} else {
					if (index1 == -1) {
						index1 = i1;
						index2 = i2;
						target = i3;
					}
					availPrefabs.Add (prefabScript);
				}
				
				//check for default prefab and preferred connection count
				if (defId == prefabScript.prefabId && connections == preferredConnectionCount)
					pcfound = true;
			}
			
			foreach (ERCrossingPrefabs prefabScript in custprefabs) {
				if (prefabScript.crossingElements.Count < 3 || (prefabScript.crossingElements.Count < 4 && force4Connections))
					continue;
				
				//Get connection index's
				int i1 = -1;
				int i2 = -1;
				// Custom prefabs are matched with targetRoad's own roadShapeMatchCount rather than
				// the value computed above.
				OOQDQQCCOO.GetConnectionIndexes (ref i1, ref i2, prefabScript, targetRoad, targetRoad.roadShapeMatchCount, force4Connections);
				if (i1 == -1)
					continue;
				
				bool roadTypeMatch = false;
				if (prefabScript.crossingElements [i1].roadType == targetRoad.roadType && prefabScript.crossingElements [i2].roadType == targetRoad.roadType)
					roadTypeMatch = true;
				//Is there a connection point that matches for selected road
				int connections = 0;
				bool selectedRoadTypeMatch2 = false;
				int i3 = OQOQCOCQQD (i1, i2, prefabScript, selectedRoad, ref connections, roadTypeMatch, ref selectedRoadTypeMatch2, force4Connections);
				if (i3 == -1 || !roadTypeMatch)
					continue;
				
				//Select the best suited prefab based on most preffered connection count or default prefab
				if ((connections == preferredConnectionCount || defId == prefabScript.prefabId) && !pcfound) {
					availPrefabs.Insert (0, prefabScript);
					index1 = i1;
					index2 = i2;
					target = i3;
				} else {
					if (index1 == -1) {
						index1 = i1;
						index2 = i2;
						target = i3;
					}
					availPrefabs.Add (prefabScript);
				}
				//check for default prefab
				if (defId == prefabScript.prefabId && connections == preferredConnectionCount)
					pcfound = true;
			}
			return availPrefabs;
			
			
			
		}
		
		/// <summary>
		/// Returns the last element, other than index1 and index2, that has the road's type and a
		/// nonzero centerPoint, or -1 if there is none. connections counts every element with a
		/// nonzero centerPoint. With force4Connections set, a target is returned only when two such
		/// elements point more than 130 degrees apart from the centre; the later element of the
		/// pair is used, and later pairs can replace it.
		/// </summary>
		public static int OQOQCOCQQD (int index1, int index2, ERCrossingPrefabs prefab, ERModularRoad road, ref int connections, bool roadTypeMatch, ref bool selectedRoadTypeMatch, bool force4Connections)
		{
			int target = -1;
			List<ERCrossingElement> rtypes = new List<ERCrossingElement> ();
			List<int> indices = new List<int> ();
			for (int i = 0; i < prefab.crossingElements.Count; i++) {
				if (prefab.crossingElements [i].roadType == road.roadType && prefab.crossingElements [i].centerPoint != Vector3.zero && i != index1 && i != index2) {
					target = i;
					selectedRoadTypeMatch = true;
					rtypes.Add (prefab.crossingElements [i]);
					indices.Add (i);
				}
				if (prefab.crossingElements [i].centerPoint != Vector3.zero)
					connections++;
			}
			if (force4Connections) {
				target = -1;
				if (rtypes.Count > 1) {
					for (int i = 0; i < rtypes.Count - 1; i++) {
						for (int j = i + 1; j < rtypes.Count; j++) {
							Vector3 v1 = rtypes [i].centerPoint.normalized;
							Vector3 v2 = rtypes [j].centerPoint.normalized;
							float ang = Vector3.Angle (v1, v2);
							if (ang > 130f) {
								target = indices [j];
								break;
							}
						}
					}
				}
			}
			
			return target;
		}
		
		/// <summary>
		/// Returns the first crossing element with no connected road, or -1 when every element is
		/// connected.
		/// </summary>
		public static int OOCCDQCCDQ (ERCrossingPrefabs prefab)
		{
			for (int i = 0; i < prefab.crossingElements.Count; i++) {
				if (prefab.crossingElements [i].connectedRoad == null) {
					return i;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Swaps index1 and index2 when their order disagrees with leftright: the swap happens when
		/// OODQOOOQOC is true for the index2, index1 and target centre points and leftright is 0,
		/// or when it is false and leftright is 1.
		/// </summary>
		public static void OQOQDOQDCC (ERCrossingPrefabs prefab, ref int index1, ref int index2, int target, int leftright)
		{
			int tmp;
			//Set the indexes so they are inline with the wsdir 
			if (ODDQQCQQCO.OODQOOOQOC (prefab.crossingElements [index2].centerPoint, prefab.crossingElements [index1].centerPoint, prefab.crossingElements [target].centerPoint)) {
				if (leftright == 0) {
					tmp = index1;
					index1 = index2;
					index2 = tmp;
				}
			} else {
				if (leftright == 1) {
					tmp = index1;
					index1 = index2;
					index2 = tmp;
				}
			}
		}

		private static ERCrossingPrefabs OOCDQCODDC ()
		{
			return null;
		}
	}
	
	
}
