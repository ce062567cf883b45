/*
 * Two serializable plain-data classes with no behavior: Point pairs a 2D position with a UV
 * coordinate, and ObjectSettingsClass groups Vector2 and int arrays with settings for start, end
 * and connection parts, each having a trace axis, three mirror flags, an offset, a face flip flag
 * and a draw flag.
 */
using UnityEngine;

namespace EasyRoads3Dv3Editor
{
	/// <summary>
	/// Marked serializable so Unity can save its public fields with the objects that hold it.
	/// </summary>
	[System.Serializable]
	public class Point
	{
		public Vector2 position;
		public Vector2 uv;
	}//class END
	
	[System.Serializable]
	public class ObjectSettingsClass
	{
		/// <summary>
		/// These arrays have no initializers, so their contents and lengths come only from whatever
		/// assigns them.
		/// </summary>
		public Vector2[] startVecs;
		public Vector2[] endVecs;
		public Vector2[] connectionVecs;
		public int[] startEdges;
		public int[] endEdges;
		public int[] connectionEdges;
		public Vector2[] meshVecs;
		public int[] meshEdges;
		public Vector2[] stageVecs;
		
		//START
		public int traceAxisStart = 2;
		public bool mirrorHorizontallyStart = false;
		public bool mirrorVerticallyStart = false;
		public bool mirrorZStart = false;
		public Vector2 offSetStart = new Vector2(0,0);
		public bool flipFacesStart = false;
		
		//END
		public bool drawStartObject = true;
		/// <summary>
		/// Each part starts from the same defaults: trace axis 2, no mirroring, zero offset,
		/// unflipped faces and drawing switched on.
		/// </summary>
		public int traceAxisEnd = 2;
		public bool mirrorHorizontallyEnd = false;
		public bool mirrorVerticallyEnd = false;
		public bool mirrorZEnd = false;
		public Vector2 offSetEnd = new Vector2(0,0);
		public bool flipFacesEnd = false;
		
		//CONNECTION
		public bool drawEndObject = true;
		public int traceAxisConnection = 2;
		public bool mirrorHorizontallyConnection = false;
		public bool mirrorVerticallyConnection = false;
		public bool mirrorZConnection = false;
		public Vector2 offSetConnection = new Vector2(0,0);
		public bool flipFacesConnection = false;
		public bool drawConnectionObject = true;
	}//class END
	
}//namespace
