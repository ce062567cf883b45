/*
 * An editor window for editing UV points. A fixed-width left panel holds scrollable controls, and
 * the object in ODQQODDDQO draws an interactive canvas to its right. ODQOODCDCD must run first: it
 * creates or reuses that object, loads the UV points, texture and editor references, and frames
 * the view. OnGUI closes the window when that object is missing. The static instance field points
 * at the most recently constructed window and is cleared in OnDestroy. An optional overlay lets
 * the user load a PNG as a reference image and set its scale and opacity.
 */
using UnityEngine;
using UnityEditor;
using System;
using EasyRoads3Dv3;


namespace EasyRoads3Dv3Editor
{
    [Serializable]
    public class OCDOQQQQDD : EditorWindow
    {
        /// <summary>
        /// Set by the constructor and cleared in OnDestroy. OnGUI and DoGUI close the window
        /// through this field, so it must refer to the open window.
        /// </summary>
        public static OCDOQQQQDD instance;
        /// <summary>
        /// Created once in ODQOODCDCD and reused on later calls, so the constructor arguments
        /// passed there only take effect on the first call.
        /// </summary>
        public OCQQQODDQD ODQQODDDQO;
        public int sideObject;
        public GameObject so_go;
        public GameObject OODQDCOCOD;
        public string[] OQCOQOCDCC;
        public string[] QDOOOQOOQQQQD;
        public string[] OQCOCOCOQO;
        public float OQQDOOCCOO = 0;
        public System.Collections.Generic.List<ERCrossingElement> OCOCOCQCQD = new System.Collections.Generic.List<ERCrossingElement>();
        public int ODQDCCODOQ = 0;
        public Texture2D tex2d;
        public int OOOCQCOOQQ = 0;
        /// <summary>
        /// Scroll offset of the left control panel, carried from one OnGUI pass to the next.
        /// </summary>
        Vector2 scrollPos = new Vector2(0, 0);

        /// <summary>
        /// Static, so every window shares it. Once it is true, OnGUI stops reframing the canvas,
        /// and no shown code sets it back to false.
        /// </summary>
        public static bool ODDCQCCQQC;
        /// <summary>
        /// When true, OnGUI draws the reference image overlay in the top-right corner.
        /// </summary>
        public bool ODDCQQODOQ = false;

        /// <summary>
        /// Opacity of the reference image, kept in the range 0 to 1 by the slider in OnGUI.
        /// </summary>
        public float OOOOQQCCQC = 0.5f;
        /// <summary>
        /// Stays -1 until ODQOODCDCD stores the caller's index.
        /// </summary>
        public int index = -1;
        /// <summary>
        /// Width in pixels of the left control panel. The canvas starts at this x and fills the
        /// rest of the window.
        /// </summary>
        float stageSelectionGridWidth = 265;
        
        public OCDOQQQQDD()
        {
            instance = this;
        }

        /// <summary>
        /// Clears the crossings editor's selected UV node and repaints its GUI so no stale
        /// selection stays visible, then drops the static instance.
        /// </summary>
        void OnDestroy()
        {
            if (ODQQODDDQO != null)
            {
                if (ODQQODDDQO.customCrossingsEditor != null)
                {
                    ODQQODDDQO.customCrossingsEditor.selectedUVNode = -1;
                    if (ODQQODDDQO.customCrossingsEditor.guiEditor != null)
                    {
                        ODQQODDDQO.customCrossingsEditor.guiEditor.Repaint();
                    }
                }
            }

            instance = null;
        }

