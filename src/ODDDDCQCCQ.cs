/*
 * Static helpers for registering with a remote server, plus one terrain detail routine. OQOCOQQQDO
 * sends the name, email, serial and machine name as a query string and reads a one-line reply
 * code. It shows a dialog for each code and, on code "4", records the registration through
 * OCCDDDQOQC. OQCCOCQODC() reads one line from the URL stored in OCCDDDQOQC.OOOQQQCDOD on a
 * background thread and logs it. OQOCCCQQOD removes detail instances wherever either of two height
 * maps is positive.
 */
using UnityEngine;
using UnityEditor;
using System.IO;
using System.Net;
using System;
using EasyRoads3Dv3;


namespace EasyRoads3Dv3Editor
{
    public class ODDDDCQCCQ : MonoBehaviour
    {
        /// <summary>
        /// These four fields hold the parts stored by the last OQCCOCQODC(string[], string) call.
        /// </summary>
        static string myFirstPart;
        static string mySecondPart;
        static string myThirdPart;
        static string myFourthPart;
        public static int OODQCOQCCD = 0;

        public static void OQCCOCQODC()
        {
            // The request runs on a separate thread so the editor does not wait on the network;
            // the thread is not joined, and its result is only logged.
            System.Threading.Thread workerThread = new System.Threading.Thread(OCDCCDCDOO);
            workerThread.Start();
        }

        /// <summary>
        /// Only WebException is caught, so a failed request ends the thread quietly.
        /// </summary>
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

        /// <summary>
        /// Sets OCCCCOQCQO to 5 before calling the two other classes, in this order.
        /// </summary>
        public static void ODQCCQCODO()
        {
            OCCDDDQOQC0.OCCCCOQCQO = 5;
            OOCQOCQODC.ODQCCQCODO();
            OOQDODQDCD.OOCCOOCOOC();
        }

        /// <summary>
        /// Passes the string through OCODDODCDQ and ODCDCQOOOO and returns it unchanged; the only
        /// effect is the split stored in the static fields.
        /// </summary>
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
            // The input needs at least four '|'-separated parts, or the indexing in OQCCOCQODC
            // throws: "a|b|c|d" stores a, b, c and d.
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

        public static int OOOOQOQCDO = 0;
        public static int OCOQQCDODC = 0;

        public static void OQDOQOOOCC()
        {
            OOCQOCQODC.OOQDCCCODD("ser", "key");
        }

        public static void OQQDOCDCDD()
        {
            OCCDDDQOQC0.OOQDCCCODD("ser", "key");
        }

        /// <summary>
        /// Code 1 stores the ODQDCOQQOO text and the code in OCCDDDQOQC; any other code is passed
        /// to OQQCCQCQQC. In both cases OQQCCQCQQC.OQQQQDQOCC ends at 0.
        /// </summary>
        public static void ODQDDDDCQC(int OCQQDOQDQC)
        {
            if (OCQQDOQDQC == 1)
            {
                OCCDDDQOQC.OOOQQQCDOD = ODQDCOQQOO;
                OCCDDDQOQC.ODDQQCOQQQ = OCQQDOQDQC;
            }
            else
            {
                OQQCCQCQQC.ODQDDDDCQC(OCQQDOQDQC);
            }
            OQQCCQCQQC.OQQQQDQOCC = 0;
        }

