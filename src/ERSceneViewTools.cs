/*
 * Editor helpers for the road tool's scene view: a timed camera zoom, a centre-screen raycast,
 * sidewalk preview meshes, and attaching connection prefabs where a selected road end meets
 * another road. StartOQQQDCDDOD stores the zoom endpoints and start time on the base script.
 * DoZoom, called repeatedly, then moves the pivot through OQQQDCDDOD until the duration passes.
 * Sidewalk previews live in the static ERRoadTools fields swgLeft and swgRight under
 * ERRoadTools.rtg. ODODOQOOQD gets ranked candidates from OQDOQCCCCO, which uses ODCODQDDCO, then
 * either only checks the spot or records undo and inserts the connection.
 */
using UnityEngine;
using UnityEditor;
using EasyRoads3Dv3;
using System.Collections.Generic;
using System;

namespace EasyRoads3Dv3Editor{
	public class ERSceneViewTools : MonoBehaviour {	
	    /// <summary>
	    /// Stores the zoom start (the current camera position), the end and the start time that
	    /// DoZoom reads, then turns the scene view to face targetPos. Yaw is the angle from world
	    /// forward to the direction. It is replaced by 360 minus that angle when scr.ODOCDOODOQ
	    /// returns -1 for the pair about the up axis.
	    /// </summary>
	    public static void StartOQQQDCDDOD(ERModularBase scr, Vector3 targetPos){
	    	SceneView win = SceneView.lastActiveSceneView;
			Camera sceneViewCam = win.camera;
			
			scr.zoomStart = sceneViewCam.transform.position;
			scr.zoomEnd = targetPos;
			scr.zoomStartTime = (float)EditorApplication.timeSinceStartup;		
	
			var dir = (targetPos - sceneViewCam.transform.position).normalized;
			var lookRotation = Quaternion.identity;
			
			float rotValY = Vector3.Angle(Vector3.forward, dir);                    
            if(scr.ODOCDOODOQ(Vector3.forward, dir, Vector3.up) == -1f)
                rotValY = 360f - rotValY;                

            // flatDir keeps the full direction and dir becomes its horizontal part, so the angle
            // between them is the pitch. Example: a target 45 degrees above the horizon gives 45,
            // which is negated to -45 because a positive X euler angle tilts the camera down.
            Vector3 flatDir = dir;
            dir.y = 0f;
            float rotValX = Vector3.Angle(dir, flatDir);
            if(flatDir.y > 0f)
                rotValX *= -1f;
                
            Vector3 eulerAngles = new Vector3(rotValX, rotValY , 0f);
		    lookRotation.eulerAngles = eulerAngles;
						
			// The pivot is set to the camera's current position, with view size 1 and the computed
			// rotation.
			win.LookAtDirect(sceneViewCam.transform.position, lookRotation, 1f);

	    }
	    
		/// <summary>
		/// Advances one step of the zoom begun by StartOQQQDCDDOD and must be called again on later
		/// editor updates until it finishes. Elapsed time is divided by the duration and eased with
		/// SmoothStep, which clamps to 0..1. Example: 0.1667 s elapsed gives t of about 0.5 and a
		/// point halfway between zoomStart and zoomEnd, while any time past 0.3333 s lands exactly
		/// on zoomEnd.
		/// </summary>
		public static void DoZoom(ERModularBase scr){
			var totalTime = .3333f; //current duration for transition
			var timeSinceStart = (float)EditorApplication.timeSinceStartup; //editor doesnt have Time.time;
			timeSinceStart = (timeSinceStart - scr.zoomStartTime )/ totalTime;
						
		    Vector3 newPos = Vector3.Lerp(scr.zoomStart, scr.zoomEnd,  Mathf.SmoothStep(0f, 1f, timeSinceStart ));
			OQQQDCDDOD(scr, newPos);
	
			// Once the duration has passed, zoomStartTime is reset to 0; this call's position has
			// already been clamped to zoomEnd.
			if (EditorApplication.timeSinceStartup - scr.zoomStartTime > totalTime)
	        {
	        	scr.zoomStartTime = 0;
			}

		}
		
