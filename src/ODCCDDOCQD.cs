/*
 * Draws editor grids and snaps positions to them for an ERModularBase, which has one global grid
 * and a list of local grids with their own size, rotation and offsets. Each grid is described by
 * three far corner points (tl, bl, br). UpdateGridReference or SetLocalGridCoords rebuild these
 * corners from the current settings, and every draw or snap calls one of them before reading the
 * corners. A position is placed on a grid in two passes, one per grid axis: take the distance from
 * an OODOQDOQDC result, cut it to a whole number of cells, and step that far along the axis. Grid
 * polylines are cached in static lists and rebuilt only when the position or the settings change.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor {
public class ODCCDDOCQD : MonoBehaviour {
	
	
	/// <summary>
	/// Polylines for the global grid (lines) and the selected local grid (localLines), filled by
	/// GetGlobalLines and GetLocalLines and redrawn on every Draw call; being static, they are
	/// shared by all callers.
	/// </summary>
	private static List<Vector3[]> lines = new List<Vector3[]>();
	private static List<Vector3[]> localLines = new List<Vector3[]>();
	
	
	private static Vector3 oldCamPos;
	/// <summary>
	/// Position and settings used for the last rebuild; tuple == compares element by element, so a
	/// change to any listed setting triggers a rebuild.
	/// </summary>
	private static Vector3 oldPos;
	private static Vector3 oldLocalPos;
	private static (float, float) oldSettings;
	/// <summary>
	/// The selected grid index is part of the key, so switching local grids rebuilds localLines
	/// even when the sizes match.
	/// </summary>
	private static (int, float, float, float, float) oldLocalSettings;
	
	
	public static void DrawProjectGrid (ERModularBase scr, Vector3 pos) {
		
		// A zero position is treated as no position, and nothing is drawn.
		if (pos == Vector3.zero) return;

		UpdateGridReference (scr);
		Vector3 cDir = Camera.current.transform.position;
		cDir.y = 0;
		// Heights are dropped so all grid maths happens in the XZ plane.
		pos.y = 0;
		
		Handles.color = scr.globalGridColor;
		
		Vector3 wrPos1, wrPos2, tmpV3;
		int count = 30;
		
		// --------------------------------------
		
		Vector3 ntlStart = ODDQQCQQCO.OODOQDOQDC(scr.ggTL, scr.ggBL, pos);
		Vector3 ndir = (pos - ntlStart).normalized;
		// The distance is cut down to whole cells, e.g. 23.7 units on a 5-unit grid gives
		// floor(4.74)=4 cells, or 20 units, so tmpV3 lands on the grid line at or before pos.
		float xz = Mathf.Floor(Vector3.Distance(ntlStart, pos) / scr.globalGridSize) * scr.globalGridSize;
		tmpV3 = ntlStart + ndir * xz;
		
		// --------------------------------------
		
		Vector3 nblStart = ODDQQCQQCO.OODOQDOQDC(scr.ggBL, scr.ggBR, tmpV3);
		Vector3 mdir = (tmpV3 - nblStart).normalized;
		xz = Mathf.Floor(Vector3.Distance(nblStart, tmpV3) / scr.globalGridSize) * scr.globalGridSize;
		tmpV3 = nblStart + mdir * xz;
		
		// Stepping back half of count cells along both axes centres the patch on the snapped cell,
		// e.g. 30 cells of 5 units moves start 75 units back on each axis.
		Vector3 start = tmpV3 - ndir * (float)count * 0.5f * scr.globalGridSize;
		start -= mdir * (float)count * 0.5f * scr.globalGridSize;
		
		// --------------------------------------
		
		
		for (float p = 0; p <= count; p+=1) {
			
			// p runs from 0 to count inclusive, so 31 straight lines are drawn in each direction,
			// each count cells long.
			wrPos1 = start + (ndir) * p * scr.globalGridSize;
			wrPos2 = wrPos1 + (mdir) * (float)count * scr.globalGridSize;
			Handles.DrawLine(wrPos1, wrPos2);
			
			wrPos1 = start + (mdir) * p * scr.globalGridSize;
			wrPos2 = wrPos1 + (ndir) * (float)count * scr.globalGridSize;
			Handles.DrawLine(wrPos1, wrPos2);
		}

		
		
	}
	
	public static void DrawGlobalGrid (ERModularBase scr, Vector3 pos) {

		// Only position and size/rotation changes rebuild the cache; the colour is applied at draw
		// time, so changing it needs no rebuild.
		if (oldPos != pos || oldSettings != (scr.globalGridSize, scr.globalGridRotation)) GetGlobalLines (scr, pos);
		
		Handles.color = scr.globalGridColor;
		
		for (int i = 0; i < lines.Count; i++) {
			Handles.DrawPolyLine (lines[i]);
		}
	}
	
	public static void DrawLocalGrid (ERModularBase scr, Vector3 pos) {
		
		// selectedLocalGrid must be a valid index into scr.localGrids.
		ERLocalGrid lGrid = scr.localGrids[scr.selectedLocalGrid];
		if (oldLocalPos != pos || oldLocalSettings != (scr.selectedLocalGrid, lGrid.gridSize, lGrid.gridRotation, lGrid.xOffset, lGrid.yOffset)) GetLocalLines (scr, pos);
		
		Handles.color = scr.localGrids[scr.selectedLocalGrid].gridColor;
		
		for (int i = 0; i < localLines.Count; i++) {
			Handles.DrawPolyLine (localLines[i]);
		}
	}
	
	
	public static void GetGlobalLines (ERModularBase scr, Vector3 pos) {
		
		// The cache is cleared before the zero check, so a zero position leaves nothing to draw
		// and does not update oldPos.
		lines.Clear();
		
		List<Vector3> tmpA = new List<Vector3>();
		List<Vector3> tmpB = new List<Vector3>();
		
		if (pos == Vector3.zero) return;
		
		UpdateGridReference (scr);
		Vector3 cDir = Camera.current.transform.position;
		cDir.y = 0;
		pos.y = 0;
		
		Handles.color = scr.globalGridColor;
		
		Vector3 wrPos1, wrPos2, tmpV3;
		// With 50 cells, 51 polylines are built in each direction, each with 51 vertices, one per
		// grid crossing.
		int count = 50;
		
		// --------------------------------------
		

		Vector3 ntlStart = ODDQQCQQCO.OODOQDOQDC(scr.ggTL, scr.ggBL, pos);
		Vector3 ndir = (pos - ntlStart).normalized;
		float xz = Mathf.Floor(Vector3.Distance(ntlStart, pos) / scr.globalGridSize) * scr.globalGridSize;
		tmpV3 = ntlStart + ndir * xz;

		// --------------------------------------

		Vector3 nblStart = ODDQQCQQCO.OODOQDOQDC(scr.ggBL, scr.ggBR, tmpV3);
		Vector3 mdir = (tmpV3 - nblStart).normalized;
		xz = Mathf.Floor(Vector3.Distance(nblStart, tmpV3) / scr.globalGridSize) * scr.globalGridSize;
		tmpV3 = nblStart + mdir * xz;

		Vector3 start = tmpV3 - ndir * (float)count * 0.5f * scr.globalGridSize;
		start -= mdir * (float)count * 0.5f * scr.globalGridSize;
		
		// --------------------------------------
		
		
		for (float p = 0; p <= count; p+=1) {
			
			for (float t = 0; t <= count; t+=1) {
				
				wrPos1 = start + (ndir) * p * scr.globalGridSize;
				wrPos2 = wrPos1 + (mdir) * t * scr.globalGridSize;
                // Each vertex is passed by ref through scr.ODOOQCQDDC before it is stored, which
                // is why the lines are kept as vertex arrays rather than two end points.
                scr.ODOOQCQDDC(ref wrPos2);
                tmpA.Add(wrPos2);
				
				wrPos1 = start + (mdir) * p * scr.globalGridSize;
				wrPos2 = wrPos1 + (ndir) * t * scr.globalGridSize;
                scr.ODOOQCQDDC(ref wrPos2);
                tmpB.Add(wrPos2);
			}

			// tmpA holds the line that runs along mdir at step p, and tmpB holds the line that
			// runs along ndir.
			lines.Add(tmpA.ToArray());
			lines.Add(tmpB.ToArray());
			
			tmpA.Clear();
			tmpB.Clear();
		}
		
		// Saved only after a full rebuild, so later draws with the same inputs reuse the cached
		// lines.
		oldPos = pos;
		oldSettings = (scr.globalGridSize, scr.globalGridRotation);
	}
	
	public static void GetLocalLines (ERModularBase scr, Vector3 pos) {
		
		ERLocalGrid lGrid = scr.localGrids[scr.selectedLocalGrid];
		
		localLines.Clear();
		
		List<Vector3> tmpA = new List<Vector3>();
		List<Vector3> tmpB = new List<Vector3>();
		
		if (pos == Vector3.zero) return;
		
		SetLocalGridCoords (scr);
		Vector3 cDir = Camera.current.transform.position;
		cDir.y = 0;
		pos.y = 0;
		
		Handles.color = lGrid.gridColor;
		
		Vector3 wrPos1, wrPos2, tmpV3;
		int count = 50;
		
		// --------------------------------------
		
		
		Vector3 ntlStart = ODDQQCQQCO.OODOQDOQDC(lGrid.tl, lGrid.bl, pos);
		Vector3 ndir = (pos - ntlStart).normalized;
		float xz = Mathf.Floor(Vector3.Distance(ntlStart, pos) / lGrid.gridSize) * lGrid.gridSize;
		tmpV3 = ntlStart + ndir * xz;
		
		// --------------------------------------
		
		Vector3 nblStart = ODDQQCQQCO.OODOQDOQDC(lGrid.bl, lGrid.br, tmpV3);
		Vector3 mdir = (tmpV3 - nblStart).normalized;
		xz = Mathf.Floor(Vector3.Distance(nblStart, tmpV3) / lGrid.gridSize) * lGrid.gridSize;
		tmpV3 = nblStart + mdir * xz;
		
		Vector3 start = tmpV3 - ndir * (float)count * 0.5f * lGrid.gridSize;
		start -= mdir * (float)count * 0.5f * lGrid.gridSize;
		
		// --------------------------------------
		
		
		for (float p = 0; p <= count; p+=1) {
			
			for (float t = 0; t <= count; t+=1) {
				
				wrPos1 = start + (ndir) * p * lGrid.gridSize;
				wrPos2 = wrPos1 + (mdir) * t * lGrid.gridSize;
				scr.ODOOQCQDDC(ref wrPos2);
				tmpA.Add(wrPos2);
				
				wrPos1 = start + (mdir) * p * lGrid.gridSize;
				wrPos2 = wrPos1 + (ndir) * t * lGrid.gridSize;
				scr.ODOOQCQDDC(ref wrPos2);
				tmpB.Add(wrPos2);
			}
			
			localLines.Add(tmpA.ToArray());
			localLines.Add(tmpB.ToArray());
			
			tmpA.Clear();
			tmpB.Clear();
		}
		
		oldLocalPos = pos;
		oldLocalSettings = (scr.selectedLocalGrid, lGrid.gridSize, lGrid.gridRotation, lGrid.xOffset, lGrid.yOffset);
	}
	
	
	
	public static void UpdateGridReference (ERModularBase scr) {
		
		
		// Corners are placed 10000 cells from the origin, e.g. ±50000 on x and z for a 5-unit
		// grid, before OCODQDDQCO is applied with the origin and a Y rotation of
		// globalGridRotation.
		float bigNumber = 10000f;
		
		scr.ggTL = new Vector3 (-bigNumber * scr.globalGridSize, 0, bigNumber * scr.globalGridSize);
		scr.ggTL = ODDQQCQQCO.OCODQDDQCO (scr.ggTL, Vector3.zero, Quaternion.Euler (0, scr.globalGridRotation, 0f));
		
		scr.ggBL = new Vector3 (-bigNumber * scr.globalGridSize, 0, -bigNumber * scr.globalGridSize);
		scr.ggBL = ODDQQCQQCO.OCODQDDQCO (scr.ggBL, Vector3.zero, Quaternion.Euler (0, scr.globalGridRotation, 0f));
		
		scr.ggBR = new Vector3 (bigNumber * scr.globalGridSize, 0, -bigNumber * scr.globalGridSize);
		scr.ggBR = ODDQQCQQCO.OCODQDDQCO (scr.ggBR, Vector3.zero, Quaternion.Euler (0, scr.globalGridRotation, 0f));
		
	}
	
	
	
	// snap functions
	

	
    public static Vector3 SnapToGrid (ERModularBase scr, Vector3 pos, bool gridKPress) {
		
		// Holding the grid key, or having the global grid switched off, sends the snap to the
		// selected local grid.
		if (gridKPress || !scr.globalGridActive) {
			
			return SnapToLocalGrid (scr, pos);
			
		}else{

			UpdateGridReference (scr);
			
			float heightBU = pos.y;
			pos.y = 0;
			
			Vector3 wrV3;
			
			Vector3 ntlStart = ODDQQCQQCO.OODOQDOQDC(scr.ggTL, scr.ggBL, pos);
			Vector3 ndir = (pos - ntlStart).normalized;
			// Round instead of Floor picks the nearest line: 23.7 units on a 5-unit grid gives
			// round(4.74)=5 cells, or 25 units.
			float xz = Mathf.Round(Vector3.Distance(ntlStart, pos) / scr.globalGridSize) * scr.globalGridSize;
			wrV3 = ntlStart + ndir * xz;
			
			Vector3 nblStart = ODDQQCQQCO.OODOQDOQDC(scr.ggBL, scr.ggBR, wrV3);
			Vector3 mdir = (wrV3 - nblStart).normalized;
			xz = Mathf.Round(Vector3.Distance(nblStart, wrV3) / scr.globalGridSize) * scr.globalGridSize;
			wrV3 = nblStart + mdir * xz;
			
			// The original height is restored, so only the XZ position is snapped.
			wrV3.y = heightBU;
			
			return wrV3;
		}
	}
	
	
	public static Vector3 SnapPrefabToGrid (ERModularBase scr, Vector3 pos, Transform prefab, Event cEvent) {
		
		// When the global grid is off, the first test in the inner condition is already true, so
		// cEvent is not read; otherwise only a K key event selects the local grid.
		if (cEvent != null || !scr.globalGridActive) {
			if (!scr.globalGridActive || cEvent.keyCode == KeyCode.K) {
				
				// snap to local grid
				return SnapPrefabToLocalGrid (scr, pos, prefab);
				
			}
		}
		
		UpdateGridReference (scr);
		
		float heightBU = pos.y;
		pos.y = 0;
		
		Vector3 wrV3;
		
		Vector3 ntlStart = ODDQQCQQCO.OODOQDOQDC(scr.ggTL, scr.ggBL, pos);
		Vector3 ndir = (pos - ntlStart).normalized;
		float xz = Mathf.Round(Vector3.Distance(ntlStart, pos) / scr.globalGridSize) * scr.globalGridSize;
		wrV3 = ntlStart + ndir * xz;
		
		Vector3 nblStart = ODDQQCQQCO.OODOQDOQDC(scr.ggBL, scr.ggBR, wrV3);
		Vector3 mdir = (wrV3 - nblStart).normalized;
		xz = Mathf.Round(Vector3.Distance(nblStart, wrV3) / scr.globalGridSize) * scr.globalGridSize;
		wrV3 = nblStart + mdir * xz;
		
		wrV3.y = heightBU;
		Quaternion rot = prefab.rotation;
		rot *= Quaternion.Euler (0, -scr.ODDCQCCQDQScript.crossingElements[scr.ODDCQCCQDQScript.selectedRotationConnection].connectionAngle, 0);
		
		// Among the four grid axis directions (±tl−bl, ±br−bl), the one at the smallest angle to
		// the prefab's forward is chosen; comparisons are strict, so a tie keeps the earlier
		// candidate. For example, 30° from aFwd and 60° from cFwd picks aFwd.
		Vector3 fwdV3 = prefab.forward.normalized;
		Vector3 aFwd = (scr.ggTL - scr.ggBL).normalized;
		Vector3 bFwd = -aFwd;
		Vector3 cFwd = (scr.ggBR - scr.ggBL).normalized;
		Vector3 dFwd = -cFwd;
		
		float aDist = Vector3.Angle(fwdV3, aFwd);
		float bDist = Vector3.Angle(fwdV3, bFwd);
		float cDist = Vector3.Angle(fwdV3, cFwd);
		float dDist = Vector3.Angle(fwdV3, dFwd);
		
		float shortest = aDist;
		Vector3 fwd = aFwd;
		
		if (shortest > bDist){
			shortest = bDist;
			fwd = bFwd;
		}
		if (shortest > cDist){
			shortest = cDist;
			fwd = cFwd;
		}
		if (shortest > dDist){
			shortest = dDist;
			fwd = dFwd;
		}
		
		// The prefab's forward vector is overwritten here, so calling this rotates the transform
		// as well as returning the snapped position.
		prefab.forward = fwd;
		
		
		return wrV3;
	}
	
	
	
	/// <summary>
	/// Same rounding as the global snap, using the selected local grid's corners; here the result
	/// also goes through scr.ODOOQCQDDC before the height is restored.
	/// </summary>
	public static Vector3 SnapToLocalGrid (ERModularBase scr, Vector3 pos) {
		
		SetLocalGridCoords (scr);
		ERLocalGrid lGrid = scr.localGrids[scr.selectedLocalGrid];
		
		float heightBU = pos.y;
		pos.y = 0;
		
		Vector3 wrV3;
		
		Vector3 ntlStart = ODDQQCQQCO.OODOQDOQDC(lGrid.tl, lGrid.bl, pos);
		Vector3 ndir = (pos - ntlStart).normalized;
		float xz = Mathf.Round(Vector3.Distance(ntlStart, pos) / lGrid.gridSize) * lGrid.gridSize;
		wrV3 = ntlStart + ndir * xz;
		
		Vector3 nblStart = ODDQQCQQCO.OODOQDOQDC(lGrid.bl, lGrid.br, wrV3);
		Vector3 mdir = (wrV3 - nblStart).normalized;
		xz = Mathf.Round(Vector3.Distance(nblStart, wrV3) / lGrid.gridSize) * lGrid.gridSize;
		wrV3 = nblStart + mdir * xz;
		
		scr.ODOOQCQDDC(ref wrV3);
		wrV3.y = heightBU;
		
		return wrV3;
	}
	
	/// <summary>
	/// Local-grid counterpart of SnapPrefabToGrid: snaps the position and turns the prefab to the
	/// nearest local grid axis.
	/// </summary>
	public static Vector3 SnapPrefabToLocalGrid (ERModularBase scr, Vector3 pos, Transform prefab) {
		
		SetLocalGridCoords (scr);
		ERLocalGrid lGrid = scr.localGrids[scr.selectedLocalGrid];
		
		float heightBU = pos.y;
		pos.y = 0;
		
		Vector3 wrV3;
		
		Vector3 ntlStart = ODDQQCQQCO.OODOQDOQDC(lGrid.tl, lGrid.bl, pos);
		Vector3 ndir = (pos - ntlStart).normalized;
		float xz = Mathf.Round(Vector3.Distance(ntlStart, pos) / lGrid.gridSize) * lGrid.gridSize;
		wrV3 = ntlStart + ndir * xz;
		
		Vector3 nblStart = ODDQQCQQCO.OODOQDOQDC(lGrid.bl, lGrid.br, wrV3);
		Vector3 mdir = (wrV3 - nblStart).normalized;
		xz = Mathf.Round(Vector3.Distance(nblStart, wrV3) / lGrid.gridSize) * lGrid.gridSize;
		wrV3 = nblStart + mdir * xz;
		
		wrV3.y = heightBU;
		Quaternion rot = prefab.rotation;
		rot *= Quaternion.Euler (0, -scr.ODDCQCCQDQScript.crossingElements[scr.ODDCQCCQDQScript.selectedRotationConnection].connectionAngle, 0);
		
		Vector3 fwdV3 = prefab.forward.normalized;
		Vector3 aFwd = (lGrid.tl - lGrid.bl).normalized;
		Vector3 bFwd = -aFwd;
		Vector3 cFwd = (lGrid.br - lGrid.bl).normalized;
		Vector3 dFwd = -cFwd;
		
		float aDist = Vector3.Angle(fwdV3, aFwd);
		float bDist = Vector3.Angle(fwdV3, bFwd);
		float cDist = Vector3.Angle(fwdV3, cFwd);
		float dDist = Vector3.Angle(fwdV3, dFwd);
		
		float shortest = aDist;
		Vector3 fwd = aFwd;
		
		if (shortest > bDist){
			shortest = bDist;
			fwd = bFwd;
		}
		if (shortest > cDist){
			shortest = cDist;
			fwd = cFwd;
		}
		if (shortest > dDist){
			shortest = dDist;
			fwd = dFwd;
		}
		
		prefab.forward = fwd;
		
		
		return wrV3;
	}
	
	public static void SetLocalGridCoords (ERModularBase scr) {
		
		ERLocalGrid lGrid = scr.localGrids[scr.selectedLocalGrid];
		
		float bigNumber = 10000f;
		
		// Built like UpdateGridReference from this grid's own size and rotation, then each corner
		// is shifted by xOffset on x and yOffset on z after rotation, moving the whole grid in
		// world XZ.
		lGrid.tl = new Vector3 (-bigNumber * lGrid.gridSize, 0, bigNumber * lGrid.gridSize);
		lGrid.tl = ODDQQCQQCO.OCODQDDQCO (lGrid.tl, Vector3.zero, Quaternion.Euler (0, lGrid.gridRotation, 0f));
		
		lGrid.tl.x += lGrid.xOffset;
		lGrid.tl.z += lGrid.yOffset;
		
		lGrid.bl = new Vector3 (-bigNumber * lGrid.gridSize, 0, -bigNumber * lGrid.gridSize);
		lGrid.bl = ODDQQCQQCO.OCODQDDQCO (lGrid.bl, Vector3.zero, Quaternion.Euler (0, lGrid.gridRotation, 0f));
		
		lGrid.bl.x += lGrid.xOffset;
		lGrid.bl.z += lGrid.yOffset;
		
		lGrid.br = new Vector3 (bigNumber * lGrid.gridSize, 0, -bigNumber * lGrid.gridSize);
		lGrid.br = ODDQQCQQCO.OCODQDDQCO (lGrid.br, Vector3.zero, Quaternion.Euler (0, lGrid.gridRotation, 0f));
		
		lGrid.br.x += lGrid.xOffset;
		lGrid.br.z += lGrid.yOffset;
	}
	
	
	// crossing control point on a road spline near the given position
	public static Vector3 GetCrossingControlPoint (Vector3 pos, ERModularRoad road, ERModularRoad sroad, int marker, ref int el) {
		
		// The search runs over a copy of road's spline points.
		List<Vector3> v3 = new List<Vector3>(road.soSplinePoints);

		int rs = -1;
		int re = -1;
		float maxControlPointDist = 100f;
		
		// When searching the marker's own road, points within 10 indices of the marker are skipped
		// and the range drops from 100 to 10, e.g. startSplinePoint 40 skips indices 30–50; for
		// another road rs and re stay -1, so no index is skipped.
		if (road == sroad) {
			rs = sroad.markersExt[marker].startSplinePoint - 10;
			re = sroad.markersExt[marker].startSplinePoint + 10;
			maxControlPointDist = 10;
		}
		
		
		Vector3 vRef, ref1;
		
		// vRef is the road direction at the marker and ref1 is the marker's point: outward past
		// the first point for marker 0, outward past the last point for the last marker, and
		// otherwise the difference between the points on either side of startSplinePoint.
		if(marker == 0){

			vRef = (sroad.soSplinePoints[0] - sroad.soSplinePoints[1]).normalized;
			ref1 = sroad.soSplinePoints[0];

		} else if (marker == sroad.markersExt.Count - 1) {

			vRef = (sroad.soSplinePoints[sroad.soSplinePoints.Count-1] - sroad.soSplinePoints[sroad.soSplinePoints.Count-2]).normalized;
			ref1 = sroad.soSplinePoints[sroad.soSplinePoints.Count-1];

		} else {

			vRef = (sroad.soSplinePoints[sroad.markersExt[marker].startSplinePoint + 1] - sroad.soSplinePoints[sroad.markersExt[marker].startSplinePoint - 1]).normalized;
			ref1 = sroad.soSplinePoints[sroad.markersExt[marker].startSplinePoint];
			
		}
		
		
		
		float dist = 1000000f;
		int splinePoint = -1;
		float m;
		
		// Finds the nearest spline point to pos within maxControlPointDist; the last point is
		// never tested.
		for (int i = 0; i <  v3.Count - 1; i++) {

			if (i < rs || i > re) {
				m = Vector3.Distance(v3[i], pos);
				if (m < dist && m < maxControlPointDist) {
					dist = m;
					splinePoint = i;					
				}
			}
			
		}
		
		// No point in range returns Vector3.zero and leaves el unchanged.
		if (splinePoint == -1) return Vector3.zero;
		
		// ref2 is a second point 10 units along vRef, so ref1 and ref2 together describe the
		// marker's direction.
		Vector3 ref2 = ref1 + vRef * 10;

		
		// The index is clamped so that both neighbours, splinePoint−1 and splinePoint+1, exist.
		if(splinePoint == 0) splinePoint = 1;
		if(splinePoint == v3.Count -1) splinePoint = v3.Count -2; 
		
		Vector3 wPos = ODDQQCQQCO.OCOODQCCDO (v3[splinePoint - 1], v3[splinePoint + 1], ref1, ref2);
		el = splinePoint;
		
		Vector3 dir = v3[splinePoint - 1] - v3[splinePoint + 1];

		// The angle between the marker direction and the local road direction decides whether the
		// result is kept.
		float ang = Vector3.Angle (vRef, dir);

		
		// Roads within 35° of parallel are rejected, e.g. 20° or 160° returns zero while 90° keeps
		// wPos; el has already been set either way.
		if (ang < 35 || ang > 145) {
			wPos = Vector3.zero;
		}
		
		return wPos;
	}


	public static void InsertCrossing (ERModularBase scr, Vector3 pos) {
		
	}



}
}
