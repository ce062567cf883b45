/*
 * Static state and helper methods on a MonoBehaviour, shared with several other classes. It
 * repeats the threaded single-line fetch and the pipe-split helpers into four public fields. It
 * selects a registry value name into OCQQCOQCQD, either by comparison or by concatenation. On the
 * Windows editor it reads registry values into the ODCDDQDOQQ fields. It sends a web request that
 * includes the machine name and runs one handler chosen by the reply. It also writes EditorPrefs
 * entries and sets integer flags on other classes from numeric tests.
 */
using UnityEngine;
using UnityEditor;
using System.Net;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;

namespace EasyRoads3Dv3Editor
{
public class OOCQOCQODC : MonoBehaviour
{
	public static string myOCOQCCQCOO;
	public static string myODDOQOCCQC;
	public static string myOQOODQCCQO;
	public static string myOCQQDDCCOQ;
	/// <summary>
	/// Written by OCDQCDDQCC with the seconds elapsed since the application started.
	/// </summary>
	public static float OCOODDCOQO = 0;
	public static string OQDDQQOQDQ;

	public static void OQCCOCQODC()
	{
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
		string[] items = text.Split('|');
		OQCCOCQODC(items, text);
		return text;
	}
			
	public static void OQCCOCQODC(string[] parts, string text)
	{
		myOCOQCCQCOO = parts[0];
		myODDOQOCCQC = parts[1];
		myOQOODQCCQO = parts[2];
		myOCQQDDCCOQ = parts[3];
	}
	
	public static void OQDOQOOOCC()
	{
		OOCQOCQODC.OOQDCCCODD("ver", "ER");
	}
	
	public static void OCDQCDDQCC()
	{
		OCOODDCOQO = Time.realtimeSinceStartup;
	}

	public static void ODQCCQCODO()
	{
		OCCDDDQOQC0.ODQCCQCODO();
		OCCDDDQOQC.ODCCOCDQQO();
	}
	
	public static void OODOQDDDCC(string value)
	{
		// The value is compared against this class's static strings in order, and the first equal
		// one decides what OCQQCOQCQD becomes. If nothing matches, OCQQCOQCQD stays as it was.
		if(value == OOCQOCQODC.OQOCQCQQDO)
		{
			OCQQCOQCQD = OQOCQCQQDO;
		}
		else if (value == OOCQOCQODC.OQOCQCQQDO)
		{
			OCQQCOQCQD = OOQCQQDCQQ;
		}
		else if (value == OOCQOCQODC.OOOOCQDDDQ)
		{
			OCQQCOQCQD = OOOOCQDDDQ;
		}
		else if (value == OOCQOCQODC.OCCQODQQCQ)
		{
			OCQQCOQCQD = OCCQODQQCQ;
		}
		else if (value == OOCQOCQODC.ODDDDOOOQQ)
		{
			OCQQCOQCQD = ODDDDOOOQQ;
		}
		else if (value == OOCQOCQODC.ODCOQQDCCQ)
		{
			OCQQCOQCQD = ODCOQQDCCQ;
		}
		else if (value == OOCQOCQODC.OQDQQDDODD)
		{
			OCQQCOQCQD = OQDQQDDODD;
		}
		else if (value == OOCQOCQODC.OQCDCOQQDD)
		{
			OCQQCOQCQD = OQCDCOQQDD;
		}
		else if (value == OOCQOCQODC.OCOQDDOCQQ)
		{
			OCQQCOQCQD = OCOQDDOCQQ;
		}
	}
	
	public static void OOQDCCCODD(string suffix, string prefix)
	{
		// The prefix goes first, even though it is the second parameter. OOQDCCCODD("ver", "ER")
		// stores "ERver".
		OCQQCOQCQD = prefix + suffix;
	}
	
