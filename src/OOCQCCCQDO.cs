/*
 * Builds, draws and snaps to the editor's ground grids: a global grid defined by ggTL, ggBL and
 * ggBR on the ERModularBase, and selectable local grids with their own size, rotation and offsets.
 * Corner points are rebuilt first by OCOQCDQDCQ or SetLocalGridCoords. A position is then stepped
 * along one edge direction and then the other in whole grid steps, floored for drawing and rounded
 * for snapping. Drawn grids are cached in static line lists keyed on the last position and
 * settings, so redraws with unchanged input skip the rebuild. Two further methods search a road's
 * spline points near a position for an attach point.
 */
namespace EasyRoads3Dv3Editor {
    using UnityEngine;
	using UnityEditor;
    using EasyRoads3Dv3;
    using System.Collections.Generic;
    public class OOCQCCCQDO : MonoBehaviour {

        /// <summary>
        /// Cache keys: the position and the (size, rotation, radius) used for the last global
        /// rebuild; Lines is redrawn unchanged while both match.
        /// </summary>
        private static Vector3 prevPos;
        private static Vector3 prevLocalPos;
        private static (float, float, float) prevSettings;
        /// <summary>
        /// The local key also holds the selected grid index and both offsets, so switching grids or
        /// moving a grid forces a rebuild.
        /// </summary>
        private static (int, float, float, float, float, float) prevLocalSettings;
        /// <summary>
        /// Static, so shared by every caller; a position and settings that match the last ones
        /// reuse these lines whichever ERModularBase asked.
        /// </summary>
        private static List<Vector3[]> Lines = new List<Vector3[]>();
        private static List<Vector3[]> localLines = new List<Vector3[]>();

        /// <summary>
        /// Draws a fixed grid of 31 lines in each direction straight from the corners on every
        /// call, with no cache and no per-point adjustment; a zero position draws nothing.
        /// </summary>
        public static void OQCQQQDOCD(ERModularBase scr, Vector3 pos) {
            if(pos == Vector3.zero) return;
            OCOQCDQDCQ(scr);

            Vector3 camPos = Camera.current.transform.position;
            camPos.y = 0;
            pos.y = 0;
            float currGridSize = scr.globalGridSize;
            float currRot = scr.globalGridRotation;
            
            Handles.color = scr.globalGridColor;
            Vector3 start, end, p;
            int tLines = 30;
            Vector3 xTL = OQDCCQOOOC.OCQOCDDQQD(scr.ggTL, scr.ggBL, pos);
            Vector3 xTLdir = (pos - xTL).normalized;
            // Flooring keeps p on a grid line at or before pos: a distance of 23.7 with size 5
            // gives floor(4.74) = 4, so p sits 20 units from xTL.
            float tDist = Mathf.Floor(Vector3.Distance(xTL, pos) / scr.globalGridSize) * scr.globalGridSize;
            p = xTL + xTLdir * tDist;

            // The second step starts from p, not pos, so the result is aligned in both directions.
            Vector3 xBL = OQDCCQOOOC.OCQOCDDQQD(scr.ggBL, scr.ggBR, p);
            Vector3 xBLdir = (p - xBL).normalized;
            tDist = Mathf.Floor(Vector3.Distance(xBL, p) / scr.globalGridSize) * scr.globalGridSize;
            p = xBL + xBLdir * tDist;

            // Backs off half the line count in each direction so the grid is centered on the
            // aligned point; 30 lines at size 5 shift it 75 units each way.
            Vector3 gridPos = p - xTLdir * (tLines * 0.5f) * scr.globalGridSize;
            gridPos -= xBLdir * (tLines * 0.5f) * scr.globalGridSize;
            
            for(float i = 0;i <= tLines; i++) {
                start = gridPos + xTLdir * i * scr.globalGridSize;
                end = start + xBLdir * tLines * scr.globalGridSize;
                Handles.DrawLine(start, end);
                start = gridPos + xBLdir * i * scr.globalGridSize;
                end = start + xTLdir * tLines * scr.globalGridSize;
                Handles.DrawLine(start, end);
            }
        }
        
