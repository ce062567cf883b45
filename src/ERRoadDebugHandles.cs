/*
 * Loops over the road's spline points, setting the scene-view handle colour to red, then green,
 * then magenta on each pass.
 */
using EasyRoads3Dv3;
using UnityEngine;
using UnityEditor;

namespace EasyRoads3Dv3Editor
{
   public class ERRoadDebugHandles : MonoBehaviour
   {
		public static void DrawHandles(ERModularRoad scr, ERModularBase baseScript)
		{
			for(int i=0; i<scr.soSplinePoints.Count; i++)
			{
				Handles.color = Color.red;
				
				Handles.color = Color.green;
				
				Handles.color = Color.magenta;
			}
			
			Vector3 pos = new Vector3(0,0,0);
		
		      	
		}
	}
}
