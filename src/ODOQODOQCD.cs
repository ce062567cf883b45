/*
 * Static editor helpers for registration and for clearing terrain detail. One path sends a name,
 * email and serial with the machine name to a registration server, then maps the server's one-line
 * numeric reply to a dialog; a reply of 4 also updates licence state in other classes. A second
 * path fetches one line from an address held in OQQOCODDQC.OCQOCCODQO on a background thread and
 * logs it. Another path splits a '|'-separated string into the osa–osd fields. The last path
 * removes terrain detail wherever either of two height maps is positive.
 */
using UnityEngine;
using UnityEditor;
using System.IO;
using System;
using System.Security;
using System.Security.Cryptography;
using EasyRoads3Dv3;
using Object = UnityEngine.Object;

namespace EasyRoads3Dv3Editor
{
    public class ODOQODOQCD : MonoBehaviour
    {
        /// <summary>
        /// These four fields hold the first four '|'-separated parts of the last text passed
        /// through OQOOOCCQOQ, so "a|b|c|d" gives osa "a" through osd "d".
        /// </summary>
        private static string osa;
        private static string osb;
        private static string osc;
        private static string osd;

        public static int ODQOODQDCO = 0;
        public static int ODDDQDOQQO = 0;
        public static int OOCCDCDDQO = 0;
        public static int OCDQCOCQOD = 0;
        public static int OCDCOQQOQC = 0;
        public static int ODCDQOQCCO = 0;
        /// <summary>
        /// OOCDCQQCDQ(1) copies this prompt text into OQQOCODDQC.OCQOCCODQO.
        /// </summary>
        public static string ODCCCCQCQD = "Please enter your email";
        public static int OCQOOOOQDD2 = 0;

        /// <summary>
        /// This parameterless overload runs OQCCCDCDQO on a new thread so the network read does not
        /// block the editor. The thread is never joined, and its result is only logged.
        /// </summary>
        public static void ODDQCQDDOQ()
        {
            System.Threading.Thread t = new System.Threading.Thread(OQCCCDCDQO);
            t.Start();
        }

        public static void OQCCCDCDQO()
        {
            // The address is read when the thread runs, not when it is started.
            string rfr = OQQOCODDQC.OCQOCCODQO;

            try
            {
                System.Net.WebClient wb = new System.Net.WebClient();

                Stream str = wb.OpenRead(rfr);
                StreamReader read = new StreamReader(str);
                string rf = "";
                // Only the first line of the response is read and logged.
                rf = read.ReadLine();
                Debug.Log(rf);
                str.Close();
            }
            catch (System.Net.WebException)
            {

            }
        }

        public static void OCDQQODCOO()
        {
            OQQOCODDQC0.OODDQCCDQO = 5;
            OOQQDDOQDO.OCDQQODCOO();
            OCDQQOODCC.ODOCQCOCDD();
        }


        /// <summary>
        /// ODODDQCCCC, ODDQQQDCOC and OQOOOCCQOQ form a chain. The input comes back unchanged, and
        /// the only effect is filling osa–osd.
        /// </summary>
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
            string txt = ODODOCCDOD;
            string[] stringSeparators = new string[] { "|" };
            string[] txt2;

            // StringSplitOptions.None keeps empty entries, so "a||c|d" still yields four parts,
            // with an empty second one.
            txt2 = txt.Split(stringSeparators, StringSplitOptions.None);

            ODDQCQDDOQ(txt2, ODODOCCDOD);

            return ODODOCCDOD;
        }

        public static void ODDQCQDDOQ(string[] ODQQDQCOCQ, string OCDDCQQQCO)
        {
            // At least four parts are required. "a|b|c" throws IndexOutOfRangeException here, and
            // parts after the fourth are ignored.
            osa = ODQQDQCOCQ[0];
            osb = ODQQDQCOCQ[1];
            osc = ODQQDQCOCQ[2];
            osd = ODQQDQCOCQ[3];
        }




        public static void OCCDDQQCCO()
        {
            OOQQDDOQDO.OQDQQQOOOO("ser", "key");
        }

        public static void OCOOOOQQQO()
        {
            OQQOCODDQC0.OQDQQQOOOO("ser", "key");
        }

        /// <summary>
        /// A value of 1 stores the prompt text and 1 in OQQOCODDQC. Any other value is handed to
        /// ODQQOCOCCQ.OOCDCQQCDQ.
        /// </summary>
        public static void OOCDCQQCDQ(int ODOCCDCDCO)
        {
            if (ODOCCDCDCO == 1)
            {
                OQQOCODDQC.OCQOCCODQO = ODCCCCQCQD;
                OQQOCODDQC.ODDOQCDCOO = ODOCCDCDCO;
            }
            else
            {
                ODQQOCOCCQ.OOCDCQQCDQ(ODOCCDCDCO);
            }
            // Both branches end by zeroing ODQQOCOCCQ.OCQOOOOQDD.
            ODQQOCOCCQ.OCQOOOOQDD = 0;
        }


