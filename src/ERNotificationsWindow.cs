/*
 * Shows an editor window with a header, three text lines, an image held by the ERModularBase
 * passed in, up to two link buttons, and "Remind Me Later" and "Close" buttons. SetContents has to
 * run before the first OnGUI, because drawing reads scr.infoTexture. The static instance is set in
 * the constructor and cleared in OnDestroy, so the Instance property creates a new window only
 * when none is live. The buttons decide which editor preferences are written when the window
 * closes.
 */
using System;
using UnityEngine;
using UnityEditor;
using Event = UnityEngine.Event;
using EasyRoads3Dv3;


namespace EasyRoads3Dv3Editor
{
    [Serializable]
    public class ERNotificationsWindow : EditorWindow
    {
        public static ERNotificationsWindow instance;


        Texture2D loadedTexture = null;

        public ERModularBase scr;

        public bool noShow = false;

        public string headerString = "Free Additional Assets Package";
        public string lineOne = "We hope you enjoy working with EasyRoads3Dv3 v3. An additional free package is waiting for you";
        public string lineTwo = "If you have any questions please let us know and please consider rating the tool on the Asset Store,";
        public string lineThree = "it will help us further develop the tool which will benefit all of us :)";

        public bool link1 = true;
        public string link1String = "Download Now";
        public string link1Link = "";

        public bool link2 = true;
        public string link2String = "Rate Now";
        public string link2Link = "";

        public string remindmeKey = "";



        /// <summary>
        /// The size limits are one pixel apart, which keeps the window at about 800 by 500 whatever
        /// the user drags.
        /// </summary>
        public ERNotificationsWindow()
        {
            instance = this;

            titleContent = new GUIContent("EasyRoads3Dv3 Notifications");
            position = new Rect(150, 150, 800, 500);
            minSize = new Vector2(799, 499);
            maxSize = new Vector2(800, 500);
        }




        public void OnEnable()
        {
        }

        /// <summary>
        /// "done" is stored under ERFreeAssetsDone only when noShow was set by a link button or by
        /// Close. "Remind Me Later" never sets noShow, so closing through it leaves that key alone.
        /// </summary>
        public void OnDestroy()
        {
            if (noShow)
            {
                UnityEditor.EditorPrefs.SetString("ERFreeAssetsDone", "done");
            }

            instance = null;
        }


        public static ERNotificationsWindow Instance
        {
            get
            {

                if (instance == null)

                    instance = ScriptableObject.CreateInstance<ERNotificationsWindow>();

                return instance;
            }
        }


        /// <summary>
        /// Splits str on "|", keeping empty entries, and reads entries 1 to 12 by position. Entry 1
        /// goes to scr.InitLoadImage, entries 6 and 9 turn a button on only when they are exactly
        /// "true", and entry 12 names the preference that "Remind Me Later" deletes. With fewer
        /// than 13 entries an IndexOutOfRangeException is thrown partway through, after the earlier
        /// fields have already been assigned. Example: "x|img|H|a|b|c|true|Get|u1|no|Rate|u2|k"
        /// shows only the "Get" button.
        /// </summary>
        public void SetContents(ERModularBase _scr, string str)
        {
            string a = str;

            string[] stringSeparators = new string[] { "|" };
            string[] txt;
            txt = a.Split(stringSeparators, StringSplitOptions.None);

            scr = _scr;
            string str1 = txt[1];
            scr.InitLoadImage(str1);

            headerString = txt[2];
            lineOne = txt[3];
            lineTwo = txt[4];
            lineThree = txt[5];

            if (txt[6] == "true") link1 = true; else link1 = false;
            link1String = txt[7];
            link1Link = txt[8];

            if (txt[9] == "true") link2 = true; else link2 = false;
            link2String = txt[10];
            link2Link = txt[11];

            remindmeKey = txt[12];


        }


        public void OnGUI()
        {


            if (loadedTexture != null)
            {
                Debug.Log("done" + loadedTexture.GetPixel(0, 0));
            }


            // Each row is a horizontal group with flexible space on both sides, which centres its
            // content. The image label is fixed at 750 by 250.
            GUI.enabled = true;
            GUILayout.Space(25);
            EditorGUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(headerString, EditorStyles.boldLabel);
            GUILayout.FlexibleSpace();
            EditorGUILayout.EndHorizontal();

            GUILayout.Space(15);
            EditorGUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(lineOne);
            GUILayout.FlexibleSpace();
            EditorGUILayout.EndHorizontal();

            GUILayout.Space(15);
            EditorGUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();

            GUIContent width = new GUIContent(scr.infoTexture);
            GUILayout.Label(width, GUILayout.Width(750), GUILayout.Height(250));
            GUILayout.FlexibleSpace();
            EditorGUILayout.EndHorizontal();
            GUILayout.Space(15);

            EditorGUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(lineTwo);
            GUILayout.FlexibleSpace();
            EditorGUILayout.EndHorizontal();
            EditorGUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(lineThree);
            GUILayout.FlexibleSpace();
            EditorGUILayout.EndHorizontal();

            GUILayout.Space(25);
            EditorGUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();

            // A link button sets noShow before opening its URL, so the window records its
            // preference when it is later destroyed.
            if (link1)
            {
                if (GUILayout.Button(link1String, GUILayout.Width(125)))
                {
                    noShow = true;
                    Application.OpenURL(link1Link);
                }
            }

            if (link2)
            {
                if (GUILayout.Button(link2String, GUILayout.Width(125)))
                {
                    noShow = true;
                    Application.OpenURL(link2Link);
                }
            }

            // Stores the current date minus six days, formatted month/day/year, under ERWelcome.
            // It then deletes the key named by remindmeKey and closes without setting noShow.
            if (GUILayout.Button("Remind Me Later", GUILayout.Width(125)))
            {
                DateTime newDate = DateTime.Now.AddDays(-6);
                EditorPrefs.SetString("ERWelcome", string.Format("{0:MM/dd/yyyy}", newDate));
                EditorPrefs.DeleteKey(remindmeKey);
                Close();

            }

            if (GUILayout.Button("Close", GUILayout.Width(125)))
            {
                noShow = true;
                Close();
            }

            GUILayout.FlexibleSpace();
            EditorGUILayout.EndHorizontal();
            GUILayout.Space(20);
        }
    }
}
