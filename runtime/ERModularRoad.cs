/*
 * Builds a road mesh along a spline that runs through the marker objects in markersExt. UpdateRoad
 * samples each marker-to-marker segment with SegmentPoint and can snap the samples to the ground
 * through baseScript. It then sweeps the cross-section from GetShape along the samples, blending
 * each marker's shape, rotation, indents and surroundings by the sample's position in its segment.
 * It stores the spline, edge, indent and surrounding point lists, the distances and the per-marker
 * data, then writes vertices, uvs and triangles into a mesh owned by this component. The
 * marker-editing methods insert markers that copy a neighbour's settings and rebuild at once.
 * startSplinePoint, set while sampling, links each marker to its first spline sample; the
 * distance, segment-search and marker methods read it, so they need a rebuild to have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // A road object: its markers define a spline; the road mesh is built along it from the road shape.
    public class ERModularRoad : MonoBehaviour
    {
        /// <summary>
        /// Filled by FindBase with the first ERModularBase found in the scene when unset; ground
        /// snapping and the below-terrain check are skipped while it is null.
        /// </summary>
        public ERModularBase baseScript;
        public string roadName = "";
        public bool locked;
        public double roadType;
        public bool isCustomRoad;
        public bool isSideObject;
        public int layer;

        /// <summary>
        /// Markers in road order; null entries are removed at the start of every UpdateRoad, so
        /// indices can shift after a marker object is destroyed.
        /// </summary>
        public List<ERMarkerExt> markersExt = new List<ERMarkerExt>();
        public List<ERMarker> markers = new List<ERMarker>();
        public List<ERSORoadExt> soDataExt = new List<ERSORoadExt>();
        public List<ERSORoad> soData = new List<ERSORoad>();
        public int selectedSO;
        public string[] sideObjectNames = new string[0];
        public bool sosCleared;
        public int startOffsetActiveMarker = -1;

        // shape and mesh settings
        public float roadWidth = 5f;
        /// <summary>
        /// Only used when roadShape has fewer than two nodes: GetShape then builds subSegments + 1
        /// evenly spaced nodes, clamping subSegments to at least 1.
        /// </summary>
        public int subSegments = 1;
        /// <summary>
        /// Target spacing of spline samples; values of 0.1 or less fall back to 2. Example: a 7 m
        /// segment with spacing 2 gets ceil(3.5) = 4 samples, at t = 0, 0.25, 0.5 and 0.75.
        /// </summary>
        public float faceDistance = 2f;
        public float angleTreshold = 5f;
        /// <summary>
        /// Scales the v coordinate (distance along the road divided by width), the planar uvs and
        /// each marker's startUVY.
        /// </summary>
        public float uvTiling = 1f;
        public int uv4Type;
        public float detailDistance = 10f;
        public bool planarUVs;
        public bool flipNormals;
        /// <summary>
        /// Only has an effect with more than two markers; the last marker is then joined back to
        /// the first by an extra segment.
        /// </summary>
        public bool closedTrack;
        public bool castShadow;
        public Material roadMaterial;
        public Material[] roadMaterials = new Material[0];
        /// <summary>
        /// Cross-section nodes in road space; a marker's own roadShape replaces it only when it has
        /// the same node count.
        /// </summary>
        public List<Vector2> roadShape = new List<Vector2>();
        /// <summary>
        /// Per-node u coordinates, read by UVAt.
        /// </summary>
        public List<float> roadShapeUVs = new List<float>();
        public List<float> roadShapeUVs2 = new List<float>();
        public List<int> roadShapeMaterialInts = new List<int>();
        public List<bool> hardEdge = new List<bool>();
        public List<bool> doConnectionTri = new List<bool>();
        public int roadShapeMatchCount;

        // terrain
        public bool terrainDeformation = true;
        public bool followTerrainContours;
        public float terrainContoursOffset = 5f;
        public bool snapToTerrain;
        public float indent = 2f;
        public float surrounding = 2f;
        public bool doSurroundingSurfaces;
        public bool splatMapActive;
        public int splatIndex;
        public int expandLevel = 1;
        public int smoothLevel = 1;
        public float splatOpacity = 1f;
        public GameObject surfaceMesh;

        // randomness of side objects
        public bool randomnessFlag;
        public bool randomnessMarkerFlag;
        public float randomYPosition;
        public float randomMinYPosition;
        public float randomMaxYPosition;
        public float minRandomYPositionDistance;
        public float maxRandomYPositionDistance;
        public float randomMinRotation;
        public float randomMaxRotation;
        public float minRandomRotationDistance;
        public float maxRandomRotationDistance;
        public float vegetationStudioGrassPerimeter;
        public float vegetationStudioPlantPerimeter;
        public float vegetationStudioTreePerimeter;
        public float vegetationStudioObjectPerimeter;
        public float vegetationStudioLargeObjectPerimeter;

        // connections
        public ERCrossingPrefabs startPrefabScript;
        public ERCrossingPrefabs endPrefabScript;
        public int startConnectionSegment = -1;
        public int endConnectionSegment = -1;
        public int nodeWithinRange = -1;

        // fly over
        public float splinePos = 0.001f;
        public Vector3 splinePosV3;
        public float camHeight = 2f;
        public float fadeInDistance;
        public float fadeOutDistance;
        /// <summary>
        /// Stays null until OOQCDDQCOD fills it.
        /// </summary>
        public List<Vector3> flyOverPoints;
        /// <summary>
        /// Filled by ODQCOQODQO during every UpdateRoad, one entry per marker.
        /// </summary>
        public List<float> markerDistances = new List<float>();

        public bool roadUpdate;
        public bool initPositionDone;
        public bool QDDDQODQQDQDQQD;

        // built data
        public List<Vector3> splinePoints = new List<Vector3>();
        public List<Vector3> soSplinePoints = new List<Vector3>();
        public List<Vector3> soSplinePointsLeft = new List<Vector3>();
        public List<Vector3> soSplinePointsRight = new List<Vector3>();
        public List<Vector3> leftIndentVecsSV = new List<Vector3>();
        public List<Vector3> rightIndentVecsSV = new List<Vector3>();
        public List<Vector3> leftSurroundingVecs = new List<Vector3>();
        public List<Vector3> rightSurroundingVecs = new List<Vector3>();
        /// <summary>
        /// Cleared on every rebuild and only refilled when UpdateRoad is called with updateTerrain
        /// set.
        /// </summary>
        public List<Vector3> vecsBelowTerrain = new List<Vector3>();
        public float totalDistance;
        public string totalDistanceString = "0.00";
        public int vertsStats;
        public int trisStats;
        /// <summary>
        /// The mesh this component created. ApplyMesh compares the filter's mesh against it by
        /// reference to tell its own mesh from one it shares with another road.
        /// </summary>
        [NonSerialized] Mesh ownMesh;

        /// <summary>
        /// Width is the shape's x extent, max x minus min x. Example: nodes at x = 2.5, 0 and -2.5
        /// give 5.
        /// </summary>
        public float GetRoadWidth()
        {
            List<Vector2> shape = GetShape();
            float min = float.MaxValue, max = float.MinValue;
            foreach (Vector2 v in shape)
            {
                min = Mathf.Min(min, v.x);
                max = Mathf.Max(max, v.x);
            }
            return shape.Count >= 2 ? max - min : roadWidth;
        }

        // the road's cross section (x across, first node on the right side; y height)
        List<Vector2> GetShape()
        {
            // Returns the list itself, not a copy, so callers that keep it share it with the road.
            if (roadShape != null && roadShape.Count >= 2) return roadShape;
            List<Vector2> s = new List<Vector2>();
            int n = Mathf.Max(1, subSegments);
            // Example: roadWidth 5 and subSegments 2 give x = 2.5, 0, -2.5 at height 0, running
            // from the right edge to the left.
            for (int i = 0; i <= n; i++) s.Add(new Vector2(roadWidth * 0.5f - roadWidth * i / n, 0f));
            return s;
        }

        internal void FindBase()
        {
            if (baseScript == null) baseScript = UnityEngine.Object.FindObjectOfType(typeof(ERModularBase)) as ERModularBase;
        }

        // rebuild the road: spline through the markers, mesh, collider and the side data lists
        public void UpdateRoad()
        {
            UpdateRoad(false, false);
        }

        public void UpdateRoad(bool updateTerrain, bool updateConnections)
        {
            FindBase();
            // Unity's null check also matches destroyed markers, so deleted marker objects drop
            // out before indexing.
            markersExt.RemoveAll(m => m == null);
            List<Vector2> shape = GetShape();
            int nodes = shape.Count;

            // spline samples with the marker segment they belong to and the position within it
            List<Vector3> pts = new List<Vector3>();
            List<int> seg = new List<int>();
            List<float> segT = new List<float>();
            int mc = markersExt.Count;
            // An open road with mc markers has mc - 1 segments, and a closed one has mc, the last
            // from marker mc - 1 to marker 0. One marker gives 0 segments and none gives -1; in
            // both cases the sampling loop does not run.
            int segCount = closedTrack && mc > 2 ? mc : mc - 1;
            float step = faceDistance > 0.1f ? faceDistance : 2f;
            for (int i = 0; i < segCount; i++)
            {
                Vector3 p0 = markersExt[i].position;
                Vector3 p1 = markersExt[(i + 1) % mc].position;
                // At least one sample per segment, even when both markers sit at the same spot.
                int steps = Mathf.Max(1, Mathf.CeilToInt(Vector3.Distance(p0, p1) / step));
                // Records the index of the marker's first sample, which later segment searches and
                // distance sums rely on.
                markersExt[i].startSplinePoint = pts.Count;
                for (int k = 0; k < steps; k++)
                {
                    float t = (float)k / steps;
                    pts.Add(SegmentPoint(i, t));
                    seg.Add(i);
                    segT.Add(t);
                }
            }
            // The end point is appended separately because every segment's samples stop before t =
            // 1.
            if (mc > 0)
            {
                int last = closedTrack && mc > 2 ? 0 : mc - 1;
                // On a closed track marker 0 keeps startSplinePoint 0, and the closing sample
                // repeats its position.
                if (!(closedTrack && mc > 2)) markersExt[last].startSplinePoint = pts.Count;
                pts.Add(markersExt[last].position);
                // The final sample belongs to the last segment at t = 1, so blending ends exactly
                // at the end marker's values. A single marker gets segment 0 at t = 0.
                seg.Add(Mathf.Max(0, segCount - 1));
                segT.Add(segCount > 0 ? 1f : 0f);
            }

            // Snapping runs after sampling and before the lists are stored, so the mesh and all
            // edge data follow the snapped points.
            for (int k = 0; snapToTerrain && baseScript != null && k < pts.Count; k++)
            {
                Vector3 p = pts[k];
                baseScript.FloatMarkerToGround(ref p);
                pts[k] = p;
            }
            // splinePoints and soSplinePoints start as separate lists with the same samples; the
            // edge, indent and surrounding lists are refilled in the sweep below.
            splinePoints = new List<Vector3>(pts);
            soSplinePoints = new List<Vector3>(pts);
            soSplinePointsLeft = new List<Vector3>();
            soSplinePointsRight = new List<Vector3>();
            leftIndentVecsSV = new List<Vector3>();
            rightIndentVecsSV = new List<Vector3>();
            leftSurroundingVecs = new List<Vector3>();
            rightSurroundingVecs = new List<Vector3>();
            vecsBelowTerrain = new List<Vector3>();

            List<Vector3> verts = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int> tris = new List<int>();
            float dist = 0f;
            // Tells whether node x grows from first to last. This picks which end node is the
            // right edge and which triangle winding is used.
            bool ascending = shape[0].x < shape[nodes - 1].x;
            float width = GetRoadWidth();
            // Guards the uv divisions below against a zero or negative width.
            if (width <= 0f) width = 1f;
            // Fewer than two samples produce no vertices, so the mesh and the edge lists end up
            // empty.
            for (int k = 0; k < pts.Count && pts.Count >= 2; k++)
            {
                if (k > 0) dist += Vector3.Distance(pts[k - 1], pts[k]);
                Vector3 right = RightAt(pts, k);
                int a = seg[k];
                // For the final sample of an open road, a is the last segment and b the end
                // marker; on a closed track the modulo wraps b to marker 0.
                int b = (a + 1) % mc;
                float t = segT[k];
                // The marker rotation, blended in degrees, tilts the cross-section around the
                // spline. Example: at 10° a node at x = 2.5 lies about 2.46 out and 0.43 up.
                float rot = Mathf.Lerp(markersExt[a].rotation, markersExt[b].rotation, t) * Mathf.Deg2Rad;
                // Blending the two markers' shapes node by node needs equal node counts; otherwise
                // the road shape is used.
                List<Vector2> sa = markersExt[a].roadShape != null && markersExt[a].roadShape.Count == nodes ? markersExt[a].roadShape : shape;
                List<Vector2> sb = markersExt[b].roadShape != null && markersExt[b].roadShape.Count == nodes ? markersExt[b].roadShape : shape;
                for (int j = 0; j < nodes; j++)
                {
                    Vector2 s = Vector2.Lerp(sa[j], sb[j], t);
                    Vector3 w = pts[k] + right * (s.x * Mathf.Cos(rot)) + Vector3.up * (s.y + s.x * Mathf.Sin(rot));
                    // Vertices are stored local to this transform, while the world point w feeds
                    // the edge lists and the planar uvs.
                    verts.Add(transform.InverseTransformPoint(w));
                    float u = UVAt(j, nodes);
                    // Planar uvs map world x and z, so the texture ignores road direction;
                    // otherwise u comes from the shape and v from the distance along the road.
                    if (planarUVs) uvs.Add(new Vector2(w.x / width * uvTiling, w.z / width * uvTiling));
                    else uvs.Add(new Vector2(u, dist / width * uvTiling));
                    // The edge lists gain exactly one point per sample, so the last entries read
                    // just below belong to this sample.
                    if (j == (ascending ? nodes - 1 : 0)) soSplinePointsRight.Add(w);
                    if (j == (ascending ? 0 : nodes - 1)) soSplinePointsLeft.Add(w);
                }
                // Indents and surroundings are blended like the rotation and then laid out
                // horizontally from each edge along the right vector; surroundings start where the
                // indent ends.
                float li = Mathf.Lerp(markersExt[a].leftIndent, markersExt[b].leftIndent, t);
                float ri = Mathf.Lerp(markersExt[a].rightIndent, markersExt[b].rightIndent, t);
                float ls = Mathf.Lerp(markersExt[a].leftSurrounding, markersExt[b].leftSurrounding, t);
                float rs = Mathf.Lerp(markersExt[a].rightSurrounding, markersExt[b].rightSurrounding, t);
                Vector3 lEdge = soSplinePointsLeft[soSplinePointsLeft.Count - 1];
                Vector3 rEdge = soSplinePointsRight[soSplinePointsRight.Count - 1];
                leftIndentVecsSV.Add(lEdge - right * li);
                rightIndentVecsSV.Add(rEdge + right * ri);
                leftSurroundingVecs.Add(lEdge - right * (li + ls));
                rightSurroundingVecs.Add(rEdge + right * (ri + rs));
                // Each sample after the first is joined to the previous row of nodes vertices:
                // every adjacent node pair forms a quad of two triangles.
                if (k > 0)
                {
                    int r0 = (k - 1) * nodes;
                    int r1 = k * nodes;
                    for (int j = 0; j < nodes - 1; j++)
                    {
                        int va = r0 + j, vb = r0 + j + 1, vc = r1 + j, vd = r1 + j + 1;
                        // The winding depends on both the node order and flipNormals, so the face
                        // side stays the same for either shape order, and flipNormals inverts it.
                        if (flipNormals != ascending)
                        {
                            tris.Add(va); tris.Add(vc); tris.Add(vb);
                            tris.Add(vb); tris.Add(vc); tris.Add(vd);
                        }
                        else
                        {
                            tris.Add(va); tris.Add(vb); tris.Add(vc);
                            tris.Add(vb); tris.Add(vd); tris.Add(vc);
                        }
                    }
                }
            }
            totalDistance = dist;
            totalDistanceString = dist.ToString("0.00") + " m";
            // Must run after splinePoints and the markers' startSplinePoint have been set in this
            // pass.
            ODQCOQODQO();
            UpdateMarkers(shape);
            ApplyMesh(verts, uvs, tris);
            // The updateConnections argument does not change the rebuild steps here.
            if (updateTerrain) UpdateBelowTerrain();
        }

        // texture u of shape node j: from roadShapeUVs, spread across the shape when it has fewer entries
        float UVAt(int j, int nodes)
        {
            // nodes is at least 2, because GetShape never returns fewer, so the division is safe.
            // Example: 3 nodes with the UV list [0, 1] give node 1 a u of 0.5.
            float f = (float)j / (nodes - 1);
            if (roadShapeUVs == null || roadShapeUVs.Count < 2) return f;
            if (roadShapeUVs.Count == nodes) return roadShapeUVs[j];
            return Mathf.Lerp(roadShapeUVs[0], roadShapeUVs[roadShapeUVs.Count - 1], f);
        }

        // point on the spline segment from marker i to i + 1 at t (0..1)
        Vector3 SegmentPoint(int i, float t)
        {
            int mc = markersExt.Count;
            bool loop = closedTrack && mc > 2;
            ERMarkerExt m0 = markersExt[i];
            ERMarkerExt m1 = markersExt[(i + 1) % mc];
            Vector3 p0 = m0.position;
            Vector3 p1 = m1.position;
            // A StraightXZY marker on either end turns the whole segment into a straight line.
            if (m0.controlType == (int)ERMarkerExt.ControlType.StraightXZY || m1.controlType == (int)ERMarkerExt.ControlType.StraightXZY) return Vector3.Lerp(p0, p1, t);
            // At the open ends a mirrored phantom point stands in for the missing neighbour, so
            // the end tangent follows the segment itself.
            Vector3 pPrev = i > 0 ? markersExt[i - 1].position : (loop ? markersExt[mc - 1].position : p0 - (p1 - p0));
            Vector3 pNext = i + 2 < mc ? markersExt[i + 2].position : (loop ? markersExt[(i + 2) % mc].position : p1 + (p1 - p0));
            // Each tangent spans the neighbours on both sides, scaled by the marker's
            // splineStrength; a strength of 0.5 gives the usual centripetal-free Catmull-Rom
            // curve.
            Vector3 m0t = (p1 - pPrev) * m0.splineStrength;
            Vector3 m1t = (pNext - p0) * m1.splineStrength;
            float t2 = t * t, t3 = t2 * t;
            // Cubic Hermite basis: t = 0 yields p0 and t = 1 yields p1, so the curve passes
            // through every marker.
            Vector3 p = p0 * (2f * t3 - 3f * t2 + 1f) + m0t * (t3 - 2f * t2 + t) + p1 * (-2f * t3 + 3f * t2) + m1t * (t3 - t2);
            // StraightXZ keeps the curved height profile but makes the segment straight in plan
            // view.
            if (m0.controlType == (int)ERMarkerExt.ControlType.StraightXZ || m1.controlType == (int)ERMarkerExt.ControlType.StraightXZ)
            {
                Vector3 l = Vector3.Lerp(p0, p1, t);
                p = new Vector3(l.x, p.y, l.z);
            }
            return p;
        }

        // horizontal direction to the right of the spline at sample k
        static Vector3 RightAt(List<Vector3> pts, int k)
        {
            // Central difference between the neighbouring samples, one-sided at the ends; y is
            // zeroed so the result is horizontal.
            Vector3 d = pts[Mathf.Min(k + 1, pts.Count - 1)] - pts[Mathf.Max(k - 1, 0)];
            d.y = 0f;
            // A vertical or zero step falls back to forward, which makes the right vector +x.
            if (d.sqrMagnitude < 1e-8f) d = Vector3.forward;
            return Vector3.Cross(Vector3.up, d.normalized).normalized;
        }

        // per marker: direction, distances, angle / grade strings and the global shape node positions
        void UpdateMarkers(List<Vector2> shape)
        {
            float start = 0f;
            for (int i = 0; i < markersExt.Count; i++)
            {
                ERMarkerExt m = markersExt[i];
                // Clamped in case startSplinePoint is out of range for the current samples.
                int sp = Mathf.Clamp(m.startSplinePoint, 0, Mathf.Max(0, splinePoints.Count - 1));
                Vector3 right = splinePoints.Count >= 2 ? RightAt(splinePoints, sp) : Vector3.right;
                Vector3 dir = Vector3.Cross(right, Vector3.up);
                m.direction = splinePoints.Count >= 2 ? -dir.normalized : Vector3.forward;
                m.perpDir = right;
                // The right vector rotated about the marker direction by the marker's own
                // rotation.
                m.perpDirRotated = Quaternion.AngleAxis(m.rotation, m.direction) * right;
                m.startDistance = start;
                // Uses the same distance over width times uvTiling formula as the non-planar v
                // coordinate, with a 0.001 floor on the width.
                m.startUVY = start / Mathf.Max(0.001f, GetRoadWidth()) * uvTiling;
                float segLen = 0f;
                // The last marker of an open road has no outgoing segment: its length is 0 and its
                // grade and angle strings are left unchanged.
                if (i + 1 < markersExt.Count || (closedTrack && markersExt.Count > 2))
                {
                    // On a closed track the last marker's segment runs to the final, closing
                    // sample.
                    int end = i + 1 < markersExt.Count ? markersExt[i + 1].startSplinePoint : splinePoints.Count - 1;
                    for (int k = sp; k < end && k + 1 < splinePoints.Count; k++) segLen += Vector3.Distance(splinePoints[k], splinePoints[k + 1]);
                    Vector3 a = m.position, b = markersExt[(i + 1) % markersExt.Count].position;
                    float h = new Vector2(b.x - a.x, b.z - a.z).magnitude;
                    // Rise over horizontal run in percent. Example: a 2 m rise over 40 m gives
                    // 5.0%, and the angle is about 2.9°.
                    float grade = h > 0.001f ? (b.y - a.y) / h * 100f : 0f;
                    m.gradeString = grade.ToString("0.0") + "%";
                    m.angleString = (Mathf.Atan2(b.y - a.y, Mathf.Max(h, 0.001f)) * Mathf.Rad2Deg).ToString("0.0");
                }
                m.totalDistance = segLen;
                m.totalDistanceString = segLen.ToString("0.00");
                start += segLen;
                List<Vector2> s = m.roadShape != null && m.roadShape.Count == shape.Count ? m.roadShape : shape;
                m.roadShapeVecsGlobal = new List<Vector3>();
                // Shape nodes placed at the unsnapped marker position along the untilted right
                // vector.
                foreach (Vector2 n in s) m.roadShapeVecsGlobal.Add(m.position + right * n.x + Vector3.up * n.y);
            }
        }

        void ApplyMesh(List<Vector3> verts, List<Vector2> uvs, List<int> tris)
        {
            MeshFilter mf = GetComponent<MeshFilter>();
            if (mf == null) mf = gameObject.AddComponent<MeshFilter>();
            // a copied road (duplicate, split) gets its own mesh instead of changing the original's
            Mesh mesh = mf.sharedMesh;
            if (mesh == null || mesh != ownMesh)
            {
                mesh = new Mesh();
                mf.sharedMesh = mesh;
                ownMesh = mesh;
            }
            mesh.name = gameObject.name;
            // Clearing first drops the old triangles, so assigning fewer vertices does not leave
            // indices pointing past the new vertex array.
            mesh.Clear();
            mesh.vertices = verts.ToArray();
            mesh.uv = uvs.ToArray();
            mesh.triangles = tris.ToArray();
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            vertsStats = verts.Count;
            trisStats = tris.Count / 3;
            MeshRenderer mr = GetComponent<MeshRenderer>();
            if (mr != null)
            {
                // The material array wins when its first entry is set; otherwise the single
                // material is used, and with neither the renderer is left as it is.
                if (roadMaterials != null && roadMaterials.Length > 0 && roadMaterials[0] != null) mr.sharedMaterials = roadMaterials;
                else if (roadMaterial != null) mr.sharedMaterial = roadMaterial;
            }
            MeshCollider mc = GetComponent<MeshCollider>();
            if (mc != null)
            {
                // Clearing the collider's mesh before assigning the same mesh again makes the
                // collider pick up the changed geometry.
                mc.sharedMesh = null;
                mc.sharedMesh = mesh;
            }
        }

        // spline points below the ground under them
        void UpdateBelowTerrain()
        {
            if (baseScript == null) return;
            foreach (Vector3 p in splinePoints)
            {
                Vector3 g = p;
                baseScript.FloatMarkerToGround(ref g);
                // Each point is compared against a ground-floated copy of itself; only points
                // lower than that copy are kept.
                if (p.y < g.y) vecsBelowTerrain.Add(p);
            }
        }

        // a new marker at pos taking over the settings of marker "from"
        ERMarkerExt NewMarker(Vector3 pos, int from)
        {
            ERMarkerExt m = ERMarkerExt.CreateInstance(pos, this, 0);
            // An out-of-range or null source leaves the new marker as created, which is what
            // happens on an empty road.
            if (from >= 0 && from < markersExt.Count && markersExt[from] != null)
            {
                ERMarkerExt f = markersExt[from];
                m.leftIndent = f.leftIndent;
                m.rightIndent = f.rightIndent;
                m.leftSurrounding = f.leftSurrounding;
                m.rightSurrounding = f.rightSurrounding;
                m.leftIndentAlignment = f.leftIndentAlignment;
                m.rightIndentAlignment = f.rightIndentAlignment;
                m.followTerrainContours = f.followTerrainContours;
                m.splineStrength = f.splineStrength;
                // A copied list, so the two markers do not share one shape.
                m.roadShape = new List<Vector2>(f.roadShape);
                // Copies the active flags only for side-object entries both markers have.
                for (int i = 0; i < m.soData.Count && i < f.soData.Count; i++)
                {
                    if (f.soData[i] != null) m.soData[i].active = f.soData[i].active;
                }
            }
            return m;
        }

        // add a marker after marker index (at the end when index is the last one); returns its index
        public int OQCCQQOQCD(Vector3 pos, int index)
        {
            // The settings source is clamped to an existing marker.
            int from = Mathf.Clamp(index, 0, markersExt.Count - 1);
            ERMarkerExt m = NewMarker(pos, from);
            int newIndex;
            // A negative index, the last index or anything beyond appends the marker. Example:
            // with 4 markers, index 1 inserts at 2.
            if (index < 0 || index >= markersExt.Count - 1)
            {
                markersExt.Add(m);
                newIndex = markersExt.Count - 1;
            }
            else
            {
                markersExt.Insert(index + 1, m);
                newIndex = index + 1;
            }
            UpdateRoad(false, false);
            return newIndex;
        }

        public int HandleAddMarkerAtStart(Vector3 pos, int index)
        {
            // The new first marker takes the settings of the previous first marker.
            markersExt.Insert(0, NewMarker(pos, 0));
            UpdateRoad(false, false);
            return 0;
        }

        // index of the marker that ends the spline segment closest to pos (0 if none)
        int ClosestSegmentEnd(Vector3 pos, int skipMarker)
        {
            int best = 0;
            float bestDist = float.MaxValue;
            for (int i = 0; i + 1 < markersExt.Count; i++)
            {
                // Skips both segments that touch skipMarker.
                if (skipMarker >= 0 && (i == skipMarker || i + 1 == skipMarker)) continue;
                int s = markersExt[i].startSplinePoint;
                // The range includes the next marker's first sample, and strict < keeps the
                // earlier segment on ties.
                int e = Mathf.Min(markersExt[i + 1].startSplinePoint, splinePoints.Count - 1);
                for (int k = s; k <= e && k < splinePoints.Count; k++)
                {
                    float d = Vector3.Distance(splinePoints[k], pos);
                    if (d < bestDist)
                    {
                        bestDist = d;
                        // Stores the segment's end marker, which is the index at which a new
                        // marker lands between i and i + 1.
                        best = i + 1;
                    }
                }
            }
            return best;
        }

        // insert a marker at pos into the closest segment; returns its index
        public int ODCOOOQQCD(Vector3 pos)
        {
            // With fewer than two markers there is no segment, so the marker is appended.
            if (markersExt.Count < 2) return OQCCQQOQCD(pos, markersExt.Count - 1);
            int index = ClosestSegmentEnd(pos, -1);
            // Ensures the insert lands after the first marker.
            if (index <= 0) index = 1;
            // The inserted marker copies the marker that starts the chosen segment.
            markersExt.Insert(index, NewMarker(pos, index - 1));
            UpdateRoad(false, false);
            return index;
        }

        // the insert position for pos without inserting; on the same road the selected marker's segments are skipped
        public void OCCDODCCQD(Vector3 pos, ref int insertIndex, int selectedMarker, bool duplicateRoad)
        {
            if (splinePoints.Count < 2 || markersExt.Count < 2)
            {
                insertIndex = 0;
                return;
            }
            // Only returns the index; markers and mesh are not changed.
            insertIndex = ClosestSegmentEnd(pos, duplicateRoad ? selectedMarker : -1);
        }

        // refresh marker data after markers were moved: shapes keep the road's node count
        public void ODOQOQODDQ(bool rebuild, int marker)
        {
            List<Vector2> shape = GetShape();
            foreach (ERMarkerExt m in markersExt)
            {
                // Markers whose node count differs get a fresh copy of the road shape, losing
                // their own shape.
                if (m != null && (m.roadShape == null || m.roadShape.Count != shape.Count)) m.roadShape = new List<Vector2>(shape);
            }
            if (rebuild) UpdateRoad(false, false);
        }

        // camera path for the fly over: the spline points, smoothed
        public void OOQCDDQCOD(bool smooth)
        {
            flyOverPoints = new List<Vector3>();
            for (int i = 0; i < splinePoints.Count; i++)
            {
                // Inner points use 1-2-1 weights; ends stay fixed. Example: heights 0, 4, 0 give a
                // middle point at 2.
                if (!smooth || i == 0 || i == splinePoints.Count - 1) flyOverPoints.Add(splinePoints[i]);
                else flyOverPoints.Add((splinePoints[i - 1] + splinePoints[i] * 2f + splinePoints[i + 1]) * 0.25f);
            }
        }

        // distance along the road at each marker
        public void ODQCOQODQO()
        {
            markerDistances = new List<float>();
            float d = 0f;
            int k = 0;
            foreach (ERMarkerExt m in markersExt)
            {
                // k carries on across markers, so each marker's distance sums the sample steps up
                // to its startSplinePoint; markers are expected in increasing startSplinePoint
                // order.
                for (; k < m.startSplinePoint && k + 1 < splinePoints.Count; k++) d += Vector3.Distance(splinePoints[k], splinePoints[k + 1]);
                markerDistances.Add(d);
            }
        }

        // true when one road end connects to prefab at a connection that carries sidewalks
        public bool HasSidewalkConnection(ERCrossingPrefabs prefab)
        {
            if (prefab == null || prefab.crossingElements == null) return false;
            // Each end is considered only when that end connects to this prefab; both ends can
            // connect to the same one.
            int[] segs = { startPrefabScript == prefab ? startConnectionSegment : -1, endPrefabScript == prefab ? endConnectionSegment : -1 };
            foreach (int s in segs)
            {
                if (s < 0 || s >= prefab.crossingElements.Count) continue;
                ERCrossingElement el = prefab.crossingElements[s];
                if (el.includeLeftSidewalk || el.includeRightSidewalk) return true;
            }
            return false;
        }

        // take the road shape of a crossing prefab connection
        public void ODODODCDDQ(ERCrossingPrefabs prefab, int element, bool shape, bool materials)
        {
            if (prefab == null || prefab.crossingElements == null || element < 0 || element >= prefab.crossingElements.Count) return;
            ERCrossingElement el = prefab.crossingElements[element];
            // Copied even when the shape itself is not taken.
            roadShapeMatchCount = el.roadShapeMatchCount;
            if (shape && el.roadShapeVecs != null && el.roadShapeVecs.Count >= 2)
            {
                roadShape = new List<Vector2>(el.roadShapeVecs);
                hardEdge = new List<bool>(el.hardEdge);
                roadShapeUVs = new List<float>(el.roadShapeUVY);
                roadShapeUVs2 = new List<float>(el.roadShapeUVY2);
                // Width is recomputed as the x extent of the new shape.
                roadWidth = GetRoadWidth();
                // Every marker gets its own copy, so node counts match and per-marker blending
                // keeps working.
                foreach (ERMarkerExt m in markersExt) if (m != null) m.roadShape = new List<Vector2>(roadShape);
            }
            if (materials)
            {
                if (el.roadMaterial != null) roadMaterial = el.roadMaterial;
                // Clone copies the array, so later changes to the road's array leave the prefab's
                // array alone; the materials themselves are shared.
                if (el.roadMaterials != null) roadMaterials = (Material[])el.roadMaterials.Clone();
            }
        }
    }
}
