/*
 * Draws scene-view sphere handles for an ERCrossingPrefabs: yellow ones at each crossing element's
 * controlPointV3, red ones at each indentVecs point and yellow ones at each surfaceVecs point. The
 * stored local positions are converted to world space with the object's transform.
 */
using UnityEngine;
using UnityEditor;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor {
public class OCDQDOCOOC :  MonoBehaviour {
	

	
	public static void DrawHandles (ERCrossingPrefabs scr) {
		
		
		Handles.color = Color.red;

		Vector3 wPos;

		for (int i = 0; i < scr.crossingElements.Count; i++) {
		
			
			Handles.color = Color.yellow;
			
			wPos = scr.transform.TransformPoint(scr.crossingElements[i].controlPointV3);
			Handles.SphereCap(0, wPos, scr.transform.rotation, 0.25f);
		}


		Handles.color = Color.red;
		
		for (int i = 0; i < scr.indentVecs.Count; i++) {

			Handles.color = Color.red;
			
			wPos = scr.transform.TransformPoint(scr.indentVecs[i]);
			Handles.SphereCap(0, wPos, scr.transform.rotation, 0.3f);
		}
		
		
		for (int i = 0; i < scr.surfaceVecs.Count; i++) {

			Handles.color = Color.yellow;
			
			wPos = scr.transform.TransformPoint(scr.surfaceVecs[i]);
			Handles.SphereCap(0, wPos, scr.transform.rotation, 0.3f);
		}
		
		// Handles.color is left magenta for whatever is drawn after this call.
		Handles.color = Color.magenta;
	}
}
}
