/*
 * Loads a side object's 2D shape into an ObjectEditor1 and stamps the object as changed whenever
 * that editor reports an edit. OODODODDCQ has to run before anything is drawn, because OnGUI
 * returns early while the editor or side object is null. The static instance is set on setup and
 * on enable, and cleared on destroy.
 */
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    // Shape editor window of a procedural side object: edits its node list and uvs in an ObjectEditor1.
    public class ProceduralObjectsEditor : EditorWindow
    {
        public static ProceduralObjectsEditor instance;
        public ObjectEditor1 objectEditor;
        public SideObject so;
        public int soIndex = -1;

        public void OODODODDCQ(int index, SideObject sideObject)
        {
            instance = this;
            soIndex = index;
            so = sideObject;
            // The side object's lists are replaced with empty ones when null, so the editor is
            // always given lists.
            if (so.nodeList == null) so.nodeList = new List<Vector2>();
            if (so.uvList == null) so.uvList = new List<float>();
            // Each node gets one entry in every per-node list: not snapped, weight 0 and white.
            List<bool> snaps = new List<bool>();
            List<float> weights = new List<float>();
            List<Color> colors = new List<Color>();
            for (int i = 0; i < so.nodeList.Count; i++)
            {
                snaps.Add(false);
                weights.Add(0f);
                colors.Add(Color.white);
            }
            objectEditor = new ObjectEditor1(new Rect(0, 0, position.width, position.height), so.nodeList, so.uvList, snaps, weights, colors, false);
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
            if (objectEditor == null || so == null) return;
            // UpdateTimeStamp runs only in passes where the editor's OnGUI returns true.
            if (objectEditor.OnGUI(new Rect(0, 0, position.width, position.height), this))
            {
                so.UpdateTimeStamp();
            }
        }
    }
}