        /// <summary>
        /// Starts an editing session. It builds the overlay background, fills the canvas object
        /// with the UVs from uvMain, and attaches the texture and editor references. It then frames
        /// the canvas and passes vList to the camera. It must be called during a GUI event because
        /// it consumes Event.current.
        /// </summary>
        public void ODQOODCDCD(int _index, GameObject sso_go, System.Collections.Generic.List<float> uvMain, Texture tex, ERCrossings crossingscr, ERSidewalkCorner corner, System.Collections.Generic.List<System.Collections.Generic.List<Vector3>> vList, ERRoundabouts roundaboutscr, ERCrossingElement crossingElement, CustomCrossingsEditor cEditor, ObjectEditor1 sEditor, ERSideWalk sideWalk, ERRoadTypes roadType)
        {
            // A 255 x 98 texture holds 255 * 98 = 24990 pixels, which matches the array length
            // that SetPixels needs. Every pixel is opaque dark grey and serves as the overlay's
            // background box.
            tex2d = new Texture2D(255, 98);
            Color[] _pixels = new Color[24990];
            int i = 0;
            for (; i < _pixels.Length; i++) _pixels[i] = new Color(0.2f, 0.2f, 0.2f, 1f);
            tex2d.SetPixels(_pixels);
            tex2d.Apply();

            so_go = sso_go;

            // These lists and _ml go to the constructor empty and false; they are only used when
            // the canvas object is first created.
            System.Collections.ArrayList _bnv = new System.Collections.ArrayList();
            System.Collections.ArrayList _mbli = new System.Collections.ArrayList();
            System.Collections.ArrayList _mbri = new System.Collections.ArrayList();
            System.Collections.ArrayList _mbnv = new System.Collections.ArrayList();
            System.Collections.ArrayList _c = new System.Collections.ArrayList();
            System.Collections.ArrayList _ci = new System.Collections.ArrayList();
            System.Collections.ArrayList _cvs = new System.Collections.ArrayList();
            System.Collections.ArrayList _vttc = new System.Collections.ArrayList();
            bool _ml = false;

            if (ODQQODDDQO == null)
            {

                // position is this window's rect at the moment of creation.
                ODQQODDDQO = new OCQQQODDQD(position, _c, _ci, _cvs, _vttc, _ml, crossingscr, corner, roundaboutscr, crossingElement, sideWalk, roadType);
            }

            // The list is cleared first so repeated calls replace rather than append. Each UV
            // value becomes the point (u, 0): uvMain {0.1, 0.5} gives (0.1, 0) and (0.5, 0).
            ODQQODDDQO.points.Clear();
            i = 0;
            for (; i < uvMain.Count; i++)
            {
                ODQQODDDQO.points.Add(new Vector2(uvMain[i], 0));
            }

            ODQQODDDQO.textureInfoFlag = false;

            index = _index;
            // The as cast leaves tex null when the texture passed in is not a Texture2D.
            ODQQODDDQO.tex = tex as Texture2D;

            if (cEditor != null)
            {
                ODQQODDDQO.customCrossingsEditor = cEditor;
                // crossingElement must be non-null whenever cEditor is. When it has no hard-edge
                // flags yet, one false flag is added per road shape vector, so DoGUI can index
                // hardEdge with the same node numbers.
                if (crossingElement.hardEdge.Count == 0)
                {
                    i = 0;
                    for (; i < crossingElement.roadShapeVecs.Count; i++)
                    {
                        crossingElement.hardEdge.Add(false);
                    }
                }
            }
            ODQQODDDQO.objectEditor1 = sEditor;
            // The canvas rect covers everything to the right of the control panel.
            Rect _canvasRect = new Rect(stageSelectionGridWidth, 0, Screen.width - stageSelectionGridWidth, Screen.height);
            ODQQODDDQO.FrameSelected(_canvasRect);
            ODQQODDDQO.CameraControl(vList);

            // Consumes the event so no other control reacts to the click that opened this session.
            Event.current.Use();
        }

