/*
 * Editor window that saves a connection prefab as a new prefab. The three-argument OODODODDCQ
 * stores the window as instance, along with the index and the network script. It then picks the
 * prefab to show and hands that prefab's ERCrossingPrefabs to customCrossingsEditor. OnGUI shows
 * the prefab name and the editor's connection count, and saves an instantiated copy under the
 * typed name. The static instance points at this window while it is enabled and is cleared when
 * the window is destroyed.
 */
using UnityEditor;
using UnityEngine;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    // Custom connection prefab window: edits a copy of a connection prefab and saves it as a new dynamic prefab.
    public class ERCustomPrefabWindow : EditorWindow
    {
        public static ERCustomPrefabWindow instance;
        public ERModularBase scr;
        public GameObject tempPrefab;
        public GameObject newConnectionPrefab;
        public int newConnectionFlag;
        public int index;
        public string prefabName = "";
        public CustomCrossingsEditor customCrossingsEditor = new CustomCrossingsEditor();

        /// <summary>
        /// Picks the prefab in a fixed order. A pending newConnectionPrefab is taken first and
        /// cleared so it is used only once, and then a non-null go overrides it. With neither, the
        /// method returns before touching the name or the crossings editor. prefabName is filled
        /// from the prefab only while it is still empty, so a name typed earlier survives.
        /// </summary>
        public void OODODODDCQ(int _index, GameObject go, ERModularBase baseScript)
        {
            instance = this;
            index = _index;
            scr = baseScript;
            if (newConnectionPrefab != null)
            {
                tempPrefab = newConnectionPrefab;
                newConnectionPrefab = null;
            }
            if (go != null) tempPrefab = go;
            if (tempPrefab == null) return;
            if (prefabName == "") prefabName = tempPrefab.name;
            ERCrossingPrefabs prefab = tempPrefab.GetComponent<ERCrossingPrefabs>();
            if (prefab != null) customCrossingsEditor.OODODODDCQ(prefab, null);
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
            if (tempPrefab == null)
            {
                GUILayout.Label("Select a connection prefab in the scene");
                return;
            }
            GUILayout.Label(tempPrefab.name, EditorStyles.boldLabel);
            GUILayout.Label("Connections: " + customCrossingsEditor.crossingElements.Count);
            prefabName = EditorGUILayout.TextField("Prefab Name", prefabName);
            // With an empty name the save button is drawn disabled; GUI.enabled is turned back on
            // after the button so the controls drawn later are not greyed out.
            if (prefabName == "") GUI.enabled = false;
            if (GUILayout.Button("Save Custom Prefab"))
            {
                // ERConnectionsEditor.CreatePrefab receives an instantiated copy, not tempPrefab
                // itself, together with the typed name; the asset database is refreshed afterward
                // and newConnectionFlag goes back to 0.
                GameObject copy = Instantiate(tempPrefab) as GameObject;
                ERConnectionsEditor.CreatePrefab(prefabName, "", copy);
                AssetDatabase.Refresh();
                newConnectionFlag = 0;
            }
            GUI.enabled = true;
        }
    }
}
