using UnityEngine;
using UnityEditor;
using System;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    public class OQDOCDCOCOV3 : ScriptableObject
    {
        [MenuItem("GameObject/3D Object/EasyRoads3D/New Road Network")]
        public static void CreateEasyRoads3Dv3Object()
        {
            //Check if a network already exits in the scene.
            //If it doesn't, add it and initiate it here.
            ERModularBase network = (ERModularBase)FindObjectOfType(typeof(ERModularBase));
            if (network == null)
            {
                GameObject obj = null;
                GameObject prefab = Resources.Load("ERRoadNetwork") as GameObject;

                //sometimes Unity has problems renaming a file we have to check for both names
                //we cannot just use one the "ERRoadNetwork" version so we need to check if it exists first
                //other the road network wont create in the scene.
                if (prefab == null)
                {
                    prefab = Resources.Load("ER Road Network") as GameObject;

                    if (prefab != null)
                        obj = (GameObject)Instantiate(prefab);
                }
                else
                    obj = (GameObject)Instantiate(prefab);





                if (obj != null)
                {
                    Undo.RegisterCreatedObjectUndo(obj, "Create New Road Network");
                    obj.name = "Road Network";
                    obj.transform.position = Vector3.zero;
                    obj.GetComponent<ERModularBase>().RoadNetworkInit();
                    Selection.activeGameObject = obj;
                }
                else
                {
                    EditorUtility.DisplayDialog("EasyRoads3Dv3 Error", "The road network prefab 'ERRoadNetwork' does not exist. Please try reimporting the package or contact us.", "Close");
                }
            }
        }
    }
}
