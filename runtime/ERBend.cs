/*
 * Builds a curved road piece: four edge point lists and a strip mesh along an arc. The arc starts
 * at the origin heading +z and bends right by bendAngle degrees around a centre roundAboutRadius
 * away. The rebuild method refills all four lists on each call and reuses the object's MeshFilter,
 * MeshRenderer and mesh, adding them when they are missing.
 */
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // a bend: a curved road piece of bendAngle degrees around a centre at roundAboutRadius to the right
    public class ERBend : MonoBehaviour
    {
        public float roadWidth = 6f;
        public float roundaboutWidth = 8f;
        public float roundAboutRadius = 10f;
        public int newSegmentInt;
        public float leftRoundingRadius = 4f;
        public float rightRoundingRadius = 4f;
        public int roundingSegments = 4;
        public float roundAboutResolution = 2f;
        public int selectedConnection;
        public bool lockLeftRightRoundingRadius = true;
        public float innerSegmentDistance = 1f;
        public float connectionLength = 5f;
        public Material roadMaterial;
        public float bendAngle = 90f;
        public string[] QDOOOQOOQQQQD = new string[] { "None" };

        /// <summary>
        /// Edge points, one per ring of the arc. The left points lie on the outer side of the bend;
        /// the inner lists sit innerSegmentDistance in from each edge.
        /// </summary>
        public List<Vector3> leftOuterSegments = new List<Vector3>();
        public List<Vector3> leftInnerSegments = new List<Vector3>();
        public List<Vector3> rightOuterSegments = new List<Vector3>();
        public List<Vector3> rightInnerSegments = new List<Vector3>();

        // Rebuild: edge points along the arc and the road mesh
        public void OCCCCDOQDC()
        {
            leftOuterSegments.Clear(); leftInnerSegments.Clear();
            rightOuterSegments.Clear(); rightInnerSegments.Clear();
            // The radius stays at least half the width plus 0.1, so the inner edge never reaches
            // the centre; the angle is clamped to 0..180.
            float radius = Mathf.Max(roundAboutRadius, roadWidth * 0.5f + 0.1f);
            float angle = Mathf.Clamp(bendAngle, 0f, 180f);
            float arc = radius * angle * Mathf.Deg2Rad;
            // One segment per resolution metres of centre-line arc. Radius 10 and 90 degrees give
            // 15.71 m; with resolution 2 that is 8 segments, 9 rings, 18 vertices and 16
            // triangles.
            int segs = Mathf.Max(1, Mathf.CeilToInt(arc / Mathf.Max(0.1f, roundAboutResolution)));
            // centre of the bend at (radius, 0, 0): the road starts at the origin heading +z and turns right
            Vector3 centre = new Vector3(radius, 0, 0);
            float half = roadWidth * 0.5f;
            float inner = Mathf.Min(innerSegmentDistance, half);
            List<Vector3> verts = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int> tris = new List<int>();
            float v = 0;
            for (int i = 0; i <= segs; i++)
            {
                float a = angle * i / segs * Mathf.Deg2Rad;
                // direction from the centre to the road centre line
                Vector3 d = new Vector3(-Mathf.Cos(a), 0, Mathf.Sin(a));
                // At a = 0, d is (-1, 0, 0). With radius 10 and width 6 the left point is (-3, 0,
                // 0) and the right point is (3, 0, 0), centred on the origin.
                Vector3 left = centre + d * (radius + half);
                Vector3 right = centre + d * (radius - half);
                leftOuterSegments.Add(left);
                leftInnerSegments.Add(centre + d * (radius + half - inner));
                rightOuterSegments.Add(right);
                rightInnerSegments.Add(centre + d * (radius - half + inner));
                verts.Add(left);
                verts.Add(right);
                // v grows by each segment's arc length divided by the road width, so the texture
                // repeats once per roadWidth metres along the centre line.
                if (i > 0) v += radius * (angle / segs) * Mathf.Deg2Rad / Mathf.Max(0.01f, roadWidth);
                uvs.Add(new Vector2(0, v));
                uvs.Add(new Vector2(1, v));
                if (i > 0)
                {
                    int b = (i - 1) * 2;
                    // Each new ring joins the previous pair b, b+1 to b+2, b+3 with two triangles.
                    tris.AddRange(new int[] { b, b + 2, b + 1, b + 1, b + 2, b + 3 });
                }
            }
            MeshFilter mf = GetComponent<MeshFilter>();
            if (mf == null) mf = gameObject.AddComponent<MeshFilter>();
            Mesh mesh = mf.sharedMesh;
            // An existing shared mesh is cleared and refilled; a new mesh is named after the
            // object.
            if (mesh == null) { mesh = new Mesh(); mesh.name = gameObject.name; }
            mesh.Clear();
            mesh.vertices = verts.ToArray();
            mesh.uv = uvs.ToArray();
            mesh.triangles = tris.ToArray();
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            mf.sharedMesh = mesh;
            MeshRenderer mr = GetComponent<MeshRenderer>();
            if (mr == null) mr = gameObject.AddComponent<MeshRenderer>();
            if (roadMaterial != null) mr.sharedMaterial = roadMaterial;
            MeshCollider mc = GetComponent<MeshCollider>();
            // A MeshCollider is updated only if one is already there.
            if (mc != null) mc.sharedMesh = mesh;
        }
    }
}
