/*
 * Adds an editor menu command that builds a road network from the "ER Road Network" resource, but
 * only when the scene has no ERModularBase yet. The new object is registered for undo, placed at
 * the origin, has its four import alert flags cleared and becomes the selection.
 */
using UnityEngine;
using UnityEditor;

using System;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor{
    public class CreateERModularRoadNetwork : ScriptableObject {
    
        [MenuItem ("GameObject/3D Object/EasyRoads3D/New Road Network")]
        public static void CreateEasyRoads3Dv3Object() {
            
            
            // FindObjectOfType finds an existing ERModularBase, so a second call does nothing
            // while one is present.
            ERModularBase temp = (ERModularBase) FindObjectOfType (typeof(ERModularBase));
            
            if (temp == null) {
                GameObject n =  (GameObject) Instantiate(Resources.Load("ER Road Network"));
                // Registering right after instantiation lets a single undo step remove the whole
                // network again.
                Undo.RegisterCreatedObjectUndo (n, "Create New Road Network");
                n.name = "Road Network";
                n.transform.position = new Vector3(0 , 0 , 0);
                n.GetComponent<ERModularBase>().importSideObjectsAlert = false;
                n.GetComponent<ERModularBase>().importRoadPresetsAlert = false;
                n.GetComponent<ERModularBase>().importCrossingPresetsAlert = false;
                n.GetComponent<ERModularBase>().importSidewalkPresetsAlert = false;
                Selection.activeGameObject = n;
            }

        }
}

}
