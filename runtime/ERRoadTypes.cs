/*
 * Stores a road preset's settings and provides the lookups and apply steps that link presets to
 * roads. A road type is found either by its double id or by a 1-based list index where 0 means
 * none, which matches RoadNames putting "None" at entry 0. OCDQCQCQDQ is the main apply step: it
 * copies the preset's settings and shape onto a road, then decides each marker's shape, can
 * rebuild side objects through AssignSideObjects, and finally rebuilds the road. ODOQOQODDQ calls
 * it with fixed options. OOCCODDQQO copies one preset into another and re-creates the side object
 * entries, pointing them at scene side objects with a matching id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // A road type (road preset): shape, materials, terrain settings and side objects for new roads.
    [Serializable]
    public class ERRoadTypes
    {
        /// <summary>
        /// GetRoadTypeByID treats an id of 0 as no road type, so only a nonzero id can be found.
        /// </summary>
        public double id;
        /// <summary>
        /// Refreshed through UpdateTimestamp when a road type is created and when UpdateUVTiling
        /// changes it.
        /// </summary>
        public double timestamp;
        public string roadTypeName = "";
        public float roadWidth = 5f;
        public int subSegments = 1;
        public List<Vector2> roadShape = new List<Vector2>();
        public List<float> roadShapeUVs = new List<float>();
        public List<float> roadShapeUVs2 = new List<float>();
        public List<bool> hardEdge = new List<bool>();
        public List<bool> doConnectionTri = new List<bool>();
        public List<bool> doConnectionTriExt = new List<bool>();
        // the shape editor's nodes and their uvs, from which the main shape (roadShape) is made
        public List<Vector2> roadShapeExt2 = new List<Vector2>();
        public List<float> roadShapeExtUVs2 = new List<float>();
        public ERRoadShape roadShapeData;
        public List<ERSORoad> soData = new List<ERSORoad>();
        public List<ERSORoadExt> soDataExt = new List<ERSORoadExt>();
        public List<ERDecal> decalPresets = new List<ERDecal>();
        public List<ERDecal> decalClassPresets = new List<ERDecal>();
        public Material roadMaterial;
        public Material[] roadMaterials = new Material[0];
        public Material roadPhysicsMaterial;
        public Material connectionMaterial;
        public int layer;
        public string tag = "Untagged";
        public bool isCustomRoad;
        public bool isSideObject;
        public bool castShadow;
        public float angleTreshold = 5f;
        public float faceDistance = 2f;
        public float uvTiling = 1f;
        public int uv4Type;
        public float detailDistance = 10f;
        public bool planarUVs;
        public bool terrainDeformation = true;
        public bool followTerrainContours;
        public float terrainContoursOffset = 5f;
        public float defaultIndent = 2f;
        public float defaultSurrounding = 2f;
        public double defaultSidewalk;
        public bool splatMapActive;
        public int splatIndex;
        public int expandLevel = 1;
        public int smoothLevel = 1;
        public float splatOpacity = 1f;
        public float randomYPosition;
        public float randomMinYPosition;
        public float randomMaxYPosition;
        public float minRandomYPositionDistance;
        public float maxRandomYPositionDistance;
        public float randomMinRotation;
        public float randomMaxRotation;
        public float minRandomRotationDistance;
        public float maxRandomRotationDistance;
        public float vegetationStudioGrassPerimeter = 2f;
        public float vegetationStudioPlantPerimeter = 3f;
        public float vegetationStudioTreePerimeter = 4f;
        public float vegetationStudioObjectPerimeter = 3f;
        public float vegetationStudioLargeObjectPerimeter = 4f;
        public bool vegetationStudioMaskLineActive;
        public bool vegetationStudioBiomeMaskActive;
        public float vegetationStudioBiomeMaskDistance;
        public float vegetationStudioBiomeMaskBlendDistance;
        public float vegetationStudioBiomeMaskNoiseScale;

        /// <summary>
        /// Leaves id at 0 and roadShapeData null, and a 0 id is never matched by GetRoadTypeByID.
        /// </summary>
        public ERRoadTypes()
        {
        }

        // a new road type number nr with a new id and a flat shape of roadWidth
        public ERRoadTypes(int nr)
        {
            id = ERFieldCopy.NewID();
            roadTypeName = "Road Type " + nr;
            // Nodes run right edge first: the default width 5 gives (2.5, 0) and (-2.5, 0), with
            // uv 0 on the right node and 1 on the left node.
            roadShape.Add(new Vector2(roadWidth * 0.5f, 0f));
            roadShape.Add(new Vector2(-roadWidth * 0.5f, 0f));
            roadShapeUVs.Add(0f);
            roadShapeUVs.Add(1f);
            roadShapeUVs2.Add(0f);
            roadShapeUVs2.Add(1f);
            hardEdge.Add(false);
            hardEdge.Add(false);
            doConnectionTri.Add(false);
            doConnectionTri.Add(false);
            // The shape editor data starts from the same width, so its two nodes match roadShape.
            roadShapeData = new ERRoadShape(roadWidth);
            UpdateTimestamp();
        }

        public void UpdateTimestamp()
        {
            timestamp = ERFieldCopy.NewTimestamp();
        }

        /// <summary>
        /// Returns 0 both when the tag is missing or tags is null and when the tag is the first
        /// entry.
        /// </summary>
        public int GetTagIndex(string[] tags)
        {
            if (tags == null) return 0;
            for (int i = 0; i < tags.Length; i++)
            {
                if (tags[i] == tag) return i;
            }
            return 0;
        }

        // popup names: index 0 is no road type, index i is roadTypes[i - 1]
        public static string[] RoadNames(List<ERRoadTypes> roadTypes)
        {
            List<string> names = new List<string>();
            names.Add("None");
            if (roadTypes != null)
            {
                // Null entries still add an empty name, so entry i keeps matching roadTypes[i -
                // 1].
                foreach (ERRoadTypes rt in roadTypes) names.Add(rt != null ? rt.roadTypeName : "");
            }
            return names.ToArray();
        }

        // 1-based index of the road type with this id, 0 if none
        public static int GetRoadTypeByID(List<ERRoadTypes> roadTypes, double roadTypeID)
        {
            // A null list or an id of 0 gives 0. If two road types share an id, the first one
            // wins.
            if (roadTypes == null || roadTypeID == 0) return 0;
            for (int i = 0; i < roadTypes.Count; i++)
            {
                if (roadTypes[i] != null && roadTypes[i].id == roadTypeID) return i + 1;
            }
            return 0;
        }

        public static void UpdateUVTiling(List<ERRoadTypes> roadTypes, double roadTypeID, float uvTiling)
        {
            // An unknown id changes nothing. Only the road type is changed; roads already using it
            // keep their own uvTiling.
            int i = GetRoadTypeByID(roadTypes, roadTypeID);
            if (i == 0) return;
            roadTypes[i - 1].uvTiling = uvTiling;
            roadTypes[i - 1].UpdateTimestamp();
        }

        // terrain deformation of the road type with this id; index = its 0-based list index
        public static bool GetTerrainDeformationByID(List<ERRoadTypes> roadTypes, double roadTypeID, ref int index)
        {
            int i = GetRoadTypeByID(roadTypes, roadTypeID);
            // An unknown id returns true and leaves index unchanged.
            if (i == 0) return true;
            index = i - 1;
            return roadTypes[index].terrainDeformation;
        }

        // copy all settings from src; side objects are remapped to the scene side objects by id
        public void OOCCODDQQO(ERRoadTypes src, List<SideObject> sceneSOs, List<SideObjectLog> logSOs, bool keepID)
        {
            if (src == null) return;
            // The source list is read before the field copy. soDataExt is then replaced with a new
            // list of new entries, so the two road types do not share side object entries.
            List<ERSORoadExt> srcSO = src.soDataExt;
            ERFieldCopy.Copy(src, this);
            if (src.roadShapeData != null)
            {
                // A fresh ERRoadShape filled by Copy gives this road type its own shape lists.
                roadShapeData = new ERRoadShape(src.roadWidth);
                roadShapeData.Copy(src.roadShapeData);
            }
            soDataExt = new List<ERSORoadExt>();
            if (srcSO != null)
            {
                foreach (ERSORoadExt so in srcSO)
                {
                    if (so == null) continue;
                    // The entry keeps its own side object unless a scene side object has the same
                    // id. The first match is used.
                    SideObject target = so.sideObject;
                    if (sceneSOs != null)
                    {
                        foreach (SideObject s in sceneSOs)
                        {
                            if (s != null && s.id == so.id) { target = s; break; }
                        }
                    }
                    ERSORoadExt n = ERSORoadExt.CreateInstance(target);
                    ERFieldCopy.Copy(so, n);
                    // Set after the field copy, so the remapped side object is the one that stays.
                    n.sideObject = target;
                    soDataExt.Add(n);
                }
            }
            // Without keepID the copy gets a new id and counts as a separate road type. OQQCCQOOCC
            // keeps the source id.
            if (!keepID) id = ERFieldCopy.NewID();
        }

        public void OQQCCQOOCC(ERRoadTypes src, List<SideObject> sceneSOs, List<SideObjectLog> logSOs)
        {
            OOCCODDQQO(src, sceneSOs, logSOs, true);
        }

        // give the road the road type's side objects (on the road and on every marker)
        public static void AssignSideObjects(ERModularBase baseScript, int roadTypeIndex, ERModularRoad road)
        {
            // roadTypeIndex is 1-based, the same as the value GetRoadTypeByID returns.
            if (baseScript == null || road == null || roadTypeIndex < 1 || roadTypeIndex > baseScript.roadTypes.Count) return;
            ERRoadTypes rt = baseScript.roadTypes[roadTypeIndex - 1];
            // The road's existing side object entries are replaced, not merged. Null preset
            // entries are skipped, so the road list can be shorter than the preset's.
            road.soDataExt = new List<ERSORoadExt>();
            foreach (ERSORoadExt so in rt.soDataExt)
            {
                if (so == null) continue;
                ERSORoadExt n = ERSORoadExt.CreateInstance(so.sideObject);
                ERFieldCopy.Copy(so, n);
                road.soDataExt.Add(n);
            }
            foreach (ERMarkerExt m in road.markersExt)
            {
                if (m == null) continue;
                // Each marker gets one entry per road entry, in the same order, so marker entry k
                // goes with road.soDataExt[k] and takes its active flag.
                m.soData = new List<ERSOMarkerExt>();
                foreach (ERSORoadExt so in road.soDataExt)
                {
                    ERSOMarkerExt ms = ERSOMarkerExt.CreateInstance(so.sideObject, false);
                    ms.active = so.active;
                    m.soData.Add(ms);
                }
            }
            road.selectedSO = 0;
        }

        // apply the road type to a road; curAns for markers with their own shape: 0 ignore, 1 new width, 2 proportional
        public static void OCDQCQCQDQ(ERRoadTypes rt, ERModularRoad road, bool sideObjects, int curAns, bool rebuild)
        {
            if (rt == null || road == null) return;
            // The old width and shape are kept before being overwritten, so each marker can be
            // compared with the shape the road had before.
            float oldWidth = road.roadWidth;
            List<Vector2> oldShape = new List<Vector2>(road.roadShape);
            road.roadType = rt.id;
            road.roadWidth = rt.roadWidth;
            road.subSegments = rt.subSegments;
            road.faceDistance = rt.faceDistance;
            road.uvTiling = rt.uvTiling;
            road.uv4Type = rt.uv4Type;
            road.detailDistance = rt.detailDistance;
            road.planarUVs = rt.planarUVs;
            road.angleTreshold = rt.angleTreshold;
            road.terrainDeformation = rt.terrainDeformation;
            road.followTerrainContours = rt.followTerrainContours;
            road.terrainContoursOffset = rt.terrainContoursOffset;
            road.isSideObject = rt.isSideObject;
            road.isCustomRoad = rt.isCustomRoad;
            road.castShadow = rt.castShadow;
            road.layer = rt.layer;
            road.splatMapActive = rt.splatMapActive;
            road.splatIndex = rt.splatIndex;
            road.expandLevel = rt.expandLevel;
            road.smoothLevel = rt.smoothLevel;
            road.splatOpacity = rt.splatOpacity;
            if (rt.roadMaterial != null) road.roadMaterial = rt.roadMaterial;
            // The materials array is cloned, so the road and the preset do not share one array.
            if (rt.roadMaterials != null && rt.roadMaterials.Length > 0) road.roadMaterials = (Material[])rt.roadMaterials.Clone();
            road.roadShape = new List<Vector2>(rt.roadShape);
            road.roadShapeUVs = new List<float>(rt.roadShapeUVs);
            road.roadShapeUVs2 = new List<float>(rt.roadShapeUVs2);
            road.hardEdge = new List<bool>(rt.hardEdge);
            road.doConnectionTri = new List<bool>(rt.doConnectionTri);
            foreach (ERMarkerExt m in road.markersExt)
            {
                if (m == null) continue;
                // A marker has its own shape when its node count, or any of its nodes, differs
                // from the road's old shape.
                bool ownShape = m.roadShape.Count != oldShape.Count;
                for (int i = 0; !ownShape && i < oldShape.Count; i++) ownShape = m.roadShape[i] != oldShape[i];
                // Markers that followed the old shape always take the new one. With curAns 1 every
                // marker takes it, and so does any marker whose node count differs from the new
                // shape. With curAns 0, own-shape markers that pass this test keep their shape.
                if (!ownShape || curAns == 1 || m.roadShape.Count != road.roadShape.Count)
                {
                    m.roadShape = new List<Vector2>(road.roadShape);
                }
                else if (curAns == 2 && oldWidth > 0f)
                {
                    // Proportional scaling changes only x: an old width of 5 and a new width of
                    // 7.5 give f = 1.5, so a node at x 2 moves to 3. Heights stay the same.
                    float f = road.roadWidth / oldWidth;
                    for (int i = 0; i < m.roadShape.Count; i++) m.roadShape[i] = new Vector2(m.roadShape[i].x * f, m.roadShape[i].y);
                }
            }
            if (sideObjects && road.baseScript != null)
            {
                // Side objects are assigned only if the preset is in the road's base list; index
                // is 1-based.
                int index = GetRoadTypeByID(road.baseScript.roadTypes, rt.id);
                if (index > 0) AssignSideObjects(road.baseScript, index, road);
            }
            // The rebuild comes last, after the shapes and side objects are set.
            if (rebuild) road.UpdateRoad(false, false);
        }

        // update a road in the scene after its road type changed
        public static void ODOQOQODDQ(ERRoadTypes rt, ERModularRoad road)
        {
            // Uses curAns 1, so every marker takes the new shape, and leaves side objects
            // unchanged.
            OCDQCQCQDQ(rt, road, false, 1, true);
        }
    }
}
