/*
 * Binds an editor to ERRoundabouts whose inspector and scene callbacks have empty bodies.
 */
using System;
using Random = UnityEngine.Random;


namespace EasyRoads3Dv3Editor
{
	using UnityEngine;
	using UnityEditor;
	using EasyRoads3Dv3;



	[CustomEditor(typeof(ERRoundabouts))]
	public class ERRoundaboutsInspector : Editor {
		public override void OnInspectorGUI() {}
		public void OnSceneGUI() {}
	}
}