        /// <summary>
        /// Draws the control panel inside a scroll view, then the canvas beside it. On the first
        /// pass, while the shared flag is false, it also reframes the canvas.
        /// </summary>
        void OnGUI()
        {
            if (ODQQODDDQO == null)
            {
                instance.Close();
                return;
            }

            // Pulls the layout up 25 pixels; the scroll view height is reduced by the same 25.
            GUILayout.Space(-25);
            Rect _canvasRect = new Rect(stageSelectionGridWidth, 0, Screen.width - stageSelectionGridWidth, Screen.height);
            scrollPos = EditorGUILayout.BeginScrollView(scrollPos, GUILayout.Width(stageSelectionGridWidth), GUILayout.Height(Screen.height-25));
            
            DoGUI();
            EditorGUILayout.EndScrollView();
            // The canvas is drawn after the panel, in the area to its right.
            ODQQODDDQO.OnGUI(_canvasRect);

            // Framing is done once, after the first full draw, when the window size is known.
            if (!ODDCQCCQQC)
            {
                ODDCQCCQQC = true;
                _canvasRect = new Rect(stageSelectionGridWidth, 0, Screen.width - stageSelectionGridWidth, Screen.height);
                ODQQODDDQO.FrameSelected(_canvasRect);
                Event.current.Use();
            }

            if (ODDCQQODOQ)
            {
                // Overlay area anchored 260 pixels in from the right edge; its box is drawn first,
                // and the inner area is shifted up over it.
                GUILayout.BeginArea(new Rect(Screen.width - 260, 30, 250, 100));
                GUILayout.Box(tex2d, GUILayout.MinWidth(250), GUILayout.MaxWidth(250), GUILayout.Height(165));
                GUILayout.Space(-150);
                GUILayout.BeginArea(new Rect(10, 10, 230, 150));

                EditorGUILayout.BeginHorizontal();
                if (GUILayout.Button("Load Image", GUILayout.Width(125)))
                {
                    // OpenFilePanel returns an empty string when the user cancels, and the length
                    // check then skips loading.
                    string file_path = UnityEditor.EditorUtility.OpenFilePanel("Overwrite with png", "", "png");
                    if (file_path.Length != 0)
                    {
                        using (WWW www = new WWW("file://" + file_path))
                        {
                            Texture2D _wwwTex = www.texture;
                            ODQQODDDQO.tex = new Texture2D(_wwwTex.width, _wwwTex.height);
                            www.LoadImageIntoTexture(ODQQODDDQO.tex);
                            DestroyImmediate(_wwwTex);
                        }
                    }
                }
                // Removes the reference image from the canvas.
                if (GUILayout.Button("X", GUILayout.Width(25)))
                {
                    ODQQODDDQO.tex = null;
                }
                EditorGUILayout.EndHorizontal();

                GUILayout.Space(10);

                EditorGUILayout.BeginHorizontal();
                GUIContent titleContent7 = new GUIContent("Scale: ", "");
                GUILayout.Label(titleContent7, GUILayout.Width(75f));
                ODQQODDDQO.texScale = EditorGUILayout.FloatField(ODQQODDDQO.texScale, GUILayout.Width(150));
                EditorGUILayout.EndHorizontal();

                float _oldopa = OOOOQQCCQC;
                EditorGUILayout.BeginHorizontal();
                GUIContent titleContent8 = new GUIContent("Opacity: ", "");
                GUILayout.Label(titleContent8, GUILayout.Width(75f));
                OOOOQQCCQC = EditorGUILayout.Slider(OOOOQQCCQC, 0f, 1f, GUILayout.Width(150));
                EditorGUILayout.EndHorizontal();

                // imageColor is rebuilt only when the slider value changed; it is white with the
                // chosen alpha.
                if (_oldopa != OOOOQQCCQC) ODQQODDDQO.imageColor = new Color(1, 1, 1, OOOOQQCCQC);
                GUILayout.EndArea();
                GUILayout.EndArea();

            }
        }

