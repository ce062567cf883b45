/*
 * Holds the editor state and helpers for a 2D shape view in which prefab meshes are traced into
 * flat outlines, selected, and turned into crossing connections. A pan/zoom matrix built from
 * scrollPos (pixel offset) and scrollPos2 (pixels per unit, negative y so up is up) maps
 * shape-space points to GUI pixels for the grid, the node curve, the object outlines and the
 * drag-selection box. Tracing flattens a GameObject's meshes onto one axis plane into
 * meshVecs/meshEdges, copies them into the rotatable stageVecs, and keeps rarely shared vertices
 * as the outer set. A rectangle selection of outer vertices becomes an ordered connection on
 * crossingElements[selectedConnection], which then gets a road profile, centre and control points,
 * a four-corner blend zone and per-vertex weights that the blend slider uses to shift vertices.
 * Further helpers derive U coordinates for the shape, rebuild settings from "-~-" separated
 * strings, edit edge index lists, and aim the last active SceneView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEditor;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor{
	/// <summary>
	/// Many methods index crossingElements[selectedConnection] and
	/// objectSettingsArray[selectedShape] without range checks, so both indices must point at
	/// existing entries before those methods run.
	/// </summary>
	[Serializable]
	public class OOQQQODCOC{
		public string[] shapeNameStrArray;
		/// <summary>
		/// Grid colours read by DrawGrid: EVERELines and EVERECells for the vertical and horizontal
		/// zero lines, EVERESubLines for every fifth line, EVEREPartition for the rest, and
		/// EVERELabelColor for the value labels. All are semi-transparent so shapes drawn over the
		/// grid stay visible.
		/// </summary>
		private static Color EVERECells         	= new Color(1,0,0,0.4f);
		private static Color EVERELines      		= new Color(1,0,0,0.4f);
		private static Color EVERESubLines         	= new Color(0.3f,0.3f,0.3f,0.4f);
		private static Color EVEREPartition      	= new Color(0.4f,0.4f,0.4f,0.15f);
		private static Color EVERELabelColor         = new Color(0,0,0,0.4f);
		
		private static Color mcurveColor      		= new Color(0.0f, 1.0f, 0.0f, 0.9f);
		private static Color mbackColor         	= new Color(0.0f, 0.0f, 0.0f, 1.0f);
		
		private static Color boxColor = new Color(1f,1f,1f,0.9f);
		private static Color boxInsideColor = new Color(0.35f,0.35f,0.35f,0.7f);
		public  Vector2 addFaceP1Vec;
		public  Vector2 addFaceP2Vec;
		public string[] traceObjectStrings;
		public Texture2D tex;
		public Texture2D texAlpha;
		public Rect rect;
		public ERCrossingPrefabs prefabsScript;
		public ERCrossings crossingscr;
		public ERRoundabouts roundaboutscr;
		public ERSidewalkCorner cornerScr;
		public ERCrossingElement crossingElement;
		public ERSideWalk sideWalk;
		public ERRoadTypes roadType;
		public ERDecal decal;
		public Texture lockedTexture;
		public CustomCrossingsEditor customCrossingsEditor;
		public ERExitRoad exitRoad;
		public ERModularBase baseScript;
		public ObjectEditor1 objectEditor1;
		private Vector2 savedPos;
		
		private static Color faceBoxColor = new Color(0.3f,0.35f,0.45f,1f);
		private static Color faceBoxInsideColor = new Color(0.3f,0.35f,0.45f,0.5f);
		private static Color objectEdgeColor = new Color(0.3f,0.3f,0.3f,0.3f);
		private static Color selObjectEdgeColor = new Color(0.15f,0.15f,0.15f,0.7f);
		private static Color uvSelColor = new Color(0.25f,0.78f,0.26f,1f);
		
		private static Color boundColor = new Color(0.35f,0.5f,0.9f,0.35f);
		public Color m_CurveColor = new Color( 0f, 0f, 0f, 1f );
		/// <summary>
		/// points holds the editable nodes in shape space; DrawCurve draws each with a disc and a
		/// guide line up to y = 1, or in rectangleMode reads them in pairs as opposite rectangle
		/// corners. The UV methods write U values into the x of these entries. points2 is a second
		/// row of nodes, each drawn with a guide line across to x = 1.
		/// </summary>
		public List<Vector2> points    = new List<Vector2>();
		public List<Vector2> points2    = new List<Vector2>();
		public ArrayList smoothArray   = new ArrayList();
		public ArrayList edgeArray   = new ArrayList();
		public ArrayList uvArray   = new ArrayList();
		/// <summary>
		/// Per-shape containers, all indexed by shape number: pointsContainer holds one ArrayList
		/// of Vector2 per shape, the object containers hold asset GUID strings (empty when none),
		/// and shapeNameContainer and snapVerticesContainer are padded by OQDCQDCDCO to at least
		/// the number of shapes.
		/// </summary>
		public ArrayList pointsContainer   = new ArrayList();
		public ArrayList smoothContainer   = new ArrayList();
		public ArrayList edgeContainer   = new ArrayList();
		public ArrayList uvContainer   = new ArrayList();
		public ArrayList shapeNameContainer   = new ArrayList();
		public ArrayList startObjectsContainer   = new ArrayList();
		public ArrayList endObjectsContainer   = new ArrayList();
		public ArrayList connectionObjectsContainer   = new ArrayList();
		public ArrayList objectsMaterialContainer   = new ArrayList();
		public ArrayList snapVerticesContainer   = new ArrayList();
		
		/// <summary>
		/// Selection indices use -1 for nothing selected. selectedEdge is compared in DrawCurve
		/// with the position of a pair's first index in the flat edge array (0, 2, 4 ...), not with
		/// a pair count.
		/// </summary>
		public int selectedNode = -1;
		public int selectedNode2 = -1;
		public int selectedEdge = -1;
		
		
		/// <summary>
		/// Two outer-vertex indices that DrawCurve paints green in addition to the connection
		/// vertices.
		/// </summary>
		public int selectedFaceNode1 = -1;
		public int selectedFaceNode2 = -1;
		
		public bool isChanged = false;
		private bool dragSelection = false;
		private Vector2 mouseDown = Vector2.zero;
		public bool closed = false;
		public bool addEdge = false;
		/// <summary>
		/// Indices into tmpStageOuterVecs picked by rectangle selection; OQCDQQQCCQ appends to it
		/// without clearing, so earlier picks stay part of the next connection.
		/// </summary>
		public List<int> selectedNodes = new List<int>();
		private bool dragEditNode = false;
		
		public bool autoAverageUVs = true;
		public bool autoAddFaces = true;
		public int selectedShape = 0;
		
		public Vector2 moussePos = Vector2.zero;
		public Vector2 oldMousePos = Vector2.zero;
		public bool snapNodes = true;
		
		
		
		public int traceObjectInt = 0;
		
		public ArrayList objectsVectorContainer = new ArrayList();
		public ArrayList objectsFacesContainer = new ArrayList();
		/// <summary>
		/// Editor copies of the selected shape's start-object settings, filled by ODQDCQODOC.
		/// </summary>
		public int traceAxis = 1;
		public bool mirrorHorizontally = false;
		public bool mirrorVertically = false;
		public bool mirrorZ = false;
		public Vector2 offSet = Vector2.zero;
		public bool flipObjectFaces = false;
		
		/// <summary>
		/// One ObjectSettingsClass per shape, holding the traced start, end and connection outlines
		/// plus their per-object flags.
		/// </summary>
		public List<ObjectSettingsClass> objectSettingsArray = new List<ObjectSettingsClass>();
		
		/// <summary>
		/// Global draw toggles checked by DrawCurve; OQDCQDCDCO copies shape 0's per-object flags
		/// into them. FindClosestNodeExt checks the per-object flags instead.
		/// </summary>
		public bool drawStartObject = true;
		public bool drawEndObject = true;
		public bool drawConnectionObject = true;
		
		/// <summary>
		/// selObjectShapeItem picks which outline of shape selObjectShape is highlighted: 0 start,
		/// 1 end, 2 connection, -1 none.
		/// </summary>
		public int selObjectShapeItem = -1;
		public int selObjectShape    = -1;
		
		public bool texAlphaFlag = false;
		
		public Color imageColor = new Color(1,1,1,1);
		public float texScale = 1f;
		
		
		public float ODQQCOQCCO = 0.5f;
		public bool OCOOCCOCOC = false;
		/// <summary>
		/// Horizontal offset, in shape units, of the second guide line drawn for nodes flagged in
		/// hardEdge.
		/// </summary>
		public float hardEdgePadding = 0f;
		/// <summary>
		/// One flag per entry of points; DrawCurve reads hardEdge[i] for every node outside
		/// rectangleMode, so it must be at least as long as points.
		/// </summary>
		public List<bool> hardEdge = new List<bool>();
		/// <summary>
		/// meshVecsV3 holds the traced meshes' local-space vertices, appended in trace order like
		/// meshVecs. meshVecs and meshEdges are the combined 2D
		/// projection and the flat vertex-index pairs of all traced meshes.
		/// </summary>
		public Vector3[] meshVecsV3 = new Vector3[0];
		public Vector2[] meshVecs = new Vector2[0];
		public int[] meshEdges = new int[0];
		
		/// <summary>
		/// stageVecs and tmpStageOuterVecs are the displayed, rotated copies of meshVecs and
		/// stageOuterVecs; rotation and blending always rebuild them from the unrotated sources, so
		/// edits never accumulate.
		/// </summary>
		public Vector2[] stageVecs = new Vector2[0];
		public Vector2[] tmpStageVecs = new Vector2[0];
		public Vector2[] stageOuterVecs = new Vector2[0];
		public Vector2[] tmpStageOuterVecs = new Vector2[0];
		/// <summary>
		/// For every outer vertex, its index inside its own mesh's vertex array, without the offset
		/// that is added to edge indices when several meshes are traced together.
		/// </summary>
		public List<int> stageVecInts = new List<int>();
		public List<int> fullTriangles = new List<int>();
		public List<Vector2> connectionVecsSideways = new List<Vector2>();
		/// <summary>
		/// Index pairs (0,1), (1,2) ... over the selected element's roadShapeVecs, built by
		/// OCQQCCQODD and drawn in view tab 1.
		/// </summary>
		public List<int> sidewaysEdges = new List<int>();
		
		/// <summary>
		/// Tab 1 makes DrawCurve show the selected crossing element's road profile instead of
		/// points.
		/// </summary>
		public int selectedViewTab = 0;
		/// <summary>
		/// Stage rotation in degrees, stored by ODDDCCCQQO as 360 minus the requested rotation and
		/// reused when new centre points are rotated.
		/// </summary>
		public float OCDQCCODCD = 0;
		public int selectedConnection = -1;
		public List<ERCrossingElement> crossingElements = new List<ERCrossingElement>();
		/// <summary>
		/// Scales how far ODQQCCCCDO pushes blend vertices; multiplied by each vertex's weight.
		/// </summary>
		public float blendSlider = 0f;
		/// <summary>
		/// When false, CameraControl returns at once and the scene view is left alone.
		/// </summary>
		public bool scenecam = true;
		public Vector3 oldCamPos = Vector3.zero;
		public bool rectangleMode = false;
		
		public int uvIndex = 0;
		private bool aaButton = false;
		private bool incUVButton = false;
		private bool decUVButton = false;
		private bool uvApplyButtonPressed = false;
		private bool copyUVButton = false;
		public bool textureInfoFlag = false;
		/// <summary>
		/// Scale of the view in pixels per shape unit; the negative y makes shape y grow upward on
		/// screen. With 250 one unit spans 250 pixels.
		/// </summary>
		private Vector2 scrollPos2 =  new Vector2(250,-250);
		/// <summary>
		/// Pixel position of the shape-space origin; with (355,355) the origin sits 355 pixels
		/// right of and below the top-left corner of the view.
		/// </summary>
		private Vector2 scrollPos =  new Vector2(355,355);
		private Vector2 scrollPosition =  new Vector2(355,355);
		private Vector2 scrollPos3 =  new Vector2(150,-150);
		
		private bool textureSelectionFlag = false;
		/// <summary>
		/// Corners of the drag-selection box in shape space, read by DrawSelection and reset to
		/// zero by OQCDQQQCCQ.
		/// </summary>
		private Vector2 selectionStart = Vector2.zero;
		private Vector2 selectionEnd = Vector2.zero;
		public OOQQQODCOC(Rect rect, ArrayList nodesArr, ArrayList edgeArr, ArrayList uvArr, ArrayList smoothArr, bool clamped, ERCrossings cscr, ERSidewalkCorner m_corner, ERRoundabouts rscr, ERCrossingElement scrossingElement, ERSideWalk sideWalk, ERRoadTypes roadType){
			
		}
		
		public Color curveColor{
			set{ m_CurveColor = value; }
			get{ return m_CurveColor; }
		}
		
		public void FrameSelected( Rect pRect){
			
			
		}
		public bool OnGUI( Rect pRect){
			rect = pRect;
			
			bool flag = false;
			return flag;
		}
		/// <summary>
		/// Shape-to-pixel matrix: translate by scrollPos after scaling by scrollPos2. With the
		/// defaults the shape point (1, 0.5) lands at (355 + 250, 355 - 125) = (605, 230).
		/// </summary>
		public Matrix4x4 transform {
			get {
				return Matrix4x4.TRS (new Vector3 (scrollPos.x, scrollPos.y), Quaternion.identity, new Vector3 (scrollPos2.x, scrollPos2.y, 1f));
			}
		}
		/// <summary>
		/// Inverts the view transform for the pixel rectangle, returning the shape-space area on
		/// screen with yMin at the bottom row. For a 600-pixel-high view with the defaults: xMin =
		/// -355/250 = -1.42, yMin = 245/-250 = -0.98, height = 600/250 = 2.4.
		/// </summary>
		private Rect GetVisibleBounds (Rect rect) {
			return new Rect (-scrollPos.x / scrollPos2.x, -(scrollPos.y - rect.height) / scrollPos2.y, rect.width / scrollPos2.x, rect.height / -scrollPos2.y);
		}


		/// <summary>
		/// Mouse movement converted to shape units; MultiplyVector drops the translation, so only
		/// the scale applies.
		/// </summary>
		private Vector2 transformedMouseDelta {
			get {
				return transform.inverse.MultiplyVector (Event.current.delta);
			}
		}
		
		private Vector2 transformedMousePosition {
			get {
				return transform.inverse.MultiplyPoint(Event.current.mousePosition);
			}
		}
		/// <summary>
		/// How many shape units 50 pixels span on each axis, e.g. 50/250 = 0.2 at the default zoom.
		/// </summary>
		private Vector2 GetTangentScale () {
			return new Vector2 (50f / Mathf.Abs (scrollPos2.x), 50f / Mathf.Abs (scrollPos2.y));
		}
		
		/// <summary>
		/// Looks for the nearest point first in _points and then in stageVecs and returns its
		/// index; selObjectShapeItem tells which list it came from (0 for _points, -1 for
		/// stageVecs). With both lists empty it returns -1 and outDist is infinity. selShape is
		/// always selectedShape.
		/// </summary>
		public int FindClosestNode(List<Vector2> _points, Vector2 moussePos, out float outDist, out int selShape){
			float mind = float.PositiveInfinity;
			int selNode = -1;
			
			selShape = selectedShape;
			int saveTraceObjectInt = traceObjectInt;
			selObjectShapeItem = -1;
			selObjectShape = -1;
			
			string s = "";
			
			// The <= makes the last of several equally near points win, and any hit marks the
			// result as coming from _points.
			for(int j = 0; j < _points.Count; j++){
				float dist = Vector2.Distance(_points[j],moussePos);
				if(dist <= mind){
					mind = dist;
					selNode = j;
					selObjectShapeItem = 0;
					traceObjectInt =  0;
					s = "Start Object";
				}
			}
			
			OCQCQDQOCO(s,ref traceObjectInt);
			
			for(int n = 0; n < stageVecs.Length; n++){
				Vector2 el = (Vector2)stageVecs[n];
				float dist = Vector2.Distance(el,moussePos);
				// A stage vertex takes over when it is strictly nearer, when it ties and is
				// already selectedNode, or when it is within 0.03 of a _points hit. Example: a
				// _points hit at 0.50 and a stage vertex at 0.52 give 0.52 <= 0.53, so the stage
				// vertex wins.
				if (dist < mind || (dist==mind && selectedNode==n) || (dist <= mind + 0.03 && selObjectShapeItem!=-1)){
					mind = dist;
					selNode = n;
					selObjectShapeItem = -1;
					selObjectShape = -1;
					// Restores the trace index that the _points loop set to 0.
					traceObjectInt = saveTraceObjectInt;
				}
					
					
			}
			outDist = mind;
			return selNode;
		}
		
		/// <summary>
		/// Returns the position, not the index, of the nearest point among every shape in
		/// pointsContainer (skipping the node being edited) and the start, end and connection
		/// outlines whose per-object draw flag is set. With nothing to search it returns (0,0) and
		/// infinity; on ties the first point found wins because of the strict &lt;.
		/// </summary>
		public Vector2 FindClosestNodeExt(Vector2 moussePos, out float outDist){
			float mindExt = float.PositiveInfinity;
			Vector2 selNode = new Vector2(0,0);
			float distExt = 0f;
			ArrayList vecsExt;
			for(int a = 0; a < pointsContainer.Count; a++){
				vecsExt  = (ArrayList)pointsContainer[a];
				for(int j = 0; j < vecsExt.Count; j++){
					Vector2 elExt = (Vector2)vecsExt[j];
					distExt = Vector2.Distance(elExt,moussePos);
					if (distExt < mindExt && (a!=selectedShape || j!=selectedNode)){
						mindExt = distExt;
						selNode = elExt;
					}
					
					
				}
			}
			for(int n = 0; n < objectSettingsArray.Count; n++){
				ObjectSettingsClass el = (ObjectSettingsClass)objectSettingsArray[n];
				
				if(el.drawStartObject)
				if(el.startVecs!=null){
					for(int b = 0; b < el.startVecs.Length; b++){
						distExt = Vector2.Distance(el.startVecs[b],moussePos);
						if (distExt < mindExt){
							mindExt = distExt;
							selNode = el.startVecs[b];
						}
					}
				}
				if(el.drawEndObject)
				if(el.endVecs!=null){
					for(int b = 0; b < el.endVecs.Length; b++){
						distExt = Vector2.Distance(el.endVecs[b],moussePos);
						if (distExt < mindExt){
							mindExt = distExt;
							selNode = el.endVecs[b];
						}
					}
				}
				if(el.drawConnectionObject)
				if(el.connectionVecs!=null){
					for(int b = 0; b < el.connectionVecs.Length; b++){
						distExt = Vector2.Distance(el.connectionVecs[b],moussePos);
						if (distExt < mindExt){
							mindExt = distExt;
							selNode = el.connectionVecs[b];
						}
					}
				}
			}
			

			outDist = mindExt;
			return selNode;
		}
		
		/// <summary>
		/// Scores each consecutive pair of points by the summed distance from the mouse to both
		/// ends and returns the index of the pair's second point, the slot where a new node would
		/// go. Example: points (0,0), (1,0), (3,0) and mouse (0.5,0.1) give sums 1.02 and 3.01, so
		/// it returns 1. Fewer than two points give -1.
		/// </summary>
		public int FindInsertNode(Vector2 moussePos){
			float mind = float.PositiveInfinity;
			int selNode = -1;
			for(int j = 0; j < points.Count-1; j ++){
				Vector2 elN = (Vector2)points[j];
				Vector2 elNN = (Vector2)points[j+1];
				float dist = Vector2.Distance(elN,moussePos) + Vector2.Distance(elNN,moussePos);
				if (dist < mind){
					mind = dist;
					selNode = j+1;
				}
			}
			return selNode;
		}
		private void DrawGrid(Rect pixelRect){
			Rect rect = GetVisibleBounds(pixelRect);
			
			// Pixels per shape unit; the loop keeps the largest step whose on-screen span stays
			// under 75 pixels because sizes ascend. At 250 px per unit that is 0.2 (50 px), since
			// 0.5 would span 125 px; every fifth line, one unit apart, gets a label.
			float scale = pixelRect.width / rect.width;
			float[] sizes = {0.001f, 0.0025f, 0.005f, 0.01f, 0.025f, 0.05f, 0.1f, 0.2f, 0.5f, 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000};
			
			float size = sizes[0];
			for(int n = 0; n < sizes.Length; n ++){
				if(scale * sizes[n] < 75)
					size = sizes[n];
			}
			int sectors = 5;
			
			GUI.color = EVERELabelColor;
			
			// Starting one step left of the visible edge ensures the first line is drawn even when
			// the edge falls between lines.
			int startX = Mathf.FloorToInt(rect.xMin / size) - 1;
			
			for (int x = startX; (float)x < rect.xMax / size; x++) {
				float v = (float)x * size;
				
				// C#'s % keeps the sign of x, but -5 % 5 is still 0, so labelled lines continue at
				// negative values.
				if( x % sectors == 0){
					Vector2 point = Transform( new Vector2(v,rect.yMin));
					// Labels sit 20 pixels above the bottom edge of the view, because rect.yMin is
					// the bottom row.
					GUI.Label( new Rect( point.x, point.y-20, 50, 20), string.Format("{0:F}", v));
					
					if(x==0)
						Handles.color = EVERELines;
					else
						Handles.color = EVERESubLines;
				}else
					Handles.color = EVEREPartition;
				
				DrawLine( new Vector2(v, rect.yMin), new Vector2(v, rect.yMax) );
			}
			
			Handles.color = mcurveColor;
			
			// Horizontal lines run from the bottom one step past the top edge; their labels sit 10
			// pixels right of the left edge.
			startX = Mathf.FloorToInt( rect.yMin / size);
			
			for (int x = startX; (float)x < rect.yMax / size + 1; x++) {
				float v = (float)x * size;
				
				if( x % sectors == 0){
					Vector2 point = Transform( new Vector2(rect.xMin,v));
					GUI.Label( new Rect( point.x+10, point.y, 50, 20), string.Format("{0:F}", v));
					
					if(x==0)
						Handles.color = EVERECells;
					else
						Handles.color = EVERESubLines;
				}else
					Handles.color = EVEREPartition;
				
				DrawLine( new Vector2(rect.xMin, v), new Vector2(rect.xMax, v)  );
			}
		}
		
		/// <summary>
		/// faces is a flat list of vertex-index pairs, one line per pair; a trailing odd index is
		/// ignored, and every index must be valid for vecs.
		/// </summary>
		private void DrawObjectEdges(Vector2[] vecs,  int[] faces, Color c){
			Vector2 el;
			Vector3 lhs;
			Vector3 rhs;
			
			for(int i = 0; i < faces.Length-1; i+=2){
				el = (Vector2)vecs[faces[i]];
				lhs = new Vector3(el.x,el.y,0);
				el = (Vector2)vecs[faces[i+1]];
				rhs = new Vector3(el.x,el.y,0);
				Debug.Log(Handles.color);
				Handles.color = c;
				Handles.DrawLine(transform.MultiplyPoint(lhs),transform.MultiplyPoint(rhs));
			}
			
				
		}
		private void DrawCurve(){
			Handles.color = m_CurveColor;
			Color weightColor;
			
			Vector3 startPos2 = Vector3.zero;
			Vector3 endPos2 = Vector3.zero;
			
			Vector3 startPos = Vector3.zero;
			Vector3 endPos = Vector3.zero;
			
			Vector2[] hlVecs = null;
			int[] hlEdges = null;
			
			// Every traced outline is drawn faint. The highlighted item's arrays are kept and
			// drawn again at the end in the darker colour, so that outline ends up on top.
			for(int nm = 0; nm < objectSettingsArray.Count; nm++){
				ObjectSettingsClass el = (ObjectSettingsClass)objectSettingsArray[nm];
				if(el.startVecs!=null && el.startEdges!=null && drawStartObject){
					if(selObjectShape==nm && selObjectShapeItem==0){
						hlVecs = el.startVecs;
						hlEdges = el.startEdges;
					}else
						DrawObjectEdges(el.startVecs,el.startEdges,objectEdgeColor);
					
					
					
				}
				if(el.endVecs!=null && el.endEdges!=null &&  drawEndObject ){
					if(selObjectShape==nm && selObjectShapeItem==1){
						hlVecs = el.endVecs;
						hlEdges = el.endEdges;
					}
					DrawObjectEdges(el.endVecs,el.endEdges,objectEdgeColor);
				}
				if(el.connectionVecs!=null && el.connectionEdges!=null &&  drawConnectionObject){
					if(selObjectShape==nm && selObjectShapeItem==2){
						hlVecs = el.connectionVecs;
						hlEdges = el.connectionEdges;		
					}
					DrawObjectEdges(el.connectionVecs,el.connectionEdges,objectEdgeColor);
				}
				
			}
			if(hlVecs!=null)
				DrawObjectEdges(hlVecs,hlEdges,selObjectEdgeColor);
			
			// By default vertices come from stageVecs, outer vertices from the rotated tmpStageOuterVecs
			// and edges from meshEdges; tab 1 swaps in the selected element's roadShapeVecs and
			// sidewaysEdges.
			Vector2[] ptsT = stageVecs;
			Vector2[] ptsTO = (Vector2[])tmpStageOuterVecs;
			int[] ptsT2 = (int[])meshEdges;
			
			if(selectedViewTab==1){
				ptsT = (Vector2[])crossingElements[selectedConnection].roadShapeVecs.ToArray();
				ptsTO = (Vector2[])crossingElements[selectedConnection].roadShapeVecs.ToArray();
				ptsT2 = (int[])sidewaysEdges.ToArray();
				
			}else{
				// In rectangleMode the loop steps by two and reads points[i] and points[i+1] as
				// one rectangle, so points needs an even count.
				int increaser = 1;
				if(rectangleMode)
					increaser = 2;
				Vector3 setVec3 = Vector3.zero;
				
				for(int i = 0; i < points.Count;i+=increaser){
					if(!rectangleMode){
						Vector2 vec = (Vector2)points[i];
						startPos = new Vector3(vec.x,vec.y,0);
						Vector2 pointVec = (Vector2)transform.MultiplyPoint(startPos);

						Handles.color=Color.black;
						// The selected node's pixel position is remembered so its green marker can
						// be drawn after all nodes, on top of them.
						if(i==selectedNode)
							setVec3 = new Vector3(pointVec.x,pointVec.y,0);	

							// Node discs use baseScript.shapeUVColor, so baseScript must be set
							// when drawing outside tab 1.
							weightColor = baseScript.shapeUVColor;	
							
								
							Handles.color=weightColor;
							Handles.color=weightColor;
							Handles.DrawSolidDisc(new Vector3(pointVec.x,pointVec.y,0),Vector3.forward,5);
							
							if(i<points.Count){
								// Guide line from the node up to y = 1 at the same x.
								endPos = new Vector3(vec.x,1,0);
								Handles.DrawLine(transform.MultiplyPoint(startPos),transform.MultiplyPoint(endPos));	
								
							}
							// Hard-edge nodes get a second guide line moved right by
							// hardEdgePadding at 65% opacity.
							if(hardEdge[i]){
								Color bKCol = Handles.color;
								bKCol.a = 0.65f;
								Handles.color = bKCol;
								startPos.x+=hardEdgePadding;
								pointVec = (Vector2)transform.MultiplyPoint(startPos);
								endPos = new Vector3(startPos.x,1,0);
								Handles.DrawLine(transform.MultiplyPoint(startPos),transform.MultiplyPoint(endPos));	
							}
						
					}else{
						
						Handles.color = Color.white;
						// The two points are opposite corners; (0,0) and (2,1) give the outline
						// (0,0)-(2,0)-(2,1)-(0,1)-(0,0).
						Vector3 tl = new Vector3(points[i].x, points[i].y,0);
						Vector3 tr=new Vector3(points[i+1].x, points[i+1].y,0);
						startPos2 = new Vector3(tl.x,tl.y,0);
						endPos2 = new Vector3(tr.x,tl.y,0);
						
						Handles.DrawLine(transform.MultiplyPoint(startPos2),transform.MultiplyPoint(endPos2));
						startPos2 = new Vector3(tr.x,tl.y,0);
						endPos2 = new Vector3(tr.x,tr.y,0);
						Handles.DrawLine(transform.MultiplyPoint(startPos2),transform.MultiplyPoint(endPos2));
						startPos2 = new Vector3(tr.x,tr.y,0);
						endPos2 = new Vector3(tl.x,tr.y,0);
						Handles.DrawLine(transform.MultiplyPoint(startPos2),transform.MultiplyPoint(endPos2));
						startPos2 = new Vector3(tl.x,tr.y,0);
						endPos2 = new Vector3(tl.x,tl.y,0);
						Handles.DrawLine(transform.MultiplyPoint(startPos2),transform.MultiplyPoint(endPos2));
					}

						
						
				}
				
				if(selectedNode!=-1){
					Handles.color=new Color(0.25f,0.78f,0.26f,1f);
					Handles.DrawSolidDisc(setVec3,Vector3.forward,5);	
				}
				
				
				if(points2.Count>0){
					for(int i = 0; i < points2.Count; i ++){
							Vector2 vec = (Vector2)points2[i];
							startPos = new Vector3(vec.x,vec.y,0);
							Vector2 pointVec = (Vector2)transform.MultiplyPoint(startPos);

							Handles.color=Color.black;
							if(i==selectedNode)
								setVec3 = new Vector3(pointVec.x,pointVec.y,0);	
							
							// Only the points2 node matching selectedNode2 is drawn green, each
							// with a guide line across to x = 1.
							if(selectedNode2==i)
								Handles.color=new Color(0.25f,0.78f,0.26f,1f);
							else						
								Handles.color=Color.black;
								
							Handles.DrawSolidDisc(new Vector3(pointVec.x,pointVec.y,0),Vector3.forward,5);
							Handles.color=Color.black;
								
							if(i<points2.Count){
								endPos = new Vector3(1,vec.y,0);
								Handles.DrawLine(transform.MultiplyPoint(startPos),transform.MultiplyPoint(endPos));	
							}
							
					}
					
				}
			}
			if(ptsTO.Length!=0){
				
				for(int i = 0; i < ptsTO.Length; i ++){
	
						Vector2 vec = (Vector2)ptsTO[i];
						float d1 = vec.x;
						float d2 = vec.y;
						startPos = new Vector3(d1,d2,0);
						// startPos2 and endPos2 track the first and latest position for the
						// closing segment drawn under closed.
						if(i==0)
							startPos2 = startPos;
						endPos2 = startPos;
						
						Vector2 pointVec = (Vector2)transform.MultiplyPoint(startPos);
						
						
						Handles.color=Color.black;
						// An outer vertex is green when its stageVecInts entry belongs to the
						// selected connection or when it is one of the two face nodes;
						// stageVecInts must have an entry for every drawn vertex.
						if(crossingElements.Count>0 && selectedConnection!=-1){
						for(int me = 0; me < crossingElements[selectedConnection].connectionVecInts.Count; me++){
							if(crossingElements[selectedConnection].connectionVecInts[me]==stageVecInts[i])
								Handles.color=new Color(0.25f,0.78f,0.26f,1f);	
						}
						}
						
						if(selectedFaceNode1==i || selectedFaceNode2==i)
							Handles.color=new Color(0.25f,0.78f,0.26f,1f);	
						
						
							
						Handles.DrawSolidDisc(new Vector3(pointVec.x,pointVec.y,0),Vector3.forward,3);
						Handles.color=Color.black;
				
						
						
				}
				

				
				// Edges are drawn from index pairs into ptsT; startPos2 and endPos2 are reset here
				// to the first point of the first and of the last edge.
				for(int i = 0; i < ptsT2.Length-1; i += 2){
					Vector2 el = (Vector2)ptsT[ptsT2[i]];
					float d1 = el.x;
					float d2 = el.y;
					startPos = new Vector3(d1,d2,0);
					if(i==0)
						startPos2 = startPos;
					endPos2 = startPos;
					
					Vector2 vF = (Vector2)ptsT[ptsT2[i+1]];
					d1 = vF.x;
					d2 = vF.y;
					endPos = new Vector3(d1,d2,0);
					
					if(i==(selectedEdge)){
						Handles.color=new Color(0.25f,0.78f,0.26f,1f);	
					}else{
						Handles.color=Color.black;
					}
					Handles.DrawLine(transform.MultiplyPoint(startPos),transform.MultiplyPoint(endPos));
				}
				
			}
			
				if(crossingElements.Count>0 && selectedConnection!=-1){
					
					// blendCornerPointsTransformed already holds pixel positions from ODODDCOCQO,
					// so the zone is drawn without the view transform and shows the zoom at which
					// it was last refreshed.
					if(crossingElements[selectedConnection].blendCornerPointsTransformed.Count==4){
						Handles.color = new Color(0.3f,0.35f,0.45f,1f);
						Handles.DrawSolidRectangleWithOutline(crossingElements[selectedConnection].blendCornerPointsTransformed.ToArray(),
                  		new Color(1,1,1,0.2f), 
                  		Color.white);
						Vector2 weightVec = Vector2.zero;
						for(int i = 0; i < crossingElements[selectedConnection].blendCornerPointInts.Count; i++){
							// Each blend vertex disc runs from black at weight 0 to white at
							// weight 1; Color.Lerp clamps weights outside that range.
							Handles.color = Color.Lerp(Color.black,Color.white,crossingElements[selectedConnection].blendCornerPointWeights[i]);
							weightVec.x = stageVecs[crossingElements[selectedConnection].blendCornerPointInts[i]].x;
							weightVec.y = stageVecs[crossingElements[selectedConnection].blendCornerPointInts[i]].y;
							weightVec = transform.MultiplyPoint(new Vector3(weightVec.x,weightVec.y,0));
							Handles.DrawSolidDisc(new Vector3(weightVec.x,weightVec.y,0),Vector3.forward,3);
							
						}
						
					}
	  				Handles.color = new Color(0.25f,0.78f,0.26f,1f);
	  				Vector2 weightVec2 = crossingElements[selectedConnection].controlPoint;
	  				weightVec2 = transform.MultiplyPoint(new Vector3(weightVec2.x,weightVec2.y,0));
	  				Handles.DrawSolidDisc(new Vector3(weightVec2.x,weightVec2.y,0),Vector3.forward,3);
  				}
			if(closed){
				// A closing position lying exactly at the origin suppresses the line, since zero
				// is treated as unset. The segment turns green when selectedEdge is 0.
				if(startPos2!=Vector3.zero && endPos2!=Vector3.zero){
					if(selectedEdge!=0){
						Handles.color = Color.black;
					}else{
						Handles.color = new Color(0.25f,0.78f,0.26f,1f);
					}
					Handles.DrawLine(transform.MultiplyPoint(startPos2),transform.MultiplyPoint(endPos2));
				}
			}
			
		}
		
		private void DrawSelection(){
			Vector3 startPos = Vector3.zero;
				Vector3 endPos = Vector3.zero;
				Vector3 lPos = Vector3.zero;
				Vector3 rPos = Vector3.zero;
					
				// Sorts the drag box into a fixed corner order whatever the drag direction:
				// startPos is top-left, endPos top-right, rPos bottom-right and lPos bottom-left.
				// Example: dragging from (2,0) to (0,1) falls to the last branch and gives (0,1),
				// (2,1), (2,0), (0,0). The last branch also takes drags with equal coordinates.
				if(selectionStart.x < selectionEnd.x && selectionStart.y > selectionEnd.y){
					startPos = new Vector3(selectionStart.x,selectionStart.y,0);
					endPos = new Vector3(selectionEnd.x,selectionStart.y,0);
					lPos = new Vector3(selectionStart.x,selectionEnd.y,0);
					rPos = new Vector3(selectionEnd.x,selectionEnd.y,0);
				}else if(selectionStart.x < selectionEnd.x && selectionStart.y < selectionEnd.y){
					startPos = new Vector3(selectionStart.x,selectionEnd.y,0);
					endPos = new Vector3(selectionEnd.x,selectionEnd.y,0);
					lPos = new Vector3(selectionStart.x,selectionStart.y,0);
					rPos = new Vector3(selectionEnd.x,selectionStart.y,0);
				}else if(selectionStart.x > selectionEnd.x && selectionStart.y > selectionEnd.y){
					startPos = new Vector3(selectionEnd.x,selectionStart.y,0);
					endPos = new Vector3(selectionStart.x,selectionStart.y,0);
					lPos = new Vector3(selectionEnd.x,selectionEnd.y,0);
					rPos = new Vector3(selectionStart.x,selectionEnd.y,0);
				}else{
					startPos = new Vector3(selectionEnd.x,selectionEnd.y,0);
					endPos = new Vector3(selectionStart.x,selectionEnd.y,0);
					lPos = new Vector3(selectionEnd.x,selectionStart.y,0);
					rPos = new Vector3(selectionStart.x,selectionStart.y,0);
				}
				// The shape-space corners are kept in vecs, clockwise with y up, for OQCDQQQCCQ to
				// test against.
				vecs = new Vector3[4];
				vecs[0] = startPos;
				vecs[1] = endPos;
				vecs[2] = rPos;
				vecs[3] = lPos;
				Vector3[] p = new Vector3[4];
				p[0] = transform.MultiplyPoint(startPos);
				p[1] = transform.MultiplyPoint(endPos);
				p[2] = transform.MultiplyPoint(rPos);
				p[3] = transform.MultiplyPoint(lPos);
				Handles.color = faceBoxColor;		
				Handles.DrawSolidRectangleWithOutline(
                  p, 
                  new Color(1,1,1,0.2f), 
                  Color.white);
			
		}
		
		/// <summary>
		/// Written only by DrawSelection and converted in place by OQCDQQQCCQ, so a selection box
		/// must have been drawn before that test runs.
		/// </summary>
		private Vector3[] vecs;
		private void DrawPoint(float x, float y){
						Vector3 startPos = transform.MultiplyPoint(new Vector3(x,y,0));
						Handles.DrawSolidDisc(new Vector3(startPos.x,startPos.y,0),Vector3.zero,3);
		}
		
		private Vector2 Transform(Vector2 lhs){
			Vector3 point = transform.MultiplyPoint(new Vector3(lhs.x, lhs.y, 0));
			return (Vector2)point;			
		}
		
		private void DrawLine(Vector2 lhs, Vector2 rhs){
			Vector3 start = transform.MultiplyPoint(new Vector3(lhs.x, lhs.y, 0));
			Vector3 end = transform.MultiplyPoint(new Vector3(rhs.x, rhs.y, 0));
			Handles.DrawLine(start,end);
		}
		
		
		
		
		/// <summary>
		/// Returns the traced outline only when it has at least two distinct points; one point,
		/// none, or an object without a MeshFilter (an empty list from OOOQCQCDOD) give null, and a
		/// null object also logs an error.
		/// </summary>
		public static ArrayList ProcessMesh(int traceInt, GameObject m_go){
			if(m_go!=null){
				ArrayList _nodesArray = new ArrayList();
				_nodesArray = OOOQCQCDOD(traceInt,m_go);
				if(_nodesArray.Count>1)
					return _nodesArray;
				else
					return null;
			}else{
				Debug.LogError ("None was selected > reset previously stored mesh data for this object!");
				return null;
			}
		}
		
		
		public void MirrorUVs(){
			// Integer division happens before the float conversion, so Ceil never rounds up: 5
			// points give 2, and the loop visits i = 0, 1, 2.
			int halfVecs = Mathf.RoundToInt(Mathf.Ceil((float)(points.Count/2)));
			Vector2 el;
			for(int i = 0; i <= halfVecs ; i ++){
				// Each node in the back half takes U = 1 - U of its mirror in the front half, also
				// stored in cornerScr.sidewalkUVs; for 5 points, points[4], [3] and [2] take their
				// values from points[0], [1] and [2]. Without cornerScr the nodes are written back
				// unchanged.
				el = (Vector2)points[points.Count-1-i];
				if(cornerScr!=null){
					el.x = cornerScr.sidewalkUVs[points.Count-1-i] = 1f-((Vector2)points[i]).x;
				}
				points[points.Count-1-i] = el;	
			}
			
			crossingscr.OOOCOCDDOO(false,false);
		}
		/// <summary>
		/// Spreads the selected element's road profile over U 0 to 1 by x: U = (x - xMin) / (xMax -
		/// xMin), so x values -2, 0, 2 give 0, 0.5, 1. If every x is the same the divisor is 0 and
		/// the results are not finite. points must have an entry for every profile vertex.
		/// </summary>
		public void PlanarUVs(){
			float xMin = 1000f;
			float xMax = -1000f;
			for(int i = 0; i < crossingElement.roadShapeVecs.Count; i ++){
				if(crossingElement.roadShapeVecs[i].x<xMin)
					xMin = crossingElement.roadShapeVecs[i].x;
				if(crossingElement.roadShapeVecs[i].x>xMax)
					xMax = crossingElement.roadShapeVecs[i].x;
			}
			
			float len = xMax - xMin;
			Vector2 el;
			for(int i = 0; i < crossingElement.roadShapeVecs.Count; i ++){
				el = (Vector2)points[i];
				el.x = (crossingElement.roadShapeVecs[i].x-xMin)/(len);
				points[i] = el;	
				crossingElement.roadShapeUVY[i] = el.x;
			}
			

			if(customCrossingsEditor!=null){
				if(customCrossingsEditor.roadType!=null){
					// The road type gets separate list copies of the U values for both of its UV
					// lists, and UpdateTimestamp is called after the change.
					customCrossingsEditor.roadType.roadShapeUVs = new List<float>(crossingElement.roadShapeUVY);
					customCrossingsEditor.roadType.roadShapeUVs2 = new List<float>(crossingElement.roadShapeUVY);	
					customCrossingsEditor.roadType.UpdateTimestamp ();
				}
			}
		}
		/// <summary>
		/// Takes U values from the source mesh in two passes. First each connection vertex takes
		/// the U of every vertex of meshVecsV3 at the same position (the last match wins). Then
		/// each pair of consecutive connection vertices is matched to vertex copies of the full
		/// mesh that share a triangle, and their mesh UVs are read.
		/// </summary>
		public void SourceUVs(){
			ERCrossingElement crel = customCrossingsEditor.crossingElements[customCrossingsEditor.selectedConnection];
			Vector2 el;
			Mesh thisMesh;
			List<float> xLengths;
			List<float> xLengths2;
			List<int> matches1 = new List<int>();
			List<int> matches2 = new List<int>();
			int n1 = -1;
			int n2 = -1;
			
			
			
			for(int j = 0; j < crel.connectionVecInts.Count; j ++){			
				
				Vector3 vec2 = customCrossingsEditor.meshVecsV3[crel.connectionVecInts[j]];
				// Positions are compared with Vector3 equality, so a vertex must match exactly to
				// pass on its U.
				for(int n = 0; n < customCrossingsEditor.meshVecsV3.Length; n++){
					if(vec2==customCrossingsEditor.meshVecsV3[n]){
					
						el = points[j];
						crel.roadShapeUVY[j] = el.x = customCrossingsEditor.meshUVsV3[n].x;
						
						points[j] = el;	
						
						if(customCrossingsEditor.roadType!=null){
							customCrossingsEditor.roadType.roadShapeUVs = new List<float>(crel.roadShapeUVY);
							customCrossingsEditor.roadType.roadShapeUVs2 = new List<float>(crel.roadShapeUVY);	
							customCrossingsEditor.roadType.UpdateTimestamp ();
						}
					}
				}
			}
			thisMesh = customCrossingsEditor.guiEditor.OQCQDCQQDC.GetComponent<MeshFilter>().sharedMesh;
			xLengths = new List<float>();
			xLengths2 = new List<float>();
			matches1 = new List<int>();
			matches2 = new List<int>();
			n1 = -1;
			n2 = -1;
			for(int j = 0; j < (crel.connectionVecInts.Count-1); j ++){
				Vector3 vec2 = customCrossingsEditor.meshVecsV3[crel.connectionVecInts[j]];
				Vector3 vec3 = customCrossingsEditor.meshVecsV3[crel.connectionVecInts[j+1]];
				// A position can occur several times in the full mesh, for example where UVs are
				// split; all copies are collected, and GetMatches picks the two that share a
				// triangle, giving U values that belong to the same face.
				for(int v = 0; v < customCrossingsEditor.fullMeshVecsV3.Length; v++){
					if(j==0){
						if(vec2==customCrossingsEditor.fullMeshVecsV3[v]){
							matches1.Add(v);
						}
					}
					if(vec3==customCrossingsEditor.fullMeshVecsV3[v]){
						matches2.Add(v);
					}
				}
				GetMatches(matches1,matches2,thisMesh,ref n1,ref n2);
				if(n1 == -1) return;
				
				// xLengths takes each vertex's U from the copy starting the next edge (plus the
				// last end), and xLengths2 from the copy ending the previous edge (plus the first
				// start); at a UV split the two lists differ.
				xLengths.Add(thisMesh.uv[n1].x);
				if(j==0)
					xLengths2.Add(thisMesh.uv[n1].x);
				xLengths2.Add(thisMesh.uv[n2].x);
				
				// The end-vertex candidates become the start candidates for the next pair, so the
				// full mesh is scanned for the first vertex only once.
				matches1 = new List<int>(matches2);
				matches2.Clear();
			}
			xLengths.Add(thisMesh.uv[n2].x);
			crel.roadShapeUVY = xLengths;
			crel.roadShapeUVY2 = xLengths2;
			// When the first and last connection vertices share a position, the first U at or
			// below 0.001 becomes 1 and the last at or above 0.999 becomes 0; only roadShapeUVY is
			// changed, not roadShapeUVY2.
			if(customCrossingsEditor.meshVecsV3[crel.connectionVecInts[0]] == customCrossingsEditor.meshVecsV3[crel.connectionVecInts[crel.connectionVecInts.Count-1]]){
				if(crel.roadShapeUVY[0] <= 0.001){
					el = points[0];
				
					crel.roadShapeUVY[0] = el.x = 1;
				
					points[0] = el;	
				}
				if(crel.roadShapeUVY[crel.connectionVecInts.Count-1] >= 0.999){
					el = points[crel.connectionVecInts.Count-1];
				
					crel.roadShapeUVY[crel.connectionVecInts.Count-1] = el.x = 0;
				
					points[crel.connectionVecInts.Count-1] = el;	
				}
			}
			if(customCrossingsEditor.roadType!=null){
				customCrossingsEditor.roadType.roadShapeUVs = new List<float>(crel.roadShapeUVY);
				customCrossingsEditor.roadType.roadShapeUVs2 = new List<float>(crel.roadShapeUVY2);	
				customCrossingsEditor.roadType.UpdateTimestamp ();
			}
		}
		
		
		/// <summary>
		/// Searches for one candidate from matches1 and one from matches2 that appear together in
		/// any triangle of any submesh, checking every ordered pair of corners. The first hit, in
		/// candidate order, is written to n1 and n2; with no hit both keep their values.
		/// </summary>
		private void GetMatches(List<int> matches1,List<int> matches2, Mesh m, ref int n1, ref int n2){
			int submeshCount = m.subMeshCount;
			bool flag = false;
			for(int i = 0; i < matches1.Count ; i ++){
				for(int j = 0; j < matches2.Count; j ++){
					for(int k = 0; k < submeshCount; k++){
						int[] triangles = m.GetTriangles(k);
						for(int v = 0; v < triangles.Length; v += 3){
							if(triangles[v] == matches1[i] && triangles[v+1] == matches2[j] ){
								n1 = matches1[i];
								n2 = matches2[j];
								flag = true;
								break;
							}else if(triangles[v] == matches1[i] && triangles[v+2] == matches2[j] ){
								n1 = matches1[i];
								n2 = matches2[j];
								flag = true;
								break;
							}else if(triangles[v+1] == matches1[i] && triangles[v] == matches2[j] ){
								n1 = matches1[i];
								n2 = matches2[j];
								flag = true;
								break;
							}else if(triangles[v+1] == matches1[i] && triangles[v+2] == matches2[j] ){
								n1 = matches1[i];
								n2 = matches2[j];
								flag = true;
								break;
							}else if(triangles[v+2] == matches1[i] && triangles[v] == matches2[j] ){
								n1 = matches1[i];
								n2 = matches2[j];
								flag = true;
							}else if(triangles[v+2] == matches1[i] && triangles[v+1] == matches2[j] ){
								n1 = matches1[i];
								n2 = matches2[j];
								flag = true;
								break;
							}
						}
						if(flag){
							break;}
					}
					if(flag){
						break;}
				}
				if(flag)
					return;
				
				
			}
			
			
		}
		
		
		/// <summary>
		/// Aims the last active scene view at the averaged point. Index 0 of every inner list is
		/// averaged into vecHigh and index 1 into vecLow, so each inner list needs at least two
		/// entries; heights are flattened and both points are converted through prefabsScript's
		/// transform.
		/// </summary>
		public void CameraControl( List<List<Vector3>> vList){
			if(!scenecam || vList==null)
				return;
			
			Vector3 vecHigh = Vector3.zero;
			Vector3 vecLow = Vector3.zero;
			
			for(int n = 0; n < vList.Count; n++){
				vecHigh+=vList[n][0];
				vecLow+=vList[n][1];
			}
			
			vecHigh/=(float)vList.Count;
			vecLow/=(float)vList.Count;
			vecHigh.y = 0;
			vecLow.y = 0;
			
			float rotAngle = 0f;
			float camDist = 1;
			
			Vector3 dir = (vecHigh-vecLow).normalized;
				
			Vector3 camPos = Vector3.zero;
			camPos = prefabsScript.transform.TransformPoint(vecHigh)+dir*camDist;
			oldCamPos = camPos;
			if(rotAngle==-25)
				camPos+=Vector3.right*0.5f;
			
			Vector3 lookPos = Vector3.zero;
			lookPos = prefabsScript.transform.TransformPoint(vecHigh);
			// Net effect: the camera sits one unit beyond vecHigh on the side away from vecLow,
			// raised 1.5 units, looking back down at vecHigh.
			dir = (lookPos-camPos).normalized;
			camPos = lookPos-dir;camPos.y+=1.5f;
			dir = (lookPos-camPos).normalized;
			
			SceneView sceneView = SceneView.lastActiveSceneView;
			sceneView.pivot = camPos;
			Camera sceneCamera = sceneView.camera;
			sceneCamera.transform.position = camPos;
			
			Quaternion q = Quaternion.identity;
			
			// Yaw is the angle from world forward, switched to 360 - angle when the view direction
			// points to the left. Example: looking along -X gives 90 and side -1, so yaw is 270.
			float angle = Vector3.Angle (Vector3.forward,dir)+rotAngle;
			if (OODDCQOCOO (Vector3.forward,dir,Vector3.up) == -1){
				angle = 360-angle;
			}
			
			// Pitch is the angle between the view direction and its flattened copy.
			Vector3 horVector = dir;
			dir.y = 0;
			float angley = Vector3.Angle(dir,horVector);
			if(dir.y<0)
				angley*=-1;						   
			
			
			Vector3 myVec3 = new Vector3(angley,angle,0);

			q.eulerAngles = myVec3;			
			
			sceneView.LookAtDirect(sceneCamera.transform.position,q,2);
			sceneView.Repaint();
			
		}
		
		/// <summary>
		/// Returns +1 when targetDir lies to the right of fwd when viewed down the up axis, -1 when
		/// it lies to the left, and 0 when the two are parallel. Example: forward and -X give cross
		/// (0,-1,0) and dot -1.
		/// </summary>
		public float OODDCQOCOO (Vector3 fwd ,Vector3 targetDir,Vector3 up) {
			Vector3 perp = Vector3.Cross(fwd, targetDir);
			float dir = Vector3.Dot(perp, up);
			
			if (dir > 0.0) {
				return 1.0f;
			} else if (dir < 0.0) {
				return -1.0f;
			} else {
				return 0.0f;
			}
		}
		
				
		
		/// <summary>
		/// Each call appends a new ObjectSettingsClass when selectedShape has none yet, clears the end outline of the settings at
		/// selectedShape, and traces m_go into meshVecs, meshEdges and stageOuterVecs. Array.Copy
		/// then gives stageVecs and tmpStageOuterVecs their own unrotated copies, so later rotation
		/// or blending leaves the traced source intact.
		/// </summary>
		public void DoOOCOQODQQO(GameObject m_go, int traceInt, string objType){
			objType = "Start Object";
			ObjectSettingsClass objSettings = new ObjectSettingsClass();
			if(objectSettingsArray.Count <= selectedShape)
				objectSettingsArray.Add(objSettings);
			
			ClearMesh(1);
			
			objSettings.traceAxisStart = traceInt;
			objSettings.offSetStart = Vector2.zero;
			
			
			ODDDDDQDOQ(selectedShape,traceInt, m_go, ref meshVecs, ref meshEdges, ref stageOuterVecs);
			stageVecs = new Vector2[ meshVecs.Length ];
			System.Array.Copy( meshVecs, stageVecs, meshVecs.Length);
			tmpStageOuterVecs = new Vector2[ stageOuterVecs.Length ];
			System.Array.Copy( stageOuterVecs, tmpStageOuterVecs, stageOuterVecs.Length);
			Debug.Log(meshVecs.Length+" "+meshEdges.Length+" "+stageVecs.Length);
		}
		
		/// <summary>
		/// Traces m_go itself and its direct children (not deeper descendants) that carry a
		/// MeshFilter into one combined set, placed relative to m_go's position. stageVecInts is
		/// cleared first, and each mesh's edge indices are offset by the vertex count traced before
		/// it; with no mesh an error is logged and the arrays come back empty.
		/// </summary>
		public void ODDDDDQDOQ(int shapeInt,int traceInt, GameObject m_go, ref Vector2[] vecs, ref int[] edges, ref Vector2[] outerVecs){
			if(m_go==null)return;
			
			Vector3 mainPos = m_go.transform.position;
			
			
			ArrayList goStore = new ArrayList();
			if(m_go.GetComponent(typeof(MeshFilter))){
				goStore.Add(m_go);		
			}
			foreach (Transform child in m_go.transform) {
				if(child.GetComponent(typeof(MeshFilter))){
					goStore.Add(child.gameObject);		
				}
			}
			if(goStore.Count==0){ 
				Debug.LogError("This object does not have a meshfilter component!");	
			}
			stageVecInts.Clear();
			ArrayList tmpV = new ArrayList();
			
			ArrayList tmpE = new ArrayList();
			List<Vector2> tmpO = new List<Vector2>();
			for(int n = 0; n < goStore.Count; n++){
				OOCOQODQQO(traceInt,(GameObject)goStore[n],ref tmpV,ref tmpE, ref tmpO, ref stageVecInts,mainPos);
				
			}
			
			vecs = (Vector2[])tmpV.ToArray(typeof(Vector2));
			edges = (int[])tmpE.ToArray(typeof(int));
			outerVecs = tmpO.ToArray();
		}
		
		public void OOCOQODQQO(int traceInt,GameObject m_go, ref ArrayList pointsArr, ref ArrayList edgesArr, ref List<Vector2> outerVecs, ref List<int> stageVecInts, Vector3 mainPos){
			if(m_go==null)return;
			
			
			MeshFilter mf = (MeshFilter)m_go.GetComponent(typeof(MeshFilter));
			Mesh mesh = mf.sharedMesh;
			// Edges index into the shared point list, so this mesh's indices start after the
			// points already added.
			int offset = pointsArr.Count;
			
			Vector3[] meshVerts = mesh.vertices;
			System.Array.Resize(ref meshVecsV3, offset + meshVerts.Length);
			meshVerts.CopyTo(meshVecsV3, offset);
			Vector3 zeroPos = mainPos;
			int[] indCount = new int[mesh.vertices.Length];
			int[] indices = mesh.triangles;
			// Each triangle adds its three sides as index pairs (a,b), (a,c), (b,c), so sides
			// shared by two triangles appear twice; indCount counts how many triangles use each
			// vertex.
			for (int j = 0; j < indices.Length; j += 3) {
	          edgesArr.Add(indices[j]+offset);
	          edgesArr.Add(indices[j + 1]+offset);
				
	          edgesArr.Add(indices[j]+offset);
	          edgesArr.Add(indices[j + 2]+offset);
				
	          edgesArr.Add(indices[j + 1]+offset);
	          edgesArr.Add(indices[j + 2]+offset);
				indCount[indices[j]]++;
				indCount[indices[j+1]]++;
				indCount[indices[j+2]]++;	
	        }				
			
			Vector3[] verticesUn = mesh.vertices;
			for (int j = 0; j < verticesUn.Length; j++){
				if(traceInt == 0){
					// Axis 0 projects to (z, y), axis 1 to (x, z), and any other value to (x, y).
					// World positions minus the main object's position keep the children's
					// placement, rotation and scale.
					Vector3 vv = m_go.transform.TransformPoint(verticesUn[j]) - zeroPos;
					Vector2 v_ = new Vector2(vv.z,vv.y);
					pointsArr.Add(v_);
					// Vertices used by three triangles or fewer count as outer; a vertex inside a
					// regular triangulated grid touches six and is left out, while corners touch
					// one or two.
					if(indCount[j]<=3){
						outerVecs.Add(v_);
						stageVecInts.Add(j+offset);
					}
				}else if(traceInt == 1){
					Vector3 vv = m_go.transform.TransformPoint(verticesUn[j]) - zeroPos;
					Vector2 v_ = new Vector2(vv.x,vv.z);
					pointsArr.Add(v_);
					if(indCount[j]<=3){
						outerVecs.Add(v_);
						stageVecInts.Add(j+offset);
					}
				}else{
					Vector3 vv = m_go.transform.TransformPoint(verticesUn[j]) - zeroPos;
					Vector2 v_ = new Vector2(vv.x,vv.y);
					pointsArr.Add(v_);	
					if(indCount[j]<=3){
						outerVecs.Add(v_);
						stageVecInts.Add(j+offset);
					}
				}
			}
		}
		/// <summary>
		/// Reads local-space vertices of the first MeshFilter found (the object's, or else the
		/// first direct child's) and keeps those lying on the zero plane of the traced axis.
		/// Without a MeshFilter it logs an error and returns an empty list.
		/// </summary>
		public static ArrayList OOOQCQCDOD(int traceInt, GameObject m_go){
			if(m_go==null)return null;
			ArrayList vecs = new ArrayList();
			
			
			
			MeshFilter mf = null;
			if(m_go.GetComponent(typeof(MeshFilter)))
				mf = (MeshFilter)m_go.GetComponent(typeof(MeshFilter));
			else{
				foreach (Transform child in m_go.transform) {
					// The assignment makes mf each child's component in turn; Unity's
					// object-to-bool conversion stops the loop at the first child that has one.
					if(mf = (MeshFilter)child.GetComponent(typeof(MeshFilter))){
						break;
					}
				}
			}
			
			if(mf==null){
				Debug.LogError("This object does not have a meshfilter component!");
				return vecs;
			}
			
			Mesh mesh = mf.sharedMesh;
			Vector3[] verticesUn = mesh.vertices;
			for (int j = 0; j < verticesUn.Length; j++){
				if(traceInt == 0){
					
					// Tolerances are 0.005 for the x and y planes and 0.05 for z. A unit cube
					// centred on the origin has no vertex near x = 0, so axis 0 yields nothing.
					if(Mathf.Abs(verticesUn[j].x)<0.005){
						Vector2 v_ = new Vector2(verticesUn[j].z,verticesUn[j].y);
						// Duplicates are dropped with CheckElement, which compares against every
						// point kept so far.
						if(!CheckElement(v_, vecs))
					
						vecs.Add(v_);	
					}
					
					
					
				}else if(traceInt == 1){
					
					if(Mathf.Abs(verticesUn[j].y)<0.005){
						Vector2 v_ = new Vector2(verticesUn[j].x,verticesUn[j].z);
						if(!CheckElement(v_, vecs))
					
						vecs.Add(v_);	
					}
					
					
				}else{
					if(Mathf.Abs(verticesUn[j].z)<0.05){
						Vector2 v_ = new Vector2(verticesUn[j].x,verticesUn[j].y);
						if(!CheckElement(v_, vecs))
					
						vecs.Add(v_);	
					}
				}
			}
			
			
			return vecs;
		}
		
		
		/// <summary>
		/// Rotation is applied from the unrotated meshVecs, stageOuterVecs and stageCenterPoint
		/// each time, so calls do not add up; this also resets any blend shift on stageVecs.
		/// Passing 90 stores 270, which turns (1,0) into (0,-1), a clockwise turn on screen.
		/// </summary>
		public void ODDDCCCQQO(float rotation){
			OCDQCCODCD = 360-rotation;
			for(int i = 0; i < meshVecs.Length; i ++){
				stageVecs[i] = RotatePoint(meshVecs[i],Vector2.zero,OCDQCCODCD);
			}
			for(int i = 0; i < stageOuterVecs.Length; i ++){
				tmpStageOuterVecs[i] = RotatePoint(stageOuterVecs[i],Vector2.zero,OCDQCCODCD);
			}
			
			for(int i = 0; i < crossingElements.Count; i++){
				crossingElements[i].tmpStageCenterPoint = 
				RotatePoint((Vector2)crossingElements[i].stageCenterPoint,Vector2.zero,OCDQCCODCD);
			}
		}
		
		/// <summary>
		/// Rotates point about pivot by the quaternion and drops z.
		/// </summary>
		public static Vector2 OQODQDQQOO(Vector3 point, Vector3 pivot, Quaternion angle){
   	 		Vector3 dir = point - pivot; // get point direction relative to pivot
    		dir = angle * dir; // rotate it
    		point = dir + pivot; // calculate rotated point
    		return (Vector2)point; // return it
		}
		
		/// <summary>
		/// Standard counter-clockwise rotation about centerPoint; (1,0) about the origin by 90
		/// degrees gives (0,1).
		/// </summary>
		public static Vector2 RotatePoint(Vector2 pointToRotate, Vector2 centerPoint, float angleInDegrees){
			float angleInRadians = angleInDegrees * (Mathf.PI / 180);
			float cosTheta = Mathf.Cos(angleInRadians);
			float sinTheta = Mathf.Sin(angleInRadians);
			return new Vector2(){ x = 
				(cosTheta * (pointToRotate.x - centerPoint.x) - sinTheta * (pointToRotate.y - centerPoint.y) + centerPoint.x), y = 
				(sinTheta * (pointToRotate.x - centerPoint.x) + cosTheta * (pointToRotate.y - centerPoint.y) + centerPoint.y)};
		}
		
		public void OQCDQQQCCQ(){
			Debug.Log(selectionStart+" Vecs in selection "+selectionEnd);
			// The corners move into the x/z plane so the side test, which reads the y of a cross
			// product, can be applied to them.
			vecs[0] = new Vector3(vecs[0].x,0,vecs[0].y);
			vecs[1] = new Vector3(vecs[1].x,0,vecs[1].y);
			vecs[2] = new Vector3(vecs[2].x,0,vecs[2].y);
			vecs[3] = new Vector3(vecs[3].x,0,vecs[3].y);
			for(int i = 0; i < tmpStageOuterVecs.Length; i++){
				// An outer vertex that is not yet picked is selected when it lies on the
				// non-negative side of all four box edges TL-TR, TR-BR, BR-BL and BL-TL. Example:
				// with the box (0,0)-(2,1), point (1,0.5) passes, and point (1,2) fails the top
				// edge.
				if(!OQDDQODOQD(i)){
					Vector2 vec2 = tmpStageOuterVecs[i];
					Vector3 v = new Vector3(vec2.x,0,vec2.y);
					if(OODOOOODOO(vecs[1],vecs[0],v)){
						if(OODOOOODOO(vecs[2],vecs[1],v)){
							if(OODOOOODOO(vecs[3],vecs[2],v)){
								if(OODOOOODOO(vecs[0],vecs[3],v)){
									selectedNodes.Add(i);
									selectedNode = i;
								}
							}
						}
					}	
				}
			}
			
		
			selectionStart = Vector2.zero;
			selectionEnd = Vector2.zero;
			// The selection box is cleared before the connection is rebuilt from every selected
			// vertex.
			OOODODQCCD(selectedNodes);
			
		}
		
		/// <summary>
		/// Turns selected outer vertices into the selected element's connection. Each is looked up
		/// in meshVecs by position; fewer than two shows a dialog and changes nothing.
		/// </summary>
		public void OOODODQCCD(List<int> selectedNodes){
			if(selectedNodes.Count==0)
				return;
			List<int> vecInts = new List<int>();
			for(int i = 0; i < selectedNodes.Count; i ++){
				vecInts.Add(OCDDCDOODQ(stageOuterVecs[selectedNodes[i]]));
			}
			
			if(vecInts.Count<2){
				EditorUtility.DisplayDialog("Alert", "A minimum of 2 vertices is required for a connection object!", "Close");
			}else{
			
				int flips = 0;
				int n = 0;
				
				// Reorders the indices until each consecutive pair turns the same way around the
				// origin in the x/z plane. Every swap restarts the scan, and more than 20 swaps in
				// a row end the loop with the order as it stands.
				while(n < vecInts.Count-1){
					
					if(!OODOOOODOO(Vector3.zero,meshVecsV3[vecInts[n]],meshVecsV3[vecInts[n+1]])){
						int swapInt = vecInts[n+1];vecInts[n+1] = vecInts[n];vecInts[n] = swapInt;
						n = 0;
						flips++;
						if(flips>20)
							n = 1000;
					}else{
						flips = 0;
						n++;
					}
				}
			crossingElements[selectedConnection].connectionVecInts = vecInts;
			
			// The control point sits two units from the element's current centerPoint,
			// perpendicular in x/z to the last-to-first direction: (1,0,0) becomes (0,0,-1),
			// giving centre + (0,0,-2). The 2D copy uses (x, z).
			Vector3 v3LastVec = (meshVecsV3[vecInts[0]]-meshVecsV3[vecInts[vecInts.Count-1]]).normalized;
			v3LastVec = new Vector3(v3LastVec.z,0,-v3LastVec.x);		
			Vector3 v3CtrlPoint = crossingElements[selectedConnection].centerPoint+v3LastVec*2;
			crossingElements[selectedConnection].controlPointV3 = v3CtrlPoint;
			
			crossingElements[selectedConnection].controlPoint = (Vector2)new Vector3(v3CtrlPoint.x,v3CtrlPoint.z);
			Debug.Log(crossingElements[selectedConnection].centerPoint+" "+v3LastVec+" "+crossingElements[selectedConnection].controlPointV3);
			OCQQCCQODD(vecInts);
			}
		}
		
		/// <summary>
		/// Returns the first meshVecs index whose position equals v2 and 0 when none does, so a
		/// missing vertex cannot be told apart from vertex 0.
		/// </summary>
		public int OCDDCDOODQ(Vector2 v2){
			int selInt = 0;
			for(int i = 0; i < meshVecs.Length ; i ++){
				if(meshVecs[i]==v2){
					selInt = i;
					break;
				}
			}
			return selInt;
		}
		
		
		/// <summary>
		/// Builds a road profile from the connection vertices: the first sits at x = -d/2,
		/// where d is the horizontal distance between the end vertices, and each later vertex is
		/// projected onto the first-to-last segment and placed by its distance from the first.
		/// Example: (0,0,0), (1,0,3), (4,0,0) give x = -2, -1, 2. Every profile point takes its
		/// vertex's height.
		/// </summary>
		public void OCQQCCQODD(List<int> vecInts){
			crossingElements[selectedConnection].roadShapeVecs.Clear();
			sidewaysEdges.Clear();
			
			Vector3 firstV3;
			Vector3 v3__;
			float distance;
			float posX;
			Vector2 outVec;
			
			v3__ = firstV3 = meshVecsV3[vecInts[0]];
			Vector3 v3_2 = meshVecsV3[vecInts[vecInts.Count-1]];
			v3__.y = 0;v3_2.y = 0;
			distance = Vector3.Distance (v3__, v3_2);
			posX = -0.5f*distance;
			outVec = new Vector2(posX,meshVecsV3[vecInts[0]].y);
			crossingElements[selectedConnection].roadShapeVecs.Add(outVec);
			
			float distToAdd = 0;
			
			for(int i = 1; i < vecInts.Count; i ++){
				Vector3 nVec3 = meshVecsV3[vecInts[i]];nVec3.y = 0;
				
				
				nVec3 = OCQOCDDQQD(v3__,v3_2,nVec3);
				
				distToAdd = posX+Vector3.Distance (v3__,nVec3);
				
				outVec = new Vector2(distToAdd,meshVecsV3[vecInts[i]].y);
				crossingElements[selectedConnection].roadShapeVecs.Add(outVec);
				sidewaysEdges.Add(i-1);
				sidewaysEdges.Add(i);
				
			}
			// The 3D centre is the midpoint of the end vertices; the 2D centre comes from
			// unrotated meshVecs and is then rotated by the current stage angle for display.
			crossingElements[selectedConnection].centerPoint = Vector3.Lerp(meshVecsV3[vecInts[0]],meshVecsV3[vecInts[vecInts.Count-1]],0.5f);
			crossingElements[selectedConnection].tmpCenterPoint = crossingElements[selectedConnection].centerPoint;
			
			crossingElements[selectedConnection].stageCenterPoint = Vector2.Lerp(meshVecs[vecInts[0]],meshVecs[vecInts[vecInts.Count-1]],0.5f);
			
			crossingElements[selectedConnection].tmpStageCenterPoint = 
				RotatePoint((Vector2)crossingElements[selectedConnection].stageCenterPoint,Vector2.zero,OCDQCCODCD);
		}
		
		
		/// <summary>
		/// Returns the point of segment vA-vB nearest vPoint, clamped to the ends. Example: A
		/// (0,0,0), B (4,0,0), P (5,0,1) give t = 5 &gt;= 4, so B. When vA equals vB the direction
		/// is zero and vA is returned.
		/// </summary>
		public static Vector3 OCQOCDDQQD(Vector3 vA, Vector3 vB, Vector3 vPoint) { 
		    Vector3 vVector1 = vPoint - vA; 
		    Vector3 vVector2 = (vB - vA).normalized; 
		     
		    float d = Vector3.Distance(vA, vB); 
		    float t = Vector3.Dot(vVector2, vVector1); 
		     
		    if (t <= 0) 
		        return vA; 
		     
		    if (t >= d) 
		        return vB;
		     
		    Vector3 vVector3 = vVector2 * t; 
		     
		    Vector3 vClosestPoint = vA + vVector3; 
		     
		    return vClosestPoint;
		}
		
		/// <summary>
		/// Builds the blend zone in rotated stage space. Both ends of the connection are stretched
		/// outward by extendBounds, and copies are moved by blendDistance against the perpendicular
		/// (dir.y, -dir.x). Example: ends (0,0) and (4,0), extendBounds 1, blendDistance 2 give
		/// corners (-1,0), (-1,2), (5,2), (5,0); the Insert at 2 keeps them in ring order.
		/// </summary>
		public void OOQOOQQCDO(){
			ERCrossingElement crel = crossingElements[selectedConnection];
			crel.blendCornerPoints.Clear();
			
			List<Vector2> v2s = new List<Vector2>();
			List<Vector3> v3s = new List<Vector3>();
			Vector2 myVec2_a =stageVecs[crel.connectionVecInts[0]];
			Vector2 myVec2_b = stageVecs[crel.connectionVecInts[crel.connectionVecInts.Count-1]];
			Vector2 dirVec2 = (myVec2_b - myVec2_a).normalized;
			Vector2 dirBlendVec = new Vector2(dirVec2.y,-dirVec2.x);
			
			Vector2 cornerVec = Vector2.zero;
			Vector3 finalVec3 = Vector3.zero;
			
			cornerVec = (myVec2_a-dirVec2*crel.extendBounds);
			finalVec3 = new Vector3(cornerVec.x,cornerVec.y,0);
			
			crel.blendCornerPoints.Add(finalVec3);
			v2s.Add(new Vector2(cornerVec.x,cornerVec.y));
			v3s.Add(new Vector3(cornerVec.x,0,cornerVec.y));
			
			
			cornerVec += -dirBlendVec*crel.blendDistance;
			finalVec3 = new Vector3(cornerVec.x,cornerVec.y,0);
			crel.blendCornerPoints.Add(finalVec3);
			v2s.Add(new Vector2(cornerVec.x,cornerVec.y));
			v3s.Add(new Vector3(cornerVec.x,0,cornerVec.y));
			
			
			
			cornerVec = (myVec2_b+dirVec2*crel.extendBounds);
			finalVec3 = new Vector3(cornerVec.x,cornerVec.y,0);
			crel.blendCornerPoints.Add(finalVec3);
			v2s.Add(new Vector2(cornerVec.x,cornerVec.y));
			v3s.Add(new Vector3(cornerVec.x,0,cornerVec.y));
			
			cornerVec += -dirBlendVec*crel.blendDistance;
			finalVec3 = new Vector3(cornerVec.x,cornerVec.y,0);
			crel.blendCornerPoints.Insert(2,finalVec3);
			v2s.Insert(2,new Vector2(cornerVec.x,cornerVec.y));
			v3s.Insert(2,new Vector3(cornerVec.x,0,cornerVec.y));
			
			
			// The first corner is repeated to close the polygon for the inside test.
			v2s.Add(v2s[0]);
			v3s.Add(v3s[0]);
			crel.blendCornerPointInts.Clear();
			crel.blendCornerPointWeights.Clear();
			
			Vector3 weightDirVec = new Vector3(-dirBlendVec.x,0,-dirBlendVec.y);
			for(int i = 0; i < stageVecs.Length; i++){
				// Each stage vertex accepted by OCODDQQCCO.OQDQQCCCCQ for the closed corner list
				// gets a weight from OCCODODCOD; connection vertices not already included are then
				// added with weight 1.
				if(OCODDQQCCO.OQDQQCCCCQ(5,v2s,stageVecs[i].x,stageVecs[i].y)){
					crel.blendCornerPointInts.Add(i);
					crel.blendCornerPointWeights.Add(OCCODODCOD(crel,i,
					new Vector3(myVec2_a.x,0,myVec2_a.y),
					new Vector3(myVec2_b.x,0,myVec2_b.y),
					weightDirVec));
				}
			}
			for(int i = 0; i < crel.connectionVecInts.Count; i++){
				if(!InIntArray(crel.blendCornerPointInts,crel.connectionVecInts[i])){
					crel.blendCornerPointInts.Add(crel.connectionVecInts[i]);
					crel.blendCornerPointWeights.Add(1);
				}
			}
			// The pixel corners used for drawing are refreshed after the zone changes.
			ODODDCOCQO();
		}
		
		public bool InIntArray(List<int> ints,int el){
			for(int i = 0; i < ints.Count; i++){
				if(ints[i]==el){
					return true;
				}
			}
			return false;
		}
		
			
		
		/// <summary>
		/// Converts the selected element's blend corners to pixel positions with the current view
		/// transform; it must run again after panning or zooming, because DrawCurve draws these
		/// stored positions as they are.
		/// </summary>
		public void ODODDCOCQO(){
			if(crossingElements.Count>0 && selectedConnection != -1){
			ERCrossingElement el = (ERCrossingElement)crossingElements[selectedConnection];
			el.blendCornerPointsTransformed.Clear();
			for(int i = 0; i < el.blendCornerPoints.Count; i++){
				el.blendCornerPointsTransformed.Add(transform.MultiplyPoint(el.blendCornerPoints[i]));
			}
			}
		}
		
		/// <summary>
		/// Weight of vertex i: the share of the zone depth still ahead of it along dir, measured to
		/// the far edge. It is 1 at the connection line and 0 at the far edge, e.g. a depth of 2
		/// with 1.5 left gives 0.75. Each call also moves the control point to the middle of the
		/// far edge.
		/// </summary>
		public float OCCODODCOD(ERCrossingElement el, int i, Vector3 leftVec, Vector3 rightVec, Vector3 dir ){
			
			
			
			float calcVal = 1f;
			
			// Both end points are pulled 5% toward each other, the second pull starting from the
			// already moved right point; ends (0,0,0) and (4,0,0) become (0.19,0,0) and (3.8,0,0).
			rightVec = Vector3.Lerp(rightVec,leftVec,0.05f);
			leftVec = Vector3.Lerp(leftVec,rightVec,0.05f);

			Vector3 rayRight = rightVec + dir * 500;
        	Vector3 rayLeft = leftVec + dir * 500;
			
			
			// Corners 2 and 1 form the far edge of the zone, the side moved by blendDistance.
			Vector3 aa = new Vector3(el.blendCornerPoints[2].x,0,el.blendCornerPoints[2].y);
			Vector3 bb = new Vector3(el.blendCornerPoints[1].x,0,el.blendCornerPoints[1].y);

			
			Vector3 el1 = OODCQQCQQD(rightVec, rayRight, aa, bb);
  			Vector3 el2 = OODCQQCQQD(leftVec, rayLeft, aa, bb);
			
			

			float distRight = Vector3.Distance(rightVec,el1);
			float distLeft = Vector3.Distance(leftVec,el2);
			
			el.controlPointV3 = new Vector3(Mathf.Lerp(aa.x,bb.x,0.5f),0,Mathf.Lerp(aa.z,bb.z,0.5f));
			el.controlPoint = (Vector2)new Vector3(el.controlPointV3.x,el.controlPointV3.z);

			Vector3 rayStageVec = meshVecsV3[i] + dir * 500;
			Vector3 pt2 = OODCQQCQQD(meshVecsV3[i], rayStageVec, aa, bb);
  			
			float closestDist = Vector3.Distance(meshVecsV3[i],pt2);

			// Vertices beyond the right ray use the right depth and those beyond the left ray use
			// the left depth. Those between mix the right ratio, weighted by their distance to the
			// right ray, with the left ratio, weighted by their distance to the left ray.
			if(OODOOOODOO(rayRight,rightVec,meshVecsV3[i])){
				calcVal = closestDist/distRight;
			}else if(OODOOOODOO(rayLeft,leftVec,meshVecsV3[i])){
				
				
				Vector3 cPointRight = OCQOCDDQQD(rightVec,rayRight,meshVecsV3[i]);
				float distCRight = Vector3.Distance(meshVecsV3[i],cPointRight);
				float ratio2 = Vector3.Distance(cPointRight,el1)/distRight;
				
				Vector3 cPointLeft = OCQOCDDQQD(leftVec,rayLeft,meshVecsV3[i]);
				float distCLeft = Vector3.Distance(meshVecsV3[i],cPointLeft);
				float ratio = Vector3.Distance(cPointLeft,el2)/distLeft;
				
				float ratioValue = distCRight/(distCRight+distCLeft);
				calcVal = ratio2*ratioValue;
				ratioValue = distCLeft/(distCRight+distCLeft);
				calcVal += ratioValue*ratio;
				
				
			
			}else{
				calcVal = closestDist/distLeft;
			}
			return calcVal;
		}
		
		/// <summary>
		/// Intersects the infinite lines p1-p2 and p3-p4 in the x/z plane, keeping p1's height;
		/// parallel lines return Vector3.zero. Example: a ray at x = 4.5 from z = 0.5 and an edge
		/// along z = 2 meet at (4.5, y, 2).
		/// </summary>
		public static Vector3 OODCQQCQQD(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4){
			float A1 = p1.x-p3.x;
			float B1 = p1.z-p3.z;
			
			float C1 = p2.z - p1.z;
			float B = p2.x - p1.x;
			
			float A2 = p4.z - p3.z;
			float B2 = p4.x - p3.x;
			
			
			float det = C1*B2 - A2*B;
			
			if(det==0){
			    //Lines are parallel - no intersection
			    return Vector3.zero;
			}else{
			    float det1_And_2 = A2*B - B2*C1;
			    
			    float det1 = (B2*B1 - A2*A1)/det1_And_2;
			    float det3 = p1.x + det1*B;

			    return new Vector3(det3,p1.y,p1.z + det1*C1);
			}
		}
		
		/// <summary>
		/// Tests whether meshVecsV3[i] lies on the non-negative side of each edge arr[0]-arr[1] ...
		/// arr[3]-arr[4], so arr needs five entries with the first repeated at the end.
		/// </summary>
		public bool ODDDDCDQDC(List<Vector3>arr,int i){
			bool flag = false;
			if(OODOOOODOO(arr[1],arr[0],meshVecsV3[i])){
				if(OODOOOODOO(arr[2],arr[1],meshVecsV3[i])){
					if(OODOOOODOO(arr[3],arr[2],meshVecsV3[i])){
						if(OODOOOODOO(arr[4],arr[3],meshVecsV3[i])){
							flag = true;
						}
					}
				}
			}
			
			return flag;
		}
		
		/// <summary>
		/// Resets each blend vertex to its unrotated meshVecs position and then moves it along the
		/// last-to-first direction by blendSlider times its weight. Example: ends (0,0) and (4,0),
		/// slider 2, weight 0.75 move a vertex by (-1.5, 0).
		/// </summary>
		public void ODQQCCCCDO(){
			ERCrossingElement crel = crossingElements[selectedConnection];
			
			Vector2 directionVector = (meshVecs[crel.connectionVecInts[0]]-meshVecs[crel.connectionVecInts[crel.connectionVecInts.Count-1]]).normalized;
				
            for (int i = 0; i < crel.blendCornerPointInts.Count; i++) {
				
					stageVecs[crel.blendCornerPointInts[i]] = meshVecs[crel.blendCornerPointInts[i]];
				
					stageVecs[crel.blendCornerPointInts[i]] += directionVector * blendSlider * crel.blendCornerPointWeights[i];

		    }
		}
		

		/// <summary>
		/// Empties one outline of the settings at selectedShape: 0 start, 1 end, any other value
		/// connection.
		/// </summary>
		public void ClearMesh(int meshType){
			ObjectSettingsClass objSettings = (ObjectSettingsClass)objectSettingsArray[selectedShape];
			if(meshType==0){
				objSettings.startVecs = new Vector2[0];
				objSettings.startEdges = new int[0];
			}else if(meshType==1){
				objSettings.endVecs = new Vector2[0];
				objSettings.endEdges = new int[0];
			}else{
				objSettings.connectionVecs = new Vector2[0];
				objSettings.connectionEdges = new int[0];
			}
		}
		/// <summary>
		/// Membership test using Vector2 equality against every entry; it does not stop at the
		/// first match.
		/// </summary>
		public static bool CheckElement(Vector2 v, ArrayList arr){
			bool flag = false;
			for(int i = 0; i < arr.Count; i++){
				if((Vector2)arr[i]==v)
					flag = true;
			}
			return flag;
		}
		
		/// <summary>
		/// A list of num true values, used as default smoothing flags.
		/// </summary>
		public static ArrayList OODDOQCQQD(int num){
			ArrayList defaultArr = new ArrayList();
			for(int i = 0; i < num; i++){
				defaultArr.Add(true);
			}
			return defaultArr;
			
		}
		
		/// <summary>
		/// Resolves an asset by GUID first and by path second, returning the GUID of whatever
		/// loaded, or an empty string. The early return needs an empty GUID and a path of exactly
		/// one space.
		/// </summary>
		public static string OOODQDODDO(string guid,string path){
			GameObject m_go = null;
			if(guid=="" && path==" "){
				return "";
			}else{
				m_go = (GameObject)AssetDatabase.LoadAssetAtPath(AssetDatabase.GUIDToAssetPath(guid), typeof(GameObject));
				if(m_go==null && path!=""){
					m_go = (GameObject)AssetDatabase.LoadAssetAtPath(path, typeof(GameObject));
				}
				if(m_go!=null)
					return AssetDatabase.AssetPathToGUID(AssetDatabase.GetAssetPath(m_go));
				else
					return "";
			}
		}		
		
		public static GameObject GetObjectGO(string guid, string path){
			GameObject m_go = null;
			if(guid=="" && path==" "){
				return null;
			}else{
				m_go = (GameObject)AssetDatabase.LoadAssetAtPath(AssetDatabase.GUIDToAssetPath(guid), typeof(GameObject));
				if(m_go==null && path!=""){
					m_go = (GameObject)AssetDatabase.LoadAssetAtPath(path, typeof(GameObject));
				}
				return m_go;
			}
		}
		
		/// <summary>
		/// Same lookup, but returns a new scene instance of the asset, which the caller then owns.
		/// </summary>
		public static GameObject GetObjectGOStatic(string guid, string path){
			GameObject m_go = null;
			if(guid=="" && path==" "){
				return null;
			}else{
				m_go = (GameObject)AssetDatabase.LoadAssetAtPath(AssetDatabase.GUIDToAssetPath(guid), typeof(GameObject));
				if(m_go==null && path!=""){
					m_go = (GameObject)AssetDatabase.LoadAssetAtPath(path, typeof(GameObject));
				}
				if(m_go==null)
					return null;
				else
					return GameObject.Instantiate(m_go) as GameObject;
			}
		}
		
		
		
		public static string GetMaterialGUID(string guid, string path){
			Material m_go = null;
			if(guid=="" && path==" "){
				return "";
			}else{
				m_go = (Material)AssetDatabase.LoadAssetAtPath(AssetDatabase.GUIDToAssetPath(guid), typeof(Material));
				if(m_go==null && path!=""){
					m_go = (Material)AssetDatabase.LoadAssetAtPath(path, typeof(Material));
				}
				if(m_go!=null)
					return AssetDatabase.AssetPathToGUID(AssetDatabase.GetAssetPath(m_go));
				else
					return "";
			}
		}
		public static Material GetMaterialAsset(string guid, string path){
			Material m_go = null;
			if(guid=="" && path==" "){
				return null;
			}else{
				m_go = (Material)AssetDatabase.LoadAssetAtPath(AssetDatabase.GUIDToAssetPath(guid), typeof(Material));
				if(m_go==null && path!=""){
					m_go = (Material)AssetDatabase.LoadAssetAtPath(path, typeof(Material));
				}
				return m_go;
			}
		}
			
		/// <summary>
		/// Rebuilds the shape settings from serialized strings. Every list is split on "-~-", and
		/// GUID and path lists are read at the same index, so each path list needs at least as many
		/// entries as its GUID list. The start loop creates the settings entries; the end and
		/// connection loops index them, so their lists must not be longer.
		/// </summary>
		public void OQDCQDCDCO(
			string startobjectsGUID, 
			string endObjectsGUID, 
			string connectionObjectsGUID, 
			string objectMaterialsGUID, 
			string startobjectsPATH, 
			string endObjectsPATH, 
			string connectionObjectsPATH,
			string objectMaterialsPATH, 
			string shapeNames, 
			string objectSettingsString,
			string snapVertices){
				string[] objSettingsArray = Regex.Split(objectSettingsString,"-~-");
				
				
				string objStr = "";
				
				
				string[] object_strings =   Regex.Split(startobjectsGUID,"-~-");
				string[] object_path_strings =   Regex.Split(startobjectsPATH,"-~-");
				objectsVectorContainer.Clear();
				objectsFacesContainer.Clear();
				// The settings list is cleared, while the GUID, material, name and snap containers
				// are appended to.
				objectSettingsArray.Clear();
				string[] c_arr;
				string[] e_arr;
               	Vector2 offSet = Vector2.zero;
				ObjectSettingsClass objSettings;
				Vector2[] tmpStageOutVecs = null;
				
				for(int n = 0; n < object_strings.Length; n++){
					objStr = OOODQDODDO(object_strings[n],object_path_strings[n]);
					
					startObjectsContainer.Add(objStr);
					objectsVectorContainer.Add(null);
					objectsFacesContainer.Add(null);
					objSettings = new ObjectSettingsClass();
					objectSettingsArray.Add(objSettings);
					offSet = Vector2.zero;
					//START OBJECT
					if(objStr!=""){
					GameObject g = GetObjectGO(objStr, "");
					ODDDDDQDOQ(n,2, g, ref objSettings.startVecs, ref objSettings.startEdges, ref tmpStageOutVecs);
					if(objSettingsArray.Length>n){
						c_arr = Regex.Split(
							objSettingsArray[n],
							"/");
						if(c_arr.Length>1){
							
							// Section fields split by "~": 0 is the trace axis (int.Parse throws
							// on anything else), 1 and 2 the horizontal and vertical mirror, 5 the
							// draw flag, 6 the Z mirror and 7 face flipping; fields 3 and 4 are
							// not read. Flags count as set only when they are exactly "True".
							e_arr = Regex.Split(
								c_arr[0],
								"~");
							objSettings.traceAxisStart = int.Parse(e_arr[0]);
							selectedShape = n;
							DoOOCOQODQQO(g,objSettings.traceAxisStart, "Start Object");
							if(e_arr[1]=="True")
								objSettings.mirrorHorizontallyStart = true;
							else
								objSettings.mirrorHorizontallyStart = false;
							if(e_arr[2]=="True")
								objSettings.mirrorVerticallyStart = true;
							else
								objSettings.mirrorVerticallyStart = false;
							// Start outlines with settings are shifted by (1,1), so a traced
							// (0.2,0.5) ends up at (1.2,1.5); end and connection outlines are
							// shifted by zero.
							offSet = new Vector2(1,1);
							if(e_arr[5]=="True")
								objSettings.drawStartObject = true;
							else
								objSettings.drawStartObject = false;
							
							if(e_arr[6]=="True")
								objSettings.mirrorZStart = true;
							else
								objSettings.mirrorZStart = false;
							
							if(e_arr[7]=="True")
								objSettings.flipFacesStart = true;
							else
								objSettings.flipFacesStart = false;
							
							// The global draw toggles follow the first shape's flags.
							if(n==0)
								drawStartObject = objSettings.drawStartObject;
						}
					}

					
					
					objSettings.offSetStart = offSet;
					for(int i = 0; i < objSettings.startVecs.Length; i++){
						objSettings.startVecs[i] += objSettings.offSetStart;
						
					}
					}
				}
				
				object_strings =   Regex.Split(endObjectsGUID,"-~-");
				object_path_strings =   Regex.Split(endObjectsPATH,"-~-");
				for(int n = 0; n < object_strings.Length; n++){
					objStr = OOODQDODDO(object_strings[n],object_path_strings[n]);
					endObjectsContainer.Add(objStr);
					offSet = Vector2.zero;
					
					objSettings = (ObjectSettingsClass)objectSettingsArray[n];
					
					//END OBJECT
					if(objStr!=""){
						GameObject g = GetObjectGO(objStr, "");
						ODDDDDQDOQ(n,2, g, ref objSettings.endVecs, ref objSettings.endEdges, ref tmpStageOutVecs);
						if(objSettingsArray.Length>n){
						c_arr = Regex.Split(
							objSettingsArray[n],
							"/");
						if(c_arr.Length>1){
							
							e_arr = Regex.Split(
								c_arr[1],
								"~");
							objSettings.traceAxisEnd = int.Parse(e_arr[0]);
							selectedShape = n;
							Vector2[] keptEndVecs = objSettings.endVecs;
							int[] keptEndEdges = objSettings.endEdges;
							DoOOCOQODQQO(g,objSettings.traceAxisEnd, "End Object");
							objSettings.endVecs = keptEndVecs;
							objSettings.endEdges = keptEndEdges;
							if(e_arr[1]=="True")
								objSettings.mirrorHorizontallyEnd = true;
							else
								objSettings.mirrorHorizontallyEnd = false;
							if(e_arr[2]=="True")
								objSettings.mirrorVerticallyEnd = true;
							else
								objSettings.mirrorVerticallyEnd = false;
							offSet = new Vector2(0,0);
						
							if(e_arr[5]=="True")
								objSettings.drawEndObject = true;
							else
								objSettings.drawEndObject = false;
							
							if(e_arr[6]=="True")
								objSettings.mirrorZEnd = true;
							else
								objSettings.mirrorZEnd = false;
							
							
							if(e_arr[7]=="True")
								objSettings.flipFacesEnd = true;
							else
								objSettings.flipFacesEnd = false;
							if(n==0)
								drawEndObject = objSettings.drawEndObject;
						}
					}
						
						
						
						objSettings.offSetEnd = offSet;
						for(int i = 0; i < objSettings.endVecs.Length; i++){
							objSettings.endVecs[i] += objSettings.offSetEnd;
						}
					}
				}
				
				
				
				//CONNECTION OBJECT
				
				
				object_strings =   Regex.Split(connectionObjectsGUID,"-~-");
				object_path_strings =   Regex.Split(connectionObjectsPATH,"-~-");
				for(int n = 0; n < object_strings.Length; n++){
					objStr = OOODQDODDO(object_strings[n],object_path_strings[n]);
					connectionObjectsContainer.Add(objStr);
					offSet = Vector2.zero;
					
					objSettings = (ObjectSettingsClass)objectSettingsArray[n];
					if(objStr!=""){
						GameObject g = GetObjectGO(objStr, "");
						ODDDDDQDOQ(n,2, g, ref objSettings.connectionVecs, ref objSettings.connectionEdges, ref tmpStageOutVecs);
						
						
						if(objSettingsArray.Length>n){
						c_arr = Regex.Split(
							objSettingsArray[n],
							"/");
						if(c_arr.Length>1){
							
							e_arr = Regex.Split(
								c_arr[2],
								"~");
							objSettings.traceAxisConnection = int.Parse(e_arr[0]);
							selectedShape = n;
							Vector2[] keptEndVecs = objSettings.endVecs;
							int[] keptEndEdges = objSettings.endEdges;
							DoOOCOQODQQO(g,objSettings.traceAxisConnection, "Connection Object");
							objSettings.endVecs = keptEndVecs;
							objSettings.endEdges = keptEndEdges;
							if(e_arr[1]=="True")
								objSettings.mirrorHorizontallyConnection = true;
							else
								objSettings.mirrorHorizontallyConnection = false;
							if(e_arr[2]=="True")
								objSettings.mirrorVerticallyConnection = true;
							else
								objSettings.mirrorVerticallyConnection = false;
							offSet = new Vector2(0,0);
	
							if(e_arr[5]=="True")
								objSettings.drawConnectionObject = true;
							else
								objSettings.drawConnectionObject = false;
							
							if(e_arr[6]=="True")
								objSettings.mirrorZConnection = true;
							else
								objSettings.mirrorZConnection = false;
							
							if(e_arr[7]=="True")
								objSettings.flipFacesConnection = true;
							else
								objSettings.flipFacesConnection = false;
							if(n==0)
								drawConnectionObject = objSettings.drawConnectionObject;
						}
					}
						
						
						
						objSettings.offSetConnection = offSet;
						for(int i = 0; i < objSettings.connectionVecs.Length; i++){
							objSettings.connectionVecs[i] += objSettings.offSetConnection;
						}
					}
				}
				
				object_strings =   Regex.Split(objectMaterialsGUID,"-~-");
				object_path_strings =   Regex.Split(objectMaterialsPATH,"-~-");
				for(int n = 0; n < object_strings.Length; n++){
					objStr = GetMaterialGUID(object_strings[n],object_path_strings[n]);
					objectsMaterialContainer.Add(objStr);
				}
				
				object_path_strings =   Regex.Split(shapeNames,"-~-");
				
				
				// Empty names become "Shape n" counted from 1, and the list is padded to the
				// number of shapes.
				for(int n = 0; n < object_path_strings.Length; n++){
					if(object_path_strings[n]!="")
						shapeNameContainer.Add(object_path_strings[n]);
					else
						shapeNameContainer.Add("Shape "+(n+1));
				}
				
				if(shapeNameContainer.Count<pointsContainer.Count){
						for(int sc = shapeNameContainer.Count; sc < pointsContainer.Count; sc++){
							shapeNameContainer.Add("Shape "+(sc+1));
						}
					}
					
					shapeNameStrArray = (string[])shapeNameContainer.ToArray(typeof(string));
				
				
				object_path_strings =   Regex.Split(snapVertices," ");
				
				// Snap flags are space-separated: "True" gives true, any other text false, and
				// empty entries or missing shapes default to true.
				for(int n = 0; n < object_path_strings.Length; n++){
					if(object_path_strings[n]!="")
						if(object_path_strings[n]=="True")
							snapVerticesContainer.Add(true);
						else
							snapVerticesContainer.Add(false);
					else
						snapVerticesContainer.Add(true);
				}
				if(snapVerticesContainer.Count<pointsContainer.Count){
					for(int sc = snapVerticesContainer.Count; sc < pointsContainer.Count; sc++){
						snapVerticesContainer.Add(true);
					}
				}
				
				selectedShape = 0;
				traceObjectInt = 0;
				
				// After loading, shape 0's start settings are copied into the editor fields.
				if(drawStartObject)
					ODQDCQODOC("start",true);
			}
		
		/// <summary>
		/// Turns stored strings into nodes, edges, UVs and smoothing flags. Without an edge string
		/// the nodes are chained (0,1), (1,2) ... and appended to eEdges; otherwise space-separated
		/// integers replace them. Smoothing flags that are missing or of the wrong count become all
		/// true.
		/// </summary>
		public static void OQDCDDDDOQ(string nodesArray, string connectionArray, string edgeArray, string uvArray, ref ArrayList eNodes, ref ArrayList eEdges, ref ArrayList eUV , ref ArrayList eSmooth){
				Vector2 spare_el = new Vector2(1001, 1001);
				ArrayList tmpPoints = new ArrayList();
				if(nodesArray!="")tmpPoints = ODQOOQQCOQ(nodesArray);
				
				string[] splitArray;
				if(edgeArray==""){
					for(int nj = 0; nj < tmpPoints.Count-1; nj ++){
						eEdges.Add(nj);eEdges.Add(nj+1);
					}
				}else{
					splitArray = edgeArray.Split(" "[0]);
					eEdges.Clear();
					for(int nj = 0; nj < splitArray.Length; nj ++){
						eEdges.Add(int.Parse(splitArray[nj]));
					}
				}
					
				ArrayList tmpUV = new ArrayList();
				ArrayList tmpSmooth = new ArrayList();
			   	if(connectionArray!="")tmpSmooth = OCQDCDDDCD(connectionArray);
				if(tmpSmooth==null)tmpSmooth = OODDOQCQQD(tmpPoints.Count);
				if(tmpSmooth.Count!=tmpPoints.Count)tmpSmooth = OODDOQCQQD(tmpPoints.Count);
				
				
				int v = 0;
				
				eUV.Clear();
				for(int nj = 0; nj < tmpPoints.Count; nj ++){
					
					if (nj == 0) {
						
						eNodes.Add(tmpPoints[nj]);eSmooth.Add(true);
						if(tmpUV.Count>0)eUV.Add(tmpUV[v]);
						v++;
					} else if ((Vector2)tmpPoints[nj] != spare_el) {
						
						eNodes.Add(tmpPoints[nj]);
						if(tmpUV.Count>0)eUV.Add(tmpUV[nj]);
						if (tmpSmooth[nj] is int && (int)tmpSmooth[nj] == 1) {
							eSmooth.Add(false);
						}else
							eSmooth.Add(true);
						v++;
					}
					spare_el = (Vector2)tmpPoints[nj];
				
				}
				
				// Without a UV string each point gets its path length so far divided by the total
				// length; segment lengths 3 and 4 give 0, 3/7 and 1.
				if(uvArray==""){
					float len = 0;
					for(int i = 0; i < tmpPoints.Count-1;i ++){
						len += Vector2.Distance((Vector2)tmpPoints[i],(Vector2)tmpPoints[i+1]);
					}
					float addinV = 0;
					eUV.Clear();
					eUV.Add(0f);
					for(int i = 1; i < tmpPoints.Count;i ++){
						addinV += Vector2.Distance((Vector2)tmpPoints[i-1],(Vector2)tmpPoints[i]);
						eUV.Add(addinV/(len));
					}
				}
				
			}
		
		/// <summary>
		/// Each GUID is turned into its asset path; entries skipped by the check stay null, which
		/// string.Join writes as empty, so positions still line up with the input.
		/// </summary>
		public string OODOCOCCOC(ArrayList arr){
			string[] s_arr = new string[arr.Count];
			for(int i = 0; i < arr.Count; i ++){
				if(arr[i]!=(object)""){
				s_arr[i] = AssetDatabase.GUIDToAssetPath((string)arr[i]);
				}
			}
			return string.Join("-~-",s_arr);
		}
		
		
		
		/// <summary>
		/// Adjusts edge pairs for a node inserted at index node: pairs up to and including the
		/// first one touching node keep their indices, and in every later pair each index at or
		/// above node is raised by one.
		/// </summary>
		public static void OCQDDCOOQC(ref ArrayList eEdges,int node){
			ArrayList tmpArr = new ArrayList();
			tmpArr.AddRange(eEdges);
			eEdges.Clear();
			bool flag = false;
			for(int i = 0; i < tmpArr.Count;i+=2){
				int a = (int)tmpArr[i];
				int b = (int)tmpArr[i+1];
				if(a!=node && b!=node && !flag){
					eEdges.Add(a); eEdges.Add(b);
				}else if((a==node || b==node) && !flag){
					eEdges.Add(a); eEdges.Add(b);
				}else{
					
					if(a>=node)eEdges.Add(a+1);else eEdges.Add(a);
					if(b>=node)eEdges.Add(b+1);else eEdges.Add(b);
				}
				if(a==node || b==node)flag = true;
				
			}
		}
			
		/// <summary>
		/// Adjusts edge pairs for a removed node: pairs before the first one touching node are
		/// kept, and from that pair on both indices are lowered by one.
		/// </summary>
		public static void ODQCDODODC(ref ArrayList eEdges,int node){
			ArrayList tmpArr = new ArrayList();
			tmpArr.AddRange(eEdges);
			eEdges.Clear();
			bool addDist = false;
			for(int i = 0; i < tmpArr.Count;i+=2){
				int a = (int)tmpArr[i];
				int b = (int)tmpArr[i+1];
				if(a==node || b==node)
					addDist = true;
				if(!addDist){
					eEdges.Add(a); eEdges.Add(b);
				}else{
					
					eEdges.Add(a-1);
					eEdges.Add(b-1);
				}
				
			}
		}
		/// <summary>
		/// Mirrors the list in place, negating x for type 0 and y otherwise, and returns the same
		/// list.
		/// </summary>
		public static ArrayList OODOCDODQD(ArrayList arr, int type){
			for(int i = 0; i < arr.Count; i ++){
				Vector2 el = (Vector2)arr[i];
				if(type==0){
					arr[i] = new Vector2(-el.x,el.y);
				}else{
					arr[i] = new Vector2(el.x,-el.y);
				}
			}
			return arr;
		}
		
		/// <summary>
		/// Mirrors the points about the stored offset and mirrors the offset too, so the net effect
		/// on each point is a plain flip. Example: offset (1,1), point (1.2,1.5), type 0 give
		/// (-1.2,1.5), and the offset becomes (-1,1).
		/// </summary>
		public static Vector2[] OQOQDQQQCD(Vector2[] arr, int type, ref Vector2 offset){
			
			Vector2 retVec = Vector2.zero;
			if(type==0)
				retVec = new Vector2(-offset.x,offset.y);
			else
				retVec = new Vector2(offset.x,-offset.y);
			for(int i = 0; i < arr.Length; i ++){
				Vector2 el = arr[i]-offset;
				if(type==0){
					arr[i] = new Vector2(-el.x,el.y)+retVec;
				}else{
					arr[i] = new Vector2(el.x,-el.y)+retVec;
				}
			}
			
			
			offset = retVec;
			return arr;
		}
		
		/// <summary>
		/// Orders points by greedy nearest neighbour, starting at index el and removing each chosen
		/// point from arr, which is left empty. Example: start (0,0) with (5,0), (1,0), (2,0) gives
		/// (0,0), (1,0), (2,0), (5,0).
		/// </summary>
		public static ArrayList OCDQCCDOOQ(ArrayList arr, int el){
			ArrayList nArr = new ArrayList();
			Vector2 el1 = (Vector2)arr[el];
			nArr.Add(el1);
			arr.RemoveAt(el);
			
			while(arr.Count>0){
				float mindistance = 10000f;
				int elInt = 0;
				
				for(int i = 0; i < arr.Count; i ++){
					Vector2 el2 = (Vector2)arr[i];
					float distance = Vector2.Distance(el1,el2);
					if(distance < mindistance){
						mindistance = distance;
						elInt = i;
					}
					
				}
				
				
				el1 = (Vector2)arr[elInt];
				nArr.Add(el1);
				arr.RemoveAt(elInt);
			}
			return nArr;
		}
		
		public void OCOOOQQQDO(Vector2 vPoint,ref int a, ref int b){
			
			float distt;
			float mindistance = 10000f;
			int nodeInt = -1;	
			
			ArrayList vecList = new ArrayList();
			vecList.AddRange(points);
			// When closed, points[0] is added again at index points.Count, so an edge can use that
			// index to close the loop.
			if(closed)
				vecList.Add(points[0]);
			for(int i = 0; i < edgeArray.Count;i+=2){
				Vector2 el1 = (Vector2)vecList[(int)edgeArray[i]];
				Vector2 el2 = (Vector2)vecList[(int)edgeArray[i+1]];
				
				Vector2 v = vPoint - el1; 
			    Vector2 vVector2 = (el2 - el1).normalized; 
			     
			    float d = Vector2.Distance(el1, el2); 
			    float t = Vector2.Dot(vVector2, v); 
			   Vector2  vVector3 = Vector2.zero;
			
			    // Each edge is scored by the distance from vPoint to its nearest point on the
			    // segment, clamped to the ends; edge (0,0)-(2,0) and point (1,1) give 1. The
			    // nearest edge's two indices are written to a and b, which stay unchanged when
			    // there are no edges.
			    if (t <= 0) {
			        vVector3 = el1; 
				}else if (t >= d) {
					 vVector3 = el2; 
				}else{
			   		
			    	Vector2 vVector33 = vVector2 * t; 
			     
			    	vVector3 = el1 + vVector33; 
					
				}
			     
			    distt = Vector2.Distance(vPoint, vVector3);
				if(distt < mindistance){
					mindistance = distt;
					nodeInt = i;
					
					a = (int)edgeArray[i];
					b = (int)edgeArray[i+1];
				}
				
				
				
			}
		}
		
		/// <summary>
		/// True when the edge a-b exists in either direction.
		/// </summary>
		public bool OCQDOCCOOO(int a,int b){
			for(int i = 0; i < edgeArray.Count;i+=2){
				if(((int)edgeArray[i] == a && (int)edgeArray[i+1] == b) || ((int)edgeArray[i] == b && (int)edgeArray[i+1] == a)  ){
					return true;	
				}
			}
			return false;
		}
		
		/// <summary>
		/// One step of an edge walk: takes the first unused pair touching currentInt, marks it
		/// used, moves oldInt to currentInt and currentInt to the pair's other end. It returns
		/// false when no unused pair touches it, so edges 0-1, 1-2 walked from 0 visit 1, then 2,
		/// then stop. edgePairDone needs one entry per pair.
		/// </summary>
		public bool OOCQOOQOQO(ref int currentInt, ref int oldInt, ref bool[] edgePairDone){
			int p = 0;
			for(int i = 0; i < edgeArray.Count;i+=2){
				if(!(bool)edgePairDone[p]){

					if(currentInt == (int)edgeArray[i] || currentInt == (int)edgeArray[i+1]){
							edgePairDone[p] = true;
						
						oldInt = currentInt;
						if(currentInt == (int)edgeArray[i])
							currentInt = (int)edgeArray[i+1];
						else
							currentInt = (int)edgeArray[i];
							
						return true;
						}
				}
				p++;
			}
			return false;
		}
		/// <summary>
		/// Reverses the walk direction: inserting at the front reverses the pair order and swaps
		/// each pair's ends, so (0,1), (1,2) become (2,1), (1,0).
		/// </summary>
		public void OODQQCCOCQ(){
			ArrayList tmpArr = new ArrayList();
			tmpArr.AddRange(edgeArray);
			edgeArray.Clear();
			for(int i = 0; i < tmpArr.Count;i+=2){
				edgeArray.Insert(0,(int)tmpArr[i]);
				edgeArray.Insert(0,(int)tmpArr[i+1]);
			}
		}
		
		
		/// <summary>
		/// Copies the selected shape's start-object settings into the editor fields and sets its
		/// draw flag on both; any disType other than "start" does nothing.
		/// </summary>
		public void ODQDCQODOC(string disType,bool flag){
		
		ObjectSettingsClass el = (ObjectSettingsClass)objectSettingsArray[selectedShape];
					if(disType=="start"){
		           		el.drawStartObject = drawStartObject = flag;
						traceAxis = el.traceAxisStart;
						mirrorHorizontally = el.mirrorHorizontallyStart;
           				mirrorVertically = el.mirrorVerticallyStart;
						mirrorZ = el.mirrorZStart;
						
           				flipObjectFaces = el.flipFacesStart;
					}
				
		}
		
		public bool OQDDQODOQD(int pt){
			bool v = false;
			for(int i = 0; i < selectedNodes.Count; i++){
				if(selectedNodes[i]==pt){
					v = true;
					break;
				}
			}
			return v;
		}
		
		/// <summary>
		/// Side test in the x/z plane using the y of the cross product of the two normalized
		/// directions; it returns true on the right of source-to-target seen from above, on the
		/// line, or when a direction has zero length. Example: source at the origin, target (0,0,1)
		/// and check (1,0,0) give y = 1, so true.
		/// </summary>
		public bool OODOOOODOO(Vector3 pTarget,Vector3 pSource,Vector3 pCheck){
			
			Vector3 a = (pTarget - pSource).normalized;
        	Vector3 b = (pCheck - pSource).normalized;
			Vector3 c = Vector3.Cross(a, b);
			if(c.y<0){
				return false;
			}else{
				return true;
			}
			
			
		}
		
		public void OCQCQDQOCO(string traceString, ref int traceInt){
		}
		
		/// <summary>
		/// Produces one Vector2 entry per non-empty "/"-separated token, so the count follows the
		/// number of stored nodes.
		/// </summary>
		public static ArrayList ODQOOQQCOQ(string nodes){
			ArrayList tmpArr = new ArrayList();
			if(nodes!=""){
				string[] nodesArray = nodes.Split("/"[0]);
				
				for(int i = 0; i < nodesArray.Length; i ++){
					if(nodesArray[i]!=""){
						tmpArr.Add(new Vector2(1,1));
					}
				}
			}
			return tmpArr;
		}
		
		
		
		/// <summary>
		/// Parses integers separated by spaces, or by "/" when the string holds no space; empty
		/// tokens are skipped, and int.Parse throws on anything else. "0 1 1" and "0/1/1" both give
		/// 0, 1, 1.
		/// </summary>
		public static ArrayList OCQDCDDDCD(string nodes){
			ArrayList tmpArr = new ArrayList();
			if(nodes!=""){
				string[] nodesArray = nodes.Split(" "[0]);
				if(nodesArray.Length==1 && nodesArray[0]!=""){
					nodesArray = nodes.Split("/"[0]);
				}
				for(int i = 0; i < nodesArray.Length; i ++){
					if(nodesArray[i]!=""){
						tmpArr.Add(int.Parse(nodesArray[i]));
					}
				}
			}
			return tmpArr;
		}
		
		
	}
}
