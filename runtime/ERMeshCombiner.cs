using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // Mesh combining.
    public static class ERMeshCombiner
    {
        // Appends the mesh of go (vertices moved to world space by go's transform) to the combined lists; each of
        // its sub meshes adds one triangle list to indices (ind is the last one).
        public static void OOCODOCQCO(GameObject go, Mesh mesh, ref List<Vector3> vertices, ref List<Color> colors, ref List<Color32> colors32, ref List<Vector3> normals, ref List<Vector4> tangents, ref List<Vector2> uv1, ref List<Vector2> uv2, ref List<Vector2> uv3, ref List<Vector2> uv4, ref List<int> ind, ref List<List<int>> indices)
        {
            if (mesh == null) return;
            Transform t = go != null ? go.transform : null;
            int offset = vertices.Count;
            Vector3[] v = mesh.vertices;
            Vector3[] n = mesh.normals;
            Vector4[] tg = mesh.tangents;
            Color[] c = mesh.colors;
            Color32[] c32 = mesh.colors32;
            Vector2[] u1 = mesh.uv, u2 = mesh.uv2, u3 = mesh.uv3, u4 = mesh.uv4;
            for (int i = 0; i < v.Length; i++)
            {
                vertices.Add(t != null ? t.TransformPoint(v[i]) : v[i]);
                normals.Add(i < n.Length ? (t != null ? t.TransformDirection(n[i]) : n[i]) : Vector3.up);
                if (i < tg.Length)
                {
                    Vector3 d = t != null ? t.TransformDirection(new Vector3(tg[i].x, tg[i].y, tg[i].z)) : new Vector3(tg[i].x, tg[i].y, tg[i].z);
                    tangents.Add(new Vector4(d.x, d.y, d.z, tg[i].w));
                }
                else tangents.Add(new Vector4(1f, 0f, 0f, 1f));
                colors.Add(i < c.Length ? c[i] : Color.white);
                colors32.Add(i < c32.Length ? c32[i] : new Color32(255, 255, 255, 255));
                uv1.Add(i < u1.Length ? u1[i] : Vector2.zero);
                uv2.Add(i < u2.Length ? u2[i] : Vector2.zero);
                uv3.Add(i < u3.Length ? u3[i] : Vector2.zero);
                uv4.Add(i < u4.Length ? u4[i] : Vector2.zero);
            }
            int subs = Mathf.Max(1, mesh.subMeshCount);
            for (int s = 0; s < subs; s++)
            {
                ind = new List<int>();
                foreach (int tri in mesh.GetTriangles(s)) ind.Add(tri + offset);
                indices.Add(ind);
            }
        }
    }
}
