using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EasyRoads3Dv3;
using UnityEditor;

namespace EasyRoads3Dv3Editor{

	/// <summary>
	/// Viewpane.
	/// </summary>
	[System.Serializable]
	public partial class ERViewPane
	{
		
		// Attributes
		private static Color	horizontalAxisColor = new Color(1.0f, 0.0f, 0.0f, 0.4f);
		private static Color	verticalAxisColor = new Color(1.0f, 0.0f, 0.0f, 0.4f);
		private static Color	majorGridColor = new Color(0.3f, 0.3f, 0.3f, 0.4f);
		private static Color	minorGridColor = new Color(0.4f, 0.4f, 0.4f, 0.15f);
		private static Color	gridLabelColor = new Color(0.0f, 0.0f, 0.0f, 0.4f);
		private static Color	gridLineColor = new Color(0.0f, 1.0f, 0.0f, 0.9f);
		private static Color	blackColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		private static Color	whiteColor = new Color(1.0f, 1.0f, 1.0f, 0.9f);
		private static Color	greyColor = new Color(0.35f, 0.35f, 0.35f, 0.7f);
		private static Color	selectionColor = new Color(0.3f, 0.35f, 0.45f, 1.0f);
		private static Color	selectionFadedColor = new Color(0.3f, 0.35f, 0.45f, 0.5f);
		private static Color	objectEdgeColor = new Color(0.3f, 0.3f, 0.3f, 0.3f);
		private static Color	highlightedObjectColor = new Color(0.15f, 0.15f, 0.150f, 0.7f);
		private static Color	selectedNodeColor = new Color(0.25f, 0.78f, 0.26f, 1.0f);
		private static Color	blueColor = new Color(0.35f, 0.5f, 0.9f, 0.35f);
		

		public string[]					shapeNameStrArray;				//Shape names to be passed from the editorwindow to this viewpane
		public Vector2					addFaceP1Vec;					//Contains the position of the first node when a face is added
		public Vector2					addFaceP2Vec;					//Contains the mouse position while a face is added
		public string[]					traceObjectStrings;				//Tracing options ("X Axis","Y Axis","Z Axis")
		public Texture2D 				tex;							//Background texture to be drawn in this viewpane
		public Rect						rect;							//The viewpane rect
		public ERCrossingPrefabs		prefabsScript;					//Direct reference to the ERCrossingPrefabs script
		public ERCrossings				crossingscr;					//Direct reference to the ERCrossings script
		public ERRoundabouts			roundaboutscr;					//Direct reference to the ERRoundabouts script
		public ERSidewalkCorner				cornerScr;						//Direct reference to the current corner being edited
		public ERCrossingElement					crossingElement;				//Direct reference to the current crossing element being edited
		public ERSideWalk				sideWalk;						//Direct reference to the current sidewalk selected
		public ERRoadTypes					roadType;						//Direct reference to the current roadtype
		public CustomCrossingsEditor			customCrossingsEditor;			//Direct reference to the CustomCrossingsEditor
		public ERModularBase			baseScript;						//Direct reference to the ERModularBase script
		public ObjectEditor1			objectEditor1;					//Direct reference to ObjectEditor1
		public Texture2D				lockedTexture;					//Decal UV editing: locked texture, decal, its uv break points, uv set and exit road
		public ERDecal					decal;
		public List<Vector2>			points2 = new List<Vector2>();
		public int						uvIndex;
		public ERExitRoad				exitRoad;
		private Vector2					dragOffset;						//Offset added to the mouse position while dragging
		public Color 					m_CurveColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);		//Stores the curve line color
		public List<Vector2>			points = new List<Vector2>();							//Stores the nodes defining the outline shape
		public ArrayList				smoothArray = new ArrayList();							//Stores the smooth/corner node info for the current shape
		public ArrayList				edgeArray = new ArrayList();							//Stores the edges defining the outline shape
		public ArrayList				uvArray = new ArrayList();								//Stores the uv-map/extrude values
		public ArrayList				pointsContainer = new ArrayList();						//Stores the nodes for multiple shapes
		public ArrayList				smoothContainer = new ArrayList();						//Stores the smooth/corner info for multiple shapes
		public ArrayList				edgeContainer = new ArrayList();						//Stores the edges for multiple shapes
		public ArrayList				uvContainer = new ArrayList();							//Stores the uv-maps/extrude values for multiple shapes
		public ArrayList				shapeNameContainer = new ArrayList();					//Stores the shape names for multiple shapes
		public ArrayList				startObjectsContainer = new ArrayList();				//Stores the start object for multiple shapes
		public ArrayList				endObjectsContainer = new ArrayList();					//Stores the end object for multiple shapes
		public ArrayList				connectionObjectsContainer = new ArrayList();			//Stores the connection object for multiple shapes
		public ArrayList				objectsMaterialContainer = new ArrayList();				//Stores the object materials for multiple shapes
		public ArrayList				snapVerticesContainer = new ArrayList();				//Stores the boolean flag(for all shapes) that indicates if connected nodes should move-together (snap) making them positionally the same

		public int						selectedNode = -1;										//Stores the index of the selected node
		public int						selectedEdge = -1;										//Stores the index of the selected edge
		public int						selectedFaceNode1 = -1;									//Stores the index of the first vertexnode when a face is added
		public int						selectedFaceNode2 = -1;									//Stores the index of the second vertexnode when a face is added
		public bool						isChanged = false;										//Indicates the shape changed state
		private bool 					clamped = false;										//Stores the clamped flag passed to the constructor
		private Vector2 				oldPoint = Vector2.zero;								//Stores the previous mouse position while dragging empty space
		public bool						closed = false;											//Indicates if the shape is closed (a line connecting the first node and last node is created)
		public bool						addEdge = false;										//Indicates if addEdge tool is in use
		public List<int>				selectedNodes = new List<int>();						//Stores the indices of the selected nodes
		private bool 					viewMenu = false;										//Local switch determining if the node-menu is open
		public bool						autoAverageUVs = true;									//Indicates if uv's are to be processed during the extruding process.
		public bool						autoAddFaces = true;									//Indicates if node created between other nodes will have a face connected
		public int						selectedShape = 0;										//Stores the current selected shape index
		public Vector2					moussePos = Vector2.zero;								//Stores the recalculated mouse position
		public bool 					snapNodes = true;										//Indicates if snapping is enabled. In this case, nodes that share the same position, will move together
		public int						traceObjectInt = 0;										//Stores the currently selected trace option
		public ArrayList				objectsVectorContainer = new ArrayList();				//Stores the vertexnodes per shape
		public ArrayList				objectsFacesContainer = new ArrayList();				//Stores the edges per shape
		public int						traceAxis = 1;											//Stores the selected trace axis
		public bool						mirrorHorizontally = false;								//Indicates if the object while extruding is to be mirrored horizontally
		public bool						mirrorVertically = false;								//Indicates if the object while extruding is to be mirrored vertically
		public bool						mirrorZ = false;										//Indicates if the object while extruding is to be mirrored in the Z space (game objects only)
		public Vector2					offSet = Vector2.zero;									//Stores the object offset value
		public bool						flipObjectFaces = false;								//Indicates if the object faces are to be flipped 180 around the up vector
		public List<ObjectSettingsClass> objectSettingsArray = new List<ObjectSettingsClass>();	//Stores the object settings per shape
		public bool						drawStartObject = true;									//Indicates if the start object is to be set
		public bool						drawEndObject = true;									//Indicates if the end objct is to be set
		public bool						drawConnectionObject = true;							//Indicates if the connection object is to be set
		public int						selObjectShapeItem = -1;								//Indicates what kind of connection object is selected
		public int						selObjectShape = -1;									//Indicates what shape the connection object is from
		public Color					imageColor = new Color(1f,1f,1f,1f);					//Stores the color of the texture background
		public float					texScale = 1.0f;										//Stores the texture scale
		public float					OQCQCDCOOD = 0.5f;
		public bool						OOOCDODQOC = false;										//When set, input events are ignored
		public Vector3[] 				meshVecsV3 = new Vector3[0];							//Stores the fullmesh vertices
		public Vector2[] 				meshVecs = new Vector2[0];								//Stores the mesh cross section vertices
		public int[] 					meshEdges = new int[0];									//Stores the mesh cross section edges
		/// <summary>
		/// Working copy of meshVecs that the view draws and edits: OCQDQQODCO rewrites it as
		/// meshVecs rotated by ODDDCCOCQC, OCDCDCDCCD shifts blend vertices in it, and
		/// FindClosestNode and the blend-point code read it. Its length must be at least
		/// meshVecs.Length, which DoOQQCDQOQOQ ensures by copying.
		/// </summary>
		public Vector2[]				stageVecs = new Vector2[0];
		public Vector2[]				tmpStageVecs = new Vector2[0];
		/// <summary>
		/// Traced vertices used by three or fewer triangles, in trace-plane coordinates and never
		/// rotated; box selection maps these back to mesh vertex indices through OCCDOODQDD, so
		/// they must stay equal to entries of meshVecs.
		/// </summary>
		public Vector2[]				stageOuterVecs = new Vector2[0];
		/// <summary>
		/// Rotated copy of stageOuterVecs with the same length and order; DrawCurve draws these as
		/// pickable dots and OQOCDQDQDC tests them against the selection rectangle.
		/// </summary>
		public Vector2[]				tmpStageOuterVecs = new Vector2[0];
		/// <summary>
		/// Parallel to stageOuterVecs: for each outer vertex, its vertex index in the combined traced
		/// mesh, which DrawCurve compares with the selected connection's connectionVecInts to
		/// colour the dot.
		/// </summary>
		public List<int>				stageVecInts = new List<int>();
		public List<int>				fullTriangles = new List<int>();
		
		public List<Vector2>			connectionVecsSideways = new List<Vector2>();
		/// <summary>
		/// Flat pairs of indices into the selected connection's roadShapeVecs, chaining each shape
		/// point to the next; DrawCurve draws them when selectedViewTab is 1.
		/// </summary>
		public List<int>				sidewaysEdges = new List<int>();	
		/// <summary>
		/// With 1, DrawCurve draws the selected crossing element's road shape instead of the UV
		/// nodes in points; in that case selectedConnection must index crossingElements.
		/// </summary>
		public int						selectedViewTab = 0;
		/// <summary>
		/// Stage rotation in degrees as applied by OCQDQQODCO, stored as 360 minus the requested
		/// value; OOOOODQQQD reuses it to rotate a newly built stage center point.
		/// </summary>
		public float					ODDDCCOCQC = 0;
		/// <summary>
		/// Index into crossingElements for the connection being edited, -1 for none; the blend,
		/// road-shape and selection methods index crossingElements with it without a range check,
		/// so it must be valid whenever they run.
		/// </summary>
		public int						selectedConnection = -1;
		/// <summary>
		/// Crossing elements whose connection vertices, road shape, blend corners and weights are
		/// built and drawn here; DrawCurve draws blend data only when this list is non-empty and
		/// selectedConnection is not -1.
		/// </summary>
		public List<ERCrossingElement>		crossingElements = new List<ERCrossingElement>();
		
		/// <summary>
		/// Distance factor for OCDCDCDCCD: each blend vertex moves by this times its weight along
		/// the connection direction, so 0 leaves the stage at its unblended positions.
		/// </summary>
		public float					blendSlider = 0;
		/// <summary>
		/// When false, CameraControl returns at once and the scene camera is left alone.
		/// </summary>
		public bool						scenecam = true;
		/// <summary>
		/// Camera target computed by CameraControl before the upward lift, kept on the instance
		/// after each call.
		/// </summary>
		public Vector3					oldCamPos = Vector3.zero;
		/// <summary>
		/// Switches node dragging to four lane-offset handles: neighbour clamping is replaced by
		/// the fixed x order 0, 1, 3, 2, the values go to baseScript offsets, and the object-editor
		/// and crossings-editor UV updates are skipped.
		/// </summary>
		public bool						textureInfoFlag = false;
		
		//Local variables
		private Vector2 				container = new Vector2(250f,-250f);
		/// <summary>
		/// container is the pixels-per-graph-unit scale, with y always the negation of x so graph y
		/// grows upward on screen; globalOffset is the pixel position of the graph origin inside
		/// the pane. Together they define transform, so every draw and every mouse conversion
		/// changes when either one changes.
		/// </summary>
		private Vector2 				globalOffset = new Vector2(355f,355f);
		/// <summary>
		/// Pan and zoom values that the R key copies back into globalOffset and container.
		/// </summary>
		private Vector2 				viewpaneGlobalInfo = new Vector2(355f,355f);
		private Vector2 				viewpaneGlobalSource = new Vector2(150f,-150f);
		private bool 					mouseDown = false;
		
		/// <summary>
		/// Corners of the box selection in graph coordinates; Vector2.zero marks a selection that
		/// has not started, so a drag that begins exactly at the graph origin is not treated as a
		/// selection.
		/// </summary>
		private Vector2                 m_SelectionStart= Vector2.zero;
		private Vector2                 m_SelectionEnd = Vector2.zero;
		/// <summary>
		/// Rectangle corners in the order top-left, top-right, bottom-right, bottom-left (graph y
		/// up), filled by DrawSelection on repaint; OQOCDQDQDC needs it filled before it runs, and
		/// it rewrites the corners into XZ form.
		/// </summary>
		private Vector3[] 				m_Selection;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ERViewPane"/> class.
		/// </summary>
		/// <param name="rect">Rect.</param>
		/// <param name="nodesArr">Nodes arr.</param>
		/// <param name="edgeArr">Edge arr.</param>
		/// <param name="uvArr">Uv arr.</param>
		/// <param name="smoothArr">Smooth arr.</param>
		/// <param name="clamped">If set to <c>true</c> clamped.</param>
		/// <param name="cscr">Cscr.</param>
		/// <param name="m_corner">M_corner.</param>
		/// <param name="rscr">Rscr.</param>
		/// <param name="scrossingElement">Scrossing element.</param>
		/// <param name="sideWalk">Side walk.</param>
		/// <param name="roadType">Road type.</param>
		public ERViewPane(Rect rect,ArrayList nodesArr,ArrayList edgeArr,ArrayList uvArr,ArrayList smoothArr,bool clamped,ERCrossings cscr,ERSidewalkCorner m_corner,ERRoundabouts rscr, ERCrossingElement scrossingElement,ERSideWalk sideWalk,ERRoadTypes roadType) 
		{
			// When both crossing and roundabout scripts are passed, prefabsScript ends up as the
			// roundabout's, because that one is assigned second.
			this.crossingscr = cscr;
			if( crossingscr != null) this.prefabsScript = this.crossingscr.prefabScript;
			this.roundaboutscr = rscr;
			if(roundaboutscr != null) this.prefabsScript = this.roundaboutscr.prefabScript;
			this.cornerScr = m_corner;
			this.sideWalk = sideWalk;
			this.roadType = roadType;
			this.crossingElement = scrossingElement;
			this.clamped = clamped;
			// points is still empty here, so FrameSelected only records the rect and leaves the
			// default zoom and offset.
			FrameSelected(rect);
			
			// The containers are kept by reference, not copied, so later edits through edgeArray,
			// uvArray and smoothArray change the caller's lists.
			pointsContainer = nodesArr;
			smoothContainer = smoothArr;
			edgeContainer = edgeArr;
			uvContainer = uvArr;
			
			// A null node container gets one empty shape in every container, creating the other
			// containers only when they are null too; a non-null but empty node container assumes
			// the other three are non-null.
			if(pointsContainer == null){
				pointsContainer = new ArrayList();
				if(smoothContainer == null) smoothContainer = new ArrayList();
				if(edgeContainer == null) edgeContainer = new ArrayList();
				if(uvContainer == null) uvContainer = new ArrayList();
				pointsContainer.Add(new ArrayList());
				smoothContainer.Add(new ArrayList());
				edgeContainer.Add(new ArrayList());
				uvContainer.Add(new ArrayList());
			} else if(pointsContainer.Count == 0){
				pointsContainer.Add(new ArrayList());
				smoothContainer.Add(new ArrayList());
				edgeContainer.Add(new ArrayList());
				uvContainer.Add(new ArrayList());
			}

			// Shape 0 becomes the working shape; these casts need each container's first entry to
			// be an ArrayList.
			edgeArray = (ArrayList)edgeContainer[0];
			uvArray = (ArrayList)uvContainer[0];
			smoothArray = (ArrayList)smoothContainer[0];
		}

		/// <summary>
		/// Gets or sets the color of the curve.
		/// </summary>
		/// <value>The color of the curve.</value>
		public Color curveColor
		{ 
			get { return m_CurveColor; } 
			set { m_CurveColor = value; }
		}
		
		/// <summary>
		/// Frames the selected.
		/// </summary>
		/// <param name="pRect">P rect.</param>
		public void FrameSelected(Rect pRect) 
		{ 
			// The rect is stored even when there are no points, so later transforms use the
			// current pane size.
			rect = pRect;
			if (points.Count == 0)
				return;
			
			// The bounds start at the first point with zero size and grow to enclose every point.
			Vector2 v2 = points[0];
			Vector2 v = new Vector3(v2.x, v2.y, 0.0f);
			Bounds bounds = new Bounds(v, Vector3.zero);
			for (int i = 0; i < points.Count; ++i)
			{
				v2 = points[i];
				v = new Vector3(v2.x, v2.y, 0.0f);
				bounds.Encapsulate(v);
			}
			// Only the box's center survives this line, because the size is reset to one unit
			// before widening. Example: a 500 px wide pane gives an expansion of 250·√3/500 ≈
			// 0.87, so the size becomes about 1.87 units.
			bounds.size = new Vector3(1.0f,1.0f,1.0f);
			// A single point gets a fixed 1-unit expansion instead, giving a 2-unit box around it.
			if(points.Count != 1)
				bounds.Expand(Mathf.Max( (250) * bounds.size.magnitude / rect.width, 0.0001f));
			else
				bounds.Expand(Mathf.Max(1f, 0.0001f));
			
			// The scale is the smaller of the width fit and the height fit, so the whole box is
			// visible; a 500×400 pane with a 1.87-unit box gives min(267, 214) = 214 px per unit.
			container.x = Mathf.Min (rect.width/bounds.size.x, rect.height/bounds.size.y);
			container.y = -container.x;
			// These offsets place bounds.min.x at pixel x 0 and bounds.min.y at the pane's bottom
			// edge, since container.y is negative.
			globalOffset.x = (-bounds.min.x * container.x);
			globalOffset.y = rect.height - (bounds.min.y * container.y);
		}
		
