/*
 * Builds the mesh of a straight connector between two roads along the local z axis and keeps the
 * two connection points of the ERCrossingPrefabs on the same object in step. ODDQOOCQDC lays rows
 * of two vertices from -connectorLength1 to +connectorLength2, with widths easing from each road's
 * width towards its stretched width. It splits the strip into a road 1 submesh and, when a texture
 * type is chosen, a road 2 submesh. It then sets both connection elements, passes them to attached
 * roads that have a preset and updates the prefab object.
 */
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // I connector: joins two roads of different types end to end; road 1 attaches on the -z side, road 2 on +z
    public class ERIConnector : MonoBehaviour
    {
        /// <summary>
        /// With None the whole strip is one submesh with road 1's material.
        /// </summary>
        public enum TextureType { None, BlendedTextures, TransitionTextures }

        public ERModularRoad road1;
        public ERModularRoad road2;
        public ERTexture road1ERTexture;
        public ERTexture road2ERTexture;
        public ERTexture cullERTexture;
        public bool presetSwapped;
        public List<ERRoadTypes> roadTypesDynamic = new List<ERRoadTypes>();

        /// <summary>
        /// Target segment length; values under 0.1 count as 0.1.
        /// </summary>
        public float resolution = 1f;
        public Material cullMaterial;
        public Material connectionMaterial;
        public float roadWidth1 = 6f;
        public float cornerRadius1;
        public float cullOuterIndent1;
        public float leftIndent1;
        public float rightIndent1;
        public int cornerSegments1;
        public float angle1;
        public Material road1Material;
        public Material road1MaterialActive;
        public int roadType1;
        public double roadType1ID;
        public float roadWidth2 = 6f;
        public float cornerRadius2;
        public float cullOuterIndent2;
        public float leftIndent2;
        public float rightIndent2;
        public int cornerSegments2;
        public float angle2;
        public Material road2Material;
        public Material road2MaterialActive;
        public int roadType2;
        public double roadType2ID;
        public int crossingStructure;
        public bool blend;
        public float zPos;
        /// <summary>
        /// Lengths on each side of the centre; negative values count as 0.
        /// </summary>
        public float connectorLength1;
        public float connectorLength2;
        public float blendDistance = 5f;
        public int blendSection;
        /// <summary>
        /// Width factor reached at the connector centre; 1 keeps the road width.
        /// </summary>
        public float road1Stretch = 1f;
        public float road2Stretch = 1f;
        public int road1StretchType;
        public int road2StretchType;
        public int subdivide1;
        public int subdivide2;
        public bool triangleStrip;
        public float triangleStripDistance;
        public float triangleStripUVStart;
        public float triangleStripUVEnd = 1f;
        public Material triangleStripMaterial;
        public Material blendMaterial;
        public Material transitionMaterial;
        public bool transitionSwap;
        public int proceduralMaterialIndex = -1;
        public TextureType textureType;

        // stretch curve: 0 linear, 1 exponential, 2 smooth
        static float Curve(float t, int type)
        {
            if (type == 1) return t * t;
            if (type == 2) return t * t * (3f - 2f * t);
            return t;
        }

        // rebuilds the connector mesh: from road 1's end (-connectorLength1) to road 2's end (+connectorLength2)
        public void ODDQOOCQDC(ERModularRoad changedRoad = null)
        {
            float l1 = Mathf.Max(0f, connectorLength1), l2 = Mathf.Max(0f, connectorLength2);
            float total = l1 + l2;
            // Lengths 4 and 6 at resolution 1 give 10 segments, 11 rows and 22 vertices.
            int segs = Mathf.Max(1, Mathf.CeilToInt(total / Mathf.Max(0.1f, resolution)));
            List<Vector3> verts = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int> tris1 = new List<int>();
            List<int> tris2 = new List<int>();
            for (int i = 0; i <= segs; i++)
            {
                float z = -l1 + total * i / segs;
                float w;
                // z = 0 belongs to road 1's side.
                if (z <= 0)
                {
                    // road 1 side: full width at its end, stretched towards the centre
                    float t = l1 > 0 ? Curve(1f - (-z / l1), road1StretchType) : 1f;
                    // t is 0 at road 1's end and 1 at the centre: width 6, stretch 1.5, a linear
                    // curve and l1 = 4 give 7.5 at z = -2. With l1 = 0 the single row takes the
                    // stretched width.
                    w = Mathf.Lerp(roadWidth1, roadWidth1 * road1Stretch, t);
                }
                else
                {
                    float t = l2 > 0 ? Curve(1f - z / l2, road2StretchType) : 1f;
                    w = Mathf.Lerp(roadWidth2, roadWidth2 * road2Stretch, t);
                }
                verts.Add(new Vector3(-w * 0.5f, 0, z));
                verts.Add(new Vector3(w * 0.5f, 0, z));
                // v counts average road widths from road 1's end: widths 6 and 8 and a distance of
                // 14 give v = 2.
                float v = (z + l1) / Mathf.Max(0.01f, (roadWidth1 + roadWidth2) * 0.5f);
                uvs.Add(new Vector2(0, v));
                uvs.Add(new Vector2(1, v));
                if (i > 0)
                {
                    int b = (i - 1) * 2;
                    float zm = z - total / segs * 0.5f;
                    // A segment is assigned by its midpoint: up to the centre it goes into road
                    // 1's submesh, beyond it into road 2's unless textureType is None.
                    List<int> tris = (zm <= 0 || textureType == TextureType.None) ? tris1 : tris2;
                    // Left vertex b, right b+1, next row b+2 and b+3; the winding is clockwise
                    // seen from above, so faces point up.
                    tris.AddRange(new int[] { b, b + 2, b + 1, b + 1, b + 2, b + 3 });
                }
            }
            MeshFilter mf = GetComponent<MeshFilter>();
            if (mf == null) mf = gameObject.AddComponent<MeshFilter>();
            if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
            // A connector shorter than 0.01 keeps its vertices but has no triangles.
            if (total < 0.01f) { tris1.Clear(); tris2.Clear(); }
            {
                Mesh mesh = mf.sharedMesh;
                if (mesh == null) { mesh = new Mesh(); mesh.name = gameObject.name; }
                mesh.Clear();
                mesh.vertices = verts.ToArray();
                mesh.uv = uvs.ToArray();
                // A second submesh exists only when road 2 got triangles.
                mesh.subMeshCount = tris2.Count > 0 ? 2 : 1;
                mesh.SetTriangles(tris1.ToArray(), 0);
                if (tris2.Count > 0) mesh.SetTriangles(tris2.ToArray(), 1);
                mesh.RecalculateNormals();
                mesh.RecalculateBounds();
                mf.sharedMesh = mesh;
                MeshCollider mc = GetComponent<MeshCollider>();
                if (mc != null) mc.sharedMesh = mesh;
            }
            MeshRenderer mr = GetComponent<MeshRenderer>();
            if (mr != null)
            {
                // Active materials win over the base ones, and a blend or transition material,
                // when set, replaces road 2's.
                Material m1 = road1MaterialActive != null ? road1MaterialActive : road1Material;
                Material m2 = road2MaterialActive != null ? road2MaterialActive : road2Material;
                if (textureType == TextureType.BlendedTextures && blendMaterial != null) m2 = blendMaterial;
                else if (textureType == TextureType.TransitionTextures && transitionMaterial != null) m2 = transitionMaterial;
                // One material per submesh.
                mr.sharedMaterials = tris2.Count > 0 ? new Material[] { m1, m2 } : new Material[] { m1 };
            }
            // connection points of the prefab
            ERCrossingPrefabs pr = GetComponent<ERCrossingPrefabs>();
            if (pr != null)
            {
                pr.isIConnector = true;
                while (pr.crossingElements.Count < 2) pr.crossingElements.Add(new ERCrossingElement());
                // Connection 0 sits on -z and connection 1 on +z, each at least 0.01 from the
                // centre so SetElement gets a non-zero direction for the edge points.
                SetElement(pr.crossingElements[0], new Vector3(0, 0, -Mathf.Max(l1, 0.01f)), roadWidth1, roadType1ID, road1Material);
                SetElement(pr.crossingElements[1], new Vector3(0, 0, Mathf.Max(l2, 0.01f)), roadWidth2, roadType2ID, road2Material);
                // a road with a preset at its connection takes it; the road ends follow the connection points
                if (road1 != null && roadType1ID != 0) road1.ODODODCDDQ(pr, 0, true, true);
                if (road2 != null && roadType2ID != 0) road2.ODODODCDDQ(pr, 1, true, true);
                pr.UpdateObject(true, null);
            }
        }

        static void SetElement(ERCrossingElement el, Vector3 p, float width, double id, Material mat)
        {
            el.centerPoint = p;
            el.tmpCenterPoint = p;
            // Two shape points at ±width/2 make HalfWidth return half the width.
            el.roadShapeVecs = new List<Vector2> { new Vector2(-width * 0.5f, 0), new Vector2(width * 0.5f, 0) };
            // left / right as seen from a road coming in to the connection
            Vector3 d = new Vector3(p.x, 0, p.z).normalized;
            Vector3 perp = new Vector3(d.z, 0, -d.x);
            // Element 0 at (0, 0, -4) with width 6 gets d = (0, 0, -1), perp = (-1, 0, 0), left
            // (-3, 0, -4) and right (3, 0, -4).
            el.leftIndentV3 = p + perp * width * 0.5f;
            el.rightIndentV3 = p - perp * width * 0.5f;
            // An id of 0 or a null material keeps the element's old value.
            if (id != 0) el.roadType = id;
            if (mat != null) el.roadMaterial = mat;
        }

        // the attached roads changed: take their widths and materials and rebuild
        public void RefreshConnections(ERModularRoad changedRoad)
        {
            ERCrossingPrefabs pr = GetComponent<ERCrossingPrefabs>();
            // With fewer than two elements, road1 and road2 keep their references.
            if (pr != null && pr.crossingElements.Count >= 2)
            {
                road1 = pr.crossingElements[0].connectedRoad;
                road2 = pr.crossingElements[1].connectedRoad;
            }
            ODDQOOCQDC(changedRoad);
        }

        // takes the material of a road's texture settings (1 = road 1, 2 = road 2); a material picked for the road stays
        public void UpdateERTexture(int road)
        {
            // Any other value of road does nothing.
            if (road == 1) { if (road1MaterialActive == null) road1MaterialActive = road1Material; }
            else if (road == 2) { if (road2MaterialActive == null) road2MaterialActive = road2Material; }
        }
    }
}
