/*
 * Registers an inspector for ERSurfaceScript whose inspector and scene callbacks draw nothing, so
 * no component fields appear.
 */
using EasyRoads3Dv3;
using UnityEngine;
using UnityEditor;

namespace EasyRoads3Dv3Editor
{
[CustomEditor(typeof(ERSurfaceScript))]
public class ERSurfaceEditorScript : Editor 
{
	public ERSurfaceScript scr;
	
	public void OnEnable()
	{		
		scr = (ERSurfaceScript)target;
	}
	
	public override void OnInspectorGUI() 
	{			
	}
	
	public void OnSceneGUI() 
	{			
	}	
}
}