		/// <summary>
		/// Draws the editor and handles events that lead to the shape changing.
		/// </summary>
		/// <returns><c>true</c>, if changed, <c>false</c> otherwise.</returns>
		/// <param name="pRect">P rect.</param>
		public bool OnGUI(Rect pRect)
		{
			// Storing the rect here lets transform and GetVisibleBounds use this frame's pane
			// size.
			rect = pRect;
			bool changed = false;
			// Inside the area, mouse positions are relative to the pane, so mousePos is in pane
			// pixels while moussePos is the same point in graph units.
			GUILayout.BeginArea (rect);
			Color tmp = GUI.color;
			Vector2 mousePos = new Vector2 (Event.current.mousePosition.x,Event.current.mousePosition.y);
			moussePos = transformedMousePosition;
			// mouseEvent lets the command-modifier zoom and the alt pan respond to mouse down,
			// drag and up alike.
			bool mouseEvent = (Event.current.type == EventType.mouseDown || Event.current.type == EventType.MouseDrag || Event.current.type == EventType.mouseUp);
			
			if(Event.current.type == EventType.DragUpdated){
				
			} else if(Event.current.type == EventType.DragPerform){
				DragAndDrop.AcceptDrag ();
				Object[] draggedObjects = DragAndDrop.objectReferences; 
			} 
			

			// Drawing happens only on repaint, in back-to-front order: background texture, grid,
			// nodes and outlines, then the selection rectangle on top.
			if (Event.current.type == EventType.Repaint)
			{
				// Draw handles only at repaint events
				if(tex != null)
				{
					// The texture is placed at the graph origin and sized one graph unit; its
					// height is container.y, which is negative, so it reaches up from the origin's
					// pixel toward graph y = 1.
					Vector3 drawPoint = transform.MultiplyPoint(new Vector3(0,0,0));
					GUI.color = imageColor;
					GUI.DrawTexture(new Rect(drawPoint.x, drawPoint.y, 1.0f * container.x, 1.0f * container.y), tex);
					GUI.color = Color.white;
				}
				
				//Draw grid lines in the background
				DrawGrid (rect);
				
				// Draw the nodes and edges
				DrawCurve ();
				
				// Draw the selection rectangle while it is being dragged
				if(m_SelectionStart != Vector2.zero && m_SelectionEnd != Vector2.zero)DrawSelection();
			}
			else
			{
				// While OOOCDODQOC is set, every non-repaint event falls through unused and OnGUI
				// returns false.
				if(OOOCDODQOC){}else{
					// Ctrl + double click: reroute the edges around the closest edge
					if (Event.current.type == EventType.MouseDown && Event.current.clickCount == 2 && Event.current.control)
					{	
						int node1;
						int node2;
						int insertNode = FindInsertNode(transformedMousePosition);
						int i2 = 0;
						int i3 = 0;
						// OOCCCOCDDO leaves i2 and i3 at 0 when there are no edges; otherwise they
						// hold the two node indices of the edge nearest the mouse.
						OOCCCOCDDO(transformedMousePosition,ref i2,ref i3);
						Vector2 faceStart = new Vector2(transformedMousePosition.x, transformedMousePosition.y);
						if(points.Count > 1)
						{
							ArrayList tmpEdgeArray = new ArrayList();
							
							// The edge list is rebuilt: edges whose first node is i2 or whose
							// second node is i3 are dropped, and every kept index at or above i3
							// moves up by one. Example: edges [0,1, 1,2] with nearest edge (1,2)
							// give i2 = 1, i3 = 2 and the result [0,1].
							for(int i = 0; i < edgeArray.Count; i+= 2)
							{
								node1 = (int)edgeArray[i];
								node2 = (int)edgeArray[i+1];
								
								//reroute old edge to new node
								if(node1 != i2 && node2 != i3 )
								{
									if(node1 < i3)tmpEdgeArray.Add(node1);
									else tmpEdgeArray.Add(node1+1);
									
									if(node2 < i3)tmpEdgeArray.Add(node2);
									else tmpEdgeArray.Add(node2+1);
								}
								else {
			
								}
							}
							
							edgeArray.Clear();
							edgeArray.AddRange(tmpEdgeArray);
						}
						
						// Both the return value and isChanged are set, so the caller and later
						// frames see the edit; using the event stops the branches below from also
						// handling this click.
						changed = true;
						isChanged = true;
						Event.current.Use();
					}
					else if (Event.current.type == EventType.MouseDown && Event.current.clickCount == 2)
					{	

						//Check if there is a node near the mouse
						float distance;
						int shape;
						// Besides the distance, FindClosestNode rewrites selectedNode,
						// selObjectShapeItem, selObjectShape and traceObjectInt as a side effect,
						// so these change on any double click.
						int node = FindClosestNode(transformedMousePosition , out distance, out shape);
						if(distance < 20/container.magnitude && shape == selectedShape)
						{
				
						}
						else
						{
							Vector2 orgPos = new Vector2(transformedMousePosition.x, transformedMousePosition.y);
							if(points.Count > 1 && autoAddFaces )
							{
							}
						}
						changed = true;
						isChanged = true;
					
						Event.current.Use();
					}
					//Mouse up: close the node menu
					else if (Event.current.type == EventType.MouseUp && viewMenu)
					{
						// Closing the menu on mouse up means it stays open only for the click that
						// opened it.
						viewMenu = false;
					}
					else if (Event.current.type == EventType.ScrollWheel || (Event.current.type == EventType.MouseDrag && Event.current.shift) || (mouseEvent && Event.current.command))
					{
						
						//Zoom to the mouse position
						Vector2 v2 = Vector2.zero;
						// The graph position under the cursor is found by dividing by container.x
						// on both axes, and the multiplication below also uses container.x, so
						// that point stays under the cursor. Example: scale 100, cursor x 300 and
						// offset 100 give 2; a scroll delta.y of 10 scales by 0.9 to 90, and the
						// new offset 300 − 180 = 120 still maps 2 to pixel 300.
						v2.x = (mousePos.x - globalOffset.x)/container.x;
						v2.y = (mousePos.y - globalOffset.y)/container.x;
						Vector2 z = container;
						container = container * (1.0f - Event.current.delta.y * 0.01f);
						// The clamp keeps the scale between 0.02 and 10000 pixels per unit, so
						// repeated zooming cannot reach zero or flip sign; y is then re-derived as
						// −x.
						container.x = Mathf.Clamp(container.x, 0.02f, 10000.0f);
						container.y = -container.x;
						Vector2 v3 = Vector2.zero;
						v3.x = container.x * v2.x;
						v3.y = container.x * v2.y;
						globalOffset.x = mousePos.x - v3.x;
						globalOffset.y = mousePos.y - v3.y;
						Event.current.Use();
						
					}	
					else if (Event.current.alt && mouseEvent)
					{
						// Pan the view while alt is held
						
						globalOffset += Event.current.delta;
						// Alt panning adds the raw pixel delta to globalOffset, so the graph
						// follows the cursor one-to-one at any zoom.
						Event.current.Use();
						
					}
					//Left mouse down: Select or deselect a node
					else if (Event.current.type == EventType.MouseDown)
					{	
						//Check if there is a node near the mouse
						float distance;
						int shape;
						// The hit radius is 20/container.magnitude graph units; the magnitude is
						// √2·|container.x|, so the radius is always about 14 pixels on screen,
						// e.g. 0.141 units at 100 px per unit.
						int node = FindClosestNode(transformedMousePosition , out distance, out shape);
						if(distance < 20/container.magnitude)
						{
							if(shape != selectedShape){
								Event.current.Use();
							}
							// In normal mode the click edits the selection; in addEdge mode it
							// starts a new edge at the clicked node instead.
							if(addEdge == false)
							{	
								//Assume node is unselected
								bool add = true;
								
								//loop selected node for unselected node
								for(int i = 0; i < selectedNodes.Count; i++)
								{
									//Check if node is already selected and remove it
									if(selectedNodes[i] == node)
									{
										// Clicking an already selected node keeps it unless ctrl
										// is held without shift, which removes it; either way the
										// node menu opens and the first remaining entry becomes
										// the primary node.
										if(Event.current.control && !Event.current.shift)selectedNodes.RemoveAt(i);
										add = false;
										viewMenu = true;
										if(selectedNodes.Count > 0){
											selectedNode = selectedNodes[0];
										}
									}
								}
								
								
								if(add){
									//Reset array in case ctrl is not down or clicking the selected node again
									if(!Event.current.shift && !Event.current.control && node != selectedNode)selectedNodes.Clear();
									selectedNodes.Add(node);
									// Keeping selectedNodes ascending matters because the delete
									// code subtracts one for each node already removed, which is
									// only right when indices come in increasing order.
									selectedNodes.Sort();
								}
								
								// The clicked node becomes the primary node for dragging, and any
								// edge selection is dropped.
								selectedNode = node;
								selectedEdge = -1;
								
							}
							else
							{
								//Face add
								if(selectedFaceNode1 == -1){
									// The first node of the new edge and its position are
									// remembered so DrawCurve can highlight it and the rubber-band
									// end can follow the mouse.
									selectedFaceNode1 = node;
									addFaceP1Vec = points[node];
								}
								else{
								}
							}
							
							//Update the Custom Crossings Editor UVMapping colors
							if(customCrossingsEditor != null && !textureInfoFlag){
								// The crossings editor is told which UV node is primary so its own
								// view can colour it; this is skipped in lane-offset mode.
								customCrossingsEditor.selectedUVNode = selectedNode;
								customCrossingsEditor.guiEditor.Repaint();
							}
						}
						else if(!Event.current.shift)
						{
							
							//Unset shown middle icon
							selObjectShapeItem = -1;
							selObjectShape = -1;
							
							//Otherwise
							selectedNode = -1;
							// A click on empty space without shift clears the node and edge
							// selection and passes the graph position to OCDCQCDDDQ; in addEdge
							// mode it cancels the half-made edge instead.
							if(!addEdge){	
								selectedNode = -1;
								selectedEdge = -1;
								selectedNodes.Clear();
								
								OCDCQCDDDQ(transformedMousePosition);
								
							}
							else
							{
								selectedFaceNode1 = -1;
							}
							//Update the Custom Crossings Editor UVMapping colors
							if(customCrossingsEditor != null && !textureInfoFlag){
								customCrossingsEditor.selectedUVNode = selectedNode;
								customCrossingsEditor.guiEditor.Repaint();
							}
						}
						else
						{
							//Add selection tool
							m_SelectionStart = transformedMousePosition;
							//Unset shown middle icon
							selObjectShapeItem = -1;
							// A shift-click on empty space starts a box selection at the graph
							// position under the cursor and clears the highlighted object outline.
							selObjectShape = -1;
							
						}

						// Every mouse-down that reaches this branch is consumed, whether or not a
						// node was hit.
						Event.current.Use();
					}
					
					//Left mouse up: finish a face or a selection rectangle
					else if (Event.current.type == EventType.mouseUp  && mousePos.x > 0)
					{
						// Releasing the mouse without a second face node cancels the pending edge.
						if(selectedFaceNode2 == -1)
						{
							selectedFaceNode1 = -1;
						}
						else
						{
							// The new edge is stored with the smaller node index first, e.g. nodes
							// 5 and 2 become the pair 2, 5.
							if(selectedFaceNode1 < selectedFaceNode2){
								edgeArray.Add(selectedFaceNode1);
								edgeArray.Add(selectedFaceNode2);
							}else{
								edgeArray.Add(selectedFaceNode2);
								edgeArray.Add(selectedFaceNode1);
							}
							
							selectedFaceNode1 = -1;
							selectedFaceNode2 = -1;
							changed = true;
							isChanged = true;
						}

						// A box selection finishes on mouse up; a box whose start equals its end
						// selects nothing, and both corners return to zero so DrawSelection stops
						// drawing it.
						if(m_SelectionStart != Vector2.zero){
							m_SelectionEnd = transformedMousePosition;
							if(m_SelectionStart != m_SelectionEnd)OQOCDQDQDC();
							m_SelectionStart = Vector2.zero;
							m_SelectionEnd = Vector2.zero;

						}
						
						Event.current.Use();
					}
					//Left mouse drag & single node selected: Drag the selected node
					else if (Event.current.type == EventType.MouseDrag && selectedNode != -1  && mousePos.x > 0 && mousePos.y > 20)
					{
						//Move single node
						Vector2 j = transformedMousePosition + dragOffset;
						// The primary node is moved to the graph position under the cursor plus
						// dragOffset.
						Vector2 v = points[selectedNode];
						Vector2 t = v-j;
						points[selectedNode] = points[selectedNode] - t;
						
						//Clamp the node to its neighbours
						float xVal = points[selectedNode].x;
						// Outside lane-offset mode and without the crossings editor, the node may
						// not pass its neighbours along x; e.g. with x values 0.1, 0.4 and 0.9,
						// dragging the middle node to 0.95 stops it at 0.9.
						if (selectedNode > 0 && customCrossingsEditor == null && !textureInfoFlag)
							if (xVal < points[selectedNode - 1].x)
								xVal = points[selectedNode - 1].x;
						if (selectedNode < points.Count - 1 && customCrossingsEditor == null && !textureInfoFlag)
							if (xVal > points[selectedNode + 1].x)
								xVal = points[selectedNode + 1].x;
						
						// Lane-offset mode expects four nodes kept in the x order 0, 1, 3, 2; each
						// one is clamped between the nodes before and after it in that order.
						if(textureInfoFlag)
						{
							if(selectedNode == 0)
							{
								if(xVal > points[1].x)xVal = points[1].x;
							}
							else if(selectedNode == 1)
							{
								if(xVal < points[0].x)xVal = points[0].x;
								else if(xVal > points[3].x)xVal = points[3].x;
							}
							else if(selectedNode == 3)
							{
								if(xVal < points[1].x)xVal = points[1].x;
								else if(xVal > points[2].x)xVal = points[2].x;
							}
							else if(selectedNode == 2)
							{
								if(xVal < points[3].x)xVal = points[3].x;
							}
						}
						else
						{
							
						}
						//Clamp X position
						if(xVal < 0)xVal = 0;
						// x is held in 0..1 and the node is then rewritten with y = 0, so UV nodes
						// only slide along the bottom line of the unit strip.
						if(xVal > 1)xVal = 1;

						//Reattach clamped UV
						points[selectedNode] = new Vector2(xVal,0);
						
						//Update Corners UV
						if(cornerScr != null){
							// The same index in each linked UV list receives the new value, so
							// these lists must be at least as long as points.
							if(cornerScr.sidewalkUVs.Count > 0)cornerScr.sidewalkUVs[selectedNode] = xVal;
						}
						if(crossingElement != null){
							if(crossingElement.roadShapeUVY.Count > 0){
								crossingElement.roadShapeUVY[selectedNode] = xVal;
								if(customCrossingsEditor != null){
									if(customCrossingsEditor.roadType != null){
										// Both road-type UV lists get fresh copies of the
										// crossing's UVs rather than shared references, and the
										// timestamp update marks the road type as changed.
										customCrossingsEditor.roadType.roadShapeUVs = new List<float>(crossingElement.roadShapeUVY);
										customCrossingsEditor.roadType.roadShapeUVs2 = new List<float>(crossingElement.roadShapeUVY);
										customCrossingsEditor.roadType.UpdateTimestamp();
									}
								}
							}
						}

						//Update Object UV
						if(objectEditor1 != null && !textureInfoFlag){
							objectEditor1.uvs[selectedNode] = xVal;
						}
						//Update Roadtype UV
						if(roadType != null){
							// roadType's UV list is written directly, then ERRoadTools.OCQOCCDOQO
							// is called with it whenever ERRoadTools.rtg is set.
							roadType.roadShapeUVs[selectedNode] = xVal;
							if(EasyRoads3Dv3.ERRoadTools.rtg != null)EasyRoads3Dv3.ERRoadTools.OCQOCCDOQO(roadType); // <-- update the mesh
						}
						
						//Update SideWalk UV
						if(sideWalk != null){
							// Sidewalk UVs follow the node; ERSideWalkVecs.OQQCOCCCOQ is called
							// only when ERSideWalkVecs.sidewalk is set.
							sideWalk.sidewalkUVs[selectedNode] = xVal;
							if(ERSideWalkVecs.sidewalk != null){
								ERSideWalkVecs.OQQCOCCCOQ(baseScript,sideWalk,ERSideWalkVecs.sidewalk,null,-1,0f);
							}
						}
						
						//Update Base script selectedRoad
						if(textureInfoFlag && baseScript)
						{
							// Nodes 2 and 3 are stored as 1 − x, measured from the right edge;
							// e.g. node 3 dragged to 0.8 sets selectedRoadRightOffset to 0.2.
							if(selectedNode == 0)baseScript.selectedRoadLeftInnerOffset = xVal;
							else if(selectedNode == 1)baseScript.selectedRoadLeftOffset = xVal;
							else if(selectedNode == 2)baseScript.selectedRoadRightInnerOffset = 1 - xVal;
							else if(selectedNode == 3)baseScript.selectedRoadRightOffset = 1 - xVal;
						}
						
						// Afterwards the owning crossing or roundabout script is told to refresh;
						// crossingscr takes precedence when both are set.
						if(crossingscr != null)crossingscr.UpdateTerrainSplatmap(false,false);
						else if(roundaboutscr != null)
						{
							roundaboutscr.ODQQDDOQDD();
							roundaboutscr.OCOQQCDODQ();
							roundaboutscr.OOQCDQQCOO();
						}
						else if(crossingElement != null)
						{
							
						}
						
						Event.current.Use();
						Event.current.Use();
						
						
					}//Scroll wheel
					else if(Event.current.type == EventType.ScrollWheel || (Event.current.type == EventType.MouseDrag && Event.current.alt) || (Event.current.button == 1 && Event.current.type == EventType.mouseDrag) || (mouseEvent && Event.current.command))
					{
						//Zoom
						
						Vector2 z = container;
						// This zoom keeps globalOffset unchanged, so it scales around the graph
						// origin's pixel rather than the cursor; drags that no earlier branch
						// takes, such as a right-button drag with no node selected, end up here.
						container = container * (1.0f - Event.current.delta.y * 0.01f);
						container.x = Mathf.Clamp(container.x, 0.02f, 10000.0f);
						container.y = -container.x;
						// Blend corners are cached in pixel space, so they are recomputed after
						// every zoom or pan.
						OCCQCQQOCQ();

						Event.current.Use();
	
					}
					// Mouse drag without a selected node or edge: pan the view or extend the selection rectangle
					else if (Event.current.type == EventType.MouseDrag && selectedNode == -1 && selectedEdge == -1 && mousePos.x > 0 && mousePos.y > 3)
					{
						//Drag empty space
						if(!Event.current.shift){
							Vector2 delta = Vector2.zero;
							Vector2 j = transformedMousePosition + dragOffset;
							if(oldPoint != Vector2.zero)
							{
								delta = j - oldPoint;
								
							}
							oldPoint = j;
							
							// Dragging empty space pans by the raw pixel delta; with shift held it
							// extends the box selection instead.
							globalOffset += Event.current.delta;
						}
						else{
							m_SelectionEnd = transformedMousePosition;
						}
						OCCQCQQOCQ();
						Event.current.Use();
						
					}
					// Shift drag with a selected node: extend the selection rectangle
					// ---
					else if (Event.current.type == EventType.MouseDrag && selectedNode != -1 && Event.current.shift && m_SelectionStart != Vector2.zero && mousePos.x > 0 && mousePos.y > 3)
					{
						// Shift-drag extends an existing box selection even while a node is
						// selected, so the node is not moved.
						m_SelectionEnd = transformedMousePosition;

						Event.current.Use();
						
					}

					// Delete key: remove the selected nodes or edge
					// ---
					else if ((Event.current.type == EventType.keyDown && (Event.current.keyCode == KeyCode.Backspace || Event.current.keyCode == KeyCode.Delete)) || (Event.current.type == EventType.ExecuteCommand && Event.current.commandName == "Delete")) {
						if(selectedNode == 10000 && selObjectShapeItem == 10000)
						{
							// offSetNode counts the nodes already removed in this pass.
							int offSetNode = 0;
							ArrayList tmpEdgeArray = new ArrayList();
   
							bool isFace = false;
							int edgeHitCount = 0;
							int hitBase = 0;
							int hit = 0;
							int hit2 = 0;
							int hit3 = 0;
							int hit4 = 0;
							isFace = false;
							

							for(int sn = 0; sn < selectedNodes.Count; sn++)
							{
								// Because selectedNodes is ascending, each earlier removal has
								// moved later nodes down by one; subtracting offSetNode turns the
								// stored index into the current one.
								int node = selectedNodes[sn] - offSetNode;
								points.RemoveAt(node);
								//Iterate the smooth container
								smoothArray.RemoveAt(node);
   
								tmpEdgeArray.Clear();
								edgeHitCount = 0;
								hit = 0;
								hit2 = 0;
								hit3 = 0;
								hit4 = 0;
								isFace = false;
								// Edges that do not touch the removed node are kept, with indices
								// above it shifted down by one; edges that touch it are dropped,
								// and the other ends of up to two of them are remembered in hit3
								// and hit4.
								for(int i = 0; i < edgeArray.Count; i+= 2)
								{
									hit = (int)edgeArray[i];
									hit2 = (int)edgeArray[i+1];
									
									//Not the removed node
									if(hit != node && hit2 != node)
									{
										if(hit < node)tmpEdgeArray.Add(hit);
										else tmpEdgeArray.Add(hit-1);
										
										if(hit2 < node)tmpEdgeArray.Add(hit2);
										else tmpEdgeArray.Add(hit2-1);
									}
									//Got the removed node in an edgeArray
									else
									{
										edgeHitCount++;
										if(hit != node)
										{
											if(hit > node)hit -= 1;
											if(edgeHitCount == 1)hit3 = hit;
											else hit4 = hit;
										}
										else{
											if(hit2 > node)hit2 -= 1;
											if(edgeHitCount == 1)hit3 = hit2;
											else hit4 = hit2;
										}
									}
								}
								// A node joined by exactly two edges is bridged, so its two
								// neighbours get a direct edge. Example: edges [0,1, 1,2] with
								// node 1 removed yield [0,1], joining old nodes 0 and 2 (now 0 and
								// 1).
								if(edgeHitCount == 2){
									tmpEdgeArray.Add(hit3);
									tmpEdgeArray.Add(hit4);
								}
								
								edgeArray.Clear();
								edgeArray.AddRange(tmpEdgeArray);
								
								
								offSetNode++;
							}
							selectedNode = -1;
							

							// The crossings editor is told that no UV node is primary any more.
							if(customCrossingsEditor != null){
								customCrossingsEditor.selectedUVNode = selectedNode;
								customCrossingsEditor.guiEditor.Repaint();
							}
							selectedNodes.Clear();
							changed = true;
							isChanged = true;
							Event.current.Use();
							
						}
						if(selectedEdge != -1 ) // If an edge was selected at the time of deletion...
						{
							//Remove the current edge
							edgeArray.RemoveAt(selectedEdge);
							// selectedEdge is the list position of an edge's first index, so
							// removing at that position twice drops both ends of the pair.
							edgeArray.RemoveAt(selectedEdge);
							
							selectedEdge = -1;
							changed = true;
							isChanged = true;
							
							Event.current.Use();
						}
					}
					
					
					
					//Some event handlers for view
					// Frame the curve with the z key
					// Return to original view with the r key.
					else if (Event.current.keyCode == KeyCode.R) // This key resets the view
					{
						// R restores the stored pan and zoom; it tests only keyCode, so it reacts
						// to any event that carries that key.
						globalOffset = viewpaneGlobalInfo;
						container = viewpaneGlobalSource;
						Event.current.Use();
					}
					else if (Event.current.keyCode == KeyCode.Z) // This key frames the current curve
					{
						//Frame selected with z
						FrameSelected(rect);
			
						Event.current.Use();
					}
					else if (Event.current.type == EventType.ExecuteCommand && Event.current.commandName == "FrameSelected")
					{
						// The editor's FrameSelected command has the same effect as the Z key,
						// fitting the view around points.
						FrameSelected (rect);
						Event.current.Use();
					}
					else if(selectedNode != -1 && (Event.current.keyCode == KeyCode.UpArrow || Event.current.keyCode == KeyCode.DownArrow || Event.current.keyCode == KeyCode.LeftArrow || Event.current.keyCode == KeyCode.RightArrow))
					{ 

					}
					else if(addEdge && selectedFaceNode1 != -1)
					{
						// While an edge is being added, any other event moves the rubber-band end
						// to the cursor's graph position.
						addFaceP2Vec = transformedMousePosition;
						Event.current.Use();
					}
				}
			}
			

			// The area and the GUI colour saved at the start are restored on every path, since the
			// repaint code changes GUI.color.
			GUILayout.EndArea ();
			GUI.color = tmp;
			return changed;

		}

