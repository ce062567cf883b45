/*
 * Keeps the state of a 2D shape and crossing editor and maps it to GUI pixels through a
 * translation and scale matrix, drawing grids, nodes, edges and selections with Handles. Meshes of
 * chosen GameObjects are traced onto a flat stage by projecting their vertices onto one of three
 * axis planes, and vertices used by few triangle corners become selectable outer points. A
 * rectangle selection over those points becomes an ordered list of connection vertices. From that
 * list the selected crossing element gets its road shape profile, center and control point, and
 * later a blend region whose per-vertex weights shift stage vertices. Other methods move UV values
 * through the points list, parse '-~-' separated GUID, path and settings strings into containers
 * and ObjectSettingsClass entries, and renumber flat edge index lists. Most methods read shared
 * fields such as selectedShape, selectedConnection, meshVecs and stageVecs, so a trace usually has
 * to fill them before those methods run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEditor;
using UnityEngine;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
	//EasyRoads3DPRO custom 2d/3d editor
	[Serializable]
    public class OCQQQODDQD
	{
		//generic class stuff
		public string[] shapeNameStrArray;
		public Vector2 addFaceP1Vec;
		public Vector2 addFaceP2Vec;
		public string[] traceObjectStrings;
        private UnityEngine.Vector2 m_MouseDownOffset;
        /// <summary>
        /// Filled by DrawSelection with the rubber-band rectangle corners in shape space, ordered
        /// top-left, top-right, bottom-right, bottom-left. OCODCQCCQQ later rewrites them into the
        /// XZ plane for its side tests.
        /// </summary>
        private Vector3[] gridSelectionVecs;
		/// <summary>
		/// Set by OnGUI to the rectangle it is given.
		/// </summary>
		public Rect rect;
		
		//custom curve editor vars/points array
		private static Color m_ZeroGridH = new Color(1f,0f,0f,0.4f);
		/// <summary>
		/// Grid line colours used by DrawGrid: the zero line on each axis is red, every fifth line
		/// uses the bold grey and all others the faint grey.
		/// </summary>
		private static Color m_ZeroGridV = new Color(1f,0f,0f,0.4f);
        private static Color m_BoldGrid = new Color(0.3f, 0.3f, 0.3f, 0.4f);
        private static Color m_LightGrid = new Color(0.4f, 0.4f, 0.4f, 0.15f);
        private static Color m_LabelColor = new Color(0f, 0f, 0f, 0.4f);
        private static Color m_CurrentMarkerGridColor = new Color(0f, 1f, 0f, 0.9f);
        private static Color m_KeyColor = new Color(0f, 0f, 0f, 1f);
        private static Color m_SelectedKeyColor = new Color(1f, 1f, 1f, 0.9f);
        private static Color m_inactive = new Color(0.35f, 0.35f, 0.35f, 0.7f);
        private static Color m_blue = new Color(0.3f, 0.35f, 0.45f, 1f);
        private static Color m_blueSolid = new Color(0.3f, 0.35f, 0.45f, 0.5f);
        private static Color m_object = new Color(0.3f, 0.3f, 0.3f, 0.3f);
        private static Color m_objectSelected = new Color(0.15f, 0.15f, 0.15f, .7f);
        private static Color m_brightGreen = new Color(0.25f,0.78f,0.26f,1f);
        private static Color m_blueSelection = new Color(0.35f, 0.5f, 0.9f, 0.35f);
        [SerializeField]
		public Color m_CurveColor = new Color(0f,0f,0f,1f);
		public Color curveColor { get { return m_CurveColor; } set { m_CurveColor = value; } }
        /// <summary>
        /// Editable nodes in shape space. Their x values double as UV coordinates in MirrorUVs,
        /// PlanarUVs and SourceUVs, and DrawCurve shows each one as a disc with a line up to y = 1.
        /// </summary>
        public List<Vector2> points = new List<Vector2>();		
		public ArrayList smoothArray = new ArrayList();
        /// <summary>
        /// Flat list of node index pairs (a, b, a, b, ...) into points. When closed is set, an
        /// index equal to points.Count refers to the closing segment back to points[0].
        /// </summary>
        public ArrayList edgeArray = new ArrayList();
        public ArrayList uvArray = new ArrayList();
        /// <summary>
        /// One inner ArrayList of Vector2 per shape. FindClosestNodeExt searches all of them, and
        /// OCQCQDQCOQ pads the shape name and snap lists to its count.
        /// </summary>
        public ArrayList pointsContainer = new ArrayList();
        public ArrayList smoothContainer = new ArrayList();
        public ArrayList edgeContainer = new ArrayList();
        public ArrayList uvContainer = new ArrayList();
		public ArrayList shapeNameContainer = new ArrayList();
        /// <summary>
        /// The start, end, connection and material containers receive one GUID string per
        /// serialized entry from OCQCQDQCOQ, with "" where the asset could not be loaded.
        /// </summary>
        public ArrayList startObjectsContainer = new ArrayList();
        public ArrayList endObjectsContainer = new ArrayList();
        public ArrayList connectionObjectsContainer = new ArrayList();
        public ArrayList objectsMaterialContainer = new ArrayList();
        public ArrayList snapVerticesContainer = new ArrayList();
        /// <summary>
        /// -1 means no node is selected. FindClosestNode overwrites this while it scans the points
        /// list.
        /// </summary>
        public int selectedNode = -1;
        /// <summary>
        /// Compared in DrawCurve against the even offset of a pair in the flat edge list, so the
        /// value 0 also highlights the closing line of a closed shape.
        /// </summary>
        public int selectedEdge = -1;
        /// <summary>
        /// Positions in the drawn outer-vertex list whose discs DrawCurve paints green.
        /// </summary>
        public int selectedFaceNode1 = -1;
        public int selectedFaceNode2 = -1;
        public bool isChanged = false;
        private bool isClamped = false;		
        private Vector2 vDrag = Vector2.zero;
		/// <summary>
		/// When set, DrawCurve draws a line between the first and last drawn edge points, and
		/// OOQQQCQCOC appends points[0] so edges can reach the closing segment.
		/// </summary>
		public bool closed = false;
		public bool addEdge = false;
		/// <summary>
		/// Positions in tmpStageOuterVecs / stageOuterVecs picked by the rectangle selection. The
		/// list is appended to and not cleared by OCODCQCCQQ.
		/// </summary>
		public List<int> selectedNodes = new List<int>();
		private bool waitForMouseUp = false;

		public bool autoAverageUVs = true;
		public bool autoAddFaces = true;
        
		/// <summary>
		/// Index into objectSettingsArray and pointsContainer. ClearMesh and OOCCQCDQDO read
		/// objectSettingsArray[selectedShape], so an entry must exist at this index.
		/// </summary>
		public int selectedShape = 0;		
		public Vector2 moussePos = Vector2.zero;

		public bool snapNodes = true;

        
		//trace objects from selection
		public int traceObjectInt = 0;
		/// <summary>
		/// Receives one null placeholder per start entry in OCQCQDQCOQ, keeping it parallel to
		/// objectSettingsArray.
		/// </summary>
		public ArrayList objectsVectorContainer = new ArrayList();
		public ArrayList objectsFacesContainer = new ArrayList();
		
		//object settings for trace mesh
		public int traceAxis = 1;
		/// <summary>
		/// Editor-side copies of the selected shape's start settings, loaded by OOCCQCDQDO.
		/// </summary>
		public bool mirrorHorizontally = false;
		public bool mirrorVertically = false;
		public bool mirrorZ = false;
		public Vector2 offSet = Vector2.zero;
		public bool flipObjectFaces = false;
		/// <summary>
		/// One entry per shape position. OCQCQDQCOQ creates the entries in its start loop, and its
		/// end and connection loops index the list by the same position, so those lists can have no
		/// more entries than the start list.
		/// </summary>
		public List<ObjectSettingsClass> objectSettingsArray = new List<ObjectSettingsClass>();
		public bool drawStartObject = true;
		public bool drawEndObject = true;
		public bool drawConnectionObject = true;
        /// <summary>
        /// In DrawCurve 0 marks the start object, 1 the end object and 2 the connection object of
        /// the shape at selObjectShape; -1 on either field means nothing is selected.
        /// </summary>
        public int selObjectShapeItem = -1;
		public int selObjectShape = -1;
		
		//image backgrounds
		public Texture2D tex;
		public Color imageColor = new Color(1f,1f,1f,1f);
		public float texScale = 1f;
        public float OOOOQQCCQC = 0.5f;
		
		//mesh objects
		public Boolean ODDCQQODOQ = false;
		/// <summary>
		/// Mesh-local vertices of the last trace, stored at the same indices as meshVecs.
		/// ODQDDOODQC resizes the array to each mesh's offset plus its vertex count, so a new trace
		/// overwrites it from index 0.
		/// </summary>
		public Vector3[] meshVecsV3 = new Vector3[0];
		/// <summary>
		/// Projected 2D vertices of the last trace. They serve as the unrotated base that stageVecs
		/// is rebuilt from.
		/// </summary>
		public Vector2[] meshVecs = new Vector2[0];
		/// <summary>
		/// Flat index pairs into meshVecs/stageVecs, three pairs per triangle, so a side shared by
		/// two triangles appears twice.
		/// </summary>
		public int[] meshEdges = new int[0];
		/// <summary>
		/// Working copy of meshVecs that gets rotated by OCQQOOODCC and offset by OCQDQOOCDC.
		/// DrawCurve draws meshEdges against it.
		/// </summary>
		public Vector2[] stageVecs = new Vector2[0];
		public Vector2[] tmpStageVecs = new Vector2[0];
		/// <summary>
		/// Vertices of the last trace that touch at most three triangle corners. tmpStageOuterVecs
		/// is their rotated copy, which DrawCurve draws and the rectangle selection tests.
		/// </summary>
		public Vector2[] stageOuterVecs = new Vector2[0];
		public Vector2[] tmpStageOuterVecs = new Vector2[0];
		/// <summary>
		/// Parallel to stageOuterVecs: entry i is the meshVecs index of outer vertex i.
		/// </summary>
		public List<int> stageVecInts = new List<int>();
		public List<int> fullTriangles = new List<int>();
		public List<Vector2> connectionVecsSideways = new List<Vector2>();
		/// <summary>
		/// Index pairs (i-1, i) into the selected crossing element's roadShapeVecs, built by
		/// ODDDDQCOCC and drawn when selectedViewTab is 1.
		/// </summary>
		public List<int> sidewaysEdges = new List<int>();
		
		//editor stage
		public int selectedViewTab = 0;
		/// <summary>
		/// Stage rotation in degrees as stored by OCQQOOODCC, which saves 360 minus the requested
		/// angle. ODDDDQCOCC reuses it for the rotated stage center point.
		/// </summary>
		public float OQQDOOCCOO = 0f;
		
		//road node stuff
		public int selectedConnection = -1;
		
		//set up multiple actual connection objects
		public List<EasyRoads3Dv3.ERCrossingElement> crossingElements = new List<EasyRoads3Dv3.ERCrossingElement>();
		/// <summary>
		/// Scale factor applied by OCQDQOOCDC to each blend vertex's weighted offset.
		/// </summary>
		public float blendSlider =0;
		/// <summary>
		/// When false, CameraControl returns without touching the scene view.
		/// </summary>
		public Boolean scenecam = true;
		public Vector3 oldCamPos = Vector3.zero;
		
		/// <summary>
		/// CameraControl converts its averaged points to world space through this object's
		/// transform.
		/// </summary>
		public EasyRoads3Dv3.ERCrossingPrefabs prefabsScript;
		public EasyRoads3Dv3.ERCrossings crossingscr;
		public EasyRoads3Dv3.ERRoundabouts roundaboutscr;
		public EasyRoads3Dv3.ERSidewalkCorner cornerScr;
		public EasyRoads3Dv3.ERCrossingElement crossingElement;
		public EasyRoads3Dv3.ERSideWalk sideWalk;
		public EasyRoads3Dv3.ERRoadTypes roadType;
		/// <summary>
		/// SourceUVs reads mesh data and the selected connection from this editor, and both UV
		/// methods push their results into its roadType.
		/// </summary>
		public CustomCrossingsEditor customCrossingsEditor;
		public EasyRoads3Dv3.ERModularBase baseScript;
		public ObjectEditor1 objectEditor1;

		public bool textureInfoFlag = false;
		
		//field stuff
        private Vector2 m_Scale = new Vector2(250f, -250f);
        /// <summary>
        /// With m_Scale (250, -250) and this translation, shape point (1, 1) lands on pixel (605,
        /// 105). The negative y scale makes shape y grow up the screen while GUI y grows down.
        /// </summary>
        private Vector2 m_Translation = new Vector2(355f, 355f);
        private Vector2 m_DefaultTranslation = new Vector2(355f, 355f);
        private Vector2 m_DefaultScale = new Vector2(150f, -150f);
        private bool m_ShowHelp = false;
		/// <summary>
		/// Rubber-band corners in shape space. OCODCQCCQQ resets both to zero once it has used
		/// them.
		/// </summary>
		private Vector2 selectionStart = Vector2.zero;
		private Vector2 selectionEnd = Vector2.zero;
        
        
        public OCQQQODDQD(Rect rect, ArrayList nodesArr, ArrayList edgeArr, ArrayList uvArr, ArrayList smoothArr, bool clamped, EasyRoads3Dv3.ERCrossings cscr, EasyRoads3Dv3.ERSidewalkCorner m_corner, EasyRoads3Dv3.ERRoundabouts rscr, EasyRoads3Dv3.ERCrossingElement scrossingElement, EasyRoads3Dv3.ERSideWalk sideWalk, EasyRoads3Dv3.ERRoadTypes roadType)
        {
			
        }
		
		public void FrameSelected(Rect pRect)
		{
			
		}

		public bool OnGUI(Rect pRect)
		{
			rect = pRect;
			bool changed = false;
			return changed;
		}
		
		/// <summary>
		/// Maps shape space to GUI pixels (scale, then translate). Its inverse turns mouse input
		/// back into shape space.
		/// </summary>
		public Matrix4x4 transform
		{
            get { return Matrix4x4.TRS(m_Translation, Quaternion.identity, new Vector3(m_Scale.x, m_Scale.y, 1f)); }
		}

		/// <summary>
		/// Inverse of the transform applied to the pixel rectangle. For a 710 x 710 rect with scale
		/// (250, -250) and translation (355, 355) it gives x and y from -1.42 with width and height
		/// 2.84. y is taken from the rect's bottom edge because of the flipped scale.
		/// </summary>
		private Rect GetVisibleBounds(Rect rect)
		{
			return new Rect(-m_Translation.x / m_Scale.x,-(m_Translation.y-rect.height)/m_Scale.y,rect.width/m_Scale.x,rect.height / -m_Scale.y);
		}
		
		/// <summary>
		/// MultiplyVector skips the translation, so the delta is only divided by the scale, for
		/// example 50 pixels at scale 250 becomes 0.2 units.
		/// </summary>
		private Vector2 transformedMouseDelta { get { return transform.inverse.MultiplyVector (Event.current.delta); } }
		private Vector2 transformedMousePosition { get { return transform.inverse.MultiplyPoint (Event.current.mousePosition); } }
		
		/// <summary>
		/// Length in shape units that spans 50 pixels on each axis, for example 0.2 at a scale of
		/// 250.
		/// </summary>
		private Vector2 GetTangentScale()
		{
			return new Vector2(50f / Mathf.Abs(m_Scale.x),50f / Mathf.Abs(m_Scale.y));
		}
		
		/// <summary>
		/// Scans points first and then stageVecs, and returns an index into whichever list produced
		/// the winner. selObjectShapeItem tells them apart: it is 0 when a points entry won and -1
		/// when a stage vertex won. With both lists empty it returns -1 and outDist is Infinity.
		/// </summary>
		public int FindClosestNode(Vector2 moussePos, out float outDist, out int selShape)
		{
			float minDist = Mathf.Infinity;
			int closestNodeIndex = -1;
            selShape = selectedShape;
			// The current object selection and trace index are kept so that a stage vertex win can
			// put traceObjectInt back.
			int holdSelObjectShape = selObjectShape;
			int holdSelObjectShapeItem = selObjectShapeItem;
			int holdTraceObjectInt = traceObjectInt;
			selObjectShapeItem = -1;
            selObjectShape = -1;
			string iName ="";
			string hName ="";
			Vector2[] oVecs = null;
			
			for (int i=0;i<points.Count;i++)
			{
				// The <= test lets the last of several equally near points win. selectedNode
				// follows every improvement, so it ends on the nearest point.
				float newDist = Vector2.Distance(points[i], moussePos);
				if (newDist <= minDist) 
				{
					minDist = newDist;
					closestNodeIndex = i;
					selObjectShapeItem = 0;
					traceObjectInt = 0;
					iName = "Start Object";
					selectedNode = i;
				}
			}

			//get distance to start object
			if (oVecs!=null)
			{
				for (int d = 0; d < oVecs.Length; d++) 
				{
					float newDist = Vector2.Distance(oVecs[d], moussePos);
					if (newDist <= minDist) 
					{
						minDist = newDist;
						closestNodeIndex = d;
						selObjectShapeItem = holdSelObjectShapeItem;
						selObjectShape = holdSelObjectShape;
						selShape = holdSelObjectShape;
						traceObjectInt = holdSelObjectShapeItem;
						iName = hName;
					}

				}
			}
			
			ODOQDOOOQQ(iName,ref traceObjectInt);

			//get distance to all nodes	
			for (int i = 0; i < stageVecs.Length; i++) 
			{
				Vector2 point = stageVecs[i];
				
				
				// A stage vertex wins if it is strictly nearer, if it ties with the index held in
				// selectedNode, or if it lies within 0.03 units of a points entry that currently
				// holds the best. For example, a point at 0.10 loses to a stage vertex at 0.12,
				// because 0.12 <= 0.13.
				float newDist = Vector2.Distance(point, moussePos);
				//control select to do check for 2 vertices at same location
				if (newDist<minDist||
				    (newDist == minDist && selectedNode==i)||
				    (newDist<=minDist+0.03&&selObjectShapeItem!=-1)
				    )
				{
					minDist = newDist;
					closestNodeIndex = i;
					selObjectShapeItem = -1;
					selObjectShape = -1;
					traceObjectInt = holdTraceObjectInt;
				}
				
			}
			
			//set values and return node
			outDist = minDist;
			return closestNodeIndex;
		}
		
		/// <summary>
		/// Snap search over every shape's nodes and over the start, end and connection outlines
		/// whose per-object draw flag is on. It returns the nearest position itself, or
		/// Vector2.zero with Infinity when nothing was found.
		/// </summary>
		public Vector2 FindClosestNodeExt(Vector2 moussePos, out float outDist)
		{
			float minDist = Mathf.Infinity;
			Vector2 closestVecPoint = Vector2.zero;
			
			//get distance to all nodes		
			for (int i=0;i<pointsContainer.Count;i++)
			{
				ArrayList tmpArr = (ArrayList)pointsContainer[i];
				for (int n = 0; n < tmpArr.Count; n++) 
				{
					Vector2 point = (Vector2)tmpArr[n];
					
					float newDist = Vector2.Distance(point, moussePos);
					//control select to do check for 2 vertices at same location
					if (newDist<minDist && (i!= selectedShape || n!= selectedNode))
					{
						minDist = newDist;
						closestVecPoint = point;
					}
					
				}
				
			}
			
			//get distance for start, end, and connection objects

			for (int i=0;i<objectSettingsArray.Count;i++)
			{
				ObjectSettingsClass oCl = objectSettingsArray[i];
				
				//for start object
				if(oCl.drawStartObject&&oCl.startVecs!=null)
				{
					for (int d = 0; d < oCl.startVecs.Length; d++) 
					{
						float newDist = Vector2.Distance(oCl.startVecs[d], moussePos);
						if (newDist < minDist) 
						{
							minDist = newDist;
							closestVecPoint = oCl.startVecs[d];

						}
					}
				}
				
				//for end object
				if(oCl.drawEndObject&&oCl.endVecs!=null)
				{
					for (int d = 0; d < oCl.endVecs.Length; d++) 
					{
						float newDist = Vector2.Distance(oCl.endVecs[d], moussePos);
						if (newDist < minDist) 
						{
							minDist = newDist;
							closestVecPoint = oCl.endVecs[d];

						}
					}
				}
				
				//for connection object
				if(oCl.drawConnectionObject&&oCl.connectionVecs!=null)
				{
					for (int d = 0; d < oCl.connectionVecs.Length; d++) 
					{
						float newDist = Vector2.Distance(oCl.connectionVecs[d], moussePos);
						if (newDist < minDist) 
						{
							minDist = newDist;
							closestVecPoint = oCl.connectionVecs[d];

						}
					}
				}
				
			}
			
			
			
			//set values and return node
			outDist = minDist;
			return closestVecPoint;
		}
		
		//finds nearest point to mouse		
		public int FindInsertNode(Vector2 moussePos)
		{
			// Picks the segment whose two end nodes have the smallest summed distance to the mouse
			// and returns the index after its first node, where a new node would be inserted. For
			// nodes (0,0), (1,0), (2,0) and mouse (1.5, 0.1) the sums are about 2.01 and 1.02, so
			// it returns 2. With fewer than two nodes it returns -1.
			float minDist = Mathf.Infinity;
			int bestNode = -1;
			for( int i=0; i<points.Count-1;i++)
			{
				Vector2 point1 = points[i];
				Vector2 point2 = points[i+1];
				float newDist = Vector2.Distance(point1, moussePos) + Vector2.Distance(point2, moussePos) ;
				if (newDist < minDist)
				{
					minDist = newDist;
					bestNode = i+1;
				}
			}
			return bestNode;
		}
		
		private void DrawGrid(Rect pixelRect)
		{
			Rect rect = GetVisibleBounds(pixelRect);
			
			// Pixels per shape unit, which equals the absolute x scale.
			float pixelDistance = pixelRect.width / rect.width;
			float[] validDiffs = {
				0.001f, 0.0025f, 0.005f, 0.01f, 0.025f, 0.05f, 0.1f, 0.2f, 0.5f, 1f, 2f, 5f, 10f, 20f, 50f, 100f, 200f, 500f, 1000f, 2000f, 5000f, 10000f
			};
			float diff = validDiffs[0];
			
			// The list is ascending, so the last spacing that keeps neighbouring lines under 75
			// pixels apart is kept. At scale 250, 0.2 gives 50 px and 0.5 gives 125 px, so lines
			// are 0.2 apart. If even 0.001 exceeds 75 px, 0.001 stays.
			for (int i = 0; i < validDiffs.Length; i++) 
			{
				if (pixelDistance * validDiffs[i] < 75f)
				{
					diff = validDiffs[i];			
				}
			}
			
			int boldDiffMult = 5;
			
			GUI.color = m_LabelColor;
			// Starts one step left of the visible area so the first partly visible column is still
			// drawn.
			for (int i = Mathf.FloorToInt(rect.xMin / diff) - 1; i < rect.xMax / diff; i++) 
			{
				float x = i * diff;
				
				// Every fifth line is labelled and bold. C# remainder is 0 for negative multiples
				// such as -5 too, so this works on both sides of zero.
				if (i % boldDiffMult == 0)
				{
					Vector2 pos = Transform(new Vector2(x, rect.yMin));
                    // rect.yMin is the bottom of the view in shape space, so x labels sit 20
                    // pixels above the bottom edge, formatted with two decimals.
                    GUI.Label(new Rect(pos.x, pos.y - 20, 50, 20),string.Format("{0:F}", x));
					if(i==0)Handles.color = m_ZeroGridV;
					else Handles.color = m_BoldGrid;
				}
				else
					Handles.color = m_LightGrid;
				DrawLine(new Vector2(x, rect.yMin), new Vector2(x, rect.yMax));
			}		
			
			Handles.color = m_CurrentMarkerGridColor;
			
			for (int i = Mathf.FloorToInt(rect.yMin / diff); i < rect.yMax / diff + 1; i++) 
			{
				float y = i * diff;
				
				if (i % boldDiffMult == 0)
				{
					Vector2 pos = Transform(new Vector2(rect.xMin, y));
					GUI.Label(new Rect(pos.x + 10f, pos.y, 50f, 20f),
						string.Format("{0:F}", y)
						);
					if(i==0)Handles.color = m_ZeroGridH;
					else Handles.color = m_BoldGrid;
				}
				else
					Handles.color = m_LightGrid;
				DrawLine(new Vector2(rect.xMin, y), new Vector2(rect.xMax, y));
			}
		}
		
		private void DrawObjectEdges(Vector2[] vecs, int[] faces, Color c)
		{
			// faces holds index pairs into vecs. Stopping at Length-1 drops a trailing unpaired
			// index.
			for (int i = 0; i < faces.Length-1; i+=2) 
			{
				Vector2 CVecs = vecs[faces[i]];
				Vector3 CPoint = new Vector3(CVecs.x,CVecs.y,0);
				Vector2 NCVecs = vecs[faces[i+1]];
				Vector3 NPoint = new Vector3(NCVecs.x,NCVecs.y,0);
				Debug.Log(Handles.color);
				Handles.color = c;
				Handles.DrawLine(transform.MultiplyPoint(CPoint),transform.MultiplyPoint(NPoint));
			}
		}
		
		private void DrawCurve()
		{			
			Vector3 p1 = Vector3.zero;
			Vector3 p2 = Vector3.zero;
			Vector3 pFirst =  Vector3.zero;
			Vector3 pLast = Vector3.zero;
			
			Handles.color = m_CurveColor;

			Vector2[] oVecs = null;
			int[] faces = null;
			
			// The outline matching selObjectShape and selObjectShapeItem is kept in oVecs/faces
			// and drawn again after this loop in the darker selected colour, so it ends up on top.
			for (int i =0;i<objectSettingsArray.Count;i++)
			{
				ObjectSettingsClass cl = objectSettingsArray[i];
				//for start object
				if(cl.startVecs!=null&&cl.startEdges!=null&&drawStartObject)
				{
					if (selObjectShape == i && selObjectShapeItem == 0) 
					{
						oVecs = cl.startVecs;
						faces = cl.startEdges;
					}
					else DrawObjectEdges(cl.startVecs,cl.startEdges,m_object);

				}
				
				//for end object
				if(cl.endVecs!=null&&cl.endEdges!=null&&drawEndObject)
				{
					if (selObjectShape == i && selObjectShapeItem == 1) 
					{
						oVecs = cl.endVecs;
						faces = cl.endEdges;
					}
					DrawObjectEdges(cl.endVecs,cl.endEdges,m_object);

				}
				
				//for connection object
				if(cl.connectionVecs!=null&&cl.connectionEdges!=null&&drawConnectionObject)
				{
					if (selObjectShape == i && selObjectShapeItem == 2) 
					{
						oVecs = cl.connectionVecs;
						faces = cl.connectionEdges;
					}
					DrawObjectEdges(cl.connectionVecs,cl.connectionEdges,m_object);
				}
			}
			
			
			if (oVecs!=null) DrawObjectEdges(oVecs,faces,m_objectSelected);
			
			{
				// Defaults draw the traced stage: outer vertices as discs and meshEdges against
				// stageVecs.
				Vector2[] arrP = stageVecs;
				Vector2[] arrU= tmpStageOuterVecs;
				int[] holdEdge = meshEdges;

				// Tab 1 swaps in the selected crossing element's road shape profile and
				// sidewaysEdges, so selectedConnection must index crossingElements there.
				if (selectedViewTab ==1)
				{
					arrP = crossingElements[selectedConnection].roadShapeVecs.ToArray();
					arrU = crossingElements[selectedConnection].roadShapeVecs.ToArray();
					holdEdge = sidewaysEdges.ToArray();
				}
				else 
				{
					Vector3 pSel = Vector3.zero;
					for (int n = 0; n < points.Count; n++) 
					{
						Vector2 CVects = points[n];
						p1 = new Vector3(CVects.x, CVects.y, 0);
						Vector2 CVec = (Vector2)transform.MultiplyPoint(p1);
						Handles.color = Color.black;
						// The selected node's pixel position is kept and painted green after the
						// loop, so the highlight is not covered by later discs.
						if (n == selectedNode) pSel = new Vector3(CVec.x,CVec.y,0);
						Handles.DrawSolidDisc(new Vector3(CVec.x,CVec.y,0), Vector3.forward, 5f);
						Handles.color = Color.black;

						if (n<(int)points.Count) 
						{
							// Each node also gets a line from its own position straight up to y =
							// 1 in shape space.
							p2 = new Vector3(CVects.x, 1, 0);
							Handles.DrawLine(transform.MultiplyPoint(p1),transform.MultiplyPoint(p2));
						}
					}
					if (selectedNode!=-1)
					{
						Handles.color = m_brightGreen;
						Handles.DrawSolidDisc(pSel, Vector3.forward, 5f);
					}
				}
				
				
				
				if (arrU.Length>0)
				{
					for (int i = 0; i < arrU.Length; i++) 
					{
						Vector2 CVects = arrU[i];
						float x= CVects.x;
						float z= CVects.y;
						p1 = new Vector3(x, z, 0);
						if (i == 0) pFirst = p1;
						pLast = p1;
						Vector2 CVec = (Vector2)transform.MultiplyPoint(p1);
						Handles.color = Color.black;
						// stageVecInts runs parallel to the outer vertex list, so position i maps
						// back to the mesh vertex index that connectionVecInts stores, and
						// vertices already in the connection show green.
						if (crossingElements.Count>0&&selectedConnection!=-1)
						{
							for (int cr=0;cr<crossingElements[selectedConnection].connectionVecInts.Count;cr++)
							{
								if (crossingElements[selectedConnection].connectionVecInts[cr]==stageVecInts[i])
									Handles.color = m_brightGreen;
							}
						}
						if (selectedFaceNode1==i||selectedFaceNode2==i)
						{
							Handles.color = m_brightGreen;
						}
						Handles.DrawSolidDisc(new Vector3(CVec.x,CVec.y,0), Vector3.forward, 3f);
						Handles.color = Color.black;
					}
				
					// Each pass reads one index pair. pFirst and pLast end up as the first edge's
					// start point and the last edge's start point, overriding the values the disc
					// loop left.
					for (int i = 0; i < holdEdge.Length-1; i+=2) 
					{
						Vector2 CVects = arrP[holdEdge[i]];
						float x= CVects.x;
						float z= CVects.y;
						p1 = new Vector3(x, z, 0f);
						if (i == 0) pFirst = p1;
						pLast = p1;
						Vector2 NCVects = arrP[holdEdge[i+1]];
						float zz= NCVects.x;
						float xz= NCVects.y;
						p2 = new Vector3(zz, xz, 0);
						
						if (i==selectedEdge)
						Handles.color = m_brightGreen;
						else
						Handles.color = Color.black;
						Handles.DrawLine(transform.MultiplyPoint(p1),transform.MultiplyPoint(p2));
					}
					
				}

				if (crossingElements.Count>0&&selectedConnection!=-1)
					if (crossingElements[selectedConnection].blendCornerPointsTransformed.Count == 4) 
					{
						Handles.color = m_blue;

						// blendCornerPointsTransformed already holds pixel positions from
						// OCQOQQQDQO, so they are drawn without another transform.
						Handles.DrawSolidRectangleWithOutline (crossingElements[selectedConnection].blendCornerPointsTransformed.ToArray(),new Color(1,1,1,0.2f),Color.white);

						Vector2 p = Vector2.zero;
						for (int i = 0; i < crossingElements[selectedConnection].blendCornerPointInts.Count; i++) {
							// Blend vertices are shaded from black at weight 0 to white at weight
							// 1.
							Handles.color = Color.Lerp(Color.black,Color.white,crossingElements[selectedConnection].blendCornerPointWeights[i]);
							p.x = stageVecs[crossingElements[selectedConnection].blendCornerPointInts[i]].x;
							p.y = stageVecs[crossingElements[selectedConnection].blendCornerPointInts[i]].y;
							Vector2 pp = (Vector2)transform.MultiplyPoint(new Vector3(p.x, p.y, 0));
							Handles.DrawSolidDisc(new Vector3(pp.x, pp.y, 0), Vector3.forward, 3f);
						}			

					}
				
				if (crossingElements.Count>0&&selectedConnection!=-1)
				{
					Handles.color = m_brightGreen;
					Vector2 p = crossingElements[selectedConnection].controlPoint;
					Vector2 pp = (Vector2)transform.MultiplyPoint(new Vector3(p.x, p.y, 0));
					Handles.DrawSolidDisc(new Vector3(pp.x, pp.y, 0), Vector3.forward, 3f);

				}
				
				// Vector3.zero doubles as "not set", so a first or last point lying exactly on the
				// origin also suppresses the closing line.
				if (closed&&pFirst!=Vector3.zero&&pLast!=Vector3.zero)
				{
					if (selectedEdge!=0) Handles.color = Color.black;
					else Handles.color = m_brightGreen;
					Handles.DrawLine(transform.MultiplyPoint(pFirst),transform.MultiplyPoint(pLast));
				}
			}

		}
		
		private void DrawSelection()
		{
			
			Vector3 temp1 = Vector3.zero;
			Vector3 temp2 = Vector3.zero;
			Vector3 temp3 = Vector3.zero;
			Vector3 temp4 = Vector3.zero;
			// The four branches sort the drag corners by direction so that, for any drag
			// direction, temp1..temp4 are top-left, top-right, bottom-left and bottom-right in
			// y-up shape space.
			if (selectionStart.x < selectionEnd.x && selectionStart.y > selectionEnd.y)
			{
				temp1 = new Vector3(selectionStart.x,selectionStart.y,0);
				temp2 = new Vector3(selectionEnd.x,selectionStart.y,0);
				temp3 = new Vector3(selectionStart.x,selectionEnd.y,0);
				temp4 = new Vector3(selectionEnd.x,selectionEnd.y,0);
			}
			else if (selectionStart.x < selectionEnd.x && selectionStart.y < selectionEnd.y)
			{
				temp1 = new Vector3(selectionStart.x,selectionEnd.y,0);
				temp2 = new Vector3(selectionEnd.x,selectionEnd.y,0);
				temp3 = new Vector3(selectionStart.x,selectionStart.y,0);
				temp4 = new Vector3(selectionEnd.x,selectionStart.y,0);
			}
			else if (selectionStart.x > selectionEnd.x && selectionStart.y > selectionEnd.y)
			{
				temp1 = new Vector3(selectionEnd.x,selectionStart.y,0);
				temp2 = new Vector3(selectionStart.x,selectionStart.y,0);
				temp3 = new Vector3(selectionEnd.x,selectionEnd.y,0);
				temp4 = new Vector3(selectionStart.x,selectionEnd.y,0);
			}
			else 
			{
				temp1 = new Vector3(selectionEnd.x,selectionEnd.y,0);
				temp2 = new Vector3(selectionStart.x,selectionEnd.y,0);
				temp3 = new Vector3(selectionEnd.x,selectionStart.y,0);
				temp4 = new Vector3(selectionStart.x,selectionStart.y,0);
			}
			
			// Stored as 1, 2, 4, 3 so the corners run clockwise around the rectangle, which the
			// side tests in OCODCQCCQQ depend on.
			gridSelectionVecs = new Vector3[4];
			gridSelectionVecs[0] = temp1;
			gridSelectionVecs[1] = temp2;
			gridSelectionVecs[2] = temp4;
			gridSelectionVecs[3] = temp3;
			Vector3[] tempVecs = new Vector3[4];
			tempVecs[0] = transform.MultiplyPoint(temp1);
			tempVecs[1] = transform.MultiplyPoint(temp2);
			tempVecs[2] = transform.MultiplyPoint(temp4);
			tempVecs[3] = transform.MultiplyPoint(temp3);
			Handles.color = m_blue;
			
			Handles.DrawSolidRectangleWithOutline(tempVecs,new Color(1,1,1,0.2f),Color.white);			
		}
		
        /// <summary>
        /// Draws a 3 pixel disc at a shape-space position.
        /// </summary>
        private void DrawPoint(float x, float y)
        {
			Vector3 p1 = transform.MultiplyPoint(new Vector3(x,y,0));
			Handles.DrawSolidDisc(new Vector3(p1.x,p1.y,0), Vector3.zero, 3f);
        }
		
        /// <summary>
        /// Converts a shape-space position to GUI pixels and drops z.
        /// </summary>
        private Vector2 Transform(Vector2 lhs)
        {
            Vector3 p1 = transform.MultiplyPoint(new Vector3(lhs.x,lhs.y,0));
            return (Vector2)p1;
        }
		
        /// <summary>
        /// Draws a line between two shape-space positions in pixel space.
        /// </summary>
        private void DrawLine(Vector2 lhs, Vector2 rhs)
        {
            Vector3 p1 = transform.MultiplyPoint(new Vector3(lhs.x,lhs.y,0));
            Vector3 p2 = transform.MultiplyPoint(new Vector3(rhs.x,rhs.y,0));			
			Handles.DrawLine(p1,p2);
        }
		
		//generic mesh processing functions
		public static ArrayList ProcessMesh(int traceInt, GameObject m_go)
		{
			
			// A missing object logs an error and yields null. A trace with fewer than two vertices
			// also yields null, so callers see the same result for both.
			if (m_go!=null)
			{
				ArrayList meshVecs = new ArrayList();
				meshVecs = OCCCDQCOCC(traceInt,m_go);
				
				if (meshVecs.Count>1)
				{
					return  meshVecs;
				}
				
				return null;
			}
			else
			{
				Debug.LogError("None was selected > reset previously stored mesh data for this object!");
				return null;
			}
		}

		public void MirrorUVs()
		{
			// Integer division already floors, so Ceil changes nothing: 5 nodes give 2 and 4 nodes
			// give 2. The loop runs up to and including half.
			int half = Mathf.RoundToInt(Mathf.Ceil(points.Count/2));
			for (int i=0;i<=half;i++)
			{
				Vector2 vecV2 = points[points.Count-1-i];
				if (cornerScr!=null)
				{
					// The node at Count-1-i gets 1 minus the x of node i, written to the node and
					// to cornerScr.sidewalkUVs. For x values 0, 0.2, 0.5, 0.8, 1 the back half
					// becomes 1, 0.8, 0.5, mirroring the front half. Without cornerScr the nodes
					// are written back unchanged.
					vecV2.x = cornerScr.sidewalkUVs[points.Count-1-i] = 1-points[i].x;
					
				}
				points[points.Count-1-i] = vecV2;
				
			}
			
			// crossingscr must be set, since the result is always handed on to it.
			crossingscr.OQDQQCQDDQ(false, false);
		}

		/// <summary>
		/// Rescales the road shape's x range to 0..1 and writes it into both the node x values and
		/// roadShapeUVY. For x values -2, 0, 2 the result is 0, 0.5, 1. If every x is equal the
		/// range is zero and each result is NaN. points and roadShapeUVY need at least as many
		/// entries as roadShapeVecs.
		/// </summary>
		public void PlanarUVs()
		{
			float min = 1000;
			float max = -1000;
            for (int i = 0; i < crossingElement.roadShapeVecs.Count; i++)
            {
				if (crossingElement.roadShapeVecs[i].x<min) min = crossingElement.roadShapeVecs[i].x;
				if (crossingElement.roadShapeVecs[i].x>max) max = crossingElement.roadShapeVecs[i].x;
			}

			float range = max-min;
            for (int i = 0; i < crossingElement.roadShapeVecs.Count; i++)
            {
				Vector2 newPos = points[i];
				newPos.x = (crossingElement.roadShapeVecs[i].x-min)/range;
				points[i] = newPos;
				crossingElement.roadShapeUVY[i] = newPos.x;
			}

            if (customCrossingsEditor != null)
            {
                if (customCrossingsEditor.roadType != null)
                {
					// Both UV lists get copies of the same values, and the timestamp is refreshed
					// after the change.
					customCrossingsEditor.roadType.roadShapeUVs = new List<Single>(crossingElement.roadShapeUVY);
					customCrossingsEditor.roadType.roadShapeUVs2 = new List<Single>(crossingElement.roadShapeUVY);
					customCrossingsEditor.roadType.UpdateTimestamp();
                }
            }

        }

		/// <summary>
		/// First copies, for each connection vertex, the U of a stage vertex at the same position
		/// into roadShapeUVY and the node x. Then it rebuilds both UV lists from the shown mesh by
		/// following triangle edges between consecutive connection vertices, so each U comes from a
		/// triangle that actually joins the pair.
		/// </summary>
		public void SourceUVs()
		{
			EasyRoads3Dv3.ERCrossingElement cr = customCrossingsEditor.crossingElements[customCrossingsEditor.selectedConnection];
			
			for (int i=0;i<cr.connectionVecInts.Count;i++)
			{
				Vector3 vecCompare = customCrossingsEditor.meshVecsV3[cr.connectionVecInts[i]];
				// A mesh can hold several vertices at one position (UV seams). Every one matches
				// here, and the last match decides the value.
				for (int c=0;c<customCrossingsEditor.meshVecsV3.Length;c++)
				{
					if (vecCompare ==customCrossingsEditor.meshVecsV3[c])
					{
						Vector2 vecV2 = points[i];
						cr.roadShapeUVY[i] = vecV2.x = customCrossingsEditor.meshUVsV3[c].x;
						points[i] = vecV2;
						if (customCrossingsEditor.roadType !=null)
						{
							customCrossingsEditor.roadType.roadShapeUVs = new List<Single>(cr.roadShapeUVY);
							customCrossingsEditor.roadType.roadShapeUVs2 = new List<Single>(cr.roadShapeUVY);
							customCrossingsEditor.roadType.UpdateTimestamp();
						}
					}
				}
			}
			
			Mesh m = customCrossingsEditor.guiEditor.OODQDCOCOD.GetComponent<MeshFilter>().sharedMesh;
			List<float> uvs = new List<float>();
			List<float> uvs2 = new List<float>();
			List<int> edges1 = new List<int>();
			List<int> edges2 = new List<int>();
			int n1 = -1;
			int n2 = -1;
			// Each step collects every full-mesh vertex at the next connection position (edges2)
			// and asks FindSharedEdge for a pair with one vertex from each list that sits in the
			// same triangle.
			for (int i=0;i<cr.connectionVecInts.Count-1;i++)
			{
				Vector3 vecCompare = customCrossingsEditor.meshVecsV3[cr.connectionVecInts[i]];
				Vector3 vecCompare2 = customCrossingsEditor.meshVecsV3[cr.connectionVecInts[i+1]];
				for (int c=0;c<customCrossingsEditor.fullMeshVecsV3.Length;c++)
				{
					if (i==0)
					{
						if (vecCompare ==customCrossingsEditor.fullMeshVecsV3[c])
						{
							edges1.Add(c);
						}
					}
					if (vecCompare2 ==customCrossingsEditor.fullMeshVecsV3[c])
					{
						edges2.Add(c);
					}
				}
				FindSharedEdge(edges1,edges2,m,ref n1,ref n2);
				// n1 starts at -1 and FindSharedEdge writes it only on a match, so -1 here means
				// no match has been found so far. The method then returns with the values from the
				// first pass.
				if (n1==-1) return;
				// uvs takes each vertex's U from the edge leaving it and uvs2 from the edge
				// arriving at it, except that uvs2 starts with the first vertex's leaving U. Both
				// end up one entry per connection vertex, and they differ where a seam splits a
				// vertex.
				uvs.Add(m.uv[n1].x);
				if (i==0) uvs2.Add(m.uv[n1].x);
				uvs2.Add(m.uv[n2].x);
				// The second list of this step becomes the first list of the next step, so
				// consecutive edges share their middle vertex.
				edges1 = new List<int>(edges2);
				edges2.Clear();
			}
			uvs.Add(m.uv[n2].x);
			cr.roadShapeUVY = uvs;
			cr.roadShapeUVY2 = uvs2;

			// When the first and last connection vertices sit at the same position, a first U at
			// or below 0.001 is set to 1 and a last U at or above 0.999 is set to 0, in both the
			// UV list and the node.
			if (customCrossingsEditor.meshVecsV3[cr.connectionVecInts[0]]==customCrossingsEditor.meshVecsV3[cr.connectionVecInts[cr.connectionVecInts.Count-1]])
			{
				if (cr.roadShapeUVY[0]<=0.001)
				{
					Vector2 vecV2 = points[0];
					cr.roadShapeUVY[0] = vecV2.x = 1;
					points[0] = vecV2;
				}
				if (cr.roadShapeUVY[cr.connectionVecInts.Count-1]>=0.999)
				{
					Vector2 vecV2 = points[cr.connectionVecInts.Count-1];
					cr.roadShapeUVY[cr.connectionVecInts.Count-1] = vecV2.x =0;
					points[cr.connectionVecInts.Count-1] = vecV2;
				}
				
			}
			if (customCrossingsEditor.roadType !=null)
			{
				customCrossingsEditor.roadType.roadShapeUVs = new List<Single>(cr.roadShapeUVY);
				customCrossingsEditor.roadType.roadShapeUVs2 = new List<Single>(cr.roadShapeUVY2);
				customCrossingsEditor.roadType.UpdateTimestamp();
			}
		}
		
		/// <summary>
		/// Searches every triangle of every submesh for one that holds a vertex from matches1 and a
		/// vertex from matches2 as any two of its corners, and writes that pair to n1 and n2. Once
		/// done is set the outer loops exit. n1 and n2 are left unchanged when nothing matches.
		/// Cost grows with both list sizes times the triangle count, and GetTriangles returns a new
		/// array for each call.
		/// </summary>
		private void FindSharedEdge(List<int> matches1, List<int> matches2, Mesh m, ref int n1, ref int n2)
		{
			int subMeshCount = m.subMeshCount;
			bool done = false;
			for (int i=0;i<matches1.Count;i++)
			{
				for (int c=0;c<matches2.Count;c++)
				{
					for (int n = 0; n < subMeshCount; n++) 
					{
						int[] tris1 = m.GetTriangles(n);
						for (int o=0;o<tris1.Length;o+=3)
						{
							if (tris1[o]==matches1[i]&&tris1[o+1]==matches2[c])
							{
								n1 = matches1[i];
								n2 = matches2[c];
								done = true;
								break;
							}
							else if (tris1[o]==matches1[i]&&tris1[o+2]==matches2[c])
							{
								n1 = matches1[i];
								n2 = matches2[c];
								done = true;
								break;
							}
							else if (tris1[o+1]==matches1[i]&&tris1[o]==matches2[c])
							{
								n1 = matches1[i];
								n2 = matches2[c];
								done = true;
								break;
							}
							else if (tris1[o+1]==matches1[i]&&tris1[o+2]==matches2[c])
							{
								n1 = matches1[i];
								n2 = matches2[c];
								done = true;
								break;
							}
							else if (tris1[o+2]==matches1[i]&&tris1[o]==matches2[c])
							{
								n1 = matches1[i];
								n2 = matches2[c];
								done = true;
							}
							else if (tris1[o+2]==matches1[i]&&tris1[o+1]==matches2[c])
							{
								n1 = matches1[i];
								n2 = matches2[c];
								done = true;
								break;
							}

						}
						if (done) break;
					}
					if (done) break;
				}
				if (done) return;
			}
		}

		/// <summary>
		/// Averages element 0 and element 1 of every inner list, flattens both averages and places
		/// the last active scene view camera one unit beyond the first average along the direction
		/// from the second, raised 1.5 units, looking back at it. Each inner list needs at least
		/// two entries, an empty outer list divides by zero and gives NaN components, and
		/// prefabsScript must be set.
		/// </summary>
		public void CameraControl(List<List<Vector3>> vList)
		{
			if (!scenecam) return;
			if (vList==null) return;
			Vector3 first = Vector3.zero;
			Vector3 second = Vector3.zero;
			
			for (int i =0;i<vList.Count;i++)
			{
				first = first+vList[i][0];
				second = second+vList[i][1];
			}
			first = first/vList.Count;
			second = second/vList.Count;
			first.y = 0;
			second.y = 0;
			Vector3 CompareV = (first-second).normalized;
			
			float holdR = 0;
			
			// The flat local direction is added after converting the first average to world space,
			// so the offset is one world unit regardless of the prefab's scale.
			Vector3 pos = prefabsScript.transform.TransformPoint(first)+CompareV*1f;
			
			oldCamPos = pos;
			
			if (holdR == -25) pos.x+=0.5f;
			
			// Recomputing from the center normalises the camera offset back to exactly one unit
			// before the height is added.
			Vector3 center = prefabsScript.transform.TransformPoint(first);
			CompareV = (center-pos).normalized;
			pos = center-CompareV;

			pos.y = pos.y+1.5f;
			
			CompareV = (center-pos).normalized;

			UnityEditor.SceneView sv = UnityEditor.SceneView.lastActiveSceneView;
			sv.pivot = pos;
			Camera cam = sv.camera;
			cam.transform.position = pos;
			Quaternion tmpRotation = Quaternion.identity;
			// Vector3.Angle gives 0..180 between world forward and the full look direction. When
			// ODCDOCQDOO puts the direction on the -1 side the yaw becomes 360 minus that angle.
			float f = Vector3.Angle(Vector3.forward,CompareV)+holdR;
			if (ODCDOCQDOO(Vector3.forward,CompareV,Vector3.up)==-1) 
				f = 360-f;
			Vector3 newRot = CompareV;
			CompareV.y = 0;
			// Pitch is the angle between the look direction and its flattened copy.
			float f2 = Vector3.Angle(CompareV,newRot);
			if (CompareV.y<0) f2*=-1;
			Vector3 newR = new Vector3(f2,f,0);
			tmpRotation .eulerAngles = newR;
			// LookAtDirect moves the scene view pivot and rotation at once with a view size of 2,
			// and Repaint shows the change.
			sv.LookAtDirect(cam.transform.position,tmpRotation,2f);
			sv.Repaint();
			
		}
		
		/// <summary>
		/// Returns +1, -1 or 0 for which side of fwd targetDir lies around the up axis, using the
		/// sign of the cross product along up. For fwd (0,0,1), target (1,0,0) and up (0,1,0) the
		/// cross product is (0,1,0), so it returns 1. Parallel directions return 0.
		/// </summary>
		public float ODCDOCQDOO(Vector3 fwd, Vector3 targetDir, Vector3 up)
		{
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
		
		
		//rebuild from meshes
		public void DoODQDDOODQC(GameObject m_go, int traceInt, string objType)
		{
			ObjectSettingsClass ocl = new ObjectSettingsClass();
			
			// A new settings entry is appended only when selectedShape has none yet. ClearMesh(1)
			// then empties that entry's end arrays.
			if (objectSettingsArray.Count <= selectedShape)
			{
				objectSettingsArray.Add(ocl);
				ClearMesh(1);
			}
			
			ocl.traceAxisStart = traceInt;
			ocl.offSetStart = Vector2.zero;

			// The trace fills meshVecs, meshEdges and stageOuterVecs. The stage arrays are then
			// copied from them so that rotation and blending always start from the unrotated
			// trace.
			OQCOODQCOO(selectedShape, traceInt, m_go,ref meshVecs,ref meshEdges,ref stageOuterVecs);

			stageVecs = new Vector2[meshVecs.Length];
			System.Array.Copy(meshVecs, stageVecs, meshVecs.Length);
			tmpStageOuterVecs = new Vector2[stageOuterVecs.Length];
			System.Array.Copy(stageOuterVecs, tmpStageOuterVecs, stageOuterVecs.Length);
			Debug.Log(meshVecs.Length+" "+meshEdges.Length+" "+stageVecs.Length);
		}
		
		/// <summary>
		/// Traces the object and its direct children that carry a MeshFilter (deeper descendants
		/// are not visited) into one shared 2D vertex list and edge list. Each mesh's indices are
		/// offset by the vertices already added, and positions are taken relative to the root's
		/// world position. Besides the ref outputs, it resets stageVecInts and rewrites meshVecsV3,
		/// so every call changes the stage bookkeeping, including calls that fill
		/// ObjectSettingsClass arrays.
		/// </summary>
		public void OQCOODQCOO(int shapeInt, int traceInt, GameObject m_go, ref Vector2[] vecs, ref int[] edges, ref Vector2[] outerVecs)
		{
			if (m_go==null) return;
			Vector3 mainPos = m_go.transform.position;
			ArrayList clist = new ArrayList();
			if (m_go.GetComponent(typeof(MeshFilter))) clist.Add(m_go);
			foreach(Transform c in m_go.transform)
			{
				if (c.GetComponent(typeof(MeshFilter))) clist.Add(c.gameObject);
			}
			// With no meshes found it logs an error and carries on, producing empty arrays.
			if (clist.Count==0) 
			{
				Debug.LogError ("This object does not have a meshfilter component!");
			}
			
			stageVecInts.Clear();
			ArrayList pointsArr = new ArrayList();
			ArrayList edgesArr = new ArrayList();
			List<Vector2> outVecs = new List<Vector2>();
			
			for (int i=0;i<clist.Count;i++)
			{
				ODQDDOODQC(traceInt,(GameObject)clist[i] , ref pointsArr, ref edgesArr, ref outVecs, ref stageVecInts, mainPos);
			}
			vecs = (Vector2[])pointsArr.ToArray(typeof(Vector2));
			edges = (int[])edgesArr.ToArray(typeof(int));
			outerVecs = outVecs.ToArray();
		}
		
		//process meshes from selected objects into stage
		public void ODQDDOODQC(int traceInt, GameObject m_go, ref ArrayList pointsArr, ref ArrayList edgesArr, ref List<Vector2> outerVecs, ref List<int> stageVecInts, Vector3 mainPos)
		{

			// A null object adds nothing. A non-null object is expected to have a MeshFilter with
			// a mesh, since mf and m are used without checks.
			if (m_go == null) return;
			MeshFilter mf = (MeshFilter)m_go.GetComponent(typeof(MeshFilter));
			Mesh m = mf.sharedMesh;
			
			// Offset of this mesh in the combined arrays. Every index this mesh adds is shifted by
			// it.
			int midPt = pointsArr.Count;
			
			Vector3[] meshVerts = m.vertices;
			// The raw mesh-local vertices go into meshVecsV3 at the same offsets, so meshVecsV3[k]
			// and pointsArr[k] describe the same vertex.
			System.Array.Resize(ref meshVecsV3, midPt + meshVerts.Length);
			meshVerts.CopyTo(meshVecsV3, midPt);
			Vector3 mPos = mainPos;
			// Counts how many triangle corners use each vertex. In a regularly triangulated grid,
			// interior vertices touch six triangles while border vertices touch three or fewer,
			// which is what the <= 3 test below keeps.
			int[] ledges = new int[m.vertices.Length];
			
			int[] t1 = m.triangles;
			// Each triangle adds its three sides as pairs (0,1), (0,2), (1,2).
			for (int i =0;i<t1.Length;i+=3)
			{
				edgesArr.Add(t1[i]+midPt);edgesArr.Add(t1[i+1]+midPt);
				edgesArr.Add(t1[i]+midPt);edgesArr.Add(t1[i+2]+midPt);
				edgesArr.Add(t1[i+1]+midPt);edgesArr.Add(t1[i+2]+midPt);
				ledges[t1[i]]++;
				ledges[t1[i+1]]++;
				ledges[t1[i+2]]++;
			}
			
			Vector3[] tmp = m.vertices;
			for (int i=0;i<tmp.Length;i++)
			{
				// World position minus the root position, without undoing rotation. Trace axis 0
				// keeps (z, y), 1 keeps (x, z) and any other value keeps (x, y).
				Vector3 pPos = m_go.transform.TransformPoint(tmp[i])-mPos;
				if (traceInt == 0)
				{
					Vector2 tmpV = new Vector2(pPos.z,pPos.y);
					pointsArr.Add(tmpV);
					// A low-use vertex is also recorded as an outer point, together with its
					// combined index in stageVecInts, which keeps the two lists parallel.
					if (ledges[i]<=3) 
					{
						outerVecs.Add(tmpV);
						stageVecInts.Add(i+midPt);
					}
				}
				else if (traceInt == 1)
				{
					Vector2 tmpV = new Vector2(pPos.x,pPos.z);
					pointsArr.Add(tmpV);
					if (ledges[i]<=3) 
					{
						outerVecs.Add(tmpV);
						stageVecInts.Add(i+midPt);
					}
				}
				else
				{
					Vector2 tmpV = new Vector2(pPos.x,pPos.y);
					pointsArr.Add(tmpV);
					if (ledges[i]<=3) 
					{
						outerVecs.Add(tmpV);
						stageVecInts.Add(i+midPt);
					}
				}
			}
			
		}

		/// <summary>
		/// Cuts a mesh along one local axis plane through its origin and returns the 2D positions
		/// of the vertices on that plane, without duplicates. Axis 0 keeps vertices with |x| &lt;
		/// 0.005 as (z, y), axis 1 keeps |y| &lt; 0.005 as (x, z), and any other axis keeps |z|
		/// &lt; 0.05 as (x, y). It returns an empty list, not null, when no MeshFilter is found.
		/// </summary>
		public static ArrayList OCCCDQCOCC(int traceInt, GameObject m_go)
		{
			if (m_go == null) return null;
			ArrayList verts = new ArrayList();
			
			MeshFilter mf = null;
			if (m_go.GetComponent(typeof(MeshFilter))) mf = (MeshFilter)m_go.GetComponent(typeof(MeshFilter));
			else
			{
				foreach(Transform c in m_go.transform)
				{
					// Unity objects convert to false when missing, so the assignment doubles as
					// the test and the first child with a MeshFilter is used.
					if (mf = (MeshFilter)c.GetComponent(typeof(MeshFilter))) break;
				}
			}
			if (mf == null) 
			{
				Debug.LogError ("This object does not have a meshfilter component!");
				return verts;
			}
			Mesh m = mf.sharedMesh;
			
			
			Vector3[] tmp = m.vertices;
			for (int i=0;i<tmp.Length;i++)
			{
				if (traceInt == 0)
				{
					if (Mathf.Abs(tmp[i].x)<0.005f) 
					{
						Vector2 tmpV = new Vector2(tmp[i].z,tmp[i].y);
						// CheckElement scans the whole list on each call, so deduplication costs
						// grow with the square of the kept vertex count.
						if (!CheckElement(tmpV,verts)) verts.Add(tmpV);
					}
				}
				else if (traceInt == 1)
				{
					if (Mathf.Abs(tmp[i].y)<0.005f) 
					{
						Vector2 tmpV = new Vector2(tmp[i].x,tmp[i].z);
						if (!CheckElement(tmpV,verts)) verts.Add(tmpV);
					}
				}
				else
				{
					if (Mathf.Abs(tmp[i].z)<0.05f) 
					{
						Vector2 tmpV = new Vector2(tmp[i].x,tmp[i].y);
						if (!CheckElement(tmpV,verts)) verts.Add(tmpV);
					}
				}
			}
			return verts;
			
		}

		//generic rotation functions
		public void OCQQOOODCC(float rotation)
		{
			// RotatePoint turns counter-clockwise for positive angles, so storing 360 minus the
			// input rotates the stage clockwise by the input. A rotation of 90 is stored as 270,
			// and (1,0) becomes about (0,-1). Rotation always starts from meshVecs and
			// stageOuterVecs, so repeated calls do not add up, but the stage arrays must be at
			// least as long as their sources.
			OQQDOOCCOO = 360-rotation;
			for (int i=0;i<meshVecs.Length;i++)
			{
				stageVecs[i] = RotatePoint(meshVecs[i],Vector2.zero,OQQDOOCCOO);
			}
			for (int i=0;i<stageOuterVecs.Length;i++)
			{
				tmpStageOuterVecs[i] = RotatePoint(stageOuterVecs[i],Vector2.zero,OQQDOOCCOO);
			}
			for (int i=0;i<crossingElements.Count;i++)
			{
				crossingElements[i].tmpStageCenterPoint = RotatePoint(crossingElements[i].stageCenterPoint,Vector2.zero,OQQDOOCCOO);
			}
		}
		
        public static Vector2 OCODQDDQCO(Vector3 point, Vector3 pivot, Quaternion angle)
        {
            // Rotates the point about pivot with the quaternion and drops z.
            Vector3 point2 = point - pivot;
            point2 = angle * point2;
            point2 += pivot;
            return (Vector2)point2;
        }

		public static Vector2 RotatePoint(Vector2 pointToRotate, Vector2 centerPoint, float angleInDegrees){
			// Standard 2D rotation about centerPoint, counter-clockwise for positive angles in
			// y-up space, so (1,0) turned 90 degrees about the origin becomes about (0,1).
			float angleInRadians = angleInDegrees * Mathf.Deg2Rad;
			float cosTheta = Mathf.Cos(angleInRadians);
			float sinTheta = Mathf.Sin(angleInRadians);
			Vector2 rotPoint = new Vector2{
				x = (float)
					(cosTheta * (pointToRotate.x - centerPoint.x) -
					 sinTheta * (pointToRotate.y - centerPoint.y) + centerPoint.x),
				y = (float)
					(sinTheta * (pointToRotate.x - centerPoint.x) +
					 cosTheta * (pointToRotate.y - centerPoint.y) + centerPoint.y)
			};
			return rotPoint; 
		}
		
		//special functions for connector selections
		public void OCODCQCCQQ()
		{
			// Adds every not-yet-selected outer point inside the dragged rectangle to
			// selectedNodes, then builds the connection from the whole list. DrawSelection must
			// have run first to fill gridSelectionVecs.
			Debug.Log(selectionStart+" Vecs in selection "+selectionEnd);
			// Shape (x, y) becomes (x, 0, y) so OODQOOOQOC's test on the y of a cross product
			// works in this plane.
			gridSelectionVecs[0] =  new Vector3(gridSelectionVecs[0].x,0,gridSelectionVecs[0].y);
			gridSelectionVecs[1] =  new Vector3(gridSelectionVecs[1].x,0,gridSelectionVecs[1].y);
			gridSelectionVecs[2] =  new Vector3(gridSelectionVecs[2].x,0,gridSelectionVecs[2].y);
			gridSelectionVecs[3] =  new Vector3(gridSelectionVecs[3].x,0,gridSelectionVecs[3].y);
			
			for (int i=0	;i<tmpStageOuterVecs.Length;i++)
			{
				if (!OCCCDOQCQO(i))
				{
					Vector2 vv2 = tmpStageOuterVecs[i];
					Vector3 vv3 = new Vector3(vv2.x,0,vv2.y);
					// With the corners running clockwise, a point is inside when it lies on the
					// same side of all four edges as OODQOOOQOC reports true.
					if (OODQOOOQOC(gridSelectionVecs[1],gridSelectionVecs[0],vv3))
						if (OODQOOOQOC(gridSelectionVecs[2],gridSelectionVecs[1],vv3))
							if (OODQOOOQOC(gridSelectionVecs[3],gridSelectionVecs[2],vv3))
								if (OODQOOOQOC(gridSelectionVecs[0],gridSelectionVecs[3],vv3))
								{
									selectedNodes.Add(i);
									selectedNode = i;
								}
							
				}
			}
			selectionStart = Vector2.zero;
			selectionEnd = Vector2.zero;
			OCDQODCCOD(selectedNodes);
		}
		
		/// <summary>
		/// Turns selected outer points into mesh vertex indices, orders them, stores them as the
		/// selected crossing element's connection, places its control point and builds its road
		/// shape via ODDDDQCOCC. selectedConnection must index crossingElements. An empty selection
		/// does nothing, and a single point only shows an alert.
		/// </summary>
		public void OCDQODCCOD(List<int> selectedNodes)
		{
			if (selectedNodes.Count == 0) return;
			List<int> sort1 = new List<int>();
			//find node indices based on point position
			for (int i=0;i<selectedNodes.Count;i++)
			{
				// Positions come from the unrotated stageOuterVecs, and ODQCQQCQOQ returns the
				// first meshVecs entry at that position, which at a seam may differ from the index
				// held in stageVecInts.
				sort1.Add(ODQCQQCQOQ(stageOuterVecs[selectedNodes[i]]));
			}
			
			if (sort1.Count<2)
			{
				EditorUtility.DisplayDialog("Alert", "A minimum of 2 vertices is required for a connection object!", "Close");
			}
			else
			{
				int j = 0;
				int dodgyCount = 0;
				int temp = 0;
				// Swaps a neighbouring pair whenever the second vertex fails the side test around
				// the origin against the first, then restarts from the front, sorting the vertices
				// by direction around the local origin. More than 20 swaps without an in-order
				// pair between them stops the loop by pushing j past the end.
				while (j<sort1.Count-1)
				{
					if (!OODQOOOQOC(Vector3.zero,meshVecsV3[sort1[j]],meshVecsV3[sort1[j+1]]))
					{
						temp = sort1[j+1];
						sort1[j+1]= sort1[j];
						sort1[j] = temp;
						j=0;
						dodgyCount++;
						if (dodgyCount>20) j=1000;
					}
					else {dodgyCount=0;j++;}
				}
				crossingElements[selectedConnection].connectionVecInts = sort1;
				// The chord from last to first vertex, rotated 90 degrees in XZ by (z, 0, -x). A
				// chord (1,0,0) becomes (0,0,-1), so the control point is 2 units from centerPoint
				// along it.
				Vector3 compareV = (meshVecsV3[sort1[0]]-meshVecsV3[sort1[sort1.Count-1]]).normalized;
				compareV = new Vector3(compareV.z,0,-compareV.x);
				// centerPoint is read here, before ODDDDQCOCC recomputes it below, so the control
				// point uses the value left by the previous call.
				Vector3 controlPoint = crossingElements[selectedConnection].centerPoint+compareV*2;
				crossingElements[selectedConnection].controlPointV3 = controlPoint;
				crossingElements[selectedConnection].controlPoint = new Vector2(controlPoint.x,controlPoint.z);
				Debug.Log(crossingElements[selectedConnection].centerPoint+" "+compareV+" "+crossingElements[selectedConnection].controlPointV3);
				ODDDDQCOCC(sort1);
			}
		}
		
		/// <summary>
		/// Returns the first meshVecs index equal to the position (Unity's Vector2 == treats nearly
		/// equal vectors as equal), or 0 when none matches, which cannot be told apart from a match
		/// at index 0.
		/// </summary>
		public int ODQCQQCQOQ(Vector2 v2)
		{
			int i = 0;
			for (int n=0;n<meshVecs.Length;n++)
			{
				if (meshVecs[n]==v2)
				{
					i = n;
					break;
				}
			}
			return i;
		}
		
		/// <summary>
		/// Builds the selected element's road shape profile: x is the distance along the flattened
		/// first-to-last chord, centred on zero, and y is the vertex height. For first (0,y,0),
		/// last (4,y,0) and a vertex (1,0.3,0.5), startU is -2, the vertex projects to (1,0,0) and
		/// gets (-1, 0.3). The last vertex gets 2. vecInts needs at least one entry.
		/// </summary>
		public void ODDDDQCOCC(List<int> vecInts)
		{
			crossingElements[selectedConnection].roadShapeVecs.Clear();
			sidewaysEdges.Clear();
			Vector3 p1,p2;
			p1 = p2 = meshVecsV3[vecInts[0]];
			Vector3 n = meshVecsV3[vecInts[vecInts.Count-1]];
			p1.y = 0;
			p2.y = 0;
			n.y = 0;
			float dist = Vector3.Distance(p2,n);
			
			float startU = -0.5f*dist;

			Vector2 v2 =new Vector2(startU,meshVecsV3[vecInts[0]].y);
			crossingElements[selectedConnection].roadShapeVecs.Add(v2);
			Vector3 v3;
			float total = 0;
			for (int i=1;i<vecInts.Count;i++)
			{
				v3=meshVecsV3[vecInts[i]];
				v3.y=0;
				// Vertices are clamped onto the chord, so one lying beyond either end gets the
				// end's x.
				v3 = OODOQDOQDC(p2,n,v3);
				total =  startU+Vector3.Distance(p1,v3);
				v2 =new Vector2(total,meshVecsV3[vecInts[i]].y);
				
				crossingElements[selectedConnection].roadShapeVecs.Add(v2);
				// Consecutive profile points are joined, giving pairs (0,1), (1,2) and so on.
				sidewaysEdges.Add(i-1);
				sidewaysEdges.Add(i);
			}
			// The 3D center uses mesh-local vertices and the stage center uses projected ones. Its
			// rotated copy follows the current stage rotation.
			crossingElements[selectedConnection].centerPoint = Vector3.Lerp(meshVecsV3[vecInts[0]],meshVecsV3[vecInts[vecInts.Count-1]],0.5f);
			crossingElements[selectedConnection].tmpCenterPoint = crossingElements[selectedConnection].centerPoint;
			crossingElements[selectedConnection].stageCenterPoint = Vector2.Lerp(meshVecs[vecInts[0]],meshVecs[vecInts[vecInts.Count-1]],0.5f);
			crossingElements[selectedConnection].tmpStageCenterPoint = RotatePoint(crossingElements[selectedConnection].stageCenterPoint,Vector2.zero,OQQDOOCCOO);
		}

		/// <summary>
		/// Closest point to vPoint on the segment vA-vB, clamped to the ends. For A(0,0,0),
		/// B(4,0,0) and P(5,0,1), t = 5 &gt;= 4, so it returns B. If A equals B, the direction is
		/// zero, t is 0 and A is returned.
		/// </summary>
		public static Vector3 OODOQDOQDC(Vector3 vA, Vector3 vB, Vector3 vPoint)
		{
			Vector3 vVector1 = vPoint - vA;
			Vector3 vVector2 = (vB - vA).normalized;
			float d = Vector3.Distance (vA, vB);
			float t = Vector3.Dot (vVector2, vVector1);
			
			if (t <= 0) return vA;

			if (t >= d) return vB;

			Vector3 vVector3 = vVector2 * t;

			Vector3 vClosestPoint = vA + vVector3;

			return vClosestPoint;
		}
		
		/// <summary>
		/// Builds the selected element's blend quad from its first and last connection vertices and
		/// then weights every stage vertex inside it. For left (0,0), right (4,0), extendBounds 1
		/// and blendDistance 2 the corners are (-1,0), (-1,2), (5,2), (5,0). Connection vertices
		/// are always included with weight 1.
		/// </summary>
		public void ODOCQCOODC()
		{
			EasyRoads3Dv3.ERCrossingElement cr = crossingElements[selectedConnection];
			cr.blendCornerPoints.Clear();
			
			List<Vector2> tmpV2 = new List<Vector2>();
			List<Vector3> tmpV3 = new List<Vector3>();
			
			Vector2 leftV2 = stageVecs[cr.connectionVecInts[0]];
			Vector2 rightV2 = stageVecs[cr.connectionVecInts[cr.connectionVecInts.Count-1]];
			Vector2 CompareV = (rightV2-leftV2).normalized;
			
			// realLeft is the chord turned 90 degrees clockwise, so the quad grows along
			// -realLeft, for example (0,1) for a chord (1,0).
			Vector2 realLeft = new Vector2(CompareV.y,-CompareV.x);
			
			Vector2 tmpVec2 = Vector2.zero;
			Vector3 tmpVec3 = Vector3.zero;
			tmpVec2 = leftV2-CompareV*cr.extendBounds;
			tmpVec3 = new Vector3(tmpVec2.x,tmpVec2.y,0);
			cr.blendCornerPoints.Add(tmpVec3);
			tmpV2.Add(new Vector2(tmpVec2.x,tmpVec2.y));
			tmpV3.Add(new Vector3(tmpVec2.x,0,tmpVec2.y));
			tmpVec2+=-realLeft*cr.blendDistance;
			tmpVec3 = new Vector3(tmpVec2.x,tmpVec2.y,0);
			cr.blendCornerPoints.Add(tmpVec3);
			tmpV2.Add(new Vector2(tmpVec2.x,tmpVec2.y));
			tmpV3.Add(new Vector3(tmpVec2.x,0,tmpVec2.y));

			tmpVec2 = rightV2+CompareV*cr.extendBounds;
			tmpVec3 = new Vector3(tmpVec2.x,tmpVec2.y,0);
			cr.blendCornerPoints.Add(tmpVec3);
			tmpV2.Add(new Vector2(tmpVec2.x,tmpVec2.y));
			tmpV3.Add(new Vector3(tmpVec2.x,0,tmpVec2.y));
			tmpVec2+=-realLeft*cr.blendDistance;
			tmpVec3 = new Vector3(tmpVec2.x,tmpVec2.y,0);
			// Inserting at position 2 keeps the corners in loop order: left near, left far, right
			// far, right near.
			cr.blendCornerPoints.Insert(2,tmpVec3);
			tmpV2.Insert(2,new Vector2(tmpVec2.x,tmpVec2.y));
			tmpV3.Insert(2,new Vector3(tmpVec2.x,0,tmpVec2.y));
			// The first corner is repeated to close the polygon handed to the inside test.
			tmpV2.Add(tmpV2[0]);
			tmpV3.Add(tmpV3[0]);
			
			
			cr.blendCornerPointInts.Clear();
			cr.blendCornerPointWeights.Clear();
			Vector3 dir = new Vector3(-realLeft.x,0,-realLeft.y);
			for (int i=0;i<stageVecs.Length;i++)
			{
				// Every stage vertex for which OODCCDCOQQ.ODQCOQQOQO returns true for the closed
				// corner list gets a weight from OQCQCQDCOQ.
				if (OODCCDCOQQ.ODQCOQQOQO(5,tmpV2,stageVecs[i].x,stageVecs[i].y))
				{
					cr.blendCornerPointInts.Add(i);
					cr.blendCornerPointWeights.Add(OQCQCQDCOQ(cr,i,new Vector3(leftV2.x,0,leftV2.y),new Vector3(rightV2.x,0,rightV2.y),dir));
				}
			}
			for (int i=0;i<cr.connectionVecInts.Count;i++)
			{
				if (!InIntArray(cr.blendCornerPointInts, cr.connectionVecInts[i]))
				{
					cr.blendCornerPointInts.Add(cr.connectionVecInts[i]);
					cr.blendCornerPointWeights.Add(1);
				}
			}
			OCQOQQQDQO();
		}
		
		/// <summary>
		/// Linear membership test on an int list.
		/// </summary>
		public bool InIntArray(List<int> ints, int el)
		{
			for (int i=0;i<ints.Count;i++)
			{
				if (ints[i]==el)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Caches the blend corners in pixel space. DrawCurve draws this cache directly, so it has
		/// to be rebuilt after the view scale or translation changes.
		/// </summary>
		public void OCQOQQQDQO()
		{
			if (crossingElements.Count>0 && selectedConnection != -1)
			{
				EasyRoads3Dv3.ERCrossingElement cr = crossingElements[selectedConnection];
				cr.blendCornerPointsTransformed.Clear();
				for (int i=0;i<cr.blendCornerPoints.Count;i++)
				{
					cr.blendCornerPointsTransformed.Add(transform.MultiplyPoint(cr.blendCornerPoints[i]));
				}
			}
		}

		/// <summary>
		/// Weight of vertex i from its distance to the quad's far edge (corners 1 and 2) along dir,
		/// relative to that distance at the chord's ends. A vertex on the far edge gets 0, and one
		/// as far from it as an end point gets about 1. Each call also resets the element's control
		/// point to the far edge's midpoint.
		/// </summary>
		public float OQCQCQDCOQ(EasyRoads3Dv3.ERCrossingElement el, int i, Vector3 leftVec, Vector3 rightVec, Vector3 dir)
		{
			float temp = 1;
			// Both ends are pulled 5% toward each other before rays are cast 500 units along dir
			// from them.
			rightVec = Vector3.Lerp(rightVec,leftVec,0.05f);
			leftVec = Vector3.Lerp(leftVec,rightVec,0.05f);
			Vector3 fRightV = rightVec + dir*500;
			Vector3 fLeftV = leftVec + dir*500;
			Vector3 P3 = new Vector3(el.blendCornerPoints[2].x,0,el.blendCornerPoints[2].y);
			Vector3 P4 = new Vector3(el.blendCornerPoints[1].x,0,el.blendCornerPoints[1].y);
			// The ray intersections with the far edge line give the reference distances offDist
			// and offDistl.
			Vector3 IntV3 = OCOODQCCDO(rightVec,fRightV,P3,P4);
			Vector3 IntV3l = OCOODQCCDO(leftVec,fLeftV,P3,P4);
			float offDist = Vector3.Distance(rightVec,IntV3);
			float offDistl = Vector3.Distance(leftVec,IntV3l);
			
			el.controlPointV3 = new Vector3(Mathf.Lerp(P3.x,P4.x,0.5f),0,Mathf.Lerp(P3.z,P4.z,0.5f));
			el.controlPoint = new Vector2(el.controlPointV3.x,el.controlPointV3.z);
			Vector3 PP = meshVecsV3[i]+dir*500;
			Vector3 newD = OCOODQCCDO(meshVecsV3[i],PP,P3,P4);
			float dis = Vector3.Distance(meshVecsV3[i],newD);
			// Vertices on one outer side of the right ray use the right reference and those on the
			// other side of the left ray use the left reference.
			if (OODQOOOQOC(fRightV,rightVec,meshVecsV3[i]))
			{
				temp = dis/offDist;
			}
			else if (!OODQOOOQOC(fLeftV,leftVec,meshVecsV3[i]))
			{
				temp = dis/offDistl;
			}
			else
			{
				// Between the rays the result blends both relative positions, weighting each by
				// the vertex's distance to the other ray: L1*oDist/(oDist+nDist) +
				// L2*nDist/(oDist+nDist).
				Vector3 oV3 = OODOQDOQDC(rightVec,fRightV,meshVecsV3[i]);
				float oDist = Vector3.Distance(meshVecsV3[i],oV3);
				Vector3 n3 = OODOQDOQDC(leftVec,fLeftV,meshVecsV3[i]);
				float nDist = Vector3.Distance(meshVecsV3[i],n3);
				float L1 = Vector3.Distance(oV3,IntV3)/offDist;
				float L2 = Vector3.Distance(n3,IntV3l)/offDistl;
				
				temp = L1*(oDist/(oDist+nDist));
				temp += L2*(nDist/(oDist+nDist));
			}

			return temp;
		}
		/// <summary>
		/// Intersection of the infinite lines p1-p2 and p3-p4 in the XZ plane, keeping p1's y. For
		/// p1 (0,0,0), p2 (0,0,10), p3 (-1,0,5) and p4 (1,0,5) the parameter a is 0.5 and the
		/// result is (0,0,5). Parallel lines return Vector3.zero, which looks the same as a real
		/// hit at the origin.
		/// </summary>
		public static Vector3 OCOODQCCDO(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
		{
			float A1 = p1.x - p3.x;
			float B1 = p1.z - p3.z;
			float A2 = p2.z - p1.z;
			float B2 = p2.x - p1.x;
			float C1 =  A2*p1.x+B2*p1.z;
			float A3 = p4.z - p3.z;
			float B3 = p4.x - p3.x;
			float C2 =  A3*p3.x+B3*p3.z;
			
			float det = A2*B3 - A3*B2;
			
			if(det == 0){
				//Lines are parallel
				return Vector3.zero;
			}else{
				float detInv = A3*B2 - A2*B3;
				// a is the position along p1->p2 in units of that segment's length and is not
				// clamped, so hits beyond either end are returned too.
				float a = (B3*B1 - A3*A1)/detInv;
				float t = (B2*B1 - A2*A1)/detInv;
				float Ps=p1.x + a * B2;
				float Pt=p1.z + a * A2;
				
				return new Vector3(Ps, p1.y, Pt);
			}
		}

		/// <summary>
		/// True when mesh vertex i lies on the true side of all four edges arr[0]-&gt;arr[1]
		/// through arr[3]-&gt;arr[4]. arr needs at least five entries, normally a closed quad.
		/// </summary>
		public bool ODDDODCCOO(List<Vector3> arr, int i)
		{
			bool tmpB = false;
			if (OODQOOOQOC(arr[1], arr[0], meshVecsV3[i]))
			{
				if (OODQOOOQOC(arr[2], arr[1], meshVecsV3[i]))
				{
					if (OODQOOOQOC(arr[3], arr[2], meshVecsV3[i]))
					{
						if (OODQOOOQOC(arr[4], arr[3], meshVecsV3[i]))
						{
							tmpB = true;
						}
					}
				}
			}
			return tmpB;
		}
		
		/// <summary>
		/// Resets each blend vertex to its unrotated meshVecs position and slides it along the unit
		/// vector from last to first connection vertex by blendSlider times its weight. Slider 2
		/// with weight 0.5 moves it 1 unit. These entries lose any rotation OCQQOOODCC applied.
		/// </summary>
		public void OCQDQOOCDC()
		{
			EasyRoads3Dv3.ERCrossingElement cr = crossingElements[selectedConnection];
			Vector2 CompareV = (meshVecs[cr.connectionVecInts[0]]-meshVecs[cr.connectionVecInts[cr.connectionVecInts.Count-1]]).normalized;
			for (int i=0;i<cr.blendCornerPointInts.Count;i++)
			{
				stageVecs[cr.blendCornerPointInts[i]] = meshVecs[cr.blendCornerPointInts[i]];
				stageVecs[cr.blendCornerPointInts[i]]+=CompareV*blendSlider*cr.blendCornerPointWeights[i];
			}
		}
		
		/// <summary>
		/// 0 empties the start arrays, 1 the end arrays and any other value the connection arrays
		/// of the shape at selectedShape.
		/// </summary>
		public void ClearMesh(int meshType)
		{
			ObjectSettingsClass ocl = objectSettingsArray[selectedShape];
			if (meshType == 0)
			{
				ocl.startVecs = new Vector2[0];
				ocl.startEdges = new int[0];
			}
			else if (meshType == 1)
			{
				ocl.endVecs = new Vector2[0];
				ocl.endEdges = new int[0];
			}
			else
			{
				ocl.connectionVecs = new Vector2[0];
				ocl.connectionEdges = new int[0];
			}
		}
		
		/// <summary>
		/// Membership by Unity's Vector2 ==, which treats nearly equal vectors as equal. The whole
		/// list is scanned even after a hit.
		/// </summary>
		public static bool CheckElement(Vector2 v, ArrayList arr)
		{
			bool tmpB = false;
			for (int i=0;i<arr.Count;i++)
			{
				if ((Vector2)arr[i]==v) tmpB = true;
			}
			return tmpB;
		}
		
		/// <summary>
		/// List of num true values, used as default per-node flags when stored flags are missing or
		/// of the wrong count.
		/// </summary>
		public static ArrayList OOCDQCQDQO(int num)
		{
			ArrayList arr = new ArrayList();
			for (int i = 0; i < num; i++)
			{
				arr.Add(true);
			}
			return arr;
		}
		
		/// <summary>
		/// Loads a GameObject by GUID, falling back to the path, and returns the loaded asset's
		/// current GUID, so an entry whose stored GUID no longer resolves but whose path still does
		/// gets the live GUID. Returns "" when nothing loads. The early exit needs an empty GUID
		/// together with a path of one space.
		/// </summary>
		public static string ODODCQQCOO(string guid, string path)
		{
			GameObject m_go = null;
			if (guid == "" && path == " ") {
				return "";
			}
			m_go = (GameObject)AssetDatabase.LoadAssetAtPath(AssetDatabase.GUIDToAssetPath(guid), typeof(GameObject));
			if (m_go == null && path != "") {
				m_go = (GameObject)AssetDatabase.LoadAssetAtPath(path, typeof(GameObject));
			}
			if (m_go != null) return AssetDatabase.AssetPathToGUID(AssetDatabase.GetAssetPath(m_go));
			else return "";
		}
		
		/// <summary>
		/// Same lookup as ODODCQQCOO but returns the prefab asset itself, or null.
		/// </summary>
		public static GameObject GetObjectGO(string guid, string path)
		{
			GameObject m_go = null;
			if (guid == "" && path == " ") {
				return null;
			}
			m_go = (GameObject)AssetDatabase.LoadAssetAtPath(AssetDatabase.GUIDToAssetPath(guid), typeof(GameObject));
			if (m_go == null && path != "") {
				m_go = (GameObject)AssetDatabase.LoadAssetAtPath(path, typeof(GameObject));
			}
			return m_go;
		}
		
		/// <summary>
		/// Same lookup, but returns a new scene instance of the prefab that the caller then owns.
		/// </summary>
		public static GameObject GetObjectGOStatic(string guid, string path)
		{
			GameObject m_go = null;
			if (guid == "" && path == " ") {
				return null;
			}
			m_go = (GameObject)AssetDatabase.LoadAssetAtPath(AssetDatabase.GUIDToAssetPath(guid), typeof(GameObject));
			if (m_go == null && path != "") {
				m_go = (GameObject)AssetDatabase.LoadAssetAtPath(path, typeof(GameObject));
			}
			if (m_go == null) return null;
			else return MonoBehaviour.Instantiate(m_go) as GameObject;
		}

		/// <summary>
		/// Material version of the GUID lookup: returns the resolved material's current GUID, or
		/// "".
		/// </summary>
		public static string GetMaterialGUID(string guid, string path)
		{
			Material m_material = null;
			if (guid == "" && path == " ") {
				return "";
			}
			m_material = (Material)AssetDatabase.LoadAssetAtPath(AssetDatabase.GUIDToAssetPath(guid), typeof(Material));
			if (m_material == null && path != "") {
				m_material = (Material)AssetDatabase.LoadAssetAtPath(path, typeof(Material));
			}
			if (m_material != null) return AssetDatabase.AssetPathToGUID(AssetDatabase.GetAssetPath(m_material));
			else return "";
		}

		/// <summary>
		/// Material version of the lookup that returns the asset, or null.
		/// </summary>
		public static Material GetMaterialAsset(string guid, string path)
		{
			Material m_material = null;
			if (guid == "" && path == " ") {
				return null;
			}
			m_material = (Material)AssetDatabase.LoadAssetAtPath(AssetDatabase.GUIDToAssetPath(guid), typeof(Material));
			if (m_material == null && path != "") {
				m_material = (Material)AssetDatabase.LoadAssetAtPath(path, typeof(Material));
			}
			return m_material;
		}

		/// <summary>
		/// Rebuilds the per-shape object settings from serialized strings. Lists are split on
		/// "-~-", and each GUID list is read together with its path list at the same positions, so
		/// every path list must be at least as long as its GUID list. The start, end, connection,
		/// material, name and snap containers are appended to and not cleared here, so a second
		/// call adds a second set of entries.
		/// </summary>
		public void OCQCQDQCOQ(string startobjectsGUID, string endObjectsGUID, string connectionObjectsGUID, string objectMaterialsGUID, string startobjectsPATH, string endObjectsPATH, string connectionObjectsPATH, string objectMaterialsPATH, string shapeNames, string objectSettingsString, string snapVertices)
		{
			//get object path arrays
			string[] sets = System.Text.RegularExpressions.Regex.Split(objectSettingsString,"-~-");
			// Each sets entry splits on "/" into start, end and connection blocks. Each block
			// splits on "~" into: [0] trace axis, [1] mirror horizontally, [2] mirror vertically,
			// [5] draw flag, [6] mirror Z, [7] flip faces. Positions 3 and 4 are not read here.
			// Flags are true only for the exact text "True".
			string[] holdArr;
			
			string guid ="";
			
			//Split the Strings into multiple lines
			string[] lines = System.Text.RegularExpressions.Regex.Split(startobjectsGUID,"-~-");			
			string[] pLines = System.Text.RegularExpressions.Regex.Split(startobjectsPATH,"-~-");			
			
			// Regex.Split returns at least one element even for an empty string, so the start loop
			// always creates at least one settings entry, which the closing OOCCQCDQDO call needs.
			objectsVectorContainer.Clear();
			objectsFacesContainer.Clear();
			objectSettingsArray.Clear();

			string[] vSets;
			Vector2 vOff = Vector2.zero;
			ObjectSettingsClass ocl;
			GameObject m_go;
			Vector2[] nVecs = null;
            for (int i = 0; i < lines.Length; i++)
            {
				guid = ODODCQQCOO(lines[i], pLines[i]);

                startObjectsContainer.Add(guid);
				
				// Null placeholders keep the vector and face containers parallel to
				// objectSettingsArray.
				objectsVectorContainer.Add(null);
				objectsFacesContainer.Add(null);
				ocl = new ObjectSettingsClass();
				objectSettingsArray.Add(ocl);
				vOff = Vector2.zero;
				if (guid!="")
				{
					m_go = GetObjectGO(guid,"");
					// The start outline is always traced on axis 2, (x, y). As a side effect this
					// call also resets the shared stage bookkeeping.
					OQCOODQCOO(i,2,m_go,ref ocl.startVecs,ref ocl.startEdges,ref nVecs);

					if (sets.Length>i)
					{
						//custom trace settings
						holdArr = System.Text.RegularExpressions.Regex.Split(sets[i],"/");
						
						if (holdArr.Length>1)
						{
							vSets = System.Text.RegularExpressions.Regex.Split(holdArr[0],"~");
							ocl.traceAxisStart = int.Parse(vSets[0]);
							selectedShape = i;
							// With stored settings the object is traced again onto the stage with
							// its saved axis, and selectedShape is moved to this position first
							// because DoODQDDOODQC works on it.
							DoODQDDOODQC(m_go, ocl.traceAxisStart,"Start Object");
							if (vSets[1]=="True") ocl.mirrorHorizontallyStart = true;
							else ocl.mirrorHorizontallyStart = false;
							if (vSets[2]=="True") ocl.mirrorVerticallyStart = true;
							else ocl.mirrorVerticallyStart = false;
							// Start outlines read with stored settings are shifted by (1, 1),
							// while end and connection outlines use (0, 0). Without settings the
							// shift is zero.
							vOff = new Vector2(1,1);
							
							if (vSets[5]=="True") ocl.drawStartObject = true;
							else 
							{
								ocl.drawStartObject = false;
							}
							if (vSets[6]=="True") ocl.mirrorZStart = true;
							else ocl.mirrorZStart = false;
							if (vSets[7]=="True") ocl.flipFacesStart = true;
							else ocl.flipFacesStart = false;
							// Only the first shape's draw flag is copied to the editor-wide flag
							// that DrawCurve checks.
							if (i==0) drawStartObject = ocl.drawStartObject;
						}
					}
					
					ocl.offSetStart = vOff;
					for (int n = 0; n < ocl.startVecs.Length; n++) 
					{
						ocl.startVecs[n]+=ocl.offSetStart;
					}
				}
				
            }
			
			lines = System.Text.RegularExpressions.Regex.Split(endObjectsGUID,"-~-");			
			pLines = System.Text.RegularExpressions.Regex.Split(endObjectsPATH,"-~-");			
            for (int i = 0; i < lines.Length; i++)
            {
				guid = ODODCQQCOO(lines[i], pLines[i]);

                endObjectsContainer.Add(guid);
				
				vOff = Vector2.zero;
				// End and connection entries reuse the settings object created at the same
				// position in the start loop.
				ocl = objectSettingsArray[i];
				if (guid!="")
				{
					m_go = GetObjectGO(guid,"");
					OQCOODQCOO(i,2,m_go,ref ocl.endVecs,ref ocl.endEdges,ref nVecs);
					
					if (sets.Length>i)
					{
						//custom trace settings
						holdArr = System.Text.RegularExpressions.Regex.Split(sets[i],"/");
						
						if (holdArr.Length>1)
						{
							vSets = System.Text.RegularExpressions.Regex.Split(holdArr[1],"~");
							ocl.traceAxisEnd = int.Parse(vSets[0]);
							selectedShape = i;
							DoODQDDOODQC(m_go, ocl.traceAxisEnd,"End Object");
							if (vSets[1]=="True") ocl.mirrorHorizontallyEnd = true;
							else ocl.mirrorHorizontallyEnd = false;
							if (vSets[2]=="True") ocl.mirrorVerticallyEnd = true;
							else ocl.mirrorVerticallyEnd = false;
							vOff = new Vector2(0,0);
							
							if (vSets[5]=="True") ocl.drawEndObject = true;
							else 
							{
								ocl.drawEndObject = false;
							}
							if (vSets[6]=="True") ocl.mirrorZEnd = true;
							else ocl.mirrorZEnd = false;
							if (vSets[7]=="True") ocl.flipFacesEnd = true;
							else ocl.flipFacesEnd = false;
							if (i==0) drawEndObject = ocl.drawEndObject;
						}
					}
					
					ocl.offSetEnd = vOff;
					for (int n = 0; n < ocl.endVecs.Length; n++) 
					{
						ocl.endVecs[n]+=ocl.offSetEnd;
					}
				}
				
            }
			
			lines = System.Text.RegularExpressions.Regex.Split(connectionObjectsGUID,"-~-");			
			pLines = System.Text.RegularExpressions.Regex.Split(connectionObjectsPATH,"-~-");			
            for (int i = 0; i < lines.Length; i++)
            {
				guid = ODODCQQCOO(lines[i], pLines[i]);

                connectionObjectsContainer.Add(guid);
				
				vOff = Vector2.zero;
				ocl = objectSettingsArray[i];
				if (guid!="")
				{
					m_go = GetObjectGO(guid,"");
					OQCOODQCOO(i,2,m_go,ref ocl.connectionVecs,ref ocl.connectionEdges,ref nVecs);
					
					if (sets.Length>i)
					{
						//custom trace settings
						holdArr = System.Text.RegularExpressions.Regex.Split(sets[i],"/");
						
						if (holdArr.Length>1)
						{
							// The connection block is the third "/" part, so any entry read here
							// needs all three parts.
							vSets = System.Text.RegularExpressions.Regex.Split(holdArr[2],"~");
							ocl.traceAxisConnection = int.Parse(vSets[0]);
							selectedShape = i;
							DoODQDDOODQC(m_go, ocl.traceAxisConnection,"Connection Object");
							if (vSets[1]=="True") ocl.mirrorHorizontallyConnection = true;
							else ocl.mirrorHorizontallyConnection = false;
							if (vSets[2]=="True") ocl.mirrorVerticallyConnection = true;
							else ocl.mirrorVerticallyConnection = false;
							vOff = new Vector2(0,0);
							
							if (vSets[5]=="True") ocl.drawConnectionObject = true;
							else 
							{
								ocl.drawConnectionObject = false;
							}
							if (vSets[6]=="True") ocl.mirrorZConnection = true;
							else ocl.mirrorZConnection = false;
							if (vSets[7]=="True") ocl.flipFacesConnection = true;
							else ocl.flipFacesConnection = false;
							if (i==0) drawConnectionObject = ocl.drawConnectionObject;
						}
					}
					
					ocl.offSetConnection = vOff;
					for (int n = 0; n < ocl.connectionVecs.Length; n++) 
					{
						ocl.connectionVecs[n]+=ocl.offSetConnection;
					}
				}
				
            }
			
			lines = System.Text.RegularExpressions.Regex.Split(objectMaterialsGUID,"-~-");			
			pLines = System.Text.RegularExpressions.Regex.Split(objectMaterialsPATH,"-~-");			
            for (int i = 0; i < lines.Length; i++)
            {
				// Materials keep the resolved GUID or "" per entry.
				guid = GetMaterialGUID(lines[i], pLines[i]);

                objectsMaterialContainer.Add(guid);
				
            }
			
			// Empty names become "Shape n" with n counted from 1, and the list is padded to the
			// number of shapes in pointsContainer.
			pLines = System.Text.RegularExpressions.Regex.Split(shapeNames,"-~-");	
			for (int i = 0; i < pLines.Length; i++)
			{
				if (pLines[i]!="") shapeNameContainer.Add(pLines[i]);
				else shapeNameContainer.Add("Shape "+(i+1));
			}
			if (shapeNameContainer.Count<pointsContainer.Count)
			{
				for (int i=shapeNameContainer.Count;i<pointsContainer.Count;i++)
				{
					shapeNameContainer.Add("Shape "+(i+1));
				}
			}
			shapeNameStrArray = (string[])shapeNameContainer.ToArray(typeof(string));	
			
			// Snap flags are space separated. "True" gives true, any other non-empty text false,
			// and empty text true. The list is padded with true up to the shape count.
			pLines = System.Text.RegularExpressions.Regex.Split(snapVertices," ");	
			for (int i = 0; i < pLines.Length; i++)
			{
				if (pLines[i]!="") 
				if (pLines[i]=="True") snapVerticesContainer.Add(true);
				else snapVerticesContainer.Add(false);
				else snapVerticesContainer.Add(true);
			}
			if (snapVerticesContainer.Count<pointsContainer.Count)
			{
				for (int i=snapVerticesContainer.Count;i<pointsContainer.Count;i++)
				{
					snapVerticesContainer.Add(true);
				}
			}
			selectedShape = 0;
			traceObjectInt = 0;
			// Finishes with the first shape selected and its start settings loaded into the editor
			// fields.
			if (drawStartObject) OOCCQCDQDO("start",true);
		}
		
		
		/// <summary>
		/// Fills node, edge, UV and smooth lists from serialized strings. Missing edges become a
		/// simple chain, mismatched connection flags fall back to all-smooth, and repeated
		/// consecutive nodes are collapsed.
		/// </summary>
		public static void OCDDCCOCQO(string nodesArray, string connectionArray, string edgeArray, string uvArray, ref ArrayList eNodes, ref ArrayList eEdges, ref ArrayList eUV, ref ArrayList eSmooth)
		{
			// Sentinel for "no previous node". The first node is kept by its own branch anyway.
			Vector2 holdV = new Vector2(1001,1001);
			ArrayList tmp = new ArrayList();
			
			//Get Point Array
			if (nodesArray != "") tmp = OOCQDDCCDQ(nodesArray);
			
			int cr = 0;	
			
			//Get or set edges
			if (edgeArray == "") for (cr = 0; cr < tmp.Count - 1; cr++) 
			{
				// With no stored edges the nodes are chained as (0,1), (1,2) and so on, appended
				// to whatever eEdges already holds.
				eEdges.Add(cr);
				eEdges.Add(cr + 1);
			}
			else 
			{
				// Stored edges are space-separated integers and replace eEdges. int.Parse throws
				// on anything else.
				string[] arr3 = edgeArray.Split(new char[] { ' ' });
				eEdges.Clear();
				for (cr = 0; cr < arr3.Length; cr++) eEdges.Add(int.Parse(arr3[cr]));
			}
			ArrayList holdeUVs = new ArrayList();
			
			//Get connection array
			ArrayList holdConn = new ArrayList();
			if (connectionArray != "") holdConn = OOCCDDOQOD(connectionArray);
			// Missing flags, or a count that does not match the nodes, are replaced by one true
			// per node.
			if (holdConn == null) holdConn = OOCDQCQDQO(tmp.Count);
			else if (holdConn.Count != tmp.Count) holdConn = OOCDQCQDQO(tmp.Count);
			
			//Get Point Array
			int cPt = 0;
			int hPt = 0;
			eUV.Clear();
			for (cr = 0; cr < tmp.Count; cr++) 
			{
				if (cr == 0) 
				{
					eNodes.Add(tmp[cr]);
					eSmooth.Add(true);
					if (holdeUVs.Count > 0) eUV.Add(holdeUVs[hPt]);
					hPt++;
				}
				else if ((Vector2)tmp[cr] != holdV) 
				{
					// A node equal to the previous one is skipped, so eNodes can end up shorter
					// than the parsed list.
					eNodes.Add(tmp[cr]);
					if (holdeUVs.Count > 0) eUV.Add(holdeUVs[cr]);
					// Only an int value of 1 marks a node as not smooth. The bool fallback list
					// never matches, so those nodes stay smooth.
					if (holdConn[cr] is int && (int)holdConn[cr] == 1) 
					{
						eSmooth.Add(false);
					} 
					else 
					{
						eSmooth.Add(true);
					}
					hPt++;
					
				}
				holdV = (Vector2)tmp[cr];
			}
			
			//setup base UV's for shape
			if (uvArray == "")
			{
				// With no stored UVs each node gets its running length divided by the total
				// length: nodes (0,0), (3,0), (3,4) give 0, 3/7 and 1. A total length of zero
				// gives NaN after the first entry.
				float totalDist = 0;
				for (int i=0;i<tmp.Count-1;i++)
				{
					totalDist += Vector2.Distance((Vector2)tmp[i],(Vector2)tmp[i+1]);
				}
				float currentDist = 0;
				eUV.Clear();
				eUV.Add((float)0);
				for (int i=1;i<tmp.Count;i++)
				{
					currentDist+=Vector2.Distance((Vector2)tmp[i-1],(Vector2)tmp[i]);
					eUV.Add(currentDist/totalDist);
				}
			}
			
		}

		/// <summary>
		/// Turns stored GUIDs into asset paths joined with "-~-", the same separator OCQCQDQCOQ
		/// splits on.
		/// </summary>
		public string OQQOCOQCDQ(ArrayList arr)
		{
			string[] strA = new string[arr.Count];
            for (int i = 0; i < arr.Count; i++)
            {
                if (arr[i] != "")
                {
					strA[i] = AssetDatabase.GUIDToAssetPath((string)arr[i]);
                }
            }
			
			return string.Join("-~-",strA);
		}
		
		
		/* Local copies of crossing methods to deal with issues in having linked updates when not using the right prefab */
		public static void ODODQCCCQD(ref ArrayList eEdges, int node)
		{
			// Renumbers edges after a node is inserted at index node. Pairs are copied unchanged
			// up to and including the first pair that touches node, and every later index at or
			// above node is raised by one. Edges (0,1), (1,2), (2,3) with node 2 become (0,1),
			// (1,2), (3,4). The list must hold an even number of ints.
			ArrayList ar = new ArrayList();
			ar.AddRange(eEdges);
			eEdges.Clear();
			bool firstDone = false;
			for (int i = 0; i < ar.Count; i += 2)
			{
				int np = (int)ar[i];
				int ns = (int)ar[i + 1];
				if (np != node && ns != node && firstDone == false) {
					eEdges.Add(np);
					eEdges.Add(ns);
				} else if ((np == node || ns == node) && firstDone == false) {
					eEdges.Add(np);
					eEdges.Add(ns);
				} else {
					if (np >= node) eEdges.Add(np + 1);
					else eEdges.Add(np);
					if (ns >= node) eEdges.Add(ns + 1);
					else eEdges.Add(ns);
				}
				if (np == node || ns == node) firstDone = true;
			}
		}
		
		public static void OCCQCQOODC(ref ArrayList eEdges, int node)
		{
			// Renumbers edges after the node at index node is removed. From the first pair that
			// touches node onward, both indices of every pair drop by one, including that pair.
			// Edges (0,1), (1,2), (2,3) with node 2 become (0,1), (0,1), (1,2).
			ArrayList ar = new ArrayList();
			ar.AddRange(eEdges);
			eEdges.Clear();
			bool firstDone = false;
			string checkEdges = "";
			for (int i = 0; i < ar.Count; i += 2)
			{
				int np = (int)ar[i];
				int ns = (int)ar[i + 1];
				if (np == node || ns == node) firstDone = true;
				if (firstDone == false) {
					eEdges.Add(np);
					eEdges.Add(ns);
					checkEdges = checkEdges + np + " " + ns + " ";
				} else {
					eEdges.Add(np - 1);
					eEdges.Add(ns - 1);
					checkEdges = checkEdges + (np - 1) + " " + (ns - 1) + " ";
				}
			}
		}
		
		public static ArrayList ODCDDCDCDQ(ArrayList arr, int type)
		{
			// Mirrors the list in place, negating x for type 0 and y for any other type, and
			// returns the same list.
			for (int i = 0; i < arr.Count; i++)
			{
				Vector2 vV2 = (Vector2)arr[i];
				if (type == 0) {
					arr[i] = new Vector2(-vV2.x, vV2.y);
				} else {
					arr[i] = new Vector2(vV2.x, -vV2.y);
				}
			}
			return arr;
		}
		
		public static Vector2[] OQQCDQQCCO(Vector2[] arr, int type, ref Vector2 offset)
		{
			// Mirrors the array in place along with its offset. Subtracting the offset, negating
			// and adding the negated offset comes out as a plain negation: point (3,1) with offset
			// (1,0) and type 0 becomes (-3,1), and the offset becomes (-1,0).
			Vector2 newOffSet = Vector2.zero;
			if (type == 0) newOffSet = new Vector2(-offset.x, offset.y);
			else newOffSet = new Vector2(offset.x, -offset.y);
			
			for (int i = 0; i < arr.Length; i++)
			{
				Vector2 vV2 = arr[i] - offset;
				if (type == 0) {
					arr[i] = new Vector2(-vV2.x, vV2.y)+newOffSet;
				} else {
					arr[i] = new Vector2(vV2.x, -vV2.y)+newOffSet;
				}
			}
			offset = newOffSet;
			return arr;
		}
		
		//copy of crossing method to update mesh generation			
		public static ArrayList ODOQDQDCCO(ArrayList arr, int el)
		{
			// Orders points by repeatedly stepping to the nearest remaining one, starting at index
			// el. Points (0,0), (5,0), (1,0) from el 0 give (0,0), (1,0), (5,0). The input list is
			// emptied, ties go to the lower index, and a nearest point farther than 10000 units
			// falls back to index 0. Cost grows with the square of the count.
			ArrayList boMesh = new ArrayList();
			Vector2 v1 = (Vector2)arr[el];
			boMesh.Add(v1);
			arr.RemoveAt(el);
			while (arr.Count>0)
			{
				float dist = 10000;
				int p = 0;
				for (int i=0;i<arr.Count;i++)
				{
					Vector2 v2 = (Vector2)arr[i];
					float d = Vector2.Distance(v1,v2);
					if (d<dist)
					{
						dist = d;
						p = i;
					}
				}
				v1 = (Vector2)arr[p];
				boMesh.Add(v1);
				arr.RemoveAt(p);
			}
			return boMesh;
		}

		public void OOOCQCOOQD(Vector2 vPoint) {
		}
		
		/// <summary>
		/// Finds the edge nearest to vPoint by projecting it onto each segment, clamped to the
		/// ends, and returns that edge's node indices in a and b. With no edges, or none closer
		/// than 10000 units, a and b keep their incoming values. Strict &lt; lets the earliest of
		/// equally near edges win.
		/// </summary>
		public void OOQQQCQCOC(Vector2 vPoint, ref int a, ref int b)
		{
			float minDist = 10000;
			int sel = -1;
			ArrayList realPoints = new ArrayList();
			// On a closed shape points[0] is appended so an edge index equal to points.Count can
			// refer to the closing segment.
			realPoints.AddRange(points);
			if (closed)
				realPoints.Add(points[0]);
			for (int i = 0; i < edgeArray.Count; i += 2)
			{
				Vector2 point1 = (Vector2)realPoints[(int)edgeArray[i]];
				Vector2 point2 = (Vector2)realPoints[(int)edgeArray[i + 1]];
				Vector2 vVector1 = vPoint - point1;
				Vector2 vVector2 = (point2 - point1).normalized;
				
				float d = Vector2.Distance (point1, point2);
				float t = Vector2.Dot(vVector2, vVector1);
				Vector2 pClosestPoint = Vector2.zero;
				
				if (t <= 0)
					pClosestPoint = point1;
				else if (t >= d)
					pClosestPoint = point2;
				else
				{
					Vector2 vVector3 = vVector2 * t;
					pClosestPoint = point1 + vVector3;
				}
				float distanceFromCurve = Vector2.Distance(vPoint, pClosestPoint);
				if (distanceFromCurve < minDist)
				{
					minDist = distanceFromCurve;
					sel = i;
					a = (int)edgeArray[i];
					b = (int)edgeArray[i + 1];
				}
			}
		}
		
		
		public bool ODOQQCCCQD(int a, int b) 
		{
			// True when a and b are joined in either direction.
			for (int i = 0; i < edgeArray.Count; i+=2) 
			{
				if (((int)edgeArray[i] == a && (int)edgeArray[i + 1] == b) || ((int)edgeArray[i] == b && (int)edgeArray[i + 1] == a))
				{
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// One step of a walk along edgeArray. It takes the first unused pair touching currentInt,
		/// marks it in edgePairDone (one flag per pair, at least edgeArray.Count / 2 of them),
		/// moves oldInt to currentInt and currentInt to the pair's other end. With edges (0,1),
		/// (1,2) and currentInt 0, repeated calls visit 1, then 2, then return false.
		/// </summary>
		public bool OQQQODCCDQ(ref int currentInt, ref int oldInt, ref bool[] edgePairDone) 
		{
			int count = 0;
			for (int i = 0; i < edgeArray.Count; i += 2) 
			{
				if (!edgePairDone[count]) 
				{
					if (currentInt == (int)edgeArray[i] || currentInt == (int)edgeArray[i + 1]) 
					{
						edgePairDone[count] = true;
						oldInt = currentInt;
						if (currentInt == (int)edgeArray[i]) {
							currentInt = (int)edgeArray[i + 1];
						} else {
							currentInt = (int)edgeArray[i];
						}
						return true;
					}
				}
				count++;
			}
			
			return false;
		}
		
		public void OCDDQOCOQC() 
		{
			// Reverses the edge list and swaps the ends of each pair: (0,1), (1,2) becomes (2,1),
			// (1,0), the same chain walked backwards.
			ArrayList reverseArray = new ArrayList();
			reverseArray.AddRange(edgeArray);
			edgeArray.Clear();
			
			for (int i = 0; i < reverseArray.Count; i+=2) 
			{
				edgeArray.Insert(0, (int)reverseArray[i]);
				edgeArray.Insert(0, (int)reverseArray[i+1]);
			}
		}
		
		/// <summary>
		/// For "start" it sets the draw flag on both the selected shape's settings and the editor
		/// field, and loads that shape's start trace axis, mirror and flip settings into the editor
		/// fields.
		/// </summary>
		public void OOCCQCDQDO(string disType, bool flag)
		{
			ObjectSettingsClass ocl = objectSettingsArray[selectedShape];

			if (disType == "start")
			{
				ocl.drawStartObject = drawStartObject = flag;
				traceAxis = ocl.traceAxisStart;
				mirrorHorizontally = ocl.mirrorHorizontallyStart;
				mirrorVertically = ocl.mirrorVerticallyStart;
				mirrorZ = ocl.mirrorZStart;
				flipObjectFaces = ocl.flipFacesStart;
			}
		}
		
		public bool OCCCDOQCQO(int pt)
		{
			// True when pt is already among the rectangle-selected outer points.
			bool temp = false;
			for (int i=0;i<selectedNodes.Count;i++)
			{
				if (selectedNodes[i]==pt)
				{
					temp = true;
					break;
				}
			}
			return temp;
		}
		
		/// <summary>
		/// Side test in the XZ plane using the y of the cross product of the two directions from
		/// pSource. For source (0,0,0) and target (1,0,0), a check point at (0,0,-1) gives true and
		/// (0,0,1) gives false. Collinear points, and a check point equal to pSource, count as
		/// true.
		/// </summary>
		public bool OODQOOOQOC(Vector3 pTarget, Vector3 pSource, Vector3 pCheck)
		{
			Vector3 tangent;
			Vector3 checkV;
			
			tangent = (pTarget - pSource).normalized;
			checkV = (pCheck - pSource).normalized;
			Vector3 vector = Vector3.Cross(tangent, checkV);
			if (vector.y<0)
			{
				return false;
			} 
			else 
			{
				return true;
			}
		}
		
		
		public void ODOQDOOOQQ(string traceString, ref int traceInt)
		{
		}

		public static ArrayList OOCQDDCCDQ(string nodes)
		{
			// Adds one Vector2 per non-empty "/"-separated token, so the token count sets how many
			// nodes OCDDCCOCQO works with.
			ArrayList pointsData = new ArrayList();
			if (nodes != "") {
				string[] arr1 = nodes.Split(new char[] { '/' });
				for (int i = 0; i < arr1.Length; i++) {
					if (arr1[i] != "") {
						string[] arr2 = arr1[i].Split(new char[] { ' ' });
						pointsData.Add(new Vector2(1f, 1f));
					}
				}
			}
			return pointsData;
		}
		
		public static ArrayList OOCCDDOQOD(string nodes)
		{
			ArrayList pointsData = new ArrayList();
			if (nodes != "") {
				// Accepts space-separated or "/"-separated integers: a space split that leaves one
				// non-empty token is redone on "/". "0 1 1" and "0/1/1" both give 0, 1, 1, and
				// int.Parse throws on non-numeric tokens.
				string[] arr1 = nodes.Split(new char[] { ' ' });
				if (arr1.Length == 1 && arr1[0] != "") {
					arr1 = nodes.Split(new char[] { '/' });
				}
				for (int i = 0; i < arr1.Length; i++) {
					if (arr1[i] != "") {
						pointsData.Add(int.Parse(arr1[i]));
					}
				}
			}
			return pointsData;
		}
		
	}
}
