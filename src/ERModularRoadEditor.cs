/*
 * Custom Unity inspector and scene handler for ERModularRoad. The inspector shows a toolbar from
 * an ERModularBase on the road's grandparent, and clicking a tab moves the editor selection to
 * that base object. In the scene view, the road's transform is held at identity until the base
 * reports terrainDone.
 */
using UnityEngine;
using UnityEditor;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    [CustomEditor(typeof(ERModularRoad))]
    public class ERModularRoadEditor : Editor
    {
        public ERModularRoad scr;
        public ERModularBase baseScript = null;
        public int sel = -1;
        public string parentName = "";

        public void OnEnable()
        {
            scr = (ERModularRoad)target;

            if (scr.transform.parent)
            {
                parentName = scr.transform.parent.name;

                // baseScript stays null without a grandparent, which hides the toolbar.
                if (scr.transform.parent.parent)
                {
                    baseScript = scr.transform.parent.parent.GetComponent<ERModularBase>();
                }
            }
        }

        public override void OnInspectorGUI()
        {
            GUILayout.Space(15);

            if (baseScript != null)
            {
                int oldsel = sel;
                // sel starts at -1, so no tab is highlighted until one is clicked.
                sel = GUILayout.Toolbar(sel, baseScript.menuTexs, GUILayout.Height(30));
                if (sel != -1)
                {
                    // The clicked index goes to the base object and becomes its active tab.
                    Selection.activeGameObject = baseScript.gameObject;
                    baseScript.toolbarInt = sel;
                }
            }

            GUILayout.Space(10);

            EditorGUILayout.HelpBox("\n  This script is used by EasyRoads3D,\n\n  Please do not remove! \n", MessageType.None, true);

            GUILayout.Space(50);
        }

        public void OnSceneGUI()
        {
            // Until terrainDone is set, each scene redraw snaps position and rotation to zero and
            // scale to one, assigning only when a value differs.
            if (!scr.baseScript.terrainDone)
            {
                if (scr.transform.position != Vector3.zero)
                {
                    scr.transform.position = Vector3.zero;
                }

                if (scr.transform.eulerAngles != Vector3.zero)
                {
                    scr.transform.eulerAngles = Vector3.zero;
                }

                if (scr.transform.localScale != new Vector3(1, 1, 1))
                {
                    scr.transform.localScale = new Vector3(1, 1, 1);
                }
            }
        }
    }
}
