/*
 * Custom inspector for a side object instance. In OnEnable it finds the ERModularBase three
 * parents up and the name of the direct parent. The inspector then shows the base object's
 * toolbar, the parent and object names, a height adjustment for Mesh-type objects and undo/redo
 * combine buttons for Decal-type objects. AdjustMesh moves the mesh's vertices so the lowest one
 * sits at Y zero and moves the object to make up the difference.
 */
using UnityEditor;
using UnityEngine;
using System.Collections.Generic;

namespace EasyRoads3Dv3Editor
{
	[CustomEditor(typeof(EasyRoads3Dv3.ERSideObjectInstance))] 
	public class ERSideObjectInstanceEditor : Editor 
	{	
		public EasyRoads3Dv3.ERModularBase baseScript = null;
		public EasyRoads3Dv3.ERSideObjectInstance scr;
		/// <summary>
		/// -1 means no toolbar button is selected.
		/// </summary>
		public int sel = -1;
		public string parentName = "";

		public void OnEnable()
		{
			scr = (EasyRoads3Dv3.ERSideObjectInstance)target;

			if (scr.transform.parent)
			{
				parentName = scr.transform.parent.name; 

				if (scr.transform.parent.parent)  
				{			
					if (scr.transform.parent.parent.parent)
					{
						// The base script is looked up only on the great-grandparent. If the
						// hierarchy is shallower, baseScript stays null and no toolbar is drawn.
						baseScript = scr.transform.parent.parent.parent.GetComponent<EasyRoads3Dv3.ERModularBase>();
					}
				}
			}
		}

		public override void OnInspectorGUI()
		{			
			GUILayout.Space(15);

			if (baseScript != null)
			{
				int lastSel = sel;
				sel = GUILayout.Toolbar(sel, baseScript.menuTexs, GUILayout.Height(30)); 
				// Once a button has been chosen, every inspector pass selects the base object and
				// passes it the chosen tab index.
				if (sel != -1)
				{
					Selection.activeGameObject = baseScript.gameObject;
					baseScript.toolbarInt = sel;
				}
			}
			GUILayout.Space(10);
			EditorGUILayout.HelpBox("\n  EasyRoads3Dv3 Additional Options  \n", MessageType.None, true);
			GUILayout.Space(10);
			EditorGUILayout.BeginHorizontal();
			GUILayout.Label("Object: ", EditorStyles.boldLabel, GUILayout.Width(100));
			GUILayout.Label(parentName);
			EditorGUILayout.EndHorizontal();

			GUILayout.Space(10);
			EditorGUILayout.BeginHorizontal();
			GUILayout.Label("Side Object: ", EditorStyles.boldLabel, GUILayout.Width(100));
			GUILayout.Label(scr.gameObject.name);
			EditorGUILayout.EndHorizontal();

			GUILayout.Space(10);
			if (scr.so.objectType == EasyRoads3Dv3.SideObject.objTypes.Mesh)
			{
				GUILayout.Label("Move gameobject to mesh height");
				if (GUILayout.Button("Adjust Height"))
				{
					if (scr.gameObject.GetComponent<MeshFilter>()) 
					{
						AdjustMesh(scr.gameObject);
					}
					foreach (Transform tr in scr.transform)
					{
						if (tr.GetComponent<MeshFilter>())
						{
						}
					}
				}
			}

			GUILayout.Space(10);
			if (scr.combined && scr.so.objectType == EasyRoads3Dv3.SideObject.objTypes.Decal)
			{
				if (GUILayout.Button("Undo Combine", GUILayout.Width(250)))
				{	
					// The renderer and filter added to the object itself are removed first.
					if (scr.gameObject.GetComponent<MeshRenderer>()) DestroyImmediate(scr.gameObject.GetComponent<MeshRenderer>());
					if (scr.gameObject.GetComponent<MeshFilter>()) DestroyImmediate(scr.gameObject.GetComponent<MeshFilter>());

					// With batched objects, each one is restored. Otherwise the object's own
					// hierarchy is.
					if (scr.batchedObjects.Count > 0)
					{
						foreach (GameObject go in scr.batchedObjects)
						{
							foreach (Transform t in go.GetComponentsInChildren<Transform>()) 
							{
								if (t.GetComponent<MeshRenderer>())
								{	
									if (t.GetComponent<MeshRenderer>().enabled)
									{
										// Transforms whose renderer is enabled are destroyed, and
										// disabled renderers are switched back on.
										DestroyImmediate(t.gameObject);
									}
									else
									{
										t.GetComponent<MeshRenderer>().enabled = true;
									}
								}
							}
						}
					}
					else
					{
						foreach (Transform t in scr.gameObject.GetComponentsInChildren<Transform>()) 
						{
							if (t.GetComponent<MeshRenderer>())
							{	
								if (t.GetComponent<MeshRenderer>().enabled)
								{
									DestroyImmediate(t.gameObject);
								}
								else
								{
									t.GetComponent<MeshRenderer>().enabled = true;
								}
							}
						}
					}
					scr.combined = false;
					// Ends the current GUI pass at once, because objects were destroyed while the
					// layout was still being drawn.
					EditorGUIUtility.ExitGUI();
				}
			}
			else if (scr.so.combine && scr.so.objectType == EasyRoads3Dv3.SideObject.objTypes.Decal)
			{
				if (GUILayout.Button("Redo Combine", GUILayout.Width(250)))
				{
					if (scr.batchedObjects.Count > 0)
					{
						foreach (GameObject go in scr.batchedObjects)
						{
							// Each batched object is combined on its own, otherwise the object
							// itself. The combined flag then brings back the undo button.
							EasyRoads3Dv3.ERMeshCombineUtility.CombineMesh(go, null, null, false);
						}
					}
					else
					{
						EasyRoads3Dv3.ERMeshCombineUtility.CombineMesh(scr.gameObject, null, null, false);
					}
					scr.combined = true;
				}
			}
			GUILayout.Space(50);
		}
		public void OnSceneGUI()
		{
		}
		public void AdjustMesh(GameObject go)
		{
			// The mesh is read from the inspected object. Because it is the shared mesh, the shift
			// applies to every object using it.
			Mesh sharedMesh = scr.gameObject.GetComponent<MeshFilter>().sharedMesh;
			if (sharedMesh == null)
			{
				Debug.Log("No mesh attached");
				return;
			}
			if (sharedMesh.vertices.Length == 0)
			{
				Debug.Log("No mesh data available");
				return;
			}

			float lowY = sharedMesh.vertices[0].y;
			// Finds the lowest vertex Y. For example, vertices spanning Y 2 to 5 give lowY 2.
			for (int i = 1; i < sharedMesh.vertices.Length ; i++) lowY = Mathf.Min(lowY, sharedMesh.vertices[i].y);
			List<Vector3> verts = new List<Vector3>();
			for (int i = 0; i < sharedMesh.vertices.Length ; i++)
			{
				Vector3 newPos = sharedMesh.vertices[i];
				// Each vertex is lowered by lowY, so the example range becomes 0 to 3.
				newPos.y -= lowY;
				verts.Add(newPos); 
			}
			sharedMesh.vertices = verts.ToArray();
			sharedMesh.RecalculateBounds();
			// The object is raised by lowY to keep the world height, but X and Z are set to zero.
			go.transform.position = new Vector3(0,lowY,0);
		}
	}
}
