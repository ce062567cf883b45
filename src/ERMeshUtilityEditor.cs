/*
 * Builds four prefab variants (left/right, start/end) from the meshes on an object and its direct
 * children, as a custom inspector for ERMeshUtility. CombineChildren merges the meshes and their
 * materials into one new mesh. BuildPrefabs then uses Mirror to bring that mesh into the "Left
 * Start" layout the Source popup describes. It saves it through SavePrefab, mirrors it on X and
 * saves again. Each mirrored mesh is reused for a second prefab whose children are turned 180
 * degrees. All files go into the folder of the last source mesh asset found.
 */
using UnityEditor;
using UnityEngine;
using EasyRoads3Dv3;
using System.Collections.Generic;
using System.IO;

namespace EasyRoads3Dv3Editor
{
	[CustomEditor(typeof(EasyRoads3Dv3.ERMeshUtility))] 
	public class ERMeshUtilityEditor : Editor 
	{
		/// <summary>
		/// Popup labels; the chosen index is stored in scr.sourceInt and read by BuildPrefabs, so
		/// the order must stay 0 to 3 as listed.
		/// </summary>
		public string[] targetStrings = {"Left Start", "Left End", "Right Start", "Right End"};
		public SerializedObject m_SerObj;
		SerializedProperty sel;
		public EasyRoads3Dv3.ERMeshUtility scr;
		private bool isSet = false;
		
		public void OnEnable()
		{
			scr = (EasyRoads3Dv3.ERMeshUtility)target;
			m_SerObj = new SerializedObject(target);
			// An empty prefab name falls back to the GameObject name, since SavePrefab builds
			// every file name from scr.name.
			if (scr.name == "") scr.name = scr.gameObject.name;
			// Takes the first loaded ERModularBase in the scene, or null if there is none.
			scr.baseScript = Object.FindObjectOfType<EasyRoads3Dv3.ERModularBase>();
		}
		
		public override void OnInspectorGUI()
		{
			bool xSet = false;
			m_SerObj.Update();
			
			GUILayout.Space(20);
			// Written straight to the component rather than through m_SerObj, so it bypasses
			// serialized property handling.
			scr.sourceInt = EditorGUILayout.Popup("Source", scr.sourceInt, targetStrings);
			m_SerObj.ApplyModifiedProperties();
			if (GUI.changed) 
			{
				
			}
			GUILayout.Space(20);
			scr.name = EditorGUILayout.TextField("Prefab Name", scr.name);
			
			GUILayout.Space(20);
			if (GUILayout.Button("Build Prefabs"))
			{
				BuildPrefabs();
			}
			GUILayout.Space(20);
		}
		
		public void OnSceneGUI()
		{
		}
		
		public void BuildPrefabs()
		{
			Material mat = null;
			List<Material> materials = new List<Material>();
			
			Mesh sm = null;
			// sm receives the shared mesh of the last MeshFilter visited. Only its asset folder is
			// used below, as the output location.
			Mesh mesh = CombineChildren(scr.gameObject, 0, ref mat, ref materials, ref sm);
			if (mesh == null) return;
			
			// Source 1 (Left End) is flipped on Z, 2 (Right Start) on X, and 3 (Right End) on
			// both. Negating X and Z together is a 180 degree turn about Y, and the two winding
			// swaps cancel out.
			if (scr.sourceInt == 1)
			{
				Mirror(mesh, 0);
			}
			else if (scr.sourceInt == 2)
			{
				Mirror(mesh, 1);
			}
			else if (scr.sourceInt == 3)
			{
				Mirror(mesh, 1);
				Mirror(mesh, 0);
			}
			string path = Path.GetDirectoryName(AssetDatabase.GetAssetPath(sm));
			// The first save of each pair creates the mesh asset and a new GameObject. The second
			// passes that object back so its children are turned 180 degrees, and both prefabs
			// share one mesh asset.
			GameObject rend = SavePrefab(mesh, materials, path, "_left_start", null);
			SavePrefab(mesh, materials, path, "_right_end", rend);
			Object.DestroyImmediate(rend);
			
			// Mirroring on X turns the left-start layout into the right-start one. The mesh is
			// modified in place, so this must follow both left saves.
			Mirror(mesh, 1);
			rend = SavePrefab(mesh, materials, path, "_right_start", null);
			SavePrefab(mesh, materials, path, "_left_end", rend);
			Object.DestroyImmediate(rend);
			
			Debug.Log("Done, path: "+path+"/ - Prefab base name: "+scr.name);
		}
		
