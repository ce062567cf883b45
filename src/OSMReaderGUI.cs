/*
 * Draws spheres in the scene view at the points stored on an ERCrossings component: connection
 * points in blue, sidewalk points in yellow and debugVecs in red. Each point is stored in the
 * crossing's local space and is converted with its transform before it is drawn.
 */
using UnityEngine;
using UnityEditor;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor { 		
	public class OSMReaderGUI : MonoBehaviour {
		
		/// <summary>
		/// Handles output shows only when this runs during scene view drawing, such as from an
		/// editor's OnSceneGUI. Each list holds groups of points, and every point of every group
		/// gets a sphere.
		/// </summary>
		public static void DrawHandles(ERCrossings scr){
			
			// Start, end, left and right connection points use the larger 0.15 size.
			Handles.color = Color.blue;
			Vector3 t_v3;
			int i = 0;
			int j;
			for(;i<scr.startConnectionV3.Count;i++){
				for(j=0;j<scr.startConnectionV3[i].Count;j++){
						// TransformPoint maps the local point to world space, so the spheres
						// follow the crossing when it is moved, rotated or scaled.
						t_v3 = scr.transform.TransformPoint(scr.startConnectionV3[i][j]);
						Handles.SphereCap(0,t_v3,scr.transform.rotation,0.15f);
				}
			}
			for(i=0;i<scr.endConnectionV3.Count;i++){
				for(j=0;j<scr.endConnectionV3[i].Count;j++){
						t_v3 = scr.transform.TransformPoint(scr.endConnectionV3[i][j]);
						Handles.SphereCap(0,t_v3,scr.transform.rotation,0.15f);
				}
			}
			for(i=0;i<scr.leftConnectionV3.Count;i++){
				for(j=0;j<scr.leftConnectionV3[i].Count;j++){
							t_v3 = scr.transform.TransformPoint(scr.leftConnectionV3[i][j]);
							Handles.SphereCap(0,t_v3,scr.transform.rotation,0.15f);
				}
			}
			for(i=0;i<scr.rightConnectionV3.Count;i++){
				for(j=0;j<scr.rightConnectionV3[i].Count;j++){
							t_v3 = scr.transform.TransformPoint(scr.rightConnectionV3[i][j]);
							Handles.SphereCap(0,t_v3,scr.transform.rotation,0.15f);
				}
			}
			
			// The eight sidewalk point lists use the smaller 0.1 size.
			Handles.color = Color.yellow;
			for(i=0;i<scr.leftSidewalkStartV3.Count;i++){
				for(j=0;j<scr.leftSidewalkStartV3[i].Count;j++){
							t_v3 = scr.transform.TransformPoint(scr.leftSidewalkStartV3[i][j]);
							Handles.SphereCap(0,t_v3,scr.transform.rotation,0.1f);
				}
			}
			for(i=0;i<scr.rightSidewalkStartV3.Count;i++){
				for(j=0;j<scr.rightSidewalkStartV3[i].Count;j++){
							t_v3 = scr.transform.TransformPoint(scr.rightSidewalkStartV3[i][j]);
							Handles.SphereCap(0,t_v3,scr.transform.rotation,0.1f);
				}
			}
			for(i=0;i<scr.leftSidewalkEndV3.Count;i++){
				for(j=0;j<scr.leftSidewalkEndV3[i].Count;j++){
							t_v3 = scr.transform.TransformPoint(scr.leftSidewalkEndV3[i][j]);
							Handles.SphereCap(0,t_v3,scr.transform.rotation,0.1f);
				}
			}
			for(i=0;i<scr.rightSidewalkEndV3.Count;i++){
				for(j=0;j<scr.rightSidewalkEndV3[i].Count;j++){
							t_v3 = scr.transform.TransformPoint(scr.rightSidewalkEndV3[i][j]);
							Handles.SphereCap(0,t_v3,scr.transform.rotation,0.1f);
				}
			}
			for(i=0;i<scr.leftSidewalkLeftV3.Count;i++){
				for(j=0;j<scr.leftSidewalkLeftV3[i].Count;j++){
							t_v3 = scr.transform.TransformPoint(scr.leftSidewalkLeftV3[i][j]);
							Handles.SphereCap(0,t_v3,scr.transform.rotation,0.1f);
				}
			}
			for(i=0;i<scr.rightSidewalkLeftV3.Count;i++){
				for(j=0;j<scr.rightSidewalkLeftV3[i].Count;j++){
							t_v3 = scr.transform.TransformPoint(scr.rightSidewalkLeftV3[i][j]);
							Handles.SphereCap(0,t_v3,scr.transform.rotation,0.1f);
				}
			}
			for(i=0;i<scr.leftSidewalkRightV3.Count;i++){
				for(j=0;j<scr.leftSidewalkRightV3[i].Count;j++){
							t_v3 = scr.transform.TransformPoint(scr.leftSidewalkRightV3[i][j]);
							Handles.SphereCap(0,t_v3,scr.transform.rotation,0.1f);
				}
			}
			for(i=0;i<scr.rightSidewalkRightV3.Count;i++){
				for(j=0;j<scr.rightSidewalkRightV3[i].Count;j++){
							t_v3 = scr.transform.TransformPoint(scr.rightSidewalkRightV3[i][j]);
							Handles.SphereCap(0,t_v3,scr.transform.rotation,0.1f);
				}
			}
			// debugVecs is a flat list of points, so it needs only one loop.
			Handles.color = Color.red;
			for(i=0;i<scr.debugVecs.Count;i++){
				t_v3 = scr.transform.TransformPoint(scr.debugVecs[i]);
				Handles.SphereCap(0,t_v3,scr.transform.rotation,0.1f);
			}
			
		}
		
	}
}
