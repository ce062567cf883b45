/*
 * Models a roundabout as a flat ring in the object's local XZ plane, centred on its origin, with
 * short road stubs (connections) leaving the outer edge at given angles. ERRoundaboutConnection
 * holds each stub's settings and derived points. ERRoundabouts works as a pipeline: ODQQDDOQDD
 * samples the ring, OCOQQCDODQ computes each stub's angular range and checks whether a previewed
 * new stub fits, OCOCOQDOCO writes stub ends into the ERCrossingPrefabs elements that roads attach
 * to, and BuildMesh writes ring, stubs and corner sidewalks into up to three submeshes. The
 * component's width, length and rounding fields are an edit buffer: GetConnectionData loads the
 * selected connection into them, UpdateMeshes writes them back, and AddCornerRoad creates a
 * connection from them. Connection i pairs by index with crossingElements[i] and
 * sidewalkControlElements[i].
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // one road connection of a roundabout
    [Serializable]
    public class ERRoundaboutConnection
    {
        /// <summary>
        /// Degrees as used by Dir, where 0 points along +Z and 90 along +X; AddCornerRoad sets it
        /// to a ring point's angle.
        /// </summary>
        public float angle;
        public float roadWidth = 6f;
        public float connectionLength = 5f;
        public float leftRoundingRadius = 4f;
        public float rightRoundingRadius = 4f;
        public int roundingSegments = 4;
        public Material roadMaterial;
        /// <summary>
        /// Compared with ERRoadTypes.id in UpdateToRoadType to find connections of a changed type.
        /// </summary>
        public double roadType;
        public double roadTypeTimestamp;
        /// <summary>
        /// Ring point indices at the two edges of this connection's span, filled in by OCOQQCDODQ.
        /// </summary>
        public int leftOuterInt;
        public int rightOuterInt;
        /// <summary>
        /// Local point halfway along the stub, also set by OCOQQCDODQ.
        /// </summary>
        public Vector3 sceneSelectionV3;
        public Vector3 sceneSelectionV3Global;
        /// <summary>
        /// OCOCOQDOCO replaces this with one list holding a copy of rightSidewalkSourceVecs.
        /// </summary>
        public List<List<Vector3>> rightSidewalkV3 = new List<List<Vector3>>();
        /// <summary>
        /// These point lists are rebuilt by OCOCOQDOCO, each holding a single point.
        /// </summary>
        public List<Vector3> innerRoundaboutPoints = new List<Vector3>();
        public List<Vector3> leftIndentvecs = new List<Vector3>();
        public List<Vector3> rightIndentvecs = new List<Vector3>();
        public List<Vector3> leftSurroundingvecs = new List<Vector3>();
        public List<Vector3> rightSurroundingvecs = new List<Vector3>();
        public List<Vector3> leftSidewalkSourceVecs = new List<Vector3>();
        public List<Vector3> rightSidewalkSourceVecs = new List<Vector3>();
    }

    // a roundabout: a ring road around the object's origin with road connections leaving it
    public class ERRoundabouts : MonoBehaviour
    {
        /// <summary>
        /// Edit values for the selected connection or the next one to be added.
        /// </summary>
        public float roadWidth = 6f;
        public float roundaboutWidth = 8f;
        /// <summary>
        /// Radius of the ring's centre line; roundaboutWidth is split evenly to either side of it.
        /// </summary>
        public float roundAboutRadius = 12f;
        /// <summary>
        /// Ring point index where a new connection is previewed; OCOQQCDODQ clamps it to 0..point
        /// count and wraps the count to 0.
        /// </summary>
        public int newSegmentInt;
        public float leftRoundingRadius = 4f;
        public float rightRoundingRadius = 4f;
        public int roundingSegments = 4;
        /// <summary>
        /// Target spacing between ring points, in units.
        /// </summary>
        public float roundAboutResolution = 2f;
        /// <summary>
        /// When set, writes to a connection give the right rounding radius the left one's value.
        /// </summary>
        public bool lockLeftRightRoundingRadius = true;
        public float innerSegmentDistance = 1f;
        public float connectionLength = 5f;
        public bool blendFlag;
        public Material roadMaterial;
        public Material mainRoadMaterial;
        public Material connectionMaterial;
        public Material defaultConnectionMaterial;
        /// <summary>
        /// Index into the prefab's sidewalkControlElements that SetSidewalk changes.
        /// </summary>
        public int selectedCorner;
        public string cornerPresetName = "";
        public int selectedCornerPreset;
        public int selectedSidewalkPreset;
        public string sidewalkPresetName = "";
        public bool cornerSettingsFlag;
        /// <summary>
        /// Order matters: connection i uses the prefab's crossing element i and sidewalk corner i.
        /// </summary>
        public List<ERRoundaboutConnection> connections = new List<ERRoundaboutConnection>();
        public int roadTypeInt;
        public int innerRoundaboutPreset;
        /// <summary>
        /// Turns the sidewalk submesh on.
        /// </summary>
        public bool activeSidewalks;
        // the sidewalk around the inner island
        public ERSidewalkCorner innerSidewalk = new ERSidewalkCorner();

        /// <summary>
        /// Fetched lazily from this object by Prefab().
        /// </summary>
        public ERCrossingPrefabs prefabScript;
        public ERModularBase baseScript;
        public string crossingName = "";
        public bool isSceneObject;
        public bool guiChanged;
        /// <summary>
        /// Labels "Connection 1".."Connection n", rebuilt by AddCornerRoad and copied to the
        /// prefab.
        /// </summary>
        public string[] roundAboutTypes = new string[] { "None" };
        public int selectedConnection;
        public List<ERRoadTypes> roadTypesDynamic = new List<ERRoadTypes>();

        // ring points: centre line, outer edge (left) and inner edge (right)
        public List<Vector3> mainCenterPoints = new List<Vector3>();
        /// <summary>
        /// Each list holds SegmentCount points; point i lies at SegmentAngle(i).
        /// </summary>
        public List<Vector3> mainLeftPoints = new List<Vector3>();
        public List<Vector3> mainRightPoints = new List<Vector3>();
        // the two outer-edge points where a new connection at newSegmentInt would leave the ring
        public List<Vector3> edgePoints = new List<Vector3>();
        /// <summary>
        /// Whether the preview's left and right edges are clear of existing connections;
        /// AddCornerRoad needs both.
        /// </summary>
        public bool leftFlag;
        public bool rightFlag;
        /// <summary>
        /// Ring indices of the preview's edges; ResetData sets them to -1.
        /// </summary>
        public int minStartInt = -1;
        public int maxEndInt = -1;
        /// <summary>
        /// The selected connection's range, copied by CalcMeshBounds; -1 when nothing is selected.
        /// </summary>
        public int leftOuterInt = -1;
        public int rightOuterInt = -1;

        /// <summary>
        /// With radius 12 and width 8 the outer edge lies at 16 units.
        /// </summary>
        float OuterRadius { get { return roundAboutRadius + roundaboutWidth * 0.5f; } }
        /// <summary>
        /// Held at 0.1 or more so a width of twice the radius or more does not turn the inner edge
        /// inside out.
        /// </summary>
        float InnerRadius { get { return Mathf.Max(0.1f, roundAboutRadius - roundaboutWidth * 0.5f); } }
        /// <summary>
        /// Enough points to space them by the resolution around the outer edge, at least 12:
        /// 2π·16/2 ≈ 50.3 gives 51.
        /// </summary>
        int SegmentCount { get { return Mathf.Max(12, Mathf.CeilToInt(2 * Mathf.PI * OuterRadius / Mathf.Max(0.1f, roundAboutResolution))); } }

        /// <summary>
        /// Unit vector in the XZ plane for an angle in degrees.
        /// </summary>
        static Vector3 Dir(float angleDeg)
        {
            float a = angleDeg * Mathf.Deg2Rad;
            return new Vector3(Mathf.Sin(a), 0, Mathf.Cos(a));
        }

        float SegmentAngle(int index)
        {
            // With 51 points, index 1 lies at about 7.06°.
            return 360f * index / SegmentCount;
        }

        int SegmentIndex(float angleDeg)
        {
            int n = SegmentCount;
            // Nearest ring index after wrapping into 0..360: -10° becomes 350°, 350/360·51 ≈ 49.6,
            // so 50.
            int i = Mathf.RoundToInt(Mathf.Repeat(angleDeg, 360f) / 360f * n);
            // Rounding can reach n (359° gives 50.86, so 51), which the modulo turns into 0.
            return i % n;
        }

        // half of the angle a connection takes on the outer edge
        float HalfSpan(float width, float rounding)
        {
            // Clamped to 1 so Asin is defined: width 6, rounding 4, outer radius 16 gives 7/16 and
            // about 25.9°.
            float s = Mathf.Clamp01((width * 0.5f + rounding) / OuterRadius);
            return Mathf.Asin(s) * Mathf.Rad2Deg;
        }

        ERCrossingPrefabs Prefab()
        {
            // Cached once found; while the object has no ERCrossingPrefabs each call looks it up
            // again.
            if (prefabScript == null) prefabScript = GetComponent<ERCrossingPrefabs>();
            return prefabScript;
        }

        // ring points
        public void ODQQDDOQDD()
        {
            // Cleared so the counts match SegmentCount after a radius, width or resolution change.
            mainCenterPoints.Clear();
            mainLeftPoints.Clear();
            mainRightPoints.Clear();
            int n = SegmentCount;
            for (int i = 0; i < n; i++)
            {
                Vector3 d = Dir(SegmentAngle(i));
                mainCenterPoints.Add(d * roundAboutRadius);
                mainLeftPoints.Add(d * OuterRadius);
                mainRightPoints.Add(d * InnerRadius);
            }
        }

        // connection ranges on the ring and whether a new connection fits at newSegmentInt
        public void OCOQQCDODQ()
        {
            // Ring points are built here only when none exist; CalcBounds rebuilds them first.
            if (mainLeftPoints.Count == 0) ODQQDDOQDD();
            int n = mainLeftPoints.Count;
            foreach (ERRoundaboutConnection c in connections)
            {
                // The larger rounding radius is used so the range covers the wider corner.
                float span = HalfSpan(c.roadWidth, Mathf.Max(c.leftRoundingRadius, c.rightRoundingRadius));
                c.leftOuterInt = SegmentIndex(c.angle - span);
                c.rightOuterInt = SegmentIndex(c.angle + span);
                c.sceneSelectionV3 = Dir(c.angle) * (OuterRadius + c.connectionLength * 0.5f);
            }
            edgePoints.Clear();
            // n is allowed and maps to index 0 through the modulo below.
            newSegmentInt = Mathf.Clamp(newSegmentInt, 0, n);
            float na = SegmentAngle(newSegmentInt % n);
            float nspan = HalfSpan(roadWidth, Mathf.Max(leftRoundingRadius, rightRoundingRadius));
            // Left edge first (angle minus half span), then right edge.
            edgePoints.Add(Dir(na - nspan) * OuterRadius);
            edgePoints.Add(Dir(na + nspan) * OuterRadius);
            minStartInt = SegmentIndex(na - nspan);
            maxEndInt = SegmentIndex(na + nspan);
            leftFlag = rightFlag = true;
            for (int i = 0; i < connections.Count; i++)
            {
                // The selected connection sitting at the previewed index is skipped, so it does
                // not block itself when reloaded by GetConnectionData.
                if (i == selectedConnection && selectedConnection < connections.Count && SegmentIndex(connections[i].angle) == newSegmentInt % n) continue;
                ERRoundaboutConnection c = connections[i];
                float span = HalfSpan(c.roadWidth, Mathf.Max(c.leftRoundingRadius, c.rightRoundingRadius));
                // An edge blocks when it falls inside a connection's half span: connection at 90°
                // with span 25.9°, preview at 120°, left edge at 94.1° is 4.1° away, so leftFlag
                // is cleared.
                if (Mathf.Abs(Mathf.DeltaAngle(c.angle, na - nspan)) < span) leftFlag = false;
                if (Mathf.Abs(Mathf.DeltaAngle(c.angle, na + nspan)) < span) rightFlag = false;
                // Centres closer than the two half spans together block both sides; in the example
                // 30° is below 51.8°.
                if (Mathf.Abs(Mathf.DeltaAngle(c.angle, na)) < span + nspan) { leftFlag = false; rightFlag = false; }
            }
        }

        // ring mesh
        public void OOQCDQQCOO()
        {
            // Rebuilds the whole mesh, stubs and sidewalks included.
            BuildMesh();
        }

        // connections: their mesh part and the crossing elements the roads attach to
        public void OCOCOQDOCO()
        {
            // The prefab's element lists are grown here to match the connections, not shrunk.
            ERCrossingPrefabs pr = Prefab();
            if (pr != null)
            {
                while (pr.crossingElements.Count < connections.Count) pr.crossingElements.Add(new ERCrossingElement());
                while (pr.sidewalkControlElements.Count < connections.Count) pr.sidewalkControlElements.Add(new ERSidewalkCorner());
                for (int i = 0; i < connections.Count; i++)
                {
                    ERRoundaboutConnection c = connections[i];
                    ERCrossingElement el = pr.crossingElements[i];
                    Vector3 d = Dir(c.angle);
                    Vector3 end = d * (OuterRadius + c.connectionLength);
                    // Stub end lies at outer radius plus connection length, e.g. 16 + 5 = 21 units
                    // out.
                    el.centerPoint = end;
                    el.tmpCenterPoint = end;
                    el.connectionAngle = c.angle;
                    // Handles sit 2 and 4 units beyond the stub end along its direction.
                    el.alignmentHandleVec = end + d * 2f;
                    el.alignmentHandleVecRotationGizmo = end + d * 4f;
                    el.roadType = c.roadType;
                    el.roadMaterial = c.roadMaterial;
                    // Flat profile: two points at minus and plus half the road width.
                    el.roadShapeVecs = new List<Vector2> { new Vector2(-c.roadWidth * 0.5f, 0), new Vector2(c.roadWidth * 0.5f, 0) };
                    // Equals Dir(angle + 90): for a connection at 0° (+Z) this is +X.
                    Vector3 perp = new Vector3(d.z, 0, -d.x);
                    // left / right as seen from a road coming in to the connection
                    el.leftIndentV3 = end + perp * c.roadWidth * 0.5f;
                    el.rightIndentV3 = end - perp * c.roadWidth * 0.5f;
                    ERSidewalkCorner corner = pr.sidewalkControlElements[i];
                    // Corner i lies between connection i and the next one, the last wrapping to
                    // connection 0.
                    corner.crossingElementLeftIndex = i;
                    corner.crossingElementRightIndex = (i + 1) % connections.Count;
                    // Handles are turned 180/count degrees past the connection (45° for four
                    // connections), 1 unit outside the outer edge and 1 unit inside the inner
                    // edge.
                    corner.centerHandleV3 = Dir(c.angle + 180f / Mathf.Max(1, connections.Count)) * (OuterRadius + 1f);
                    corner.centerHandleV3_2 = Dir(c.angle + 180f / Mathf.Max(1, connections.Count)) * Mathf.Max(0.1f, InnerRadius - 1f);
                    corner.leftHandleV3 = el.leftIndentV3;
                    corner.rightHandleV3 = el.rightIndentV3;
                    c.leftIndentvecs = new List<Vector3> { el.leftIndentV3 };
                    c.rightIndentvecs = new List<Vector3> { el.rightIndentV3 };
                    // Sidewalk source points sit outside the road edges by the corner's sidewalk
                    // width.
                    c.leftSidewalkSourceVecs = new List<Vector3> { el.leftIndentV3 + perp * corner.sidewalkWidth1 };
                    c.rightSidewalkSourceVecs = new List<Vector3> { el.rightIndentV3 - perp * corner.sidewalkWidth1 };
                    c.leftSurroundingvecs = new List<Vector3> { el.leftIndentV3 + perp * 2f };
                    c.rightSurroundingvecs = new List<Vector3> { el.rightIndentV3 - perp * 2f };
                    c.innerRoundaboutPoints = new List<Vector3> { d * InnerRadius };
                    c.rightSidewalkV3 = new List<List<Vector3>> { new List<Vector3>(c.rightSidewalkSourceVecs) };
                }
                // Marks the prefab as a roundabout and links it back to this component.
                pr.isRoundabout = true;
                pr.roundaboutScript = this;
                pr.roundAboutTypes = (string[])roundAboutTypes.Clone();
            }
            // The mesh is rebuilt even when no prefab is found.
            BuildMesh();
        }

        void BuildMesh()
        {
            if (mainLeftPoints.Count == 0) ODQQDDOQDD();
            MeshFilter mf = GetComponent<MeshFilter>();
            // Nothing is built without a MeshFilter.
            if (mf == null) return;
            Mesh mesh = mf.sharedMesh;
            // The existing shared mesh is reused and cleared; a new one is named after the object.
            if (mesh == null) { mesh = new Mesh(); mesh.name = gameObject.name; }
            mesh.Clear();
            List<Vector3> verts = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int> ring = new List<int>();
            int n = mainLeftPoints.Count;
            // Runs to n inclusive so the first pair is repeated and the seam gets its own V; this
            // gives 2(n+1) vertices.
            for (int i = 0; i <= n; i++)
            {
                verts.Add(mainLeftPoints[i % n]);
                verts.Add(mainRightPoints[i % n]);
                // V tiles along the centre line relative to the width: radius 12 and width 8 reach
                // 2π·12/8 ≈ 9.42 after a full turn.
                float v = (float)i / n * 2 * Mathf.PI * roundAboutRadius / Mathf.Max(0.01f, roundaboutWidth);
                uvs.Add(new Vector2(0, v));
                uvs.Add(new Vector2(1, v));
            }
            for (int i = 0; i < n; i++)
            {
                // Vertices a and a+1 are the outer and inner points of point i, a+2 and a+3 those
                // of point i+1.
                int a = i * 2;
                ring.AddRange(new int[] { a, a + 2, a + 1, a + 2, a + 3, a + 1 });
            }
            List<int> conn = new List<int>();
            foreach (ERRoundaboutConnection c in connections)
            {
                Vector3 d = Dir(c.angle);
                Vector3 perp = new Vector3(d.z, 0, -d.x);
                // The stub starts half a unit inside the outer edge so it overlaps the ring.
                Vector3 s = d * (OuterRadius - 0.5f);
                Vector3 e = d * (OuterRadius + c.connectionLength);
                // Stub vertices follow the ring's vertices, so their indices start at the current
                // count.
                int b = verts.Count;
                verts.Add(s - perp * c.roadWidth * 0.5f); uvs.Add(new Vector2(0, 0));
                verts.Add(s + perp * c.roadWidth * 0.5f); uvs.Add(new Vector2(1, 0));
                // V is length over width, e.g. 5/6 ≈ 0.83.
                verts.Add(e - perp * c.roadWidth * 0.5f); uvs.Add(new Vector2(0, c.connectionLength / Mathf.Max(0.01f, c.roadWidth)));
                verts.Add(e + perp * c.roadWidth * 0.5f); uvs.Add(new Vector2(1, c.connectionLength / Mathf.Max(0.01f, c.roadWidth)));
                conn.AddRange(new int[] { b, b + 2, b + 1, b + 1, b + 2, b + 3 });
                // the rounded corners on both sides: a fan from where the road edge meets the ring over the arc
                for (int side = 1; side >= -1; side -= 2)
                {
                    // Held below the outer radius so the square root below stays real.
                    float hw = Mathf.Min(c.roadWidth * 0.5f, OuterRadius * 0.99f);
                    int k = verts.Count;
                    // Fan pivot where the road edge meets the outer circle: half width 3 and
                    // radius 16 give sqrt(247) ≈ 15.72 along the stub.
                    verts.Add(perp * side * hw + d * Mathf.Sqrt(OuterRadius * OuterRadius - hw * hw));
                    foreach (Vector3 v in CornerArc(c, side)) verts.Add(v);
                    // Planar UVs from XZ scaled by road width.
                    for (int j = k; j < verts.Count; j++) uvs.Add(new Vector2(verts[j].x, verts[j].z) / Mathf.Max(0.01f, c.roadWidth));
                    // A zero rounding radius yields one arc point, so no triangles are added for
                    // that side.
                    for (int j = k + 1; j < verts.Count - 1; j++) Tri(conn, verts, k, j, j + 1);
                }
            }
            // the sidewalk strips of the corners: corner i runs from connection i's left road edge along its rounded
            // corner, the ring's outer edge and the next connection's rounded corner out along that one's right edge
            List<int> walks = new List<int>();
            // Limited to connections that have a sidewalk corner in the prefab.
            ERCrossingPrefabs pr = Prefab();
            for (int i = 0; activeSidewalks && pr != null && i < connections.Count && i < pr.sidewalkControlElements.Count; i++)
            {
                // The last corner pairs with connection 0; with a single connection both are the
                // same.
                ERRoundaboutConnection ca = connections[i], cb = connections[(i + 1) % connections.Count];
                // This arc starts on the road edge and ends on the outer circle.
                List<Vector3> line = CornerArc(ca, 1);
                // Distance from the arc's start to the stub's end along the road; the line is
                // extended out to that end.
                float ea = OuterRadius + ca.connectionLength - Vector3.Dot(line[0], Dir(ca.angle));
                if (ea > 0.01f) line.Insert(0, line[0] + Dir(ca.angle) * ea);
                List<Vector3> arcB = CornerArc(cb, -1);
                // Reversed so it runs from the ring out to the next connection's road edge.
                arcB.Reverse();
                // From the angle where the first arc meets the ring, span is the clockwise gap to
                // the second arc, wrapped into 0..360.
                float from = Mathf.Repeat(Angle(line[line.Count - 1]), 360f);
                float span = Mathf.Repeat(Angle(arcB[0]) - from, 360f);
                // Adds the ring points strictly inside that gap: with 51 points and from 40°, j
                // starts at floor(5.67)+1 = 6, about 42.4°.
                for (int j = Mathf.FloorToInt(from * n / 360f) + 1; 360f * j / n - from < span; j++) line.Add(mainLeftPoints[j % n]);
                line.AddRange(arcB);
                float eb = OuterRadius + cb.connectionLength - Vector3.Dot(line[line.Count - 1], Dir(cb.angle));
                if (eb > 0.01f) line.Add(line[line.Count - 1] + Dir(cb.angle) * eb);
                ERSidewalkCorner walk = pr.sidewalkControlElements[i];
                // Width held above zero for the UV division; dist is the length walked along the
                // line.
                float w = Mathf.Max(0.01f, walk.sidewalkWidth1), dist = 0f;
                for (int k = 0; k < line.Count; k++)
                {
                    // Central difference, one-sided at the two ends.
                    Vector3 t = line[Mathf.Min(k + 1, line.Count - 1)] - line[Mathf.Max(k - 1, 0)];
                    // Perpendicular in XZ; along the ring, where angles rise, it points away from
                    // the centre (tangent +X at 0° gives +Z).
                    Vector3 outward = new Vector3(-t.z, 0, t.x).normalized;
                    if (k > 0) dist += Vector3.Distance(line[k - 1], line[k]);
                    // Both strip vertices are raised to the corner's curb height.
                    verts.Add(line[k] + Vector3.up * walk.curbHeight); uvs.Add(new Vector2(0, dist / w));
                    verts.Add(line[k] + outward * w + Vector3.up * walk.curbHeight); uvs.Add(new Vector2(1, dist / w));
                    // b is the previous point's pair, so quads are added from the second point on.
                    int b = verts.Count - 4;
                    if (k > 0) { Tri(walks, verts, b, b + 2, b + 1); Tri(walks, verts, b + 1, b + 2, b + 3); }
                }
            }
            mesh.vertices = verts.ToArray();
            mesh.uv = uvs.ToArray();
            // Sidewalks go to submesh 2 even when there are no stubs, which leaves submesh 1
            // empty.
            mesh.subMeshCount = walks.Count > 0 ? 3 : conn.Count > 0 ? 2 : 1;
            mesh.SetTriangles(ring.ToArray(), 0);
            if (conn.Count > 0) mesh.SetTriangles(conn.ToArray(), 1);
            if (walks.Count > 0) mesh.SetTriangles(walks.ToArray(), 2);
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            mf.sharedMesh = mesh;
            MeshCollider mc = GetComponent<MeshCollider>();
            // The collider gets the same mesh.
            if (mc != null) mc.sharedMesh = mesh;
        }

        // the rounded corner on one side of a connection (1 left, -1 right): its arc from the road edge to the ring's
        // outer edge, around a centre that lies the rounding radius beside the road edge and beyond the ring
        List<Vector3> CornerArc(ERRoundaboutConnection c, int side)
        {
            // Negative rounding radii are treated as 0.
            float r = Mathf.Max(0f, side > 0 ? c.leftRoundingRadius : c.rightRoundingRadius);
            float hw = Mathf.Min(c.roadWidth * 0.5f, OuterRadius * 0.99f);
            Vector3 p = Dir(c.angle + 90f) * side;
            // The centre is hw + r beside the road's centre line and OuterRadius + r from the
            // origin, so the arc touches both the road edge and the ring: hw 3, r 4, radius 16
            // give 7 sideways and sqrt(351) ≈ 18.7 along.
            Vector3 centre = p * (hw + r) + Dir(c.angle) * Mathf.Sqrt(Mathf.Max(0f, (OuterRadius + r) * (OuterRadius + r) - (hw + r) * (hw + r)));
            // a0 points from the centre to the road edge, a1 towards the origin, where the arc
            // meets the ring.
            float a0 = Angle(-p), a1 = Angle(-centre);
            // With no rounding the arc is the single point where the edge meets the ring.
            int segs = r > 0f ? Mathf.Max(1, c.roundingSegments) : 0;
            List<Vector3> pts = new List<Vector3>();
            // DeltaAngle takes the shorter way between the two angles.
            for (int j = 0; j <= segs; j++) pts.Add(centre + Dir(a0 + Mathf.DeltaAngle(a0, a1) * j / Mathf.Max(1, segs)) * r);
            return pts;
        }

        static float Angle(Vector3 v)
        {
            // Inverse of Dir, giving -180..180.
            return Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg;
        }

        // adds a triangle that faces up
        static void Tri(List<int> tris, List<Vector3> v, int a, int b, int c)
        {
            // When the cross product's Y is negative the last two indices are swapped, so argument
            // order does not change winding.
            if (Vector3.Cross(v[b] - v[a], v[c] - v[a]).y < 0f) { int t = b; b = c; c = t; }
            tris.AddRange(new int[] { a, b, c });
        }

        public void CalcBounds()
        {
            // Ring points must be rebuilt before ranges and fit flags are computed.
            ODQQDDOQDD();
            OCOQQCDODQ();
        }

        // the range of the selected connection on the ring
        public void CalcMeshBounds()
        {
            // Any out-of-range selection clears the range to -1.
            if (selectedConnection >= 0 && selectedConnection < connections.Count)
            {
                leftOuterInt = connections[selectedConnection].leftOuterInt;
                rightOuterInt = connections[selectedConnection].rightOuterInt;
            }
            else leftOuterInt = rightOuterInt = -1;
        }

        // applies the inspector values to the selected connection and rebuilds
        public void UpdateMeshes()
        {
            if (selectedConnection >= 0 && selectedConnection < connections.Count)
            {
                ERRoundaboutConnection c = connections[selectedConnection];
                c.roadWidth = roadWidth;
                c.connectionLength = connectionLength;
                c.leftRoundingRadius = leftRoundingRadius;
                // With the lock on, both corners use the left radius.
                c.rightRoundingRadius = lockLeftRightRoundingRadius ? leftRoundingRadius : rightRoundingRadius;
                c.roundingSegments = roundingSegments;
            }
            // Ranges, then mesh, then crossing elements; the last rebuilds the mesh once more.
            OCOQQCDODQ();
            OOQCDQQCOO();
            OCOCOQDOCO();
        }

        // keeps the sidewalk points on the surface height of the roundabout
        public void snapSidewalksToMesh()
        {
            foreach (ERRoundaboutConnection c in connections)
            {
                // Sidewalk points are flattened to local height 0.
                for (int i = 0; i < c.leftSidewalkSourceVecs.Count; i++) c.leftSidewalkSourceVecs[i] = new Vector3(c.leftSidewalkSourceVecs[i].x, 0, c.leftSidewalkSourceVecs[i].z);
                for (int i = 0; i < c.rightSidewalkSourceVecs.Count; i++) c.rightSidewalkSourceVecs[i] = new Vector3(c.rightSidewalkSourceVecs[i].x, 0, c.rightSidewalkSourceVecs[i].z);
            }
        }

        // the new connection does not fit: drop the preview data
        public void ResetData()
        {
            edgePoints.Clear();
            // -1 marks that there is no preview range.
            minStartInt = maxEndInt = -1;
        }

        // loads the selected connection's values into the inspector fields
        public void GetConnectionData()
        {
            if (selectedConnection < 0 || selectedConnection >= connections.Count) return;
            ERRoundaboutConnection c = connections[selectedConnection];
            roadWidth = c.roadWidth;
            connectionLength = c.connectionLength;
            leftRoundingRadius = c.leftRoundingRadius;
            rightRoundingRadius = c.rightRoundingRadius;
            roundingSegments = c.roundingSegments;
            roadMaterial = c.roadMaterial;
            if (mainLeftPoints.Count == 0) ODQQDDOQDD();
            // The preview moves onto the connection itself; OCOQQCDODQ skips it in the fit test.
            newSegmentInt = SegmentIndex(c.angle);
            OCOQQCDODQ();
            CalcMeshBounds();
        }

        // adds a connection at newSegmentInt
        public void AddCornerRoad()
        {
            // Rebuilds the ring and fit flags; the connection is added only when both preview
            // edges are clear.
            CalcBounds();
            if (!leftFlag || !rightFlag) return;
            ERRoundaboutConnection c = new ERRoundaboutConnection();
            c.angle = SegmentAngle(newSegmentInt % Mathf.Max(1, mainLeftPoints.Count));
            c.roadWidth = roadWidth;
            c.connectionLength = connectionLength;
            c.leftRoundingRadius = leftRoundingRadius;
            c.rightRoundingRadius = lockLeftRightRoundingRadius ? leftRoundingRadius : rightRoundingRadius;
            c.roundingSegments = roundingSegments;
            // Falls back to the default material when no road material is set.
            c.roadMaterial = roadMaterial != null ? roadMaterial : defaultConnectionMaterial;
            connections.Add(c);
            ERCrossingPrefabs pr = Prefab();
            if (pr != null)
            {
                // Prefab lists grow in step so the index pairing holds.
                pr.crossingElements.Add(new ERCrossingElement());
                pr.sidewalkControlElements.Add(new ERSidewalkCorner(baseScript));
            }
            roundAboutTypes = new string[connections.Count];
            for (int i = 0; i < connections.Count; i++) roundAboutTypes[i] = "Connection " + (i + 1);
            // The new connection becomes both the selected connection and the selected corner.
            selectedConnection = selectedCorner = connections.Count - 1;
            if (pr != null) pr.selectedConnection = selectedConnection;
            OCOQQCDODQ();
            OCOCOQDOCO();
            CalcMeshBounds();
            guiChanged = true;
        }

        // applies a sidewalk preset (1-based, 0 = none) to the selected corner
        public void SetSidewalk(ERModularBase scr, int preset)
        {
            ERCrossingPrefabs pr = Prefab();
            // Presets are 1-based; 0 or a number past the list is ignored.
            if (scr == null || pr == null || preset <= 0 || preset > scr.sidewalkPresets.Count) return;
            if (selectedCorner < 0 || selectedCorner >= pr.sidewalkControlElements.Count) return;
            ERSidewalkCorner corner = pr.sidewalkControlElements[selectedCorner];
            CopySidewalk(scr.sidewalkPresets[preset - 1].sidewalk, corner);
            corner.renderFlag = true;
        }

        // the sidewalk settings of a corner (not its place in the prefab)
        public static void CopySidewalk(ERSidewalkCorner src, ERSidewalkCorner dst)
        {
            if (src == null || dst == null) return;
            dst.sidewalkWidth1 = src.sidewalkWidth1;
            dst.curbHeight = src.curbHeight;
            dst.curbDepth = src.curbDepth;
            dst.beveledCurb = src.beveledCurb;
            dst.beveledHeight = src.beveledHeight;
            dst.beveledDepth = src.beveledDepth;
            dst.outerCurb = src.outerCurb;
            dst.sidewalkMaterial = src.sidewalkMaterial;
            // A new list, so later UV edits do not reach the preset.
            dst.sidewalkUVs = new List<float>(src.sidewalkUVs);
            dst.lockUVs = src.lockUVs;
        }

        // a road type changed: connections of that type take its width and material
        public void UpdateToRoadType(ERRoadTypes roadType)
        {
            if (roadType == null) return;
            bool changed = false;
            foreach (ERRoundaboutConnection c in connections)
            {
                // Only connections whose type matches the changed type's id are updated.
                if (c.roadType != roadType.id) continue;
                c.roadWidth = roadType.roadWidth;
                c.roadMaterial = roadType.roadMaterial;
                c.roadTypeTimestamp = roadType.timestamp;
                changed = true;
            }
            // The full rebuild runs only when at least one connection changed.
            if (changed)
            {
                ODQQDDOQDD();
                OCOQQCDODQ();
                OOQCDQQCOO();
                OCOCOQDOCO();
            }
        }
    }

    /// <summary>
    /// Helper that copies network sidewalk presets onto a roundabout's inner island.
    /// </summary>
    public static class ERRoundaboutsFunctions
    {
        // the inner island's sidewalk takes a sidewalk preset of the network (1-based)
        public static void SetInnerSidewalkVars(ERRoundabouts scr, int preset)
        {
            // Needs the network base script; presets are 1-based as in SetSidewalk.
            if (scr == null || scr.baseScript == null || preset <= 0 || preset > scr.baseScript.sidewalkPresets.Count) return;
            // Creates the inner sidewalk if missing before copying into it.
            if (scr.innerSidewalk == null) scr.innerSidewalk = new ERSidewalkCorner();
            ERRoundabouts.CopySidewalk(scr.baseScript.sidewalkPresets[preset - 1].sidewalk, scr.innerSidewalk);
            scr.innerSidewalk.renderFlag = true;
        }
    }
}
