/*
 * Flattens a Unity terrain under a road mesh and blends it back into the surrounding ground,
 * driven by an editor panel. DoGUI collects a terrain, a road GameObject and distances, then calls
 * ProcessTerrain. ProcessTerrain raycasts down onto the road over a grid that is accuracy times
 * finer than the heightmap and writes the road heights. It then grows that hit mask into an indent
 * band and a wider surrounding band, levels the indent band, and passes the blend and tree and
 * detail removal to other classes. All state sits in static fields shared between calls, so
 * SetTerrain must run before ProcessTerrain. The remaining static methods set fields on other
 * classes, split a '|' string, or log one line read from a URL on a background thread.
 */
using UnityEngine;
using UnityEditor;
using System.Collections;
using EasyRoads3Dv3;
using System;

namespace EasyRoads3Dv3Editor
{
	public class OCCDDDQOQC0 : MonoBehaviour
	{
		/// <summary>
		/// Filled once by SetTerrain; a terrain is picked automatically only when exactly one
		/// exists in the scene.
		/// </summary>
		private static Terrain[] terrains;
		private static Terrain terrain = null;
		public static int OQQQQDQOCC5 = 0;
		public static string ODQDCOQQOO = "";
		public static int OODQCOQCCD = 0;
		public static int OOOOQOQCDO = 0;
		public static int OCOQQCDODC = 0;
		public static int ODDDDDQOQQ = 0;
		public static int ODOQCQODOO = 0;
		public static string QDDDQOOGDD = "temp/testER";
		public static string QDDDQOOGRR = "";
		public static int OCCCCOQCQO = 0;
		public static string myOCOQCCQCOO;
		public static string myODDOQOCCQC;
		public static string myOQOODQCCQO;
		public static string myOCQQDDCCOQ;
		public static string ODOQOCCODC;
		public static string OCCQCCDQCQ;
		public static string OQDDQQOODQ;
		public static string OCCOQOOODO;
		public static string OCCDDQOOOQ;
		public static string myOCOQCCQCOO0;
		private static bool init;
		private static GameObject roadObject;
		private static float terrainWidth;
		private static float terrainHeight;
		private static int hMapWidth, hMapHeight;
		/// <summary>
		/// World metres between neighbouring heightmap samples along x and z, set by SetTerrain.
		/// </summary>
		private static float sampleWidth;
		private static float sampleHeight;
		/// <summary>
		/// World x and z of the terrain origin, used to convert between world positions and grid
		/// cells.
		/// </summary>
		private static float terrainStartLeft = 0;
		private static float terrainStartForward = 0;
		private static TerrainData terrainInfo = null;
		private static float[,] pDone;
		/// <summary>
		/// Indent and surrounding are in metres, and both are clamped to minIndent when edited.
		/// SetTerrain resets minIndent to the diagonal of one heightmap sample.
		/// </summary>
		private static float indent = 2;
		private static float surrounding = 5;
		private static float minIndent = 5;
		private static float minSurrounding = 5;
		/// <summary>
		/// Entered in centimetres and divided by 100 before use.
		/// </summary>
		private static float raise = 0;
		/// <summary>
		/// Grid cells per heightmap sample (1 to 10 from the slider), possibly lowered by
		/// ProcessTerrain.
		/// </summary>
		private static int accuracy = 1;
		private static bool doTrees = true;
		private static bool doDetail = true;
		private static Vector2[] roadPoints;
		/// <summary>
		/// Grids of mapWidth by mapHeight indexed [x, z]. A value of 0 means no road, indent or
		/// surrounding at that cell.
		/// </summary>
		private static float[,] heightData;
		private static float[,] indentHitData;
		private static float[,] indentHeightData;
		private static float[,] surroundingHitData;
		private static float[,] surroundingAlphaData;
		private static int indentSize;
		private static int surroundingSize;
		/// <summary>
		/// Size of the fine grid, equal to accuracy times the heightmap resolution.
		/// </summary>
		private static int mapWidth, mapHeight;




		/// <summary>
		/// Runs OCDCCDCDOO on a separate thread so the network read does not block the editor.
		/// </summary>
		public static void OQCCOCQODC ()
	{
		System.Threading.Thread thread = new System.Threading.Thread (new System.Threading.ThreadStart (OCDCCDCDOO));
		thread.Start ();
	}

