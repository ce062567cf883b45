/*
 * Stores four values split from a pipe-separated string, reads one line from a URL on a background
 * thread, forwards calls into other classes, and writes new heights onto a terrain. ODODDQCCCC
 * passes its input through ODDQQQDCOC and OQOOOCCQOQ to ODDQCQDDOQ, then returns it unchanged;
 * storing the four parts is a side effect. OQCDCQDOQD sets flags in three classes and then calls
 * OODOOODDQO.OOOOCOOQQD, which in turn sets OODOCDODOD here to 1.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Net;
using UnityEditor;

using EasyRoads3Dv3;
namespace EasyRoads3Dv3Editor
{
    [ExecuteInEditMode]
    public class OCCDOOCOOD : MonoBehaviour     {
    
        public static int OODOCDODOD = 0;

        /// <summary>
        /// Set to "-" by OODOOODDQO.OOCDCQQCDQ, and to "_" or "-" by OOQQDDOQDO.OOCDCQQCDQ.
        /// </summary>
        public static string OQOCOOOOOD;
        public static string ODCCCCQCQD = "No matching serial found!";

          private static string userPart;
          private static string emailPart;
          private static string serialPart;
          private static string hardwarePart;
          private static List<Transform> cachedTransforms;
        /// <summary>
        /// Runs OQCCCDCDQO on a new thread so the blocking network read does not stall the caller;
        /// the Thread object is not kept, so no caller can join or stop it.
        /// </summary>
        public static void ODDQCQDDOQ () 
        {
            Thread t=new Thread(new ThreadStart(OQCCCDCDQO));
            t.Start();
        }  

        public static void OQCCCDCDQO()
        {
            // Reads only the first line of the response at OQQOCODDQC.OCQOCCODQO and logs it; a
            // WebException is caught and ignored.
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

        public static string OQOOOCCQOQ(string ODODOCCDOD)
        {
            // ODDQCQDDOQ reads indexes 0 to 3, so the input needs at least three '|' separators:
            // "a|b|c" splits into three parts and index 3 throws IndexOutOfRangeException. Parts
            // after the fourth are dropped.
            string[] text=ODODOCCDOD.Split(new char[1]{'|'});
            ODDQCQDDOQ(text,ODODOCCDOD);
            return ODODOCCDOD;
        }

        public static void ODDQCQDDOQ(string[] ODQQDQCOCQ, string OCDDCQQQCO)
        {
            userPart = ODQQDQCOCQ[0];
            emailPart = ODQQDQCOCQ[1];
            serialPart = ODQQDQCOCQ[2];
            hardwarePart = ODQQDQCOCQ[3];
        }

		public static void OODCCCQDCO()
		{
			OOQOODDCQQ.OODCCCQDCO();
		}

		public static void OCCDDQQCCO()
		{
			OOQQDDOQDO.OQDQQQOOOO("ER", "ver");
		}

		public static void OQOOQQDQOO()
		{
			OQQOCODDQC0.OQDQQQOOOO("ver", "My");
		}
    
		public static void OQCDCQDOQD()
		{
			ODOQODOQCD.ODCDQOQCCO = 1;
			OCDQQOODCC.OQOQOOQDOQ = 2;
			ODQQOCOCCQ.ODCQQQQQOC = 1;
			OODOOODDQO.OOOOCOOQQD();
		}

		/// <summary>
		/// For each map cell with a nonzero hit value, asks ODQQOCOCCQ.GetSurroundingHeight for a
		/// height and writes it to the heightmap sample at [j / accuracy, i / accuracy] unless -1
		/// comes back. Integer division makes several map cells share one sample: with accuracy 4,
		/// cells 0 to 3 all land on sample 0, and the last write wins. The heightmap is read once
		/// and written back once with SetHeights.
		/// </summary>
		public static void AdjustSurroundingSurface(Texture2D tex, float[,] surroundingHitData, float[,] indentHeightData, float[,] surroundingAlphaData, int mapWidth, int mapHeight, int accuracy, int surroundingSize, TerrainData terrainInfo)
		{
			float[,] heights = terrainInfo.GetHeights(0, 0, terrainInfo.heightmapHeight, terrainInfo.heightmapWidth);
			int num = 0;
			for (int i = 0; i < mapWidth; i++)
			{
				for (int j = 0; j < mapHeight; j++)
				{
					if (surroundingHitData[i, j] != 0f)
					{
						float surroundingHeight = ODQQOCOCCQ.GetSurroundingHeight(i, j, heights[j / accuracy, i / accuracy], indentHeightData, surroundingSize, mapWidth, mapHeight, surroundingAlphaData);
						if (surroundingHeight != -1f)
						{
							heights[j / accuracy, i / accuracy] = surroundingHeight;
							num++;
						}
					}
				}
			}
			terrainInfo.SetHeights(0, 0, heights);
		}


    
    }
}
