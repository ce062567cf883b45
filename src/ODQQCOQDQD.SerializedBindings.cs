/*
 * Binds the inspector's SerializedProperty fields to serialized data. The targets are a road, one
 * or two of its markers, a marker's side-object entries, and a road's side-object settings. Each
 * method builds a new SerializedObject for its target and looks each property up by field name.
 * SetSerializedRoad is the main entry: it calls SetSerializedMarker for the given index, which
 * calls SetSerializedSOMarker for roadScr.selectedSO. The "2" variants fill a parallel set of
 * fields for a second marker or side-object entry. When a target is missing or an index is out of
 * range, the SerializedObject fields involved are set to null or left as they were. Their property
 * fields are never cleared and keep the last binding.
 */
using UnityEngine;
using UnityEditor;
using System;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
public partial class ODQQCOQDQD : Editor
{
    /// <summary>
    /// Binds a road and, if index is valid, its marker. A null roadScr sets m_SerRoad and
    /// m_SerMarker to null and returns. An out-of-range index sets the marker and both side-object
    /// SerializedObjects to null, but the road itself is still bound.
    /// </summary>
    public void SetSerializedRoad(ERModularRoad roadScr, int index)
    {
        if (roadScr == null)
        {
            m_SerRoad = null;
            m_SerMarker = null;
            return;
        }

        if (roadScr.markersExt.Count > index && index >= 0)
        {
            // The marker is bound before the road, so selectedSO may already have been reset to 0
            // by SetSerializedSOMarker when the road is bound.
            SetSerializedMarker(roadScr, index);
        }
        else
        {
            m_SerMarker = null;
            this.m_serERSOMarker = null;
            this.mOther_serERSOMarker = null;
        }



        if (roadScr != null)
        {
            // Updates scr.selectedRoadRoadType from scr.roadTypes and roadScr.roadType each time a
            // road is bound.
            scr.selectedRoadRoadType = EasyRoads3Dv3.ERRoadTypes.SetRoadType(scr.roadTypes, roadScr.roadType);   
            // Creates a new SerializedObject on each call. Every property found below belongs to
            // this instance and becomes stale once m_SerRoad is replaced.
            m_SerRoad = new SerializedObject(roadScr);

            // Each string must match a serialized field name on the road class exactly.
            // FindProperty returns null for a name it cannot find, so renaming a field leaves its
            // property null.
            this.bt = m_SerRoad.FindProperty("roadName");
            this.r_locked = m_SerRoad.FindProperty("locked");
            this.bu = m_SerRoad.FindProperty("roadWidth");
            this.B1AAA = m_SerRoad.FindProperty("subSegments");
            this.C1AA0 = m_SerRoad.FindProperty("faceDistance");
            this.bv = m_SerRoad.FindProperty("angleTreshold");
            this.bw = m_SerRoad.FindProperty("followTerrainContours");
            this.bx = m_SerRoad.FindProperty("terrainContoursOffset");
            this.bz = m_SerRoad.FindProperty("uvTiling");
            this.ca = m_SerRoad.FindProperty("flipNormals");
            this.cb = m_SerRoad.FindProperty("roadMaterial");
            this.cc = m_SerRoad.FindProperty("roadMaterials");
            this.cd = m_SerRoad.FindProperty("roadPhysicsMaterial");
            this.ce = m_SerRoad.FindProperty("defaultLeftSidewalk");
            this.cf = m_SerRoad.FindProperty("defaultRightSidewalk");
            this.B2AAA = m_SerRoad.FindProperty("leftSidewalkActive");
            this.C2AA0 = m_SerRoad.FindProperty("rightSidewalkActive");
            this.cg = m_SerRoad.FindProperty("closedTrack");
            // Terrain and splat settings start here. They are bound the same way and carry no
            // extra logic.
            this.ch = m_SerRoad.FindProperty("terrainDeformation");
            this.ci = m_SerRoad.FindProperty("castShadow");
            this.cj = m_SerRoad.FindProperty("splatMapActive");
            this.ck = m_SerRoad.FindProperty("splatIndex");
            this.cl = m_SerRoad.FindProperty("expandLevel");
            this.cm = m_SerRoad.FindProperty("smoothLevel");
            this.cn = m_SerRoad.FindProperty("splatOpacity");
            // splinePos and camHeight are the same road values that the fly-over panel sets
            // directly on the road object.
            this.co = m_SerRoad.FindProperty("splinePos");
            this.cp = m_SerRoad.FindProperty("camHeight");
            this.B3AAA = m_SerRoad.FindProperty("fadeInDistance");
            this.C3AA0 = m_SerRoad.FindProperty("fadeOutDistance");
            // selectedSO is the road field that SetSerializedSOMarker writes before this binding
            // is made.
            this.cq = m_SerRoad.FindProperty("selectedSO");
            this.cs = m_SerRoad.FindProperty("randomnessFlag");
            this.ct = m_SerRoad.FindProperty("randomnessMarkerFlag");
            this.cu = m_SerRoad.FindProperty("randomYPosition");
            this.cv = m_SerRoad.FindProperty("randomMinYPosition");
            this.cw = m_SerRoad.FindProperty("randomMaxYPosition");
            this.cx = m_SerRoad.FindProperty("minRandomYPositionDistance");
            this.cy = m_SerRoad.FindProperty("maxRandomYPositionDistance");
            this.cz = m_SerRoad.FindProperty("randomMinRotation");
            this.da = m_SerRoad.FindProperty("randomMaxRotation");
            this.B4AAA = m_SerRoad.FindProperty("minRandomRotationDistance");
            this.C4AA0 = m_SerRoad.FindProperty("maxRandomRotationDistance");
            this.db = m_SerRoad.FindProperty("uv4Type");
            this.dc = m_SerRoad.FindProperty("detailDistance");
            this.dd = m_SerRoad.FindProperty("startDecalCollapsed");
            this.de = m_SerRoad.FindProperty("endDecalCollapsed");
            // Start and end decal settings are bound in matching pairs.
            this.df = m_SerRoad.FindProperty("startDecalID");
            this.dg = m_SerRoad.FindProperty("endDecalID");
            this.dh = m_SerRoad.FindProperty("startDecal");
            this.di = m_SerRoad.FindProperty("endDecal");
            this.dj = m_SerRoad.FindProperty("startDecalPrefabSource");
            this.dk = m_SerRoad.FindProperty("endDecalPrefabSource");
            this.B5AAA = m_SerRoad.FindProperty("connectionAdjustDistanceStart");
            this.C5AA0 = m_SerRoad.FindProperty("connectionAdjustDistanceEnd");
            // Mask-line, perimeter and biome-mask settings follow, bound by the names given.
            this.dl = m_SerRoad.FindProperty("vegetationStudioMaskLineActive");
            this.dm = m_SerRoad.FindProperty("vegetationStudioGrassPerimeter");
            this.dn = m_SerRoad.FindProperty("vegetationStudioPlantPerimeter");
            this.dp = m_SerRoad.FindProperty("vegetationStudioTreePerimeter");
            this.dq = m_SerRoad.FindProperty("vegetationStudioObjectPerimeter");
            this.dr = m_SerRoad.FindProperty("vegetationStudioLargeObjectPerimeter");
            this.ds = m_SerRoad.FindProperty("vegetationStudioBiomeMaskActive");
            this.dt = m_SerRoad.FindProperty("vegetationStudioBiomeMaskDistance");
            this.du = m_SerRoad.FindProperty("vegetationStudioBiomeMaskBlendDistance");
            this.dv = m_SerRoad.FindProperty("vegetationStudioBiomeMaskNoiseScale");
            this.B6AAA = m_SerRoad.FindProperty("splatTextureMask");
            this.C6AA0 = m_SerRoad.FindProperty("layer");
            // Both tag and tagInt are bound, as two separate serialized fields.
            this.dw = m_SerRoad.FindProperty("tag");
            this.dx = m_SerRoad.FindProperty("tagInt");
        }
        else
        {
            m_SerRoad = null;
        }
    }





