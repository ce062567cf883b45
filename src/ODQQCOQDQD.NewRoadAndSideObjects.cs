using UnityEngine;
using System.Collections.Generic;
using UnityEditor;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
	/// MAIN EDITOR CLASS -------------------
	
	public partial class ODQQCOQDQD : Editor
	{
		// after dragging and creating new road with point
		public void OCODOODCCC()
		{
			if(scr.OOCCOCQODO != null)
			{
				OQQCDQDDCO = null;
				Debug.Log("EasyRoads3Dv3 Error after creating new road: please report");
				return;
			}
			
			OQQCDQDDCO.transform.parent = scr.roadObjectsParent;
			
			// assign crossing or one end of this road -----------------
			
			if(scr.OCQDCOCDODScript != null)
			{
				OQQCDQDDCO.startPrefabScript = scr.OCQDCOCDODScript;
				OQQCDQDDCO.startConnectionSegment = OCQDCOCDODElement;
				scr.OCQDCOCDODScript.crossingElements[OQQCDQDDCO.startConnectionSegment].connectedRoad = OQQCDQDDCO;
				scr.OCQDCOCDODScript.crossingElements[OQQCDQDDCO.startConnectionSegment].connectedMarker = 0;
				
				if(ODDDOCOCOQ != null)
				{
					OQQCDQDDCO.endPrefabScript = ODDDOCOCOQ;
					OQQCDQDDCO.endConnectionSegment = ODDDOCOCOQElement;
					ODDDOCOCOQ.crossingElements[OQQCDQDDCO.endConnectionSegment].connectedRoad = OQQCDQDDCO;
					ODDDOCOCOQ.crossingElements[OQQCDQDDCO.endConnectionSegment].connectedMarker = 1;
				}
				else
				{
					// apply grid snap
					if(scr.globalGridActive)
					{
						Vector3 prevPos = OQQCDQDDCO.markersExt[1].position;
						OQQCDQDDCO.markersExt[1].position = OOCQCCCQDO.OCDQOCDDOO(scr, OQQCDQDDCO.markersExt[1].position, gridKPress);
					}
				}
				OCQDCOCDODElement = -1;
				ODDDOCOCOQ = null;
				ODDDOCOCOQElement = -1;
			}
			// --------------------------------------------------------
			
			// default all new roads should have surrounding triangles,
			// because when extruding these holes should not be visible
			OQQCDQDDCO.doSurroundingSurfaces = true;
			
			// add to queue and update
			scr.UpdateQueue();
			OQQCDQDDCO.OOCDQDQQDO(false, false);
			scr.OOCCOCQODO = OQQCDQDDCO;
			scr.OODOQODCCO = scr.OOCCOCQODO.markersExt.Count - 1;
			
			// IMPORTANT
			// First clear than add road to selected objects below
			scr.selectedObjects.Clear();
			
			// add second marker to selected objects
			OQDDDQQCCO.AddRoadToSelected(ref scr.selectedObjects, scr.OOCCOCQODO, scr.OODOQODCCO, ref joinRoadsFlag, ref alignMarkersFlag);
			
			SetSerializedRoad(scr.OOCCOCQODO, scr.OODOQODCCO);
			
			// ADD ROAD SO DATA --------
			
			// find index and get road type by id
			int id = ERRoadTypes.GetRoadTypeByID(scr.OOCCOCQODO.baseScript.roadTypes, scr.OOCCOCQODO.roadType);
			
			
			// Road has a road type
			if(id > 0)
			{
				// add all road items
				ERRoadTypes.AssignSideObjects(scr, id, scr.OOCCOCQODO);
			}
			// Road has custom road type
			else
			{
				OCCCDOQDOC.OODQOODCCC(scr.QOQDQOOQDDQOOQ, ref scr.OOCCOCQODO.soDataExt);
			}
			
			// set all side object markers
			for(int i = 0; i < scr.OOCCOCQODO.soDataExt.Count; i++)
			{
				if(scr.OOCCOCQODO.soDataExt[i].active)
				{
					OCCCDOQDOC.OQDCDOCCCC(scr.OOCCOCQODO, scr.OOCCOCQODO.soDataExt[i].sideObject);
				}
			}
			
			// Ignore if road is prefab connector
			if(scr.OOCCOCQODO.endPrefabScript == null)
			{
				// update favourite arrays
				OCDQCOQDDDTmp = OQDCCQOOOCExt.OOCCOCODQO(scr.OOCCOCQODO, OCDQCOQDDD, ref dynamicPrefabsTmp, 0);
				OCOOCCODCDTmp = OQDCCQOOOCExt.OOCCOCODQO(scr.OOCCOCQODO, OCOOCCODCD, ref customPrefabsTmp, 1);
				dynamicFavIndexTmp = EROperations.OQDODOQOOC(scr.dynamicFavList, ref OCDQCOQDDDTmp, ref dynamicPrefabsTmp, true);
				customFavIndexTmp = EROperations.OQDODOQOOC(scr.customFavList, ref OCOOCCODCDTmp, ref customPrefabsTmp, true);
			}
			
			// Remove road script temp link
			OQQCDQDDCO = null;
			
			bool exist = false;
			
			for(int i = 0; i < roadScripts.Count; ++i)
			{
				if(roadScripts[i] == scr.OOCCOCQODO)
				{
					exist = true;
					break;
				}
			}
			
			ODQODCQODO = false;
			
			if(!exist)roadScripts.Add(scr.OOCCOCQODO);
		}
		
		
		// for creating new roads!
		// pass editor class for serialization of road markers
		public static void OODOCOODDC(Vector3 pos, ERModularBase baseScript, ODQQCOQDQD eScr)
		{
			float dist = Vector3.Distance(pos, jd);
		   
			// if the distance is more than 4
			if(dist > 4)
			{	
				// If no road exists we create once
				if(OQQCDQDDCO == null)
				{
					GameObject n = (GameObject)Object.Instantiate(Resources.Load("ERProRoad"));
					Undo.RegisterCreatedObjectUndo(n, "Create New Road Object");
					int roadIndex = -1;
					string newRoadName = "";
					double id = 0;
					bool customRoad = false;
					Material[] mat = null;
					
					
					if(jh != null)
					{
						newRoadName = baseScript.GetNewRoadName(jh.roadType);
						roadIndex = ERRoadTypes.GetRoadTypeByID(baseScript.roadTypes, jh.roadType) - 1;
						id = jh.roadType;
						customRoad = jh.isCustomRoad;
						mat = jh.roadMaterials;
					}
					else
					{
						// Get the first in build order
						for(int i = 0; i < ji.siblings.Count; ++i)
						{
							if(ji.siblings[i].buildPriority == 0)
							{
								roadIndex = ERRoadTypes.GetRoadTypeByID(baseScript.roadTypes, ji.siblings[i].roadTypeID) - 1;
								newRoadName = baseScript.GetNewRoadName(ji.siblings[i].roadTypeID);
								id = ji.siblings[i].roadTypeID;
								customRoad = ji.siblings[i].roadType.isCustomRoad;
								mat = ji.siblings[i].roadType.roadMaterials;
								break;
							}
						}
					}
					
					// for obsolete road ids there is no road type in the current road list
					if(roadIndex == -1)
					{
						DestroyImmediate(n);
						return;
					}
					n.name = newRoadName;
					
					bool isSO = false;
					isSO = baseScript.roadTypes[roadIndex].isSideObject;
					
					// Add mesh components if not a side object
					if(!isSO)
					{
						n.AddComponent< MeshFilter >();
						n.AddComponent< MeshRenderer >();
						if(baseScript.useLightProbes)
							n.GetComponent<MeshRenderer>().lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.BlendProbes;
						else
							n.GetComponent<MeshRenderer>().lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
							
						n.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
						n.AddComponent< MeshCollider >();
					}
					
					// set transform properties and parent for easy editing
					n.transform.position = Vector3.zero;
					n.transform.parent = baseScript.roadObjectsParent;
					
					// vital must be set before all variables below
					OQQCDQDDCO = n.GetComponent<ERModularRoad>();
					
					// apply pre loaded values
					OQQCDQDDCO.roadType = id;
					OQQCDQDDCO.roadName = newRoadName;
					OQQCDQDDCO.indent = baseScript.minIndent;
					OQQCDQDDCO.surrounding = baseScript.minSurrounding;
					OQQCDQDDCO.isCustomRoad = customRoad;
					OQQCDQDDCO.isSideObject = isSO;
					OQQCDQDDCO.uvTiling = 1;
					
					// Add required begin markers. The last two markers
					// always must be set 2.new marker 1. cursor position
					OQQCDQDDCO.markersExt.Add(ERMarkerExt.CreateInstance(jd, OQQCDQDDCO,0));
					OQQCDQDDCO.markersExt.Add(ERMarkerExt.CreateInstance(pos,OQQCDQDDCO,0));
					
					eScr.SetSerializedRoad(OQQCDQDDCO,1);
					
					if(mat != null)
					{
						OQQCDQDDCO.roadMaterials = new Material[mat.Length];
						System.Array.Copy(mat, OQQCDQDDCO.roadMaterials, mat.Length);
						n.GetComponent<MeshRenderer>().sharedMaterials = OQQCDQDDCO.roadMaterials;
					}
					
					// if not custom road continue
					if(OQQCDQDDCO.roadType != 0)
					{		
						// get integer index in road types by road type id
						OQQCDQDDCO.terrainDeformation = ERRoadTypes.GetTerrainDeformationByID(baseScript.roadTypes, id, ref roadIndex);
						
						// assign properties from this road type (if custom assigned before this)
						if(baseScript.terrainMinIndent <= baseScript.roadTypes[roadIndex].defaultIndent) OQQCDQDDCO.indent = baseScript.roadTypes[roadIndex].defaultIndent;
						
						OQQCDQDDCO.surrounding = baseScript.roadTypes[roadIndex].defaultSurrounding;
						OQQCDQDDCO.isSideObject = baseScript.roadTypes[roadIndex].isSideObject;
						OQQCDQDDCO.faceDistance = baseScript.roadTypes[roadIndex].faceDistance;
						OQQCDQDDCO.uvTiling = baseScript.roadTypes[roadIndex].uvTiling;
						OQQCDQDDCO.uv4Type = baseScript.roadTypes[roadIndex].uv4Type;
						OQQCDQDDCO.detailDistance = baseScript.roadTypes[roadIndex].detailDistance;
						OQQCDQDDCO.planarUVs = baseScript.roadTypes[roadIndex].planarUVs;
						OQQCDQDDCO.angleTreshold = baseScript.roadTypes[roadIndex].angleTreshold;
						OQQCDQDDCO.randomYPosition = baseScript.roadTypes[roadIndex].randomYPosition;
						OQQCDQDDCO.randomMinYPosition = baseScript.roadTypes[roadIndex].randomMinYPosition;
						OQQCDQDDCO.randomMaxYPosition = baseScript.roadTypes[roadIndex].randomMaxYPosition;
						OQQCDQDDCO.minRandomYPositionDistance = baseScript.roadTypes[roadIndex].minRandomYPositionDistance;
						OQQCDQDDCO.maxRandomYPositionDistance = baseScript.roadTypes[roadIndex].maxRandomYPositionDistance;
						OQQCDQDDCO.randomMinRotation = baseScript.roadTypes[roadIndex].randomMinRotation;
						OQQCDQDDCO.randomMaxRotation = baseScript.roadTypes[roadIndex].randomMaxRotation;
						OQQCDQDDCO.minRandomRotationDistance = baseScript.roadTypes[roadIndex].minRandomRotationDistance;
						OQQCDQDDCO.maxRandomRotationDistance = baseScript.roadTypes[roadIndex].maxRandomRotationDistance;
						
						OQQCDQDDCO.roadShape = new List<Vector2>(baseScript.roadTypes[roadIndex].roadShape);
						OQQCDQDDCO.roadShape.Reverse();
						OQQCDQDDCO.hardEdge.Reverse();
						OQQCDQDDCO.doConnectionTri.Reverse();
						
						
						OQQCDQDDCO.roadShapeUVs = new List<float>(baseScript.roadTypes[roadIndex].roadShapeUVs);
						OQQCDQDDCO.roadShapeUVs2 = new List<float>(baseScript.roadTypes[roadIndex].roadShapeUVs2);
						
						// set all material and physics material
						if(baseScript.roadTypes[roadIndex].roadMaterial != null)
						{
							OQQCDQDDCO.roadMaterial = baseScript.roadTypes[roadIndex].roadMaterial;
						}
						if(baseScript.roadTypes[roadIndex].roadPhysicsMaterial != baseScript.roadTypes[roadIndex].roadMaterial)
							OQQCDQDDCO.roadPhysicsMaterial = baseScript.roadTypes[roadIndex].roadPhysicsMaterial;
							
					}
					
					OQQCDQDDCO.QDDDQODQQDQDQQD = true;
					
					// if not first road type (road object) then create sides objects
					// else get a second opinion about terrain deformation setting
					if(roadIndex != 0)
					{
						// add side objects with default settings
						ERRoadTypes.AssignSideObjects(baseScript, roadIndex + 1, OQQCDQDDCO);
						
						// set pre shapes after else it gets overwritten
						OQQCDQDDCO.OQDDODQCQQ(baseScript.roadTypes[roadIndex].decalPresets);
					}
					else
					{
						if(!OQQCDQDDCO.isSideObject)OQQCDQDDCO.terrainDeformation = true;
						
						// reset so data for this interactive road
						OQDDDQQCCO.ResetSideObjectsOnRoad(baseScript, OQQCDQDDCO);
					}
					
					// update rebuild order
					OQQCDQDDCO.OOCDQDQQDO(false, false);
					
					// add road to list of all road scripts
					roadScripts.Add(OQQCDQDDCO);
					
					baseScript.enableShapeNodeHandles = false;
					
					baseScript.selectedObjects.Clear();
					OQDDDQQCCO.AddRoadToSelected(ref baseScript.selectedObjects, OQQCDQDDCO, 1, ref joinRoadsFlag, ref alignMarkersFlag);
				}
				// Road Makers already exist update spline values for preview
				else
				{
					// 0 first make sure the point is always set on [0]
					if(jh != null)
					{
						OQQCDQDDCO.markersExt[0].position = jd;
						
						// calculate angle between drawed line and clicked point
						// the angle and color are calculated during creation
						Vector3 direction = (pos - jd).normalized;
						
						float angle = Vector3.Angle(jj, direction);
						if((angle < 40 || angle > 140) && OQQCDQDDCO != null)
						{
							jg = new Color(1,0,0,0.55f); // red
						}
						else
						{
							jg = new Color(0.35f,0.5f,0.9f,0.35f); // blue
						}
					}
					// ON creation join with prefab.
					else
					{
						if(OQQCDQDDCO != null)
						{
							Vector3 L1;
							Vector3 pt0 = OQQCDQDDCO.markersExt[0].position;
							Vector3 pt1 = OQQCDQDDCO.markersExt[1].position;
							Vector3 clT;
							
							if(OQQCDQDDCO.markersExt.Count > 2) clT = OQQCDQDDCO.markersExt[2].position;
							else clT = pt1;
							
							L1 =  ji.transform.InverseTransformPoint(pt1);
							L1.y = 0;
							L1 = ji.transform.position;
							
							jb = ERConnectionSibling.GetAngleControlPoint(L1, pt0, pt1, clT);
							jb = ji.transform.InverseTransformPoint(jb);
							ja = 360 - QDDDQODDQDQDQDD.ODCOCDQCDD(jb, Vector3.forward, Vector3.up);
							
							if(ji.crossingsScript.OOCQCQQDCO(OQQCDQDDCO,ja))
								jg = new Color(0.35f,0.5f,0.9f,0.35f); // blue
							else
								jg = new Color(1,0,0,0.55f); // red
						}
						else
							{
								jg = new Color(0.35f,0.5f,0.9f,0.35f); // blue
							}
					}
					
					if(OQQCDQDDCO != null && OQQCDQDDCO.markersExt.Count >= 3)
					{
						OQQCDQDDCO.markersExt.RemoveAt(2);
					}
					
					OQQCDQDDCO.markersExt[1].position = pos;
					// update preview
					OQQCDQDDCO.OOCDQDQQDO(false, false);
				}
			}
			// if obsolete destroy preview road
			else
			{
				if(OQQCDQDDCO)
				{
					DestroyImmediate(OQQCDQDDCO.gameObject);
					OQQCDQDDCO = null;
					je = Vector3.zero;
				}
			}
		}
		
		
		
		// new road side object UI
		// SO CODE ---- 
		public void OCQOCCOQOC(Event cEvent)
		{
			bool temp = bj.boolValue;
			bj.boolValue = OQOCDCCQCO(bj.boolValue, " Side Objects", "http://docs.example/v3/html/scene.html#sideAnchorObjects");
			if(temp != bj.boolValue && cEvent.shift)
			{
				SerializedProperty prop0 = bg;
				SerializedProperty prop1 = bk;
				SerializedProperty prop2 = bh;
				SerializedProperty prop3 = bi;
				SerializedProperty prop4 = B0AAA;
				C0AA0.boolValue =
					prop4.boolValue =
					prop3.boolValue =
					prop2.boolValue =
					prop1.boolValue =
					prop0.boolValue = false;
			}
			if(bj.boolValue)
			{
				// space
				GUILayout.Space(10);
				
				int temp1 = scr.soRoadCategoryInt;
				
				scr.soRoadCategoryInt = GUILayout.Toolbar(scr.soRoadCategoryInt, soCategoriesStrings, GUILayout.Width(EditorGUIUtility.currentViewWidth - 45), GUILayout.Height(30));
				
				GUILayout.Space(10);
				
				int count = 0;
				for(int i = 0; i < scr.OOCCOCQODO.soDataExt.Count; ++i)
				{
					ERRoadSO sdata = scr.OOCCOCQODO.soDataExt[i];
					bool temp2 = sdata.active;
					bool temp3 = sdata.active;
					bool noError = true;
					bool flag4 = false;
					
					// to avoid lost references to side objects re add references
					if(scr.OOCCOCQODO.soDataExt[i].sideObject == null)
					{
						scr.OOCCOCQODO.soDataExt[i].sideObject = OQDDDQQCCO.ODCDDOOOCO(scr.OOCCOCQODO.soDataExt[i].id, scr.QOQDQOOQDDQOOQ);
						// if it still null consolelog an error and disable side object
						if(scr.OOCCOCQODO.soDataExt[i].sideObject == null)
						{
							Debug.Log("Missing side objects: Please report with information about the last steps taken");
							noError = false;
						}
					}
					
					if(noError)
					{
						if(scr.OOCCOCQODO.soDataExt[i].sideObject.category == scr.soRoadCategoryInt)
						{
							++count;
							EditorGUILayout.BeginHorizontal();
							
							if(scr.OOCCOCQODO.soDataExt[i].active)
							{
								temp3 = EditorGUILayout.Toggle(temp3, GUILayout.Width(15));
								if(temp3 != temp2 || temp3)
								{
									SetSerializedRoadSO(scr, i, true, null);
									m_serSORoad.Update();
									flag4 = true;
									dy.boolValue = temp3;
									
									GUILayout.Label(new GUIContent("", "Deactivate or edit this side object"), GUILayout.Width(15));
									
									bool temp4 = dz.boolValue;
									dz.boolValue = EditorGUILayout.Foldout(dz.boolValue, new GUIContent(scr.OOCCOCQODO.soDataExt[i].sideObject.name, "Deactivate or edit this side object"), true);
									
									// if now expanded synchronize side object data
									if(temp4 != dz.boolValue && dz.boolValue)
									{
										OCDDCOCOOO.SynchSoData(scr.OOCCOCQODO.soDataExt[i], false);
									}
									
									// deactivating a bridge side object resets the bridge markers using it
									if(!temp3 && scr.OOCCOCQODO.soDataExt[i].sideObject.bridgeObject)
									{
										foreach(ERMarkerExt current in scr.OOCCOCQODO.markersExt)
										{
											if(current.bridgeObject)
											{
												foreach(ERSOMarkerExt current2 in current.soData)
												{
													if((current2 != null) && (current2.sideObject == scr.OOCCOCQODO.soDataExt[i].sideObject) && (current2.active))
													{
														current.bridgeObject = false;
														bf.boolValue = true;
													}
												}
											}
										}
									}
									
									// turn off auto generated side object
									if(!temp3 && temp3 != temp2)
									{
										if(scr.OOCCOCQODO.soDataExt[i].autoGenerate)
										{
											if(OQDDDQQCCO.IsSOActive(scr.OOCCOCQODO, scr.OOCCOCQODO.soDataExt[i].sideObject.id))bf.boolValue = true;
										}
									}
								}
							}
							else
							{
								temp3 = EditorGUILayout.ToggleLeft(new GUIContent("  " + scr.OOCCOCQODO.soDataExt[i].sideObject.name, "Activate this side object"), temp3);
								if(temp3 != temp2 || temp3)
								{
									SetSerializedRoadSO(scr, i, true, null);
									m_serSORoad.Update();
									flag4 = true;
									dy.boolValue = temp3;
								}
							}
							EditorGUILayout.EndHorizontal();
							
							bool clearBuffer0 = false;
							if(temp3)
							{
								if(dy.boolValue)
								{
									if(dz.boolValue)
									{
										DisplayRoadSoControls(scr, this, scr.OOCCOCQODO.soDataExt[i], scr.OOCCOCQODO, i, ref clearBuffer0, true, null);
									}
								}
							}
							
							if(flag4)if(m_serSORoad.targetObject != null) m_serSORoad.ApplyModifiedProperties();
							
							// make sure to clean the cam buffer if another so gets activated as also disabled
							if(clearBuffer0)
							{
								OCCCDOQDOC.OCOODOOOCD(scr, scr.OOCCOCQODO, scr.OOCCOCQODO.soDataExt[i].sideObject);
								OCCCDOQDOC.OOODQDQOQO(scr, scr.OOCCOCQODO, scr.OOCCOCQODO.soDataExt[i].sideObject);
								SceneView.lastActiveSceneView.Repaint();
							}
							
							// turn marker active/inactive
							// this is the code for the sidebar markers
							if(temp2 != scr.OOCCOCQODO.soDataExt[i].active)
							{
								// Get all SO markers for undo
								List<Object> selection = new List<Object>();
								foreach(ERMarkerExt current in scr.OOCCOCQODO.markersExt)
								{
									selection.Add(current);
									foreach(ERSOMarkerExt sdata2 in current.soData)
									{
										if(sdata2 != null) selection.Add(sdata2);
									}
								}
								selection.Add(scr);
								
								if(scr.OOCCOCQODO.soDataExt[i].active)
								{
									if(m_serERSOMarker != null) if(m_serERSOMarker.targetObject != null) m_serERSOMarker.ApplyModifiedProperties();
									if(mOther_serERSOMarker != null) if(mOther_serERSOMarker.targetObject != null) mOther_serERSOMarker.ApplyModifiedProperties();
									
									// undo
									Undo.RecordObject(scr, "Activate Side Object");
									Undo.RegisterCompleteObjectUndo(scr.OOCCOCQODO, "Activate Side Object");
									
									// apply settings to scene first
									scr.OOCCOCQODO.soDataExt[i].markerActive = scr.OOCCOCQODO.soDataExt[i].sideObject.markerActive;
									scr.OOCCOCQODO.soDataExt[i].autoGenerate = scr.OOCCOCQODO.soDataExt[i].sideObject.autoGenerate;
									
									bf.boolValue = OCCCDOQDOC.OQDCDOCCCC(scr.OOCCOCQODO, scr.OOCCOCQODO.soDataExt[i].sideObject);
									// invert just autogenerate and marker active
									if(scr.OOCCOCQODO.soDataExt[i].sideObject.autoGenerate)
									{
										bf.boolValue = true;
										scr.OOCCOCQODO.soDataExt[i].markerActive = false;
									}
									// SOMarker for road marker might be stored elsewhere...
									SetSerializedSOMarker(scr.OOCCOCQODO, scr.OODOQODCCO, cq.intValue);
								}
								else
								{
									Undo.RecordObjects(selection.ToArray(), "Deactivate Side Object");
									bool success = false;
									ERSOMarkerExt[] dataArray = OCCCDOQDOC.OQOODQCQDC(scr.OOCCOCQODO, scr.OOCCOCQODO.soDataExt[i].sideObject, ref success);
									if(success)
									{
										bf.boolValue = true;
									}
									m_serERSOMarker = (mOther_serERSOMarker = null);
								}
								if(scr.OODOQODCCO > 0)
								{
									if(scr.OOCCOCQODO.selectedSO >= scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData.Count)
									{
										scr.OOCCOCQODO.selectedSO = 0;
									}
								}
							}
						}
					}
				}
				
				if(scr.OOCCOCQODO.soDataExt.Count == 0 || count == 0)
				{
					GUILayout.Label("  No Side Objects Available");
				}
				GUILayout.Space(30);
			}
		}
	}
}