	public static void OOCCOOCOOC()
	{
		// Registry access is only tried in the Windows editor. On other platforms this method does
		// nothing.
		if(Application.platform == RuntimePlatform.WindowsEditor) {
			try{
				string keyToLookFor = "SOFTWARE\\EasyRoads3D";
				// CreateSubKey opens the key, or creates it if it is missing, under LocalMachine.
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey (keyToLookFor);
				// The value names are tried in order, and only the first one that exists is copied
				// into its matching ODCDDQDOQQ field. Any exception, such as denied access, is
				// swallowed, and the fields keep their earlier contents.
				if(((string)key.GetValue(OOCQOCQODC.OCQQCOQCQD))!=null)
					OOCQOCQODC.ODCDDQDOQQOQQCCQCQQC = (string)key.GetValue(OOCQOCQODC.OCQQCOQCQD);
				else if(((string)key.GetValue(OOCQOCQODC.ODCOQCDCQD))!=null)
					OOCQOCQODC.ODCDDQDOQQOCCDDDQOQC = (string)key.GetValue(OOCQOCQODC.ODCOQCDCQD);
				else if(((string)key.GetValue(OOCQOCQODC.OODQDCOCDQ))!=null)
					OOCQOCQODC.ODCDDQDOQQOOCQOCQODC = (string)key.GetValue(OOCQOCQODC.OODQDCOCDQ);
				else if(((string)key.GetValue(OOCQOCQODC.ODQODODDCQ))!=null)
					OOCQOCQODC.ODCDDQDOQQOCQDODQQCO = (string)key.GetValue(OOCQOCQODC.ODQODODDCQ);
				else if(((string)key.GetValue(OOCQOCQODC.OCDOQDOOOD))!=null)
					OOCQOCQODC.ODCDDQDOQQODCQDDQDCO = (string)key.GetValue(OOCQOCQODC.OCDOQDOOOD);
				else if(((string)key.GetValue(OOCQOCQODC.OCQQCOQCQD))!=null)
					OOCQOCQODC.ODCDDQDOQQ = (string)key.GetValue(OOCQOCQODC.OCQQCOQCQD);
				else if(((string)key.GetValue(OOCQOCQODC.OCOOCQQQDO))!=null)
					OOCQOCQODC.ODCDDQDOQQOOQDODQDCD = (string)key.GetValue(OOCQOCQODC.OCOOCQQQDO);
				else if(((string)key.GetValue(OOCQOCQODC.OCCDDOCOOO))!=null)
					OOCQOCQODC.ODCDDQDOQQODDDDCQCCQ = (string)key.GetValue(OOCQOCQODC.OCCDDOCOOO);
				else if(((string)key.GetValue(OOCQOCQODC.OOCDODODOD))!=null)
					OOCQOCQODC.ODCDDQDOQQOQDCOCCCOC = (string)key.GetValue(OOCQOCQODC.OOCDODODOD);
			}catch(System.Exception e){}
		}
	}
	
	public static void ODDOCQOOCQ()
	{
		string userName = "";
		string email = "";
		string serial = "";

		// The query string carries the three local strings and System.Environment.MachineName as
		// the hardware id, with flag=true.
		string url = "http://www.vendor-site.example/temp/" +
			".php?username=" + userName + "&email=" + email + "&serial="+ serial+"&hardwareid=" + System.Environment.MachineName+"&flag=true";
		try
		{
			WebClient myWebClient = new WebClient();
			Stream myStream = myWebClient.OpenRead(url);
			StreamReader reader = new StreamReader(myStream);
			string data = "";
			data = reader.ReadLine();
			Debug.Log (data);
			// The first line of the reply is compared against fixed codes in order, and only the
			// first match calls its OQDOQOOOCC. A reply that matches no code causes only the log
			// line above.
			if(data == "QOOQDQODD")
				OQDCOCCCOC.OQDOQOOOCC();
			else if(data == "QOOQDQOOD")
				OCQDODQQCO.OQDOQOOOCC();
			else if(data == "QOOODQDOD")
				ODCQDDQDCO.OQDOQOOOCC();
			else if(data == "QDOQDQOOD")
				OQQCCQCQQC.OQDOQOOOCC();
			else if(data == "QODQDQOOD")
				OOQDODQDCD.OQDOQOOOCC();
			else if(data == "QOOQDQOOD")
				ODDDDCQCCQ.OQDOQOOOCC();
			else if(data == "QOOQDQQOD")
				OQDDQOCDOD.OQDOQOOOCC();
			else if(data == "QOOODQOOD")
				OCCDDDQOQC0.OQDOQOOOCC();
			else if(data == "QOOQOQOOD")
				ODCQDDQDCO.OQDOQOOOCC();
			else if(data == "QOOQDQOOD")
				OCQDODQQCO.OQDOQOOOCC();
			else if(data == "QOOQDQOOD")
				OQDOQOOOCC();
			else if(data == "QOOOOQOOD")
				OQDDQOCDOD.OQDOQOOOCC();
			else if(data == "QOOQDDOOD")
				OQDCOCCCOC.OQDOQOOOCC();
			else if(data == "QOOQDQOOD")
				OCCDDDQOQC0.OQDOQOOOCC();
			else if(data == "QOQQDQOOD")
				ODDDDCQCCQ.OQDOQOOOCC();
			else if(data == "QODODQOOD")
				OOQDODQDCD.OQDOQOOOCC();
			else if(data == "QOOQDQOQD")
				OQQCCQCQQC.OQDOQOOOCC();
			else if(data == "QQOQDQOOD")
				ODCQDDQDCO.OQDOQOOOCC();
			else if(data == "QOOQDQODD")
				OCQDODQQCO.OQDOQOOOCC();
			else if(data == "QOOQDQOOD")
				OQDOQOOOCC();
			else if(data == "QOOQDQQOD")
				OCCDDDQOQC.OQDOQOOOCC();
			else if(data == "QOOODQOOD")
				OCCDDDQOQC0.OQDOQOOOCC();
			else if(data == "QOOQDQQOD")
				OQDDQOCDOD.OQDOQOOOCC();
			else if(data == "QODQDQOOD")
				ODDDDCQCCQ.OQDOQOOOCC();
			myStream.Close();
		}
		
		catch(WebException webex){}
	}
	
