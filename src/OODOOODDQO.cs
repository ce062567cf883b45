/*
 * Repeats the threaded URL read and the pipe-split helpers of OCCDOOCOOD and adds routines that
 * move values between other classes. These include a twenty-entry key table for
 * OOQQDDOQDO.OODCCCQDCO, a code handler that takes 4 itself and passes other codes to OOQQDDOQDO,
 * a flag setter, an array copy picked by an index from OQQOCODDQC0, and a copy of five counters
 * into ERModularRoad and OCODQODCOO. TerrainSmooth moves heightmap samples near marked map cells
 * to the values from OCOOQDDCOC.SmoothM2Terrain.
 */
using System;
using System.Threading;
using System.Net;
using UnityEngine;
using System.IO;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    [ExecuteInEditMode]
    public class OODOOODDQO : MonoBehaviour     {
    
        /// <summary>
        /// OOQQDDOQDO.OODCCCQDCO uses these as EditorPrefs keys, pairing each by index with
        /// ODQQOCOCCQ.OQDQQQCDCD, so that array needs at least these twenty elements.
        /// </summary>
        public static string[] OCCCDCODDQ = new string[] {
		    "OOQDDOQDD",
		    "OQDDDOQDD",
		    "OOQDODQDD",
		    "OOQDDOQDQ",
		    "OODDQOQDD",
		    "OQQDDOQDO",
		    "ODQDDODDD",
		    "OOQDDOQOO",
		    "OOQDQDQDD",
		    "OOQDOOQQD",
		    "QOQDDOQDD",
		    "OQQDOOQDD",
		    "OOQDOOQDO",
		    "OODDDDQDD",
		    "OQQDDQOQD",
		    "OOQDDOQDO",
            "QQQDOODQD",
            "OOQDOOODQ",
            "OODDDDDDQ",
		    "OQQDDOQDQ"
	    };
	

        /// <summary>
        /// OQQDDDDODC copies this into ERModularRoad.ODCOOCQCCQ and OCODQODCOO.ODCOOCQCCQ.
        /// </summary>
        public static int OCQOOOOQDD3;
        private static string userPart;
        private static string emailPart;
        private static string serialPart;
        private static string hardwarePart;
        public static void ODDQCQDDOQ () 
        {
            Thread t=new Thread(new ThreadStart(OQCCCDCDQO));
            t.Start();
        }  

        /// <summary>
        /// Reads and logs one line from OQQOCODDQC.OCQOCCODQO; a WebException is ignored.
        /// </summary>
        public static void OQCCCDCDQO()
        {
            string url=OQQOCODDQC.OCQOCCODQO;
            try
            {
                  WebClient webClient = new WebClient();    

                  System.IO.Stream s = webClient.OpenRead(url);    

                  StreamReader sr = new StreamReader(s);    

                  string outstr="";
                  outstr=sr.ReadLine();
                  Debug.Log(outstr);

                  s.Close();

            }
            catch(WebException){
            }
        }

        public static string ODODDQCCCC(string ODQQDQCOCQ)
		{
			return ODDQQQDCOC(ODQQDQCOCQ);
		}

		public static string ODDQQQDCOC(string OCDDCQQQCO)
		{
			return OQOOOCCQOQ(OCDDCQQQCO);
		}

		/// <summary>
		/// Needs at least four '|'-separated parts, or ODDQCQDDOQ throws on the missing index.
		/// </summary>
		public static string OQOOOCCQOQ(string ODODOCCDOD)
		{
			string[] text = ODODOCCDOD.Split(new char[] {
				'|'
			});
			ODDQCQDDOQ(text, ODODOCCDOD);
			return ODODOCCDOD;
		}

		public static void ODDQCQDDOQ(string[] ODQQDQCOCQ, string OCDDCQQQCO)
		{
			userPart = ODQQDQCOCQ[0];
			emailPart = ODQQDQCOCQ[1];
			serialPart = ODQQDQCOCQ[2];
			hardwarePart = ODQQDQCOCQ[3];
		}

		public static void GetOQQODCQCDQ1()
		{
			OOQQDDOQDO.OQDQQQOOOO("My", "ER");
		}

		public static void OCCDDQQCCO()
		{
			OOQQDDOQDO.OQDQQQOOOO("v2", "key");
		}

		public static void OCOOOOQQQO()
		{
			OQQOCODDQC0.OQDQQQOOOO("my", "Ver");
		}

		/// <summary>
		/// Code 4 is handled here: it copies OCOOQDDCOC.ODCCCCQCQD into OQQOCODDQC.OCQOCCODQO,
		/// stores the code and sets the shared status string to "-". Every other code goes to
		/// OOQQDDOQDO.OOCDCQQCDQ, which handles 5 the same way and sends the rest to
		/// OQQOCODDQC0.ODODDQQCOC.
		/// </summary>
		public static void OOCDCQQCDQ(int ODOCCDCDCO)
		{
			if (ODOCCDCDCO == 4)
			{
				OQQOCODDQC.OCQOCCODQO = OCOOQDDCOC.ODCCCCQCQD;
				OQQOCODDQC.ODDOQCDCOO = ODOCCDCDCO;
				OCCDOOCOOD.OQOCOOOOOD = "-";
			}
			else
			{
				OOQQDDOQDO.OOCDCQQCDQ(ODOCCDCDCO);
			}
		}

		/// <summary>
		/// OCCDOOCOOD.OQCDCQDOQD calls this; it sets two flags and OCCDOOCOOD.OODOCDODOD before
		/// OCOOQDDCOC.OOQCQCOOOQ runs.
		/// </summary>
		public static void OOOOCOOQQD()
		{
			ODOQODOQCD.ODCDQOQCCO = 2;
			ODQQOCOCCQ.ODCQQQQQOC = 2;
			OCCDOOCOOD.OODOCDODOD = 1;
			OCOOQDDCOC.OOQCQCDOOQ();
		}

		public static void OCCQDQOQQQ()
		{
			// The index is OODDQCCDQO * 2 - 2, so values 1, 2 and 3 pick entries 0, 2 and 4, and 0
			// gives -2, which throws. The entry is cast to int[] and copied into a new array, so
			// later writes to OQOODDDCQQ leave the source entry as it was.
			int[] array = (int[])OCDQQOODCC.OCCCDCODDQ[OQQOCODDQC0.OODDQCCDQO * 2 - 2];
			OCDQQOODCC.OQOODDDCQQ = new int[array.Length];
			array.CopyTo(OCDQQOODCC.OQOODDDCQQ, 0);
		}

		/// <summary>
		/// All five counters go to ERModularRoad; OCODQODCOO gets only the first four.
		/// </summary>
		public static void OQQDDDDODC()
		{
			ERModularRoad.ODQOCQDQDQ = ODQQOCOCCQ.OCQOOOOQDD;
			ERModularRoad.OOCOQDQCQQ = OCDQQOODCC.OCQOOOOQDD1;
			ERModularRoad.OOQCDODDOC = ODOQODOQCD.OCQOOOOQDD2;
			ERModularRoad.ODCOOCQCCQ = OODOOODDQO.OCQOOOOQDD3;
			ERModularRoad.OQQDDCCCDQ = OCOOQDDCOC.OCQOOOOQDD4;
			OCODQODCOO.ODQOCQDQDQ = ODQQOCOCCQ.OCQOOOOQDD;
			OCODQODCOO.OOCOQDQCQQ = OCDQQOODCC.OCQOOOOQDD1;
			OCODQODCOO.OOQCDODDOC = ODOQODOQCD.OCQOOOOQDD2;
			OCODQODCOO.ODCOOCQCCQ = OODOOODDQO.OCQOOOOQDD3;
		}

		/// <summary>
		/// Steps through every third map cell on both axes. For a cell with a nonzero hit value and
		/// an alpha below 1, it replaces a 6 by 6 block of samples around (i / accuracy, j /
		/// accuracy), at offsets -3 to +2, with the SmoothM2Terrain value; alpha 1 makes Lerp
		/// return that target outright. Example: i = 9 and accuracy 3 give x samples 0 to 5.
		/// </summary>
		public static void TerrainSmooth(ref Terrain terrain, float[,] surroundingHitData, float[,] surroundingAlphaData, int mapWidth, int mapHeight, int accuracy)
		{
			int num = 3;
			float alpha = 1f;
			TerrainData terrainData = terrain.terrainData;
			float[,] heights = terrainData.GetHeights(0, 0, terrainData.heightmapWidth, terrainData.heightmapHeight);
			for (int i = 0; i < mapWidth; i += 3)
			{
				for (int j = 0; j < mapHeight; j += 3)
				{
					if (surroundingHitData[i, j] != 0f && surroundingAlphaData[i, j] < 1f)
					{
                        for (int l = 0; l < 2 * num; l++)
						{
                            for (int kk = 0; kk < 2 * num; kk++)
							{
                                int k = i / accuracy + l - num;
                                int k2 = j / accuracy + kk - num;
								// Heights are indexed [y, x], so GetLength(1) bounds x and
								// GetLength(0) bounds y; samples outside the heightmap are
								// skipped.
								if (k < 0 || k2 < 0 || k >= heights.GetLength(1) || k2 >= heights.GetLength(0)) continue;
								float y = heights[k2, k];
                                y = Mathf.Lerp(y, OCOOQDDCOC.SmoothM2Terrain(k, k2, terrainData), alpha);
								heights[k2, k] = y;
							}
						}
					}
				}
			}
			terrainData.SetHeights(0, 0, heights);
		}


    }
}