        /// <summary>
        /// Rebuilds Lines only when pos or the three settings changed since the last rebuild, then
        /// draws each cached polyline; a color change needs no rebuild because the color is set on
        /// every call.
        /// </summary>
        public static void OCDCQQQOCC(ERModularBase scr, Vector3 pos) {
            if(prevPos != pos || prevSettings != (scr.globalGridSize, scr.globalGridRotation, scr.globalGridRadius)) OQDODCOCDC(scr, pos);
                Handles.color = scr.globalGridColor;
            for(int i=0;i<Lines.Count; i++) {
                Handles.DrawPolyLine(Lines[i]);
            }
            return;
        }
        
        public static void DrawLocalGrid(ERModularBase scr, Vector3 pos) {
            ERLocalGrid localGrid = scr.localGrids[scr.selectedLocalGrid];
            if(prevLocalPos != pos || prevLocalSettings != (scr.selectedLocalGrid, localGrid.gridSize, localGrid.gridRotation, localGrid.gridRadius, localGrid.xOffset, localGrid.yOffset)) GetLocalLines(scr, pos);
                Handles.color = scr.localGrids[scr.selectedLocalGrid].gridColor;
            for(int i=0;i<localLines.Count; i++) {
                Handles.DrawPolyLine(localLines[i]);
            }
            return;
        }

        /// <summary>
        /// Fills Lines with polylines for the global grid around pos. Lines is cleared before the
        /// zero-position check, so a zero pos leaves nothing to draw and, because the keys are not
        /// stored, the rebuild is tried again on the next call.
        /// </summary>
        public static void OQDODCOCDC(ERModularBase scr, Vector3 pos) {
            Lines.Clear();
            List<Vector3> _linesB = new List<Vector3>();
            List<Vector3> _linesX = new List<Vector3>();
            if(pos == Vector3.zero) return;
            OCOQCDQDCQ(scr);

            Vector3 camPos = Camera.current.transform.position;
            camPos.y = 0;
            pos.y = 0;
            float currGridSize = scr.globalGridSize;
            float currRot = scr.globalGridRotation;

            Handles.color = scr.globalGridColor;
            Vector3 start, end, p;
            // The line count follows the radius: radius 50 at size 5 gives 10 steps, so 11
            // polylines per direction with 11 points each.
            int tLines = Mathf.RoundToInt(scr.globalGridRadius * (1f / currGridSize));
            Vector3 xTL = OQDCCQOOOC.OCQOCDDQQD(scr.ggTL, scr.ggBL, pos);
            Vector3 xTLdir = (pos - xTL).normalized;
            float tDist = Mathf.Floor(Vector3.Distance(xTL, pos) / scr.globalGridSize) * scr.globalGridSize;
            p = xTL + xTLdir * tDist;

            Vector3 xBL = OQDCCQOOOC.OCQOCDDQQD(scr.ggBL, scr.ggBR, p);
            Vector3 xBLdir = (p - xBL).normalized;
            tDist = Mathf.Floor(Vector3.Distance(xBL, p) / scr.globalGridSize) * scr.globalGridSize;
            p = xBL + xBLdir * tDist;

            Vector3 gridPos = p - xTLdir * (tLines * 0.5f) * scr.globalGridSize;
            gridPos -= xBLdir * (tLines * 0.5f) * scr.globalGridSize;

            // Each pass of i builds one polyline along each direction; every vertex goes by ref
            // through scr.OOOQOCQDCQ, so lines are kept as runs of points rather than two
            // endpoints, letting that call change each vertex.
            for(float i = 0; i <= tLines; i++) {
                for(float o = 0; o <= tLines; o++) {
                    start = gridPos + xTLdir * i * scr.globalGridSize;
                    end = start + xBLdir * o * scr.globalGridSize;
                    scr.OOOQOCQDCQ(ref end);
                    _linesX.Add(end);

                    start = gridPos + xBLdir * i * scr.globalGridSize;
                    end = start + xTLdir * o * scr.globalGridSize;
                    scr.OOOQOCQDCQ(ref end);
                    _linesB.Add(end);
                }
                // Both temporary lists are copied with ToArray and then cleared, so each row gets
                // its own array and the lists are reused for the next i.
                Lines.Add(_linesB.ToArray());
                Lines.Add(_linesX.ToArray());
                _linesB.Clear();
                _linesX.Clear();
            }
            // The keys are stored only after a full rebuild.
            prevPos = pos;
            prevSettings = (scr.globalGridSize, scr.globalGridRotation, scr.globalGridRadius);
        }
        
