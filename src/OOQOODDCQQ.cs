/*
 * Static helpers that make WebClient requests and route the replies to other classes. One starts a
 * background thread that opens the address held in OQQOCODDQC.OCQOCCODQO and logs the first line
 * returned. Another sends OQQOCODDQC.ODDQOQQOCO, the machine name and ODQQOCOCCQ.version as query
 * parameters, then dispatches on the numeric code in the reply. A chain of three string methods
 * splits its input on '|' into four shared static fields and returns the input unchanged.
 */
using UnityEditor;
using UnityEngine;
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace EasyRoads3Dv3Editor
{
   public class OOQOODDCQQ : MonoBehaviour
   {
	public static string ODCCCCQCQD = "No matching serial found!";
	
	public static string OQQQQOOCOD = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
	
	private static string firstPart;
	private static string secondPart;
	private static string thirdPart;
	private static string fourthPart;
	
		public static string versionUpdate = "";
		
		/// <summary>
		/// The request runs on its own thread, so the caller does not wait and gets no result back.
		/// </summary>
		public static void ODDQCQDDOQ()
		{
			Thread initConnection = new Thread(OQCCCDCDQO);
			initConnection.Start();
		}
		
		public static void OQCCCDCDQO()
		{
			string lol = OQQOCODDQC.OCQOCCODQO;
			// Only WebException is caught, so a failed request logs nothing.
			try 
			{
				WebClient client = new WebClient();
				Stream data = client.OpenRead(lol);
				StreamReader reader = new StreamReader(data);
				string sResult2 = "";
				sResult2 = reader.ReadLine();
				Debug.Log(sResult2);
				data.Close();
			} 
			catch (WebException) 
			{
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
		string[] sResult = ODODOCCDOD.Split('|');
		ODDQCQDDOQ(sResult, ODODOCCDOD);
		return ODODOCCDOD;
	}
		
	/// <summary>
	/// Needs at least four parts: "a|b|c|d" fills all four fields, "a|b" throws
	/// IndexOutOfRangeException on the third read, and extra parts are ignored.
	/// </summary>
	public static void ODDQCQDDOQ(string[] ODQQDQCOCQ, string OCDDCQQQCO)
	{
		firstPart = ODQQDQCOCQ[0];
		secondPart = ODQQDQCOCQ[1];
		thirdPart = ODQQDQCOCQ[2];
		fourthPart = ODQQDQCOCQ[3];
	}
		
	public static void OODCCCQDCO()
	{	
		OOQQDDOQDO.OODCCCQDCO();
	}
	
	public static void OCCDDQQCCO()
	{		
		OOQQDDOQDO.OQDQQQOOOO("key", "ER");
	}
	
	public static void OCOOOOQQQO()
	{		
		OQQOCODDQC0.OQDQQQOOOO("my", "Ver");
	}
	
	/// <summary>
	/// Value 3 is handled here by writing two fields on OQQOCODDQC; every other value is forwarded
	/// unchanged to OOQQDDOQDO.OOCDCQQCDQ.
	/// </summary>
	public static void OOCDCQQCDQ(int ODOCCDCDCO)
	{		
		if(ODOCCDCDCO == 3)
		{
			OQQOCODDQC.OCQOCCODQO = OQQOCODDQC0.ODCCCCQCQD;
			OQQOCODDQC.ODDOQCDCOO = ODOCCDCDCO;
		}
		
		else
		{
			OOQQDDOQDO.OOCDCQQCDQ(ODOCCDCDCO);
		}
	}
	
	public static void OCOOOOQQDD()
	{		
		string url = "http://www.licensing-server.example/temp/testv3new.php?s=" + OQQOCODDQC.ODDQOQQOCO + "&hid=" + System.Environment.MachineName + "&version=" + ODQQOCOCCQ.version;
		
		try 
		{
			WebClient client = new WebClient();
			Stream data = client.OpenRead(url);
			StreamReader reader = new StreamReader(data);
			string sResult2 = "";
			sResult2 = reader.ReadLine();
				
			// A reply such as "1|x" puts x in versionUpdate and leaves "1" as the code; with no
			// '|' the whole line is the code and versionUpdate keeps its earlier value.
			string[] btArray = sResult2.Split('|');
			if(btArray.Length > 1)versionUpdate = btArray[1];
			sResult2 = btArray[0];
				
			// Codes match by exact string, and several share a handler: 3, 11 and 18 call this
			// class's own OCCDDQQCCO, and 4, 17 and 20 go to ODOQODOQCD.OCDCCDOOOC. Codes 5, 8,
			// 13, 16 and 21 return at once, and any code outside 0 to 23 falls through to closing
			// the stream.
			if(sResult2 == "0")ODOQODOQCD.OCCDDQQCCO();
			
			else if(sResult2 == "1")OOQQDDOQDO.OCCDDQQCCO();
			
			else if(sResult2 == "2")OCCDOOCOOD.OCCDDQQCCO();
				
			else if(sResult2 == "3")OCCDDQQCCO();		
				
			else if(sResult2 == "4")ODOQODOQCD.OCDCCDOOOC(sResult2);
				
			else if(sResult2 == "5")return;
				
			else if(sResult2 == "6")OCOOQDDCOC.OOCODOODCD(sResult2);			
				
			else if(sResult2 == "7")OQQOCODDQC0.OOCQCDDQDQ(sResult2);			
			
			else if(sResult2 == "8")return;

			else if(sResult2 == "9")OCCDOOCOOD.OCCDDQQCCO();
				
			else if(sResult2 == "10")OQQOCODDQC.OCCQCCDOQC(sResult2);
				
			else if(sResult2 == "11")OCCDDQQCCO();
				
			else if(sResult2 == "12")ODQQOCOCCQ.OCCDDQQCCO();
				
			else if(sResult2 == "13")return;			
				
			else if(sResult2 == "14")OQQOCODDQC0.OCDQOQODQO(sResult2);
			
			else if(sResult2 == "15")OOQQDDOQDO.OCOCQDQQCD(sResult2);
			
			else if(sResult2 == "16")return;
			
			else if(sResult2 == "17")ODOQODOQCD.OCDCCDOOOC(sResult2);					
				
			else if(sResult2 == "18")OCCDDQQCCO();
																	
			else if(sResult2 == "19")OOQQDDOQDO.OQDOCDOCOO(sResult2);
				
			else if(sResult2 == "20")ODOQODOQCD.OCDCCDOOOC(sResult2);
				
			else if(sResult2 == "21")return;

			else if(sResult2 == "22")OCOOQDDCOC.OOCODOODCD(sResult2);		
				
			else if(sResult2 == "23")OOQQDDOQDO.OCCDDQQCCO();
			
						
			data.Close();
		} 
		catch (WebException) 
		{		
			// A WebException during the request or the read goes to OQQOCODDQC.OODODDDOQQ instead
			// of to the reply handlers.
			OQQOCODDQC.OODODDDOQQ();
		}
	}
	
	/// <summary>
	/// Copies entries 0 to 9 of OCDQQOODCC.OQDCQCQCOD, in order, into ten fields of OQQOCODDQC0, so
	/// that array needs at least ten entries.
	/// </summary>
	public static void OCODDDDODC()
	{
		OQQOCODDQC0.myOODDDCDOQQ = OCDQQOODCC.OQDCQCQCOD[0];
		OQQOCODDQC0.myOQDCDQOCDC = OCDQQOODCC.OQDCQCQCOD[1];
		OQQOCODDQC0.myOOCCCODOQQ = OCDQQOODCC.OQDCQCQCOD[2];
		OQQOCODDQC0.myOQDCCODQDD = OCDQQOODCC.OQDCQCQCOD[3];
		OQQOCODDQC0.ODOCDDCODD = OCDQQOODCC.OQDCQCQCOD[4];
		OQQOCODDQC0.OQOQQCCQCO = OCDQQOODCC.OQDCQCQCOD[5];
		OQQOCODDQC0.ODODOOODCD = OCDQQOODCC.OQDCQCQCOD[6];
		OQQOCODDQC0.ODODDDDDQD = OCDQQOODCC.OQDCQCQCOD[7];
		OQQOCODDQC0.OOCQODDQOQ = OCDQQOODCC.OQDCQCQCOD[8];
		OQQOCODDQC0.myOODDDCDOQQ0 = OCDQQOODCC.OQDCQCQCOD[9];
	}
	}
}
