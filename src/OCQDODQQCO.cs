/*
 * Static helpers on a MonoBehaviour. One method starts a worker thread that reads the first line
 * from the address in OCCDDDQOQC.OOOQQQCDOD and logs it. Another chain splits a pipe-separated
 * string into four private fields for user name, email, serial and hardware id. Several methods
 * only set fields or call methods on other classes. AdjustSurroundingSurface reads a whole terrain
 * heightmap, replaces the samples under marked cells with computed heights, and writes the
 * heightmap back in one call.
 */
using UnityEngine;
using System.Net;
using System.Security.Cryptography;
using System.IO;
using System.Threading;

namespace EasyRoads3Dv3Editor
{
public class OCQDODQQCO : MonoBehaviour
{
	private static string myUserName;
	private static string myEmail;
	private static string mySerial;
	private static string myHardwareId;
	public static string OCCCQDCDOQ;
	
	private static System.Collections.Generic.List<Transform> robjs;
	
	public static void OQCCOCQODC()
	{
		// The request runs on a new thread so the editor does not block while waiting on the
		// network.
		Thread myThread = new Thread(OCDCCDCDOO);
		myThread.Start();
	}
	
	public static void OCDCCDCDOO()
	{
		string url = OCCDDDQOQC.OOOQQQCDOD;
		try
		{
			WebClient myWebClient = new WebClient();
			Stream myStream = myWebClient.OpenRead(url);
			StreamReader reader = new StreamReader(myStream);
			string data = "";
			data = reader.ReadLine();
			Debug.Log (data);
			myStream.Close();
		}
	
		catch(WebException webex){}
	}

	public static string OQODQDDCOO(string text)
	{
		return OCODDODCDQ(text);
	}
	
	public static string OCODDODCDQ(string text)
	{
		return ODCDCQOOOO(text); 
	}

	public static string ODCDCQOOOO(string text)
	{
		// The input needs at least three '|' separators, or the indexing in OQCCOCQODC throws. For
		// example, "a|b|c|d" sets myUserName to "a" and myHardwareId to "d". The text is returned
		// unchanged.
		string[] items = text.Split('|');
		OQCCOCQODC(items, text);
		return text;
	}
			
	public static void OQCCOCQODC(string[] parts, string text)
	{
		myUserName = parts[0];
		myEmail = parts[1];
		mySerial = parts[2];
		myHardwareId = parts[3];
	}
	
	public static int OCDCDQQDCC = 0;
	public static string ODQDCOQQOO = "No matching serial found!";

	public static void OQOCOQQQDO()
	{
		ODCQDDQDCO.OQOCOQQQDO();
	}
	
	public static void OQDOQOOOCC()
	{
		OOCQOCQODC.OOQDCCCODD("ER", "ver");
	}

	public static void OCQCQODOQD()
	{
		OCCDDDQOQC0.OOQDCCCODD("ver", "My");
	}

	public static void OCDCCCQDQC()
	{
		ODDDDCQCCQ.OQCDDQDQCO = 1;
		OOQDODQDCD.OOCQCDCOCO = 2;
		OQQCCQCQQC.ODOOCQCCOQ = 1;
		OQDCOCCCOC.OQCOCOCODQ();
	}
	
	public static void AdjustSurroundingSurface(Texture2D tex, float[,] surroundingHitData, float[,] indentHeightData, float[,] surroundingAlphaData, int mapWidth, int mapHeight, int accuracy, int surroundingSize, TerrainData terrainInfo)
	{
		// GetHeights returns the full heightmap indexed [y, x]. That is why it is indexed
		// [mapColumn/accuracy, mapRow/accuracy] below.
		float[,] heightmap = terrainInfo.GetHeights(0,0,terrainInfo.heightmapResolution, terrainInfo.heightmapResolution);
		int alpha = 0;
		
		for(int mapRow = 0; mapRow < mapWidth;mapRow ++)
		{
			for(int mapColumn = 0; mapColumn < mapHeight; mapColumn ++)
			{
				// Cells with zero hit data are skipped. Integer division maps several map cells
				// onto one heightmap sample. With accuracy 4, mapRow 9 and mapColumn 6, the cell
				// updates heightmap[1, 2], and a later cell that maps to the same sample
				// overwrites it.
				if(surroundingHitData[mapRow,mapColumn] != 0)
				{
					float height = OQQCCQCQQC.GetSurroundingHeight(mapRow, mapColumn, heightmap[mapColumn/accuracy,mapRow/accuracy], indentHeightData, surroundingSize, mapWidth, mapHeight, surroundingAlphaData);

					// A returned height of -1 means that sample keeps its current height.
					if(height != -1)
					{
						heightmap[mapColumn/accuracy,mapRow/accuracy] = height;
						alpha ++;
					}
				}
			}
		}
		
		// All changes are written back in one SetHeights call after the loops, so the terrain is
		// updated once and not once per cell.
		terrainInfo.SetHeights(0,0,heightmap);
	}
}
}