        /// <summary>
        /// Same build as the global version but with the selected local grid's size, rotation,
        /// radius, color and corners; scr.selectedLocalGrid must be a valid index into localGrids.
        /// </summary>
        public static void GetLocalLines(ERModularBase scr, Vector3 pos) {
            ERLocalGrid localGrid = scr.localGrids[scr.selectedLocalGrid];
            localLines.Clear();
            List<Vector3> _linesB = new List<Vector3>();
            List<Vector3> _linesX = new List<Vector3>();
            if(pos == Vector3.zero) return;
            SetLocalGridCoords(scr);

            Vector3 camPos = Camera.current.transform.position;
            camPos.y = 0;
            pos.y = 0;
            float currGridSize = localGrid.gridSize;
            float currRot = localGrid.gridRotation;
           
            Handles.color = localGrid.gridColor;
            Vector3 start, end, p;
            int tLines = Mathf.RoundToInt(localGrid.gridRadius * (1f / currGridSize));
            Vector3 xTL = OQDCCQOOOC.OCQOCDDQQD(localGrid.tl, localGrid.bl, pos);
            Vector3 xTLdir = (pos - xTL).normalized;
            float tDist = Mathf.Floor(Vector3.Distance(xTL, pos) / localGrid.gridSize) * localGrid.gridSize;
            p = xTL + xTLdir * tDist;

            Vector3 xBL = OQDCCQOOOC.OCQOCDDQQD(localGrid.bl, localGrid.br, p);
            Vector3 xBLdir = (p - xBL).normalized;
            tDist = Mathf.Floor(Vector3.Distance(xBL, p) / localGrid.gridSize) * localGrid.gridSize;
            p = xBL + xBLdir * tDist;

            Vector3 gridPos = p - xTLdir * (tLines * 0.5f) * localGrid.gridSize;
            gridPos -= xBLdir * (tLines * 0.5f) * localGrid.gridSize;

            for(float i = 0; i <= tLines; i++) {
                for(float o = 0; o <= tLines; o++) {
                    start = gridPos + xTLdir * i * localGrid.gridSize;
                    end = start + xBLdir * o * localGrid.gridSize;
                    scr.OOOQOCQDCQ(ref end);
                    _linesX.Add(end);

                    start = gridPos + xBLdir * i * localGrid.gridSize;
                    end = start + xTLdir * o * localGrid.gridSize;
                    scr.OOOQOCQDCQ(ref end);
                    _linesB.Add(end);
                }
                localLines.Add(_linesB.ToArray());
                localLines.Add(_linesX.ToArray());
                _linesB.Clear();
                _linesX.Clear();
            }
            prevLocalPos = pos;
            prevLocalSettings = (scr.selectedLocalGrid, localGrid.gridSize, localGrid.gridRotation, localGrid.gridRadius, localGrid.xOffset, localGrid.yOffset);
        }

        /// <summary>
        /// Recomputes the three global corners at 10000 grid steps from the origin (size 2 gives
        /// ±20000), each passed with Vector3.zero and a Y rotation of globalGridRotation through
        /// OQDCCQOOOC.OQODQDQQOO. Every global draw and snap calls this first, so the corners
        /// follow the current size and rotation.
        /// </summary>
        public static void OCOQCDQDCQ(ERModularBase scr) {
            float tInc = 1;
            float radius = 10000 * tInc;
            scr.ggTL = new Vector3(-radius * scr.globalGridSize, 0, radius * scr.globalGridSize);
            scr.ggTL = OQDCCQOOOC.OQODQDQQOO(scr.ggTL, Vector3.zero, Quaternion.Euler(0, scr.globalGridRotation, 0));
            scr.ggBL = new Vector3(-radius * scr.globalGridSize, 0, -radius * scr.globalGridSize);
            scr.ggBL = OQDCCQOOOC.OQODQDQQOO(scr.ggBL, Vector3.zero, Quaternion.Euler(0, scr.globalGridRotation, 0));
            scr.ggBR = new Vector3(radius * scr.globalGridSize, 0, -radius * scr.globalGridSize);
            scr.ggBR = OQDCCQOOOC.OQODQDQQOO(scr.ggBR, Vector3.zero, Quaternion.Euler(0, scr.globalGridRotation, 0));
        }

