/*
 * Steps through a roundabout's geometry in the editor. For each connection it converts the outer
 * connector points and the sidewalk, inner, indent and surrounding vectors from the roundabout's
 * local space to world space with TransformPoint, changing the Handles colour between groups.
 * After that loop it handles the selected segment: its centre point, then the two edge points with
 * colours set by leftFlag and rightFlag, then the centre point of each crossing element on the
 * same GameObject.
 */
using EasyRoads3Dv3;
using UnityEngine;
using UnityEditor;
using System;


namespace EasyRoads3Dv3Editor
{
   public class ODDDCOCDCO : MonoBehaviour
   {
		/// <summary>
		/// leftOuterInt and rightOuterInt on every connection index into mainLeftPoints, so both
		/// must lie within that list.
		/// </summary>
		public static void DrawHandles(ERRoundabouts scr, ERModularBase baseScript)
		{
			for(int i=0; i<scr.connections.Count; i++)
			{
				Handles.color = new Color(0.55f, 0.7f, 0.85f, 0.9f);
				
				for(int c=0; c<scr.mainLeftPoints.Count; c++)
				{	
					Vector3 cp = scr.transform.TransformPoint(scr.mainLeftPoints[c]);
				}
				
				Handles.color = Color.magenta;
						Vector3 connectorPoint = scr.transform.TransformPoint(scr.mainLeftPoints[scr.connections[i].leftOuterInt]);
			Handles.color = Color.magenta;
						connectorPoint = scr.transform.TransformPoint(scr.mainLeftPoints[scr.connections[i].rightOuterInt]);
						connectorPoint = scr.transform.TransformPoint(scr.testIndentMiddlePoint);
			Handles.color = Color.gray;
				for(int c=0; c<scr.connections[i].leftSidewalkSourceVecs.Count; c++)
				{	
					Vector3 cp = scr.transform.TransformPoint(scr.connections[i].leftSidewalkSourceVecs[c]);
				}
				Handles.color = Color.black;
				for(int c=0; c<scr.connections[i].rightSidewalkSourceVecs.Count; c++)
				{	
					Vector3 cp = scr.transform.TransformPoint(scr.connections[i].rightSidewalkSourceVecs[c]);
				}
				
					Handles.color = Color.magenta;
				for(int c=0; c<scr.connections[i].innerRoundaboutPoints.Count; c++)
				{	
					Vector3 cp = scr.transform.TransformPoint(scr.connections[i].innerRoundaboutPoints[c]);
				}
				
								for(int c=0; c<scr.connections[i].rightIndentvecs.Count; c++)
				{	
					Vector3 cp = scr.transform.TransformPoint(scr.connections[i].rightIndentvecs[c]);
				}
						Handles.color = Color.blue;
				for(int c=0; c<scr.connections[i].leftIndentvecs.Count; c++)
				{	
					Vector3 cp = scr.transform.TransformPoint(scr.connections[i].leftIndentvecs[c]);
				}
					Handles.color = Color.magenta;
				for(int c=0; c<scr.connections[i].rightSurroundingvecs.Count; c++)
				{	
					Vector3 cp = scr.transform.TransformPoint(scr.connections[i].rightSurroundingvecs[c]);
				}
						Handles.color = Color.blue;
				for(int c=0; c<scr.connections[i].leftSurroundingvecs.Count; c++)
				{	
					Vector3 cp = scr.transform.TransformPoint(scr.connections[i].leftSurroundingvecs[c]);
				}
							}
			
			
			   
			
				 Handles.color = Color.white;
			
				// Index 0 is read even when connections is empty, so mainLeftPoints must hold at
				// least one point or ArgumentOutOfRangeException is thrown.
				Vector3 startPoint = scr.transform.TransformPoint(scr.mainLeftPoints[0]);
			
				Handles.color = Color.white;
			// A newSegmentInt of -1, or any value past the last centre point, skips the whole
			// segment block, including the crossing lookup.
			if(scr.newSegmentInt >= 0 && scr.newSegmentInt < scr.mainCenterPoints.Count)
			{
				Handles.color = Color.green;
				startPoint = scr.transform.TransformPoint(scr.mainCenterPoints[scr.newSegmentInt]);
				
				// Edge point 0 follows leftFlag and edge point 1 follows rightFlag: green when the
				// flag is true, red otherwise; with fewer than two edge points both are skipped.
				if(scr.edgePoints.Count >= 2)
				{
				if(scr.leftFlag == true)Handles.color = Color.green;
				else Handles.color = Color.red;
				startPoint = scr.transform.TransformPoint(scr.edgePoints[0]);
			
			
				if(scr.rightFlag == true)Handles.color = Color.green;
				else Handles.color = Color.red;
				startPoint = scr.transform.TransformPoint(scr.edgePoints[1]);
				}
				
				// GetComponent returns null when no ERCrossingPrefabs sits beside the roundabout,
				// and the loop below then throws NullReferenceException, so that component must be
				// present whenever a segment is selected.
				ERCrossingPrefabs crossingScript = scr.gameObject.GetComponent<ERCrossingPrefabs>();
				
				for(int i=0; i<crossingScript.crossingElements.Count; i++)
				{
					Handles.color = Color.magenta;
					startPoint = scr.transform.TransformPoint(crossingScript.crossingElements[i].centerPoint);
				}
			}
		}
		
        
      
     
   }
}