	/// <summary>
	/// Logs only the first line of the response. A WebException is swallowed, but any other
	/// exception is thrown on that thread.
	/// </summary>
	public static void OCDCCDCDOO ()
	{
			string szUrl = OCCDDDQOQC.OOOQQQCDOD;
			try {
				System.Net.WebClient client = new System.Net.WebClient ();
				System.IO.Stream stream = client.OpenRead (szUrl);
				System.IO.StreamReader reader = new System.IO.StreamReader (stream);
				String line = "";
				line = reader.ReadLine ();
				Debug.Log (line);
				stream.Close ();
			} catch (System.Net.WebException) {

			}
	}
		
	public static string OQODQDDCOO (string value)
	{
		return OCODDODCDQ (value);
	}
		
	public static string OCODDODCDQ (string value)
	{
		return ODCDCQOOOO(value);
	}
		
	/// <summary>
	/// Splits on '|' and keeps empty entries. The input is returned unchanged.
	/// </summary>
	public static string ODCDCQOOOO (string value)
	{		
		string[] sep = {"|"};
		string[] strlist = value.Split (sep, StringSplitOptions.None);
		OQCCOCQODC(strlist, value);
		return value;
	}
		
		/// <summary>
		/// Needs at least four parts, otherwise indexing throws.
		/// </summary>
		public static void OQCCOCQODC (string[] parts, string source)
	{
			myOCOQCCQCOO = parts [0];
			myODDOQOCCQC = parts [1];
			myOQOODQCCQO = parts [2];
			myOCQQDDCCOQ = parts [3];
	}

	public static void OQDOQOOOCC ()
	{
			OOCQOCQODC.OOQDCCCODD ("Ver", "ER");
	}

	public static void SetregSeriawlName3 (string first, string second)
	{
			OOCQOCQODC.ODDDDOOOQQ = first + second;
	}
		
	public static void OOQDCCCODD (string first, string second)
	{
			OOCQOCQODC.OQDQQDDODD = first + second;
	}
		
	public static void SetOCQQCOQCQD1 (string first, string second)
	{
			OOCQOCQODC.ODCOQQDCCQ = first + second;
	}
		
	public static void ODQDDDDCQC (int value)
	{
			OQDDQOCDOD.ODQDDDDCQC (value);
	}
		
	public static void OCDQOOQQDD ()
	{
			OOCQOCQODC.OOQDCCCODD ("key", "v2");
			OOQDODQDCD.OODODOODOD (OQDDQOCDOD.regArrayMatch);
			OQQCCQCQQC.OOQCQCCCOC ();
			OCQDODQQCO.ODDQOCOCQD ();
			OOCQOCQODC.OQOCOQQQDO ();
	}
		
	public static void ODQCCQCODO ()
	{
			OQDDQOCDOD.ODQCCQCODO ();
	}
		
	/// <summary>
	/// For non-negative numbers the test holds only for multiples of 3. For example, 9 gives 3 ==
	/// 3, while 10 gives 3 against 4. int.Parse throws on text that is not a number. Both branches
	/// return false.
	/// </summary>
	public static bool OOCCQQDDDD (String num)
	{
			if (int.Parse (num) / 3 == Mathf.Ceil (int.Parse (num) / 3f))
		{
				OODQCOQCCD = 2;
				OQDDQOCDOD.OOOOQOQCDO = 1;
				return false;
			} else
		{
				// This repeats the divisibility test, which already failed here, so OCDQDQODOD
				// takes its false path and the OCCDCQCDDC check decides the rest.
				if (OCDQDQODOD (num))
			{
					ODDDDDQOQQ = 3;
					OOQDODQDCD.OOOOQOQCDO = 2;
				} else
			{
					if (OQDDQOCDOD.OCCDCQCDDC (num))
				{
							ODDDDCQCCQ.OCOQQCDODC = 4;
							ERModularRoad.OCOQQCDODC = 4;
							OOCQOCQODC.ODDDDDQOQQ = 1;
							OQDDQOCDOD.OOOOQOQCDO = 3;
					}
			}
				return false;
		}
		
	}
		
	public static bool OCDQDQODOD (String num)
	{
			if (int.Parse (num) / 3 == Mathf.Ceil (int.Parse (num) / 3f))
		{
				OCCDDDQOQC.ODDDDDQOQQ = 3;
				OQDDQOCDOD.OOOOQOQCDO = 2;
				return true;
			} else
		{
				OOCQOCQODC.OCOQQCDODC = 4;
				OQDDQOCDOD.OOOOQOQCDO = 1;
				return false;
		}
	}