        /// <summary>
        /// Snaps a point to the global grid, or to the selected local grid when gridKPress is set
        /// or the global grid is off. Height is kept: y is cleared for the planar steps and
        /// restored at the end.
        /// </summary>
        public static Vector3 OCDQOCDDOO(ERModularBase scr, Vector3 pos, bool gridKPress) {
            if(gridKPress || !scr.globalGridActive) {
                return SnapToLocalGrid(scr, pos);
            } else {
                OCOQCDQDCQ(scr);
                float cy = pos.y;
                pos.y = 0;
                Vector3 snapped;

                Vector3 xTL = OQDCCQOOOC.OCQOCDDQQD(scr.ggTL, scr.ggBL, pos);
                Vector3 xTLdir = (pos - xTL).normalized;
                // Rounding, unlike the flooring in the draw code, picks the nearest line: 23.7 at
                // size 5 gives round(4.74) = 5, so the point lands 25 units from xTL.
                float tDist = Mathf.Round(Vector3.Distance(xTL, pos) / scr.globalGridSize) * scr.globalGridSize;
                snapped = xTL + xTLdir * tDist;

                Vector3 xBL = OQDCCQOOOC.OCQOCDDQQD(scr.ggBL, scr.ggBR, snapped);
                Vector3 xBLdir = (snapped - xBL).normalized;
                tDist = Mathf.Round(Vector3.Distance(xBL, snapped) / scr.globalGridSize) * scr.globalGridSize;
                snapped = xBL + xBLdir * tDist;

                snapped.y = cy;
                return snapped;
            }
        }
        
        /// <summary>
        /// Snaps like OCDQOCDDOO but also turns the prefab. The local path runs when a non-null
        /// event carries the K key or the global grid is off; a null event with the global grid on
        /// falls through to the global snap.
        /// </summary>
        public static Vector3 OCODQQCQOO(ERModularBase scr, Vector3 pos, Transform prefab, Event cEvent) {
            if(cEvent != null || !scr.globalGridActive) {
                if((cEvent != null && cEvent.keyCode == KeyCode.K) || !scr.globalGridActive) {
                    return SnapPrefabToLocalGrid(scr, pos, prefab);
                }
            }
            
            OCOQCDQDCQ(scr);
            float cy = pos.y;
            pos.y = 0;
            Vector3 snapped;

            Vector3 xTL = OQDCCQOOOC.OCQOCDDQQD(scr.ggTL, scr.ggBL, pos);
            Vector3 xTLdir = (pos - xTL).normalized;
            float tDist = Mathf.Round(Vector3.Distance(xTL, pos) / scr.globalGridSize) * scr.globalGridSize;
            snapped = xTL + xTLdir * tDist;

            Vector3 xBL = OQDCCQOOOC.OCQOCDDQQD(scr.ggBL, scr.ggBR, snapped);
            Vector3 xBLdir = (snapped - xBL).normalized;
            tDist = Mathf.Round(Vector3.Distance(xBL, snapped) / scr.globalGridSize) * scr.globalGridSize;
            snapped = xBL + xBLdir * tDist;

            snapped.y = cy;

            Quaternion rot = prefab.rotation;
            // Reads crossingElements at selectedRotationConnection, so OQDOODDQCQScript must be
            // set and that index valid, or this throws.
            rot *= Quaternion.Euler(0, -scr.OQDOODDQCQScript.crossingElements[scr.OQDOODDQCQScript.selectedRotationConnection].connectionAngle, 0);

            Vector3 fwd = prefab.forward.normalized;
            Vector3 axisZ = (scr.ggTL - scr.ggBL).normalized;
            Vector3 axisX = (scr.ggBR - scr.ggBL).normalized;
            // The four grid axes, built from the corner differences, are the only headings a
            // snapped prefab can get.
            Vector3[] candidates = new Vector3[] { axisZ, -axisZ, axisX, -axisX };
            Vector3 bestDir = candidates[0];
            float bestAngle = Vector3.Angle(fwd, bestDir);
            for(int i = 1; i < candidates.Length; i++) {
                float ang = Vector3.Angle(fwd, candidates[i]);
                // The strict comparison keeps the earlier candidate on a tie; a forward 30 degrees
                // from axisZ and 60 degrees from axisX picks axisZ.
                if(bestAngle > ang) {
                    bestAngle = ang;
                    bestDir = candidates[i];
                }
            }
            // Writing forward changes the prefab's transform directly, as a side effect of the
            // snap.
            prefab.forward = bestDir;
            return snapped;
        }
        
