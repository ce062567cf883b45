/*
 * Binds the editor's SerializedProperty fields to serialized views of a road component, one of its
 * markers, a second marker, a marker's side-object entry and a road-level side-object entry, so
 * inspector drawing code can read and write those values through Unity's SerializedObject. Each
 * binding is looked up by its serialized field name string, and FindProperty returns null when a
 * name does not match. SetSerializedRoad drives the chain: it binds the marker at the given index,
 * and binding a marker then binds that marker's side-object entry for the road's selectedSO. The
 * methods ending in 2 fill a separate set of fields, so another marker can be edited while the
 * primary bindings stay on the selected marker. The shape-node helpers index into array properties
 * bound by earlier calls, so those calls must run first for the same marker and side object.
 */
using UnityEngine;
using System.Xml.Serialization;
using EasyRoads3Dv3;
using UnityEditor;

namespace EasyRoads3Dv3Editor
{
    public partial class OCODQODCOO : Editor
    {
        /// <summary>
        /// Rebuilds every road-level binding for roadScr and, when index is valid, the marker and
        /// side-object bindings beneath it. A null road clears the road and marker bindings and
        /// returns at once.
        /// </summary>
        public void SetSerializedRoad(ERModularRoad roadScr, int index)
        {
            if (roadScr == null)
            {
                m_SerRoad = null;
                m_SerMarker = null;
                return;
            }
            else
            {


                // The valid index range is 0 to markersExt.Count - 1; with 3 markers, index 2
                // binds the last marker, while 3 or -1 clears both the marker and the marker
                // side-object bindings. The marker bindings are rebuilt before the road binding
                // below.
                if (roadScr.markersExt.Count > index && index >= 0)
                {
                    SetSerializedMarker(roadScr, index);
                }
                else
                {
                    m_SerMarker = null;
                    m_serERSOMarker = null;
                }
                if (roadScr != null)
                {
                    // Get the current roads RoadType and set the corresponding selectedRoadRoadType id in the base script
                    double currentRoadType = roadScr.roadType;
                    // The road's numeric roadType is matched against the list held in
                    // scr.roadTypes, so the inspector's road type selection follows whichever road
                    // was just bound.
                    scr.selectedRoadRoadType = ERRoadTypes.GetRoadTypeByID(scr.roadTypes, currentRoadType);




                    // A new SerializedObject replaces the previous one on every call, so each
                    // property below points into this instance. Several editor fields differ from
                    // the names they bind (resolution reads "faceDistance", angle reads
                    // "angleTreshold", showBanking reads "randomnessFlag"), so search by the
                    // string, not by the field name, when renaming a serialized field.
                    m_SerRoad = new SerializedObject(roadScr);
                    roadName = m_SerRoad.FindProperty("roadName");
                    r_locked = m_SerRoad.FindProperty("locked");
                    roadWidth = m_SerRoad.FindProperty("roadWidth");
                    subSegments = m_SerRoad.FindProperty("subSegments");
                    resolution = m_SerRoad.FindProperty("faceDistance");
                    angle = m_SerRoad.FindProperty("angleTreshold");
                    followTerrainContours = m_SerRoad.FindProperty("followTerrainContours");
                    contourThreshold = m_SerRoad.FindProperty("terrainContoursOffset");
                    uvTiling = m_SerRoad.FindProperty("uvTiling");
                    flipNormals = m_SerRoad.FindProperty("flipNormals");
                    roadMat = m_SerRoad.FindProperty("roadMaterial");
                    bb = m_SerRoad.FindProperty("roadMaterials");
                    closedTrack = m_SerRoad.FindProperty("closedTrack");
                    roadTerrainDeformation = m_SerRoad.FindProperty("terrainDeformation");
                    roadCastShadows = m_SerRoad.FindProperty("castShadow");
                    splatActive = m_SerRoad.FindProperty("splatMapActive");
                    splatIndex = m_SerRoad.FindProperty("splatIndex");
                    expandLevel = m_SerRoad.FindProperty("expandLevel");
                    smoothLevel = m_SerRoad.FindProperty("smoothLevel");
                    opacity = m_SerRoad.FindProperty("splatOpacity");
                    // bi and bj take "splinePos" and "camHeight" from the road.
                    bi = m_SerRoad.FindProperty("splinePos");
                    bj = m_SerRoad.FindProperty("camHeight");
                    FadeIn = m_SerRoad.FindProperty("fadeInDistance");
                    FadeOut = m_SerRoad.FindProperty("fadeOutDistance");
                    // bn is bound to the road's selectedSO index, which the side-object panels use
                    // as the chosen side object on the current marker.
                    bn = m_SerRoad.FindProperty("selectedSO");
                    showBanking = m_SerRoad.FindProperty("randomnessFlag");
                    bp = m_SerRoad.FindProperty("randomnessMarkerFlag");
                    bq = m_SerRoad.FindProperty("randomYPosition");
                    randomMinYPosition = m_SerRoad.FindProperty("randomMinYPosition");
                    randomMaxYPosition = m_SerRoad.FindProperty("randomMaxYPosition");
                    minRandomYPositionDistance = m_SerRoad.FindProperty("minRandomYPositionDistance");
                    maxRandomYPositionDistance = m_SerRoad.FindProperty("maxRandomYPositionDistance");
                    randomMinRotation = m_SerRoad.FindProperty("randomMinRotation");
                    randomMaxRotation = m_SerRoad.FindProperty("randomMaxRotation");
                    minRandomRotationDistance = m_SerRoad.FindProperty("minRandomRotationDistance");
                    maxRandomRotationDistance = m_SerRoad.FindProperty("maxRandomRotationDistance");
                    selUVScaleType = m_SerRoad.FindProperty("uv4Type");
                    uv4TileDistance = m_SerRoad.FindProperty("detailDistance");
                }
                else
                {
                    m_SerRoad = null;
                }


            }
        }