		/// <summary>
		/// Reflects the mesh in place: type 0 negates Z, any other value negates X.
		/// </summary>
		public void Mirror(Mesh m, int type)
		{
			Vector3[] baseVerts = m.vertices;
			Vector3[] baseNormals = m.normals;
			Vector4[] baseTangents = m.tangents;
			for (int i = 0; i < baseNormals.Length; i ++)
			{
				if (type == 0) baseNormals[i].z = baseNormals[i].z * -1;
				else baseNormals[i].x = baseNormals[i].x * -1;
			}
			for (int i = 0; i < baseTangents.Length; i ++)
			{
				if (type == 0) baseTangents[i].z = baseTangents[i].z * -1;
				else baseTangents[i].x = baseTangents[i].x * -1;
				// A reflection reverses tangent-space handedness, so the bitangent sign in w is
				// flipped too.
				baseTangents[i].w = baseTangents[i].w * -1;
			}
			for (int i = 0; i < baseVerts.Length; i ++)
			{
				if (type == 0)
				{
					baseVerts[i].z = baseVerts[i].z * -1;
				}
				else
				{
					baseVerts[i].x = baseVerts[i].x * -1;
				}
			}
			
			for (int i = 0; i < m.subMeshCount; ++i)
			{
				// A reflection turns each triangle's winding around. Swapping the second and third
				// index of every triangle restores the original facing, so faces are not culled as
				// back faces.
				int[] baseIndices = m.GetTriangles(i);
				for(int ind = 0; ind < baseIndices.Length; ind+=3)
				{
					int rhInd = baseIndices[ind+1];
					baseIndices[ind+1] = baseIndices[ind+2];
					baseIndices[ind+2] = rhInd;
				}
				m.SetTriangles(baseIndices, i);
			}
			// Triangles are set before vertices. The vertex count does not change, so the indices
			// stay in range.
			m.vertices = baseVerts;
			m.normals = baseNormals;
			m.tangents = baseTangents;
			m.RecalculateBounds();
		}
		
		public GameObject SavePrefab(Mesh m, List<Material> mats, string path, string ext, GameObject go)
		{
			// Files are named path/name+ext.asset and path/name+ext.prefab, for example
			// "Curb_left_start.prefab".
			if (scr.name == "") scr.name = scr.gameObject.name;
			string localPath = path+"/"+scr.name+ext+".prefab";

			if (go == null)
			{
				string objectPath = path+"/"+scr.name+ext+".asset";
				try
				{
					// An old mesh asset with the same name is removed first, so CreateAsset can
					// write a fresh one.
					AssetDatabase.DeleteAsset(objectPath);
					AssetDatabase.SaveAssets();
				}
				catch
				{
					Debug.Log("could not remove: "+objectPath);
				}
				// Saves a copy, so each mirror step stores its own mesh asset while the working
				// mesh goes on being changed.
				Mesh go2 = Mesh.Instantiate(m) as Mesh;
				AssetDatabase.CreateAsset(go2, objectPath);
				AssetDatabase.SaveAssets();
				
				go = new GameObject(scr.name+ext);
				go.transform.position = Vector3.zero;
				// The mesh sits on a child named after the prefab. This is the child that the
				// second save of a pair turns.
				GameObject gor = new GameObject(scr.name);
				gor.transform.parent = go.transform;
				gor.AddComponent<MeshFilter>().sharedMesh = AssetDatabase.LoadAssetAtPath(objectPath, typeof(Mesh)) as Mesh;
				gor.AddComponent<MeshRenderer>().sharedMaterials = mats.ToArray();
			}
			else
			{
				foreach(Transform child in go.transform)
				{
					Vector3 euler = child.eulerAngles;
					euler.y = euler.y + 180;
					child.eulerAngles = euler;
				}
			}
			Object pref = AssetDatabase.LoadAssetAtPath(localPath, typeof(GameObject));
			if (!pref)
			{
				// A prefab file is created only when none exists. After that it is overwritten by
				// name-based replacement, which keeps existing references to it.
				pref = PrefabUtility.CreateEmptyPrefab(localPath);
			}
			PrefabUtility.ReplacePrefab(go, pref, ReplacePrefabOptions.ReplaceNameBased);
			AssetDatabase.SaveAssets();
			// Returns the scene object so the caller can reuse it for the paired prefab and then
			// destroy it.
			return go;
		}