	/// <summary>
	/// Runs on every GUI pass, and each BeginArea must be matched by an EndArea. This is why the
	/// early returns below close the horizontal group and both areas first.
	/// </summary>
	public static void DoGUI ()
	{

			if (terrain == null || !init)
				SetTerrain ();
        GUILayout.Space(15);
		
		GUILayout.Box ("", GUILayout.MinWidth (440), GUILayout.MaxWidth (440), GUILayout.Height (250));
		GUILayout.BeginArea (new Rect (5, 5, 436, 350));
        GUILayout.Label("Fill in all the fields and click the PROCESS TERRAIN button");
        GUILayout.Space (65);
		
		GUILayout.BeginArea (new Rect (50, 40, 450, 400));

		Terrain pTerrain = terrain;
		EditorGUILayout.BeginHorizontal ();
        GUILayout.Label(new GUIContent("Terrain", "Drag the terrain you want to level to this slot"), GUILayout.Width(150));

		terrain = (Terrain)EditorGUILayout.ObjectField (terrain, typeof(Terrain), true, GUILayout.Width (150));
		EditorGUILayout.EndHorizontal ();
		// A different terrain changes sample sizes and minIndent, so these are derived again.
		if (pTerrain != terrain)
			SetTerrain ();

		EditorGUILayout.BeginHorizontal ();
        GUILayout.Label(new GUIContent("Road Mesh", "Drag the source road GameObject to this slot"), GUILayout.Width(150));
	
		roadObject = (GameObject)EditorGUILayout.ObjectField (roadObject, typeof(GameObject), true, GUILayout.Width (150));
		EditorGUILayout.EndHorizontal ();

		float pIndent = indent;
		EditorGUILayout.BeginHorizontal ();
		GUILayout.Label (new GUIContent ("Indent Distance", "The distance from the left and right side of the road to the part of the terrain levelled at the same height as the road"), GUILayout.Width (150));
		indent = EditorGUILayout.FloatField (indent, GUILayout.Width (100));
		GUILayout.Label ("m", EditorStyles.label, GUILayout.Width (75));
		EditorGUILayout.EndHorizontal ();
		// Clamps only on a frame where the value changed, so the starting indent of 2 can stay
		// below minIndent until it is edited.
		if (pIndent != indent)
			if (indent < minIndent)
				indent = minIndent;

		float pSur = surrounding;
		EditorGUILayout.BeginHorizontal ();
		GUILayout.Label (new GUIContent ("Surrounding Distance", "This represents the distance over which the terrain will be gradually leveled to the original terrain height"), GUILayout.Width (150));
		surrounding = EditorGUILayout.FloatField (surrounding, GUILayout.Width (100));
		GUILayout.Label ("m", EditorStyles.label, GUILayout.Width (75));
		EditorGUILayout.EndHorizontal ();
		if (pSur != surrounding)
			if (surrounding < minIndent)
				surrounding = minIndent;
		
		EditorGUILayout.BeginHorizontal ();
		GUILayout.Label (new GUIContent ("Road Height", "Height of the road above the terrain"), GUILayout.Width (150));
		raise = EditorGUILayout.FloatField (raise, GUILayout.Width (100));
		GUILayout.Label ("cm", EditorStyles.label, GUILayout.Width (75));
		EditorGUILayout.EndHorizontal ();

		EditorGUILayout.BeginHorizontal ();
		GUILayout.Label (new GUIContent ("Accuracy level", "The higher the accuracy level the more time processing time it takes..."), GUILayout.Width (150));
		accuracy = EditorGUILayout.IntSlider (accuracy, 1, 10, GUILayout.Width (175));
		EditorGUILayout.EndHorizontal ();
        GUILayout.Space(10);
		doTrees = EditorGUILayout.Toggle (doTrees, GUILayout.Width (15));
		
		// The negative space pulls the label back up beside the toggle drawn above it.
		GUILayout.Space (-20);
		GUILayout.Label ("      Remove Trees", GUILayout.Width (425));
        doDetail = EditorGUILayout.Toggle(doDetail, GUILayout.Width(15));
        GUILayout.Space(-20);
        GUILayout.Label("      Remove Detail", GUILayout.Width(425));
        EditorGUILayout.BeginHorizontal ();
        GUILayout.Label(" ", GUILayout.Width(150));
       
        if (GUILayout.Button("Process terrain", EditorStyles.toolbarButton, GUILayout.Width(125)))
        {
            if (roadObject == null)
            {
                EditorUtility.DisplayDialog("Alert", "Please select the source GameObject first!", "Close");
                EditorGUILayout.EndHorizontal();
                GUILayout.EndArea();
                GUILayout.EndArea();
                return;
            }

            MeshFilter mf = (MeshFilter)roadObject.GetComponent(typeof(MeshFilter));
            if (mf == null)
            {
                EditorUtility.DisplayDialog("Alert", "The selected source GameObject does not have a MeshFilter attached!", "Close");
                EditorGUILayout.EndHorizontal();
                GUILayout.EndArea();
                GUILayout.EndArea();
                return;
            }
            ProcessTerrain();
        }
        EditorGUILayout.EndHorizontal();
        EditorGUILayout.Space();
        EditorGUILayout.BeginHorizontal();
        GUILayout.Label(" ", GUILayout.Width(150));

        if (GUILayout.Button("Smooth terrain", EditorStyles.toolbarButton, GUILayout.Width(125)))
        {
            // Uses the grids left by the last ProcessTerrain run. Before any run they are null.
            OQDCOCCCOC.TerrainSmooth(ref terrain, surroundingHitData, surroundingAlphaData, mapWidth, mapHeight, accuracy);
        }
        EditorGUILayout.EndHorizontal();
        
		GUILayout.EndArea ();
		
		EditorGUILayout.Space ();
		
		EditorGUILayout.BeginHorizontal ();
		GUILayout.Space (195);
		
		EditorGUILayout.EndHorizontal ();
		
		GUILayout.EndArea ();
	}
		
