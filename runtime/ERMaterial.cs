using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // A blend preset for connectors between two road types (held in ERModularBase.materials).
    [Serializable]
    public class ERMaterial
    {
        public string name = "";
        public Material material;
        public double roadType1ID;
        public double roadType2ID;
        public Material road1Material;
        public Material road2Material;
        public float connectorLength1;
        public float connectorLength2;
        public float road1Stretch;
        public float road2Stretch;
        public int road1StretchType;
        public int road2StretchType;
        public int subdivide1;
        public int subdivide2;
        public int blendSection;
        public bool blend;
        public float blendDistance;
        public float resolution;
        public bool triangleStrip;
        public Material triangleStripMaterial;
        public float triangleStripDistance;
        public float triangleStripUVStart;
        public float triangleStripUVEnd;

        // the preset for the connector's two road types: presetCount 0 = same order, 1 = swapped
        public static ERMaterial OCCQODDQQQ(ERModularBase baseScript, ERIConnector con, ref int presetCount, ref int presetIndex)
        {
            if (baseScript == null || con == null || baseScript.materials == null) return null;
            for (int i = 0; i < baseScript.materials.Count; i++)
            {
                ERMaterial m = baseScript.materials[i];
                if (m == null) continue;
                if (m.roadType1ID == con.roadType1ID && m.roadType2ID == con.roadType2ID)
                {
                    presetCount = 0;
                    presetIndex = i;
                    return m;
                }
                if (m.roadType1ID == con.roadType2ID && m.roadType2ID == con.roadType1ID)
                {
                    presetCount = 1;
                    presetIndex = i;
                    return m;
                }
            }
            return null;
        }

        public static string[] OODODCOODO(ERModularBase baseScript)
        {
            List<string> names = new List<string>();
            if (baseScript != null && baseScript.materials != null)
            {
                foreach (ERMaterial m in baseScript.materials) names.Add(m != null ? m.name : "");
            }
            return names.ToArray();
        }

        // a new preset from the connector's settings, with its own blend material
        public static Material OOCCDDCOQC(ERModularBase baseScript, ERIConnector con)
        {
            if (baseScript == null || con == null) return null;
            ERMaterial m = new ERMaterial();
            m.roadType1ID = con.roadType1ID;
            m.roadType2ID = con.roadType2ID;
            m.road1Material = con.road1Material;
            m.road2Material = con.road2Material;
            m.connectorLength1 = con.connectorLength1;
            m.connectorLength2 = con.connectorLength2;
            m.road1Stretch = con.road1Stretch;
            m.road2Stretch = con.road2Stretch;
            m.road1StretchType = con.road1StretchType;
            m.road2StretchType = con.road2StretchType;
            m.subdivide1 = con.subdivide1;
            m.subdivide2 = con.subdivide2;
            m.blendSection = con.blendSection;
            m.blend = true;
            m.blendDistance = con.blendDistance;
            m.resolution = con.resolution;
            m.name = "Blend Preset " + (baseScript.materials.Count + 1);
            if (con.road1Material != null)
            {
                m.material = new Material(con.road1Material);
                m.material.name = m.name;
            }
            baseScript.materials.Add(m);
            return m.material;
        }
    }
}