	    /// <summary>
	    /// Places both the view pivot and the camera 20 units from targetPos, on the side the
	    /// camera is on now. Example: a camera at (0,0,100) and a target at the origin give a
	    /// direction of (0,0,1) and a pivot at (0,0,20). If the camera already sits on targetPos,
	    /// the normalized vector is zero and the pivot lands on the target.
	    /// </summary>
	    public static void OQQQDCDDOD(ERModularBase scr, Vector3 targetPos){
	    	SceneView win = SceneView.lastActiveSceneView;
			Camera sceneViewCam = win.camera;

			var perpLine = (sceneViewCam.transform.position - targetPos).normalized;
			var pivotPos = targetPos + perpLine * 20f;
					
			win.pivot = pivotPos;
			sceneViewCam.transform.position = pivotPos;

			win.Repaint();
	    }

		
		/// <summary>
		/// Casts a ray from the last active scene view camera through the centre of the current
		/// screen. hitPos is written only when something is hit within 3000 units, so otherwise it
		/// keeps the caller's value. pos gets the ray origin and rayEnd a point 10000 units along
		/// the ray.
		/// </summary>
		public static void GetCamInfo(ref Vector3 pos, ref Vector3 rayEnd, ref Vector3 hitPos){
			Collider c = Terrain.activeTerrain != null ? Terrain.activeTerrain.GetComponent<TerrainCollider>() : null;
			RaycastHit hit;
		
		    Vector2 center = Vector2.zero;
		    center.x = Screen.width * 0.5f;
		    center.y = Screen.height * 0.5f;
		        
    		var ray = SceneView.lastActiveSceneView.camera.ScreenPointToRay(center);
			if (Physics.Raycast(ray, out hit, 3000)) {
				hitPos = hit.point;
			}
		    pos = ray.origin;
		    rayEnd = pos + 10000f * ray.direction;
		}
	
				
		/// <summary>
		/// Takes the spline segment that starts at the marker's startSplinePoint and passes its two
		/// ends to ERNetworkTools.ODQDOOOOOO in reverse order (next point first), together with
		/// cam. The marker's startSplinePoint must have a following spline point, or the list index
		/// throws.
		/// </summary>
		public static bool CamODQDOOOOOO(ERModularRoad road, int marker, Vector3 cam){
			Vector3 v1 = road.soSplinePoints[road.markersExt[marker].startSplinePoint];
			Vector3 v2 = road.soSplinePoints[road.markersExt[marker].startSplinePoint + 1];
			return ERNetworkTools.ODQDOOOOOO(v2, v1, cam);
		}

	    /// <summary>
	    /// Linear search of nodes for index; an empty list returns false, and duplicates make no
	    /// difference.
	    /// </summary>
	    public static bool IsNodeSelected(int index, List<int> nodes){
	    	foreach(int i in nodes){
	    		if(index == i)return true;
	    	}
	    	return false;
	    }
	    	    
