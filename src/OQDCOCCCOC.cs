/*
 * Static helpers that mirror ODDDDCQCCQ: a background request that logs one line, and a chain that
 * splits a string on '|' into four static parts. Other methods copy shared integer values between
 * classes, copy a table entry into OOQDODQDCD, and smooth terrain heights. TerrainSmooth reads the
 * whole heightmap once, edits cells near the sampled hit points, and writes it back in one
 * SetHeights call.
 */
using UnityEngine;
using UnityEditor;
using System.IO;
using System.Net;
using EasyRoads3Dv3;


namespace EasyRoads3Dv3Editor
{
    public class OQDCOCCCOC : MonoBehaviour
    {
        static string myFirstPart;
        static string mySecondPart;
        static string myThirdPart;
        static string myFourthPart;

        public static void OQCCOCQODC()
        {
            // The thread is started and not joined; OCDCCDCDOO only logs what it reads.
            System.Threading.Thread workerThread = new System.Threading.Thread(OCDCCDCDOO);
            workerThread.Start();
        }

        public static void OCDCCDCDOO()
        {
            string s = OCCDDDQOQC.OOOQQQCDOD;
            try
            {
                var wc = new System.Net.WebClient();
                var stream = wc.OpenRead(s);
                var sr = new StreamReader(stream);
                string progress = "";
                progress = sr.ReadLine();
                Debug.Log(progress);
                stream.Close();
            }
            catch (WebException)
            {
            }
        }

        public static string OQODQDDCOO(string ODQCDCCODC)
        {
            return OCODDODCDQ(ODQCDCCODC);
        }

        public static string OCODDODCDQ(string OODQDDCOOQ)
        {
            return ODCDCQOOOO(OODQDDCOOQ);
        }

        public static string ODCDCQOOOO(string OCODDDOQDQ)
        {
            // Needs at least four '|'-separated parts, or OQCCOCQODC throws an index error.
            string[] _temp = OCODDDOQDQ.Split('|');
            OQCCOCQODC(_temp, OCODDDOQDQ);
            return OCODDDOQDQ;
        }

        public static void OQCCOCQODC(string[] ODQCDCCODC, string OODQDDCOOQ)
        {
            myFirstPart = ODQCDCCODC[0];
            mySecondPart = ODQCDCCODC[1];
            myThirdPart = ODQCDCCODC[2];
            myFourthPart = ODQCDCCODC[3];
        }

        public static void GetOCQQCOQCQD1()
        {
            OOCQOCQODC.OOQDCCCODD("My", "ER");

        }

        public static void OQDOQOOOCC()
        {
            OOCQOCQODC.OOQDCCCODD("v2", "key");
        }

        public static void OQQDOCDCDD()
        {
            OCCDDDQOQC0.OOQDCCCODD("my", "Ver");
        }

        /// <summary>
        /// Code 4 stores the OQDDQOCDOD text and the code in OCCDDDQOQC and sets
        /// OCQDODQQCO.OCCCQDCDOQ to "-"; other codes go to OOCQOCQODC.
        /// </summary>
        public static void ODQDDDDCQC(int OCQQDOQDQC)
        {
            if (OCQQDOQDQC == 4)
            {
                OCCDDDQOQC.OOOQQQCDOD = OQDDQOCDOD.ODQDCOQQOO;
                OCCDDDQOQC.ODDQQCOQQQ = OCQQDOQDQC;
                OCQDODQQCO.OCCCQDCDOQ = "-";
            }
            else
            {
                OOCQOCQODC.ODQDDDDCQC(OCQQDOQDQC);
            }
        }

        /// <summary>
        /// Sets values in three classes before calling OQDDQOCDOD.OQOOCQDDQQ.
        /// </summary>
        public static void OQCOCOCODQ()
        {
            ODDDDCQCCQ.OQCDDQDQCO = 2;
            OQQCCQCQQC.ODOOCQCCOQ = 2;
            OCQDODQQCO.OCDCDQQDCC = 1;
            OQDDQOCDOD.OQOOCQDDQQ();
        }