        /// <summary>
        /// Fills the left panel. Which buttons appear depends on whether a crossing element is set
        /// and on textureInfoFlag. Any edit made this pass marks the canvas object as changed.
        /// </summary>
        void DoGUI()
        {
            GUILayout.Space(10);
            string _img = "";
            // An empty box acts as a 100-pixel background; the negative space then draws the
            // following controls over it.
            GUILayout.Box(_img, GUILayout.MinWidth(stageSelectionGridWidth - 10), GUILayout.MaxWidth(stageSelectionGridWidth - 10), GUILayout.Height(100));
            GUILayout.Space(-100);

            ODQQODDDQO.scenecam = EditorGUILayout.Toggle(new GUIContent("  Interactive Scene Cam", ""), ODQQODDDQO.scenecam);
            GUILayout.Space(10);

            // With no crossing element, only Mirror Left UVs is offered. With one, the planar,
            // source-copy and hard-edge controls appear. When textureInfoFlag is set, 60 pixels of
            // blank space keep the Close button in place.
            if (ODQQODDDQO.crossingElement == null && !ODQQODDDQO.textureInfoFlag)
            {
                EditorGUILayout.BeginHorizontal();
                GUILayout.Space(10);
                if (GUILayout.Button("Mirror Left UVs", GUILayout.Width(235)))
                {
                    ODQQODDDQO.MirrorUVs();
                }
                EditorGUILayout.EndHorizontal();
            }
            else if(!ODQQODDDQO.textureInfoFlag)
            {
                EditorGUILayout.BeginHorizontal();
                GUILayout.Space(10);
                if (GUILayout.Button("Planar UVs", GUILayout.Width(235)))
                {
                    ODQQODDDQO.PlanarUVs();
                }
                EditorGUILayout.EndHorizontal();

                EditorGUILayout.BeginHorizontal();
                GUILayout.Space(10);
                if (GUILayout.Button("Copy UVs from Source Mesh", GUILayout.Width(235)))
                {
                    ODQQODDDQO.SourceUVs();
                }
                EditorGUILayout.EndHorizontal();
                try
                {
                    if (ODQQODDDQO.customCrossingsEditor != null)
                    {
                        // Any exception in this block, such as an out-of-range selectedConnection,
                        // closes the window instead of breaking the GUI pass.
                        ERCrossingElement _cEl = ODQQODDDQO.customCrossingsEditor.crossingElements[ODQQODDDQO.customCrossingsEditor.selectedConnection];
                        GUILayout.Space(5);
                        // The toggle is shown disabled when no node is selected or the node index
                        // is beyond the flag list. GUI.enabled stays false until it is reset
                        // before the Close button.
                        if (ODQQODDDQO.selectedNode == -1 || ODQQODDDQO.selectedNode >= _cEl.hardEdge.Count)
                        {
                            GUI.enabled = false;
                            EditorGUILayout.Toggle(new GUIContent("  Hard Edge ", ""), false);
                        }
                        else
                        {
                            // Writes the toggle result straight back into the selected node's
                            // hard-edge flag.
                            _cEl.hardEdge[ODQQODDDQO.selectedNode] = EditorGUILayout.Toggle(new GUIContent("  Hard Edge ", ""), _cEl.hardEdge[ODQQODDDQO.selectedNode]);
                        }
                    }
                }
                catch
                {
                    instance.Close();
                }
            }
            else
            {
                GUILayout.Space(60);
            }

            GUILayout.Space(10);
            EditorGUILayout.BeginHorizontal();

            GUILayout.Space(170);

            // Re-enabled here so the Close button is always clickable, even after the disabled
            // Hard Edge toggle.
            GUI.enabled = true;
            if (GUILayout.Button("Close", GUILayout.Width(85)))
            {
                instance.Close();
            }
            EditorGUILayout.EndHorizontal();

            GUILayout.Space(5);

            if (!ODQQODDDQO.isChanged) GUI.enabled = false;
            GUI.enabled = true;
            // GUI.changed is true if any control above changed this pass.
            if (GUI.changed)
            {
                ODQQODDDQO.isChanged = true;
            }


            // Two black lines at x = width and width - 1 form a 2-pixel separator between the
            // panel and the canvas.
            Handles.color = Color.black;
            Handles.DrawLine(new Vector2(stageSelectionGridWidth, 0), new Vector2(stageSelectionGridWidth, Screen.height));
            Handles.DrawLine(new Vector2(stageSelectionGridWidth-1, 0), new Vector2(stageSelectionGridWidth-1, Screen.height));

            // Mouse coordinates are rounded to three decimals: 0.12345 becomes 123.45, which
            // rounds to 123 and divides to 0.123.
            string _w = (Mathf.Round(ODQQODDDQO.moussePos.x * 1000) / 1000).ToString();
            string _h = (Mathf.Round(ODQQODDDQO.moussePos.y * 1000) / 1000).ToString();

            Handles.color = Color.white;
            GUI.Label(new Rect(Screen.width - 150, Screen.height - 45, 180, 20), "X: " + _w);
            GUI.Label(new Rect(Screen.width - 75, Screen.height - 45, 180, 20), " Y: " + _h);
        }

        public static int OODOQDOOCD = 0;
    }
}