        /// <summary>
        /// Sends c as username, d as email and e as serial. It returns the server's first reply
        /// line, or "connec" if any exception is thrown.
        /// </summary>
        public static string OODCCCQDCO(string c, string d, string e)
        {
            string r = "";

            // Only spaces are escaped as %20. Every other character goes into the query unchanged.
            string a = c.Replace(" ", "%20");
            string b = d.Replace(" ", "%20");
            string j = e.Replace(" ", "%20");

            // The machine name is sent as the hardware id without any escaping.
            string str = "http://registration.example/temp/registerpiv2_temp.php?username=" + a + "&email=" + b + "&serial=" + j + "&hardwareid=" + Environment.MachineName + "&flag=true";

            try
            {
                System.Net.WebClient wb = new System.Net.WebClient();

                Stream stream = wb.OpenRead(str);
                StreamReader read = new StreamReader(stream);
                r = read.ReadLine();

                // Replies "0" to "3", "5" and "6" each show their own problem dialog and return
                // the code. "4" is the success case.
                if (r == "0")
                {
                    EditorUtility.DisplayDialog("Registration", "There was a problem with your registration.\r\n\r\nPlease enter your name!", "Close");
                    return r;
                }
                else if (r == "1")
                {
                    EditorUtility.DisplayDialog("Registration", "There was a problem with your registration.\r\n\r\nPlease enter your email!", "Close");
                    return r;
                }
                else if (r == "2")
                {
                    EditorUtility.DisplayDialog("Registration", "There was a problem with your registration.\r\n\r\nNo matching serial found!", "Close");
                    return r;
                }
                else if (r == "3")
                {
                    EditorUtility.DisplayDialog("Registration", "There was a problem with your registration.\r\n\r\nPlease contact us if the error persists!", "Close");
                    return r;
                }
                else if (r == "4")
                {
                    // On success, the code resets EasyRoads3Dv3Editor1.ssssss to 0 and passes 4 to
                    // OQQOCODDQC.OOCDCQQCDQ before showing the thanks dialog.
                    EasyRoads3Dv3Editor1.ssssss = 0;
                    OQQOCODDQC.OOCDCQQCDQ(int.Parse(r));

                    EditorUtility.DisplayDialog("Registration", "Thank you for registering your copy of EasyRoads3Dv3!\n\nPlease save your scene and restart Unity first before you continue...", "Close");
                    return r;
                }
                else if (r == "5")
                {
                    EditorUtility.DisplayDialog("Registration", "There was a problem with your registration.\r\n\r\nOnly 2 machines supported per license!", "Close");
                    return r;
                }
                else if (r == "6")
                {
                    EditorUtility.DisplayDialog("Registration", "The serial is case sensitive, Please type all alphabetical characters in capitals!", "Close");
                    return r;
                }

                // Any other reply, including null from an empty response, shows the
                // connection-failure dialog but still returns the raw reply.
                EditorUtility.DisplayDialog("Registration", "Could not connect to server! Please try again. If the problem persists you may try again later.\r\n\r\n", "Close");

                return r;
            }
            catch (Exception)
            {
                EditorUtility.DisplayDialog("Registration", "Could not connect to server! Please try again. If the problem persists you may try again later.\r\n\r\n", "Close");
                // This marker lets callers tell an exception apart from a server code.
                r = "connec";
                return r;
            }
        }

        /// <summary>
        /// Returns exactly what OQQOCODDQC0.OOCQCDDQDQ(num) returns.
        /// </summary>
        public static bool OCDCCDOOOC(string num)
        {
            if (!OQQOCODDQC0.OOCQCDDQDQ(num))
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// For every detail prototype, zeroes detail cells where heightData or indentHeightData is
        /// above 0. Both arrays must be at least detailResolution in each dimension, so a
        /// detailResolution of 512 needs at least 512×512.
        /// </summary>
        public static void OOCQQQCCOO(ref TerrainData terrainInfo, float[,] heightData, float[,] indentHeightData)
        {
            int dcnt = 0;
            for (int a = 0; a < terrainInfo.detailPrototypes.Length; a++)
            {
                // Each layer is read whole, as detailResolution × detailResolution cells.
                int[,] detailData = terrainInfo.GetDetailLayer(0, 0, terrainInfo.detailResolution, terrainInfo.detailResolution, a);
                for (int z = 0; z < terrainInfo.detailResolution; z++)
                {
                    for (int x = 0; x < terrainInfo.detailResolution; x++)
                    {
                        if (detailData[x, z] != 0)
                        {
                            if (heightData[z, x] > 0 || indentHeightData[z, x] > 0)
                            {
                                detailData[x, z] = 0;
                                dcnt++;
                            }
                        }
                    }
                }
                // Each edited layer is written back before the next prototype is processed.
                terrainInfo.SetDetailLayer(0, 0, a, detailData);
            }
        }
    }
}