		/// <summary>
		/// Removes both sidewalk previews when the shape mode is 0 or no sidewalk is selected.
		/// Otherwise the previews are rebuilt only when the road type has a nonzero default
		/// sidewalk; when that is zero, nothing changes and any existing previews stay.
		/// </summary>
		public static void OQODCCQQDC(ERModularBase scr, int roadShapeModeInt, ERRoadTypes rt){
			if(roadShapeModeInt == 0 || scr.selectedRoadTypeSidewalk == 0){
				if (ERRoadTools.swgLeft != null)
					DestroyImmediate(ERRoadTools.swgLeft);
				if (ERRoadTools.swgRight != null)
					DestroyImmediate(ERRoadTools.swgRight);
				
				return; //just destroy and return
			}
						
			if(rt.defaultSidewalk != 0d && scr.selectedRoadTypeSidewalk != 0){
				ODOOODCOQD(scr); //if using a special sidewalk
			}
		}
	
	    
	    /// <summary>
	    /// selectedRoadTypeSidewalk is 1-based with 0 meaning none, so a value of 2 picks
	    /// sidewalks[1]. Without a list entry or a selection, the previews are removed and nothing
	    /// is built.
	    /// </summary>
	    public static void ODOOODCOQD(ERModularBase scr){
			ERSideWalk swSettings = null;
			if(scr.sidewalks.Count > 0 && scr.selectedRoadTypeSidewalk > 0){
				swSettings = scr.sidewalks[scr.selectedRoadTypeSidewalk-1];
			}else{
				if(ERRoadTools.swgLeft != null) DestroyImmediate(ERRoadTools.swgLeft);
				if(ERRoadTools.swgRight != null) DestroyImmediate(ERRoadTools.swgRight);
				
				return;			
			}
			
			// An existing left preview is destroyed and replaced by a new empty object, so the
			// checks below add a fresh renderer and mesh each time. The material is set only when
			// the renderer is added.
			if(ERRoadTools.rtg != null && ERRoadTools.swgLeft == null){
				ERRoadTools.swgLeft = new GameObject(swSettings.name);
			}else if(ERRoadTools.rtg != null && ERRoadTools.swgLeft != null){
				DestroyImmediate(ERRoadTools.swgLeft);
				ERRoadTools.swgLeft = new GameObject(swSettings.name);
			}
			// The preview is placed at, and parented to, ERRoadTools.rtg.
			ERRoadTools.swgLeft.transform.position = ERRoadTools.rtg.transform.position;
			ERRoadTools.swgLeft.transform.parent = ERRoadTools.rtg.transform;
			
			if(ERRoadTools.swgLeft.GetComponent<MeshRenderer>() == null){
				ERRoadTools.swgLeft.AddComponent<MeshRenderer>();
				if(swSettings.material != null)
					ERRoadTools.swgLeft.GetComponent<MeshRenderer>().sharedMaterial = swSettings.material;
			}
			if(ERRoadTools.swgLeft.GetComponent<MeshFilter>() == null){
				ERRoadTools.swgLeft.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			}
			
			//repeat for right side.
			
			if(ERRoadTools.rtg != null && ERRoadTools.swgRight == null){
				ERRoadTools.swgRight = new GameObject(swSettings.name);
			}else if(ERRoadTools.rtg != null && ERRoadTools.swgRight != null){
				DestroyImmediate(ERRoadTools.swgRight);
				ERRoadTools.swgRight = new GameObject(swSettings.name);
			}
			ERRoadTools.swgRight.transform.position = ERRoadTools.rtg.transform.position;
			ERRoadTools.swgRight.transform.parent = ERRoadTools.rtg.transform;
			
			if(ERRoadTools.swgRight.GetComponent<MeshRenderer>() == null){
				ERRoadTools.swgRight.AddComponent<MeshRenderer>();
				if(swSettings.material != null)
					ERRoadTools.swgRight.GetComponent<MeshRenderer>().sharedMaterial = swSettings.material;
			}
			if(ERRoadTools.swgRight.GetComponent<MeshFilter>() == null){
				ERRoadTools.swgRight.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			}
			
			// The left side is built from the first list in ERRoadTools.vecs and the right side
			// from the last. Each list is copied before its first point is removed, so the shared
			// lists stay unchanged. The arguments -1 and 1 select the side, the road type's
			// sidewalk offsets are passed negated, and selectedRoadType is used 1-based.
			List<Vector3> vecList = new List<Vector3>(ERRoadTools.vecs[0]);
			vecList.RemoveAt(0);
			ERSideWalkVecs.OQQCOCCCOQ(scr, swSettings, ERRoadTools.swgLeft, vecList,  -1, -scr.roadTypes[scr.selectedRoadType-1].roadShapeData.leftSidewalkOffset);
			
			vecList = new List<Vector3>(ERRoadTools.vecs[ERRoadTools.vecs.Count-1]);
			vecList.RemoveAt(0);
			ERSideWalkVecs.OQQCOCCCOQ(scr, swSettings, ERRoadTools.swgRight, vecList, 1, -scr.roadTypes[scr.selectedRoadType-1].roadShapeData.rightSidewalkOffset);
		}
		
		
		/// <summary>
		/// Removes the temporary road type child first, then the temporary sidewalk child.
		/// </summary>
		public static void OCDOODDCQO(ERModularBase scr){
			OCQCOOQCQD(scr);
			OCDQODCCDD(scr);
		}
		
		public static void OCQCOOQCQD(ERModularBase scr){
            // Transform.Find with a plain name looks only at direct children, and each call
            // destroys at most one matching child.
            Transform tempGO = scr.transform.Find("Temp Road Type");
            if(tempGO != null) DestroyImmediate(tempGO.gameObject);
		}
		
