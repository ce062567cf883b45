/*
 * Labels a window with the current grid's name: the selected local grid if one is active,
 * otherwise the global grid.
 */
using UnityEditor;
using UnityEngine;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    public partial class ODQCQCQCCD : Editor
    {
        private void DoGrid(int windowID)
        {
            var number = "Global Grid";

            // selectedLocalGrid must be a valid index into localGrids whenever localGridActive is
            // true.
            if (scr.localGridActive)
                number = scr.localGrids[scr.selectedLocalGrid].name;

            GUILayout.Label(number);
        }
    }
}