		/// <summary>
		/// Transform this instance.
		/// </summary>
		public Matrix4x4 transform
		{ 
			get
			{ 
				// Built on every access: pixel = globalOffset + graph × container, with
				// container.y negative so y is flipped. Example: offset (100, 300) and scale 100
				// map graph (1, 1) to pixel (200, 200).
				Matrix4x4	m = Matrix4x4.TRS(globalOffset, Quaternion.identity, new Vector3(container.x, container.y, 1.0f));
				return m;
			}
		}
		
		/// <summary>
		/// Gets the visible bounds.
		/// </summary>
		/// <returns>The visible bounds.</returns>
		/// <param name="m_RectVis">M_ rect vis.</param>
		private Rect GetVisibleBounds(Rect m_RectVis)
		{
			// The inverse of transform applied to the pane's corners: x and width come from the
			// left edge and y from the bottom edge, so the result is the visible graph area with a
			// positive height.
			Rect graphRect = new Rect(-globalOffset.x / container.x,
			                          -(globalOffset.y - m_RectVis.height) / container.y,
			                          m_RectVis.width / container.x,
			                          m_RectVis.height / -container.y);
			return graphRect;
		}
		
		/// <summary>
		/// Gets the transformed mouse delta.
		/// </summary>
		/// <value>The transformed mouse delta.</value>
		private Vector2 transformedMouseDelta
		{ 
			// Deltas are converted with the inverse matrix's vector form, which ignores
			// globalOffset and only undoes the scale and the y flip.
			get { return transform.inverse.MultiplyVector(Event.current.delta); }
		}

		/// <summary>
		/// Gets the transformed mouse position.
		/// </summary>
		/// <value>The transformed mouse position.</value>
		private Vector2 transformedMousePosition
		{ 
			// The cursor's pixel position mapped through the inverse transform into graph units.
			get { return transform.inverse.MultiplyPoint(Event.current.mousePosition); }
		}

		/// <summary>
		/// Gets the tangent scale.
		/// </summary>
		/// <returns>The tangent scale.</returns>
		private Vector2 GetTangentScale()
		{ 
			// 50 pixels expressed in graph units along each axis; at 100 px per unit this gives
			// (0.5, 0.5).
			return new Vector2(50.0f / Mathf.Abs(container.x), 50.0f / Mathf.Abs(container.y));
		}
		
		//Handle Getting / Setting of a particular node/vertice of a certain shape
		//*****************************
		
		/// <summary>
		/// Finds the closest node.
		/// </summary>
		/// <returns>The closest node.</returns>
		/// <param name="moussePos">Mousse position.</param>
		/// <param name="outDist">Out dist.</param>
		/// <param name="selShape">Sel shape.</param>
		public int FindClosestNode(Vector2 moussePos , out float outDist, out int selShape)
		//-----------------------------------
		
		{
			//Find the closest node to mouse pos
			float closestDist = Mathf.Infinity;
			int closestIndex = -1;
			// The returned index can come from points or from stageVecs; callers cannot tell which
			// from the return value alone.
			selShape = selectedShape;
			
			ArrayList arr;
			
			int i;
			int si = selObjectShape;
			int so = selObjectShapeItem;
			int oldtraceObjectInt = traceObjectInt;

				// selObjectShape and selObjectShapeItem are cleared before the search and set
				// again only when something is found, so this method also changes what DrawCurve
				// highlights.
				selObjectShapeItem = -1;
				selObjectShape = -1;
			string nameOfFoundObj = "";
			string nameOfFoundObj2 = "";
				Vector2[] v2Arr = null;
			float dist;

				for(i = 0; i < points.Count; i++)
				{
					dist = Vector2.Distance(points[i],moussePos);
					// With <=, equal distances go to the later index. Each closer point also
					// becomes selectedNode, so after the loop selectedNode is the nearest point
					// even when a stage vertex wins below.
					if(dist <= closestDist)
					{
						closestDist = dist;
						closestIndex = i;
						selObjectShapeItem = 0;
						traceObjectInt = 0;
						nameOfFoundObj = "Start Object";

						selectedNode = i;
						
					}
				}

				if(v2Arr != null)
				{
					for(i = 0; i < v2Arr.Length; i++)
					{
						dist = Vector2.Distance(v2Arr[i],moussePos);
						if(dist <= closestDist)
						{
							closestDist = dist;
							closestIndex = i;
							selObjectShapeItem = so;
							selObjectShape = si;
							selShape = si;
							traceObjectInt = so;
							nameOfFoundObj = nameOfFoundObj2;
	
						}
					}
				}
				
				OOCOQDQDOC(nameOfFoundObj,ref traceObjectInt);
				
				for(int g = 0; g < stageVecs.Length; g++)
				{
					Vector2 c = stageVecs[g];
					dist = Vector2.Distance(c,moussePos);
					// A stage vertex wins when it is strictly closer, when it ties and its index
					// equals selectedNode, or when it is within 0.03 of the best so far while
					// selObjectShapeItem is not -1; that last allowance lets stage vertices beat a
					// nearby UV node. Example: a UV node at 0.10 and a stage vertex at 0.12 give
					// 0.12 ≤ 0.13, so the stage vertex is returned.
					if((dist < closestDist || (dist == closestDist && selectedNode == g)) || (dist <= closestDist + 0.03 && selObjectShapeItem != -1))
					{


						if(dist == closestDist || dist != closestDist)
						{
							closestDist = dist;
							closestIndex = g;
							// Once a stage vertex wins, selObjectShapeItem returns to -1, so the
							// 0.03 allowance no longer applies to later stage vertices, and
							// traceObjectInt goes back to its value on entry.
							selObjectShapeItem = -1;
							selObjectShape = -1;
							traceObjectInt = oldtraceObjectInt;
							
						}
					}
				}
				
				//Give back the calculations
				outDist = closestDist;
				
				//Return the node that's closest to the mouse position
				return closestIndex ;
				
	
		}

		/// <summary>
		/// Finds the closest node extern.
		/// </summary>
		/// <returns>The closest node extern.</returns>
		/// <param name="moussePos">Mousse position.</param>
		/// <param name="outDist">Out dist.</param>
		public Vector2 FindClosestNodeExt(Vector2 moussePos , out float outDist)
		//-----------------------------------
		
		{
			//Find the closest node to mouse pos
			float closestDist = Mathf.Infinity;
			// Looks for a snap target: the nearest node of any shape apart from the node being
			// dragged, and the nearest vertex of every drawn start, end and connection object.
			// With nothing to search it returns Vector2.zero and outDist stays infinite.
			Vector2 closestPos = Vector2.zero;
			
			ArrayList arr;

			int i;
			
			
			for(int p = 0; p < pointsContainer.Count; p++)
			{
				arr = (ArrayList)pointsContainer[p];
				
				for(i = 0; i < arr.Count; i++)
				{
					Vector2 c = (Vector2)arr[i];
					float dist = Vector2.Distance(c,moussePos);
					// The primary node of the selected shape is skipped so a dragged node cannot
					// snap to itself.
					if(dist < closestDist && (p != selectedShape || i != selectedNode))
					{
						closestDist = dist;
						closestPos = c;
	
					}
				}
			}
			
			for(int z = 0; z < objectSettingsArray.Count; z++)
			{
				ObjectSettingsClass el = (ObjectSettingsClass)objectSettingsArray[z];
				// Object vertices are candidates only when their draw flag is on and their array
				// exists.
				if(el.drawStartObject && el.startVecs != null)
				{
					for(i = 0; i < el.startVecs.Length; i++)
					{
						float dist = Vector2.Distance(el.startVecs[i],moussePos);
						if(dist < closestDist)
						{
							closestDist = dist;
							closestPos = el.startVecs[i];

						}
					}
				}
				if(el.drawEndObject && el.endVecs != null)
				{
					for(int i2 = 0; i2 < el.endVecs.Length; i2++)
					{
						float dist = Vector2.Distance(el.endVecs[i2],moussePos);
						if(dist < closestDist)
						{
							closestDist = dist;
							closestPos = el.endVecs[i2];

						}
					}
				}
				
				if(el.drawConnectionObject && el.connectionVecs != null)
				{
					for(int j2 = 0; j2 < el.connectionVecs.Length; j2++)
					{
						float dist = Vector2.Distance(el.connectionVecs[j2],moussePos);
						if(dist < closestDist)
						{
							closestDist = dist;
							closestPos = el.connectionVecs[j2];
						}
					}
				}
			}
				
				//Give back the calculations
				outDist = closestDist;
				
				//Return the node that's closest to the mouse position
				return closestPos;
				
	
		}
		
		/// <summary>
		/// Finds the insert node.
		/// </summary>
		/// <returns>The insert node.</returns>
		/// <param name="moussePos">Mousse position.</param>
		public int FindInsertNode(Vector2 moussePos)
		//-----------------------------------
		
		{
			//Find the closest node to mouse pos
			float closestDist = Mathf.Infinity;
			int closestIndex = -1;

			
			// Every consecutive pair of points is scored by the sum of the mouse's distances to
			// both ends; the lowest sum wins, and the index of the pair's second point is
			// returned, or -1 when there are fewer than two points.
			for(int i = 0; i < points.Count-1; i++)
			{
				Vector2 c = points[i];
				Vector2 c2 = points[i+1];
				float dist = Vector2.Distance(c,moussePos)+Vector2.Distance(c2,moussePos);
				if(dist < closestDist)
				{
					closestDist = dist;
					// Example: points (0,0), (1,0) and (5,0) with the mouse at (0.5, 0.1) score
					// about 1.02 and 5.01, so 1 is returned.
					closestIndex = i+1;
				}
				
			}
			
				//Return the node that's closest to the mouse position
				return closestIndex ;
		}
		
		
		//HANDLE GIZMO VIEW
		//********************************
		
		/// <summary>
		/// Draws the grid.
		/// </summary>
		/// <param name="pixelRect">Pixel rect.</param>
		private void DrawGrid(Rect pixelRect)
		//-------------------------------------
		
		{
			
			// The visible graph area decides which grid lines exist; scaleX equals pixels per
			// graph unit.
			Rect graphRect = GetVisibleBounds(pixelRect);
			float scaleX = pixelRect.width / graphRect.width;
			
			//Grid size
			float[] vals = new float[]{0.001f,0.0025f,0.005f,0.01f,0.025f,0.05f,0.1f,0.2f,0.5f,1,2,5,10,20,50,100,200,500,1000,2000,5000,10000};
			
			
			//Get the right denominator
			float denominator = vals[0];
			// vals is ascending, so the last value whose spacing is under 75 pixels wins. Example:
			// at 214 px per unit, 0.2 gives 43 px and 0.5 gives 107 px, so lines are 0.2 apart; if
			// even 0.001 spans 75 px or more, 0.001 stays.
			for(int i = 0; i < vals.Length; i++){
				if(scaleX * vals[i] < 75){
					denominator = (float)vals[i];
				}
			}
			
			// Every fifth line is a labelled major line, and the line through zero is drawn in the
			// axis colour.
			int numpoints = 5;
			
			GUI.color = gridLabelColor;
			
			// Starting one step left of the visible edge makes sure a partly visible column still
			// gets its line.
			for(int i = Mathf.FloorToInt(graphRect.xMin/denominator) -1;  i < graphRect.xMax/denominator; i++)
			{
				float val = (float)(i*denominator);
				//Draw labelled lines
				if(i % numpoints == 0)
				{

					// Vertical line labels sit 20 pixels above the bottom of the pane, in
					// fixed-point format.
					Vector2 point = Transform(new Vector2(val,graphRect.yMin));
					GUI.Label(new Rect(point.x, point.y-20, 50, 20),string.Format("{0:F}",val));
					
					//Main center
					if(i == 0)Handles.color = verticalAxisColor ;
					else Handles.color = majorGridColor ;
				}
				else
					Handles.color = minorGridColor ;
				DrawLine(new Vector2(val,graphRect.yMin),new Vector2(val,graphRect.yMax));
			}
			
			
			Handles.color = gridLineColor ;
			// Horizontal lines run one step past the top edge; their labels sit 10 pixels to the
			// right of the left edge.
			for(int j = Mathf.FloorToInt(graphRect.yMin/denominator);  j < graphRect.yMax/denominator +1; j++)
			{
				float val = (float)(j*denominator);
				
				//Draw labelled lines
				if(j % numpoints == 0)
				{

					Vector2 point = Transform(new Vector2(graphRect.xMin,val));
					GUI.Label(new Rect(point.x + 10, point.y, 50, 20),string.Format("{0:F}",val));
					
					//Main center
					if(j == 0)Handles.color = horizontalAxisColor ; 
					else Handles.color = majorGridColor ; 
				}
				else
					Handles.color = minorGridColor ; 
				
				DrawLine(new Vector2(graphRect.xMin,val),new Vector2(graphRect.xMax,val));
			}
		}
		
		/// <summary>
		/// Draws the object edges.
		/// </summary>
		/// <param name="vecs">Vecs.</param>
		/// <param name="faces">Faces.</param>
		/// <param name="c">C.</param>
		private void DrawObjectEdges(Vector2[] vecs, int[] faces, Color c)
		//-------------------------------------
		{
			// faces is a flat list of index pairs into vecs; each pair becomes one line in colour
			// c after mapping to pixels, and an odd trailing index is ignored.
			for(int i = 0; i < faces.Length-1 ; i+=2)
			{
				Vector2 lhs = vecs[faces[i]];
				Vector3 currPoint = new Vector3(lhs.x,lhs.y, 0.0f);;
				Vector2 rhs = vecs[faces[i+1]];
				Vector3 nextPoint = new Vector3(rhs.x,rhs.y, 0.0f);
					Debug.Log(Handles.color);
					Handles.color = c;
					Handles.DrawLine (transform.MultiplyPoint(currPoint), transform.MultiplyPoint(nextPoint));

			}
		}
		
		/// <summary>
		/// Draws the curve.
		/// </summary>
		private void DrawCurve()
		//-------------------------------------
		
		{
			// -----------------------
			float granularity = 0.05f;
			float thickness = 0.00001f;
			Vector3 currPoint = Vector3.zero;;
			Vector3 nextPoint = Vector3.zero;;

			Handles.color = m_CurveColor;
			Vector2 [] highlightedVecs = null;
			int [] highlightedEdges = null;
			
			//Draw Objects
			for(int i = 0; i < objectSettingsArray.Count; i++)
			{
				// Each shape's start, end and connection outlines are drawn in the faint edge
				// colour when their arrays exist and the matching view flag is on; the outline
				// matching selObjectShape and selObjectShapeItem (0 start, 1 end, 2 connection) is
				// kept for a second pass.
				ObjectSettingsClass os = objectSettingsArray[i];
				
				//If the start object is set and should be visible
				if(os.startVecs != null && os.startEdges != null && drawStartObject)
				{
					if(selObjectShape == i && selObjectShapeItem == 0)
					{
						highlightedVecs = os.startVecs;
						highlightedEdges = os.startEdges;
					}
					else DrawObjectEdges(os.startVecs,os.startEdges,objectEdgeColor);

				}
				
				//If the end object is set and should be visible
				if(os.endVecs != null && os.endEdges != null && drawEndObject)
				{
					if(selObjectShape == i && selObjectShapeItem == 1)
					{
						highlightedVecs = os.endVecs;
						highlightedEdges = os.endEdges;
					}
					DrawObjectEdges(os.endVecs,os.endEdges,objectEdgeColor);
				}

				//If the connection object is set and should be visible
				if(os.connectionVecs != null && os.connectionEdges != null && drawConnectionObject)
				{
					if(selObjectShape == i && selObjectShapeItem == 2)
					{
						highlightedVecs = os.connectionVecs;
						highlightedEdges = os.connectionEdges;
					}
					DrawObjectEdges(os.connectionVecs,os.connectionEdges,objectEdgeColor);
				}
			}
			
			// The highlighted outline is drawn after all the others so it lies on top.
			if(highlightedVecs != null)DrawObjectEdges(highlightedVecs,highlightedEdges,highlightedObjectColor);
			
			ArrayList fullTriangleVecs = new ArrayList();
			ArrayList fullTriangleEdges = new ArrayList();
			
			// Draw edges
			bool proceed = false;
			Vector3 firstPoint = Vector3.zero;
			Vector3 lastPoint = Vector3.zero;

			proceed = false;
			Vector2[] vecs = stageVecs;
			Vector2[] vecs2 = tmpStageOuterVecs;
			int[] eds =  meshEdges;
			
			// Tab 1 swaps in the selected connection's road shape and sideways edges and skips
			// drawing the UV nodes.
			if(selectedViewTab == 1){
				vecs = crossingElements[selectedConnection].roadShapeVecs.ToArray();
				vecs2 = crossingElements[selectedConnection].roadShapeVecs.ToArray();
				eds = sidewaysEdges.ToArray();
			}else{
				Vector3 draggedPoint = Vector3.zero;
			//Draw points
			for(int i = 0; i < points.Count;i++)
			{
				//Draw edge points
				Vector2 lhs = points[i];
				// Each UV node is drawn as a 5-pixel black disc at (x, y) with a line up to (x,
				// 1), marking its column in the unit strip.
				currPoint = new Vector3(lhs.x,lhs.y, 0.0f);
				Vector2 pos = transform.MultiplyPoint(currPoint);
				Handles.color = Color.black;
				if(i == selectedNode)draggedPoint = new Vector3(pos.x,pos.y, 0.0f);

					Handles.DrawSolidDisc (new Vector3(pos.x,pos.y, 0.0f), Vector3.forward, (5));
					Handles.color = Color.black;

				//Draw edges
				if(i < points.Count)
				{
					nextPoint = new Vector3(lhs.x,1, 0.0f);
					Handles.DrawLine (transform.MultiplyPoint(currPoint), transform.MultiplyPoint(nextPoint));
				}
			}
			// The primary node is painted again in green after the loop, so later discs do not
			// hide it.
			if(selectedNode != -1)
			{
					Handles.color = selectedNodeColor;
					Handles.DrawSolidDisc (draggedPoint, Vector3.forward, 5);
			}
			}
			//Draw face edges
			if(vecs2.Length > 0)
			{
				// Outer stage vertices are drawn as 3-pixel discs; a vertex is green when its mesh
				// index is among the selected connection's connectionVecInts, or when its position
				// equals selectedFaceNode1 or selectedFaceNode2.
				for(int i = 0; i < vecs2.Length;i++)
				{
				
					Vector2 lhs = vecs2[i];
					float point1X = lhs.x;
					float point1Y = lhs.y;
					
					currPoint = new Vector3(point1X,point1Y, 0.0f);
					if(i == 0)firstPoint = currPoint;
					lastPoint = currPoint;
					
					Vector2 pos = transform.MultiplyPoint(currPoint);
					Handles.color = Color.black;
				    
					if(crossingElements.Count > 0 && selectedConnection != -1)
					{
						//If this node belongs to the current block
						for (int i2 = 0; i2 < crossingElements[selectedConnection].connectionVecInts.Count; i2++)
						{
							// stageVecInts[i] is the mesh index of outer vertex i, so this needs
							// stageVecInts to be at least as long as vecs2.
							if(crossingElements[selectedConnection].connectionVecInts[i2] == stageVecInts[i])Handles.color = selectedNodeColor;
 						}
					}

					//If the node is selected to form a new face
					if(selectedFaceNode1 == i || selectedFaceNode2 == i)
					{
						//Make it show in highlight
						Handles.color = selectedNodeColor;
					}
					

					Handles.DrawSolidDisc(new Vector3(pos.x,pos.y, 0.0f), Vector3.forward, (3));
					
						Handles.color = Color.black;
					
				}
				
				// Edges come as index pairs into vecs; firstPoint and lastPoint track the first
				// and the last edge start for the closing line.
				for(int i = 0; i < eds.Length-1 ; i+=2)
				{
					Vector2 lhs = vecs[eds[i]];
					float point1X = lhs.x;
					float point1Y = lhs.y;
					
					currPoint = new Vector3(point1X,point1Y, 0.0f);
					if(i == 0)firstPoint = currPoint;
					lastPoint = currPoint;
					
					Vector2 rhs = vecs[eds[i+1]];
					
		
					float axisYVal = thickness;
				
					
					float point2X = rhs.x;
					float point2Y = rhs.y;
					
					nextPoint = new Vector3(point2X,point2Y, 0.0f);
					
					// selectedEdge holds a list position, so it is compared with i, the position
					// of the pair's first index.
					if(i == selectedEdge)Handles.color = selectedNodeColor;
					else Handles.color = Color.black;
					
					
					Handles.DrawLine (transform.MultiplyPoint(currPoint), transform.MultiplyPoint(nextPoint));
					
				}
			}
			
			//Draw Blendpoints
			if(crossingElements.Count > 0 && selectedConnection != -1)
			{
					// The blend area is drawn only once OCCQCQQOCQ has produced its four pixel
					// corners.
					if(crossingElements[selectedConnection].blendCornerPointsTransformed.Count == 4)
					{
						Handles.color = selectionColor;
						Handles.DrawSolidRectangleWithOutline(crossingElements[selectedConnection].blendCornerPointsTransformed.ToArray(),new Color(1f,1f,1f,0.2f),Color.white);
						Vector2 blendPoint = Vector2.zero;
						
						for (int i2 = 0; i2 < crossingElements[selectedConnection].blendCornerPointInts.Count; i2++)
						{
							// Each blend vertex is shaded by its weight, from black at 0 to white
							// at 1; blendCornerPointInts index stageVecs, so the dots follow
							// rotation and blending.
							Handles.color = Color.Lerp(Color.black,Color.white , crossingElements[selectedConnection].blendCornerPointWeights[i2]);
							blendPoint.x = stageVecs[crossingElements[selectedConnection].blendCornerPointInts[i2]].x;
							blendPoint.y = stageVecs[crossingElements[selectedConnection].blendCornerPointInts[i2]].y;
							Vector2 pos = transform.MultiplyPoint(new Vector3(blendPoint.x,blendPoint.y, 0.0f));
							
							Handles.DrawSolidDisc(new Vector3(pos.x,pos.y, 0.0f), Vector3.forward, (3));
						}
					}
					
					//Draw the control point
					Handles.color = selectedNodeColor;
					// The control point is stored in graph units and drawn in green, whether or
					// not blend corners exist.
					Vector2 blendPoint2 = crossingElements[selectedConnection].controlPoint;
					Vector2 pos2 = transform.MultiplyPoint(new Vector3(blendPoint2.x,blendPoint2.y, 0.0f));
					Handles.DrawSolidDisc(new Vector3(pos2.x,pos2.y, 0.0f), Vector3.forward, (3));
			}
			
			
			
			//Draw closed line
			if(closed)
			{
				// The closing line joins firstPoint and lastPoint and is skipped when either of
				// them is the zero vector; it turns green when selectedEdge is 0.
				if(firstPoint != Vector3.zero && lastPoint != Vector3.zero){
					if(selectedEdge != 0)
						Handles.color = Color.black;
					else 
						Handles.color = selectedNodeColor;
					Handles.DrawLine (transform.MultiplyPoint(firstPoint), transform.MultiplyPoint(lastPoint));
				}
			}
			
		}
		