        /// <summary>
        /// Unlike the global snap, the result also goes by ref through scr.OOOQOCQDCQ before y is
        /// restored.
        /// </summary>
        public static Vector3 SnapToLocalGrid(ERModularBase scr, Vector3 pos) {
            SetLocalGridCoords(scr);
            ERLocalGrid localGrid = scr.localGrids[scr.selectedLocalGrid];
            float cy = pos.y;
            pos.y = 0;
            Vector3 snapped;

            Vector3 xTL = OQDCCQOOOC.OCQOCDDQQD(localGrid.tl, localGrid.bl, pos);
            Vector3 xTLdir = (pos - xTL).normalized;
            float tDist = Mathf.Round(Vector3.Distance(xTL, pos) / localGrid.gridSize) * localGrid.gridSize;
            snapped = xTL + xTLdir * tDist;

            Vector3 xBL = OQDCCQOOOC.OCQOCDDQQD(localGrid.bl, localGrid.br, snapped);
            Vector3 xBLdir = (snapped - xBL).normalized;
            tDist = Mathf.Round(Vector3.Distance(xBL, snapped) / localGrid.gridSize) * localGrid.gridSize;
            snapped = xBL + xBLdir * tDist;

            scr.OOOQOCQDCQ(ref snapped);

            snapped.y = cy;
            return snapped;
        }
        
        /// <summary>
        /// Local-grid twin of the prefab snap: the same rounding and the same four-axis heading
        /// choice, using the selected grid's corners.
        /// </summary>
        public static Vector3 SnapPrefabToLocalGrid(ERModularBase scr, Vector3 pos, Transform prefab) {
            SetLocalGridCoords(scr);
            ERLocalGrid localGrid = scr.localGrids[scr.selectedLocalGrid];
            float cy = pos.y;
            pos.y = 0;
            Vector3 snapped;

            Vector3 xTL = OQDCCQOOOC.OCQOCDDQQD(localGrid.tl, localGrid.bl, pos);
            Vector3 xTLdir = (pos - xTL).normalized;
            float tDist = Mathf.Round(Vector3.Distance(xTL, pos) / localGrid.gridSize) * localGrid.gridSize;
            snapped = xTL + xTLdir * tDist;

            Vector3 xBL = OQDCCQOOOC.OCQOCDDQQD(localGrid.bl, localGrid.br, snapped);
            Vector3 xBLdir = (snapped - xBL).normalized;
            tDist = Mathf.Round(Vector3.Distance(xBL, snapped) / localGrid.gridSize) * localGrid.gridSize;
            snapped = xBL + xBLdir * tDist;

            snapped.y = cy;

            Quaternion rot = prefab.rotation;
            rot *= Quaternion.Euler(0, -scr.OQDOODDQCQScript.crossingElements[scr.OQDOODDQCQScript.selectedRotationConnection].connectionAngle, 0);

            Vector3 fwd = prefab.forward.normalized;
            Vector3 axisZ = (localGrid.tl - localGrid.bl).normalized;
            Vector3 axisX = (localGrid.br - localGrid.bl).normalized;
            Vector3[] candidates = new Vector3[] { axisZ, -axisZ, axisX, -axisX };
            Vector3 bestDir = candidates[0];
            float bestAngle = Vector3.Angle(fwd, bestDir);
            for(int i = 1; i < candidates.Length; i++) {
                float ang = Vector3.Angle(fwd, candidates[i]);
                if(bestAngle > ang) {
                    bestAngle = ang;
                    bestDir = candidates[i];
                }
            }
            prefab.forward = bestDir;
            return snapped;
        }
        
