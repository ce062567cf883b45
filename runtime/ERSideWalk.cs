using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // a sidewalk preset of the network: its cross section, uvs and material
    [Serializable]
    public class ERSideWalk
    {
        public string name = "Sidewalk";
        public Material material;
        public List<Vector2> sidewalkVecs = new List<Vector2>();
        public List<float> sidewalkUVs = new List<float>();
    }
}