		/// <summary>
		/// Draws the selection.
		/// </summary>
		private void DrawSelection()
		//----------------------------------------------
		
		{
			Vector3 point0 = Vector3.zero;
			Vector3 point1 = Vector3.zero;
			Vector3 point2 = Vector3.zero;
			Vector3 point3 = Vector3.zero;
			
			
			// The four branches order the corners by drag direction so that m_Selection always
			// runs top-left, top-right, bottom-right, bottom-left with graph y up; e.g. dragging
			// from (0, 2) to (3, 1) gives (0,2), (3,2), (3,1), (0,1).
			if( m_SelectionStart.x < m_SelectionEnd.x && m_SelectionStart.y > m_SelectionEnd.y)
			{
				point0 = new Vector3(m_SelectionStart.x,m_SelectionStart.y,0.0f);
				point1 = new Vector3(m_SelectionEnd.x,m_SelectionStart.y,0.0f);
				
				point2 = new Vector3(m_SelectionStart.x,m_SelectionEnd.y,0.0f);
				point3 = new Vector3(m_SelectionEnd.x,m_SelectionEnd.y,0.0f);
			}
			else if( m_SelectionStart.x < m_SelectionEnd.x && m_SelectionStart.y < m_SelectionEnd.y)
			{
				point0 = new Vector3(m_SelectionStart.x,m_SelectionEnd.y,0.0f);
				point1 = new Vector3(m_SelectionEnd.x,m_SelectionEnd.y,0.0f);
				
				point2 = new Vector3(m_SelectionStart.x,m_SelectionStart.y,0.0f);
				point3 = new Vector3(m_SelectionEnd.x,m_SelectionStart.y,0.0f);
			}
			else if( m_SelectionStart.x > m_SelectionEnd.x && m_SelectionStart.y > m_SelectionEnd.y)
			{
				point0 = new Vector3(m_SelectionEnd.x,m_SelectionStart.y,0.0f);
				point1 = new Vector3(m_SelectionStart.x,m_SelectionStart.y,0.0f);
				
				point2 = new Vector3(m_SelectionEnd.x,m_SelectionEnd.y,0.0f);
				point3 = new Vector3(m_SelectionStart.x,m_SelectionEnd.y,0.0f);
			}
			else
			{
				point0 = new Vector3(m_SelectionEnd.x,m_SelectionEnd.y,0.0f);
				point1 = new Vector3(m_SelectionStart.x,m_SelectionEnd.y,0.0f);
				
				point2 = new Vector3(m_SelectionEnd.x,m_SelectionStart.y,0.0f);
				point3 = new Vector3(m_SelectionStart.x,m_SelectionStart.y,0.0f);
			}
		
			// This winding matters because OQOCDQDQDC tests each side with ODQDOOOOOO and relies
			// on the inside lying on the same side of every edge.
			m_Selection = new Vector3[4];
			m_Selection[0] = point0;
			m_Selection[1] = point1;
			m_Selection[2] = point3;
			m_Selection[3] = point2;
			
			// The pixel copy is only used for drawing; the graph-space corners stay in
			// m_Selection.
			Vector3[] m_SelectionTransformed = new Vector3[4];
			m_SelectionTransformed[0] = transform.MultiplyPoint(point0);
			m_SelectionTransformed[1] = transform.MultiplyPoint(point1);
			m_SelectionTransformed[2] = transform.MultiplyPoint(point3);
			m_SelectionTransformed[3] = transform.MultiplyPoint(point2);
			
			Handles.color = selectionColor;
			Handles.DrawSolidRectangleWithOutline(m_SelectionTransformed,new Color(1f,1f,1f,0.2f),Color.white);
		}

		/// <summary>
		/// Draws the point.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		private void DrawPoint(float x, float y)
		//------------------------------------
		
		{
			
			// Maps the graph point to pixels and draws a 3-pixel disc in the current Handles
			// colour.
			Vector3 pos = transform.MultiplyPoint(new Vector3(x, y, 0.0f)); // graph to viewpane
			Handles.DrawSolidDisc(new Vector3(pos.x,pos.y, 0.0f), Vector3.zero, 3);
		}
		
		/// <summary>
		/// Transform the specified lhs.
		/// </summary>
		/// <param name="lhs">Lhs.</param>
		private Vector2 Transform(Vector2 lhs)
		//-------------------------------------
		
		{
			// Graph-to-pixel mapping through transform, with z dropped.
			Vector3 pos = transform.MultiplyPoint(new Vector3(lhs.x,lhs.y, 0.0f));
			return (Vector2)pos;
		}
		
		/// <summary>
		/// Draws the line.
		/// </summary>
		/// <param name="lhs">Lhs.</param>
		/// <param name="rhs">Rhs.</param>
		private void DrawLine(Vector2 lhs, Vector2 rhs)
		//----------------------------------------------
		
		{
			// Both ends are mapped from graph units to pixels before the line is drawn in the
			// current Handles colour.
			Vector3 a = transform.MultiplyPoint(new Vector3(lhs.x, lhs.y, 0.0f));
			Vector3 b = transform.MultiplyPoint(new Vector3(rhs.x, rhs.y, 0.0f));
			Handles.DrawLine(a, b);
			
		}
		
		//@*******************************************************
		
		/// <summary>
		/// Gets the traced cross section vertices of a mesh.
		/// </summary>
		/// <returns>The vertices, or null when fewer than two were found.</returns>
		/// <param name="traceInt">Trace axis.</param>
		/// <param name="m_go">M_go.</param>
		public static ArrayList ProcessMesh(int traceInt, GameObject m_go)
		//-----------------------------------------------------
		{
			
			// A null object logs an error and returns null; otherwise the traced point list is
			// returned only when it has at least two points, so callers get null in both failure
			// cases.
			if(m_go != null)
			{
 
				ArrayList processArray = new ArrayList();
				
				processArray = OQODCOQQOO(traceInt, m_go);
				if(processArray.Count > 1)
				{
					
					
					return processArray;
				}
				else 
					return null;
				
			}
			Debug.LogError("None was selected > reset previously stored mesh data for this object!");
			return null;
			
		}
		
		//Mirror the given UVs
		/// <summary>
		/// Mirrors the U vs.
		/// </summary>
		public void MirrorUVs()
		//-----------------------------------------------------
		{
			// endInt is points.Count / 2 with integer division (5 points give 2), and the loop
			// runs up to it inclusive.
			int endInt = Mathf.RoundToInt(Mathf.Ceil((float)(points.Count / 2)));
			Vector2 mirrorVector;
			for(int i = 0; i <= endInt; i++)
			{
				mirrorVector = points[points.Count-1-i];
				if(cornerScr != null){
					// With a corner script, node n−1−i gets 1 minus node i's x in both points and
					// sidewalkUVs, and later steps read values already rewritten. Example: x
					// values 0, 0.2, 0.7, 1 become 0, 0.2, 0.8, 1.
					mirrorVector.x = cornerScr.sidewalkUVs[points.Count-1-i] = 1.0f - points[i].x;
				}else{
				}
				points[points.Count-1-i] = mirrorVector;
			}
			
			// crossingscr is called without a null check, so this method needs a crossing script.
			crossingscr.UpdateTerrainSplatmap(false,false);
		}
		
		//Convert to planar UVs the given UV's from the crossing elements road shape vertices
		/// <summary>
		/// Planars the U vs.
		/// </summary>
		public void PlanarUVs()
		//-----------------------------------------------------
		{
			// Scans the crossing element's road shape for its smallest and largest x.
			float minVal = 1000.0f;
			float maxVal = -1000.0f;
			
			for(int i = 0; i < crossingElement.roadShapeVecs.Count; i++)
			{
				if(crossingElement.roadShapeVecs[i].x < minVal)minVal = crossingElement.roadShapeVecs[i].x;
				if(crossingElement.roadShapeVecs[i].x > maxVal)maxVal = crossingElement.roadShapeVecs[i].x;
			}
			float length = maxVal- minVal;
			
			for(int i = 0; i < crossingElement.roadShapeVecs.Count; i++)
			{
				Vector2 tmpVec2 = points[i];
				// Each UV is the point's position across that range, e.g. x values −2, −1, 2 give
				// 0, 0.25, 1. points needs at least as many entries as roadShapeVecs, and equal x
				// values everywhere give a zero length and non-finite UVs.
				tmpVec2.x = (crossingElement.roadShapeVecs[i].x - minVal)/length;
				points[i] = tmpVec2;
				crossingElement.roadShapeUVY[i] = tmpVec2.x;
			}
			
			// The road type receives separate copies of the new UVs for both lists, then its
			// timestamp is updated.
			if(customCrossingsEditor != null)
			{
				if(customCrossingsEditor.roadType != null)
				{
					customCrossingsEditor.roadType.roadShapeUVs = new List<float>(crossingElement.roadShapeUVY);
					customCrossingsEditor.roadType.roadShapeUVs2 = new List<float>(crossingElement.roadShapeUVY);
					customCrossingsEditor.roadType.UpdateTimestamp();
				}
			}
		}
		
		//Convert to source UVs the given UV's from the StageShape
		/// <summary>
		/// Sources the U vs.
		/// </summary>
		public void SourceUVs()
		//-----------------------------------------------------
		{

			// Requires customCrossingsEditor with a valid selectedConnection; everything below
			// reads that editor's mesh arrays.
			ERCrossingElement crossingScript = customCrossingsEditor.crossingElements[customCrossingsEditor.selectedConnection];
			
			Vector2 vector;
			//Snap front
			for(int i = 0; i < crossingScript.connectionVecInts.Count; i++)
			{
				// First pass: for each connection vertex, every vertex of meshVecsV3 at the same
				// position writes its meshUVsV3 x into points and roadShapeUVY at that connection
				// index; when several match, the last one wins.
				Vector3 v3 = customCrossingsEditor.meshVecsV3[crossingScript.connectionVecInts[i]];

				for(int i2 = 0; i2 < customCrossingsEditor.meshVecsV3.Length; i2++)
				{

					if(v3 ==  customCrossingsEditor.meshVecsV3[i2])
					{

						vector = points[i];
						vector.x = crossingScript.roadShapeUVY[i] = customCrossingsEditor.meshUVsV3[i2].x;
						points[i] = vector;
						
						if(customCrossingsEditor.roadType != null){
							customCrossingsEditor.roadType.roadShapeUVs = new List<float>(crossingScript.roadShapeUVY);
							customCrossingsEditor.roadType.roadShapeUVs2 = new List<float>(crossingScript.roadShapeUVY);
							customCrossingsEditor.roadType.UpdateTimestamp();
						}
						
					}
				}
				
			}
			
			// The second pass reads UVs directly from the mesh shown by the crossings editor's
			// guiEditor.
			Mesh mesh = customCrossingsEditor.guiEditor.OCODQQQQOQ.GetComponent<MeshFilter>().sharedMesh;

			List<float> uvs2 = new List<float>();
			List<float> uvs22 = new List<float>();
			List<int> matches1 = new List<int>();
			List<int> matches2 = new List<int>();
			int n1 = -1;
			int n2 = -1;
			// For each consecutive pair of connection vertices, matches1 and matches2 collect
			// every full-mesh vertex at those two positions, and ProcessMatches picks one of each
			// that share a triangle.
			for(int i = 0; i < crossingScript.connectionVecInts.Count-1; i++)
			{
				Vector3 v3 = customCrossingsEditor.meshVecsV3[crossingScript.connectionVecInts[i]];
				Vector3 nextV3 = customCrossingsEditor.meshVecsV3[crossingScript.connectionVecInts[i+1]];
				
				//First node
				for(int i2 = 0; i2 < customCrossingsEditor.fullMeshVecsV3.Length; i2++)
				{
					// Only the first step fills matches1 directly; later steps reuse the previous
					// step's matches2.
					if(i == 0)
					{
						if(v3 ==  customCrossingsEditor.fullMeshVecsV3[i2])
						{
							matches1.Add(i2);
						}
					}
					if(nextV3 ==  customCrossingsEditor.fullMeshVecsV3[i2])
					{
						matches2.Add(i2);
					}
				}

				// When no shared triangle is found, n1 and n2 keep the values from the previous
				// step.
				ProcessMatches(matches1,matches2,mesh,ref n1, ref n2);
				// A first pair with no shared triangle has no UVs to read: the first pass's copy stands.
				if(n1 == -1) return;
				
				// uvs2 collects the start vertex of each pair and uvs22 the end vertex plus the
				// very first start, so positions that carry different UVs on either side of a pair
				// can end up differing between the two lists.
				uvs2.Add(mesh.uv[n1].x);
				if(i==0)uvs22.Add(mesh.uv[n1].x);
				uvs22.Add(mesh.uv[n2].x);
				// The end matches become the start matches of the next pair.
				matches1 = new List<int>(matches2);
				matches2.Clear();
				
			}
			
			//Finish the line
			uvs2.Add(mesh.uv[n2].x);
			// uvs2 is finished with the last pair's end UV, so both lists hold one UV per
			// connection vertex.
			crossingScript.roadShapeUVY = uvs2;
			crossingScript.roadShapeUVY2 = uvs22;
			
			// When the first and last connection vertices share a position, the strip is treated
			// as a closed ring: a first UV of about 0 becomes 1 and a last UV of about 1 becomes
			// 0.
			if(customCrossingsEditor.meshVecsV3[crossingScript.connectionVecInts[0]] == customCrossingsEditor.meshVecsV3[crossingScript.connectionVecInts[crossingScript.connectionVecInts.Count-1]])
			{
				if(crossingScript.roadShapeUVY[0] <= 0.001f)
				{
					vector = points[0];
					vector.x = crossingScript.roadShapeUVY[0] = 1f;
					points[0] = vector;
				}
				if(crossingScript.roadShapeUVY[crossingScript.connectionVecInts.Count-1] >= 0.999f)
				{
					vector = points[crossingScript.connectionVecInts.Count-1];
					vector.x = crossingScript.roadShapeUVY[crossingScript.connectionVecInts.Count-1] = 0;
					points[crossingScript.connectionVecInts.Count-1] = vector;
				}
			}
			

			// The road type gets copies: roadShapeUVs from the start-side UVs and roadShapeUVs2
			// from the end-side UVs.
			if(customCrossingsEditor.roadType != null){
				customCrossingsEditor.roadType.roadShapeUVs = new List<float>(crossingScript.roadShapeUVY);
				customCrossingsEditor.roadType.roadShapeUVs2 = new List<float>(crossingScript.roadShapeUVY2);
				customCrossingsEditor.roadType.UpdateTimestamp();
			}
		}
		
		/// <summary>
		/// Processes the matches.
		/// </summary>
		/// <param name="matches1">Matches1.</param>
		/// <param name="matches2">Matches2.</param>
		/// <param name="m">M.</param>
		/// <param name="n1">N1.</param>
		/// <param name="n2">N2.</param>
		private void ProcessMatches(List<int> matches1 ,List<int> matches2 ,Mesh m ,ref int n1, ref int n2)
		//----------------------------------------------------------------
		{
			// Looks for one vertex from matches1 and one from matches2 that appear together in the
			// same triangle of any submesh, at any two of its three corners and in either order,
			// and writes them to n1 and n2.
			int subMeshCount = m.subMeshCount;
			
			bool triBreak = false;
			// Candidates are tried in list order; once triBreak is set, the submesh and candidate
			// loops stop and the method returns.
			for(int i = 0; i < matches1.Count; i++)
			{
				for(int j = 0; j < matches2.Count; j++)
				{
					for(int m2 = 0; m2 < subMeshCount; m2++)
					{
						int[] triangles = m.GetTriangles(m2);

						for(int tri = 0; tri < triangles.Length; tri += 3)
						{
							if(triangles[tri] == matches1[i] && triangles[tri+1] == matches2[j])
							{
								n1 = matches1[i];
								n2 = matches2[j];
								triBreak = true;
								break;
							}
							if(triangles[tri] == matches1[i] && triangles[tri+2] == matches2[j])
							{
								n1 = matches1[i];
								n2 = matches2[j];
								triBreak = true;
								break;
							}
							if(triangles[tri+1] == matches1[i] && triangles[tri] == matches2[j])
							{
								n1 = matches1[i];
								n2 = matches2[j];
								triBreak = true;
								break;
							}
							if(triangles[tri+1] == matches1[i] && triangles[tri+2] == matches2[j])
							{
								n1 = matches1[i];
								n2 = matches2[j];
								triBreak = true;
								break; 
							}
							if(triangles[tri+2] == matches1[i] && triangles[tri] == matches2[j])
							{
								n1 = matches1[i];
								n2 = matches2[j];
								triBreak = true;
							}
							else if(triangles[tri+2] == matches1[i] && triangles[tri+1] == matches2[j])
							{
								n1 = matches1[i];
								n2 = matches2[j];
								triBreak = true;
								break;
							}
						}
						if(triBreak)
						{
							break;
						}
					}
					if(triBreak)
					{
						break;
					}
				}
				if(triBreak)return;
			}
		}
		
