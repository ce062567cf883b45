using UnityEngine;
using System.Xml.Serialization;
using EasyRoads3Dv3;
using UnityEditor;

namespace EasyRoads3Dv3Editor
{
    public partial class OCODQODCOO : Editor
    {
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
                    scr.selectedRoadRoadType = ERRoadTypes.GetRoadTypeByID(scr.roadTypes, currentRoadType);




                    m_SerRoad = new SerializedObject(roadScr);
                    at = m_SerRoad.FindProperty("roadName");
                    r_locked = m_SerRoad.FindProperty("locked");
                    au = m_SerRoad.FindProperty("roadWidth");
                    av = m_SerRoad.FindProperty("subSegments");
                    B1AAA = m_SerRoad.FindProperty("faceDistance");
                    C1AA0 = m_SerRoad.FindProperty("angleTreshold");
                    aw = m_SerRoad.FindProperty("followTerrainContours");
                    ax = m_SerRoad.FindProperty("terrainContoursOffset");
                    ay = m_SerRoad.FindProperty("uvTiling");
                    az = m_SerRoad.FindProperty("flipNormals");
                    ba = m_SerRoad.FindProperty("roadMaterial");
                    bb = m_SerRoad.FindProperty("roadMaterials");
                    bc = m_SerRoad.FindProperty("closedTrack");
                    bd = m_SerRoad.FindProperty("terrainDeformation");
                    be = m_SerRoad.FindProperty("castShadow");
                    bf = m_SerRoad.FindProperty("splatMapActive");
                    B2AAA = m_SerRoad.FindProperty("splatIndex");
                    C2AA0 = m_SerRoad.FindProperty("expandLevel");
                    bg = m_SerRoad.FindProperty("smoothLevel");
                    bh = m_SerRoad.FindProperty("splatOpacity");
                    bi = m_SerRoad.FindProperty("splinePos");
                    bj = m_SerRoad.FindProperty("camHeight");
                    bk = m_SerRoad.FindProperty("fadeInDistance");
                    bm = m_SerRoad.FindProperty("fadeOutDistance");
                    bn = m_SerRoad.FindProperty("selectedSO");
                    bo = m_SerRoad.FindProperty("randomnessFlag");
                    bp = m_SerRoad.FindProperty("randomnessMarkerFlag");
                    bq = m_SerRoad.FindProperty("randomYPosition");
                    B3AAA = m_SerRoad.FindProperty("randomMinYPosition");
                    C3AA0 = m_SerRoad.FindProperty("randomMaxYPosition");
                    bs = m_SerRoad.FindProperty("minRandomYPositionDistance");
                    bt = m_SerRoad.FindProperty("maxRandomYPositionDistance");
                    bu = m_SerRoad.FindProperty("randomMinRotation");
                    bv = m_SerRoad.FindProperty("randomMaxRotation");
                    bw = m_SerRoad.FindProperty("minRandomRotationDistance");
                    bx = m_SerRoad.FindProperty("maxRandomRotationDistance");
                    bz = m_SerRoad.FindProperty("uv4Type");
                    ca = m_SerRoad.FindProperty("detailDistance");
                }
                else
                {
                    m_SerRoad = null;
                }


            }
        }

        public void SetSerializedMarkerShapeNode()
        {
            if (scr.selectedMarkerNode >= 0 && scr.selectedMarkerNode < scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].roadShape.Count)
            {
                dv = du.GetArrayElementAtIndex(scr.selectedMarkerNode);
            }
        }

        public void SetSerializedMarkerSOShapeNode()
        {
            if (scr.selectedMarkerSONode >= 0 && scr.selectedMarkerSONode < scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[scr.OQODDCQDQQ.selectedSO].nodeList.Count)
            {
                fx = fw.GetArrayElementAtIndex(scr.selectedMarkerSONode);
            }
        }

        public void SetSerializedMarker(ERModularRoad roadScr, int index)
        {
            // set serialized wp enumeration
            if (roadScr.markersExt.Count > index && index >= 0)
            {
                m_SerMarker = new SerializedObject(roadScr.markersExt[index]);

                cy = m_SerMarker.FindProperty("position");
                cz = m_SerMarker.FindProperty("rotation");
                da = m_SerMarker.FindProperty("rotationCenter");
                db = m_SerMarker.FindProperty("controlType");
                dc = m_SerMarker.FindProperty("splineStrength");
                dd = m_SerMarker.FindProperty("leftIndent");
                de = m_SerMarker.FindProperty("leftIndentAlignment");
                df = m_SerMarker.FindProperty("rightIndent");
                dg = m_SerMarker.FindProperty("rightIndentAlignment");
                dh = m_SerMarker.FindProperty("leftSurrounding");
                B7AAA = m_SerMarker.FindProperty("rightSurrounding");
                C7AA0 = m_SerMarker.FindProperty("followTerrainContours");
                di = m_SerMarker.FindProperty("bridgeObject");
                dj = m_SerMarker.FindProperty("bridgeStartLevelDistance");
                dk = m_SerMarker.FindProperty("bridgeEndLevelDistance");
                dl = m_SerMarker.FindProperty("attachExit");
                dm = m_SerMarker.FindProperty("exitType");
                dn = m_SerMarker.FindProperty("exitRoadType");
                dp = m_SerMarker.FindProperty("exitGeometryType");
                dq = m_SerMarker.FindProperty("startExitOffset");
                dr = m_SerMarker.FindProperty("extrusionType");
                ds = m_SerMarker.FindProperty("extrusionDistance");
                B8AAA = m_SerMarker.FindProperty("fixedDistance");
                C8AA0 = m_SerMarker.FindProperty("connectionAngle");
                dt = m_SerMarker.FindProperty("connectionRadius");
                du = m_SerMarker.FindProperty("roadShape");
                dw = m_SerMarker.FindProperty("randomnessFlag");
                dx = m_SerMarker.FindProperty("randomYPosition");
                dy = m_SerMarker.FindProperty("randomMinYPosition");
                dz = m_SerMarker.FindProperty("randomMaxYPosition");
                ea = m_SerMarker.FindProperty("minRandomYPositionDistance");
                eb = m_SerMarker.FindProperty("maxRandomYPositionDistance");
                ec = m_SerMarker.FindProperty("randomMinRotation");
                B9AAA = m_SerMarker.FindProperty("randomMaxRotation");
                C9AA0 = m_SerMarker.FindProperty("minRandomRotationDistance");
                ed = m_SerMarker.FindProperty("maxRandomRotationDistance");
                ee = m_SerMarker.FindProperty("customColor");
                ef = m_SerMarker.FindProperty("roadShapeDistanceMin");
                eg = m_SerMarker.FindProperty("roadShapeDistanceMax");

                //SO
                SetSerializedSOMarker(roadScr, index, roadScr.selectedSO);
            }
        }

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
                fm = m_SerMarker2.FindProperty("roadShapeDistanceMin");
                fn = m_SerMarker2.FindProperty("roadShapeDistanceMax");
            }
        }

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
                        fw = m_serERSOMarker.FindProperty("nodeList");
                        fy = m_serERSOMarker.FindProperty("shapeTransitionType");
                    }
                    else
                    {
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

        public void SetSerializedSOMarker2(ERModularRoad roadScr, int index, int soIndex)
        {
            //SO
            if (roadScr.markersExt[index].soData.Count > 0)
            {
                if (roadScr.markersExt[index].soData.Count > soIndex)
                {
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
                        return;
                    }
                }
                else
                {
                    return;
                }
            }


            m_serSORoad = new SerializedObject(soDataExt);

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
