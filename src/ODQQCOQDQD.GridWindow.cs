/*
 * Draws a grid window's label: the selected local grid's name, or "Global Grid" otherwise.
 */
using UnityEditor;
using UnityEngine;

namespace EasyRoads3Dv3Editor
{
	public partial class ODQQCOQDQD : Editor
	{
		void DoGrid(int windowID)
		{
			string s = "Global Grid";
			// The Count check stops an empty local grid list from being indexed.
			if (scr.localGridActive && scr.localGrids.Count > 0) s = scr.localGrids[scr.selectedLocalGrid].name;
			GUILayout.Label(s);
		}
	}
}
