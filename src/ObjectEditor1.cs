/*
 * A Unity editor canvas for drawing and editing a 2D polyline profile, with a mesh-tracing tool
 * that builds the profile from a cross-section of a model. OnGUI is called once per GUI event:
 * repaints draw a grid and the curve, and mouse and key events add, select, drag or delete nodes,
 * or pan and zoom the view. The node list and its per-node snap, weight, colour and UV lists are
 * edited together at the same indices, and every edit ends by rebuilding the UVs with UpdateUVS.
 * ProcessMesh replaces all of these lists from mesh vertices near a plane, ordered by SortVertices
 * into a connected path.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace EasyRoads3Dv3Editor {
	[Serializable()]
	public class ObjectEditor1 {
		
		private static Color xAxisColor = new Color(1f,0f,0f,0.4f);
		private static Color yAxisColor = new Color(1f,0f,0f,0.4f);
		private static Color majorGridColor = new Color(0.3f,0.3f,0.3f,0.4f);
		private static Color minorGridColor = new Color(0.4f,0.4f,0.4f,0.1f);
		private static Color labelColor = new Color(0f,0f,0f,0.4f);
		private static Color gridLineColor = new Color(0f,1f,0f,0.9f);
		private static Color solidBlack = new Color(0f,0f,0f,1f);
		private static Color translucentWhite = new Color(1f,1f,1f,0.9f);
	    /// <summary>
	    /// Set to true by every node insert, move or delete and never cleared in this class, so it
	    /// records that an edit happened since the owner last reset it.
	    /// </summary>
	    public bool isChanged;
		
		/// <summary>
		/// The lists are stored by reference, so edits made here change the caller's lists. points
		/// must be assigned before FrameSelected, which reads it to fit the view.
		/// </summary>
		public ObjectEditor1(Rect rect, List<Vector2> arr, List<float> t_uvs, List<bool> snapArray, List<float> snapWeightArray, List<Color> colorArray, bool clamped) {
			clampHeight = clamped;
			points = arr;
			FrameSelected(rect);
			uvs = t_uvs;
			snapList = snapArray;
			snapWeightList = snapWeightArray;
			colorList = colorArray;
		}
		
		private bool clampHeight;
		public bool closed;
        public bool clampUVs;
        public bool excludeTerrainSplats;

	    /// <summary>
	    /// Colour used by DrawCurve for the segments between nodes.
	    /// </summary>
	    public Color curveColor {
			get { return m_CurveColor; }
			set { m_CurveColor = value; }
		}

        public Color m_CurveColor = new Color(0, 0, 0, 1);
		
		//List data
		public List<Vector2> points = new List<Vector2>();
		/// <summary>
		/// Parallel to points: index i of uvs, snapList, snapWeightList and colorList belongs to
		/// node i, so inserts and removals must touch all of them at the same index.
		/// </summary>
		public List<float> uvs = new List<float>();
		public List<bool> snapList = new List<bool>();
		public List<float> snapWeightList = new List<float>();
		public List<Color> colorList = new List<Color>();
		
		/// <summary>
		/// Index of the primary selected node, or -1 for none; drags move every selected node by
		/// this node's offset.
		/// </summary>
		public int selectedNode = -1;
		Vector2 mouseDelta = Vector2.zero;
		
		/// <summary>
		/// Kept sorted ascending so that the delete handler can shift each index by the number of
		/// nodes already removed.
		/// </summary>
		public List<int> selectedNodes = new List<int>();
		/// <summary>
		/// Set when a click lands on an already selected node; it blocks the drag branches until
		/// the next MouseUp clears it.
		/// </summary>
		private bool ignoreDeselect = false;
		public int traceAxis = 1;
		private Vector2 dragOffset;
		/// <summary>
		/// View restored by the R key; scale's y is the negated x so curve y grows upward on
		/// screen.
		/// </summary>
		private Vector2 defaultTranslation = new Vector2(355f, 355f);

        private Vector2 translation = new Vector2(355f, 355f);

        private Vector2 defaultScale = new Vector2(150f, -150f);

        private Vector2 scale = new Vector2(250f, -250f);
        private bool isDragging = false;

        /// <summary>
        /// Fits the view so the bounding box of all nodes, plus a margin, fills the rect with equal
        /// x and y scale; with no nodes the view is left unchanged.
        /// </summary>
        public void FrameSelected(Rect rect)
        {
            if (points.Count == 0)
            {
                return;
            }

            Vector2 point = points[0];
            Vector2 flatPoint = (Vector2)new Vector3(point.x, point.y, 0f);
            Bounds bounds = new Bounds(flatPoint, Vector3.zero);
            for (int i = 0; i < points.Count; i++)
            {
                point = points[i];
                flatPoint = (Vector2)new Vector3(point.x, point.y, 0f);
                bounds.Encapsulate(flatPoint);
            }
            if (points.Count != 1)
            {
                // Expand adds to the full size, half on each side. Example: nodes (0,0) and (1,1)
                // in a 500-pixel-wide rect give a margin of 250·1.414/500 ≈ 0.707, so the box runs
                // from about -0.354 to 1.354.
                bounds.Expand(Mathf.Max((250f * bounds.size.magnitude) / rect.width, 0.0001f));
            }
            else
            {
                bounds.Expand(Mathf.Max(1f, 0.0001f));
            }
            // The smaller ratio is used so the whole box fits both ways; in the example above,
            // 500/1.707 ≈ 292.9 pixels per unit.
            this.scale.x = Mathf.Min((float)(rect.width / bounds.size.x), (float)(rect.height / bounds.size.y));
            this.scale.y = -this.scale.x;
            this.translation.x = -bounds.min.x * this.scale.x;
            // Places bounds.min at the bottom-left pixel (0, rect.height); in the example, node
            // (0,0) lands at about (103.6, 396.4).
            this.translation.y = rect.height - (bounds.min.y * this.scale.y);
        }

        /// <summary>
        /// Handles exactly one branch per event, so the order of the else-if chain decides
        /// precedence: ctrl+double-click before double-click before a plain click, and alt-drag
        /// panning before selection. Returns true when nodes were added, moved or removed during
        /// this event.
        /// </summary>
        public bool OnGUI(Rect rect, ProceduralObjectsEditor instance)
        {		    
			var changed = false;
            GUILayout.BeginArea(rect);
            Color color = GUI.color;
            Vector2 mouseDelta = Event.current.mousePosition;
			// The local mouseDelta holds the pointer position inside the area, not a delta; later
			// branches test it against the top edge.
			var isMouseEvent = (((Event.current.type == EventType.MouseDown) || (Event.current.type == EventType.MouseDrag)) || (Event.current.type == EventType.MouseUp));

			if (Event.current.type == EventType.Repaint) {
				DrawGrid (rect);
				DrawCurve ();
			}
			else if ((Event.current.type == EventType.MouseDown) && (Event.current.clickCount == 2) && Event.current.control) {			    
				var insertIndex = FindInsertNode (this.transformedMousePosition);
				if (insertIndex < 0) insertIndex = points.Count;
			    var newPoint = new Vector2 {
			        x = this.transformedMousePosition.x,
			        y = this.transformedMousePosition.y
			    };
			    points.Insert (insertIndex, newPoint);
				snapList.Insert (insertIndex,false);
				snapWeightList.Insert(insertIndex,0f);
				colorList.Insert(insertIndex,Color.white);
				changed = true;
				isChanged = true;
			        
				// The new node got no UV entry above; UpdateUVS rebuilds the whole uvs list to one
				// entry per node.
				if(!excludeTerrainSplats) UpdateUVS (points, ref uvs); //update the uvs (for even distribution)
				else UpdateUVS(points, colorList, ref uvs); //update the uvs (for even distribution)

                instance.Repaint ();
			}else if ((Event.current.type == EventType.MouseDown) && (Event.current.clickCount == 2)) {
				//If we dont double click on an item add a new one
				this.FindClosestNode (this.transformedMousePosition, out float distance);
				// The hit radius is 20 pixels over the length of (scale.x, -scale.x), about 14
				// pixels; at scale 250 it is 20/353.6 ≈ 0.057 curve units.
				if (distance >= (20f / this.scale.magnitude)) {
                    var newPoint = new Vector2 {
                        x = this.transformedMousePosition.x,
                        y = this.transformedMousePosition.y
                    };
                    points.Add (newPoint);
					snapList.Add(false);
					snapWeightList.Add(0f);
					colorList.Add(Color.white);
					
					if(!excludeTerrainSplats) UpdateUVS (points, ref uvs); //update the uvs (for even distribution)
					else UpdateUVS(points, colorList, ref uvs); //update the uvs (for even distribution)
                }

				changed = true;
				isChanged = true;
				instance.Repaint ();
			}
			else if ((Event.current.type == EventType.MouseUp) && this.ignoreDeselect){
			    //Mouse up
			    this.ignoreDeselect = false;
			}
			else if (isMouseEvent && Event.current.alt) {
			    //Drag scene
				this.translation += Event.current.delta;
				// Alt with any mouse event pans by the raw pixel delta, since translation is
				// stored in pixels.
				instance.Repaint ();
			}
			else if (Event.current.type == EventType.MouseDown) {
				// A click within the hit radius selects; a miss without shift clears the
				// selection.
				var closestNode = this.FindClosestNode (this.transformedMousePosition, out float distance);
				if (distance < (20f / this.scale.magnitude)) {
					// Without shift or ctrl the click replaces the selection, so the node can only
					// be found again below when a modifier is held.
					if (!(Event.current.shift || Event.current.control)) {
						this.selectedNodes.Clear ();
					}
					var isNewSelection = true;
					for (var i = 0; i < this.selectedNodes.Count; i++) {
						if (this.selectedNodes [i] == closestNode) {
							// Ctrl alone toggles an already selected node off; shift keeps it
							// selected.
							if (Event.current.control && !Event.current.shift) {
								this.selectedNodes.RemoveAt (i);
							}
							isNewSelection = false;
							// Keeps this click from turning into a drag or a deselect until the
							// mouse is released.
							this.ignoreDeselect = true;
							if (this.selectedNodes.Count > 0) {
								this.selectedNode = this.selectedNodes [0];
							}
						}
					}
					if (isNewSelection) {
						this.selectedNodes.Add (closestNode);
						// Sorting keeps the ascending order the delete handler depends on.
						this.selectedNodes.Sort ();
						this.selectedNode = closestNode;
					}
				}else if (!Event.current.shift){
				    //if shift is not used when deselecting nodes deselect them all
					this.selectedNode = -1;
					this.selectedNodes.Clear ();
				}
				instance.Repaint ();
			}
			else if ((Event.current.type == EventType.MouseUp) && (mouseDelta.x > 0f))
			{
				instance.Repaint ();
			}
			else if (((Event.current.type == EventType.MouseDrag) && (this.selectedNode != -1)) && (!this.ignoreDeselect && ((mouseDelta.x > 0f) && (mouseDelta.y > 20f))))
			{
				// The primary node is moved to the pointer plus dragOffset, and every other
				// selected node gets the same shift, so their relative layout is kept.
				Vector2 target = this.transformedMousePosition + this.dragOffset;
				Vector2 current = points[this.selectedNode];
				Vector2 offset = current - target;
				
				for (var m = 0; m < this.selectedNodes.Count; m++) {
					points[this.selectedNodes[m]] = points[this.selectedNodes[m]] - offset;
				}
				
				changed = true;
				isChanged = true;
				
				if(!excludeTerrainSplats) UpdateUVS (points, ref uvs); //update the uvs (for even distribution)
				else UpdateUVS(points, colorList, ref uvs); //update the uvs (for even distribution)
        		instance.Repaint();
			}
			else if (((Event.current.type == EventType.MouseDrag) && (this.selectedNode != -1)) && (!this.ignoreDeselect && ((mouseDelta.x > 0f) && (mouseDelta.y <= 20f)))){
				//Deselect nodes
				this.selectedNode = -1;
				// A drag that starts within the top 20 pixels of the area drops the selection
				// instead of moving it.
				this.selectedNodes.Clear ();
			}
			else if ((Event.current.type == EventType.ScrollWheel) || ((Event.current.type == EventType.MouseDrag) && Event.current.shift) || (isMouseEvent && Event.current.command))
			{
			    //Zoom grid
				this.scale *= 1f - (Event.current.delta.y * 0.01f);
				// Each scroll step multiplies the scale by 1 - 0.01·delta.y, e.g. ×0.97 for
				// delta.y = 3. Translation is unchanged, so the zoom pivots on the curve origin,
				// and y is mirrored again to keep the axes equal.
				this.scale.x = Mathf.Clamp(this.scale.x, 0.02f, 10000f);
				this.scale.y = -this.scale.x;
				instance.Repaint();
			}
			else if ((Event.current.type == EventType.MouseDrag) && (this.selectedNode == -1) && (mouseDelta.x > 0f) && (mouseDelta.y > 3f))
			{
			    //Pan view
				this.mouseDelta = this.transformedMousePosition + this.dragOffset;
				// Dragging on empty space pans the view by the pixel delta.
				this.translation += Event.current.delta;
				instance.Repaint();
			}
			else if (((Event.current.type == EventType.KeyUp) && (Event.current.keyCode == KeyCode.Delete)) || ((Event.current.type == EventType.ExecuteCommand) && (Event.current.commandName == "Delete")))
			{
			    //delete point
				if (this.selectedNode != -1)
				{
					// selectedNodes is ascending, so each earlier removal shifts the later indices
					// down by one; subtracting the running count keeps them aimed at the right
					// nodes.
					var removed = 0;
					for (var i = 0; i < this.selectedNodes.Count; i++)
					{
						this.points.RemoveAt(this.selectedNodes[i] - removed);
						this.snapList.RemoveAt(this.selectedNodes[i] - removed);
						this.snapWeightList.RemoveAt(this.selectedNodes[i] - removed);
						this.colorList.RemoveAt(this.selectedNodes[i] - removed);
						this.uvs.RemoveAt(this.selectedNodes[i] - removed);
						removed++;
					}
					this.selectedNode = -1;
					this.selectedNodes.Clear();
					changed = true;
					this.isChanged = true;
					if (!this.excludeTerrainSplats)
					{
						UpdateUVS(this.points, ref this.uvs);
					}
					else
					{
						UpdateUVS(this.points, this.colorList, ref this.uvs);
					}
					instance.Repaint();
				}
			}
			else if (Event.current.keyCode == KeyCode.R)
			{
			    //"R" reset matrix
				this.translation = this.defaultTranslation;
				// R restores the default view, which differs from the initial 250 scale.
				this.scale = this.defaultScale;
				instance.Repaint();
			}
			else if (Event.current.keyCode == KeyCode.Z)
			{
			    //"Z" frame selected
				this.FrameSelected(rect);
				// Z refits the view to the nodes, as the FrameSelected command does below.
				instance.Repaint();
			}
			else if ((Event.current.type == EventType.ExecuteCommand) && (Event.current.commandName == "FrameSelected"))
			{
				this.FrameSelected(rect);
				instance.Repaint();
			}

			GUILayout.EndArea();
			GUI.color = color;
			return changed;
        }

        /// <summary>
        /// Maps curve coordinates to pixels: pixel = translation + scale · point, with scale.y
        /// negative so curve y points up.
        /// </summary>
        public Matrix4x4 transform => Matrix4x4.TRS(this.translation, Quaternion.identity, new Vector3(this.scale.x, this.scale.y, 1f));

        private Rect GetVisibleBounds(Rect rect)
		{
			// The curve-space rectangle currently shown; y is the curve value at the bottom pixel
			// row, so yMin is the bottom edge and the height comes out positive.
			return new Rect((-this.translation.x / this.scale.x), ((-(this.translation.y - rect.height) / this.scale.y)), (rect.width / this.scale.x), (rect.height / -this.scale.y));
		}

		/// <summary>
		/// Pixel deltas converted to curve units; vectors ignore the translation.
		/// </summary>
		private Vector2 transformedMouseDelta => (Vector2)Matrix4x4.Inverse(this.transform).MultiplyVector(Event.current.delta);

        /// <summary>
        /// The pointer position in curve coordinates, used for hit tests and for placing new nodes.
        /// </summary>
        private Vector2 transformedMousePosition => (Vector2)Matrix4x4.Inverse(this.transform).MultiplyPoint(Event.current.mousePosition);

        private Vector2 GetTangentScale()
		{
			// Fifty pixels expressed in curve units for each axis.
			return new Vector2((50f / Mathf.Abs(this.scale.x)), (50f / Mathf.Abs(this.scale.y)));
		}

		/// <summary>
		/// Linear scan for the nearest node; with no nodes it returns -1 and an infinite distance,
		/// which fails every hit-radius test.
		/// </summary>
		public int FindClosestNode(Vector2 mousePos, out float outDist)
		{
			var bestDistance = float.PositiveInfinity;
			var index = -1;
			for (var i = 0; i < points.Count; i++)
			{
				var point = points[i];
				var distance = Vector2.Distance(point, mousePos);
				if (distance < bestDistance)
				{
					bestDistance = distance;
					index = i;
				}
			}
			outDist = bestDistance;
			return index;
		}

		/// <summary>
		/// Returns i+1 for the consecutive pair whose summed distances to the pointer is smallest,
		/// so the new node goes between them; -1 when fewer than two nodes exist.
		/// </summary>
		public int FindInsertNode(Vector2 mousePos)
		{
			var bestDistance = float.PositiveInfinity;
			var insertIndex = -1;
			for (var i = 0; i < points.Count - 1; i++)
			{
				var current = points[i];
				var next = points[i + 1];
				var distance = Vector2.Distance(current, mousePos) + Vector2.Distance(next, mousePos);
				if (distance < bestDistance)
				{
					bestDistance = distance;
					insertIndex = i + 1;
				}
			}
			return insertIndex;
		}

		private void DrawGrid(Rect pixelRect)
		{
			// Grid spacing is chosen in curve units from how many pixels one unit takes on screen.
			var visibleBounds = this.GetVisibleBounds(pixelRect);
			var pixelsPerUnit = pixelRect.width / visibleBounds.width;
			var gridSteps = new[] {0.001f, 0.0025f, 0.005f, 0.01f, 0.025f, 0.05f, 0.1f, 0.2f, 0.5f, 1f, 2f, 5f, 10f, 20f, 50f, 100f, 200f, 500f, 1000f, 2000f, 5000f, 10000f};
			var gridStep = gridSteps[0];
			// The steps ascend, so the last one still under 75 pixels wins. Example: at 250 pixels
			// per unit, 0.2 gives 50 pixels and 0.5 gives 125, so the step is 0.2.
			for (var i = 0; i < gridSteps.Length; i++)
			{
				if ((pixelsPerUnit * gridSteps[i]) < 75f)
				{
					gridStep = gridSteps[i];
				}
			}
			// Every fifth line is major and labelled with its value in fixed-point format.
			var majorInterval = 5;
			GUI.color = labelColor;
			// Starts one step left of the visible edge so a partly visible line is still drawn.
			for (var j = Mathf.FloorToInt(visibleBounds.xMin / gridStep) - 1; j < (visibleBounds.xMax / gridStep); j++)
			{
				var xPos = j * gridStep;
				if ((j % majorInterval) == 0)
				{
					var labelPos = this.Transform(new Vector2(xPos, visibleBounds.yMin));
					GUI.Label(new Rect(labelPos.x, (labelPos.y - 20f), 50f, 20f), string.Format("{0:F}", xPos));
					// Line index 0 is the curve-space x = 0 line and uses the axis colour.
					Handles.color = j == 0 ? yAxisColor : majorGridColor;
				}
				else
				{
					Handles.color = minorGridColor;
				}
				DrawLine(new Vector2(xPos, visibleBounds.yMin), new Vector2(xPos, visibleBounds.yMax));
			}
			Handles.color = gridLineColor;
			// Runs one step past the top so the highest partial line is drawn.
			for (var k = Mathf.FloorToInt(visibleBounds.yMin / gridStep); k < ((visibleBounds.yMax / gridStep) + 1f); k++)
			{
				var yPos = k * gridStep;
				if ((k % majorInterval) == 0)
				{
					var labelPos = this.Transform(new Vector2(visibleBounds.xMin, yPos));
					GUI.Label(new Rect(labelPos.x + 10f, labelPos.y, 50f, 20f), string.Format("{0:F}", yPos));
					Handles.color = k == 0 ? xAxisColor : majorGridColor;
				}
				else
				{
					Handles.color = minorGridColor;
				}
				DrawLine(new Vector2(visibleBounds.xMin, yPos), new Vector2(visibleBounds.xMax, yPos));
			}
		}

		private void DrawCurve()
		{
			Vector3 current;
			Vector3 last;
			Vector3 first = last = Vector3.zero;
			// Segments are drawn in pixel space from consecutive nodes; the colour is then
			// switched per node for its disc and reset to black.
			Handles.color = (m_CurveColor);
		    if (points.Count > 0)
		    {
		        for ( int i = 0;i < points.Count;i++)
		        {
		            var point = points[i];
		            var px = (float)point.x;
		            var py = (float)point.y;
		            current = new Vector3(px, py, 0f);
		            if (i == 0)
		            {
		                first = current;
		            }
		            last = current;

		            if (points.Count > (i + 1))
		            {
		                var nextPoint = points[i + 1];
		                var y = nextPoint.y;
		                var x = nextPoint.x;
		                var z = 0f;
		                var next = new Vector3(x, y, z);
		                Handles.DrawLine(transform.MultiplyPoint(current), transform.MultiplyPoint(next));
		            }

		            var screenPos = (Vector2)transform.MultiplyPoint(current);
		            // Red marks the primary node or any node in selectedNodes.
		            Handles.color = i == this.selectedNode ? Color.red : Color.black;
		            int j = 0;
		            while (j < this.selectedNodes.Count)
		            {
		                if (this.selectedNodes[j] == i)
		                {
		                    Handles.color = Color.red;
		                }
		                j++;
		            }
		            // The disc radius is 3 pixels, so markers keep their size at every zoom.
		            Handles.DrawSolidDisc(new Vector3(screenPos.x, screenPos.y, 0f), Vector3.forward, 3f);
		            Handles.color = Color.black;	

		        }	
            }
		    // A closed profile adds a segment from the last node back to the first.
		    if (this.closed && points.Count > 1)
			{
				Handles.DrawLine(transform.MultiplyPoint(first), transform.MultiplyPoint(last));
			}
		}

		private void DrawPoint(float x, float y)
		{
			// Draws a 3-pixel disc at a curve-space point.
			var point = transform.MultiplyPoint(new Vector3(x,y,0.0f));
			Handles.DrawSolidDisc(new Vector3(point.x,point.y,0.0f), Vector3.zero, 3f);
		}

		private Vector2 Transform(Vector2 lhs)
		{
			// Curve point to pixel position, used to place grid labels.
			var v = transform.MultiplyPoint (new Vector3 (lhs.x, lhs.y, 0.0f));
		    var result = new Vector2 {
		        x = v.x,
		        y = v.y
		    };

            return result;
		}

		private void DrawLine(Vector2 lhs, Vector2 rhs)
		{
			// Draws a segment given in curve units by mapping both ends to pixels.
			var from = transform.MultiplyPoint(new Vector3(lhs.x, lhs.y, 0.0f));
			var to = transform.MultiplyPoint(new Vector3(rhs.x, rhs.y, 0.0f));
			Handles.DrawLine(from, to);
		}

		/// <summary>
		/// Traces into points itself; returns that same list when it holds at least two nodes,
		/// otherwise null.
		/// </summary>
		public List<Vector2> ProcessMesh(int traceInt, GameObject m_go, float offset) {
			List<Vector2> nlist = new List<Vector2>();

			//Get the vertices from the selected geometry
			nlist = ProcessMesh(traceInt, m_go, offset, ref points);
            return nlist != null && nlist.Count > 1 ? nlist : null;
        }

		/// <summary>
		/// Replaces arr and the parallel lists with a profile taken from the mesh: vertices with
		/// |coordinate| &lt; offset on the traced axis are chained into a path and projected to 2D.
		/// A null object returns null; an object with no mesh filter returns arr unchanged.
		/// </summary>
		public List<Vector2> ProcessMesh(int traceInt, GameObject m_go, float offset, ref List<Vector2> arr ){
			if(m_go == null) return null;
			
			selectedNode = -1;
			MeshFilter meshFilter = null;
		        
			// Looks on the object first, then on its direct children, taking the first filter
			// found.
			if(m_go.GetComponent(typeof(MeshFilter))){
				meshFilter = (MeshFilter)m_go.GetComponent(typeof(MeshFilter));
			}else{
				foreach(Transform tempTransform in m_go.transform){	
					if(meshFilter= (MeshFilter)tempTransform.GetComponent(typeof(MeshFilter))){
						break;
					}
				}
			}
			
			//null checker
			if(meshFilter == null){
				Debug.LogError("This object does not have a meshfilter component!");
						return arr;
			}
				
			Mesh mesh = meshFilter.sharedMesh;
			// arr is cleared only after a mesh is found, so the failure paths above leave the
			// existing profile in place.
			arr.Clear();
		
			//Process all vertices
			List<Vector3> validVecs = new List<Vector3>();
			Vector3[] vecs = mesh.vertices;
			// traceInt 0 traces x, 1 traces y, any other value z. Example: offset 0.01 with trace
			// y keeps vertex (2, 0.005, 3) and drops (2, 0.02, 3).
			for(int j=0;j<vecs.Length;j++){
				if(traceInt == 0){ //if trace x
					if(Mathf.Abs(vecs[j].x) < offset){
						validVecs.Add(vecs[j]);
					}
				}else if(traceInt == 1){ //if trace y	
					if(Mathf.Abs(vecs[j].y) < offset){
						validVecs.Add(vecs[j]);
					}
				}else{ //if trace z
					if(Mathf.Abs(vecs[j].z) < offset){
						validVecs.Add(vecs[j]);
					}
				}
			}
		
			//We have all the vertices along the chosen axis need to sort them now so they form a path.
			List<Vector3> sortedVectors = new List<Vector3>();
			// A single vertex cannot form a path, so fewer than two leave the profile empty.
			if(validVecs.Count > 1){
				sortedVectors = SortVertices(validVecs,mesh);
			}
		
			//We now have all the vertices in 3d space sorted, we need to convert to 2d here.
			snapList.Clear();
			// The parallel lists are rebuilt from scratch so they match the new node count.
			snapWeightList.Clear();
			colorList.Clear();
			uvs.Clear();

			if(sortedVectors.Count > 1){
				for(int j=0;j<sortedVectors.Count;j++){
					// Tracing x keeps (z, y), tracing y keeps (x, z), tracing z keeps (x, y); the
					// traced axis is the one dropped.
					if(traceInt == 0) arr.Add(new Vector2(sortedVectors[j].z,sortedVectors[j].y));
					else if(traceInt == 1) arr.Add(new Vector2(sortedVectors[j].x,sortedVectors[j].z));
					else arr.Add(new Vector2(sortedVectors[j].x,sortedVectors[j].y));
					
					snapList.Add(false);
					snapWeightList.Add(0f);
					colorList.Add(Color.white);
				}
			
				//fetch correct array values to setup uv array
				uvs.Clear();
				// Each node takes the u coordinate of the first mesh vertex at the same position.
				Vector2[] uv = mesh.uv; //we need a temp uv array
				for(int j=0;j<sortedVectors.Count;j++){
					for(int x=0;x<vecs.Length;x++){
						// Unity's == on vectors is approximate, so positions that differ by tiny
						// float noise still match.
						if(sortedVectors[j] == vecs[x]){
							uvs.Add(uv[x].x);
							break;
						}
					}
				}
			}

			return arr;
		}
	
		/// <summary>
		/// True when any element approximately equals v.
		/// </summary>
		public static bool CheckElement(Vector2 v, List<Vector2>arr){
			bool answer = false;
			
			for(int x=0;x<arr.Count;x++){
				if(arr[x] == v) answer = true;
			}
			
			return answer;
		}
	
		/// <summary>
		/// Orders vertex positions into a path by walking triangle edges. Duplicate positions are
		/// first removed from vecs itself, so the caller's list is changed.
		/// </summary>
		public static List<Vector3> SortVertices(List<Vector3> vecs,Mesh m){
			//create a triangle lookup
			int[] triangleLookup = new int[vecs.Count];
			
			//loop through all vertices, if they match add to the triangle lookup number
			for(int x=0;x<vecs.Count-1;x++){
				// triangleLookup[x] counts later copies of vecs[x]; t then counts positions that
				// occur more than once.
				for(int y=x+1;y<vecs.Count;y++){
					if(vecs[x] == vecs[y]){
						triangleLookup[x]++;
					}
				}
			}
			
			//count the vertices that have a match
			int t=0;
			for(int x=0;x<triangleLookup.Length;x++){
				if(triangleLookup[x] > 0){
					t++; //counter
				}
			}
			
			//Make a sorted list for the sorted vertices
			List<Vector3> sortedList = new List<Vector3>();
			
			//Setup the starting point
			Vector3 verticesStart = Vector3.zero;
			// When exactly one position is repeated, the walk starts from (0,0,0), which is not
			// added to the result; otherwise it starts from the first remaining vertex, which is
			// added.
			Vector3 start = Vector3.zero;
			
			//Delete doubles
			for(int x=0;x<vecs.Count;x++){
				// Stepping y back after RemoveAt re-checks the element that slid into slot y.
				for(int y=x+1;y<vecs.Count;y++){
					if(vecs[x] == vecs[y]){
						vecs.RemoveAt(y); //delete
						y--;
					}
				}
			}

		
			//See if we need to start at the mesh origin or at the end of the points
			if(t != 1){
				//No suitable start found, take the first one. We need to sort the results later
	            start = verticesStart = vecs[0];
				vecs.RemoveAt(0);
				sortedList.Add(start);
			}	
			
			//Setup the vertices/triangles in the script
			Vector3[] vertices = m.vertices;
			// Connections are tested by position, so vertices split across triangles at the same
			// point still link up.
			int[] newTriangles = m.triangles;
			
			//find all vertices connected to this vertice
			bool escape = false;
			bool connectionFound = false;
			int reverseStartCheck = 0;
			int firstCheck = 0;
			// Each pass moves the first unvisited vertex that shares a triangle with the current
			// end onto the path and makes it the new end.
			while (vecs.Count > 0 && !escape){
				connectionFound = false;
				for(int x=0;x<vecs.Count;x++){
			        if (CheckConnection(vecs[x], start, newTriangles, vertices))
			        {
			            // After the first dead end, the walk jumps back to the start and prepends,
			            // growing the path from its other end.
			            if(reverseStartCheck == 0) sortedList.Add(vecs[x]);
						else sortedList.Insert(0,vecs[x]);
						
						start = vecs[x];
						vecs.RemoveAt(x);
						connectionFound = true;
						break;
					}
				}
				 
				//check if start is reached
				if(!connectionFound && reverseStartCheck == 0){
					// The switch happens once; later dead ends only add to the failure count.
					start = verticesStart;
					reverseStartCheck++;
				}
				
				//anti endless while
				if(!connectionFound) firstCheck++;
				// More than 100 rounds without a connection stop the walk; any vertices still
				// unvisited are left out and a warning is logged.
				if(firstCheck>100) escape = true;
			}
			
			if(escape) {
				Debug.LogWarning("EasyRoads3Dv3 warning: no accurate results for this mesh was found on the selected Axis");
			}
			
			return sortedList;
		}
		
		/// <summary>
		/// True when v1 and v2 are two different corners of the same triangle, in either order;
		/// each triangle is the three indices starting at x.
		/// </summary>
		public static bool CheckConnection(Vector3 v1, Vector3 v2, int[] triangles, Vector3[] vecs){//check if the verticecs are on point with eachother
			// The x+2 guard stops at a trailing incomplete triple.
			for(int x=0;x+2<triangles.Length;x+=3){
				if(vecs[triangles[x]] == v1 && vecs[triangles[x+1]] == v2){
					return true;
				}
				if(vecs[triangles[x]] == v1 && vecs[triangles[x+2]] == v2){
					return true;
				}
				if(vecs[triangles[x+1]] == v1 && vecs[triangles[x]] == v2){
					return true;
				}
				if(vecs[triangles[x+1]] == v1 && vecs[triangles[x+2]] == v2){
					return true;
				}
				if(vecs[triangles[x+2]] == v1 && vecs[triangles[x]] == v2){
					return true;
				}
				if(vecs[triangles[x+2]] == v1 && vecs[triangles[x+1]] == v2){
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// True when any element approximately equals v.
		/// </summary>
		public static bool CheckElementV(Vector3 v, List<Vector3>arr){
			bool answer = false;
			
			for(int x=0;x<arr.Count;x++){
				if(arr[x] == v) answer = true;
			}
			
			return answer;
		}
		
		/// <summary>
		/// Mirrors the points in place: type 0 negates x, any other value negates y. The same list
		/// is returned.
		/// </summary>
		public static List<Vector2> InvertPoints(List<Vector2> arr, int type){
			 for(var i = 0; i < arr.Count; i++){
               var temp = arr[i];
                    if(type == 0){
                        arr[i] = new Vector2(-temp.x, temp.y);
                    }else{
                        arr[i] = new Vector2(temp.x, -temp.y);
                    }

            }
			return arr;
		}

        /// <summary>
        /// Spreads the UVs along the curve by arc length while keeping the old first and last
        /// values as the range (0 to 1 when fewer than two existed). Example: nodes (0,0), (3,0),
        /// (3,4) with old end values 0.2 and 0.9 give 0.2, 0.2 + 0.7·3/7 = 0.5 and 0.9.
        /// </summary>
        public static void UpdateUVS(List<Vector2> points, ref List<float> uvs){
            var minUV = 0.0f;
            var maxUV = 1.0f;

            //save min max uv values
            if (uvs.Count > 1) {
                minUV = uvs[0];
                maxUV = uvs[uvs.Count - 1];
            }

            //normalize new values
            var range = maxUV - minUV;

            //Create new uv array
            uvs.Clear();
            // The total length of all segments, used to normalise the running length.
            var total = 0.0f;
            for (var i = 0; i < points.Count - 1; i++)
                total += Vector2.Distance(points[i], points[i + 1]);

            var runningLength = 0.0f;
            // One entry per node: the first node gets minUV, and each segment adds the value for
            // its far end.
            uvs.Add(minUV);
            for (var i = 0; i < points.Count - 1; i++) {
                runningLength += Vector2.Distance(points[i], points[i + 1]);
                // Each value is the fraction of the total length reached at that node, scaled into
                // the saved range.
                uvs.Add(minUV + (range * (runningLength / total)));
            }
        }
		
		/// <summary>
		/// Arc-length UVs that run 0 to 1 only over the span between zero-alpha colours: nodes
		/// before start stay 0 and nodes past end are 1.
		/// </summary>
		public static void UpdateUVS(List<Vector2> points, List<Color> colors, ref List<float> uvs){
			uvs.Clear();
			
            //Create new uv array
			float totalDiff = 0.0f;
			int start = 0;
			bool found = false;
			int end = points.Count - 1;
			
			// start becomes the last zero-alpha node of a leading run; end becomes the first
			// zero-alpha node after the last coloured one. Example: alphas 0,0,1,1,0 give start 1
			// and end 4.
			for (int i = 0; i < colors.Count - 1; i++)
            {
            	if(colors[i].a == 0 && !found){ start = i;}
        		else if(colors[i].a != 0) found = true;
				
				if(colors[i+1].a == 0 && colors[i].a != 0){ end = i+1;}
			}
			
			// Only segments inside the span count toward the length; in the example, unit-spaced
			// nodes give a total of 3.
			for (int i = start; i < end; i++) {
                totalDiff += Vector2.Distance(points[i], points[i + 1]);
			}

            float runningLength = 0.0f;
			// The first node gets 0; each loop step adds the entry for node i+1. The example
			// yields 0, 0, 1/3, 2/3, 1.
			uvs.Add(0.0f);
			for (int i = 0; i < points.Count - 1; i++)
            {
				if(i >= start && i < end){
                	runningLength += Vector2.Distance(points[i], points[i + 1]);
                	uvs.Add(runningLength / totalDiff);
				    continue;
				}
				
				// Segments before the span keep 0 and segments after it get 1.
				if(i < start){ uvs.Add(0.0f);  continue;}
				if(i >= end) uvs.Add(1.0f);
			}
		}
	
        /// <summary>
        /// Greedy nearest-neighbour ordering starting from arr[el]; it empties arr as it goes.
        /// Example: (0,0), (5,0), (1,0) from index 0 gives (0,0), (1,0), (5,0).
        /// </summary>
        public static List<Vector2> SortList(List<Vector2> arr, int el){
            var returnList = new List<Vector2>();
            var next = arr[el];
            returnList.Add(next);

            arr.RemoveAt(el);
            while(arr.Count > 0){
                //find the next closest point
                var bestDist = 10000.0f;
                // If every remaining point is 10000 or more away, index 0 is taken.
                var bestElement = 0;
                for(var i = 0; i < arr.Count; i++){
                    var temp = arr[i];
                    var dist = Vector2.Distance(next,temp);
                    if(dist < bestDist){
                        bestDist = dist;
                        bestElement = i;
                    }

                }

                // The chosen point becomes the next reference, so each step looks only from the
                // last point placed.
                next = arr[bestElement];
                returnList.Add(next);
                arr.RemoveAt(bestElement);

            }
            return returnList;
        }
		
		
	}
}
