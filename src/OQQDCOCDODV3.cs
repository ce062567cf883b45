/*
 * Adds a menu command that creates a road network only when the scene has no ERModularBase yet. It
 * instantiates the network prefab from Resources and registers it for undo. It then places it at
 * the origin, clears its four import alerts and selects it.
 */
using UnityEditor;
using UnityEngine;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
	public class OQQDCOCDODV3 : ScriptableObject
	{
		[MenuItem("GameObject/3D Object/EasyRoads3D/New Road Network")]
		public static void CreateEasyRoads3Dv3Object() 
		{ 
			// If a base already exists the command does nothing, which keeps one network per
			// scene.
			ERModularBase baseScript = (ERModularBase)FindObjectOfType(typeof(ERModularBase));
			
			if(baseScript == null)
			{	
				GameObject newBase = (GameObject)Instantiate(Resources.Load("ER Road Network"));
				Undo.RegisterCreatedObjectUndo(newBase, "Create New Road Network");
				
				newBase.name = "Road Network";
				newBase.transform.position = Vector3.zero;
				
				newBase.GetComponent<ERModularBase>().importSideObjectsAlert = false;
				newBase.GetComponent<ERModularBase>().importRoadPresetsAlert = false;
				newBase.GetComponent<ERModularBase>().importCrossingPresetsAlert = false;
				newBase.GetComponent<ERModularBase>().importSidewalkPresetsAlert = false;
				
				Selection.activeGameObject = newBase;
			}
		}
	}
}
