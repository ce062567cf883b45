/*
 * Static editor helpers for a road network: rebuilding terrain and side objects, generating
 * lightmap UVs, exporting road meshes as Wavefront OBJ text, syncing side object definitions with
 * a log prefab under Resources, storing scene meshes as assets, and handling marker selection and
 * bridge alignment. BuildTerrain runs two passes through ERTerrainBuilder, then rebuilds side
 * objects and ends with PreserveTerrainContours. Each export entry point fills per-material slot
 * lists through ODDDQDCDDQ and ODOCCCCODD; the list-taking ExportRoadNetwork turns them into text,
 * numbering vertices with the static counter hz, and WriteObj saves the result. ODQCDDDQQD and
 * ODOOQQOCQO match side objects by id and copy the newer timestamp.
 */
using UnityEngine;
using UnityEditor;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    public class EREditorUtility : MonoBehaviour
    {

        #region meshAssets

        /// <summary>
        /// Running count of OBJ vertex lines written. OODOOCCCDQ and ODDCCDDCQD add one per vertex,
        /// and ExportRoadNetwork resets it to 0 at the start of each file. Face indices for later
        /// groups are offset from this count, so they point past every vertex written before them.
        /// </summary>
        static int hz = 0;

        #endregion

        /// <summary>
        /// Coroutine that redraws the terrain progress bar for as long as scr.progressFlag is true,
        /// yielding a one-second WaitForSeconds between redraws. It shows scr.progressTerrain as a
        /// 1-based number out of all, and progressStatus / progressMax as the fraction.
        /// BuildTerrain sets the flag for its per-terrain pass and clears it afterward, and the
        /// loop ends on the first check after that.
        /// </summary>
        private static IEnumerator Progress(EasyRoads3Dv3.ERModularBase scr, int all)
        {
            while (scr.progressFlag)
            {
                Debug.Log("proghress update");

                EditorUtility.DisplayProgressBar("Updating Terrain Object(s)", "Processing Terrain " + (scr.progressTerrain + 1) + " of " + all, scr.progressStatus / scr.progressMax);

                yield return new WaitForSeconds(1);
            }
        }


        /**
		 * Update the terrain object
		 * */
        public static void BuildTerrain(EasyRoads3Dv3.ERModularBase scr, OCODQODCOO eScr)
        {
            // Collects the terrains to rebuild. A nonzero scr.selectedTerrain picks that single
            // entry of scr.terrainObjects, kept only if it has terrainData. Zero means every
            // non-null entry with terrainData, so the entry at index 0 can never be chosen on its
            // own. Example: with three terrains and selectedTerrain 2, only the third terrain is
            // rebuilt.
            List<Terrain> terrainArray = new List<Terrain>();
            if (scr.selectedTerrain != 0)
            {
                if (scr.terrainObjects[scr.selectedTerrain].terrainData != null)
                {
                    terrainArray.Add(scr.terrainObjects[scr.selectedTerrain]);
                }
            }
            else
            {
                foreach (Terrain terrain in scr.terrainObjects)
                {
                    if (terrain != null)
                    {
                        if (terrain.terrainData != null)
                        {
                            terrainArray.Add(terrain);
                        }
                    }
                }
            }

            // isInBuildMode is set before any work starts, and nothing in this method sets it
            // back.
            scr.isInBuildMode = true;

            float alphaScale;
            int terrainNumber = 0;

            // The shared bounds start inverted at plus and minus 100000, so the first pass can
            // only lower the minimums and raise the maximums. Pass 1 updates them by ref, and pass
            // 2 reads the final values for every terrain.
            ERTerrainBuilder.minx = 100000;
            ERTerrainBuilder.minz = 100000;
            ERTerrainBuilder.maxx = -100000;
            ERTerrainBuilder.maxz = -100000;

            // The cleanup after pass 2 walks these lists, so emptying them first limits it to
            // objects gathered during this run.
            scr.surfaceObjects.Clear();
            ERTerrainBuilder.surfaceObjects.Clear();
            ERTerrainBuilder.treeObjects.Clear();
            ERTerrainBuilder.detailObjects.Clear();
            scr.soSplatmapObjects.Clear();

            EasyRoads3Dv3.ERTerrain[] terrains = FindObjectsOfType(typeof(EasyRoads3Dv3.ERTerrain)) as EasyRoads3Dv3.ERTerrain[];


            // With no usable terrain the method returns here, after isInBuildMode has already been
            // set and the lists already cleared.
            if (terrainArray.Count == 0) return;
            /*pass 1 gets min and max info */
            if (terrainArray[0].terrainData.size.x > terrainArray[0].terrainData.size.z)
            {
                // alphaScale is the world size of one splatmap texel along the longer side of the
                // first terrain; only terrainArray[0] is measured. Example: a 1000 x 500 terrain
                // with alphamap resolution 512 gives 1000 / 512, about 1.95 units per texel.
                alphaScale = terrainArray[0].terrainData.size.x / terrainArray[0].terrainData.alphamapResolution;
            }
            else
            {
                alphaScale = terrainArray[0].terrainData.size.z / terrainArray[0].terrainData.alphamapResolution;
            }

            // Pass 1: the four bounds are ERTerrainBuilder's own static fields and are also passed
            // to it by ref, so they end up holding the results.
            ERTerrainBuilder.OQDCDQOOCO(scr, ref ERTerrainBuilder.minx, ref ERTerrainBuilder.minz, ref ERTerrainBuilder.maxx, ref ERTerrainBuilder.maxz, alphaScale);

            /*pass 2, create a mesh for each terrain */
            terrainNumber = 0;
            // progressFlag is true only for the per-terrain loop and is cleared right after it;
            // this is the condition the Progress coroutine polls.
            scr.progressFlag = true;

            foreach (Terrain terrain in terrainArray)
            {
                // A terrain without an ERTerrain component is warned about and skipped, but
                // terrainNumber still advances, so the progress numbering follows terrainArray
                // positions.
                ERTerrain middleMan = terrain.gameObject.GetComponent<ERTerrain>();
                if (middleMan != null)
                {
                    scr.progressTerrain = terrainNumber;
                    // progressTerrain holds the 0-based index of the current terrain, and the four
                    // update flags on its ERTerrain are cleared before the builder runs for it.
                    middleMan.heightmapFlag = false;
                    middleMan.splatmapFlag = false;
                    middleMan.treeFlag = false;
                    middleMan.detailFlag = false;

                    // The fraction is the number of terrains already finished over the total. With
                    // 4 terrains the bar shows 0, 0.25, 0.5 and 0.75 as each one starts.
                    EditorUtility.DisplayProgressBar("Updating Terrain Object(s)",
                        "Processing Terrain " + (terrainNumber + 1) + " of " + terrainArray.Count,
                        (terrainNumber * 1.0f) / ((terrainArray.Count) * 1.0f));

                    // Pass 2 gets the bounds from pass 1 by value, so every terrain is built
                    // against the same extents.
                    ERTerrainBuilder.OQDQOOODOO(scr, middleMan, terrain, ERTerrainBuilder.minx, ERTerrainBuilder.maxx, ERTerrainBuilder.minz, ERTerrainBuilder.maxz);
                }
                else
                {
                    Debug.LogWarning("ER terrain script missing on terrain object: " + terrain);
                }

                terrainNumber++;
            }
            scr.progressFlag = false;

            EditorUtility.DisplayProgressBar("Cleaning up unused objects",
                "Processing...", 0.0f);

            // Surface objects gathered by the builder are only deactivated. Tree, detail and side
            // object splatmap objects are destroyed, and null entries in those three lists are
            // skipped.
            foreach (GameObject surface in ERTerrainBuilder.surfaceObjects)
            {
                surface.SetActive(false);
            }
            foreach (GameObject obj in ERTerrainBuilder.treeObjects)
            {
                GameObject temp = (GameObject)obj;
                if (temp != null)
                    DestroyImmediate(temp);
            }
            foreach (GameObject obj in ERTerrainBuilder.detailObjects)
            {
                GameObject temp = (GameObject)obj;
                if (temp != null)
                    DestroyImmediate(temp);
            }

            foreach (GameObject obj in scr.soSplatmapObjects)
            {
                GameObject temp = (GameObject)obj;
                if (temp != null)
                    DestroyImmediate(temp);
            }

            /* side object mesh for splatmap update fix */

            ERSideObjectInstance[] SO_Scripts = ((GameObject)scr.gameObject).GetComponentsInChildren<ERSideObjectInstance>();

            // With side object trees enabled, the addedTrees record of every ERTerrain in the
            // scene is emptied first, so the loop below refills it only from the current side
            // object children.
            if (scr.soTrees)
            {
                EasyRoads3Dv3.ERTerrain[] t = FindObjectsOfType(typeof(EasyRoads3Dv3.ERTerrain)) as EasyRoads3Dv3.ERTerrain[];
                foreach (EasyRoads3Dv3.ERTerrain terrainS in t)
                {
                    terrainS.addedTrees.Clear();
                }
            }


            EditorUtility.DisplayProgressBar("Updating Side Objects",
                "Processing...", 0.0f);

            // prevents ERROR list from appearing on every RBTS
            List<string> errorsList = new List<string>();
            // so_name is set before each try so the catch can still report a name when the
            // instance itself has been destroyed.
            string so_name = "";

            // Each side object instance under this network is rebuilt inside its own try, so a
            // failing instance is logged and the loop moves on to the next one. buildFlag is
            // cleared on every instance first.
            foreach (ERSideObjectInstance ERSideObjectInstance in SO_Scripts)
            {
                ERSideObjectInstance scr_so = (ERSideObjectInstance)ERSideObjectInstance;
                scr_so.buildFlag = false;
                so_name = ((UnityEngine.Object)scr_so).name;
                try
                {

                    if (scr_so.so != null)
                    {
                        // Tree branch: taken when the side object has a nonzero terrainTree and
                        // scr.soTrees is on. The instance's children are turned into terrain tree
                        // instances instead of staying as scene objects.
                        if ((scr_so.so.terrainTree != 0) && (scr.soTrees))
                        {

                            // terrain_memory and prev_valid_index cache the previous child's
                            // terrain and whether the prefab was found on it. The prototype lookup
                            // therefore runs only when the terrain changes between consecutive
                            // children. When it does not change, terrainIndex also carries over
                            // from the previous child.
                            Terrain terrain_memory = null;
                            bool valid_index = true;
                            bool prev_valid_index = true;
                            int terrainIndex = 0;




                            // Unless scr.buildSOinEditMode is set, the side object is rebuilt
                            // first, but only if the parent road lists it as an active side
                            // object. Otherwise a warning is logged and the existing children are
                            // used as they are.
                            if (!scr.buildSOinEditMode)
                            {
                                ERModularRoad road = ((Transform)scr_so.transform.parent).GetComponent<ERModularRoad>();
                                bool foundIt = false;
                                for (int i = 0; i < road.soDataExt.Count; i++)
                                {
                                    if (road.soDataExt[i].sideObject.id == scr_so.so.id && road.soDataExt[i].active)
                                    {
                                        foundIt = true;
                                        break;
                                    }
                                }

                                if (foundIt)
                                {
                                    ERSideObjectBuilder.OCCDOQCQDO(scr, road, scr_so.so);
                                }
                                else Debug.LogWarning("EasyRoads3Dv3 warning: the side object " + scr_so.so.name + " (game object ) exists while this side object is currently not active for this road: road name: " + road.gameObject.name);
                            }




                            // childs is rebuilt from scratch: every child transform is added to
                            // it, whether or not it becomes a tree instance.
                            scr_so.childs.Clear();

                            foreach (Transform tree in ((Transform)scr_so.transform))
                            {

                                // ODCDCQDQOO is called with the child's world position right
                                // before scr.activeTerrain is read. The rest of this iteration
                                // treats scr.activeTerrain as the terrain that receives the tree.
                                scr.ODCDCQDQOO(tree.position);
                                if (scr.activeTerrain == terrain_memory)
                                {
                                    valid_index = prev_valid_index;
                                }
                                else
                                {
                                    // The tree prototype is looked up by prefab reference on the
                                    // new terrain. If it is missing, this child is marked invalid
                                    // and one deduplicated error message is queued; the messages
                                    // are logged after the loop.
                                    terrainIndex = CheckTreeIndex(scr_so.so.terrainTree - 1, scr_so.so.sourceObject, scr.activeTerrain);
                                    if (terrainIndex == -1)
                                    {
                                        valid_index = false;
                                        CheckErrorList(ref errorsList, scr_so.so.sourceObject, scr.activeTerrain.name, scr_so.so.name);
                                    }
                                    else
                                        valid_index = true;
                                }

                                scr_so.childs.Add(((Component)tree).gameObject);
                                if (valid_index)
                                {
                                    TreeInstance instance = new TreeInstance();
                                    instance.prototypeIndex = terrainIndex;
                                    // The position is stored as a fraction of the terrain size on
                                    // each axis, measured from the terrain's origin. Example: a
                                    // terrain at (0, 0, 0) with size (1000, 600, 1000) and a child
                                    // at (250, 30, 750) gives (0.25, 0.05, 0.75).
                                    Vector3 position = tree.position - scr.activeTerrain.gameObject.transform.position;
                                    position = new Vector3(position.x / scr.activeTerrain.terrainData.size.x,
                                                           position.y / scr.activeTerrain.terrainData.size.y,
                                                           position.z / scr.activeTerrain.terrainData.size.z);
                                    instance.position = position;
                                    // The width comes from the child's local x scale and the
                                    // height from its local z scale; color and lightmapColor are
                                    // fixed values.
                                    instance.widthScale = tree.localScale.x;
                                    instance.heightScale = tree.localScale.z;
                                    instance.color = new Color(0.698f, 0.698f, 0.698f, 1.0f);
                                    instance.lightmapColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                                    // Each instance is added to the terrain and also recorded as
                                    // an ERTreeInstance in that terrain's ERTerrain.addedTrees,
                                    // the list that was cleared before this loop.
                                    scr.activeTerrain.AddTreeInstance(instance);


                                    scr.activeTerrain.GetComponent<EasyRoads3Dv3.ERTerrain>().addedTrees.Add(new ERTreeInstance(instance));
                                }

                                // The cache is updated for the next child. The child object is
                                // then deactivated whether or not a tree was added for it.
                                terrain_memory = scr.activeTerrain;
                                prev_valid_index = valid_index;
                                ((Component)tree).gameObject.SetActive(false);
                            }
                        }
                        else
                        {

                            // Mesh branch: the parent transform must carry the ERModularRoad. A
                            // missing parent or component throws, and the catch below reports it.
                            ERModularRoad road = ((Transform)scr_so.transform.parent).GetComponent<ERModularRoad>();

                            bool proceed = true;
                            // With scr.selectedRoadsOnly set, only instances whose road appears in
                            // scr.selectedObjects are processed; instances on other roads are left
                            // unchanged.
                            if (scr.selectedRoadsOnly)
                            {
                                proceed = false;
                                for (int i = 0; i < scr.selectedObjects.Count; i++)
                                {
                                    if (scr.selectedObjects[i].roadScr == road)
                                    {
                                        proceed = true;
                                        break;
                                    }
                                }
                            }

                            if (proceed)
                            {

                                // The rebuild requires the road to hold an active soDataExt entry
                                // with the same side object id.
                                bool foundIt = false;
                                for (int i = 0; i < road.soDataExt.Count; i++)
                                {
                                    if (road.soDataExt[i].sideObject.id == scr_so.so.id && road.soDataExt[i].active)
                                    {
                                        foundIt = true;
                                        break;
                                    }
                                }


                                // objectType 1 instances that neither snap to terrain nor use
                                // align 1 are not rebuilt. When indentController is set,
                                // ERSideObjectUtility.OQOQCODOOC still runs for them.
                                bool dont = false;
                                if (scr_so.so.objectType == 1)
                                {
                                    if (scr_so.so.snapToTerrain == false && scr_so.so.align != 1)
                                    {
                                        dont = true;

                                        if (scr_so.so.indentController)
                                        {
                                            ERSideObjectUtility.OQOQCODOOC(scr, scr_so.so, ((Component)scr_so).gameObject);
                                        }
                                    }
                                }

                                if (foundIt && !dont)
                                {
                                    // The instance is rebuilt by ERSideObjectBuilder.ODCCQDQODD
                                    // followed by OCCDOQCQDO, both called with this road and side
                                    // object.
                                    ERSideObjectBuilder.ODCCQDQODD(scr, road, scr_so.so);

                                    ERSideObjectBuilder.OCCDOQCQDO(scr, road, scr_so.so);


                                    if (scr_so != null)
                                    {
                                        // Mesh post-processing applies only to objectType above 0
                                        // or combined side objects. A MeshFilter on the instance
                                        // itself is processed in place. Otherwise each child that
                                        // has a mesh and an enabled MeshRenderer is processed.
                                        if ((scr_so.so.objectType > 0) || scr_so.so.combine)
                                        {
                                            if (((Component)scr_so).gameObject.GetComponent<MeshFilter>())
                                            {
                                                Mesh mesh = ((Component)scr_so).gameObject.GetComponent<MeshFilter>().sharedMesh;
                                                if (mesh != null)
                                                {
                                                    // When lightmap UVs are requested, the instance is
                                                    // marked static and a secondary UV set is generated.
                                                    // Meshes of objectType 1 and higher then go through
                                                    // ERRoadTools.OQQQODDQQD.
                                                    if (scr.doLightmapUVs)
                                                    {
                                                        if (mesh != null)
                                                        {
                                                            ((Component)scr_so).gameObject.isStatic = true;
                                                            UnityEditor.Unwrapping.GenerateSecondaryUVSet(mesh);
                                                        }
                                                    }

                                                    if (mesh != null)
                                                    {
                                                        if (scr_so.so != null)
                                                        {
                                                            if (scr_so.so.objectType >= 1)
                                                                ERRoadTools.OQQQODDQQD(mesh);
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                foreach (Transform tree in ((Transform)scr_so.transform))
                                                {

                                                    if (((Component)tree).GetComponent<MeshFilter>())
                                                    {
                                                        if (((Component)tree).GetComponent<MeshRenderer>())
                                                        {
                                                            Mesh mesh = ((Component)tree).GetComponent<MeshFilter>().sharedMesh;
                                                            if (mesh != null && ((Component)tree).GetComponent<MeshRenderer>().enabled)
                                                            {

                                                                // For a child mesh, after the UV set is generated
                                                                // the mesh is copied and the original destroyed. The
                                                                // filter and collider are then pointed at the copy,
                                                                // so nothing keeps a reference to the destroyed
                                                                // mesh. isStatic is set on the instance object, not
                                                                // on the child. Only objectType 1 child meshes go
                                                                // through OQQQODDQQD.
                                                                if (scr.doLightmapUVs)
                                                                {
                                                                    if (mesh != null)
                                                                    {
                                                                        ((Component)scr_so).gameObject.isStatic = true;
                                                                        UnityEditor.Unwrapping.GenerateSecondaryUVSet(mesh);

                                                                        Mesh t_mesh;
                                                                        t_mesh = (Mesh)Instantiate(mesh);
                                                                        t_mesh.name = "";
                                                                        DestroyImmediate(mesh);
                                                                        ((Component)tree).GetComponent<MeshFilter>().sharedMesh = t_mesh;
                                                                        if (((Component)tree).GetComponent<MeshCollider>())
                                                                            ((Component)tree).GetComponent<MeshCollider>().sharedMesh = t_mesh;
                                                                        mesh = t_mesh;
                                                                    }
                                                                }

                                                                if (mesh != null)
                                                                {
                                                                    if (scr_so.so != null)
                                                                    {
                                                                        if (scr_so.so.objectType == 1)
                                                                            ERRoadTools.OQQQODDQQD(mesh);
                                                                    }
                                                                }
                                                            }
                                                        }



                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                                else
                                {
                                    // An instance skipped by the dont rule logs nothing; only a
                                    // missing active entry produces the warning.
                                    if (!foundIt)
                                        Debug.LogWarning("EasyRoads3Dv3 warning: the side object " + scr_so.so.name + " (game object ) exists while this side object is currently not active for this road: road name: " + road.gameObject.name);
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // The catch names the parent road object when the instance still has a parent.
                    // With no instance at all, so_name from before the try is used in the message.
                    string object_name = "[none]";
                    if (scr_so != null)
                    {
                        if (scr_so.transform != null)
                        {
                            if (scr_so.transform.parent != null)
                            {
                                object_name = ((Component)scr_so.transform.parent).name;
                            }
                        }
                        else
                        {
                            object_name = ((UnityEngine.Object)scr_so).name;
                        }
                        Debug.LogError("EasyRoads3Dv3: Rebuilding side object " + ((Component)scr_so).gameObject.name + " on object " + object_name + " failed, please report!");
                    }
                    else
                    {

                        Debug.LogError("EasyRoads3Dv3: Rebuilding side object failed" +
                            " side object instance has been destroyed, please report! " + so_name);
                    }

                }
            }

            // Missing tree prototype errors are logged only now, once per distinct message, after
            // every instance has been processed.
            if (errorsList.Count > 0)

                for (int i = 0; i < errorsList.Count; i++)

                    Debug.LogError(errorsList[i]);

            // The deformation list is refilled from the same instances. objectType 1 side objects
            // flagged as deformation objects are collected on eScr and deactivated.
            eScr.soDeformationObjects.Clear();

            foreach (EasyRoads3Dv3.ERSideObjectInstance ERSideObjectInstance in SO_Scripts)
            {
                EasyRoads3Dv3.ERSideObjectInstance scr_so = (EasyRoads3Dv3.ERSideObjectInstance)ERSideObjectInstance;


                if (scr_so.so != null)
                {
                    if (scr_so.so.deformationObject && scr_so.so.objectType == 1)
                    {
                        eScr.soDeformationObjects.Add(((Component)scr_so).gameObject);
                        ((Component)scr_so).gameObject.SetActive(false);
                    }
                }
            }


            /* lightmapping*/

            if (scr.doLightmapUVs)
            {
                // The crossing pass skips custom prefabs and objects without a mesh. Each
                // remaining crossing mesh gets adjusted tangents and a secondary UV set, and is
                // then swapped for a copy while the original is destroyed.
                EditorUtility.DisplayProgressBar("Generating Lightmap UVs",
                    "Processing...", 0.0f);

                EasyRoads3Dv3.ERCrossingPrefabs[] prefabScripts = ((GameObject)scr.gameObject).GetComponentsInChildren<EasyRoads3Dv3.ERCrossingPrefabs>();
                foreach (EasyRoads3Dv3.ERCrossingPrefabs prefab in prefabScripts)
                {
                    if (!prefab.isCustomPrefab)
                    {
                        if (((Component)prefab).gameObject.GetComponent<MeshFilter>() != null)
                        {
                            if (((Component)prefab).gameObject.GetComponent<MeshFilter>().sharedMesh != null)
                            {

                                Mesh mesh = ((Component)prefab).gameObject.GetComponent<MeshFilter>().sharedMesh;
                                // The tangents are replaced before the UV set is generated and
                                // before the mesh is copied, so the copy carries the adjusted
                                // tangents.
                                mesh.tangents = EasyRoads3Dv3.ERSideWalkVecs.AdjustSidewalkTangents(null, mesh.tangents);

                                if (scr.doLightmapUVs)
                                {
                                    try
                                    {
                                        UnityEditor.Unwrapping.GenerateSecondaryUVSet(mesh);
                                        ((Component)prefab).gameObject.isStatic = true;
                                        // lightmapAdjusted is set only after
                                        // GenerateSecondaryUVSet has returned without throwing.
                                        // Any exception in this block skips the rest of it and
                                        // logs the crossing's name.
                                        prefab.lightmapAdjusted = true;
                                        Mesh t_mesh;
                                        t_mesh = (Mesh)Instantiate(mesh);
                                        t_mesh.name = "";
                                        DestroyImmediate(mesh);

                                        MeshFilter m_Filter = ((Component)prefab).gameObject.GetComponent<MeshFilter>();
                                        if (((Component)prefab).gameObject.GetComponent<MeshCollider>())
                                            ((Component)prefab).gameObject.GetComponent<MeshCollider>().sharedMesh = t_mesh;
                                        m_Filter.sharedMesh = t_mesh;
                                    }
                                    catch
                                    {
                                        Debug.LogError("Could not create lightmap UVs for crossing object: " + ((Component)prefab).gameObject.name);
                                    }
                                }

                            }
                        }
                    }
                }

                if (scr.doLightmapUVs)
                {
                    // Roads marked isSideObject are skipped. Without LOD groups, the road's own
                    // mesh is processed. With LOD groups, the children named "LOD 0" up to "LOD "
                    // plus LODLevels - 1 are processed, and missing children are skipped.
                    EasyRoads3Dv3.ERModularRoad[] roadScripts = ((GameObject)scr.gameObject).GetComponentsInChildren<EasyRoads3Dv3.ERModularRoad>();

                    foreach (EasyRoads3Dv3.ERModularRoad road in roadScripts)
                    {
                        try
                        {
                            if (!road.isSideObject)
                            {
                                if (!scr.doLODGroups)
                                {
                                    // A road object without a MeshFilter throws here; the catch
                                    // reports it by name and the loop moves to the next road.
                                    Mesh mesh = ((Component)road).gameObject.GetComponent<MeshFilter>().sharedMesh;
                                    if (mesh != null)
                                    {
                                        UnityEditor.Unwrapping.GenerateSecondaryUVSet(mesh);
                                        ((Component)road).gameObject.isStatic = true;
                                        Mesh t_mesh;
                                        t_mesh = (Mesh)Instantiate(mesh);
                                        t_mesh.name = "";
                                        DestroyImmediate(mesh);

                                        MeshFilter m_Filter = ((Component)road).gameObject.GetComponent<MeshFilter>();
                                        if (((Component)road).gameObject.GetComponent<MeshCollider>())
                                            ((Component)road).gameObject.GetComponent<MeshCollider>().sharedMesh = t_mesh;
                                        m_Filter.sharedMesh = t_mesh;
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < scr.LODLevels; i++)
                                    {
                                        Transform child = ((Component)road).transform.Find("LOD " + i);
                                        if (child != null)
                                        {
                                            if (((Component)child).GetComponent<MeshFilter>())
                                            {
                                                Mesh mesh = ((Component)child).GetComponent<MeshFilter>().sharedMesh;
                                                if (mesh != null)
                                                {
                                                    UnityEditor.Unwrapping.GenerateSecondaryUVSet(mesh);
                                                    ((Component)child).gameObject.isStatic = true;
                                                    Mesh t_mesh;
                                                    t_mesh = (Mesh)Instantiate(mesh);
                                                    t_mesh.name = "";
                                                    DestroyImmediate(mesh);

                                                    MeshFilter m_Filter = ((Component)child).gameObject.GetComponent<MeshFilter>();
                                                    if (((Component)child).gameObject.GetComponent<MeshCollider>())
                                                        ((Component)child).gameObject.GetComponent<MeshCollider>().sharedMesh = t_mesh;
                                                    m_Filter.sharedMesh = t_mesh;

                                                    // The processed LOD 0 copy is also assigned to the
                                                    // road's own MeshFilter and MeshCollider. The
                                                    // collider is enabled for the assignment and
                                                    // disabled again, so the road's MeshCollider ends up
                                                    // disabled after this pass.
                                                    if (i == 0)
                                                    {
                                                        if (((Component)road).gameObject.GetComponent<MeshFilter>() && ((Component)road).gameObject.GetComponent<MeshCollider>())
                                                        {
                                                            ((UnityEngine.Collider)((Component)road).gameObject.GetComponent<MeshCollider>()).enabled = true;

                                                            m_Filter = ((Component)road).gameObject.GetComponent<MeshFilter>();
                                                            ((Component)road).gameObject.GetComponent<MeshCollider>().sharedMesh = t_mesh;
                                                            m_Filter.sharedMesh = t_mesh;

                                                            ((UnityEngine.Collider)((Component)road).gameObject.GetComponent<MeshCollider>()).enabled = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                            Debug.LogError("Could not create lightmap UVs for road object: " + ((Component)road).gameObject.name);
                        }
                    }
                }
            }
            /* lightmapping*/

            scr.baseVector.y = scr.raise;

            // baseVector.y takes scr.raise, and the "Connection Objects" and "Road Objects"
            // children, when present, are moved to that vector.
            Transform ends = ((Component)scr).transform.Find("Connection Objects");
            if (ends != null)
            {
                ends.position = scr.baseVector;
            }
            ends = ((Component)scr).transform.Find("Road Objects");
            if (ends != null)
            {
                ends.position = scr.baseVector;
            }

         
            // Terrain contours are preserved last, after all rebuilding, for the terrain selection
            // rule used above.
            PreserveTerrainContours(scr);

            // With heightmap updating on and the two other flags checked here set, the stored
            // scr.hmMethod is invoked as a static method through reflection. Its only argument is
            // a default Bounds.
            if (scr.doHeightmap && scr.vegetationStudio && scr.vegetationStudioActive)
            {
                if (scr.hmMethod != null)
                {


                    Bounds hmBounds = new Bounds();
                    object[] hmParams = new object[] { hmBounds };
                    scr.hmMethod.Invoke(null, hmParams);
                }
            }
        }
        /// <summary>
        /// Returns the index of the first tree prototype on the terrain whose prefab is the given
        /// object, or -1 when none matches. The lookup compares prefab references only.
        /// </summary>
        public static int CheckTreeIndex(int index, GameObject prefab, Terrain terrain)
        {
            for (int i = 0; i < terrain.terrainData.treePrototypes.Length; i++)
            {
                if (terrain.terrainData.treePrototypes[i].prefab == prefab)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds the missing-prototype message and adds it only if an identical string is not
        /// already present. A prefab missing on the same terrain for the same side object is
        /// therefore reported once per build.
        /// </summary>
        public static void CheckErrorList(ref List<string> errorsList, GameObject prefab, string name, string sideobject)
        {
            string str = "EasyRoads3Dv3, Missing Terrain tree index, side object: " + sideobject + ", Tree prefab '" + prefab.name + "' does not exist as a tree prototype on terrain: " + name;
            for (int i = 0; i < errorsList.Count; i++)
                if (errorsList[i] == str) return;
            errorsList.Add(str);
        }

        /**
         * Update the road networks terrain objects
         * */
        public static void ReapplyCriticalRoadHeights(EasyRoads3Dv3.ERModularBase scr)
        {
            // Uses the same terrain selection as BuildTerrain, except that the selected entry is
            // added without checking terrainData. Each terrain with an ERTerrain gets
            // ERTerrainBuilder.ReapplyCriticalRoadHeights; the others are warned about.
            List<Terrain> terrainArray = new List<Terrain>();

            EasyRoads3Dv3.ERTerrain[] terrains = FindObjectsOfType(typeof(EasyRoads3Dv3.ERTerrain)) as EasyRoads3Dv3.ERTerrain[];

            if (scr.selectedTerrain != 0)
            {
                terrainArray.Add(scr.terrainObjects[scr.selectedTerrain]);
            }
            else
            {
                foreach (Terrain terrain in scr.terrainObjects)
                {
                    if (terrain != null)
                    {
                        terrainArray.Add(terrain);
                    }
                }
            }

            int i = 1;
            ERTerrain middleScript; ;
            foreach (Terrain terrain in terrainArray)
            {
                middleScript = ((GameObject)terrain.gameObject).GetComponent<ERTerrain>();
                if (middleScript != null)
                {
                    // The bar's fraction stays at 0; only the text counts up, starting from 1.
                    EditorUtility.DisplayProgressBar("Updating Terrain Object(s)",
                        "Processing Terrain " + i + " of " + terrainArray.Count,
                        (0) * 1.0f);
                    ERTerrainBuilder.ReapplyCriticalRoadHeights(middleScript, terrain);
                }
                else
                {
                    Debug.LogWarning("ER terrain script missing on terrain object: " + terrain);
                }

                i++;
            }
        }

        /**
		 * Update the terrain vecotr points on all the terrain objects in this project
		 * */
        public static void PreserveTerrainContours(EasyRoads3Dv3.ERModularBase scr)
        {
            // The terrain selection matches ReapplyCriticalRoadHeights. Terrains without an
            // ERTerrain are skipped without a warning.
            List<Terrain> terrainArray = new List<Terrain>();

            if (scr.selectedTerrain != 0)
            {
                terrainArray.Add(scr.terrainObjects[scr.selectedTerrain]);
            }
            else
            {
                foreach (Terrain terrain in scr.terrainObjects)
                {
                    if (terrain != null)
                    {
                        terrainArray.Add(terrain);
                    }
                }
            }

            EasyRoads3Dv3.ERTerrain[] terrains = FindObjectsOfType(typeof(EasyRoads3Dv3.ERTerrain)) as EasyRoads3Dv3.ERTerrain[];

            int i = 1;

            ERTerrain middleMan;

            float terrainFloatValue;
            foreach (Terrain terrain in terrainArray)
            {
                middleMan = ((GameObject)terrain.gameObject).GetComponent<EasyRoads3Dv3.ERTerrain>();
                if (middleMan != null)
                {
                    terrainFloatValue = scr.preserveTerrainFloat;
                    // A preserveTerrainFloat of zero is replaced by 0.001, so the builder never
                    // receives 0. Any other value, negative ones included, is passed through
                    // unchanged.
                    if (terrainFloatValue == 0) terrainFloatValue = 0.001f;
                    ERTerrainBuilder.PreserveTerrainContours(middleMan, terrain, terrainFloatValue);
                }
                i++;
            }
        }


        /// <summary>
        /// Finds a point along the ray at the height of a road end. With one marker or a positive
        /// OCQQOOQCDQ it uses the last marker's y, and with OCQQOOQCDQ at 0 the first marker's y.
        /// It uses 0 when there is no road, no markers, or a negative OCQQOOQCDQ with two or more
        /// markers.
        /// </summary>
        public static Vector3 GetPosByRay(Ray ray, EasyRoads3Dv3.ERModularRoad OQODDCQDQQ, int OCQQOOQCDQ)
        {

            float height = 0;
            if (OQODDCQDQQ != null)
            {
                if (OQODDCQDQQ.markersExt.Count == 0)
                {
                    height = 0;
                }
                else if (OQODDCQDQQ.markersExt.Count <= 1 || OCQQOOQCDQ > 0)
                {
                    height = OQODDCQDQQ.markersExt[OQODDCQDQQ.markersExt.Count - 1].position.y;
                }
                else if (OCQQOOQCDQ == 0)
                {
                    height = OQODDCQDQQ.markersExt[0].position.y;
                }
            }

            // The ray is treated as a 10000-unit segment; Ray keeps its direction at unit length.
            // If the height lies between the segment's end heights, GetXZForY gives the distance,
            // used when under 500; otherwise the point 50 units along is returned. Example: origin
            // y 100, direction y -0.7071, height 0 gives 100 / 7071.07 * 10000, about 141.4, where
            // y is about 0.
            Vector3 v1 = ray.origin;
            Vector3 v2 = v1 + 10000 * ray.direction;
            Vector3 returnVec;

            float xzForY;
            if (v1.y >= v2.y)
            {
                if (height >= v2.y && height <= v1.y)
                {
                    xzForY = GetXZForY(v1, v2, height, Mathf.Abs(v1.y - v2.y));
                    if (xzForY < 500)
                        returnVec = v1 + xzForY * ray.direction;
                    else
                        returnVec = v1 + 50 * ray.direction;
                }
                else
                {
                    returnVec = v1 + 50 * ray.direction;
                }
            }
            else
            {
                if (height >= v1.y && height <= v2.y)
                {
                    xzForY = GetXZForY(v1, v2, height, Mathf.Abs(v2.y - v1.y));
                    if (xzForY < 500)
                        returnVec = v1 + xzForY * ray.direction;
                    else
                        returnVec = v1 + 50 * ray.direction;
                }
                else
                {
                    returnVec = v1 + 50 * ray.direction;
                }
            }
            return returnVec;
        }

        /// <summary>
        /// Returns the distance along the 10000-unit segment at which it reaches height y: the
        /// vertical gap from v1 to y as a fraction of dist, times 10000. Both branches compute
        /// |v1.y - y| / dist. A horizontal ray reaches here only when y equals v1.y. Then 0 / 0
        /// gives NaN, which fails the under-500 test in GetPosByRay, so the 50-unit point is used.
        /// </summary>
        public static float GetXZForY(Vector3 v1, Vector3 v2, float y, float dist)
        {
            float temp = 0;
            if (v1.y > y)
            {
                temp = Mathf.Abs(v1.y - y) / dist;
            }
            else
            {
                temp = Mathf.Abs(y - v1.y) / dist;
            }
            return temp * 10000;
        }

        /**
		 * EXPORTING
		 * */
        public static void ExportObject(GameObject road)
        {
            // DisplayDialogComplex returns 0 for the first button, 1 for the second and 2 for the
            // third. So choice is 0 for Y up, 1 for Z up and 2 for Unity, and this number becomes
            // exportType for the OBJ writers.
            int choice = 0;
            choice = EditorUtility.DisplayDialogComplex("Export Road",
                                                        "Please select the desired export format.",
                                                        "Y up",
                                                        "Z up",
                                                        "Unity");


            // Parallel lists with one slot per distinct material: objectNames[s],
            // materialArray[s], vertices[s], uvs[s], normals[s] and tris[s] all describe slot s.
            List<string> objectNames = new List<string>();
            List<Material> materialArray = new List<Material>();
            List<List<Vector3>> vertices = new List<List<Vector3>>();
            List<List<Vector2>> uvs = new List<List<Vector2>>();
            List<List<Vector3>> normals = new List<List<Vector3>>();
            List<List<int>> tris = new List<List<int>>();

            List<GameObject> l_trees = new List<GameObject>();
            // Only one object is exported here, so the progress bar goes straight to 1 of 1.
            int totalObjects = 1;
            int counter = 0;


            List<Vector3> vecs;
            List<Vector2> t_uvs;
            List<Vector3> t_normals;
            List<int> t_tris;

            EditorUtility.DisplayProgressBar("Export Road", "...", counter);
            counter = counter + 1;

            EditorUtility.DisplayProgressBar("Export Road",
                        "Object " + counter + " of " + totalObjects,
                        (counter * 1.0f) / ((totalObjects) * 1.0f));

            MeshRenderer renderer = (MeshRenderer)road.GetComponent(typeof(MeshRenderer));
            // Renderer material i is paired with submesh i. Submeshes that share a material go to
            // the same slot, and ODOCCCCODD offsets their triangle indices by what the slot
            // already holds, so they merge into one group.
            for (int i = 0; i < renderer.sharedMaterials.Length; i++)
            {
                int slot = ODDDQDCDDQ(renderer.sharedMaterials[i], materialArray);
                // The slot is created before the mesh is checked, so a missing mesh can leave a
                // slot with empty lists. ExportRoadNetwork writes no group for a slot whose vertex
                // text comes out empty.
                if (slot == -1)
                {
                    objectNames.Add(((UnityEngine.Object)road).name);
                    materialArray.Add(renderer.sharedMaterials[i]);
                    vertices.Add(new List<Vector3>());
                    uvs.Add(new List<Vector2>());
                    normals.Add(new List<Vector3>());
                    tris.Add(new List<int>());
                    slot = materialArray.Count - 1;
                }
                vecs = vertices[slot];
                t_uvs = uvs[slot];
                t_normals = normals[slot];
                t_tris = tris[slot];


                if (road.GetComponent<MeshFilter>() != null)
                {
                    if (road.GetComponent<MeshFilter>().sharedMesh == null)
                    {
                        Debug.Log("Mesh data missing:" + ((UnityEngine.Object)road).name);
                        continue;
                    }

                    ODOCCCCODD(road.GetComponent<MeshFilter>().sharedMesh, i, ref vecs, ref t_uvs, ref t_normals, ref t_tris, road.transform);
                }
            }

            EditorUtility.ClearProgressBar();

            // Nothing is written when no material slot was created.
            if (materialArray.Count > 0)
            {
                ExportRoadNetwork(((UnityEngine.Object)road).name, objectNames, materialArray, vertices, uvs, normals, tris, totalObjects, choice);
            }
        }

        /**
		 * EXPORTING SO
		 * */
        public static void ExportSO(EasyRoads3Dv3.ERModularRoad scr, int index)
        {
            // Exports the meshes of one side object on a road. Every ERSideObjectInstance under
            // the road whose so is the side object at soDataExt[index] is gathered, using the same
            // slot scheme as ExportObject.
            int choice = 0;
            choice = EditorUtility.DisplayDialogComplex("Export Road",
                                                        "Please select the desired export format.",
                                                        "Y up",
                                                        "Z up",
                                                        "Unity");


            List<string> objectNames = new List<string>();
            List<Material> materialArray = new List<Material>();
            List<List<Vector3>> vertices = new List<List<Vector3>>();
            List<List<Vector2>> uvs = new List<List<Vector2>>();
            List<List<Vector3>> normals = new List<List<Vector3>>();
            List<List<int>> tris = new List<List<int>>();

            List<GameObject> l_trees = new List<GameObject>();
            int totalObjects = 1;
            int counter = 0;


            List<Vector3> vecs;
            List<Vector2> t_uvs;
            List<Vector3> t_normals;
            List<int> t_tris;

            EditorUtility.DisplayProgressBar("Export Road", "...", counter);
            counter = counter + 1;

            EditorUtility.DisplayProgressBar("Export Road",
                        "Object " + counter + " of " + totalObjects,
                        (counter * 1.0f) / ((totalObjects) * 1.0f));


            ERSideObjectInstance[] SO_Scripts = ((GameObject)scr.gameObject).GetComponentsInChildren<EasyRoads3Dv3.ERSideObjectInstance>();

            GameObject road = null;
            bool splitBatches = false;

            foreach (ERSideObjectInstance ERSideObjectInstance in SO_Scripts)
            {
                EasyRoads3Dv3.ERSideObjectInstance scr_so = (EasyRoads3Dv3.ERSideObjectInstance)ERSideObjectInstance;

                if (scr_so.so == scr.soDataExt[index].sideObject)
                {

                    road = ((Component)scr_so).gameObject;
                    MeshRenderer renderer = (MeshRenderer)road.GetComponent(typeof(MeshRenderer));
                    List<GameObject> batches = new List<GameObject>();

                    // An instance without its own MeshRenderer only triggers a warning and adds
                    // nothing. An instance with a renderer becomes the single entry in batches.
                    if (renderer == null)
                    {
                        splitBatches = true;
                        Debug.LogWarning("EasyRoads3Dv3: large side objects split in batches is not yet supported. Please contact us with this message");
                    }
                    else
                    {
                        batches.Add(road);
                    }

                    for (int n = 0; n < batches.Count; n++)
                    {

                        renderer = (MeshRenderer)batches[n].GetComponent(typeof(MeshRenderer));

                        Debug.Log(batches[n].name + " " + renderer.sharedMaterials.Length);

                        for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                        {

                            int slot = ODDDQDCDDQ(renderer.sharedMaterials[i], materialArray);

                            if (slot == -1)
                            {
                                objectNames.Add(((UnityEngine.Object)batches[n]).name);
                                materialArray.Add(renderer.sharedMaterials[i]);
                                vertices.Add(new List<Vector3>());
                                uvs.Add(new List<Vector2>());
                                normals.Add(new List<Vector3>());
                                tris.Add(new List<int>());
                                slot = materialArray.Count - 1;
                            }

                            vecs = vertices[slot];
                            t_uvs = uvs[slot];
                            t_normals = normals[slot];
                            t_tris = tris[slot];

                            if (batches[n].GetComponent<MeshFilter>() != null)
                            {
                                if (batches[n].GetComponent<MeshFilter>().sharedMesh == null)
                                {
                                    Debug.Log("Mesh data missing:" + ((UnityEngine.Object)road).name);
                                    continue;
                                }


                                // Vertices are placed with the matching instance's transform. The
                                // Debug.Log after the call reports the slot's running vertex
                                // count.
                                ODOCCCCODD(batches[n].GetComponent<MeshFilter>().sharedMesh, i, ref vecs, ref t_uvs, ref t_normals, ref t_tris, road.transform);

                                Debug.Log(vecs.Count);
                            }
                        }
                    }
                }
            }
            EditorUtility.ClearProgressBar();
            // road holds the last matching instance, which also names the output; when nothing
            // matched, nothing is written.
            if (materialArray.Count > 0 && road != null)
            {
                ExportRoadNetwork(((UnityEngine.Object)road).name, objectNames, materialArray, vertices, uvs, normals, tris, totalObjects, choice);
            }
        }

        /**
        * EXPORTING
        * */
        public static void ExportRoadNetwork()
        {
            int choice = 0;
            bool doSideObjects = false;
            // Exports every ERModularRoad and ERCrossingPrefabs found by FindObjectsOfType into
            // one OBJ file. The side object question is asked only when at least one
            // ERSideObjectInstance exists; otherwise doSideObjects stays false.
            ERSideObjectInstance[] SO_Scripts = FindObjectsOfType(typeof(EasyRoads3Dv3.ERSideObjectInstance)) as ERSideObjectInstance[];

            if (SO_Scripts.Length > 0)
            {

                if (EditorUtility.DisplayDialog("Export Road Network", "Include side objects?", "yes", "no"))
                {
                    doSideObjects = true;
                }
            }


            List<string> objectNames = new List<string>();
            List<Material> materialArray = new List<Material>();
            List<List<Vector3>> vertices = new List<List<Vector3>>();
            List<List<Vector2>> uvs = new List<List<Vector2>>();
            List<List<Vector3>> normals = new List<List<Vector3>>();
            List<List<int>> tris = new List<List<int>>();

            List<GameObject> l_trees = new List<GameObject>();
            EasyRoads3Dv3.ERModularRoad[] roadScripts = (EasyRoads3Dv3.ERModularRoad[])FindObjectsOfType(typeof(EasyRoads3Dv3.ERModularRoad));
            EasyRoads3Dv3.ERCrossingPrefabs[] prefabScripts = (EasyRoads3Dv3.ERCrossingPrefabs[])FindObjectsOfType(typeof(EasyRoads3Dv3.ERCrossingPrefabs));

            // totalObjects counts roads and crossing prefabs only; side object renderers under a
            // road do not advance the counter.
            int totalObjects = roadScripts.Length + prefabScripts.Length;
            int counter = 0;

            List<Vector3> vecs;
            List<Vector2> t_uvs;
            List<Vector3> t_normals;
            List<int> t_tris;

            EditorUtility.DisplayProgressBar("Export Road Network", "...", counter);



            // export roads
            foreach (EasyRoads3Dv3.ERModularRoad road in roadScripts)
            {

                counter = counter + 1;

                EditorUtility.DisplayProgressBar("Export Road Network",
                          "Object " + counter + " of " + totalObjects,
                          (counter * 1.0f) / ((totalObjects) * 1.0f));

                MeshRenderer renderer = (MeshRenderer)((Component)road).gameObject.GetComponent(typeof(MeshRenderer));
                for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                {
                    int slot = ODDDQDCDDQ(renderer.sharedMaterials[i], materialArray);
                    if (slot == -1)
                    {
                        objectNames.Add(((UnityEngine.Object)((Component)road).gameObject).name);
                        materialArray.Add(renderer.sharedMaterials[i]);
                        vertices.Add(new List<Vector3>());
                        uvs.Add(new List<Vector2>());
                        normals.Add(new List<Vector3>());
                        tris.Add(new List<int>());
                        slot = materialArray.Count - 1;
                    }
                    vecs = vertices[slot];
                    t_uvs = uvs[slot];
                    t_normals = normals[slot];
                    t_tris = tris[slot];

                    if (((Component)road).gameObject.GetComponent<MeshFilter>() != null)
                    {
                        if (((Component)road).gameObject.GetComponent<MeshFilter>().sharedMesh == null)
                        {
                            Debug.Log("Mesh data missing:" + ((UnityEngine.Object)((Component)road).gameObject).name);
                            continue;
                        }
                        ODOCCCCODD(((Component)road).gameObject.GetComponent<MeshFilter>().sharedMesh, i, ref vecs, ref t_uvs, ref t_normals, ref t_tris, ((Component)road).transform);
                    }
                }

                // With side objects included, every MeshRenderer under the road except objects
                // named "surface" is added, each with its own transform. Every renderer is wrapped
                // in a try, so a failure is logged and the others continue.
                // GetComponentsInChildren also returns a renderer on the road object itself.
                if (doSideObjects)
                {
                    MeshRenderer[] rends = (MeshRenderer[])((Component)road).gameObject.GetComponentsInChildren<MeshRenderer>();
                    foreach (MeshRenderer rend in rends)
                    {
                        if (((UnityEngine.Object)((Component)rend).gameObject).name != "surface")
                        {
                            try
                            {
                                for (int i = 0; i < rend.sharedMaterials.Length; i++)
                                {

                                    int slot = ODDDQDCDDQ(rend.sharedMaterials[i], materialArray);
                                    if (slot == -1)
                                    {
                                        objectNames.Add(((UnityEngine.Object)((Component)rend).gameObject).name);
                                        materialArray.Add(rend.sharedMaterials[i]);
                                        vertices.Add(new List<Vector3>());
                                        uvs.Add(new List<Vector2>());
                                        normals.Add(new List<Vector3>());
                                        tris.Add(new List<int>());
                                        slot = materialArray.Count - 1;
                                    }
                                    vecs = vertices[slot];
                                    t_uvs = uvs[slot];
                                    t_normals = normals[slot];
                                    t_tris = tris[slot];
                                    if (((Component)rend).gameObject.GetComponent<MeshFilter>() != null)
                                    {
                                        if (((Component)rend).gameObject.GetComponent<MeshFilter>().sharedMesh == null)
                                        {
                                            Debug.Log("Mesh data missing:" + ((UnityEngine.Object)((Component)rend).gameObject).name);
                                            continue;
                                        }
                                        ODOCCCCODD(((Component)rend).gameObject.GetComponent<MeshFilter>().sharedMesh, i, ref vecs, ref t_uvs, ref t_normals, ref t_tris, ((Component)rend).transform);
                                    }
                                }
                            }
                            catch
                            {
                                Debug.Log("EasyRoads3Dv3: a problem occured exporting side object " + ((UnityEngine.Object)((Component)rend).gameObject).name);
                            }
                        }

                    }
                }
            }

            // Crossing prefabs without a MeshRenderer still advance the progress count but add
            // nothing.
            foreach (EasyRoads3Dv3.ERCrossingPrefabs prefab in prefabScripts)
            {

                counter = counter + 1;

                EditorUtility.DisplayProgressBar("Export Road Network",
                          "Object " + counter + " of " + totalObjects,
                          (counter * 1.0f) / ((totalObjects) * 1.0f));

                MeshRenderer renderer = (MeshRenderer)((Component)prefab).gameObject.GetComponent(typeof(MeshRenderer));
                if (renderer != null)
                {
                    for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                    {
                        int slot = ODDDQDCDDQ(renderer.sharedMaterials[i], materialArray);
                        if (slot == -1)
                        {
                            objectNames.Add(((UnityEngine.Object)((Component)renderer).gameObject).name);
                            materialArray.Add(renderer.sharedMaterials[i]);
                            vertices.Add(new List<Vector3>());
                            uvs.Add(new List<Vector2>());
                            normals.Add(new List<Vector3>());
                            tris.Add(new List<int>());
                            slot = materialArray.Count - 1;
                        }
                        vecs = vertices[slot];
                        t_uvs = uvs[slot];
                        t_normals = normals[slot];
                        t_tris = tris[slot];

                        if (((Component)prefab).gameObject.GetComponent<MeshFilter>() != null)
                        {
                            if (((Component)prefab).gameObject.GetComponent<MeshFilter>().sharedMesh == null)
                            {
                                Debug.Log("Mesh data missing:" + ((UnityEngine.Object)((Component)prefab).gameObject).name);
                                continue;
                            }
                            ODOCCCCODD(((Component)prefab).gameObject.GetComponent<MeshFilter>().sharedMesh, i, ref vecs, ref t_uvs, ref t_normals, ref t_tris, ((Component)prefab).transform);
                        }

                    }
                }
            }

            EditorUtility.ClearProgressBar();
            if (materialArray.Count > 0)
            {
                // The output is named from EditorApplication.currentScene, the open scene's path,
                // which the writer trims down to the bare file name.
                ExportRoadNetwork(UnityEditor.EditorApplication.currentScene, objectNames, materialArray, vertices, uvs, normals, tris, totalObjects, choice);
            }
        }

        /// <summary>
        /// Appends submesh index of m to the slot lists. Positions are turned into world space with
        /// tr.TransformPoint, while uvs and normals are copied as the mesh stores them. Each source
        /// vertex used by the submesh is added once, and triangle indices are rebased past the
        /// vertices already in cVecs.
        /// </summary>
        public static void ODOCCCCODD(Mesh m, int index, ref List<Vector3> cVecs, ref List<Vector2> cUvs, ref List<Vector3> cNormals, ref List<int> cTris, Transform tr)
        {
            if (m == null)
            {
                Debug.Log("Mesh data missing");
                return;
            }
            int[] tris = m.GetTriangles(index);
            // Get mesh data
            List<Vector3> vecs = new List<Vector3>();
            List<Vector2> t_uvs = new List<Vector2>();
            List<Vector3> t_normals = new List<Vector3>();
            List<int> t_tris = new List<int>();

            int vecCnt = cVecs.Count;

            // triRefs maps a source vertex index to its position in the new local list, with -1
            // meaning not yet added. Example: cVecs holds 10 vertices and the triangles are 0,1,2,
            // 2,1,3. Vertices 0, 1 and 2 get indices 10, 11 and 12, the repeated 2 and 1 reuse 12
            // and 11, and vertex 3 becomes 13.
            int[] triRefs = new int[m.vertices.Length];
            for (int i = 0; i < triRefs.Length; i++) triRefs[i] = -1;

            for (int i = 0; i < tris.Length; i++)
            {
                if (triRefs[tris[i]] == -1)
                {
                    vecs.Add(tr.TransformPoint(m.vertices[tris[i]]));
                    t_uvs.Add(m.uv[tris[i]]);
                    t_normals.Add(m.normals[tris[i]]);
                    triRefs[tris[i]] = vecs.Count - 1;
                    t_tris.Add(vecCnt + vecs.Count - 1);
                }
                else
                {
                    t_tris.Add(vecCnt + triRefs[tris[i]]);
                }
            }

            // The four lists are appended together, keeping vertices, uvs and normals parallel so
            // that one index addresses all three.
            cVecs.AddRange(vecs);
            cUvs.AddRange(t_uvs);
            cNormals.AddRange(t_normals);
            cTris.AddRange(t_tris);
        }

        /// <summary>
        /// Turns the slot lists into OBJ text, one group per slot, and writes it out. hz is reset
        /// to 0 first, so vertex numbering restarts for each file. After each slot, verticeStart
        /// takes the new hz, which the face writer uses for the next slot.
        /// </summary>
        public static void ExportRoadNetwork(string scene, List<string> objectNames, List<Material> materialArray, List<List<Vector3>> vertices, List<List<Vector2>> uvs, List<List<Vector3>> normals, List<List<int>> tris, int totalObjects, int exportType)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Text.StringBuilder sbVecs = new System.Text.StringBuilder();
            System.Text.StringBuilder sbNormals = new System.Text.StringBuilder();
            System.Text.StringBuilder sbUVS = new System.Text.StringBuilder();
            System.Text.StringBuilder sbTris = new System.Text.StringBuilder();

            Vector3 position = new Vector3();
            int verticeStart = 0;
            hz = 0;
            GameObject go = null;
            int referenceSetFlag = 0;
            string name = "";
            Vector3 referenceVector = new Vector3();

            for (int i = 0; i < materialArray.Count; i++)
            {
                name = "Road type " + i.ToString();
                // Example: slot 0 has 4 vertices, so hz goes from 0 to 4 and its faces use indices
                // 1 to 4. verticeStart then becomes 4, and slot 1's local index 0 is written as 0
                // + 1 + 4 = 5, its first vertex in the file.
                sb = OODOOCCCDQ(0, vertices[i], sb, verticeStart, name, exportType);
                sbNormals = OCOQOOQOCO(0, normals[i], sbNormals, verticeStart, name, exportType);
                sbUVS = OCDDOOOQQQ(0, uvs[i], sbUVS, verticeStart, name, exportType);

                sbTris = OCDCOCCOQC(0, tris[i], sbTris, verticeStart, name, exportType);
                verticeStart = hz;

                position = new Vector3(0, 0, 0);
                // A slot's group is written only when all four builders have text. The face
                // builder always adds its material lines, so a group is skipped when its slot has
                // no vertices, no normals or no uvs.
                if (sb.Length > 0 && sbNormals.Length > 0 && sbUVS.Length > 0 && sbTris.Length > 0)
                {
                    sbVecs.Append("\n");
                    // The position comment always reads 0 0 0, because referenceVector keeps its
                    // default value here.
                    sbVecs.Append("# position ").Append(referenceVector.x.ToString().Replace(",", ".") + " " + referenceVector.y.ToString().Replace(",", ".") + " " + referenceVector.z.ToString().Replace(",", ".") + "\n");
                    if (materialArray[i] != null)
                    {
                        // The group name is the slot's object name plus the material name, or "-
                        // No material" when the material is null.
                        sbVecs.Append("g ").Append(objectNames[i] + "-" + materialArray[i].name).Append("\n");
                    }
                    else
                    {
                        sbVecs.Append("g ").Append(objectNames[i] + "- No material").Append("\n");
                    }
                    sbVecs.Append(sb.ToString());
                    sbVecs.Append("\n");
                    sbVecs.Append(sbNormals.ToString());
                    sbVecs.Append("\n");
                    sbVecs.Append(sbUVS.ToString());
                    sbVecs.Append("\n");

                    sbVecs.Append("\n");
                    sbVecs.Append(sbTris.ToString());
                    sbVecs.Append("s 1\n");
                }
                // The four per-slot builders are emptied for the next slot, while sbVecs keeps the
                // accumulated file text.
                sb.Length = 0;
                sbNormals.Length = 0;
                sbUVS.Length = 0;
                sbTris.Length = 0;
            }

            // The scene path is reduced to the file name without its last extension. Example:
            // Assets/Scenes/Main.unity becomes Main, and a.b.unity becomes a.b. A name with no dot
            // becomes an empty string.
            string[] t = scene.Split(char.Parse("/"));
            scene = t[t.Length - 1];
            string[] h = scene.Split(char.Parse("."));
            string[] j = new string[h.Length - 1];
            for (int i = 0; i < h.Length - 1; i++)
               j[i] = h[i];
            scene = String.Join(".", j);


            // The check uses the process's current directory, and WriteObj is called only when
            // that directory exists.
            string dir = System.IO.Directory.GetCurrentDirectory();
            if (!System.IO.Directory.Exists(dir))
            {
                try
                {

                    System.IO.Directory.CreateDirectory(dir);
                }
                catch (Exception e) { Debug.Log("Could not create directory: " + dir + " " + e); }
            }
            if (System.IO.Directory.Exists(dir))
            {
                WriteObj(sbVecs.ToString(), scene, "Road_Network");
            }
        }

        /// <summary>
        /// Linear search that returns the slot whose material is the same object as mat, or -1.
        /// UnityEngine.Object equality is used, so a null material matches an existing null entry
        /// and shares its slot.
        /// </summary>
        public static int ODDDQDCDDQ(Material mat, List<Material> materialArray)
        {
            int rV = -1;
            for (int i = 0; i < materialArray.Count; i++)
            {
                if (mat == materialArray[i])
                {
                    rV = i;
                    break;
                }
            }
            return rV;
        }

        /// <summary>
        /// Writes one v line per vertex and advances hz for each, which the face offsets rely on.
        /// exportType 0 and 2 negate x; exportType 1 keeps x and swaps y and z. Example: (1, 2, 3)
        /// is written as -1 2 3 for types 0 and 2 and as 1 3 2 for type 1. Commas become dots so
        /// decimal-comma locales still give valid numbers.
        /// </summary>
        public static System.Text.StringBuilder OODOOCCCDQ(int extraVertices, List<Vector3> vecs, System.Text.StringBuilder sb, int meshVerticeCount, string groupName, int exportType)
        {
            meshVerticeCount = hz;

            Vector3 temp = new Vector3();
            Vector3 referenceVector = new Vector3();

            foreach (Vector3 v in vecs)
            {
                temp = (v - referenceVector);
                if (exportType == 0)
                {
                    sb.Append("v ").Append(((temp.x * -1)).ToString().Replace(",", ".") + " " + temp.y.ToString().Replace(",", ".") + " " + temp.z.ToString().Replace(",", ".") + "\n");
                }
                else if (exportType == 1)
                {
                    sb.Append("v ").Append((temp.x).ToString().Replace(",", ".") + " " + temp.z.ToString().Replace(",", ".") + " " + temp.y.ToString().Replace(",", ".") + "\n");
                }
                else
                {
                    sb.Append("v ").Append((temp.x * -1).ToString().Replace(",", ".") + " " + temp.y.ToString().Replace(",", ".") + " " + temp.z.ToString().Replace(",", ".") + "\n");
                }
                hz++;
            }

            return sb;
        }

        /// <summary>
        /// Writes vn lines with the same axis changes as the vertices, so normals match the
        /// mirrored or swapped positions; hz is not touched here.
        /// </summary>
        public static System.Text.StringBuilder OCOQOOQOCO(int extraVertices, List<Vector3> normals, System.Text.StringBuilder sb, int meshVerticeCount, string groupName, int exportType)
        {

            Vector3 temp = new Vector3();

            Vector3 referenceVector = new Vector3();
            foreach (Vector3 v in normals)
            {
                temp = (v - referenceVector);
                if (exportType == 0)
                {
                    sb.Append("vn ").Append((temp.x * -1).ToString().Replace(",", ".") + " " + temp.y.ToString().Replace(",", ".") + " " + temp.z.ToString().Replace(",", ".") + "\n");
                }
                else if (exportType == 1)
                {
                    sb.Append("vn ").Append((temp.x).ToString().Replace(",", ".") + " " + temp.z.ToString().Replace(",", ".") + " " + temp.y.ToString().Replace(",", ".") + "\n");
                }
                else
                {
                    sb.Append("vn ").Append((temp.x * -1).ToString().Replace(",", ".") + " " + temp.y.ToString().Replace(",", ".") + " " + temp.z.ToString().Replace(",", ".") + "\n");
                }
            }
            return sb;
        }

        /// <summary>
        /// Writes each uv as a vt line with a third coordinate of 0.0; no axis change applies to
        /// uvs.
        /// </summary>
        public static System.Text.StringBuilder OCDDOOOQQQ(int extraVertices, List<Vector2> uvs, System.Text.StringBuilder sb, int meshVerticeCount, string groupName, int exportType)
        {
            foreach (Vector2 v in uvs)
            {
                sb.Append("vt ").Append(v.x.ToString().Replace(",", ".") + " " + v.y.ToString().Replace(",", ".") + " 0.0\n");
            }
            return sb;
        }

        /// <summary>
        /// Writes the material lines, then one f line per triangle followed by a smoothing line.
        /// Each corner repeats one index for vertex, uv and normal, because ODOCCCCODD keeps those
        /// lists parallel. Indices are 1-based and offset by meshVerticeCount: local index 2 with
        /// offset 4 is written 7/7/7. Type 0 keeps corner order; types 1 and 2 swap the first two
        /// corners.
        /// </summary>
        public static System.Text.StringBuilder OCDCOCCOQC(int extraVertices, List<int> triangles, System.Text.StringBuilder sb, int meshVerticeCount, string groupName, int exportType)
        {


            sb.Append("usemtl ").Append("material").Append("\n");
            sb.Append("usemap ").Append("material").Append("\n");
            // The loop reads j + 1 and j + 2 at every step, so triangles.Count must be a multiple
            // of 3.
            for (int j = 0; j < triangles.Count; j += 3)
            {


                if (exportType == 0)
                {
                    sb.Append("f ").Append(
                    triangles[j] + 1 + meshVerticeCount + "/" + (triangles[j] + 1 + meshVerticeCount) + "/" + (triangles[j] + 1 + meshVerticeCount) + " " +
                    (triangles[j + 1] + 1 + meshVerticeCount) + "/" + (triangles[j + 1] + 1 + meshVerticeCount) + "/" + (triangles[j + 1] + 1 + meshVerticeCount) + " " +
                     (triangles[j + 2] + 1 + meshVerticeCount) + "/" + (triangles[j + 2] + 1 + meshVerticeCount) + "/" + (triangles[j + 2] + 1 + meshVerticeCount) +
                    "\n");
                }
                else if (exportType == 1)
                {
                    sb.Append("f ").Append(
                    (triangles[j + 1] + 1 + meshVerticeCount) + "/" + (triangles[j + 1] + 1 + meshVerticeCount) + "/" + (triangles[j + 1] + 1 + meshVerticeCount) + " " +
                    (triangles[j] + 1 + meshVerticeCount) + "/" + (triangles[j] + 1 + meshVerticeCount) + "/" + (triangles[j] + 1 + meshVerticeCount) + " " +
                     (triangles[j + 2] + 1 + meshVerticeCount) + "/" + (triangles[j + 2] + 1 + meshVerticeCount) + "/" + (triangles[j + 2] + 1 + meshVerticeCount) +
                    "\n");
                }
                else
                {
                    sb.Append("f ").Append(
                    (triangles[j + 1] + 1 + meshVerticeCount) + "/" + (triangles[j + 1] + 1 + meshVerticeCount) + "/" + (triangles[j + 1] + 1 + meshVerticeCount) + " " +
                    (triangles[j] + 1 + meshVerticeCount) + "/" + (triangles[j] + 1 + meshVerticeCount) + "/" + (triangles[j] + 1 + meshVerticeCount) + " " +
                     (triangles[j + 2] + 1 + meshVerticeCount) + "/" + (triangles[j + 2] + 1 + meshVerticeCount) + "/" + (triangles[j + 2] + 1 + meshVerticeCount) +
                    "\n");
                }
                sb.Append("s 1\n");
            }

            return sb;
        }


        /// <summary>
        /// Writes one whole mesh of go as an OBJ group in the mesh's local coordinates, with no
        /// axis change. It writes a position comment from the object's world position, then
        /// vertices (advancing hz), normals and uvs. Last come the faces of every submesh, offset
        /// by the value hz had on entry.
        /// </summary>
        public static System.Text.StringBuilder ODDCCDDCOD(int extraVertices, GameObject go, System.Text.StringBuilder sb, int meshVerticeCount, string groupName)
        {
            Debug.Log("---");
            MeshFilter meshFilter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
            Mesh mesh = meshFilter.sharedMesh;
            Material[] materialArray = ((Component)meshFilter).GetComponent<MeshRenderer>().sharedMaterials;
            meshVerticeCount = hz;

            Bounds bounds = mesh.bounds;
            Vector3 referenceVector = new Vector3();
            string referenceVectorString = referenceVector.x.ToString().Replace(",", ".") + "|" + referenceVector.y.ToString().Replace(",", ".") + "|" + referenceVector.z.ToString().Replace(",", ".");
            sb.Append("# position ").Append(go.transform.position.x.ToString().Replace(",", ".") + " " + go.transform.position.y.ToString().Replace(",", ".") + " " +
                                   go.transform.position.z.ToString().Replace(",", ".") + "\n");
            sb.Append("g ").Append(((UnityEngine.Object)meshFilter).name).Append("\n");
            foreach (Vector3 v in mesh.vertices)
            {
                Vector3 temp = (v - referenceVector);
                sb.Append("v ").Append(temp.x.ToString().Replace(",", ".") + " " + temp.y.ToString().Replace(",", ".") + " " +
                                       temp.z.ToString().Replace(",", ".") + "\n");
                hz++;
            }

            sb.Append("\n");
            foreach (Vector3 v in mesh.normals)
            {
                Vector3 temp = (v - referenceVector);
                sb.Append("vn ").Append(temp.x.ToString().Replace(",", ".") + " " + temp.y.ToString().Replace(",", ".") + " " +
                                        temp.z.ToString().Replace(",", ".") + "\n");
            }

            sb.Append("\n");
            foreach (Vector2 v in mesh.uv)
            {
                sb.Append("vt ").Append(v.x.ToString().Replace(",", ".") + " " + v.y.ToString().Replace(",", ".") + " 0.0\n");
            }

            for (int m = 0; m < mesh.subMeshCount; m++)
            {

                sb.Append("\n");
                sb.Append("usemtl ").Append("material").Append("\n");
                sb.Append("usemap ").Append("material").Append("\n");

                int[] triangles = mesh.GetTriangles(m);
                for (int j = 0; j < triangles.Length; j += 3)
                {
                    // Triangles starting at or after triangles.Length - extraVertices keep their
                    // corner order, and all earlier ones have their first two corners swapped.
                    // Example: with 12 indices and extraVertices 6, the triangle at 0 is swapped
                    // and the one at 6 is kept. With extraVertices 0, every triangle is swapped.
                    if (!(j < triangles.Length - extraVertices))
                    {
                        sb.Append("f ").Append(
                        triangles[j] + 1 + meshVerticeCount + "/" + (triangles[j] + 1 + meshVerticeCount) + "/" + (triangles[j] + 1 + meshVerticeCount) + " " +
                        (triangles[j + 1] + 1 + meshVerticeCount) + "/" + (triangles[j + 1] + 1 + meshVerticeCount) + "/" + (triangles[j + 1] + 1 + meshVerticeCount) + " " +
                         (triangles[j + 2] + 1 + meshVerticeCount) + "/" + (triangles[j + 2] + 1 + meshVerticeCount) + "/" + (triangles[j + 2] + 1 + meshVerticeCount) +
                        "\n");
                    }
                    else
                    {
                        sb.Append("f ").Append(
                      (triangles[j + 1] + 1 + meshVerticeCount) + "/" + (triangles[j + 1] + 1 + meshVerticeCount) + "/" + (triangles[j + 1] + 1 + meshVerticeCount) + " " +
                      (triangles[j] + 1 + meshVerticeCount) + "/" + (triangles[j] + 1 + meshVerticeCount) + "/" + (triangles[j] + 1 + meshVerticeCount) + " " +
                       (triangles[j + 2] + 1 + meshVerticeCount) + "/" + (triangles[j + 2] + 1 + meshVerticeCount) + "/" + (triangles[j + 2] + 1 + meshVerticeCount) +
                      "\n");
                    }
                    sb.Append("s 1\n");
                }
            }
            Debug.Log("MeshToString");
            return sb;
        }


        /**
		 * SAVE OBJ
		 * */
        public static void WriteObj(string str, string objname, string fileName)
        {
            // The computed file name is replaced by whatever the save panel returns. SaveFilePanel
            // returns an empty string when the user cancels, and then nothing is written.
            // Otherwise the text is written in a single WriteLine, replacing any existing file at
            // that path.
            fileName = System.IO.Directory.GetCurrentDirectory() + "/" + objname + "_" + fileName + ".obj";

            string path = EditorUtility.SaveFilePanel(
       "Save Object",
       "",
       "road network",
       "obj");

            if (path == "")
                return;
            fileName = path;

            StreamWriter sw = new StreamWriter(fileName);
            sw.WriteLine(str);
            sw.Close();
        }
        #region logInteraction
        /**
		 * LOG
		 * */

        public static void OCOODDDDCC()
        {

            // Creates ERSideObjectsLog.prefab next to the ERProjectLog resource, by instantiating
            // ERProjectLog and replacing a new empty prefab with that instance. The folder is the
            // resource's asset path with its file name removed. Since Resources.Load found
            // ERProjectLog, that folder is a Resources folder. The temporary instance is destroyed
            // once the prefab is written.
            GameObject sideObjectsPresetLog = (GameObject)Resources.Load("ERProjectLog");
            if (sideObjectsPresetLog != null)
            {
                GameObject temp = (GameObject)Instantiate(sideObjectsPresetLog);
                string str = AssetDatabase.GetAssetOrScenePath(sideObjectsPresetLog);
                str = str.Replace("ERProjectLog.prefab", "");
                UnityEngine.Object sideObjectsLog = PrefabUtility.CreateEmptyPrefab(str + "ERSideObjectsLog.prefab");
                PrefabUtility.ReplacePrefab(temp, sideObjectsLog);
                AssetDatabase.ImportAsset(str + "ERSideObjectsLog.prefab");
                DestroyImmediate(temp);
                AssetDatabase.SaveAssets();
            }
            else
            {
                Debug.Log("The source prefab 'ERProjectLog' in the resources folder could not be loaded. The package is incomplete. Please try to reimport the package and contact us if the problem persists");
            }
        }

        public static void RefreshSideObjectsLog()
        {
            // Loads the log prefab, creating it from ERProjectLog when it is missing. It then
            // rewrites the prefab at its own asset path from a fresh instance of itself. If the
            // prefab is still missing after the create attempt, only a message is logged.
            GameObject sideObjectsPresetLog = (GameObject)Resources.Load("ERSideObjectsLog");
            if (sideObjectsPresetLog == null)
            {
                OCOODDDDCC();
                sideObjectsPresetLog = (GameObject)Resources.Load("ERSideObjectsLog");
            }
            if (sideObjectsPresetLog != null)
            {
                GameObject temp = (GameObject)Instantiate(sideObjectsPresetLog);
                string assetPath = AssetDatabase.GetAssetOrScenePath(sideObjectsPresetLog);
                UnityEngine.Object newPrefab = PrefabUtility.CreateEmptyPrefab(assetPath);
                PrefabUtility.ReplacePrefab(temp, newPrefab);
                AssetDatabase.ImportAsset(assetPath);
                DestroyImmediate(temp);
                AssetDatabase.SaveAssets();
            }
            else
            {
                Debug.Log("The source prefab with all the road type presets and side object presets cannot be loaded");
            }
        }

        /*
         * Updates the log if the SO is newer (based on timestamp) 
         * If so object is also not present in log it will be added
         * */
        public static bool ODQCDDDQQD(EasyRoads3Dv3.ERModularBase scr)
        {


            // Pushes the network's side object definitions into the log. Each one whose id is
            // missing from the log is appended as a new SideObjectLog filled by OQOCQQCDQQ. Each
            // one with a newer timestamp overwrites its log entry. Returns true when anything was
            // added or overwritten, and false for a null network or a log prefab without
            // ERSideObjectLog.
            if (scr == null) return false;
            EditorUtility.SetDirty(scr);

            GameObject sideObjectsPresetLog = (GameObject)Resources.Load("ERSideObjectsLog");
            // A missing log prefab is created through the OCOODDDDCC overload that takes the
            // network, and then loaded again.
            if (sideObjectsPresetLog == null)
            {
                OCOODDDDCC(scr);
                sideObjectsPresetLog = (GameObject)Resources.Load("ERSideObjectsLog");
            }

            EasyRoads3Dv3.ERSideObjectLog csv = sideObjectsPresetLog.GetComponent<ERSideObjectLog>();

            bool updateLog = false;
            bool updated = false;
            int element = 0;
            /* update log */
            if (csv != null)
            {
                for (int i = 0; i < scr.QOQDQOOQDDQOOQ.Count; i++)
                {
                    // updated is reset before each lookup, because OCCOQODODD only ever sets it to
                    // true; element is written only when a match is found.
                    updated = false;
                    if (!OCCOQODODD(csv.QOQDQOOQDDQOOQ, scr.QOQDQOOQDDQOOQ[i], ref updated, ref element))
                    {
                        csv.QOQDQOOQDDQOOQ.Add(new EasyRoads3Dv3.SideObjectLog());
                        csv.QOQDQOOQDDQOOQ[csv.QOQDQOOQDDQOOQ.Count - 1].OQOCQQCDQQ(scr.QOQDQOOQDDQOOQ[i]);
                        updateLog = true;
                    }
                    else if (updated)
                    {
                        updateLog = true;

                        csv.QOQDQOOQDDQOOQ[element].OQOCQQCDQQ(scr.QOQDQOOQDDQOOQ[i]);
                    }
                }
            }
            return updateLog;

        }

        /// <summary>
        /// Linear search of the log by id. On the first match it stores the index in element and
        /// returns true. It sets updated when the log's timestamp is strictly older than the side
        /// object's; equal timestamps count as current. Example: log 100 and scene 120 set updated.
        /// Without a match it returns false and leaves both ref values unchanged.
        /// </summary>
        public static bool OCCOQODODD(List<EasyRoads3Dv3.SideObjectLog> arr, SideObject so, ref bool updated, ref int element)
        {
            for (int i = 0; i < arr.Count; i++)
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

        /*
         * Reloads side objects from the log when the log entry is newer (based on timestamp)
         * Raises the alert flag when a log entry has no matching side object
         * */
        public static void ODOOQQOCQO(EasyRoads3Dv3.ERModularBase scr, ref bool updateSideObjectsAlert)
        {

            // Pulls newer definitions from the log into the network, the reverse of ODQCDDDQQD. A
            // missing log prefab ends the call quietly. A log prefab without ERSideObjectLog is
            // recreated, and the call ends without syncing. updateSideObjectsAlert is only ever
            // set to true here, for each log id with no match in the network, so a true value from
            // an earlier call stays true.
            EditorUtility.SetDirty(scr);

            GameObject sideObjectsPresetLog = (GameObject)Resources.Load("ERSideObjectsLog");
            if (sideObjectsPresetLog == null) return;


            EasyRoads3Dv3.ERSideObjectLog csv = sideObjectsPresetLog.GetComponent<ERSideObjectLog>();

            if (csv == null)
            {
                OCOODDDDCC(scr);
                return;
            }

            bool updated = false;
            int element = 0;
            /* update/reload side objects from the log */
            if (csv != null)
            {
                for (int i = 0; i < csv.QOQDQOOQDDQOOQ.Count; i++)
                {
                    updated = false;
                    if (!OCOCCCQDQO(scr.QOQDQOOQDDQOOQ, csv.QOQDQOOQDDQOOQ[i], ref updated, ref element))
                    {
                        updateSideObjectsAlert = true;
                    }

                    if (updated)
                    {
                        // Only an existing network entry is overwritten, through OQQCCQOOCC. A log
                        // entry missing from the network raises the alert but is not added.
                        scr.QOQDQOOQDDQOOQ[element].OQQCCQOOCC(csv.QOQDQOOQDDQOOQ[i]);
                    }
                }
            }
        }


        /// <summary>
        /// Mirror of OCCOQODODD for the other direction: updated is set when the network entry's
        /// timestamp is strictly older than the log entry's.
        /// </summary>
        public static bool OCOCCCQDQO(List<EasyRoads3Dv3.SideObject> arr, SideObjectLog so, ref bool updated, ref int element)
        {
            for (int i = 0; i < arr.Count; i++)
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
        /**
		 * Create the core assets folder
		 * */
        public static void OCOODDDDCC(EasyRoads3Dv3.ERModularBase scr)
        {

            // Writes the log prefab to "Resources/ERSideObjectsLog.prefab" under
            // EROperations.OOCCCDDCQO. An existing log is instantiated and written back there. If
            // there is none, an empty object with ERSideObjectLog is saved there first; because
            // the path lies in a Resources folder, the Resources.Load that follows finds it. The
            // final instance is written over the destination and destroyed.
            EditorUtility.SetDirty(scr);

            GameObject sideObjectsPresetLog = null;

            if (Resources.Load("ERSideObjectsLog"))
            {
                sideObjectsPresetLog = (GameObject)Instantiate(Resources.Load("ERSideObjectsLog"));
            }
            string destination = EROperations.OOCCCDDCQO + "" + "Resources/ERSideObjectsLog.prefab";

            if (sideObjectsPresetLog == null)
            {
                sideObjectsPresetLog = new GameObject("ERSideObjectsLog");
                sideObjectsPresetLog.AddComponent<ERSideObjectLog>();
                UnityEngine.Object asset = PrefabUtility.CreatePrefab(destination, sideObjectsPresetLog);
                DestroyImmediate(sideObjectsPresetLog);
                AssetDatabase.SaveAssets();
                sideObjectsPresetLog = (GameObject)Instantiate(Resources.Load("ERSideObjectsLog"));
            }
            // Instantiate appends "(Clone)" to the object name, so the name is reset before the
            // prefab is written.
            sideObjectsPresetLog.name = "ERSideObjectsLog";

            EasyRoads3Dv3.ERSideObjectLog csv = sideObjectsPresetLog.GetComponent<ERSideObjectLog>();
            if (csv == null) sideObjectsPresetLog.AddComponent<ERSideObjectLog>();

            PrefabUtility.CreatePrefab(destination, sideObjectsPresetLog);
            DestroyImmediate(sideObjectsPresetLog);
        }
        #endregion



        /**
		 * get new side object data from the core and store this in the RoadObjects
		 * */
        public static void OODOCODDCC(EasyRoads3Dv3.ERModularBase scr)
        {
            // Appends a new SideObject for every log entry, filled by OQQCCQOOCC; nothing compares
            // ids with entries already in the list. Entries of objectType 0 or 2 without a source
            // object get a warning but are still added. sideObjectNames is then rebuilt to match
            // the list index for index. Finally ERSideObjectBuilder.OQCOQCCCCQ runs on the
            // soDataExt of every road and road type.
            GameObject sideObjectsPresetLog = (GameObject)Resources.Load("ERSideObjectsLog");
            EasyRoads3Dv3.ERSideObjectLog csv = sideObjectsPresetLog.GetComponent<ERSideObjectLog>();
            for (int i = 0; i < csv.QOQDQOOQDDQOOQ.Count; i++)
            {
                bool old = true;
                if ((csv.QOQDQOOQDDQOOQ[i].objectType == 0 || csv.QOQDQOOQDDQOOQ[i].objectType == 2) && csv.QOQDQOOQDDQOOQ[i].sourceObject == null)
                {
                    Debug.Log("EasyRoads3Dv3 Warning: Missing source prefab for side object: " + csv.QOQDQOOQDDQOOQ[i].name + " - please make sure to also import all prefabs used for side objects");
                }
                if (old)
                {
                    scr.QOQDQOOQDDQOOQ.Add(ScriptableObject.CreateInstance(typeof(EasyRoads3Dv3.SideObject)) as EasyRoads3Dv3.SideObject);
                    scr.QOQDQOOQDDQOOQ[scr.QOQDQOOQDDQOOQ.Count - 1].OQQCCQOOCC(csv.QOQDQOOQDDQOOQ[i]);
                }
            }
            scr.sideObjectNames = new string[scr.QOQDQOOQDDQOOQ.Count];
            for (int i = 0; i < scr.QOQDQOOQDDQOOQ.Count; i++)
            {
                scr.sideObjectNames[i] = scr.QOQDQOOQDDQOOQ[i].name;
            }

            EasyRoads3Dv3.ERModularRoad[] ERModularRoads = FindObjectsOfType(typeof(EasyRoads3Dv3.ERModularRoad)) as EasyRoads3Dv3.ERModularRoad[];

            foreach (EasyRoads3Dv3.ERModularRoad road in ERModularRoads)
            {
                ERSideObjectBuilder.OQCOQCCCCQ(scr.QOQDQOOQDDQOOQ, ref road.soDataExt);
            }

            foreach (ERRoadTypes roadType in scr.roadTypes)
            {

                ERSideObjectBuilder.OQCOQCCCCQ(scr.QOQDQOOQDDQOOQ, ref roadType.soDataExt);
            }
        }


        public static void UpdateSideObjectsInScene(EasyRoads3Dv3.ERModularBase scr)
        {

            // Processes the pending roads in scr.RoadObjectsSoUpdates. When scr.OQODDCQDQQ is set
            // and has two or more markers, ERNetworkTools.CheckGetSoMarkerPositionVecs first
            // refreshes the three static marker fields on OCODQODCOO. Each non-null pending road
            // is then rebuilt by ERSideObjectBuilder.ODQDCQQCDD. The list is cleared only after
            // the whole pass, and an empty list runs nothing.
            if (scr.RoadObjectsSoUpdates.Count > 0)
            {

                if (scr.OQODDCQDQQ != null)
                {
                    if (scr.OQODDCQDQQ.markersExt.Count > 1)
                    {
                        EasyRoads3Dv3.ERNetworkTools.CheckGetSoMarkerPositionVecs(scr.OQODDCQDQQ, scr.OCQQOOQCDQ, ref OCODQODCOO.soMarkerVecs, ref OCODQODCOO.soMarkerDir, ref OCODQODCOO.soMarkerInt);
                    }
                }

                for (int i = 0; i < scr.RoadObjectsSoUpdates.Count; i++)
                {
                    if (scr.RoadObjectsSoUpdates[i] != null)
                    {
                        ERSideObjectBuilder.ODQDCQQCDD(scr, scr.RoadObjectsSoUpdates[i], false);
                    }
                }
                scr.RoadObjectsSoUpdates.Clear();
            }
        }


        /// <summary>
        /// Returns the first side object with this id, or null; ids are doubles compared with exact
        /// equality.
        /// </summary>
        public static EasyRoads3Dv3.SideObject ODCQOOOQOD(double id, List<EasyRoads3Dv3.SideObject> sideobjects)
        {
            foreach (EasyRoads3Dv3.SideObject so in sideobjects)
            {
                if (so.id == id)
                {
                    return so;
                }
            }
            return null;
        }

        /**
		 * Searches all roads for side object data that lost its side object reference.
		 * The reference is restored from the log when possible, otherwise the data is removed from the road.
		 * */
        public static void OODOQOQOCQ(EasyRoads3Dv3.ERModularBase scr)
        {
            // Repairs road side object entries whose sideObject is null. When the log has an entry
            // with the same id, it becomes a new SideObject in the network. ODQOQOQDQO then
            // relinks every road, road type and scene instance with that id, so later entries with
            // the same id already have the reference and are skipped.
            GameObject sideObjectsPresetLog = (GameObject)Resources.Load("ERSideObjectsLog");
            EasyRoads3Dv3.ERSideObjectLog csv = sideObjectsPresetLog.GetComponent<ERSideObjectLog>();


            List<double> ids = new List<double>();
            for (int i = 0; i < scr.QOQDQOOQDDQOOQ.Count; i++)
            {
                ids.Add(scr.QOQDQOOQDDQOOQ[i].id);
            }

            EasyRoads3Dv3.ERModularRoad[] roadscrs = FindObjectsOfType(typeof(EasyRoads3Dv3.ERModularRoad)) as EasyRoads3Dv3.ERModularRoad[];
            int restored = 0;
            bool alert = false;

            foreach (EasyRoads3Dv3.ERModularRoad road in roadscrs)
            {
                for (int i = 0; i < road.soDataExt.Count; i++)
                {
                    if (road.soDataExt[i] != null)
                    {
                        if (road.soDataExt[i].sideObject == null)
                        {
                            for (int j = 0; j < csv.QOQDQOOQDDQOOQ.Count; j++)
                            {
                                if (road.soDataExt[i].id == csv.QOQDQOOQDDQOOQ[j].id)
                                {
                                    scr.QOQDQOOQDDQOOQ.Add(ScriptableObject.CreateInstance(typeof(EasyRoads3Dv3.SideObject)) as EasyRoads3Dv3.SideObject);
                                    scr.QOQDQOOQDDQOOQ[scr.QOQDQOOQDDQOOQ.Count - 1].OQQCCQOOCC(csv.QOQDQOOQDDQOOQ[j]);

                                    // A restored side object of objectType 1 gets
                                    // OQQOOCCCQQ(false), and one of objectType 2 gets
                                    // OQOOQQDQCQ(Vector3.zero, false), before references are
                                    // relinked.
                                    if (scr.QOQDQOOQDDQOOQ[scr.QOQDQOOQDDQOOQ.Count - 1].objectType == 1)
                                    {
                                        scr.QOQDQOOQDDQOOQ[scr.QOQDQOOQDDQOOQ.Count - 1].OQQOOCCCQQ(false);
                                    }
                                    else if (scr.QOQDQOOQDDQOOQ[scr.QOQDQOOQDDQOOQ.Count - 1].objectType == 2)
                                    {
                                        scr.QOQDQOOQDDQOOQ[scr.QOQDQOOQDDQOOQ.Count - 1].OQOOQQDQCQ(Vector3.zero, false);
                                    }
                                    ODQOQOQDQO(roadscrs, scr.QOQDQOOQDDQOOQ[scr.QOQDQOOQDDQOOQ.Count - 1], scr);
                                    restored++;
                                    break;
                                }

                            }
                            // A sideObject still null here had no log entry. The first soData with
                            // this id is removed from each marker, then the road entry itself, and
                            // i is stepped back. Example: removing entry 2 of 5 moves entry 3 into
                            // index 2, which the decrement makes the loop check next.
                            if (road.soDataExt[i].sideObject == null)
                            {
                                for (int j = 0; j < road.markersExt.Count; j++)
                                {
                                    for (int k = 0; k < road.markersExt[j].soData.Count; k++)
                                    {
                                        if (road.markersExt[j].soData[k].id == road.soDataExt[i].id)
                                        {
                                            road.markersExt[j].soData.RemoveAt(k);
                                            break;
                                        }
                                    }
                                }

                                road.soDataExt.RemoveAt(i);
                                i--;
                            }
                        }
                    }
                    else
                    {
                        // A null entry in soDataExt is reported only once per call, but the editor
                        // selection is cleared every time one is met.
                        if (!alert)
                            Debug.LogError("EasyRoads3Dv3 Alert: [ref: SO01] Missing Side Object info, check the Troubleshooting page in the manual or contact us (do not save the scene!))");
                        alert = true;
                        UnityEditor.Selection.activeGameObject = null;
                    }
                }
            }

            //if restored we might have side objects in the scene but not in the asset folder
            if (restored > 0)
            {
                // After any restore, the name array is rebuilt so it stays index-aligned with the
                // side object list.
                scr.sideObjectNames = new string[scr.QOQDQOOQDDQOOQ.Count];
                for (int i = 0; i < scr.QOQDQOOQDDQOOQ.Count; i++)
                {
                    scr.sideObjectNames[i] = scr.QOQDQOOQDDQOOQ[i].name;
                }

                Debug.Log("Missing Side Objects detected: " + restored + " Side Objects have been restored. Please double check the status of Side Objects in the Side Objects Manager");

                Debug.Log("Please consider reporting this process with a summary of the last steps taken that resulted in missing side objects unless you created a Unity prefab from the road network?");
            }
        }

        public static void ODQOQOQDQO(EasyRoads3Dv3.ERModularRoad[] scrpts, EasyRoads3Dv3.SideObject so, EasyRoads3Dv3.ERModularBase scr)
        {

            // Points every reference carrying the side object's id at so. On each road, only the
            // first soDataExt entry with the id is changed, together with the first matching
            // soData on each marker. On road types every matching entry is changed. Every
            // ERSideObjectInstance in the scene with the id gets so assigned.
            foreach (EasyRoads3Dv3.ERModularRoad scr1 in scrpts)
            {
                for (int i = 0; i < scr1.soDataExt.Count; i++)
                {
                    if (scr1.soDataExt[i].id == so.id)
                    {
                        scr1.soDataExt[i].sideObject = so;

                        for (int j = 0; j < scr1.markersExt.Count; j++)
                        {
                            for (int k = 0; k < scr1.markersExt[j].soData.Count; k++)
                            {
                                if (scr1.markersExt[j].soData[k].id == so.id)
                                {
                                    scr1.markersExt[j].soData[k].sideObject = so;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }

            }

            for (int i = 0; i < scr.roadTypes.Count; i++)
            {

                for (int j = 0; j < scr.roadTypes[i].soDataExt.Count; j++)
                {
                    if (scr.roadTypes[i].soDataExt[j].id == so.id)
                    {
                        scr.roadTypes[i].soDataExt[j].sideObject = so;
                    }
                }
            }

            EasyRoads3Dv3.ERSideObjectInstance[] erScr = FindObjectsOfType(typeof(EasyRoads3Dv3.ERSideObjectInstance)) as EasyRoads3Dv3.ERSideObjectInstance[];

            foreach (EasyRoads3Dv3.ERSideObjectInstance scr2 in erScr)
            {
                if (scr2.id == so.id)
                {
                    scr2.so = so;
                }
            }
        }


        /**
		 * Refresh crossings, roundabouts, custom prefabs, roads and side objects
		 * in the scene.
		 * */
        public static void ODOOCOCOCD(EasyRoads3Dv3.ERModularBase scr)
        {
            // Refreshes the scene in a fixed order: crossings, roundabouts, crossing prefabs,
            // roads, then side object instances, each with its own progress text. Every object is
            // handled in its own try, so a failure is logged by name and the rest continue. An
            // empty array skips its loop, so the progress division never uses a length of zero.
            EasyRoads3Dv3.ERCrossings[] erScrsCrossing = FindObjectsOfType(typeof(EasyRoads3Dv3.ERCrossings)) as EasyRoads3Dv3.ERCrossings[];

            int counter = 0;
            foreach (EasyRoads3Dv3.ERCrossings scr1 in erScrsCrossing)
            {
                counter++;
                EditorUtility.DisplayProgressBar("Refresh Road Network",
                                             "Refreshing crossings " + counter + " of " + erScrsCrossing.Length,
                                             (counter * 1.0f) / ((erScrsCrossing.Length) * 1.0f));
                try
                {
                    // A crossing gets UpdateTerrainSplatmap(false, true) only when
                    // ERConnectionUtility.CheckRoadTypeChanges returns false for its prefabScript.
                    if (!ERConnectionUtility.CheckRoadTypeChanges(scr, scr1.prefabScript, true, false)) scr1.UpdateTerrainSplatmap(false, true);
                }
                catch
                {
                    Debug.Log("Refresh failed: " + ((UnityEngine.Object)((Component)scr1).gameObject).name);
                }
            }

            EasyRoads3Dv3.ERRoundabouts[] erScrsRoundabout = FindObjectsOfType(typeof(EasyRoads3Dv3.ERRoundabouts)) as EasyRoads3Dv3.ERRoundabouts[];
            counter = 0;
            foreach (EasyRoads3Dv3.ERRoundabouts scr1 in erScrsRoundabout)
            {
                counter++;
                EditorUtility.DisplayProgressBar("Refresh Road Network",
                                            "Refreshing roundabouts " + counter + " of " + erScrsRoundabout.Length,
                                            (counter * 1.0f) / ((erScrsRoundabout.Length) * 1.0f));
                try
                {
                    // Roundabouts use the same condition. ODQQDDOQDD and OCOQQCDODQ run first.
                    // OOQCDQQCOO runs only when both leftFlag and rightFlag are set, and
                    // OCOCOQDOCO only if, in addition, there is at least one connection.
                    if (!ERConnectionUtility.CheckRoadTypeChanges(scr, scr1.prefabScript, false, true))
                    {
                        scr1.ODQQDDOQDD();
                        scr1.OCOQQCDODQ();
                        if (scr1.leftFlag && scr1.rightFlag)
                        {
                            scr1.OOQCDQQCOO();

                            if (scr1.connections.Count > 0) scr1.OCOCOQDOCO();

                        }
                    }
                }
                catch
                {
                    Debug.Log("Refresh failed: " + ((UnityEngine.Object)((Component)scr1).gameObject).name);
                }
            }

            EasyRoads3Dv3.ERCrossingPrefabs[] erScrs = FindObjectsOfType(typeof(EasyRoads3Dv3.ERCrossingPrefabs)) as EasyRoads3Dv3.ERCrossingPrefabs[];

            counter = 0;
            foreach (EasyRoads3Dv3.ERCrossingPrefabs scr1 in erScrs)
            {
                counter++;
                EditorUtility.DisplayProgressBar("Refresh Road Network",
                                            "Refreshing custom prefabs " + counter + " of " + erScrs.Length,
                                            (counter * 1.0f) / ((erScrs.Length) * 1.0f));

                try { scr1.OODDQDODQQ(true); }
                catch { Debug.Log("Refresh failed: " + ((UnityEngine.Object)((Component)scr1).gameObject).name); }
            }

            EasyRoads3Dv3.ERModularRoad[] roadScripts = FindObjectsOfType(typeof(EasyRoads3Dv3.ERModularRoad)) as EasyRoads3Dv3.ERModularRoad[];

            counter = 0;
            foreach (EasyRoads3Dv3.ERModularRoad scr1 in roadScripts)
            {
                counter++;
                EditorUtility.DisplayProgressBar("Refresh Road Network",
                                             "Refreshing road " + counter + " of " + roadScripts.Length,
                                             (counter * 1.0f) / ((roadScripts.Length) * 1.0f));
                try
                {
                    // A road with one marker or none is destroyed instead of rebuilt, and continue
                    // skips the rest of this iteration because its object is gone. The loop walks
                    // the array returned by FindObjectsOfType, so destroying an object does not
                    // change the sequence.
                    if (scr1.markersExt.Count <= 1)
                    {
                        UnityEngine.Object.DestroyImmediate(scr1.gameObject);
                        continue;
                    }
                    scr1.UpdateRoad(false, false);
                    // Find returns one child per call, so each loop repeats until no child named
                    // "treesERMesh", and then none named "detailERMesh", is left.
                    Transform trees = ((Component)scr1).transform.Find("treesERMesh");

                    while (trees != null)
                    {
                        DestroyImmediate(((Component)trees).gameObject);
                        trees = ((Component)scr1).transform.Find("treesERMesh");
                    }

                    trees = ((Component)scr1).transform.Find("detailERMesh");
                    while (trees != null)
                    {
                        DestroyImmediate(((Component)trees).gameObject);
                        trees = ((Component)scr1).transform.Find("detailERMesh");
                    }
                }
                catch
                {
                    Debug.Log("Refresh failed: " + ((UnityEngine.Object)((Component)scr1).gameObject).name);
                }
            }



            EasyRoads3Dv3.ERSideObjectInstance[] erScrsSideObjects = FindObjectsOfType(typeof(EasyRoads3Dv3.ERSideObjectInstance)) as EasyRoads3Dv3.ERSideObjectInstance[];

            counter = 0;
            foreach (EasyRoads3Dv3.ERSideObjectInstance scr1 in erScrsSideObjects)
            {
                counter++;
                EditorUtility.DisplayProgressBar("Refresh Road Network",
                                            "Refreshing sideobjects " + counter + " of " + erScrsSideObjects.Length,
                                            (counter * 1.0f) / ((erScrsSideObjects.Length) * 1.0f));
                // An instance whose parent road holds an active entry for its side object is
                // rebuilt with OCCDOQCQDO; any other gets the first warning. An exception during
                // the lookup, for example from an entry whose sideObject is null, gives the second
                // warning.
                if (scr1.so != null)
                {
                    EasyRoads3Dv3.ERModularRoad road = ((Transform)scr1.transform.parent).GetComponent<EasyRoads3Dv3.ERModularRoad>();
                    bool foundIt = false;
                    try
                    {
                        for (int i = 0; i < road.soDataExt.Count; i++)
                        {
                            if (road.soDataExt[i].sideObject.id == scr1.so.id && road.soDataExt[i].active)
                            {
                                foundIt = true;
                                break;
                            }
                        }

                        if (foundIt)
                            ERSideObjectBuilder.OCCDOQCQDO(scr, road, scr1.so);
                        else
                        {
                            Debug.LogWarning("EasyRoads3Dv3 warning: the side object " + scr1.so.name + " (game object ) exists while this side object is currently not active for this road: road name: " + road.gameObject.name);
                        }
                    }
                    catch
                    {
                        Debug.LogWarning("EasyRoads3Dv3 warning: the side object " + scr1.so.name + " (game object ) exists while this side object currently does not exist in road object: " + road.gameObject.name);
                    }
                }
            }
            SceneView.lastActiveSceneView.Repaint();
            EditorUtility.ClearProgressBar();
        }

        /**
		 * Store meshes in the asset folder, fixes problems 
		 * with lighting
		 * */
        public static void StoreInAssetsFolder(EasyRoads3Dv3.ERModularBase scr)
        {
            // Saves every mesh under the network that is not yet a project asset into a folder
            // named after the scene, the network object and scr.assetsFolderID. A mesh counts as
            // unsaved when its asset path is empty or equals the scene path. With an unsaved
            // scene, only a dialog is shown.
            MeshFilter[] meshScripts = ((GameObject)scr.gameObject).GetComponentsInChildren<MeshFilter>();
            string scenePath = EditorApplication.currentScene;
            if (scenePath == "")
            {
                EditorUtility.DisplayDialog("Mesh Assets", "Please save the scene first.", "close");
            }
            else
            {
                string[] scenePathArray = scenePath.Split(char.Parse("/"));
                scenePathArray[scenePathArray.Length - 1] = scenePathArray[scenePathArray.Length - 1];
                // The last path part minus its final 6 characters is the scene name, which expects
                // the ".unity" extension. Example: Assets/Scenes/Main.unity gives Main.
                string sceneName = scenePathArray[scenePathArray.Length - 1].Substring(0, scenePathArray[scenePathArray.Length - 1].Length - 6);

                // assetsFolderID is created once and kept on the network, so later calls reuse the
                // same folder. Random.Range with int arguments excludes the maximum, giving
                // 1000000 to 9999998, always seven digits.
                if (scr.assetsFolderID == "") scr.assetsFolderID = UnityEngine.Random.Range(1000000, 9999999).ToString();
                string dirName = EROperations.OOCCCDDCQO + "Scene Meshes/" + sceneName + "_" + ((UnityEngine.Object)((Component)scr).gameObject).name + "_" + scr.assetsFolderID;

                // dirName is relative to the project directory. The absolute dir is used for the
                // existence checks and CheckMeshName, and the relative filePath for
                // AssetDatabase.CreateAsset.
                string dir = System.IO.Directory.GetCurrentDirectory();
                if (!System.IO.Directory.Exists(dir + "/" + dirName))
                {
                    try
                    {


                        System.IO.Directory.CreateDirectory(dir + "/" + dirName);
                    }
                    catch { Debug.LogError("Unable to create directory: " + dirName); }
                }

                dir = dir + "/" + dirName;

                string filePath;
                List<string> files = new List<string>();
                List<int> counters = new List<int>();


                int total = meshScripts.Length;
                int cnt = 1;

                foreach (MeshFilter m in meshScripts)
                {
                    EditorUtility.DisplayProgressBar("Storing mesh data",
                                                 "Processing Mesh " + cnt + " of " + total,
                                                 (cnt * 1.0f) / ((total) * 1.0f));
                    string path = AssetDatabase.GetAssetOrScenePath(m.sharedMesh);
                    if (path == scenePath || path == "")
                    {
                        // Each asset file is named after the mesh's GameObject plus a five-digit
                        // counter, and CheckMeshName picks the first free number.
                        filePath = dirName + "/" + CheckMeshName(dir, ((UnityEngine.Object)((Component)m).gameObject).name, 0) + ".asset";

                        try { AssetDatabase.CreateAsset(m.sharedMesh, filePath); }
                        catch
                        {
                            Debug.LogError("Unable to create mesh asset: " + filePath);
                        }
                    }
                    cnt++;
                }
                AssetDatabase.SaveAssets();
                AssetDatabase.Refresh();
                AssetDatabase.SaveAssets();
                EditorUtility.ClearProgressBar();
            }
        }

        /// <summary>
        /// Tries counter, counter + 1 and so on until dir/&lt;mesh&gt;&lt;five-digit
        /// counter&gt;.asset does not exist, and returns that name without the extension. Example:
        /// with Road00000.asset and Road00001.asset present and counter 0, it returns Road00002.
        /// The loop variable fileExists becomes true once a free name is found.
        /// </summary>
        public static string CheckMeshName(string dir, string mesh, int counter)
        {
            string newName = "";
            string path;
            bool fileExists = false;
            while (!fileExists)
            {
                path = dir + "/" + mesh + counter.ToString("D5") + ".asset";
                if (!System.IO.File.Exists(path))
                {
                    newName = mesh + counter.ToString("D5");
                    fileExists = true;
                }
                counter++;
            }
            return newName;
        }

        public static void UpdateIndentsSurrounding(EasyRoads3Dv3.ERModularRoad scr, int marker, int index)
        {
            // Copies one setting from the marker at position marker to every marker of the road,
            // itself included: index 0 copies leftIndent, 1 rightIndent, 2 leftSurrounding, 3
            // rightSurrounding. Any other index copies nothing. The road is rebuilt either way,
            // and then the pending side object updates of its base script run.
            for (int i = 0; i < scr.markersExt.Count; i++)
            {
                if (index == 0) scr.markersExt[i].leftIndent = scr.markersExt[marker].leftIndent;
                if (index == 1) scr.markersExt[i].rightIndent = scr.markersExt[marker].rightIndent;
                if (index == 2) scr.markersExt[i].leftSurrounding = scr.markersExt[marker].leftSurrounding;
                if (index == 3) scr.markersExt[i].rightSurrounding = scr.markersExt[marker].rightSurrounding;
            }
            scr.UpdateRoad(false, false);
            UpdateSideObjectsInScene(scr.baseScript);
        }

        public static GameObject CreateTerrainBackUpPrefab(EasyRoads3Dv3.ERTerrain scr)
        {
            // Returns the backup prefab for this terrain's TerrainData, creating one when none
            // exists. The backup folder is checked or created first, and if that fails the result
            // is null.
            TerrainData td = ((Component)scr).gameObject.GetComponent<Terrain>().terrainData;
            GameObject prefab = null;
            string dirName = EROperations.OOCCCDDCQO + "Backup Data/";

            string dir = System.IO.Directory.GetCurrentDirectory();
            string dir2 = dir + "/" + dirName;
            if (CheckTerrainBackUpFolder(dir2))
            {
                string[] filesList = System.IO.Directory.GetFiles(dir2, "*.prefab");

                string filepath;
                string filepath2;

                foreach (object obj in filesList)
                {
                    filepath = (string)obj;
                    // Directory.GetFiles returns full paths built from dir2, so the project
                    // directory prefix is removed to give the relative path that LoadAssetAtPath
                    // expects.
                    filepath2 = filepath.Replace(dir + "/", "");
                    Debug.Log(filepath2);
                    prefab = (GameObject)AssetDatabase.LoadAssetAtPath(filepath2, typeof(GameObject));
                    // The first prefab whose ERTerrain references this TerrainData is kept by the
                    // break. Every other candidate is reset to null, so after the loop prefab is
                    // either the match or null.
                    if (prefab != null && prefab.GetComponent<ERTerrain>())
                    {
                        if (prefab.GetComponent<EasyRoads3Dv3.ERTerrain>().terrain == td)
                        {
                            break;
                        }
                    }
                    prefab = null;
                }
                if (prefab == null)
                {
                    // A new backup is named after the TerrainData plus the UTC seconds since the
                    // Unix epoch. The temporary scene object is destroyed once the prefab asset
                    // exists, and the asset is returned.
                    prefab = new GameObject(((UnityEngine.Object)td).name + " " + (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds.ToString());
                    prefab.AddComponent<ERTerrain>();
                    GameObject created = PrefabUtility.CreatePrefab(dirName + ((UnityEngine.Object)prefab).name + ".prefab", prefab);
                    UnityEngine.Object.DestroyImmediate(prefab);
                    prefab = created;
                    AssetDatabase.SaveAssets();
                    AssetDatabase.Refresh();
                }
            }
            return prefab;
        }

        /// <summary>
        /// Returns true when the folder already exists or could be created; a creation failure is
        /// logged and returns false.
        /// </summary>
        public static bool CheckTerrainBackUpFolder(string path)
        {
            if (!System.IO.Directory.Exists(path))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(path);
                    return true;
                }
                catch { Debug.LogError("Unable to create directory: " + path); return false; }
            }
            return true;
        }

        /*
         * Generate preview images for use in the editor
		 * */
        public static Texture2D[] OCDCOOQDQD(string folder, string[] prefabs)
        {
            // Builds one preview texture per prefab name, loaded from Resources at folder/name. An
            // entry is added even when AssetPreview returns null, so the result stays
            // index-aligned with prefabs. In non-null previews, every pixel exactly equal to
            // replaceColor becomes newColorBack, whose alpha is 0.
            List<Texture2D> icons = new List<Texture2D>();

            for (int i = 0; i < prefabs.Length; i++)
            {
                GameObject newIcons = (GameObject)Resources.Load(folder + "/" + prefabs[i]);
                icons.Add(AssetPreview.GetAssetPreview(newIcons));

                Color replaceColor = new Color(0.3215686f, 0.3215686f, 0.3215686f, 1);
                Color newColorBack = new Color(0.322f, 0.322f, 0.322f, 0);
                if (icons[i] != null)
                {
                    // y runs over the width and is passed as the x coordinate, and x runs over the
                    // height as the y coordinate, so every pixel is visited once.
                    for (int y = 0; y < ((Texture)icons[i]).width; y++)
                    {
                        for (int x = 0; x < ((Texture)icons[i]).height; x++)
                        {
                            if (icons[i].GetPixel(y, x) == replaceColor)
                            {
                                icons[i].SetPixel(y, x, newColorBack);
                            }
                        }
                    }
                    // Apply uploads the changed pixels to the texture; pixels set without it are
                    // not shown.
                    icons[i].Apply();
                }
            }
            return icons.ToArray();
        }

        public static Texture2D OQDQDDODDC()
        {
            // Builds a 128 x 128 texture with a vertical gradient. With the dark skin the gray
            // runs from 0.6 on row 0 to about 0.848 on row 127. With the light skin it runs from
            // about 0.502 on row 1 to about 0.746 on row 126, with black rows 0 and 127 and black
            // columns 0 and 127. The four corners are then made transparent white.
            Texture2D target = new Texture2D(128, 128);
            Color c = Color.white;
            float color;
            bool skin = EditorGUIUtility.isProSkin;

            for (int j = 0; j < 128; j++)
            {
                if (skin)
                    color = 0.6f + (((float)j) / 128) * 0.25f;
                else
                {
                    color = 0.5f + (((float)j) / 128) * 0.25f;
                    if (j == 0 || j == 127) color = 0;
                }
                c = new Color(color, color, color, 1.0f);
                for (int i = 0; i < 128; i++)
                {
                    if (!skin && (i == 0 || i == 127))
                    {
                        target.SetPixel(i, j, Color.black);
                    }
                    else
                    {
                        target.SetPixel(i, j, c);
                    }
                }
            }
            c = new Color(1, 1, 1, 0);
            target.SetPixel(0, 0, c);
            target.SetPixel(0, 127, c);
            target.SetPixel(127, 127, c);
            target.SetPixel(127, 0, c);
            target.Apply();
            return target;
        }

        /*
                 * Store the secondary dynamic prefab meshdata in a seperate asset 
                 * so it can be stored as part of a project
         */
        public static void CreateDynamicMeshAssets(string[] prefabs, EasyRoads3Dv3.ERModularBase baseScript)
        {
            // For each name under Resources "dynamic prefabs/", a prefab whose MeshFilter has no
            // mesh gets one. An instance is built: a crossing that also has ERCrossingPrefabs
            // through OOCOODDCDO, a roundabout through three calls after baseScript is set. Its
            // mesh is saved under "prefab meshes/" and assigned to the prefab. Assets are saved
            // and refreshed once at the end, only if something changed.
            bool changed = false;
            for (int i = 0; i < prefabs.Length; i++)
            {
                GameObject newprefab = (GameObject)Resources.Load("dynamic prefabs/" + prefabs[i]);
                if (newprefab.GetComponent<MeshFilter>())
                {
                    if (((Component)newprefab.GetComponent<MeshFilter>()).GetComponent<MeshFilter>().sharedMesh == null)
                    {
                        GameObject go = (GameObject)Instantiate(newprefab);
                        if (newprefab.GetComponent<MeshFilter>().sharedMesh == null)
                        {
                            if (go.GetComponent<EasyRoads3Dv3.ERCrossings>())
                            {
                                if (go.GetComponent<EasyRoads3Dv3.ERCrossingPrefabs>())
                                {
                                    go.GetComponent<EasyRoads3Dv3.ERCrossingPrefabs>().isSceneObject = true;
                                    go.GetComponent<EasyRoads3Dv3.ERCrossings>().prefabScript = go.GetComponent<EasyRoads3Dv3.ERCrossingPrefabs>() as EasyRoads3Dv3.ERCrossingPrefabs;
                                    go.GetComponent<EasyRoads3Dv3.ERCrossings>().OOCOODDCDO(newprefab.GetComponent<EasyRoads3Dv3.ERCrossings>());
                                }
                            }
                            else if (((GameObject)go).GetComponent<EasyRoads3Dv3.ERRoundabouts>())
                            {
                                go.GetComponent<EasyRoads3Dv3.ERRoundabouts>().baseScript = baseScript;
                                go.GetComponent<EasyRoads3Dv3.ERCrossingPrefabs>().isSceneObject = true;
                                go.GetComponent<EasyRoads3Dv3.ERRoundabouts>().ODQQDDOQDD();
                                go.GetComponent<EasyRoads3Dv3.ERRoundabouts>().OCOQQCDODQ();
                                go.GetComponent<EasyRoads3Dv3.ERRoundabouts>().OOQCDQQCOO();
                            }
                            //create & save the new meshfilter
                            string path = EROperations.OOCCCDDCQO + "prefab meshes/" + ((UnityEngine.Object)newprefab).name + "_dynamic.asset";
                            // The generated mesh becomes an asset before the temporary instance is
                            // destroyed, and the prefab's MeshFilter keeps referencing that asset.
                            AssetDatabase.CreateAsset(go.GetComponent<MeshFilter>().sharedMesh, path);
                            //put the mesh filter in the prefab



                            newprefab.GetComponent<MeshFilter>().sharedMesh = go.GetComponent<MeshFilter>().sharedMesh;
                            changed = true;
                        }
                        UnityEngine.Object.DestroyImmediate(go);
                    }
                }
            }

            if (changed)
            {
                AssetDatabase.SaveAssets();
                AssetDatabase.Refresh();
            }
        }

        #region sideobjectfunctions
        public static void ResetSideObjectsOnRoad(EasyRoads3Dv3.ERModularBase scr, EasyRoads3Dv3.ERModularRoad OQODDCQDQQ)
        {
            // Adds an ERSORoadExt entry to the road for each network side object it does not
            // reference yet, comparing by object reference, so repeated calls add nothing new.
            // Existing entries are left as they are. The road's sideObjectNames is then rebuilt by
            // ERSideObjectBuilder.OOCOQCDODQ.
            for (int i = 0; i < scr.QOQDQOOQDDQOOQ.Count; i++)
            {
                bool foundMatch = false;
                for (int j = 0; j < OQODDCQDQQ.soDataExt.Count; j++)
                {
                    if (scr.QOQDQOOQDDQOOQ[i] == OQODDCQDQQ.soDataExt[j].sideObject)
                    {
                        foundMatch = true;
                        break;
                    }
                }
                if (!foundMatch) OQODDCQDQQ.soDataExt.Add(EasyRoads3Dv3.ERSORoadExt.CreateInstance(scr.QOQDQOOQDDQOOQ[i]));
            }
            OQODDCQDQQ.sideObjectNames = EasyRoads3Dv3.ERSideObjectBuilder.OOCOQCDODQ(OQODDCQDQQ);
        }
        #endregion

        public static bool AddRoadToSelected(ref List<EasyRoads3Dv3.SelectedObject> objects, EasyRoads3Dv3.ERModularRoad scr, int marker,
            ref bool joinRoadsFlag, ref bool alignMarkersFlag)
        {
            // Toggles one marker of a road in the selection list, returning false when it was
            // removed and true when added. A road already listed gains or loses the marker, and
            // loses its entry when its last marker goes; a road not listed gets a new
            // SelectedObject. roadUpdate on the road is cleared first.
            scr.roadUpdate = false;
            bool clearArray = false;
            bool done = false;
            bool returnVal = true;
            for (int i = 0; i < objects.Count; i++)
            {
                if (scr == objects[i].roadScr)
                {
                    for (int j = 0; j < objects[i].markers.Count; j++)
                    {
                        if (marker == objects[i].markers[j])
                        {
                            objects[i].markers.RemoveAt(j);
                            if (objects[i].markers.Count == 0)
                            {
                                objects.RemoveAt(i);
                            }
                            done = true;
                            returnVal = false;
                            break;
                        }
                    }
                    if (!done)
                    {
                        objects[i].markers.Add(marker);
                        done = true;
                    }
                    break;
                }
            }
            if (!done)
            {
                objects.Add(EasyRoads3Dv3.SelectedObject.CreateInstance(scr, null, marker));
            }
            joinRoadsFlag = false;

            // joinRoadsFlag needs exactly two roads with one selected marker each, neither a
            // closedTrack. Each marker must be first or last, with no prefab on that end, and the
            // roads need the same road type and roadShape count. Example: marker 0 of road A
            // without a start prefab and marker 7 of 8-marker road B without an end prefab
            // qualify.
            if (objects.Count == 2)
            {
                if (objects[0].markers.Count == 1 && objects[1].markers.Count == 1)
                {
                    if (!objects[0].roadScr.closedTrack && !objects[1].roadScr.closedTrack)
                    {
                        if (objects[0].markers[0] == 0 || objects[0].markers[0] == objects[0].roadScr.markersExt.Count - 1)
                        {
                            if (objects[1].markers[0] == 0 || objects[1].markers[0] == objects[1].roadScr.markersExt.Count - 1)
                            {
                                if (objects[0].markers[0] == 0 && objects[0].roadScr.startPrefabScript == null)
                                {
                                    if (objects[1].markers[0] == 0 && objects[1].roadScr.startPrefabScript == null ||
                                        objects[1].markers[0] == objects[1].roadScr.markersExt.Count - 1 && objects[1].roadScr.endPrefabScript == null)
                                    {
                                        if (objects[0].roadScr.roadType == objects[1].roadScr.roadType)
                                        {
                                            if (objects[0].roadScr.roadShape.Count == objects[1].roadScr.roadShape.Count)
                                            {
                                                joinRoadsFlag = true;
                                            }
                                        }
                                    }
                                }
                                else if (objects[0].markers[0] == objects[0].roadScr.markersExt.Count - 1 && objects[0].roadScr.endPrefabScript == null)
                                {
                                    if (objects[1].markers[0] == 0 && objects[1].roadScr.startPrefabScript == null ||
                                        objects[1].markers[0] == objects[1].roadScr.markersExt.Count - 1 && objects[1].roadScr.endPrefabScript == null)
                                    {
                                        if (objects[0].roadScr.roadType == objects[1].roadScr.roadType)
                                        {
                                            if (objects[0].roadScr.roadShape.Count == objects[1].roadScr.roadShape.Count)
                                            {
                                                joinRoadsFlag = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            alignMarkersFlag = false;
            // alignMarkersFlag needs a single road with three or more selected markers, or with
            // two that are not neighbors. Example: markers 2 and 5 differ by 3 and set it; markers
            // 2 and 3 do not.
            if (objects.Count == 1)
            {
                if (objects[0].markers.Count >= 3)
                    alignMarkersFlag = true;
                else if (objects[0].markers.Count == 2)
                {
                    if (Mathf.Abs(objects[0].markers[0] - objects[0].markers[1]) > 1)
                        alignMarkersFlag = true;
                }
            }

            // The bridge flags are recomputed after every change to the selection.
            ODCOOCDDOC(objects);

            return returnVal;
        }



        public static bool AddPrefabToSelected(ref List<EasyRoads3Dv3.SelectedObject> objects, EasyRoads3Dv3.ERCrossingPrefabs scr)
        {
            // Toggles a crossing prefab in the selection: an existing entry is removed and false
            // returned. Otherwise a new entry with no road and marker 0 is added and true
            // returned.
            bool clearArray = false;
            bool done = false;
            for (int i = 0; i < objects.Count; i++)
            {
                if (scr == objects[i].prefabScr)
                {
                    objects.RemoveAt(i);
                    done = true;
                    return false;
                }
            }
            if (!done)
            {
                objects.Add(EasyRoads3Dv3.SelectedObject.CreateInstance(null, scr, 0));
                return true;
            }
            else
                return true;
        }

        public static void RemoveMarkerFromSelected(ref List<EasyRoads3Dv3.SelectedObject> objects, EasyRoads3Dv3.ERModularRoad scr, int marker)
        {
            // Removes the first occurrence of marker from the road's entry. Unlike
            // AddRoadToSelected, the road entry stays even when its marker list becomes empty, and
            // no flags are recomputed.
            for (int i = 0; i < objects.Count; i++)
            {
                if (scr == objects[i].roadScr)
                {
                    for (int j = 0; j < objects[i].markers.Count; j++)
                    {
                        if (marker == objects[i].markers[j])
                        {
                            objects[i].markers.RemoveAt(j);
                            break;
                        }
                    }
                    break;
                }
            }
        }

        public static void ODCOOCDDOC(List<EasyRoads3Dv3.SelectedObject> selectedObjects)
        {

            // Resets the four bridge flags on OCODQODCOO, then sets them from what OQQCCCQCQD
            // finds. A bridge side object with nonzero bridgeLength sets the length flag. A second
            // selected road sets the height flag. Both secondary markers, plus either a nonzero
            // bridgeLength or a second primary marker, set the align flag. meshBridgeFlag goes
            // with the length or height flag.
            OCODQODCOO.meshBridgeFlag = false;
            OCODQODCOO.meshBridgeHeightFlag = false;
            OCODQODCOO.meshBridgeLengthFlag = false;
            OCODQODCOO.meshBridgeAlignRoadFlag = false;


            EasyRoads3Dv3.ERModularRoad road1 = null;
            EasyRoads3Dv3.ERModularRoad road2 = null;

            EasyRoads3Dv3.ERMarkerExt m1_1 = null;
            EasyRoads3Dv3.ERMarkerExt m1_2 = null;
            EasyRoads3Dv3.ERMarkerExt m2_1 = null;
            EasyRoads3Dv3.ERMarkerExt m2_2 = null;
            int m1_int = -1;
            EasyRoads3Dv3.SideObject so = null;

            OQQCCCQCQD(selectedObjects, ref road1, ref road2, ref m1_1, ref m1_2, ref m2_1, ref m2_2, ref m1_int, ref so);

            if (road1 != null)//bridging is allowed 
            {
                if (road1.markersExt.Count >= m1_int && so.bridgeLength != 0)
                {
                    OCODQODCOO.meshBridgeLengthFlag = true;
                    OCODQODCOO.meshBridgeFlag = true;
                }
            }
            if (road2 != null)
            {
                OCODQODCOO.meshBridgeHeightFlag = true;
                OCODQODCOO.meshBridgeFlag = true;

                if (m2_1 != null && m2_2 != null)
                {
                    if (so.bridgeLength != 0 || m1_2 != null)
                    {
                        OCODQODCOO.meshBridgeAlignRoadFlag = true;
                    }
                }
            }
        }

        public static void SetBridgeAlignment(EasyRoads3Dv3.ERModularBase scr, List<EasyRoads3Dv3.SelectedObject> selectedObjects, int target, bool height, bool length, bool secondary)
        {
            // Applies the requested bridge corrections to the markers found by OQQCCCQCQD. The
            // marker after the primary one on its road, when present, replaces any second selected
            // marker as m1_2. Every marker is recorded for undo first. Height, length and
            // secondary alignment then run in that order, so each step sees the previous one's
            // result. Both roads and pending side objects are rebuilt.
            EasyRoads3Dv3.ERModularRoad road1 = null;
            EasyRoads3Dv3.ERModularRoad road2 = null;

            EasyRoads3Dv3.ERMarkerExt m1_1 = null;
            EasyRoads3Dv3.ERMarkerExt m1_2 = null;
            EasyRoads3Dv3.ERMarkerExt m2_1 = null;
            EasyRoads3Dv3.ERMarkerExt m2_2 = null;
            int m1_int = -1;

            EasyRoads3Dv3.SideObject so = null;

            OQQCCCQCQD(selectedObjects, ref road1, ref road2, ref m1_1, ref m1_2, ref m2_1, ref m2_2, ref m1_int, ref so);

            if (m1_int + 1 < road1.markersExt.Count)
            {
                m1_2 = (EasyRoads3Dv3.ERMarkerExt)road1.markersExt[m1_int + 1];
            }


            if (m1_1 != null) UnityEditor.Undo.RecordObject(m1_1, "Road change");
            if (m1_2 != null) UnityEditor.Undo.RecordObject(m1_2, "Road change");
            if (m2_1 != null) UnityEditor.Undo.RecordObject(m2_1, "Road change");
            if (m2_2 != null) UnityEditor.Undo.RecordObject(m2_2, "Road change");



            if (height) ODDCDCOQCD(scr, selectedObjects, target, road1, road2, m1_1, m1_2, m2_1, m2_2, m1_int, so);
            if (length) OQDDDQCCCQ(scr, selectedObjects, target, road1, road2, m1_1, m1_2, m2_1, m2_2, m1_int, so);
            if (secondary) OOQQOQDOOO(scr, selectedObjects, target, road1, road2, m1_1, m1_2, m2_1, m2_2, m1_int, so);

            road1.UpdateRoad(false, false);
            if (road2 != null) road2.UpdateRoad(false, false);
            UpdateSideObjectsInScene(scr);
        }

        public static void ODDCDCOQCD(EasyRoads3Dv3.ERModularBase scr, List<EasyRoads3Dv3.SelectedObject> selectedObjects, int target,
            EasyRoads3Dv3.ERModularRoad road1, EasyRoads3Dv3.ERModularRoad road2,
            EasyRoads3Dv3.ERMarkerExt m1_1, EasyRoads3Dv3.ERMarkerExt m1_2,
            EasyRoads3Dv3.ERMarkerExt m2_1, EasyRoads3Dv3.ERMarkerExt m2_2,
            int m1_int, EasyRoads3Dv3.SideObject so)
        {
            // Matches the heights of the primary and secondary markers; any missing road, marker
            // or side object ends the call. With target 1 the secondary markers are leveled to
            // their mean and the primary ones placed bridgeHeight above it. Example: secondary
            // markers at y 10 and 14 become 12, and with bridgeHeight 6 the primary markers go to
            // 18.
            if (road1 == null || road2 == null || m1_1 == null || m1_2 == null || m2_1 == null || m2_2 == null || so == null) return;
            float val;
            if (target == 1)
            { //height of seconday 
                val = (m2_1.position.y + m2_2.position.y) * 0.5f;
                m2_1.position.y = val;
                m2_2.position.y = val;

                val = m2_1.position.y + so.bridgeHeight;
                m1_1.position.y = val;
                if (m1_int + 1 < road1.markersExt.Count)
                {
                    m1_2 = (EasyRoads3Dv3.ERMarkerExt)road1.markersExt[m1_int + 1];
                    m1_2.position.y = val;
                }

            }
            else
            {
                // Otherwise, each primary marker lower than the active terrain's origin y plus
                // bridgeHeight is lifted to 0.5 above that value. The primary markers are then
                // leveled to their mean and the secondary ones placed bridgeHeight below. Example:
                // origin y 0, bridgeHeight 6, primary markers at 4 and 9: the first becomes 6.5,
                // the mean is 7.75, and the secondary markers go to 1.75.
                Vector3 t_vec = m1_1.position;
                scr.FloatMarkerToGround(ref t_vec);
                Vector3 t_terpos = scr.activeTerrain.transform.position;

                if (m1_1.position.y < t_terpos.y + so.bridgeHeight)
                {
                    m1_1.position.y = t_terpos.y + so.bridgeHeight + 0.5f;
                }

                t_vec = m1_2.position;
                scr.FloatMarkerToGround(ref t_vec);
                if (m1_2.position.y < t_terpos.y + so.bridgeHeight)
                {
                    m1_2.position.y = t_terpos.y + so.bridgeHeight + 0.5f;
                }

                val = (m1_1.position.y + m1_2.position.y) * 0.5f;
                m1_1.position.y = val;
                m1_2.position.y = val;

                val = m1_1.position.y - so.bridgeHeight;
                m2_1.position.y = val;
                m2_2.position.y = val;
            }
        }

        public static void OQDDDQCCCQ(EasyRoads3Dv3.ERModularBase scr, List<EasyRoads3Dv3.SelectedObject> selectedObjects, int target,
        EasyRoads3Dv3.ERModularRoad road1, EasyRoads3Dv3.ERModularRoad road2,
        EasyRoads3Dv3.ERMarkerExt m1_1, EasyRoads3Dv3.ERMarkerExt m1_2,
        EasyRoads3Dv3.ERMarkerExt m2_1, EasyRoads3Dv3.ERMarkerExt m2_2,
        int m1_int, EasyRoads3Dv3.SideObject so)
        {
            // Keeps the direction from m1_1 to m1_2 and moves m1_2 so the 3D distance equals
            // so.bridgeLength. Example: m1_1 at (0, 0, 0), m1_2 at (3, 0, 4) and bridgeLength 10
            // give (6, 0, 8). Coincident markers give a zero direction, which puts m1_2 on m1_1.
            if (m1_1 == null || m1_2 == null) return;
            Vector3 t_vec = (m1_2.position - m1_1.position).normalized;
            m1_2.position = m1_1.position + t_vec * so.bridgeLength;
        }


        public static void OOQQOQDOOO(EasyRoads3Dv3.ERModularBase scr, List<EasyRoads3Dv3.SelectedObject> selectedObjects, int target,
        EasyRoads3Dv3.ERModularRoad road1, EasyRoads3Dv3.ERModularRoad road2,
        EasyRoads3Dv3.ERMarkerExt m1_1, EasyRoads3Dv3.ERMarkerExt m1_2,
        EasyRoads3Dv3.ERMarkerExt m2_1, EasyRoads3Dv3.ERMarkerExt m2_2,
        int m1_int, EasyRoads3Dv3.SideObject so)
        {
            // Moves both secondary markers onto the line through the midpoint of the primary
            // markers that is perpendicular to them in the xz plane, keeping each marker's y. v1
            // is orgDir turned in that plane: (1, 0, 0) gives (0, 0, -1). Each marker keeps its
            // distance from the point ERNetworkTools.ODOOQOQOQQ returns for it, and ODQDOOOOOO
            // picks the side.
            if (road1 == null || road2 == null || m1_1 == null || m1_2 == null || m2_1 == null || m2_2 == null || so == null) return;

            Vector3 orgDir = (m1_2.position - m1_1.position).normalized;
            Vector3 v1 = new Vector3(orgDir.z, 0, -orgDir.x).normalized;
            Vector3 mp = Vector3.Lerp(m1_1.position, m1_2.position, 0.5f);

            float val = m2_1.position.y;
            Vector3 pc = EasyRoads3Dv3.ERNetworkTools.ODOOQOQOQQ(m1_2.position, m1_1.position, m2_1.position);
            float dist = Vector3.Distance(pc, m2_1.position);
            if (EasyRoads3Dv3.ERNetworkTools.ODQDOOOOOO(m1_2.position, m1_1.position, m2_1.position))
            {
                m2_1.position = mp + v1 * dist;
            }
            else
            {
                m2_1.position = mp + (-v1 * dist);
            }
            m2_1.position.y = val;

            val = m2_2.position.y;
            pc = EasyRoads3Dv3.ERNetworkTools.ODOOQOQOQQ(m1_2.position, m1_1.position, m2_2.position);
            dist = Vector3.Distance(pc, m2_2.position);
            if (EasyRoads3Dv3.ERNetworkTools.ODQDOOOOOO(m1_2.position, m1_1.position, m2_2.position))
            {
                m2_2.position = mp + v1 * dist;
            }
            else
            {
                m2_2.position = mp + (-v1 * dist);
            }
            m2_2.position.y = val;
        }

        /* Find the so referenced settings and the application of it either on the selected or a secondary slot */
        public static void OQQCCCQCQD(List<EasyRoads3Dv3.SelectedObject> selectedObjects,
        ref EasyRoads3Dv3.ERModularRoad road1,
        ref EasyRoads3Dv3.ERModularRoad road2,
        ref EasyRoads3Dv3.ERMarkerExt m1_1,
        ref EasyRoads3Dv3.ERMarkerExt m1_2,
        ref EasyRoads3Dv3.ERMarkerExt m2_1,
        ref EasyRoads3Dv3.ERMarkerExt m2_2,
        ref int m1_int,
        ref EasyRoads3Dv3.SideObject so)
        {
            // Finds a bridge in the selection. For each in-range selected marker, an active soData
            // whose side object is a bridge object of objectType 0 sets road1, m1_1, m1_int and
            // so. A road with exactly two selected markers supplies the other as m1_2. With
            // exactly two roads selected, the other road's markers become m2_1 and m2_2. The break
            // leaves only the soData loop, so the last match wins.
            for (int i = 0; i < selectedObjects.Count; i++)
            {
                for (int j = 0; j < selectedObjects[i].markers.Count; j++)
                {
                    if (selectedObjects[i].markers[j] < selectedObjects[i].roadScr.markersExt.Count)
                    {
                        EasyRoads3Dv3.ERMarkerExt m = (EasyRoads3Dv3.ERMarkerExt)selectedObjects[i].roadScr.markersExt[selectedObjects[i].markers[j]];
                        for (int k = 0; k < m.soData.Count; k++)
                        {
                            if (m.soData[k].active)
                            {
                                if (m.soData[k].sideObject.bridgeObject && m.soData[k].sideObject.objectType == 0)
                                {
                                    so = m.soData[k].sideObject;
                                    road1 = selectedObjects[i].roadScr;
                                    m1_1 = m;
                                    m1_int = selectedObjects[i].markers[j];
                                    if (selectedObjects[i].markers.Count == 2)
                                    {
                                        if (j == 0)
                                            m1_2 = (EasyRoads3Dv3.ERMarkerExt)selectedObjects[i].roadScr.markersExt[selectedObjects[i].markers[1]];
                                        else
                                            m1_2 = (EasyRoads3Dv3.ERMarkerExt)selectedObjects[i].roadScr.markersExt[selectedObjects[i].markers[0]];
                                    }
                                    if (selectedObjects.Count == 2)
                                    {
                                        if (i == 0)
                                        {
                                            road2 = selectedObjects[1].roadScr;
                                            m2_1 = (EasyRoads3Dv3.ERMarkerExt)selectedObjects[1].roadScr.markersExt[selectedObjects[1].markers[0]];
                                            if (selectedObjects[1].markers.Count == 2)
                                                m2_2 = (EasyRoads3Dv3.ERMarkerExt)selectedObjects[1].roadScr.markersExt[selectedObjects[1].markers[1]];

                                        }
                                        else
                                        {
                                            road2 = selectedObjects[0].roadScr;
                                            m2_1 = (EasyRoads3Dv3.ERMarkerExt)selectedObjects[0].roadScr.markersExt[selectedObjects[0].markers[0]];
                                            if (selectedObjects[0].markers.Count == 2)
                                                m2_2 = (EasyRoads3Dv3.ERMarkerExt)selectedObjects[0].roadScr.markersExt[selectedObjects[0].markers[1]];

                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        /**
		 * get a list of roads that are active
		 * */
        public static List<EasyRoads3Dv3.ERModularRoad> GetActiveRoads(EasyRoads3Dv3.ERModularRoad[] roadScripts, bool flag, EasyRoads3Dv3.ERModularRoad selRoad, bool locked = false)
        {
            // Clears sosCleared on every road, then returns either a copy of all roads when flag
            // is false, or only the unlocked ones. The selected road is judged by the locked
            // argument instead of its own locked field.
            foreach (EasyRoads3Dv3.ERModularRoad s in roadScripts)
                s.sosCleared = false;
            if (flag)
            {
                List<EasyRoads3Dv3.ERModularRoad> active = new List<EasyRoads3Dv3.ERModularRoad>();
                foreach (EasyRoads3Dv3.ERModularRoad s in roadScripts)
                {
                    if (s != selRoad)
                    {
                        if (!s.locked)
                        {
                            active.Add(s);
                        }
                    }
                    else
                    {
                        if (!locked)
                        {
                            active.Add(s);
                        }
                    }
                }
                return active;
            }
            else
            {
                return new List<EasyRoads3Dv3.ERModularRoad>(roadScripts);
            }

        }

        public static void ERMinMaxSlider(string label, int currentViewWidth, ref float minXPosition, ref float maxXPosition, float min, float max)
        {
            ERMinMaxSlider(new GUIContent(label), currentViewWidth, ref minXPosition, ref maxXPosition, min, max);
        }

        public static void ERMinMaxSlider(GUIContent label, int currentViewWidth, ref float minXPosition, ref float maxXPosition, float min, float max)
        {
            // Lays out, on one row, a label of the given width, a 30-pixel float field for the
            // minimum, the slider, and a 30-pixel field for the maximum. Typed values are read
            // before the slider draws, and neither field clamps them to min and max.
            EditorGUILayout.BeginHorizontal();
            GUILayout.Label(label, GUILayout.Width(currentViewWidth));
            GUILayout.FlexibleSpace();
            minXPosition = EditorGUILayout.FloatField(minXPosition, GUILayout.Width(30.0f));
            EditorGUILayout.MinMaxSlider(ref minXPosition, ref maxXPosition, min, max);
            maxXPosition = EditorGUILayout.FloatField(maxXPosition, GUILayout.Width(30.0f));
            EditorGUILayout.EndHorizontal();
        }

        /*
        * Shows a welcome notification the first time this is called,
        * and a one time follow-up notification on a later call.
        * */

        public static void CheckNotifications(EasyRoads3Dv3.ERModularBase scr)
        {
            // Shows up to two notifications, tracked by EditorPrefs keys that persist between
            // editor sessions. Without ERWelcome, the first message is shown and the current date
            // stored as MM/dd/yyyy. On a later call without ERInitDone, a difference of zero or
            // more days from the stored date shows the second message and stores ERInitDone, so
            // each message appears once.
            string message = "";
            if (!EditorPrefs.HasKey("ERWelcome"))
            {
                message = "ERWelcome|http://www.vendor.example/images/editor/demoPackage.png|Welcome to EasyRoads3Dv3 v3|This package is the editor extension only.|A demo project is available for download,|it will help getting familiar with the tool|true|Download Now|http://u3d.as/10K7|false|Rate Now|http://u3d.as/1Ch|ERWelcome|";
                System.DateTime my = System.DateTime.Now;
                EditorPrefs.SetString("ERWelcome", string.Format("{0:MM/dd/yyyy}", my));
                ShowNotification(scr, message);//first notification
            }
            else
            {
                if (EditorPrefs.HasKey("ERWelcome"))
                {
                    if (!EditorPrefs.HasKey("ERInitDone"))
                    {
                        System.DateTime a = System.DateTime.Now;
                        // The en-US culture matches the MM/dd/yyyy text written above. A clock set
                        // back before the stored date gives a negative difference, which defers
                        // the second message.
                        System.DateTime b = System.DateTime.Parse(EditorPrefs.GetString("ERWelcome"), new System.Globalization.CultureInfo("en-US", true));
                        double dif = (a - b).TotalDays;
                        if (dif >= 0)
                        {
                            message = "ERWelcome|http://www.vendor.example/images/editor/freePackage.png|Free Additional Assets Package|We hope you enjoy working with EasyRoads3Dv3 v3. An additional free package is waiting for you|If you have any questions please let us know and please consider rating the tool on the Asset Store,|it will help us further develop the tool which will benefit all of us :)|true|Download Now||true|Rate Now|http://u3d.as/1Ch|ERInitDone|";
                            ShowNotification(scr, message);//2nd notification
                            EditorPrefs.SetString("ERInitDone", string.Format("{0:MM/dd/yyyy}", a));
                        }
                    }
                }
            }
        }

        /* 
         * Checks the notification text and displays it on popup window creation
         * template: title,image url,title,subtitle1,subtitle2,subtitle3, sub2active on or off, button1 label, button1 url, sub3active on or off, button2 label, button2 url, save editor button
         * */
        public static void ShowNotification(EasyRoads3Dv3.ERModularBase scr, string str)
        {
            // Splits the message on "|"; an empty string or fewer than five fields shows nothing.
            // An existing window instance is reused, otherwise one is created. It then gets an 800
            // x 500 rect at (150, 150), the "Info" title, its contents and Show.
            if (str == "") return;
            string[] parse = str.Split('|');
            if (parse.Length < 5) return;
            if (ERNotificationsWindow.instance == null)
            {
                ERNotificationsWindow.instance = (ERNotificationsWindow)ScriptableObject.CreateInstance(typeof(ERNotificationsWindow));
            }
            else
            {
                ERNotificationsWindow.instance = (ERNotificationsWindow)ERNotificationsWindow.instance;
            }


            ERNotificationsWindow.instance.position = new Rect(150, 150, 800, 500);
            ERNotificationsWindow.instance.titleContent = new GUIContent("Info");
            ERNotificationsWindow.instance.SetContents(scr, str);
            ERNotificationsWindow.instance.Show();
        }

        // Renames the prefab asset oldName in the given folder of the tool's asset folder.
        public static void RenameNode(string folder, string oldName, string newName)
        {
            // A leading slash on folder is removed, and folder must end with a slash because
            // oldName is appended directly. Example: folder "/Custom/" and oldName Gate give
            // EROperations.OOCCCDDCQO + "Custom/Gate.prefab". AssetDatabase.RenameAsset takes the
            // new name without an extension.
            string path = EROperations.OOCCCDDCQO + folder.TrimStart('/') + oldName + ".prefab";
            AssetDatabase.RenameAsset(path, newName);
        }
    }
}
