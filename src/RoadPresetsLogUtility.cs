/*
 * Keeps the road presets of a scene component in step with the presets stored on the prefab loaded
 * from Resources as "ERSideObjectsLog". Presets are matched by id, and the timestamp decides which
 * copy wins. UpdateRoadPresetsLog pushes scene presets into the log, adding missing ones and
 * refreshing older ones. CheckRoadPresetsLog pulls newer log copies into the scene and flags log
 * presets the scene lacks. CreateSideObjectLog builds or rewrites the prefab, and the other
 * methods call it when the log is absent.
 */
using EasyRoads3Dv3;
using UnityEditor;
using UnityEngine;

namespace EasyRoads3Dv3Editor
{
    public class RoadPresetsLogUtility:MonoBehaviour {
        /// <summary>
        /// Returns true when at least one preset was added to or updated in the log. When the
        /// prefab cannot be loaded, it is created first and then loaded again.
        /// </summary>
        public static bool UpdateRoadPresetsLog(ERModularBase scr)
        {
            if (scr == null) return false;
            EditorUtility.SetDirty(scr);
            var sideObjectLog = Resources.Load("ERSideObjectsLog") as GameObject;
            if (sideObjectLog == null)
            {
                CreateSideObjectLog(scr);
                sideObjectLog = Resources.Load("ERSideObjectsLog") as GameObject;
            }
            var scrLog = sideObjectLog.GetComponent<ERSideObjectLog>();
            var upateLog = false;
            var updateRoadPresetsAlert = false;
            var element = 0;
            if (scrLog != null)
            {
            for (var i = 0; i < scr.roadTypes.Count; i++)
                {
                    // An id of 0 counts as unassigned and is replaced by the list index, so an
                    // id-0 preset at index 2 becomes id 2; the preset at index 0 keeps 0.
                    if (scr.roadTypes[i].id == 0)
                    {
                        scr.roadTypes[i].id = i;
                    }
                    // Reset on every pass, because the search helper only ever sets this flag to
                    // true and never clears it.
                    upateLog = false;
                    if (RoadPresetExistsInLog(scrLog.roadPresets, scr.roadTypes[i], ref upateLog, ref element))
                    {
                        if (upateLog)
                        {
                            scrLog.UpdateRoadPreset(scr.roadTypes[i], element, scr.QOQDQOOQDDQOOQ, scrLog.QOQDQOOQDDQOOQ);
                            updateRoadPresetsAlert = true;
                        }
                    }
                    else
                    {
                        scrLog.AddRoadPreset(scr.QOQDQOOQDDQOOQ, scrLog.QOQDQOOQDDQOOQ, scr.roadTypes[i]);
                        updateRoadPresetsAlert = true;
                    }
                }
            }
            return updateRoadPresetsAlert;
        }