	public static void OQOCOQQQDO(){
				// The value from OQODODQODO.clientserial is stored under "keyv2". After that, each
				// name in OQDCOCCCOC.OOQQCOOCCO is paired with the value at the same index in
				// OQQCCQCQQC.OOOCQCCDOO. That second array must be at least as long as the first.
				EditorPrefs.SetString("keyv2", EasyRoads3Dv3Editor.OQODODQODO.clientserial);
				for(int i = 0; i < OQDCOCCCOC.OOQQCOOCCO.Length; i++)
				{
					EditorPrefs.SetString(OQDCOCCCOC.OOQQCOOCCO[i], OQQCCQCQQC.OOOCQCCDOO[i]);
				}
	}
	
	public static void ODQDDDDCQC(int mode){
		// Mode 5 sets separator strings and copies the OOOQQQCDOD address from OQDDQOCDOD. Any
		// other mode sets OCCCQDCDOQ to "-" and calls OCCDDDQOQC0.OCDQOOQQDD. In both cases
		// OQDDQQOQDQ is cleared afterwards.
		if(mode == 5)
		{
			OCQDODQQCO.OCCCQDCDOQ = "_";
			OOQDODQDCD.ODDOQQOCCC = "-";
			OCCDDDQOQC.OOOQQQCDOD = OQDDQOCDOD.ODQDCOQQOO; 
			OCCDDDQOQC.ODDQQCOQQQ = mode;
		}
		else
		{
			OCQDODQQCO.OCCCQDCDOQ = "-";
			OCCDDDQOQC0.OCDQOOQQDD();
		}
		OQDDQQOQDQ = "";
	}

	public static void OOOCDQDCOQ(string input){
			// The flag is cleared first. Then OQQCCQCQQC.OQQQQDQOCC is incremented once for each
			// of the ten fields that OCCDDDQOQC.ODQQQDOQCQ accepts, so one call raises the counter
			// by 0 to 10.
			OQDDQOCDOD.ODDOCCDCDD = false;
			if(OCCDDDQOQC.ODQQQDOQCQ(OCCDDDQOQC0.myOCOQCCQCOO))
				OQQCCQCQQC.OQQQQDQOCC ++;
			if(OCCDDDQOQC.ODQQQDOQCQ(OCCDDDQOQC0.myODDOQOCCQC))
				OQQCCQCQQC.OQQQQDQOCC ++;
			if(OCCDDDQOQC.ODQQQDOQCQ(OCCDDDQOQC0.myOQOODQCCQO))
				OQQCCQCQQC.OQQQQDQOCC ++;
			if(OCCDDDQOQC.ODQQQDOQCQ(OCCDDDQOQC0.myOCQQDDCCOQ))
				OQQCCQCQQC.OQQQQDQOCC ++;
			if(OCCDDDQOQC.ODQQQDOQCQ(OCCDDDQOQC0.ODOQOCCODC))
				OQQCCQCQQC.OQQQQDQOCC ++;
			if(OCCDDDQOQC.ODQQQDOQCQ(OCCDDDQOQC0.OCCQCCDQCQ))
				OQQCCQCQQC.OQQQQDQOCC ++;
			if(OCCDDDQOQC.ODQQQDOQCQ(OCCDDDQOQC0.OQDDQQOODQ))
				OQQCCQCQQC.OQQQQDQOCC ++;
			if(OCCDDDQOQC.ODQQQDOQCQ(OCCDDDQOQC0.OCCOQOOODO))
				OQQCCQCQQC.OQQQQDQOCC ++;
			if(OCCDDDQOQC.ODQQQDOQCQ(OCCDDDQOQC0.OCCDDQOOOQ))
				OQQCCQCQQC.OQQQQDQOCC ++;
			if(OCCDDDQOQC.ODQQQDOQCQ(OCCDDDQOQC0.myOCOQCCQCOO0))
				OQQCCQCQQC.OQQQQDQOCC ++;
	}

