/*
 * Levels a terrain under a road mesh from an editor panel. DoGUI collects the terrain, the road
 * object, the distances, the road height, the accuracy and two removal toggles. Its button runs
 * ProcessTerrain, which casts rays onto the road over a grid finer than the heightmap by the
 * accuracy factor, builds a mask texture, widens it into indent and surround zones, writes road
 * and indent heights into the heightmap, and hands blending and tree/detail removal to other
 * classes. All of this state lives in static fields, so InitTerrain must fill in the sizes before
 * processing, and BuiltSplatmap must allocate the grids before the expand and adjust steps run.
 * The class also starts a thread that logs one line read from a URI, splits a pipe-separated
 * string into four static strings, joins string pairs into fields of OOQQDDOQDO, and sets flags
 * from a divisibility-by-3 test.
 */
using UnityEditor;
using UnityEngine;
using System.IO;
using System.Collections;
using System.Threading;
using EasyRoads3Dv3;
using System.Net;

namespace EasyRoads3Dv3Editor
{
    /// <summary>
    /// Every member is static; deriving from MonoBehaviour lets ProcessTerrain call
    /// DestroyImmediate without a qualifier.
    /// </summary>
    public class OQQOCODDQC0 : MonoBehaviour
    {
        public static int OCQOOOOQDD5 = 0;
        public static string ODCCCCQCQD = "";
        public static string myOODDDCDOQQ;
        public static string myOQDCDQOCDC;
        public static string myOOCCCODOQQ;
        public static string myOQDCCODQDD;
        public static int ODQOODQDCO = 0;
        public static int ODDDQDOQQO = 0;
        public static int OOCCDCDDQO = 0;
        public static int OCDQCOCQOD = 0;

        public static string ODOCDDCODD;

