/*
 * Draws snapping grids in the scene view and snaps positions and prefabs to them, using either the
 * global grid settings on ERModularBase or the entry of scr.localGrids picked by
 * scr.selectedLocalGrid. Each grid is described by three far corners (ggTL/ggBL/ggBR, or tl/bl/br
 * on the local grid), rebuilt from size, rotation and offsets by OCOQQDQQOQ or SetLocalGridCoords
 * before any drawing or snapping reads them. Snapping measures from one grid edge to the point,
 * rounds that distance to whole cells, then repeats from the second edge, so both axes land on
 * grid lines. The cached drawers rebuild ground-following polylines into static lists only when
 * the position or settings change, and redraw them on every call. OQCDQQOOOQ finds where a road
 * end would meet another road's spline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using UnityEngine;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
	/// <summary>
	/// All members are static, so the cached lines and their last inputs are shared by every
	/// ERModularBase in the editor session.
	/// </summary>
	public class ERGridUtility : MonoBehaviour
	{

		/// <summary>
		/// Polylines for the global grid, filled by OQQDQOQCQD and drawn by OOCCDDDQQC; each of the
		/// 51 outer steps adds two arrays of 51 points, so a full build holds 102 lines.
		/// </summary>
		static List<Vector3[]> OQQDQOQCQD_Lines = new List<Vector3[]> ();
		static List<Vector3[]> GetLocalLines_Lines = new List<Vector3[]> ();

		/// <summary>
		/// Position used for the last global rebuild; OOCCDDDQQC compares the incoming position
		/// against it to decide whether to rebuild.
		/// </summary>
		static Vector3 OQQDQOQCQD_LastValue;
		static Vector3 GetLocalLines_LastValue;
		/// <summary>
		/// Size and rotation from the last global rebuild; colour is left out because it is applied
		/// on every draw and needs no rebuild.
		/// </summary>
		static (float, float) OQQDQOQCQD_LastSettings;
		/// <summary>
		/// Includes the selected index, so switching to another local grid forces a rebuild even
		/// when both grids share the same settings.
		/// </summary>
		static (int, float, float, float, float) GetLocalLines_LastSettings;
		/// <summary>
		/// Draws a 30 by 30 cell grid of straight lines around pos straight away, with no caching
		/// and no ground following; it draws nothing when pos is exactly Vector3.zero.
		/// </summary>
		public static void ODOQOCCDDD (ERModularBase scr, Vector3 pos)
		{
			if (pos == Vector3.zero)
				return;
			// Refreshes the global corners first, so a size or rotation changed in the inspector
			// is already used for this frame.
			OCOQQDQQOQ (scr);

			Vector3 camPos = Camera.current.transform.position;
			camPos.y = 0f;
			// Zeroes the height so the distances below are measured in the XZ plane only.
			pos.y = 0f;
			float size = scr.globalGridSize;
			float rotation = scr.globalGridRotation;

			Handles.color = scr.globalGridColor;

			Vector3 w;
			int lineNumber = 30;
			
			Vector3 lPos, rPos;
			
			Vector3 vIntercept1 = ERNetworkTools.ODOOQOQOQQ (scr.ggTL, scr.ggBL, pos);
			
			Vector3 dir1 = (pos - vIntercept1).normalized;
			
			// Floor keeps w on the cell corner at or before pos; for example a distance of 23 with
			// a cell size of 5 gives Floor(4.6) * 5 = 20. The snapping methods use Round instead.
			float mag1 = Mathf.Floor (Vector3.Distance (vIntercept1, pos) / scr.globalGridSize) * scr.globalGridSize;
			
			w = vIntercept1 + dir1 * mag1;
			
			// The second measurement starts from w, which is already aligned on the first axis, so
			// the result is aligned on both axes.
			Vector3 vIntercept2 = ERNetworkTools.ODOOQOQOQQ (scr.ggBL, scr.ggBR, w);
			
			Vector3 dir2 = (w - vIntercept2).normalized;
			
			mag1 = Mathf.Floor (Vector3.Distance (vIntercept2, w) / scr.globalGridSize) * scr.globalGridSize;
			
			w = vIntercept2 + dir2 * mag1;
			
			// Steps back half the line count along each axis: with 30 lines and a cell size of 5
			// that is 75 units, which centres the drawn grid on w.
			Vector3 gridOrigin = w - dir1 * (float)lineNumber * 0.5f * scr.globalGridSize;
			
			gridOrigin -= dir2 * (float)lineNumber * 0.5f * scr.globalGridSize;
			
			// The bound is inclusive, so 31 lines are drawn in each direction, and i is a float so
			// the products stay in float arithmetic.
			for (float i = 0f; i <= lineNumber; i++) {
				
				rPos = gridOrigin + dir1 * i * scr.globalGridSize;
				
				lPos = rPos + dir2 * (float)lineNumber * scr.globalGridSize;
				
				// This line runs along dir2 at an offset of i cells along dir1; the second
				// DrawLine swaps the two axes.
				Handles.DrawLine (rPos, lPos);
				
				rPos = gridOrigin + dir2 * i * scr.globalGridSize;
				
				lPos = rPos + dir1 * (float)lineNumber * scr.globalGridSize;
				
				Handles.DrawLine (rPos, lPos);
			}
		}
		
		
		
		/// <summary>
		/// Draws the cached global grid and rebuilds the cache first only when pos, size or
		/// rotation differs from the values stored by the last rebuild.
		/// </summary>
		public static void OOCCDDDQQC (ERModularBase scr, Vector3 pos)
		{
			if (OQQDQOQCQD_LastValue != pos || OQQDQOQCQD_LastSettings != (scr.globalGridSize, scr.globalGridRotation))
				OQQDQOQCQD (scr, pos);

			Handles.color = scr.globalGridColor;
			
			for (int i = 0; i < ERGridUtility.OQQDQOQCQD_Lines.Count; i++) {
			
				Handles.DrawPolyLine (ERGridUtility.OQQDQOQCQD_Lines [i]);
	
			}
		}
		
		/// <summary>
		/// Local-grid counterpart of OOCCDDDQQC; scr.selectedLocalGrid must be a valid index into
		/// scr.localGrids, or the lookup throws.
		/// </summary>
		public static void DrawLocalGrid (ERModularBase scr, Vector3 pos)
		{
			ERLocalGrid lGrid = scr.localGrids [scr.selectedLocalGrid];
			if (GetLocalLines_LastValue != pos || GetLocalLines_LastSettings != (scr.selectedLocalGrid, lGrid.gridSize, lGrid.gridRotation, lGrid.xOffset, lGrid.yOffset))
				GetLocalLines (scr, pos);
			
			Handles.color = scr.localGrids[scr.selectedLocalGrid].gridColor;
			
			for (int i = 0; i < GetLocalLines_Lines.Count; i++) {

				Handles.DrawPolyLine (GetLocalLines_Lines [i]);
}
		}
		
		/// <summary>
		/// Rebuilds the global grid cache as 51 by 51 points per direction, each passed through
		/// scr.FloatMarkerToGround. That makes 2 * 51 * 51 = 5202 calls per rebuild, which is why
		/// the drawers only rebuild on change.
		/// </summary>
		public static void OQQDQOQCQD (ERModularBase scr, Vector3 pos)
		{
			// The cache is cleared before the zero check, so a zero pos leaves nothing to draw.
			ERGridUtility.OQQDQOQCQD_Lines.Clear ();
			
			List<Vector3> vLines = new List<Vector3> ();
			
			List<Vector3> hLines = new List<Vector3> ();
			
			if (pos == Vector3.zero)
				return;
			OCOQQDQQOQ (scr);

			Vector3 camPos = Camera.current.transform.position;
			camPos.y = 0f;
			pos.y = 0f;
			float size = scr.globalGridSize;
			float rotation = scr.globalGridRotation;

			Handles.color = scr.globalGridColor;

			Vector3 lPos, rPos, w;
			
			int lineNumber = 50;
			
			Vector3 vIntercept1 = ERNetworkTools.ODOOQOQOQQ (scr.ggTL, scr.ggBL, pos);
			
			Vector3 dir1 = (pos - vIntercept1).normalized;
			
			float mag1 = Mathf.Floor (Vector3.Distance (vIntercept1, pos) / scr.globalGridSize) * scr.globalGridSize;
			
			w = vIntercept1 + dir1 * mag1;
			
			Vector3 vIntercept2 = ERNetworkTools.ODOOQOQOQQ (scr.ggBL, scr.ggBR, w);
			
			Vector3 dir2 = (w - vIntercept2).normalized;
			
			mag1 = Mathf.Floor (Vector3.Distance (vIntercept2, w) / scr.globalGridSize) * scr.globalGridSize;
			
			w = vIntercept2 + dir2 * mag1;
			
			Vector3 gridOrigin = w - dir1 * (float)lineNumber * 0.5f * scr.globalGridSize;
			
			gridOrigin -= dir2 * (float)lineNumber * 0.5f * scr.globalGridSize;

			for (float i = 0f; i <= lineNumber; i++) {
				
				// The outer index picks the line and the inner index walks along it; hLines
				// collects points along dir2 at dir1 offset i, and vLines does the reverse.
				for (float j = 0f; j <= lineNumber; j++) {
					
					rPos = gridOrigin + dir1 * i * scr.globalGridSize;
					
					lPos = rPos + dir2 * j * scr.globalGridSize;
		
					scr.FloatMarkerToGround(ref lPos);
					
					hLines.Add (lPos);
					
					rPos = gridOrigin + dir2 * i * scr.globalGridSize;
					
					lPos = rPos + dir1 * j * scr.globalGridSize;

					scr.FloatMarkerToGround(ref lPos);
					
					vLines.Add (lPos);
					
				}
				
				// ToArray copies the points, so clearing the working lists afterwards leaves the
				// stored lines intact.
				ERGridUtility.OQQDQOQCQD_Lines.Add (vLines.ToArray ());
				ERGridUtility.OQQDQOQCQD_Lines.Add (hLines.ToArray ());
				
				vLines.Clear ();
				hLines.Clear ();
			}
			
			// Stored only after a full build, so an early return on a zero pos leaves the previous
			// cache keys in place.
			OQQDQOQCQD_LastValue = pos;
			OQQDQOQCQD_LastSettings = (scr.globalGridSize, scr.globalGridRotation);
		}
		
		/// <summary>
		/// Builds the cached lines for the selected local grid the same way as OQQDQOQCQD, but uses
		/// the local corners, cell size and colour.
		/// </summary>
		public static void GetLocalLines (ERModularBase scr, Vector3 pos)
		{
			ERLocalGrid grid = scr.localGrids [scr.selectedLocalGrid];
			
			GetLocalLines_Lines.Clear ();
			
			List<Vector3> vLines = new List<Vector3> ();
			
			List<Vector3> hLines = new List<Vector3> ();
			
			if (pos == Vector3.zero)
				return;
			
			// Recomputes tl, bl and br, so any change to rotation or offsets is applied before
			// measuring.
			SetLocalGridCoords (scr);
			
			Vector3 camPos = Camera.current.transform.position;
			camPos.y = 0f;
			pos.y = 0f;
			float size = grid.gridSize;
			float rotation = grid.gridRotation;
			
			Handles.color = grid.gridColor;
			
			Vector3 lPos, rPos, w;
			
			int lineNumber = 50;
			
			Vector3 vIntercept1 = ERNetworkTools.ODOOQOQOQQ (grid.tl, grid.bl, pos);
			
			Vector3 dir1 = (pos - vIntercept1).normalized;
			
			float mag1 = Mathf.Floor (Vector3.Distance (vIntercept1, pos) / grid.gridSize) * grid.gridSize;
			
			w = vIntercept1 + dir1 * mag1;
			
			Vector3 vIntercept2 = ERNetworkTools.ODOOQOQOQQ (grid.bl, grid.br, w);
			
			Vector3 dir2 = (w - vIntercept2).normalized;
			
			mag1 = Mathf.Floor (Vector3.Distance (vIntercept2, w) / grid.gridSize) * grid.gridSize;
			
			w = vIntercept2 + dir2 * mag1;
			
			Vector3 gridOrigin = w - dir1 * (float)lineNumber * 0.5f * grid.gridSize;
			
			gridOrigin -= dir2 * (float)lineNumber * 0.5f * grid.gridSize;
			
			for (float i = 0f; i <= lineNumber; i++) {
				
				for (float j = 0f; j <= lineNumber; j++) {
					
					rPos = gridOrigin + dir1 * i * grid.gridSize;
					
					lPos = rPos + dir2 * j * grid.gridSize;
			
					scr.FloatMarkerToGround(ref lPos);
					
					hLines.Add (lPos);
					
					rPos = gridOrigin + dir2 * i * grid.gridSize;
					
					lPos = rPos + dir1 * j * grid.gridSize;
					
					scr.FloatMarkerToGround(ref lPos);
					
					vLines.Add (lPos);
					
				}
				
				GetLocalLines_Lines.Add (vLines.ToArray ());
				
				GetLocalLines_Lines.Add (hLines.ToArray ());
				
				vLines.Clear ();
				
				hLines.Clear ();
			}
			
			GetLocalLines_LastValue = pos;
			// Offsets are part of the key because they move the corners and therefore every line.
			GetLocalLines_LastSettings = (scr.selectedLocalGrid, grid.gridSize, grid.gridRotation, grid.xOffset, grid.yOffset);
		}

		/// <summary>
		/// Places the global corners 10000 cells from the origin and rotates them by
		/// globalGridRotation about Y; with a cell size of 2, TL starts at (-20000, 0, 20000).
		/// Three corners are enough because two edges give both axis directions.
		/// </summary>
		public static void OCOQQDQQOQ (ERModularBase scr)
		{
			float mapSize = 10000f;
			
			scr.ggTL = new Vector3 (-mapSize * scr.globalGridSize, 0f, mapSize * scr.globalGridSize);
			
			scr.ggTL = ERNetworkTools.OQDOCOCCCQ (scr.ggTL, Vector3.zero, Quaternion.Euler (0f, scr.globalGridRotation, 0f));
			
			scr.ggBL = new Vector3 (-mapSize * scr.globalGridSize, 0f, -mapSize * scr.globalGridSize);
			
			scr.ggBL = ERNetworkTools.OQDOCOCCCQ (scr.ggBL, Vector3.zero, Quaternion.Euler (0f, scr.globalGridRotation, 0f));
			
			scr.ggBR = new Vector3 (mapSize * scr.globalGridSize, 0f, -mapSize * scr.globalGridSize);
			
			scr.ggBR = ERNetworkTools.OQDOCOCCCQ (scr.ggBR, Vector3.zero, Quaternion.Euler (0f, scr.globalGridRotation, 0f));
		}
		
		
		/// <summary>
		/// Returns pos moved to the nearest global grid intersection while keeping its height. When
		/// gridKPress is set or the global grid is inactive, the local grid is used instead.
		/// </summary>
		public static Vector3 OCDCQCDCOO (ERModularBase scr, Vector3 pos, bool gridKPress)
		{
			if (gridKPress || !scr.globalGridActive) {

				return SnapToLocalGrid(scr, pos);
			}else{
			
			OCOQQDQQOQ(scr);
			
			// The height is saved and zeroed so that rounding happens in the XZ plane, then
			// restored before returning.
			float sy = pos.y;
			
			pos.y = 0;
					
			Vector3 vIntercept1 = ERNetworkTools.ODOOQOQOQQ (scr.ggTL, scr.ggBL, pos);
					
			Vector3 dir1 = (pos - vIntercept1).normalized;
			
			// Round picks the nearest line: a distance of 23 with a cell size of 5 gives
			// Round(4.6) * 5 = 25, while a distance of 22 gives 20.
			float mag1 = Mathf.Round (Vector3.Distance (vIntercept1, pos) / scr.globalGridSize) * scr.globalGridSize;
			
			Vector3 output = vIntercept1 + dir1 * mag1;
			
			Vector3 vIntercept2 = ERNetworkTools.ODOOQOQOQQ (scr.ggBL, scr.ggBR, output);
			
			Vector3 dir2 = (output - vIntercept2).normalized;
			
			mag1 = Mathf.Round (Vector3.Distance (vIntercept2, output) / scr.globalGridSize) * scr.globalGridSize;
			
			output = vIntercept2 + dir2 * mag1;
			
			output.y = sy;
			
			return output;
			}
		}
	
		/// <summary>
		/// Snaps pos like OCDCQCDCOO and also turns prefab, as a side effect, to face along
		/// whichever grid axis direction is closest to its current forward. The local grid is used
		/// when the global grid is off or when a non-null cEvent carries the K key.
		/// </summary>
		public static Vector3 OQDDDOOCDQ (ERModularBase scr, Vector3 pos, Transform prefab, Event cEvent)
		{
			if (!scr.globalGridActive || (cEvent != null && cEvent.keyCode == KeyCode.K)) {
				
		
				return SnapPrefabToLocalGrid(scr, pos, prefab);
			}
		
			
			OCOQQDQQOQ (scr);
			
			float sy = pos.y;
			
			pos.y = 0;
			
			Vector3 vIntercept1 = ERNetworkTools.ODOOQOQOQQ (scr.ggTL, scr.ggBL, pos);
			
			Vector3 dir1 = (pos - vIntercept1).normalized;
			
			float mag1 = Mathf.Round (Vector3.Distance (vIntercept1, pos) / scr.globalGridSize) * scr.globalGridSize;
			
			Vector3 output = vIntercept1 + dir1 * mag1;
			
			Vector3 vIntercept2 = ERNetworkTools.ODOOQOQOQQ (scr.ggBL, scr.ggBR, output);
			
			Vector3 dir2 = (output - vIntercept2).normalized;
			
			mag1 = Mathf.Round (Vector3.Distance (vIntercept2, output) / scr.globalGridSize) * scr.globalGridSize;
			
			output = vIntercept2 + dir2 * mag1;
			
			output.y = sy;
			
			
			
			Quaternion rotation = prefab.rotation;
		 	
			rotation *= Quaternion.Euler(0f, -scr.ODCDOCDCCOScript.crossingElements[scr.ODCDOCDCCOScript.selectedRotationConnection].connectionAngle, 0f);
			
			Quaternion up = Quaternion.identity;
			
			// p2 to p5 are the four directions along the grid: plus and minus the TL–BL edge, and
			// plus and minus the BR–BL edge.
			Vector3 p1 = prefab.forward.normalized;
						
			Vector3 p2 = (scr.ggTL - scr.ggBL).normalized;
						
			Vector3 p3 = -(scr.ggTL - scr.ggBL).normalized;
						
			Vector3 p4 = (scr.ggBR - scr.ggBL).normalized;
			
			Vector3 p5 = -(scr.ggBR - scr.ggBL).normalized;
						
			float dir1_Angle = Vector3.Angle (p1, p2);
						
			float dir2_Angle = Vector3.Angle (p1, p3);
						
			float dir3_Angle = Vector3.Angle (p1, p4);
			
			float dir4_Angle = Vector3.Angle (p1, p5);
					
			// Keeps the smallest angle; because the comparisons are strict, a tie keeps the
			// earlier candidate. For example, a forward 30° from p2 is 150° from p3, so p2 wins
			// unless p4 or p5 is nearer.
			float finalAngle = dir1_Angle;
						
			Vector3 bv = p2;
						
			if (finalAngle > dir2_Angle) {
							finalAngle = dir2_Angle;
							
							bv = p3;
				}
						
			if (finalAngle > dir3_Angle) {

							finalAngle = dir3_Angle;
							
							bv = p4;
				}
			
			if (finalAngle > dir4_Angle) {
				
				finalAngle = dir4_Angle;
				
				bv = p5;
			}

			// Assigning Transform.forward replaces the whole rotation with a look rotation toward
			// bv, so any previous roll is lost.
			prefab.forward = bv;
			
			return output;
		}
	    
		

	    /// <summary>
	    /// Rounds pos to the nearest intersection of the selected local grid, using that grid's
	    /// cell size and corners.
	    /// </summary>
	    public static Vector3 SnapToLocalGrid (ERModularBase scr, Vector3 pos)
		{
 
		ERLocalGrid grid = scr.localGrids [scr.selectedLocalGrid];
		
		// Refreshes the corners first so that rotation and offsets take effect.
		SetLocalGridCoords (scr);
		
		float sy = pos.y;
		
		pos.y = 0;

		Vector3 vIntercept1 = ERNetworkTools.ODOOQOQOQQ(grid.tl, grid.bl, pos);
		
		Vector3 dir1 = (pos - vIntercept1).normalized;
		
		float mag1 = Mathf.Round(Vector3.Distance(vIntercept1, pos)/grid.gridSize)*grid.gridSize;
		
		Vector3 output = vIntercept1 + dir1*mag1;
		
		Vector3 vIntercept2 = ERNetworkTools.ODOOQOQOQQ(grid.bl, grid.br, output);
		
		Vector3 dir2 = (output - vIntercept2).normalized;
		
		mag1 = Mathf.Round(Vector3.Distance(vIntercept2, output)/grid.gridSize)*grid.gridSize;
		
		output = vIntercept2 + dir2*mag1;
		
		scr.FloatMarkerToGround(ref output);

	    // The input height is put back after the ground call, so only the planar snap is kept in
	    // y.
	    output.y = sy;
		
	    return output;
	}

		/// <summary>
		/// Local-grid counterpart of OQDDDOOCDQ: snaps pos to the selected local grid and turns
		/// prefab toward the nearest of that grid's four axis directions.
		/// </summary>
		public static Vector3 SnapPrefabToLocalGrid (ERModularBase scr, Vector3 pos, Transform prefab)
		{
			
			ERLocalGrid grid = scr.localGrids [scr.selectedLocalGrid];
			
			SetLocalGridCoords (scr);
			
			float sy = pos.y;
			
			pos.y = 0;
			
			Vector3 vIntercept1 = ERNetworkTools.ODOOQOQOQQ (grid.tl, grid.bl, pos);
			
			Vector3 dir1 = (pos - vIntercept1).normalized;
			
			float mag1 = Mathf.Round (Vector3.Distance (vIntercept1, pos) / grid.gridSize) * grid.gridSize;
			
			Vector3 output = vIntercept1 + dir1 * mag1;
			
			Vector3 vIntercept2 = ERNetworkTools.ODOOQOQOQQ (grid.bl, grid.br, output);
			
			Vector3 dir2 = (output - vIntercept2).normalized;
			
			mag1 = Mathf.Round (Vector3.Distance (vIntercept2, output) / grid.gridSize) * grid.gridSize;
			
			output = vIntercept2 + dir2 * mag1;
			
			
			output.y = sy;
			
			
			Quaternion rotation = prefab.rotation;
			
			rotation *= Quaternion.Euler (0f, -scr.ODCDOCDCCOScript.crossingElements [scr.ODCDOCDCCOScript.selectedRotationConnection].connectionAngle, 0f);
			
			Quaternion up = Quaternion.identity;
			
			Vector3 p1 = prefab.forward.normalized;
			
			Vector3 p2 = (grid.tl - grid.bl).normalized;
			
			Vector3 p3 = -(grid.tl - grid.bl).normalized;
			
			Vector3 p4 = (grid.br - grid.bl).normalized;
			
			Vector3 p5 = -(grid.br - grid.bl).normalized;
			
			float dir1_Angle = Vector3.Angle (p1, p2);
			
			float dir2_Angle = Vector3.Angle (p1, p3);
			
			float dir3_Angle = Vector3.Angle (p1, p4);
			
			float dir4_Angle = Vector3.Angle (p1, p5);
			
			float finalAngle = dir1_Angle;
			
			Vector3 bv = p2;
			
			if (finalAngle > dir2_Angle) {
				finalAngle = dir2_Angle;
				
				bv = p3;
			}
			
			if (finalAngle > dir3_Angle) {
				
				finalAngle = dir3_Angle;
				
				bv = p4;
			}
			
			if (finalAngle > dir4_Angle) {
				
				finalAngle = dir4_Angle;
				
				bv = p5;
			}
			
			prefab.forward = bv;

			return output;
		}

		/// <summary>
		/// Recomputes the three far corners of the selected local grid: they are built around the
		/// origin, rotated by gridRotation about Y, and then shifted.
		/// </summary>
		public static void SetLocalGridCoords (ERModularBase scr)
		{
			ERLocalGrid grid = scr.localGrids [scr.selectedLocalGrid];
			
			float mapSize = 10000f;
			
			grid.tl = new Vector3 (-mapSize*scr.globalGridSize, 0f, mapSize*grid.gridSize);
			
			grid.tl = ERNetworkTools.OQDOCOCCCQ (grid.tl, Vector3.zero, Quaternion.Euler (0f, grid.gridRotation, 0f));
			
			// The offsets are added after rotating, so they move the grid along the world X and Z
			// axes rather than along the rotated axes.
			grid.tl.x += grid.xOffset;
			grid.tl.z += grid.yOffset;
			
			grid.bl = new Vector3 (-mapSize*scr.globalGridSize, 0f, -mapSize*grid.gridSize);
			
			grid.bl = ERNetworkTools.OQDOCOCCCQ (grid.bl, Vector3.zero, Quaternion.Euler (0f, grid.gridRotation, 0f));
			
			grid.bl.x += grid.xOffset;
			grid.bl.z += grid.yOffset;
			
			grid.br = new Vector3 (mapSize*scr.globalGridSize, 0f, -mapSize*grid.gridSize);
			
			grid.br = ERNetworkTools.OQDOCOCCCQ (grid.br, Vector3.zero, Quaternion.Euler (0f, grid.gridRotation, 0f));
			
			grid.br.x += grid.xOffset;
			grid.br.z += grid.yOffset;
		}
	
	 	/// <summary>
	 	/// Finds where the start (marker 0) or end of sroad, extended outward, meets road near pos,
	 	/// and writes the index of the closest road spline point to el. It returns Vector3.zero
	 	/// when either road has fewer than 15 spline points, or when the road runs within 35° of
	 	/// parallel to that extension.
	 	/// </summary>
	 	public static Vector3 OQCDQQOOOQ (Vector3 pos, ERModularRoad road, ERModularRoad sroad, int marker, ref int el)
		{ 
	 		List<Vector3> m_Points = new List<Vector3> (road.soSplinePoints);
	 		
			if (road.soSplinePoints.Count < 15)
					return Vector3.zero;
						
			if (sroad.soSplinePoints.Count < 15)
						return Vector3.zero;

			int offset = 0;
						
			int el_bound_first = m_Points.Count - 1;
						
			Vector3 fwd;
					
			Vector3 jpPos;
						
			if (marker == 0) {
							
				// When both roads are the same, the 10 spline points next to the chosen end are
				// excluded, so the end does not match itself.
				if (road == sroad) 
								offset = 10;
				
				// Point 0 minus point 1 points outward beyond the start; the other branch uses
				// last minus second-to-last to point outward beyond the end.
				fwd = (sroad.soSplinePoints [0] - sroad.soSplinePoints [1]).normalized;	
							
				jpPos = sroad.soSplinePoints [0];					
						} else {
							
				if (road == sroad) 
								el_bound_first = m_Points.Count - 10;
				
				fwd = (sroad.soSplinePoints [sroad.soSplinePoints.Count-1] - sroad.soSplinePoints [sroad.soSplinePoints.Count-2]).normalized;				
				
				jpPos = sroad.soSplinePoints [sroad.soSplinePoints.Count-1];
							
						}
						
		// The large starting distance means the first point checked always replaces it, unless
		// every point is farther than 1,000,000 units away.
		float mag2 = 1000000;
						
		int rNum = 0;
						
		Vector3 closePos = Vector3.zero;
						
			for (int i =  offset; i < el_bound_first; i++) {
							
			float mag1 = Vector3.Distance (m_Points [i], pos);
							
			if (mag1 < mag2) {
								mag2 = mag1;
								
								closePos = m_Points [i];
								
								rNum = i;
				}
			}
						
			Vector3 po = jpPos + fwd*10;
						
		// Clamps so that rNum - 1 and rNum + 1 are valid indices; a closest index of 0 becomes 1
		// and uses points 0 and 2.
		if (rNum == 0)
				rNum = 1;
						
			if (rNum == m_Points.Count - 1) 
				rNum = m_Points.Count - 2;
						
			Vector3 pOut = ERNetworkTools.ODDQOOOOQD (m_Points [rNum - 1], m_Points [rNum + 1], jpPos, po);
						
		// el is written before the angle check, so it is set even when the method returns zero.
		el = rNum;
						
						
		// The chord through the two neighbouring points approximates the road direction; for
		// example, an angle of 20° or 160° to fwd returns zero, while 90° keeps the result.
		Vector3 jErrFix = m_Points [rNum - 1] - m_Points [rNum + 1];
						
		float junctionError = Vector3.Angle (fwd, jErrFix);
						
		if (junctionError < 35f || junctionError > 145)
		{
			pOut = Vector3.zero;
		}
	
						
		return pOut;
		
	}


	public static void InsertCrossing (ERModularBase scr, Vector3 pos)
	{
	}
}
}
