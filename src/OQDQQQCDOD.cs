/*
 * Static editor helpers for building road networks: an inspector panel that lists dynamic and
 * custom connection prefabs and attaches or inserts the chosen one at a selected road marker,
 * scene-view handles for crossing alignment, roundabout rotation and sidewalk toggles, road
 * splitting and marker trimming around an inserted crossing, prefab asset creation, and
 * maintenance passes over scene roads, terrains and side-object data. Selection state is shared
 * through static fields here and on ODQQCOQDQD, whose selected indices, loaded prefab object and
 * name lists link the panel to InsertConnection. The scene handlers work across two events: a
 * hover pass records the nearest handle in the static selection fields, and the next MouseDown
 * applies it. OQOQOQQDCC and ODQOCCOOCC read the static prefab that OCOOCOCOOO sets, so that
 * method must run first.
 */
using UnityEngine;
using UnityEditor;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using EasyRoads3Dv3;


  namespace EasyRoads3Dv3Editor
  {
    /// <summary>
    /// All members are static. Deriving from MonoBehaviour lets the code call Instantiate,
    /// DestroyImmediate and FindObjectsOfType without qualification, and no instance state is used.
    /// </summary>
    public class OQDQQQCDOD : MonoBehaviour
    {

        /// <summary>
        /// Index into ERCrossings.sidewalkControlPoints of the point found within 1 unit of hitPos
        /// during the last ERCrossings scene pass, or -1. The following MouseDown toggles that
        /// point's status.
        /// </summary>
        public static int     selectedSidewalkControlPoints = -1;
        /// <summary>
        /// Index into sidewalkControlElements of the nearest sidewalk handle found within 0.5 units
        /// in the last crossing scene pass, or -1. It is read on the next MouseDown and then reset.
        /// </summary>
        public static int     selectedSidewalkControlElement = -1;
        /// <summary>
        /// Which handle of that element is hovered: 0 for a centre handle, 1 for the left handle
        /// and 2 for the right handle, matching the handleInt values passed to OCCQDDDDOO. It is -1
        /// when nothing is hovered.
        /// </summary>
        public static int     selectedSidewalkControlInt = -1;
        /// <summary>
        /// Result of OCOOCOCOOO. It stays false until that method finds an element, or an opposite
        /// pair, with a matching shape count.
        /// </summary>
        public static bool    connectionMatches = false;
        /// <summary>
        /// Set back to true whenever the panel draws with a marker selected, and to false when that
        /// marker's end already holds a connection prefab.
        /// </summary>
        public static bool    attachPrefab = true;
        /// <summary>
        /// Prefab operated on by OCOOCOCOOO, OQOQOQQDCC and ODQOCCOOCC. Only OCOOCOCOOO assigns it,
        /// from scr.OQDOODDQCQScript.
        /// </summary>
        public static ERCrossingPrefabs prefab;








        /// <summary>
        /// Draws the connection prefab panel and acts on clicks in the same pass. With no usable
        /// marker selected it lists every dynamic and custom prefab, and picking one loads it into
        /// ODQQCOQDQD.OODQODQOQD for later placement. With a road marker selected it lists the Tmp
        /// name arrays instead, and picking one attaches the prefab at once. Returns false after a
        /// successful attach, or when the road selection is gone while those arrays are drawn, and
        /// true otherwise.
        /// </summary>
        public static bool OCQOODQDOC(ERModularBase scr,ODQQCOQDQD eScr)
        {
            bool retFlag = true;
            bool markerSelected = true;
            // Cleared at the start of every draw of this panel.
            ODQQCOQDQD.ODODDDOCOD = false;

            // Styles are built once and kept on the editor object. Assigning the string relies on
            // GUIStyle's implicit conversion, which looks the named style up in the current skin.
            // The toggled copy uses its pressed background in the normal state, so the selected
            // row looks held down.
            if(eScr.buttonStyleDefault == null)
            {
                eScr.buttonStyleDefault = "Button";
                eScr.buttonStyleToggled = new GUIStyle(eScr.buttonStyleDefault);
                eScr.buttonStyleToggled.normal.background = eScr.buttonStyleToggled.active.background;
            } 

            if(eScr.lockedstyle == null)
            {
                // Label style with a 3 pixel downward content offset, used for the small favourite
                // icon buttons so they line up with the taller text buttons beside them.
                eScr.lockedstyle = new GUIStyle(GUI.skin.label);
                eScr.lockedstyle.contentOffset = new Vector2(0,3);
            }
            Texture    favOff = scr.favOffTexture;
            Texture    favOn  = scr.favOnTexture;

            // The light editor skin gets its own pair of icon textures.
            if(!EditorGUIUtility.isProSkin)
            {
                favOff = scr.favOffFreeTexture;
                favOn  = scr.favOffTexture;
            }

            // A marker counts as selected only if a non side-object road is selected and the
            // marker is not an end that already carries a prefab. For example, with five markers
            // and OODOQODCCO equal to 4 while endPrefabScript is set, the road and marker
            // selection are cleared here. This and later draws then fall back to the full prefab
            // lists.
            if(scr.OOCCOCQODO == null)
            {
                markerSelected = false;
            }
            else
            {
                if(scr.OOCCOCQODO.isSideObject)    markerSelected = false;
                else if(scr.OODOQODCCO == 0 && scr.OOCCOCQODO.startPrefabScript != null)
                {
                    markerSelected = false;  
                    scr.OOCCOCQODO = null; scr.OODOQODCCO = -1;  
                } 
                else if(scr.OODOQODCCO == scr.OOCCOCQODO.markersExt.Count-1 && scr.OOCCOCQODO.endPrefabScript != null)
                {
                    markerSelected = false;   
                    scr.OOCCOCQODO = null; scr.OODOQODCCO = -1;                        
                } 
            }

            bool dynamicFlag = true;
            bool customFlag = true;


            if(!markerSelected)
            {
                eScr.OQOQOQQCCC(" Add New Connection Prefab", "http://docs.example/EasyRoads3D/v3/html/toolbar.html#addCrossing", scr.menuTexs[2]);
            }
            else
            {
                attachPrefab = true;
                // Marker 0 is checked against the start prefab and every other index against the
                // end prefab, so an inner marker shows the attach heading whenever the road's end
                // is still free.
                if((scr.OODOQODCCO == 0 &&scr.OOCCOCQODO.startPrefabScript == null) || (scr.OODOQODCCO != 0 && scr.OOCCOCQODO.endPrefabScript == null))
                {
                    eScr.OQOQOQQCCC(" Attach New Connection Prefab to...", "http://docs.example/EasyRoads3D/v3/html/toolbar.html#addCrossing", scr.menuTexs[2]); 
                    GUILayout.Space(15.0f);

                    EditorGUILayout.BeginHorizontal();
                        GUILayout.Space(0.0f);
                        GUILayout.Label(scr.selRoadTexture);
                        GUILayout.Label(scr.OOCCOCQODO.gameObject.name);
                        GUILayout.FlexibleSpace();
                    EditorGUILayout.EndHorizontal();
                }
                else
                {
                    GUILayout.Space(15.0f);
                    GUILayout.Label("A connection prefab is already attached to this marker");
                    // Lets callers know that no prefab may be attached at this marker.
                    attachPrefab = false;
                } 
                GUILayout.Space(5.0f);                                                 
            }
            GUILayout.Space(20.0f); 

            // Holds the nominal cell size first and the stretched cell size afterwards. In list
            // mode it and the counts below stay 0.
            float buttonNum = 0.0f;

            int buttonInt = 0;


            int dynamicButtonNum = 0;
            int customButtonNum = 0;
            // Grid layout for thumbnail mode. The nominal cell is prefabsDisplayType plus 50
            // pixels, and the column count is how many cells fit in the view width less 55 pixels.
            // Row counts round up, and the cell is then widened so the columns fill the width.
            // Example: width 475 and display type 50 give a 100 pixel cell and floor(420 / 100) =
            // 4 columns, 10 dynamic prefabs need ceil(10 / 4) = 3 rows, and the final cell is 420
            // / 4 = 105 pixels.
            if(scr.prefabsDisplayType != 0)
            {
                // The highlight texture for the selected thumbnail is created once and reused by
                // both grids.
                if(ODQQCOQDQD.ODCOQODCOD == null)     ODQQCOQDQD.ODCOQODCOD = OQDDDQQCCO.OOCDODQCDQ();
                buttonNum = scr.prefabsDisplayType + 50;
                buttonInt = Mathf.RoundToInt(Mathf.Floor((EditorGUIUtility.currentViewWidth - 55.0f)/buttonNum));
                dynamicButtonNum = Mathf.RoundToInt(Mathf.Ceil(ODQQCOQDQD.OCDQCOQDDD.Length / (buttonInt*1.0f)));
                customButtonNum = Mathf.RoundToInt(Mathf.Ceil(ODQQCOQDQD.OCOOCCODCD.Length / (buttonInt*1.0f)));
                buttonNum = (EditorGUIUtility.currentViewWidth - 55.0f) / (buttonInt * 1.0f);
            }





            // Browse mode. Selecting from the full lists only loads a prefab; nothing in the scene
            // changes here.
            if(!markerSelected)
            {
                if(ODQQCOQDQD.OCDQCOQDDD.Length != 0)
                {   

                    GUILayout.Label("Dynamic Prefabs: ", EditorStyles.boldLabel);
                    // Snapshot of the dynamic selection before the buttons run. Comparing it
                    // afterwards detects a click made in this same draw.
                    int tmpInt = ODQQCOQDQD.OOODDOQQDC;
                    if(scr.prefabsDisplayType == 0)
                    {
                        GUIStyle style = new GUIStyle(GUI.skin.button);
                        style.alignment = TextAnchor.MiddleLeft;
                        style.padding.left = 10;


                        for(int oc = 0; oc < ODQQCOQDQD.OCDQCOQDDD.Length; oc++)
                        {
                            
                            EditorGUILayout.BeginHorizontal();
                                // In list mode, clicking the row that is already selected does
                                // nothing, so a row can only be deselected from the thumbnail
                                // grid.
                                if(oc == ODQQCOQDQD.OOODDOQQDC)
                                {
                                    if(GUILayout.Button(ODQQCOQDQD.OCDQCOQDDD[oc],eScr.buttonStyleToggled))
                                    {

                                    }
                                }
                                else
                                {
                                    if(GUILayout.Button(ODQQCOQDQD.OCDQCOQDDD[oc],eScr.buttonStyleDefault))
                                    {      
                                        ODQQCOQDQD.OOODDOQQDC = oc;    
                                    }
                                }
                                // Rows at or before dynamicFavIndex show the filled icon. A click
                                // passes false to remove, or true to add, the row's entry in
                                // scr.dynamicFavList. The name and prefab arrays go by ref so they
                                // can be replaced, and dynamicFavIndex is then recomputed from
                                // them.
                                if(oc <= eScr.dynamicFavIndex)  { if(GUILayout.Button(favOn,eScr.lockedstyle,GUILayout.Width(17),GUILayout.Height(17))) {EROperations.OCOCQOOCCQ(scr.dynamicFavList,ref ODQQCOQDQD.OCDQCOQDDD,ref ODQQCOQDQD.dynamicPrefabs,false,oc);  eScr.dynamicFavIndex = EROperations.OQDODOQOOC(scr.dynamicFavList,ref ODQQCOQDQD.OCDQCOQDDD,ref ODQQCOQDQD.dynamicPrefabs,true);}}
                                else                            { if(GUILayout.Button(favOff,eScr.lockedstyle,GUILayout.Width(17),GUILayout.Height(17))) {EROperations.OCOCQOOCCQ(scr.dynamicFavList,ref ODQQCOQDQD.OCDQCOQDDD,ref ODQQCOQDQD.dynamicPrefabs,true,oc);   eScr.dynamicFavIndex = EROperations.OQDODOQOOC(scr.dynamicFavList,ref ODQQCOQDQD.OCDQCOQDDD,ref ODQQCOQDQD.dynamicPrefabs,true);}}
                            EditorGUILayout.EndHorizontal();

                            GUILayout.Space(2.0f);
                        }
                    }
                    else
                    {
                        // Thumbnail mode. This call runs on every draw, before the cached previews
                        // are checked.
                        OQDDDQQCCO.CreateDynamicMeshAssets(ODQQCOQDQD.OCDQCOQDDD,scr);

                              // Cache reset. Once textureCounter has reached 6, both caches and
                              // the counter are cleared if the dynamic cache still lacks its first
                              // preview, or if the dynamic cache is empty while the custom cache
                              // holds a first preview. Previews are then rebuilt from scratch.
                              if(scr.OOCCDQQCQC.Length != 0)
                              {
                                  if(scr.OOCCDQQCQC[0] == null && ODQQCOQDQD.textureCounter >= 6)
                                  {
                                      scr.OOCCDQQCQC = new Texture2D[0];
                                      scr.OCCOQQQOOQ = new Texture2D[0];
                                      ODQQCOQDQD.textureCounter = 0;
                                  }
                              }
                              else if(scr.OCCOQQQOOQ.Length != 0)
                              {
                                  if(scr.OCCOQQQOOQ[0] && ODQQCOQDQD.textureCounter >= 6)
                                  {
                                      scr.OOCCDQQCQC = new Texture2D[0];
                                      scr.OCCOQQQOOQ = new Texture2D[0];
                                      ODQQCOQDQD.textureCounter = 0;
                                  }
                              }

                              // A length mismatch with the name list means the cache is stale, and
                              // the whole array is rebuilt. Otherwise missing previews are
                              // generated one by one under a progress bar (entry 5 of 10 shows
                              // 0.5), but only while textureCounter is below 8. The counter rises
                              // once per pass and is shared with the custom section, so one draw
                              // in thumbnail mode can advance it twice.
                              if(scr.OOCCDQQCQC.Length != ODQQCOQDQD.OCDQCOQDDD.Length)
                              {
                                  scr.OOCCDQQCQC = OQDDDQQCCO.OCDDODQOOQ("dynamic prefabs",ODQQCOQDQD.OCDQCOQDDD);                                 
                              }
                              else
                              {
                                      if(ODQQCOQDQD.textureCounter < 8)
                                      {
                                          for(int oq = 0; oq < scr.OOCCDQQCQC.Length; oq++)
                                          {
                                              if(scr.OOCCDQQCQC[oq] == null)
                                              {
                                                  EditorUtility.DisplayProgressBar("Generating Thumbnails","dynamic prefabs",oq * 1.0f / scr.OOCCDQQCQC.Length);
                                                  scr.OOCCDQQCQC[oq] = OQDDDQQCCO.PreparePrefabPreviewImage("dynamic prefabs",ODQQCOQDQD.OCDQCOQDDD[oq]);
                                              }
                                          }
                                          ODQQCOQDQD.textureCounter++;

                                          EditorUtility.ClearProgressBar();
                                      }


                              }                       		        
                        // One pass per grid row. The first horizontal group holds the thumbnail
                        // buttons and the second the name labels under them. The flat index is row
                        // times columns plus column, and the bound check drops the empty cells of
                        // a last partial row; with 10 prefabs in 4 columns, row 2 draws only
                        // indices 8 and 9.
                        for(int or = 0; or < dynamicButtonNum; or++)
                        {

                            EditorGUILayout.BeginHorizontal();
                            for(int os = 0; os < buttonInt; os++)
                            {

                                if(or*buttonInt + os < ODQQCOQDQD.OCDQCOQDDD.Length)
                                {
                                    GUIStyle style = new GUIStyle(GUI.skin.button);
                                    style.alignment = TextAnchor.MiddleLeft;
                             
                                    GUIStyle style2 = new GUIStyle(style);
                                    style2.alignment = TextAnchor.MiddleLeft;
                                    // Only the selected thumbnail gets the shared highlight
                                    // texture as its background.
                                    if(ODQQCOQDQD.OOODDOQQDC == or*buttonInt + os) style2.normal.background = ODQQCOQDQD.ODCOQODCOD;
                                    if(GUILayout.Button(new GUIContent((Texture)scr.OOCCDQQCQC[or*buttonInt + os],ODQQCOQDQD.OCDQCOQDDD[or*buttonInt + os]),style2,GUILayout.Width(buttonNum),GUILayout.Height(buttonNum)))
                                    {
                                        // Clicking the selected thumbnail deselects it. tmpInt is
                                        // set to -1 as well, so the change check below sees no
                                        // change and does not try to load the name at index -1;
                                        // the loaded prefab and its flag are cleared instead.
                                        // Either click also drops the road selection.
                                        if(ODQQCOQDQD.OOODDOQQDC != or*buttonInt + os)    ODQQCOQDQD.OOODDOQQDC = or*buttonInt + os; 
                                        else { ODQQCOQDQD.OOODDOQQDC = -1; tmpInt = -1;  ODQQCOQDQD.OODQODQOQD = null; ODQQCOQDQD.OCQODCODDO = false;  }
                                        scr.OOCCOCQODO = null;
                                    }
                                }
                            }
                            EditorGUILayout.EndHorizontal();
                            EditorGUILayout.BeginHorizontal();                               
                            for(int ot = 0; ot < buttonInt; ot++)
                            {
                                if(or*buttonInt + ot < ODQQCOQDQD.OCDQCOQDDD.Length)
                                {                                
                                    // Names appear as both label text and tooltip, since the cell
                                    // width can cut the text short.
                                    GUILayout.Label(new GUIContent(ODQQCOQDQD.OCDQCOQDDD[or*buttonInt + ot],ODQQCOQDQD.OCDQCOQDDD[or*buttonInt + ot]), GUILayout.Width(buttonNum - 0));    
                                }
                            }
                            EditorGUILayout.EndHorizontal();   
                        }


                        
                    } 

                    // A new selection in this draw clears the custom selection, so at most one
                    // list is selected at a time. The prefab is then loaded by name from the
                    // dynamic prefabs resources folder.
                    if(tmpInt != ODQQCOQDQD.OOODDOQQDC)
                    {
                        ODQQCOQDQD.OOCCODCOQD = -1;
                        ODQQCOQDQD.OODQODQOQD = Resources.Load("dynamic prefabs/" + ODQQCOQDQD.OCDQCOQDDD[ODQQCOQDQD.OOODDOQQDC]) as GameObject;
                        ODQQCOQDQD.OCQODCODDO = true;
                    }




                }

                GUILayout.Space(10.0f);
                // Mirror of the dynamic section for custom prefabs, with its own selection index,
                // favourite list and preview cache. Thumbnail mode here skips the mesh asset step.
                if(ODQQCOQDQD.OCOOCCODCD.Length != 0)
                {        
                    GUILayout.Label("Custom Prefabs: ", EditorStyles.boldLabel);
                    int tmpInt = ODQQCOQDQD.OOCCODCOQD;
                    if(scr.prefabsDisplayType == 0)
                    {
                        GUIStyle style = new GUIStyle(GUI.skin.button);
                        style.alignment = TextAnchor.MiddleLeft;
                        style.padding.left = 10;

                        for(int oc = 0; oc < ODQQCOQDQD.OCOOCCODCD.Length; oc++)
                        {
                            EditorGUILayout.BeginHorizontal();
                                if(oc == ODQQCOQDQD.OOCCODCOQD)
                                {
                                    if(GUILayout.Button(ODQQCOQDQD.OCOOCCODCD[oc],eScr.buttonStyleToggled))
                                    {

                                    }
                                }
                                else
                                {
                                    if(GUILayout.Button(ODQQCOQDQD.OCOOCCODCD[oc],eScr.buttonStyleDefault))
                                    {
                                        ODQQCOQDQD.OOCCODCOQD = oc; 
                                    }
                                }
                                if(oc <= eScr.customFavIndex) { if(GUILayout.Button(favOn,eScr.lockedstyle,GUILayout.Width(17),GUILayout.Height(17))) {EROperations.OCOCQOOCCQ(scr.customFavList,ref ODQQCOQDQD.OCOOCCODCD,ref ODQQCOQDQD.customPrefabs,false,oc);       eScr.customFavIndex = EROperations.OQDODOQOOC(scr.customFavList,ref ODQQCOQDQD.OCOOCCODCD,ref ODQQCOQDQD.customPrefabs,true);}}
                                else                            { if(GUILayout.Button(favOff,eScr.lockedstyle,GUILayout.Width(17),GUILayout.Height(17))) {EROperations.OCOCQOOCCQ(scr.customFavList,ref ODQQCOQDQD.OCOOCCODCD,ref ODQQCOQDQD.customPrefabs,true,oc);        eScr.customFavIndex= EROperations.OQDODOQOOC(scr.customFavList,ref ODQQCOQDQD.OCOOCCODCD,ref ODQQCOQDQD.customPrefabs,true);}}
                            EditorGUILayout.EndHorizontal();                                                            

                            GUILayout.Space(2.0f);
                        }

                    }
                    else
                    {

                              if(scr.OOCCDQQCQC.Length != 0)
                              {
                                  if(scr.OOCCDQQCQC[0] == null && ODQQCOQDQD.textureCounter >= 6)
                                  {
                                      scr.OOCCDQQCQC = new Texture2D[0];
                                      scr.OCCOQQQOOQ = new Texture2D[0];
                                      ODQQCOQDQD.textureCounter = 0;
                                  }
                              }
                              else if(scr.OCCOQQQOOQ.Length != 0)
                              {
                                  if(scr.OCCOQQQOOQ[0] && ODQQCOQDQD.textureCounter >= 6)
                                  {
                                      scr.OOCCDQQCQC = new Texture2D[0];
                                      scr.OCCOQQQOOQ = new Texture2D[0];
                                      ODQQCOQDQD.textureCounter = 0;
                                  }
                              }  

                              // Checked against the custom name list. The same 8-pass limit and
                              // the shared counter apply.
                              if(scr.OCCOQQQOOQ.Length != ODQQCOQDQD.OCOOCCODCD.Length)
                              {
                                  scr.OCCOQQQOOQ = OQDDDQQCCO.OCDDODQOOQ("custom prefabs",ODQQCOQDQD.OCOOCCODCD);                                 
                              }
                              else
                              {
                                  if(ODQQCOQDQD.textureCounter < 8)
                                  {
                                      for(int ou = 0; ou < scr.OCCOQQQOOQ.Length; ou++)
                                      {
                                          if(scr.OCCOQQQOOQ[ou] == null)
                                          {
                                              EditorUtility.DisplayProgressBar("Generating Thumbnails","custom prefabs",ou * 1.0f / scr.OCCOQQQOOQ.Length);
                                              scr.OCCOQQQOOQ[ou] = OQDDDQQCCO.PreparePrefabPreviewImage("custom prefabs",ODQQCOQDQD.OCOOCCODCD[ou]);
                                          }
                                      }

                                      ODQQCOQDQD.textureCounter++;

                                      EditorUtility.ClearProgressBar();
                                  }


                              } 
                        for(int ov = 0; ov < customButtonNum; ov++)
                        {
                            
                            EditorGUILayout.BeginHorizontal();
                            for(int ow = 0; ow < buttonInt; ow++)
                            {
                                if(ov * buttonInt + ow < ODQQCOQDQD.OCOOCCODCD.Length)
                                {
                                    GUIStyle style = new GUIStyle(GUI.skin.button);
                                    GUIStyle style2 = new GUIStyle(style);
                                    style.alignment = TextAnchor.MiddleLeft;
                                    style2.alignment = TextAnchor.MiddleLeft;

                                    if(ODQQCOQDQD.OOCCODCOQD == ov * buttonInt + ow ) style2.normal.background = ODQQCOQDQD.ODCOQODCOD;

                                    if(GUILayout.Button(new GUIContent((Texture)scr.OCCOQQQOOQ[ov * buttonInt + ow],ODQQCOQDQD.OCOOCCODCD[ov * buttonInt + ow]),style2,GUILayout.Width(buttonNum),GUILayout.Height(buttonNum)))
                                    {
                                        // Same toggle as in the dynamic grid. tmpInt is forced to
                                        // -1 on deselect so the load below is skipped.
                                        if(ODQQCOQDQD.OOCCODCOQD != ov * buttonInt + ow)    ODQQCOQDQD.OOCCODCOQD = ov * buttonInt + ow;    
                                        else { ODQQCOQDQD.OOCCODCOQD = -1; tmpInt = -1;  ODQQCOQDQD.OODQODQOQD = null; ODQQCOQDQD.OCQODCODDO = false; }
                                        scr.OOCCOCQODO = null;
                                    }   
                                }                            
                            }
                            EditorGUILayout.EndHorizontal();
                            EditorGUILayout.BeginHorizontal();     
                            for(int oz = 0; oz < buttonInt; oz++)
                            {
                                if(ov * buttonInt + oz < ODQQCOQDQD.OCOOCCODCD.Length)
                                {                                    
                                    GUILayout.Label(new GUIContent(ODQQCOQDQD.OCOOCCODCD[ov * buttonInt + oz],ODQQCOQDQD.OCOOCCODCD[ov * buttonInt + oz]), GUILayout.Width(buttonNum - 0));                           
                                }
                            }
                            EditorGUILayout.EndHorizontal();                                                   
                        }
   
                    }

                    // Clears the dynamic selection and loads the chosen prefab from the custom
                    // prefabs resources folder.
                    if(tmpInt != ODQQCOQDQD.OOCCODCOQD)
                    {
                        ODQQCOQDQD.OOODDOQQDC = -1;
                        ODQQCOQDQD.OODQODQOQD = Resources.Load("custom prefabs/" + ODQQCOQDQD.OCOOCCODCD[ODQQCOQDQD.OOCCODCOQD]) as GameObject;
                        ODQQCOQDQD.OCQODCODDO = true;
                    }                                    
                }
            }             
            else 
            {
                // Attach mode lists the Tmp name arrays, which may hold a single "No matches
                // Found" entry.
                if(ODQQCOQDQD.OCDQCOQDDDTmp.Length != 0)
                {
                    // Returns false if the road selection has been cleared, before any marker
                    // index is used.
                    if(scr.OOCCOCQODO == null) return false;
                    string label = "Attach Dynamic Prefab: ";
                    // Only a strictly inner marker gets the insert heading. With five markers,
                    // indices 1 to 3 say Insert, while 0 and 4 say Attach.
                    if(scr.OODOQODCCO > 0 && scr.OODOQODCCO < scr.OOCCOCQODO.markersExt.Count-1)
                    {
                        label = "Insert Dynamic Prefab: ";
                    }
                    GUILayout.Label(label, EditorStyles.boldLabel);
                    // A lone placeholder entry disables the buttons. GUI.enabled is turned back on
                    // after the section unless eScr.r_locked is set.
                    if(ODQQCOQDQD.OCDQCOQDDDTmp[0] == "No matches Found") GUI.enabled = false;
                    int tmpInt = ODQQCOQDQD.OOODDOQQDC;
                    // Only the text-row layout is drawn here. With any other display type, this
                    // section shows just its heading.
                    if(scr.prefabsDisplayType == 0)
                    {
                        GUIStyle style = new GUIStyle(GUI.skin.button);
                        style.alignment = TextAnchor.MiddleLeft;
                        style.padding.left = 10;

                        for(int pc = 0; pc < ODQQCOQDQD.OCDQCOQDDDTmp.Length; pc++)
                        {
                            EditorGUILayout.BeginHorizontal();
                               if(pc == ODQQCOQDQD.OOODDOQQDC)
                                {
                                    if(GUILayout.Button(ODQQCOQDQD.OCDQCOQDDDTmp[pc],eScr.buttonStyleToggled))
                                    {

                                    }
                                }
                                else
                                {
                                    if(GUILayout.Button(ODQQCOQDQD.OCDQCOQDDDTmp[pc],eScr.buttonStyleDefault))
                                    {
                                        ODQQCOQDQD.OOODDOQQDC = pc;    
                                    }
                                }
                                // Favourites for these arrays work as in browse mode, but pass
                                // false as the last argument when dynamicFavIndexTmp is
                                // recomputed.
                                if(pc <= eScr.dynamicFavIndexTmp) { if(GUILayout.Button(favOn,eScr.lockedstyle,GUILayout.Width(17),GUILayout.Height(17))) {EROperations.OCOCQOOCCQ(scr.dynamicFavList,ref ODQQCOQDQD.OCDQCOQDDDTmp,ref ODQQCOQDQD.dynamicPrefabsTmp,false,pc);       eScr.dynamicFavIndexTmp = EROperations.OQDODOQOOC(scr.dynamicFavList,ref ODQQCOQDQD.OCDQCOQDDDTmp,ref ODQQCOQDQD.dynamicPrefabsTmp,false);}}
                                else                             { if(GUILayout.Button(favOff,eScr.lockedstyle,GUILayout.Width(17),GUILayout.Height(17))) {EROperations.OCOCQOOCCQ(scr.dynamicFavList,ref ODQQCOQDQD.OCDQCOQDDDTmp,ref ODQQCOQDQD.dynamicPrefabsTmp,true,pc);       eScr.dynamicFavIndexTmp = EROperations.OQDODOQOOC(scr.dynamicFavList,ref ODQQCOQDQD.OCDQCOQDDDTmp,ref ODQQCOQDQD.dynamicPrefabsTmp,false);}}                              
                            EditorGUILayout.EndHorizontal();


                            GUILayout.Space(2.0f);
                        }
                    }

                    // Picking a row attaches at once. The road is recorded for undo before it
                    // changes, the prefab is loaded by name, and the selection is reset to -1 so
                    // the list shows nothing selected on the next draw.
                    if(tmpInt != ODQQCOQDQD.OOODDOQQDC)
                    {
                        ODQQCOQDQD.OOCCODCOQD = -1;
                        Undo.RecordObject(scr.OOCCOCQODO,"Attach Connection");
                        ODQQCOQDQD.OODQODQOQD = Resources.Load("dynamic prefabs/" + ODQQCOQDQD.OCDQCOQDDDTmp[ODQQCOQDQD.OOODDOQQDC]) as GameObject;
                        ODQQCOQDQD.OOODDOQQDC = -1;
                        ERCrossingPrefabs retScr = null;
                        // Inner marker: the road is split and the prefab inserted.
                        // GetConnectionIndexes is asked for an opposite pair of elements that
                        // match the road type, with no shape filter (0). If none is found, retScr
                        // stays null and the error below is logged. An end marker instead attaches
                        // the prefab directly through ODCQQQQCDO with element -1.
                        if(scr.OODOQODCCO != 0 && scr.OODOQODCCO != scr.OOCCOCQODO.markersExt.Count-1)
                        {
                            Vector3 road1Dir = scr.OOCCOCQODO.soSplinePoints[scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].startSplinePoint]-scr.OOCCOCQODO.soSplinePoints[scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].startSplinePoint-2];                            
                            road1Dir = road1Dir.normalized;   
                            int index1 = -1;
                            int index2 = -1;
                            ERCrossingPrefabs tmpSc = ODQQCOQDQD.OODQODQOQD.GetComponent<ERCrossingPrefabs>();
                            GetConnectionIndexes(ref index1,ref index2,tmpSc,scr.OOCCOCQODO,0,false,-1);
                            if(index1 != -1)
                            {

                                InsertConnection(scr,scr.OOCCOCQODO,scr.OODOQODCCO,ref retScr,index1,index2,null,scr.OOCCOCQODO.roadWidth+10);
                            }                      
                        }
                        else
                        {
                            retScr = scr.ODCQQQQCDO(ODQQCOQDQD.OODQODQOQD,scr.OOCCOCQODO,scr.OODOQODCCO,-1); 
                        }

                        // On success, the new crossing becomes the current prefab script, and the
                        // road selection is cleared. The toolbar is reset on both the serialized
                        // property and the field. The script is registered in prefabScripts and
                        // for undo, side objects are refreshed, and the method will return false.
                        if(retScr != null)
                        {
                            scr.OQDOODDQCQScript = retScr;
                            scr.OOCCOCQODO = null;
                            eScr.m_toolbarInt.intValue = 0;
                            scr.toolbarInt = 0;
                            ODQQCOQDQD.prefabScripts.Add(retScr);
                            Undo.RegisterCreatedObjectUndo(retScr.gameObject,"Attach Connection");
                            OQDDDQQCCO.UpdateSideObjectsInScene(scr);
                            retFlag = false;
                        }
                        else
                        {
                            Debug.LogError("EasyRoads3Dv3: The selected connection prefab could not be attached");
                        }
                    }
 

                    if(!eScr.r_locked.boolValue) GUI.enabled = true;

                }
                GUILayout.Space(10.0f);    
            // Custom counterpart of the dynamic attach section.
            if(ODQQCOQDQD.OCOOCCODCDTmp.Length != 0)
            {    
                if(scr.OOCCOCQODO == null) return false;  
                
                string label = "Attach Custom Prefab: ";
                if(scr.OODOQODCCO > 0 && scr.OODOQODCCO < scr.OOCCOCQODO.markersExt.Count-1)
                {
                    label = "Insert Custom Prefab: ";
                }
                GUILayout.Label(label, EditorStyles.boldLabel);
                if(ODQQCOQDQD.OCOOCCODCDTmp[0] == "No matches Found") GUI.enabled = false;
                int tmpInt = ODQQCOQDQD.OOCCODCOQD; 
                if(scr.prefabsDisplayType == 0)
                {
                    GUIStyle style = new GUIStyle(GUI.skin.button);
                    style.alignment = TextAnchor.MiddleLeft;
                    style.padding.left = 10;

                    for(int pu = 0; pu < ODQQCOQDQD.OCOOCCODCDTmp.Length; pu++)
                    {
                        EditorGUILayout.BeginHorizontal();
                            if(pu == ODQQCOQDQD.OOCCODCOQD)
                            {
                                if(GUILayout.Button(ODQQCOQDQD.OCOOCCODCDTmp[pu],eScr.buttonStyleToggled))
                                {

                                }
                            }
                            else
                            {
                                if(GUILayout.Button(ODQQCOQDQD.OCOOCCODCDTmp[pu],eScr.buttonStyleDefault))
                                {
                                    ODQQCOQDQD.OOCCODCOQD = pu;
                                }
                            }
                            if(pu <= eScr.customFavIndexTmp) { if(GUILayout.Button(favOn,eScr.lockedstyle,GUILayout.Width(17),GUILayout.Height(17))) {EROperations.OCOCQOOCCQ(scr.customFavList,ref ODQQCOQDQD.OCOOCCODCDTmp,ref ODQQCOQDQD.customPrefabsTmp,false,pu);       eScr.customFavIndexTmp = EROperations.OQDODOQOOC(scr.customFavList,ref ODQQCOQDQD.OCOOCCODCDTmp,ref ODQQCOQDQD.customPrefabsTmp,false);}}
                            else                             { if(GUILayout.Button(favOff,eScr.lockedstyle,GUILayout.Width(17),GUILayout.Height(17))) {EROperations.OCOCQOOCCQ(scr.customFavList,ref ODQQCOQDQD.OCOOCCODCDTmp,ref ODQQCOQDQD.customPrefabsTmp,true,pu);       eScr.customFavIndexTmp= EROperations.OQDODOQOOC(scr.customFavList,ref ODQQCOQDQD.OCOOCCODCDTmp,ref ODQQCOQDQD.customPrefabsTmp,false);}}                              
                        EditorGUILayout.EndHorizontal();


                        GUILayout.Space(2.0f);
                    }
                }

                if(tmpInt != ODQQCOQDQD.OOCCODCOQD)
                {
                    ODQQCOQDQD.OOODDOQQDC = -1;
                    Undo.RecordObject(scr.OOCCOCQODO,"Attach Connection");
                    ODQQCOQDQD.OODQODQOQD = Resources.Load("custom prefabs/" + ODQQCOQDQD.OCOOCCODCDTmp[ODQQCOQDQD.OOCCODCOQD]) as GameObject;
                    ODQQCOQDQD.OOCCODCOQD = -1;
                    ERCrossingPrefabs retScr = null;
                    if(scr.OODOQODCCO != 0 && scr.OODOQODCCO != scr.OOCCOCQODO.markersExt.Count-1)
                    {
                        Vector3 road1Dir = scr.OOCCOCQODO.soSplinePoints[scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].startSplinePoint]-scr.OOCCOCQODO.soSplinePoints[scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].startSplinePoint-2];                            
                        road1Dir = road1Dir.normalized;   
                        int i1 = -1;
                        int i2 = -1;
                        ERCrossingPrefabs tmpSc = ODQQCOQDQD.OODQODQOQD.GetComponent<ERCrossingPrefabs>();
                        // Unlike the dynamic case, custom prefabs are filtered by the road's
                        // roadShapeMatchCount. Only elements with the same shape point count
                        // qualify, unless that count is 0.
                        GetConnectionIndexes(ref i1,ref i2,tmpSc,scr.OOCCOCQODO,scr.OOCCOCQODO.roadShapeMatchCount,false,-1);
                        if(i1 != -1)
                        {

                            InsertConnection(scr,scr.OOCCOCQODO,scr.OODOQODCCO,ref retScr,i1,i2,null,scr.OOCCOCQODO.roadWidth+10);
                        }
                    }
                    else
                    {
                        retScr = scr.ODCQQQQCDO(ODQQCOQDQD.OODQODQOQD,scr.OOCCOCQODO,scr.OODOQODCCO,-1);  
                    }         
                    // Also clears the marker index, which the dynamic branch leaves unchanged.
                    if(retScr != null)
                    {
                        ODQQCOQDQD.prefabScripts.Add(retScr);
                        scr.OQDOODDQCQScript = retScr;
                        scr.OOCCOCQODO = null;
                        scr.OODOQODCCO = -1;
                        eScr.m_toolbarInt.intValue = 0;
                        scr.toolbarInt = 0;
                        Undo.RegisterCreatedObjectUndo(retScr.gameObject,"Attach Connection");
                        OQDDDQQCCO.UpdateSideObjectsInScene(scr);
                        retFlag = false;
                    }
                    else
                    {
                        Debug.LogError("EasyRoads3Dv3: The selected connection prefab could not be attached");
                    }
                }
					
                if(!eScr.r_locked.boolValue) GUI.enabled = true;

            }
        }
        // Thumbnail mode offers a refresh button. Emptying both caches makes the next draw see a
        // length mismatch and rebuild them.
        if(dynamicFlag || customFlag) 
        {
            if(scr.prefabsDisplayType != 0)
            {
                EditorGUILayout.Space();
				EditorGUILayout.Space();
				if(GUILayout.Button("Refresh Prefab Thumbnails")) 
				{
					scr.OOCCDQQCQC = new Texture2D[0];
					scr.OCCOQQQOOQ = new Texture2D[0];					
				}
            }
        }
			EditorGUILayout.Space();
			
			GUILayout.Label("Crossing prefabs for the free version will follow");

			EditorGUILayout.Space();
			EditorGUILayout.Space();			

            return retFlag;
        }

        /// <summary>
        /// Splits road at marker and places the crossing prefab across the split. The part up to
        /// the marker is trimmed to end at element index1's mouth, and the new road from
        /// OCCDDDCCDC.OQDOQDOQCD starts at element index2's mouth. The prefab is then aligned and
        /// both roads are connected. At marker 0 or the last marker no split happens, and only that
        /// end is connected. Returns the split-off road or null; pScript receives the attached
        /// crossing or null.
        /// </summary>
        public static ERModularRoad InsertConnection(ERModularBase scr,ERModularRoad road,int marker,ref ERCrossingPrefabs pScript,int index1,int index2,ERCrossingPrefabs prefab,float widthMargin)
        {
            Vector3 roadDir = Vector3.zero;
            // The direction comes from spline points two apart around the marker's first spline
            // point, clamped into range. A start point of 1 becomes 3, giving points[3] minus
            // points[1], and a start beyond the list becomes the last index. Only a list of fewer
            // than three points falls back to the vector from the previous marker.
            int sp = road.markersExt[marker].startSplinePoint;
            if(sp <= 2) sp = 3;
            if(sp >= road.soSplinePoints.Count) sp = road.soSplinePoints.Count-1;
            if(sp >= 2)
            {
                roadDir = road.soSplinePoints[sp] - road.soSplinePoints[sp-2];
                roadDir = roadDir.normalized;
            }
            else
            {
                roadDir = road.markersExt[marker].position-road.markersExt[marker-1].position;
                roadDir = roadDir.normalized;
            }
            // Without an explicit prefab, the one loaded by the panel is used.
            if(prefab == null) prefab = ODQQCOQDQD.OODQODQOQD.GetComponent<ERCrossingPrefabs>();
                                
            // The whole road is registered for undo because markers are removed and moved below.
            Undo.RegisterCompleteObjectUndo(road,"Split Road");
            Undo.RecordObject(scr,"Split Road");


            bool roadFlag = true;
			
            // When the marker is second to last and the last marker lies within widthMargin, the
            // last marker is removed and no split is made. The crossing then closes the road
            // instead of leaving a stub. Example: with roadWidth 6 the panel passes 16, so a last
            // marker 12 units away is dropped. The marker is then the last one, which the next
            // check also catches.
            if(marker == road.markersExt.Count-2)
            {
                if(Vector3.Distance(road.markersExt[marker].position,road.markersExt[marker+1].position) < widthMargin)
                {
                    roadFlag = false;
                    road.markersExt.RemoveAt(marker+1);
                }
            }
            if(marker == road.markersExt.Count-1) roadFlag = false;
            // At the start marker the road leaves the crossing the other way, so index2's element
            // is used for this side and the direction is reversed.
            if(marker == 0)
            {
                roadFlag = false;
                index1 = index2;
                roadDir *= -1;
            }
            
            // The distance of the element's centre from the prefab origin sets how far back along
            // the road the crossing mouth sits. Example: a centre at (0,0,8) and a marker at
            // (0,0,100) with direction (0,0,1) put refPoint at (0,0,92).
            float dist = Vector3.Distance(Vector3.zero,prefab.crossingElements[index1].tmpCenterPoint);
            Vector3 refPoint =  road.markersExt[marker].position+ -roadDir * dist;
            ERModularRoad ret = null;
            if(roadFlag)
            {               
                    // The split-off road is queued for side-object updates and registered for
                    // undo.
                    ret = OCCDDDCCDC.OQDOQDOQCD(road,marker);
                    if(ret != null)
                    {
                        scr.RoadObjectsSoUpdates.Add(ret);
                        Undo.RegisterCreatedObjectUndo(ret.gameObject,"Split Road");
                    }
            }
            // Trims the original road's markers toward refPoint. A non-zero marker comes back as
            // the last marker index and 0 stays 0; that is the end moved onto refPoint below.
            OCCOQCCDDD(road,ref marker,refPoint);


            // The far mouth uses index2's centre distance and lies forward of the marker the trim
            // left in place.
            dist = Vector3.Distance(Vector3.zero,prefab.crossingElements[index2].tmpCenterPoint);
            Vector3 refPoint2 =  road.markersExt[marker].position + roadDir * dist;

            if(ret != null) 
            {

                int markTmp = 0;

                // The new road is trimmed from its first marker toward the far mouth.
                OCCOQCCDDD(ret,ref markTmp,refPoint2);
            
            }     
            // The trimmed end marker becomes the active node and is moved onto the near mouth,
            // after being recorded for undo.
            road.nodeWithinRange = marker;

            Undo.RecordObject(road.markersExt[marker],"Split Road");
            road.markersExt[marker].position = refPoint;
            // Flex connectors stop here, after the split, without creating a crossing.
            if(prefab.isFlexConnector) return ret;
            pScript = scr.ODCQQQQCDO(prefab.gameObject,road,marker,index1);
            if(pScript == null) return ret;
            // Passes refPoint, a point one unit back along the road, and element index1, so the
            // crossing is oriented against this road.
            pScript.ODDCDCQCDC(refPoint,refPoint + -roadDir,index1,road);
            road.OOCDQDQQDO(false,false);
            // The split-off road is connected at index2's mouth, taken in world space from the
            // placed crossing and starting from the road's marker 0. The road is then added to the
            // scene road list.
            if(ret != null)
            {
                refPoint = pScript.crossingElements[index2].tmpCenterPoint;
                refPoint = pScript.transform.TransformPoint(refPoint);
                ret.nodeWithinRange = 0;
                OCCDDDCCDC.OQCOCODCCD(ret,refPoint,pScript,index2,true,true,false);

                ODQQCOQDQD.roadScripts.Add(ret);
            }


            return ret;
        }

        /// <summary>
        /// Splits road near pos, given a spline point index, and trims both parts so that each
        /// mouth sits roadWidth from pos. marker returns the chosen split marker. Returns the new
        /// road, or null when pos lies within roadWidth of an end and no split is made.
        /// </summary>
        public static ERModularRoad OQQCOCOCQD(ERModularBase scr,ERModularRoad road,int index,Vector3 pos,ref int marker)
        {
            Vector3 roadDir = Vector3.zero;
            // The direction spans two spline points where possible, and one point at the very
            // start of the list.
            if(index >= 2)
            {
                roadDir = road.soSplinePoints[index] - road.soSplinePoints[index-2];
                roadDir = roadDir.normalized;
            }
            else if(index == 1)
            {
                roadDir = road.soSplinePoints[index]-road.soSplinePoints[index-1];
                roadDir = roadDir.normalized;
            }
            else
            {
                roadDir = road.soSplinePoints[index+1]-road.soSplinePoints[index];
                roadDir = roadDir.normalized;
            }
            
            // Among segments whose first spline point is not past index, the last one decides, and
            // marker becomes whichever of its two markers is nearer pos. Example: with markers
            // starting at spline points 0, 10, 20 and 30 and an index of 15, segment 1 is the last
            // candidate, so marker is 1 or 2.
            if(road.markersExt.Count > 2)    
            {
                for(int i = 0; i < road.markersExt.Count-1; i++)
                {
                    if(road.markersExt[i].startSplinePoint > index) continue;
                    float dist1 = Vector3.Distance(road.markersExt[i].position,pos);
                    float dist2 = Vector3.Distance(road.markersExt[i+1].position,pos);
                    if(dist1 < dist2) marker = i;
                    else marker = i+1;
                }
            }
            else
            {
                // A two-marker road has no inner marker to split at, so one is inserted at pos as
                // marker 1.
                Undo.RecordObject(scr,"Insert Marker");
                Undo.RegisterCompleteObjectUndo(road,"Insert Marker");
                ERMarkerExt newExtentedRoadNode = ERMarkerExt.CreateInstance(pos,road,1);
                road.markersExt.Insert(1,newExtentedRoadNode);
                marker = 1;
            }   

            // Near an end, within one roadWidth, the marker snaps to that end and no split is
            // made.
            bool roadFlag = true;
            if(marker <= 1)
            {
                if(Vector3.Distance(road.markersExt[0].position,pos) < road.roadWidth)
                {
                    roadFlag = false;
                    marker = 0;
                }
            }
            else if(marker >= road.markersExt.Count-2)
            {
                if(Vector3.Distance(road.markersExt[road.markersExt.Count-1].position,pos) < road.roadWidth)
                {
                    roadFlag = false;
                    marker = road.markersExt.Count-1;
                }
            }

            ERModularRoad ret = null;
            if(roadFlag)
            {                
                // A split is never made at an end marker, so an end index is moved one step
                // inward.
                if(marker == 0) marker = 1;
                else if(marker == road.markersExt.Count-1) marker = road.markersExt.Count-2;
                ret = OCCDDDCCDC.OQDOQDOQCD(road,marker);
                if(ret != null)
                {
                    scr.RoadObjectsSoUpdates.Add(ret);
                    Undo.RegisterCreatedObjectUndo(ret.gameObject,"Split Road");
                }
            }


            // Trims the first part to roadWidth behind pos and the new road to roadWidth ahead of
            // it. With roadWidth 6, the two mouths are 12 units apart.
            Vector3 refPoint = pos + -roadDir * road.roadWidth;
            OCCOQCCDDD(road,ref marker,refPoint);

            refPoint = pos + roadDir * road.roadWidth;

            int markTmp2 = 0;
            if(ret != null)     OCCOQCCDDD(ret,ref markTmp2,refPoint);




            return ret;
        }


        /// <summary>
        /// Draws and handles the scene handles of one crossing: rotation priority handles,
        /// roundabout rotation gizmos and sidewalk toggles. Returns the lane data handler's result,
        /// or false when it did not run. lockPrefabSelection is set to true whenever a click is
        /// consumed here.
        /// </summary>
        public static bool OnScene(ERModularBase baseScript,ERCrossingPrefabs scr,Vector3 hitPos,Event cEvent,ref bool lockPrefabSelection,bool skipFirstClick,int OOCOCODDDC,Vector3 rayStart,Vector3 rayEnd)
		{
            bool ret = false;

			if(scr.isFlexConnector)
			{
				ret = QDDDOODDODQDQDD.OnScene(scr,rayStart,rayEnd);
				return ret;
			}
			else
			{
		        // Lane overlay only when traffic and lane display are both on. Sibling data is
		        // built first when missing.
		        if(baseScript.aiTraffic && baseScript.displayLaneData && scr.crossingsScript != null)
		        {
		        	if(scr.siblings.Count == 0) scr.OCCODCCQOO(false, null);
		        	ret = QDDDOODDODQDQDD.OnScene(scr,rayStart,rayEnd);
		        }
		        // With skipFirstClick, only the lane overlay runs.
		        if(skipFirstClick) return ret;

	            float   scl                 = 1.0f;
	            float   distance2           = 1000.0f;
	            int     i2                  = -1;
	            int     i3                  = -1;
	            Vector3 tmpPos              = Vector3.zero;
	            Color   tmpColor            = Color.white;
				bool    n                   = false;

				Handles.color = new Color(0.75f,0.8f,0.81f,1.0f);

				// Rotation priority handles. Elements with no handle vector are skipped, and so
				// are the first two elements of a T crossing with straight bending.
				for(int i = 0; i < scr.crossingElements.Count; i++)
				{
                    if(scr.crossingElements[i].alignmentHandleVec == Vector3.zero) continue;

					n = false;
	                if(scr.crossingsScript != null)
	                {
	                    if(scr.crossingsScript.tCrossing && scr.crossingsScript.tStraightBending && i <= 1)
	                    {
	                        n = true;
	                    }
	                }
	                if(n) continue;

                    // The element holding priority is drawn full size and opaque, and the others
                    // half size and translucent.
                    if(scr.crossingElements[i].rotationPriority) 
                    {
                        Handles.color = new Color(0.75f,0.8f,0.81f,1.0f); 
                        scl               = 1.0f;
                    }
                    else                     
                    {
                        Handles.color = new Color(0.65f,0.75f,0.95f,0.35f);
                        scl               = 0.5f;
                    }
                    Vector3 pos       = scr.transform.TransformPoint(scr.crossingElements[i].alignmentHandleVec);
                    // Hover is tested against the mouse ray held in ODQQCOQDQD rather than against
                    // the rayStart and rayEnd parameters. A handle within 0.5 units of the point
                    // OCQOCDDQQD returns counts as hovered and is drawn at full size.
                    Vector3 hp1       = OQDCCQOOOC.OCQOCDDQQD(ODQQCOQDQD.rayStart, ODQQCOQDQD.rayEnd,pos);
                    float tmpDistance = Vector3.Distance(pos, hp1);

                    if(tmpDistance < 0.5f)
                    {
					    if(cEvent.type == EventType.MouseDown)
	                    {
	                        // Radio behaviour: every priority is cleared and then the clicked one
	                        // is toggled, so clicking the current priority leaves none set.
	                        bool flg          = scr.crossingElements[i].rotationPriority;

	                        for(int ib = 0; ib < scr.crossingElements.Count; ib++)
	                        {
	                            scr.crossingElements[ib].rotationPriority = false;
	                        }
	                        scr.crossingElements[i].rotationPriority = !flg;
	                        if(scr.crossingsScript != null)
	                        {
	                            if(scr.crossingsScript.tCrossing && scr.crossingsScript.tStraightBending && i <= 1)
	                            {
	                                scr.crossingsScript.OOOCOCDDOO(false,true);
	                                Debug.Log("---------");
	                            }
	                        }                                
	                        lockPrefabSelection = true;
	                        
	                    }
                        Handles.SphereHandleCap(0,pos,scr.transform.rotation,1.0f,EventType.Repaint);
                    }
                    else
                    {
                        Handles.SphereHandleCap(0,pos,scr.transform.rotation,scl,EventType.Repaint);
                    }
				}
				// Roundabout rotation gizmos are shown only when OOCOCODDDC is 1. Hover is tested
				// against hitPos within 2 units. A click selects the gizmo's element or, if that
				// element is already selected, resets the selection to -1.
				if(scr.isRoundabout && OOCOCODDDC == 1)
				{
					for(int i = 0; i < scr.crossingElements.Count; i++)
					{
	                    if(scr.crossingElements[i].alignmentHandleVecRotationGizmo == Vector3.zero) continue;
	                    if(scr.selectedRotationConnection == i) 
	                    {
	                        Handles.color = new Color(0.75f,0.8f,0.81f,1.0f); 
	                        scl               = 1.0f;
	                    }
	                    else                                    
	                    {
	                        Handles.color = new Color(0.65f,0.75f,0.95f,0.65f);
	                        scl               = 0.5f;
	                    }
	                    Vector3 pos       = scr.transform.TransformPoint(scr.crossingElements[i].alignmentHandleVecRotationGizmo);
						if(Vector3.Distance(pos,hitPos) < 2.0f)
						{
						    if(cEvent.type == EventType.MouseDown)
	                        {
	                            if(scr.selectedRotationConnection != i)    scr.selectedRotationConnection = i; 
	                            else 
	                            { 
	                                scr.selectedRotationConnection = -1; 
	                            }
	                            
	                            lockPrefabSelection = true;
	                            
	                        }
						    Handles.SphereHandleCap(0,pos,scr.transform.rotation,1.0f,EventType.Repaint);
						}
						else
						{
						    Handles.SphereHandleCap(0,pos,scr.transform.rotation,scl,EventType.Repaint);
						}

					}
				}

				                    

                // A click applies the sidewalk handle that the previous pass found under the
                // mouse, not one found in this call. The search below sets the fields for the next
                // event.
                if(cEvent.type == EventType.MouseDown)
                {
                    if(selectedSidewalkControlElement != -1)
                    {                  
                        lockPrefabSelection = true;
                        // Centre handle: toggles the element's rendering. Switching it off also
                        // clears both connection handles and the sidewalk includes on the two
                        // adjacent crossing elements.
                        if(selectedSidewalkControlInt == 0)
                        {
                            scr.sidewalkControlElements[selectedSidewalkControlElement].renderFlag = !scr.sidewalkControlElements[selectedSidewalkControlElement].renderFlag;
                            if(!scr.sidewalkControlElements[selectedSidewalkControlElement].renderFlag)
                            {
                                scr.sidewalkControlElements[selectedSidewalkControlElement].leftConnectionHandle  = false;
                                scr.sidewalkControlElements[selectedSidewalkControlElement].rightConnectionHandle = false;
                                scr.crossingElements[scr.sidewalkControlElements[selectedSidewalkControlElement].crossingElementLeftIndex].includeLeftSidewalk  = false;
                                scr.crossingElements[scr.sidewalkControlElements[selectedSidewalkControlElement].crossingElementRightIndex].includeRightSidewalk = false;
                            }
                        }
                        else if(selectedSidewalkControlInt == 1)
                        {
                            // Left handle: toggles the handle flag and the left element's left
                            // sidewalk include together. Turning the include on also turns
                            // rendering back on.
                            scr.sidewalkControlElements[selectedSidewalkControlElement].leftConnectionHandle  = !scr.sidewalkControlElements[selectedSidewalkControlElement].leftConnectionHandle;
                            scr.crossingElements[scr.sidewalkControlElements[selectedSidewalkControlElement].crossingElementLeftIndex].includeLeftSidewalk  = !scr.crossingElements[scr.sidewalkControlElements[selectedSidewalkControlElement].crossingElementLeftIndex].includeLeftSidewalk;
                            if(scr.crossingElements[scr.sidewalkControlElements[selectedSidewalkControlElement].crossingElementLeftIndex].includeLeftSidewalk) 
                            {
                                scr.sidewalkControlElements[selectedSidewalkControlElement].renderFlag  = true; 
                            }
                        }
                        else if(selectedSidewalkControlInt == 2)
                        {
                            // Right handle, mirroring the left one on the right element.
                            scr.sidewalkControlElements[selectedSidewalkControlElement].rightConnectionHandle  = !scr.sidewalkControlElements[selectedSidewalkControlElement].rightConnectionHandle;   
                            scr.crossingElements[scr.sidewalkControlElements[selectedSidewalkControlElement].crossingElementRightIndex].includeRightSidewalk = !scr.crossingElements[scr.sidewalkControlElements[selectedSidewalkControlElement].crossingElementRightIndex].includeRightSidewalk;
                            if(scr.crossingElements[scr.sidewalkControlElements[selectedSidewalkControlElement].crossingElementRightIndex].includeRightSidewalk) 
                            {
                                scr.sidewalkControlElements[selectedSidewalkControlElement].renderFlag  = true; 
                            }
                        }
                        // Cleared so that one click is applied only once.
                        selectedSidewalkControlElement = -1;
                        selectedSidewalkControlInt = -1;

                        // A roundabout rebuilds through its own script, and the further steps run
                        // only when both its left and right flags are set. A plain crossing is
                        // rebuilt through its ERCrossings component if one is present.
                        if(scr.roundaboutScript != null)
                        {
                            
                            scr.roundaboutScript.ODOODCOCOC();
                            scr.roundaboutScript.OCODCCCCOC();
                            if(scr.roundaboutScript.leftFlag && scr.roundaboutScript.rightFlag)
                            {
                                scr.roundaboutScript.OCCCODOCCD();
                                if(scr.roundaboutScript.connections.Count > 0) scr.roundaboutScript.ODQDQOCCDC();
                                SceneView.lastActiveSceneView.Repaint();
                            }
                        }
                        else
                        {
                            ERCrossings crossings = scr.gameObject.GetComponent<ERCrossings>();
                            if(crossings != null) crossings.OOOCOCDDOO(false,true);
                        }
						// Afterwards the road type status, the crossing itself and the scene side
						// objects are refreshed.
						baseScript.UpdateRoadTypeStatus();
						scr.OCCODCCQOO(true, null);
                        OQDDDQQCCO.UpdateSideObjectsInScene(baseScript);
                    }
                    
                }

                // Accumulators for the nearest sidewalk handle search, reset for this pass.
                distance2        = 1000.0f;
                i2               = -1;
                i3               = -1;
                tmpPos           = Vector3.zero;
                tmpColor         = Color.white;
				bool stat;

                // Each element offers a centre handle, a second centre handle for roundabouts, and
                // left and right handles. All of them go through OCCQDDDDOO, which keeps the
                // nearest. A centre handle's status is the element's renderFlag; a side handle's
                // status is the adjacent crossing element's include flag.
                for(int i = 0; i < scr.sidewalkControlElements.Count; i++)
                {
                    Vector3 pos = scr.transform.TransformPoint(scr.sidewalkControlElements[i].centerHandleV3);
                    OCCQDDDDOO(scr,hitPos,pos,i,0,scr.sidewalkControlElements[i].renderFlag,ref distance2,ref i2,ref i3,ref tmpPos,ref tmpColor);
                    if(scr.roundaboutScript != null)
                    {
                        pos = scr.transform.TransformPoint(scr.sidewalkControlElements[i].centerHandleV3_2);
                        OCCQDDDDOO(scr,hitPos,pos,i,0,scr.sidewalkControlElements[i].renderFlag,ref distance2,ref i2,ref i3,ref tmpPos,ref tmpColor);
                    }
                    pos = scr.transform.TransformPoint(scr.sidewalkControlElements[i].leftHandleV3);
					stat = scr.crossingElements[scr.sidewalkControlElements[i].crossingElementLeftIndex].includeLeftSidewalk;
                    OCCQDDDDOO(scr,hitPos,pos,i,1,stat,ref distance2,ref i2,ref i3,ref tmpPos,ref tmpColor);
                    pos = scr.transform.TransformPoint(scr.sidewalkControlElements[i].rightHandleV3);
					stat = scr.crossingElements[scr.sidewalkControlElements[i].crossingElementRightIndex].includeRightSidewalk;
                    OCCQDDDDOO(scr,hitPos,pos,i,2,stat,ref distance2,ref i2,ref i3,ref tmpPos,ref tmpColor);
                }

                // The nearest handle under 0.5 units is redrawn at full size in its own colour and
                // remembered for the next click, and SetDirty triggers a repaint. Otherwise any
                // previous selection is cleared, and the crossing is marked dirty only if there
                // was one.
                if (distance2 < 0.5f)
                {
                    Handles.color = tmpColor;
                    Handles.SphereHandleCap(0,tmpPos,scr.transform.rotation,1.0f,EventType.Repaint);
                    selectedSidewalkControlElement    = i2;
                    selectedSidewalkControlInt = i3;
                    EditorUtility.SetDirty(scr);
                }
                else
                {
                    if (selectedSidewalkControlElement != -1)
                    {
                        selectedSidewalkControlElement = -1;
                        selectedSidewalkControlInt = -1;
                        EditorUtility.SetDirty(scr);
                    }
                }
				return ret;
            }
		}
		
		/// <summary>
		/// Draws one sidewalk handle and updates the nearest-handle accumulators passed by ref.
		/// Grey means off, green means on, and red, set by CheckLockHandles, means locked.
		/// </summary>
		public static void OCCQDDDDOO(ERCrossingPrefabs scr,Vector3 hitPos,Vector3 pos,int el,int handleInt,bool statusFlag,ref float minDist,ref int tmpElement,ref int tmpInt,ref Vector3 tmpV3,ref Color tmpColor)
		{
            Color color = new Color(0.75f,0.8f,0.81f,1.0f);
            if(statusFlag)   color = new Color(0.25f,0.78f,0.26f,1.0f);
			CheckLockHandles(scr,el,handleInt,ref color);
			Handles.color = color;
			Handles.SphereHandleCap(0,pos,scr.transform.rotation,0.8f,EventType.Repaint);
			// A red handle is moved far away before it is measured, so it never becomes the
			// nearest and cannot be clicked.
			if(Handles.color == Color.red) pos = new Vector3(100000000.0f,0.0f,0.0f);

            float tmpDistance = Vector3.Distance(hitPos, pos);
            // The distance compared is the one to the point OCQOCDDQQD derives from the mouse ray
            // in ODQQCOQDQD.
            Vector3 hp1       = OQDCCQOOOC.OCQOCDDQQD(ODQQCOQDQD.rayStart, ODQQCOQDQD.rayEnd,pos);
            tmpDistance = Vector3.Distance(hp1, pos);
            // Only a strictly smaller distance wins, so on a tie the earlier handle stays
            // selected.
            if (tmpDistance < minDist)
            {
                minDist       = tmpDistance;
                tmpElement    = el;
                tmpInt        = handleInt;
                tmpV3         = pos;
                tmpColor      = Handles.color;
            }
		}
		
		/// <summary>
		/// Sets color to red when a handle must not be toggled. Left and right handles take
		/// whatever GetLockStatus decides for their element. A centre handle checks the left
		/// element, then the right element only if the left is not red, and turns red only when the
		/// locking element also includes a sidewalk.
		/// </summary>
		public static void CheckLockHandles(ERCrossingPrefabs scr,int el,int handleInt,ref Color color)
		{
			bool sidewalksFlag = false;
			if(handleInt == 0)
			{
				Color tmpCol = Color.white;
				GetLockStatus(scr,scr.sidewalkControlElements[el].crossingElementLeftIndex,ref tmpCol,ref sidewalksFlag);
				if(tmpCol == Color.red)
				{
					if(sidewalksFlag) color = Color.red;
				}
				else
				{
					GetLockStatus(scr,scr.sidewalkControlElements[el].crossingElementRightIndex,ref tmpCol,ref sidewalksFlag);
					if(tmpCol == Color.red) 
					{
						if(sidewalksFlag) color = Color.red;
					}
				}
			}
			else if(handleInt == 1)
			{
				GetLockStatus(scr,scr.sidewalkControlElements[el].crossingElementLeftIndex,ref color,ref sidewalksFlag);
			}
			else
			{
				GetLockStatus(scr,scr.sidewalkControlElements[el].crossingElementRightIndex,ref color,ref sidewalksFlag);
			}
		}
		
		/// <summary>
		/// Decides the lock state of crossing element el from the road attached to it; with no
		/// road, nothing changes. If the road is attached by its first marker, the prefab at the
		/// road's other end is read through endPrefabScript, otherwise through startPrefabScript.
		/// color turns red when the road has a non-zero road type that differs from the element's,
		/// or when that other-end prefab is a custom prefab. sidewalksFlag is set only in the
		/// custom case, and only if the element includes a left or right sidewalk.
		/// </summary>
		public static void GetLockStatus(ERCrossingPrefabs scr,int el,ref Color color,ref bool sidewalksFlag)
		{
            if(scr.crossingElements[el].connectedRoad == null) return;
            if(scr.crossingElements[el].connectedMarker == 0) 
            {
                if(scr.crossingElements[el].connectedRoad.roadType != 0 && scr.crossingElements[el].connectedRoad.roadType != scr.crossingElements[el].roadType)
                {
                    color = Color.red;

                }
                if(scr.crossingElements[el].connectedRoad.endPrefabScript != null) 
                {
	                if(scr.crossingElements[el].connectedRoad.endPrefabScript.isCustomPrefab)
	                {
	                    color = Color.red;
                        if(scr.crossingElements[el].includeLeftSidewalk || scr.crossingElements[el].includeRightSidewalk)
                        {
                            
                            sidewalksFlag = true; 
                        }
	                }
                    if(scr.crossingElements[el].connectedRoad.roadType != 0 && scr.crossingElements[el].connectedRoad.endPrefabScript.crossingElements[scr.crossingElements[el].connectedRoad.endConnectionSegment].roadType != scr.crossingElements[el].roadType)
					{
                    }
                }                       
            }
            else
            {
                if(scr.crossingElements[el].connectedRoad.roadType != 0 && scr.crossingElements[el].connectedRoad.roadType != scr.crossingElements[el].roadType)
                {
                    color = Color.red;

                }
                if(scr.crossingElements[el].connectedRoad.startPrefabScript != null) 
                {
	                if(scr.crossingElements[el].connectedRoad.startPrefabScript.isCustomPrefab)
	                {
	                    color = Color.red;
                        if(scr.crossingElements[el].includeLeftSidewalk || scr.crossingElements[el].includeRightSidewalk)
                        {
                            
                            sidewalksFlag = true; 
                        }
	                }
                    if(scr.crossingElements[el].connectedRoad.roadType != 0 && scr.crossingElements[el].connectedRoad.startPrefabScript.crossingElements[scr.crossingElements[el].connectedRoad.startConnectionSegment].roadType != scr.crossingElements[el].roadType)
					{
                    }
                }                       
            }
		}
		
		
		/// <summary>
		/// Sidewalk control points of an ERCrossings object. A click toggles the point hovered in
		/// the previous pass and rebuilds the crossing. Every point is then drawn green when on and
		/// grey when off, and the one nearest hitPos, if within 1 unit, is highlighted larger in
		/// blue and stored for the next click.
		/// </summary>
		public static void OnScene(ERCrossings scr,Vector3 hitPos,Event cEvent, ref bool lockPrefabSelection)
		{
		    if(cEvent.type == EventType.MouseDown)
		    {
		        if(selectedSidewalkControlPoints != -1)
		        {
		            lockPrefabSelection = true;
		            scr.sidewalkControlStatus[selectedSidewalkControlPoints] = !scr.sidewalkControlStatus[selectedSidewalkControlPoints];
		            scr.OQQODDDQOO(selectedSidewalkControlPoints);
		            scr.OOOCOCDDOO(false,true);
		        }
		    }
		    
	        if(scr == null) return;
	        if(scr.sidewalkControlPoints == null) return;
	        float distance2     = 1000.0f;
	        int   i2            = -1;
	        // Hover here uses the distance to hitPos directly, not to the mouse ray.
	        for (int i = 0; i < scr.sidewalkControlPoints.Length; i++)
	        {
	            if(scr.sidewalkControlStatus[i]) Handles.color = new Color(0.25f,0.78f,0.26f,1.0f);
	            else                             Handles.color = new Color(0.75f,0.8f,0.81f,1.0f);
	            Vector3 tmpV = scr.transform.TransformPoint(scr.sidewalkControlPoints[i]);
	            Handles.SphereHandleCap(0,tmpV,scr.transform.rotation,1.5f,EventType.Repaint);
	            
	            
	            float tmpDistance = Vector3.Distance(hitPos, tmpV);
	            if(tmpDistance < distance2)
	            {
	                distance2 = tmpDistance;
	                i2 = i;
	            }
	        }
	        if(distance2 < 1.0f)
	        {
	            Handles.color = new Color(0.35f,0.5f,0.9f,0.9f);
	            Vector3 tmpV = scr.transform.TransformPoint(scr.sidewalkControlPoints[i2]);
	            Handles.SphereHandleCap(0,tmpV,scr.transform.rotation,2.0f,EventType.Repaint);
	            selectedSidewalkControlPoints = i2;
	            EditorUtility.SetDirty(scr);
	        }
	        else
	        {
	            if (selectedSidewalkControlPoints != -1) EditorUtility.SetDirty(scr);
	            selectedSidewalkControlPoints = -1;
	        }	
		
		}


		/// <summary>
		/// Saves a connection prefab asset in the dynamic prefabs resources folder and returns the
		/// loaded asset. The source is either sourceObject or a fresh instance of the resource
		/// named by source. That object is destroyed once the asset is written, even when it was
		/// passed in as sourceObject.
		/// </summary>
		public static GameObject CreatePrefab(string prefabname,string source,GameObject sourceObject,ERRoadTypes roadType,bool overwrite,bool newPrefab)
        {
            GameObject prefab2 = null;
            if(sourceObject != null) prefab2 = sourceObject;
            else                     prefab2 = Instantiate(Resources.Load(source)) as GameObject;
            ERCrossingPrefabs crossingPrefabs = prefab2.GetComponent<ERCrossingPrefabs>();

			// A zero prefabId is replaced by a random id from 0 up to 999999999; a non-zero id is
			// kept.
			if(crossingPrefabs.prefabId == 0) crossingPrefabs.prefabId = UnityEngine.Random.Range(0,1000000000);
			
			// Applies only with a road type and an ERCrossings component. Every side and element
			// then takes that type, sidewalks are switched off and the objects are marked as not
			// scene objects. An existing prefab (newPrefab false) also has its geometry rebuilt
			// for the new type.
			if(roadType != null && prefab2.GetComponent<ERCrossings>() != null)
			{
				ERCrossings crossings = prefab2.GetComponent<ERCrossings>();
				crossings.isSceneObject = false;
				crossings.frontRoadTypeID = roadType.id;
				crossings.backRoadTypeID = roadType.id;
				crossings.leftRoadTypeID = roadType.id;
				crossings.rightRoadTypeID = roadType.id;
				crossings.includeSidewalks = false;
				crossings.defaultSidewalkEnabledStatus = false;
				crossings.uniformCornersFlag = true;
                for(int i = 0; i < crossingPrefabs.crossingElements.Count; i++)
                {
                    if(crossingPrefabs.crossingElements[i] != null) crossingPrefabs.crossingElements[i].roadType = roadType.id;
                } 
				crossingPrefabs.isSceneObject = false;

				if(!newPrefab)
				{
                    List<ERModularRoad> tmp = new List<ERModularRoad>();

					crossings.UpdateToRoadType(roadType,ref tmp);
					crossings.OOOCOCDDOO(true,false);
				}
            }        
            prefab2.name = prefabname;
            // Mesh references are cleared before saving, so the asset holds none of the scene
            // meshes.
            prefab2.GetComponent<MeshFilter>().sharedMesh = null;
            prefab2.GetComponent<MeshCollider>().sharedMesh = null;

            string       name             = EROperations.OCCDQCQDDQ + "Resources/dynamic prefabs/" + prefabname + ".prefab";
            string       path             = EROperations.OCCDQCQDDQ + "Resources/dynamic prefabs/" + prefabname;

			
				// Without overwrite, a taken name gets the first free numeric suffix: if X.prefab
				// and X (1).prefab exist, X (2).prefab is used. With overwrite, the plain name is
				// used as it is.
				if(!overwrite)
				{
		            if(File.Exists(name))
		            {
	                    int          x                = 1;
	                    name                          = EROperations.OCCDQCQDDQ + "Resources/dynamic prefabs/" + prefabname + " (" + x + ").prefab";
	                    path                          = "Resources/dynamic prefabs/" + prefabname + " (" + x + ")";

	                    while(File.Exists(name))
	                    {
	                        x++;
	                        name                      = EROperations.OCCDQCQDDQ + "Resources/dynamic prefabs/" + prefabname + " (" + x + ").prefab";
	                        path                      = "Resources/dynamic prefabs/" + prefabname + " (" + x + ")";
	                    } 		            
		            }
				}

            // The asset is written first. The scene object is then destroyed and assets are saved
            // before the asset is reloaded by its path.
            PrefabUtility.CreatePrefab(name, prefab2);

            DestroyImmediate(prefab2);
            AssetDatabase.SaveAssets();

            // The GUID is read after saving and written into the asset's component, and the asset
            // is saved again so the value persists.
            string       guid             = AssetDatabase.AssetPathToGUID(name);
            prefab2                       = (GameObject)AssetDatabase.LoadAssetAtPath(name,typeof(GameObject));
			prefab2.GetComponent<ERCrossingPrefabs>().guid = guid;
			PrefabUtility.SavePrefabAsset(prefab2);

            Debug.Log("EasyRoads3Dv3: new connection prefab created: " + path);
            return prefab2;
        }
		/// <summary>
		/// Creates a snap connector prefab: an object with one crossing element of the given road
		/// type, saved under prefab sources/Snap Connectors and returned as the loaded asset.
		/// Returns null if the folder cannot be created.
		/// </summary>
		public static GameObject OCCODDQQCQ(string prefabname,ERRoadTypes roadType)
        {
            // The object is created in the scene, saved as a prefab, and then destroyed.
            GameObject prefab2 = new GameObject(prefabname);
            ERCrossingPrefabs crossingPrefabs = prefab2.AddComponent<ERCrossingPrefabs>();
			
			if(crossingPrefabs.prefabId == 0) crossingPrefabs.prefabId = UnityEngine.Random.Range(0,1000000000);
			
			ERCrossingElement tmps = new ERCrossingElement();
			tmps.roadType = roadType.id;
			// The centre sits 0.001 above the origin so that it is not Vector3.zero, which
			// GetConnectionIndexes skips.
			tmps.centerPoint = tmps.tmpCenterPoint = new Vector3(0,0.001f,0);
			crossingPrefabs.crossingElements.Clear();
			crossingPrefabs.crossingElements.Add(tmps);

            prefab2.name = prefabname;
            crossingPrefabs.isSceneObject = true;
			crossingPrefabs.isSnapConnector = true;

            string       path             = EROperations.OCCDQCQDDQ + "prefab sources/Snap Connectors/";
			// An existing lower-case folder is renamed to the capitalised one before any new
			// folder is created, so the connectors already in it move along.
			if(!Directory.Exists(path))
			{    
				string    oldPath             = EROperations.OCCDQCQDDQ + "prefab sources/snap connectors/";
            	if(Directory.Exists(oldPath)) 
            	{
            		Directory.Move(oldPath,path);
            	}
				
				if(!Directory.Exists(path))
				{
	                try 
	                {
	        		    Directory.CreateDirectory(path);
	                }
	                catch
	                {
	                    Debug.LogError("EasyRoads3D: Failed to create directory: " + path);
	                    return null;
	                }
                }  				
				
			}
            path                 = path + prefabname + ".prefab";
            string       name             = EROperations.OCCDQCQDDQ + "prefab sources\\Snap Connectors\\" + prefabname;
            PrefabUtility.CreatePrefab(path, prefab2);

            DestroyImmediate(prefab2);
            AssetDatabase.SaveAssets();

            prefab2                       = (GameObject)AssetDatabase.LoadAssetAtPath(path,typeof(GameObject));

            Debug.Log("EasyRoads3Dv3: new snap connector created: " + name);
            return prefab2;
        }
		/// <summary>
		/// Fills in roadShapeMatchCount wherever it is still 0, using ODOOOCQQQQ. This covers the
		/// elements of the named dynamic and custom prefabs, every crossing in the scene and every
		/// road. Values that are already set are left alone.
		/// </summary>
		public static void SetRoadShapeMatchCount(string[] OCDQCOQDDD,string[] OCOOCCODCD)
		{
				for(int i = 0; i < OCDQCOQDDD.Length; i++)
				{
					// The progress bar runs from 0 toward 1 for each list; with 4 prefabs, prefab
					// 3 shows 0.5.
					EditorUtility.DisplayProgressBar("Updating dynamic prefabs", "Processing prefab " + (i+1) + " of " + OCDQCOQDDD.Length, i * 1.0f / (OCDQCOQDDD.Length * 1.0f));
		            // Dynamic prefabs are updated on the loaded asset directly.
		            GameObject obj = Resources.Load("dynamic prefabs/" + OCDQCOQDDD[i]) as GameObject;
		            if (obj != null) {
		                ERCrossingPrefabs scr = obj.GetComponent<ERCrossingPrefabs>();
                        if(scr != null)
                        {
                            bool updateFlag = true;
                            for (int j = 0; j < scr.crossingElements.Count; j++)
                            {
                                if(scr.crossingElements[j].roadShapeMatchCount == 0) scr.crossingElements[j].roadShapeMatchCount = ODOOOCQQQQ(scr.crossingElements[j].roadShapeVecs,scr.crossingElements[j].sidewalkLeftVecs,scr.crossingElements[j].sidewalkRightVecs);
                            }

                        }
		            }
				}
				for(int i = 0; i < OCOOCCODCD.Length; i++)
				{
					EditorUtility.DisplayProgressBar("Updating custom prefabs", "Processing prefab " + (i+1) + " of " + OCOOCCODCD.Length, i * 1.0f / (OCOOCCODCD.Length * 1.0f));
		            GameObject obj = Resources.Load("custom prefabs/" + OCOOCCODCD[i]) as GameObject;
		            if (obj != null) {
						// Custom prefabs are edited on an instance. Only when a count changed is
						// the asset at the original path replaced by that instance and saved, and
						// the instance is destroyed either way.
						string assetPath = AssetDatabase.GetAssetOrScenePath(obj);
		                GameObject gObj = (GameObject)Instantiate(obj);
						ERCrossingPrefabs scr = gObj.GetComponent<ERCrossingPrefabs>();
                        if(scr != null)
                        {
                            bool updateFlag = false;
                            for (int j = 0; j < scr.crossingElements.Count; j++)
                            {
                                if(scr.crossingElements[j].roadShapeMatchCount == 0) 
                                {
                                    scr.crossingElements[j].roadShapeMatchCount = ODOOOCQQQQ(scr.crossingElements[j].roadShapeVecs,scr.crossingElements[j].sidewalkLeftVecs,scr.crossingElements[j].sidewalkRightVecs);
                                    updateFlag = true;
                                }
                            }

                            if(updateFlag)
                            {
                                UnityEngine.Object orgPrefab = PrefabUtility.CreateEmptyPrefab(assetPath);
                                PrefabUtility.ReplacePrefab(gObj,orgPrefab);
                                AssetDatabase.SaveAssets();
                            }

                            DestroyImmediate(gObj);
                        }

		            }
				}  				
				// Scene crossings and roads are updated in place. A road counts only its road
				// shape, with no sidewalk points.
				ERCrossingPrefabs[] list = (ERCrossingPrefabs[])FindObjectsOfType(typeof(ERCrossingPrefabs));
				int tmpInt = 0;
				foreach(ERCrossingPrefabs script in list)
				{
					tmpInt++;
					EditorUtility.DisplayProgressBar("Updating scene crossings", "Processing crossing " + tmpInt + " of " + list.Length, tmpInt * 1.0f / (list.Length * 1.0f));
					for (int j = 0; j < script.crossingElements.Count; j++)
					{
						if(script.crossingElements[j].roadShapeMatchCount == 0) script.crossingElements[j].roadShapeMatchCount = ODOOOCQQQQ(script.crossingElements[j].roadShapeVecs,script.crossingElements[j].sidewalkLeftVecs,script.crossingElements[j].sidewalkRightVecs);
					}
				}
				ERModularRoad[] allRoads = (ERModularRoad[])FindObjectsOfType(typeof(ERModularRoad));
				tmpInt = 0;
				foreach(ERModularRoad road in allRoads)
				{
					tmpInt++;
					EditorUtility.DisplayProgressBar("Updating roads", "Processing road " + tmpInt + " of " + allRoads.Length, tmpInt * 1.0f / (allRoads.Length * 1.0f));
					if(road.roadShapeMatchCount == 0) road.roadShapeMatchCount = ODOOOCQQQQ(road.roadShape,null,null);
				}
				
                EditorUtility.ClearProgressBar();
				Debug.Log("EasyRoads3Dv3: Roads and crossings prefabs have been updated to beta 6.3 changes");
		}
        /// <summary>
        /// Decides whether a road on the current crossing can be moved to another element, and
        /// stores the answer in connectionMatches. The first two elements with a connected road are
        /// found. With one connected road, any other element with the same roadShapeMatchCount is a
        /// match. With two, they must point over 130 degrees apart from the origin and share the
        /// count. Three or more connected roads give false.
        /// </summary>
        public static void OCOOCOCOOO(ERModularBase scr)
        {
            prefab = scr.OQDOODDQCQScript;
            int roadCounter = 0;
            connectionMatches = false;
            int roadCounter2 = 0;
            int index1 = -1;
            int index2 = -1;
            int tmpInt = 0;
            foreach (ERCrossingElement crossingElement in prefab.crossingElements)
            {
                if (crossingElement.connectedRoad != null)
                {
                    if (index1 == -1) index1 = tmpInt;
                    else if (index2 == -1) index2 = tmpInt;
                    roadCounter2++;
                }
                tmpInt++;
            }
            if (roadCounter2 == 1)
            {
                // index is the shape count of the one connected element. Other elements with that
                // count are counted, skipping index1 by position.
                int index = (prefab.crossingElements[index1] as ERCrossingElement).roadShapeMatchCount;
                roadCounter2 = 0;
                foreach (ERCrossingElement crossingElement in prefab.crossingElements)
                {
                    if (crossingElement.roadShapeMatchCount == index && roadCounter2 != index1)
                    {
                        roadCounter++;
                    }
                    roadCounter2++;

                }
                if (roadCounter > 0)
                {
                    connectionMatches = true;
                }
            }
            else if (roadCounter2 == 2)
            {
                Vector3 v_norm1 = prefab.crossingElements[index1].centerPoint.normalized;
                Vector3 v_norm2 = prefab.crossingElements[index2].centerPoint.normalized;
                // Example: centres at (0,0,5) and (0,0,-5) are 180 degrees apart and pass, while
                // (5,0,0) and (0,0,5) are 90 degrees apart and fail.
                float dieAngle = Vector3.Angle(v_norm1, v_norm2);
                if (dieAngle > 130)
                {
                    if (prefab.crossingElements[index1].roadShapeMatchCount == prefab.crossingElements[index2].roadShapeMatchCount) connectionMatches = true;
                }
            }
        }
        /// <summary>
        /// Swaps which elements of the static prefab the connected roads use. With one road, it
        /// moves to the next element of the same shape found by ODQOCCOOCC. With two, the first
        /// road moves to the second road's element and the second road to the first's. OCOOCOCOOO
        /// must have set prefab first, and at least one element must be connected.
        /// </summary>
        public static void OQOQOQQDCC(ERModularBase scr)
        {
            Vector3 pos;
            int count = 0;
            int index1 = -1;
            int index2 = -1;
            ERModularRoad road1 = null;
            ERModularRoad road2 = null;
            // With more than two connected roads, index2 and road2 end up as the last one found.
            foreach (ERCrossingElement crossingElement in prefab.crossingElements)
            {
                if (crossingElement.connectedRoad != null)
                {
                    if (index1 == -1)
                    {
                        index1 = count;
                        road1 = crossingElement.connectedRoad;
                    }
                    else
                    {
                        index2 = count;
                        road2 = crossingElement.connectedRoad;
                    }
                }
                count++;
            }




            int connectionRoad = index1;
            int oppConnectionRoad = -1;
            // ODQOCCOOCC wraps around and can return index1 itself when no other element shares
            // the shape.
            if (index2 == -1)
            {
                ODQOCCOOCC(index1, ref oppConnectionRoad);
            }
            else
            {
                oppConnectionRoad = index2;
            }
            if (oppConnectionRoad != -1)
            {
                // Both roads, the prefab and its transform are recorded, so one undo restores the
                // swap.
                Undo.RecordObject(road1, " Undo Connection Swap");
                Undo.RecordObject(prefab, " Undo Connection Swap");
                Undo.RecordObject(prefab.transform, " Undo Connection Swap");

                int tmpInt = -1;
                // The second road is detached first. tmpInt remembers whether its start (0) or its
                // last marker was the attached end.
                if (road2 != null)
                {
                    Undo.RecordObject(road2, " Undo Connection Swap");
                    if (prefab.crossingElements[index2].connectedRoad.startPrefabScript == prefab)
                    {
                        prefab.crossingElements[index2].connectedRoad.startPrefabScript = null;
                        prefab.crossingElements[index2].connectedRoad = null;
                        tmpInt = 0;
                    }
                    else
                    {
                        prefab.crossingElements[index2].connectedRoad.endPrefabScript = null;
                        prefab.crossingElements[index2].connectedRoad = null;
                        tmpInt = road2.markersExt.Count - 1;
                    }

                }
                int tmpInt2 = 0;
                Vector3 s, next;
                // The first road is detached from whichever end holds this prefab. s is that end
                // marker's position and next is the neighbouring spline point, stepping one
                // further if the two coincide; together they give the direction to align along.
                if (prefab.crossingElements[connectionRoad].connectedRoad.startPrefabScript == prefab)
                {
                    prefab.crossingElements[connectionRoad].connectedRoad.startPrefabScript = null;
                    prefab.crossingElements[connectionRoad].connectedRoad.startConnectionSegment = -1;
                    tmpInt2 = 0;
                    road1.nodeWithinRange = 0;
                    
                    pos = s = prefab.crossingElements[connectionRoad].connectedRoad.markersExt[0].position;
                    next = prefab.crossingElements[connectionRoad].connectedRoad.soSplinePoints[1];
                    if(s == next && prefab.crossingElements[connectionRoad].connectedRoad.soSplinePoints.Count > 2)
                    {
                        next = prefab.crossingElements[connectionRoad].connectedRoad.soSplinePoints[2];
                    }
                }
                else
                {
                    prefab.crossingElements[connectionRoad].connectedRoad.endPrefabScript = null;
                    prefab.crossingElements[connectionRoad].connectedRoad.endConnectionSegment = -1;
                    tmpInt2 = 1;
                    road1.nodeWithinRange = road1.markersExt.Count - 1;
                    
                    pos = s = prefab.crossingElements[connectionRoad].connectedRoad.markersExt[prefab.crossingElements[connectionRoad].connectedRoad.markersExt.Count - 1].position;
                    next = prefab.crossingElements[connectionRoad].connectedRoad.soSplinePoints[prefab.crossingElements[connectionRoad].connectedRoad.soSplinePoints.Count-2];
                    if(s == next && prefab.crossingElements[connectionRoad].connectedRoad.soSplinePoints.Count > 2)
                    {
                        next = prefab.crossingElements[connectionRoad].connectedRoad.soSplinePoints[prefab.crossingElements[connectionRoad].connectedRoad.soSplinePoints.Count-3];
                    }
                }
                prefab.crossingElements[connectionRoad].connectedRoad = null;
                prefab.crossingElements[connectionRoad].connectedMarker = -1;
                prefab.crossingElements[connectionRoad].connectedRoadGO = null;
                // With a second road, next becomes s pushed away from the second road's attached
                // marker, so the crossing lines up between the two road ends.
                if(road2 != null)
                {
                    Vector3 tmpOf = s-road2.markersExt[tmpInt].position;
                    next = s + tmpOf;

                }
                // The crossing is realigned so the target element meets s, and the first road is
                // reconnected to it from the end it was attached by.
                prefab.ODDCDCQCDC(s, next, oppConnectionRoad, road1);
                OQDCCQOOOCExt.OCCCOQCQCO(prefab, road1, road1.nodeWithinRange, oppConnectionRoad);
                if (tmpInt2 == 0)
                {
                    OCCDDDCCDC.OQCOCODCCD(road1, pos, prefab, oppConnectionRoad, true, false,false);
                }
                else
                {
                    OCCDDDCCDC.OQCOCODCCD(road1, pos, prefab, oppConnectionRoad, false, false,false);
                }
                // The second road takes the first road's old element, found in world space on the
                // moved crossing.
                if (road2 != null)
                {
                    pos = prefab.transform.TransformPoint(prefab.crossingElements[index1].tmpCenterPoint);
                    OQDCCQOOOCExt.OCCCOQCQCO(prefab, road2, road2.nodeWithinRange, index1);
                    if (tmpInt == 0)
                    {
                        road2.nodeWithinRange = 0;
                        OCCDDDCCDC.OQCOCODCCD(road2, pos, prefab, index1, true, false,false);
                    }
                    else
                    {
                        road2.nodeWithinRange = tmpInt;
                        OCCDDDCCDC.OQCOCODCCD(road2, pos, prefab, index1, false, false,false);
                    }
                }

                OQDDDQQCCO.UpdateSideObjectsInScene(scr);

            }
        }

        /// <summary>
        /// Searches cyclically after index for the next element with the same roadShapeMatchCount
        /// and writes it to newIndex. The caller must pass newIndex as -1, since the wrap-around
        /// pass runs only while it is still -1. Example: with shapes 3, 5, 3, 5 and index 2,
        /// element 3 is checked and then the search wraps to find element 0. If no other element
        /// matches, the wrap reaches index itself and returns it.
        /// </summary>
        public static void ODQOCCOOCC(int index,ref int newIndex)
        {
            int ROADSHAPE = prefab.crossingElements[index].roadShapeMatchCount;
            index++;
            if (index >= prefab.crossingElements.Count) index = 0;
            for (int i = index; i < prefab.crossingElements.Count; i++)
            {
                if (prefab.crossingElements[i].roadShapeMatchCount == ROADSHAPE)
                {
                    newIndex = i;
                    break;
                }
            }
            if (newIndex == -1)
            {
                for (int i = 0; i < index; i++)
                {
                    if (prefab.crossingElements[i].roadShapeMatchCount == ROADSHAPE)
                    {
                        newIndex = i;
                        break;
                    }
                }
            }
        }



        /// <summary>
        /// Counts the points of the left sidewalk, road shape and right sidewalk joined in that
        /// order, skipping any point within 0.01 of the one before it. Example: (0,0), (0,0.005),
        /// (1,0) counts 2. Empty input gives 0. Null side lists are skipped, but vecs itself is
        /// required.
        /// </summary>
        public static int ODOOOCQQQQ(List<Vector2> vecs,List<Vector2> lvecs,List<Vector2> rvecs)
        {
            List<Vector2>   list1   = new List<Vector2>();
            if(lvecs != null) list1.AddRange(lvecs);
			list1.AddRange(vecs);
            if(rvecs != null) list1.AddRange(rvecs);

            bool flag1 = true;

            int counter = 0;
            for (int i = 0; i < list1.Count; i++)
            {
                flag1 = true;
                if (i > 0)
                {
                    if (Vector2.Distance(list1[i-1], list1[i]) < 0.01)
                    {
                        flag1 = false;
                    }
                }
                if(flag1) counter++;
            }
            return counter;
        }

	    /// <summary>
	    /// Picks the two elements of prefab that point most nearly opposite ways, for a road to run
	    /// through. Candidates match the road's type, have a non-zero centre and pass the shape
	    /// filter, where 0 means any shape. If none qualify, the candidates are instead the
	    /// elements whose roadShapeMatchCount equals the road's. Among pairs more than 130 degrees
	    /// apart from the origin the widest wins. With fewer than two candidates, or no such pair,
	    /// index1 and index2 keep the values the caller passed, which is -1 in this file.
	    /// </summary>
	    public static void GetConnectionIndexes(ref int index1,ref int index2,ERCrossingPrefabs prefab,ERModularRoad road,int shapeMatchCount,bool force4Connections,double otherPrefab)
	    {


	        bool mergeFlag = false;
		    // When otherPrefab equals this prefab's id and all elements share one road type, the
		    // shape filter is dropped in the first pass.
		    if(otherPrefab == prefab.prefabId)
		    {
		    	mergeFlag = true;
		        for(int j = 0; j < prefab.crossingElements.Count-1; j++)
		        {
					if(prefab.crossingElements[j].roadType != prefab.crossingElements[j+1].roadType)
					{
						mergeFlag = false;
						break;
					}
				}
		    }

			List<ERCrossingElement> tmpElements = new List<ERCrossingElement>();
			List<int> tmpIndex = new List<int>();
			int tmpInt = 0;
			foreach(ERCrossingElement element in prefab.crossingElements)
			{
		        if (element.roadType == road.roadType && element.centerPoint != Vector3.zero && (shapeMatchCount == 0 || shapeMatchCount == element.roadShapeMatchCount || mergeFlag))
		        {
					tmpElements.Add(element);
					tmpIndex.Add(tmpInt);
		        }
				tmpInt++;
			}

			if(tmpElements.Count == 0)
			{
				tmpInt = 0;
				foreach(ERCrossingElement element in prefab.crossingElements)
				{
			        if (element.roadShapeMatchCount == road.roadShapeMatchCount && element.centerPoint != Vector3.zero && (shapeMatchCount == 0 || shapeMatchCount == element.roadShapeMatchCount ))
			        {
						tmpElements.Add(element);
						tmpIndex.Add(tmpInt);
			        }
					tmpInt++;
				}
			}

			if(tmpElements.Count > 1)
			{
				float angle = 0;
				int tmpIndex2 = -1;
				for(int i = 0; i < tmpElements.Count-1; i++)
				{
					for(int j = i+1; j < tmpElements.Count; j++)
					{
						Vector3 v_norm1 = tmpElements[i].centerPoint.normalized;
						Vector3 v_norm2 = tmpElements[j].centerPoint.normalized;
						float dieAngle = Vector3.Angle(v_norm1, v_norm2);
				        if(dieAngle > 130) 
				        {
			                // Only a strictly greater angle wins, so on a tie the first pair found
			                // is kept.
			                if(dieAngle > angle)
			                {
			                    angle = dieAngle;
			                    index1 = tmpIndex[i];
			                    index2 = tmpIndex[j];
			                }
				            tmpIndex2++;
				        }						
					}
				}
			}
	    }	

        /// <summary>
        /// Thins the markers next to one end of road so that end can be moved to targetPos without
        /// folding back. From a non-zero index it walks back toward the start; from 0 it walks
        /// forward. A neighbour that is nearer targetPos than the end marker, or within 5 units of
        /// it, is removed if the road runs nearly straight through it; otherwise it is moved 15
        /// units from targetPos and the walk stops. The walk also stops at the first neighbour that
        /// meets neither test. index returns as the last marker index, or 0.
        /// </summary>
        public static void OCCOQCCDDD(ERModularRoad road,ref int index,Vector3 targetPos)
        {
            if (index != 0)
            {

                Vector3 pos = road.markersExt[index].position;
                float dist = Vector3.Distance(pos, targetPos);
                bool flg = false;
                index--;
                while (index > 0 && !flg)
                {

                    float distSwap = Vector3.Distance(road.markersExt[index].position, targetPos);
                    float distSwap2 = Vector3.Distance(road.markersExt[index].position, pos);
                    if (distSwap < dist || distSwap2 < 5.0f)
                    {
                        Vector3 v3 = road.markersExt[index].position - road.markersExt[index+1].position;
                        v3.y = 0;
                        Vector3 v4 = road.markersExt[index].position - road.markersExt[index-1].position;
                        v4.y = 0;
                        // An angle over 135 degrees between the flattened vectors to both
                        // neighbours means the marker lies almost on the line between them.
                        // Example: neighbours at (-10,0,0) and (10,0,0) around (0,0,0) give 180
                        // degrees, so the marker is removed.
                        if(Vector3.Angle(v3,v4) > 135)
                        {
                            road.markersExt.RemoveAt(index);
                        }
                        else
                        {
                            

                            Undo.RecordObject(road.markersExt[index],"Split Road");
                            // v3 points from the neighbour nearer the moved end to this marker, so
                            // the marker is placed 15 units from targetPos, away from that end.
                            road.markersExt[index].position = targetPos + Vector3.Normalize(v3) * 15;
                            flg = true;
                        }
                    }
                    else
                    {
                        flg = true;
                    }
                    index--;
                }
                index = road.markersExt.Count - 1;

            }
            else
            {

                Vector3 pos = road.markersExt[index].position;
                float dist = Vector3.Distance(pos, targetPos);
                bool flg = false;
                index++;
                while (index < road.markersExt.Count - 1 && !flg)
                {

                    float distSwap = Vector3.Distance(road.markersExt[index].position, targetPos);
                    float distSwap2 = Vector3.Distance(road.markersExt[index].position, pos);
                    if (distSwap < dist || distSwap2 < 5.0f)
                    {
                        Vector3 v3 = road.markersExt[index].position - road.markersExt[index-1].position;
                        v3.y = 0;
                        Vector3 v4 = road.markersExt[index].position - road.markersExt[index+1].position;
                        v4.y = 0;
                        if(Vector3.Angle(v3,v4) > 135)
                        {
                            road.markersExt.RemoveAt(index);
                        }
                        else
                        {
                            

                            Undo.RecordObject(road.markersExt[index],"Split Road");
                            road.markersExt[index].position = targetPos + Vector3.Normalize(v3) * 15;
                            flg = true;
                        }
                    }
                    else
                    {
                        flg = true;
                    }
                    index++;
                }
                index = 0;
            }
        }

        /// <summary>
        /// Copies each side object's id onto every entry that references it. This covers the road
        /// and marker side-object data of all scene roads, scene side-object instances and the road
        /// types' data. Afterwards the road types are stamped and buildSOinEditMode is set.
        /// </summary>
        public static void UpdateSideObjectsID(ERModularBase baseScript)
        {
            ERModularRoad[] allRoads = (ERModularRoad[])FindObjectsOfType(typeof(ERModularRoad));
            foreach (ERModularRoad road in allRoads)
            {
                foreach (ERSORoadExt so in road.soDataExt)
                {
                    so.id = so.sideObject.id;
                }
                foreach (ERMarkerExt marker in road.markersExt)
                {
                    foreach (ERSOMarkerExt so in marker.soData)
                    {
                        so.id = so.sideObject.id;
                    }
                }

            }

            ERSideObjectInstance[] soInstances = (ERSideObjectInstance[])FindObjectsOfType(typeof(ERSideObjectInstance));
            foreach (ERSideObjectInstance so in soInstances)
            {
                so.id = so.so.id;
            }

			for (int i = 0; i < baseScript.roadTypes.Count; i++)
			{
		        foreach (ERRoadTypes rt in baseScript.roadTypes)
		        {
		            foreach (ERSORoadExt so in rt.soDataExt)
		            {
		                so.id = so.sideObject.id;
		            }
		            rt.UpdateTimestamp();
		        }
			}
            baseScript.buildSOinEditMode = true;
            Debug.Log("EasyRoads3Dv3: side object data and road network instances have been updated. It is recommended to save your scene");
        }
        
        /// <summary>
        /// Turns straight bending off on every ERCrossings in the scene and on its prefab script.
        /// </summary>
        public static void ODDDDQQQQC()
        {
            ERCrossings[] allCrossings = (ERCrossings[])FindObjectsOfType(typeof(ERCrossings));
            foreach(ERCrossings crossing in allCrossings)
            {
                crossing.tStraightBending = false;
                crossing.prefabScript.tStraightBending = false;
            }
        }


		/// <summary>
		/// Asks once whether to back up terrains, then sets backupFlagNotification on each
		/// ERTerrain. If the user agreed, each terrain's heightmap, vegetation and splatmap data
		/// are written to a folder named after its terrain data asset's GUID, inside the backup
		/// folder. Afterwards the base object is moved to the origin, and its Connection Objects
		/// and Road Objects children to baseVector.
		/// </summary>
		public static void DoTerrainBackups(ERModularBase scr)
        {
            ERTerrain[] m_terrains = (ERTerrain[])FindObjectsOfType(typeof(ERTerrain));
            bool backupFlag = false;
            if(EditorUtility.DisplayDialog("Terrain Backup", "Do you want EasyRoads3Dv3 to backup your terrain(s)?", "yes","no"))
            {
                backupFlag = true;
            }


            string backupFolder = ERFileHandling.GetBackupFolder();
            int p = 0;
            foreach(ERTerrain script in m_terrains)
            {
                script.backupFlagNotification = true;
                if(backupFlag)
                {
                    Terrain tmpTr = script.gameObject.GetComponent<Terrain>();
                    string guid = AssetDatabase.AssetPathToGUID(AssetDatabase.GetAssetPath(tmpTr.terrainData));
                    Debug.Log(guid);
                    // Three progress steps per terrain: step k of terrain p shows (3p + k) / (3n).
                    // With two terrains, the second terrain's splatmap step shows 5/6.
                    EditorUtility.DisplayProgressBar("Backup Terrain Object(s)", "Backing up Terrain Heightmap" + (p+1) + " of " + m_terrains.Length, p*3.0f / (m_terrains.Length * 3));
                    Terrain tmpTerrain = script.gameObject.GetComponent<Terrain>();
                    string terrainBackupFolder = backupFolder + "/" + guid + "/";
                    Debug.Log(terrainBackupFolder);                    
                    ERFileHandling.CheckTerrainBackupFolder(terrainBackupFolder);
                    // Each step has its own try block, so a failure is logged and the remaining
                    // steps and terrains still run.
                    try
                    {
                        ERTerrainHandling.GetHeightData(tmpTerrain,terrainBackupFolder);
                    }
                    catch
                    {
                        Debug.LogError("EasyRoads3Dv3: the heightmap backup for terrain: " + script.gameObject.name + "failed!");
                    }
                    EditorUtility.DisplayProgressBar("Backup Terrain Object(s)", "Backing up Terrain Vegetation" + (p+1) + " of " + m_terrains.Length, (p*3.0f+1.0f) / (m_terrains.Length * 3));
                    try
                    {
                        ERTerrainHandling.GetVegetation(tmpTerrain,terrainBackupFolder);
                    }
                    catch
                    {
                        Debug.LogError("EasyRoads3Dv3: the trees backup for terrain: " + script.gameObject.name + "failed!");
                    }
					
                    EditorUtility.DisplayProgressBar("Backup Terrain Object(s)", "Backing up Terrain Splatmap " + (p+1) + " of " + m_terrains.Length, (p*3.0f+2.0f) / (m_terrains.Length * 3));
                    try
                    {
                        ERTerrainHandling.GetSplatmaps(tmpTerrain,terrainBackupFolder);
						ERTerrainHandling.ODODDOCQQO(tmpTerrain,terrainBackupFolder);
                    }
                    catch
                    {
                        Debug.LogError("EasyRoads3Dv3: the splatmap backup for terrain: " + script.gameObject.name + "failed!");
                    }

                    p++;

                }
            }
            if(backupFlag) Debug.Log("Backup completed");
            EditorUtility.ClearProgressBar();
            // Transform.Find looks up direct children by name.
            Transform connectionObjects = scr.transform.Find("Connection Objects");
            Transform roadObjects = scr.transform.Find("Road Objects");
            scr.transform.position = Vector3.zero;
            // baseVector is raised by scr.raise only once terrainDone is set.
            if(scr.terrainDone) scr.baseVector = new Vector3(0,scr.raise,0);
            else scr.baseVector = Vector3.zero;
            connectionObjects.position = scr.baseVector;
            roadObjects.position = scr.baseVector;
        }
        
        /// <summary>
        /// Dispatches a snap or connection request. A negative el only resets straight bending on
        /// all crossings and returns false. A zero pos with at least two dynamic prefabs calls
        /// OOOCOCCOCO with the first. Otherwise, when OQQQCQOOCO is off, the first two dynamic
        /// prefabs go to OOQDCQQCCQ, or, failing that, the first two custom ones. When it is on,
        /// ODQCCODDCO decides and its result is returned. Returns true when either of the other
        /// calls ran, and false when no branch applied.
        /// </summary>
        public static bool ODOCQCOQDO(ERModularBase scr,ERCrossingPrefabs[] dynPrefabs,ERCrossingPrefabs[] custPrefabs,string[] dynPrefabStrings,string[] custPrefabStrings,ERModularRoad otherRoad,Vector3 pos,int el,bool rFlag,bool sFlag,ref int snapRoads,ref int otherMarker,ref bool noRoom)
        {
            if(el < 0)
            {
                ODDDDQQQQC();
                
            }
            else
            {
            	if(pos == Vector3.zero)
            	{
					if(dynPrefabs.Length > 1)
					{
						OCCDOQQOOO.OOOCOCCOCO(scr,dynPrefabs[0],el,otherRoad,0);
                        return true;
					}
            	}
                else if(!scr.OQQQCQOOCO)
                {
                    if(dynPrefabs.Length > 1)
                    {
                        OCCDOQQOOO.OOQDCQQCCQ(scr,dynPrefabs[0],el,otherRoad,dynPrefabs[1],0);
                        
                        return true;
                    }
                    else if(custPrefabs.Length > 1)
                    {
                        OCCDOQQOOO.OOQDCQQCCQ(scr,custPrefabs[0],el,otherRoad,custPrefabs[1],0);
                        return true;
                    }
                }
                else
                {

                    bool ret = EROCOCCQQDODEditor.ODQCCODDCO(scr,dynPrefabs,custPrefabs,dynPrefabStrings,custPrefabStrings,otherRoad,pos,el,rFlag,ref snapRoads,ref otherMarker,ref noRoom);
                    return ret;
                }
            }
            return false;
        }

		/// <summary>
		/// Migrates every scene road from markers to markersExt and from soData to soDataExt. Each
		/// field is copied, list data goes into new lists, and the old lists are then cleared. Road
		/// types and the road presets of the ERSideObjectsLog resource are migrated the same way,
		/// and that resource is saved.
		/// </summary>
		public static void OOOQQOQQQQ(ERModularBase scr)
		{
    		ERModularRoad[] fTrackArray = (ERModularRoad[])FindObjectsOfType(typeof(ERModularRoad)); 
    		
    		int trackCounter = fTrackArray.Length;
    		int tCount = 0;

            foreach(ERModularRoad track in fTrackArray)
            {
            	EditorUtility.DisplayProgressBar("Updating Roads", "Road " + (tCount+1) + " of " + trackCounter, tCount*1.0f / (trackCounter * 1.0f));
            	
            	// Existing markersExt entries are discarded and rebuilt in the order of markers.
            	track.markersExt.Clear();
            	int counter = 0;
            	// Iterates a copy, so entries of markers can be set to null inside the loop.
            	foreach(ERMarker oldMarker in track.markers.ToArray())
            	{
            		ERMarkerExt markerExt = ERMarkerExt.CreateInstance(Vector3.zero,track,0);
            		markerExt.activeSplineNode = oldMarker.activeSplineNode;
            		markerExt.leftIndent = oldMarker.leftIndent;
            		markerExt.leftIndentAlignment = oldMarker.leftIndentAlignment;
            		markerExt.rightIndent = oldMarker.rightIndent;
            		markerExt.rightIndentAlignment = oldMarker.rightIndentAlignment;
            		markerExt.leftSurrounding = oldMarker.leftSurrounding;
            		markerExt.rightSurrounding = oldMarker.rightSurrounding;
            		markerExt.bridgeObject = oldMarker.bridgeObject;
            		markerExt.bridgeStartLevelDistance = oldMarker.bridgeStartLevelDistance;
            		markerExt.bridgeEndLevelDistance = oldMarker.bridgeEndLevelDistance;
            		markerExt.rotation = oldMarker.rotation;
            		markerExt.position = oldMarker.position;
            		markerExt.controlType = oldMarker.controlType;
            		markerExt.rotations = oldMarker.rotations;
            		markerExt.circularRadius = oldMarker.circularRadius;
            		markerExt.circularAngle = oldMarker.circularAngle;
            		markerExt.circularSegments = oldMarker.circularSegments;
            		markerExt.splineStrength = oldMarker.splineStrength;
            		markerExt.direction = oldMarker.direction;
            		markerExt.followTerrainContours = oldMarker.followTerrainContours;
            		markerExt.startSplinePoint = oldMarker.startSplinePoint;
            		markerExt.startDistance = oldMarker.startDistance;
            		markerExt.startUVY = oldMarker.startUVY;
            		markerExt.totalDistance = oldMarker.totalDistance;
            		markerExt.totalDistanceString = oldMarker.totalDistanceString;
            		markerExt.angleString = oldMarker.angleString;
            		markerExt.rotationCenter = oldMarker.rotationCenter;

            		
            		foreach(ERSOMarker so in oldMarker.soData)
            		{
            			markerExt.soData.Add(ERSOMarkerExt.CreateInstance(so.sideObject,false));
              			CopySoMarkerData(markerExt.soData[markerExt.soData.Count-1],so);
            		}
            		
            		markerExt.controllerType = oldMarker.controllerType;
            		markerExt.attachExit = oldMarker.attachExit;
					markerExt.exitType = oldMarker.exitType;
					markerExt.exitGeometryType = oldMarker.exitGeometryType;
					markerExt.startExitInt = oldMarker.startExitInt;
					markerExt.endExitInt = oldMarker.endExitInt;
					markerExt.startExitOffset = oldMarker.startExitOffset;
					markerExt.extrusionDistance = oldMarker.extrusionDistance;
					markerExt.extrusionType = oldMarker.extrusionType;
					markerExt.fixedDistance = oldMarker.fixedDistance;
					markerExt.connectionAngle = oldMarker.connectionAngle;
					markerExt.connectionRadius = oldMarker.connectionRadius;
					markerExt.exitMaterial = oldMarker.exitMaterial;
					markerExt.connectionMaterial = oldMarker.connectionMaterial;
					markerExt.exitRoadType = oldMarker.exitRoadType;
					markerExt.connectionRoadType = oldMarker.connectionRoadType;
					
					// The outer vertex lists are copied list by list, so the new marker shares no
					// inner list with the old one. The extrusion and curve lists are always
					// created, while the fixed list is replaced only when the old one exists.
					markerExt.exitOuterVerticesExtrusion = new List<List<Vector3>>();
					if(oldMarker.exitOuterVerticesExtrusion != null)
					{
						foreach(List<Vector3> list in oldMarker.exitOuterVerticesExtrusion)
						{
							markerExt.exitOuterVerticesExtrusion.Add(new List<Vector3>( (IEnumerable<Vector3>) list));
						}
					}
					if(oldMarker.exitOuterVerticesFixed != null)
					{
						markerExt.exitOuterVerticesFixed  = new List<List<Vector3>>();			
						foreach(List<Vector3> list in oldMarker.exitOuterVerticesFixed)
						{
							markerExt.exitOuterVerticesFixed.Add(new List<Vector3>( (IEnumerable<Vector3>) list));
						}
					}
					markerExt.exitOuterVerticesCurve = new List<List<Vector3>>();
					if(oldMarker.exitOuterVerticesCurve != null)
					{
						foreach(List<Vector3> list in oldMarker.exitOuterVerticesCurve)
						{
							markerExt.exitOuterVerticesCurve.Add(new List<Vector3>( (IEnumerable<Vector3>) list));
						}
					}
					
					markerExt.exitInnerVertices = new List<Vector3>( (IEnumerable<Vector3>) oldMarker.exitInnerVertices);
					markerExt.roadShape = new List<Vector2>( (IEnumerable<Vector2>) oldMarker.roadShape);
					markerExt.roadShapeVecsGlobal = new List<Vector3>( (IEnumerable<Vector3>) oldMarker.roadShapeVecsGlobal);


					markerExt.perpDir = oldMarker.perpDir;
					markerExt.perpDirRotated = oldMarker.perpDirRotated;
            		
            		track.markersExt.Add(markerExt);
            		track.markers[counter] = null;
            		counter++;
            	}
            	track.markers.Clear();
            	track.soDataExt.Clear();
            	// Road-level side-object data is migrated the same way, one new entry per old
            	// entry.
            	foreach(ERSORoad so in track.soData)
            	{
            		track.soDataExt.Add(ERSORoadExt.CreateInstance(so.sideObject));	
              		CopySORoadData(track.soDataExt[track.soDataExt.Count-1],so);  		
            	}
            	track.soData.Clear();
                tCount++;
            }
            
            foreach(ERRoadTypes rt in scr.roadTypes)
            {
                // Road types with no old data keep their current soDataExt.
                if(rt.soData.Count > 0)
        		{
                    rt.soDataExt.Clear();
    		        foreach(ERSORoad so in rt.soData)
    		        {
    		            rt.soDataExt.Add(ERSORoadExt.CreateInstance(so.sideObject));  
    		            CopySORoadData(rt.soDataExt[rt.soDataExt.Count-1],so); 
    		        } 
    		        rt.soData.Clear();           		
        		}
            }
            
    		GameObject logObj = Resources.Load("ERSideObjectsLog") as GameObject;
    		if(logObj != null)
    		{
    			ERSideObjectLog log = logObj.GetComponent<ERSideObjectLog>();
    			if(log != null)
    			{
    				for(int i = 0; i < log.roadPresets.Count; i++)
    				{
    					log.roadPresets[i].soDataExt.Clear();
    					int counter = 0;
    					foreach(ERSORoad so in log.roadPresets[i].soData)
    					{
    						// Preset entries without a side object are skipped and logged with
    						// their position in the list. The counter tracks that position for
    						// skipped and copied entries alike.
    						if(so.sideObject != null)
                            {
	    						log.roadPresets[i].soDataExt.Add(ERSORoadExt.CreateInstance(so.sideObject));
                				CopySORoadData(log.roadPresets[i].soDataExt[log.roadPresets[i].soDataExt.Count-1],so);    
                            }
                            else
                            {
                                Debug.Log("road preset: " + log.roadPresets[i].roadTypeName + " - empty side object: " + counter);
                            }
                            counter++;
    					}
    				}
    			}
    			AssetDatabase.SaveAssets();
    		}
			
            EditorUtility.ClearProgressBar();
            Debug.Log("upgrade has finished");
	    }


        /// <summary>
        /// Copies road side-object settings field by field into the new data. vecPositions gets its
        /// own list, so later edits to one do not change the other.
        /// </summary>
        public static void CopySORoadData(ERSORoadExt newSo,ERSORoad so)
        {
            newSo.sideObject = so.sideObject;
            newSo.id = so.id;
            newSo.active = so.active;
            newSo.vecPositions = new List<Vector3>((IEnumerable<Vector3>)so.vecPositions);
            newSo.toggleActive = so.toggleActive;
            newSo.xPosition = so.xPosition;
            newSo.yPosition = so.yPosition;
            newSo.randomRotation = so.randomRotation;
            newSo.randomMinRotation = so.randomMinRotation;
            newSo.randomMaxRotation = so.randomMaxRotation;
            newSo.minRandomRotationDistance = so.minRandomRotationDistance;
            newSo.maxRandomRotationDistance = so.maxRandomRotationDistance;
            newSo.xPosChange = so.xPosChange;
            newSo.yPosChange = so.yPosChange;
            newSo.rotationAngleChange = so.rotationAngleChange;
            newSo.rotationDistanceChange = so.rotationDistanceChange;
            newSo.lockRandomRotations = so.lockRandomRotations;
            newSo.randomXPositionChange = so.randomXPositionChange;
            newSo.xPositionDistanceChange = so.xPositionDistanceChange;
            newSo.randomXPosition = so.randomXPosition;
            newSo.randomMinXPosition = so.randomMinXPosition;
            newSo.randomMaxXPosition = so.randomMaxXPosition;
            newSo.minRandomXPositionDistance = so.minRandomXPositionDistance;
            newSo.maxRandomXPositionDistance = so.maxRandomXPositionDistance;
        }
        /// <summary>
        /// Marker-level counterpart of CopySORoadData. nodeList and nodeShapeVecsGlobal are copied
        /// into new lists, and the other fields by assignment.
        /// </summary>
        public static void CopySoMarkerData(ERSOMarkerExt newSo,ERSOMarker so)
        {
            newSo.sideObject = so.sideObject;
            newSo.id = so.id;
            newSo.active = so.active;
            newSo.startOffset = so.startOffset;
            newSo.endOffset = so.endOffset;
            newSo.splineActive = so.splineActive;
            newSo.sidewaysDistance = so.sidewaysDistance;
            newSo.startOffsetV3 = so.startOffsetV3;
            newSo.endOffsetV3 = so.endOffsetV3;
            newSo.startOffsetDir = so.startOffsetDir;
            newSo.endOffsetDir = so.endOffsetDir;
            newSo.startOffsetV3nb = so.startOffsetV3nb;
            newSo.endOffsetV3nb = so.endOffsetV3nb;
            newSo.curStartInt = so.curStartInt;
            newSo.curEndInt = so.curEndInt;
            newSo.startOffsetActive = so.startOffsetActive;
            newSo.endOffsetActive = so.endOffsetActive;
            newSo.nodeList = new List<Vector2>((IEnumerable<Vector2>)so.nodeList);
            newSo.nodeShapeVecsGlobal = new List<Vector3>((IEnumerable<Vector3>)so.nodeShapeVecsGlobal);
            newSo.rotation = so.rotation;
            newSo.rotationAngle = so.rotationAngle;
            newSo.rotationDistance = so.rotationDistance;
            newSo.rotationCenter = so.rotationCenter;
        }
        
        
    }
}