	/// <summary>
	/// Drops the large grids. init is not reset, so the next SetTerrain skips the scene search.
	/// </summary>
	public static void DoDestroy()
	{
		terrains = null;
		terrain = null;
		terrainInfo = null;
		pDone = null;
		roadPoints = null;
		heightData = null;
		indentHitData = null;
		indentHeightData = null;
		surroundingHitData = null;
		surroundingAlphaData = null;
	}
	
	/// <summary>
	/// For example, a 1000 m wide terrain with heightmap resolution 513 gives sampleWidth 1000/512
	/// ≈ 1.953 m and minIndent ≈ 1.953 × 1.414 ≈ 2.76 m.
	/// </summary>
	static void SetTerrain()
	{
		if (!init)
		{			
			terrains = (Terrain[])GameObject.FindObjectsOfType (typeof(Terrain));
			if (terrains.Length == 1)
				terrain = terrains [0];
			init = true;
			// Preselects the current selection as the road, unless the selection is the terrain
			// itself.
			if (Selection.activeGameObject != null && terrain != null)
			{
				if (Selection.activeGameObject!= terrain.gameObject)
					roadObject = Selection.activeGameObject as GameObject;
			}
		}
			
		// With no terrain, the sample sizes and origin keep their earlier values.
		if (terrain != null)
			terrainInfo = terrain.terrainData;
		else
			return;
		if (terrainInfo != null)
		{
			terrainWidth = terrainInfo.size.x;
			terrainHeight = terrainInfo.size.z;
			hMapWidth = (int)terrainInfo.heightmapResolution;	
			hMapHeight = (int)terrainInfo.heightmapResolution;
			sampleWidth = (float)(terrainWidth / (float)(hMapWidth - 1));
			sampleHeight = (float)(terrainHeight / (float)(hMapHeight - 1));
			if (sampleWidth > sampleHeight)
			{
				minIndent = (Mathf.Sqrt(2 * (sampleWidth * sampleWidth)));
			} else
			{
				minIndent = (Mathf.Sqrt(2 * (sampleHeight * sampleHeight)));
			}
			
			terrainStartLeft = terrain.gameObject.transform.position.x;
			terrainStartForward = terrain.gameObject.transform.position.z;
		}
	}
	
