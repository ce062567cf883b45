/*
 * An editor window that lists the side objects or road types stored in an ERSideObjectLog prefab.
 * The user can import the checked entries into an ERModularBase, remove them from the project log
 * loaded from Resources, or export them to a new prefab packed into a Unity package. A caller sets
 * manageType, then calls SetSideObjects or SetRoadTypes, or drops a log prefab on the window.
 * Either way objectNames, flags and activeFlags are filled as parallel arrays indexed by entry
 * position. OnGUI draws one toggle per entry and, on the button press, walks those arrays by the
 * same index to pick entries from the log, then closes the window.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using System;
using EasyRoads3Dv3;
using EasyRoads3Dv3Editor;

[Serializable]
public class ERSideObjectImporter : EditorWindow {
	/// <summary>
	/// Set by the constructor and cleared in OnDestroy; OnGUI closes the window through it after
	/// any button action.
	/// </summary>
	public static ERSideObjectImporter instance;
	/// <summary>
	/// Holds last frame's Select All value so OnGUI can tell when the user has just flipped it.
	/// </summary>
	public bool allFlag = false;
	public ERModularBase scr;
	public static Vector2 scrollPosition;
	public int targetType = 0; // 0 = side objects, 1 = road types
	/// <summary>
	/// Must be set before SetSideObjects or SetRoadTypes runs, since those read it to choose the
	/// title, the button text and which entries are active.
	/// </summary>
	public int manageType = 0; // 0 = import, 1 = remove, 2 = export
	/// <summary>
	/// While a source prefab is held, drag-and-drop events are ignored.
	/// </summary>
	private GameObject prefab;
	public ERSideObjectLog soScript;
	/// <summary>
	/// A null objectNames means nothing is loaded, and OnGUI shows only the drop hint.
	/// </summary>
	public string[] objectNames;
	public bool[] flags;
	/// <summary>
	/// False greys an entry out; in import mode this marks entries whose id already exists in the
	/// target, so they can't be added twice.
	/// </summary>
	public bool[] activeFlags;
	public static string[] soStrings;
	public string buttonText = "Import";
	public static List<SideObject> importedSos = new List<SideObject>();
	
	/// <summary>
	/// Centres a 250x400 window: with a screen 1250 wide, x = (1250 - 250) / 2 = 500.
	/// </summary>
	public ERSideObjectImporter () {
		instance = this;
		titleContent = new GUIContent("Import Side Objects");
		position = new Rect(((Screen.width - 250) / 2f), ((Screen.height - 400) / 2f), 250, 400);
		minSize = new Vector2(250, 200);
		maxSize = new Vector2(850, 800);
	}

	public void OnDestroy () {
		instance = null;
	}

	/// <summary>
	/// Returns the live window, constructing one when none exists; the constructor itself stores
	/// the new object in instance.
	/// </summary>
	public static ERSideObjectImporter Instance{
		get{
			if (instance == null){
				new ERSideObjectImporter ();
			}
			return instance;
		}
	}

	public void OnGUI () {
		// DRAG AND DROP CODE
		if (Event.current.type == EventType.DragUpdated && !prefab) {
			if (DragAndDrop.objectReferences.Length > 0) {
				if (DragAndDrop.objectReferences[0]) {
					if (DragAndDrop.objectReferences[0].GetType() == typeof(GameObject)) 
						DragAndDrop.visualMode = DragAndDropVisualMode.Copy;
				}
			}

		} else if (Event.current.type == EventType.DragPerform && !prefab) {
			DragAndDrop.AcceptDrag ();
			// if a project log has been dropped...
			if (DragAndDrop.objectReferences.Length > 0) {
				prefab = DragAndDrop.objectReferences[0] as GameObject;
				// Only a prefab carrying ERSideObjectLog is accepted; its asset path is passed on
				// so the list is rebuilt from the asset, with targetType choosing side objects or
				// road types.
				if (prefab.GetComponent<ERSideObjectLog>()) {
					string path = AssetDatabase.GetAssetPath (DragAndDrop.objectReferences[0]);
					if (path != "") {
						if (targetType == 0) SetSideObjects (scr, path);
						else SetRoadTypes (scr, path);
					}
					return;
				} else {
					string err = "This Prefab does not have valid Side Object Data";
					if (targetType == 1) err = "This Prefab does not have valid Road Type Data";
					EditorUtility.DisplayDialog ("Import Error", err, "ok");
					// Clearing prefab lets another asset be dropped.
					prefab = null;
				}
			}
		}

		if (objectNames == null) {
			GUILayout.Label ("Drop the source prefab in the assets folder on the stage");
			return;
		}

		// tb becomes true when at least one entry is checked; without it the action button is
		// disabled.
		bool tb = false;
		foreach (bool f in flags) {
			if (f) {
				tb = true;
				break;
			}
		}

		scrollPosition = EditorGUILayout.BeginScrollView (scrollPosition);
		GUILayout.Space (10);
		var fl = allFlag;
		allFlag = EditorGUILayout.Toggle (allFlag);
		// The negative space moves the next label back up onto the toggle's row so the two read as
		// one line.
		GUILayout.Space (-20);
		GUILayout.Label ("    Select All", GUILayout.Width (150));
		// Select All only changes active entries, so greyed-out ones stay unchecked.
		if (fl != allFlag) {
			for (int i = 0; i < flags.Length; i ++) {
				if (activeFlags[i]) flags[i] = allFlag;
			}
		}
		GUILayout.Space (20);

		int cnt = 0;
		foreach (string n in objectNames) {
			if (!activeFlags[cnt]) GUI.enabled = false;
			else GUI.enabled = true;
			flags[cnt] = EditorGUILayout.Toggle (flags[cnt]);
			GUILayout.Space (-20);
			GUILayout.Label ("    " + n);
			GUILayout.Space (5);
			cnt ++;
		}

		EditorGUILayout.EndScrollView ();
		GUI.enabled = true;
		if (!tb) GUI.enabled = false;
		EditorGUILayout.BeginHorizontal ();
		if (GUILayout.Button (buttonText, GUILayout.Width (125), GUILayout.Height (25))) {
			if (manageType == 0) {
				// allOk stays true only if every active entry was checked; then the target's
				// update alert for that type is cleared.
				bool allOk = true;
				cnt = 0;
				foreach (string n in objectNames) {
					if (targetType == 0) {
						if (flags [cnt]) {
							// A new SideObject is appended and OQQCCQOOCC is called on it with the
							// log entry at the same index. When its objectType is 1 or 2, one
							// further method is called on it, and then the global side object data
							// is updated.
							scr.soHolders.Add (ScriptableObject.CreateInstance (typeof(SideObject)) as SideObject);
							scr.soHolders [scr.soHolders.Count - 1].OQQCCQOOCC (soScript.soHolders [cnt]);
							if (scr.soHolders [scr.soHolders.Count - 1].objectType == 1) {
								scr.soHolders [scr.soHolders.Count - 1].OQQOOCCCQQ (false);
							} else if (scr.soHolders [scr.soHolders.Count - 1].objectType == 2) {
								scr.soHolders [scr.soHolders.Count - 1].OQOOQQDQCQ (Vector3.zero, false);
							}
							ERSideObjectsManager.UpdateGlobalSideObjectData (scr);
						} else if (activeFlags [cnt]) {
							allOk = false;
						}
                    } else if (targetType == 1) {
						if (flags [cnt]) {
							scr.roadTypes.Add (new ERRoadTypes (0));
							// The new road type receives the log preset plus both side object
							// lists, the target's and the log's.
							scr.roadTypes [scr.roadTypes.Count - 1].OQQCCQOOCC (soScript.roadPresets [cnt], scr.soHolders, soScript.soHolders);
						} else if (activeFlags [cnt]) {
							allOk = false;
						}
                    }
					cnt ++;
				}
				if (allOk) {
					if (targetType == 0) {
						scr.updateSideObjectsAlert = false;
					} else if (targetType == 1) {
						scr.updateRoadPresetsAlert = false;
					}
				}
			} else if (manageType == 1) { // remove
				// The objectNames indexes are applied to this log's lists, so it has to hold its
				// entries in the same order as the prefab the list was built from.
				var go = Resources.Load ("ERSideObjectsLog") as GameObject;
				// A scene copy is edited because the log asset itself is then destroyed and
				// recreated at the same path from that copy.
				var nGo = Instantiate (go) as GameObject;
				if (nGo.GetComponent<ERSideObjectLog> ()) {
					if (targetType == 0) {
						// remove checked sos from the project log, save the project log via a prefab
						List<SideObjectLog> sos = new List<SideObjectLog> ();
						int cnt2 = 0;
						foreach (string n in objectNames) {
							// With three entries and only the second checked, entries 0 and 2 are
							// kept.
							if (!flags [cnt2]) { // if not checked, keep it, remove it if checked
								sos.Add (nGo.GetComponent<ERSideObjectLog> ().soHolders [cnt2]);
							}
							cnt2 ++;
						}
						nGo.GetComponent<ERSideObjectLog> ().soHolders = new List<SideObjectLog> (sos);
						
						// The path is read before the asset is destroyed, since it can't be looked
						// up afterwards.
						string pth = AssetDatabase.GetAssetPath (go);
						DestroyImmediate (go, true);
						PrefabUtility.CreatePrefab (pth, nGo);
						DestroyImmediate (nGo, true);
						AssetDatabase.SaveAssets ();
						AssetDatabase.Refresh ();
					} else {
						List<ERRoadTypes> sos = new List<ERRoadTypes> ();
						int cnt2 = 0;
						foreach (string n in objectNames) {
							if (!flags [cnt2]) { // if not checked, keep it, remove it if checked
								sos.Add (nGo.GetComponent<ERSideObjectLog> ().roadPresets [cnt2]);
							}
							cnt2 ++;
						}
						nGo.GetComponent<ERSideObjectLog> ().roadPresets = new List<ERRoadTypes> (sos);
						
						string pth = AssetDatabase.GetAssetPath (go);
						DestroyImmediate (go, true);
						PrefabUtility.CreatePrefab (pth, nGo);
						DestroyImmediate (nGo, true);
						AssetDatabase.SaveAssets ();
						AssetDatabase.Refresh ();
					}
				}
			} else if (manageType == 2) { // export
				// remove side objects that are not marked for export, export as unity package
				var go = Resources.Load ("ERSideObjectsLog") as GameObject;
				// Export trims a copy of the project log to the checked entries and clears every
				// other preset list, so the exported prefab carries only the chosen kind.
				var nGo = Instantiate (go) as GameObject;
				if (nGo.GetComponent<ERSideObjectLog> ()) {
					if (targetType == 0) {
						List<SideObjectLog> sos = new List<SideObjectLog> ();
						int cnt2 = 0;
						foreach (string n in objectNames) {
							if (flags [cnt2]) { // keep it if checked
								sos.Add (nGo.GetComponent<ERSideObjectLog> ().soHolders [cnt2]);
							}
							cnt2 ++;
						}
						nGo.GetComponent<ERSideObjectLog> ().roadPresets.Clear ();
						nGo.GetComponent<ERSideObjectLog> ().crossingCornerPresets.Clear ();
						nGo.GetComponent<ERSideObjectLog> ().sidewalkPresets.Clear ();
						nGo.GetComponent<ERSideObjectLog> ().textureData.Clear ();
						nGo.GetComponent<ERSideObjectLog> ().soHolders = new List<SideObjectLog> (sos);
						string pth = AssetDatabase.GetAssetPath (go);
						bool found = false;
						// pth starts as the log's asset path only so the loop is entered.
						// Cancelling the dialog returns an empty string and ends the loop, and a
						// path without Assets/ shows a warning and asks again.
						while (pth.Length != 0 && !found) {
							pth = GetPath ("Export Side Objects");
							if (pth.IndexOf ("Assets/") == -1 && pth != "") {
								EditorUtility.DisplayDialog ("Export Side Objects", "Please select a location in the Assets folder for the exported prefab", "ok");
							} else if (pth.IndexOf ("Assets/") > 0) {
								found = true;
							}
						}
						if (pth.Length != 0) {
							// Appends .prefab when missing, e.g. C:/Proj/Assets/Exp becomes
							// C:/Proj/Assets/Exp.prefab; paths of seven characters or fewer are
							// left as they are.
							if (pth.Length > 7)	{
								if (pth.Substring (pth.Length - 7).ToLower () != ".prefab") pth += ".prefab";
							}
							// Cuts the absolute path down to start at Assets/, e.g.
							// C:/Proj/Assets/Exp.prefab becomes Assets/Exp.prefab, the
							// project-relative form CreatePrefab takes.
							pth = pth.Substring (pth.IndexOf ("Assets/"));
							GameObject g = PrefabUtility.CreatePrefab (pth, nGo);
							DestroyImmediate (nGo, true);
							AssetDatabase.SaveAssets ();
							AssetDatabase.Refresh ();
							// The new prefab only carries the data into the package;
							// SaveSideObjects deletes it once the package is written.
							SaveSideObjects (g, pth, "Export Side Objects");
							
						} else {
							// Cancelling the location dialog returns before Close, so the window
							// stays open.
							return;
						}
					} else {
						List<ERRoadTypes> sos = new List<ERRoadTypes> ();
						int cnt2 = 0;
						foreach (string n in objectNames) {
							if (flags [cnt2]) { // keep it if checked
								sos.Add (nGo.GetComponent<ERSideObjectLog> ().roadPresets [cnt2]);
							}
							cnt2 ++;
						}
						nGo.GetComponent<ERSideObjectLog> ().soHolders.Clear ();
						nGo.GetComponent<ERSideObjectLog> ().crossingCornerPresets.Clear ();
						nGo.GetComponent<ERSideObjectLog> ().sidewalkPresets.Clear ();
						nGo.GetComponent<ERSideObjectLog> ().textureData.Clear ();
						nGo.GetComponent<ERSideObjectLog> ().roadPresets = new List<ERRoadTypes> (sos);
						string pth = AssetDatabase.GetAssetPath (go);
						bool found = false;
						while (pth.Length != 0 && !found) {
							pth = GetPath ("Export Road Types");
							if (pth.IndexOf ("Assets/") == -1 && pth != "") {
								EditorUtility.DisplayDialog ("Export Side Objects", "Please select a location in the Assets folder for the exported prefab", "ok");
							} else if (pth.IndexOf ("Assets/") > 0) {
								found = true;
							}
						}
						if (pth.Length != 0) {
							if (pth.Length > 7)	{
								if (pth.Substring (pth.Length - 7).ToLower () != ".prefab") pth += ".prefab";
							}
							pth = pth.Substring (pth.IndexOf ("Assets/"));
							GameObject g = PrefabUtility.CreatePrefab (pth, nGo);
							DestroyImmediate (nGo, true);
							AssetDatabase.SaveAssets ();
							AssetDatabase.Refresh ();
							SaveSideObjects (g, pth, "Export Road Types");							
						} else {
							return;
						}
					}
				}
			}
			instance.Close ();
		}
		EditorGUILayout.EndHorizontal ();
		GUILayout.Space (20);
	}

	public static string CheckName (string sideobjectname) {
		return sideobjectname;
	}

	public static bool CheckExists (SideObject so) {
		return false;
	}

    /// <summary>
    /// Loads the log prefab at path and rebuilds the parallel arrays from its side objects; an
    /// empty path clears them so OnGUI shows the drop hint again. An entry is inactive only in
    /// import mode, when the target already has a side object with the same id; in remove and
    /// export modes every entry stays active.
    /// </summary>
    public void SetSideObjects (ERModularBase bscr, string path) {
		scr = bscr;
		targetType = 0;
		if (manageType == 0) {
			titleContent = new GUIContent("Import Side Objects");
			buttonText = "Import";
		} else if (manageType == 1) {
			titleContent = new GUIContent("Manage Project Side Objects");
			buttonText = "Remove";
		} else if (manageType == 2) {
			titleContent = new GUIContent("Export Side Objects");
			buttonText = "Export";
		}
		if (path == "") {
			objectNames = null;
			flags = null;
			activeFlags = null;
		} else {
			prefab = AssetDatabase.LoadAssetAtPath (path, typeof (GameObject)) as GameObject;
			soScript = prefab.GetComponent<ERSideObjectLog> ();
			List <string> names = new List <string> ();
			List <bool> actives = new List <bool> ();
			bool aok = true;
			for (int i = 0; i < soScript.soHolders.Count; i++) {
				names.Add (soScript.soHolders [i].name);
				aok = true;
				for (int j = 0; j < scr.soHolders.Count; j++) {
					if (scr.soHolders [j].id == soScript.soHolders [i].id) {
						if (manageType == 0)
							aok = false;
						break;
					}
				}
				actives.Add (aok);
			}
			objectNames = names.ToArray ();
			// A fresh flags array starts with every entry unchecked.
			flags = new bool[objectNames.Length];
			activeFlags = actives.ToArray ();
		}
	}

    /// <summary>
    /// Works like SetSideObjects on the log's road presets, matching on road type id. When the
    /// asset or its ERSideObjectLog component is missing, it logs an error and returns after title,
    /// button text and targetType are set but before the arrays are rebuilt.
    /// </summary>
    public void SetRoadTypes (ERModularBase bscr, string path) {
		scr = bscr;
		targetType = 1;
		if (manageType == 0) {
			titleContent = new GUIContent("Import Road Types");
			buttonText = "Import";
		} else if (manageType == 1) {
			titleContent = new GUIContent("Manage Project Road Types");
			buttonText = "Remove";
		} else if (manageType == 2) {
			titleContent = new GUIContent("Export Road Types");
			buttonText = "Export";
		}
		if (path == "") {
			objectNames = null;
			flags = null;
			activeFlags = null;
		} else {
			prefab = AssetDatabase.LoadAssetAtPath (path, typeof (GameObject)) as GameObject;
			if (!prefab) {
				Debug.LogError ("EasyRoads3Dv3 Error: the project log file does not exist, please report.");
				return;
			}
			soScript = prefab.GetComponent<ERSideObjectLog> ();
			if (!soScript) {
				Debug.LogError ("EasyRoads3Dv3 Error: the project log file is corrupt, please report.");
				return;
			}
			List <string> names = new List <string> ();
			List <bool> actives = new List <bool> ();
			bool aok = true;
			
			for (int i = 0; i < soScript.roadPresets.Count; i++) {
				names.Add (soScript.roadPresets [i].roadTypeName);
				aok = true;
				for (int j = 0; j < scr.roadTypes.Count; j++) {
					if (scr.roadTypes [j].id == soScript.roadPresets [i].id) {
						if (manageType == 0) aok = false;
						break;
					}
				}
				actives.Add (aok);
			}
			objectNames = names.ToArray ();
			flags = new bool[objectNames.Length];
			activeFlags = actives.ToArray ();
		}
	}

	string GetPath (string title) {
		// SaveFilePanel returns an absolute path, or an empty string when cancelled.
		var retVal = EditorUtility.SaveFilePanel (title, "", "", "prefab");
		return retVal;
	}

	/// <summary>
	/// The path argument is overwritten by the dialog result. The prefab is exported at its project
	/// path together with its dependencies, and a cancelled dialog leaves the prefab in the
	/// project.
	/// </summary>
	void SaveSideObjects (GameObject prefab, string path, string title) {
		List<string> assets = new List<string> ();
		assets.Add (AssetDatabase.GetAssetPath (prefab));
		path = EditorUtility.SaveFilePanel (title, "", ".unityPackage", "unityPackage");
		if (path.Length != 0) {
			EditorUtility.DisplayProgressBar ("Save Unity Package", "Creating Unity Package...", 0.0f);
			AssetDatabase.ExportPackage (assets.ToArray (), path, ExportPackageOptions.IncludeDependencies);
			// The prefab was only needed for the package, so it is removed once the export has
			// run.
			AssetDatabase.DeleteAsset (AssetDatabase.GetAssetPath (prefab));
			AssetDatabase.Refresh ();
			EditorUtility.ClearProgressBar ();
		}
	}
}
