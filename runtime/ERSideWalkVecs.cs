using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // Sidewalk mesh along a row of road shape points.
    public static class ERSideWalkVecs
    {
        // Sidewalk preview object edited in the shape editor.
        public static GameObject sidewalk;

        // Builds the sidewalk mesh of go along vecs (side -1 left, 1 right), moved sideways by offset.
        public static void OQQCOCCCOQ(ERModularBase scr, ERSideWalk sw, GameObject go, List<Vector3> vecs, int side, float offset)
        {
            OOQQDOOCCD(sw, go, vecs, side, offset, false);
        }

        // The sidewalk's cross-section (x outward, y up) is laid along vecs (the road edge, in go's local space),
        // outward on the given side; with no vecs a straight 15 m piece along z is built.
        public static void OOQQDOOCCD(ERSideWalk sw, GameObject go, List<Vector3> vecs, int side, float offset, bool flag)
        {
            if (sw == null || go == null) return;
            if (vecs == null || vecs.Count < 2) vecs = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 5f), new Vector3(0f, 0f, 10f), new Vector3(0f, 0f, 15f) };
            List<Vector2> shape = sw.sidewalkVecs;
            if (shape == null || shape.Count < 2) shape = new List<Vector2> { new Vector2(0f, 0f), new Vector2(0f, 0.15f), new Vector2(2f, 0.15f) };
            float width = 0f;
            foreach (Vector2 p in shape) width = Mathf.Max(width, Mathf.Abs(p.x));
            if (width <= 0f) width = 1f;
            List<Vector3> verts = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int> tris = new List<int>();
            float along = 0f;
            for (int i = 0; i < vecs.Count; i++)
            {
                Vector3 d = i < vecs.Count - 1 ? vecs[i + 1] - vecs[i] : vecs[i] - vecs[i - 1];
                Vector3 right = new Vector3(d.z, 0f, -d.x);
                right = right == Vector3.zero ? Vector3.right : right.normalized;
                Vector3 outward = side < 0 ? -right : right;
                if (i > 0) along += Vector3.Distance(vecs[i - 1], vecs[i]);
                for (int k = 0; k < shape.Count; k++)
                {
                    verts.Add(vecs[i] + outward * (offset + shape[k].x) + Vector3.up * shape[k].y);
                    float u = sw.sidewalkUVs != null && k < sw.sidewalkUVs.Count ? sw.sidewalkUVs[k] : (float)k / (shape.Count - 1);
                    uvs.Add(new Vector2(u, along / width));
                }
            }
            int n = shape.Count;
            for (int i = 0; i < vecs.Count - 1; i++)
            {
                for (int k = 0; k < n - 1; k++)
                {
                    int a = i * n + k, b = a + n;
                    // keep the faces pointing up on both sides
                    if (side > 0) { tris.Add(a); tris.Add(b); tris.Add(a + 1); tris.Add(a + 1); tris.Add(b); tris.Add(b + 1); }
                    else { tris.Add(a); tris.Add(a + 1); tris.Add(b); tris.Add(a + 1); tris.Add(b + 1); tris.Add(b); }
                }
            }
            MeshFilter mf = go.GetComponent<MeshFilter>();
            if (mf == null) mf = go.AddComponent<MeshFilter>();
            Mesh mesh = mf.sharedMesh != null ? mf.sharedMesh : new Mesh();
            mesh.Clear();
            mesh.name = sw.name;
            mesh.vertices = verts.ToArray();
            mesh.uv = uvs.ToArray();
            mesh.triangles = tris.ToArray();
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            mf.sharedMesh = mesh;
            MeshRenderer mr = go.GetComponent<MeshRenderer>();
            if (mr == null) mr = go.AddComponent<MeshRenderer>();
            if (sw.material != null) mr.sharedMaterial = sw.material;
            sidewalk = go;
        }

        // Tangents of a sidewalk mesh with w = -1 (mirrored UVs).
        public static Vector4[] AdjustSidewalkTangents(Mesh mesh, Vector4[] tangents)
        {
            if (tangents == null) return new Vector4[0];
            Vector4[] result = new Vector4[tangents.Length];
            for (int i = 0; i < tangents.Length; i++)
            {
                Vector4 t = tangents[i];
                result[i] = new Vector4(t.x, t.y, t.z, -1f);
            }
            return result;
        }
    }
}
