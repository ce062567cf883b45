/*
 * A UV editing window for sidewalks and crossings. OODODODDCQ builds an ERViewPane once, loads its
 * points from the given UVs and frames the view. OnGUI then draws a 265-pixel scrolling control
 * panel on the left and the pane to its right, plus an optional overlay for loading a reference
 * image and setting its scale and opacity. The constructor sets the static instance, which DoGUI
 * closes through and OnDestroy clears.
 */
using UnityEditor;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace EasyRoads3Dv3Editor {

	[System.Serializable()]
	public class SidewalkUVEditor : EditorWindow {

		public static SidewalkUVEditor instance;
		/// <summary>
		/// The view pane holds all edit state. OnGUI closes the window while it is null.
		/// </summary>
		public ERViewPane OQCQQCODOD;
		public int sideObject;
		public GameObject so_go;
		public GameObject OCODQQQQOQ;
		public string[] OODDOODOOC;
		public string[] QDOOOQOOQQQQD;
		public string[] OCCODDCQQQ;
		public Texture2D tex2d; 

		public float ODDDCCOCQC = 0.0f;
		public List<EasyRoads3Dv3.ERCrossingElement> OQCOCQOOOD = new List<EasyRoads3Dv3.ERCrossingElement>();
		public int ODQOCOOODQ = 0;
		public int OQDDCCCDQO = 0;

	
		/// <summary>
		/// The scroll offset of the left panel is kept between repaints.
		/// </summary>
		Vector2 scrollPos = new Vector2(0,0);
	
		void OnDestroy() {
			// Closing the window clears the selected UV node to -1 on the custom crossings editor
			// and repaints that editor's GUI so it stops showing the selection.
			if(OQCQQCODOD != null) {
				if(OQCQQCODOD.customCrossingsEditor != null) {
					OQCQQCODOD.customCrossingsEditor.selectedUVNode = -1;
					if(OQCQQCODOD.customCrossingsEditor.guiEditor!=null) {
						OQCQQCODOD.customCrossingsEditor.guiEditor.Repaint();
					}
				}
			}
			instance = null;
		}

		public void OODODODDCQ(int _index, GameObject sso_go, List<float> uvMain, Texture tex, EasyRoads3Dv3.ERCrossings crossingscr, EasyRoads3Dv3.ERSidewalkCorner corner, List<List<Vector3>> vList,
		                                 EasyRoads3Dv3.ERRoundabouts roundaboutscr, EasyRoads3Dv3.ERCrossingElement crossingElement, CustomCrossingsEditor cEditor, ObjectEditor1 sEditor, 
		                                 EasyRoads3Dv3.ERSideWalk sideWalk, EasyRoads3Dv3.ERRoadTypes roadType) 
		{
			// This is a 255 by 98 dark grey, opaque background for the image overlay box.
			// SetPixels needs one colour per texel, which is 255*98 = 24990 here.
			tex2d = new Texture2D(255,98);
			Color[] newPixels = new Color[255*98];
			for(int x=0; x<newPixels.Length; x++) {
				newPixels[x] = new Color(0.2f,0.2f,0.2f,1f);
			}
			tex2d.SetPixels(newPixels);
			tex2d.Apply();

			so_go = sso_go;
			ArrayList prefabs = new ArrayList();
			ArrayList materials = new ArrayList();
			ArrayList trafficObjects = new ArrayList();
			ArrayList prefabTypes = new ArrayList();
			bool sideRoad = false;


			// The pane is created only on the first call. Later calls reuse it and reset its
			// points, texture and editors.
			if(OQCQQCODOD == null) OQCQQCODOD = new ERViewPane(position,prefabs,materials,trafficObjects,prefabTypes,sideRoad,crossingscr,corner,roundaboutscr,crossingElement,sideWalk,roadType);
			OQCQQCODOD.points.Clear();
			// Each UV value becomes a point on the x axis. For example, [0, 0.25, 1] gives (0,0),
			// (0.25,0) and (1,0).
			for(int i = 0; i < uvMain.Count; i++) {
				OQCQQCODOD.points.Add(new Vector2(uvMain[i],0));
			}

			OQCQQCODOD.textureInfoFlag=false;
			index = _index;
			// The pane gets null when tex is not a Texture2D.
			OQCQQCODOD.tex = tex as Texture2D;

			if(cEditor != null) {
				OQCQQCODOD.customCrossingsEditor = cEditor;
				// When a custom crossings editor is given, crossingElement must not be null. An
				// empty hardEdge list gets one false per road shape vector, so hard-edge indices
				// match shape vectors.
				if(crossingElement.hardEdge.Count == 0) {
					for(int i = 0; i < crossingElement.roadShapeVecs.Count; i++) {
						crossingElement.hardEdge.Add(false);
					}
				}
			}
			OQCQQCODOD.objectEditor1 = sEditor;

			// The frame starts at the panel's right edge and covers the rest of the screen width.
			Rect rectFrame = new Rect(panelWidth,0,Screen.width-panelWidth,Screen.height);
			OQCQQCODOD.FrameSelected(rectFrame);

			OQCQQCODOD.CameraControl(vList);

			// This must run during a GUI event, because Event.current is used here.
			Event.current.Use();
		}

		private float panelWidth = 265f;
		public static bool OQQOOQOCDC;

		/// <summary>
		/// A window left without a pane, for example one that never went through setup, closes
		/// itself.
		/// </summary>
		void OnGUI() {
			if(OQCQQCODOD==null) {
				Close();
				return;
			}
			GUILayout.Space(-25);
			Rect rect = new Rect(panelWidth,0,Screen.width-panelWidth,Screen.height);

			scrollPos = EditorGUILayout.BeginScrollView(scrollPos, GUILayout.Width(panelWidth),GUILayout.Height(Screen.height-25));
			DoGUI();
			EditorGUILayout.EndScrollView();

			OQCQQCODOD.OnGUI(rect);

			// Framing is redone only while the public static flag is false, and the flag is set
			// true here.
			if(OQQOOQOCDC==false) {
				OQQOOQOCDC=true;
				rect = new Rect(panelWidth,0,Screen.width-panelWidth,Screen.height);
				OQCQQCODOD.FrameSelected(rect);
				Event.current.Use();
			}

			// The image overlay is shown only when OOOCDODQOC is true, and it starts false.
			if(OOOCDODQOC==true) {
				GUILayout.BeginArea(new Rect(Screen.width-260,30,250, 100));
				GUILayout.Box(tex2d,GUILayout.MinWidth(250),GUILayout.MaxWidth(250),GUILayout.Height(165));
				GUILayout.Space(-150);

				GUILayout.BeginArea(new Rect(10,10,230,150));
				EditorGUILayout.BeginHorizontal();
				if(GUILayout.Button("Load Image",GUILayout.Width(125))) {
					string path = EditorUtility.OpenFilePanel("Overwrite with png","","png");
					// A cancelled file dialog returns an empty path, so nothing is loaded.
					if(path.Length!=0) {
						using(WWW www = new WWW("file://" + path)) {
							Texture2D wwwTex = www.texture;
							// The downloaded image is copied into a new texture of the same size,
							// and the temporary texture is then destroyed.
							OQCQQCODOD.tex = new Texture2D(wwwTex.width, wwwTex.height);
							www.LoadImageIntoTexture(OQCQQCODOD.tex);
							DestroyImmediate(wwwTex);
						}
					}
				}
				if(GUILayout.Button("X",GUILayout.Width(25))) {
					OQCQQCODOD.tex = null;
				}
				EditorGUILayout.EndHorizontal();

				GUILayout.Space(10);
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label(new GUIContent("Scale: ",""),GUILayout.Width(75));
				OQCQQCODOD.texScale = EditorGUILayout.FloatField(OQCQQCODOD.texScale,GUILayout.Width(150));
				EditorGUILayout.EndHorizontal();

				float preValue = OQCQCDCOOD;
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label(new GUIContent("Opacity: ",""),GUILayout.Width(75));
				OQCQCDCOOD =EditorGUILayout.Slider(OQCQCDCOOD,0f,1f,GUILayout.Width(150));EditorGUILayout.EndHorizontal();
				// The overlay colour is rebuilt only when the slider moves, as white with the
				// chosen alpha.
				if(preValue!=OQCQCDCOOD) OQCQQCODOD.imageColor = new Color(1,1,1,OQCQCDCOOD);
				GUILayout.EndArea();
				GUILayout.EndArea();
			}
		}

		void DoGUI(){
			GUILayout.Space(10);
			string boxText = "";
			GUILayout.Box(boxText,GUILayout.MinWidth(panelWidth-10),GUILayout.MaxWidth(panelWidth-10),GUILayout.Height(100));
			GUILayout.Space(-100);
			OQCQQCODOD.scenecam = EditorGUILayout.Toggle(new GUIContent("  Interactive Scene Cam",""),OQCQQCODOD.scenecam);

			GUILayout.Space(10);
			// There are three cases. With no crossing element and texture info off, a mirror
			// button is shown. With a crossing element and texture info off, the planar and source
			// UV buttons and the hard-edge toggle are shown. With texture info on, a 60-pixel
			// spacer is drawn instead.
			if(OQCQQCODOD.crossingElement==null && OQCQQCODOD.textureInfoFlag==false) {
				EditorGUILayout.BeginHorizontal();
				GUILayout.Space(10);
				if(GUILayout.Button("Mirror Left UVs",GUILayout.Width(235))) {
					OQCQQCODOD.MirrorUVs();
				}
				EditorGUILayout.EndHorizontal();
			}else if(OQCQQCODOD.textureInfoFlag==false){
				EditorGUILayout.BeginHorizontal();
				GUILayout.Space(10);
				if(GUILayout.Button("Planar UVs",GUILayout.Width(235))) {
					OQCQQCODOD.PlanarUVs();
				}
				EditorGUILayout.EndHorizontal();
				EditorGUILayout.BeginHorizontal();
				GUILayout.Space(10);
				if(GUILayout.Button("Copy UVs from Source Mesh",GUILayout.Width(235))) {
					OQCQQCODOD.SourceUVs();
				}
				EditorGUILayout.EndHorizontal();

				// Any exception here closes the window, for example from a selectedConnection
				// outside crossingElements.
				try{
					if(OQCQQCODOD.customCrossingsEditor!=null) {
						EasyRoads3Dv3.ERCrossingElement crossingElement = OQCQQCODOD.customCrossingsEditor.crossingElements[OQCQQCODOD.customCrossingsEditor.selectedConnection];
						GUILayout.Space(5);

						// With no node selected (-1), or an index past hardEdge, a disabled dummy
						// toggle is drawn. GUI.enabled is restored further down.
						if(OQCQQCODOD.selectedNode==-1 || OQCQQCODOD.selectedNode>=crossingElement.hardEdge.Count){
							GUI.enabled = false;
							EditorGUILayout.Toggle(new GUIContent("  Hard Edge ",""),false);
						}else{
							crossingElement.hardEdge[OQCQQCODOD.selectedNode] = EditorGUILayout.Toggle(new GUIContent("  Hard Edge ",""),crossingElement.hardEdge[OQCQQCODOD.selectedNode]);
						}
						
					}
				}catch{instance.Close();}
			}else{
				GUILayout.Space(60);
			}
			GUILayout.Space(10);
			EditorGUILayout.BeginHorizontal();
			GUILayout.Space(170);

			GUI.enabled = true;
			if(GUILayout.Button("Close",GUILayout.Width(85))) {
				instance.Close();
			}
			EditorGUILayout.EndHorizontal();

			GUILayout.Space(5);

			GUI.enabled = true;
			// Any control changed during this pass marks the pane as changed.
			if(GUI.changed) {
				OQCQQCODOD.isChanged = true;
			}

			// The two black lines at x = 265 and 264 form the panel divider.
			Handles.color = Color.black;
			Handles.DrawLine(new Vector2(panelWidth,0),new Vector2(panelWidth,Screen.height));
			Handles.DrawLine(new Vector2(panelWidth-1,0),new Vector2(panelWidth-1,Screen.height));
			// The mouse position is rounded to three decimals. For example, 0.12345 becomes
			// 123.45, then 123, then 0.123.
			string mx = (Mathf.Round(OQCQQCODOD.moussePos.x*1000.0f)/1000.0f).ToString();
			string my = (Mathf.Round(OQCQQCODOD.moussePos.y*1000.0f)/1000.0f).ToString();
			
			Handles.color = Color.white;
			GUI.Label(new Rect(Screen.width-150,Screen.height-45,180,20),"X: "+mx);
			GUI.Label(new Rect(Screen.width-75,Screen.height-45,180,20)," Y: "+my);

		}

		public static int OQCDQOQQDD=0;
		public SidewalkUVEditor() {
			instance = this;
		}
		public bool OOOCDODQOC = false;
		public float OQCQCDCOOD = 0.5f;
		public int index = -1;
	}
}