	public static bool OQQOCODCOD(string num)
	{
		// Integer division truncates toward zero and Ceil rounds up. For non-negative numbers this
		// test holds only for multiples of 3: 9 gives 3 and 3, while 10 gives 3 and 4. For
		// negative input both sides are equal: -4 gives -1 and -1. Text that int.Parse cannot read
		// throws a FormatException before any branch runs.
		if(int.Parse(num)/3 == Mathf.Ceil(int.Parse(num)/3f))
		{
			OCCDDDQOQC0.OODQCOQCCD = 4;
			OQDDQOCDOD.OOOOQOQCDO = 3;
			return true;
		}
		else if(OCCDDDQOQC0.OCDQDQODOD(num))
		{
			OCCDDDQOQC0.ODDDDDQOQQ = 2;
			OOQDODQDCD.OOOOQOQCDO = 1;
			return false;
		}
		else if(OQDDQOCDOD.OCCDCQCDDC(num))
		{
			ODDDDCQCCQ.OCOQQCDODC = 3;
			OQDDQOCDOD.OOOOQOQCDO = 4;
			return true;
		}
		else
		{
			OCCDDDQOQC0.ODDDDDQOQQ = 0;
			return false;
		}
	}

	public static bool OOOCCCDOQO(string num)
	{
		// Uses the same first test as OQQOCODCOD with the same fallback order, but assigns
		// different flags. Its return values are the same for each branch.
		if(int.Parse(num)/3 == Mathf.Ceil(int.Parse(num)/3f))
		{
			OCCDDDQOQC0.OODQCOQCCD = 3;
			OQDDQOCDOD.OOOOQOQCDO = 1;
			return true;
		}
		else if(OCCDDDQOQC0.OCDQDQODOD(num))
		{
			OCCDDDQOQC0.ODOQCQODOO = 1;
			OOQDODQDCD.OCOQQCDODC = 1;
			return false;
		}
		else if(OQDDQOCDOD.OCCDCQCDDC(num))
		{
			ODDDDCQCCQ.OOOOQOQCDO = 2;
			OQDDQOCDOD.OODQCOQCCD = 3;
			return true;
		}
		else
		{
			OOQDODQDCD.ODOQCQODOO = 4;
			return false;
		}
	}

	public static string ODCCOQOCDQ = "avsvdgsav2";
	/// <summary>
	/// The ODCDDQDOQQ fields start empty and are filled only by the registry lookup in OOCCOOCOOC.
	/// </summary>
	public static string ODCDDQDOQQ = "";
	public static string ODCDDQDOQQOCCDDDQOQC = "";
	public static string ODCDDQDOQQOOCQOCQODC = "";
	public static string ODCDDQDOQQOCQDODQQCO = "";
	public static string ODCDDQDOQQODCQDDQDCO = "";
	public static string ODCDDQDOQQOQQCCQCQQC = "";
	public static string ODCDDQDOQQOOQDODQDCD = "";
	public static string ODCDDQDOQQODDDDCQCCQ = "";
	public static string ODCDDQDOQQOQDCOCCCOC = "";
	public static string ODCDDQDOQQOQDDQOCDOD = "";
	/// <summary>
	/// Holds the registry value name that OOCCOOCOOC tries first. It is set by OODOQDDDCC or
	/// OOQDCCCODD.
	/// </summary>
	public static string OCQQCOQCQD = "";
	public static string ODCOQCDCQD = "";
	public static string OODQDCOCDQ = "";
	public static string ODQODODDCQ = "";
	public static string OCDOQDOOOD = "";
	public static string OCOOCQQQDO = "";
	public static string OCCDDOCOOO = "";
	public static string OOCDODODOD = "";
	public static string OOCCQQQOCD = "";
	public static string ODQDOCCDOQ = "";
	public static string OQOCQCQQDO = "";
	public static string OOQCQQDCQQ = "";
	public static string OOOOCQDDDQ = "";
	public static string OCCQODQQCQ = "";
	public static string ODDDDOOOQQ = "";
	public static string ODCOQQDCCQ = "";
	public static string OQDQQDDODD = "";
	public static string OQCDCOQQDD = "";
	public static string OCOQDDOCQQ = "";
	public static string OODOOQCDQC = "";
	public static string OCQOOOQODC = "";
	public static string OQDQQCDDQD = "";
	public static string ODOQQOCDCQ = "";
	public static int OCOQCCDOCC = 1024;
	public static int OODQCOQCCD = 0;
	public static int OOOOQOQCDO = 0;
	public static int OCOQQCDODC = 0;
	public static int ODDDDDQOQQ = 0;
	public static int ODOQCQODOO = 0;
}
}
