/*
 * Shows a read-only summary of a side object: its name, its source object's name (or "none"), that
 * object's vertex count when it has a MeshFilter with a mesh, and a Close button. OODODODDCQ only
 * stores what it is given, and OnGUI reads nothing but the side object.
 */
using UnityEditor;
using UnityEngine;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    // Mesh editor window of a side object built from a source object.
    public class ProceduralSoGUIEditor : EditorWindow
    {
        public static ProceduralSoGUIEditor instance;
        public ERModularBase scr;
        public SideObject so;
        public GameObject so_go;
        public int index;

        public void OODODODDCQ(int _index, GameObject sso_go, ERModularBase baseScript, SideObject sideObject)
        {
            instance = this;
            index = _index;
            so_go = sso_go;
            scr = baseScript;
            so = sideObject;
        }

        void OnEnable()
        {
            instance = this;
        }

        void OnDestroy()
        {
            instance = null;
        }

        void OnGUI()
        {
            // Nothing is drawn until setup has supplied a side object.
            if (so == null) return;
            GUILayout.Label(so.name, EditorStyles.boldLabel);
            GameObject source = so.sourceObject;
            GUILayout.Label("Source Object: " + (source != null ? source.name : "none"));
            // These checks run in order, so a missing MeshFilter or mesh skips the vertex line
            // rather than throwing.
            if (source != null && source.GetComponent<MeshFilter>() != null && source.GetComponent<MeshFilter>().sharedMesh != null)
            {
                GUILayout.Label("Vertices: " + source.GetComponent<MeshFilter>().sharedMesh.vertexCount);
            }
            if (GUILayout.Button("Close")) Close();
        }
    }
}