        /// <summary>
        /// Rebuilds the selected local grid's tl, bl and br. Each is built at 10000 steps, passed
        /// with the grid's Y rotation through OQDCCQOOOC.OQODQDQQOO, then shifted by xOffset on x
        /// and yOffset on z. The offsets are added after that call, so they move the grid without
        /// being turned by its rotation.
        /// </summary>
        public static void SetLocalGridCoords(ERModularBase scr) {
            ERLocalGrid localGrid = scr.localGrids[scr.selectedLocalGrid];
            float radius = 10000;
            localGrid.tl = new Vector3(-radius * scr.globalGridSize, 0, radius * localGrid.gridSize);
            localGrid.tl = OQDCCQOOOC.OQODQDQQOO(localGrid.tl, Vector3.zero, Quaternion.Euler(0, localGrid.gridRotation, 0));
            localGrid.tl.x += localGrid.xOffset;
            localGrid.tl.z += localGrid.yOffset;

            localGrid.bl = new Vector3(-radius * scr.globalGridSize, 0, -radius * localGrid.gridSize);
            localGrid.bl = OQDCCQOOOC.OQODQDQQOO(localGrid.bl, Vector3.zero, Quaternion.Euler(0, localGrid.gridRotation, 0));
            localGrid.bl.x += localGrid.xOffset;
            localGrid.bl.z += localGrid.yOffset;

            localGrid.br = new Vector3(radius * scr.globalGridSize, 0, -radius * localGrid.gridSize);
            localGrid.br = OQDCCQOOOC.OQODQDQQOO(localGrid.br, Vector3.zero, Quaternion.Euler(0, localGrid.gridRotation, 0));
            localGrid.br.x += localGrid.xOffset;
            localGrid.br.z += localGrid.yOffset;
        }
        
