/*
 * Builds the flat surface mesh of a crossing from the connection elements of the ERCrossingPrefabs
 * component on the same object. UpdateTerrainSplatmap is the entry point. It first lets
 * connections take the shape and material of a matching road preset. It then orders the included
 * connections clockwise by their direction from the local origin, derives each one's left and
 * right edge points, places a sidewalk control point between neighbours and fans a mesh over the
 * resulting outline. The sidewalk status array keeps its values by position across rebuilds, and
 * UpdateToRoadType runs the same rebuild after a preset change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // a dynamic crossing: builds the crossing surface from the connections of its ERCrossingPrefabs
    public class ERCrossings : MonoBehaviour
    {
        /// <summary>
        /// Filled lazily by Prefab() when left empty; every method here reaches the connections
        /// through it.
        /// </summary>
        public ERCrossingPrefabs prefabScript;
        public bool tCrossing;
        /// <summary>
        /// With a T crossing and at least four connections, a value of 1 leaves out connection 2
        /// and any other value leaves out connection 3.
        /// </summary>
        public int tCrossingLeftRight;
        public bool tStraightBending;
        public bool isSceneObject;
        // a connection prefab made for a road type: the road type of its four roads, its sidewalk and corner settings
        public double frontRoadTypeID;
        public double backRoadTypeID;
        public double leftRoadTypeID;
        public double rightRoadTypeID;
        public bool includeSidewalks;
        public bool defaultSidewalkEnabledStatus;
        public bool uniformCornersFlag;

        /// <summary>
        /// One midpoint per included connection, in the clockwise order of the last rebuild; the
        /// array is replaced on each rebuild.
        /// </summary>
        public Vector3[] sidewalkControlPoints;
        /// <summary>
        /// Parallel to sidewalkControlPoints; a rebuild keeps each value at the same position, and
        /// positions beyond the old length start false.
        /// </summary>
        public bool[] sidewalkControlStatus;

        // per connection: the edge points of the crossing surface (debug / handle display)
        public List<List<Vector3>> startConnectionV3 = new List<List<Vector3>>();
        /// <summary>
        /// The four connection lists get one single-point list per connection in clockwise order:
        /// start and right hold the right edge, end and left the left edge. Unity does not
        /// serialize nested lists, so these lists hold data only from the last rebuild in memory.
        /// </summary>
        public List<List<Vector3>> endConnectionV3 = new List<List<Vector3>>();
        public List<List<Vector3>> leftConnectionV3 = new List<List<Vector3>>();
        public List<List<Vector3>> rightConnectionV3 = new List<List<Vector3>>();
        public List<List<Vector3>> leftSidewalkStartV3 = new List<List<Vector3>>();
        public List<List<Vector3>> rightSidewalkStartV3 = new List<List<Vector3>>();
        public List<List<Vector3>> leftSidewalkEndV3 = new List<List<Vector3>>();
        public List<List<Vector3>> rightSidewalkEndV3 = new List<List<Vector3>>();
        public List<List<Vector3>> leftSidewalkLeftV3 = new List<List<Vector3>>();
        public List<List<Vector3>> rightSidewalkLeftV3 = new List<List<Vector3>>();
        public List<List<Vector3>> leftSidewalkRightV3 = new List<List<Vector3>>();
        public List<List<Vector3>> rightSidewalkRightV3 = new List<List<Vector3>>();
        public List<Vector3> debugVecs = new List<Vector3>();

        /// <summary>
        /// Used when a connection's road shape has fewer than two points.
        /// </summary>
        public const float defaultHalfWidth = 3f;

        /// <summary>
        /// Caches the component on first use, so later calls skip GetComponent.
        /// </summary>
        ERCrossingPrefabs Prefab()
        {
            if (prefabScript == null) prefabScript = GetComponent<ERCrossingPrefabs>();
            return prefabScript;
        }

        // half width of a connection from its road shape
        public static float HalfWidth(ERCrossingElement el)
        {
            if (el.roadShapeVecs == null || el.roadShapeVecs.Count < 2) return defaultHalfWidth;
            float min = float.MaxValue, max = float.MinValue;
            foreach (Vector2 v in el.roadShapeVecs) { min = Mathf.Min(min, v.x); max = Mathf.Max(max, v.x); }
            // Half the spread of the shape's x values, floored at 0.1: x from -4 to 4 gives 4, and
            // a shape whose points share one x gives 0.1.
            return Mathf.Max(0.1f, (max - min) * 0.5f);
        }

        static Vector3 Center(ERCrossingElement el)
        {
            // A zero tmpCenterPoint counts as unset and falls back to centerPoint.
            return el.tmpCenterPoint != Vector3.zero ? el.tmpCenterPoint : el.centerPoint;
        }

        // rebuilds the crossing: surface mesh, connection edges and sidewalk control points
        public void UpdateTerrainSplatmap(bool updateTerrain, bool updateRoads)
        {
            ERCrossingPrefabs pr = Prefab();
            startConnectionV3.Clear(); endConnectionV3.Clear(); leftConnectionV3.Clear(); rightConnectionV3.Clear();
            debugVecs.Clear();
            // The edge lists are emptied before this check, so a crossing without prefab data
            // shows no edges.
            if (pr == null) return;
            // Runs before the outline is built so that half widths come from the preset shapes.
            TakeRoadTypes(pr);

            List<int> order = new List<int>();
            // a T crossing leaves out the connection without a road (2 or 3)
            int skip = (tCrossing && pr.crossingElements.Count >= 4) ? (tCrossingLeftRight == 1 ? 2 : 3) : -1;
            // Connections with a zero centre are left out as well, so n below can be smaller than
            // the element count.
            for (int i = 0; i < pr.crossingElements.Count; i++) if (i != skip && Center(pr.crossingElements[i]) != Vector3.zero) order.Add(i);
            // Ascending angle runs clockwise seen from above, starting near -z: centres (-5,0,0),
            // (0,0,5), (5,0,0) and (0,0,-5) have angles -π/2, 0, π/2 and π and keep that order.
            order.Sort((a, b) => Angle(Center(pr.crossingElements[a])).CompareTo(Angle(Center(pr.crossingElements[b]))));

            List<Vector3> outline = new List<Vector3>();
            foreach (int i in order)
            {
                ERCrossingElement el = pr.crossingElements[i];
                Vector3 c = Center(el);
                // The horizontal direction from the local origin to the connection; perp turns it
                // 90 degrees clockwise seen from above, so a connection at +z gets perp +x.
                Vector3 dir = new Vector3(c.x, 0, c.z).normalized;
                Vector3 perp = new Vector3(dir.z, 0, -dir.x);
                float hw = HalfWidth(el);
                // left / right as seen from a road coming in to the connection
                Vector3 left = c + perp * hw;
                Vector3 right = c - perp * hw;
                el.leftIndentV3 = left;
                el.rightIndentV3 = right;
                // Only a zero handle is replaced, 2 units outward from the centre, so a handle
                // that was moved survives rebuilds.
                if (el.alignmentHandleVec == Vector3.zero) el.alignmentHandleVec = c + dir * 2f;
                // clockwise seen from above: right edge first
                outline.Add(right);
                outline.Add(left);
                // Entries follow the sorted order, not the element index.
                startConnectionV3.Add(new List<Vector3> { right });
                endConnectionV3.Add(new List<Vector3> { left });
                leftConnectionV3.Add(new List<Vector3> { left });
                rightConnectionV3.Add(new List<Vector3> { right });
            }

            // sidewalk control points: between the left edge of one connection and the right edge of the next (clockwise)
            int n = order.Count;
            bool[] oldStatus = sidewalkControlStatus;
            sidewalkControlPoints = new Vector3[n];
            sidewalkControlStatus = new bool[n];
            for (int k = 0; k < n; k++)
            {
                // The left edge of connection k and the right edge of the next one; the modulo
                // wraps the last to the first, so with n = 3 point 2 joins outline[5] and
                // outline[0].
                Vector3 a = outline[2 * k + 1];
                Vector3 b = outline[(2 * k + 2) % (2 * n)];
                sidewalkControlPoints[k] = Vector3.Lerp(a, b, 0.5f);
                if (oldStatus != null && k < oldStatus.Length) sidewalkControlStatus[k] = oldStatus[k];
            }

            // handles of the sidewalk corners: between the connections they join
            foreach (ERSidewalkCorner corner in pr.sidewalkControlElements)
            {
                // Corners that point at a missing connection are skipped and keep their old
                // handles.
                if (corner.crossingElementLeftIndex < 0 || corner.crossingElementLeftIndex >= pr.crossingElements.Count) continue;
                if (corner.crossingElementRightIndex < 0 || corner.crossingElementRightIndex >= pr.crossingElements.Count) continue;
                // Indent points were just set for the connections in the order; a connection that
                // was left out keeps the points it had before.
                Vector3 a = pr.crossingElements[corner.crossingElementLeftIndex].leftIndentV3;
                Vector3 b = pr.crossingElements[corner.crossingElementRightIndex].rightIndentV3;
                corner.leftHandleV3 = a;
                corner.rightHandleV3 = b;
                corner.centerHandleV3 = Vector3.Lerp(a, b, 0.5f);
            }

            BuildSurface(outline);
        }

        // a connection prefab made for a road type (its road type ids set): its connections of those types take the
        // shape and material of the road preset in the project log
        void TakeRoadTypes(ERCrossingPrefabs pr)
        {
            double[] ids = { frontRoadTypeID, backRoadTypeID, leftRoadTypeID, rightRoadTypeID };
            // The preset log is loaded from Resources only when at least one id is set.
            GameObject go = Array.TrueForAll(ids, id => id == 0) ? null : Resources.Load("ERSideObjectsLog") as GameObject;
            ERSideObjectLog log = go != null ? go.GetComponent<ERSideObjectLog>() : null;
            if (log == null) return;
            foreach (ERCrossingElement el in pr.crossingElements)
            {
                // Only connections whose road type is one of the four ids are looked up; the
                // result is used as a one-based preset index, with 0 skipped.
                int i = Array.IndexOf(ids, el.roadType) < 0 ? 0 : ERRoadTypes.GetRoadTypeByID(log.roadPresets, el.roadType);
                if (i == 0) continue;
                TakeRoadType(el, log.roadPresets[i - 1]);
            }
        }

        // a connection takes the shape and material of its road type
        static void TakeRoadType(ERCrossingElement el, ERRoadTypes roadType)
        {
            // A preset shape with fewer than two points leaves the connection's shape, uvs and
            // hard edges as they were; the lists are copied so the connection does not share them
            // with the preset.
            if (roadType.roadShape.Count >= 2)
            {
                el.roadShapeVecs = new List<Vector2>(roadType.roadShape);
                el.roadShapeUVY = new List<float>(roadType.roadShapeUVs);
                el.hardEdge = new List<bool>(roadType.hardEdge);
            }
            // A missing preset material keeps the current one.
            if (roadType.roadMaterial != null) el.roadMaterial = roadType.roadMaterial;
        }

        /// <summary>
        /// Angle about the y axis, measured from +z towards +x, in radians from -π to π.
        /// </summary>
        static float Angle(Vector3 v)
        {
            return Mathf.Atan2(v.x, v.z);
        }

        // fan from the prefab centre over the outline
        void BuildSurface(List<Vector3> outline)
        {
            MeshFilter mf = GetComponent<MeshFilter>();
            // Without a MeshFilter nothing is built, and the collider is left as it was.
            if (mf == null) return;
            Mesh mesh = mf.sharedMesh;
            // The existing shared mesh is reused and cleared, so a rebuild does not create a new
            // mesh.
            if (mesh == null) { mesh = new Mesh(); mesh.name = gameObject.name; }
            mesh.Clear();
            // Fewer than three points, as with a single connection, leaves an empty mesh on the
            // filter.
            if (outline.Count < 3) { mf.sharedMesh = mesh; return; }
            Vector3[] verts = new Vector3[outline.Count + 1];
            Vector2[] uvs = new Vector2[outline.Count + 1];
            verts[0] = Vector3.zero;
            uvs[0] = new Vector2(0.5f, 0.5f);
            // r is the largest horizontal distance of an outline point; the 0.001 floor keeps the
            // uv division finite.
            float r = 0.001f;
            foreach (Vector3 v in outline) r = Mathf.Max(r, new Vector2(v.x, v.z).magnitude);
            for (int i = 0; i < outline.Count; i++)
            {
                verts[i + 1] = outline[i];
                // Maps a square of side 2r centred on the origin to 0..1: with r = 5 the point (4,
                // 0, -2) gets uv (0.9, 0.3).
                uvs[i + 1] = new Vector2(0.5f + outline[i].x / (2 * r), 0.5f + outline[i].z / (2 * r));
            }
            int[] tris = new int[outline.Count * 3];
            for (int i = 0; i < outline.Count; i++)
            {
                // outline runs clockwise seen from above (front faces up)
                tris[i * 3] = 0;
                tris[i * 3 + 1] = 1 + i;
                // The last triangle wraps back to vertex 1 and closes the fan.
                tris[i * 3 + 2] = 1 + (i + 1) % outline.Count;
            }
            mesh.vertices = verts;
            mesh.uv = uvs;
            mesh.triangles = tris;
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            mf.sharedMesh = mesh;
            MeshCollider mc = GetComponent<MeshCollider>();
            // The collider shares the rendered mesh.
            if (mc != null) mc.sharedMesh = mesh;
        }

        // toggles the sidewalk corner at a control point
        public void OOODDCQQCQ(int index)
        {
            ERCrossingPrefabs pr = Prefab();
            // Returns without change when the prefab or status array is missing or the index lies
            // outside the status array.
            if (pr == null || sidewalkControlStatus == null || index < 0 || index >= sidewalkControlStatus.Length) return;
            if (index < pr.sidewalkControlElements.Count)
            {
                ERSidewalkCorner corner = pr.sidewalkControlElements[index];
                // Copies the current status into the corner, its two handles and the sidewalk
                // flags of its left and right connections; the status value itself is not changed
                // here.
                corner.renderFlag = sidewalkControlStatus[index];
                corner.leftConnectionHandle = corner.rightConnectionHandle = corner.renderFlag;
                if (corner.crossingElementLeftIndex < pr.crossingElements.Count) pr.crossingElements[corner.crossingElementLeftIndex].includeLeftSidewalk = corner.renderFlag;
                if (corner.crossingElementRightIndex < pr.crossingElements.Count) pr.crossingElements[corner.crossingElementRightIndex].includeRightSidewalk = corner.renderFlag;
            }
        }

        // a road type changed: connections of that type take its shape and material
        public void UpdateToRoadType(ERRoadTypes roadType, ref List<ERModularRoad> otherRoads)
        {
            ERCrossingPrefabs pr = Prefab();
            if (pr == null || roadType == null) return;
            bool changed = false;
            foreach (ERCrossingElement el in pr.crossingElements)
            {
                // Only connections whose road type equals the changed preset's id are touched.
                if (el.roadType != roadType.id) continue;
                changed = true;
                TakeRoadType(el, roadType);
                // Each connected road is added at most once to the caller's list.
                if (el.connectedRoad != null && !otherRoads.Contains(el.connectedRoad)) otherRoads.Add(el.connectedRoad);
            }
            // The crossing is rebuilt only when some connection matched.
            if (changed) UpdateTerrainSplatmap(false, true);
        }

        // copies the crossing settings of another crossing
        public void OOCOODDCDO(ERCrossings source)
        {
            if (source == null) return;
            tCrossing = source.tCrossing;
            tCrossingLeftRight = source.tCrossingLeftRight;
            tStraightBending = source.tStraightBending;
            // The status array is cloned so the two crossings don't share it; road type ids and
            // sidewalk points are not copied.
            sidewalkControlStatus = source.sidewalkControlStatus == null ? null : (bool[])source.sidewalkControlStatus.Clone();
        }
    }
}
