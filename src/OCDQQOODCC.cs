/*
 * Holds shared static tables and values for a name-and-key routine, plus a terrain helper that
 * removes trees. A '|'-separated string is split and its first four pieces are stored. A flag
 * value picks one of six fixed sets of fifteen integer arrays to append to a shared list. Another
 * routine cuts a name to six characters, hands it on, copies one integer into matching fields on
 * several classes and then calls a method on one of them. A background thread reads and logs a
 * single line from a URL, and a terrain method drops every tree standing where either height map
 * is nonzero.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using UnityEngine;
namespace EasyRoads3Dv3Editor
{
    public class OCDQQOODCC : MonoBehaviour
    {
        /// <summary>
        /// Shared list that OQQODOQQOQ appends to. Nothing in this class clears it, so a second
        /// call with the same flag adds the same fifteen arrays again after the first set.
        /// </summary>
        public static ArrayList OCCCDCODDQ = new ArrayList();
        public static int[] OQQQQCQQDD;
        public static int[] ODCODCQQOC;
        public static int[] OQQQDDQQQQ;
        public static int[] OODDDDCDQC;
        public static int[] OCDQDDOCCO;
        public static int[] OOCQOOQOQC;
        public static int[] ODDCDQDQQO;
        public static int[] OCODDCDDOQ;
        public static int[] OODCOOCCDQ;
        public static int[] OQQQQCQQDD0 = null;
        public static int[] OQQQQCQQDD1 = null;
        public static int[] OQQQQCQQDD2 = null;
        public static int[] OQQQQCQQDD3 = null;
        public static int[] OQQQQCQQDD4 = null;
        public static int[] OQQQQCQQDD5 = null;
        /// <summary>
        /// Default prompt text, held in a public static field that other code can overwrite.
        /// </summary>
        public static string ODCCCCQCQD = "Please enter your name!";
        public static string[] OQDCQCQCOD = new string[10];
        public static float ODQDOQQCQD = 0f;
        /// <summary>
        /// The four keyPart fields are filled in order from the first four '|'-separated pieces
        /// that ODDQCQDDOQ(string[], string) receives.
        /// </summary>
        private static string keyPart1;
        private static string keyPart2;
        private static string keyPart3;
        private static string keyPart4;
        /// <summary>
        /// Receives the same value that ODQDDDQCCC copies into the OCQOOOOQDD2 to OCQOOOOQDD5
        /// fields on other classes.
        /// </summary>
        public static int OCQOOOOQDD1 = 0;
        public static int ODQOODQDCO = 0;
        public static int ODDDQDOQQO = 0;
        public static int OOCCDCDDQO = 0;
        public static int OCDQCOCQOD = 0;
        public static int OCDCOQQOQC = 0;
        public static int OQOQOOQDOQ = 0;
        /// <summary>
        /// Per-row column choices read by ODOCQCOCDD. Entry i picks the element taken from row i,
        /// so it must be at least as long as OODOOODDQO.OCCCDCODDQ when that method runs past its
        /// early return.
        /// </summary>
        public static int[] OQOODDDCQQ = null;
        public static string OODQCOOQOO = null;

        /// <summary>
        /// Starts OQCCCDCODO on a new thread and returns at once, so the caller does not wait for
        /// the network read. A new Thread is a foreground thread by default.
        /// </summary>
        public static void ODDQCQDDOQ()
        {
            var thread = new System.Threading.Thread(OQCCCDCDQO);
            thread.Start();
        }

        public static void OQCCCDCDQO()
        {
            // The address comes from another class at the moment the thread runs, not when
            // ODDQCQDDOQ was called.
            string url = OQQOCODDQC.OCQOCCODQO;
            try
            {
                // Reads only the first line of the response and writes it to the Unity log from
                // the worker thread.
                WebClient wc = new WebClient();
                Stream xmlStream = wc.OpenRead(url);
                StreamReader sr = new StreamReader(xmlStream);
                string contents = "";
                contents = sr.ReadLine();
                Debug.Log(contents);
                xmlStream.Close();
            }
            catch (WebException)
            {
            }
        }
        /// <summary>
        /// Passes its argument through ODDQQQDCOC and then OQOOOCCQOQ. The caller gets the same
        /// string back, and the real effect is that the key parts are stored.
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
            // Splits the input and stores its pieces, then returns the input unchanged. A null
            // input throws NullReferenceException at the Split call.
            string result = ODODOCCDOD;
            string[] split = null;
            // Example: "a|b|c|d|e" gives five pieces, and only "a" to "d" are kept. An input with
            // fewer than three '|' characters gives fewer than four pieces and makes the next call
            // throw IndexOutOfRangeException.
            split = result.Split('|');
            ODDQCQDDOQ(split, ODODOCCDOD);
            return ODODOCCDOD;
        }
        /// <summary>
        /// Shares its name with the parameterless thread starter above. The string[] and string
        /// parameters select this overload, which copies entries 0 to 3 into keyPart1 to keyPart4.
        /// </summary>
        public static void ODDQCQDDOQ(string[] ODQQDQCOCQ, string OCDDCQQQCO)
        {
            keyPart1 = ODQQDQCOCQ[0];
            keyPart2 = ODQQDQCOCQ[1];
            keyPart3 = ODQQDQCOCQ[2];
            keyPart4 = ODQQDQCOCQ[3];
        }
		public static void OCCDDQQCCO()
        {
            OOQQDDOQDO.OQDQQQOOOO("ER", "Key");
        }
        /// <summary>
        /// Matches useValue exactly against six constants and appends the fifteen arrays of the
        /// matching branch to OCCCDCODDQ. Example: 0x200 (512) adds the third set and raises Count
        /// by 15. Any other value adds nothing.
        /// </summary>
        public static void OQQODOQQOQ(int useValue)
        {
            if (useValue == 0x80)
            {
                OCCCDCODDQ.Add(new int[] { 1, 2, 7, 15, 8, 3, 5, 6, 19, 17, 10, 4, 0, 12, 13, 18, 16, 9, 11, 14 });
                OCCCDCODDQ.Add(new int[] { 14, 0, 5, 6, 16, 19, 7, 13, 9, 4, 15, 17, 11, 2, 8, 3, 18, 12, 10, 1 });
                OCCCDCODDQ.Add(new int[] { 13, 3, 1, 0, 16, 12, 7, 17, 5, 4, 6, 19, 15, 14, 9, 10, 8, 18, 11, 2 });
                OCCCDCODDQ.Add(new int[] { 3, 13, 12, 19, 4, 16, 10, 6, 15, 1, 18, 5, 7, 17, 14, 8, 0, 11, 9, 2 });
                OCCCDCODDQ.Add(new int[] { 0, 18, 14, 16, 10, 15, 2, 13, 9, 12, 1, 5, 3, 7, 11, 17, 6, 4, 19, 8 });
                OCCCDCODDQ.Add(new int[] { 11, 1, 16, 9, 0, 13, 14, 12, 17, 6, 5, 19, 2, 4, 15, 18, 8, 10, 3, 7 });
                OCCCDCODDQ.Add(new int[] { 17, 9, 18, 14, 3, 1, 12, 10, 4, 0, 2, 19, 6, 5, 11, 7, 8, 16, 13, 15 });
                OCCCDCODDQ.Add(new int[] { 16, 1, 8, 18, 5, 7, 3, 4, 13, 10, 11, 17, 19, 15, 2, 12, 9, 14, 6, 0 });
                OCCCDCODDQ.Add(new int[] { 18, 11, 14, 13, 19, 7, 0, 10, 2, 17, 16, 6, 8, 12, 4, 9, 15, 1, 3, 5 });
                OCCCDCODDQ.Add(new int[] { 12, 16, 13, 18, 5, 8, 0, 14, 2, 1, 10, 3, 7, 9, 15, 4, 6, 17, 19, 11 });
                OCCCDCODDQ.Add(new int[] { 19, 15, 3, 4, 11, 6, 8, 9, 16, 10, 0, 7, 1, 5, 18, 14, 12, 17, 2, 13 });
                OCCCDCODDQ.Add(new int[] { 0, 8, 9, 10, 12, 15, 1, 17, 19, 4, 7, 18, 2, 11, 3, 16, 14, 5, 6, 13 });
                OCCCDCODDQ.Add(new int[] { 0, 14, 2, 12, 4, 5, 19, 13, 9, 6, 1, 7, 16, 3, 11, 18, 17, 15, 10, 8 });
                OCCCDCODDQ.Add(new int[] { 8, 13, 2, 4, 12, 7, 19, 10, 9, 3, 11, 16, 5, 1, 18, 15, 6, 17, 14, 0 });
                OCCCDCODDQ.Add(new int[] { 0, 9, 7, 5, 1, 14, 6, 8, 4, 11, 15, 16, 3, 13, 19, 10, 12, 2, 18, 17 });
            }
            else if (useValue == 0x100)
            {
                OCCCDCODDQ.Add(new int[] { 11, 13, 6, 3, 9, 10, 0, 14, 19, 1, 7, 2, 12, 4, 8, 16, 5, 17, 15, 18 });
                OCCCDCODDQ.Add(new int[] { 15, 10, 0, 14, 6, 1, 17, 11, 7, 2, 19, 3, 16, 4, 13, 18, 8, 12, 9, 5 });
                OCCCDCODDQ.Add(new int[] { 1, 18, 6, 11, 17, 2, 8, 12, 9, 3, 15, 0, 5, 16, 19, 14, 10, 13, 7, 4 });
                OCCCDCODDQ.Add(new int[] { 7, 14, 13, 17, 10, 18, 12, 6, 16, 3, 8, 0, 9, 15, 4, 1, 11, 2, 5, 19 });
                OCCCDCODDQ.Add(new int[] { 11, 16, 7, 0, 18, 17, 13, 6, 5, 1, 15, 4, 8, 9, 3, 10, 19, 14, 12, 2 });
                OCCCDCODDQ.Add(new int[] { 9, 15, 16, 5, 10, 14, 6, 12, 18, 11, 2, 1, 4, 19, 8, 17, 0, 13, 7, 3 });
                OCCCDCODDQ.Add(new int[] { 9, 10, 4, 6, 8, 7, 17, 19, 5, 15, 0, 3, 1, 14, 13, 2, 12, 11, 16, 18 });
                OCCCDCODDQ.Add(new int[] { 9, 5, 3, 16, 13, 19, 12, 10, 18, 17, 1, 8, 2, 4, 11, 14, 15, 7, 0, 6 });
                OCCCDCODDQ.Add(new int[] { 11, 1, 2, 8, 7, 5, 3, 13, 17, 6, 9, 0, 12, 18, 10, 16, 14, 15, 4, 19 });
                OCCCDCODDQ.Add(new int[] { 10, 11, 9, 14, 13, 5, 19, 1, 16, 0, 2, 4, 17, 12, 3, 6, 18, 15, 8, 7 });
                OCCCDCODDQ.Add(new int[] { 12, 4, 9, 19, 16, 7, 18, 1, 10, 11, 6, 5, 8, 17, 15, 13, 0, 14, 2, 3 });
                OCCCDCODDQ.Add(new int[] { 0, 9, 18, 14, 6, 2, 4, 17, 7, 3, 13, 8, 19, 11, 1, 15, 5, 16, 12, 10 });
                OCCCDCODDQ.Add(new int[] { 5, 18, 19, 2, 1, 0, 6, 9, 3, 10, 17, 16, 7, 4, 14, 13, 15, 12, 11, 8 });
                OCCCDCODDQ.Add(new int[] { 0, 11, 9, 16, 19, 4, 18, 10, 2, 1, 8, 5, 17, 6, 14, 7, 13, 15, 12, 3 });
                OCCCDCODDQ.Add(new int[] { 14, 4, 10, 5, 13, 6, 17, 18, 8, 9, 12, 0, 3, 15, 16, 2, 7, 11, 1, 19 });
            }
            else if (useValue == 0x200)
            {
                OCCCDCODDQ.Add(new int[] { 18, 19, 6, 15, 13, 9, 4, 8, 5, 11, 7, 2, 0, 10, 1, 17, 14, 16, 3, 12 });
                OCCCDCODDQ.Add(new int[] { 0, 5, 4, 12, 6, 14, 13, 16, 8, 19, 18, 7, 2, 3, 11, 9, 15, 1, 17, 10 });
                OCCCDCODDQ.Add(new int[] { 11, 0, 1, 8, 17, 6, 19, 10, 4, 18, 14, 16, 2, 5, 7, 13, 15, 3, 9, 12 });
                OCCCDCODDQ.Add(new int[] { 13, 19, 17, 4, 2, 5, 18, 11, 1, 12, 16, 7, 8, 15, 10, 3, 0, 9, 6, 14 });
                OCCCDCODDQ.Add(new int[] { 13, 18, 5, 12, 6, 19, 1, 15, 11, 14, 9, 2, 4, 0, 16, 17, 10, 8, 3, 7 });
                OCCCDCODDQ.Add(new int[] { 14, 3, 11, 10, 1, 18, 12, 16, 15, 9, 8, 19, 17, 6, 2, 0, 7, 5, 13, 4 });
                OCCCDCODDQ.Add(new int[] { 6, 1, 11, 16, 7, 9, 3, 14, 0, 8, 19, 13, 2, 15, 10, 18, 5, 4, 17, 12 });
                OCCCDCODDQ.Add(new int[] { 5, 4, 19, 16, 18, 1, 10, 14, 17, 15, 11, 2, 12, 8, 3, 7, 6, 0, 9, 13 });
                OCCCDCODDQ.Add(new int[] { 9, 14, 12, 3, 16, 11, 19, 10, 15, 13, 5, 18, 0, 1, 17, 4, 6, 2, 7, 8 });
                OCCCDCODDQ.Add(new int[] { 5, 4, 8, 0, 19, 15, 17, 13, 14, 16, 10, 3, 2, 18, 9, 1, 6, 11, 12, 7 });
                OCCCDCODDQ.Add(new int[] { 5, 18, 1, 13, 19, 14, 3, 6, 9, 17, 8, 10, 0, 15, 11, 12, 16, 2, 4, 7 });
                OCCCDCODDQ.Add(new int[] { 13, 19, 14, 11, 1, 15, 16, 3, 18, 6, 8, 2, 10, 17, 5, 4, 12, 9, 7, 0 });
                OCCCDCODDQ.Add(new int[] { 11, 5, 16, 8, 0, 17, 3, 13, 2, 15, 10, 9, 12, 7, 6, 1, 18, 19, 14, 4 });
                OCCCDCODDQ.Add(new int[] { 12, 13, 11, 2, 6, 17, 7, 3, 16, 1, 5, 8, 15, 9, 18, 4, 0, 14, 19, 10 });
                OCCCDCODDQ.Add(new int[] { 15, 4, 1, 2, 0, 10, 16, 8, 6, 18, 5, 13, 12, 11, 7, 17, 19, 14, 3, 9 });
            }
            else if (useValue == 0x400)
            {
                OCCCDCODDQ.Add(new int[] { 17, 9, 14, 7, 3, 16, 19, 0, 18, 2, 8, 15, 5, 13, 10, 1, 12, 11, 4, 6 });
                OCCCDCODDQ.Add(new int[] { 7, 19, 10, 11, 8, 1, 4, 16, 0, 18, 15, 12, 3, 9, 13, 17, 5, 2, 6, 14 });
                OCCCDCODDQ.Add(new int[] { 2, 19, 1, 9, 16, 18, 13, 6, 15, 4, 0, 17, 7, 10, 12, 14, 8, 5, 3, 11 });
                OCCCDCODDQ.Add(new int[] { 8, 6, 10, 18, 19, 12, 4, 5, 7, 1, 11, 2, 13, 16, 17, 15, 9, 0, 3, 14 });
                OCCCDCODDQ.Add(new int[] { 5, 18, 10, 19, 2, 3, 1, 14, 17, 16, 4, 8, 7, 6, 15, 11, 12, 9, 13, 0 });
                OCCCDCODDQ.Add(new int[] { 16, 15, 17, 5, 9, 0, 13, 19, 7, 4, 6, 8, 14, 18, 3, 12, 1, 11, 2, 10 });
                OCCCDCODDQ.Add(new int[] { 14, 1, 0, 18, 2, 17, 10, 19, 4, 8, 12, 9, 6, 7, 13, 16, 5, 11, 15, 3 });
                OCCCDCODDQ.Add(new int[] { 5, 8, 12, 6, 11, 18, 15, 9, 19, 13, 0, 10, 2, 1, 16, 3, 14, 4, 7, 17 });
                OCCCDCODDQ.Add(new int[] { 4, 3, 6, 14, 18, 2, 5, 15, 19, 8, 10, 16, 1, 11, 9, 7, 13, 0, 12, 17 });
                OCCCDCODDQ.Add(new int[] { 13, 17, 14, 16, 1, 12, 10, 7, 11, 0, 19, 15, 6, 3, 5, 9, 8, 4, 2, 18 });
                OCCCDCODDQ.Add(new int[] { 13, 5, 4, 18, 19, 14, 11, 7, 0, 12, 3, 15, 9, 1, 6, 2, 17, 8, 10, 16 });
                OCCCDCODDQ.Add(new int[] { 9, 5, 3, 19, 15, 8, 10, 16, 0, 11, 1, 2, 13, 4, 7, 17, 6, 14, 12, 18 });
                OCCCDCODDQ.Add(new int[] { 14, 18, 12, 11, 4, 5, 7, 1, 2, 15, 19, 6, 9, 17, 10, 16, 13, 0, 8, 3 });
                OCCCDCODDQ.Add(new int[] { 5, 15, 14, 6, 16, 7, 1, 8, 10, 0, 12, 9, 4, 17, 19, 2, 13, 11, 3, 18 });
                OCCCDCODDQ.Add(new int[] { 4, 11, 2, 8, 16, 13, 18, 7, 10, 5, 19, 0, 3, 15, 9, 12, 1, 17, 14, 6 });
            }
            else if (useValue == 0x800)
            {
                OCCCDCODDQ.Add(new int[] { 6, 12, 7, 9, 11, 10, 19, 14, 1, 0, 15, 13, 17, 2, 4, 3, 8, 16, 18, 5 });
                OCCCDCODDQ.Add(new int[] { 18, 15, 10, 12, 0, 11, 9, 6, 2, 4, 17, 3, 16, 13, 5, 19, 1, 7, 8, 14 });
                OCCCDCODDQ.Add(new int[] { 19, 17, 8, 3, 0, 11, 10, 15, 7, 6, 13, 16, 9, 5, 2, 14, 1, 4, 18, 12 });
                OCCCDCODDQ.Add(new int[] { 17, 19, 1, 6, 0, 13, 12, 7, 10, 14, 15, 9, 16, 5, 2, 8, 18, 3, 4, 11 });
                OCCCDCODDQ.Add(new int[] { 1, 6, 19, 15, 3, 0, 4, 2, 7, 17, 12, 16, 5, 10, 13, 11, 18, 9, 14, 8 });
                OCCCDCODDQ.Add(new int[] { 14, 16, 15, 17, 5, 3, 7, 9, 6, 10, 13, 0, 8, 4, 1, 12, 11, 18, 19, 2 });
                OCCCDCODDQ.Add(new int[] { 7, 4, 0, 15, 2, 5, 14, 13, 6, 11, 3, 17, 10, 9, 12, 18, 19, 8, 1, 16 });
                OCCCDCODDQ.Add(new int[] { 12, 4, 19, 16, 11, 2, 1, 18, 9, 8, 6, 15, 5, 7, 13, 0, 3, 17, 10, 14 });
                OCCCDCODDQ.Add(new int[] { 5, 6, 9, 17, 18, 8, 13, 16, 12, 10, 7, 4, 14, 3, 11, 1, 0, 19, 2, 15 });
                OCCCDCODDQ.Add(new int[] { 19, 8, 2, 5, 6, 9, 1, 10, 17, 13, 4, 11, 16, 12, 14, 3, 18, 0, 7, 15 });
                OCCCDCODDQ.Add(new int[] { 13, 11, 12, 5, 14, 6, 0, 2, 8, 4, 1, 19, 16, 7, 17, 9, 3, 10, 15, 18 });
                OCCCDCODDQ.Add(new int[] { 13, 17, 16, 8, 9, 5, 2, 15, 19, 11, 0, 1, 6, 14, 4, 18, 3, 7, 10, 12 });
                OCCCDCODDQ.Add(new int[] { 18, 2, 3, 16, 19, 12, 4, 14, 6, 15, 13, 1, 10, 0, 11, 7, 9, 17, 5, 8 });
                OCCCDCODDQ.Add(new int[] { 8, 7, 9, 19, 18, 14, 11, 13, 10, 1, 0, 17, 12, 6, 4, 5, 16, 2, 15, 3 });
                OCCCDCODDQ.Add(new int[] { 1, 15, 2, 16, 17, 5, 14, 8, 3, 11, 7, 9, 19, 18, 6, 13, 12, 4, 0, 10 });
            }
            else if (useValue == 4196)
            {
                OCCCDCODDQ.Add(new int[] { 11, 15, 17, 13, 16, 2, 7, 9, 8, 19, 18, 14, 4, 5, 10, 1, 0, 3, 6, 12 });
                OCCCDCODDQ.Add(new int[] { 4, 1, 5, 14, 18, 6, 0, 9, 13, 10, 15, 11, 16, 17, 7, 2, 8, 12, 3, 19 });
                OCCCDCODDQ.Add(new int[] { 16, 2, 13, 8, 10, 15, 18, 5, 11, 9, 3, 1, 19, 6, 14, 4, 12, 7, 17, 0 });
                OCCCDCODDQ.Add(new int[] { 0, 3, 19, 8, 6, 9, 5, 7, 15, 14, 1, 4, 11, 13, 2, 17, 18, 10, 12, 16 });
                OCCCDCODDQ.Add(new int[] { 9, 7, 2, 1, 6, 3, 18, 15, 8, 17, 11, 10, 19, 13, 12, 4, 14, 5, 0, 16 });
                OCCCDCODDQ.Add(new int[] { 6, 7, 2, 13, 16, 10, 19, 11, 8, 0, 9, 1, 12, 17, 14, 5, 15, 18, 3, 4 });
                OCCCDCODDQ.Add(new int[] { 2, 13, 14, 15, 9, 19, 7, 4, 8, 6, 3, 10, 16, 1, 18, 17, 12, 5, 11, 0 });
                OCCCDCODDQ.Add(new int[] { 7, 13, 16, 8, 3, 17, 9, 18, 11, 0, 14, 10, 15, 2, 12, 5, 4, 1, 6, 19 });
                OCCCDCODDQ.Add(new int[] { 4, 0, 18, 2, 3, 13, 7, 14, 5, 15, 19, 12, 9, 8, 11, 17, 1, 16, 10, 6 });
                OCCCDCODDQ.Add(new int[] { 1, 17, 13, 15, 10, 5, 14, 3, 16, 4, 11, 8, 9, 0, 19, 6, 18, 7, 12, 2 });
                OCCCDCODDQ.Add(new int[] { 10, 19, 16, 8, 6, 3, 5, 4, 7, 1, 2, 9, 17, 12, 11, 15, 18, 14, 13, 0 });
                OCCCDCODDQ.Add(new int[] { 1, 2, 17, 3, 0, 4, 5, 15, 11, 7, 18, 9, 10, 12, 16, 19, 14, 8, 13, 6 });
                OCCCDCODDQ.Add(new int[] { 3, 0, 5, 8, 19, 7, 1, 18, 16, 10, 12, 4, 11, 14, 6, 2, 15, 9, 13, 17 });
                OCCCDCODDQ.Add(new int[] { 1, 16, 2, 3, 19, 5, 0, 7, 17, 11, 8, 15, 18, 10, 12, 9, 13, 4, 14, 6 });
                OCCCDCODDQ.Add(new int[] { 6, 13, 14, 5, 18, 19, 17, 12, 1, 4, 2, 7, 16, 9, 11, 0, 15, 10, 8, 3 });
            }
        }
        /// <summary>
        /// Builds OOQQDDOQDO.OOQQODODDC by appending one element from each row of
        /// ODQQOCOCCQ.OQDQQQCDCD. Each element is chosen by the matching entry of OQOODDDCQQ, and
        /// the row count is taken from OODOOODDQO.OCCCDCODDQ.Length.
        /// </summary>
        public static void ODOCQCOCDD()
        {
            // A null first row ends the method before anything is appended, and OOQQODODDC keeps
            // its earlier value, even if that is null.
            if(ODQQOCOCCQ.OQDQQQCDCD[0] == null)
                return;
            for (int i = 0; i < OODOOODDQO.OCCCDCODDQ.Length; i++)
            {
                // Rows no longer than their own index are skipped. Example: for i = 2 with a
                // 20-entry row and OQOODDDCQQ[2] = 5, the text of row[2][5] is appended. String +=
                // treats a null left side as empty, so the first append turns null into text.
                if (ODQQOCOCCQ.OQDQQQCDCD[i].Length > i)
                    OOQQDDOQDO.OOQQODODDC += ODQQOCOCCQ.OQDQQQCDCD[i][OQOODDDCQQ[i]];
            }
            // Covers the case where every row was skipped. After the loop the field always holds a
            // string, at worst an empty one.
            if (OOQQDDOQDO.OOQQODODDC == null)
                OOQQDDOQDO.OOQQODODDC = string.Empty;
        }

        /// <summary>
        /// Cuts the name to at most six characters, passes it to OOQQDDOQDO.ODQDDDQCCC and then
        /// spreads one integer. A null argument throws at the Length check.
        /// </summary>
        public static void ODQDDDQCCC(string OOQQODODDC)
        {
            string name = OOQQODODDC;
            // Example: "ABCDEFGH" becomes "ABCDEF". Names of six characters or fewer pass through
            // unchanged.
            if (OOQQODODDC.Length > 6)
                name = name.Substring(0, 6);
            OOQQDDOQDO.ODQDDDQCCC(name);
            // Reads ODQQOCOCCQ.OCQOOOOQDD once and writes that value into five fields on five
            // classes, this class's OCQOOOOQDD1 included.
            int InputValue = ODQQOCOCCQ.OCQOOOOQDD;
            OQQOCODDQC0.OCQOOOOQDD5 = InputValue;
            OCOOQDDCOC.OCQOOOOQDD4 = InputValue;
            OODOOODDQO.OCQOOOOQDD3 = InputValue;
            ODOQODOQCD.OCQOOOOQDD2 = InputValue;
            OCQOOOOQDD1 = InputValue;
            // Runs after all five copies, so anything this call reads from those fields already
            // holds the new value.
            OODOOODDQO.OQQDDDDODC();
        }

        /// <summary>
        /// Keeps only the trees whose spot is zero in both height arrays and writes the shorter
        /// array back to terrainInfo.
        /// </summary>
        public static void OQCDQOQCOO(ref TerrainData terrainInfo, float[,] heightData, float[,] indentHeightData, int mapWidth, int mapHeight, int accuracy)
        {
            ArrayList list = new ArrayList();
            // Collects the kept trees in an ArrayList first, because the final count is only known
            // after every tree has been tested.
            for (int i = 0; i < terrainInfo.treeInstances.Length; i++)
            {
                TreeInstance item = terrainInfo.treeInstances[i];
                Vector3 position = item.position;
                // TreeInstance.position is normalized to the terrain's 0..1 range. Scaling by the
                // map size and rounding gives array indices, for example 0.5 × 512 = 256. A
                // position of exactly 1 gives index mapWidth or mapHeight, so both arrays need one
                // more entry than the map size in each direction.
                int x = Mathf.RoundToInt(position.x * mapWidth);
                int z = Mathf.RoundToInt(position.z * mapHeight);
                // A tree survives only when both arrays are exactly 0 at its cell. Any nonzero
                // value in either array removes the tree.
                if ((heightData[x, z] == 0f) && (indentHeightData[x, z] == 0f))
                {
                    list.Add(item);
                }
            }
            terrainInfo.treeInstances = new TreeInstance[list.Count];
            // ToArray with typeof(TreeInstance) builds a typed array from the boxed list items.
            // The change takes effect on the terrain only when this array is assigned back to
            // treeInstances.
            terrainInfo.treeInstances = (TreeInstance[])list.ToArray(typeof(TreeInstance));
        }
    }
}