		public static void OCDQODCCDD(ERModularBase scr){
            Transform tempGO = scr.transform.Find("Temp Sidewalk");
            if(tempGO != null) DestroyImmediate(tempGO.gameObject);
		}
		
		       
		/// <summary>
		/// Attaches a connection prefab at pos, where the selected end of scr.OQODDCQDQQ meets
		/// otherRoad, and returns true on success. With rFlag set, it only checks whether the
		/// placement would be accepted and changes no road. Otherwise it records undo, moves or
		/// inserts a marker on otherRoad, inserts the prefab and connects the selected road end to
		/// it. scr.OCQQOOQCDQ serves as the selected road's marker index, with 0 meaning its start.
		/// </summary>
		public static bool ODODOQOOQD(
			ERModularBase scr, ERCrossingPrefabs[] dynPrefabs, ERCrossingPrefabs[] custPrefabs, 
			string[] dynPrefabStrings, string[] custPrefabStrings, ERModularRoad otherRoad, Vector3 pos, 
			int el, bool rFlag){
			
			ERModularRoad currentRoad = scr.OQODDCQDQQ;
					
			ERCrossingPrefabs prefab = null;
					
			int index1 = -1;            
			int index2 = -1;
    	                
    	    int target = -1;                	    
			if(currentRoad.roadType == 0d) return false;            
			        
			bool custRoadConnect = false; //does either road have a custom connection

            if(otherRoad.startPrefabScript != null)
                if(otherRoad.startPrefabScript.isCustomPrefab) custRoadConnect = true;
                
            if(otherRoad.endPrefabScript != null)
                if(otherRoad.endPrefabScript.isCustomPrefab) custRoadConnect = true;
                        
            Vector3 markerDir;
            // Both branches give a direction pointing from the selected end into the road: from
            // point 0 to point 1 at the start, and from the last point to the one before it at the
            // end. leftTest lies 100 units along that direction from the selected marker.
            if(scr.OCQQOOQCDQ == 0)
	            markerDir = (scr.OQODDCQDQQ.soSplinePoints[1] - scr.OQODDCQDQQ.soSplinePoints[0]).normalized;
            else
            	markerDir = (scr.OQODDCQDQQ.soSplinePoints[scr.OQODDCQDQQ.soSplinePoints.Count-2] - scr.OQODDCQDQQ.soSplinePoints[scr.OQODDCQDQQ.soSplinePoints.Count-1]).normalized;
            
            Vector3 leftTest = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position + (markerDir * 100f);
	            
		    // Clamps el so that el and el+1 are both valid spline indexes away from the ends.
		    // Example: with 5 points, el 0 becomes 1 and el 4 becomes 3, which uses points 3 and
		    // 4. leftright then records which side of that otherRoad segment leftTest falls on.
		    if(el == 0) el = 1;
            if(el == otherRoad.soSplinePoints.Count -1) el = otherRoad.soSplinePoints.Count - 2;

	        int leftright = 0;
            if(ERNetworkTools.ODQDOOOOOO(otherRoad.soSplinePoints[el+1], otherRoad.soSplinePoints[el], leftTest))
                leftright = 1; //right
                
                                                 
            List<ERCrossingPrefabs> prefList = new List<ERCrossingPrefabs>();
            bool preferredPrefabMatch = true; //if the previered connection exists, this should be true.
            
            if(currentRoad != otherRoad){
                bool playingFlag = false;
                bool ridingFlag = false;
                // Adding otherRoad to the selection is skipped in check-only mode.
                if(!rFlag) EREditorUtility.AddRoadToSelected(ref scr.selectedObjects, otherRoad, 0, ref playingFlag, ref ridingFlag);
	            
	            if(!(currentRoad.roadType == otherRoad.roadType)){
	                //NOT SAME ROAD TYPE
					prefList = OQDOQCCCCO(dynPrefabs, custPrefabs, otherRoad, currentRoad, ref index1, ref index2, ref target, 3, leftright);
					if(prefList.Count == 0) return false; //if no prefab then stop
					prefab = prefList[0];
                }else{
                    //SAME ROAD TYPE
                    prefList = OQDOQCCCCO(dynPrefabs, custPrefabs, otherRoad, currentRoad, ref index1, ref index2, ref target, 3, leftright);
					if(prefList.Count == 0) return false; //if no prefab then stop	                			
					prefab = prefList[0];
                }
                
            }else{ //Adding the connection to the same road          
	            prefList = OQDOQCCCCO(dynPrefabs, custPrefabs, otherRoad, currentRoad, ref index1, ref index2, ref target, 3, leftright);
				if(prefList.Count < 2) return false; //if no second prefab then stop                
				//must take the second entry as the first entry with be the one.
				prefab = prefList[1]; //second prefab
            }
            
            // index1 and index2 are recomputed for the chosen prefab against otherRoad with a
            // match count of 0, while target still comes from the candidate search.
            ERConnectionsEditor.GetConnectionIndexes(ref index1, ref index2, prefab, otherRoad, 0);
	               
            if(!preferredPrefabMatch || index1 == -1 || target == -1) return false;
	                        
	        // The road width plus 10 is the snap distance: a marker of otherRoad closer to pos
	        // than this is reused instead of adding a new one.
	        float roadWidth = currentRoad.roadWidth + 10f;       
	            
	        int myNode = scr.OCQQOOQCDQ;        
	        
			int insertIndex = 0; //marker index for insertion            
			
			bool duplicateRoad = false;
			if(currentRoad == otherRoad) duplicateRoad = true;
			otherRoad.OCCDODCCQD(pos, ref insertIndex, scr.OCQQOOQCDQ, duplicateRoad);

			// insertIndex must be at least 1, so that the markers on both sides (insertIndex-1 and
			// insertIndex) exist for the distance checks.
			if(insertIndex <= 0) return false;
			
			float node_1_dist = Vector3.Distance(pos, otherRoad.markersExt[insertIndex-1].position);
            float node_2_dist = Vector3.Distance(pos, otherRoad.markersExt[insertIndex].position);
                               
            // The check-only path applies the same snapping without moving any marker. It rejects
            // the start of otherRoad when that start holds a prefab, and rejects its last marker
            // when that end holds a prefab and pos is within snap distance of it.
            if(rFlag){            
                if(node_1_dist < node_2_dist && node_1_dist < roadWidth){
                    insertIndex -= 1;
                }
                
                if(insertIndex == 0 && otherRoad.startPrefabScript != null){
                    return false;
                }else if(insertIndex == otherRoad.markersExt.Count-1 && otherRoad.endPrefabScript != null){
                    if(node_2_dist < roadWidth){
                        return false;
                    }
                }
                return true;
            }else{

                // Snaps to the nearer marker by moving it to pos, unless that marker is an end
                // holding a prefab. When neither marker is within range, a new marker is inserted
                // at pos and its index is used.
                Undo.RegisterCompleteObjectUndo(otherRoad, "Attach Connection");
                        
	            if(node_1_dist < node_2_dist && node_1_dist < roadWidth){
	                
	                insertIndex -= 1;
	                if(insertIndex != 0 || otherRoad.startPrefabScript == null){
	                    Undo.RecordObject(otherRoad.markersExt[insertIndex], "Split Road");
		                otherRoad.markersExt[insertIndex].position = pos;
		            }
		        }else{		        	
		        	if(node_2_dist < roadWidth){
		        		if(insertIndex != otherRoad.markersExt.Count-1 || otherRoad.endPrefabScript == null){
		        			Undo.RecordObject(otherRoad.markersExt[insertIndex], "Split Road");
			                otherRoad.markersExt[insertIndex].position = pos;
				        }
				    }else{
				        otherRoad.nodeWithinRange = -1; //fix the mouse being over a spot where it should not apply.
				        insertIndex = otherRoad.ODCOOOQQCD(pos);
		            }
		        }
		        
																				                
	            // Connections are refused on an end of otherRoad that already has a prefab, even
	            // when no marker was moved.
	            if(insertIndex == 0 && otherRoad.startPrefabScript != null){
	                return false;
	            }else if(insertIndex == otherRoad.markersExt.Count-1 && otherRoad.endPrefabScript != null){
                    return false;
	            }else{

		        	// Orders index1 and index2 by leftright; at the start of otherRoad, both
		        	// become index2.
		        	OQOQQCOCOO(prefab, ref index1, ref index2, target, leftright);
		        	
		        	if(insertIndex == 0){ //backwards joint if the start                      
		                index1 = index2;
		            }
		
		            ERCrossingPrefabs resultantPrefab = null;
		
		            ERConnectionsEditor.InsertConnection(currentRoad.baseScript, otherRoad, insertIndex, ref resultantPrefab, index1, index2, prefab, roadWidth);
		            
		            // On success, the new prefab becomes the base script's selection, the road
		            // selection is cleared and the toolbar returns to 0. The prefab is also added
		            // to OCODQODCOO.prefabScripts and its creation joins the undo group; a null
		            // result logs an error and returns false.
		            if(resultantPrefab != null){ //resultant prefab is new attached prefab
		                currentRoad.baseScript.ODCDOCDCCOScript = resultantPrefab;
		                currentRoad.baseScript.OQODDCQDQQ = null;
		                currentRoad.baseScript.toolbarInt = 0;
		                OCODQODCOO.prefabScripts.Add(resultantPrefab);
			            Undo.RegisterCreatedObjectUndo(resultantPrefab.gameObject, "Attach Connection");
			
						EREditorUtility.UpdateSideObjectsInScene(scr);   
		            }else{
		                Debug.LogError("EasyRoads3Dv3: The selected connection prefab could not be attached");
		                return false;
		            }
		
		
		            // When the connection is made on the selected road itself and the end was not
		            // its start, the end to connect becomes the last marker of the road attached
		            // at element index2 of the new prefab.
		            if(currentRoad == otherRoad && myNode != 0){
		                currentRoad = resultantPrefab.crossingElements[index2].connectedRoad;
		                myNode = currentRoad.markersExt.Count-1;
		            }
		                    
		            // The target element's template centre is converted to world space through the
		            // new prefab's transform, giving the point the selected road end is joined to.
		            Vector3 newCenter = prefab.crossingElements[target].tmpCenterPoint;
			        newCenter = resultantPrefab.transform.TransformPoint(newCenter);
		            
		            currentRoad.nodeWithinRange = myNode; //which node of the base road is connected to the attachement
		            
		            // The two calls differ only in the flags, which depend on whether the start
		            // (marker 0) or the end is being connected.
		            if(myNode == 0)
		            	ERRoadUtility.OCQOCCQQOO(currentRoad, newCenter, resultantPrefab, target, true, true, false);
		           	else
		           		ERRoadUtility.OCQOCCQQOO(currentRoad, newCenter, resultantPrefab, target, false, false, false);
		           		           
			    	EREditorUtility.UpdateSideObjectsInScene(scr);   
		            return true;			
	            }
	            
	        }//rflag bool		
		}		
		
		
						