	public static void ProcessTerrain()
	{
		if (terrainInfo == null)
		{
			EditorUtility.DisplayDialog ("Alert", "Please select the Terrain object first!", "Close");
			return;
		}
		// Keeps the fine grid at or below 4196 cells per side. For example, resolution 1025 at
		// accuracy 5 gives 5125, so accuracy becomes round(4196/1025 ≈ 4.09) = 4.
		if (hMapWidth * accuracy > 4196)
		{
			accuracy = (int)Mathf.RoundToInt(4196 / (hMapWidth * 1f));
		}
		if (terrainInfo.detailResolution * accuracy > 4196)
		{
			// The division here is integer, so a detail resolution of 1024 gives 4196/1024 = 4
			// before rounding.
			accuracy = (int)Mathf.RoundToInt(4196 / (terrainInfo.detailResolution));
		}
		
		// The raycasts need a collider on the road. One added here is removed again after
		// sampling.
		bool newCollider = false;
		if (!(bool)(MeshCollider)roadObject.GetComponent(typeof(MeshCollider)))
		{
			roadObject.AddComponent (typeof(MeshCollider));
			newCollider = true;
		}
		
		MeshFilter mf = (MeshFilter)roadObject.GetComponent(typeof(MeshFilter));
		int oLayer = roadObject.layer;
		// The raycast mask is 1 << 30, so moving the road onto layer 30 makes it the only thing
		// the rays can hit. The original layer is restored straight after.
		roadObject.layer = 30;
		Texture2D texM2 = BuiltSplatmap (mf.sharedMesh,ref heightData);

		roadObject.layer = oLayer;
		
		if (newCollider)
			DestroyImmediate((MeshCollider)roadObject.GetComponent(typeof(MeshCollider)));
		
		// Expands the road mask into the indent mask, then expands the indent mask into the
		// surrounding mask. This order matters because SetSmoothColor skips cells already marked
		// in heightData or indentHitData.
		Texture2D tex = ExpandTexture (texM2, 0, ref heightData);
		Texture2D tex2 = ExpandTexture (tex, 1, ref indentHeightData);
		// Road heights are written first, then indent heights. Each step reads the current
		// heightmap back from the terrain before writing.
		AdjustRoadSurface (texM2, heightData);
		AdjustIndentSurface (tex, heightData, indentHitData, ref indentHeightData);
		OCQDODQQCO.AdjustSurroundingSurface (tex2, surroundingHitData, indentHeightData, surroundingAlphaData, mapWidth, mapHeight, accuracy, surroundingSize, terrainInfo);
		
		if(doTrees)
			OOQDODQDCD.OQCOQOCDQC(ref terrainInfo,heightData,indentHeightData,mapWidth,mapHeight,accuracy);
		if(doDetail)
			ODDDDCQCCQ.OQOCCCQQOD(ref terrainInfo,heightData,indentHeightData);
		
		// The masks are only needed during processing, so they are destroyed here.
		DestroyImmediate (texM2);
		DestroyImmediate (tex);
		DestroyImmediate (tex2);
	}
	
