/*
 * Imports line geometry from a KML file into the scene as road objects. Extract resets the static
 * state, optionally deletes existing roads and crossing prefabs, and measures the combined extent
 * of all terrains. It then loads the XML and reads each Placemark's LineString coordinates,
 * including one nested in a MultiGeometry, into Way and Node lists. Each latitude and longitude is
 * mapped linearly into the terrain extent, one ERModularRoad is created per usable way, and all
 * roads are then built. Static crossing records hold up to four road and marker pairs each. All of
 * this state lives in static fields, so it persists between imports until Extract clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEditor;
using System.Xml;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    /// <summary>
    /// Deriving from ScriptableObject lets the static code call FindObjectOfType, FindObjectsOfType
    /// and DestroyImmediate without qualification.
    /// </summary>
    public class ERKMLReader : ScriptableObject
    {
        /// <summary>
        /// Static Declarations
        /// </summary>
        public static XmlDocument doc = new XmlDocument();

        /// <summary>
        /// While positions are converted, x holds the current node's latitude and y its longitude.
        /// </summary>
        public static float x;
        public static float y;

		public static List<Transform> wayObjects = new List<Transform>();
		public static float boundsX = 34;
		public static float boundsY = -118;
		Vector3 currentHit;
		
		private static float h1=0.0f;
		private static float h2=0.0f;
		private static string worldPath = "/EasyRoads3D";
		
		static float distance = 0.0f; 
		static ArrayList objNames = new ArrayList();
		static List<string> objNamesEx2 = new List<string>();
		private static GameObject tempObject;
		public static List<Node> nodes = new List<Node>();
		public static List<Way> ways = new List<Way>();
		
		static string[] selGridNames;
		static string[] selGridNames2;
		public static List<ERModularRoad> roadScripts = new List<ERModularRoad>();
		
		/// <summary>
		/// Coordinate window mapped onto the terrain; set from the base script's overrides, or from
		/// the extremes found in the file.
		/// </summary>
		public static float minlat;
		public static float maxlat;
		public static float minlon;
		public static float maxlon;
		
		public static ERModularBase baseScript;
		
		public static float crossingDistanceOffset = 5;
		/// <summary>
		/// lat and lon hold the parsed degrees; height is the third coordinate times
		/// baseScript.heightRatio, or 0 when it is absent. Extract always passes 0 as the id.
		/// </summary>
		public struct Node
		{
			public long id;
			public float lat;
			public float lon;
			public float height;
			
			public Node(long mid, float mlat, float mlon, float mheight)
			{
				id = mid;
				lat = mlat;
				lon = mlon;
				height = mheight;
			}
		}
		
		/// <summary>
		/// One Way is made per Placemark; Extract passes "id" as its type, and t2 becomes part of
		/// each road's name.
		/// </summary>
		public struct Way
		{
			public string type;
			public int id;
			public List<Node> nodes;
			
			public string t1;
			public string t2;
			
			public Way(string rType)
			{
				type = rType;
				id = 0;
				nodes = new List<Node>();
				t1 = "";
				t2 = "";
			}
		}

		/// <summary>
		/// Imports the KML file at path in two phases: preparing roads, shown as progress 0 to 0.5,
		/// and building them, shown as 0.5 to 1. It expects an ERModularBase, an active terrain and
		/// an object named "Road Objects" in the scene.
		/// </summary>
		public static void Extract(string path)
		{
			// The static lists are cleared so that records from an earlier import do not leak into
			// this one.
			ways.Clear();
			osmCrossings.Clear();
			possibleRoadsWithCrossing.Clear();
			roadScripts.Clear();
			crossingDistanceOffset = 1;
      
			baseScript = FindObjectOfType(typeof(ERModularBase)) as ERModularBase;
			ERModularRoad[] AllRoadScripts= FindObjectsOfType(typeof(ERModularRoad)) as ERModularRoad[];
			if (AllRoadScripts.Length > 0)
			{
				// Answering no keeps the existing roads, and the new ones are added alongside
				// them.
				if (EditorUtility.DisplayDialog("EasyRoads3Dv3", "Remove existing objects?", "yes", "no"))
				{
					foreach (ERModularRoad er in AllRoadScripts)
					{
						ERModularRoad rd = er as ERModularRoad;
						DestroyImmediate(rd.gameObject);
					}
					ERCrossingPrefabs[] a = FindObjectsOfType(typeof(ERCrossingPrefabs)) as ERCrossingPrefabs[];
					foreach(ERCrossingPrefabs r in a)
					{
						DestroyImmediate(r.gameObject);
					}
				}
			}
		
			// A true result means the user pressed cancel, which aborts the import before anything
			// is read.
			if (EditorUtility.DisplayCancelableProgressBar("EasyRoads3D", "Parsing document...", 1))
				EditorUtility.ClearProgressBar();
			else
			{   
			    // Extends the active terrain's size to the far corner of every terrain and tracks
			    // the nearest corner in minsize; for example, two 1000-wide tiles at x 0 and x
			    // 1000 give a width of 2000 from 0.
			    Vector2 tb = new Vector2(Terrain.activeTerrain.terrainData.size.x,Terrain.activeTerrain.terrainData.size.z);
      		    Vector3 minsize= new Vector2(100000,100000);
			    Terrain[] tal = FindObjectsOfType(typeof(Terrain))as Terrain[];
		        for(int i = 0;i < tal.Length; i++)
		        {
		            Vector3 thispos = tal[i].transform.position;
		           	
		           	if(tal[i].terrainData.size.x + thispos.x > tb.x)
		           		tb.x = tal[i].terrainData.size.x + thispos.x;
		           	
		           	if(tal[i].terrainData.size.z + thispos.z > tb.y)
		           		tb.y = tal[i].terrainData.size.z + thispos.z;

		           	if(thispos.x < minsize.x)
		           		minsize.x = thispos.x;
		           	if(thispos.z < minsize.y)
		           		minsize.y = thispos.z;
		        } 

		        tb.x = tb.x - minsize.x;
		        tb.y = tb.y - minsize.y;
		        
				try
				{
					using (XmlTextReader reader = new XmlTextReader(path))
					{
						// With no resolver, the reader does not fetch external resources such as
						// DTDs referenced by the file.
						reader.XmlResolver = null;
						doc.Load(reader);
					}
				}
				catch
				{
					// Any load failure ends the import here, with the static lists already
					// cleared.
					EditorUtility.ClearProgressBar();
					Debug.Log("EasyRoads3Dv3: Unable to read KML file, please contact us including the KML file");
					return;
				}
				// Zero means unset; the checks below rely on this.
				maxlon=0;
				minlon = 0;
				maxlat = 0;
				minlat = 0;
				// Logs the tag names found under each outerBoundaryIs element.
				XmlNodeList xnList = doc.GetElementsByTagName("outerBoundaryIs");
				foreach (XmlNode xn in xnList)
				{
					Debug.Log("tag name: "+xn.Name);
					foreach (XmlNode s in xn)
					{
						Debug.Log("tag name: "+s.Name);
					
						if(s.Name == "LinearRing")
						{	
							foreach (XmlNode c in s)
							{
								if(c.Name == "coordinates")
								{
									string[] d = {System.Environment.NewLine};
									string[] t = c.InnerText.Split(d, System.StringSplitOptions.None);
									if(t.Length == 1)
									{
										char[] seperators = new char[] {' '};
										t = c.InnerText.Split(seperators);
									}
									if(t.Length == 4 || t.Length == 5)
									{
										string s1 = t[0];
										char[] seperators = new char[] {','};
										string[] s2 = s1.Split(seperators);
									}
								}
							}
						}
					}
				}

				// Non-zero window values stored on the base script override the file's own extent.
				if(baseScript.osmTerrainLeftLat != 0)
					minlat = baseScript.osmTerrainLeftLat;
				if(baseScript.osmTerrainRightLat != 0)
					maxlat = baseScript.osmTerrainRightLat;
				if(baseScript.osmTerrainTopLon != 0)
					minlon = baseScript.osmTerrainTopLon;
				if(baseScript.osmTerrainBottomLon != 0)
					maxlon = baseScript.osmTerrainBottomLon;
				
				// Swapped so that min is never above max, whatever order the values were entered
				// in.
				if(minlat > maxlat){
					float st = maxlat;
					maxlat = minlat;
					minlat = st;
				}
				if(minlon > maxlon){
					float st = maxlon;
					maxlon = minlon;
					minlon = st;
				}

                 int l=0;
                // Start far outside any valid coordinate so that the first parsed point replaces
                // each extreme.
                float t_maxlat = -10000000000;
                float t_minlat = 10000000000;
                float t_maxlon = -10000000000;
                float t_minlon = 10000000000;
				//get all placemarks
				XmlNodeList placemarks = doc.GetElementsByTagName("Placemark");    
				XmlNode MultiGeometryNode = null;
				xnList = placemarks;
				// A Way is added for every Placemark, even when no coordinates are found, and it
				// is then skipped later because it has fewer than two points.
				foreach (XmlNode xn in xnList)
				{
					
					Way newWay = new Way("id");
						
					foreach (XmlNode xns in xn)
					{
						// A MultiGeometry child is replaced by its first LineString; if there is
						// none, the name check below fails and the child is ignored.
						MultiGeometryNode = xns;
						if(MultiGeometryNode.Name == "MultiGeometry")
						foreach (XmlNode c in MultiGeometryNode)
						{
							if (c.Name == "LineString")
							{
								MultiGeometryNode = c;
								break;
							}
						}
						if (MultiGeometryNode.Name == "LineString")
						{
							foreach (XmlNode c in MultiGeometryNode)
							{
								if (c.Name == "coordinates")
								{
									string[] d = {System.Environment.NewLine};
									string[] text = new string[0];
									// Coordinate tuples may be separated by spaces or by newlines;
									// the space split wins whenever it produces more than one
									// piece, so "1,2 3,4" yields two tuples.
									string[] t = c.InnerText.Split(d, System.StringSplitOptions.None);
									string[] tspace = c.InnerText.Split(' ');
									if(tspace.Length > 1)
										text = tspace;
									else
										text = t;
									
									foreach (string ltr in text)
									{
										char[] seperators = new char[] {','};
										string[] s2 = ltr.Split(seperators);
										// KML tuples are longitude, latitude and optional
										// altitude; pieces with another count, such as empty
										// strings, are skipped. float.Parse throws on a malformed
										// number, and that is not caught here.
										if (s2.Length == 2 || s2.Length == 3)
										{
											float tx = float.Parse(s2[0], System.Globalization.CultureInfo.InvariantCulture);
											float ty = float.Parse(s2[1], System.Globalization.CultureInfo.InvariantCulture);
											float tz = s2.Length == 3 ? float.Parse(s2[2], System.Globalization.CultureInfo.InvariantCulture) * baseScript.heightRatio : 0f;
											
											newWay.nodes.Add(new Node(0, ty,tx, tz));
											
											if(t_maxlat < ty)
												t_maxlat = ty;
											if(t_minlat > ty)
												t_minlat = ty;
											
											if(t_maxlon < tx)
												t_maxlon = tx;
											if(t_minlon > tx)
												t_minlon = tx;
											
										}
									}
								}
							}
						}
					}
					
					ways.Add(newWay);
				}

				// If any bound is still zero, all four are replaced by the file's extremes, so a
				// partial override is discarded.
				if(minlat == 0 || maxlat == 0 || minlon == 0 || maxlon == 0)
				{
					minlat = t_minlat;
					maxlat = t_maxlat;
					minlon = t_minlon;
					maxlon = t_maxlon;
				}
				
				Transform roadsTrans = GameObject.Find("Road Objects").transform;
				
				List<Vector3> roadPoints = new List<Vector3>();
		        Vector3 startPos=Vector3.zero; 
		        GameObject MyObj=null;
				Vector3 currentHit=Vector3.zero;
				h2 = -2;
				bool usedHeight=false;
				bool usedSidesR=false;
				bool usedSidesL=false;
				int n=0;
				for(int wa = 0;wa < ways.Count;wa++)
				{
					// Cancelling during preparation either destroys the roads created so far or
					// builds them as they are, and then ends the import.
					if (EditorUtility.DisplayCancelableProgressBar("EasyRoads3D", "Preparing Road " + (wa + 1) + " of " + ways.Count, .5f * ((wa * 1f) / ((ways.Count * 1f)))))
					{
						if (EditorUtility.DisplayDialog("EasyRoads3Dv3", "Remove already extracted objects?", "yes", "no"))
						{
							foreach (ERModularRoad road in roadScripts)
							{
								ERModularRoad rd = road as ERModularRoad;
								DestroyImmediate(rd.gameObject);
							}       
						}
						else
						{
							foreach (ERModularRoad road in roadScripts)
							{
								ERModularRoad newRoad = road as ERModularRoad;
								newRoad.UpdateRoad(false,false);
							}
							EREditorUtility.UpdateSideObjectsInScene(baseScript);
						}
			
						baseScript.OQODDCQDQQ = null;
						EditorUtility.ClearProgressBar();
						return;
					}
					
					roadPoints.Clear();
					int pointCount = 0;
					int alertCount = 0;
					foreach (Node wp in ways[wa].nodes)
					{
						pointCount++;
						x = wp.lat;
						y = wp.lon;
						
						// Points outside the window are dropped and only counted in alertCount.
						if(x >= minlat && x <= maxlat && y >= minlon && y <= maxlon)
						{	
			              	// Latitude maps to z and longitude to x; for example, with minlat 10,
			              	// maxlat 11, depth 2000 and minsize.y 0, a latitude of 10.25 gives z
			              	// 500. If minlat equals maxlat the span is zero and the result is NaN.
			              	currentHit.z = minsize.y+((x-minlat)/(maxlat - minlat)) * tb.y;
			              	currentHit.x = minsize.x+((y-minlon)/(maxlon - minlon) * tb.x);
							currentHit.y = wp.height;
							// Unless the file heights are wanted, the height is replaced by
							// baseScript.FloatMarkerToGround.
							if(!baseScript.useOSMHeights)
								baseScript.FloatMarkerToGround(ref currentHit);
							roadPoints.Add(currentHit);
						}
						else
						{
							alertCount++;
						}
						
					}
					// Ways with fewer than two in-range points produce no road.
					if (roadPoints.Count > 1)
					{
						n = n + 1;
						// n counts roads about to be created; the loop stops when it reaches 20,
						// before making that road, so at most 19 roads are created per import.
						if(n == 20)
						{
							break;
						}
							 
						int cnt=0;
						// Registered with Undo so the user can undo the creation of each road
						// object.
						MyObj = new GameObject();
						Undo.RegisterCreatedObjectUndo(MyObj,"Create Road objects");
						MyObj.AddComponent(typeof(MeshFilter));
						MyObj.AddComponent(typeof(MeshRenderer));
						MyObj.AddComponent(typeof(MeshCollider));
		
						MyObj.transform.position = Vector3.zero;
						MyObj.transform.parent = roadsTrans;
			            ERModularRoad script = MyObj.AddComponent<ERModularRoad>();
						roadScripts.Add(script);
						MyObj.GetComponent<MeshRenderer>().sharedMaterial = Resources.Load("Materials/roads/road material") as Material;
						script.roadWidth = 7;
						script.faceDistance = 10;
						script.roadName = MyObj.name = "road_"+wa+"_"+ways[wa].t2;
						MyObj.transform.position = Vector3.zero;
						// Roads of these three t2 types are kept as candidates for crossings.
						if(ways[wa].t2 == "primary" || ways[wa].t2 == "residential" || ways[wa].t2 == "service")
						{
							possibleRoadsWithCrossing.Add(new CrossingCandidate(script,ways[wa].t2));
						}
						float rHeight=0;
						// One marker is created per converted point, with indents and surroundings
						// set to the base script's minimums.
						for(int mrks=0;mrks < roadPoints.Count;mrks++)
						{
			            	startPos = roadPoints[mrks];
		            		script.markersExt.Add(ERMarkerExt.CreateInstance(startPos,script,0));
		            		script.markersExt[script.markersExt.Count-1].leftIndent = baseScript.minIndent;
		            		script.markersExt[script.markersExt.Count-1].rightIndent = baseScript.minIndent;
		            		script.markersExt[script.markersExt.Count-1].leftSurrounding = baseScript.minSurrounding;
		            		script.markersExt[script.markersExt.Count-1].rightSurrounding = baseScript.minSurrounding;
						}
						usedHeight=false;
						usedSidesR=false;
						usedSidesL=false;
						}

				}

				ERModularRoad[] AllRoadScripts1= roadScripts.ToArray();
				int all1 = AllRoadScripts1.Length;
				int all2 = 0;
				foreach (ERModularRoad road in AllRoadScripts1)
				{
					ERModularRoad newRoad = road as ERModularRoad;
					// For example, with 4 roads the third road (all2 = 2) shows 0.5 + 0.5 * 2 / 4
					// = 0.75.
					EditorUtility.DisplayProgressBar("EasyRoads3D", "Building Road "+(all2+1)+" of "+all1, .5f + .5f * (float) all2*1/((float)(all1 * 1)));
					newRoad.UpdateRoad(false,false);
					all2++;
				}
				EditorUtility.ClearProgressBar();
				Debug.Log("Done! ");
				Debug.Log("t_maxlat: "+t_maxlat);
				Debug.Log("t_minlat: "+t_minlat);
				Debug.Log("t_maxlon: "+t_maxlon);
				Debug.Log("t_minlon: "+t_minlon);   
			}
		}

		private bool isBusy=false;
        
		/// <summary>
		/// Puts road into the first empty slot among road2 to road4 of crossing el; when all three
		/// are taken, nothing changes. el must be a valid index.
		/// </summary>
		public static void AddRoadToCrossing(int el, ERModularRoad road, int marker){
			
			OsmCrossing a = osmCrossings[el];
			
			if(osmCrossings[el].road2 == null){
				
				a.road2 = road;
				a.marker2 = marker;
				Debug.Log("added as road 2: "+road.gameObject.name);
			}else{
				if(osmCrossings[el].road3 == null){
					a.road3 = road;
					a.marker3 = marker;
					Debug.Log("added as road 3: "+road.gameObject.name);
				}else{
					if(osmCrossings[el].road4 == null){
						a.road4 = road;
						a.marker4 = marker;
						Debug.Log("added as road 4: "+road.gameObject.name);
					}
				}
			}
			
			
			// OsmCrossing is a struct, so a is a copy and must be written back for the change to
			// stick.
			osmCrossings[el] = a;
		}
		/// <summary>
		/// road1 is always set by the constructor; unused slots hold a null road and a marker of
		/// -1.
		/// </summary>
		public struct OsmCrossing
		{
			public ERModularRoad road1;
			public int marker1;
			
			public ERModularRoad road2;
			public int marker2;
			public ERModularRoad road3;
			public int marker3;
			public ERModularRoad road4;
			public int marker4;
			
			public OsmCrossing(ERModularRoad scr, int marker)
			{
				road1 = scr;
				marker1 = marker;
				
				road2 = null;
				marker2 = marker3 = marker4 = -1;
				
				road3 = null;
				road4 = null;

			}
		}
		
		/// <summary>
		/// Appends a crossing with all four pairs given; the marker arguments replace the
		/// constructor's -1 defaults.
		/// </summary>
		public static void AddCrossing(ERModularRoad scr1,int marker1, ERModularRoad scr2, int marker2, ERModularRoad scr3, int marker3, ERModularRoad scr4, int marker4)
		{
			
			OsmCrossing newcrossing = new OsmCrossing(scr1,marker1);
			
			newcrossing.road2 = scr2;
			newcrossing.marker2 = marker2;
			
		
			newcrossing.road3 = scr3;
			newcrossing.marker3 = marker3;
			
		
			newcrossing.road4 = scr4;
			newcrossing.marker4 = marker4;
			
			osmCrossings.Add(newcrossing);

		}
		
		public static List<OsmCrossing> osmCrossings = new List<OsmCrossing>();
		/// <summary>
		/// Returns true when the road1 marker of any other crossing lies within 25 units of this
		/// road's marker. Only road1 slots are compared, and an exception such as a bad marker
		/// index is logged before the loop continues.
		/// </summary>
		public static bool IsNearExistingCrossing(List<OsmCrossing> data, ERModularRoad road, int marker)
		{
			bool result = false;
			int count=0;
			foreach( OsmCrossing crossing in data)
			{
				
				if(road != crossing.road1 || marker != crossing.marker1)
				{
					try{
					if(Vector3.Distance(crossing.road1.markersExt[crossing.marker1].position, road.markersExt[marker].position) < 25)
						return true;
					}
					catch{
						Debug.LogError(crossing+" "+crossing.road1.markersExt.Count +" "+crossing.marker1);
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Returns true when the road and marker pair matches any of the four slots in any crossing
		/// record.
		/// </summary>
		public static bool IsCrossingMarker(List<OsmCrossing> data, ERModularRoad road, int marker)
		{
			bool result = false;
			foreach(OsmCrossing crossing in data)
			{
				if(road == crossing.road1 && marker == crossing.marker1)
				{
					return true;
				}	
				if(road == crossing.road2 && marker == crossing.marker2)
				{
					return true;
				}	
				if(road == crossing.road3 && marker == crossing.marker3)
				{
					return true;
				}	
				if(road == crossing.road4 && marker == crossing.marker4)
				{
					return true;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Filled by Extract with roads whose t2 is primary, residential or service.
		/// </summary>
		public static List<CrossingCandidate> possibleRoadsWithCrossing = new List<CrossingCandidate>();
		public struct CrossingCandidate
		{
			public ERModularRoad ErRoad;
			public string osmType;
			
			public CrossingCandidate(ERModularRoad scr, string type)
			{
				ErRoad = scr;
				osmType = type;
			}
		}
    }
}
