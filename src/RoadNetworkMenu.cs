/*
 * Creates a road network from a Resources prefab when no active ERModularBase exists in the loaded
 * scenes; otherwise the menu command does nothing.
 */
using UnityEditor;
using UnityEngine;

namespace EasyRoads3Dv3Editor
{
	public class RoadNetworkMenu : ScriptableObject {
        #region Menu
        
        [MenuItem("GameObject/3D Object/EasyRoads3D/New Road Network")]
	    public static void CreateEasyRoads3Dv3Object()
	    {
			// An existing network makes the command a silent no-op, so this menu never adds a
			// second one.
			EasyRoads3Dv3.ERModularBase modularBase = (EasyRoads3Dv3.ERModularBase)Object.FindObjectOfType(typeof(EasyRoads3Dv3.ERModularBase));
            if (modularBase == null)
            {
                Object prefab = Resources.Load("ER Road Network");
                // Resources.Load returns null when no Resources folder holds this name, which
                // leads to the error dialog.
                GameObject obj = prefab != null ? (GameObject)Instantiate(prefab) : null;
                if (obj != null)
                {
                    // Registered before the edits, so one undo removes the new object.
                    Undo.RegisterCreatedObjectUndo(obj, "Create New Road Network");
                    obj.name = "Road Network";
                    obj.transform.position = Vector3.zero;
                    obj.GetComponent<EasyRoads3Dv3.ERModularBase>().importSideObjectsAlert = false;
                    obj.GetComponent<EasyRoads3Dv3.ERModularBase>().importRoadPresetsAlert = false;
                    obj.GetComponent<EasyRoads3Dv3.ERModularBase>().importCrossingPresetsAlert = false;
                    obj.GetComponent<EasyRoads3Dv3.ERModularBase>().importSidewalkPresetsAlert = false;
                    // Selecting it shows the new network in the Inspector.
                    Selection.activeGameObject = obj;
                }
                else
                {
                    EditorUtility.DisplayDialog("EasyRoads3Dv3 Error", "The road network prefab does not exist. Please try reimporting the package or contact us.", "Close");
                }
            }
        }
        
        #endregion
	}
}
