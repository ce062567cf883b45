/*
 * Keeps the road presets in scr.roadTypes in step with an ERSideObjectLog component on the
 * "ERSideObjectsLog" prefab loaded from Resources, matching presets by id and comparing their
 * timestamps. UpdateRoadPresetsLog pushes scene presets into the log: missing ones are added and
 * older log copies are updated. CheckRoadPresetsLog goes the other way: it copies newer log
 * presets into the scene and only flags log presets the scene lacks. CreateRoadPresetsLog builds
 * or rewrites the prefab asset, and AddAllRoadPresetsFromLog appends a scene copy of every logged
 * preset.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor {
public class OCCCOODDCO : MonoBehaviour {
	

	
	// alert: road presets update
	public static bool UpdateRoadPresetsLog (ERModularBase scr) {
		
		if (scr == null) return false;
		
		// Marks scr dirty up front so the ids assigned below are saved with it.
		EditorUtility.SetDirty (scr);
		
		// get road presets log
		GameObject roadPresetsLog = Resources.Load("ERSideObjectsLog") as GameObject;

		// A missing prefab is created and then loaded again; the reload only finds it if the path
		// used by CreateRoadPresetsLog lies under a Resources folder.
		if (roadPresetsLog == null) {
			
			CreateRoadPresetsLog (scr);
			roadPresetsLog = Resources.Load("ERSideObjectsLog") as GameObject;
		}
		
		ERSideObjectLog log = roadPresetsLog.GetComponent<ERSideObjectLog>();
		bool updateRoadPresetsAlert = false;
		bool updatePreset = false;
		int el = 0;

		if (log != null) {

			for (int i = 0; i < scr.roadTypes.Count; i++) {

				// assign preset unique id
				if (scr.roadTypes[i].id == 0) {
					// An id of 0 counts as unassigned and is replaced by the list index, e.g. the
					// preset at index 3 gets id 3, while the preset at index 0 keeps 0.
					scr.roadTypes[i].id = i;
				}

				// Reset for each preset because RoadPresetExistsInLog only ever sets this flag to
				// true.
				updatePreset = false;
				
				if (!RoadPresetExistsInLog(log.roadPresets, scr.roadTypes[i], ref updatePreset, ref el)) {
					
					// road preset not found
					log.AddRoadPreset (scr.QOQDQOOQDDQOOQ, log.QOQDQOOQDDQOOQ, scr.roadTypes[i]);
					updateRoadPresetsAlert = true;

				} else if (updatePreset){
					
					// road preset in the scene is newer than the one in the log
					updateRoadPresetsAlert = true;
					// el holds the log index that RoadPresetExistsInLog found for this id.
					log.UpdateRoadPreset (scr.roadTypes[i], el, scr.QOQDQOOQDDQOOQ, log.QOQDQOOQDDQOOQ);
				}
			}
		}

		return updateRoadPresetsAlert;
	}
	
	
	/// <summary>
	/// Returns true on the first log entry with the same id, writes its index to element, and sets
	/// updated when the log copy has the older timestamp; with no match, neither ref argument is
	/// touched.
	/// </summary>
	public static bool RoadPresetExistsInLog (List<ERRoadTypes> arr, ERRoadTypes so, ref bool updated, ref int element) {
		
		for (int i = 0; i < arr.Count; i++) {
			
			if (arr[i].id == so.id) {
				
				element = i;
				
				// check if scene road preset is newer
				if (arr[i].timestamp < so.timestamp) {
					updated = true;
				}
				
				return true;
			}
		}
		
		return false;
	}
	
	
	
	// check road presets for updates
	public static void CheckRoadPresetsLog (ERModularBase scr, ref bool updateRoadPresetsAlert) {

		EditorUtility.SetDirty (scr);
		
		// get road presets log
		GameObject roadPresetsLog = Resources.Load("ERSideObjectsLog") as GameObject;
		
		// Unlike UpdateRoadPresetsLog, a missing prefab is not created here.
		if (roadPresetsLog == null) return;
		
		ERSideObjectLog log = roadPresetsLog.GetComponent<ERSideObjectLog>();
		
		if (log == null) {
			// A prefab without the component is rewritten with one, and no comparison is made on
			// this call.
			CreateRoadPresetsLog (scr);
			return;

		}
		
		bool updatePreset = false;
		int el = 0;
		
		if (log != null) {
			
			for (int i = 0; i < log.roadPresets.Count; i++) {
				
				updatePreset = false;
				
				// A log preset that is missing from the scene is only flagged; nothing is added to
				// scr.roadTypes here.
				if (!RoadPresetExistsInScene(scr.roadTypes, log.roadPresets[i], ref updatePreset, ref el)) {
					
					// road preset not found
					updateRoadPresetsAlert = true;
					
				} else if (updatePreset){
					// road preset update found
					scr.roadTypes[el].OQOCDOOCQC (log.roadPresets[i], scr.QOQDQOOQDDQOOQ, log.QOQDQOOQDDQOOQ);
				}
			}
			
		}
	}
	
	/// <summary>
	/// Mirror of RoadPresetExistsInLog for the other direction: updated is set when the scene copy
	/// is older than the log copy.
	/// </summary>
	public static bool RoadPresetExistsInScene (List<ERRoadTypes> arr, ERRoadTypes so, ref bool updated, ref int element) {
		
		for (int i = 0; i < arr.Count; i++) {
			
			if (arr[i].id == so.id) {
				
				element = i;
				
				// check if log road preset is newer
				if (arr[i].timestamp < so.timestamp) {
					updated = true;
				}

				return true;
			}
		}
		
		return false;
	}
	
	
	// create road presets log resource
	public static void CreateRoadPresetsLog (ERModularBase scr) {
		
		EditorUtility.SetDirty (scr);
		
		GameObject roadPresetsLog = null;
		
		if (Resources.Load("ERSideObjectsLog")) {
			// An existing log is copied so its presets survive the rewrite below.
			roadPresetsLog = Instantiate(Resources.Load("ERSideObjectsLog")) as GameObject;
		}
		
		string prefabString = EROperations.OQODDCCQDD+"Resources/ERSideObjectsLog.prefab";
		
		if (roadPresetsLog == null) {

			roadPresetsLog = new GameObject ("ERSideObjectsLog");
			
			roadPresetsLog.AddComponent<ERSideObjectLog>();
			
			PrefabUtility.CreatePrefab (prefabString, roadPresetsLog);

			DestroyImmediate (roadPresetsLog);
			// The temporary object is saved as the prefab, destroyed, and the new asset is
			// instantiated, so both branches end with an instance that can be written back.
			roadPresetsLog = Instantiate(Resources.Load("ERSideObjectsLog")) as GameObject;
		}
		
		// Instantiate appends "(Clone)" to the name, so the name is reset before the prefab is
		// written.
		roadPresetsLog.name = "ERSideObjectsLog";
		
		ERSideObjectLog log = roadPresetsLog.GetComponent<ERSideObjectLog>();
		
		if (log == null)  roadPresetsLog.AddComponent<ERSideObjectLog>();
		
		PrefabUtility.CreatePrefab (prefabString, roadPresetsLog);
		AssetDatabase.SaveAssets();
		DestroyImmediate (roadPresetsLog);

	}
	
	
	// adds all road presets from log
	public static void AddAllRoadPresetsFromLog (ERModularBase scr) {
		
		// get road presets log
		GameObject roadPresetsLog = Resources.Load("ERSideObjectsLog") as GameObject;
		
		ERSideObjectLog log = roadPresetsLog.GetComponent<ERSideObjectLog>();
		
		for (int i = 0; i < log.roadPresets.Count; i++) {
			
			scr.roadTypes.Add(new ERRoadTypes(0));
			// Each log preset becomes a new ERRoadTypes(0) filled by OQOCDOOCQC; ids already in
			// the scene are not checked.
			scr.roadTypes[scr.roadTypes.Count-1].OQOCDOOCQC (log.roadPresets[i], scr.QOQDQOOQDDQOOQ, log.QOQDQOOQDDQOOQ);
		}
	}


}
}
