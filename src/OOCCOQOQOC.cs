/*
 * Replaces the ERRoundabouts inspector with one whose inspector and scene GUI draw nothing.
 */
using UnityEngine;
using UnityEditor;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
	[CustomEditor(typeof(ERRoundabouts))]
	public class OOCCOQOQOC : Editor

	{

		public override void OnInspectorGUI ()
		{
		}

		public void OnSceneGUI ()
		{
		}
	}
}
