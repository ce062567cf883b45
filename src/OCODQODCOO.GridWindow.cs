/*
 * Shows a label in an editor window naming the active grid, either the global grid or the selected
 * local grid.
 */
using UnityEngine;
using EasyRoads3Dv3;
using UnityEditor;

namespace EasyRoads3Dv3Editor
{
	public partial class OCODQODCOO : Editor {

	private void DoGrid(int windowID){
		string gridname = "Global Grid";
		// selectedLocalGrid must be a valid index into localGrids whenever localGridActive is
		// true.
		if(scr.localGridActive) gridname = scr.localGrids[scr.selectedLocalGrid].name;
	
		GUILayout.Label(gridname);
	}


	}
}