		/// <summary>
		/// Builds the ranked list of connection prefabs that fit targetRoad and have a further
		/// element for selectedRoad's road type. The ref outputs hold index1, index2 and target of
		/// the last prefab accepted, which need not be the first in the list.
		/// </summary>
		public static List<ERCrossingPrefabs> OQDOQCCCCO(ERCrossingPrefabs[] dynprefabs, ERCrossingPrefabs[] custprefabs, ERModularRoad targetRoad, 
			ERModularRoad selectedRoad, ref int index1, ref int index2, ref int target, int preferredConnectionCount, int leftright){
			
			int reqMatchCount = 0;
			
            double markerPreferredPrefab = 0;
            
            // With a start prefab (or, failing that, an end prefab) present, the required match
            // count stays 0 only when that prefab is not custom and targetRoad is the selected
            // road; in every other case it is targetRoad's shape match count. That prefab's id
            // becomes the preferred id either way.
            if(targetRoad.startPrefabScript != null){
                if(targetRoad.startPrefabScript.isCustomPrefab){
	                reqMatchCount = targetRoad.roadShapeMatchCount;
                }else if(targetRoad == selectedRoad){            
                    markerPreferredPrefab = targetRoad.startPrefabScript.prefabId; //use the current one as preferred just incase of duplcation;
                }else{
                    reqMatchCount = targetRoad.roadShapeMatchCount;
                }
                markerPreferredPrefab = targetRoad.startPrefabScript.prefabId; //selected prefab if any
            }else if(targetRoad.endPrefabScript != null){
                if(targetRoad.endPrefabScript.isCustomPrefab){
	                reqMatchCount = targetRoad.roadShapeMatchCount;
                }else if(targetRoad == selectedRoad){            
                    markerPreferredPrefab = targetRoad.endPrefabScript.prefabId;
                }else{
                    reqMatchCount = targetRoad.roadShapeMatchCount;
                }                
                markerPreferredPrefab = targetRoad.endPrefabScript.prefabId;				          
	        }
	        
	        
	        // A custom road always requires its shape match count.
	        if(targetRoad.isCustomRoad)
	        	reqMatchCount = targetRoad.roadShapeMatchCount;
	        	            	        		        
	        bool isPreferredConnectionCountSet = false;
	        List<ERCrossingPrefabs> prefabs = new List<ERCrossingPrefabs>();
       		        
	        foreach(ERCrossingPrefabs ecp in dynprefabs){
	            int tempIndex1 = -1;
	            int tempIndex2 = -1;
				ERConnectionsEditor.GetConnectionIndexes(ref tempIndex1, ref tempIndex2, ecp, targetRoad, reqMatchCount);
				
				if(tempIndex1 == -1) continue;
				
	            int connections = 0;
				int targ = ODCODQDDCO(tempIndex1, tempIndex2, ecp, selectedRoad, ref connections);
				
				if(targ == -1) continue;
				index1 = tempIndex1;
				index2 = tempIndex2;
				target = targ;
				
				// A prefab goes to the front when it has preferredConnectionCount used elements or
				// has the preferred id, until one with both has been seen; after that, prefabs are
				// appended. Example with a preferred count of 3: A (3 used), B (3, preferred id)
				// and C (3) give [A], then [B, A] with the flag set, then [B, A, C]. If B had 4
				// used elements, the flag would stay unset and the result would be [C, B, A].
				if((connections == preferredConnectionCount || markerPreferredPrefab == ecp.prefabId) && !isPreferredConnectionCountSet)
					prefabs.Insert(0, ecp);
				else
					prefabs.Add(ecp);
					
                if(markerPreferredPrefab == ecp.prefabId){
				    if(connections == preferredConnectionCount){
						isPreferredConnectionCountSet = true;
					}
				}
				
	        }
	        
            
	        // Custom prefabs always match on targetRoad's shape match count. Whenever their used
	        // element count equals preferredConnectionCount, they go to the front, ahead of any
	        // dynamic prefab already in the list.
	        foreach(ERCrossingPrefabs ecp in custprefabs){ //for each custom prefab
	            int tempIndex1 = -1;
	            int tempIndex2 = -1;
				ERConnectionsEditor.GetConnectionIndexes(ref tempIndex1, ref tempIndex2, ecp, targetRoad, targetRoad.roadShapeMatchCount);
				
				if(tempIndex1 == -1) continue;
				
	            int connections = 0;
				int targ = ODCODQDDCO(tempIndex1, tempIndex2, ecp, selectedRoad, ref connections);
				
				if(targ == -1) continue;
				index1 = tempIndex1;
				index2 = tempIndex2;
				target = targ;
				
                if(connections == preferredConnectionCount){
					prefabs.Insert(0, ecp);
				}else{
					prefabs.Add(ecp);
				}

	        }

	        
	        return prefabs;
		}
		