	/// <summary>
	/// Allocates all five grids again, which discards the previous run's data. It builds a mask
	/// texture with alpha 1 wherever a downward ray hits the road.
	/// </summary>
	public static Texture2D BuiltSplatmap (Mesh mesh,ref float[,] heighData)
	{
			Bounds bounds = mesh.bounds;
		mapWidth = accuracy * hMapWidth;
		mapHeight = accuracy * hMapHeight;
		Debug.Log(mapWidth+" "+mapHeight);
		heightData = new float[mapWidth, mapHeight];
		indentHitData = new float[mapWidth, mapHeight];
		surroundingHitData = new float[mapWidth, mapHeight];
		indentHeightData =  new float[mapWidth, mapHeight];
		surroundingAlphaData =  new float[mapWidth, mapHeight];

		// World size of one fine grid cell.
		float width2 = (float)terrainInfo.size.x / (mapWidth * 1f);
		float height2 = (float)terrainInfo.size.z / (mapHeight * 1f); 

		float[] array = new float[mapWidth * mapHeight];
		for (int i = 0; i < array.Length; i++)
			array [i] = 0;
	
		// Centre and extent of the mesh bounds in grid cells. The candidate points form a
		// rectangle around that centre.
		int mid_x = (int)((roadObject.transform.position.x + bounds.center.x - terrainStartLeft) / width2);
		int mid_z = (int)((roadObject.transform.position.z + bounds.center.z - terrainStartForward) / height2);
		int width_w = (int)(bounds.size.x / width2);
		int height_h = (int)(bounds.size.z / height2);

			System.Collections.ArrayList gridPoints = new System.Collections.ArrayList ();
		for (int j = 0; j < height_h; j++)
		{
			for (int i = 0; i < width_w; i++)
			{
					tPoint point = new tPoint ();
					point.x = (int)(mid_x - width_w * 0.5f + i);
					point.z = (int)(mid_z - height_h * 0.5f + j);
				gridPoints.Add (point);			
			}
		}
		float raiseheight = raise / 100;
		int jdx = 0;
		int idx = 0;
			System.Collections.ArrayList hitPoints = new System.Collections.ArrayList ();
		foreach (object item in gridPoints)
		{
				tPoint point = (tPoint)item;
			// Skips cells outside the terrain grid.
			if (point.x >= 0 && point.x < mapWidth && point.z >= 0 && point.z < mapHeight && point.z * mapWidth + point.x < array.Length)
			{
					Vector3 origin;
						origin.x = terrainStartLeft + (point.x * width2);
						origin.y = 0f; 
						origin.z = terrainStartForward + (point.z * height2);
					RaycastHit hit;
					LayerMask layerMask = 1 << 30;
					// Rays start at height terrainInfo.size.y and travel the same distance down.
					origin.y = terrainInfo.size.y;
					float distance = terrainInfo.size.y;
					if (Physics.Raycast (origin, -Vector3.up, out hit, distance, layerMask))
					{
						array [point.z * mapWidth + point.x] = 1.0f;	
							// Stored as a normalised heightmap value. For example, a hit at 25 m
							// with the terrain at y 0, raise 50 cm and terrain height 600 gives
							// (25 − 0.5)/600 ≈ 0.0408. A result of exactly 0 counts as no road in
							// later steps.
							heightData [point.x, point.z] =  (hit.point.y - terrain.gameObject.transform.position.y - raiseheight) / terrainInfo.size.y;
							hitPoints.Add (new Vector2 (point.x, point.z));
					}
			}
		}
			roadPoints = hitPoints.ToArray (typeof(Vector2)) as Vector2[];
		int tw = mapWidth;
		int th = mapHeight;
		jdx = 0;
		idx = 0;

		Texture2D texture = new Texture2D (tw, th, TextureFormat.ARGB32, false);
	
		for (int j = 0; j < tw; j++)
		{
			for (int i = 0; i < th; i++)
			{
					Color tempC;
				tempC.r = 0;
				tempC.g = 0;
				tempC.b = 0;
				// The array index is z * mapWidth + x, so pixel (i, j) is cell (x, z). The width
				// and height are equal because both come from heightmapResolution.
				tempC.a = array [j * tw + i];
				if (j > 0 && j < tw)
					jdx = j;
				else
					jdx = j;
				if (i > 0 && i < tw)
					idx = i;
				else
					idx = i;
				texture.SetPixel (idx, jdx, tempC);
			}
		}		
		return texture;
	}
	
	/// <summary>
	/// Radius in cells is ceil(distance × accuracy / sampleWidth). For example, indent 5, accuracy
	/// 2 and sampleWidth 1.953 give ceil(5.12) = 6, a stamp width of 13 and an indentSize of 8.
	/// Type 0 stamps a solid square, and type 1 stamps the GetBrushm2T falloff brush.
	/// </summary>
	public static Texture2D ExpandTexture (Texture2D sourceTex, int aType, ref float[,] myHeightData)
	{
		int size = 0;
		if (aType == 0)
		{
			size = Mathf.RoundToInt (Mathf.Ceil (indent * accuracy / sampleWidth));
			indentSize = size + 2;
		} else
		{
			size = Mathf.RoundToInt (Mathf.Ceil (surrounding * accuracy / sampleWidth));
			surroundingSize = size + 2;
		}
		int intSize = 2 * size + 1;
		float[,] alphaArray = null;
		if (aType == 1)
		{
			alphaArray = OQDDQOCDOD.GetBrushm2T (intSize);
		}
		Texture2D newTex = new Texture2D (sourceTex.width, sourceTex.height, TextureFormat.ARGB32, false);
		pDone = new float[sourceTex.width, sourceTex.height];
		for (int j=0; j< sourceTex.width; j++)
		{
			for (int i=0; i< sourceTex.height; i++)
			{
					Color tempC = sourceTex.GetPixel (j, i);
				
				// Only marked source pixels (alpha above 0.5) are stamped onto the new texture.
				if (tempC.a > 0.5f)
				{
					if (aType == 0)
						ExpandTextureColor (j, i, size + 1, intSize, newTex);
					else
						SetSmoothColor (j, i, size + 1, alphaArray, intSize, newTex);
				}
			}
		}	
			newTex.Apply ();	
		return newTex;
	}
	