    /// <summary>
    /// Points fx at one element of fw, the roadShape array bound by SetSerializedMarker. The range
    /// check uses the marker at scr.OODOQODCCO on scr.OOCCOCQODO, so fw must have been bound to
    /// that same marker. An out-of-range selectedMarkerNode, including -1, leaves fx unchanged.
    /// </summary>
    public void SetSerializedMarkerShapeNode()
    {
        if (scr.selectedMarkerNode >= 0 && scr.selectedMarkerNode < scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].roadShape.Count)
        {
            this.fx = this.fw.GetArrayElementAtIndex(scr.selectedMarkerNode);
        }
    }

    /// <summary>
    /// Points ia at one element of hz, the nodeList bound by SetSerializedSOMarker, using the
    /// selectedSO entry of the same marker for the range check. An out-of-range index leaves ia
    /// unchanged.
    /// </summary>
    public void SetSerializedMarkerSOShapeNode()
    {
        if (scr.selectedMarkerSONode >= 0 && scr.selectedMarkerSONode < scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].nodeList.Count)
        {
            this.ia = this.hz.GetArrayElementAtIndex(scr.selectedMarkerSONode);
        }
    }

    /// <summary>
    /// Binds the marker at index and then its side-object entry. An out-of-range index does nothing
    /// at all, leaving m_SerMarker and its properties as they were. The null reset happens only in
    /// SetSerializedRoad.
    /// </summary>
    public void SetSerializedMarker(ERModularRoad roadScr, int index)
    {
        if (roadScr.markersExt.Count > index && index >= 0)
        {
            m_SerMarker = new SerializedObject(roadScr.markersExt[index]);
            this.fb = m_SerMarker.FindProperty("position");
            this.fc = m_SerMarker.FindProperty("rotation");
            this.fd = m_SerMarker.FindProperty("rotationCenter");
            this.fe = m_SerMarker.FindProperty("controlType");
            this.ff = m_SerMarker.FindProperty("splineStrength");
            this.fg = m_SerMarker.FindProperty("leftIndent");
            this.fh = m_SerMarker.FindProperty("leftIndentAlignment");
            this.fi = m_SerMarker.FindProperty("rightIndent");
            this.fj = m_SerMarker.FindProperty("rightIndentAlignment");
            this.fk = m_SerMarker.FindProperty("leftSurrounding");
            this.BBAAA = m_SerMarker.FindProperty("rightSurrounding");
            this.CBAA0 = m_SerMarker.FindProperty("followTerrainContours");
            this.fl = m_SerMarker.FindProperty("bridgeObject");
            this.fm = m_SerMarker.FindProperty("bridgeStartLevelDistance");
            this.fn = m_SerMarker.FindProperty("bridgeEndLevelDistance");
            this.fo = m_SerMarker.FindProperty("attachExit");
            this.fp = m_SerMarker.FindProperty("exitType");
            this.fq = m_SerMarker.FindProperty("exitRoadType");
            this.fr = m_SerMarker.FindProperty("exitGeometryType");
            this.fs = m_SerMarker.FindProperty("startExitOffset");
            this.ft = m_SerMarker.FindProperty("extrusionType");
            this.fu = m_SerMarker.FindProperty("extrusionDistance");
            this.BCAAA = m_SerMarker.FindProperty("fixedDistance");
            this.CCAA0 = m_SerMarker.FindProperty("connectionAngle");
            this.fv = m_SerMarker.FindProperty("connectionRadius");
            // fw holds the roadShape array, which SetSerializedMarkerShapeNode reads element by
            // element.
            this.fw = m_SerMarker.FindProperty("roadShape");
            this.fy = m_SerMarker.FindProperty("randomnessFlag");
            this.fz = m_SerMarker.FindProperty("randomYPosition");
            this.ga = m_SerMarker.FindProperty("randomMinYPosition");
            this.gb = m_SerMarker.FindProperty("randomMaxYPosition");
            this.gc = m_SerMarker.FindProperty("minRandomYPositionDistance");
            this.gd = m_SerMarker.FindProperty("maxRandomYPositionDistance");
            this.ge = m_SerMarker.FindProperty("randomMinRotation");
            this.BDAAA = m_SerMarker.FindProperty("randomMaxRotation");
            this.CDAA0 = m_SerMarker.FindProperty("minRandomRotationDistance");
            this.gf = m_SerMarker.FindProperty("maxRandomRotationDistance");
            this.gg = m_SerMarker.FindProperty("customColor");
            this.gh = m_SerMarker.FindProperty("roadShapeDistanceMin");
            this.gi = m_SerMarker.FindProperty("roadShapeDistanceMax");
            // Binds the side-object entry for the road's current selectedSO. This call can reset
            // selectedSO to 0.
            SetSerializedSOMarker(roadScr, index, roadScr.selectedSO);
        }
    }

    /// <summary>
    /// Fills the second marker set from the same field names as SetSerializedMarker, except that
    /// attachExit is not bound. It binds no side-object data. An out-of-range index leaves
    /// m_SerMarker2 as it was.
    /// </summary>
    public void SetSerializedMarker2(ERModularRoad roadScr, int index)
    {
        if (roadScr.markersExt.Count > index && index >= 0)
        {
            m_SerMarker2 = new SerializedObject(roadScr.markersExt[index]);
            this.gj = m_SerMarker2.FindProperty("position");
            this.gk = m_SerMarker2.FindProperty("rotation");
            this.gl = m_SerMarker2.FindProperty("rotationCenter");
            this.gm = m_SerMarker2.FindProperty("controlType");
            this.gn = m_SerMarker2.FindProperty("splineStrength");
            this.gp = m_SerMarker2.FindProperty("leftIndent");
            this.BEAAA = m_SerMarker2.FindProperty("leftIndentAlignment");
            this.CEAA0 = m_SerMarker2.FindProperty("rightIndent");
            this.gq = m_SerMarker2.FindProperty("rightIndentAlignment");
            this.gr = m_SerMarker2.FindProperty("leftSurrounding");
            this.gs = m_SerMarker2.FindProperty("rightSurrounding");
            this.gt = m_SerMarker2.FindProperty("followTerrainContours");
            this.gu = m_SerMarker2.FindProperty("bridgeObject");
            this.gv = m_SerMarker2.FindProperty("bridgeStartLevelDistance");
            this.gw = m_SerMarker2.FindProperty("bridgeEndLevelDistance");
            this.gx = m_SerMarker2.FindProperty("exitType");
            this.gy = m_SerMarker2.FindProperty("exitRoadType");
            this.gz = m_SerMarker2.FindProperty("exitGeometryType");
            this.BFAAA = m_SerMarker2.FindProperty("startExitOffset");
            this.CFAA0 = m_SerMarker2.FindProperty("extrusionType");
            this.ha = m_SerMarker2.FindProperty("extrusionDistance");
            this.hb = m_SerMarker2.FindProperty("fixedDistance");
            this.hc = m_SerMarker2.FindProperty("connectionAngle");
            this.hd = m_SerMarker2.FindProperty("connectionRadius");
            // he holds this marker's roadShape array, kept apart from fw so two markers can be
            // bound at once.
            this.he = m_SerMarker2.FindProperty("roadShape");
            this.hf = m_SerMarker2.FindProperty("randomnessFlag");
            this.hg = m_SerMarker2.FindProperty("randomYPosition");
            this.hh = m_SerMarker2.FindProperty("randomMinYPosition");
            this.hi = m_SerMarker2.FindProperty("randomMaxYPosition");
            this.hj = m_SerMarker2.FindProperty("minRandomYPositionDistance");
            this.BGAAA = m_SerMarker2.FindProperty("maxRandomYPositionDistance");
            this.CGAA0 = m_SerMarker2.FindProperty("randomMinRotation");
            this.hk = m_SerMarker2.FindProperty("randomMaxRotation");
            this.hl = m_SerMarker2.FindProperty("minRandomRotationDistance");
            this.hm = m_SerMarker2.FindProperty("maxRandomRotationDistance");
            this.hn = m_SerMarker2.FindProperty("customColor");
            this.ho = m_SerMarker2.FindProperty("roadShapeDistanceMin");
            this.hp = m_SerMarker2.FindProperty("roadShapeDistanceMax");
        }
    }

    /// <summary>
    /// Binds a marker's side-object entry at soIndex and, where needed, its other-side entry.
    /// soIndex is written to roadScr.selectedSO before any check. If soData is empty, soIndex is
    /// not below its count, or the entry is null, both side-object SerializedObjects become null
    /// and selectedSO is set back to 0. index must already be valid in markersExt, because no
    /// bounds check is made here.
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
                    this.hq = m_serERSOMarker.FindProperty("active");
                    this.hr = m_serERSOMarker.FindProperty("startOffset");
                    this.hs = m_serERSOMarker.FindProperty("startOffsetActive");
                    this.ht = m_serERSOMarker.FindProperty("endOffset");
                    this.BHAAA = m_serERSOMarker.FindProperty("endOffsetActive");
                    this.CHAA0 = m_serERSOMarker.FindProperty("splineActive");
                    this.hu = m_serERSOMarker.FindProperty("sidewaysDistance");
                    this.hv = m_serERSOMarker.FindProperty("xPosition");
                    this.hw = m_serERSOMarker.FindProperty("rotationAngle");
                    this.hx = m_serERSOMarker.FindProperty("rotationDistance");
                    this.hy = m_serERSOMarker.FindProperty("rotationCenter");
                    // hz holds the nodeList array, which SetSerializedMarkerSOShapeNode reads
                    // element by element.
                    this.hz = m_serERSOMarker.FindProperty("nodeList");
                    this.ib = m_serERSOMarker.FindProperty("shapeTransitionType");
                 


                    // A side object not positioned relative to Center gets a second binding for
                    // its otherSide entry. A missing otherSide is created with
                    // CreateInstance(sideObject, true), set up with OCOCQQCDOC, and stored on the
                    // entry so later calls reuse it. For Center objects, mOther_serERSOMarker
                    // keeps whatever binding it held before.
                    if (roadScr.markersExt[index].soData[soIndex].sideObject.relativeTo != ERSideObject.RelativeToEnum.Center)
                    {
                        if (roadScr.markersExt[index].soData[soIndex].otherSide == null)
                        {
                            roadScr.markersExt[index].soData[soIndex].otherSide = EasyRoads3Dv3.ERSOMarkerExt.CreateInstance(roadScr.markersExt[index].soData[soIndex].sideObject,true);
                            roadScr.markersExt[index].soData[soIndex].otherSide.OCOCQQCDOC(roadScr.markersExt[index].soData[soIndex].sideObject);
                        }
                        mOther_serERSOMarker = new SerializedObject(roadScr.markersExt[index].soData[soIndex].otherSide);
                        this.ic = mOther_serERSOMarker.FindProperty("active");
                        this.ie = mOther_serERSOMarker.FindProperty("startOffset");
                        this.BA0AA = mOther_serERSOMarker.FindProperty("startOffsetActive");
                        this.CA0A0 = mOther_serERSOMarker.FindProperty("endOffset");
                        this.ig = mOther_serERSOMarker.FindProperty("endOffsetActive");
                        this.ih = mOther_serERSOMarker.FindProperty("splineActive");
                        this.ii = mOther_serERSOMarker.FindProperty("sidewaysDistance");
                        this.ij = mOther_serERSOMarker.FindProperty("xPosition");
                        this.ik = mOther_serERSOMarker.FindProperty("rotationAngle");
                        this.il = mOther_serERSOMarker.FindProperty("rotationDistance");
                        this.im = mOther_serERSOMarker.FindProperty("rotationCenter");
                        this.io = mOther_serERSOMarker.FindProperty("nodeList");
                        this.iq = mOther_serERSOMarker.FindProperty("shapeTransitionType");
                    
                    }
               
                }
                else
                {
                    this.m_serERSOMarker = null;
                    this.mOther_serERSOMarker = null;
                    // When the entry at soIndex is null, each soData entry is written to the
                    // console before selectedSO is reset.
                    for(int i=0; i<roadScr.markersExt[index].soData.Count; i++)
                    {
                        Debug.Log("so: " + roadScr.markersExt[index].soData[i]);
                    }
                    roadScr.selectedSO = 0;
                }
            }
            else
            {
                this.m_serERSOMarker = null;
                this.mOther_serERSOMarker = null;
                roadScr.selectedSO = 0;
            }
        }
        else
        {
            this.m_serERSOMarker = null;
            this.mOther_serERSOMarker = null;
            roadScr.selectedSO = 0;
        }

    }

    /// <summary>
    /// Binds only active and xPosition of a second side-object entry and its otherSide. Unlike
    /// SetSerializedSOMarker, it leaves roadScr.selectedSO unchanged. The range checks null both
    /// SerializedObjects when soData is empty or soIndex is not below its count.
    /// </summary>
    public void SetSerializedSOMarker2(ERModularRoad roadScr, int index, int soIndex)
    {



        if (roadScr.markersExt[index].soData.Count > 0)
        {
            if (roadScr.markersExt[index].soData.Count > soIndex)
            {
                m_serERSOMarker2 = new SerializedObject(roadScr.markersExt[index].soData[soIndex]);
                this.B00AA = m_serERSOMarker2.FindProperty("active");
                this.C00A0 = m_serERSOMarker2.FindProperty("xPosition");


                // Uses the same on-demand creation of otherSide as SetSerializedSOMarker, so
                // either method may add the other-side entry first.
                if (roadScr.markersExt[index].soData[soIndex].sideObject.relativeTo != ERSideObject.RelativeToEnum.Center)
                {
                    if (roadScr.markersExt[index].soData[soIndex].otherSide == null)
                    {
                        roadScr.markersExt[index].soData[soIndex].otherSide = EasyRoads3Dv3.ERSOMarkerExt.CreateInstance(roadScr.markersExt[index].soData[soIndex].sideObject, true);
                        roadScr.markersExt[index].soData[soIndex].otherSide.OCOCQQCDOC(roadScr.markersExt[index].soData[soIndex].sideObject);
                    }
                    mOther_serERSOMarker2 = new SerializedObject(roadScr.markersExt[index].soData[soIndex].otherSide);
                    this.ir = mOther_serERSOMarker2.FindProperty("active");
                    this.it = mOther_serERSOMarker2.FindProperty("xPosition");
                }
            }
            else
            {
                this.m_serERSOMarker2 = null;
                this.mOther_serERSOMarker2 = null;
            }
        }
        else
        {
            this.m_serERSOMarker2 = null;
            this.mOther_serERSOMarker2 = null;
        }

    }

    /// <summary>
    /// Binds a road-level side-object settings object to static fields. With roadFlag true, the
    /// soDataExt argument is replaced by scr.OOCCOCQODO.soDataExt[index]. The method returns
    /// without binding if that road is null or its list is empty, and index must then be within the
    /// list. With roadFlag false, the soDataExt passed in is bound and index is ignored.
    /// </summary>
    public static void SetSerializedRoadSO( ERModularBase scr, int index, bool roadFlag, ERSORoadExt soDataExt)
    {
        if (roadFlag)
        {
            if (scr.OOCCOCQODO != null)
            {
                if (scr.OOCCOCQODO.soDataExt.Count > 0)
                    soDataExt = scr.OOCCOCQODO.soDataExt[index];
                else
                    return;
            }
            else
                return;
        }

        // Replaces any previous m_serSORoad. The properties below all belong to the new instance.
        m_serSORoad = new SerializedObject(soDataExt);

        dy = m_serSORoad.FindProperty("active");
        dz = m_serSORoad.FindProperty("toggleActive");
        ea = m_serSORoad.FindProperty("autoGenerate");
        eb = m_serSORoad.FindProperty("markerActive");
        // The serialized field is named m_distance, so this string must follow that name exactly.
        ec = m_serSORoad.FindProperty("m_distance");

        ed = m_serSORoad.FindProperty("distanceChange");
        ee = m_serSORoad.FindProperty("xPosition");
        ef = m_serSORoad.FindProperty("yPosition");
        B7AAA = m_serSORoad.FindProperty("randomRotation");
        C7AA0 = m_serSORoad.FindProperty("randomMinRotation");
        eg = m_serSORoad.FindProperty("randomMaxRotation");
        eh = m_serSORoad.FindProperty("minRandomRotationDistance");
        ei = m_serSORoad.FindProperty("maxRandomRotationDistance");
        ej = m_serSORoad.FindProperty("xPosChange");
        ek = m_serSORoad.FindProperty("yPosChange");
        em = m_serSORoad.FindProperty("rotationAngleChange");
        en = m_serSORoad.FindProperty("rotationDistanceChange");
        eo = m_serSORoad.FindProperty("lockRandomRotations");
        // Random X and Y position settings are bound in matching sets: a change flag, a distance
        // change, and min and max values and distances.
        ep = m_serSORoad.FindProperty("randomXPositionChange");
        eq = m_serSORoad.FindProperty("xPositionDistanceChange");
        B8AAA = m_serSORoad.FindProperty("randomXPosition");
        C8AA0 = m_serSORoad.FindProperty("randomMinXPosition");
        er = m_serSORoad.FindProperty("randomMaxXPosition");
        es = m_serSORoad.FindProperty("minRandomXPositionDistance");
        et = m_serSORoad.FindProperty("maxRandomXPositionDistance");
        eu = m_serSORoad.FindProperty("randomYPositionChange");
        ev = m_serSORoad.FindProperty("yPositionDistanceChange");
        ew = m_serSORoad.FindProperty("randomYPosition");
        ex = m_serSORoad.FindProperty("randomMinYPosition");
        ey = m_serSORoad.FindProperty("randomMaxYPosition");
        ez = m_serSORoad.FindProperty("minRandomYPositionDistance");
        fa = m_serSORoad.FindProperty("maxRandomYPositionDistance");
        // sourceObject and clampToMarkers are bound last, with no special handling.
        B9AAA = m_serSORoad.FindProperty("sourceObject");
        C9AA0 = m_serSORoad.FindProperty("clampToMarkers");
    }



}
}
