/*
 * Inspector for the ERTerrain component. After confirmation, one button backs up the heightmap,
 * trees and splat maps of the Terrain on the same GameObject, and the other restores them, plus
 * details, from the same folder. Each step sits in its own try/catch, so a failure only logs an
 * error and the remaining steps still run. A progress bar moves forward between steps and is
 * cleared at the end.
 */
using System;
using EasyRoads3Dv3;
using UnityEditor;
using UnityEngine;

namespace EasyRoads3Dv3Editor
{
	[CustomEditor(typeof(ERTerrain))]	
	public class ERTerrainEditor : Editor
	
	{
		/// <summary>
		/// Cached from target in OnEnable so both buttons can reach the component and its
		/// GameObject.
		/// </summary>
		public ERTerrain scr;
		public void OnEnable () {
			scr = (ERTerrain)target;
		}
			
		public override void OnInspectorGUI () {
			EditorGUILayout.HelpBox ("\n  This script is used by EasyRoads3D,\n\n  Please do not remove! \n", MessageType.None, true);
			EditorGUILayout.Space ();
			if (GUILayout.Button ("Backup Terrain")) {
				if (EditorUtility.DisplayDialog ("EasyRoads3D", "Terrain backup.\n\nClick Confirm if you would like to continue.", "Confirm", "Cancel")) {
					// Backup started
					var backUpFolder = ERFileHandling.GetBackupFolder();
					int ob = 0;
						
					// Backup the Heightmap
					var terrain = scr.gameObject.GetComponent<Terrain>();
					
					// The folder is keyed by the GUID of the terrain data asset, which stays
					// stable when the asset is renamed or moved. Restore builds the same path,
					// which is how it finds this backup.
					var assetString = AssetDatabase.AssetPathToGUID(AssetDatabase.GetAssetPath(terrain.terrainData));
					
					// With ob at 0, the three steps show progress of 0/3, 1/3 and 2/3.
					EditorUtility.DisplayProgressBar ("Backup Terrain Object(s)", "Backing up Terrain Heightmap" + (ob+1) + " of " + 1, (((float)ob*3) / (1*3)));
					// Backup Terrain
						
					var elementTerr = scr.gameObject.GetComponent<Terrain> ();
						
						
					var folder = backUpFolder + "/" + assetString + "/";
					ERFileHandling.CheckTerrainBackupFolder (folder);
					try {
						ERTerrainHandling.GetHeightData (elementTerr, folder);
					} catch {
						Debug.LogError ("EasyRoads3Dv3: the heightmap backup for terrain: " + scr.gameObject.name + "failed!");
					}
						
					// Trees
					EditorUtility.DisplayProgressBar ("Backup Terrain Object(s)", "Backing up Terrain Vegetation" + (ob+1) + " of " + 1, (((float)ob*3+1) / (1*3)));
					try {
						ERTerrainHandling.GetVegetation (elementTerr, folder);
						} catch {
						Debug.LogError ("EasyRoads3Dv3: the trees backup for terrain: " + scr.gameObject.name + "failed!");
					}
						
					// SplatMaps
					EditorUtility.DisplayProgressBar ("Backup Terrain Object(s)", "Backing up Terrain Splatmap " + (ob+1) + " of " + 1, ((float)ob * 3 + 2) / (1 * 3));
					try {
						ERTerrainHandling.GetSplatmaps (elementTerr, folder);
						} catch {
						Debug.LogError ("EasyRoads3Dv3: the splatmap backup for terrain: " + scr.gameObject.name + " failed!");
					}
					ob ++;
					Debug.Log ("Backup completed");
					EditorUtility.ClearProgressBar ();
				}
			}
				
			EditorGUILayout.Space ();
			if (GUILayout.Button ("Restore Terrain")) {
				var backUpFolder = ERFileHandling.GetBackupFolder();
				int ta = 0;
				if (EditorUtility.DisplayDialog ("EasyRoads3D", "This will restore this terrains from the backup data.\n\nClick Confirm if the backup data is accurate and if you would like to continue.", "Confirm", "Cancel")) {
					EditorUtility.DisplayProgressBar ("Restore Terrain Object(s)", "Restoring Terrain Heightmap " + (ta+1) + " of " + 1, 0);
					// Restore Terrain
					var terrain = scr.gameObject.GetComponent<Terrain>();
					var assetString = AssetDatabase.AssetPathToGUID(AssetDatabase.GetAssetPath(terrain.terrainData));
					var elementTerr = scr.gameObject.GetComponent<Terrain> ();
					var folder = backUpFolder + "/" + assetString + "/";
					ERFileHandling.CheckTerrainBackupFolder (folder);
					try {
						ERTerrainHandling.SetHeightData (elementTerr, folder);
					} catch {
						Debug.LogError ("EasyRoads3Dv3: the heightmap Restore for terrain: " + scr.gameObject.name + "failed!");
					}
						
					// Trees
					EditorUtility.DisplayProgressBar ("Restore Terrain Object(s)", "Restoring Terrain Vegetation " + (ta+1) + " of " + 1, (((float)ta*3+1) / (1*3)));
					try {
						ERTerrainHandling.SetVegetation (elementTerr, folder);
					} catch {
						Debug.LogError ("EasyRoads3Dv3: the trees Restore for terrain: " + scr.gameObject.name + "failed!");
					}							
						
					// Details
					try {
						// This step is passed the ERTerrain component rather than the Terrain, and
						// it sets no progress of its own, so the bar still shows the vegetation
						// text while it runs.
						ERTerrainBuilder.OOQDQQQQCD (scr, folder);
					} catch {
						Debug.LogError ("EasyRoads3Dv3: the detail Restore for terrain: " + scr.gameObject.name + "failed!");
					}
						
					// SplatMaps
					EditorUtility.DisplayProgressBar ("Restore Terrain Object(s)", "Restoring Terrain Splatmaps " + (ta+1) + " of " + 1, ((float)ta * 3 + 2) / (1 * 3));
					try {
						// Restore runs in the order heights, trees, details, splat maps, and the
						// splat maps are restored last.
						ERTerrainHandling.SetTerrainSplatMap (false, 100, 4, "", elementTerr, folder);
					} catch {
						Debug.LogError ("EasyRoads3Dv3: the splatmap Restore for terrain: " + scr.gameObject.name + "failed!");
					}
					Debug.Log ("Restore completed");
					// Every step swallows its own exceptions, so this line is always reached and
					// the bar is always cleared.
					EditorUtility.ClearProgressBar ();


				}
			}
			GUILayout.Space (25);

		}

		public void OnSceneGUI () {
		}
	}
}