		/// <summary>
		/// Sets the cam.
		/// </summary>
		public void CameraControl(List<List<Vector3>> vList)
		{
			// Each inner list needs at least two points; the first points of all lists are
			// averaged into edges0 and the second points into edges1, and both are then flattened
			// to y = 0.
			if(!scenecam || vList == null)return;

			Vector3 edges0 = Vector3.zero;
			Vector3 edges1 = Vector3.zero;
			for(int i = 0; i < vList.Count; i++)
			{
				edges0 += vList[i][0];
				edges1 += vList[i][1];
			}
			edges0 /= vList.Count;
			edges1 /= vList.Count;
			edges0.y = 0.0f;
			edges1.y = 0.0f;
			float offsetCam = 0.0f;
			
			Vector3 dir;
			Vector3 dest = Vector3.zero;
			float rot = 0;
			dir = (edges0- edges1).normalized;
			// The target is edges0 moved into world space by prefabsScript's transform, so
			// prefabsScript must be set.
			dest = prefabsScript.transform.TransformPoint(edges0) + dir * 1.0f;
			oldCamPos = dest;
			if(offsetCam == -25.0f)dest += Vector3.right * 0.5f;
			
			Vector3 loc = Vector3.zero;
			loc = prefabsScript.transform.TransformPoint(edges0);
			
			// The camera is placed one unit from that target along the local edges1-to-edges0
			// direction, then lifted 1.5 units, and dir is recomputed to look back at the target.
			dir = (loc - dest).normalized;
			dest = loc - dir;
			dest.y += 1.5f;
			
			dir = (loc - dest).normalized;

			SceneView v;
			// Uses the last active scene view, which must exist; its pivot and its camera position
			// are both set to the new position.
			v = SceneView.lastActiveSceneView;
			v.pivot = dest;
			Camera cam = v.camera;
			cam.transform.position = dest;
			Quaternion camRot = Quaternion.identity;
			// Yaw is the angle from world forward to dir, replaced by 360 minus that angle when
			// ODOCDOODOQ reports dir on the negative side about world up.
			float angleTestA = Vector3.Angle( Vector3.forward, dir )+rot;
		    if( ODOCDOODOQ( Vector3.forward, dir, Vector3.up ) == -1.0f )
		        angleTestA =( 360.0f - angleTestA );

		    Vector3 flen = dir;
		    dir.y = 0.0f; // to prevent a triangle with y length as the third arm
			// Pitch is the angle between dir and its flattened copy.
			float angleTestB = Vector3.Angle( dir, flen );
			if(dir.y < 0)angleTestB *= -1.0f;
			Vector3 angleRot = new Vector3(angleTestB,angleTestA,0.0f);
			camRot.eulerAngles = angleRot;
			// LookAtDirect receives the position, the built rotation and a size of 2, and the view
			// is repainted so the change shows at once.
			v.LookAtDirect(cam.transform.position, camRot, 2);
			v.Repaint();
		}
		
		/// <summary>
		/// Angles the dir.
		/// </summary>
		/// <returns>The dir.</returns>
		/// <param name="fwd">Fwd.</param>
		/// <param name="targetDir">Target dir.</param>
		/// <param name="up">Up.</param>
		public float ODOCDOODOQ( Vector3 fwd, Vector3 targetDir, Vector3 up )
		{
			// Returns the sign of the turn from fwd to targetDir about up: 1, −1 or 0, from the
			// dot product of their cross product with up. Example: fwd (0,0,1), target (1,0,0) and
			// up (0,1,0) give the cross product (0,1,0) and return 1; target (−1,0,0) returns −1.
			Vector3 perp = Vector3.Cross( fwd, targetDir );
		    float dir = Vector3.Dot( perp, up );
			
		    if( dir > 0.0 )
		    {
		        return 1.0f;
		    } else if ( dir < 0.0 )
		    {
		        return -1.0f;
		    } else 
			{
		        return 0.0f;
			}
			
		}
		
		/// <summary>
		/// Loads the mesh of the given object into the stage.
		/// </summary>
		/// <param name="m_go">M_go.</param>
		/// <param name="traceInt">Trace int.</param>
		/// <param name="objType">Object type.</param>
		public void DoOQQCDQOQOQ(GameObject m_go, int traceInt, string objType)
		{
			objType = "Start Object";
			// A settings entry is appended only when none exists at selectedShape, and ClearMesh
			// then empties that new entry's end outline.
			ObjectSettingsClass os = new ObjectSettingsClass();
			if(objectSettingsArray.Count <= selectedShape)
			{
				objectSettingsArray.Add(os);
				ClearMesh(1);
			}

			if(objType == "Start Object"){
				
			}
			
			os.traceAxisStart = traceInt;
			os.offSetStart = Vector2.zero;
			
			// Tracing fills meshVecs, meshEdges and stageOuterVecs from m_go; a null object leaves
			// them unchanged.
			OCCOQQCOOQ(selectedShape, traceInt, m_go,ref meshVecs, ref meshEdges, ref stageOuterVecs);
			
			// stageVecs and tmpStageOuterVecs become copies, so rotation and blending can rewrite
			// the working arrays and always recompute from the traced source arrays.
			stageVecs = new Vector2[meshVecs.Length];
			System.Array.Copy(meshVecs,stageVecs,meshVecs.Length);
			
			tmpStageOuterVecs = new Vector2[stageOuterVecs.Length];
			System.Array.Copy(stageOuterVecs,tmpStageOuterVecs,stageOuterVecs.Length);
			Debug.Log(""+meshVecs.Length+" "+meshEdges.Length+" "+stageVecs.Length);
			
		}
		
		//Get full mesh
		/// <summary>
		/// Gets the point edges.
		/// </summary>
		/// <param name="traceInt">Trace int.</param>
		/// <param name="m_go">M_go.</param>
		public void OCCOQQCOOQ(int shapeInt, int traceInt, GameObject m_go, ref Vector2[] vecs, ref int[] edges, ref Vector2[] outerVecs)
		{
			// Collects m_go itself if it has a MeshFilter, plus each direct child that has one
			// (grandchildren are not visited), and traces them all into one combined point and
			// edge set.
			if(m_go == null)return;
			Vector3 mainPos = m_go.transform.position;
			
			ArrayList processArR = new ArrayList();
			if(m_go.GetComponent(typeof(MeshFilter)))
				processArR.Add(m_go);
				
			//Check if the found object contains sub-objects and add them in the loop if any
			foreach (Transform child in m_go.transform)
			{
				if(child.GetComponent(typeof(MeshFilter)))//Get all meshes for this object
					processArR.Add(child.gameObject);
			}
			
			//This object doesn't have a meshfilter component
			if(processArR.Count == 0)
			{
				// An object with no meshes only logs an error; the outputs then become empty
				// arrays.
				Debug.LogError ("This object does not have a meshfilter component!");
			}
			
			// stageVecInts is rebuilt on every trace, so it always matches the new outer-vertex
			// list.
			stageVecInts.Clear();
			ArrayList pointsArr = new ArrayList();
			ArrayList edgesArr = new ArrayList();
			List<Vector2> outerVecs2 = new List<Vector2>();
			// All meshes append into the same lists, with positions taken relative to m_go's world
			// position.
			for(int i = 0; i < processArR.Count; i++)
			{
					OQQCDQOQOQ(traceInt,(GameObject)processArR[i],ref pointsArr,
					                  ref edgesArr,
					                    ref outerVecs2,
					                       ref stageVecInts,mainPos);
			}

			
			// The results replace the caller's arrays through the ref parameters.
			vecs = (Vector2[])pointsArr.ToArray(typeof(Vector2));
			edges = (int[])edgesArr.ToArray(typeof(int));
			outerVecs = outerVecs2.ToArray();
		}
		
		/// <summary>
		/// Gets the vecs2 spec.
		/// </summary>
		/// <param name="traceInt">Trace int.</param>
		/// <param name="m_go">M_go.</param>
		/// <param name="pointsArr">Points arr.</param>
		/// <param name="edgesArr">Edges arr.</param>
		public void OQQCDQOQOQ(int traceInt , GameObject m_go, ref ArrayList pointsArr,
		                         ref ArrayList edgesArr,
		                             ref List<Vector2> outerVecs, ref List<int> stageVecInts, Vector3 mainPos)
		//-----------------------------------------------------
		{
			if(m_go == null)return;
			
			MeshFilter meshFilter = (MeshFilter)m_go.GetComponent(typeof(MeshFilter));
			// Reads the shared mesh and appends its raw local vertices to meshVecsV3 at
			// nodeOffSet, so it lines up with pointsArr.
			Mesh mesh = meshFilter.sharedMesh;

			//To keep track of added nodes
			int nodeOffSet = pointsArr.Count;
			
			//Get the vertices
			Vector3[] meshVerts = mesh.vertices;
			System.Array.Resize(ref meshVecsV3, nodeOffSet + meshVerts.Length);
			meshVerts.CopyTo(meshVecsV3, nodeOffSet);
			
			//Indicate global center point
			Vector3 globalPos1 = mainPos;

			
			// vecTotalArr counts how many triangles use each vertex.
			int[] vecTotalArr = new int[mesh.vertices.Length];
			//Add the points/vertices, fill the vertex/faces
			int[] tris = mesh.triangles;
			
				//Get the faces
				for (int i = 0; i < tris.Length; i+=3)
				{
					// Edge indices are shifted by nodeOffSet, the number of points already in
					// pointsArr, so they point at this mesh's own entries; each triangle
					// contributes the pairs (c,a), (a,b) and (b,c).
					edgesArr.Add(tris[i+2]+nodeOffSet);
					edgesArr.Add(tris[i]+nodeOffSet);
					
					edgesArr.Add(tris[i]+nodeOffSet);
					edgesArr.Add(tris[i+1]+nodeOffSet);
					
					edgesArr.Add(tris[i+1]+nodeOffSet);
					edgesArr.Add(tris[i+2]+nodeOffSet);
					
					
					//Count how often each vertex is used
					vecTotalArr[tris[i]]++;
					vecTotalArr[tris[i+1]]++;
					vecTotalArr[tris[i+2]]++;
					
				}
			
			Vector3[] v3Arr = mesh.vertices;
			//Get the points
			for (int i = 0; i < v3Arr.Length; i++)
			{
				// The vertex is moved to world space and then made relative to mainPos before
				// projection.
				Vector3 localPos1 = m_go.transform.TransformPoint(v3Arr[i])-globalPos1;
				
				Vector2 newNode = new Vector2();
				
				// Trace 0 projects onto (z, y), trace 1 onto (x, z), and any other value onto (x,
				// y).
				if(traceInt == 0)
				{
					newNode = new Vector2(localPos1.z,localPos1.y);
					pointsArr.Add(newNode);
					
					// A vertex used by three or fewer triangles is taken as an outer vertex and
					// recorded with its index shifted by nodeOffSet.
					if( vecTotalArr[i] <= 3)
					{
						//Save as visible outer vetices to pick from
						outerVecs.Add(newNode);
						//Save as visible outer vetices stage3D Id's
						stageVecInts.Add(i+nodeOffSet);
					}
					
					
				}
				else if(traceInt == 1)
				{
					newNode = new Vector2(localPos1.x,localPos1.z);
					pointsArr.Add(newNode);
					
					if( vecTotalArr[i] <= 3)
					{
						//Save as visible outer vetices to pick from
						outerVecs.Add(newNode);
						//Save as visible outer vetices stage3D Id's
						stageVecInts.Add(i+nodeOffSet);
					}

				}
				else
				{
					newNode = new Vector2(localPos1.x,localPos1.y);
					pointsArr.Add(newNode);
					
					if( vecTotalArr[i] <= 3)
					{
						//Save as visible outer vetices to pick from
						outerVecs.Add(newNode);
						//Save as visible outer vetices stage3D Id's
						stageVecInts.Add(i+nodeOffSet);
					}

				}
				
				
			}		

		}
		
		/// <summary>
		/// Gets the vecs.
		/// </summary>
		/// <returns>The vecs.</returns>
		/// <param name="m_go">M_go.</param>
		public static ArrayList OQODCOQQOO(int traceInt, GameObject m_go)
		//-----------------------------------------------------
		{
			
			// Static tracer that keeps only the mesh's local vertices lying close to a plane
			// through the origin, with duplicates removed by CheckElement.
			if(m_go == null)return null;
			
			ArrayList arrOut = new ArrayList();
			
			MeshFilter meshFilter =null;
			// Uses the object's own MeshFilter, or otherwise the first direct child that has one.
			if(m_go.GetComponent(typeof(MeshFilter)))
				meshFilter = (MeshFilter)m_go.GetComponent(typeof(MeshFilter));
			else
			{
				//Check if the found object contains sub-objects and use the first mesh found
				foreach (Transform child in m_go.transform)
				{
					if(meshFilter = (MeshFilter)child.GetComponent(typeof(MeshFilter)))
						break;
				}
			}
			
			// Without any MeshFilter it logs an error and returns an empty list, not null.
			if(meshFilter == null)
			{
				Debug.LogError ("This object does not have a meshfilter component!");
				return arrOut;
			}
			
			Mesh mesh = meshFilter.sharedMesh;
			
			Vector3[] v3Arr = mesh.vertices;
			//Get the points
			for (int i = 0; i < v3Arr.Length; i++)
			{
				// Trace 0 keeps vertices with |x| under 0.005 as (z, y), trace 1 keeps |y| under
				// 0.005 as (x, z), and any other value keeps |z| under 0.05 as (x, y); positions
				// stay in mesh space, with no object transform applied.
				if(traceInt == 0){
					if(Mathf.Abs(v3Arr[i].x) < 0.005f)
					{
						Vector2 vec = new Vector2(v3Arr[i].z, v3Arr[i].y);
						if(!CheckElement(vec,arrOut))
							arrOut.Add(vec);
					}
				}
				else if(traceInt == 1)
				{
					if(Mathf.Abs(v3Arr[i].y) < 0.005f)
					{
						Vector2 vec = new Vector2(v3Arr[i].x, v3Arr[i].z);
						if(!CheckElement(vec,arrOut))
							arrOut.Add(vec);
					}
				}
				else
				{
					if(Mathf.Abs(v3Arr[i].z) < 0.05f)
					{
						Vector2 vec = new Vector2(v3Arr[i].x, v3Arr[i].y);
						if(!CheckElement(vec,arrOut))
							arrOut.Add(vec);
					}
				}
			}				
			
			return arrOut;
		}
		
		
		/// <summary>
		/// Rotate the specified vertices.
		/// </summary>
		/// <param name="rotation">Rotation.</param>
		public void OCQDQQODCO(float rotation)
		{
			// The stored angle is 360 minus the input; e.g. an input of 90 gives 270, which turns
			// (1, 0) to about (0, −1).
			ODDDCCOCQC = 360-rotation;
			
				// Always rotates from the untouched source arrays, so repeated calls do not add
				// up; stageVecs and tmpStageOuterVecs must already be as long as their sources.
				for(int i2 = 0; i2 < meshVecs.Length; i2++)
				{
					stageVecs[i2] = RotatePoint(meshVecs[i2], Vector2.zero, ODDDCCOCQC);
				}
				
				for(int i2 = 0; i2 < stageOuterVecs.Length; i2++)
				{
					tmpStageOuterVecs[i2] = RotatePoint(stageOuterVecs[i2], Vector2.zero, ODDDCCOCQC);
				}
				
				// Each crossing element's stage center is rotated the same way so it stays aligned
				// with the drawn stage.
				for(int i2 = 0; i2 < crossingElements.Count; i2++)
				{
					crossingElements[i2].tmpStageCenterPoint = RotatePoint(crossingElements[i2].stageCenterPoint, Vector2.zero, ODDDCCOCQC);
				}
			
		}
		
		/// <summary>
		/// Orientatepoint the specified point, pivot and angle.
		/// </summary>
		/// <returns>The point.</returns>
		/// <param name="point">Point.</param>
		/// <param name="pivot">Pivot.</param>
		/// <param name="angle">Angle.</param>
		public static Vector2 OQDOCOCCCQ(Vector3 point, Vector3 pivot, Quaternion angle)
		{
		    // Rotates point about pivot by the quaternion and drops z; e.g. a 90° turn about z
		    // maps (1,0,0) around the origin to (0,1,0).
		    Vector3 dir = point - pivot; // get point direction relative to pivot
		    dir = angle * dir; // rotate it
		    point = dir + pivot; // calculate rotated point
			
			return (Vector2)point; // return it
		}
		
		
		/// <summary>
		/// Rotatepoint the specified pointToRotate, centerPoint and angleInDegrees.
		/// </summary>
		/// <param name="pointToRotate">Point to rotate.</param>
		/// <param name="centerPoint">Center point.</param>
		/// <param name="angleInDegrees">Angle in degrees.</param>
		public static Vector2 RotatePoint(Vector2 pointToRotate, Vector2 centerPoint, float angleInDegrees)
		{
		  // Counter-clockwise rotation (with y up) about centerPoint by angleInDegrees. Example:
		  // (2, 1) about (1, 1) by 90° gives (1, 2).
		  float angleInRadians = angleInDegrees * (Mathf.PI / 180.0f);
		  float cosTheta = Mathf.Cos(angleInRadians);
		  float sinTheta = Mathf.Sin(angleInRadians);
		  Vector2 returnVec,tmpVec;
			tmpVec = new Vector2();
		  returnVec = tmpVec;
		  returnVec.x = 
		   (float)
		   (cosTheta * (pointToRotate.x - centerPoint.x) - 
		    sinTheta * (pointToRotate.y - centerPoint.y) + centerPoint.x);
		  returnVec.y = 
		   (float)
		   (sinTheta * (pointToRotate.x - centerPoint.x) + 
		    cosTheta * (pointToRotate.y - centerPoint.y) + centerPoint.y);
		  return returnVec;
		}

		/// <summary>
		/// Selects the outer stage vertices inside the selection rectangle
		/// </summary>
		public void OQOCDQDQDC()
		{
			Debug.Log(m_SelectionStart + " Vecs in selection " + m_SelectionEnd);
			// The corners are moved into XZ form, with graph y becoming z, so that ODQDOOOOOO's
			// side test, which reads the y of a cross product, works in the graph plane.
			m_Selection[0] = new Vector3(m_Selection[0].x,0,m_Selection[0].y);
			m_Selection[1] = new Vector3(m_Selection[1].x,0,m_Selection[1].y);
			m_Selection[2] = new Vector3(m_Selection[2].x,0,m_Selection[2].y);
			m_Selection[3] = new Vector3(m_Selection[3].x,0,m_Selection[3].y);
			
			//Loop and test if the node is in the shape
			for(int i = 0; i < tmpStageOuterVecs.Length;i++)
			{
				// Outer vertices that are already selected are skipped, so repeated box selections
				// add to the selection without duplicates.
				if(!ODODODQCCQ(i))
				{
					Vector2 node = tmpStageOuterVecs[i];
					Vector3 nodeV3 = new Vector3(node.x,0,node.y);

					// A vertex is inside when it lies on the inner side of all four edges taken in
					// corner order; a vertex exactly on an edge counts as inside.
					if(ODQDOOOOOO(m_Selection[1], m_Selection[0], nodeV3))
					{
						if(ODQDOOOOOO(m_Selection[2],m_Selection[1], nodeV3))
						{
							if(ODQDOOOOOO(m_Selection[3], m_Selection[2], nodeV3))
							{
								if(ODQDOOOOOO(m_Selection[0], m_Selection[3], nodeV3))
								{
									// Indices added here are positions in tmpStageOuterVecs, which
									// OQQCQOCOOD reads back from stageOuterVecs.
									selectedNodes.Add(i);
									selectedNode = i;
								}
							}
						}
					}
					
				}
			}
			
			// Clearing both corners ends the box; the selection is then turned into a connection.
			m_SelectionStart = Vector2.zero;
			m_SelectionEnd = Vector2.zero;
			OQQCQOCOOD(this.selectedNodes);
		}
		