        /// <summary>
        /// Finds road's spline point nearest pos, then returns OQDCCQOOOC.OODCQQCQQD of that
        /// point's two neighbors, the marker point on sroad and a point 10 units along the marker
        /// direction. Returns Vector3.zero when no point lies close enough or a middle marker sits
        /// at a spline edge. It also returns Vector3.zero when the neighbors run within 35 degrees
        /// of parallel to the marker direction, and el still gets the chosen index in that case.
        /// </summary>
        public static Vector3 OCCQODCDCQ(Vector3 pos, ERModularRoad road, ERModularRoad sroad, int marker, ref int el) {
            List<Vector3> sp = new List<Vector3>(road.soSplinePoints);
            int startIndex = 0;
            int endIndex = sp.Count - 1;

            int mStart = -1;
            int mEnd = -1;
            float mDist = 100;
            // On the same road the search radius drops from 100 to 10, and points within 10
            // indices of the marker are skipped, so points around the marker itself are never
            // chosen.
            if(road == sroad) {
                mStart = sroad.markersExt[marker].startSplinePoint - 10;
                mEnd = sroad.markersExt[marker].startSplinePoint + 10;
                mDist = 10;
            }

            Vector3 sDir;
            Vector3 tPoint;
            // For the first marker, the direction points from spline point 1 back to 0, out of the
            // road's start; for the last marker, it runs from the second-to-last point to the
            // last. Both need at least two spline points.
            if(marker == 0) {
                if(road == sroad) startIndex = 10;
                sDir = (sroad.soSplinePoints[0] - sroad.soSplinePoints[1]).normalized;
                tPoint = sroad.soSplinePoints[0];
            } else if(marker == sroad.markersExt.Count - 1) {
                if(road == sroad) endIndex = sp.Count - 10;
                sDir = (sroad.soSplinePoints[sroad.soSplinePoints.Count - 1] - sroad.soSplinePoints[sroad.soSplinePoints.Count - 2]).normalized;
                tPoint = sroad.soSplinePoints[sroad.soSplinePoints.Count - 1];
            } else {
                // A middle marker takes the direction across its two neighbors, so its start point
                // must have one on each side.
                int sp1 = sroad.markersExt[marker].startSplinePoint;
                if(sp1 >= sroad.soSplinePoints.Count - 1 || sp1 <= 0) return Vector3.zero;
                sDir = (sroad.soSplinePoints[sp1 + 1] - sroad.soSplinePoints[sp1 - 1]).normalized;
                tPoint = sroad.soSplinePoints[sp1];
            }

            float cDist = 1000000;
            int attIndex = -1;
            Vector3 attachPoint = Vector3.zero;

            int lyend1 = sp.Count - 1;
            // The loop stops before the last point, so only indices 0 to Count-2 are candidates.
            for(int i = 0; i < lyend1; i++) {
                if(i >= mStart && i <= mEnd) continue; // skip if near bypoint
                float pDist = Vector3.Distance(sp[i], (pos));
                if(pDist < cDist && pDist < mDist) {
                    cDist = pDist;
                    attachPoint = sp[i];
                    attIndex = i;
                }
            }
            if(attIndex == -1) return Vector3.zero;

            Vector3 sEnd = tPoint + sDir * 10;

            // Clamping keeps attIndex-1 and attIndex+1 inside the list for the neighbor lookup.
            if(attIndex == 0) attIndex = 1;
            if(attIndex == sp.Count - 1) attIndex = sp.Count - 2;
            attachPoint = OQDCCQOOOC.OODCQQCQQD(sp[attIndex - 1], sp[attIndex + 1], tPoint, sEnd, false);
            el = attIndex;

            //detect line shape
            Vector3 dirA = sp[attIndex - 1] - sp[attIndex + 1];
            float ang = Vector3.Angle(sDir, dirA);
            // The direction across the neighbors is compared either way round: 20 or 160 degrees
            // count as near parallel and give zero, while 90 is accepted.
            if(ang < 35 || ang > 145) {
                attachPoint = Vector3.zero;
            }
            return attachPoint;
        }
        /// <summary>
        /// Finds the nearest of road's spline points 0 to Count-2 within 100 units of pos. It then
        /// picks the neighboring segment on the side pos is closer to and returns
        /// OQDCCQOOOC.OCQOCDDQQD of that segment and pos. dir is set along increasing index. With
        /// no point in range it returns Vector3.zero and leaves el and dir unchanged.
        /// </summary>
        public static Vector3 GetAttachPoint(Vector3 pos, ERModularRoad road, ref int el, ref Vector3 dir) {
            List<Vector3> sp = new List<Vector3>(road.soSplinePoints);
            int startIndex = 0;
            int endIndex = sp.Count - 1;

            int mStart = -1;
            int mEnd = -1;
            float mDist = 100;

            float cDist = 1000000;
            int attIndex = -1;
            Vector3 attachPoint = Vector3.zero;

            int lyend1 = sp.Count - 1;
            for(int i = 0; i < lyend1; i++) {
                float pDist = Vector3.Distance(sp[i], (pos));
                if(pDist < cDist && pDist < mDist) {
                    cDist = pDist;
                    attachPoint = sp[i];
                    attIndex = i;
                }
            }

            int sel = 0;
            if(attIndex > 0 && attIndex<sp.Count-1) {
                float d1 = Vector3.Distance(pos, sp[attIndex - 1]);
                float d2 = Vector3.Distance(pos, sp[attIndex + 1]);
                if(d1 < d2) {
                    attachPoint = OQDCCQOOOC.OCQOCDDQQD(sp[attIndex], sp[attIndex-1], pos);
                    dir = (sp[attIndex] - sp[attIndex - 1]).normalized;
                } else {
                    attachPoint = OQDCCQOOOC.OCQOCDDQQD(sp[attIndex], sp[attIndex + 1], pos);
                    dir = (sp[attIndex+1] - sp[attIndex]).normalized;
                }
            } else if(attIndex == 0) dir = (sp[attIndex + 1] - sp[attIndex]).normalized;
            else if(attIndex > 0) dir = (sp[attIndex] - sp[attIndex - 1]).normalized;


            if(attIndex == -1) return Vector3.zero;
            el = attIndex;
            return attachPoint;
        }


        public static void InsertCrossing(ERModularBase scr, Vector3 pos) {

        }
    }
}