        public static string OQOCOQQQDO(string c, string d, string e)
        {
            string activate = "";

            // Only spaces are replaced with %20 before the values go into the query string.
            string checkName = c.Replace(" ", "%20");
            d = d.Replace(" ", "%20");
            e = e.Replace(" ", "%20");

            // The machine name from Environment.MachineName is sent along with the user's details.
            string s = "http://www.license-server.example/temp/registerpiv2_temp.php?username=" + checkName + "&email=" + d + "&serial=" + e + "&hardwareid=" + System.Environment.MachineName + "&flag=true";
            try
            {
                var wc = new System.Net.WebClient();
                var stream = wc.OpenRead(s);
                var sr = new StreamReader(stream);
                string progress = "";
                activate = sr.ReadLine();

                // The reply codes are handled as follows. Codes 0, 1, 2, 3, 5 and 6 show an error
                // dialog, and 4 completes the registration. Any other reply, including null at the
                // end of the stream, is reported as a connection failure. Every branch returns the
                // reply string.
                if (activate == "0")
                {
                    EditorUtility.DisplayDialog("Registration", "There was a problem with your registration.\r\n\r\n"
                        + "Please enter your name!", "Close");
                    return activate;
                }
                else if (activate == "1")
                {
                    EditorUtility.DisplayDialog("Registration", "There was a problem with your registration.\r\n\r\n"
                        + "Please enter your email!", "Close");
                    return activate;

                }
                else if (activate == "2")
                {
                    EditorUtility.DisplayDialog("Registration", "There was a problem with your registration.\r\n\r\n"
                        + "No matching serial found!", "Close");
                    return activate;
                }
                else if (activate == "3")
                {
                    EditorUtility.DisplayDialog("Registration", "There was a problem with your registration.\r\n\r\n"
                         + "Please contact us if the error persists!", "Close");
                    return activate;
                }
                else if (activate == "4")
                {
                    // Before showing the success dialog, sets a static field in another editor
                    // class to 0 and passes the parsed code 4 to OCCDDDQOQC.ODQDDDDCQC.
                    EasyRoads3Dv3Editor1.ssssss = 0;
                    OCCDDDQOQC.ODQDDDDCQC(int.Parse(activate));
                    EditorUtility.DisplayDialog("Registration", "Thank you for registering your copy of EasyRoads3Dv3!" + "\n\n" + "Please save your scene and restart Unity first before you continue...", "Close");
                    return activate;
                }
                else if (activate == "5")
                {
                    EditorUtility.DisplayDialog("Registration", "There was a problem with your registration.\r\n\r\n"
                        + "Only 2 machines supported per license!", "Close");
                    return activate;
                }
                else if (activate == "6")
                {
                    EditorUtility.DisplayDialog("Registration", "The serial is case sensitive, Please type all alphabetical characters in capitals!", "Close");
                    return activate;
                }
                else
                {
                    EditorUtility.DisplayDialog("Registration", "Could not connect to server! Please try again. If the problem persists you may try again later.\r\n\r\n", "Close");
                    return activate;
                }
            }
            catch (Exception)
            {
                // Any exception, including a network error, shows the connection dialog. The
                // method then returns "connec", which callers can tell apart from every server
                // reply code.
                EditorUtility.DisplayDialog("Registration", "Could not connect to server! Please try again. If the problem persists you may try again later.\r\n\r\n", "Close");
                activate ="connec";
            }
            return activate;
        }


        /// <summary>
        /// Delegates to OCCDDDQOQC0.OCDQDQODOD and returns its result.
        /// </summary>
        public static bool OCOOCDDODD(string num)
        {
            return OCCDDDQOQC0.OCDQDQODOD(num);
        }

        public static string ODQDCOQQOO = "Please enter your email";

        /// <summary>
        /// For each detail layer it reads the full detailResolution square and zeroes every nonzero
        /// cell whose position is positive in either height map, then writes the layer back. The
        /// detail array is indexed [z, x] and the height maps [x, z], so both maps must cover
        /// detailResolution in each dimension.
        /// </summary>
        public static void OQOCCCQQOD(ref UnityEngine.TerrainData terrainInfo, float[,] heightData, float[,] indentHeightData)
        {
            int _indentcount = 0;
            for (int k = 0; k < terrainInfo.detailPrototypes.Length; k++)
            {
                int[,] tmp = terrainInfo.GetDetailLayer(0, 0, terrainInfo.detailResolution, terrainInfo.detailResolution, k);
                for (int x = 0; x < terrainInfo.detailResolution; x++)
                {
                    for (int z = 0; z < terrainInfo.detailResolution; z++)
                    {
                        if (tmp[z, x] != 0)
                        {
                            if (heightData[x, z] > 0 || indentHeightData[x, z] > 0)
                            {
                                tmp[z, x] = 0;
                                _indentcount++;
                            }
                        }
                    }
                }
                terrainInfo.SetDetailLayer(0, 0, k, tmp);
            }
        }

        public static int ODDDDDQOQQ = 0;
        public static int ODOQCQODOO = 0;
        public static int OQCDDQDQCO = 0;
        public static int OQQQQDQOCC2 = 0;
    }
}