		public void OQQCQOCOOD(List<int> selectedNodes)
		{
			// Nothing happens for an empty selection.
			if(selectedNodes.Count == 0)return;
			List<int> vecInts = new List<int>(); //Get the index of the world stage for the picked vertices
			//Get the node vertice reference
			for(int i = 0; i < selectedNodes.Count;i++)
			{
				// Each selected outer vertex is mapped back to its vertex index in meshVecs by
				// position.
				vecInts.Add(OCCDOODQDD(stageOuterVecs[selectedNodes[i]]));
			}

			// Fewer than two vertices shows a dialog and leaves the connection unchanged.
			if(vecInts.Count < 2){
				EditorUtility.DisplayDialog ("Alert","A minimum of 2 vertices is required for a connection object!","Close");
				return;
			}
					
			//Sort the vertices by their winding around the origin
			int i1 = 0,i3;
			int i4 = 0;
			i3 = 0;
			
			// Orders the indices pairwise: when ODQDOOOOOO(origin, a, b) is false, a and b swap
			// and the scan restarts from the beginning. i4 counts swaps with no in-order pair
			// between them; after 21 such swaps, i1 jumps past the end and the current order is
			// kept.
			while(i1 < vecInts.Count-1)
			{
				if(!ODQDOOOOOO(Vector3.zero,meshVecsV3[vecInts[i1]],meshVecsV3[vecInts[i1+1]]))
				{
					i3 = vecInts[i1+1];
					vecInts[i1+1] = vecInts[i1];
					vecInts[i1] = i3;
					i1 = 0;
					i4++;
					if(i4 > 20)i1 = 1000;
				}
				else
				{
					i4 = 0;
					i1++;
					
				}
				i3++;
			}
			
			// The list object itself is stored on the element, so later edits to vecInts show
			// there too.
			crossingElements[selectedConnection].connectionVecInts = vecInts;
			
			//Connection node
			Vector3 nV3 = (meshVecsV3[vecInts[0]] - meshVecsV3[vecInts[vecInts.Count-1]]).normalized;
			
			// The end-to-start direction is turned 90° on the XZ plane: (x, 0, z) becomes (z, 0,
			// −x).
			nV3 = new Vector3(nV3.z,0,-nV3.x);
			
			
			// The control point sits 2 units from the element's centerPoint along that
			// perpendicular; e.g. first (2,0,0) and last (0,0,0) give direction (1,0,0),
			// perpendicular (0,0,−1) and control point center + (0,0,−2). Its 2D form keeps x and
			// z.
			Vector3 control = crossingElements[selectedConnection].centerPoint + nV3*2f;
			crossingElements[selectedConnection].controlPointV3 = control;
			
			
			crossingElements[selectedConnection].controlPoint = new Vector2(control.x,control.z);
			Debug.Log(crossingElements[selectedConnection].centerPoint + " " + nV3 + " " + crossingElements[selectedConnection].controlPointV3 );
			
			// The road shape, centerPoint and stage center are rebuilt from the ordered vertices
			// last.
			OOOOODQQQD(vecInts);
			
		}
		
		public int OCCDOODQDD(Vector2 v2)
		{
			// Returns the first meshVecs index whose value equals v2 by Vector2 equality, or 0
			// when nothing matches, which cannot be told apart from a match at index 0.
			int t = 0;
			for(int i = 0; i < meshVecs.Length; i++)
			{
				if(meshVecs[i] == v2)
				{
					t = i;
					break;
				}
			}
			return t;
		}
		
		/// <summary>
		/// Calculates the side ways vectors for the road shape of a selected connection.
		/// </summary>
		/// <param name="vecInts">Vec ints.</param>
		public void OOOOODQQQD(List<int> vecInts)
		{
			// Builds a road cross-section for the selected connection: each vertex becomes a
			// point whose x is its position across the connection, centered on zero, and whose y
			// is the vertex's height.
			crossingElements[selectedConnection].roadShapeVecs.Clear();
			sidewaysEdges.Clear();
			List<Vector3> vecs = new List<Vector3>();
			
			Vector3 p2 = meshVecsV3[vecInts[0]];
			Vector3 sourcePoint = meshVecsV3[vecInts[0]];
			Vector3 p4 = meshVecsV3[vecInts[vecInts.Count-1]];
			// The ends are flattened to y = 0 so the width is measured on the ground plane.
			p2.y = 0;
			p4.y = 0;
			sourcePoint.y = 0;

			float dist = Vector3.Distance(p2,p4);// Get the distance between p2 and p4
			// Starting at −dist/2 centres the shape; e.g. ends 4 units apart start at −2.
			float lineOffset = (-0.5f)*dist; //Center the shape around zero
			Vector2 currentPoint = new Vector2(lineOffset,meshVecsV3[vecInts[0]].y);
			crossingElements[selectedConnection].roadShapeVecs.Add(currentPoint);
			Vector3 v3 = Vector3.zero;
			float absoluteDist = 0;
			for(int i = 1; i < vecInts.Count; i++)
			{
				v3 = meshVecsV3[vecInts[i]];
				v3.y = 0;
				// Each vertex is flattened and projected onto the end-to-end segment (clamped to
				// it), and its distance from sourcePoint is added to the start offset. Example:
				// ends (0,0,0) and (4,0,0) with a middle vertex at (1,0,3) give x values −2, −1,
				// 2.
				v3 = ODOOQOQOQQ(p2, p4, v3);
				absoluteDist = lineOffset+Vector3.Distance(sourcePoint,v3);
				currentPoint = new Vector2(absoluteDist,meshVecsV3[vecInts[i]].y);
				crossingElements[selectedConnection].roadShapeVecs.Add(currentPoint);
				// Sideways edges chain each point to the previous one: (0,1), (1,2) and so on.
				sidewaysEdges.Add(i-1);
				sidewaysEdges.Add(i);
			}

			// The 3D center is the midpoint of the two ends; the stage center is the midpoint in
			// meshVecs, which is then rotated by the current ODDDCCOCQC so it matches the drawn
			// stage.
			crossingElements[selectedConnection].centerPoint = Vector3.Lerp(meshVecsV3[vecInts[0]],meshVecsV3[vecInts[vecInts.Count-1]],0.5f);
			crossingElements[selectedConnection].tmpCenterPoint = crossingElements[selectedConnection].centerPoint;
			
			//Get the stage vector
			crossingElements[selectedConnection].stageCenterPoint = Vector2.Lerp(meshVecs[vecInts[0]],meshVecs[vecInts[vecInts.Count-1]],0.5f);
			crossingElements[selectedConnection].tmpStageCenterPoint = RotatePoint(crossingElements[selectedConnection].stageCenterPoint, Vector2.zero, this.ODDDCCOCQC);
		}
		
		/// <summary>
		/// Gets the closest point on line.
		/// </summary>
		/// <returns>The closest point on line.</returns>
		/// <param name="vA">V a.</param>
		/// <param name="vB">V b.</param>
		/// <param name="vPoint">V point.</param>
		public static Vector3 ODOOQOQOQQ(Vector3 vA, Vector3 vB, Vector3 vPoint)
		{
		    // Closest point to vPoint on the segment from vA to vB: t is the projection length
		    // along the unit direction, clamped to the ends. Example: A (0,0,0), B (4,0,0) and P
		    // (5,0,1) give t = 5 ≥ 4, so B is returned; a zero-length segment gives t = 0 and
		    // returns vA.
		    var vVector1 = vPoint - vA;
		    var vVector2 = (vB - vA).normalized;
			
		    var d = Vector3.Distance(vA, vB);
		    var t = Vector3.Dot(vVector2, vVector1);
			
		    if(t <= 0f)
		        return vA;
			
		    if(t >= d)
		        return  vB;
			
			var vVector3 = vVector2 * t;
			
			var vClosestPoint = vA + vVector3;
			
			return vClosestPoint;
			
		}
		/// <summary>
		/// Gets the blendpoints.
		/// </summary>
		public void OQOQQQOCCO()
		{
			
			// Builds the blend area for the selected connection: a four-corner box along the
			// connection, offset to one side, after which every stage vertex inside it gets a
			// weight.
			ERCrossingElement cScript = crossingElements[selectedConnection];
			//Clear points
			cScript.blendCornerPoints.Clear();

			//Keep track of cornerpoints
			List<Vector2> cornerArr = new List<Vector2>();
			List<Vector3> cornerArrV3 = new List<Vector3>();

			//Get the front and back point
			Vector2 iStart = stageVecs[cScript.connectionVecInts[0]];
			// The ends are read from stageVecs, so the box follows the current rotation and blend
			// offsets.
			Vector2 iEnd = stageVecs[cScript.connectionVecInts[cScript.connectionVecInts.Count-1]];

			//Find direction normals
			Vector2 dir = (iEnd-iStart).normalized;
			// normal is dir turned 90° clockwise (with y up), and the box extends along −normal.
			Vector2 normal = new Vector2(dir.y,-dir.x);
			Vector2 offset = Vector2.zero;

			Vector3 newVec = Vector3.zero;
		
			// Corners: the start pushed back by extendBounds, that point moved blendDistance along
			// −normal, the end pushed forward, and its moved copy inserted at index 2, giving the
			// order start, start-side offset, end-side offset, end. Example: start (0,0), end
			// (4,0), extendBounds 1 and blendDistance 2 give (−1,0), (−1,2), (5,2), (5,0).
			offset = iStart - (dir * cScript.extendBounds);
			newVec = new Vector3(offset.x,offset.y,0);
			cScript.blendCornerPoints.Add(newVec);
			cornerArr.Add(new Vector2(offset.x,offset.y));
			cornerArrV3.Add(new Vector3(offset.x,0,offset.y));
			
			offset += -normal * cScript.blendDistance;
			newVec = new Vector3(offset.x,offset.y,0);
			cScript.blendCornerPoints.Add(newVec);
			cornerArr.Add(new Vector2(offset.x,offset.y));
			cornerArrV3.Add(new Vector3(offset.x,0,offset.y));
			
			offset = iEnd + (dir * cScript.extendBounds);
			newVec = new Vector3(offset.x,offset.y,0);
			cScript.blendCornerPoints.Add(newVec);
			cornerArr.Add(new Vector2(offset.x,offset.y));
			cornerArrV3.Add(new Vector3(offset.x,0,offset.y));
			

			offset += -normal * cScript.blendDistance;
			newVec = new Vector3(offset.x,offset.y,0);
			cScript.blendCornerPoints.Insert(2,newVec);
			cornerArr.Insert(2,new Vector2(offset.x,offset.y));
			cornerArrV3.Insert(2,new Vector3(offset.x,0,offset.y));
			
			//Take last node as first node
			cornerArr.Add(cornerArr[0]);
			// Repeating the first corner closes the outline, giving the five points passed to
			// ERPolygonUtility.OOCCOQQQOD.
			cornerArrV3.Add(cornerArrV3[0]);

			// Indices and weights are rebuilt together and stay the same length, one weight per
			// index.
			cScript.blendCornerPointInts.Clear();
			cScript.blendCornerPointWeights.Clear();
			//Try to fit all points into the selection
			
			Vector3 up = new Vector3(-normal.x,0,-normal.y);
			
			// Each stage vertex for which ERPolygonUtility.OOCCOQQQOD returns true is added with a
			// weight from OQDDCQDCOQ; up is −normal in XZ form, the direction that rays are cast
			// in.
			for(int i = 0; i < stageVecs.Length; i++)
			{
				if(ERPolygonUtility.OOCCOQQQOD(5,cornerArr,stageVecs[i].x,stageVecs[i].y))
				{
					cScript.blendCornerPointInts.Add(i);
					cScript.blendCornerPointWeights.Add(OQDDCQDCOQ(cScript,i,new Vector3(iStart.x,0,iStart.y),new Vector3(iEnd.x,0,iEnd.y),up));
				}
			}

			//Make sure the corner points are included in the factor calculation
			for(int i = 0; i < cScript.connectionVecInts.Count; i++)
			{
				// Connection vertices not found inside are still added, each with the full weight
				// 1.
				if(!InIntArray(cScript.blendCornerPointInts,cScript.connectionVecInts[i]))
				{
					cScript.blendCornerPointInts.Add(cScript.connectionVecInts[i]);
					cScript.blendCornerPointWeights.Add(1);
				}
			}
			
			// The pixel-space corners are refreshed so DrawCurve shows the new box.
			OCCQCQQOCQ();
			
		}
		