        public static string OQOQQCCQCO;
        public static string ODODOOODCD;
        public static string ODODDDDDQD;
        public static int OCDCOQQOQC = 0;
        public static string QDDDQOOGDD = "temp/testER";
        public static string QDDDQOOGRR = "";
        public static string OOCQODDQOQ;
        public static int OODDQCCDQO = 0;
        /// <summary> Sends a ping to the server. </summary>
        public static void ODDQCQDDOQ()
        {
            // The request runs on its own thread, so the editor GUI does not wait while the
            // connection opens and reads.
            Thread thread = new Thread(OQCCCDCDQO);
            thread.Start();
        }
        public static void OQCCCDCDQO()
        {
            string ServerURI = OQQOCODDQC.OCQOCCODQO;
            try
            {
                // Only the first line of the response is read and logged. A WebException is
                // swallowed here; other exception types are not caught in this method.
                WebClient client = new WebClient();
                Stream oWriteStream = client.OpenRead(ServerURI);

                StreamReader reader = new StreamReader(oWriteStream);

                string OurCurrentStream = "";
                OurCurrentStream = reader.ReadLine();

                Debug.Log(OurCurrentStream);

                oWriteStream.Close();
            }
            catch (WebException) {
            }
        }
        public static string myOODDDCDOQQ0;
        /// <summary>
        /// Passes the input through ODDQQQDCOC and OQOOOCCQOQ and returns it unchanged; the useful
        /// result is the side effect of filling the four static strings.
        /// </summary>
        public static string ODODDQCCCC(string data)
        {
            return ODDQQQDCOC(data);
        }
        public static string ODDQQQDCOC(string data)
        {
            return OQOOOCCQOQ(data);
        }
        public static string OQOOOCCQOQ(string data)
        {
            string str8 = data;

            char[] charSeparators2 = new char[] { '|' };
            // Splitting "a|b|c|d" gives four parts; extra parts are ignored, and fewer than four
            // makes ODDQCQDDOQ throw IndexOutOfRangeException.
            string[] sarr = str8.Split(charSeparators2);

            ODDQCQDDOQ(sarr, data);

            return data;
        }
        /// <summary>
        /// Stores the first four split parts in order in the four static fields declared at the top
        /// of the class.
        /// </summary>
        public static void ODDQCQDDOQ(string[] parts, string data)
        {
            myOODDDCDOQQ = parts[0];
            myOQDCDQOCDC = parts[1];
            myOOCCCODOQQ = parts[2];
            myOQDCCODQDD = parts[3];
        }
        public static void OCCDDQQCCO()
        {
            OOQQDDOQDO.OQDQQQOOOO("Ver", "ER");
        }
        /// <summary>
        /// Stores the concatenation of both arguments in a field of OOQQDDOQDO; the two methods
        /// below do the same for other fields.
        /// </summary>
        public static void SetregSeriawlName3(string first, string second)
        {
            OOQQDDOQDO.OCOOQCODDQ = first + second;
        }
        public static void OQDQQQOOOO(string first, string second)
        {
            OOQQDDOQDO.OCDCQCCDCO = first + second;
        }
        public static void SetOQQODCQCDQ1(string first, string second)
        {
            OOQQDDOQDO.OOQOOOOOOD = first + second;
        }
        public static void OOCDCQQCDQ(int value)
        {
            OCOOQDDCOC.OOCDCQQCDQ(value);
        }
        /// <summary>
        /// Runs these calls in this fixed sequence, passing OCOOQDDCOC.regArrayMatch to OCDQQOODCC
        /// as the only shared data.
        /// </summary>
        public static void ODODDQQCOC()
        {
            OOQQDDOQDO.OQDQQQOOOO("key", "v2");
            OCDQQOODCC.OQQODOQQOQ(OCOOQDDCOC.regArrayMatch);
            ODQQOCOCCQ.OQCQODDDDO();
            OCCDOOCOOD.OOODOODODO();
            OOQQDDOQDO.OODCCCQDCO();
        }
        public static void OCDQQODCOO()
        {
            OCOOQDDCOC.OCDQQODCOO();
        }
        /// <summary>
        /// Compares integer division with the ceiling of float division. For non-negative input the
        /// test holds only for multiples of 3 (9: 3 == 3; 10: 3 vs 4). For negative input,
        /// truncation toward zero matches the ceiling, so every negative value passes. int.Parse
        /// throws on null or non-numeric text. Every path returns false.
        /// </summary>
        public static bool OCDQOQODQO(string num)
        {
            if (int.Parse(num) / 3 == Mathf.Ceil(int.Parse(num) / 3f))
            {
                ODQOODQDCO = 2;
                OCOOQDDCOC.ODDDQDOQQO = 1;
                return false;
            }
            else
            {
                // To reach here the same test has already failed, so OOCQCDDQDQ sets its fallback
                // values and returns false, which leaves the choice to OCOOQDDCOC.OOCODOODCD.
                if (OOCQCDDQDQ(num))
                {
                    OCDQCOCQOD = 3;
                    OCDQQOODCC.ODDDQDOQQO = 2;
                }
                else if (OCOOQDDCOC.OOCODOODCD(num))
                {
                    ODOQODOQCD.OOCCDCDDQO = 4;
                    ERModularRoad.OOCCDCDDQO = 4;
                    OOQQDDOQDO.OCDQCOCQOD = 1;
                    OCOOQDDCOC.ODDDQDOQQO = 3;
                }

                return false;
            }
        }
        /// <summary>
        /// Uses the same divisibility test as OCDQOQODQO and returns true only when it holds,
        /// setting a different pair of flags on each branch.
        /// </summary>
        public static bool OOCQCDDQDQ(string num)
        {
            if (int.Parse(num) / 3 == Mathf.Ceil(int.Parse(num) / 3f))
            {
                OQQOCODDQC.OCDQCOCQOD = 3;
                OCOOQDDCOC.ODDDQDOQQO = 2;
                return true;
            }
            else
            {
                OOQQDDOQDO.OOCCDCDDQO = 4;
                OCOOQDDCOC.ODDDQDOQQO = 1;
                return false;
            }
        }
        private static Terrain[] terrains;
        private static Terrain terrain;
        private static bool initialized;
        private static GameObject roadObject;
        private static float terrainWidth;
        private static float terrainLength;
        private static int heightmapWidth;
        private static int heightmapHeight;
        private static float cellSizeX;
        private static float cellSizeZ;
        private static float terrainPosX;
        private static float terrainPosZ;
        private static TerrainData terrainData;
        /// <summary>
        /// Grid-sized mask set to 1 wherever the indent expansion stamped a square; it is
        /// reallocated on each ExpandTexture call.
        /// </summary>
        private static float[,] expandMask;
        private static float roadHeight;
        /// <summary>
        /// Distances are in metres and are clamped up to minDistance in DoGUI whenever the user
        /// edits them.
        /// </summary>
        private static float indentDistance = 2f;
        private static float surroundingDistance = 5f;
        /// <summary>
        /// Recomputed by InitTerrain as the diagonal of the larger heightmap cell; it stays at 5
        /// until a terrain is initialised.
        /// </summary>
        private static float minDistance = 5f;
        private static float baseDistance = 5f;
        /// <summary>
        /// Multiplies the heightmap resolution to size the work grids; the slider limits it to
        /// 1–10, and ProcessTerrain may lower it.
        /// </summary>
        private static int accuracy = 1;
        private static Vector2[] hitPositions;
        /// <summary>
        /// Normalised road heights per grid cell; a value of 0 counts as no road in every later
        /// pass.
        /// </summary>
        private static float[,] roadHeights;
        private static float[,] indentMask;
        private static float[,] indentHeights;
        private static float[,] surroundMask;
        /// <summary>
        /// Blend weight per grid cell, taken from the brush; SetSmoothColor keeps the largest
        /// weight from overlapping stamps.
        /// </summary>
        private static float[,] surroundAlpha;
        /// <summary>
        /// Expansion radius in grid cells plus 2, saved by ExpandTexture for GetIndentHeight and
        /// the surrounding pass.
        /// </summary>
        private static int indentRange;
        private static int surroundRange;
        /// <summary>
        /// Work grid size, equal to accuracy times the heightmap size, set in BuiltSplatmap.
        /// </summary>
        private static int mapWidth;
        private static int mapHeight;
        private static bool removeTrees = true;
        private static bool removeDetail = true;
        /// <summary>
        /// Draws the panel on each call and reruns InitTerrain on the first call or when the
        /// terrain slot changes, so the cached sizes always match the chosen terrain.
        /// </summary>
        public static void DoGUI()
        {
            if (terrain == null || !initialized) InitTerrain();
            GUILayout.Space(15);
            string bbb = "";
            GUILayout.Box(bbb, GUILayout.MinWidth(440), GUILayout.MaxWidth(440), GUILayout.Height(250));
            // Two nested areas are opened here and must be closed in reverse order by the two
            // EndArea calls at the end.
            GUILayout.BeginArea(new Rect(5, 5, 436, 350));
            GUILayout.Label("Fill in all the fields and click the PROCESS TERRAIN button");
            GUILayout.Space(65);
            GUILayout.BeginArea(new Rect(50, 40, 450, 400));
            Terrain previousTerrain = terrain;
            EditorGUILayout.BeginHorizontal();
            GUILayout.Label(new GUIContent("Terrain", "Drag the terrain you want to level to this slot"), GUILayout.Width(150));
            terrain = ((UnityEngine.Terrain)EditorGUILayout.ObjectField(terrain, typeof(UnityEngine.Terrain), false, GUILayout.Width(150)));
            EditorGUILayout.EndHorizontal();
            if (previousTerrain != terrain) InitTerrain();
            EditorGUILayout.BeginHorizontal();
            GUILayout.Label(new GUIContent("Road Mesh", "Drag the source road GameObject to this slot"), GUILayout.Width(150));
            roadObject = ((UnityEngine.GameObject)EditorGUILayout.ObjectField(roadObject, typeof(UnityEngine.GameObject), false, GUILayout.Width(150)));
            EditorGUILayout.EndHorizontal();
            // roadDiff holds the value from before the edit, so the clamp applies only when the
            // user changes the field. With 1 m cells, minDistance is about 1.414, so typing 1
            // becomes 1.414.
            float roadDiff = indentDistance;
            EditorGUILayout.BeginHorizontal();
            GUILayout.Label(new GUIContent("Indent Distance", "The distance from the left and right side of the road to the part of the terrain levelled at the same height as the road"), GUILayout.Width(150));
            indentDistance = EditorGUILayout.FloatField(indentDistance, GUILayout.Width(100));
            GUILayout.Label("m", EditorStyles.label, GUILayout.Width(75));
            EditorGUILayout.EndHorizontal();
            if (roadDiff != indentDistance) { if (indentDistance < minDistance) indentDistance = minDistance; }
            roadDiff = surroundingDistance;
            EditorGUILayout.BeginHorizontal();
            GUILayout.Label(new GUIContent("Surrounding Distance", "This represents the distance over which the terrain will be gradually leveled to the original terrain height"), GUILayout.Width(150));
            surroundingDistance = EditorGUILayout.FloatField(surroundingDistance, GUILayout.Width(100));
            GUILayout.Label("m", EditorStyles.label, GUILayout.Width(75));
            EditorGUILayout.EndHorizontal();
            if (roadDiff != surroundingDistance) { if (surroundingDistance < minDistance) surroundingDistance = minDistance; }
            EditorGUILayout.BeginHorizontal();
            GUILayout.Label(new GUIContent("Road Height", "Height of the road above the terrain"), GUILayout.Width(150));
            roadHeight = EditorGUILayout.FloatField(roadHeight, GUILayout.Width(100));
            GUILayout.Label("cm", EditorStyles.label, GUILayout.Width(75));
            EditorGUILayout.EndHorizontal();
            EditorGUILayout.BeginHorizontal();
            GUILayout.Label(new GUIContent("Accuracy level", "The higher the accuracy level the more time processing time it takes..."), GUILayout.Width(150));
            accuracy = EditorGUILayout.IntSlider(accuracy, 1, 10, GUILayout.Width(175));
            EditorGUILayout.EndHorizontal();
            GUILayout.Space(10);
            // The negative space pulls the following label up beside the toggle, making the two
            // look like one labelled control.
            removeTrees = EditorGUILayout.Toggle(removeTrees, GUILayout.Width(15));
            GUILayout.Space(-20);
            GUILayout.Label("      Remove Trees", GUILayout.Width(425));
            removeDetail = EditorGUILayout.Toggle(removeDetail, GUILayout.Width(15));
            GUILayout.Space(-20);
            GUILayout.Label("      Remove Detail", GUILayout.Width(425));
            EditorGUILayout.BeginHorizontal();
            GUILayout.Label(" ", GUILayout.Width(150));
            // Checks that a road object is set and has a MeshFilter before processing, because
            // ProcessTerrain reads its shared mesh.
            if (GUILayout.Button("Process terrain", EditorStyles.toolbarButton, GUILayout.Width(125))) {
                if (roadObject == null) { EditorUtility.DisplayDialog("Alert", "Please select the source GameObject first!", "Close"); }
                else {
                Mesh roadMesh = null;
                MeshFilter df = (MeshFilter)roadObject.GetComponent(typeof(MeshFilter));
                if (df == null) { EditorUtility.DisplayDialog("Alert", "The selected source GameObject does not have a MeshFilter attached!", "Close"); }
                else ProcessTerrain();
                }
            }
            EditorGUILayout.EndHorizontal();
            EditorGUILayout.Space();
            EditorGUILayout.BeginHorizontal();
            GUILayout.Label(" ", GUILayout.Width(150));
            if (GUILayout.Button("Smooth terrain", EditorStyles.toolbarButton, GUILayout.Width(125))) {
                // Reuses the masks and grid size left by the last ProcessTerrain run.
                OODOOODDQO.TerrainSmooth(ref terrain, surroundMask, surroundAlpha, mapWidth, mapHeight, accuracy);
            }
            EditorGUILayout.EndHorizontal();
            GUILayout.EndArea();
            EditorGUILayout.Space();
            EditorGUILayout.BeginHorizontal();
            GUILayout.Space(195);
            EditorGUILayout.EndHorizontal();
            GUILayout.EndArea();
        }
        /// <summary>
        /// Drops the terrain and grid references but keeps initialized set. The next DoGUI
        /// therefore does not rescan the scene, and the terrain slot stays empty until one is
        /// assigned again.
        /// </summary>
        public static void DoDestroy()
        {
            terrains = null;
            terrain = null;
            terrainData = null;
            expandMask = null;
            hitPositions = null;
            roadHeights = null;
            indentMask = null;
            indentHeights = null;
            surroundMask = null;
            surroundAlpha = null;
        }
        /// <summary>
        /// The first call picks the terrain automatically when the scene holds exactly one, and
        /// preselects the current selection as the road unless it is that terrain. Example: a 1000
        /// m terrain with heightmapWidth 513 gives cellSizeX = 1000/512 ≈ 1.953 and minDistance ≈
        /// 2.762.
        /// </summary>
        private static void InitTerrain()
        {
            if (!initialized)
            {
                terrains = (Terrain[])(UnityEngine.Terrain.FindObjectsOfType(typeof(UnityEngine.Terrain)));
                if (terrains.Length == 1) terrain = terrains[0];
                initialized = true;
                if (Selection.activeGameObject != null && terrain != null)
                    if (Selection.activeGameObject != terrain.gameObject) roadObject = Selection.activeGameObject;
            }
            if (terrain != null) terrainData = terrain.terrainData; else return;
            if (terrainData != null)
            {
                terrainWidth = terrainData.size.x;
                terrainLength = terrainData.size.z;
                heightmapWidth = terrainData.heightmapWidth;
                heightmapHeight = terrainData.heightmapHeight;
                cellSizeX = (float)terrainWidth / (heightmapWidth - 1);
                cellSizeZ = (float)terrainLength / (heightmapHeight - 1);
                float cellDistance = Mathf.Sqrt(cellSizeX * cellSizeX + cellSizeZ * cellSizeZ);
                if (cellSizeX > cellSizeZ) { minDistance = Mathf.Sqrt(2.0f * (cellSizeX * cellSizeX)); }
                else { minDistance = Mathf.Sqrt(2.0f * (cellSizeZ * cellSizeZ)); }
                terrainPosX = terrain.gameObject.transform.position.x;
                terrainPosZ = terrain.gameObject.transform.position.z;
            }
        }
        /// <summary>
        /// Runs the stages in dependency order. Road heights come first, then indent heights, which
        /// are derived from road heights, then the surrounding blend and removals, which read both.
        /// </summary>
        public static void ProcessTerrain()
        {
            if (terrainData == null) { EditorUtility.DisplayDialog("Alert", "Please select the Terrain object first!", "Close"); return; }
            // Example: heightmapWidth 1025 at accuracy 5 gives 5125, above 4196, so accuracy
            // becomes round(4196/1025) = 4.
            if (heightmapWidth * accuracy > 4196) { accuracy = Mathf.RoundToInt(4196 / (float)(heightmapWidth * 1.0f)); }//above this value exceeds the Unity 1 million polygon limit or texture sizes
            // The division here is integer division before rounding. A detail resolution of 1024
            // at accuracy 5 becomes 4196/1024 = 4.
            if (terrainData.detailResolution * accuracy > 4196) { accuracy = Mathf.RoundToInt(4196 / terrainData.detailResolution); }
            bool addedCol = false;
            // Raycasts need a collider, so one is added only for the duration of the splat pass
            // and removed only if it was added here.
            if (!(MeshCollider)roadObject.GetComponent(typeof(MeshCollider))) { roadObject.AddComponent(typeof(MeshCollider)); addedCol = true; }
            MeshFilter df = (MeshFilter)roadObject.GetComponent(typeof(MeshFilter));
            int srcLayerID = roadObject.layer;
            // Moving the road to layer 30 lets the masked raycasts in BuiltSplatmap hit only
            // objects on that layer; the original layer is restored right after.
            roadObject.layer = 30;
            Texture2D planarMap = BuiltSplatmap(df.sharedMesh, ref roadHeights);
            roadObject.layer = srcLayerID;
            if (addedCol) DestroyImmediate((MeshCollider)roadObject.GetComponent(typeof(MeshCollider)));
            // The type 0 pass widens the road mask into the indent zone and fills indentMask. Its
            // texture feeds the type 1 pass, which fills surroundMask and surroundAlpha around it.
            Texture2D xpandedTex = ExpandTexture(planarMap, 0, ref roadHeights);
            Texture2D indentedTex = ExpandTexture(xpandedTex, 1, ref indentHeights);
            AdjustRoadSurface(planarMap, roadHeights);
            AdjustIndentSurface(xpandedTex, roadHeights, indentMask, ref indentHeights);
            OCCDOOCOOD.AdjustSurroundingSurface(indentedTex, surroundMask, indentHeights, surroundAlpha, mapWidth, mapHeight, accuracy, surroundRange, terrainData);
            if (removeTrees) OCDQQOODCC.OQCDQOQCOO(ref terrainData, roadHeights, indentHeights, mapWidth, mapHeight, accuracy);
            if (removeDetail) ODOQODOQCD.OOCQQQCCOO(ref terrainData, roadHeights, indentHeights);
            // The three working textures exist only for this run and are destroyed here.
            DestroyImmediate(planarMap);
            DestroyImmediate(xpandedTex);
            DestroyImmediate(indentedTex);
        }
        #region bitmap processor
        /// <summary>
        /// Allocates every grid anew, so masks from a previous run are cleared. It then covers the
        /// road's bounding rectangle (the mesh bounds shifted by the object's position) with grid
        /// points. Example: a 1000 m terrain on a 1026-cell grid has cells of about 0.975 m, so a
        /// 20 m wide road gives ii = 20 columns centred on oo.
        /// </summary>
        public static Texture2D BuiltSplatmap(Mesh mesh, ref float[,] heighData)
        {
            Bounds bounds = mesh.bounds;
            mapWidth = accuracy * heightmapWidth;
            mapHeight = accuracy * heightmapHeight;
            Debug.Log(mapWidth + " " + mapHeight);
            roadHeights = new float[mapWidth, mapHeight];
            indentMask = new float[mapWidth, mapHeight];
            surroundMask = new float[mapWidth, mapHeight];
            indentHeights = new float[mapWidth, mapHeight];
            surroundAlpha = new float[mapWidth, mapHeight];
            float twX = terrainData.size.x / (float)mapWidth;
            float twZ = terrainData.size.z / (float)mapHeight;
            float[] sharedVertArray = new float[mapWidth * mapHeight];
            for (int aa = 0; aa < sharedVertArray.Length; aa++) sharedVertArray[aa] = 0.0f; // init the array
            int oo = (int)((roadObject.transform.position.x + bounds.center.x - terrainPosX) / twX);
            int pp = (int)((roadObject.transform.position.z + bounds.center.z - terrainPosZ) / twZ);
            int ii = (int)(bounds.size.x / twX);
            int jj = (int)(bounds.size.z / twZ);
            ArrayList vPoints = new ArrayList();
            for (int aa = 0; aa < jj; aa++)
            {
                for (int bb = 0; bb < ii; bb++)
                {
                    tPoint newPoint = new tPoint();
                    newPoint.x = (int)(oo - ii * 0.5f + bb);
                    newPoint.z = (int)(pp - jj * 0.5f + aa);
                    vPoints.Add(newPoint);
                }
            }
            float extraHitHeight = roadHeight / 100 ;// height above the terrain to cast the ray to hit the road surface
            int hitInt = 0; int hitInt2 = 0;
            ArrayList posDataPool = new ArrayList();
            int hitHit = 0; int missHit = 0;
            foreach (object obj in vPoints)
            {
                tPoint aPoint = ((tPoint)obj);
                // Points outside the grid are counted and skipped, so a road partly off the
                // terrain writes only its on-terrain cells.
                if (aPoint.x >= 0 && aPoint.x < mapWidth && aPoint.z >= 0 && aPoint.z < mapHeight)
                {
                    Vector3 newPos = new Vector3(terrainPosX + aPoint.x * twX, 0.0f, terrainPosZ + aPoint.z * twZ);
                    LayerMask layerMask = ((int)1 << 30);
                    // Each ray starts at a world height equal to the terrain's height size and
                    // reaches down that same distance.
                    newPos.y = terrainData.size.y;
                    float hDis = terrainData.size.y;
                    RaycastHit hit;
                    if (Physics.Raycast(newPos, -Vector3.up, out hit, hDis, layerMask))
                    {
                        sharedVertArray[aPoint.z * mapWidth + aPoint.x] = 1.0f;
                        // Converts the hit to a height relative to the terrain, lowered by
                        // roadHeight (given in cm), and normalised by the terrain height. Example:
                        // a hit at 52 m with the terrain at 0, roadHeight 20 and height size 600
                        // gives (52 - 0.2)/600 ≈ 0.0863.
                        roadHeights[aPoint.x, aPoint.z] = ((hit.point.y - terrain.gameObject.transform.position.y) - extraHitHeight) / terrainData.size.y;
                        posDataPool.Add(new Vector2(aPoint.x, aPoint.z));
                        hitHit++;
                    }
                    hitInt++;
                    hitInt2++;
                }
                else
                {
                    missHit++;
                }
            }
            hitPositions = ((Vector2[])posDataPool.ToArray(typeof(Vector2)));
            int texWidth = mapWidth; int texHeight = mapHeight;
            hitInt2 = 0; hitInt = 0;
            Texture2D destTex = new Texture2D(texWidth, texHeight, TextureFormat.ARGB32, false);
            for (int aa = 0; aa < texWidth; aa++)
            {
                for (int bb = 0; bb < texHeight; bb++)
                {
                    Color aColor;
                    // The write above indexed z*mapWidth + x, so with aa as z and bb as x, pixel
                    // (x = bb, y = aa) gets alpha 1 exactly where a ray hit the road.
                    aColor.r = 0.0f; aColor.g = 0.0f; aColor.b = 0.0f; aColor.a = sharedVertArray[aa * texWidth + bb];//set our alpha mask value here
                    if (aa > 0 && aa < texWidth) hitInt2 = aa; else hitInt2 = aa;
                    if (bb > 0 && bb < texWidth) hitInt = bb; else hitInt = bb;
                    destTex.SetPixel(hitInt, hitInt2, aColor);
                }
            }
            return destTex;
        }
        /// <summary>
        /// The stamp radius is ceil(distance / cellSizeX) cells. Example: indentDistance 5 with
        /// cellSizeX 1.953 gives ceil(2.56) = 3, a 7×7 stamp and indentRange 5. Each source pixel
        /// with alpha above 0.5 stamps once.
        /// </summary>
        public static Texture2D ExpandTexture(Texture2D sourceTex, int aType, ref float[,] myHeightData)
        {
            int xpandInt = 0;
            if (aType == 0)
            {
                xpandInt = Mathf.RoundToInt(Mathf.Ceil(indentDistance / 1.0f / cellSizeX));
                indentRange = xpandInt + 2;
            }else{
                xpandInt = Mathf.RoundToInt(Mathf.Ceil(surroundingDistance / 1.0f / cellSizeX));
                surroundRange = xpandInt + 2;
            }
            int xpSize = (int)(xpandInt * 2 + 1);
            float[,] brush = null;
            if (aType == 1)
            {
                brush = OCOOQDDCOC.GetBrushm2T(xpSize);
            }
            Texture2D destTex = new Texture2D(sourceTex.width, sourceTex.height, TextureFormat.ARGB32, false);
            expandMask = new float[sourceTex.width, sourceTex.height];
            for (int aa = 0; aa < sourceTex.width; aa++)
            {
                for (int bb = 0; bb < sourceTex.height; bb++)
                {
                    Color myCol = sourceTex.GetPixel(aa, bb);
                    float sampleData = 0.0f;
                    sampleData = myHeightData[aa, bb];
                    if (myCol.a > 0.5f)
                    {
                        // startInt is radius + 1, so for pixel 10 and radius 3 the stamp covers
                        // cells 6 to 12.
                        if (aType == 0) ExpandTextureColor(aa, bb, xpandInt + 1, xpSize, destTex);
                        else SetSmoothColor(aa, bb, xpandInt + 1, brush, xpSize, destTex);
                    }
                }
            }
            destTex.Apply();
            return destTex;
        }
        /// <summary>
        /// Paints opaque pixels and marks expandMask and indentMask over the square; the inner
        /// check drops cells outside the texture.
        /// </summary>
        public static void ExpandTextureColor(int iPos, int jPos, int startInt, int size, Texture2D tex)
        {
            int hitInt = 0;
            Color aColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
            for (int aa = 0; aa < size; aa++)
            {
                for (int bb = 0; bb < size; bb++)
                {
                    if (iPos - startInt + aa + 1 >= 0 && jPos - startInt + bb + 1 >= 0 && (iPos - startInt + aa) < tex.width && (jPos - startInt + bb) < tex.height)
                    {
                        int hitInt1 = iPos - startInt + aa;
                        int hitInt2 = jPos - startInt + bb;
                        if (hitInt1 >= 0 && hitInt1 < tex.width && hitInt2 >= 0 && hitInt2 < tex.height)
                        {
                            tex.SetPixel(hitInt1, hitInt2, aColor);
                            expandMask[hitInt1, hitInt2] = 1.0f;
                            indentMask[hitInt1, hitInt2] = 1.0f; //added extra so that the algorithm does not overwrite the actual indent surface
                        }
                    }
                    hitInt++;
                }
            }
        }
        /// <summary>
        /// A cell takes the brush weight only if it beats the weight already stored, has no road
        /// height and lies outside the indent mask. Overlapping stamps therefore keep the maximum,
        /// and the road and indent surfaces stay untouched.
        /// </summary>
        public static void SetSmoothColor(int iPos, int jPos, int startInt, float[,] alphaArray, int size, Texture2D tex)
        {
            int hitInt = 0;
            Color aColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
            for (int aa = 0; aa < size; aa++)
            {
                for (int bb = 0; bb < size; bb++)
                {
                    if (iPos - startInt + aa >= 0 && jPos - startInt + bb >= 0 && (iPos - startInt + aa) < tex.width && (jPos - startInt + bb) < tex.height)
                    {
                        int hitInt1 = iPos - startInt + aa;
                        int hitInt2 = jPos - startInt + bb;
                        float alphaHit = alphaArray[aa, bb];
                        float alphaHit2 = surroundAlpha[hitInt1, hitInt2];
                        if (alphaHit > alphaHit2 && roadHeights[hitInt1, hitInt2] == 0)//this prevents the surface from overwriting itsself
                        {
                            if (indentMask[hitInt1, hitInt2] == 0)
                            {
                                surroundMask[hitInt1, hitInt2] = 1.0f;
                                surroundAlpha[hitInt1, hitInt2] = alphaHit;
                            }
                        }
                    }
                    hitInt++;
                }
            }
        }
        #endregion
        #region terrain height
        /// <summary>
        /// GetHeights returns samples indexed [z, x], so grid cell (aa, bb) maps to [bb/accuracy,
        /// aa/accuracy]. At accuracy 2, cells 4 and 5 share sample 2, and the one visited later in
        /// the loop wins.
        /// </summary>
        public static void AdjustRoadSurface(Texture2D tex, float[,] heightData)
        {
            float[,] myFloats = terrainData.GetHeights(0, 0, terrainData.heightmapHeight, terrainData.heightmapWidth);
            for (int aa = 0; aa < mapWidth; aa++)
            {
                for (int bb = 0; bb < mapHeight; bb++)
                {
                    if (heightData[aa, bb] != 0)
                    {
                        myFloats[bb / accuracy, aa / accuracy] = heightData[aa, bb];
                    }
                }
            }
            terrainData.SetHeights(0, 0, myFloats);
        }
        /// <summary>
        /// For each indent cell, asks ODQQOCOCCQ.GetIndentHeight for a height from the nearby road
        /// heights within indentRange; -1 means none, and that sample is left as it was. Stored
        /// heights also go into indentHeightData for the surrounding pass and tree/detail removal.
        /// </summary>
        public static void AdjustIndentSurface(Texture2D tex, float[,] heightData, float[,] indentHitData, ref float[,] indentHeightData)
        {
            float[,] myFloats = terrainData.GetHeights(0, 0, terrainData.heightmapHeight, terrainData.heightmapWidth);
            for (int aa = 0; aa < mapWidth; aa++)
            {
                for (int bb = 0; bb < mapHeight; bb++)
                {
                    if (indentHitData[aa, bb] != 0)
                    {
                        float hitHeigt = ODQQOCOCCQ.GetIndentHeight(aa, bb, heightData, indentRange);
                        if (hitHeigt != -1)
                        {
                            myFloats[bb / accuracy, aa / accuracy] = hitHeigt;
                            indentHeightData[aa, bb] = hitHeigt;
                        }
                    }
                }
            }
            terrainData.SetHeights(0, 0, myFloats);
        }
        #endregion
    }
}
