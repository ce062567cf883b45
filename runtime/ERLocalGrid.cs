using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // a local snapping grid of the road network (ERModularBase.localGrids)
    public class ERLocalGrid : ScriptableObject
    {
        public bool gridActive;
        public float gridSize = 1f;
        public float gridRotation;
        public Color gridColor = new Color(0.5f, 0.8f, 1f, 0.5f);
        public float xOffset;
        public float yOffset;
        // grid corners (top left, bottom left, bottom right), set from size, rotation and offsets
        public Vector3 tl;
        public Vector3 bl;
        public Vector3 br;
        // the point the grid was last aligned to
        public Vector3 OCCDCOODQD;

        public static ERLocalGrid CreateInstance(ERModularBase scr)
        {
            ERLocalGrid grid = ScriptableObject.CreateInstance<ERLocalGrid>();
            int n = scr != null ? scr.localGrids.Count + 1 : 1;
            grid.name = "Local Grid " + n;
            if (scr != null) grid.gridSize = scr.globalGridSize;
            return grid;
        }

        public static string[] GridNames(ERModularBase scr)
        {
            List<string> names = new List<string>();
            if (scr != null)
            {
                foreach (ERLocalGrid grid in scr.localGrids) names.Add(grid != null ? grid.name : "");
            }
            return names.ToArray();
        }

        // shifts the grid so that it runs through pos; snapPos is pos snapped to the grid without offsets
        public void SetOffsets(ERModularBase scr, Vector3 pos, Vector3 snapPos)
        {
            OCCDCOODQD = pos;
            xOffset = pos.x - snapPos.x;
            yOffset = pos.z - snapPos.z;
            tl.x += xOffset; tl.z += yOffset;
            bl.x += xOffset; bl.z += yOffset;
            br.x += xOffset; br.z += yOffset;
        }
    }
}
