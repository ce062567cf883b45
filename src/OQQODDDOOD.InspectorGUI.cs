/*
 * Draws the custom Inspector for the road network component `scr` as a toolbar of tabs. The tabs
 * are scene control for the current road (`scr.OCQDDODOQO`) or the selected connection, adding a
 * new road, build and terrain settings, and info; the remaining tabs hand off to other classes.
 * Each pass first refreshes the serialized wrappers, then draws the chosen tab, comparing each
 * field's value before and after its control to raise local flags or call rebuild helpers. At the
 * end it applies the serialized edits and pins the root transform. Only then does it act on the
 * collected flags (material swap, shape regeneration, join/split/insert, deselection), so those
 * actions see the values the user just entered.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEditor;
using EasyRoads3Dv3;
namespace EasyRoads3Dv3Editor{
public partial class OQQODDDOOD : Editor {
public override void OnInspectorGUI(){
// Returning here skips the whole pass, including the Update and ApplyModifiedProperties calls on
// the serialized objects, so nothing is read or written while the network is locked.
if(scr.lockRoadNetwork)return;
//============ check for temp stuff in scene =============
if(scr.transform.Find("Temp Crossing Prefabs")){
foreach(Transform temp in scr.transform.Find("Temp Crossing Prefabs")){
Selection.activeGameObject = temp.gameObject;
BFAAA = true;
Debug.LogError("EasyRoads3Dv3: A source prefab is still in the scene."+
"Please Save / Delete this prefab first before continuing work on" +
" the road network itself.");
GUIUtility.ExitGUI();
break;
}
}
//=================================================================================
bool splitRoad = false, joinRoads = false, insertConnector = false, menuChanged = false, roadShapeChanged = false;
// terrainsUpdated and scr.roadUpdated are cleared every pass, so a true value at the end always
// comes from this pass.
terrainsUpdated = scr.roadUpdated = false;
bool materialsChanged = false, deselectRoad = false, resetNodeSelection = false;Material[] materials = null;
float previousValue, minValue, maxValue;int previousIndex;bool previousFlag;Vector3 position;
// Despite its name, screenCenter holds the full Inspector width; currentViewWidth becomes the
// label width passed to every ERMinMaxSlider call below.
float screenCenter = EditorGUIUtility.currentViewWidth;
currentViewWidth = 115;
if(Screen.width<375){currentViewWidth=115;}else{
// Inspector widths from 277 to 1515 map to t in 0..1, and Mathf.Lerp clamps t beyond that.
// Example: width 896 gives t = 619/1238 = 0.5, the factor 0.39 and a label width of 349.
float midWidth = (screenCenter-277)/(950+288);
currentViewWidth = (int)(Mathf.Lerp(.36f,.42f,midWidth)*screenCenter);
}
// The serialized objects are refreshed before any control reads them, so undo steps and edits made
// elsewhere show up in this pass.
if(m_SerObj.targetObject != null)m_SerObj.Update();
if(scr.OCQDDODOQO != null){
// When the road or marker wrapper has lost its target, or Update throws because the target was
// destroyed, SetSerializedRoad rebuilds them for the current road and marker index instead of
// drawing from a dead object.
if(m_SerRoad != null){try{
if(m_SerRoad.targetObject != null)m_SerRoad.Update();else{SetSerializedRoad(scr.OCQDDODOQO,scr.OCCDCQCOQC);m_SerRoad.Update();}
}catch{SetSerializedRoad(scr.OCQDDODOQO,scr.OCCDCQCOQC);}}
if(m_SerMarker != null){try{
if(m_SerMarker.targetObject != null)m_SerMarker.Update();else{SetSerializedRoad(scr.OCQDDODOQO,scr.OCCDCQCOQC);m_SerMarker.Update();}
}catch{SetSerializedRoad(scr.OCQDDODOQO,scr.OCCDCQCOQC);}}
// Failures on the side-object marker wrapper are swallowed with no rebuild; that wrapper is simply
// not refreshed in that pass.
if(m_serERSOMarker != null){try{if(m_serERSOMarker.targetObject != null)m_serERSOMarker.Update();}catch{}}}
// If the stored tab index differs from the one seen last pass, it was changed outside the toolbar
// (for example by the buttons that jump to tab 0 or 4), and scr.selectedRoadType is reset to 0.
if(tempToolbarInt!=ᙅ.intValue){scr.selectedRoadType = 0;}
tempToolbarInt = ᙅ.intValue;
GUILayout.Space(15);//===================== main menu buttons ======================
int previousMenu = ᙅ.intValue;
ᙅ.intValue = GUILayout.Toolbar(ᙅ.intValue, scr.menuTexs,GUILayout.Height(30));
// A tab switch only counts when the toolbar result differs from the value before it was drawn.
if(previousMenu!=ᙅ.intValue){
// While p.boolValue is true, any tab other than 3 is forced back to 3. Otherwise, if
// scr.terrainDone is set, the terrain is restored with OCDQQQODCC(true) behind a progress bar
// before the new tab is drawn.
if(p.boolValue && ᙅ.intValue !=3){ᙅ.intValue = 3;}else{
if(scr.terrainDone){EditorUtility.DisplayProgressBar("Restore Terrain...","...",0f);
scr.OCDQQQODCC(true);p.boolValue=false;EditorUtility.ClearProgressBar();}
// Both prefab-grid selections are cleared so the attach grids show nothing chosen. menuChanged
// makes the Add New Road tab reload its defaults on first display.
OQODDDQCOO = -1;OQDOCCOQDD=-1;menuChanged = true;
// Before tab 5 sorts side objects, pending edits are applied so the sort sees them; the serialized
// object is then updated again so later controls read the sorted data.
if(ᙅ.intValue==5){if(m_SerObj.targetObject != null)m_SerObj.ApplyModifiedProperties();ERSideObjectsManager.SortSideObjects(scr);ERSideObjectsManager.OODDDCCQCD(scr);if(m_SerObj.targetObject != null)m_SerObj.Update();}}}
EditorGUILayout.Space();//============ scene control ==============
if(ᙅ.intValue == 0){
EditorGUILayout.Space();
ODQOCQQCCQ(" Scene Control","",scr.menuTexs[0]);
GUILayout.Space(20);
// Going by the button labels, the int argument to SetBridgeAlignment picks the direction (0 moves
// the secondary road to the bridge, 1 the bridge to the road). The three flags pick height, length
// and road alignment. The Apply All pair appears only when all three checks hold.
if(meshBridgeFlag){
EditorGUILayout.HelpBox("\n  Align Bridge:  \n",MessageType.None,true);
EditorGUILayout.Space();
if(meshBridgeHeightFlag){
if(GUILayout.Button("Align Secondary Road Height to Bridge")){
OCQQOCDCQQ.SetBridgeAlignment(scr,scr.selectedObjects,0,true,false,false);}
if(GUILayout.Button("Align Bridge height to Secondary road")){
OCQQOCDCQQ.SetBridgeAlignment(scr,scr.selectedObjects,1,true,false,false);}
}
if(meshBridgeLengthFlag){
if(GUILayout.Button("Match Bridge Length")){
OCQQOCDCQQ.SetBridgeAlignment(scr,scr.selectedObjects,1,false,true,false);}
}
if(meshBridgeAlignRoadFlag){
if(GUILayout.Button("Align Secondary Road With Bridge")){
OCQQOCDCQQ.SetBridgeAlignment(scr,scr.selectedObjects,1,false,false,true);}
}
if(meshBridgeHeightFlag && meshBridgeLengthFlag && meshBridgeAlignRoadFlag){
EditorGUILayout.Space();
if(GUILayout.Button("Apply All (Secondary Road Height to Bridge)")){
OCQQOCDCQQ.SetBridgeAlignment(scr,scr.selectedObjects,0,true,true,true);}
if(GUILayout.Button("Apply All (Bridge height to Secondary road)")){
OCQQOCDCQQ.SetBridgeAlignment(scr,scr.selectedObjects,1,true,true,true);}
}
//**********************end process bridge
}else if(alignMarkersFlag){
//********************** markers
EditorGUILayout.Space();
// Marker alignment mode shows three buttons that differ only in the mode passed to OCCDDCQODD: 0
// for XYZ, 1 for XZ snapped to terrain, 2 for even Y spacing.
EditorGUILayout.HelpBox("\n  Align Markers:  \n",MessageType.None,true);EditorGUILayout.Space();
if(GUILayout.Button("Align XYZ")){
// Undo is recorded on every marker of every selected road before OCCDDCQODD runs, so one undo step
// restores all of them.
for(int i=0;i<scr.selectedObjects.Count;i++){
for(int n=0;n<scr.selectedObjects[i].roadScr.markersExt.Count;n++){
Undo.RecordObject(scr.selectedObjects[i].roadScr.markersExt[n],"Road Change");//record for each selected road
}
}
EasyRoads3Dv3.OCCCCDCOOQ.OCCDDCQODD(scr.selectedObjects,0);
// After aligning, the current road is rebuilt and side objects refreshed. The current road and
// marker index are then cleared, so the next pass falls through to the no-selection branch.
scr.OCQDDODOQO.ODDCCOOQQD(false,false);
OCQQOCDCQQ.UpdateSideObjectsInScene(scr);
scr.OCQDDODOQO = null;scr.OCCDCQCOQC=-1;
}
//*********************************************************************
if(GUILayout.Button("Align XZ - Snap to Terrain")){
for(int i=0;i<scr.selectedObjects.Count;i++){
for(int n=0;n<scr.selectedObjects[i].roadScr.markersExt.Count;n++){
Undo.RecordObject(scr.selectedObjects[i].roadScr.markersExt[n],"Road Change");//record for each selected road
}
}
EasyRoads3Dv3.OCCCCDCOOQ.OCCDDCQODD(scr.selectedObjects,1);
scr.OCQDDODOQO.ODDCCOOQQD(false,false);
OCQQOCDCQQ.UpdateSideObjectsInScene(scr);scr.OCQDDODOQO = null;scr.OCCDCQCOQC=-1;
}
//*********************************************************************
if(GUILayout.Button("Distribute Y Evenly")){
for(int i=0;i<scr.selectedObjects.Count;i++){
for(int n=0;n<scr.selectedObjects[i].roadScr.markersExt.Count;n++){
Undo.RecordObject(scr.selectedObjects[i].roadScr.markersExt[n],"Road Change");//record for each selected road
}
}
EasyRoads3Dv3.OCCCCDCOOQ.OCCDDCQODD(scr.selectedObjects,2);
scr.OCQDDODOQO.ODDCCOOQQD(false,false);
OCQQOCDCQQ.UpdateSideObjectsInScene(scr);scr.OCQDDODOQO = null;scr.OCCDCQCOQC=-1;
}
//********************** markers
}
// Join Selected Roads only sets joinRoads; JoinSelectedRoads runs near the end of the method,
// after serialized edits are applied.
if(joinRoadsFlag){
EditorGUILayout.Space();
EditorGUILayout.HelpBox("\n  Join Roads:  \n",MessageType.None,true);EditorGUILayout.Space();
if(GUILayout.Button("Join Selected Roads")){joinRoads=true;}
}else if(scr.OCQDDODOQO!=null){if(scr.OCQDDODOQO.soDataExt.Count!=scr.QOQDQOOQDDQOOQ.Count){
OCQQOCDCQQ.ResetSideObjectsOnRoad(scr,scr.OCQDDODOQO);}
EditorGUILayout.Space();
// An empty HelpBox is drawn as a background panel, and the negative space pulls the following row
// up onto it; the same pattern frames other headers below.
EditorGUILayout.HelpBox("\n  \n",MessageType.None,true);GUILayout.Space(-32);
EditorGUILayout.BeginHorizontal();GUILayout.Space(15);
if(!scr.OCQDDODOQO.isSideObject)GUILayout.Label(scr.selRoadTexture);else GUILayout.Label(scr.menuTexs[5]);
GUILayout.Label(scr.OCQDDODOQO.gameObject.name);GUILayout.FlexibleSpace();
gl = new GUIStyle(GUI.skin.label);gl.contentOffset = new Vector2(0,3);
// A null aw means the road properties were never bound, so SetSerializedRoad binds them before the
// lock button reads aw.boolValue.
if(aw==null)SetSerializedRoad(scr.OCQDDODOQO,scr.OCCDCQCOQC);
// Clicking the locked icon clears aw.boolValue and refreshes roadScripts with GetActiveRoads (last
// argument false). The unlocked icon sets aw.boolValue, refreshes with true and, when
// scr.hideLockedObjects is on, queues a deselect for the end of the pass.
if(aw.boolValue){if(GUILayout.Button(scr.lockedTexture,gl,GUILayout.Width(19),GUILayout.Height(19))){
aw.boolValue=false;
roadScripts = OCQQOCDCQQ.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(),
scr.hideLockedObjects,scr.OCQDDODOQO,false);}}
else{if(GUILayout.Button(scr.unLockedTexture,gl,GUILayout.Width(19),GUILayout.Height(19))){
aw.boolValue=true;
if(scr.hideLockedObjects){
deselectRoad = true;
}
roadScripts = OCQQOCDCQQ.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(),
scr.hideLockedObjects,scr.OCQDDODOQO,true);
}
}
string helpText = "?";
if(GUILayout.Button(helpText,GUILayout.Width(20))){Application.OpenURL("http://www.roadsdocs.example/EasyRoads3D/v3/html/scene.html#roadProperties");}
GUILayout.Space(10);
EditorGUILayout.EndHorizontal();GUILayout.Space(10);
if(!scr.OCQDDODOQO.isSideObject){
EditorGUILayout.BeginHorizontal();GUILayout.FlexibleSpace();
GUILayout.Label("Total Length: "+scr.OCQDDODOQO.totalDistanceString + ", "+scr.OCQDDODOQO.vertsStats + " verts, "+ scr.OCQDDODOQO.trisStats + " tris    ");
EditorGUILayout.EndHorizontal();
}else{
EditorGUILayout.BeginHorizontal();GUILayout.FlexibleSpace();
GUILayout.Label("Total Length: "+scr.OCQDDODOQO.totalDistanceString);
EditorGUILayout.EndHorizontal();
}
EditorGUILayout.Space();
// A road with no markers only shows the Shift + click hint. Every settings block down to the
// splatmap section is drawn only once at least one marker exists.
if(scr.OCQDDODOQO.markersExt.Count == 0){
EditorGUILayout.HelpBox("\n  New Road: Use Shift + click to add markers\n",MessageType.None,true);
}else{
// When aw.boolValue is true the controls are drawn disabled, and the later
// `if(!aw.boolValue)GUI.enabled=true` lines keep them disabled after each local override.
if(aw.boolValue)GUI.enabled=false;
ak.boolValue = OCQODCQDQD(ak.boolValue," Road Settings","http://www.roadsdocs.example/EasyRoads3D/v3/html/scene.html#roadProperties");
if(ak.boolValue){
GUILayout.Space(20);
string previousName = scr.OCQDDODOQO.roadName;
// The new text is compared with the road's roadName field rather than the previous field value,
// and only the GameObject is renamed here.
av.stringValue = EditorGUILayout.TextField(" Road Name: ",av.stringValue);
if(previousName!=av.stringValue){
scr.OCQDDODOQO.gameObject.name = av.stringValue;
}
if(scr.OCQDDODOQO.startPrefabScript!=null){if(!scr.OCQDDODOQO.startPrefabScript.isIConnector)GUI.enabled=false;}
if(scr.OCQDDODOQO.endPrefabScript!=null){if(!scr.OCQDDODOQO.endPrefabScript.isIConnector)GUI.enabled=false;}
previousIndex = at.intValue;
at.intValue = EditorGUILayout.Popup(" Road Type",at.intValue,EasyRoads3Dv3.ERRoadTypes.RoadNames(scr.roadTypes));
// Changing the type records undo on the road and each marker, clears both marker node selections
// and sets resetNodeSelection, which clears them again at the end of the pass. UpdateRoadType then
// applies the chosen type index.
if(previousIndex!=at.intValue){
Undo.RecordObject(scr.OCQDDODOQO,"Road Type Change");
foreach(ERMarkerExt markerScr in scr.OCQDDODOQO.markersExt){
ERMarkerExt markerScrExt = (ERMarkerExt)markerScr;
Undo.RecordObject(markerScrExt,"Road Type Change");
}
scr.selectedMarkerSONode=scr.selectedMarkerNode=-1;
resetNodeSelection = true;EasyRoads3Dv3.OCCCCDCOOQ.UpdateRoadType(scr,at.intValue);
aj.boolValue = true;
}
if(aw.boolValue)GUI.enabled=false;
if((scr.OCQDDODOQO.startPrefabScript!=null && !scr.OCQDDODOQO.startPrefabScript.isIConnector) ||
(scr.OCQDDODOQO.endPrefabScript!=null && !scr.OCQDDODOQO.endPrefabScript.isIConnector))GUI.enabled=false;
previousValue = B1AAA.floatValue;
if(!scr.OCQDDODOQO.isSideObject){
if(scr.OCQDDODOQO.isCustomRoad)GUI.enabled=false;
B1AAA.floatValue = EditorGUILayout.FloatField(" Road Width: ",B1AAA.floatValue);GUI.enabled=true;}
// Zero or negative widths become 5, for example typing -2 leaves 5. A width of 0 also triggers
// this block without any edit. roadShapeChanged makes the end of the pass regenerate the road
// shape from the new width.
if(previousValue!=B1AAA.floatValue || B1AAA.floatValue==0){if(B1AAA.floatValue<=0)B1AAA.floatValue= 5;
if(scr.OCQDDODOQO.startPrefabScript==null || scr.OCQDDODOQO.startPrefabScript.isIConnector ||
(scr.OCQDDODOQO.endPrefabScript==null || scr.OCQDDODOQO.endPrefabScript.isIConnector)){aj.boolValue = true;roadShapeChanged = true;}}
previousIndex = C1AA1.intValue;
if(!scr.OCQDDODOQO.isSideObject){
if((scr.OCQDDODOQO.startPrefabScript!=null && !scr.OCQDDODOQO.startPrefabScript.isIConnector) ||
(scr.OCQDDODOQO.endPrefabScript!=null && !scr.OCQDDODOQO.endPrefabScript.isIConnector)){GUI.enabled=false;}
C1AA1.intValue = EditorGUILayout.IntField(" Sub Segments: ",C1AA1.intValue);GUI.enabled=true;}
// A Sub Segments change also regenerates the shape at the end of the pass, where
// roadShapeMatchCount becomes subSegments + 1, for example 3 gives 4.
if(!(previousIndex==C1AA1.intValue)){aj.boolValue = true; roadShapeChanged=true;}
if(!aw.boolValue)GUI.enabled=true;else GUI.enabled=false;
previousValue = ax.floatValue;
ax.floatValue = EditorGUILayout.FloatField(" Resolution: ",ax.floatValue);
// Resolution at or below zero becomes 2. With the Follow Terrain Contours toggle on it is capped
// at 5, so 8 becomes 5.
if(previousValue != ax.floatValue || ax.floatValue == 0){
if(ax.floatValue<=0)ax.floatValue=2;
if(ax.floatValue>5 && az.boolValue)ax.floatValue=5;
aj.boolValue = true;}
previousValue = ay.floatValue;
ay.floatValue = EditorGUILayout.FloatField(" Angle Threshold: ",ay.floatValue);
// A negative Angle Threshold becomes 5.
if(previousValue != ay.floatValue){if(ay.floatValue<0) ay.floatValue=5; else if(ay.floatValue<-1)ay.floatValue=1;
aj.boolValue = true;}
bs.boolValue = EditorGUILayout.Foldout(bs.boolValue," Road Smoothness");
if(bs.boolValue){
// The Bumpiness Y Offset range runs from -1 to 1; the slider edits copies in minValue and
// maxValue, and the change test compares them with the stored values.
minValue = bt.floatValue;maxValue = bu.floatValue;
OCQQOCDCQQ.ERMinMaxSlider("     Bumpiness Y Offset",currentViewWidth,ref minValue, ref maxValue, -1f, 1f);
if(minValue!= bt.floatValue || bu.floatValue != maxValue){
foreach(ERMarkerExt markerScr in scr.OCQDDODOQO.markersExt){
ERMarkerExt markerScrExt = (ERMarkerExt)markerScr;
// Only markers whose own range still equals the old road range take the new one. A marker tuned on
// its own keeps its values, for example a marker at -0.2..0.2 stays put when the road moves from
// 0..0 to -0.5..0.5.
if(markerScrExt.randomMinYPosition==bt.floatValue && markerScrExt.randomMaxYPosition==bu.floatValue){
Undo.RecordObject(markerScrExt,"Road Smoothness");
markerScrExt.randomMinYPosition = minValue;
markerScrExt.randomMaxYPosition = maxValue;
}
}
bt.floatValue = minValue;
bu.floatValue = maxValue;
B00AA = true;gg = (float)EditorApplication.timeSinceStartup;
}else if(B00AA){if((float)EditorApplication.timeSinceStartup-gg>.1f){B00AA=false;aj.boolValue=true;}}
minValue = bv.floatValue;maxValue = bw.floatValue;
// Bumpiness Distance uses the same rule over 1 to 100, updating only markers still on the old road
// range.
OCQQOCDCQQ.ERMinMaxSlider("     Bumpiness Distance",currentViewWidth,ref minValue, ref maxValue, 1f, 100f);
if(minValue!= bv.floatValue || bw.floatValue != maxValue){
foreach(ERMarkerExt markerScr in scr.OCQDDODOQO.markersExt){
ERMarkerExt markerScrExt = (ERMarkerExt)markerScr;
if(markerScrExt.minRandomYPositionDistance==bv.floatValue && markerScrExt.maxRandomYPositionDistance==bw.floatValue){
Undo.RecordObject(markerScrExt,"Road Smoothness");
markerScrExt.minRandomYPositionDistance = minValue;
markerScrExt.maxRandomYPositionDistance = maxValue;
}
}
bv.floatValue = minValue;
bw.floatValue = maxValue;
B00AA = true;gg = (float)EditorApplication.timeSinceStartup;
}else if(B00AA){if((float)EditorApplication.timeSinceStartup-gg>.1f){B00AA=false;aj.boolValue=true;}}
minValue = bx.floatValue;maxValue = bz.floatValue;
// The tilting angle range is limited to -10..10 and follows the same only-unchanged-markers rule.
OCQQOCDCQQ.ERMinMaxSlider("     Random Tilting Angle",currentViewWidth,ref minValue, ref maxValue, -10f, 10f);
if(minValue!= bx.floatValue || bz.floatValue != maxValue){
foreach(ERMarkerExt markerScr in scr.OCQDDODOQO.markersExt){
ERMarkerExt markerScrExt = (ERMarkerExt)markerScr;
if(markerScrExt.randomMinRotation==bx.floatValue && markerScrExt.randomMaxRotation==bz.floatValue){
Undo.RecordObject(markerScrExt,"Road Smoothness");
markerScrExt.randomMinRotation = minValue;
markerScrExt.randomMaxRotation = maxValue;
}
}
bx.floatValue = minValue;
bz.floatValue = maxValue;
B00AA = true;gg = (float)EditorApplication.timeSinceStartup;
}else if(B00AA){if((float)EditorApplication.timeSinceStartup-gg>.1f){B00AA=false;aj.boolValue=true;}}
minValue = ca.floatValue;maxValue = cb.floatValue;
OCQQOCDCQQ.ERMinMaxSlider("     Tilting Distance",currentViewWidth,ref minValue, ref maxValue, 0f, 100f);
if(minValue!= ca.floatValue || cb.floatValue != maxValue){
foreach(ERMarkerExt markerScr in scr.OCQDDODOQO.markersExt){
ERMarkerExt markerScrExt = (ERMarkerExt)markerScr;
if(markerScrExt.minRandomRotationDistance==ca.floatValue && markerScrExt.maxRandomRotationDistance==cb.floatValue){
Undo.RecordObject(markerScrExt,"Road Smoothness");
markerScrExt.minRandomRotationDistance = minValue;
markerScrExt.maxRandomRotationDistance = maxValue;
}}
ca.floatValue = minValue;
cb.floatValue = maxValue;
B00AA = true;gg = (float)EditorApplication.timeSinceStartup;
}else if(B00AA){if((float)EditorApplication.timeSinceStartup-gg>.1f){B00AA=false;aj.boolValue=true;}}
EditorGUILayout.BeginHorizontal();
GUILayout.FlexibleSpace();
// Reset All Markers copies all eight road-level range values onto every marker, overwriting ranges
// set per marker.
if(GUILayout.Button("Reset All Markers",GUILayout.Width(200))){
foreach(ERMarkerExt markerScr in scr.OCQDDODOQO.markersExt){
ERMarkerExt markerScrExt = (ERMarkerExt)markerScr;
Undo.RecordObject(markerScrExt,"Road Smoothness");
markerScrExt.randomMinYPosition = bt.floatValue;markerScrExt.randomMaxYPosition = bu.floatValue;
markerScrExt.minRandomYPositionDistance = bv.floatValue;markerScrExt.maxRandomYPositionDistance = bw.floatValue;
markerScrExt.randomMinRotation = bx.floatValue;markerScrExt.randomMaxRotation = bz.floatValue;
markerScrExt.minRandomRotationDistance = ca.floatValue;markerScrExt.maxRandomRotationDistance = cb.floatValue;
aj.boolValue=true;
}
}
EditorGUILayout.EndHorizontal();
}
// The contour toggle is only drawn for roads that are not side objects; for side objects its value
// never changes here.
previousFlag = az.boolValue;if(!scr.OCQDDODOQO.isSideObject)az.boolValue = EditorGUILayout.Toggle(" Follow Terrain Contours: ",az.boolValue);
// Turning contours on with a resolution above 5 caps it at 5. The road and all markers go into one
// Undo.RecordObjects call so one undo reverts the flag on all of them.
if(previousFlag != az.boolValue){if(ax.floatValue>5 && az.boolValue)ax.floatValue=5;
List<UnityEngine.Object> undoObjects = new List<UnityEngine.Object>();undoObjects.Add(scr.OCQDDODOQO);
for(int j=0;j<scr.OCQDDODOQO.markersExt.Count;j++){
undoObjects.Add(scr.OCQDDODOQO.markersExt[j]);
}
Undo.RecordObjects(undoObjects.ToArray(),"Follow Terrain Contours");
for(int j=0;j<scr.OCQDDODOQO.markersExt.Count;j++){
scr.OCQDDODOQO.markersExt[j].followTerrainContours = az.boolValue;
// Only enabling contours moves markers: each position is passed by ref to scr.OCDQCQOCCD and
// written back. Disabling leaves positions as they are.
if(az.boolValue)
{
position = scr.OCQDDODOQO.markersExt[j].position;
scr.OCDQCQOCCD(ref position);
scr.OCQDDODOQO.markersExt[j].position = position;
}
}
aj.boolValue = true;
}
// Contour Threshold is only editable while the toggle is on; the slider holds it between 1 and 30.
if(az.boolValue==false)GUI.enabled=false;
previousValue = ba.floatValue;
if(!scr.OCQDDODOQO.isSideObject)ba.floatValue = EditorGUILayout.Slider(" Contour Threshold: ",
ba.floatValue,1,30);if(previousValue != ba.floatValue){aj.boolValue = true;}
// Re-enabling only when aw.boolValue is false keeps a locked road read-only after local disabling.
if(aw.boolValue==false)GUI.enabled=true;
previousIndex = aq.intValue;
// previousMaterial is taken before the popup can write bd, so a popup change also passes through
// the object-field block below and updates roadMaterials[0].
Material previousMaterial = bd.objectReferenceValue as Material;
if(!scr.OCQDDODOQO.isSideObject){
aq.intValue = EditorGUILayout.Popup(" Road Material",aq.intValue,scr.roadMaterials);
}
if(previousIndex != aq.intValue){
// The popup loads "Materials/roads/<name>" from Resources and replaces only slot 0 of the
// renderer's shared materials, leaving further slots as they were. materialsChanged makes the end
// of the pass store the same array on the road.
bd.objectReferenceValue = Resources.Load("Materials/roads/"+scr.roadMaterials[aq.intValue]) as Material;
materials = scr.OCQDDODOQO.gameObject.GetComponent<MeshRenderer>().sharedMaterials;
// If the renderer returns no array, a one-slot array is used so slot 0 can be filled.
if(materials == null)materials= new Material[1];
materials[0] = bd.objectReferenceValue as Material;
Undo.RecordObject(scr.OCQDDODOQO,"Assign Road Material");
scr.OCQDDODOQO.gameObject.GetComponent<MeshRenderer>().sharedMaterials = materials;
materialsChanged=true;
}
if(!scr.OCQDDODOQO.isSideObject){
bd.objectReferenceValue = EditorGUILayout.ObjectField(" ",bd.objectReferenceValue, typeof(Material), false) as Material;}
if(previousMaterial!=bd.objectReferenceValue as Material){
materials = scr.OCQDDODOQO.gameObject.GetComponent<MeshRenderer>().sharedMaterials;
if(materials == null)materials= new Material[1];
materials[0] = bd.objectReferenceValue as Material;
Undo.RecordObject(scr.OCQDDODOQO,"Assign Road Material");
scr.OCQDDODOQO.roadMaterials[0] = bd.objectReferenceValue as Material;
scr.OCQDDODOQO.gameObject.GetComponent<MeshRenderer>().sharedMaterials = materials;
materialsChanged=true;
}
previousValue = bb.floatValue;
if(!scr.OCQDDODOQO.isSideObject){
EditorGUILayout.BeginHorizontal();
bb.floatValue = EditorGUILayout.Slider(" UV Tiling: ",bb.floatValue,.1f,10);
// Typed roads (roadType not 0) get an Update Road Type button that writes the tiling back into the
// road type definition. It is enabled only after a tiling change (gq is set on change and cleared
// after the write).
if(scr.OCQDDODOQO.roadType!=0){
if(!gq)GUI.enabled=false;
if(GUILayout.Button("Update Road Type")){
EasyRoads3Dv3.ERRoadTypes.UpdateUVTiling(scr.roadTypes,scr.OCQDDODOQO.roadType,bb.floatValue);
gq = false;
}
}
EditorGUILayout.EndHorizontal();
if(!aw.boolValue)GUI.enabled=true;previousIndex = cc.intValue;
cc.intValue = EditorGUILayout.Popup(" Additional UV data",cc.intValue, uv4Strings);
if(previousIndex!=cc.intValue)aj.boolValue=true;
// Option 1 of the additional UV data popup adds a Tile Distance field; any change to either field
// sets aj.boolValue.
if(cc.intValue==1){
float previousDistance = cd.floatValue;
cd.floatValue = EditorGUILayout.FloatField("   Tile Distance: ",cd.floatValue);
if(previousDistance != cd.floatValue)aj.boolValue=true;
}}//end check if not sideObject
if(!aw.boolValue)GUI.enabled=true;
if(previousValue!=bb.floatValue){aj.boolValue=true;gq=true;}
if(!scr.OCQDDODOQO.isSideObject){
EditorGUILayout.BeginHorizontal();
if(GUILayout.Button("Flip Road Texture / UVs")){
// The flip looks for roadMaterial in the renderer's materials and uses index 0 when it is absent.
materials = scr.OCQDDODOQO.gameObject.GetComponent<MeshRenderer>().sharedMaterials;
int materialIndex=0;
for(int k=0;k<materials.Length;k++){if(materials[k]==scr.OCQDDODOQO.roadMaterial){materialIndex=k;break;}}
Undo.RecordObject(scr.OCQDDODOQO,"Flip Road Texture");
// With several materials only UV entries whose roadShapeMaterialInts entry matches that index are
// mirrored as u to 1 - u, for example 0.25 becomes 0.75. With one material, OQDDQODCDD handles
// both UV lists. The road and side objects are rebuilt at once.
if(materials.Length>1){for(int j=0;j<scr.OCQDDODOQO.roadShapeUVs.Count;j++){
if(scr.OCQDDODOQO.roadShapeMaterialInts[j]==materialIndex){scr.OCQDDODOQO.roadShapeUVs[j]=1-scr.OCQDDODOQO.roadShapeUVs[j];
scr.OCQDDODOQO.roadShapeUVs2[j]=1-scr.OCQDDODOQO.roadShapeUVs2[j];}}}else{
EasyRoads3Dv3.OOCQCDDQQQ.OQDDQODCDD(ref scr.OCQDDODOQO.roadShapeUVs,ref scr.OCQDDODOQO.roadShapeUVs2);}
scr.OCQDDODOQO.ODDCCOOQQD(false,false);OCQQOCDCQQ.UpdateSideObjectsInScene(scr);
}
if(GUILayout.Button("Flip Normals")){
bc.boolValue = !bc.boolValue;aj.boolValue = true;}
EditorGUILayout.EndHorizontal();
}
// A road with a prefab attached at either end has closedTrack forced to false every pass, and the
// Closed Track toggle is disabled.
if(scr.OCQDDODOQO.startPrefabScript != null || scr.OCQDDODOQO.endPrefabScript != null){GUI.enabled = false;scr.OCQDDODOQO.closedTrack=false;}
previousFlag = scr.OCQDDODOQO.snapToTerrain;
// Snap to Terrain is written straight to the road component rather than through the serialized
// road, and a change rebuilds the road immediately.
if(scr.OCQDDODOQO.isSideObject)scr.OCQDDODOQO.snapToTerrain = EditorGUILayout.Toggle(" Snap to Terrain: ",scr.OCQDDODOQO.snapToTerrain);
if(previousFlag!=scr.OCQDDODOQO.snapToTerrain){scr.OCQDDODOQO.ODDCCOOQQD(false,false);}
// The previous closed-track value is read from the component, so a difference between it and the
// serialized toggle also sets aj.boolValue.
previousFlag = scr.OCQDDODOQO.closedTrack;
bf.boolValue = EditorGUILayout.Toggle(" Closed Track: ",bf.boolValue);
if(previousFlag!=bf.boolValue){aj.boolValue=true;}
if(aw.boolValue==false)GUI.enabled=true;previousFlag = bg.boolValue;
bg.boolValue = EditorGUILayout.Toggle(" Terrain Deformation: ", bg.boolValue);
if(previousFlag!=bg.boolValue){aj.boolValue=true;}
previousFlag = B2AAA.boolValue;
B2AAA.boolValue = EditorGUILayout.Toggle(" Cast Shadows", B2AAA.boolValue);
if (previousFlag != B2AAA.boolValue){
// Cast Shadows is pushed to the MeshRenderer immediately when toggled, if the road has one.
if(scr.OCQDDODOQO.gameObject.GetComponent<MeshRenderer>()){scr.OCQDDODOQO.gameObject.GetComponent<MeshRenderer>().castShadows=B2AAA.boolValue;}}
EditorGUILayout.Space();
if(GUILayout.Button("Delete Object")){
if(EditorUtility.DisplayDialog("Delete Object",
"Are you sure you want to delete the selected object?","yes","no")){
ERCrossingPrefabs startPrefab = scr.OCQDDODOQO.startPrefabScript;ERCrossingPrefabs endPrefab = scr.OCQDDODOQO.endPrefabScript;
// Recording scr first lets the selection fields cleared below return with the undo of
// Undo.DestroyObjectImmediate.
Undo.RecordObject(scr,"Delete Object");
Undo.DestroyObjectImmediate(scr.OCQDDODOQO.gameObject);
scr.OCQDDODOQO = null;
scr.selectedMarkerNode=scr.OCCDCQCOQC=scr.selectedRoadSOMarker=-1;
scr.selectedMarkerNodes.Clear();scr.selectedMarkerSONodes.Clear();scr.selectedObjects.Clear();
if(startPrefab!=null){if(startPrefab.isIConnector){if(startPrefab.gameObject.GetComponent<ERIConnector>())startPrefab.gameObject.GetComponent<ERIConnector>().ODDCCOOQQD(null);}}
// The pass ends right after deletion, so the apply step at the end of the method does not run this
// time.
if(endPrefab!=null){if(endPrefab.isIConnector){if(endPrefab.gameObject.GetComponent<ERIConnector>())endPrefab.gameObject.GetComponent<ERIConnector>().ODDCCOOQQD(null);}}return;
}
}
if(GUILayout.Button("Select Object in Hierarchy")){Selection.activeGameObject = scr.OCQDDODOQO.gameObject;}
if(GUILayout.Button("Duplicate Object")){
// DuplicateObject's result becomes the current road at once. The copy is bound with marker index
// 0, added to roadScripts, and every one of its markers is added to the selection.
// AddRoadToSelected can update joinRoadsFlag and alignMarkersFlag through ref.
scr.OCQDDODOQO = EasyRoads3Dv3.OOCCQCCCQO.DuplicateObject(scr.OCQDDODOQO);
Undo.RecordObject(scr,"Duplicate Object");Undo.RegisterCreatedObjectUndo(scr.OCQDDODOQO.gameObject,"Duplicate object");
if(scr.OCQDDODOQO!=null){SetSerializedRoad(scr.OCQDDODOQO,0);roadScripts.Add(scr.OCQDDODOQO);scr.selectedObjects.Clear();
int lastMarker = scr.OCQDDODOQO.markersExt.Count-1;
for(int j=0;j<=lastMarker;j++){OCQQOCDCQQ.AddRoadToSelected(ref scr.selectedObjects,scr.OCQDDODOQO,j,ref joinRoadsFlag,ref alignMarkersFlag);}
}
}
if(GUILayout.Button("Export Object")){OCQQOCDCQQ.OCOQOOOQCD(scr.OCQDDODOQO.gameObject);}
if(!aw.boolValue)GUI.enabled=true;
GUILayout.Space(30);}
OCODQDQCDQ();
// The header shows "None" when the marker index is -1, otherwise a 1-based count, for example
// index 2 of 7 markers reads "3 of 7".
helpText = "None: Use Shift + click to add markers";
if(scr.OCCDCQCOQC != -1){
helpText = (scr.OCCDCQCOQC+1).ToString();
}
EditorGUILayout.HelpBox("\n   \n",MessageType.None,true);GUILayout.Space(-32);
EditorGUILayout.BeginHorizontal();GUILayout.Space(24);
al.boolValue = EditorGUILayout.Foldout(al.boolValue,
" Selected Road Marker: " + helpText+ " of "+scr.OCQDDODOQO.markersExt.Count);
GUILayout.FlexibleSpace();
helpText = "?";
if(GUILayout.Button(helpText,GUILayout.Width(20))){Application.OpenURL("http://www.roadsdocs.example/EasyRoads3D/v3/html/scene.html#markerProperties");}
GUILayout.Space(10);
EditorGUILayout.EndHorizontal();
GUILayout.Space(10);
if(scr.OCCDCQCOQC != -1){
EditorGUILayout.BeginHorizontal();
GUILayout.FlexibleSpace();
// Segment stats are only read while the index is below the marker count, since the index can point
// past the list after markers are removed.
if(scr.OCCDCQCOQC < scr.OCQDDODOQO.markersExt.Count){
GUILayout.Label("Segment Length: "+scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].totalDistanceString+
", Avg Angle: " + scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].angleString +
", Avg Grade: " + scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].gradeString);}
EditorGUILayout.EndHorizontal();
}
// Marker properties need a valid index; otherwise the else branch further down resets the marker
// selection and clears selectedObjects.
if(scr.OCQDDODOQO.markersExt.Count > scr.OCCDCQCOQC && scr.OCCDCQCOQC != -1){
// A null db means the marker properties are unbound, so they are bound to the current marker and
// refreshed before use.
if(db==null){SetSerializedMarker(scr.OCQDDODOQO,scr.OCCDCQCOQC);m_SerMarker.Update();}
if(al.boolValue){EditorGUILayout.Space();EditorGUILayout.Space();
position = db.vector3Value;
db.vector3Value = EditorGUILayout.Vector3Field("Position",db.vector3Value);
if(position != db.vector3Value){
// A position edit that moves the marker more than 500 units in one step is reverted. Smaller edits
// pass only the difference on, so every selected marker moves by it, for example x 10 to 12 moves
// each by (2,0,0).
if(Vector3.Distance(position,db.vector3Value)>500){db.vector3Value = position;}else{
// Going by the calls, the second argument of UpdateSelectedObjects picks the field copied to
// selected markers: 0 position, 1 tilting, 2 tilting center, 5 curve strength, 6 and 8 indents, 7
// and 9 alignment, 10 and 11 surroundings, 12 contours, 14 vertex color.
UpdateSelectedObjects(scr,0,db.vector3Value-position,0,false,0,Color.black);aj.boolValue = true;}
}
previousValue = dc.floatValue;
// Tilting is limited to ±30 degrees on roads that deform the terrain and ±360 otherwise.
if(scr.OCQDDODOQO.terrainDeformation)dc.floatValue = EditorGUILayout.Slider("Tilting",dc.floatValue,-30,30);
else dc.floatValue = EditorGUILayout.Slider("Tilting",dc.floatValue,-360,360);
if(previousValue!=dc.floatValue){UpdateSelectedObjects(scr,1,Vector3.zero,dc.floatValue,false,0,Color.black);aj.boolValue=true;}
previousValue = dd.floatValue;
if(!scr.OCQDDODOQO.isSideObject)dd.floatValue = EditorGUILayout.Slider("Tilting Center",
dd.floatValue,0,1);
if(previousValue!=dd.floatValue){UpdateSelectedObjects(scr,2,Vector3.zero,dd.floatValue,false,0,Color.black);}
GUILayout.Space(5);
previousIndex = de.intValue;
de.intValue = EditorGUILayout.Popup("Control Type",de.intValue,ODCQOOCCOO);
if(previousIndex!=de.intValue){
// Control type 3 (called circular in the messages) is refused, and the previous type restored,
// when a neighbouring marker already uses it or when this is the first marker of a road with at
// most two markers. aj.boolValue is still set.
if(de.intValue==3){
bool adjacentCircular = false;
if(scr.OCCDCQCOQC>0){if(scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC-1].controlType==3){adjacentCircular = true;}}
if(scr.OCCDCQCOQC<scr.OCQDDODOQO.markersExt.Count-1){if(scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC+1].controlType==3){adjacentCircular = true;}}
if(adjacentCircular){de.intValue = previousIndex;Debug.LogError("EasyRoads3Dv3 Alert: Adjacent markers cannot both use the Circular Controller Type");}
if(scr.OCQDDODOQO.markersExt.Count<=2 && scr.OCCDCQCOQC==0){de.intValue = previousIndex;Debug.LogError("EasyRoads3Dv3 Alert: The Circular Controller Type cannot be used on the first marker of a two marker road");}
}
aj.boolValue=true;}
// Curve Strength appears only for control type 0. A stored 0 becomes 0.5 first, since the slider's
// minimum is 0.01.
if(de.intValue == 0){if(df.floatValue==0)df.floatValue=.5f;
previousValue = df.floatValue;
df.floatValue = EditorGUILayout.Slider("Curve Strength", df.floatValue, .01f,1);
if(previousValue!=df.floatValue){UpdateSelectedObjects(scr,5,Vector3.zero,df.floatValue,false,0,Color.black);}}
B3AAA.boolValue = EditorGUILayout.Foldout(B3AAA.boolValue," Segment Smoothness");
if(B3AAA.boolValue){
minValue = eb.floatValue;maxValue = ec.floatValue;
OCQQOCDCQQ.ERMinMaxSlider("     Bumpiness Y Offset",currentViewWidth,ref minValue, ref maxValue, -1f, 1f);
// Per-segment ranges change only this marker and set aj.boolValue at once, without the 0.1 s delay
// used by the road-level sliders.
if(minValue!= eb.floatValue || ec.floatValue != maxValue){eb.floatValue = minValue;ec.floatValue = maxValue;aj.boolValue = true;}
minValue = ed.floatValue;maxValue = B9AAA.floatValue;
OCQQOCDCQQ.ERMinMaxSlider("     Bumpiness Distance",currentViewWidth,ref minValue, ref maxValue, 1f, 100f);
if(minValue!= ed.floatValue || B9AAA.floatValue != maxValue){ed.floatValue = minValue;B9AAA.floatValue = maxValue;aj.boolValue = true;}
minValue = C9AA1.floatValue;maxValue = ee.floatValue;
OCQQOCDCQQ.ERMinMaxSlider("     Random Tilting Angle",currentViewWidth,ref minValue, ref maxValue, -10f, 10f);
if(minValue!= C9AA1.floatValue || ee.floatValue != maxValue){C9AA1.floatValue = minValue;ee.floatValue = maxValue;aj.boolValue = true;}
minValue = ef.floatValue;maxValue = eg.floatValue;
OCQQOCDCQQ.ERMinMaxSlider("     Tilting Distance",currentViewWidth,ref minValue, ref maxValue, 0f, 100f);
if(minValue!= ef.floatValue || eg.floatValue != maxValue){ef.floatValue = minValue;eg.floatValue = maxValue;aj.boolValue = true;}
EditorGUILayout.BeginHorizontal();
GUILayout.FlexibleSpace();
// Revert copies the road-level ranges back over this marker's eight values.
if(GUILayout.Button("Revert to Default Road Settings",GUILayout.Width(200))){
eb.floatValue = bt.floatValue;ec.floatValue = bu.floatValue;
ed.floatValue = bv.floatValue;B9AAA.floatValue = bw.floatValue;
C9AA1.floatValue = bx.floatValue;ee.floatValue = bz.floatValue;
ef.floatValue = ca.floatValue;eg.floatValue = cb.floatValue;
aj.boolValue = true;
}
EditorGUILayout.EndHorizontal();}
if(!scr.OCQDDODOQO.isSideObject){
previousValue = dg.floatValue;
// Indent and surrounding sliders take their lower bound from scr.minIndent and scr.minSurrounding,
// up to 50.
dg.floatValue = EditorGUILayout.Slider("Left Indent",dg.floatValue,scr.minIndent,50);
if(previousValue!=dg.floatValue){UpdateSelectedObjects(scr,6,Vector3.zero,dg.floatValue,false,0,Color.black);}
previousIndex = dh.intValue;
dh.intValue = EditorGUILayout.Popup("Left Indent Alignment",dh.intValue,indentOptionStrings);
if(previousIndex!=dh.intValue){UpdateSelectedObjects(scr,7,Vector3.zero,0,false,dh.intValue,Color.black);aj.boolValue=true;}
previousValue = C7AA1.floatValue;
C7AA1.floatValue = EditorGUILayout.Slider("Left Surrounding",C7AA1.floatValue,scr.minSurrounding,50);
if(previousValue!=C7AA1.floatValue){UpdateSelectedObjects(scr,10,Vector3.zero,C7AA1.floatValue,false,0,Color.black);}
previousValue = di.floatValue;
di.floatValue = EditorGUILayout.Slider("Right Indent",di.floatValue,scr.minIndent,50);
if(previousValue!=di.floatValue){UpdateSelectedObjects(scr,8,Vector3.zero,di.floatValue,false,0,Color.black);}
previousIndex = B7AAA.intValue;
B7AAA.intValue = EditorGUILayout.Popup("Right Indent Alignment",B7AAA.intValue,indentOptionStrings);
if(previousIndex!=B7AAA.intValue){UpdateSelectedObjects(scr,9,Vector3.zero,0,false,B7AAA.intValue,Color.black);aj.boolValue=true;}
previousValue = dj.floatValue;
dj.floatValue = EditorGUILayout.Slider("Right Surrounding",dj.floatValue,scr.minSurrounding,50);
if(previousValue!=dj.floatValue){UpdateSelectedObjects(scr,11,Vector3.zero,dj.floatValue,false,0,Color.black);}}
// Per-marker contour following is only editable when the road itself follows contours. A change
// snaps the marker position through scr.OCDQCQOCCD before passing the flag to the selected
// markers.
if(!scr.OCQDDODOQO.followTerrainContours)GUI.enabled = false;
previousFlag = dk.boolValue;if(!scr.OCQDDODOQO.isSideObject)dk.boolValue = EditorGUILayout.Toggle("Follow Terrain Contours",dk.boolValue);
if(previousFlag!=dk.boolValue){position = db.vector3Value;scr.OCDQCQOCCD(ref position);db.vector3Value = position;
UpdateSelectedObjects(scr,12,Vector3.zero,0,dk.boolValue,0,Color.black);}
if(aw.boolValue==false)GUI.enabled=true;
if(!scr.OCQDDODOQO.isSideObject){
previousFlag = dl.boolValue;
dl.boolValue = EditorGUILayout.Toggle("No Terrain Deformation",dl.boolValue);
if(previousFlag!=dl.boolValue){aj.boolValue=true;}
// Start Level Distance is editable only when this marker's No Terrain Deformation toggle is on,
// the road deforms terrain, and the previous marker is not a bridge object.
if(!dl.boolValue || !scr.OCQDDODOQO.terrainDeformation || scr.OCQDDODOQO.isSideObject){
GUI.enabled=false;
}
else if(scr.OCCDCQCOQC>0){
if(scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC-1].bridgeObject){GUI.enabled=false;}
}
previousValue = dm.floatValue;
dm.floatValue = EditorGUILayout.Slider("  Start Level Distance",dm.floatValue,0,50);
if(previousValue!=dm.floatValue){UpdateSelectedObjects(scr,10,Vector3.zero,C7AA1.floatValue,false,0,Color.black);}
// End Level Distance is disabled when the next marker is a bridge object, and enabled again when
// this marker is one.
if(scr.OCCDCQCOQC<scr.OCQDDODOQO.markersExt.Count-1){
if(scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC+1].bridgeObject){
GUI.enabled=false;
}else if(scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].bridgeObject){GUI.enabled=true;}
}previousValue = dn.floatValue;
dn.floatValue = EditorGUILayout.Slider("  End Level Distance",dn.floatValue,0,50);
if(previousValue!=dn.floatValue){UpdateSelectedObjects(scr,10,Vector3.zero,C7AA1.floatValue,false,0,Color.black);}
}//end check if not sideObject
// The exit-lane block is always drawn disabled, and only when dp.boolValue is true; each change
// rebuilds the road and side objects right away.
GUI.enabled = false;
if(dp.boolValue){previousIndex = dq.intValue;
dq.intValue = EditorGUILayout.Popup("   Lane Type",dq.intValue,exitTypeStrings);
if(previousIndex!=dq.intValue){scr.OCQDDODOQO.ODDCCOOQQD(false,false);OCQQOCDCQQ.UpdateSideObjectsInScene(scr);}
if(scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].exitRoadType>scr.roadTypes.Count){dr.intValue=0;}
previousIndex = dr.intValue;
dr.intValue = EditorGUILayout.Popup("   Road Type",dr.intValue,EasyRoads3Dv3.ERRoadTypes.RoadNames(scr.roadTypes));
if(previousIndex!=dr.intValue){scr.OCQDDODOQO.ODDCCOOQQD(false,false);OCQQOCDCQQ.UpdateSideObjectsInScene(scr);}
previousIndex = ds.intValue;
ds.intValue = EditorGUILayout.Popup("   Geometry Type",ds.intValue,exitGeometryStrings);
if(previousIndex!=ds.intValue){scr.OCQDDODOQO.ODDCCOOQQD(false,false);OCQQOCDCQQ.UpdateSideObjectsInScene(scr);}
previousValue = dt.floatValue;
dt.floatValue = EditorGUILayout.FloatField("   Start Offset",dt.floatValue);
if(previousValue!=dt.floatValue){scr.OCQDDODOQO.ODDCCOOQQD(false,false);OCQQOCDCQQ.UpdateSideObjectsInScene(scr);}
previousIndex = B8AAA.intValue;
B8AAA.intValue = EditorGUILayout.Popup("   Extrusion Type",B8AAA.intValue,extrusionTypeStrings);
if(previousIndex!=B8AAA.intValue){scr.OCQDDODOQO.ODDCCOOQQD(false,false);OCQQOCDCQQ.UpdateSideObjectsInScene(scr);}
previousValue = C8AA1.floatValue;
C8AA1.floatValue = EditorGUILayout.FloatField("   Extrusion Distance",C8AA1.floatValue);
if(previousValue!=C8AA1.floatValue){scr.OCQDDODOQO.ODDCCOOQQD(false,false);OCQQOCDCQQ.UpdateSideObjectsInScene(scr);}
previousValue = du.floatValue;
du.floatValue = EditorGUILayout.FloatField("   Fixed Distance",du.floatValue);
if(previousValue!=du.floatValue){scr.OCQDDODOQO.ODDCCOOQQD(false,false);OCQQOCDCQQ.UpdateSideObjectsInScene(scr);}
previousValue = dv.floatValue;
dv.floatValue = EditorGUILayout.FloatField("   Connection Angle",dv.floatValue);
if(previousValue!=dv.floatValue){
// Connection Angle is held between 10 and 180, so 200 becomes 180 and 5 becomes 10.
if(dv.floatValue<10)dv.floatValue = 10;if(dv.floatValue>180)dv.floatValue = 180;
scr.OCQDDODOQO.ODDCCOOQQD(false,false);OCQQOCDCQQ.UpdateSideObjectsInScene(scr);}
previousValue = dw.floatValue;
dw.floatValue = EditorGUILayout.FloatField("   Connection Radius",dw.floatValue);
if(previousValue!=dw.floatValue){scr.OCQDDODOQO.ODDCCOOQQD(false,false);OCQQOCDCQQ.UpdateSideObjectsInScene(scr);}}
if(aw.boolValue==false)GUI.enabled=true;
if(!scr.OCQDDODOQO.isSideObject){
// Fade In is shown only on the first marker and Fade Out only on the last, and neither on a closed
// track, where the ends join.
if(scr.OCCDCQCOQC==0 && !scr.OCQDDODOQO.closedTrack){
previousValue = bo.floatValue;
bo.floatValue = EditorGUILayout.Slider("Fade In Distance",bo.floatValue,0,30);
if(previousValue!=bo.floatValue){
Debug.Log("updated......");
scr.OCQDDODOQO.ODDCCOOQQD(false,false);OCQQOCDCQQ.UpdateSideObjectsInScene(scr);}
}
if(scr.OCCDCQCOQC==scr.OCQDDODOQO.markersExt.Count-1 && !scr.OCQDDODOQO.closedTrack){
previousValue = bp.floatValue;
bp.floatValue = EditorGUILayout.Slider("Fade Out Distance",bp.floatValue,0,30);
if(previousValue!=bp.floatValue){scr.OCQDDODOQO.ODDCCOOQQD(false,false);OCQQOCDCQQ.UpdateSideObjectsInScene(scr);}}}
Color previousColor = eh.colorValue;
EditorGUILayout.BeginHorizontal();GUILayout.Label("Custom Vertex Color");eh.colorValue  = 
EditorGUILayout.ColorField(eh.colorValue,GUILayout.Width(50));
EditorGUILayout.EndHorizontal();
if(previousColor!=eh.colorValue){UpdateSelectedObjects(scr,14,Vector3.zero,0,dk.boolValue,0,eh.colorValue);}
EditorGUILayout.Space();
if(scr.OCQDDODOQO!=null && scr.OCCDCQCOQC!=-1 && scr.selectedMarkerNode!=-1 && scr.OCCDCQCOQC<scr.OCQDDODOQO.markersExt.Count && !scr.OCQDDODOQO.isSideObject){
EditorGUILayout.Space();
GUILayout.Label("Road Shape Node Settings", EditorStyles.boldLabel);
EditorGUILayout.BeginHorizontal();GUILayout.Label("Selected Node: "+(scr.selectedMarkerNode+1));
// Reset walks each selected node: SetSerializedMarkerShapeNode binds dy to the node in
// scr.selectedMarkerNode, and the node is set back to the road's base shape. selectedMarkerNode is
// left on the last node reset.
if(GUILayout.Button("Reset")){for(int rs=0;rs<scr.selectedMarkerNodes.Count;rs++){
scr.selectedMarkerNode = scr.selectedMarkerNodes[rs];SetSerializedMarkerShapeNode();dy.vector2Value = scr.OCQDDODOQO.roadShape[scr.selectedMarkerNode];}
aj.boolValue=true;
}
if(GUILayout.Button("Reset All")){
// Reset All does the same for every shape node of the current marker.
for(int rs=0;rs<scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShape.Count;rs++){scr.selectedMarkerNode = rs;SetSerializedMarkerShapeNode();dy.vector2Value = scr.OCQDDODOQO.roadShape[rs];}
aj.boolValue=true;}
EditorGUILayout.EndHorizontal();
// A node index past the road's shape, for example after a rebuild with fewer sub segments, ends
// the pass here before the apply step.
if(scr.selectedMarkerNode >= scr.OCQDDODOQO.roadShape.Count){return;}
Vector2 nodeOffset = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShape[scr.selectedMarkerNode];
nodeOffset = EditorGUILayout.Vector2Field("Node Offset values",nodeOffset);
// The field edits one axis at a time. If x is unchanged, the new y goes to every selected node,
// otherwise the new x. Each node keeps its other component, so nodes at (1,0) and (2,0) with y set
// to 0.5 become (1,0.5) and (2,0.5).
if(scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShape[scr.selectedMarkerNode] != 
nodeOffset){
Vector2 previousOffset = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].roadShape[scr.selectedMarkerNode];
int selectedNode = scr.selectedMarkerNode;
for(int rs=0;rs<scr.selectedMarkerNodes.Count;rs++){scr.selectedMarkerNode = scr.selectedMarkerNodes[rs];SetSerializedMarkerShapeNode();
Vector2 nodeValue = dy.vector2Value;if(previousOffset.x==nodeOffset.x)nodeValue.y = nodeOffset.y;
else nodeValue.x = nodeOffset.x;dy.vector2Value = nodeValue;}
// The node selection is restored after the loop, which moved it through each selected node.
aj.boolValue = true;scr.selectedMarkerNode = selectedNode;
}
// Ease In is stored on the previous marker, or on the last one when marker 0 is on a closed track.
// It goes through a second wrapper that is bound, updated and applied within this block.
if(scr.OCCDCQCOQC>0 || scr.OCQDDODOQO.closedTrack){
if(scr.OCCDCQCOQC>0)SetSerializedMarker2(scr.OCQDDODOQO,scr.OCCDCQCOQC-1);else SetSerializedMarker2(scr.OCQDDODOQO,scr.OCQDDODOQO.markersExt.Count-1);
m_SerMarker2.Update();
minValue = fp.floatValue;maxValue = fq.floatValue;
OCQQOCDCQQ.ERMinMaxSlider("Ease In",currentViewWidth,ref minValue, ref maxValue, 0f, 1f);
if(minValue!= fp.floatValue || fq.floatValue != maxValue){fp.floatValue = minValue;fq.floatValue = maxValue;aj.boolValue = true;}
if(m_SerMarker2.targetObject != null)m_SerMarker2.ApplyModifiedProperties();
}if(scr.OCCDCQCOQC<scr.OCQDDODOQO.markersExt.Count-1 || scr.OCQDDODOQO.closedTrack){
minValue = ei.floatValue;maxValue = ej.floatValue;
OCQQOCDCQQ.ERMinMaxSlider("Ease Out",currentViewWidth,ref minValue, ref maxValue, 0f, 1f);
if(minValue!= ei.floatValue || ej.floatValue != maxValue){ei.floatValue = minValue;ej.floatValue = maxValue;aj.boolValue = true;}}
}//end check if not a side object
EditorGUILayout.Space();EditorGUILayout.Space();
// Splitting is disabled at the first and last marker; the button only sets splitRoad, acted on at
// the end of the pass.
if(scr.OCCDCQCOQC == 0 || scr.OCCDCQCOQC == scr.OCQDDODOQO.markersExt.Count-1)GUI.enabled=false;
if(GUILayout.Button("Split Road at Selected Marker")){splitRoad = true;}
if(aw.boolValue==false)GUI.enabled=true;
EditorGUILayout.Space();
// Insert I Connector is disabled on an end marker that already has a prefab attached.
if(scr.OCCDCQCOQC==0 && scr.OCQDDODOQO.startPrefabScript != null ||
scr.OCCDCQCOQC == scr.OCQDDODOQO.markersExt.Count-1 && scr.OCQDDODOQO.endPrefabScript != null){
GUI.enabled = false;
}
if(GUILayout.Button("Insert I Connector")){insertConnector=true;}
}
if(aw.boolValue==false)GUI.enabled=true;
if(scr.OCQDDODOQO.soDataExt.Count==0 && scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData.Count!=0){
scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData.Clear();}bool tempFlag = aj.boolValue;
// A SerializedProperty's boolValue cannot be passed by ref, so it goes through a local, and the
// result is written back.
OQCCCOQQQQ(ref tempFlag);aj.boolValue=tempFlag;
}else{scr.selectedRoadSOMarker=scr.OCCDCQCOQC=-1;
scr.selectedObjects.Clear();
}
if(scr.OCCDCQCOQC!=-1){
// Undo Connection on the start uses OQCDCCODDC with the next index (index + 1), and on the end
// OQDCOOCCCC with the previous one; both refresh side objects after.
if(scr.OCCDCQCOQC == 0 && scr.OCQDDODOQO.startPrefabScript){
EditorGUILayout.Space();
GUILayout.Label("Connected to: "+scr.OCQDDODOQO.startPrefabScript.gameObject.name);
EditorGUILayout.Space();
if(GUILayout.Button("Undo Connection")){
Undo.RecordObject(scr.OCQDDODOQO," Undo Connection");
EasyRoads3Dv3.OOCQCDDQQQ.OQCDCCODDC(scr,scr.OCQDDODOQO,scr.OCCDCQCOQC+1,scr.OCCDCQCOQC,scr.OCCDCQCOQC);
OCQQOCDCQQ.UpdateSideObjectsInScene(scr);
}
if(GUILayout.Button("Select Connected Object")){Selection.activeGameObject = scr.OCQDDODOQO.startPrefabScript.gameObject;
scr.OCQDDODOQO.startPrefabScript.selectedConnection = scr.OCQDDODOQO.startConnectionSegment;
}
if(GUILayout.Button("Delete Connected Object")){
// Deleting the attached object also clears the road's reference and sets its connection segment to
// -1, so the road shows that end as free on the next pass.
DestroyImmediate(scr.OCQDDODOQO.startPrefabScript.gameObject);scr.OCQDDODOQO.startPrefabScript = null;
scr.OCQDDODOQO.startConnectionSegment = -1;
}
}
if(scr.OCCDCQCOQC==scr.OCQDDODOQO.markersExt.Count-1 && scr.OCQDDODOQO.endPrefabScript){
EditorGUILayout.Space();
GUILayout.Label("Connected to: "+scr.OCQDDODOQO.endPrefabScript.gameObject.name);
EditorGUILayout.Space();
if(GUILayout.Button("Undo Connection")){
EasyRoads3Dv3.OOCQCDDQQQ.OQDCOOCCCC(scr,scr.OCQDDODOQO,scr.OCCDCQCOQC-1,scr.OCCDCQCOQC,scr.OCCDCQCOQC);
OCQQOCDCQQ.UpdateSideObjectsInScene(scr);
}
if(GUILayout.Button("Select Connected Object")){Selection.activeGameObject = scr.OCQDDODOQO.endPrefabScript.gameObject;
scr.OCQDDODOQO.endPrefabScript.selectedConnection = scr.OCQDDODOQO.endConnectionSegment;
}
if(GUILayout.Button("Delete Connected Object")){
DestroyImmediate(scr.OCQDDODOQO.endPrefabScript.gameObject);scr.OCQDDODOQO.endPrefabScript = null;
scr.OCQDDODOQO.endConnectionSegment = -1;
}
EditorGUILayout.Space();
}
}
//******************** attach calls here
if(!scr.OCQDDODOQO.isSideObject){
// The attach section appears only on an end marker with nothing attached.
if((scr.OCCDCQCOQC==0 && scr.OCQDDODOQO.startPrefabScript ==null) ||
(scr.OCCDCQCOQC==scr.OCQDDODOQO.markersExt.Count-1 && scr.OCQDDODOQO.endPrefabScript==null)){
EditorGUILayout.HelpBox("\n  Attach a crossing to this marker \n",MessageType.None,true);
GUILayout.Space(-32);
EditorGUILayout.BeginHorizontal();
GUILayout.FlexibleSpace();
helpText = "?";
if(GUILayout.Button(helpText,GUILayout.Width(20))){Application.OpenURL("http://www.roadsdocs.example/EasyRoads3D/v3/html/scene.html#attachCrossing");}
GUILayout.Space(10);
EditorGUILayout.EndHorizontal();
GUILayout.Space(20);
GUILayout.Space(5);
GUILayout.Space(10);
// The grids list the names found by GetMatchingPrefabs for the current road. When the first entry
// is the "No matches Found" placeholder, the grid is disabled.
if(OCOCOQDQCDTmp.Length>0){
GUILayout.Label("Connect to dynamic prefab: ");
if(OCOCOQDQCDTmp[0]=="No matches Found")GUI.enabled=false;
previousIndex = OQODDDQCOO;
OQODDDQCOO = GUILayout.SelectionGrid(OQODDDQCOO,OCOCOQDQCDTmp,1);
// Picking an entry clears the other grid's choice, loads the prefab from "dynamic prefabs/" or
// "custom prefabs/" in Resources, and attaches it at the current marker with OOODQQDDQO. The index
// goes back to -1 so the grid shows nothing selected.
if(previousIndex != OQODDDQCOO){OQDOCCOQDD=-1;Undo.RecordObject(scr.OCQDDODOQO,"Attach Connection");
OCQQDQOOOQ = Resources.Load("dynamic prefabs/"+OCOCOQDQCDTmp[OQODDDQCOO]) as GameObject;
OQODDDQCOO = -1;ERCrossingPrefabs newPrefab = scr.OOODQQDDQO(OCQQDQOOOQ,scr.OCQDDODOQO,scr.OCCDCQCOQC);
prefabScripts.Add(newPrefab);
Undo.RegisterCreatedObjectUndo(newPrefab.gameObject,"Attach Connection");OCQQOCDCQQ.UpdateSideObjectsInScene(scr);
}
if(aw.boolValue==false)GUI.enabled=true;}
else GUILayout.Label("No dynamic prefabs available");
GUILayout.Space(10);
if(OODDCQDOQOTmp.Length>0){
GUILayout.Label("Connect to custom prefab: ");
if(OODDCQDOQOTmp[0]=="No matches Found")GUI.enabled=false;
previousIndex = OQDOCCOQDD;
OQDOCCOQDD = GUILayout.SelectionGrid(OQDOCCOQDD,OODDCQDOQOTmp,1);
if(previousIndex != OQDOCCOQDD){OQODDDQCOO=-1;Undo.RecordObject(scr.OCQDDODOQO,"Attach Connection");
OCQQDQOOOQ = Resources.Load("custom prefabs/"+OODDCQDOQOTmp[OQDOCCOQDD]) as GameObject;
OQDOCCOQDD = -1;ERCrossingPrefabs newPrefab = scr.OOODQQDDQO(OCQQDQOOOQ,scr.OCQDDODOQO,scr.OCCDCQCOQC);
prefabScripts.Add(newPrefab);
Undo.RegisterCreatedObjectUndo(newPrefab.gameObject,"Attach Connection");OCQQOCDCQQ.UpdateSideObjectsInScene(scr);
}
if(aw.boolValue==false)GUI.enabled=true;}
else GUILayout.Label("No custom prefabs available");
GUILayout.Space(30);
// Switches to tab 4 and opens scr.scenePrefabsFoldOut there.
if(GUILayout.Button("Create More Crossing Prefabs")){ᙅ.intValue = 4;scr.scenePrefabsFoldOut=true;}
GUILayout.Space(30);}}//end check for side object
//********************* end check for attach calls
if(!scr.OCQDDODOQO.isSideObject){//---------------------------TERRAIN SPLAT MAP WINDOW
// The splatmap section is disabled unless the Terrain Deformation toggle is on, and its fields are
// disabled again while Activate is off.
if(!bg.boolValue)GUI.enabled = false;
C0AA1.boolValue = OCQODCQDQD(C0AA1.boolValue," Add Shape to Terrain Splatmap","http://www.roadsdocs.example/EasyRoads3D/v3/html/scene.html#terrainSplatmap");
if(C0AA1.boolValue){GUILayout.Space(20);
if(scr.terrainSplatTextures.Length>0){
C2AA1.boolValue = EditorGUILayout.Toggle("Activate",C2AA1.boolValue);
if(C2AA1.boolValue==false)GUI.enabled=false;
bh.intValue = EditorGUILayout.Popup("Splatmap Texture", bh.intValue, scr.terrainSplatTextures);
bi.intValue = EditorGUILayout.IntField("Expand",bi.intValue);
// Expand and Smooth Level are held between 0 and 3, for example 5 becomes 3; Opacity is held
// between 0 and 1.
if(bi.intValue>3)bi.intValue=3;else if(bi.intValue<0)bi.intValue=0;
bj.intValue = EditorGUILayout.IntField("Smooth Level",bj.intValue);
if(bj.intValue>3)bj.intValue=3;else if(bj.intValue<0)bj.intValue=0;
bk.floatValue = EditorGUILayout.FloatField("Opacity",bk.floatValue);
if(bk.floatValue>1)bk.floatValue=1;else if(bk.floatValue<0)bk.floatValue=0;
}else GUILayout.Label(" No textures assigned to Terrain object");GUILayout.Space(30);}}}
}else if(scr.ODDDDDOCCDScript!=null){
EditorGUILayout.Space();GUILayout.Space(-42);
EditorGUILayout.BeginHorizontal();
GUILayout.FlexibleSpace();string helpText = "?";
if(GUILayout.Button(helpText,GUILayout.Width(20))){
Application.OpenURL("http://www.roadsdocs.example/EasyRoads3D/v3/html/scene.html#selectedConnection");}
GUILayout.Space(10);
EditorGUILayout.EndHorizontal();
GUILayout.Space(20);
EditorGUILayout.HelpBox("\n   \n",MessageType.None,true);GUILayout.Space(-32);EditorGUILayout.BeginHorizontal();
GUILayout.Space(15);
GUILayout.Label(scr.menuTexs[2]);GUILayout.Label(scr.ODDDDDOCCDScript.transform.gameObject.name);
GUILayout.FlexibleSpace();
EditorGUILayout.EndHorizontal();
GUILayout.Space(12);
GUILayout.Space(20);
position = scr.ODDDDDOCCDScript.transform.position;
position = EditorGUILayout.Vector3Field("Position",position);
if(position != scr.ODDDDDOCCDScript.transform.position){
Undo.RecordObject(scr.ODDDDDOCCDScript.transform,"Position Change");
scr.ODDDDDOCCDScript.transform.position = position;scr.ODDDDDOCCDScript.OOOQDDOCOD(true,null);
if(scr.ODDDDDOCCDScript.isIConnector){
ERIConnector iConnector = scr.ODDDDDOCCDScript.gameObject.GetComponent<ERIConnector>();
if(iConnector!=null)iConnector.ODDCCOOQQD(null);}
OCQQOCDCQQ.UpdateSideObjectsInScene(scr);
}if(scr.ODDDDDOCCDScript.isIConnector)GUI.enabled=false;
Vector3 rotation = scr.ODDDDDOCCDScript.transform.eulerAngles;
rotation = EditorGUILayout.Vector3Field("Rotation",rotation);
if(rotation != scr.ODDDDDOCCDScript.transform.eulerAngles){
// A rotation edit is accepted when the Y angle moves by less than 10 degrees, or by any amount
// when the connection has no roads attached.
if(Mathf.Abs(rotation.y-scr.ODDDDDOCCDScript.transform.eulerAngles.y)<10 || !scr.ODDDDDOCCDScript.HasConnections()){
Undo.RecordObject(scr.ODDDDDOCCDScript.transform,"Rotation Change");
scr.ODDDDDOCCDScript.transform.eulerAngles = rotation;
scr.ODDDDDOCCDScript.OOOQDDOCOD(true,null);
OCQQOCDCQQ.UpdateSideObjectsInScene(scr);}}
GUI.enabled=true;EditorGUILayout.Space();
if(GUILayout.Button("Delete Connection")){
// The pass ends right after the connection is destroyed, since the rest of this branch reads it.
DestroyImmediate(scr.ODDDDDOCCDScript.gameObject);scr.ODDDDDOCCDScript = null;return;}
if(GUILayout.Button("Select Connection in Hierarchy")){
Selection.activeGameObject = scr.ODDDDDOCCDScript.gameObject;}
if(scr.ODDDDDOCCDScript.isCustomPrefab && scr.ODDDDDOCCDScript.prefabId>=0){
if(GUILayout.Button("Open in Custom Prefab Window")){
ERCrossingPrefabs sourcePrefab = null;GameObject sourceObject = null;
// Each name in OODDCQDOQO is loaded from "custom prefabs/" until one has the same prefabId.
// sourcePrefab is reset after each mismatch, so it is non-null after the loop only on a match.
// Each loaded object has its position and rotation zeroed.
for(int j=0;j<OODDCQDOQO.Length;j++){sourceObject = Resources.Load("custom prefabs/"+OODDCQDOQO[j]) as GameObject;
if(sourceObject != null){sourceObject.transform.position = sourceObject.transform.eulerAngles = Vector3.zero;
sourcePrefab = sourceObject.GetComponent<ERCrossingPrefabs>();
if(sourcePrefab!=null){
if(sourcePrefab.prefabId==scr.ODDDDDOCCDScript.prefabId){
break;}
sourcePrefab = null;
}else{Debug.Log("EasyRoads3Dv3 Warning: The source prefab "+sourceObject.name+" does not have a crossings script attached");}
}}
if(sourcePrefab!=null){
ERCustomPrefabWindow MyWindow= null;
// An open custom prefab window is reused. Otherwise one is created at 500 x 400 with the
// EasyRoads3D title.
if(ERCustomPrefabWindow.instance==null){
MyWindow = (ERCustomPrefabWindow)ScriptableObject.CreateInstance(typeof(ERCustomPrefabWindow));
MyWindow.position = new Rect(MyWindow.position.x,MyWindow.position.y,500f,400f);
MyWindow.titleContent = new GUIContent("EasyRoads3D");
}else{
MyWindow = ERCustomPrefabWindow.instance;
}
// An empty window gets the source object and OQOOCOOQCQ = 2. A window already holding another
// object receives it as newConnectionPrefab.
if(MyWindow.ODQCCDDOCC==null){
MyWindow.OQOOCOOQCQ=2;
MyWindow.ODQCCDDOCC = sourceObject;
}else if(MyWindow.ODQCCDDOCC!=sourceObject){
MyWindow.newConnectionPrefab = sourceObject;
}
MyWindow.Show();
MyWindow.OCCCCDQQCC(0,null,scr);
MyWindow.Focus();
}
}
}
if(scr.ODDDDDOCCDScript.isIConnector){
ODODOCCDQC.OQCDCOCQOQ(scr.ODDDDDOCCDScript.gameObject.GetComponent<ERIConnector>());
}
}
else{EditorGUILayout.Space();
EditorGUILayout.HelpBox("\n  No Road or Connection Selected \n",MessageType.None,true);}
// The extra road GUI from OQOQCOCCDO is drawn only for a road with markers outside join and
// marker-align modes.
if(scr.OCQDDODOQO!=null && !joinRoadsFlag && !alignMarkersFlag){
if(scr.OCQDDODOQO.markersExt.Count>0){GUI.enabled=true;
OQOQCOCCDO();}
}
}else if(ᙅ.intValue==1){// ********************** add new road menu
EditorGUILayout.Space();
ODQOCQQCCQ(" Add New Road / Object","http://www.roadsdocs.example/EasyRoads3D/v3/html/quick_start.html#newRoad",scr.menuTexs[1]);
GUILayout.Space(20);
// A type index past the road type list falls back to 0.
if(scr.selectedNewRoadType > scr.roadTypes.Count){scr.selectedNewRoadType=0;gn =1;}
previousIndex = scr.selectedNewRoadType;
scr.selectedNewRoadType = EditorGUILayout.Popup("Type",scr.selectedNewRoadType,EasyRoads3Dv3.ERRoadTypes.RoadNames(scr.roadTypes));
// Defaults reload when the type changes, when the name is empty (as after a road is created), or
// on the pass the tab was opened.
if(previousIndex!=scr.selectedNewRoadType || gm == "" || menuChanged){
int roadNumber = 1;
if(scr.selectedNewRoadType>scr.roadTypes.Count)scr.selectedNewRoadType = 0;
// Index 0 means no road type, and index n maps to scr.roadTypes[n-1]. Every setting of that type
// is copied into editor fields for the next Add New Object.
if(scr.selectedNewRoadType>0){gm = scr.GetNewRoadName(scr.roadTypes[scr.selectedNewRoadType-1].id);
gr = scr.roadTypes[scr.selectedNewRoadType-1].id;
BGAAA = scr.roadTypes[scr.selectedNewRoadType-1].faceDistance;
CGAA1 = scr.roadTypes[scr.selectedNewRoadType-1].roadWidth;
gn = scr.roadTypes[scr.selectedNewRoadType-1].uvTiling;
gp = scr.roadTypes[scr.selectedNewRoadType-1].planarUVs;
he = scr.roadTypes[scr.selectedNewRoadType-1].roadMaterial;
materials = scr.roadTypes[scr.selectedNewRoadType-1].roadMaterials;
hf = scr.roadTypes[scr.selectedNewRoadType-1].isSideObject;
hg = scr.roadTypes[scr.selectedNewRoadType-1].layer;
castShadows = scr.roadTypes[scr.selectedNewRoadType-1].castShadow;
hb = scr.roadTypes[scr.selectedNewRoadType-1].subSegments;
hc = scr.roadTypes[scr.selectedNewRoadType-1].uv4Type;
hd = scr.roadTypes[scr.selectedNewRoadType-1].detailDistance;
gs = scr.roadTypes[scr.selectedNewRoadType-1].splatMapActive;
gt = scr.roadTypes[scr.selectedNewRoadType-1].splatIndex;
gu = scr.roadTypes[scr.selectedNewRoadType-1].expandLevel;
gv = scr.roadTypes[scr.selectedNewRoadType-1].smoothLevel;
gw = scr.roadTypes[scr.selectedNewRoadType-1].splatOpacity;
gx = scr.roadTypes[scr.selectedNewRoadType-1].angleTreshold;
hh = scr.roadTypes[scr.selectedNewRoadType-1].randomYPosition;
BA0AA = scr.roadTypes[scr.selectedNewRoadType-1].randomMinYPosition;
CA0A1 = scr.roadTypes[scr.selectedNewRoadType-1].randomMaxYPosition;
hi = scr.roadTypes[scr.selectedNewRoadType-1].minRandomYPositionDistance;
hj = scr.roadTypes[scr.selectedNewRoadType-1].maxRandomYPositionDistance;
hk = scr.roadTypes[scr.selectedNewRoadType-1].randomMinRotation;
hl = scr.roadTypes[scr.selectedNewRoadType-1].randomMaxRotation;
hm = scr.roadTypes[scr.selectedNewRoadType-1].minRandomRotationDistance;
hn = scr.roadTypes[scr.selectedNewRoadType-1].maxRandomRotationDistance;
// The shape and flag lists are copied with new List, so the new road does not share its lists with
// the road type definition.
BHAAA = new List<Vector2>(scr.roadTypes[scr.selectedNewRoadType-1].roadShape);
CHAA1 = new List<bool>(scr.roadTypes[scr.selectedNewRoadType-1].doConnectionTri);
gy = new List<float>(scr.roadTypes[scr.selectedNewRoadType-1].roadShapeUVs);
gz = new List<float>(scr.roadTypes[scr.selectedNewRoadType-1].roadShapeUVs2);
// UV lists with anything but two entries are replaced by 0 and 1 for both sets.
if(gy.Count != 2){gy.Clear();gy.Add(0);gy.Add(1);gz.Clear();gz.Add(0);gz.Add(1);}
ha = new List<bool>(scr.roadTypes[scr.selectedNewRoadType-1].hardEdge);
terrainDeformation = scr.roadTypes[scr.selectedNewRoadType-1].terrainDeformation;
// A shape whose first x is not greater than its last is reversed, so it always runs from larger to
// smaller x: [(-2,0),(2,0)] becomes [(2,0),(-2,0)].
if(BHAAA.Count>0){if(BHAAA[0].x <=BHAAA[BHAAA.Count-1].x)BHAAA.Reverse();}
}else{gr = 0;
// Without a type, the defaults are width 5, one sub segment and the "road material" resource, and
// the name is padded to four digits, so 1 gives road_0001.
CGAA1 = 5;hb = 1;he = Resources.Load("Materials/roads/road material") as Material;
hf = false;if(roadNumber<10){gm = "road_000" + roadNumber.ToString();}else if(roadNumber<100)gm = "road_00" + roadNumber;
else if (roadNumber<1000) gm = "road_0" + roadNumber;else gm = "road_" + roadNumber;
}
// A sub segment count of 0 is raised to 1.
if(hb==0){hb = 1;}
}
EditorGUILayout.Space();
gm = EditorGUILayout.TextField("Name",gm);
// Layer, width and material are disabled while Side Object is on.
if(hf)GUI.enabled=false;
hg = EditorGUILayout.IntField("Layer",hg);
CGAA1 = EditorGUILayout.FloatField("Width",CGAA1);
Material previousMaterial = he;
he = EditorGUILayout.ObjectField("Material",he,typeof(Material),true) as Material;
// Picking a material by hand replaces the material array with a single slot, dropping the type's
// extra materials.
if(he != previousMaterial){
materials = new Material[1];
materials[0] = he;
}
GUI.enabled = true;hf = EditorGUILayout.Toggle("Side Object",hf);
GUILayout.Space(10);
if(GUILayout.Button("Add New Object")){
// The current road, marker, node and connection selections are all cleared before the new object
// is created.
scr.OCQDDODOQO=null;scr.OCCDCQCOQC = -1;scr.selectedMarkerNode=-1;scr.selectedMarkerNodes.Clear();scr.selectedMarkerSONodes.Clear();
scr.selectedObjects.Clear();scr.enableShapeNodeHandles = false;OCQDDCCDCQ = false;OCQQCQDOCO = false;scr.ODDDDDOCCDScript = null;
GameObject road;
road = (GameObject)Instantiate(Resources.Load("ERProRoad"));
Undo.RegisterCreatedObjectUndo(road,"Create New Road Object");
// An empty name becomes "road". The MeshCollider uses the same new mesh as the MeshFilter.
if(gm == "")gm = "road";road.name = gm;road.AddComponent<MeshFilter>();
road.GetComponent<MeshFilter>().sharedMesh = new Mesh();
road.AddComponent<MeshRenderer>();
if(he == null && scr.roadMaterial!=null)he = scr.roadMaterial;
road.GetComponent<MeshRenderer>().sharedMaterial = he;
road.GetComponent<MeshRenderer>().useLightProbes = scr.useLightProbes;
// Objects without a road type never cast shadows.
if(scr.selectedNewRoadType==0)castShadows=false;
road.GetComponent<MeshRenderer>().castShadows = castShadows;
road.AddComponent<MeshCollider>();
road.GetComponent<MeshCollider>().sharedMesh = road.GetComponent<MeshFilter>().sharedMesh;
road.transform.position = Vector3.zero;road.transform.parent = scr.roadObjectsParent;
scr.OCQDDODOQO = newRoadScript = road.GetComponent<ERModularRoad>();scr.OCQDDODOQO.isSideObject = hf;
scr.OCQDDODOQO.layer = hg;
scr.OCQDDODOQO.castShadow = castShadows;
road.layer = hg;
// Side objects get faceDistance 1 and terrain snapping, other roads 2. A chosen road type then
// overrides faceDistance with its own value.
if(hf){
scr.OCQDDODOQO.faceDistance = 1;
scr.OCQDDODOQO.snapToTerrain = true;
}else{
scr.OCQDDODOQO.faceDistance = 2;
}
scr.OCQDDODOQO.roadName = gm;scr.OCQDDODOQO.roadType = gr;
// A width of 0 is replaced by 5 before it is stored.
if(CGAA1==0)CGAA1 = 5;scr.OCQDDODOQO.roadWidth = CGAA1;
scr.OCQDDODOQO.subSegments = hb;
if(scr.selectedNewRoadType>0)scr.OCQDDODOQO.faceDistance = BGAAA;
scr.OCQDDODOQO.uvTiling = gn;
scr.OCQDDODOQO.uv4Type = hc;
scr.OCQDDODOQO.detailDistance = hd;
scr.OCQDDODOQO.planarUVs = gp;
scr.OCQDDODOQO.angleTreshold = gx;
// The type's full material array is used only when the chosen material is still the type's own. A
// missing or empty array becomes a one-slot array holding the chosen material.
if(materials==null && scr.selectedNewRoadType>0 && he==scr.roadTypes[scr.selectedNewRoadType-1].roadMaterial)materials = scr.roadTypes[scr.selectedNewRoadType-1].roadMaterials;
if(materials==null){materials = new Material[1];materials[0] = he;}
else if(materials.Length==0){materials= new Material[1];materials[0] = he;}
scr.OCQDDODOQO.roadMaterial = he;
scr.OCQDDODOQO.roadMaterials = new List<Material>(materials).ToArray();
scr.OCQDDODOQO.indent = scr.minIndent;scr.OCQDDODOQO.surrounding = scr.minSurrounding;
scr.OCQDDODOQO.splatMapActive = gs;
scr.OCQDDODOQO.splatIndex = gt;scr.OCQDDODOQO.expandLevel = gu;scr.OCQDDODOQO.smoothLevel = gv;
scr.OCQDDODOQO.splatOpacity = gw;
scr.OCQDDODOQO.roadShape = BHAAA;scr.OCQDDODOQO.doConnectionTri = CHAA1;
scr.OCQDDODOQO.roadShapeUVs = gy;scr.OCQDDODOQO.roadShapeUVs2 = gz;
scr.OCQDDODOQO.hardEdge = ha;
scr.OCQDDODOQO.terrainDeformation = terrainDeformation;
scr.OCQDDODOQO.randomYPosition = hh;
scr.OCQDDODOQO.randomMinYPosition = BA0AA;
scr.OCQDDODOQO.randomMaxYPosition = CA0A1;
scr.OCQDDODOQO.minRandomYPositionDistance = hi;
scr.OCQDDODOQO.maxRandomYPositionDistance = hj;
scr.OCQDDODOQO.randomMinRotation = hk;
scr.OCQDDODOQO.randomMaxRotation = hl;
scr.OCQDDODOQO.minRandomRotationDistance = hm;
scr.OCQDDODOQO.maxRandomRotationDistance = hn;
scr.OCQDDODOQO.doSurroundingSurfaces = true;
scr.OCQDDODOQO.QDDDQODQQDQDQQD = true;
// With a road type, its side objects are assigned, and custom road types also run UpdateRoadType.
// Without one, non-side-object roads deform terrain and side objects are reset.
if(scr.selectedNewRoadType > 0){
EasyRoads3Dv3.ERRoadTypes.AssignSideObjects(scr,scr.selectedNewRoadType,scr.OCQDDODOQO);
if(scr.roadTypes[scr.selectedNewRoadType-1].isCustomRoad){
EasyRoads3Dv3.OCCCCDCOOQ.UpdateRoadType(scr,scr.selectedNewRoadType);}
}else{
if(!scr.OCQDDODOQO.isSideObject)scr.OCQDDODOQO.terrainDeformation = true;
OCQQOCDCQQ.ResetSideObjectsOnRoad(scr,scr.OCQDDODOQO);
}ge = true;
ao.boolValue = true;roadScripts.Add(scr.OCQDDODOQO);
// The empty name makes the next visit reload defaults. The view switches to tab 0 with the new
// road bound and the attach grids filled for it.
gm="";ᙅ.intValue = 0;SetSerializedRoad(scr.OCQDDODOQO,scr.OCCDCQCOQC);
OCOCOQDQCDTmp = OCQQOCDCQQ.GetMatchingPrefabs(scr.OCQDDODOQO,OCOCOQDQCD,0);
OODDCQDOQOTmp = OCQQOCDCQQ.GetMatchingPrefabs(scr.OCQDDODOQO,OODDCQDOQO,1);
ge = true;
scr.newRoadFlag = true;ao.boolValue = true;
SceneView.lastActiveSceneView.Repaint();
}
}else if(ᙅ.intValue==2){scr.OCQDDODOQO = null;EditorGUILayout.Space();
// Tab 2 clears the current road before OQOQODQDQD draws its content.
OOCOCDQOOD.OQOQODQDQD(scr,this);
}else if(ᙅ.intValue ==3)
{// ******************** terrain / finalize
EditorGUILayout.Space();
ODQOCQQCCQ(" Build Settings","http://www.roadsdocs.example/EasyRoads3D/v3/html/terrain_control.html",scr.menuTexs[3]);
GUILayout.Space(20);
if(!p.boolValue)
{
// A stored terrain index past the list, for example after a terrain is removed, falls back to 0.
if(!(scr.selectedTerrain<scr.terrainNames.Length))scr.selectedTerrain=0;
scr.selectedTerrain = EditorGUILayout.Popup("Selected Terrain",scr.selectedTerrain,scr.terrainNames);
ar.boolValue = EditorGUILayout.Toggle(new GUIContent("Selected Roads Only",""),ar.boolValue);
GUILayout.Space(20);
aa.boolValue = EditorGUILayout.Toggle(new GUIContent("Update Heightmap",""),aa.boolValue);
ab.boolValue = EditorGUILayout.Toggle(new GUIContent("Remove Trees",""),ab.boolValue);
CAAA1.boolValue = EditorGUILayout.Toggle(new GUIContent("Remove Detail Objects",""),CAAA1.boolValue);
ag.boolValue = EditorGUILayout.Toggle(new GUIContent("Update Terrain Splatmaps",""),ag.boolValue);
BAAAA.boolValue = EditorGUILayout.Toggle(new GUIContent("Add Side Object Vegetation to Terrain",""),BAAAA.boolValue);
ac.boolValue = EditorGUILayout.Toggle(new GUIContent("Calculate Road Tangents",""),ac.boolValue);
ad.boolValue = EditorGUILayout.Toggle(new GUIContent("Calculate Lightmap UVs",""),ad.boolValue);
// Build LOD Groups can only be changed when scr.lodGroups is on.
if(!scr.lodGroups)GUI.enabled=false;
ae.boolValue = EditorGUILayout.Toggle(new GUIContent("Build LOD Groups",""),ae.boolValue);
GUI.enabled=true;
EditorGUILayout.Space();
if(GUILayout.Button("Build Terrain(s)"))
{if(scr.selectedRoadsOnly && scr.OCQDDODOQO==null){
EditorUtility.DisplayDialog("Build Terrain(s)","Build Selected Road(s) Only is active in the Inspector, currently no road object is selected.\n\nPlease select a road first or uncheck 'Selected Roads Only'.","close");return;}
EditorUtility.DisplayProgressBar("Updating Terrain & Building Final Road Network...","Preparing mesh data...",0);
OCQQOCDCQQ.OOCDQOCDOD(scr,this);
// After building, p.boolValue is set, which limits the toolbar to this tab. terrainsUpdated makes
// the end of the pass copy ERTerrainBuilder.surfaceObjects into scr.surfaceObjects.
p.boolValue = true;EditorUtility.ClearProgressBar();terrainsUpdated=true;
}
EditorGUILayout.Space();
}else{
af.floatValue = EditorGUILayout.FloatField(new GUIContent("Raise Road Network",""),af.floatValue);
EditorGUILayout.Space();
if(GUILayout.Button("Back to Edit Mode")){
EditorUtility.DisplayProgressBar("Restore Terrain...","...",0f);
// OCDQQQODCC(true) restores the terrain; the button below passes false after confirmation and
// leaves the terrain as built.
scr.OCDQQQODCC(true);p.boolValue=false;u.boolValue=false;EditorUtility.ClearProgressBar();}
if(scr.enableBackWithoutRestore){
if(GUILayout.Button("Back to Edit Mode - No Terrain Restore")){
if(EditorUtility.DisplayDialog("Alert","The terrain(s) will not be restored to the original status."+
" Are you sure you want to continue?\n\nOtherwise please choose Restore Terrain above.","yes","no")){
EditorUtility.DisplayProgressBar("Restore Terrain...","...",0f);
scr.OCDQQQODCC(false);p.boolValue=false;EditorUtility.ClearProgressBar();}
}
}
EditorGUILayout.Space();
EditorGUILayout.Space();
if(GUILayout.Button("Export Road Network Geometry")){
OCQQOCDCQQ.ODOCDCQCOO();
}
EditorGUILayout.Space();
if(GUILayout.Button("Store Mesh Assets in Assets Folder")){
if(EditorUtility.DisplayDialog("Mesh Data Storage","This will store the road network mesh data in the assets folder."+
" Do you want to continue?","yes","no")){
OCQQOCDCQQ.StoreInAssetsFolder(scr);
}
}
EditorGUILayout.Space();EditorGUILayout.Space();
EditorGUILayout.HelpBox("\n  Terrain Tools \n",MessageType.None,true);
EditorGUILayout.Space();
EditorGUILayout.Space();
if(GUILayout.Button("Smoothen Indent Area")){
// Smoothing visits every ERModularRoad in the scene on each non-null terrain, skipping side
// objects and roads without terrain deformation. Mode 0 smooths the indent area and mode 1 the
// surrounding area, with the step counters on scr passed by ref.
ERModularRoad[] roads = GameObject.FindObjectsOfType(typeof(ERModularRoad)) as ERModularRoad[];
foreach(Terrain terrain in scr.terrainObjects){
if(terrain==null)continue;
foreach(ERModularRoad road in roads){
if(road.terrainDeformation && !road.isSideObject){
EasyRoads3Dv3.OQQCQCOCOQ.TerrainSmooth(terrain,road,scr.terrainSmoothIndentDistance,0,ref scr.indentSmoothStep);}
}}
}
EditorGUILayout.Space();
scr.terrainSmoothSurroundingDistance = EditorGUILayout.FloatField("Surrounding Smooth Distance",scr.terrainSmoothSurroundingDistance);
if(GUILayout.Button("Smoothen Surrounding Area")){
ERModularRoad[] roads = GameObject.FindObjectsOfType(typeof(ERModularRoad)) as ERModularRoad[];
foreach(Terrain terrain in scr.terrainObjects){
if(terrain==null)continue;foreach(ERModularRoad road in roads){
if(road.terrainDeformation && !road.isSideObject){EasyRoads3Dv3.OQQCQCOCOQ.TerrainSmooth(terrain,road,scr.terrainSmoothSurroundingDistance,1,ref scr.surroundingSmoothStep);}
}}
}
EditorGUILayout.Space();
if(GUILayout.Button("Reapply Critical Road Heights")){OCQQOCDCQQ.OCCOOOQODQ(scr);EditorUtility.ClearProgressBar();}
previousValue = scr.preserveTerrainFloat;
scr.preserveTerrainFloat = EditorGUILayout.Slider("Preserve Terrain Contours",scr.preserveTerrainFloat,0f,1f);
// Each change of the Preserve Terrain Contours slider runs OOOCOQOOCO again and then clears any
// progress bar.
if(previousValue!=scr.preserveTerrainFloat){
OCQQOCDCQQ.OOOCOQOOCO(scr);EditorUtility.ClearProgressBar();}
}
EditorGUILayout.Space();
EditorGUILayout.HelpBox("\n  Finalize Road Network \n",MessageType.None,true);
EditorGUILayout.Space();
EditorGUILayout.Space();
if(GUILayout.Button("Finalize")){
string extra = "";if(!scr.terrainDone)extra = " The terrain will not be adjusted."+
"\n\nThis option is also available after clicking the Build Terrain button.";
if(EditorUtility.DisplayDialog("Finalize Road Network",
"This will remove all script components from the Road Network objects."+extra+"\n\nDo you want to continue?","yes","no"))
{
// ODCQDCOCDD runs and the serialized edits are applied before the component is destroyed. The pass
// then returns, since scr can no longer be used.
EasyRoads3Dv3.OQQCQCOCOQ.ODCQDCOCDD(scr);if(m_SerObj.targetObject != null)m_SerObj.ApplyModifiedProperties();
DestroyImmediate(scr);return;}
}if(p.boolValue){if(scr.OCQDDODOQO!=null){EditorGUILayout.Space();
EditorGUILayout.HelpBox("\n  Selected Road:  "+scr.OCQDDODOQO.gameObject.name+
       "       ( Total Length: "+scr.OCQDDODOQO.totalDistanceString+" ) \n",MessageType.None,true);EditorGUILayout.Space();
OCODQDQCDQ();
bool tempFlag = aj.boolValue;
OQCCCOQQQQ(ref tempFlag);aj.boolValue=tempFlag;
OQOQCOCCDO();}}}else if(ᙅ.intValue==4){
OCQCQODOQD.OQOQODQDQD(scr,this);
}else if(ᙅ.intValue==5){
ERSideObjectsManager.OnGUI(scr,this);
}else if(ᙅ.intValue ==6){
EditorGUILayout.Space();
ODQOCQQCCQ(" Info","",scr.menuTexs[6]);GUILayout.Space(20);
EditorGUILayout.BeginHorizontal();GUILayout.FlexibleSpace();GUILayout.Label(" EasyRoads3D v3.0 Beta 8.7");string helpText = "i";
if(GUILayout.Button(helpText,GUILayout.Width(22))){Application.OpenURL("http://www.roadsdocs.example");}
GUILayout.FlexibleSpace();
EditorGUILayout.EndHorizontal();
EditorGUILayout.Space();
au.boolValue = EditorGUILayout.ToggleLeft(new GUIContent("  Show Notifications",""),au.boolValue);
EditorGUILayout.Space();
if(GUILayout.Button("Help")){Application.OpenURL("http://www.roadsdocs.example/EasyRoads3D/v3/manualv3.html");}
}
GUILayout.Space(50);
// Edits are applied here, before the flag-driven actions below, so rebuilds read the new values.
if(m_SerObj.targetObject != null)m_SerObj.ApplyModifiedProperties();
if(scr.OCQDDODOQO != null){
if(m_SerRoad != null){try{
// A lost target is rebound instead of applied, so edits made on a destroyed road or marker in this
// pass are dropped.
if(m_SerRoad.targetObject != null)m_SerRoad.ApplyModifiedProperties();else SetSerializedRoad(scr.OCQDDODOQO,scr.OCCDCQCOQC);
}catch{SetSerializedRoad(scr.OCQDDODOQO,scr.OCCDCQCOQC);}}
if(m_SerMarker != null){try{
if(m_SerMarker.targetObject != null)m_SerMarker.ApplyModifiedProperties();else SetSerializedRoad(scr.OCQDDODOQO,scr.OCCDCQCOQC);
}catch{SetSerializedRoad(scr.OCQDDODOQO,scr.OCCDCQCOQC);}}}
// Objects collected into soDeformationObjects are handed to scr as a new list, and the local list
// is emptied for the next pass.
if(soDeformationObjects.Count>0){scr.soDeformationObjects = new List<GameObject>(soDeformationObjects);soDeformationObjects.Clear();}
// After a build, a changed scr.raise becomes baseVector.y, and both "Connection Objects" and "Road
// Objects" are moved to baseVector, for example raise 0.1 lifts them to y 0.1.
if(scr.raise!=scr.baseVector.y && scr.terrainDone){
scr.baseVector.y = scr.raise;
Transform parentTransform = scr.transform.Find("Connection Objects");
if(parentTransform.position != scr.baseVector){
parentTransform.position = scr.baseVector;
}parentTransform = scr.transform.Find("Road Objects");
if(parentTransform.position!=scr.baseVector){
parentTransform.position = scr.baseVector;
}}
// The root's rotation and scale are set back to OOOOOCQCDO and ODOOQQQOOD every pass, so edits to
// them in the Transform do not last.
if(scr.transform.eulerAngles != OOOOOCQCDO){
scr.transform.eulerAngles  = OOOOOCQCDO;
}if(scr.transform.localScale != ODOOQQQOOD){
scr.transform.localScale = ODOOQQQOOD;
}if(terrainsUpdated){
scr.surfaceObjects.Clear();scr.surfaceObjects.AddRange(EasyRoads3Dv3.ERTerrainBuilder.surfaceObjects);
scr.newSplatMapRestoreCode = true;}
// OQCQDCCDQC is cleared in every pass where scr.toolbarInt is not 2.
if(scr.toolbarInt!=2){scr.OQCQDCCDQC = null;}
if(GUI.changed || scr.roadUpdated){
// materials is stored only when a material change set it in this pass.
if(materialsChanged)scr.OCQDDODOQO.roadMaterials = materials;
// A road created this pass becomes current with every marker and node selection cleared and is
// bound again.
if(newRoadScript != null){scr.OCQDDODOQO = newRoadScript;scr.OCCDCQCOQC = -1;scr.selectedMarkerNode = -1;scr.selectedMarkerNodes.Clear();
scr.selectedMarkerSONodes.Clear();scr.selectedObjects.Clear();scr.enableShapeNodeHandles = false;newRoadScript = null;
SetSerializedRoad(scr.OCQDDODOQO,scr.OCCDCQCOQC);
}
if(scr.roadUpdated && scr.OCQDDODOQO!=null){
// A width or sub segment change regenerates the base shape and UVs with GetRoadShape. Each marker
// then gets its own copy of the shape list, discarding per-marker node offsets. Undo covers the
// road and all markers.
if(roadShapeChanged){
List<UnityEngine.Object> undoObjects = new List<UnityEngine.Object>();undoObjects.Add(scr.OCQDDODOQO);
for(int j=0;j<scr.OCQDDODOQO.markersExt.Count;j++){
undoObjects.Add(scr.OCQDDODOQO.markersExt[j]);
}
Undo.RecordObjects(undoObjects.ToArray(),"Road Width Change");
EasyRoads3Dv3.OCCCCDCOOQ.GetRoadShape(scr.OCQDDODOQO.roadWidth,scr.OCQDDODOQO.subSegments,ref scr.OCQDDODOQO.roadShape,ref scr.OCQDDODOQO.roadShapeUVs,ref scr.OCQDDODOQO.roadShapeUVs2,-1f);
scr.OCQDDODOQO.roadShapeMatchCount = scr.OCQDDODOQO.subSegments+1;
for(int j=0;j<scr.OCQDDODOQO.markersExt.Count;j++){
scr.OCQDDODOQO.markersExt[j].roadShape.Clear();
scr.OCQDDODOQO.markersExt[j].roadShape = new List<Vector2>(scr.OCQDDODOQO.roadShape);
}
}
scr.OCQDDODOQO.ODDCCOOQQD(false,false);
OCQQOCDCQQ.UpdateSideObjectsInScene(scr);
}
if(joinRoads)JoinSelectedRoads();else if(splitRoad)OCOCCDCCDD();else if(insertConnector)InsertIConnector();
// The deferred deselect records undo on scr first, so the selection can come back with undo.
if(deselectRoad){
Undo.RecordObject(scr,"Selection Change");
scr.OCQDDODOQO = null;scr.selectedMarkerNode=scr.selectedRoadSOMarker=scr.OCCDCQCOQC=-1;
scr.selectedMarkerNodes.Clear();scr.selectedMarkerSONodes.Clear();scr.selectedObjects.Clear();}
if(resetNodeSelection){scr.selectedMarkerSONode=scr.selectedMarkerNode=-1;}
// A side-object category chosen during the pass (tmpSoCategoryInt not -1) is copied to scr here,
// and both temporary fields go back to -1.
if(tmpSoCategoryInt != -1){scr.soCategoryInt = tmpSoCategoryInt;scr.selSubSideObject = tmpSelSubSideObject;tmpSoCategoryInt=-1;tmpSelSubSideObject=-1;}
}}}}