        /// <summary>
        /// Sets m_markerShapeNode to the selected element of the "roadShape" array bound in du. The
        /// range check reads the roadShape list of marker scr.OCQQOOQCDQ, so du must have been
        /// bound for that same marker. An out-of-range node, for example 4 when the list holds 4
        /// entries, leaves the previous m_markerShapeNode in place.
        /// </summary>
        public void SetSerializedMarkerShapeNode()
        {
            if (scr.selectedMarkerNode >= 0 && scr.selectedMarkerNode < scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].roadShape.Count)
            {
                m_markerShapeNode = du.GetArrayElementAtIndex(scr.selectedMarkerNode);
            }
        }

        /// <summary>
        /// Sets fx to the selected element of the "nodeList" array bound in fw. That array comes
        /// from SetSerializedSOMarker, so fw must belong to marker scr.OCQQOOQCDQ and side object
        /// selectedSO. The node-reset loops call this once per node and write fx right after each
        /// call.
        /// </summary>
        public void SetSerializedMarkerSOShapeNode()
        {
            if (scr.selectedMarkerSONode >= 0 && scr.selectedMarkerSONode < scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].nodeList.Count)
            {
                fx = fw.GetArrayElementAtIndex(scr.selectedMarkerSONode);
            }
        }

        /// <summary>
        /// Binds the marker at index into m_SerMarker and the sl* fields. An out-of-range index
        /// returns with the earlier marker bindings left as they were.
        /// </summary>
        public void SetSerializedMarker(ERModularRoad roadScr, int index)
        {
            // set serialized wp enumeration
            if (roadScr.markersExt.Count > index && index >= 0)
            {
                m_SerMarker = new SerializedObject(roadScr.markersExt[index]);

                slMarkPos = m_SerMarker.FindProperty("position");
                slMarkTilt = m_SerMarker.FindProperty("rotation");
                slMarkTiltCenter = m_SerMarker.FindProperty("rotationCenter");
                spControlType = m_SerMarker.FindProperty("controlType");
                spCurveStrength = m_SerMarker.FindProperty("splineStrength");
                slLeftIndent = m_SerMarker.FindProperty("leftIndent");
                slLeftIndentAlignment = m_SerMarker.FindProperty("leftIndentAlignment");
                slRightIndent = m_SerMarker.FindProperty("rightIndent");
                slRightIndentAlignment = m_SerMarker.FindProperty("rightIndentAlignment");
                slLeftSurrounding = m_SerMarker.FindProperty("leftSurrounding");
                slRightSurrounding = m_SerMarker.FindProperty("rightSurrounding");
                slMarkFollowTerrainContours = m_SerMarker.FindProperty("followTerrainContours");
                // slNoTerrainDeformation is the marker's "bridgeObject" flag and slMarkBridge is
                // its "attachExit" flag, so the field names do not match what they edit.
                slNoTerrainDeformation = m_SerMarker.FindProperty("bridgeObject");
                slStartDeform = m_SerMarker.FindProperty("bridgeStartLevelDistance");
                slEndDeform = m_SerMarker.FindProperty("bridgeEndLevelDistance");
                slMarkBridge = m_SerMarker.FindProperty("attachExit");
                slBridgeExitType = m_SerMarker.FindProperty("exitType");
                slBridgeDefaultRoadType = m_SerMarker.FindProperty("exitRoadType");
                slBridgeGeometry = m_SerMarker.FindProperty("exitGeometryType");
                slBridgeOffset = m_SerMarker.FindProperty("startExitOffset");
                slBridgeExtrusionType = m_SerMarker.FindProperty("extrusionType");
                slBridgeExtrusionDistance = m_SerMarker.FindProperty("extrusionDistance");
                slFixedTurnDistance = m_SerMarker.FindProperty("fixedDistance");
                slFinalTurnAngle = m_SerMarker.FindProperty("connectionAngle");
                slFinalTurnDistance = m_SerMarker.FindProperty("connectionRadius");
                du = m_SerMarker.FindProperty("roadShape");
                showMarkerSmoothness = m_SerMarker.FindProperty("randomnessFlag");
                dx = m_SerMarker.FindProperty("randomYPosition");
                slRandomMinYPosition = m_SerMarker.FindProperty("randomMinYPosition");
                slRandomMaxYPosition = m_SerMarker.FindProperty("randomMaxYPosition");
                slMinRandomYPositionDistance = m_SerMarker.FindProperty("minRandomYPositionDistance");
                slMaxRandomYPositionDistance = m_SerMarker.FindProperty("maxRandomYPositionDistance");
                slRandomMinRotation = m_SerMarker.FindProperty("randomMinRotation");
                slRandomMaxRotation = m_SerMarker.FindProperty("randomMaxRotation");
                slMinRandomRotationDistance = m_SerMarker.FindProperty("minRandomRotationDistance");
                slMaxRandomRotationDistance = m_SerMarker.FindProperty("maxRandomRotationDistance");
                selMarkerColor = m_SerMarker.FindProperty("customColor");
                // The ease names are crossed here relative to SetSerializedMarker2: in this method
                // slEaseIn reads roadShapeDistanceMin and sl2EaseOut reads roadShapeDistanceMax.
                slEaseIn = m_SerMarker.FindProperty("roadShapeDistanceMin");
                sl2EaseOut = m_SerMarker.FindProperty("roadShapeDistanceMax");

                //SO
                SetSerializedSOMarker(roadScr, index, roadScr.selectedSO);
            }
        }

        /// <summary>
        /// Mirrors SetSerializedMarker into the separate m_SerMarker2 field set, so a second marker
        /// can be written without disturbing the primary bindings. It does not bind "attachExit" or
        /// any side-object data. An out-of-range index leaves the earlier m_SerMarker2 bindings in
        /// place.
        /// </summary>
        public void SetSerializedMarker2(ERModularRoad roadScr, int index)
        {
            // set serialized wp enumeration
            if (roadScr.markersExt.Count > index && index >= 0)
            {
                m_SerMarker2 = new SerializedObject(roadScr.markersExt[index]);

                eh = m_SerMarker2.FindProperty("position");
                ei = m_SerMarker2.FindProperty("rotation");
                ej = m_SerMarker2.FindProperty("rotationCenter");
                ek = m_SerMarker2.FindProperty("controlType");
                em = m_SerMarker2.FindProperty("splineStrength");
                en = m_SerMarker2.FindProperty("leftIndent");
                BBAAA = m_SerMarker2.FindProperty("leftIndentAlignment");
                CBAA0 = m_SerMarker2.FindProperty("rightIndent");
                eo = m_SerMarker2.FindProperty("rightIndentAlignment");
                ep = m_SerMarker2.FindProperty("leftSurrounding");
                eq = m_SerMarker2.FindProperty("rightSurrounding");
                er = m_SerMarker2.FindProperty("followTerrainContours");
                es = m_SerMarker2.FindProperty("bridgeObject");
                et = m_SerMarker2.FindProperty("bridgeStartLevelDistance");
                eu = m_SerMarker2.FindProperty("bridgeEndLevelDistance");
                ev = m_SerMarker2.FindProperty("exitType");
                ew = m_SerMarker2.FindProperty("exitRoadType");
                ex = m_SerMarker2.FindProperty("exitGeometryType");
                BCAAA = m_SerMarker2.FindProperty("startExitOffset");
                CCAA0 = m_SerMarker2.FindProperty("extrusionType");
                ey = m_SerMarker2.FindProperty("extrusionDistance");
                ez = m_SerMarker2.FindProperty("fixedDistance");
                fa = m_SerMarker2.FindProperty("connectionAngle");
                fb = m_SerMarker2.FindProperty("connectionRadius");
                fc = m_SerMarker2.FindProperty("roadShape");
                fd = m_SerMarker2.FindProperty("randomnessFlag");
                fe = m_SerMarker2.FindProperty("randomYPosition");
                ff = m_SerMarker2.FindProperty("randomMinYPosition");
                fg = m_SerMarker2.FindProperty("randomMaxYPosition");
                fh = m_SerMarker2.FindProperty("minRandomYPositionDistance");
                BDAAA = m_SerMarker2.FindProperty("maxRandomYPositionDistance");
                CDAA0 = m_SerMarker2.FindProperty("randomMinRotation");
                fi = m_SerMarker2.FindProperty("randomMaxRotation");
                fj = m_SerMarker2.FindProperty("minRandomRotationDistance");
                fk = m_SerMarker2.FindProperty("maxRandomRotationDistance");
                fl = m_SerMarker2.FindProperty("customColor");
                slEaseOut = m_SerMarker2.FindProperty("roadShapeDistanceMin");
                sl2EaseIn = m_SerMarker2.FindProperty("roadShapeDistanceMax");
            }
        }

        /// <summary>
        /// Binds one side-object entry of a marker into m_serERSOMarker and the fo..fy fields.
        /// soIndex is first written straight into roadScr.selectedSO. If the marker has no entries,
        /// soIndex is not below the entry count, or the entry is null, the binding is cleared and
        /// selectedSO falls back to 0. For example, 2 entries with soIndex 2 gives no binding and
        /// selectedSO 0. index must be a valid marker index and soIndex must not be negative.
        /// </summary>
        public void SetSerializedSOMarker(ERModularRoad roadScr, int index, int soIndex)
        {
            roadScr.selectedSO = soIndex;
            if (roadScr.markersExt[index].soData.Count > 0)
            {
                if (roadScr.markersExt[index].soData.Count > soIndex)
                {
                    if (roadScr.markersExt[index].soData[soIndex] != null)
                    {

                        m_serERSOMarker = new SerializedObject(roadScr.markersExt[index].soData[soIndex]);

                        // fo is the entry's active flag. fp/fq and fr/BEAAA are the start and end
                        // offsets with their enabled flags, and CEAA0 is the splineActive flag.
                        fo = m_serERSOMarker.FindProperty("active");
                        fp = m_serERSOMarker.FindProperty("startOffset");
                        fq = m_serERSOMarker.FindProperty("startOffsetActive");
                        fr = m_serERSOMarker.FindProperty("endOffset");
                        BEAAA = m_serERSOMarker.FindProperty("endOffsetActive");
                        CEAA0 = m_serERSOMarker.FindProperty("splineActive");
                        fs = m_serERSOMarker.FindProperty("sidewaysDistance");
                        ft = m_serERSOMarker.FindProperty("rotationAngle");
                        fu = m_serERSOMarker.FindProperty("rotationDistance");
                        fv = m_serERSOMarker.FindProperty("rotationCenter");
                        // fw holds the entry's nodeList array; SetSerializedMarkerSOShapeNode
                        // later picks single nodes from it into fx.
                        fw = m_serERSOMarker.FindProperty("nodeList");
                        fy = m_serERSOMarker.FindProperty("shapeTransitionType");
                    }
                    else
                    {
                        // When the selected entry is null, every entry of the marker is written to
                        // the console before the binding is cleared.
                        for (int i = 0; i < roadScr.markersExt[index].soData.Count; i++)
                        {
                            Debug.Log("so: " + roadScr.markersExt[index].soData[i]);
                        }
                        m_serERSOMarker = null;
                        roadScr.selectedSO = 0;
                    }
                }
                else
                {
                    m_serERSOMarker = null;
                    roadScr.selectedSO = 0;
                }
            }
            else
            {
                m_serERSOMarker = null;
                roadScr.selectedSO = 0;

            }

        }

        /// <summary>
        /// Binds only the "active" flag, into fz, of another marker's side-object entry. It leaves
        /// selectedSO untouched, so it can run for extra markers without changing the primary
        /// selection. index must be valid, and soIndex must be non-negative when entries exist.
        /// </summary>
        public void SetSerializedSOMarker2(ERModularRoad roadScr, int index, int soIndex)
        {
            //SO
            if (roadScr.markersExt[index].soData.Count > 0)
            {
                if (roadScr.markersExt[index].soData.Count > soIndex)
                {
                    // Unlike SetSerializedSOMarker, a null entry at soIndex is not tested before
                    // the SerializedObject is created.
                    m_serERSOMarker2 = new SerializedObject(roadScr.markersExt[index].soData[soIndex]);

                    fz = m_serERSOMarker2.FindProperty("active");
                }
                else
                {
                    m_serERSOMarker2 = null;
                }
            }
            else
            {
                m_serERSOMarker2 = null;
            }
        }

        public void SetSerializedRoadSO(int index, bool roadFlag, ERSORoadExt soDataExt)
        {
            //SO
            if (roadFlag == true)
            {
                if (scr.OQODDCQDQQ != null)
                {
                    if (scr.OQODDCQDQQ.soDataExt.Count > 0)
                    {
                        soDataExt = scr.OQODDCQDQQ.soDataExt[index];
                    }
                    else
                    {
                        // With no road or an empty soDataExt list, the method returns before
                        // rebinding, so m_serSORoad keeps its previous target.
                        return;
                    }
                }
                else
                {
                    return;
                }
            }


            m_serSORoad = new SerializedObject(soDataExt);

            // cb is the entry's active flag and cc is its toggleActive flag, which the side-object
            // list draws as the entry's foldout state.
            cb = m_serSORoad.FindProperty("active");
            cc = m_serSORoad.FindProperty("toggleActive");
            B4AAA = m_serSORoad.FindProperty("xPosition");
            C4AA0 = m_serSORoad.FindProperty("yPosition");
            cd = m_serSORoad.FindProperty("randomRotation");
            ce = m_serSORoad.FindProperty("randomMinRotation");
            cf = m_serSORoad.FindProperty("randomMaxRotation");
            cg = m_serSORoad.FindProperty("minRandomRotationDistance");
            ch = m_serSORoad.FindProperty("maxRandomRotationDistance");
            ci = m_serSORoad.FindProperty("xPosChange");
            cj = m_serSORoad.FindProperty("yPosChange");
            ck = m_serSORoad.FindProperty("rotationAngleChange");
            cl = m_serSORoad.FindProperty("rotationDistanceChange");
            cm = m_serSORoad.FindProperty("lockRandomRotations");
            //***
            B5AAA = m_serSORoad.FindProperty("randomXPositionChange");
            C5AA0 = m_serSORoad.FindProperty("xPositionDistanceChange");
            cn = m_serSORoad.FindProperty("randomXPosition");
            co = m_serSORoad.FindProperty("randomMinXPosition");
            cp = m_serSORoad.FindProperty("randomMaxXPosition");
            cq = m_serSORoad.FindProperty("minRandomXPositionDistance");
            cs = m_serSORoad.FindProperty("maxRandomXPositionDistance");
            //***
            ct = m_serSORoad.FindProperty("randomYPositionChange");
            cu = m_serSORoad.FindProperty("yPositionDistanceChange");
            cv = m_serSORoad.FindProperty("randomYPosition");
            cw = m_serSORoad.FindProperty("randomMinYPosition");
            cx = m_serSORoad.FindProperty("randomMaxYPosition");
            B6AAA = m_serSORoad.FindProperty("minRandomYPositionDistance");
            C6AA0 = m_serSORoad.FindProperty("maxRandomYPositionDistance");
        }
    }
}
