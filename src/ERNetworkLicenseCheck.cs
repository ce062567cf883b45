/*
 * Editor helpers for licence and version checks. StartVersionCheck runs ReadVersionInfo on a new
 * thread, which opens the address held in OQQQOCOCCD.ODQCCOCOQO and logs the first line returned.
 * CheckSerial sends OQQQOCOCCD.OCQQOCDQOD, the machine name and a version value. It splits the
 * first reply line on '|', stores the second field in versionUpdate and dispatches on the first
 * field. The remaining methods split text into four private fields or forward fixed arguments and
 * array entries to static members of other classes.
 */
using UnityEngine;
using UnityEditor;

using System;
using System.Xml.Serialization;
using System.IO;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor {
    public class ERNetworkLicenseCheck : MonoBehaviour {
        
        
        private static string partOne;
        private static string partTwo;
        private static string partThree;
        private static string partFour;
        public static void StartVersionCheck() {

            // The thread is started and never joined, so the editor does not wait on the network
            // and the result only reaches the log.
            System.Threading.Thread thread = new System.Threading.Thread(ReadVersionInfo);
            thread.Start();
        }

        public static void ReadVersionInfo() {
            string version = OQQQOCOCCD.ODQCCOCOQO;
            System.Net.WebClient wc = new System.Net.WebClient();

            try {
                // A WebException from opening or reading is caught and ignored; other exception
                // types are not caught here.
                var streamz = wc.OpenRead(version);
                var readingz = new System.IO.StreamReader(streamz);
                string answerz = "";
                answerz = readingz.ReadLine();
                Debug.Log(answerz);
                streamz.Close();
            } catch (System.Net.WebException) {

            }

        }

        /// <summary>
        /// ProcessData passes through PassData to SplitData and returns the input unchanged; its
        /// only effect is to fill the four part fields.
        /// </summary>
        public static string ProcessData(string data) {
            string result = PassData(data);
            return result;
        }

        public static string PassData(string data) {
            string result = SplitData(data);
            return result;
        }

        public static string SplitData(string data) {

            string source = data;

            // For example, "a|b|c|d|e" gives five fields and only the first four are kept. Fewer
            // than four fields makes StoreParts throw IndexOutOfRangeException.
            string[] parts = source.Split('|');
            StoreParts(parts, data);
            return data;
        }

        public static void StoreParts(String[] parts, string source) {

            partOne = parts[0];
            partTwo = parts[1];
            partThree = parts[2];
            partFour = parts[3];

        }

        public static void Initialize() {
#pragma warning disable
            ODQDQQQOQD.OOQDCCCQOC();
#pragma warning restore
        }

        public static void SetKey() {
#pragma warning disable
            ODQDQQQOQD.OQDDCDODOO("key", "ER");
#pragma warning restore
        }

        public static void SetVersion() {
#pragma warning disable
            OQQQOCOCCD0.OQDDCDODOO("my", "Ver");
#pragma warning restore
        }

        public static void SetMode(int mode) {
#pragma warning disable
            if (mode == 3) {
                // Mode 3 copies OQQQOCOCCD0.OQCCDDOQQQ into the field that ReadVersionInfo later
                // opens, and records the mode. Every other mode is forwarded.
                OQQQOCOCCD.ODQCCOCOQO = OQQQOCOCCD0.OQCCDDOQQQ;
                OQQQOCOCCD.ODDDQQCQCD = mode;
            } else {
                ODQDQQQOQD.OOCCQDDQQC(mode);
            }
#pragma warning restore
        }

        public static void CheckSerial() {
            // The query carries the s, hid and version parameters; hid is the machine name from
            // System.Environment.
            string query = "http://licensing.example/temp/testv3new.php?s=" + OQQQOCOCCD.OCQQOCDQOD + "&hid=" + System.Environment.MachineName + "&version=" + OCCCDQOCQO.version;


            try {
                System.Net.WebClient wc = new System.Net.WebClient();
                var stream = wc.OpenRead(query);
                var reading = new System.IO.StreamReader(stream);
                string answer = "";
                answer = reading.ReadLine();
                // A reply of "3|x" sets versionUpdate to "x" and answer to "3", which calls
                // SetKey. A reply without '|' leaves versionUpdate unchanged. An empty reply makes
                // ReadLine return null, and Split then throws an exception that the WebException
                // handler does not catch.
                string[] answerz = answer.Split('|');
                if (answerz.Length > 1) versionUpdate = answerz[1];
                answer = answerz[0];

                // Codes 3, 11 and 18 all call SetKey, and 4, 17 and 20 share one handler. Codes 5,
                // 8, 13, 16 and 21 close the stream and return early. An unmatched answer only
                // closes the stream.
                if (answer == "0") OCCQDQDCOC.OQQDDCQDCC();
                else if (answer == "1") ODQDQQQOQD.OQQDDCQDCC();
                else if (answer == "2") OCOODOCCOQ.OQQDDCQDCC();
                else if (answer == "3") SetKey();
                else if (answer == "4") OCCQDQDCOC.OQDDDDCDQC(answer);
                else if (answer == "5") { stream.Close(); return; }
                else if (answer == "6") OCOCDOQODD.ODCQCQOQCD(answer);
                else if (answer == "7") OQQQOCOCCD0.OOQCDOOCCQ(answer);
                else if (answer == "8") { stream.Close(); return; }
                else if (answer == "9") OCOODOCCOQ.OQQDDCQDCC();
                else if (answer == "10") OQQQOCOCCD.ODQODCCDDO(answer);
                else if (answer == "11") SetKey();
                else if (answer == "12") OCCCDQOCQO.OQQDDCQDCC();
                else if (answer == "13") { stream.Close(); return; }
                else if (answer == "14") OQQQOCOCCD0.ODDQCDQQQO(answer);
                else if (answer == "15") ODQDQQQOQD.ODOCOCOOCC(answer);
                else if (answer == "16") { stream.Close(); return; }
                else if (answer == "17") OCCQDQDCOC.OQDDDDCDQC(answer);
                else if (answer == "18") SetKey();
                else if (answer == "19") ODQDQQQOQD.OOQCDCQOQQ(answer);
                else if (answer == "20") OCCQDQDCOC.OQDDDDCDQC(answer);
                else if (answer == "21") { stream.Close(); return; }
                else if (answer == "22") OCOCDOQODD.ODCQCQOQCD(answer);
                else if (answer == "23") ODQDQQQOQD.OQQDDCQDCC();



                stream.Close();
            } catch (System.Net.WebException) {
                // Failing to reach the server runs OQQQOCOCCD.OQCDCODDQD instead of any reply
                // handler.
                OQQQOCOCCD.OQCDCODDQD();
            }

        }





        public static void AssignValues() {
            // Copies indices 0 to 9 in order, so OCQCDCOCDC.ODCDDDOOQQ needs at least ten entries.
            OQQQOCOCCD0.myOQDOQCQDDD = OCQCDCOCDC.ODCDDDOOQQ[0];
            OQQQOCOCCD0.myOQCQOCCOCD = OCQCDCOCDC.ODCDDDOOQQ[1];
            OQQQOCOCCD0.myOOQQQOCDDQ = OCQCDCOCDC.ODCDDDOOQQ[2];
            OQQQOCOCCD0.myOOCQOQQOOD = OCQCDCOCDC.ODCDDDOOQQ[3];
            OQQQOCOCCD0.OODQOCQDOC = OCQCDCOCDC.ODCDDDOOQQ[4];
            OQQQOCOCCD0.OQCQOQCODC = OCQCDCOCDC.ODCDDDOOQQ[5];
            OQQQOCOCCD0.OQOQQODOOC = OCQCDCOCDC.ODCDDDOOQQ[6];
            OQQQOCOCCD0.OQOCQOCCOO = OCQCDCOCDC.ODCDDDOOQQ[7];
            OQQQOCOCCD0.OOOQCQOCCO = OCQCDCOCDC.ODCDDDOOQQ[8];
            OQQQOCOCCD0.myOQDOQCQDDD0 = OCQCDCOCDC.ODCDDDOOQQ[9];
        }
        public static string NoSerialMessage = "No matching serial found!";

        /// <summary>
        /// Holds 36 characters: the digits followed by the uppercase letters A to Z.
        /// </summary>
        public static string SerialCharacters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        /// <summary>
        /// Holds the text after the first '|' of the latest CheckSerial reply and stays empty until
        /// a reply carries one.
        /// </summary>
        public static string versionUpdate = "";
    }
}
