/*
 * Labels the grid window with the selected local grid's name, or a fixed global label when none is
 * active.
 */
using UnityEngine;
using UnityEditor;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    public partial class OQQODDDOOD : Editor
    {
        void DoGrid(int windowID)
        {
            string gridSelName = "Global Grid";
            // Requires selectedLocalGrid to index into localGrids whenever localGridActive is set.
            if (scr.localGridActive) gridSelName = scr.localGrids[scr.selectedLocalGrid].name;
            GUILayout.Label(gridSelName);
        }
    }
}