		/// <summary>
		/// Checks if the value is in the list.
		/// </summary>
		/// <returns><c>true</c>, if the value was found, <c>false</c> otherwise.</returns>
		/// <param name="ints">Ints.</param>
		/// <param name="el">El.</param>
		public bool InIntArray(List<int> ints , int el)
		{
			// Linear search; an empty list gives false.
			for(int i = 0; i < ints.Count; i++)
			{
				if(ints[i]== el)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Gets the blendpoints globally.
		/// </summary>
		public void OCCQCQQOCQ()
		{

			// Caches the blend corners in pixel coordinates through the current transform, which
			// is why pan and zoom call this; it does nothing while crossingElements is empty or
			// no connection is selected.
			if(crossingElements.Count > 0 && selectedConnection != -1)
			{
				ERCrossingElement cScript = crossingElements[selectedConnection];
				//Clear transformed vectors
				cScript.blendCornerPointsTransformed.Clear();
				
				for(int i = 0; i < cScript.blendCornerPoints.Count; i++)
				{
					cScript.blendCornerPointsTransformed.Add(transform.MultiplyPoint(cScript.blendCornerPoints[i]));
				}
			}
		}
		
		/// <summary>
		/// Calculates the blend weight of a stage vertex and sets the control point.
		/// </summary>
		/// <returns>The blend weight.</returns>
		/// <param name="el">Crossing element.</param>
		/// <param name="i">Vertex index.</param>
		public float OQDDCQDCOQ(ERCrossingElement el, int i, Vector3 leftVec ,Vector3 rightVec, Vector3 dir)
		{
			float inf = 1;

			// The two ends are pulled 5% toward each other; the second Lerp uses the right end
			// that has already moved.
			rightVec = Vector3.Lerp(rightVec,leftVec,0.05f);
			leftVec = Vector3.Lerp(leftVec,rightVec,0.05f);
			
			// Rays run 500 units from each end along dir, across the far edge of the blend box,
			// which lies between corners 2 and 1 (read as XZ with their y used as z).
			Vector3 rightVec2 = rightVec + dir * 500;
			Vector3 leftVec2 = leftVec + dir * 500;
			
			Vector3 v3 = new Vector3(el.blendCornerPoints[2].x,0,el.blendCornerPoints[2].y);
			Vector3 v32 = new Vector3(el.blendCornerPoints[1].x,0,el.blendCornerPoints[1].y);
			
			//Get the crossing on the line
			Vector3 destRV = ODDQOOOOQD(rightVec,rightVec2,v3,v32);
			// destRV and destLV are where the right and left rays meet the far edge, and their
			// distances give the full blend depth at each side.
			Vector3 destLV = ODDQOOOOQD(leftVec,leftVec2,v3,v32);
			
			float distRelRV = Vector3.Distance(rightVec,destRV);
			float distRelLV = Vector3.Distance(leftVec,destLV);
			
			//Set the controlpoint
			el.controlPointV3 = new Vector3(Mathf.Lerp(v3.x,v32.x,0.5f),0,Mathf.Lerp(v3.z,v32.z,0.5f));
			// Every call rewrites el.controlPointV3 and el.controlPoint; the values depend only on
			// corners 1 and 2.
			el.controlPoint = (Vector3)new Vector3(el.controlPointV3.x,el.controlPointV3.z);
			
			// The vertex's own ray meets the far edge at destM, and distRelM is the vertex's depth
			// to that edge.
			Vector3 calcRayToM = meshVecsV3[i] + dir * 500;
			Vector3 destM = ODDQOOOOQD(meshVecsV3[i],calcRayToM,v3,v32);
			float distRelM = Vector3.Distance(meshVecsV3[i],destM); 
			
			// A vertex on the right-ray side (by ODQDOOOOOO) is weighted by its depth over the
			// right-side depth, and one beyond the left ray by its depth over the left-side depth.
			// Example: a depth of 1 against a right-side depth of 4 gives 0.25.
			if(ODQDOOOOOO(rightVec2,rightVec,meshVecsV3[i])){
				inf = distRelM/distRelRV;
			}
			else if(!ODQDOOOOOO(leftVec2,leftVec,meshVecsV3[i])){
				inf = distRelM/distRelLV;
			}
			else {
				
				//Find the point between the right vec and center controlpoint as well
				//as the point between the center controlpoint and left vec
				Vector3 ppp4 = ODOOQOQOQQ(rightVec,rightVec2,meshVecsV3[i]);
				// Between the rays, the right-side ratio is scaled by distIIRight/(distIIRight +
				// distIILeft) and the left-side ratio by the complement, so the two scale factors
				// sum to 1.
				float distIIRight = Vector3.Distance(meshVecsV3[i],ppp4);

				float pppppp123 = Vector3.Distance(ppp4,destRV);
				float pppppp1234 = pppppp123/distRelRV;

				Vector3 ppp5 = ODOOQOQOQQ(leftVec,leftVec2,meshVecsV3[i]);
				float distIILeft = Vector3.Distance( meshVecsV3[i],ppp5);
				float pppppp1235 = Vector3.Distance(ppp5,destLV);
				float pppppp12345 = pppppp1235/distRelLV;
				
				float maxFactor = distIIRight/(distIIRight+distIILeft);
				inf = pppppp1234 * maxFactor;
				maxFactor = distIILeft/(distIIRight+distIILeft);
				inf += pppppp12345 * maxFactor;
			}
			
			return inf;
		}
		
		/// <summary>
		/// Gets the intersection of two lines on the XZ plane.
		/// </summary>
		/// <returns>The intersection point, or zero if the lines are parallel.</returns>
		/// <param name="p1">P1.</param>
		/// <param name="p2">P2.</param>
		/// <param name="p3">P3.</param>
		/// <param name="p4">P4.</param>
		public static Vector3 ODDQOOOOQD(Vector3 p1,  Vector3 p2,  Vector3 p3,  Vector3 p4){

		    bool isIntersecting = false;
			
		    float denominator;
		    float numerator;
			
		    // Get A,B,C of first line - points : p1 to p2
		    float dP1P2A = p1.x - p3.x;
		    // Intersection of two infinite lines on the XZ plane, the first through p1 and p2 and
		    // the second through p3 and p4; y is copied from p1, and nothing checks that the point
		    // lies between the given points.
		    float dP1P2B = p1.z - p3.z;
		    float dP1P2C = p2.z - p1.z;
		    float dP1P2D = p2.x - p1.x;
			
		    float LFC = dP1P2C * p1.x + dP1P2D * p1.z;
			
		    // Get A,B,C of second line - points : 
		    float dP3P4A = p4.z - p3.z;
		    float dP3P4B = p4.x - p3.x;
		    float dP3P4C = dP3P4A * p3.x + dP3P4B * p3.z;
			
		    // Calculate the denominator : 
		    denominator = dP1P2D * dP3P4A - dP3P4B * dP1P2C;
			
		    // If denominator is 0, then lines are parallel
		    if(denominator == 0){
					
		    	// A zero denominator means parallel or coincident lines and is reported as the
		    	// zero vector, which callers cannot tell apart from a real crossing at the origin.
		    	return Vector3.zero;
		    }
			
		    float p4MinZ_MinX_P3MinZP3MinPosX = (dP1P2D * dP1P2B - dP1P2C * dP1P2A)/denominator;
			// Only this second parameter is used; it is the position along p1→p2. Example: p1
			// (0,0,0), p2 (2,0,0), p3 (1,0,−1) and p4 (1,0,1) give denominator 4, parameter 0.5
			// and the point (1, 0, 0).
			float p4MinPosZPosX_P3MinZP3MinPosX = ( dP3P4B * dP1P2B - dP3P4A * dP1P2A)/denominator;
			
		    // Calculate where the lines intersect : 
			
				float intersectionX = p1.x + p4MinPosZPosX_P3MinZP3MinPosX * dP1P2D;
				float intersectionZ = p1.z + p4MinPosZPosX_P3MinZP3MinPosX * dP1P2C;
			
				return new Vector3(intersectionX,p1.y,intersectionZ);
		}
			
		/// <summary>
		/// Checks if the mesh vertex lies inside the given outline.
		/// </summary>
		/// <param name="arr">Arr.</param>
		/// <param name="i">The index.</param>
		public bool ODOQQOQCOQ(List<Vector3> arr, int i)
		{
				// arr needs five points forming a closed four-sided outline in XZ; the vertex
				// counts as inside when it passes the side test on all four edges.
				bool outVal = false;
				/* - Line 1 -*/
				if(ODQDOOOOOO(arr[1],arr[0],meshVecsV3[i])){
					/* - Line 2 -*/
					if(ODQDOOOOOO(arr[2],arr[1],meshVecsV3[i])){
						/* - Line 3 -*/
						if(ODQDOOOOOO(arr[3],arr[2],meshVecsV3[i])){
							/* - Line 4 -*/
							if(ODQDOOOOOO(arr[4],arr[3],meshVecsV3[i])){
								outVal = true;
							}
						}
					}
				}
				return outVal;
		}
		
		/// <summary>
		/// Offsets the blend vertices along the connection direction by the blend slider.
		/// </summary>
		public void OCDCDCDCCD()
		{
			ERCrossingElement cScript = crossingElements[selectedConnection];
			// dir runs from the last connection vertex to the first and is taken from the
			// unrotated meshVecs.
			Vector2 dir = (meshVecs[cScript.connectionVecInts[0]] - meshVecs[cScript.connectionVecInts[cScript.connectionVecInts.Count-1]]).normalized;
			
			for(int i = 0; i < cScript.blendCornerPointInts.Count; i++)
			{
				//Reset the vertex and apply the weighted offset
				stageVecs[cScript.blendCornerPointInts[i]] = meshVecs[cScript.blendCornerPointInts[i]];
				// Each blend vertex is reset to its traced position and then moved by dir ×
				// blendSlider × weight, so slider changes never accumulate. Example: weight 0.5
				// and slider 2 move a vertex 1 unit.
				stageVecs[cScript.blendCornerPointInts[i]] += dir * blendSlider * cScript.blendCornerPointWeights[i];
			}
		}
		
		
		/// <summary>
		/// Clears the mesh.
		/// </summary>
		/// <param name="meshType">Mesh type.</param>
		public void ClearMesh(int meshType)
		{
			// Needs an entry at selectedShape; meshType 0 empties the start outline, 1 the end
			// outline, and any other value the connection outline.
			ObjectSettingsClass os = objectSettingsArray[selectedShape];
			if(meshType == 0)
			{
				os.startVecs = new Vector2[0];
				os.startEdges = new int[0];
			}
			else if(meshType == 1)
			{
				os.endVecs = new Vector2[0];
				os.endEdges = new int[0];
			}
			else
			{
				os.connectionVecs = new Vector2[0];
				os.connectionEdges = new int[0];
			}
		}

		/// <summary>
		/// Checks the element.
		/// </summary>
		/// <returns><c>true</c>, if element was checked, <c>false</c> otherwise.</returns>
		/// <param name="v">V.</param>
		/// <param name="arr">Arr.</param>
		public static bool CheckElement(Vector2 v , ArrayList arr)
		//-----------------------------------------------------
		{
			// Scans the whole list and reports whether any entry equals v by Vector2 equality.
			bool isFound = false;
			for(int i=0; i < arr.Count; i++)
			{
				if((Vector2)arr[i] == v)isFound = true;
			}
			return isFound;
		}
		
		/// <summary>
		/// Resets the trace object bools.
		/// </summary>
		/// <returns>The trace object bools.</returns>
		/// <param name="num">Number.</param>
		public static ArrayList OOCCQODCDQ(int num)
		//-----------------------------------------------------
		{
			// A list of num true flags, used as the default smooth flags; zero or less gives an
			// empty list.
			ArrayList arrOut = new ArrayList();
			for(int i=0; i < num; i++)
			{
				arrOut.Add(true);
			}
			return arrOut;
		}

		/// <summary>
		/// Gets the GUID of a GameObject asset found by GUID or path
		/// </summary>
		/// <returns>The GUID, or an empty string.</returns>
		/// <param name="guid">Unique ID.</param>
		/// <param name="path">Path.</param>
		public static string OOOQQQOCOD(string guid, string path)
		//-----------------------------------------------------
		{ 
			GameObject objAsset = null;
			// Returns early only when guid is empty and path is a single space; other empty inputs
			// still go on to the lookups.
			if(guid == "" && path == " ")
			{
				return "";
			}
			
			//Use guid as primary
			objAsset = (GameObject)AssetDatabase.LoadAssetAtPath(AssetDatabase.GUIDToAssetPath(guid),typeof(GameObject));
			// The GUID is tried first; the path is a fallback only when that fails and the path is
			// not empty.
			if(objAsset == null && path != "")
			{
				objAsset = (GameObject)AssetDatabase.LoadAssetAtPath(path,typeof(GameObject));
			}
			// The GUID is read again from the found asset, so a stale GUID with a good path yields
			// the asset's current GUID.
			if(objAsset != null)
				return AssetDatabase.AssetPathToGUID(AssetDatabase.GetAssetPath(objAsset));
			else
				return "";
		}
		
		
		/// <summary>
		/// Same lookup as OOOQQQOCOD, but returns the GameObject asset itself, or null when neither
		/// the GUID nor the path finds one.
		/// </summary>
		public static GameObject GetObjectGO(string guid, string path)
		//-----------------------------------------------------
		{ 
			GameObject objAsset = null;
			if(guid == "" && path == " ")
			{
				return null;
			}
			
			//Use guid as primary
			objAsset = (GameObject)AssetDatabase.LoadAssetAtPath(AssetDatabase.GUIDToAssetPath(guid),typeof(GameObject));
			if(objAsset == null && path != "")
			{
				objAsset = (GameObject)AssetDatabase.LoadAssetAtPath(path,typeof(GameObject));
			}
			
			return objAsset;
		}
		
		/// <summary>
		/// Gets the object GO static.
		/// </summary>
		/// <returns>The object GO static.</returns>
		/// <param name="guid">Unique ID.</param>
		/// <param name="path">Path.</param>
		public static GameObject GetObjectGOStatic(string guid, string path)
		//-----------------------------------------------------
		{ 
			GameObject objAsset = null;
			if(guid == "" && path == " ")
			{
				return null;
			}
			
			//Use guid as primary
			objAsset = (GameObject)AssetDatabase.LoadAssetAtPath(AssetDatabase.GUIDToAssetPath(guid),typeof(GameObject));
			if(objAsset == null && path != "")
			{
				objAsset = (GameObject)AssetDatabase.LoadAssetAtPath(path,typeof(GameObject));
			}
			if(objAsset == null)return null;
			
			// Returns a new instance of the found asset rather than the asset; null is returned
			// when nothing is found.
			return (GameObject)MonoBehaviour.Instantiate(objAsset);
		}

		/// <summary>
		/// Gets the material GUID.
		/// </summary>
		/// <returns>The material GUID.</returns>
		/// <param name="guid">Unique ID.</param>
		/// <param name="path">Path.</param>
		public static string GetMaterialGUID(string guid, string path)
		//-----------------------------------------------------
		{ 
			// Material version of OOOQQQOCOD: GUID first, path as fallback, returning the found
			// material's current GUID or an empty string.
			Material objTmp = null;
			if(guid == "" && path == " ")
			{
				return "";
			}
			
			//Use guid as primary
			objTmp = (Material)AssetDatabase.LoadAssetAtPath(AssetDatabase.GUIDToAssetPath(guid),typeof(Material));
			if(objTmp == null && path != "")
			{
				objTmp = (Material)AssetDatabase.LoadAssetAtPath(path,typeof(Material));
			}
			if(objTmp != null)
				return AssetDatabase.AssetPathToGUID(AssetDatabase.GetAssetPath(objTmp));
			else
				return "";
		}

		/// <summary>
		/// Gets the material asset.
		/// </summary>
		/// <returns>The material asset.</returns>
		/// <param name="guid">Unique ID.</param>
		/// <param name="path">Path.</param>
		public static Material GetMaterialAsset(string guid, string path)
		//-----------------------------------------------------
		{ 
			// Same GUID-then-path lookup, returning the material asset itself or null.
			Material objTmp = null;
			if(guid == "" && path == " ")
			{
				return null;
			}
			
			//Use guid as primary
			objTmp = (Material)AssetDatabase.LoadAssetAtPath(AssetDatabase.GUIDToAssetPath(guid),typeof(Material));
			if(objTmp == null && path != "")
			{
				objTmp = (Material)AssetDatabase.LoadAssetAtPath(path,typeof(Material));
			}

			return objTmp;
		}
		
		
		/// <summary>
		/// Recovers the all.
		/// </summary>
		/// <param name="startobjectsGUID">Startobjects GU.</param>
		/// <param name="endObjectsGUID">End objects GU.</param>
		/// <param name="connectionObjectsGUID">Connection objects GU.</param>
		/// <param name="objectMaterialsGUID">Object materials GU.</param>
		/// <param name="startobjectsPATH">Startobjects PAT.</param>
		/// <param name="endObjectsPATH">End objects PAT.</param>
		/// <param name="connectionObjectsPATH">Connection objects PAT.</param>
		/// <param name="objectMaterialsPATH">Object materials PAT.</param>
		/// <param name="shapeNames">Shape names.</param>
		/// <param name="objectSettingsString">Object settings string.</param>
		/// <param name="snapVertices">Snap vertices.</param>
		public void OQCDDCCOCC(string startobjectsGUID, string endObjectsGUID, string connectionObjectsGUID, string objectMaterialsGUID, string startobjectsPATH, string endObjectsPATH, string connectionObjectsPATH, string objectMaterialsPATH, string shapeNames, string objectSettingsString, string snapVertices)
		//------------------------------------------------
					{
					
					// All list arguments are separated by '-~-', one entry per shape. Each
					// objectSettingsString entry holds start, end and connection parts separated
					// by '/', and each part is a '~' list read as trace axis, mirror horizontal
					// and mirror vertical, then the draw flag at 5, mirror z at 6 and flip faces
					// at 7.
					string[] tmpStr = System.Text.RegularExpressions.Regex.Split(objectSettingsString,"-~-");
					string tmp = "";
				string[] tmp2 = System.Text.RegularExpressions.Regex.Split(startobjectsGUID,"-~-");
				string[] tmp3 = System.Text.RegularExpressions.Regex.Split(startobjectsPATH,"-~-");
				
				//Reset arrays
				objectsVectorContainer.Clear();
				// Only these three are cleared; the start, end, connection, material, name and
				// snap containers are appended to, so they grow on every call.
				objectsFacesContainer.Clear();
				objectSettingsArray.Clear();
				
				string[] tmpArr;ObjectSettingsClass t;
				
				string[] strArr,strArr2;
				GameObject go;
				Vector2 vec2Pos = Vector2.zero;
				Vector2[] outerVecs = null;
				
				// The start loop creates one settings entry per start GUID, and the end and
				// connection loops index those entries, so their lists must not be longer; each
				// PATH list must be at least as long as its GUID list.
				for(int i = 0; i < tmp2.Length; i++)
				{
					//Get the object GUID
					tmp = OOOQQQOCOD(tmp2[i],tmp3[i]);
					// An empty string is stored when the object cannot be found, keeping list
					// positions aligned with shape indices.
					startObjectsContainer.Add(tmp);
					
					objectsVectorContainer.Add(null);
					objectsFacesContainer.Add(null);
					
					t = new ObjectSettingsClass();
					objectSettingsArray.Add(t);
					
					vec2Pos = Vector2.zero;
					
					//Has a start object
					if(tmp != "")
					{
						//Get for GUI points
						go = GetObjectGO(tmp,"");
						// The outline is traced with trace axis 2, which projects onto (x, y).
						OCCOQQCOOQ(i, 2,go,ref t.startVecs, ref t.startEdges,ref outerVecs);
						
						if(tmpStr.Length > i)
						{
							tmpArr = System.Text.RegularExpressions.Regex.Split(tmpStr[i],"/");//values
							if(tmpArr.Length > 1)
							{
								strArr = System.Text.RegularExpressions.Regex.Split(tmpArr[0],"~");
								// int.Parse throws on a malformed axis; only the exact text True
								// sets a flag, and anything else clears it.
								t.traceAxisStart = int.Parse(strArr[0]);
								selectedShape = i;
								DoOQQCDQOQOQ(go, t.traceAxisStart,"Start Object");
								
								
								//Mirror horizontal
								if(strArr[1] == "True")t.mirrorHorizontallyStart = true;
								else t.mirrorHorizontallyStart = false;
								
								//Mirror vertical
								if(strArr[2] == "True")t.mirrorVerticallyStart = true;
								else t.mirrorVerticallyStart = false;
								
								
								//Draw flag
								vec2Pos = new Vector2(1.0f,1.0f);
								if(strArr[5] == "True")t.drawStartObject = true;
								else t.drawStartObject = false;
								
								//Mirror z
								if(strArr[6] == "True")t.mirrorZStart = true;
								else t.mirrorZStart = false;
								
								//flipFaces
								if(strArr[7] == "True")t.flipFacesStart = true;
								else t.flipFacesStart = false;

								// Shape 0's draw flag also becomes the viewpane's own flag.
								if(i == 0)drawStartObject = t.drawStartObject;
							}
						}
						
						// Start outlines are shifted by (1, 1) when settings were read and by (0,
						// 0) otherwise, before they are drawn.
						t.offSetStart = vec2Pos;
						
						//Move the trace object with the given offset to be rendered properly in the view pane
						for(int i3 = 0; i3 < t.startVecs.Length; i3++)
						{
								t.startVecs[i3] += t.offSetStart;
						}
						
					}
					
					
				}
				
				//Get the end object GUID
				tmp2 = System.Text.RegularExpressions.Regex.Split(endObjectsGUID,"-~-");
				tmp3 = System.Text.RegularExpressions.Regex.Split(endObjectsPATH,"-~-");
				for(int i = 0; i < tmp2.Length; i++)
				{
					//Get the object GUID
					tmp = OOOQQQOCOD(tmp2[i],tmp3[i]);
					endObjectsContainer.Add(tmp);
					
					vec2Pos = Vector2.zero;
					// End settings come from the second '/' part; end outlines are never shifted,
					// since their offset is always (0, 0).
					t = objectSettingsArray[i];
					
					//Has an end object
					if(tmp != "")
					{
						//Get for GUI points
						go = GetObjectGO(tmp,"");
						OCCOQQCOOQ(i, 2,go,ref t.endVecs, ref t.endEdges,ref outerVecs);
						
						if(tmpStr.Length > i)
						{
							tmpArr = System.Text.RegularExpressions.Regex.Split(tmpStr[i],"/");
							if(tmpArr.Length > 1)
							{
								
								strArr = System.Text.RegularExpressions.Regex.Split(tmpArr[1],"~");
								t.traceAxisEnd = int.Parse(strArr[0]);
								selectedShape = i;
								DoOQQCDQOQOQ(go, t.traceAxisEnd,"End Object");
								
								
								//Mirror horizontal
								if(strArr[1] == "True")t.mirrorHorizontallyEnd = true;
								else t.mirrorHorizontallyEnd = false;
								
								//Mirror vertical
								if(strArr[2] == "True")t.mirrorVerticallyEnd = true;
								else t.mirrorVerticallyEnd = false;
								
								
								//Draw flag
								vec2Pos = new Vector2(0.0f,0);
								if(strArr[5] == "True")t.drawEndObject = true;
								else t.drawEndObject = false;
								
								//Mirror z
								if(strArr[6] == "True")t.mirrorZEnd = true;
								else t.mirrorZEnd = false;
								
								//flipFaces
								if(strArr[7] == "True")t.flipFacesEnd = true;
								else t.flipFacesEnd = false;
								
								if(i == 0)drawEndObject = t.drawEndObject;
							}
						}
						
						t.offSetEnd = vec2Pos;
						
						//Move the trace object with the given offset to be rendered properly in the view pane
						for(int i3 = 0; i3 < t.endVecs.Length; i3++)
						{
								t.endVecs[i3] += t.offSetEnd;
						}
						
						
					}
					
				}
				
				//Get the connection object GUID
				tmp2 = System.Text.RegularExpressions.Regex.Split(connectionObjectsGUID,"-~-");
				tmp3 = System.Text.RegularExpressions.Regex.Split(connectionObjectsPATH,"-~-");
				for(int i = 0; i < tmp2.Length; i++)
				{
					//Get the object GUID
					tmp = OOOQQQOCOD(tmp2[i],tmp3[i]);
					connectionObjectsContainer.Add(tmp);
					
					vec2Pos = Vector2.zero;
					// Connection settings come from the third '/' part and, like the end settings,
					// leave the outline unshifted.
					t = objectSettingsArray[i];
					
					//Has a connection object
					if(tmp != "")
					{
						//Get for GUI points
						go = GetObjectGO(tmp,"");
						OCCOQQCOOQ(i, 2,go,ref t.connectionVecs, ref t.connectionEdges,ref outerVecs);
						
						if(tmpStr.Length > i)
						{
							tmpArr = System.Text.RegularExpressions.Regex.Split(tmpStr[i],"/");
							if(tmpArr.Length > 1)
							{
								
								strArr2 = System.Text.RegularExpressions.Regex.Split(tmpArr[2],"~");
								t.traceAxisConnection = int.Parse(strArr2[0]);
								selectedShape = i;
								DoOQQCDQOQOQ(go, t.traceAxisConnection,"Connection Object");
								
								//Mirror horizontal
								if(strArr2[1] == "True")t.mirrorHorizontallyConnection = true;
								else t.mirrorHorizontallyConnection = false;
								
								//Mirror vertical
								if(strArr2[2] == "True")t.mirrorVerticallyConnection = true;
								else t.mirrorVerticallyConnection = false;
								
								
								//Draw flag
								vec2Pos = new Vector2(0.0f,0);
								if(strArr2[5] == "True")t.drawConnectionObject = true;
								else t.drawConnectionObject = false;
								
								//Mirror z
								if(strArr2[6] == "True")t.mirrorZConnection = true;
								else t.mirrorZConnection = false;
								
								//flipFaces
								if(strArr2[7] == "True")t.flipFacesConnection = true;
								else t.flipFacesConnection = false;
								
								if(i == 0)drawConnectionObject = t.drawConnectionObject;
							}
						}
						
						t.offSetConnection = vec2Pos;
						
						//Move the trace object with the given offset to be rendered properly in the view pane
						for(int i3 = 0; i3 < t.connectionVecs.Length; i3++)
						{
								t.connectionVecs[i3] += t.offSetConnection;
						}
						
						
					}
					
					
				}
				
				tmp2 = System.Text.RegularExpressions.Regex.Split(objectMaterialsGUID,"-~-");
				tmp3 = System.Text.RegularExpressions.Regex.Split(objectMaterialsPATH,"-~-");
				for(int i = 0; i < tmp2.Length; i++)
				{
					// Material GUIDs go through the same GUID-then-path lookup, with an empty
					// string stored for missing materials.
					tmp = GetMaterialGUID(tmp2[i],tmp3[i]);
					objectsMaterialContainer.Add(tmp);
				}
				
				tmp3 = System.Text.RegularExpressions.Regex.Split(shapeNames,"-~-");
				for(int i = 0; i < tmp3.Length; i++)
				{
					// Empty names get a 1-based default such as 'Shape 3'.
					if(tmp3[i] != ""){
						shapeNameContainer.Add(tmp3[i]);
					}else{
						shapeNameContainer.Add("Shape "+(i+1).ToString());
					}
				}
				
				//Add new shapenames if any
				if(shapeNameContainer.Count < pointsContainer.Count)
				{
					// Names are padded so there is one per shape in pointsContainer.
					for(int i = shapeNameContainer.Count; i < pointsContainer.Count; i++)
					{
						shapeNameContainer.Add("Shape "+(i+1).ToString());
					}
				}
				shapeNameStrArray = (string[])shapeNameContainer.ToArray(typeof(string));
				
				//Get snap vertex info
				tmp3 = System.Text.RegularExpressions.Regex.Split(snapVertices," ");
				// Snap flags are space separated: exactly True gives true, an empty entry gives
				// true, and anything else gives false.
				for(int i = 0; i < tmp3.Length; i++)
				{
					if(tmp3[i] != "")
						if(tmp3[i] == "True")
							snapVerticesContainer.Add(true);
						else
							snapVerticesContainer.Add(false);
					else
						snapVerticesContainer.Add(true);
					
				}
				//Add new snap flags if any
				if(snapVerticesContainer.Count < pointsContainer.Count)
				{
					// Missing flags default to true, one per shape.
					for(int i = snapVerticesContainer.Count; i < pointsContainer.Count; i++)
					{
						snapVerticesContainer.Add(true);
					}
				}
				// Shape 0 is made current again, since the loops above leave selectedShape at the
				// last shape that had settings.
				selectedShape = 0;
				traceObjectInt = 0;
				
				// Shape 0's start settings are copied into the view's trace and mirror fields when
				// its start object is drawn.
				if(drawStartObject)ODQODCQQQQ("start",true);
				
		}
		
		/// <summary>
		/// Converts the node, connection, edge and uv strings to arrays
		/// </summary>
		/// <param name="nodesArray">Nodes string.</param>
		/// <param name="connectionArray">Connection string.</param>
		/// <param name="edgeArray">Edge string.</param>
		/// <param name="uvArray">Uv string.</param>
		/// <param name="eNodes">E nodes.</param>
		/// <param name="eEdges">E edges.</param>
		/// <param name="eUV">E UV.</param>
		/// <param name="eSmooth">E smooth.</param>
		public static void ODCQDDCCOO(string nodesArray, string connectionArray, string edgeArray, string uvArray, ref ArrayList eNodes, ref ArrayList eEdges, ref ArrayList eUV, ref ArrayList eSmooth)
		//-----------------------------------------------------
		{
			Vector2 previousNode = new Vector2(1001f,1001f);
			ArrayList nodes = new ArrayList();
			// nodesArray is parsed by OQOQDQOOCC into one entry per '/'-separated component.
			if(nodesArray != "")nodes = OQOQDQOOCC(nodesArray);
			
			//Build the edges
			if(edgeArray == "")
			{
				// Without an edge string, the nodes are chained in order, e.g. 3 nodes give [0,1,
				// 1,2].
				for(int i = 0; i < nodes.Count-1; i++)
				{
					eEdges.Add(i);
					eEdges.Add(i+1);
				}
			}
			else
			{
				string edgeString = edgeArray;
				char[] separators = new char[1];
				separators[0] = " "[0];
				// Otherwise the edge string holds space-separated ints; int.Parse throws on any
				// bad token, including an empty one left by doubled spaces.
				string[] edgeStrings = edgeString.Split(separators);
				eEdges.Clear();
				for(int i = 0; i < edgeStrings.Length; i++)eEdges.Add(int.Parse(edgeStrings[i]));
			}
			
			ArrayList uvs = new ArrayList();
			ArrayList smoothFlags = new ArrayList();
			// Smooth flags fall back to all true when they are missing or when their count differs
			// from the node count.
			if(connectionArray != "")smoothFlags = OQCQOODDQQ(connectionArray);
			if(smoothFlags == null)smoothFlags = OOCCQODCDQ(nodes.Count);
			if(smoothFlags.Count != nodes.Count)smoothFlags = OOCCQODCDQ(nodes.Count);
			
			int uvIndex = 0;
			int unusedIndex = 0;
			eUV.Clear();
			
			//Add the nodes, skipping duplicates of the previous node
			for(int i = 0; i < nodes.Count; i++)
			{
				// The first node is always smooth; later nodes are skipped when equal to the
				// previous node, and a flag of 1 marks a node as a corner (false).
				if(i == 0)
				{
					eNodes.Add(nodes[i]);
					eSmooth.Add(true);
					if(uvs.Count > 0)eUV.Add(uvs[uvIndex]);
					uvIndex++;
				}
				else if((Vector2)nodes[i] != previousNode)
				{
					eNodes.Add(nodes[i]);
					if(uvs.Count > 0)eUV.Add(uvs[i]);
					if(smoothFlags[i] is int && (int)smoothFlags[i] == 1)
					{
						eSmooth.Add(false);
					}
					else
					{
						eSmooth.Add(true);
					}
					uvIndex++;
				}
				// previousNode is updated even for skipped nodes, so a run of equal nodes keeps
				// only its first entry.
				previousNode = (Vector2)nodes[i];
			}
			
			//Calculate the uvs from the node distances
			if(uvArray == "")
			{
				// Without a UV string, each UV is the cumulative length divided by the total
				// length, computed over all nodes including skipped duplicates; e.g. (0,0), (3,0),
				// (3,4) give 0, 3/7, 1. If every node coincides, totalDist is 0 and the later
				// entries are not finite.
				float totalDist = 0f;
				for(int i = 0; i < nodes.Count-1; i++)
				{
					totalDist += Vector2.Distance((Vector2)nodes[i],(Vector2)nodes[i+1]);
				}
				float currentDist = 0f;
				eUV.Clear();
				eUV.Add(0f);
				for(int i = 1; i < nodes.Count; i++)
				{
					currentDist += Vector2.Distance((Vector2)nodes[i-1],(Vector2)nodes[i]);
					eUV.Add(currentDist/totalDist);
				}
			}
		}
		
		
		/// <summary>
		/// Converts the ArrayList with GUIDs to a path string
		/// </summary>
		/// <returns>The array info to string.</returns>
		/// <param name="arr">Arr.</param>
		public string OOODDCQQQQ(ArrayList arr)
		{
			// Each non-empty GUID becomes its asset path, while empty entries stay null, which
			// string.Join writes as empty text, so positions are kept; the result uses the same
			// '-~-' separator that the loaders split on.
			string[] strArrResult = new string[arr.Count];
			for(int i = 0; i < arr.Count; i++)
			{
				if(arr[i] != "")
				{
					strArrResult[i] = AssetDatabase.GUIDToAssetPath((string)arr[i]);
				}
			}
			return string.Join("-~-",strArrResult);
		}
		
		//************************
		//Handle offset/error checking
		//************************
		
		/// <summary>
		/// Shifts the edge pointers after the first edge that uses the node up by one.
		/// </summary>
		/// <param name="eEdges">E edges.</param>
		/// <param name="node">Node.</param>
		public static void ODDOODDOOC(ref ArrayList eEdges, int node)
		//-----------------------------------------------------
		{
			// Makes room for a node inserted at index node: edges before the first edge that
			// touches node, and that edge itself, are copied unchanged, and every later index at
			// or above node moves up by one. Example: [0,1, 1,2, 2,3] with node 1 become [0,1,
			// 2,3, 3,4].
			ArrayList tmpEdgeArray = new ArrayList();
			tmpEdgeArray.AddRange(eEdges);
			
			eEdges.Clear();
			
			bool edgeHit = false;
			for(int i = 0; i < tmpEdgeArray.Count; i+= 2)
			{
				int hit = (int)tmpEdgeArray[i];
				int hit2 = (int)tmpEdgeArray[i+1];
				
				//Not the node
				if(hit != node && hit2 != node && !edgeHit)
				{
					eEdges.Add(hit);
					eEdges.Add(hit2);
				}
				//Got the node in an edgeArray
				else if((hit == node || hit2 == node) && !edgeHit)
				{
					eEdges.Add(hit);
					eEdges.Add(hit2);

				}
				//Compensate for the node since its an edge pointer
				else{ 
					if(hit >= node) eEdges.Add(hit+1);
					else eEdges.Add(hit);
			
					if(hit2 >= node) eEdges.Add(hit2+1);
					else eEdges.Add(hit2);
				}
				if(hit == node || hit2 == node)edgeHit = true;
			}
		}

		/// <summary>
		/// Shifts the edge pointers from the first edge that uses the node down by one.
		/// </summary>
		/// <param name="eEdges">E edges.</param>
		/// <param name="node">Node.</param>
		public static void OQCCDDOCCO(ref ArrayList eEdges, int node)
		//-----------------------------------------------------
		{
			// From the first edge that touches node onward, including that edge, both indices drop
			// by one without a range check, while earlier edges are copied unchanged. Example:
			// [0,1, 1,2, 2,3] with node 2 become [0,1, 0,1, 1,2].
			ArrayList tmpEdgeArray = new ArrayList();
			tmpEdgeArray.AddRange(eEdges);
			
			eEdges.Clear();
			
			string tst = "";
			bool edgeHit = false;
			for(int i = 0; i < tmpEdgeArray.Count; i+= 2)
			{
				int hit = (int)tmpEdgeArray[i];
				int hit2 = (int)tmpEdgeArray[i+1];
				
				if(hit == node || hit2 == node)edgeHit = true;
				//Not the removed node
				if(!edgeHit)
				{
					eEdges.Add(hit);
					eEdges.Add(hit2);
					tst += hit+" "+hit2+" ";
				}
				//Compensate for the removed node since its an edge pointer
				else{ 
					eEdges.Add(hit-1);
			
					eEdges.Add(hit2-1);
					tst += (hit-1)+" "+(hit2-1)+" ";
				}
			}
		}

		/// <summary>
		/// Horizontals the mirror vs2.
		/// </summary>
		/// <returns>The mirror vs2.</returns>
		/// <param name="arr">Arr.</param>
		/// <param name="type">Type of trace or viewpane offset</param>
		public static ArrayList OQDOQDDQQQ(ArrayList arr,int type)
		//-----------------------------------------------------
		{
				// Mirrors in place and returns the same list: type 0 negates x and any other type
				// negates y; e.g. (2, 3) becomes (−2, 3) for type 0.
				for(int i = 0; i < arr.Count; i++)
				{
					Vector2 lhs = (Vector2)arr[i];
					//Horizontal is only for x axis (type = 0)	
					if(type == 0)
					{
						arr[i] = new Vector2(-lhs.x,lhs.y);
					}else{
						arr[i] = new Vector2(lhs.x,-lhs.y);
					}
				}
				
				return arr;
		}
		/// <summary>
		/// Horizontals the mirror vs.
		/// </summary>
		/// <returns>The mirror vs.</returns>
		/// <param name="arr">Arr.</param>
		/// <param name="type">Type of trace or viewpane offset</param>
		/// <param name="offset">Offset.</param>
		public static Vector2[] ODOOOOQQDD(Vector2[] arr,int type , ref Vector2 offset)
		//-----------------------------------------------------
		{
			// Mirrors the array in place and mirrors offset the same way through the ref
			// parameter. Each point is taken relative to offset, flipped, then moved by the
			// flipped offset, which is the same as flipping the point directly. Example: (3, 1)
			// with offset (1, 0) and type 0 gives (−3, 1), and offset becomes (−1, 0).
			Vector2 offsetMirror = Vector2.zero;
			//Horizontal is only for x axis (type = 0)	
			if(type == 0)
			{
				offsetMirror = new Vector2(-offset.x,offset.y);
			}else{
				offsetMirror = new Vector2(offset.x,-offset.y);
			}
				for(int i = 0; i < arr.Length; i++)
				{
					Vector2 lhs = arr[i] - offset;
					//Horizontal is only for x axis (type = 0)	
					if(type == 0)
					{
						arr[i] = new Vector2(-lhs.x,lhs.y) + offsetMirror;
					}else{
						arr[i] = new Vector2(lhs.x,-lhs.y) + offsetMirror;
					}
				}
				
				offset = offsetMirror;
				
				return arr;
		}
		
		/// <summary>
		/// Orders the vs.
		/// </summary>
		/// <returns>The vs.</returns>
		/// <param name="arr">Arr.</param>
		/// <param name="el">El.</param>
		public static ArrayList ODDOQQQODD(ArrayList arr, int el)
		//-----------------------------------------------------
		{
			
			// Greedy nearest-neighbour ordering: starts with arr[el], then repeatedly takes the
			// remaining point closest to the last one taken, emptying arr in the process. Example:
			// (0,0), (5,0), (1,0) from el 0 give (0,0), (1,0), (5,0).
			ArrayList nArr = new ArrayList();
			
			Vector2 tmp = (Vector2)arr[el];
			nArr.Add(tmp);
			arr.RemoveAt(el);
			
			while(arr.Count > 0)
			{
				int ii = 0;
				// ii stays 0 when no remaining point is nearer than 10000 units, so the first
				// remaining point is taken.
				float dMin = 10000;
				for(int i = 0; i < arr.Count; i++)
				{
					Vector2 tmp2 = (Vector2)arr[i];
					float d = Vector2.Distance(tmp,tmp2);
					
					if(d < dMin)
					{
						dMin = d;
						ii = i;
					}
				}
				
				tmp = (Vector2)arr[ii];
				nArr.Add(tmp);
				arr.RemoveAt(ii);
			}
			
			return nArr;

		}
		
		
		
		
		//@@*****************************************************************
		
		//Handle Editor Controls
		//*****************************
		
		/// <summary>
		/// Finds the closest edge indices.
		/// </summary>
		/// <param name="vPoint">V point.</param>
		/// <param name="i1">Node1.</param>
		/// <param name="i2">Node2.</param>
		public void OOCCCOCDDO(Vector2 vPoint , ref int i1, ref int i2)
		//-----------------------------------------------------
		{
				// Finds the edge nearest vPoint by the distance to its closest point on the
				// segment and writes its two node indices to i1 and i2; they are left untouched
				// when there are no edges.
				float closestDist = 10000f;
				int closestIndex = -1;
				Vector2 n1 = Vector2.zero;
				Vector2 n2 = Vector2.zero;
				
				ArrayList checkArr = new ArrayList();
				checkArr.AddRange(points);
				
				// When closed, points[0] is also appended at index points.Count, so an edge may
				// use that index for the closing segment.
				if(closed)checkArr.Add(points[0]);
				
				for(int g = 0; g < edgeArray.Count; g += 2)
				{
					n1 = (Vector2)checkArr[(int)edgeArray[g]];
					n2 = (Vector2)checkArr[(int)edgeArray[g+1]];
				
					Vector2 toPos = vPoint - n1;
						Vector2 dir = (n2 - n1).normalized;
					float dist = Vector2.Distance(n1,n2);
					
					// val is vPoint's projection onto the edge, clamped to the edge's ends as in
					// ODOOQOQOQQ.
					float val = Vector2.Dot(dir,toPos);
					Vector2 cMPoint = Vector2.zero;
					if(val <= 0f)
					    cMPoint = n1;
					
					else if(val >= dist)
					    cMPoint =  n2;
					
					else
					{
						Vector2 vDist = dir * val;
						cMPoint = n1 + vDist;
					}
					
					// With a strict <, the earliest of several equally close edges wins.
					float d = Vector2.Distance(vPoint,cMPoint);
					
					if(d < closestDist)
					{
						closestDist = d;
						closestIndex = g;
						i1 = (int)edgeArray[g];
						i2 = (int)edgeArray[g+1];
						
					}
				}
				
				
		}
		
		/// <summary>
		/// Checks if an edge between the two nodes exists.
		/// </summary>
		/// <returns><c>true</c>, if the edge exists, <c>false</c> otherwise.</returns>
		/// <param name="node1">First node.</param>
		/// <param name="node2">Second node.</param>
		public bool OOQCOQOOOD(int node1 , int node2)
		//-----------------------------------------------------
		{
			// True when any pair matches the two nodes in either order.
			for(int i = 0; i < edgeArray.Count; i+=2)
			{
				if( ((int)edgeArray[i] == node1 && (int)edgeArray[i+1] == node2) || ((int)edgeArray[i] == node2 && (int)edgeArray[i+1] == node1 ))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Find the closest path from a start vertice.
		/// </summary>
		/// <returns><c>true</c>, if path was found, <c>false</c> otherwise.</returns>
		/// <param name="currentInt">Current int.</param>
		/// <param name="oldInt">Old int.</param>
		/// <param name="edgePairDone">Edge pair done.</param>
		public bool OODQODOOCD(ref int currentInt,ref int oldInt,ref bool[] edgePairDone)
		//-----------------------------------------------------
		{
			// One step of a walk along edges: takes the first unused edge touching currentInt,
			// marks it used, stores currentInt in oldInt and moves currentInt to the other end;
			// e.g. edges [0,1, 1,2] from 1 step to 0. edgePairDone needs one flag per edge
			// (edgeArray.Count / 2), and false is returned with nothing changed when no unused
			// edge touches the node.
			int checkCount = 0;

			for(int e = 0; e < edgeArray.Count; e+=2)
			{
				if(!edgePairDone[checkCount])
				{
					if(currentInt == (int)edgeArray[e] || currentInt == (int)edgeArray[e+1])
					{
						edgePairDone[checkCount] = true;
						//Get the old reference
						oldInt = currentInt;
						if(currentInt == (int)edgeArray[e])
						{
							currentInt = (int)edgeArray[e+1];
						}
						else
						{
							currentInt = (int)edgeArray[e];
						}
						
						return true;
						
					}
				}
				checkCount++;
			}
			
			return false;
		}
		
		/// <summary>
		/// Flips the edges.
		/// </summary>
		public void ODQOQQQDDD()
		//-----------------------------------------------------
		{
			// Reverses the order of the edges and swaps each edge's two ends: [0,1, 1,2] becomes
			// [2,1, 1,0].
			ArrayList tmpEdgeArray = new ArrayList();
			tmpEdgeArray.AddRange(edgeArray);
			
			edgeArray.Clear();
			for(int i = 0; i < tmpEdgeArray.Count; i+=2)
			{
				edgeArray.Insert(0,(int)tmpEdgeArray[i]);
				edgeArray.Insert(0,(int)tmpEdgeArray[i+1]);
			}
		}
		
		/// <summary>
		/// Submits the object settings.
		/// </summary>
		/// <param name="disType">Dis type.</param>
		/// <param name="flag">If set to <c>true</c> flag.</param>
		public void ODQODCQQQQ(string disType, bool flag)
		//-----------------------------------------------------
		{
			// Only 'start' is handled: the start object's draw flag is set on both the settings
			// entry and the view, and its trace axis, mirror and flip settings are copied into the
			// view fields; it needs an entry at selectedShape.
			ObjectSettingsClass t = objectSettingsArray[selectedShape];
			if(disType == "start"){
				
				t.drawStartObject = this.drawStartObject = flag;
				
				traceAxis = t.traceAxisStart;
				mirrorHorizontally = t.mirrorHorizontallyStart;
				mirrorVertically = t.mirrorVerticallyStart;
				mirrorZ = t.mirrorZStart;
				flipObjectFaces = t.flipFacesStart;

			}
		
		}
		
		
		/// <summary>
		/// Checks if the node is selected.
		/// </summary>
		/// <returns><c>true</c>, if the node is selected, <c>false</c> otherwise.</returns>
		/// <param name="pt">Point.</param>
		public bool ODODODQCCQ(int pt)
		//-----------------------------------------------------
		{
			// Linear membership test on selectedNodes.
			bool isOn = false;
			for(int i = 0 ; i < selectedNodes.Count; i++)
			{
				if(selectedNodes[i] == pt)
				{
					isOn = true;
					break;
				}
			}
			return isOn;
		}
		
		
		
		/// <summary>
		/// Checks on which side of the line from pSource to pTarget the point lies.
		/// </summary>
		/// <returns><c>true</c>, if the point is not on the right side, <c>false</c> otherwise.</returns>
		/// <param name="pTarget">P target.</param>
		/// <param name="pSource">P source.</param>
		/// <param name="pCheck">P check.</param>
		public bool ODQDOOOOOO(Vector3 pTarget, Vector3 pSource, Vector3 pCheck)
		{
			// Side test on the XZ plane: it returns true when the y part of the cross product of
			// the directions source→target and source→check is at least 0. Example: source (0,0,0)
			// and target (1,0,0) with check (0,0,−1) give y = 1 and true; check (0,0,1) gives −1
			// and false.
			Vector3 normal = (pTarget - pSource).normalized;
			Vector3 v2 = (pCheck - pSource).normalized;
			Vector3 cross = Vector3.Cross(normal,v2);
			// Points on the line, or equal to pSource (whose direction normalizes to zero), give 0
			// and return true.
			if (cross.y < 0) {
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Gets the name of the trace string to int.
		/// </summary>
		/// <param name="traceString">Trace string.</param>
		/// <param name="traceInt">Trace int.</param>
		public void OOCOQDQDOC(string traceString,ref int traceInt)
		{
		}
		
		/// <summary>
		/// Converts a node-string to an ArrayList
		/// </summary>
		/// <returns>The node string to array.</returns>
		/// <param name="nodes">Nodes.</param>
		public static ArrayList OQOQDQOOCC(string nodes)
		{
			// An empty string gives an empty list; otherwise one entry is added for each non-empty
			// '/'-separated component.
			ArrayList nodeList = new ArrayList();
			if (nodes != "")
			{
				string nodeString = nodes;
				char[]  separators = new char[1];
				separators[0] = "/"[0];
				var components = nodeString.Split(separators);
				for(int i = 0; i < components.Length; i++)
				{
					if (components[i] != "")
					{
						var pairs = components[i].Split(" "[0]);
						nodeList.Add(new Vector2(1.0f,1.0f));
					}
				}
			}
			return nodeList;
		}
		
		/// <summary>
		/// Converts an array string to elements
		/// </summary>
		/// <returns>The array string to array.</returns>
		/// <param name="nodes">Nodes.</param>
		public static ArrayList OQCQOODDQQ(string nodes)
		//Convert nodes element string to element array
		{
			// Parses a list of ints separated by spaces, or by '/' when splitting on spaces gives
			// a single non-empty piece; e.g. '1 0 1' and '1/0/1' both give [1, 0, 1]. Empty pieces
			// are skipped, and int.Parse throws on any other bad text.
			ArrayList elements = new ArrayList();
			if (nodes != "") 
			{ 
				string elementString = nodes;
				char[] separators = new char[1];
				separators[0] = " "[0];
		        var components = elementString.Split(separators); 
				//Fall back to the slash separator when there is only one element
		        if(components.Length == 1 && components[0] != "")
		        {
		        	string elementString2 = nodes; 
					char[] separators2 = new char[1];
					separators2[0] = "/"[0];
		        	components = elementString2.Split(separators2);
		        }
		        for(int i = 0; i < components.Length; i++)
		        {
			        if(components[i] != "")
			        {
						elements.Add(int.Parse(components[i]));
			        }
		        }
			}
			return elements;
		}

		// Selects the crossing element whose center point lies closest to the clicked graph position.
		public void OCDCQCDDDQ(Vector2 pos)
		{
			float closestDist = float.MaxValue;
			for(int i = 0; i < crossingElements.Count; i++)
			{
				Vector3 c = crossingElements[i].centerPoint;
				float d = Vector2.Distance(pos, new Vector2(c.x, c.z));
				if(d < closestDist)
				{
					closestDist = d;
					selectedConnection = i;
				}
			}
		}
	}
}