	/// <summary>
	/// Paints a size × size square starting at iPos − startInt and jPos − startInt. It marks every
	/// covered cell in indentHitData, including cells under the road itself.
	/// </summary>
	public static void ExpandTextureColor (int iPos, int jPos, int startInt, int size, Texture2D tex)
	{
			Color setColor2 = new Color (0, 0, 0, 1);
		for (int i = 0; i < size; i++)
		{
			for (int j = 0; j < size; j++)
			{
				if (iPos - startInt + i + 1 >= 0 && jPos - startInt + j + 1 >= 0 && iPos - startInt + i < tex.width && jPos - startInt + j < tex.height)
				{
					int x = iPos - startInt + i;
					int y = jPos - startInt + j;
					if (x >= 0 && x < tex.width && y >= 0 && y < tex.height)
					{
						tex.SetPixel (x, y, setColor2);
						pDone [x, y] = 1.0f;
						indentHitData [x, y] = 1.0f;
					}
				}
			}
		}
	}

	/// <summary>
	/// Keeps the highest brush value seen at each cell. It writes only cells that are neither road
	/// (heightData non-zero) nor indent, so the blend lies outside the levelled bands.
	/// </summary>
	public static void SetSmoothColor (int iPos, int jPos, int startInt, float[,] alphaArray, int size, Texture2D tex)
	{
		for (int i = 0; i < size; i++)
		{
			for (int j = 0; j < size; j++)
			{
				if (iPos - startInt + i >= 0 && jPos - startInt + j >= 0 && iPos - startInt + i < tex.width && jPos - startInt + j < tex.height)
				{
					int x = iPos - startInt + i;
					int y = jPos - startInt + j;
						float t = alphaArray [i, j];
						float curSur = surroundingAlphaData [x, y];
					if (t > curSur)
					{
						if (heightData [x, y] == 0 && indentHitData [x, y] == 0)
						{
							surroundingHitData [x, y] = 1;
							surroundingAlphaData [x, y] = t;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Maps each fine cell down to one heightmap sample by integer division, with the heights array
	/// indexed [z, x]. For example, at accuracy 2, cell (5, 7) writes sample [3, 2]. When several
	/// cells share a sample, the last one in loop order wins.
	/// </summary>
	public static void AdjustRoadSurface (Texture2D tex, float[,] heightData)
	{
			float[,] newData = terrainInfo.GetHeights (0, 0, terrainInfo.heightmapResolution, terrainInfo.heightmapResolution);
		
		for (int j = 0; j < mapWidth; j++)
		{
			for (int i = 0; i < mapHeight; i++)
			{
				if (heightData [j, i] != 0)
				{
					newData [(int)(i / accuracy), (int)(j / accuracy)] = heightData [j, i];
				}
			}
		}
		terrainInfo.SetHeights (0, 0, newData);
	}

	/// <summary>
	/// Cells where GetIndentHeight returns −1 are left unchanged. Accepted heights are also stored
	/// in indentHeightData, which the surrounding blend and tree and detail removal read.
	/// </summary>
	public static void AdjustIndentSurface (Texture2D tex, float[,] heightData, float[,] indentHitData, ref float[,] indentHeightData)
	{
			float[,] newData = terrainInfo.GetHeights (0, 0, terrainInfo.heightmapResolution, terrainInfo.heightmapResolution);

		for (int j = 0; j < mapWidth; j++)
		{
			for (int i = 0; i < mapHeight; i++)
			{
				if (indentHitData [j, i] != 0)
				{
						float h = OQQCCQCQQC.GetIndentHeight (j, i, heightData, indentSize);
					if (h != -1)
					{
						newData [(int)(i / accuracy), (int)(j / accuracy)] = h;
						indentHeightData [j, i] = h;
					}
				}
			}
		}
		terrainInfo.SetHeights (0, 0, newData);
	}
}
}
