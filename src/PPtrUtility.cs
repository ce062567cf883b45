/*
 * Registers an empty hook that the editor calls after each script reload.
 */
using UnityEngine;
using UnityEditor;

namespace EasyRoads3Dv3Editor
{
   public class PPtrUtility : Editor
   {
      	[InitializeOnLoadMethod]
      	static void OnScriptsReloaded()
      	{
      	}
   }
}