        /// <summary>
        /// Searches linearly and stops at the first id match. It sets element to that index and
        /// sets updated only when the log entry is strictly older than so; equal timestamps mean no
        /// update. On a miss, both ref values are left untouched.
        /// </summary>
        public static bool RoadPresetExistsInLog(System.Collections.Generic.List<ERRoadTypes> arr, ERRoadTypes so, ref bool updated, ref int element)
        {
            for (var i = 0; i < arr.Count; i++)
            {
                if (arr[i].id == so.id)
                {
                    element = i;
                    if (arr[i].timestamp < so.timestamp)
                    {
                        updated = true;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs in the opposite direction to UpdateRoadPresetsLog. It returns without creating
        /// anything when the prefab is absent, and creates the log component and returns without
        /// syncing when only the component is missing. The alert flag is only ever set to true
        /// here, so the caller must initialise it.
        /// </summary>
        public static void CheckRoadPresetsLog(ERModularBase scr, ref bool updateRoadPresetsAlert)
        {
            EditorUtility.SetDirty(scr);
            var sideObjectLog = Resources.Load("ERSideObjectsLog") as GameObject;
            if (sideObjectLog == null) return;
            var scrLog = sideObjectLog.GetComponent<ERSideObjectLog>();
            if (scrLog == null)
            {
                CreateSideObjectLog(scr);
                return;
            }
            var element = 0;
            if (scrLog != null)
            {
            for (var i = 0; i < scrLog.roadPresets.Count; i++)
                {
                    var updateLog = false;
                    if (RoadPresetExistsInScene(scr.roadTypes, scrLog.roadPresets[i], ref updateLog, ref element))
                    {
                        // The scene preset is older than its log copy, so the log copy's data is
                        // written onto it through OQQCCQOOCC.
                        if (updateLog)
                            scr.roadTypes[element].OQQCCQOOCC(scrLog.roadPresets[i], scr.QOQDQOOQDDQOOQ, scrLog.QOQDQOOQDDQOOQ);
                    }
                    else
                    {
                        updateRoadPresetsAlert = true;
                    }

                }
            }
        }

        /// <summary>
        /// Uses the same search as RoadPresetExistsInLog, but arr is the scene list, so updated
        /// means the scene copy is older than the log entry.
        /// </summary>
        public static bool RoadPresetExistsInScene(System.Collections.Generic.List<ERRoadTypes> arr, ERRoadTypes so, ref bool updated, ref int element)
        {
            for (var i = 0; i < arr.Count; i++)
            {
                if (arr[i].id == so.id)
                {
                    element = i;
                    if (arr[i].timestamp < so.timestamp)
                    {
                        updated = true;
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// If a prefab is loadable, a copy of it is instantiated; otherwise a new GameObject with
        /// the log component is saved as the prefab and then instantiated. Either way the instance
        /// gets the component if it lacks one, is written back to the path, the assets are saved,
        /// and the instance is destroyed so nothing stays in the scene.
        /// </summary>
        public static void CreateSideObjectLog(ERModularBase scr)
        {
            EditorUtility.SetDirty(scr);
            GameObject sida = null;
            var log = (ERSideObjectLog)null;
            if (Resources.Load("ERSideObjectsLog"))
            {
                sida = Instantiate(Resources.Load("ERSideObjectsLog")) as GameObject;
            }
            var path = EROperations.OOCCCDDCQO + "Resources/ERSideObjectsLog.prefab";

            if (sida == null)
            {
                sida = new GameObject("ERSideObjectsLog");
                sida.AddComponent<ERSideObjectLog>();
                UnityEditor.PrefabUtility.CreatePrefab(path, sida);
                // DestroyImmediate is needed because deferred Destroy cannot be used in edit mode.
                DestroyImmediate(sida);
                sida = Instantiate(Resources.Load("ERSideObjectsLog")) as GameObject;
            }

            sida.name = "ERSideObjectsLog";

            log = sida.GetComponent<ERSideObjectLog>();
            if (log == null) sida.AddComponent<ERSideObjectLog>();

            UnityEditor.PrefabUtility.CreatePrefab(path, sida);
            AssetDatabase.SaveAssets();
            DestroyImmediate(sida);

        }

        /// <summary>
        /// Expects the prefab and its component to exist. Every log preset is appended as a new
        /// ERRoadTypes(0) and then filled, with no id check, so calling this twice duplicates
        /// every preset.
        /// </summary>
        public static void AddAllRoadPresetsFromLog(ERModularBase scr)
        {
            var sida = Resources.Load("ERSideObjectsLog") as GameObject;
            var log = sida.GetComponent<ERSideObjectLog>();

            for (var i = 0; i < log.roadPresets.Count; i++)
            {
                scr.roadTypes.Add(new ERRoadTypes(0));
                scr.roadTypes[scr.roadTypes.Count - 1].OQQCCQOOCC(log.roadPresets[i], scr.QOQDQOOQDDQOOQ, log.QOQDQOOQDDQOOQ);
            }
        }

        // Writes the side objects log prefab (holding the updated side objects and road presets) back to its asset.
        public static void SaveSideObjectsLog(ERModularBase scr)
        {
            EditorUtility.SetDirty(scr);
            EREditorUtility.RefreshSideObjectsLog();
        }
    }
}