		/// <summary>
		/// Returns the last element index, other than index1 and index2, whose road type equals the
		/// road's and whose centre point is set, or -1 when there is none. connections grows by the
		/// number of elements with a nonzero centre point, so callers start it at 0. Example:
		/// centres set on elements 0, 1 and 2 but not 3 add 3.
		/// </summary>
		public static int ODCODQDDCO(int index1, int index2, ERCrossingPrefabs prefab, ERModularRoad road, ref int connections){	        
	        int target = -1;
	        for(int i=0; i < prefab.crossingElements.Count; i++){
	            //if is the correct road type                
	            if(prefab.crossingElements[i].roadType == road.roadType &&
		            prefab.crossingElements[i].centerPoint != Vector3.zero &&
		            i != index1 && i != index2){	                		
		            target = i;
	            }
	            
	            if(prefab.crossingElements[i].centerPoint != Vector3.zero) connections += 1;

	        }
	        return target;
		}
		
		
		/// <summary>
		/// Swaps index1 and index2 so that the pair's order agrees with leftright. When
		/// ERNetworkTools.ODQDOOOOOO is true for the (index2, index1, target) centres, leftright 0
		/// swaps; when it is false, leftright 1 swaps. Example: a true result with leftright 1
		/// keeps the order.
		/// </summary>
		public static void OQOQQCOCOO(ERCrossingPrefabs prefab, ref int index1, ref int index2, int target, int leftright){
		    int temp;
		    if(ERNetworkTools.ODQDOOOOOO(prefab.crossingElements[index2].centerPoint, prefab.crossingElements[index1].centerPoint, prefab.crossingElements[target].centerPoint)){
				//index1 should be right
				if(leftright == 0){
				    //left
				    temp = index1;
				    index1 = index2;
				    index2 = temp;
				}
            }else{
                //index2 should be right
				if(leftright == 1){
				    //right
				    temp = index1;
				    index1 = index2;
				    index2 = temp;
				}
            }
            	            
		}
	        
	}
}
