/*
 * Keeps static string and integer fields and the routines that fill or compare them. These include
 * the shared threaded URL read and pipe-split helpers, here storing into the public my-prefixed
 * fields, and a Windows-editor registry lookup that copies the first value found from a fixed list
 * of names. A web request's one-line reply picks which class's OCCDDQQCCO runs, and those handlers
 * rebuild OQQODCQCDQ, the first name the registry lookup tries. The rest are an EditorPrefs
 * writer, a code handler reached from OODOOODDQO, a counter routine and two numeric tests.
 */
using System;
using System.Threading;
using System.Net;
using UnityEngine;
using UnityEditor;
using System.IO;
using Microsoft.Win32; 
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    [ExecuteInEditMode]
    public class OOQQDDOQDO : MonoBehaviour     {
 		public static string OCCDDODDOD = "avsvdgsav2";
		public static string OOQODOQOCO = "";

		/// <summary>
		/// These fields and OOQODOQOCO take the registry value that ODOCQCOCDD copies, each one
		/// paired with a single value name.
		/// </summary>
		public static string OOQODOQOCOOQQOCODDQC = "";

		public static string OOQODOQOCOOOQQDDOQDO = "";

		public static string OOQODOQOCOOCCDOOCOOD = "";

		public static string OOQODOQOCOOOQOODDCQQ = "";

		public static string OOQODOQOCOODQQOCOCCQ = "";

		public static string OOQODOQOCOOCDQQOODCC = "";

		public static string OOQODOQOCOODOQODOQCD = "";

		public static string OOQODOQOCOOODOOODDQO = "";

		public static string OOQODOQOCOOCOOQDDCOC = "";

		/// <summary>
		/// OQDQQQOOOO and OQDODOQDQQ rebuild this, and ODOCQCOCDD looks it up first as a registry
		/// value name.
		/// </summary>
		public static string OQQODCQCDQ = "";

		/// <summary>
		/// OOOQOCQQOC through OQDQOOQDOD are the further registry value names ODOCQCOCDD tries, in
		/// the order they are declared.
		/// </summary>
		public static string OOOQOCQQOC = "";

		public static string OOCOQQCQOD = "";

		public static string OOOQCQOOOQ = "";

		public static string OCDDQDOQDC = "";

		public static string OOCQDQOCCD = "";

		public static string OQCDDQDCCO = "";

		public static string OQDQOOQDOD = "";

		public static string OQQQOOOCQO = "";

		public static string ODQCCOCCQD = "";

		/// <summary>
		/// OQDODOQDQQ uses OOCDOCQDDQ through OOOOQDDOOD.
		/// </summary>
		public static string OOCDOCQDDQ = "";

		public static string OOCCCOCODO = "";

		public static string OQCCCCCCQO = "";

		public static string ODQQOQDQCD = "";

		public static string OCOOQCODDQ = "";

		public static string OOQOOOOOOD = "";

		public static string OCDCQCCDCO = "";

		public static string OCQCCQOOCD = "";

		public static string OOOOQDDOOD = "";

		public static string OQCQQDOOOQ = "";

		public static string OOODDCOQQC = "";

		public static string OQDDCOCOOD = "";

		public static string OOOQQQODCD = "";

		public static int OCQCCODOCO = 1024;

		public static int ODQOODQDCO = 0;

		public static int ODDDQDOQQO = 0;

		public static int OOCCDCDDQO = 0;

		public static int OCDQCOCQOD = 0;

		public static int OCDCOQQOQC = 0;

		/// <summary>
		/// ODDQCQDDOQ fills these from parts 0 to 3 of a pipe-separated string.
		/// </summary>
		public static string myOODDDCDOQQ;

		public static string myOQDCDQOCDC;

		public static string myOOCCCODOQQ;

		public static string myOQDCCODQDD;

		/// <summary>
		/// OODOOOOQCD sets this from Time.realtimeSinceStartup.
		/// </summary>
		public static float OCDCOOQDOQ;

		/// <summary>
		/// OOCDCQQCDQ sets this to ""; ODQDDDQCCC's parameter has the same name and hides it in
		/// that method.
		/// </summary>
		public static string OOQQODODDC;



      		public static void ODDQCQDDOQ () 
		{
			Thread t=new Thread(new ThreadStart(OQCCCDCDQO));
			t.Start();
		}  

		/// <summary>
		/// Reads and logs the first response line from OQQOCODDQC.OCQOCCODQO; a WebException is
		/// ignored.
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

		public static string OQOOOCCQOQ(string ODODOCCDOD)
		{
			string[] text = ODODOCCDOD.Split(new char[] {
				'|'
			});
			ODDQCQDDOQ(text, ODODOCCDOD);
			return ODODOCCDOD;
		}

		/// <summary>
		/// The same-named methods in OCCDOOCOOD and OODOOODDQO keep the parts private; here they go
		/// to public fields that other classes can read.
		/// </summary>
		public static void ODDQCQDDOQ(string[] ODQQDQCOCQ, string OCDDCQQQCO)
		{
			myOODDDCDOQQ = ODQQDQCOCQ[0];
			myOQDCDQOCDC = ODQQDQCOCQ[1];
			myOOCCCODOQQ = ODQQDQCOCQ[2];
			myOQDCCODQDD = ODQQDQCOCQ[3];
		}

		public static void OCCDDQQCCO()
		{
			OQDQQQOOOO("ver", "ER");
		}

		public static void OODOOOOQCD()
		{
			OCDCOOQDOQ = Time.realtimeSinceStartup;
		}

		/// <summary>
		/// Calls OQQOCODDQC0 first, then OQQOCODDQC.
		/// </summary>
		public static void OCDQQODCOO()
		{
			OQQOCODDQC0.OCDQQODCOO();
			OQQOCODDQC.ODDDCODDCC();
		}

		/// <summary>
		/// Compares the input with the stored strings in turn and copies the first match into
		/// OQQODCQCDQ; if nothing matches, OQQODCQCDQ keeps its value.
		/// </summary>
		public static void OQDODOQDQQ(string OQQOOCQCOO)
		{
			if (OQQOOCQCOO == OOCDOCQDDQ)
			{
				OQQODCQCDQ = OOCDOCQDDQ;
			}
			else if (OQQOOCQCOO == OOCDOCQDDQ)
			{
				OQQODCQCDQ = OOCCCOCODO;
			}
			else if (OQQOOCQCOO == OQCCCCCCQO)
			{
				OQQODCQCDQ = OQCCCCCCQO;
			}
			else if (OQQOOCQCOO == ODQQOQDQCD)
			{
				OQQODCQCDQ = ODQQOQDQCD;
			}
			else if (OQQOOCQCOO == OCOOQCODDQ)
			{
				OQQODCQCDQ = OCOOQCODDQ;
			}
			else if (OQQOOCQCOO == OOQOOOOOOD)
			{
				OQQODCQCDQ = OOQOOOOOOD;
			}
			else if (OQQOOCQCOO == OCDCQCCDCO)
			{
				OQQODCQCDQ = OCDCQCCDCO;
			}
			else if (OQQOOCQCOO == OCQCCQOOCD)
			{
				OQQODCQCDQ = OCQCCQOOCD;
			}
			else if (OQQOOCQCOO == OOOOQDDOOD)
			{
				OQQODCQCDQ = OOOOQDDOOD;
			}
		}

		/// <summary>
		/// The second argument goes first: ("ver", "ER") gives "ERver".
		/// </summary>
		public static void OQDQQQOOOO(string OQQOQOCCOD, string ODDDCDODQQ)
		{
			OQQODCQCDQ = ODDDCDODQQ + OQQOQOCCOD;
		}

		/// <summary>
		/// Runs only in the Windows editor. Opens a subkey under HKEY_LOCAL_MACHINE, creating it if
		/// absent, then tests value names in a fixed order and copies the first value present, cast
		/// to string, into the field paired with that name. Names after it are not tried. Any
		/// exception, such as lacking the rights to create the key or a value that is not a string,
		/// is swallowed and leaves the fields as they were.
		/// </summary>
		public static void ODOCQCOCDD()
		{
			if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				try
				{
					string subkey = "SOFTWARE\\EasyRoads3D";
					RegistryKey registryKey = Registry.LocalMachine.CreateSubKey(subkey);
					if (registryKey.GetValue(OQQODCQCDQ) == null)
					{
						if (registryKey.GetValue(OOOQOCQQOC) == null)
						{
							if (registryKey.GetValue(OOCOQQCQOD) == null)
							{
								if (registryKey.GetValue(OOOQCQOOOQ) == null)
								{
									if (registryKey.GetValue(OCDDQDOQDC) == null)
									{
										if (registryKey.GetValue(OQQODCQCDQ) == null)
										{
											if (registryKey.GetValue(OOCQDQOCCD) == null)
											{
												if (registryKey.GetValue(OQCDDQDCCO) == null)
												{
													if (registryKey.GetValue(OQDQOOQDOD) != null)
													{
														OOQODOQOCOOODOOODDQO = (string)registryKey.GetValue(OQDQOOQDOD);
													}
												}
												else
												{
													OOQODOQOCOODOQODOQCD = (string)registryKey.GetValue(OQCDDQDCCO);
												}
											}
											else
											{
												OOQODOQOCOOCDQQOODCC = (string)registryKey.GetValue(OOCQDQOCCD);
											}
										}
										else
										{
											OOQODOQOCO = (string)registryKey.GetValue(OQQODCQCDQ);
										}
									}
									else
									{
										OOQODOQOCOOOQOODDCQQ = (string)registryKey.GetValue(OCDDQDOQDC);
									}
								}
								else
								{
									OOQODOQOCOOCCDOOCOOD = (string)registryKey.GetValue(OOOQCQOOOQ);
								}
							}
							else
							{
								OOQODOQOCOOOQQDDOQDO = (string)registryKey.GetValue(OOCOQQCQOD);
							}
						}
						else
						{
							OOQODOQOCOOQQOCODDQC = (string)registryKey.GetValue(OOOQOCQQOC);
						}
					}
					else
					{
						OOQODOQOCOODQQOCOCCQ = (string)registryKey.GetValue(OQQODCQCDQ);
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Sends a GET whose query carries username, email and serial (empty here) and the machine
		/// name as hardwareid, reads the first reply line and logs it. The first fixed string equal
		/// to the reply picks whose OCCDDQQCCO runs; a string listed twice acts only at its first
		/// place, and a reply that matches nothing calls nothing. A WebException is ignored.
		/// </summary>
		public static void OCCCOCOODC()
		{
			string ODQQDQCOCQ = "";
			string ODQQDQCOCQ2 = "";
			string ODQQDQCOCQ3 = "";
          string outstr;
          string url = "http://www.roadlicense.example/temp/.php?username=" + ODQQDQCOCQ + "&email=" + ODQQDQCOCQ2 + "&serial=" + ODQQDQCOCQ3 + "&hardwareid=" + Environment.MachineName + "&flag=true";
          try
          {
              WebClient webClient = new WebClient();
              Stream s = webClient.OpenRead(url);
              StreamReader sr = new StreamReader(s);
              outstr = "";
              outstr = sr.ReadLine();
              Debug.Log(outstr);

              // The OCCDDQQCCO handlers shown rebuild OQQODCQCDQ through OQDQQQOOOO: OCCDOOCOOD's
              // gives "verER", OODOOODDQO's "keyv2" and this class's "ERver". The reply therefore
              // sets the first registry value name that ODOCQCOCDD tries.
              if (outstr == "QOOQDQODD") { OODOOODDQO.OCCDDQQCCO(); }
              else if (outstr == "QOOQDQOOD") { OCCDOOCOOD.OCCDDQQCCO(); }
              else if (outstr == "QOOODQDOD") { OOQOODDCQQ.OCCDDQQCCO(); }
              else if (outstr == "QDOQDQOOD") { ODQQOCOCCQ.OCCDDQQCCO(); }
              else if (outstr == "QODQDQOOD") { OCDQQOODCC.OCCDDQQCCO(); }
              else if (outstr == "QOOQDQOOD") { ODOQODOQCD.OCCDDQQCCO(); }
              else if (outstr == "QOOQDQQOD") { OCOOQDDCOC.OCCDDQQCCO(); }
              else if (outstr == "QOOODQOOD") { OQQOCODDQC0.OCCDDQQCCO(); }
              else if (outstr == "QOOQOQOOD") { OOQOODDCQQ.OCCDDQQCCO(); }
              else if (outstr == "QOOQDQOOD") { OCCDOOCOOD.OCCDDQQCCO(); }
              else if (outstr == "QOOQDQOOD") { OOQQDDOQDO.OCCDDQQCCO(); }
              else if (outstr == "QOOOOQOOD") { OCOOQDDCOC.OCCDDQQCCO(); }
              else if (outstr == "QOOQDDOOD") { OODOOODDQO.OCCDDQQCCO(); }
              else if (outstr == "QOOQDQOOD") { OQQOCODDQC0.OCCDDQQCCO(); }
              else if (outstr == "QOQQDQOOD") { ODOQODOQCD.OCCDDQQCCO(); }
              else if (outstr == "QODODQOOD") { OCDQQOODCC.OCCDDQQCCO(); }
              else if (outstr == "QOOQDQOQD") { ODQQOCOCCQ.OCCDDQQCCO(); }
              else if (outstr == "QQOQDQOOD") { OOQOODDCQQ.OCCDDQQCCO(); }
              else if (outstr == "QOOQDQODD") { OCCDOOCOOD.OCCDDQQCCO(); }
              else if (outstr == "QOOQDQOOD") { OOQQDDOQDO.OCCDDQQCCO(); }
              else if (outstr == "QOOQDQQOD") { OQQOCODDQC.OCCDDQQCCO(); }
              else if (outstr == "QOOODQOOD") { OQQOCODDQC0.OCCDDQQCCO(); }
              else if (outstr == "QOOQDQQOD") { OCOOQDDCOC.OCCDDQQCCO(); }
              else if (outstr == "QODQDQOOD") { ODOQODOQCD.OCCDDQQCCO(); }
              s.Close();
          }
          catch (WebException)
          {
          }
      }

		/// <summary>
		/// Writes EasyRoads3Dv3Editor1.clientserial under the key "keyv2", then writes each
		/// ODQQOCOCCQ.OQDQQQCDCD entry under the key at the same index in OODOOODDQO.OCCCDCODDQ.
		/// The loop covers all twenty keys, so a shorter value array throws partway, after the
		/// earlier keys are already saved.
		/// </summary>
		public static void OODCCCQDCO()
		{
			EditorPrefs.SetString("keyv2", EasyRoads3Dv3Editor1.clientserial);
			for (int OQDDODCCOO = 0; OQDDODCCOO < OODOOODDQO.OCCCDCODDQ.Length; OQDDODCCOO++)
			{
				EditorPrefs.SetString(OODOOODDQO.OCCCDCODDQ[OQDDODCCOO], ODQQOCOCCQ.OQDQQQCDCD[OQDDODCCOO]);
			}
		}
    
		/// <summary>
		/// Code 5 sets two status strings, copies OCOOQDDCOC.ODCCCCQCQD into OQQOCODDQC.OCQOCCODQO
		/// and stores the code. Any other code sets the status string to "-" and calls
		/// OQQOCODDQC0.ODODDQQCOC. Both paths then clear OOQQODODDC. Code 4 never reaches here
		/// through OODOOODDQO.OOCDCQQCDQ, which handles it first.
		/// </summary>
		public static void OOCDCQQCDQ(int ODOCCDCDCO)
		{
			if (ODOCCDCDCO == 5)
			{
				OCCDOOCOOD.OQOCOOOOOD = "_";
				OCDQQOODCC.OODQCOOQOO = "-";
				OQQOCODDQC.OCQOCCODQO = OCOOQDDCOC.ODCCCCQCQD;
				OQQOCODDQC.ODDOQCDCOO = ODOCCDCDCO;
			}
			else
			{
				OCCDOOCOOD.OQOCOOOOOD = "-";
				OQQOCODDQC0.ODODDQQCOC();
			}
			OOQQODODDC = "";
		}
    
    
		/// <summary>
		/// Clears OCOOQDDCOC.OCQCQCOOOO, then passes ten OQQOCODDQC0 fields to
		/// OQQOCODDQC.ODCDDOOODD and adds one to ODQQOCOCCQ.OCQOOOOQDD for each true result. The
		/// counter therefore grows by 0 to 10 per call and is not reset here; OODOOODDQO.OQQDDDDODC
		/// later copies it into ERModularRoad.
		/// </summary>
		public static void ODQDDDQCCC(string OOQQODODDC)
		{
			OCOOQDDCOC.OCQCQCOOOO = false;
			if (OQQOCODDQC.ODCDDOOODD(OQQOCODDQC0.myOODDDCDOQQ))
			{
				ODQQOCOCCQ.OCQOOOOQDD++;
			}
			if (OQQOCODDQC.ODCDDOOODD(OQQOCODDQC0.myOQDCDQOCDC))
			{
				ODQQOCOCCQ.OCQOOOOQDD++;
			}
			if (OQQOCODDQC.ODCDDOOODD(OQQOCODDQC0.myOOCCCODOQQ))
			{
				ODQQOCOCCQ.OCQOOOOQDD++;
			}
			if (OQQOCODDQC.ODCDDOOODD(OQQOCODDQC0.myOQDCCODQDD))
			{
				ODQQOCOCCQ.OCQOOOOQDD++;
			}
			if (OQQOCODDQC.ODCDDOOODD(OQQOCODDQC0.ODOCDDCODD))
			{
				ODQQOCOCCQ.OCQOOOOQDD++;
			}
			if (OQQOCODDQC.ODCDDOOODD(OQQOCODDQC0.OQOQQCCQCO))
			{
				ODQQOCOCCQ.OCQOOOOQDD++;
			}
			if (OQQOCODDQC.ODCDDOOODD(OQQOCODDQC0.ODODOOODCD))
			{
				ODQQOCOCCQ.OCQOOOOQDD++;
			}
			if (OQQOCODDQC.ODCDDOOODD(OQQOCODDQC0.ODODDDDDQD))
			{
				ODQQOCOCCQ.OCQOOOOQDD++;
			}
			if (OQQOCODDQC.ODCDDOOODD(OQQOCODDQC0.OOCQODDQOQ))
			{
				ODQQOCOCCQ.OCQOOOOQDD++;
			}
			if (OQQOCODDQC.ODCDDOOODD(OQQOCODDQC0.myOODDDCDOQQ0))
			{
				ODQQOCOCCQ.OCQOOOOQDD++;
			}
		}

		/// <summary>
		/// int.Parse throws on null or non-numeric text. The first test holds for non-negative
		/// multiples of 3: 9 gives 3 against Ceil(3.0) = 3, while 10 gives 3 against Ceil(3.33) =
		/// 4. Negative non-multiples also pass, since -10 / 3 is -3 and Ceil(-3.33) is -3.
		/// Otherwise OQQOCODDQC0.OOCQCDDQDQ and then OCOOQDDCOC.OOCODOODCD are tried; the first and
		/// third branches return true, and each branch sets its own fields.
		/// </summary>
		public static bool OQDOCDOCOO(string num)
		{
			if (int.Parse(num) / 3 == Mathf.Ceil((float)int.Parse(num) / 3f))
			{
				OQQOCODDQC0.ODQOODQDCO = 4;
				OCOOQDDCOC.ODDDQDOQQO = 3;
				return true;
			}
			else if (OQQOCODDQC0.OOCQCDDQDQ(num))
			{
				OQQOCODDQC0.OCDQCOCQOD = 2;
				OCDQQOODCC.ODDDQDOQQO = 1;
				return false;
			}
			else if (OCOOQDDCOC.OOCODOODCD(num))
			{
				ODOQODOQCD.OOCCDCDDQO = 3;
				OCOOQDDCOC.ODDDQDOQQO = 4;
				return true;
			}
			else
			{
				OQQOCODDQC0.OCDQCOCQOD = 0;
				return false;
			}
		}

		/// <summary>
		/// Runs the same tests in the same order as OQDOCDOCOO, with the same true and false
		/// results, but writes other fields and values. For example, a multiple of 3 sets
		/// OQQOCODDQC0.ODQOODQDCO to 3 instead of 4.
		/// </summary>
		public static bool OCOCQDQQCD(string num)
		{
			if (int.Parse(num) / 3 == Mathf.Ceil((float)int.Parse(num) / 3f))
			{
				OQQOCODDQC0.ODQOODQDCO = 3;
				OCOOQDDCOC.ODDDQDOQQO = 1;
				return true;
			}
			else if (OQQOCODDQC0.OOCQCDDQDQ(num))
			{
				OQQOCODDQC0.OCDCOQQOQC = 1;
				OCDQQOODCC.OOCCDCDDQO = 1;
				return false;
			}
			else if (OCOOQDDCOC.OOCODOODCD(num))
			{
				ODOQODOQCD.ODDDQDOQQO = 2;
				OCOOQDDCOC.ODQOODQDCO = 3;
				return true;
			}
			else
			{
				OCDQQOODCC.OCDCOQQOQC = 4;
				return false;
			}
		}
    
    }
}