		public static Mesh CombineChildren(GameObject sourceObject, int connectionNum, ref Material mat, ref List<Material> materials, ref Mesh mm)
		{
			Mesh mesh;
			GameObject root = null;
			// store position and rotation, and move to zero 0 position temporarily
			Vector3 pos = sourceObject.transform.position;
			Vector3 rot = sourceObject.transform.eulerAngles;			
			// The source is moved to the origin with zero rotation while combining, and the stored
			// pose is put back afterwards.
			sourceObject.transform.position = Vector3.zero;
			sourceObject.transform.eulerAngles = Vector3.zero;
	
			MeshFilter meshFilter = null;
			meshFilter = sourceObject.GetComponent<MeshFilter>();
			// Finds the mesh whose copy becomes the result: the object's own MeshFilter, or else
			// the first child that has one.
			if (meshFilter == null)
			{
				foreach (Transform child in sourceObject.transform)
				{
					meshFilter = child.gameObject.GetComponent<MeshFilter>();
					if (meshFilter != null)
					{
						root = child.gameObject;
						break;
					}
				}
			}
			else
			{
				root = sourceObject;
			}
			if (meshFilter == null)
			{
				Debug.LogError("This object does not have a meshfilter component!");
				sourceObject.transform.position = pos;
				sourceObject.transform.eulerAngles = rot;
				return null;
			}
			
			List<Mesh> meshes = new List<Mesh>();
			List<GameObject> rends = new List<GameObject>();
			
			if (sourceObject.GetComponent<MeshFilter>())
			{
				mm = sourceObject.GetComponent<MeshFilter>().sharedMesh;
				meshes.Add(sourceObject.GetComponent<MeshFilter>().sharedMesh);
				rends.Add(sourceObject);
				// Materials are appended in the same order as the meshes, the object first and
				// then its direct children. Each renderer must exist, or this call throws.
				materials.AddRange(new List<Material>(sourceObject.GetComponent<MeshRenderer>().sharedMaterials));
			}			
			
			foreach (Transform child in sourceObject.transform)
			{
				if (child.GetComponent<MeshFilter>())
				{
					mm = child.gameObject.GetComponent<MeshFilter>().sharedMesh;
					meshes.Add(child.gameObject.GetComponent<MeshFilter>().sharedMesh);
					rends.Add(child.gameObject);
					materials.AddRange(new List<Material>(child.gameObject.GetComponent<MeshRenderer>().sharedMaterials));
				}
			}
			
			if (meshes.Count == 0)
			{
				Debug.LogError("This object does not have a meshfilter component!");
				return null;
			}
			
			// Build the information for submeshes
			List<Vector3> vertices = new List<Vector3>();
			List<Color> colors = new List<Color>();
			List<Color32> colors32 = new List<Color32>();
			List<Vector3> normals = new List<Vector3>();
			List<Vector4> tangents = new List<Vector4>();
			List<Vector2> uv1 = new List<Vector2>();
			List<Vector2> uv2 = new List<Vector2>();
			List<Vector2> uv3 = new List<Vector2>();
			List<Vector2> uv4 = new List<Vector2>();
			List<List<int>> indices = new List<List<int>>();
			
			List<int> ind = new List<int>();
			bool c =  false;
			bool c32 = false;
			for (int i = 0; i < meshes.Count; i++)
			{
				ind = new List<int>();
				if (meshes[i].colors.Length > 0) c =  true;
				if (meshes[i].colors32.Length > 0) c32 = true;
				
				// Called once per mesh with the shared lists passed by ref, so all sources pile up
				// into one vertex set and one list of index lists.
				ERMeshCombiner.OOCODOCQCO(rends[i], meshes[i], ref vertices, ref colors, ref colors32, ref normals, ref tangents, ref uv1, ref uv2, ref uv3, ref uv4, ref ind, ref indices);
			}
			
			// If no source mesh had colors, the list is emptied so the combined mesh gets no color
			// channel.
			if (!c) colors.Clear();
			if (!c32) colors32.Clear();
			
			// A copy of the root mesh is taken and its data overwritten, so the source mesh asset
			// is not changed.
			mesh = Mesh.Instantiate(meshFilter.sharedMesh) as Mesh;
			mat = root.GetComponent<MeshRenderer>().sharedMaterial;
			string name = sourceObject.name;
			mesh.name = name;
			mesh.vertices = vertices.ToArray();
			mesh.colors = colors.ToArray();
			mesh.colors32 =	colors32.ToArray();
			mesh.normals = normals.ToArray();
			mesh.tangents = tangents.ToArray();
			mesh.uv = uv1.ToArray();
			mesh.uv2 = uv2.ToArray();
			mesh.uv3 = uv3.ToArray();
			mesh.uv4 = uv4.ToArray();

			// Gives one submesh per index list, matching the material order gathered above.
			mesh.subMeshCount = indices.Count;
			
			for (int i = 0; i < indices.Count; i++)
			{
				mesh.SetTriangles(indices[i].ToArray(), i);
			}
			
			// recalculate bounds
			mesh.RecalculateBounds();
			
			sourceObject.transform.position = pos;
			sourceObject.transform.eulerAngles = rot;
								
			return mesh;
		}
	}
}