        public static void OODQDOQDQQ()
        {
            // The entry at OCCCCOQCQO * 2 - 2 must be an int array; for example OCCCCOQCQO = 5
            // selects index 8. It is copied into a new array, so later writes to OCDCDCDDDO leave
            // the source entry unchanged.
            int[] _ginsu = (int[])OOQDODQDCD.OOQQCOOCCO[OCCDDDQOQC0.OCCCCOQCQO * 2 - 2];
            OOQDODQDCD.OCDCDCDDDO = new int[_ginsu.Length];
            _ginsu.CopyTo(OOQDODQDCD.OCDCDCDDDO, 0);
        }

        /// <summary>
        /// Copies the same four values into ERModularRoad and ODQCQCQCCD; only ERModularRoad also
        /// receives OQQQQDQOCC4.
        /// </summary>
        public static void OQQQDODCOO()
        {
            ERModularRoad.OCQCDDDCCD = OQQCCQCQQC.OQQQQDQOCC;
            ERModularRoad.OQDCOCQCOC = OOQDODQDCD.OQQQQDQOCC1;
            ERModularRoad.ODDQCCCQQD = ODDDDCQCCQ.OQQQQDQOCC2;
            ERModularRoad.OQCOQCDCCQ = OQQQQDQOCC3;
            ERModularRoad.OQDODDQQCD = OQDDQOCDOD.OQQQQDQOCC4;

            ODQCQCQCCD.OCQCDDDCCD = OQQCCQCQQC.OQQQQDQOCC;
            ODQCQCQCCD.OQDCOCQCOC = OOQDODQDCD.OQQQQDQOCC1;
            ODQCQCQCCD.ODDQCCCQQD = ODDDDCQCCQ.OQQQQDQOCC2;
            ODQCQCQCCD.OQCOQCDCCQ = OQQQQDQOCC3;
        }

        /// <summary>
        /// Samples every third cell of the hit and alpha maps. Where the hit value is nonzero and
        /// alpha is below 1, it moves a 6 x 6 block of heightmap cells toward the value from
        /// SmoothM2Terrain. With x = 9, accuracy = 3 and _loops = 3, _x runs from 0 to 5. accuracy
        /// must be nonzero.
        /// </summary>
        public static void TerrainSmooth(ref Terrain terrain, float[,] surroundingHitData, float[,] surroundingAlphaData, int mapWidth, int mapHeight, int accuracy)
        {
            int _loops = 3;
            // A strength of 1 makes Lerp return the smoothed value outright, so each cell in the
            // block is replaced, not blended.
            float _strength = 1;
            TerrainData terrainInfo = terrain.terrainData;
            float[,] _heights = terrainInfo.GetHeights(0, 0, terrainInfo.heightmapResolution, terrainInfo.heightmapResolution);
            for (int x = 0; x < mapWidth; x = x + 3)
            {
                for (int y = 0; y < mapHeight; y = y + 3)
                {
                    if (surroundingHitData[x, y] != 0)
                        if (surroundingAlphaData[x, y] < 1)
                        {
                            for (int i = 0; i < _loops * 2; i++)
                            {
                                for (int z = 0; z < _loops * 2; z++)
                                {
                                    int _x = (int)(x / accuracy) + i - _loops;
                                    int _y = (int)(y / accuracy) + z - _loops;
                                    // Skips cells outside the heightmap near its edges; GetHeights
                                    // returns rows by y, hence the [_y, _x] order.
                                    if (_x < 0 || _y < 0 || _y >= _heights.GetLength(0) || _x >= _heights.GetLength(1))
                                        continue;
                                    float anglex = _heights[_y, _x];
                                    anglex = Mathf.Lerp(anglex, OQDDQOCDOD.SmoothM2Terrain(_x, _y, terrainInfo), _strength);
                                    _heights[_y, _x] = anglex;
                                }
                            }
                        }
                }
            }
            terrainInfo.SetHeights(0, 0, _heights);
        }

        public static int OQQQQDQOCC3 = 0;
        public static string[] OOQQCOOCCO = { "OOQDDOQDD", "OQDDDOQDD", "OOQDODQDD", "OOQDDOQDQ", "OODDQOQDD", "OQQDDOQDO", "ODQDDODDD", "OOQDDOQOO", "OOQDQDQDD", "OOQDOOQQD", "QOQDDOQDD", "OQQDOOQDD", "OOQDOOQDO", "OODDDDQDD", "OQQDDQOQD", "OOQDDOQDO", "QQQDOODQD", "OOQDOOODQ", "OODDDDDDQ", "OQQDDOQDQ" };
    }
}
