using EasyRoads3Dv3;
using UnityEngine;
using UnityEditor;
using System;

#if UNITY_5_2 || UNITY_5_3 || UNITY_5_4 || UNITY_5_5 || UNITY_5_6 || UNITY_2017 || UNITY_2017_1_OR_NEWER	
[CustomEditor(typeof(ERPrefabInstance))]
public class ERPrefabInstanceEditor : Editor 
{
	public ERPrefabInstance scr;
	public int sel = -1;
	public string parentName = "";
	public ERModularBase baseScript = null;
	private Vector3 sourcePos;
	
	public void OnEnable()
	{		
		scr = (ERPrefabInstance)target;
		if (scr.roadScript)
		{
			baseScript = scr.roadScript.baseScript;
		}
		sourcePos = scr.transform.position;
	}
	
	public override void OnInspectorGUI() 
	{		
		GUILayout.Space(15);
		
			if(baseScript != null)
			{
				sel = GUILayout.Toolbar(sel, baseScript.menuTexs, GUILayout.Height(30));
				if(sel != -1)
				{
					Selection.activeGameObject = baseScript.gameObject;
					baseScript.toolbarInt = sel;
				}
			}
			
			GUILayout.Space(10);
			EditorGUILayout.HelpBox("\n  EasyRoads3Dv3 Additional Options  \n", MessageType.Info, true);	
			GUILayout.Space(10);
		  		
			EditorGUILayout.BeginHorizontal();
		
			GUILayout.Label("Side Object: ", GUILayout.Width(100));		
				GUILayout.Label(scr.so.name);
			
			EditorGUILayout.EndHorizontal();
			GUILayout.Space(10);			
				
				scr.locked = EditorGUILayout.Toggle("Snap to Road: ", scr.locked);
			
			GUILayout.Space(10);
	}
	
	public void OnSceneGUI() 
	{		
		Tools.hidden = false;
		
		if (scr.locked && scr.roadScript && scr.roadScript.splinePoints.Count > 0)
		{
			Vector3 currentPos = scr.transform.position;
			Vector3 closestPoint = Vector3.zero;
			float distance = 10000;
			int closestInt = 0;
			float newDist = 0;
			Vector3 v = Vector3.zero;
			
			for (int i=0; i<scr.roadScript.splinePoints.Count; i++)
			{
				newDist = Vector3.Distance(scr.roadScript.splinePoints[i], currentPos);
				if (newDist < distance)
				{
					closestInt = i;
					distance = newDist;
					closestPoint = scr.roadScript.splinePoints[i];
				}
			}
			
			Vector3 point1 = scr.roadScript.splinePoints[closestInt];
			if (closestInt > 0)
			{
				point1 = scr.roadScript.splinePoints[closestInt - 1];
			}
			
			Vector3 point2 = scr.roadScript.splinePoints[closestInt];
			if (closestInt < scr.roadScript.splinePoints.Count - 1)
			{
				point2 = scr.roadScript.splinePoints[closestInt + 1];
			}
			
			float distance2 = Vector3.Distance(currentPos, point1);
			float dist3 = Vector3.Distance(currentPos, point2);
			if (dist3 < distance2)
			{
				distance2 = dist3;
				point1 = point2;
				v = (point1 - closestPoint).normalized;
			}
			else
			{
				v = (closestPoint - point1).normalized;
			}
			if (v == Vector3.zero)
				v = (point2 - scr.roadScript.splinePoints[Mathf.Max(closestInt - 1, 0)]).normalized;
			
			float lerpValue = distance/(distance+distance2);
			if (distance == 0 && distance2 == 0)
				lerpValue = 0;

			currentPos = Vector3.Lerp(closestPoint, point1, lerpValue);
			currentPos.y += scr.soData.yPosition;
			currentPos += new Vector3(v.z, 0 , -v.x) * scr.soData.xPosition;
			
			if (scr.so.snapToTerrain)
				currentPos.y = ERNetworkTools.ODOODDDDQD(currentPos, scr.roadScript.baseScript) + scr.soData.yPosition;
			scr.transform.position = currentPos;
		}

	}
}
#endif
