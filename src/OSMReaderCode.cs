/*
 * Imports road lines from a KML document into the open scene as EasyRoads3D road objects, and
 * keeps a list of crossings between those roads. Extract loads the file and turns each Placemark's
 * LineString coordinates into a Way of Nodes. It fits their latitude and longitude range onto the
 * combined extent of all terrains, creates one road GameObject per way that has at least two
 * points inside that range, and then builds the road components. Results live in static lists that
 * Extract clears at its start, so each import replaces the previous roadScripts, ways and crossing
 * lists. The crossing helpers read and append to osmCrossings.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor{
	public class OSMReaderCode : ScriptableObject {
			
			
			/// <summary>
			/// Shared parser instance; each Load in Extract replaces its whole content.
			/// </summary>
			public static XmlDocument doc = new XmlDocument();
		
			/// <summary>
			/// Scratch values holding the current node's lat and lon while Extract maps it onto the
			/// terrain.
			/// </summary>
			public static float x, y; 
			public static List<Transform> wayObjects = new List<Transform>();
			public static float boundsX=34f;
			public static float boundsY=-118f;
		
			private static float endPosition=0f;
		
		
			/// <summary>
			/// One parsed point: lat comes from the second comma field, lon from the first, and
			/// height is the third field already scaled by heightRatio; Extract always sets id to
			/// 0.
			/// </summary>
			public struct Node{
				public long id;
				public float lat, lon, height;
			
				public Node (long mid, float mlat, float mlon,float mheight){
					id = mid; lat = mlat; lon = mlon; height = mheight;
				}
			}
			/// <summary>
			/// The ordered points of one Placemark; t2 is appended to the road name and compared
			/// against road types when crossing candidates are picked.
			/// </summary>
			public struct Way{
				public string type;
				public int id;
				public List<Node> nodes;
				public string t1,t2;
				public Way (string rType){
					type = rType;
					id = 0;
					nodes = new List<Node>();
					t1 = ""; t2 = "";
					
				}
			}
			//-------------------------------------------------------------EXTRA CODE
			
			public static float minlat, maxlat, minlon, maxlon;
		
		
			public static List<Node> nodes = new List<Node>();
			public static List<Way> ways = new List<Way>();
		
			public static ERModularBase baseScript;
		
			/// <summary>
			/// ERModularRoad components created by the last Extract, in creation order; the build
			/// phase walks this list.
			/// </summary>
			public static List<ERModularRoad> roadScripts = new List<ERModularRoad>();
			public static float crossingDistanceOffset = 5f;
			/// <summary>
			/// Up to four road/marker pairs that meet at one point; empty slots hold a null road
			/// and marker -1.
			/// </summary>
			public struct OSMCrossing{
					public ERModularRoad road1;
					public int marker1;
					public ERModularRoad road2;
					public int marker2;
					public ERModularRoad road3;
					public int marker3;
					public ERModularRoad road4;
					public int marker4;
				
				public OSMCrossing (ERModularRoad scr, int marker){
					road1 = scr;
					marker1 = marker;
					road2 = null;
					marker2 = -1;
					road3 = null;
					marker3 = -1;
					road4 = null;
					marker4 = -1;
				}
			}
			
			public static List<OSMCrossing> osmCrossings = new List<OSMCrossing>();
			
			public struct CrossingRoad{
				public ERModularRoad ErRoad;
				public string osmType;
				
				public CrossingRoad(ERModularRoad scr, string type){
					ErRoad = scr;
					osmType = type;
				}
			}
			
			/// <summary>
			/// Filled by Extract with roads whose way type t2 is primary, residential or service.
			/// </summary>
			public static List<CrossingRoad> possibleRoadsWithCrossing = new List<CrossingRoad>();
			
			/// <summary>
			/// Needs an active terrain, an ERModularBase in the scene and a GameObject named "Road
			/// Objects"; without any of these a NullReferenceException stops the import.
			/// </summary>
			public static void Extract(string path){
				// Lists are cleared first, so a file that fails to load leaves them empty.
				ways.Clear();
				osmCrossings.Clear();
				possibleRoadsWithCrossing.Clear();
				roadScripts.Clear();
				
				// Every import resets this offset to 1, whatever value was set before.
				crossingDistanceOffset = 1f;
			
				baseScript = FindObjectOfType(typeof(ERModularBase)) as ERModularBase;
			
				EditorUtility.DisplayProgressBar("EasyRoads3D", "Parsing document...",1);
				
				// The size starts from the active terrain and grows to the far edge of every
				// terrain; with two 500-unit terrains at x=0 and x=500, x reaches 1000.
				Vector2 t_terrainSize = new Vector2(Terrain.activeTerrain.terrainData.size.x, Terrain.activeTerrain.terrainData.size.z);
				// Starts very large so the first terrain's position replaces it; x holds the
				// smallest terrain x and y holds the smallest terrain z.
				Vector3 t_offset = new Vector2(1000000,1000000);
				Vector3 t_pos;
				Terrain[] t_array = FindObjectsOfType(typeof(Terrain)) as Terrain[];
				
				for(int i=0;i<t_array.Length;i++){
					t_pos = t_array[i].transform.position;
					
					if(t_array[i].terrainData.size.x+t_pos.x>t_terrainSize.x)
						t_terrainSize.x = t_array[i].terrainData.size.x+t_pos.x;
					
					if(t_array[i].terrainData.size.z+t_pos.z>t_terrainSize.y)
						t_terrainSize.y = t_array[i].terrainData.size.z+t_pos.z;
					
					if(t_pos.x<t_offset.x) t_offset.x = t_pos.x;
					if(t_pos.z<t_offset.y) t_offset.y = t_pos.z;
				}
				
				// Turns far edges into width and depth measured from the minimum corner; in the
				// example above the offset is 0, so the width stays 1000.
				t_terrainSize.x = t_terrainSize.x-t_offset.x;
				t_terrainSize.y = t_terrainSize.y-t_offset.y;
				
				try{
					using(XmlTextReader t_reader = new XmlTextReader(path)){
						// With no resolver, DTDs and external entities referenced by the file are
						// not fetched.
						t_reader.XmlResolver = null;
						doc.Load(t_reader);
					}
				}catch{
					EditorUtility.ClearProgressBar();
					Debug.Log("EasyRoads3Dv3: Unable to read KML file, please contact us including the KML file");
					return;
				}
			
				maxlat = minlat = maxlon = minlon = 0f;
			
				string[] t_lines;
				string[] t_values;
				string[] t_spaceSplit;
			
				XmlNodeList t_node4 = doc.GetElementsByTagName("outerBoundaryIs");
				foreach(XmlNode t_node in t_node4){
					Debug.Log("tag name: " + t_node.Name);
					foreach(XmlNode t_node2 in t_node){
						Debug.Log("tag name: " + t_node2.Name);
						if(t_node2.Name == "LinearRing"){
							foreach (XmlNode t_node3 in t_node2) {
								if(t_node3.Name=="coordinates"){
									t_lines = t_node3.InnerText.Split(new string[1]{System.Environment.NewLine},System.StringSplitOptions.None);
									if(t_lines.Length==1){
										t_lines = t_node3.InnerText.Split(' ');
									}
									if(t_lines.Length==4 || t_lines.Length==5){
										t_values = t_lines[0].Split(',');
									}
								}
							 } 
						}
					}
				}
				
				// A base bound of 0 counts as unset, so only nonzero values override.
				if(baseScript.osmTerrainLeftLat!=0)
					minlat = baseScript.osmTerrainLeftLat;
				if(baseScript.osmTerrainRightLat!=0)
					maxlat = baseScript.osmTerrainRightLat;
				if(baseScript.osmTerrainTopLon!=0)
					minlon = baseScript.osmTerrainTopLon;
				if(baseScript.osmTerrainBottomLon!=0)
					maxlon = baseScript.osmTerrainBottomLon;
				
				
				// Swapping keeps min below max, so the mapping further down grows with latitude
				// and longitude.
				if(minlat>maxlat){float t_float = maxlat; maxlat=minlat; minlat = t_float; }
				if(minlon>maxlon){float t_float = maxlon; maxlon=minlon; minlon = t_float; }
				
				//--------------------------------------
				//construct road data
				int t_id = 0;
				// Sentinels that the first parsed coordinate replaces; they end as the extent of
				// all parsed points.
				float t_maxlat = -10000000000.0f;
				float t_minlat = 10000000000.0f;
				float t_maxlon = -10000000000.0f;
				float t_minlon = 10000000000.0f;
				XmlNodeList t_xmlNodes = doc.GetElementsByTagName("Placemark");
				XmlNode t_xmlNode5=null;
					
					// Every Placemark yields a Way, even one without coordinates; such ways later
					// create no road because they need two points.
					foreach(XmlNode t_xNode in t_xmlNodes){
						Way t_way = new Way("id");
						foreach(XmlNode t_node in t_xNode){
							
							t_xmlNode5 = t_node;
							// For a MultiGeometry only its first LineString child is read.
							if(t_xmlNode5.Name=="MultiGeometry"){
								foreach(XmlNode t_node2 in t_xmlNode5){
									if(t_node2.Name == "LineString"){
										t_xmlNode5 = t_node2;
										break;
									}
								}
							}
							if(t_xmlNode5.Name=="LineString"){
								foreach(XmlNode t_node2 in t_xmlNode5){
									if(t_node2.Name == "coordinates"){ //found coordinates!
										t_lines = new string[0];
										
										t_lines = t_node2.InnerText.Split(new string[1]{System.Environment.NewLine},System.StringSplitOptions.None);
										
										// Coordinates may be separated by line breaks or spaces;
										// the space split wins whenever it gives more than one
										// piece.
										t_spaceSplit = t_node2.InnerText.Split(' ');
			
										if(t_spaceSplit.Length>1){
											t_lines = t_spaceSplit;
										}
										//split number in array, read into lat and lon, create a node, add it to the way
										foreach(string t_coordinate in t_lines){
											t_values = t_coordinate.Split(',');
											// Only "lon,lat" or "lon,lat,height" entries are
											// taken, so blank pieces are skipped;
											// "-118.25,34.05,12" gives lon -118.25, lat 34.05 and
											// height 12 times heightRatio.
											if(t_values.Length==2 || t_values.Length==3){
												float t_easting = float.Parse(t_values[0],CultureInfo.InvariantCulture);
												float t_northing = float.Parse(t_values[1],CultureInfo.InvariantCulture);
												float t_height = t_values.Length==3 ? float.Parse(t_values[2],CultureInfo.InvariantCulture)*baseScript.heightRatio : 0f;
												t_way.nodes.Add(new Node(0,t_northing,t_easting, t_height));
												
												if(t_maxlat<t_northing) t_maxlat = t_northing;
												if(t_minlat>t_northing) t_minlat = t_northing;
												if(t_maxlon<t_easting) t_maxlon = t_easting;
												if(t_minlon>t_easting) t_minlon = t_easting;
												
											}
										}
									}
								}
							}
						}
						ways.Add(t_way);
					}
			
				// If any one base bound is still 0, all four are replaced by the data extent, so
				// partly set base bounds are ignored.
				if(minlat==0 || maxlat==0 || minlon==0 || maxlon==0){
					minlat = t_minlat+0;
					maxlat = t_maxlat+0;
					minlon = t_minlon+0;
					maxlon = t_maxlon+0;
				}
			
				Transform t_roadParent = GameObject.Find("Road Objects").transform;
				
				List<Vector3> t_markerPositions = new List<Vector3>();
				Vector3 t_markerpos = Vector3.zero;
				GameObject t_road=null;
				Vector3 t_prevPos = Vector3.zero;
				
				endPosition = -2f;
				
				bool t_isLeft = false;
				bool t_isRight = false;
				bool t_isMid = false;
				
				int k=0;
				int t_nodeCount=0;
				
				for(int i=0;i<ways.Count;i++){
					EditorUtility.DisplayProgressBar("EasyRoads3D", "Preparing Road " + (i+1) +" of " + ways.Count,0.5f*((i*1f)/((ways.Count*1f))));
					t_markerPositions.Clear();
					t_nodeCount=0;
					foreach (Node node in ways[i].nodes) {
						t_nodeCount++;
						x = node.lat;
						y = node.lon;
						// Points outside the bounds are dropped, and the remaining ones are joined
						// in their file order.
						if(x>=minlat && x<=maxlat && y>=minlon && y<=maxlon){
							// Linear mapping, latitude to z and longitude to x: with minlat 34.0,
							// maxlat 34.1 and lat 34.05 the fraction is 0.5, so z = offset.y + 0.5
							// × depth.
							t_markerpos.z = t_offset.y+((x-minlat)/(maxlat-minlat))*t_terrainSize.y;
							t_markerpos.x = t_offset.x+((y-minlon)/(maxlon-minlon))*t_terrainSize.x;
							t_markerpos.y = node.height;
							
							// Unless OSM heights are used, the position is passed by ref to
							// baseScript.OCDQCQOCCD, which may rewrite it; otherwise y keeps the
							// scaled file height.
							if(!baseScript.useOSMHeights)
								baseScript.OCDQCQOCCD(ref t_markerpos);

							t_markerPositions.Add(t_markerpos);
							
						}
					}
					
					// k counts created roads; the loop stops when k reaches 20, so at most 19
					// roads are made and later ways are ignored.
					if(t_markerPositions.Count>1){
						k++;
						if(k==20){
							break;
						}
						
						int t = 0;
						
						
						
// CREATE ROAD GAMEOBJECT/COMPONENTS *******************************************
						t_road = new GameObject();	
						// Registering the object lets one editor undo remove the created road.
						Undo.RegisterCreatedObjectUndo(t_road,"Create Road objects");
						
						t_road.AddComponent<MeshFilter>();
						t_road.AddComponent<MeshRenderer>();
						t_road.AddComponent<MeshCollider>();
						
						t_road.transform.position = Vector3.zero;
						t_road.transform.parent = t_roadParent;
						ERModularRoad t_scrRoad = t_road.AddComponent<ERModularRoad>();
						roadScripts.Add (t_scrRoad);
						
						t_road.GetComponent<MeshRenderer>().sharedMaterial = Resources.Load("Materials/roads/road material") as Material;
						
						t_scrRoad.roadWidth = 7f;
						// Names combine the way index and its type, e.g. way 3 gives "road_3_"
						// followed by t2.
						t_scrRoad.roadName = t_scrRoad.gameObject.name = "road_"+i+"_"+ways[i].t2;
						
						
						t_road.transform.position = Vector3.zero;

						if(ways[i].t2=="primary" || ways[i].t2=="residential" || ways[i].t2=="service"){
							possibleRoadsWithCrossing.Add(new CrossingRoad(t_scrRoad,ways[i].t2));
							
						}
					
						float t_distance = 0f;
						// Each mapped point becomes one marker, with indents and surroundings set
						// from the base's minimum values.
						for(int j=0;j<t_markerPositions.Count;j++){
							t_prevPos = t_markerPositions[j];
	
								t_scrRoad.markersExt.Add(ERMarkerExt.CreateInstance(t_prevPos, t_scrRoad, 0));

								t_scrRoad.markersExt[t_scrRoad.markersExt.Count-1].leftIndent = baseScript.minIndent;
								t_scrRoad.markersExt[t_scrRoad.markersExt.Count-1].rightIndent = baseScript.minIndent;
								t_scrRoad.markersExt[t_scrRoad.markersExt.Count-1].leftSurrounding = baseScript.minSurrounding;
								t_scrRoad.markersExt[t_scrRoad.markersExt.Count-1].rightSurrounding = baseScript.minSurrounding;

						}
						
						t_isLeft=false;
						t_isRight=false;
						t_isMid=false;
				
		
		
					}
				}
					// Second phase fills the upper half of the progress bar; its limit of 20 is
					// above the 19-road cap, so every created road gets the ODDCCOOQQD call.
					ERModularRoad[] t_ERroads = roadScripts.ToArray();
					int t_progress = t_ERroads.Length;
					int m = 0;
					foreach(ERModularRoad t_ERroad in t_ERroads){
						EditorUtility.DisplayProgressBar("EasyRoads3D", "Building Road " + (m+1) +" of " + t_progress,0.5f+0.5f*((m*1f)/((t_progress*1f))));
						

						
						t_ERroad.ODDCCOOQQD(false,false);
						m++;
						if(m>=20){
							break;
						}
						
					}

				EditorUtility.ClearProgressBar();
			
				Debug.Log("Done! ");
				Debug.Log("t_maxlat: "+t_maxlat);
				Debug.Log("t_minlat: "+t_minlat);
				Debug.Log("t_maxlon: "+t_maxlon);
				Debug.Log("t_minlon: "+t_minlon);
				
				

			}
			
			/// <summary>
			/// OSMCrossing is a struct, so the list entry is copied, changed and written back. The
			/// road fills the first free slot among road2 to road4. If all are taken, nothing
			/// changes and nothing is logged. el must be a valid index.
			/// </summary>
			public static void AddRoadToCrossing(int el, ERModularRoad road, int marker){
				OSMCrossing t = osmCrossings[el];
				if(osmCrossings[el].road2==null){
					t.road2 = road;
					t.marker2 = marker;
					Debug.Log("added as road 2: " + road.gameObject.name);
				}else if(osmCrossings[el].road3==null){
					t.road3 = road;
					t.marker3 = marker;
					Debug.Log("added as road 3: " + road.gameObject.name);
				}else if(osmCrossings[el].road4==null){
					t.road4 = road;
					t.marker4 = marker;
					Debug.Log("added as road 4: " + road.gameObject.name);
				}
				osmCrossings[el] = t;
			}
		
			/// <summary>
			/// Appends a crossing with all four slots given as passed, including null roads.
			/// </summary>
			public static void AddCrossing(ERModularRoad scr1, int marker1, ERModularRoad scr2, int marker2, ERModularRoad scr3, int marker3, ERModularRoad scr4, int marker4){
				OSMCrossing t = new OSMCrossing(scr1, marker1);
				t.road2 = scr2;
				t.marker2 = marker2;
				t.road3 = scr3;
				t.marker3 = marker3;
				t.road4 = scr4;
				t.marker4 = marker4;
				osmCrossings.Add(t);
			}
			
			/// <summary>
			/// Returns true as soon as any crossing's road1 marker, other than the exact same road
			/// and marker, lies within 25 units. Only road1 of each crossing is compared. An index
			/// error is logged and that crossing is skipped.
			/// </summary>
			public static bool IsNearCrossing(List<OSMCrossing> data, ERModularRoad road, int marker){
				bool t_return = false;
				int j=0;
				
				foreach(OSMCrossing t_data in data){
					if(road!=t_data.road1 || marker!=t_data.marker1){
						try{
							if(Vector3.Distance(t_data.road1.markersExt[t_data.marker1].position,road.markersExt[marker].position)<25)
							return true;
						}catch{
							Debug.LogError(t_data + " " + t_data.road1.markersExt.Count + " " + t_data.marker1);
						}
					}
				}
					
				return t_return;
			}
			
			/// <summary>
			/// True when the road and marker pair matches any of the four slots of any crossing.
			/// </summary>
			public static bool IsCrossingMarker(List<OSMCrossing> data, ERModularRoad road, int marker){
				bool t_return = false;
				
				foreach(OSMCrossing t_data in data){
					if(road==t_data.road1 && marker==t_data.marker1){
						return true;
					}else if(road==t_data.road2 && marker==t_data.marker2){
						return true;
					}else if(road==t_data.road3 && marker==t_data.marker3){
						return true;
					}else if(road==t_data.road4 && marker==t_data.marker4){
						return true;
					}
				}
					
				return t_return;
				
			}
			//------------------------------- END EXTRA CODE
		 
		}
}
